/*
 * Runs the builder end to end on a grid 2 wide and 3 high: it toggles tiles, saves, checks the
 * stored level and the built path, goes back to editing, then places two RIGHT blocks, plays and
 * wins. Islands reads the six tiles row by row as a string, with 1 for an active island and 0 for
 * an inactive one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BuilderTests
{
    private static string Islands(BuilderScene scene)
    {
        return string.Join("", Enumerable.Range(0, 6).Select(i => scene.Tile(i / 2, i % 2).transform.GetChild(0).gameObject.activeSelf ? "1" : "0"));
    }

    [Fact]
    public void TheEditedGridIsSavedReopenedAndPlayedAndItsWinNeedsNoTotem()
    {
        Host.NewWorld("builder");
        Host.Injector().SetTotemFinished.Run(1); // the map shows the builder once level 1 is finished
        var scene = BuilderScene.Build(2, 3);
        // Loading "builder" again rebuilds the scene, so scene is reassigned and later steps act
        // on the rebuilt objects.
        Host.OnScene("builder", () => scene = BuilderScene.Build(2, 3));
        StandIn.Run(1);
        Assert.Equal("111111", Islands(scene));
        var builderCharacter = Object.FindObjectOfType<BuilderGameCharacterView>().transform;
        Assert.True(builderCharacter.Find("crocro").gameObject.activeSelf && !builderCharacter.Find("lisa").gameObject.activeSelf);
        // Tile (0, 0) is clicked once and (1, 1) twice, so only the first island ends up off,
        // which the reopened grid shows as 011111.
        Host.Click(scene.Tile(0, 0));
        Host.Click(scene.Tile(1, 1));
        Host.Click(scene.Tile(1, 1));
        scene.Save.onClick.Invoke();
        StandIn.Run(15);
        Level saved = null;
        Host.Injector().LoadBuiltLevel.Run(level => saved = level, new LoadBuiltLevel.Size(3, 2));
        Assert.Equal(Level.BUILD_LEVEL_INDEX, saved.levelIndex);
        Assert.Equal(Level.BLOCKS, saved.availableBlocks);
        // The saved map keeps the same cell order: the one toggled tile is BLOCKED and the other
        // five are PATH, matching the five WalkingPathBehaviour tiles.
        Assert.Equal("BLOCKED PATH PATH PATH PATH PATH", string.Join(" ", saved.map.array.Select(item => item.type)));
        Assert.Equal(5, Object.FindObjectsOfType<WalkingPathBehaviour>().Length);

        Assert.True(scene.Edit.interactable);
        scene.Edit.onClick.Invoke();
        StandIn.Run(1);
        Assert.Equal(new[] { "builder" }, Host.LoadedScenes);
        Assert.Equal("011111", Islands(scene));
        scene.Save.onClick.Invoke();
        StandIn.Run(15);
        foreach (var socket in Enumerable.Range(0, 2)) LevelSceneTests.Drag(scene.Block(BlockType.RIGHT), scene.SocketAt(socket));
        scene.Play.onClick.Invoke();
        StandIn.Run(5);
        Object.FindObjectOfType<CharacterAnimationEvents>().OnWinAnimationEnd(); // as the win animation would
        StandIn.Run(3);
        Assert.True(scene.WinContainer.activeSelf);
        GameState state = null;
        Host.Injector().LoadGameState.Run(s => state = s);
        // 2 is one past level 1, the only level marked finished when the test started.
        Assert.Equal(2, state.GetNextLevel());
        Assert.Empty(StandIn.Exceptions);
    }
}
