// Stands in for Unity's project assets: prefabs outside the scene, and the Resources folders the host fills.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    public static class Assets
    {
        static readonly List<KeyValuePair<string, Object>> registry = new List<KeyValuePair<string, Object>>();

        // A GameObject that is an asset: no lifecycle messages, unseen by Find; children parented under it are assets too.
        public static GameObject Prefab(string name) { return new GameObject(name, true); }

        // Registering is loading: a ScriptableObject's serialized nulls are filled as Unity's loader does, then Awake and OnEnable run.
        public static void Register(string resourcesPath, Object asset)
        {
            registry.Add(new KeyValuePair<string, Object>(resourcesPath, asset));
            if (asset is ScriptableObject)
            {
                Object.Normalize(asset);
                Engine.Wake(asset);
            }
        }

        // The asset at path, or (all) every asset at or under the folder path, of the given type.
        internal static IEnumerable<Object> All(string path, Type type, bool all)
        {
            path = path.TrimEnd('/');
            foreach (KeyValuePair<string, Object> p in registry)
                if ((string.Equals(p.Key, path, StringComparison.OrdinalIgnoreCase)
                     || all && (path == "" || p.Key.StartsWith(path + "/", StringComparison.OrdinalIgnoreCase)))
                    && p.Value && type.IsInstanceOfType(p.Value))
                    yield return p.Value;
        }

        internal static IEnumerable<Object> Registered() { foreach (KeyValuePair<string, Object> p in registry) yield return p.Value; }

        internal static void Clear()
        {
            foreach (KeyValuePair<string, Object> p in registry) p.Value.destroyed = true;
            registry.Clear();
        }
    }
}
