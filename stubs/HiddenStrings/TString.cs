// Stand-in for the obfuscator's indexed string table (TString.strings[id]), one more name of the
// hidden-string lookup: each entry is the placeholder made from its index ("str#287"), never the hidden text.
public static class TString
{
    public sealed class Table { public string this[int id] { get { return vJiGl01UUJfXfNWas3.DyyVDbaRvM1YfIq9il.KX0HrYNeb(id); } } }
    public static readonly Table strings = new Table();
}
