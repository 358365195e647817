/*
 * Drop target beside a socket. A block dropped here is inserted at that socket's index by
 * reordering the command line, which shifts later blocks instead of replacing one. The spacer
 * highlights while a BlockView is dragged over it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class SocketSpacerView : MonoBehaviourView, IDropHandler, IPointerEnterHandler, IPointerExitHandler, ISocketSpacerView
{
    [SerializeField]
    private GameObject highlight;
    [SerializeField]
    private GameObject socketObject;
    private Socket socket;
    private ISocketSpacerPresenter presenter;

    public void Start()
    {
        this.presenter = new SocketSpacerPresenter();
        this.presenter.Bind(this);
        // The drop index is read from the neighbouring socket's model, so socketObject must
        // already have a bound presenter when Start runs.
        this.socket = this.socketObject.GetComponent<ISocketView>().Socket;
    }

    public void OnDestroy()
    {
        this.presenter.Unbind(this);
    }

    public void OnDrop(PointerEventData eventData)
    {
        IBlockView blockView = eventData.pointerDrag.GetComponent<IBlockView>();
        if (blockView != null)
        {
            // The command line is looked up among this object's parents, and its
            // ReorderCommandLine starts the shifting coroutine.
            presenter.OnBlockDropped(blockView, socket.index, GetComponentInParent<ICommandLineView>());
        }
    }

    private ICommandLineView FindCommandLine(PointerEventData eventData)
    {
        ICommandLineView commandLine = null;
        List<RaycastResult> hits = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, hits);
        hits.ForEach(hit =>
        {
            ICommandLineView view = hit.gameObject.GetComponent<ICommandLineView>();
            if (view != null)
            {
                commandLine = view;
            }
        });

        return commandLine;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Only a dragged BlockView lights the spacer; attachable block views do not.
        if (eventData.dragging && eventData.pointerDrag.GetComponent<BlockView>() != null)
        {
            highlight.SetActive(true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        highlight.SetActive(false);
    }

    public void OnApplicationPause(){
        this.highlight.SetActive(false);
    }
}
