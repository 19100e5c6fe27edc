// Stand-in for the Unity engine: an asset bundle loaded from a downloaded file, held until unloaded. A placeholder bundle
// file lists the scene paths it holds, one a line. Scenes the host marks as shipping in a bundle can be loaded only
// while a loaded bundle holds them.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal static readonly List<AssetBundle> Loaded = new List<AssetBundle>();
        internal static readonly HashSet<string> BundledScenes = new HashSet<string>();
        string[] scenePaths;

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            var bundle = new AssetBundle { name = Path.GetFileName(path) };
            bundle.scenePaths = Array.FindAll(File.ReadAllLines(path), l => l.EndsWith(".unity"));
            Loaded.Add(bundle);
            return bundle;
        }
        public string[] GetAllScenePaths() => (string[])scenePaths.Clone();
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; Loaded.Remove(this); }

        internal static bool Holds(string scene) =>
            !BundledScenes.Contains(scene) || Loaded.Exists(b => Array.Exists(b.scenePaths, p => Path.GetFileNameWithoutExtension(p) == scene));
        internal static void Reset() { Loaded.Clear(); BundledScenes.Clear(); }
    }
}
