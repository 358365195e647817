using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class LevelSceneTests
{
    // A player's drag: press on the item, move, release over a target, which then gets the drop (as Unity's input module does).
    private static void Drag(Component item, Component over)
    {
        var target = over ? over.gameObject : null;
        var e = Host.Pointer(target);
        e.pointerDrag = item.gameObject;
        ExecuteEvents.Execute(item.gameObject, e, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(item.gameObject, e, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(item.gameObject, e, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.Execute(target, e, ExecuteEvents.dropHandler);
        StandIn.Run(1);
    }

    private static string Program(LevelScene scene, int sockets)
    {
        return string.Join(" ", Enumerable.Range(0, sockets).Select(i => scene.SocketAt(i).Socket.currentBlock)
            .Select(b => b.blockType + (b.modifier == BlockType.EMPTY ? "" : "+" + b.modifier)));
    }

    [Fact]
    public void J6_IntroShowsTotemCharacterAndGridThenTheTutorialFillsAllButThePlayersSocket()
    {
        Host.NewWorld("level5");
        var scene = LevelScene.Build(5);
        StandIn.Run(2);
        Assert.Equal(10, Object.FindObjectOfType<GameGridView>().GetCameraLocationForTotem().Priority);
        StandIn.Run(2);
        var character = Object.FindObjectOfType<GameCharacterView>();
        Assert.Equal(10, character.GetCharacterStartVirtualCamera().Priority);
        StandIn.Run(12);
        Assert.Equal(7, Object.FindObjectsOfType<WalkingPathBehaviour>().Count(tile => tile.GetComponent<Animator>().GetBool("Appear")));
        Assert.Equal(new Vector3(0, 0.15f, 0), character.transform.localPosition);
        Assert.True(scene.CommandLine.GetComponent<Animator>().GetBool("ShowCommandLineCompletly"));
        Assert.Equal("RIGHT+CROCRO_ABILITY RIGHT RIGHT EMPTY DOWN DOWN RIGHT", Program(scene, 7));
        Assert.True(scene.SocketAt(3).transform.Find("highlightOnIdleBackObject").gameObject.activeSelf);
        Assert.False(scene.GridMask.activeSelf);
        Assert.True(scene.Play.interactable);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void J7_BlocksGoIntoSocketsModifiersOntoBlocksSpacersReorderAndElsewhereRemoves()
    {
        Host.NewWorld("level9");
        var scene = LevelScene.Build(9);
        StandIn.Run(15);
        Drag(scene.Spawner(BlockType.RIGHT).GetComponentInChildren<BlockView>(), scene.SocketAt(0));
        Drag(scene.Spawner(BlockType.DOWN).GetComponentInChildren<BlockView>(), scene.SocketAt(1));
        Drag(scene.Spawner(BlockType.CROCRO_ABILITY).GetComponentInChildren<AttachableBlockView>(), (Component)scene.SocketAt(1).GetAttachedBlock());
        Assert.Equal("RIGHT DOWN+CROCRO_ABILITY EMPTY", Program(scene, 3));
        Drag(scene.Spawner(BlockType.UP).GetComponentInChildren<BlockView>(), scene.SocketAt(0).transform.parent.Find("Spacer"));
        Drag(scene.Spawner(BlockType.LEFT).GetComponentInChildren<BlockView>(), null);
        Assert.Equal("UP RIGHT DOWN+CROCRO_ABILITY EMPTY", Program(scene, 4));
        Assert.Equal(new[] { 1, 1, 1, 1, 0 }, new[] { BlockType.UP, BlockType.DOWN, BlockType.LEFT, BlockType.RIGHT, BlockType.CROCRO_ABILITY }
            .Select(type => scene.Spawner(type).transform.childCount));
        Assert.Empty(StandIn.Exceptions);
    }
}
