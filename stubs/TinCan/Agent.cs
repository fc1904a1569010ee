// Small replacement for the TinCan xAPI library (not served by NuGet), written from the game's calls.

using Newtonsoft.Json.Linq;
using TinCan.Extensions;

namespace TinCan
{
    /// <summary>The actor of a statement: a person known by a mailto address and a name.</summary>
    public class Agent
    {
        public string mbox { get; set; }
        public string name { get; set; }

        public JObject ToJObject()
        {
            return new JObject { ["objectType"] = "Agent" }
                .AddIfNotNull("mbox", mbox)
                .AddIfNotNull("name", name);
        }
    }
}
