/*
 * A modeless progress window for long operations. The constructor builds the controls, shows the
 * form over its owner and pumps pending messages. The caller then calls Rapor at each step, which
 * updates the bar and the detail line and pumps messages again so the window repaints while the
 * work continues.
 */
namespace BrireVio.RetainingStructures;

using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Retaining çekmecesinin uzun işlemleri için modsuz durum iletişim kutusu:
/// başlık, ilerleme çubuğu ve ayrıntı satırı gösterir.
/// </summary>
internal sealed class RetainingIslemDialog : Form
{
    private Label _baslik;
    private Panel barPanel;
    private ProgressBar _bar;
    private Label _detay;

    /// <summary>İletişim kutusunu sahibine bağlar ve hemen gösterir.</summary>
    public RetainingIslemDialog(IWin32Window sahip, string baslik)
    {
        InitializeComponent();
        _baslik.Text = baslik;

        // Owner is set only when sahip is a Form; any other window handle leaves Owner null.
        if (sahip is not null)
            Owner = sahip as Form;

        Show(sahip);
        Application.DoEvents();
    }

    public void Rapor(int i, int toplam, string detay = null)
    {
        // For example, i=3 and toplam=12 gives 0.25, so the bar shows 25 of its default 0–100
        // range; toplam≤0 shows 0 and avoids a division by zero.
        double oran = toplam <= 0 ? 0.0 : Math.Clamp((double)i / toplam, 0.0, 1.0);
        _bar.Value = (int)Math.Round(oran * 100.0);
        _detay.Text = detay ?? $"{i} / {toplam} adım tarandı…";
        Application.DoEvents();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing) { _baslik.Dispose(); _bar.Dispose(); _detay.Dispose(); }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        _baslik = new Label();
        barPanel = new Panel();
        _bar = new ProgressBar();
        _detay = new Label();
        barPanel.SuspendLayout();
        SuspendLayout();
        //
        // _baslik
        //
        _baslik.AutoSize = false;
        _baslik.Dock = DockStyle.Top;
        _baslik.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
        _baslik.Location = new Point(0, 0);
        _baslik.Name = "_baslik";
        _baslik.Padding = new Padding(12, 10, 12, 0);
        _baslik.Size = new Size(360, 26);
        _baslik.TabIndex = 2;
        _baslik.Text = "";
        _baslik.TextAlign = ContentAlignment.MiddleLeft;
        //
        // barPanel
        //
        barPanel.Controls.Add(_bar);
        barPanel.Dock = DockStyle.Top;
        barPanel.Location = new Point(0, 26);
        barPanel.Name = "barPanel";
        barPanel.Padding = new Padding(12, 6, 12, 0);
        barPanel.Size = new Size(360, 36);
        barPanel.TabIndex = 1;
        //
        // _bar
        //
        _bar.Dock = DockStyle.Top;
        _bar.Location = new Point(12, 6);
        _bar.Margin = new Padding(12);
        _bar.Name = "_bar";
        _bar.Size = new Size(336, 20);
        _bar.Style = ProgressBarStyle.Continuous;
        _bar.TabIndex = 0;
        //
        // _detay
        //
        _detay.AutoSize = false;
        _detay.Dock = DockStyle.Top;
        _detay.ForeColor = Color.DimGray;
        _detay.Location = new Point(0, 62);
        _detay.Name = "_detay";
        _detay.Padding = new Padding(12, 0, 12, 0);
        _detay.Size = new Size(360, 24);
        _detay.TabIndex = 0;
        _detay.Text = "";
        _detay.TextAlign = ContentAlignment.MiddleLeft;
        //
        // RetainingIslemDialog
        //
        ClientSize = new Size(360, 100);
        ControlBox = false;
        Controls.Add(_detay);
        Controls.Add(barPanel);
        Controls.Add(_baslik);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "RetainingIslemDialog";
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "İşleniyor…";
        barPanel.ResumeLayout(false);
        ResumeLayout(false);
    }
}
