/*
 * Fetches asset bundles into the device's cache (as LoadFromCacheOrDownload does) and keeps each loaded bundle
 * in dictAssetBundleRefs under url + version. The progress fields are polled by the Preparation loading
 * screen and the floating downloader. A failed file waits with waitingForRetry set until RetryDownloadCurrentBundle.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public static class AssetBundleManager_Low_APIs
{
	public static Dictionary<string, AssetBundle> dictAssetBundleRefs = new Dictionary<string, AssetBundle>();
	public static bool _isDownloadRunning;
	public static string downloadtitle = "";
	public static float downloadProgress;
	public static float tempTotalProgress_float;
	public static bool waitingForRetry;
	static bool retryCurrentBundle;

	// The cache names a bundle by the url's file name and its version.
	static string CachePath(string url, int version)
	{
		return Path.Combine(Application.temporaryCachePath, "AssetBundles", Path.GetFileName(url) + "." + version);
	}

	// The bundle loaded before, or the one in the cache; null when it was never downloaded.
	public static AssetBundle getAssetBundle(string url, int version)
	{
		string keyName = url + version;
		AssetBundle bundle;
		if (dictAssetBundleRefs.TryGetValue(keyName, out bundle))
			return bundle;

		if (!File.Exists(CachePath(url, version)))
			return null;

		bundle = AssetBundle.LoadFromFile(CachePath(url, version));
		if (bundle != null)
			dictAssetBundleRefs.Add(keyName, bundle);
		return bundle;
	}

	public static IEnumerator downloadAssetBundle(List<string> titles, List<string> urls, List<int> versions)
	{
		_isDownloadRunning = true;
		tempTotalProgress_float = 0;

		for (int i = 0; i < urls.Count; i++)
		{
			downloadtitle = titles[i];
			downloadProgress = 0;
			string path = CachePath(urls[i], versions[i]);

			while (getAssetBundle(urls[i], versions[i]) == null)
			{
				using (UnityWebRequest _link = new UnityWebRequest(urls[i], "GET"))
				{
					_link.downloadHandler = new DownloadHandlerFile(path + ".part");
					UnityWebRequestAsyncOperation _operation = _link.SendWebRequest();
					while (!_operation.isDone)
					{
						downloadProgress = _link.downloadProgress;
						tempTotalProgress_float = i + downloadProgress;
						yield return null;
					}

					if (string.IsNullOrEmpty(_link.error))
					{
						File.Move(path + ".part", path, true);
						continue;
					}
					Game_Manager.Instance.DebugLog("AssetBundleManager : \n" + urls[i] + " download error : " + _link.error);
				}

				// Wait for the player's retry
				waitingForRetry = true;
				retryCurrentBundle = false;
				while (!retryCurrentBundle)
					yield return null;
				waitingForRetry = false;
			}

			downloadProgress = 1;
			tempTotalProgress_float = i + 1;
		}

		_isDownloadRunning = false;
	}

	public static void RetryDownloadCurrentBundle()
	{
		retryCurrentBundle = true;
		waitingForRetry = false;
	}
}
