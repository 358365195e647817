/*
 * Unity component that creates its presenter in Start and forwards both trigger entries and
 * character entries to it. The presenter calls back to set the press or release animator trigger,
 * and OnDestroy unbinds it.
 */
using UnityEngine;

/// <summary>
/// View in charge of the animation of the button when being pressed.
/// </summary>
public class ButtonPathView : WalkingPathBehaviour, IButtonPathView
{
    [SerializeField]
    private AudioClip buttonPressAudio;

    [SerializeField]
    private Injector injector;

    [SerializeField]
    private TerrainType type;

    IButtonPathPresenter presenter;

    static readonly int BUTTON_PRESSED = Animator.StringToHash("ButtonPressed");
    static readonly int RELEASE_BUTTON = Animator.StringToHash("Release");

    public void Start()
    {
        presenter = new ButtonPathPresenter(injector, type);
        presenter.Bind(this);
    }

    /// <summary>
    /// Any collider entering counts as a press; the presenter ignores repeats until the button is
    /// reset.
    /// </summary>
    public override void OnTriggerEnter(Collider other)
    {
        OnButtonPressed();
    }
    private void OnButtonPressed()
    {
        presenter.NotifyButtonPressed();
    }

    public void AnimatePress()
    {
        animator.SetTrigger(BUTTON_PRESSED);
    }

    public void OnCharacterEnter()
    {
        presenter.NotifyButtonPressed();
    }

    public void ResetButton()
    {
        animator.SetTrigger(RELEASE_BUTTON);
    }

    public void OnDestroy()
    {
        presenter.Unbind(this);
    }
}
