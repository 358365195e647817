/*
 * Grid view contract. It places terrain pieces by x and z position, while the character and the
 * goal are placed by line and column. It also shows path guides and islands, and reports map
 * generation failures as an Exception.
 */
using Cinemachine;
using System;

public interface IGameGridView : IView
{
    void ClearAll();
    void AssembleTerrainPath(int xPosition, int zPosition, TerrainItem terrainItem);
    void ShowErrorMapGeneration(Exception error);
    void PositionCharacter(CharacterType character, int whichLine, int whichColumn);
    void PositionGoal(int levelIndex, int whichLine, int whichColumn);
    void DisplayPathGuide(WalkingPathInfo info);
    void ClearPathGuides(Position position);
    void DisplayIsland(Position position);
    CinemachineVirtualCamera GetCameraLocationForTotem();
}
