// Stand-in for MiniJson of the NewCore library (plain JSON for dictionaries and lists), written on
// System.Text.Json: Serialize writes objects, dictionaries, lists, strings, numbers and booleans; Deserialize
// reads objects as Dictionary<string, object>, arrays as List<object>, whole numbers as long, other numbers as
// double; null or broken text reads as null. No real service behind it.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace NewCore
{
    public static class MiniJson
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj, Options);
        }

        public static object Deserialize(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            try
            {
                using (var doc = JsonDocument.Parse(json))
                {
                    return ToPlain(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object ToPlain(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    return e.EnumerateObject().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JsonValueKind.Array:
                    return e.EnumerateArray().Select(ToPlain).ToList();
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
