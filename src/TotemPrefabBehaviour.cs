/*
 * Chooses the prefab's totem object for a level index.
 */
using UnityEngine;

public class TotemPrefabBehaviour : MonoBehaviour
{
    [SerializeField] private GameObject[] levelTotems;
    [SerializeField] private GameObject builderTotem;

    /// <summary>
    /// BUILD_LEVEL_INDEX gives the builder totem. Other indexes are 1-based, so level 1 is
    /// levelTotems[0], and any index outside 1 to Length throws.
    /// </summary>
    public GameObject GetTotemForIndex(int levelIndex)
    {
        return levelIndex == Level.BUILD_LEVEL_INDEX ? builderTotem : levelTotems[levelIndex - 1];
    }
}
