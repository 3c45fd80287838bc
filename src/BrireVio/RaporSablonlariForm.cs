/*
 * Window that lists the report template slots from SablonKatalogu, one grid row per SablonYuva,
 * and acts on the selected row through OrtakSablonDeposu. Each grid row carries its slot in Tag,
 * and Secili reads it back, so every button handler works on whatever row is current. Every
 * handler that changes the store calls Yenile, which reloads the slots, rebuilds the rows and then
 * runs DugmeleriGuncelle; selection changes also run DugmeleriGuncelle, so button states and the
 * info line follow the current row. The file dialogs remember their last folder in OrtakSonKlasor
 * under a key for each action.
 */
using QuadeLin.Ortak;

namespace BrireVio;

/// <summary>Programla gelen (gömülü) Word şablonları. Kullanıcı kopyasını alıp
/// tasarımını değiştirebilir; "Özel şablon ekle" ile geri yükleyebilir. Yer
/// tutucular (|…|) korunmalıdır. Bu pencere şablonları listeler, özel şablon
/// seçtirir, şablon klasörünü açar, yedekler ve yedekten geri yükler.</summary>
internal sealed class RaporSablonlariForm : Form
{
    private readonly DataGridView _grid = new DataGridView();
    private readonly Label _bilgi = new Label();
    private readonly Button _kopya = new Button();
    private readonly Button _ekle = new Button();
    private readonly Button _sec = new Button();
    private readonly Button _varsayilan = new Button();
    private readonly Button _yedekle = new Button();
    private readonly Button _geriYukle = new Button();
    private readonly Button _klasor = new Button();
    private readonly Button _kapat = new Button();
    /// <summary>
    /// Slots from the last Yenile; the grid rows are built from this list in the same order.
    /// </summary>
    private IReadOnlyList<SablonYuva> _yuvalar = Array.Empty<SablonYuva>();

    public RaporSablonlariForm()
    {
        Text = OrtakDil.Sec("Rapor şablonları", "Report templates");
        StartPosition = FormStartPosition.CenterParent;
        Size = new Size(1040, 600);
        MinimumSize = new Size(820, 440);
        ShowInTaskbar = false;

        Label ust = new Label
        {
            Dock = DockStyle.Top,
            Height = 66,
            Padding = new Padding(10, 8, 10, 4),
            AutoSize = false,
            Text = OrtakDil.Sec(
                "Programla gelen Word şablonları. Kopyasını alıp Word'de kurumunuza göre düzenleyin, sonra \"Özel şablon ekle…\" ile geri yükleyin; yer tutucular (|…|) korunmalıdır. Özel şablonlar " + OrtakSablonDeposu.SablonlarKoku + " altında tutulur; Belgeler/OneDrive'a kendiliğinden yazılmaz. Şev, İksa ve Sismik raporları şablonsuz (koddan) kurulur.",
                "Word templates shipped with the program. Save a copy, edit it in Word for your company, then bring it back with \"Add custom template…\"; placeholders (|…|) must be kept. Custom templates are stored under " + OrtakSablonDeposu.SablonlarKoku + "; nothing is written to Documents/OneDrive automatically. Slope, shoring and seismic reports are built without a template.")
        };

        _grid.Dock = DockStyle.Fill;
        _grid.AllowUserToAddRows = false;
        _grid.AllowUserToDeleteRows = false;
        _grid.RowHeadersVisible = false;
        _grid.ReadOnly = true;
        _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        _grid.BackgroundColor = Color.White;
        // Fill weights are relative, so the columns share the width in the ratio 95:130:130:150.
        Sutun("modul", "Modül", "Module", 95f);
        Sutun("ad", "Şablon", "Template", 130f);
        Sutun("durum", "Kullanılan", "In use", 130f);
        Sutun("varsayilan", "Varsayılan dosya", "Default file", 150f);
        _grid.SelectionChanged += (_, _) => DugmeleriGuncelle();

        FlowLayoutPanel sag = new FlowLayoutPanel
        {
            Dock = DockStyle.Right,
            Width = 230,
            FlowDirection = FlowDirection.TopDown,
            WrapContents = false,
            Padding = new Padding(8)
        };
        Dugme(sag, _kopya, "Kopyasını kaydet…", "Save a copy…", (_, _) => KopyasiniKaydet());
        Dugme(sag, _ekle, "Özel şablon ekle…", "Add custom template…", (_, _) => OzelEkle());
        Dugme(sag, _sec, "Özel şablon seç…", "Choose custom template…", (_, _) => OzelSec());
        Dugme(sag, _varsayilan, "Varsayılana dön", "Back to default", (_, _) => VarsayilanaDon());
        // Empty label used as a spacer between button groups; the same is done before Kapat.
        sag.Controls.Add(new Label { Height = 10, Width = 208 });
        Dugme(sag, _yedekle, "Şablonları yedekle…", "Back up templates…", (_, _) => Yedekle());
        Dugme(sag, _geriYukle, "Yedekten geri yükle…", "Restore from backup…", (_, _) => GeriYukle());
        Dugme(sag, _klasor, "Şablon klasörünü aç", "Open template folder", (_, _) => KlasoruAc());
        sag.Controls.Add(new Label { Height = 10, Width = 208 });
        Dugme(sag, _kapat, "Kapat", "Close", (_, _) => Close());

        _bilgi.Dock = DockStyle.Bottom;
        _bilgi.Height = 56;
        _bilgi.AutoSize = false;
        _bilgi.Padding = new Padding(10, 4, 10, 4);

        // Docking is laid out from the last-added control backwards, so ust and _bilgi take
        // full-width strips at the top and bottom first, sag takes the right edge between them,
        // and the grid fills what remains.
        Controls.Add(_grid);
        Controls.Add(sag);
        Controls.Add(_bilgi);
        Controls.Add(ust);
        // Runs after the columns exist, because Yenile adds rows with four cell values.
        Yenile();
    }

    private void Yenile()
    {
        _yuvalar = SablonKatalogu.Yuvalar();
        // Clearing the rows may move the current row and fire SelectionChanged, so
        // DugmeleriGuncelle runs again at the end on the rebuilt grid.
        _grid.Rows.Clear();
        foreach (SablonYuva yuva in _yuvalar)
        {
            string? varsayilan = yuva.VarsayilanYolu();
            int satir = _grid.Rows.Add(
                yuva.Modul,
                yuva.Ad,
                SablonKatalogu.Durum(yuva),
                varsayilan == null ? "—" : Path.GetFileName(varsayilan));
            _grid.Rows[satir].Tag = yuva;
        }
        DugmeleriGuncelle();
    }

    /// <summary>
    /// Null when the grid is empty, no row is current, or the row's Tag is not a SablonYuva.
    /// </summary>
    private SablonYuva? Secili => _grid.CurrentRow?.Tag as SablonYuva;

    /// <summary>
    /// Save-copy needs a default file; Choose needs a slot that uses selection and already has
    /// custom files in its group; Back-to-default needs a custom file currently selected.
    /// </summary>
    private void DugmeleriGuncelle()
    {
        SablonYuva? y = Secili;
        _kopya.Enabled = y?.VarsayilanYolu() != null;
        _ekle.Enabled = y != null;
        _sec.Enabled = y != null && y.SecimKullanilir && OrtakSablonDeposu.Ozeller(y.Grup).Count > 0;
        _varsayilan.Enabled = y != null && y.SeciliOzel != null;
        if (y == null)
        {
            _bilgi.Text = "";
            return;
        }
        string? ozel = y.SeciliOzel;
        // The info line has three cases: a custom file is in use, the default is in use, or the
        // slot's template is picked in the module's own window, in which case the group folder is
        // shown.
        _bilgi.Text = ozel != null
            ? OrtakDil.Sec("Kullanılan özel şablon: ", "Custom template in use: ") + ozel
            : y.SecimKullanilir
                ? OrtakDil.Sec("Varsayılan şablon kullanılıyor: ", "Default template in use: ") + (y.VarsayilanYolu() ?? "—")
                : OrtakDil.Sec("Bu modülün şablonu kendi penceresindeki listeden seçilir; eklediğiniz özel şablon o listede görünür. Klasör: ", "This module's template is chosen from the list in its own window; a custom template you add appears there. Folder: ") + OrtakSablonDeposu.GrupKlasoru(y.Grup);
    }

    private void KopyasiniKaydet()
    {
        SablonYuva? y = Secili;
        // Returns quietly when there is no default file to copy, the same case in which the button
        // is disabled.
        if (y == null || y.VarsayilanYolu() is not { } kaynak) return;
        using SaveFileDialog sfd = new SaveFileDialog();
        sfd.Title = OrtakDil.Sec("Şablon kopyasını kaydet", "Save template copy");
        sfd.Filter = OrtakDil.Sec("Word belgesi (*.docx)|*.docx", "Word document (*.docx)|*.docx");
        // Suggests the default file's base name with a copy suffix in the current language.
        sfd.FileName = Path.GetFileNameWithoutExtension(kaynak) + OrtakDil.Sec("_kopya.docx", "_copy.docx");
        sfd.InitialDirectory = OrtakSonKlasor.OkuVeyaBos("Sablon_Kopya");
        if (sfd.ShowDialog(this) != DialogResult.OK) return;
        // The folder is remembered as soon as the dialog returns OK, even if the copy then fails.
        OrtakSonKlasor.Yaz("Sablon_Kopya", sfd.FileName);
        // The true argument lets File.Copy overwrite an existing target; a failure comes back in
        // hata and is shown as a warning.
        if (!OrtakDosyaYaz.Dene(sfd.FileName, h => File.Copy(kaynak, h, true), out string hata))
        {
            Mesaj.Show(this, hata, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        _bilgi.Text = OrtakDil.Sec("Kopya yazıldı: ", "Copy written: ") + sfd.FileName;
    }

    private void OzelEkle()
    {
        SablonYuva? y = Secili;
        if (y == null) return;
        using OpenFileDialog ofd = new OpenFileDialog();
        ofd.Title = OrtakDil.Sec("Özel şablon seç (.docx)", "Choose custom template (.docx)");
        ofd.Filter = OrtakDil.Sec("Word belgesi (*.docx)|*.docx", "Word document (*.docx)|*.docx");
        ofd.InitialDirectory = OrtakSonKlasor.OkuVeyaBos("Sablon_Ekle");
        if (ofd.ShowDialog(this) != DialogResult.OK) return;
        OrtakSonKlasor.Yaz("Sablon_Ekle", ofd.FileName);
        try
        {
            // A file that cannot be opened is rejected; one that opens but lacks placeholders is
            // still added, and the result message lists what is missing.
            OrtakSablonDeposu.Gecerlilik k = SablonKatalogu.Denetle(y, ofd.FileName);
            if (!k.Acilir)
            {
                Mesaj.Show(this, SablonKatalogu.DenetimMetni(k), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The last argument is GeoGurur.KurulumSablonuMu only for a slot with a blank group,
            // and null otherwise.
            string hedef = OrtakSablonDeposu.Ekle(y.Grup, ofd.FileName, false,
                string.IsNullOrWhiteSpace(y.Grup) ? GeoGurur.KurulumSablonuMu : null);
            // Only slots that use selection get the stored copy recorded as their template; other
            // slots just gain a file in the group folder.
            if (y.SecimKullanilir) OrtakSablonDeposu.Sec(y.Kod, hedef);
            Yenile();
            // The icon turns to a warning when Eksikler is not empty.
            Mesaj.Show(this, OrtakDil.Sec("Özel şablon eklendi:\r\n", "Custom template added:\r\n") + hedef + "\r\n\r\n" + SablonKatalogu.DenetimMetni(k) +
                (y.SecimKullanilir ? "" : "\r\n\r\n" + OrtakDil.Sec("Bu şablonu modülün kendi penceresindeki listeden seçin.", "Select this template from the list in the module's own window.")), Text,
                MessageBoxButtons.OK, k.Eksikler.Count == 0 ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void OzelSec()
    {
        SablonYuva? y = Secili;
        if (y == null || !y.SecimKullanilir) return;
        using OpenFileDialog ofd = new OpenFileDialog();
        ofd.Title = OrtakDil.Sec("Kullanılacak özel şablonu seç", "Choose the custom template to use");
        ofd.Filter = OrtakDil.Sec("Word belgesi (*.docx)|*.docx", "Word document (*.docx)|*.docx");
        // The dialog opens in the group folder, but the chosen path is passed to Sec as it is; no
        // Ekle call copies it into the store.
        ofd.InitialDirectory = OrtakSablonDeposu.GrupKlasoru(y.Grup);
        if (ofd.ShowDialog(this) != DialogResult.OK) return;
        OrtakSablonDeposu.Gecerlilik k = SablonKatalogu.Denetle(y, ofd.FileName);
        if (!k.Acilir)
        {
            Mesaj.Show(this, SablonKatalogu.DenetimMetni(k), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        OrtakSablonDeposu.Sec(y.Kod, ofd.FileName);
        Yenile();
        // The selection is already recorded at this point; missing placeholders only produce a
        // warning afterwards.
        if (k.Eksikler.Count > 0)
            Mesaj.Show(this, SablonKatalogu.DenetimMetni(k), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    private void VarsayilanaDon()
    {
        SablonYuva? y = Secili;
        if (y == null) return;
        // Passing null clears the slot's custom selection; the custom file itself is left in its
        // folder.
        OrtakSablonDeposu.Sec(y.Kod, null);
        Yenile();
        _bilgi.Text = OrtakDil.Sec("Varsayılan şablona dönüldü; özel dosya klasörde duruyor.", "Back to the default template; the custom file stays in the folder.");
    }

    private void Yedekle()
    {
        using SaveFileDialog sfd = new SaveFileDialog();
        sfd.Title = OrtakDil.Sec("Şablonları yedekle", "Back up templates");
        sfd.Filter = "Zip (*.zip)|*.zip";
        // The suggested name carries a timestamp to the minute, so backups taken in different
        // minutes get different names.
        sfd.FileName = "QuadeLin_Sablonlar_" + DateTime.Now.ToString("yyyyMMdd_HHmm") + ".zip";
        sfd.InitialDirectory = OrtakSonKlasor.OkuVeyaBos("Sablon_Yedek");
        if (sfd.ShowDialog(this) != DialogResult.OK) return;
        OrtakSonKlasor.Yaz("Sablon_Yedek", sfd.FileName);
        try
        {
            // Yedekle returns the number of files written, which the message reports.
            int sayi = OrtakSablonDeposu.Yedekle(sfd.FileName);
            Mesaj.Show(this, string.Format(OrtakDil.Sec("{0} şablon dosyası yedeklendi:\r\n{1}", "{0} template file(s) backed up:\r\n{1}"), sayi, sfd.FileName), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void GeriYukle()
    {
        using OpenFileDialog ofd = new OpenFileDialog();
        ofd.Title = OrtakDil.Sec("Şablon yedeğini seç", "Choose template backup");
        ofd.Filter = "Zip (*.zip)|*.zip";
        ofd.InitialDirectory = OrtakSonKlasor.OkuVeyaBos("Sablon_Yedek");
        if (ofd.ShowDialog(this) != DialogResult.OK) return;
        // Yes restores with overwrite, No keeps existing files and adds only missing ones, and
        // Cancel stops before anything is read.
        DialogResult ust = Mesaj.Show(this, OrtakDil.Sec("Yedekteki dosya klasörde zaten varsa üstüne yazılsın mı?\r\n\r\nEvet: üstüne yaz · Hayır: var olanı koru, yalnız eksikleri ekle", "If a file from the backup already exists in the folder, overwrite it?\r\n\r\nYes: overwrite · No: keep existing, add only missing files"), Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        if (ust == DialogResult.Cancel) return;
        try
        {
            // The grid is refreshed after restore because restored files can change the in-use and
            // default columns.
            int sayi = OrtakSablonDeposu.GeriYukle(ofd.FileName, ust == DialogResult.Yes);
            Yenile();
            Mesaj.Show(this, string.Format(OrtakDil.Sec("{0} şablon dosyası geri yüklendi.", "{0} template file(s) restored."), sayi), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private void KlasoruAc()
    {
        try
        {
            SablonYuva? y = Secili;
            // With no row selected, the root template folder is opened instead of a group folder.
            string yol = y != null ? OrtakSablonDeposu.GrupKlasoru(y.Grup) : OrtakSablonDeposu.SablonlarKoku;
            // Creating the folder first keeps the shell open from failing when the folder does not
            // exist yet; an existing folder is left as it is.
            Directory.CreateDirectory(yol);
            // UseShellExecute must be true to open a folder path, because on .NET Core and later
            // it defaults to false.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(yol) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    /// <summary>
    /// All action buttons share one width and height so the top-down panel lines them up in a
    /// single column.
    /// </summary>
    private void Dugme(FlowLayoutPanel f, Button b, string tr, string en, EventHandler tik)
    {
        b.Text = OrtakDil.Sec(tr, en);
        b.Width = 208;
        b.Height = 30;
        b.Margin = new Padding(0, 0, 0, 6);
        b.Click += tik;
        f.Controls.Add(b);
    }

    private void Sutun(string ad, string tr, string en, float agirlik)
    {
        // Sorting is turned off so the rows stay in catalogue order, matching _yuvalar.
        _grid.Columns.Add(new DataGridViewTextBoxColumn { Name = ad, HeaderText = OrtakDil.Sec(tr, en), ReadOnly = true, FillWeight = agirlik, SortMode = DataGridViewColumnSortMode.NotSortable });
    }
}
