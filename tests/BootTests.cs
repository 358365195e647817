/*
 * Boots a ChooseProperStartView in a fresh "boot" world and checks the one scene it loads. With
 * nothing saved it loads "start". Once every totem level from 1 to Totem.NUMBER_OF_TOTEMS has its
 * finished key set in PlayerPrefs, it loads "StartAfterGameFinished".
 */
using UnityEngine;
using Xunit;

public class BootTests
{
    private static void Boot()
    {
        StandIn.Build(() => Host.Set(new GameObject("ChooseProperStart").AddComponent<ChooseProperStartView>(),
            "injector", Host.Injector(), "sceneTransition", Host.SceneTransition()));
        StandIn.Run(2);
    }

    [Fact]
    public void WithNoProgressTheBootLoadsTheStartScene()
    {
        Host.NewWorld("boot");
        Boot();
        Assert.Equal(new[] { "start" }, Host.LoadedScenes);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void WithAllTotemsFinishedTheBootLoadsTheFinalStartScene()
    {
        Host.NewWorld("boot");
        for (var i = 1; i <= Totem.NUMBER_OF_TOTEMS; i++) PlayerPrefs.SetInt("totem_finished_0_level_" + i, 1);
        PlayerPrefs.Save();
        Boot();
        Assert.Equal(new[] { "StartAfterGameFinished" }, Host.LoadedScenes);
        Assert.Empty(StandIn.Exceptions);
    }
}
