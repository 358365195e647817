// Stand-in for Unity's video player (UnityEngine.Video): no picture; Prepare completes on a later frame, a clip plays for its length, then loopPointReached.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length = 1;
    }

    /// <summary>
    /// Unity's VideoPlayer has playOnAwake on by default and starts by itself, but this stub plays
    /// nothing until Play is called.
    /// </summary>
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public VideoClip clip;
        public Renderer targetMaterialRenderer;
        public double time;
        private bool prepared, preparing, playing;
        private int prepareFrame;
        private VideoClip preparedClip;

        public bool isPrepared { get { return prepared && preparedClip == clip; } }
        public bool isPlaying { get { return playing; } }

        public void Prepare()
        {
            if (isPrepared) return;
            prepared = false; preparing = true; prepareFrame = Time.frameCount;
        }

        public void Play()
        {
            if (!isPrepared) Prepare();
            playing = true;
        }

        public void Stop() { playing = false; prepared = preparing = false; time = 0; }

        private void Update()
        {
            if (preparing && Time.frameCount > prepareFrame)
            {
                preparing = false; prepared = true; preparedClip = clip;
                if (prepareCompleted != null) prepareCompleted(this);
            }
            else if (playing && isPrepared)
            {
                time += Time.deltaTime;
                if (clip != null && time >= clip.length)
                {
                    time = 0;
                    playing = false;
                    if (loopPointReached != null) loopPointReached(this);
                }
            }
        }
    }
}
