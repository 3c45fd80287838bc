/*
 * Runs a staged seepage analysis for an excavation retaining wall and turns each stage's solution
 * into pore-pressure diagrams, a hydraulic heave check for each wall and a CSV export. The public
 * entry walks the project's stages, or a single default stage built from the section. For each
 * stage it clones the section model, overrides the base, the inside water level and the wall toe
 * depth, then solves either a steady case or, in time-dependent mode, geometrically growing time
 * steps seeded from the last successful stage's heads. A successful solution feeds inflow, two
 * wall diagrams and their heave checks, while a failed solution ends with the solver's notes.
 * Diagrams and heave checks read the solution at small horizontal offsets from each wall.
 */
using System.Text;
using System.Text.Json;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Ayarlar;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Fem;
using QuadeLin.Garnerex.Proje;

namespace QuadeLin.Garnerex.Hesap;

/// <summary>İksa perdesinin aşamalı sızma analizi: boşluk suyu basıncı diyagramları ve hidrolik kabarma kontrolü.</summary>
public static class IksaAnalizi
{
    /// <summary>Perdeden yatay okuma mesafesi ve düşey integrasyon adımı (m).</summary>
    public const double Epsilon = 0.05;
    /// <summary>Projedeki iksa aşamalarını sırayla çözer.</summary>

    public static List<IksaAsamaSonucu> Kos(GarnerexProjeModeli p)
    {
        var sonuclar = new List<IksaAsamaSonucu>();
        var kesit = p.Kesit.Tanim;
        // Returns an empty list when the section has no excavation definition or is not of the
        // excavation type, so callers get zero stages rather than an exception.
        if (kesit == null || !kesit.KaziVar || kesit.Tur != KesitTuru.Kazi) return sonuclar;
        // With no stages defined, one default stage takes the section's own base and inside water
        // levels.
        var asamalar = p.IksaAsamalari.Count > 0 ? p.IksaAsamalari
            : [new IksaAsamasi { Ad = OrtakDil.C(KZGarnerexT.IksaTekshambin), KaziTabanKotuM = kesit.KaziTabanKotuM, KaziIciSuKotuM = kesit.KaziIciSuKotuM }];
        // Despite its name, this is the wall toe elevation: base elevation minus the toe depth
        // below base. For example, a base at 10.0 m with 6.0 m below gives 4.0 m, and that value
        // is reused by every stage.
        var hedefMaksGomme = kesit.KaziTabanKotuM - kesit.PerdeTabanAltiM;
        IksaAsamaSonucu? onceki = null;
        for (int ai = 0; ai < asamalar.Count; ai++)
        {
            var a = asamalar[ai];
            // Each stage reports its own slice of progress, so with 4 stages the stage at index 1
            // reports from 0.25 to 0.5. The using disposes the slice when the iteration ends.
            using var pasla = Ilerleme.Asama(ai / (double)asamalar.Count, (ai + 1.0) / asamalar.Count, a.Ad);
            // The previous result is passed only in time-dependent mode, so steady runs never see
            // earlier heads.
            sonuclar.Add(Kos(p, a, hedefMaksGomme, p.IksaZamanli ? onceki : null, p.IksaZamanli));
            // Only successful stages become the seed, so a failed stage is skipped and the next
            // stage starts from the last good one.
            if (sonuclar[^1].Basarili) onceki = sonuclar[^1];
        }
        return sonuclar;
    }

    /// <summary>
    /// Solves one stage on a private copy of the section model and fills the inflow, wall diagrams,
    /// heave checks and notes. It returns early with the solver's notes when the solution fails.
    /// </summary>
    private static IksaAsamaSonucu Kos(GarnerexProjeModeli kokP, IksaAsamasi asama, double maksDerinlik,
        IksaAsamaSonucu? onceki = null, bool zamanli = false)
    {
        var sonuc = new IksaAsamaSonucu { Asama = asama };
        // Modeli klonla: aşama kendi kesit tanımını değiştirir, kök proje değişmez
        var m = JsonSerializer.Deserialize<SizmaModeli>(
            JsonSerializer.Serialize(kokP.Kesit, GarnerexProjeDosyasi.JsonAyarlari), GarnerexProjeDosyasi.JsonAyarlari)!;
        var tanim = m.Tanim;
        tanim.KaziTabanKotuM = asama.KaziTabanKotuM;
        tanim.KaziIciSuKotuM = asama.KaziIciSuKotuM;
        // The toe depth below this stage's base is recomputed so the toe elevation stays fixed
        // across stages. For example, a toe at 4.0 m and a stage base at 7.0 m give 3.0 m, and the
        // value is clamped to zero when the base is at or below the toe.
        tanim.PerdeTabanAltiM = Math.Max(0, asama.KaziTabanKotuM - maksDerinlik);
        // A Sabit flow regime is replaced with Kapali on the copy only, and the change is recorded
        // as a note.
        if (m.Ayarlar.AkisRejimi == AkisRejimi.Sabit) { m.Ayarlar.AkisRejimi = AkisRejimi.Kapali; sonuc.Notlar.Add(OrtakDil.C(KZGarnerexT.IksaAnalizyi_SabitAkisHesabaKatilmaz)); }
        // Regenerates the geometry from the modified definition and keeps only the generator notes
        // that match one of the three listed keys.
        sonuc.Notlar.AddRange(KesitUretici.Uret(tanim, m).Where(n => n.StartsWith(KZGarnerexT.IksaAnalizyi_KotToleransi, StringComparison.Ordinal) || n.Contains(KZGarnerexT.IksaAnalizyi_YaklasikSuKotu) || n.Contains(KZGarnerexT.IksaAnalizyi_PerdeTabaniniAlma)));
        sonuc.Model = m;
        // Because && binds tighter than ||, the note is added when excavation is off, or when no
        // boundary carries the top-surface description and there are no internal fixed-head lines.
        if (!tanim.KaziVar || m.SinirKosullari.All(s => s.Aciklama != QuadeLin.Ortak.KZGarnerexT.UstYuzey) && m.IcSabitYukCizgileri.Count == 0)
            sonuc.Notlar.Add(OrtakDil.C(QuadeLin.Ortak.KZGarnerexT.IksaAnalizyi_UstSinirPasifKaldi));
        // A stage with zero or negative duration falls through to the steady solve even in
        // time-dependent mode.
        if (zamanli && asama.SureGun > 0)
            KosZamanli(kokP, m, asama, sonuc, onceki);
        else
        {
            sonuc.Sizma = SizmaCozucu.Coz(m);
            if (zamanli) sonuc.Notlar.Add(OrtakDil.K("İlk aşam («{0}») uzun süreli (drenajlı) durumdur; ek süre özgün (çentilmesiz, geçiciklik-virglik) hesabında doğrudan verilir.", new object[] { asama.Ad }));
        }
        // Both branches above set Sizma, so success simply mirrors the seepage solution.
        sonuc.Basarili = sonuc.Sizma.Basarili;
        if (!sonuc.Basarili) { sonuc.Notlar.AddRange(sonuc.Sizma.Notlar); return sonuc; }

        sonuc.Kabarma = AnalizPaketi.KabarmaHesapla(m, sonuc.Sizma);
        sonuc.KaziyaDebiM3sM = KaziyaDebi(sonuc.Sizma);

        // The project's starting water level is the back-side hydrostatic reference for both
        // walls.
        var suKotu = kokP.EtkinBaslangicSuKotuM;
        // The left wall sits at the left excavation x and the right wall at the right x. The flag
        // tells Diyagram and Hyd which side lies behind the wall.
        foreach (var (xPerde, solPerde) in new[] { (tanim.KaziSolXM, true), (tanim.KaziSagXM, false) })
        {
            // The diagram bottom is the lower of the toe elevation and the stage base, so it never
            // ends above the base.
            var pd = Diyagram(m, sonuc.Sizma, xPerde, solPerde, tanim.AraziKotuM,
                Math.Min(maksDerinlik, asama.KaziTabanKotuM), asama.KaziTabanKotuM, suKotu, asama.KaziIciSuKotuM);
            sonuc.Perdeler.Add(pd);
            // The excavation width passed to the heave check is the right x minus the left x and
            // limits the prism width.
            sonuc.Hyd.Add(Hyd(m, sonuc.Sizma, pd, tanim.KaziSagXM - tanim.KaziSolXM, asama.KaziIciSuKotuM, m.Ayarlar));
        }
        // Only heave results with a non-empty summary line become notes.
        foreach (var h in sonuc.Hyd.Where(h => h.Satir.Length > 0)) sonuc.Notlar.Add(h.Satir);
        sonuc.Notlar.AddRange(AnalizPaketi.SinirEtkisi(m, sonuc.Sizma, suKotu));

        // Kazı içi su kotu kazı tabanına ağ kenar boyundan yakınsa not düşülür
        var ham = asama.KaziTabanKotuM - asama.KaziIciSuKotuM;
        // For example, a base at 5.0 m, inside water at 4.6 m and a 0.5 m target edge give 0.40 m,
        // which is noted. Water at or above the base gives zero or less and adds no note.
        if (ham > 1e-6 && ham < m.Ayarlar.HedefKenarM)
            sonuc.Notlar.Add(OrtakDil.K("Ham-zemin etkisi: perde tabanından ayak noktasına kadar {0:0.00} m ham zemin var (ağ kenarı {1:0.00} m), ayak noktası içeri ötelenir; güvenlik buna göre etkin derinlikle hesaplanır.", new object[] { ham, m.Ayarlar.HedefKenarM }));

        return sonuc;
    }

    /// <summary>Aşamalı zamanlı analiz: önceki aşamanın yük dağılımı başlangıç alınır, aşama süresi geometrik artan
    /// zaman adımlarıyla çözülür; karşılaştırma için aşamanın kararlı çözümü ayrıca hesaplanır.</summary>
    private static void KosZamanli(GarnerexProjeModeli kokP, SizmaModeli m, IksaAsamasi asama,
        IksaAsamaSonucu sonuc, IksaAsamaSonucu? onceki)
    {
        // Set before the mesh is built, so the flag stays true even when meshing fails.
        sonuc.Zamanli = true;
        // The mesh is built once and shared by the steady reference and every time step.
        var ag = AgKurucu.Kur(m, m.Ayarlar.HedefKenarM);
        if (!ag.Gecerli)
        {
            // An invalid mesh is reported as a failed solution carrying the mesh notes, and the
            // caller then stops this stage.
            sonuc.Sizma = new SizmaSonucu { Ag = ag, Basarili = false, Notlar = ag.Notlar.ToList() };
            return;
        }
        var n = ag.Dugumler.Count;
        var h0 = new double[n]; int say = 0;
        var suKotu = kokP.EtkinBaslangicSuKotuM;
        for (int d = 0; d < n; d++)
        {
            var dugum = ag.Dugumler[d];
            double x = dugum.X;
            // For nodes listed in Kopyalar, the previous solution is read 1 mm right of the stored
            // x, and for nodes in SolTarafOrijinal 1 mm left of the original x. Other nodes use
            // their own x.
            if (ag.Kopyalar.TryGetValue(d, out var kop)) x = kop.Item2 + 0.001;
            else if (ag.SolTarafOrijinal.TryGetValue(d, out var xOrij)) x = xOrij - 0.001;
            var v = onceki?.Sizma.HM(x, dugum.Y) ?? double.NaN;
            // If the offset point gives NaN, the read is retried at the node's own coordinates.
            if (double.IsNaN(v)) v = onceki?.Sizma.HM(dugum.X, dugum.Y) ?? double.NaN;
            // The count of nodes seeded from the previous stage is reported in the closing note.
            if (!double.IsNaN(v)) say++;
            // A node with no earlier value starts at the starting water level.
            h0[d] = double.IsNaN(v) ? suKotu : v;
        }
        // Checked after the loop, because with no previous stage and a NaN starting level every
        // initial head would be NaN.
        if (double.IsNaN(suKotu) && onceki == null) { sonuc.Sizma = new SizmaSonucu { Ag = ag, Basarili = false, Notlar = { OrtakDil.C(KZGarnerexT.IksaAnalizyi_EtkinSuKotuGerek) } }; return; }

        // Referans: aşamanın kararlı çözümü (zamanlı çözümün limiti)
        var kararli = SizmaCozucu.CozIc(m, null, double.NaN, ag);
        // The steady inflow is NaN when the reference solve fails, and the live-to-steady ratio
        // note is then skipped.
        sonuc.KararliDebiM3sM = kararli.Basarili ? KaziyaDebi(kararli) : double.NaN;

        // Zamanlı çözüm: süre geometrik (×1.15) artan dilimlerle, başlangıç yükleri h0 üzerinden ilerler
        var toplamSn = asama.SureGun * 86400.0;
        int adimSay = Math.Max(12, m.Ayarlar.ZamanAdimSayisi);
        // The first step comes from a geometric series, so that adimSay steps growing ×1.15 add up
        // to the total. For example, with 12 steps (1.15^12−1)/0.15 ≈ 29.0, so 10 days (864000 s)
        // start with about 29,790 s.
        double adim = toplamSn * (1.15 - 1) / (Math.Pow(1.15, adimSay) - 1);
        double zaman = 0; SizmaSonucu? son = null;
        // Two extra iterations absorb rounding, and the loop ends once elapsed time reaches the
        // total within 1e-6 s.
        for (int k = 1; k <= adimSay + 2 && zaman < toplamSn - 1e-6; k++)
        {
            // The last step is clipped so the run ends exactly at the stage duration.
            var dt = Math.Min(adim, toplamSn - zaman);
            SizmaSonucu ad;
            using (Ilerleme.Asama(Math.Min(1, (k - 1.0) / adimSay), Math.Min(1, k / (double)adimSay), OrtakDil.K("{0} — zaman adımı (t={1:0.0} g / {2:0.#} g)", new object[] { asama.Ad, (zaman + dt) / 86400.0, asama.SureGun })))
                ad = SizmaCozucu.CozIc(m, h0, dt, ag);
            // A failed step becomes the stage result and the method returns, while inflow points
            // already added stay in the series.
            if (!ad.Basarili) { sonuc.Sizma = ad; return; }
            // Each step's heads seed the next step, and the step length grows by the same ×1.15
            // factor used above.
            zaman += dt; h0 = ad.H; son = ad; adim *= 1.15;
            sonuc.DebiSerisi.Add((zaman / 86400.0, KaziyaDebi(ad)));
        }
        // Falls back to the steady reference when no time step ran.
        sonuc.Sizma = son ?? kararli;
        var debiCanli = son == null ? double.NaN : KaziyaDebi(son);
        sonuc.Notlar.Add(onceki == null
            ? OrtakDil.K("«{0}» ({1:0.#} gün) uzun süreli (drenajlı) durum — boşanma getirilerilemez; aşağıdaki ilk nicelik etki ölçütleri; perde tabanı ≈ {2:0.00} m (ilk girilmeli).", new object[] { asama.Ad, asama.SureGun, suKotu })
            : OrtakDil.K("«{0}» ≈ {1:0.#} gün içerisinde (çentilmesiz, virglik esaslı): geçiciklik (deşarj) → çentilenme → virglik canlı çözüm da bozdu; {3}/{4} düğümde önceki aşamanın («{2}») hidrostatik+durağan sığ seviyesi baz alındı (bkz. ev. 2.1.1; yaklaşık ölçütler 1–5 m).", new object[] { asama.Ad, asama.SureGun, onceki.Asama.Ad, say, n }));
        // The ratio note is written only when both inflows are defined and the steady one exceeds
        // 1e-12, which avoids dividing by near zero.
        if (!double.IsNaN(sonuc.KararliDebiM3sM) && sonuc.KararliDebiM3sM > 1e-12 && !double.IsNaN(debiCanli))
            sonuc.Notlar.Add(OrtakDil.K("«{0}»: canlı sızma (aynı zaman yarka kadar çözülmüş) {1:E2} m³/s, kararlı çözüm (geçiciklik-sonu limiti) {2:E2} m³/s ⇒ zaman yarıkası = {3:0.00}.", new object[] { asama.Ad, debiCanli, sonuc.KararliDebiM3sM, debiCanli / sonuc.KararliDebiM3sM }));
    }

    /// <summary>Kazıya giren debi (m³/s); pozitif = kazıya akış.</summary>
    public static double KaziyaDebi(SizmaSonucu s) =>
        -(s.SinirDebileri.Where(x => x.Item1.BolgeIndeksi < 0 && x.Item2 < 0).Sum(x => x.Item2)
        + s.SinirDebileri.Where(x => x.Item1.BolgeIndeksi >= 0 && x.Item1.Aciklama == KZGarnerexT.UstYuzey && x.Item2 < 0).Sum(x => x.Item2));

    /// <summary>Perde boyunca arka ve ön yüzde boşluk suyu basıncı, hidrostatik karşılığı ve etkin düşey gerilme;
    /// kotlar üstten aşağı.</summary>
    public static PerdeDiyagrami Diyagram(SizmaModeli m, SizmaSonucu s, double x, bool solPerde,
        double ustKot, double ucKot, double tabanKot, double h0, double hIc, double adim = 0.5)
    {
        var pd = new PerdeDiyagrami
        {
            PerdeAdi = solPerde ? OrtakDil.C(KZGarnerexT.SolPerde) : OrtakDil.C(KZGarnerexT.SagPerde), XM = x, SolPerde = solPerde,
            UstKotM = ustKot, UcKotM = ucKot, KaziTabanKotM = tabanKot
        };
        // For the left wall the back side is at x − Epsilon and the front at x + Epsilon, mirrored
        // for the right wall.
        double xArka = solPerde ? x - Epsilon : x + Epsilon;
        double xOn = solPerde ? x + Epsilon : x - Epsilon;
        // The descending comparer orders points top to bottom, and the set drops duplicate
        // elevations.
        var kotlar = new SortedSet<double>(Comparer<double>.Create((a, b) => b.CompareTo(a)));
        // Rounding to 6 decimals stops repeated subtraction from creating near-duplicates. For
        // example, top 10, toe 4 and step 0.5 give 10, 9.5 … 4.5, and then 4 is added below.
        for (double k = ustKot; k > ucKot + 1e-9; k -= adim) kotlar.Add(Math.Round(k, 6));
        kotlar.Add(ucKot); kotlar.Add(tabanKot);
        // Water levels inside the range are added so the hydrostatic curves break exactly at them.
        if (!double.IsNaN(h0) && h0 < ustKot && h0 > ucKot) kotlar.Add(h0);
        if (!double.IsNaN(hIc) && hIc < tabanKot && hIc > ucKot) kotlar.Add(hIc);
        const double GammaSu = 9.807;
        foreach (var k in kotlar)
        {
            // The sampling elevation is kept 1 cm inside the top and the toe, while the stored
            // point keeps the exact elevation.
            var kCl = Math.Clamp(k, ucKot + 0.01, ustKot - 0.01);
            // Negative pore pressure (suction) is clipped to zero.
            var uArka = Math.Max(0, UKpa(s, xArka, kCl, k));
            // Front-side pressure exists only at or below the excavation base and is read at least
            // 1 cm below it. Above the base it is zero.
            var uOn = k <= tabanKot + 1e-9 ? Math.Max(0, UKpa(s, xOn, Math.Min(kCl, tabanKot - 0.01), k)) : 0;
            pd.Noktalar.Add(new PerdeNoktasi
            {
                KotM = k, DerinlikM = ustKot - k,
                UArka = uArka, UOn = uOn,
                UArkaHidrostatik = double.IsNaN(h0) ? 0 : GammaSu * Math.Max(0, h0 - k),
                UOnHidrostatik = k > tabanKot + 1e-9 || double.IsNaN(hIc) ? 0 : GammaSu * Math.Max(0, hIc - k),
                SigmaVEtkinArka = SigmaVEtkin(m, s, xArka, ustKot, k, uArka) + (double.IsNaN(h0) ? 0 : GammaSu * Math.Max(0, h0 - ustKot)),
                SigmaVEtkinOn = k <= tabanKot + 1e-9 ? SigmaVEtkin(m, s, xOn, tabanKot, k, uOn) + (double.IsNaN(hIc) ? 0 : GammaSu * Math.Max(0, hIc - tabanKot)) : double.NaN
            });
        }
        return pd;
    }

    /// <summary>
    /// Turns an unreadable pressure into zero. The last argument is not used by the body.
    /// </summary>
    private static double UKpa(SizmaSonucu s, double x, double y, double hIc)
    {
        var u = s.UKpa(x, y);
        return double.IsNaN(u) ? 0 : u;
    }

    /// <summary>Etkin düşey gerilme (kPa): yüzey kotundan y kotuna birim hacim ağırlık integrali eksi boşluk suyu basıncı u.</summary>
    public static double SigmaVEtkin(SizmaModeli m, SizmaSonucu s, double x, double yuzeyKot, double y, double u)
    {
        // At or above the surface the effective stress is zero.
        if (y >= yuzeyKot - 1e-9) return 0;
        double g = 0;
        // Integrates in Epsilon-thick slices, shortening the last one. For example, surface 10 and
        // y 9.92 give the slices 10→9.95 and 9.95→9.92.
        for (double z = yuzeyKot; z > y + 1e-9; z -= Epsilon)
        {
            var z0 = Math.Max(y, z - Epsilon);
            var gamaZ = GamaB(m, s, x, (z + z0) / 2);
            // A single slice outside the mesh makes the whole result NaN.
            if (double.IsNaN(gamaZ)) return double.NaN;
            g += gamaZ * (z - z0);
        }
        // Only positive pore pressure is subtracted, so suction never raises the effective stress.
        return g - Math.Max(0, u);
    }

    private static double GamaB(SizmaModeli m, SizmaSonucu s, double x, double z)
    {
        var u = s.UcgenIndeksi(x, z);
        if (u < 0) return double.NaN;
        var mal = m.Malzemeler[s.Ag.UcgenMalzeme[u]];
        var basinc = s.UKpa(x, z);
        // The moist unit weight applies only under negative pressure and when it is defined.
        // Otherwise the saturated unit weight is used.
        return !double.IsNaN(basinc) && basinc < -1e-9 && !double.IsNaN(mal.GamaNemliKnM3) ? mal.GamaNemliKnM3 : mal.GamaDoygunKnM3;
    }

    /// <summary>Perde ucu önündeki zemin prizması için Terzaghi hidrolik kabarma kontrolü. S: ortalama aşırı boşluk suyu
    /// basıncının prizma genişliği boyunca bileşkesi; G: prizmanın etkin ağırlığı (kN/m).
    /// Fs = G/S; oran = γdst·S / (γstb·G) ≤ 1.</summary>
    public static HydSonucu Hyd(SizmaModeli m, SizmaSonucu s, PerdeDiyagrami d, double kaziGenisligi,
        double hIc, HesapAyarlari ay)
    {
        var hyd = new HydSonucu { Perde = d.PerdeAdi, GammaDst = ay.HydGammaDst, GammaStb = ay.HydGammaStb };
        // The embedment is the excavation base elevation minus the toe elevation.
        var gommeM = d.KaziTabanKotM - d.UcKotM;
        // With less than Epsilon of embedment or no inside water level, the check is skipped and
        // the summary line is the SA() text.
        if (gommeM < Epsilon || double.IsNaN(hIc)) { hyd.Satir = KZGarnerexT.SA(); return hyd; }
        // The prism width is half the embedment, capped at half the excavation width. For example,
        // 6 m embedment and a 4 m wide excavation give 2 m.
        var genislik = Math.Min(gommeM / 2, kaziGenisligi / 2);
        const double GammaSu = 9.807;
        // The front side lies toward +x for the left wall and toward −x for the right wall.
        double f = d.SolPerde ? 1 : -1;
        // Uplift is read 1 cm above the toe.
        var zUst = d.UcKotM + 0.01;
        var orts = new List<double>();
        // Eleven points from Epsilon to the full width are read, and points that give NaN are
        // dropped from the average.
        for (int i = 0; i <= 10; i++)
        {
            var x = d.XM + f * (Epsilon + (genislik - Epsilon) * i / 10.0);
            var u = s.UKpa(x, zUst);
            if (!double.IsNaN(u)) orts.Add(u);
        }
        if (orts.Count == 0) { hyd.Satir = OrtakDil.K("{0}: kaldırma basıncı okunamadı.", new object[] { d.PerdeAdi }); return hyd; }
        var uOrt = orts.Average();
        // The hydrostatic pressure at the toe from the inside water level is subtracted from the
        // average to give the excess.
        var gamaSuOrt = GammaSu * Math.Max(0, hIc - d.UcKotM);
        // The prism weight is integrated along a single vertical at mid-width.
        var xMid = d.XM + f * genislik / 2;
        double gEtkinKnM = 0;
        for (double z = d.KaziTabanKotM; z > d.UcKotM + 1e-9; z -= Epsilon)
        {
            var z0 = Math.Max(d.UcKotM, z - Epsilon);
            var idx = s.UcgenIndeksi(xMid, (z + z0) / 2);
            if (idx < 0) { gEtkinKnM = double.NaN; break; }
            var mal = m.Malzemeler[s.Ag.UcgenMalzeme[idx]];
            // Below the inside water level the buoyant weight (saturated minus water) is used.
            // Above it the moist weight applies, falling back to saturated when moist is
            // undefined.
            var gama = (z + z0) / 2 < hIc ? mal.GamaDoygunKnM3 - GammaSu
                : (double.IsNaN(mal.GamaNemliKnM3) ? mal.GamaDoygunKnM3 : mal.GamaNemliKnM3);
            gEtkinKnM += gama * (z - z0);
        }
        hyd.Hesaplandi = true;
        hyd.GenislikM = genislik; hyd.GommeM = gommeM;
        hyd.OrtalamaAsiriUKpa = uOrt - gamaSuOrt;
        // Both S and G are multiplied by the width, giving forces per metre of wall.
        hyd.SKnM = hyd.OrtalamaAsiriUKpa * genislik;
        hyd.GEtkinKnM = gEtkinKnM * genislik;
        if (double.IsNaN(hyd.GEtkinKnM))
        {
            hyd.Hukum = OrtakDil.C(KZGarnerexT.Tanimsiz);
            hyd.Satir = OrtakDil.K("{0}: G (kazı ile {1:0.00} m derinlikte perde arası {2:0.00} m) etkin zemin ağırlığı perde tabanı altında belirlenemedi; gömme/çubuğun gerçekleştiği bölgenin paftada okunduğu doğrulanmalı. S (ortalama aşırı sızma basıncı {3:0.00} kPa).", new object[] { d.PerdeAdi, gommeM, genislik, hyd.OrtalamaAsiriUKpa });
            return hyd;
        }
        // Zero or negative excess pressure means no heave check is needed, and Fs and the ratio
        // stay unset.
        if (hyd.SKnM <= 1e-9) { hyd.Hukum = OrtakDil.C(KZGarnerexT.SabitKesitYok); hyd.Satir = OrtakDil.K("{0}: sızma basıncı ({1:0.00} m gömmede, {2:0.00} kPa) aşırı basınç üretmediğinden kabarma boyutlaması gerekmez.", new object[] { d.PerdeAdi, gommeM, hyd.OrtalamaAsiriUKpa }); return hyd; }
        // For example, G = 60 and S = 20 give Fs = 3. With γdst 1.35 and γstb 0.9 the ratio is
        // 27/54 = 0.5.
        hyd.FsTerzaghi = hyd.GEtkinKnM / hyd.SKnM;
        hyd.Oran = hyd.GammaDst * hyd.SKnM / (hyd.GammaStb * hyd.GEtkinKnM);
        var karsilastirma = ay.KabarmaOlcutu == uj.wa.TM();
        // When the criterion setting equals uj.wa.TM(), the ratio must be at most 1. Otherwise Fs
        // must reach the required safety factor, and both comparisons allow a 1e-9 tolerance.
        var gecer = karsilastirma ? hyd.Oran <= 1.0 + 1e-9 : hyd.FsTerzaghi >= ay.IstenenKabarmaGuvenligi - 1e-9;
        hyd.Hukum = gecer ? OrtakDil.C(KZGarnerexT.Saglar) : OrtakDil.C(KZGarnerexT.Saglamaz);
        hyd.Satir = OrtakDil.K("{0}: gömme {1:0.00} m, Terzaghi kabarma (hidrolik heave) kesiti, kazı–perde arası genişlik {2:0.00} m: S = {3:0.00}, G = {4:0.00} kN/m; SF = {5:0.00}, oran γdst·S/γstb·G = {8:0.00} (γdst={6:0.00}, γstb={7:0.00}) → {9} {10}. Çentilme/boşanma, kabarmaya ek olarak, ev. 2.1.5 esaslı öge-bazında ayrıca sınanır (EK-1.a).",
            new object[] { d.PerdeAdi, gommeM, genislik, hyd.SKnM, hyd.GEtkinKnM, hyd.FsTerzaghi, hyd.GammaDst, hyd.GammaStb, hyd.Oran, hyd.Hukum,
                karsilastirma ? OrtakDil.C("(ölçüt: oran ≤ 1)") : OrtakDil.K("(ölçüt: Fs ≥ {0:0.0})", new object[] { ay.IstenenKabarmaGuvenligi }) });
        return hyd;
    }

    /// <summary>
    /// Builds a stage header row, then for each wall a wall row, a column header and one row per
    /// diagram point. Numbers use the invariant culture and NaN values become the SA() text.
    /// </summary>
    public static string Csv(IksaAsamaSonucu r)
    {
        var sb = new StringBuilder();
        var ic = System.Globalization.CultureInfo.InvariantCulture;
        // The stage name is quoted, and an undefined inside water level is written as the
        // SuKotuYok text.
        sb.AppendLine($"\"{r.Asama.Ad}\"; aşama kazı tabanı kotu(m);{r.Asama.KaziTabanKotuM.ToString(QuadeLin.Ortak.KZGarnerexT.BolJson6, ic)};etkin su kotu(m);{(double.IsNaN(r.Asama.KaziIciSuKotuM) ? QuadeLin.Ortak.KZGarnerexT.SuKotuYok : r.Asama.KaziIciSuKotuM.ToString(QuadeLin.Ortak.KZGarnerexT.BolJson6, ic))}");
        foreach (var pd in r.Perdeler)
        {
            sb.AppendLine($"\"{pd.PerdeAdi}\"; perde x(m);{pd.XM.ToString(QuadeLin.Ortak.KZGarnerexT.BolJson6, ic)}");
            sb.AppendLine("istasyon; derinlik(m); kot(m); u_arka(kPa); u_ön(kPa); u_net(kPa); u_hidrostatik_arka(kPa); u_hidrostatik_ön(kPa); u_net_hidrostatik(kPa); sigma_v_etkin_arka(kPa); sigma_v_etkin_ön(kPa)");
            // Values follow the same order as the header above, so a column must be added or
            // removed in both places.
            foreach (var n in pd.Noktalar)
                sb.AppendLine(string.Join(QuadeLin.Ortak.KZGarnerexT.IksaAnalizyi_VirgulBoslukluCsvAyiracNoktalama, new[] { n.DerinlikM, n.KotM, n.UArka, n.UOn, n.UNet, n.UArkaHidrostatik, n.UOnHidrostatik, n.UNetHidrostatik,
                    n.SigmaVEtkinArka, n.SigmaVEtkinOn }.Select(v => double.IsNaN(v) ? QuadeLin.Ortak.KZGarnerexT.SA() : v.ToString(QuadeLin.Ortak.KZGarnerexT.BolJson6, ic))));
            // A blank line separates the wall blocks.
            sb.AppendLine();
        }
        return sb.ToString();
    }
}

/// <summary>Planda kuyu: konum (m), debi (l/s) ve yarıçap (m).</summary>
public sealed class PlanKuyusu
{
    public string Ad { get; set; } = QuadeLin.Ortak.KZGarnerexT.PlanKuyusuAdi;
    public double XM { get; set; }
    public double YM { get; set; }
    /// <summary>
    /// The well flow rate is in l/s, while the excavation inflow elsewhere in this code is in m³/s
    /// per metre.
    /// </summary>
    public double DebiLs { get; set; }
    /// <summary>Kuyu yarıçapı (m).</summary>
    public double YaricapM { get; set; } = 0.15;
}
