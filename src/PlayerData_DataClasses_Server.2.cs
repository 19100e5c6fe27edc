using System;
using System.Collections.Generic;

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

[Serializable]
public class PlayerData_PlayerRankingClass
{
    public List<PlayerData_RankingUnitClass> Local = new List<PlayerData_RankingUnitClass>();
    public List<PlayerData_RankingUnitClass> Worldwide = new List<PlayerData_RankingUnitClass>();
}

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
