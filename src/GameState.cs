/// <summary>
/// Holds one user's session state: the selected character, a builder highlight flag, a pending
/// level to unlock and a 42-slot totem array in which slot i holds level i, so slot 0 stays empty.
/// Lookups scan the array and skip empty slots, and the progress rules derive from the totems'
/// Finished flags.
/// </summary>
public class GameState {
    public const int LAST_LEVEL_INDEX = -1;
    public const int DONT_HAVE_LEVEL_TO_UNLOCK = -2;
    private int levelToUnlock;
    private CharacterType currentCharacter;

    public GameState () {
        levelToUnlock = DONT_HAVE_LEVEL_TO_UNLOCK;
        Totems = new Totem[42];
    }

    public CharacterType CurrentCharacter {
        get {
            return currentCharacter;
        }
        set {
            currentCharacter = value;
        }
    }

    public int CurrentUser { get; set; }
    public bool BuilderHighlighted { get; set; }
    public Totem[] Totems { get; set; }

    public override string ToString () {
        string result = $"CurrentUser: {CurrentUser}, CurrentCharacter: {CurrentCharacter}\n";
        foreach (var totem in Totems) {
            result = $"{result} {totem}. ";
        }
        return result;
    }

    public virtual Totem GetTotemAt (int levelIndex) {
        foreach (var totem in Totems) {
            if (totem != null && totem.LevelIndex == levelIndex) {
                return totem;
            }
        }
        // Thrown when no loaded totem has that level, for example level 0, or any level before
        // totems are loaded.
        throw new TotemNotFoundException (levelIndex);
    }

    /// <summary>
    /// Returns the level of the first created, unfinished totem in array order, or LAST_LEVEL_INDEX
    /// (-1) when all are finished or none are loaded.
    /// </summary>
    public virtual int GetNextLevel () {
        foreach (var totem in Totems) {
            if (totem != null && !totem.Finished && totem.wasCreated) {
                return totem.LevelIndex;
            }
        }
        return LAST_LEVEL_INDEX;
    }

    public virtual bool ShouldBeEnabled (Totem totem) {
        int levelIndex = totem.LevelIndex;
        // Level 1 is always enabled; level n needs totem n-1 present and finished, otherwise
        // GetTotemAt throws.
        return levelIndex == 1 || GetTotemAt (levelIndex - 1).Finished;
    }

    public virtual bool IsFirstLevelFinished () {
        int nextLevel = GetNextLevel ();
        // A next level of 2 or more, or -1 when nothing is left, means level 1 is done; a next
        // level of 1 gives false.
        return (nextLevel > 1 || nextLevel == LAST_LEVEL_INDEX);
    }

    public virtual void SetLevelToUnlock (int levelIndex) {
        levelToUnlock = levelIndex;
    }

    public virtual int GetLevelToUnlock () {
        return levelToUnlock;
    }

    public virtual void ClearLevelToUnlock () {
        levelToUnlock = GameState.DONT_HAVE_LEVEL_TO_UNLOCK;
    }
}
