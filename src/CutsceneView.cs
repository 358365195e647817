/*
 * Plays a cutscene video and tells a CutscenePresenter, created in Start, when the video finishes
 * or is skipped. The video is prepared asynchronously. Once prepared, it starts playing, and the
 * first-frame placeholder image is hidden 0.1 s later.
 */
using UnityEngine;
using UnityEngine.Video;

public class CutsceneView : MonoBehaviourView, IView {
	//Attributes		
	[SerializeField]
	private Injector injector;
	[SerializeField]
	private VideoPlayer videoPlayer;		
    [SerializeField]
    private GameObject firstFrameImage;
	private CutscenePresenter presenter;
	private bool shouldRetryPlay;
			
	// Unity methods	
	public void Start() {
		presenter = new CutscenePresenter (new Navigator(injector.PluginWrapper, FindObjectOfType<SceneTransitionView>()), injector);
		presenter.Bind(this);	
		videoPlayer.loopPointReached += delegate {
			// Clearing the flag at the loop point keeps Update from restarting a video that has
			// finished.
			shouldRetryPlay = false;
			presenter.OnVideoFinished ();
		};
		videoPlayer.prepareCompleted += delegate {
			videoPlayer.Play ();
			shouldRetryPlay = true;
            StartCoroutine (turnFirstFrameImageOff());
		};
		videoPlayer.Prepare ();
	}

    private System.Collections.IEnumerator turnFirstFrameImageOff() {
        yield return new WaitForSeconds (0.1f);
        firstFrameImage.SetActive (false);
    }
			
	private void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			presenter.OnVideoSkipRequest ();
		}
		// Restarts playback if it stops before the end, re-preparing the video first when it is no
		// longer prepared. Escape and clicks both count as a skip request.
		if (!videoPlayer.isPlaying && shouldRetryPlay) {
			if (!videoPlayer.isPrepared) {
				videoPlayer.Prepare ();
			} else {
				videoPlayer.Play ();
			}
		}
	}

	public void OnVideoClicked() {
		presenter.OnVideoSkipRequest ();
	}
			
	public void OnDestroy() {
		presenter.Unbind (this);
	}			
}
