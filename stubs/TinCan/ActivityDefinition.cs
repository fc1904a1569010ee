// Small replacement for the TinCan xAPI library (not served by NuGet), written from the game's calls.

using Newtonsoft.Json.Linq;
using TinCan.Extensions;

namespace TinCan
{
    /// <summary>Describes an activity; the game sets only its name.</summary>
    public class ActivityDefinition
    {
        public LanguageMap name { get; set; }

        public JObject ToJObject()
        {
            return new JObject().AddIfNotNull("name", name?.ToJObject());
        }
    }
}
