/*
 * Builds a read-only text summary of a CPT calculation package and lets the user generate an ODT
 * report from it. Bagla stores the provider callbacks that Goster and RaporUret read, so it has to
 * run before either one gives real output. Without it, Goster reports that no project exists and
 * RaporUret only shows an information dialog. Goster rebuilds the text, the button state and the
 * last-report label. RaporUret calls CptRaporAkisi.Uret, keeps the output path on success and then
 * calls Goster to refresh the screen.
 */
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Rapor;
using QuadeLin.Cpt.Temel;
using QuadeLin.Ortak;
using Utilities;

namespace QuadeLin.Cpt.Ui.Sekmeler;

/// <summary>
/// Rapor sekmesi: özet metin önizlemesi ve "ODT Üret" düğmesi.
/// </summary>
public sealed class RaporSekmesi : UserControl
{
    /// <summary>
    /// Each provider is called again on every Goster or RaporUret call, so the control always reads
    /// the caller's current project and package and keeps no copy of them.
    /// </summary>
    private Func<CptProjeModeli>? _proje;
    private Func<CptHesapPaketi?>? _paket;
    private Func<bool>? _guncelMi;
    private Action<string>? _durum;
    /// <summary>
    /// Set only by a successful RaporUret. After a failed run the previous path stays in place and
    /// is still shown.
    /// </summary>
    private string? _sonRaporYolu;

    /// <summary>
    /// Container released in Dispose. Kur creates it, but no component is added to it.
    /// </summary>
    private System.ComponentModel.IContainer? components;
    private Panel _ustPanel = null!;
    private Label _ozetLabel = null!;
    private Button _uretButonu = null!;
    private Label _klasorLabel = null!;
    private Label _ozetBaslik = null!;
    private TextBox _ozetKutu = null!;

    /// <summary>Bileşeni kurar.</summary>
    public RaporSekmesi() => Kur();

    /// <summary>
    /// Proje / hesap paketi sağlayıcılarını ve durum geri bildirimini bağlar.
    /// </summary>
    public void Bagla(
        Func<CptProjeModeli> proje,
        Func<CptHesapPaketi?> paket,
        Func<bool> guncelMi,
        Action<string> durum)
    {
        // Stores the callbacks without calling them. Calling Bagla again replaces the previous
        // ones.
        _proje = proje;
        _paket = paket;
        _guncelMi = guncelMi;
        _durum = durum;
    }

    /// <summary>Paketten özet metni ve düğme durumunu yeniden kurar.</summary>
    public void Goster(CptHesapPaketi? paket)
    {
        // Each entry becomes one line of the summary box. ValueConverter.JoinLines joins them at
        // the end.
        var satirlar = new List<string>();
        var proje = _proje?.Invoke();
        // A missing project or one with zero soundings takes priority over the package check. A
        // package passed in without soundings still shows only this line.
        if (proje is null || proje.Sondajlar.Count == 0)
        {
            satirlar.Add("CPT projesi henüz oluşturulmadı.");
        }
        else if (paket is null)
        {
            satirlar.Add("Rapor için sondaj hesabı bulunmadı.");
        }
        else
        {
            // The stale note appears only when a freshness callback is bound and returns false.
            // Without Bagla it never appears.
            if (_guncelMi is not null && !_guncelMi())
            {
                satirlar.Add("Not: Mevcut rapor eski hesaba aittir; 'ODT Üret' yeniden üretecek.");
            }

            satirlar.Add(OrtakDil.K("Sondaj {0}; hesap {1}", paket.SondajAdi, proje.HesapZamani?.ToString("9Cj.") ?? "(bilinmiyor)"));
            satirlar.Add(string.Empty);
            satirlar.Add("[Örnekleme]");
            satirlar.Add("  " + (paket.Orneklenmis is null ? "tanımlı okuma yok" : OrtakDil.K("{0} okuma; {1} m adım", paket.Orneklenmis.OkumaSayisi, proje.Ornekleme.Aralik)));
            satirlar.Add("[Yorum] " + (paket.Yorum is null ? "yorum yok." : "yorum hazır."));
            satirlar.Add("[Sıvılaşma]" + (paket.Sivilasma is null ? "yok (derinlik yok ya da doymuş değil)" : OrtakDil.K("minimum FS {0}; LPI {1}", paket.Sivilasma.FsMin, paket.Sivilasma.Lpi)));
            satirlar.Add("[Temel]" + (paket.Temeller.Count == 0 ? "temel yok." : OrtakDil.K("{0} temel.", paket.Temeller.Count)));
            satirlar.Add("[Kabul]" + (paket.Kabul is null ? "hesaplanmadı." : OrtakDil.K("genel hüküm {0}.", OrtakDil.C(paket.Kabul.Hukum))));
            satirlar.Add("[Yorum, Sıvılaşma, Temel ve Kabul uyarıları belgeye işlenir.]");
            satirlar.Add(string.Empty);

            // Belgeye de girecek uyarılar: yorum + sıvılaşma + temel + kabul.
            var tumUyarilar = new List<string>(paket.Uyarilar);
            if (paket.Yorum is not null)
            {
                tumUyarilar.AddRange(paket.Yorum.Uyarilar);
            }

            if (paket.Sivilasma is not null)
            {
                tumUyarilar.AddRange(paket.Sivilasma.Uyarilar);
            }

            // Foundation warnings, both g and o, get the foundation name as a prefix. For a
            // foundation named T1, warning "x" becomes "T1: x".
            foreach ((TemelTanimi t, var g, var o) in paket.Temeller)
            {
                tumUyarilar.AddRange(g.Uyarilar.Concat(o.Uyarilar).Select(b => t.Ad + ": " + b));
            }

            if (paket.Kabul is not null)
            {
                tumUyarilar.AddRange(paket.Kabul.Uyarilar);
            }

            // The count includes duplicates but the listing below does not. With warnings ["a",
            // "a"], the header says 2 and only one "  !a" line follows.
            satirlar.Add(tumUyarilar.Count == 0
                ? "[Uyarı] yorumlama uyarisi yok."
                : OrtakDil.K("Belge uyarıları ({0} adet):", tumUyarilar.Count));
            // Distinct keeps first-occurrence order, so package warnings come before
            // interpretation, liquefaction, foundation and acceptance warnings.
            satirlar.AddRange(tumUyarilar.Distinct().Select(b => "  !" + b));
        }

        _ozetKutu.Text = ValueConverter.JoinLines(satirlar);
        // The button state follows the package passed in, not the provider. A caller passing null
        // disables generation even if _paket would return a package.
        _uretButonu.Enabled = paket is not null;
        // Uses the stored path rather than the package, so the label survives a switch between
        // packages.
        _klasorLabel.Text = _sonRaporYolu is null
            ? OrtakDil.C("Henüz üretilmedi.")
            : OrtakDil.K("Son rapor: {0}", _sonRaporYolu);
    }

    /// <summary>
    /// Click handler bound in Kur. It ignores sender and arguments and runs the same path as a
    /// programmatic RaporUret call.
    /// </summary>
    private void Uret(object? sender, EventArgs e) => RaporUret();

    /// <summary>
    /// Hazır hesap paketinden ODT'yi CptRaporAkisi üzerinden üretir;
    /// başarısızlıkta bilgi verir.
    /// </summary>
    public void RaporUret()
    {
        // The provider is read again here rather than reusing the value given to Goster, so
        // generation always uses the current package.
        var proje = _proje?.Invoke();
        var paket = _paket?.Invoke();
        if (proje is null || paket is null)
        {
            MessageDialog.Show(
                this,
                "Önce geçerli bir CPT hesabı üretin.",
                "QuadeLin.CPT",
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
            return;
        }

        RaporSonucu sonuc;
        try
        {
            // Only the project and the progress callback are passed. The package read above is
            // used only for the refresh at the end.
            sonuc = CptRaporAkisi.Uret(this, proje, null, null, null, Durum);
        }
        catch (Exception istisna)
        {
            // Any exception from generation is shown to the user and reported through the status
            // callback. The stored path and the screen are left unchanged.
            MessageDialog.Show(
                this,
                OrtakDil.K("Rapor oluşturulamadı: {0}", istisna.Message),
                "QuadeLin.CPT",
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
            _durum?.Invoke(OrtakDil.C("Rapor üretilemedi."));
            return;
        }

        // A null result or one with Basarili false keeps the earlier path, but the summary is
        // still rebuilt below.
        if (sonuc is { Basarili: true })
        {
            _sonRaporYolu = sonuc.Yol;
        }

        // Rebuilding puts the new path into the label and clears a stale note if the freshness
        // callback now returns true.
        Goster(paket);
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Child controls are released by base.Dispose through the Controls collection. Only
            // the container needs explicit disposal here.
            components?.Dispose();
        }

        base.Dispose(disposing);
    }

    private void Kur()
    {
        components = new System.ComponentModel.Container();
        _ustPanel = new Panel();
        _ozetLabel = new Label();
        _uretButonu = new Button();
        _klasorLabel = new Label();
        _ozetBaslik = new Label();
        _ozetKutu = new TextBox();
        // Layout is suspended while properties are set, so the panel and control are not laid out
        // repeatedly. The calls at the end resume it.
        _ustPanel.SuspendLayout();
        SuspendLayout();

        _ustPanel.Controls.Add(_klasorLabel);
        _ustPanel.Controls.Add(_uretButonu);
        _ustPanel.Controls.Add(_ozetLabel);
        _ustPanel.BackColor = Color.FromArgb(242, 246, 249);
        _ustPanel.Dock = DockStyle.Top;
        _ustPanel.Height = 96;
        _ustPanel.Name = "9dU~~ǇƤ̷Ƕҳ RҿғİR͸Ҷ";
        _ustPanel.Padding = new Padding(12);

        _ozetLabel.AutoSize = true;
        _ozetLabel.Font = new Font("Segoe UI", 9.5F);
        _ozetLabel.ForeColor = Color.FromArgb(28, 86, 148);
        _ozetLabel.Location = new Point(12, 12);
        _ozetLabel.Name = "9dC~X";
        _ozetLabel.Text = "Rapor özeti ekranın altındaki metinden belgelenen özetle aynı hesap paketine kurulur. Belgeyi üretmek için 'ODT Üret' düğmesini kullanın.";

        _uretButonu.BackColor = Color.FromArgb(75, 176, 80);
        _uretButonu.FlatAppearance.BorderSize = 0;
        _uretButonu.FlatStyle = FlatStyle.Flat;
        _uretButonu.Font = new Font("Segoe UI", 9F);
        _uretButonu.ForeColor = Color.White;
        _uretButonu.Location = new Point(12, 44);
        _uretButonu.Name = "9dU~~ǇƤ̷Ƕҳ ڡǣó";
        _uretButonu.Size = new Size(220, 34);
        _uretButonu.Text = "ODT Üret";
        _uretButonu.UseVisualStyleBackColor = false;
        _uretButonu.Click += Uret;

        _klasorLabel.Font = new Font("Consolas", 9F);
        _klasorLabel.ForeColor = Color.FromArgb(118, 126, 136);
        _klasorLabel.Location = new Point(244, 52);
        _klasorLabel.Name = "9dU~~ǇƤ̷Ƕҳ պŵ˭";
        _klasorLabel.Size = new Size(900, 20);
        _klasorLabel.Text = "Henüz üretilmedi.";

        _ozetBaslik.Padding = new Padding(8, 0, 0, 0);
        _ozetBaslik.Dock = DockStyle.Top;
        _ozetBaslik.Font = new Font("Segoe UI", 9F);
        _ozetBaslik.ForeColor = Color.FromArgb(28, 86, 148);
        _ozetBaslik.Name = "9dU~~ǇƤ̷Ƕҳ ѥȣѭҿ";
        _ozetBaslik.Height = 28;
        _ozetBaslik.Text = "Belge özeti (ODT'nin ekranda son hali)";
        _ozetBaslik.TextAlign = ContentAlignment.MiddleLeft;

        _ozetKutu.Font = new Font("Consolas", 9F);
        _ozetKutu.Dock = DockStyle.Fill;
        _ozetKutu.Multiline = true;
        _ozetKutu.Name = "9dU~~ǇƤ̷Ƕҳ óʹ";
        _ozetKutu.ReadOnly = true;
        _ozetKutu.BackColor = Color.White;
        _ozetKutu.ScrollBars = ScrollBars.Vertical;

        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(247, 248, 250);
        // WinForms docks controls in reverse order of addition. The top panel is docked first at
        // the very top, the title goes below it, and the text box fills the rest.
        Controls.Add(_ozetKutu);
        Controls.Add(_ozetBaslik);
        Controls.Add(_ustPanel);
        Font = new Font("Segoe UI", 9F);
        Name = "9dU~~Ƕҳ ҷƨÿ";
        Size = new Size(1200, 760);
        // Layout resumes on the inner panel before the outer control, so the panel's size is
        // settled before the outer docking pass.
        _ustPanel.ResumeLayout(false);
        _ustPanel.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Relays progress text from CptRaporAkisi to the bound status callback. Before Bagla it does
    /// nothing.
    /// </summary>
    private void Durum(string metin) => _durum?.Invoke(metin);
}
