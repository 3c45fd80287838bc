/*
 * Lets the user choose which report sections, tables and figures a retaining-wall report includes,
 * either once for all walls or separately for each wall. The form shows a checkbox tree built from
 * RetainingRaporSecimDugumu nodes. It writes the choices straight into the exclusion sets of the
 * RetainingRaporSecimGirdisi it was given, so the caller reads the result through Girdi after the
 * dialog closes. The _yukleniyor flag is raised around every programmatic check change, so the
 * event handlers react only to the user. _aktif picks which tree and set are live: a wall in
 * per-wall mode, or the common ones.
 */
namespace BrireVio.RetainingStructures;

public sealed class RetainingRaporSecimForm : System.Windows.Forms.Form
{
    private readonly RetainingRaporSecimGirdisi _girdi;
    private RetainingRaporSecimDuvari? _aktif;
    private bool _yukleniyor;

    public RetainingRaporSecimForm() : this(new RetainingRaporSecimGirdisi())
    { }

    public RetainingRaporSecimForm(RetainingRaporSecimGirdisi girdi)
    {
        _girdi = girdi;
        InitializeComponent();
        Text = QuadeLin.Ortak.OrtakDil.Metin(_girdi.Toplu ? "Toplu Dayanma Raporu" : "Dayanma Raporu") + " — "
            + QuadeLin.Ortak.OrtakDil.Metin("Rapor içeriği");
        lblAciklama.Text = QuadeLin.Ortak.OrtakDil.Metin(lblAciklama.Text);
        chkDuvarBazinda.Text = QuadeLin.Ortak.OrtakDil.Metin(chkDuvarBazinda.Text);
        lblDuvarlar.Text = QuadeLin.Ortak.OrtakDil.Metin(lblDuvarlar.Text);
        btnTumu.Text = QuadeLin.Ortak.OrtakDil.Metin(btnTumu.Text);
        btnZorunlu.Text = QuadeLin.Ortak.OrtakDil.Metin(btnZorunlu.Text);
        btnTamam.Text = QuadeLin.Ortak.OrtakDil.Metin(btnTamam.Text);
        btnIptal.Text = QuadeLin.Ortak.OrtakDil.Metin(btnIptal.Text);

        // Setting chkDuvarBazinda.Checked raises CheckedChanged; without the flag, that handler
        // would copy the common selection into the walls while the form is still loading.
        _yukleniyor = true;
        try
        {
            foreach (var d in _girdi.Duvarlar)
                lstDuvarlar.Items.Add(d.Ad);
            chkDuvarBazinda.Enabled = _girdi.Duvarlar.Count > 0;
            // Per-wall mode is shown as on only when the input asks for it and there is at least
            // one wall.
            chkDuvarBazinda.Checked = _girdi.DuvarBazinda && _girdi.Duvarlar.Count > 0;
        }
        finally
        {
            _yukleniyor = false;
        }
        Goster();
    }

    /// <summary>
    /// This is the same object passed to the constructor. Its Haric sets and DuvarBazinda are
    /// changed in place while the user works.
    /// </summary>
    public RetainingRaporSecimGirdisi Girdi { get { return _girdi; } }

    private void Goster()
    {
        splitAna.Panel1Collapsed = !_girdi.DuvarBazinda;
        if (!_girdi.DuvarBazinda)
        {
            _aktif = null;
            AgaciKur(_girdi.OrtakAgac, _girdi.Haric, gruplariAc: true);
            return;
        }

        // With no wall selected, the first wall is selected. The resulting SelectedIndexChanged
        // event calls Goster again, and that second call builds the tree.
        if (lstDuvarlar.SelectedIndex < 0 && lstDuvarlar.Items.Count > 0)
        {
            // Seçimi vermek SelectedIndexChanged üzerinden Goster'i yeniden çağırır; burada durmak yeterli.
            lstDuvarlar.SelectedIndex = 0;
            return;
        }
        _aktif = lstDuvarlar.SelectedIndex >= 0 && lstDuvarlar.SelectedIndex < _girdi.Duvarlar.Count
            ? _girdi.Duvarlar[lstDuvarlar.SelectedIndex] : null;
        if (_aktif == null)
        {
            treeBolumler.Nodes.Clear();
            return;
        }
        AgaciKur(_aktif.Agac, _aktif.Haric, gruplariAc: false);
    }

    /// <summary>
    /// Keys of walls whose selection the user changed in this form. chkDuvarBazinda_CheckedChanged
    /// does not overwrite these walls.
    /// </summary>
    private readonly System.Collections.Generic.HashSet<string> _dokunulan = new(System.StringComparer.Ordinal);

    private System.Collections.Generic.HashSet<string> EtkinKume() => _aktif?.Haric ?? _girdi.Haric;

    private System.Collections.Generic.List<RetainingRaporSecimDugumu> EtkinAgac() => _aktif?.Agac ?? _girdi.OrtakAgac;

    private void AgaciKur(System.Collections.Generic.List<RetainingRaporSecimDugumu> agac, System.Collections.Generic.HashSet<string> haric, bool gruplariAc)
    {
        // Setting TreeNode.Checked raises BeforeCheck and AfterCheck. The flag makes those
        // handlers ignore the changes made while the tree is rebuilt.
        _yukleniyor = true;
        treeBolumler.BeginUpdate();
        try
        {
            treeBolumler.Nodes.Clear();
            foreach (var d in agac)
                treeBolumler.Nodes.Add(Dugum(d, haric));
            // İstenirse üst düzeydeki gruplar açık gelir; alt gruplar kapalı kalır.
            foreach (System.Windows.Forms.TreeNode k in treeBolumler.Nodes)
                if (gruplariAc && k.Tag is RetainingRaporSecimDugumu r && r.Grup) k.Expand();
        }
        finally
        {
            treeBolumler.EndUpdate();
            _yukleniyor = false;
        }
    }

    /// <summary>
    /// Child nodes are built first so a group's mark can be taken from them. A leaf is checked if
    /// it is mandatory or its Id is not in haric. For example, a group with an excluded leaf and a
    /// mandatory leaf comes out checked, because the mandatory leaf is checked.
    /// </summary>
    private static System.Windows.Forms.TreeNode Dugum(RetainingRaporSecimDugumu d, System.Collections.Generic.HashSet<string> haric)
    {
        var n = new System.Windows.Forms.TreeNode(d.Metin) { Tag = d, ToolTipText = d.Ipucu };
        if (d.Zorunlu) n.ForeColor = System.Drawing.SystemColors.GrayText;
        foreach (var a in d.Alt) n.Nodes.Add(Dugum(a, haric));
        n.Checked = d.Grup ? System.Linq.Enumerable.Any(System.Linq.Enumerable.Cast<System.Windows.Forms.TreeNode>(n.Nodes), c => c.Checked)
                           : d.Zorunlu || !haric.Contains(d.Id);
        return n;
    }

    private void treeBolumler_BeforeCheck(object? sender, System.Windows.Forms.TreeViewCancelEventArgs e)
    {
        // During loading, mandatory nodes must still be settable to checked, so the cancel applies
        // only to user clicks.
        if (_yukleniyor) return;
        if (e.Node?.Tag is RetainingRaporSecimDugumu d && d.Zorunlu) e.Cancel = true;
    }

    private void treeBolumler_AfterCheck(object? sender, System.Windows.Forms.TreeViewEventArgs e)
    {
        // The flag is raised for the whole handler so the nested check changes below do not run
        // this handler again.
        if (_yukleniyor || e.Node == null) return;
        _yukleniyor = true;
        try
        {
            AltlaraUygula(e.Node, e.Node.Checked);
            if (e.Node.Checked)
                for (var ust = e.Node.Parent; ust != null; ust = ust.Parent) ust.Checked = true;
            foreach (System.Windows.Forms.TreeNode k in treeBolumler.Nodes)
                GrupIsareti(k);
            KumeyiTopla();
        }
        finally
        {
            _yukleniyor = false;
        }
    }

    private static void AltlaraUygula(System.Windows.Forms.TreeNode n, bool isaret)
    {
        foreach (System.Windows.Forms.TreeNode c in n.Nodes)
        {
            // Mandatory descendants stay checked even when their parent is unchecked.
            if (c.Tag is RetainingRaporSecimDugumu d && d.Zorunlu) { c.Checked = true; }
            else c.Checked = isaret;
            AltlaraUygula(c, isaret);
        }
    }

    // Grup, altındaki düğümlerden en az biri işaretliyse işaretlenir.
    private static bool GrupIsareti(System.Windows.Forms.TreeNode n)
    {
        var buAltta = false;
        foreach (System.Windows.Forms.TreeNode c in n.Nodes) buAltta |= GrupIsareti(c);
        if (n.Tag is RetainingRaporSecimDugumu d && d.Grup) n.Checked = buAltta;
        return n.Checked || buAltta;
    }

    private void KumeyiTopla()
    {
        // The set is rebuilt in place rather than replaced, so the change shows through the wall
        // or input object that owns the set.
        var kume = EtkinKume();
        void Gez(System.Windows.Forms.TreeNodeCollection dugumler)
        {
            foreach (System.Windows.Forms.TreeNode n in dugumler)
            {
                // Only unchecked, non-mandatory leaves with a non-empty Id count as excluded.
                // Groups are never stored.
                if (n.Tag is RetainingRaporSecimDugumu d && !d.Grup && !d.Zorunlu && !n.Checked && d.Id.Length > 0)
                    kume.Add(d.Id);
                Gez(n.Nodes);
            }
        }
        kume.Clear();
        Gez(treeBolumler.Nodes);
        if (_aktif != null) _dokunulan.Add(_aktif.Anahtar);
    }

    private void chkDuvarBazinda_CheckedChanged(object? sender, System.EventArgs e)
    {
        if (_yukleniyor) return;
        _girdi.DuvarBazinda = chkDuvarBazinda.Checked;
        // Elle değiştirilmemiş ve kendi seçimi olmayan duvarlar, ortak seçimden o duvarda bulunan kimlikleri alır.
        if (_girdi.DuvarBazinda)
            foreach (var d in _girdi.Duvarlar)
                if (!_dokunulan.Contains(d.Anahtar) && !d.KendiSecimiVar)
                {
                    // These are the Ids of every node in the wall's tree. For example, if the
                    // common set holds {"newmark","oturma"} and the wall has no "newmark" node,
                    // the wall's set becomes {"oturma"}.
                    var yaprak = new System.Collections.Generic.HashSet<string>(
                        System.Linq.Enumerable.Select(System.Linq.Enumerable.SelectMany(d.Agac, x => x.Hepsi()), x => x.Id), System.StringComparer.Ordinal);
                    d.Haric.Clear();
                    foreach (var h in _girdi.Haric)
                        if (yaprak.Contains(h)) d.Haric.Add(h);
                }
        // Turning per-wall mode off keeps each wall's set as it is and shows the common tree
        // again.
        Goster();
    }

    private void lstDuvarlar_SelectedIndexChanged(object? sender, System.EventArgs e)
    {
        if (_yukleniyor) return;
        // In common mode the wall list is hidden and has no effect.
        if (_girdi.DuvarBazinda) Goster();
    }

    private void btnTumu_Click(object? sender, System.EventArgs e)
    {
        // An empty exclusion set makes every node show as checked when the tree is rebuilt.
        EtkinKume().Clear();
        if (_aktif != null) _dokunulan.Add(_aktif.Anahtar);
        AgaciKur(EtkinAgac(), EtkinKume(), gruplariAc: _aktif == null);
    }

    private void btnZorunlu_Click(object? sender, System.EventArgs e)
    {
        var kume = EtkinKume();
        kume.Clear();
        // Every non-group, non-mandatory Id is excluded, so only mandatory nodes and the groups
        // above them stay checked.
        foreach (var d in System.Linq.Enumerable.SelectMany(EtkinAgac(), x => x.Hepsi()))
            if (!d.Grup && !d.Zorunlu && d.Id.Length > 0) kume.Add(d.Id);
        if (_aktif != null) _dokunulan.Add(_aktif.Anahtar);
        AgaciKur(EtkinAgac(), kume, gruplariAc: _aktif == null);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
            components.Dispose();
        base.Dispose(disposing);
    }

    #region Designer created code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            lblAciklama = new System.Windows.Forms.Label();
            chkDuvarBazinda = new System.Windows.Forms.CheckBox();
            splitAna = new System.Windows.Forms.SplitContainer();
            lstDuvarlar = new System.Windows.Forms.ListBox();
            lblDuvarlar = new System.Windows.Forms.Label();
            treeBolumler = new System.Windows.Forms.TreeView();
            pnlAlt = new System.Windows.Forms.Panel();
            btnTumu = new System.Windows.Forms.Button();
            btnZorunlu = new System.Windows.Forms.Button();
            btnTamam = new System.Windows.Forms.Button();
            btnIptal = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)splitAna).BeginInit();
            splitAna.Panel1.SuspendLayout();
            splitAna.Panel2.SuspendLayout();
            splitAna.SuspendLayout();
            pnlAlt.SuspendLayout();
            SuspendLayout();
            // 
            // lblAciklama
            // 
            lblAciklama.Dock = System.Windows.Forms.DockStyle.Top;
            lblAciklama.Location = new System.Drawing.Point(0, 0);
            lblAciklama.Name = "lblAciklama";
            lblAciklama.Padding = new System.Windows.Forms.Padding(10, 8, 10, 0);
            lblAciklama.Size = new System.Drawing.Size(684, 62);
            lblAciklama.TabIndex = 0;
            lblAciklama.Text = "Raporda yer alacak bölümleri, tabloları ve şekilleri seçin. Seçim bütün duvarlara uygulanır; bir duvarın tipinde olmayan bölüm o duvarda kendiliğinden atlanır. Gri bölümler zorunludur. DXF çizimi bu seçimden etkilenmez.";
            // 
            // chkDuvarBazinda
            // 
            chkDuvarBazinda.Dock = System.Windows.Forms.DockStyle.Top;
            chkDuvarBazinda.Location = new System.Drawing.Point(0, 62);
            chkDuvarBazinda.Name = "chkDuvarBazinda";
            chkDuvarBazinda.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            chkDuvarBazinda.Size = new System.Drawing.Size(684, 28);
            chkDuvarBazinda.TabIndex = 1;
            chkDuvarBazinda.Text = "Duvar bazında farklı seç";
            chkDuvarBazinda.UseVisualStyleBackColor = true;
            chkDuvarBazinda.CheckedChanged += chkDuvarBazinda_CheckedChanged;
            // 
            // splitAna
            // 
            splitAna.Dock = System.Windows.Forms.DockStyle.Fill;
            splitAna.Location = new System.Drawing.Point(0, 90);
            splitAna.Name = "splitAna";
            // 
            // splitAna.Panel1
            // 
            splitAna.Panel1.Controls.Add(lstDuvarlar);
            splitAna.Panel1.Controls.Add(lblDuvarlar);
            splitAna.Panel1.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            splitAna.Panel1Collapsed = true;
            // 
            // splitAna.Panel2
            // 
            splitAna.Panel2.Controls.Add(treeBolumler);
            splitAna.Panel2.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            splitAna.Size = new System.Drawing.Size(684, 450);
            splitAna.SplitterDistance = 230;
            splitAna.TabIndex = 2;
            // 
            // lstDuvarlar
            // 
            lstDuvarlar.Dock = System.Windows.Forms.DockStyle.Fill;
            lstDuvarlar.IntegralHeight = false;
            lstDuvarlar.ItemHeight = 15;
            lstDuvarlar.Location = new System.Drawing.Point(10, 22);
            lstDuvarlar.Name = "lstDuvarlar";
            lstDuvarlar.Size = new System.Drawing.Size(220, 428);
            lstDuvarlar.TabIndex = 1;
            lstDuvarlar.SelectedIndexChanged += lstDuvarlar_SelectedIndexChanged;
            // 
            // lblDuvarlar
            // 
            lblDuvarlar.Dock = System.Windows.Forms.DockStyle.Top;
            lblDuvarlar.Location = new System.Drawing.Point(10, 0);
            lblDuvarlar.Name = "lblDuvarlar";
            lblDuvarlar.Size = new System.Drawing.Size(220, 22);
            lblDuvarlar.TabIndex = 0;
            lblDuvarlar.Text = "Duvarlar";
            // 
            // treeBolumler
            // 
            treeBolumler.CheckBoxes = true;
            treeBolumler.Dock = System.Windows.Forms.DockStyle.Fill;
            treeBolumler.HideSelection = false;
            treeBolumler.Location = new System.Drawing.Point(10, 0);
            treeBolumler.Name = "treeBolumler";
            treeBolumler.ShowNodeToolTips = true;
            treeBolumler.Size = new System.Drawing.Size(664, 450);
            treeBolumler.TabIndex = 0;
            treeBolumler.BeforeCheck += treeBolumler_BeforeCheck;
            treeBolumler.AfterCheck += treeBolumler_AfterCheck;
            // 
            // pnlAlt
            // 
            pnlAlt.Controls.Add(btnTumu);
            pnlAlt.Controls.Add(btnZorunlu);
            pnlAlt.Controls.Add(btnTamam);
            pnlAlt.Controls.Add(btnIptal);
            pnlAlt.Dock = System.Windows.Forms.DockStyle.Bottom;
            pnlAlt.Location = new System.Drawing.Point(0, 540);
            pnlAlt.Name = "pnlAlt";
            pnlAlt.Size = new System.Drawing.Size(684, 48);
            pnlAlt.TabIndex = 3;
            // 
            // btnTumu
            // 
            btnTumu.Location = new System.Drawing.Point(10, 10);
            btnTumu.Name = "btnTumu";
            btnTumu.Size = new System.Drawing.Size(120, 28);
            btnTumu.TabIndex = 0;
            btnTumu.Text = "Tümünü seç";
            btnTumu.UseVisualStyleBackColor = true;
            btnTumu.Click += btnTumu_Click;
            // 
            // btnZorunlu
            // 
            btnZorunlu.Location = new System.Drawing.Point(136, 10);
            btnZorunlu.Name = "btnZorunlu";
            btnZorunlu.Size = new System.Drawing.Size(140, 28);
            btnZorunlu.TabIndex = 1;
            btnZorunlu.Text = "Yalnız zorunlular";
            btnZorunlu.UseVisualStyleBackColor = true;
            btnZorunlu.Click += btnZorunlu_Click;
            // 
            // btnTamam
            // 
            btnTamam.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnTamam.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnTamam.Location = new System.Drawing.Point(446, 10);
            btnTamam.Name = "btnTamam";
            btnTamam.Size = new System.Drawing.Size(130, 28);
            btnTamam.TabIndex = 2;
            btnTamam.Text = "Raporu oluştur";
            btnTamam.UseVisualStyleBackColor = true;
            // 
            // btnIptal
            // 
            btnIptal.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnIptal.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnIptal.Location = new System.Drawing.Point(582, 10);
            btnIptal.Name = "btnIptal";
            btnIptal.Size = new System.Drawing.Size(92, 28);
            btnIptal.TabIndex = 3;
            btnIptal.Text = "İptal";
            btnIptal.UseVisualStyleBackColor = true;
            // 
            // RetainingRaporSecimForm
            // 
            AcceptButton = btnTamam;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnIptal;
            ClientSize = new System.Drawing.Size(684, 588);
            Controls.Add(splitAna);
            Controls.Add(pnlAlt);
            Controls.Add(chkDuvarBazinda);
            Controls.Add(lblAciklama);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(560, 420);
            Name = "RetainingRaporSecimForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Dayanma Raporu — Rapor İçeriği";
            splitAna.Panel1.ResumeLayout(false);
            splitAna.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitAna).EndInit();
            splitAna.ResumeLayout(false);
            pnlAlt.ResumeLayout(false);
            ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// The designer fields are assigned in InitializeComponent, which the constructor calls before
    /// it uses any control.
    /// </summary>
    private System.ComponentModel.IContainer components = null!;
    private System.Windows.Forms.Label lblAciklama = null!;
    private System.Windows.Forms.CheckBox chkDuvarBazinda = null!;
    private System.Windows.Forms.SplitContainer splitAna = null!;
    private System.Windows.Forms.ListBox lstDuvarlar = null!;
    private System.Windows.Forms.Label lblDuvarlar = null!;
    private System.Windows.Forms.TreeView treeBolumler = null!;
    private System.Windows.Forms.Panel pnlAlt = null!;
    private System.Windows.Forms.Button btnTumu = null!;
    private System.Windows.Forms.Button btnZorunlu = null!;
    private System.Windows.Forms.Button btnTamam = null!;
    private System.Windows.Forms.Button btnIptal = null!;
}
