/*
 * Hosts the plan editing surface: a toolbar, a left panel with contour and section lists, a
 * PlanView filling the rest, and a bottom status bar, all acting on one PlanProject that the view
 * also draws. DXF import turns scaled line segments into contours. Elevations are then set per
 * contour through ElevationDialog, or filled in by the project's auto-assignment once two hand
 * values and a section exist. Drawn sections are listed, checked against the local dominant slope
 * and, on send, built into a section model raised through SectionRequested. After each change,
 * RefreshLists, UpdateButtons and Invalidate keep the lists, buttons and drawing in step with the
 * project.
 */
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

/// <summary>
/// Plan çalışma alanı: uygulama toolbar'ı + sol panel (kontur/kesit listeleri) + PlanView +
/// durum çubuğu. <see cref="SectionRequested"/> event'i, seçili kesit ve kesit modelini dışarıya verir.
/// </summary>
public sealed class PlanWorkspaceControl : UserControl
{
    /// <summary>
    /// The single project instance, handed to PlanView in the constructor. Every handler reads and
    /// mutates this same object, so the view and the lists always show one shared state.
    /// </summary>
    private readonly PlanProject _project = new();
    /// <summary>
    /// Created in the constructor after InitializeComponent, because it needs _project and must be
    /// inserted into an already built control tree.
    /// </summary>
    private readonly PlanView _view;
    private System.ComponentModel.IContainer? components;

    /// <summary>
    /// All designer fields are assigned in InitializeComponent, which runs first in the
    /// constructor; the null-forgiving initialisers only hold until then.
    /// </summary>
    private ToolStrip _toolbar = null!;
    private ToolStripButton _btnOpen = null!;
    private ToolStripSeparator _sep1 = null!;
    private ToolStripButton _btnTool = null!;
    private ToolStripButton _btnSection = null!;
    private ToolStripSeparator _sep2 = null!;
    private ToolStripLabel _lblInterval = null!;
    /// <summary>
    /// Contour interval text, "2" by default; it is parsed into PlanProject.ContourInterval only
    /// when Auto Assign runs.
    /// </summary>
    private ToolStripTextBox _edInterval = null!;
    private ToolStripLabel _lblInterp = null!;
    /// <summary>
    /// Simplification tolerance text, "10" by default; it is read afresh on every send, so edits
    /// take effect without any other action.
    /// </summary>
    private ToolStripTextBox _edInterp = null!;
    private ToolStripButton _btnAuto = null!;
    private ToolStripSeparator _sep3 = null!;
    private ToolStripButton _btnFit = null!;
    private ToolStripSeparator _sep4 = null!;
    private ToolStripButton _btnSend = null!;
    private Panel _panel = null!;
    private ListBox _contourList = null!;
    private ListBox _sectionList = null!;
    private Label _contourHeader = null!;
    private Label _elevHeader = null!;
    /// <summary>
    /// Gray summary label filling the lower left panel and rewritten by UpdateButtons. Per-action
    /// messages go to _statusText in the bottom bar instead.
    /// </summary>
    private Label _status = null!;
    private StatusStrip _statusBar = null!;
    private ToolStripStatusLabel _statusText = null!;
    private ToolStripStatusLabel _statusCoords = null!;

    /// <summary>
    /// Raised only by OnSendToSection, and only after BuildSectionModel reports success. The
    /// payload pairs the chosen section with its built model.
    /// </summary>
    public event EventHandler<(SectionLine Section, SectionModelResult Model)>? SectionRequested;

    public PlanWorkspaceControl()
    {
        InitializeComponent();
        // The view is made after InitializeComponent and given TabIndex 0, so it takes focus ahead
        // of the toolbar, panel and status bar.
        _view = new PlanView(_project) { Dock = DockStyle.Fill, TabIndex = 0 };
        _view.ContourClicked += OnContourClicked;
        _view.SectionDrawn += OnSectionDrawn;
        _view.CursorMoved += OnCursorMoved;
        Controls.Add(_view);
        // WinForms docks children in reverse z-order. At index 0 the Fill view is laid out last,
        // taking only the space left by the toolbar, panel and status bar. At any other index it
        // would be laid out under them.
        Controls.SetChildIndex(_view, 0); // dock order: toolbar/panel/status sonra doldurur
        // These run after the view exists; UpdateButtons reads the project and section list to set
        // the initial Send state and summary.
        RefreshUiText();
        UpdateButtons();
    }

    public PlanProject Project => _project;

    /// <summary>
    /// Overwrites the fixed designer texts with the paired strings given here; it must run after
    /// InitializeComponent has created every item it touches.
    /// </summary>
    private void RefreshUiText()
    {
        _btnOpen.Text = U.Pick("Open DXF", "DXF Aç");
        _btnSection.Text = U.Pick("Draw Section", "Kesit Çiz");
        _btnAuto.Text = U.Pick("Auto Assign", "Otomatik Dağıt");
        _btnFit.Text = U.T.Fit.S;
        _btnSend.Text = U.Pick("Send to Section", "Athmaya İlet");
        _lblInterval.Text = U.Pick("Interval:", "Eş:");
        _lblInterp.Text = U.Pick("Interp.:", "İnterp.:");
        _lblInterp.ToolTipText = U.Pick(
            "Simplification tolerance for the section polyline (Ramer–Douglas–Peucker). The line on the plan does not change; 0 turns interpolation off.",
            "Kesit seperatris polylinelerinde kontur kesişimleri arası en fazla bu kadar nokta kalır; belli kontur aralıklarında yatay yolun temsili sivri düğümü büyük oranda azalır (Ramer–Douglas–Peucker). Plan'daki çizgi değişmez; sıfır yazın interpolasyonu kapatır.");
        _contourHeader.Text = U.Pick("Contours", "Kontur listesi");
        _elevHeader.Text = U.Pick("Sections", "Kesitler");
        _statusText.Text = U.Pick("Open a DXF: polylines are imported as contours.",
            "DXF açın: polyline katmanları kontur olarak içe alınır.");
    }

    // ---------------------------------------------------------------- araçlar

    private void OnToolAssign(object? sender, EventArgs e) => SetTool(PlanTool.AssignElevation);
    /// <summary>
    /// The tool buttons have CheckOnClick off, so their checked state is set only by SetTool and
    /// the two stay mutually exclusive.
    /// </summary>
    private void OnToolSection(object? sender, EventArgs e) => SetTool(PlanTool.DrawSection);
    private void OnFit(object? sender, EventArgs e) => _view.ZoomToFit();
    /// <summary>
    /// A double-click on the section list takes exactly the Send button path, including the "select
    /// a section" message when nothing is selected.
    /// </summary>
    private void OnSectionListDoubleClick(object? sender, EventArgs e) => OnSendToSection(this, EventArgs.Empty);
    private void SetTool(PlanTool tool)
    {
        _view.Tool = tool;
        // Switching tools drops any half-finished input in the view, such as the first click of a
        // section, so it cannot be finished under the other tool.
        _view.CancelPending();
        _btnTool.Checked = tool == PlanTool.AssignElevation;
        _btnSection.Checked = tool == PlanTool.DrawSection;
        _statusText.Text = tool == PlanTool.DrawSection
            ? U.Pick("Click the first point of the section, then the second point to finish.",
                "Kesit çizmek için ilk noktayı, bitirmek için ikinci noktayı tıklayın.")
            : U.Pick("Click a contour to assign its elevation.",
                "Eş değer çizgisi eklemek için bir kontura tıklayın.");
    }

    // ------------------------------------------------------------- DXF import

    /// <summary>DXF içe aktarma.</summary>
    private void OnImportDxf(object? sender, EventArgs e)
    {
        using var dlg = new OpenFileDialog
        {
            Title = U.Pick("Open DXF map", "DXF haritası aç"),
            Filter = U.T.DxfFile.S + @"|*.dxf;*.dwg|" + U.T.AllFiles.S + "|*.*",
        };
        // Cancelling the file dialog leaves the project untouched.
        if (dlg.ShowDialog() != DialogResult.OK) return;
        try
        {
            var doc = DxfReader.ReadFile(dlg.FileName);
            // Return early on an empty segment list: the Max/Min extent calls below throw on an
            // empty sequence.
            if (doc.Segments.Count == 0)
            {
                QuadeLin.Ortak.Mesaj.Show(U.Pick(
                        "No lines (LINE/polyline) were found in the file — POLYLINE/LWPOLYLINE are read as contours.",
                        "Dosyada çizgi (LINE/polyline) bulunamadı — POLYLINE/LWPOLYLINE kontur olarak okunur."),
                    U.Pick("DXF parse warnings", "DXF ayrıştırma uyarıları"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Ölçek seçimi: DXF birimi → metre, kullanıcı onayıyla.
            double extentX = doc.Segments.Max(s => Math.Max(s.X1, s.X2)) - doc.Segments.Min(s => Math.Min(s.X1, s.X2));
            double extentY = doc.Segments.Max(s => Math.Max(s.Y1, s.Y2)) - doc.Segments.Min(s => Math.Min(s.Y1, s.Y2));
            using var scaleDlg = new UnitScaleDialog(extentX, extentY);
            // Cancelling the scale dialog also aborts before anything in the project is changed.
            if (scaleDlg.ShowDialog() != DialogResult.OK) return;

            // With existing contours: Yes clears contours and sections, No appends to them, and
            // Cancel aborts.
            if (_project.Contours.Count > 0)
            {
                var choice = QuadeLin.Ortak.Mesaj.Show(
                    (U.English
                        ? $"The current project has {_project.Contours.Count} contours and "
                        : $"Mevcut projede {_project.Contours.Count} kontur ve ")
                    + (U.English
                        ? $"{_project.Sections.Count} sections."
                        : $"{_project.Sections.Count} kesit var.")
                    + Environment.NewLine + Environment.NewLine
                    + U.Pick("Yes = clear first,", "Evet = önce temizle,")
                    + Environment.NewLine
                    + U.Pick("No = append the new DXF contours to the list.", "Hayır = yeni DXF konturlarını listeye ekle."),
                    U.Pick("Import", "İçe Aktar"),
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
                if (choice == DialogResult.Cancel) return;
                if (choice == DialogResult.Yes)
                {
                    _project.Contours.Clear();
                    _project.Sections.Clear();
                }
            }
            // The count before import lets the status report only new contours. With 40 existing
            // and 65 after the import, it reports 25.
            int before = _project.Contours.Count;
            double scale = scaleDlg.ScaleFactor;
            // Every coordinate of every segment is multiplied by the confirmed scale before
            // import, so the project holds metres as the status text states.
            _project.ImportContours(
                doc.Segments.Select(s => (s.X1 * scale, s.Y1 * scale, s.X2 * scale, s.Y2 * scale)), 0.0001);
            RefreshLists();
            _view.ZoomToFit();
            string countText = U.English
                ? $"{_project.Contours.Count - before} contours imported from {doc.Segments.Count} DXF lines"
                : $"{doc.Segments.Count} DXF çizgisinden {_project.Contours.Count - before} kontur içe alındı";
            string scaleText = U.English
                ? $" · scale ×{scaleDlg.ScaleFactor:0.####} (DXF unit → m)"
                : $" · ölçek ×{scaleDlg.ScaleFactor:0.####} (DXF birimi → m)";
            _statusText.Text = countText + scaleText;
        }
        catch (Exception ex)
        {
            QuadeLin.Ortak.Mesaj.Show(U.Pick("DXF could not be imported: ", "DXF içe aktarılamadı: ") + ex.Message,
                "DXF", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    // ----------------------------------------------------------- kontur kotu

    private void OnContourClicked(object? sender, ContourLine contour) => AssignContour(contour);
    private void OnContourListDoubleClick(object? sender, EventArgs e)
    {
        int i = _contourList.SelectedIndex;
        // The bounds check relies on RefreshLists keeping the contour list in the same order as
        // _project.Contours.
        if (i >= 0 && i < _project.Contours.Count) AssignContour(_project.Contours[i]);
    }

    private void AssignContour(ContourLine contour)
    {
        using var dlg = new ElevationDialog(contour);
        if (dlg.ShowDialog() != DialogResult.OK) return;
        // Clear sets the elevation to NaN and drops the hand flag. Otherwise the dialog value is
        // stored and marked as user assigned, which counts toward the two hand values Auto Assign
        // needs.
        if (dlg.Clear)
        {
            contour.Elevation = double.NaN;
            contour.UserAssigned = false;
        }
        else
        {
            contour.Elevation = dlg.Elevation;
            contour.UserAssigned = true;
        }
        RefreshLists();
        // A new or cleared elevation can change which crossings of the selected section lack an
        // elevation, so the highlight is recomputed.
        UpdateSkippedCrossings();
        _view.Invalidate();
        int assigned = _project.UserAssignedCount;
        // The concatenated hint binds only to the false branch: with fewer than two hand values
        // the message ends with "needs two elevations", and with two or more it suggests Auto
        // Assign instead.
        _statusText.Text = assigned >= 2
            ? (U.English
                ? $"Elevation assigned by hand to {assigned} contours — Auto Assign can be used."
                : $"{assigned} kontura elle kot atandı — Otomatik Dağıt kullanılabilir.")
            : (U.English
                ? $"Elevation assigned by hand to {assigned} contours"
                : $"{assigned} kontura elle kot atandı")
              + U.Pick(" — Auto Assign needs two elevations.", " — Otomatik Dağıt için iki kot gerekir.");
    }

    // ------------------------------------------------------------ kesitler

    private void OnSectionDrawn(object? sender, SectionLine section)
    {
        // Harita üzerinde çizilen kesit → liste seçimini eşle.
        RefreshLists();
        // RefreshLists rebuilt the items and lost the selection, so the new section is selected
        // again by its index in the project.
        _sectionList.SelectedIndex = _project.Sections.IndexOf(section);

        // Yön önerisi: kesitin orta noktasında baskın eğim yönü bulunur; bu yön ile
        // hat normali arasındaki açı küçükse yön tutarlıdır, değilse uyarı verilir.
        var mid = new Pt((section.A.X + section.B.X) * 0.5, (section.A.Y + section.B.Y) * 0.5);
        // The dominant slope is searched around the midpoint within half the section length; 72 is
        // passed through to FindSteepestDirection as given.
        var (favorableDir, slope) = ContourTools.FindSteepestDirection(mid, section.Length * 0.5, _project.Contours, 72);
        string dirText = string.Empty;
        // A near-zero slope, such as flat ground or no nearby contours, yields no usable
        // direction, so no direction text is added.
        if (slope > 1e-6)
        {
            // The section's azimuth minus 90° is its normal, compared modulo 180 so either facing
            // agrees. Azimuth 90° against a steepest direction of 10° gives -10, normalised to
            // 350, then 350 % 180 = 170, and min(170, 10) = 10°. That is within the 20° limit and
            // is reported as consistent.
            double disagreement = Math.Abs(NormalizeAzimuth(section.AzimuthDeg - 90.0 - favorableDir)) % 180.0;
            disagreement = Math.Min(disagreement, 180.0 - disagreement);
            dirText = disagreement <= 20.0
                ? (U.English
                    ? $" · direction consistent {disagreement:0.0}° — suited to a normal section"
                    : $" · yön tutarlı {disagreement:0.0}° — normal yazıma uygun")
                : (U.English
                    ? $" · !! section deviates {disagreement:0.0}° from the dominant slope"
                    : $" · !! kesit yönü baskın eğimden {disagreement:0.0}° sapmış")
                  + U.Pick(" (possible side tributary) — consider redrawing the section line.",
                        " (olası baş dere kolu) — kesit hattını yeniden ayarlayın.");
        }
        _statusText.Text = U.English
            ? $"{section.Label} · L = {section.Length:0.##} m · az {section.AzimuthDeg:0.0}°{dirText}"
            : $"{section.Label} · L = {section.Length:0.##} m · azimut {section.AzimuthDeg:0.0}°{dirText}";
    }

    /// <summary>
    /// C# % keeps the dividend's sign, so a negative result is shifted up. -10 becomes 350, giving
    /// a value in [0, 360).
    /// </summary>
    private static double NormalizeAzimuth(double deg)
    {
        double a = deg % 360.0;
        return a < 0 ? a + 360.0 : a;
    }

    private void OnSectionListChanged(object? sender, EventArgs e)
    {
        int i = _sectionList.SelectedIndex;
        // SelectedIndex is -1 with no selection, which clears the view's selected section.
        _view.SelectedSection = i >= 0 && i < _project.Sections.Count ? _project.Sections[i] : null;
        UpdateSkippedCrossings();
        _view.Invalidate();
        UpdateButtons();
    }

    /// <summary>
    /// Collects the selected section's crossings with contours that have no elevation, so the view
    /// can mark them. The status text is only overwritten when at least one such crossing exists.
    /// </summary>
    private void UpdateSkippedCrossings()
    {
        var section = _view.SelectedSection;
        if (section is null)
        {
            _view.SkippedCrossings = Array.Empty<ContourCrossing>();
            return;
        }
        var skipped = ContourTools.FindCrossings(section.A, section.B, _project.Contours)
            .Where(c => !c.Contour.HasElevation)
            .ToList();
        _view.SkippedCrossings = skipped;
        if (skipped.Count > 0)
            _statusText.Text = U.Pick(
                $"The selected section crosses {skipped.Count} contours without elevation; assign them before sending.",
                $"{skipped.Count} kesişim kotsuz konturla — kesiti iletmeden önce bu konturlara kot atayın veya Otomatik Dağıt kullanın.");
    }

    private void OnSendToSection(object? sender, EventArgs e)
    {
        int i = _sectionList.SelectedIndex;
        if (i < 0 || i >= _project.Sections.Count)
        {
            QuadeLin.Ortak.Mesaj.Show(U.Pick("Select a section from the list first.", "Önce listeden bir kesit seçin."),
                U.Pick("Section", "Kesit"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        var section = _project.Sections[i];
        var model = _project.BuildSectionModel(section,
            new SectionBuildOptions { SimplifyTolerance = Math.Max(0d, ParseDouble(_edInterp.Text, 0d)) });
        // Skipped crossings are shown before the success check, so they stay visible alongside the
        // warning when building fails.
        _view.SkippedCrossings = model.Skipped;
        _view.Invalidate();

        if (!model.Success)
        {
            QuadeLin.Ortak.Mesaj.Show(model.Message, U.Pick("Section", "Kesit"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        if (model.Skipped.Count > 0)
            _statusText.Text = U.Pick(
                $"{model.Skipped.Count} crossings on contours without elevation were skipped.",
                $"{model.Skipped.Count} kesişim kotsuz kontur üzerinde olduğu için atlandı.");

        SectionRequested?.Invoke(this, (section, model));
    }

    // ------------------------------------------------------------ otomatik kot

    private void OnAutoAssign(object? sender, EventArgs e)
    {
        // Auto assignment needs at least one section and at least two hand-assigned contours;
        // either check failing leaves the project unchanged.
        if (_project.Sections.Count == 0)
        {
            QuadeLin.Ortak.Mesaj.Show(U.Pick("There is no section yet.", "Henüz kesit yok.") + Environment.NewLine + Environment.NewLine +
                  U.Pick("Draw a line with the section tool ", "Kesit aracıyla bir doğru çizdikten sonra ") +
                  U.Pick("and try again. ", "tekrar deneyin. ") +
                  U.Pick("Multi-section design will come in a later version.", "Çoklu kesit tasarımı bir sonraki turda gelecek."),
                U.Pick("No elevation assigned", "Kot atanamadı"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        if (_project.UserAssignedCount < 2)
        {
            QuadeLin.Ortak.Mesaj.Show(U.Pick("Assign elevations to at least two contours by hand first.",
                    "Önce en az iki kontura elle kot atayın."),
                "Otomatik Dağıt", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // The interval is written to the project before auto-assignment; unparsable text stores 0.
        _project.ContourInterval = ParseDouble(_edInterval.Text, 0);
        var (assigned, failures) = _project.AutoAssignAll();
        RefreshLists();
        _view.Invalidate();
        _statusText.Text = (U.English
                ? $"Auto-assigned elevation to {assigned} contours · "
                : $"{assigned} kontura otomatik yüzey kotu atandı · ") +
            $"Atanan {_project.AssignedCount}/{_project.Contours.Count}";
        // Per-contour failure messages are shown together, separated by blank lines, after the
        // successful assignments are already applied.
        if (failures.Count > 0)
            QuadeLin.Ortak.Mesaj.Show(string.Join(Environment.NewLine + Environment.NewLine, failures),
                "Otomatik Dağıt", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    // -------------------------------------------------------------- listeler

    private void RefreshLists()
    {
        _contourList.Items.Clear();
        foreach (var c in _project.Contours)
        {
            string kot = c.HasElevation
                ? c.Elevation.ToString("0.##", System.Globalization.CultureInfo.CurrentCulture) + " m"
                : "kot atanmadı";
            string kaynak = c.UserAssigned ? " (kullanıcı)" : c.HasElevation ? U.Pick(" (auto)", " (otomatik)") : string.Empty;
            _contourList.Items.Add($"{c.Number}  {kot}{kaynak}  ·  {c.Points.Count} nokta");
        }
        _sectionList.Items.Clear();
        foreach (var s in _project.Sections)
            _sectionList.Items.Add($"{s.Label}  ·  L={s.Length:0.0}m  az={s.AzimuthDeg:0.0}°");
        _contourHeader.Text = U.English
            ? $"Contours ({_project.AssignedCount}/{_project.Contours.Count} with elevation)"
            : $"Kontur listesi ({_project.AssignedCount}/{_project.Contours.Count} kotlu)";
        _elevHeader.Text = U.English
            ? $"Sections ({_project.Sections.Count})"
            : $"Kesitler ({_project.Sections.Count})";
        UpdateButtons();
    }

    private void UpdateButtons()
    {
        // Send counts every assigned contour, hand or automatic, and also needs a selected
        // section; the summary label reflects the same condition.
        bool canSend = _project.AssignedCount >= 2 && _sectionList.SelectedIndex >= 0;
        _btnSend.Enabled = canSend;
        _status.Text = _project.Contours.Count == 0
            ? U.Pick("No contours yet — open a DXF from the toolbar.", "Henüz kontur yok — araç çubuğundan DXF açın.")
            : (U.English ? $"Contours: {_project.Contours.Count} · " : $"Kontur: {_project.Contours.Count} · ")
              + $"Atanan {_project.AssignedCount} · "
              + $"Elle atanan {_project.UserAssignedCount} · "
              + (U.English ? $"Sections ({_project.Sections.Count})" : $"Kesitler ({_project.Sections.Count})")
              + (canSend
                    ? U.Pick(", section can be sent", ", otomatik dağıtım kullanılabilir")
                    : U.Pick(", sending needs ≥2 elevations and a selected section",
                        ", otomatik dağıtım için ≥2 elle kot ve 1 kesit gerekli"));
    }

    /// <summary>
    /// Tries the current culture first, then retries with commas turned into dots under the
    /// invariant culture. With a dot-decimal culture, "2,5" fails the first parse because Float
    /// allows no thousands separators, and then reads as 2.5. If both parses fail, the fallback is
    /// returned.
    /// </summary>
    private static double ParseDouble(string s, double fallback) =>
        double.TryParse(s, System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.CurrentCulture, out double v) ? v
        : double.TryParse(s.Replace(',', '.'), System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture, out double w) ? w : fallback;

    protected override void Dispose(bool disposing)
    {
        // Child controls are disposed by the base class; only the optional components container is
        // disposed here.
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Shows the cursor position reported by the view, formatted to two decimals in metres.
    /// </summary>
    private void OnCursorMoved(object? sender, Pt m) => _statusCoords.Text =
        $@"X {m.X:0.00} m · Y {m.Y:0.00} m";

    /// <summary>Plan çalışma alanını kur (tasarımcıdan elle).
    /// Üstte araç çubuğu (Aç / Kot Ata / Kesit Çiz / Eş / İnterp. / Otomatik Dağıt / Sığdır / İlet),
    /// solda kontur + kesit listeleri ve durum metni, altta durum çubuğu.</summary>
    private void InitializeComponent()
    {
        _toolbar = new ToolStrip();
        _btnOpen = new ToolStripButton();
        _sep1 = new ToolStripSeparator();
        _btnTool = new ToolStripButton();
        _btnSection = new ToolStripButton();
        _sep2 = new ToolStripSeparator();
        _lblInterval = new ToolStripLabel();
        _edInterval = new ToolStripTextBox();
        _lblInterp = new ToolStripLabel();
        _edInterp = new ToolStripTextBox();
        _btnAuto = new ToolStripButton();
        _sep3 = new ToolStripSeparator();
        _btnFit = new ToolStripButton();
        _sep4 = new ToolStripSeparator();
        _btnSend = new ToolStripButton();
        _panel = new Panel();
        _contourList = new ListBox();
        _sectionList = new ListBox();
        _contourHeader = new Label();
        _elevHeader = new Label();
        _status = new Label();
        _statusBar = new StatusStrip();
        _statusText = new ToolStripStatusLabel();
        _statusCoords = new ToolStripStatusLabel();
        _toolbar.SuspendLayout();
        _panel.SuspendLayout();
        _statusBar.SuspendLayout();
        SuspendLayout();
        // toolbar
        _toolbar.Dock = DockStyle.Top;
        _toolbar.Items.AddRange(new ToolStripItem[] {
            _btnOpen, _sep1, _btnTool, _btnSection, _sep2,
            _lblInterval, _edInterval, _lblInterp, _edInterp, _btnAuto, _sep3,
            _btnFit, _sep4, _btnSend });
        _toolbar.Location = new System.Drawing.Point(0, 0);
        _toolbar.Name = "_toolbar";
        _toolbar.Size = new System.Drawing.Size(1440, 25);
        _toolbar.TabIndex = 3;
        // open
        _btnOpen.DisplayStyle = ToolStripItemDisplayStyle.Text;
        _btnOpen.Name = "_btnOpen";
        _btnOpen.Text = "Open DXF";
        _btnOpen.Click += OnImportDxf;
        _sep1.Name = "_sep1";
        // araçlar
        _btnTool.CheckOnClick = false;
        _btnTool.DisplayStyle = ToolStripItemDisplayStyle.Text;
        _btnTool.Name = "_btnTool";
        _btnTool.Text = "Kot Ata";
        _btnTool.Click += OnToolAssign;
        _btnSection.CheckOnClick = false;
        _btnSection.DisplayStyle = ToolStripItemDisplayStyle.Text;
        _btnSection.Name = "_btnSection";
        _btnSection.Text = "Draw Section";
        _btnSection.Click += OnToolSection;
        _sep2.Name = "_sep2";
        // kontur aralığı + interp
        _lblInterval.Name = "_lblInterval";
        _lblInterval.Text = "Interval:";
        _edInterval.Name = "_edInterval";
        _edInterval.Size = new System.Drawing.Size(60, 23);
        _edInterval.Text = "2";
        _lblInterp.Name = "_lblInterp";
        _lblInterp.Text = "Interp.:";
        _edInterp.Name = "_edInterp";
        _edInterp.Size = new System.Drawing.Size(45, 23);
        _edInterp.Text = "10";
        // otomatik dağıt
        _btnAuto.DisplayStyle = ToolStripItemDisplayStyle.Text;
        _btnAuto.Name = "_btnAuto";
        _btnAuto.Text = "Auto Assign";
        _btnAuto.Click += OnAutoAssign;
        _sep3.Name = "_sep3";
        // fit + kesiti ilet
        _btnFit.DisplayStyle = ToolStripItemDisplayStyle.Text;
        _btnFit.Name = "_btnFit";
        _btnFit.Text = "Fit";
        _btnFit.Click += OnFit;
        _sep4.Name = "_sep4";
        _btnSend.DisplayStyle = ToolStripItemDisplayStyle.Text;
        _btnSend.Name = "_btnSend";
        _btnSend.Text = "Send to Section";
        _btnSend.Click += OnSendToSection;
        // sol panel (listeler)
        _panel.Controls.Add(_status);
        _panel.Controls.Add(_sectionList);
        _panel.Controls.Add(_elevHeader);
        _panel.Controls.Add(_contourList);
        _panel.Controls.Add(_contourHeader);
        _panel.Dock = DockStyle.Left;
        _panel.Location = new System.Drawing.Point(0, 25);
        _panel.Name = "_panel";
        _panel.Size = new System.Drawing.Size(300, 803);
        _panel.TabIndex = 1;
        // durum metni (kalan alan)
        _status.Dock = DockStyle.Fill;
        _status.ForeColor = System.Drawing.Color.FromArgb(110, 108, 102);
        _status.Location = new System.Drawing.Point(0, 434);
        _status.Name = "_status";
        _status.Padding = new System.Windows.Forms.Padding(8);
        _status.Size = new System.Drawing.Size(300, 369);
        _status.TabIndex = 0;
        // iç liste/header'lar
        _sectionList.BorderStyle = BorderStyle.FixedSingle;
        _sectionList.Dock = DockStyle.Top;
        _sectionList.Location = new System.Drawing.Point(0, 284);
        _sectionList.Name = "_sectionList";
        _sectionList.Size = new System.Drawing.Size(300, 150);
        _sectionList.TabIndex = 1;
        _sectionList.SelectedIndexChanged += OnSectionListChanged;
        _sectionList.DoubleClick += OnSectionListDoubleClick;
        _elevHeader.Dock = DockStyle.Top;
        _elevHeader.Location = new System.Drawing.Point(0, 262);
        _elevHeader.Name = "_elevHeader";
        _elevHeader.Size = new System.Drawing.Size(300, 22);
        _elevHeader.TabIndex = 2;
        _elevHeader.Text = "Sections";
        _elevHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        _contourList.BorderStyle = BorderStyle.FixedSingle;
        _contourList.Dock = DockStyle.Top;
        _contourList.Location = new System.Drawing.Point(0, 22);
        _contourList.Name = "_contourList";
        _contourList.Size = new System.Drawing.Size(300, 240);
        _contourList.TabIndex = 3;
        _contourList.DoubleClick += OnContourListDoubleClick;
        _contourHeader.Dock = DockStyle.Top;
        _contourHeader.Location = new System.Drawing.Point(0, 0);
        _contourHeader.Name = "_contourHeader";
        _contourHeader.Size = new System.Drawing.Size(300, 22);
        _contourHeader.TabIndex = 4;
        _contourHeader.Text = "Contours";
        _contourHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // durum çubuğu (alt)
        _statusBar.Items.AddRange(new ToolStripItem[] { _statusText, _statusCoords });
        _statusBar.Location = new System.Drawing.Point(0, 828);
        _statusBar.Name = "_statusBar";
        _statusBar.Size = new System.Drawing.Size(1440, 22);
        _statusBar.TabIndex = 2;
        _statusText.Name = "_statusText";
        _statusText.Spring = true;
        _statusText.Text = "Open a DXF: polylines are imported as contours.";
        _statusText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        _statusCoords.Name = "_statusCoords";
        // ana form
        Controls.Add(_panel);
        Controls.Add(_statusBar);
        Controls.Add(_toolbar);
        Name = "_planWorkspace";
        Size = new System.Drawing.Size(1440, 850);
        _toolbar.ResumeLayout(false);
        _toolbar.PerformLayout();
        _panel.ResumeLayout(false);
        _statusBar.ResumeLayout(false);
        _statusBar.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
