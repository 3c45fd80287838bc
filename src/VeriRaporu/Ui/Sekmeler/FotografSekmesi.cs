/*
 * Lists the project's photos in a multi-select list and shows an editor and a preview for the
 * current selection. Edits to group, title, drilling/pit link and core box number are written back
 * to every selected Fotograf. Yukle rebuilds the link choices and rows from _durum.Proje and then
 * calls SecimiGoster, which reads the selection back into the editor. A photo's link is not stored
 * on the photo: its Kimlik sits in a drilling's or pit's FotografKimlikleri list. While
 * _yukleniyor is raised, the change handlers return early, so filling controls from code never
 * writes back to the model. Added image files are downscaled, re-encoded as JPEG and kept as
 * base64.
 */
using System.Drawing;
using System.Drawing.Imaging;
using QuadeLin.Ortak;
using VeriRaporu.Model;

namespace VeriRaporu.Ui.Sekmeler;

/// <summary>Fotoğraf kütüphanesi – gruplu fotoğraflar, sondaj/çukur bağı ve karot sandığı eşlemesi</summary>
public class FotografSekmesi : SekmeTabani
{
    /// <summary>
    /// Limit on the longest side in pixels, used by JpegBase64Olustur. A 4000x3000 image gives a
    /// ratio of 0.4 and comes out at 1600x1200.
    /// </summary>
    private const int BoyutLimiti = 1600;
    /// <summary>
    /// Drag-enter and drop compare each path's lowercased extension against these entries; the open
    /// dialog uses its own Filter instead.
    /// </summary>
    private static readonly string[] izinli = { Localization.UiText.LN(), Localization.UiText.lc(), Localization.UiText.Br(), Localization.UiText.lD() };

    private Panel fotoUstPanel = null!;
    private Label fotoBaslikLabel = null!;
    private Button btnEkle = null!;
    private Button btnSil = null!;
    private SplitContainer fotoAnaSplitter = null!;
    private ListView fotoListe = null!;
    private ColumnHeader fotoGrupKolon = null!;
    private ColumnHeader fotobaslikKolon = null!;
    private ColumnHeader fotodosyaKolon = null!;
    private ColumnHeader fotoKBKolon = null!;
    private PictureBox fotoBox = null!;
    private Panel fotoOzelPanel = null!;
    private Label fotogrupLabel = null!;
    private ComboBox fotoGrupCombo = null!;
    private Label fotobaslikLabel = null!;
    private TextBox fotobaslikBox = null!;
    private Label fotobagLabel = null!;
    private ComboBox fotosondajCombo = null!;
    private Label fotokareSandikLabel = null!;
    private ComboBox fotoSandikCombo = null!;
    private Label fotobiriktirLabel = null!;
    private OpenFileDialog dosyaAc = null!;

    /// <summary>
    /// Rebuilt by SecimiGoster from the selected rows, and every edit handler applies to each
    /// entry. Yukle restores the selection from it by Kimlik, so callers set it before calling
    /// Yukle.
    /// </summary>
    private List<Fotograf> secililer = new();

    public FotografSekmesi()
    {
        InitializeComponent();
        // With DropDownList only the fixed group items can be chosen, so IndexOf on a photo's
        // group returns -1 when that group is not among them.
        fotoGrupCombo.DropDownStyle = ComboBoxStyle.DropDownList;
    }

    /// <summary>Fotoğrafın bağlı olduğu sondaj / araştırma çukuru adı</summary>
    private string BagAdi(Fotograf af)
    {
        if (_durum == null) return Localization.UiText.be();
        // Drillings are searched before pits, so a Kimlik listed in both reports the drilling's
        // name. With no match, the fallback be() value is returned.
        string? ad = _durum.Proje.Sondajlar.FirstOrDefault(s => s.FotografKimlikleri.Contains(af.Kimlik))?.Ad
                     ?? _durum.Proje.Cukurlar.FirstOrDefault(c => c.FotografKimlikleri.Contains(af.Kimlik))?.Ad;
        return ad ?? Localization.UiText.be();
    }

    private ListViewItem SatirOlustur(Fotograf af)
    {
        string bu = BagAdi(af);
        // The first column joins the group, the link name if it is non-empty, and the box number
        // if it is above zero. The last column is whole KB: Bayt 153600 shows "150", and anything
        // under 1024 bytes shows "0".
        return new ListViewItem(new[] { af.Grup + (bu.Length > 0 ? Localization.UiText.P() + bu : Localization.UiText.be())
                                        + (af.SandikNo > 0 ? Localization.UiText.Lk() + af.SandikNo : Localization.UiText.be()),
                                        af.Baslik, af.DosyaAdi, (af.Bayt / 1024).ToString() }) { Tag = af };
    }

    public override void Yukle()
    {
        if (_durum == null) return;
        _yukleniyor = true;
        try
        {
            // Kimlik values are captured before the rows are cleared because the rows are replaced
            // by new ListViewItem objects.
            var secili = secililer.Select(f => f.Kimlik).ToHashSet();
            // bağ listesi: boş + tüm sondajlar + tüm çukurlar
            fotosondajCombo.Items.Clear();
            // This first entry is the no-link option. Its DisplayText is the same be() value that
            // BagAdi returns for unlinked photos, which lets SecimiGoster select it. The combo
            // displays GroupValue through ToString.
            fotosondajCombo.Items.Add(new GroupOption { DisplayText = Localization.UiText.be(), GroupValue = Localization.UiText.DI() });
            // Drillings and pits share one list. The selection handler resolves a name as a
            // drilling first, so a pit with a drilling's name cannot be targeted.
            foreach (var s in _durum.Proje.Sondajlar) fotosondajCombo.Items.Add(new GroupOption { DisplayText = s.Ad, GroupValue = s.Ad });
            foreach (var c in _durum.Proje.Cukurlar) fotosondajCombo.Items.Add(new GroupOption { DisplayText = c.Ad, GroupValue = c.Ad });
            fotoListe.BeginUpdate();
            fotoListe.Items.Clear();
            foreach (var af in _durum.Proje.Fotograflar)
            {
                var it = SatirOlustur(af);
                fotoListe.Items.Add(it);
                // Selecting here does not re-enter SecimiGoster, because the list handler sees
                // _yukleniyor and returns. SecimiGoster runs once after EndUpdate.
                if (secili.Contains(af.Kimlik)) it.Selected = true;
            }
            // When no previous selection survives, for example on first load or after a delete,
            // the first row is selected so the editor shows something.
            if (fotoListe.SelectedItems.Count == 0 && fotoListe.Items.Count > 0) fotoListe.Items[0].Selected = true;
            fotoListe.EndUpdate();
            SecimiGoster();
        }
        finally { _yukleniyor = false; }
    }

    /// <summary>Seçimdeki fotoğraf(lar)ın özellik + önizleme gösterimi</summary>
    private void SecimiGoster()
    {
        // The previous flag is restored rather than cleared because Yukle calls this while its own
        // flag is raised. Clearing it here would reopen write-back before Yukle finishes.
        bool onceki = _yukleniyor;
        _yukleniyor = true;
        try
        {
            secililer = fotoListe.SelectedItems.Cast<ListViewItem>().Select(it => it.Tag).OfType<Fotograf>().ToList();
            var tek = secililer.Count == 1 ? secililer[0] : null;
            fotoOzelPanel.Enabled = secililer.Count > 0;
            btnSil.Enabled = secililer.Count > 0;
            fotobaslikBox.Enabled = tek != null;
            // The old preview is detached from the PictureBox before it is disposed, so the
            // control never paints a disposed image.
            var eskiPrv = fotoBox.Image;
            fotoBox.Image = null;
            eskiPrv?.Dispose();
            if (secililer.Count == 0)
            {
                fotobaslikBox.Text = Localization.UiText.be();
                fotoGrupCombo.SelectedIndex = -1;
                fotosondajCombo.SelectedIndex = -1;
                SandikListesiniDoldur();
            }
            else
            {
                var gruplar = secililer.Select(f => f.Grup).Distinct().ToList();
                // A group is shown only when all selected photos share it. Mixed groups give -1,
                // which the group handler ignores.
                fotoGrupCombo.SelectedIndex = gruplar.Count == 1 ? fotoGrupCombo.Items.IndexOf(gruplar[0]) : -1;
                var baglar = secililer.Select(f => BagAdi(f)).Distinct().ToList();
                fotosondajCombo.SelectedIndex = baglar.Count == 1
                    ? Math.Max(0, fotosondajCombo.Items.Cast<GroupOption>().ToList().FindIndex(oge => oge.DisplayText == baglar[0])) : -1;
                SandikListesiniDoldur();
                // With several photos selected, the disabled title box shows a formatted count.
                // Because _yukleniyor is raised, this text is never saved as a title.
                fotobaslikBox.Text = tek?.Baslik ?? OrtakDil.K(Localization.UiText.LL(), secililer.Count);
                // A multi-selection previews its first selected photo.
                Fotograf onizle = tek ?? secililer[0];
                // Bad base64 or undecodable image data leaves the preview empty instead of
                // throwing out of the selection update.
                try
                {
                    using var ms = new MemoryStream(Convert.FromBase64String(onizle.Base64));
                    using var img = Image.FromStream(ms);
                    fotoBox.Image = new Bitmap(img); // kopya: akışa bağlı kalmaz
                }
                catch { fotoBox.Image = null; }
            }
        }
        finally { _yukleniyor = onceki; }
    }

    /// <summary>Seçililerin galeri satırlarını tazeler (grup/başlık değiştiyse)</summary>
    private void SeciliSatirlariTazele()
    {
        // Only the group and title cells are rewritten; the file name and size never change
        // through the editor.
        foreach (ListViewItem it in fotoListe.SelectedItems)
        {
            if (it.Tag is Fotograf af)
            {
                var yeni = SatirOlustur(af);
                it.SubItems[0].Text = yeni.SubItems[0].Text;
                it.SubItems[1].Text = yeni.SubItems[1].Text;
            }
        }
    }

    // --- galeri seçim / etiket / bağ / sandık ---

    private void fotoListe_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (_yukleniyor) return;
        SecimiGoster();
    }

    private void fotoGrupCombo_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // The -1 check skips programmatic clears and mixed selections, so groups are not
        // overwritten by a blank choice.
        if (_yukleniyor || secililer.Count == 0 || fotoGrupCombo.SelectedIndex < 0) return;
        string grup = Convert.ToString(fotoGrupCombo.SelectedItem) ?? Localization.UiText.Ll();
        foreach (var af in secililer) af.Grup = grup;
        SeciliSatirlariTazele();
        Degisti();
    }

    private void fotosondajCombo_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // SelectedItem must be a GroupOption; a cleared combo (index -1) leaves the model
        // untouched.
        if (_yukleniyor || _durum == null || secililer.Count == 0 || fotosondajCombo.SelectedItem is not GroupOption bagOge) return;
        foreach (var af in secililer)
        {
            // önce temizle (sondaj/çukur değiştirince eski yere kalmasın)
            foreach (var sd in _durum.Proje.Sondajlar) sd.FotografKimlikleri.Remove(af.Kimlik);
            foreach (var cz in _durum.Proje.Cukurlar) cz.FotografKimlikleri.Remove(af.Kimlik);
            // For the no-link entry the photo stays unlinked after the removal above.
            if (bagOge.DisplayText.Length != 0)
            {
                // A pit with the same Ad is used only when the drilling lookup returns null.
                var secSondaj = _durum.Proje.SondajBul(bagOge.DisplayText);
                if (secSondaj != null) secSondaj.FotografKimlikleri.Add(af.Kimlik);
                else _durum.Proje.Cukurlar.FirstOrDefault(c => c.Ad == bagOge.DisplayText)?.FotografKimlikleri.Add(af.Kimlik);
                // For a pit link secSondaj is null, so any box number is cleared. For a drilling
                // link the number is kept only if that drilling has a box with it.
                if (af.SandikNo > 0 && !(secSondaj?.KarotSandiklari.Any(k => k.No == af.SandikNo) ?? false))
                    af.SandikNo = 0; // yeni bağda bu sandık numarası yoksa temizle
            }
        }
        // The box list is refilled with the flag raised, so setting its SelectedIndex does not
        // trigger the box handler and rewrite box numbers.
        bool onceki = _yukleniyor;
        _yukleniyor = true;
        try { SandikListesiniDoldur(); }
        finally { _yukleniyor = onceki; }
        SeciliSatirlariTazele();
        Degisti();
    }

    /// <summary>Tek bir sondaja bağlıysa karot sandık numaralarını listeler</summary>
    private void SandikListesiniDoldur()
    {
        fotoSandikCombo.Items.Clear();
        fotoSandikCombo.Items.Add(new SandboxOption { BoxNo = 0, Label = Localization.UiText.DI() });
        // Real boxes are listed only when all selected photos share one link that resolves to a
        // drilling. Pits, mixed links and an empty selection leave only the zero option.
        var bilgn = secililer.Select(f => BagAdi(f)).Distinct().ToList();
        var sondaj = _durum != null && bilgn.Count == 1 ? _durum.Proje.SondajBul(bilgn[0]) : null;
        if (sondaj != null)
            foreach (var s in sondaj.KarotSandiklari.OrderBy(k => k.No))
                fotoSandikCombo.Items.Add(new SandboxOption { BoxNo = s.No, Label = OrtakDil.K(Localization.UiText.LM(), s.No, s.UstM, s.AltM) });
        // The combo is enabled only when there is at least one real box besides the zero option.
        fotoSandikCombo.Enabled = fotoSandikCombo.Items.Count > 1;
        var sandikDegerleri = secililer.Select(f => f.SandikNo).Distinct().ToList();
        // Mixed box numbers give -1. A single SandikNo that is not in the list falls back to index
        // 0, the no-box option.
        fotoSandikCombo.SelectedIndex = secililer.Count == 0 ? -1
            : sandikDegerleri.Count == 1 ? Math.Max(0, fotoSandikCombo.Items.Cast<SandboxOption>().ToList().FindIndex(oge => oge.BoxNo == sandikDegerleri[0])) : -1;
    }

    private void fotoSandikCombo_SelectedIndexChanged(object? sender, EventArgs e)
    {
        if (_yukleniyor || secililer.Count == 0 || fotoSandikCombo.SelectedItem is not SandboxOption secenek) return;
        foreach (var af in secililer)
        {
            af.SandikNo = secenek.BoxNo;
            // Choosing a real box also sets the group to the Lm() item; choosing 0 keeps the
            // existing group.
            if (secenek.BoxNo > 0) af.Grup = Localization.UiText.Lm();
        }
        bool onceki = _yukleniyor;
        _yukleniyor = true;
        try
        {
            // The group combo is resynced with the flag raised so the group handler does not write
            // groups back a second time.
            var grup = secililer.Select(f => f.Grup).Distinct().ToList();
            fotoGrupCombo.SelectedIndex = grup.Count == 1 ? fotoGrupCombo.Items.IndexOf(grup[0]) : -1;
        }
        finally { _yukleniyor = onceki; }
        SeciliSatirlariTazele();
        Degisti();
    }

    private void fotobaslikBox_TextChanged(object? sender, EventArgs e)
    {
        if (_yukleniyor || secililer.Count != 1) return; // toplu fotoğrafta başlık alanı pasif
        // The text is trimmed before saving, so leading and trailing spaces are not stored; the
        // box text itself is left as typed.
        secililer[0].Baslik = fotobaslikBox.Text.Trim();
        SeciliSatirlariTazele();
        Degisti();
    }

    private void btnEkle_Click(object? sender, EventArgs e)
    {
        if (_durum == null) return;
        // The dialog allows multiple files, so FileNames can hold several paths.
        if (dosyaAc.ShowDialog(this) != DialogResult.OK) return;
        FotograflariEkle(dosyaAc.FileNames);
    }

    private void fotoListe_DragEnter(object? sender, DragEventArgs e)
    {
        bool varYol = e.Data?.GetDataPresent(DataFormats.FileDrop) ?? false;
        // Copy is offered if any dropped path has an allowed extension. DragDrop then keeps only
        // those paths.
        e.Effect = varYol && e.Data!.GetData(DataFormats.FileDrop) is string[] yollar
                   && yollar.Any(y => izinli.Contains(Path.GetExtension(y).ToLowerInvariant())) ? DragDropEffects.Copy : DragDropEffects.None;
    }

    private void fotoListe_DragDrop(object? sender, DragEventArgs e)
    {
        if (e.Data?.GetData(DataFormats.FileDrop) is not string[] yollar) return;
        FotograflariEkle(yollar.Where(y => izinli.Contains(Path.GetExtension(y).ToLowerInvariant())));
    }

    private void FotograflariEkle(IEnumerable<string> yollar)
    {
        if (_durum == null) return;
        // The paths are materialised once so the empty check and the loop see the same set.
        var dizi = yollar.ToList();
        if (dizi.Count == 0) return;
        // The snapshot is taken once, before the project is modified, and only when there is
        // something to add.
        _durum.AnlikGoruntuAl();
        // New photos take the chosen group, or Ll() when no group is selected.
        string grup = fotoGrupCombo.SelectedIndex >= 0 ? Convert.ToString(fotoGrupCombo.SelectedItem) ?? Localization.UiText.Ll() : Localization.UiText.Ll();
        var hatali = new List<string>();
        var eklenenler = new List<Fotograf>();
        Cursor = Cursors.WaitCursor;
        try
        {
            foreach (var yol in dizi)
            {
                // Each file is handled separately: a failure is recorded with its message and the
                // loop continues, and photos added before it stay in the project.
                try
                {
                    var (b64, bayt) = JpegBase64Olustur(yol);
                    var af = new Fotograf { Grup = grup, Baslik = Path.GetFileNameWithoutExtension(yol),
                        DosyaAdi = Path.GetFileNameWithoutExtension(yol) + Localization.UiText.LN(), Base64 = b64, Bayt = bayt };
                    _durum.Proje.Fotograflar.Add(af);
                    eklenenler.Add(af);
                }
                catch (Exception ex) { hatali.Add(Path.GetFileName(yol) + Localization.UiText.Ln() + ex.Message); }
            }
        }
        finally { Cursor = Cursors.Default; }
        // Setting the selection before Yukle makes the reload select the newly added photos.
        secililer = eklenenler;
        Yukle();
        Degisti();
        // Any failures are reported together in one warning after the list is refreshed.
        if (hatali.Count > 0) global::Dialogs.MessageHelper.ShowMessage(this, OrtakDil.Metin(Localization.UiText.LO()) + Localization.UiText.bI() + string.Join(Localization.UiText.bI(), hatali), Localization.UiText.Lo(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    /// <summary>Orijinali (≤ 1600 px) JPEG Q85'e indirip base64 döndürür — rapora bellek dostu gömülür</summary>
    private static (string Base64, long Bayt) JpegBase64Olustur(string yol)
    {
        // The whole file is read into memory first, so the file handle is not held while the image
        // is in use.
        using var orijinal = new MemoryStream(File.ReadAllBytes(yol));
        using var img = Image.FromStream(orijinal);
        // Math.Min(1.0, ...) prevents upscaling: an 800x600 image keeps ratio 1 and its size.
        double oran = Math.Min(1.0, (double)BoyutLimiti / Math.Max(img.Width, img.Height));
        // Math.Max(1, ...) keeps each side at least one pixel. For 16000x5, 5 × 0.1 = 0.5 rounds
        // to 0 and is raised to 1.
        int gecis = Math.Max(1, (int)Math.Round(img.Width * oran)), gex = Math.Max(1, (int)Math.Round(img.Height * oran));
        // The 24bpp target has no alpha, so it is cleared to white first; transparent areas become
        // white instead of black.
        using var ciki = new Bitmap(gecis, gex, PixelFormat.Format24bppRgb);
        using (var g = Graphics.FromImage(ciki))
        {
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.Clear(Color.White);
            g.DrawImage(img, 0, 0, gecis, gex);
        }
        // First throws if no JPEG encoder exists, and FotograflariEkle's per-file catch records
        // that.
        var kod = ImageCodecInfo.GetImageEncoders().First(kd => kd.FormatID == ImageFormat.Jpeg.Guid);
        using var parametre = new EncoderParameters(1);
        parametre.Param[0] = new EncoderParameter(Encoder.Quality, 85L);
        using var cikis = new MemoryStream();
        ciki.Save(cikis, kod, parametre);
        byte[] ikili = cikis.ToArray();
        // Bayt is the encoded JPEG size, not the original file's size, and it is what the KB
        // column shows.
        return (Convert.ToBase64String(ikili), ikili.LongLength);
    }

    private void btnSil_Click(object? sender, EventArgs e)
    {
        if (_durum == null || secililer.Count == 0) return;
        // The confirmation uses a singular message for one photo and a count-formatted one for
        // several.
        string ileti = secililer.Count == 1 ? OrtakDil.Metin(Localization.UiText.Lp()) : OrtakDil.K(Localization.UiText.LP(), secililer.Count);
        if (global::Dialogs.MessageHelper.ShowMessage(this, ileti, Localization.UiText.LQ(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
        _durum.AnlikGoruntuAl();
        // Each photo is removed along with every reference to it: drilling and pit link lists, and
        // any building's FotografKimligi, which is reset to be().
        foreach (var af in secililer)
        {
            _durum.Proje.Fotograflar.Remove(af);
            foreach (var sd in _durum.Proje.Sondajlar) sd.FotografKimlikleri.Remove(af.Kimlik);
            foreach (var cz in _durum.Proje.Cukurlar) cz.FotografKimlikleri.Remove(af.Kimlik);
            foreach (var yp in _durum.Proje.Cevre.Yapilar)
                if (yp.FotografKimligi == af.Kimlik) yp.FotografKimligi = Localization.UiText.be();
        }
        // After the selection is emptied, Yukle selects the first remaining row.
        secililer = new List<Fotograf>();
        Yukle();
        Degisti();
    }

    /// <summary>
    /// ToString returns GroupValue, which is what the combo displays. DisplayText holds the link
    /// name that is compared with BagAdi and used for the lookup.
    /// </summary>
    private sealed class GroupOption
    {
        public string DisplayText = Localization.UiText.be();
        public string GroupValue = Localization.UiText.be();
        public override string ToString() => GroupValue;
    }

    /// <summary>
    /// BoxNo 0 means no box, and Label is what the combo shows.
    /// </summary>
    private sealed class SandboxOption
    {
        public int BoxNo;
        public string Label = Localization.UiText.be();
        public override string ToString() => Label;
    }

    // --- Tasarım ---
#pragma warning disable WFO1000
    private void InitializeComponent()
    {
        fotoUstPanel = new Panel();
        fotoBaslikLabel = new Label();
        btnSil = new Button();
        btnEkle = new Button();
        fotoAnaSplitter = new SplitContainer();
        fotoListe = new ListView();
        fotoGrupKolon = new ColumnHeader();
        fotobaslikKolon = new ColumnHeader();
        fotodosyaKolon = new ColumnHeader();
        fotoKBKolon = new ColumnHeader();
        fotoBox = new PictureBox();
        fotoOzelPanel = new Panel();
        fotogrupLabel = new Label();
        fotoGrupCombo = new ComboBox();
        fotobaslikLabel = new Label();
        fotobaslikBox = new TextBox();
        fotobagLabel = new Label();
        fotosondajCombo = new ComboBox();
        fotokareSandikLabel = new Label();
        fotoSandikCombo = new ComboBox();
        fotobiriktirLabel = new Label();
        dosyaAc = new OpenFileDialog();
        ((System.ComponentModel.ISupportInitialize)fotoBox).BeginInit();
        SuspendLayout();

        fotoUstPanel.Controls.Add(fotoBaslikLabel);
        fotoUstPanel.Controls.Add(btnSil);
        fotoUstPanel.Controls.Add(btnEkle);
        fotoUstPanel.Dock = DockStyle.Top;
        fotoUstPanel.Height = 50;
        fotoUstPanel.BackColor = Color.FromArgb(242, 246, 249);
        fotoUstPanel.Name = Localization.UiText.ir();

        fotoBaslikLabel.Dock = DockStyle.Fill;
        fotoBaslikLabel.Padding = new Padding(14, 0, 0, 0);
        fotoBaslikLabel.Font = new Font(Localization.UiText.aR(), 10.5F, FontStyle.Bold);
        fotoBaslikLabel.ForeColor = Color.FromArgb(31, 55, 79);
        fotoBaslikLabel.TextAlign = ContentAlignment.MiddleLeft;
        fotoBaslikLabel.Text = Localization.UiText.Lq();
        fotoBaslikLabel.Name = Localization.UiText.LR();

        btnSil.Dock = DockStyle.Right;
        btnSil.Width = 125;
        btnSil.Text = Localization.UiText.LQ();
        btnSil.Name = Localization.UiText.ct();
        btnSil.FlatStyle = FlatStyle.Flat;
        btnSil.Margin = new Padding(4);
        btnSil.BackColor = Color.FromArgb(192, 57, 43);
        btnSil.ForeColor = Color.White;
        btnSil.Click += btnSil_Click;

        btnEkle.Dock = DockStyle.Right;
        btnEkle.Width = 130;
        btnEkle.Text = Localization.UiText.Lr();
        btnEkle.Name = Localization.UiText.Ge();
        btnEkle.FlatStyle = FlatStyle.Flat;
        btnEkle.Margin = new Padding(4);
        btnEkle.BackColor = Color.FromArgb(39, 120, 181);
        btnEkle.ForeColor = Color.White;
        btnEkle.Click += btnEkle_Click;

        fotoAnaSplitter.Dock = DockStyle.Fill;
        fotoAnaSplitter.Orientation = Orientation.Horizontal;
        fotoAnaSplitter.Size = new Size(1000, 700);
        fotoAnaSplitter.SplitterDistance = 420;
        fotoAnaSplitter.Name = Localization.UiText.Ka();

        fotoListe.Dock = DockStyle.Fill;
        fotoListe.View = View.Details;
        fotoListe.FullRowSelect = true;
        fotoListe.HideSelection = false;
        fotoListe.MultiSelect = true;
        fotoListe.AllowDrop = true;
        fotoListe.DragEnter += fotoListe_DragEnter;
        fotoListe.DragDrop += fotoListe_DragDrop;
        fotoListe.Name = Localization.UiText.Dk();
        fotoGrupKolon.Text = Localization.UiText.LS();
        fotoGrupKolon.Width = 80;
        fotobaslikKolon.Text = Localization.UiText.Ls();
        fotobaslikKolon.Width = 180;
        fotodosyaKolon.Text = Localization.UiText.ET();
        fotodosyaKolon.Width = 100;
        fotoKBKolon.Text = Localization.UiText.LT();
        fotoKBKolon.Width = 50;
        fotoListe.Columns.AddRange(new[] { fotoGrupKolon, fotobaslikKolon, fotodosyaKolon, fotoKBKolon });
        fotoListe.SelectedIndexChanged += fotoListe_SelectedIndexChanged;

        fotoBox.Dock = DockStyle.Fill;
        fotoBox.SizeMode = PictureBoxSizeMode.Zoom;
        fotoBox.BackColor = Color.White;
        fotoBox.Name = Localization.UiText.DN();

        fotoOzelPanel.Dock = DockStyle.Bottom;
        fotoOzelPanel.Height = 104;
        fotoOzelPanel.Name = Localization.UiText.BO();
        fotogrupLabel.Location = new Point(8, 12);
        fotogrupLabel.Size = new Size(45, 22);
        fotogrupLabel.Text = Localization.UiText.LS();
        fotogrupLabel.Name = Localization.UiText.Lt();
        fotoGrupCombo.Location = new Point(55, 9);
        fotoGrupCombo.Size = new Size(110, 27);
        fotoGrupCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        fotoGrupCombo.Items.AddRange(new object[] { Localization.UiText.Ll(), Localization.UiText.LU(), Localization.UiText.Lm(), Localization.UiText.Lu(), Localization.UiText.LV(), Localization.UiText.Lv() });
        fotoGrupCombo.Name = Localization.UiText.LW();
        fotoGrupCombo.SelectedIndexChanged += fotoGrupCombo_SelectedIndexChanged;
        fotobaslikLabel.Location = new Point(180, 12);
        fotobaslikLabel.Size = new Size(50, 22);
        fotobaslikLabel.Text = Localization.UiText.Ls();
        fotobaslikLabel.Name = Localization.UiText.Lw();
        fotobaslikBox.Location = new Point(232, 9);
        fotobaslikBox.Size = new Size(180, 27);
        fotobaslikBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        fotobaslikBox.Name = Localization.UiText.LX();
        fotobaslikBox.TextChanged += fotobaslikBox_TextChanged;
        fotobagLabel.Location = new Point(8, 46);
        fotobagLabel.Size = new Size(60, 22);
        fotobagLabel.Text = Localization.UiText.Lx();
        fotobagLabel.Name = Localization.UiText.LY();
        fotosondajCombo.Location = new Point(70, 43);
        fotosondajCombo.Size = new Size(160, 27);
        fotosondajCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        fotosondajCombo.Name = Localization.UiText.Ly();
        fotosondajCombo.SelectedIndexChanged += fotosondajCombo_SelectedIndexChanged;
        fotokareSandikLabel.Location = new Point(240, 46);
        fotokareSandikLabel.Size = new Size(52, 22);
        fotokareSandikLabel.Text = Localization.UiText.LZ();
        fotokareSandikLabel.Name = Localization.UiText.Lz();
        fotoSandikCombo.Location = new Point(294, 43);
        fotoSandikCombo.Size = new Size(118, 27);
        fotoSandikCombo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        fotoSandikCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        fotoSandikCombo.Name = Localization.UiText.lA();
        fotoSandikCombo.SelectedIndexChanged += fotoSandikCombo_SelectedIndexChanged;
        fotobiriktirLabel.Location = new Point(8, 76);
        fotobiriktirLabel.Size = new Size(404, 22);
        fotobiriktirLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        fotobiriktirLabel.Font = new Font(Localization.UiText.n(), 8.5F, FontStyle.Italic);
        fotobiriktirLabel.ForeColor = Color.FromArgb(110, 120, 130);
        fotobiriktirLabel.Text = Localization.UiText.la();
        fotobiriktirLabel.Name = Localization.UiText.lB();
        dosyaAc.Filter = Localization.UiText.lb();
        dosyaAc.Multiselect = true;
        fotoOzelPanel.Controls.Add(fotogrupLabel);
        fotoOzelPanel.Controls.Add(fotoGrupCombo);
        fotoOzelPanel.Controls.Add(fotobaslikLabel);
        fotoOzelPanel.Controls.Add(fotobaslikBox);
        fotoOzelPanel.Controls.Add(fotobagLabel);
        fotoOzelPanel.Controls.Add(fotosondajCombo);
        fotoOzelPanel.Controls.Add(fotokareSandikLabel);
        fotoOzelPanel.Controls.Add(fotoSandikCombo);
        fotoOzelPanel.Controls.Add(fotobiriktirLabel);
        fotoAnaSplitter.Panel1.Controls.Add(fotoListe);
        fotoAnaSplitter.Panel1.Controls.Add(fotoOzelPanel);
        fotoAnaSplitter.Panel2.Controls.Add(fotoBox);

        Controls.Add(fotoAnaSplitter);
        Controls.Add(fotoUstPanel);
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(238, 243, 247);
        Name = Localization.UiText.lC();
        Size = new Size(1000, 700);
        ((System.ComponentModel.ISupportInitialize)fotoBox).EndInit();
        ResumeLayout(false);
    }

#pragma warning restore WFO1000
}
