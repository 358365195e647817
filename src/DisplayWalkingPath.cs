/*
 * Emits display info for each movement of the character while a command list runs. Every command
 * list from the execute bus rebuilds the info list, marks runs of movements that share an
 * execution index with increasing multipliers, and then starts matching later movement events to
 * that list by position. A new command list replaces the previous matching through Switch.
 */
using System.Collections.Generic;
using UniRx;
using System.Linq;

/// <summary>
/// Displays the executing position of the blocks in the sockets.
/// </summary>
public class DisplayWalkingPath : UseCase<WalkingPathInfo, object>
{
    private readonly IBusConnection<List<CharacterMovement>> _commandLineExecuteBus;
    private readonly IBusConnection<CharacterMovement> _characterMovementBus;

    private List<WalkingPathInfo> _listInfos;

    public DisplayWalkingPath(IBusConnection<CharacterMovement> characterMovementBus, IBusConnection<List<CharacterMovement>> commandLineExecuteBus)
    {
        _characterMovementBus = characterMovementBus;
        _commandLineExecuteBus = commandLineExecuteBus;
    }

    public override IObservable<WalkingPathInfo> BuildUseCase(object parameter = null)
    {
        // The two Do steps must run in this order, since the multiplier pass writes into entries
        // that CreateWalkingPathList has just made.
        return _commandLineExecuteBus.GetObservable()
            .Do(CreateWalkingPathList)
            .Do(CalculateWalkingPathMultiplier)
            .Select(movementList => EmitNext(movementList))
            .Switch();
    }

    private IObservable<WalkingPathInfo> EmitNext(IList<CharacterMovement> movements)
    {
        // Each movement event advances this index by one, even when the movement at that index is
        // filtered out, so the emitted info stays aligned with the list. Events after the last
        // movement map to null and are dropped.
        var currentIndex = -1;
        return _characterMovementBus.GetObservable()
            .Select(movement => currentIndex < movements.Count - 1 ? movements[++currentIndex] : null)
            .Where(movement => movement != null && ShouldShowWalkingPath(movement))
            .Select(movement => _listInfos[currentIndex]);
    }

    private static bool ShouldShowWalkingPath(CharacterMovement movement)
    {
        return IsValidPosition(movement) && IsValidCommand(movement);
    }

    private static bool IsValidPosition(CharacterMovement movement)
    {
        return movement.InitialPosition.column >= 0;
    }

    private static bool IsValidCommand(CharacterMovement movement)
    {
        return movement.Command.IsIn(Command.JUMP, Command.WALK, Command.STUCK, Command.SINK, Command.CROCRO_FIX_BRIDGE, Command.BURY, Command.WRONG_CHARACTER, Command.USELESS_ABILITY);
    }

    private void CreateWalkingPathList(IList<CharacterMovement> movements)
    {
        _listInfos = new List<WalkingPathInfo>();

        foreach (var movement in movements)
        {
            _listInfos.Add(new WalkingPathInfo(movement.Command, movement.EndDirection, movement.InitialPosition));
        }
    }

    /// <summary>
    /// Walks valid commands pairwise, skipping invalid ones between them. Example with valid
    /// execution indexes 0, 0, 0, 1: entries 0 and 1 get multipliers 1 and 2, entries 1 and 2 get 2
    /// and 3, and then 0 against 1 resets the counter to 1.
    /// </summary>
    private void CalculateWalkingPathMultiplier(IList<CharacterMovement> movements)
    {
        int counter = 1;
        int i = 0;

        while (i < movements.Count - 1)
        {
            var startMovement = movements[i];

            if (!IsValidCommand(startMovement))
            {
                i++;
                continue;
            }

            var j = i + 1;
            while (!IsValidCommand(movements[j]))
            {
                j++;
                // No valid command remains after i, so nothing further can be paired.
                if (j >= movements.Count) { return; }
            }

            var endMovement = movements[j];
            if (startMovement.ExecutionIndex == endMovement.ExecutionIndex)
            {
                _listInfos[i].ShouldShowMultiplier = true;
                _listInfos[i].Multiplier = counter;

                _listInfos[j].ShouldShowMultiplier = true;
                _listInfos[j].Multiplier = ++counter;
            }
            else
            {
                counter = 1;
            }

            i = j;
        }
    }
}
