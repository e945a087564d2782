// Stand-in for the MiniJson helper: decodes JSON text into Dictionary<string, object>, List<object>, string, double,
// bool and null, over System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public static class MiniJson
{
    /// <summary>
    /// The decoded value, or null when the text is not JSON.
    /// </summary>
    public static object JsonDecode(string json)
    {
        try
        {
            using (var document = JsonDocument.Parse(json))
            {
                return Decode(document.RootElement);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static object Decode(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                return element.EnumerateObject().ToDictionary(p => p.Name, p => Decode(p.Value));
            case JsonValueKind.Array:
                return element.EnumerateArray().Select(Decode).ToList();
            case JsonValueKind.String:
                return element.GetString();
            case JsonValueKind.Number:
                return element.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }
}
