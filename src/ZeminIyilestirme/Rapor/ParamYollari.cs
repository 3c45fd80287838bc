using QuadeLin.Ortak;

namespace ZeminIyilestirme.Rapor;

/// <summary>Folders searched, in order, for the default calculation templates of the module.</summary>
public static class ParamYollari
{
    /// <summary>
    /// The user's template folder first, then the program folder and its template subfolder.
    /// </summary>
    public static IEnumerable<string> SablonYuvaDizinleri
    {
        get
        {
            yield return OrtakKullaniciKoku.Sablonlar;
            yield return AppContext.BaseDirectory;
            yield return Path.Combine(AppContext.BaseDirectory, "Templates");
        }
    }
}
