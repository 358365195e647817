/*
 * UI Text that, on each enable, replaces its text with the localized string the plugin returns for
 * resourceID, unless that id is null or empty.
 */
using UnityEngine.UI;

public class InternationalizableText : Text {
    public string resourceID;
    public Injector Injector;

    protected override void OnEnable () {
        base.OnEnable ();

        if (resourceID != null && !resourceID.Equals (string.Empty)) {

            text = Injector.PluginWrapper.GetStringFromId (resourceID);
        }
    }
}
