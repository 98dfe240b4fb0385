// Stand-in for UnityEngine.XR (Unity engine): no headset is present; settings are stored.
namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static bool enabled { get; set; }
        public static string loadedDeviceName { get; private set; } = "";
        public static void LoadDeviceByName(string deviceName) { loadedDeviceName = deviceName ?? ""; }
        public static void LoadDeviceByName(string[] prioritizedDeviceNameList) { loadedDeviceName = prioritizedDeviceNameList != null && prioritizedDeviceNameList.Length > 0 ? prioritizedDeviceNameList[0] : ""; }
    }
}
