/*
 * A modal dialog that lets the user pick a report template file from the folder `klasor`. On Load
 * it seeds a default template with `SablonKurucu`, then fills the list. Each selection change runs
 * `SablonDenetimi.Denetle` and shows the summary, with a coloured background, in the read-only
 * check box. The side buttons import, restore, open or write files in that same folder, and each
 * one that changes the folder refills the list through `SablonlariYenile`. Choosing checks the
 * file again, may ask for confirmation, stores the bare file name in `SeciliSablon` and closes
 * with `DialogResult.OK`.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Dialogs;
using QuadeLin.Ortak;
using VeriRaporu.Rapor;

namespace VeriRaporu.Ui;

/// <summary>
/// Rapor sablonu secme penceresi: sablonlari listeler, denetler, ice alir ve secileni dondurur.
/// </summary>
public sealed class RaporAlPenceresi : Form
{
    /// <summary>
    /// The folder every template path in this dialog is combined onto; it is set once, in the
    /// constructor.
    /// </summary>
    private readonly string klasor;
    /// <summary>
    /// Read only on Load, to decide which entry is selected first.
    /// </summary>
    private readonly string ilkSecili;

    private Label baslikEtiketi = null!;
    private Label aciklamaEtiketi = null!;
    private ListBox sablonListesi = null!;
    private Button iceAlDugmesi = null!;
    private Button acDugmesi = null!;
    private Button varsayilanDugmesi = null!;
    private Button klasorDugmesi = null!;
    private Button yenileDugmesi = null!;
    private Button rehberDugmesi = null!;
    private Label denetimEtiketi = null!;
    private TextBox denetimKutusu = null!;
    private Panel altPanel = null!;
    private Button secDugmesi = null!;
    private Button iptalDugmesi = null!;
    private OpenFileDialog dosyaSecici = null!;

    /// <summary>Secilen sablonun dosya adi.</summary>
    public string SeciliSablon { get; private set; } = Localization.UiText.aP();

    /// <summary>
    /// Passes the values of `aj()` and `aP()` as the folder and the initial selection.
    /// </summary>
    public RaporAlPenceresi() : this(Localization.UiText.aj(), Localization.UiText.aP()) { }

    public RaporAlPenceresi(string klasor, string secili)
    {
        // Runs before the fields are assigned; nothing reads `klasor` until Load, which fires only
        // when the form is shown.
        InitializeComponent();
        this.klasor = klasor;
        ilkSecili = secili;
    }

    /// <summary>
    /// If seeding fails, the dialog still opens: the error goes into the check box and the list is
    /// still filled.
    /// </summary>
    private void Pencere_Load(object sender, EventArgs e)
    {
        FormDecorator.um(this);
        string? tohumMesaji = null;
        try
        {
            // Only a non-null out value produces a message; a null one leaves the check box text
            // as the refresh writes it.
            SablonKurucu.VarsayilaniTohumla(klasor, out var uretilen);
            if (uretilen != null)
                tohumMesaji = OrtakDil.K(Localization.UiText.fX(), uretilen);
        }
        catch (Exception hata)
        {
            // Any exception is turned into text here, so a failed seed never stops the dialog from
            // opening.
            tohumMesaji = OrtakDil.Metin(Localization.UiText.fx()) + Localization.UiText.bE() + hata.Message;
        }
        SablonlariYenile(ilkSecili);
        // Prepended so the check text written during the refresh stays below it.
        if (tohumMesaji != null)
            denetimKutusu.Text = tohumMesaji + Localization.UiText.d() + denetimKutusu.Text;
    }

    /// <summary>
    /// Reselects e if it is still listed, otherwise the first entry; setting SelectedIndex runs the
    /// check for that template. Choosing is enabled only when the list has entries.
    /// </summary>
    private void SablonlariYenile(string? e)
    {
        sablonListesi.BeginUpdate();
        try
        {
            sablonListesi.Items.Clear();
            foreach (var dosya in SablonKurucu.SablonlariListele(klasor))
                sablonListesi.Items.Add(dosya);

            // `IndexOf` compares strings exactly, so a name differing only in case is not found
            // and index 0 is used. For example, with entries [a, b, c], e = "b" gives 1 and e =
            // "x" gives 0.
            var onceki = e == null ? -1 : sablonListesi.Items.IndexOf(e);
            if (sablonListesi.Items.Count > 0)
                sablonListesi.SelectedIndex = onceki >= 0 ? onceki : 0;
        }
        finally { sablonListesi.EndUpdate(); }

        // With an empty list nothing is selected, the check handler does not rewrite the box, and
        // choosing stays disabled.
        secDugmesi.Enabled = sablonListesi.Items.Count > 0;
    }

    /// <summary>Listede secili sablonun tam yolu.</summary>
    private string? SeciliSablonYolu
    {
        get
        {
            // The pattern also rejects a null selection, which occurs while the list is empty or
            // just cleared.
            if (sablonListesi.SelectedItem is not string ad)
                return null;
            return Path.Combine(klasor, ad);
        }
    }

    private void SablonListesi_SelectedIndexChanged(object sender, EventArgs e)
    {
        var tam = SeciliSablonYolu;
        if (tam == null)
            return;

        // Runs on every selection change, including those set in code by `SablonlariYenile`.
        var sonuc = SablonDenetimi.Denetle(tam);
        // The version is only compared with 0 below.
        var surum = SablonKurucu.Surum(tam);
        // The aP file and templates whose version reads as 0 get a header line before the check
        // summary; others get none.
        var baslik = string.Equals(Path.GetFileName(tam), Localization.UiText.aP(), StringComparison.OrdinalIgnoreCase)
            ? OrtakDil.Metin(Localization.UiText.fy()) + Localization.UiText.BW()
            : surum == 0 ? OrtakDil.Metin(Localization.UiText.fY()) + Localization.UiText.BW() : Localization.UiText.be();
        // Before the header is prefixed, the summary goes through two `Replace` calls that turn
        // the `bI` and `fZ` texts into `BW`.
        denetimKutusu.Text = baslik + sonuc.Ozet().Replace(Localization.UiText.bI(), Localization.UiText.BW()).Replace(Localization.UiText.fZ(), Localization.UiText.BW());
        // The background shows whether the check found the template clean.
        denetimKutusu.BackColor = sonuc.Temiz ? System.Drawing.Color.FromArgb(234, 245, 236) : System.Drawing.Color.FromArgb(255, 244, 214);
    }

    private void IceAl_Click(object sender, EventArgs e)
    {
        // Cancelling the picker leaves the folder and the list untouched.
        if (dosyaSecici.ShowDialog(this) != DialogResult.OK)
            return;
        try
        {
            // Does nothing if the folder exists; otherwise it gives the copy a destination.
            Directory.CreateDirectory(klasor);
            // An imported file named like aP gets the fz suffix, so an import never lands on that
            // name.
            var ad = Path.GetFileName(dosyaSecici.FileName);
            // Matched ignoring case, so any casing of the `aP` name is renamed to its stem plus
            // the `fz` suffix.
            if (string.Equals(ad, Localization.UiText.aP(), StringComparison.OrdinalIgnoreCase))
                ad = Path.GetFileNameWithoutExtension(ad) + Localization.UiText.fz();
            var hedef = Path.Combine(klasor, ad);
            // Asks before overwriting only when the target exists and is a different file from the
            // source; full paths are compared ignoring case.
            if (File.Exists(hedef)
                && !string.Equals(Path.GetFullPath(hedef), Path.GetFullPath(dosyaSecici.FileName), StringComparison.OrdinalIgnoreCase)
                && MessageHelper.ShowMessage(this, OrtakDil.K(Localization.UiText.GA(), ad), Text, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // A file picked from inside the folder itself is not copied, since File.Copy onto the
            // same path fails.
            if (!string.Equals(Path.GetFullPath(hedef), Path.GetFullPath(dosyaSecici.FileName), StringComparison.OrdinalIgnoreCase))
                File.Copy(dosyaSecici.FileName, hedef, overwrite: true);
            // Selecting the imported name here runs the check for it at once.
            SablonlariYenile(ad);
        }
        catch (Exception hata)
        {
            // Failures from folder creation, the overwrite prompt, the copy or the refresh end
            // here; nothing is rethrown.
            MessageHelper.ShowMessage(this, hata.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void Ac_Click(object sender, EventArgs e)
    {
        // With no selection the button does nothing.
        if (SeciliSablonYolu is string tam)
            DosyaAc(tam);
    }

    private void VarsayilaniGeriYukle_Click(object sender, EventArgs e)
    {
        // Anything but Yes aborts before any file is touched.
        if (MessageHelper.ShowMessage(this, OrtakDil.Metin(Localization.UiText.Ga()), Text, MessageBoxButtons.YesNo,
            MessageBoxIcon.Question) != DialogResult.Yes)
            return;
        try
        {
            // The out value is non-null only in the cases `SablonKurucu` reports; only then is the
            // extra line added.
            SablonKurucu.VarsayilaniGeriYukle(klasor, out var hedef);
            // Tries to select the `aP` entry; if it is not listed, the first entry is selected
            // instead.
            SablonlariYenile(Localization.UiText.aP());
            // Prepended so the check text written during the refresh stays below it.
            if (hedef != null)
                denetimKutusu.Text = OrtakDil.K(Localization.UiText.GB(), hedef) + Localization.UiText.d() + denetimKutusu.Text;
        }
        catch (Exception hata)
        {
            MessageHelper.ShowMessage(this, hata.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void KlasoruAc_Click(object sender, EventArgs e)
    {
        try
        {
            // Created first so the shell has a folder to open on first use.
            Directory.CreateDirectory(klasor);
            DosyaAc(klasor);
        }
        catch (Exception hata)
        {
            MessageHelper.ShowMessage(this, hata.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void Yenile_Click(object sender, EventArgs e)
    {
        // Passes the current selection, so a refresh keeps it whenever that file is still present.
        SablonlariYenile(sablonListesi.SelectedItem as string);
    }

    private void TokenRehberi_Click(object sender, EventArgs e)
    {
        try
        {
            // The guide is written into the listed folder, so the list is refreshed afterwards,
            // keeping the selection.
            var yol = Path.Combine(klasor, Localization.UiText.Gb());
            // If writing throws, the guide is neither opened nor listed.
            SablonKurucu.TokenRehberiYaz(yol);
            DosyaAc(yol);
            SablonlariYenile(sablonListesi.SelectedItem as string);
        }
        catch (Exception hata)
        {
            MessageHelper.ShowMessage(this, hata.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Also runs on double-click and on Enter through AcceptButton. An unreadable template cannot
    /// be chosen; one with findings needs confirmation. Only the file name is returned, not the
    /// full path.
    /// </summary>
    private void Sec_Click(object sender, EventArgs e)
    {
        // A double-click when nothing is selected ends here.
        if (sablonListesi.SelectedItem is not string ad)
            return;
        // Checked again from disk rather than reusing the shown result, so a file edited since it
        // was selected is judged as it now is.
        var sonuc = SablonDenetimi.Denetle(Path.Combine(klasor, ad));
        if (!sonuc.Okundu)
        {
            MessageHelper.ShowMessage(this, OrtakDil.Metin(Localization.UiText.GC()), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        if (!sonuc.Temiz && MessageHelper.ShowMessage(this, OrtakDil.Metin(Localization.UiText.Gc()), Text,
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            return;

        // The only place `SeciliSablon` changes; after a cancel it still holds its initial `aP()`
        // value, so callers should read it only after OK.
        SeciliSablon = ad;
        // Setting `DialogResult` already ends a modal dialog; `Close` also covers the form when it
        // is shown modelessly.
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Opens a file or folder with the shell. A failure shows a warning, and a failure of that
    /// warning is swallowed, so no exception leaves this method.
    /// </summary>
    private static void DosyaAc(string e)
    {
        try
        {
            // Shell execution opens a file with its associated program and a folder in the file
            // browser.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e)
            {
                UseShellExecute = true
            });
        }
        catch
        {
            try
            {
                // Uses the overload without an owner; the path fills the format chosen by
                // `OrtakDil.Sec`.
                MessageHelper.ShowMessage(string.Format(OrtakDil.Sec(Localization.UiText.dv(), Localization.UiText.dW()), e), Localization.UiText.DW(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch { }
        }
    }

    /// <summary>
    /// Enter goes to Sec_Click through AcceptButton; Esc goes to the cancel button, which closes
    /// with DialogResult.Cancel.
    /// </summary>
    private void InitializeComponent()
    {
        baslikEtiketi = new Label();
        aciklamaEtiketi = new Label();
        sablonListesi = new ListBox();
        iceAlDugmesi = new Button();
        acDugmesi = new Button();
        varsayilanDugmesi = new Button();
        klasorDugmesi = new Button();
        yenileDugmesi = new Button();
        rehberDugmesi = new Button();
        denetimEtiketi = new Label();
        denetimKutusu = new TextBox();
        altPanel = new Panel();
        secDugmesi = new Button();
        iptalDugmesi = new Button();
        dosyaSecici = new OpenFileDialog();
        altPanel.SuspendLayout();
        SuspendLayout();

        baslikEtiketi.Location = new System.Drawing.Point(16, 12);
        baslikEtiketi.Size = new System.Drawing.Size(740, 26);
        baslikEtiketi.Name = Localization.UiText.CE();
        baslikEtiketi.Text = Localization.UiText.GD();
        baslikEtiketi.Font = new System.Drawing.Font(Localization.UiText.aR(), 12F, System.Drawing.FontStyle.Bold);
        baslikEtiketi.ForeColor = System.Drawing.Color.FromArgb(31, 55, 79);

        aciklamaEtiketi.Location = new System.Drawing.Point(16, 40);
        aciklamaEtiketi.Size = new System.Drawing.Size(740, 40);
        aciklamaEtiketi.Name = Localization.UiText.CF();
        aciklamaEtiketi.Text = Localization.UiText.Gd();
        aciklamaEtiketi.Font = new System.Drawing.Font(Localization.UiText.n(), 8.5F);
        aciklamaEtiketi.ForeColor = System.Drawing.Color.FromArgb(90, 100, 112);

        sablonListesi.Location = new System.Drawing.Point(16, 88);
        sablonListesi.Size = new System.Drawing.Size(360, 304);
        sablonListesi.Name = Localization.UiText.GE();
        sablonListesi.Font = new System.Drawing.Font(Localization.UiText.n(), 10F);
        sablonListesi.IntegralHeight = false;
        sablonListesi.SelectedIndexChanged += SablonListesi_SelectedIndexChanged;
        sablonListesi.DoubleClick += Sec_Click;

        iceAlDugmesi.Location = new System.Drawing.Point(392, 88);
        iceAlDugmesi.Size = new System.Drawing.Size(178, 32);
        iceAlDugmesi.Name = Localization.UiText.Ge();
        iceAlDugmesi.Text = Localization.UiText.GF();
        iceAlDugmesi.FlatStyle = FlatStyle.Flat;
        iceAlDugmesi.Click += IceAl_Click;

        acDugmesi.Location = new System.Drawing.Point(578, 88);
        acDugmesi.Size = new System.Drawing.Size(178, 32);
        acDugmesi.Name = Localization.UiText.Gf();
        acDugmesi.Text = Localization.UiText.GG();
        acDugmesi.FlatStyle = FlatStyle.Flat;
        acDugmesi.Click += Ac_Click;

        varsayilanDugmesi.Location = new System.Drawing.Point(392, 126);
        varsayilanDugmesi.Size = new System.Drawing.Size(178, 32);
        varsayilanDugmesi.Name = Localization.UiText.Gg();
        varsayilanDugmesi.Text = Localization.UiText.GH();
        varsayilanDugmesi.FlatStyle = FlatStyle.Flat;
        varsayilanDugmesi.Click += VarsayilaniGeriYukle_Click;

        klasorDugmesi.Location = new System.Drawing.Point(578, 126);
        klasorDugmesi.Size = new System.Drawing.Size(178, 32);
        klasorDugmesi.Name = Localization.UiText.Gh();
        klasorDugmesi.Text = Localization.UiText.GI();
        klasorDugmesi.FlatStyle = FlatStyle.Flat;
        klasorDugmesi.Click += KlasoruAc_Click;

        yenileDugmesi.Location = new System.Drawing.Point(392, 164);
        yenileDugmesi.Size = new System.Drawing.Size(178, 32);
        yenileDugmesi.Name = Localization.UiText.Gi();
        yenileDugmesi.Text = Localization.UiText.GJ();
        yenileDugmesi.FlatStyle = FlatStyle.Flat;
        yenileDugmesi.Click += Yenile_Click;

        rehberDugmesi.Location = new System.Drawing.Point(578, 164);
        rehberDugmesi.Size = new System.Drawing.Size(178, 32);
        rehberDugmesi.Name = Localization.UiText.Gj();
        rehberDugmesi.Text = Localization.UiText.GK();
        rehberDugmesi.FlatStyle = FlatStyle.Flat;
        rehberDugmesi.Click += TokenRehberi_Click;

        denetimEtiketi.Location = new System.Drawing.Point(392, 206);
        denetimEtiketi.Size = new System.Drawing.Size(364, 22);
        denetimEtiketi.Name = Localization.UiText.Gk();
        denetimEtiketi.Text = Localization.UiText.GL();
        denetimEtiketi.Font = new System.Drawing.Font(Localization.UiText.aR(), 9F, System.Drawing.FontStyle.Bold);
        denetimEtiketi.ForeColor = System.Drawing.Color.FromArgb(31, 55, 79);

        denetimKutusu.Location = new System.Drawing.Point(392, 230);
        denetimKutusu.Size = new System.Drawing.Size(364, 162);
        denetimKutusu.Name = Localization.UiText.Gl();
        denetimKutusu.Multiline = true;
        denetimKutusu.ReadOnly = true;
        denetimKutusu.ScrollBars = ScrollBars.Vertical;
        denetimKutusu.Font = new System.Drawing.Font(Localization.UiText.n(), 8.5F);
        denetimKutusu.BackColor = System.Drawing.Color.FromArgb(246, 248, 250);

        altPanel.Dock = DockStyle.Bottom;
        altPanel.Height = 56;
        altPanel.Name = Localization.UiText.BO();
        altPanel.BackColor = System.Drawing.Color.FromArgb(242, 246, 249);
        altPanel.Controls.Add(secDugmesi);
        altPanel.Controls.Add(iptalDugmesi);

        secDugmesi.Location = new System.Drawing.Point(468, 12);
        secDugmesi.Size = new System.Drawing.Size(180, 34);
        secDugmesi.Name = Localization.UiText.GM();
        secDugmesi.Text = Localization.UiText.Gm();
        secDugmesi.FlatStyle = FlatStyle.Flat;
        secDugmesi.BackColor = System.Drawing.Color.FromArgb(31, 55, 79);
        secDugmesi.ForeColor = System.Drawing.Color.White;
        secDugmesi.Font = new System.Drawing.Font(Localization.UiText.aR(), 9.5F, System.Drawing.FontStyle.Bold);
        secDugmesi.Click += Sec_Click;

        iptalDugmesi.Location = new System.Drawing.Point(656, 12);
        iptalDugmesi.Size = new System.Drawing.Size(100, 34);
        iptalDugmesi.Name = Localization.UiText.BP();
        iptalDugmesi.Text = Localization.UiText.s();
        iptalDugmesi.FlatStyle = FlatStyle.Flat;
        iptalDugmesi.DialogResult = DialogResult.Cancel;

        dosyaSecici.Filter = Localization.UiText.GN();
        dosyaSecici.Title = Localization.UiText.Gn();

        AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(772, 460);
        Controls.Add(baslikEtiketi);
        Controls.Add(aciklamaEtiketi);
        Controls.Add(sablonListesi);
        Controls.Add(iceAlDugmesi);
        Controls.Add(acDugmesi);
        Controls.Add(varsayilanDugmesi);
        Controls.Add(klasorDugmesi);
        Controls.Add(yenileDugmesi);
        Controls.Add(rehberDugmesi);
        Controls.Add(denetimEtiketi);
        Controls.Add(denetimKutusu);
        Controls.Add(altPanel);
        AcceptButton = secDugmesi;
        CancelButton = iptalDugmesi;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        BackColor = System.Drawing.Color.White;
        Name = Localization.UiText.GO();
        Text = Localization.UiText.Go();
        Load += Pencere_Load;
        altPanel.ResumeLayout(false);
        ResumeLayout(false);
    }
}
