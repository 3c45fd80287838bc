/*
 * Keeps the material and print controls of the main form in step with the selected layer row of
 * grid del, and lets the user zoom and pan one chart panel with the mouse. Layer rows and input
 * controls are copied both ways through cells 17 to 21. The shared isLoading flag stops each
 * direction from triggering the other. Rendered panel images sit in panelCache and are disposed
 * whenever a panel must redraw. The zoom and pan handlers share CachedBounds,
 * PreviousLayerSnapshot, IsSnapshotDirty and LastClickPoint, and expect mouse down, then moves,
 * then mouse up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dialogs;
using QuadeLin.Ortak;

namespace GarbeRia;

using Messages = GarbeRia.Resources.Messages;

public partial class MainForm : Form
{
	/// <summary>
	/// Sorts the material text into modes by case-insensitive prefix tests, enables controls for
	/// that mode, then builds the hint text. Every path ends by dropping the cached images of three
	/// panels.
	/// </summary>
	private void UpdateControlStates()
	{
		string item = OrtakDil.Geri(MaterialSelector.Text);
		bool isPrimaryMode = item.StartsWith(Messages.BVU(), StringComparison.OrdinalIgnoreCase);
		bool isLayerMode = item.StartsWith(Messages.BVt(), StringComparison.OrdinalIgnoreCase);
		bool isParameterMode = item.StartsWith(Messages.BvK(), StringComparison.OrdinalIgnoreCase);
		PrintFontSizeInput.Enabled = true;
		// The same enable rule for the footer note box appears in LoadRowIntoControls and
		// OnUnitTextChanged, so all three must change together.
		PrintFooterNoteBox.Enabled = isPrimaryMode && !PrintBoldCheck.Checked;
		PrintBoldCheck.Enabled = isPrimaryMode;
		PrintLineInput.Enabled = isPrimaryMode || isParameterMode;
		PrintSpacingInput.Enabled = isPrimaryMode;
		PrintFooterBox.Enabled = isLayerMode;
		if (isPrimaryMode)
		{
			PrintAlignLabel.Text = Lang.Translate(Messages.qr());
		}
		else if (isLayerMode)
		{
			int selectedIndex = LayerSelector.SelectedIndex;
			// SelectedIndex is -1 with no selection, and the index may also run past the grid's
			// rows, so both ends are checked.
			if (selectedIndex >= 0 && selectedIndex < del.Rows.Count)
			{
				DataGridViewRow dataGridViewRow = del.Rows[selectedIndex];
				double topDepth = ParseDouble(dataGridViewRow.Cells[3].Value, 0.0);
				// A missing bottom depth falls back to the top depth, which gives zero thickness,
				// so the loop below adds no band lines.
				double bottomDepth = ParseDouble(dataGridViewRow.Cells[4].Value, topDepth);
				double shearVelocity = ParseDouble(dataGridViewRow.Cells[14].Value, 0.0);
				double secondaryVelocity = ParseDouble(dataGridViewRow.Cells[15].Value, 0.0);
				string siteClass = GetSiteClass(shearVelocity, secondaryVelocity);
				// A shear velocity above 50 picks the JQ note. Otherwise the JR note appears only
				// when cell 5 equals the aVx text, and in any other case there is no note.
				string note = ((!(shearVelocity > 50.0)) ? (string.Equals(Convert.ToString(dataGridViewRow.Cells[5].Value), Messages.aVx(), StringComparison.OrdinalIgnoreCase) ? Messages.JR() : string.Empty) : Messages.JQ());
				// Six depth bands; the last is open-ended so that deep layers still fall in a
				// band.
				double[] depthBounds = new double[7] { 0.0, 10.0, 20.0, 40.0, 80.0, 160.0, double.PositiveInfinity };
				List<string> lines = new List<string>();
				for (int i = 0; i < depthBounds.Length - 1; i++)
				{
					double lower = depthBounds[i];
					double upper = depthBounds[i + 1];
					// The band is clipped to the layer. A layer from 15 to 45 gives 15–20 (sample
					// 17.5), 20–40 (sample 30) and 40–45 (sample 42.5), and every other band is
					// skipped because its overlap is empty or under 1e-9.
					double from = Math.Max(topDepth, lower);
					double to = Math.Min(bottomDepth, upper);
					if (to <= from + 1E-09)
					{
						continue;
					}
					// The midpoint can't be used when the band's upper bound is infinite, so the
					// sample sits 1 below the start. A layer from 150 to 200 samples the open band
					// at 161.
					double sampleDepth = (double.IsPositiveInfinity(upper) ? (from + 1.0) : (0.5 * (from + to)));
					(double, double, double, double) coefficients = GetSoilCoefficients(siteClass, sampleDepth);
					string rangeText = (double.IsPositiveInfinity(upper) ? (from.ToString(Messages.cD(), b()) + Messages.Byo()) : (from.ToString(Messages.cD(), b()) + Messages.BGg() + to.ToString(Messages.cD(), b()) + Messages.BCP()));
					// The coefficients are printed in tuple order 1, 3, 2, 4, not 1 to 4.
					lines.Add($"{rangeText}{Messages.ByP()}{coefficients.Item1.ToString(Messages.es(), b())}{Messages.Byp()}{coefficients.Item3.ToString(Messages.cI(), b())}{Messages.ByQ()}{coefficients.Item2.ToString(Messages.cI(), b())}{Messages.Byq()}{coefficients.Item4.ToString(Messages.cI(), b())}");
				}
				PrintAlignLabel.Text = Lang.Translate(Messages.ByR() + siteClass + Messages.Byr() + string.Join(Messages.BfY(), lines) + note);
			}
			else
			{
				PrintAlignLabel.Text = Lang.Translate(Messages.aJN());
			}
		}
		else
		{
			int selectedIndex2 = LayerSelector.SelectedIndex;
			// With no valid selection the row is null, and the velocity then falls back to 0.
			DataGridViewRow row = ((selectedIndex2 >= 0 && selectedIndex2 < del.Rows.Count) ? del.Rows[selectedIndex2] : null);
			double velocity = ((row == null) ? 0.0 : ParseDouble(row.Cells[14].Value, 0.0));
			// The prefix tests run in this order and the first match wins, so the BWY test is made
			// before the parameter mode.
			if (item.StartsWith(Messages.BWY(), StringComparison.OrdinalIgnoreCase))
			{
				PrintFooterBox.Text = $"{Messages.BFf()}{velocity.ToString(Messages.cf())}";
				PrintAlignLabel.Text = Lang.Translate(Messages.ZW());
			}
			else if (isParameterMode)
			{
				if (row != null)
				{
					FillDefaultCells(row);
				}
				// Cells 29 and 30 default to 2.0 and 0.5 when there is no row or the cell does not
				// parse.
				double firstValue = ((row == null) ? 2.0 : ParseDouble(row.Cells[29].Value, 2.0));
				double secondValue = ((row == null) ? 0.5 : ParseDouble(row.Cells[30].Value, 0.5));
				PrintFooterBox.Text = $"{Messages.BWZ()}{firstValue.ToString(Messages.cD())}";
				PrintAlignLabel.Text = Lang.Translate($"{Messages.ByS()}{firstValue.ToString(Messages.cD())}{Messages.Bys()}{secondValue.ToString(Messages.Cw())}{Messages.ByT()}");
			}
			else if (item.StartsWith(Messages.Bwa(), StringComparison.OrdinalIgnoreCase))
			{
				PrintFooterBox.Text = $"{Messages.BFf()}{velocity.ToString(Messages.cf())}";
				PrintAlignLabel.Text = Lang.Translate(Messages.apC());
			}
			else if (item.StartsWith(Messages.Bwb(), StringComparison.OrdinalIgnoreCase))
			{
				PrintFooterBox.Text = Messages.aCp();
				PrintAlignLabel.Text = Lang.Translate(Messages.aKj());
			}
			else if (item.StartsWith(Messages.BwC(), StringComparison.OrdinalIgnoreCase))
			{
				PrintFooterBox.Text = Messages.aVy();
				PrintAlignLabel.Text = Lang.Translate(Messages.aKl());
			}
			else if (item.StartsWith(Messages.abW(), StringComparison.OrdinalIgnoreCase))
			{
				// Cell 33 holds an encoded profile. On decode failure the error text from
				// TryDecodeProfile is shown in the hint.
				string value = ((row == null) ? string.Empty : (Convert.ToString(row.Cells[33].Value) ?? string.Empty));
				if (TryDecodeProfile(value, out var profile, out var error))
				{
					PrintFooterBox.Text = $"{profile.Items.Count}{Messages.BxP()}";
					PrintAlignLabel.Text = Lang.Translate($"{profile.Code}{Messages.Bx()}{profile.Items.Count}{Messages.Byt()}{((profile.Description == Messages.BRq()) ? Messages.Byu() : Messages.ByU())}{Messages.KA()}");
				}
				else
				{
					PrintFooterBox.Text = Messages.aRP();
					PrintAlignLabel.Text = Lang.Translate(Messages.aCE() + error + Messages.iZ());
				}
			}
			else
			{
				PrintFooterBox.Text = Messages.ah();
				PrintAlignLabel.Text = Lang.Translate(Messages.adv());
			}
		}
		ClearPanelImage(GreenChartPanel);
		ClearPanelImage(PinkChartPanel);
		ClearPanelImage(PrintSummaryPanel);
	}

	/// <summary>
	/// Fills blank or whitespace cells 17 to 21 with default texts, and leaves filled cells as they
	/// are. A null Value converts to an empty string and counts as blank. Rows with fewer than 22
	/// cells are not touched.
	/// </summary>
	private void FillDefaultCells2(DataGridViewRow row)
	{
		if (row.Cells.Count < 22)
		{
			return;
		}
		if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[17].Value)))
		{
			row.Cells[17].Value = Messages.BCn();
		}
		if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[18].Value)))
		{
			row.Cells[18].Value = Messages.ez();
		}
		if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[19].Value)))
		{
			row.Cells[19].Value = Messages.BCO();
		}
		if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[20].Value)))
		{
			row.Cells[20].Value = Messages.BCo();
		}
		if (string.IsNullOrWhiteSpace(Convert.ToString(row.Cells[21].Value)))
		{
			row.Cells[21].Value = Messages.BCn();
		}
	}

	/// <summary>
	/// Copies a layer row into the controls. isLoading is held true so that the change handlers
	/// return early, and the earlier value is restored so that a nested call does not clear an
	/// outer caller's flag.
	/// </summary>
	private void LoadRowIntoControls(DataGridViewRow row)
	{
		FillDefaultCells2(row);
		bool wasLoading = isLoading;
		isLoading = true;
		try
		{
			// The value is clamped twice, first to the fixed 1–20 range and then to the control's
			// own limits, because setting NumericUpDown.Value outside Minimum or Maximum throws.
			decimal value = (decimal)Math.Clamp(ParseDouble(row.Cells[17].Value, 1.0), 1.0, 20.0);
			PrintFontSizeInput.Value = Math.Clamp(value, PrintFontSizeInput.Minimum, PrintFontSizeInput.Maximum);
			// The box is checked unless the trimmed cell text equals eX. A null cell gives null,
			// which is unequal, so the box ends up checked.
			PrintBoldCheck.Checked = Convert.ToString(row.Cells[18].Value)?.Trim() != Messages.eX();
			// While the box is checked, the note box shows the aGG placeholder instead of the
			// number stored in cell 19.
			PrintFooterNoteBox.Text = (PrintBoldCheck.Checked ? Messages.aGG() : ParseDouble(row.Cells[19].Value, 0.5).ToString(Messages.es(), b()));
			decimal value2 = (decimal)Math.Clamp(ParseDouble(row.Cells[20].Value, 10.0), 1.0, 1000.0);
			PrintLineInput.Value = Math.Clamp(value2, PrintLineInput.Minimum, PrintLineInput.Maximum);
			decimal value3 = (decimal)Math.Clamp(ParseDouble(row.Cells[21].Value, 1.0), 0.01, 100.0);
			PrintSpacingInput.Value = Math.Clamp(value3, PrintSpacingInput.Minimum, PrintSpacingInput.Maximum);
		}
		finally
		{
			isLoading = wasLoading;
		}
		// Recomputed after loading because the checkbox state has just changed.
		PrintFooterNoteBox.Enabled = OrtakDil.Geri(MaterialSelector.Text).StartsWith(Messages.BVU(), StringComparison.OrdinalIgnoreCase) && !PrintBoldCheck.Checked;
	}

	/// <summary>
	/// Writes the controls back into the selected layer row, the reverse of LoadRowIntoControls. It
	/// is skipped while loading or with no valid selection. ClearResults and UpdateControlStates
	/// run only after the flag is restored.
	/// </summary>
	private void SaveControlsToRow(object sender, EventArgs e)
	{
		if (isLoading)
		{
			return;
		}
		int selectedIndex = LayerSelector.SelectedIndex;
		if (selectedIndex < 0 || selectedIndex >= del.Rows.Count)
		{
			return;
		}
		DataGridViewRow dataGridViewRow = del.Rows[selectedIndex];
		bool wasLoading = isLoading;
		isLoading = true;
		try
		{
			FillDefaultCells2(dataGridViewRow);
			dataGridViewRow.Cells[17].Value = ((double)PrintFontSizeInput.Value).ToString(Messages.cI(), b());
			dataGridViewRow.Cells[18].Value = ((!PrintBoldCheck.Checked) ? Messages.eX() : Messages.ez());
			// Cell 19 is written only while the box is unchecked, so a stored number survives
			// toggling the box on and off.
			if (!PrintBoldCheck.Checked)
			{
				dataGridViewRow.Cells[19].Value = ParseDouble(PrintFooterNoteBox.Text, 0.5).ToString(Messages.es(), b());
			}
			dataGridViewRow.Cells[20].Value = ((double)PrintLineInput.Value).ToString(Messages.eX(), b());
			dataGridViewRow.Cells[21].Value = ((double)PrintSpacingInput.Value).ToString(Messages.cI(), b());
		}
		finally
		{
			isLoading = wasLoading;
		}
		ClearResults();
		UpdateControlStates();
	}

	/// <summary>
	/// Keeps the note box in step with the checkbox. Checked shows the aGG placeholder. Unchecked
	/// replaces a leftover placeholder with the BCO default, the same default FillDefaultCells2
	/// puts into cell 19.
	/// </summary>
	private void OnUnitTextChanged(object sender, EventArgs e)
	{
		PrintFooterNoteBox.Enabled = OrtakDil.Geri(MaterialSelector.Text).StartsWith(Messages.BVU(), StringComparison.OrdinalIgnoreCase) && !PrintBoldCheck.Checked;
		if (PrintBoldCheck.Checked)
		{
			PrintFooterNoteBox.Text = Messages.aGG();
		}
		else if (OrtakDil.Geri(PrintFooterNoteBox.Text) == Messages.aGG())
		{
			PrintFooterNoteBox.Text = Messages.BCO();
		}
		if (!isLoading)
		{
			SaveControlsToRow(sender, e);
		}
	}

	private void ValidateInput(object sender, EventArgs e)
	{
		// Passes the validation messages on, showing at most 3 in the label and at most 12 in the
		// warning dialog.
		bool isValid = ValidateInput(out _, out _, out var messages);
		DetailLabel.Text = Lang.Translate(isValid ? Messages.aPM() : Messages.TJ() + string.Join(Messages.HN(), messages.Take(3)));
		DetailLabel.ForeColor = (isValid ? Color.DarkGreen : Color.Firebrick);
		if (!isValid)
		{
			MessageDialogs.ShowMessage(this, Lang.Translate(Messages.Hn() + string.Join(Messages.BVs(), messages.Take(12))), Lang.Translate(Messages.ahW()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
	}

	private void RefreshResultsList(object sender, EventArgs e)
	{
		// The set is seeded with the current list items, compared case-insensitively, with null
		// items counted as empty names.
		HashSet<string> names = new HashSet<string>(PrintSectionList.Items.Cast<object>().Select((object item) => item?.ToString() ?? string.Empty), StringComparer.OrdinalIgnoreCase);
		int added = 0;
		foreach (AnalysisResult2 result in records2)
		{
			string name = result.Second.Name;
			// A name not yet listed is added checked and counted. A name already listed is not
			// added again, but its entry in entriesByName is still replaced by a fresh clone
			// prepared the same way.
			if (names.Add(name))
			{
				PrintSectionList.Items.Add(name, isChecked: true);
				SeismicRecord record = CloneSeries(result.Second);
				SyncRecordData(record);
				UpdateRecordSpectra(record);
				entriesByName[name] = record;
				added++;
				continue;
			}
			SeismicRecord existing = CloneSeries(result.Second);
			SyncRecordData(existing);
			UpdateRecordSpectra(existing);
			entriesByName[name] = existing;
		}
		// The label reports only newly added names; zero gives the MS message.
		PrintSectionLabel.Text = Lang.Translate((added <= 0) ? Messages.MS() : ($"{Messages.ByV()}{added}{Messages.Byv()}"));
		SaveProfiles();
		RefreshCurveCombos();
		RefreshStatisticsGrid();
		hng();
	}

	private void CheckAllItems(object sender, EventArgs e)
	{
		for (int i = 0; i < PrintSectionList.Items.Count; i++)
		{
			PrintSectionList.SetItemChecked(i, value: true);
		}
		// BeginInvoke needs a window handle, and it queues the refresh to run after the current
		// event finishes.
		if (IsHandleCreated)
		{
			BeginInvoke(new Action(hng));
		}
	}

	private void RefreshAfterSelection(object sender, EventArgs e)
	{
		RefreshStatisticsGrid();
		InvalidateAllControls();
	}

	private void OnItemCheck(object sender, ItemCheckEventArgs e)
	{
		// ItemCheck fires before the item's checked state changes, so the refresh is deferred
		// until the new state is in place.
		if (IsHandleCreated)
		{
			BeginInvoke(new Action(RefreshAll));
		}
	}

	private void OnRecordsChanged(object sender, EventArgs e)
	{
		UpdateRecordControls();
	}

	private void OnSelectionChanged(object sender, EventArgs e)
	{
		if (!isLoading)
		{
			RefreshResults();
			UpdateRecalculateButton();
			ClearPanelImage(GreenDetailPanel);
			ClearPanelImage(PanelMiddle);
			ClearPanelImage(summaryPanel);
		}
	}

	private void SyncComboSelection(object sender, EventArgs e)
	{
		if (!isLoading && HasData)
		{
			// CurrentRow is null with no current row, which gives -1 and nothing happens. The
			// combo is set only when its index differs, so it raises no extra change event.
			int index = (PrintChartGrid.CurrentRow?.Index ?? (-1));
			if (index >= 0 && index < PrintLayoutCombo.Items.Count && PrintLayoutCombo.SelectedIndex != index)
			{
				PrintLayoutCombo.SelectedIndex = index;
			}
		}
	}

	private void UpdateRecordControls()
	{
		// The custom depth grid and its buttons work only in the PrintSimplexRadio mode. The layer
		// combo and default button need at least one layer, and are checked for null before use.
		bool enabled = PrintSimplexRadio.Checked;
		CustomDepthsGrid.Enabled = enabled;
		PrintBrowseButton.Enabled = enabled;
		PrintTestButton.Enabled = enabled;
		if (PrintSelectCombo != null)
		{
			PrintSelectCombo.Enabled = Layers.Count > 0;
		}
		if (PrintDefaultButton != null)
		{
			PrintDefaultButton.Enabled = Layers.Count > 0;
		}
	}

	/// <summary>
	/// Rebuilds the layer combo from Layers and restores the earlier selection by its text, falling
	/// back to the first item when that text is gone.
	/// </summary>
	private void ReloadLayerCombo()
	{
		if (PrintSelectCombo == null)
		{
			return;
		}
		string selectedItem = PrintSelectCombo.SelectedItem?.ToString();
		PrintSelectCombo.Items.Clear();
		foreach (SoilLayer3 item in Layers)
		{
			PrintSelectCombo.Items.Add($"{Messages.BpW()}{item.GetLayerNumber()}{Messages.ByW()}{item.GetTopDepth().ToString(Messages.cI(), b())}{Messages.BCP()}");
		}
		if (PrintSelectCombo.Items.Count > 0)
		{
			int index = ((selectedItem == null) ? (-1) : PrintSelectCombo.Items.IndexOf(selectedItem));
			PrintSelectCombo.SelectedIndex = ((index >= 0) ? index : 0);
		}
		UpdateRecordControls();
	}

	private void AddRecordRow(object sender, EventArgs e)
	{
		DataGridViewRowCollection rows = CustomDepthsGrid.Rows;
		// A new row starts 1 deeper than the last row. A last row of 4.5 gives 5.5, an unparsable
		// last row gives 1.0, and an empty grid starts at 0.
		double depth = rows.Count switch
		{
			0 => 0.0, 
			_ => ParseDouble(rows[rows.Count - 1].Cells[0].Value, 0.0) + 1.0, 
		};
		CustomDepthsGrid.Rows.Add(depth.ToString(Messages.cI(), b()));
	}

	private void RemoveCurrentRecord(object sender, EventArgs e)
	{
		if (CustomDepthsGrid.CurrentRow != null)
		{
			CustomDepthsGrid.Rows.Remove(CustomDepthsGrid.CurrentRow);
		}
	}

	private void AddSelectedLayer(object sender, EventArgs e)
	{
		// Without data or a valid layer selection, only an information message is shown.
		if (!HasData || PrintSelectCombo.SelectedIndex < 0 || PrintSelectCombo.SelectedIndex >= Layers.Count)
		{
			MessageDialogs.ShowMessage(this, Lang.Translate(Messages.awd()), Lang.Translate(Messages.avp()), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			return;
		}
		RecordSelection selection = new RecordSelection();
		selection.Item = Layers[PrintSelectCombo.SelectedIndex];
		double depth = selection.Item.GetTopDepth();
		string text = depth.ToString(Messages.cI(), b());
		// RowMatches decides whether the layer's depth is already listed. A match adds no row but
		// still switches mode, and the caption then uses the Byx ending instead of ByX.
		bool exists = CustomDepthsGrid.Rows.Cast<DataGridViewRow>().Any(selection.RowMatches);
		if (!exists)
		{
			CustomDepthsGrid.Rows.Add(text);
		}
		// Switching to the simplex mode makes sure the grid that just received the row is enabled.
		PrintSimplexRadio.Checked = true;
		UpdateRecordControls();
		PrintFooterCaptionLabel.Text = Lang.Translate(exists ? ($"{Messages.BpW()}{selection.Item.GetLayerNumber()}{Messages.Byw()}{text}{Messages.Byx()}") : ($"{Messages.BpW()}{selection.Item.GetLayerNumber()}{Messages.Byw()}{text}{Messages.ByX()}"));
	}

	/// <summary>
	/// Rebuilds the curve combo from the checked list items and restores its selection by text.
	/// When the chosen item is a key of groupsByName, ao is called and the rest is skipped.
	/// </summary>
	private void RefreshCurveCombos()
	{
		string selectedItem = PrintSheetColorCombo.SelectedItem?.ToString();
		string selectedItem2 = PrintSheetFontCombo.SelectedItem?.ToString();
		PrintSheetColorCombo.Items.Clear();
		foreach (object checkedItem in PrintSectionList.CheckedItems)
		{
			PrintSheetColorCombo.Items.Add(checkedItem.ToString() ?? string.Empty);
		}
		if (PrintSheetColorCombo.Items.Count > 0)
		{
			int index = ((selectedItem == null) ? (-1) : PrintSheetColorCombo.Items.IndexOf(selectedItem));
			PrintSheetColorCombo.SelectedIndex = ((index >= 0) ? index : 0);
		}
		string item = PrintSheetColorCombo.SelectedItem?.ToString();
		if (item != null && groupsByName.ContainsKey(item))
		{
			ao();
			return;
		}
		PrintSheetFontCombo.Items.Clear();
		PrintSheetFontCombo.Items.Add(Messages.aRT());
		// The second option exists only while IncludeSurfaceCheck is checked, so a saved selection
		// of it falls back to index 0 once it is unchecked.
		if (IncludeSurfaceCheck.Checked)
		{
			PrintSheetFontCombo.Items.Add(Messages.BRO());
		}
		if (PrintSheetFontCombo.Items.Count > 0)
		{
			int index2 = ((selectedItem2 == null) ? (-1) : PrintSheetFontCombo.Items.IndexOf(selectedItem2));
			PrintSheetFontCombo.SelectedIndex = ((index2 >= 0) ? index2 : 0);
		}
		hmx();
		RefreshSoundingList();
	}

	private void InvalidateAllControls()
	{
		Control[] controls = new Control[]
		{
			ChartPanel2, GreenChartPanel, PinkChartPanel, PrintSummaryPanel, PrintZone01Panel, PrintZone02Panel, PrintZone03Panel, PrintZone04Panel, AlternatePointsPanel, PrintZone06Panel,
			FallbackPointsPanel, DepthProfilePanel, DensityPanel, LayerBarPanel, DualStripPanel, BandPanel, PrintZone13Panel, FieldRangePanel, PrintZone15Panel, GreenDetailPanel,
			PanelMiddle, summaryPanel, PrintRegion2Panel, PrintRegion3Panel, PrintRegion4Panel, PrintRegion5Panel, PrintRegion6Panel, PrintRegion7Panel, PrintSheetSlot1Panel, PrintSheetSlot2Panel,
			PrintSheetSlot3Panel, PrintSheetSlot4Panel, GridlessPanel, PrintSheetSlot6Panel, PrintSheetSlot7Panel, ChartPanel1, ChartPanel22, ChartPanel3, ChartPanel4, ChartPanel5,
			ChartPanel6, ChartPanel7, ChartPanel8, PrintSheetZone01Panel, PrintSheetZone02Panel, PrintSheetZone03Panel, PrintSheetZone04Panel, PrintSheetZone05Panel, PrintSheetZone06Panel, PrintSheetZone07Panel,
			PrintSheetZone08Panel, PrintSheetZone09Panel, PrintSheetZone10Panel, PrintSheetZone11Panel, PrintSheetZone12Panel
		};
		// Cached images are disposed first, so every panel repaints from scratch instead of
		// drawing a stale snapshot.
		DisposeCachedImages();
		foreach (Control control in controls)
		{
			control.Invalidate();
		}
	}

	/// <summary>
	/// Drops and disposes one panel's cached image. The panel is invalidated even when nothing was
	/// cached.
	/// </summary>
	private void ClearPanelImage(Panel panel)
	{
		if (panelCache.Remove(panel, out var value))
		{
			value.Snapshot.Dispose();
		}
		panel.Invalidate();
	}

	private void DisposeCachedImages()
	{
		foreach (CachedImage value in panelCache.Values)
		{
			value.Snapshot.Dispose();
		}
		// The cache is cleared after the loop, because removing entries while enumerating a
		// dictionary throws.
		panelCache.Clear();
	}

	/// <summary>
	/// Each plot option invalidates only the panels it affects. Other senders, and changes made
	/// while loading, do nothing.
	/// </summary>
	private void OnPlotOptionChanged(object sender, EventArgs e)
	{
		if (isLoading)
		{
			return;
		}
		if (sender == PrintSheetAlignCombo)
		{
			ClearPanelImage(GridlessPanel);
		}
		else if (sender == PrintSheetUnitCombo || sender == PrintSheetStyleCombo)
		{
			ClearPanelImage(PrintSheetSlot6Panel);
			ClearPanelImage(PrintSheetSlot7Panel);
		}
	}

	/// <summary>
	/// WinForms sends mouse wheel input to the focused control, so a panel takes focus to receive
	/// wheel zooming.
	/// </summary>
	private void FocusSenderPanel(object sender, EventArgs e)
	{
		if (sender is Panel panel)
		{
			panel.Focus();
		}
	}

	/// <summary>
	/// Zooms the one chart panel around the cursor. In ViewBounds, Width and Height hold min and
	/// max X, and Depth and Offset hold min and max Y.
	/// </summary>
	private void OnPanelMouseWheel(object sender, MouseEventArgs e)
	{
		if (!(sender is Panel panel) || panel != PrintSheetZone01Panel)
		{
			return;
		}
		double minX;
		double maxX;
		double minY;
		double maxY;
		if (!GetDataBounds(out minX, out maxX, out minY, out maxY))
		{
			return;
		}
		// With no zoom or pan in effect, the view starts from the full data bounds.
		ViewBounds bounds = CachedBounds;
		if (bounds == null)
		{
			bounds = new ViewBounds();
			bounds.Width = minX;
			bounds.Height = maxX;
			bounds.Depth = minY;
			bounds.Offset = maxY;
		}
		RectangleF plot = GetPlotBounds(panel);
		if (!(plot.Width <= 1f) && !(plot.Height <= 1f))
		{
			// The cursor position becomes a 0–1 fraction of the plot. Y is inverted because screen
			// Y grows downward, so the plot's top maps to max Y.
			double fractionX = Math.Clamp((double)((e.X - plot.Left) / plot.Width), 0.0, 1.0);
			double fractionY = Math.Clamp((double)((e.Y - plot.Top) / plot.Height), 0.0, 1.0);
			double centerX = bounds.Width + fractionX * (bounds.Height - bounds.Width);
			double centerY = bounds.Offset - fractionY * (bounds.Offset - bounds.Depth);
			// Wheel up shrinks the range to 0.8 and wheel down grows it by 1.25, and since 0.8 ×
			// 1.25 = 1, steps undo each other. For X from 0 to 100 with the cursor at 0.5, zooming
			// in gives 10–90 and zooming out again gives 0–100.
			double factor = ((e.Delta > 0) ? 0.8 : 1.25);
			double newMinX = centerX - (centerX - bounds.Width) * factor;
			double newMaxX = centerX + (bounds.Height - centerX) * factor;
			double newMinY = centerY - (centerY - bounds.Depth) * factor;
			double newMaxY = centerY + (bounds.Offset - centerY) * factor;
			// Zooming in stops once a span would fall below 1e-5 of the full data range, with a
			// floor of 1e-10 for X and 1e-8 for Y.
			double minSpanX = Math.Max(1E-10, (maxX - minX) * 1E-05);
			double minSpanY = Math.Max(1E-08, (maxY - minY) * 1E-05);
			if (!(newMaxX - newMinX < minSpanX) && !(newMaxY - newMinY < minSpanY))
			{
				ViewBounds zoomed = new ViewBounds();
				zoomed.Width = newMinX;
				zoomed.Height = newMaxX;
				zoomed.Depth = newMinY;
				zoomed.Offset = newMaxY;
				CachedBounds = zoomed;
				ClearPanelImage(panel);
			}
		}
	}

	/// <summary>
	/// Starts a left-button drag. The current view is copied into a snapshot so that moves are
	/// measured from the press point, not added up step by step.
	/// </summary>
	private void OnPanelMouseDown(object sender, MouseEventArgs e)
	{
		if (!(sender is Panel panel) || panel != PrintSheetZone01Panel || e.Button != MouseButtons.Left)
		{
			return;
		}
		double minX;
		double maxX;
		double minY;
		double maxY;
		if (!GetDataBounds(out minX, out maxX, out minY, out maxY))
		{
			return;
		}
		ViewBounds bounds = CachedBounds;
		if (bounds == null)
		{
			bounds = new ViewBounds();
			bounds.Width = minX;
			bounds.Height = maxX;
			bounds.Depth = minY;
			bounds.Offset = maxY;
		}
		IsSnapshotDirty = true;
		LastClickPoint = e.Location;
		ViewBounds snapshot = new ViewBounds();
		snapshot.Width = bounds.Width;
		snapshot.Height = bounds.Height;
		snapshot.Depth = bounds.Depth;
		snapshot.Offset = bounds.Offset;
		PreviousLayerSnapshot = snapshot;
		panel.Cursor = Cursors.Hand;
		// Capturing the mouse keeps move and up events coming while the cursor is outside the
		// panel.
		panel.Capture = true;
	}

	private void OnPanelMouseMove(object sender, MouseEventArgs e)
	{
		if (IsSnapshotDirty && PreviousLayerSnapshot != null && sender is Panel panel && panel == PrintSheetZone01Panel)
		{
			RectangleF plot = GetPlotBounds(panel);
			if (!(plot.Width <= 1f) && !(plot.Height <= 1f))
			{
				// The pixel delta becomes data units over the snapshot's span. With a 400 px plot
				// spanning 0–100, dragging 40 px right shifts by 10, and the view becomes -10–90
				// so the content follows the cursor.
				double shiftX = (e.X - LastClickPoint.X) / plot.Width * (PreviousLayerSnapshot.Height - PreviousLayerSnapshot.Width);
				double shiftY = (e.Y - LastClickPoint.Y) / plot.Height * (PreviousLayerSnapshot.Offset - PreviousLayerSnapshot.Depth);
				ViewBounds moved = new ViewBounds();
				moved.Width = PreviousLayerSnapshot.Width - shiftX;
				moved.Height = PreviousLayerSnapshot.Height - shiftX;
				// Dragging down raises both Y bounds, because screen Y is inverted against data Y.
				moved.Depth = PreviousLayerSnapshot.Depth + shiftY;
				moved.Offset = PreviousLayerSnapshot.Offset + shiftY;
				CachedBounds = moved;
				ClearPanelImage(panel);
			}
		}
	}

	/// <summary>
	/// Ends the drag and releases the capture. The zoomed view stays in CachedBounds.
	/// </summary>
	private void OnPanelMouseUp(object sender, MouseEventArgs e)
	{
		if (sender is Panel panel && panel == PrintSheetZone01Panel)
		{
			IsSnapshotDirty = false;
			PreviousLayerSnapshot = null;
			panel.Cursor = Cursors.Default;
			panel.Capture = false;
		}
	}

	/// <summary>
	/// Leaving the panel clears CachedBounds, so the next draw shows the full data bounds again.
	/// </summary>
	private void OnPanelMouseLeave(object sender, MouseEventArgs e)
	{
		if (sender is Panel panel && panel == PrintSheetZone01Panel)
		{
			CachedBounds = null;
			ClearPanelImage(panel);
		}
	}

	/// <summary>
	/// Gives the plot area inside a panel: 52 px at left, a top margin from panelFontSizes or 34,
	/// 20 px at right and 36 px below, each side at least 20 px. A 500×300 panel with the default
	/// top gives 52, 34, 428, 230.
	/// </summary>
	private RectangleF GetPlotBounds(Panel panel)
	{
		Rectangle clientRectangle = panel.ClientRectangle;
		float value;
		float top = (panelFontSizes.TryGetValue(panel, out value) ? value : 34f);
		return new RectangleF(52f, top, Math.Max(20, clientRectangle.Width - 72), Math.Max(20f, clientRectangle.Height - 36 - top));
	}
}
