/*
 * Builds the report's figures from a project model and an analysis package. Each figure is a tuple
 * of title, caption, explanatory text and PNG bytes, appended in a fixed order. Kur returns an
 * empty list when the main seepage run failed. Otherwise it adds the cross-section, three field
 * maps, wall pressure curves per excavation stage, a map of the last stage, and then the time,
 * settlement and well-group charts when their inputs exist. Harita and Kesit share one layout
 * scheme: the bounds come from the effective outer contour, the drawing is scaled to the pixel
 * width, and the vertical axis is stretched up to 10× for flat sections. Both draw contour lines
 * through Izo, which cuts every mesh triangle at a threshold value.
 */
using System.Globalization;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Cizim;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Fem;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Kopru;
using QuadeLin.Garnerex.Proje;

namespace QuadeLin.Garnerex.Rapor;

/// <summary>Rapora giren şekillerin analiz sonuçlarından üretimi: sızma kesiti, renk çubuklu
/// alan haritaları, iksa perde basınç eğrileri, perde su profili, zamana bağlı izleme ve debi
/// eğrileri, oturma profili ve kuyu grubu çizimi.</summary>
public static class GarnerexRaporSekilleri {
    /// <returns>rapor şekilleri: (başlık, altyazı, metin, png baytları)</returns>
    public static List<(string, string, string, byte[])> Kur(
        GarnerexProjeModeli p, AnalizPaketi a) {
        // List order is the order in which figures reach the report.
        var sekiller = new List<(string, string, string, byte[])>();
        var m = p.Kesit;
        var s = a.Sizma;
        // This early exit also drops the stage, settlement and well-group figures, even when those
        // analyses succeeded.
        if (!s.Basarili) return sekiller;
        // Flow per channel is total inflow divided by the flow-line count, floored at 1 to avoid
        // dividing by zero. For example, 0.012 m³/s over 6 lines gives 0.002. The 12 matches the
        // twelve equal drops that Kesit draws.
        sekiller.Add((OrtakDil.C("Sızma dağılımı"), OrtakDil.C("arazi içine doğru, baskı altı akımlar"),
            OrtakDil.K("Eşpotansiyeller {0} eşit düşüme bölünmüştür; her akım kanalı {1:0.######} m³/s taşır.", 12, s.ToplamGirisDebisi / Math.Max(1, m.Ayarlar.AkimCizgisiSayisi)),
            KesitSekli(m, s, out int ab1)));
        // A tuple read from a List indexer is a copy, so the last entry is rebuilt whole and
        // written back rather than edited field by field.
        if (ab1 > 1)   // yalnız abartmalı çizilen kesitin altyazısına not düşülür
            sekiller[^1] = (sekiller[^1].Item1, sekiller[^1].Item2 + OrtakDil.K(" — {0}× DÜŞEY ABARTMALI KESİT", ab1),
                            sekiller[^1].Item3 + "\n" + OrtakDil.K("İnce duvar / malzeme kenarı gibi daralan kesitlerin okunabilmesi için düşey eksen {0} kez büyütülerek çizildi.", ab1),
                            sekiller[^1].Item4);
        // haritanın ölçeği, Görünüm'de seçilen değişken için projedeki harita ayarından gelir
        var harita = p.Harita;
        // Built once; it is appended only to the text of the total-head map.
        string izleme = IzlemeSatiri(p, s);
        // Three maps in a fixed order. A variable whose field HaritaAlani.Kur cannot build is
        // skipped without a placeholder.
        foreach (var hedef in new[] { HaritaDegiskeni.ToplamYuk, HaritaDegiskeni.BoslukSuyu, HaritaDegiskeni.HizBileske })
        {
            var alan = HaritaAlani.Kur(s, hedef);
            if (alan == null) continue;
            // Only the variable chosen in the project's map settings uses that configured scale.
            // The other two get an automatic scale with the same band count and palette.
            var o = hedef == harita.Degisken ? harita.Olcek(alan)
                : RenkOlcegi.Oto(alan, harita.BantSayisi, harita.Palet);
            // Flow labels appear only on the total-head map, and only when the map settings enable
            // them.
            var png = Harita(m, s, alan, o, p.IzlemeNoktalari,
                debi: harita.DebiEtiketleri && hedef == HaritaDegiskeni.ToplamYuk, out int abartma);
            var metin = OrtakDil.K("{0} [{1}] — {2} bant, {3} … {4}", alan.Ad, alan.Birim, o.BantSayisi, o.Etiket(o.Min, null), o.Etiket(o.Max, null))
                + (hedef == HaritaDegiskeni.ToplamYuk
                    ? OrtakDil.C(" Çubuk logaritma ekseni: alt ucu karanlık su tablasının altında kalan dökülebilir kitlesi") : "")
                + (alan.Maske != null ? OrtakDil.C(" Kum torbası, su boru drenajıyla tek atışta dökülebilir — karanlık su tablasında maskelenmiştir.") : "")
                + (abartma > 1 ? OrtakDil.K("\n[500-derecesi] {0}× düşey abartılı kesit.", abartma) : "")
                + (hedef == HaritaDegiskeni.ToplamYuk ? izleme : "");
            // Trim removes whitespace left at the ends by the concatenated fragments.
            sekiller.Add((OrtakDil.C("Alan"), alan.Ad, metin.Trim(), png));
        }
        // iksa: perde boyunca sızma basıncı, kazı içi basınç, net yük ve hidrostatik net yük
        foreach (var asama in a.Iksa.Where(x => x.Basarili))
        {
            // Only the stage's first wall is plotted.
            var perde = asama.Perdeler.FirstOrDefault();
            // A curve needs at least two points, so a stage whose wall has fewer is skipped
            // silently.
            if (perde == null || perde.Noktalar.Count < 2) continue;
            // Each series plots pressure on x against elevation on y. The second series keeps only
            // points at or below the excavation base; the 1e-9 tolerance keeps a point lying
            // exactly on the base.
            var seriler = new List<(string, IReadOnlyList<(double X, double Y)>, (byte R, byte G, byte B))>
            {
                ("ü sızma (kPa)", perde.Noktalar.Select(d => (d.UArka, d.KotM)).ToList(), (28, 86, 148)),
                ("ü arazi içine (kPa)", perde.Noktalar.Where(d => d.KotM <= perde.KaziTabanKotM + 1e-9).Select(d => (d.UOn, d.KotM)).ToList(), (40, 140, 80)),
                ("Net yük = ü + hidrostatik (kPa)", perde.Noktalar.Select(d => (d.UNet, d.KotM)).ToList(), (200, 40, 30)),
                ("Net hidrostatik (ã=9 kN/m³ → 90 kPa/m)", perde.Noktalar.Select(d => (d.UNetHidrostatik, d.KotM)).ToList(), (230, 160, 150)),
            };
            // For time-dependent stages, a note with the stage duration in days is appended.
            sekiller.Add((OrtakDil.C("Geri çevrim yükü"), OrtakDil.K("{0} — {1}", asama.Asama.Ad, perde.PerdeAdi),
                OrtakDil.K("En büyük sızmadan net {0:#,0} kPa (hidrostatik eklenince {1:#,0} kPa); net toplam {2:#,0} kN/m + su {3:#,0} kN/m (üçgen).",
                        perde.EnBuyukNetKpa, perde.EnBuyukNetHidrostatikKpa, perde.NetKuvvetKnM, perde.NetKuvvetHidrostatikKnM)
                    + (asama.Zamanli ? "\n" + OrtakDil.K("[500-derecesi] Kazı {0} gün sonraki basınç ŞEKLİ (Szavits-Nossan).\n", asama.Asama.SureGun) : ""),
                GrafikRaster.XyEgrisi(seriler, 620, 440)));
        }
        // son başarılı aşamanın toplam yük haritası, debi etiketleriyle
        var son = a.Iksa.LastOrDefault(x => x.Basarili);
        // The last successful stage is drawn from its own model and seepage result, with no
        // monitoring points and with flow labels always on. Flow per metre in m³/s is multiplied
        // by 86400 to get m³/day; for example, 0.0001 becomes 8.64.
        if (son != null)
        {
            var alan = HaritaAlani.Kur(son.Sizma, HaritaDegiskeni.ToplamYuk);
            if (alan != null)
            {
                var o = RenkOlcegi.Oto(alan, harita.BantSayisi, harita.Palet);
                sekiller.Add((OrtakDil.C("Geri çevrim yükü"), OrtakDil.K("{0} (EN BÜYÜK BASINÇ ALANI)", son.Asama.Ad),
                    OrtakDil.K("Kazı tabanı {0:0.0} m, kazı içi zemin suyu kotu {1:0.0} m, sızma {2:0.00} m³/gün.", son.Asama.KaziTabanKotuM, son.Asama.KaziIciSuKotuM, son.KaziyaDebiM3sM * 86400),
                    Harita(son.Model, son.Sizma, alan, o, Array.Empty<IzlemeNoktasi>(), debi: true, out _)));
            }
        }
        // Only stages with at least two flow samples can form a curve.
        var zamanli = a.Iksa.Where(x => x.Basarili && x.Zamanli && x.DebiSerisi.Count > 1).ToList();
        if (zamanli.Count > 0)
        {
            // aşamalar ardışık: her aşamanın gün ekseni bir öncekinin süresi kadar kaydırılır
            var seriler = new List<(string, IReadOnlyList<(double X, double Y)>, (byte R, byte G, byte B))>();
            // Running start offset. If stage A lasts 10 days, stage B's sample at day 0–5 is
            // plotted at day 10–15.
            double baslangic = 0;
            // Colours repeat through the modulo, so a sixth stage reuses the first colour.
            var renkler = new (byte R, byte G, byte B)[] { (28, 86, 148), (200, 60, 40), (40, 140, 80), (150, 90, 160), (120, 120, 120) };
            for (int i = 0; i < zamanli.Count; i++)
            {
                var z = zamanli[i];
                // Flow is multiplied by 86400 so the y axis is per day, as the caption states.
                seriler.Add((z.Asama.Ad, z.DebiSerisi.Select(x => (baslangic + x.Item1, x.Item2 * 86400)).ToList(),
                    renkler[i % renkler.Length]));
                baslangic += z.Asama.SureGun;
            }
            sekiller.Add((OrtakDil.C("Geri çevrim yükü"), OrtakDil.C("debi düşüşü"),
                OrtakDil.K("Kritik hat: {0}.", string.Join(", ", zamanli.Select(z => OrtakDil.K("{0} {1} gün ({2:0.00} → {3:0.00} m³/gün)",
                    z.Asama.Ad, z.Asama.SureGun, z.KaziyaDebiM3sM * 86400, z.KararliDebiM3sM * 86400)))),
                GrafikRaster.XyEgrisi(seriler, 620, 440)));
        }
        // iksa aşaması yoksa köprü çıktısındaki perde su profili çizilir
        var profil = a.Iksa.Any(x => x.Basarili) ? null
            : a.Cikti?.PerdeProfilleri.FirstOrDefault(x => x.ArkaU.Count > 0);
        if (profil != null)
        {
            // The first element of each pair is negated and used as y, so larger values plot
            // lower; the second element is x.
            var seriler = new List<(string, IReadOnlyList<(double X, double Y)>, (byte R, byte G, byte B))>
            {
                ("ü sızma (kPa)", profil.ArkaU.Select(x => (x.Item2, -x.Item1)).ToList(), (28, 86, 148)),
                ("ü arazi içine (kPa)", profil.OnU.Select(x => (x.Item2, -x.Item1)).ToList(), (200, 60, 40)),
            };
            sekiller.Add((OrtakDil.C("Sızma dağılımı"), OrtakDil.C("perde su basıncı profili"),
                OrtakDil.C("Perde arkası ve önündeki boşluk suyu basıncının derinlikle değişimi."),
                GrafikRaster.XyEgrisi(seriler, 620, 440)));
        }
        var zaman = a.Zaman;
        // At least two time samples are needed to draw a line.
        if (zaman != null && zaman.Basarili && zaman.IzlemeSerisi.Count > 1)
        {
            var renkler = new (byte R, byte G, byte B)[] { (28, 86, 148), (200, 60, 40), (40, 140, 80), (150, 90, 160), (120, 120, 120) };
            var seriler = new List<(string, IReadOnlyList<(double X, double Y)>, (byte R, byte G, byte B))>();
            // The Where/Select lambdas capture i, but ToList runs them within the same iteration,
            // so each series reads its own column. NaN samples are dropped, and y is drawdown, the
            // initial level minus the current level; for example, 12.0 − 10.5 gives 1.5.
            for (int i = 0; i < zaman.IzlemeNoktalari.Count; i++)
                seriler.Add((zaman.IzlemeNoktalari[i].Item3,
                    zaman.IzlemeSerisi.Where(x => !double.IsNaN(x.Item2[i])).Select(x => (x.Item1, zaman.BaslangicSuKotuM - x.Item2[i])).ToList(),
                    renkler[i % renkler.Length]));
            sekiller.Add((OrtakDil.C("Zamana göre sızma"), OrtakDil.C("izleme noktalarında su seviyesi düşümü"),
                OrtakDil.K("İzleme noktaları: {0}.", string.Join(", ", zaman.IzlemeNoktalari.Select(x => $"{x.Item3} (x = {x.Item1:0.0}, y = {x.Item2:0.0})"))),
                GrafikRaster.XyEgrisi(seriler, 620, 440)));
            // Only positive flows are summed at each time. The ×1000 gives the L/s named in the
            // legend.
            var toplam = zaman.DebiSerisi.Select(x => (x.Item1, x.Item2.Where(d => d.Item2 > 0).Sum(d => d.Item2) * 1000)).ToList();
            sekiller.Add((OrtakDil.C("Zamana göre sızma"), OrtakDil.C("toplam debi"),
                OrtakDil.C("Pompalanan toplam debinin zamanla değişimi."),
                GrafikRaster.XyEgrisi(new List<(string, IReadOnlyList<(double X, double Y)>, (byte R, byte G, byte B))>
                {
                    ("Toplam debi (L/s)", toplam, (28, 86, 148)),
                }, 620, 440)));
        }
        // A null Oturma falls to false through the null-coalescing operator.
        if (a.Oturma?.Basarili ?? false)
        {
            var oturma = a.Oturma;
            var seriler = new List<(string, IReadOnlyList<(double X, double Y)>, (byte R, byte G, byte B))>();
            // NaN stations are skipped, and values are negated so that settlement plots downward.
            // A series is added only with two or more points; the chart is added even if both
            // series are dropped.
            var elastik = oturma.Istasyonlar.Where(x => !double.IsNaN(x.ElastikMm)).Select(x => (x.X, -x.ElastikMm)).ToList();
            var konsolidasyon = oturma.Istasyonlar.Where(x => !double.IsNaN(x.KonsolidasyonMm)).Select(x => (x.X, -x.KonsolidasyonMm)).ToList();
            if (elastik.Count > 1)
                seriler.Add(("Elastik oturma (mm)", elastik, (28, 86, 148)));
            if (konsolidasyon.Count > 1)
                seriler.Add(("Konsolidasyon oturması (mm)", konsolidasyon, (200, 60, 40)));
            // Building extents are ordered with Min/Max, so reversed X1M/X2M still print as
            // low–high.
            sekiller.Add((OrtakDil.C("Oturma"), OrtakDil.C("su seviyesi düşümüne bağlı oturma profili"),
                OrtakDil.K("Komşu yapılar: {0}.", p.KomsuYapilar.Count == 0 ? "yok"
                    : string.Join(", ", p.KomsuYapilar.Select(k => $"{k.Ad} ({Math.Min(k.X1M, k.X2M):0.0}–{Math.Max(k.X1M, k.X2M):0.0} m)"))),
                GrafikRaster.XyEgrisi(seriler, 620, 440)));
        }
        if (p.KuyuGrubu != null)
        {
            // The well group is computed here from the project input, not taken from the analysis
            // package.
            var kg = KuyuGrubu.Hesapla(p.KuyuGrubu);
            if (kg.Basarili && kg.Kuyular.Count > 0)
            {
                // Wells are numbered from 1 in list order.
                var sira = string.Join(", ", kg.Kuyular.Select((k, i) => OrtakDil.K("{0}) {1} {2}", i + 1, k.Ad, k.DebiLs)));
                // A boundary note is added only when a boundary type other than Yok is set.
                sekiller.Add((OrtakDil.C("Sızma dağılımı"), OrtakDil.C("kuyu grubu — siltasyon anı"),
                    OrtakDil.K("Toplam {0} L/s — {1}", kg.ToplamDebiLs, sira)
                        + (p.KuyuGrubu.SinirTuru == SinirTuruPlan.Yok ? "" : "\n" + OrtakDil.C(p.KuyuGrubu.SinirTuru == SinirTuruPlan.Besleme ? "Sınır: serbest besleme (geri çekme bandı boyunca sabit düşüm)" : "Sınır: serbest drenaj (kuyu üstü kotuna dokunmaz — oyuk/pınar olur)")),
                    KuyuGrubuCizim.Png(p.KuyuGrubu, kg)));
            }
        }
        return sekiller;
    }

    // malzeme indeksine göre kesit dolgu tonları
    static readonly (byte R, byte G, byte B)[] yr =
    {
        (238, 226, 186), (206, 216, 206), (224, 214, 200), (220, 220, 200), (200, 200, 206), (226, 236, 246),
    };

    /// <summary>İzleme noktalarındaki toplam yük, boşluk suyu basıncı ve hidrolik eğim değerlerini
    /// tek cümlede verir; ağ dışındaki noktalar ayrıca belirtilir.</summary>
    static string IzlemeSatiri(GarnerexProjeModeli p, SizmaSonucu s)
    {
        if (p.IzlemeNoktalari.Count == 0) return "";
        var kul = OrtakDil.Kultur;
        var parca = p.IzlemeNoktalari.Select((iz, i) =>
        {
            var d = NoktaDegerleri.Oku(s, iz.XM, iz.YM);
            return !d.Icinde
                ? string.Format(kul, "{0}) {1} ({2:0.0}; {3:0.0}): ağ dışında", i + 1, iz.Ad, iz.XM, iz.YM)
                : string.Format(kul, "{0}) {1} ({2:0.0}; {3:0.0}): h = {4:0.00} m, u = {5:0.0} kPa, i = {6:0.000}", i + 1, iz.Ad, iz.XM, iz.YM, d.H, d.U, d.I);
        });
        return OrtakDil.C(" İzleme noktaları: ") + string.Join(", ", parca) + ".";
    }

    /// <summary>
    /// Alan haritası: seçilen büyüklük <see cref="HaritaBoyayici"/> ile rasterlenir; üzerine malzeme
    /// sınırları, eşpotansiyeller, serbest yüzey, dış hat, geçirimsiz çizgiler, kuyular, isteğe bağlı
    /// debi etiketleri, izleme noktaları ve sağda renk çubuğu çizilir.
    /// </summary>
    /// <param name="abartma">düşey eksenin kaç kez büyütüldüğü; 1 ise kesit abartmasızdır</param>
    public static byte[] Harita(SizmaModeli m, SizmaSonucu s, HaritaAlani alan, RenkOlcegi o,
                                IReadOnlyList<IzlemeNoktasi> iz, bool debi, out int abartma, int genislik = 1000)
    {
        // Min/Max throw on an empty sequence, so the effective outer contour must hold at least
        // one point.
        var dis = m.EtkinDisHat;
        double minX = dis.Min(d => d.X), maxX = dis.Max(d => d.X), minY = dis.Min(d => d.Y), maxY = dis.Max(d => d.Y);
        // The 96 px right margin holds the colour bar and its labels.
        int sol = 30, sag = 96, ust = 30, alt = 30;   // sağ pay: renk çubuğu ve etiketleri
        // The horizontal scale fills the width minus margins. At width 1000 this is 1000−60−96 =
        // 844 px; a 84.4 m wide section gives 10 px/m. The 1e-9 guards against zero width.
        double olcek = (genislik - 2 * sol - sag) / Math.Max(1e-9, maxX - minX);
        double yilan = (maxY - minY) * olcek;
        // A natural height of 300 px or more keeps the factor at 1. Otherwise the factor is
        // ceil(300/height), capped at 10. At 10 px/m, a 20 m section is 200 px, giving 2; a 5 m
        // section is 50 px, giving 6.
        abartma = yilan >= 300 ? 1 : Math.Min(10, (int)Math.Ceiling(300 / Math.Max(1e-9, yilan)));
        double olcekY = olcek * abartma;        // düşey abartma: ince katmanlar/duvar okunsun
        // The extra 20 px below the drawing holds the x-axis labels. The total height is clamped
        // to 320–1400 px.
        int yukseklik = Math.Clamp((int)Math.Ceiling((maxY - minY) * olcekY) + ust + alt + 20, 320, 1400);
        // When the clamp cuts the height, the vertical scale shrinks so the drawing still fits
        // between the margins.
        olcekY = Math.Min(olcekY, (yukseklik - ust - alt - 20) / Math.Max(1e-9, maxY - minY));
        double Px(double x) => sol + (x - minX) * olcek;
        // y is flipped so that higher elevations sit higher in the image.
        double Py(double y) => yukseklik - alt - 20 - (y - minY) * olcekY;
        static int Ix(double v) => (int)Math.Round(v);
        static int Iy(double v) => (int)Math.Round(v);
        var g = new GrafikRaster(genislik, yukseklik);
        // malzeme bölgeleri düz açık bir arka fonla doldurulur
        foreach (var bol in m.Bolgeler)
            if (bol.Koseler.Count >= 3)
                g.Cokgen(bol.Koseler.Select(d => (Ix(Px(d.X)), Iy(Py(d.Y)))).ToList(),
                    236, 236, 232);
        // The painter receives the world-to-pixel mapping and a per-pixel setter, and does its
        // colouring through them.
        HaritaBoyayici.Rasterle(s.Ag, alan, o, genislik, yukseklik, (x, y) => (Px(x), Py(y)),
            (px, py, cr, cg, cb) => g.Nokta(px, py, cr, cg, cb));
        // malzeme sınır çizgileri
        foreach (var bol in m.Bolgeler)
            for (int i = 0; i < bol.Koseler.Count; i++)
            {
                // The modulo joins the last corner back to the first, closing each polygon.
                var c = bol.Koseler[i]; var snc = bol.Koseler[(i + 1) % bol.Koseler.Count];
                g.Cizgi(Ix(Px(c.X)), Iy(Py(c.Y)), Ix(Px(snc.X)), Iy(Py(snc.Y)), 70, 70, 70);
            }
        // toplam yük haritasında 12 eşit düşümlü eşpotansiyeller
        if (alan.Degisken == HaritaDegiskeni.ToplamYuk)
        {
            // Levels lie at 1/12 to 11/12 of the head range, endpoints excluded. From 10 to 22 m
            // this gives 11, 12, … 21.
            double hAlt = s.H.Min(), hUst = s.H.Max();
            for (int i = 1; i < 12; i++)
                Izo(g, s, s.H, hAlt + (hUst - hAlt) * i / 12, x => Ix(Px(x)), y => Iy(Py(y)), 30, 30, 40);
        }
        // The zero pore-pressure contour is drawn at width 2 on every map, whatever variable is
        // shown.
        Izo(g, s, s.U, 0, x => Ix(Px(x)), y => Iy(Py(y)), 20, 60, 140, 2);
        // dış hat
        for (int i = 0; i < dis.Count; i++)
            g.Cizgi(Ix(Px(dis[i].X)), Iy(Py(dis[i].Y)), Ix(Px(dis[(i + 1) % dis.Count].X)), Iy(Py(dis[(i + 1) % dis.Count].Y)), 40, 44, 50, 2);
        foreach (var gec in m.GecirimsizCizgiler)
            g.Cizgi(Ix(Px(gec.Baslangic.X)), Iy(Py(gec.Baslangic.Y)), Ix(Px(gec.Bitis.X)), Iy(Py(gec.Bitis.Y)), 30, 30, 36, 5);
        foreach (var k in m.Kuyular)
            g.Cizgi(Ix(Px(k.XM)), Iy(Py(k.FiltreUstKotM)), Ix(Px(k.XM)), Iy(Py(k.FiltreAltKotM)), 200, 40, 40, 4);
        // debi etiketleri, DebiEtiketleri'nin ürettiği konumlarda
        if (debi)
            foreach (var et in DebiEtiketleri.Kur(m, s))
            {
                // Positive flow is labelled as into the excavation, anything else as a source. The
                // magnitude shows one decimal from 10 upward and two below; for example, −3.456
                // prints as 3.46 with the report culture's decimal mark.
                var yuz = (et.DebiM3GunM > 0 ? "Kazıya: " : "Kaynak: ")
                          + Math.Abs(et.DebiM3GunM).ToString(Math.Abs(et.DebiM3GunM) >= 10 ? "0.0" : "0.00", OrtakDil.Kultur);
                if (et.Ic) yuz = et.Aciklama + ": " + yuz;
                int gen = GrafikRaster.YaziGenisligi(yuz) + 6;
                int ox = Ix(Px(et.Konum.X));
                int oy = Iy(Py(et.Konum.Y));
                // Vertical labels are pushed sideways by half their width plus 4 px: to the right
                // in the left half of the section, to the left in the right half.
                if (et.Dikey)
                    ox = et.Konum.X < (minX + maxX) / 2 ? ox + gen / 2 + 4 : ox - gen / 2 - 4;
                // The clamp keeps the box inside the image and left of the colour-bar margin, and
                // keeps the text row inside the height.
                int kx = Math.Clamp(ox - gen / 2, 1, genislik - 96 - gen - 1), ky = Math.Clamp(oy - 6, 1, yukseklik - 14);
                g.Dikdortgen(kx, ky, kx + gen, ky + 12, 255, 255, 255, dolu: true);
                // Zero and NaN fail the > 0 test, so they take the red style.
                var kirmizi = !(et.DebiM3GunM > 0);   // kazıya giren debi mavi, diğerleri kırmızı
                byte dr = kirmizi ? (byte)190 : (byte)28;
                byte dg = kirmizi ? (byte)40 : (byte)86;
                byte db = kirmizi ? (byte)30 : (byte)148;
                g.Dikdortgen(kx, ky, kx + gen, ky + 12, dr, dg, db);
                g.Yaz(kx + 3, ky + 3, yuz, dr, dg, db);
            }
        // izleme noktaları: numaralı küçük kutucuklar
        for (int i = 0; i < iz.Count; i++)
        {
            // Marker positions go through the same mapping as the section, so they may fall
            // outside the drawing when a point lies beyond the bounds.
            int xx = Ix(Px(iz[i].XM)), yy = Iy(Py(iz[i].YM));
            g.Dikdortgen(xx - 3, yy - 3, xx + 3, yy + 3, 255, 255, 255, dolu: true);
            g.Dikdortgen(xx - 3, yy - 3, xx + 3, yy + 3, 20, 20, 24);
            g.Yaz(xx + 5, yy - 10, (i + 1).ToString(CultureInfo.InvariantCulture), 20, 20, 24);
        }
        // The colour bar starts 14 px into the right margin and spans the same height as the
        // drawing area.
        int sagX = genislik - sag + 14, renkY = ust, renkYuk = yukseklik - ust - alt - 20;
        double bant = (double)renkYuk / o.BantSayisi;
        for (int i = 0; i < o.BantSayisi; i++)
        {
            // Band index is reversed so the highest band sits at the top of the bar.
            var (r, gr, b) = o.BantRengi(o.BantSayisi - 1 - i);
            g.Dikdortgen(sagX, renkY + Ix(i * bant), sagX + 16, renkY + Ix((i + 1) * bant), r, gr, b, dolu: true);   // üst bant üst renk
        }
        g.Dikdortgen(sagX, renkY, sagX + 16, renkY + renkYuk, 90, 96, 104);
        // Labels are kept about 14 px apart. With 20 bands on a 140 px bar, 140/14 = 10, so
        // ceil(20/10) = 2 and every second boundary is labelled.
        int dilim = Math.Max(1, (int)Math.Ceiling(o.BantSayisi / Math.Max(1.0, renkYuk / 14.0)));   // etiketler üst üste binmesin
        for (int i = 0; i <= o.BantSayisi; i += dilim)
        {
            // Boundaries are counted from the bottom of the bar upward.
            int yy = renkY + renkYuk - Ix(i * bant);
            g.Cizgi(sagX + 16, yy, sagX + 19, yy, 90, 96, 104);
            // The Unicode minus sign is replaced with an ASCII hyphen before drawing.
            g.Yaz(sagX + 22, yy - 3, o.Etiket(o.Sinir(i), null).Replace('−', '-'), 50, 54, 60);
        }
        // The four extreme coordinates are written at the edges of the drawing as axis labels.
        g.Yaz(Ix(Px(minX)), yukseklik - 16, Bi(minX), 60, 66, 74);
        g.Yaz(Ix(Px(maxX)) - 30, yukseklik - 16, Bi(maxX), 60, 66, 74);
        g.Yaz(2, Iy(Py(maxY)), Bi(maxY), 60, 66, 74);
        g.Yaz(2, Iy(Py(minY)) - 8, Bi(minY), 60, 66, 74);
        return g.Png();
    }

    /// <summary>
    /// Passes through to Kesit with the default width.
    /// </summary>
    static byte[] KesitSekli(SizmaModeli m, SizmaSonucu s, out int abartma) => Kesit(m, s, out abartma);

    /// <summary>Kesit şekli; düşey abartma bilgisi gerekmediğinde</summary>
    public static byte[] Kesit(SizmaModeli m, SizmaSonucu s, int genislik = 1000)
        { int lan; return Kesit(m, s, out lan, genislik); }

    /// <summary>Kesit şekli: malzeme dolguları, suya doygun bölge, eşpotansiyeller, serbest yüzey,
    /// akım çizgileri, dış hat, geçirimsiz ve iç sabit yük çizgileri ile kuyular.</summary>
    /// <param name="abartma">düşey eksenin kaç kez büyütüldüğü; 1 ise kesit abartmasızdır</param>
    public static byte[] Kesit(SizmaModeli m, SizmaSonucu s, out int abartma, int genislik = 1000)
    {
        var dis = m.EtkinDisHat;
        double minX = dis.Min(d => d.X), maxX = dis.Max(d => d.X), minY = dis.Min(d => d.Y), maxY = dis.Max(d => d.Y);
        // Margins are equal on both sides because this figure has no colour bar.
        int sol = 30, sag = 30, ust = 30, alt = 30;
        double olcek = (genislik - sol - sag) / Math.Max(1e-9, maxX - minX);
        double yilan = (maxY - minY) * olcek;
        abartma = yilan >= 300 ? 1 : Math.Min(10, (int)Math.Ceiling(300 / Math.Max(1e-9, yilan)));
        double olcekY = olcek * abartma;        // düşey abartma: ince katmanlar/duvar okunsun
        // Same sizing as Harita, but with a 200 px minimum height instead of 320.
        int yukseklik = Math.Clamp((int)Math.Ceiling((maxY - minY) * olcekY) + ust + alt + 20, 200, 1400);
        olcekY = Math.Min(olcekY, (yukseklik - ust - alt - 20) / Math.Max(1e-9, maxY - minY));
        // Unlike Harita, Px and Py round inside and return int directly, so they can be handed
        // straight to Izo.
        int Px(double x) => sol + (int)Math.Round((x - minX) * olcek);
        int Py(double y) => yukseklik - alt - 20 - (int)Math.Round((y - minY) * olcekY);
        var g = new GrafikRaster(genislik, yukseklik);
        // malzeme dolguları
        foreach (var bol in m.Bolgeler)
        {
            if (bol.Koseler.Count < 3) continue;
            // A negative index becomes 0, and the modulo cycles through the six tones; index 7
            // uses tone 1.
            var r = yr[Math.Max(0, bol.MalzemeIndeksi) % yr.Length];
            g.Cokgen(bol.Koseler.Select(d => (Px(d.X), Py(d.Y))).ToList(), r.R, r.G, r.B);
        }
        // boşluk suyu basıncı pozitif olan üçgenler koyu mavi tonla boyanır (suya doygun bölge)
        for (int u = 0; u < s.Ag.Ucgenler.Count; u++)
        {
            var (ua1, ua2, ua3) = s.Ag.Ucgenler[u];
            // The test uses the sum of the three nodal pressures, so a triangle with mixed signs
            // is shaded when the sum is positive.
            if (s.U[ua1] + s.U[ua2] + s.U[ua3] <= 0) continue;
            var a = s.Ag.Dugumler[ua1]; var bb = s.Ag.Dugumler[ua2]; var c = s.Ag.Dugumler[ua3];
            // A triangle without a material entry falls back to tone 0.
            int mal = u < s.Ag.UcgenMalzeme.Count ? s.Ag.UcgenMalzeme[u] : 0;
            var r = yr[Math.Max(0, mal) % yr.Length];
            // The tone is blended toward blue as 0.55·c plus an offset. (238,226,186) becomes
            // (184,200,208) after truncation, and even 255 stays below 256, so the byte cast
            // cannot wrap.
            g.Cokgen([(Px(a.X), Py(a.Y)), (Px(bb.X), Py(bb.Y)), (Px(c.X), Py(c.Y))],
                (byte)(r.R * 0.55 + 54), (byte)(r.G * 0.55 + 76.5), (byte)(r.B * 0.55 + 105.75));
        }
        // malzeme sınır çizgileri
        foreach (var bol in m.Bolgeler)
            for (int i = 0; i < bol.Koseler.Count; i++)
            {
                var a = bol.Koseler[i]; var bb = bol.Koseler[(i + 1) % bol.Koseler.Count];
                g.Cizgi(Px(a.X), Py(a.Y), Px(bb.X), Py(bb.Y), 150, 140, 120);
            }
        // eşpotansiyeller: toplam yük aralığı 12 eşit düşüme bölünür
        double yAlt = s.H.Min(), yUst = s.H.Max();
        // Twelve equal drops across the head range, as described in the caption built by Kur.
        for (int i = 1; i < 12; i++)
            Izo(g, s, s.H, yAlt + (yUst - yAlt) * i / 12, Px, Py, 60, 120, 200);
        Izo(g, s, s.U, 0, Px, Py, 20, 60, 140, 2);
        // akım çizgileri
        foreach (var ak in s.AkimCizgileri)
            for (int i = 1; i < ak.Count; i++)
                g.Cizgi(Px(ak[i - 1].X), Py(ak[i - 1].Y), Px(ak[i].X), Py(ak[i].Y), 0, 128, 128, 2);
        // dış hat
        for (int i = 0; i < dis.Count; i++)
            g.Cizgi(Px(dis[i].X), Py(dis[i].Y), Px(dis[(i + 1) % dis.Count].X), Py(dis[(i + 1) % dis.Count].Y), 60, 66, 74, 2);
        foreach (var gec in m.GecirimsizCizgiler)
            g.Cizgi(Px(gec.Baslangic.X), Py(gec.Baslangic.Y), Px(gec.Bitis.X), Py(gec.Bitis.Y), 40, 40, 50, 5);
        // Internal constant-head lines are drawn in blue at width 3.
        foreach (var ict in m.IcSabitYukCizgileri)
            g.Cizgi(Px(ict.Baslangic.X), Py(ict.Baslangic.Y), Px(ict.Bitis.X), Py(ict.Bitis.Y), 28, 86, 148, 3);
        foreach (var k in m.Kuyular)
            g.Cizgi(Px(k.XM), Py(k.FiltreUstKotM), Px(k.XM), Py(k.FiltreAltKotM), 200, 40, 40, 4);
        // Axis labels follow the same corner layout as Harita.
        g.Yaz(Px(minX), yukseklik - 16, Bi(minX), 60, 66, 74);
        g.Yaz(Px(maxX) - 30, yukseklik - 16, Bi(maxX), 60, 66, 74);
        g.Yaz(2, Py(maxY), Bi(maxY), 60, 66, 74);
        g.Yaz(2, Py(minY) - 8, Bi(minY), 60, 66, 74);
        return g.Png();
    }

    /// <summary>
    /// Contour segment per triangle: each edge crossing the threshold contributes one interpolated
    /// point, and a pair of points becomes a line.
    /// </summary>
    static void Izo(GrafikRaster g, SizmaSonucu s, double[] alan, double esik, Func<double, int> px, Func<double, int> py,
                    byte r, byte gr, byte b, int kal = 1)
    {
        foreach (var (a, bb, c) in s.Ag.Ucgenler)
        {
            int[] u = [a, bb, c];
            // eşik değerinin üçgen kenarlarını kestiği iki nokta doğrusal enterpolasyonla bulunur
            var noktalar = new List<(int X, int Y)>(2);
            for (int i = 0; i < 3; i++)
            {
                int da = u[i], db = u[(i + 1) % 3];
                double ad = alan[da], bd = alan[db];
                // An edge is skipped when both values are strictly on one side of the threshold,
                // or nearly equal, which would make t divide by about zero. An endpoint exactly at
                // the threshold gives a product of 0 and is kept.
                if ((ad - esik) * (bd - esik) > 0 || Math.Abs(ad - bd) < 1e-15) continue;
                // Interpolation fraction along the edge. With values 10 and 14 and a threshold of
                // 11, t = 0.25.
                double t = (esik - ad) / (bd - ad);
                var pa = s.Ag.Dugumler[da]; var pb = s.Ag.Dugumler[db];
                noktalar.Add((px(pa.X + t * (pb.X - pa.X)), py(pa.Y + t * (pb.Y - pa.Y))));
            }
            // A triangle yielding any count other than two points draws nothing.
            if (noktalar.Count == 2) g.Cizgi(noktalar[0].X, noktalar[0].Y, noktalar[1].X, noktalar[1].Y, r, gr, b, kal);
        }
    }

    /// <summary>eksen etiketi: 100'den küçük değerler bir ondalıkla</summary>
    static string Bi(double d) => d.ToString(Math.Abs(d) < 100 ? "0.0" : "0", OrtakDil.Kultur);
}
