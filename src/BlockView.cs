/*
 * UI view for a block that is dragged from a spawner into command-line sockets and can host one
 * attachable block. Press detaches it from its socket through BlockPresenter, and drag follows the
 * pointer. Release raycasts for a socket, a spacer or nothing. While in a socket, it forwards
 * drops made on it to that socket.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BlockView : CommandLineDraggableBehaviour, IBlockView, IDropHandler {

    /// <summary>
    /// EMPTY when no attachable is carried; otherwise the attachable's own type.
    /// </summary>
    public BlockType CurrentAttachableBlock { get { return presenter.CurrentAttachedBlockView != null ? presenter.CurrentAttachedBlockView.BlockType : BlockType.EMPTY; } }

    [SerializeField] private Transform attachableParent;
    [SerializeField] private Injector injector;

    /// <summary>
    /// Fixed sibling index used on every reparent. UI siblings later in the order draw on top.
    /// </summary>
    private const int BLOCK_POSITION_IN_PARENT = 2;

    private IBlockPresenter presenter;

    #region monobehaviours

    new public void Start() {
        presenter = new BlockPresenter(injector);
        presenter.Bind(this);
    }

    public void OnDestroy() {
        presenter.Unbind(this);

        // Read through the presenter after Unbind, which clears only its view and keeps the
        // attachable reference.
        if (CurrentAttachableBlock != BlockType.EMPTY) {
            Destroy(transform.GetChild(0).gameObject);
        }

    }

    #endregion

    #region iinput implementation

    public override void OnPointerDown(PointerEventData eventData) {
        // Same filter as the attachable: only the mouse and touch 0.
        if (eventData.pointerId > 0) {
            return;
        }

        base.OnPointerDown(eventData);

        eventData.dragging = true;
        presenter.OnInputStart(eventData.position);
        // Hiding the block from raycasts lets OnPointerUp see the socket or spacer underneath.
        GetComponent<RawImage>().raycastTarget = false;
    }

    public override void OnPointerUp(PointerEventData eventData) {
        if (eventData.pointerId > 0) {
            return;
        }

        base.OnPointerUp(eventData);

        GameObject objectRaycasted = eventData.pointerCurrentRaycast.gameObject;

        ISocketView socket = GetSocketFromObjectOrParents(objectRaycasted);
        if (socket != null) {
            presenter.MoveToSocketView(socket);
        } else if (!IsOverSpacer(objectRaycasted)) {
            presenter.OnInputEnd();
        }
    }

    public override void OnDrag(PointerEventData eventData) {
        if (eventData.pointerId > 0) {
            eventData.dragging = false;
            return;
        }

        base.OnDrag(eventData);

        this.MoveTo(eventData.position);
    }

    #endregion

    #region IDropHandler implementation
    public void OnDrop(PointerEventData eventData) {
        // pointerDrag is the object dropped here. Attachables go to this block's socket as
        // attachments and blocks as a normal drop, so dropping on a seated block acts like
        // dropping on its socket.
        IAttachableBlockView attachableBlockView = eventData.pointerDrag.GetComponent<IAttachableBlockView>();

        if (attachableBlockView != null) {
            presenter.SocketAttachedTo.OnAttachableAttached(attachableBlockView);
        } else {
            IBlockView blockView = eventData.pointerDrag.GetComponent<IBlockView>();

            if (blockView != null) {
                presenter.SocketAttachedTo.OnDrop(eventData);
            }
        }
    }


    #endregion

    #region private methods

    private ISocketView GetSocketFromObjectOrParents(GameObject raycastObject) {
        return raycastObject == null ? null : raycastObject.GetComponentInParent<ISocketView>();
    }

    private bool IsOverSpacer(GameObject objectRaycasted) {
        return objectRaycasted != null && objectRaycasted.GetComponentInParent<ISocketSpacerView>() != null;
    }

    private void SetParent(Transform value) {
        transform.SetParent(value);
        transform.SetSiblingIndex(BLOCK_POSITION_IN_PARENT);
    }

    #endregion

    public void AttachToSocketView(ISocketView socketView) {
        Transform parent = socketView.GetParentTransformForBlock();

        SetParent(parent);

        AnimateToTransformPosition(parent);

        // enable raycast target for dropping attachables in
        GetComponent<RawImage>().raycastTarget = true;

        if (presenter.CurrentAttachedBlockView != null) {
            presenter.CurrentAttachedBlockView.StopObjectDrag();
        }
    }

    public void DetachFromSocket() {
        // originalParent is the parent captured in Awake.
        SetParent(originalParent);
    }

    #region IBlockView implementation

    public void OnReplacedInSocket() {
        if (presenter.CurrentAttachedBlockView != null) {
            // The carried attachable ends its input first, then the block flashes out, so both are
            // removed.
            presenter.CurrentAttachedBlockView.StopInteraction(null);
        }

        presenter.OnBlockReplacedInSocket();
    }

    public void ReplaceToSocket(ISocketView socket) {
        // Same path as a pointer drop, including the drop or replace sound and the play switch.
        presenter.MoveToSocketView(socket);
    }

    public Transform GetParentTransformForAttachable() {
        return attachableParent;
    }

    public void OnAttachableReceivedFromSocket(IAttachableBlockView attachableBlockView) {
        presenter.OnAttachableBlockDropped(attachableBlockView);
    }


    #endregion

    public void DragObject(Vector3 targetPosition) {
        this.MoveTo(targetPosition);

        PlayGrabSound();

        // OnInputStart sets hasMoved before calling here, so on a press this is always true.
        if (presenter.hasMoved) {
            DisplayMoving();
        }

        if (presenter.CurrentAttachedBlockView != null) {
            presenter.CurrentAttachedBlockView.DisplayMoving();
        }
    }
}
