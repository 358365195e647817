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
}
