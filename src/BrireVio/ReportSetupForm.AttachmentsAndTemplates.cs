/*
 * Draws a depth chart comparing the stress increase under the foundation with one tenth of the
 * effective overburden stress. It also binds the attachment picture boxes and the laboratory image
 * list to the project's report attachment paths, fills the borehole section checklist and lists
 * and selects Word report templates. Attachment keys are plain strings shared by
 * _attachmentPictures, GetAttachmentPath and SetAttachmentPath, so RegisterAttachmentPictures has
 * to run before LoadAttachments. InitializeTemplateFolder sets _templateFolder, which
 * RefreshTemplateList and the template buttons read afterwards. The handlers that edit the project
 * raise ProjectChanged once their change is stored.
 */
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio;
public partial class ReportSetupForm : Form
{


    /// <summary>
    /// Samples the ground from the surface down to maxDepth in 0.25 m steps, builds the
    /// stress-increase and criterion curves, then draws grid, curves, reference lines and the
    /// effective-depth intersection. Coordinates come from the local ToX and ToY mappings.
    /// </summary>
    private void pnlDepth_Paint(object? sender, PaintEventArgs e)
    {
        e.Graphics.Clear(Color.White);
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        // Only the first borehole with a positive groundwater level is charted; boreholes without
        // one are never used here.
        var selected = _project.Boreholes.FirstOrDefault(x => x.GroundWaterLevel > 0m);
        // With no such borehole, or one without layers, the panel stays plain white.
        if (selected == null || selected.Layers.Count == 0)
        {
            return;
        }

        var designDepth = _project.Settlement.EffectiveDepth;
        var grossPressure = DepthAnalysisGrossPressure();
        var dimensions = ReportFoundationDimensions();
        // The short side is at least 0.01 and the long side at least the short side, so zero
        // dimensions still give a valid rectangle; for example, Short 0 and Long 0 become 0.01 by
        // 0.01.
        var dimensionOne = Math.Max(0.01m, dimensions.Short);
        var dimensionTwo = Math.Max(dimensionOne, dimensions.Long);
        var analysisFoundationArea = FoundationAreaForDepthAnalysis();
        var foundationDepth = Math.Max(0m, _project.Building.FoundationDepth);
        // The chart reaches the deeper of the borehole end and one metre below the design depth,
        // and at least two metres below the foundation base. For example, borehole 12, design
        // depth 14 and foundation 3 give max(12, 15) = 15, then max(15, 5) = 15.
        var maxDepth = Math.Max(selected.Depth, designDepth > 0 ? designDepth + 1m : selected.Depth);
        maxDepth = Math.Max(maxDepth, foundationDepth + 2m);
        var samples = new List<(decimal Depth, decimal DeltaSigma, decimal Criterion)>();
        // The 0.0001 tolerance keeps maxDepth itself as the last sample; with maxDepth 15 the loop
        // makes 61 samples.
        for (var depth = 0m; depth <= maxDepth + 0.0001m; depth += 0.25m)
        {
            // Stress increase is computed from the foundation base, so a point 5 m deep under a
            // 1.5 m foundation uses 3.5 m.
            var sourceDepth = depth - foundationDepth;
            // Points above the foundation base, and every point when gross pressure is not
            // positive, get zero increase.
            var currentDeltaSigma = depth < foundationDepth || grossPressure <= 0m
                ? 0m
                : AnalysisMath.CalculateFoundationStressIncrease(
                    grossPressure,
                    dimensionOne,
                    dimensionTwo,
                    analysisFoundationArea,
                    _project.Building.FoundationType,
                    sourceDepth,
                    "Boussinesq");
            // The criterion curve is 10 percent of the effective vertical stress of the chosen
            // borehole at that depth.
            var currentCriterion = 0.10m * EffectiveStressAtDepth(selected, depth);
            samples.Add((depth, currentDeltaSigma, currentCriterion));
        }

        // The horizontal scale adds 15 percent headroom over the largest value on either curve and
        // never falls below 0.5, so ToX never divides by zero.
        var maxX = Math.Max(0.5m, samples.Max(x => Math.Max(x.DeltaSigma, x.Criterion)) * 1.15m);
        // Plot area with margins of 58 px left, 24 px right, 32 px top and 42 px bottom, kept at
        // least 100 px in each direction for small panels.
        var r = new Rectangle(58, 32, Math.Max(100, pnlDepth.Width - 82), Math.Max(100, pnlDepth.Height - 74));
        float ToX(decimal value) => r.Left + (float)(value / maxX) * r.Width;
        // Depth grows downward from the top edge; the 0.01 floor guards the division.
        float ToY(decimal depthValue) => r.Top + (float)(depthValue / Math.Max(0.01m, maxDepth)) * r.Height;
        PointF Point((decimal Depth, decimal DeltaSigma, decimal Criterion) s) => new(ToX(s.DeltaSigma), ToY(s.Depth));
        PointF CriterionPoint((decimal Depth, decimal DeltaSigma, decimal Criterion) s) => new(ToX(s.Criterion), ToY(s.Depth));
        // Wraps the chosen borehole so FindEffectiveDepth can ask for effective stress at any
        // depth it tries.
        decimal StressAtDepth(decimal depthValue) => EffectiveStressAtDepth(selected, depthValue);
        using var grid = new Pen(Color.Gainsboro);
        using var deltaPen = new Pen(Color.Goldenrod, 2.6f);
        using var criterionPen = new Pen(Color.Firebrick, 2.6f);
        using var zonePen = new Pen(Color.RoyalBlue, 2f) { DashStyle = DashStyle.Dash };
        using var designPen = new Pen(Color.SeaGreen, 2f) { DashStyle = DashStyle.Dash };
        using var samplePen = new Pen(Color.SaddleBrown, 2f) { DashStyle = DashStyle.Dot };
        e.Graphics.DrawRectangle(Pens.Gray, r);
        // Six grid lines on each axis (i from 0 to 5), each labelled with its stress or depth
        // value.
        for (var i = 0; i <= 5; i++)
        {
            var x = r.Left + i * r.Width / 5f;
            var value = maxX * i / 5m;
            e.Graphics.DrawLine(grid, x, r.Top, x, r.Bottom);
            e.Graphics.DrawString(OrtakDil.Metin(value.ToString("0.##")), Font, Brushes.DimGray, x - 10, r.Bottom + 4);
            var depthValue = maxDepth * i / 5m;
            var yValue = ToY(depthValue);
            e.Graphics.DrawLine(grid, r.Left, yValue, r.Right, yValue);
            e.Graphics.DrawString(OrtakDil.Metin(depthValue.ToString("0.#")), Font, Brushes.DimGray, 5, yValue - 7);
        }

        var deltaPoints = samples.Select(Point).ToArray();
        var criterionPoints = samples.Select(CriterionPoint).ToArray();
        // DrawLines needs at least two points.
        if (deltaPoints.Length > 1)
        {
            e.Graphics.DrawLines(deltaPen, deltaPoints);
        }

        if (criterionPoints.Length > 1)
        {
            e.Graphics.DrawLines(criterionPen, criterionPoints);
        }
        // Dashed green line at the foundation base; the dotted brown line below marks the end of
        // the borehole.
        e.Graphics.DrawLine(designPen, r.Left, ToY(foundationDepth), r.Right, ToY(foundationDepth));
        e.Graphics.DrawLine(samplePen, r.Left, ToY(selected.Depth), r.Right, ToY(selected.Depth));
        if (designDepth > 0)
        {
            // The search runs to the deeper of the borehole end and the foundation base plus the
            // larger of 30 m and ten short sides, capped at 300 m. For example, a 2 m short side,
            // a 1.5 m foundation and a 20 m borehole give max(20, 31.5) = 31.5.
            var searchUpperLimit = Math.Min(300m, Math.Max(selected.Depth, foundationDepth + Math.Max(30m, dimensionOne * 10m)));
            var effectiveDepthResult = AnalysisMath.FindEffectiveDepth(
                grossPressure,
                dimensionOne,
                dimensionTwo,
                analysisFoundationArea,
                _project.Building.FoundationType,
                foundationDepth,
                StressAtDepth,
                maximumDepth: searchUpperLimit);
            // When the search finds no depth, the blue line falls back to the stored design depth
            // and no intersection point is drawn.
            var y = ToY(effectiveDepthResult.Found ? effectiveDepthResult.Depth : designDepth);
            e.Graphics.DrawLine(zonePen, r.Left, y, r.Right, y);
            if (effectiveDepthResult.Found)
            {
                var intersectionX = ToX(effectiveDepthResult.DeltaSigma);
                var intersectionY = ToY(effectiveDepthResult.Depth);
                // An 8 px dot centred on the point where the two curves meet.
                e.Graphics.FillEllipse(Brushes.Black, intersectionX - 4, intersectionY - 4, 8, 8);
                // The label x position is clamped to 100 px inside the right edge so the text
                // stays in the plot.
                e.Graphics.DrawString(OrtakDil.Metin("Δσz = 0,10σ′v"), Font,
                    Brushes.Black, Math.Min(intersectionX + 6, r.Right - 100), intersectionY - 18);
            }
        }
        // Legend row along the top edge, each entry in its curve's colour; the last string labels
        // the stress axis under the plot.
        e.Graphics.DrawString(OrtakDil.Metin("Δσz"), Font, Brushes.Goldenrod, r.Left + 4, r.Top + 4);
        e.Graphics.DrawString(OrtakDil.Metin("0,10σ′v"), Font, Brushes.Firebrick, r.Left + 48, r.Top + 4);
        e.Graphics.DrawString(OrtakDil.Metin("Df"), Font, Brushes.SeaGreen, r.Left + 116, r.Top + 4);
        e.Graphics.DrawString(OrtakDil.Metin("Etkin"), Font, Brushes.RoyalBlue, r.Left + 142, r.Top + 4);
        e.Graphics.DrawString(OrtakDil.Metin("Sondaj sonu"), Font, Brushes.SaddleBrown, r.Left + 188, r.Top + 4);
        e.Graphics.DrawString(OrtakDil.Metin("Gerilme (t/m²)"), Font, Brushes.Black, r.Left + r.Width / 2 - 45, r.Bottom + 22);
    }

    /// <summary>
    /// The keys must match the cases in GetAttachmentPath and SetAttachmentPath; a key missing
    /// there reads as an empty path and is never written back.
    /// </summary>
    private void RegisterAttachmentPictures()
    {
        _attachmentPictures["CoverPhotoPath"] = picCover;
        _attachmentPictures["SitePhotoPath"] = picSite;
        _attachmentPictures["SitePlanPath"] = picSitePlan;
        _attachmentPictures["StructuralSectionPath"] = picStructuralSection;
        _attachmentPictures["BasePressureImagePath"] = picBasePressure;
        _attachmentPictures["SoilSectionImagePath"] = picSoilSection;
        _attachmentPictures["Vs30ImagePath"] = picVs30;
    }

    /// <summary>
    /// Reloads every picture from the stored paths and rebuilds the laboratory list from scratch;
    /// clearing first keeps repeated loads from duplicating entries.
    /// </summary>
    private void LoadAttachments()
    {
        foreach (var item in _attachmentPictures)
        {
            LoadPicture(item.Value, GetAttachmentPath(item.Key));
        }

        lstLabImages.Items.Clear();
        foreach (var path in _project.Report.Attachments.LaboratoryImagePaths)
        {
            lstLabImages.Items.Add(path);
        }

        KesitListesiniDoldur();
    }

    /// <summary>
    /// An unknown key gives an empty string, which LoadPicture treats as no image.
    /// </summary>
    private string GetAttachmentPath(string key)
    {
        return key switch
        {
            "CoverPhotoPath" => _project.Report.Attachments.CoverPhotoPath,
            "SitePhotoPath" => _project.Report.Attachments.SitePhotoPath,
            "SitePlanPath" => _project.Report.Attachments.SitePlanPath,
            "StructuralSectionPath" => _project.Report.Attachments.StructuralSectionPath,
            "BasePressureImagePath" => _project.Report.Attachments.BasePressureImagePath,
            "SoilSectionImagePath" => _project.Report.Attachments.SoilSectionImagePath,
            "Vs30ImagePath" => _project.Report.Attachments.Vs30ImagePath,
            _ => string.Empty
        };
    }

    /// <summary>
    /// An unknown key changes nothing.
    /// </summary>
    private void SetAttachmentPath(string key, string path)
    {
        switch (key)
        {
            case "CoverPhotoPath":
                _project.Report.Attachments.CoverPhotoPath = path;
                break;
            case "SitePhotoPath":
                _project.Report.Attachments.SitePhotoPath = path;
                break;
            case "SitePlanPath":
                _project.Report.Attachments.SitePlanPath = path;
                break;
            case "StructuralSectionPath":
                _project.Report.Attachments.StructuralSectionPath = path;
                break;
            case "BasePressureImagePath":
                _project.Report.Attachments.BasePressureImagePath = path;
                break;
            case "SoilSectionImagePath":
                _project.Report.Attachments.SoilSectionImagePath = path;
                break;
            case "Vs30ImagePath":
                _project.Report.Attachments.Vs30ImagePath = path;
                break;
        }
    }

    /// <summary>
    /// Each select button carries its attachment key in Tag; a sender that is not a button with a
    /// string tag is ignored.
    /// </summary>
    private void attachmentSelect_Click(object? sender, EventArgs e)
    {
        if (sender is not Button button || button.Tag is not string key)
        {
            return;
        }

        using var dialog = new OpenFileDialog
        {
            Filter = OrtakDil.Metin("Görsel (*.jpg;*.jpeg;*.png;*.bmp)|*.jpg;*.jpeg;*.png;*.bmp"),
            Multiselect = false
        };
        if (dialog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        // The path is stored even when no picture box is registered for the key; the preview is
        // updated only when one is.
        SetAttachmentPath(key, dialog.FileName);
        if (_attachmentPictures.TryGetValue(key, out var picture))
        {
            LoadPicture(picture, dialog.FileName);
        }

        ProjectChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Disposes the previous image before anything else, so a missing, blank or unreadable path
    /// leaves the box empty instead of showing the old picture.
    /// </summary>
    private static void LoadPicture(PictureBox picture, string path)
    {
        if (picture.Image != null)
        {
            var old = picture.Image;
            picture.Image = null;
            old.Dispose();
        }

        if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
        {
            return;
        }

        try
        {
            // The image is copied into a new Bitmap and the loaded source is disposed, so GDI+
            // releases its lock on the file and the user can still edit or replace it.
            using var source = Image.FromFile(path);
            picture.Image = new Bitmap(source);
        }
        catch
        {
            // Damaged images should not block report-form editing.
        }
    }

    /// <summary>
    /// Rebuilds the checklist from the project's sections, with each check box set from RaporaEkle.
    /// </summary>
    private void KesitListesiniDoldur()
    {
        // The flag makes clbKesitler_ItemCheck ignore the check events raised while items are
        // added; finally clears it even when filling throws.
        _kesitYukleniyor = true;
        try
        {
            clbKesitler.Items.Clear();
            // A null section list is treated as empty.
            foreach (var section in _project.BoreholeSections ?? new List<BoreholeSectionDefinition>())
            {
                clbKesitler.Items.Add(section.Name, section.RaporaEkle);
            }

            if (clbKesitler.Items.Count == 0)
            {
                // With no sections, a single unchecked hint item is shown; ItemCheck finds no
                // section of that name and keeps it unchecked.
                clbKesitler.Items.Add(OrtakDil.Metin("(Kesit yok — Sondaj Kesitleri'nde oluşturun)"), false);
            }
        }
        finally
        {
            _kesitYukleniyor = false;
        }
    }

    /// <summary>
    /// Finds the section by its displayed name, ignoring case, and stores the new check state in
    /// RaporaEkle. With duplicate names only the first match changes.
    /// </summary>
    private void clbKesitler_ItemCheck(object sender, ItemCheckEventArgs e)
    {
        if (_kesitYukleniyor)
        {
            return;
        }

        var ad = clbKesitler.Items[e.Index]?.ToString();
        var section = _project.BoreholeSections?.FirstOrDefault(x =>
            string.Equals(x.Name, ad, StringComparison.OrdinalIgnoreCase));
        if (section == null)
        {
            // An item without a matching section, such as the hint item, cannot be checked.
            e.NewValue = CheckState.Unchecked;
            return;
        }

        section.RaporaEkle = e.NewValue == CheckState.Checked;
        ProjectChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Adds each chosen image once, comparing paths without case, to both the project and the list.
    /// </summary>
    private void btnLabAdd_Click(object? sender, EventArgs e)
    {
        using var dialog = new OpenFileDialog
        {
            Filter = OrtakDil.Metin("Görsel (*.jpg;*.jpeg;*.png;*.bmp)|*.jpg;*.jpeg;*.png;*.bmp"),
            Multiselect = true
        };
        if (dialog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        foreach (var path in dialog.FileNames)
        {
            if (!_project.Report.Attachments.LaboratoryImagePaths.Contains(path, StringComparer.OrdinalIgnoreCase))
            {
                _project.Report.Attachments.LaboratoryImagePaths.Add(path);
                lstLabImages.Items.Add(path);
            }
        }

        // Raised after any confirmed dialog, even when every file was already listed.
        ProjectChanged?.Invoke(this, EventArgs.Empty);
    }

    private void btnLabRemove_Click(object? sender, EventArgs e)
    {
        if (lstLabImages.SelectedItem is not string path)
        {
            return;
        }

        // Removes every project entry equal to the selected path ignoring case, while the list
        // drops only the selected item.
        _project.Report.Attachments.LaboratoryImagePaths.RemoveAll(x => string.Equals(x, path, StringComparison.OrdinalIgnoreCase));
        lstLabImages.Items.Remove(path);
        ProjectChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Creates the template folder and shows at most one notice in lblTemplateInfo. Each later
    /// notice is written only while the label is still empty, so a creation failure wins over the
    /// temporary-folder note, and both win over the old-copy note.
    /// </summary>
    private void InitializeTemplateFolder()
    {
        _templateFolder = GeoGurur.Sablonlar;
        try
        {
            Directory.CreateDirectory(_templateFolder);
        }
        catch
        {
            lblTemplateInfo.Text = OrtakDil.Sec(
                $"UYARI: Şablon klasörü kurulamadı ({_templateFolder}); rapor yine de kurulum şablonuyla üretilebilir.",
                $"WARNING: The template folder could not be created ({_templateFolder}); the report can still be produced with the installed template.");
        }

        if (OrtakKullaniciKoku.YedekKullaniliyor && string.IsNullOrEmpty(lblTemplateInfo.Text))
        {
            lblTemplateInfo.Text = OrtakDil.Sec(
                $"Rapor şablonları geçici klasörde tutuluyor ({_templateFolder}).",
                $"Report templates are kept in a temporary folder ({_templateFolder}).");
        }

        EskiKopyaUyarisi();
        txtTemplateFolder.Text = _templateFolder;
        RefreshTemplateList();
    }

    /// <summary>
    /// GolgedeKalanKopyalar receives the canonical template names; the note appears only when it
    /// returns names and no earlier notice is showing.
    /// </summary>
    private void EskiKopyaUyarisi()
    {
        var eskiler = GeoGurur.GolgedeKalanKopyalar(KanonikSablonlar);
        if (eskiler.Count == 0 || !string.IsNullOrEmpty(lblTemplateInfo.Text))
        {
            return;
        }

        lblTemplateInfo.Text = OrtakDil.Sec(
            $"Bilgi: Sablonlar klasöründe programın şablonuyla aynı adlı eski kopya(lar) var: {string.Join(", ", eskiler)}.\n" +
            "Program her zaman kurulumdaki kendi güncel şablonunu kullanır; bu dosyalar silinmedi. " +
            "Kendi düzenlemenizi kullanmak için dosyayı farklı bir adla kaydedip listeden seçin.",
            $"Note: the templates folder contains older copies with the same name as the program's templates: {string.Join(", ", eskiler)}.\n" +
            "The program always uses its own up-to-date template from the installation; these files were not deleted. " +
            "To use your own edits, save the file under a different name and select it in the list.");
    }

    private void btnTemplateRefresh_Click(object? sender, EventArgs e)
    {
        RefreshTemplateList();
    }

    /// <summary>
    /// Lists installation templates first, then the user's .docx files from the template folder.
    /// Word lock files (names starting with ~$) and files that KurulumSablonuMu reports as
    /// installation templates are left out. Names are de-duplicated ignoring case, AAGeoteknikPro
    /// is placed first and the rest sort alphabetically in the current culture.
    /// </summary>
    private void RefreshTemplateList()
    {
        if (string.IsNullOrWhiteSpace(_templateFolder))
        {
            return;
        }

        try
        {
            // If the folder cannot be created the list is left as it was.
            Directory.CreateDirectory(_templateFolder);
        }
        catch
        {
            return;
        }

        // The stored name is read before rebinding, because the rebinding and the SelectedIndex
        // assignment below can raise lstTemplates_SelectedIndexChanged, which overwrites
        // SelectedTemplateName.
        var selected = _project.Report.SelectedTemplateName;
        var kurulum = KanonikSablonlar.Where(GeoGurur.KurulumSablonuMu).Select(Path.GetFileNameWithoutExtension).Cast<string>();
        var ozel = Directory.GetFiles(_templateFolder, "*.docx")
                .Select(Path.GetFileName)
                .Where(x => !string.IsNullOrWhiteSpace(x)
                            && !x!.StartsWith("~$", StringComparison.Ordinal)
                            && !GeoGurur.KurulumSablonuMu(x)) // kurulum ile AYNI adlı kopyalar yukarıdaki yerleşik seçime zaten geliyor
                .Select(Path.GetFileNameWithoutExtension)
                .Cast<string>();
        var items = kurulum.Concat(ozel)
            .Where(x => !string.IsNullOrWhiteSpace(x))
            .Cast<string>()
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .OrderBy(x => string.Equals(x, "AAGeoteknikPro", StringComparison.OrdinalIgnoreCase) ? 0 : 1)
            .ThenBy<string, string>(x => x, StringComparer.CurrentCultureIgnoreCase)
            .ToList();
        // Setting DataSource to null first makes the ListBox rebind to the new list.
        lstTemplates.DataSource = null;
        lstTemplates.DataSource = items;
        if (items.Count == 0)
        {
            return;
        }

        var selectedIndex = items.FindIndex(x => string.Equals(x, selected, StringComparison.OrdinalIgnoreCase));
        // A stored name that is no longer listed falls back to the first item; outside loading
        // this selection is also written back to the project.
        lstTemplates.SelectedIndex = selectedIndex >= 0 ? selectedIndex : 0;
    }

    /// <summary>
    /// A file that already sits in the template folder under a non-installation name is used in
    /// place; any other file is copied into the folder under the name OzelSablonAdi gives.
    /// </summary>
    private void btnTemplateAdd_Click(object? sender, EventArgs e)
    {
        using var dialog = new OpenFileDialog
        {
            Filter = OrtakDil.Metin("Word rapor taslağı (*.docx)|*.docx"),
            Multiselect = false
        };
        if (dialog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }

        try
        {
            var hedefKlasor = Path.GetFullPath(Path.GetDirectoryName(dialog.FileName) ?? "");
            var zatenListede = string.Equals(hedefKlasor, Path.GetFullPath(_templateFolder), StringComparison.OrdinalIgnoreCase)
                               && !GeoGurur.KurulumSablonuMu(dialog.FileName);

            var destination = zatenListede
                ? dialog.FileName
                : Path.Combine(_templateFolder, GeoGurur.OzelSablonAdi(_templateFolder, dialog.FileName));
            if (!zatenListede)
            {
                // overwrite false makes an existing target throw, and the catch below reports it.
                File.Copy(dialog.FileName, destination, overwrite: false);
            }

            // The name is stored before refreshing so RefreshTemplateList selects the new
            // template.
            _project.Report.SelectedTemplateName = Path.GetFileNameWithoutExtension(destination);
            RefreshTemplateList();
            lblTemplateInfo.Text = OrtakDil.K("Şablon eklendi: {0}\nPlaceholder adlarını değiştirmeden Word biçimini özgürce düzenleyebilirsiniz.", Path.GetFileName(destination));
            ProjectChanged?.Invoke(this, EventArgs.Empty);
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, "Şablon eklenemedi.\n\n" + ex.Message, "Rapor Taslağı", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void btnTemplateOpenFolder_Click(object? sender, EventArgs e)
    {
        try
        {
            // The folder is created first so the shell has a folder to open.
            Directory.CreateDirectory(_templateFolder);
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = _templateFolder,
                UseShellExecute = true
            });
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, ex.Message, "Klasör Açılamadı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void btnTemplateRestoreDefault_Click(object? sender, EventArgs e)
    {
        // Stored before refreshing so the list selects the default entry.
        _project.Report.SelectedTemplateName = "AAGeoteknikPro";
        RefreshTemplateList();
        ProjectChanged?.Invoke(this, EventArgs.Empty);
        lblTemplateInfo.Text = OrtakDil.Sec(
            "Programın güncel varsayılan şablonu (AAGeoteknikPro) seçildi; kurulum klasöründen okunur. Hiçbir dosya silinmedi ya da değiştirilmedi.",
            "The program's up-to-date default template (AAGeoteknikPro) is selected; it is read from the installation folder. No file was deleted or changed.");
    }

    private void lstTemplates_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // Selection changes during form loading are not written to the project.
        if (_loading || lstTemplates.SelectedItem == null)
        {
            return;
        }

        _project.Report.SelectedTemplateName = Convert.ToString(lstTemplates.SelectedItem) ?? "AAGeoteknikPro";
        ProjectChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Resolves the template name from the list selection, then the stored project name, then
    /// AAGeoteknikPro, and passes it to SablonBolumleri.SablonYolu.
    /// </summary>
    private string GetSelectedTemplatePath()
    {
        var currentName = Convert.ToString(lstTemplates.SelectedItem);
        if (string.IsNullOrWhiteSpace(currentName))
        {
            currentName = _project.Report.SelectedTemplateName;
        }
        if (string.IsNullOrWhiteSpace(currentName))
        {
            currentName = "AAGeoteknikPro";
        }

        return SablonBolumleri.SablonYolu(currentName);
    }

    private void btnTemplateValidate_Click(object? sender, EventArgs e)
    {
        CaptureToProject();
        // Validation runs through the owning MainForm; with any other owner only a warning is
        // shown.
        if (Owner is not MainForm main)
        {
            Mesaj.Show(this, "Ana form bağlantısı bulunamadığı için şablon doğrulanamadı.", "Şablonu Doğrula", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        // The result's Ok flag sets both status labels and the message box icon, and its Message
        // is shown to the user.
        var result = main.ValidateReportTemplateFile(GetSelectedTemplatePath());
        lblTemplateInfo.Text = result.Ok
            ? "Şablon kanonik placeholder sözlüğüyle uyumlu. Ayrıntılar doğrulama penceresinde gösterildi."
            : "Şablonda eksik/değiştirilmiş placeholder bulundu. Ayrıntıları kontrol edin.";
        lblFooterStatus.Text = result.Ok ? "Şablon doğrulandı." : "Şablon doğrulaması başarısız.";
        Mesaj.Show(this, result.Message, "Şablonu Doğrula", MessageBoxButtons.OK, result.Ok ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
    }

    private void btnSaveSettings_Click(object? sender, EventArgs e)
    {
        // Formu kapatmak yerine yalnızca ayarları projeye aktar.
        CaptureToProject();
        lblFooterStatus.Text = "Rapor ayarları projeye aktarıldı.";
        DialogResult = DialogResult.None;
    }
}
