/*
 * Unity side of a block spawner. It holds candidate prefabs, picks the one matching blockType
 * through the presenter, and instantiates it as its own child. The presenter is created in Start
 * or on the first SpawnBlock, whichever comes first. Update asks it to refill whenever the spawner
 * has no children.
 */
using UnityEngine;

public class BlockSpawnerView : MonoBehaviourView, IBlockSpawnerView {

    [SerializeField] Injector injector;

    [SerializeField] GameObject[] blockObjects;

    GameObject blockGO;
    GameObject blockPrefab;

    [SerializeField] public BlockType blockType = BlockType.EMPTY;

    private IBlockSpawnerPresenter presenter;

    #region monobehaviour

    public void Start() {
        // GetSpawnedBlock may already have created the presenter; a second one would bind and load
        // the level again.
        if (presenter == null) {
            CreatePresenter();
        }
    }

    private void CreatePresenter() {
        presenter = new BlockSpawnerPresenter(blockType, injector.LoadCurrentLevel);
        try {
            blockPrefab = presenter.GetCurrentBlock(blockObjects);
        } catch (BlockNotFoundException e) {
            Debug.LogException(e);
        }

        presenter.Bind(this);
    }

    public void Update() {
        // For example, an infinite block reparented onto a block leaves this spawner with no
        // child, and on the next frame SetChildless spawns a replacement.
        if (transform.childCount == 0) {
            presenter.SetChildless();
        }
    }

    #endregion

    #region public methods

    public void SpawnBlock() {
        if (blockPrefab == null) {
            CreatePresenter();
        }
        // The child check keeps a second block from stacking on one still waiting here.
        if (blockPrefab != null && transform.childCount == 0) {
            ForceRespawn();
        }
    }

    public void ForceRespawn() {
        // Has no child check. AttachableBlockView calls it for non-infinite blocks before its own
        // deferred destruction.
        blockGO = Instantiate(blockPrefab, transform.position, Quaternion.identity, transform);
    }

    public void Kill() {
        Destroy(gameObject);
    }

    public void OnDestroy() {
        presenter.Unbind(this);
    }

    public ICommandLineDraggable GetSpawnedBlock() {
        if (blockGO == null) {
            SpawnBlock();
        }

        // Searches the last spawned object and its children for the draggable part.
        return blockGO.GetComponentInChildren<ICommandLineDraggable>();
    }

    public BlockType GetBlockType() {
        return blockType;
    }
    #endregion
}
