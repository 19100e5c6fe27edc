// Stand-in for the Unity engine: an asset bundle loaded from a downloaded file, held until unloaded.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public string path { get; private set; }
        public static AssetBundle LoadFromFile(string path) => System.IO.File.Exists(path) ? new AssetBundle { path = path, name = System.IO.Path.GetFileName(path) } : null;
        // A placeholder bundle file lists the scene paths it holds, one a line.
        public string[] GetAllScenePaths() => System.Array.FindAll(System.IO.File.ReadAllLines(path), l => l.EndsWith(".unity"));
        public void Unload(bool unloadAllLoadedObjects) => destroyed = true;
    }
}
