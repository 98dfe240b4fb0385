// Stand-in for UnityEngine.XR (Unity engine): no headset is present; settings are stored.
namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static bool enabled { get; set; }
        public static bool isDeviceActive { get { return false; } }
        public static string loadedDeviceName { get; private set; } = "";
        public static string[] supportedDevices { get { return new string[0]; } }
        public static float renderViewportScale { get; set; } = 1f;
        public static float eyeTextureResolutionScale { get; set; } = 1f;
        public static void LoadDeviceByName(string deviceName) { loadedDeviceName = deviceName ?? ""; }
        public static void LoadDeviceByName(string[] prioritizedDeviceNameList) { loadedDeviceName = prioritizedDeviceNameList != null && prioritizedDeviceNameList.Length > 0 ? prioritizedDeviceNameList[0] : ""; }
    }
}
