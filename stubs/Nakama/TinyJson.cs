// Stand-in for Nakama.TinyJson (the JSON writer bundled with the Nakama client); not Nakama's code.
// Serialization is done by Newtonsoft.Json (public fields and properties, compact output).
using Newtonsoft.Json;

namespace Nakama.TinyJson
{
    public static class JsonWriter
    {
        public static string ToJson(this object item) => JsonConvert.SerializeObject(item);
    }
}
