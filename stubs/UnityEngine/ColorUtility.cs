// Stand-in for the Unity engine (UnityEngine): ColorUtility, only the members this game calls.
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        /// <summary>Reads "#RRGGBB" or "#RRGGBBAA" (alpha 1 when not given); false on anything else.</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 0f);
            if (string.IsNullOrEmpty(htmlString) || htmlString[0] != '#' || (htmlString.Length != 7 && htmlString.Length != 9)) return false;
            var channels = new float[] { 0f, 0f, 0f, 1f };
            for (int i = 0; i < htmlString.Length / 2; i++)
            {
                int value;
                if (!int.TryParse(htmlString.Substring(1 + 2 * i, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value)) return false;
                channels[i] = value / 255f;
            }
            color = new Color(channels[0], channels[1], channels[2], channels[3]);
            return true;
        }
    }
}
