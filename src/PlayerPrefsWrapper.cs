/*
 * Adapts Unity PlayerPrefs to the database interface, storing booleans as the ints 1 and 0 and
 * other objects as JsonUtility JSON strings.
 */
using UnityEngine;

public class PlayerPrefsWrapper : IDatabaseWrapper {
    public bool HasKey (string key) {
        return PlayerPrefs.HasKey (key);
    }

    public int GetInt (string key) {
        return PlayerPrefs.GetInt (key);
    }

    public void SetInt (string key, int value) {
        PlayerPrefs.SetInt (key, value);
    }

    public bool GetBool (string key) {
        // Only 1 reads as true; a missing key reads as 0 and thus as false.
        return GetInt (key) == 1;
    }

    public void SetBool (string key, bool value) {
        SetInt (key, value ? 1 : 0);
    }

    public void Set<T> (string key, T value) {
        string json = JsonUtility.ToJson (value);
        PlayerPrefs.SetString (key, json);
    }

    public T Get<T> (string key) {
        string savedJson = PlayerPrefs.GetString (key);
        return JsonUtility.FromJson<T> (savedJson);
    }

    public void DeleteKey (string key) {
        PlayerPrefs.DeleteKey (key);
    }

    public void Save () {
        // Writes pending changes to disk; the setters alone leave that to Unity.
        PlayerPrefs.Save ();
    }
}
