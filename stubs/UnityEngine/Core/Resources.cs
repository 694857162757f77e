// Unity engine stand-in: Resources.Load. Prefabs are what the host registered; text assets are files
// under the shipped Resources folder; art is a blank placeholder named after the path.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, null); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            GameObject prefab;
            if (Engine.prefabs.TryGetValue(path, out prefab) && (systemTypeInstance == null || systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object)))
                return prefab;
            if (systemTypeInstance == null || systemTypeInstance == typeof(TextAsset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                if (Directory.Exists(dir))
                    foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                        return new TextAsset(Path.GetFileName(path), File.ReadAllText(file));
                if (systemTypeInstance == typeof(TextAsset)) return null;
            }
            Type type = systemTypeInstance ?? PlaceholderType(path);
            if (type == null || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract) return null;
            Object placeholder = type == typeof(Texture2D) ? new Texture2D(1, 1) : (Object)Activator.CreateInstance(type);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }

        // An untyped load of art guesses the asset's type from the folder it lies in.
        static Type PlaceholderType(string path)
        {
            string p = path.ToLowerInvariant();
            if (p.Contains("physicmaterial")) return typeof(PhysicMaterial);
            if (p.Contains("material")) return typeof(Material);
            if (p.Contains("texture") || p.Contains("image")) return typeof(Texture2D);
            if (p.Contains("sound") || p.Contains("audio") || p.Contains("music")) return typeof(AudioClip);
            return null;
        }
    }
}
