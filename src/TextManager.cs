/*
 * Loads a JSON text resource by name and turns it into plain .NET values: GetLocalizedData parses
 * the text with System.Text.Json, and ToObject walks the tree recursively, copying every value out
 * before the JsonDocument is disposed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// Reads JSON text resources into dictionaries: objects as Dictionary&lt;string, object&gt;, arrays
/// as List&lt;object&gt;, whole numbers as long, other numbers as double.
/// </summary>
public static class TextManager
{
    /// <summary>
    /// Returns null when the resource is missing.
    /// </summary>
    public static Dictionary<string, object> GetLocalizedData(string name)
    {
        TextAsset asset = Resources.Load<TextAsset>(name);
        if (asset == null)
        {
            return null;
        }

        // Malformed JSON makes Parse throw a JsonException rather than return null.
        using (JsonDocument doc = JsonDocument.Parse(asset.text))
        {
            // A root that is not an object fails this cast with InvalidCastException; a literal
            // null root gives null.
            return (Dictionary<string, object>)ToObject(doc.RootElement);
        }
    }

    static object ToObject(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                Dictionary<string, object> dict = new Dictionary<string, object>();
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    // A key repeated in one object keeps its last value.
                    dict[p.Name] = ToObject(p.Value);
                }
                return dict;
            case JsonValueKind.Array:
                List<object> list = new List<object>();
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(ToObject(item));
                }
                return list;
            case JsonValueKind.String:
                return e.GetString();
            case JsonValueKind.Number:
                long l;
                // For example, 42 comes back as long 42, while 1.5 or 12345678901234567890, which
                // is beyond long, come back as double.
                if (e.TryGetInt64(out l))
                {
                    return l;
                }
                return e.GetDouble();
            case JsonValueKind.True:
                return true;
            case JsonValueKind.False:
                return false;
            default:
                return null;
        }
    }
}
