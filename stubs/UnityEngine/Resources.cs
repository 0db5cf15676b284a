// Stand-in for the Unity engine's Resources folder and TextAsset. Text assets are read from the output's Resources/
// folder (shipped from src/Resources): Resources/<path> with any extension. Art has no files here: a sprite, texture,
// audio clip, material or other asset asked for is a blank one named after the path's last part; a prefab is a
// placeholder object kept out of every scene (inactive, no scene root, as an asset is), and Instantiate makes an
// active copy of it in the scene. The same path gives the same asset each time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal TextAsset() { }

        public string text { get; internal set; } = "";
    }

    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> _loaded = new Dictionary<(string, Type), Object>();

        /// <summary>The asset at a path under Resources (no extension); null for a text asset with no file.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        private static Object Load(string path, Type type)
        {
            if (_loaded.TryGetValue((path, type), out var asset) && asset != null) return asset;
            asset = Create(path, type);
            if (asset != null) _loaded[(path, type)] = asset;
            return asset;
        }

        private static Object Create(string path, Type type)
        {
            var name = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                var file = FindFile(path);
                return file == null ? null : new TextAsset { name = name, text = File.ReadAllText(file) };
            }
            if (type == typeof(GameObject)) return Prefab(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type.IsInterface) return null;
                return Prefab(name).GetComponent(type);
            }
            if (type.IsAbstract || type == typeof(Object) || type.GetConstructor(System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                return null;
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }

        /// <summary>A prefab asset: a placeholder that is in no scene and inactive, so none of its scripts run.</summary>
        private static GameObject Prefab(string name)
        {
            var prefab = GameObject.CreatePlaceholder(name);
            prefab.SetActive(false);
            prefab.isAsset = true;
            GameObject.roots.Remove(prefab);
            return prefab;
        }

        /// <summary>Resources/&lt;path&gt; in the output folder, as named or with any extension.</summary>
        private static string FindFile(string path)
        {
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            if (File.Exists(full)) return full;
            return Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }
    }
}
