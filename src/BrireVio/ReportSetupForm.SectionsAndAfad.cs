/*
 * Builds the report's section tree from SectionDef records, locks sections whose availability
 * checks fail, keeps parent and child ticks consistent, and writes the tick state back to the
 * project's Report. It also fills static reference grids and manages the ground-motion inputs for
 * levels DD-1 to DD-4. Each level's text boxes load from, and save to, that level's record in the
 * project. CalculateAfad derives Fs/F1, Sds/Sd1 and the corner periods, then samples a spectrum
 * into _spectrum. The _treeInternal and _loading flags stop handlers from re-entering on
 * programmatic changes, and _loadedAfadLevel records which level the boxes currently show.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing.Drawing2D;
using BrireVio.Models;

namespace BrireVio;

public partial class ReportSetupForm : Form
{
    /// <summary>
    /// Shorthand factory for section definitions: children default to an empty array through
    /// params, and a null availability check is treated by CreateNode as available.
    /// </summary>
    private static SectionDef S(string id, string text, Func<bool>? available = null, params SectionDef[] children)
        => new(id, text, available, children);

    /// <summary>
    /// Builds one node and its subtree recursively, storing availability as a bool in Tag. The
    /// Checked rules below run in order, and later assignments override earlier ones.
    /// </summary>
    private TreeNode CreateNode(SectionDef def, HashSet<string> selected, HashSet<string> deselected, bool hasSelection)
    {
        bool available = def.Available?.Invoke() ?? true;
        // A gated section needs IsaretliMi to be true at project level (null borehole name) when
        // there are no boreholes, or for at least one borehole otherwise.
        if (available && HesapKutugu.KapisiVar(def.Id))
            available = _project.Boreholes.Count == 0
                ? HesapKutugu.IsaretliMi(_project, null, def.Id)
                : _project.Boreholes.Any(b => HesapKutugu.IsaretliMi(_project, b.Name, def.Id));
        var node = new TreeNode(QuadeLin.Ortak.OrtakDil.Metin(def.Text))
        {
            Name = def.Id,
            Tag = available,
            ForeColor = available ? SystemColors.WindowText : Color.DarkGray,
            ToolTipText = available
                ? string.Empty
                : QuadeLin.Ortak.OrtakDil.Metin(HesapKutugu.KapisiVar(def.Id)
                    ? "Bu bölüm rapora girebilmek için ilgili modülün AÇILIP kendi HESAPLA düğmesiyle hesaplanmış olmasını gerektirir."
                    : "Bu bölüm için gerekli veri / analiz henüz tamamlanmadı.")
        };

        // Children are built first so that a parent with any available child can be made available
        // even if its own check failed.
        foreach (var child in def.Children) node.Nodes.Add(CreateNode(child, selected, deselected, hasSelection));
        if (node.Nodes.Count > 0 && node.Nodes.Cast<TreeNode>().Any(c => c.Tag as bool? ?? true)) available = true;
        node.Tag = available;
        node.ForeColor = available ? SystemColors.WindowText : Color.DarkGray;
        // These three ids are treated as required; treeSections_BeforeCheck refuses to untick the
        // same ids.
        bool required = def.Id is "1.3" or "11" or "10";
        bool afadSection = def.Id is "8.1" or "8.1.1" or "8.1.2" or "8.1.3" or "8.2";
        bool summarySection = def.Id is "7.1" or "7.2" or "7.2.1" or "7.2.2";
        // An available node starts ticked if it is required, a summary section or an AFAD section;
        // otherwise IlkTik decides from the saved selected and deselected lists.
        node.Checked = available && (required || summarySection || afadSection || RaporBolumSecimi.IlkTik(def.Id, selected, deselected));
        if (required) node.ToolTipText = QuadeLin.Ortak.OrtakDil.Metin("Bu bölüm raporda zorunludur.");
        // With no saved selection, a parent is ticked if any child is ticked or if it is available
        // itself.
        if (node.Nodes.Count > 0 && !hasSelection) node.Checked = node.Nodes.Cast<TreeNode>().Any(n => n.Checked) || available;
        // Zorunlu forces a tick even when the node is locked, because availability is not checked
        // here.
        if (SecmeliRaporZorunlu.Zorunlu(def.Id)) { node.Checked = true; node.ToolTipText = QuadeLin.Ortak.OrtakDil.Metin("Bu bölüm raporun zorunlu bölümüdür; tikli başlar. Kaldırırsanız ön kontrol uyarır."); }
        // Dotted or non-numeric parents (excluding AFAD, summary and Zorunlu ones) simply mirror
        // their children: for example, a "2.1" whose children are all unticked ends up unticked.
        if (node.Nodes.Count > 0 && (def.Id.Contains('.') || !def.Id.All(char.IsDigit)) && !afadSection && !summarySection && !SecmeliRaporZorunlu.Zorunlu(def.Id))
            node.Checked = node.Nodes.Cast<TreeNode>().Any(n => n.Checked);
        // Üst düzey ana grup düğümü (ör. "1", "2", "9", "11" sekmesi): alt bölümleriyle birlikte tam bir rapor olsun diye
        // varsayılan olarak tıklı gelir; kullanıcı isterse kaldırıp yalnızca istediği bölüme inebilir.
        if (!def.Id.Contains('.') && def.Id.All(char.IsDigit)) node.Checked = true;
        return node;
    }


    private void treeSections_BeforeCheck(object? sender, TreeViewCancelEventArgs e)
    {
        // During propagation from AfterCheck, nothing is cancelled, so cascaded changes can also
        // reach locked or required nodes; SetChildrenChecked itself skips locked children.
        if (_treeInternal) return;
        // Gerektirdiği hesap henüz yapılmamış bölüm işaretlenemez — kilitli (ön koşulu açıklandığı tooltipte).
        if (e.Node?.Tag is bool ok && !ok) { e.Cancel = true; return; }

        // Only unticking is blocked for required ids; ticking one is allowed.
        bool zorunlu = e.Node?.Checked == true && e.Node.Name is "1.3" or "11" or "10";
        if (zorunlu) e.Cancel = true; // Zorunlu bölümler kaldırılamaz.
    }

    /// <summary>
    /// TreeView raises the check events for programmatic Checked changes too, so the flag keeps
    /// each cascaded change from re-running this propagation.
    /// </summary>
    private void treeSections_AfterCheck(object? sender, TreeViewEventArgs e)
    {
        if (_treeInternal || e.Node is null) return;
        _treeInternal = true;
        try { SetChildrenChecked(e.Node, e.Node.Checked); UpdateParentChecks(e.Node.Parent); }
        finally { _treeInternal = false; }
    }

    /// <summary>
    /// A locked child keeps its own tick, but the recursion still descends into its subtree.
    /// </summary>
    private static void SetChildrenChecked(TreeNode node, bool value)
    {
        foreach (TreeNode child in node.Nodes)
        {
            if (child.Tag is bool ok && ok) child.Checked = value;
            SetChildrenChecked(child, value);
        }
    }

    /// <summary>
    /// A parent becomes ticked exactly when at least one available child is ticked, and the walk
    /// continues to the root. For example, with child A available and unticked and child B locked
    /// and ticked, only A counts, so the parent is unticked. A parent with no available children
    /// keeps its state.
    /// </summary>
    private static void UpdateParentChecks(TreeNode? parent)
    {
        if (parent is null) return;
        var enabled = parent.Nodes.Cast<TreeNode>().Where(n => n.Tag as bool? ?? true).ToList();
        if (enabled.Count > 0) parent.Checked = enabled.Any(n => n.Checked);
        UpdateParentChecks(parent.Parent);
    }

    /// <summary>
    /// Called before BuildReportTree rebuilds the tree, so the current ticks are persisted and can
    /// be restored by CreateNode through IlkTik.
    /// </summary>
    private void PreserveSectionSelection()
    {
        if (treeSections.Nodes.Count == 0) return;
        // Rapor seçimini unutmamak için mevcut ağaç durumunu projeye geri yaz.
        SaveSectionSelection();
    }

    private void SaveSectionSelection()
    {
        // Skipping an empty tree keeps the saved lists from being overwritten before the tree has
        // ever been built.
        if (treeSections.Nodes.Count == 0) return;
        // Kaydet receives every node's state in depth-first order plus the previous deselected
        // list, and both lists it returns replace the project's lists.
        var (selected, deselected) = RaporBolumSecimi.Kaydet(EnumerateSectionStates(), _project.Report.DeselectedSections);
        _project.Report.SelectedSections = selected;
        _project.Report.DeselectedSections = deselected;
    }

    private IEnumerable<(string Id, bool Available, bool Checked)> EnumerateSectionStates()
    {
        foreach (TreeNode node in treeSections.Nodes)
            foreach (var state in EnumerateStates(node)) yield return state;
    }

    /// <summary>
    /// Pre-order walk: a parent is yielded before its children, and a node without a bool Tag is
    /// reported as available.
    /// </summary>
    private static IEnumerable<(string Id, bool Available, bool Checked)> EnumerateStates(TreeNode node)
    {
        yield return (node.Name, node.Tag as bool? ?? true, node.Checked);
        foreach (TreeNode child in node.Nodes)
            foreach (var state in EnumerateStates(child)) yield return state;
    }

    private IEnumerable<string> EnumerateCheckedSectionIds()
    {
        foreach (TreeNode node in treeSections.Nodes)
            foreach (string id in EnumerateChecked(node)) yield return id;
    }

    private static IEnumerable<string> EnumerateChecked(TreeNode node)
    {
        // Ticked nodes whose Tag is false are excluded, so a locked section that Zorunlu
        // force-ticked is not returned; a node without a bool Tag is included.
        if (node.Checked && node.Tag as bool? != false) yield return node.Name;
        foreach (TreeNode child in node.Nodes)
            foreach (string id in EnumerateChecked(child)) yield return id;
    }

    /// <summary>
    /// Fills the read-only reference text and three grids with literal display strings; the comma
    /// decimals are text and are never parsed.
    /// </summary>
    private void SeedReferenceTables()
    {
        rtbDyhd.Text = QuadeLin.Ortak.OrtakDil.K(
            "DEPREM YER HAREKETİ DÜZEYLERİ\n\nDD-1: 50 yılda aşılma olasılığı %2, tekrarlanma periyodu 2475 yıl olan çok seyrek deprem yer hareketi.\n\nDD-2: 50 yılda aşılma olasılığı %10, tekrarlanma periyodu 475 yıl olan standart tasarım deprem yer hareketi.\n\nDD-3: 50 yılda aşılma olasılığı %50, tekrarlanma periyodu 72 yıl olan sık deprem yer hareketi.\n\nDD-4: 50 yılda aşılma olasılığı %68, tekrarlanma periyodu 43 yıl olan çok sık deprem yer hareketi.\n\nHer düzey için Ss, S1, PGA ve PGV değerleri ayrı saklanır. ZA–ZE sınıflarında Fs ve F1 TBDY tablolarından enterpole edilir; ZF için kullanıcı Fs ve F1 değerlerini ayrıca girer.");

        dgvBks.Columns.Add("bks", "BKS"); dgvBks.Columns.Add("desc", "Bina kullanım amacı"); dgvBks.Columns.Add("i", "I");
        dgvBks.Rows.Add("1", "Deprem sonrası kullanımı gereken / insanların uzun süreli yoğun bulunduğu / tehlikeli madde içeren binalar", "1,5");
        dgvBks.Rows.Add("2", "İnsanların kısa süreli ve yoğun olarak bulunduğu binalar", "1,2");
        dgvBks.Rows.Add("3", "Diğer binalar", "1,0");

        dgvDts.Columns.Add("sds", "SDS aralığı (DD-2) — TBDY 2018 Tablo 3.2"); dgvDts.Columns.Add("bks1", "BKS=1"); dgvDts.Columns.Add("bks23", "BKS=2,3");
        dgvDts.Rows.Add("SDS < 0,33", "4a", "4");
        dgvDts.Rows.Add("0,33 ≤ SDS < 0,50", "3a", "3");
        dgvDts.Rows.Add("0,50 ≤ SDS < 0,75", "2a", "2");
        dgvDts.Rows.Add("0,75 ≤ SDS", "1a", "1");

        dgvBys.Columns.Add("bys", "BYS"); dgvBys.Columns.Add("dts12", "DTS=1,1a,2,2a"); dgvBys.Columns.Add("dts3", "DTS=3,3a"); dgvBys.Columns.Add("dts4", "DTS=4,4a");
        dgvBys.Rows.Add("1", "Hn > 70", "Hn > 90", "Hn > 105");
        dgvBys.Rows.Add("2", "56 < Hn ≤ 70", "70 < Hn ≤ 91", "91 < Hn ≤ 105");
        dgvBys.Rows.Add("3", "42 < Hn ≤ 56", "56 < Hn ≤ 70", "56 < Hn ≤ 91");
        dgvBys.Rows.Add("4", "28 < Hn ≤ 42", "42 < Hn ≤ 56", "—");
        dgvBys.Rows.Add("5", "17,5 < Hn ≤ 28", "28 < Hn ≤ 42", "—");
        dgvBys.Rows.Add("6", "10,5 < Hn ≤ 17,5", "17,5 < Hn ≤ 28", "—");
        dgvBys.Rows.Add("7", "7 < Hn ≤ 10,5", "10,5 < Hn ≤ 17,5", "—");
        dgvBys.Rows.Add("8", "Hn ≤ 7", "Hn ≤ 10,5", "—");
    }

    private void LoadAfad()
    {
        // Hiç düzey seçilmemiş projelerde DD-2 seçili gelir.
        chkReportDd1.Checked = _project.Report.Afad.ReportDd1;
        // DD-2 is ticked when the stored flag says so, or when none of the four levels is flagged.
        chkReportDd2.Checked = _project.Report.Afad.ReportDd2 || (!_project.Report.Afad.ReportDd1 && !_project.Report.Afad.ReportDd3 && !_project.Report.Afad.ReportDd4);
        chkReportDd3.Checked = _project.Report.Afad.ReportDd3;
        chkReportDd4.Checked = _project.Report.Afad.ReportDd4;

        SelectCombo(cmbAfadLevel, _project.Report.Afad.SelectedGroundMotionLevel);
        // If the saved level does not select an entry, the combo falls back to a fixed index; the
        // same pattern follows for BKS and BYS.
        if (cmbAfadLevel.SelectedIndex < 0) cmbAfadLevel.SelectedIndex = 1;
        SelectCombo(cmbBks, _project.Report.Afad.Bks);
        if (cmbBks.SelectedIndex < 0) cmbBks.SelectedIndex = 2;
        SelectCombo(cmbBys, _project.Report.Afad.Bys);
        if (cmbBys.SelectedIndex < 0) cmbBys.SelectedIndex = 4;
        // Loading the level also runs CalculateAfad(false), so derived values and the spectrum are
        // current before ApplyAutoDts runs.
        LoadCurrentAfadLevel();
        ApplyAutoDts();
    }

    /// <summary>
    /// Any string other than DD-1, DD-3 or DD-4, including DD-2 or an unrecognised value, maps to
    /// the Dd2 record.
    /// </summary>
    private AfadLevelParameters LevelData(string level)
        => level switch
        {
            "DD-1" => _project.Report.Afad.Dd1,
            "DD-3" => _project.Report.Afad.Dd3,
            "DD-4" => _project.Report.Afad.Dd4,
            _ => _project.Report.Afad.Dd2
        };

    private AfadLevelParameters CurrentLevelData()
        => LevelData(QuadeLin.Ortak.OrtakDil.Geri(cmbAfadLevel.Text));

    private void afadReportSelection_CheckedChanged(object? sender, EventArgs e)
    {
        // The inner _loading toggle lets the forced DD-2 tick raise CheckedChanged without
        // re-entering this logic.
        if (_loading) return;

        // Hiçbir düzey seçili kalmazsa DD-2 seçilir.
        if (!chkReportDd1.Checked && !chkReportDd2.Checked && !chkReportDd3.Checked && !chkReportDd4.Checked)
        {
            _loading = true;
            chkReportDd2.Checked = true;
            _loading = false;
        }

        _project.Report.Afad.ReportDd1 = chkReportDd1.Checked;
        _project.Report.Afad.ReportDd2 = chkReportDd2.Checked;
        _project.Report.Afad.ReportDd3 = chkReportDd3.Checked;
        _project.Report.Afad.ReportDd4 = chkReportDd4.Checked;
        // Ticking a level whose name differs from the combo's current level moves the combo to
        // that level; the box text is compared as is against Geri of the combo text.
        if (sender is CheckBox changed && changed.Checked && !string.Equals(QuadeLin.Ortak.OrtakDil.Geri(cmbAfadLevel.Text), changed.Text, StringComparison.Ordinal))
            SelectCombo(cmbAfadLevel, changed.Text);
        pnlSpectrum.Invalidate();
        ProjectChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Any name other than DD-1, DD-2 or DD-3, including null, reads the DD-4 box.
    /// </summary>
    private bool DuzeyRaporda(string? ad) => ad switch { "DD-1" => chkReportDd1.Checked, "DD-2" => chkReportDd2.Checked, "DD-3" => chkReportDd3.Checked, _ => chkReportDd4.Checked };

    /// <summary>
    /// Computes the same piecewise curve as CalculateAfad from a stored record without modifying
    /// it. It returns an empty list when the record is null or Sds is not positive, and 6 stands in
    /// for a non-positive Tl. Decimal steps of 0.025 from 0 to 7.5 give exactly 301 points. With
    /// Sds=1, Sd1=0.5, Ta=0.1, Tb=0.5 and Tl=6: T=0.05 gives 0.7, T=0.3 gives 1, T=1 gives 0.5, and
    /// T=7 gives 0.5·6/49 ≈ 0.061.
    /// </summary>
    private static List<(double T, double A)> SpektrumNoktalari(AfadLevelParameters? d)
    {
        var n = new List<(double, double)>();
        if (d is null || d.Sds <= 0) return n;
        decimal tl = d.Tl <= 0 ? 6M : d.Tl;
        for (decimal T = 0; T <= 7.5M; T += .025M)
        {
            decimal a;
            // When Ta is not positive, the rising branch is skipped; the T <= 0 guards avoid
            // dividing by zero at T=0.
            if (d.Ta > 0 && T <= d.Ta) a = (.4M + .6M * T / d.Ta) * d.Sds;
            else if (T <= d.Tb) a = d.Sds;
            else if (T <= tl) a = T <= 0 ? d.Sds : d.Sd1 / T;
            else a = T <= 0 ? d.Sds : d.Sd1 * tl / (T * T);
            n.Add(((double)T, (double)a));
        }
        return n;
    }

    private void cmbAfadLevel_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (_loading) return;
        // The boxes still hold the previous level's values, so they are saved into that level's
        // record before the new level is loaded; reversing this order would write them into the
        // new level.
        SaveAfadInputs(LevelData(_loadedAfadLevel));
        _project.Report.Afad.SelectedGroundMotionLevel = QuadeLin.Ortak.OrtakDil.Geri(cmbAfadLevel.Text);
        LoadCurrentAfadLevel();
        // The ticks are preserved before the rebuild so they survive it.
        PreserveSectionSelection();
        BuildReportTree();
    }

    private void LoadCurrentAfadLevel()
    {
        var d = CurrentLevelData();
        // Recording the loaded level here is what lets a later level switch save into the right
        // record.
        _loadedAfadLevel = QuadeLin.Ortak.OrtakDil.Geri(cmbAfadLevel.Text);
        lblAfadSiteClass.Text = string.IsNullOrWhiteSpace(_project.Soil.SelectedSiteClass) ? "Belirlenmedi" : _project.Soil.SelectedSiteClass;
        txtAfadSs.Text = FormatDecimal(d.Ss); txtAfadS1.Text = FormatDecimal(d.S1); txtAfadPga.Text = FormatDecimal(d.Pga); txtAfadPgv.Text = FormatDecimal(d.Pgv);
        txtAfadFs.Text = FormatDecimal(d.Fs); txtAfadF1.Text = FormatDecimal(d.F1); txtAfadSds.Text = FormatDecimal(d.Sds); txtAfadSd1.Text = FormatDecimal(d.Sd1);
        txtAfadTa.Text = FormatDecimal(d.Ta); txtAfadTb.Text = FormatDecimal(d.Tb); txtAfadTl.Text = FormatDecimal(d.Tl <= 0 ? 6M : d.Tl);
        bool zf = string.Equals(_project.Soil.SelectedSiteClass, "ZF", StringComparison.OrdinalIgnoreCase);
        // Fs and F1 are editable only for site class ZF (case-insensitive); for the other classes
        // they are computed.
        txtAfadFs.ReadOnly = !zf; txtAfadF1.ReadOnly = !zf;
        txtAfadFs.BackColor = zf ? Color.White : SystemColors.Control;
        txtAfadF1.BackColor = zf ? Color.White : SystemColors.Control;
        // Recalculating without marking a change refreshes the derived fields; for classes other
        // than ZF it also overwrites the stored Fs/F1.
        CalculateAfad(false);
    }

    private void SaveCurrentAfadLevel()
    {
        // Nothing is saved while loading or when no level is selected.
        if (_loading || cmbAfadLevel.SelectedIndex < 0) return;
        SaveAfadInputs(CurrentLevelData());
    }

    private void SaveAfadInputs(AfadLevelParameters d)
    {
        d.Ss = ParseDecimal(txtAfadSs.Text); d.S1 = ParseDecimal(txtAfadS1.Text); d.Pga = ParseDecimal(txtAfadPga.Text); d.Pgv = ParseDecimal(txtAfadPgv.Text);
        d.Fs = ParseDecimal(txtAfadFs.Text); d.F1 = ParseDecimal(txtAfadF1.Text); d.Sds = ParseDecimal(txtAfadSds.Text); d.Sd1 = ParseDecimal(txtAfadSd1.Text);
        d.Ta = ParseDecimal(txtAfadTa.Text); d.Tb = ParseDecimal(txtAfadTb.Text); d.Tl = ParseDecimal(txtAfadTl.Text);
        if (d.Tl <= 0) d.Tl = 6M;
    }

    private void btnAfadCalculate_Click(object? sender, EventArgs e) => CalculateAfad(true);

    private void CalculateAfad(bool markChanged)
    {
        var d = CurrentLevelData();
        d.Ss = ParseDecimal(txtAfadSs.Text); d.S1 = ParseDecimal(txtAfadS1.Text); d.Pga = ParseDecimal(txtAfadPga.Text); d.Pgv = ParseDecimal(txtAfadPgv.Text);
        // Tl is clamped to at least 0.01, and any input at or below 0.01 becomes 6: an input of 0
        // or 0.005 gives 6, and an input of 4 stays 4.
        d.Tl = Math.Max(.01M, ParseDecimal(txtAfadTl.Text)); if (d.Tl <= .01M) d.Tl = 6M;
        // The class is trimmed and upper-cased before comparison, and an empty class goes to the
        // soil-factor calls as an empty string.
        string sinif = (_project.Soil.SelectedSiteClass ?? string.Empty).Trim().ToUpperInvariant();
        if (sinif == "ZF") { d.Fs = ParseDecimal(txtAfadFs.Text); d.F1 = ParseDecimal(txtAfadF1.Text); }
        else
        {
            d.Fs = AnalysisMath.LocalSoilFactorFs(sinif, d.Ss); d.F1 = AnalysisMath.LocalSoilFactorF1(sinif, d.S1);
            txtAfadFs.Text = FormatDecimal(d.Fs); txtAfadF1.Text = FormatDecimal(d.F1);
        }
        // For example, Sds=0.8 and Sd1=0.4 give Ta=0.2·0.4/0.8=0.1 and Tb=0.4/0.8=0.5; when Sds is
        // 0, both periods are set to 0.
        var f = AnalysisMath.CalculateDesignSpectrumParameters(d.Ss, d.S1, d.Fs, d.F1); d.Sds = f.Sds; d.Sd1 = f.Sd1;
        // TBDY 2018 corner periods: TA = 0.2·SD1/SDS, TB = SD1/SDS.
        d.Ta = f.Sds > 0m ? 0.2m * f.Sd1 / f.Sds : 0m; d.Tb = f.Sds > 0m ? f.Sd1 / f.Sds : 0m;
        txtAfadSds.Text = FormatDecimal(d.Sds); txtAfadSd1.Text = FormatDecimal(d.Sd1); txtAfadTa.Text = FormatDecimal(d.Ta); txtAfadTb.Text = FormatDecimal(d.Tb); txtAfadTl.Text = FormatDecimal(d.Tl);
        // The curve is rebuilt with the same 301-point sampling as SpektrumNoktalari, using d.Tl
        // directly because it was already given its fallback above.
        _spectrum.Clear();
        for (decimal T = 0; T <= 7.5M; T += .025M)
        {
            decimal A;
            if (d.Ta > 0 && T <= d.Ta) A = (.4M + .6M * T / d.Ta) * d.Sds;
            else if (T <= d.Tb) A = d.Sds;
            else if (T <= d.Tl) A = T <= 0 ? d.Sds : d.Sd1 / T;
            else A = T <= 0 ? d.Sds : d.Sd1 * d.Tl / (T * T);
            _spectrum.Add(((double)T, (double)A));
        }
        // The DTS, the summary and the plot are refreshed from the new values in every call,
        // whether or not the change is marked.
        ApplyAutoDts();
        RefreshAfadSummary();
        pnlSpectrum.Invalidate();
        // Only the Calculate button passes true, so loading a level never raises ProjectChanged or
        // rebuilds the tree.
        if (markChanged)
        {
            ProjectChanged?.Invoke(this, EventArgs.Empty);
            // Hesaptan sonra mevcut seçim korunarak rapor ağacı yeniden kurulur.
            PreserveSectionSelection();
            BuildReportTree();
        }
    }
}
