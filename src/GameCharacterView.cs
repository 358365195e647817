/*
 * Presents one board character. Create spawns the prefab and builds its presenter, Start caches
 * one Animator per model and binds, and the public methods pick a model, fire animator triggers
 * and move the transform. Grid moves run as coroutines in the single movementCoroutine slot, so
 * starting one stops any move still in flight; turns use rotationCoroutine. Animation-driven
 * actions park a completion callback in onAnimationEndCallback, which end callbacks such as
 * OnWinAnimationEnd invoke. Overlapping colliders are tracked so moving boards under the character
 * can follow it or be reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.EventSystems;

public class GameCharacterView : MonoBehaviourView, IGameCharacterView, IAnimationCallbacks, IPointerClickHandler {

    /// <summary>
    /// SetCharacter copies the matching info into currentAnimInfo, which the movement coroutines
    /// and Rotate read for all their durations and offsets.
    /// </summary>
    [SerializeField]
    private CharacterAnimationInfo crocroInfo;

    [SerializeField]
    private CharacterAnimationInfo lisaInfo;

    [SerializeField]
    private CharacterAnimationInfo bobbyInfo;

    [SerializeField]
    private CharacterAnimationInfo cookiInfo;
    
    [SerializeField]
    private CinemachineVirtualCamera overTheShoulderVirtualCamera;
    
    [SerializeField]
    private CinemachineVirtualCamera startAnimationVirtualCamera;
    
    [SerializeField]
    protected Injector injector;

    /// <summary>
    /// Hashed once. The names must exist in each model's Animator controller, since triggers go to
    /// whichever Animator SetCharacter made current.
    /// </summary>
    private static readonly int ANIMATION_TRIGGER_LOST = Animator.StringToHash("Lose");
    private static readonly int ANIMATION_TRIGGER_STUCK = Animator.StringToHash("Blocked");
    private static readonly int ANIMATION_TRIGGER_SINK = Animator.StringToHash("Sink");
    private static readonly int ANIMATION_TRIGGER_BURY = Animator.StringToHash("Bury");
    private static readonly int ANIMATION_TRIGGER_WIN = Animator.StringToHash("Win");
    private static readonly int ANIMATION_TRIGGER_WALK = Animator.StringToHash("Walk");
    private static readonly int ANIMATION_TRIGGER_JUMP = Animator.StringToHash("Jump");
    private static readonly int ANIMATION_TRIGGER_CELEBRATION = Animator.StringToHash("Celebration");
    private static readonly int ANIMATION_TRIGGER_FIRST_MOVE = Animator.StringToHash("isFirstMove");
    private static readonly int ANIMATION_TRIGGER_TELEPORTING_IN = Animator.StringToHash("TeleportingIn");
    private static readonly int ANIMATION_TRIGGER_INTERACTION1 = Animator.StringToHash("Interaction1");
    private static readonly int ANIMATION_TRIGGER_INTERACTION2 = Animator.StringToHash("Interaction2");
    private static readonly int ANIMATION_TRIGGER_WINCLICK = Animator.StringToHash("WinClick");
    private static readonly int ANIMATION_TRIGGER_UNLOCK = Animator.StringToHash("UnlockObstacle");
    private static readonly int ANIMATION_TRIGGER_SIGN = Animator.StringToHash("ShowSign");
    private static readonly int ANIMATION_BOOL_SLIDING = Animator.StringToHash("IsSliding");
    /// <summary>
    /// Upper bound given to RandomFromRange in OnPointerClick. Any result other than 0, even 2,
    /// plays the second interaction through the default branch.
    /// </summary>
    private static readonly int NUMBER_OF_INTERACTIONS = 2;

    [SerializeField]
    private GameObject crocroObject;
    
    [SerializeField]
    private GameObject lisaObject;

    [SerializeField]
    private GameObject bobbyObject;

    [SerializeField]
    private GameObject cookiObject;

    [SerializeField]
    private GameObject[] characterSigns;

    /// <summary>
    /// Filled in Start. SetCharacter copies one of these into currentAnimator, so it must run after
    /// Start, and AnimateCharacter or StartSliding called before SetCharacter meet a null animator.
    /// </summary>
    private Animator crocroAnimator;
    private Animator lisaAnimator;
    private Animator bobbyAnimator;
    private Animator cookiAnimator;

    /// <summary>
    /// One slot shared by all animation-driven actions. Each Display, FixBridge or ShowSign call
    /// overwrites it, so an end callback runs only the latest one stored.
    /// </summary>
    private Action onAnimationEndCallback;
    
    /// <summary>
    /// Colliders currently overlapping this character, kept by OnTriggerEnter/Exit and cleared when
    /// the spawn animation ends. The moving-board methods search it for MovingBoardPathBehaviour
    /// parents.
    /// </summary>
    private List<Collider> pastTriggers = new List<Collider>();

    /// <summary>
    /// Each grid-move method stops the stored move before starting a new one, and each move
    /// coroutine nulls this field when it finishes. A stopped move never reaches its callback.
    /// </summary>
    private Coroutine movementCoroutine;
    private Coroutine rotationCoroutine;

    /// <summary>
    /// Set only by CreatePresenter, while Start and OnDestroy use it without a check, so the view
    /// has to be spawned through Create.
    /// </summary>
    protected IGameCharacterPresenter presenter;
    private Animator currentAnimator;
    private CharacterAnimationInfo currentAnimInfo;

    /// <summary>
    /// True from StartSliding until StopSliding, which bracket SlideToWorldPosition; it stays true
    /// if that coroutine is stopped early.
    /// </summary>
    [HideInInspector]
    public bool isSliding = false;
    
    public static void Create(GameObject gameCharacterPrefab, int column, int line, Transform parent, CharacterType characterType, float deltaY = 0f)
    {

        GameObject gameCharacterGameObject = Instantiate(gameCharacterPrefab, parent);
        gameCharacterGameObject.transform.localPosition = new Vector3(column, deltaY, line);

        GameCharacterView view = gameCharacterGameObject.GetComponent<GameCharacterView>();
        view.CreatePresenter(line, column, characterType);
    }

    private void CreatePresenter(int line, int column, CharacterType characterType) {
        presenter = new GameCharacterPresenter(injector, characterType);
    }

    public void Start() {
        crocroAnimator = crocroObject.GetComponent<Animator>();
        lisaAnimator = lisaObject.GetComponent<Animator>();
        bobbyAnimator = bobbyObject.GetComponent<Animator>();
        cookiAnimator = cookiObject.GetComponent<Animator>();

        presenter.Bind(this);
        
        // Reparents the over-the-shoulder camera to the character's parent, so later moves and
        // turns of the character no longer carry it along.
        overTheShoulderVirtualCamera.gameObject.transform.parent = transform.parent;
    }

    public void OnDestroy() {
        presenter.Unbind(this);
    }

    public void OnPointerClick(PointerEventData eventData) {

        RandomGenerator randomGenerator = new RandomGenerator();
        switch (randomGenerator.RandomFromRange(0, NUMBER_OF_INTERACTIONS)) {
            case 0:
                AnimateCharacter(ANIMATION_TRIGGER_INTERACTION1);
                break;
            case 1:
            default:
                AnimateCharacter(ANIMATION_TRIGGER_INTERACTION2);
                break;
        }
    }

    public void PerformWinPopUpClickAnimation() {
        AnimateCharacter(ANIMATION_TRIGGER_WINCLICK);
    }

    /// <summary>
    /// Places the transform at once, with no coroutine. The callback is only stored, to run when an
    /// end callback next invokes onAnimationEndCallback.
    /// </summary>
    public void MoveToGridCell(int line, int column, Action callback)
    {
        onAnimationEndCallback = callback;
        transform.localPosition = PositionFromColumnLine(column, line);
    }

    /// <summary>
    /// Replaces the stored end callback with a no-op, so an end callback firing during the teleport
    /// runs nothing. The real callback goes to the timed ShortcutToWorldPosition coroutine.
    /// </summary>
    public void ShortcutTo(int line, int column, Action callback)
    {
        AnimateCharacter(ANIMATION_TRIGGER_TELEPORTING_IN);
        onAnimationEndCallback = () => { };
        ShortcutMovement(line, column, callback);
    }

    private Vector3 PositionFromColumnLine(int column, int line)
    {   return new Vector3(column, transform.localPosition.y, -line);
    }

    private void ShortcutMovement(int line, int column, Action callback)
    {
        if (movementCoroutine != null) {
            StopCoroutine(movementCoroutine);
        }
        movementCoroutine = StartCoroutine(ShortcutToWorldPosition(PositionFromColumnLine(column, line), callback));
    }
    
    public void JumpToGridCell(int line, int column, Action callback) {
        if (movementCoroutine != null) {
            StopCoroutine(movementCoroutine);
        }
        movementCoroutine = StartCoroutine(JumpToWorldPosition(PositionFromColumnLine(column, line), callback));
    }

    public void SlideToGridCell(int line, int column, Action callback) {
        if (movementCoroutine != null) {
            StopCoroutine(movementCoroutine);
        }
        movementCoroutine = StartCoroutine(SlideToWorldPosition(PositionFromColumnLine(column, line), callback));
    }

    public void PerformWalking(int line, int column, Action callback)
    {
        if (movementCoroutine != null)
        {
            StopCoroutine(movementCoroutine);
        }

        movementCoroutine = StartCoroutine(MoveToWorldPosition(PositionFromColumnLine(column, line), callback));
    }

    public void FixBridge(int line, int column, Action callback)
    {
        if (movementCoroutine != null)
        {
            StopCoroutine(movementCoroutine);
        }

        movementCoroutine = StartCoroutine(FixBridgeInPosition(PositionFromColumnLine(column, line), callback));
    }

    public void PerformWalking(Position position, Action callback) {
        PerformWalking(position.line, position.column, callback);
    }

    public void StartWalking()
    {
        AnimateCharacter(ANIMATION_TRIGGER_WALK);
    }

    /// <summary>
    /// Coordinate-free overload that stores the callback and fires the unlock trigger.
    /// FixBridgeInPosition calls it with a no-op and finishes through its own callback instead.
    /// </summary>
    public void FixBridge(Action onAnimationEnd)
    {
        onAnimationEndCallback = onAnimationEnd;
        AnimateCharacter(ANIMATION_TRIGGER_UNLOCK);
    }

    public void StartSliding()
    {
        isSliding = true;
        currentAnimator.SetTrigger(ANIMATION_BOOL_SLIDING);
    }
    
    public void StopSliding()
    {
        isSliding = false;
    }

    public void StopWalking()
    {
    }

    public void StartFirstMoveIdle()
    {
        AnimateCharacter(ANIMATION_TRIGGER_FIRST_MOVE);
    }

    public void StopFirstMoveIdle()
    {
        AnimateCharacter(ANIMATION_TRIGGER_FIRST_MOVE);
    }

    public void StartJumping()
    {
        AnimateCharacter(ANIMATION_TRIGGER_JUMP);
    }

    /// <summary>
    /// A running turn is stopped first so two Rotate loops never compete. DOWN maps to -z, matching
    /// lines that grow toward -z in PositionFromColumnLine, and any value not listed turns to the
    /// right.
    /// </summary>
    public void RotateTowards(Direction direction)
    {
        if (rotationCoroutine != null) {
            StopCoroutine(rotationCoroutine);
        }

        Vector3 targetDirection;

        switch (direction)
        {
            case Direction.DOWN:
                targetDirection = Vector3.back;
                break;
            case Direction.UP:
                targetDirection = Vector3.forward;
                break;
            case Direction.LEFT:
                targetDirection = Vector3.left;
                break;
            case Direction.RIGHT:
            default:
                targetDirection = Vector3.right;
                break;
        } 
        
        rotationCoroutine = StartCoroutine(Rotate(Quaternion.LookRotation(targetDirection)));
    }

    /// <summary>
    /// A null type does nothing and leaves the stored callback as it was. Otherwise the enum's
    /// numeric value indexes characterSigns, so that array must follow the CharacterType order.
    /// </summary>
    public void ShowSign(CharacterType? characterType, Action onAnimationEnd) {
        if (!characterType.HasValue) {
            return;
        }
        
        characterSigns[(int)characterType.Value].GetComponent<CharacterSignBehavior>().StartAnimation();
        onAnimationEndCallback = onAnimationEnd;
        AnimateCharacter(ANIMATION_TRIGGER_SIGN);
    }

    /// <summary>
    /// The Display methods share one pattern: store the callback, then fire the trigger. The
    /// callback runs when an end callback below invokes onAnimationEndCallback.
    /// </summary>
    public void DisplayWin(Action onAnimationEnd) {
        onAnimationEndCallback = onAnimationEnd;
        AnimateCharacter(ANIMATION_TRIGGER_WIN);
    }

    public void DisplayStuck(Action onAnimationEnd)
    {
        onAnimationEndCallback = onAnimationEnd;
        AnimateCharacter(ANIMATION_TRIGGER_STUCK);
    }

    public void DisplayLost(Action onAnimationEnd)
    {
        onAnimationEndCallback = onAnimationEnd;
        AnimateCharacter(ANIMATION_TRIGGER_LOST);
    }

    public void DisplaySink(Action onAnimationEnd)
    {
        onAnimationEndCallback = onAnimationEnd;
        AnimateCharacter(ANIMATION_TRIGGER_SINK);
    }

    public void DisplayBury(Action onAnimationEnd)
    {
        StopWalking();
        onAnimationEndCallback = onAnimationEnd;
        AnimateCharacter(ANIMATION_TRIGGER_BURY);
    }

    public void DisplayCelebration(Action onAnimationEnd)
    {
        ChangeCharacterMaterial();
        
        onAnimationEndCallback = onAnimationEnd;
        AnimateCharacter(ANIMATION_TRIGGER_CELEBRATION);
    }

    public void DisplayUnlock(Action onAnimationEnd)
    {
        onAnimationEndCallback = onAnimationEnd;
        AnimateCharacter(ANIMATION_TRIGGER_UNLOCK);
    }

    /// <summary>
    /// Invokes without a null check, so it throws if no callback was stored yet.
    /// OnDeathAnimationEnd is the only handler here that tolerates null.
    /// </summary>
    public void OnWinAnimationEnd() {
        onAnimationEndCallback();
    }

    public void OnLoseAnimationEnd() {
    }

    public void OnSinkAnimationEnd()
    {
    }

    public void OnDeathAnimationEnd()
    {
        onAnimationEndCallback?.Invoke();
    }

    /// <summary>
    /// Clearing forgets colliders that still overlap until they are entered again, so board lookups
    /// start fresh after a spawn. The callback is then invoked without a null check.
    /// </summary>
    public void OnSpawnAnimationEnd()
    {
        pastTriggers.Clear();
        onAnimationEndCallback();
    }
    
    public void OnUnlockAnimationEnd()
    {
        onAnimationEndCallback();
    }

    public CinemachineVirtualCamera GetOverTheShoulderVirtualCamera()
    {
        return overTheShoulderVirtualCamera;
    }

    public CinemachineVirtualCamera GetCharacterStartVirtualCamera()
    {
        return startAnimationVirtualCamera;
    }

    /// <summary>
    /// Reads Renderer.materials, which in Unity gives this renderer its own material instances, so
    /// the shader swap leaves shared assets alone. GetComponentInChildren takes the first active
    /// Renderer, and SetCharacter keeps the other models inactive.
    /// </summary>
    private void ChangeCharacterMaterial()
    {
        Renderer characterModelRenderer = GetComponentInChildren<Renderer>();
        Material[] characterMaterials = characterModelRenderer.materials;
        Array.ForEach(characterMaterials, material => { material.shader = Shader.Find("Mobile/VertexLit"); });
    }
    
    /// <summary>
    /// Lerps from the start rotation by elapsed time over timeToRotate. Quaternion.Lerp clamps t at
    /// 1, so once timeToRotate has passed the rotation reaches the target and the loop ends.
    /// Example: with timeToRotate 0.2, the turn is halfway at 0.1 s.
    /// </summary>
    IEnumerator Rotate(Quaternion targetRotation)
    {
        Quaternion initialRotation = transform.localRotation;
        float initialTime = Time.time;

        while(transform.localRotation != targetRotation)
        {
            transform.localRotation = Quaternion.Lerp(initialRotation, targetRotation, (Time.time - initialTime) / currentAnimInfo.timeToRotate);
            yield return null;
        }

        rotationCoroutine = null;
    }

    /// <summary>
    /// Splits walkTime into three phases: a wait of the start share while the walk animation
    /// begins, a lerp over the middle share, and a wait of the end share. Example: walkTime 1 with
    /// offsets 0.2 and 0.1 gives 0.2 s waiting, 0.7 s moving and 0.1 s waiting.
    /// </summary>
    IEnumerator MoveToWorldPosition(Vector3 targetPosition, Action callback) {
        StartWalking();
        yield return new WaitForSeconds(currentAnimInfo.walkTime * currentAnimInfo.walkStartTimeOffset);

        Vector3 initialPosition = transform.localPosition;
        float initialTime = Time.time;
        
        float walkTime = currentAnimInfo.walkTime * (1 - (currentAnimInfo.walkStartTimeOffset + currentAnimInfo.walkEndTimeOffset));

        // Vector3.Lerp clamps t at 1, so the loop ends once the middle share has passed. The snap
        // below removes the last gap under 0.01.
        while (Vector3.Distance(transform.localPosition, targetPosition) > 0.01f)
        {
            transform.localPosition = Vector3.Lerp(initialPosition, targetPosition, (Time.time - initialTime) / walkTime);
            yield return null;
        }

        transform.localPosition = targetPosition;
        yield return new WaitForSeconds(currentAnimInfo.walkTime * currentAnimInfo.walkEndTimeOffset);

        // Cleared before the callback, so a move started from inside the callback keeps its
        // reference in the field.
        movementCoroutine = null;
        callback();
    }
    
    /// <summary>
    /// Uses the same start wait and middle-share motion as walking, but plays the unlock trigger,
    /// and the last wait is timeToFixBridgeAnimation minus the start wait. Example: walkTime 1,
    /// offsets 0.2 and 0.1, and timeToFixBridgeAnimation 1.5 give 0.2 s waiting, 0.7 s moving, then
    /// 1.3 s waiting, 2.2 s in all.
    /// </summary>
    IEnumerator FixBridgeInPosition(Vector3 targetPosition, Action callback) {
        FixBridge(() => { });
        yield return new WaitForSeconds(currentAnimInfo.walkTime * currentAnimInfo.walkStartTimeOffset);

        Vector3 initialPosition = transform.localPosition;
        float initialTime = Time.time;
        
        float walkTime = currentAnimInfo.walkTime * (1 - (currentAnimInfo.walkStartTimeOffset + currentAnimInfo.walkEndTimeOffset));

        while (Vector3.Distance(transform.localPosition, targetPosition) > 0.01f) {
            transform.localPosition = Vector3.Lerp(initialPosition, targetPosition, (Time.time - initialTime) / walkTime);
            yield return null;
        }

        transform.localPosition = targetPosition;

        yield return new WaitForSeconds(currentAnimInfo.timeToFixBridgeAnimation - (currentAnimInfo.walkTime * currentAnimInfo.walkStartTimeOffset));

        movementCoroutine = null;
        callback();
    }
    

    /// <summary>
    /// Same three-phase split over timeToJumpToTarget, using startJumpOffset and endJumpOffset.
    /// Here the snap to the exact target comes after the end wait.
    /// </summary>
    IEnumerator JumpToWorldPosition(Vector3 targetPosition, Action callback) {
        StartJumping();

        yield return new WaitForSeconds(currentAnimInfo.timeToJumpToTarget * currentAnimInfo.startJumpOffset);
        
        Vector3 initialPosition = transform.localPosition;
        float initialTime = Time.time;
        
        float jumpTime = currentAnimInfo.timeToJumpToTarget * (1 - (currentAnimInfo.startJumpOffset + currentAnimInfo.endJumpOffset));

        while (Vector3.Distance(transform.localPosition, targetPosition) > 0.01f)
        {
            transform.localPosition = Vector3.Lerp(initialPosition, targetPosition, (Time.time - initialTime) / jumpTime);
            yield return null;
        }

        yield return new WaitForSeconds(currentAnimInfo.timeToJumpToTarget * currentAnimInfo.endJumpOffset);
        
        transform.localPosition = targetPosition;
        movementCoroutine = null;
        callback();
    }
    
    /// <summary>
    /// Duration comes from distance, 0.5 s per unit, not from currentAnimInfo, so three cells take
    /// 1.5 s. At zero distance the loop is skipped and the slide finishes at once.
    /// </summary>
    IEnumerator SlideToWorldPosition(Vector3 targetPosition, Action callback)
    {
        StartSliding();
        
        Vector3 initialPosition = transform.localPosition;
        float initialTime = Time.time;

        float slideTime = Vector3.Distance(targetPosition, initialPosition) * 0.5f;

        while (Vector3.Distance(transform.localPosition, targetPosition) > 0.01f)
        {
            transform.localPosition = Vector3.Lerp(initialPosition, targetPosition, (Time.time - initialTime) / slideTime);
            yield return null;
        }

        transform.localPosition = targetPosition;
        movementCoroutine = null;
        StopSliding();
        callback();
    }

    /// <summary>
    /// No interpolation: waits the start share, moves in one step, then waits the end share.
    /// Example: timeToShortcutToTarget 2 with offsets 0.3 and 0.4 moves at 0.6 s and calls back at
    /// 1.4 s.
    /// </summary>
    IEnumerator ShortcutToWorldPosition(Vector3 targetPosition, Action callback) {
        yield return new WaitForSeconds(currentAnimInfo.timeToShortcutToTarget * currentAnimInfo.startShortcutOffset);
        
        transform.localPosition = targetPosition;
        yield return new WaitForSeconds(currentAnimInfo.timeToShortcutToTarget * currentAnimInfo.endShortcutOffset);

        movementCoroutine = null;
        callback();
    }

    /// <summary>
    /// Hides all four models, then shows only the requested one and points currentAnimator and
    /// currentAnimInfo at its data. Any other value leaves every model hidden and keeps the
    /// previous animator and info.
    /// </summary>
    public void SetCharacter(CharacterType character) {
        lisaObject.SetActive(false);
        crocroObject.SetActive(false);
        cookiObject.SetActive(false);
        bobbyObject.SetActive(false);

        switch (character) {
            case CharacterType.LISA:
                lisaObject.SetActive(true);
                currentAnimator = lisaAnimator;
                currentAnimInfo = lisaInfo;
                break;
            case CharacterType.BOBBY:
                bobbyObject.SetActive(true);
                currentAnimator = bobbyAnimator;
                currentAnimInfo = bobbyInfo;
                break;
            case CharacterType.COOKI:
                cookiObject.SetActive(true);
                currentAnimator = cookiAnimator;
                currentAnimInfo = cookiInfo;
                break;
            case CharacterType.CROCRO:
                crocroObject.SetActive(true);
                currentAnimator = crocroAnimator;
                currentAnimInfo = crocroInfo;
                break;
        } 
    }
    
    public void AnimateCharacter(int parameter)
    {
        currentAnimator.SetTrigger(parameter);
    }

    private void OnTriggerEnter(Collider other)
    {
        pastTriggers.Add(other);
    }

    private void OnTriggerExit(Collider other)
    {
        pastTriggers.Remove(other);
    }

    /// <summary>
    /// Each tracked collider with a MovingBoardPathBehaviour in its parents sends this transform
    /// along to the cell's local position, so two colliders on one board mean two calls. The list
    /// is left unchanged.
    /// </summary>
    public void TriggerMovingBoardFollow(int line, int column)
    {
        pastTriggers.ForEach(collider =>
        {
            if (collider.GetComponentInParent<MovingBoardPathBehaviour>() != null)
            {
                MovingBoardPathBehaviour movingBoard = collider.GetComponentInParent<MovingBoardPathBehaviour>();
                movingBoard.FollowUntilPosition(this.transform, PositionFromColumnLine(column, line));
            }
        });
    }

    /// <summary>
    /// Iterates a copy because matching entries are removed from pastTriggers during the loop,
    /// which List.ForEach on the original list would reject. Each board is reset with
    /// timeToDieAnimation.
    /// </summary>
    public void ReturnMovingBoardToOrigin()
    {
        new List<Collider>(pastTriggers).ForEach(collider =>
        {
            if (collider.GetComponentInParent<MovingBoardPathBehaviour>() != null)
            {
                MovingBoardPathBehaviour movingBoard = collider.GetComponentInParent<MovingBoardPathBehaviour>();
                movingBoard.ReturnToStartPosition(currentAnimInfo.timeToDieAnimation);
                pastTriggers.Remove(collider);
            }
        });
    }
}
