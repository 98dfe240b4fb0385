// Names that chm_gao_007_S builds its layer mask and its send type from; they stand under their own names.
public static class StaticName
{
    public const string laye前缀dgfc = "laye前缀dgfc", lay3zeh6e = "lay3zeh6e", rongqidtivlqiequqir = "rongqidtivlqiequqir";
}
