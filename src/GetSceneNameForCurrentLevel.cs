/*
 * Turns the current level into its scene name by putting "level" before its index, so level index
 * 7 gives "level7".
 */
using System;
using UniRx;

public class GetSceneNameForCurrentLevel : UseCase<string, Unit>
{
    private LoadCurrentLevel loadCurrentLevel;
    
    public GetSceneNameForCurrentLevel(LoadCurrentLevel loadCurrentLevel)
    {
        this.loadCurrentLevel = loadCurrentLevel;
    }

    public override IObservable<string> BuildUseCase(Unit unused)
    {
        return loadCurrentLevel.BuildUseCase().Select(level => $"level{level.levelIndex}");
    }
}
