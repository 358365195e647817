/*
 * Contract for a command-line block that is at once a view, a block and a draggable item. It can
 * attach to a socket, detach from it or be swapped into one, and it can hold an attachable block
 * of one type.
 */
using UnityEngine;

public interface IBlockView : IView, IBlock, ICommandLineDraggable
{
    BlockType CurrentAttachableBlock { get; }

    Transform GetParentTransformForAttachable();

    void AttachToSocketView(ISocketView socketView);

    void DetachFromSocket();

    void OnReplacedInSocket();

    void ReplaceToSocket(ISocketView socket);

    void OnAttachableReceivedFromSocket(IAttachableBlockView attachableBlockView);
}
