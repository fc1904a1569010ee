// Small replacement for the TinCan xAPI library (not served by NuGet), written from the game's calls.

using Newtonsoft.Json.Linq;
using TinCan.Extensions;

namespace TinCan
{
    /// <summary>The outcome of a statement; unset members are left out of the JSON.</summary>
    public class Result
    {
        public bool? completion { get; set; }
        public bool? success { get; set; }

        public JObject ToJObject()
        {
            return new JObject()
                .AddIfNotNull("completion", completion)
                .AddIfNotNull("success", success);
        }
    }
}
