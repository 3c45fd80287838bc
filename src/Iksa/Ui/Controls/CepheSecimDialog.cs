/*
 * Lets the user choose which facade, identified by a section number, the selected assignment
 * belongs to. The constructor lists every section of the project in a ListBox and records each
 * section's Number in _cepheNolari in the same step, so a list index maps straight to a section
 * number. Double-click and OK both go through Tamam, which checks the selection, stores the number
 * in SeciliCepheNo and closes with OK. Cancel leaves SeciliCepheNo null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Iksa.Core.Domain;

namespace Iksa.Ui.Controls;

/// <summary>
/// Seçili atamanın ait olduğu cepheyi (kesit no) seçtiren diyalog.
/// </summary>
public sealed class CepheSecimDialog : Form
{
    /// <summary>Kullanıcının seçtiği cephe no; iptalde null.</summary>
    public int? SeciliCepheNo { get; private set; }

    /// <summary>
    /// This list runs parallel to the ListBox items: entry i is the section number of item i. Both
    /// are appended together in the loop below, so their counts stay equal.
    /// </summary>
    private readonly System.Collections.Generic.List<int> _cepheNolari = new();

    private readonly System.ComponentModel.IContainer _bilesenler = new System.ComponentModel.Container();
    private readonly ListBox _cepheListesi;

    /// <summary>
    /// proje must not be null. cizgiBoyuM is used only in the info label text.
    /// </summary>
    public CepheSecimDialog(ProjectModel proje, double cizgiBoyuM)
    {
        ArgumentNullException.ThrowIfNull(proje);

        SuspendLayout();
        Text = "Ait olduğu ceple";
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = false;
        MaximizeBox = false;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        ClientSize = new Size(460, 330);
        BackColor = Color.White;

        var bilgi = new Label
        {
            Text = $"Seçili atama çizgi boyu {cizgiBoyuM:0.##} m.",
            Font = new Font(DilTestHata.YaziTipi, 11f),
            ForeColor = Color.FromArgb(28, 86, 148),
            Location = new Point(16, 14),
            Size = new Size(430, 26),
            AutoSize = false,
            Name = DilTestHata.EtiketBaslikAdi,
            TabIndex = 0,
        };
        var aciklama = new Label
        {
            Text = "Kare ceper atması gibi tek parametreli kesitlerin işi cepheden cepheye\nsürer; aşağıdan kesitin ait olduğu cepheyi seçin. Bağlı cephe boyu bu\natamanın çizgi boyunun üzerinde olan ilk kesitin boyudur.",
            Location = new Point(16, 44),
            Size = new Size(430, 56),
            AutoSize = false,
            ForeColor = Color.FromArgb(90, 90, 90),
            Name = DilTestHata.CepheSecimAciklamaAdi,
            TabIndex = 1,
        };

        _cepheListesi = new ListBox
        {
            Location = new Point(16, 106),
            Size = new Size(430, 140),
            Font = new Font(DilTestHata.YaziTipi, 10f),
            Name = DilTestHata.ListeAdi,
            TabIndex = 2,
        };
        _cepheListesi.DoubleClick += CepheListesi_DoubleClick;

        // DialogResult.None keeps a click from closing the form by itself, so Tamam can refuse an
        // empty selection. As AcceptButton, Enter runs the same check.
        var tamam = new Button
        {
            Text = DilTestHata.Tamam,
            Location = new Point(226, 262),
            Size = new Size(105, 36),
            DialogResult = DialogResult.None,
            Name = DilTestHata.TamamAdi,
            TabIndex = 3,
        };
        tamam.Click += Tamam_Click;

        var iptal = new Button
        {
            Text = DilTestHata.Iptal,
            Location = new Point(341, 262),
            Size = new Size(105, 36),
            DialogResult = DialogResult.Cancel,
            Name = DilTestHata.IptalAdi,
            TabIndex = 4,
        };

        Controls.Add(bilgi);
        Controls.Add(aciklama);
        Controls.Add(_cepheListesi);
        Controls.Add(tamam);
        Controls.Add(iptal);
        AcceptButton = tamam;
        CancelButton = iptal;
        Name = DilTestHata.CepheSecimDialogAdi;
        ResumeLayout(false);
        PerformLayout();

        foreach (var kesit in proje.Sections)
        {
            var cepheBoyu = proje.Plan.CepheBoyu(kesit.Number);
            // The negated comparison sends zero, negative and NaN lengths to the "not defined"
            // text, which shows the section's own Length instead. For example, CepheBoyu 0 with
            // Length 8.5 gives "... cephe boyu tanımlı değil (8.5 m)", while CepheBoyu 12.5 gives
            // "... bağlı cephe 12.5 m".
            var metin = !(cepheBoyu > 1e-6)
                ? $"{kesit.Name}  —  cephe boyu tanımlı değil ({kesit.Length:0.##} m)"
                : $"{kesit.Name}  —  bağlı cephe {cepheBoyu:0.##} m";
            _cepheListesi.Items.Add(metin);
            _cepheNolari.Add(kesit.Number);
        }

        // With no sections the list stays empty and unselected, so Tamam can only show its prompt.
        if (_cepheListesi.Items.Count > 0)
        {
            _cepheListesi.SelectedIndex = 0;
        }

        DilUygulayici.Uygula(this);
    }

    private void CepheListesi_DoubleClick(object? sender, EventArgs e) => Tamam();

    private void Tamam_Click(object? sender, EventArgs e) => Tamam();

    private void Tamam()
    {
        // The lower bound also catches SelectedIndex -1, which means nothing is selected.
        if (_cepheListesi.SelectedIndex < 0 || _cepheListesi.SelectedIndex >= _cepheNolari.Count)
        {
            _ = MessageBox.Show(
                this,
                "Bir cephe seçin.",
                "Ait olduğu cephe",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information
            );
            return;
        }

        // The list index is mapped back to the section number recorded when that item was added.
        SeciliCepheNo = _cepheNolari[_cepheListesi.SelectedIndex];
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// The component container is released only on an explicit Dispose; the base form then disposes
    /// its controls.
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
