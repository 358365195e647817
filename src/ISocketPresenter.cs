/// <summary>
/// Socket presenter contract that tracks the attached block and reacts to drops, removals,
/// reorders, hover start and end, and attachable drops.
/// </summary>
public interface ISocketPresenter : IPresenter<ISocketView>, ISocket
{
    IBlockView CurrentAttachedBlock { get; }

    void OnBlockRemoved();

    void OnBlockDropped(IBlockView blockView);

    void OnHoverStart(bool isDragging);

    void OnHoverEnd();

    void OnBlockReorder(IBlockView blockView);

    void OnAttachableBlockDropped(IAttachableBlockView attachableBlockView);
}
