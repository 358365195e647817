/*
 * Unity view for the map that owns the camera, fog, rope segments and builder button, creates its
 * presenter in Start and forwards pointer and back-key input to it. Horizontal drags slide the
 * camera directly and record a per-frame velocity that Update keeps applying as inertia after
 * release. The presenter's drag gesture drives a separate vertical tilt coroutine. Update clamps
 * the camera between minX and the current section's x unless an animation has disabled input, and
 * the shadow distance is raised while the screen is alive.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ArchipelagoView : MonoBehaviourView, IArchipelagoView, IPointerDownHandler, IPointerUpHandler, IDragHandler {

    [SerializeField] Transform[] sections;
    [SerializeField] float fieldOfView;
    [SerializeField] float minX;
    [SerializeField] GameObject cameraGO;
    [SerializeField] float inertiaTimeToStop;
    [SerializeField] Injector injector;
    [SerializeField] float movementMultiplier;
    [SerializeField] float fogMovementTime;
    [SerializeField] GameObject fog;
    [SerializeField] GameObject sceneTransition;
    [SerializeField] Button builderButton;
    [SerializeField] Sprite builderRegularSprite;
    [SerializeField] Sprite builderNewSprite;
    [SerializeField] Sprite builderRegularPressedSprite;
    [SerializeField] Sprite builderNewPressedSprite;
    [SerializeField] RopePathBehaviour[] ropes;


    private IArchipelagoPresenter presenter;
    private float configShadowDistance;
    private Vector3 currentVelocity;
    private Vector3 targetGestureRotation;
    private Quaternion originalCameraRotation;
    private Coroutine cameraMovementCoroutine;
    private bool underInertia;
    private float inertiaTime;
    private bool animating;
    private int currentSection;

    public void Start() {

        // The project's shadow distance is saved first so OnDestroy can restore it after the
        // temporary value of 100.
        configShadowDistance = QualitySettings.shadowDistance;
        QualitySettings.shadowDistance = 100;

        targetGestureRotation = Vector3.zero;
        // The starting rotation is the rest pose that drag tilt is added to and that
        // CameraToRestPosition returns to.
        originalCameraRotation = cameraGO.transform.rotation;

        presenter = new ArchipelagoPresenter(injector, new Navigator(injector.PluginWrapper, sceneTransition.GetComponent<ICloseTransition>()));
        presenter.Bind(this);

    }

    /// <summary>
    /// The fog starts at the previous section's x and glides to the current one, so currentSection
    /// must already be set and be at least 1.
    /// </summary>
    public void EnableAndMoveFog() {
        fog.transform.position = GetFogLocation(currentSection - 1);
        fog.SetActive(true);
        StartCoroutine(MoveFogToPosition(GetFogLocation(currentSection)));
    }

    public void MoveAndEnableFog() {
        fog.transform.position = GetFogLocation(currentSection);
        fog.SetActive(true);
    }


    private float getSectionXPosition(int section){
        return sections[section].position.x;
    }
    /// <summary>
    /// Only x changes; the fog keeps its own height and depth.
    /// </summary>
    public Vector3 GetFogLocation(int section) {
        var x = getSectionXPosition(section);
        var y = fog.transform.position.y;
        var z = fog.transform.position.z;
        return new Vector3(x, y, z);
    }
    void OnApplicationFocus(bool hasFocus) {
        if(presenter != null && !hasFocus) {
            presenter.OnFocusLose();
        }
    }

    public void Update() {
        // Inertia runs only for inertiaTimeToStop seconds after release. Each frame the camera
        // moves by the velocity, which is then lerped toward zero by a factor equal to the elapsed
        // time, so it decays faster as time passes.
        if(underInertia && inertiaTime <= inertiaTimeToStop) {
            cameraGO.transform.position = cameraGO.transform.position + currentVelocity;
            currentVelocity = Vector3.Lerp(currentVelocity, Vector3.zero, inertiaTime);
            inertiaTime += Time.smoothDeltaTime;
        }
        else {
            underInertia = false;
            inertiaTime = 0;
        }
        if(IsInputEnabled()){
            // Clamping runs after the inertia step so the glide cannot carry the camera past minX
            // or the current section's x.
            cameraGO.transform.position = ClampPosition(cameraGO.transform.position);
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            presenter.OnBackPressed();
        }
    }

    /// <summary>
    /// Rope i is active only when i is below the argument, so 0 hides all ropes and any value of at
    /// least the array length shows all of them.
    /// </summary>
    public void UpdateRopePaths(int previousSolvedLevel) {
        for(int i = 0; i < ropes.Length; i++) {
            ropes[i].gameObject.SetActive(i < previousSolvedLevel);
        }
    }

    public void AnimateRopeAppearing(int level) {
        // Indices past the end of the array are ignored.
        if(level < ropes.Length) {
            ropes[level].AnimateUnlock();
        }
    }

    public void OnBackButtonPressed() {
        presenter.OnBackPressed();
    }

    public void OnBuilderButtonPressed() {
        presenter.OnBuilderPressed();
    }

    /// <summary>
    /// Turning the camera's PhysicsRaycaster back on resumes raycasts against scene colliders, and
    /// clearing animating resumes the clamp in Update.
    /// </summary>
    public void EnableInput() {
        animating = false;
        cameraGO.GetComponent<PhysicsRaycaster>().enabled = true;
    }

    public void DisableInput() {
        animating = true;
        cameraGO.GetComponent<PhysicsRaycaster>().enabled = false;
    }

    #region Input
    /// <summary>
    /// The velocity recorded here is the last drag step, which Update replays as inertia once the
    /// pointer is released.
    /// </summary>
    public void OnDrag(PointerEventData eventData) {
        var prevCameraPosition = cameraGO.transform.position;

        SlideCameraBy(eventData.delta.x);
        currentVelocity = cameraGO.transform.position - prevCameraPosition;

        presenter.OnMouseDragged(eventData.position);
    }

    public void OnPointerDown(PointerEventData eventData) {
        underInertia = false;
        presenter.OnMouseDown(eventData.position);
    }

    public void OnPointerUp(PointerEventData eventData) {
        underInertia = true;
        presenter.OnMouseUp();
    }

    private void SlideCameraBy(float deltaPixelsX) {
        // The scaled delta is subtracted, so dragging right moves the camera left.
        cameraGO.transform.position = cameraGO.transform.position - pixelsToCameraDelta(new Vector3(deltaPixelsX, 0, 0));
    }

    /// <summary>
    /// Dividing by screen width makes a full-width swipe move the camera movementMultiplier units,
    /// e.g. 540 pixels on a 1080-wide screen with a multiplier of 10 moves it 5.
    /// </summary>
    private Vector3 pixelsToCameraDelta(Vector3 pixelsDelta) {
        return movementMultiplier * pixelsDelta / Screen.width;
    }
    #endregion

    public void MoveTo(float x) {
        var y = cameraGO.transform.position.y;
        var z = cameraGO.transform.position.z;

        cameraGO.transform.position = new Vector3(x, y, z);
    }

    private bool IsInputEnabled(){
        return !animating;
    }

    public void SetCurrentSection(int section) {
        currentSection = section;
    }

    /// <summary>
    /// Only x is limited, between minX and the x of the current section's transform.
    /// </summary>
    private Vector3 ClampPosition(Vector3 vector) {
        var x = vector.x;
        var y = vector.y;
        var z = vector.z;
        var sectionx = getSectionXPosition(currentSection);
        x = Mathf.Clamp(x, minX, sectionx);

        return new Vector3(x, y, z);
    }

    public void OnDestroy() {
        // Any running camera coroutine is stopped before shadows are restored and the presenter is
        // unbound.
        if(cameraMovementCoroutine != null) {
            StopCoroutine(cameraMovementCoroutine);
        }
        QualitySettings.shadowDistance = configShadowDistance;
        presenter.Unbind(this);
    }

    public void ShowBuilder(){
        UpdateButtonSprites(builderRegularSprite, builderRegularPressedSprite);
    }
    public void ShowBuilderHighlight(){
        UpdateButtonSprites(builderNewSprite, builderNewPressedSprite);
    }
    public void HideBuilder(){
        builderButton.gameObject.SetActive(false);
    }

    private void UpdateButtonSprites(Sprite regular, Sprite pressed){
        builderButton.gameObject.SetActive(true);
        builderButton.GetComponent<Image>().sprite = regular;
        // spriteState is a struct, so it is copied, changed and assigned back for the pressed
        // sprite to take effect.
        var spriteState = builderButton.spriteState;
        spriteState.pressedSprite = pressed;
        builderButton.spriteState = spriteState;
    }

    public void ZoomInOnArchipelago() {
        DisableInput();
        StartCoroutine(AnimateFieldOfView(fieldOfView, 2));
    }
    public void CameraToRestPosition() {
        // A running rotation coroutine is stopped first so two never drive the camera at once; 3.3
        // is the duration in seconds.
        if(cameraMovementCoroutine != null) {
            StopCoroutine(cameraMovementCoroutine);
        }
        cameraMovementCoroutine = StartCoroutine(RotateCameraTo(originalCameraRotation, 3.3f));
    }
    public void RotateCamera(DragGesture gesture) {
        // The tilt coroutine starts once and keeps running, and later calls only update its
        // target.
        if(cameraMovementCoroutine == null) {
            cameraMovementCoroutine = StartCoroutine(FollowDragRotation());
        }
        // The tilt is 40 degrees per full-height drag, so a drag of half the screen height gives a
        // 20 degree pitch.
        targetGestureRotation = new Vector3(40 * gesture.delta.y / Screen.height, 0, 0);
    }
    public void ResetCameraRotation() {
        targetGestureRotation = Vector3.zero;
    }
    private IEnumerator AnimateFieldOfView(float targetFieldOfView, float time) {
        Camera mainCamera = Camera.main;
        var initialTime = Time.time;
        var percentage = 0f;
        // Lerping from the current value each frame with a rising percentage eases toward the
        // target, and the target is reached once percentage hits 1 after the given time.
        while(percentage < 1) {
            percentage = (Time.time - initialTime) / time;
            mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView, targetFieldOfView, percentage);
            yield return null;
        }
    }

    private IEnumerator RotateCameraTo(Quaternion targetRotation, float time) {
        var initialTime = Time.time;
        var percentage = 0f;

        // The last pass lerps with a factor clamped to 1, so the rotation ends exactly at the
        // target.
        while(percentage < 1) {
            percentage = (Time.time - initialTime) / time;
            var softPercentage = Mathf.SmoothStep(0, 1, percentage);
            cameraGO.transform.rotation = Quaternion.Lerp(cameraGO.transform.rotation, targetRotation, softPercentage);
            yield return null;
        }
        // Clearing the handle lets the next drag start a fresh tilt coroutine.
        cameraMovementCoroutine = null;
    }
    private IEnumerator FollowDragRotation() {
        Camera mainCamera = Camera.main;
        Vector3 curVelocityRotation = Vector3.zero;
        Vector3 curRotation = cameraGO.transform.rotation.eulerAngles;
        while(true) {
            // SmoothDamp with a 0.1 second smoothing time eases the Euler angles toward the rest
            // pose plus the gesture tilt, and the loop never ends on its own.
            curRotation = Vector3.SmoothDamp(curRotation, originalCameraRotation.eulerAngles + targetGestureRotation, ref curVelocityRotation, 0.1f);
            mainCamera.transform.rotation = Quaternion.Euler(curRotation);
            yield return null;
        }
    }

    private IEnumerator MoveFogToPosition(Vector3 destination) {
        var initialTime = Time.time;
        var percentage = 0f;
        // The fog uses the same smoothed easing as the camera, timed by fogMovementTime.
        while(percentage < 1) {
            percentage = (Time.time - initialTime) / fogMovementTime;
            var softPercentage = Mathf.SmoothStep(0, 1, percentage);
            fog.transform.position = Vector3.Lerp(fog.transform.position, destination, softPercentage);
            yield return null;
        }
        yield return null;
    }
}
