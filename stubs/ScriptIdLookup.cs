// Stand-in for the lookup that hides this plug-in's strings. Nothing is decoded: every id comes
// back as its own number in invariant text, so each limit it gives is that token.
using System.Globalization;

public static class ScriptIdLookup
{
    public static string fj(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }
}
