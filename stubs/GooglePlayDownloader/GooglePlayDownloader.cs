// Stand-in for the Google Play expansion-file (OBB) downloader plugin: on this machine the game is not an Android
// app, so the expansion files live in a folder of the data folder, and FetchOBB downloads the main one from the
// server details' expansionFileUrl (where the store would fetch it from).
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public static class GooglePlayDownloader
{
    public static bool RunningOnAndroid() => Application.platform == RuntimePlatform.Android;
    public static string GetExpansionFilePath() => Path.Combine(Application.persistentDataPath, "obb");
    static string Obb(string kind, string expansionFilePath)
    {
        string path = Path.Combine(expansionFilePath ?? GetExpansionFilePath(), kind + ".1." + Application.identifier + ".obb");
        return File.Exists(path) ? path : null;
    }
    public static string GetMainOBBPath(string expansionFilePath) => Obb("main", expansionFilePath);
    public static string GetPatchOBBPath(string expansionFilePath) => Obb("patch", expansionFilePath);
    public static string GetMainOBBPath_V2(string expansionFilePath) => Path.Combine(expansionFilePath ?? GetExpansionFilePath(), "main.1." + Application.identifier + ".obb");
    public static void FetchOBB()
    {
        string path = GetMainOBBPath_V2(null);
        using var request = new UnityWebRequest(Data_Vault.ServerDetails.expansionFileUrl, "GET") { downloadHandler = new DownloadHandlerFile(path + ".part") };
        request.SendWebRequest();
        if (string.IsNullOrEmpty(request.error)) File.Move(path + ".part", path, true);
        else Debug.Log("FetchOBB: " + request.error);
    }
}
