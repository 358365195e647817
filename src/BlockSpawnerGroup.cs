/*
 * Collects every BlockSpawnerView on this object and its active children at Awake.
 */
using UnityEngine;

public class BlockSpawnerGroup : MonoBehaviour {
    [HideInInspector] public BlockSpawnerView[] spawners;

    private void Awake() {
        spawners = GetComponentsInChildren<BlockSpawnerView>();
    }
}
