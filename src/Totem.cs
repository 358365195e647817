/*
 * Models one level's progress: the finished flag, chest flag and load count are stored, while
 * Enabled is worked out when loading. Reset clears progress and flags the totem as not created,
 * which hides it from ShouldShow and GetNextLevel.
 */
using UnityEngine;

public class Totem {
    public const int NUMBER_OF_TOTEMS = 41;
    public const int NUMBER_OF_SECTIONS = 7;
    /// <summary>
    /// True by default; only Reset sets it to false.
    /// </summary>
    public bool wasCreated = true;

    public Totem (int level, bool finished = false, bool chestOpened = false, int timesLoaded = 0) {
        LevelIndex = level;
        Finished = finished;
        ChestOpened = chestOpened;
        TimesLoaded = timesLoaded;
    }

    public bool Finished { get; set; }
    public bool Enabled { get; set; }
    public int LevelIndex { get; private set; }
    public bool ChestOpened { get; set; }
    public bool IsBossLevel { get; set; }
    public int TotemSection { get; set; }
    public int TimesLoaded { get; set; }
    public bool HasIntroCutscene { get; set; }

    /// <summary>
    /// Keeps ChestOpened and Enabled, and returns this so calls can be chained.
    /// </summary>
    public Totem Reset () {
        Finished = false;
        wasCreated = false;
        TimesLoaded = 0;
        return this;
    }

    public bool ShouldShow () {
        return Enabled && IsCustomCreated ();
    }

    private bool IsCustomCreated () {
        return wasCreated;
    }

    public override string ToString () {
        return $"Level: {LevelIndex}, finished: {Finished}, ChestOpened: {ChestOpened}, timesLoaded: {TimesLoaded}";
    }

    public bool IsLastTotem () {
        // Level 41, the highest index loaded, counts as the last.
        return LevelIndex == NUMBER_OF_TOTEMS;
    }
}
