/// <summary>
/// Messages the plugin wrapper can show; BackTwice is the only value.
/// </summary>
public enum PluginMessage
{
    BackTwice
}
