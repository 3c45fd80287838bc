/*
 * Displays the outcome of a slope search. It picks the case to show, reuses or rebuilds the slice
 * set and solution for its critical surface, and draws the scene. It then fills the summary text,
 * the pass/fail label and the per-slice table. Contributing anchors are found by re-solving the
 * critical surface once per anchor with the others switched off, and every anchor's Active flag is
 * restored afterwards. Reported trial surfaces are sampled into lists that ApplySearchFilter
 * narrows by the generator chosen in bts before handing them to bvw.
 */
using System.Globalization;
using QuadeLin.Ortak;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

public sealed partial class SlopeWorkspaceControl : UserControl
{
    private void ShowResult(SlopeModel model)
    {
        SearchResult? secilen = FindMostCriticalResult();
        SearchResult? gosterilen = RenvefenDurumGosterimi.Gosterilecek(brf.GosterilenDurum, FoSRequiredFor, bru, brv, brw);
        // If either result lacks a critical candidate, or brm or brs is null, the method returns
        // before touching any control, so the view keeps its previous content.
        if (secilen?.Critical == null || gosterilen?.Critical == null || brm == null || brs == null)
        {
            return;
        }
        // The cached brm and brs are reused only when the displayed result is the very object
        // found as most critical. Otherwise the slices and solution are rebuilt for the displayed
        // surface and case, so the table matches the drawing.
        bool gosterilenZaten = ReferenceEquals(gosterilen, secilen);

        SearchCandidate kritik = gosterilen.Critical;
        SliceSet sliceSet = gosterilenZaten ? brm : Slicer.Build(model, kritik.Surface);
        CircleResult result = gosterilenZaten ? brs : Tbdy2018Solver.SolveAuto(model, kritik.Surface, gosterilen.Case, model.Settings.KohezyonTerimi);
        // brt keeps the required factor of the solution actually shown, not necessarily that of
        // the most critical case.
        brt = result.RequiredFactor;
        Scene yetki = SceneBuilder.Build(model, result, sliceSet);
        if (brf.GosterilenDurum == RenvefenGosterilenDurum.ProjeYonetmeligi)
        {
            var surf = RenvefenDurumGosterimi.Yuzeyler(model, FoSRequiredFor, bru, brv, brw, null);
            // Extra surfaces are drawn only when more than one comes back.
            if (surf.Count > 1)
            {
                RenvefenDurumGosterimi.SahneyeEkle(yetki, surf);
            }
        }
        bvw.ResultScene = yetki;
        bvw.SafetyMap = gosterilen.GridMap;
        bvw.ContributingAnchors.Clear();
        if (model.Anchors.Count > 0)
        {
            // The flags are snapshotted before the loop and restored in finally, so an exception
            // from Solve cannot leave the model with anchors switched off.
            bool[] actives = model.Anchors.Select(a => a.Active).ToArray();
            try
            {
                for (int i = 0; i < model.Anchors.Count; i++)
                {
                    for (int j = 0; j < model.Anchors.Count; j++)
                    {
                        // Each pass enables only anchor i, and only if it was active at the start,
                        // so an originally inactive anchor stays off on its own pass. The loop
                        // solves once per anchor.
                        model.Anchors[j].Active = j == i && actives[j];
                    }
                    // This check uses CohezyonTerimi.TamTutulur rather than the model's cohesion
                    // setting used for the displayed solution.
                    if (Tbdy2018Solver.Solve(model, kritik.Surface, gosterilen.Case, CohezyonTerimi.TamTutulur).ActiveAnchorCount > 0)
                    {
                        bvw.ContributingAnchors.Add(model.Anchors[i].Number);
                    }
                }
            }
            finally
            {
                for (int i = 0; i < model.Anchors.Count; i++)
                {
                    model.Anchors[i].Active = actives[i];
                }
            }
        }
        // Trial surfaces come from the displayed result, not the most critical one.
        LoadReportedSurfaces(gosterilen);
        bvw.Invalidate();

        // A shown result that is the most critical gets a single case name. Otherwise OrtakDil.K
        // receives both the shown and the critical case names together with the shown factor.
        string baslik = gosterilenZaten
            ? $"{ama.apx.XB()}{CaseName(gosterilen.Case)}{ama.apx.Xb()}{kritik.FactorOfSafety.ToString(ama.apx.eb())}{ama.apx.DF()}"
            : OrtakDil.K(ama.apx.Xa(), RenvefenDurumGosterimi.DurumAdi(gosterilen.Case), RenvefenDurumGosterimi.DurumAdi(secilen.Case), kritik.FactorOfSafety) + ama.apx.DF();
        // Both language branches format the numbers with the same format strings and differ only
        // in the literal text around them.
        string aralik = !U.English
            ? $"{ama.apx.XC()}{result.RequiredFactor.ToString(ama.apx.CC())}{ama.apx.Xc()}{kritik.XEntry.ToString(ama.apx.CB())}{ama.apx.XD()}{kritik.XExit.ToString(ama.apx.CB())}{ama.apx.Xd()}"
            : $"{ama.apx.XE()}{result.RequiredFactor.ToString(ama.apx.CC())}{ama.apx.Xe()}{kritik.XEntry.ToString(ama.apx.CB())}{ama.apx.XF()}{kritik.XExit.ToString(ama.apx.CB())}{ama.apx.Xd()}";
        string derinlik = !U.English
            ? $"{ama.apx.Xf()}{kritik.MaxDepth.ToString(ama.apx.CB())}{ama.apx.XG()}{kritik.SliceCount}{ama.apx.Xg()}{kritik.Generator}{ama.apx.l()}"
            : $"{ama.apx.XH()}{kritik.MaxDepth.ToString(ama.apx.CB())}{ama.apx.XG()}{kritik.SliceCount}{ama.apx.Xh()}{kritik.Generator}{ama.apx.l()}";
        string sayim = !U.English
            ? $"{gosterilen.TotalValid}{ama.apx.jH()}{gosterilen.TotalGenerated}{ama.apx.XI()}{gosterilen.ElapsedSeconds.ToString(ama.apx.IQ())}{ama.apx.Xi()}"
            : $"{gosterilen.TotalValid}{ama.apx.jH()}{gosterilen.TotalGenerated}{ama.apx.XJ()}{gosterilen.ElapsedSeconds.ToString(ama.apx.IQ())}{ama.apx.Xi()}";
        bxg.Text = baslik + aralik + derinlik + sayim;
        // The boundary warning is prepended rather than appended, so it leads the text.
        bool sinirUyarisi = ModelSiniri.Degiyor(model, kritik.Surface, kritik.XEntry, kritik.XExit, out string sinirAciklamasi);
        if (sinirUyarisi)
        {
            bxg.Text = string.Concat(ama.apx.St(), ModelSiniri.Uyari, ama.apx.na(), sinirAciklamasi, ama.apx.Xj(), bxg.Text);
        }
        var cuArtiyorKatmanlar = model.Layers
            .Where(oz => oz.CuArtisiUygulanir)
            .Select(oz => oz.Name)
            .ToArray();
        if (cuArtiyorKatmanlar.Length > 0)
        {
            bxg.Text += U.Pick(
                $"{ama.apx.XK()}{model.Settings.CuArtisiVarsayilan.ToString(ama.apx.bJ())}{ama.apx.Xk()}{string.Join(ama.apx.Vi(), cuArtiyorKatmanlar)}",
                $"{ama.apx.XL()}{model.Settings.CuArtisiVarsayilan.ToString(ama.apx.bJ())}{ama.apx.Xk()}{string.Join(ama.apx.Vi(), cuArtiyorKatmanlar)}");
        }
        // The boundary note is added to the pass/fail label only when the surface touches the
        // model boundary.
        bto.Text = $"{ama.apx.Sj()}{kritik.FactorOfSafety.ToString(ama.apx.eb())}{ama.apx.us()}{(result.Passed ? U.T.Pass.S : U.T.Fail.S)}{ama.apx.Dg()}" +
            (sinirUyarisi ? U.Pick(ama.apx.Xl(), ama.apx.XM()) : string.Empty);

        // Table
        bxh.Rows.Clear();
        foreach (var r in result.SliceResults)
        {
            // A base layer index outside brf.Materials gives a placeholder name here and a null
            // layer below.
            string layerName = r.Slice.BaseLayerIndex >= 0 && r.Slice.BaseLayerIndex < brf.Materials.Count
                ? brf.Materials[r.Slice.BaseLayerIndex].Name
                : ama.apx.ed();
            // Pressure head is pore pressure divided by water unit weight, for example 19.62 /
            // 9.81 = 2.0. It is 0 when brl is null or the unit weight is at most 1e-9, which
            // avoids dividing by zero.
            double hu = brl != null && brl.Water.WaterUnitWeight > 1e-9 ? r.Slice.PoreWaterPressure / brl.Water.WaterUnitWeight : 0;
            var layer = r.Slice.BaseLayerIndex >= 0 && r.Slice.BaseLayerIndex < brf.Materials.Count
                ? brf.Materials[r.Slice.BaseLayerIndex] : null;
            // For limited undrained strength layers, the cohesion cell gets a suffix and the
            // friction angle and tan φ cells show a placeholder instead of numbers.
            bool cuAmousal = layer?.StrengthModel == StrengthModel.LimitedUndrainedStrength;
            // The order of these 18 values must match the grid's columns.
            bxh.Rows.Add(
                r.Slice.Number,
                Elle(r.Slice.Width, ama.apx.bJ()),
                Elle(r.Slice.AlphaDeg, ama.apx.CB()),
                Elle(r.BaseLength, ama.apx.bJ()),
                Elle(r.Slice.Weight, ama.apx.CB()),
                Elle(r.EffectiveWeight, ama.apx.CB()),
                Elle(r.Cohesion, ama.apx.CB()) + (cuAmousal ? ama.apx.Xm() : ""),
                cuAmousal ? ama.apx.ed() : Elle(r.FrictionAngleDeg, ama.apx.CB()),
                cuAmousal ? ama.apx.ed() : Elle(r.TanPhi, ama.apx.Dr()),
                Elle(hu, ama.apx.CB()),
                Elle(r.Slice.PoreWaterPressure, ama.apx.CB()),
                Elle(r.PoreForce, ama.apx.CB()),
                Elle(r.CohesionTerm, ama.apx.CB()),
                Elle(r.EffectiveNormalTerm, ama.apx.CB()),
                Elle(r.MAlpha, ama.apx.Dr()),
                Elle(r.DrivingForce, ama.apx.bJ()), Elle(r.ResistingForce, ama.apx.bJ()),
                layerName);
        }
        if (result.SliceResults.Count > 0)
        {
            // Only positive forces are summed. Slices with driving forces 120, 80 and -20 give a
            // total of 200, so the ratio res/drv can differ from the solver's factor.
            var drv = result.SliceResults.Where(s => s.DrivingForce > 0).Sum(s => s.DrivingForce);
            var res = result.SliceResults.Where(s => s.ResistingForce > 0).Sum(s => s.ResistingForce);
            // The label plus 14 blanks fill the first 15 columns, which puts the sums under the
            // driving and resisting columns and the ratio in the last column. The ratio is left
            // empty when |drv| is at most 1e-9.
            var ozetRow = bxh.Rows.Add(ama.apx.XN(), "", "", "", "", "", "", "", "", "", "", "", "", "", "",
                drv.ToString(ama.apx.bJ(), CultureInfo.CurrentCulture), res.ToString(ama.apx.bJ(), CultureInfo.CurrentCulture),
                Math.Abs(drv) > 1e-9 ? $"{ama.apx.Xn()}{(res / drv).ToString(ama.apx.eb())}" : "");
            // The tint sets the summary row apart from the slice rows.
            bxh.Rows[ozetRow].DefaultCellStyle.BackColor = Color.FromArgb(232, 237, 245);
        }

        // Destek ozeti
        if (result.ActiveAnchorCount > 0)
        {
            // The anchor summary is appended only when the displayed solution reports active
            // anchors.
            string destekSayisi = !U.English
                ? $"{ama.apx.XO()}{result.ActiveAnchorCount}{ama.apx.Xo()}"
                : $"{ama.apx.XO()}{result.ActiveAnchorCount}{ama.apx.XP()}";
            bxg.Text += destekSayisi + $"{ama.apx.Xp()}{result.AnchorResistingContribution.ToString(ama.apx.CB())}{ama.apx.Dg()}";
        }

        // NaN marks that no infinite-slope factor is available, and in that case nothing is added.
        if (!double.IsNaN(gosterilen.InfiniteSlopeFactor))
        {
            string sonsuzRenvefen = !U.English
                ? $"{ama.apx.XQ()}{gosterilen.InfiniteSlopeFactor.ToString(ama.apx.eb())}{ama.apx.DF()}"
                : $"{ama.apx.Xq()}{gosterilen.InfiniteSlopeFactor.ToString(ama.apx.eb())}{ama.apx.DF()}";
            bxg.Text += sonsuzRenvefen + $"{ama.apx.nT()}{gosterilen.InfiniteSlopeDepth.ToString(ama.apx.CB())}{ama.apx.XR()}";
        }

        // The three optional warnings are appended in a fixed order, each behind the same
        // separator.
        if (!string.IsNullOrEmpty(gosterilen.GleCozulemeyenUyari))
        {
            bxg.Text += ama.apx.Xr() + gosterilen.GleCozulemeyenUyari;
        }
        if (!string.IsNullOrEmpty(gosterilen.AileKiyasUyarisi))
        {
            bxg.Text += ama.apx.Xr() + gosterilen.AileKiyasUyarisi;
        }
        if (!string.IsNullOrEmpty(gosterilen.NegatifNormalUyarisi))
        {
            bxg.Text += ama.apx.Xr() + gosterilen.NegatifNormalUyarisi;
        }

        if (bsd != null)
        {
            // From the report lines of bsd, only the first line containing the keyword is
            // appended.
            var kaplamaSatiri = RenvefenKaplama.RaporSatirlari(bsd).FirstOrDefault(l => l.Contains(RenvefenCatlakUyarisi.baseAlanKelime)) ?? string.Empty;
            if (!string.IsNullOrEmpty(kaplamaSatiri))
            {
                bxg.Text += ama.apx.XO() + kaplamaSatiri;
            }
        }
    }

    /// <summary>
    /// Clears all three collections, then copies every reported candidate into brk. Each surface is
    /// sampled at 28 points between its entry and exit. Samples with fewer than two points are kept
    /// out of brj and out of the per-generator counts in bri, although their candidate stays in
    /// brk.
    /// </summary>
    private void LoadReportedSurfaces(SearchResult sonuc)
    {
        bri.Clear();
        brj.Clear();
        brk.Clear();
        brk.AddRange(sonuc.Reported);
        foreach (var c in sonuc.Reported)
        {
            var sampled = c.Surface.Sample(c.XEntry, c.XExit, 28);
            if (sampled.Count >= 2)
            {
                brj.Add((sampled, c.Generator, c.FactorOfSafety));
                // For a generator not seen yet, TryGetValue leaves n at 0, so its first surface
                // sets the count to 1.
                bri.TryGetValue(c.Generator, out var n); bri[c.Generator] = n + 1;
            }
        }
        // The generator filter is enabled only when at least one sampled surface exists.
        bts.Enabled = brj.Count > 0;
        ApplySearchFilter();
    }

    private void ApplySearchFilter()
    {
        // Index 0, or any index not listed, means no filter. These numbers depend on the order of
        // the items in bts.
        SurfaceGenerator? selectedGenerator = bts.SelectedIndex switch
        {
            1 => SurfaceGenerator.FullSearchGridBackground,
            2 => SurfaceGenerator.NonCircularByDivergent,
            3 => SurfaceGenerator.CircularByEntryExit,
            4 => SurfaceGenerator.MovingCircularSearch,
            5 => SurfaceGenerator.OptimizedRadius,
            6 => SurfaceGenerator.OptimizedCenter,
            7 => SurfaceGenerator.RocCircularSearch,
            8 => SurfaceGenerator.BackgroundRandomSearch,
            _ => null,
        };
        var filtered = new List<(IReadOnlyList<Pt> Surface, SurfaceGenerator Generator, double FactorOfSafety)>();
        foreach (var (surf, gen, f) in brj)
        {
            if (selectedGenerator.HasValue && gen != selectedGenerator.Value)
            {
                continue;
            }
            filtered.Add(((IReadOnlyList<Pt>)surf, gen, f));
        }
        // Both bvw and buq are redrawn, since both show the filtered set.
        bvw.TrialSurfaces = filtered;
        bvw.Invalidate();
        buq.Invalidate();
        if (btp.Checked)
        {
            // When a filter yields zero surfaces, the generator's display name is appended to the
            // message.
            byj.Text = selectedGenerator.HasValue
                ? $"{filtered.Count}{U.Pick(ama.apx.XS(), ama.apx.Xs())}{bts.SelectedItem}{ama.apx.Mv()}" +
                  (filtered.Count == 0 ? ama.apx.B() + GeneratorDisplayName(selectedGenerator.Value) : "")
                : $"{filtered.Count}{U.Pick(ama.apx.XT(), ama.apx.Xt())}";
        }
    }

    /// <summary>
    /// Five generators get a two-part name, NonCircularByDivergent gets a single part, and every
    /// other value, including FullSearchGridBackground and CircularByEntryExit, falls to the
    /// default text.
    /// </summary>
    private string GeneratorDisplayName(SurfaceGenerator gen) => gen switch
    {
        SurfaceGenerator.OptimizedRadius => U.Pick(ama.apx.XU(), ama.apx.Xu()) + U.Pick(ama.apx.XV(), ama.apx.Xv()),
        SurfaceGenerator.MovingCircularSearch => U.Pick(ama.apx.XW(), ama.apx.Xw()) + U.Pick(ama.apx.XX(), ama.apx.Xx()),
        SurfaceGenerator.OptimizedCenter => U.Pick(ama.apx.XY(), ama.apx.Xy()) + U.Pick(ama.apx.XZ(), ama.apx.Xz()),
        SurfaceGenerator.RocCircularSearch => U.Pick(ama.apx.xA(), ama.apx.xa()) + U.Pick(ama.apx.xB(), ama.apx.xb()),
        SurfaceGenerator.BackgroundRandomSearch => U.Pick(ama.apx.xC(), ama.apx.xc()) + U.Pick(ama.apx.xD(), ama.apx.xd()),
        SurfaceGenerator.NonCircularByDivergent => U.Pick(ama.apx.xE(), ama.apx.xe()),
        _ => U.Pick(ama.apx.xF(), ama.apx.xf()),
    };

    private void GeneratorFilter_SelectedIndexChanged(object? sender, EventArgs e)
    {
        ApplySearchFilter();
    }

    private void Setting_FilterToggled(object? sender, EventArgs e)
    {
        // Unchecking resets FactorThreshold to its default, redraws, and skips the filter click
        // handler.
        if (!btx.Checked)
        {
            bvw.FactorThreshold = default;
            buq.Invalidate();
            bvw.Invalidate();
            byj.Text = U.Pick(ama.apx.xG(), ama.apx.xg());
            return;
        }
        // An empty threshold box is filled from brr first, so the click handler always has text to
        // read.
        if (btw.Text.Trim().Length == 0)
        {
            btw.Text = brr.ToString(ama.apx.CC(), CultureInfo.CurrentCulture);
        }
        btnFactorFilter_Click(sender!, e);
    }
}
