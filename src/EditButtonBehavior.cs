/*
 * Copies the play button's interactable state onto the edit button every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditButtonBehavior : MonoBehaviour
{
    [SerializeField] private Button editButton;

    [SerializeField] private Button playButton;

    private void Update()
    {
        editButton.interactable = playButton.interactable;
    }
}
