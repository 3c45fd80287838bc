/*
 * Edits and draws borehole cross-sections for a project in a Windows Forms dialog. The constructor
 * copies the project's boreholes into sortable SectionRow objects and its saved section
 * definitions into editable SectionDefinitionRow objects. The list, checklist, check boxes and
 * grid change those copies, and Save_Click is the only place that writes them back into
 * ProjectData. RenderSection draws the selected section, its boreholes, layer correlation,
 * groundwater, foundation and legend into any Graphics. The paint handler, the JPEG export, the
 * three-image export and the static RaporKesitiPng (which builds a hidden form) all share it, and
 * the current view mode (_gorunum) decides which parts it draws. The _loadingSection flag stops
 * control change handlers from writing back into a section while LoadSelectedSection fills the
 * controls.
 */
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;

internal sealed class BoreholeSectionForm : Form
{
    // ReSharper disable once InconsistentNaming
    private readonly ProjectData _project;
    /// <summary>
    /// Editable copies of the project's boreholes, kept sorted by SectionDistance by NormalizeRows;
    /// the grid binds to this list and the renderer filters it by the selected section's active
    /// names.
    /// </summary>
    private readonly BindingList<SectionRow> _rows;
    /// <summary>
    /// Editable section definitions bound to the list box; they reach the project only when
    /// Save_Click copies them into new BoreholeSectionDefinition objects.
    /// </summary>
    private readonly BindingList<SectionDefinitionRow> _sections;
    /// <summary>
    /// True while LoadSelectedSection pushes a section's values into the controls, so the
    /// CheckedChanged, TextChanged and ItemCheck handlers ignore the changes they cause.
    /// </summary>
    private bool _loadingSection;

    /// <summary>
    /// Order matters here: the data lists are built before InitializeComponent, the bindings are
    /// set after it, and the extra view controls are added last so their handlers are attached only
    /// after the first section has been loaded.
    /// </summary>
    internal BoreholeSectionForm(ProjectData project)
    {
        _project = project;
        // Each row resolves its effective groundwater at construction: a borehole that uses the
        // project groundwater takes the project's level and no-water flag instead of its own.
        _rows = new BindingList<SectionRow>(project.Boreholes
            .OrderBy(item => item.SectionDistance)
            .Select(item => new SectionRow(item, _project.Soil.GroundWaterLevel, _project.Soil.NoGroundWater))
            .ToList());
        // A project with no saved sections gets one default section "1-1" with every borehole
        // active and organic mode on; it is added to the project only if the user saves.
        var saved = _project.BoreholeSections ?? [];
        if (saved.Count == 0)
        {
            saved =
            [
                new BoreholeSectionDefinition
                {
                    Name = "1-1",
                    ActiveBoreholeNames = project.Boreholes.Select(item => item.Name).ToList(),
                    OrganicMode = true
                }
            ];
        }

        _sections = new BindingList<SectionDefinitionRow>(
            saved.Select(item => new SectionDefinitionRow(item)).ToList());
        InitializeComponent();
        _grid.AutoGenerateColumns = false;
        _grid.DataSource = _rows;
        _sectionList.DataSource = _sections;
        _sectionList.DisplayMember = nameof(SectionDefinitionRow.Name);
        // Selecting index 0 may raise SelectedIndexChanged, and LoadSelectedSection is also called
        // directly so the controls reflect the selection whether or not the event fired.
        if (_sections.Count > 0)
            _sectionList.SelectedIndex = 0;
        LoadSelectedSection();
        GorunumDenetimleriniKur();
    }

    /// <summary>
    /// Moves the organic mode check box out of its own layout row into a top-down flow panel
    /// together with the four extra display check boxes, then attaches each extra box to its
    /// section property.
    /// </summary>
    private void TikleriKur()
    {
        // Bagla attaches a handler that writes the box's new value into the current section and
        // repaints; the handler does nothing while a section is loading or when no section is
        // selected.
        void Bagla(CheckBox c, Action<SectionDefinitionRow, bool> yaz)
        {
            c.CheckedChanged += (_, _) =>
            {
                if (_loadingSection || CurrentSection is not { } x)
                    return;
                yaz(x, c.Checked);
                _drawing.Invalidate();
            };
        }

        _leftLayout.Controls.Remove(_organicMode);
        var akis = new FlowLayoutPanel
        {
            Dock = DockStyle.Fill,
            FlowDirection = FlowDirection.TopDown,
            WrapContents = false,
            Margin = new Padding(0)
        };
        _organicMode.Dock = DockStyle.None;
        _organicMode.AutoSize = true;
        akis.Controls.AddRange([_organicMode, _temelGoster, _sptGoster, _sematik, _tekUzunKenar]);
        _leftLayout.Controls.Add(akis, 0, 5);
        // Row 5 was sized for the single organic mode check box in InitializeComponent; it is
        // enlarged to hold the five stacked check boxes.
        _leftLayout.RowStyles[5] = new RowStyle(SizeType.Absolute, 136);
        Bagla(_temelGoster, (e, v) => e.TemelGoster = v);
        Bagla(_sptGoster, (e, v) => e.SptGoster = v);
        Bagla(_sematik, (e, v) => e.SematikYapi = v);
        Bagla(_tekUzunKenar, (e, v) => e.TekSondajUzunKenar = v);
    }

    /// <summary>Adı verilen kesitin rapor görselini (PNG bayt dizisi) üretir.</summary>
    internal static byte[]? RaporKesitiPng(ProjectData project, string kesitAdi,
        int genislik = 2000, int yukseklik = 1150)
    {
        using var form = new BoreholeSectionForm(project);
        var kesit = form._sections.FirstOrDefault(x =>
            string.Equals(x.Name, kesitAdi, StringComparison.OrdinalIgnoreCase));
        if (kesit is null)
            return null;
        // Setting SelectedItem makes CurrentSection, which the renderer reads, return this
        // section; the view mode is then fixed regardless of the field's default.
        form._sectionList.SelectedItem = kesit;
        // Rapor, "sondaj + temel" görünümünü kullanır.
        form._gorunum = KesitGorunumu.SondajVeTemel;
        // A 24-bit bitmap at 150 dpi, 2000 x 1150 pixels by default, is drawn with the same
        // routine as the screen and returned as PNG bytes.
        using var image = new Bitmap(genislik, yukseklik, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        image.SetResolution(150, 150);
        using (var g = Graphics.FromImage(image))
            form.RenderSection(g, image.Size);
        using var stream = new MemoryStream();
        image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
        return stream.ToArray();
    }

    /// <summary>
    /// Adds the view mode combo box and the three-image button to the panel that holds the JPEG
    /// button; the combo items are listed in the same order as the KesitGorunumu values so an index
    /// converts straight to the enum.
    /// </summary>
    private void GorunumDenetimleriniKur()
    {
        TikleriKur();
        var secim = new ComboBox
        {
            DropDownStyle = ComboBoxStyle.DropDownList,
            Width = 210,
            Height = 30
        };
        secim.Items.AddRange(["Yalnız sondajlar", "Yapı + zemin", "Sondaj + temel"]);
        secim.SelectedIndex = (int)_gorunum;
        secim.SelectedIndexChanged += (_, _) =>
        {
            // Math.Max guards against SelectedIndex -1, which would not be a valid enum value.
            _gorunum = (KesitGorunumu)Math.Max(0, secim.SelectedIndex);
            _drawing.Invalidate();
        };
        var ucKaydet = new Button { Text = "3 Görseli Kaydet…", Width = 160, Height = 34 };
        ucKaydet.Click += (_, _) => UcGorseliKaydet();
        _saveJpeg.Parent?.Controls.Add(secim);
        _saveJpeg.Parent?.Controls.Add(ucKaydet);
    }

    /// <summary>Sondajlar, yapı + zemin ve sondaj-temel planı görsellerini seçilen klasöre
    /// JPEG olarak kaydeder.</summary>
    private void UcGorseliKaydet()
    {
        using var secim = new FolderBrowserDialog
        {
            Description = OrtakDil.Metin("Üç görselin kaydedileceği klasörü seçin")
        };
        if (secim.ShowDialog(this) != DialogResult.OK)
            return;
        // An empty or missing section name falls back to "Kesit" before invalid file-name
        // characters are replaced with underscores.
        var kisa = CurrentSection?.Name?.Trim();
        if (string.IsNullOrWhiteSpace(kisa))
            kisa = "Kesit";
        foreach (var gecersiz in Path.GetInvalidFileNameChars())
            kisa = kisa.Replace(gecersiz, '_');
        // JPEG encoder looked up among the installed GDI+ encoders and set to quality 95 for all
        // three files.
        var codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
        using var encoder = new EncoderParameters(1);
        encoder.Param[0] = new EncoderParameter(Encoder.Quality, 95L);
        // Ekrandaki çizim alanından küçük olmayan, en az 1400 x 800 piksellik çıktı.
        int w = Math.Max(1400, _drawing.ClientSize.Width);
        int h = Math.Max(800, _drawing.ClientSize.Height);
        var dosyalar = new List<string>();
        // RenderSection reads _gorunum, so the loop switches it temporarily; the previous mode is
        // restored in the finally block even if a save fails.
        var eskiKesitGorunumu = _gorunum;
        try
        {
            (KesitGorunumu Mod, string Dosya)[] liste =
            [
                (KesitGorunumu.Sondajlar, kisa + "_1_Sondajlar.jpg"),
                (KesitGorunumu.YapiVeZemin, kisa + "_2_Yapi_Zemin.jpg")
            ];
            foreach (var (mod, dosya) in liste)
            {
                _gorunum = mod;
                using var image = new Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                image.SetResolution(150, 150);
                using (var g = Graphics.FromImage(image))
                    RenderSection(g, image.Size);
                image.Save(Path.Combine(secim.SelectedPath, dosya), codec, encoder);
                // Only names that were actually written are collected, so after a failure the
                // summary below still lists the files saved before it.
                dosyalar.Add(dosya);
            }
            using (var plan = SondajHaritasiForm.PlanGoruntusu(_project, w, h))
            {
                string dosya = kisa + "_3_Sondaj_Temel_Plan.jpg";
                plan.Save(Path.Combine(secim.SelectedPath, dosya), codec, encoder);
                dosyalar.Add(dosya);
            }
        }
        catch (Exception ex)
        {
            // Any failure during rendering or saving is reported as a warning and stops the
            // remaining saves; the mode is still restored by the finally block.
            Mesaj.Show(this, ex.Message, "Kesit görselleri", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        finally
        {
            _gorunum = eskiKesitGorunumu;
            _drawing.Invalidate();
        }
        // The file list is shown only when at least one image was written, so a failure on the
        // first image shows the warning alone.
        if (dosyalar.Count > 0)
        {
            Mesaj.Show(this,
                string.Join("\r\n", dosyalar),
                "Kesit görselleri", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// These four check boxes are created here rather than in InitializeComponent and are placed on
    /// the form by TikleriKur; their initial Checked values are overwritten by LoadSelectedSection.
    /// </summary>
    private readonly CheckBox _temelGoster = new() { Text = "Yapı temelini göster", AutoSize = true, Checked = true };
    private readonly CheckBox _sptGoster = new() { Text = "SPT değerlerini göster", AutoSize = true, Checked = true };
    private readonly CheckBox _sematik = new() { Text = "Yapıyı şematik göster (bodrum + üst yapı)", AutoSize = true };
    private readonly CheckBox _tekUzunKenar = new() { Text = "Tek sondajda kesit temelin uzun kenarına paralel", AutoSize = true };

    /// <summary>
    /// View mode shared by the combo box, the export methods and RenderSection; it belongs to the
    /// form, not to a section, so it is not saved with the project.
    /// </summary>
    private KesitGorunumu _gorunum = KesitGorunumu.SondajVeTemel;

    private enum KesitGorunumu
    {
        /// <summary>Yalnız sondajlar (temel çizilmez).</summary>
        Sondajlar,
        /// <summary>Yapı + zemin.</summary>
        YapiVeZemin,
        /// <summary>Sondajlar + yapı temeli.</summary>
        SondajVeTemel
    }

    /// <summary>
    /// Returns the span along the section line that the foundation occupies, for a single borehole.
    /// Returns null when the borehole has no plan coordinates or when the calculation throws;
    /// RenderSection then falls back to a schematic footprint.
    /// </summary>
    private (double Sol, double Sag)? TekSondajIzi(SectionRow kuyu, bool uzunKenar)
    {
        if (!kuyu.Source.PlanCoordinateSet)
            return null;
        try
        {
            return KesitTemelIzi.TekKuyu(
                new KesitTemelIzi.Kuyu((double)kuyu.SectionDistance,
                    (double)kuyu.Source.PlanX, (double)kuyu.Source.PlanY),
                SondajAtamasi.TemelSiniri(_project), uzunKenar);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Computes the foundation span along the section line from only those boreholes that have plan
    /// coordinates; any exception from the calculation is turned into null, which the renderer
    /// reports as a footprint it could not draw.
    /// </summary>
    private (double Sol, double Sag)? TemelIzi(IReadOnlyList<SectionRow> kuyular)
    {
        var noktalar = kuyular.Where(k => k.Source.PlanCoordinateSet)
            .Select(k => new KesitTemelIzi.Kuyu((double)k.SectionDistance,
                (double)k.Source.PlanX, (double)k.Source.PlanY))
            .ToList();
        try
        {
            return KesitTemelIzi.Hesapla(noktalar, SondajAtamasi.TemelSiniri(_project));
        }
        catch
        {
            return null;
        }
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        // The splitter sizes are applied through BeginInvoke so they run after the form has been
        // shown and its real client size is known.
        BeginInvoke(new Action(ApplySafeSplitterLayout));
    }

    /// <summary>
    /// Sets the splitter position and minimum panel sizes from the current width; it returns
    /// without changes when the control is disposed or too narrow to hold the splitter plus 40
    /// pixels.
    /// </summary>
    private void ApplySafeSplitterLayout()
    {
        if (_split.IsDisposed || _split.Width <= _split.SplitterWidth + 40)
            return;
        // Defer safe-distance changes until the real client size is known; this
        // avoids Windows Forms validating an old minimum like 350 against a
        // temporarily narrow internal splitter width.
        _split.Panel1MinSize = 0;
        _split.Panel2MinSize = 0;
        int availableWidth = Math.Max(1, _split.ClientSize.Width - _split.SplitterWidth);
        // From 800 pixels up, the left panel is 350 clamped to [280, width - 520]: width 1000
        // gives 350 and width 820 gives 300. Below 800 it is a third of the width but at least 80,
        // so 600 gives 200.
        int desiredLeftWidth = availableWidth >= 800
            ? Math.Clamp(350, 280, availableWidth - 520)
            : Math.Max(80, availableWidth / 3);
        _split.SplitterDistance = Math.Min(desiredLeftWidth, Math.Max(1, availableWidth - 1));
        // Minimum sizes are set back only when both 280 and 520 fit, so the splitter distance set
        // above stays within the allowed range.
        if (availableWidth >= 800)
        {
            _split.Panel1MinSize = 280;
            _split.Panel2MinSize = 520;
        }
    }
    /// <summary>
    /// Null when the list has no selection; callers treat that as nothing to edit or draw.
    /// </summary>
    private SectionDefinitionRow? CurrentSection => _sectionList.SelectedItem as SectionDefinitionRow;

    private void SectionList_SelectedIndexChanged(object? sender, EventArgs e) => LoadSelectedSection();

    /// <summary>
    /// Copies the selected section into the controls and rebuilds the borehole checklist in
    /// distance order, checking each borehole whose name is in the section's active set. With no
    /// selection it uses default values and leaves every borehole unchecked.
    /// </summary>
    private void LoadSelectedSection()
    {
        _loadingSection = true;
        var selected = CurrentSection;
        _sectionName.Text = selected?.Name ?? string.Empty;
        _organicMode.Checked = selected?.OrganicMode ?? true;
        _temelGoster.Checked = selected?.TemelGoster ?? true;
        _sptGoster.Checked = selected?.SptGoster ?? true;
        _sematik.Checked = selected?.SematikYapi ?? false;
        _tekUzunKenar.Checked = selected?.TekSondajUzunKenar ?? false;
        _boreholeChecklist.Items.Clear();
        foreach (var borehole in _rows.OrderBy(item => item.SectionDistance))
            _boreholeChecklist.Items.Add(borehole.Name, selected?.ActiveBoreholeNames.Contains(borehole.Name) ?? false);
        _loadingSection = false;
        _drawing.Invalidate();
    }

    /// <summary>
    /// Renames the current section as the user types; a name that is blank after trimming is
    /// ignored, so the section keeps its last non-empty name.
    /// </summary>
    private void SectionName_TextChanged(object? sender, EventArgs e)
    {
        if (_loadingSection || CurrentSection is not { } section)
            return;
        string name = _sectionName.Text.Trim();
        if (name.Length == 0)
            return;
        section.Name = name;
        // Refresh redraws the list so the renamed entry shows its new text.
        _sectionList.Refresh();
        _drawing.Invalidate();
    }

    /// <summary>
    /// Picks the first free name of the form "n-n" starting at 2-2, compared case-insensitively;
    /// with sections 1-1 and 2-2 the new one is 3-3. The new section starts with every borehole
    /// active and organic mode on.
    /// </summary>
    private void AddSection_Click(object? sender, EventArgs e)
    {
        string name;
        int nextNumber = 1;
        do
        {
            nextNumber++;
            name = $"{nextNumber}-{nextNumber}";
        }
        while (_sections.Any(item => string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase)));
        var section = new SectionDefinitionRow
        {
            Name = name,
            ActiveBoreholeNames = new HashSet<string>(_rows.Select(item => item.Name), StringComparer.OrdinalIgnoreCase),
            OrganicMode = true
        };
        _sections.Add(section);
        // Selecting the new section raises the list's selection change, which loads it into the
        // controls.
        _sectionList.SelectedItem = section;
    }

    /// <summary>
    /// The last remaining section cannot be deleted. After a delete, the selection moves to the
    /// same index clamped to the new list end, so deleting the last item selects the one before it.
    /// </summary>
    private void DeleteSection_Click(object? sender, EventArgs e)
    {
        if (_sections.Count <= 1)
        {
            Mesaj.Show(this, "Projede en az bir kesit tanımı bulunmalıdır.", "Kesit", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        if (CurrentSection is not { } selected)
            return;
        int index = _sectionList.SelectedIndex;
        _sections.Remove(selected);
        _sectionList.SelectedIndex = Math.Max(0, Math.Min(index, _sections.Count - 1));
    }

    /// <summary>
    /// ItemCheck fires before the item's state changes, so the new state is read from e.NewValue;
    /// the repaint is queued with BeginInvoke so it happens after the change is applied.
    /// </summary>
    private void BoreholeChecklist_ItemCheck(object? sender, ItemCheckEventArgs e)
    {
        if (_loadingSection || CurrentSection is not { } selected || e.Index < 0 || e.Index >= _boreholeChecklist.Items.Count)
            return;
        // Checklist items are the borehole names added in LoadSelectedSection; the active set is
        // case-insensitive, so adding a name that is already present changes nothing.
        string name = _boreholeChecklist.Items[e.Index]?.ToString() ?? string.Empty;
        if (e.NewValue == CheckState.Checked)
            selected.ActiveBoreholeNames.Add(name);
        else
            selected.ActiveBoreholeNames.Remove(name);
        BeginInvoke(new Action(() => _drawing.Invalidate()));
    }

    private void OrganicMode_CheckedChanged(object? sender, EventArgs e)
    {
        if (_loadingSection || CurrentSection is not { } selected)
            return;
        selected.OrganicMode = _organicMode.Checked;
        _drawing.Invalidate();
    }

    /// <summary>
    /// After any cell edit the rows are re-sorted by distance without touching the project, and the
    /// section is reloaded so the checklist order and the drawing follow the new distances.
    /// </summary>
    private void Grid_CellEndEdit(object? sender, DataGridViewCellEventArgs e)
    {
        NormalizeRows(saveToProject: false);
        LoadSelectedSection();
    }

    /// <summary>
    /// Setting Cancel handles the grid's data error, so a value that cannot be converted to the
    /// bound decimal or bool property does not raise an error dialog.
    /// </summary>
    private void Grid_DataError(object? sender, DataGridViewDataErrorEventArgs e) => e.Cancel = true;

    /// <summary>
    /// Writes the edited rows back to the project and replaces the project's section list with
    /// fresh copies, so later edits in this form cannot reach the saved definitions, then closes
    /// with an OK result.
    /// </summary>
    private void Save_Click(object? sender, EventArgs e)
    {
        NormalizeRows(saveToProject: true);
        _project.BoreholeSections = _sections.Select(item => new BoreholeSectionDefinition
        {
            Name = item.Name,
            ActiveBoreholeNames = item.ActiveBoreholeNames.ToList(),
            OrganicMode = item.OrganicMode,
            TemelGoster = item.TemelGoster,
            SptGoster = item.SptGoster,
            SematikYapi = item.SematikYapi,
            RaporaEkle = item.RaporaEkle,
            TekSondajUzunKenar = item.TekSondajUzunKenar
        }).ToList();
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Asks for a file name, renders the current section at 150 dpi at no less than 900 x 600
    /// pixels or the panel size if larger, and saves it as a quality-95 JPEG.
    /// </summary>
    private void SaveJpeg_Click(object? sender, EventArgs e)
    {
        // A blank section name becomes "Sondaj_Kesiti", and characters not allowed in file names
        // become underscores before the default file name is built.
        string sectionName = CurrentSection?.Name?.Trim() ?? string.Empty;
        if (string.IsNullOrWhiteSpace(sectionName))
            sectionName = "Sondaj_Kesiti";
        foreach (char invalid in Path.GetInvalidFileNameChars())
            sectionName = sectionName.Replace(invalid, '_');

        using var dialog = new SaveFileDialog
        {
            Title = OrtakDil.Metin("Sondaj kesitini JPEG olarak kaydet"),
            Filter = OrtakDil.Metin("JPEG Görüntüsü (*.jpg)|*.jpg|JPEG Görüntüsü (*.jpeg)|*.jpeg"),
            DefaultExt = "jpg",
            AddExtension = true,
            OverwritePrompt = true,
            FileName = sectionName + "_Kesiti.jpg"
        };
        if (dialog.ShowDialog(this) != DialogResult.OK)
            return;

        int width = Math.Max(900, _drawing.ClientSize.Width);
        int height = Math.Max(600, _drawing.ClientSize.Height);
        using var image = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
        image.SetResolution(150, 150);
        using (var bitmapGraphics = Graphics.FromImage(image))
            RenderSection(bitmapGraphics, image.Size);

        var encoder = ImageCodecInfo.GetImageEncoders()
            .First(codec => codec.FormatID == ImageFormat.Jpeg.Guid);
        using var encoderParameters = new EncoderParameters(1);
        encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, 95L);
        image.Save(dialog.FileName, encoder, encoderParameters);
        Mesaj.Show(this, "Kesit JPEG olarak kaydedildi.", "Sondaj Kesiti", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Re-sorts the rows by SectionDistance. With saveToProject set, it also copies each row's
    /// values into its BoreholeData and rebuilds the project's borehole list in the same sorted
    /// order.
    /// </summary>
    private void NormalizeRows(bool saveToProject)
    {
        var sorted = _rows.OrderBy(item => item.SectionDistance).ToList();
        if (saveToProject)
        {
            foreach (var row in sorted)
            {
                row.Source.TopElevation = row.TopElevation;
                row.Source.SectionDistance = row.SectionDistance;
                // After a save the borehole keeps its own groundwater values: the project-level
                // switch is turned off and a negative depth is stored as 0.
                row.Source.UseProjectGroundWater = false;
                row.Source.GroundWaterLevel = Math.Max(0m, row.GroundWaterLevel);
                row.Source.NoGroundWater = row.NoGroundWater;
            }
            var boreholes = sorted.Select(item => item.Source).ToList();
            _project.Boreholes.Clear();
            _project.Boreholes.AddRange(boreholes);
        }
        // Change notifications are switched off while the list is rebuilt, and a single
        // ResetBindings then refreshes the grid once instead of once for each removed and added
        // row.
        _rows.RaiseListChangedEvents = false;
        _rows.Clear();
        foreach (var row in sorted)
            _rows.Add(row);
        _rows.RaiseListChangedEvents = true;
        _rows.ResetBindings();
    }

    private void Drawing_Paint(object? sender, PaintEventArgs e) => RenderSection(e.Graphics, _drawing.ClientSize);

    /// <summary>
    /// Draws the selected section into any Graphics at the given size. It picks the active
    /// boreholes, sets the horizontal and elevation ranges, then draws in order: frame and grid,
    /// layer correlation, groundwater, foundation and structure, notes, legend, and last the
    /// borehole columns with SPT bars. The columns and SPT bars are skipped in the
    /// structure-plus-soil view.
    /// </summary>
    private void RenderSection(Graphics g, Size clientSize)
    {
        g.Clear(Color.White);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        g.PixelOffsetMode = PixelOffsetMode.HighQuality;
        g.CompositingQuality = CompositingQuality.HighQuality;

        var section = CurrentSection;
        if (section is null)
        {
            g.DrawString(OrtakDil.Metin("Kesit seçiniz."), Font, Brushes.DimGray, 30, 30);
            return;
        }

        // Only rows whose names are in the section's active set are drawn, ordered by distance;
        // the range lookups below rely on this list having at least one item.
        var boreholes = _rows.Where(item => section.ActiveBoreholeNames.Contains(item.Name))
            .OrderBy(item => item.SectionDistance).ToList();
        if (boreholes.Count == 0)
        {
            g.DrawString(OrtakDil.Metin(section.Name + ": Bu kesitte aktif sondaj seçilmedi."), Font, Brushes.DimGray, 30, 30);
            return;
        }

        // The structure-plus-soil view has no legend; otherwise the legend height is reserved
        // before the drawing bounds are fixed, so the frame leaves room for it.
        var legendEntries = _gorunum == KesitGorunumu.YapiVeZemin
            ? []
            : LejantOgeleri(boreholes);
        float legendHeight = legendEntries.Count == 0
            ? 0
            : LejantYuksekligi(legendEntries.Count, Math.Max(200, clientSize.Width - 60));
        // The frame starts at (68, 65) and is 125 pixels smaller than the client in each
        // direction, less the legend height, and never smaller than 200 x 200.
        var bounds = new RectangleF(68, 65, Math.Max(200, clientSize.Width - 125),
            Math.Max(200, clientSize.Height - 125 - legendHeight));

        decimal minX = boreholes.Min(item => item.SectionDistance);
        decimal maxX = boreholes.Max(item => item.SectionDistance);
        // X is a local function that reads minX and maxX each time it is called, so the changes
        // made to them below still apply; it maps minX to the frame's left edge and maxX to its
        // right edge.
        float X(decimal value) => bounds.Left +
            (float)((value - minX) / (maxX - minX)) * bounds.Width;

        // Temel izi yalnız temel gösterimi açıksa ve görünüm "yalnız sondajlar" değilse hesaplanır.
        var temelIzi = _gorunum == KesitGorunumu.Sondajlar || !section.TemelGoster
            ? null
            : TemelIzi(boreholes);
        bool tekSondaj = boreholes.Count == 1;
        // Short side used for a single borehole without a plan footprint: the foundation short
        // side when positive, otherwise the building short side, and at least 1.
        decimal kisaKenar = Math.Max(1, _project.Building.FoundationShortSide > 0
            ? _project.Building.FoundationShortSide
            : _project.Building.ShortSide);
        bool tahminiTemel = false;
        if (tekSondaj)
        {
            decimal sondajKm = boreholes[0].SectionDistance;
            decimal margin = Math.Max(kisaKenar * 0.5m, 5);
            var tahmin = TekSondajIzi(boreholes[0], section.TekSondajUzunKenar);
            // With a plan footprint the range covers the footprint and the borehole plus half the
            // footprint width on each side, at least 5: footprint 10..30 with the borehole at 12
            // gives 0..40.
            if (tahmin is not null)
            {
                // Plan koordinatlarından kesit geometrisi — temelin tamamı görünür.
                minX = Math.Min((decimal)tahmin.Value.Sol, sondajKm);
                maxX = Math.Max((decimal)tahmin.Value.Sag, sondajKm);
                decimal yanBosluk = Math.Max(0.5m * (decimal)(tahmin.Value.Sag - tahmin.Value.Sol), 5);
                minX = minX - yanBosluk;
                maxX = maxX + yanBosluk;
                temelIzi = _gorunum == KesitGorunumu.Sondajlar || !section.TemelGoster
                    ? null
                    : tahmin;
            }
            else
            {
                // Plan koordinatı yok: temel izi kısa kenar boyunca şematik varsayılır.
                tahminiTemel = true;
                // Without a footprint the foundation is drawn from the borehole along the short
                // side: borehole at 50 with short side 12 gives margin 6, range 44..68 and
                // footprint 50..62.
                minX = sondajKm - margin;
                maxX = sondajKm + kisaKenar + margin;
                temelIzi = _gorunum == KesitGorunumu.Sondajlar || !section.TemelGoster
                    ? null
                    : ((double)sondajKm, (double)(sondajKm + kisaKenar));
            }
        }
        // The footprint is clipped to the horizontal range and dropped when less than 0.05 m of it
        // remains, which also triggers the "not drawn" note below.
        if (temelIzi is { } rawIz)
        {
            double sol = Math.Max(rawIz.Sol, (double)minX);
            double sag = Math.Min(rawIz.Sag, (double)maxX);
            temelIzi = sag - sol > 0.05 ? (sol, sag) : null;
        }

        decimal df = Math.Max(0, _project.Building.FoundationDepth);
        decimal thk = Math.Max(0.2m, _project.Building.FoundationThickness);
        // When all active boreholes share one distance the range would be empty; it is widened to
        // at least 10 m so X never divides by zero.
        if (maxX <= minX)
            maxX = minX + Math.Max(10, boreholes.Count - 1);
        decimal maxElevation = boreholes.Max(item => item.TopElevation);
        // Layer, water and SPT values are depths below each borehole's top, so the lowest
        // elevation is the deepest borehole bottom, TopElevation minus Depth.
        decimal minElevation = boreholes.Min(item => item.TopElevation - item.Depth);
        // Tek sondajda etkin derinlik temel derinliğinden büyükse kesit o derinliği de kapsar.
        decimal etkinDerinlik = _project.Settlement?.EffectiveDepth ?? 0;
        if (tekSondaj && etkinDerinlik > df)
            minElevation = Math.Min(minElevation, boreholes[0].TopElevation - etkinDerinlik - 0.5m);
        if (maxElevation <= minElevation)
            maxElevation = minElevation + 10;
        // The schematic structure is drawn only when a footprint exists and the view is not
        // boreholes only; space above the highest borehole top is added for one or two 3 m floors
        // plus 1.5 m.
        bool semaYapi = section.SematikYapi && temelIzi is not null
            && _gorunum != KesitGorunumu.Sondajlar;
        int katSayisi = Math.Clamp(_project.Building.FloorCount, 1, 2);
        if (semaYapi)
            maxElevation += katSayisi * 3m + 1.5m;

        // Maps an elevation to a pixel row: maxElevation at the frame's top and minElevation at
        // its bottom, reading both limits at call time like X.
        float ZCoordinate(decimal elevation) => bounds.Top +
            (float)((maxElevation - elevation) / (maxElevation - minElevation)) * bounds.Height;

        PointF CoordinateForWaterLevel(SectionRow item) =>
            new(X(item.SectionDistance), ZCoordinate(item.TopElevation - item.GroundWaterLevel));

        // Verilen yatay konumdaki zemin kotu, komşu sondajların üst kotları arasında doğrusal enterpolasyonla.
        decimal SemaKot(double konum)
        {
            decimal km = (decimal)konum;
            if (km <= boreholes[0].SectionDistance)
                return boreholes[0].TopElevation;
            if (km >= boreholes[^1].SectionDistance)
                return boreholes[^1].TopElevation;
            for (int index = 0; index < boreholes.Count - 1; index++)
            {
                var sol = boreholes[index];
                var sag = boreholes[index + 1];
                if (km >= sol.SectionDistance && km <= sag.SectionDistance)
                {
                    decimal oran = sag.SectionDistance == sol.SectionDistance
                        ? 0
                        : (km - sol.SectionDistance) / (sag.SectionDistance - sol.SectionDistance);
                    return sol.TopElevation + (sag.TopElevation - sol.TopElevation) * oran;
                }
            }
            return boreholes[0].TopElevation;
        }

        using var border = new Pen(Color.FromArgb(70, 88, 105), 1.2f);
        using var dash = new Pen(Color.FromArgb(95, 105, 115), 1f) { DashStyle = DashStyle.Dash };
        g.DrawRectangle(border, bounds.X, bounds.Y, bounds.Width, bounds.Height);
        using var title = new Font("Segoe UI Semibold", 11, FontStyle.Bold);
        using var titleBrush = new SolidBrush(Color.FromArgb(31, 55, 79));
        g.DrawString(OrtakDil.Metin(section.Name + " KESİTİ"), title, titleBrush, bounds.Left, 16);
        g.DrawString(OrtakDil.Metin("Kot (m)"), Font, Brushes.DimGray, 8, 28);
        g.DrawString(OrtakDil.Metin("Yatay mesafe (m)"), Font, Brushes.DimGray, bounds.Right - 120, bounds.Bottom + 22);
        // Seven evenly spaced elevation lines, from maxElevation down to minElevation, each
        // labelled with its value.
        for (int gridIndex = 0; gridIndex <= 6; gridIndex++)
        {
            decimal value = maxElevation - (maxElevation - minElevation) * gridIndex / 6m;
            float y = ZCoordinate(value);
            g.DrawLine(Pens.Gainsboro, bounds.Left, y, bounds.Right, y);
            g.DrawString(OrtakDil.Metin(value.ToString("0.##", CultureInfo.CurrentCulture)), Font, Brushes.DimGray, 8, y - 8);
        }

        // Organic correlation needs at least two boreholes; a single borehole falls through to
        // horizontal layer lines, and organic mode off with several boreholes draws straight
        // dashed lines between layer bottoms.
        if (section.OrganicMode && boreholes.Count > 1)
        {
            for (int index = 0; index < boreholes.Count - 1; index++)
                DrawOrganicInterval(g, boreholes[index], boreholes[index + 1], X, ZCoordinate, 22f);
        }
        else if (tekSondaj)
        {
            // Tek sondaj: tabaka sınırlarının eğimi bilinmediğinden tabakalar yatay çizilir.
            var kuyu = boreholes[0];
            using var font = new Font("Segoe UI", 8);
            foreach (var layer in kuyu.Source.Layers.OrderBy(item => item.TopElevation))
            {
                // Each layer bottom becomes a dashed line across the whole frame; the layer code
                // is written only when the layer is taller than 14 pixels.
                float bottom = ZCoordinate(kuyu.TopElevation - layer.BottomElevation);
                float top = ZCoordinate(kuyu.TopElevation - layer.TopElevation);
                g.DrawLine(dash, bounds.Left, bottom, bounds.Right, bottom);
                if (bottom - top > 14)
                    g.DrawString(OrtakDil.Metin(LayerLabel(layer)), font, Brushes.DimGray,
                        bounds.Right - 70, (top + bottom) / 2 - 7);
            }
            g.DrawLine(border, bounds.Left, ZCoordinate(kuyu.TopElevation), bounds.Right,
                ZCoordinate(kuyu.TopElevation));
        }
        else
        {
            for (int index = 0; index < boreholes.Count - 1; index++)
            {
                var left = boreholes[index];
                var right = boreholes[index + 1];
                // Lines start and end 22 pixels from each borehole centre, at the edges of the
                // 44-pixel columns drawn later, and pair layers by index only up to the smaller
                // layer count.
                float x1 = X(left.SectionDistance) + 22f;
                float x2 = X(right.SectionDistance) - 22f;
                int layerCount = Math.Min(left.Source.Layers.Count, right.Source.Layers.Count);
                for (int layerIndex = 0; layerIndex < layerCount; layerIndex++)
                {
                    float yLeft = ZCoordinate(left.TopElevation - left.Source.Layers[layerIndex].BottomElevation);
                    float yRight = ZCoordinate(right.TopElevation - right.Source.Layers[layerIndex].BottomElevation);
                    g.DrawLine(dash, x1, yLeft, x2, yRight);
                }
            }
        }

        // A borehole contributes a water point only when water is present and its water depth lies
        // between 0 and the borehole depth; points are joined in distance order.
        var waterPoints = boreholes.Where(item => !item.NoGroundWater &&
            item.GroundWaterLevel >= 0 && item.GroundWaterLevel <= item.Depth)
            .Select(CoordinateForWaterLevel).ToList();
        if (waterPoints.Count > 0)
        {
            using var waterPen = new Pen(Color.FromArgb(0, 185, 205), 2.2f) { DashStyle = DashStyle.Dash };
            for (int index = 0; index < waterPoints.Count - 1; index++)
                g.DrawLine(waterPen, waterPoints[index], waterPoints[index + 1]);
            if (tekSondaj)
                g.DrawLine(waterPen, bounds.Left, waterPoints[0].Y, bounds.Right, waterPoints[0].Y);
            using var water = new SolidBrush(Color.FromArgb(0, 150, 175));
            foreach (var point in waterPoints)
            {
                g.FillEllipse(water, point.X - 3.5f, point.Y - 3.5f, 7, 7);
                g.DrawString(OrtakDil.Metin("YASS"), Font, water, point.X + 5, point.Y - 17);
            }
        }

        // The foundation base is placed df below the average of the ground levels at the
        // footprint's two ends and midpoint. Example: average 100, df 3 and thickness 0.5 give a
        // base at 97 and a slab top at 97.5.
        if (temelIzi is { } temel)
        {
            // Temel, iz boyunca ortalama zemin kotundan Df derinliğe oturtulur.
            decimal ortKot = (SemaKot(temel.Sol) + SemaKot(temel.Sag) + SemaKot(0.5 * (temel.Sol + temel.Sag))) / 3m;
            decimal temelAltKot = ortKot - df;
            float foLeft = X((decimal)temel.Sol), foRight = X((decimal)temel.Sag);
            float fyTop = ZCoordinate(ortKot);
            float fyBottom = ZCoordinate(temelAltKot);
            float fySlabTop = ZCoordinate(temelAltKot + thk);
            // The excavation fill reaches from ground down to the slab top, the dashed outline
            // reaches the base, and the hatched slab is drawn last so it sits on top of both.
            using (var kaziBrush = new SolidBrush(Color.FromArgb(55, 160, 170, 180)))
                g.FillRectangle(kaziBrush, foLeft, fyTop, foRight - foLeft, Math.Max(1f, fySlabTop - fyTop));
            using (var kaziPen = new Pen(Color.FromArgb(90, 100, 110), 1.2f) { DashStyle = DashStyle.Dash })
                g.DrawRectangle(kaziPen, foLeft, fyTop, foRight - foLeft, Math.Max(1f, fyBottom - fyTop));
            using (var temelBrush = new HatchBrush(HatchStyle.BackwardDiagonal,
                Color.FromArgb(70, 70, 70), Color.FromArgb(210, 210, 210)))
                g.FillRectangle(temelBrush, foLeft, fySlabTop, foRight - foLeft, Math.Max(2f, fyBottom - fySlabTop));
            g.DrawRectangle(Pens.Black, foLeft, fySlabTop, foRight - foLeft, Math.Max(2f, fyBottom - fySlabTop));
            // Şematik yapı: bodrum katları + üst yapı (en çok 2 kat çizilir).
            if (semaYapi)
            {
                // The schematic structure paints the excavation white and spreads the basement
                // floors evenly over df minus thickness (at least 0.5 m): df 3, thickness 0.5 and
                // 2 basements give floor lines at 98.75 and 100.
                g.FillRectangle(Brushes.White, foLeft, fyTop, foRight - foLeft, Math.Max(1f, fySlabTop - fyTop));
                using var yapiCizgi = new Pen(Color.FromArgb(60, 60, 60), 3f);
                using var zeminCizgi = new Pen(Color.FromArgb(90, 90, 90), 2f);
                g.DrawLine(yapiCizgi, foLeft, fySlabTop, foLeft, fyTop);
                g.DrawLine(yapiCizgi, foRight, fySlabTop, foRight, fyTop);
                int bodrumKati = Math.Max(1, _project.Building.BasementCount);
                decimal bodrumToplam = Math.Max(0.5m, df - thk);
                for (int kat = 1; kat <= bodrumKati; kat++)
                {
                    float katSeviye = ZCoordinate(temelAltKot + thk + bodrumToplam * kat / bodrumKati);
                    g.DrawLine(zeminCizgi, foLeft, katSeviye, foRight, katSeviye);
                }
                using var cephe = new SolidBrush(Color.FromArgb(235, 238, 242));
                // The upper structure is drawn 3 m per floor for one or two floors, with interior
                // floor lines only between floors.
                float yapiUst = ZCoordinate(ortKot + katSayisi * 3m);
                g.FillRectangle(cephe, foLeft, yapiUst, foRight - foLeft, Math.Max(1f, fyTop - yapiUst));
                g.DrawLine(yapiCizgi, foLeft, fyTop, foLeft, yapiUst);
                g.DrawLine(yapiCizgi, foRight, fyTop, foRight, yapiUst);
                for (int kat = 1; kat <= katSayisi; kat++)
                {
                    float seviye = ZCoordinate(ortKot + 3m * kat);
                    if (kat < katSayisi)
                        g.DrawLine(zeminCizgi, foLeft, seviye, foRight, seviye);
                }
                // Üst yapının devam ettiğini gösteren kırık çizgi.
                using var kirikCizgi = new Pen(Color.FromArgb(60, 60, 60), 1.6f);
                // Zigzag top edge: points one step apart (the footprint width / 14, at least 10
                // pixels) that alternate between the top line and 6 pixels above it.
                float adim = Math.Max(10f, (foRight - foLeft) / 14f);
                var kirikNoktalar = new List<PointF>();
                float kirikX = foLeft;
                while (kirikX <= foRight + 0.1f)
                {
                    kirikNoktalar.Add(new PointF(Math.Min(kirikX, foRight),
                        yapiUst + (kirikNoktalar.Count % 2 == 0 ? 0f : -6f)));
                    kirikX += adim;
                }
                if (kirikNoktalar.Count > 1)
                    g.DrawLines(kirikCizgi, kirikNoktalar.ToArray());
                using var etiket = new Font("Segoe UI", 8);
                // When the building has more floors than were drawn, the label gives the full
                // floor count.
                string katNotu = _project.Building.FloorCount > katSayisi
                    ? $"ÜST YAPI ({_project.Building.FloorCount} kat — kısaltılmış)" : "ÜST YAPI";
                g.DrawString(OrtakDil.Metin(katNotu), etiket, Brushes.DimGray, foLeft + 6, yapiUst + 6);
                g.DrawString(OrtakDil.Metin($"{bodrumKati} BODRUM"), etiket, Brushes.DimGray,
                    foLeft + 6, fyTop + 4);
            }
            using var tipLabel = new Font("Segoe UI Semibold", 8.5f, FontStyle.Bold);
            g.DrawString(OrtakDil.Metin("YAPI TEMELİ  Df = " + df.ToString("0.##", CultureInfo.CurrentCulture) +
                " m · taban " + temelAltKot.ToString("0.00", CultureInfo.CurrentCulture)),
                tipLabel, Brushes.Black, foLeft + 4, fyBottom + 3);
        }
        else if (_gorunum != KesitGorunumu.Sondajlar && section.TemelGoster)
        {
            g.DrawString(OrtakDil.Metin("Temel izi çizilemedi: kesitte plan koordinatı girilmiş en az iki sondaj olmalı ve kesit hattı temeli kesmeli."),
                Font, Brushes.DimGray, bounds.Left + 6, bounds.Bottom + 4);
        }

        // For a single borehole, the effective-depth line is drawn only when that depth is greater
        // than df and a footprint exists, reaching 20 pixels past each end of the footprint.
        if (tekSondaj)
        {
            // Etkin derinlik referans çizgisi, temel izi boyunca çizilir.
            if (etkinDerinlik > df && temelIzi is { } ziz)
            {
                float yEtkin = ZCoordinate(boreholes[0].TopElevation - etkinDerinlik);
                using var etkinPen = new Pen(Color.FromArgb(150, 60, 160), 1.6f)
                {
                    DashStyle = DashStyle.DashDot
                };
                float x1 = X((decimal)ziz.Sol) - 20;
                float x2 = X((decimal)ziz.Sag) + 20;
                g.DrawLine(etkinPen, x1, yEtkin, x2, yEtkin);
                using var etkinBrush = new SolidBrush(Color.FromArgb(150, 60, 160));
                g.DrawString(OrtakDil.Metin("Etkin derinlik (Δσ = 0,1·σ′v0)") +
                    "  z = " + etkinDerinlik.ToString("0.##", CultureInfo.CurrentCulture) + " m",
                    Font, etkinBrush, x1, yEtkin + 2);
            }
            using var not = new Font("Segoe UI", 8.5f, FontStyle.Italic);
            // The note says whether the borehole position came from plan coordinates or from the
            // schematic short-side layout chosen above.
            g.DrawString(OrtakDil.Metin("Tek sondaj — tabakalar yatay kabul edilmiştir; tabaka sınırlarının " +
                "yanal değişimi bilinmemektedir.") + (tahminiTemel
                    ? " " + OrtakDil.Metin("Sondaj konumu ŞEMATİK (plan koordinatı ya da temel sınırı yok).")
                    : " " + OrtakDil.Metin("Sondaj GERÇEK yerinde (plan koordinatından).")),
                not, Brushes.DimGray, bounds.Left + 6, bounds.Bottom + 4);
        }

        // LejantCiz disposes the legend brushes, so it is called exactly once for each non-empty
        // legend list.
        if (legendEntries.Count > 0)
            LejantCiz(g, legendEntries, bounds.Bottom + 44, clientSize.Width);

        // The structure-plus-soil view returns here, leaving out the borehole columns, names and
        // SPT bars.
        if (_gorunum == KesitGorunumu.YapiVeZemin)
            return;

        foreach (var borehole in boreholes)
        {
            float x = X(borehole.SectionDistance);
            g.DrawLine(border, x, ZCoordinate(borehole.TopElevation), x, ZCoordinate(borehole.TopElevation - borehole.Depth));
            // Each layer is a 44-pixel-wide column at least 2 pixels tall, labelled in its centre
            // when taller than 17 pixels.
            foreach (var layer in borehole.Source.Layers.OrderBy(item => item.TopElevation))
            {
                float top = ZCoordinate(borehole.TopElevation - layer.TopElevation);
                float bottom = ZCoordinate(borehole.TopElevation - layer.BottomElevation);
                using var brush = SoilBrush(layer);
                g.FillRectangle(brush, x - 22, top, 44, Math.Max(2, bottom - top));
                g.DrawRectangle(Pens.DimGray, x - 22, top, 44, Math.Max(2, bottom - top));
                if (bottom - top > 17)
                {
                    using var labelFont = new Font("Segoe UI Semibold", 8, FontStyle.Bold);
                    string layerLabel = LayerLabel(layer);
                    var labelSize = g.MeasureString(OrtakDil.Metin(layerLabel), labelFont);
                    g.DrawString(OrtakDil.Metin(layerLabel), labelFont, Brushes.Black,
                        x - labelSize.Width / 2, (top + bottom - labelSize.Height) / 2);
                }
            }
            g.DrawString(OrtakDil.Metin($"{borehole.Name}\n{borehole.SectionDistance:0.##} m"), Font, Brushes.Black,
                x - 28, bounds.Top - 43);

            // SPT records are kept only when their depth lies between 0 and the borehole depth,
            // sorted by depth; SptRecords may be null, and the bars are drawn only when the
            // section enables them.
            var sptRecords = borehole.Source.SptRecords?.Where(r => r.Elevation >= 0 && r.Elevation <= borehole.Depth)
                .OrderBy(r => r.Elevation).ToList();
            if (section.SptGoster && sptRecords is { Count: > 0 })
            {
                float barOrigin = x + 22f + 3f;
                const float barWidth = 36f;
                const int barCap = 50;
                using var axis = new Pen(Color.FromArgb(200, 70, 60), 0.8f);
                g.DrawLine(axis, barOrigin, ZCoordinate(borehole.TopElevation - sptRecords[0].Elevation) - 3,
                    barOrigin, ZCoordinate(borehole.TopElevation - sptRecords[^1].Elevation) + 3);
                using var sptFont = new Font("Segoe UI", 7);
                float lastLabelY = float.MinValue;
                foreach (var rec in sptRecords)
                {
                    float y = ZCoordinate(borehole.TopElevation - rec.Elevation);
                    // Bars scale N to 36 pixels with N capped at 50; refusal is drawn at full
                    // length and labelled "R". Example: N = 25 gives an 18-pixel bar.
                    int cappedN = rec.Refusal ? barCap : Math.Min(barCap, Math.Max(0, rec.N));
                    float len = barWidth * cappedN / barCap;
                    using var sptBrush = new SolidBrush(rec.Refusal
                        ? Color.FromArgb(170, 40, 40) : Color.FromArgb(232, 128, 112));
                    g.FillRectangle(sptBrush, barOrigin, y - 2.5f, Math.Max(1f, len), 5);
                    // A label is skipped when it would start less than 9 pixels below the last
                    // label drawn, so closely spaced tests do not overprint.
                    if (y - lastLabelY >= 9)
                    {
                        g.DrawString(rec.Refusal ? "R" : rec.N.ToString(CultureInfo.CurrentCulture),
                            sptFont, Brushes.Firebrick, barOrigin + len + 2, y - 6);
                        lastLabelY = y;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the band between two neighbouring boreholes with one curved quadrilateral for each
    /// aligned layer pair. The boundaries are Bezier curves with horizontal tangents at both column
    /// edges, and halfWidth keeps the fill clear of the columns. Nothing is drawn when the columns
    /// overlap.
    /// </summary>
    private void DrawOrganicInterval(Graphics g, SectionRow left, SectionRow right,
        Func<decimal, float> mapX, Func<decimal, float> mapY, float halfWidth)
    {
        var leftLayers = left.Source.Layers.OrderBy(item => item.TopElevation).ToList();
        var rightLayers = right.Source.Layers.OrderBy(item => item.TopElevation).ToList();
        var ordered = AlignLayers(leftLayers, rightLayers);
        float xLeft = mapX(left.SectionDistance) + halfWidth;
        float xRight = mapX(right.SectionDistance) - halfWidth;
        if (xRight <= xLeft)
            return;
        float horizontalSpan = xRight - xLeft;
        // These counters record how many layers on each side have been matched so far, which is
        // where a missing layer's wedge tip goes.
        int leftConsumed = 0;
        int rightConsumed = 0;
        foreach (var pair in ordered)
        {
            decimal leftTop;
            decimal leftBottom;
            if (pair.Left is not null)
            {
                leftTop = left.TopElevation - pair.Left.TopElevation;
                leftBottom = left.TopElevation - pair.Left.BottomElevation;
                leftConsumed++;
            }
            else
            {
                // A layer missing on the left collapses to a point at the bottom of the last left
                // layer matched, so the fill tapers to a wedge toward that borehole.
                leftTop = leftBottom = BoundaryElevation(left, leftLayers, leftConsumed);
            }

            decimal rightTop;
            decimal rightBottom;
            if (pair.Right is not null)
            {
                rightTop = right.TopElevation - pair.Right.TopElevation;
                rightBottom = right.TopElevation - pair.Right.BottomElevation;
                rightConsumed++;
            }
            else
            {
                rightTop = rightBottom = BoundaryElevation(right, rightLayers, rightConsumed);
            }

            float yLeftTop = mapY(leftTop);
            float yLeftBottom = mapY(leftBottom);
            float yRightTop = mapY(rightTop);
            float yRightBottom = mapY(rightBottom);

            // A true wedge is a quadrilateral, not a minimum-to-minimum swap.
            using var wedge = new GraphicsPath();
            wedge.StartFigure();
            // Control points lie 35% of the span in from each end at the end heights, giving an
            // S-shaped boundary between the two elevations.
            wedge.AddBezier(xLeft, yLeftTop, xLeft + horizontalSpan * 0.35f, yLeftTop,
                xRight - horizontalSpan * 0.35f, yRightTop, xRight, yRightTop);
            wedge.AddLine(xRight, yRightTop, xRight, yRightBottom);
            wedge.AddBezier(xRight, yRightBottom, xRight - horizontalSpan * 0.35f, yRightBottom,
                xLeft + horizontalSpan * 0.35f, yLeftBottom, xLeft, yLeftBottom);
            wedge.CloseFigure();
            // A wedge takes its colour and label from whichever side has the layer, preferring the
            // left.
            var representative = pair.Left ?? pair.Right;
            string representativeLabel = representative is null ? string.Empty : LayerLabel(representative);
            using var brush = SoilBrush(representative);
            g.FillPath(brush, wedge);
            using var edge = new Pen(Color.FromArgb(95, 90, 100, 110), 0.9f);
            g.DrawPath(edge, wedge);
            float representativeY = (yLeftTop + yRightTop) / 2f;
            float bottomY = (yLeftBottom + yRightBottom) / 2f;
            // The label is drawn on a translucent white box only when the band's average height is
            // more than 24 pixels.
            if (Math.Abs(bottomY - representativeY) > 24 && representativeLabel.Length > 0)
            {
                using var labelFont = new Font("Segoe UI Semibold", 8.5f, FontStyle.Bold);
                var labelSize = g.MeasureString(OrtakDil.Metin(representativeLabel), labelFont);
                float centerX = (xLeft + xRight) / 2;
                using var labelFill = new SolidBrush(Color.FromArgb(210, 255, 255, 255));
                g.FillRectangle(labelFill, centerX - labelSize.Width / 2 - 3,
                    (representativeY + bottomY) / 2 - labelSize.Height / 2 - 1,
                    labelSize.Width + 6, labelSize.Height + 2);
                g.DrawString(OrtakDil.Metin(representativeLabel), labelFont, Brushes.Black,
                    centerX - labelSize.Width / 2, (representativeY + bottomY - labelSize.Height) / 2);
            }
        }
    }

    /// <summary>
    /// Elevation of the bottom of the last consumed layer, or the borehole top when none has been
    /// consumed. Example: top 100, two layers consumed with bottoms at 3 and 7 m, gives 93.
    /// </summary>
    private static decimal BoundaryElevation(SectionRow borehole, IReadOnlyList<SoilLayer> layers, int consumedLayerCount)
    {
        if (consumedLayerCount <= 0 || layers.Count == 0)
            return borehole.TopElevation;
        int layerIndex = Math.Min(consumedLayerCount - 1, layers.Count - 1);
        return borehole.TopElevation - layers[layerIndex].BottomElevation;
    }

    /// <summary>
    /// Aligns the two layer sequences top to bottom by dynamic programming: a pair with equal
    /// correlation keys scores +4, an unequal pair scores -3 and a layer left unpaired scores -1.
    /// Example: left CL, SM, GP against right CL, GP scores 7 as CL–CL, SM–none, GP–GP, against 0
    /// for pairing SM with GP.
    /// </summary>
    private static List<LayerPair> AlignLayers(IReadOnlyList<SoilLayer> left, IReadOnlyList<SoilLayer> right)
    {
        int leftCount = left.Count;
        int rightCount = right.Count;
        var score = new int[leftCount + 1, rightCount + 1];
        for (int leftIndex = 1; leftIndex <= leftCount; leftIndex++)
            score[leftIndex, 0] = score[leftIndex - 1, 0] - 1;
        for (int rightIndex = 1; rightIndex <= rightCount; rightIndex++)
            score[0, rightIndex] = score[0, rightIndex - 1] - 1;
        for (int leftIndex = 1; leftIndex <= leftCount; leftIndex++)
        {
            for (int rightIndex = 1; rightIndex <= rightCount; rightIndex++)
            {
                bool sameCorrelationKey = string.Equals(CorrelationKey(left[leftIndex - 1]),
                    CorrelationKey(right[rightIndex - 1]), StringComparison.OrdinalIgnoreCase);
                int match = score[leftIndex - 1, rightIndex - 1] + (sameCorrelationKey ? 4 : -3);
                int deletion = score[leftIndex - 1, rightIndex] - 1;
                int insertion = score[leftIndex, rightIndex - 1] - 1;
                score[leftIndex, rightIndex] = Math.Max(match, Math.Max(deletion, insertion));
            }
        }

        var aligned = new List<LayerPair>();
        int i = leftCount;
        int j = rightCount;
        // The traceback walks back from the bottom-right cell, preferring a pairing, then a
        // left-only layer, then a right-only layer, and reverses the result into top-to-bottom
        // order.
        while (i > 0 || j > 0)
        {
            if (i > 0 && j > 0)
            {
                bool sameCorrelationKey = string.Equals(CorrelationKey(left[i - 1]),
                    CorrelationKey(right[j - 1]), StringComparison.OrdinalIgnoreCase);
                int match = score[i - 1, j - 1] + (sameCorrelationKey ? 4 : -3);
                if (score[i, j] == match)
                {
                    aligned.Add(new LayerPair(left[i - 1], right[j - 1]));
                    i--; j--; continue;
                }
            }
            if (i > 0 && score[i, j] == score[i - 1, j] - 1)
            {
                aligned.Add(new LayerPair(left[i - 1], null));
                i--;
            }
            else if (j > 0)
            {
                aligned.Add(new LayerPair(null, right[j - 1]));
                j--;
            }
        }
        aligned.Reverse();
        return aligned;
    }

    /// <summary>USCS grup kodlarının lejantta gösterilen adları.</summary>
    private static readonly Dictionary<string, string> UscsAdlari =
        new(StringComparer.OrdinalIgnoreCase)
        {
            ["GW"] = "İyi derecelenmiş çakıl",
            ["GP"] = "Kötü derecelenmiş çakıl",
            ["GM"] = "Siltli çakıl",
            ["GC"] = "Killi çakıl",
            ["SW"] = "İyi derecelenmiş kum",
            ["SP"] = "Kötü derecelenmiş kum",
            ["SM"] = "Siltli kum",
            ["SC"] = "Killi kum",
            ["ML"] = "Düşük plastisiteli silt",
            ["MH"] = "Yüksek plastisiteli silt",
            ["CL"] = "Düşük plastisiteli kil",
            ["CH"] = "Yüksek plastisiteli kil",
            ["OL"] = "Organik silt/kil",
            ["OH"] = "Organik yüksek plastisiteli kil",
            ["PT"] = "Turba",
        };

    /// <summary>Kesitte görünen tabakaları (aktif sondajlar, soldan sağa) lejant için toplar;
    /// aynı korelasyon anahtarı yalnız bir kez listelenir.</summary>
    private List<(string Kod, string Ad, Brush Renk)> LejantOgeleri(List<SectionRow> boreholes)
    {
        var liste = new List<(string Kod, string Ad, Brush Renk)>();
        var gorulen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var row in boreholes)
        {
            foreach (var layer in row.Source.Layers.OrderBy(item => item.TopElevation))
            {
                string kod = LayerLabel(layer);
                if (string.IsNullOrWhiteSpace(kod) || !gorulen.Add(CorrelationKey(layer)))
                    continue;
                var lito = LithologyCatalog.Find(layer.LithologyId)
                    ?? LithologyCatalog.FindByName(layer.LithologyName)
                    ?? LithologyCatalog.FindByName(layer.Description);
                string ad = UscsAdlari.TryGetValue(layer.SoilCode.Trim(), out var bilinen)
                    ? bilinen
                    : lito?.Name ?? layer.Description ?? string.Empty;
                // Each entry owns a new brush, which LejantCiz disposes after drawing.
                liste.Add((kod, ad, SoilBrush(layer)));
            }
        }
        return liste;
    }

    /// <summary>Lejant bandının toplam yüksekliği (sütun genişliği 230 piksel, satır 20 piksel).</summary>
    private static float LejantYuksekligi(int adet, int genislik)
    {
        int sutun = Math.Max(1, genislik / 230);
        int satir = (adet + sutun - 1) / sutun;
        return 44 + satir * 20;
    }

    /// <summary>Kesitin altına lejant bandını çizer ve öğelerin fırçalarını serbest bırakır.</summary>
    private void LejantCiz(Graphics g,
        List<(string Kod, string Ad, Brush Renk)> ogeler, float ustY, int genislik)
    {
        using var yaziFont = new Font("Segoe UI", 8.5f);
        using var baslikFont = new Font("Segoe UI Semibold", 8.5f, FontStyle.Bold);
        g.DrawString(OrtakDil.Metin("LEJANT"), baslikFont, Brushes.DimGray, 68, ustY);
        // The column count is computed from the client width minus 60, the same width
        // RenderSection passed to LejantYuksekligi, so the rows drawn here match the height
        // reserved there whenever that width is at least 200.
        int sutunAdedi = Math.Max(1, (genislik - 60) / 230);
        for (int i = 0; i < ogeler.Count; i++)
        {
            int x = 68 + (i % sutunAdedi) * 230;
            float y = ustY + 18 + (i / sutunAdedi) * 20;
            g.FillRectangle(ogeler[i].Renk, x, y, 26, 14);
            g.DrawRectangle(Pens.DimGray, x, y, 26, 14);
            string notasyon = ogeler[i].Ad.Length > 0
                ? ogeler[i].Kod + " — " + ogeler[i].Ad
                : ogeler[i].Kod;
            g.DrawString(OrtakDil.Metin(notasyon), yaziFont, Brushes.Black, x + 31, y - 1);
        }
        foreach (var entry in ogeler)
            entry.Renk.Dispose();
    }

    /// <summary>
    /// Layers whose soil code contains "Kaya" show the layer's lithology code, then the catalog
    /// code found by id, name or description, and finally the soil code itself.
    /// </summary>
    private static string LayerLabel(SoilLayer layer)
    {
        // Kaya tabakalarında litoloji kodu, diğerlerinde zemin kodu gösterilir.
        if (!layer.SoilCode.Contains("Kaya", StringComparison.OrdinalIgnoreCase))
            return layer.SoilCode;
        if (!string.IsNullOrWhiteSpace(layer.LithologyCode))
            return layer.LithologyCode;
        var lithology = LithologyCatalog.Find(layer.LithologyId)
            ?? LithologyCatalog.FindByName(layer.LithologyName)
            ?? LithologyCatalog.FindByName(layer.Description);
        return lithology?.Code ?? layer.SoilCode;
    }

    /// <summary>Tabaka eşleştirme anahtarı: kaya tabakalarında katalogdaki litoloji kimliği,
    /// diğerlerinde zemin kodu.</summary>
    private static string CorrelationKey(SoilLayer layer)
    {
        if (layer.SoilCode.Contains("Kaya", StringComparison.OrdinalIgnoreCase))
        {
            var lithology = LithologyCatalog.Find(layer.LithologyId)
                ?? LithologyCatalog.FindByName(layer.LithologyName)
                ?? LithologyCatalog.FindByName(layer.Description);
            if (lithology is not null)
                return "KAYA:" + lithology.Id;
        }
        return layer.SoilCode.Trim();
    }

    /// <summary>
    /// Returns a new brush that the caller must dispose. A catalog lithology, found by id, name,
    /// description or the soil code's default, produces the catalog brush; otherwise a hatch over a
    /// colour chosen by the code's first letter is used.
    /// </summary>
    private Brush SoilBrush(SoilLayer? layer)
    {
        string normalized = (layer?.SoilCode ?? string.Empty).Trim().ToUpperInvariant();
        var fallback = SoilColor(normalized);
        var lithology = layer is null
            ? null
            : LithologyCatalog.Find(layer.LithologyId) ??
                LithologyCatalog.FindByName(layer.LithologyName) ??
                LithologyCatalog.FindByName(layer.Description) ??
                LithologyCatalog.DefaultForSoilCode(layer.SoilCode);
        return lithology is not null
            ? LithologyCatalog.CreateBrush(lithology, _project.Settings.LayerVisualMode, fallback)
            : new HatchBrush(SoilHatch(normalized), Color.FromArgb(145, 60, 65, 70), fallback);
    }

    /// <summary>
    /// Colour by the first letter of the upper-cased code; PT is checked by full code because it
    /// does not start with O, and any other code gets light grey.
    /// </summary>
    private static Color SoilColor(string normalized)
    {
        if (normalized.StartsWith("G")) return Color.FromArgb(231, 207, 164);
        if (normalized.StartsWith("S")) return Color.FromArgb(247, 229, 143);
        if (normalized.StartsWith("C")) return Color.FromArgb(190, 211, 230);
        if (normalized.StartsWith("M")) return Color.FromArgb(198, 224, 199);
        if (normalized.StartsWith("O") || normalized == "PT") return Color.FromArgb(184, 157, 132);
        return Color.FromArgb(225, 225, 225);
    }

    /// <summary>
    /// Hatch style follows the same first-letter rules as SoilColor, so a code's colour and pattern
    /// always come from the same branch.
    /// </summary>
    private static HatchStyle SoilHatch(string normalized)
    {
        if (normalized.StartsWith("G")) return HatchStyle.LargeConfetti;
        if (normalized.StartsWith("S")) return HatchStyle.Percent20;
        if (normalized.StartsWith("C")) return HatchStyle.Horizontal;
        if (normalized.StartsWith("M")) return HatchStyle.DottedGrid;
        if (normalized.StartsWith("O") || normalized == "PT") return HatchStyle.Wave;
        return HatchStyle.Percent10;
    }

    /// <summary>
    /// Builds the fixed layout: header, a split container with the editing column on the left and
    /// the drawing panel on the right, and a footer of buttons. Row 5 of the left layout is
    /// reorganised later by TikleriKur.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        _header = new Label();
        _split = new SplitContainer();
        _leftLayout = new TableLayoutPanel();
        _sectionCommandLayout = new TableLayoutPanel();
        _sectionTitle = new Label();
        _sectionList = new ListBox();
        _sectionName = new TextBox();
        _addSection = new Button();
        _deleteSection = new Button();
        _boreholeTitle = new Label();
        _boreholeChecklist = new CheckedListBox();
        _organicMode = new CheckBox();
        _grid = new DataGridView();
        _colName = new DataGridViewTextBoxColumn { Name = nameof(_colName) };
        _colTopElevation = new DataGridViewTextBoxColumn { Name = nameof(_colTopElevation) };
        _colSectionDistance = new DataGridViewTextBoxColumn { Name = nameof(_colSectionDistance) };
        _colGroundWaterLevel = new DataGridViewTextBoxColumn { Name = nameof(_colGroundWaterLevel) };
        _colNoGroundWater = new DataGridViewCheckBoxColumn { Name = nameof(_colNoGroundWater) };
        _note = new Label();
        _drawing = new SectionDrawingPanel();
        _footer = new FlowLayoutPanel();
        _save = new Button();
        _saveJpeg = new Button();
        _close = new Button();
        ((System.ComponentModel.ISupportInitialize)_split).BeginInit();
        _split.Panel1.SuspendLayout();
        _split.Panel2.SuspendLayout();
        _split.SuspendLayout();
        _leftLayout.SuspendLayout();
        _sectionCommandLayout.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)_grid).BeginInit();
        _footer.SuspendLayout();
        SuspendLayout();

        _header.BackColor = Color.FromArgb(31, 55, 79);
        _header.Dock = DockStyle.Top;
        _header.Font = new Font("Segoe UI Semibold", 11F, FontStyle.Bold);
        _header.ForeColor = Color.White;
        _header.Height = 58;
        _header.Padding = new Padding(14, 8, 0, 0);
        _header.Text = "SONDAJ KESİTLERİ — kullanıcı seçimi + organik tabaka korelasyonu\r\nKesit oluşturun, aktif sondajları seçin; tabakalar yumuşak geçişlerle önizlenir.";

        _split.Dock = DockStyle.Fill;
        _split.FixedPanel = FixedPanel.None;
        _split.SplitterWidth = 6;
        _split.IsSplitterFixed = false;
        _split.Panel1.BackColor = Color.FromArgb(245, 247, 249);
        _split.Panel1.Controls.Add(_leftLayout);
        _split.Panel2.Controls.Add(_drawing);

        _leftLayout.Dock = DockStyle.Fill;
        _leftLayout.ColumnCount = 1;
        _leftLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
        _leftLayout.RowCount = 8;
        _leftLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 28));
        _leftLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 100));
        _leftLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 38));
        _leftLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 28));
        _leftLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 125));
        _leftLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 34));
        _leftLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _leftLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 86));
        _leftLayout.Padding = new Padding(10, 8, 10, 8);
        _leftLayout.Controls.Add(_sectionTitle, 0, 0);
        _leftLayout.Controls.Add(_sectionList, 0, 1);
        _leftLayout.Controls.Add(_sectionCommandLayout, 0, 2);
        _leftLayout.Controls.Add(_boreholeTitle, 0, 3);
        _leftLayout.Controls.Add(_boreholeChecklist, 0, 4);
        _leftLayout.Controls.Add(_organicMode, 0, 5);
        _leftLayout.Controls.Add(_grid, 0, 6);
        _leftLayout.Controls.Add(_note, 0, 7);

        _sectionTitle.Dock = DockStyle.Fill;
        _sectionTitle.Text = "Kesit listesi";
        _sectionTitle.TextAlign = ContentAlignment.MiddleLeft;
        _sectionTitle.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);

        _sectionList.Dock = DockStyle.Fill;
        _sectionList.IntegralHeight = false;
        _sectionList.SelectedIndexChanged += SectionList_SelectedIndexChanged;

        _sectionCommandLayout.Dock = DockStyle.Fill;
        _sectionCommandLayout.ColumnCount = 3;
        _sectionCommandLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 52F));
        _sectionCommandLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 24F));
        _sectionCommandLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 24F));
        _sectionCommandLayout.RowCount = 1;
        _sectionCommandLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        _sectionCommandLayout.Padding = new Padding(0, 3, 0, 3);
        _sectionCommandLayout.Controls.Add(_sectionName, 0, 0);
        _sectionCommandLayout.Controls.Add(_addSection, 1, 0);
        _sectionCommandLayout.Controls.Add(_deleteSection, 2, 0);

        _sectionName.Dock = DockStyle.Fill;
        _sectionName.Margin = new Padding(0, 1, 6, 1);
        _sectionName.PlaceholderText = "Kesit adı (örn. 1-1)";
        _sectionName.TextChanged += SectionName_TextChanged;

        _addSection.Dock = DockStyle.Fill;
        _addSection.Margin = new Padding(0, 0, 4, 0);
        _addSection.Text = "+ Kesit";
        _addSection.Click += AddSection_Click;

        _deleteSection.Dock = DockStyle.Fill;
        _deleteSection.Margin = new Padding(0);
        _deleteSection.Text = "Sil";
        _deleteSection.Click += DeleteSection_Click;

        _boreholeTitle.Dock = DockStyle.Fill;
        _boreholeTitle.Text = "Bu kesitte aktif sondajlar";
        _boreholeTitle.TextAlign = ContentAlignment.MiddleLeft;
        _boreholeTitle.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);

        _boreholeChecklist.Dock = DockStyle.Fill;
        _boreholeChecklist.CheckOnClick = true;
        _boreholeChecklist.ItemCheck += BoreholeChecklist_ItemCheck;

        _organicMode.Dock = DockStyle.Fill;
        _organicMode.Text = "Organik korelasyon (yumuşak sınırlar + kama sonlanması)";
        _organicMode.Checked = true;
        _organicMode.CheckedChanged += OrganicMode_CheckedChanged;

        _grid.AllowUserToAddRows = false;
        _grid.AllowUserToDeleteRows = false;
        _grid.AutoGenerateColumns = false;
        _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _grid.Columns.AddRange([_colName, _colTopElevation, _colSectionDistance, _colGroundWaterLevel, _colNoGroundWater]);
        _grid.Dock = DockStyle.Fill;
        _grid.Margin = new Padding(0, 4, 0, 4);
        _grid.RowHeadersVisible = false;
        _grid.CellEndEdit += Grid_CellEndEdit;
        _grid.DataError += Grid_DataError;
        _colName.DataPropertyName = nameof(SectionRow.Name);
        _colName.HeaderText = "Sondaj";
        _colName.ReadOnly = true;
        _colName.SortMode = DataGridViewColumnSortMode.NotSortable;
        _colTopElevation.DataPropertyName = nameof(SectionRow.TopElevation);
        _colTopElevation.HeaderText = "Üst kot";
        _colTopElevation.SortMode = DataGridViewColumnSortMode.NotSortable;
        _colSectionDistance.DataPropertyName = nameof(SectionRow.SectionDistance);
        _colSectionDistance.HeaderText = "Mesafe";
        _colSectionDistance.SortMode = DataGridViewColumnSortMode.NotSortable;
        _colGroundWaterLevel.DataPropertyName = nameof(SectionRow.GroundWaterLevel);
        _colGroundWaterLevel.HeaderText = "YASS der. (m)";
        _colGroundWaterLevel.SortMode = DataGridViewColumnSortMode.NotSortable;
        _colNoGroundWater.DataPropertyName = nameof(SectionRow.NoGroundWater);
        _colNoGroundWater.HeaderText = "YASS yok";
        _colNoGroundWater.SortMode = DataGridViewColumnSortMode.NotSortable;

        _note.Dock = DockStyle.Fill;
        _note.ForeColor = Color.DimGray;
        _note.Padding = new Padding(0, 4, 0, 0);
        _note.Text = "Not: Organik mod görsel bir korelasyon önizlemesidir. Aynı kodlu tabakalar devam ettirilir; komşu kuyuda bulunmayan tabakalar kama şeklinde incelir. Nihai jeolojik korelasyon kullanıcı sorumluluğundadır.";

        _drawing.BackColor = Color.White;
        _drawing.Dock = DockStyle.Fill;
        _drawing.Paint += Drawing_Paint;

        _footer.Dock = DockStyle.Bottom;
        _footer.FlowDirection = FlowDirection.RightToLeft;
        _footer.Height = 54;
        _footer.Padding = new Padding(8);
        _footer.Controls.Add(_save);
        _footer.Controls.Add(_close);
        _footer.Controls.Add(_saveJpeg);
        _save.Height = 34;
        _save.Text = "Kaydet ve Kapat";
        _save.Width = 150;
        _save.Click += Save_Click;
        _saveJpeg.Height = 34;
        _saveJpeg.Text = "JPEG Olarak Kaydet";
        _saveJpeg.Width = 150;
        _saveJpeg.Click += SaveJpeg_Click;
        _close.DialogResult = DialogResult.Cancel;
        _close.Height = 34;
        _close.Text = "İptal";
        _close.Width = 100;

        AcceptButton = _save;
        CancelButton = _close;
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(1360, 850);
        Controls.Add(_split);
        Controls.Add(_footer);
        Controls.Add(_header);
        Font = new Font("Segoe UI", 9F);
        MinimumSize = new Size(1080, 700);
        StartPosition = FormStartPosition.CenterParent;
        Text = "Sondaj Kesitleri";
        _sectionCommandLayout.ResumeLayout(false);
        _sectionCommandLayout.PerformLayout();
        _leftLayout.ResumeLayout(false);
        _leftLayout.PerformLayout();
        _split.Panel1.ResumeLayout(false);
        _split.Panel2.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_split).EndInit();
        _split.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)_grid).EndInit();
        _footer.ResumeLayout(false);
        ResumeLayout(false);
    }
    /// <summary>
    /// Disposing the components container along with the form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
            components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Control fields are assigned in InitializeComponent, which the constructor calls before any
    /// of them is used.
    /// </summary>
    private IContainer components = null!;
    private Label _header = null!;
    private SplitContainer _split = null!;
    private TableLayoutPanel _leftLayout = null!;
    private TableLayoutPanel _sectionCommandLayout = null!;
    private Label _sectionTitle = null!;
    private ListBox _sectionList = null!;
    private TextBox _sectionName = null!;
    private Button _addSection = null!;
    private Button _deleteSection = null!;
    private Label _boreholeTitle = null!;
    private CheckedListBox _boreholeChecklist = null!;
    private CheckBox _organicMode = null!;
    private DataGridView _grid = null!;
    private DataGridViewTextBoxColumn _colName = null!;
    private DataGridViewTextBoxColumn _colTopElevation = null!;
    private DataGridViewTextBoxColumn _colSectionDistance = null!;
    private DataGridViewTextBoxColumn _colGroundWaterLevel = null!;
    private DataGridViewCheckBoxColumn _colNoGroundWater = null!;
    private Label _note = null!;
    private SectionDrawingPanel _drawing = null!;
    private FlowLayoutPanel _footer = null!;
    private Button _save = null!;
    private Button _saveJpeg = null!;
    private Button _close = null!;

    /// <summary>
    /// Mutable editing copy of a BoreholeSectionDefinition. The parameterless constructor gives the
    /// same defaults as a new section, and the active names are held in a case-insensitive set, so
    /// names differing only in case count as one.
    /// </summary>
    private sealed class SectionDefinitionRow
    {
        internal SectionDefinitionRow()
        {
        }

        internal SectionDefinitionRow(BoreholeSectionDefinition source)
        {
            Name = source.Name;
            // A null saved name list becomes an empty set.
            ActiveBoreholeNames = new HashSet<string>(source.ActiveBoreholeNames ?? [],
                StringComparer.OrdinalIgnoreCase);
            OrganicMode = source.OrganicMode;
            TemelGoster = source.TemelGoster;
            SptGoster = source.SptGoster;
            SematikYapi = source.SematikYapi;
            RaporaEkle = source.RaporaEkle;
            TekSondajUzunKenar = source.TekSondajUzunKenar;
        }

        public string Name { get; set; } = "1-1";
        public HashSet<string> ActiveBoreholeNames { get; set; } =
            new(StringComparer.OrdinalIgnoreCase);
        public bool OrganicMode { get; set; } = true;
        public bool TemelGoster { get; set; } = true;
        public bool SptGoster { get; set; } = true;
        public bool SematikYapi { get; set; }
        public bool RaporaEkle { get; set; } = true;
        public bool TekSondajUzunKenar { get; set; }
        public override string ToString() => Name;
    }

    /// <summary>Komşu iki sondajda eşleştirilen tabaka çifti; taraflardan biri boş olabilir.</summary>
    private sealed record LayerPair(SoilLayer? Left, SoilLayer? Right);

    /// <summary>
    /// Grid row wrapping a BoreholeData: name and depth are read from the source, while top
    /// elevation, distance and water values are edited here and copied back only when saved.
    /// </summary>
    private sealed class SectionRow
    {
        internal SectionRow(BoreholeData source, decimal projectGroundWaterLevel, bool projectNoGroundWater)
        {
            Source = source;
            Name = source.Name;
            TopElevation = source.TopElevation;
            SectionDistance = source.SectionDistance;
            // The effective values shown here are the project's when the borehole uses project
            // groundwater, so saving stores those values on the borehole itself.
            GroundWaterLevel = source.UseProjectGroundWater ? projectGroundWaterLevel : source.GroundWaterLevel;
            NoGroundWater = source.UseProjectGroundWater ? projectNoGroundWater : source.NoGroundWater;
        }

        internal BoreholeData Source { get; }
        public string Name { get; }
        public decimal TopElevation { get; set; }
        public decimal SectionDistance { get; set; }
        public decimal GroundWaterLevel { get; set; }
        public bool NoGroundWater { get; set; }
        public decimal Depth => Source.Depth;
    }
}
