/*
 * Turns a structural load set into load combinations and gathers a per-pile force envelope over
 * all of them. Zarf first calls KoluUygula, which folds the horizontal-force lever arm into the
 * moments. It then calls Kur on the adjusted set to list the combinations and runs
 * KazikGrupDagitim.Dagit once per combination. Each pile's largest and smallest N and largest H
 * are kept, together with the name of the combination that produced them. ZarfSonucu works out the
 * group-wide extremes from that per-pile list on demand, and notes are appended in calculation
 * order.
 */
using K = QuadeLin.Ortak.OrtakDil;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Bir kombinasyon zarfındaki kazık kuvvetlerinin özeti: her kazık için en büyük/en küçük NK,
/// en büyük HK ve servis kombinasyonundaki NK.
/// </summary>
public sealed class ZarfSonucu
{
    /// <summary>
    /// Set to true only at the very end of Zarf, so it stays false when the pile list is empty.
    /// </summary>
    public bool Hesaplandi { get; set; }

    public List<Kombinasyon> Kombinasyonlar { get; } = [];
    public List<KazikZarfi> Kaziklar { get; } = [];

    /// <summary>
    /// Each extreme returns 0 on an empty list, because Max and Min would throw on an empty
    /// sequence.
    /// </summary>
    public double EnBuyukNKn => Kaziklar.Count > 0 ? Kaziklar.Max(d => d.NMaksKn) : 0;
    public double EnKucukNKn => Kaziklar.Count > 0 ? Kaziklar.Min(d => d.NMinKn) : 0;
    public double EnBuyukHKn => Kaziklar.Count > 0 ? Kaziklar.Max(d => d.HMaksKn) : 0;
    /// <summary>
    /// Servis kombinasyonu altındaki en yüklü kazık.
    /// </summary>
    public double EnBuyukServisNKn => Kaziklar.Count > 0 ? Kaziklar.Max(d => d.NServisKn) : 0;
    /// <summary>Herhangi bir kazıkta çekme var mı?</summary>
    public bool CekmeVar => EnKucukNKn < -1e-9;
    /// <summary>
    /// Hesap sırasında üretilen açıklama notları.
    /// </summary>
    public List<string> Notlar { get; } = [];
    /// <summary>Herhangi bir kazıkta durum kaydı var mı?</summary>
    public bool DurumVar => Kaziklar.Any(d => d.Durumlar != null);

    public List<KombinasyonHali> Haller { get; } = [];
    public bool HalVar => Haller.Count > 0;

    /// <summary>En yüklü kazık (en büyük NMaks).</summary>
    public KazikZarfi? EnYuklu => Kaziklar.Count > 0
        ? Kaziklar.OrderByDescending(d => d.NMaksKn).First()
        : null;

    /// <summary>
    /// En küçük NMin değerine sahip kazık (çekmeye maruz kalacak kazıklardan en çok
    /// çekeni; hiçbir kazık çekmiyorsa bu, en az basınç alandır).
    /// </summary>
    public KazikZarfi? EnCokCekilen => Kaziklar.Count > 0
        ? Kaziklar.OrderBy(d => d.NMinKn).First()
        : null;
}

/// <summary>
/// Yapı yüklerini yük kombinasyonlarına dönüştürür: servis (G+Q), tasarım (1,4 G + 1,6 Q)
/// ve deprem yükü varsa yön birleşimli deprem kombinasyonları.
/// </summary>
public static class YukKombinasyonlari
{
    // Deprem yön birleşimleri: (Ex katsayısı, Ey katsayısı, ad eki)
    private static readonly (double kx, double ky, string ad)[] SadelestirilmisDuseyYuk =
    [
        (+1.0, +0.3, "(Ex+0,30Ey)"), (+1.0, -0.3, "(Ex-0,30Ey)"),
        (-1.0, +0.3, "(-Ex+0,30Ey)"), (-1.0, -0.3, "(-Ex-0,30Ey)"),
        (+0.3, +1.0, "(0,30Ex+Ey)"), (+0.3, -1.0, "(0,30Ex-Ey)"),
        (-0.3, +1.0, "(-0,30Ex+Ey)"), (-0.3, -1.0, "(-0,30Ex-Ey)"),
    ];

    /// <summary>
    /// When the arm is 1e-9 m or less, the same set is returned with a single note. Otherwise a new
    /// set is built with YatayKolM reset to 0, so a second call on the result returns at once and
    /// never adds the moments twice.
    /// </summary>
    public static (YukSeti set, List<string> notlar) KoluUygula(YukSeti set)
    {
        var notlar = new List<string>();
        double kol = set.YatayKolM;
        if (kol <= 1e-9)
        {
            notlar.Add(K.K(baa.bdw.aTb(), []));
            return (set, notlar);
        }
        // Yatay kuvvetler, kol uzunluğu ile çarpılarak momentlere eklenir.
        var yeni = new YukSeti
        {
            G = KolMomentiEkle(set.G, kol), Q = KolMomentiEkle(set.Q, kol),
            Ex = KolMomentiEkle(set.Ex, kol), Ey = KolMomentiEkle(set.Ey, kol),
            SdsG = set.SdsG, YatayKolM = 0, KolKaynagi = set.KolKaynagi
        };
        // Any source other than RadyeUstu or Elle falls through to the default label.
        string kaynakAd = set.KolKaynagi switch
        {
            YatayKolKaynagi.RadyeUstu => baa.bdw.aTC(),
            YatayKolKaynagi.Elle => baa.bdw.aTc(),
            _ => baa.bdw.aTD()
        };
        notlar.Add(K.K(baa.bdw.aTd(), kol, kaynakAd));
        // Walks the four load cases and adds a note only for those whose moments actually changed,
        // that is, those with a nonzero horizontal force.
        foreach (var (etiket, once, sonra) in new[]
            { (baa.bdw.We(), set.G, yeni.G), (baa.bdw.Xa(), set.Q, yeni.Q),
              (baa.bdw.aTE(), set.Ex, yeni.Ex), (baa.bdw.aTe(), set.Ey, yeni.Ey) })
        {
            // As KolMomentiEkle computes them, dMy comes from Hx and dMx comes from Hy. For
            // example, Hx = 10 kN with a 0.5 m arm gives dMy = 5 kN·m.
            double dMy = sonra.MyKnM - once.MyKnM;
            double dMx = sonra.MxKnM - once.MxKnM;
            if (Math.Abs(dMy) + Math.Abs(dMx) > 1e-9)
                notlar.Add(baa.bdw.aHI() + etiket + baa.bdw.aTF() + once.HxKn.ToString(baa.bdw.e())
                    + baa.bdw.aTf() + dMy.ToString(baa.bdw.e()) + baa.bdw.Fc() + baa.bdw.aTG()
                    + once.HyKn.ToString(baa.bdw.e()) + baa.bdw.aTg() + dMx.ToString(baa.bdw.e()) + baa.bdw.Lh());
        }
        notlar.Add(K.K(baa.bdw.aTH(), []));
        notlar.Add(K.K(baa.bdw.aTh(), []));
        return (yeni, notlar);
    }

    /// <summary>
    /// The service combination always comes first and the design combination second. Zarf relies on
    /// this order for its first-call notes.
    /// </summary>
    public static List<Kombinasyon> Kur(YukSeti set)
    {
        var liste = new List<Kombinasyon>
        {
            new(baa.bdw.aTI(), set.G + set.Q, Servis: true),
            new(baa.bdw.aTi(), set.G * 1.4 + set.Q * 1.6, Servis: false)
        };
        // Without earthquake loads there are exactly two combinations.
        if (!set.DepremVar) return liste;
        // Düşey deprem etkisi: SdsG varsa G katsayısına ±0,2·SdsG eklenir.
        double kss = set.SdsG > 1e-9 ? 0.20 * set.SdsG : 0;
        // There are 8 direction pairs, each with 2 gravity forms and 1 or 2 vertical signs, giving
        // 16 or 32 extra combinations. The total is therefore 18 or 34.
        foreach (var (kx, ky, ad) in SadelestirilmisDuseyYuk)
        {
            var yatayYuk = set.Ex * kx + set.Ey * ky;
            // The first form keeps full G and Q plus the earthquake; the second uses 0.9 G, drops
            // Q and adds the earthquake.
            foreach (var (gKd, qDus, eq) in new[] { (1.0, 1.0, baa.bdw.aJC()), (0.9, 0.0, baa.bdw.aTJ()) })
            {
                var dusey = new[] { 0.0 };
                // For example, with SdsG = 1.0, kss = 0.2, so the G factors become 1.2 and 0.8 in
                // the first form and 1.1 and 0.7 in the second.
                if (kss > 1e-9) dusey = [kss, -kss];
                foreach (double isa in dusey)
                {
                    var yuk = set.G * (gKd + isa) + set.Q * qDus + yatayYuk;
                    // The sign suffix separates the +kss and −kss variants only when a vertical
                    // effect exists.
                    string ekAd = kss <= 1e-9 ? baa.bdw.A()
                        : baa.bdw.a() + (isa > 0 ? baa.bdw.aHF() : baa.bdw.aTj()) + baa.bdw.aTK();
                    liste.Add(new Kombinasyon(eq + baa.bdw.a() + ad + ekAd, yuk, false));
                }
            }
        }
        return liste;
    }

    /// <summary>
    /// Tüm yük kombinasyonları için kazık grup dağıtımı çalıştırılır; her kazıkta en
    /// büyük/küçük NK ve en büyük HK ile bunları veren kombinasyonlar izlenir.
    /// </summary>
    public static ZarfSonucu Zarf(
        IReadOnlyList<KazikTemelleri.Domain.KazikYeri> kaziklar, YukSeti set,
        IReadOnlyList<KazikRijitligi>? rijitlik = null)
    {
        var s = new ZarfSonucu();
        // Returns with Hesaplandi still false and a single note.
        if (kaziklar.Count == 0) { s.Notlar.Add(baa.bdw.aCn()); return s; }

        // Yatay kuvvet kolu momentlere aktarılır
        var (setK, kolNotlari) = KoluUygula(set);
        s.Notlar.AddRange(kolNotlari);
        s.Kombinasyonlar.AddRange(Kur(setK));
        // Envelope entries follow the input order and are matched to shares by No. First throws if
        // a share's No is absent, and with duplicate numbers every share updates the first match.
        foreach (var d in kaziklar)
            s.Kaziklar.Add(new KazikZarfi { No = d.No, X = d.X, Y = d.Y });

        bool ilk = true;
        foreach (var c in s.Kombinasyonlar)
        {
            // Passes true only on the first call, and that call's notes are the only ones kept, so
            // the distribution notes appear once rather than once per combination.
            var grup = KazikGrupDagitim.Dagit(kaziklar, c.Yuk, ilk, rijitlik);
            if (ilk)
            {
                s.Notlar.Add(K.K(baa.bdw.aTk(), c.Ad));
                s.Notlar.AddRange(grup.Notlar);
                ilk = false;
            }
            // A combination the distribution could not compute is skipped and leaves the envelope
            // unchanged.
            if (!grup.Hesaplandi) continue;
            for (int i = 0; i < grup.Paylar.Count; i++)
            {
                var p = grup.Paylar[i];
                var kz = s.Kaziklar.First(z => z.No == p.No);
                // The comparisons are strict, so on a tie the earlier combination's name is kept.
                if (p.NKn > kz.NMaksKn) { kz.NMaksKn = p.NKn; kz.NMaksKombinasyon = c.Ad; }
                if (p.NKn < kz.NMinKn) { kz.NMinKn = p.NKn; kz.NMinKombinasyon = c.Ad; }
                if (p.HKn > kz.HMaksKn) { kz.HMaksKn = p.HKn; kz.HMaksKombinasyon = c.Ad; }
                // Kur builds only one service combination, so this value is written once.
                if (c.Servis) kz.NServisKn = p.NKn;
                // Stiffnesses are overwritten on every computed combination, so the last one's
                // values remain.
                kz.KhKnM = p.KhKnM;
                kz.KvKnM = p.KvKnM;
            }
        }
        s.Notlar.Add(baa.bdw.A());
        string kombAciklama = K.Sec(
            baa.bdw.aTL() + s.Kombinasyonlar.Count + baa.bdw.aTl(),
            baa.bdw.aTM() + s.Kombinasyonlar.Count + baa.bdw.Uc());
        string kurcaMi = K.Sec(baa.bdw.aTm(), baa.bdw.aTN());
        string sonek = baa.bdw.aTn();
        // The vertical factor is 0.2·SdsG. For example, SdsG = 0.8 gives 0.16.
        string depremEtiket = set.SdsG > 1e-9
            ? K.Sec(baa.bdw.aTP() + (0.2 * set.SdsG).ToString(baa.bdw.EN()) + baa.bdw.aTp(),
                baa.bdw.aTQ() + (0.2 * set.SdsG).ToString(baa.bdw.EN()) + baa.bdw.aTp())
            : K.Sec(baa.bdw.aTO(), baa.bdw.aTo());
        s.Notlar.Add(kombAciklama + kurcaMi + sonek + depremEtiket);
        if (set.YatayKolM > 1e-9)
            s.Notlar.Add(K.K(baa.bdw.aTq(), set.YatayKolM));

        // Both properties sort the whole list on every access, so each is read once here.
        var enYuklu = s.EnYuklu; var enCeki = s.EnCokCekilen;
        if (enYuklu != null)
            s.Notlar.Add(K.K(baa.bdw.aTR(), enYuklu.No, enYuklu.NMaksKn, enYuklu.NMaksKombinasyon));
        if (enCeki != null)
            s.Notlar.Add(baa.bdw.aTr() + enCeki.No + baa.bdw.Mf() + enCeki.NMinKn.ToString(baa.bdw.e())
                + baa.bdw.KL() + baa.bdw.Kl() + enCeki.NMinKombinasyon + baa.bdw.bD()
                + (s.CekmeVar ? baa.bdw.aTs() : baa.bdw.aTS()));
        // The H and service-N summaries come from the group-wide properties, which return 0 if no
        // pile was updated.
        s.Notlar.Add(K.K(baa.bdw.aTT(), s.EnBuyukHKn));
        s.Notlar.Add(K.K(baa.bdw.aTt(), s.EnBuyukServisNKn));
        s.Hesaplandi = true;
        return s;
    }

    /// <summary>
    /// Mx gains Hy·kol and My gains Hx·kol, while every other field is copied unchanged. For
    /// example, Hy = 20 kN with kol = 1.5 m adds 30 kN·m to Mx.
    /// </summary>
    internal static YapiYuku KolMomentiEkle(YapiYuku yuk, double kol) => new()
    {
        VKn = yuk.VKn,
        MxKnM = yuk.MxKnM + yuk.HyKn * kol,
        MyKnM = yuk.MyKnM + yuk.HxKn * kol,
        HxKn = yuk.HxKn, HyKn = yuk.HyKn, TKnM = yuk.TKnM,
        UygulamaX = yuk.UygulamaX, UygulamaY = yuk.UygulamaY
    };
}
