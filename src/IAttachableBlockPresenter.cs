/*
 * Presenter for a draggable block that can be attached onto a placed block.
 */
using UniRx;
using UnityEngine;

public interface IAttachableBlockPresenter : IPresenter<IAttachableBlockView>
{
	void OnInputStart(Vector2 inputPosition);
	void MoveToBlockView(IBlockView blockView);
	void OnInputEnd();
}
