/*
 * Turns a list of executed blocks into character movements and publishes them on a bus.
 * BuildUseCase loads the current level, and each emission triggers PublishOnBus. PublishOnBus
 * stores the blocks and the level in fields, clears the walking paths and then requests the level
 * and character. Its callback, OnDataRetrieved, reads those fields to interpret the blocks for
 * that character. The observable itself emits only the loaded level.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class ExecuteCommandLine : UseCase<object, List<Block>>
{
    private IBusConnection<List<CharacterMovement>> bus;
    private LoadCurrentLevel loadCurrentLevel;
    private IBusConnection<object> clearWalkingPathsBus;
    private GetCurrentLevelAndCharacter loadGridDataUseCase;
    private List<Block> blocksExecuted;
    private Level currentLevel;

    public ExecuteCommandLine(IBusConnection<List<CharacterMovement>> bus, LoadCurrentLevel loadCurrentLevel,
        IBusConnection<object> clearWalkingPathsBus, GetCurrentLevelAndCharacter loadGridDataUseCase)
    {
        this.bus = bus;
        this.loadCurrentLevel = loadCurrentLevel;
        this.clearWalkingPathsBus = clearWalkingPathsBus;
        this.loadGridDataUseCase = loadGridDataUseCase;
    }

    public override IObservable<object> BuildUseCase(List<Block> parameter)
    {
        return loadCurrentLevel.BuildUseCase().Do(level => PublishOnBus(parameter, level)).Select(level => (object) level);
    }

    private void PublishOnBus(List<Block> blocksExecuted, Level currentLevel)
    {
        // These fields carry the data into OnDataRetrieved, which runs later from the callback. A
        // second execution before that callback replaces them.
        this.blocksExecuted = blocksExecuted;
        this.currentLevel = currentLevel;
        
        // Paths are cleared even when the list is null, so a null list only resets the display and
        // publishes no movements.
        clearWalkingPathsBus.Publish(null);
        if (blocksExecuted != null)
        {
            loadGridDataUseCase.Run(Observer.Create<Tuple<Level, CharacterType>>(OnDataRetrieved, OnLoadCharacterError));
        }
    }

    public void OnDataRetrieved(Tuple<Level, CharacterType> data)
    {
        // data.Item1 is not used. The level comes from the field captured when BuildUseCase
        // emitted.
        this.bus.Publish(new CommandLineInterpreter().ToCharacterMovementList(blocksExecuted,
            currentLevel, data.Item2));
    }

    private void OnLoadCharacterError(System.Exception exception)
    {
        Debug.LogException(exception);
    }
}
