/*
 * Gives p-multipliers for pile groups by row number and spacing ratio SD. The static Kaynak
 * switches the entry points: when it is Rollins2006, Satir and SatirKesirli hand over to the
 * logarithmic Rollins methods, otherwise a piecewise-linear table is used. Fractional rows are
 * interpolated between neighbouring whole rows. PCarpaniSecimi picks the value a pile uses from a
 * per-pile value, a group result or a default of 1.0.
 */
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

/// <summary>
/// p-y eğrisi P çarpanı (grup etkisi). Kaynağa göre Rollins (2006) logaritmik
/// satır formülü veya SD aralıklarına göre tablo değerleri kullanılır.
/// </summary>
public static class PCarpani
{
    /// <summary>
    /// Shared static state: setting it changes the result of every later Satir and SatirKesirli
    /// call from any caller.
    /// </summary>
    public static PCarpaniKaynagi Kaynak { get; set; }
    public const double RollinsEnAzSD = 1.5;
    public const double RollinsEnCokSD = 6.0;

    /// <summary>Tek sıra çarpanı — Rollins (2006) logaritmik formülü.</summary>
    public static double RollinsSatir(int sira, double sD, List<string>? notlar = null)
    {
        if (sira < 1) sira = 1;
        bool sinirDisi = sD < RollinsEnAzSD;
        // SD is clamped to 1.5–6 before the logarithm, so values outside that range give the edge
        // results. Example SD = 3, ln ≈ 1.099: row 1 ≈ 0.786, row 2 ≈ 0.571, rows 3 and above ≈
        // 0.409.
        double ln = Math.Log(Math.Min(RollinsEnCokSD, Math.Max(RollinsEnAzSD, sD)));
        double ham = sira == 1 ? 0.26 * ln + 0.5 : (sira == 2 ? 0.52 * ln : 0.6 * ln - 0.25);
        // The clamp also catches negative results: row 3 at SD = 1.5 gives 0.6·0.405 − 0.25 ≈
        // −0.007, which is returned as 0.
        double p = Math.Clamp(ham, 0.0, 1.0);
        if (sinirDisi && notlar != null)
            notlar.Add($"SD={sD:0.00} < {RollinsEnAzSD}: Rollins formülü sınır dışı; {RollinsEnAzSD}'da SABİT alındı.");
        if (notlar != null)
        {
            string tavan = ham > 1.0 ? " → 1.0'ta tavanlandı (sn.6 notu: 1.0'ın üstü belgelerde gerekçe gösterilmeden kullanılmamalı)" : "";
            string ustAralik = sD > RollinsEnCokSD
                ? $" (SD={sD:0.00} > {RollinsEnCokSD} sınır-dışı; 6.0'da sabit alındı)"
                : "";
            notlar.Add($"Rollins P çarpanı: sıra {sira}, SD={sD:0.00} → {p:0.00}{tavan}{ustAralik}.");
        }
        return p;
    }

    public static double RollinsSatirKesirli(double sira, double sD, List<string>? notlar = null)
    {
        if (sira <= 1.0) return RollinsSatir(1, sD, notlar);
        if (sira >= 3.0) return RollinsSatir(3, sD, notlar);
        int alt = (int)Math.Floor(sira);
        double oran = sira - alt;
        // The inner calls get no note list, so only the interpolation note is written. Example:
        // row 1.5 at SD = 3 gives 0.786 + 0.5·(0.571 − 0.786) ≈ 0.679.
        double a = RollinsSatir(alt, sD, null); double b = RollinsSatir(alt + 1, sD, null);
        double sonuc = a + oran * (b - a);
        if (notlar != null) notlar.Add($"Kesirli sıra {sira:0.00} (SD={sD:0.00}) → {sonuc:0.00}: Rollins sıra {alt} ({a:0.00}) ile sıra {alt + 1} ({b:0.00}) arası interpolasyon.");
        return sonuc;
    }

    /// <summary>Sıra KESİRLİ (1.0-3.0) olabilir; tam değer sıra bazlı, kesirli ara değer
    /// bitişik sıraların çarpanları arasında lineer interpolasyon.</summary>
    public static double SatirKesirli(double sira, double sD, List<string>? notlar = null)
    {
        if (Kaynak == PCarpaniKaynagi.Rollins2006) return RollinsSatirKesirli(sira, sD, notlar);
        if (sira <= 1.0) return Satir(1, sD, notlar);
        if (sira >= 3.0) return Satir(3, sD, notlar);
        int alt = (int)Math.Floor(sira);
        double oran = sira - alt;
        double a = Satir(alt, sD, null);
        double b = Satir(alt + 1, sD, null);
        double p = a + oran * (b - a);
        if (notlar != null)
            notlar.Add($"Kesirli sıra {sira:0.00} (SD={sD:0.00}) → {p:0.00}: sıra {alt} ({a:0.00}) ile sıra {alt + 1} ({b:0.00}) arası interpolasyon.");
        return p;
    }
    public static double Satir(int sira, double sD, List<string>? notlar = null)
    {
        if (Kaynak == PCarpaniKaynagi.Rollins2006) return RollinsSatir(sira, sD, notlar);
        if (sira < 1) sira = 1;
        // Rows 3 and above share the third table column.
        int sIdx = sira == 1 ? 0 : (sira == 2 ? 1 : 2);
        // SD ≥ 8 için tüm sıralarda çarpan 1.0 alınır.
        double[] sD3 = { 0.80, 0.40, 0.30 };
        double[] zemin = { 1.00, 0.85, 0.70 };
        double p; string aciklama;
        // Below SD = 3 the result stays at the SD = 3 entry, with no extrapolation.
        if (sD <= 3.0)
        {
            p = sD3[sIdx]; aciklama = "SD ≤ 3";
            if (sD < 3.0 - 1e-9 && notlar != null)
                notlar.Add($"SD={sD:0.00} < 3.0 aralığı kontrol dışı; 3.0 için SD ≤ 3 değeri ayrıca alındı.");
        }
        else if (sD <= 5.0)
        {
            // Example: row 2 at SD = 4 gives t = 0.5 and 0.40 + 0.5·(0.85 − 0.40) = 0.625.
            double t = (sD - 3) / 2; p = sD3[sIdx] + t * (zemin[sIdx] - sD3[sIdx]); aciklama = "3 < SD ≤ 5";
        }
        else if (sD < 8.0)
        {
            // The value rises linearly to 1.0 at SD = 8. Row 3 at SD = 6.5 gives 0.70 + 0.5·0.30 =
            // 0.85, and row 1 stays at 1.0 from SD = 5 on.
            double t = (sD - 5) / (8.0 - 5.0); p = zemin[sIdx] + t * (1 - zemin[sIdx]); aciklama = "5 ≤ SD < 8";
        }
        else
        {
            p = 1.0; aciklama = "SD ≥ 8";
        }
        if (notlar != null) notlar.Add($"P çarpanı: sıra {sira}, SD={sD:0.00} → {p:0.00} ({aciklama}).");
        return p;
    }
}

/// <summary>
/// Result of PCarpaniSecimi.Sec. HaldenGeldi marks a value taken from the per-pile state rather
/// than from the group calculation.
/// </summary>
public sealed class PCarpaniKarari
{
    public double PCarpani { get; set; } = 1.0;
    public bool HaldenGeldi { get; set; } = false;
    public string Gerekce { get; set; } = string.Empty;
}

public static class PCarpaniSecimi
{
    public static PCarpaniKarari Sec(KazikDurumu? durum, GrupOtomatikSonucu? grup)
    {
        // The order of priority is a positive per-pile value, then a computed group result, then
        // 1.0. A per-pile value at or below 1e-6 counts as not given.
        if (durum != null && durum.Var && durum.PCarpani > 1e-6)
        {
            return new PCarpaniKarari
            {
                PCarpani = durum.PCarpani,
                HaldenGeldi = true,
                Gerekce = OrtakDil.K("Kazık {0} ({1}) — P çarpanı hale HESABINDAN alındı = {5:0.00}.", durum.No, durum.Kombinasyon, durum.AciDerece, durum.SiraNo, durum.ToplamSira, durum.PCarpani),
            };
        }
        if (grup != null && grup.Hesaplandi)
        {
            return new PCarpaniKarari
            {
                PCarpani = grup.PCarpani,
                HaldenGeldi = false,
                Gerekce = OrtakDil.K("Kazık çakma sıklığı hesabı = {0:0.00} ({1})", grup.PCarpani, grup.Ozet),
            };
        }
        return new PCarpaniKarari { PCarpani = 1.0, HaldenGeldi = false, Gerekce = OrtakDil.K("P = 1.00 (çakma sıklığı portları girilmedi).") };
    }
}
