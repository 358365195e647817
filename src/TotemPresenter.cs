/*
 * A map totem's logic. Bind loads the game state, gives the totem its section and flags, and shows
 * it: finished or not, unlocked and shown when enabled (hidden otherwise), and the next level to
 * play marked and focused. A click on an enabled totem logs the entry, lets the view zoom in,
 * prepares its level as the current one, saves the game state (times loaded) and opens the scene
 * that PrepareSceneForTotem names.
 */
using UniRx;

public class TotemPresenter : ITotemPresenter
{
    private ITotemView view;
    private INavigator navigator;
    private LoadGameState loadGameState;
    private SaveGameState saveGameState;
    private PrepareSceneForTotem prepareSceneForTotem;
    private LogEvent logEvent;
    private Totem totem;

    private int levelIndex;
    private int section;
    private bool isBossLevel;
    private bool hasIntroCutscene;

    public TotemPresenter(IInjector injector, INavigator navigator, int levelIndex, int section, bool isBossLevel, bool hasIntroCutscene)
    {
        loadGameState = injector.LoadGameState;
        saveGameState = injector.SaveGameState;
        prepareSceneForTotem = injector.PrepareSceneForTotem;
        logEvent = injector.LogEvent;
        this.navigator = navigator;
        this.levelIndex = levelIndex;
        this.section = section;
        this.isBossLevel = isBossLevel;
        this.hasIntroCutscene = hasIntroCutscene;
    }

    public void Bind(ITotemView view)
    {
        this.view = view;
        loadGameState.Run(Observer.Create<GameState>(ShowTotem));
    }

    public void Unbind(ITotemView view)
    {
        this.view = null;
        loadGameState.Dispose();
        saveGameState.Dispose();
        prepareSceneForTotem.Dispose();
        logEvent.Dispose();
    }

    private void ShowTotem(GameState gameState)
    {
        totem = gameState.GetTotemAt(levelIndex);
        totem.TotemSection = section;
        totem.IsBossLevel = isBossLevel;
        totem.HasIntroCutscene = hasIntroCutscene;

        view.SetFinished(totem.Finished);
        if (totem.Enabled) {
            view.Unlock();
        }
        if (totem.ShouldShow()) {
            view.Show();
        } else {
            view.Hide();
        }
        if (gameState.GetNextLevel() == levelIndex) {
            view.MarkAsNext();
            view.RequestFocus();
        }
    }

    public void OnTotemClick()
    {
        if (!totem.Enabled) {
            return;
        }
        logEvent.Run(new AnalyticsEvent.Builder(AnalyticsEvent.EnteredLevelEvent)
            .AddInfo(AnalyticsEvent.LevelInfo, levelIndex).Build());
        view.NotifyArchipelagoLevelEntering();
        prepareSceneForTotem.Run(Observer.Create<string>(sceneName =>
            saveGameState.Run(Observer.Create<GameState>(unused => navigator.OnLevelSelected(sceneName)))
        ), totem);
    }
}
