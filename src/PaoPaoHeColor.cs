namespace ZhiShiShu
{
    // Matter-state name that the bubble scripts compare ChemYP.wutai against (gases, as LabRongQi reads them).
    public static class PaoPaoHeColor
    {
        public const string wutai_qiti = "g";
    }
}
