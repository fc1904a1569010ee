/*
 * Describes a JSON content record for Newtonsoft.Json to deserialize; each JsonProperty attribute
 * binds a field to the key named in it, so field names can differ from keys. A GameHubContent
 * holds a ticket with a token and expiry, a title, and an array of Settings. Each Settings holds
 * arrays of Text and Picture entries, a nested Settings and timestamps.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PrivaNex
{
    [Serializable]
    public class GameHubContent
    {
        [JsonProperty("ticket")]
        public Ticket Ticket;

        [JsonProperty("_id")]
        public string Id;

        [JsonProperty("title")]
        public string Title;

        [JsonProperty("settings")]
        public Settings[] Settings;

        /// <summary>
        /// The keys _id and id are distinct, so they map to two separate fields.
        /// </summary>
        [JsonProperty("id")]
        public string TemperaturesId;
    }

    [Serializable]
    public class Settings
    {
        [JsonProperty("texts")]
        public Text[] Texts;

        [JsonProperty("pictures")]
        public Picture[] Pictures;

        [JsonProperty("_id")]
        public string Id;

        /// <summary>
        /// The nested object under settings uses the same type, so the shape can recurse as deep as
        /// the data goes.
        /// </summary>
        [JsonProperty("settings")]
        public Settings settings;

        [JsonProperty("session")]
        public string Session;

        [JsonProperty("createdAt")]
        public DateTimeOffset CreatedAt;

        [JsonProperty("updatedAt")]
        public DateTimeOffset UpdatedAt;

        [JsonProperty("__v")]
        public long V;
    }

    [Serializable]
    public class Picture
    {
        [JsonProperty("interestPoint")]
        public long InterestPoint;

        [JsonProperty("infoPTitle")]
        public string InfoPTitle;

        [JsonProperty("infoPicture")]
        public string infoPicture;

        [JsonProperty("infoTSchType")]
        public long InfoTSchType;

        [JsonProperty("infoTLang")]
        public long InfoTLang;
    }

    [Serializable]
    public class Text
    {
        [JsonProperty("interestPoint")]
        public long InterestPoint;

        [JsonProperty("infoTTitle")]
        public string InfoTTitle;

        [JsonProperty("infoTText")]
        public string InfoTText;

        [JsonProperty("infoTSchType")]
        public long InfoTSchType;

        [JsonProperty("infoTLang")]
        public long InfoTLang;
    }

    [Serializable]
    public class Ticket
    {
        [JsonProperty("token")]
        public Guid Token;

        [JsonProperty("expiredAt")]
        public DateTimeOffset ExpiredAt;
    }


}
