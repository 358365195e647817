/// <summary>
/// Command line view whose presenter binds only after saving and unbinds with a clear when the
/// builder is selected.
/// </summary>
public class BuilderCommandLineView : CommandLineView
{
    public override void BindPresenter()
    {
        //do not bind
    }

    public void OnSaveSelected()
    {
        base.BindPresenter();
    }

    public void OnBuilderSelected()
    {
        presenter.UnbindForBuilder();
        RequestClear();
    }
}
