/*
 * Hosts the analysis and spring tabs in one docked TabControl; binding reaches both children,
 * while refresh and run calls reach only the analysis tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using KazikTemelleri.Plan;

namespace KazikTemelleri.Ui.Sekmeler;

/// <summary>
/// İki sekmeli çatı: kazık analizleri ile zemin yayları. İkisi de aynı plan durumuna
/// bağlanır; analizler sekmesindeki koşu isteği dışarı iletilir.
/// </summary>
public sealed class AnalizVeYaylar : UserControl
{
    private TabControl _sekmeler;

    private TabPage _analizSayfasi;

    private AnalizSekmesi _analizSekmesi;

    private TabPage _yaySayfasi;

    private YaySekmesi _yaySekmesi;

    public event Action AnalizKostu;

    public AnalizVeYaylar()
    {
        InitializeComponent();
        // Subscribed after InitializeComponent because that call is what creates the child
        // control.
        _analizSekmesi.AnalizKostu += new Action(this.AnalizlerKostu);
    }

    private void AnalizlerKostu()
    {// Analizler alt sekmesindeki koşu isteği dışarı iletilir.
        // Copying the delegate to a local before invoking keeps an unsubscribe between check and
        // call from invoking null.
        Action action = this.AnalizKostu;
        action?.Invoke();
    }

    public void Bagla(KazikPlanDurumu durum)
    {
        _analizSekmesi.Bagla(durum);
        _yaySekmesi.Bagla(durum);
    }

    public void Tazele()
    {
        _analizSekmesi.Tazele();
    }

    public void AnalizKos()
    {
        _analizSekmesi.HepsiniKos();
    }

    /// <summary>
    /// Layout stays suspended while children are added and sized, then resumes inner pages first
    /// and this control last.
    /// </summary>
    private void InitializeComponent()
    {
        _sekmeler = new TabControl();
        _analizSayfasi = new TabPage();
        _analizSekmesi = new AnalizSekmesi();
        _yaySayfasi = new TabPage();
        _yaySekmesi = new YaySekmesi();
        _sekmeler.SuspendLayout();
        _analizSayfasi.SuspendLayout();
        _yaySayfasi.SuspendLayout();
        SuspendLayout();
        _sekmeler.Controls.Add(_analizSayfasi);
        _sekmeler.Controls.Add(_yaySayfasi);
        _sekmeler.Location = new Point(0, 0);
        _sekmeler.Dock = DockStyle.Fill;
        _sekmeler.Font = new Font(ahl.akr.K(), 9f);
        _sekmeler.BackColor = Color.White;
        _sekmeler.Size = new Size(1200, 700);
        _sekmeler.Name = ahl.akr.bi();
        _sekmeler.TabIndex = 0;
        _analizSayfasi.Controls.Add(_analizSekmesi);
        _analizSayfasi.Text = ahl.akr.sT();
        _analizSayfasi.BackColor = Color.FromArgb(247, 248, 250);
        _analizSayfasi.Padding = new Padding(2);
        _analizSayfasi.Location = new Point(4, 24);
        _analizSayfasi.Size = new Size(1192, 672);
        _analizSayfasi.Name = ahl.akr.st();
        _analizSayfasi.TabIndex = 0;
        _analizSekmesi.Dock = DockStyle.Fill;
        _analizSekmesi.Location = new Point(2, 2);
        _analizSekmesi.Size = new Size(1188, 668);
        _analizSekmesi.Name = ahl.akr.JI();
        _analizSekmesi.TabIndex = 0;
        _yaySayfasi.Controls.Add(_yaySekmesi);
        _yaySayfasi.Text = ahl.akr.sU();
        _yaySayfasi.BackColor = Color.FromArgb(247, 248, 250);
        _yaySayfasi.Padding = new Padding(2);
        _yaySayfasi.Location = new Point(4, 24);
        _yaySayfasi.Size = new Size(1192, 672);
        _yaySayfasi.Name = ahl.akr.su();
        _yaySayfasi.TabIndex = 1;
        _yaySekmesi.Dock = DockStyle.Fill;
        _yaySekmesi.Location = new Point(2, 2);
        _yaySekmesi.Size = new Size(1188, 668);
        _yaySekmesi.Name = ahl.akr.sV();
        _yaySekmesi.TabIndex = 0;
        Dock = DockStyle.Fill;
        BackColor = Color.FromArgb(247, 248, 250);
        Size = new Size(1200, 700);
        Controls.Add(_sekmeler);
        Name = ahl.akr.sv();
        _analizSayfasi.ResumeLayout(false);
        _analizSayfasi.PerformLayout();
        _yaySayfasi.ResumeLayout(false);
        _yaySayfasi.PerformLayout();
        _sekmeler.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}
