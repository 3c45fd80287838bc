/*
 * Lists every entry of Ek6Lejant.Tumu, filtered by the search text, and draws a preview of the
 * selected entry. Load fills the list with no filter, each keystroke rebuilds it, and selection
 * changes redraw the preview. SeciliId changes only through the OK button, a double click or the
 * clear button, so cancelling returns the Id the dialog was opened with.
 */
using System.Drawing;
using System.Windows.Forms;
using VeriRaporu.Cizim;
using VeriRaporu.Litoloji;

namespace VeriRaporu.Ui;

/// <summary>
/// Ek 6 kaya lejantını arayıp seçen pencere. Sol liste, sağda önizleme.
/// Seçilen lejant Id'si <see cref="SeciliId"/>'de.
/// </summary>
public sealed partial class LejantSecimPenceresi : Form
{
    private readonly string _mevcutId;
    private string _seciliId = string.Empty;

    public LejantSecimPenceresi(string mevcutId)
    {
        InitializeComponent();
        // A null Id becomes empty, so the comparison in Listele never sees null.
        _mevcutId = mevcutId ?? string.Empty;
        SeciliId = _mevcutId;
    }

    /// <summary>Pencere kapatılınca seçilen lejant Id'si; seçim temizlenirse boş.</summary>
    public string SeciliId
    {
        get => _seciliId;
        private set => _seciliId = value;
    }

    private void Ac(object? sender, EventArgs e)
    {
        Listele(string.Empty);
        Dialogs.FormDecorator.Uygula(this);
        _aramaKutu.Focus();
    }

    private void Listele(string filtre)
    {
        _liste.BeginUpdate();
        _liste.Items.Clear();
        // An empty or all-blank filter keeps every entry. Kod is matched ordinally, while the name
        // fields use culture-aware matching.
        string f = filtre.Trim();
        foreach (LejantKaydi k in Ek6Lejant.Tumu)
        {
            if (f.Length > 0
                && !k.Kod.Contains(f, StringComparison.OrdinalIgnoreCase)
                && !k.Ad.Contains(f, StringComparison.CurrentCultureIgnoreCase)
                && !k.RenkAdi.Contains(f, StringComparison.CurrentCultureIgnoreCase))
            {
                continue;
            }
            var it = new ListViewItem(new[] { k.Kod, QuadeLin.Ortak.OrtakDil.Metin(k.Ad), QuadeLin.Ortak.OrtakDil.Metin(k.RenkAdi), k.Sayfa.ToString() })
            {
                Tag = k
            };
            // Satır zeminini lejant renginin beyaza doğru açılmış tonu yap
            var (r, g, b) = k.Rgb;
            // Each channel is averaged with two parts white. For example, r=0 gives 170 and r=255
            // stays 255, so dark legends get a readable background.
            it.BackColor = Color.FromArgb(255, (r + 510) / 3, (g + 510) / 3, (b + 510) / 3);
            // Reselects the current choice after each rebuild. Filtering it out leaves no
            // selection and an empty preview.
            if (k.Id == SeciliId) it.Selected = true;
            _liste.Items.Add(it);
        }
        _liste.EndUpdate();
        if (_liste.SelectedItems.Count > 0) _liste.SelectedItems[0].EnsureVisible();
        GuncelleOnizleme();
    }

    private void GuncelleOnizleme()
    {
        // The old bitmap is detached before disposal, so the PictureBox never paints a disposed
        // image.
        Image? eski = _onizleme.Image;
        _onizleme.Image = null;
        eski?.Dispose();

        if (_liste.SelectedItems.Count == 0 || _liste.SelectedItems[0].Tag is not LejantKaydi k)
        {
            _onizlemeAd.Text = "—";
            return;
        }
        _onizlemeAd.Text = $"{k.Kod} — {QuadeLin.Ortak.OrtakDil.Metin(k.Ad)} — {QuadeLin.Ortak.OrtakDil.Metin(k.RenkAdi)}";

        try
        {
            // Önizleme için 40×30mm'lik bir orta desen: yüzey doldurma
            var sayfa = new CizimSayfasi { GenislikMm = 40, YukseklikMm = 30 };
            sayfa.Komutlar.Add(new Tarama("6", 2, 2, 36, 26, k.Id, k.Rgb));
            var bmp = new Bitmap(200, 150);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                // At 5 px/mm, the 40×30 mm page fills the 200×150 bitmap exactly.
                LogCizici.Ciz(g, sayfa, 5f);  // 5 px/mm önizleme
            }
            _onizleme.Image = bmp;
        }
        catch
        {
            // If drawing fails, the preview stays blank instead of raising an error.
            _onizleme.Image = null;
        }
    }

    private void ListeyeGor(object? sender, EventArgs e) => Listele(_aramaKutu.Text);

    private void SeciliDegisti(object? sender, EventArgs e) => GuncelleOnizleme();

    private void CiftTik(object? sender, EventArgs e) => Tut(sender, e);

    private void Tut(object? sender, EventArgs e)
    {
        // With nothing selected, OK does nothing and the dialog stays open.
        if (_liste.SelectedItems.Count == 0 || _liste.SelectedItems[0].Tag is not LejantKaydi k) return;
        SeciliId = k.Id;
        DialogResult = DialogResult.OK;
        Close();
    }

    private void Temizle(object? sender, EventArgs e)
    {
        // Clearing still returns OK, so callers read an empty SeciliId as no legend.
        SeciliId = string.Empty;
        DialogResult = DialogResult.OK;
        Close();
    }
}
