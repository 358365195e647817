/*
 * Plays a cycle of video clips on a TV screen mesh. The clips are switched by clicking next and
 * previous button colliders, which are enabled only while the player is near the TV. Between clips
 * the screen material swaps to a noise shader, and when a clip ends the next one starts after two
 * seconds. TurnTvOn must run after Start, since it uses the cached player and logger, and it sets
 * the highest video the cycle reaches.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Video;

[RequireComponent(typeof(VideoPlayer))]
[RequireComponent(typeof(Animator))]
public class TvBehavior : MonoBehaviour, IPointerClickHandler
{

    public Injector Injector;

    public Renderer ScreenRenderer;

    public CapsuleCollider NextButton;
    public CapsuleCollider PreviousButton;

    public VideoClip[] VideoClips;

    public Shader TvNoiseShader;

    private VideoPlayer _videoPlayer;
    private Shader _originalShader;

    private Animator _animator;

    private static readonly int AnimationTriggerNextButton = Animator.StringToHash("NextButtonClicked");
    private static readonly int AnimationTriggerPreviousButton = Animator.StringToHash("PreviousButtonClicked");

    /// <summary>
    /// The current clip is an enum whose integer value indexes VideoClips, so the clips must be in
    /// the enum's order.
    /// </summary>
    private Video _currentVideo;
    private Video _lastVideo;
    
    private LogEvent _logEvent;

    public void Start()
    {
        _animator = GetComponent<Animator>();
        _videoPlayer = GetComponent<VideoPlayer>();
        _originalShader = ScreenRenderer.material.shader;
        _currentVideo = Video.INTRO;
        _logEvent = Injector.LogEvent;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // pointerEnter is the object under the pointer, so clicks on other parts of the TV do
        // nothing.
        if (eventData.pointerEnter == NextButton.gameObject)
        {
            _animator.SetTrigger(AnimationTriggerNextButton);
            OnNextButtonPressed();
        }

        else if (eventData.pointerEnter == PreviousButton.gameObject)
        {
            _animator.SetTrigger(AnimationTriggerPreviousButton);
            OnPreviousButtonPressed();
        }
    }

    public void TurnTvOn(Video lastVideo)
    {
        // Logs the current video, INTRO on first use, before preparing it.
        _logEvent.Run(new AnalyticsEvent.Builder(AnalyticsEvent.VideoChangedEvent)
            .AddInfo(AnalyticsEvent.VideoInfo, _currentVideo).Build());
        _lastVideo = lastVideo;
        PrepareVideo();
    }

    public void GoNextToTv()
    {
        NextButton.enabled = true;
        PreviousButton.enabled = true;
    }

    public void GoAwayFromTv()
    {
        NextButton.enabled = false;
        PreviousButton.enabled = false;
    }

    private void PrepareVideo()
    {
        _videoPlayer.prepareCompleted += _ =>
        {
            // The video shows only once preparation completes, restoring the original shader that
            // the noise shader replaced.
            ScreenRenderer.material.shader = _originalShader;
            _videoPlayer.targetMaterialRenderer = ScreenRenderer;
            _videoPlayer.Play();
        };
        _videoPlayer.loopPointReached += _ =>
        {
            _videoPlayer.Stop();
            SetTvNoiseShader();
            // Leaves noise on screen for two seconds before loading the next clip.
            Invoke(nameof(SetNextVideo), 2f);
        };
        _videoPlayer.Prepare();
    }

    private void OnNextButtonPressed()
    {
        _videoPlayer.Stop();
        SetTvNoiseShader();
        SetNextVideo();
    }

    private void OnPreviousButtonPressed()
    {
        _videoPlayer.Stop();
        SetTvNoiseShader();
        SetPreviousVideo();
    }

    private void SetNextVideo()
    {
        _videoPlayer.clip = VideoClips[GetNextVideo()];
        _videoPlayer.Prepare();
    }

    private void SetPreviousVideo()
    {
        _videoPlayer.clip = VideoClips[GetPreviousVideo()];
        _videoPlayer.Prepare();
    }

    private int GetNextVideo()
    {
        // Wraps to INTRO after _lastVideo, so the cycle never goes past the clip given to
        // TurnTvOn.
        if (_currentVideo >= _lastVideo)
        {
            _currentVideo = Video.INTRO;
        }
        else
        {
            _currentVideo++;
        }
        
        _logEvent.Run(new AnalyticsEvent.Builder(AnalyticsEvent.VideoChangedEvent)
            .AddInfo(AnalyticsEvent.VideoInfo, _currentVideo).Build());
        return (int) _currentVideo;
    }

    private int GetPreviousVideo()
    {
        // Going back from INTRO wraps to _lastVideo.
        if (_currentVideo <= Video.INTRO)
        {
            _currentVideo =  _lastVideo;
        }
        else
        {
            _currentVideo--;
        }
        
        _logEvent.Run(new AnalyticsEvent.Builder(AnalyticsEvent.VideoChangedEvent)
            .AddInfo(AnalyticsEvent.VideoInfo, _currentVideo).Build());
        return (int) _currentVideo;
    }

    private void OnDestroy()
    {
        _logEvent.Dispose();
    }
    private void SetTvNoiseShader()
    {
        // Clearing the target renderer stops the player writing frames onto the screen material
        // while the noise shows.
        _videoPlayer.targetMaterialRenderer = null;
        ScreenRenderer.material.shader = TvNoiseShader;
    }
    
}
