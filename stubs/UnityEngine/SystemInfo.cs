// Stand-in for the Unity engine: SystemInfo, answered from this machine (a machine with no GPU, no sensors) and its enums.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum DeviceType { Unknown, Handheld, Console, Desktop }
    public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }
    public enum NPOTSupport { None, Restricted, Full }
    public enum BatteryStatus { Unknown, Charging, Discharging, NotCharging, Full }

    public static class SystemInfo
    {
        const string Unsupported = "n/a";

        static string Read(string path) => File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        static string Battery(string item) => Directory.Exists("/sys/class/power_supply") ? Directory.GetDirectories("/sys/class/power_supply", "BAT*").Select(d => Read(Path.Combine(d, item))).FirstOrDefault() : null;
        static string CpuInfo(string key) => File.Exists("/proc/cpuinfo") ? File.ReadLines("/proc/cpuinfo").Where(l => l.StartsWith(key)).Select(l => l.Substring(l.IndexOf(':') + 1).Trim()).FirstOrDefault() : null;

        /// <summary>
        /// Read from the Linux battery files; with no battery, or on another system, this gives -1.
        /// </summary>
        public static float batteryLevel => float.TryParse(Battery("capacity"), out var c) ? c / 100f : -1f;
        public static BatteryStatus batteryStatus => Enum.TryParse(Battery("status")?.Replace(" ", ""), true, out BatteryStatus s) ? s : BatteryStatus.Unknown;
        public static string deviceModel => Read("/sys/class/dmi/id/product_name") ?? Unsupported;
        public static string deviceName => Environment.MachineName;
        public static DeviceType deviceType => DeviceType.Desktop;
        public static string operatingSystem => RuntimeInformation.OSDescription + (Environment.Is64BitOperatingSystem ? " 64bit" : "");
        public static OperatingSystemFamily operatingSystemFamily =>
            OperatingSystem.IsWindows() ? OperatingSystemFamily.Windows : OperatingSystem.IsMacOS() ? OperatingSystemFamily.MacOSX : OperatingSystem.IsLinux() ? OperatingSystemFamily.Linux : OperatingSystemFamily.Other;
        public static int processorCount => Environment.ProcessorCount;
        public static int processorFrequency => double.TryParse(CpuInfo("cpu MHz"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var f) ? (int)f : 0;
        public static string processorType => CpuInfo("model name") ?? RuntimeInformation.ProcessArchitecture.ToString();
        /// <summary>
        /// In megabytes, from the memory the .NET GC may use, which can be less than the physical
        /// RAM that Unity reports.
        /// </summary>
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));

        /// <summary>
        /// A random id kept in a file under persistentDataPath, so deleting that file gives a new
        /// one; Unity's id comes from the device.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "DeviceUniqueIdentifier.txt");
                if (!File.Exists(path)) File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(path).Trim();
            }
        }

        public static bool supportsAudio => !OperatingSystem.IsLinux() || Directory.Exists("/dev/snd");
        public static bool supportsAccelerometer => false;
        public static bool supportsGyroscope => false;
        public static bool supportsLocationService => false;
        public static bool supportsVibration => false;

        public static int graphicsDeviceID => 0;
        public static string graphicsDeviceName => "none";
        public static GraphicsDeviceType graphicsDeviceType => GraphicsDeviceType.Null;
        public static string graphicsDeviceVendor => "none";
        public static int graphicsDeviceVendorID => 0;
        public static string graphicsDeviceVersion => "none";
        public static int graphicsMemorySize => 0;
        public static bool graphicsMultiThreaded => false;
        public static int graphicsShaderLevel => 0;
        public static bool graphicsUVStartsAtTop => false;
        public static int maxCubemapSize => 0;
        public static int maxTextureSize => 0;
        public static NPOTSupport npotSupport => NPOTSupport.None;
        public static CopyTextureSupport copyTextureSupport => CopyTextureSupport.None;
        public static int supportedRenderTargetCount => 0;
        public static bool supports2DArrayTextures => false;
        public static bool supports3DRenderTextures => false;
        public static bool supports3DTextures => false;
        public static bool supportsComputeShaders => false;
        public static bool supportsCubemapArrayTextures => false;
        public static bool supportsImageEffects => false;
        public static bool supportsInstancing => false;
        public static bool supportsMotionVectors => false;
        public static bool supportsRawShadowDepthSampling => false;
        public static bool supportsRenderToCubemap => false;
        public static bool supportsShadows => false;
        public static bool supportsSparseTextures => false;
        public static bool usesReversedZBuffer => false;
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { Null = 4 }
    [Flags] public enum CopyTextureSupport { None = 0 }
}
