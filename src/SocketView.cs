/*
 * Unity UI slot that receives dragged blocks and shows highlight states, leaving all model changes
 * to its SocketPresenter. Create builds it from a prefab and binds the presenter, which owns the
 * Socket model that this view reads through. Drops, hovers and reorder calls are forwarded to the
 * presenter, which in turn toggles the highlight objects here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SocketView : MonoBehaviourView, ISocketView, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private GameObject highlightObject;
    [SerializeField]
    private GameObject highlightOnPlayObject;
    [SerializeField]
    private GameObject highlightOnErrorBackObject;
    [SerializeField]
    private GameObject highlightOnErrorFrontObject; 
    [SerializeField]
    private GameObject highlightOnIdleBackObject;
    [SerializeField]
    private RectTransform parentForBlock;
    [SerializeField]
    private RectTransform bouncingPosition;
    private ISocketPresenter presenter;

    public Socket Socket
    {
        // Reads through the presenter, so it is only valid after BindPresenter.
        get { return presenter.Socket; }
    }

    public static ISocketView Create(GameObject prefab, Transform parent, Socket socket, IInjector injector){
        // Passing false keeps the prefab's local layout under parent instead of its world
        // position. The view component may sit on a child of the prefab root.
        GameObject instance = Instantiate(prefab, parent, false);

        ISocketView view = instance.GetComponentInChildren<ISocketView>();
        var presenter = new SocketPresenter(socket, injector);
        view.BindPresenter(presenter);
        return view;
    }

    public void Start()
    {
        // Each socket starts holding an EMPTY block; CommandLinePresenter relies on this when it
        // scans blockType for the first free socket.
        this.Socket.currentBlock = new Block(BlockType.EMPTY);
    }

    public void OnDestroy()
    {
        presenter.Unbind(this);
    }

    public void NotifyBlockRemoval()
    {
        presenter.OnBlockRemoved();
    }

    public void OnDrop(PointerEventData eventData)
    {
        // A whole block takes priority; the dragged object is tried as an attachable only when it
        // has no IBlockView.
        IBlockView blockView = eventData.pointerDrag.GetComponent<IBlockView>();
        if (blockView != null)
        {
            this.presenter.OnBlockDropped(blockView);
        }
        else 
        {
            IAttachableBlockView view = eventData.pointerDrag.GetComponent<IAttachableBlockView>();
            if(view != null)
            {
                this.OnAttachableAttached(view);
            }
        }
    }

    public void BindPresenter(ISocketPresenter presenter)
    {
        this.presenter = presenter;
        this.presenter.Bind(this);
    }

    public RectTransform GetParentTransformForBlock()
    {
        return parentForBlock;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.dragging)
        {
            // Highlights while a BlockView is dragged in, or while anything is dragged over an
            // occupied socket, where an attachable could land.
            if (eventData.pointerDrag.GetComponent<BlockView>() != null || presenter.CurrentAttachedBlock != null)
            {
                presenter.OnHoverStart(eventData.dragging);
            }
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        presenter.OnHoverEnd();
    }

    public void SetHighlightActivation(bool active)
    {
        highlightObject.SetActive(active);
    }

    public void HighlightOnPlay(bool active)
    {
        highlightOnPlayObject.SetActive(active);
    }

    public void HighlightOnError(bool active){
        highlightOnErrorBackObject.SetActive(active);
        highlightOnErrorFrontObject.SetActive(active);
    }

    public void HighlightOnIdle(bool active)
    {
        highlightOnIdleBackObject.SetActive(active);
    }

    public IBlockView GetAttachedBlock()
    {
        return presenter.CurrentAttachedBlock;
    }

    public void ReorderBlockWith(IBlockView blockView)
    {
        presenter.OnBlockReorder(blockView);        
    }

    public void OnAttachableAttached(IAttachableBlockView view)
    {
        this.presenter.OnAttachableBlockDropped(view);
    }

    public Transform GetBouncingBallTransform()
    {
        return this.bouncingPosition.transform;
    }

    public void OnApplicationPause(){
        this.SetHighlightActivation(false);
    }
}
