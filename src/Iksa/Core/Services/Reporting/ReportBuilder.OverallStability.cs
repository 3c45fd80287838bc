/*
 * Builds the overall-stability chapter of a report for one shoring section as an ordered list of
 * report blocks. The constructor stores the project, the section outcomes, the options and two
 * optional per-section resolvers, one for stability and one for Newmark.
 * AddOverallStabilitySection asks the stability resolver for the section's result. It then appends
 * headings, tables, formulas, notes, warnings and a slip-surface figure through small Add*
 * helpers, all of which write to the shared blocks list. Because blocks keep their append order,
 * the order of calls inside that method sets the layout of the report.
 */
using Iksa.Core.Domain;
using Iksa.Core.Services.ConcreteDesign;
using Renvefen.Core.Integration;

namespace Iksa.Core.Services.Reporting;

public sealed partial class ReportBuilder
{
    /// <summary>
    /// Compares the text by exact, case-sensitive equality against three strings in turn and
    /// returns the matching replacement. Any other input, including an empty string, comes back
    /// unchanged.
    /// </summary>
    private static string ToDisplayText(string text)
    {
        return text == aya.bcb.Ph() ? aya.bcb.PJ()
            : text == aya.bcb.PI() ? aya.bcb.Pj()
            : text == aya.bcb.Pi() ? aya.bcb.PK()
            : text;
    }

    /// <summary>
    /// Single output list of the builder. Each Add* helper appends one block here, so the rendered
    /// order is always the call order.
    /// </summary>
    private readonly List<ReportBlock> blocks = new();

    private readonly List<(SitePhoto, string)> photoEntries = new();

    private readonly List<(SitePhoto, string)> extraPhotoEntries = new();

    /// <summary>
    /// These fields default to 6, 7 and 8 and are not readonly, so other members of the class may
    /// change them before blocks are built. Only stabilityChapterNumber is read in this file, in
    /// the level-2 stability heading.
    /// </summary>
    private int firstChapterNumber = 6;

    private int secondChapterNumber = 7;

    private int stabilityChapterNumber = 8;

    /// <summary>
    /// The arguments are only stored and nothing is computed here. The outcomes list reference is
    /// kept as given, and missing options become a fresh default ReportOptions.
    /// </summary>
    public ReportBuilder(
        ProjectModel project,
        IReadOnlyList<SectionAnalysisOutcome> outcomes,
        Func<ShoringSection, Renvefen.Core.Integration.ShoringStabilityResult>? stability = null,
        ReportOptions? options = null,
        Func<ShoringSection, IksaNewmarkSonucu>? newmark = null)
    {
        this.project = project;
        this.outcomes = outcomes;
        // Without a stability function every section reads as having no stability result.
        this.stabilityResolver = stability ?? (_ => null!);
        this.opts = options ?? new ReportOptions();
        // The Newmark function follows the same rule.
        this.newmarkResolver = newmark ?? (_ => null!);
    }

    /// <summary>
    /// Every block for one section comes from this method. When the resolver gives no result, only
    /// the heading, the mechanism figure and one paragraph are emitted. Otherwise the blocks follow
    /// a fixed sequence: summary, reference checks, method comparison, wall cut, generator,
    /// surcharge, embedment, slip figure and details, piles, load cases, Newmark, slices and
    /// diagnostics.
    /// </summary>
    private void AddOverallStabilitySection(int sectionNumber, ShoringSection section)
    {
        // The counter is reset before any AddCalculationHeading call in this section, so the
        // section's calculation sub-headings are counted afresh.
        this._calcCounterInSection = 0;
        AddHeading2(Dil.C(aya.bcb.Pk(), sectionNumber, stabilityChapterNumber));
        AddMechanismFigure(SemaKimlik.ToptanGocme);
        var result = this.stabilityResolver(section);
        // A null result ends the section early. The tables and later checks below all dereference
        // result.
        if (result == null)
        {
            AddParagraph(aya.bcb.PL());
            return;
        }

        AddParagraph(aya.bcb.Pl());
        AddFormula(aya.bcb.PM());
        var header = Row(new[]
        {
            aya.bcb.mp(),
            aya.bcb.mQ()
        });
        // The summary has seven fixed rows. The TBDY factor is printed only when finite, and NaN
        // or infinity shows a placeholder string instead.
        var rows = new IReadOnlyList<string>[7]
        {
            Row(new[]
            {
                aya.bcb.Pm(),
                "" + result.FactorOfSafety.ToString(aya.bcb.mW())
            }),
            Row(new[]
            {
                aya.bcb.mw(),
                "" + result.RequiredFactor.ToString(aya.bcb.K())
            }),
            Row(new[]
            {
                aya.bcb.PN(),
                result.GoverningCase
            }),
            Row(new[]
            {
                aya.bcb.Pn(),
                result.Generator
            }),
            Row(new[]
            {
                aya.bcb.PO(),
                result.GoverningMethod
            }),
            Row(new[]
            {
                aya.bcb.Po(),
                double.IsFinite(result.TbdyFactorOfSafety) ? "" + result.TbdyFactorOfSafety.ToString(aya.bcb.mW()) : aya.bcb.t()
            }),
            Row(new[]
            {
                aya.bcb.mX(),
                result.Passed ? aya.bcb.mx() : aya.bcb.ig()
            })
        };

        // The jet-grout row is appended as an eighth row only when JetGroutBlokModeli.Etkin
        // reports the block as active. It shows the block's width and depth in metres.
        AddTable(header, rows.Concat(JetGroutBlokModeli.Etkin(section) ? new[]
        {
            Row(new[]
            {
                aya.bcb.PP(),
                Dil.C(aya.bcb.Pp(), section.JetBlok.GenislikM, section.JetBlok.DerinlikM)
            })
        } : Array.Empty<IReadOnlyList<string>>()).ToArray(), aya.bcb.al());

        var jetNote = OverallStabilityAdapter.JetBlokNotu(section);
        if (jetNote != null)
        {
            AddNote(aya.bcb.PQ(), jetNote);
        }

        if (result.TouchesModelBoundary)
        {
            AddNote(aya.bcb.Pq(), Renvefen.Core.ModelSiniri.Uyari + aya.bcb.hX() + result.ModelBoundaryPlace + aya.bcb.HZ());
        }

        // Blank or whitespace diagnostics are skipped for these notes. The full diagnostics list
        // at the end of the section does not filter them.
        foreach (var diagnostic in result.Diagnostics.Where((d => !string.IsNullOrWhiteSpace(d))))
        {
            AddNote(aya.bcb.PR(), diagnostic);
        }

        AddCalculationHeading(sectionNumber, aya.bcb.Pr());
        // A null governing case is treated as an empty string, so caseMatches is then false.
        var caseMatches = (result.GoverningCase ?? string.Empty).Contains(aya.bcb.PS(), StringComparison.OrdinalIgnoreCase);
        // The reference factor prefers a specific entry in AllCases. With no such entry, it is
        // null when the governing case already matched, and otherwise falls back to the overall
        // FactorOfSafety.
        double? referenceFactor = result.AllCases.TryGetValue(aya.bcb.Ps(), out var caseFactor) ? caseFactor : (caseMatches ? ((double?)null) : result.FactorOfSafety);
        if (referenceFactor.HasValue)
        {
            // The formula divides the factor by 1.35. For example, a reference factor of 1.62
            // gives 1.62 / 1.35 = 1.20 in the printed comparison.
            var factor = referenceFactor.GetValueOrDefault();
            AddFormula(Dil.C(aya.bcb.PT())
              + factor.ToString(aya.bcb.mW())
              + aya.bcb.Pt()
              + (factor / 1.35).ToString(aya.bcb.mW())
              + aya.bcb.PU());
        }

        // This formula and note appear only when the governing case contains the key string. The
        // overall factor is then set against RequiredFactor.
        if (caseMatches)
        {
            AddFormula(Dil.C(aya.bcb.Pu(), result.GoverningCase!)
              + result.FactorOfSafety.ToString(aya.bcb.mW())
              + aya.bcb.PV()
              + result.RequiredFactor.ToString(aya.bcb.K())
              + aya.bcb.HZ());
            AddNote(aya.bcb.Pv(), aya.bcb.PW());
        }

        AddNote(aya.bcb.Pw(), aya.bcb.PX());
        // Every method is listed, with its factor to three decimals and "+" or "-" for
        // convergence.
        if (result.MethodResults.Count > 0)
        {
            AddCalculationHeading(sectionNumber, aya.bcb.Px());
            AddParagraph(aya.bcb.PY());
            AddNote(aya.bcb.Py(), Dil.C(aya.bcb.PZ(), result.GoverningMethod));
            AddTable(Row(new[]
            {
                aya.bcb.Pz(),
                aya.bcb.pA(),
                aya.bcb.pa(),
                aya.bcb.pB()
            }), result.MethodResults.Select((m => (IReadOnlyList<string>)new[] { m.Method, m.Equilibrium, m.FactorOfSafety.ToString("0.000"), m.Converged ? "+" : "-" })).ToArray(), aya.bcb.al());
            // Only methods that both converged and are applicable enter the spread, and at least
            // two are needed. The minimum is floored at 1e-9 so the division never hits zero. For
            // example, 1.40 and 1.75 give (1.75 − 1.40) / 1.40 × 100 = 25 %, which is above 20 %
            // and so raises a warning.
            var factors = result.MethodResults.Where((m => m.Converged && m.Applicable)).Select((m => m.FactorOfSafety)).ToList();
            if (factors.Count > 1)
            {
                var spreadPercent = (factors.Max() - factors.Min()) / Math.Max(factors.Min(), 1e-9) * 100.0;
                AddParagraph(Dil.C(aya.bcb.pb(), factors.Min(), factors.Max(), spreadPercent));
                if (spreadPercent > 20.0)
                {
                    AddWarning(aya.bcb.pC(), Dil.C(aya.bcb.pc(), spreadPercent));
                }
            }
        }

        if (result.CriticalSurface.Count > 0)
        {
            var minY = result.CriticalSurface.Min((p => p.Item2));
            // The toe level is the negative of the larger of excavation height plus 0.5 and wall
            // height. With an 8 m excavation and a 10 m wall, max(8.5, 10) = 10, so the toe level
            // is −10.
            var toeLevel = -Math.Max(section.Excavation.Height + 0.5, section.Wall.Height);
            var reportedCut = result.CriticalCutsWall;
            // The solver's CriticalCutsWall wins when it is not null. Otherwise the surface counts
            // as cutting the wall when its lowest point lies above the toe level by more than
            // 1e-6; a lowest point of −9.2 against −10 counts as a cut.
            var surfaceCutsWall = reportedCut ?? minY > toeLevel + 1e-6;
            var wallShear = result.WallShearContribution;
            if (surfaceCutsWall)
            {
                AddCalculationHeading(sectionNumber, aya.bcb.pD());
                // The paragraph variant depends on whether the wall shear contribution exceeds
                // 1e-6. Both variants print the toe depth as a positive number.
                AddParagraph(wallShear > 1e-6 ? Dil.C(aya.bcb.pE(), -toeLevel, wallShear) : Dil.C(aya.bcb.pd(), -toeLevel));
                AddNote(aya.bcb.pe(), aya.bcb.pF());
            }
        }

        // This block is added only for two specific generator strings. The generator name and note
        // wording are chosen from the generator and from whether the governing method contains a
        // key string.
        if (result.Generator == aya.bcb.pf() || result.Generator == aya.bcb.pG())
        {
            AddCalculationHeading(sectionNumber, aya.bcb.pg());
            var generatorName = result.Generator == aya.bcb.pf() ? aya.bcb.ph() : aya.bcb.pH();
            var methodMatches = (result.GoverningMethod ?? string.Empty).Contains(aya.bcb.pI(), StringComparison.OrdinalIgnoreCase);
            AddNote(aya.bcb.pi(), methodMatches ? Dil.C(aya.bcb.pj(), generatorName) : Dil.C(aya.bcb.pJ(), generatorName));
        }

        if (section.Surcharges.Any((s => s.Active && s.IsBuilding)))
        {
            AddNote(aya.bcb.pK(), Dil.C(aya.bcb.pk()));
        }

        var embedment = EmbedmentCheckEngine.Calculate(this.project, section);
        // The warning needs an available embedment check with a factor above 1e-9, which also
        // avoids comparing against zero. For example, an overall factor of 3.0 against an
        // embedment factor of 1.5 exceeds 1.8 × 1.5 = 2.7, so it warns.
        if (embedment.Available && embedment.FactorOfSafety > 1e-9 && result.FactorOfSafety > 1.8 * embedment.FactorOfSafety)
        {
            AddWarning(aya.bcb.pL(), Dil.C(aya.bcb.pl(), result.FactorOfSafety, embedment.FactorOfSafety));
        }

        AddCalculationHeading(sectionNumber, aya.bcb.pM());
        AddFigure(SlipSurfaceRenderer.Render(result, section.Excavation.Height, section.Wall.Height, Dil.C(aya.bcb.pm(), section.Name) + aya.bcb.pN() + result.FactorOfSafety.ToString(aya.bcb.mW()) + aya.bcb.Hy() + result.Generator + aya.bcb.HZ(), Dil.C(aya.bcb.pn(), section.Number), true));
        var detailHeader = Row(new[]
        {
            aya.bcb.mp(),
            aya.bcb.mQ(),
            aya.bcb.mq()
        });
        // The span uses the absolute difference, so entry and exit may come in either order. The
        // support row's label switches on SupportCriterionIsForce.
        var detailRows = new IReadOnlyList<string>[11]
        {
            Row(new[]
            {
                aya.bcb.pO(),
                "" + result.XEntry.ToString(aya.bcb.Ib()),
                aya.bcb.mr()
            }),
            Row(new[]
            {
                aya.bcb.po(),
                "" + result.XExit.ToString(aya.bcb.Ib()),
                aya.bcb.mr()
            }),
            Row(new[]
            {
                aya.bcb.pP(),
                "" + Math.Abs(result.XExit - result.XEntry).ToString(aya.bcb.Ib()),
                aya.bcb.mr()
            }),
            Row(new[]
            {
                aya.bcb.pp(),
                "" + result.MaxDepth.ToString(aya.bcb.Ib()),
                aya.bcb.mr()
            }),
            Row(new[]
            {
                aya.bcb.pQ(),
                "" + result.SliceCount.ToString(),
                aya.bcb.pq()
            }),
            Row(new[]
            {
                aya.bcb.pR(),
                "" + result.TotalGenerated.ToString(),
                aya.bcb.pq()
            }),
            Row(new[]
            {
                aya.bcb.pr(),
                "" + result.TotalValid.ToString(),
                aya.bcb.pq()
            }),
            Row(new[]
            {
                aya.bcb.pS(),
                result.Generator,
                aya.bcb.t()
            }),
            Row(new[]
            {
                aya.bcb.ps(),
                "" + result.ActiveAnchorCount.ToString(),
                aya.bcb.pq()
            }),
            Row(new[]
            {
                result.SupportCriterionIsForce ? aya.bcb.pt() : aya.bcb.pT(),
                "" + result.SupportContributionUsed.ToString(aya.bcb.au()),
                aya.bcb.mT()
            }),
            Row(new[]
            {
                aya.bcb.pU(),
                "" + result.InfiniteSlopeFactor.ToString(aya.bcb.at()),
                aya.bcb.t()
            })
        };
        AddTable(detailHeader, detailRows, aya.bcb.al());
        // When the solver gives no answer, the pile table assumes the surface cuts the wall. This
        // differs from the wall-cut check above, which falls back to geometry.
        var pileCutsWall = result.CriticalCutsWall ?? true;
        // The pile comparison is shown only when PileIntactFactor is not NaN. When the surface
        // does not cut the wall, the first row shows a placeholder instead of the overall factor.
        if (!double.IsNaN(result.PileIntactFactor))
        {
            var pileHeader = Row(new[]
            {
                aya.bcb.pu(),
                aya.bcb.pV(),
                aya.bcb.pv()
            });
            var pileRows = new IReadOnlyList<string>[2]
            {
                Row(new[]
                {
                    pileCutsWall ? aya.bcb.pw() : aya.bcb.pW(),
                    "" + result.PileCutCount.ToString(),
                    pileCutsWall ? "" + result.FactorOfSafety.ToString(aya.bcb.mW()) : aya.bcb.t()
                }),
                Row(new[]
                {
                    Dil.C(aya.bcb.pX(), result.WallToeY) + (pileCutsWall ? string.Empty : Dil.C(aya.bcb.px())),
                    "" + result.PileIntactCount.ToString(),
                    "" + result.PileIntactFactor.ToString(aya.bcb.mW())
                })
            };
            AddTable(pileHeader, pileRows, aya.bcb.al());
            if (pileCutsWall)
            {
                // The pass or fail wording compares the intact-pile factor with RequiredFactor,
                // and only when the surface cuts the wall.
                AddParagraph(result.PileIntactFactor >= result.RequiredFactor ? Dil.C(aya.bcb.py(), result.PileIntactFactor) : Dil.C(aya.bcb.pY(), result.PileIntactFactor));
            }

            AddParagraph(aya.bcb.pZ());
        }

        AddParagraph(Dil.C(aya.bcb.pz(), result.TotalGenerated, result.TotalValid));
        if (result.AllCases.Count > 0)
        {
            AddCalculationHeading(sectionNumber, aya.bcb.QA());
            AddParagraph(aya.bcb.Qa());
            // Load cases are sorted by ascending factor, so the lowest comes first. The mark is
            // "-" below 1.0, independent of RequiredFactor, and the last column is left empty.
            AddTable(Row(new[]
            {
                aya.bcb.QB(),
                aya.bcb.Qb(),
                aya.bcb.mw(),
                aya.bcb.mX()
            }), result.AllCases.OrderBy((kv => kv.Value)).Select((kv => (IReadOnlyList<string>)new[] { kv.Key, kv.Value.ToString("0.000"), kv.Value < 1.0 ? "-" : "+", string.Empty })).ToArray(), aya.bcb.al());
        }

        // The Newmark blocks are inserted at this point, between the load-case table and the slice
        // tables.
        AddNewmarkSection(sectionNumber, section);

        // Each slice row shows its width as X2 − X1 and its base angle converted from radians, so
        // 0.5236 rad prints as 30.0.
        if (result.Slices.Count > 0)
        {
            AddCalculationHeading(sectionNumber, aya.bcb.QC());
            AddParagraph(aya.bcb.Qc());
            AddFormula(aya.bcb.QD());
            AddParagraph(aya.bcb.Qd());
            // These three sums feed both the summary table and the ratio formula below.
            var sumFirst = result.Slices.Sum((s => s.Weight));
            var sumSecond = result.Slices.Sum((s => s.DrivingForce));
            var sumThird = result.Slices.Sum((s => s.ResistingForce));
            AddTable(Row(new[]
            {
                aya.bcb.QE(),
                aya.bcb.Qe(),
                aya.bcb.QF(),
                aya.bcb.Qf(),
                aya.bcb.QG(),
                aya.bcb.Qg(),
                aya.bcb.QH(),
                aya.bcb.Qh(),
                aya.bcb.QI(),
                aya.bcb.Qi()
            }), result.Slices.Select((s => (IReadOnlyList<string>)new[] { s.Number.ToString(), (s.X2 - s.X1).ToString("0.00"), s.Weight.ToString("0.0"), (s.AlphaRad * 180.0 / Math.PI).ToString("0.0"), s.BaseLength.ToString("0.00"), s.Cohesion.ToString("0.0"), s.TanPhi.ToString("0.000"), s.PoreWaterPressure.ToString("0.0"), s.DrivingForce.ToString("0.0"), s.ResistingForce.ToString("0.0") })).ToArray(), aya.bcb.al());
            var summaryHeader = Row(new[]
            {
                aya.bcb.QJ(),
                aya.bcb.mQ(),
                aya.bcb.mq()
            });
            var summaryRows = new IReadOnlyList<string>[5]
            {
                Row(new[]
                {
                    aya.bcb.Qj(),
                    "" + sumFirst.ToString(aya.bcb.au()),
                    aya.bcb.mT()
                }),
                Row(new[]
                {
                    aya.bcb.QK(),
                    "" + sumSecond.ToString(aya.bcb.au()),
                    aya.bcb.mT()
                }),
                Row(new[]
                {
                    aya.bcb.Qk(),
                    "" + sumThird.ToString(aya.bcb.au()),
                    aya.bcb.mT()
                }),
                Row(new[]
                {
                    result.SupportCriterionIsForce ? aya.bcb.Ql() : aya.bcb.QL(),
                    "" + result.SupportContributionUsed.ToString(aya.bcb.au()),
                    aya.bcb.mT()
                }),
                Row(new[]
                {
                    aya.bcb.QM(),
                    "" + result.FactorOfSafety.ToString(aya.bcb.mW()),
                    aya.bcb.t()
                })
            };
            AddTable(summaryHeader, summaryRows, aya.bcb.al());
            // The ratio is printed only when summed driving force exceeds 1e-9. For example,
            // resisting 1200 over driving 800 gives 1.5.
            if (sumSecond > 1e-9)
            {
                AddFormula(Dil.C(aya.bcb.Qm(), sumThird, sumSecond) + (sumThird / sumSecond).ToString(aya.bcb.mW()));
            }

            AddNote(aya.bcb.QN(), aya.bcb.Qn());
        }

        if (result.Diagnostics.Count > 0)
        {
            AddCalculationHeading(sectionNumber, aya.bcb.QO());
            AddParagraph(aya.bcb.Qo());
            // At most 40 diagnostics are listed, and blank entries are not filtered here.
            foreach (var diagnostic in result.Diagnostics.Take(40))
            {
                AddListItem(diagnostic);
            }
        }
    }

    /// <summary>
    /// Every helper below routes through this method, so it is the only place the blocks list
    /// grows.
    /// </summary>
    private void AddBlock(ReportBlock block)
    {
        blocks.Add(block);
    }

    private void AddHeading1(string text)
    {
        AddBlock(ReportBlock.H1(text));
    }

    private void AddHeading2(string text)
    {
        AddBlock(ReportBlock.H2(text));
    }

    private void AddHeading3(string text)
    {
        AddBlock(ReportBlock.H3(text));
    }

    private void AddParagraph(string text)
    {
        AddBlock(ReportBlock.P(text));
    }

    private void AddFormula(string text)
    {
        AddBlock(ReportBlock.F(text));
    }

    private void AddListItem(string text)
    {
        AddBlock(ReportBlock.Li(text));
    }

    /// <summary>
    /// A note keeps its title and text as separate parts of one block.
    /// </summary>
    private void AddNote(string title, string text)
    {
        AddBlock(ReportBlock.Note(title, text));
    }

    /// <summary>
    /// The body is empty, so calling this appends no block, unlike AddNote with the same
    /// parameters.
    /// </summary>
    private void Discard(string title, string text)
    {
    }
}
