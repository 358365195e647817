/*
 * View contract for a command-line socket. It provides the RectTransform that parents a block,
 * holds the attached block and its presenter, and switches idle, play and error highlights. It
 * takes Unity UI drops through OnDrop.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public interface ISocketView : IView, ISocket
{
    RectTransform GetParentTransformForBlock();

    IBlockView GetAttachedBlock();

    void BindPresenter(ISocketPresenter presenter);

    void SetHighlightActivation(bool active);

    void HighlightOnPlay(bool active);

    void HighlightOnError(bool active);

    void HighlightOnIdle(bool active);

    void NotifyBlockRemoval();

    void ReorderBlockWith(IBlockView blockView);

    void OnAttachableAttached(IAttachableBlockView view);
    void OnDrop(PointerEventData eventData);

    Transform GetBouncingBallTransform();
}
