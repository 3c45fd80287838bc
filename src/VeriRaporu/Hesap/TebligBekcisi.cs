/*
 * Runs a fixed set of rule checks over a site-investigation project and its boreholes, and records
 * each outcome as a finding with one of four statuses (Uygun, Uyari, Hata, Belirsiz). Denetle runs
 * two project-level checks once and then, for each borehole, a series of per-borehole checks. All
 * checks append to one shared list, so the findings come out in call order. The checks only read
 * the model. Public helpers for coordinate and date parsing, haversine distance and a per-status
 * count sit beside the checks.
 */
using System.Globalization;
using VeriRaporu.Model;

namespace VeriRaporu.Hesap;

/// <summary>
/// Veri raporu projesi ve sondaj logları üzerinde otomatik denetimler yürütür;
/// her denetimin sonucu bir bulgu olarak listeye eklenir.
/// </summary>
public static class TebligBekcisi
{
    /// <summary>
    /// Slack added to every depth and thickness limit, so a value can pass a limit it misses by up
    /// to 0.101. For example, an SPT gap of 1.6 passes the 1.5 rule because 1.6 is not greater than
    /// 1.601.
    /// </summary>
    private const double Tolerans = 0.101;
    /// <summary>
    /// Findings come out in a fixed order: the project count and spacing findings first, then each
    /// borehole's findings in Sondajlar order. Checks that return early add nothing for that
    /// borehole.
    /// </summary>
    public static IReadOnlyList<BekciBulgusu> Denetle(VeriRaporuProjesi p)
    {
        var liste = new List<BekciBulgusu>();
        DenetleProje(p, liste);
        KonumTutarlilik(p, liste);
        foreach (var s in p.Sondajlar)
        {
            DenetleSondaj(s, liste);
            SptNumuneSayisi(s, liste);
            SptMukerrerDerinlik(s, liste);
            SahmerdanTip(s, liste);
            PresiyometreAralik(s, liste);
            NumuneBosluk(p, s, liste);
            KayaKalitesi(s, liste);
            KarotTcr(s, liste);
            GarnerexOlcumu(s, liste);
            NumunesizTabaka(s, liste);
            NumuneKalite(s, liste);
            TanimsizLejant(s, liste);
            AralikKuru(p, s, liste);
        }
        return liste;
    }
    private static void DenetleProje(VeriRaporuProjesi p, List<BekciBulgusu> l)
    {
        int n = p.Sondajlar.Count; double alan = p.Kunye.OturumAlaniM2;
        // With no usable area, the rule falls back to a flat minimum of three boreholes, reports
        // only the count, and returns before the area formula runs.
        if (alan <= 0) { l.Add(new(aqa.ath.aEN(), aqa.ath.aEn(), aqa.ath.aEO(), n >= 3 ? BekciDurumu.Uygun : BekciDurumu.Hata, QuadeLin.Ortak.OrtakDil.K(aqa.ath.aEo(), n), aqa.ath.E())); return; }
        // The rule needs three boreholes up to 300 of area, plus one more for each started 300
        // beyond that. For 650: 3 + ceil(350/300) = 5. For 600: 3 + 1 = 4.
        int gerekli = alan <= 300 ? 3 : 3 + (int)Math.Ceiling((alan - 300) / 300.0);
        l.Add(new(aqa.ath.aEN(), aqa.ath.aEn(), aqa.ath.aEO(), n >= gerekli ? BekciDurumu.Uygun : BekciDurumu.Hata, QuadeLin.Ortak.OrtakDil.K(aqa.ath.aEP(), alan.ToString(aqa.ath.bW()), gerekli, n), aqa.ath.E()));
    }
    private static void KonumTutarlilik(VeriRaporuProjesi p, List<BekciBulgusu> l)
    {
        var k = VaziyetHesabi.SondajKonumlari(p);
        // Spacing needs at least two positions, so with fewer than two the result is Belirsiz
        // instead of a pass or a fail.
        if (k.Count < 2) { l.Add(new(aqa.ath.aEp(), aqa.ath.aEQ(), aqa.ath.aEq(), BekciDurumu.Belirsiz, QuadeLin.Ortak.OrtakDil.Sec(aqa.ath.aER(), aqa.ath.aEr()), aqa.ath.E())); return; }
        double max = 0; string uK = aqa.ath.E();
        // For each borehole this finds the distance to its nearest other borehole, then keeps the
        // largest of these nearest distances and the name that produced it. Entries are skipped by
        // name equality, so two positions under the same name are never measured against each
        // other.
        foreach (var a in k)
        {
            double en = double.MaxValue;
            foreach (var b in k) if (a.Item1 != b.Item1) en = Math.Min(en, VaziyetHesabi.Uzaklik(a.Item2, b.Item2));
            if (en > max) { max = en; uK = a.Item1; }
        }
        l.Add(new(aqa.ath.aEp(), aqa.ath.aEQ(), aqa.ath.aEq(), max <= 50 ? BekciDurumu.Uygun : BekciDurumu.Uyari, QuadeLin.Ortak.OrtakDil.K(aqa.ath.aES(), max.ToString(aqa.ath.bW()), uK), aqa.ath.E()));
    }
    private static void DenetleSondaj(Sondaj s, List<BekciBulgusu> l)
    {
        // The target is the top of the first rock layer, or otherwise the drilled depth. Without a
        // positive target the SPT spacing check adds nothing.
        double hedef = DerinlikHedefi(s);
        if (hedef <= 0) return;
        if (s.Sptler.Count == 0) { l.Add(new(aqa.ath.aEs(), aqa.ath.aET(), aqa.ath.aEt(), BekciDurumu.Hata, QuadeLin.Ortak.OrtakDil.K(aqa.ath.aEU(), s.Ad, hedef.ToString(aqa.ath.cH())), s.Ad)); return; }
        var d = s.Sptler.Select(x => x.DerinlikM).OrderBy(x => x).ToList();
        var bos = new List<string>();
        // Three kinds of gap are tested, each against 1.5 + Tolerans: from the surface to the
        // first test, between consecutive tests, and from the last test to the target. For depths
        // 1.5, 3.0 and 5.0 with a target of 6.0, only the 3.0–5.0 gap (2.0 > 1.601) is listed.
        if (d[0] > 1.5 + Tolerans) bos.Add(aqa.ath.aEu() + d[0].ToString(aqa.ath.au()));
        for (int i = 1; i < d.Count; i++) if (d[i] - d[i - 1] > 1.5 + Tolerans) bos.Add(d[i - 1].ToString(aqa.ath.au()) + aqa.ath.bV() + d[i].ToString(aqa.ath.au()));
        if (hedef - d[^1] > 1.5 + Tolerans) bos.Add(d[^1].ToString(aqa.ath.au()) + aqa.ath.bV() + hedef.ToString(aqa.ath.au()));
        l.Add(new(aqa.ath.aEs(), aqa.ath.aET(), aqa.ath.aEt(), bos.Count == 0 ? BekciDurumu.Uygun : BekciDurumu.Hata,
            bos.Count == 0 ? QuadeLin.Ortak.OrtakDil.K(aqa.ath.aEv(), s.Ad, d.Count) : QuadeLin.Ortak.OrtakDil.K(aqa.ath.aEV(), s.Ad, string.Join(aqa.ath.BQ(), bos)), s.Ad));
    }
    private static void SptNumuneSayisi(Sondaj s, List<BekciBulgusu> l)
    {
        if (s.Sptler.Count == 0) return;
        // The result is Hata unless at least two SPT tests have NumuneAlindi set. Boreholes with
        // no SPT produce no finding here.
        int alinan = s.Sptler.Count(x => x.NumuneAlindi);
        l.Add(new(aqa.ath.aEW(), aqa.ath.aEw(), aqa.ath.aEt(), alinan >= 2 ? BekciDurumu.Uygun : BekciDurumu.Hata, QuadeLin.Ortak.OrtakDil.K(aqa.ath.aEX(), s.Ad, alinan), s.Ad));
    }

    private static void SptMukerrerDerinlik(Sondaj s, List<BekciBulgusu> l)
    {
        // Depths are rounded to two decimals, so 3.001 and 3.004 count as the same depth. Each key
        // is formatted invariantly and then given a decimal comma. Only repeated depths produce a
        // finding, and it is always a warning.
        var tekrar = s.Sptler.GroupBy(x => Math.Round(x.DerinlikM, 2)).Where(g => g.Count() > 1).OrderBy(g => g.Key)
            .Select(g => g.Key.ToString(aqa.ath.au(), CultureInfo.InvariantCulture).Replace('.', ',') + aqa.ath.apL() + g.Count().ToString() + aqa.ath.BC()).ToList();
        if (tekrar.Count == 0) return;
        l.Add(new(aqa.ath.aEx(), aqa.ath.aEY(), aqa.ath.aEy(), BekciDurumu.Uyari, QuadeLin.Ortak.OrtakDil.K(aqa.ath.aEZ(), s.Ad, string.Join(aqa.ath.BQ(), tekrar)), s.Ad));
    }

    private static void SahmerdanTip(Sondaj s, List<BekciBulgusu> l)
    {
        if (s.Sptler.Count == 0) return;
        // A null or blank hammer type gives a Hata about the missing type. Any other value passes
        // only if OtomatikMi accepts it.
        string tip = (s.SptSahmerdanTipi ?? aqa.ath.E()).Trim();
        if (tip.Length == 0) { l.Add(new(aqa.ath.aEz(), aqa.ath.aeA(), aqa.ath.aea(), BekciDurumu.Hata, QuadeLin.Ortak.OrtakDil.K(aqa.ath.aeB(), s.Ad), s.Ad)); return; }
        l.Add(new(aqa.ath.aEz(), aqa.ath.aeA(), aqa.ath.aea(), OtomatikMi(tip) ? BekciDurumu.Uygun : BekciDurumu.Hata, QuadeLin.Ortak.OrtakDil.K(aqa.ath.aeb(), s.Ad, tip), s.Ad));
    }

    /// <summary>
    /// Sahmerdan tipinin otomatik olarak belirtilip belirtilmediğini döndürür.
    /// </summary>
    public static bool OtomatikMi(string tip)
    {
        // Text that is empty after normalising is rejected. Either of the first two markers
        // rejects the value even when a positive marker is also present. Otherwise one of the last
        // two markers must appear.
        string n = TurkceKarsilastirmaNormalizasyonuVeUyeGorunumKurali(tip);
        if (n.Length == 0) return false;
        if (n.Contains(aqa.ath.aeC()) || n.Contains(aqa.ath.aec())) return false;
        return n.Contains(aqa.ath.aeD()) || n.Contains(aqa.ath.aed());
    }

    private static string TurkceKarsilastirmaNormalizasyonuVeUyeGorunumKurali(string? metin)
    {
        if (string.IsNullOrWhiteSpace(metin)) return aqa.ath.E();
        var sb = new System.Text.StringBuilder(metin.Length);
        foreach (char ch in metin)
        {
            if (ch == '\u0307') continue; // birleşik üst nokta (U+0307) atlanır
            // I, İ and ı all map to plain i, so dotted, dotless and case variants compare equal
            // whatever the current culture is.
            sb.Append(ch is 'I' or 'İ' or 'ı' ? 'i' : char.ToLowerInvariant(ch));
        }
        return sb.ToString();
    }

    private static void PresiyometreAralik(Sondaj s, List<BekciBulgusu> l)
    {
        // Only non-rock layers that UscsSiniflama classes as fine-grained trigger this check. Test
        // depths combine pressuremeter depths with the top depths of other tests whose Tur matches
        // case-insensitively.
        var ince = s.Tabakalar.Where(x => !x.KayaMi && UscsSiniflama.InceDaneliMi(x.Uscs)).ToList();
        if (ince.Count == 0) return;
        var d = s.Presiyometreler.Select(x => x.DerinlikM)
            .Concat(s.DigerDeneyler.Where(x => x.Tur.Equals(aqa.ath.zU(), StringComparison.OrdinalIgnoreCase)).Select(x => x.UstM))
            .OrderBy(x => x).ToList();
        double kalinlik = ince.Sum(x => x.KalinlikM);
        // When there are fine-grained layers but no tests, the warning reports their summed
        // thickness.
        if (d.Count == 0) { l.Add(new(aqa.ath.aeE(), aqa.ath.aee(), aqa.ath.aeF(), BekciDurumu.Uyari, QuadeLin.Ortak.OrtakDil.K(aqa.ath.aef(), s.Ad, kalinlik.ToString(aqa.ath.cH())), s.Ad)); return; }
        var bos = new List<string>();
        // Only gaps between consecutive test depths are checked, each against 3 + Tolerans.
        // Neither the stretch from the surface nor the stretch to the layer bottom is tested.
        for (int i = 1; i < d.Count; i++) if (d[i] - d[i - 1] > 3 + Tolerans) bos.Add(d[i - 1].ToString(aqa.ath.cH()) + aqa.ath.bV() + d[i].ToString(aqa.ath.cH()));
        l.Add(new(aqa.ath.aeE(), aqa.ath.aee(), aqa.ath.aeF(), bos.Count == 0 ? BekciDurumu.Uygun : BekciDurumu.Uyari,
            bos.Count == 0 ? QuadeLin.Ortak.OrtakDil.K(aqa.ath.aeg(), s.Ad, d.Count) : QuadeLin.Ortak.OrtakDil.K(aqa.ath.aeG(), s.Ad, string.Join(aqa.ath.BQ(), bos)), s.Ad));
    }

    private static void NumuneBosluk(VeriRaporuProjesi p, Sondaj s, List<BekciBulgusu> l)
    {
        // Midpoints of UD samples that were actually retrieved, sorted so the walk below moves
        // downward.
        var udOrtalari = s.Numuneler.Where(x => x.Tur == NumuneTuru.UD && !x.Alinamadi).Select(x => (x.UstM + x.AltM) / 2).OrderBy(x => x).ToList();
        // This adds one finding per fine-grained non-rock layer, so a borehole can receive
        // several.
        foreach (var t in s.Tabakalar.Where(x => !x.KayaMi && UscsSiniflama.InceDaneliMi(x.Uscs)))
        {
            // The layer bounds are widened by Tolerans on both sides, so a midpoint just outside
            // the layer still counts for it.
            var icinde = udOrtalari.Where(x => x >= t.UstM - Tolerans && x <= t.AltM + Tolerans).ToList();
            var sorun = new List<string>();
            if (icinde.Count == 0) sorun.Add(QuadeLin.Ortak.OrtakDil.Sec(aqa.ath.aeH(), aqa.ath.aeh()));
            else { double son = t.UstM; foreach (var m in icinde) { if (m - son > 5 + Tolerans) sorun.Add(son.ToString(aqa.ath.cH()) + aqa.ath.bV() + m.ToString(aqa.ath.cH()) + aqa.ath.aeI()); son = m; } if (t.AltM - son > 5 + Tolerans) sorun.Add(son.ToString(aqa.ath.cH()) + aqa.ath.bV() + t.AltM.ToString(aqa.ath.cH()) + aqa.ath.aeI()); }
            double tm = p.Kunye.TemelDerinligiM;
            // If the foundation depth falls inside this layer, some UD midpoint must lie within 1
            // of it. The search uses all midpoints, not only those inside the layer.
            if (tm > 0 && tm >= t.UstM && tm <= t.AltM && !udOrtalari.Any(m => Math.Abs(m - tm) <= 1)) sorun.Add(QuadeLin.Ortak.OrtakDil.K(aqa.ath.aei(), tm.ToString(aqa.ath.cH())));
            l.Add(new(aqa.ath.aeJ(), aqa.ath.aej(), aqa.ath.aeK(), sorun.Count == 0 ? BekciDurumu.Uygun : BekciDurumu.Hata,
                QuadeLin.Ortak.OrtakDil.K(aqa.ath.aek(), s.Ad, t.UstM.ToString(aqa.ath.cH()), t.AltM.ToString(aqa.ath.cH()), t.Uscs) + (sorun.Count == 0 ? QuadeLin.Ortak.OrtakDil.K(aqa.ath.aeL(), icinde.Count) : string.Join(aqa.ath.BZ(), sorun)), s.Ad));
        }
    }
    private static void KayaKalitesi(Sondaj s, List<BekciBulgusu> l)
    {
        if (s.Tabakalar.Count == 0) return;
        var k = s.Tabakalar.OrderBy(x => x.UstM).ToList();
        // The check runs only when the deepest layer by top depth is rock.
        if (!k[^1].KayaMi) return;
        double toplam = 0, son3 = 0; bool devam = true; bool suz = false;
        // The loop walks upward from the bottom through the unbroken run of rock layers and stops
        // at the first non-rock layer.
        for (int i = k.Count - 1; i >= 0 && k[i].KayaMi; i--)
        {
            var t = k[i]; toplam += t.KalinlikM;
            bool az = t.AyrismaDerecesi >= 4; suz |= az;
            // The son3 value sums sound rock from the bottom up to the first layer with weathering
            // degree 4 or more. The toplam value sums the whole rock run. For example, from the
            // bottom: 2.0 sound, then 1.0 of degree 4, then 3.0 sound gives son3 = 2, toplam = 6
            // and suz = true.
            if (az) devam = false; else if (devam) son3 += t.KalinlikM;
        }
        // The check passes with 3 of sound rock at the base, or, when weathered rock is present,
        // with 5 of rock in total. In the example, 2.101 < 3 but 6.101 ≥ 5, so it passes.
        bool ok = son3 + Tolerans >= 3 || (suz && toplam + Tolerans >= 5);
        bool buSuz = suz && son3 + Tolerans < 3;
        // This picks which limit and value the message reports: 5 and the total when the weathered
        // route applies, otherwise 3 and the sound thickness.
        double ihlal = buSuz ? 5 : 3, deger = buSuz ? toplam : son3;
        l.Add(new(aqa.ath.ael(), aqa.ath.aeM(), aqa.ath.aem(), ok ? BekciDurumu.Uygun : BekciDurumu.Hata,
            QuadeLin.Ortak.OrtakDil.K(aqa.ath.aeN(), s.Ad, buSuz ? QuadeLin.Ortak.OrtakDil.Sec(aqa.ath.aeO(), aqa.ath.aeo()) : QuadeLin.Ortak.OrtakDil.Sec(aqa.ath.eT(), aqa.ath.aen()), deger.ToString(aqa.ath.cH()), ihlal.ToString(aqa.ath.bW())), s.Ad));
    }
    private static void KarotTcr(Sondaj s, List<BekciBulgusu> l)
    {
        if (s.Karotlar.Count == 0) return;
        // Core runs with TCR below 80 are listed with their interval and percentage. Low recovery
        // is a warning, not an error.
        var d = s.Karotlar.Where(x => x.TcrYuzde < 80).Select(x => x.UstM.ToString(aqa.ath.cH()) + aqa.ath.bV() + x.AltM.ToString(aqa.ath.cH()) + aqa.ath.apl() + x.TcrYuzde.ToString(aqa.ath.bW()) + aqa.ath.BC()).ToList();
        l.Add(new(aqa.ath.aeP(), aqa.ath.aep(), aqa.ath.aeQ(), d.Count == 0 ? BekciDurumu.Uygun : BekciDurumu.Uyari,
            d.Count == 0 ? QuadeLin.Ortak.OrtakDil.K(aqa.ath.aeR(), s.Ad, s.Karotlar.Count) : QuadeLin.Ortak.OrtakDil.K(aqa.ath.aeq(), s.Ad, string.Join(aqa.ath.BQ(), d)), s.Ad));
    }
    private static void GarnerexOlcumu(Sondaj s, List<BekciBulgusu> l)
    {
        var geler = s.GarnerexOlcumleri.Where(x => !x.SuYok).ToList();
        // No readings at all is a warning. Readings that are all marked SuYok pass, since there is
        // no water level to confirm.
        if (s.GarnerexOlcumleri.Count == 0) { l.Add(new(aqa.ath.aer(), aqa.ath.aeS(), aqa.ath.aes(), BekciDurumu.Uyari, QuadeLin.Ortak.OrtakDil.K(aqa.ath.aeT(), s.Ad), s.Ad)); return; }
        if (geler.Count == 0) { l.Add(new(aqa.ath.aer(), aqa.ath.aeS(), aqa.ath.aes(), BekciDurumu.Uygun, QuadeLin.Ortak.OrtakDil.K(aqa.ath.aet(), s.Ad), s.Ad)); return; }
        // At least three readings with water are needed to judge whether the level is stable.
        if (geler.Count < 3)
        {
            l.Add(new(aqa.ath.aer(), aqa.ath.aeU(), aqa.ath.aes(), BekciDurumu.Uyari, QuadeLin.Ortak.OrtakDil.K(aqa.ath.aeu(), s.Ad, geler.Count), s.Ad));
            return;
        }
        var tarihli = geler.Select(x => (Y: x, T: Tarih(x.Tarih))).ToList();
        // One unparseable date makes the ordering unreliable, so the result is Belirsiz.
        if (tarihli.Any(x => x.T == null))
        {
            l.Add(new(aqa.ath.aer(), aqa.ath.aeU(), aqa.ath.aes(), BekciDurumu.Belirsiz, QuadeLin.Ortak.OrtakDil.K(aqa.ath.aeV(), s.Ad), s.Ad));
            return;
        }
        var sira = tarihli.OrderBy(x => x.T).ToList();
        // Only the three latest readings by date are compared.
        var son = sira.Skip(sira.Count - 3).ToList();
        // Consecutive readings must be at least two days apart. The 1e-9 margin keeps exactly two
        // days from failing through rounding.
        bool aralik = (son[1].T!.Value - son[0].T!.Value).TotalDays >= 2 - 1e-9 && (son[2].T!.Value - son[1].T!.Value).TotalDays >= 2 - 1e-9;
        // Consecutive depths must differ by less than 0.051. For example, 4.20, 4.25 and 4.22
        // pass, while 4.20 and 4.30 do not.
        bool ayni = Math.Abs(son[0].Y.DerinlikM - son[1].Y.DerinlikM) < 0.051 && Math.Abs(son[1].Y.DerinlikM - son[2].Y.DerinlikM) < 0.051;
        var d = aralik && ayni ? BekciDurumu.Uygun : BekciDurumu.Uyari;
        l.Add(new(aqa.ath.aer(), aqa.ath.aeU(), aqa.ath.aes(), d,
            d == BekciDurumu.Uygun ? QuadeLin.Ortak.OrtakDil.K(aqa.ath.aeY(), s.Ad, son[2].Y.DerinlikM.ToString(aqa.ath.au())) : QuadeLin.Ortak.OrtakDil.K(aqa.ath.aev(), s.Ad, aralik ? QuadeLin.Ortak.OrtakDil.Sec(aqa.ath.aeX(), aqa.ath.aex()) : QuadeLin.Ortak.OrtakDil.Sec(aqa.ath.aeW(), aqa.ath.aew())), s.Ad));
    }

    private static void NumunesizTabaka(Sondaj s, List<BekciBulgusu> l)
    {
        // This check is skipped when the borehole has no target depth.
        if (DerinlikHedefi(s) <= 0) return;
        var numuneOrtalari = s.Numuneler.Where(x => !x.Alinamadi && x.Tur != NumuneTuru.Su).Select(x => (x.UstM + x.AltM) / 2).OrderBy(x => x).ToList();
        // Every non-rock layer, not only fine-grained ones, needs the midpoint of some retrieved
        // non-water sample inside its Tolerans-widened bounds.
        var eksik = s.Tabakalar.Where(t => !t.KayaMi && !numuneOrtalari.Any(m => m >= t.UstM - Tolerans && m <= t.AltM + Tolerans))
            .Select(t => t.UstM.ToString(aqa.ath.cH()) + aqa.ath.bV() + t.AltM.ToString(aqa.ath.cH())).ToList();
        l.Add(new(aqa.ath.aey(), aqa.ath.aeZ(), aqa.ath.aez(), eksik.Count == 0 ? BekciDurumu.Uygun : BekciDurumu.Hata,
            eksik.Count == 0 ? QuadeLin.Ortak.OrtakDil.K(aqa.ath.aFa(), s.Ad) : QuadeLin.Ortak.OrtakDil.K(aqa.ath.aFA(), s.Ad, string.Join(aqa.ath.BQ(), eksik)), s.Ad));
    }

    private static void NumuneKalite(Sondaj s, List<BekciBulgusu> l)
    {
        var ud = s.Numuneler.Where(x => x.Tur == NumuneTuru.UD && !x.Alinamadi).ToList();
        if (ud.Count == 0) return;
        // A UD sample with KaliteSinifi zero or below counts as unclassified, which gives a
        // warning.
        int kalitesiz = ud.Count(x => x.KaliteSinifi <= 0);
        l.Add(new(aqa.ath.aFB(), aqa.ath.aFb(), aqa.ath.aFC(), kalitesiz == 0 ? BekciDurumu.Uygun : BekciDurumu.Uyari,
            kalitesiz == 0 ? QuadeLin.Ortak.OrtakDil.K(aqa.ath.aFD(), s.Ad, ud.Count) : QuadeLin.Ortak.OrtakDil.K(aqa.ath.aFc(), s.Ad, kalitesiz), s.Ad));
    }

    private static void TanimsizLejant(Sondaj s, List<BekciBulgusu> l)
    {
        if (s.Tabakalar.Count == 0) return;
        // A layer counts as undefined when Ek6Lejant.Bul returns null for its LejantId.
        int tanimsiz = s.Tabakalar.Count(x => VeriRaporu.Litoloji.Ek6Lejant.Bul(x.LejantId) is null);
        l.Add(new(aqa.ath.aFd(), aqa.ath.aFE(), aqa.ath.aFe(), tanimsiz == 0 ? BekciDurumu.Uygun : BekciDurumu.Hata,
            tanimsiz == 0 ? QuadeLin.Ortak.OrtakDil.K(aqa.ath.aFf(), s.Ad) : QuadeLin.Ortak.OrtakDil.K(aqa.ath.aFF(), s.Ad, tanimsiz), s.Ad));
    }

    private static void AralikKuru(VeriRaporuProjesi p, Sondaj s, List<BekciBulgusu> l)
    {
        double adim = p.Kunye.KisaKenarM, tm = p.Kunye.TemelDerinligiM;
        // Without a positive short side no required depth can be derived, so the result is
        // Belirsiz.
        if (adim <= 0) { l.Add(new(aqa.ath.aFG(), aqa.ath.aFg(), aqa.ath.aFH(), BekciDurumu.Belirsiz, QuadeLin.Ortak.OrtakDil.K(aqa.ath.aFh(), s.Ad), s.Ad)); return; }
        double gerekli = tm + 1.5 * adim;
        double kd = p.Kunye.KaziDerinligiM;
        // Required depth is the foundation depth plus 1.5 × the short side, raised to 1.5 × the
        // excavation depth when that is larger. With tm 2 and adim 10 this gives 17; an excavation
        // depth of 14 raises it to 21.
        if (kd > 0) gerekli = Math.Max(gerekli, kd + kd / 2);
        double derinlik = s.DerinlikM > 0 ? s.DerinlikM : s.TabakaDerinligiM;
        l.Add(new(aqa.ath.aFG(), aqa.ath.aFg(), aqa.ath.aFH(), derinlik + Tolerans >= gerekli ? BekciDurumu.Uygun : BekciDurumu.Uyari,
            QuadeLin.Ortak.OrtakDil.K(aqa.ath.aFI(), s.Ad, derinlik.ToString(aqa.ath.cH()), tm.ToString(aqa.ath.cH()), adim.ToString(aqa.ath.cH()), gerekli.ToString(aqa.ath.cH())), s.Ad));
    }

    private static double DerinlikHedefi(Sondaj s)
    {
        // This returns the top of the first rock layer in list order, not sorted order. Zero from
        // both fallbacks makes the callers skip their checks.
        foreach (var t in s.Tabakalar) if (t.KayaMi) return t.UstM;
        return s.DerinlikM > 0 ? s.DerinlikM : s.TabakaDerinligiM;
    }
    /// <summary>Ondalık derece koordinatını ayrıştırır (ayraç virgül ya da nokta olabilir).</summary>
    public static bool Koordinat(string? metin, out double deger)
    {
        deger = 0;
        if (string.IsNullOrWhiteSpace(metin)) return false;
        // Decimal input is tried first, with a comma accepted as the separator. A parsed zero is
        // reported as failure.
        if (double.TryParse(metin.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out deger))
            return deger != 0;
        // Degrees, minutes and seconds as the sample project writes them, e.g. 37°02'30.7"K; a
        // south (G) or west (B) hemisphere letter makes the value negative.
        var m = System.Text.RegularExpressions.Regex.Match(metin.Trim(),
            @"^(\d+(?:[.,]\d+)?)\s*°\s*(?:(\d+(?:[.,]\d+)?)\s*['′]\s*)?(?:(\d+(?:[.,]\d+)?)\s*(?:""|″|'')\s*)?([KDGBNSEW])?$");
        if (!m.Success) { deger = 0; return false; }
        double Sayi(System.Text.RegularExpressions.Group g) => g.Success ? double.Parse(g.Value.Replace(',', '.'), CultureInfo.InvariantCulture) : 0;
        // Degrees are required; minutes and seconds are optional. 37°02'30.7" gives 37 + 2/60 +
        // 30.7/3600 ≈ 37.04186.
        deger = Sayi(m.Groups[1]) + Sayi(m.Groups[2]) / 60 + Sayi(m.Groups[3]) / 3600;
        // S and W negate the value just as G and B do. Any other letter, or no letter, leaves it
        // positive.
        if (m.Groups[4].Value is "G" or "B" or "S" or "W") deger = -deger;
        return deger != 0;
    }
    public static double Haversine(double lat1, double lon1, double lat2, double lon2)
    {
        double a = Rad(lat2 - lat1), b = Rad(lon2 - lon1);
        double h = Math.Sin(a / 2) * Math.Sin(a / 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Sin(b / 2) * Math.Sin(b / 2);
        // Inputs are in degrees. The radius 6371008.8 is the mean Earth radius in metres, so the
        // result is in metres. Min(1, …) keeps rounding from pushing Asin outside its domain.
        return 2 * 6371008.8 * Math.Asin(Math.Min(1, Math.Sqrt(h)));
    }
    public static DateTime? Tarih(string? metin)
    {
        if (string.IsNullOrWhiteSpace(metin)) return null;
        var biçimler = new[] { aqa.ath.Vi(), aqa.ath.aFi(), aqa.ath.aFJ(), aqa.ath.aFj(), aqa.ath.aFK(), aqa.ath.aFk() };
        // The text must match one of the six formats exactly under the invariant culture. Blank
        // text or no match gives null.
        return DateTime.TryParseExact(metin.Trim(), biçimler, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;
    }
    /// <summary>
    /// Each finding is counted once under its own status, so the four counts add up to the list
    /// length.
    /// </summary>
    public static (int Uygun, int Uyari, int Hata, int Belirsiz) Ozet(IReadOnlyList<BekciBulgusu> b)
        => (b.Count(x => x.Durum == BekciDurumu.Uygun), b.Count(x => x.Durum == BekciDurumu.Uyari), b.Count(x => x.Durum == BekciDurumu.Hata), b.Count(x => x.Durum == BekciDurumu.Belirsiz));
    internal static double Rad(double d) => d * Math.PI / 180;
}
