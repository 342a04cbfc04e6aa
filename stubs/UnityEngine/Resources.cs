// Stand-in for UnityEngine's Resources, TextAsset and ScriptableObject: plain, for running the game's scripts without Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            // No Awake or OnEnable runs on the new instance here, unlike Unity's CreateInstance.
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Sprite[]> Sheets = new Dictionary<string, Sprite[]>();
        private static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        // [host API] an asset (a prefab: a GameObject root, taken out of the scene) under a Resources path.
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go)
                foreach (var g in go.Subtree()) { g.IsAsset = true; Player.Unregister(g); }
            Assets[path] = asset;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            if (Assets.TryGetValue(type.Name + ":" + path, out var cached) || Assets.TryGetValue(path, out cached))
                return type.IsInstanceOfType(cached) ? cached : null;
            Object asset = null;
            if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject) && File.Exists(FilePath(path, ".json")))
            {
                var so = ScriptableObject.CreateInstance(type);
                using (var doc = JsonDocument.Parse(File.ReadAllText(FilePath(path, ".json"))))
                    Populate(so, doc.RootElement);
                asset = so;
            }
            else if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                var file = new[] { ".txt", ".json" }.Select(e => FilePath(path, e)).FirstOrDefault(File.Exists);
                if (file != null) asset = new TextAsset { text = File.ReadAllText(file) };
            }
            else if (type == typeof(Sprite) && path.Contains('/'))
            {
                var slash = path.LastIndexOf('/');
                // A path such as sheet/name picks a sprite from the name list in sheet.txt; Unity
                // would load the asset at the full path.
                return LoadAll<Sprite>(path.Substring(0, slash)).FirstOrDefault(s => s.name == path.Substring(slash + 1));
            }
            if (asset == null) return null;
            asset.name = Path.GetFileName(path);
            return Assets[type.Name + ":" + path] = asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite))
            {
                if (!Sheets.TryGetValue(path, out var sheet))
                {
                    var file = FilePath(path, ".txt");
                    sheet = !File.Exists(file) ? new Sprite[0] : File.ReadAllLines(file).Select(l => l.Trim())
                        .Where(l => l.Length > 0).Select(l => new Sprite { name = l }).ToArray();
                    if (sheet.Length > 0) Sheets[path] = sheet;
                }
                return sheet.Cast<T>().ToArray();
            }
            // Other types yield at most the one asset at path, where Unity loads every matching
            // asset in that folder or file.
            var one = Load<T>(path);
            return one == null ? new T[0] : new[] { one };
        }

        /// <summary>
        /// Unloads nothing and is done at once, unlike Unity.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        private static string FilePath(string path, string extension) { return Path.Combine(Folder, path + extension); }

        #region Json to serialized fields

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!Cloner.Transient(f) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        private static void Populate(object target, JsonElement json)
        {
            foreach (var f in SerializedFields(target.GetType()))
                if (json.TryGetProperty(f.Name, out var value))
                    f.SetValue(target, FromJson(value, f.FieldType));
        }

        private static object FromJson(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : json.ToString();
            if (type.IsEnum) return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt64());
            if (type == typeof(bool)) return json.GetBoolean();
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(json.GetDouble(), type);
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = json.EnumerateArray().Select(e => FromJson(e, element)).ToList();
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (var item in items) list.Add(item);
                if (!type.IsArray) return list;
                var array = Array.CreateInstance(element, items.Count);
                list.CopyTo(array, 0);
                return array;
            }
            // A reference to a UnityEngine object stays null here, where Unity's deserialisation
            // would restore it.
            if (typeof(Object).IsAssignableFrom(type)) return null;
            var obj = Activator.CreateInstance(type, true);
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && json.TryGetProperty(f.Name, out var value))
                    f.SetValue(obj, FromJson(value, f.FieldType));
            return obj;
        }

        #endregion
    }
}
