/*
 * Further [Serializable] parts of PlayerData: the file log with its nested rate-game record, and
 * the latest reward details, all as text fields.
 */
using System;

[Serializable]
public class PlayerData_FileLogClass
{
    public string LastLoginDateTime;
    public string FileStatus;
    public string numOfPurchases;

    public PlayerData_RateGameClass RateGame = new PlayerData_RateGameClass();
}

[Serializable]
public class PlayerData_latestRewardDetailsClass
{
    public string Index;
    public string Reward;
    public string ItemName;
}

[Serializable]
public class PlayerData_RateGameClass
{
    public string Status;
    public string LastRequestDateTime;
    public string Counter;
}
