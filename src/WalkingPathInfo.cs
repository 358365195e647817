/// <summary>
/// Describes one step for WalkingPathBehaviour. The constructor sets command, direction and
/// position once and derives IsAbility from the command. The multiplier starts hidden at 0 until a
/// caller sets ShouldShowMultiplier and Multiplier, which choose a badge sprite from 1 to 5.
/// </summary>
public class WalkingPathInfo
{
    public Command Command { get; private set; }
    public Direction Direction { get; private set; }
    public Position Position { get; private set; }
    public bool ShouldShowMultiplier;
    public int Multiplier;
    public bool IsAbility;
    
    public WalkingPathInfo(Command command, Direction direction, Position position)
    {
        Command = command;
        Direction = direction;
        Position = position;
        ShouldShowMultiplier = false;
        Multiplier = 0;
        IsAbility = Block.IsCommandAnAbility(command);
    }

    public override string ToString()
    {
        return "Command: " + Command + 
               ", Direction: " + Direction +
               ", Position: " + Position +
               ", is multiplier? " + ShouldShowMultiplier + " with value " + Multiplier + 
               ", isAbility: " + IsAbility + ".";
    }
}
