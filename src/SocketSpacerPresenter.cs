/// <summary>
/// Stateless; forwards a block dropped on a spacer to the command line's reorder at the given
/// index.
/// </summary>
public class SocketSpacerPresenter: ISocketSpacerPresenter
{
    public void Bind (ISocketSpacerView view) { }

    public void Unbind (ISocketSpacerView view) { }

    public void OnBlockDropped(IBlockView block, int index, ICommandLineView commandLine)
    {
        commandLine.ReorderCommandLine(block, index);
    }
}
