// Stand-in for LitJson.JsonReader (LitJson library): holds the JSON text that JsonMapper.ToObject reads, and the
// SkipNonMembers switch (true: JSON members that the target type lacks are skipped; false: they raise a JsonException).
// The text is parsed by Newtonsoft.Json.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public class JsonReader
    {
        private readonly string m_json;

        public JsonReader(string json)
        {
            m_json = json;
            SkipNonMembers = true;
        }

        public bool SkipNonMembers { get; set; }

        // The first JSON value of the text, or null when the text holds none (LitJson then maps to null).
        internal JToken ReadToken()
        {
            using (var reader = new JsonTextReader(new StringReader(m_json)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                while (reader.Read())
                {
                    if (reader.TokenType != JsonToken.Comment)
                    {
                        return JToken.ReadFrom(reader);
                    }
                }
                return null;
            }
        }
    }
}
