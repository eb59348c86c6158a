// Stand-in for Unity's JsonUtility: handed to System.Text.Json. Like Unity's, it reads and writes
// public fields (not properties), by the object's runtime type, and ignores unknown members.
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>
    /// Serializes through System.Text.Json and keeps only public fields, so unlike Unity, private
    /// [SerializeField] fields are left out and public [NonSerialized] fields are still written.
    /// </summary>
    public static class JsonUtility
    {
        private static JsonSerializerOptions Options(bool indented) => new JsonSerializerOptions
        {
            IncludeFields = true,
            WriteIndented = indented,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        if (info.Kind != JsonTypeInfoKind.Object) return;
                        for (int i = info.Properties.Count - 1; i >= 0; i--)
                            if (!(info.Properties[i].AttributeProvider is FieldInfo)) info.Properties.RemoveAt(i);
                    }
                }
            }
        };

        private static readonly JsonSerializerOptions compact = Options(false);
        private static readonly JsonSerializerOptions pretty = Options(true);

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null) return string.Empty;
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : compact);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            return JsonSerializer.Deserialize<T>(json, compact);
        }
    }
}
