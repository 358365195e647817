/*
 * A clickable character figure. It destroys itself when the presenter finds its character among
 * the allowed ones, and otherwise alternates between two reaction animations on each click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class WaitingCharacterView : MonoBehaviourView, IWaitingCharacterView, IPointerClickHandler {
    public Injector injector;
    public CharacterType currentCharacter;

    private IWaitingCharacterPresenter presenter;

    private bool animatingFirst;

    /// <summary>
    /// Trigger names are hashed once and shared by every instance.
    /// </summary>
    private static readonly int ANIMATION_TRIGGER_INTERACTION1 = Animator.StringToHash("Interaction1");
    private static readonly int ANIMATION_TRIGGER_INTERACTION2 = Animator.StringToHash("Interaction2");
    private Animator animator;

    #region monobehaviours

    public void Start() {
        animator = GetComponent<Animator>();

        presenter = new WaitingCharacterPresenter(injector);
        presenter.Bind(this);
    }

    public void OnDestroy() {
        presenter.Unbind(this);
    }

    #endregion

    #region IWaitingCharacterView implementation

    public void Hide() {
        Destroy(gameObject);
    }

    public CharacterType GetCharacterType() {
        return currentCharacter;
    }

    #endregion

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData) {
        // Flipping first means the first click fires Interaction1, the second fires Interaction2,
        // and so on.
        animatingFirst = !animatingFirst;

        if (animatingFirst) {
            animator.SetTrigger(ANIMATION_TRIGGER_INTERACTION1);
        } else {
            animator.SetTrigger(ANIMATION_TRIGGER_INTERACTION2);
        }
    }

    #endregion
}
