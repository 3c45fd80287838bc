/*
 * Writes the per-section chapters of a shoring report. For each project section, `outputs` adds a
 * page break, a heading, geometry and input tables, and a construction-stage table. The analysis
 * chapters follow only when that section's outcome succeeded, and options switch some of them on
 * or off. Before any chapter method runs for a section, `outputs` sets the fields
 * `outputSectionNumber`, `envelopeSubsection`, `checksSubsection` and `stabilitySubsection`. The
 * anchor chapter checks the waler beam's bending capacity against the load of the most heavily
 * loaded anchor. It then adds anchor-head plate, bearing and punching tables when that engine
 * reports results.
 */
using System.Globalization;
using Iksa.Core.Domain;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Core.Services.Reporting;

public sealed partial class ReportBuilder
{
    /// <summary>
    /// Writes nothing at all, not even a heading, when the section has no usable anchor. When
    /// `staged` is null, anchor forces fall back to each anchor's prestress force.
    /// </summary>
    private void anchors(
        int sectionNo, ShoringSection section, SectionReinforcement rein,
        StagedAnalysisResult? staged = null)
    {
        // An anchor counts only when it has at least one strand and a non-blank strand diameter.
        // Because of this filter, `First()` below always has an element to return.
        var anchors = section.Anchors.Where(a => a.StrandCount > 0
            && !string.IsNullOrWhiteSpace(a.StrandDiameter)).ToArray();
        if (anchors.Length == 0) return;

        // Kapak kirişi destek uyuşumu: maksimum yükü taşıyan ankrajın değerleri.
        var reactions = staged is null
            ? null
            : DestekKuvvetleri.Hesapla(this.project, section, staged);
        // For each anchor, the force comes from the support reactions and falls back to
        // `PrestressForce` when no reaction is found; the stage falls back to "-". The largest
        // force wins, so anchors of 300 and 450 pick the 450 one. On a tie, the stable sort keeps
        // the earlier anchor.
        var critical = anchors
            .Select(a => (Anchor: a, Force: AnchorForce(reactions, a.Number) ?? a.PrestressForce,
                          Stage: AnchorStage(reactions, a.Number) ?? "-"))
            .OrderByDescending(t => t.Force).First();
        var anchor = critical.Anchor;
        var b = anchor.BeamWidth;
        var h = anchor.BeamHeight;
        // The effective depth subtracts the cover, converted from cm to m, plus a further 0.02 m.
        // For example, h = 0.60 and cover 5 cm give d = 0.60 − 0.05 − 0.02 = 0.53.
        var d = h - rein.WalerCoverCm / 100 - 0.02;
        var force = critical.Force;
        var s = anchor.Spacing;
        // Spreads the anchor force over its spacing. For example, force 450 and spacing 2.5 give
        // 450·2.5/10 = 112.5.
        var lineLoad = force * s / 10;
        // Bar area in m², with the diameter converted from mm to m. A 20 mm bar gives π·0.02²/4 ≈
        // 3.14e-4.
        var areaPerBar = Math.PI * Math.Pow(rein.WalerTopBottomDiameterMm / 1000.0, 2) / 4;
        // Only the top and bottom bars count toward capacity. The side bars appear in the table
        // but add nothing here.
        var longitudinalArea = (rein.WalerTopCount + rein.WalerBottomCount) * areaPerBar;
        // Design yield strength uses a factor of 1.15, so fyk 420 gives about 365.2.
        var fyd = this.project.Materials.RebarFyk / 1.15;
        // Capacity uses a lever arm of 0.9·d. For example, 0.9·0.53·365.2·(6·3.14e-4) ≈ 0.33.
        var walerCapacity = 0.9 * d * fyd * longitudinalArea;

        addColonHeading(Dil.C(Rap.Ankraj, sectionNo));
        AddParagraph(Rap.Sy);
        reportFormula(
            $"{Rap.Fk}{force.ToString(Rap.ValueFormat)}{Rap.Yi}{s.ToString(LanguagePreference.T())}" +
            $"{Rap.Fl}{lineLoad.ToString(Rap.ValueFormat)}{Rap.Ff}");
        AddParagraph(Dil.C(Rap.Ks, anchor.Number) + critical.Stage);
        // The area row converts m² to cm² by multiplying by 10000. The ratio row prints 0 instead
        // of dividing when capacity is at or below 1e-9. The verdict row passes when capacity
        // equals the load.
        table(row(Rap.Tg, Rap.Q, Rap.P), new[]
        {
            row(Rap.Fg, force.ToString(Rap.ValueFormat), Rap.Kn),
            row(Rap.Dd, s.ToString(LanguagePreference.T()), Rap.Mu),
            row(Rap.Bb, b.ToString(Rap.LengthFormat), Rap.Mu),
            row(Rap.Hh, h.ToString(Rap.LengthFormat), Rap.Mu),
            row(Rap.Etl, d.ToString(Rap.LengthFormat), Rap.Mu),
            row(Rap.Ato, Dil.C(Rap.S3, rein.WalerTopCount, rein.WalerTopBottomDiameterMm), Rap.t),
            row(Rap.Ab, Dil.C(Rap.S3, rein.WalerBottomCount, rein.WalerTopBottomDiameterMm), Rap.t),
            row(Rap.Ay, Dil.C(Rap.S3, rein.WalerSideCount, rein.WalerSideDiameterMm), Rap.t),
            row(Rap.Ak, (longitudinalArea * 10000).ToString(LanguagePreference.T()), Rap.Cm2),
            row(Rap.Dm, lineLoad.ToString(Rap.ValueFormat), Rap.Kt),
            row(Rap.Qd, walerCapacity.ToString(Rap.ValueFormat), Rap.Kt),
            row(Rap.Dg, (walerCapacity > 1e-9 ? lineLoad / walerCapacity : 0).ToString(Rap.RatioFormat), Rap.t),
            row(Rap.S6, $"{Rap.S7}{rein.WalerStirrupDiameterMm.ToString(Rap.ValueFormat)}{Rap.S8}" +
                        $"{rein.WalerStirrupSpacingCm.ToString(Rap.ValueFormat)}{Rap.S9}", Rap.t),
            row(Rap.Cd, walerCapacity >= lineLoad ? Rap.Sg : Rap.Ug, Rap.t),
        }, Rap.Al);
        // `fyd` and the steel area use the current culture's N0 and N3 formats, not the report's
        // value format.
        reportFormula(
            $"{Rap.Cs1}{d.ToString(Rap.LengthFormat)}{Rap.Yi}{fyd:N0}{Rap.Yi}{longitudinalArea:N3}" +
            $"{Rap.Cs2}{walerCapacity.ToString(Rap.ValueFormat)}{Rap.Ff}");
        // Warns only when capacity is strictly below the line load, which matches the `>=` used in
        // the verdict row.
        if (walerCapacity < lineLoad)
            warning(Rap.Uy, Rap.Cs3);

        // Runs independently of the critical-anchor choice above and reports every row the engine
        // returns. When results are not available, the method stops here, so the waler check stays
        // in the report.
        var check = AnchorHeadCheckEngine.Calculate(this.project, section, staged);
        if (!check.Available) return;

        addColonHeading(Dil.C(Rap.Yg, sectionNo));
        AddParagraph(Rap.Sz);

        addColonHeading(Dil.C(Rap.Pz, sectionNo));
        AddParagraph(Rap.Ru);
        reportFormula(Rap.Pf);
        // One row per engine row; `Rap.Ik` turns each boolean result into display text.
        table(
            row(Rap.Y, Rap.Yj, Rap.Yh, Rap.Yv, Rap.Yc, Rap.Yz, Rap.Cd),
            check.Rows.Select(r => row(r.AnchorNumber.ToString(CultureInfo.CurrentCulture), r.CantileverMm.ToString(Rap.ValueFormat),
                                       r.LoadKn.ToString(Rap.ValueFormat), r.PlateMomentKnmPerM.ToString(Rap.ValueFormat), r.RequiredThicknessMm.ToString(Rap.ValueFormat),
                                       r.ProvidedThicknessMm.ToString(Rap.ValueFormat), Rap.Ik(r.PlateSatisfied))),
            Rap.Al
        );

        addColonHeading(Dil.C(Rap.Yb, sectionNo));
        AddParagraph(Rap.Ui);
        reportFormula(Rap.Uf);
        table(
            row(Rap.Y, Rap.M, Rap.Mh, Rap.Ma, Rap.Mm, Rap.Cd),
            check.Rows.Select(r => row(r.AnchorNumber.ToString(CultureInfo.CurrentCulture),
                                       r.BearingStressKpa.ToString(Rap.ValueFormat), r.AllowableBearingKpa.ToString(Rap.ValueFormat),
                                       r.SpreadFactor.ToString(Rap.RatioFormat), r.PlateAreaM2.ToString(Rap.RatioFormat),
                                       Rap.Ik(r.BearingSatisfied))),
            Rap.Al
        );

        addColonHeading(Dil.C(Rap.Gz, sectionNo));
        AddParagraph(Rap.Si);
        reportFormula(Rap.Sf);
        table(
            row(Rap.Y, Rap.Km, Rap.Kh, Rap.Ka, Rap.Kc, Rap.Cd),
            check.Rows.Select(r => row(r.AnchorNumber.ToString(CultureInfo.CurrentCulture), r.CriticalPerimeterM.ToString(Rap.LengthFormat),
                                       r.PunchingStressKpa.ToString(Rap.ValueFormat), r.AllowablePunchingKpa.ToString(Rap.ValueFormat),
                                       r.EffectiveDepthM.ToString(Rap.LengthFormat),
                                       Rap.Ik(r.PunchingSatisfied))),
            Rap.Al
        );

        // Lists anchors that fail any check. Punching failures are listed again in a separate
        // warning, so such an anchor appears in both.
        var failed = check.Rows.Where(r => !r.AllSatisfied).ToList();
        if (failed.Count > 0)
            warning(Rap.Ya,
                    string.Join(Rap.Hy, failed.Select(r => r.AnchorNumber.ToString(CultureInfo.CurrentCulture)))
                    + Rap.Xa);
        var punching = check.Rows.Where(r => !r.PunchingSatisfied).ToList();
        if (punching.Count > 0)
            warning(Rap.Kz,
                    string.Join(Rap.Hy, punching.Select(r => r.AnchorNumber.ToString(CultureInfo.CurrentCulture)))
                    + Rap.Sa);
        // Each engine message becomes its own note.
        foreach (var message in check.Warnings)
            note(Rap.Nc, message);
    }

    /// <summary>
    /// Builds the chapter for every project section in order. A failed or missing analysis still
    /// yields the input chapters plus a warning.
    /// </summary>
    private void outputs()
    {
        // Numbering continues from this._sectionIdx. The counter is incremented before use, so the first
        // section is numbered this._sectionIdx + 1.
        outputSectionNumber = this._sectionIdx;

        foreach (var ps in this.project.Sections)
        {
            outputSectionNumber++;
            var index = outputSectionNumber;
            // Subsection numbers shift with the options. With stage results and checks both on
            // they are 6, 7 and 8; with both off they are 5, 6 and 6.
            envelopeSubsection = this.opts.IncludeStageResults ? 6 : 5;
            checksSubsection = envelopeSubsection + 1;
            stabilitySubsection = checksSubsection + (this.opts.IncludeChecks ? 1 : 0);
            // Outcomes are matched by object identity, not by value, and the first match is used.
            // A section with no matching outcome takes the warning path below.
            var outcome = this.outcomes.FirstOrDefault(o => ReferenceEquals(o.Section, ps));

            AddBlock(ReportBlock.Break());
            AddHeading1($"{index}. {ps.Name.ToUpperInvariant()}");
            geometry(index, ps);
            AddInputSectionTables(index, ps);
            AddConstructionStageTable(index, ps);

            // The geometry, input and construction-stage tables above are written even when the
            // analysis failed.
            if (outcome is null || !outcome.Succeeded || outcome.Result is null)
            {
                // Uses the outcome's error text when it is non-blank and a default message
                // otherwise. When `outcome` is null, the blank test is true, so the default is
                // chosen.
                AddWarning(Rap.Pk, string.IsNullOrWhiteSpace(outcome?.Error)
                    ? Rap.Ng
                    : outcome.Error);
                continue;
            }

            AddStageSteps(index, ps, outcome.Result);
            if (this.opts.IncludeStageResults)
                AddAnalysisStage(index, ps, outcome.Result);
            AddSummaryTable(index, ps, outcome.Result);
            if (this.opts.IncludeChecks)
                AddDesignInputs(index, ps, outcome.Result);
            if (this.opts.IncludeStability)
                AddOverallStabilitySection(index, ps);
            // `AnkrajRijitlikTablosu` runs for every successful section, whatever the options.
            AnkrajRijitlikTablosu(ps);
        }
    }

    /// <summary>Bölüm geometrisi tablosu.</summary>
    private void geometry(int sectionNo, ShoringSection section)
    {
        AddHeading2(Dil.C(Rap.Dw, sectionNo));

        // Wall length below the excavation base. For example, an 18 m wall with a 12 m excavation
        // gives 6 m and a ratio of 0.50; the ratio prints as a dash when the excavation height is
        // about zero.
        var depth = section.Wall.Height - section.Excavation.Height;
        var rows = new List<IReadOnlyList<string>>
        {
            row(Rap.No, DisplayText.WallType(section.WallType)),
            row(Rap.Ah, DisplayText.SupportSystem(section.SupportSystem)),
            row($"{Rap.Ck} (m)", $"{section.Excavation.Height.ToString(LanguagePreference.T())}{Rap.T}"),
            row($"{Rap.Ke} (m)", $"{section.Wall.Height.ToString(LanguagePreference.T())}{Rap.T}"),
            row($"{Rap.Kk} (m)", $"{depth.ToString(LanguagePreference.T())}{Rap.T}"),
            row(Rap.Kd, section.Excavation.Height > 1e-9
                ? $"{depth / section.Excavation.Height:N2}"
                : Rap.t),
            row(Rap.Pb, $"{section.Length.ToString(LanguagePreference.T())}{Rap.T}"),
            row(Rap.Td, $"{Iksa.Core.Domain.KotBicimi.Yaz(section.KaziTabanKotu)}{Rap.T}"),
            row(Rap.Dk, $"{Iksa.Core.Domain.KotBicimi.Yaz(section.DuvarUstKotu)}{Rap.T}"),
        };

        // Adds rows specific to the wall type. Any wall type not listed adds no extra rows.
        switch (section.WallType)
        {
            case WallType.BoredPileWall:
                rows.Add(row(Rap.Bc, $"{section.Wall.PileDiameter.ToString(LanguagePreference.T())}{Rap.T}"));
                rows.Add(row(Rap.Bg, $"{section.Wall.PileSpacing.ToString(LanguagePreference.T())}{Rap.T}"));
                // The secant offset row appears only when that option is active for the section.
                if (section.SekantSasirtmaliEtkin)
                {
                    rows.Add(row(Dil.C(Rap.dx10),
                                 Dil.C(Rap.Do, section.DonatiliKazikAraligi)));
                }
                if (!section.Wall.HasCappingBeam)
                    rows.Add(row(Rap.Bh, Dil.C(Rap.Bi)));
                else
                {
                    rows.Add(row(Rap.Bh,
                        $"{section.Wall.EtkinBaslikB.ToString(LanguagePreference.T())}" +
                        $"{Rap.Yi}{section.Wall.EtkinBaslikH.ToString(LanguagePreference.T())}{Rap.T}"));
                    // Shows the net pile length only when the capping beam sits in the ground;
                    // otherwise a fixed text is shown.
                    rows.Add(row(Dil.C(Rap.Kv), section.Wall.CappingPosition == CappingBeamPosition.ZeminIcinde
                        ? Dil.C(Rap.Kw, section.Wall.NetKazikBoyu)
                        : Dil.C(Rap.Yk)));
                }
                break;
            case WallType.DiaphragmWall:
                rows.Add(row(Rap.Mk, $"{section.Wall.Thickness.ToString(LanguagePreference.T())}{Rap.T}"));
                break;
            case WallType.SheetPileWall:
                rows.Add(row(Rap.Cc, $"{OrDash(section.Wall.SheetProfile, Rap.t)}"));
                break;
            case WallType.BerlinWall:
                rows.Add(row(Rap.De, $"{OrDash(section.Wall.SoldierProfile, Rap.t)}"));
                rows.Add(row(Rap.Dh, $"{section.Wall.SoldierSpacing.ToString(LanguagePreference.T())}{Rap.T}"));
                break;
        }

        table(row(Rap.p, Rap.Q), rows, Rap.Al);

        // Per-metre wall properties, printed below with their description paragraph.
        var data = WallSectionCalculator.Calculate(this.project, section);

        addColonHeading(Dil.C(Rap.Yl, sectionNo));
        table(row(Rap.Tg, Rap.Q, Rap.P), new[]
        {
            row(Rap.As2, $"{data.AreaPerMeter:N3}", Rap.U1),
            row(Rap.Aa, $"{data.InertiaPerMeter:N3}", Rap.U2),
            row(Rap.Dv, $"{data.FlexuralRigidityPerMeter:N0}", Rap.U3),
            row(Rap.Ea, $"{data.AxialRigidityPerMeter:N0}", Rap.U4),
        }, Rap.Al);
        AddParagraph(data.Description);

        // Kazı, zemin ve veri bilgileri
        addColonHeading(Dil.C(Rap.Ky, sectionNo));
        table(row(Rap.p, Rap.Q), new[]
        {
            row(Rap.Mz, Json(section.Excavation.ExcavationGeometry)),
            row(Rap.Yo, Json(section.Excavation.GroundGeometry)),
            row(Rap.Fc, section.Excavation.HasGroundwater ? Rap.Ee : Rap.Bi),
            row(Rap.Mc, section.Excavation.TensionCrackEnabled
                ? Rap.Id : Rap.X),
            row(Rap.Qc, section.Excavation.FillTensionCrackWithWater
                ? Rap.Id : Rap.X),
        }, Rap.Al);

        // The plan drawing is requested with its flag set to false; then come the perspective view
        // and the mechanism figures.
        reportImage(ReportImageBuilder.SectionDrawing(this.project, section, false));
        reportImage(ReportImageBuilder.PerspectiveDrawing(this.project, section));
        AddMechanismFigures(sectionNo, section);
    }
}
