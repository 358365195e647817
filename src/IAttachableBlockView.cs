/// <summary>
/// View of a block that can be dragged and attached to another block, either by the user or by the
/// tutorial.
/// </summary>
public interface IAttachableBlockView : IView, IBlock, ICommandLineDraggable
{
	void DisplayMoving();

	void AttachToBlockView(IBlockView blockView);

	void OnReplacedInBlock();

	void DragByTutorial(ISocketView socketView, IBlockView blockView);

	void StopInteraction(ISocketView socketView);

	void RequestRespawn();
}
