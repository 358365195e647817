/*
 * Checks what the platform bridge does. Off Android, texts and messages come from the base bridge,
 * and the current character is read from PlayerPrefs. On Android, analytics events and their infos
 * are written as bridge calls. Console captures everything written to standard output while an
 * action runs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PlatformTests
{
    // What the game logs (and the stand-in bridge logs of each call) while the action runs.
    private static string Console(Action action)
    {
        // The old writer is restored in finally, so an action that throws does not leave later
        // output going into this log.
        var before = System.Console.Out;
        var log = new StringWriter();
        System.Console.SetOut(log);
        try { action(); } finally { System.Console.SetOut(before); }
        return log.ToString();
    }

    private static InternationalizableText Label(Injector injector, string id)
    {
        return Host.Set(new GameObject(id).AddComponent<InternationalizableText>(), "resourceID", id, "Injector", injector);
    }

    [Fact]
    public void OffAndroidTheBaseBridgeGivesStringsTheMessageAndProfileZero()
    {
        Host.NewWorld("start");
        Injector injector = null;
        InternationalizableText licenses = null, other = null;
        StandIn.Build(() =>
        {
            injector = Host.Injector();
            licenses = Label(injector, "open_source");
            other = Label(injector, "exit");
        });
        // "open_source" has its own text, while other ids fall back to "Requested string id = "
        // followed by the id.
        Assert.Equal("Open source licenses", licenses.text);
        Assert.Equal("Requested string id = exit", other.text);

        Assert.Contains("You need to press back twice!", Console(() => injector.ShowMessage.Run(PluginMessage.BackTwice)));

        // LoadCharacter must read this key, so loaded changes from its initial CROCRO to LISA only
        // if the key matches.
        PlayerPrefs.SetInt("game_state_0_current_character", (int)CharacterType.LISA);
        var loaded = CharacterType.CROCRO;
        injector.LoadCharacter.Run(character => loaded = character);
        Assert.Equal(CharacterType.LISA, loaded);
        Assert.Empty(StandIn.Exceptions);
    }

    [Fact]
    public void OnAndroidEventsAndTheirInfosGoToTheBridge()
    {
        Host.NewWorld("start");
        // The platform is switched before the injector is built. The log must then hold one
        // logEvent call, one logEventInfo call per added info with the character as its integer
        // value, and no "Analytics " line.
        Application.StandInPlatform = RuntimePlatform.Android;
        Injector injector = null;
        StandIn.Build(() => injector = Host.Injector());
        var log = Console(() => injector.LogEvent.Run(new AnalyticsEvent.Builder(AnalyticsEvent.LevelWonEvent)
            .AddInfo(AnalyticsEvent.LevelInfo, 7).AddInfo(AnalyticsEvent.CharacterInfo, CharacterType.BOBBY).Build()));
        const string bridge = "com.sec.kidsplat.kidsbcg.PluginBridge.";
        Assert.Contains(bridge + "logEvent(10)", log);
        Assert.Contains(bridge + "logEventInfo(3, 7)", log);
        Assert.Contains(bridge + "logEventInfo(21, " + (int)CharacterType.BOBBY + ")", log);
        Assert.DoesNotContain("Analytics ", log);
    }
}
