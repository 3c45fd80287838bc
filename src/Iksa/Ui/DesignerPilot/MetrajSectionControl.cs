/*
 * Computes and shows takeoff quantities for the project's active section, and optionally a
 * multi-face total, in read-only text boxes inside group boxes. Bind stores the project and a
 * delegate that returns the concrete design section control. TipiTazele then shows or hides groups
 * by wall type and anchor count, and LayoutTops stacks the visible ones. Each run handler builds
 * an input object from the active section, calls its takeoff engine, and writes the result through
 * FormatTakeoffResult into its own box. The modeling handler reuses HesapPile and HesapAnchor per
 * face through MultiFaceTakeoff, and every handler expects Bind to have run, since they
 * dereference _project.
 */
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Ui.DesignerPilot;

/// <summary>
/// Metraj sekmesi: seçili kesit için kazık/diyafram, ankraj, palplanş ve çelik perde
/// aksesuarı metrajlarını hesaplayıp ihale pozlarıyla birlikte gösterir.
/// </summary>
public sealed partial class MetrajSectionControl : UserControl
{
    #region Fields

    // Son görülen perde tipi; tip değişince eski sonuçların yerine uyarı yazılır.
    private WallType? _oncekiTip;

    #endregion

    public MetrajSectionControl()
    {
        // Creates every child control at fixed positions. The group geometry is later replaced by
        // LayoutTops whenever the control is resized or the wall type is refreshed.
        BuildLayout();
    }

    #region Layout

    // Görünür gruplar alt alta dizilir ve kalan yüksekliği eşit paylaşır.
    private void LayoutTops()
    {
        // Usable width is the client width minus a 12 px margin on each side and the vertical
        // scrollbar. For example, a 1530 px client with a 17 px scrollbar gives 1489 px.
        int widthTarget = ClientSize.Width - 24 - SystemInformation.VerticalScrollBarWidth;
        // Narrow clients keep whatever geometry the groups already have, either from BuildLayout
        // or from the last wide layout, instead of being squeezed.
        if (widthTarget < 800)
        {
            return;
        }

        // The array order is the stacking order, so the modeling group goes on top even though
        // BuildLayout places it last. Hidden groups take no vertical space.
        var sections = new[] { gbModeling, gbPile, gbAnchor, gbSheet, gbWallAccessories }
            .Where(section => section.Visible)
            .ToList();
        // With no visible group there is nothing to stack, and this return also keeps the height
        // division below from dividing by zero.
        if (sections.Count == 0)
        {
            return;
        }

        // Height is shared below the 48 px header band (title and height box) and a 12 px gap per
        // group. For example, 900 px with three groups gives (900 - 48 - 36) / 3 = 272 px each.
        int heightTarget = ClientSize.Height - 48 - (12 * sections.Count);
        // Each group gets at least 240 px, even when the groups then overflow the client area.
        // With five groups at 900 px, 792 / 5 = 158 becomes 240, and AutoScroll provides the
        // scrolling.
        int subHeight = Math.Max(240, heightTarget / sections.Count);
        // The first group starts under the header band, where the section label and the disabled
        // height box sit at y 10 to 35.
        int topY = 48;
        foreach (var section in sections)
        {
            section.Left = 12;
            section.Width = widthTarget;
            section.Top = topY;
            section.Height = subHeight;
            // Group height must be set before this call, because the inner text boxes are sized
            // from grup.Height.
            LayoutInnerRectangles(section);
            // Each group is followed by a 12 px gap. With a 272 px height, tops fall at 48, 332
            // and 616.
            topY += subHeight + 12;
        }
    }

    // Grup içindeki çıktı kutuları grup boyutuna göre oturtulur.
    private static void LayoutInnerRectangles(Control grup)
    {
        // Only RichTextBox children are resized. Check boxes and refresh buttons keep their
        // BuildLayout positions, so the refresh button stays at x 1380 at any width.
        foreach (Control ic in grup.Controls)
        {
            if (ic is RichTextBox r)
            {
                // The box keeps its own Top (60 in BuildLayout) and is stretched to 16 px margins.
                // A 272 px group with a box at 60 gets a height of 272 - 60 - 16 = 196, and a 240
                // px group gets 164, above the 120 floor.
                r.Left = 16;
                r.Width = Math.Max(200, grup.Width - 32);
                r.Height = Math.Max(120, grup.Height - r.Top - 16);
            }
        }
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        // Re-stacks after every size change, so a wider window widens all visible groups and their
        // output boxes.
        LayoutTops();
    }

    /// <summary>Tüm metraj hesaplarını sırayla çalıştırır; hatalar yutulur.</summary>
    public void RunAllCalculations()
    {
        // Each handler has its own try, so a failure in one, including a null _project before
        // Bind, does not stop the later ones. Modeling runs last and returns at once when its
        // group is hidden.
        try { BtnRunPile(this, EventArgs.Empty); } catch { }
        try { BtnRunAnchor(this, EventArgs.Empty); } catch { }
        try { BtnRunSheet(this, EventArgs.Empty); } catch { }
        try { BtnRunWallAccessories(this, EventArgs.Empty); } catch { }
        try { BtnRunModeling(this, EventArgs.Empty); } catch { }
    }

    #endregion

    #region Data Binding

    // Donatı bilgisi betonarme tasarım kesit kontrolünden alınır.
    public void Bind(ProjectModel project, Func<ConcreteSteelDesignSectionControl?> getDesignSection)
    {
        // Both fields are read later by every run handler. The delegate is invoked on each run, so
        // it always returns the current design control.
        _project = project;
        _getDesignSection = getDesignSection;
        var section = project.ActiveSection;

        // Çok yüzlü toplam metraj yalnızca ilk kesitte ve birden fazla kesit varken gösterilir.
        bool ilkKesit = project.Sections.Count > 0 && ReferenceEquals(section, project.Sections[0]);
        // Sections[0] is read only after the count check, and the match is by reference, so the
        // active section must be the very object stored first in the list.
        gbModeling.Visible = ilkKesit && project.Sections.Count > 1;

        // The section length is clamped into the box's 1 to 1000 range, since NumericUpDown
        // rejects values outside Minimum and Maximum. A 0.4 m section shows 1.0, and a 1500 m one
        // shows 1000. The box is disabled in BuildLayout, so it only displays.
        nMetrajYukseklik.Value = (decimal)Math.Clamp(section.Length, (double)nMetrajYukseklik.Minimum, (double)nMetrajYukseklik.Maximum);
        lblMetrajModeling.Text = Dil.C(Dil.MetrajEkipmanlarItemsD, section.Name);
        // Group visibility and the stale-result note depend on the newly bound section, so they
        // are refreshed here rather than waiting for a visibility change.
        TipiTazele();
    }

    /// <summary>
    /// Perde tipine göre grupları açıp kapatır; tip değiştiyse eski sonuçların
    /// yerine tip değişikliği notu yazar.
    /// </summary>
    public void TipiTazele()
    {
        // OnVisibleChanged can call this before Bind has supplied a project.
        if (_project is null)
        {
            return;
        }

        var section = _project.ActiveSection;
        // The pile group serves both diaphragm walls and bored piles; only its title tells them
        // apart.
        gbPile.Visible = section.WallType is WallType.DiaphragmWall or WallType.BoredPile;
        gbPile.Text = section.WallType == WallType.DiaphragmWall ? Dil.MetrajDiyaframGroup : Dil.MetrajPileGroup;

        // A sheet pile section shows both the sheet group and the wall accessories group. A
        // soldier pile shows only accessories, and other wall types show neither.
        gbSheet.Visible = section.WallType == WallType.SheetPile;
        gbWallAccessories.Visible = section.WallType is WallType.SheetPile or WallType.SoldierPile;
        // The anchor group depends on anchors alone, whatever the wall type.
        gbAnchor.Visible = section.Anchors.Count > 0;
        // LayoutTops stacks only visible groups, so it must run after the flags above change.
        LayoutTops();

        var oncesi = _oncekiTip;
        // The first call finds no earlier type, so no note is written. Going from BoredPile to
        // SheetPile writes the note into the pile, sheet and accessories boxes, even into hidden
        // ones, so old numbers are not shown on switching back. Anchor and modeling boxes are left
        // as they are.
        if (oncesi is not null && oncesi.Value != section.WallType)
        {
            string notr = Dil.C(Dil.MetrajTipDegistiChangedF, DisplayText.WallType(oncesi.Value), DisplayText.WallType(section.WallType));
            txtOutPile.Text = notr;
            txtOutSheet.Text = notr;
            txtOutWallAccessories.Text = notr;
        }

        // Stored on every call, so the next change is compared with the type seen most recently.
        _oncekiTip = section.WallType;
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);
        if (Visible)
        {
            // Checks again whenever the control is shown, catching a wall type changed elsewhere
            // while it was hidden.
            TipiTazele();
        }
    }

    #endregion

    #region Events

    private void BtnRunPile(object sender, EventArgs e)
    {
        var p = _project!;
        var section = p.ActiveSection;
        // With no delegate or no design control there is no rebar data, so the box shows a prompt
        // and nothing is calculated.
        var design = _getDesignSection?.Invoke();
        if (design is null)
        {
            txtOutPile.Text = Dil.MetrajDonatiDesignSectionD;
            return;
        }

        // Pile rebar (diameter, count, spacing, cover, link) and the six waler values come from
        // the design control, not from the project model.
        var pile = design.GetPileRebarSummary();
        var lento = design.GetWalerRebarSummary();
        var material = ConcreteDesignAdapter.BuildMaterial(p);
        var mkSect = ConcreteDesignAdapter.BuildCircularSection(p, section, 5.0, pile.dia, pile.n, pile.spaceCm, pile.cover, pile.link, true);
        // The section analysis runs with a zero load built by BuildLoad; its result is passed to
        // the takeoff engine below.
        var demirAnalysis = new SectionAnalysisEngine().Analyze(mkSect, material, ConcreteDesignAdapter.BuildLoad(0.0, 0.0, 0.0));
        // Waler beam geometry comes from the first non-passive anchor with a waler beam. Otherwise
        // it comes from the first strut, whether or not that strut has one, and otherwise from
        // 0.40, 0.70 and 2.4. Inclination comes only from such an anchor and is 0 otherwise.
        var anchorForWaler = section.Anchors.FirstOrDefault(a => a.HasWalerBeam && !a.Passive);
        double walerBeamDepth = anchorForWaler?.BeamWidth ?? section.Struts.FirstOrDefault()?.BeamWidth ?? 0.40;
        double walerBeamHeight = anchorForWaler?.BeamHeight ?? section.Struts.FirstOrDefault()?.BeamHeight ?? 0.70;
        double walerRowSpacing = anchorForWaler?.Spacing ?? section.Struts.FirstOrDefault()?.Spacing ?? 2.4;
        double walerInclinationDegrees = anchorForWaler?.Inclination ?? 0.0;
        var walerBeamInput = ConcreteDesignAdapter.BuildWalerBeamInput(p, walerBeamDepth,
            walerBeamHeight, 1.0, walerRowSpacing,
            walerInclinationDegrees, false, lento.Item1,
            lento.Item2, lento.Item3, lento.Item4,
            lento.Item5, lento.Item6);
        var walerBeamAnalysis = new WalerBeamEngine().Analyze(walerBeamInput);
        // Waler rows are counted as non-passive anchors with a waler beam plus struts with one.
        // Two waler anchors, one of them passive, and one waler strut give 1 + 1 = 2.
        int waSayis = section.Anchors.Count(a => a.HasWalerBeam && !a.Passive) + section.Struts.Count(s => s.HasWalerBeam);

        // Tender items follow the pile check box, and approximate cost is always off. The pile
        // count is given only for bored piles, and null lets the engine handle diaphragm walls.
        // Hook allowance and Z-rod arm and bend come from GlobalSettings. The diaphragm lifting
        // bar is at least 20 mm: a 16 mm vertical bar gives 20, and a 25 mm bar gives 25.
        var input = new PileTakeoffInput
        {
            WalerRowCount = waSayis,
            PileLengthM = section.Wall.NetKazikBoyu,
            FretSiklastirmaBoyuM = ConcreteDesignAdapter.SargiBolgesiBoyuM(_project!, section, section.Wall.Height),
            FretSiklastirmaAralikCm = section.Reinforcement.PileStirrupSpacingConfinementCm,
            PileSpacingM = section.Wall.PileSpacing,
            SekantSasirtmali = section.SekantSasirtmaliEtkin,
            FrontageLengthM = section.Length,
            KazikAdedi = section.WallType == WallType.BoredPile ? KazikDizilimi.Adet(_project!, section) : null,
            IncludeTenderPoz = chkPileIncludePoz.Checked,
            IncludeApproximateCost = false,
            ZRodDiameterMm = _project!.ActiveSection.Reinforcement.ZRodDiameterMm,
            ZRodIntervalM = _project.ActiveSection.Reinforcement.ZRodIntervalM,
            RingDiameterMm = _project.ActiveSection.Reinforcement.RingDiameterMm,
            RingIntervalM = _project.ActiveSection.Reinforcement.RingIntervalM,
            RingStartDepthM = _project.ActiveSection.Reinforcement.RingStartDepthM,
            ZRodStartDepthM = _project.ActiveSection.Reinforcement.ZRodStartDepthM,
            CappingBeamWidthM = section.Wall.EtkinBaslikB,
            CappingBeamHeightM = section.Wall.EtkinBaslikH,
            CappingCoverCm = section.Reinforcement.CappingCoverCm,
            CappingBarDiameterMm = section.Reinforcement.CappingBarDiameterMm,
            CappingTopBarCount = section.Reinforcement.CappingTopBarCount,
            CappingBottomBarCount = section.Reinforcement.CappingBottomBarCount,
            CappingSideCountPerFace = section.Reinforcement.CappingSideCount,
            CappingSideDiameterMm = section.Reinforcement.CappingSideDiameterMm,
            CappingStirrupDiameterMm = section.Reinforcement.CappingStirrupDiameterMm,
            CappingStirrupSpacingCm = section.Reinforcement.CappingStirrupSpacingCm,
            WalerTopCount = section.Reinforcement.WalerTopCount,
            WalerBottomCount = section.Reinforcement.WalerBottomCount,
            WalerSideCountPerFace = section.Reinforcement.WalerSideCount,
            WalerTopBottomDiameterMm = section.Reinforcement.WalerTopBottomDiameterMm,
            WalerSideDiameterMm = section.Reinforcement.WalerSideDiameterMm,
            StirrupHookAllowancePhiPerHook = GlobalSettings.Load().EtriyeKancaPayiGecerli,
            ZRodArmLengthCm = GlobalSettings.Load().ZRotKolUzunluguGecerli,
            ZRodBendAngleDegree = GlobalSettings.Load().ZRotBukmeAcisiGecerli,
            WalerDowelDiameterMm = section.Reinforcement.WalerDowelDiameterMm,
            WalerDowelCountPerPile = section.Reinforcement.WalerDowelCountPerPile,
            WalerDowelEmbedmentCm = section.Reinforcement.WalerDowelEmbedmentCm,
            DiyaframMi = section.WallType == WallType.DiaphragmWall,
            DiyaframKalinlikM = section.Wall.Thickness,
            DiyaframAnoGenisligiM = SurekliPerdeOlculeri.DiyaframPanelGenisligiM(),
            DiyaframPaspayiCm = section.Reinforcement.DiaphragmCoverCm,
            DiyaframDuseyCapMm = section.Reinforcement.DiaphragmVerticalBarDiameterMm,
            DiyaframDuseyAralikCm = section.Reinforcement.DiaphragmVerticalSpacingCm,
            DiyaframYatayCapMm = section.Reinforcement.DiaphragmHorizontalBarDiameterMm,
            DiyaframYatayAralikCm = section.Reinforcement.DiaphragmHorizontalSpacingCm,
            DiyaframEtriyeCapMm = section.Reinforcement.DiaphragmStirrupDiameterMm,
            DiyaframEtriyeAralikCm = section.Reinforcement.DiaphragmStirrupSpacingCm,
            DiyaframCirozCapMm = section.Reinforcement.DiaphragmTieDiameterMm,
            DiyaframCirozAralikCm = section.Reinforcement.DiaphragmTieSpacingCm,
            DiyaframKaldirmaCapMm = Math.Max(20.0, section.Reinforcement.DiaphragmVerticalBarDiameterMm),
        };

        try
        {
            var result = new PileTakeoffEngine().Calculate(input, demirAnalysis, walerBeamAnalysis);
            bool diyaframMi = input.DiyaframMi;
            // The diaphragm header shows panel width, thickness in cm (0.8 m gives 80), waler
            // rows, bar and tie spacings and the panel count. The pile header shows length,
            // spacing, waler rows, the longitudinal bars with the link text chosen by pile.link >=
            // 4, and the total pile length and count.
            string header =
                diyaframMi
                    ? Dil.C(Dil.MetrajDuvarTitle, input.DiyaframAnoGenisligiM, input.DiyaframKalinlikM * 100.0) +
                      Dil.C(Dil.MetrajHelezonFramesD, waSayis) +
                      Dil.C(Dil.MetrajDuseyAralikD, input.DiyaframDuseyCapMm, input.DiyaframDuseyAralikCm) +
                      Dil.C(Dil.MetrajYatayAralikD, input.DiyaframYatayCapMm, input.DiyaframYatayAralikCm) +
                      Dil.C(Dil.MetrajCirozPitchD, input.DiyaframCirozCapMm, input.DiyaframCirozAralikCm) +
                      Dil.C(Dil.MetrajAnoSummary, input.PileLengthM, result.AnoAdedi)
                    : Dil.C(Dil.MetrajPileTitle, input.PileLengthM, input.PileSpacingM, waSayis) +
                      Dil.C(Dil.MetrajLongBarD, pile.n, pile.dia, pile.spaceCm, pile.cover, Dil.C(pile.link >= 4 ? Dil.MetrajWithLink : Dil.MetrajWithoutLink)) +
                      Dil.C(Dil.MetrajTotalPileLineD, result.TotalPileLengthM, result.PileCount);

            // Theoretical steel is converted from kg to tonnes, so 12500 kg shows as 12.5, next to
            // the engine's order tonnage and both concrete totals.
            txtOutPile.Text = FormatTakeoffResult(diyaframMi ? Dil.MetrajDiyaframTitle : Dil.MetrajPileItemsTitle,
                result.Items, result.TenderPozItems, result.Warnings,
                header +
                Dil.C(Dil.MetrajConcreteTotalsD, result.ConcreteNetTotalM3, result.ConcreteOrderTotalM3) +
                Dil.C(Dil.MetrajSteelTotalsD, result.SteelTheoreticalKg / 1000.0, result.SteelOrderTon));
        }
        catch (Exception ex)
        {
            // Any exception from the calculation or the formatting replaces the whole output with
            // the prefixed message.
            txtOutPile.Text = Dil.MetrajPileErrorPrefixD + ex.Message;
        }
    }

    private void BtnRunModeling(object sender, EventArgs e)
    {
        // The guard keeps RunAllCalculations from running the multi-face total when the group is
        // hidden, that is, on any section but the first or when there is only one section.
        if (_project is null || !gbModeling.Visible)
        {
            return;
        }

        // The design control is fetched once and shared by every face. If it is null, HesapPile
        // returns null for each face.
        var design = _getDesignSection?.Invoke();
        try
        {
            // MultiFaceTakeoff receives per-face callbacks instead of results, so it decides which
            // faces are calculated.
            var totals = MultiFaceTakeoff.Calculate(_project,
                face => HesapPile(face, design),
                face => HesapAnchor(face));
            txtOutModeling.Text = MultiFaceTakeoff.Format(totals);
        }
        catch (Exception ex)
        {
            txtOutModeling.Text = Dil.MetrajModelingErrorD + ex.Message;
        }
    }

    /// <summary>
    /// Faces that are not diaphragm walls or bored piles, and runs without a design control, give
    /// null. The pile rebar comes from the single design control for every face, while the other
    /// values are read from the face.
    /// </summary>
    private PileTakeoffResult? HesapPile(ShoringSection face, ConcreteSteelDesignSectionControl? design)
    {
        var wt = face.WallType;
        if (wt is not (WallType.DiaphragmWall or WallType.BoredPile) || design is null)
        {
            return null;
        }

        var pile = design.GetPileRebarSummary();
        // Same waler row rule as BtnRunPile, applied to this face: non-passive anchors with a
        // waler beam plus struts with a waler beam.
        int waSayis = face.Anchors.Count(a => a.HasWalerBeam && !a.Passive) + face.Struts.Count(s => s.HasWalerBeam);
        // The input matches BtnRunPile field for field, except that tender items are always off
        // here, whatever the pile check box says.
        var input = new PileTakeoffInput
        {
            WalerRowCount = waSayis,
            PileLengthM = face.Wall.NetKazikBoyu,
            FretSiklastirmaBoyuM = ConcreteDesignAdapter.SargiBolgesiBoyuM(_project!, face, face.Wall.Height),
            FretSiklastirmaAralikCm = face.Reinforcement.PileStirrupSpacingConfinementCm,
            PileSpacingM = face.Wall.PileSpacing,
            SekantSasirtmali = face.SekantSasirtmaliEtkin,
            FrontageLengthM = face.Length,
            KazikAdedi = face.WallType == WallType.BoredPile ? KazikDizilimi.Adet(_project!, face) : null,
            IncludeTenderPoz = false,
            IncludeApproximateCost = false,
            ZRodDiameterMm = face.Reinforcement.ZRodDiameterMm,
            ZRodIntervalM = face.Reinforcement.ZRodIntervalM,
            RingDiameterMm = face.Reinforcement.RingDiameterMm,
            RingIntervalM = face.Reinforcement.RingIntervalM,
            RingStartDepthM = face.Reinforcement.RingStartDepthM,
            ZRodStartDepthM = face.Reinforcement.ZRodStartDepthM,
            CappingBeamWidthM = face.Wall.EtkinBaslikB,
            CappingBeamHeightM = face.Wall.EtkinBaslikH,
            CappingCoverCm = face.Reinforcement.CappingCoverCm,
            CappingBarDiameterMm = face.Reinforcement.CappingBarDiameterMm,
            CappingTopBarCount = face.Reinforcement.CappingTopBarCount,
            CappingBottomBarCount = face.Reinforcement.CappingBottomBarCount,
            CappingSideCountPerFace = face.Reinforcement.CappingSideCount,
            CappingSideDiameterMm = face.Reinforcement.CappingSideDiameterMm,
            CappingStirrupDiameterMm = face.Reinforcement.CappingStirrupDiameterMm,
            CappingStirrupSpacingCm = face.Reinforcement.CappingStirrupSpacingCm,
            WalerTopCount = face.Reinforcement.WalerTopCount,
            WalerBottomCount = face.Reinforcement.WalerBottomCount,
            WalerSideCountPerFace = face.Reinforcement.WalerSideCount,
            WalerTopBottomDiameterMm = face.Reinforcement.WalerTopBottomDiameterMm,
            WalerSideDiameterMm = face.Reinforcement.WalerSideDiameterMm,
            StirrupHookAllowancePhiPerHook = GlobalSettings.Load().EtriyeKancaPayiGecerli,
            ZRodArmLengthCm = GlobalSettings.Load().ZRotKolUzunluguGecerli,
            ZRodBendAngleDegree = GlobalSettings.Load().ZRotBukmeAcisiGecerli,
            WalerDowelDiameterMm = face.Reinforcement.WalerDowelDiameterMm,
            WalerDowelCountPerPile = face.Reinforcement.WalerDowelCountPerPile,
            WalerDowelEmbedmentCm = face.Reinforcement.WalerDowelEmbedmentCm,
            DiyaframMi = face.WallType == WallType.DiaphragmWall,
            DiyaframKalinlikM = face.Wall.Thickness,
            DiyaframAnoGenisligiM = SurekliPerdeOlculeri.DiyaframPanelGenisligiM(),
            DiyaframPaspayiCm = face.Reinforcement.DiaphragmCoverCm,
            DiyaframDuseyCapMm = face.Reinforcement.DiaphragmVerticalBarDiameterMm,
            DiyaframDuseyAralikCm = face.Reinforcement.DiaphragmVerticalSpacingCm,
            DiyaframYatayCapMm = face.Reinforcement.DiaphragmHorizontalBarDiameterMm,
            DiyaframYatayAralikCm = face.Reinforcement.DiaphragmHorizontalSpacingCm,
            DiyaframEtriyeCapMm = face.Reinforcement.DiaphragmStirrupDiameterMm,
            DiyaframEtriyeAralikCm = face.Reinforcement.DiaphragmStirrupSpacingCm,
            DiyaframCirozCapMm = face.Reinforcement.DiaphragmTieDiameterMm,
            DiyaframCirozAralikCm = face.Reinforcement.DiaphragmTieSpacingCm,
            DiyaframKaldirmaCapMm = Math.Max(20.0, face.Reinforcement.DiaphragmVerticalBarDiameterMm),
        };

        var material = ConcreteDesignAdapter.BuildMaterial(_project!);
        var mkSect = ConcreteDesignAdapter.BuildCircularSection(_project!, face, 5.0, pile.dia, pile.n, pile.spaceCm, pile.cover, pile.link, true);
        var demirAnalysis = new SectionAnalysisEngine().Analyze(mkSect, material, ConcreteDesignAdapter.BuildLoad(0.0, 0.0, 0.0));
        var lento = design.GetWalerRebarSummary();
        // The same fallback chain as BtnRunPile (anchor, then first strut, then 0.40, 0.70 and
        // 2.4), applied to this face's anchors and struts.
        var anchorForWaler = face.Anchors.FirstOrDefault(a => a.HasWalerBeam && !a.Passive);
        double walerBeamDepth = anchorForWaler?.BeamWidth ?? face.Struts.FirstOrDefault()?.BeamWidth ?? 0.40;
        double walerBeamHeight = anchorForWaler?.BeamHeight ?? face.Struts.FirstOrDefault()?.BeamHeight ?? 0.70;
        double walerRowSpacing = anchorForWaler?.Spacing ?? face.Struts.FirstOrDefault()?.Spacing ?? 2.4;
        double walerInclinationDegrees = anchorForWaler?.Inclination ?? 0.0;
        var walerBeamInput = ConcreteDesignAdapter.BuildWalerBeamInput(_project!, walerBeamDepth, walerBeamHeight, 1.0,
            walerRowSpacing, walerInclinationDegrees, false,
            lento.Item1, lento.Item2, lento.Item3, lento.Item4,
            lento.Item5, lento.Item6);
        var walerBeamAnalysis = new WalerBeamEngine().Analyze(walerBeamInput);
        return new PileTakeoffEngine().Calculate(input, demirAnalysis, walerBeamAnalysis);
    }

    private AnchorTakeoffResult? HesapAnchor(ShoringSection face)
    {
        // A face with no anchors gives null rather than an empty result.
        if (face.Anchors.Count == 0)
        {
            return null;
        }

        // Only the frontage length comes from the face. Tender items and cost are off for the
        // multi-face total.
        var input = new AnchorTakeoffInput { FrontageLengthM = face.Length, IncludeTenderPoz = false, IncludeApproximateCost = false };
        return AnchorTakeoffEngine.Calculate(_project!, face, input);
    }

    private void BtnRunAnchor(object sender, EventArgs e)
    {
        var section = _project!.ActiveSection;
        var input = new AnchorTakeoffInput
        {
            FrontageLengthM = section.Length,
            IncludeTenderPoz = chkAnchorIncludePoz.Checked,
            IncludeApproximateCost = false,
        };

        try
        {
            var result = AnchorTakeoffEngine.Calculate(_project!, section, input);
            // The counts come straight from the section's anchors, split by the Passive flag. The
            // passive totals further down come from the engine's result.
            int anchorCount = _project.ActiveSection.Anchors.Count(a => !a.Passive);
            int passiveCount = _project.ActiveSection.Anchors.Count(a => a.Passive);
            // The passive line is appended only when the engine reports at least one passive
            // anchor; otherwise nothing is added.
            string passiveLine = result.PassiveAnchorCount > 0
                ? Dil.MetrajJoinD + Dil.C(Dil.MetrajPassiveAnchorSummaryD, result.PassiveAnchorCount, result.PassiveDrillLengthM, result.PassiveSteelWeightKg / 1000.0, result.PassiveGroutVolumeM3, result.PassiveHeadCount)
                : string.Empty;
            txtOutAnchor.Text = FormatTakeoffResult(Dil.MetrajAnchorTitle, result.Items, result.TenderPozItems, result.Warnings,
                Dil.C(Dil.MetrajAnchorCounts, anchorCount, passiveCount) +
                Dil.C(Dil.MetrajAnchorDrillSummary, result.TotalDrillLengthM) +
                Dil.C(Dil.MetrajAnchorSteelSummary, result.TotalSteelWeightKg / 1000.0, result.TotalSteelOrderTon) +
                Dil.C(Dil.MetrajAnchorGroutSummary, result.TotalGroutVolumeM3, result.TotalGroutOrderM3) +
                Dil.C(Dil.MetrajAnchorHeadSummary, result.TotalHeadCount) +
                passiveLine);
        }
        catch (Exception ex)
        {
            txtOutAnchor.Text = Dil.MetrajPileErrorPrefixD + ex.Message;
        }
    }

    private void BtnRunSheet(object sender, EventArgs e)
    {
        var section = _project!.ActiveSection;
        var input = new SheetPileTakeoffInput
        {
            FrontageLengthM = section.Length,
            IncludeTenderPoz = chkSheetIncludePoz.Checked,
            IncludeApproximateCost = false,
        };

        try
        {
            var result = SheetPileTakeoffEngine.Calculate(_project!, section, input);
            // The coupling note is inserted only when the pair count is positive. Steel is shown
            // in tonnes, as in the pile output.
            txtOutSheet.Text = FormatTakeoffResult(Dil.MetrajSheetTitle, result.Items, result.TenderPozItems, result.Warnings,
                Dil.MetrajSheetElementLabelD + result.ProfileName + Dil.MetrajJoinD +
                Dil.C(Dil.MetrajSheetSummary, result.ElemanAdedi, result.SistemGenisligiM, result.CiftAdedi > 0 ? Dil.C(Dil.MetrajInterlockCoupleD, result.CiftAdedi) : string.Empty) +
                Dil.C(Dil.MetrajSheetTotals, result.AreaM2, result.UnitWeightKgPerM2) +
                Dil.C(Dil.MetrajSteelTotalsD, result.SteelTheoreticalKg / 1000.0, result.SteelOrderTon));
        }
        catch (Exception ex)
        {
            txtOutSheet.Text = Dil.MetrajPileErrorPrefixD + ex.Message;
        }
    }

    private void BtnRunWallAccessories(object sender, EventArgs e)
    {
        var section = _project!.ActiveSection;
        var input = new SteelWallAccessoriesTakeoffInput
        {
            FrontageLengthM = section.Length,
            IncludeTenderPoz = chkWallAccessoriesIncludePoz.Checked,
        };

        try
        {
            var result = SteelWallAccessoriesTakeoffEngine.Calculate(_project!, section, input);
            List<string> summary = new();
            // Each summary part is added only when its quantity is positive. A soldier pile wall
            // with lagging and no waler steel gives two parts joined by MetrajJoinD.
            if (result.SoldierSteelOrderKg > 0.0)
            {
                summary.Add(Dil.C(Dil.MetrajSoldierSteelD, result.SoldierSteelOrderKg / 1000.0));
            }

            if (result.LaggingVolumeM3 > 0.0)
            {
                summary.Add(Dil.MetrajLaggingPrefixD + result.LaggingVolumeM3.ToString(Dil.MetrajQuantityFormat) + Dil.MetrajLaggingSuffixD);
            }

            if (result.WalerSteelOrderKg > 0.0)
            {
                summary.Add(Dil.C(Dil.MetrajWalerSteelD, result.WalerSteelOrderKg / 1000.0));
            }

            // If every quantity is zero, the empty-result text is shown as the header instead of
            // an empty string.
            txtOutWallAccessories.Text = FormatTakeoffResult(Dil.MetrajWallAccessoriesTitle, result.Items, result.TenderPozItems, result.Warnings,
                summary.Count > 0 ? string.Join(Dil.MetrajJoinD, summary) : Dil.MetrajWallAccessoriesEmptyD);
        }
        catch (Exception ex)
        {
            txtOutWallAccessories.Text = Dil.MetrajPileErrorPrefixD + ex.Message;
        }
    }

    #endregion

    #region Helpers

    private static string FormatTakeoffResult(string title, List<TakeoffLineItem> items,
        List<TenderPozItem> tenderItems, List<string> warnings, string header)
    {
        // Builds the output as a framed title, the caller's header, a blank line, then a column
        // heading and a divider.
        List<string> lines = new()
        {
            Dil.MetrajDKod,
            Dil.MetrajGapD + Dil.C(title),
            Dil.MetrajDKod,
            header,
            string.Empty,
            Dil.C(Dil.MetrajQtyHeader),
            Dil.MetrajQtyDividerD,
        };

        // GroupBy keeps groups in the order their first item appears, and items keep their
        // original order within each group.
        foreach (var axisGroup in items.GroupBy(line => line.Group))
        {
            lines.Add(Dil.MetrajGroupPrefixD + Dil.C(axisGroup.Key) + Dil.MetrajGroupSuffixD);
            foreach (var item in axisGroup)
            {
                // Items whose unit equals MetrajPcs or MetrajUnit55 use the count format; all
                // others use the quantity format.
                string quantity = item.Unit == Dil.MetrajPcs || item.Unit == Dil.MetrajUnit55
                    ? item.Quantity.ToString(Dil.MetrajCountFormat)
                    : item.Quantity.ToString(Dil.MetrajQuantityFormat);
                // The poz text is appended only when the item has a poz number, and item notes go
                // on their own indented line.
                string pozLine = string.IsNullOrEmpty(item.PozNumber)
                    ? string.Empty
                    : Dil.MetrajPozLabelD + item.PozNumber + Dil.MetrajPozSuffixD;
                lines.Add(Dil.MetrajItemIndentD + item.Description + Dil.MetrajTabD + quantity + Dil.MetrajGapD + item.Unit + pozLine);
                if (!string.IsNullOrEmpty(item.Notes))
                {
                    lines.Add(Dil.MetrajNoteIndentD + item.Notes);
                }
            }
        }

        // The tender section appears only when the engine returned tender items, so it is absent
        // when the check box was off or nothing matched.
        if (tenderItems.Count > 0)
        {
            lines.Add(string.Empty);
            lines.Add(Dil.C(Dil.MetrajTenderTitle));
            lines.Add(Dil.MetrajQtyDividerD);
            foreach (var tender in tenderItems)
            {
                lines.Add(Dil.MetrajItemIndentD + tender.PozNumber + Dil.MetrajTabD +
                    tender.Description + Dil.MetrajColumnD +
                    tender.Quantity.ToString(Dil.MetrajCountFormat) +
                    Dil.MetrajGapD + tender.Unit +
                    (string.IsNullOrEmpty(tender.Notes) ? string.Empty : Dil.MetrajTenderNoteIndentD + tender.Notes));
            }
        }

        // Warnings come last, one indented line each, and the section is left out when there are
        // none.
        if (warnings.Count > 0)
        {
            lines.Add(string.Empty);
            lines.Add(Dil.MetrajWarningTitle);
            lines.Add(Dil.MetrajQtyDividerD);
            lines.AddRange(warnings.Select(warning => Dil.MetrajWarnIndentD + warning));
        }

        return string.Join(Dil.MetrajJoinD, lines);
    }

    #endregion
}
