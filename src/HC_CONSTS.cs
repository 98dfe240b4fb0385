// Substance symbols and link type that the burning-splint script names.
public static class HC_CONSTS
{
    public const string C2H5OH = "C2H5OH";  //乙醇
    public const string D1H2_JC = "O2";     //助燃的气体：氧气
    public const string GCJZ = "GCJZ";      //挂在支架上的连接类型
}
