/*
 * Unity component for a level's totem. PresenterCaller creates and binds its presenter. The
 * component plays animator triggers and sounds for click, shrink and victory, and it tells the
 * presenter when a character's collider enters its trigger. Awake caches the animator and two
 * audio sources. It takes the first two existing sources in order, shrink then click, or adds two
 * new ones when fewer than two exist.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class GameTotemView : MonoBehaviourView, IGameTotemView, IPointerDownHandler
{
    private Animator animator;
    private IGameTotemPresenter presenter;
    private AudioSource audioSourceShrink;
    private AudioSource audioSourceOnClick;

    public void OnDestroy()
    {
        // presenter is assigned only in PresenterCaller, so destroying the totem before that call
        // throws here.
        presenter.Unbind(this);
    }

    public void PresenterCaller(Injector injector)
    {
        presenter = new GameTotemPresenter(injector.ShowVictory);
        presenter.Bind(this);
    }

    public void SetVictory()
    {
        var renderers = GetComponentsInChildren<Renderer>();
        // Every child renderer whose shader is not Sprites/Default switches to Mobile/VertexLit.
        // The sprite renderers at the top keep their look.
        Array.ForEach(renderers, totemRenderer =>
        {
            // Not Modify top of totem
            if (totemRenderer.material.shader != Shader.Find("Sprites/Default"))
            {
                totemRenderer.material.shader = Shader.Find("Mobile/VertexLit");
            }
        });
        // Invoke finds SetVictoryTrigger by its name string and fires it one second later.
        // Renaming the method stops the Won trigger without a compile error.
        Invoke("SetVictoryTrigger", 1f);
    }
    
    private void SetVictoryTrigger()
    {
        animator.SetTrigger("Won");
    }
    
    public void SetPlaying()
    {
        animator.SetTrigger("Playing");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        animator.SetTrigger("Click");
        audioSourceOnClick.Play();
    }

    private void Awake()
    {
        animator = GetComponent<Animator>();
        var audioSources = GetComponents<AudioSource>();
        // When fewer than two sources exist, the existing ones are not used.
        if (audioSources != null && audioSources.Length >= 2)
        {
            audioSourceShrink = audioSources[0];
            audioSourceOnClick = audioSources[1];
        }
        else
        {
            // The new sources get no clip here.
            audioSourceShrink = gameObject.AddComponent<AudioSource>();
            audioSourceOnClick = gameObject.AddComponent<AudioSource>();
        }
    }

    public void Start()
    {
    }

    public void OnTriggerEnter(Collider other)
    {
        // GetComponentInParent also checks the collider's own object, so any collider on or under
        // a character triggers the shrink.
        if (other.GetComponentInParent<GameCharacterView>() != null)
        {
            presenter.OnCharacterReachedTotem();
        }
    }

    public void Shrink()
    {
        animator.SetTrigger("Shrink");
        audioSourceShrink.Play();
    }
}
