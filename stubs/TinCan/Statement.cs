// Small replacement for the TinCan xAPI library (not served by NuGet), written from the game's calls.

using System;
using Newtonsoft.Json.Linq;
using TinCan.Extensions;

namespace TinCan
{
    /// <summary>An xAPI statement: actor, verb, target activity and an optional result.</summary>
    public class Statement
    {
        /// <summary>Null until set; RemoteLRS.SaveStatement gives a new one to a statement without.</summary>
        public Guid? id { get; set; }
        public Agent actor { get; set; }
        public Verb verb { get; set; }
        public Activity target { get; set; }
        public Result result { get; set; }

        public JObject ToJObject()
        {
            return new JObject()
                .AddIfNotNull("id", id?.ToString())
                .AddIfNotNull("actor", actor?.ToJObject())
                .AddIfNotNull("verb", verb?.ToJObject())
                .AddIfNotNull("object", target?.ToJObject())
                .AddIfNotNull("result", result?.ToJObject());
        }

        /// <summary>The statement as compact xAPI JSON.</summary>
        public string ToJSON()
        {
            return ToJSON(false);
        }

        public string ToJSON(bool pretty)
        {
            return ToJObject().ToJSONString(pretty);
        }
    }
}
