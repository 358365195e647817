/*
 * Creates a fresh copy of the character buttons prefab under this object on each enable and
 * destroys it on disable.
 */
using UnityEngine;

public class CharButtonSpawnerBehaviour : MonoBehaviour
{
    [SerializeField]
    private GameObject characterButtonsPrefab;

    GameObject characterButtonsObject;

    void OnEnable() {
        characterButtonsObject = Instantiate(characterButtonsPrefab, transform);
    }

    void OnDisable() {
        if (characterButtonsObject != null) {
            Destroy(characterButtonsObject);
        }
    }
}
