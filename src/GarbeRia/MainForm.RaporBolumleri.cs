/*
 * Runs the export command for the main form. After input checks and an option dialog, it writes
 * two spreadsheet reports, an image folder and an extra envelope file into a new timestamped
 * folder, and reports progress on a modeless form. BuildReport puts the workbook together from
 * ExportFlags. It always adds a settings sheet, then adds summary, detail, record and result
 * sheets for each selected flag, reading the form's shared layer and group collections.
 * IsProfileLoaded and Enabled are set during an export to block a second run, and every exit path
 * restores them.
 */
using Dialogs;
using Estimating;
using QuadeLin.Cizim;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;

namespace GarbeRia;

public partial class MainForm : Form
{
    /// <summary>
    /// Export flow: guard against re-entry, validate, ask which sections to include, ask for a
    /// target folder, then write all outputs. Each stage can end the flow quietly when the user
    /// cancels or a check fails. Nothing is written to disk before the folder dialog returns OK
    /// with a non-blank path.
    /// </summary>
    private void OnExportClicked(object sender, EventArgs e)
    {
        ExportState exportState = new ExportState();
        // IsProfileLoaded is set to true while an export runs, so a click that arrives during an
        // export returns here and does nothing.
        if (IsProfileLoaded)
        {
            return;
        }
        if (!ValidateInputs())
        {
            return;
        }
        ExportFlags selection;
        // When the user cancels the option dialog, the method returns false and the export stops.
        // The out value it assigns in that case is never used here.
        if (!ShowSelectionDialog(FileAction.Export, out selection))
        {
            return;
        }
        using (FolderBrowserDialog folderBrowserDialog =
            new FolderBrowserDialog())
        {
            folderBrowserDialog.Description = Lang.Translate(Resources.Messages.aQP());
            folderBrowserDialog.UseDescriptionForTitle = true;
            folderBrowserDialog.ShowNewFolderButton = true;
            if (folderBrowserDialog.ShowDialog(this) != DialogResult.OK
                || string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
            {
                return;
            }

            // The timestamp uses a resource format with the invariant culture, so the folder name
            // does not depend on the user's regional settings. Each export gets its own subfolder
            // under the chosen path, named from a fixed prefix plus this timestamp.
            string timestamp = DateTime.Now.ToString(Resources.Messages.BRY(), CultureInfo.InvariantCulture);
            string exportFolder = Path.Combine(folderBrowserDialog.SelectedPath,
                Resources.Messages.BRy() + timestamp);
            string reportPath = Path.Combine(exportFolder, Resources.Messages.wM());
            string outputPath = Path.Combine(exportFolder, Resources.Messages.wO());
            string imageFolder = Path.Combine(exportFolder, Resources.Messages.BRZ());
            // The current cursor is saved here so the finally block can put it back after the wait
            // cursor, on success, cancel or error alike.
            Cursor cursor = Cursor;
            exportState.Form = new ReportProgressForm();
            using (exportState.Form)
            {
                // wasEnabled records the form's enabled state before it is turned off. Each catch
                // branch and the finally block restore it, so the form never stays disabled after
                // an export.
                bool wasEnabled = Enabled;
                try
                {
                    // Both folders are created before any writer runs, because the report, output
                    // and image writers expect their target directories to exist. If creation
                    // fails, the general catch reports it.
                    Directory.CreateDirectory(exportFolder);
                    Directory.CreateDirectory(imageFolder);
                    Cursor = Cursors.WaitCursor;
                    exportState.Form.Show(this);
                    // The busy flag is set and the form disabled only after the progress form is
                    // shown. From here on, the finally block is what clears them.
                    IsProfileLoaded = true;
                    Enabled = false;
                    // The progress percentages 5, 62, 86, 94 and 100 mark the start of each stage.
                    // The first report also gets exportState.UpdateProgress as a callback, so it
                    // can report finer progress inside its own range.
                    exportState.Form.SetProgress(5, Resources.Messages.aQH());
                    SaveReport(reportPath, selection, exportState.UpdateProgress);
                    // DurdurulduysaAt runs between stages. An OperationCanceledException from it,
                    // or from any stage, goes to the cancel branch below, and the files already
                    // written stay in the export folder.
                    exportState.Form.DurdurulduysaAt();
                    exportState.Form.SetProgress(62, Resources.Messages.akh());
                    // The second output is written through the same BuildReport path with the same
                    // selection, but without a progress callback.
                    SaveReport(outputPath, selection);
                    exportState.Form.DurdurulduysaAt();
                    exportState.Form.SetProgress(86, Resources.Messages.akj());
                    SaveImages(imageFolder, selection);
                    exportState.Form.DurdurulduysaAt();
                    exportState.Form.SetProgress(94, Resources.Messages.BRz());
                    string envelopePath = Path.Combine(exportFolder, Resources.Messages.BrA());
                    int count = 0;
                    // Failure to write the envelope file does not fail the export. The exception
                    // is swallowed and count falls back to 0, so the final message uses the
                    // variant with no count.
                    try
                    {
                        count = KazikZarfDosyasiYaz(envelopePath);
                    }
                    catch
                    {
                        count = 0;
                    }

                    exportState.Form.SetProgress(100, Resources.Messages.aoB());
                    Enabled = wasEnabled;
                    statusLabel.Text = Lang.Translate(Resources.Messages.aQR());
                    // The success message names the export folder. When count is positive it adds
                    // the count between two resource texts, formatted with the invariant culture,
                    // and otherwise it adds a fixed alternative text.
                    MessageDialogs.ShowMessage(this,
                        Lang.Translate(Resources.Messages.aOZ() + exportFolder +
                                       ((count > 0)
                                           ? (Resources.Messages.BrB() + count.ToString(CultureInfo.InvariantCulture) +
                                              Resources.Messages.Brb())
                                           : Resources.Messages.Bra())), Lang.Translate(Resources.Messages.aOV()),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (OperationCanceledException)
                {
                    Enabled = wasEnabled;
                    statusLabel.Text = Lang.Translate(Resources.Messages.BrC());
                    MessageDialogs.ShowMessage(this,
                        Lang.Translate(Resources.Messages.Brc() + exportFolder), Lang.Translate(Resources.Messages.aOV()),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                catch (Exception ex)
                {
                    Enabled = wasEnabled;
                    statusLabel.Text = Lang.Translate(Resources.Messages.aoA());
                    MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.sL() + ex.Message),
                        Lang.Translate(Resources.Messages.aOV()), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Cleanup runs on every path. It clears the re-entry flag, re-enables the
                    // form, closes the progress form if the user has not already closed it, and
                    // restores the saved cursor. The enclosing using block then disposes the
                    // progress form.
                    IsProfileLoaded = false;
                    Enabled = wasEnabled;
                    if (!exportState.Form.IsDisposed)
                    {
                        exportState.Form.Close();
                    }

                    Cursor = cursor;
                }
            }
        }
    }

    /// <summary>
    /// Pre-export checks, in order: there must be data and at least one layer, and then at least
    /// one group. Each failure shows a warning and returns false. If both pass, the result of
    /// ConfirmDiscardChanges decides whether the export goes on.
    /// </summary>
    private bool ValidateInputs()
    {
        if (!HasData || Layers.Count == 0)
        {
            MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.sK()),
                Lang.Translate(Resources.Messages.se()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        // This second check matters because BuildSummary and several report sheets iterate
        // groupsByName, and an export with no groups would produce empty tables.
        if (groupsByName.Count == 0)
        {
            MessageDialogs.ShowMessage(this, Lang.Translate(Resources.Messages.sJ()),
                Lang.Translate(Resources.Messages.se()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        return ConfirmDiscardChanges(Lang.Translate(Resources.Messages.se()));
    }

    /// <summary>
    /// Shows the option dialog with a count summary and returns its Options only on OK. On any
    /// other result the out value is set to all-enabled flags, because the compiler requires it to
    /// be assigned, and the method returns false so the caller stops.
    /// </summary>
    private bool ShowSelectionDialog(FileAction selectionMode, out ExportFlags selection)
    {
        EstimateForm seciliGrupSecimForm =
            new EstimateForm(selectionMode, BuildSummary());
        try
        {
            if (seciliGrupSecimForm.ShowDialog(this) != DialogResult.OK)
            {
                selection = ExportFlags.CreateAllEnabled();
                return false;
            }

            selection = seciliGrupSecimForm.Options;
            return true;
        }
        finally
        {
            // The dialog is disposed in finally, so it is released whether ShowDialog returns
            // normally or throws.
            seciliGrupSecimForm.Dispose();
        }
    }

    /// <summary>
    /// Totals item counts across every group for the option dialog. For example, two groups with 3
    /// and 4 offsets give BaseCost 7, and their depth counts summed over all sample sets go into
    /// WallCost. The sums use long so large totals across many groups cannot overflow int.
    /// </summary>
    private CostItems BuildSummary()
    {
        long offsetCount = 0L;
        long depthCount = 0L;
        long pressureCount = 0L;
        long pointCount = 0L;
        long boreholeCount = 0L;
        long assignmentCount = 0L;
        long layerMapCount = 0L;
        long lookupCount = 0L;
        // Each group adds its own counts: offsets, depths and pressures per sample set, points,
        // boreholes, list records per assignment, series offsets per layer-map entry, and run
        // counts per lookup entry.
        foreach (AnalysisResult5 value in groupsByName.Values)
        {
            offsetCount += value.Location.Offsets.Count;
            depthCount += value.SampleSets.Values.Sum((SoilLayer item) => (long)item.Depths.Count);
            pressureCount += value.SampleSets.Values.Sum((SoilLayer item) => (long)item.Pressures.Count);
            pointCount += value.Points.Count;
            boreholeCount += value.Boreholes.Count;
            assignmentCount += value.Assignments.Values.Sum((List<ListRecord> item) => (long)item.Count);
            layerMapCount += value.LayerMap.Values.Sum((Series item) => (long)item.Offsets.Count);
            lookupCount += value.Lookup.Values.Sum((AnalysisResult6 item) => (long)item.RunCount);
        }

        // The totals go into CostItems fields by position, as assigned below. Floors and Rooms
        // hold the group and layer counts, not sums.
        CostItems obj = new CostItems();
        obj.Floors = groupsByName.Count;
        obj.Rooms = Layers.Count;
        obj.BaseCost = offsetCount;
        obj.WallCost = depthCount;
        obj.RoofCost = pressureCount;
        obj.FloorCost = pointCount;
        obj.FoundationCost = boreholeCount;
        obj.ElectricalCost = assignmentCount;
        obj.PlumbingCost = layerMapCount;
        obj.HeatingCost = lookupCount;
        return obj;
    }

    /// <summary>
    /// Builds the whole workbook in memory. A null selection means every section is included. The
    /// sheets are added in this order: settings, summary and details, records, report sheets,
    /// result sheets, and borehole sheets. Each block after settings is gated by its own flags.
    /// </summary>
    private SpreadsheetExporter BuildReport(ExportFlags selection = null)
    {
        if (selection == null)
        {
            selection = ExportFlags.CreateAllEnabled();
        }

        // ValidateInput must succeed before any sheet is built. On failure, only the first five
        // diagnostics are joined into the exception message, which keeps the error dialog in
        // OnExportClicked short.
        if (!ValidateInput(out List<SoilLayer2> myScans, out List<Segment> myBlowCounts, out List<string> diagnostics))
        {
            throw new InvalidOperationException(Resources.Messages.aSo() +
                                                string.Join(Resources.Messages.BDE(), diagnostics.Take(5)));
        }

        SpreadsheetExporter obj = new SpreadsheetExporter();
        AddSettingsSection(obj, selection);
        // IncludeSummary controls both the summary sheet and the three detail tables, which use
        // the scan and blow-count lists returned by ValidateInput.
        if (selection.IncludeSummary)
        {
            AddSummarySection(obj, myScans);
            AddDetailTables(obj, myScans, myBlowCounts);
        }

        if (selection.IncludeProject)
        {
            AddRecordTables(obj);
        }

        // WriteReport runs once if any of these nine flags is set, and it gets the full selection
        // so it can choose among them itself.
        if (selection.IncludeCoordinates || selection.IncludeNotes || selection.IncludeCharts ||
            selection.IncludeRevisions || selection.IncludeMaterials || selection.IncludeFormulas ||
            selection.IncludeComments || selection.IncludeLinks || selection.IncludeHeaders)
        {
            WriteReport(obj, selection);
        }

        if (selection.IncludeLoads || selection.IncludeFooters)
        {
            WriteResultSheets(obj, selection);
        }

        if (selection.IncludeDetails)
        {
            WriteBoreholeSheets(obj);
        }

        return obj;
    }

    /// <summary>
    /// Builds the workbook with the given flags and saves it to outputPath. A validation failure
    /// throws InvalidOperationException before anything is written.
    /// </summary>
    private void SaveReport(string outputPath, ExportFlags selection = null)
    {
        SpreadsheetExporter obj = BuildReport(selection);
        obj.Save(outputPath);
    }

    /// <summary>
    /// Writes the settings sheet: one row for each of the 14 export flags, in a fixed order. Each
    /// row holds a label, one of two resource texts depending on whether the flag is set, and a
    /// third resource text for that option. This records in the file which sections were chosen.
    /// </summary>
    private void AddSettingsSection(SpreadsheetExporter sheets, ExportFlags selection)
    {
        List<IReadOnlyList<object>> values = new List<IReadOnlyList<object>>
        {
            new object[3]
            {
                Resources.Messages.aIQ(),
                selection.IncludeSummary ? Resources.Messages.qe() : Resources.Messages.YF(),
                Resources.Messages.NT()
            },
            new object[3]
            {
                Resources.Messages.aJD(),
                selection.IncludeProject ? Resources.Messages.qe() : Resources.Messages.YF(),
                Resources.Messages.NT()
            },
            new object[3]
            {
                Resources.Messages.aav(),
                selection.IncludeCoordinates ? Resources.Messages.qe() : Resources.Messages.YF(),
                Resources.Messages.NT()
            },
            new object[3]
            {
                Resources.Messages.aXs(),
                selection.IncludeNotes ? Resources.Messages.qe() : Resources.Messages.YF(),
                Resources.Messages.NT()
            },
            new object[3]
            {
                Resources.Messages.aHU(),
                selection.IncludeLoads ? Resources.Messages.qe() : Resources.Messages.YF(),
                Resources.Messages.NT()
            },
            new object[3]
            {
                Resources.Messages.anI(),
                selection.IncludeDetails ? Resources.Messages.qe() : Resources.Messages.YF(),
                Resources.Messages.NT()
            },
            new object[3]
            {
                Resources.Messages.BrD(),
                selection.IncludeCharts ? Resources.Messages.qe() : Resources.Messages.YF(),
                Resources.Messages.axN()
            },
            new object[3]
            {
                Resources.Messages.Qf(),
                selection.IncludeRevisions ? Resources.Messages.qe() : Resources.Messages.YF(),
                Resources.Messages.Os()
            },
            new object[3]
            {
                Resources.Messages.Qe(),
                selection.IncludeMaterials ? Resources.Messages.qe() : Resources.Messages.YF(),
                Resources.Messages.axN()
            },
            new object[3]
            {
                Resources.Messages.sT(),
                selection.IncludeFormulas ? Resources.Messages.qe() : Resources.Messages.YF(),
                Resources.Messages.axN()
            },
            new object[3]
            {
                Resources.Messages.aEc(),
                selection.IncludeComments ? Resources.Messages.qe() : Resources.Messages.YF(),
                Resources.Messages.axN()
            },
            new object[3]
            {
                Resources.Messages.aEg(),
                selection.IncludeLinks ? Resources.Messages.qe() : Resources.Messages.YF(),
                Resources.Messages.ave()
            },
            new object[3]
            {
                Resources.Messages.NK(),
                selection.IncludeHeaders ? Resources.Messages.qe() : Resources.Messages.YF(),
                Resources.Messages.Os()
            },
            new object[3]
            {
                Resources.Messages.Qc(),
                selection.IncludeFooters ? Resources.Messages.qe() : Resources.Messages.YF(),
                Resources.Messages.Os()
            }
        };
        // The sheet has three columns, and each row array above has exactly three cells to match.
        sheets.AddSheets(Resources.Messages.aYD(), new string[3]
        {
            Resources.Messages.avo(),
            Resources.Messages.Cj(),
            Resources.Messages.alM()
        }, values);
    }

    /// <summary>
    /// Writes the summary sheet of key/value/unit rows. It reads the current state of several
    /// controls, so the values reflect the form at the moment of export.
    /// </summary>
    private void AddSummarySection(SpreadsheetExporter sheets, IReadOnlyList<SoilLayer2> myScans)
    {
        // flag is true if at least one group is locked. It chooses between two texts in the second
        // row.
        bool flag = groupsByName.Values.Any((AnalysisResult5 item) => item.IsLocked);
        // Precondition: Layers must not be empty, because the depth row reads the last layer's
        // bottom depth. ValidateInputs checks this before an export.
        List<IReadOnlyList<object>> values = new List<IReadOnlyList<object>>
        {
            new object[3]
            {
                Resources.Messages.aiP(),
                DateTime.Now,
                Resources.Messages.ai()
            },
            new object[3]
            {
                Resources.Messages.nO(),
                flag ? Resources.Messages.Brd() : Resources.Messages.tM(),
                Resources.Messages.ai()
            },
            new object[3]
            {
                Resources.Messages.NV(),
                myScans.Count,
                Resources.Messages.au()
            },
            new object[3]
            {
                Resources.Messages.yU(),
                Layers.Count,
                Resources.Messages.au()
            },
            new object[3]
            {
                Resources.Messages.aOD(),
                Layers[Layers.Count - 1].GetBottomDepth(),
                Resources.Messages.BRw()
            },
            new object[3]
            {
                Resources.Messages.Rv(),
                groupsByName.Count,
                Resources.Messages.au()
            },
            new object[3]
            {
                Resources.Messages.aqx(),
                AutoDepthCheck.Checked ? Resources.Messages.aRb() : Resources.Messages.aPG(),
                Resources.Messages.ai()
            },
            new object[3]
            {
                Resources.Messages.aqy(),
                AutoDepthCheck.Checked
                    ? null
                    : (object)(double)thresholdInput.Value,
                Resources.Messages.BRw()
            },
            new object[3]
            {
                Resources.Messages.BrE(),
                (double)CurveSmoothingBox.Value,
                Resources.Messages.Bb()
            },
            new object[3]
            {
                Resources.Messages.Bre(),
                ModeEnabledCheck.Checked
                    ? (ModeCombo.SelectedIndex == 1 ? Resources.Messages.of() : Resources.Messages.ob())
                    : Resources.Messages.zW(),
                Resources.Messages.ai()
            },
            new object[3]
            {
                Resources.Messages.BrF(),
                Resources.Messages.Brf(),
                Resources.Messages.ai()
            },
            new object[3]
            {
                Resources.Messages.BrG(),
                (ConfidenceInput != null) ? (double)ConfidenceInput.Value : 0.95,
                Resources.Messages.ai()
            },
            new object[3]
            {
                Resources.Messages.Brg(),
                (PrintDeviceCountInput != null) ? (double)PrintDeviceCountInput.Value : 0.05,
                Resources.Messages.ai()
            },
            new object[3]
            {
                Resources.Messages.BrH(),
                (PrintMediaCountInput != null) ? (double)PrintMediaCountInput.Value : 0.02,
                Resources.Messages.ai()
            },
            new object[3]
            {
                Resources.Messages.aHR(),
                groupsByName.Values.Count((AnalysisResult5 item) => item.IsEnabled),
                Resources.Messages.au()
            },
            new object[3]
            {
                Resources.Messages.anH(),
                (resultsByKey.Count > 0) ? Resources.Messages.aPG() : Resources.Messages.aRb(),
                Resources.Messages.ai()
            },
            new object[3]
            {
                Resources.Messages.aBO(),
                (currentResult != null) ? Resources.Messages.aPG() : Resources.Messages.aRb(),
                Resources.Messages.ai()
            }
        };
        sheets.AddSheets(Resources.Messages.aXe(), new string[3]
        {
            Resources.Messages.aHY(),
            Resources.Messages.rl(),
            Resources.Messages.CF()
        }, values);
    }

    /// <summary>
    /// Writes three detail sheets: one row per scan, one row per blow-count segment, and one row
    /// per layer. Rows are built lazily through Select and the query expression, so the source
    /// collections are read when AddSheets enumerates them.
    /// </summary>
    private void AddDetailTables(SpreadsheetExporter sheets, IReadOnlyList<SoilLayer2> myScans, IReadOnlyList<Segment> myBlowCounts)
    {
        // Only the file name of each scan's source is written, through Path.GetFileName, so the
        // sheet does not include local directory paths.
        sheets.AddSheets(Resources.Messages.NY(), new string[26]
        {
            Resources.Messages.Yg(),
            Resources.Messages.a(),
            Resources.Messages.arh(),
            Resources.Messages.Brh(),
            Resources.Messages.zV(),
            Resources.Messages.aSk(),
            Resources.Messages.BrI(),
            Resources.Messages.Bri(),
            Resources.Messages.aZL(),
            Resources.Messages.BrJ(),
            Resources.Messages.ase(),
            Resources.Messages.Brj(),
            Resources.Messages.BrK(),
            Resources.Messages.Brk(),
            Resources.Messages.BJx(),
            Resources.Messages.Blc(),
            Resources.Messages.aiX(),
            Resources.Messages.BrL(),
            Resources.Messages.Brl(),
            Resources.Messages.BrM(),
            Resources.Messages.avc(),
            Resources.Messages.Beb(),
            Resources.Messages.Brm(),
            Resources.Messages.BrN(),
            Resources.Messages.abX(),
            Resources.Messages.Brn()
        }, myScans.Select((SoilLayer2 myScan) => (IReadOnlyList<object>)new object[15]
        {
            myScan.GetLayerIndex(),
            Path.GetFileName(myScan.GetSource()),
            myScan.GetTopDepth(),
            myScan.GetBottomDepth(),
            myScan.GetThickness(),
            myScan.GetName(),
            myScan.GetLabel(),
            myScan.GetDensity(),
            myScan.GetShearModulus(),
            myScan.GetPoissonRatio(),
            myScan.GetDampingRatio(),
            myScan.GetShearWaveVelocity(),
            myScan.GetCompressionWaveVelocity(),
            myScan.GetElasticModulus(),
            myScan.GetBulkModulus()
        }));
        // Each segment becomes a row of start, end, start value and end value, in list order.
        sheets.AddSheets(Resources.Messages.BrO(), new string[4]
        {
            Resources.Messages.arh(),
            Resources.Messages.Brh(),
            Resources.Messages.aPZ(),
            Resources.Messages.Bro()
        }, myBlowCounts.Select((Segment item) => (IReadOnlyList<object>)new object[4]
        {
            item.Start,
            item.End,
            item.StartValue,
            item.EndValue
        }));
        // Layer rows follow the order of the Layers collection, with no sorting.
        sheets.AddSheets(Resources.Messages.NM(), new string[32]
        {
            Resources.Messages.mC(),
            Resources.Messages.NP(),
            Resources.Messages.arg(),
            Resources.Messages.BrP(),
            Resources.Messages.Brp(),
            Resources.Messages.BKQ(),
            Resources.Messages.BKr(),
            Resources.Messages.BKs(),
            Resources.Messages.aZB(),
            Resources.Messages.BrQ(),
            Resources.Messages.Brq(),
            Resources.Messages.aTs(),
            Resources.Messages.BrR(),
            Resources.Messages.Brr(),
            Resources.Messages.BKk(),
            Resources.Messages.BrS(),
            Resources.Messages.EM(),
            Resources.Messages.Bkb(),
            Resources.Messages.aZJ(),
            Resources.Messages.Brs(),
            Resources.Messages.BrT(),
            Resources.Messages.Bkj(),
            Resources.Messages.aiX(),
            Resources.Messages.alM(),
            Resources.Messages.Brt(),
            Resources.Messages.BrU(),
            Resources.Messages.Bru(),
            Resources.Messages.BrV(),
            Resources.Messages.Brv(),
            Resources.Messages.BrW(),
            Resources.Messages.Brw(),
            Resources.Messages.BrX()
        }, from item in Layers
            select (IReadOnlyList<object>)new object[15]
            {
                item.GetLayerNumber(),
                item.GetTag(),
                item.Label(),
                item.GetTopDepth(),
                item.GetBottomDepth(),
                item.GetMidpoint(),
                item.GetThickness(),
                item.GetSampleCount(),
                item.GetVelocity(),
                item.GetAttenuation(),
                item.GetStiffness(),
                item.GetPermeability(),
                item.GetCohesion(),
                item.GetFrictionAngle(),
                item.GetSettlementRate()
            });
    }

    /// <summary>
    /// Writes three record sheets by flattening nested collections. The first repeats each layer's
    /// number, tag and label on every sample row. The second has one row per result ordered by
    /// LayerIndex, and the third has one row per neighbour of each result in the same order.
    /// </summary>
    private void AddRecordTables(SpreadsheetExporter sheets)
    {
        List<IReadOnlyList<object>> list = new List<IReadOnlyList<object>>();
        // A layer with no samples adds no rows, so the sample sheet can have fewer layers than the
        // detail sheet.
        foreach (SoilLayer3 item in Layers)
        {
            foreach (BoreholeSample value in item.Layers())
                list.Add(new object[7]
                {
                    item.GetLayerNumber(),
                    item.GetTag(),
                    item.Label(),
                    value.GetStartFrequency(),
                    value.GetEndFrequency(),
                    value.GetCenterFrequency(),
                    value.GetFrequencyStep()
                });
        }

        sheets.AddSheets(Resources.Messages.Brx(), new string[7]
        {
            Resources.Messages.mC(),
            Resources.Messages.NP(),
            Resources.Messages.adT(),
            Resources.Messages.BrY(),
            Resources.Messages.Bmk(),
            Resources.Messages.Bry(),
            Resources.Messages.BrZ()
        }, list);
        // Results are sorted by LayerIndex because resultsById is a dictionary whose enumeration
        // order is not specified. LINQ's OrderBy is stable, so results that share an index keep
        // their dictionary order.
        sheets.AddSheets(Resources.Messages.Brz(), new string[21]
        {
            Resources.Messages.mC(),
            Resources.Messages.BkR(),
            Resources.Messages.ed(),
            Resources.Messages.eE(),
            Resources.Messages.ee(),
            Resources.Messages.eF(),
            Resources.Messages.ef(),
            Resources.Messages.ES(),
            Resources.Messages.BSA(),
            Resources.Messages.BSa(),
            Resources.Messages.eG(),
            Resources.Messages.eg(),
            Resources.Messages.eH(),
            Resources.Messages.BSB(),
            Resources.Messages.BSb(),
            Resources.Messages.BSC(),
            Resources.Messages.BSc(),
            Resources.Messages.aZH(),
            Resources.Messages.BSD(),
            Resources.Messages.qu(),
            Resources.Messages.Cp()
        }, from item in resultsById.Values.OrderBy((AnalysisResult4 item) => item.LayerIndex)
            select (IReadOnlyList<object>)new object[14]
            {
                item.LayerIndex,
                item.Thickness,
                item.ShearModulus,
                item.Density,
                item.Depth,
                item.Velocity,
                item.Damping,
                item.PoissonRatio,
                item.Stiffness,
                item.MassFactor,
                item.Porosity,
                item.Saturation,
                item.YieldStrain,
                item.PeakStrain
            });
        List<IReadOnlyList<object>> list2 = new List<IReadOnlyList<object>>();
        // The same LayerIndex ordering is used here as in the sheet above, so the neighbour rows
        // line up with the result rows when read side by side.
        foreach (AnalysisResult4 item2 in from item in resultsById.Values
                 orderby item.LayerIndex
                 select item)
        {
            // Each neighbour gives one row that starts with its parent result's LayerIndex,
            // followed by the neighbour's porosity and its eight coefficients.
            foreach (ColumnSample item3 in item2.Neighbours)
                list2.Add(new object[10]
                {
                    item2.LayerIndex,
                    item3.Porosity,
                    item3.Coefficient1,
                    item3.Coefficient2,
                    item3.Coefficient3,
                    item3.Coefficient4,
                    item3.Coefficient5,
                    item3.Coefficient6,
                    item3.Coefficient7,
                    item3.Coefficient8
                });
        }

        sheets.AddSheets(Resources.Messages.BSd(), new string[10]
        {
            Resources.Messages.mC(),
            Resources.Messages.BrY(),
            Resources.Messages.BSE(),
            Resources.Messages.BSe(),
            Resources.Messages.BSF(),
            Resources.Messages.BSf(),
            Resources.Messages.BSG(),
            Resources.Messages.BSg(),
            Resources.Messages.BSH(),
            Resources.Messages.BSh()
        }, list2);
    }
}
