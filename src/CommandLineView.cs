/*
 * Unity component that owns the command line's UI: it creates a CommandLinePresenter in Start,
 * binds it, and unbinds it on destroy. The presenter calls back into it to spawn socket prefabs,
 * lock the play button and the input blocker, switch spawner areas and fire animator triggers. UI
 * events such as the play button and spacer drops are forwarded to the presenter. Play unlocking
 * defers to the presenter's forceLock.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CommandLineView: MonoBehaviourView, ICommandLineView
{
    [SerializeField]
    private Button playButton;
    [SerializeField]
    private GameObject simpleBlockSocket;
    [SerializeField]
    private GameObject attachableBlockSocket;
    [SerializeField]
    private Injector injector;
    [SerializeField]
    private GameObject inputLock;
    [SerializeField]
    private GameObject emptySpacePrefab;
    [SerializeField]
    private GameObject simpleBlockSpawnerArea;
    [SerializeField]
    private GameObject fullBlockSpawnerArea;
    [SerializeField]
    private GameObject bouncingBall;
    [SerializeField]
    private Animator commandLineDisplayAnimator;

    /// <summary>
    /// Sizes and positions, in camera-local units, of the editor-only overlay boxes drawn in
    /// OnDrawGizmos.
    /// </summary>
    private const float gizmoCommandLineYPos = -0.075f;
    private const float gizmoCommandLineHeight = 0.145f;
    private const float gizmoCommandLineWidth = 0.39f;
    private const float gizmoTabletXPos = -0.25f;
    private const float gizmoTabletWidth = 0.11f;

    /// <summary>
    /// Channels are byte values divided by 255 because Color takes 0 to 1.
    /// </summary>
    private readonly Color PLAY_DISABLE_COLOR = new Color(1 / 255f, 84 / 255f, 101 / 255f, 0.38f); 
    private readonly Color PLAY_ENABLE_COLOR = Color.white;

    /// <summary>
    /// Assigned in Start, so calls that reach this view before Start runs find it null.
    /// </summary>
    protected ICommandLinePresenter presenter;

    public void Start()
    {
        this.presenter = new CommandLinePresenter(this.injector);
        this.BindPresenter();
    }

    public void OnDestroy()
    {
        this.UnbindPresenter();
    }

    public virtual void BindPresenter()
    {
        this.presenter.Bind(this);
    }

    public void UnbindPresenter()
    {
        this.presenter.Unbind(this);
    }

    public ISocketView InstantiateAttachableSocket(Socket socket){
        return InstantiateSocket(socket, attachableBlockSocket);
    }

    public ISocketView InstantiateSimpleSocket(Socket socket){
        return InstantiateSocket(socket, simpleBlockSocket);
    }

    /// <summary>
    /// SocketView.Create instantiates the prefab under this transform and binds a new
    /// SocketPresenter around the given Socket.
    /// </summary>
    private ISocketView InstantiateSocket(Socket socket, GameObject socketPrefab){
        return SocketView.Create(socketPrefab, this.transform, socket, this.injector);
    }

    public void OnPlayClicked()
    {
        this.presenter.OnPlayClicked();
    }

    public void LockPlayButton()
    {
        this.playButton.interactable = false;
        SwitchPlayButtonColor(PLAY_DISABLE_COLOR);
    }

    /// <summary>
    /// Does nothing while forceLock is true, so the button keeps its locked state and colour.
    /// </summary>
    public void UnlockPlayButton()
    {
        if (!presenter.forceLock)
        {
            this.playButton.interactable = true;
            SwitchPlayButtonColor(PLAY_ENABLE_COLOR);
        }
    }

    public void LockCommandLine()
    {
        // Locking is done only by activating the inputLock object.
        this.inputLock.SetActive(true);
    }

    public void UnlockCommandLine()
    {
        this.inputLock.SetActive(false);
    }

    private void SwitchPlayButtonColor(Color color)
    {
        // ColorBlock is a struct, so it is copied, edited and assigned back. Normal and
        // highlighted colours both change, so hovering does not undo the tint.
        ColorBlock colors = playButton.colors;
        colors.normalColor = color;
        colors.highlightedColor = color;
        playButton.colors = colors;
    }

    public void ShowCommandLine()
    {
        this.commandLineDisplayAnimator.SetTrigger("ShowCommandLine");
    }

    /// <summary>
    /// After the trigger, CommandLineDisplayed runs once the timeout of 1 passes. It reports to the
    /// presenter, which finishes the COMMAND_LINE_APPEARING event.
    /// </summary>
    public void ShowCommandLineCompletely()
    {
        this.commandLineDisplayAnimator.SetTrigger("ShowCommandLineCompletly");
        
        const int timeout = 1;
        this.RunAfterTimeout(this.CommandLineDisplayed, timeout);
    }

    private void CommandLineDisplayed()
    {
        this.presenter.CommandLineDisplayedCompleted();
    }

    public void HideCommandLine()
    {
        this.commandLineDisplayAnimator.SetTrigger("HideCommandLine");
    }
    
    public void HideCommandLineCompletely()
    {
        this.commandLineDisplayAnimator.SetTrigger("Reset");
    }

    /// <summary>
    /// The presenter's coroutine runs on this MonoBehaviour, so it stops if this component is
    /// destroyed or its GameObject deactivated.
    /// </summary>
    public void ReorderCommandLine(IBlockView block, int index)
    {
        StartCoroutine(presenter.ReorderCommandLine(index, block));
    }

    public ISocketView GetSocketAt(int index)
    {
        return presenter.GetSocketAt(index);
    }

    public void DisplaySimpleBlockSpawner()
    {
        this.simpleBlockSpawnerArea.SetActive(true);
        this.fullBlockSpawnerArea.SetActive(false);
    }

    public void DisplayFullBlockSpawner()
    {
        this.simpleBlockSpawnerArea.SetActive(false);
        this.fullBlockSpawnerArea.SetActive(true);
    }

    public IBlockSpawnerView GetBlockSpawner(BlockType block)
    {
        // Searches whichever spawner area is active, checking the simple area first. Array.Find
        // returns null when no spawner there matches the type.
        GameObject currentSpawnerArea = this.simpleBlockSpawnerArea.activeSelf ? this.simpleBlockSpawnerArea : this.fullBlockSpawnerArea;
        return Array.Find(currentSpawnerArea.GetComponentsInChildren<IBlockSpawnerView>(), blockSpawner => blockSpawner.GetBlockType().Equals(block));
    }

    public void RequestClear(){
       this.presenter.RequestClear();
    }

    /// <summary>
    /// Resets the display animator and then calls DeleteAllChildren; the presenter publishes the
    /// ball reset after this returns.
    /// </summary>
    public void ClearAll()
    {
        this.HideCommandLineCompletely();
        this.DeleteAllChildren();
    }

    public void OnDrawGizmos(){
            // Edit mode only; it uses Camera.main directly.
            if (!Application.isPlaying)
            {
                var cam = Camera.main;
                 
                Gizmos.color = new Color(1, 0, 0, .3f);
                // With this matrix the cubes sit in the main camera's local space, 0.001 past the
                // near clip plane so they draw in front of the camera. The tablet boxes are
                // cos(fov/2) times the near distance tall; fov 60 and near 0.3 give about 0.26.
                Gizmos.matrix = Matrix4x4.TRS(cam.transform.position, cam.transform.rotation, cam.transform.lossyScale);
                // Command Line Area
                Gizmos.DrawCube(new Vector3(0f, gizmoCommandLineYPos , cam.nearClipPlane + 0.001f), new Vector3(gizmoCommandLineWidth, gizmoCommandLineHeight, 0.0001f));

                // Left Tablet Area
                Gizmos.DrawCube(new Vector3(gizmoTabletXPos, 0, cam.nearClipPlane + 0.001f), new Vector3(gizmoTabletWidth, Mathf.Cos(cam.fieldOfView/2 * Mathf.Deg2Rad) * cam.nearClipPlane , 0.0001f));

                // Right Tablet Area
                Gizmos.DrawCube(new Vector3(-gizmoTabletXPos, 0, cam.nearClipPlane + 0.001f), new Vector3(gizmoTabletWidth, Mathf.Cos(cam.fieldOfView/2 * Mathf.Deg2Rad) * cam.nearClipPlane , 0.0001f));
            }
        }
}
