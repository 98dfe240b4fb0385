// Stand-in for the obfuscator's hidden-string lookup, under every name the files use for it
// (DyyVDbaRvM1YfIq9il.KX0HrYNeb, StringTable.Get, StringUtil.GetString, EncryptedStrings.Get,
// StringEncrypt.decStr, EncodedStrings.Default.Get, StringDecryptor.Decrypt, OpCodesSW5.SW5,
// Program.SealString, GetComponentLab3DCHEM.GetElement_id, MyCommon.KX0Str, D.d, TString.strings,
// LC3.LC3.LC3 through the alias LC3 = LC3Strings), and for the obfuscator's start-up call
// (cH8IXcwQY4Peh2qpAn.xrUtBVoaXtCT6B0w6a.IqwLJibz1ymGb, which does nothing). The real lookup returns text that the
// obfuscator hid from readers; this stand-in never returns that text: it returns a placeholder
// made from the id ("str#82728"), so the code that reads names and messages runs on stable keys.
namespace vJiGl01UUJfXfNWas3
{
    public static class DyyVDbaRvM1YfIq9il
    {
        public static string KX0HrYNeb(int id) { return "str#" + id; }
        public static string KX0HrYNeb(string id) { return "str#" + id; }
    }
}

public static class StringTable { public static string Get(int id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); } }
public static class StringUtil { public static string GetString(int id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); } }
public static class EncryptedStrings { public static string Get(int id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); } }
public static class StringEncrypt { public static string decStr(int id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); } }
public static class StringDecryptor { public static string Decrypt(int id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); } }
public static class OpCodesSW5 { public static string SW5(int id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); } }
public static class Program { public static string SealString(int id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); } }
public static class MyCommon { public static string KX0Str(int id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); } }
public static class D { public static string d(int key, int id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); } }
public static class GetComponentLab3DCHEM { public static string GetElement_id(int id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); } }
// C# forbids a member named as its class, so a file calling LC3.LC3.LC3(...) names this class by `using LC3 = LC3Strings;`.
public static class LC3Strings { public static readonly LC3Lookup LC3 = new LC3Lookup(); }
public sealed class LC3Lookup { public string LC3(string id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); } }
public sealed class EncodedStrings
{
    public static readonly EncodedStrings Default = new EncodedStrings();
    public string Get(int id) { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); }
    public string this[int id] { get { return Get(id); } }
}

// Stand-in for the obfuscator's runtime start-up call (cH8IXcwQY4Peh2qpAn.xrUtBVoaXtCT6B0w6a.IqwLJibz1ymGb),
// which some constructors make first: it prepares the obfuscator's own tables and has no effect on the program.
namespace cH8IXcwQY4Peh2qpAn
{
    public static class xrUtBVoaXtCT6B0w6a { public static void IqwLJibz1ymGb() { } }
}
