/// <summary>
/// View contract for the command line. It creates attachable or simple sockets from Socket data,
/// reorders blocks by index and shows a simple or a full block spawner. It also shows or hides the
/// line, partly or completely, and locks or unlocks the line and its play button separately.
/// </summary>
public interface ICommandLineView : IView
{
    ISocketView InstantiateAttachableSocket(Socket socket);
    ISocketView InstantiateSimpleSocket(Socket socket);
    void ReorderCommandLine(IBlockView block, int index);
    ISocketView GetSocketAt(int index);
    void DisplaySimpleBlockSpawner();
    void DisplayFullBlockSpawner();
    IBlockSpawnerView GetBlockSpawner(BlockType block);
    void ShowCommandLine();
    void HideCommandLine();
    void HideCommandLineCompletely();
    void ShowCommandLineCompletely();
    void ClearAll();
    void LockPlayButton();
    void UnlockPlayButton();
    void LockCommandLine();
    void UnlockCommandLine();
}
