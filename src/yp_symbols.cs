// 药品符号：内核按这些名字查找药品、按物态传送药品（SendYaoPin 的 sendType）
public static class yp_symbols
{
    public const string N = "N2";
    public const string O = "O2";
    public const string Ar = "Ar";
    public const string Other = "CO2";
    /// <summary>
    /// This comes from the hidden-string lookup when the class loads, so unlike its neighbours it
    /// is static readonly, not const, and cannot serve as a switch case label.
    /// </summary>
    public static readonly string H2O = vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(31242);     //以液体方式排出
    public const string Hybrid = "yp_qiti";  //以混合气体方式排出
    public const string Su_Nong_Yan_Suan = "Su_Nong_Yan_Suan", Yi_Suan = "Yi_Suan", Fen_Mo = "Fen_Mo", Fen_Ming_Huo = "Fen_Ming_Huo";
}
