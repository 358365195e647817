/*
 * Default bridge for platforms without native support: profile id 0, a console log for the
 * back-twice message, fixed or echoed strings, a no-op destroy and analytics off.
 * AndroidPluginWrapper overrides each method.
 */
using UnityEngine;

public class BasePluginWrapper : IPluginWrapper
{
  public virtual int GetCurrentProfileId()
  {
    return 0;
  }
  
  public virtual void ShowMessage(PluginMessage whichMessage)
  {
    switch (whichMessage)
    {
      case PluginMessage.BackTwice:
        Debug.Log("You need to press back twice!");
        break;
      default:
        break;
    }
  }

  public virtual string GetStringFromId(string id)
  {
    switch (id)
    {
      case "open_source":
        return "Open source licenses";
      default:
        // Unknown ids return text that contains the id rather than null.
        return $"Requested string id = {id}";
    }
  }

  public virtual void DestroyApplication()
  {

  }

  public virtual bool UseUnityAnalytics()
  {
    return false;
  }
}
