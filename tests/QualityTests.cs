/*
 * Runs QualityAdjustment in a release build with fixed frame times and checks the sun's shadows,
 * its shadow resolution and whether the camera's rain plays, as the profile steps down and back
 * up. State packs these three values in order, so one Assert.Equal compares them all.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class QualityTests
{
    private static object[] State(Light light, ParticleSystem particles)
    {
        return new object[] { light.shadows, light.shadowResolution, particles.isPlaying };
    }

    [Fact]
    public void ReleaseBuildsStepTheProfileDownOnSlowFramesAndUpOnFastOnes()
    {
        Host.NewWorld("archipelagov3");
        Debug.StandInDebugBuild = false;
        Light sun = null, characterLight = null;
        ParticleSystem rain = null;
        StandIn.Build(() =>
        {
            sun = new GameObject("Sun", typeof(Light)).GetComponent<Light>();
            characterLight = new GameObject("CharacterLight", typeof(Light)).GetComponent<Light>();
            characterLight.gameObject.layer = 8;
            characterLight.shadows = LightShadows.Soft;
            var camera = new GameObject("Camera", typeof(Camera));
            rain = Host.Child(camera.transform, "Rain", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            new GameObject("Quality", typeof(QualityAdjustment));
        });

        StandIn.FrameTime = 0.05f; // 20 fps, under 30
        StandIn.Run(2.5f);
        // After 2.5 s at 20 fps the profile has dropped one step to hard, low-resolution shadows
        // with rain still on. After 2.5 s more, shadows are off and the rain has stopped.
        Assert.Equal(new object[] { LightShadows.Hard, LightShadowResolution.Low, true }, State(sun, rain));
        StandIn.Run(2.5f);
        Assert.Equal(new object[] { LightShadows.None, LightShadowResolution.Low, false }, State(sun, rain));
        StandIn.FrameTime = 0.02f; // 50 fps, over 38
        StandIn.Run(3.5f);
        // At 50 fps, 3.5 s restores hard shadows and rain, and 2 s more raises the resolution to
        // high. Throughout, the target frame rate is 40 and the layer-8 light keeps its soft
        // shadows.
        Assert.Equal(new object[] { LightShadows.Hard, LightShadowResolution.Low, true }, State(sun, rain));
        StandIn.Run(2);
        Assert.Equal(new object[] { LightShadows.Hard, LightShadowResolution.High, true }, State(sun, rain));
        Assert.Equal(40, Application.targetFrameRate);
        Assert.Equal(LightShadows.Soft, characterLight.shadows);
        Assert.Empty(StandIn.Exceptions);
    }
}
