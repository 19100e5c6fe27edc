/*
 * Holds the [Serializable] shapes for data exchanged with the server and the store: a file link, a
 * purchase receipt with its nested payload and purchase record, server settings, rankings and
 * asset bundle lists. The first five classes are internal. PlayerData_RankingsClass has to be
 * public because the public PlayerData has a public field of that type. Values are text except
 * purchaseState, the single int, and the lists and nested objects, which field initializers create
 * so that a new instance holds no nulls.
 */
using System;
using System.Collections.Generic;
  
[Serializable]
internal class ServerFileLinkDetailsClass
{
  public string ID;
  public string IsItGoogleFile;
  public string AccessToken;
}

/// <summary>
/// Store, TransactionID and Payload follow the Unity IAP receipt layout, where Payload is itself a
/// string; PayloadClass and jsonClass match the json and signature pair and the purchase record
/// fields of a Google Play purchase.
/// </summary>
[Serializable]
internal class ReceiptClass
{
  public string Store;
  public string TransactionID;
  public string Payload;
}

[Serializable]
internal class PayloadClass
{
  public string json;
  public string signature;
}

[Serializable]
internal class jsonClass
{
  public string orderId;
  public string packageName;
  public string productId;
  public string purchaseTime;
  public int purchaseState;
  public string developerPayload;
  public string purchaseToken;
}

/// <summary>
/// Mixes flat text settings with nested asset bundle and ad network settings; developers is a list
/// of plain strings.
/// </summary>
[Serializable]
internal class serverDetailsClass
{
  public string HelpTag;
  public string serverStatus;
  public string serverMessage;
  public string serverDateTime;
  public string gameActiveVersion;
  public string expansionFileUrl;
  public string websiteUrl;
  public string termsUrl;
  public string share_AndroidUrl;
  public string downloadExpansionFileFromGoogle;
  public string expansionFileMd5Checksum;
  public string debugMode;
  public string interveningAds;
  public string latestBundleVersionCode;
  public PlayerData_assetBundlesClass assetBundles = new PlayerData_assetBundlesClass();
  public List<string> developers = new List<string>();
  public PlayerData_ironSourceClass ironSource = new PlayerData_ironSourceClass();
  public PlayerData_appodealClass appodeal = new PlayerData_appodealClass();
}


[Serializable]
public class PlayerData_RankingsClass
{

    public List<PlayerData_RankingUnitClass> Local = new List<PlayerData_RankingUnitClass>();
    public List<PlayerData_RankingUnitClass> Worldwide = new List<PlayerData_RankingUnitClass>();
    public PlayerData_PlayerRankingClass Player = new PlayerData_PlayerRankingClass();

}

[Serializable]
public class PlayerData_RankingUnitClass
{
    public string Rank;
    public string PlayerName;
    public string Overall_Score;
    public string Overall_Stars;
    public string CountryCode;

}

/// <summary>
/// Has the same two lists as PlayerData_RankingsClass and is the type of its Player field.
/// </summary>
[Serializable]
public class PlayerData_PlayerRankingClass
{
    public List<PlayerData_RankingUnitClass> Local = new List<PlayerData_RankingUnitClass>();
    public List<PlayerData_RankingUnitClass> Worldwide = new List<PlayerData_RankingUnitClass>();
}

/// <summary>
/// StartAssets and Assets share one entry type, whose Version and Size are text.
/// </summary>
[Serializable]
public class PlayerData_assetBundlesClass
{
    public string Url;
    public List<PlayerData_assetBundles_AssetsClass> StartAssets = new List<PlayerData_assetBundles_AssetsClass>();
    public List<PlayerData_assetBundles_AssetsClass> Assets = new List<PlayerData_assetBundles_AssetsClass>();

}

[Serializable]
public class PlayerData_ironSourceClass
{
    public List<string> adUnits = new List<string>();
    public string appKey;
}

[Serializable]
public class PlayerData_appodealClass
{
    public string appKey;
}

[Serializable]
public class PlayerData_assetBundles_AssetsClass
{
    public string FileName;
    public string Title;
    public string Version;
    public string Size;
}
