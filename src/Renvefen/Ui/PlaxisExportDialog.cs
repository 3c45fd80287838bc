/*
 * Collects PLAXIS 2D export options, mirroring them to and from a settings object that lives
 * beyond the dialog. The constructor builds the controls first, then fills their texts and loads
 * the saved settings into them. Uret writes the controls back into the settings, calls
 * PlaxisExport.Build, and either reports the failure or blockers in place or copies the script to
 * the clipboard, leaving the form open. Closing the form by any route writes the controls back
 * again. AyarDegisti accumulates whether any write-back changed a value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

/// <summary>
/// PLAXIS 2D aktarimi: secenekler bu pencerede sorulur, uretilen betik panoya kopyalanir.
/// </summary>
public sealed class PlaxisExportDialog : Form {
    private readonly SlopeModel modeli;
    private readonly PlaxisAktarimAyarlari ayarlar;
    private readonly string baslik;
    /// <summary>
    /// When false, Modifier returns the generated script unchanged and adds no header.
    /// </summary>
    private static readonly bool BasligiEkle;

    private System.ComponentModel.IContainer? components;
    /// <summary>
    /// The control fields start as null! and are created in KuranBirTurlu, which the constructor
    /// must call before any method that touches them.
    /// </summary>
    private Label zeminEtiketi = null!;
    private ComboBox zeminTuru = null!;
    private Label atkEtiketi = null!;
    private ComboBox atkTuru = null!;
    private Label atkAciklama = null!;
    private CheckBox zeminKismi = null!;
    private CheckBox yukAlgi = null!;
    private CheckBox eksenNodu = null!;
    private CheckBox suTablo = null!;
    private CheckBox asama = null!;
    private Label agEtiketi = null!;
    private TextBox agYog = null!;
    private Button uretDugmesi = null!;
    private Button kapatDugmesi = null!;
    private Label hata = null!;

    /// <summary>Kullanici Tamam dediginde ayarlar guncel degerlerle geri yazildi mi.</summary>
    public bool AyarDegisti { get; private set; }

    /// <summary>Uretme sonrasi da acik kalir: hata mesaji, pano ve secenekler
    /// bu turda kontrol edilebilsin diye "Tamam" kapatmak zorunda degil.</summary>
    public PlaxisExportDialog(SlopeModel model, string title, PlaxisAktarimAyarlari? ayarlar = null) {
        modeli = model;
        // With null, a private settings object is used; no member exposes it, so the edited values
        // then live only inside this dialog.
        this.ayarlar = ayarlar ?? new PlaxisAktarimAyarlari();
        baslik = title;
        // This order is required: EtiketleriDoldur and AyarlariYansit dereference controls that
        // exist only after KuranBirTurlu runs.
        KuranBirTurlu();
        Text = U.Pick("PLAXIS 2D aktarımı", "PLAXIS 2D export");
        EtiketleriDoldur();
        AyarlariYansit();
    }

    private string Baslik => baslik;

    /// <summary>Etiketleri ve secim listelerini arayuz diline gore doldurur.</summary>
    private void EtiketleriDoldur() {
        zeminEtiketi.Text = U.Pick("Zemin modeli:", "Soil model:");
        // Items are appended, so calling this twice would duplicate them. Index 0 stands for soil
        // model 2 and index 1 for model 3, as mapped in AyarlariYansit and AyarlariOku.
        zeminTuru.Items.AddRange(new object[] { U.Pick("Model 2 (varsayılan)", "Model 2 (default)"), "Model 3" });
        atkEtiketi.Text = U.Pick("Destek biçimi:", "Support mode:");
        // Five entries whose positions are cast directly to and from PlaxisSupportMode, so their
        // order must follow that enum's values.
        atkTuru.Items.AddRange(new object[] { U.Pick("Biçim 1", "Mode 1"), "Mode 2", "Mode 3", U.Pick("Biçim 4", "Mode 4"), "Mode 5" });
        atkAciklama.Text = U.Pick("Desteklerin PLAXIS'e aktarılma biçimi", "How supports are exported to PLAXIS");
        zeminKismi.Text = U.Pick("Destekleri aktar", "Export supports");
        yukAlgi.Text = U.Pick("Yükleri aktar", "Export loads");
        eksenNodu.Text = U.Pick("Dayanma yapısını plate olarak aktar", "Export retaining structure as plate");
        suTablo.Text = U.Pick("Su tablasını aktar", "Export water table");
        asama.Text = U.Pick("Aşamaları aktar", "Export phases");
        agEtiketi.Text = U.Pick("Ağ yoğunluğu:", "Mesh density:");
        uretDugmesi.Text = U.Pick("Betiği üret ve kopyala", "Build and copy script");
        kapatDugmesi.Text = U.Pick("Kapat", "Close");
    }

    /// <summary>
    /// The support-mode list is usable only while supports are being exported.
    /// </summary>
    private void ZemindAtikCalistir(object? sender, EventArgs e) => atkTuru.Enabled = zeminKismi.Checked;
    /// <summary>
    /// Runs for every close route, including Kapat, Esc through CancelButton and the title bar, so
    /// edits are written back even without pressing the build button.
    /// </summary>
    private void KapanisaOnayla(object? sender, FormClosingEventArgs e) => AyarlariOku();

    /// <summary>Pencere acilirken kaydedilmis aktarim ayarlarini yansitir.</summary>
    private void AyarlariYansit() {
        // A saved model 3 selects index 1; any other number, including an unexpected one, shows
        // model 2.
        zeminTuru.SelectedIndex = ayarlar.ZeminModeli == 3 ? 1 : 0;
        int s = (int)ayarlar.DestekBicimi;
        // Out-of-range stored values fall back to the first mode; a value of 7 or -1 selects index
        // 0.
        atkTuru.SelectedIndex = s >= 0 && s < atkTuru.Items.Count ? s : 0;
        zeminKismi.Checked = ayarlar.Destekler;
        // Needed explicitly because setting Checked to its current value, false by default, raises
        // no CheckedChanged event.
        atkTuru.Enabled = zeminKismi.Checked;
        yukAlgi.Checked = ayarlar.Yukler;
        eksenNodu.Checked = ayarlar.DayanmaPlate;
        suTablo.Checked = ayarlar.SuTablasi;
        asama.Checked = ayarlar.Asamalar;
        agYog.Text = ayarlar.AgYogunlugu.ToString("0.###", CultureInfo.CurrentCulture);
    }

    /// <summary>Penceredeki secenekleri kaydedilir ayar nesnesine geri yazar.</summary>
    private void AyarlariOku() {
        int zemin = zeminTuru.SelectedIndex == 1 ? 3 : 2;
        // SelectedIndex -1, meaning nothing is selected, is clamped to mode 0.
        PlaxisSupportMode atk = (PlaxisSupportMode)Math.Max(0, atkTuru.SelectedIndex);
        // Unparseable, zero or negative text falls back to 0.06.
        double agYog = Sayi(this.agYog.Text, 0.06);
        // Computed before the assignments below, since it compares the new control values with the
        // old stored ones. The mesh density uses a 1e-12 tolerance so parse round-off does not
        // count as a change.
        bool degisti = zemin != ayarlar.ZeminModeli || atk != ayarlar.DestekBicimi
            || zeminKismi.Checked != ayarlar.Destekler || yukAlgi.Checked != ayarlar.Yukler
            || eksenNodu.Checked != ayarlar.DayanmaPlate || suTablo.Checked != ayarlar.SuTablasi
            || asama.Checked != ayarlar.Asamalar
            || Math.Abs(agYog - ayarlar.AgYogunlugu) > 1e-12;

        ayarlar.ZeminModeli = zemin;
        ayarlar.DestekBicimi = atk;
        ayarlar.Destekler = zeminKismi.Checked;
        ayarlar.Yukler = yukAlgi.Checked;
        ayarlar.DayanmaPlate = eksenNodu.Checked;
        ayarlar.SuTablasi = suTablo.Checked;
        ayarlar.Asamalar = asama.Checked;
        ayarlar.AgYogunlugu = agYog;
        AyarDegisti |= degisti;
    }

    private void Uret(object? sender, EventArgs e) {
        // Written back first so the script reflects the current controls. AyarDegisti is updated
        // even if the build then fails.
        AyarlariOku();
        PlaxisExportResult result;
        try {
            result = PlaxisExport.Build(modeli, ayarlar.Secenekler(Baslik));
        } catch (Exception ex) {
            hata.ForeColor = Color.FromArgb(160, 50, 30);
            hata.Text = U.Pick("PLAXIS aktarımı oluşturulamadı: ", "PLAXIS export could not be built: ") + ex.Message;
            return;
        }
        // Blockers are listed one per line, each with a bullet prefix, in a warning box in
        // addition to the red status text.
        if (!result.Produced) {
            hata.ForeColor = Color.FromArgb(160, 50, 30);
            hata.Text = U.Pick("PLAXIS aktarımı üretilmedi; temas/durum penceresini düzeltip tekrar deneyin.",
                               "PLAXIS export was not produced; fix the reported problems and try again.");
            QuadeLin.Ortak.Mesaj.Goster(string.Join(Environment.NewLine, result.Blockers.Select(b => "• " + b)), U.Pick("PLAXIS aktarımı üretilmedi", "PLAXIS export not produced"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        try {
            // Clipboard access can throw, for instance while another process holds the clipboard,
            // so the error is reported in the label rather than escaping the click handler.
            Clipboard.SetText(Modifier(result));
            hata.ForeColor = Color.FromArgb(31, 56, 100);
            hata.Text = U.Pick("Betik panoya kopyalandı — PLAXIS'te python_commands() üzerine yapıştırın.",
                               "Script copied to the clipboard — paste it into python_commands() in PLAXIS.");
        } catch (Exception ex) {
            hata.ForeColor = Color.FromArgb(160, 50, 30);
            hata.Text = U.Pick("Panoya kopyalanamadı: ", "Could not copy to the clipboard: ") + ex.Message;
        }
    }

    /// <summary>Panoya konacak betik; istenirse basina ASCII'ye indirgenmis
    /// bir aciklama basligi eklenir.</summary>
    private static string Modifier(PlaxisExportResult result) {
        if (!BasligiEkle) return result.Script;
        var uyari = new List<string> { "# PLAXIS 2D export • " + DateTime.Now.ToString("dd.MM.yyyy HH:mm") + " GeoteknikPro" };
        foreach (var w in result.Warnings) uyari.Add("# ⚠ " + w);
        var bastir = Yekle(string.Join("\n", uyari));
        return string.Join(Environment.NewLine, bastir.Split('\n').Select(SadeceRapor)) + Environment.NewLine + result.Script;
    }

    /// <summary>
    /// Reduces text to ASCII. Turkish letters, curly quotes, en and em dashes, ν and φ get fixed
    /// replacements, and every other non-ASCII char becomes "?". For example, "Ağ yoğunluğu"
    /// becomes "Ag yogunlugu", and a character outside the BMP becomes "??" because each UTF-16
    /// half is replaced.
    /// </summary>
    private static string SadeceRapor(string s) {
        var o = new System.Text.StringBuilder(s.Length);
        foreach (char ch in s) {
            o.Append(ch switch {
                'ç' => "c", 'Ç' => "C", 'ğ' => "g", 'Ğ' => "G", 'ı' => "i", 'İ' => "I",
                'ö' => "o", 'Ö' => "O", 'ş' => "s", 'Ş' => "S", 'ü' => "u", 'Ü' => "U",
                '“' or '”' => "\"", '‘' or '’' => "'", '–' or '—' => "-", 'ν' => "n", 'φ' => "f",
                _ => ch < 128 ? ch.ToString() : "?"
            });
        }
        return o.ToString();
    }

    /// <summary>Ingilizce arayuzde '#' ile baslayan yorum satirlarini ceviri tablosundan gecirir.</summary>
    private static string Yekle(string rapor) {
        // A no-op unless OrtakDil.IngilizceMi is set; null or empty input is returned as given.
        if (!OrtakDil.IngilizceMi || string.IsNullOrEmpty(rapor)) return rapor;
        string[] alani = rapor.Split('\n');
        for (int i = 0; i < alani.Length; i++) {
            string satir = alani[i].TrimEnd('\r');
            string bas = satir.TrimStart();
            if (!bas.StartsWith('#')) continue;
            // sira is the index just past the '#'. For "  # abc", satir is 7 chars long and bas is
            // "# abc" (5 chars), so sira = 3, satir[..3] is "  #", metin is " abc" and girinti is
            // " ".
            int sira = satir.Length - bas.Length + 1; // ilk karakter # oldugu icin +1
            string metin = satir[sira..];
            string girinti = metin.Length - metin.TrimStart().Length > 0 ? metin[..(metin.Length - metin.TrimStart().Length)] : "";
            // Only the trimmed text goes to OrtakDil.Metin. The indentation before and after '#'
            // is kept, but trailing spaces on the line are dropped.
            string gelenTR = OrtakDil.Metin(metin.Trim());
            alani[i] = satir[..sira] + girinti + gelenTR + (alani[i].EndsWith('\r') ? "\r" : "");
        }
        return string.Join('\n', alani);
    }

    /// <summary>
    /// Same two-step parse as elsewhere, current culture then comma-to-point invariant, but a
    /// result must also be positive. "0,08" in a '.'-decimal culture gives 0.08, while "0" or "-1"
    /// gives the default.
    /// </summary>
    private static double Sayi(string deger, double varsayilan)
        => double.TryParse(deger, NumberStyles.Float, CultureInfo.CurrentCulture, out double d) && d > 0
            ? d
            : double.TryParse(deger.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d > 0
                ? d
                : varsayilan;

    /// <summary>
    /// Disposes the designer container if one exists; the controls themselves are disposed through
    /// the base Form's Controls collection.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and lays out every control inside SuspendLayout/ResumeLayout, and hooks the events:
    /// supports checkbox toggling, the build click and form closing. The Turkish texts set here are
    /// replaced by EtiketleriDoldur right after.
    /// </summary>
    private void KuranBirTurlu() {
        zeminEtiketi = new Label();
        zeminTuru = new ComboBox();
        atkEtiketi = new Label();
        atkTuru = new ComboBox();
        atkAciklama = new Label();
        zeminKismi = new CheckBox();
        yukAlgi = new CheckBox();
        eksenNodu = new CheckBox();
        suTablo = new CheckBox();
        asama = new CheckBox();
        agEtiketi = new Label();
        agYog = new TextBox();
        uretDugmesi = new Button();
        kapatDugmesi = new Button();
        hata = new Label();
        SuspendLayout();
        // zeminEtiketi
        zeminEtiketi.Location = new Point(14, 17);
        zeminEtiketi.Name = "zeminEtiketi";
        zeminEtiketi.Size = new Size(150, 22);
        zeminEtiketi.TabIndex = 0;
        zeminEtiketi.Text = "Zemin modeli:";
        // zeminTuru
        zeminTuru.DropDownStyle = ComboBoxStyle.DropDownList;
        zeminTuru.Location = new Point(170, 14);
        zeminTuru.Name = "zeminTuru";
        zeminTuru.Size = new Size(284, 24);
        zeminTuru.TabIndex = 1;
        // atkEtiketi
        atkEtiketi.Location = new Point(14, 49);
        atkEtiketi.Name = "atkEtiketi";
        atkEtiketi.Size = new Size(150, 22);
        atkEtiketi.TabIndex = 2;
        atkEtiketi.Text = "Destek biçimi:";
        // atkTuru
        atkTuru.DropDownStyle = ComboBoxStyle.DropDownList;
        atkTuru.Location = new Point(170, 46);
        atkTuru.Name = "atkTuru";
        atkTuru.Size = new Size(284, 24);
        atkTuru.TabIndex = 3;
        // atkAciklama
        atkAciklama.ForeColor = Color.FromArgb(130, 128, 122);
        atkAciklama.Location = new Point(170, 74);
        atkAciklama.Name = "atkAciklama";
        atkAciklama.Size = new Size(290, 30);
        atkAciklama.TabIndex = 4;
        atkAciklama.Text = "Desteklerin PLAXIS'e aktarılma biçimi";
        // zeminKismi
        zeminKismi.Location = new Point(14, 108);
        zeminKismi.Name = "zeminKismi";
        zeminKismi.Size = new Size(440, 22);
        zeminKismi.TabIndex = 5;
        zeminKismi.Text = "Destekleri aktar";
        zeminKismi.CheckedChanged += ZemindAtikCalistir;
        // yukAlgi
        yukAlgi.Location = new Point(14, 132);
        yukAlgi.Name = "yukAlgi";
        yukAlgi.Size = new Size(440, 22);
        yukAlgi.TabIndex = 6;
        yukAlgi.Text = "Yükleri aktar";
        // eksenNodu
        eksenNodu.Location = new Point(14, 156);
        eksenNodu.Name = "eksenNodu";
        eksenNodu.Size = new Size(440, 22);
        eksenNodu.TabIndex = 7;
        eksenNodu.Text = "Dayanma yapısını plate olarak aktar";
        // suTablo
        suTablo.Location = new Point(14, 180);
        suTablo.Name = "suTablo";
        suTablo.Size = new Size(440, 22);
        suTablo.TabIndex = 8;
        suTablo.Text = "Su tablasını aktar";
        // asama
        asama.Location = new Point(14, 204);
        asama.Name = "asama";
        asama.Size = new Size(440, 22);
        asama.TabIndex = 9;
        asama.Text = "Aşamaları aktar";
        // agEtiketi
        agEtiketi.Location = new Point(14, 235);
        agEtiketi.Name = "agEtiketi";
        agEtiketi.Size = new Size(150, 22);
        agEtiketi.TabIndex = 10;
        agEtiketi.Text = "Ağ yoğunluğu:";
        // agYog
        agYog.Location = new Point(170, 232);
        agYog.Name = "agYog";
        agYog.Size = new Size(70, 22);
        agYog.TabIndex = 11;
        // uretDugmesi
        uretDugmesi.Location = new Point(14, 266);
        uretDugmesi.Name = "uretDugmesi";
        uretDugmesi.Size = new Size(170, 30);
        uretDugmesi.TabIndex = 12;
        uretDugmesi.Text = "Betiği üret ve kopyala";
        uretDugmesi.Click += Uret;
        // kapatDugmesi
        kapatDugmesi.DialogResult = DialogResult.OK;
        kapatDugmesi.Location = new Point(192, 266);
        kapatDugmesi.Name = "kapatDugmesi";
        kapatDugmesi.Size = new Size(90, 30);
        kapatDugmesi.TabIndex = 13;
        kapatDugmesi.Text = "Kapat";
        // hata
        hata.ForeColor = Color.FromArgb(31, 56, 100);
        hata.Location = new Point(14, 304);
        hata.Name = "hata";
        hata.Size = new Size(446, 36);
        hata.TabIndex = 14;
        // PlaxisExportDialog
        AcceptButton = uretDugmesi;
        CancelButton = kapatDugmesi;
        ClientSize = new Size(470, 348);
        Controls.Add(zeminEtiketi);
        Controls.Add(zeminTuru);
        Controls.Add(atkEtiketi);
        Controls.Add(atkTuru);
        Controls.Add(atkAciklama);
        Controls.Add(zeminKismi);
        Controls.Add(yukAlgi);
        Controls.Add(eksenNodu);
        Controls.Add(suTablo);
        Controls.Add(asama);
        Controls.Add(agEtiketi);
        Controls.Add(agYog);
        Controls.Add(uretDugmesi);
        Controls.Add(kapatDugmesi);
        Controls.Add(hata);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "PlaxisExportDialog";
        StartPosition = FormStartPosition.CenterParent;
        Text = "PLAXIS 2D aktarımı";
        FormClosing += KapanisaOnayla;
        ResumeLayout(false);
        PerformLayout();
    }
}
