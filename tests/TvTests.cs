/*
 * Checks a TV end to end: it builds one with a video player, a screen renderer and two clickable
 * button colliders, turns it on, clicks through videos and lets a clip run out. Each clip change
 * should stop playback and show the noise shader, then play again on the screen shader within a
 * tenth of a second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

public class TvTests
{
    [Fact]
    public void TheTvPlaysTheUnlockedVideosStepsThroughThemAndMovesOnAfterAClipEnds()
    {
        Host.NewWorld("boatroom");
        TvBehavior tv = null;
        // Clip i is named after Video value i, so casting a Video to int indexes its clip; the
        // one-second length lets the test run past a clip's end.
        var clips = Enumerable.Range(0, 9).Select(i => new VideoClip { name = ((Video)i).ToString(), length = 1 }).ToArray();
        var screen = new Shader { name = "screen" };
        var noise = new Shader { name = "noise" };
        StandIn.Build(() =>
        {
            tv = new GameObject("Tv", typeof(VideoPlayer), typeof(Animator)).AddComponent<TvBehavior>();
            tv.GetComponent<VideoPlayer>().clip = clips[0];
            var renderer = Host.Child(tv, "Screen", typeof(MeshRenderer)).GetComponent<Renderer>();
            renderer.material.shader = screen;
            Host.Set(tv, "Injector", Host.Injector(), "ScreenRenderer", renderer, "VideoClips", clips, "TvNoiseShader", noise,
                "NextButton", Host.Child(tv, "Next", typeof(CapsuleCollider)).GetComponent<CapsuleCollider>(),
                "PreviousButton", Host.Child(tv, "Previous", typeof(CapsuleCollider)).GetComponent<CapsuleCollider>());
        });
        var player = tv.GetComponent<VideoPlayer>();
        StandIn.Frame();
        tv.TurnTvOn(Video.MEETING_LISA);
        StandIn.Run(0.1f);
        Assert.True(player.isPlaying);
        Assert.Same(screen, tv.ScreenRenderer.material.shader);
        Assert.Same(tv.ScreenRenderer, player.targetMaterialRenderer);

        var next = tv.NextButton.gameObject;
        var previous = tv.PreviousButton.gameObject;
        // Three steps forward and four back still land on the MEETING_LISA clip, so stepping does
        // not move through all nine clips one by one.
        foreach (var step in new[] { next, next, next, previous, previous, previous, previous })
        {
            Host.Click(tv.gameObject, step);
            Assert.False(player.isPlaying);
            Assert.Same(noise, tv.ScreenRenderer.material.shader);
            StandIn.Run(0.1f);
            Assert.True(player.isPlaying);
            Assert.Same(screen, tv.ScreenRenderer.material.shader);
        }
        Assert.Same(clips[(int)Video.MEETING_LISA], player.clip);

        // The one-second clip ends here; the screen still shows noise after 1.5 more seconds, then
        // plays INTRO.
        StandIn.Run(1);
        Assert.False(player.isPlaying);
        Assert.Same(noise, tv.ScreenRenderer.material.shader);
        StandIn.Run(1.5f);
        Assert.False(player.isPlaying);
        StandIn.Run(1);
        Assert.True(player.isPlaying);
        Assert.Same(clips[(int)Video.INTRO], player.clip);
        // Fails if any exception was recorded while the frames ran.
        Assert.Empty(StandIn.Exceptions);
    }
}
