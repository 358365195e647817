/*
 * UI view for a draggable block that snaps onto a block sitting in a socket. Pointer events feed
 * its AttachableBlockPresenter: press starts the drag and drag moves it. Release raycasts for a
 * socket and passes it to StopInteraction, which either attaches the view to that socket's block
 * or ends the input. Once attached, isAttachedToBlock blocks any further dragging.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AttachableBlockView : CommandLineDraggableBehaviour, IAttachableBlockView {

    [SerializeField] private Injector injector;

    private IAttachableBlockPresenter presenter;

    private IBlockSpawnerView _spawnerView;

    #region monobehaviours

    public new void Start() {
        presenter = new AttachableBlockPresenter(injector);
        presenter.Bind(this);

        _spawnerView = GetSpawnerInParent();
    }

    public void OnDestroy() {
        presenter.Unbind(this);
    }

    #endregion

    #region input

    /// <summary>
    /// Set when the block lands on another block and never cleared here, so later presses and drags
    /// are ignored.
    /// </summary>
    bool isAttachedToBlock = false;

    #region use of interfaces

    public override void OnPointerDown(PointerEventData eventData) {
        // Unity gives mouse buttons negative ids and touches ids from 0, so only the mouse and
        // touch 0 are handled.
        if (eventData.pointerId > 0) {
            return;
        }

        base.OnPointerDown(eventData);

        if (!isAttachedToBlock) {
            eventData.dragging = true;
            presenter.OnInputStart(eventData.position);
            StartInteraction();
        }
    }

    public override void OnPointerUp(PointerEventData eventData) {
        if (eventData.pointerId > 0) {
            return;
        }

        base.OnPointerUp(eventData);

        GameObject objectRaycasted = eventData.pointerCurrentRaycast.gameObject;

        // This object is skipped by the raycast because StartInteraction turned off its raycast
        // target. A hit on nothing gives a null socket.
        ISocketView socket = GetSocketFromObjectOrParents(objectRaycasted);
        StopInteraction(socket);
    }

    public override void OnDrag(PointerEventData eventData) {
        if (eventData.pointerId > 0) {
            eventData.dragging = false;
            return;
        }

        base.OnDrag(eventData);

        if (!isAttachedToBlock) {
            this.MoveTo(eventData.position);
        }
    }

    #endregion

    #endregion

    public void AttachToBlockView(IBlockView blockView) {
        Transform parent = blockView.GetParentTransformForAttachable();
        transform.SetParent(parent);
        AnimateToTransformPosition(parent);
    }

    /// <summary>
    /// Runs the presenter's end-of-input path (a respawn for non-infinite types, the explosion, the
    /// play switch) and then also spawns the replace flash.
    /// </summary>
    public void OnReplacedInBlock() {
        presenter.OnInputEnd();

        DisplayReplaceFlashAndDestroy();
    }

    #region ICommandLineDraggable tutorial implementation

    /// <summary>
    /// Replays a drop without pointer input: StopInteraction attaches through the socket's block,
    /// then the view is reparented to blockView directly.
    /// </summary>
    public void DragByTutorial(ISocketView socketView, IBlockView blockView) {
        StartInteraction();
        StopInteraction(socketView);
        AttachToBlockView(blockView);
    }

    #endregion

    /// <summary>
    /// Without this, the pointer-up raycast would hit the dragged block itself instead of the
    /// socket beneath it.
    /// </summary>
    private void StartInteraction() {
        GetComponent<RawImage>().raycastTarget = false;
    }

    public void StopInteraction(ISocketView socketView) {
        // Attaching needs a socket that already holds a block. A drop on an empty socket or
        // outside any socket ends the input, which destroys this view.
        if (socketView != null && socketView.GetAttachedBlock() != null) {
            presenter.MoveToBlockView(socketView.GetAttachedBlock());
            isAttachedToBlock = true;
        } else {
            presenter.OnInputEnd();
        }
    }

    #region IAttachable associate with IBlockView implementation

    public void RequestRespawn() {
        _spawnerView.ForceRespawn();
    }

    #endregion

    public void DragObject(Vector3 targetPosition) {
        this.MoveTo(targetPosition);

        PlayGrabSound();
    }

    #region private methods

    private ISocketView GetSocketFromObjectOrParents(GameObject raycastObject) {
        return raycastObject == null ? null : raycastObject.GetComponentInParent<ISocketView>();
    }

    /// <summary>
    /// Resolved once in Start, before any attach reparents this view. The result is null if no
    /// ancestor is a spawner.
    /// </summary>
    private IBlockSpawnerView GetSpawnerInParent() {
        return GetComponentInParent<IBlockSpawnerView>();
    }

    #endregion
}
