/*
 * Runs short text programs through the Injector's interpreter on small hand-written levels and
 * compares the movements that it announces. Play makes the level current from its text, sets the
 * character, listens on StartOverTheShoulderCameraMovementBus and runs ExecuteCommandLine. The
 * movements are read right after Run returns, so the bus must publish before then. Block turns
 * each token into a Block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class InterpreterTests
{
    // A program is blocks apart by spaces: a direction U D L R, then "^" for a jump, "*N" for a multiplier
    // or "+NAME" for NAME's ability. The result is each movement as COMMAND:line,column (its end).
    private static string Play(string levelText, CharacterType character, string program)
    {
        Host.NewWorld();
        var injector = Host.Injector();
        injector.SetCurrentLevel.Run(new StringToLevel().Map(levelText));
        injector.SetCurrentCharacter.Run(character);
        List<CharacterMovement> movements = null;
        // Only the last list that the bus publishes is kept.
        injector.StartOverTheShoulderCameraMovementBus.Subscribe(m => movements = m);
        injector.ExecuteCommandLine.Run(program.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(Block).ToList());
        return string.Join(" ", movements.Select(m => m.Command + ":" + m.EndPosition.line + "," + m.EndPosition.column));
    }

    private static Block Block(string token)
    {
        // The first character picks the direction. A letter other than U, D, L or R throws from
        // the dictionary lookup.
        var direction = (BlockType)Enum.Parse(typeof(BlockType), new Dictionary<char, string> { { 'U', "UP" }, { 'D', "DOWN" }, { 'L', "LEFT" }, { 'R', "RIGHT" } }[token[0]]);
        if (token.Length == 1) return new Block(direction);
        if (token[1] == '^') return new Block(direction, BlockType.JUMP_MODIFIER);
        // For example, "R*3" becomes RIGHT with MULTIPLIER_3.
        if (token[1] == '*') return new Block(direction, (BlockType)Enum.Parse(typeof(BlockType), "MULTIPLIER_" + token.Substring(2)));
        // Any second character other than '^' or '*' is skipped, so both "R+CROCRO" and "RxCROCRO"
        // give CROCRO_ABILITY.
        return new Block(direction, (BlockType)Enum.Parse(typeof(BlockType), token.Substring(2) + "_ABILITY"));
    }

    /// <summary>
    /// The first two fields give the rows and columns of the tile rows that follow. In the cases
    /// below, the two numbers after the rows match the line where the character starts and the line
    /// where it wins.
    /// </summary>
    private const string Line = "1;3; G G G;0;0;1 2 3 4;3";
    private const string Jump = "3;4; X X X X; G G X G; X X X X;1;1;1 2 3 4 5;3";
    private const string Bridge = "3;5; G CR0 G G G; X X X X G; X X X X G;0;2;1 2 3 4 10;7";

    [Theory]
    [InlineData(Line, "R R R", "WALK:0,1 WALK:0,2 WALK:0,3 WIN:0,3")]
    [InlineData(Line, "", "LOST:0,0")]
    [InlineData(Line, "R", "WALK:0,1 LOST:0,1")]
    [InlineData(Line, "L", "STUCK:0,0")]
    [InlineData(Line, "U", "SINK:0,0")]
    [InlineData(Line, "L^", "STUCK:0,0")]
    [InlineData(Line, "R R^", "WALK:0,1 JUMP:0,3 WIN:0,3")]
    [InlineData(Jump, "R R R", "WALK:1,1 SINK:1,1")]
    [InlineData(Jump, "R R^ R", "WALK:1,1 JUMP:1,3 WALK:1,4 WIN:1,4")]
    [InlineData(Line, "R*3", "WALK:0,1 WALK:0,2 WALK:0,3 WIN:0,3")]
    [InlineData("2;3; G S1 X; X X S1;0;1;1 2 3 4;3", "R R", "WALK:0,1 SHORTCUT:1,2 WALK:1,3 WIN:1,3")]
    [InlineData("1;3; G Q G;0;0;1 2 3 4 5;3", "R", "BURY:0,1")]
    [InlineData("1;3; G Q G;0;0;1 2 3 4 5;3", "R^ R", "JUMP:0,2 WALK:0,3 WIN:0,3")]
    [InlineData("2;3; G L1 G; G B1 G;0;0;1 2 3 4;3", "R", "STUCK:0,0")]
    [InlineData("2;3; G L1 G; G B1 G;0;0;1 2 3 4;3", "D R U R R", "WALK:1,0 WALK:1,1 WALK:0,1 WALK:0,2 WALK:0,3 WIN:0,3")]
    [InlineData("1;5; G M X X G;0;0;1 2 3 4;5", "R R R", "WALK:0,1 SLIDE:0,3 WALK:0,4 WALK:0,5 WIN:0,5")]
    public void CrocroRunsAProgram(string level, string program, string movements)
    {
        Assert.Equal(movements, Play(level, CharacterType.CROCRO, program));
    }

    [Theory]
    [InlineData(CharacterType.CROCRO, Bridge, "R+CROCRO R R R D D R", "CROCRO_FIX_BRIDGE:0,1 WALK:0,2 WALK:0,3 WALK:0,4 WALK:1,4 WALK:2,4 WALK:2,5 WIN:2,5")]
    [InlineData(CharacterType.CROCRO, Bridge, "R+CROCRO", "CROCRO_FIX_BRIDGE:0,1 LOST:0,1")]
    [InlineData(CharacterType.CROCRO, Bridge, "R", "STUCK:0,0")]
    [InlineData(CharacterType.CROCRO, Bridge, "R+LISA", "USELESS_ABILITY:0,0")]
    [InlineData(CharacterType.LISA, Bridge, "R+CROCRO", "WRONG_CHARACTER:0,0")]
    [InlineData(CharacterType.CROCRO, Line, "R+CROCRO", "USELESS_ABILITY:0,0")]
    [InlineData(CharacterType.LISA, "1;3; G LI0 G;0;0;1 2 3 4 11;3", "R+LISA R R", "UNLOCK_OBSTACLE:0,0 WALK:0,1 WALK:0,2 WALK:0,3 WIN:0,3")]
    public void AnAbilityMeetsAnObstacle(CharacterType character, string level, string program, string movements)
    {
        Assert.Equal(movements, Play(level, character, program));
    }
}
