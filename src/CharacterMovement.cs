/// <summary>
/// Records one step of an executed command line: the command, the direction faced at the end, the
/// index of the block being executed, the start and end grid positions and any obstacle met.
/// EmptyCharacterMovement builds a placeholder that carries only a command, with NO_INDEX and
/// NO_POSITION. Equality is coarse for WIN, STUCK, LOST and placeholder movements, which compare by
/// command alone. Other movements also compare index and both positions. GetHashCode follows the
/// same split, so movements that are equal hash alike.
/// </summary>
public class CharacterMovement
{
    public readonly static Position NO_POSITION = new Position(-1, -1);
    public const int NO_INDEX = -1;

    public Command Command { get; private set; }
    public Direction EndDirection { get; private set; }
    public int ExecutionIndex { get; set; }
    public int CommandsCount { get; set; }
    public Position InitialPosition { get; set; }
    public Position EndPosition { get; set; }
    public TerrainType Obstacle { get; private set; }
    public CharacterType? CharacterType { get; set; }
    
    public CharacterMovement(Command command, Direction direction, int executionIndex,
        Position initialPosition, Position endPosition, TerrainType obstacle = TerrainType.PATH)
    {
        Command = command;
        EndDirection = direction;
        ExecutionIndex = executionIndex;
        InitialPosition = initialPosition;
        EndPosition = endPosition;
        Obstacle = obstacle;
    }

    public static CharacterMovement EmptyCharacterMovement(Command command)
    {
        // The object initializer replaces the WALK given to the constructor. The placeholder's
        // column of -1 makes Equals compare it by command only.
        return new CharacterMovement(Command.WALK, Direction.RIGHT, NO_INDEX, NO_POSITION, NO_POSITION)
            {Command = command};
    }

    public override bool Equals(object obj)
    {
        if (obj == null || GetType() != obj.GetType())
        {
            return false;
        }

        var other = (CharacterMovement) obj;

        // Only this instance's command and column choose the coarse comparison. EndDirection,
        // Obstacle, CharacterType and CommandsCount never take part in equality.
        if (Command == Command.WIN || Command == Command.STUCK || Command == Command.LOST || InitialPosition.column == -1)
        {
            return Command == other.Command;
        }

        return other.Command == Command && other.ExecutionIndex == ExecutionIndex &&
               InitialPosition.Equals(other.InitialPosition) &&
               EndPosition.Equals(other.EndPosition);
    }

    public override int GetHashCode()
    {
        if (Command == Command.WIN || Command == Command.STUCK || Command == Command.LOST || InitialPosition.column == -1)
        {
            return Command.GetHashCode();
        }

        // XOR of the same four values that the full branch of Equals compares.
        return Command.GetHashCode() ^ ExecutionIndex.GetHashCode() ^
               InitialPosition.GetHashCode() ^ EndPosition.GetHashCode();
    }

    public override string ToString()
    {
        return "[" + Command + ", from " + InitialPosition + " to " + EndPosition + "]. Index: " +
               ExecutionIndex + ", Command count: " + CommandsCount;
    }
}
