
namespace Renvefen.Core.Uygulama;

/// <summary>
/// Zemin çivisi sihirbazı kurulumunun çalışma durumuna aktarımı.
///
/// Seçili (son) kazı kademesinin yüzeyi sınır segmentleri olarak girer; uçlardan taban kotuna
/// kapatılır. Taban kotu, yüzeyin ve tabaka üst kotlarının en düşüğünden en az 5 m (ya da
/// 0,5·kazı derinliği) aşağıdadır. Tabaka sınırları yalnız yüzeyin altında kalan aralıklarda
/// çizilir; su seviyesi kesit genişliğine kırpılarak su segmenti olarak eklenir. Tabakalar
/// bölgelere oturtulur, sürşarjlar çizgi yükü, çiviler çapa olarak eklenir.
/// </summary>
public static class ZeminCivisiRenvefenAktarimi
{
    /// <summary>
    /// Kurulanı çalışma durumuna aktarır; uyarı ve bilgi iletilerini döndürür. Aktarmadan önce
    /// <c>state</c>'e bir geri alma noktası eklenir.
    /// </summary>
    public static System.Collections.Generic.List<string> Aktar(
        WorkspaceState state, ZeminCivisiSihirbazSonucu kurulan)
    {
        var uyarilar = new System.Collections.Generic.List<string>();
        SlopeModel model = kurulan.Taban;
        ZeminCivisiDuvari duvar = kurulan.Duvar;
        System.Collections.Generic.List<ZeminCivisiKademesi> kademeler =
            ZeminCivisiKurucu.Kademeler(model.GroundSurface, duvar);
        if (kademeler.Count == 0)
        {
            uyarilar.Add(S.zcs(344));
            return uyarilar;
        }
        // Only the last stage is carried over. With no stages the method returns before the undo
        // point, so the state is left untouched.
        ZeminCivisiKademesi seciliKademe = kademeler[^1];
        Polyline seciliYuzey = seciliKademe.Yuzey;

        // Geometri: seçili kademe yüzeyinin x-aralığı.
        System.Collections.Generic.IReadOnlyList<Pt> ysp = seciliYuzey.Points;
        double xL = ysp.Min(d => d.X);
        double xR = ysp.Max(d => d.X);
        double kaziDerinligi = System.Math.Max(0.5, duvar.DerinlikM);

        // 1) Yüzeyi izleyen sınır segmentleri; taban kotu yüzeyin ve tabaka üst kotlarının
        //    en düşüğünden en az 5 m (ya da 0,5·kazı derinliği) aşağıda.
        System.Collections.Generic.List<double> tabanKotlari =
            model.Layers.Skip(1).Select(d => d.TopBoundary.Points[0].Y).ToList();
        // Example: surface low point 10, lowest layer top 4, depth 12 gives an offset of max(5, 6)
        // = 6, so the base is at -2. With no lower layers, only the surface low point enters the
        // minimum.
        double tabanKotu = System.Math.Min(ysp.Min(d => d.Y),
            tabanKotlari.Count > 0 ? tabanKotlari.Min() : double.PositiveInfinity)
            - System.Math.Max(5.0, 0.5 * kaziDerinligi);
        var segmentler = new System.Collections.Generic.List<DrawingSegment>();
        for (int i = 1; i < ysp.Count; i++)
        {
            segmentler.Add(new DrawingSegment(ysp[i - 1].X, ysp[i - 1].Y,
                ysp[i].X, ysp[i].Y, SegmentRole.Boundary));
        }

        // Uçlardan taban kotuna kapanış + taban düz çizgi (kapalı alan).
        segmentler.Add(new DrawingSegment(xL, seciliYuzey.YAt(xL), xL, tabanKotu, SegmentRole.Boundary));
        segmentler.Add(new DrawingSegment(xR, seciliYuzey.YAt(xR), xR, tabanKotu, SegmentRole.Boundary));
        segmentler.Add(new DrawingSegment(xL, tabanKotu, xR, tabanKotu, SegmentRole.Boundary));

        foreach (double y in tabanKotlari)
        {
            // Layer tops at or below the base would lie outside the closed area.
            if (y <= tabanKotu + 1e-6) continue;
            // Layer lines are drawn only where the surface lies above them, so none cross the
            // excavated face.
            foreach ((double sx, double ex) in AltindaKalanAraliklar(seciliYuzey, y, xL, xR))
            {
                if (ex - sx <= 1e-6) continue;
                segmentler.Add(new DrawingSegment(sx, y, ex, y, SegmentRole.Boundary));
            }
        }

        if (model.Water.Enabled && model.Water.Level.Count > 1)
        {
            System.Collections.Generic.IReadOnlyList<Pt> wl = model.Water.Level.Points;
            for (int i = 1; i < wl.Count; i++)
            {
                // Clamping keeps water inside the section. A segment lying wholly outside
                // collapses to zero length and is dropped below.
                double ax = System.Math.Clamp(wl[i - 1].X, xL, xR);
                double bx = System.Math.Clamp(wl[i].X, xL, xR);
                if (System.Math.Abs(bx - ax) <= 1e-9) continue;
                double egim = (wl[i].Y - wl[i - 1].Y) / (wl[i].X - wl[i - 1].X);
                double ay = wl[i - 1].Y + egim * (ax - wl[i - 1].X);
                double by = wl[i - 1].Y + egim * (bx - wl[i - 1].X);
                segmentler.Add(new DrawingSegment(ax, ay, bx, by, SegmentRole.Water));
            }
        }

        // The undo point is pushed before anything is cleared, so the earlier model can be
        // restored.
        state.PushUndo(S.zcs(345));
        state.Segments.Clear();
        state.Materials.Clear();
        state.Anchors.Clear();
        state.LineLoads.Clear();
        state.Segments.AddRange(segmentler);
        // Regions must be rebuilt after the new segments go in and before any RegionAt lookup.
        state.RebuildRegions();

        // 2) Tabakalar malzeme olarak eklenir; her biri kazı tarafının tersindeki kenara yakın
        //    bir x'te, üst ve alt kotunun ortasındaki bölgeye oturtulur.
        double oturtmaXr = duvar.YonuCoz() != KaziYonu.Solda ? xL + 0.25 : xR - 0.25;
        int oturmaAtlanan = 0;
        // Unless the direction is Solda, the probe x sits 0.25 m in from the left end; otherwise
        // it sits 0.25 m in from the right end.
        for (int i = 0; i < model.Layers.Count; i++)
        {
            SoilLayer katman = model.Layers[i].Clone();
            katman.Number = i + 1;
            // Boyanmamış tabakaya zemin paletinden sıradaki renk verilir.
            if (RenvefenZeminRenkleri.Boyanmamis(katman.ArgbColor))
            {
                // The colour choice depends on the materials added earlier in this loop.
                katman.ArgbColor = RenvefenZeminRenkleri.Sonraki(
                    state.Materials.Select(m => m.ArgbColor).ToList());
            }
            state.Materials.Add(katman);

            // Layer i runs from its own top (tabanKotlari[i-1], or the surface for the first
            // layer) down to the next layer's top, or to the base for the last one. Example:
            // surface 10, tops [6, 2], base -3 gives probes at 8, 4 and -0.5.
            double ust = i == 0 ? seciliYuzey.YAt(oturtmaXr) : tabanKotlari[i - 1];
            double alt = i < tabanKotlari.Count ? tabanKotlari[i] : tabanKotu;
            // Layers lying entirely above the excavated surface end up with zero height and are
            // counted as skipped.
            ust = System.Math.Min(ust, seciliYuzey.YAt(oturtmaXr)); // ust şerit yüzeyin altında kalsın
            if (ust - alt < 1e-6) { oturmaAtlanan++; continue; }
            Region? bolge = state.Graph?.RegionAt(oturtmaXr, 0.5 * (ust + alt));
            if (bolge == null) { oturmaAtlanan++; continue; }
            // Bölge zemin olarak işaretlenip tabakaya bağlanır.
            bolge.Kind = RegionKind.Soil;
            // The index matches this layer's position in state.Materials, which was cleared and
            // then filled in the same order.
            bolge.MaterialIndex = i;
        }
        if (oturmaAtlanan > 0)
        {
            uyarilar.Add(oturmaAtlanan + S.bc(346));
        }

        // 3) Sürşarjlar çizgi yükü olarak kopyalanır.
        foreach (Surcharge yuk in model.Surcharges)
        {
            state.LineLoads.Add(yuk.Clone());
        }

        // 4) Çiviler seçili kademeye göre kurulup çapa olarak eklenir.
        foreach (Anchor capa in ZeminCivisiKurucu.Civiler(duvar, seciliKademe, false, 1.0, model))
        {
            state.Anchors.Add(capa);
        }

        state.Seismic.Enabled = model.Seismic.Enabled;
        state.Seismic.Sds = model.Seismic.Sds;
        state.SelectedMaterialIndex = state.Materials.Count > 0 ? 0 : -1;
        state.IsDirty = true;
        uyarilar.Add(S.zcs(347) + state.Segments.Count + S.bc(348) + state.Materials.Count
                     + S.zcs(349) + state.Anchors.Count + S.zcs(350));
        uyarilar.Add(S.zcs(351));
        return uyarilar;
    }

    /// <summary>
    /// Yüzeyin yatay y çizgisinin üstünde kaldığı x-aralıkları ([xL, xR] içinde); yüzeyin
    /// çizgiyi kestiği noktalar aralık sınırı olur.
    /// </summary>
    public static System.Collections.Generic.List<(double sx, double ex)> AltindaKalanAraliklar(
        Polyline yuzey, double y, double xL, double xR)
    {
        var ilgi = new System.Collections.Generic.List<double> { xL, xR };
        System.Collections.Generic.IReadOnlyList<Pt> sp = yuzey.Points;
        for (int i = 1; i < sp.Count; i++)
        {
            Pt p = sp[i - 1], q = sp[i];
            // A negative product means a strict crossing, so q.Y never equals p.Y in the division.
            // Vertices lying exactly on the line add no point.
            if ((p.Y - y) * (q.Y - y) < 0.0)
            {
                ilgi.Add(p.X + (q.X - p.X) * (y - p.Y) / (q.Y - p.Y));
            }
        }
        // The tolerance keeps crossings at the ends. Distinct removes only exact duplicates.
        ilgi = ilgi.Where(c => c >= xL - 1e-9 && c <= xR + 1e-9).Distinct().OrderBy(d => d).ToList();
        var aralik = new System.Collections.Generic.List<(double sx, double ex)>();
        for (int i = 1; i < ilgi.Count; i++)
        {
            double orta = 0.5 * (ilgi[i - 1] + ilgi[i]);
            // Each piece between sorted crossings is wholly above or below the line, so its
            // midpoint decides.
            if (yuzey.YAt(orta) > y + 1e-9)
            {
                aralik.Add((ilgi[i - 1], ilgi[i]));
            }
        }
        return aralik;
    }

    /// <summary>
    /// Modeldeki zemin kolonunu x'te okur (x NaN ise yüzeyin en yüksek noktası): yalnız zemin
    /// tabakaları alınır, ardışık aynı adlı bantlar birleştirilir.
    /// </summary>
    public static System.Collections.Generic.List<SihirbazTabakasi> TabakalariOku(
        SlopeModel model, double x, out string not)
    {
        var tabakalar = new System.Collections.Generic.List<SihirbazTabakasi>();
        if (double.IsNaN(x))
        {
            // If several points share the highest level, the leftmost one is taken.
            x = model.GroundSurface.Points.OrderByDescending(d => d.Y).ThenBy(d => d.X).First().X;
        }
        double zemin = model.GroundSurface.YAt(x);
        // The column is read down to 50 m below the lowest surface point.
        double yAlt = model.GroundSurface.Points.Min(d => d.Y) - 50.0;
        var bantlar = new System.Collections.Generic.List<ColumnBand>();
        model.Profile.ColumnBands(x, yAlt, zemin, bantlar);
        // Bantlar üstten alta sıralanır.
        foreach (ColumnBand bant in bantlar.OrderByDescending(d => d.YHigh))
        {
            if (bant.MaterialIndex < 0 || bant.MaterialIndex >= model.Layers.Count) continue;
            SoilLayer katman = model.Layers[bant.MaterialIndex];
            if (katman.Kind != MaterialKind.Soil) continue; // yalnız zemin tabakaları
            double kalinlik = bant.YHigh - bant.YLow;
            // Bands thinner than 1 mm are ignored.
            if (kalinlik < 0.001) continue;
            // Merging is by name, so adjacent bands from different layers with the same name also
            // merge.
            if (tabakalar.Count > 0 && tabakalar[^1].Ad == katman.Name)
            {
                // Aynı tabakaya düşen ardışık bantlar tek tabakada toplanır.
                tabakalar[^1].KalinlikM += kalinlik;
            }
            else
            {
                tabakalar.Add(new SihirbazTabakasi
                {
                    Ad = katman.Name,
                    KalinlikM = kalinlik,
                    GammaKnM3 = katman.UnitWeight,
                    GammaDoygunKnM3 = katman.SaturatedUnitWeight,
                    KohezyonKpa = katman.Cohesion,
                    SurtunmeAcisiDerece = katman.FrictionAngle,
                    CuKpa = katman.UndrainedShearStrength,
                    CuArtisiKpaM = katman.UndrainedStrengthIncrease,
                    Model = katman.StrengthModel,
                    // Moduller MPa'dan kPa'ya çevrilir; Poisson oranı yoksa 0,3.
                    ElastisiteModuluKpa = katman.ElasticModulusMpa * 1000.0,
                    EoedKpa = katman.OedometricModulusMpa * 1000.0,
                    PoissonOrani = katman.PoissonRatio > 1e-9 ? katman.PoissonRatio : 0.3,
                    TauBuKpa = 0.0,
                    Kaynak = QsKaynagi.Yok,
                });
            }
        }
        not = S.bc(352) + x.ToString("N2") + S.bc(353) + tabakalar.Count + S.bc(354);
        return tabakalar;
    }
}
