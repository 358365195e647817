/*
 * Lowers or raises the bridge view when a button with the same terrain type publishes on the
 * shared unlock or lock bus. Bind must run before any bus message arrives, because both handlers
 * call the stored view. Unbind disposes both bus connections and drops the view.
 */
using UniRx;

/// <summary>
/// Presenter in charge of the bridge behaviour.
/// Could lower the bridge or raise it when communicating with other components.
/// </summary>
public class BridgePathPresenter : IBridgePathPresenter
{
    IBridgePathView view;
    IBusConnection<TerrainType> lowerBridgeBus;
    IBusConnection<TerrainType> raiseBridgeBus;
    TerrainType buttonTerrainType;

    public BridgePathPresenter(IInjector injector, TerrainType terrainType)
    {
        lowerBridgeBus = injector.UnlockObstacleBus;
        raiseBridgeBus = injector.LockObstacleBus;

        buttonTerrainType = terrainType;
    }

    public void Bind(IBridgePathView view)
    {
        this.view = view;
        lowerBridgeBus.Subscribe(Observer.Create<TerrainType>(OnButtonPressed));
        raiseBridgeBus.Subscribe(Observer.Create<TerrainType>(OnButtonReleased));
    }
    
    public void Unbind(IBridgePathView view)
    {
        lowerBridgeBus.Dispose();
        raiseBridgeBus.Dispose();

        this.view = null;
    }

    void OnButtonPressed(TerrainType terrainType)
    {
        // Messages for other terrain types are ignored, so one pair of buses can drive many
        // bridges, each keyed by its own terrain type.
        if (buttonTerrainType == terrainType)
        {
            view.LowerTheBridge();
        }
    }

    private void OnButtonReleased(TerrainType terrainType)
    {
        if (buttonTerrainType == terrainType)
        {
            view.RaiseTheBridge();
        }
    }
}
