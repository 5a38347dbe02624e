/*
 * Picks the culture for the generated resource strings from the current culture's two-letter
 * language code.
 */
using System.Collections.Generic;
using System.Globalization;

namespace ObsaDex.Uploader.Configurator
{
    public class CultureSelector
    {
        private static readonly CultureSelector _instance = new CultureSelector();

        /// <summary>
        /// Only German is mapped; for any other language Resources.Culture stays unset and resource
        /// lookups fall back to the current UI culture.
        /// </summary>
        private static readonly Dictionary<string, string> _culture = new Dictionary<string, string>
        {
            {"de", "de-DE"} // german/germany
        };

        public static CultureSelector GetInstance()
        {
            return _instance;
        }

        public void Apply()
        {
            // For example, a current culture of de-AT gives "de", which maps to de-DE.
            var code = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            if (!_culture.ContainsKey(code))
                return;
            var locale = _culture[code];
            if (!string.IsNullOrWhiteSpace(locale))
                Properties.Resources.Culture = new CultureInfo(locale);
        }
    }
}
