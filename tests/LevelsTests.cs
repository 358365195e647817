/*
 * Checks that every level file can be loaded and won. Each entry of Programs is parsed into blocks
 * and padded with EMPTY blocks up to the level's socket count. The blocks are run through the
 * injector's ExecuteCommandLine, and the last character movement it publishes must carry
 * Command.WIN. Play holds the shared sequence of injector calls. A second test rebuilds three
 * tutorial programs from the level's own scripted movements, with the player's block placed in the
 * highlighted socket.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelsTests
{
    // Each level's intended program: character, then the sockets (BLOCK or BLOCK+MODIFIER).
    private static readonly string[] Programs =
    {
        "CROCRO: RIGHT | RIGHT | RIGHT",
        "CROCRO: RIGHT | DOWN | RIGHT | RIGHT",
        "CROCRO: RIGHT | UP | RIGHT | UP | RIGHT",
        "CROCRO: RIGHT | RIGHT | DOWN | DOWN | RIGHT | RIGHT",
        "CROCRO: RIGHT+CROCRO_ABILITY | RIGHT | RIGHT | RIGHT | DOWN | DOWN | RIGHT",
        "CROCRO: RIGHT | DOWN | UP | RIGHT | RIGHT",
        "CROCRO: RIGHT | DOWN | UP | RIGHT | RIGHT | RIGHT",
        "CROCRO: RIGHT | DOWN | DOWN | LEFT | DOWN | DOWN | RIGHT | RIGHT",
        "CROCRO: RIGHT | DOWN+CROCRO_ABILITY | DOWN | RIGHT | RIGHT | RIGHT",
        "CROCRO: RIGHT | DOWN | DOWN | RIGHT | RIGHT | RIGHT",
        "LISA: RIGHT+LISA_ABILITY | RIGHT | DOWN | RIGHT | RIGHT",
        "CROCRO: RIGHT | DOWN+CROCRO_ABILITY | DOWN | RIGHT | RIGHT",
        "CROCRO: RIGHT | LEFT | DOWN | DOWN | RIGHT | RIGHT",
        "LISA: RIGHT | RIGHT | DOWN+LISA_ABILITY | RIGHT | RIGHT",
        "CROCRO: RIGHT | RIGHT+JUMP_MODIFIER | DOWN | RIGHT | RIGHT",
        "CROCRO: RIGHT+JUMP_MODIFIER | DOWN+JUMP_MODIFIER | RIGHT | RIGHT",
        "CROCRO: RIGHT+JUMP_MODIFIER | DOWN+JUMP_MODIFIER | UP+JUMP_MODIFIER | RIGHT | RIGHT | RIGHT",
        "LISA: RIGHT | RIGHT+LISA_ABILITY | DOWN | DOWN | RIGHT+JUMP_MODIFIER | RIGHT",
        "CROCRO: RIGHT+JUMP_MODIFIER | RIGHT | RIGHT+JUMP_MODIFIER | RIGHT",
        "CROCRO: RIGHT+CROCRO_ABILITY | DOWN | DOWN+JUMP_MODIFIER | RIGHT | RIGHT+JUMP_MODIFIER | RIGHT",
        "BOBBY: RIGHT+BOBBY_ABILITY | DOWN | RIGHT | RIGHT | RIGHT",
        "CROCRO: RIGHT | RIGHT | DOWN | DOWN+JUMP_MODIFIER | RIGHT",
        "BOBBY: UP | DOWN | RIGHT | RIGHT+BOBBY_ABILITY | DOWN | RIGHT | RIGHT",
        "CROCRO: RIGHT+JUMP_MODIFIER | RIGHT+JUMP_MODIFIER | RIGHT | RIGHT",
        "LISA: RIGHT+JUMP_MODIFIER | DOWN+LISA_ABILITY | RIGHT | RIGHT | RIGHT",
        "BOBBY: RIGHT | DOWN+JUMP_MODIFIER | UP+JUMP_MODIFIER | RIGHT | RIGHT+BOBBY_ABILITY | DOWN | RIGHT | RIGHT",
        "CROCRO: DOWN+MULTIPLIER_3 | RIGHT+MULTIPLIER_3",
        "CROCRO: RIGHT+MULTIPLIER_4 | DOWN+MULTIPLIER_2 | RIGHT+MULTIPLIER_2",
        "CROCRO: RIGHT+MULTIPLIER_2 | RIGHT+JUMP_MODIFIER | DOWN+MULTIPLIER_2 | RIGHT+JUMP_MODIFIER | RIGHT",
        "CROCRO: RIGHT+MULTIPLIER_5 | DOWN | RIGHT+MULTIPLIER_2",
        "CROCRO: RIGHT | DOWN+JUMP_MODIFIER | UP+JUMP_MODIFIER | RIGHT+MULTIPLIER_2 | RIGHT+CROCRO_ABILITY | DOWN+MULTIPLIER_2 | RIGHT+MULTIPLIER_2",
        "LISA: RIGHT+MULTIPLIER_2 | RIGHT+JUMP_MODIFIER | RIGHT+LISA_ABILITY | DOWN+MULTIPLIER_2 | RIGHT+MULTIPLIER_2",
        "BOBBY: RIGHT+BOBBY_ABILITY | DOWN+MULTIPLIER_2 | RIGHT+MULTIPLIER_5",
        "COOKI: RIGHT+MULTIPLIER_2 | RIGHT+COOKI_ABILITY | DOWN+MULTIPLIER_2 | RIGHT+MULTIPLIER_2",
        "COOKI: RIGHT | DOWN+JUMP_MODIFIER | UP+JUMP_MODIFIER | RIGHT+MULTIPLIER_2 | RIGHT+COOKI_ABILITY | DOWN+MULTIPLIER_3 | RIGHT+MULTIPLIER_2",
        "COOKI: RIGHT+JUMP_MODIFIER | RIGHT | RIGHT+COOKI_ABILITY | DOWN | RIGHT+JUMP_MODIFIER | RIGHT+MULTIPLIER_2",
        "CROCRO: RIGHT+MULTIPLIER_2 | RIGHT+CROCRO_ABILITY | DOWN+MULTIPLIER_3 | RIGHT+JUMP_MODIFIER | RIGHT+MULTIPLIER_2",
        "LISA: RIGHT | DOWN+JUMP_MODIFIER | RIGHT | UP+JUMP_MODIFIER | RIGHT | RIGHT+LISA_ABILITY | DOWN | RIGHT+MULTIPLIER_3",
        "BOBBY: RIGHT+MULTIPLIER_4 | RIGHT+BOBBY_ABILITY | DOWN | RIGHT+JUMP_MODIFIER | RIGHT+MULTIPLIER_2",
        "COOKI: RIGHT | DOWN+JUMP_MODIFIER | UP+JUMP_MODIFIER | RIGHT+JUMP_MODIFIER | RIGHT | RIGHT+COOKI_ABILITY | DOWN+MULTIPLIER_3 | RIGHT+MULTIPLIER_2",
        "CROCRO: RIGHT+JUMP_MODIFIER | RIGHT+MULTIPLIER_3 | DOWN+JUMP_MODIFIER | UP+JUMP_MODIFIER | RIGHT | RIGHT+CROCRO_ABILITY | DOWN+MULTIPLIER_2 | RIGHT+MULTIPLIER_3",
    };

    /// <summary>
    /// The name is trimmed because the programs put spaces around their ':' and '|' separators.
    /// Enum.Parse with this overload is case-sensitive and throws ArgumentException for a name that
    /// is not a member of T.
    /// </summary>
    private static T Parse<T>(string name) { return (T)Enum.Parse(typeof(T), name.Trim()); }

    private static Block ToBlock(string socket)
    {
        // "RIGHT" gives one part and a block built from one type. "RIGHT+JUMP_MODIFIER" gives two
        // parts, and the second is passed as the second constructor argument. With more than one
        // '+', parts beyond the second are ignored.
        var parts = socket.Split('+');
        return parts.Length == 1 ? new Block(Parse<BlockType>(parts[0])) : new Block(Parse<BlockType>(parts[0]), Parse<BlockType>(parts[1]));
    }

    // Loads the level through the Injector's repository, sets it and the character as current, runs the program
    // through ExecuteCommandLine and returns the last movement the interpreter published.
    private static Command Play(int index, CharacterType character, Func<Level, List<Block>> program)
    {
        // The next lines use level at once, so they rely on LoadLevel.Run calling its callback
        // before it returns. Otherwise level is still null when it is set as current.
        var injector = Host.Injector();
        Level level = null;
        injector.LoadLevel.Run(l => level = l, index);
        injector.SetCurrentLevel.Run(_ => { }, level);
        injector.SetCurrentCharacter.Run(_ => { }, character);
        List<CharacterMovement> movements = null;
        // The subscription is made before ExecuteCommandLine runs, so the list published during
        // that run is caught. Each publication overwrites movements, so it ends as the last list.
        // If nothing is published, movements stays null and the return throws.
        injector.StartOverTheShoulderCameraMovementBus.Subscribe(m => movements = m);
        // Example: a three-block program on a five-socket level gets two EMPTY blocks, so the
        // interpreter receives exactly socketsCount blocks. A program longer than socketsCount is
        // passed on unchanged.
        var blocks = program(level);
        while (blocks.Count < level.socketsCount) blocks.Add(new Block(BlockType.EMPTY));
        injector.ExecuteCommandLine.Run(_ => { }, blocks);
        // Only the final movement's Command is judged, so earlier moves may be anything. Last()
        // throws InvalidOperationException on an empty list.
        return movements.Last().Command;
    }

    [Fact]
    public void EveryLevelLoadsAndIsWonByItsProgram()
    {
        Host.NewWorld();
        // This count ties Programs to the "l*.txt" files beside the test binaries, so a level file
        // without a program, or a program without a file, fails here. Levels are then loaded by
        // 1-based index, so Programs[0] is level 1.
        var files = Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Levels"), "l*.txt");
        Assert.Equal(Programs.Length, files.Length);
        for (var i = 1; i <= Programs.Length; i++)
        {
            // "LISA: RIGHT+LISA_ABILITY | RIGHT" splits into "LISA" and " RIGHT+LISA_ABILITY |
            // RIGHT". The leftover spaces are removed by Parse.
            var program = Programs[i - 1].Split(':');
            Assert.True(Command.WIN == Play(i, Parse<CharacterType>(program[0]), level =>
            {
                // This check runs inside the program callback, so it applies to each level after
                // loading: no level may have more than nine sockets.
                Assert.True(level.socketsCount <= 9);
                return program[1].Split('|').Select(ToBlock).ToList();
            }), "level " + i);
        }
    }

    [Theory]
    [InlineData(1, "RIGHT")]
    [InlineData(5, "RIGHT")]
    [InlineData(27, "RIGHT+MULTIPLIER_3")]
    public void TutorialLevelsAreWonByTheirScriptedMovesAndThePlayersBlock(int index, string playersBlock)
    {
        Host.NewWorld();
        Assert.Equal(Command.WIN, Play(index, CharacterType.CROCRO, level =>
        {
            // Moves are grouped by socket. The first move on a socket creates its block, and a
            // later move on the same socket sets its block as the modifier. A highlighted move
            // overwrites the socket with the player's block, and later non-highlighted moves then
            // modify that block. For level 27 the highlighted socket gets RIGHT+MULTIPLIER_3.
            var sockets = new Dictionary<int, Block>();
            foreach (var move in level.GetTutorialMovements())
            {
                if (move.highlight) sockets[move.socket] = ToBlock(playersBlock);
                else if (sockets.ContainsKey(move.socket)) sockets[move.socket].SetModifier(move.block);
                else sockets[move.socket] = new Block(move.block);
            }
            // Ordering by key puts the sockets in index order, but gaps in socket numbers are
            // closed up, not filled. Play then pads the end with EMPTY blocks.
            return sockets.OrderBy(s => s.Key).Select(s => s.Value).ToList();
        }));
    }
}
