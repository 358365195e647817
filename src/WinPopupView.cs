/*
 * Unity side of the win popup. It builds its presenter with a navigator that uses the scene
 * transition's close handler, binds on Start and unbinds on destroy. Showing the popup brightens
 * the ambient light, enables the character and totem cameras and activates the container. A
 * configured list of objects is destroyed 0.3 seconds later.
 */
using UnityEngine;

public class WinPopupView : MonoBehaviourView, IWinPopupView
{
    [SerializeField] private Injector injector = null;

    [SerializeField] private GameObject container = null;
    [SerializeField] private GameObject sceneTransition = null;
    [SerializeField] private GameObject[] objectsToDestroy = null;

    IWinPopupPresenter presenter;

    GameCharacterView character;
    Camera characterCamera;
    Camera totemCamera;

    public void Start()
    {
        presenter = new WinPopupPresenter(
            new Navigator(
                injector.PluginWrapper,
                sceneTransition.GetComponent<ICloseTransition>()),
            injector);
        presenter.Bind(this);
    }

    public void OnDestroy()
    {
        presenter.Unbind(this);
    }

    // BUTTON CALLBACKS
    public void OnBackPressed()
    {
        presenter.OnBackPressed();
    }

    // PUBLIC
    public void Show()
    {
        Invoke("DestroyUnusedObjects", 0.3f);
        RenderSettings.ambientLight = new Color(0.75f, 0.75f, 0.75f);

        // Expects a GameCharacterView and a GameTotemView in the scene, each with a Camera in its
        // children; the first object found of each type is used.
        character = FindObjectOfType<GameCharacterView>();
        characterCamera = character.GetComponentInChildren<Camera>();
        totemCamera = FindObjectOfType<GameTotemView>().GetComponentInChildren<Camera>();
        characterCamera.enabled = true;
        totemCamera.enabled = true;

        container.SetActive(true);
    }

    void DestroyUnusedObjects()
    {
        if (objectsToDestroy != null)
        {
            foreach (var objectToDestroy in objectsToDestroy)
            {
                Destroy(objectToDestroy);
            }
        }
    }

    public void Hide()
    {
        container.SetActive(false);
    }

    /// <summary>
    /// Uses the character found in Show, so Show must have run first.
    /// </summary>
    public void OnCharacterClick()
    {
        character.PerformWinPopUpClickAnimation();
    }
}
