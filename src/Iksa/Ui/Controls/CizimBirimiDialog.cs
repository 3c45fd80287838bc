/*
 * Asks which unit a DXF drawing uses and returns the matching metres-per-unit factor. The
 * constructor lists each entry of BirimSecenekleri with the drawing's longest edge converted to
 * metres and a size hint. It preselects the unit the file reports when its name matches.
 * Double-click and OK both run Tamam, which copies the selected entry's name and factor into
 * BirimAdi and MetreCarpani. If the dialog is cancelled, both keep their defaults: metre and 1.0.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Iksa.Ui.Controls;

/// <summary>
/// DXF çiziminin birimini (metre çarpanı) kullanıcıya seçtiren diyalog;
/// her birim için çizimdeki en uzun kenarın metre karşılığı gösterilir.
/// </summary>
public sealed class CizimBirimiDialog : Form
{
    /// <summary>Çizim birimi başına metre (örn. milimetre için 0.001).</summary>
    public double MetreCarpani { get; private set; } = 1.0;

    public string BirimAdi { get; private set; } = DilTestHata.BirimMetre;

    private readonly System.ComponentModel.IContainer _bilesenler = new System.ComponentModel.Container();
    private readonly ListBox _liste;

    #region BirimSecenekleri
    /// <summary>
    /// The array order sets the list order: item i of the ListBox is entry i here, which both the
    /// preselection and Tamam rely on. Cpn is metres per drawing unit, e.g. 0.0254 for inch.
    /// </summary>
    private static readonly (string Ad, double Cpn)[] BirimSecenekleri =
    {
        (DilTestHata.BirimMetre, 1.0),
        (DilTestHata.BirimSantimetre, 0.01),
        (DilTestHata.BirimMilimetre, 0.001),
        (DilTestHata.BirimInc, 0.0254),
        (DilTestHata.BirimFit, 0.3048),
    };
    #endregion BirimSecenekleri

    /// <summary>
    /// enUzunHam is the longest edge in raw drawing units. dosyaninBildirdigi is the unit name the
    /// file reports, or null when it reports none.
    /// </summary>
    public CizimBirimiDialog(
        double enUzunHam,
        string? dosyaninBildirdigi,
        string dosyaAdi
    )
    {
        SuspendLayout();
        Text = DilTestHata.CizimBirimiBaslik;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = false;
        MaximizeBox = false;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        // Without a control box there is no title-bar close button, so the dialog ends through OK
        // or Cancel, with Escape mapped to Cancel.
        ControlBox = false;
        ClientSize = new Size(560, 400);
        BackColor = Color.White;

        var bilgi = new Label
        {
            Text = DilTestHata.CizimBirimiBilgi,
            Font = new Font(DilTestHata.YaziTipi, 13f),
            ForeColor = Color.FromArgb(28, 86, 148),
            Location = new Point(20, 16),
            Size = new Size(520, 30),
            AutoSize = false,
            Name = DilTestHata.EtiketBaslikAdi,
            TabIndex = 0,
        };
        var yardim = new Label
        {
            Text = dosyaninBildirdigi is null
                ? $"{dosyaAdi} dosyası çizim birimi bildirmiyor."
                : $"{dosyaAdi} dosyası birimi: DXF'de '{dosyaninBildirdigi}'.",
            Location = new Point(20, 52),
            Size = new Size(520, 56),
            AutoSize = false,
            ForeColor = Color.FromArgb(90, 90, 90),
            Name = DilTestHata.CizimBirimiYardimAdi,
            TabIndex = 1,
        };
        var enUzun = new Label
        {
            Text = $"Çizimdeki en uzun kenar: {enUzunHam:0.#####} ham birim",
            Font = new Font(DilTestHata.YaziTipi, 10f),
            Location = new Point(20, 116),
            Size = new Size(520, 24),
            AutoSize = false,
            Name = DilTestHata.CizimBirimiEnUzunAdi,
            TabIndex = 2,
        };
        _liste = new ListBox
        {
            Location = new Point(20, 146),
            Size = new Size(520, 160),
            Font = new Font(
                DilTestHata.YaziTipiSabit,
                11f
            ),
            Name = DilTestHata.ListeAdi,
            TabIndex = 3,
        };
        _liste.DoubleClick += Liste_DoubleClick;

        // DialogResult.None lets Tamam set OK itself after reading the selection. Enter also
        // reaches it as AcceptButton.
        var tamam = new Button
        {
            Text = DilTestHata.Tamam,
            Location = new Point(330, 330),
            Size = new Size(120, 40),
            Font = new Font(DilTestHata.YaziTipi, 10f),
            DialogResult = DialogResult.None,
            Name = DilTestHata.TamamAdi,
            TabIndex = 4,
        };
        tamam.Click += Tamam_Click;

        var iptal = new Button
        {
            Text = DilTestHata.Iptal,
            Location = new Point(460, 330),
            Size = new Size(80, 40),
            DialogResult = DialogResult.Cancel,
            Name = DilTestHata.IptalAdi,
            TabIndex = 5,
        };

        Controls.Add(bilgi);
        Controls.Add(yardim);
        Controls.Add(enUzun);
        Controls.Add(_liste);
        Controls.Add(tamam);
        Controls.Add(iptal);
        AcceptButton = tamam;
        CancelButton = iptal;
        Name = DilTestHata.CizimBirimiDialogAdi;
        ResumeLayout(false);
        PerformLayout();

        // Index 0 (metre) stays selected unless a reported name matches. If several entries
        // matched, the last one would win.
        var secili = 0;
        for (var i = 0; i < BirimSecenekleri.Length; i++)
        {
            var (ad, cpn) = BirimSecenekleri[i];
            // The same raw length is tried in every unit. For example, 12000 raw gives 12000 m,
            // 120 m, 12 m, 304.8 m and 3657.6 m for metre, centimetre, millimetre, inch and foot.
            var m = enUzunHam * cpn;

            // Below 0.5 m counts as too small and above 2000 m as too large; exactly 0.5 or 2000
            // is plausible. In the 12000 example, metre and foot get the "large" hint and the
            // other three the plausible one.
            var tahmin = m switch
            {
                < 0.5 => DilTestHata.TahminKucuk,
                > 2000 => DilTestHata.TahminBuyuk,
                _ => DilTestHata.TahminUygun,
            };
            var satirTahmin = tahmin;

            // The name is left-aligned in 12 characters and the metre value right-aligned in 14,
            // so the values line up under each other.
            _liste.Items.Add(
                $"{ad,-12}  →  {m,14:0.##} m{satirTahmin}"
            );

            // The reported unit is matched against the displayed unit names without regard to
            // case; a null report skips the match.
            if (
                dosyaninBildirdigi is not null
                && string.Equals(
                    ad,
                    dosyaninBildirdigi,
                    StringComparison.OrdinalIgnoreCase
                )
            )
            {
                secili = i;
            }
        }

        _liste.SelectedIndex = secili;
        DilUygulayici.Uygula(this);
    }

    private void Liste_DoubleClick(object? sender, EventArgs e) => Tamam();

    private void Tamam_Click(object? sender, EventArgs e) => Tamam();

    private void Tamam()
    {
        // Clamp turns a missing selection (-1) into 0, so OK always yields a unit. With five
        // entries the upper bound is 4.
        var indeks = Math.Clamp(
            _liste.SelectedIndex,
            0,
            BirimSecenekleri.Length - 1
        );

        (BirimAdi, MetreCarpani) = BirimSecenekleri[indeks];

        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// The component container is released only on an explicit Dispose, before the base form
    /// disposes its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _bilesenler.Dispose();
        }

        base.Dispose(disposing);
    }
}
