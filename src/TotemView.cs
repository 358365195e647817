/*
 * A totem on the map, for one level. Its presenter binds in Awake, so each totem has given its
 * section and flags to the game state before the map's Start reads them. A click goes to the
 * presenter; focus and the zoom on entering a level are the map's camera moves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TotemView : MonoBehaviourView, ITotemView, IPointerClickHandler
{
    [SerializeField] private int levelIndex;
    [SerializeField] private int section;
    [SerializeField] private bool isBossLevel;
    [SerializeField] private bool hasIntroCutscene;
    [SerializeField] private Injector injector;
    [SerializeField] private GameObject sceneTransition;

    private Animator animator;
    private ITotemPresenter presenter;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        presenter = new TotemPresenter(injector, new Navigator(injector.PluginWrapper, sceneTransition.GetComponent<ICloseTransition>()),
            levelIndex, section, isBossLevel, hasIntroCutscene);
        presenter.Bind(this);
    }

    public void Start()
    {
    }

    public void OnDestroy()
    {
        presenter.Unbind(this);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        presenter.OnTotemClick();
    }

    public void SetFinished(bool isFinished)
    {
        animator.SetBool("Finished", isFinished);
    }

    public void MarkAsNext()
    {
        animator.SetTrigger("Next");
    }

    public void Unlock()
    {
        animator.SetBool("Unlocked", true);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void RequestFocus()
    {
        FindObjectOfType<ArchipelagoView>().MoveTo(transform.position.x);
    }

    public void NotifyArchipelagoLevelEntering()
    {
        FindObjectOfType<ArchipelagoView>().ZoomInOnArchipelago();
    }
}
