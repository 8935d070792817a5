// Stand-in for the MiniJSON plug-in class (global MiniJSON, jsonEncode / jsonDecode) behind
// MiniJsonExtensions: objects decode to Hashtable, arrays to ArrayList, numbers to double (invalid
// JSON to null); encoding is System.Text.Json's.
using System.Collections;
using System.Text.Json;

public class MiniJSON
{
    public static object jsonDecode(string json)
    {
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
                return Decode(doc.RootElement);
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object Decode(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                var table = new Hashtable();
                foreach (JsonProperty p in e.EnumerateObject())
                    table[p.Name] = Decode(p.Value);
                return table;
            case JsonValueKind.Array:
                var list = new ArrayList();
                foreach (JsonElement item in e.EnumerateArray())
                    list.Add(Decode(item));
                return list;
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Number:
                return e.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }

    public static string jsonEncode(object json)
    {
        return JsonSerializer.Serialize(json);
    }
}
