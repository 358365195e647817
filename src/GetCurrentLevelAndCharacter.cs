/*
 * Combines the current level and the current character into one tuple by zipping the two load use
 * cases.
 */
using UniRx;

public class GetCurrentLevelAndCharacter : UseCase<Tuple<Level, CharacterType>, object>
{
    private LoadCurrentLevel loadCurrentLevel;
    private LoadCharacter loadCharacter;

    public GetCurrentLevelAndCharacter(LoadCurrentLevel loadCurrentLevel, LoadCharacter loadCharacter)
    {
        this.loadCurrentLevel = loadCurrentLevel;
        this.loadCharacter = loadCharacter;
    }

    public override IObservable<Tuple<Level, CharacterType>> BuildUseCase(object unused = null)
    {
        // Zip pairs the values of both sources in order, so a source that completes without a
        // value yields no tuple.
        return loadCurrentLevel.BuildUseCase(unused).Zip(loadCharacter.BuildUseCase(unused),
            (level, character) => new Tuple<Level, CharacterType>(level, character));
    }
}
