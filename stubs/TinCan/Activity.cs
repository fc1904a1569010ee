// Small replacement for the TinCan xAPI library (not served by NuGet), written from the game's calls.

using Newtonsoft.Json.Linq;
using TinCan.Extensions;

namespace TinCan
{
    /// <summary>The thing acted on; the game always makes it the statement's target.</summary>
    public class Activity
    {
        public string id { get; set; }
        public ActivityDefinition definition { get; set; }

        public JObject ToJObject()
        {
            return new JObject { ["objectType"] = "Activity" }
                .AddIfNotNull("id", id)
                .AddIfNotNull("definition", definition?.ToJObject());
        }
    }
}
