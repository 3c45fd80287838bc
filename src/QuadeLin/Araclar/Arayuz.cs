/*
 * Collects the result of one calculation as grouped value rows, warnings, notes, tables and
 * charts, and renders it as plain text. Rows are added through the two Ekle overloads, which also
 * mark the output as calculated. IAracTanim describes a tool by key, name, description, parameters
 * and tables, and turns an AracGirdi into an AracCiktisi through Hesapla. AracTanimBase supplies
 * empty lists and a false Canli as defaults.
 */
namespace QuadeLin.Araclar;

/// <summary>Bir hesap çıktısı.</summary>
public sealed class AracCiktisi
{
    public List<SonucSatiri> Sonuclar { get; } = [];
    public List<string> Uyarilar { get; } = [];
    public List<string> Notlar { get; } = [];
    public List<AracTablo> Tablolar { get; } = [];
    public List<GrafikTanimi> Grafikler { get; } = [];
    /// <summary>
    /// Only the Ekle overloads set this to true; Uyar and direct additions to the lists leave it
    /// unchanged.
    /// </summary>
    public bool Hesaplandi { get; set; }

    public void Ekle(string grup, string ad, string deger, string birim = "", string not = "")
    {
        Sonuclar.Add(new SonucSatiri { Grup = grup, Ad = ad, Deger = deger, Birim = birim, Not = not });
        Hesaplandi = true;
    }

    /// <summary>
    /// Passes the value and fmt to D.S and adds the resulting string through the string overload,
    /// so it also sets Hesaplandi.
    /// </summary>
    public void Ekle(string grup, string ad, double? deger, string birim = "",
        string fmt = "0.###", string not = "")
        => Ekle(grup, ad, D.S(deger, fmt), birim, not);

    public void Uyar(string metin)
    {
        // Exact-match duplicates are skipped, and the order of first appearance is kept.
        if (!Uyarilar.Contains(metin)) Uyarilar.Add(metin);
    }

    /// <summary>
    /// Matches on Ad only, across all groups, and returns null when no row matches.
    /// </summary>
    public SonucSatiri? Bul(string ad) => Sonuclar.FirstOrDefault(s => s.Ad == ad);

    /// <summary>Çıktının düz metin hâli.</summary>
    public string Metin(string baslik)
    {
        var sb = new System.Text.StringBuilder();
        sb.AppendLine(baslik);
        // Starting from null makes the first row always compare as a new group. A heading is
        // printed only when the group changes between consecutive rows, so groups A, A, B, A print
        // headings A, B, A. An empty group name prints no heading.
        string? grup = null;
        foreach (var s in Sonuclar)
        {
            if (s.Grup != grup)
            {
                grup = s.Grup;
                if (grup.Length > 0) sb.AppendLine().AppendLine(grup);
            }
            sb.Append(s.Ad).Append('\t').Append(s.Deger);
            // Empty unit or note fields are omitted rather than left as empty tab columns, so rows
            // may have different numbers of columns.
            if (s.Birim.Length > 0) sb.Append('\t').Append(s.Birim);
            if (s.Not.Length > 0) sb.Append('\t').Append(s.Not);
            sb.AppendLine();
        }
        foreach (var t in Tablolar)
        {
            sb.AppendLine().AppendLine(t.Baslik);
            sb.AppendLine(string.Join("\t", t.Sutunlar));
            foreach (var r in t.Satirlar) sb.AppendLine(string.Join("\t", r));
        }
        if (Uyarilar.Count > 0)
        {
            sb.AppendLine().AppendLine(D.T("Uyarılar", "Warnings"));
            foreach (var u in Uyarilar) sb.AppendLine("  • " + u);
        }
        if (Notlar.Count > 0)
        {
            sb.AppendLine().AppendLine(D.T("Notlar", "Notes"));
            foreach (var n in Notlar) sb.AppendLine("  • " + n);
        }
        return sb.ToString();
    }
}

public interface IAracTanim
{
    string Anahtar { get; }
    string Ad { get; }
    string Aciklama { get; }
    IReadOnlyList<ParamTanim> Parametreler { get; }
    IReadOnlyList<TabloTanim> Tablolar { get; }
    AracCiktisi Hesapla(AracGirdi girdi);
    bool Canli { get; }
}

public abstract class AracTanimBase : IAracTanim
{
    public abstract string Anahtar { get; }
    public abstract string Ad { get; }
    public abstract string Aciklama { get; }
    public virtual IReadOnlyList<ParamTanim> Parametreler => [];
    public virtual IReadOnlyList<TabloTanim> Tablolar => [];
    public virtual bool Canli => false;

    public abstract AracCiktisi Hesapla(AracGirdi girdi);

    /// <summary>
    /// Returns the params array unchanged, so derived tools can write name/value pairs inline.
    /// </summary>
    protected static (string ad, string deger)[] Sec(params (string ad, string deger)[] s) => s;
}
