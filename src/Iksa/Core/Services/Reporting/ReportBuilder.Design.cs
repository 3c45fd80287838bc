/*
 * Writes the design-checks part of a shoring section's report by running a chain of check engines
 * on the project and section, then adding each check's figures, text, formula code lines, result
 * tables and warnings through the builder helpers. The checks run in a fixed order: embedment,
 * per-stage wall deformation, Broms socket length, sand boiling and piping, uplift, a jet-grout
 * cap shown only after an uplift or piping failure, footing bearing capacity, base heave, anchors
 * with internal stability, pile axial capacity for bored-pile walls and lagging for Berlin walls.
 * The last active stage supplies the analysis for the embedment, pile and lagging checks, while
 * the deformation check walks every stage. Most tables use rows of label, formatted value and
 * unit. A failed check adds a critical warning after its table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Domain;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Core.Services.Reporting
{
    public sealed partial class ReportBuilder
    {
        /// <summary>
        /// Only appends content and returns nothing, so the order of the calls below is the order
        /// of the report. The staged result supplies finalStage and the per-stage deformation rows.
        /// If no stage is active, finalStage is null: the embedment engine then gets a null
        /// analysis, and the pile and lagging checks are skipped entirely.
        /// </summary>
        private void AddDesignInputs(int sectionNumber, ShoringSection section, StagedAnalysisResult staged)
        {
            // The counter is a field shared with AddSubSectionForAdditionalStage. It is zeroed
            // before the first such call here, so every section starts from the same count rather
            // than continuing from the previous section.
            _additionalStageCounter = 0;
            // The heading's format arguments are the section number and the current value of the
            // _subsectionNumber field.
            SubSection(Dil.C(aya.bcb.mN(), new object[]{sectionNumber, _subsectionNumber}));
            // Searches in list order, not by Stage.Number as the deformation loop does, and keeps
            // the last stage whose Stage.Active is true. If no stage is active, the result is
            // null.
            var finalStage = staged.Stages.LastOrDefault(s => s.Stage.Active);
            AddSubSectionForAdditionalStage(sectionNumber, aya.bcb.mn());
            // Any anchor or strut in the section counts, whatever stage it belongs to, because
            // Present is not consulted here; a section with neither gets the DonmeKonsol figure
            // instead.
            var hasSupport = section.Anchors.Count > 0 || section.Struts.Count > 0;
            AddMechanismFigure(hasSupport ? SemaKimlik.OtelemeAnkrajli : SemaKimlik.DonmeKonsol);
            Paragraph(aya.bcb.mO());
            AddCode(aya.bcb.mo());
            AddCode(aya.bcb.mP());
            // finalStage?.Analysis passes null when there is no active stage. The engine's
            // Available flag then picks the branch, and both branches print its Note.
            var embedment = EmbedmentCheckEngine.Calculate(this.project, section, finalStage?.Analysis);
            if (embedment.Available)
            {
                Paragraph(embedment.Note);
                // This three-column header of label, value and unit is reused for the passive
                // mobilisation table below.
                var headers = Row(aya.bcb.mp(), aya.bcb.mQ(), aya.bcb.mq());
                // Depths share the Ib format, forces and moments share au, and the two factors use
                // mW and K. Changing one of these format strings changes every row that uses it,
                // in this table and in the other checks.
                IReadOnlyList<string>[] rows = {
                    Row(aya.bcb.mR(), embedment.ExcavationDepth.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.mS(), embedment.EmbedmentDepth.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.ms(), embedment.ActiveThrustKnPerM.ToString(aya.bcb.au()), aya.bcb.mT()),
                    Row(aya.bcb.mt(), embedment.PassiveThrustKnPerM.ToString(aya.bcb.au()), aya.bcb.mT()),
                    Row(aya.bcb.mU(), embedment.DrivingMomentKnmPerM.ToString(aya.bcb.au()), aya.bcb.mu()),
                    Row(aya.bcb.mV(), embedment.ResistingMomentKnmPerM.ToString(aya.bcb.au()), aya.bcb.mu()),
                    Row(aya.bcb.mv(), embedment.FactorOfSafety.ToString(aya.bcb.mW()), aya.bcb.t()),
                    Row(aya.bcb.mw(), embedment.RequiredFactor.ToString(aya.bcb.K()), aya.bcb.t()),
                    Row(aya.bcb.mX(), embedment.Satisfied ? aya.bcb.mx() : aya.bcb.ig(), aya.bcb.t())
                };
                Table(headers, rows, aya.bcb.al());
                // Two failure messages are possible. When the engine found a required embedment,
                // the message also gets the total length as excavation depth plus required
                // embedment, for example 6.0 m + 4.5 m = 10.5 m. Otherwise the engine's
                // RequiredEmbedmentNote takes that place. A satisfied check adds neither message.
                if (!embedment.Satisfied && embedment.RequiredEmbedmentFound)
                {
                    AddCriticalWarning(aya.bcb.ik(), Dil.C(aya.bcb.mY(), new object[]{embedment.FactorOfSafety, embedment.RequiredFactor, embedment.RequiredEmbedment, embedment.ExcavationDepth + embedment.RequiredEmbedment}));
                }
                else if (!embedment.Satisfied)
                {
                    AddCriticalWarning(aya.bcb.ik(), Dil.C(aya.bcb.my(), new object[]{embedment.FactorOfSafety, embedment.RequiredFactor, embedment.RequiredEmbedmentNote}));
                }

                // The mobilisation subsection appears only when the mobilised passive thrust is
                // above 1e-9 kN/m, so a zero or rounding-level value adds no heading, figure or
                // table.
                if (embedment.MobilisedPassiveKnPerM > 1e-9)
                {
                    AddSubSectionForAdditionalStage(sectionNumber, aya.bcb.lD());
                    AddMechanismFigure(SemaKimlik.PasifSeferberlik);
                    Paragraph(aya.bcb.mZ());
                    // PassiveMobilisation is a fraction; it is shown times 100 after the NB
                    // prefix. For example, 0.62 is displayed as 62 in the au format.
                    var passiveRows = new[]
                    {
                        Row(aya.bcb.mz(), embedment.MobilisedPassiveKnPerM.ToString(aya.bcb.au()), aya.bcb.mT()),
                        Row(aya.bcb.NA(), embedment.AvailablePassiveKnPerM.ToString(aya.bcb.au()), aya.bcb.mT()),
                        Row(aya.bcb.Na(), aya.bcb.NB() + (embedment.PassiveMobilisation * 100.0).ToString(aya.bcb.au()), aya.bcb.t())
                    };
                    Table(headers, passiveRows, aya.bcb.al());
                    // The threshold is strictly greater than 0.5, so exactly 50 % mobilisation
                    // gets no critical warning, while 0.62 does.
                    if (embedment.PassiveMobilisation > 0.5)
                    {
                        AddCriticalWarning(aya.bcb.Nb(), Dil.C(aya.bcb.NC(), new object[]{embedment.PassiveMobilisation * 100.0}));
                    }
                }

                // Engine warnings are listed whether the check passed or failed, but only in the
                // available branch.
                foreach (var warning in embedment.Warnings)
                {
                    AddWarning(aya.bcb.Nc(), warning);
                }
            }
            else
            {
                // An unavailable check prints only the engine's note, with no table, mobilisation
                // part or engine warnings.
                Paragraph(embedment.Note);
            }

            // Each later check opens its own subsection through the same helper, which advances
            // the shared counter reset at the top.
            AddSubSectionForAdditionalStage(sectionNumber, aya.bcb.ND());
            AddMechanismFigure(SemaKimlik.DeformasyonBicimleri);
            Paragraph(aya.bcb.Nd());
            // This value is carried across stages and can only grow, because each stage takes the
            // maximum with the value from earlier stages.
            var referenceExcavation = 0.0;
            var deformationRows = new List<IReadOnlyList<string>>();
            // Every stage is visited in Stage.Number order, including inactive ones, unlike
            // finalStage, which only considers active stages.
            foreach (var stageResult in staged.Stages.OrderBy(s => s.Stage.Number))
            {
                // Starts at 0.0, so a stage with no support present measures its reference
                // excavation from the top. The two loops below leave the largest Depth among the
                // anchors and struts present in this stage.
                var presentSupportTop = 0.0;
                foreach (var anchor in section.Anchors.Where(a => a.Present(stageResult.Stage)))
                {
                    presentSupportTop = Math.Max(presentSupportTop, anchor.Depth);
                }

                foreach (var strut in section.Struts.Where(s => s.Present(stageResult.Stage)))
                {
                    presentSupportTop = Math.Max(presentSupportTop, strut.Depth);
                }

                // The reference excavation is the excavation depth below the deepest present
                // support, floored at zero. For example, 8.0 m of excavation with supports at 2.0
                // m and 5.0 m gives 3.0 m. If a later stage reaches 10.0 m with a new support at
                // 8.5 m, it computes 1.5 m, but the outer Max keeps 3.0 m.
                referenceExcavation = Math.Max(referenceExcavation, Math.Max(0.0, stageResult.Stage.ExcavationDepth - presentSupportTop));
                // Stages with 0.1 m or less of reference excavation add no row. Because the value
                // never drops, once one stage passes 0.1 m every later stage gets a row.
                if (referenceExcavation <= 0.1)
                {
                    continue;
                }

                // The maximum displacement is taken from this stage's wall spring solution and is
                // compared in the same unit as the allowable value computed next.
                var maximumDisplacement = stageResult.Analysis.WallSpringSolution.MaximumDisplacement;
                // The allowable displacement is 3 % of the reference excavation: 3.0 m gives 0.09,
                // which is shown as 90 after the times-1000 conversion in the row.
                var maximumAllowableDisplacement = 0.03 * referenceExcavation;
                // The seven cells are: stage name, excavation depth, reference excavation,
                // displacement times 1000, allowable times 1000, displacement as a percentage of
                // the reference excavation, and the verdict. For example, 0.045 over 3.0 gives
                // 1.5. The verdict is NE when displacement exceeds the allowable value and mx
                // otherwise; the failure check below reads this last cell.
                deformationRows.Add(Row(Sanitize(stageResult.Stage.Name), stageResult.Stage.ExcavationDepth.ToString(aya.bcb.Ib()), referenceExcavation.ToString(aya.bcb.Ib()), (maximumDisplacement * 1000.0).ToString(aya.bcb.au()), (maximumAllowableDisplacement * 1000.0).ToString(aya.bcb.au()), aya.bcb.NB() + ((referenceExcavation > 1e-9) ? (maximumDisplacement / referenceExcavation * 100.0) : 0.0).ToString(aya.bcb.Ib()), (maximumDisplacement > maximumAllowableDisplacement) ? aya.bcb.NE() : aya.bcb.mx()));
            }

            // If every stage was skipped, no table and no warning are added.
            if (deformationRows.Count > 0)
            {
                // Seven headers, one for each cell the deformation rows build, in the same order;
                // the two lists must change together.
                string[] deformationHeaders = {
                    aya.bcb.Ne(),
                    aya.bcb.NF(),
                    aya.bcb.Nf(),
                    aya.bcb.NG(),
                    aya.bcb.Ng(),
                    aya.bcb.NH(),
                    aya.bcb.mX()
                };
                Table(Row(deformationHeaders), deformationRows, aya.bcb.al());
                // A single critical warning covers every stage. Failure is found by comparing each
                // row's last cell, ignoring case, with the same NE string the row used for an
                // exceedance.
                if (deformationRows.Any(r => string.Equals(r[r.Count - 1], aya.bcb.NE(), StringComparison.OrdinalIgnoreCase)))
                {
                    AddCriticalWarning(aya.bcb.iL(), aya.bcb.Nh());
                }
            }

            // The Broms check takes only the project and section and does not depend on any stage
            // result.
            var broms = BromsSoketBoyu.Hesapla(this.project, section);
            if (broms.UygulanabilirMi)
            {
                AddSubSectionForAdditionalStage(sectionNumber, aya.bcb.NI());
                Paragraph(aya.bcb.Ni());
                AddCode(aya.bcb.NJ());
                var headers = Row(aya.bcb.mp(), aya.bcb.mQ(), aya.bcb.mq());
                IReadOnlyList<string>[] rows = {
                    Row(aya.bcb.Nj(), broms.DrenajsizKaymaMukavemetiKpa.ToString(aya.bcb.au()), aya.bcb.NK()),
                    Row(aya.bcb.Nk(), broms.DuvarGenisligiM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.NL(), broms.OluBolgeM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.Nl(), broms.BirimDirencKnM.ToString(aya.bcb.au()), aya.bcb.mT()),
                    Row(aya.bcb.NM(), broms.ElemanAraligiM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.mU(), broms.DeviriciMomentKnm.ToString(aya.bcb.au()), aya.bcb.Nm()),
                    Row(aya.bcb.NN(), broms.DirencMomentiKnm.ToString(aya.bcb.au()), aya.bcb.Nm()),
                    Row(aya.bcb.Nn(), broms.GuvenlikSayisi.ToString(aya.bcb.mW()), aya.bcb.t()),
                    Row(aya.bcb.NO(), broms.GerekliGuvenlik.ToString(aya.bcb.K()), aya.bcb.t()),
                    Row(aya.bcb.No(), broms.GerekenGommeM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.NP(), broms.GommeBoyuM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.mX(), broms.Saglandi ? aya.bcb.mx() : aya.bcb.ig(), aya.bcb.t())
                };
                // This table gets the Np caption instead of the al caption used by most tables
                // here.
                Table(headers, rows, aya.bcb.Np());
                // The engine notes come first, then a fixed warning that is added after every
                // Broms table.
                foreach (var warning in broms.Notlar)
                {
                    AddWarning(aya.bcb.NQ(), warning);
                }

                AddWarning(aya.bcb.Nq(), aya.bcb.NR());
            }
            else
            {
                // When the check does not apply, the engine's UygulanmamaNedeni is passed into the
                // formatted paragraph, and no subsection heading is opened.
                Paragraph(Dil.C(aya.bcb.Nr(), new object[]{broms.UygulanmamaNedeni}));
            }

            // Unlike the Broms subsection, this heading is added before the applicability test, so
            // the not-applicable paragraph also sits under it.
            AddSubSectionForAdditionalStage(sectionNumber, aya.bcb.NS());
            // A newly constructed SandBoilingInput is passed, so the input values are whatever
            // that class sets on construction.
            var sandBoiling = SandBoilingEngine.Calculate(this.project, section, new SandBoilingInput());
            if (sandBoiling.IsApplicable)
            {
                // Three mechanism figures are added in this order before the explanation and the
                // formula code.
                AddMechanismFigure(SemaKimlik.Borulanma);
                AddMechanismFigure(SemaKimlik.SuAkisiDuvarHareketi);
                AddMechanismFigure(SemaKimlik.Kaldirma);
                Paragraph(aya.bcb.Ns());
                AddCode(aya.bcb.NT());
                var headers = Row(aya.bcb.mp(), aya.bcb.mQ(), aya.bcb.mq());
                IReadOnlyList<string>[] rows = {
                    Row(aya.bcb.Nt(), sandBoiling.ExcavationDepthM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.NU(), sandBoiling.EmbedmentDepthM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.Nu(), sandBoiling.RetainedWaterDepthM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.NV(), sandBoiling.ExcavationWaterDepthM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.Nv(), sandBoiling.HeadDifferenceM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.NW(), sandBoiling.SubmergedUnitWeightKnM3.ToString(aya.bcb.Ib()), aya.bcb.Nw()),
                    Row(aya.bcb.Nn(), sandBoiling.SafetyFactor.ToString(aya.bcb.mW()), aya.bcb.t()),
                    Row(aya.bcb.mX(), sandBoiling.Satisfied ? aya.bcb.mx() : aya.bcb.ig(), aya.bcb.t())
                };
                Table(headers, rows, aya.bcb.al());
                // The piping block appears only when the hydraulic gradient is above 1e-9. Inside
                // it, a critical warning follows when the gradient exceeds the critical gradient,
                // for example 0.9 against 0.8.
                if (sandBoiling.HidrolikEgim > 1e-9)
                {
                    Paragraph(aya.bcb.NX());
                    AddCode(aya.bcb.Nx());
                    AddCode(aya.bcb.NY());
                    // The last row's verdict uses KdyySaglandi, the piping result, not the overall
                    // Satisfied flag of the sand-boiling check.
                    var piping = new[]
                    {
                        Row(aya.bcb.Ny(), sandBoiling.HidrolikKotM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                        Row(aya.bcb.NZ(), sandBoiling.HidrolikEgim.ToString(aya.bcb.at()), aya.bcb.t()),
                        Row(aya.bcb.Nz(), sandBoiling.KritikHidrolikEgim.ToString(aya.bcb.at()), aya.bcb.t()),
                        Row(aya.bcb.nA(), sandBoiling.SizintiKuvvetiKnM3.ToString(aya.bcb.Ib()), aya.bcb.Nw()),
                        Row(aya.bcb.na(), sandBoiling.EfektifAgirlikKnM3.ToString(aya.bcb.Ib()), aya.bcb.Nw()),
                        Row(aya.bcb.nB(), sandBoiling.BorulanmaGammaGDst.ToString(aya.bcb.K()), aya.bcb.t()),
                        Row(aya.bcb.nb(), sandBoiling.BorulanmaGammaGStb.ToString(aya.bcb.K()), aya.bcb.t()),
                        Row(aya.bcb.nC(), sandBoiling.SizintiTasarimKnM3.ToString(aya.bcb.Ib()), aya.bcb.Nw()),
                        Row(aya.bcb.nc(), sandBoiling.DirencTasarimKnM3.ToString(aya.bcb.Ib()), aya.bcb.Nw()),
                        Row(aya.bcb.mX(), sandBoiling.KdyySaglandi ? aya.bcb.mx() : aya.bcb.ig(), aya.bcb.t())
                    };
                    // This table gets the nD caption but reuses the three-column header of the
                    // table above.
                    Table(headers, piping, aya.bcb.nD());
                    if (sandBoiling.HidrolikEgim > sandBoiling.KritikHidrolikEgim)
                    {
                        AddCriticalWarning(aya.bcb.nd(), Dil.C(aya.bcb.nE(), new object[]{sandBoiling.HidrolikEgim, sandBoiling.KritikHidrolikEgim}));
                    }
                }

                foreach (var warning in sandBoiling.Warnings)
                {
                    AddWarning(aya.bcb.Nc(), warning);
                }

                // The overall sand-boiling failure warning is independent of the gradient warning
                // above, so both can appear for the same section.
                if (!sandBoiling.Satisfied)
                {
                    AddCriticalWarning(aya.bcb.ne(), Dil.C(aya.bcb.nF(), new object[]{sandBoiling.SafetyFactor}));
                }
            }
            else
            {
                // When the check does not apply, only a fixed paragraph is added, with no figures,
                // table or warnings.
                Paragraph(aya.bcb.nf());
            }

            // Uplift opens no subsection of its own, so its paragraph or table follows the
            // sand-boiling content.
            var uplift = KaldirmaCheckEngine.Hesapla(this.project, section);
            if (uplift.UygulanabilirMi)
            {
                Paragraph(aya.bcb.nG());
                AddCode(aya.bcb.ng());
                var headers = Row(aya.bcb.mp(), aya.bcb.mQ(), aya.bcb.mq());
                IReadOnlyList<string>[] rows = {
                    Row(aya.bcb.nH(), uplift.AlanM2.ToString(aya.bcb.au()), aya.bcb.nh()),
                    Row(aya.bcb.nI(), uplift.CevreM.ToString(aya.bcb.au()), aya.bcb.mr()),
                    Row(aya.bcb.ni(), uplift.SuYuksekligiM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.nJ(), uplift.DuvarAgirligiKn.ToString(aya.bcb.au()), aya.bcb.nj()),
                    Row(aya.bcb.nK(), uplift.SurtunmeKn.ToString(aya.bcb.au()), aya.bcb.nj()),
                    Row(aya.bcb.nk(), uplift.KaldirmaKuvvetiKn.ToString(aya.bcb.au()), aya.bcb.nj()),
                    Row(aya.bcb.nL(), uplift.GammaStb.ToString(aya.bcb.K()), aya.bcb.t()),
                    Row(aya.bcb.nl(), uplift.GammaDst.ToString(aya.bcb.K()), aya.bcb.t()),
                    Row(aya.bcb.nM(), uplift.DirencTasarimKn.ToString(aya.bcb.au()), aya.bcb.nj()),
                    Row(aya.bcb.nm(), uplift.EtkiTasarimKn.ToString(aya.bcb.au()), aya.bcb.nj()),
                    Row(aya.bcb.nN(), uplift.KullanimOrani.ToString(aya.bcb.mW()), aya.bcb.t()),
                    Row(aya.bcb.mX(), uplift.Saglandi ? aya.bcb.mx() : aya.bcb.ig(), aya.bcb.t())
                };
                Table(headers, rows, aya.bcb.nn());
                foreach (var warning in uplift.Notlar)
                {
                    AddWarning(aya.bcb.NQ(), warning);
                }

                // A failed uplift check also feeds the jet-grout cap decision below.
                if (!uplift.Saglandi)
                {
                    AddCriticalWarning(aya.bcb.nO(), aya.bcb.no());
                }
            }
            else
            {
                // The engine's UygulanmamaNedeni goes into the formatted paragraph.
                Paragraph(Dil.C(aya.bcb.nP(), new object[]{uplift.UygulanmamaNedeni}));
            }

            // The cap engine always runs; its result is used only through jetCapInput.
            var jetCap = JetGroutTapaEngine.Hesapla(this.project, section);
            // Uplift counts as failed only when the check was applicable and not satisfied.
            bool kaldirmaBasarisiz = uplift.UygulanabilirMi && !uplift.Saglandi;
            // Piping counts as failed when the gradient is above 1e-9 and KdyySaglandi is false.
            // These values are read even when sand boiling was not applicable.
            bool borulanmaBasarisiz = sandBoiling.HidrolikEgim > 1e-9 && !sandBoiling.KdyySaglandi;
            // jetCapInput stays null when the cap check does not apply or when neither uplift nor
            // piping failed; a null value skips the whole cap subsection.
            var jetCapInput = jetCap.UygulanabilirMi && (kaldirmaBasarisiz || borulanmaBasarisiz)
                ? jetCap
                : null;
            if (jetCapInput != null)
            {
                AddSubSectionForAdditionalStage(sectionNumber, aya.bcb.np());
                Paragraph(aya.bcb.nQ());
                AddCode(aya.bcb.nq());
                // One row is added for each entry in GocmeTurleri: its name, its required
                // thickness GerekenHjgM in the Ib format, and its description.
                Table(Row(aya.bcb.nR(), aya.bcb.nr(), aya.bcb.nS()), jetCapInput.GocmeTurleri.Select(t => Row(t.Ad, t.GerekenHjgM.ToString(aya.bcb.Ib()), t.Aciklama)).ToList(), aya.bcb.ns());
                var headers = Row(aya.bcb.mp(), aya.bcb.mQ(), aya.bcb.mq());
                // The governing type is shown as plain text with no format string, next to its
                // thickness and the total cap thickness.
                IReadOnlyList<string>[] capRows = {
                    Row(aya.bcb.nT(), jetCapInput.KaziGenisligiBM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.nt(), jetCapInput.SuYuksekligiHsuM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.nU(), jetCapInput.JgBirimAgirlikKnM3.ToString(aya.bcb.au()), aya.bcb.Nw()),
                    Row(aya.bcb.nu(), jetCapInput.JgBasincDayanimiKpa.ToString(aya.bcb.au()), aya.bcb.NK()),
                    Row(aya.bcb.nV(), jetCapInput.EtaAzaltma.ToString(aya.bcb.K()), aya.bcb.t()),
                    Row(aya.bcb.nv(), jetCapInput.DeltaKaymaOrani.ToString(aya.bcb.K()), aya.bcb.t()),
                    Row(aya.bcb.nW(), jetCapInput.BelirleyiciTur, aya.bcb.t()),
                    Row(aya.bcb.nw(), jetCapInput.BelirleyiciHjgM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.nX(), jetCapInput.ToplamTapaKalinligiM.ToString(aya.bcb.Ib()), aya.bcb.mr())
                };
                Table(headers, capRows, aya.bcb.al());
                foreach (var warning in jetCapInput.Notlar)
                {
                    AddWarning(aya.bcb.NQ(), warning);
                }

                // A fixed closing warning is added after every cap section that is shown.
                AddWarning(aya.bcb.nx(), aya.bcb.nY());
            }

            // The result is a list with one entry per structure. An empty list adds nothing, not
            // even the subsection heading.
            var sigResults = SigTemelTasimaGucu.Hesapla(this.project, section);
            if (sigResults.Count > 0)
            {
                AddSubSectionForAdditionalStage(sectionNumber, aya.bcb.ny());
                Paragraph(aya.bcb.nZ());
                AddCode(aya.bcb.nz());
                foreach (var result in sigResults)
                {
                    // A non-applicable entry prints its YapiAdi and reason joined by the aC
                    // string, then moves on to the next entry without a table.
                    if (!result.UygulanabilirMi)
                    {
                        Paragraph($"{result.YapiAdi}{aya.bcb.aC()}{result.UygulanmamaNedeni}");
                        continue;
                    }

                    var capacityHeaders = Row(aya.bcb.mp(), aya.bcb.mQ(), aya.bcb.mq());
                    // The bearing factors Nq, Nc and NGamma share one row joined by the Ia
                    // separator. The depth factors Dq, Dc and DGamma share another row in the
                    // finer at format.
                    IReadOnlyList<string>[] rows =
                    {
                        Row(aya.bcb.OA(), result.GenislikBM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                        Row(aya.bcb.Oa(), result.DerinlikDfM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                        Row(aya.bcb.OB(), result.DuvaraUzaklikM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                        Row(aya.bcb.Ob(), result.KohezyonKpa.ToString(aya.bcb.au()), aya.bcb.NK()),
                        Row(aya.bcb.OC(), result.SurtunmeAcisiDerece.ToString(aya.bcb.au()), aya.bcb.Oc()),
                        Row(aya.bcb.OD(), result.OrtuYukuKpa.ToString(aya.bcb.au()), aya.bcb.NK()),
                        Row(aya.bcb.Od(), result.Katsayilar.Nq.ToString(aya.bcb.Ib()) + aya.bcb.Ia() + result.Katsayilar.Nc.ToString(aya.bcb.Ib()) + aya.bcb.Ia() + result.Katsayilar.NGamma.ToString(aya.bcb.Ib()), aya.bcb.t()),
                        Row(aya.bcb.OE(), result.Katsayilar.Dq.ToString(aya.bcb.at()) + aya.bcb.Ia() + result.Katsayilar.Dc.ToString(aya.bcb.at()) + aya.bcb.Ia() + result.Katsayilar.DGamma.ToString(aya.bcb.at()), aya.bcb.t()),
                        Row(aya.bcb.Oe(), result.KarakteristikKapasiteKpa.ToString(aya.bcb.au()), aya.bcb.NK()),
                        Row(aya.bcb.OF(), result.GammaRv.ToString(aya.bcb.K()), aya.bcb.t()),
                        Row(aya.bcb.Of(), result.TasarimKapasiteKpa.ToString(aya.bcb.au()), aya.bcb.NK()),
                        Row(aya.bcb.OG(), result.TabanGerilmesiKpa.ToString(aya.bcb.au()), aya.bcb.NK()),
                        Row(aya.bcb.nN(), result.KullanimOrani.ToString(aya.bcb.mW()), aya.bcb.t()),
                        Row(aya.bcb.mX(), result.Saglandi ? aya.bcb.mx() : aya.bcb.ig(), aya.bcb.t())
                    };
                    // The caption is formatted with the structure name, so each structure's table
                    // is labelled separately.
                    Table(capacityHeaders, rows, Dil.C(aya.bcb.Og(), new object[]{result.YapiAdi}));
                    foreach (var warning in result.Notlar)
                    {
                        AddWarning(aya.bcb.NQ(), warning);
                    }

                    if (!result.Saglandi)
                    {
                        // The warning title carries the structure name in upper case using
                        // invariant-culture rules, so each failing structure gets its own critical
                        // warning.
                        AddCriticalWarning(Dil.C(aya.bcb.OH(), new object[]{result.YapiAdi.ToUpperInvariant()}), aya.bcb.Oh());
                    }
                }
            }

            // Base heave opens no subsection, so it follows whichever subsection was opened last.
            // It also gets a newly constructed BaseHeaveInput.
            var baseHeave = BaseHeaveEngine.Calculate(this.project, section, new BaseHeaveInput());
            if (baseHeave.IsApplicable)
            {
                AddMechanismFigure(SemaKimlik.TabanKabarmasi);
                Paragraph(aya.bcb.OI());
                AddCode(aya.bcb.Oi());
                var headers = Row(aya.bcb.mp(), aya.bcb.mQ(), aya.bcb.mq());
                // The HasProp row shows one of two fixed strings instead of a number.
                IReadOnlyList<string>[] rows = {
                    Row(aya.bcb.Nt(), baseHeave.ExcavationDepthM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.NU(), baseHeave.EmbedmentDepthM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.OJ(), baseHeave.HasProp ? aya.bcb.OK() : aya.bcb.Oj(), aya.bcb.t()),
                    Row(aya.bcb.Ok(), baseHeave.ArcLengthM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                    Row(aya.bcb.OL(), baseHeave.SoilWeightKnPerM.ToString(aya.bcb.au()), aya.bcb.mT()),
                    Row(aya.bcb.Ol(), baseHeave.SurchargeForceKnPerM.ToString(aya.bcb.au()), aya.bcb.mT()),
                    Row(aya.bcb.OM(), baseHeave.UndrainedShearStrengthKpa.ToString(aya.bcb.au()), aya.bcb.NK()),
                    Row(aya.bcb.Nn(), baseHeave.SafetyFactor.ToString(aya.bcb.mW()), aya.bcb.t()),
                    Row(aya.bcb.mX(), baseHeave.Satisfied ? aya.bcb.mx() : aya.bcb.ig(), aya.bcb.t())
                };
                Table(headers, rows, aya.bcb.al());
                foreach (var warning in baseHeave.Warnings)
                {
                    AddWarning(aya.bcb.Nc(), warning);
                }

                // The failure warning includes the computed safety factor.
                if (!baseHeave.Satisfied)
                {
                    AddCriticalWarning(aya.bcb.Om(), Dil.C(aya.bcb.ON(), new object[]{baseHeave.SafetyFactor}));
                }
            }
            else
            {
                // When the check does not apply, only a fixed paragraph is added.
                Paragraph(aya.bcb.On());
            }

            // The anchor section appears when at least one anchor reports Present(null) as true.
            // The pile paragraph further down uses the same test.
            if (section.Anchors.Any(a => a.Present(null)))
            {
                AddSubSectionForAdditionalStage(sectionNumber, aya.bcb.OO());
                AddMechanismFigure(SemaKimlik.AnkrajGocmeBicimleri);
                Paragraph(aya.bcb.Oo());
                AddCode(aya.bcb.OP());
                AddCode(aya.bcb.Op());
                AddCode(aya.bcb.OQ());
                // The settings are loaded here and again in the pile check. The anchor input is
                // built from them together with the wall's PermanentShoring flag.
                var settings = GlobalSettings.Load();
                var anchorInput = AnkrajGirdisi.Ayarlardan(settings, section.Wall.PermanentShoring);
                // The anchor engine also receives the staged result, so its rows can reflect the
                // staged analysis.
                var anchorResult = AnchorCapacityEngine.Calculate(this.project, section, anchorInput, staged);
                // da2 picks between two label sets and two versions of the last factor row. For
                // da2, the row shows the settings' action, resistance and steel-rupture partial
                // factors. Otherwise it shows the fixed 1.35 and 1.4 together with
                // KdyyAnkrajKatsayilari.EsdegerGlobal.
                bool da2 = settings.UseEurocode7Da2;
                var headers = Row(aya.bcb.Oq(), aya.bcb.mQ());
                IReadOnlyList<string>[] kaziRows =
                {
                    Row(da2 ? aya.bcb.Or() : aya.bcb.OR(), anchorInput.RequiredSafetyFactorSteel.ToString(aya.bcb.K())),
                    Row(da2 ? aya.bcb.Os() : aya.bcb.OS(), anchorInput.RequiredSafetyFactorPullout.ToString(aya.bcb.K())),
                    Row(aya.bcb.OT(), section.Wall.PermanentShoring ? Dil.C(aya.bcb.OU(), new object[]{settings.KaliciIksaKatsayiCarpaniGecerli}) : aya.bcb.Ot()),
                    !da2
                        ? Row(aya.bcb.Ou(), 1.35.ToString(aya.bcb.K()) + aya.bcb.X() + 1.4.ToString(aya.bcb.K()) + aya.bcb.OV() + KdyyAnkrajKatsayilari.EsdegerGlobal.ToString(aya.bcb.K()))
                        : Row(aya.bcb.Ov(), settings.PartialFactorAnchorAction.ToString(aya.bcb.K()) + aya.bcb.X() + settings.PartialFactorAnchorResistance.ToString(aya.bcb.K()) + aya.bcb.Ia() + settings.PartialFactorSteelRupture.ToString(aya.bcb.K()))
                };
                Table(headers, kaziRows, aya.bcb.OW());
                // Outside DA2, a required pullout factor below EsdegerGlobal, minus a 1e-9
                // tolerance, adds a warning with the gap as a percentage. For example, 1.6 against
                // 2.0 gives (2.0 / 1.6 - 1) × 100 = 25.
                if (!da2 && anchorInput.RequiredSafetyFactorPullout < KdyyAnkrajKatsayilari.EsdegerGlobal - 1e-9)
                {
                    AddWarning(aya.bcb.Ow(), Dil.C(aya.bcb.OX(), new object[]{anchorInput.RequiredSafetyFactorPullout, KdyyAnkrajKatsayilari.EsdegerGlobal, (KdyyAnkrajKatsayilari.EsdegerGlobal / anchorInput.RequiredSafetyFactorPullout - 1.0) * 100.0}));
                }

                // _isRusse2023 is a field set from the same DA2 setting, and it is assigned before
                // the tables that branch on it.
                _isRusse2023 = settings.UseEurocode7Da2;
                // All anchor capacity tables and warnings are skipped when the engine returns no
                // rows, but the internal-stability paragraph below is still written.
                if (anchorResult.Rows.Count > 0)
                {
                    if (_isRusse2023)
                    {
                        Paragraph(aya.bcb.Ox());
                        // With DA2, an extra table comes first, expanding each anchor row into
                        // several through SelectMany(AnchorRows). The last header of the next
                        // table also changes.
                        Table(Row(aya.bcb.y(), aya.bcb.OY(), aya.bcb.Oy(), aya.bcb.OZ(), aya.bcb.Oz(), aya.bcb.oA(), aya.bcb.oa(), aya.bcb.mX()), anchorResult.Rows.SelectMany(AnchorRows), aya.bcb.oB());
                    }

                    Table(Row(aya.bcb.y(), aya.bcb.ob(), aya.bcb.oC(), aya.bcb.oc(), aya.bcb.oD(), aya.bcb.od(), aya.bcb.oD(), _isRusse2023 ? aya.bcb.oE() : aya.bcb.mX()), anchorResult.Rows.Select(AnchorRow), aya.bcb.al());
                    // Failed rows get a separate three-cell table with zone, failure text and the
                    // ig verdict.
                    var failedRows = anchorResult.Rows.Where(r => !r.Acceptable).ToList();
                    if (failedRows.Count > 0)
                    {
                        Table(Row(aya.bcb.y(), aya.bcb.oe(), aya.bcb.oD(), aya.bcb.mX()), failedRows.Select(r => new[]{r.ZoneText,r.FailureText,aya.bcb.ig()}), aya.bcb.al());
                    }

                    Table(Row(aya.bcb.y(), aya.bcb.oF()), anchorResult.Rows.Select(AnchorUsageRow), aya.bcb.al());
                    // Warnings are limited to the first 12 here and to the first 8 for internal
                    // stability; any further engine warnings are not shown.
                    foreach (var warning in anchorResult.Warnings.Take(12))
                    {
                        AddWarning(aya.bcb.Nc(), warning);
                    }

                    // A row counts as weak when its element capacity is above 1e-6 kN and its
                    // usage is at least 0.85, or when it is unacceptable. For example, usage 0.86
                    // with 400 kN capacity is listed, but a row with zero element capacity is
                    // never listed, even if it is unacceptable.
                    var weakRows = anchorResult.Rows.Where(r => r.ElemanKapasitesi > 1e-6 && (r.KullanimOrani >= 0.85 || !r.Acceptable)).ToList();
                    if (weakRows.Count > 0)
                    {
                        // Each weak row contributes its zone, design load and element capacity,
                        // and the rows are joined with the Hy separator.
                        AddCriticalWarning(aya.bcb.iI(), string.Join(aya.bcb.Hy(), weakRows.Select(r => Dil.C(Dil.C("{0}: S_arred={1:0} kN", new object[]{r.ZoneText, r.TasarimYuk}), new object[]{aya.bcb.au()}) + Dil.C(", T(L)={0:0} kN", new object[]{r.ElemanKapasitesi}))) + aya.bcb.of());
                    }
                }

                // The internal-stability paragraph takes the section number and is written whether
                // or not any rows follow.
                Paragraph(Dil.C(aya.bcb.oG(), new object[]{sectionNumber}));
                // The same required pullout factor drives both the capacity check above and this
                // internal-stability check.
                var internalStability = AnchorInternalStabilityEngine.Calculate(this.project, section, anchorInput.RequiredSafetyFactorPullout, staged);
                if (internalStability.Rows.Count > 0)
                {
                    AddCode(aya.bcb.og());
                    Table(Row(aya.bcb.y(), aya.bcb.ob(), aya.bcb.oH(), aya.bcb.oh(), aya.bcb.oI(), aya.bcb.oi(), aya.bcb.oD(), aya.bcb.mX()), internalStability.Rows.Select(r => new[]{r.ZoneText,r.SliceText,r.FailureText,r.WedgeText,r.ElementText,r.UsageText,r.UsageText,r.Acceptable ? aya.bcb.mx() : aya.bcb.ig()}), aya.bcb.al());
                    foreach (var warning in internalStability.Warnings.Take(8))
                    {
                        AddWarning(aya.bcb.Nc(), warning);
                    }

                    var failedInternal = internalStability.Rows.Where(r => !r.Acceptable).ToList();
                    if (failedInternal.Count > 0)
                    {
                        // Lists each failing zone and slice with its usage ratio to two decimals
                        // and its failure text.
                        AddCriticalWarning(aya.bcb.@in(), string.Join(aya.bcb.Hy(), failedInternal.Select(r => Dil.C("{0} {1}: kullanĂ„Ť={2:0.00}", new object[]{r.ZoneText, r.SliceText, r.UsageRatio}) + Dil.C(" ({0})", new object[]{r.FailureText}))) + aya.bcb.oJ());
                    }

                    // Counts the rows whose WedgeText contains the oK string, ignoring case, and
                    // reports that count in a warning.
                    int unavailableWedgeCount = internalStability.Rows.Count(r => r.WedgeText.Contains(aya.bcb.oK(), StringComparison.OrdinalIgnoreCase));
                    if (unavailableWedgeCount > 0)
                    {
                        AddWarning(aya.bcb.oj(), Dil.C(aya.bcb.oK(), new object[]{unavailableWedgeCount}));
                    }
                }
            }

            // The pile check runs only for bored-pile walls that have an active final stage.
            if (section.WallType == WallType.BoredPileWall && finalStage != null)
            {
                AddSubSectionForAdditionalStage(sectionNumber, aya.bcb.ok());
                AddMechanismFigure(SemaKimlik.EksenelTasima);
                // The paragraph text depends on the same Present(null) anchor test that controls
                // the anchor section.
                Paragraph(section.Anchors.Any(a => a.Present(null)) ? aya.bcb.ol() : aya.bcb.oL());
                AddCode(aya.bcb.oM());
                AddCode(aya.bcb.om());
                // The settings are reloaded and adjusted by KaliciIle with 2.5 and the
                // permanent-shoring flag before they go to the engine, together with the final
                // stage's analysis.
                var pile = PileAxialEngine.Calculate(this.project, section, finalStage.Analysis, GlobalSettings.Load().KaliciIle(2.5, section.Wall.PermanentShoring));
                // A total capacity at or below 1e-6 kN is treated as no result: only the oy
                // paragraph is added, followed by the fixed closing warning.
                if (pile.TotalCapacityKn > 1e-6)
                {
                    var headers = Row(aya.bcb.mp(), aya.bcb.mQ(), aya.bcb.mq());
                    IReadOnlyList<string>[] rows =
                    {
                        Row(aya.bcb.oN(), section.Wall.PileDiameter.ToString(aya.bcb.at()), aya.bcb.mr()),
                        Row(aya.bcb.on(), section.Wall.Height.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                        Row(aya.bcb.oO(), pile.AppliedAxialKn.ToString(aya.bcb.au()), aya.bcb.nj()),
                        Row(aya.bcb.oo(), pile.ShaftCapacityKn.ToString(aya.bcb.au()), aya.bcb.nj()),
                        Row(aya.bcb.oP(), pile.BaseCapacityKn.ToString(aya.bcb.au()), aya.bcb.nj()),
                        Row(aya.bcb.op(), pile.BaseUnitResistanceKpa.ToString(aya.bcb.au()), aya.bcb.NK()),
                        Row(aya.bcb.oQ(), pile.TotalCapacityKn.ToString(aya.bcb.au()), aya.bcb.nj()),
                        Row(aya.bcb.oq(), pile.SafetyFactor.ToString(aya.bcb.K()), aya.bcb.t()),
                        Row(aya.bcb.mw(), pile.RequiredSafetyFactor.ToString(aya.bcb.K()), aya.bcb.t()),
                        Row(aya.bcb.mX(), pile.CapacitySatisfied ? aya.bcb.mx() : aya.bcb.ig(), aya.bcb.t())
                    };
                    Table(headers, rows, aya.bcb.al());
                    // The formula line joins shaft capacity, base capacity, applied load and
                    // safety factor with fixed strings. It is shown only when the applied load is
                    // above 1e-6 kN.
                    if (pile.AppliedAxialKn > 1e-6)
                    {
                        AddCode(aya.bcb.oR() + pile.ShaftCapacityKn.ToString(aya.bcb.au()) + aya.bcb.hE() + pile.BaseCapacityKn.ToString(aya.bcb.au()) + aya.bcb.@or() + pile.AppliedAxialKn.ToString(aya.bcb.au()) + aya.bcb.OV() + pile.SafetyFactor.ToString(aya.bcb.K()));
                    }

                    Paragraph(aya.bcb.oS());
                    AddCode(aya.bcb.os());
                    var settlementHeaders = Row(aya.bcb.oT(), aya.bcb.mQ(), aya.bcb.mq());
                    IReadOnlyList<string>[] settlementRows =
                    {
                        Row(aya.bcb.ot(), pile.ElasticShorteningMm.ToString(aya.bcb.Ib()), aya.bcb.oU()),
                        Row(aya.bcb.ou(), pile.BaseSettlementMm.ToString(aya.bcb.Ib()), aya.bcb.oU()),
                        Row(aya.bcb.oV(), pile.ShaftSettlementMm.ToString(aya.bcb.Ib()), aya.bcb.oU()),
                        Row(aya.bcb.ov(), pile.TotalSettlementMm.ToString(aya.bcb.Ib()), aya.bcb.oU()),
                        Row(aya.bcb.oW(), pile.SettlementLimitMm.ToString(aya.bcb.Ib()), aya.bcb.oU()),
                        Row(aya.bcb.mX(), pile.SettlementSatisfied ? aya.bcb.mx() : aya.bcb.ig(), aya.bcb.t())
                    };
                    Table(settlementHeaders, settlementRows, aya.bcb.al());
                    // This line likewise joins elastic shortening, base settlement, shaft
                    // settlement and their total, all in the Ib format.
                    AddCode(aya.bcb.ow() + pile.ElasticShorteningMm.ToString(aya.bcb.Ib()) + aya.bcb.hE() + pile.BaseSettlementMm.ToString(aya.bcb.Ib()) + aya.bcb.hE() + pile.ShaftSettlementMm.ToString(aya.bcb.Ib()) + aya.bcb.OV() + pile.TotalSettlementMm.ToString(aya.bcb.Ib()) + aya.bcb.oX());
                    // The engine's note is printed only when it has visible text.
                    if (!string.IsNullOrWhiteSpace(pile.Note))
                    {
                        Paragraph(pile.Note);
                    }

                    foreach (var warning in pile.Warnings)
                    {
                        AddWarning(aya.bcb.Nc(), warning);
                    }

                    // Capacity and settlement failures raise separate critical warnings, so both
                    // can appear.
                    if (!pile.CapacitySatisfied)
                    {
                        AddCriticalWarning(aya.bcb.ij(), Dil.C(aya.bcb.ox(), new object[]{pile.SafetyFactor, pile.RequiredSafetyFactor}));
                    }

                    if (!pile.SettlementSatisfied)
                    {
                        AddCriticalWarning(aya.bcb.iN(), Dil.C(aya.bcb.oY(), new object[]{pile.TotalSettlementMm, pile.SettlementLimitMm}));
                    }
                }
                else
                {
                    Paragraph(aya.bcb.oy());
                }

                // Added for every bored-pile wall with a final stage, whether or not a capacity
                // was computed.
                AddWarning(aya.bcb.oZ(), aya.bcb.oz());
            }

            // Lagging is checked only for Berlin walls with an active final stage. The engine gets
            // LaggingMaterial.Timber, 80.0 and null as fixed arguments.
            if (section.WallType == WallType.BerlinWall && finalStage != null)
            {
                AddSubSectionForAdditionalStage(sectionNumber, aya.bcb.PA());
                AddMechanismFigure(SemaKimlik.KaplamaTahtasi);
                var lagging = LaggingDesignEngine.Calculate(this.project, section, finalStage.Analysis, LaggingMaterial.Timber, 80.0, null);
                // When the result is unavailable, only the heading and the figure are left for
                // this check.
                if (lagging.Available)
                {
                    Paragraph(aya.bcb.Pa());
                    AddCode(aya.bcb.PB());
                    Paragraph(lagging.Note);
                    // The governing row is the one with the largest moment per metre. Its depth,
                    // pressures, stresses and deflection are shown next to the result-wide arching
                    // factor, clear span and allowable bending. With no rows, critical is null and
                    // the table is skipped, but the failure warning and engine warnings still
                    // follow.
                    var critical = lagging.Rows.OrderByDescending(r => r.MomentKnmPerM).FirstOrDefault();
                    if (critical != null)
                    {
                        var headers = Row(aya.bcb.mp(), aya.bcb.mQ(), aya.bcb.mq());
                        IReadOnlyList<string>[] rows =
                        {
                            Row(aya.bcb.Pb(), critical.Depth.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                            Row(aya.bcb.PC(), critical.PressureKpa.ToString(aya.bcb.au()), aya.bcb.NK()),
                            Row(aya.bcb.Pc(), lagging.ArchingFactor.ToString(aya.bcb.K()), aya.bcb.t()),
                            Row(aya.bcb.PD(), critical.DesignPressureKpa.ToString(aya.bcb.au()), aya.bcb.NK()),
                            Row(aya.bcb.Pd(), lagging.ClearSpanM.ToString(aya.bcb.Ib()), aya.bcb.mr()),
                            Row(aya.bcb.PE(), critical.MomentKnmPerM.ToString(aya.bcb.Ib()), aya.bcb.mu()),
                            Row(aya.bcb.Pe(), critical.BendingStressMpa.ToString(aya.bcb.Ib()), aya.bcb.PF()),
                            Row(aya.bcb.Pf(), lagging.AllowableBendingMpa.ToString(aya.bcb.Ib()), aya.bcb.PF()),
                            Row(aya.bcb.PG(), critical.ShearStressMpa.ToString(aya.bcb.Ib()), aya.bcb.PF()),
                            Row(aya.bcb.Pg(), critical.DeflectionMm.ToString(aya.bcb.au()), aya.bcb.oU()),
                            Row(aya.bcb.mX(), lagging.Satisfied ? aya.bcb.mx() : aya.bcb.ig(), aya.bcb.t())
                        };
                        Table(headers, rows, aya.bcb.al());
                    }

                    if (!lagging.Satisfied)
                    {
                        // The failure warning reports the engine's RequiredThicknessMm.
                        AddCriticalWarning(aya.bcb.il(), Dil.C(aya.bcb.PH(), new object[]{lagging.RequiredThicknessMm}));
                    }

                    // Lagging engine warnings come after the failure warning, in the order the
                    // engine returned them.
                    foreach (var warning in lagging.Warnings)
                    {
                        AddWarning(aya.bcb.Nc(), warning);
                    }
                }
            }
        }
    }
}
