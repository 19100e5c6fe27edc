/*
 * Defines the player's saved state as a tree of [Serializable] classes with public fields, the
 * form that Unity's serializer and JsonUtility read and write. PlayerData is the root: it holds
 * account, progress, lives, diamond and time values, plus nested objects for extras, level
 * results, a temporary and a returned level record, game constants, rankings, a file log and the
 * latest reward. Every leaf value is a string, so code reading a count, score, flag or date must
 * parse it, and code writing one must format it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml.Serialization;

/// <summary>
/// Field initializers create every nested object, so a PlayerData built with new has no null child
/// and starts with empty lists.
/// </summary>
[Serializable]
public class PlayerData
{
  public string ID;
  public string UniqueID;
  
  public string GoogleID;

  public string CreationDateTime;

  public string Latest_UnlockedLevel;
  public string Latest_UnlockedChapter;

  public string Overall_Score;
  public string Overall_Stars;
  public string PlayerName;

  /// <summary>
  /// The lives count and its timestamps and switch are text like everything else; a count of 3 is
  /// stored as "3" and must be parsed before any arithmetic.
  /// </summary>
  public string RemainingLives;
  public string Latest_LostLife_DateTime;
  public string Lives_Recovery_StartDateTime;
  public string Lives_RecoverySwitch;

  public string Diamonds;

  public string ChapterLocking_Enabled;

  public string TotalPlayedTime;

  public string IsOnline;

  public string HelpTag;
  public string totalRecoveryTimeInSeconds;
  public string IsItGoogleFile;
  public string CountryCode;
  public string AccessToken;
  public string ReferenceID;

  public _ExtrasClass Extras = new _ExtrasClass();

  /// <summary>
  /// Level results are kept in a list inside a wrapper class, not directly on PlayerData.
  /// </summary>
  public PlayerData_LevelDetailsClass LevelDetails = new PlayerData_LevelDetailsClass();
  public PlayerData_TempLevelClass    TempLevel    = new PlayerData_TempLevelClass();
  public PlayerData_ReturnLevelClass  ReturnLevel  = new PlayerData_ReturnLevelClass();

  public _ConstantsClass Constants = new _ConstantsClass();

  public PlayerData_RankingsClass Rankings = new PlayerData_RankingsClass();
  
  public PlayerData_FileLogClass FileLog = new PlayerData_FileLogClass();
  public PlayerData_latestRewardDetailsClass latestRewardDetails = new PlayerData_latestRewardDetailsClass();
}

/// <summary>
/// One entry of LevelDetails.Level; score, stars, match time and first completion time are all
/// text.
/// </summary>
[Serializable]
public class PlayerData_LevelClass
{
  public string Score;
  public string Stars;
  public string MatchTime;
  public string FirstCompletion_DateTime;
}

[Serializable]
public class PlayerData_LevelDetailsClass
{
  public List<PlayerData_LevelClass> Level = new List<PlayerData_LevelClass>();
}

[Serializable]
public class _ExtrasClass
{
  public string TimeSlowers;
  public string PathShowers;
}

/// <summary>
/// Has the score, stars and completion fields of PlayerData_LevelClass plus an Index, also stored
/// as a string.
/// </summary>
[Serializable]
public class PlayerData_ReturnLevelClass
{
  public string Index;
  public string Stars;
  public string Score;
  public string FirstCompletion_DateTime;
}

/// <summary>
/// Carries a Status string next to score and stars, and has no completion time.
/// </summary>
[Serializable]
public class PlayerData_TempLevelClass
{
  public string Score;
  public string Stars;
  public string Status;
}

/// <summary>
/// Values grouped under PlayerData.Constants: life recovery, extras effect durations, chapter
/// unlock spans, power-up costs and counts for tiers A to D, diamond offers A to E and packages A
/// and B. Prices, durations and counts are all text.
/// </summary>
[Serializable]
public class _ConstantsClass
{
  public string MinutesToRecoverALife;

  public string Extras_TimeSlower_EffectDuration;
  public string Extras_PathShower_EffectDuration;

  public string Lives_CalculationReferenceValue;

  public string ChapterUnlock_CalculationReferenceValue;

  public string Chapter2UnlockTimeSpan;
  public string Chapter3UnlockTimeSpan;
  public string Chapter4UnlockTimeSpan;
  public string Chapter5UnlockTimeSpan;
  public string CastleUnlockTimeSpan;

  public string PowerUps_TimeSlowers_A_CostInDiamonds;
  public string PowerUps_TimeSlowers_B_CostInDiamonds;
  public string PowerUps_TimeSlowers_C_CostInDiamonds;
  public string PowerUps_TimeSlowers_D_CostInDiamonds;
  public string PowerUps_PathShowers_A_CostInDiamonds;
  public string PowerUps_PathShowers_B_CostInDiamonds;
  public string PowerUps_PathShowers_C_CostInDiamonds;
  public string PowerUps_PathShowers_D_CostInDiamonds;
  public string PowerUps_TimeSlowers_A_Count;
  public string PowerUps_TimeSlowers_B_Count;
  public string PowerUps_TimeSlowers_C_Count;
  public string PowerUps_TimeSlowers_D_Count;
  public string PowerUps_PathShowers_A_Count;
  public string PowerUps_PathShowers_B_Count;
  public string PowerUps_PathShowers_C_Count;
  public string PowerUps_PathShowers_D_Count;

  public string Diamonds_A_ID;
  public string Diamonds_A_PriceInUSD;
  public string Diamonds_A_Diamonds;
  public string Diamonds_B_ID;
  public string Diamonds_B_PriceInUSD;
  public string Diamonds_B_Diamonds;
  public string Diamonds_C_ID;
  public string Diamonds_C_PriceInUSD;
  public string Diamonds_C_Diamonds;
  public string Diamonds_D_ID;
  public string Diamonds_D_PriceInUSD;
  public string Diamonds_D_Diamonds;
  public string Diamonds_E_ID;
  public string Diamonds_E_PriceInUSD;
  public string Diamonds_E_Diamonds;

  public string Packages_A_ID;
  public string Packages_A_PriceInUSD;
  public string Packages_A_Diamonds;
  public string Packages_A_TimeSlowers;
  public string Packages_A_PathShowers;
  public string Packages_B_ID;
  public string Packages_B_PriceInUSD;
  public string Packages_B_Diamonds;
  public string Packages_B_TimeSlowers;
  public string Packages_B_PathShowers;

  public string rewardedVideoPacing;
  public string freeTimeSecs;
}
