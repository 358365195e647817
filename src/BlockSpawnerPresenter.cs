/*
 * Decides whether a spawner for one block type is used in the loaded level, and when it spawns.
 * Binding runs the level load. OnLevelLoaded then either claims the type from the level's
 * not-added list and spawns, or kills the spawner. After that, SetChildless refills the spawner
 * only for infinite types.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class BlockSpawnerPresenter : IBlockSpawnerPresenter {

    private LoadCurrentLevel loadCurrentLevel;
    private IBlockSpawnerView view;
    private BlockType blockType;
    /// <summary>
    /// Stays false until OnLevelLoaded runs, so SetChildless does nothing before the level arrives.
    /// </summary>
    private bool isValid;

    public BlockSpawnerPresenter(BlockType blockType, LoadCurrentLevel loadCurrentLevel) {
        this.blockType = blockType;
        this.loadCurrentLevel = loadCurrentLevel;
    }

    #region IPresenter implentation

    public void Bind(IBlockSpawnerView view) {
        this.view = view;
        loadCurrentLevel.Run(Observer.Create<Level>(OnLevelLoaded));
    }

    public void Unbind(IBlockSpawnerView view) {
        this.view = null;
        loadCurrentLevel.Dispose();
    }

    #endregion

    public void SetChildless() {
        if (isValid && Block.IsBlockInfinite(blockType)) {
            view.SpawnBlock();
        }
    }

    public GameObject GetCurrentBlock(GameObject[] blockObjects) {
        foreach (GameObject blockObject in blockObjects) {
            IBlock block = blockObject.GetComponent<IBlock>();
            if (block.BlockType == blockType) {
                return blockObject;
            }
        }

        // No prefab carries a matching BlockType; the view logs this and keeps no prefab.
        throw new BlockNotFoundException(blockType);
    }

    public void OnLevelLoaded(Level level) {
        isValid = IsBlockAvailable(blockType, level.notAddedBlocks);

        if (isValid) {
            // The list on the passed Level is changed in place.
            level.notAddedBlocks.Remove(blockType);
            view.SpawnBlock();
        } else {
            view.Kill();
        }
    }

    private static bool IsBlockAvailable(BlockType blockType, IEnumerable<BlockType> availableBlocks) {
        // An empty list gives false, which kills the spawner.
        return availableBlocks.Any((available) => { return available == blockType; });
    }
}
