// Substance names, object names and tags of chm_chu_076.
namespace chm
{
    public static class LabParameter
    {
        public const string YINPIN = "YINPIN";
        public const string CuDianJie1 = "CuDianJie1";
        /// <summary>
        /// The 1 is only in the name; the value is plain CuSO4.
        /// </summary>
        public const string CuSO41 = "CuSO4";
        public const string lstPBX = "lstPBX";
    }

    public static class pxc
    {
        /// <summary>
        /// Values differ from names: CameraPos and Calibration are in mixed case.
        /// </summary>
        public const string CAMERAPOS = "CameraPos";
        public const string TAG_CALIBRATION = "Calibration";
    }
}
