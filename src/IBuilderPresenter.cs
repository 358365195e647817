/// <summary>
/// Handles builder actions; saving receives the edited grid as a two-dimensional bool array.
/// </summary>
public interface IBuilderPresenter : IPresenter<IBuilderView>
{
    void OnEditSelected();

    void OnSaveSelected(bool[,] grid);

    void OnBuilderPressed();
}
