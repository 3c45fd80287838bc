/*
 * Shows the anchor wall parameter library in a read-only grid and lets the user hand one row's tf
 * value back to the caller. The constructor first builds and lays out the labels, grid and
 * buttons. It then loads the package from AnkrajCeperKutuphanesi, fills the status labels, and
 * adds one grid row per library row, keeping the row object in its Tag. Aktar reads that Tag from
 * the current row and asks AktarilabilirMi whether the row may be transferred. Only then does it
 * store the row's midpoint in SecilenTf and close with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Iksa.Core.Services;

namespace Iksa.Ui.Controls;

/// <summary>
/// Ankraj ceper parametreleri kütüphanesini gösteren ve seçilen satırın
/// tf değerini aktarmayı sağlayan diyalog. Kütüphane doğrulanmamışsa
/// aktarma kapalı kalır.
/// </summary>
public sealed class CeperSurtunmesiDialog : Form
{
    private readonly System.ComponentModel.IContainer _bilesenler = new System.ComponentModel.Container();
    private readonly DataGridView _liste;
    private readonly Button _aktar;

    /// <summary>Kullanıcının seçtiği tf değeri (kN/m²); iptalde null.</summary>
    public double? SecilenTf { get; private set; }

    public CeperSurtunmesiDialog()
    {
        // Layout is suspended while the fixed controls are created and added. It is resumed before
        // the library is loaded, so filling the grid later does not run inside the suspended
        // block.
        SuspendLayout();
        Text = CeperSurtunmesiDialogDili.Baslik;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = false;
        MaximizeBox = false;
        FormBorderStyle = FormBorderStyle.Sizable;
        ClientSize = new Size(880, 690);

        var etiketBaslik = new Label
        {
            Text = CeperSurtunmesiDialogDili.KaynakBaslik,
            Font = new Font(DilTestHata.YaziTipiBaslik, 12f, FontStyle.Bold),
            ForeColor = Color.FromArgb(28, 86, 148),
            Location = new Point(14, 12),
            Size = new Size(840, 26),
            AutoSize = false,
            Name = DilTestHata.EtiketBaslikAdi,
            TabIndex = 0,
        };
        var etiketBilgi = new Label
        {
            Location = new Point(14, 42),
            Size = new Size(846, 62),
            AutoSize = false,
            Name = CeperSurtunmesiDialogDili.DinamikEtiketBilgi,
            TabIndex = 1,
        };
        var etiketKaynak = new Label
        {
            Location = new Point(14, 106),
            Size = new Size(846, 34),
            AutoSize = false,
            ForeColor = Color.FromArgb(95, 112, 133),
            Name = CeperSurtunmesiDialogDili.DinamikEtiketKaynak,
            TabIndex = 2,
        };

        // The grid is read-only with single full-row selection, so the current row in Aktar stands
        // for one whole library row. Fill mode shares the width by FillWeight: 10+18+24+16+14+18 =
        // 100, so the tf column gets about 14% of the grid width.
        _liste = new DataGridView
        {
            Location = new Point(14, 146),
            Size = new Size(846, 370),
            Anchor =
                AnchorStyles.Top
                | AnchorStyles.Left
                | AnchorStyles.Right
                | AnchorStyles.Bottom,
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            MultiSelect = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            Name = CeperSurtunmesiDialogDili.DinamikTablo,
            TabIndex = 3,
        };
        // These six columns are positional. Rows.Add further down must pass its six values in
        // exactly this order.
        _liste.Columns.AddRange(
            new DataGridViewColumn[]
            {
                new DataGridViewTextBoxColumn
                {
                    HeaderText = CeperSurtunmesiDialogDili.UstBaslikSembol,
                    Name = CeperSurtunmesiDialogDili.DinamikSembol,
                    FillWeight = 10f,
                },
                new DataGridViewTextBoxColumn
                {
                    HeaderText = CeperSurtunmesiDialogDili.UstBaslikZemin,
                    Name = CeperSurtunmesiDialogDili.UstBaslikZemin,
                    FillWeight = 18f,
                },
                new DataGridViewTextBoxColumn
                {
                    HeaderText = CeperSurtunmesiDialogDili.UstBaslikNsptSartlari,
                    Name = CeperSurtunmesiDialogDili.UstBaslikNsptSartlari,
                    FillWeight = 24f,
                },
                new DataGridViewTextBoxColumn
                {
                    HeaderText = CeperSurtunmesiDialogDili.UstBaslikSiklik,
                    Name = CeperSurtunmesiDialogDili.DinamikSiklik,
                    FillWeight = 16f,
                },
                new DataGridViewTextBoxColumn
                {
                    HeaderText = CeperSurtunmesiDialogDili.UstBaslikTf,
                    Name = CeperSurtunmesiDialogDili.DinamikTf,
                    FillWeight = 14f,
                },
                new DataGridViewTextBoxColumn
                {
                    HeaderText = CeperSurtunmesiDialogDili.UstBaslikAciklama,
                    Name = CeperSurtunmesiDialogDili.DinamikAciklama,
                    FillWeight = 18f,
                },
            }
        );

        var dogrulamsaBaslik = new Label
        {
            Location = new Point(14, 534),
            Size = new Size(846, 46),
            AutoSize = false,
            Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            ForeColor = Color.FromArgb(95, 112, 133),
            Name = CeperSurtunmesiDialogDili.DinamikDogrulama,
            TabIndex = 4,
        };
        var gecerlilikNotu = new Label
        {
            Text = CeperSurtunmesiDialogDili.ZemineGoreAncak,
            Location = new Point(14, 584),
            Size = new Size(846, 34),
            AutoSize = false,
            Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            ForeColor = Color.FromArgb(138, 90, 11),
            Name = CeperSurtunmesiDialogDili.DinamikGecerlilikNotu,
            TabIndex = 5,
        };

        // The enabled state and text set here are final only for a verified package; both are
        // revisited once the library is loaded.
        _aktar = new Button
        {
            Text = CeperSurtunmesiDialogDili.TfDegeriniAktar,
            Location = new Point(560, 640),
            Size = new Size(160, 30),
            Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
            Name = CeperSurtunmesiDialogDili.DinamikAktarAdi,
            TabIndex = 6,
        };
        _aktar.Click += Aktar_Click;

        var iptal = new Button
        {
            Text = CeperSurtunmesiDialogDili.IptalMetni,
            Location = new Point(730, 640),
            Size = new Size(120, 30),
            Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
            DialogResult = DialogResult.Cancel,
            Name = CeperSurtunmesiDialogDili.DinamikIptal,
            TabIndex = 7,
        };

        Controls.Add(etiketBaslik);
        Controls.Add(etiketBilgi);
        Controls.Add(etiketKaynak);
        Controls.Add(_liste);
        Controls.Add(dogrulamsaBaslik);
        Controls.Add(gecerlilikNotu);
        Controls.Add(_aktar);
        Controls.Add(iptal);

        // Escape triggers iptal, whose DialogResult.Cancel closes the dialog and leaves SecilenTf
        // null.
        CancelButton = iptal;
        Name = CeperSurtunmesiDialogDili.DinamikDialog;
        ResumeLayout(false);
        PerformLayout();

        // Everything below depends on this package: the status colour, the source text, the rows
        // and whether transfer is allowed.
        var paket = AnkrajCeperKutuphanesi.Yukle();

        // The Dogrulandi flag picks one of two colours for the status text whose wording comes
        // from Durum().
        etiketBilgi.ForeColor = paket.Dogrulandi
            ? Color.FromArgb(44, 99, 73)
            : Color.FromArgb(190, 30, 30);
        etiketBilgi.Text = AnkrajCeperKutuphanesi.Durum();
        etiketKaynak.Text = paket.Kaynak;

        // Groups and their rows are flattened into one list in package order, and no separate
        // header row is added per group.
        foreach (var grup in paket.Gruplar)
        {
            foreach (var satir in grup.Satirlar)
            {
                // A row with a value shows its range with at most one decimal, e.g. TfMin 20 and
                // TfMaks 35.5 give "20 – 35.5". A row without a value shows fixed text instead.
                var tfGosterim =
                    satir.DegerVar
                        ? $"{satir.TfMin:0.#} – {satir.TfMaks:0.#}"
                        : CeperSurtunmesiDialogDili.NsptSartiBasinca;

                // k is the index of the row just added; it is needed to reach that row for its Tag
                // and styling.
                var k = _liste.Rows.Add(
                    grup.KdyyTablo,
                    grup.Ad,
                    satir.Zemin,
                    satir.Siklik,
                    tfGosterim,
                    satir.Hatirlatma
                );
                // The Tag holds the row object itself, which is how Aktar gets from the grid
                // selection back to the data.
                _liste.Rows[k].Tag = satir;

                // The no-value check comes first, so a row without a value gets the muted text
                // colour and is never tinted by Degisim. Rows with a value get a background only
                // for Artti or Azaldi; any other Degisim keeps the default style.
                if (!satir.DegerVar)
                {
                    _liste.Rows[k].DefaultCellStyle.ForeColor = Color.FromArgb(
                        150,
                        165,
                        180
                    );
                }
                else if (satir.Degisim == CeperDegisim.Artti)
                {
                    _liste.Rows[k].DefaultCellStyle.BackColor = Color.FromArgb(226, 239, 232);
                }
                else if (satir.Degisim == CeperDegisim.Azaldi)
                {
                    _liste.Rows[k].DefaultCellStyle.BackColor = Color.FromArgb(250, 235, 220);
                }
            }
        }

        dogrulamsaBaslik.Text = paket.GecerlilikNotu;

        // An unverified package disables transfer and replaces the button text. Even when the
        // button is enabled, AktarilabilirMi still checks each row on click.
        _aktar.Enabled = paket.Dogrulandi;
        if (!paket.Dogrulandi)
        {
            _aktar.Text = CeperSurtunmesiDialogDili.DinamikAktar;
        }

        // Called last, once every control and every loaded text is in place.
        DilUygulayici.Uygula(this);
    }

    private void Aktar_Click(object? sender, EventArgs e) => Aktar();

    private void Aktar()
    {
        // Nothing happens when there is no current row or its Tag is not a CeperSatiri.
        if (_liste.CurrentRow?.Tag is not CeperSatiri satir)
        {
            return;
        }

        // The library decides per row. A refused row shows one of two messages depending on
        // DegerVar, and the dialog stays open.
        if (!AnkrajCeperKutuphanesi.AktarilabilirMi(satir))
        {
            _ = MessageBox.Show(
                satir.DegerVar
                    ? CeperSurtunmesiDialogDili.ZemineGoreAncakMesaj
                    : CeperSurtunmesiDialogDili.DegerAyrıcaHukumlenmeli,
                CeperSurtunmesiDialogDili.IksaUi,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information
            );
            return;
        }

        // The value returned is OrtaDeger, not the TfMin or TfMaks shown in the grid. DialogResult
        // is set before Close so that ShowDialog returns OK.
        SecilenTf = satir.OrtaDeger;
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// The component container is disposed only on an explicit Dispose, not from a finalizer,
    /// before the base form releases its controls.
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
