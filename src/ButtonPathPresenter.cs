using UniRx;

/// <summary>
/// Presenter in charge of the button behaviour.
/// Could lower the bridge or raise it when communicating with other components.
/// </summary>
public class ButtonPathPresenter : IButtonPathPresenter
{
    private TerrainType terrainType;

    IBusConnection<TerrainType> lowerBridgeBus;
    IBusConnection<TerrainType> raiseBridgeBus;
    IBusConnection<bool> unlockPlay;

    private IButtonPathView view;
    private bool isButtonPressed;

    public ButtonPathPresenter(IInjector injector, TerrainType terrainType)
    {
        lowerBridgeBus = injector.UnlockObstacleBus;
        raiseBridgeBus = injector.LockObstacleBus;
        unlockPlay = injector.SetCharacterButtonInteractableBus;
        this.terrainType = terrainType;
    }

    public void Bind(IButtonPathView view)
    {
        this.view = view;
        unlockPlay.Subscribe(Observer.Create<bool>(OnCommandLineLockedChanged));
    }

    public void NotifyButtonPressed()
    {
        if (!isButtonPressed)
        {
            isButtonPressed = true;
            lowerBridgeBus.Publish(terrainType);
            view.AnimatePress();
        }
    }

    public void Unbind(IButtonPathView view)
    {
        unlockPlay.Dispose();
        lowerBridgeBus.Dispose();
        raiseBridgeBus.Dispose();

        view = null;
    }

    public void OnCommandLineLockedChanged(bool locked)
    {
        if (locked && isButtonPressed)
        {
            raiseBridgeBus.Publish(terrainType);
            view.ResetButton();
            isButtonPressed = false;
        }
    }
}
