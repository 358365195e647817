/*
 * Drives the start screen and a cutscene, each with a short clip. Both must play the video with
 * the first-frame image hidden, then react to the clip ending, a tap or Escape. The start screen
 * then shows its panel and mutes the audio, and its button loads the map while Escape quits. The
 * cutscene loads the current level's scene shortly after the video.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class StartTests
{
    private static VideoPlayer Video(double length)
    {
        var video = new GameObject("Video", typeof(AudioSource)).AddComponent<VideoPlayer>();
        // The clip length is set directly, so run time alone decides when the video ends: 2 s on
        // the start screen and 3 s in the cutscene.
        video.clip = new VideoClip { length = length };
        return video;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheStartScreenPlaysTheVideoThenShowsThePanelAndStartsOrQuits(bool tapAndLeave)
    {
        Host.NewWorld("start");
        StartGameView view = null;
        var firstFrame = new GameObject("FirstFrame");
        var panel = new GameObject("StartPanel");
        panel.SetActive(false);
        StandIn.Build(() => view = Host.Set(new GameObject("StartGame").AddComponent<StartGameView>(),
            "startButton", new GameObject("StartButton").AddComponent<Button>(), "injector", Host.Injector(),
            "sceneTransition", Host.SceneTransition(), "startPanel", panel, "videoPlayer", Video(2),
            "firstFrameImage", firstFrame, "aboutScrolldownRectTransform", new GameObject("About", typeof(RectTransform)).GetComponent<RectTransform>()));
        var video = Object.FindObjectOfType<VideoPlayer>();
        StandIn.Run(0.5f);
        Assert.True(video.isPlaying);
        Assert.False(firstFrame.activeSelf);
        Assert.False(panel.activeSelf);
        // Either the tap, or letting the run pass the 2 s clip (0.5 + 2 s), must show the panel
        // and set the video's AudioSource volume to 0.
        if (tapAndLeave) view.OnVideoClicked(); else StandIn.Run(2);
        Assert.True(panel.activeSelf);
        Assert.Equal(0, video.GetComponent<AudioSource>().volume);
        // In the tap case Escape must quit and load nothing. Otherwise the start button must load
        // only archipelagov3.
        if (tapAndLeave) Input.StandInPressKey(KeyCode.Escape); else Object.FindObjectOfType<Button>().onClick.Invoke();
        StandIn.Run(1);
        Assert.Equal(tapAndLeave, StandIn.QuitRequested);
        Assert.Equal(tapAndLeave ? new string[0] : new[] { "archipelagov3" }, Host.LoadedScenes);
        Assert.Empty(StandIn.Exceptions);
    }

    [Theory]
    [InlineData("end")]
    [InlineData("tap")]
    [InlineData("escape")]
    public void TheCutscenePlaysItsVideoThenOpensTheCurrentLevelPreloaded(string how)
    {
        Host.NewWorld("cutscene3");
        Injector injector = null;
        CutsceneView view = null;
        var firstFrame = new GameObject("FirstFrame");
        StandIn.Build(() =>
        {
            Host.SceneTransition();
            view = Host.Set(new GameObject("Cutscene").AddComponent<CutsceneView>(),
                "injector", injector = Host.Injector(), "videoPlayer", Video(3), "firstFrameImage", firstFrame);
        });
        // The current level, as the map sets it when a totem is picked.
        injector.PrepareSceneForTotem.Run(new Totem(3) { HasIntroCutscene = true });
        StandIn.Run(0.5f);
        Assert.True(Object.FindObjectOfType<VideoPlayer>().isPlaying);
        Assert.False(firstFrame.activeSelf);
        if (how == "tap") view.OnVideoClicked();
        if (how == "escape") Input.StandInPressKey(KeyCode.Escape);
        // For "end", 0.5 + 3.2 = 3.7 s is past the 3 s clip; for a tap or Escape the total is 1.2
        // s. In every case no scene is loaded yet, and 0.2 s later level3 must load, the level of
        // the totem given to PrepareSceneForTotem.
        StandIn.Run(how == "end" ? 3.2f : 0.7f);
        Assert.Empty(Host.LoadedScenes);
        StandIn.Run(0.2f);
        Assert.Equal(new[] { "level3" }, Host.LoadedScenes);
        Assert.Empty(StandIn.Exceptions);
    }
}
