/// <summary>
/// Handles a block dropped on a spacer, given the target index and the command line view.
/// </summary>
public interface ISocketSpacerPresenter : IPresenter<ISocketSpacerView>
{
    void OnBlockDropped(IBlockView block, int index, ICommandLineView commandLine);
}
