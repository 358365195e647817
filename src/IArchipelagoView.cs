/// <summary>
/// Commands the archipelago presenter sends to its view: section, rope paths and rope animation,
/// camera rest and drag rotation, fog, and builder visibility.
/// </summary>
public interface IArchipelagoView : IView
{
	void SetCurrentSection(int section);

	void UpdateRopePaths(int previousSolvedLevel);

	void AnimateRopeAppearing(int animatingLevel);

	void CameraToRestPosition();

	void RotateCamera(DragGesture currentDragGesture);

	void ResetCameraRotation();

	void EnableAndMoveFog();

	void MoveAndEnableFog();

	void HideBuilder();

	void ShowBuilder();

	void ShowBuilderHighlight();
}
