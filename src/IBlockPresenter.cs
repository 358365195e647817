/*
 * Presenter for a block placed in a command-line socket. It tracks that socket and the attachable
 * block currently on the block, and handles drag input, drops and replacement.
 */
using UnityEngine;

public interface IBlockPresenter : IPresenter<IBlockView>
{
    bool hasMoved { get; }
	IAttachableBlockView CurrentAttachedBlockView{ get; }
	void OnInputStart(Vector2 inputPosition);
	void MoveToSocketView(ISocketView socket);
	void OnInputEnd();
	void OnBlockReplacedInSocket();
	void OnAttachableBlockDropped(IAttachableBlockView attachableBlockView);
	ISocketView SocketAttachedTo { get; }
}
