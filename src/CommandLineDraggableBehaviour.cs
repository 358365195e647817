/*
 * Shared base for draggable UI blocks. It keeps a drag flag from pointer down and up, plays the
 * grab, drop and replace sounds, and animates moves to a transform or a tutorial position. It also
 * destroys the object with an explosion or a replace flash. Subclasses call the base pointer
 * handlers first so the flag stays right, and moveCoroutine lets only one move run at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class CommandLineDraggableBehaviour : MonoBehaviourView, IDragHandler, IPointerDownHandler, IPointerUpHandler {
    [SerializeField] protected AudioSource grabAudio;
    [SerializeField] protected AudioSource dropAudio;
    [SerializeField] protected AudioSource replaceAudio;

    [SerializeField] protected BlockType blockType;

    [SerializeField] protected GameObject explosionObject;
    [SerializeField] protected GameObject replaceFlashAnimatedObject;

    public const float TRAVEL_TIME = 0.04f;

    private const float TUTORIAL_TRAVEL_TIME = 0.3f;
    /// <summary>
    /// One instance is reused for every tutorial move's pause.
    /// </summary>
    private WaitForSeconds waitForTutorialMovement = new WaitForSeconds(0.2f);

    protected Coroutine moveCoroutine;
    protected Animator animator;
    protected float initialSize;
    protected RectTransform rectTransform;
    protected RawImage rawImage;

    public BlockType BlockType { get { return blockType; } }

    protected Texture looseTexture;
    /// <summary>
    /// Parent at Awake, used to put a block back after it leaves a socket.
    /// </summary>
    protected Transform originalParent;

    protected bool dragging;

    private void Awake() {
        animator = GetComponent<Animator>();
        rawImage = GetComponent<RawImage>();
        looseTexture = rawImage.texture;

        originalParent = transform.parent;
    }

    #region sound

    public void PlayGrabSound() {
        grabAudio.Play();
    }

    public void PlayDropSound() {
        dropAudio.Play();
    }

    public void PlayReplaceSound() {
        replaceAudio.Play();
    }

    #endregion

    #region move methods

    public void AnimateToTransformPosition(Transform targetTransform) {
        // A new move stops the running one so two coroutines never pull the object toward
        // different targets.
        if (moveCoroutine != null) {
            StopCoroutine(moveCoroutine);
        }

        moveCoroutine = StartCoroutine(this.MoveTo(targetTransform, TRAVEL_TIME, () => {
            moveCoroutine = null;
        }));
    }

    public void TutorialAnimateToPosition(Vector3 targetPosition, System.Action callback) {
        if (moveCoroutine != null) {
            StopCoroutine(moveCoroutine);
        }

        moveCoroutine = StartCoroutine(TutorialMoveTo(targetPosition, callback));
    }

    private IEnumerator TutorialMoveTo(Vector3 targetPosition, System.Action onCompleted) {

        yield return waitForTutorialMovement;

        // The callback waits for the move to finish, so a tutorial step can chain the next one.
        yield return this.MoveTo(targetPosition, TUTORIAL_TRAVEL_TIME);

        if (onCompleted != null) {
            onCompleted();
        }

        moveCoroutine = null;
    }

    #endregion

    #region animation methods

    public void DisplayExplosionAndDestroy() {
        // The explosion is spawned only when the object sits at least two levels deep, at its
        // world position under its parent. The object is destroyed either way.
        if (transform.parent != null && transform.parent.parent != null) {
            var explosion = Instantiate(explosionObject, transform.parent);
            explosion.transform.position = transform.position;
        }

        Destroy(gameObject);
    }

    public void DisplayReplaceFlashAndDestroy() {
        Instantiate(replaceFlashAnimatedObject, transform.position, Quaternion.identity, transform.parent);
        Destroy(gameObject);
    }

    #endregion

    public void StopObjectDrag() {

    }

    public void DisplayMoving() {

    }

    /// <summary>
    /// A drag in progress when the app pauses ends by destroying the dragged object.
    /// </summary>
    public void OnApplicationPause() {
        if (dragging) {
            dragging = false;
            Destroy(gameObject);
        }
    }

    #region input

    public virtual void OnDrag(PointerEventData eventData) {

    }

    public virtual void OnPointerDown(PointerEventData eventData) {
        dragging = true;
    }

    public virtual void OnPointerUp(PointerEventData eventData) {
        dragging = false;
    }

    #endregion
}
