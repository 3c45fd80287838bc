using QuadeLin.Korelasyon;
using U = QuadeLin.Ortak.OrtakDil;

namespace Renvefen.Core.Uygulama;

/// <summary>Bir durumun kritik kayma yüzeyi ve sunum bilgileri.</summary>
public sealed class RenvefenDurumYuzeyi
{
    public AnalysisCase Durum { get; init; }
    public string Ad { get; init; } = string.Empty;
    public SlipSurface Yuzey { get; init; } = null!;
    public IReadOnlyList<Pt> Noktalar { get; init; } = Array.Empty<Pt>();
    public double GammaRk { get; init; } = double.NaN;
    public double Gerekli { get; init; } = double.NaN;
    /// <summary>
    /// A NaN GammaRk or Gerekli makes the comparison false, so an unset entry never passes.
    /// </summary>
    public bool Gecer => GammaRk >= Gerekli;
    public bool Belirleyici { get; init; }
    public RenvefenCizgiTuru Cizgi { get; init; }
}

/// <summary>
/// Kayma yüzeylerinin sunumu: statik ve iki deprem durumunun kritik yüzeyleri
/// ayrı ayrı, her biri kendi çizgi türüyle gösterilir.
/// </summary>
public static class RenvefenDurumGosterimi
{
    /// <summary>Kritik kayma yüzeylerinin çizgi ve lejant rengi.</summary>
    public const int KritikRenk = unchecked((int)0xFFA32D2D);

    /// <summary>Durumun kayma yüzeyi çizgi türü.</summary>
    public static RenvefenCizgiTuru CizgiTuru(AnalysisCase durum) => durum switch
    {
        AnalysisCase.Static => RenvefenCizgiTuru.Duz,
        AnalysisCase.SeismicPlusKv => RenvefenCizgiTuru.Kesikli,
        _ => RenvefenCizgiTuru.Noktali,
    };

    /// <summary>
    /// Any case other than Static and SeismicPlusKv gets the downward seismic name.
    /// </summary>
    public static string DurumAdi(AnalysisCase durum) => durum switch
    {
        AnalysisCase.Static => U.T.Static.S,
        AnalysisCase.SeismicPlusKv => U.T.SeismicUp.S,
        _ => U.T.SeismicDown.S,
    };

    public static string CizgiAdi(RenvefenCizgiTuru cizgi) => cizgi switch
    {
        RenvefenCizgiTuru.Duz => U.Pick("düz", "solid"),
        RenvefenCizgiTuru.Kesikli => U.Pick("kesikli", "dashed"),
        _ => U.Pick("noktalı", "dotted"),
    };

    /// <summary>
    /// Deprem durumlarından en az birinde kritik yüzey varsa durum seçimi anlamlıdır.
    /// </summary>
    public static bool SecimAnlamli(SearchResult? arti, SearchResult? eksi)
        => arti?.Critical != null || eksi?.Critical != null;

    /// <summary>
    /// Belirleyici sonuç: güvenlik katsayısının gerekli katsayıya oranı en küçük olan.
    /// </summary>
    public static SearchResult? Belirleyici(Func<AnalysisCase, double> gerekli,
        params SearchResult?[] sonuclar)
    {
        SearchResult? sec = null;
        foreach (var s in sonuclar)
        {
            if (s?.Critical == null) continue;
            // The 1e-9 floor avoids dividing by zero or by a negative required value. Example:
            // 1.30/1.50 = 0.87 beats 1.10/1.00 = 1.10, so the lower ratio governs despite the
            // higher safety factor.
            double oran = s.Critical.FactorOfSafety / Math.Max(gerekli(s.Case), 1e-9);
            // Strict less-than keeps the earlier result on a tie, so argument order decides;
            // callers here pass static first, then plus, then minus.
            if (sec?.Critical == null
                || oran < sec.Critical.FactorOfSafety / Math.Max(gerekli(sec.Case), 1e-9))
                sec = s;
        }
        return sec;
    }

    /// <summary>Seçilen durumun sonucu; kritik yüzeyi yoksa belirleyici sonuç.</summary>
    public static SearchResult? Gosterilecek(RenvefenGosterilenDurum secim,
        Func<AnalysisCase, double> gerekli, SearchResult? statik, SearchResult? arti, SearchResult? eksi)
    {
        var belirleyici = Belirleyici(gerekli, statik, arti, eksi);
        SearchResult? istenen = secim switch
        {
            RenvefenGosterilenDurum.Statik => statik,
            RenvefenGosterilenDurum.DepremArti => arti,
            RenvefenGosterilenDurum.DepremEksi => eksi,
            _ => belirleyici,
        };
        // A chosen case without a critical surface falls back to the governing one, which is null
        // when no case has a surface.
        return istenen?.Critical != null ? istenen : belirleyici;
    }

    public static List<RenvefenDurumYuzeyi> Yuzeyler(
        SlopeModel model,
        Func<AnalysisCase, double> gerekli,
        SearchResult? statik, SearchResult? arti, SearchResult? eksi,
        Func<AnalysisCase, string>? ad = null)
    {
        ArgumentNullException.ThrowIfNull(model);
        var belirleyici = Belirleyici(gerekli, statik, arti, eksi);
        var liste = new List<RenvefenDurumYuzeyi>();
        // Order is fixed as static, plus, minus; cases without a critical surface are skipped, so
        // the list may be empty.
        foreach (var s in new[] { statik, arti, eksi })
        {
            if (s?.Critical == null) continue;
            liste.Add(new RenvefenDurumYuzeyi
            {
                Durum = s.Case,
                Ad = (ad ?? DurumAdi)(s.Case),
                Yuzey = s.Critical.Surface,
                Noktalar = TabanCizgisi(model, s.Critical.Surface),
                GammaRk = s.Critical.FactorOfSafety,
                Gerekli = gerekli(s.Case),
                Belirleyici = ReferenceEquals(s, belirleyici),
                Cizgi = CizgiTuru(s.Case),
            });
        }
        return liste;
    }

    /// <summary>
    /// Yüzey çizgilerini ve lejant satırlarını sahneye ekler.
    /// </summary>
    public static void SahneyeEkle(Scene sahne, IReadOnlyList<RenvefenDurumYuzeyi> yuzeyler)
    {
        ArgumentNullException.ThrowIfNull(sahne);
        ArgumentNullException.ThrowIfNull(yuzeyler);
        if (yuzeyler.Count == 0) return;
        // Eski ya da tekrar çağrılan aynı kritik Scene'e kaçmasın; dekoratif taban çizgileri korunur.
        sahne.Polylines.RemoveAll(p => (p.KaymaYuzeyi || p.Width > 2.0) && p.Argb == KritikRenk);
        sahne.Legend.RemoveAll(l => l.Argb == KritikRenk);
        foreach (var y in yuzeyler)
        {
            // Fewer than two points cannot form a line, and such an entry also gets no legend row.
            if (y.Noktalar.Count < 2) continue;
            sahne.Polylines.Add(new ScenePolyline
            {
                Points = y.Noktalar,
                Argb = KritikRenk,
                Width = y.Belirleyici ? 2.2 : 1.4,
                Dashed = y.Cizgi == RenvefenCizgiTuru.Kesikli,
                Dotted = y.Cizgi == RenvefenCizgiTuru.Noktali,
                KaymaYuzeyi = true,
            });
            sahne.Legend.Add(new SceneLegendItem
            {
                Text = LejantSatiri(y), Argb = KritikRenk,
                Dashed = y.Cizgi == RenvefenCizgiTuru.Kesikli,
                Dotted = y.Cizgi == RenvefenCizgiTuru.Noktali,
                Bold = y.Belirleyici,
            });
        }
    }

    /// <summary>
    /// Kayma yüzeyinin taban çizgisi: her dilimin alt-sol köşesi, sonunda son
    /// dilimin alt-sağ köşesi.
    /// </summary>
    public static IReadOnlyList<Pt> TabanCizgisi(SlopeModel model, SlipSurface yuzey)
    {
        var dilim = Slicer.Build(model, yuzey);
        var nokta = new List<Pt>();
        // An invalid or empty slice set yields an empty point list.
        if (!dilim.IsValid || dilim.Slices.Count == 0) return nokta;
        foreach (var c in dilim.Slices) nokta.Add(new Pt(c.X1, c.YBaseLeft));
        nokta.Add(new Pt(dilim.Slices[^1].X2, dilim.Slices[^1].YBaseRight));
        return nokta;
    }

    /// <summary>
    /// Lejant satırı: durum adı, çizgi türü, güvenlik katsayısı, gerekli değer ve sonuç.
    /// </summary>
    public static string LejantSatiri(RenvefenDurumYuzeyi y)
        => U.K(L.T.NKritikYuzeyRkAlRkAlSa, y.Ad, CizgiAdi(y.Cizgi), y.GammaRk, y.Gerekli,
            y.Gecer ? U.T.Pass.S : U.T.Fail.S)
           + (y.Belirleyici ? L.T.Space + U.Pick("belirleyici", "governing") : string.Empty);
}
