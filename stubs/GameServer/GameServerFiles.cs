// Stand-in for the game server's downloadable files: the asset bundles its server details name (assetBundles
// StartAssets / Assets) and the expansion file (expansionFileUrl), made on first request in <data folder>/Files as
// placeholders: a text file listing the scene paths the bundle holds ("Chapter N": its ten levels; a start bundle:
// World_Map and GameCanvas), padded to the bundle's Size.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
    static class GameServerFiles
    {
        internal static void Make(string dataFolder, JsonNode details, string name)
        {
            string path = Path.Combine(dataFolder, "Files", name), text;
            if (File.Exists(path)) return;
            JsonNode bundles = details?["assetBundles"];
            JsonNode entry = new[] { "StartAssets", "Assets" }.SelectMany(k => bundles?[k]?.AsArray() ?? new JsonArray())
                .FirstOrDefault(e => (string)e["FileName"] == name);
            if (entry != null)
            {
                Match chapter = Regex.Match((string)entry["Title"] ?? "", @"Chapter (\d+)");
                var scenes = chapter.Success ? Enumerable.Range(int.Parse(chapter.Groups[1].Value) * 10 - 9, 10).Select(k => "Level_" + k) : new[] { "World_Map", "GameCanvas" };
                text = string.Concat(scenes.Select(s => "Assets/Scenes/" + s + ".unity\n"));
                text = text.PadRight(int.TryParse((string)entry["Size"], out int size) ? size : 0, '#');
            }
            else if (((string)details?["expansionFileUrl"])?.EndsWith("/Files/" + name) == true) text = "main expansion file\n";
            else return;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }
    }
}
