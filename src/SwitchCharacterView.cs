/*
 * Hosts the character-switch button. Three alternative buttons stand for how many characters are
 * allowed, and the presenter built in Start enables one, sets interactability and supplies target
 * angles. Clicks go to the presenter, which answers with a z angle that the active button turns
 * to. A longer double spin with rescale plays when the button is first shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SwitchCharacterView : MonoBehaviourView, ISwitchCharacterView
{
    [SerializeField]
    private Injector injector;

    [SerializeField]
    private Button crocroLisaButton;

    [SerializeField]
    private Button crocroLisaBobbyButton;

    [SerializeField]
    private Button allCharsButton;

    /// <summary>
    /// Stays null when only CROCRO is allowed, and then both animations are skipped.
    /// </summary>
    private Button currentEnabledButton;

    private Coroutine spinningCoroutine;

    private ISwitchCharacterPresenter presenter;

    /// <summary>
    /// Write-only. It sets all three buttons together, hidden ones included, and is driven by the
    /// presenter's interactability subscription.
    /// </summary>
    public bool areInteractable
    {
        set
        {
            crocroLisaButton.interactable = value;
            crocroLisaBobbyButton.interactable = value;
            allCharsButton.interactable = value;
        }
    }

    /// <summary>
    /// Buttons are hidden and disabled before Bind, because only the presenter's callbacks enable
    /// one.
    /// </summary>
    public void Start()
    {
        this.crocroLisaButton.gameObject.SetActive(false);
        this.crocroLisaBobbyButton.gameObject.SetActive(false);
        this.allCharsButton.gameObject.SetActive(false);
        areInteractable = false;

        presenter = new SwitchCharacterPresenter(injector);
        presenter.Bind(this);
    }

    public void OnDestroy()
    {
        presenter.Unbind(this);
    }

    public void OnSwitchCharacterButtonClicked()
    {
        presenter.SwitchCharacter();
    }

    public void SwitchButton(float zRotation)
    {
        if (spinningCoroutine != null)
        {
            StopCoroutine(spinningCoroutine);
        }

        if (currentEnabledButton != null)
            StartCoroutine(PerformRotationAroundZ(zRotation));
    }
    
    /// <summary>
    /// CROCRO activates nothing and leaves currentEnabledButton unchanged, so with one character no
    /// button appears.
    /// </summary>
    public void EnableButton(CharacterType character)
    {
        switch (character) {
            case CharacterType.CROCRO:
                break;
            case CharacterType.LISA:
                this.crocroLisaButton.gameObject.SetActive(true);
                currentEnabledButton = crocroLisaButton;
                break;
            case CharacterType.BOBBY:
                this.crocroLisaBobbyButton.gameObject.SetActive(true);
                currentEnabledButton = crocroLisaBobbyButton;
                break;
            case CharacterType.COOKI:
                this.allCharsButton.gameObject.SetActive(true);
                currentEnabledButton = allCharsButton;
                break;
        }
    }

    public void StartAnimation(float zRotation)
    {
        if (currentEnabledButton != null)
        {
            spinningCoroutine = StartCoroutine(PerformStartAnimation(zRotation));
        }

        presenter.OnAnimationStarted();
    }

    /// <summary>
    /// An empty onClick is swapped in for the 0.4 s turn, so clicks do nothing until the original
    /// event and its listeners are restored. Each frame eases on from the angle reached the
    /// previous frame, not from the start. LerpAngle takes the shorter way round, and SmoothStep
    /// clamps at 1, so the final frame lands on targetZ.
    /// </summary>
    IEnumerator PerformRotationAroundZ(float targetZ)
    {
        Button.ButtonClickedEvent clickEventHolder = currentEnabledButton.onClick;

        currentEnabledButton.onClick = new Button.ButtonClickedEvent();

        float currentRotationZ = currentEnabledButton.transform.rotation.eulerAngles.z;
        float initialTime = Time.time;
        float animationTime = 0.4f;
        float percentage = 0;
        
        while (percentage < 1f)
        {
            percentage = (Time.time - initialTime) / animationTime;
            float softPercentage = Mathf.SmoothStep(0, 1, percentage);
            currentRotationZ = Mathf.LerpAngle(currentRotationZ, targetZ, softPercentage);
            currentEnabledButton.transform.rotation= Quaternion.Euler(0f, 0f, currentRotationZ);
            
            yield return null;
        }
        
        currentEnabledButton.onClick = clickEventHolder;
    }

    /// <summary>
    /// Targets zRotation minus 720, which Quaternion.Euler treats as the same angle but which Slerp
    /// covers as two extra turns. SmoothStep capped at 0.25 moves rotation and scale at most a
    /// quarter of the remaining way each frame toward their targets, scale toward 1. Interactable
    /// is reasserted false every frame so an areInteractable write during the spin cannot enable
    /// the button early.
    /// </summary>
    IEnumerator PerformStartAnimation(float zRotation)
    {
        currentEnabledButton.interactable = false;

        float initialTime = Time.time;
        float animationTime = 1.5f;
        float percentage = 0;

        float zForDoubleSpin = zRotation - 720;

        Vector3 targetEuler = new Vector3(0f, 0f, zForDoubleSpin);
        Vector3 currentRotation = currentEnabledButton.transform.rotation.eulerAngles;

        Vector3 targetScale = new Vector3(1f, 1f, 1f);
        Vector3 currentScale = currentEnabledButton.transform.localScale;
        
        while (percentage < 1f)
        {
            currentEnabledButton.interactable = false;
            percentage = (Time.time - initialTime) / animationTime;
            float softPercentage = Mathf.SmoothStep(0, 0.25f, percentage);
            currentRotation = Vector3.Slerp(currentRotation, targetEuler, softPercentage);
            currentScale = Vector3.Slerp(currentScale, targetScale, softPercentage);
            currentEnabledButton.transform.rotation = Quaternion.Euler(currentRotation);
            currentEnabledButton.transform.localScale = currentScale;
            
            yield return null;
        }

  currentEnabledButton.interactable = true;
        
        yield return null;
    }
}
