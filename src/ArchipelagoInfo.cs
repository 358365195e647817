/*
 * Combines the loaded game state and builder state into one snapshot of map progress, which the
 * map presenter queries to choose the section, path segments, fog and builder button to show.
 * LoadArchipelagoInfo zips the two loads, so an ArchipelagoInfo is built only after both have
 * emitted a value. Its queries then look up the totems at the stored level indices.
 */
using UniRx;
using UnityEngine;

public class ArchipelagoInfo {
    public int currentLevel;
    public int levelToUnlock;
    private GameState gameState; 

    /// <summary>
    /// Both level indices are read once here, and later queries use these stored values rather than
    /// fresh game state.
    /// </summary>
    public ArchipelagoInfo(GameState gameState, BuilderState builderState) {
        currentLevel = gameState.GetNextLevel();
        levelToUnlock = gameState.GetLevelToUnlock();

        this.builderState = builderState;
        this.gameState = gameState; 
    }
    public BuilderState builderState { get; set; }

    /// <summary>
    /// A currentLevel of LAST_LEVEL_INDEX falls back to the last totem.
    /// </summary>
    public virtual int GetNextValidLevel() {
        return currentLevel != GameState.LAST_LEVEL_INDEX ? currentLevel : Totem.NUMBER_OF_TOTEMS;
    }
    public virtual bool HasNewLevelToUnlock() {
        return levelToUnlock != GameState.DONT_HAVE_LEVEL_TO_UNLOCK;
    }
    /// <summary>
    /// True only when a level is waiting to unlock and its totem is a boss level.
    /// </summary>
    public virtual bool UnlockedNewSection() {
        return HasNewLevelToUnlock() && gameState.GetTotemAt(levelToUnlock).IsBossLevel;
    }
    public virtual bool HasClouds() {
        return currentLevel != GameState.LAST_LEVEL_INDEX && gameState.GetTotemAt(currentLevel).TotemSection < Totem.NUMBER_OF_SECTIONS;
    }
    /// <summary>
    /// The result always lies in 1..7: LAST_LEVEL_INDEX yields 7, and a totem section of 0 or 9 is clamped to 1
    /// or 7.
    /// </summary>
    public virtual int GetCurrentSection() {
        if (currentLevel == GameState.LAST_LEVEL_INDEX) {
            return Totem.NUMBER_OF_SECTIONS;
        }
        return Mathf.Clamp(gameState.GetTotemAt(currentLevel).TotemSection, 1, Totem.NUMBER_OF_SECTIONS);
    }
    private bool IsBossLevel() {
        if (currentLevel == GameState.LAST_LEVEL_INDEX) {
            return false;
        }

        return gameState.GetTotemAt(currentLevel).IsBossLevel;

    }
}
    public class LoadArchipelagoInfo : UseCase<ArchipelagoInfo, Unit> {
    private readonly LoadGameState loadGameState;
    private readonly GetBuilderState getBuilderState;

    public LoadArchipelagoInfo(LoadGameState loadGameState, GetBuilderState getBuilderState) {
        this.loadGameState = loadGameState;
        this.getBuilderState = getBuilderState;
    }

    public override IObservable<ArchipelagoInfo> BuildUseCase(Unit parameter) {

        return Observable.Zip(loadGameState.BuildUseCase(), getBuilderState.BuildUseCase(), (gameState, builderState) => {
            return new ArchipelagoInfo(gameState, builderState);
        });
    }
}
