/// <summary>
/// Grid view that waits for save before binding its presenter, clears on returning to the builder,
/// and draws no gizmos.
/// </summary>
public class BuilderGameGridView : GameGridView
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
        RequestClear();
    }

    public override void OnDrawGizmos()
    {
        //no gizmos
    }
}
