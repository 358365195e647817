/*
 * Plays whole level scenes built by LevelScene.Build, driving them the way a player would. Drags
 * go through Unity's event system, buttons are invoked directly, mouse and key input are set on
 * Input, and time moves on with StandIn.Run or StandIn.Frame. Tests check the views, the saved
 * progress and the names of loaded scenes. Every test ends by asserting that StandIn.Exceptions is
 * empty, so an exception that StandIn recorded during the run fails the test. Animation-end events
 * are fired by hand where a test needs them.
 */
using System;
using Object = UnityEngine.Object;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class LevelSceneTests
{
    // A player's drag: press on the item, move, release over a target, which then gets the drop (as Unity's input module does).
    internal static void Drag(Component item, Component over)
    {
        // A null over means the item is released over nothing.
        var target = over ? over.gameObject : null;
        var e = Host.Pointer(target);
        // pointerDrag is what lets the drop handler find the item being dragged. The events run in
        // a player's order: press, drag, release, then drop.
        e.pointerDrag = item.gameObject;
        ExecuteEvents.Execute(item.gameObject, e, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(item.gameObject, e, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(item.gameObject, e, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(target, e, ExecuteEvents.dropHandler);
        // One second is run so that the drop can settle before the next step.
        StandIn.Run(1);
    }

    private static string Program(LevelScene scene, int sockets)
    {
        // Each socket's block is written as its type, plus "+" and the modifier when the modifier
        // isn't EMPTY. For example, "DOWN+CROCRO_ABILITY".
        return string.Join(" ", Enumerable.Range(0, sockets).Select(i => scene.SocketAt(i).Socket.currentBlock)
            .Select(b => b.blockType + (b.modifier == BlockType.EMPTY ? "" : "+" + b.modifier)));
    }

    // Drags each block into its socket, then its modifier (after '+') onto it: "RIGHT", "DOWN+CROCRO_ABILITY", ...
    private static void Compose(LevelScene scene, params string[] program)
    {
        for (var i = 0; i < program.Length; i++)
        {
            var types = program[i].Split('+').Select(name => (BlockType)Enum.Parse(typeof(BlockType), name)).ToArray();
            Drag(scene.Block(types[0]), scene.SocketAt(i));
            // A modifier is dropped onto the block already attached in socket i, not onto the
            // socket itself.
            if (types.Length > 1) Drag(scene.Block(types[1]), (Component)scene.SocketAt(i).GetAttachedBlock());
        }
    }

    [Fact]
    public void IntroThenTheTutorialFillsAllButThePlayersSocket()
    {
        Host.NewWorld("level5");
        var scene = LevelScene.Build(5);
        StandIn.Run(2);
        // After two seconds the totem's camera has priority 10, and after two more the character's
        // start camera has priority 10.
        Assert.Equal(10, Object.FindObjectOfType<GameGridView>().GetCameraLocationForTotem().Priority);
        StandIn.Run(2);
        var character = Object.FindObjectOfType<GameCharacterView>();
        Assert.Equal(10, character.GetCharacterStartVirtualCamera().Priority);
        StandIn.Run(12);
        Assert.Equal(7, Object.FindObjectsOfType<WalkingPathBehaviour>().Count(tile => tile.GetComponent<Animator>().GetBool("Appear")));
        Assert.Equal(new Vector3(0, 0.15f, 0), character.transform.localPosition);
        Assert.True(scene.CommandLine.GetComponent<Animator>().GetBool("ShowCommandLineCompletly"));
        // The program is already filled in every socket except socket 3. That socket shows the
        // idle highlight and is left for the player.
        Assert.Equal("RIGHT+CROCRO_ABILITY RIGHT RIGHT EMPTY DOWN DOWN RIGHT", Program(scene, 7));
        Assert.True(scene.SocketAt(3).transform.Find("highlightOnIdleBackObject").gameObject.activeSelf);
        Assert.False(scene.GridMask.activeSelf);
        Assert.True(scene.Play.interactable);

        // A drag tilts the camera; once it is released and back at rest, the brain has the camera again.
        var camera = Camera.main.transform;
        // The mouse is held down and moved 300 pixels across, which tilts the camera away from
        // identity.
        Input.StandInSetMouse(new Vector3(100, 100, 0), true);
        StandIn.Frame();
        Input.StandInSetMouse(new Vector3(400, 100, 0), true);
        StandIn.Run(0.5f);
        Assert.NotEqual(Quaternion.identity, camera.rotation);
        Input.StandInSetMouse(new Vector3(400, 100, 0), false);
        StandIn.Run(0.5f);
        Assert.True(Object.FindObjectOfType<CinemachineBrain>().enabled);
        // After the brain takes over again, a position set from outside must survive a frame, so
        // the drag code no longer moves the camera.
        camera.position = new Vector3(0, 50, 0); // as the brain sets it
        StandIn.Frame();
        Assert.Equal(new Vector3(0, 50, 0), camera.position);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void BlocksIntoSocketsModifiersOntoBlocksSpacersReorderElsewhereRemoves()
    {
        Host.NewWorld("level9");
        var scene = LevelScene.Build(9);
        StandIn.Run(15);
        Drag(scene.Block(BlockType.CROCRO_ABILITY), null); // an ability dropped elsewhere goes back to its spawner
        Compose(scene, "RIGHT", "DOWN+CROCRO_ABILITY");
        Assert.Equal("RIGHT DOWN+CROCRO_ABILITY EMPTY", Program(scene, 3));
        // Dropping on the spacer before socket 0 inserts a new socket, so the program grows from 3
        // entries to 4.
        Drag(scene.Block(BlockType.UP), scene.SocketAt(0).transform.parent.Find("Spacer"));
        Assert.Equal("UP RIGHT DOWN+CROCRO_ABILITY EMPTY", Program(scene, 4));
        // Dragging the placed block out to nowhere empties socket 0 but keeps the socket.
        Drag((Component)scene.SocketAt(0).GetAttachedBlock(), null);
        Assert.Equal("EMPTY RIGHT DOWN+CROCRO_ABILITY EMPTY", Program(scene, 4));
        foreach (var explosion in Object.FindObjectsOfType<ExplosionAnimationEvent>()) explosion.SelfDestruct(); // as its animation would
        StandIn.Run(1);
        // Each direction spawner shows one block again, while the ability spawner is empty after
        // its block went onto socket 1.
        Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { BlockType.UP, BlockType.DOWN, BlockType.RIGHT, BlockType.CROCRO_ABILITY }
            .Select(type => scene.Spawner(type).GetComponentsInChildren<CommandLineDraggableBehaviour>().Length));
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void PlayWalksFixesTheBridgeTakesTheShortcutAndALossResets()
    {
        Host.NewWorld("level12");
        var scene = LevelScene.Build(12);
        StandIn.Run(15);
        Compose(scene, "RIGHT", "DOWN+CROCRO_ABILITY", "DOWN", "RIGHT");
        var moves = new List<string>();
        scene.Injector.MovementUnderExecutionBus.Subscribe(m => moves.Add(m.Command + "@" + m.EndPosition.line + "," + m.EndPosition.column));
        scene.Play.onClick.Invoke();
        while (moves.Count < 3) StandIn.Frame();
        scene.CharacterEvents.OnDeathAnimationEnd(); // the bridge fix's animation ends as the character walks on: it is not cut short
        StandIn.Frame();
        Assert.Equal(3, moves.Count);
        StandIn.Run(8);
        Assert.Equal("WALK@0,1 CROCRO_FIX_BRIDGE@1,1 WALK@2,1 SHORTCUT@1,3 WALK@1,4 LOST@1,4", string.Join(" ", moves));
        var character = Object.FindObjectOfType<GameCharacterView>();
        Assert.Equal(new Vector3(4, 0.15f, -1), character.transform.localPosition);
        Assert.True(scene.CharacterEvents.GetComponent<Animator>().GetBool("Lose"));
        var bridge = Object.FindObjectOfType<CharacterObstacleView>().GetComponent<Animator>();
        Assert.True(bridge.GetBool("Unlock"));
        // No animation runs on the stand-in: the test calls the events the lose and spawn animations would.
        scene.CharacterEvents.OnDeathAnimationEnd();
        StandIn.Run(1);
        scene.CharacterEvents.OnSpawnAnimationEnd();
        StandIn.Run(1);
        Assert.Equal(new Vector3(0, 0.15f, 0), character.transform.localPosition);
        // After the six moves from the run, RESTART and then END are announced.
        Assert.Equal("RESTART END", string.Join(" ", moves.Skip(6).Select(m => m.Split('@')[0])));
        // The composed program is kept, and a fifth, empty socket follows it.
        Assert.Equal("RIGHT DOWN+CROCRO_ABILITY DOWN RIGHT EMPTY", Program(scene, 5));
        // The bridge that was opened during the run is locked again.
        Assert.True(bridge.GetBool("Lock"));
        Assert.True(scene.Play.interactable);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void AWinFinishesEnablesTheNextSavesAndThePopupLeadsToTheMap()
    {
        Host.NewWorld("level1");
        var scene = LevelScene.Build(1);
        StandIn.Run(15);
        Drag(scene.Block(BlockType.RIGHT), scene.SocketAt(1));
        scene.Play.onClick.Invoke();
        StandIn.Run(5);
        scene.CharacterEvents.OnWinAnimationEnd(); // as the win animation would
        StandIn.Run(3);
        Assert.True(scene.WinContainer.activeSelf);
        GameState saved = null;
        // This second Injector shares the repositories and reads back the progress that the win
        // saved.
        Host.Injector().LoadGameState.Run(state => saved = state);
        Assert.True(saved.GetTotemAt(1).Finished);
        Assert.True(saved.GetTotemAt(2).Enabled);
        Assert.True(saved.BuilderHighlighted);
        scene.WinBack.onClick.Invoke();
        StandIn.Run(1);
        // Going back after a win loads the map scene.
        Assert.Equal(new[] { "archipelagov3" }, Host.LoadedScenes);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void AfterTheLastLevelThePopupLeadsToTheFinalStart()
    {
        Host.NewWorld("level41");
        var scene = LevelScene.Build(41);
        StandIn.Run(15);
        // Eight blocks, with jumps, multipliers and Crocro's ability, make a winning program for
        // level 41.
        Compose(scene, "RIGHT+JUMP_MODIFIER", "RIGHT+MULTIPLIER_3", "DOWN+JUMP_MODIFIER", "UP+JUMP_MODIFIER", "RIGHT",
            "RIGHT+CROCRO_ABILITY", "DOWN+MULTIPLIER_2", "RIGHT+MULTIPLIER_3");
        scene.Play.onClick.Invoke();
        StandIn.Run(20);
        scene.CharacterEvents.OnWinAnimationEnd(); // as the win animation would
        StandIn.Run(3);
        Assert.True(scene.WinContainer.activeSelf);
        scene.WinBack.onClick.Invoke();
        StandIn.Run(1);
        // After the last level, going back loads StartAfterGameFinished instead of the map.
        Assert.Equal(new[] { "StartAfterGameFinished" }, Host.LoadedScenes);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void TheButtonCyclesUnlockedCharactersAndSavesTheChoice()
    {
        Host.NewWorld("level11");
        var scene = LevelScene.Build(11);
        // Levels 1 to 10 are marked finished before the scene starts.
        for (var i = 1; i <= 10; i++) scene.Injector.SetTotemFinished.Run(i);
        StandIn.Run(15);
        var button = GameObject.Find("CrocroLisa").GetComponent<Button>();
        Assert.True(button.interactable);
        // Only the BOBBY and COOKI waiting views remain.
        Assert.Equal(new[] { "WaitingBOBBY", "WaitingCOOKI" }, Object.FindObjectsOfType<WaitingCharacterView>().Select(w => w.name));
        var character = Object.FindObjectOfType<GameCharacterView>();
        button.onClick.Invoke();
        StandIn.Run(1);
        Assert.True(character.transform.Find("lisa").gameObject.activeSelf);
        CharacterType saved = CharacterType.CROCRO;
        // The choice of character is saved, so a fresh Injector reads back LISA.
        Host.Injector().LoadCharacter.Run(c => saved = c);
        Assert.Equal(CharacterType.LISA, saved);
        // A second click brings back Crocro, so the button cycles between the two characters.
        button.onClick.Invoke();
        StandIn.Run(1);
        Assert.True(character.transform.Find("crocro").gameObject.activeSelf);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void EscapeTwiceWithinTheIntervalLeavesToTheMap()
    {
        Host.NewWorld("level2");
        LevelScene.Build(2);
        StandIn.Run(3);
        var log = new StringWriter();
        var console = Console.Out;
        // Console output is captured to count the "press back twice" messages, and it is restored
        // before the asserts run.
        Console.SetOut(log);
        Input.StandInPressKey(KeyCode.Escape);
        StandIn.Run(3); // past the 2 s interval: the next Escape counts as a first one again
        Input.StandInPressKey(KeyCode.Escape);
        StandIn.Run(1);
        Console.SetOut(console);
        // Both Escapes, three seconds apart, counted as first presses, so no scene was loaded.
        Assert.Equal(2, log.ToString().Split('\n').Count(line => line.Contains("press back twice")));
        Assert.Empty(Host.LoadedScenes);
        // This Escape comes one second after the previous one, inside the two-second window, so it
        // leaves to the map.
        Input.StandInPressKey(KeyCode.Escape);
        StandIn.Run(1);
        Assert.Equal(new[] { "archipelagov3" }, Host.LoadedScenes);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void TheSoftBackButtonLeavesAtOnce()
    {
        Host.NewWorld("level2");
        var scene = LevelScene.Build(2);
        StandIn.Run(3);
        // A single press of the soft back button loads the map, with no second press needed.
        scene.SoftBack.onClick.Invoke();
        StandIn.Run(1);
        Assert.Equal(new[] { "archipelagov3" }, Host.LoadedScenes);
        Assert.Empty(StandIn.Exceptions);
    }
}
