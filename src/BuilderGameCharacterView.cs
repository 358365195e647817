/*
 * Spawns a character on the builder grid from a prefab and gives it a presenter for the chosen
 * character type.
 */
using UnityEngine;

public class BuilderGameCharacterView : GameCharacterView
{
    
    public static void Create(GameObject gameCharacterPrefab, int column, int line, Transform parent, CharacterType characterType)
    {
        // Passing false keeps the prefab's local transform relative to the parent, so the position
        // set below is in the holder's space.
        GameObject gameCharacterObject = Instantiate(gameCharacterPrefab, parent, false);

        gameCharacterObject.transform.localPosition = new Vector3(column, 0, line);

        BuilderGameCharacterView characterView = gameCharacterObject.GetComponent<BuilderGameCharacterView>();
        characterView.CreatePresenter(line, column, characterType);

    }

    private void CreatePresenter(int line, int column, CharacterType characterType)
    {
        presenter = new BuilderGameCharacterPresenter(injector, characterType);
    }
}
