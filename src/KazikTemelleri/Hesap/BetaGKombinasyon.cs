/*
 * Holds the beta·g results of each load combination and turns them into fixed-width text tables.
 * Each BetaGKombinasyonSatiri carries one combination's load components and direction, its
 * smallest, largest and mean beta·g, and a per-row summary of (row, pile number, bg, Hi) tuples.
 * BetaGKombinasyonSonucu collects these rows. Its table methods read only the stored rows, so they
 * show whatever was filled in before the call. Combinations without earthquake are printed with
 * their label only.
 */
namespace KazikTemelleri.Hesap;

/// <summary>Bir beta·g kombinasyon satırı. [SY Böl.7.4.3, 7.6.5; Gerekçe §5.4–5.5]</summary>
public sealed class BetaGKombinasyonSatiri
{
    /// <summary>Kombinasyon etiketi.</summary>
    public string Kombinasyon { get; set; } = "";
    /// <summary>Deprem kombinasyonu mu (Bölüm 7.6.5).</summary>
    public bool DepremVar { get; set; }
    public double HxKn { get; set; }
    public double HyKn { get; set; }
    public double AciDerece { get; set; }   // yük doğrultusunun açısı (derece)
    public double BetaGEnKucuk { get; set; } = 1;
    public double BetaGEnBuyuk { get; set; } = 1;
    public double BetaGOrtalama { get; set; } = 1;
    public int ToplamSira { get; set; } = 1;
    public Dictionary<int, double> KazikBetaG { get; } = new();
    public Dictionary<int, int> KazikSira { get; } = new();

    public bool AksaOturtuldu { get; set; }
    /// <summary>Aks geometrisinin x eksenine göre açısı (derece, düzlem planda, +x pozitif).</summary>
    public double SayimAcisiDerece { get; set; }

    /// <summary>Sıra özeti (sıra, kazık no, bg, Hi) — her sıra için 1 satır.</summary>
    public System.Collections.Generic.List<(int sira, int no, double bg, double Hi)> SiraOzeti { get; } = new();
}

/// <summary>Çok-kombinasyon × çok-açı (360°) × çok-sıra beta·g modülünün çıktısı. [SY §7.4.3, §7.6.5]</summary>
public sealed class BetaGKombinasyonSonucu
{
    public bool Hesaplandi { get; set; }
    public string Kip { get; set; } = "";
    public System.Collections.Generic.List<BetaGKombinasyonSatiri> Satirlar { get; } = new();
    public int AyriDegerAdedi { get; set; }
    /// <summary>
    /// An empty summary yields a default tuple whose sira is 0, so with no rows this returns 0
    /// instead of throwing.
    /// </summary>
    public int EnBuyukSira => Satirlar.SelectMany(s => s.SiraOzeti).DefaultIfEmpty().Max(x => x.sira);
    public string YonetenKombinasyon { get; set; } = "";
    public double YonetenBetaG { get; set; }

    /// <summary>Çok-sıra × beta·g tablosu, satır satır.</summary>
    public System.Collections.Generic.List<string> SiraCaprazTablosu()
    {
        int e = EnBuyukSira;
        if (e <= 0) return new System.Collections.Generic.List<string> { "" };
        var liste = new System.Collections.Generic.List<string>();
        string baslik = "";
        string ayrac  = "";
        for (int i = 1; i <= e; i++) { baslik += $"Sıra {i,-2}            "; ayrac += ""; }
        liste.Add(baslik); liste.Add(ayrac);
        foreach (var s in Satirlar)
        {
            // Non-earthquake combinations have no angle or row values, so they get the label and
            // one blank cell per row column.
            if (!s.DepremVar) { string ln = $"{Kes(s.Kombinasyon, 32), -32} "; for (int i = 1; i <= e; i++) ln += " "; liste.Add(ln); continue; }
            string sat = $"{Kes(s.Kombinasyon, 32), -32} {s.AciDerece, 5:F0}";
            for (int i = 1; i <= e; i++)
            {
                // A missing row comes back as the default tuple with sira 0. Since rows are
                // counted from 1, sira 0 marks an empty cell.
                var ozet = s.SiraOzeti.FirstOrDefault(x => x.sira == i);
                // If bg and Hi agree within 0.0005, one value is printed: bg 0.850 and Hi 0.8502
                // give 0.85. Otherwise a bg–Hi range is printed.
                sat += ozet.sira != 0 ? (Math.Abs(ozet.Hi - ozet.bg) < 0.0005 ? $"{ozet.bg, 6:F2}{ozet.no, 2}" : $"{ozet.bg:F2}–{ozet.Hi:F2}{ozet.no, 2}")
                                     : "";
            }
            liste.Add(sat);
        }
        liste.Add("");
        return liste;
    }

    /// <summary>Kısa özet tablosu.</summary>
    public System.Collections.Generic.List<string> TabloSatirlari()
    {
        var liste = new System.Collections.Generic.List<string> { "", "" };
        foreach (var s in Satirlar)
        {
            liste.Add(!s.DepremVar
                ? $"{Kes(s.Kombinasyon, 32), -32} "
                : $"{Kes(s.Kombinasyon, 32), -32} {s.AciDerece, 5:F0}{s.BetaGEnKucuk, 7:F2}{s.BetaGEnBuyuk, 8:F2}{s.BetaGOrtalama, 7:F2}{s.ToplamSira, 4}");
        }
        return liste;
    }

    public System.Collections.Generic.List<string> Notlar { get; } = new();

    /// <summary>
    /// Labels longer than n keep their first n−1 characters plus a suffix: a 40-character label
    /// with n = 32 keeps 31.
    /// </summary>
    private static string Kes(string v, int n) => v.Length > n ? v[..(n - 1)] + "" : v;
}
