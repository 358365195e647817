/*
 * Presenter contract for a block spawner view: it binds and unbinds through IPresenter, and it
 * picks the current block from a given array of block objects.
 */
using UnityEngine;

public interface IBlockSpawnerPresenter : IPresenter<IBlockSpawnerView>
{
    void SetChildless();
    GameObject GetCurrentBlock(GameObject[] blockObjects);
}
