/*
 * Presenter contract for the command line. ReorderCommandLine returns an IEnumerator, so none of
 * its body runs until the caller iterates it, for example through StartCoroutine.
 */
using System.Collections;

public interface ICommandLinePresenter : IPresenter<ICommandLineView>
{
    void OnPlayClicked();
    IEnumerator ReorderCommandLine(int position, IBlockView blockView);
    ISocketView GetSocketAt(int index);
    void CommandLineDisplayedCompleted();
    void RequestClear();
    void UnbindForBuilder();
    bool forceLock { get; }
}
