/*
 * Shows and edits the soil layers of the project's active section in one grid, together with the
 * soil spring method selector and the add, delete, library and transfer buttons. Each grid row
 * carries its SoilLayer in Tag, and cell edits are written straight back into that live layer
 * through ReadRow. Reload rebuilds every row from the model and raises the busy flag so the
 * rebuild neither marks the project dirty nor recomputes derived values. Bind must run before any
 * handler fires, because every handler dereferences the bound project without a null check.
 */
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Ui.Controls;
using Iksa.Ui.Dialogs;

namespace Iksa.Ui.DesignerPilot;

/// <summary>
/// Zemin katmanları girdisi: yay yöntemi seçimi, katman tablosu, yeni/sil butonları ve
/// ortak <c>Zemin kütüphanesi</c> butonu tek ekranda.
/// </summary>
public sealed class SoilSectionControl : UserControl
{
    /// <summary>
    /// Index i here is the method for combo item i, so this order must match the six items added to
    /// yayYontemi in InitializeComponent; OnSpringMethod and ReloadCore both translate through this
    /// array.
    /// </summary>
    private static readonly SoilSpringMethod[] SpringMethods =
    [
        SoilSpringMethod.Terzaghi,
        SoilSpringMethod.Onur1996,
        SoilSpringMethod.Balla1961,
        SoilSpringMethod.Menard1956,
        SoilSpringMethod.Vesic1962,
        SoilSpringMethod.Winkler
    ];

    private ProjectModel? project;
    private Action? markDirty;
    /// <summary>
    /// Whether the first layer was in total stress at the last check;
    /// EnsureTensionCrackForTotalStress compares against it so only a change into total stress
    /// turns on the tension crack.
    /// </summary>
    private bool gerilmeDurumuBaslangic;
    /// <summary>
    /// Seçili hücrenin belgesini göstermek için çağrılır.
    /// <see langword="null"/> ise bu özellik devre dışı kalır.
    /// </summary>
    public Action<string>? ShowDocumentation;

    /// <summary>"Zeminden Aktar" butonunun çağırdığı eylem.</summary>
    private Action? zeminAktarimIsteyen;

    /// <summary>
    /// Set while OedometrikModulHesapla writes the Eoed cell, so the CellValueChanged raised by
    /// that write skips the modulus recompute step.
    /// </summary>
    private bool computing;
    /// <summary>
    /// Set for the whole of Reload; it suppresses the modulus recompute in OnCellValueChanged and
    /// the markDirty callback in Dirty.
    /// </summary>
    private bool busy;

    private System.ComponentModel.IContainer? components;
    private Label yayYontemiEtiket;
    private ComboBox yayYontemi;
    private Button yeniZeminButonu;
    private Button zeminSilButonu;
    private Label kutuphaneEtiket;
    private ComboBox kutuphaneZeminleri;
    private Button kutuphaneButonu;
    private Button sevkButonu;
    private DataGridView table;
    private DataGridViewTextBoxColumn colNo;
    private DataGridViewTextBoxColumn colKalinlik;
    private DataGridViewTextBoxColumn colZemin;
    private DataGridViewComboBoxColumn colGerilmeDurumu;
    private DataGridViewTextBoxColumn colGamma;
    private DataGridViewTextBoxColumn colGammaSat;
    private DataGridViewTextBoxColumn colPhi;
    private DataGridViewTextBoxColumn colC;
    private DataGridViewTextBoxColumn colSu;
    private DataGridViewTextBoxColumn colSuArtis;
    private DataGridViewTextBoxColumn colDuvarSurtunme;
    private DataGridViewTextBoxColumn colDuvarAdezyon;
    private DataGridViewTextBoxColumn colPoisson;
    private DataGridViewTextBoxColumn colOcr;
    private DataGridViewCheckBoxColumn colK0Manuel;
    private DataGridViewCheckBoxColumn colYuksekBoslukSuyu;
    private DataGridViewTextBoxColumn colK0;
    private DataGridViewTextBoxColumn colEoed;
    private DataGridViewTextBoxColumn colEuKatsayi;
    private DataGridViewTextBoxColumn colKohezyonKatsayi;
    private DataGridViewTextBoxColumn colE;
    private DataGridViewTextBoxColumn colMenardModul;
    private DataGridViewTextBoxColumn colMenardAlfa;
    private DataGridViewButtonColumn colRenk;

    public SoilSectionControl()
    {
        // ApplyTurkce fills items into columns and combos created here, so it must come second.
        InitializeComponent();
        ApplyTurkce();
    }

    /// <summary>
    /// Chains to the parameterless constructor first, so the controls exist before Bind reloads the
    /// grid.
    /// </summary>
    public SoilSectionControl(ProjectModel project, Action markDirty) : this() => Bind(project, markDirty);

    public void Bind(ProjectModel project, Action markDirty)
    {
        this.project = project;
        this.markDirty = markDirty;
        // Seeded from the model so a project that already starts in total stress does not force
        // the tension crack on at the first Reload.
        gerilmeDurumuBaslangic = Layers(project).Count > 0 && Layers(project)[0].StressState == StressState.Toplam;
        Theme.CommitCheckAndComboImmediately(table);
        // Reload runs last, once project and markDirty are set, because it reads the project and
        // may trigger handlers that use it.
        Reload();
    }

    /// <summary>
    /// Both ApplyTurkce and ReloadCore fill the combo column with this label, and ReadRow maps the
    /// chosen text back to a StressState by comparing against it, so all three must use the same
    /// function.
    /// </summary>
    private static string GerilmeEtiket(StressState stressState) => Dil.C(stressState == StressState.Toplam ? afx.ajt.za() : afx.ajt.zA());

    private void ApplyTurkce()
    {
        colGerilmeDurumu.Items.AddRange(GerilmeEtiket(StressState.Efektif), GerilmeEtiket(StressState.Toplam));
        colSuArtis.ToolTipText = Dil.C(afx.ajt.zB());
        colDuvarSurtunme.ToolTipText = Dil.C(afx.ajt.zb());
        colRenk.Text = Dil.C(afx.ajt.zC());
        // 24 sütun tek tabloda → iki satır başlık.
        GridHeaderHelper.ApplyTwoLineHeaders(table);
        // Tüm sütunlar görünür alana sıkıştırılır (en az 40 px).
        GridHeaderHelper.SutunlariEkranaSigdir(table, 40);
        // Clearing first keeps a second call from listing every library soil twice; when
        // DefaultSoils is empty no item is selected.
        kutuphaneZeminleri.Items.Clear();
        kutuphaneZeminleri.Items.AddRange(EngineeringLibrary.DefaultSoils.Select(s => (object)s.Name).ToArray());
        if (kutuphaneZeminleri.Items.Count > 0) kutuphaneZeminleri.SelectedIndex = 0;
    }

    // --- Zemin / Duvar ----------------------------------------------------------------------
    /// <summary>Yeni zemin: en alta eklenir, kalınlık 2, diğer değerler varsayılan kalır.</summary>
    private void YeniZemin(object? sender, EventArgs e)
    {
        var p = project!;
        // New number is one more than the largest existing number, not the count: with layers
        // numbered 1, 2 and 5 the new layer gets 6, and an empty list starts at 1; numbers freed
        // by deletion are not reused.
        int no = Layers(p).Count == 0 ? 1 : Layers(p).Max(l => l.Number) + 1;
        Layers(p).Add(new SoilLayer { Number = no, Thickness = 2.0 });
        Reload();
        Dirty();
    }

    /// <summary>Kütüphaneden seçilen zemini yeni bir katman olarak ekler. Değerler kopyalanır;
    /// kütüphanedeki örnek paylaşılmaz.</summary>
    private void KutuphanedenEkle(SoilLayer kaynak)
    {
        var p = project!;
        int no = Layers(p).Count == 0 ? 1 : Layers(p).Max(l => l.Number) + 1;
        // Properties not set in this initializer keep the SoilLayer defaults rather than the
        // library values.
        Layers(p).Add(new SoilLayer
        {
            Number = no,
            Thickness = 2.0,
            Name = kaynak.Name,
            StressState = kaynak.StressState,
            NaturalUnitWeight = kaynak.NaturalUnitWeight,
            SaturatedUnitWeight = kaynak.SaturatedUnitWeight,
            FrictionAngle = kaynak.FrictionAngle,
            EffectiveCohesion = kaynak.EffectiveCohesion,
            UndrainedShearStrength = kaynak.UndrainedShearStrength,
            WallFrictionRatio = kaynak.WallFrictionRatio,
            WallAdhesion = kaynak.WallAdhesion,
            PoissonRatio = kaynak.PoissonRatio,
            K0 = kaynak.K0,
            Ocr = kaynak.Ocr,
            OedometricModulus = kaynak.OedometricModulus,
            CohesionFactor = kaynak.CohesionFactor,
            YoungModulus = kaynak.YoungModulus,
            ColorHex = kaynak.ColorHex
        });
        // Reload rebuilds the grid from the model, so the new layer appears as the last row; Dirty
        // runs after it, when busy is already clear, so the change is reported.
        Reload();
        Dirty();
    }

    private void SoilLibrary(object? sender, EventArgs e)
    {
        // The warning is shown before the library dialog opens; only OK together with a non-null
        // SelectedSoil adds a layer, and any other outcome leaves the model untouched.
        SoilLibraryWarningDialog.ShowIfNeeded(FindForm());
        using var dlg = new SoilLibraryForm();
        if (dlg.ShowDialog(FindForm()) != DialogResult.OK || dlg.SelectedSoil is not { } lib) return;
        KutuphanedenEkle(lib);
    }

    private void DeleteLayer(object? sender, EventArgs e)
    {
        // The current row's Tag identifies the layer; with no current row, or a row without a
        // layer, nothing happens.
        if (table.CurrentRow?.Tag is not SoilLayer layer) return;
        Layers(project!).Remove(layer);
        // The section is flagged as initialised after the removal, even when the list becomes
        // empty.
        project!.ActiveSection.SoilInitialised = true;
        Reload();
        Dirty();
    }

    // --- Yay yöntemi ------------------------------------------------------------------------
    private void OnSpringMethod(object? sender, EventArgs e)
    {
        // An index of -1 (no selection) is clamped to 0, which selects Terzaghi.
        var index = Math.Clamp(yayYontemi.SelectedIndex, 0, SpringMethods.Length - 1);
        project!.AnalysisOptions.SpringMethod = SpringMethods[index];
        RefreshSpringVisibility();
        Dirty();
    }

    // --- Tablo ------------------------------------------------------------------------------
    private void OnCellValueChanged(object? sender, DataGridViewCellEventArgs e)
    {
        // Rows without a layer Tag and header cells are ignored; the model is only written through
        // the Tag.
        if (e.RowIndex < 0 || table.Rows[e.RowIndex].Tag is not SoilLayer layer) return;
        // The recompute is skipped during Reload (busy) and during the write the recompute itself
        // makes (computing), so setting the Eoed cell cannot re-enter this step.
        if (e.ColumnIndex >= 0 && !computing && !busy)
        {
            string kolon = table.Columns[e.ColumnIndex].Name;
            // E veya ν değişince ödometrik modül yeniden hesaplanır.
            if (kolon == afx.ajt.zc() || kolon == afx.ajt.zD())
            {
                OedometrikModulHesapla(table.Rows[e.RowIndex]);
            }
        }

        // ReadRow runs after the recompute so the freshly written Eoed value is copied into the
        // layer in the same pass.
        ReadRow(table.Rows[e.RowIndex], layer);
        // Only the first layer's stress state decides the tension crack, so only edits to row 0
        // need that check.
        if (e.RowIndex == 0) EnsureTensionCrackForTotalStress();
        UpdateRowEditability(table.Rows[e.RowIndex]);
        Dirty();
    }

    /// <summary>E&gt;0 ise ödometrik modül E ve ν'den hesaplanıp hücreye yazılır; hesaplanan değer
    /// mavi gösterilir ve girdiler ipucunda listelenir. Hesap istisna bildirirse değer yazılmaz,
    /// uyarı ipucu ve belge gösterilir.</summary>
    private void OedometrikModulHesapla(DataGridViewRow row)
    {
        // The two-argument ReadDouble returns 0 for an empty or unparsable cell, which makes the
        // guard below exit with the cell unchanged.
        double e = ReadDouble(row, afx.ajt.zc());
        double nu = ReadDouble(row, afx.ajt.zD());
        if (e <= 0) return;

        double eoed = SoilLayer.OedometrikModul(e, nu, out bool istisna);
        // A non-positive result leaves the current Eoed value and its tooltip as they are.
        if (eoed <= 0) return;

        // When the calculation reports an exception case, only a warning tooltip is set and the
        // documentation callback is invoked; the cell value is not replaced.
        if (istisna)
        {
            row.Cells[afx.ajt.zd()].ToolTipText = afx.ajt.zE();
            ShowDocumentation?.Invoke(afx.ajt.ze());
            return;
        }

        computing = true;
        try
        {
            // The value is rounded to a whole number, e.g. 12345.6 becomes 12346; Math.Round sends
            // exact halves to the even neighbour.
            row.Cells[afx.ajt.zd()].Value = Math.Round(eoed);
        }
        finally
        {
            // finally clears computing even if writing the cell throws, so later recomputes are
            // not blocked for good.
            computing = false;
        }
        row.Cells[afx.ajt.zd()].Style.ForeColor = System.Drawing.Color.FromArgb(20, 90, 160);
        row.Cells[afx.ajt.zd()].ToolTipText = afx.ajt.zF() + e.ToString(afx.ajt.CG()) + afx.ajt.zf()
                                              + nu.ToString(afx.ajt.hB()) + afx.ajt.zG()
                                              + afx.ajt.zg();
    }

    /// <summary>K₀ hücresi yalnız "K₀ manuel" işaretliyse düzenlenebilir; değilse sönük gösterilir.</summary>
    private static void UpdateRowEditability(DataGridViewRow row)
    {
        // A null or non-bool cell value counts as unchecked, which makes the K0 cell read-only.
        bool manuel = (row.Cells[afx.ajt.zH()].Value as bool?).GetValueOrDefault();
        SetCellReadOnly(row, afx.ajt.IB(), editable: manuel);
    }

    private static void SetCellReadOnly(DataGridViewRow row, string col, bool editable)
    {
        // Besides setting ReadOnly, the cell is styled white/black when editable and light
        // grey/grey when not.
        row.Cells[col].ReadOnly = !editable;
        row.Cells[col].Style.BackColor = editable
            ? System.Drawing.Color.White
            : System.Drawing.Color.FromArgb(238, 238, 238);
        row.Cells[col].Style.ForeColor = editable
            ? System.Drawing.Color.Black
            : System.Drawing.Color.FromArgb(140, 140, 140);
    }

    /// <summary>Renk sütunundaki butona tıklanınca renk seçme penceresi açılır; seçilen renk
    /// ColorHex'e yazılır.</summary>
    private void OnCellClick(object? sender, DataGridViewCellEventArgs e)
    {
        // The handler is attached to CellContentClick, so it reacts to clicks on the button in the
        // colour column of a row that has a layer Tag.
        if (e.RowIndex < 0 || table.Columns[e.ColumnIndex].Name != afx.ajt.zh() ||
            table.Rows[e.RowIndex].Tag is not SoilLayer layer)
        {
            return;
        }

        using var dialog = new ColorDialog();
        try
        {
            // An empty or invalid ColorHex throws here; the exception is swallowed and the dialog
            // opens with its own default colour.
            dialog.Color = System.Drawing.ColorTranslator.FromHtml(layer.ColorHex);
        }
        catch
        {
        }

        // Cancelling leaves both the layer and the cell untouched and does not mark the project
        // dirty.
        if (dialog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        // The chosen colour is stored as an HTML colour string, the same form ReloadCore parses
        // back to paint the cell background.
        layer.ColorHex = System.Drawing.ColorTranslator.ToHtml(dialog.Color);
        table.Rows[e.RowIndex].Cells[afx.ajt.zh()].Style.BackColor = dialog.Color;
        Dirty();
    }

    private void OnCellEnter(object? sender, DataGridViewCellEventArgs e)
    {
        // Guards against header and out-of-range indices before the column lookup.
        if (e.ColumnIndex < 0 || e.ColumnIndex >= table.Columns.Count)
        {
            return;
        }
        string col = table.Columns[e.ColumnIndex].Name;
        // The documentation key is a fixed prefix followed by the column's Name.
        ShowDocumentation?.Invoke(FieldDocumentation.Get(afx.ajt.zI() + col));
    }

    private void RefreshSpringVisibility()
    {
        var m = project!.AnalysisOptions.SpringMethod;
        // Eoed and Eu factor columns show only for Terzaghi, the cohesion factor only for
        // Onur1996, Menard modulus and alpha only for Menard1956; Balla1961, Vesic1962 and Winkler
        // show none of these, while E and ν stay visible for every method.
        bool terzaghi = m == SoilSpringMethod.Terzaghi;
        table.Columns[afx.ajt.zd()].Visible = terzaghi;
        table.Columns[afx.ajt.zi()].Visible = terzaghi;
        table.Columns[afx.ajt.zJ()].Visible = m == SoilSpringMethod.Onur1996;
        table.Columns[afx.ajt.zj()].Visible = m == SoilSpringMethod.Menard1956;
        table.Columns[afx.ajt.zK()].Visible = m == SoilSpringMethod.Menard1956;
        table.Columns[afx.ajt.zc()].Visible = true;
        table.Columns[afx.ajt.zD()].Visible = true;
    }

    private static void ReadRow(DataGridViewRow row, SoilLayer layer)
    {
        // Each field keeps its current model value when its cell is empty or does not parse, so a
        // blanked cell does not zero the layer.
        layer.Thickness = ReadDouble(row, afx.ajt.zk(), layer.Thickness);
        layer.Name = row.Cells[afx.ajt.gK()].Value?.ToString() ?? layer.Name;
        // Any text other than the total-stress label, including an empty cell, is read as
        // effective stress.
        layer.StressState = row.Cells[afx.ajt.xq()].Value?.ToString() == GerilmeEtiket(StressState.Toplam)
            ? StressState.Toplam
            : StressState.Efektif;
        layer.NaturalUnitWeight = ReadDouble(row, afx.ajt.zL(), layer.NaturalUnitWeight);
        layer.SaturatedUnitWeight = ReadDouble(row, afx.ajt.zl(), layer.SaturatedUnitWeight);
        layer.FrictionAngle = ReadDouble(row, afx.ajt.zM(), layer.FrictionAngle);
        layer.EffectiveCohesion = ReadDouble(row, afx.ajt.zm(), layer.EffectiveCohesion);
        layer.UndrainedShearStrength = ReadDouble(row, afx.ajt.zN(), layer.UndrainedShearStrength);
        // c_u'nun derinlikle artışı negatif olamaz.
        layer.UndrainedStrengthIncrease = Math.Max(0.0, ReadDouble(row, afx.ajt.zn(), layer.UndrainedStrengthIncrease));
        // Wall friction ratio is clamped to 0..1, e.g. 1.3 is stored as 1.0 and -0.2 as 0.0.
        layer.WallFrictionRatio = Math.Clamp(ReadDouble(row, afx.ajt.zO(), layer.WallFrictionRatio), 0.0, 1.0);
        layer.WallAdhesion = ReadDouble(row, afx.ajt.zo(), layer.WallAdhesion);
        layer.PoissonRatio = ReadDouble(row, afx.ajt.zD(), layer.PoissonRatio);
        layer.Ocr = ReadDouble(row, afx.ajt.zP(), layer.Ocr);
        layer.UseManualK0 = row.Cells[afx.ajt.zH()].Value is true;
        layer.YuksekBoslukSuyu = row.Cells[afx.ajt.zp()].Value is true;
        layer.K0 = ReadDouble(row, afx.ajt.IB(), layer.K0);
        layer.OedometricModulus = ReadDouble(row, afx.ajt.zd(), layer.OedometricModulus);
        layer.UndrainedModulusFactor = ReadDouble(row, afx.ajt.zi(), layer.UndrainedModulusFactor);
        layer.CohesionFactor = ReadDouble(row, afx.ajt.zJ(), layer.CohesionFactor);
        layer.YoungModulus = ReadDouble(row, afx.ajt.zc(), layer.YoungModulus);
        layer.MenardModulus = ReadDouble(row, afx.ajt.zj(), layer.MenardModulus);
        layer.MenardAlpha = ReadDouble(row, afx.ajt.zK(), layer.MenardAlpha);
    }

    private static double ReadDouble(DataGridViewRow row, string key)
    {
        // Parses with the current culture; a null cell fails TryParse and gives 0.
        return double.TryParse(row.Cells[key].Value?.ToString(), out double v) ? v : 0.0;
    }

    private static double ReadDouble(DataGridViewRow row, string key, double fallback)
    {
        return double.TryParse(row.Cells[key].Value?.ToString(), out double v) ? v : fallback;
    }

    /// <summary>
    /// EnsureSectionSoil is called on every access, then the active section's own list is returned,
    /// so adding or removing through it changes the model directly.
    /// </summary>
    private static List<SoilLayer> Layers(ProjectModel project)
    {
        var section = project.ActiveSection;
        project.EnsureSectionSoil(section);
        return section.SoilLayers;
    }

    private void Dirty()
    {
        // While Reload is running the callback is suppressed, so rebuilding the grid never marks
        // the project dirty.
        if (!busy)
        {
            markDirty?.Invoke();
        }
    }

    public void Reload()
    {
        busy = true;
        try
        {
            // finally clears busy even if the rebuild throws, otherwise all later edits would stop
            // being reported.
            ReloadCore();
        }
        finally
        {
            busy = false;
        }
    }

    private void ReloadCore()
    {
        var p = project!;
        int sil = Array.IndexOf(SpringMethods, p.AnalysisOptions.SpringMethod);
        // A spring method missing from SpringMethods is shown as Winkler; if this changes the
        // selected index, OnSpringMethod writes Winkler back into the options.
        if (sil < 0) sil = Array.IndexOf(SpringMethods, SoilSpringMethod.Winkler);
        yayYontemi.SelectedIndex = Math.Max(0, sil);
        RefreshSpringVisibility();

        // All rows are rebuilt from scratch, so per-row styling such as the blue Eoed text and its
        // tooltip is not kept.
        table.Rows.Clear();
        foreach (var layer in Layers(p))
        {
            // The values are positional and must follow the column order set in
            // InitializeComponent; the 24 arguments map one to one onto the 24 columns.
            int i = table.Rows.Add(
                layer.Number,                              // No
                layer.Thickness,                           // Kalınlık
                layer.Name,                                // Zemin (isim)
                GerilmeEtiket(layer.StressState),          // Gerilme Durumu
                layer.NaturalUnitWeight,                   // γ
                layer.SaturatedUnitWeight,                 // γₛₐₜ
                layer.FrictionAngle,                       // φꞌ
                layer.EffectiveCohesion,                   // cꞌ
                layer.UndrainedShearStrength,              // Su
                layer.UndrainedStrengthIncrease,           // ΔSu (derinlik artışı)
                layer.WallFrictionRatio,                   // Duvar sürtünme oranı
                layer.WallAdhesion,                        // Duvar adezyonu
                layer.PoissonRatio,                        // ν
                layer.Ocr,                                 // OCR
                layer.UseManualK0,                         // K₀ manuel
                layer.YuksekBoslukSuyu,                    // Yüksek boşluk suyu
                layer.K0,                                  // K₀
                layer.OedometricModulus,                   // Eₒₑ𝒹
                layer.UndrainedModulusFactor,              // Eu katsayısı
                layer.CohesionFactor,                      // Kohezyon katsayısı
                layer.YoungModulus,                        // E
                layer.MenardModulus,                       // Menard modülü
                layer.MenardAlpha,                         // Menard α
                Dil.C(afx.ajt.zC())                        // Renk
            );
            // The Tag links the row to its layer; every cell handler finds the layer through it.
            table.Rows[i].Tag = layer;
            try
            {
                // An empty or invalid ColorHex throws here and is ignored, leaving the cell's
                // default background.
                table.Rows[i].Cells[afx.ajt.zh()].Style.BackColor =
                    System.Drawing.ColorTranslator.FromHtml(layer.ColorHex);
            }
            catch
            {
            }

            UpdateRowEditability(table.Rows[i]);
        }

        // Runs after every rebuild so a layer list whose first layer changed to total stress still
        // switches the tension crack on.
        EnsureTensionCrackForTotalStress();
    }

    private void EnsureTensionCrackForTotalStress()
    {
        var p = project!;
        // İlk zemin katmanı Toplam Gerilme'ye geçtiğinde çekme çatlağı açılır ve suyla dolu kabul edilir.
        bool totalStress = Layers(p).Count > 0 && Layers(p)[0].StressState == StressState.Toplam;
        // Only a change from effective to total stress sets the crack flags; switching back to
        // effective leaves them on.
        if (totalStress && !gerilmeDurumuBaslangic)
        {
            p.ActiveSection.Excavation.TensionCrackEnabled = true;
            p.ActiveSection.Excavation.FillTensionCrackWithWater = true;
        }

        gerilmeDurumuBaslangic = totalStress;
    }

    /// <summary>
    /// Set edildiğinde "Zeminden Aktar" butonu görünür olur; tıklanınca bu eylem çağrılır.
    /// </summary>
    public Action? ZeminAktarimIsteyen
    {
        get => zeminAktarimIsteyen;
        set
        {
            zeminAktarimIsteyen = value;
            // The transfer button is shown only while an action is set; assigning null hides it
            // again.
            sevkButonu.Visible = value != null;
        }
    }

    private void ToTransfer(object? sender, EventArgs e)
    {
        zeminAktarimIsteyen?.Invoke();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Column Names set here are the keys used by every row.Cells lookup, and the order given to
    /// Columns.AddRange is the positional order ReloadCore fills; the library combo starts hidden
    /// and the transfer button stays hidden until ZeminAktarimIsteyen is assigned.
    /// </summary>
    private void InitializeComponent()
    {
        yayYontemiEtiket = new Label();
        yayYontemi = new ComboBox();
        yeniZeminButonu = new Button();
        zeminSilButonu = new Button();
        kutuphaneEtiket = new Label();
        kutuphaneZeminleri = new ComboBox();
        kutuphaneButonu = new Button();
        sevkButonu = new Button();
        table = new DataGridView();
        colNo = new DataGridViewTextBoxColumn();
        colKalinlik = new DataGridViewTextBoxColumn();
        colZemin = new DataGridViewTextBoxColumn();
        colGerilmeDurumu = new DataGridViewComboBoxColumn();
        colGamma = new DataGridViewTextBoxColumn();
        colGammaSat = new DataGridViewTextBoxColumn();
        colPhi = new DataGridViewTextBoxColumn();
        colC = new DataGridViewTextBoxColumn();
        colSu = new DataGridViewTextBoxColumn();
        colSuArtis = new DataGridViewTextBoxColumn();
        colDuvarSurtunme = new DataGridViewTextBoxColumn();
        colDuvarAdezyon = new DataGridViewTextBoxColumn();
        colPoisson = new DataGridViewTextBoxColumn();
        colOcr = new DataGridViewTextBoxColumn();
        colK0Manuel = new DataGridViewCheckBoxColumn();
        colYuksekBoslukSuyu = new DataGridViewCheckBoxColumn();
        colK0 = new DataGridViewTextBoxColumn();
        colEoed = new DataGridViewTextBoxColumn();
        colEuKatsayi = new DataGridViewTextBoxColumn();
        colKohezyonKatsayi = new DataGridViewTextBoxColumn();
        colE = new DataGridViewTextBoxColumn();
        colMenardModul = new DataGridViewTextBoxColumn();
        colMenardAlfa = new DataGridViewTextBoxColumn();
        colRenk = new DataGridViewButtonColumn();
        ((System.ComponentModel.ISupportInitialize)table).BeginInit();
        SuspendLayout();

        yayYontemiEtiket.Text = afx.ajt.zQ();
        yayYontemiEtiket.Location = new System.Drawing.Point(12, 15);
        yayYontemiEtiket.Size = new System.Drawing.Size(160, 20);
        yayYontemiEtiket.AutoSize = false;

        yayYontemi.Location = new System.Drawing.Point(176, 12);
        yayYontemi.Size = new System.Drawing.Size(160, 23);
        yayYontemi.DropDownStyle = ComboBoxStyle.DropDownList;
        yayYontemi.Items.AddRange(new object[] { afx.ajt.zq(), afx.ajt.zR(), afx.ajt.zr(), afx.ajt.zS(), afx.ajt.zs(), afx.ajt.zT() });

        yeniZeminButonu.Text = afx.ajt.zt();
        yeniZeminButonu.Location = new System.Drawing.Point(352, 11);
        yeniZeminButonu.Size = new System.Drawing.Size(110, 26);

        zeminSilButonu.Text = afx.ajt.zU();
        zeminSilButonu.Location = new System.Drawing.Point(468, 11);
        zeminSilButonu.Size = new System.Drawing.Size(130, 26);

        kutuphaneEtiket.Text = afx.ajt.zu();
        kutuphaneEtiket.Location = new System.Drawing.Point(614, 15);
        kutuphaneEtiket.Size = new System.Drawing.Size(100, 20);
        kutuphaneEtiket.AutoSize = false;

        kutuphaneZeminleri.Location = new System.Drawing.Point(718, 12);
        kutuphaneZeminleri.Size = new System.Drawing.Size(260, 23);
        kutuphaneZeminleri.Visible = false;
        kutuphaneZeminleri.DropDownStyle = ComboBoxStyle.DropDownList;

        kutuphaneButonu.Text = afx.ajt.zV();
        kutuphaneButonu.Location = new System.Drawing.Point(718, 11);
        kutuphaneButonu.Size = new System.Drawing.Size(200, 26);

        sevkButonu.Text = afx.ajt.zv();
        sevkButonu.Location = new System.Drawing.Point(1156, 11);
        sevkButonu.Size = new System.Drawing.Size(240, 26);
        sevkButonu.Visible = false;

        table.Location = new System.Drawing.Point(12, 46);
        table.Size = new System.Drawing.Size(1476, 420);
        table.AllowUserToAddRows = false;
        table.AllowUserToDeleteRows = false;
        table.RowHeadersVisible = false;
        table.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
        table.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        table.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

        AutoScroll = false;
        Size = new System.Drawing.Size(1506, 480);

        Controls.Add(yayYontemiEtiket);
        yayYontemi.SelectedIndexChanged += OnSpringMethod;
        Controls.Add(yayYontemi);
        yeniZeminButonu.Click += YeniZemin;
        Controls.Add(yeniZeminButonu);
        zeminSilButonu.Click += DeleteLayer;
        Controls.Add(zeminSilButonu);
        Controls.Add(kutuphaneEtiket);
        Controls.Add(kutuphaneZeminleri);
        kutuphaneButonu.Click += SoilLibrary;
        Controls.Add(kutuphaneButonu);
        sevkButonu.Click += ToTransfer;
        Controls.Add(sevkButonu);

        table.CellValueChanged += OnCellValueChanged;
        table.CellEnter += OnCellEnter;
        table.CellContentClick += OnCellClick;
        table.Columns.AddRange(new DataGridViewColumn[]
        {
            colNo, colKalinlik, colZemin, colGerilmeDurumu, colGamma, colGammaSat, colPhi, colC, colSu,
            colSuArtis, colDuvarSurtunme, colDuvarAdezyon, colPoisson, colOcr, colK0Manuel,
            colYuksekBoslukSuyu, colK0, colEoed, colEuKatsayi, colKohezyonKatsayi, colE,
            colMenardModul, colMenardAlfa, colRenk
        });

        colNo.HeaderText = afx.ajt.@in();
        colNo.Name = afx.ajt.iO();
        colKalinlik.HeaderText = afx.ajt.zW();
        colKalinlik.Name = afx.ajt.zk();
        colZemin.HeaderText = afx.ajt.b();
        colZemin.Name = afx.ajt.gK();
        colGerilmeDurumu.HeaderText = afx.ajt.Im();
        colGerilmeDurumu.Name = afx.ajt.xq();
        colGerilmeDurumu.FlatStyle = FlatStyle.Flat;
        colGamma.HeaderText = afx.ajt.zw();
        colGamma.Name = afx.ajt.zL();
        colGammaSat.HeaderText = afx.ajt.zX();
        colGammaSat.Name = afx.ajt.zl();
        colPhi.HeaderText = afx.ajt.zx();
        colPhi.Name = afx.ajt.zM();
        colC.HeaderText = afx.ajt.zY();
        colC.Name = afx.ajt.zm();
        colSu.HeaderText = afx.ajt.zy();
        colSu.Name = afx.ajt.zN();
        colSuArtis.HeaderText = afx.ajt.zZ();
        colSuArtis.Name = afx.ajt.zn();
        colDuvarSurtunme.HeaderText = afx.ajt.zz();
        colDuvarSurtunme.Name = afx.ajt.zO();
        colDuvarAdezyon.HeaderText = afx.ajt.aAA();
        colDuvarAdezyon.Name = afx.ajt.zo();
        colPoisson.HeaderText = afx.ajt.aAa();
        colPoisson.Name = afx.ajt.zD();
        colOcr.HeaderText = afx.ajt.aAB();
        colOcr.Name = afx.ajt.zP();
        colK0Manuel.HeaderText = afx.ajt.aAb();
        colK0Manuel.Name = afx.ajt.zH();
        colYuksekBoslukSuyu.HeaderText = afx.ajt.aAC();
        colYuksekBoslukSuyu.Name = afx.ajt.zp();
        colYuksekBoslukSuyu.ToolTipText = afx.ajt.aAc();
        colK0.HeaderText = afx.ajt.IB();
        colK0.Name = afx.ajt.IB();
        colEoed.HeaderText = afx.ajt.aAD();
        colEoed.Name = afx.ajt.zd();
        colEuKatsayi.HeaderText = afx.ajt.aAd();
        colEuKatsayi.Name = afx.ajt.zi();
        colKohezyonKatsayi.HeaderText = afx.ajt.zJ();
        colKohezyonKatsayi.Name = afx.ajt.zJ();
        colE.HeaderText = afx.ajt.aAE();
        colE.Name = afx.ajt.zc();
        colMenardModul.HeaderText = afx.ajt.aAe();
        colMenardModul.Name = afx.ajt.zj();
        colMenardAlfa.HeaderText = afx.ajt.aAF();
        colMenardAlfa.Name = afx.ajt.zK();
        colRenk.HeaderText = afx.ajt.aAf();
        colRenk.Name = afx.ajt.zh();
        colRenk.UseColumnTextForButtonValue = true;

        Controls.Add(table);
        Name = afx.ajt.aAG();
        ((System.ComponentModel.ISupportInitialize)table).EndInit();
        ResumeLayout(false);
    }
}
