using System;
using System.Collections.Generic;
  
[Serializable]
internal class ServerFileLinkDetailsClass
{
  public string ID;
  public string IsItGoogleFile;
  public string AccessToken;
}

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
