/*
 * Builds the wizard's layout: nine tab pages fill the left, a right-hand panel holds a title label
 * above a white drawing panel, and a bottom bar holds back and next buttons around a step label.
 * It also holds the handlers that link controls to the rest of the form. The input-change handlers
 * call OnizlemeyiErtele, and the delay timer's tick calls OnizlemeyiGuncelle. On close, the
 * collected inputs are saved to KayitJson before FormKapandi cancels pending work and stops and
 * disposes cib.
 */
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
    /// sekmeler is added before ustPanel and altPanel because docking runs in reverse order. The bottom bar then
    /// spans the full width and the tabs fill what remains.
    /// </summary>
    private void InitializeComponent()
    {
        sekmeler = new TabControl();
        profilSekmesi = new TabPage();
        konsolidasyonSekmesi = new TabPage();
        dolguSekmesi = new TabPage();
        gradyanSekmesi = new TabPage();
        guclendirmeSekmesi = new TabPage();
        sivilasmaSekmesi = new TabPage();
        kosumSekmesi = new TabPage();
        deneySekmesi = new TabPage();
        oturmaSekmesi = new TabPage();
        ustPanel = new Panel();
        cizimPaneli = new Panel();
        baslikEtiketi = new Label();
        altPanel = new Panel();
        adimEtiketi = new Label();
        geriDugmesi = new Button();
        ileriDugmesi = new Button();
        sekmeler.SuspendLayout();
        profilSekmesi.SuspendLayout();
        konsolidasyonSekmesi.SuspendLayout();
        dolguSekmesi.SuspendLayout();
        gradyanSekmesi.SuspendLayout();
        guclendirmeSekmesi.SuspendLayout();
        sivilasmaSekmesi.SuspendLayout();
        kosumSekmesi.SuspendLayout();
        deneySekmesi.SuspendLayout();
        oturmaSekmesi.SuspendLayout();
        ustPanel.SuspendLayout();
        cizimPaneli.SuspendLayout();
        altPanel.SuspendLayout();
        SuspendLayout();
        // sekmeler
        sekmeler.Controls.Add(profilSekmesi);
        sekmeler.Controls.Add(konsolidasyonSekmesi);
        sekmeler.Controls.Add(dolguSekmesi);
        sekmeler.Controls.Add(gradyanSekmesi);
        sekmeler.Controls.Add(guclendirmeSekmesi);
        sekmeler.Controls.Add(sivilasmaSekmesi);
        sekmeler.Controls.Add(kosumSekmesi);
        sekmeler.Controls.Add(deneySekmesi);
        sekmeler.Controls.Add(oturmaSekmesi);
        sekmeler.Dock = DockStyle.Fill;
        sekmeler.Location = new Point(0, 0);
        sekmeler.Size = new Size(984, 695);
        sekmeler.Name = ama.apx.aKT();
        sekmeler.TabIndex = 0;
        sekmeler.SelectedIndexChanged += (_, _) => SekmeDegisti();
        // profilSekmesi
        profilSekmesi.Location = new Point(4, 24);
        profilSekmesi.Size = new Size(976, 667);
        profilSekmesi.Text = ama.apx.aDf();
        profilSekmesi.Padding = new Padding(10);
        profilSekmesi.Name = ama.apx.aKt();
        profilSekmesi.TabIndex = 0;
        // konsolidasyonSekmesi
        konsolidasyonSekmesi.Location = new Point(4, 24);
        konsolidasyonSekmesi.Size = new Size(976, 667);
        konsolidasyonSekmesi.Text = ama.apx.aDg();
        konsolidasyonSekmesi.Padding = new Padding(10);
        konsolidasyonSekmesi.Name = ama.apx.aKU();
        konsolidasyonSekmesi.TabIndex = 1;
        // dolguSekmesi
        dolguSekmesi.Location = new Point(4, 24);
        dolguSekmesi.Size = new Size(976, 667);
        dolguSekmesi.Text = ama.apx.aDh();
        dolguSekmesi.Padding = new Padding(10);
        dolguSekmesi.Name = ama.apx.aKu();
        dolguSekmesi.TabIndex = 2;
        // gradyanSekmesi
        gradyanSekmesi.Location = new Point(4, 24);
        gradyanSekmesi.Size = new Size(976, 667);
        gradyanSekmesi.Text = ama.apx.aDi();
        gradyanSekmesi.Padding = new Padding(10);
        gradyanSekmesi.Name = ama.apx.aKV();
        gradyanSekmesi.TabIndex = 3;
        // guclendirmeSekmesi
        guclendirmeSekmesi.Location = new Point(4, 24);
        guclendirmeSekmesi.Size = new Size(976, 667);
        guclendirmeSekmesi.Text = ama.apx.aDj();
        guclendirmeSekmesi.Padding = new Padding(10);
        guclendirmeSekmesi.Name = ama.apx.aKv();
        guclendirmeSekmesi.TabIndex = 4;
        // sivilasmaSekmesi
        sivilasmaSekmesi.Location = new Point(4, 24);
        sivilasmaSekmesi.Size = new Size(976, 667);
        sivilasmaSekmesi.Text = ama.apx.aDk();
        sivilasmaSekmesi.Padding = new Padding(10);
        sivilasmaSekmesi.Name = ama.apx.aKW();
        sivilasmaSekmesi.TabIndex = 5;
        // kosumSekmesi
        kosumSekmesi.Location = new Point(4, 24);
        kosumSekmesi.Size = new Size(976, 667);
        kosumSekmesi.Text = ama.apx.aDl();
        kosumSekmesi.Padding = new Padding(10);
        kosumSekmesi.Name = ama.apx.aKw();
        kosumSekmesi.TabIndex = 6;
        // deneySekmesi
        deneySekmesi.Location = new Point(4, 24);
        deneySekmesi.Size = new Size(976, 667);
        deneySekmesi.Text = ama.apx.aDm();
        deneySekmesi.Padding = new Padding(10);
        deneySekmesi.Name = ama.apx.aKX();
        deneySekmesi.TabIndex = 7;
        // oturmaSekmesi
        oturmaSekmesi.Location = new Point(4, 24);
        oturmaSekmesi.Size = new Size(976, 667);
        oturmaSekmesi.Text = ama.apx.aDn();
        oturmaSekmesi.Padding = new Padding(10);
        oturmaSekmesi.Name = ama.apx.aKx();
        oturmaSekmesi.TabIndex = 8;
        // ustPanel
        ustPanel.Controls.Add(cizimPaneli);
        ustPanel.Controls.Add(baslikEtiketi);
        ustPanel.Dock = DockStyle.Right;
        ustPanel.Location = new Point(984, 0);
        ustPanel.Size = new Size(300, 695);
        ustPanel.Padding = new Padding(4);
        ustPanel.Name = ama.apx.aKY();
        ustPanel.TabIndex = 1;
        // cizimPaneli
        cizimPaneli.Dock = DockStyle.Fill;
        cizimPaneli.Location = new Point(4, 40);
        cizimPaneli.Size = new Size(292, 651);
        cizimPaneli.BackColor = Color.White;
        cizimPaneli.BorderStyle = BorderStyle.FixedSingle;
        cizimPaneli.Name = ama.apx.aKy();
        cizimPaneli.TabIndex = 0;
        cizimPaneli.Paint += CizimPaneliBoyaniyor;
        cizimPaneli.Resize += CizimiYenile;
        // baslikEtiketi
        baslikEtiketi.Dock = DockStyle.Top;
        baslikEtiketi.Location = new Point(4, 4);
        baslikEtiketi.Size = new Size(292, 36);
        baslikEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        baslikEtiketi.Name = ama.apx.aKZ();
        baslikEtiketi.TabIndex = 1;
        // altPanel
        altPanel.Controls.Add(adimEtiketi);
        altPanel.Controls.Add(geriDugmesi);
        altPanel.Controls.Add(ileriDugmesi);
        altPanel.Dock = DockStyle.Bottom;
        altPanel.Location = new Point(0, 695);
        altPanel.Size = new Size(1284, 46);
        altPanel.Padding = new Padding(10, 8, 10, 8);
        altPanel.Name = ama.apx.aKz();
        altPanel.TabIndex = 2;
        // adimEtiketi
        adimEtiketi.Dock = DockStyle.Fill;
        adimEtiketi.Location = new Point(120, 8);
        adimEtiketi.Size = new Size(1044, 30);
        adimEtiketi.TextAlign = ContentAlignment.MiddleCenter;
        adimEtiketi.Name = ama.apx.akA();
        adimEtiketi.TabIndex = 0;
        // geriDugmesi
        geriDugmesi.Text = ama.apx.aDo();
        geriDugmesi.Dock = DockStyle.Left;
        geriDugmesi.Location = new Point(10, 8);
        geriDugmesi.Size = new Size(110, 30);
        geriDugmesi.Name = ama.apx.aka();
        geriDugmesi.TabIndex = 1;
        geriDugmesi.Click += GeriTiklandi;
        // ileriDugmesi
        ileriDugmesi.Text = ama.apx.aDp();
        ileriDugmesi.Dock = DockStyle.Right;
        ileriDugmesi.Location = new Point(1164, 8);
        ileriDugmesi.Size = new Size(110, 30);
        ileriDugmesi.Name = ama.apx.akB();
        ileriDugmesi.TabIndex = 2;
        ileriDugmesi.Click += IleriTiklandi;
        // ZeminCivisiSihirbaziForm
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Inherit;
        StartPosition = FormStartPosition.CenterParent;
        Size = new Size(1300, 780);
        MinimumSize = new Size(900, 600);
        Font = new Font(ama.apx.K(), 9F);
        Text = ama.apx.aDe();
        Controls.Add(sekmeler);
        Controls.Add(ustPanel);
        Controls.Add(altPanel);
        Name = ama.apx.akb();
        profilSekmesi.ResumeLayout(false);
        profilSekmesi.PerformLayout();
        konsolidasyonSekmesi.ResumeLayout(false);
        konsolidasyonSekmesi.PerformLayout();
        dolguSekmesi.ResumeLayout(false);
        dolguSekmesi.PerformLayout();
        gradyanSekmesi.ResumeLayout(false);
        gradyanSekmesi.PerformLayout();
        guclendirmeSekmesi.ResumeLayout(false);
        guclendirmeSekmesi.PerformLayout();
        sivilasmaSekmesi.ResumeLayout(false);
        sivilasmaSekmesi.PerformLayout();
        kosumSekmesi.ResumeLayout(false);
        kosumSekmesi.PerformLayout();
        deneySekmesi.ResumeLayout(false);
        deneySekmesi.PerformLayout();
        oturmaSekmesi.ResumeLayout(false);
        oturmaSekmesi.PerformLayout();
        cizimPaneli.ResumeLayout(false);
        cizimPaneli.PerformLayout();
        sekmeler.ResumeLayout(false);
        ustPanel.ResumeLayout(false);
        ustPanel.PerformLayout();
        altPanel.ResumeLayout(false);
        altPanel.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    private void ZamanlayiciTik(object sender, EventArgs e)
    {
        sureEtiketiniGuncelle();
    }

    private void GecikmeZamanlayicisiTik(object sender, EventArgs e)
    {
        // Stopping the timer first makes it one-shot, so each start yields a single preview
        // update.
        gecikmeZamanlayicisi.Stop();
        OnizlemeyiGuncelle();
    }

    private void TumunuYenile(object sender, EventArgs e)
    {
        AyarOzetiniGuncelle();
        TmaksKaynaginaGoreGorunumuGuncelle();
        CuArtisiSutununuGuncelle();
        OnizlemeyiGuncelle();
    }

    private void FormKapaniyor(object sender, FormClosingEventArgs e)
    {
        // Any failure while collecting or serialising inputs is swallowed so the form still
        // closes; KayitJson then keeps its previous value.
        try
        {
            veriToplaUi();
            KayitJson = ZeminCivisiTasarim.KayitYaz(girdi);
        }
        catch
        {
        }
    }

    private void FormKapandi(object sender, FormClosedEventArgs e)
    {
        try
        {
            // Only an already-disposed cancellation source is ignored here; any other exception
            // from Cancel propagates.
            iptalKaynagi?.Cancel();
        }
        catch (ObjectDisposedException)
        {
        }
        cib.Stop();
        cib.Dispose();
    }

    private void YenilemeIstendi(object sender, EventArgs e)
    {
        CuArtisiSutununuGuncelle();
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
        // The event handler may change settings, so the summary and the Tmaks-dependent view are
        // refreshed and the preview is rescheduled.
        AyarlarIstegi?.Invoke();
        AyarOzetiniGuncelle();
        TmaksKaynaginaGoreGorunumuGuncelle();
        OnizlemeyiErtele();
    }

    private void CfhDegisti(object sender, EventArgs e)
    {
        // cfi is enabled only while cfh is both checked and enabled, so disabling cfh also greys
        // out cfi.
        cfi.Enabled = cfh.Checked && cfh.Enabled;
    }

    private void CfjTusaBasildi(object sender, KeyEventArgs e)
    {
        // Delete pressed while a cell is being edited is left to the editor and does not call
        // SeciliCivileriSil.
        if (e.KeyCode != Keys.Delete || cfj.IsCurrentCellInEditMode)
        {
            return;
        }
        // Marking the key as handled stops the grid's own Delete processing.
        e.Handled = true;
        SeciliCivileriSil();
    }

    private void SilmeIstendi(object sender, EventArgs e)
    {
        SeciliCivileriSil();
    }

    private void CfjHucreFareBasildi(object sender, DataGridViewCellMouseEventArgs e)
    {
        // Header cells report index -1, so they are ignored, as are buttons other than the right
        // one.
        if (e.Button != MouseButtons.Right || e.RowIndex < 0 || e.ColumnIndex < 0)
        {
            return;
        }
        var hucre = cfj.Rows[e.RowIndex].Cells[e.ColumnIndex];
        // A right-click on an unselected cell selects only that cell, while a right-click inside
        // an existing selection leaves that selection intact.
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
        ElleGirisDenetimleriniAyarla();
    }

    private void GirdiDegisti1(object sender, EventArgs e)
    {
        OnizlemeyiErtele();
    }

    private void GirdiDegisti2(object sender, EventArgs e)
    {
        OnizlemeyiErtele();
    }

    private void GirdiDegisti3(object sender, EventArgs e)
    {
        OnizlemeyiErtele();
    }

    private void GirdiDegisti4(object sender, EventArgs e)
    {
        OnizlemeyiErtele();
    }

    private void GirdiDegisti(object sender, DataGridViewCellEventArgs e)
    {
        OnizlemeyiErtele();
    }

    private void GirdiDegisti(object sender, DataGridViewRowsRemovedEventArgs e)
    {
        OnizlemeyiErtele();
    }

    private bool YaklasimdaYok(string metin)
    {
        // Because && binds tighter than ||, this is true when no approach is set, or when the text
        // is neither its Gerekce nor in its Uyarilar.
        return tasarimCiktisi.Yaklasim is null || metin != tasarimCiktisi.Yaklasim.Gerekce && !tasarimCiktisi.Yaklasim.Uyarilar.Contains(metin);
    }

    internal static decimal SinirlanmisDeger(double deger, NumericUpDown kutu)
    {
        // NaN and infinities become 0 before clamping; for example, 250.7 with bounds 0–100 gives
        // 100, and NaN with bounds 5–10 gives 5.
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
        // The first replacement maps one separator to a second, and the second maps that one to
        // Environment.NewLine, so both become platform line breaks.
        kutu.Text = metin.Replace(ama.apx.akC(), ama.apx.jV()).Replace(ama.apx.jV(), Environment.NewLine);
        return kutu;
    }

    /// <summary>
    /// Drops the process priority from Normal to BelowNormal for its lifetime and restores Normal
    /// on Dispose; a process at any other priority is left alone.
    /// </summary>
    private sealed class DusukOncelikKapsami : IDisposable
    {
        private readonly ProcessPriorityClass? oncekiOncelik;

        public DusukOncelikKapsami()
        {
            try
            {
                using var surec = Process.GetCurrentProcess();
                if (surec.PriorityClass == ProcessPriorityClass.Normal)
                {
                    surec.PriorityClass = ProcessPriorityClass.BelowNormal;
                    oncekiOncelik = ProcessPriorityClass.Normal;
                }
            }
            catch
            {
                // If reading or setting the priority fails, nothing is recorded, so Dispose makes
                // no restore attempt.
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
