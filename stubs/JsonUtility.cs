// Stand-in for the Unity engine (UnityEngine.JsonUtility) over System.Text.Json: public fields only,
// not properties, like Unity's; objects are made without calling a constructor that takes arguments.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions compact = Options(false);
        private static readonly JsonSerializerOptions pretty = Options(true);

        private static JsonSerializerOptions Options(bool indented)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(FieldsOnly);
            // Private [SerializeField] fields are left out here, unlike Unity, which writes them.
            return new JsonSerializerOptions { IncludeFields = true, WriteIndented = indented, IndentSize = 4, TypeInfoResolver = resolver };
        }

        private static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            foreach (var property in info.Properties.Where(p => !(p.AttributeProvider is FieldInfo)).ToList())
                info.Properties.Remove(property);
            var type = info.Type;
            var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (!type.IsValueType)
                info.CreateObject = constructor != null ? () => constructor.Invoke(null) : () => RuntimeHelpers.GetUninitializedObject(type);
        }

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : compact);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, compact);
        }
    }
}
