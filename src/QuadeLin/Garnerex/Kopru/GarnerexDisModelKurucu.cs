/*
 * Turns imported external data into a seepage project model along one of two routes. Iksa builds a
 * wall-and-stages template from a single retaining-wall record and passes it to IsSablonu. Bolgeli
 * rebuilds a zoned cross-section from polygons, finds its outer outline and assigns boundary
 * conditions through SinirlariAta. Both routes write each value they take, each assumption and
 * each missing item into the summary oz, and return null when essential data are absent. Both
 * finish by copying layer properties onto materials with AkifKatmanlariniBagla. The geometry
 * helpers compare points through KoordinatAnahtari's micrometre keys, and UyumluHaleGetir runs
 * before DisHatBul so that edges shared by neighbouring regions get identical keys.
 */
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Proje;

namespace QuadeLin.Garnerex.Kopru;

/// <summary>
/// Dış programdan aktarılan iksa, kesit, tabaka ve sondaj bilgisini Yaş sızma
/// modeline dönüştürür. Tabaka sınıfı <see cref="ZeminSinifiTahmini"/> ile tahmin edilir.
/// </summary>
public static class GarnerexDisModelKurucu
{
    /// <summary>İksa verisinden perde kesiti ve iksa aşamaları üretir.</summary>
    public static GarnerexProjeModeli? Iksa(GarnerexDisVeri v, GarnerexAktarimOzeti oz)
    {
        // Without a wall record nothing can be built, so the gap is reported and null is returned.
        var g = v.Iksa;
        if (g == null)
        {
            oz.Gelmeyen.Add(OrtakDil.C(-536247204));
            return null;
        }

        // The wall top elevation serves as ground elevation, and every depth below is measured
        // downward from it.
        double araziKotu = g.DuvarUstKotuM;
        // If no finite final depth is given, the deepest value among the stage list and the plain
        // depth list is used. With both lists empty this gives 0, which the next check rejects.
        double ain = double.IsFinite(g.SonKaziDerinligiM) ? g.SonKaziDerinligiM
            : (g.Asamalar.Select(a => a.KaziDerinligiM).Concat(g.AsamaKaziDerinlikleriM).DefaultIfEmpty(0).Max());
        // A depth of 5 cm or less counts as no excavation.
        if (ain <= 0.05)
        {
            oz.Gelmeyen.Add(OrtakDil.C(-77970630));
            return null;
        }

        // If no wall length is given, it is top minus tip elevation. For example, top 100 and tip
        // 82 give 18 m, and with ain 12 the embedment is 6. Math.Max keeps the embedment at 0 when
        // the wall is shorter than the excavation.
        double duvarBoyu = double.IsFinite(g.DuvarBoyuM) ? g.DuvarBoyuM : araziKotu - g.DuvarUcKotuM;
        double gomme = Math.Max(0, duvarBoyu - ain);
        oz.Gelen.Add(OrtakDil.K(1543517269, g.CepheAdi, string.IsNullOrWhiteSpace(g.DuvarTipi) ? OrtakDil.C(-187209076) : g.DuvarTipi, duvarBoyu, araziKotu, araziKotu - duvarBoyu, ain, gomme));

        // Pile diameter and spacing take precedence, and wall thickness is reported only when the
        // pile data are incomplete.
        if (double.IsFinite(g.KazikCapiM) && double.IsFinite(g.KazikAraligiM))
            oz.Gelen.Add(OrtakDil.K(302415972, g.KazikCapiM, g.KazikAraligiM, g.Gecirimsiz ? OrtakDil.C(-101290563) : OrtakDil.C(-894264049)));
        else if (double.IsFinite(g.DuvarKalinligiM))
            oz.Gelen.Add(OrtakDil.K(-1239207826, g.DuvarKalinligiM, g.Gecirimsiz ? OrtakDil.C(-2111191114) : OrtakDil.C(-1938158046)));

        // Aşamalar: yinelenen ve kazı derinliği sıfır olan adımlar atlanır.
        var asamalar = (g.Asamalar.Count > 0 ? g.Asamalar
                : g.AsamaKaziDerinlikleriM.Select(d => new GarnerexDisIksaAsamasi { KaziDerinligiM = d }).ToList())
            .Where(a => a.KaziDerinligiM > 0.05 && a.KaziDerinligiM <= ain + 1e-6)
            .GroupBy(a => Math.Round(a.KaziDerinligiM, 3)).Select(g => g.Last()).OrderBy(a => a.KaziDerinligiM).ToList();
        // Stages are kept only above or at ain, merged by depth rounded to 1 mm with the later one
        // winning, and sorted. If the deepest one stops short of ain, a final stage is appended.
        // For example, 3, 3.0004 and 6 with ain 8 become 3, 6 and 8.
        if (asamalar.Count == 0 || asamalar[^1].KaziDerinligiM < ain - 1e-6)
            asamalar.Add(new GarnerexDisIksaAsamasi { Ad = OrtakDil.C(-2115022857), KaziDerinligiM = ain });
        // Reports the stage count and the depths joined with the culture-specific separator.
        oz.Gelen.Add(OrtakDil.K(-1363342933, asamalar.Count, string.Join(OrtakDil.a(), asamalar.Select(a => a.KaziDerinligiM.ToString(OrtakDil.bU())))));

        // Su ve gömme
        double suKotu;
        double suTabanAlti; // su kotunun kazı tabanının altında kalma miktarı
        // The rear water depth comes from the wall record when SuVar is set, else from the boring,
        // else 1 m below the wall tip. For example, ain 12 and gomme 6 give 19.
        if (g.SuVar)
        {
            // A negative depth is clamped to 0, which puts the water at ground level.
            suKotu = Math.Max(0, g.ArkaSuDerinligiM);
            oz.Gelen.Add(OrtakDil.K(-608910239, g.ArkaSuDerinligiM, g.OnSuDerinligiM));
        }
        else if (Sondaj(v) is double ydYok)
        {
            suKotu = ydYok;
            oz.Kabul.Add(OrtakDil.K(-1518876230, ydYok));
        }
        else
        {
            suKotu = ain + gomme + 1.0;
            oz.Kabul.Add(OrtakDil.K(1881306216, suKotu));
        }
        // ds is the front water depth, known only when SuVar is set. suTabanAlti is how far that
        // water lies below the excavation base, for example 14 − 12 = 2. Water above the base
        // gives 0, and an unknown depth gives an assumed 0.5.
        double ds = g.SuVar ? g.OnSuDerinligiM : double.NaN;
        if (double.IsFinite(ds) && ds >= ain) suTabanAlti = ds - ain;
        else if (double.IsFinite(ds)) suTabanAlti = 0;
        else { suTabanAlti = 0.5; oz.Kabul.Add(OrtakDil.C(99813271)); }

        // Kazı genişliği
        double kaziGenisligi;
        // Widths of 0.5 m or less are treated as missing, and 20 m is assumed instead.
        if (double.IsFinite(g.KaziGenisligiM) && g.KaziGenisligiM > 0.5)
        {
            kaziGenisligi = g.KaziGenisligiM;
            oz.Gelen.Add(string.IsNullOrWhiteSpace(g.KaziGenisligiKaynagi)
                ? OrtakDil.K(-1230704760, kaziGenisligi) : OrtakDil.K(-826173087, kaziGenisligi, g.KaziGenisligiKaynagi));
        }
        else { kaziGenisligi = 20.0; oz.Kabul.Add(OrtakDil.C(-1446117089)); }

        // YassDerinligiM receives the water depth suKotu, not an elevation. KaziUzunluguM stays
        // NaN when the facade length is missing or not positive.
        var sablon = new IksaSablonu
        {
            AraziKotuM = araziKotu,
            YassDerinligiM = suKotu,
            KaziGenisligiM = kaziGenisligi,
            GommeM = gomme,
            SuTabanAltiM = suTabanAlti,
            AsamaDerinlikleriM = asamalar.Select(a => a.KaziDerinligiM).ToList(),
            KaziUzunluguM = double.IsFinite(g.CepheUzunluguM) && g.CepheUzunluguM > 0 ? g.CepheUzunluguM : double.NaN
        };

        // Collects exactly the layers accepted into sablon.Tabakalar, in the same order, so
        // AkifKatmanlariniBagla later sees the same sequence.
        var eslesen = new List<GarnerexDisTabaka>();
        foreach (var t in g.Tabakalar.OrderBy(t => t.UstDerinlikM))
        {
            // Layers with zero or inverted thickness are dropped.
            if (t.AltDerinlikM <= t.UstDerinlikM + 1e-6) continue;
            double alt = araziKotu - t.AltDerinlikM;
            // Each accepted layer must end strictly lower than the previous one. For example, two
            // layers both ending at 5 m keep only the first.
            if (sablon.Tabakalar.Count > 0 && alt >= sablon.Tabakalar[^1].AltKotuM - 1e-9) continue; // yinelenen/ters
            sablon.Tabakalar.Add(new SablonTabakasi
            {
                Ad = string.IsNullOrWhiteSpace(t.Ad) ? t.Uscs : t.Ad,
                AltKotuM = alt,
                Sinif = ZeminSinifiTahmini.Bul(t.Uscs, t.Ad),
                GamaDoygunKnM3 = t.GamaDoygunKnM3 > 0 ? t.GamaDoygunKnM3 : double.NaN,
                GamaNemliKnM3 = t.GamaDoğalKnM3 > 0 ? t.GamaDoğalKnM3 : double.NaN
            });
            eslesen.Add(t);
        }
        // With no usable layer, IsSablonu has no soil to build, so null is returned.
        if (sablon.Tabakalar.Count == 0)
        {
            oz.Gelmeyen.Add(OrtakDil.C(1003928221));
            return null;
        }
        oz.Gelen.Add(OrtakDil.K(355053009, sablon.Tabakalar.Count));

        // Model sınırı: en alt tabaka duvar ucunun yeterince altına uzatılır.
        double modelSiniri = araziKotu - ain - gomme - Math.Max(5, 0.5 * Math.Max(duvarBoyu, ain));
        // The model bottom is the wall tip minus max(5, half of the longer of wall length and
        // depth). For example, ground 100, ain 12, gomme 6 and wall 18 give 100 − 18 − 9 = 73.
        // Only the deepest layer is extended, and only when it ends above this level.
        if (sablon.Tabakalar[^1].AltKotuM > modelSiniri)
        {
            oz.Kabul.Add(OrtakDil.K(-792097426, sablon.Tabakalar[^1].Ad, sablon.Tabakalar[^1].AltKotuM, modelSiniri));
            sablon.Tabakalar[^1].AltKotuM = modelSiniri;
        }

        // Denetle returns problem messages, and any of them aborts the import with the messages
        // reported as missing.
        var denetim = IsSablonu.Denetle(sablon);
        if (denetim.Count > 0)
        {
            oz.Gelmeyen.AddRange(denetim);
            return null;
        }

        // The section name is replaced by a facade-based name only when a facade name exists.
        var model = IsSablonu.Iksa(sablon);
        var kesit = model.Kesit;
        kesit.Ad = string.IsNullOrWhiteSpace(g.CepheAdi) ? kesit.Ad : OrtakDil.K(1563211548, g.CepheAdi);

        // İç su seviyesi programı: kazı içi su kotu arka su kotunu aşmaz.
        double arkaSuKotu = araziKotu - suKotu;
        // Stages are paired with model stages by index, up to the shorter list. The inner water
        // level comes from the stage's own inner water depth, or else from the front depth when it
        // is shallower than the stage's excavation. It is capped at the rear water elevation, so
        // ground 100, rear depth 3 and inner depth 2 give 97, not 98. Otherwise the IsSablonu
        // value is kept.
        for (int i = 0; i < asamalar.Count && i < model.IksaAsamalari.Count; i++)
        {
            var za = asamalar[i];
            if (!string.IsNullOrWhiteSpace(za.Ad)) model.IksaAsamalari[i].Ad = za.Ad;
            if (double.IsFinite(za.IcSuDerinligiM))
                model.IksaAsamalari[i].KaziIciSuKotuM = Math.Min(arkaSuKotu, araziKotu - za.IcSuDerinligiM);
            else if (double.IsFinite(ds) && ds < za.KaziDerinligiM)
                model.IksaAsamalari[i].KaziIciSuKotuM = Math.Min(arkaSuKotu, araziKotu - ds);
        }
        // The section definition takes the inner water level of the last stage.
        if (kesit.Tanim is { } tn && model.IksaAsamalari.Count > 0)
            tn.KaziIciSuKotuM = model.IksaAsamalari[^1].KaziIciSuKotuM;
        // An assumption is recorded when several stages exist but none has its own inner water
        // depth.
        if (asamalar.All(a => !double.IsFinite(a.IcSuDerinligiM)) && asamalar.Count > 1)
            oz.Kabul.Add(OrtakDil.C(-654091205));

        // Perde geçirimsizliği
        if (!g.Gecirimsiz && kesit.Tanim is { } tanim)
        {
            // For a pervious wall, the excavation-side face flag is turned off and the section
            // geometry is regenerated from the changed definition.
            tanim.KaziYanYuzuPerde = false;
            KesitUretici.Uret(tanim, kesit);
            oz.Kabul.Add(OrtakDil.C(-989425697));
        }
        else oz.Gelen.Add(OrtakDil.C(-1361359325));

        // This assumption line is added on every successful import.
        oz.Kabul.Add(OrtakDil.C(969030781));
        // Jet grout data are reported under Gelmeyen together with their depth and width.
        if (g.JetGroutVar)
            oz.Gelmeyen.Add(OrtakDil.K(1228288665, g.JetGroutDerinlikM, g.JetGroutGenislikM));
        // Support notes are passed to Bilgi unchanged.
        foreach (var bilgi in g.DestekBilgisi) oz.Bilgi.Add(bilgi);

        // Pairs section materials with the accepted layers by index.
        AkifKatmanlariniBagla(kesit.Malzemeler, eslesen, oz);
        model.Yass.SondajAdi = OrtakDil.K(-134962206, g.CepheAdi);
        model.Yass.AraziKotuM = araziKotu;
        // Without SuVar the start depth comes from the boring and is null when there are no
        // borings.
        model.Yass.BaslangicDerinligiM = g.SuVar ? suKotu : Sondaj(v);
        return model;
    }

    /// <summary>Kesit verisinden bölgeli zemin ve sınır koşullarıyla model üretir.</summary>
    public static GarnerexProjeModeli? Bolgeli(GarnerexDisVeri v, GarnerexAktarimOzeti oz, bool renvefen)
    {
        var k = v.Kesit;
        if (k == null)
        {
            oz.Gelmeyen.Add(OrtakDil.C(-23369223));
            return null;
        }

        // The renvefen flag alone chooses the job type, and the section is filled in place through
        // m.
        var model = new GarnerexProjeModeli { IsTipi = renvefen ? IsTipi.Renvefen : IsTipi.Iksa };
        var m = model.Kesit;
        m.Ad = string.IsNullOrWhiteSpace(k.Ad) ? m.Ad : k.Ad;
        // Materials start with names only, and their properties are filled at the end by index
        // against k.Malzemeler.
        foreach (var t in k.Malzemeler)
            m.Malzemeler.Add(new ZeminMalzemesi { Ad = string.IsNullOrWhiteSpace(t.Ad) ? t.Uscs : t.Ad });

        // Bölgeler: ardışık yinelenen köşeler ve kapanış köşesi atılır.
        foreach (var bg in k.Bolgeler)
        {
            var koseler = new List<Nk>();
            foreach (var kt in bg.Koseler)
            {
                var nokta = new Nk(kt.X, kt.Z);
                // Consecutive vertices closer than 1e-7 are merged.
                if (koseler.Count == 0 || koseler[^1].Uzaklik(nokta) > 1e-7) koseler.Add(nokta);
            }
            // A closing vertex equal to the first is removed, because the ring is closed
            // implicitly by modulo indexing elsewhere.
            if (koseler.Count > 1 && koseler[0].Uzaklik(koseler[^1]) < 1e-7) koseler.RemoveAt(koseler.Count - 1);
            // Polygons with fewer than three vertices or almost no area are skipped without a
            // report.
            if (koseler.Count < 3 || Geometri.Alan(koseler) < 1e-6) continue;
            // A region whose material index is out of range is reported by name and skipped.
            if (bg.MalzemeIndeksi < 0 || bg.MalzemeIndeksi >= m.Malzemeler.Count)
            {
                oz.Gelmeyen.Add(OrtakDil.K(-681825315, bg.Ad));
                continue;
            }
            // Vertices are stored counterclockwise, whatever their input orientation.
            m.Bolgeler.Add(new MalzemeBolgesi
            {
                Ad = string.IsNullOrWhiteSpace(bg.Ad) ? m.Malzemeler[bg.MalzemeIndeksi].Ad : bg.Ad,
                Koseler = Geometri.SaatTersineCevir(koseler),
                MalzemeIndeksi = bg.MalzemeIndeksi
            });
        }
        if (m.Bolgeler.Count == 0)
        {
            oz.Gelmeyen.Add(OrtakDil.C(-45837335));
            return null;
        }

        // Komşu bölgelerin paylaştığı kenarlarda ortak düğüm kullan.
        UyumluHaleGetir(m.Bolgeler);

        // More than one ring means holes or detached pieces. Only the largest ring becomes the
        // outline, and the rest are reported.
        var (disHat, delikSayisi) = DisHatBul(m.Bolgeler);
        if (disHat.Count < 3)
        {
            oz.Gelmeyen.Add(OrtakDil.C(1485764647));
            return null;
        }
        m.DisHat = disHat;
        if (delikSayisi > 1) oz.Gelmeyen.Add(OrtakDil.K(1935011897, delikSayisi));
        oz.Gelen.Add(OrtakDil.K(1404262790, m.Bolgeler.Count, m.Malzemeler.Count, disHat.Count));

        // Arazi hattı: kesit düzlemindeki yüzey çizgisinden (derinlik dönüşümü yok).
        var arazi = k.AraziCizgisi.Select(n => new Nk(n.X, n.Z)).ToList();
        // With fewer than two ground points, the ground is taken from the top of the outline.
        if (arazi.Count < 2)
            arazi = DiseArazi(disHat);
        else oz.Gelen.Add(OrtakDil.K(-1296272084, arazi.Count));

        // Sol ve sağ su kotları: doğrudan verilmemişse freatik çizgiden okunur.
        double x0 = disHat.Min(n => n.X), x1 = disHat.Max(n => n.X);
        // NaN means no level was given. The phreatic line is used only when both side levels are
        // missing. It is sorted by X and read at the outline's extreme X values, and beyond its
        // ends its end heights hold.
        double solH = k.SolSuKotuM, sagH = k.SagSuKotuM;
        if (double.IsNaN(solH) && double.IsNaN(sagH) && k.Freatik.Count >= 2)
        {
            var nokta = k.Freatik.Select(x => new Nk(x.X, x.Z)).OrderBy(n => n.X).ToList();
            solH = Interp(nokta, x0);
            sagH = Interp(nokta, x1);
        }
        if (!double.IsNaN(solH) || !double.IsNaN(sagH))
        {
            if (k.Freatik.Count >= 2) oz.Gelen.Add(OrtakDil.K(-1311372029, k.Freatik.Count, Bicim(solH), Bicim(sagH)));
            else oz.Gelen.Add(OrtakDil.K(-1680384075, Bicim(solH), Bicim(sagH)));
        }
        else if (Sondaj(v) is double ydOrt)
        {
            // Sondaj yeraltı suyu derinliği arazi kotundan düşülerek kenar su kotları kurulur.
            solH = ZeminYuksekligi(arazi, x0) - ydOrt;
            sagH = ZeminYuksekligi(arazi, x1) - ydOrt;
            // For example, ground at 50 on the left and a boring depth of 3 give a left head of
            // 47.
            oz.Kabul.Add(OrtakDil.K(544788230, ydOrt, Bicim(solH), Bicim(sagH)));
        }
        else
        {
            // The side levels stay NaN here, so SinirlariAta assigns no fixed head to the side
            // edges.
            oz.Gelmeyen.Add(OrtakDil.C(143080523));
        }

        var araziSizmaYuzu = k.AraziSizmaYuzu;
        // Boundary conditions need the final outline and the shared-edge-consistent regions built
        // above.
        var sinirlar = SinirlariAta(m, arazi, x0, x1, solH, sagH,
            araziSizmaYuzu, k.DrenajYuzleri);
        oz.Gelen.Add(OrtakDil.K(-2144578320, sinirlar.sabit, sinirlar.sızma));

        // Geçirimsiz çizgiler
        foreach (var gc in k.GecirimsizCizgiler)
        {
            // A line whose top is not above its bottom is skipped. The rest become vertical
            // segments at XM.
            if (gc.UstKotuM <= gc.AltKotuM + 1e-6) continue;
            m.GecirimsizCizgiler.Add(new GecirimsizCizgi
            {
                Ad = gc.Ad,
                Baslangic = new Nk(gc.XM, gc.UstKotuM),
                Bitis = new Nk(gc.XM, gc.AltKotuM)
            });
            oz.Gelen.Add(OrtakDil.K(2143309616, gc.Ad, gc.XM, gc.UstKotuM, gc.AltKotuM));
        }

        // Drenler kuyu olarak eklenir.
        foreach (var du in k.Drenler)
        {
            // The radius is half the diameter but at least 5 cm, and the filter spans one radius
            // above and below the drain elevation. For example, a 0.2 m drain at 10 gives 9.9 to
            // 10.1.
            double ru = Math.Max(0.05, du.CapM / 2.0);
            m.Kuyular.Add(new Kuyu
            {
                Ad = du.Ad, XM = du.XM,
                FiltreUstKotM = du.KotM + ru, FiltreAltKotM = du.KotM - ru,
                SuKotuM = du.KotM, YaricapM = ru, AralikM = double.NaN
            });
            oz.Gelen.Add(OrtakDil.K(1800262780, du.Ad, du.XM, du.KotM));
        }
        // Drenaj yüzleri sınır koşullarında işlendi; burada yalnız raporlanır.
        foreach (var dy in k.DrenajYuzleri)
            oz.Gelen.Add(OrtakDil.K(-1131473343, dy.Ad, dy.XM, dy.AltKotuM, dy.UstKotuM));

        // Çözüm ayarı
        m.Ayarlar.AkisRejimi = AkisRejimi.Sabit;
        // The target edge length is derived from the outline area, then capped at 0.5 m when
        // drains or impermeable lines exist.
        double alan = Geometri.Alan(disHat);
        m.Ayarlar.HedefKenarM = IsSablonu.KenarBoyu(alan);
        // Dren veya geçirimsiz çizgi varsa ağ inceltilir.
        if (k.Drenler.Count > 0 || k.GecirimsizCizgiler.Count > 0)
            m.Ayarlar.HedefKenarM = Math.Min(m.Ayarlar.HedefKenarM, 0.5);
        // The starting water elevation is the higher known side level, or NaN when neither is
        // known.
        var basSuKotlari = new[] { solH, sagH }.Where(h => !double.IsNaN(h)).ToList();
        model.BaslangicSuKotuM = basSuKotlari.Count > 0 ? basSuKotlari.Max() : double.NaN;
        // This assumption is always recorded for zoned models.
        oz.Kabul.Add(OrtakDil.C(1845790841));

        AkifKatmanlariniBagla(m.Malzemeler, k.Malzemeler, oz);
        return model;
    }

    /// <summary>
    /// Dış sınır kenarlarına sabit yük ve sızma yüzü koşullarını atar; atanan sabit yük
    /// ve sızma yüzü sayılarını döner.
    /// </summary>
    public static (int sabit, int sızma) SinirlariAta(
        SizmaModeli m, IReadOnlyList<Nk> ar, double x0, double x1,
        double solH, double sagH, bool araziSizmaYuzu,
        IReadOnlyList<GarnerexDisDrenajYuzu> drenajYuzleri)
    {
        // Existing conditions are cleared, so each call replaces the previous assignment.
        m.SinirKosullari.Clear();
        double genislik = Math.Max(1, x1 - x0);
        // The tolerance is 1e-6 of the width, with the width at least 1. For example, a width of
        // 80 gives 8e-5.
        double sınır = 1e-6 * genislik;
        // Edges used by only one region are the outline or hole edges. Edges shared between
        // regions never receive conditions.
        var malzemeKenarlari = Anahtarlar(m.Bolgeler);
        int sabit = 0, sızma = 0;
        // yatayBaz is the X of the highest ground point. Topography edges left of it use the left
        // level and the others use the right level. With no ground points, mid-width is used.
        double yatayBaz = ar.Count > 0 ? ar.OrderByDescending(n => n.Y).First().X : (x0 + x1) / 2.0;
        // Kur only reads kenar. Any type other than SabitYuk is counted as a seepage face.
        void Kur(SinirTuru tur, double deger, string? aciklama, int bolge, ref int kenar)
        {
            m.SinirKosullari.Add(new SinirKosulu
            {
                BolgeIndeksi = bolge, KenarIndeksi = kenar,
                Tur = tur, Deger = deger, Aciklama = aciklama
            });
            if (tur == SinirTuru.SabitYuk) sabit++; else sızma++;
        }
        for (int bi = 0; bi < m.Bolgeler.Count; bi++)
        {
            var k = m.Bolgeler[bi].Koseler;
            for (int kenar = 0; kenar < k.Count; kenar++)
            {
                var a = k[kenar];
                var b = k[(kenar + 1) % k.Count];
                if (!malzemeKenarlari.Contains(Anahtar(a, b))) continue;
                bool disDusey = Math.Abs(a.X - b.X) < sınır;
                // A vertical edge at the left extreme can receive both a fixed head and a seepage
                // face when both apply.
                if (disDusey && Math.Abs(a.X - x0) < sınır)
                {
                    if (!double.IsNaN(solH)) Kur(SinirTuru.SabitYuk, solH, OrtakDil.C(512890491), bi, ref kenar);
                    if (araziSizmaYuzu) Kur(SinirTuru.SizmaYuzu, 0, OrtakDil.C(1561600074), bi, ref kenar);
                }
                else if (disDusey && Math.Abs(a.X - x1) < sınır)
                {
                    if (!double.IsNaN(sagH)) Kur(SinirTuru.SabitYuk, sagH, OrtakDil.C(-1671819394), bi, ref kenar);
                    if (araziSizmaYuzu) Kur(SinirTuru.SizmaYuzu, 0, OrtakDil.C(91557510), bi, ref kenar);
                }
                else if (disDusey)
                {
                    // İç düşey kenar: yalnız bir drenaj yüzünün X'inde ve kot aralığında sızma yüzü olur.
                    double midY = (a.Y + b.Y) / 2.0;
                    // An interior vertical edge becomes a seepage face only if a drainage face
                    // lies within 0.1 % of the width in X and contains the edge midpoint in
                    // elevation. For example, a width of 80 gives 0.08 m.
                    var dy = drenajYuzleri.FirstOrDefault(d =>
                        Math.Abs(d.XM - a.X) < 0.001 * genislik &&
                        midY >= d.AltKotuM - sınır && midY <= d.UstKotuM + sınır);
                    if (dy != null) Kur(SinirTuru.SizmaYuzu, 0, OrtakDil.C(-979208027), bi, ref kenar);
                }
                else if (Topografyaya(a, ar, sınır) && Topografyaya(b, ar, sınır) &&
                    Topografyaya(new Nk((a.X + b.X) / 2, (a.Y + b.Y) / 2), ar, sınır))
                {
                    // Topoğrafya kenarı: su seviyesi altında ya da o tarafta seviye programı varsa
                    // sabit yük, arazi sızma yüzü açıksa sızma yüzü atanır.
                    var parca = new { Bolge = bi, Baslangic = a, Bitis = b };
                    // The two ends and the midpoint must all lie on the ground line. The midpoint
                    // X then picks the side.
                    double nokta = (parca.Baslangic.X + parca.Bitis.X) / 2.0;
                    bool solParca = nokta < yatayBaz;
                    double parcaSeviye = solParca ? solH : sagH;
                    // A level program counts for the side only when its Taraf text matches
                    // exactly.
                    bool parcaIcSuyu = m.SeviyeProgramlari.Any(s =>
                        s.Taraf == (solParca ? "Sol" : "Sağ"));
                    // A fixed head needs a known side level, and either the lower end of the edge
                    // at or below that level or a level program on that side.
                    if (!double.IsNaN(parcaSeviye) &&
                        Math.Min(parca.Baslangic.Y, parca.Bitis.Y) <= parcaSeviye + 1e-9 | parcaIcSuyu)
                        Kur(SinirTuru.SabitYuk, parcaSeviye, solParca ? OrtakDil.C(1267295310) : OrtakDil.C(1170201814), bi, ref kenar);
                    if (araziSizmaYuzu) Kur(SinirTuru.SizmaYuzu, 0, OrtakDil.C(-1703852710), bi, ref kenar);
                }
            }
        }
        // The counts cover every condition added, so one edge can count twice.
        return (sabit, sızma);
    }

    /// <summary>
    /// Endpoint keys are ordered, so a→b and b→a give the same key.
    /// </summary>
    static (long, long, long, long) Anahtar(Nk a, Nk b)
    {
        var p = KoordinatAnahtari(a);
        var q = KoordinatAnahtari(b);
        return p.CompareTo(q) > 0 ? (q.Item1, q.Item2, p.Item1, p.Item2) : (p.Item1, p.Item2, q.Item1, q.Item2);
    }

    static HashSet<(long, long, long, long)> Anahtarlar(IReadOnlyList<MalzemeBolgesi> bolgeler)
    {
        // Counts how many region edges map to each key.
        var sayac = new Dictionary<(long, long, long, long), int>();
        foreach (var bg in bolgeler)
            for (int i = 0; i < bg.Koseler.Count; i++)
            {
                var anahtar = Anahtar(bg.Koseler[i], bg.Koseler[(i + 1) % bg.Koseler.Count]);
                sayac[anahtar] = sayac.TryGetValue(anahtar, out int n) ? n + 1 : 1;
            }
        // Keeps only the keys seen exactly once.
        return sayac.Where(p => p.Value == 1).Select(p => p.Key).ToHashSet();
    }

    /// <summary>
    /// Bir bölge kenarının üzerinde kalan diğer bölgelerin köşelerini o kenara ara düğüm
    /// olarak ekler; böylece komşu bölgeler paylaşılan kenarlarda aynı düğümleri kullanır.
    /// </summary>
    public static void UyumluHaleGetir(List<MalzemeBolgesi> bolgeler)
    {
        // Every vertex of every region is a candidate for insertion into any edge.
        var tumKoseler = bolgeler.SelectMany(b => b.Koseler).Distinct().ToList();
        // The tolerance scales with the largest absolute coordinate, at least 1. For example,
        // coordinates up to 500 give 5e-5.
        double olcek = Math.Max(1, tumKoseler.Max(n => Math.Max(Math.Abs(n.X), Math.Abs(n.Y))));
        double esik = 1e-7 * olcek;
        foreach (var bg in bolgeler)
        {
            var sonuc = new List<Nk>();
            for (int i = 0; i < bg.Koseler.Count; i++)
            {
                var a = bg.Koseler[i];
                var c = bg.Koseler[(i + 1) % bg.Koseler.Count];
                sonuc.Add(a);
                double uzunluk = a.Uzaklik(c);
                // Near-zero edges get no inserted points, which also avoids dividing by zero
                // below.
                if (uzunluk < esik) continue;
                var araNokta = new List<(double oran, Nk nokta)>();
                foreach (var d in tumKoseler)
                {
                    if (d.Uzaklik(a) < esik || d.Uzaklik(c) < esik) continue;
                    if (Geometri.NoktaDogruUzakligi(d, a, c) > esik) continue;
                    // oran is the projection of d along a→c. For example, edge (0,0)–(10,0) with
                    // vertex (4,0) gives 0.4. Only points strictly inside the edge are inserted.
                    double oran = ((d.X - a.X) * (c.X - a.X) + (d.Y - a.Y) * (c.Y - a.Y)) / (uzunluk * uzunluk);
                    if (oran > 1e-9 && oran < 1 - 1e-9) araNokta.Add((oran, d));
                }
                foreach (var d in araNokta.OrderBy(p => p.oran))
                    if (sonuc[^1].Uzaklik(d.nokta) > esik) sonuc.Add(d.nokta);
            }
            // Each region is replaced with its refined ring, which still starts at its original
            // first vertex.
            bg.Koseler = sonuc;
        }
    }

    /// <summary>
    /// Yalnız tek bölgeye ait kenarlardan halkalar kurar; en büyük alanlı halkayı saat
    /// tersine çevrilmiş dış hat olarak ve halka sayısını döner.
    /// </summary>
    public static (List<Nk> dis, int delik) DisHatBul(IReadOnlyList<MalzemeBolgesi> bolgeler)
    {
        // Boundary edges are those that belong to only one region.
        var sınırKenarlari = Anahtarlar(bolgeler);

        var kenarlar = new List<(Nk Baslangic, Nk Bitis)>();
        foreach (var bg in bolgeler)
            for (int i = 0; i < bg.Koseler.Count; i++)
            {
                var a = bg.Koseler[i];
                var b = bg.Koseler[(i + 1) % bg.Koseler.Count];
                if (sınırKenarlari.Contains(Anahtar(a, b)))
                    kenarlar.Add((a, b));
            }

        // Maps each start point key to the boundary edges leaving it, which lets the walk chain
        // edges end to start.
        var çıkışlar = new Dictionary<(long, long), List<int>>();
        for (int i = 0; i < kenarlar.Count; i++)
        {
            var a = KoordinatAnahtari(kenarlar[i].Baslangic);
            if (!çıkışlar.TryGetValue(a, out var liste))
                çıkışlar[a] = liste = new List<int>();
            liste.Add(i);
        }

        var kullanildi = new bool[kenarlar.Count];
        var halkalar = new List<List<Nk>>();
        for (int i = 0; i < kenarlar.Count; i++)
        {
            if (kullanildi[i]) continue;
            var halka = new List<Nk>();
            int simdiki = i;
            // Follows unused edges from each end point until it returns to the ring's start or
            // reaches a dead end. An open chain is still collected as a ring.
            while (simdiki >= 0 && !kullanildi[simdiki])
            {
                kullanildi[simdiki] = true;
                halka.Add(kenarlar[simdiki].Baslangic);
                var ilk = KoordinatAnahtari(kenarlar[i].Baslangic);
                var son = KoordinatAnahtari(kenarlar[simdiki].Bitis);
                if (son == ilk) break;
                simdiki = çıkışlar.TryGetValue(son, out var aday)
                    ? aday.FirstOrDefault(k => !kullanildi[k], -1) : -1;
            }
            // Chains with fewer than three points are discarded.
            if (halka.Count >= 3) halkalar.Add(halka);
        }
        if (halkalar.Count == 0) return (new List<Nk>(), 0);
        // The count includes the outer ring itself, which is why callers treat more than one as
        // holes.
        return (Geometri.SaatTersineCevir(halkalar.OrderByDescending(Geometri.Alan).First()), halkalar.Count);
    }

    /// <summary>Dış hattın her X'teki en yüksek noktasından arazi hattı üretir.</summary>
    static List<Nk> DiseArazi(List<Nk> disHat)
    {
        // X is grouped at 1e-6 m precision. For example, a vertical edge at x = 0 from 90 to 100
        // yields (0, 100).
        // Only vertices that lie on the top of the closed outline at their X are kept.
        var halka = disHat.Append(disHat[0]).ToList();
        // Each X group keeps its highest vertex. The test uses the closed ring, so the segment
        // from the last vertex back to the first also counts.
        return disHat.GroupBy(n => Math.Round(n.X, 6))
            .Select(g => (x: g.Key, ust: g.MaxBy(n => n.Y)!))
            .Where(p => p.ust.Y >= ZeminYuksekligi(halka, p.ust.X) - 1e-6)
            .Select(p => new Nk(p.x, p.ust.Y))
            .OrderBy(n => n.X).ToList();
    }

    /// <summary>
    /// A point lies on the ground if it is within max(tolerance, 1e-6) of any ground segment.
    /// </summary>
    static bool Topografyaya(Nk n, IReadOnlyList<Nk> arazi, double sınır)
    {
        for (int i = 0; i + 1 < arazi.Count; i++)
            if (Geometri.NoktaDogruUzakligi(n, arazi[i], arazi[i + 1]) < Math.Max(sınır, 1e-6)) return true;
        return false;
    }

    /// <summary>Arazi hattında verilen yatay mesafedeki zemin kotu (XY düzlemi).</summary>
    public static double ZeminYuksekligi(IReadOnlyList<Nk> ar, double x)
    {
        // An empty line gives NaN.
        if (ar.Count == 0) return double.NaN;
        // Left of the range, the height is the highest point at the minimum X, which holds the end
        // value outward.
        if (x <= ar.Min(n => n.X)) return ar.Where(n => Math.Abs(n.X - ar.Min(a => a.X)) < 1e-9).Max(n => n.Y);
        if (x >= ar.Max(n => n.X)) return ar.Where(n => Math.Abs(n.X - ar.Max(a => a.X)) < 1e-9).Max(n => n.Y);
        double sonuc = double.NaN;
        // Inside the range, every segment spanning x contributes, and the highest value wins. A
        // vertical segment gives its higher end. For example, (0,10)–(10,20) at x = 4 gives 14.
        for (int i = 0; i + 1 < ar.Count; i++)
        {
            var a = ar[i];
            var b = ar[i + 1];
            if (x < Math.Min(a.X, b.X) - 1e-9 || x > Math.Max(a.X, b.X) + 1e-9) continue;
            double deger = Math.Abs(b.X - a.X) < 1e-12 ? Math.Max(a.Y, b.Y)
                : a.Y + (b.Y - a.Y) * (x - a.X) / (b.X - a.X);
            sonuc = double.IsNaN(sonuc) ? deger : Math.Max(sonuc, deger);
        }
        return sonuc;
    }

    /// <summary>
    /// Phreatic lines are read the same way, taking the highest crossing.
    /// </summary>
    static double Interp(IReadOnlyList<Nk> arazi, double x) => ZeminYuksekligi(arazi, x);

    /// <summary>Rapor sondajının, yoksa ilk sondajın yeraltı suyu derinliği.</summary>
    static double? Sondaj(GarnerexDisVeri v)
    {
        // Uses the boring whose name matches the report boring, else the first boring, else null.
        var s = v.Sondajlar.FirstOrDefault(s => s.Ad == v.RaporSondaji) ?? v.Sondajlar.FirstOrDefault();
        return s?.YassDerinligiM;
    }

    static string Bicim(double v) => double.IsNaN(v) ? "-" : v.ToString(OrtakDil.bU());
    /// <summary>
    /// Rounds coordinates to micrometres, so 1.0000004 and 1.0000001 both key to 1000000.
    /// </summary>
    internal static (long, long) KoordinatAnahtari(Nk n)
        => ((long)Math.Round(n.X * 1000000), (long)Math.Round(n.Y * 1000000));

    /// <summary>
    /// Tabaka bilgisini sırayla zemin malzemelerine aktarır; geçirgenlik yoksa zemin
    /// sınıfından önerilir ve eksik kalan değerler rapora eklenir.
    /// </summary>
    static void AkifKatmanlariniBagla(List<ZeminMalzemesi> malzemeler, IReadOnlyList<GarnerexDisTabaka> tabakalar, GarnerexAktarimOzeti oz)
    {
        var kabuller = new List<string>();
        var gelmeyen = new List<string>();
        // Materials and layers are paired by index, and items beyond the shorter list are left
        // untouched.
        for (int i = 0; i < malzemeler.Count && i < tabakalar.Count; i++)
        {
            var m = malzemeler[i];
            var t = tabakalar[i];
            m.AnaProgramTabakasi = t.Ad;
            // A class already set is kept.
            if (m.ZeminSinifi == ZeminSinifi.Bilinmiyor)
                m.ZeminSinifi = ZeminSinifiTahmini.Bul(t.Uscs, t.Ad);
            // Birim hacim ağırlık yalnız boş bırakılan alanları doldurur.
            if (double.IsNaN(m.GamaDoygunKnM3) && t.GamaDoygunKnM3 > 0) m.GamaDoygunKnM3 = t.GamaDoygunKnM3;
            if (double.IsNaN(m.GamaNemliKnM3) && t.GamaDoğalKnM3 > 0) m.GamaNemliKnM3 = t.GamaDoğalKnM3;
            // Optional consolidation values overwrite whenever the layer supplies them.
            if (t.InceOraniYuzde is { } i0) m.InceOraniYuzde = i0;
            if (t.Cc is { } cc) m.Cc = cc;
            if (t.Cr is { } cr) m.Cr = cr;
            if (t.E0 is { } e0) m.E0 = e0;
            if (t.OnKonsolidasyonKpa is { } on) m.OnKonsolidasyonKpa = on;
            // Tabakanın geçirgenliği Kx/Ky alanlarına ve kaynağıyla birlikte aktarılır.
            if (t.KMs is { } kMs && kMs > 0)
            {
                // A positive layer permeability is used for both directions and marked as field
                // test data.
                m.KxMs = kMs;
                m.KyMs = kMs;
                m.KaynakTuru = Domain.KKaynakTuru.AraziDeneyi;
                m.Kaynak = t.KKaynagi;
            }
            else if (ZeminSinifiTahmini.KAta(m))
                kabuller.Add(OrtakDil.K(-351511578, m.Ad, Domain.KOnerisi.Ad(m.ZeminSinifi), m.KxMs));
            else if (!m.KGecerli)
                gelmeyen.Add(m.Ad);
        }
        // Suggested permeabilities are reported as one combined assumption.
        if (kabuller.Count > 0) oz.Kabul.Add(OrtakDil.K(-351511578, kabuller.Count, string.Join(OrtakDil.bv(), kabuller)));
        if (gelmeyen.Count > 0) oz.Gelmeyen.Add(OrtakDil.K(1065520191, string.Join(OrtakDil.Bv(), gelmeyen)));
        // Every material is checked here, including those with no paired layer.
        var bilinmiyor = malzemeler.Where(m => double.IsNaN(m.GamaDoygunKnM3)).Select(m => m.Ad).ToList();
        if (bilinmiyor.Count > 0) oz.Gelmeyen.Add(OrtakDil.K(-732722274, string.Join(OrtakDil.Bv(), bilinmiyor)));
    }

}
