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
    private IBusConnection<bool> unlockPlay;

    private TerrainType terrainType;

    private bool isUnlocked;

    public CharacterObstaclePresenter(IInjector injector, TerrainType terrainType)
    {
        unlockObstacleBus = injector.UnlockObstacleBus;
        lockObstacleBus = injector.LockObstacleBus;
        this.terrainType = terrainType;

        unlockPlay = injector.SetCharacterButtonInteractableBus;
    }

    public void Bind(ICharacterObstacleView view)
    {
        this.view = view;
        unlockObstacleBus.Subscribe(Observer.Create<TerrainType>(OnUnlock));
        lockObstacleBus.Subscribe(Observer.Create<TerrainType>(OnLock));
        unlockPlay.Subscribe(Observer.Create<bool>(OnCommandLineLockedChanged));
    }

    public void Unbind(ICharacterObstacleView view)
    {
        unlockObstacleBus.Dispose();
        lockObstacleBus.Dispose();
        unlockPlay.Dispose();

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

    void OnLock(TerrainType terrainType)
    {
        if (this.terrainType == terrainType)
        {
            view.LockObstacle();
        }
    }

    public void NotifyUnlock()
    {
        if (!isUnlocked)
        {
            isUnlocked = true;
            unlockObstacleBus.Publish(terrainType);
            view.UnlockObstacle();
        }
    }

    public void OnCommandLineLockedChanged(bool locked)
    {
        if (locked && isUnlocked)
        {
            lockObstacleBus.Publish(terrainType);
            view.LockObstacle();
            isUnlocked = false;
        }
    }
}
