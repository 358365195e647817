/// <summary>
/// Platform plugin contract: profile id, messages, strings looked up by id, shutdown and the
/// analytics setting.
/// </summary>
public interface IPluginWrapper
{
    int GetCurrentProfileId();
    void ShowMessage(PluginMessage whichMessage);
    string GetStringFromId(string id);
    void DestroyApplication();
    bool UseUnityAnalytics();
}
