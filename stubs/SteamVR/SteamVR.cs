// Stand-in for the SteamVR plug-in (Valve.VR: OpenVR and the SteamVR input actions): no headset or
// controller is connected. Actions never report a press and axes rest at zero; the OpenVR system
// answers every device query with "invalid device".
using System.Text;
using UnityEngine;

namespace Valve.VR
{
    public enum SteamVR_Input_Sources { Any }

    public class SteamVR_Action_Boolean
    {
        public bool GetStateDown(SteamVR_Input_Sources source) { return false; }
        public bool GetStateUp(SteamVR_Input_Sources source) { return false; }
    }

    public class SteamVR_Action_Vector2
    {
        public Vector2 GetAxis(SteamVR_Input_Sources source) { return Vector2.zero; }
    }

    public enum ETrackedDeviceProperty { Prop_TrackingSystemName_String = 1000 }
    public enum ETrackedPropertyError { TrackedProp_Success = 0, TrackedProp_InvalidDevice = 5 }

    public class CVRSystem
    {
        // No device is connected: no text, and the error says so.
        public uint GetStringTrackedDeviceProperty(uint unDeviceIndex, ETrackedDeviceProperty prop, StringBuilder pchValue, uint unBufferSize, ref ETrackedPropertyError pError)
        {
            pError = ETrackedPropertyError.TrackedProp_InvalidDevice;
            return 0;
        }
    }

    public static class OpenVR
    {
        public const uint k_unTrackedDeviceIndex_Hmd = 0;
        public static CVRSystem System { get; } = new CVRSystem();
    }
}
