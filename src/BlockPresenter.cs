/*
 * Presenter for a block that is dragged between sockets and may carry one attachable block.
 * OnInputStart sets the play switch to false and pulls the block out of its socket. Release ends
 * in MoveToSocketView or OnInputEnd, both of which set the switch back to true. It also tracks the
 * attachable riding on the block and ends or replaces it along with the block.
 */
using UnityEngine;

public class BlockPresenter : IBlockPresenter {
    public ISocketView SocketAttachedTo { get; private set; }
    public IAttachableBlockView CurrentAttachedBlockView { get; set; }

    /// <summary>
    /// Turns true on the first press and stays true. BlockView.DragObject reads it to show the
    /// moving display.
    /// </summary>
    public bool hasMoved { get; private set; } = false;

    private SwitchPlayButtonState playSwitch;
    private IBlockView view;

    public BlockPresenter(IInjector injector) {
        playSwitch = injector.PlayButtonSwitch;
    }

    #region IPresenter implementation

    public void Unbind(IBlockView view) {
        playSwitch.Run(true);
        playSwitch.Dispose();
        this.view = null;
    }

    public void Bind(IBlockView view) {
        this.view = view;
    }

    #endregion

    #region input

    public void OnInputStart(Vector2 inputPosition) {

        playSwitch.Run(false);
        hasMoved = true;

        view.DragObject(inputPosition);

        // The socket is notified before the view leaves it. The reference is then cleared so a
        // later press doesn't detach again.
        if (SocketAttachedTo != null) {
            SocketAttachedTo.NotifyBlockRemoval();
            view.DetachFromSocket();
            SocketAttachedTo = null;
        }
    }

    #endregion

    public void MoveToSocketView(ISocketView socketView) {
        SocketAttachedTo = socketView;
        view.AttachToSocketView(socketView);
        view.StopObjectDrag();

        // The socket model is read before anything here changes it, so an occupied socket gives
        // the replace sound.
        if (socketView.Socket.currentBlock.blockType != BlockType.EMPTY) {
            view.PlayReplaceSound();
        } else {
            view.PlayDropSound();
        }

        playSwitch.Run(true);
    }

    public void OnInputEnd() {
        // StopInteraction(null) sends the attachable down its own end-of-input path, so it goes
        // together with this block.
        if (CurrentAttachedBlockView != null) {
            CurrentAttachedBlockView.StopInteraction(null);
        }

        view.DisplayExplosionAndDestroy();

        playSwitch.Run(true);
    }

    public void OnBlockReplacedInSocket() {
        view.DisplayReplaceFlashAndDestroy();

        playSwitch.Run(true);
    }

    public void OnAttachableBlockDropped(IAttachableBlockView attachableBlockView) {
        // The previous attachable is flashed out and destroyed before the new one is stored, so
        // the presenter holds at most one.
        if (CurrentAttachedBlockView != null) {
            CurrentAttachedBlockView.OnReplacedInBlock();
        }

        CurrentAttachedBlockView = attachableBlockView;
    }
}
