/*
 * Builds a JSON-serializable package from a project model by resampling each sounding,
 * interpreting it, and exporting every reading with its matching interpretation values. MetneYaz
 * and MetindenOku round-trip the package through the project file's shared serializer options.
 */
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Veri;
using QuadeLin.Cpt.Yorum;

namespace QuadeLin.Cpt.Kopru;

/// <summary>
/// Modelden üretilen, JSON'a serileştirilebilen çıktı belgesi.
/// </summary>
public sealed class CptCikti
{
    public string Kaynak { get; set; } = string.Empty;
    public System.DateTime Zaman { get; set; } = System.DateTime.Now;
    /// <summary>
    /// The pile and ground-improvement modules count the soundings of this package under the JSON
    /// name izUrunuDirectoru.
    /// </summary>
    [System.Text.Json.Serialization.JsonPropertyName("izUrunuDirectoru")]
    public List<CptCiktiSondaj> Sondajlar { get; set; } = new();

    public static string MetneYaz(CptCikti c) => System.Text.Json.JsonSerializer.Serialize(c, CptProjeDosyasi.JsonAyarlari);

    /// <summary>
    /// Blank or whitespace-only text returns null instead of reaching the deserializer; malformed
    /// JSON still throws.
    /// </summary>
    public static CptCikti? MetindenOku(string m)
        => string.IsNullOrWhiteSpace(m) ? null
        : System.Text.Json.JsonSerializer.Deserialize<CptCikti>(m, CptProjeDosyasi.JsonAyarlari);

    public static CptCikti Kur(CptProjeModeli p)
    {
        var a = new CptCikti();
        if (p is null) return a;
        foreach (var c in p.Sondajlar)
        {
            var e = c;
            // If resampling throws, the raw sounding is exported instead, so one bad sounding does
            // not stop the whole package.
            try { e = CptYenidenOrnekleme.Uygula(c, p.Ornekleme); } catch { e = c; }
            YorumSonucu? yorum = null;
            // A failed interpretation leaves yorum null, and the readings are still exported with
            // the derived fields empty.
            try { yorum = CptYorum.Hesapla(e, p.Yorum); } catch { yorum = null; }

            var s = new CptCiktiSondaj
            {
                Ad = c.Ad,
                Easting = c.Easting,
                Northing = c.Northing,
                ZeminKotu = c.ZeminKotu,
                YassDerinligi = p.Yorum.YassDerinligi ?? c.YassDerinligi,
            };
            for (int i = 0; i < e.Okumalar.Count; i++)
            {
                var o = e.Okumalar[i];
                // Rows are matched by index. If the interpretation has fewer rows than there are
                // readings, the later readings get null Qt and Ic, VeriYetersiz and a unit weight
                // of 0.0.
                var sat = yorum is not null && i < yorum.Satirlar.Count ? yorum.Satirlar[i] : null;
                s.Okumalar.Add(new CptCiktiOkuma
                {
                    Z = o.Z,
                    QcMPa = o.QcMPa,
                    FsKPa = o.FsKPa,
                    U2KPa = o.U2KPa,
                    QtKPa = sat?.QtKPa,
                    Ic = sat?.Ic,
                    Sbt = sat?.SbtBolgesi ?? SbtBolgesi.VeriYetersiz,
                    GammaKNm3 = sat?.GammaKNm3 ?? 0.0,
                });
            }
            a.Sondajlar.Add(s);
        }
        return a;
    }
}
