/*
 * Turns a selected totem into the name of the scene to open, after loading its level, making that
 * level current and resetting it.
 */
using UniRx;

public class PrepareSceneForTotem : UseCase<string, Totem> {
    private LoadLevel loadLevel;
    private SetCurrentLevel setCurrentLevel;

    public PrepareSceneForTotem(LoadLevel loadLevel, SetCurrentLevel setCurrentLevel) {
        this.loadLevel = loadLevel;
        this.setCurrentLevel = setCurrentLevel;
    }

    public override IObservable<string> BuildUseCase(Totem totem) {
        // The count rises before the check below, so the first load sees 1 and names the cutscene,
        // e.g. "cutscene3" for level index 3; later loads give "level3".
        totem.TimesLoaded++;
        return loadLevel.BuildUseCase(totem.LevelIndex).SelectMany(level =>
            setCurrentLevel.BuildUseCase(level)
        ).Do(level =>
            level.Reset()
        ).Select(level => totem.HasIntroCutscene && totem.TimesLoaded <= 1 ?  "cutscene" + level.levelIndex : "level" + level.levelIndex);
    }
}
