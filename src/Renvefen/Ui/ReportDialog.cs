/*
 * Collects report identity fields, scope and assessment text, and an ordered list of photos, then
 * builds a Word report from them. The constructor lays out the form, maps the identity text boxes
 * into _fields, asks the optional static provider to fill empty info values and suggest figures,
 * and then loads the info into the boxes. Photo edits change the caller's list directly, while
 * typed text reaches the caller's info only through SaveFields. SaveFields must run before any
 * LoadFields call, or text typed since the last save is overwritten. CreateReportClick combines
 * the model results, the saved info and the photo list into a .docx file.
 */
using Renvefen.Core;
using System.Diagnostics;
using System.Drawing.Imaging;
using QuadeLin.Ortak;
using Renvefen.Core.Uygulama;

#pragma warning disable CA1416 // Windows Forms UI yalnizca Windows uzerinde calistirilir; platform uyarilari fonksiyonel degil

namespace Renvefen.Ui;

/// <summary>
/// Rapor sihirbazi. Sol taraf proje bilgileri, kapsam ve degerlendirme metni; sag taraf
/// rapora eklenecek fotograf listesi (bolum, sira, genislik) + secili fotografin onizlemesi.
/// Cikti: aciklamali fotograflarla Word raporu.
/// </summary>
public sealed class ReportDialog : Form {
    /// <summary>
    /// The caller's info object, written back by SaveFields on close, on report creation and before
    /// default-order suggestions.
    /// </summary>
    private readonly Core.Uygulama.ReportProjectInfo _info;
    /// <summary>
    /// This is the caller's list and it is edited in place. Adds, removals and reorders are visible
    /// to the caller after the dialog closes.
    /// </summary>
    private readonly List<Core.Uygulama.ReportPhoto> _photos;
    /// <summary>
    /// Passed only to ReportAssembler.Build when the report is created.
    /// </summary>
    private readonly Core.SlopeModel _model;
    /// <summary>
    /// Passed only to ReportAssembler.Build, together with _model.
    /// </summary>
    private readonly Core.SearchSettings _search;
    /// <summary>
    /// Maps the keys used by LoadFields and SaveFields to the designer text boxes, so both methods
    /// go through one lookup instead of naming each box.
    /// </summary>
    private readonly Dictionary<string, TextBox> _fields = new();
    /// <summary>
    /// Never null after construction. It reaches the report only when sensitivityCheck is ticked.
    /// </summary>
    private readonly Core.SensitivitySettings _sensitivity;
    /// <summary>
    /// Backing field for the init-only Asamalar property, so it is set once in an object
    /// initializer right after construction.
    /// </summary>
    private readonly IReadOnlyList<Core.Uygulama.RenvefenAsama>? _asamalar;
    /// <summary>
    /// Backing field for the init-only GeriAnaliz property. CreateReportClick copies it into the
    /// report content, null or not.
    /// </summary>
    private readonly Core.GeriAnalizSonucu? _geriAnaliz;
    /// <summary>
    /// Created with the form but positioned by BuildExtraFields, since it sits below the
    /// designer-built fields.
    /// </summary>
    private readonly TextBox _scopeBox = new(); // Kapsam
    /// <summary>
    /// Placed by BuildExtraFields directly under the scope box.
    /// </summary>
    private readonly TextBox _assessmentBox = new(); // Degerlendirme

    private System.ComponentModel.IContainer? components = null;
    private Panel rightPanel;
    private ListView photoList;
    private ColumnHeader colNo;
    private ColumnHeader colSection;
    private ColumnHeader colCaption;
    private ColumnHeader colWidth;
    private ColumnHeader colFile;
    private CheckBox sensitivityCheck;
    private CheckBox durumYuzeyleriCheck;
    private PictureBox previewBox;
    private Label statusLabel;
    private Panel buttonPanel;
    private Button createButton;
    private Button closeButton;
    private ToolStrip toolStrip;
    private ToolStripButton addButton;
    private ToolStripButton editButton;
    private ToolStripButton removeButton;
    private ToolStripSeparator toolSeparator;
    private ToolStripButton upButton;
    private ToolStripButton downButton;
    private Label hintLabel;
    private Label titleLabel;
    private Panel leftPanel;
    private Panel fieldsPanel;
    private Label projectHeading;
    private Label projectLabel;
    private TextBox projectBox;
    private Label clientLabel;
    private TextBox clientBox;
    private Label locationLabel;
    private TextBox locationBox;
    private Label parcelLabel;
    private TextBox parcelBox;
    private Label projectNumberLabel;
    private TextBox projectNumberBox;
    private Label sectionLabel;
    private TextBox sectionBox;
    private Label sectionHint;
    private Label revisionLabel;
    private TextBox revisionBox;
    private Label companyHeading;
    private Label companyLabel;
    private TextBox companyBox;
    private Label preparedByLabel;
    private TextBox preparedByBox;
    private Label checkedByLabel;
    private TextBox checkedByBox;
    private Label soilReportLabel;
    private TextBox soilReportBox;
    private Label soilReportHint;

    /// <summary>Durum/kritik/tetikleme yuzeylerini rapora kendi sekilleriyle ekle.</summary>
    public bool DurumYuzeyleriTekSekil { get => durumYuzeyleriCheck.Checked; set => durumYuzeyleriCheck.Checked = value; }

    /// <summary>Evre (asama) karsilastirmasindaki uygulama sirasi; doluysa rapora eklenir.</summary>
    public IReadOnlyList<Core.Uygulama.RenvefenAsama>? Asamalar { get => _asamalar; init => _asamalar = value; }

    /// <summary>Geri analiz sonucu; doluysa rapora eklenir.</summary>
    public Core.GeriAnalizSonucu? GeriAnaliz { get => _geriAnaliz; init => _geriAnaliz = value; }

    /// <summary>Rapor kimligini (alan degerleri + gorsel onerileri) saglayan geri cagri;
    /// atanmissa varsayilan rapor sirasi dugmesi gosterilir.</summary>
    public static Func<Core.Uygulama.GrRaporKimligi?>? GrKimlikSaglayici { get; set; }

    /// <summary>
    /// sensitivity is optional. When it is omitted, a default SensitivitySettings is used, so the
    /// sensitivity checkbox always has settings to pass on.
    /// </summary>
    public ReportDialog(Core.SlopeModel model, Core.SearchSettings search,
                        Core.Uygulama.ReportProjectInfo info,
                        List<Core.Uygulama.ReportPhoto> photos,
                        Core.SensitivitySettings? sensitivity = null) {
        _sensitivity = sensitivity ?? new Core.SensitivitySettings();
        _model = model;
        _search = search;
        _info = info;
        _photos = photos;
        // Every designer control is created here, so this must run before Localize, the _fields
        // mapping and anything that reads a control.
        InitializeComponent();
        // Replaces the Turkish designer texts with the U.Pick results. It must follow
        // InitializeComponent, which sets those texts first.
        Localize();
        // Separate state-surface figures are offered only for seismic models.
        durumYuzeyleriCheck.Enabled = model.Seismic.Enabled;

        // These keys are the ones LoadFields and SaveFields index, so a renamed key throws
        // KeyNotFoundException there.
        _fields["Project"] = projectBox; _fields["Client"] = clientBox; _fields["Location"] = locationBox; _fields["Parcel"] = parcelBox;
        _fields["ProjectNumber"] = projectNumberBox; _fields["Section"] = sectionBox; _fields["Revision"] = revisionBox; _fields["Company"] = companyBox;
        _fields["PreparedBy"] = preparedByBox; _fields["CheckedBy"] = checkedByBox; _fields["SoilReportRef"] = soilReportBox;

        // Adds the scope and assessment boxes and the optional default-order button. Their y
        // positions continue from the last designer control.
        BuildExtraFields();
        // This runs before LoadFields so the provider's values show in the boxes. With overwrite
        // false, values already in the info are left alone.
        AddGrVisuals(false, false);
        // Copies the info, now possibly filled by the provider, into every box, including the
        // scope and assessment boxes.
        LoadFields();
        // Shows the caller's photos plus any visuals the provider just added, and sets the status
        // line.
        RefreshList();
        // Hooked last, so closing the form in any way writes the boxes back into _info.
        FormClosing += OnFormClosingSave;
    }

    /// <summary>
    /// Only the controls named here get re-picked text. Labels such as locationLabel, parcelLabel,
    /// revisionLabel, companyHeading, checkedByLabel and soilReportHint keep the Turkish text from
    /// InitializeComponent.
    /// </summary>
    private void Localize() {
        Text = U.Pick("Rapor Sihirbazı", "Report Wizard");
        titleLabel.Text = U.Pick("Rapor fotoğrafları", "Report photos");
        // The hint is four sentences joined end to end. Each part except the last ends with a
        // space so the words do not run together.
        hintLabel.Text = U.Pick("Fotoğraflar kendi bölümlerinde listedeki sırayla eklenir. ", "Photos are added to their sections in list order. ")
                       + U.Pick("Açıklama, bölüm ve genişlik için çift tıklayın. ", "Double-click to edit caption, section and width. ")
                       + U.Pick("Yalnızca .jpg/.jpeg dosyaları desteklenir. ", "Only .jpg/.jpeg files are supported. ")
                       + U.Pick("Sırayı Yukarı/Aşağı ile değiştirin.", "Use Up/Down to change the order.");
        addButton.Text = U.Pick("Fotoğraf ekle…", "Add photos…");
        editButton.Text = U.T.Edit.S;
        upButton.Text = U.Pick("Yukarı", "Up");
        downButton.Text = U.Pick("Aşağı", "Down");
        sensitivityCheck.Text = U.Pick("Duyarlılık analizini rapora ekle", "Include sensitivity analysis in the report");
        durumYuzeyleriCheck.Text = U.Pick("Durum yüzeylerini ayrı şekillerle ekle", "Add state surfaces as separate figures");
        colSection.Text = U.Pick("Bölüm", "Section");
        colCaption.Text = U.Pick("Açıklama", "Caption");
        colWidth.Text = U.Pick("Genişlik", "Width");
        createButton.Text = U.Pick("Word raporu oluştur…", "Create Word report…");
        projectHeading.Text = U.Pick("Proje bilgileri", "Project information");
        projectLabel.Text = U.Pick("Proje adı:", "Project name:");
        clientLabel.Text = U.Pick("İşveren:", "Client:");
        sectionLabel.Text = U.Pick("Kesit:", "Section:");
        sectionHint.Text = U.Pick("Örn. A-A kesiti", "e.g. Section A-A");
        preparedByLabel.Text = U.Pick("Hazırlayan:", "Prepared by:");
        soilReportLabel.Text = U.Pick("Zemin etüdü raporu:", "Soil report ref.:");
    }

    /// <summary>
    /// Toolbar Edit and a double-click on a row both lead to EditSelected, so editing behaves the
    /// same from either place.
    /// </summary>
    private void EditClick(object? sender, EventArgs e) {
        EditSelected();
    }

    /// <summary>
    /// -1 swaps the selected photo with the previous one in its section. MoveDownClick passes +1.
    /// </summary>
    private void MoveUpClick(object? sender, EventArgs e) {
        MoveSelected(-1);
    }

    private void MoveDownClick(object? sender, EventArgs e) {
        MoveSelected(1);
    }

    private void PhotoListDoubleClick(object? sender, EventArgs e) {
        EditSelected();
    }

    /// <summary>
    /// Refreshes the preview on every selection change, including a change to no selection, which
    /// clears it.
    /// </summary>
    private void PhotoListSelectionChanged(object? sender, EventArgs e) {
        ShowPreview();
    }

    /// <summary>
    /// closeButton also has DialogResult OK, so the form closes after this handler, and
    /// OnFormClosingSave then saves a second time with the same text.
    /// </summary>
    private void CloseClick(object? sender, EventArgs e) {
        SaveFields();
    }

    /// <summary>
    /// Stacks controls downward from dg in fieldsPanel, which scrolls when they pass its height.
    /// Without a provider, the Scope heading lands at 416, the scope box at 460–536, and the
    /// assessment label at 544 with its box at 564–640. With the button present, every position
    /// moves down 32.
    /// </summary>
    private void BuildExtraFields() {
        var panel = fieldsPanel;
        // Starts just below the soil-report hint, which ends at y=404. Every control added here is
        // placed by advancing this offset.
        int dg = 408;

        // Adds a section heading at the current offset and moves dg down by 24: a 20-pixel label
        // plus a 4-pixel gap.
        void Baslik(string text) {
            panel.Controls.Add(new Label {
                Text      = text,
                Location  = new Point(6, dg), Size = new Size(430, 20),
                ForeColor = Color.FromArgb(31, 56, 100),
            });
            dg += 24;
        }

        // GrKimlikSaglayici is static, so whether the button exists depends on the provider
        // assigned when this dialog is built, not when it is clicked.
        if (GrKimlikSaglayici != null) {
            var yan = new Button { Text = U.Pick("Varsayılan rapor sırası", "Default report order"), Location = new Point(160, dg), Size = new Size(180, 26) };
            yan.Click += delegate {
                // Unsaved edits are saved first, because LoadFields below reloads every box from
                // the info.
                SaveFields();
                // overwrite true lets provider values replace what the user saved. force true
                // re-runs the visual suggestions even though the info is already marked as
                // suggested.
                int sayi = AddGrVisuals(true, true);
                // Pushes the provider's values back into the boxes so the user sees what replaced
                // their text.
                LoadFields();
                RefreshList();
                // Set after RefreshList, because RefreshList writes its own photo count into
                // statusLabel.
                statusLabel.Text = U.English ? $"{sayi} visual(s) added to the report with the default order." : $"{sayi} görsel varsayılan sıra ile rapora eklendi.";
            };
            panel.Controls.Add(yan);
            // Moves down 32: the 26-pixel button height plus a 6-pixel gap.
            dg = dg + 32;
        }
        dg += 8;
        Baslik(U.Pick("Kapsam", "Scope"));
        var scope = new Label {
            Text    = U.Pick("Değerlendirmenin kapsamı — kısa özet:", "Scope of the assessment — short summary:"),
            Location = new Point(6, dg), Size = new Size(430, 18),
            ForeColor = Color.FromArgb(130, 128, 122),
        };
        // The box starts 20 below its 18-pixel caption label.
        _scopeBox.Location = new Point(6, dg + 20);
        _scopeBox.Size = new Size(426, 76);
        _scopeBox.Multiline  = true;
        _scopeBox.ScrollBars = ScrollBars.Vertical;
        panel.Controls.Add(scope);
        panel.Controls.Add(_scopeBox);
        // Moves down 104 = 20 for the caption, 76 for the box and 8 of gap, so the assessment
        // label starts just below the scope box.
        dg += 104;

        var assessment = new Label {
            Text    = U.Pick("Değerlendirme — kısa özet:", "Assessment — short summary:"),
            Location = new Point(6, dg), Size = new Size(430, 18),
            ForeColor = Color.FromArgb(130, 128, 122),
        };
        _assessmentBox.Location = new Point(6, dg + 20);
        _assessmentBox.Size = new Size(426, 76);
        _assessmentBox.Multiline  = true;
        _assessmentBox.ScrollBars = ScrollBars.Vertical;
        panel.Controls.Add(assessment);
        panel.Controls.Add(_assessmentBox);
    }

    /// <summary>
    /// Fills report fields from the provider and optionally appends its suggested visuals. Returns
    /// the number of fields filled plus visuals added, or 0 when there is no provider, it returns
    /// null or it throws.
    /// </summary>
    private int AddGrVisuals(bool overwrite, bool force) {
        Core.Uygulama.GrRaporKimligi? kimlik;
        try {
            // Any exception from the provider is swallowed and treated like a null result, so a
            // failing provider cannot stop the dialog from opening.
            kimlik = GrKimlikSaglayici?.Invoke();
        } catch {
            kimlik = null;
        }
        if (kimlik == null) return 0;

        // count starts with the number Doldur reports. Each visual added below raises it by one.
        int count = kimlik.Doldur(_info, overwrite);
        // Suggestions are added once per report info unless forced. The flag is set before the
        // loop, so a partial failure still counts as done.
        if (force || !_info.GrGorselOnerisiYapildi) {
            _info.GrGorselOnerisiYapildi = true;
            // Each suggestion is a path, caption and section. A suggestion whose file cannot be
            // prepared is skipped and not counted.
            foreach (var (path, caption, section) in kimlik.Gorseller) {
                if (string.IsNullOrWhiteSpace(path) || !File.Exists(path)) continue;
                string? jpg = SekilOlarakHazirla(path);
                // Duplicates are matched case-insensitively on the prepared path, so pressing the
                // default-order button again adds only new visuals.
                if (jpg != null && !_photos.Any(p => string.Equals(p.Path, jpg, StringComparison.OrdinalIgnoreCase))) {
                    _photos.Add(new Core.Uygulama.ReportPhoto {
                        Path         = jpg,
                        Caption      = caption,
                        Section      = section,
                        Order        = _photos.Count(p => p.Section == section),
                        WidthPercent = 90,
                    });
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Returns a path the report can use as a JPEG. .jpg/.jpeg paths pass through unchanged. Any
    /// other image is rendered into a cached .jpg, and any failure returns null so the caller skips
    /// that visual.
    /// </summary>
    private static string? SekilOlarakHazirla(string yol) {
        // The extension is lowercased, so ".JPG" and ".Jpeg" also pass through without conversion.
        string extension = Path.GetExtension(yol).ToLowerInvariant();
        if (extension == ".jpg" || extension == ".jpeg") return yol;
        string? onbellek;
        try {
            // Deterministik olmayan GetHashCode yerine FNV-1a — ayni yol her seferinde ayni onbellek adini verir.
            uint fnv = 2166136261u;
            // The path is lowercased before hashing, so paths differing only in case share one
            // cache file. The hash in the name keeps same-named files from different folders
            // apart.
            foreach (char c in yol.ToLowerInvariant()) { fnv ^= c; fnv *= 16777619u; }
            string root = Path.Combine(QuadeLin.Ortak.OrtakKullaniciKoku.Onbellek, "PlatformYaniliPng");
            Directory.CreateDirectory(root);
            // For a source "plan.png", the cache name is "plan_" followed by the hash as eight
            // uppercase hex digits and ".jpg".
            var filePath = Path.Combine(root, $"{Path.GetFileNameWithoutExtension(yol)}_{fnv:X8}.jpg");
            // The cached copy is rendered again only when it is missing or older than the source,
            // so edits to the source image appear on the next run.
            if (!File.Exists(filePath) || File.GetLastWriteTimeUtc(filePath) < File.GetLastWriteTimeUtc(yol)) {
                // The file is read into memory before decoding so the decoder does not keep the
                // source file open.
                using var memoryStream = new MemoryStream(File.ReadAllBytes(yol));
                using var image = Image.FromStream(memoryStream);
                // Same pixel size as the source, so the figure is not rescaled here.
                using var flatBitmap = new Bitmap(image.Width, image.Height);
                using (var graphics = Graphics.FromImage(flatBitmap)) {
                    // JPEG has no alpha channel, so transparent areas are painted white first
                    // rather than left to the encoder.
                    graphics.Clear(Color.White);
                    graphics.DrawImage(image, 0, 0, image.Width, image.Height);
                }
                // Overwrites the stale cache file with the flattened image in JPEG format.
                flatBitmap.Save(filePath, ImageFormat.Jpeg);
            }
            onbellek = filePath;
        } catch { onbellek = null; }
        return onbellek;
    }

    /// <summary>
    /// Overwrites every box from _info, so anything typed but not yet passed through SaveFields is
    /// lost.
    /// </summary>
    private void LoadFields() {
        _fields["Project"].Text       = _info.ProjectName;
        _fields["Client"].Text        = _info.Client;
        _fields["Location"].Text      = _info.Location;
        _fields["Parcel"].Text        = _info.Parcel;
        _fields["ProjectNumber"].Text = _info.ProjectNumber;
        _fields["Section"].Text       = _info.SectionName;
        _fields["Revision"].Text      = _info.Revision;
        _fields["Company"].Text       = _info.Company;
        _fields["PreparedBy"].Text    = _info.PreparedBy;
        _fields["CheckedBy"].Text     = _info.CheckedBy;
        _fields["SoilReportRef"].Text = _info.SoilReportReference;
        _scopeBox.Text                = _info.Scope;
        _assessmentBox.Text           = _info.Assessment;
    }

    /// <summary>
    /// Values are trimmed, so a box holding only spaces saves as an empty string. SuggestFileName
    /// then treats it as no name.
    /// </summary>
    private void SaveFields() {
        _info.ProjectName         = _fields["Project"].Text.Trim();
        _info.Client              = _fields["Client"].Text.Trim();
        _info.Location            = _fields["Location"].Text.Trim();
        _info.Parcel              = _fields["Parcel"].Text.Trim();
        _info.ProjectNumber       = _fields["ProjectNumber"].Text.Trim();
        _info.SectionName         = _fields["Section"].Text.Trim();
        _info.Revision            = _fields["Revision"].Text.Trim();
        _info.Company             = _fields["Company"].Text.Trim();
        _info.PreparedBy          = _fields["PreparedBy"].Text.Trim();
        _info.CheckedBy           = _fields["CheckedBy"].Text.Trim();
        _info.SoilReportReference = _fields["SoilReportRef"].Text.Trim();
        _info.Scope               = _scopeBox.Text.Trim();
        _info.Assessment          = _assessmentBox.Text.Trim();
    }

    /// <summary>
    /// Items are rebuilt from scratch, so no row is selected afterward. AddPhotosClick reselects a
    /// row itself when it needs one.
    /// </summary>
    private void RefreshList() {
        photoList.Items.Clear();
        int no = 1;
        // Rows are grouped by section and then by Order within it. The # column is the row
        // position, not the Order value.
        foreach (var photo in _photos.OrderBy(p => (int)p.Section).ThenBy(p => p.Order)) {
            var item = new ListViewItem(no.ToString());
            item.SubItems.Add(Core.Uygulama.ReportSectionNames.Of(photo.Section));
            item.SubItems.Add(photo.Caption);
            // The width is shown with the percent sign in front, e.g. "%90".
            item.SubItems.Add($"%{photo.WidthPercent}");
            item.SubItems.Add(Path.GetFileName(photo.Path));
            // SelectedPhoto reads the photo back from Tag.
            item.Tag = photo;
            // Missing files stay in the list, marked in red with a suffix on the file column,
            // rather than being dropped.
            if (!File.Exists(photo.Path)) {
                item.ForeColor = Color.FromArgb(180, 60, 40);
                // Index 4 is the file column: index 0 is the row number, then section, caption and
                // width.
                item.SubItems[4].Text += U.Pick(" (bulunamadı)", " (missing)");
            }
            photoList.Items.Add(item);
            no++;
        }
        statusLabel.Text = _photos.Count != 0
            ? (U.English
                ? $"{_photos.Count} photo(s) will be added to the report."
                : $"{_photos.Count} fotoğraf rapora eklenecek.")
            : U.Pick("Henüz fotoğraf eklenmedi.", "No photos added yet.");
    }

    /// <summary>
    /// MultiSelect is false, so at most one row is selected. This returns null when none is.
    /// </summary>
    private Core.Uygulama.ReportPhoto? SelectedPhoto =>
        photoList.SelectedItems.Count > 0 ? photoList.SelectedItems[0].Tag as Core.Uygulama.ReportPhoto : null;

    private void ShowPreview() {
        // The previous image is disposed before it is replaced so its GDI+ handle is released on
        // every selection change.
        previewBox.Image?.Dispose();
        previewBox.Image = null;
        Core.Uygulama.ReportPhoto? secili = SelectedPhoto;
        if (secili == null || !File.Exists(secili.Path)) return;
        try {
            // The file is read fully into memory, so the photo file is not held open while it is
            // previewed.
            using var ms = new MemoryStream(File.ReadAllBytes(secili.Path));
            using var decoded = Image.FromStream(ms);
            // Image.FromStream needs its stream for the image's lifetime. Copying into a new
            // Bitmap lets both the stream and the decoded image be disposed here.
            previewBox.Image = new Bitmap(decoded);
        } catch {
            // An undecodable file leaves the preview empty instead of raising an error.
            previewBox.Image = null;
        }
    }

    private void AddPhotosClick(object? sender, EventArgs e) {
        using var dialog = new OpenFileDialog {
            Title       = U.Pick("Fotoğrafları seç", "Select photos"),
            Filter      = U.T.JpegFile.S,
            Multiselect = true,
        };
        if (dialog.ShowDialog() != DialogResult.OK) return;

        int added = 0;
        var skipped = new List<string>();
        // Every selected file is checked on its own. One bad extension does not stop the others
        // from being added.
        foreach (var file in dialog.FileNames) {
            // Only .jpg/.jpeg are accepted here. Other files are collected and reported together
            // in one message after the loop.
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext != ".jpg" && ext != ".jpeg") {
                skipped.Add(Path.GetFileName(file));
                continue;
            }
            // Unlike AddGrVisuals, no duplicate check is made here, so picking a file already
            // listed adds a second row.
            _photos.Add(new Core.Uygulama.ReportPhoto {
                Path      = file,
                Caption = Path.GetFileNameWithoutExtension(file),
                Section   = Core.Uygulama.ReportSection.Results,
                Order     = _photos.Count,
                WidthPercent = 100,
            });
            added++;
        }
        if (skipped.Count > 0)
            QuadeLin.Ortak.Mesaj.Show(U.Pick("Desteklenmeyen dosya türü (.jpg/.jpeg dışı) atlandı:",
                         "Unsupported file type (not .jpg/.jpeg):") + Environment.NewLine + Environment.NewLine + string.Join(Environment.NewLine, skipped), U.Pick("Dikkat", "Attention"), MessageBoxButtons.OK, MessageBoxIcon.Information);

        // The list is rebuilt only when something was added. If every file was skipped, the
        // message is the only feedback.
        if (added > 0) {
            RefreshList();
            // When exactly one file was added, the last row is selected and the editor opens
            // straight away.
            if (added == 1) {
                // Takes the last row of the freshly sorted list, because RefreshList left nothing
                // selected.
                var last = photoList.Items[photoList.Items.Count - 1];
                last.Selected = true;
                EditSelected();
            }
        }
    }

    /// <summary>
    /// Does nothing when no row is selected. The list is rebuilt only when the detail dialog
    /// returns OK.
    /// </summary>
    private void EditSelected() {
        var ph = SelectedPhoto;
        if (ph == null) return;
        using var dlg = new PhotoDetailDialog(ph);
        if (dlg.ShowDialog() == DialogResult.OK) RefreshList();
    }

    /// <summary>
    /// Removes the photo by reference. The remaining photos in that section keep their Order
    /// values, gap included, and sorting still works.
    /// </summary>
    private void RemoveClick(object? sender, EventArgs e) {
        var ph = SelectedPhoto;
        if (ph == null) return;
        _photos.Remove(ph);
        RefreshList();
        // RefreshList cleared the selection, so this empties the preview of the removed photo.
        ShowPreview();
    }

    /// <summary>
    /// dir is -1 or +1. Only photos in the selected photo's section are considered, so a move never
    /// crosses sections. At either end of the section it does nothing.
    /// </summary>
    private void MoveSelected(int dir) {
        var ph = SelectedPhoto;
        if (ph == null) return;
        // Only the selected photo's section is sorted by Order. For orders [0,1,2] with the middle
        // one selected and dir -1, idx is 1 and other is 0.
        var ordered = _photos.Where(x => x.Section == ph.Section).OrderBy(x => x.Order).ToList();
        int idx     = ordered.IndexOf(ph);
        int other   = idx + dir;
        if (other < 0 || other >= ordered.Count) return;
        // Sıra değerlerini takas et.
        var temp = ordered[other].Order;
        ordered[other].Order = ordered[idx].Order;
        // Swapping the two Order values is enough to move the rows, because RefreshList sorts by
        // Order.
        ordered[idx].Order   = temp;
        RefreshList();
    }

    private void CreateReportClick(object? sender, EventArgs e) {
        // Saved first so the report uses the text as currently typed.
        SaveFields();
        using var dialog = new SaveFileDialog {
            Title    = OrtakDil.Metin("RaporuKaydet"),
            Filter   = global::A.DosyaDiyalogu.Suzgec("docx"),
            FileName = SuggestFileName(".docx"),
        };
        if (dialog.ShowDialog() != DialogResult.OK) return;

        // Figures are written to a "Sekiller" folder beside the chosen .docx.
        string figureDir = Path.Combine(Path.GetDirectoryName(dialog.FileName)!, "Sekiller");
        using var progress = new ProgressDialog(this, U.Pick("Rapor hazırlanıyor…", "Preparing report…"));
        // Shown modeless, so the work below runs on the UI thread while the window stays visible.
        progress.Show();
        // Lets the progress window paint before the long build. The progress callback pumps
        // messages again for each step.
        Application.DoEvents();
        try {
            // Sensitivity settings are passed only when the box is ticked. Otherwise null is
            // passed.
            var content = Core.Uygulama.ReportAssembler.Build(_model, _search, figureDir,
                (value, message) => { progress.Report(value, message); Application.DoEvents(); },
                sensitivityCheck.Checked ? _sensitivity : null, DurumYuzeyleriTekSekil);
            // Copied after SaveFields ran at the top, so the report carries the text as typed.
            content.Info.CopyFrom(_info);
            content.Photos.AddRange(_photos);
            // Stages are added only when the caller supplied them through the Asamalar
            // initializer.
            if (Asamalar != null) content.Asamalar.AddRange(Asamalar);
            content.GeriAnaliz = GeriAnaliz;
            Core.Uygulama.ReportBuilder.Write(global::A.DosyaDiyalogu.SecilenYol(dialog), content, null);
            // The progress window is closed before any message box so it does not stay over it.
            // The catch block closes it as well.
            progress.Close();

            string path = global::A.DosyaDiyalogu.GosterilecekYol(this, dialog);
            statusLabel.Text = U.English ? "Report saved: " + Path.GetFileName(path) : "Rapor kaydedildi: " + Path.GetFileName(path);

            string text =
                (U.English
                    ? $"Report created:{Environment.NewLine}{path}{Environment.NewLine}{Environment.NewLine}"
                    : $"Rapor oluşturuldu:{Environment.NewLine}{path}{Environment.NewLine}{Environment.NewLine}")
                + (U.English
                    ? "Figures folder: " + Path.GetFileName(figureDir)
                    : "Şekiller \"" + Path.GetFileName(figureDir) + "\" klasörüne kaydedildi.")
                + Environment.NewLine + Environment.NewLine
                + U.Pick("Not: İçindekiler ve şekil numaraları için ", "Note: to update the contents and figure numbers, ")
                + U.Pick("Word'de Ctrl+A ve F9 tuşlarına basın.", "press Ctrl+A then F9 in Word.")
                + Environment.NewLine + Environment.NewLine
                + U.Pick("Rapor şimdi açılsın mı?", "Open the report now?");
            // Opens the report through explorer.exe. The path is quoted so spaces in it do not
            // split the argument.
            if (QuadeLin.Ortak.Mesaj.Show(text, U.Pick("Rapor", "Report"), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                Process.Start("explorer.exe", "\"" + path + "\"");
        } catch (Exception ex) {
            // Closed here as well, because an exception thrown before the close call in the try
            // block would otherwise leave the progress window open.
            progress.Close();
            QuadeLin.Ortak.Mesaj.Show(U.Pick("Rapor oluşturulamadı: ", "Report could not be created: ") + ex.Message, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private string SuggestFileName(string extension) {
        // An empty project name falls back to "RenvefenRaporu". Characters invalid in file names become
        // '_'. For example, project "Kuzey" with section "A/A" gives "Kuzey_A_A_Rapor.docx".
        string name = _info.ProjectName.Length > 0 ? _info.ProjectName : "RenvefenRaporu";
        // The section name is appended only when not empty. An empty project name with section "B"
        // gives "RenvefenRaporu_B_Rapor.docx".
        if (_info.SectionName.Length > 0) name = name + "_" + _info.SectionName;
        foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
        return name + "_Rapor" + extension;
    }

    protected override void Dispose(bool disposing) {
        // Disposes the components container only when disposing is true. The form's controls are
        // released by base.Dispose.
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Docked controls take their bounds from their Dock edge, so their Location and Size values
    /// are overridden at layout. The fixed coordinates matter for the undocked children of
    /// fieldsPanel and buttonPanel, and the last of those, soilReportHint ending at y=404, is where
    /// BuildExtraFields continues.
    /// </summary>
    private void InitializeComponent() {
        rightPanel = new Panel();
        photoList = new ListView();
        colNo = new ColumnHeader();
        colSection = new ColumnHeader();
        colCaption = new ColumnHeader();
        colWidth = new ColumnHeader();
        colFile = new ColumnHeader();
        sensitivityCheck = new CheckBox();
        durumYuzeyleriCheck = new CheckBox();
        previewBox = new PictureBox();
        statusLabel = new Label();
        buttonPanel = new Panel();
        createButton = new Button();
        closeButton = new Button();
        toolStrip = new ToolStrip();
        addButton = new ToolStripButton();
        editButton = new ToolStripButton();
        removeButton = new ToolStripButton();
        toolSeparator = new ToolStripSeparator();
        upButton = new ToolStripButton();
        downButton = new ToolStripButton();
        hintLabel = new Label();
        titleLabel = new Label();
        leftPanel = new Panel();
        fieldsPanel = new Panel();
        projectHeading = new Label();
        projectLabel = new Label();
        projectBox = new TextBox();
        clientLabel = new Label();
        clientBox = new TextBox();
        locationLabel = new Label();
        locationBox = new TextBox();
        parcelLabel = new Label();
        parcelBox = new TextBox();
        projectNumberLabel = new Label();
        projectNumberBox = new TextBox();
        sectionLabel = new Label();
        sectionBox = new TextBox();
        sectionHint = new Label();
        revisionLabel = new Label();
        revisionBox = new TextBox();
        companyHeading = new Label();
        companyLabel = new Label();
        companyBox = new TextBox();
        preparedByLabel = new Label();
        preparedByBox = new TextBox();
        checkedByLabel = new Label();
        checkedByBox = new TextBox();
        soilReportLabel = new Label();
        soilReportBox = new TextBox();
        soilReportHint = new Label();
        ((System.ComponentModel.ISupportInitialize)previewBox).BeginInit();
        rightPanel.SuspendLayout();
        buttonPanel.SuspendLayout();
        toolStrip.SuspendLayout();
        leftPanel.SuspendLayout();
        fieldsPanel.SuspendLayout();
        SuspendLayout();

        rightPanel.Controls.Add(photoList);
        rightPanel.Controls.Add(durumYuzeyleriCheck);
        rightPanel.Controls.Add(sensitivityCheck);
        rightPanel.Controls.Add(previewBox);
        rightPanel.Controls.Add(statusLabel);
        rightPanel.Controls.Add(buttonPanel);
        rightPanel.Controls.Add(toolStrip);
        rightPanel.Controls.Add(hintLabel);
        rightPanel.Controls.Add(titleLabel);
        rightPanel.Dock = DockStyle.Fill;
        rightPanel.Location = new Point(470, 0);
        rightPanel.Size = new Size(694, 721);
        rightPanel.Padding = new Padding(14);
        rightPanel.Name = "rightPanel";
        rightPanel.TabIndex = 0;

        photoList.Columns.AddRange(new[] { colNo, colSection, colCaption, colWidth, colFile });
        photoList.Dock = DockStyle.Fill;
        photoList.Location = new Point(14, 147);
        photoList.Size = new Size(666, 292);
        photoList.View = View.Details;
        photoList.FullRowSelect = true;
        photoList.MultiSelect = false;
        photoList.Name = "photoList";
        photoList.TabIndex = 0;
        photoList.DoubleClick += PhotoListDoubleClick;
        photoList.SelectedIndexChanged += PhotoListSelectionChanged;

        colNo.Text = "#";
        colNo.Width = 34;
        colSection.Text = "Bölüm";
        colSection.Width = 130;
        colCaption.Text = "Açıklama";
        colCaption.Width = 300;
        colWidth.Text = "Genişlik";
        colWidth.Width = 70;
        colFile.Text = "Dosya";
        colFile.Width = 150;

        sensitivityCheck.Text = "Duyarlılık analizini rapora ekle";
        sensitivityCheck.Dock = DockStyle.Top;
        sensitivityCheck.Location = new Point(14, 99);
        sensitivityCheck.Size = new Size(666, 24);
        sensitivityCheck.Name = "sensitivityCheck";
        sensitivityCheck.TabIndex = 1;

        durumYuzeyleriCheck.Text = "Durum yüzeylerini ayrı şekillerle ekle";
        durumYuzeyleriCheck.Dock = DockStyle.Top;
        durumYuzeyleriCheck.Location = new Point(14, 123);
        durumYuzeyleriCheck.Size = new Size(666, 24);
        durumYuzeyleriCheck.Name = "durumYuzeyleriCheck";
        durumYuzeyleriCheck.TabIndex = 6;

        previewBox.Dock = DockStyle.Bottom;
        previewBox.Location = new Point(14, 439);
        previewBox.Size = new Size(666, 200);
        previewBox.SizeMode = PictureBoxSizeMode.Zoom;
        previewBox.BackColor = Color.FromArgb(248, 247, 245);
        previewBox.Name = "previewBox";
        previewBox.TabIndex = 2;

        statusLabel.Dock = DockStyle.Bottom;
        statusLabel.Location = new Point(14, 639);
        statusLabel.Size = new Size(666, 22);
        statusLabel.ForeColor = Color.FromArgb(110, 108, 102);
        statusLabel.Name = "statusLabel";
        statusLabel.TabIndex = 3;

        buttonPanel.Controls.Add(createButton);
        buttonPanel.Controls.Add(closeButton);
        buttonPanel.Dock = DockStyle.Bottom;
        buttonPanel.Location = new Point(14, 661);
        buttonPanel.Size = new Size(666, 46);
        buttonPanel.Name = "buttonPanel";
        buttonPanel.TabIndex = 4;

        createButton.Text = "Word raporu oluştur…";
        createButton.Location = new Point(0, 8);
        createButton.Size = new Size(190, 30);
        createButton.Name = "createButton";
        createButton.TabIndex = 0;
        createButton.Click += CreateReportClick;

        closeButton.Text = "Kapat";
        closeButton.DialogResult = DialogResult.OK;
        closeButton.Location = new Point(198, 8);
        closeButton.Size = new Size(90, 30);
        closeButton.Name = "closeButton";
        closeButton.TabIndex = 2;
        closeButton.Click += CloseClick;

        toolStrip.Items.AddRange(new ToolStripItem[] { addButton, editButton, removeButton, toolSeparator, upButton, downButton });
        toolStrip.Dock = DockStyle.Top;
        toolStrip.Location = new Point(14, 74);
        toolStrip.Size = new Size(666, 25);
        toolStrip.GripStyle = ToolStripGripStyle.Hidden;
        toolStrip.Name = "toolStrip";
        toolStrip.TabIndex = 5;

        addButton.Text = "Fotoğraf ekle…";
        addButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
        addButton.Name = "addButton";
        addButton.Click += AddPhotosClick;

        editButton.Text = "Düzenle";
        editButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
        editButton.Name = "editButton";
        editButton.Click += EditClick;

        removeButton.Text = "Sil";
        removeButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
        removeButton.Name = "removeButton";
        removeButton.Click += RemoveClick;

        toolSeparator.Name = "toolSeparator";

        upButton.Text = "Yukarı";
        upButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
        upButton.Name = "upButton";
        upButton.Click += MoveUpClick;

        downButton.Text = "Aşağı";
        downButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
        downButton.Name = "downButton";
        downButton.Click += MoveDownClick;

        hintLabel.Text = "Fotoğraflar kendi bölümlerinde listedeki sırayla eklenir.";
        hintLabel.Dock = DockStyle.Top;
        hintLabel.Location = new Point(14, 38);
        hintLabel.Size = new Size(666, 36);
        hintLabel.ForeColor = Color.FromArgb(130, 128, 122);
        hintLabel.Name = "hintLabel";
        hintLabel.TabIndex = 6;

        titleLabel.Text = "Rapor fotoğrafları";
        titleLabel.Dock = DockStyle.Top;
        titleLabel.Location = new Point(14, 14);
        titleLabel.Size = new Size(666, 24);
        titleLabel.ForeColor = Color.FromArgb(31, 56, 100);
        titleLabel.Name = "titleLabel";
        titleLabel.TabIndex = 7;

        leftPanel.Controls.Add(fieldsPanel);
        leftPanel.Dock = DockStyle.Left;
        leftPanel.Location = new Point(0, 0);
        leftPanel.Size = new Size(470, 721);
        leftPanel.Padding = new Padding(14);
        leftPanel.Name = "leftPanel";
        leftPanel.TabIndex = 1;

        fieldsPanel.Controls.Add(projectHeading);
        fieldsPanel.Controls.Add(projectLabel);
        fieldsPanel.Controls.Add(projectBox);
        fieldsPanel.Controls.Add(clientLabel);
        fieldsPanel.Controls.Add(clientBox);
        fieldsPanel.Controls.Add(locationLabel);
        fieldsPanel.Controls.Add(locationBox);
        fieldsPanel.Controls.Add(parcelLabel);
        fieldsPanel.Controls.Add(parcelBox);
        fieldsPanel.Controls.Add(projectNumberLabel);
        fieldsPanel.Controls.Add(projectNumberBox);
        fieldsPanel.Controls.Add(sectionLabel);
        fieldsPanel.Controls.Add(sectionBox);
        fieldsPanel.Controls.Add(sectionHint);
        fieldsPanel.Controls.Add(revisionLabel);
        fieldsPanel.Controls.Add(revisionBox);
        fieldsPanel.Controls.Add(companyHeading);
        fieldsPanel.Controls.Add(companyLabel);
        fieldsPanel.Controls.Add(companyBox);
        fieldsPanel.Controls.Add(preparedByLabel);
        fieldsPanel.Controls.Add(preparedByBox);
        fieldsPanel.Controls.Add(checkedByLabel);
        fieldsPanel.Controls.Add(checkedByBox);
        fieldsPanel.Controls.Add(soilReportLabel);
        fieldsPanel.Controls.Add(soilReportBox);
        fieldsPanel.Controls.Add(soilReportHint);
        fieldsPanel.Dock = DockStyle.Fill;
        fieldsPanel.Location = new Point(14, 14);
        fieldsPanel.Size = new Size(442, 693);
        fieldsPanel.AutoScroll = true;
        fieldsPanel.Name = "fieldsPanel";
        fieldsPanel.TabIndex = 0;

        projectHeading.Text = "Proje bilgileri";
        projectHeading.Location = new Point(6, 8);
        projectHeading.Size = new Size(430, 20);
        projectHeading.ForeColor = Color.FromArgb(31, 56, 100);
        projectHeading.Name = "projectHeading";

        projectLabel.Text = "Proje adı:";
        projectLabel.Location = new Point(6, 35);
        projectLabel.Size = new Size(150, 22);
        projectLabel.Name = "projectLabel";

        projectBox.Location = new Point(160, 32);
        projectBox.Size = new Size(272, 22);
        projectBox.Name = "projectBox";

        clientLabel.Text = "İşveren:";
        clientLabel.Location = new Point(6, 63);
        clientLabel.Size = new Size(150, 22);
        clientLabel.Name = "clientLabel";

        clientBox.Location = new Point(160, 60);
        clientBox.Size = new Size(272, 22);
        clientBox.Name = "clientBox";

        locationLabel.Text = "Konum:";
        locationLabel.Location = new Point(6, 91);
        locationLabel.Size = new Size(150, 22);
        locationLabel.Name = "locationLabel";

        locationBox.Location = new Point(160, 88);
        locationBox.Size = new Size(272, 22);
        locationBox.Name = "locationBox";

        parcelLabel.Text = "Ada / parsel:";
        parcelLabel.Location = new Point(6, 119);
        parcelLabel.Size = new Size(150, 22);
        parcelLabel.Name = "parcelLabel";

        parcelBox.Location = new Point(160, 116);
        parcelBox.Size = new Size(272, 22);
        parcelBox.Name = "parcelBox";

        projectNumberLabel.Text = "Proje no:";
        projectNumberLabel.Location = new Point(6, 147);
        projectNumberLabel.Size = new Size(150, 22);
        projectNumberLabel.Name = "projectNumberLabel";

        projectNumberBox.Location = new Point(160, 144);
        projectNumberBox.Size = new Size(272, 22);
        projectNumberBox.Name = "projectNumberBox";

        sectionLabel.Text = "Kesit:";
        sectionLabel.Location = new Point(6, 175);
        sectionLabel.Size = new Size(150, 22);
        sectionLabel.Name = "sectionLabel";

        sectionBox.Location = new Point(160, 172);
        sectionBox.Size = new Size(272, 22);
        sectionBox.Name = "sectionBox";

        sectionHint.Text = "Örn. A-A kesiti";
        sectionHint.Location = new Point(160, 196);
        sectionHint.Size = new Size(272, 18);
        sectionHint.ForeColor = Color.FromArgb(130, 128, 122);
        sectionHint.Name = "sectionHint";

        revisionLabel.Text = "Revizyon:";
        revisionLabel.Location = new Point(6, 221);
        revisionLabel.Size = new Size(150, 22);
        revisionLabel.Name = "revisionLabel";

        revisionBox.Location = new Point(160, 218);
        revisionBox.Size = new Size(272, 22);
        revisionBox.Name = "revisionBox";

        companyHeading.Text = "Hazırlayan kuruluş";
        companyHeading.Location = new Point(6, 254);
        companyHeading.Size = new Size(430, 20);
        companyHeading.ForeColor = Color.FromArgb(31, 56, 100);
        companyHeading.Name = "companyHeading";

        companyLabel.Text = "Firma:";
        companyLabel.Location = new Point(6, 281);
        companyLabel.Size = new Size(150, 22);
        companyLabel.Name = "companyLabel";

        companyBox.Location = new Point(160, 278);
        companyBox.Size = new Size(272, 22);
        companyBox.Name = "companyBox";

        preparedByLabel.Text = "Hazırlayan:";
        preparedByLabel.Location = new Point(6, 309);
        preparedByLabel.Size = new Size(150, 22);
        preparedByLabel.Name = "preparedByLabel";

        preparedByBox.Location = new Point(160, 306);
        preparedByBox.Size = new Size(272, 22);
        preparedByBox.Name = "preparedByBox";

        checkedByLabel.Text = "Kontrol eden:";
        checkedByLabel.Location = new Point(6, 337);
        checkedByLabel.Size = new Size(150, 22);
        checkedByLabel.Name = "checkedByLabel";

        checkedByBox.Location = new Point(160, 334);
        checkedByBox.Size = new Size(272, 22);
        checkedByBox.Name = "checkedByBox";

        soilReportLabel.Text = "Zemin etüdü raporu:";
        soilReportLabel.Location = new Point(6, 365);
        soilReportLabel.Size = new Size(150, 22);
        soilReportLabel.Name = "soilReportLabel";

        soilReportBox.Location = new Point(160, 362);
        soilReportBox.Size = new Size(272, 22);
        soilReportBox.Name = "soilReportBox";

        soilReportHint.Text = "Rapor adı, numarası ve tarihi";
        soilReportHint.Location = new Point(160, 386);
        soilReportHint.Size = new Size(272, 18);
        soilReportHint.ForeColor = Color.FromArgb(130, 128, 122);
        soilReportHint.Name = "soilReportHint";

        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Inherit;
        FormBorderStyle = FormBorderStyle.Sizable;
        StartPosition = FormStartPosition.CenterScreen;
        Size = new Size(1180, 760);
        MinimumSize = new Size(980, 640);
        Text = "Rapor Sihirbazı";
        Controls.Add(rightPanel);
        Controls.Add(leftPanel);
        Name = "ReportDialog";
        ((System.ComponentModel.ISupportInitialize)previewBox).EndInit();
        buttonPanel.ResumeLayout(false);
        buttonPanel.PerformLayout();
        toolStrip.ResumeLayout(false);
        toolStrip.PerformLayout();
        fieldsPanel.ResumeLayout(false);
        fieldsPanel.PerformLayout();
        rightPanel.ResumeLayout(false);
        rightPanel.PerformLayout();
        leftPanel.ResumeLayout(false);
        leftPanel.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Saves on every close, including the window's close box, so edits reach the caller's info.
    /// The close button's Click also saves before its DialogResult closes the form.
    /// </summary>
    private void OnFormClosingSave(object? sender, FormClosingEventArgs e) {
        SaveFields();
    }
}
