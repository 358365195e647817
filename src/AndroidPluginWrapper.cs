/*
 * Android implementation of the platform bridge. Every call creates a fresh Java bridge object,
 * invokes one method on it and disposes it, so no Java reference outlives a call. It also forwards
 * analytics events, sending the event first and then each info entry.
 */
using System;
using UnityEngine;

public class AndroidPluginWrapper : BasePluginWrapper, IAnalyticsProvider
{
  private const string BRIDGE_PATH = "com.sec.kidsplat.kidsbcg.PluginBridge";
  
  public override int GetCurrentProfileId()
  {
    var javaClass = new AndroidJavaObject(BRIDGE_PATH);
    int profileId = javaClass.Call<int>("getCurrentActiveProfileId");
    javaClass.Dispose();
    return profileId;
  }
  
  public override void ShowMessage(PluginMessage whichMessage)
  {
    var javaClass = new AndroidJavaObject(BRIDGE_PATH);
    javaClass.Call("showToast", (int) whichMessage);
    javaClass.Dispose();
  }
  
  public override string GetStringFromId(string id)
  {
    var javaClass = new AndroidJavaObject(BRIDGE_PATH);
    string localizedString = javaClass.Call<string>("getInternationalizedString", new object[]{id});
    javaClass.Dispose();
    return localizedString;
  }

  public override void DestroyApplication()
  {
    var javaClass = new AndroidJavaObject(BRIDGE_PATH);
    javaClass.Call("destroyActivity");
    javaClass.Dispose();
  }

  public override bool UseUnityAnalytics()
  {
    var javaClass = new AndroidJavaObject(BRIDGE_PATH);
    bool value = javaClass.Call<bool>("useUnityAnalytics");
    javaClass.Dispose();
    return value;
  }

  public void LogEvent(AnalyticsEvent analyticsEvent)
  {
    var javaClass = new AndroidJavaObject(BRIDGE_PATH);
    // Only Item2 of the event tuple, and of each info key below, is passed to Java.
    javaClass.Call("logEvent", analyticsEvent.Event.Item2);
    foreach (var item in analyticsEvent.Info)
    {
      // Each info value is cast to int. A failed cast or call is logged and skipped, so the
      // remaining entries and the dispose still run.
      try
      {
        javaClass.Call("logEventInfo", item.Key.Item2, (int)item.Value);
      }
      catch (Exception e)
      {
        Debug.LogError($"Failed to cast parameter {item.Value} to int");
        Debug.LogException(e);
      }
    }
    javaClass.Dispose();
  }
}
