// Small replacement for the TinCan xAPI library (not served by NuGet), written from the game's calls.

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TinCan.Extensions
{
    /// <summary>Helpers the statement types use to write their xAPI JSON.</summary>
    public static class JObjectExtensions
    {
        /// <summary>Sets the member unless the value is null (xAPI leaves unset members out); returns the object for chaining.</summary>
        public static JObject AddIfNotNull(this JObject obj, string name, JToken value)
        {
            if (value != null && value.Type != JTokenType.Null)
            {
                obj[name] = value;
            }
            return obj;
        }

        public static JObject AddIfNotNull(this JObject obj, string name, string value)
        {
            return value == null ? obj : obj.AddIfNotNull(name, new JValue(value));
        }

        public static JObject AddIfNotNull(this JObject obj, string name, bool? value)
        {
            return value.HasValue ? obj.AddIfNotNull(name, new JValue(value.Value)) : obj;
        }

        /// <summary>The object as JSON text, compact unless pretty is asked for.</summary>
        public static string ToJSONString(this JObject obj, bool pretty)
        {
            return obj.ToString(pretty ? Formatting.Indented : Formatting.None);
        }
    }
}
