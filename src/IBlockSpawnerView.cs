/// <summary>
/// View contract for a spawner of one BlockType that spawns, kills and force-respawns a draggable
/// block.
/// </summary>
public interface IBlockSpawnerView : IView
{
    void SpawnBlock();
    void Kill();
    void ForceRespawn();
    ICommandLineDraggable GetSpawnedBlock();
    BlockType GetBlockType();
}
