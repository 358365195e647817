/*
 * Tracks the selected character and drives the character-switch button through its view. Bind
 * requests the current level and character and the allowed characters, and subscribes to the
 * interactability bus and the show-button signal. SwitchCharacter cycles to the next allowed
 * character, turns the button to that character's angle, publishes the choice, passes it to
 * SetCurrentCharacter and logs an analytics event. Unbind disposes every use case and bus held
 * here.
 */
using System;
using UniRx;

public class SwitchCharacterPresenter : ISwitchCharacterPresenter
{
    /// <summary>
    /// Button z angles in degrees, one per character, returned by GetCharacterButtonRotation for
    /// the view to tween to.
    /// </summary>
    public const float CROCRO_ROTATION = 0f;
    public const float LISA_ROTATION = -90f;
    public const float BOBBY_ROTATION = 180f;
    public const float COOKI_ROTATION = 90f;

    private ISwitchCharacterView view;

    private CharacterType currentCharacter;
    /// <summary>
    /// Last entry of the allowed-characters array. VerifyNextCharacter wraps back to CROCRO once
    /// currentCharacter reaches it.
    /// </summary>
    private CharacterType lastUnlockedCharacter;
    
    private IBusConnection<CharacterType> switchCharacterBus;
    private IBusConnection<bool> setButtonInteractableBus;

    private FinishEvents finishEvents;
    private ShowCharacterButton showCharacterButton;

    private GetCurrentLevelAndCharacter loadGridDataUseCase;
    private SetCurrentCharacter setCurrentCharacter;
    private GetAllowedCharacters getAllowedCharacters;
    private LogEvent logEvent;

    public SwitchCharacterPresenter(IInjector injector)
    {
        loadGridDataUseCase = injector.LoadGridData;
        switchCharacterBus = injector.SwitchCharacterBus;
        setCurrentCharacter = injector.SetCurrentCharacter;
        setButtonInteractableBus = injector.SetCharacterButtonInteractableBus;
        getAllowedCharacters = injector.GetAllowedCharacters;
        logEvent = injector.LogEvent;
        finishEvents = injector.FinishEvents;
        showCharacterButton = injector.ShowCharacterButton;
    }

    public void Bind(ISwitchCharacterView view)
    {
        this.view = view;

        loadGridDataUseCase.Run(Observer.Create<UniRx.Tuple<Level,CharacterType>>(OnDataRetrieved, OnLoadCharacterError), null);
        getAllowedCharacters.Run(Observer.Create<CharacterType[]>(characters =>
        {
            // An empty array would throw IndexOutOfRangeException here.
            lastUnlockedCharacter = characters[characters.Length - 1];
            view.EnableButton(lastUnlockedCharacter);
        }), null);

        setButtonInteractableBus.Subscribe(Observer.Create<bool>(isActive => view.areInteractable = isActive));
        showCharacterButton.Run(Observer.Create<Unit>(unused => ShowButton()), null);
    }

    /// <summary>
    /// Advances first, so the rotation, bus message, saved value and analytics all refer to the new
    /// character.
    /// </summary>
    public void SwitchCharacter()
    {
        VerifyNextCharacter();
        var buttonRotation = GetCharacterButtonRotation();
        view.SwitchButton(buttonRotation);
        switchCharacterBus.Publish(currentCharacter);
        setCurrentCharacter.Run(Observer.Create<Unit>(_ => { }), currentCharacter);

        logEvent.Run(
            new AnalyticsEvent.Builder(AnalyticsEvent.CharacterChangedEvent)
                .AddInfo(AnalyticsEvent.CharacterInfo, currentCharacter)
                .Build());
    }
    
    public void ShowButton()
    {
        float rotation = GetCharacterButtonRotation();
        view.StartAnimation(rotation);
    }

    /// <summary>
    /// Called from the view's StartAnimation, including when no button is active. It reports
    /// SHOW_CHARACTER_BUTTON as finished.
    /// </summary>
    public void OnAnimationStarted()
    {
        finishEvents.Run(GameEventType.SHOW_CHARACTER_BUTTON);
    }

    /// <summary>
    /// Steps by numeric enum value and wraps to CROCRO after lastUnlockedCharacter. Example: with
    /// BOBBY last, moving from BOBBY gives CROCRO, while any earlier value gives the next value.
    /// </summary>
    private void VerifyNextCharacter()
    {
        if (currentCharacter == lastUnlockedCharacter)
        {
            currentCharacter = CharacterType.CROCRO;
            return;
        }

        currentCharacter = (CharacterType) ((int) currentCharacter + 1);
    }

    private float GetCharacterButtonRotation()
    {
        switch (currentCharacter)
        {
            case CharacterType.LISA:
                return SwitchCharacterPresenter.LISA_ROTATION;
            case CharacterType.BOBBY:
                return SwitchCharacterPresenter.BOBBY_ROTATION;
            case CharacterType.COOKI:
                return SwitchCharacterPresenter.COOKI_ROTATION;
            case CharacterType.CROCRO:
            default:
                return SwitchCharacterPresenter.CROCRO_ROTATION;
            }
        }

    /// <summary>
    /// The view argument is ignored and the field is cleared. Every held connection is disposed,
    /// including switchCharacterBus.
    /// </summary>
    public void Unbind(ISwitchCharacterView view) {
        this.view = null;
        loadGridDataUseCase.Dispose();
        switchCharacterBus.Dispose();
        setButtonInteractableBus.Dispose();
        setCurrentCharacter.Dispose();
        getAllowedCharacters.Dispose();
        logEvent.Dispose();
        finishEvents.Dispose();
        showCharacterButton.Dispose();
    }
    
    public void OnDataRetrieved(UniRx.Tuple<Level, CharacterType> data) {
        currentCharacter = data.Item2;
    }

    private void OnLoadCharacterError(Exception exception) {
        UnityEngine.Debug.LogException(exception);
    }
}
