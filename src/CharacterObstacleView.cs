using UnityEngine;

/// <summary>
/// View in charge of the animation of the character obstacle when being open or close on the board.
/// </summary>
public class CharacterObstacleView : WalkingPathBehaviour, ICharacterObstacleView
{
    [SerializeField]
    private AudioClip unlockObstacleAudio;

    [SerializeField]
    private Injector injector;

    [SerializeField]
    private TerrainType obstacleType;

    ICharacterObstaclePresenter presenter;

    static readonly int UNLOCK_OBSTACLE = Animator.StringToHash("Unlock");
    static readonly int LOCK_OBSTACLE = Animator.StringToHash("Lock");

    public void Start()
    {
        presenter = new CharacterObstaclePresenter(injector, obstacleType);
        presenter.Bind(this);
    }

    public void OnDestroy()
    {
        presenter.Unbind(this);
    }

    public void UnlockObstacle()
    {
        animator.SetTrigger(UNLOCK_OBSTACLE);
    }

    public void LockObstacle()
    {
        animator.SetTrigger(LOCK_OBSTACLE);
    }

    public void OnCharacterEnter()
    {
        presenter.NotifyUnlock();
    }
}
