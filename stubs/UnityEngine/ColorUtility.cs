// Stand-in for the Unity engine (UnityEngine): ColorUtility, only the members this game calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        private static readonly Dictionary<string, string> Named = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "red", "FF0000" }, { "cyan", "00FFFF" }, { "aqua", "00FFFF" }, { "blue", "0000FF" },
            { "darkblue", "0000A0" }, { "lightblue", "ADD8E6" }, { "purple", "800080" }, { "yellow", "FFFF00" },
            { "lime", "00FF00" }, { "fuchsia", "FF00FF" }, { "magenta", "FF00FF" }, { "white", "FFFFFF" },
            { "silver", "C0C0C0" }, { "grey", "808080" }, { "gray", "808080" }, { "black", "000000" },
            { "orange", "FFA500" }, { "brown", "A52A2A" }, { "maroon", "800000" }, { "green", "008000" },
            { "olive", "808000" }, { "navy", "000080" }, { "teal", "008080" },
        };

        /// <summary>
        /// Reads "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or a colour name such as "red". Alpha is 1
        /// when not given. Returns false, with the colour left at all zeros, on anything else.
        /// </summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 0f);
            if (string.IsNullOrEmpty(htmlString)) return false;

            string hex;
            if (htmlString[0] == '#')
            {
                hex = htmlString.Substring(1);
            }
            else if (!Named.TryGetValue(htmlString, out hex))
            {
                return false;
            }

            if (hex.Length == 3 || hex.Length == 4)
            {
                // Short form: each digit stands for the pair of it doubled (#F80 = #FF8800).
                var doubled = new char[hex.Length * 2];
                for (int i = 0; i < hex.Length; i++)
                {
                    doubled[2 * i] = hex[i];
                    doubled[2 * i + 1] = hex[i];
                }
                hex = new string(doubled);
            }
            if (hex.Length != 6 && hex.Length != 8) return false;

            var channels = new float[] { 0f, 0f, 0f, 1f };
            for (int i = 0; i < hex.Length / 2; i++)
            {
                int value;
                if (!int.TryParse(hex.Substring(2 * i, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
                {
                    return false;
                }
                channels[i] = value / 255f;
            }
            color = new Color(channels[0], channels[1], channels[2], channels[3]);
            return true;
        }
    }
}
