using UnityEngine;

/// <summary>
/// View in charge of the animation when lowering the bridge from a button show it on the board.
/// </summary>
public class BridgePathView : WalkingPathBehaviour, IBridgePathView
{
    [SerializeField]
    private AudioClip lowerTheBridgeAudio;

    [SerializeField]
    private Injector injector;

    [SerializeField]
    private TerrainType buttonType;

    IBridgePathPresenter presenter;

    static readonly int LOWER_BRIDGE = Animator.StringToHash("LowerTheBridge");
    static readonly int RAISE_BRIDGE = Animator.StringToHash("CloseBridge");

    public void Start()
    {
        presenter = new BridgePathPresenter(injector, buttonType);
        presenter.Bind(this);
    }

    public void OnDestroy()
    {
        presenter.Unbind(this);
    }

    public void LowerTheBridge()
    {
        animator.SetTrigger(LOWER_BRIDGE);
    }

    public void RaiseTheBridge()
    {
        animator.SetTrigger(RAISE_BRIDGE);
    }
}
