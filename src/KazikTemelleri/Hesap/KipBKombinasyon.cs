/*
 * Sums, for each load combination, the end forces of the model's elements into one structure load
 * at a reference point. The moment comes only from each axial force times its offset from that
 * point. The elements' own Mx/My are summed separately and compared with it as a ratio. Kur calls
 * Ozet for every real combination. It flags the first one whose name passes ServisMi as the
 * service case, and writes summary notes.
 */
using System.Collections.Generic;
using System.Linq;
using KazikTemelleri.Domain;
using KazikTemelleri.Kopru;
using KazikTemelleri.Proje;
using KazikTemelleri.Tbdy;
using QuadeLin.Cizim;
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Kıp B: bir kombinasyonun eleman uçlarındaki yükler verilen referans noktasına toplanır.
/// Eksenel yükün referansa taşınmasıyla oluşan moment (N·Δ) yapı yükünün momentidir;
/// elemanların kendi Mx/My toplamı ayrıca tutulur ve yerel-moment payı olarak raporlanır.
/// </summary>
public static class KipBKombinasyon
{
    public static KipBOzet Ozet(KazikProjeModeli m, string kombinasyon, double refXM, double refYM)
    {
        var ozet = new KipBOzet { Ad = kombinasyon,
            Zarf = KombinasyonOkuyucu.ZarfMi(kombinasyon) };
        var yuk = new YapiYuku { UygulamaX = refXM, UygulamaY = refYM };
        double myToplam = 0, mxToplam = 0, nMyCarp = 0, nMxCarp = 0;
        // Rows whose element is not found in the model are skipped and not counted.
        foreach (var kk in m.KombinasyonYuku(kombinasyon))
        {
            var el = m.ElemanBul(kk.Eleman);
            if (el == null) continue;
            ozet.ElemanAdedi++;
            yuk.VKn += kk.NKn;
            yuk.HxKn += kk.VxKn;
            yuk.HyKn += kk.VyKn;
            yuk.TKnM += kk.TKnM;
            // toptan serme: N·Δ, Δ = eleman koordinatı - referans koordinatı
            nMxCarp += kk.NKn * (el.YM - refYM);
            // For example, N = 1000 kN at x = 2.5 m with a reference x of 0 adds My = 2500 kNm.
            nMyCarp += kk.NKn * (el.XM - refXM);
            mxToplam += kk.MxKnM;
            myToplam += kk.MyKnM;
        }
        // Referans noktasına taşınan toptan moment
        yuk.MxKnM = nMxCarp;
        // Only the N·Δ moments enter the load. The elements' own moments stay outside Yuk.
        yuk.MyKnM = nMyCarp;
        yuk.UygulamaX = refXM;
        yuk.UygulamaY = refYM;
        ozet.Yuk = yuk;
        ozet.YerelMxToplamKnM = mxToplam;
        ozet.YerelMyToplamKnM = myToplam;
        double serme = System.Math.Sqrt(nMxCarp * nMxCarp + nMyCarp * nMyCarp);
        double yerel = System.Math.Sqrt(mxToplam * mxToplam + myToplam * myToplam);
        // The local moment magnitude is divided by the N·Δ magnitude, for example 250/2500 = 0.1.
        // A local moment with no N·Δ moment gives infinity, and both near zero gives 0.
        ozet.YerelMomentPayi = serme > 1e-9 ? yerel / serme : (yerel > 1e-9 ? double.PositiveInfinity : 0.0);
        return ozet;
    }

    public static (List<Kombinasyon> Kombinasyonlar, List<KipBOzet> Ozetler, List<string> Notlar) Kur(
        KazikProjeModeli m, double refXM, double refYM)
    {
        var kombinasyonlar = new List<Kombinasyon>();
        var ozetler = new List<KipBOzet>();
        var notlar = new List<string>();
        var adlar = m.GercekKombinasyonlar();
        if (adlar.Count == 0)
        {
            notlar.Add(R.aiv);
            return (kombinasyonlar, ozetler, notlar);
        }
        // Servis kombinasyonu: adı servis kalıbına uyan ilk kombinasyon
        string? suAn = adlar.FirstOrDefault(ServisMi);
        foreach (var ad in adlar)
        {
            var oz = Ozet(m, ad, refXM, refYM);
            ozetler.Add(oz);
            // The service flag uses ordinal, case-sensitive equality with the first matching name.
            kombinasyonlar.Add(new Kombinasyon(ad, oz.Yuk, string.Equals(ad, suAn, System.StringComparison.Ordinal)));
        }
        notlar.Add(OrtakDil.K(R.aiW, new object[] { kombinasyonlar.Count }));
        if (m.ZarfKombinasyonlari().Count > 0)
            notlar.Add(R.aiw + string.Join(R.DI, m.ZarfKombinasyonlari()) + R.aiX);
        notlar.Add(suAn == null ? R.aiy : R.aix + suAn + R.aiY);
        // Infinite ratios count as 0 here, so the largest finite ratio is reported as a
        // percentage.
        double pay = ozetler.Count > 0 ? ozetler.Max(oz => double.IsInfinity(oz.YerelMomentPayi) ? 0.0 : oz.YerelMomentPayi) : 0.0;
        // Combinations whose finite ratio exceeds 0.15 are counted and reported. If there are
        // none, a different note is used.
        notlar.Add(R.aiZ + R.dJ + (100.0 * pay).ToString(R.e) + R.t
            + (ozetler.Count(oz => oz.YerelMomentPayi > 0.15 && !double.IsInfinity(oz.YerelMomentPayi)) > 0
                ? R.aJA + ozetler.Count(oz => oz.YerelMomentPayi > 0.15 && !double.IsInfinity(oz.YerelMomentPayi)) + R.aJa + R.aJB : R.aiz));
        return (kombinasyonlar, ozetler, notlar);
    }

    /// <summary>
    /// Kombinasyon adının servis kombinasyonu olup olmadığını ad kalıbına göre belirler.
    /// </summary>
    public static bool ServisMi(string ad)
    {
        // A null name is replaced before invariant upper-casing, so culture does not affect
        // matching.
        string a = (ad ?? R.A).ToUpperInvariant().Replace(R.a, R.A).Replace(R.WT, R.Wt);
        if (a.Length == 0) return false;
        // A name containing 'E' is rejected unless it also contains the R.aJb text.
        if (a.Contains('E') && !a.Contains(R.aJb)) return false;
        if (a == R.aJC || a == R.aJc || a == R.aJD || a == R.aJd) return true;
        // Besides the four exact names, any name starting with R.aJC counts as service.
        return a.StartsWith(R.aJC, System.StringComparison.Ordinal);
    }
}

/// <summary>
/// Bir kombinasyonun Kıp B özeti.
/// </summary>
public sealed class KipBOzet
{
    public string Ad { get; set; } = R.A;
    public bool Zarf { get; set; }
    public YapiYuku Yuk { get; set; } = new YapiYuku();
    public double YerelMxToplamKnM { get; set; }
    public double YerelMyToplamKnM { get; set; }
    /// <summary>|yerel moment vektörü| / |toptan serme moment vektörü|</summary>
    public double YerelMomentPayi { get; set; }
    /// <summary>
    /// Counts only combination rows whose element was found in the model.
    /// </summary>
    public int ElemanAdedi { get; set; }
    /// <summary>
    /// Read from Yuk.VKn, so it always matches the summed axial load.
    /// </summary>
    public double ToplamNKn => Yuk.VKn;
}
