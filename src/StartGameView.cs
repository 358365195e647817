/*
 * Start-screen view. It prepares and plays the intro video, and hides a first-frame placeholder
 * image shortly after playback begins. The start panel appears when the video ends or is tapped.
 * shouldRetryPlay is set when playback starts and again on focus or resume until the start panel
 * shows, and StopVideo clears it. While it is set, Update re-prepares or replays the video
 * whenever it stops. Escape is routed to the presenter as the back action.
 */
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class StartGameView : MonoBehaviourView, IStartGameView
{
	[SerializeField]
	private Button startButton;

	[SerializeField]
	private Injector injector;

	[SerializeField]
	private GameObject sceneTransition;

	[SerializeField]
	private GameObject startPanel;
	
	[SerializeField]
	private VideoPlayer videoPlayer;

	[SerializeField]
	private RectTransform aboutScrolldownRectTransform;

	[SerializeField] private GameObject firstFrameImage;

	private IStartGamePresenter presenter;
	private bool shouldRetryPlay = false;

	public void Start ()
	{
		presenter = new StartGamePresenter(new Navigator(injector.PluginWrapper, sceneTransition.GetComponent<ICloseTransition>()), injector);
		presenter.Bind(this);
		startButton.OnClickAsObservable()
			.Subscribe(unused => presenter.OnStartButtonClicked())
			.AddTo(this);
		
		videoPlayer.loopPointReached += _ => presenter.OnVideoEnded();
		videoPlayer.prepareCompleted += _ =>
		{
			videoPlayer.Play();
			shouldRetryPlay = true;
			StartCoroutine(turnFirstFrameImageOff());
		};
		videoPlayer.Prepare();
	}

	private IEnumerator turnFirstFrameImageOff()
	{
		yield return new WaitForSeconds(0.1f);
		firstFrameImage.SetActive(false);
	}
	
	public void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			presenter.OnBackPressed();
		}

		// After focus returns the player may have stopped or lost its prepared state, so it is
		// prepared again before it plays.
		if (!videoPlayer.isPlaying && shouldRetryPlay)
		{
			if (!videoPlayer.isPrepared)
			{
				videoPlayer.Prepare();
			}
			else
			{
				videoPlayer.Play();
			}
		}
	}
	
	public void OnVideoClicked()
	{
		presenter.OnVideoClicked();
	}
	
	public void StopVideo()
	{
		shouldRetryPlay = false;
		startPanel.SetActive(true);
		AudioSource audioSource =  videoPlayer.GetComponent<AudioSource>();
		// The video is only muted, not stopped, so it keeps running behind the start panel until
		// it ends.
		audioSource.volume = 0;
	}

	public void OnDestroy ()
	{
		presenter.Unbind(this);
	}

	public void SetApplicationTargetFps(int fps)
	{
		// Debug builds keep Unity's default frame rate.
		if (!Debug.isDebugBuild)
		{
			Application.targetFrameRate = fps;
		}		
	}

	public void FixAboutScrolldownRectTransform()
	{
		aboutScrolldownRectTransform.anchoredPosition = new Vector2(0, 0);
	}

	void OnApplicationFocus(bool hasFocus)
	{
		if (hasFocus && !startPanel.activeSelf)
		{
			shouldRetryPlay = true;
		}
	}

	void OnApplicationPause(bool paused)
	{
		if (!paused && !startPanel.activeSelf)
		{
			shouldRetryPlay = true;
		}
	}

}
