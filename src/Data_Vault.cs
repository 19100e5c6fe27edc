/*
 * Holds the game's shared state as static string properties of Data_Vault, plus instance classes
 * for per-level records, constants, server settings, rankings, a file log and reward details,
 * which Data_Vault exposes through static fields. Other code reads and writes these members
 * directly, so all callers share the same objects for the life of the process. Every property
 * setter in the file ignores a null assignment and keeps the previous value. GetConnectionURL
 * chooses a server address from the flags in Constants. PrepareList fills the per-level list using
 * the level count reported by Game_Manager.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The attribute is present, but every member of Data_Vault is static, so an instance of it carries
/// no state. All the data lives in the static fields and is reached as Data_Vault.Name.
/// </summary>
[System.Serializable]
public class Data_Vault
{
    #region"Variables"
    /// <summary>
    /// These private static backing stores start as null and stay null until their property
    /// receives a non-null value, so a getter read before any assignment returns null.
    /// </summary>
    private static string _ID;
    private static string _UniqueID;
    private static string _GoogleID;
    private static string _CreationDateTime;
    private static string _Latest_UnlockedLevel;
    private static string _Latest_UnlockedChapter;
    private static string _Overall_Score;
    private static string _Overall_Stars;
    private static string _PlayerName;
    private static string _RemainingLives;
    private static string _Latest_LostLife_DateTime;
    private static string _Lives_Recovery_StartDateTime;
    private static string _Lives_RecoverySwitch;
    private static string _Diamonds;
    private static string _ChapterLocking_Enabled;
    private static string _TotalPlayedTime;
    private static string _IsOnline;
    /// <summary>
    /// This is the only backing field in Data_Vault with an initial value. Reading
    /// totalRecoveryTimeInSeconds before any assignment therefore yields "0", which parses as zero,
    /// where the other properties would return null.
    /// </summary>
    private static string _totalRecoveryTimeInSeconds = "0";


    /// <summary>
    /// The static initializers create these objects once, before the type is first used, so none of
    /// these fields is null at start. LevelDetails.Level is still empty at that point and is filled
    /// only by PrepareList.
    /// </summary>
    public static DataVault_LevelDetailsClass LevelDetails = new DataVault_LevelDetailsClass();
    public static ExtrasClass Extras = new ExtrasClass();
    public static DataVault_TempLevelClass TempLevel = new DataVault_TempLevelClass();
    public static DataVault_ReturnLevelClass ReturnLevel = new DataVault_ReturnLevelClass();
    /// <summary>
    /// GetConnectionURL reads productionMode, ServerURL and developmentURL from this one instance
    /// at each call, so an edit made here changes the address that the next call returns.
    /// </summary>
    public static ConstantsClass Constants = new ConstantsClass();
    /// <summary>
    /// A single shared instance. Its nested objects and its developers list are created along with
    /// it, so callers can add entries straight away without first creating them.
    /// </summary>
    public static ServerDetailsClass ServerDetails = new ServerDetailsClass();
    public static DataVault_RankingsClass Rankings = new DataVault_RankingsClass();
    public static FileLogClass FileLog = new FileLogClass();
    /// <summary>
    /// latestRewardDetails and tempRewardDetails are two independent instances of the same type.
    /// Writing to one leaves the other unchanged unless some code copies the values across.
    /// </summary>
    public static latestRewardDetailsClass latestRewardDetails = new latestRewardDetailsClass();
    public static latestRewardDetailsClass tempRewardDetails = new latestRewardDetailsClass();
    /// <summary>
    /// HelpTag is a plain public field without the null guard used by the properties, so assigning
    /// null here does clear it.
    /// </summary>
    public static string HelpTag;
    private static string _IsItGoogleFile;
    private static string _FirebaseToken;
    private static string _FirebaseDynamicLink;
    private static string _CountryCode;
    private static string _AccessToken;
    private static string _ReferenceID;

    #endregion"Variables"
    #region"Properties"
    public static string ID
    {
        get { return _ID; }
        set
        {
            // Guard used by every setter in the file. For example, after ID = "42", the assignment
            // ID = null leaves ID as "42". To blank the value, assign string.Empty instead.
            if (value != null)
            {
                _ID = value;
            }
        }
    }

    public static string UniqueID
    {
        get { return _UniqueID; }
        set
        {
            if (value != null)
            {
                _UniqueID = value;
            }
        }
    }

    public static string GoogleID
    {
        get { return _GoogleID; }
        set
        {
            if (value != null)
            {
                _GoogleID = value;
            }
        }
    }


    /// <summary>
    /// Date and time values are kept as raw text and no format is enforced here, so the reader must
    /// parse whatever format the writer used.
    /// </summary>
    public static string CreationDateTime
    {
        get { return _CreationDateTime; }
        set
        {
            if (value != null)
            {
                _CreationDateTime = value;
            }
        }
    }

    /// <summary>
    /// Progress values are held as strings. A numeric comparison needs a parse first, because an
    /// ordinal string comparison puts "10" before "9".
    /// </summary>
    public static string Latest_UnlockedLevel
    {
        get { return _Latest_UnlockedLevel; }
        set
        {
            if (value != null)
            {
                _Latest_UnlockedLevel = value;
            }
        }
    }

    public static string Latest_UnlockedChapter
    {
        get { return _Latest_UnlockedChapter; }
        set
        {
            if (value != null)
            {
                _Latest_UnlockedChapter = value;
            }
        }
    }

    public static string Overall_Score
    {
        get { return _Overall_Score; }
        set
        {
            if (value != null)
            {
                _Overall_Score = value;
            }
        }
    }

    public static string Overall_Stars
    {
        get { return _Overall_Stars; }
        set
        {
            if (value != null)
            {
                _Overall_Stars = value;
            }
        }
    }

    public static string PlayerName
    {
        get { return _PlayerName; }
        set
        {
            if (value != null)
            {
                _PlayerName = value;
            }
        }
    }

    /// <summary>
    /// Counts such as RemainingLives and Diamonds are strings. Changing one means parsing it,
    /// adjusting the number and assigning the new text. The setter checks neither range nor format,
    /// so "-1" or "abc" is stored exactly as given.
    /// </summary>
    public static string RemainingLives
    {
        get { return _RemainingLives; }
        set
        {
            if (value != null)
            {
                _RemainingLives = value;
            }
        }
    }

    public static string Latest_LostLife_DateTime
    {
        get { return _Latest_LostLife_DateTime; }
        set
        {
            if (value != null)
            {
                _Latest_LostLife_DateTime = value;
            }
        }
    }

    public static string Lives_Recovery_StartDateTime
    {
        get { return _Lives_Recovery_StartDateTime; }
        set
        {
            if (value != null)
            {
                _Lives_Recovery_StartDateTime = value;
            }
        }
    }

    /// <summary>
    /// This flag is free text. The setter accepts any non-null string, so the values that mean on
    /// and off must match between whichever code writes the flag and whichever reads it.
    /// </summary>
    public static string Lives_RecoverySwitch
    {
        get { return _Lives_RecoverySwitch; }
        set
        {
            if (value != null)
            {
                _Lives_RecoverySwitch = value;
            }
        }
    }

    public static string Diamonds
    {
        get { return _Diamonds; }
        set
        {
            if (value != null)
            {
                _Diamonds = value;
            }
        }
    }

    public static string ChapterLocking_Enabled
    {
        get { return _ChapterLocking_Enabled; }
        set
        {
            if (value != null)
            {
                _ChapterLocking_Enabled = value;
            }
        }
    }

    public static string TotalPlayedTime
    {
        get { return _TotalPlayedTime; }
        set
        {
            if (value != null)
            {
                _TotalPlayedTime = value;
            }
        }
    }

    public static string IsOnline
    {
        get { return _IsOnline; }
        set
        {
            if (value != null)
            {
                _IsOnline = value;
            }
        }
    }

    public static string totalRecoveryTimeInSeconds
    {
        get { return _totalRecoveryTimeInSeconds; }
        set
        {
            if (value != null)
            {
                _totalRecoveryTimeInSeconds = value;
            }
        }
    }

    public static string IsItGoogleFile
    {
        get { return _IsItGoogleFile; }
        set
        {
            if (value != null)
            {
                _IsItGoogleFile = value;
            }
        }
    }

    public static string FirebaseToken
    {
        get { return _FirebaseToken; }
        set
        {
            if (value != null)
            {
                _FirebaseToken = value;
            }
        }
    }

    public static string FirebaseDynamicLink
    {
        get { return _FirebaseDynamicLink; }
        set
        {
            if (value != null)
            {
                _FirebaseDynamicLink = value;
            }
        }
    }

    public static string CountryCode
    {
        get { return _CountryCode; }
        set
        {
            if (value != null)
            {
                _CountryCode = value;
            }
        }
    }

    /// <summary>
    /// Like every value in Data_Vault, the token is held only in this static field. Nothing in this
    /// class writes it anywhere else.
    /// </summary>
    public static string AccessToken
    {
        get { return _AccessToken; }
        set
        {
            if (value != null)
            {
                _AccessToken = value;
            }
        }
    }
    public static string ReferenceID
    {
        get { return _ReferenceID; }
        set
        {
            if (value != null)
            {
                _ReferenceID = value;
            }
        }
    }

    /// <summary>
    /// Returns Constants.ServerURL when productionMode is true and Constants.developmentURL when it
    /// is false. With the defaults (productionMode true and ServerURL empty), the result is
    /// string.Empty until ServerURL is assigned.
    /// </summary>
    public static string GetConnectionURL()
    {
        // This starting value is overwritten on both branches, so it never reaches the return by
        // itself.
        string url = string.Empty;
        // The flag is read at call time, so flipping Constants.productionMode takes effect on the
        // next call.
        if (Constants.productionMode)
        {
            url = Constants.ServerURL;
        }
        else
        {
            url = Constants.developmentURL;
        }
        // The result can be null if the chosen URL field was set to null, because those public
        // fields have no null guard.
        return url;
    }
    #endregion"Properties"
}

#region"Classes"
/// <summary>
/// Per-level records. An entry carries no level number of its own, so a level is identified only by
/// its position in the Level list.
/// </summary>
[System.Serializable]
public class DataVault_LevelDetailsClass
{

    /// <summary>
    /// The list starts empty, so reading Level[i] before PrepareList has run throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public List<DataVault_LevelClass> Level = new List<DataVault_LevelClass>();

    /// <summary>
    /// Appends one empty DataVault_LevelClass for each level that
    /// Game_Manager.Instance.TotalLevels() reports, without clearing the list first. With 12
    /// levels, one call gives 12 entries and a second call gives 24. If Game_Manager.Instance is
    /// null, the first loop test throws NullReferenceException.
    /// </summary>
    public void PrepareList()
    {
        // TotalLevels() is called again at every loop check, so the bound is re-read on each pass
        // rather than fixed at the start.
        for (int i = 0; i < Game_Manager.Instance.TotalLevels(); i++)
        {
            // The new entries go to the shared static Data_Vault.LevelDetails rather than to this
            // instance. Calling PrepareList on any other DataVault_LevelDetailsClass object fills
            // the static list and leaves that object's own list empty.
            Data_Vault.LevelDetails.Level.Add(new DataVault_LevelClass());
        }
    }
}

/// <summary>
/// One level's stored result. All four values are text and start null, so a newly added entry
/// reports null for each of them until written.
/// </summary>
[System.Serializable]
public class DataVault_LevelClass
{

    private string _Score;
    private string _Stars;
    private string _MatchTime;
    private string _FirstCompletion_DateTime;


    #region"Properties"
    public string Score
    {
        get { return _Score; }
        set
        {
            if (value != null)
            {
                _Score = value;
            }
        }
    }

    public string Stars
    {
        get { return _Stars; }
        set
        {
            if (value != null)
            {
                _Stars = value;
            }
        }
    }

    public string MatchTime
    {
        get { return _MatchTime; }
        set
        {
            if (value != null)
            {
                _MatchTime = value;
            }
        }
    }

    public string FirstCompletion_DateTime
    {
        get { return _FirstCompletion_DateTime; }
        set
        {
            if (value != null)
            {
                _FirstCompletion_DateTime = value;
            }
        }
    }

    #endregion"Properties"
}

/// <summary>
/// The same fields as a level record, plus an Index string. Only one shared instance exists
/// (Data_Vault.ReturnLevel), and its setters ignore null, so a field that is not rewritten keeps
/// its value from the previous use.
/// </summary>
[System.Serializable]
public class DataVault_ReturnLevelClass
{
    #region"Variables"
    private string _Index;
    private string _Stars;
    private string _Score;
    private string _FirstCompletion_DateTime;

    #endregion"Variables"
    #region"Properties"

    public string Index
    {
        get { return _Index; }
        set
        {
            if (value != null)
            {
                _Index = value;
            }
        }
    }

    public string Stars
    {
        get { return _Stars; }
        set
        {
            if (value != null)
            {
                _Stars = value;
            }
        }
    }

    public string Score
    {
        get { return _Score; }
        set
        {
            if (value != null)
            {
                _Score = value;
            }
        }
    }

    public string FirstCompletion_DateTime
    {
        get { return _FirstCompletion_DateTime; }
        set
        {
            if (value != null)
            {
                _FirstCompletion_DateTime = value;
            }
        }
    }
    #endregion"Properties"
}

/// <summary>
/// Another single shared instance (Data_Vault.TempLevel). An earlier Score, Stars or Status
/// survives unless that field is overwritten with a non-null string; assigning null does not reset
/// it.
/// </summary>
[System.Serializable]
public class DataVault_TempLevelClass
{
    #region"Variables"
    private string _Score;
    private string _Stars;
    private string _Status;
    #endregion"Variables"
    #region"Properties"
    public string Score
    {
        get { return _Score; }
        set
        {
            if (value != null)
            {
                _Score = value;
            }
        }
    }

    public string Stars
    {
        get { return _Stars; }
        set
        {
            if (value != null)
            {
                _Stars = value;
            }
        }
    }

    public string Status
    {
        get { return _Status; }
        set
        {
            if (value != null)
            {
                _Status = value;
            }
        }
    }
    #endregion"Properties"
}

/// <summary>
/// Both counts are text and start null. Callers must treat null as a case separate from "0" before
/// parsing.
/// </summary>
[System.Serializable]
public class ExtrasClass
{
    #region"Variables"
    private string _TimeSlowers;
    private string _PathShowers;
    #endregion"Variables"
    #region"Properties"
    public string TimeSlowers
    {
        get { return _TimeSlowers; }
        set
        {
            if (value != null)
            {
                _TimeSlowers = value;
            }
        }
    }

    public string PathShowers
    {
        get { return _PathShowers; }
        set
        {
            if (value != null)
            {
                _PathShowers = value;
            }
        }
    }

    #endregion"Properties"
}

/// <summary>
/// A mix of public fields that have defaults and null-guarded properties. The public fields can be
/// set to null directly; the properties cannot.
/// </summary>
[System.Serializable]
public class ConstantsClass
{
    /// <summary>
    /// Empty by default. GetConnectionURL returns this value while productionMode is true, so it
    /// needs to be filled before that address is used.
    /// </summary>
    public string ServerURL = string.Empty;
    public string developmentURL = "http://192.168.1.110/TheEgg";
    public string failSafeURL = "http://failsafe.example/TheEgg";
    /// <summary>
    /// Defaults to true, which makes GetConnectionURL choose ServerURL. Setting it to false makes
    /// GetConnectionURL return developmentURL.
    /// </summary>
    public bool productionMode = true;

    #region"Variables"

    /// <summary>
    /// From here on, each value is a string with no default, so it reads as null until configured.
    /// Callers parse durations, costs and counts themselves.
    /// </summary>
    private string _MinutesToRecoverALife;
    private string _Chapter2UnlockTimeSpan;
    private string _Chapter3UnlockTimeSpan;
    private string _Chapter4UnlockTimeSpan;
    private string _Chapter5UnlockTimeSpan;
    private string _CastleUnlockTimeSpan;
    private string _ChapterUnlock_CalculationReferenceValue;
    private string _Lives_CalculationReferenceValue;

    private string _Extras_TimeSlower_EffectDuration;
    private string _Extras_PathShower_EffectDuration;

    /// <summary>
    /// Each cost tier, lettered A to D, is a separate field and property rather than an array
    /// element. Adding a tier means adding a field and a property by hand.
    /// </summary>
    private string _PowerUps_TimeSlowers_A_CostInDiamonds;
    private string _PowerUps_TimeSlowers_B_CostInDiamonds;
    private string _PowerUps_TimeSlowers_C_CostInDiamonds;
    private string _PowerUps_TimeSlowers_D_CostInDiamonds;

    private string _PowerUps_PathShowers_A_CostInDiamonds;
    private string _PowerUps_PathShowers_B_CostInDiamonds;
    private string _PowerUps_PathShowers_C_CostInDiamonds;
    private string _PowerUps_PathShowers_D_CostInDiamonds;

    /// <summary>
    /// The count for each lettered tier is set independently of its cost, so nothing here keeps the
    /// two in step.
    /// </summary>
    private string _PowerUps_TimeSlowers_A_Count;
    private string _PowerUps_TimeSlowers_B_Count;
    private string _PowerUps_TimeSlowers_C_Count;
    private string _PowerUps_TimeSlowers_D_Count;

    private string _PowerUps_PathShowers_A_Count;
    private string _PowerUps_PathShowers_B_Count;
    private string _PowerUps_PathShowers_C_Count;
    private string _PowerUps_PathShowers_D_Count;

    /// <summary>
    /// Each diamond offer is a triple of ID, price and diamond-amount strings, lettered A to E. The
    /// three values for one letter are set one at a time, so a partially updated offer can exist
    /// between assignments.
    /// </summary>
    private string _Diamonds_A_ID;
    private string _Diamonds_A_PriceInUSD;
    private string _Diamonds_A_Diamonds;

    private string _Diamonds_B_ID;
    private string _Diamonds_B_PriceInUSD;
    private string _Diamonds_B_Diamonds;

    private string _Diamonds_C_ID;
    private string _Diamonds_C_PriceInUSD;
    private string _Diamonds_C_Diamonds;

    private string _Diamonds_D_ID;
    private string _Diamonds_D_PriceInUSD;
    private string _Diamonds_D_Diamonds;

    private string _Diamonds_E_ID;
    private string _Diamonds_E_PriceInUSD;
    private string _Diamonds_E_Diamonds;

    /// <summary>
    /// Packages add TimeSlowers and PathShowers amounts to the same ID, price and diamond triple,
    /// and come in two slots, A and B.
    /// </summary>
    private string _Packages_A_ID;
    private string _Packages_A_PriceInUSD;
    private string _Packages_A_Diamonds;
    private string _Packages_A_TimeSlowers;
    private string _Packages_A_PathShowers;

    private string _Packages_B_ID;
    private string _Packages_B_PriceInUSD;
    private string _Packages_B_Diamonds;
    private string _Packages_B_TimeSlowers;
    private string _Packages_B_PathShowers;

    /// <summary>
    /// More free-text values. This class fixes no unit or format for them beyond what the names
    /// suggest.
    /// </summary>
    private string _rewardedVideoPacing;
    private string _freeTimeSecs;
    #endregion"Variables"
    #region"Properties"
    public string MinutesToRecoverALife
    {
        get { return _MinutesToRecoverALife; }
        set
        {
            if (value != null)
            {
                _MinutesToRecoverALife = value;
            }
        }
    }

    public string Chapter2UnlockTimeSpan
    {
        get { return _Chapter2UnlockTimeSpan; }
        set
        {
            if (value != null)
            {
                _Chapter2UnlockTimeSpan = value;
            }
        }
    }

    public string Chapter3UnlockTimeSpan
    {
        get { return _Chapter3UnlockTimeSpan; }
        set
        {
            if (value != null)
            {
                _Chapter3UnlockTimeSpan = value;
            }
        }
    }

    public string Chapter4UnlockTimeSpan
    {
        get { return _Chapter4UnlockTimeSpan; }
        set
        {
            if (value != null)
            {
                _Chapter4UnlockTimeSpan = value;
            }
        }
    }

    public string Chapter5UnlockTimeSpan
    {
        get { return _Chapter5UnlockTimeSpan; }
        set
        {
            if (value != null)
            {
                _Chapter5UnlockTimeSpan = value;
            }
        }
    }

    public string CastleUnlockTimeSpan
    {
        get { return _CastleUnlockTimeSpan; }
        set
        {
            if (value != null)
            {
                _CastleUnlockTimeSpan = value;
            }
        }
    }

    public string ChapterUnlock_CalculationReferenceValue
    {
        get { return _ChapterUnlock_CalculationReferenceValue; }
        set
        {
            if (value != null)
            {
                _ChapterUnlock_CalculationReferenceValue = value;
            }
        }
    }

    public string Lives_CalculationReferenceValue
    {
        get { return _Lives_CalculationReferenceValue; }
        set
        {
            if (value != null)
            {
                _Lives_CalculationReferenceValue = value;
            }
        }
    }

    public string Extras_TimeSlower_EffectDuration
    {
        get { return _Extras_TimeSlower_EffectDuration; }
        set
        {
            if (value != null)
            {
                _Extras_TimeSlower_EffectDuration = value;
            }
        }
    }

    public string Extras_PathShower_EffectDuration
    {
        get { return _Extras_PathShower_EffectDuration; }
        set
        {
            if (value != null)
            {
                _Extras_PathShower_EffectDuration = value;
            }
        }
    }

    public string PowerUps_TimeSlowers_A_CostInDiamonds
    {
        get { return _PowerUps_TimeSlowers_A_CostInDiamonds; }
        set
        {
            if (value != null)
            {
                _PowerUps_TimeSlowers_A_CostInDiamonds = value;
            }
        }
    }

    public string PowerUps_TimeSlowers_B_CostInDiamonds
    {
        get { return _PowerUps_TimeSlowers_B_CostInDiamonds; }
        set
        {
            if (value != null)
            {
                _PowerUps_TimeSlowers_B_CostInDiamonds = value;
            }
        }
    }

    public string PowerUps_TimeSlowers_C_CostInDiamonds
    {
        get { return _PowerUps_TimeSlowers_C_CostInDiamonds; }
        set
        {
            if (value != null)
            {
                _PowerUps_TimeSlowers_C_CostInDiamonds = value;
            }
        }
    }

    public string PowerUps_TimeSlowers_D_CostInDiamonds
    {
        get { return _PowerUps_TimeSlowers_D_CostInDiamonds; }
        set
        {
            if (value != null)
            {
                _PowerUps_TimeSlowers_D_CostInDiamonds = value;
            }
        }
    }

    public string PowerUps_PathShowers_A_CostInDiamonds
    {
        get { return _PowerUps_PathShowers_A_CostInDiamonds; }
        set
        {
            if (value != null)
            {
                _PowerUps_PathShowers_A_CostInDiamonds = value;
            }
        }
    }

    public string PowerUps_PathShowers_B_CostInDiamonds
    {
        get { return _PowerUps_PathShowers_B_CostInDiamonds; }
        set
        {
            if (value != null)
            {
                _PowerUps_PathShowers_B_CostInDiamonds = value;
            }
        }
    }

    public string PowerUps_PathShowers_C_CostInDiamonds
    {
        get { return _PowerUps_PathShowers_C_CostInDiamonds; }
        set
        {
            if (value != null)
            {
                _PowerUps_PathShowers_C_CostInDiamonds = value;
            }
        }
    }

    public string PowerUps_PathShowers_D_CostInDiamonds
    {
        get { return _PowerUps_PathShowers_D_CostInDiamonds; }
        set
        {
            if (value != null)
            {
                _PowerUps_PathShowers_D_CostInDiamonds = value;
            }
        }
    }

    public string PowerUps_TimeSlowers_A_Count
    {
        get { return _PowerUps_TimeSlowers_A_Count; }
        set
        {
            if (value != null)
            {
                _PowerUps_TimeSlowers_A_Count = value;
            }
        }
    }

    public string PowerUps_TimeSlowers_B_Count
    {
        get { return _PowerUps_TimeSlowers_B_Count; }
        set
        {
            if (value != null)
            {
                _PowerUps_TimeSlowers_B_Count = value;
            }
        }
    }

    public string PowerUps_TimeSlowers_C_Count
    {
        get { return _PowerUps_TimeSlowers_C_Count; }
        set
        {
            if (value != null)
            {
                _PowerUps_TimeSlowers_C_Count = value;
            }
        }
    }

    public string PowerUps_TimeSlowers_D_Count
    {
        get { return _PowerUps_TimeSlowers_D_Count; }
        set
        {
            if (value != null)
            {
                _PowerUps_TimeSlowers_D_Count = value;
            }
        }
    }

    public string PowerUps_PathShowers_A_Count
    {
        get { return _PowerUps_PathShowers_A_Count; }
        set
        {
            if (value != null)
            {
                _PowerUps_PathShowers_A_Count = value;
            }
        }
    }

    public string PowerUps_PathShowers_B_Count
    {
        get { return _PowerUps_PathShowers_B_Count; }
        set
        {
            if (value != null)
            {
                _PowerUps_PathShowers_B_Count = value;
            }
        }
    }

    public string PowerUps_PathShowers_C_Count
    {
        get { return _PowerUps_PathShowers_C_Count; }
        set
        {
            if (value != null)
            {
                _PowerUps_PathShowers_C_Count = value;
            }
        }
    }

    public string PowerUps_PathShowers_D_Count
    {
        get { return _PowerUps_PathShowers_D_Count; }
        set
        {
            if (value != null)
            {
                _PowerUps_PathShowers_D_Count = value;
            }
        }
    }

    public string Diamonds_A_ID
    {
        get { return _Diamonds_A_ID; }
        set
        {
            if (value != null)
            {
                _Diamonds_A_ID = value;
            }
        }
    }

    /// <summary>
    /// Prices kept as strings parse according to the culture the parser uses. "4.99" and "4,99"
    /// read differently under different cultures, so arithmetic on them should parse with a fixed
    /// culture.
    /// </summary>
    public string Diamonds_A_PriceInUSD
    {
        get { return _Diamonds_A_PriceInUSD; }
        set
        {
            if (value != null)
            {
                _Diamonds_A_PriceInUSD = value;
            }
        }
    }

    public string Diamonds_A_Diamonds
    {
        get { return _Diamonds_A_Diamonds; }
        set
        {
            if (value != null)
            {
                _Diamonds_A_Diamonds = value;
            }
        }
    }

    public string Diamonds_B_ID
    {
        get { return _Diamonds_B_ID; }
        set
        {
            if (value != null)
            {
                _Diamonds_B_ID = value;
            }
        }
    }

    public string Diamonds_B_PriceInUSD
    {
        get { return _Diamonds_B_PriceInUSD; }
        set
        {
            if (value != null)
            {
                _Diamonds_B_PriceInUSD = value;
            }
        }
    }

    public string Diamonds_B_Diamonds
    {
        get { return _Diamonds_B_Diamonds; }
        set
        {
            if (value != null)
            {
                _Diamonds_B_Diamonds = value;
            }
        }
    }

    public string Diamonds_C_ID
    {
        get { return _Diamonds_C_ID; }
        set
        {
            if (value != null)
            {
                _Diamonds_C_ID = value;
            }
        }
    }

    public string Diamonds_C_PriceInUSD
    {
        get { return _Diamonds_C_PriceInUSD; }
        set
        {
            if (value != null)
            {
                _Diamonds_C_PriceInUSD = value;
            }
        }
    }

    public string Diamonds_C_Diamonds
    {
        get { return _Diamonds_C_Diamonds; }
        set
        {
            if (value != null)
            {
                _Diamonds_C_Diamonds = value;
            }
        }
    }

    public string Diamonds_D_ID
    {
        get { return _Diamonds_D_ID; }
        set
        {
            if (value != null)
            {
                _Diamonds_D_ID = value;
            }
        }
    }

    public string Diamonds_D_PriceInUSD
    {
        get { return _Diamonds_D_PriceInUSD; }
        set
        {
            if (value != null)
            {
                _Diamonds_D_PriceInUSD = value;
            }
        }
    }

    public string Diamonds_D_Diamonds
    {
        get { return _Diamonds_D_Diamonds; }
        set
        {
            if (value != null)
            {
                _Diamonds_D_Diamonds = value;
            }
        }
    }

    public string Diamonds_E_ID
    {
        get { return _Diamonds_E_ID; }
        set
        {
            if (value != null)
            {
                _Diamonds_E_ID = value;
            }
        }
    }

    public string Diamonds_E_PriceInUSD
    {
        get { return _Diamonds_E_PriceInUSD; }
        set
        {
            if (value != null)
            {
                _Diamonds_E_PriceInUSD = value;
            }
        }
    }

    public string Diamonds_E_Diamonds
    {
        get { return _Diamonds_E_Diamonds; }
        set
        {
            if (value != null)
            {
                _Diamonds_E_Diamonds = value;
            }
        }
    }

    public string Packages_A_ID
    {
        get { return _Packages_A_ID; }
        set
        {
            if (value != null)
            {
                _Packages_A_ID = value;
            }
        }
    }

    public string Packages_A_PriceInUSD
    {
        get { return _Packages_A_PriceInUSD; }
        set
        {
            if (value != null)
            {
                _Packages_A_PriceInUSD = value;
            }
        }
    }

    public string Packages_A_Diamonds
    {
        get { return _Packages_A_Diamonds; }
        set
        {
            if (value != null)
            {
                _Packages_A_Diamonds = value;
            }
        }
    }

    public string Packages_A_TimeSlowers
    {
        get { return _Packages_A_TimeSlowers; }
        set
        {
            if (value != null)
            {
                _Packages_A_TimeSlowers = value;
            }
        }
    }

    public string Packages_A_PathShowers
    {
        get { return _Packages_A_PathShowers; }
        set
        {
            if (value != null)
            {
                _Packages_A_PathShowers = value;
            }
        }
    }

    public string Packages_B_ID
    {
        get { return _Packages_B_ID; }
        set
        {
            if (value != null)
            {
                _Packages_B_ID = value;
            }
        }
    }

    public string Packages_B_PriceInUSD
    {
        get { return _Packages_B_PriceInUSD; }
        set
        {
            if (value != null)
            {
                _Packages_B_PriceInUSD = value;
            }
        }
    }

    public string Packages_B_Diamonds
    {
        get { return _Packages_B_Diamonds; }
        set
        {
            if (value != null)
            {
                _Packages_B_Diamonds = value;
            }
        }
    }

    public string Packages_B_TimeSlowers
    {
        get { return _Packages_B_TimeSlowers; }
        set
        {
            if (value != null)
            {
                _Packages_B_TimeSlowers = value;
            }
        }
    }

    public string Packages_B_PathShowers
    {
        get { return _Packages_B_PathShowers; }
        set
        {
            if (value != null)
            {
                _Packages_B_PathShowers = value;
            }
        }
    }

    public string rewardedVideoPacing
    {
        get { return _rewardedVideoPacing; }
        set
        {
            if (value != null)
            {
                _rewardedVideoPacing = value;
            }
        }
    }

    public string freeTimeSecs
    {
        get { return _freeTimeSecs; }
        set
        {
            if (value != null)
            {
                _freeTimeSecs = value;
            }
        }
    }
    #endregion"Properties"
}

/// <summary>
/// Server parameter values. The string values use the null-ignoring setters, while the nested
/// objects and the developers list are public fields created together with the instance.
/// </summary>
[System.Serializable]
public class ServerDetailsClass
{
    #region"Variables"
    private string _serverMessage;
    private string _share_AndroidUrl;
    private string _termsUrl;
    private string _websiteUrl;
    private string _expansionFileUrl;
    private string _expansionFileMd5Checksum;
    private string _downloadExpansionFileFromGoogle;
    private string _debugMode;
    private string _interveningAds;

    /// <summary>
    /// Created non-null so that callers can add to its StartAssets and Assets lists directly.
    /// </summary>
    public assetBundlesClass assetBundles = new assetBundlesClass();
    /// <summary>
    /// Starts empty. A List&lt;string&gt; does not reject duplicates, so the same name can appear
    /// more than once.
    /// </summary>
    public List<string> developers = new List<string>();
    public ironSourceClass ironSource = new ironSourceClass();
    public appodealClass appodeal = new appodealClass();
    #endregion"Variables"
    #region"Properties"
    public string serverMessage
    {
        get { return _serverMessage; }
        set
        {
            if (value != null)
            {
                _serverMessage = value;
            }
        }
    }

    public string share_AndroidUrl
    {
        get { return _share_AndroidUrl; }
        set
        {
            if (value != null)
            {
                _share_AndroidUrl = value;
            }
        }
    }

    public string termsUrl
    {
        get { return _termsUrl; }
        set
        {
            if (value != null)
            {
                _termsUrl = value;
            }
        }
    }

    public string websiteUrl
    {
        get { return _websiteUrl; }
        set
        {
            if (value != null)
            {
                _websiteUrl = value;
            }
        }
    }

    public string expansionFileUrl
    {
        get { return _expansionFileUrl; }
        set
        {
            if (value != null)
            {
                _expansionFileUrl = value;
            }
        }
    }

    public string expansionFileMd5Checksum
    {
        get { return _expansionFileMd5Checksum; }
        set
        {
            if (value != null)
            {
                _expansionFileMd5Checksum = value;
            }
        }
    }

    public string downloadExpansionFileFromGoogle
    {
        get { return _downloadExpansionFileFromGoogle; }
        set
        {
            if (value != null)
            {
                _downloadExpansionFileFromGoogle = value;
            }
        }
    }

    public string debugMode
    {
        get { return _debugMode; }
        set
        {
            if (value != null)
            {
                _debugMode = value;
            }
        }
    }
    public string interveningAds
    {
        get { return _interveningAds; }
        set
        {
            if (value != null)
            {
                _interveningAds = value;
            }
        }
    }
    #endregion"Properties"
}

/// <summary>
/// Holds two leaderboards as lists of entries, plus the player's own entry for each of the two.
/// </summary>
[System.Serializable]
public class DataVault_RankingsClass
{
    /// <summary>
    /// Each entry carries a Rank string, but the list is not sorted here. Its order is whatever
    /// order the entries were added in.
    /// </summary>
    public List<DataVault_RankingUnitClass> Local = new List<DataVault_RankingUnitClass>();
    public List<DataVault_RankingUnitClass> Worldwide = new List<DataVault_RankingUnitClass>();
    /// <summary>
    /// The player's own placements are kept as separate objects, apart from both lists.
    /// </summary>
    public DataVault_PlayerRankingClass Player = new DataVault_PlayerRankingClass();
}

[System.Serializable]
public class DataVault_PlayerRankingClass
{
    public DataVault_RankingUnitClass Local = new DataVault_RankingUnitClass();
    public DataVault_RankingUnitClass Worldwide = new DataVault_RankingUnitClass();
}


/// <summary>
/// One leaderboard row. Four property names differ from their backing fields: PlayerName uses
/// _Name, Overall_Score uses _Score, Overall_Stars uses _Stars and CountryCode uses _Country.
/// </summary>
[System.Serializable]
public class DataVault_RankingUnitClass
{
    private string _Rank;
    private string _Name;
    private string _Score;
    private string _Stars;
    private string _Country;

    #region"Properties"
    public string Rank
    {
        get { return _Rank; }
        set
        {
            if (value != null)
            {
                _Rank = value;
            }
        }
    }

    public string PlayerName
    {
        get { return _Name; }
        set
        {
            if (value != null)
            {
                _Name = value;
            }
        }
    }

    public string Overall_Score
    {
        get { return _Score; }
        set
        {
            if (value != null)
            {
                _Score = value;
            }
        }
    }

    public string Overall_Stars
    {
        get { return _Stars; }
        set
        {
            if (value != null)
            {
                _Stars = value;
            }
        }
    }

    public string CountryCode
    {
        get { return _Country; }
        set
        {
            if (value != null)
            {
                _Country = value;
            }
        }
    }
    #endregion"Properties"
}
#region"Classes for Server Parameters"

/// <summary>
/// Url is a single string stored alongside two lists of asset entries. Nothing here stops the same
/// entry from appearing in both StartAssets and Assets.
/// </summary>
[System.Serializable]
public class assetBundlesClass
{
    #region"Variables"
    private string _Url;
    /// <summary>
    /// Both lists start empty and are public, so callers can replace them or set them to null.
    /// </summary>
    public List<assetBundles_AssetsClass> StartAssets = new List<assetBundles_AssetsClass>();
    public List<assetBundles_AssetsClass> Assets = new List<assetBundles_AssetsClass>();
    #endregion"Variables"
    #region"Properties"
    public string Url
    {
        get { return _Url; }
        set
        {
            if (value != null)
            {
                _Url = value;
            }
        }
    }
    #endregion"Properties"
}

/// <summary>
/// adUnits starts empty and accepts duplicates. appKey follows the null-ignoring setter rule.
/// </summary>
[System.Serializable]
public class ironSourceClass
{
    #region"Variables"
    private string _appKey;
    public List<string> adUnits = new List<string>();
    #endregion"Variables"
    #region"Properties"
    public string appKey
    {
        get { return _appKey; }
        set
        {
            if (value != null)
            {
                _appKey = value;
            }
        }
    }
    #endregion"Properties"
}

/// <summary>
/// Holds a single value, appKey, behind the usual null-ignoring setter.
/// </summary>
[System.Serializable]
public class appodealClass
{
    #region"Variables"
    private string _appKey;

    #endregion"Variables"
    #region"Properties"
    public string appKey
    {
        get { return _appKey; }
        set
        {
            if (value != null)
            {
                _appKey = value;
            }
        }
    }
    #endregion"Properties"
}

/// <summary>
/// One asset entry. Version and Size are text, so comparing two versions as strings puts "10"
/// before "9"; parse them before comparing.
/// </summary>
[System.Serializable]
public class assetBundles_AssetsClass
{
    #region"Variables"
    private string _FileName;
    private string _Title;
    private string _Version;
    private string _Size;

    #endregion"Variables"
    #region"Properties"
    public string FileName
    {
        get { return _FileName; }
        set
        {
            if (value != null)
            {
                _FileName = value;
            }
        }
    }

    public string Title
    {
        get { return _Title; }
        set
        {
            if (value != null)
            {
                _Title = value;
            }
        }
    }

    public string Version
    {
        get { return _Version; }
        set
        {
            if (value != null)
            {
                _Version = value;
            }
        }
    }

    /// <summary>
    /// Size is stored as given, with no unit fixed by this class.
    /// </summary>
    public string Size
    {
        get { return _Size; }
        set
        {
            if (value != null)
            {
                _Size = value;
            }
        }
    }

    #endregion"Properties"
}

#endregion"Classes for Server Parameters"

/// <summary>
/// Holds login, file-status and purchase-count text, plus a nested RateGame object.
/// </summary>
[System.Serializable]
public class FileLogClass
{
    #region"Variables"
    private string _LastLoginDateTime;
    private string _FileStatus;
    private string _numOfPurchases;
    /// <summary>
    /// Created together with the log, so FileLog.RateGame is never null unless it is replaced.
    /// </summary>
    public RateGameClass RateGame = new RateGameClass();
    #endregion"Variables"
    #region"Properties"

    public string LastLoginDateTime
    {
        get { return _LastLoginDateTime; }
        set
        {
            if (value != null)
            {
                _LastLoginDateTime = value;
            }
        }
    }

    public string FileStatus
    {
        get { return _FileStatus; }
        set
        {
            if (value != null)
            {
                _FileStatus = value;
            }
        }
    }

    /// <summary>
    /// A count stored as text. Incrementing it requires parsing first, and a never-set value reads
    /// as null rather than "0".
    /// </summary>
    public string numOfPurchases
    {
        get { return _numOfPurchases; }
        set
        {
            if (value != null)
            {
                _numOfPurchases = value;
            }
        }
    }
    #endregion"Properties"
}

/// <summary>
/// Three text values. Data_Vault keeps two independent instances of this class, latestRewardDetails
/// and tempRewardDetails.
/// </summary>
[System.Serializable]
public class latestRewardDetailsClass
{
    #region"Variables"
    private string _Index;
    private string _Reward;
    private string _ItemName;

    #endregion"Variables"
    #region"Properties"

    public string Index
    {
        get { return _Index; }
        set
        {
            if (value != null)
            {
                _Index = value;
            }
        }
    }

    public string Reward
    {
        get { return _Reward; }
        set
        {
            if (value != null)
            {
                _Reward = value;
            }
        }
    }

    public string ItemName
    {
        get { return _ItemName; }
        set
        {
            if (value != null)
            {
                _ItemName = value;
            }
        }
    }
    #endregion"Properties"

}

/// <summary>
/// Status, LastRequestDateTime and Counter are text, and each reads null until first written.
/// </summary>
[System.Serializable]
public class RateGameClass
{
    #region"Variables"
    private string _Status;
    private string _LastRequestDateTime;
    private string _Counter;
    #endregion"Variables"
    #region"Properties"

    public string Status
    {
        get { return _Status; }
        set
        {
            if (value != null)
            {
                _Status = value;
            }
        }
    }

    public string LastRequestDateTime
    {
        get { return _LastRequestDateTime; }
        set
        {
            if (value != null)
            {
                _LastRequestDateTime = value;
            }
        }
    }

    /// <summary>
    /// Counter reads as null, not "0", before its first write, so code that parses it must handle
    /// null first.
    /// </summary>
    public string Counter
    {
        get { return _Counter; }
        set
        {
            if (value != null)
            {
                _Counter = value;
            }
        }
    }

    #endregion"Properties"
}
#endregion"Classes"
