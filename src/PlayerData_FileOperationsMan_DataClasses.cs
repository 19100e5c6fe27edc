/*
 * Small [Serializable] data shapes, most with a single text field, so serializing one gives an
 * object with one named member. Device details are wrapped in
 * PlayerData_FileOperationsMan_DeviceDetailsClass so that they appear under a DeviceDetails member
 * rather than at the top level.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerData_FileOperationsMan_DeviceDetailsClass
{
	public PlayerData_DeviceDetailsClass DeviceDetails = new PlayerData_DeviceDetailsClass();
}

[Serializable]
public class PlayerData_FileOperationsMan_DynamicLinkClass
{
	public string DynamicLink;

}

[Serializable]
public class PlayerData_FileOperationsMan_IronSourceAppUserIdClass
{
	public string AppUserId;
}

/// <summary>
/// Most field names match Unity's SystemInfo properties, but every value is a string, so booleans,
/// sizes and counts must be converted to text before they are stored here.
/// </summary>
[Serializable]
public class PlayerData_DeviceDetailsClass
{
	public string clientVersionNumber;
	public string deviceModel;
	public string deviceType;
	public string deviceName;
	public string batteryStatus;
	public string batteryLevel;
	public string graphicsDeviceName;
	public string graphicsDeviceType;
	public string graphicsDeviceID;
	public string graphicsMemorySize;
	public string processorCount;
	public string processorFrequency;
	public string processorType;
	public string copyTextureSupport;
	public string deviceUniqueIdentifier;
	public string graphicsDeviceVendor;
	public string graphicsDeviceVendorID;
	public string graphicsDeviceVersion;
	public string graphicsMultiThreaded;
	public string graphicsShaderLevel;
	public string graphicsUVStartsAtTop;
	public string maxCubemapSize;
	public string maxTextureSize;
	public string npotSupport;
	public string operatingSystem;
	public string operatingSystemFamily;
	public string supportedRenderTargetCount;
	public string supports2DArrayTextures;
	public string supports3DRenderTextures;
	public string supports3DTextures;
	public string supportsAccelerometer;
	public string supportsAudio;
	public string supportsComputeShaders;
	public string supportsCubemapArrayTextures;
	public string supportsGyroscope;
	public string supportsImageEffects;
	public string supportsInstancing;
	public string supportsLocationService;
	public string supportsMotionVectors;
	public string supportsRawShadowDepthSampling;
	public string supportsRenderToCubemap;
	public string supportsShadows;
	public string supportsSparseTextures;
	public string supportsVibration;
	public string systemMemorySize;
	public string usesReversedZBuffer;
}

/// <summary>
/// Has the same single AppUserId field as PlayerData_FileOperationsMan_IronSourceAppUserIdClass but
/// is a separate type.
/// </summary>
[Serializable]
public class PlayerData_FileOperationsMan_LogIronSourceAppUserIdClass
{
	public string AppUserId;
}

[Serializable]
public class PlayerData_FileOperationsMan_GetLatestRewardDetailsClass
{
	public string Diamonds;
}

[Serializable]
public class PlayerData_FileOperationsMan_RegisterFirebaseTokenClass
{
	public string FirebaseToken;
}

[Serializable]
public class PlayerData_FileOperationsMan_RegisterPlayRequestClass
{
	public string LevelNum;
}

/// <summary>
/// Has two text fields, InstallReferrer and data_2.
/// </summary>
[Serializable]
public class PlayerData_FileOperationsMan_InstallReferrerClass
{
	public string InstallReferrer;
	public string data_2;
}
