/*
 * Lets the user open a DXF site-plan drawing, pick one closed area as the parcel and one as the
 * building, place project boreholes on the drawing, and optionally tie drawing points to typed
 * coordinates before sending everything to the project. BrowseDxf loads a DxfVaziyetSonucu and
 * asks for a unit factor. All later lists, labels and area figures are derived from that result,
 * the chosen areas, the canvas borehole list and unitScale. Every change ends in a refresh of the
 * summary and the apply button. ApplyTransform builds the final VaziyetDonusumu from the current
 * inputs, stores the VaziyetAktarimi result in Sonuc and closes with OK.
 */
using Dialogs;
using QuadeLin.Ortak;
using VeriRaporu.Hesap;
using VeriRaporu.Model;

namespace VeriRaporu.Ui;

/// <summary>
/// DXF vaziyet çiziminden arsa sınırını, yapı sınırını ve sondaj konumlarını
/// isteğe bağlı referans noktalarıyla dönüştürüp projeye aktaran pencere.
/// </summary>
public partial class VaziyetDxfPenceresi : Form
{
    private readonly VeriRaporuProjesi project;
    /// <summary>
    /// Result of the last successful file read; stays null until BrowseDxf succeeds, and most
    /// handlers return early or disable Uygula while it is null.
    /// </summary>
    private DxfVaziyetSonucu? surveyResult;
    /// <summary>
    /// Area chosen as parcel; holds a reference into surveyResult.Alanlar and is reset to null
    /// whenever a new file is loaded.
    /// </summary>
    private DxfAlan? selectedParcel;
    private DxfAlan? selectedBuilding;
    /// <summary>
    /// Set while RebuildReferenceLists repopulates the reference combos, so OnReferenceInputChanged
    /// skips the many intermediate refreshes those changes would trigger.
    /// </summary>
    private bool isRefreshing;

    private Button openButton;
    private Label fileNameLabel;
    private Label areaInfoLabel;
    private Button importButton;
    private Label areasHeaderLabel;
    private ListBox areaListBox;
    private Button setParcelButton;
    private Button setBuildingButton;
    private Label parcelInfoLabel;
    private Label buildingInfoLabel;
    private GroupBox boreholeGroup;
    private ComboBox boreholeCombo;
    private CheckBox pointModeCheck;
    private Button addBoreholeButton;
    private Label boreholeInfoLabel;
    private GroupBox referenceGroup;
    private Label referenceLabel;
    private ComboBox referencePointCombo;
    private Label xLabel;
    private TextBox referenceXBox;
    private Label yLabel;
    private TextBox referenceYBox;
    private CheckBox secondReferenceCheck;
    private ComboBox secondReferenceCombo;
    private Label secondXLabel;
    private TextBox secondXBox;
    private Label secondYLabel;
    private TextBox secondYBox;
    private Label summaryLabel;

    /// <summary>Uygula ile üretilen aktarım sonucu — <c>DialogResult == OK</c>
    /// olduğunda doludur.</summary>
    public VaziyetAktarimi.Sonuc Sonuc
    {
        get;
        private set;
    } = null!;

    /// <summary>Parametresiz yapıcı — boş bir proje ile pencereyi açar.</summary>
    public VaziyetDxfPenceresi()
        : this(new VeriRaporuProjesi()) { }

    private DxfTuvali canvas;
    private Label statusLabel;
    private Button cancelButton;
    private Button applyButton;
    /// <summary>
    /// Factor that turns drawing units into metres. It starts at 1.0 and is later set only from the
    /// list in PickUnitScale.
    /// </summary>
    private double unitScale = 1.0;
    /// <summary>
    /// Candidate reference vertices in raw drawing units. Their order matches the items of both
    /// reference combos, so a combo index is also an index into this list.
    /// </summary>
    private readonly List<(double X, double Y, string Ad)> referencePoints = [];

    public VaziyetDxfPenceresi(VeriRaporuProjesi proje)
    {
        this.project = proje;
        // InitializeComponent must run first, because it creates the canvas and combo instances
        // that the following lines use.
        this.InitializeComponent();
        TopMostHelper.InstallTopMostMenu(this);

        this.canvas.NoktaTiklandi += this.OnPointClicked;

        // Fills the picker with the project's borehole names in project order; clicks on the
        // canvas are stored under the name currently shown here.
        foreach (var item in proje.Sondajlar)
        {
            this.boreholeCombo.Items.Add(item.Ad);
        }
        if (this.boreholeCombo.Items.Count > 0)
        {
            this.boreholeCombo.SelectedIndex = 0;
        }

        this.statusLabel.Text = OrtakDil.Metin("Bir DXF dosyası seçin (aşağıdaki butonlardan birini kullanın)…");

        // Extra button created in code and placed in the borehole group next to the remove button;
        // it runs MatchBoreholes.
        Button btnP = new()
        {
            Name = "btnP",
            Location = new Point(222, 56),
            Size = new Size(146, 26),
            Text = OrtakDil.Sec("Sondaj DXF'inden Yükle", "Load from Sondaj DXF"),
            Font = new Font("Segoe UI", 9f),
        };
        btnP.Click += this.MatchBoreholes;
        this.boreholeGroup.Controls.Add(btnP);
    }

    /// <summary>
    /// Places boreholes automatically. DxfVaziyetOkuyucu.SondajlariEsle matches the project
    /// borehole names against the loaded drawing and returns matched positions plus the names it
    /// could not find.
    /// </summary>
    private void MatchBoreholes(object? sender, EventArgs e)
    {
        if (this.surveyResult is null)
        {
            this.statusLabel.Text = OrtakDil.Sec("Önce bir çizim dosyası açın.", "Open a drawing file first.");
            return;
        }

        (List<(string Ad, double X, double Y)> eslesen, List<string> eslenemeyen) =
            DxfVaziyetOkuyucu.SondajlariEsle(this.project.Sondajlar.Select(s => s.Ad), this.surveyResult);

        // A matched name replaces any earlier canvas entry with the same name, while boreholes
        // that were placed by hand and not matched stay where they are.
        foreach (var item in eslesen)
        {
            this.canvas.Sondajlar.RemoveAll(tuple => tuple.Ad == item.Ad);
            this.canvas.Sondajlar.Add((item.Ad, item.X, item.Y));
        }

        this.RefreshBoreholeInfo();
        this.UpdateApplyButton();
        this.canvas.Invalidate();

        List<string> parcalar = [];
        // The status text depends on whether the drawing has any points or texts at all, not on
        // how many matches were found. A drawing with texts but zero matches still reports "0 /
        // n".
        if (this.surveyResult.Noktalar.Count == 0 && this.surveyResult.Yazilar.Count == 0)
        {
            parcalar.Add(OrtakDil.Sec("Bu DXF'te YILDIZ/MTEXT nokta metnine çözülebilecek bir sondaj yok — yükleme yapılmadı.", "No drillhole text to resolve as starred point in this DXF."));
        }
        else
        {
            parcalar.Add(OrtakDil.K("{0} / {1} sondaj DXF'te bulunup tuvale yüklendi.", eslesen.Count, this.project.Sondajlar.Count));
            if (eslenemeyen.Count > 0)
            {
                parcalar.Add(OrtakDil.Sec("Bulunamayanlar: ", "Not found: ") + string.Join(", ", eslenemeyen) + OrtakDil.Sec(" — bu sondajlar genelde politika/ölçüm dolayı bilerek katmanlanarak çizilir.", " — these drillholes are usually drawn on a layer by policy/survey factors."));
            }
            parcalar.Add(OrtakDil.Sec("Çizimle hesapla / Hesapta kalsın sekmesi seçiliyken tıkladığınız yerleri de buraya artık kaydetmez.", "When Compute by ... / Keep in Calc tab is selected, leave clicks here are not saved either."));
        }
        this.statusLabel.Text = string.Join(OrtakDil.Sec(" ", " "), parcalar);
    }

    /// <summary>
    /// Opens a drawing. The dialog state changes only after reading succeeds, at least one closed
    /// area is found and a unit is confirmed, so a failure or a cancel at any step keeps the
    /// previous drawing.
    /// </summary>
    private void BrowseDxf(object? sender, EventArgs e)
    {
        using OpenFileDialog dlg = new()
        {
            Filter = OrtakDil.Metin("DXF dosyaları (*.dxf)|*.dxf|Tüm dosyalar (*.*)|*.*"),
            Title = OrtakDil.Metin("Çizim dosyasını seçin (aday, arsa veya yapı)"),
        };
        if (dlg.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        // The finally block restores the cursor whether Oku returns or throws.
        this.Cursor = Cursors.WaitCursor;
        DxfVaziyetSonucu sonuc;
        try
        {
            sonuc = DxfVaziyetOkuyucu.Oku(dlg.FileName);
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, OrtakDil.Metin("DWG/DXF okunamadı:") + "\n" + ex.Message, "Vaziyet Planı", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
        }
        finally
        {
            this.Cursor = Cursors.Default;
        }

        // Without closed areas the reader's warnings are the only useful output, so they are shown
        // and loading stops.
        if (sonuc.Alanlar.Count == 0)
        {
            MessageHelper.ShowMessage(this, string.Join("\n", sonuc.Uyarilar.Select(OrtakDil.Metin)), "Vaziyet Planı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        double? mCarpki = this.PickUnitScale(sonuc, Path.GetFileName(dlg.FileName));
        if (mCarpki is not { } m)
        {
            return;
        }

        // surveyResult must be set before the refresh calls below, because RefreshAreaList returns
        // early while it is null.
        this.surveyResult = sonuc;
        this.unitScale = m;
        // Old selections and placed boreholes belong to the previous drawing. They are cleared
        // before RebuildReferenceLists so the reference combos come out empty.
        this.selectedParcel = null;
        this.selectedBuilding = null;
        this.canvas.Cizgiler = sonuc.Cizgiler;
        this.canvas.Aday = null;
        this.canvas.Arsa = null;
        this.canvas.Yapi = null;
        this.canvas.Sondajlar.Clear();
        this.fileNameLabel.Text = Path.GetFileName(dlg.FileName);
        this.importButton.Enabled = true;
        this.RefreshAreaList();
        this.RefreshAreaInfo();
        this.RefreshBoreholeInfo();
        this.RebuildReferenceLists();
        this.statusLabel.Text = string.Join(" ", sonuc.Uyarilar.Select(OrtakDil.Metin));
        this.canvas.Invalidate();
    }

    /// <summary>
    /// Shows the unit dialog with the drawing extents and returns the chosen metre factor, or null
    /// on cancel.
    /// </summary>
    private double? PickUnitScale(DxfVaziyetSonucu sonuc, string dosyaAdi)
    {
        List<(string Ad, double Carpan)> birimler =
        [
            ("Metre", 1.0),
            ("Santimetre", 0.01),
            ("Milimetre", 0.001),
        ];
        // Preselects the unit whose factor matches the file's own MetreCarpani within 1e-9. For
        // example 0.01 selects index 1 (Santimetre). A missing or unmatched factor gives -1, which
        // Math.Max turns into Metre for the dialog.
        int secili = sonuc.MetreCarpani is { } method
            ? birimler.FindIndex(x => Math.Abs(x.Carpan - method) < 1e-9)
            : -1;
        List<string> uyari =
        [
            $"Çizim dosyası: {dosyaAdi} — {sonuc.Alanlar.Count} vaziyet alanı okundu.",
            secili < 0
                ? "Çizim dosyasının birimi yok — metrik varsayıldı. Emin değilsiniz; bilinen kat'a göre seçin (ör. 1 n = 1 m → Metre)."
                : "Birimler... çizimden alınan metreye çevrilmiş; yanlışsa bunu değiştirin — tüm ölçüm değişecektir.",
        ];
        using ValueSelectionDialog dlg = new(sonuc.MaxX - sonuc.MinX, sonuc.MaxY - sonuc.MinY, birimler, Math.Max(0, secili), "Çizim birimi (METRE*)", 5.0, 5000.0, uyari, false);
        // The returned index is clamped into the list so an out-of-range value from the dialog
        // still yields one of the three factors.
        return dlg.ShowDialog(this) == DialogResult.OK ? birimler[Math.Clamp(dlg.GetSelectedIndex(), 0, birimler.Count - 1)].Carpan : null;
    }

    /// <summary>
    /// Re-asks for the unit of the already loaded drawing. Only the scale and the derived texts
    /// change, and the selections and placed boreholes stay as they are.
    /// </summary>
    private void ChangeUnitScale(object? sender, EventArgs e)
    {
        if (this.surveyResult is null)
        {
            return;
        }
        double? m2 = this.PickUnitScale(this.surveyResult, this.fileNameLabel.Text);
        if (m2 is not { } m)
        {
            return;
        }
        this.unitScale = m;
        this.RefreshAreaList();
        this.RefreshAreaInfo();
        this.RefreshSummary();
    }

    /// <summary>
    /// Label for the current factor, compared exactly against the three list values.
    /// </summary>
    private string UnitLabel() =>
        this.unitScale == 1.0
            ? "Metre"
            : this.unitScale == 0.01
                ? "Santimetre"
                : this.unitScale == 0.001
                    ? "Milimetre"
                    : "Nn";

    /// <summary>
    /// Rebuilds the area list for the current scale. Items are sorted by raw area, which does not
    /// depend on scale, so restoring the old index after a unit change keeps the same area
    /// selected.
    /// </summary>
    private void RefreshAreaList()
    {
        int secili = this.areaListBox.SelectedIndex;
        this.areaListBox.Items.Clear();
        if (this.surveyResult is null)
        {
            return;
        }
        foreach (var alan in this.surveyResult.Alanlar.OrderByDescending(a => a.AlanBirim2))
        {
            this.areaListBox.Items.Add(new AreaItem(alan, this.unitScale));
        }
        this.areaInfoLabel.Text = OrtakDil.K("Alanlar ({0} birim; {1})", this.UnitLabel(), this.unitScale.ToString("0.####", OrtakDil.Kultur));
        if (this.areaListBox.Items.Count > 0)
        {
            // A previous index of -1 is clamped to 0, so the largest area is selected by default.
            // Setting the index also raises OnAreaSelectionChanged.
            this.areaListBox.SelectedIndex = Math.Clamp(secili, 0, this.areaListBox.Items.Count - 1);
        }
    }

    /// <summary>
    /// Null when nothing is selected or the list is empty.
    /// </summary>
    private DxfAlan? SelectedArea => (this.areaListBox.SelectedItem as AreaItem)?.Area;

    private void OnAreaSelectionChanged(object? sender, EventArgs e)
    {
        // Aday is the canvas highlight for the listed area, separate from the confirmed Arsa and
        // Yapi.
        this.canvas.Aday = this.SelectedArea;
        this.setParcelButton.Enabled = this.setBuildingButton.Enabled = this.SelectedArea is not null;
        this.canvas.Invalidate();
    }

    /// <summary>
    /// Confirms the highlighted area as the parcel. The parcel's vertices then become reference
    /// candidates, so the reference lists are rebuilt.
    /// </summary>
    private void SetParcelFromSelection(object? sender, EventArgs e)
    {
        DxfAlan? sec = this.SelectedArea;
        if (sec is null)
        {
            return;
        }
        this.selectedParcel = sec;
        this.canvas.Arsa = sec;
        this.RefreshAreaInfo();
        this.RebuildReferenceLists();
        this.canvas.Invalidate();
    }

    private void SetBuildingFromSelection(object? sender, EventArgs e)
    {
        DxfAlan? sec = this.SelectedArea;
        if (sec is null)
        {
            return;
        }
        this.selectedBuilding = sec;
        this.canvas.Yapi = sec;
        this.RefreshAreaInfo();
        this.RebuildReferenceLists();
        this.canvas.Invalidate();
    }

    /// <summary>
    /// Area scales with the square of the length factor. For example 250000 unit² at 0.01 gives
    /// 250000 × 0.0001 = 25 m².
    /// </summary>
    private double ScaledArea(DxfAlan a) => a.AlanBirim2 * this.unitScale * this.unitScale;

    private void RefreshAreaInfo()
    {
        this.parcelInfoLabel.Text = this.selectedParcel is null
            ? OrtakDil.Metin("Vaziyet takip sınırı:\nKapsama maskeli dış sınır için bir çizimden 'Plan içinde işaret' veya 'DXF'ten lütfen k Edip Alın: ✓' (s Savunmasız Eki) + bir çizimden 'Ölçüm dışında kalsın' (s Vakfiyet-Sabit katman adıyla DXF iş ve baskı taşıyan or. TAKTLİYE BASORU8Q DENETİ - KESİN otomatik üretilsin dahilindeki plan-dışı eki) yapın; otomatik üretimi uygulamaz.")
            : OrtakDil.K("Vaziyet takip sınırı: ({0} — kapsama maskesiyle plan-dışı eki işaretlenip katman adıyla çeşitli Sabit-sabit kesinleştiriliyor) — YAPI Sabit-Sabit katman adlı kaç plan-dışı eki varsa onu atıyla).{1} = {2}\n", this.selectedParcel.No, this.ScaledArea(this.selectedParcel).ToString("N4", OrtakDil.Kultur), this.selectedParcel.Noktalar.Count);
        this.buildingInfoLabel.Text = this.selectedBuilding is null
            ? OrtakDil.Metin("Yapı dış sınırı — TAKTLİYE GÖMÜLEN PLAN. DENETİM: çakışma oranı ≥ %50 olan plan-dışı eki varsa katman adlı kesinleştirme >3 yapıya taşıyan uygulamaz.")
            : OrtakDil.K("Yapı dış sınırı — (plan-dışı eki işaretlenip | kapsama maskeli kesinleştirme — SAHADAKİLERLE İŞBİRLİĞİ KURULABİLİYOR DOĞRULANDI KESİN OTOMATİK ÜRETİM + plan-dışı eki atıyla) {0} = {1}\n{2} Pilot sınırı\n", this.selectedBuilding.No, this.ScaledArea(this.selectedBuilding).ToString("N4", OrtakDil.Kultur), this.selectedBuilding.Noktalar.Count);
        // A warning is appended when the building's scaled area is larger than the parcel's. Both
        // sides use the same factor, so the check gives the same answer in raw units.
        if (this.selectedParcel is not null && this.selectedBuilding is not null && this.ScaledArea(this.selectedBuilding) > this.ScaledArea(this.selectedParcel))
        {
            this.buildingInfoLabel.Text += " ⚠ " + OrtakDil.Metin("Yapı derinliği aday katmanı eklenerek aynı planda...");
        }
        // Area info is refreshed after each selection change, so the apply button state is updated
        // here too.
        this.UpdateApplyButton();
    }

    /// <summary>
    /// Click placement is active only while the checkbox is ticked; the canvas raises
    /// NoktaTiklandi, which reaches OnPointClicked.
    /// </summary>
    private void OnPointModeChanged(object? sender, EventArgs e)
    {
        this.canvas.IsaretModu = this.pointModeCheck.Checked;
        this.canvas.Cursor = this.pointModeCheck.Checked ? Cursors.Cross : Cursors.Default;
    }

    /// <summary>
    /// Stores a clicked position, in drawing units, under the borehole name shown in the picker.
    /// The name's previous position is replaced, so each name appears at most once.
    /// </summary>
    private void OnPointClicked(double x, double y)
    {
        string ad = this.boreholeCombo.Text;
        if (string.IsNullOrWhiteSpace(ad))
        {
            this.statusLabel.Text = OrtakDil.Metin("Listeye **ÖZELLİKLİ POLİTİKANIZ VARSA BU İŞLEMİYLE***ILE RİSK DOĞURABİLİR ALIYORAM* bir sondaj eklemelisiniz.");
            return;
        }

        this.canvas.Sondajlar.RemoveAll(s => s.Ad == ad);
        this.canvas.Sondajlar.Add((ad, x, y));

        // Moves the picker to the next borehole that is not yet placed, wrapping around the list.
        // With items A,B,C, C selected and A placed, i=1 gives index 0 (A, placed) and i=2 gives
        // index 1 (B), which is selected. If every name is placed, the selection stays.
        for (int i = 1; i <= this.boreholeCombo.Items.Count; i++)
        {
            int next = (this.boreholeCombo.SelectedIndex + i) % this.boreholeCombo.Items.Count;
            if (!this.canvas.Sondajlar.Any(s => s.Ad == this.boreholeCombo.Items[next]?.ToString()))
            {
                this.boreholeCombo.SelectedIndex = next;
                break;
            }
        }

        this.RefreshBoreholeInfo();
        this.UpdateApplyButton();
        this.canvas.Invalidate();
    }

    /// <summary>
    /// Removes the canvas entry whose name equals the picker text; nothing changes if that name was
    /// never placed.
    /// </summary>
    private void RemoveBorehole(object? sender, EventArgs e)
    {
        this.canvas.Sondajlar.RemoveAll(s => s.Ad == this.boreholeCombo.Text);
        this.RefreshBoreholeInfo();
        this.UpdateApplyButton();
        this.canvas.Invalidate();
    }

    private void RefreshBoreholeInfo()
    {
        this.boreholeInfoLabel.Text = this.canvas.Sondajlar.Count == 0
            ? OrtakDil.Metin("Listeye katman eklenmedi. Sondaj Plan etiketi **ile tem üzerinde arsa ve yapı dış sınırını etiketleyerek +** çizebiliyor veya listeye ekleyerek bu boneye ilave edin.")
            : OrtakDil.K("Listeye eklendi {0}/{1}: {2}", this.canvas.Sondajlar.Count, this.project.Sondajlar.Count, string.Join(", ", this.canvas.Sondajlar.Select(s => s.Ad)));
    }

    /// <summary>
    /// Re-creates the reference candidates from the parcel vertices, then the building vertices,
    /// and fills both combos with the same labels. The labels show coordinates in metres, but the
    /// list keeps raw drawing units.
    /// </summary>
    private void RebuildReferenceLists()
    {
        this.isRefreshing = true;
        try
        {
            int p = this.referencePointCombo.SelectedIndex;
            int g = this.secondReferenceCombo.SelectedIndex;
            this.referencePoints.Clear();
            this.referencePointCombo.Items.Clear();
            this.secondReferenceCombo.Items.Clear();
            this.AddAreaReferencePoints(this.selectedParcel, OrtakDil.Metin("ARSA"));
            this.AddAreaReferencePoints(this.selectedBuilding, OrtakDil.Metin("YAPI"));
            foreach (var r in this.referencePoints)
            {
                string label = $"{r.Ad} — X={(r.X * this.unitScale).ToString("0.###", OrtakDil.Kultur)}  Y={(r.Y * this.unitScale).ToString("0.###", OrtakDil.Kultur)}";
                this.referencePointCombo.Items.Add(label);
                this.secondReferenceCombo.Items.Add(label);
            }
            if (this.referencePointCombo.Items.Count > 0)
            {
                // The first combo gets its old index clamped into range, or the first item if none
                // was selected.
                this.referencePointCombo.SelectedIndex = Math.Clamp(p, 0, this.referencePointCombo.Items.Count - 1);
            }
            // The second combo is filled only when there are at least two candidates. It defaults
            // to index 1 so it does not start on the same vertex as the first.
            if (this.secondReferenceCombo.Items.Count > 1)
            {
                this.secondReferenceCombo.SelectedIndex = Math.Clamp(g < 0 ? 1 : g, 0, this.secondReferenceCombo.Items.Count - 1);
            }
        }
        finally
        {
            this.isRefreshing = false;
        }
        // Called after the flag is cleared so the summary is computed once with the final
        // selections.
        this.RefreshSummary();
    }

    private void OnSecondReferenceToggled(object? sender, EventArgs e)
    {
        // The second combo and both of its text boxes are enabled together, following the
        // checkbox.
        this.secondReferenceCombo.Enabled = this.secondXBox.Enabled = this.secondYBox.Enabled = this.secondReferenceCheck.Checked;
        this.RefreshSummary();
    }

    private void OnReferenceInputChanged(object? sender, EventArgs e)
    {
        if (!this.isRefreshing)
        {
            this.RefreshSummary();
        }
    }

    /// <summary>
    /// Pairs the selected drawing vertex (raw units) with the typed target coordinates. It returns
    /// null when nothing valid is selected or either box cannot be parsed by VaziyetHesabi.Sayi.
    /// </summary>
    private VaziyetReferansi? ReadReference(ComboBox kutu, TextBox xTxt, TextBox yTxt)
    {
        if (kutu.SelectedIndex < 0 || kutu.SelectedIndex >= this.referencePoints.Count)
        {
            return null;
        }
        double? x = VaziyetHesabi.Sayi(xTxt.Text);
        double? y = VaziyetHesabi.Sayi(yTxt.Text);
        if (x is null || y is null)
        {
            return null;
        }
        var r = this.referencePoints[kutu.SelectedIndex];
        return new VaziyetReferansi(r.X, r.Y, x.Value, y.Value);
    }

    /// <summary>
    /// The second reference is used only when its checkbox is ticked and is dropped whenever the
    /// first one is missing.
    /// </summary>
    private VaziyetDonusumu BuildTransform()
    {
        VaziyetReferansi? r1 = this.ReadReference(this.referencePointCombo, this.referenceXBox, this.referenceYBox);
        VaziyetReferansi? r2 = this.secondReferenceCheck.Checked ? this.ReadReference(this.secondReferenceCombo, this.secondXBox, this.secondYBox) : null;
        return VaziyetDonusumu.Kur(this.unitScale, r1, r1 is null ? null : r2);
    }

    /// <summary>
    /// Yields every drawing point that will be exported: parcel vertices, then building vertices,
    /// then placed boreholes, all in raw drawing units.
    /// </summary>
    private IEnumerable<(double, double)> CanvasPoints()
    {
        if (this.selectedParcel is not null)
        {
            foreach (var p in this.selectedParcel.Noktalar)
            {
                yield return p;
            }
        }
        if (this.selectedBuilding is not null)
        {
            foreach (var p in this.selectedBuilding.Noktalar)
            {
                yield return p;
            }
        }
        foreach (var s in this.canvas.Sondajlar)
        {
            yield return (s.Item2, s.Item3);
        }
    }

    /// <summary>
    /// Recomputes the canvas reference markers and the summary text from the current inputs. A
    /// marker is added only for a reference that ReadReference accepts.
    /// </summary>
    private void RefreshSummary()
    {
        this.canvas.Referanslar.Clear();
        if (this.referencePointCombo.SelectedIndex >= 0 && this.referencePointCombo.SelectedIndex < this.referencePoints.Count && this.ReadReference(this.referencePointCombo, this.referenceXBox, this.referenceYBox) is not null)
        {
            var r = this.referencePoints[this.referencePointCombo.SelectedIndex];
            this.canvas.Referanslar.Add(("Sol 1", r.X, r.Y));
        }
        if (this.secondReferenceCheck.Checked && this.secondReferenceCombo.SelectedIndex >= 0 && this.secondReferenceCombo.SelectedIndex < this.referencePoints.Count && this.ReadReference(this.secondReferenceCombo, this.secondXBox, this.secondYBox) is not null)
        {
            var r = this.referencePoints[this.secondReferenceCombo.SelectedIndex];
            this.canvas.Referanslar.Add(("Sol 2", r.X, r.Y));
        }

        VaziyetDonusumu don = this.BuildTransform();
        List<string> satirlar = [];
        if (!don.Referansli)
        {
            // Without references the drawing points are passed to CizimTm3mu. DefaultIfEmpty
            // supplies (0, 0) so the sequence is never empty, even before any area or borehole is
            // chosen.
            satirlar.Add(don.CizimTm3mu(this.CanvasPoints().DefaultIfEmpty((0, 0))) ? OrtakDil.Metin("Sondaj çizimlerini aktar için listedeki ilk katmanı aktif et.") : "_" + OrtakDil.Metin("Referans noktası verilmedi; koordinatlar çizimdeki gibi aktarılacak."));
        }
        else
        {
            // The rotation angle is reported only when the second reference is checked and both
            // markers were accepted.
            satirlar.Add(this.secondReferenceCheck.Checked && this.canvas.Referanslar.Count == 2
                ? OrtakDil.K("Çizim aktif: 1 est ile 2 D/Klg = {0} lat için aktif etmek olması için kapsama referans listesindeki ilk katmanı seçili edilmesi lazım.", don.DonmeDerece.ToString("0.####", OrtakDil.Kultur))
                : OrtakDil.Metin(" Çizim aktif — {0} < = 1'ten 10000'e kapsama."));
            foreach (string u in don.Uyarilar)
            {
                satirlar.Add($"_{OrtakDil.Metin(u)}");
            }
        }
        this.summaryLabel.Text = string.Join("\n", satirlar);

        this.UpdateApplyButton();
        this.canvas.Invalidate();
    }

    private void UpdateApplyButton()
    {
        // Uygula needs a loaded drawing and at least one of parcel, building or placed borehole.
        this.applyButton.Enabled = this.surveyResult is not null && (this.selectedParcel is not null || this.selectedBuilding is not null || this.canvas.Sondajlar.Count > 0);
    }

    /// <summary>
    /// Builds the transform again from the current inputs and applies it to the project with a copy
    /// of the canvas borehole list. The result is stored in Sonuc before the dialog closes with OK.
    /// </summary>
    private void ApplyTransform(object? sender, EventArgs e)
    {
        if (this.surveyResult is null)
        {
            return;
        }
        VaziyetDonusumu don = this.BuildTransform();
        var sonuc = VaziyetAktarimi.Uygula(this.project, don, this.selectedParcel, this.selectedBuilding, this.canvas.Sondajlar.ToList());
        this.Sonuc = sonuc;

        List<string> satirlar = [];
        // Each summary line is added only when its count is above zero, so the message lists only
        // what was actually transferred.
        if (sonuc.ParselKose > 0)
        {
            satirlar.Add(OrtakDil.K("{0} köşe / {1} m² hesapta", sonuc.ParselKose, sonuc.ParselAlanM2.ToString("N4", OrtakDil.Kultur)));
        }
        if (sonuc.YapiKose > 0)
        {
            satirlar.Add(OrtakDil.K("{0} köşe / {1} m² yapı sınırı", sonuc.YapiKose, sonuc.YapiAlanM2.ToString("N4", OrtakDil.Kultur)));
        }
        if (sonuc.SondajSayisi > 0)
        {
            satirlar.Add(OrtakDil.K("{0} katman", sonuc.SondajSayisi));
        }
        foreach (string u in sonuc.Uyarilar)
        {
            satirlar.Add($"_{OrtakDil.Metin(u)}");
        }

        MessageHelper.ShowMessage(this, string.Join("\n", satirlar), "Vaziyet Planı", MessageBoxButtons.OK, MessageBoxIcon.Information);
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    private void CancelDialog(object? sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
    }

    /// <summary>
    /// Creates and positions all controls, wires each event handler, and adds the controls to their
    /// groups and the form between SuspendLayout and ResumeLayout. Initial Enabled=false states for
    /// the unit, area and apply buttons and the second-reference inputs match what the handlers
    /// later maintain.
    /// </summary>
    private void InitializeComponent()
    {
        this.openButton = new Button { Location = new Point(12, 12), Size = new Size(150, 30), Text = "DXF Dosyası Aç…", Font = new Font("Segoe UI", 9f), Name = "openButton" };
        this.fileNameLabel = new Label { Location = new Point(170, 18), Size = new Size(222, 20), Text = "(dosya seçilmedi)", Font = new Font("Segoe UI", 8.5f), ForeColor = Color.FromArgb(90, 100, 112), Name = "fileNameLabel" };
        this.areaInfoLabel = new Label { Location = new Point(12, 52), Size = new Size(262, 20), Text = "Alanlar", Font = new Font("Segoe UI", 9f), Name = "areaInfoLabel" };
        this.importButton = new Button { Location = new Point(276, 48), Size = new Size(116, 26), Text = "Birimi Değiştir…", Font = new Font("Segoe UI", 8.5f), Enabled = false, Name = "importButton" };
        this.areasHeaderLabel = new Label { Location = new Point(12, 82), Size = new Size(380, 18), Text = "Kapalı alanlar", Font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold), Name = "areasHeaderLabel" };
        this.areaListBox = new ListBox { Location = new Point(12, 102), Size = new Size(380, 150), Font = new Font("Segoe UI", 9f), IntegralHeight = false, Name = "areaListBox" };
        this.setParcelButton = new Button { Location = new Point(12, 258), Size = new Size(186, 28), Text = "Seçili alan → Arsa", Font = new Font("Segoe UI", 9f), Enabled = false, Name = "setParcelButton" };
        this.setBuildingButton = new Button { Location = new Point(206, 258), Size = new Size(186, 28), Text = "Seçili alan → Yapı", Font = new Font("Segoe UI", 9f), Enabled = false, Name = "setBuildingButton" };
        this.parcelInfoLabel = new Label
        {
            Location = new Point(12, 292),
            Size = new Size(380, 20),
            Text = "Vaziyet takip sınırı:\nKapsama maskeli dış sınır için bir çizimden 'Plan içinde işaret' veya 'DXF'ten lütfen k Edip Alın: ✓' (s Savunmasız Eki) + bir çizimden 'Ölçüm dışında kalsın' (s Vakfiyet-Sabit katman adıyla DXF iş ve baskı taşıyan or. TAKTLİYE BASORU8Q DENETİ - KESİN otomatik üretilsin dahilindeki plan-dışı eki) yapın; otomatik üretimi uygulamaz.",
            Font = new Font("Segoe UI", 9f),
            ForeColor = Color.FromArgb(39, 174, 96),
            Name = "parcelInfoLabel",
        };
        this.buildingInfoLabel = new Label
        {
            Location = new Point(12, 314),
            Size = new Size(380, 20),
            Text = "Yapı dış sınırı — TAKTLİYE GÖMÜLEN PLAN. DENETİM: çakışma oranı ≥ %50 olan plan-dışı eki varsa katman adlı kesinleştirme >3 yapıya taşıyan uygulamaz.",
            Font = new Font("Segoe UI", 9f),
            ForeColor = Color.FromArgb(230, 126, 34),
            Name = "buildingInfoLabel",
        };
        this.boreholeGroup = new GroupBox { Location = new Point(12, 342), Size = new Size(380, 128), Text = "Sondajlar", Font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold), Name = "boreholeGroup" };
        this.boreholeCombo = new ComboBox { Location = new Point(12, 24), Size = new Size(200, 24), Font = new Font("Segoe UI", 9f), DropDownStyle = ComboBoxStyle.DropDownList, Name = "boreholeCombo" };
        this.pointModeCheck = new CheckBox { Location = new Point(222, 24), Size = new Size(150, 24), Text = "Tıklayarak yerleştir", Font = new Font("Segoe UI", 8.5f), Name = "pointModeCheck" };
        this.addBoreholeButton = new Button { Location = new Point(12, 56), Size = new Size(200, 26), Text = "Seçili sondajı kaldır", Font = new Font("Segoe UI", 8.5f), Name = "addBoreholeButton" };
        this.boreholeInfoLabel = new Label
        {
            Location = new Point(12, 88),
            Size = new Size(356, 34),
            Text = "Listeye katman eklenmedi. Sondaj Plan etiketi **ile tem üzerinde arsa ve yapı dış sınırını etiketleyerek +** çizebiliyor veya listeye ekleyerek bu boneye ilave edin.",
            Font = new Font("Segoe UI", 8.5f),
            ForeColor = Color.FromArgb(192, 57, 43),
            Name = "boreholeInfoLabel",
        };
        this.referenceGroup = new GroupBox { Location = new Point(12, 478), Size = new Size(380, 232), Text = "Koordinat referansı", Font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold), Name = "referenceGroup" };
        this.referenceLabel = new Label { Location = new Point(12, 20), Size = new Size(356, 18), Text = "Çizimdeki referans noktası:", Font = new Font("Segoe UI", 8.5f), Name = "referenceLabel" };
        this.referencePointCombo = new ComboBox { Location = new Point(12, 40), Size = new Size(356, 24), Font = new Font("Segoe UI", 9f), DropDownStyle = ComboBoxStyle.DropDownList, Name = "referencePointCombo" };
        this.xLabel = new Label { Location = new Point(12, 72), Size = new Size(24, 20), Text = "X:", Font = new Font("Segoe UI", 9f), Name = "xLabel" };
        this.referenceXBox = new TextBox { Location = new Point(40, 69), Size = new Size(140, 24), Font = new Font("Segoe UI", 9f), Name = "referenceXBox" };
        this.yLabel = new Label { Location = new Point(192, 72), Size = new Size(24, 20), Text = "Y:", Font = new Font("Segoe UI", 9f), Name = "yLabel" };
        this.referenceYBox = new TextBox { Location = new Point(220, 69), Size = new Size(148, 24), Font = new Font("Segoe UI", 9f), Name = "referenceYBox" };
        this.secondReferenceCheck = new CheckBox { Location = new Point(12, 100), Size = new Size(356, 22), Text = "İkinci referans noktası (dönme için)", Font = new Font("Segoe UI", 8.5f), Name = "secondReferenceCheck" };
        this.secondReferenceCombo = new ComboBox { Location = new Point(12, 124), Size = new Size(356, 24), Font = new Font("Segoe UI", 9f), DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false, Name = "secondReferenceCombo" };
        this.secondXLabel = new Label { Location = new Point(12, 156), Size = new Size(24, 20), Text = "X:", Font = new Font("Segoe UI", 9f), Name = "secondXLabel" };
        this.secondXBox = new TextBox { Location = new Point(40, 153), Size = new Size(140, 24), Font = new Font("Segoe UI", 9f), Enabled = false, Name = "secondXBox" };
        this.secondYLabel = new Label { Location = new Point(192, 156), Size = new Size(24, 20), Text = "Y:", Font = new Font("Segoe UI", 9f), Name = "secondYLabel" };
        this.secondYBox = new TextBox { Location = new Point(220, 153), Size = new Size(148, 24), Font = new Font("Segoe UI", 9f), Enabled = false, Name = "secondYBox" };
        this.summaryLabel = new Label { Location = new Point(12, 184), Size = new Size(356, 44), Text = "", Font = new Font("Segoe UI", 8.5f), ForeColor = Color.FromArgb(90, 100, 112), Name = "summaryLabel" };
        this.canvas = new DxfTuvali
        {
            Location = new Point(404, 12),
            Size = new Size(684, 694),
            BorderStyle = BorderStyle.FixedSingle,
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            Name = "canvas",
        };
        this.statusLabel = new Label
        {
            Location = new Point(12, 720),
            Size = new Size(800, 30),
            Text = "",
            Font = new Font("Segoe UI", 8.5f),
            ForeColor = Color.FromArgb(90, 100, 112),
            Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            Name = "statusLabel",
        };
        this.cancelButton = new Button
        {
            Location = new Point(830, 716),
            Size = new Size(100, 32),
            Text = "İptal",
            Font = new Font("Segoe UI", 9f),
            Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
            Name = "cancelButton",
        };
        this.applyButton = new Button
        {
            Location = new Point(938, 716),
            Size = new Size(150, 32),
            Text = "Uygula",
            Font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold),
            Enabled = false,
            BackColor = Color.FromArgb(39, 120, 181),
            ForeColor = Color.White,
            FlatStyle = FlatStyle.Flat,
            Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
            Name = "applyButton",
        };

        this.boreholeGroup.SuspendLayout();
        this.referenceGroup.SuspendLayout();
        this.SuspendLayout();

        this.openButton.Click += this.BrowseDxf;
        this.importButton.Click += this.ChangeUnitScale;
        this.areaListBox.SelectedIndexChanged += this.OnAreaSelectionChanged;
        this.setParcelButton.Click += this.SetParcelFromSelection;
        this.setBuildingButton.Click += this.SetBuildingFromSelection;
        this.pointModeCheck.CheckedChanged += this.OnPointModeChanged;
        this.addBoreholeButton.Click += this.RemoveBorehole;
        this.referencePointCombo.SelectedIndexChanged += this.OnReferenceInputChanged;
        this.referenceXBox.TextChanged += this.OnReferenceInputChanged;
        this.referenceYBox.TextChanged += this.OnReferenceInputChanged;
        this.secondReferenceCheck.CheckedChanged += this.OnSecondReferenceToggled;
        this.secondReferenceCombo.SelectedIndexChanged += this.OnReferenceInputChanged;
        this.secondXBox.TextChanged += this.OnReferenceInputChanged;
        this.secondYBox.TextChanged += this.OnReferenceInputChanged;
        this.cancelButton.Click += this.CancelDialog;
        this.applyButton.Click += this.ApplyTransform;

        this.boreholeGroup.Controls.AddRange(new Control[] { this.boreholeCombo, this.pointModeCheck, this.addBoreholeButton, this.boreholeInfoLabel });
        this.referenceGroup.Controls.AddRange(new Control[]
        {
            this.referenceLabel, this.referencePointCombo, this.xLabel, this.referenceXBox, this.yLabel, this.referenceYBox,
            this.secondReferenceCheck, this.secondReferenceCombo, this.secondXLabel, this.secondXBox, this.secondYLabel, this.secondYBox,
            this.summaryLabel,
        });
        this.boreholeGroup.ResumeLayout(false);
        this.boreholeGroup.PerformLayout();
        this.referenceGroup.ResumeLayout(false);
        this.referenceGroup.PerformLayout();

        this.AutoScaleDimensions = new SizeF(7f, 15f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(1100, 760);
        this.MinimumSize = new Size(1000, 700);
        this.StartPosition = FormStartPosition.CenterParent;
        this.Text = "Vaziyet Planı Çiziminden Aktar (DXF)";
        this.Name = "VaziyetDxfPenceresi";
        this.Controls.AddRange(new Control[]
        {
            this.openButton, this.fileNameLabel, this.areaInfoLabel, this.importButton, this.areasHeaderLabel, this.areaListBox,
            this.setParcelButton, this.setBuildingButton, this.parcelInfoLabel, this.buildingInfoLabel, this.boreholeGroup,
            this.referenceGroup, this.canvas, this.statusLabel, this.cancelButton, this.applyButton,
        });
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Adds one reference candidate per vertex of the area, named with the given prefix and a
    /// 1-based number, for example "ARSA 1", "ARSA 2". A null area adds nothing.
    /// </summary>
    private void AddAreaReferencePoints(DxfAlan? alan, string ad)
    {
        if (alan is null)
        {
            return;
        }
        for (int i = 0; i < alan.Noktalar.Count; i++)
        {
            var p = alan.Noktalar[i];
            this.referencePoints.Add((p.Item1, p.Item2, ad + " " + (i + 1).ToString()));
        }
    }

    /// <summary>Alan listesinde gösterilen satır: alan ve metreye çevirme çarpanı.</summary>
    private sealed record AreaItem(DxfAlan Area, double Scale)
    {
        /// <summary>
        /// The list text shows the area in m² by multiplying the raw area by the square of the
        /// stored factor, as ScaledArea does.
        /// </summary>
        public override string ToString() =>
            $"#{Area.No} — {Area.Katman} — {(Area.AlanBirim2 * Scale * Scale).ToString("N4", System.Globalization.CultureInfo.CurrentCulture)} m² ({Area.Noktalar.Count} nokta) [{Area.Tur}]";
    }
}
