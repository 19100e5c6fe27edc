// PLACEHOLDER written by the lead so the build compiles; the downloads issue replaces this file.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class AssetBundleManager_Low_APIs
{
	public static Dictionary<string, AssetBundle> dictAssetBundleRefs = new Dictionary<string, AssetBundle>();
	public static bool _isDownloadRunning;
	public static string downloadtitle = "";
	public static float downloadProgress;
	public static float tempTotalProgress_float;
	public static bool waitingForRetry;
	public static IEnumerator downloadAssetBundle(List<string> titles, List<string> urls, List<int> versions) { yield break; }
	public static AssetBundle getAssetBundle(string url, int version) { return null; }
	public static void RetryDownloadCurrentBundle() { }
}
