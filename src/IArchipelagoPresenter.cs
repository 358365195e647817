/*
 * Calls the archipelago view makes into its presenter: pointer, focus, back and builder input.
 */
using UniRx;
using UnityEngine;

public interface IArchipelagoPresenter : IPresenter<IArchipelagoView>
{
	void OnFocusLose();

	void OnMouseUp();

	void OnMouseDown(Vector3 mousePosition);

	void OnMouseDragged(Vector3 mousePosition);

	void OnBackPressed();

	void OnBuilderPressed();
}
