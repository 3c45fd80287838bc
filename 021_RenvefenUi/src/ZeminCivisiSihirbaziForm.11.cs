using Renvefen.Core.Uygulama;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Renvefen.Core;

namespace Renvefen.Ui;

public sealed partial class ZeminCivisiSihirbaziForm : Form
{
    /// <summary>
    /// cji is added before cjs and cjv because docking runs in reverse order. The bottom bar then
    /// spans the full width and the tabs fill what remains.
    /// </summary>
    private void InitializeComponent()
    {
        cji = new TabControl();
        cjj = new TabPage();
        cjk = new TabPage();
        cjl = new TabPage();
        cjm = new TabPage();
        cjn = new TabPage();
        cjo = new TabPage();
        cjp = new TabPage();
        cjq = new TabPage();
        cjr = new TabPage();
        cjs = new Panel();
        cjt = new Panel();
        cju = new Label();
        cjv = new Panel();
        cjw = new Label();
        cjx = new Button();
        cjy = new Button();
        cji.SuspendLayout();
        cjj.SuspendLayout();
        cjk.SuspendLayout();
        cjl.SuspendLayout();
        cjm.SuspendLayout();
        cjn.SuspendLayout();
        cjo.SuspendLayout();
        cjp.SuspendLayout();
        cjq.SuspendLayout();
        cjr.SuspendLayout();
        cjs.SuspendLayout();
        cjt.SuspendLayout();
        cjv.SuspendLayout();
        SuspendLayout();
        // cji
        cji.Controls.Add(cjj);
        cji.Controls.Add(cjk);
        cji.Controls.Add(cjl);
        cji.Controls.Add(cjm);
        cji.Controls.Add(cjn);
        cji.Controls.Add(cjo);
        cji.Controls.Add(cjp);
        cji.Controls.Add(cjq);
        cji.Controls.Add(cjr);
        cji.Dock = DockStyle.Fill;
        cji.Location = new Point(0, 0);
        cji.Size = new Size(984, 695);
        cji.Name = ama.apx.aKT();
        cji.TabIndex = 0;
        cji.SelectedIndexChanged += A;
        // cjj
        cjj.Location = new Point(4, 24);
        cjj.Size = new Size(976, 667);
        cjj.Text = ama.apx.aDf();
        cjj.Padding = new Padding(10);
        cjj.Name = ama.apx.aKt();
        cjj.TabIndex = 0;
        // cjk
        cjk.Location = new Point(4, 24);
        cjk.Size = new Size(976, 667);
        cjk.Text = ama.apx.aDg();
        cjk.Padding = new Padding(10);
        cjk.Name = ama.apx.aKU();
        cjk.TabIndex = 1;
        // cjl
        cjl.Location = new Point(4, 24);
        cjl.Size = new Size(976, 667);
        cjl.Text = ama.apx.aDh();
        cjl.Padding = new Padding(10);
        cjl.Name = ama.apx.aKu();
        cjl.TabIndex = 2;
        // cjm
        cjm.Location = new Point(4, 24);
        cjm.Size = new Size(976, 667);
        cjm.Text = ama.apx.aDi();
        cjm.Padding = new Padding(10);
        cjm.Name = ama.apx.aKV();
        cjm.TabIndex = 3;
        // cjn
        cjn.Location = new Point(4, 24);
        cjn.Size = new Size(976, 667);
        cjn.Text = ama.apx.aDj();
        cjn.Padding = new Padding(10);
        cjn.Name = ama.apx.aKv();
        cjn.TabIndex = 4;
        // cjo
        cjo.Location = new Point(4, 24);
        cjo.Size = new Size(976, 667);
        cjo.Text = ama.apx.aDk();
        cjo.Padding = new Padding(10);
        cjo.Name = ama.apx.aKW();
        cjo.TabIndex = 5;
        // cjp
        cjp.Location = new Point(4, 24);
        cjp.Size = new Size(976, 667);
        cjp.Text = ama.apx.aDl();
        cjp.Padding = new Padding(10);
        cjp.Name = ama.apx.aKw();
        cjp.TabIndex = 6;
        // cjq
        cjq.Location = new Point(4, 24);
        cjq.Size = new Size(976, 667);
        cjq.Text = ama.apx.aDm();
        cjq.Padding = new Padding(10);
        cjq.Name = ama.apx.aKX();
        cjq.TabIndex = 7;
        // cjr
        cjr.Location = new Point(4, 24);
        cjr.Size = new Size(976, 667);
        cjr.Text = ama.apx.aDn();
        cjr.Padding = new Padding(10);
        cjr.Name = ama.apx.aKx();
        cjr.TabIndex = 8;
        // cjs
        cjs.Controls.Add(cjt);
        cjs.Controls.Add(cju);
        cjs.Dock = DockStyle.Right;
        cjs.Location = new Point(984, 0);
        cjs.Size = new Size(300, 695);
        cjs.Padding = new Padding(4);
        cjs.Name = ama.apx.aKY();
        cjs.TabIndex = 1;
        // cjt
        cjt.Dock = DockStyle.Fill;
        cjt.Location = new Point(4, 40);
        cjt.Size = new Size(292, 651);
        cjt.BackColor = Color.White;
        cjt.BorderStyle = BorderStyle.FixedSingle;
        cjt.Name = ama.apx.aKy();
        cjt.TabIndex = 0;
        cjt.Paint += A;
        cjt.Resize += b;
        // cju
        cju.Dock = DockStyle.Top;
        cju.Location = new Point(4, 4);
        cju.Size = new Size(292, 36);
        cju.TextAlign = ContentAlignment.MiddleLeft;
        cju.Name = ama.apx.aKZ();
        cju.TabIndex = 1;
        // cjv
        cjv.Controls.Add(cjw);
        cjv.Controls.Add(cjx);
        cjv.Controls.Add(cjy);
        cjv.Dock = DockStyle.Bottom;
        cjv.Location = new Point(0, 695);
        cjv.Size = new Size(1284, 46);
        cjv.Padding = new Padding(10, 8, 10, 8);
        cjv.Name = ama.apx.aKz();
        cjv.TabIndex = 2;
        // cjw
        cjw.Dock = DockStyle.Fill;
        cjw.Location = new Point(120, 8);
        cjw.Size = new Size(1044, 30);
        cjw.TextAlign = ContentAlignment.MiddleCenter;
        cjw.Name = ama.apx.akA();
        cjw.TabIndex = 0;
        // cjx
        cjx.Text = ama.apx.aDo();
        cjx.Dock = DockStyle.Left;
        cjx.Location = new Point(10, 8);
        cjx.Size = new Size(110, 30);
        cjx.Name = ama.apx.aka();
        cjx.TabIndex = 1;
        cjx.Click += a;
        // cjy
        cjy.Text = ama.apx.aDp();
        cjy.Dock = DockStyle.Right;
        cjy.Location = new Point(1164, 8);
        cjy.Size = new Size(110, 30);
        cjy.Name = ama.apx.akB();
        cjy.TabIndex = 2;
        cjy.Click += B;
        // ZeminCivisiSihirbaziForm
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Inherit;
        StartPosition = FormStartPosition.CenterParent;
        Size = new Size(1300, 780);
        MinimumSize = new Size(900, 600);
        Font = new Font(ama.apx.K(), 9F);
        Text = ama.apx.aDe();
        Controls.Add(cji);
        Controls.Add(cjs);
        Controls.Add(cjv);
        Name = ama.apx.akb();
        cjj.ResumeLayout(false);
        cjj.PerformLayout();
        cjk.ResumeLayout(false);
        cjk.PerformLayout();
        cjl.ResumeLayout(false);
        cjl.PerformLayout();
        cjm.ResumeLayout(false);
        cjm.PerformLayout();
        cjn.ResumeLayout(false);
        cjn.PerformLayout();
        cjo.ResumeLayout(false);
        cjo.PerformLayout();
        cjp.ResumeLayout(false);
        cjp.PerformLayout();
        cjq.ResumeLayout(false);
        cjq.PerformLayout();
        cjr.ResumeLayout(false);
        cjr.PerformLayout();
        cjt.ResumeLayout(false);
        cjt.PerformLayout();
        cji.ResumeLayout(false);
        cjs.ResumeLayout(false);
        cjs.PerformLayout();
        cjv.ResumeLayout(false);
        cjv.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    private void ZamanlayiciTik(object sender, EventArgs e)
    {
        a();
    }

    private void GecikmeZamanlayicisiTik(object sender, EventArgs e)
    {
        chu.Stop();
        P();
    }

    private void TumunuYenile(object sender, EventArgs e)
    {
        C();
        F();
        c();
        P();
    }

    private void FormKapaniyor(object sender, FormClosingEventArgs e)
    {
        // Saving failures are swallowed, and the form still closes.
        try
        {
            q();
            KayitJson = ZeminCivisiTasarim.KayitYaz(ceh);
        }
        catch
        {
        }
    }

    private void FormKapandi(object sender, FormClosedEventArgs e)
    {
        try
        {
            // The token source may already be disposed. The exception is ignored so that cib is
            // still stopped.
            cic?.Cancel();
        }
        catch (ObjectDisposedException)
        {
        }
        cib.Stop();
        cib.Dispose();
    }

    private void YenilemeIstendi(object sender, EventArgs e)
    {
        c();
    }

    private void CetDegisti(object sender, EventArgs e)
    {
        ceu.Enabled = cet.Checked;
    }

    private void CewDegisti(object sender, EventArgs e)
    {
        cex.Enabled = cew.Checked;
    }

    private void AyarlariIste()
    {
        AyarlarIstegi?.Invoke();
        C();
        F();
        O();
    }

    private void CfhDegisti(object sender, EventArgs e)
    {
        // A ticked but disabled cfh must not enable cfi, so both states are checked.
        cfi.Enabled = cfh.Checked && cfh.Enabled;
    }

    private void CfjTusaBasildi(object sender, KeyEventArgs e)
    {
        // While a cell is being edited, Delete edits its text rather than removing rows.
        if (e.KeyCode != Keys.Delete || cfj.IsCurrentCellInEditMode)
        {
            return;
        }
        e.Handled = true;
        E();
    }

    private void SilmeIstendi(object sender, EventArgs e)
    {
        E();
    }

    private void CfjHucreFareBasildi(object sender, DataGridViewCellMouseEventArgs e)
    {
        if (e.Button != MouseButtons.Right || e.RowIndex < 0 || e.ColumnIndex < 0)
        {
            return;
        }
        var hucre = cfj.Rows[e.RowIndex].Cells[e.ColumnIndex];
        // Right-clicking inside an existing selection keeps it. Otherwise only the clicked cell
        // becomes selected, so menu actions apply to it.
        if (!hucre.Selected)
        {
            cfj.ClearSelection();
            hucre.Selected = true;
            cfj.CurrentCell = hucre;
        }
    }

    private void CfkDegisti(object sender, EventArgs e)
    {
        cfl.Enabled = cfk.Checked;
    }

    private void CfzSatirlariniTemizle()
    {
        cfz.Rows.Clear();
    }

    private void CglDegisti(object sender, EventArgs e)
    {
        cgm.Enabled = cgl.Checked;
    }

    private void ChkDegisti(object sender, EventArgs e)
    {
        chl.Enabled = chk.Checked;
    }

    private void DuzenDegisti(object sender, EventArgs e)
    {
        K();
    }

    private void GirdiDegisti1(object sender, EventArgs e)
    {
        O();
    }

    private void GirdiDegisti2(object sender, EventArgs e)
    {
        O();
    }

    private void GirdiDegisti3(object sender, EventArgs e)
    {
        O();
    }

    private void GirdiDegisti4(object sender, EventArgs e)
    {
        O();
    }

    private void GirdiDegisti(object sender, DataGridViewCellEventArgs e)
    {
        O();
    }

    private void GirdiDegisti(object sender, DataGridViewRowsRemovedEventArgs e)
    {
        O();
    }

    private bool YaklasimdaYok(string metin)
    {
        return cja.Yaklasim is null || metin != cja.Yaklasim.Gerekce && !cja.Yaklasim.Uyarilar.Contains(metin);
    }

    internal static decimal SinirlanmisDeger(double deger, NumericUpDown kutu)
    {
        // Non-finite values become 0 before the decimal cast, which would throw on NaN or
        // infinity. The result is then clamped to the box's range, e.g. 150 with a box of 0–100
        // gives 100.
        return Math.Clamp((decimal)(double.IsFinite(deger) ? deger : 0d), kutu.Minimum, kutu.Maximum);
    }

    internal static TextBox SaltOkunurMetinKutusu(string metin)
    {
        var kutu = new TextBox { Dock = DockStyle.Fill };
        kutu.Multiline = true;
        kutu.ReadOnly = true;
        kutu.ScrollBars = ScrollBars.Both;
        kutu.WordWrap = false;
        kutu.Font = new Font(ama.apx.CS(), 9F);
        // The first replace folds one separator into the second, so the second turns both into
        // Environment.NewLine.
        kutu.Text = metin.Replace(ama.apx.akC(), ama.apx.jV()).Replace(ama.apx.jV(), Environment.NewLine);
        return kutu;
    }

    private sealed class DusukOncelikKapsami : IDisposable
    {
        private readonly ProcessPriorityClass? oncekiOncelik;

        public DusukOncelikKapsami()
        {
            try
            {
                using var surec = Process.GetCurrentProcess();
                // Priority is lowered only from Normal, and Dispose restores only that change.
                if (surec.PriorityClass == ProcessPriorityClass.Normal)
                {
                    surec.PriorityClass = ProcessPriorityClass.BelowNormal;
                    oncekiOncelik = ProcessPriorityClass.Normal;
                }
            }
            catch
            {
                oncekiOncelik = null;
            }
        }

        public void Dispose()
        {
            if (oncekiOncelik is not { } oncelik)
            {
                return;
            }
            try
            {
                using var surec = Process.GetCurrentProcess();
                surec.PriorityClass = oncelik;
            }
            catch
            {
            }
        }
    }
}
