/*
 * Stores each level's finished flag, chest flag and load count per user under three database keys.
 * Reading a level for the first time writes default values and saves them, so later reads find the
 * keys. Writing happens only when the SetTotem observable is subscribed.
 */
using System;
using UniRx;

public class TotemDatabaseDataSource : ITotemDataSource {
    private const string totemFinishedKey = "totem_finished_";
    private const string chestOpenedKey = "chest_opened";
    private const string timesLoadedKey = "times_loaded_";

    private IDatabaseWrapper database;

    public TotemDatabaseDataSource (IDatabaseWrapper database) {
        this.database = database;
    }

    public IObservable<Totem> GetTotem (int levelIndex, int userId) {
        // For user 2 and level 7 the keys are totem_finished_2_level_7, chest_opened2_level_7 and
        // times_loaded_2_level_7, because the chest prefix has no trailing underscore.
        string levelFinishedKey = CreateKey (totemFinishedKey, userId, levelIndex);
        string levelChestKey = CreateKey (chestOpenedKey, userId, levelIndex);
        string levelTimesLoadedKey = CreateKey (timesLoadedKey, userId, levelIndex);

        bool levelFinished;
        bool chestOpened;
        int timesLoaded;

        // Only the finished key is checked; when it exists, the other two keys are read as they
        // are.
        if (database.HasKey (levelFinishedKey)) {
            levelFinished = database.GetBool (levelFinishedKey);
            chestOpened = database.GetBool (levelChestKey);
            timesLoaded = database.GetInt (levelTimesLoadedKey);
        } else {
            levelFinished = false;
            chestOpened = false;
            timesLoaded = 0;
            CreateEmptyTotem (levelFinishedKey, levelChestKey, levelTimesLoadedKey);
        }

        // Enabled stays false here; the caller sets it from progress.
        return Observable.Return (new Totem (levelIndex, levelFinished, chestOpened, timesLoaded));
    }

    public IObservable<Totem> SetTotem (int userId, Totem totem) {
        return Observable.CreateSafe<Totem> ((observer) => {
            string levelFinishedKey = CreateKey (totemFinishedKey, userId, totem.LevelIndex);
            string levelChestKey = CreateKey (chestOpenedKey, userId, totem.LevelIndex);
            string levelTimesLoadedKey = CreateKey (timesLoadedKey, userId, totem.LevelIndex);

            database.SetBool (levelFinishedKey, totem.Finished);
            database.SetBool (levelChestKey, totem.ChestOpened);
            database.SetInt (levelTimesLoadedKey, totem.TimesLoaded);
            // Save flushes the three values together after the writes.
            database.Save ();
            return Disposable.Empty;
        });
    }

    /// <summary>
    /// Joins the prefix, user id, _level_ and level index in that order.
    /// </summary>
    private string CreateKey (string baseKey, int userId, int levelIndex) {
        return $"{baseKey}{userId}_level_{levelIndex}";
    }

    private void CreateEmptyTotem (string keyFinished, string keyOpened, string keyTimesLoaded) {
        database.SetBool (keyFinished, false);
        database.SetBool (keyOpened, false);
        database.SetInt (keyTimesLoaded, 0);
        database.Save ();
    }
}
