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
}
