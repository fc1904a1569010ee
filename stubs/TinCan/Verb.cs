// Small replacement for the TinCan xAPI library (not served by NuGet), written from the game's calls.

using System;
using Newtonsoft.Json.Linq;
using TinCan.Extensions;

namespace TinCan
{
    /// <summary>What the actor did: an IRI and its display text by language.</summary>
    public class Verb
    {
        public Uri id { get; set; }
        public LanguageMap display { get; set; }

        public JObject ToJObject()
        {
            // The IRI is written as the game gave it.
            return new JObject()
                .AddIfNotNull("id", id?.OriginalString)
                .AddIfNotNull("display", display?.ToJObject());
        }
    }
}
