/*
 * Keeps an obstacle of one terrain type in step with the shared unlock and lock buses and with the
 * character-button interactable bus. A local unlock publishes to the unlock bus and animates at
 * once, and an unlock from the bus for the same type also marks it unlocked. When buttons become
 * interactable again, an unlocked obstacle publishes a lock, plays the closing animation and
 * clears its flag.
 */
using UniRx;

/// <summary>
/// Presenter in charge of the character obstacle behaviour.
/// Could open the path or close it when being notified other components.
/// </summary>
public class CharacterObstaclePresenter : ICharacterObstaclePresenter
{
    private ICharacterObstacleView view;

    private IBusConnection<TerrainType> unlockObstacleBus;
    private IBusConnection<TerrainType> lockObstacleBus;
    private IBusConnection<bool> setButtonInteractableBus;

    private TerrainType terrainType;

    private bool isUnlocked;

    public CharacterObstaclePresenter(IInjector injector, TerrainType terrainType)
    {
        unlockObstacleBus = injector.UnlockObstacleBus;
        lockObstacleBus = injector.LockObstacleBus;
        this.terrainType = terrainType;

        setButtonInteractableBus = injector.SetCharacterButtonInteractableBus;
    }

    public void Bind(ICharacterObstacleView view)
    {
        this.view = view;
        unlockObstacleBus.Subscribe(Observer.Create<TerrainType>(OnUnlock));
        lockObstacleBus.Subscribe(Observer.Create<TerrainType>(OnLock));
        setButtonInteractableBus.Subscribe(Observer.Create<bool>(OnButtonsInteractableChanged));
    }

    public void Unbind(ICharacterObstacleView view)
    {
        unlockObstacleBus.Dispose();
        lockObstacleBus.Dispose();
        setButtonInteractableBus.Dispose();

        this.view = null;
    }

    void OnUnlock(TerrainType terrainType)
    {
        if (this.terrainType == terrainType)
        {
            isUnlocked = true;
            view.UnlockObstacle();
        }
    }

    /// <summary>
    /// Unlike OnUnlock, a lock from the bus plays the animation but leaves isUnlocked as it is;
    /// only OnButtonsInteractableChanged clears it.
    /// </summary>
    void OnLock(TerrainType terrainType)
    {
        if (this.terrainType == terrainType)
        {
            view.LockObstacle();
        }
    }

    /// <summary>
    /// Set before publishing, so repeated calls do nothing until the interactable change resets the
    /// flag.
    /// </summary>
    public void NotifyUnlock()
    {
        if (!isUnlocked)
        {
            isUnlocked = true;
            unlockObstacleBus.Publish(terrainType);
            view.UnlockObstacle();
        }
    }

    public void OnButtonsInteractableChanged(bool interactable)
    {
        // For example, unlocked and then interactable true leads to lock publish, close animation
        // and flag false; a second true does nothing.
        if (interactable && isUnlocked)
        {
            lockObstacleBus.Publish(terrainType);
            view.LockObstacle();
            isUnlocked = false;
        }
    }
}
