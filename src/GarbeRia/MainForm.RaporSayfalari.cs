/*
 * Exports the analysis blocks to a spreadsheet workbook, one sheet per table. A single pass over
 * the blocks, taken in Description order, fills sixteen row lists. Some lists are filled only when
 * their export flag is set; the others are filled for every block. The flags then decide which
 * lists are handed to the exporter as sheets, each with a header array built from Messages.
 * SyncRecordData and UpdateRecordSpectra run on a block's records before their values are read
 * into rows, so the order of those calls matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dialogs;
using Estimating;
using Messages = GarbeRia.Resources.Messages;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Builds every row first and writes sheets only after the loop, so each sheet holds the
        /// rows of all blocks. Within a sheet, rows keep the Description order of the blocks.
        /// </summary>
        private void WriteReport(SpreadsheetExporter calismaKitabi, ExportFlags analizSonucu)
        {
            // Each list holds one object array per spreadsheet row. A row's values must stay in
            // the same order and count as the header array passed with that list to AddSheets. For
            // example, a block row has 13 values and its header array has 13 entries.
            var blokSablonlari = new List<IReadOnlyList<object>>();
            var dphOzetSablonu = new List<IReadOnlyList<object>>();
            var dphKatmanSablonu = new List<IReadOnlyList<object>>();
            var dphPivotKatmanSablonu = new List<IReadOnlyList<object>>();
            var dphHizSablonu = new List<IReadOnlyList<object>>();
            var masSpektrumSablonu = new List<IReadOnlyList<object>>();
            var masKatmanSablonu = new List<IReadOnlyList<object>>();
            var masModelSablonu = new List<IReadOnlyList<object>>();
            var masEgriSablonu = new List<IReadOnlyList<object>>();
            var masTahminSablonu = new List<IReadOnlyList<object>>();
            var masCozunurlukSablonu = new List<IReadOnlyList<object>>();
            var masDalgaSablonu = new List<IReadOnlyList<object>>();
            var masModDalgaSablonu = new List<IReadOnlyList<object>>();
            var masSoneSablonu = new List<IReadOnlyList<object>>();
            var masRdcSablonu = new List<IReadOnlyList<object>>();
            var masMrdcSablonu = new List<IReadOnlyList<object>>();
            foreach (var blok in groupsByName.Values.OrderBy(item => item.Description))
            {
                // SyncRecordData runs on the block's record before any of its fields are copied
                // into the summary row.
                var analiz = blok.Location;
                SyncRecordData(analiz);
                blokSablonlari.Add(new object[]
                    {
                    blok.Description, blok.Title, blok.IsEnabled ? Messages.BSi() : Messages.BSI(), blok.Scale, blok.IsLocked ? Messages.BGE() : Messages.axg(), blok.Count,
                    analiz.Offsets.Count, analiz.Depth, analiz.SecondaryPick.GetPeak(), analiz.SecondaryPick.GetMean(), analiz.SecondaryPick.GetRms(), analiz.SecondaryPick.GetDuration(), analiz.SecondaryPick.GetIntensity()
                    });

                // Picks the sample set with the smallest key as the comparison pivot. The cast to
                // a nullable pair lets an empty SampleSets give null instead of making First
                // throw.
                var secili = blok.SampleSets.Count > 0
                    ? blok.SampleSets.OrderBy(item => item.Key).First()
                    : (KeyValuePair<double, SoilLayer>?)null;
                if (secili.HasValue)
                {
                    // The pivot's Source record is synced as well, because its SecondaryPick is
                    // read next for the comparison column.
                    var metotSonucu = secili.Value.Value;
                    SyncRecordData(metotSonucu.Source);
                    foreach (var parametre in BuildParameterDefinitions())
                    {
                        // Each parameter selector runs on both the block's pick and the pivot's
                        // pick. The last cell is the ratio comparison over current, or null when
                        // current is within 1e-12 of zero or the comparison is not finite. For
                        // example, current 2.0 and comparison 3.0 give 1.5, while current 0 gives
                        // an empty cell.
                        var mevcut = parametre.Item3(analiz.SecondaryPick); var kiyas = parametre.Item3(metotSonucu.Source.SecondaryPick); dphOzetSablonu.Add(new object[]
                        {
                    blok.Description, parametre.Item1, parametre.Item2, mevcut, kiyas, Math.Abs(mevcut) > 1e-12 && double.IsFinite(kiyas) ? kiyas / mevcut : null
                        });
                    }
                }

                if (analizSonucu.IncludeCharts)
                {
                    // Uses the shortest of the four per-layer lists so indexing never runs past
                    // any of them. For example, counts of 10, 10, 8 and 10 give 8 rows.
                    var katmanSayisi = new[] { analiz.Samples.Count, analiz.Offsets.Count, analiz.Amplitudes.Count, analiz.Residuals.Count }.Min();
                    for (var i = 0; i < katmanSayisi; i++)
                    {
                        // Offsets are divided by 9.807 and the two fractional series are
                        // multiplied by 100 before export.
                        dphKatmanSablonu.Add(new object[]
                        {
                    blok.Description, i, analiz.Samples[i], analiz.Offsets[i] / 9.807, analiz.Amplitudes[i] * 100.0, analiz.Residuals[i] * 100.0
                        });
                    }
                }

                // Falls back to 0.0 when there is no pivot. In that case SampleSets is empty, so
                // the loop below never compares against this value.
                var secilenPivot = secili.HasValue ? secili.GetValueOrDefault().Key : 0.0;
                foreach (var (pivotMetre, metotSonucu) in blok.SampleSets)
                {
                    // Compares keys with a 1e-9 tolerance instead of exact equality, because the
                    // keys are doubles.
                    var yuklerdeVar = blok.Loads.Any(yuk => Math.Abs(yuk - pivotMetre) < 1e-9);
                    dphHizSablonu.Add(new object[]
                    {
                    blok.Description, pivotMetre, yuklerdeVar ? Messages.aCK() : Messages.yX(), metotSonucu.Energy, metotSonucu.Damping, metotSonucu.Depth, metotSonucu.Pressure,
                    metotSonucu.Stress, metotSonucu.Strain, metotSonucu.Amplitude, metotSonucu.Phase
                    });

                    if (analizSonucu.IncludeRevisions)
                    {
                        // The same shortest-list rule applies to the pivot's source samples and
                        // its depth and pressure lists. Depths and pressures are scaled by 100 and
                        // offsets divided by 9.807, as in the block layer table.
                        var pivotKatmanSayisi = new[] { metotSonucu.Source.Samples.Count, metotSonucu.Source.Offsets.Count, metotSonucu.Depths.Count, metotSonucu.Pressures.Count }.Min();
                        for (var i = 0; i < pivotKatmanSayisi; i++)
                        {
                            dphPivotKatmanSablonu.Add(new object[]
                            {
                        blok.Description, pivotMetre, i, metotSonucu.Source.Samples[i], metotSonucu.Source.Offsets[i] / 9.807, metotSonucu.Depths[i] * 100.0, metotSonucu.Pressures[i] * 100.0
                            });
                        }
                    }

                    // With IncludeMaterials, stress/strain rows are written for every pivot. With
                    // only IncludeCoordinates, they are written just for the selected pivot,
                    // matched within 1e-9.
                    if (analizSonucu.IncludeMaterials || (analizSonucu.IncludeCoordinates && Math.Abs(pivotMetre - secilenPivot) < 1e-9))
                    {
                        // Pairs stresses with strains only up to the shorter list.
                        var ortakUzunluk = Math.Min(metotSonucu.Stresses.Count, metotSonucu.Strains.Count);
                        for (var i = 0; i < ortakUzunluk; i++)
                        {
                            masSpektrumSablonu.Add(new object[]
                            {
                        blok.Description, pivotMetre, Messages.avo(), metotSonucu.Stresses[i], metotSonucu.Strains[i]
                            });
                        }
                    }
                }

                if (analizSonucu.IncludeCoordinates || analizSonucu.IncludeMaterials)
                {
                    // The block's own Zs/Offsets pairs go into the same spectrum list. blok.Scale
                    // fills the pivot column, and a different label marks these rows apart from
                    // the pivot rows.
                    var ortakUzunluk = Math.Min(blok.Zs.Count, blok.Offsets.Count);
                    for (var i = 0; i < ortakUzunluk; i++)
                    {
                        masSpektrumSablonu.Add(new object[]
                        {
                    blok.Description, blok.Scale, Messages.BSJ(), blok.Zs[i], blok.Offsets[i]
                        });
                    }
                }

                // Writes one row per level, limited to the shortest of the four parallel lists.
                var masKatmanSayisi = new[] { blok.Levels.Count, blok.Factors.Count, blok.Limits.Count, blok.Areas.Count }.Min();
                for (var i = 0; i < masKatmanSayisi; i++)
                {
                    masKatmanSablonu.Add(new object[]
                    {
                    blok.Description, blok.Levels[i], blok.Factors[i], blok.Limits[i], blok.Areas[i]
                    });
                }

                // The number of model rows comes from Widths alone. Every other per-index value is
                // bounds-checked individually.
                var modelSayisi = blok.Widths.Count;
                for (var i = 0; i < modelSayisi; i++)
                {
                    // Missing damping or layer entries become NaN, and the later checks turn NaN
                    // into empty cells. Layers is the form's own collection, indexed by the same i
                    // for every block.
                    var deger = i < blok.Damping.Count ? blok.Damping[i] : double.NaN;
                    var katmanRijitligi = i < Layers.Count ? Layers[i].GetStiffness() : double.NaN;
                    var katmanMesafesi = i < Layers.Count ? Layers[i].Distance() : double.NaN;
                    // The ratio is computed only when stiffness exceeds 1e-12. Otherwise it stays
                    // NaN, which also covers a NaN stiffness.
                    var oran = katmanRijitligi > 1e-12 ? deger / katmanRijitligi : double.NaN;

                    // Model columns beyond Widths are read through ValueOrNull with the row index,
                    // so lists shorter than Widths do not break the loop.
                    masModelSablonu.Add(new object[]
                    {
                    blok.Description, blok.Widths[i], ValueOrNull(blok.Velocities, i), ValueOrNull(blok.Periods, i), ValueOrNull(blok.Damping, i), ValueOrNull(blok.Frequencies, i), ValueOrNull(blok.Amplitudes, i), ValueOrNull(blok.Phases, i)
                    });

                    // The angle column is atan of the ratio in degrees, with negative ratios
                    // clamped to 0. For example, damping 0.5 and stiffness 2.0 give a ratio of
                    // 0.25 and about 14.04 degrees. A ratio of -0.3 gives 0 degrees. The last cell
                    // divides damping by the layer distance only when that distance exceeds 1e-12
                    // and damping is finite.
                    masEgriSablonu.Add(new object[]
                    {
                    blok.Description, blok.Widths[i], deger, katmanRijitligi,
                    double.IsFinite(oran) ? oran : null,
                    double.IsFinite(oran) ? Math.Atan(Math.Max(0.0, oran)) * 180.0 / Math.PI : null,
                    katmanMesafesi, katmanMesafesi > 1e-12 && double.IsFinite(deger) ? deger / katmanMesafesi : null
                    });
                }

                // UpdateRecordSpectra runs for records that are not visible before their
                // BackSettings are sampled for the wave rows below.
                if (!analiz.IsVisible)
                {
                    UpdateRecordSpectra(analiz);
                }

                if (secili.HasValue)
                {
                    var metotSonucu = secili.Value.Value;
                    if (!metotSonucu.Source.IsVisible)
                    {
                        UpdateRecordSpectra(metotSonucu.Source);
                    }

                    // Wave rows exist only when a pivot was selected, because each row needs both
                    // the block's record and the pivot's source record.
                    var dalgaSayisi = new[] { blok.Xs.Count, blok.Ys.Count }.Min();
                    for (var i = 0; i < dalgaSayisi; i++)
                    {
                        // For each X, ValueNearest receives a positions/velocities pair from the
                        // block's record and another from the pivot's record, then places both
                        // results beside the block's own Y.
                        masDalgaSablonu.Add(new object[]
                        {
                    blok.Description, blok.Xs[i], ValueNearest(analiz.BackSettings.GetPositions(), analiz.BackSettings.GetVelocities(), blok.Xs[i]),
                    ValueNearest(metotSonucu.Source.BackSettings.GetPositions(), metotSonucu.Source.BackSettings.GetVelocities(), blok.Xs[i]), blok.Ys[i]
                        });
                    }

                    if (analizSonucu.IncludeFormulas)
                    {
                        foreach (var mod in blok.Points)
                        {
                            masModDalgaSablonu.Add(new object[]
                            {
                        blok.Description, mod.Rows, mod.Columns, mod.Width, mod.Height, mod.Spacing, mod.Offset, mod.Radius, mod.Angle,
                        mod.IsEnabled ? Messages.BGE() : Messages.BRG()
                            });
                        }
                    }

                    if (analizSonucu.IncludeComments)
                    {
                        foreach (var tahmin in blok.Boreholes)
                        {
                            masTahminSablonu.Add(new object[]
                            {
                        blok.Description, tahmin.ShotCount, tahmin.Offset, tahmin.GeophoneCount, tahmin.Spacing, tahmin.StartTime, tahmin.EndTime, tahmin.Interval,
                        tahmin.Enabled ? Messages.BGE() : Messages.axg()
                            });
                        }
                    }

                    // A block without Settings adds no resolution row. The remaining
                    // pivot-dependent tables still run.
                    var cozunurluk = blok.Settings;
                    if (cozunurluk != null)
                    {
                        // This row has 38 values. They must line up with the 38 headers of the
                        // matching AddSheets call.
                        masCozunurlukSablonu.Add(new object[]
                        {
                    blok.Description, cozunurluk.ProjectName, cozunurluk.SiteName, cozunurluk.Latitude, cozunurluk.Longitude, cozunurluk.Zone, cozunurluk.BoreholeCount,
                    cozunurluk.Rows, cozunurluk.Temperature, cozunurluk.Parameter1, cozunurluk.Parameter2, cozunurluk.Parameter3, cozunurluk.Columns, cozunurluk.PageCount,
                    cozunurluk.Parameter4, cozunurluk.Parameter5, cozunurluk.Parameter6, cozunurluk.Parameter7, cozunurluk.Parameter8, cozunurluk.Parameter9, cozunurluk.Parameter10,
                    cozunurluk.Parameter11, cozunurluk.Parameter12, cozunurluk.Parameter13, cozunurluk.Parameter14, cozunurluk.Sequence, cozunurluk.Pressure, cozunurluk.Index,
                    cozunurluk.Rank2, cozunurluk.Retries, cozunurluk.Flags, cozunurluk.Status, cozunurluk.StartTicks, cozunurluk.EndTicks, cozunurluk.ElapsedTicks,
                    cozunurluk.Elevation, cozunurluk.Revision, cozunurluk.Priority
                        });
                    }

                    foreach (var bant in blok.Rows)
                    {
                        masRdcSablonu.Add(new object[]
                        {
                    blok.Description, bant.Value1, bant.Value2, bant.Value3, bant.Value4, bant.Value5, bant.Value6, bant.Value7
                        });
                    }

                    if (analizSonucu.IncludeLinks)
                    {
                        // Assignments are taken in ascending key order. Each layer in a group
                        // becomes its own row, tagged with the group's key in the pivot column.
                        foreach (var mrdc in blok.Assignments.OrderBy(item => item.Key))
                        {
                            var pivotMetre = mrdc.Key;
                            foreach (var mrdcKatmani in mrdc.Value)
                            {
                                masMrdcSablonu.Add(new object[]
                                {
                            blok.Description, pivotMetre, mrdcKatmani.LayerCount, mrdcKatmani.MaxDepth, mrdcKatmani.MaxAcceleration, mrdcKatmani.Period, mrdcKatmani.PeriodTop, mrdcKatmani.Displacement, mrdcKatmani.DisplacementTop,
                            mrdcKatmani.Stress, mrdcKatmani.StressTop, mrdcKatmani.Strain, mrdcKatmani.StrainTop, mrdcKatmani.Safety, mrdcKatmani.SafetyTop, mrdcKatmani.Damping, mrdcKatmani.DampingTop, mrdcKatmani.Liquefaction,
                            mrdcKatmani.Status, mrdcKatmani.HasWarning ? Messages.BSj() : Messages.ai(), mrdcKatmani.Notes, mrdcKatmani.Settlement, mrdcKatmani.Bearing, mrdcKatmani.Count,
                            mrdcKatmani.Total, mrdcKatmani.Moment, mrdcKatmani.MomentTop, mrdcKatmani.Title, mrdcKatmani.BearingTop
                                });
                            }
                        }
                    }

                    if (analizSonucu.IncludeHeaders)
                    {
                        foreach (var sne in blok.LayerMap.OrderBy(item => item.Key))
                        {
                            var pivotMetre = sne.Key;
                            var sneVerisi = sne.Value;
                            // For each key, rows are limited to the shortest of the first-arrival,
                            // offset and time lists.
                            var ortakUzunluk = new[] { sneVerisi.FirstArrivals.Count, sneVerisi.Offsets.Count, sneVerisi.Times.Count }.Min();
                            for (var i = 0; i < ortakUzunluk; i++)
                            {
                                masSoneSablonu.Add(new object[]
                                {
                            blok.Description, pivotMetre, i, sneVerisi.FirstArrivals[i], sneVerisi.Offsets[i], sneVerisi.Times[i]
                                });
                            }
                        }
                    }
                }
            }

            // The block, comparison, spectrum, wave, resolution and row tables all go out under
            // IncludeCoordinates.
            if (analizSonucu.IncludeCoordinates)
            {
                calismaKitabi.AddSheets(Messages.YE(), new[] { Messages.gF(), Messages.aRI(), Messages.BSK(), Messages.BSk(), Messages.Cj(),
                Messages.axP(), Messages.BHZ(), Messages.BHy(), Messages.BSL(), Messages.BSl(), Messages.BSM(), Messages.BRs(),
                Messages.Bdy() }, blokSablonlari);
                // The comparison sheet's six headers match the six values of each comparison row,
                // including the ratio cell.
                calismaKitabi.AddSheets(Messages.BSm(), new[] { Messages.gF(), Messages.aHY(), Messages.CF(), Messages.BSJ(), Messages.aRS(), Messages.arB() }, dphOzetSablonu);
                calismaKitabi.AddSheets(Messages.BSN(), new[] { Messages.gF(), Messages.rd(), Messages.aod(), Messages.BGe(), Messages.BGF() }, masSpektrumSablonu);
                calismaKitabi.AddSheets(Messages.BSn(), new[] { Messages.gF(), Messages.BEX(), Messages.BSO(), Messages.aRV(), Messages.BSo() }, masDalgaSablonu);
                calismaKitabi.AddSheets(Messages.aEn(), new[] { Messages.gF(), Messages.BLp(), Messages.BSP(), Messages.BSp(), Messages.adD(), Messages.acH(),
                Messages.aOE(), Messages.py(), Messages.BSQ(), Messages.BSq(), Messages.BSR(), Messages.BSr(), Messages.aql(), Messages.BSS(),
                Messages.BSs(), Messages.BST(), Messages.BSt(), Messages.aRX(), Messages.Bed(), Messages.BSU(), Messages.BSu(), Messages.BSV(),
                Messages.BSv(), Messages.BSW(), Messages.BSw(), Messages.uB(), Messages.Od(), Messages.BSX(), Messages.aLZ(), Messages.BSx(),
                Messages.alJ(), Messages.aNR(), Messages.aNX(), Messages.aNU(), Messages.aNS(), Messages.aNQ(), Messages.aNV(), Messages.aNT() }, masCozunurlukSablonu);
                calismaKitabi.AddSheets(Messages.BSY(), new[] { Messages.gF(), Messages.BSy(), Messages.Bkj(), Messages.BSZ(), Messages.aRZ(), Messages.arC(), Messages.BSz(), Messages.BsA() }, masRdcSablonu);
            }

            // The pivot-speed, layer, model and curve tables go out under IncludeNotes, although
            // their rows are collected for every block.
            if (analizSonucu.IncludeNotes)
            {
                calismaKitabi.AddSheets(Messages.avx(), new[] { Messages.gF(), Messages.rd(), Messages.avq(), Messages.Bsa(), Messages.agY(), Messages.agO(),
                Messages.BsB(), Messages.Bsb(), Messages.BsC(), Messages.Bsc(), Messages.BsD() }, dphHizSablonu);
                calismaKitabi.AddSheets(Messages.Bsd(), new[] { Messages.gF(), Messages.atm(), Messages.BsE(), Messages.agZ(), Messages.agP() }, masKatmanSablonu);
                calismaKitabi.AddSheets(Messages.Bse(), new[] { Messages.gF(), Messages.BLY(), Messages.Bmi(), Messages.ayP(), Messages.BsF(),
                Messages.VA(), Messages.qd(), Messages.apB() }, masModelSablonu);
                calismaKitabi.AddSheets(Messages.Bsf(), new[] { Messages.gF(), Messages.BLY(), Messages.BsG(), Messages.Bsg(), Messages.BsH(), Messages.Bsh(), Messages.BsI(), Messages.Bsi() }, masEgriSablonu);
            }

            if (analizSonucu.IncludeCharts)
            {
                calismaKitabi.AddSheets(Messages.XJ(), new[] { Messages.gF(), Messages.axi(), Messages.BsJ(), Messages.Bsj(), Messages.BsK(), Messages.Bsk() }, dphKatmanSablonu);
            }

            if (analizSonucu.IncludeRevisions)
            {
                // The pivot-layer list holds rows only when IncludeRevisions was set during the
                // loop, which matches the flag checked here.
                calismaKitabi.AddSheets(Messages.avy(), new[] { Messages.gF(), Messages.rf(), Messages.axi(), Messages.BsJ(), Messages.BsL(), Messages.atg(), Messages.ate() }, dphPivotKatmanSablonu);
            }

            // The spectrum sheet is added here only when the coordinates branch did not already
            // add it. This keeps the workbook to one sheet of that name when both flags are set.
            if (analizSonucu.IncludeMaterials && !analizSonucu.IncludeCoordinates)
            {
                calismaKitabi.AddSheets(Messages.BSN(), new[] { Messages.gF(), Messages.rd(), Messages.aod(), Messages.BGe(), Messages.BGF() }, masSpektrumSablonu);
            }

            if (analizSonucu.IncludeFormulas)
            {
                // The formula sheet has ten headers for the ten values of each mode row, including
                // the enabled label.
                calismaKitabi.AddSheets(Messages.sU(), new[] { Messages.gF(), Messages.axP(), Messages.mC(), Messages.Bsl(), Messages.BsM(), Messages.Bmk(),
                Messages.Bsm(), Messages.BsN(), Messages.Bsn(), Messages.Cj() }, masModDalgaSablonu);
            }

            if (analizSonucu.IncludeComments)
            {
                // The comment sheet has nine headers for the nine values of each estimate row.
                calismaKitabi.AddSheets(Messages.aEk(), new[] { Messages.gF(), Messages.MM(), Messages.BsO(), Messages.Bso(), Messages.BsP(), Messages.Bsp(), Messages.BsQ(), Messages.Bsq(), Messages.Cj() }, masTahminSablonu);
            }

            if (analizSonucu.IncludeLinks)
            {
                // The link sheet's header array must track the 29 values of each assignment-layer
                // row in the same order.
                calismaKitabi.AddSheets(Messages.BsR(), new[] { Messages.gF(), Messages.mC(), Messages.aYB(), Messages.BsO(), Messages.Bsr(), Messages.BKs(), Messages.BsS(),
                Messages.Bss(), Messages.UG(), Messages.BsT(), Messages.Bst(), Messages.BsU(), Messages.Bsu(), Messages.BsV(), Messages.aJ(), Messages.BMQ(),
                Messages.BMR(), Messages.BMS(), Messages.aRE(), Messages.BMt(), Messages.BMu(), Messages.Bsv(), Messages.BMw(), Messages.BMx(), Messages.BsW(),
                Messages.Bsw(), Messages.BsX(), Messages.Xc(), Messages.Bsx() }, masMrdcSablonu);
            }

            if (analizSonucu.IncludeHeaders)
            {
                // These headers label the block, the key, the index and the three arrival-series
                // columns of each row.
                calismaKitabi.AddSheets(Messages.aEo(), new[] { Messages.gF(), Messages.mC(), Messages.axi(), Messages.BsJ(), Messages.BrY(), Messages.BrZ() }, masSoneSablonu);
            }
        }
    }
}
