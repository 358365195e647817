/// <summary>
/// Key-value storage contract with int, bool and generic entries, key checks, deletion and an
/// explicit Save call.
/// </summary>
public interface IDatabaseWrapper
{
    bool HasKey(string key);
    int GetInt(string key);
    void SetInt(string key, int value);
    bool GetBool(string key);
    void SetBool(string key, bool value);
    void Set<T>(string key, T value);
    T Get<T>(string key);
    void DeleteKey(string key);
    void Save();
}
