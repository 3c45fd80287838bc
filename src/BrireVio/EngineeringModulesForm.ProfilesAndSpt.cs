/*
 * Restores saved rock-bearing inputs into the rock tab, routes a module key to its tab, builds
 * stress and SPT depth profiles for a chosen borehole, and prepares the SPT module inputs. For the
 * profiles, a borehole selection or refresh click runs RefreshProfileData. It refills the
 * _stressProfile and _sptProfile lists and their grids, then invalidates both panels. The Paint
 * handlers draw only from those cached lists and share DrawProfileAxes. In the SPT module, the
 * borehole selection drives SyncSptModuleProjectValues, which derives net pressure, and reloads
 * the per-borehole saved choices. A soil type change writes back into that borehole's
 * AnalysisResult.
 */
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using BrireVio.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrireVio
{
    public partial class EngineeringModulesForm : Form
    {
        /// <summary>
        /// Returns without touching any control when HasDetailedInputs is false. Zero or negative
        /// unit weight, safety factors, sigma3 and Kp fall back to fixed defaults (2, 3, 0.25, 12,
        /// 7) so an unset record still shows usable numbers.
        /// </summary>
        private void LoadSavedRockInputs()
        {
            var rock = _project.RockBearing;
            if (!rock.HasDetailedInputs) return;
            if (!string.IsNullOrWhiteSpace(rock.RockName))
            {
                // Case-insensitive name match against RockMiOption items; when nothing matches,
                // the list keeps its current selection.
                for (var index = 0; index < lstRockMi.Items.Count; index++)
                {
                    if (lstRockMi.Items[index] is RockMiOption option && option.Name.Equals(rock.RockName, StringComparison.OrdinalIgnoreCase))
                    {
                        lstRockMi.SelectedIndex = index;
                        break;
                    }
                }
            }
            SetValue(nudRockUnitWeight, rock.UnitWeight > 0 ? rock.UnitWeight : 2);
            SetValue(nudSigmaCi, rock.SigmaCiKgCm2);
            SetValue(nudMi, rock.Mi);
            SetValue(nudGsi, rock.Gsi);
            SetValue(nudDisturbance, rock.Disturbance);
            SetValue(nudRockSafety, rock.SafetyFactor > 0 ? rock.SafetyFactor : 3);
            SetValue(nudHoekSigma3n, rock.HoekSigma3Normalized > 0 ? rock.HoekSigma3Normalized : 0.25m);
            SetValue(nudRockSlopeH, rock.SlopeHeight);
            // The combo is only set when the saved text is one of its items, so an unknown value
            // leaves the current choice.
            if (cmbHoekApplication.Items.Contains(rock.HoekApplication))
            {
                cmbHoekApplication.SelectedItem = rock.HoekApplication;
            }
            // Checked in order: a source containing "Nokta" wins over "Schmidt", and any other
            // text selects the UCS radio.
            if (rock.StrengthSource.Contains("Nokta", StringComparison.OrdinalIgnoreCase))
            {
                rdoRockPointSource.Checked = true;
            }
            else if (rock.StrengthSource.Contains("Schmidt", StringComparison.OrdinalIgnoreCase))
            {
                rdoRockHammerSource.Checked = true;
            }
            else
            {
                rdoRockUcsSource.Checked = true;
            }
            // The Hoek tab's point-load fields come from HoekIs50 and HoekKp on the rock record,
            // separately from the point-load tab's own PointIs50 and PointKp below.
            SetValue(nudRockPointIs50, rock.HoekIs50());
            SetValue(nudRockPointKp, rock.HoekKp() > 0 ? rock.HoekKp() : 12m);
            SetValue(nudPointIs50, rock.PointIs50);
            SetValue(nudPointKp, rock.PointKp > 0 ? rock.PointKp : 12m);
            SetValue(nudPointRqd, rock.PointRqd);
            SetValue(nudPointSafety, rock.PointSafetyFactor > 0 ? rock.PointSafetyFactor : 7);
            SetValue(nudUcs, rock.UcsKgCm2);
            SetValue(nudUcsRqd, rock.UcsRqd);
            SetValue(nudUcsSafety, rock.UcsSafetyFactor > 0 ? rock.UcsSafetyFactor : 7);
        }

        /// <summary>
        /// Any key other than the first five, including "rock-ucs", "rock-point" and unknown keys,
        /// opens the rock tab. The switch then picks the sub-tab, with Hoek as the default.
        /// </summary>
        private void SelectModule(string module)
        {
            if (module == "spectrum") tabModules.SelectedTab = tabSpectrum;
            else if (module == "borehole") tabModules.SelectedTab = tabDepth;
            else if (module == "pressuremeter") tabModules.SelectedTab = tabPressuremeter;
            else if (module == "spt") tabModules.SelectedTab = tabSpt;
            else if (module == "profiles") tabModules.SelectedTab = tabProfiles;
            else
            {
                tabModules.SelectedTab = tabRock;
                tabRockMethods.SelectedTab = module switch
                {
                    "rock-ucs" => tabRockUcs,
                    "rock-point" => tabRockPoint,
                    _ => tabRockHoek,
                };
            }
        }

        /// <summary>
        /// Prefers _initialBoreholeName, then the first borehole. If that name is not in the list
        /// it falls back to index 0, or to -1 when there are no boreholes. The closing refresh
        /// fills grids and graphs even when the index assignment changes nothing.
        /// </summary>
        private void InitializeProfileModule()
        {
            cmbProfileBorehole.Items.Clear();
            cmbProfileBorehole.Items.AddRange(_project.Boreholes.Select(item => item.Name).ToArray());
            var selected = _initialBoreholeName ?? _project.Boreholes.FirstOrDefault()?.Name;
            var index = selected == null ? -1 : cmbProfileBorehole.Items.IndexOf(selected);
            cmbProfileBorehole.SelectedIndex = index >= 0 ? index : cmbProfileBorehole.Items.Count > 0 ? 0 : -1;
            RefreshProfileData();
        }

        /// <summary>
        /// Uses the selected item's text, or the typed combo text when nothing is selected.
        /// Matching is case-insensitive, the first of duplicate names wins, and the result is null
        /// when no name matches.
        /// </summary>
        private BoreholeData? CurrentProfileBorehole()
        {
            return _project.Boreholes.FirstOrDefault(item => item.Name.Equals(cmbProfileBorehole.SelectedItem?.ToString() ?? cmbProfileBorehole.Text, StringComparison.OrdinalIgnoreCase));
        }

        private void cmbProfileBorehole_SelectedIndexChanged(object sender, EventArgs e) => RefreshProfileData();

        private void btnProfileRefresh_Click(object sender, EventArgs e) => RefreshProfileData();

        private void RefreshProfileData()
        {
            // Skips work until both grids exist. Both caches and grids are cleared first so
            // repeated refreshes do not pile up rows.
            if (dgvStressProfile == null || dgvSptProfile == null) return;
            _stressProfile.Clear(); _sptProfile.Clear();
            dgvStressProfile.Rows.Clear(); dgvSptProfile.Rows.Clear();
            var borehole = CurrentProfileBorehole();
            if (borehole == null)
            {
                pnlStressProfileGraph.Invalidate(); pnlSptProfileGraph.Invalidate(); return;
            }
            // A negative borehole depth is treated as zero, which yields a single sample at depth
            // 0.
            var maxDepth = Math.Max(0m, borehole.Depth);
            // Samples every 0.25 m. The tolerance, clamp and break make the last sample land
            // exactly on the borehole depth. For depth 1.1 the samples are 0, 0.25, 0.5, 0.75,
            // 1.0, then 1.25 clamped to 1.1, after which the loop stops.
            for (var depth = 0m; depth <= maxDepth + 0.0001m; depth += 0.25m)
            {
                var clamped = Math.Min(depth, maxDepth);
                var (total, pore, effective) = CalculateStressComponentsForBorehole(borehole, clamped);
                _stressProfile.Add((clamped, total, pore, effective));
                dgvStressProfile.Rows.Add(clamped.ToString("0.00"), total.ToString("0.###"), pore.ToString("0.###"), effective.ToString("0.###"));
                if (clamped >= maxDepth) break;
            }
            // Records are ordered by Elevation, which the graph uses as depth. A refusal record
            // takes the project's RefusalValue in place of its N.
            foreach (var record in borehole.SptRecords.OrderBy(x => x.Elevation))
            {
                var n = record.Refusal ? _project.Settings.RefusalValue : record.N;
                // Depth-band factor passed to CalculateN60: below 4 gives 0.75, 4 to under 6 gives
                // 0.85, 6 to 10 inclusive gives 0.95, and deeper gives 1. For example, elevation 5
                // gives 0.85.
                var reliability = record.Elevation < 4 ? 0.75m : record.Elevation < 6 ? 0.85m : record.Elevation <= 10 ? 0.95m : 1m;
                // A stored positive value wins at each stage. Otherwise N1,60 falls back to N60
                // and N1,60f to N1,60, so with nothing stored all three columns show the computed
                // N60.
                var n60 = record.N60 > 0 ? record.N60 : AnalysisMath.CalculateN60(n, _project.Settings.CeValue, reliability, _project.Settings.CsValue, _project.Settings.CbValue, _project.Settings.UseFullN60Correction);
                var n1 = record.N1_60 > 0 ? record.N1_60 : n60;
                var n1f = record.N1_60F > 0 ? record.N1_60F : n1;
                _sptProfile.Add((record.Elevation, n, n60, n1, n1f));
                dgvSptProfile.Rows.Add(record.Elevation.ToString("0.00"), SptRefuGosterim.EtkinNMetni(record.Refusal, n), n60.ToString("0.##"), n1.ToString("0.##"), n1f.ToString("0.##"));
            }
            pnlStressProfileGraph.Invalidate(); pnlSptProfileGraph.Invalidate();
        }

        /// <summary>
        /// Sums thickness times unit weight for each layer's part between 0 and the requested
        /// depth, in order of layer top. Parts above the water level use natural weight and parts
        /// below use saturated weight, and a layer crossing the level is split. Example: layer 0–4
        /// m, water at 2, depth 3, natural 1.8, saturated 2.0 gives 2×1.8 + 1×2.0 = 5.6 total, pore
        /// 1 and effective 4.6.
        /// </summary>
        private (decimal Total, decimal Pore, decimal Effective) CalculateStressComponentsForBorehole(BoreholeData borehole, decimal depth)
        {
            if (depth <= 0) return (0m, 0m, 0m);
            var waterState = GroundWaterFor(borehole);
            decimal total = 0;
            foreach (var layer in borehole.Layers.OrderBy(x => x.TopElevation))
            {
                var top = Math.Max(0m, layer.TopElevation);
                var bottom = Math.Min(depth, layer.BottomElevation);
                // Layers lying wholly below the depth, or with bottom not below top, add nothing.
                // The break after a layer reaching the depth stops further summing.
                if (bottom <= top) continue;
                if (waterState.Dry || waterState.Elevation >= bottom) total += (bottom - top) * layer.NaturalUnitWeight;
                else if (waterState.Elevation <= top) total += (bottom - top) * layer.SaturatedUnitWeight;
                else
                {
                    total += (waterState.Elevation - top) * layer.NaturalUnitWeight;
                    total += (bottom - waterState.Elevation) * layer.SaturatedUnitWeight;
                }
                if (bottom >= depth) break;
            }
            // Pore value is the water height above the depth. It is zero when dry or above the
            // water level. Effective stress is floored at zero.
            var pore = waterState.Dry ? 0m : Math.Max(0m, depth - waterState.Elevation);
            return (total, pore, Math.Max(0m, total - pore));
        }

        /// <summary>
        /// Painting only reads the cached profile lists and never recomputes them.
        /// </summary>
        private void pnlStressProfileGraph_Paint(object sender, PaintEventArgs e)
            => DrawStressProfile(e.Graphics, pnlStressProfileGraph.ClientRectangle);

        private void pnlSptProfileGraph_Paint(object sender, PaintEventArgs e)
            => DrawSptProfile(e.Graphics, pnlSptProfileGraph.ClientRectangle);

        /// <summary>
        /// The plot keeps fixed margins with at least 120 px each way. Both maxima are floored at 1
        /// so all-zero data still divides safely. Map puts the value on x and depth downward on y.
        /// For example, with width 400 and mv 20, a value of 10 lands at Left + 200.
        /// </summary>
        private void DrawStressProfile(Graphics g, Rectangle bounds)
        {
            g.Clear(Color.White);
            if (_stressProfile.Count == 0) { g.DrawString(OrtakDil.Metin("Gösterilecek veri bulunmuyor."), Font, Brushes.DimGray, 24, 24); return; }
            var plot = new Rectangle(72, 38, Math.Max(120, bounds.Width - 105), Math.Max(120, bounds.Height - 100));
            g.DrawRectangle(Pens.DimGray, plot);
            var md = Math.Max(1d, (double)_stressProfile.Max(p => p.Depth));
            var mv = Math.Max(1d, (double)_stressProfile.Max(p => Math.Max(p.Total, Math.Max(p.Pore, p.EffectiveVertical))));
            PointF Map(decimal v, decimal i) => new(plot.Left + (float)((double)v / mv * plot.Width), plot.Top + (float)((double)i / md * plot.Height));
            var colors = new[] { Color.Black, Color.RoyalBlue, Color.Firebrick };
            var labels = new[] { "σv", "u", "σ′v" };
            // Each curve is a polyline between consecutive samples, so a profile with a single
            // sample shows only the axes.
            for (var s = 0; s < 3; s++)
            {
                using var pen = new Pen(colors[s], 2.2f);
                for (var i = 1; i < _stressProfile.Count; i++) g.DrawLine(pen, Map(GetMetric(_stressProfile[i - 1], s), _stressProfile[i - 1].Depth), Map(GetMetric(_stressProfile[i], s), _stressProfile[i].Depth));
            }
            DrawProfileAxes(g, plot, md, mv, "Gerilme (t/m²)", labels, colors);
        }

        /// <summary>
        /// Same layout as the stress graph, with depth taken from record elevations and the x scale
        /// from the largest of the four SPT values.
        /// </summary>
        private void DrawSptProfile(Graphics g, Rectangle bounds)
        {
            g.Clear(Color.White);
            if (_sptProfile.Count == 0) { g.DrawString(OrtakDil.Metin("Gösterilecek SPT kaydı bulunmuyor."), Font, Brushes.DimGray, 24, 24); return; }
            var plot = new Rectangle(72, 38, Math.Max(120, bounds.Width - 105), Math.Max(120, bounds.Height - 100));
            g.DrawRectangle(Pens.DimGray, plot);
            var md = Math.Max(1d, (double)_sptProfile.Max(p => p.Elevation));
            var mv = Math.Max(1d, (double)_sptProfile.Max(p => Math.Max(p.N, Math.Max(p.N60, Math.Max(p.N1, p.N1F)))));
            PointF Map(decimal v, decimal i) => new(plot.Left + (float)((double)v / mv * plot.Width), plot.Top + (float)((double)i / md * plot.Height));
            var colors = new[] { Color.Black, Color.RoyalBlue, Color.Firebrick, Color.DarkGreen };
            var labels = new[] { "N", "N60", "N1,60", "N1,60f" };
            for (var s = 0; s < 4; s++)
            {
                using var pen = new Pen(colors[s], 2.2f);
                for (var i = 1; i < _sptProfile.Count; i++)
                    g.DrawLine(pen, Map(GetSptMetric(_sptProfile[i - 1], s), _sptProfile[i - 1].Elevation), Map(GetSptMetric(_sptProfile[i], s), _sptProfile[i].Elevation));
            }
            DrawProfileAxes(g, plot, md, mv, "SPT değeri", labels, colors);
        }

        /// <summary>Curve s of the stress profile in the legend order σv, u, σ′v.</summary>
        private static decimal GetMetric((decimal Depth, decimal Total, decimal Pore, decimal EffectiveVertical) p, int s) => s switch
        {
            0 => p.Total,
            1 => p.Pore,
            _ => p.EffectiveVertical
        };

        /// <summary>Curve s of the SPT profile in the legend order N, N60, N1,60, N1,60f.</summary>
        private static decimal GetSptMetric((decimal Elevation, decimal N, decimal N60, decimal N1, decimal N1F) p, int s) => s switch
        {
            0 => p.N,
            1 => p.N60,
            2 => p.N1,
            _ => p.N1F
        };

        /// <summary>
        /// Draws five grid intervals each way, with ticks at fifths of each maximum; maxValue 20
        /// labels 0, 4, 8, 12, 16, 20. Legend entries are placed 105 px apart above the plot, and
        /// colors is indexed by the labels position, so it needs at least as many entries.
        /// </summary>
        private void DrawProfileAxes(Graphics g, Rectangle plot, double maxDepth, double maxValue, string xTitle, string[] labels, Color[] colors)
        {
            for (var i = 0; i <= 5; i++)
            {
                var x = plot.Left + i * plot.Width / 5f;
                var y = plot.Top + i * plot.Height / 5f;
                g.DrawLine(Pens.Gainsboro, x, plot.Top, x, plot.Bottom);
                g.DrawLine(Pens.Gainsboro, plot.Left, y, plot.Right, y);
                g.DrawString(OrtakDil.Metin($"{maxValue * i / 5:0.##}"), Font, Brushes.DimGray, x - 10, plot.Bottom + 5);
                g.DrawString(OrtakDil.Metin($"{maxDepth * i / 5:0.##}"), Font, Brushes.DimGray, 8, y - 8);
            }
            var lx = plot.Left;
            for (var i = 0; i < labels.Length; i++)
            {
                using var pen = new Pen(colors[i], 2.2f);
                g.DrawLine(pen, lx, plot.Top - 20, lx + 28, plot.Top - 20);
                g.DrawString(OrtakDil.Metin(labels[i]), Font, Brushes.Black, lx + 34, plot.Top - 29); lx += 105;
            }
            g.DrawString(OrtakDil.Metin(xTitle), Font, Brushes.DimGray, plot.Right - 95, plot.Bottom + 28);
            g.DrawString(OrtakDil.Metin("Derinlik (m)"), Font, Brushes.DimGray, 5, plot.Top - 28);
        }

        /// <summary>
        /// Uses the same borehole choice as the profile module. The compressible thickness comes
        /// from SptCompressibleThickness at the foundation depth when a borehole exists, and is
        /// 0.01 otherwise. Project-derived values are synced last.
        /// </summary>
        private void InitializeSptModule()
        {
            cmbSptBorehole.Items.Clear();
            cmbSptBorehole.Items.AddRange(_project.Boreholes.Select(item => item.Name).ToArray());
            var selected = _initialBoreholeName ?? _project.Boreholes.FirstOrDefault()?.Name;
            var index = selected == null ? -1 : cmbSptBorehole.Items.IndexOf(selected);
            cmbSptBorehole.SelectedIndex = index >= 0 ? index : cmbSptBorehole.Items.Count > 0 ? 0 : -1;
            var borehole = CurrentSptBorehole();
            var depth = borehole == null ? 0.01m : Math.Max(0.01m, borehole.Depth - _project.Building.FoundationDepth);
            GetFoundationGeometry();
            SetValue(nudSptDz, borehole == null ? depth : SptCompressibleThickness(borehole, _project.Building.FoundationDepth));
            SyncSptModuleProjectValues();
        }

        private BoreholeData? CurrentSptBorehole()
        {
            return _project.Boreholes.FirstOrDefault(item => item.Name.Equals(cmbSptBorehole.SelectedItem?.ToString() ?? cmbSptBorehole.Text, StringComparison.OrdinalIgnoreCase));
        }

        private void SyncSptModuleProjectValues()
        {
            // Returns until the controls exist.
            if (cmbSptBorehole == null || nudSptDf == null) return;
            SetValue(nudSptDf, _project.Building.FoundationDepth);
            var geometry = GetFoundationGeometry();
            SetValue(nudSptB, geometry.ShortSide);
            SetValue(nudSptL, geometry.LongSide);
            var borehole = CurrentSptBorehole();
            // A null foundation type becomes empty text and so is not a pad type.
            var type = (_project.Building.FoundationType ?? "").Trim();
            var isPad = type is "Tekil" or "Sürekli" or "Dairesel Tekil";
            // For "Tekil", "Sürekli", "Dairesel Tekil" types, or when manual gross pressure is
            // set, uses GrossPressure floored at zero. Otherwise it uses building weight over
            // foundation area, or 0 when the area is not positive. The value is then multiplied by
            // 9.807.
            var grossKPa = (isPad || _project.Settlement.UseManualGrossPressure ? Math.Max(0m, _project.Settlement.GrossPressure) : geometry.Area > 0 ? _project.Building.BuildingWeight / geometry.Area : 0m) * 9.807m;
            var stressKPa = borehole == null ? 0m : CalculateEffectiveStressForBorehole(borehole, _project.Building.FoundationDepth) * 9.807m;
            // Net pressure is gross minus the borehole stress at foundation depth, floored at
            // zero. Example: gross 20 and stress 3 give 196.14 − 29.421 = 166.719.
            SetValue(nudSptQnet, Math.Max(0m, grossKPa - stressKPa));
        }

        /// <summary>
        /// Syncs project values first, so the thickness below uses the foundation depth just
        /// written into nudSptDf. The borehole's saved SPT analysis choices are then loaded into
        /// the controls.
        /// </summary>
        private void cmbSptBorehole_SelectedIndexChanged(object sender, EventArgs e)
        {
            SyncSptModuleProjectValues();
            var borehole = CurrentSptBorehole();
            if (borehole == null) return;
            SetValue(nudSptDz, SptCompressibleThickness(borehole, nudSptDf.Value));
            var saved = borehole.AnalysisResult.SptSettlementSoilType;
            // A saved soil type wins; otherwise it is inferred from the soil code of the layer at
            // foundation depth. It is applied only when that text is a combo item.
            var type = !string.IsNullOrWhiteSpace(saved) ? saved : InferBurlandSoilType(GetLayerAtDepth(borehole, _project.Building.FoundationDepth)?.SoilCode);
            var typeIndex = cmbSptSoilType.Items.IndexOf(type);
            if (typeIndex >= 0) cmbSptSoilType.SelectedIndex = typeIndex;
            chkSptManualN.Checked = borehole.AnalysisResult.SptBearingUseManualN;
            // Manual N and N60 show saved manual values when positive, otherwise the saved
            // averages. Years default to 40, and dynamic loading selects load index 1.
            SetValue(nudSptManualN, borehole.AnalysisResult.SptBearingManualN > 0 ? borehole.AnalysisResult.SptBearingManualN : borehole.AnalysisResult.SptBearingAverageN);
            chkSptManualN60.Checked = borehole.AnalysisResult.SptSettlementUseManualN60;
            SetValue(nudSptManualN60, borehole.AnalysisResult.SptSettlementManualN60 > 0 ? borehole.AnalysisResult.SptSettlementManualN60 : borehole.AnalysisResult.SptSettlementAverageN60);
            SetValue(nudSptYears, borehole.AnalysisResult.SptSettlementYears > 0 ? borehole.AnalysisResult.SptSettlementYears : 40m);
            cmbSptLoadCondition.SelectedIndex = borehole.AnalysisResult.SptSettlementDynamicLoading ? 1 : 0;
            // Called directly so enabled state and colour match the checkboxes even if assigning
            // Checked changed nothing.
            sptManualOverride_CheckedChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// Each manual input is editable only while its checkbox is ticked; when unticked it is
        /// disabled and shaded grey-blue.
        /// </summary>
        private void sptManualOverride_CheckedChanged(object? sender, EventArgs e)
        {
            nudSptManualN.Enabled = chkSptManualN.Checked;
            nudSptManualN60.Enabled = chkSptManualN60.Checked;
            nudSptManualN.BackColor = chkSptManualN.Checked ? Color.White : Color.FromArgb(230, 235, 240);
            nudSptManualN60.BackColor = chkSptManualN60.Checked ? Color.White : Color.FromArgb(230, 235, 240);
        }

        /// <summary>
        /// Stores the converted soil type text on the current borehole's analysis result. It does
        /// nothing when there is no borehole or the converted text is blank, leaving the stored
        /// value unchanged.
        /// </summary>
        private void cmbSptSoilType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var borehole = CurrentSptBorehole();
            if (borehole == null || string.IsNullOrWhiteSpace(OrtakDil.Geri(cmbSptSoilType.Text))) return;
            borehole.AnalysisResult.SptSettlementSoilType = OrtakDil.Geri(cmbSptSoilType.Text);
        }
    }
}
