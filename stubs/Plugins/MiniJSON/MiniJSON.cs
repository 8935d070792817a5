// Stand-in for the MiniJSON plug-in class (global MiniJSON, jsonEncode / jsonDecode) behind
// MiniJsonExtensions: objects decode to Hashtable, arrays to ArrayList, numbers to double (invalid
// JSON to null); encoding takes dictionaries, lists, strings, numbers, bools, null, else ToString().
using System.Collections;
using System.Globalization;
using System.Text;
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
        var sb = new StringBuilder();
        Encode(json, sb);
        return sb.ToString();
    }

    static void Encode(object value, StringBuilder sb)
    {
        if (value == null)
            sb.Append("null");
        else if (value is string s)
            sb.Append(JsonSerializer.Serialize(s));
        else if (value is bool b)
            sb.Append(b ? "true" : "false");
        else if (value is IDictionary dict)
        {
            sb.Append('{');
            bool first = true;
            foreach (DictionaryEntry entry in dict)
            {
                if (!first)
                    sb.Append(',');
                first = false;
                Encode(entry.Key.ToString(), sb);
                sb.Append(':');
                Encode(entry.Value, sb);
            }
            sb.Append('}');
        }
        else if (value is IEnumerable list)
        {
            sb.Append('[');
            bool first = true;
            foreach (object item in list)
            {
                if (!first)
                    sb.Append(',');
                first = false;
                Encode(item, sb);
            }
            sb.Append(']');
        }
        else if ((value.GetType().IsPrimitive && !(value is char)) || value is decimal)
            sb.Append(System.Convert.ToString(value, CultureInfo.InvariantCulture));
        else
            Encode(value.ToString(), sb);
    }
}
