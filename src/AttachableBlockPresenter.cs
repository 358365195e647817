/*
 * Drives a block that can be dropped onto another block. When a drag starts, it sets the play
 * switch to false. On release it either attaches the view to a target block or respawns and
 * destroys it, and both endings set the switch back to true. The view calls OnInputStart on press,
 * then MoveToBlockView or OnInputEnd on release.
 */
using UnityEngine;

public class AttachableBlockPresenter : IAttachableBlockPresenter {

    private SwitchPlayButtonState playSwitch;

    public AttachableBlockPresenter(IInjector injector) {
        playSwitch = injector.PlayButtonSwitch;
    }

    private IAttachableBlockView view;
    private IBlockView blockAttachedTo;

    #region IPresenter implementation

    public void Bind(IAttachableBlockView view) {
        this.view = view;
    }

    public void Unbind(IAttachableBlockView view) {
        // The switch is set back to true before disposal, so a view destroyed mid-drag ends in the
        // same switch state as a finished drag.
        playSwitch.Run(true);
        playSwitch.Dispose();
        this.view = null;
    }
    #endregion

    #region AttachableBlockViewImplementation

    public void OnInputStart(Vector2 inputPosition) {

        playSwitch.Run(false);

        view.DragObject(inputPosition);

        if (blockAttachedTo != null) {
            blockAttachedTo = null;
        }
    }

    #endregion

    public void MoveToBlockView(IBlockView blockView) {
        blockAttachedTo = blockView;
        view.AttachToBlockView(blockView);
        view.StopObjectDrag();

        // The target already carries an attachable, which this one replaces, so the replace sound
        // plays instead of the drop sound.
        if (blockView.CurrentAttachableBlock != BlockType.EMPTY) {
            view.PlayReplaceSound();
        } else {
            view.PlayDropSound();
        }

        playSwitch.Run(true);
    }

    public void OnInputEnd() {
        // Non-infinite types are replaced at once through the spawner. Infinite ones come back
        // when the spawner's Update finds itself childless.
        if (!Block.IsBlockInfinite(view.BlockType)) {
            view.RequestRespawn();
        }

        view.DisplayExplosionAndDestroy();

        playSwitch.Run(true);
    }
}
