/*
 * Reads the anchor, shaft-level and gabion grids back into the active wall `_wall`, and wires
 * every input control of the workspace to it. Each edit path follows the same order: rebuild the
 * model list from grid cells, store it on the wall, call `Dirty()`, then `RefreshAll`. The
 * `_loading` flag is shared state: loaders raise it while they write cells, and commit methods and
 * change handlers return early while it is set. Before another wall is selected, unfinished cell
 * edits are pushed into the current wall. On a template change, the geometry of the old template
 * group is parked per wall and restored when that group returns.
 */
using System.Globalization;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public sealed partial class RetainingWorkspaceControl : UserControl
{
	/// <summary>
	/// Builds the anchor list from two grids paired by row index: `_ankrajRows` supplies the
	/// geometry columns and `_ankrajAlt` supplies prestress, strands, diameter and bond values.
	/// `No` restarts at 1 and skips the new-row placeholder, so the numbering is always 1, 2, 3…
	/// whatever rows were deleted.
	/// </summary>
	private void CommitAnkrajRows()
	{
		// This early return is what keeps the programmatic cell writes further down from
		// re-entering the commit.
		if (_loading || _wall == null)
		{
			return;
		}
		List<RetainingAnkrajSirasi> ankrajlar = new List<RetainingAnkrajSirasi>();
		// A cell of the lower grid as text; a missing row or column reads as null.
		static string? AltHucreMetni(int sutun, DataGridViewRow? satir)
			=> satir == null || sutun < 0 || sutun >= satir.Cells.Count ? null : Convert.ToString(satir.Cells[sutun].Value);
		int no = 1;
		for (int r = 0; r < _ankrajRows.Rows.Count; r++)
		{
			DataGridViewRow row = _ankrajRows.Rows[r];
			if (row.IsNewRow)
			{
				continue;
			}
			// When the lower grid has fewer rows, `alt` is null, and every lower-grid field takes
			// its fallback: 0 prestress, 0 strands, an empty diameter and 0 bond resistance.
			DataGridViewRow? alt = ((r < _ankrajAlt.Rows.Count) ? _ankrajAlt.Rows[r] : null);
			// `row.Tag` holds the model built by the previous commit. Only its steel area and
			// steel yield values carry over, because no cell supplies them.
			RetainingAnkrajSirasi? mevcut = row.Tag as RetainingAnkrajSirasi;
			// Ranges kept here: an inclination typed as 75 becomes 60 and −5 becomes 0; spacing is
			// at least 0.1 m; prestress and bond resistance are never negative. A strand count of
			// "2.6" rounds to 3. The drill diameter always comes from the module settings, never
			// from the grid.
			RetainingAnkrajSirasi ankraj = new RetainingAnkrajSirasi
			{
				No = no++,
				DerinlikM = Pos(Parse(Convert.ToString(row.Cells[1].Value), 1.5)),
				SerbestBoyM = Pos(Parse(Convert.ToString(row.Cells[2].Value), 8.0)),
				KokBoyuM = Pos(Parse(Convert.ToString(row.Cells[3].Value), 8.0)),
				EgimDerece = Math.Clamp(Parse(Convert.ToString(row.Cells[4].Value), 20.0), 0.0, 60.0),
				YatayAralikM = Math.Max(0.1, Parse(Convert.ToString(row.Cells[5].Value), 2.5)),
				OngermeTon = Math.Max(0.0, Parse(AltHucreMetni(1, alt), 0.0)),
				HalatAdedi = (int)Math.Round(Math.Max(0.0, Parse(AltHucreMetni(2, alt), 0.0))),
				HalatCapi = (AltHucreMetni(3, alt) ?? string.Empty).Trim(),
				CelikAlaniCm2 = mevcut?.CelikAlaniCm2 ?? 0.0,
				CelikFykTonCm2 = mevcut?.CelikFykTonCm2 ?? 0.0,
				DelgiCapiM = _data.Settings.EtkinAnkrajDelgiCapiM,
				SiyrilmaDirenciKpa = Math.Max(0.0, Parse(AltHucreMetni(5, alt), 0.0))
			};
			// Whatever `CelikAlaniCm2` holds after this call is the value stored in the Tag and
			// shown in column 4 of the lower grid.
			ankraj.HalattanCelikAlaniYaz();
			row.Tag = ankraj;
			if (alt != null)
			{
				// Formatted with the current UI culture at two decimals. It is compared as text
				// with the cell, so an unchanged value causes no write.
				string celikAlaniYazisi = ankraj.CelikAlaniCm2.ToString("0.00", CultureInfo.CurrentCulture);
				// Hücre yalnız değer gerçekten farklıysa yazılır.
				_loading = true;
				if (!object.Equals(Convert.ToString(alt.Cells[4].Value), celikAlaniYazisi))
				{
					alt.Cells[4].Value = celikAlaniYazisi;
				}
				SiyrilmaHucresiniIsaretle(alt, ankraj.SiyrilmaDirenciKpa);
				_loading = false;
			}
			ankrajlar.Add(ankraj);
		}
		// The model's list is replaced as a whole, so rows removed from the grid simply drop out
		// of the wall.
		_wall.Ankrajlar = ankrajlar;
		Dirty();
		RefreshAll(true);
	}

	/// <summary>
	/// Columns are added only on the first call, so calling it again neither duplicates them nor
	/// adds a second key handler.
	/// </summary>
	private void ConfigureKuyuGrid()
	{
		if (_kuyuRows.Columns.Count == 0)
		{
			_kuyuRows.Columns.Add("no", "Seviye (1 = en alt)");
			_kuyuRows.Columns.Add("b", "Genişlik B (m)");
			_kuyuRows.Columns.Add("h", "Yükseklik H (m)");
			_kuyuRows.Columns[0].ReadOnly = true;
			_kuyuRows.Columns[0].FillWeight = 40f;
			PreventNegativeGridEntry(_kuyuRows, 1, 2);
		}
	}

	/// <summary>
	/// Yeni kademe bir önceki kademeden 5 cm daha dar (en az 0.15 m) ve aynı
	/// yükseklikte eklenir.
	/// </summary>
	private void AddKuyuRow()
	{
		if (_wall != null)
		{
			// At most five levels. A sixth request only shows the message box, and the model stays
			// unchanged.
			if (_wall.KuyuSeviyeleri.Count >= 5)
			{
				Mesaj.Show($"Kuyu temelde en çok {5} kademe hesaplanır.\n\n" + "Daha fazlası, el ile açılan bir kuyuda örülebilecek yüksekliği aşar; o eleman artık kuyu temel değildir.", "Kademe sınırı", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			KuyuTemelSeviyesi? son = _wall.KuyuSeviyeleri.LastOrDefault();
			// `No` is computed before `Add`, so the first level gets 1. Worked examples: a first
			// level is 0.4 m wide and 2.0 m high; after a 0.40 m level the new one is 0.35 m;
			// after a 0.18 m level, 0.13 is raised to 0.15.
			_wall.KuyuSeviyeleri.Add(new KuyuTemelSeviyesi
			{
				No = _wall.KuyuSeviyeleri.Count + 1,
				GenislikM = ((son == null) ? 0.4 : Math.Max(0.15, son.GenislikM - 0.05)),
				YukseklikM = (son?.YukseklikM ?? 2.0)
			});
			Dirty();
			LoadKuyuRows();
			RefreshAll(true);
		}
	}

	private void DeleteKuyuRow()
	{
		if (_wall != null && _wall.KuyuSeviyeleri.Count != 0)
		{
			// Deletes the level under the grid's current row, or the last level when no row is
			// current. The range check rejects an index such as the new-row placeholder, which
			// lies past the model list.
			int hedef = _kuyuRows.CurrentRow?.Index ?? (_wall.KuyuSeviyeleri.Count - 1);
			if (hedef >= 0 && hedef < _wall.KuyuSeviyeleri.Count)
			{
				_wall.KuyuSeviyeleri.RemoveAt(hedef);
				Dirty();
				LoadKuyuRows();
				RefreshAll(true);
			}
		}
	}

	private void LoadKuyuRows()
	{
		if (_wall != null)
		{
			// The guard is raised before `Rows.Clear`, because clearing fires `RowsRemoved`, which
			// `Wire` connects to `OnKuyuRowsChanged`.
			_loading = true;
			// Grid tamamen yeniden doldurulur; seçili hücre sütun+satır olarak
			// KORUNUR ki kullanıcı akışı kesilmesin.
			int satir = _kuyuRows.CurrentCell?.RowIndex ?? (-1);
			int sutun = _kuyuRows.CurrentCell?.ColumnIndex ?? (-1);
			_kuyuRows.Rows.Clear();
			for (int i = 0; i < _wall.KuyuSeviyeleri.Count; i++)
			{
				KuyuTemelSeviyesi l = _wall.KuyuSeviyeleri[i];
				// The first column shows the position `i + 1`, not the model's `No`, so the
				// display is always numbered from the bottom, starting at 1.
				_kuyuRows.Rows.Add(i + 1, F(l.GenislikM), F(l.YukseklikM));
			}
			// The old cell is restored only if it still exists. After deleting the last of three
			// levels while row 2 was current, no cell is re-selected.
			if (satir >= 0 && sutun >= 0 && satir < _kuyuRows.Rows.Count && sutun < _kuyuRows.Columns.Count)
			{
				_kuyuRows.CurrentCell = _kuyuRows[sutun, satir];
			}
			_chkKuyuPasifTavan.Checked = _wall.KuyuPasifTavan;
			_loading = false;
		}
	}

	/// <summary>
	/// Hatıl aralığını, kesitini ve oluşan derinlik dizisini grid altındaki
	/// notta yazar.
	/// </summary>
	private void HatilSeviyeleriniYaz()
	{
		if (_wall == null || _hatilSeviyeNotu == null)
		{
			return;
		}
		// Levels are produced only for stone walls with the tie beam switched on. Every other case
		// shows the grey "off" note.
		if (_wall.WallType != RetainingWallType.Stone || !_wall.HatilVar)
		{
			_hatilSeviyeNotu.Text = "Hatıl kapalı — seviye üretilmez.";
			_hatilSeviyeNotu.ForeColor = Color.DimGray;
		}
		else
		{
			List<HatilSeviyesi> seviyeler = RetainingHatil.Seviyeler(_wall);
			if (seviyeler.Count == 0)
			{
				_hatilSeviyeNotu.Text = "Seviye üretilemedi: duvar yüksekliği hatıl kesitinden küçük.";
				_hatilSeviyeNotu.ForeColor = Color.FromArgb(160, 40, 30);
			}
			else
			{
				// Depths are formatted with the invariant culture, so they always use a decimal
				// point whatever the UI culture is.
				string zler = string.Join(" · ", seviyeler.Select((HatilSeviyesi x) => FormattableString.Invariant($"z={x.DerinlikM:0.00}")));
				// Concrete volume is level count × section height × base width. For example, 3
				// levels × 0.30 m × 0.80 m gives 0.720 m³/m, which the note labels an upper bound.
				double toplam = seviyeler.Count * _wall.HatilYukseklikM;
				double genislik = RetainingGeometry.BaseWidthFromPolygon(_wall);
				string ozet = FormattableString.Invariant($"{seviyeler.Count} seviye (duvar üstünden derinlik): {zler}");
				string birim = FormattableString.Invariant($"Aralık {_wall.HatilAralikM:0.00} m · kesit {_wall.HatilYukseklikM:0.00} m · toplam beton {toplam * genislik:0.000} m³/m (üst sınır)");
				_hatilSeviyeNotu.Text = ozet + "\r\n" + birim + "\r\nEn ÜST seviye HER ZAMAN vardır; en altta hatıl yerine beton temel plağı bulunur; ara seviyeler tepeden aşağı aralıkla dizilir.";
				_hatilSeviyeNotu.ForeColor = Color.FromArgb(31, 55, 79);
			}
		}
	}

	/// <summary>
	/// Commits the shaft levels. Each cell falls back to 0.4 m width or 2.0 m height, and the list
	/// is renumbered from 1. `RetainingKuyuTemel.Duzenle` returns the list the wall keeps, together
	/// with warnings, which are shown together in one box.
	/// </summary>
	private void CommitKuyuRows()
	{
		if (_loading || _wall == null)
		{
			return;
		}
		List<KuyuTemelSeviyesi> liste = new List<KuyuTemelSeviyesi>();
		int no = 1;
		foreach (DataGridViewRow satir in _kuyuRows.Rows)
		{
			if (!satir.IsNewRow)
			{
				liste.Add(new KuyuTemelSeviyesi
				{
					No = no++,
					GenislikM = Parse(Convert.ToString(satir.Cells[1].Value), 0.4),
					YukseklikM = Parse(Convert.ToString(satir.Cells[2].Value), 2.0)
				});
			}
		}
		List<KuyuTemelSeviyesi> duzenli = RetainingKuyuTemel.Duzenle(liste, out List<string> uyarilar);
		_wall.KuyuSeviyeleri = duzenli;
		if (uyarilar.Count > 0)
		{
			Mesaj.Show(string.Join("\n\n", uyarilar), "Kuyu temel — kademe girdisi", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		_wall.KuyuPasifTavan = _chkKuyuPasifTavan.Checked;
		// Every commit of the levels rebuilds the geometry with the shaft template, whatever
		// template was active before.
		RetainingGeometry.ApplyTemplate(_wall, RetainingTemplate.KuyuTemel);
		Dirty();
		// Düzeltilen kademeler grid'e de yazılmalı; aksi halde kullanıcı
		// eski değeri görür.
		LoadKuyuRows();
		RefreshAll(true);
	}

	private void ConfigureGabionGrid()
	{
		if (_gabionRows.Columns.Count == 0)
		{
			_gabionRows.Columns.Add("row", "Sıra");
			_gabionRows.Columns.Add("count", "Kutu sayısı");
			_gabionRows.Columns.Add("width", "Kutu eni (m)");
			_gabionRows.Columns.Add("height", "Kutu boyu (m)");
			_gabionRows.Columns.Add("length", "Kutu uzunluğu (m)");
			// Cells in this combo column must equal one of the three `GabionAlignText` strings. A
			// value that doesn't match raises `DataError`, which `Wire` suppresses for this grid.
			_gabionRows.Columns.Add(new DataGridViewComboBoxColumn
			{
				Name = "align",
				HeaderText = "Yerleşim",
				DataSource = new string[3]
				{
					GabionAlignText(RetainingGabionAlignment.Right),
					GabionAlignText(RetainingGabionAlignment.Center),
					GabionAlignText(RetainingGabionAlignment.Left)
				}
			});
			_gabionRows.Columns[0].ReadOnly = true;
			_gabionRows.Columns[0].FillWeight = 45f;
			_gabionRows.Columns[1].FillWeight = 65f;
			_gabionRows.Columns[2].FillWeight = 70f;
			_gabionRows.Columns[3].FillWeight = 70f;
			_gabionRows.Columns[4].FillWeight = 80f;
			_gabionRows.Columns[5].FillWeight = 105f;
			PreventNegativeGridEntry(_gabionRows, 1, 2, 3, 4);
		}
	}

	// Verilen sayısal kolonlarda düzenleme sırasında negatif işaret
	// KeyPress ile engellenir.
	private static void PreventNegativeGridEntry(DataGridView grid, params int[] numericColumns)
	{
		// The column indexes are copied into a set that the handler below captures. Each call adds
		// one more `EditingControlShowing` handler to the grid.
		HashSet<int> columns = numericColumns.ToHashSet();
		grid.EditingControlShowing += delegate(object? _, DataGridViewEditingControlShowingEventArgs e)
		{
			if (e.Control is TextBox textBox)
			{
				// Düzenleme denetimi hücreler arasında yeniden kullanılır;
				// işleyici birikmesin diye önce çıkarılır.
				textBox.KeyPress -= BlockNegativeKeyPress;
				if (grid.CurrentCell != null && columns.Contains(grid.CurrentCell.ColumnIndex))
				{
					textBox.KeyPress += BlockNegativeKeyPress;
				}
			}
		};
	}

	/// <summary>
	/// Only the minus key is swallowed; every other character, including the decimal separator,
	/// passes through.
	/// </summary>
	private static void BlockNegativeKeyPress(object? sender, KeyPressEventArgs e)
	{
		if (e.KeyChar == '-')
		{
			e.Handled = true;
		}
	}

	/// <summary>
	/// Connects every control event to the model. Each call subscribes all handlers again, so it is
	/// meant to run once.
	/// </summary>
	private void Wire()
	{
		// One `InputHandlers` instance serves all the delegated events below.
		var h = new InputHandlers(this);
		// Cephe şeridi: seçim, yeni, kopya, silme ve ad değiştirme o duvar etkin yapılarak yürür.
		_cephe.Secildi += delegate(Guid id)
		{
			// Open edits are flushed first so they commit into the wall they were typed for, not
			// into the one being selected.
			BekleyenTabloDuzenlemeleriniIsle();
			SecVeYap(id, () => RefreshAll(false));
		};
		_cephe.YeniIstendi += AddAlternative;
		_cephe.KopyalaIstendi += delegate(Guid id) { SecVeYap(id, CopyAlternative); };
		_cephe.SilIstendi += delegate(Guid id) { SecVeYap(id, DeleteAlternative); };
		_cephe.AdDegistirIstendi += AdDegistir;
		_cmbKotRef.SelectedIndexChanged += delegate
		{
			if (_loading || _wall == null) return;
			// With no selection the index is −1, and `Math.Max` turns it into 0.
			_wall.KotReferansi = (RetainingKotReferansi)Math.Max(0, _cmbKotRef.SelectedIndex);
			Dirty();
			RefreshAll(true);
		};
		_cmbType.SelectedIndexChanged += delegate
		{
			if (_loading || _wall == null) return;
			// Changing type resets the template to the type's default.
			RetainingWallType yeni = TipCoz(_cmbType.SelectedIndex);
			// Choosing the current type again does nothing, so the geometry isn't reset. On a real
			// change, gabion defaults are applied first. Parked geometry is then swapped, and only
			// after that is the template applied, so it builds on the restored shape.
			if (yeni == _wall.WallType) return;
			_wall.WallType = yeni;
			if (yeni == RetainingWallType.Gabion) GabionVarsayilaniUygula(_wall);
			RetainingTemplate sablon = VarsayilanSablon(yeni);
			SablonGeometrisiniDegistir(sablon);
			RetainingGeometry.ApplyTemplate(_wall, sablon);
			LoadWallToInputs(false);
			Dirty();
			RefreshAll(false);
		};
		_cmbMseFacing.SelectedIndexChanged += delegate
		{
			if (_loading || _wall == null) return;
			// Any index other than 1 or 2, including −1, selects `Panel`.
			_wall.MseFacingType = _cmbMseFacing.SelectedIndex switch
			{
				1 => RetainingMseFacing.BlockFacing,
				2 => RetainingMseFacing.WrapAround,
				_ => RetainingMseFacing.Panel,
			};
			// The strip template is rebuilt only when it is the active one. Other templates keep
			// their geometry.
			if (_wall.Template == RetainingTemplate.MseStrip) RetainingGeometry.ApplyTemplate(_wall, RetainingTemplate.MseStrip);
			LoadWallToInputs(true);
			Dirty();
			RefreshAll(true);
		};
		// KGM abak seçenekleri: ön/arka eğim 1:3–1:5, taban eğik ya da düz, abak şekli.
		void KgmDegisti(object? _, EventArgs __)
		{
			if (_loading || _wall == null) return;
			// Slope is 3 plus the index. Index 0 gives 1:3, index 2 gives 1:5, and −1 also gives
			// 1:3.
			_wall.KgmOnEgim = 3 + Math.Max(0, _cmbKgmOn.SelectedIndex);
			_wall.KgmArkaEgim = 3 + Math.Max(0, _cmbKgmArka.SelectedIndex);
			_wall.KgmTabanEgik = _cmbKgmTaban.SelectedIndex == 0;
			// The index is clamped into the bounds of `KgmAbakSirasi`, so −1 picks its first
			// entry.
			_wall.KgmAbak = KgmAbakSirasi[Math.Clamp(_cmbKgmAbak.SelectedIndex, 0, KgmAbakSirasi.Length - 1)];
			if (_wall.Template == RetainingTemplate.StoneKgm) RetainingGeometry.ApplyTemplate(_wall, RetainingTemplate.StoneKgm);
			LoadWallToInputs(true);
			Dirty();
			RefreshAll(true);
		}
		_cmbKgmOn.SelectedIndexChanged += KgmDegisti;
		_cmbKgmArka.SelectedIndexChanged += KgmDegisti;
		_cmbKgmTaban.SelectedIndexChanged += KgmDegisti;
		_cmbKgmAbak.SelectedIndexChanged += KgmDegisti;
		// Beton temel ve donatısız temel seçenekleri üretilen kesitlerde şablonu yeniden kurar.
		void TemelDegisti(object? _, EventArgs __)
		{
			if (_loading || _wall == null) return;
			_wall.HasConcreteBase = _chkConcreteBase.Checked;
			_wall.BetonTemelDonatisiz = _chkTemelDonatisiz.Checked;
			// `Manual` and `Dxf` geometry is not regenerated, so drawn or imported sections keep
			// their shape.
			if (_wall.Template is not RetainingTemplate.Manual and not RetainingTemplate.Dxf)
				RetainingGeometry.ApplyTemplate(_wall, _wall.Template);
			LoadWallToInputs(true);
			Dirty();
			RefreshAll(true);
		}
		_chkConcreteBase.CheckedChanged += TemelDegisti;
		_chkTemelDonatisiz.CheckedChanged += TemelDegisti;
		_cmbGround.SelectedIndexChanged += delegate
		{
			if (_loading || _wall == null) return;
			_wall.GroundShape = _cmbGround.SelectedIndex switch
			{
				1 => RetainingGroundShape.Egimli,
				2 => RetainingGroundShape.DuzSonraEgimli,
				3 => RetainingGroundShape.EgimliSonraDuz,
				_ => RetainingGroundShape.Duz,
			};
			// The input state is updated before `EnsureGround` runs on the new shape.
			UpdateGroundInputState();
			RetainingGeometry.EnsureGround(_wall);
			Dirty();
			RefreshAll(true);
		};
		_chkKuyuPasifTavan.CheckedChanged += delegate
		{
			if (_loading || _wall == null) return;
			_wall.KuyuPasifTavan = _chkKuyuPasifTavan.Checked;
			Dirty();
			RefreshAll(true);
		};
		_cmbBfDelta.SelectedIndexChanged += h.OnBackfillDeltaChanged;
		_cmbGecirimlilik.SelectedIndexChanged += h.OnGecirimlilikChanged;
		_cmbSaha.SelectedIndexChanged += h.OnSahaTarihcesiChanged;
		_cmbTabanDrenaj.SelectedIndexChanged += h.OnTabanDrenajChanged;
		_chkBackfill.CheckedChanged += h.OnBackfillCheckedChanged;
		_cmbTemplate.SelectedIndexChanged += h.OnTemplateChanged;
		_cmbR.SelectedIndexChanged += h.OnRChanged;
		_cmbGabionProfile.SelectedIndexChanged += h.OnGabionProfileChanged;
		_chkNoGroundwater.CheckedChanged += h.OnNoGroundwaterChanged;
		// A relief slab and a rear buttress exclude each other; the exclusion runs before the
		// structural options are read.
		_chkRelief.CheckedChanged += h.OnReliefChecked;
		_chkRearButtress.CheckedChanged += h.OnRearButtressChecked;
		// WinForms calls handlers in the order they were added, so these lines must stay after the
		// two exclusion handlers above.
		_chkRelief.CheckedChanged += h.OnStructuralOptionsChanged;
		_chkRearButtress.CheckedChanged += h.OnStructuralOptionsChanged;
		_chkFrontButtress.CheckedChanged += h.OnStructuralOptionsChanged;
		_chkBaseKey.CheckedChanged += h.OnStructuralOptionsChanged;
		_chkHatil.CheckedChanged += h.OnStructuralOptionsChanged;
		_chkTasPasifAnkraj.CheckedChanged += ChkTasPasifAnkraj_CheckedChanged;
		_gabionRows.CellEndEdit += h.OnGabionCellEdited;
		_gabionRows.CurrentCellDirtyStateChanged += h.OnGabionCurrentCellDirtyStateChanged;
		_ankrajRows.CellEndEdit += h.OnAnkrajRowsCellEdited;
		_ankrajAlt.CellEndEdit += h.OnAnkrajAltCellEdited;
		_ankrajAlt.CurrentCellDirtyStateChanged += h.OnAnkrajAltCurrentCellDirtyStateChanged;
		_ankrajRows.Enter += h.OnAnkrajRowsEnter;
		_ankrajAlt.Enter += h.OnAnkrajAltEnter;
		_ankrajRows.SelectionChanged += h.OnAnkrajRowsSelectionChanged;
		_ankrajAlt.SelectionChanged += h.OnAnkrajAltSelectionChanged;
		// Besides `CellEndEdit`, the shaft grid also commits on `RowsRemoved`, and it is the only
		// grid here left out of the `DataError` suppression.
		_kuyuRows.CellEndEdit += h.OnKuyuCellEdited;
		_kuyuRows.RowsRemoved += h.OnKuyuRowsChanged;
		_soilLayers.CellDoubleClick += h.OnSoilLayerCellClick;
		_soilLayers.CurrentCellDirtyStateChanged += h.OnSoilLayerCurrentCellDirtyStateChanged;
		_soilLayers.CellEndEdit += h.OnSoilLayerCellChanged;
		_loads.CellEndEdit += h.OnLoadCellChanged;
		// A value the grid cannot convert is left in the cell instead of raising a dialog.
		foreach (var g in new[] { _gabionRows, _ankrajRows, _ankrajAlt, _soilLayers, _loads })
			g.DataError += (_, e) => e.ThrowException = false;
		_btnFit.Click += h.OnFitClick;
		_btnAnalyze.Click += h.OnAnalyzeClick;
		_btnAll.Click += h.OnAllResultsClick;
		_btnGlobal.Click += h.OnGlobalStabilityClick;
		_btnGlobalTumu.Click += h.OnAllWallsGlobalStabilityClick;
		_btnBilanco.Click += h.OnBilancoClick;
		_btnOturma.Click += h.OnOturmaClick;
		_btnGrafik.Click += h.OnGrafiklerClick;
		_btnBetonarme.Click += h.OnBetonarmeClick;
		_btnPlaxis.Click += h.OnPlaxisExportClick;
	}


	/// <summary>
	/// Tablolarda bekleyen hücre düzenlemelerini bitirip modele işler.
	/// </summary>
	private void BekleyenTabloDuzenlemeleriniIsle()
	{
		if (_wall == null || _loading)
		{
			return;
		}
		try
		{
			// The pending flags are read before `EndEdit`, because `IsCurrentCellInEditMode`
			// becomes false once the edit ends. For soil layers and loads, a queued commit also
			// counts as pending.
			bool zeminBekleyen = _soilLayers.IsCurrentCellInEditMode || _pendingLayerCommit;
			bool yayiliBekleyen = _loads.IsCurrentCellInEditMode || _pendingLoadCommit;
			bool gabionBekleyen = _gabionRows.IsCurrentCellInEditMode;
			bool ankrajBekleyen = _ankrajRows.IsCurrentCellInEditMode || _ankrajAlt.IsCurrentCellInEditMode;
			bool kuyuBekleyen = _kuyuRows.IsCurrentCellInEditMode;
			foreach (DataGridView grid in new DataGridView[6] { _soilLayers, _loads, _gabionRows, _ankrajRows, _ankrajAlt, _kuyuRows })
			{
				if (grid.IsCurrentCellInEditMode)
				{
					grid.EndEdit();
				}
			}
			// Commits run in a fixed order: layers, loads, gabions, anchors, shaft levels. Only
			// grids that had a pending edit are committed.
			if (zeminBekleyen)
			{
				CommitLayerGrid();
			}
			if (yayiliBekleyen)
			{
				CommitLoads();
			}
			if (gabionBekleyen)
			{
				CommitGabionRows();
			}
			if (ankrajBekleyen)
			{
				CommitAnkrajRows();
			}
			if (kuyuBekleyen)
			{
				CommitKuyuRows();
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Merges several requests into one commit. The flag blocks further posts until the posted
	/// delegate runs on the UI message loop.
	/// </summary>
	private void QueueLayerCommit()
	{
		if (!_pendingLayerCommit)
		{
			_pendingLayerCommit = true;
			BeginInvoke(new Action(delegate
			{
				// The flag is cleared before committing, so a change made during the commit can
				// queue another one.
				_pendingLayerCommit = false;
				CommitLayerGrid();
			}));
		}
	}

	/// <summary>
	/// Maps combo box indexes to wall types in the order Stone, RC, Gabion, ReinforcedSoil. Any
	/// other index, including −1, gives Stone. `TipIndeksi` below is its inverse.
	/// </summary>
	private static RetainingWallType TipCoz(int index)
	{
		return index switch
		{
			1 => RetainingWallType.ReinforcedConcrete,
			2 => RetainingWallType.Gabion,
			3 => RetainingWallType.ReinforcedSoil,
			_ => RetainingWallType.Stone,
		};
	}

	private static int TipIndeksi(RetainingWallType type)
	{
		return type switch
		{
			RetainingWallType.ReinforcedConcrete => 1,
			RetainingWallType.Gabion => 2,
			RetainingWallType.ReinforcedSoil => 3,
			_ => 0,
		};
	}

	/// <summary>
	/// Overwrites the wall's default box size and the size of every existing row with the settings.
	/// Row count and alignment are left alone.
	/// </summary>
	private void GabionVarsayilaniUygula(RetainingWallAlternative w)
	{
		RetainingModuleSettings ayarlar = _data.Settings;
		w.GabionBoxWidth = ayarlar.GabionVarsayilanGenislik;
		w.GabionBoxHeight = ayarlar.GabionVarsayilanYukseklik;
		w.GabionBoxLength = ayarlar.GabionVarsayilanUzunluk;
		foreach (RetainingGabionRow row in w.GabionRows)
		{
			row.BoxWidth = ayarlar.GabionVarsayilanGenislik;
			row.BoxHeight = ayarlar.GabionVarsayilanYukseklik;
			row.BoxLength = ayarlar.GabionVarsayilanUzunluk;
		}
	}

	/// <summary>
	/// Şablonun geometri grubunu verir; grup değişmedikçe geometri
	/// park edilmez.
	/// </summary>
	private static string SablonGrubu(RetainingTemplate t) => t switch
	{
		RetainingTemplate.KuyuTemel => "kuyu",
		RetainingTemplate.RcCantilever => "konsol",
		RetainingTemplate.StoneKgm or RetainingTemplate.StoneManual or RetainingTemplate.StoneBasamakli => "tas",
		RetainingTemplate.GabionStack => "gabion",
		RetainingTemplate.MseStrip => "toprakarme",
		_ => string.Empty,
	};

	private void SablonGeometrisiniDegistir(RetainingTemplate yeni)
	{
		// Only a change of group moves geometry. For example, switching between two stone
		// templates keeps the current shape.
		if (_wall == null || SablonGrubu(_wall.Template) == SablonGrubu(yeni))
		{
			return;
		}
		// A dictionary kept per wall object, holding one parked geometry per group name.
		Dictionary<string, RetainingWallAlternative> parkEdilmis = _sablonHafiza.GetOrCreateValue(_wall);
		string eskiGrup = SablonGrubu(_wall.Template);
		if (eskiGrup.Length > 0)
		{
			// A snapshot of the outgoing group's geometry replaces anything parked earlier under
			// that group.
			RetainingWallAlternative eskiGecmis = new RetainingWallAlternative();
			RetainingGeometry.SablonGeometrisiniKopyala(_wall, eskiGecmis);
			parkEdilmis[eskiGrup] = eskiGecmis;
		}
		string yeniGrup = SablonGrubu(yeni);
		if (yeniGrup.Length != 0)
		{
			// A group not seen before for this wall gets the geometry of a new
			// `RetainingWallAlternative`. Going stone → gabion → stone gives back the parked stone
			// shape.
			RetainingWallAlternative yeniGecmis = (parkEdilmis.TryGetValue(yeniGrup, out var gorulenGecmis) ? gorulenGecmis : new RetainingWallAlternative());
			RetainingGeometry.SablonGeometrisiniKopyala(yeniGecmis, _wall);
		}
	}

	/// <summary>
	/// The template chosen whenever the wall type changes. Unlisted types fall back to `StoneKgm`.
	/// </summary>
	private static RetainingTemplate VarsayilanSablon(RetainingWallType type)
	{
		return type switch
		{
			RetainingWallType.ReinforcedConcrete => RetainingTemplate.RcCantilever,
			RetainingWallType.Gabion => RetainingTemplate.GabionStack,
			RetainingWallType.ReinforcedSoil => RetainingTemplate.MseStrip,
			_ => RetainingTemplate.StoneKgm,
		};
	}

	/// <summary>
	/// Same coalescing as the soil-layer queue, but for the distributed loads grid and its own
	/// flag.
	/// </summary>
	private void QueueLoadCommit()
	{
		if (!_pendingLoadCommit)
		{
			_pendingLoadCommit = true;
			BeginInvoke(new Action(delegate
			{
				_pendingLoadCommit = false;
				CommitLoads();
			}));
		}
	}
}
