/*
 * Applies the placement rules for soil nail walls. It holds the accepted r = b'/b range for each
 * soil pattern, checks a FhwaRDeseni against that range, and spreads nail lengths over depth. It
 * also builds warning and report sentences for a wall. Limits given in feet are converted through
 * the Ft constant. Comparisons allow a 1e-9 tolerance, so a value exactly on a limit passes. Every
 * message is chosen through Diagnostics.Pick from two text variants.
 */
using System.Globalization;

namespace Renvefen.Core;

/// <summary>Zemin civisi yerleşimi için paylaşılan birim/kural sabitleri.</summary>
public static class ZeminCivisiYerlesim
{
    /// <summary>1 ft metre cinsinden.</summary>
    private const double Ft = 0.3048;

    /// <summary>Zemin desenine göre kabul edilen r = b'/b aralığı.</summary>
    public static (double Min, double Max) RAraligi(RDeseniZemini z) => z switch
    {
        RDeseniZemini.CokSikiIriDaneli => (0.15, 0.30),
        RDeseniZemini.KumSiltliKum => (0.25, 0.40),
        _ => (0.30, 0.45),
    };

    /// <summary>
    /// Uses the same three-way split as RAraligi. Any pattern other than the first two gets the
    /// clay name.
    /// </summary>
    public static string ZeminAdi(RDeseniZemini z) => z switch
    {
        RDeseniZemini.CokSikiIriDaneli => Diagnostics.Pick("Çok sıkı iri daneli", "Very dense coarse grained"),
        RDeseniZemini.KumSiltliKum => Diagnostics.Pick("Kum-silt", "Sand-silt"),
        _ => Diagnostics.Pick("Kil-siltli kil", "Clay-silty clay"),
    };

    /// <summary>r sınırları dışındaysa uyarı metni döndürür, değilse null.</summary>
    public static string? RDenetle(FhwaRDeseni r)
    {
        // The range is read first because both messages quote it.
        var (lo, hi) = RAraligi(r.Zemin);
        // NaN (the default meaning "not computed") or an infinite r gives a message asking for r
        // instead of a range check.
        if (!double.IsFinite(r.R))
            return string.Format(Diagnostics.Pick("Seçilen zemin deseni için r = b'/b gerekli ({0}: {1:0.00}-{2:0.00})",
                                                  "Seçilen zemin deseni için r = b'/b gerekli ({0}: {1:0.00}-{2:0.00})"),
                                 ZeminAdi(r.Zemin), lo, hi);
        // With the tolerance, sand-silt r = 0.40 passes but 0.41 is reported.
        if (r.R < lo - 1e-9 || r.R > hi + 1e-9)
            return string.Format(Diagnostics.Pick("r = {0:0.00}, {1} deseni aralığı dışında ({2:0.00}-{3:0.00})", "r = {0:0.00}, outside {1} design range ({2:0.00}-{3:0.00})"),
                                 r.R, ZeminAdi(r.Zemin), lo, hi);
        return null;
    }

    /// <summary>Derinlik dağılımı. Üst yarı: tam boy; alt yarı: r oranına doğru azalan boy,
    /// 1 dm'ye yukarı yuvarlanır.</summary>
    public static List<double> RDeseniBoylari(IReadOnlyList<double> basDerinlikleriM, double h, double l, double r)
    {
        var liste = new List<double>();
        // Depths down to half the height h keep full length l. Below that, the length falls
        // linearly and reaches r·l at depth h; it stays at r·l for greater depths.
        double yarim = 0.5 * h;
        foreach (double dmm in basDerinlikleriM)
        {
            // Example with h = 10, l = 8, r = 0.4. Depth 4 gives factor 1. Depth 7.5 gives 1 −
            // 0.6·0.5 = 0.7, so 5.6 m. Depth 12 is capped at factor 0.4, so 3.2 m. Max(yarim,
            // 1e-9) avoids division by zero when h is 0.
            double bpp = dmm <= yarim + 1e-9 ? 1.0 : 1.0 - (1.0 - r) * Math.Min(1.0, (dmm - yarim) / Math.Max(yarim, 1e-9));
            // The length is rounded up to 0.1 m. Subtracting 1e-9 keeps an exact decimetre, such
            // as 56 tenths, from being pushed up by floating-point error.
            liste.Add(Math.Ceiling(l * bpp * 10 - 1e-9) / 10);
        }
        return liste;
    }

    /// <summary>Kullanıcı için kural uyarıları.</summary>
    public static List<string> Uyarilar(ZeminCivisiSihirbazGirdisi g, ZeminCivisiDuvari duvar)
    {
        var uyarilar = new List<string>();
        // Rows are sorted by descending head elevation, so siralar[0] is the top row and
        // siralar[^1] the lowest.
        var siralar = duvar.Siralar.OrderBy(s => -s.BaslikKotu).ToList();
        // The excavation depth from the input is used when the wall's own depth is not positive.
        double derinlik = duvar.DerinlikM > 1e-9 ? duvar.DerinlikM : g.KaziDerinligiM;
        // Returns no warnings when there are no rows or no usable depth, which also keeps the
        // later Max calls and siralar[0] from running on an empty list.
        if (siralar.Count == 0 || derinlik <= 1e-9) return uyarilar;
        // Each entry is the elevation gap between neighbouring rows. With a single row the list is
        // empty, and the input's vertical spacing stands in for both extremes.
        var araliklar = new List<(CiviSirasi Ust, CiviSirasi Alt, double Fark)>();
        for (int i = 1; i < siralar.Count; i++) araliklar.Add((siralar[i - 1], siralar[i],
                                                               siralar[i - 1].BaslikKotu - siralar[i].BaslikKotu));
        double maxDusey = araliklar.Count > 0 ? araliklar.Max(x => x.Fark) : g.DuseyAralikM;
        double minDusey = araliklar.Count > 0 ? araliklar.Min(x => x.Fark) : g.DuseyAralikM;
        double maxYatay = siralar.Max(x => x.YatayAralikM);
        double minYatay = siralar.Min(x => x.YatayAralikM);
        // Takes the larger of the widest vertical gap and the widest horizontal spacing. Above 2.0
        // m it gives the first message; above 1.5 m but not above 2.0 m it gives the second.
        double duseyEnKotu = Math.Max(maxDusey, maxYatay);
        if (duseyEnKotu > 2.0 + 1e-9)
            uyarilar.Add(string.Format(Diagnostics.Pick("Düşey aralık seçimi uygun değil (z1,2,... > 6.56 ft {0:0.00} m veya z1 > 4.92 ft {1:0.00} m)",
                                                        "Vertical spacing selection is not suitable (z1,2,... > 6.56 ft {0:0.00} m or z1 > 4.92 ft {1:0.00} m)"),
                                       duseyEnKotu, maxDusey, maxYatay));
        else if (duseyEnKotu > 1.5 + 1e-9)
            uyarilar.Add(string.Format(Diagnostics.Pick("Düşey aralık en çok 4.92 ft ({0:0.00} m) olmalı",
                                                        "Vertical spacing should be at most 4.92 ft ({0:0.00} m)"),
                                       duseyEnKotu));
        // 3.5 ft is 1.0668 m. The smaller of the minimum vertical gap and the minimum horizontal
        // spacing must reach it.
        double baslikFarkEnAz = 3.5 * Ft;
        if (Math.Min(minDusey, minYatay) < baslikFarkEnAz - 1e-9)
            uyarilar.Add(string.Format(Diagnostics.Pick("Başlık kotu farkı en az 3.50 ft olmalı (şu anki minimum {0:0.00} m)",
                                                        "Head elevation difference should be at least 3.50 ft (current minimum {0:0.00} m)"),
                                       Math.Min(minDusey, minYatay)));
        // 42 ft² is about 3.90 m². Each row's horizontal spacing times its own vertical spacing is
        // compared against it.
        double alanEnBuyuk = 42.0 * Ft * Ft;
        var buyukAlanlar = siralar.Where(s => s.YatayAralikM * s.DuseyAralikM > alanEnBuyuk + 1e-9).ToList();
        if (buyukAlanlar.Count > 0)
            uyarilar.Add(string.Format(Diagnostics.Pick("Yatay ve düşey aralık çarpımı en çok 40 m² olmalı (Civi: {0}).",
                                                        "The product of horizontal and vertical spacing should be at most 40 m² (Nail: {0})."),
                                       buyukAlanlar.Max(s => s.YatayAralikM * s.DuseyAralikM), Ad(buyukAlanlar)));
        // Measured from the wall top down to the top row's head, with a limit of 3.5 ft.
        double tepeFark = duvar.TepeKotu - siralar[0].BaslikKotu;
        if (tepeFark > baslikFarkEnAz + 1e-9)
            uyarilar.Add(string.Format(Diagnostics.Pick("Duvar tepesi ile üst civi seviyesi arası en çok 3.50 ft olmalı (Fark: {0:0.00} m)",
                                                        "Distance between wall top and uppermost nail level should be at most 3.50 ft (difference: {0:0.00} m)"),
                                       tepeFark));
        // Measured from the lowest row's head down to the wall toe, with a limit of 3.0 ft (0.9144
        // m).
        if (siralar[^1].BaslikKotu - duvar.TabanKotu > 3.0 * Ft + 1e-9)
            uyarilar.Add(string.Format(Diagnostics.Pick("Duvar tabanı ile alt civi seviyesi arası en çok 3.00 ft olmalı (Fark: {0:0.00} m)",
                                                        "Distance between wall toe and lowest nail level should be at most 3.00 ft (difference: {0:0.00} m)"),
                                       siralar[^1].BaslikKotu - duvar.TabanKotu));
        var egimYuksek = siralar.Where(s => s.EgimDerece > 40.0 + 1e-9).ToList();
        // Angles outside 10°–20° land here only when they are not above 40°, so each row appears
        // in at most one of the two angle lists.
        var egimKritik = siralar.Where(s => s.EgimDerece is < 10.0 - 1e-9 or > 20.0 + 1e-9 && s.EgimDerece <= 40.0 + 1e-9).ToList();
        if (egimYuksek.Count > 0)
            uyarilar.Add(string.Format(Diagnostics.Pick("Uygulama açısı > 40° olamaz (Civi: {0}).", "Application angle can't exceed 40° (Nail: {0})."),
                                       Ad(egimYuksek)));
        if (egimKritik.Count > 0)
            uyarilar.Add(string.Format(Diagnostics.Pick("Uygulama açısı 10°–20° olacak şekilde revize edilmelidir (Civi: {0}).", "Application angle should be between 10° and 20° (Nail: {0})."),
                                       Ad(egimKritik)));
        // Allowed nail lengths run from 0.5 to 1.2 times the depth. For a depth of 8 m that is 4.0
        // m to 9.6 m.
        double maksAdimAlt = 0.5 * derinlik, maksAdimUst = 1.2 * derinlik;
        var adimAltinda = siralar.Where(s => s.BoyM < maksAdimAlt - 1e-9).ToList();
        var adimUstunde = siralar.Where(s => s.BoyM > maksAdimUst + 1e-9).ToList();
        if (adimAltinda.Count > 0)
            uyarilar.Add(string.Format(Diagnostics.Pick("Civi boyları Aralık (dm) ≥ 0.50 x Derinlik (m) olmalı (Civi: {0}, dm: {1})",
                                                        "Nail lengths should satisfy spacing(dm) ≥ 0.50 x depth(m) (Nail: {0}, dm: {1})"),
                                       Ad(adimAltinda), 0.5 * derinlik));
        if (adimUstunde.Count > 0)
            uyarilar.Add(string.Format(Diagnostics.Pick("Civi boyları Aralık (dm) ≤ 1.20 x Derinlik (m) olmalı (Civi: {0}, dm: {1})",
                                                        "Nail lengths should satisfy spacing(dm) ≤ 1.20 x depth(m) (Nail: {0}, dm: {1})"),
                                       Ad(adimUstunde), 1.2 * derinlik));
        // This line is always added once there are rows and a depth. For a depth of 8 m and a
        // longest nail of 9 m, it shows 1.125 and 5.60.
        double en = siralar.Max(s => s.BoyM);
        uyarilar.Add(string.Format(Diagnostics.Pick("Civi boyu, Derinlik (m) ≥ {0:0.00} ve Derinlik (m) ≥ {1:0.00} x Uygulama Aralığı (m) olmalı",
                                                    "Nail length should satisfy depth(m) ≥ {0:0.00} and depth(m) ≥ {1:0.00} x application spacing(m)"),
                                   en / derinlik, 0.7 * derinlik));
        return uyarilar;
    }

    /// <summary>Rapor cümleleri.</summary>
    public static List<string> RaporCumleleri(ZeminCivisiDuvari duvar)
    {
        // The result holds two sentences, or three for permanent walls. The U-bolt sentence is
        // inserted between the fixed first and last sentences.
        var cumleler = new List<string>
        {
            Diagnostics.Pick("Duvar uygulamasında civiler için metre ünitesi kullanılmıştır.",
                             "Meter unit has been used for nails in the wall application."),
        };
        if (duvar.Kullanim == CiviKullanim.Kalici)
            cumleler.Add(Diagnostics.Pick("U bulonlarda üst civiler, alt civilerin tasarımı yapıldıktan sonra bu tasarıma bağlı olarak boylandırılmalıdır.",
                                          "For U-bolts, upper nails should be sized after lower nail design is completed, based on that design."));
        cumleler.Add(Diagnostics.Pick("Bu kalkın duvar uygulaması çizimi irdelenmeli, uygulanacak iyileştirmeler (gerekiyorsa) incelenmelidir.",
                                      "This wall-application drawing should be examined; improvements to be applied (if needed) should be reviewed."));
        return cumleler;
    }

    /// <summary>
    /// Numbers are formatted with the invariant culture, so row numbers print the same in every
    /// locale.
    /// </summary>
    internal static string Ad(IEnumerable<CiviSirasi> civiler) => string.Join(", ", civiler.Select(s => s.No.ToString(CultureInfo.InvariantCulture)));
}
