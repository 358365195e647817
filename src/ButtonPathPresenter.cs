/*
 * Turns a press of the button into an unlock message for its terrain type plus the press
 * animation, and releases the button when character buttons become interactable again. The pressed
 * flag makes each transition happen once: a second press before a reset publishes nothing, and a
 * reset without a prior press does nothing.
 */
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
    IBusConnection<bool> setButtonInteractableBus;

    private IButtonPathView view;
    private bool isButtonPressed;

    public ButtonPathPresenter(IInjector injector, TerrainType terrainType)
    {
        lowerBridgeBus = injector.UnlockObstacleBus;
        raiseBridgeBus = injector.LockObstacleBus;
        setButtonInteractableBus = injector.SetCharacterButtonInteractableBus;
        this.terrainType = terrainType;
    }

    public void Bind(IButtonPathView view)
    {
        this.view = view;
        setButtonInteractableBus.Subscribe(Observer.Create<bool>(OnButtonsInteractableChanged));
    }

    public void NotifyButtonPressed()
    {
        // The flag is set before publishing, so anything triggered by the publish that calls back
        // in here is ignored.
        if (!isButtonPressed)
        {
            isButtonPressed = true;
            lowerBridgeBus.Publish(terrainType);
            view.AnimatePress();
        }
    }

    public void Unbind(IButtonPathView view)
    {
        setButtonInteractableBus.Dispose();
        lowerBridgeBus.Dispose();
        raiseBridgeBus.Dispose();

        view = null;
    }

    public void OnButtonsInteractableChanged(bool interactable)
    {
        // A false value, or true while not pressed, leaves everything as is; only true after a
        // press publishes the lock and resets the animation.
        if (interactable && isButtonPressed)
        {
            raiseBridgeBus.Publish(terrainType);
            view.ResetButton();
            isButtonPressed = false;
        }
    }
}
