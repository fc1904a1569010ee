// Small replacement for the TinCan xAPI library (not served by NuGet), written from the game's calls.

using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace TinCan
{
    /// <summary>Texts keyed by language tag, such as "en-US".</summary>
    public class LanguageMap
    {
        private readonly Dictionary<string, string> map = new Dictionary<string, string>();

        /// <summary>Adds a text. Like the library, a language already present or a null tag throws.</summary>
        public void Add(string lang, string text)
        {
            map.Add(lang, text);
        }

        public JObject ToJObject()
        {
            var obj = new JObject();
            foreach (var pair in map)
            {
                obj[pair.Key] = pair.Value;
            }
            return obj;
        }
    }
}
