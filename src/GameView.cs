/*
 * Drives the game scene's camera and pointer input for a presenter that it creates and binds in
 * Start. Mouse or touch input goes to the presenter, which calls back into the public focus,
 * rotate and zoom methods. A camera shot is chosen by raising one Cinemachine virtual camera's
 * priority above the others. Each move then waits a fixed time in a coroutine before it runs the
 * caller's callback. Timed moves, zoom-out and drag rotation share one coroutine slot, so starting
 * one of them usually stops the one before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.EventSystems;

public class GameView : MonoBehaviourView, IGameView
{
    /// <summary>
    /// Shots the camera can switch to; SetActiveCamera maps each one to a single virtual camera.
    /// </summary>
    private enum CameraLocation
    {
        REST_PLACE,
        TOTEM,
        CHARACTER_START,
        OVER_THE_SHOULDER,
    };

    /// <summary>
    /// The Cinemachine brain follows the live virtual camera with the highest priority, so the
    /// chosen camera gets 10 and every other camera drops to 1.
    /// </summary>
    private const int ActivePriority = 10;
    private const int InactivePriority = 1;

    private const float DelayTimeForIntroCameraMovement = 1.6f;
    /// <summary>
    /// Added to the scene's field of view to get the zoom-out target, and also used as the pitch
    /// scale in RotateCamera.
    /// </summary>
    private const float Zoom = 40f;
    private const float ZoomOutSpeed = 4f;
    /// <summary>
    /// Start applies this as the brain's default blend length, and the over-the-shoulder move waits
    /// this long. The other shots wait CameraBlendTimeOffset (2.2 s), which outlasts this 1.3 s
    /// blend.
    /// </summary>
    private const float CameraBlendTime = 1.3f;
    private const float CameraBlendTimeOffset = 2.2f;

    [SerializeField]
    private Injector _injector;

    [SerializeField]
    private Transform _cameraHolder;

    [SerializeField]
    private CommandLineView _commandLine;

    [SerializeField]
    private GameObject _gridMask;

    [SerializeField]
    private GameObject _sceneTransition;

    [SerializeField]
    private AudioSource _gameMusic;

    [SerializeField]
    private AudioSource _gameAmbientSound;

    [SerializeField]
    private CinemachineVirtualCamera _mainCamera;

    [SerializeField]
    private CinemachineBrain _cinemachineBrain;

    /// <summary>
    /// Both are fetched from the character view, either in OnSceneReady or on demand by the
    /// character focus methods, and stay null until then.
    /// </summary>
    private CinemachineVirtualCamera _overTheShoulderVirtualCamera;
    private CinemachineVirtualCamera _characterStartVirtualCamera;
    
    /// <summary>
    /// Euler offset in degrees that FollowDragRotation adds to the rest rotation; RotateCamera
    /// writes it and ResetCameraRotation clears it.
    /// </summary>
    private Vector3 _targetGestureRotation = Vector3.zero;

    /// <summary>
    /// Main camera field of view captured in Start; it is the base for the zoom-out target.
    /// </summary>
    private float _cameraFieldOfViewForScene;
    private GameObject _cameraPlaceHolder;
    private Transform _characterCameraStartTransform;
    /// <summary>
    /// Shared coroutine slot. StartCameraMovement, StartZoomOut and RotateCamera set it, and it is
    /// cleared when a timed move or a zoom finishes.
    /// </summary>
    private Coroutine _cameraMovementCoroutine;

    /// <summary>
    /// Pose that the drag rotation smooths around; CenterCameraOnGrid must have created the
    /// placeholder before this is read.
    /// </summary>
    protected virtual Transform CameraRestTransform => _cameraPlaceHolder.transform;

    protected CinemachineVirtualCamera TotemVirtualCamera;

    protected IGamePresenter Presenter;

    public int BackIntervalSeconds;

    public void Start()
    {
        // The presenter gets the injector, the back-press interval, a navigator built from the
        // plugin wrapper and the scene-transition component, and the command line view.
        Presenter = new GamePresenter(_injector, BackIntervalSeconds, new Navigator(_injector.PluginWrapper, _sceneTransition.GetComponent<ICloseTransition>()), _commandLine);
        Presenter.Bind(this);

        // OnSceneReady runs by name 1.6 s later, so the character cameras are fetched and play
        // mode starts only after the intro delay.
        Invoke("OnSceneReady", DelayTimeForIntroCameraMovement);
        _cameraFieldOfViewForScene = Camera.main.fieldOfView;

        var gameGridView = FindObjectOfType<GameGridView>();

        TotemVirtualCamera = gameGridView.GetCameraLocationForTotem();

        _cinemachineBrain.m_DefaultBlend.m_Time = CameraBlendTime;
    }

    /// <summary>
    /// Fetches the character cameras before telling the presenter that play mode has started.
    /// </summary>
    protected virtual void OnSceneReady()
    {
        SetCharacterCameras();
        Presenter.OnPlayModeEntered();
    }

    private void SetCharacterCameras()
    {
        var gameCharacterView = FindObjectOfType<GameCharacterView>();
        _overTheShoulderVirtualCamera = gameCharacterView.GetOverTheShoulderVirtualCamera();
        _characterStartVirtualCamera = gameCharacterView.GetCharacterStartVirtualCamera();
    }

    /// <summary>
    /// Only a loss of focus is reported, and only once the presenter exists.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if (Presenter != null && !hasFocus)
        {
            Presenter.OnFocusLose();
        }
    }

    private void UnbindPresenter()
    {
        Presenter.Unbind(this);
    }

    public void Update()
    {
        // Escape reports a back press with false, while the on-screen button passes true, so the
        // presenter can tell the two apart.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Presenter.OnBackPressed(false);
        }

        // Devices that support touch use touch input only; mouse input is read only where touch is
        // unsupported.
        if (Input.touchSupported)
        {
            HandleTouchEvents();
        }
        else
        {
            HandleMouseEvents();
        }
    }

    /// <summary>
    /// Only the first touch is read. A touch that begins over a UI element is not reported as a
    /// press, but its later moves and its end still are.
    /// </summary>
    private void HandleTouchEvents()
    {
        if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    if (!EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                    {
                        Presenter.OnMouseDown(touch.position);
                    }

                    break;
                case TouchPhase.Moved:
                    Presenter.OnMouseDragged(touch.position);
                    break;
                case TouchPhase.Stationary:
                    break;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    Presenter.OnMouseUp();
                    break;
                default:
                    // Any phase other than the five handled above throws.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// Release is checked before press, and press before hold, so at most one event is reported per
    /// frame.
    /// </summary>
    private void HandleMouseEvents()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Presenter.OnMouseUp();
        }
        else if (Input.GetMouseButtonDown(0))
        {
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                Presenter.OnMouseDown(Input.mousePosition);
            }
        }
        else if (Input.GetMouseButton(0))
        {
            Presenter.OnMouseDragged(Input.mousePosition);
        }
    }

    public void OnBackButtonPressed()
    {
        Presenter.OnBackPressed(true);
    }

    public void OnDestroy()
    {
        if (_cameraMovementCoroutine != null)
        {
            StopCoroutine(_cameraMovementCoroutine);
        }

        UnbindPresenter();
    }

    public void ShowTapAgainMessage()
    {
        Presenter.RequestShowMessage(PluginMessage.BackTwice);
    }

    /// <summary>
    /// Creates a new GameObject that copies the camera holder's position and rotation and becomes
    /// CameraRestTransform. Each call creates another placeholder, and the field keeps only the
    /// latest.
    /// </summary>
    public void CenterCameraOnGrid(int numLines, int numColumns)
    {
        _cameraPlaceHolder = new GameObject("CameraPlaceHolder");
        _cameraPlaceHolder.transform.position = _cameraHolder.transform.position;
        _cameraPlaceHolder.transform.rotation = _cameraHolder.transform.rotation;
    }


    public void MoveBlockToSocket(ICommandLineDraggable block, ISocketView socket, Action callback)
    {
        StartCoroutine(MoveBlockToSocketAsync(block, socket, callback));
    }

    /// <summary>
    /// Waits for the end of the frame before reading the socket rect, then aims at the rect's
    /// position plus half its size. For example, position (100, 200) with size (80, 40) gives (140,
    /// 220).
    /// </summary>
    private IEnumerator MoveBlockToSocketAsync(ICommandLineDraggable block, ISocketView socket, Action callback)
    {
        yield return new WaitForEndOfFrame();

        var targetRect = socket.GetParentTransformForBlock();
        var targetPosition = (Vector2) targetRect.position + new Vector2(targetRect.sizeDelta.x / 2, targetRect.sizeDelta.y / 2);

        block.TutorialAnimateToPosition(targetPosition, callback);
    }

    public void ShowGridMask()
    {
        _gridMask.SetActive(true);
    }

    public void HideGridMask()
    {
        _gridMask.SetActive(false);
    }

    public void ShowCompletedLevel(Action callback)
    {
        StopGameSound();
        FocusOnLevel(callback);
    }

    private void StopGameSound()
    {
        _gameMusic.Stop();

        // Ambient sound is optional here, while the music source has no null check.
        if(_gameAmbientSound != null)
        {
            _gameAmbientSound.Stop();
        }
    }

    /// <summary>
    /// Drops every known virtual camera to the inactive priority. The character cameras are skipped
    /// until they are fetched, and only the start camera is checked for that.
    /// </summary>
    protected void ResetVirtualCamerasPriorities()
    {
        _mainCamera.Priority = InactivePriority;
        TotemVirtualCamera.Priority = InactivePriority;
        
        if (_characterStartVirtualCamera == null)
        {
            return;
        }

        _characterStartVirtualCamera.Priority = InactivePriority;
        _overTheShoulderVirtualCamera.Priority = InactivePriority;
    }

    /// <summary>
    /// Raises one camera to the active priority. ChangeCamera calls this right after the reset, so
    /// that camera is the only one at the highest priority.
    /// </summary>
    private void SetActiveCamera(CameraLocation cameraLocation)
    {
        switch (cameraLocation)
        {
            case CameraLocation.REST_PLACE:
                _mainCamera.Priority = ActivePriority;
                break;

            case CameraLocation.TOTEM:
                TotemVirtualCamera.Priority = ActivePriority;
                break;

            case CameraLocation.CHARACTER_START:
                _characterStartVirtualCamera.Priority = ActivePriority;
                break;

            case CameraLocation.OVER_THE_SHOULDER:
                _overTheShoulderVirtualCamera.Priority = ActivePriority;
                break;
        }
    }

    private void ChangeCamera(CameraLocation cameraLocation)
    {
        ResetVirtualCamerasPriorities();
        SetActiveCamera(cameraLocation);
    }
    
    public void FocusOnLevel(Action callback)
    {
        ChangeCamera(CameraLocation.REST_PLACE);
        StartCameraMovement(CameraBlendTimeOffset, callback);
    }

    public virtual void FocusOnTotem(Action callback)
    {
        ChangeCamera(CameraLocation.TOTEM);
        StartCameraMovement(CameraBlendTimeOffset, callback);
    }

    /// <summary>
    /// Fetches the character cameras on demand if OnSceneReady has not run yet, so the switch has a
    /// camera to raise.
    /// </summary>
    public void FocusOnCharacter(Action callback)
    {
        if (_characterStartVirtualCamera == null)
        {
            SetCharacterCameras();
        }

        ChangeCamera(CameraLocation.CHARACTER_START);
        StartCameraMovement(CameraBlendTimeOffset, callback);
    }

    public void GoToCharacterShoulder(Action callback)
    {
        if (_characterStartVirtualCamera == null)
        {
            SetCharacterCameras();
        }

        ChangeCamera(CameraLocation.OVER_THE_SHOULDER);
        StartCameraMovement(CameraBlendTime, callback);
    }

    /// <summary>
    /// Replaces whatever runs in the shared slot with a zoom-out to the scene's field of view plus
    /// 40; a scene at 60 gets a target of 100.
    /// </summary>
    public void StartZoomOut()
    {
        if (_cameraMovementCoroutine != null)
        {
            StopCoroutine(_cameraMovementCoroutine);
        }

        var targetZoom = _cameraFieldOfViewForScene + Zoom;

        _cameraMovementCoroutine = StartCoroutine(CameraZoomOut(targetZoom));
    }    

    /// <summary>
    /// Replaces the coroutine in the slot. A stopped move never runs its callback, so only the
    /// latest move's callback runs.
    /// </summary>
    public void StartCameraMovement(float time, Action callback)
    {
        if (_cameraMovementCoroutine != null)
        {
            StopCoroutine(_cameraMovementCoroutine);
        }

        _cameraMovementCoroutine = StartCoroutine(CameraMovementControl(time, callback));
    }

    /// <summary>
    /// Disabling the brain hands the main camera's transform to FollowDragRotation, which starts
    /// only if the slot is empty. A drag of half the screen height gives 40 × 0.5 = 20 degrees of
    /// pitch, and half the screen width gives −25 degrees of yaw.
    /// </summary>
    public void RotateCamera(DragGesture gesture)
    {
        _cinemachineBrain.enabled = false;

        if (_cameraMovementCoroutine == null)
        {
            _cameraMovementCoroutine = StartCoroutine(FollowDragRotation());
        }
  
        _targetGestureRotation = new Vector3(Zoom * gesture.delta.y / Screen.height, -50f * gesture.delta.x / Screen.width, 0);
    }

    /// <summary>
    /// Zeroes the target so the follow coroutine eases back to the rest pose, and 0.11 s later
    /// stops whatever coroutine held the slot at this call. The wait also clears the slot and
    /// re-enables the brain, but the wait itself is not stored in the slot.
    /// </summary>
    public void ResetCameraRotation()
    {
        _targetGestureRotation = Vector3.zero;

        var followDragRotation = _cameraMovementCoroutine;
        StartCoroutine(CameraMovementControl(0.11f, () => { if (followDragRotation != null) StopCoroutine(followDragRotation); }));
    }

    /// <summary>
    /// After the wait, runs the callback, empties the slot and re-enables the Cinemachine brain,
    /// which restores priority-driven control after a drag.
    /// </summary>
    private IEnumerator CameraMovementControl(float time, Action callback)
    {
        yield return new WaitForSeconds(time);

        callback?.Invoke();
        _cameraMovementCoroutine = null;
        _cinemachineBrain.enabled = true;
    }

    /// <summary>
    /// Adds 4 degrees per frame until the field of view reaches or passes the target, so going from
    /// 60 to 100 takes 10 frames. A gap that is not a multiple of 4 ends slightly past the target.
    /// </summary>
    private IEnumerator CameraZoomOut(float fieldOfView)
    {
        var mainCamera = Camera.main;
        while (mainCamera.fieldOfView < fieldOfView)
        {
            mainCamera.fieldOfView += ZoomOutSpeed;
            yield return null;
        }

        _cameraMovementCoroutine = null;
    }

    /// <summary>
    /// Runs until it is stopped. Each frame it damps the Euler angles toward the rest rotation plus
    /// the gesture offset, and the position toward the rest position, both with a 0.1 s smooth
    /// time, then writes them to the main camera.
    /// </summary>
    private IEnumerator FollowDragRotation()
    {
        var mainCamera = Camera.main;
        var curVelocityRotation = Vector3.zero;
        var curVelocityPosition = Vector3.zero;
        var curRotation = CameraRestTransform.rotation.eulerAngles;
        var curPosition = CameraRestTransform.position;

        while (true)
        {
            curRotation = Vector3.SmoothDamp(curRotation, CameraRestTransform.rotation.eulerAngles + _targetGestureRotation, ref curVelocityRotation, 0.1f);
            curPosition = Vector3.SmoothDamp(curPosition, CameraRestTransform.position, ref curVelocityPosition, 0.1f);
            
            mainCamera.transform.rotation = Quaternion.Euler(curRotation);
            mainCamera.transform.position = curPosition;

            yield return null;
        }
    }
}
