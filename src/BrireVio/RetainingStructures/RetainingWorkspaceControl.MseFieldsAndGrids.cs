/*
 * Adds extra MSE input rows, tooltips and visibility rules for the three reinforcement types,
 * text-box registration, and the soil-layer, load and anchor grids. It also adds, deletes and
 * reloads anchor rows. The handlers share one pattern: they return while _loading is set or no
 * _wall is loaded, otherwise they write _wall, call Dirty and then RefreshAll(true). Code that
 * fills controls sets _loading around the fill so those handlers stay silent. The controls built
 * by MseEkAlanlariKur are the ones that MseIpuculariKur and MseAlanGorunumunuGuncelle later
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public sealed partial class RetainingWorkspaceControl : UserControl
{
    /// <summary>
    /// Builds sixteen label/control pairs for further MSE options and appends them below the rows
    /// tlpMse already has. Check boxes and combo boxes write their value to _wall as soon as it
    /// changes. The text boxes are only created and placed here.
    /// </summary>
    private void MseEkAlanlariKur()
    {
        // Local factory for left-centred labels of fixed height 25; callers pass the field name
        // through nameof so Name matches the field.
        Label Et(string ad, string metin)
        {
            var a = new Label { Name = ad, Text = metin, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Margin = new Padding(3, 2, 3, 2), AutoSize = false, Height = 25 };
            return a;
        }

        TextBox Kutu(string ad) => new() { Name = ad, Dock = DockStyle.Fill, Margin = new Padding(3, 3, 3, 2) };
        lblMseHasirT = Et(nameof(lblMseHasirT), "Hasır enine tel çapı t [mm]");
        txtMseHasirT = Kutu(nameof(txtMseHasirT));
        lblMseHasirSt = Et(nameof(lblMseHasirSt), "Hasır enine tel aralığı St [mm]");
        txtMseHasirSt = Kutu(nameof(txtMseHasirSt));
        lblMseGeoAlfa = Et(nameof(lblMseGeoAlfa), "Geosentetik α (geotekstil 0,6 / geogrid 0,8)");
        txtMseGeoAlfa = Kutu(nameof(txtMseGeoAlfa));
        lblMseGeoFs = Et(nameof(lblMseGeoFs), "Geosentetik F* çarpanı (F* = çarpan·tanφ)");
        txtMseGeoFs = Kutu(nameof(txtMseGeoFs));
        lblMseBag = Et(nameof(lblMseBag), "Bağlantı dayanımı [t/şerit | t/m] (0 = girilmedi)");
        txtMseBag = Kutu(nameof(txtMseBag));

        lblMseYontem = Et(nameof(lblMseYontem), "İç stabilite yöntemi");
        _cmbMseYontem = new ComboBox { Name = "_cmbMseYontem", Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, Margin = new Padding(3, 3, 3, 2) };
        // The handler at 107 maps index 1 to LRFD and every other index to ASD, so this item order
        // is part of that mapping.
        _cmbMseYontem.Items.AddRange(["ASD (izinli gerilme)", "LRFD (yük/direnç katsayıları)"]);
        _cmbMseYontem.SelectedIndex = 0;

        lblMsePga = Et(nameof(lblMsePga), "Sismik: PGA [g] (0 = SDS/2,5 yedeği)");
        txtMsePga = Kutu(nameof(txtMsePga));
        lblMseS1 = Et(nameof(lblMseS1), "Sismik: S1 (1 sn) [g] (0 = α=1)");
        txtMseS1 = Kutu(nameof(txtMseS1));
        lblMseFpga = Et(nameof(lblMseFpga), "Sismik: Fpga (saha katsayısı)");
        txtMseFpga = Kutu(nameof(txtMseFpga));
        lblMseFv = Et(nameof(lblMseFv), "Sismik: Fv (saha katsayısı)");
        txtMseFv = Kutu(nameof(txtMseFv));
        lblMseAB = Et(nameof(lblMseAB), "Zemin sınıfı A/B (kaya) → α ×1,2");
        _chkMseAB = new CheckBox { Name = "_chkMseAB", Dock = DockStyle.Fill, Margin = new Padding(3, 3, 3, 2) };

        lblMseBoyTel = Et(nameof(lblMseBoyTel), "Hasır BOY tel çapı [mm] (0 = b×t modeli)");
        txtMseBoyTel = Kutu(nameof(txtMseBoyTel));
        lblMseCRcr = Et(nameof(lblMseCRcr), "Bağlantı CRcr (Talc = Tult·CRcr/RFd; 0 = yok)");
        txtMseCRcr = Kutu(nameof(txtMseCRcr));
        lblMseRFdYuz = Et(nameof(lblMseRFdYuz), "Bağlantı bölgesi RFd (0 = zemin içi RFd)");
        txtMseRFdYuz = Kutu(nameof(txtMseRFdYuz));
        lblMsePolimer = Et(nameof(lblMsePolimer), "Geosentetik polimer (RF aralık denetimi)");
        _cmbMsePolimer = new ComboBox { Name = "_cmbMsePolimer", Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, Margin = new Padding(3, 3, 3, 2) };
        // The handler casts the selected index straight to RetainingMsePolimer, so this item order
        // is read as the enum's numeric order.
        _cmbMsePolimer.Items.AddRange(["PET (polyester)", "PP (polipropilen)", "HDPE"]);
        _cmbMsePolimer.SelectedIndex = 0;
        lblMseYapi = Et(nameof(lblMseYapi), "Duvar yapı / temel taşıyor (bileşik GS hedefi 1,50)");
        _chkMseYapi = new CheckBox { Name = "_chkMseYapi", Dock = DockStyle.Fill, Margin = new Padding(3, 3, 3, 2) };

        // With r existing rows, pair i of ek goes to row r + i, label in column 0 and control in
        // column 1; the 16 added rows match the 16 pairs.
        int r = tlpMse.RowCount;
        tlpMse.RowCount = r + 16;
        (Control L, Control T)[] ek =
        [
            (lblMseYontem, _cmbMseYontem), (lblMseYapi, _chkMseYapi),
            (lblMseHasirT, txtMseHasirT), (lblMseHasirSt, txtMseHasirSt),
            (lblMseGeoAlfa, txtMseGeoAlfa), (lblMseGeoFs, txtMseGeoFs), (lblMseBag, txtMseBag),
            (lblMsePga, txtMsePga), (lblMseS1, txtMseS1), (lblMseFpga, txtMseFpga),
            (lblMseFv, txtMseFv), (lblMseAB, _chkMseAB),
            (lblMseBoyTel, txtMseBoyTel), (lblMseCRcr, txtMseCRcr), (lblMseRFdYuz, txtMseRFdYuz), (lblMsePolimer, _cmbMsePolimer)
        ];
        for (var i = 0; i < ek.Length; i++)
        {
            tlpMse.Controls.Add(ek[i].L, 0, r + i);
            tlpMse.Controls.Add(ek[i].T, 1, r + i);
        }
        // Etkin ayarı modele anında yaz.
        _chkMseAB.CheckedChanged += (_, _) =>
        {
            // Skipping while _loading keeps programmatic loads from marking the wall dirty or
            // triggering a refresh.
            if (_loading || _wall == null) return;
            _wall.MseSahaSinifiAB = _chkMseAB.Checked;
            Dirty();
            RefreshAll(true);
        };
        _chkMseYapi.CheckedChanged += (_, _) =>
        {
            if (_loading || _wall == null) return;
            _wall.MseYapiTasiyor = _chkMseYapi.Checked;
            Dirty();
            RefreshAll(true);
        };
        _cmbMsePolimer.SelectedIndexChanged += (_, _) =>
        {
            if (_loading || _wall == null) return;
            // Clamp keeps the cast inside 0..2, so an index of -1 (no selection) becomes 0.
            _wall.MsePolimer = (RetainingMsePolimer)Math.Clamp(_cmbMsePolimer.SelectedIndex, 0, 2);
            Dirty();
            RefreshAll(true);
        };

        // A change of reinforcement type only toggles field visibility and writes nothing to the
        // model; the direct call at 103 applies the current selection once.
        _cmbMseDonati.SelectedIndexChanged += (_, _) => MseAlanGorunumunuGuncelle();
        MseAlanGorunumunuGuncelle();
        _cmbMseYontem.SelectedIndexChanged += (_, _) =>
        {
            if (_loading || _wall == null) return;
            // SelectedIndex 0, or -1 with nothing selected, both give ASD.
            _wall.MseYontem = _cmbMseYontem.SelectedIndex == 1 ? RetainingMseYontem.LRFD : RetainingMseYontem.ASD;
            Dirty();
            RefreshAll(true);
        };
    }

    /// <summary>
    /// Attaches the hint text from RetainingMseIpuclari to each registered input and its label.
    /// Inputs are found through _inputs and _inputLabels, which GirdiKaydet fills, so boxes
    /// registered after this runs get no hint.
    /// </summary>
    private void MseIpuculariKur()
    {
        // "Şunu seçersen ne olur?" açıklaması hücre hücre.
        foreach (var kv in RetainingMseIpuclari.Anahtarlar)
        {
            var metin = RetainingMseIpuclari.Metin(kv);
            // Keys without hint text are skipped, so no empty tooltip is set.
            if (string.IsNullOrEmpty(metin))
            {
                continue;
            }
            // A key may have a box, a label, both or neither registered; each is looked up on its
            // own.
            if (_inputs.TryGetValue(kv, out var tx))
            {
                _tip.SetToolTip(tx, metin);
            }
            if (_inputLabels.TryGetValue(kv, out var l))
            {
                _tip.SetToolTip(l, metin);
            }
        }
        // Combo boxes and check boxes take the same hint on the control and its label.
        void IpucuBagla(string anahtar, Control[] kontroller)
        {
            var ipucu = RetainingMseIpuclari.Metin(anahtar);
            if (string.IsNullOrEmpty(ipucu)) return;
            foreach (var k in kontroller) _tip.SetToolTip(k, ipucu);
        }
        IpucuBagla("mseFacing", [_cmbMseFacing, lblCmbMseFacing]);
        IpucuBagla("mseDonati", [_cmbMseDonati, lblCmbMseDonati]);
        IpucuBagla("mseYontem", [_cmbMseYontem, lblMseYontem]);
        IpucuBagla("msePolimer", [_cmbMsePolimer, lblMsePolimer]);
        IpucuBagla("mseAB", [_chkMseAB, lblMseAB]);
        IpucuBagla("mseYapi", [_chkMseYapi, lblMseYapi]);
    }

    /// <summary>
    /// Shows only the MSE fields that apply to the selected reinforcement: 0 strip, 1 welded wire
    /// mesh, 2 geosynthetic.
    /// </summary>
    private void MseAlanGorunumunuGuncelle()
    {
        void G(bool g, Control[] ctrls) { foreach (var c in ctrls) c.Visible = g; }

        // If nothing is selected (index -1), all three flags are false and every group below is
        // hidden.
        var donati = _cmbMseDonati.SelectedIndex; // 0 ŞERİT, 1 HASIR, 2 GEOSENTETİK
        var serit = donati == 0;
        var hasir = donati == 1;
        var geo = donati == 2;
        G(serit || hasir, [lblMseB, txtMseB, lblMseT, txtMseT]);   // şerit/hasır geometrisi
        G(serit, [lblMseCu, txtMseCu]);                             // Cu yalnız şerit donatıda
        G(serit || hasir, [lblMseKor, txtMseKor, lblMseFy, txtMseFy]); // galvaniz/akma: şerit ve hasır; geosentetik Tult ile hesaplar
        G(hasir, [lblMseHasirT, txtMseHasirT, lblMseHasirSt, txtMseHasirSt, lblMseBoyTel, txtMseBoyTel]);
        // Strength reduction factors, connection CRcr/RFd and polymer choice exist only for
        // geosynthetics, so they are hidden for strip and mesh.
        G(geo, [lblMseTult, txtMseTult, lblMseRFid, txtMseRFid, lblMseRFcr, txtMseRFcr, lblMseRFd, txtMseRFd,
            lblMseGeoAlfa, txtMseGeoAlfa, lblMseGeoFs, txtMseGeoFs, lblMseCRcr, txtMseCRcr, lblMseRFdYuz, txtMseRFdYuz,
            lblMsePolimer, _cmbMsePolimer]);
    }

    /// <summary>
    /// Shows the value through F, registers box and label under key (a repeated key replaces the
    /// earlier entry), and hooks Leave, the negative-key block and Enter. Calling it twice on the
    /// same box attaches every handler twice.
    /// </summary>
    private void GirdiKaydet(string key, Label l, TextBox b, double value)
    {
        b.Text = F(value);
        _inputs[key] = b;
        _inputLabels[key] = l;
        b.Leave += InputChanged;
        b.KeyPress += BlockNegativeKeyPress;
        b.KeyDown += GirdiKutusu_KeyDown;
    }

    // ENTER, Leave'in yaptığının aynısını hemen çağırır: girdiler okunur,
    // sonuçlar yeniden üretilir.
    private void GirdiKutusu_KeyDown(object? s, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            InputChanged(s, e);
            // SuppressKeyPress stops the Enter key from reaching the box as a keystroke once the
            // inputs have been read.
            e.SuppressKeyPress = true;
        }
    }

    /// <summary>
    /// Text counterpart of GirdiKaydet: no label is registered and negative keys are not blocked,
    /// since the value is free text.
    /// </summary>
    private void MetinGirdisiKaydet(string key, TextBox b, string value)
    {
        b.Text = value;
        _textInputs[key] = b;
        b.Leave += InputChanged;
        b.KeyDown += GirdiKutusu_KeyDown;
    }

    private string T(string key, string oldValue)
    {
        // Returns the trimmed box text; an unknown key or blank text keeps oldValue. Example: "
        // abc " gives "abc", while "   " gives oldValue.
        return _textInputs.TryGetValue(key, out var b) && !string.IsNullOrWhiteSpace(b.Text) ? b.Text.Trim() : oldValue;
    }

    /// <summary>
    /// An unregistered key is ignored.
    /// </summary>
    private void SetT(string key, string value) { if (_textInputs.TryGetValue(key, out var b)) b.Text = value; }

    /// <summary>
    /// Sets up a soil-layer grid only once; a grid that already has columns is left untouched.
    /// </summary>
    private static void ConfigureLayerGrid(DataGridView grid)
    {
        if (grid.Columns.Count > 0)
        {
            return;
        }

        grid.Columns.Add("color", "Renk");
        grid.Columns.Add("soil", "Zemin");
        grid.Columns.Add("thickness", "Kalınlık (m)");
        grid.Columns.Add("gamma", "γ (t/m³)");
        grid.Columns.Add("gammaSat", "γdoy");
        grid.Columns.Add("phi", "φ (°)");
        grid.Columns.Add("c", "c' (t/m²)");
        grid.Columns.Add("cu", "cu (t/m²)");
        // The δ column offers three fixed choices for wall friction as a fraction of φ, or zero.
        var deltaColumn = new DataGridViewComboBoxColumn { Name = "delta", HeaderText = "δ", DataSource = new[] { "2/3·φ", "1/3·φ", "0" } };
        grid.Columns.Add(deltaColumn);
        grid.Columns.Add("es", "Es (MPa)");
        grid.Columns.Add("mv", "mv (cm²/kg)");
        grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "bsb", HeaderText = "Yük.boşluk suyu (16.12.2.2)" });
        grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "drz", HeaderText = "Kısa dönem drenajsız (cu)" });
        grid.Columns.Add("cuinc", "cu artışı (t/m²/m) — 0: ayardan 0,051");
        grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "code", HeaderText = "Sınıf (USCS)", MaxInputLength = 12 });
        grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        grid.Columns[0].ReadOnly = true;
        // Eleven widths cover columns 0–10; the two check-box columns 11 and 12 keep their default
        // width, and 13 and 14 are sized below.
        int[] widths = [34, 104, 66, 58, 58, 46, 60, 60, 54, 60, 76];
        for (var i = 0; i < widths.Length && i < grid.Columns.Count; i++) grid.Columns[i].Width = widths[i];
        if (grid.Columns.Count > 13) grid.Columns[13].Width = 96; // cuinc
        if (grid.Columns.Count > 14)
        {
            grid.Columns[14].Width = 62;
            // DisplayIndex 2 shows the USCS code right after the soil name, while code that reads
            // by index still sees it at 14.
            grid.Columns[14].DisplayIndex = 2;
            grid.Columns[14].ToolTipText = "Zemin sınıfı (USCS). GR'den gelen tabakada GR'nin kodu; ad değişince sınıf elle girilmemişse addan önerilir (Kil → CL/CH, Silt → ML, Kum → SP/SM, Çakıl → GP/GW).";
        }
        grid.ShowCellErrors = true;
        // The blocked columns are the numeric ones (thickness through cu, Es, mv, cu increase);
        // colour, name, δ, check boxes and the code are left out.
        PreventNegativeGridEntry(grid, 2, 3, 4, 5, 6, 7, 9, 10, 13);
    }

    /// <summary>
    /// Load grid, built once; column 0 (type) accepts text, the numeric columns 1–4 block negative
    /// entry.
    /// </summary>
    private void ConfigureLoadGrid()
    {
        if (_loads.Columns.Count > 0)
        {
            return;
        }

        _loads.Columns.Add("type", "Tip");
        _loads.Columns.Add("value", "q / Q");
        _loads.Columns.Add("distance", "Duvardan mesafe (m)");
        _loads.Columns.Add("width", "Genişlik (m) — yalnız Şerit");
        _loads.Columns.Add("depth", "Duvar üstünden derinlik (m)");
        PreventNegativeGridEntry(_loads, 1, 2, 3, 4);
    }

    /// <summary>
    /// Builds two parallel anchor grids: _ankrajRows holds geometry, _ankrajAlt holds prestress,
    /// strands and bond. Only _ankrajRows is checked for existing columns, so both are built
    /// together.
    /// </summary>
    private void ConfigureAnkrajGrid()
    {
        if (_ankrajRows.Columns.Count > 0)
        {
            return;
        }

        _ankrajRows.Columns.Add("no", "No");
        _ankrajRows.Columns.Add("z", OrtakDil.Sec("Derinlik\n(m)", "Depth\n(m)"));
        _ankrajRows.Columns.Add("lf", "Serbest boy\n(m)");
        _ankrajRows.Columns.Add("lb", "Kök boyu\n(m)");
        _ankrajRows.Columns.Add("eg", "Eğim\n(°)");
        _ankrajRows.Columns.Add("s", "Aralık\n(m)");
        _ankrajRows.Columns[0].ReadOnly = true;
        _ankrajRows.Columns[0].FillWeight = 30f;
        PreventNegativeGridEntry(_ankrajRows, 1, 2, 3, 4, 5);
        _ankrajAlt.Columns.Add("no", "No");
        _ankrajAlt.Columns.Add("p", "Öngerme (t)\n0 = PASİF");
        _ankrajAlt.Columns.Add("n", "Halat\nadedi");
        var serit = new DataGridViewComboBoxColumn { Name = "cap", HeaderText = "Halat\nçapı", FlatStyle = FlatStyle.Flat };
        // The empty first item gives rows without a listed strand diameter a valid blank value;
        // LoadAnkrajRows maps unknown diameters to it.
        serit.Items.Add(string.Empty);
        foreach (var c in RetainingAnkraj.HalatCaplari)
        {
            serit.Items.Add(c);
        }
        _ankrajAlt.Columns.Add(serit);
        _ankrajAlt.Columns.Add(new DataGridViewTextBoxColumn { Name = "as", HeaderText = "Toplam alan\n(cm²)", ReadOnly = true });
        _ankrajAlt.Columns["as"].DefaultCellStyle.BackColor = Color.WhiteSmoke;
        _ankrajAlt.Columns.Add("tau", "Birim sıyrılma\ndirenci τ (kPa)");
        _ankrajAlt.Columns[0].ReadOnly = true;
        _ankrajAlt.Columns[0].FillWeight = 30f;
        // Columns 1, 2 and 5 are blocked (prestress, strand count, τ); the diameter combo and the
        // read-only steel area are not.
        PreventNegativeGridEntry(_ankrajAlt, 1, 2, 5);
        // Uzun başlıklar dar ızgarada okunsun diye sarılır ve yükseltilir.
        foreach (var dgv in new[] { _ankrajRows, _ankrajAlt })
        {
            dgv.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgv.ColumnHeadersHeight = 40;
        }
    }

    /// <summary>
    /// Treats τ at or below 1e-9 as not entered: the cell turns yellow and its tooltip says the
    /// anchor is left out of the analysis; otherwise colour and tooltip are cleared.
    /// </summary>
    private static void SiyrilmaHucresiniIsaretle(DataGridViewRow alt, double tauKpa)
    {
        var hucre = alt.Cells["tau"];
        var eksik = tauKpa <= 1e-9;
        hucre.Style.BackColor = eksik ? Color.FromArgb(255, 243, 150) : Color.Empty;
        hucre.ToolTipText = eksik ? OrtakDil.Sec("Girdi eksik: birim sıyrılma direnci girilmedi — bu ankraj HESABA KATILMIYOR.", "Input missing: unit bond resistance not entered — this anchor is NOT included in the analysis.") : string.Empty;
    }

    /// <summary>
    /// Adds one anchor row seeded from the last anchor in list order, which may not be the deepest.
    /// </summary>
    private void AddAnkrajRow()
    {
        if (_wall == null)
        {
            return;
        }

        // Ankraj ile yük azaltma döşemesi birlikte kullanılamaz; kullanıcıya sorulur:
        // Evet → döşeme kaldırılır; Hayır → ankraj eklenmez, döşeme yerinde kalır.
        if (_wall.WallType == RetainingWallType.ReinforcedConcrete && _wall.HasReliefSlab)
        {
            // No is the default button, so pressing Enter on the dialog keeps the slab and adds no
            // anchor.
            if (Mesaj.Show(this,
                    OrtakDil.Sec("Ankraj ile yük azaltma döşemesi birlikte kullanılamaz: ankraj döşemeyi delmek zorunda kalır. Ankraj eklenirse yük azaltma döşemesi KALDIRILACAK. Devam edilsin mi?", "An anchor and a relief slab cannot be used together: the anchor would have to pierce the slab. If the anchor is added, the relief slab will be REMOVED. Continue?"),
                    OrtakDil.Sec("Ankraj", "Anchor"),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }

            _wall.HasReliefSlab = false;
            // The model is already updated, so _loading keeps the relief check box handler from
            // reacting to this programmatic uncheck.
            _loading = true;
            _chkRelief.Checked = false;
            _loading = false;
        }

        // No is one above the largest No, so Nos 1 and 3 give 4. Depth is the last depth + 2.5, or
        // for the first anchor max(1, 0.25·Height): a 6 m wall gives 1.5, a 3 m wall gives 1.
        var last = _wall.Ankrajlar.LastOrDefault();
        _wall.Ankrajlar.Add(new RetainingAnkrajSirasi
        {
            No = _wall.Ankrajlar.Count == 0 ? 1 : _wall.Ankrajlar.Max(x => x.No) + 1,
            DerinlikM = last == null ? Math.Max(1, _wall.Height * .25) : last.DerinlikM + 2.5,
            SerbestBoyM = last?.SerbestBoyM ?? 8.0,
            KokBoyuM = last?.KokBoyuM ?? 8.0,
            EgimDerece = last?.EgimDerece ?? 20.0,
            YatayAralikM = last?.YatayAralikM ?? 2.5,
            DelgiCapiM = _data.Settings.EtkinAnkrajDelgiCapiM,
            // Öngerme ve halat nitelikleri tahmin taşımaz: önceki satırdan alınır, yoksa boş kalır.
            OngermeTon = last?.OngermeTon ?? 0,
            CelikAlaniCm2 = last?.CelikAlaniCm2 ?? 0,
            CelikFykTonCm2 = last?.CelikFykTonCm2 ?? 0,
            AderansTonM2 = last?.AderansTonM2 ?? 0,
            HalatAdedi = last?.HalatAdedi ?? 0,
            HalatCapi = last?.HalatCapi ?? string.Empty
        });
        // After the model changes, the grids are reloaded before UpdateButtressKeyState and the
        // full refresh.
        Dirty();
        LoadAnkrajRows();
        UpdateButtressKeyState();
        RefreshAll(true);
    }

    private void DeleteAnkrajRow()
    {
        if (_wall == null || _wall.Ankrajlar.Count == 0)
        {
            return;
        }

        // Son odaklanan ızgaranın seçili satırı esas alınır; yoksa üst ızgara.
        var index = (_ankrajSonOdak ?? _ankrajRows).CurrentRow?.Index ?? _wall.Ankrajlar.Count - 1;
        var ordered = _wall.Ankrajlar.OrderBy(x => x.DerinlikM).ToList();
        if (index < 0 || index >= ordered.Count)
        {
            return;
        }

        _wall.Ankrajlar.Remove(ordered[index]);
        Dirty();
        LoadAnkrajRows();
        UpdateButtressKeyState();
        RefreshAll(true);
    }

    /// <summary>
    /// Refills both anchor grids from _wall in depth order, so row i of each grid shows the same
    /// anchor. _loading is held during the fill so edit handlers ignore it.
    /// </summary>
    private void LoadAnkrajRows()
    {
        if (_wall == null)
        {
            return;
        }

        _loading = true;
        _ankrajRows.Rows.Clear();
        _ankrajAlt.Rows.Clear();
        var halatCaplari = RetainingAnkraj.HalatCaplari;
        foreach (var a in _wall.Ankrajlar.OrderBy(x => x.DerinlikM))
        {
            var ri = _ankrajRows.Rows.Add(a.No, F(a.DerinlikM), F(a.SerbestBoyM), F(a.KokBoyuM), F(a.EgimDerece), F(a.YatayAralikM));
            _ankrajRows.Rows[ri].Tag = a; // satırın ankrajı Tag'de tutulur
            // A diameter not found in HalatCaplari is shown as the blank item, so the combo cell
            // always holds a value from its list.
            var halat = halatCaplari.Contains(a.HalatCapi) ? a.HalatCapi : string.Empty;
            // Steel area is shown with two decimals in the current culture; its column is
            // read-only.
            var ai = _ankrajAlt.Rows.Add(a.No, F(a.OngermeTon), a.HalatAdedi.ToString(CultureInfo.CurrentCulture), halat, a.CelikAlaniCm2.ToString("0.00", CultureInfo.CurrentCulture), F(a.SiyrilmaDirenciKpa));
            SiyrilmaHucresiniIsaretle(_ankrajAlt.Rows[ai], a.SiyrilmaDirenciKpa);
        }

        _loading = false;
    }
}
