/*
 * A modal dialog edits a report identity. The constructor copies the incoming RaporKimligi into
 * twenty-two text boxes and a private image list. Every TextChanged then builds a fresh identity
 * through KimlikOlustur and recounts the missing fields in the bottom status label. Adding,
 * removing and editing images work only on the dialog's own list and refresh the list box and its
 * summary label. On OK, btn_Tamam_Click builds the final identity, decides its Kaynak value and
 * publishes it through Sonuc. InitializeComponent must run before the box map is filled, and the
 * map must be filled before any box text is set.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Proje;
using KazikTemelleri.Rapor;

namespace KazikTemelleri.Ui;

/// <summary>
/// Rapor kimliği kullanıcı tarafından düzenlenebilen bir pencerede gösterilir.
/// </summary>
public sealed class RaporKimlikPenceresi : Form
{
    /// <summary>
    /// The identity passed in, never modified here. It supplies AltBilgi and Kaynak to every
    /// rebuilt identity and is the baseline for the hand-edit comparison on OK.
    /// </summary>
    private readonly RaporKimligi _baslangic;
    /// <summary>
    /// Keys are the RaporKimligi property names used in KimlikOlustur. A key missing from the map
    /// is not an error: Deger returns an empty string for it, so the field silently comes out
    /// blank.
    /// </summary>
    private readonly Dictionary<string, TextBox> _kutular = new();
    /// <summary>
    /// The dialog's working copy of the images. Element i always matches list box item i, because
    /// the list box is rebuilt from this list in order.
    /// </summary>
    private readonly List<RaporGorseli> _gorseller = new();
    private FlowLayoutPanel tableLayoutPanel1;
    private Label label34;
    private FlowLayoutPanel tableLayoutPanel2;
    private Label label35;
    private TextBox textBox13;
    private FlowLayoutPanel tableLayoutPanel3;
    private Label label36;
    private TextBox textBox14;
    private FlowLayoutPanel tableLayoutPanel4;
    private Label label37;
    private FlowLayoutPanel tableLayoutPanel5;
    private Label label38;
    private TextBox textBox16;
    private FlowLayoutPanel tableLayoutPanel6;
    private Label label39;
    private TextBox textBox17;
    private FlowLayoutPanel tableLayoutPanel7;
    private Label label40;
    private FlowLayoutPanel tableLayoutPanel8;
    private Label label41;
    private TextBox textBox19;
    private FlowLayoutPanel tableLayoutPanel9;
    private Label label42;
    private TextBox textBox20;
    private FlowLayoutPanel tableLayoutPanel10;
    private Label label43;
    private TextBox textBox21;
    private FlowLayoutPanel tableLayoutPanel11;
    private Label label44;
    private TextBox textBox22;
    private Label label45;
    private FlowLayoutPanel tableLayoutPanel12;
    private Label label46;
    private TextBox textBox23;
    private FlowLayoutPanel tableLayoutPanel13;
    private Label label47;
    private TextBox textBox24;
    private Label label48;
    private FlowLayoutPanel tableLayoutPanel14;
    private Label label49;
    private TextBox textBox25;
    private FlowLayoutPanel tableLayoutPanel15;
    private Label label50;
    private TextBox textBox26;
    private FlowLayoutPanel tableLayoutPanel16;
    private Label label51;
    private TextBox textBox27;
    private FlowLayoutPanel tableLayoutPanel17;
    private Label label52;
    private TextBox textBox28;
    private FlowLayoutPanel tableLayoutPanel18;
    private Label label53;
    private TextBox textBox29;
    private FlowLayoutPanel tableLayoutPanel19;
    private Label label54;
    private TextBox textBox30;
    private FlowLayoutPanel tableLayoutPanel20;
    private Label label55;
    private TextBox textBox31;
    private FlowLayoutPanel tableLayoutPanel21;
    private Label label56;
    private TextBox textBox32;
    private FlowLayoutPanel tableLayoutPanel22;
    private Label label57;
    private TextBox textBox33;
    private FlowLayoutPanel tableLayoutPanel23;
    private Label label58;
    private TextBox textBox34;
    private TextBox textBox35;
    private TextBox textBox36;
    private Label label61;
    private FlowLayoutPanel flowLayoutPanel1;
    private Button btn_Görsel_Ekle;
    private Button btn_Görsel_Sil;
    private Button btn_Görsel_Düzenle;
    /// <summary>
    /// Its items run parallel to _gorseller, and GorselSil and GorselDuzenle rely on that by using
    /// SelectedIndex directly as a list index.
    /// </summary>
    private ListBox lb_Gorseller;
    /// <summary>
    /// Despite its name, this label shows the missing-field status that KenarYenile writes on every
    /// keystroke, not image information.
    /// </summary>
    private Label lb_Görsel_Rapor;
    /// <summary>
    /// GorselListesiniYenile writes either the image warning or the count and size summary here.
    /// </summary>
    private Label label1;
    private FlowLayoutPanel tableLayoutPanel26;
    private Button btn_Iptal;
    private Button btn_Tamam;
    /// <summary>
    /// The top banner. The designer gives it a default text, but the constructor always replaces it
    /// according to the incoming Kaynak.
    /// </summary>
    private Label label62;
    /// <summary>
    /// Replaced only in btn_Tamam_Click. Cancel and closing the window leave the instance created
    /// here.
    /// </summary>
    private RaporKimligi _sonuc = new();

    public RaporKimlikPenceresi(RaporKimligi kimlik)
    {
        // Assigned before any Text is set, since KimlikOlustur, reached through TextChanged, reads
        // AltBilgi and Kaynak from it.
        _baslangic = kimlik;
        // Creates every control and wires each field box's TextChanged to KenarDegisti. Until it
        // runs, textBox14 and the other fields are null.
        InitializeComponent();
        // The map must be filled before the Text assignments below, because each one raises
        // TextChanged, and KenarYenile reads every box through this map.
        _kutular["ProjeAdi"] = textBox14;
        _kutular["Il"] = textBox17;
        _kutular["Ilce"] = textBox20;
        _kutular["Mahalle"] = textBox23;
        _kutular["Pafta"] = textBox26;
        _kutular["Ada"] = textBox29;
        _kutular["Parsel"] = textBox32;
        _kutular["ArsaAlaniM2"] = textBox35;
        _kutular["Enlem"] = textBox21;
        _kutular["Boylam"] = textBox24;
        _kutular["ArsaEgimi"] = textBox27;
        _kutular["YapiKullanimi"] = textBox30;
        _kutular["TasiyiciSistem"] = textBox33;
        _kutular["Muellif"] = textBox16;
        _kutular["Firma"] = textBox19;
        _kutular["Isveren"] = textBox22;
        _kutular["Mimar"] = textBox25;
        _kutular["InsaatMuhendisi"] = textBox28;
        _kutular["JeolojiMuhendisi"] = textBox31;
        _kutular["JeofizikMuhendisi"] = textBox34;
        _kutular["RaporTarihi"] = textBox36;
        _kutular["Revizyon"] = textBox13;
        // The banner wording depends only on whether the incoming identity was suggested by the
        // package.
        label62.Text = kimlik.Kaynak == "PaketOnerildi"
            ? "Bu kimlik proje paketinden önerildi; alanları kontrol edip gerekirse düzeltin."
            : "Rapor kimliğinde eksik alan varsa defter fişi üretilmez. Firma, müellif, önlisans ve adres bilgileri otomatik uydurulmaz.";

        textBox14.Text = kimlik.ProjeAdi;
        textBox17.Text = kimlik.Il;
        textBox20.Text = kimlik.Ilce;
        textBox23.Text = kimlik.Mahalle;
        textBox26.Text = kimlik.Pafta;
        textBox29.Text = kimlik.Ada;
        textBox32.Text = kimlik.Parsel;
        textBox35.Text = kimlik.ArsaAlaniM2;
        textBox21.Text = kimlik.Enlem;
        textBox24.Text = kimlik.Boylam;
        textBox27.Text = kimlik.ArsaEgimi;
        textBox30.Text = kimlik.YapiKullanimi;
        textBox33.Text = kimlik.TasiyiciSistem;
        textBox16.Text = kimlik.Muellif;
        textBox19.Text = kimlik.Firma;
        textBox22.Text = kimlik.Isveren;
        textBox25.Text = kimlik.Mimar;
        textBox28.Text = kimlik.InsaatMuhendisi;
        textBox31.Text = kimlik.JeolojiMuhendisi;
        textBox34.Text = kimlik.JeofizikMuhendisi;
        // A blank date defaults to today as two-digit day and month with a four-digit year,
        // separated by dots. This default is not part of the hand-edit comparison.
        textBox36.Text = string.IsNullOrWhiteSpace(kimlik.RaporTarihi)
            ? DateTime.Now.ToString("dd.MM.yyyy")
            : kimlik.RaporTarihi;
        textBox13.Text = kimlik.Revizyon;
        // Images are copied into new objects so that renaming or describing them here leaves the
        // caller's list untouched until OK. The Veri byte arrays are shared, not copied.
        _gorseller.AddRange(kimlik.Gorseller.Select(g => new RaporGorseli
        {
            Ad = g.Ad, Aciklama = g.Aciklama, Veri = g.Veri,
        }));
        // Fills the list box and the image summary once from the copied images. Image changes
        // raise no TextChanged, so this call is needed separately.
        GorselListesiniYenile();

        // Still needed after the assignments above. Setting a box to the text it already holds
        // raises no TextChanged, so with an all-empty identity the status line would otherwise
        // stay unset.
        KenarYenile();
    }

    /// <summary>
    /// One shared handler for all twenty-two boxes. It ignores which box changed and recomputes the
    /// whole status.
    /// </summary>
    private void KenarDegisti(object? sender, EventArgs e) => KenarYenile();

    private void btn_Görsel_Ekle_Click(object? sender, EventArgs e) => GorselEkle();

    private void btn_Görsel_Sil_Click(object? sender, EventArgs e) => GorselSil();

    private void btn_Görsel_Düzenle_Click(object? sender, EventArgs e) => GorselDuzenle();

    private void btn_Iptal_Click(object? sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }

    /// <summary>
    /// The value is trimmed, and an unknown key yields an empty string rather than throwing.
    /// </summary>
    private string Deger(string anahtar)
    {
        // For example, a box holding "  Ankara " yields "Ankara", so surrounding spaces never
        // count as content.
        return _kutular.TryGetValue(anahtar, out TextBox? kutu)
            ? kutu.Text.Trim() : string.Empty;
    }

    /// <summary>
    /// Writes both the text and the colour of the bottom status label. It uses Tema.Basari when
    /// nothing is missing and Tema.Uyari otherwise.
    /// </summary>
    private void KenarYenile()
    {
        // The whole identity is rebuilt on every keystroke, so the missing-field count is always
        // current.
        List<string> eksikler = KimlikOlustur().Eksikler();
        // The count and the names come straight from Eksikler. If it returned two entries, say A
        // and B, the text would read "… için 2 eksik: A, B (…)".
        string metin = eksikler.Count == 0
            ? "Türkiye Noteri üzerinden paketle klasör adı, rapor kapağı, ekler, manifesti ve ayrı "
            + "yayımlanacak defter fişi itibarlı zaman damgası aldığında rapor iddiası dayanağa "
            + "kavuşur; yayın zaman damgası olmadan rapor değer ürünü değildir."
            : $"Defter paketi üretimi için {eksikler.Count} eksik: " + string.Join(", ", eksikler)
              + " (rapor portföyünde kendiliğinden uydurulan hâliyle üretilmeyecektir).";
        lb_Görsel_Rapor.Text = metin;
        lb_Görsel_Rapor.ForeColor = eksikler.Count == 0 ? Tema.Basari : Tema.Uyari;
    }

    /// <summary>
    /// Every box value is trimmed through Deger, while AltBilgi and Kaynak pass through unchanged
    /// from _baslangic. The images are copied into new objects, so the returned identity never
    /// shares RaporGorseli instances with _gorseller, though it does share their Veri arrays.
    /// </summary>
    private RaporKimligi KimlikOlustur()
    {
        return new RaporKimligi
        {
            ProjeAdi = Deger("ProjeAdi"),
            Il = Deger("Il"),
            Ilce = Deger("Ilce"),
            Mahalle = Deger("Mahalle"),
            Pafta = Deger("Pafta"),
            Ada = Deger("Ada"),
            Parsel = Deger("Parsel"),
            ArsaAlaniM2 = Deger("ArsaAlaniM2"),
            Enlem = Deger("Enlem"),
            Boylam = Deger("Boylam"),
            ArsaEgimi = Deger("ArsaEgimi"),
            YapiKullanimi = Deger("YapiKullanimi"),
            TasiyiciSistem = Deger("TasiyiciSistem"),
            Muellif = Deger("Muellif"),
            Firma = Deger("Firma"),
            Isveren = Deger("Isveren"),
            Mimar = Deger("Mimar"),
            InsaatMuhendisi = Deger("InsaatMuhendisi"),
            JeolojiMuhendisi = Deger("JeolojiMuhendisi"),
            JeofizikMuhendisi = Deger("JeofizikMuhendisi"),
            RaporTarihi = Deger("RaporTarihi"),
            Revizyon = Deger("Revizyon"),
            AltBilgi = _baslangic.AltBilgi,
            Gorseller = _gorseller.Select(g => new RaporGorseli
            {
                Ad = g.Ad, Aciklama = g.Aciklama, Veri = g.Veri,
            }).ToList(),
            Kaynak = _baslangic.Kaynak,
        };
    }

    /// <summary>Seçilen PNG/JPEG saha fotoğrafları rapor görsel listesine eklenir.</summary>
    private void GorselEkle()
    {
        using OpenFileDialog analiz = new()
        {
            Title = OrtakDil.Metin("Saha ve taşıyıcı sistem görseli seç"),
            Filter = OrtakDil.Metin("Görseller|*.png;*.jpg;*.jpeg|Tüm dosyalar|*.*"),
            Multiselect = true,
        };
        // A cancelled file dialog changes nothing and skips the list refresh.
        if (analiz.ShowDialog(this) != DialogResult.OK) return;

        // Each rejected file adds one line here, so all problems are reported together in one
        // warning after the loop.
        List<string> reddedilen = new();
        foreach (string dosya in analiz.FileNames)
        {
            byte[] veri;
            // A file that cannot be read is reported and skipped. The remaining files are still
            // processed.
            try { veri = File.ReadAllBytes(dosya); }
            catch (Exception ex)
            {
                reddedilen.Add(Path.GetFileName(dosya) + " (okunamadı: " + ex.Message);
                continue;
            }
            // The image name is the file name without its extension, so a file kazik1.jpg becomes
            // "kazik1". Aciklama is left unset until edited.
            RaporGorseli gorsel = new()
            {
                Ad = Path.GetFileNameWithoutExtension(dosya), Veri = veri,
            };
            // Files that Gecerli rejects are reported as non-PNG/JPEG and not added.
            if (!gorsel.Gecerli)
            {
                reddedilen.Add(Path.GetFileName(dosya) + " (PNG/JPEG değil)");
                continue;
            }
            // Accepted files are appended in selection order. The same file picked twice, or
            // picked again later, is added again as a separate entry.
            _gorseller.Add(gorsel);
        }
        // The list is refreshed before the warning so that accepted files already show while the
        // message is open.
        GorselListesiniYenile();
        // The warning appears only when at least one file was rejected. Each rejected file is
        // listed on its own line after "- ".
        if (reddedilen.Count > 0)
            QuadeLin.Ortak.Mesaj.Goster(this,
                "Şu dosyalar rapora eklenmedi:\n- " + string.Join("\n- ", reddedilen)
                + "\n\nDosyaları kontrol edip yeniden deneyin.",
                "Görsel ekleme", MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    /// <summary>
    /// Removes the image only from the working list. The caller's identity is affected only if OK
    /// is pressed later.
    /// </summary>
    private void GorselSil()
    {
        int secili = lb_Gorseller.SelectedIndex;
        // Listbox indices match _gorseller because GorselListesiniYenile rebuilds the items in
        // list order. The index is -1 when nothing is selected.
        if (secili < 0 || secili >= _gorseller.Count) return;
        _gorseller.RemoveAt(secili);
        // The rebuild clears the list box, so no item is selected after a removal.
        GorselListesiniYenile();
    }

    /// <summary>
    /// Builds a small modal form in code, with a name box and a multiline description box prefilled
    /// from the selected image.
    /// </summary>
    private void GorselDuzenle()
    {
        int secili = lb_Gorseller.SelectedIndex;
        // The same bounds check as GorselSil. With no selection, the method returns without
        // opening any window.
        if (secili < 0 || secili >= _gorseller.Count) return;
        // This is the list's own object, so the edits below apply in place, and only when the
        // dialog ends with OK.
        RaporGorseli gorsel = _gorseller[secili];

        using Form form = new();
        form.Text = "Görsel bilgisi düzenle";
        form.ClientSize = new Size(520, 190);
        form.StartPosition = FormStartPosition.CenterParent;
        form.BackColor = Tema.Yuzey;
        form.FormBorderStyle = FormBorderStyle.FixedDialog;
        form.MinimizeBox = false;
        form.MaximizeBox = false;

        TextBox ad = Tema.Kutu(gorsel.Ad, 340);
        TextBox aciklama = Tema.Kutu(gorsel.Aciklama, 340);
        aciklama.Multiline = true;
        aciklama.Height = 62;
        FlowLayoutPanel icerik = new()
        {
            Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown,
            WrapContents = false, Padding = new Padding(12),
        };
        icerik.Controls.Add(Tema.EtiketliSatir("Görsel adı", ad, 120));
        icerik.Controls.Add(Tema.EtiketliSatir("Açıklama", aciklama, 120));

        FlowLayoutPanel dugmeSatiri = new()
        {
            Dock = DockStyle.Bottom, Height = 44, FlowDirection = FlowDirection.RightToLeft,
            BackColor = Tema.Zemin, Padding = new Padding(10, 6, 10, 6),
        };
        // Tamam and Vazgeç only set the result and close. The values are read back after
        // ShowDialog returns, not in these handlers.
        Button tamam = Tema.AnaDugme("Tamam", (_, _) =>
        {
            form.DialogResult = DialogResult.OK;
            form.Close();
        }, 120);
        Button iptal = Tema.Dugme("Vazgeç", (_, _) =>
        {
            form.DialogResult = DialogResult.Cancel;
            form.Close();
        }, 110);
        dugmeSatiri.Controls.Add(tamam);
        dugmeSatiri.Controls.Add(iptal);
        // Add order matters. Docking lays out the last-added control first, so the bottom button
        // row claims its 44 px strip before the Fill panel takes the rest.
        form.Controls.Add(icerik);
        form.Controls.Add(dugmeSatiri);
        // Since aciklama does not set AcceptsReturn, pressing Enter in the description box presses
        // Tamam instead of starting a new line.
        form.AcceptButton = tamam;
        form.CancelButton = iptal;

        // On cancel the name and description stay as they were. Empty values are accepted.
        if (form.ShowDialog(this) != DialogResult.OK) return;
        // The trimmed text overwrites the list's own object in place. The refresh then shows the
        // new name in the list box.
        gorsel.Ad = ad.Text.Trim();
        gorsel.Aciklama = aciklama.Text.Trim();
        GorselListesiniYenile();
    }

    /// <summary>
    /// Rebuilds the list box items and the summary label from _gorseller. Every change to the image
    /// list ends with this call.
    /// </summary>
    private void GorselListesiniYenile()
    {
        lb_Gorseller.Items.Clear();
        // Each item shows the name, the size in whole KB and the type from DocxResimEkle.Uzanti in
        // upper case. For example, 154,000 bytes is 150.39 KB and shows as "150 KB".
        foreach (RaporGorseli gorsel in _gorseller)
            lb_Gorseller.Items.Add(
                gorsel.Ad + " (" + (gorsel.Veri.Length / 1024d).ToString("0")
                + " KB, " + DocxResimEkle.Uzanti(gorsel.Veri).ToUpperInvariant() + ")");
        // Summed as long so that many large images cannot overflow an int. For example, 3,145,728
        // bytes shows as 3.0 MB, using the current culture's decimal separator.
        long toplam = _gorseller.Sum(g => (long)g.Veri.Length);
        // A non-null warning from GorselUyarisi takes precedence over the count summary and ends
        // the refresh.
        string gorselUyari = new RaporKimligi { Gorseller = _gorseller }.GorselUyarisi();
        if (gorselUyari != null)
        {
            label1.Text = gorselUyari;
            label1.ForeColor = Tema.Uyari;
            return;
        }
        label1.ForeColor = Tema.SolukMetin;
        // With no images, a fixed sentence is shown instead of "0 görsel, toplam 0.0 MB".
        label1.Text = _gorseller.Count == 0
            ? "Görsel eklenmedi; rapor görselsiz olarak üretilir."
            : _gorseller.Count + " görsel, toplam " + (toplam / 1024d / 1024d).ToString("0.0")
              + " MB. Görseller mevcut XML şablondaki yer tutuculara eklenir.";
    }

    /// <summary>
    /// Holds an empty identity until OK is pressed, so a cancelled dialog yields a blank instance.
    /// </summary>
    public RaporKimligi Sonuc
    {
        get { return _sonuc; }
        private set { _sonuc = value; }
    }

    private void btn_Tamam_Click(object sender, EventArgs e)
    {
        // The constructor may have filled a blank date with today's date. So RaporTarihi is
        // non-empty here unless the user cleared the box.
        RaporKimligi secilen = KimlikOlustur();
        // Only these nine fields count as a hand edit. Changing coordinates, date, revision,
        // people other than müellif, or images keeps a suggested identity suggested.
        bool elleDegisti = secilen.ProjeAdi != _baslangic.ProjeAdi
            || secilen.Il != _baslangic.Il || secilen.Ilce != _baslangic.Ilce
            || secilen.Mahalle != _baslangic.Mahalle || secilen.Pafta != _baslangic.Pafta
            || secilen.Ada != _baslangic.Ada || secilen.Parsel != _baslangic.Parsel
            || secilen.Muellif != _baslangic.Muellif || secilen.Firma != _baslangic.Firma;
        // The suggested-by-package label survives only when the start was suggested and none of
        // the nine fields compared above changed. Otherwise the source is cleared when Eksikler
        // reports exactly 8 entries, and set to "ElleDuzenlendi" for any other count.
        secilen.Kaynak = _baslangic.Kaynak == "PaketOnerildi" && !elleDegisti
            ? "PaketOnerildi"
            : secilen.Eksikler().Count == 8
                ? string.Empty
                : "ElleDuzenlendi";
        // For example, a suggested start where only Enlem changed keeps "PaketOnerildi". Changing
        // Il with three fields still missing gives "ElleDuzenlendi". Sonuc is set before
        // DialogResult, so a caller that sees OK reads the new identity.
        Sonuc = secilen;
        DialogResult = DialogResult.OK;
        // Hands the dialog's working image list back only through the copies made in
        // KimlikOlustur. Later edits in this window can no longer reach the result.
        Close();
    }

    /// <summary>
    /// Builds the layout in code. A scrolling top-down panel holds the section headings, one
    /// label-and-box row per field, the image buttons, the image list and its summary label. Around
    /// it, the banner is docked at the top, and the status label and the button row at the bottom.
    /// The Fill panel is added first, so docking, which lays out the last-added control first,
    /// places label62 on top, then the button row at the very bottom with the status label above
    /// it, and leaves the rest to the fields. Enter and Escape map to Tamam and Vazgeç.
    /// </summary>
    private void InitializeComponent()
    {
        this.tableLayoutPanel1 = new FlowLayoutPanel();
        this.label34 = new Label();
        this.tableLayoutPanel2 = new FlowLayoutPanel();
        this.label35 = new Label();
        this.textBox14 = new TextBox();
        this.tableLayoutPanel3 = new FlowLayoutPanel();
        this.label36 = new Label();
        this.textBox17 = new TextBox();
        this.tableLayoutPanel4 = new FlowLayoutPanel();
        this.label37 = new Label();
        this.textBox20 = new TextBox();
        this.tableLayoutPanel5 = new FlowLayoutPanel();
        this.label38 = new Label();
        this.textBox23 = new TextBox();
        this.tableLayoutPanel6 = new FlowLayoutPanel();
        this.label39 = new Label();
        this.textBox26 = new TextBox();
        this.tableLayoutPanel7 = new FlowLayoutPanel();
        this.label40 = new Label();
        this.textBox29 = new TextBox();
        this.tableLayoutPanel8 = new FlowLayoutPanel();
        this.label41 = new Label();
        this.textBox32 = new TextBox();
        this.tableLayoutPanel9 = new FlowLayoutPanel();
        this.label42 = new Label();
        this.textBox35 = new TextBox();
        this.tableLayoutPanel10 = new FlowLayoutPanel();
        this.label43 = new Label();
        this.textBox21 = new TextBox();
        this.tableLayoutPanel11 = new FlowLayoutPanel();
        this.label44 = new Label();
        this.textBox24 = new TextBox();
        this.tableLayoutPanel12 = new FlowLayoutPanel();
        this.label46 = new Label();
        this.textBox27 = new TextBox();
        this.label45 = new Label();
        this.tableLayoutPanel13 = new FlowLayoutPanel();
        this.label47 = new Label();
        this.textBox30 = new TextBox();
        this.tableLayoutPanel14 = new FlowLayoutPanel();
        this.label49 = new Label();
        this.textBox33 = new TextBox();
        this.label48 = new Label();
        this.tableLayoutPanel15 = new FlowLayoutPanel();
        this.label50 = new Label();
        this.textBox16 = new TextBox();
        this.tableLayoutPanel16 = new FlowLayoutPanel();
        this.label51 = new Label();
        this.textBox19 = new TextBox();
        this.tableLayoutPanel17 = new FlowLayoutPanel();
        this.label52 = new Label();
        this.textBox22 = new TextBox();
        this.tableLayoutPanel18 = new FlowLayoutPanel();
        this.label53 = new Label();
        this.textBox25 = new TextBox();
        this.tableLayoutPanel19 = new FlowLayoutPanel();
        this.label54 = new Label();
        this.textBox28 = new TextBox();
        this.tableLayoutPanel20 = new FlowLayoutPanel();
        this.label55 = new Label();
        this.textBox31 = new TextBox();
        this.tableLayoutPanel21 = new FlowLayoutPanel();
        this.label56 = new Label();
        this.textBox34 = new TextBox();
        this.tableLayoutPanel22 = new FlowLayoutPanel();
        this.label57 = new Label();
        this.textBox36 = new TextBox();
        this.tableLayoutPanel23 = new FlowLayoutPanel();
        this.label58 = new Label();
        this.textBox13 = new TextBox();
        this.label61 = new Label();
        this.flowLayoutPanel1 = new FlowLayoutPanel();
        this.btn_Görsel_Ekle = new Button();
        this.btn_Görsel_Sil = new Button();
        this.btn_Görsel_Düzenle = new Button();
        this.lb_Gorseller = new ListBox();
        this.label1 = new Label();
        this.lb_Görsel_Rapor = new Label();
        this.tableLayoutPanel26 = new FlowLayoutPanel();
        this.btn_Tamam = new Button();
        this.btn_Iptal = new Button();
        this.label62 = new Label();

        this.tableLayoutPanel1.SuspendLayout();
        this.tableLayoutPanel2.SuspendLayout();
        this.tableLayoutPanel3.SuspendLayout();
        this.tableLayoutPanel4.SuspendLayout();
        this.tableLayoutPanel5.SuspendLayout();
        this.tableLayoutPanel6.SuspendLayout();
        this.tableLayoutPanel7.SuspendLayout();
        this.tableLayoutPanel8.SuspendLayout();
        this.tableLayoutPanel9.SuspendLayout();
        this.tableLayoutPanel10.SuspendLayout();
        this.tableLayoutPanel11.SuspendLayout();
        this.tableLayoutPanel12.SuspendLayout();
        this.tableLayoutPanel13.SuspendLayout();
        this.tableLayoutPanel14.SuspendLayout();
        this.tableLayoutPanel15.SuspendLayout();
        this.tableLayoutPanel16.SuspendLayout();
        this.tableLayoutPanel17.SuspendLayout();
        this.tableLayoutPanel18.SuspendLayout();
        this.tableLayoutPanel19.SuspendLayout();
        this.tableLayoutPanel20.SuspendLayout();
        this.tableLayoutPanel21.SuspendLayout();
        this.tableLayoutPanel22.SuspendLayout();
        this.tableLayoutPanel23.SuspendLayout();
        this.flowLayoutPanel1.SuspendLayout();
        this.tableLayoutPanel26.SuspendLayout();
        this.SuspendLayout();

        this.tableLayoutPanel1.Controls.Add(this.label34);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel5);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel6);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel7);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel8);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel9);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel10);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel11);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel12);
        this.tableLayoutPanel1.Controls.Add(this.label45);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel13);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel14);
        this.tableLayoutPanel1.Controls.Add(this.label48);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel15);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel16);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel17);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel18);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel19);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel20);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel21);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel22);
        this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel23);
        this.tableLayoutPanel1.Controls.Add(this.label61);
        this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1);
        this.tableLayoutPanel1.Controls.Add(this.lb_Gorseller);
        this.tableLayoutPanel1.Controls.Add(this.label1);
        this.tableLayoutPanel1.Location = new Point(0, 0);
        this.tableLayoutPanel1.Dock = DockStyle.Fill;
        this.tableLayoutPanel1.FlowDirection = FlowDirection.TopDown;
        this.tableLayoutPanel1.WrapContents = false;
        this.tableLayoutPanel1.AutoScroll = true;
        this.tableLayoutPanel1.BackColor = Color.White;
        this.tableLayoutPanel1.Padding = new Padding(12);
        this.tableLayoutPanel1.Size = new Size(820, 460);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.TabIndex = 0;

        this.label34.Location = new Point(0, 0);
        this.label34.Text = "Paket ve rapor kimliği";
        this.label34.Font = new Font("Segoe UI", 10F);
        this.label34.ForeColor = Color.FromArgb(28, 86, 148);
        this.label34.AutoSize = true;
        this.label34.Margin = new Padding(0, 8, 0, 4);
        this.label34.Size = new Size(100, 23);
        this.label34.Name = "label34";
        this.label34.TabIndex = 0;

        this.tableLayoutPanel2.Controls.Add(this.label35);
        this.tableLayoutPanel2.Controls.Add(this.textBox14);
        this.tableLayoutPanel2.Location = new Point(0, 0);
        this.tableLayoutPanel2.AutoSize = true;
        this.tableLayoutPanel2.WrapContents = false;
        this.tableLayoutPanel2.Margin = new Padding(0);
        this.tableLayoutPanel2.Size = new Size(200, 100);
        this.tableLayoutPanel2.Name = "tableLayoutPanel2";
        this.tableLayoutPanel2.TabIndex = 1;

        this.label35.Location = new Point(0, 0);
        this.label35.Text = "* Proje adı";
        this.label35.Size = new Size(170, 24);
        this.label35.Font = new Font("Segoe UI", 9F);
        this.label35.ForeColor = Color.FromArgb(32, 36, 42);
        this.label35.TextAlign = ContentAlignment.MiddleLeft;
        this.label35.Margin = new Padding(0, 4, 4, 0);
        this.label35.Name = "label35";
        this.label35.TabIndex = 0;

        this.textBox14.Location = new Point(0, 0);
        this.textBox14.Text = string.Empty;
        this.textBox14.Size = new Size(420, 23);
        this.textBox14.Font = new Font("Segoe UI", 9F);
        this.textBox14.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox14.Name = "textBox14";
        this.textBox14.TabIndex = 1;

        this.tableLayoutPanel3.Controls.Add(this.label36);
        this.tableLayoutPanel3.Controls.Add(this.textBox17);
        this.tableLayoutPanel3.Location = new Point(0, 0);
        this.tableLayoutPanel3.AutoSize = true;
        this.tableLayoutPanel3.WrapContents = false;
        this.tableLayoutPanel3.Margin = new Padding(0);
        this.tableLayoutPanel3.Size = new Size(200, 100);
        this.tableLayoutPanel3.Name = "tableLayoutPanel3";
        this.tableLayoutPanel3.TabIndex = 2;

        this.label36.Location = new Point(0, 0);
        this.label36.Text = "* İl";
        this.label36.Size = new Size(170, 24);
        this.label36.Font = new Font("Segoe UI", 9F);
        this.label36.ForeColor = Color.FromArgb(32, 36, 42);
        this.label36.TextAlign = ContentAlignment.MiddleLeft;
        this.label36.Margin = new Padding(0, 4, 4, 0);
        this.label36.Name = "label36";
        this.label36.TabIndex = 0;

        this.textBox17.Location = new Point(0, 0);
        this.textBox17.Text = string.Empty;
        this.textBox17.Size = new Size(200, 23);
        this.textBox17.Font = new Font("Segoe UI", 9F);
        this.textBox17.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox17.Name = "textBox17";
        this.textBox17.TabIndex = 1;

        this.tableLayoutPanel4.Controls.Add(this.label37);
        this.tableLayoutPanel4.Controls.Add(this.textBox20);
        this.tableLayoutPanel4.Location = new Point(0, 0);
        this.tableLayoutPanel4.AutoSize = true;
        this.tableLayoutPanel4.WrapContents = false;
        this.tableLayoutPanel4.Margin = new Padding(0);
        this.tableLayoutPanel4.Size = new Size(200, 100);
        this.tableLayoutPanel4.Name = "tableLayoutPanel4";
        this.tableLayoutPanel4.TabIndex = 3;

        this.label37.Location = new Point(0, 0);
        this.label37.Text = "* İlçe";
        this.label37.Size = new Size(170, 24);
        this.label37.Font = new Font("Segoe UI", 9F);
        this.label37.ForeColor = Color.FromArgb(32, 36, 42);
        this.label37.TextAlign = ContentAlignment.MiddleLeft;
        this.label37.Margin = new Padding(0, 4, 4, 0);
        this.label37.Name = "label37";
        this.label37.TabIndex = 0;

        this.textBox20.Location = new Point(0, 0);
        this.textBox20.Text = string.Empty;
        this.textBox20.Size = new Size(200, 23);
        this.textBox20.Font = new Font("Segoe UI", 9F);
        this.textBox20.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox20.Name = "textBox20";
        this.textBox20.TabIndex = 1;

        this.tableLayoutPanel5.Controls.Add(this.label38);
        this.tableLayoutPanel5.Controls.Add(this.textBox23);
        this.tableLayoutPanel5.Location = new Point(0, 0);
        this.tableLayoutPanel5.AutoSize = true;
        this.tableLayoutPanel5.WrapContents = false;
        this.tableLayoutPanel5.Margin = new Padding(0);
        this.tableLayoutPanel5.Size = new Size(200, 100);
        this.tableLayoutPanel5.Name = "tableLayoutPanel5";
        this.tableLayoutPanel5.TabIndex = 4;

        this.label38.Location = new Point(0, 0);
        this.label38.Text = "Mahalle";
        this.label38.Size = new Size(170, 24);
        this.label38.Font = new Font("Segoe UI", 9F);
        this.label38.ForeColor = Color.FromArgb(32, 36, 42);
        this.label38.TextAlign = ContentAlignment.MiddleLeft;
        this.label38.Margin = new Padding(0, 4, 4, 0);
        this.label38.Name = "label38";
        this.label38.TabIndex = 0;

        this.textBox23.Location = new Point(0, 0);
        this.textBox23.Text = string.Empty;
        this.textBox23.Size = new Size(200, 23);
        this.textBox23.Font = new Font("Segoe UI", 9F);
        this.textBox23.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox23.Name = "textBox23";
        this.textBox23.TabIndex = 1;

        this.tableLayoutPanel6.Controls.Add(this.label39);
        this.tableLayoutPanel6.Controls.Add(this.textBox26);
        this.tableLayoutPanel6.Location = new Point(0, 0);
        this.tableLayoutPanel6.AutoSize = true;
        this.tableLayoutPanel6.WrapContents = false;
        this.tableLayoutPanel6.Margin = new Padding(0);
        this.tableLayoutPanel6.Size = new Size(200, 100);
        this.tableLayoutPanel6.Name = "tableLayoutPanel6";
        this.tableLayoutPanel6.TabIndex = 5;

        this.label39.Location = new Point(0, 0);
        this.label39.Text = "Pafta";
        this.label39.Size = new Size(170, 24);
        this.label39.Font = new Font("Segoe UI", 9F);
        this.label39.ForeColor = Color.FromArgb(32, 36, 42);
        this.label39.TextAlign = ContentAlignment.MiddleLeft;
        this.label39.Margin = new Padding(0, 4, 4, 0);
        this.label39.Name = "label39";
        this.label39.TabIndex = 0;

        this.textBox26.Location = new Point(0, 0);
        this.textBox26.Text = string.Empty;
        this.textBox26.Size = new Size(200, 23);
        this.textBox26.Font = new Font("Segoe UI", 9F);
        this.textBox26.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox26.Name = "textBox26";
        this.textBox26.TabIndex = 1;

        this.tableLayoutPanel7.Controls.Add(this.label40);
        this.tableLayoutPanel7.Controls.Add(this.textBox29);
        this.tableLayoutPanel7.Location = new Point(0, 0);
        this.tableLayoutPanel7.AutoSize = true;
        this.tableLayoutPanel7.WrapContents = false;
        this.tableLayoutPanel7.Margin = new Padding(0);
        this.tableLayoutPanel7.Size = new Size(200, 100);
        this.tableLayoutPanel7.Name = "tableLayoutPanel7";
        this.tableLayoutPanel7.TabIndex = 6;

        this.label40.Location = new Point(0, 0);
        this.label40.Text = "Ada";
        this.label40.Size = new Size(170, 24);
        this.label40.Font = new Font("Segoe UI", 9F);
        this.label40.ForeColor = Color.FromArgb(32, 36, 42);
        this.label40.TextAlign = ContentAlignment.MiddleLeft;
        this.label40.Margin = new Padding(0, 4, 4, 0);
        this.label40.Name = "label40";
        this.label40.TabIndex = 0;

        this.textBox29.Location = new Point(0, 0);
        this.textBox29.Text = string.Empty;
        this.textBox29.Size = new Size(200, 23);
        this.textBox29.Font = new Font("Segoe UI", 9F);
        this.textBox29.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox29.Name = "textBox29";
        this.textBox29.TabIndex = 1;

        this.tableLayoutPanel8.Controls.Add(this.label41);
        this.tableLayoutPanel8.Controls.Add(this.textBox32);
        this.tableLayoutPanel8.Location = new Point(0, 0);
        this.tableLayoutPanel8.AutoSize = true;
        this.tableLayoutPanel8.WrapContents = false;
        this.tableLayoutPanel8.Margin = new Padding(0);
        this.tableLayoutPanel8.Size = new Size(200, 100);
        this.tableLayoutPanel8.Name = "tableLayoutPanel8";
        this.tableLayoutPanel8.TabIndex = 7;

        this.label41.Location = new Point(0, 0);
        this.label41.Text = "Parsel";
        this.label41.Size = new Size(170, 24);
        this.label41.Font = new Font("Segoe UI", 9F);
        this.label41.ForeColor = Color.FromArgb(32, 36, 42);
        this.label41.TextAlign = ContentAlignment.MiddleLeft;
        this.label41.Margin = new Padding(0, 4, 4, 0);
        this.label41.Name = "label41";
        this.label41.TabIndex = 0;

        this.textBox32.Location = new Point(0, 0);
        this.textBox32.Text = string.Empty;
        this.textBox32.Size = new Size(200, 23);
        this.textBox32.Font = new Font("Segoe UI", 9F);
        this.textBox32.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox32.Name = "textBox32";
        this.textBox32.TabIndex = 1;

        this.tableLayoutPanel9.Controls.Add(this.label42);
        this.tableLayoutPanel9.Controls.Add(this.textBox35);
        this.tableLayoutPanel9.Location = new Point(0, 0);
        this.tableLayoutPanel9.AutoSize = true;
        this.tableLayoutPanel9.WrapContents = false;
        this.tableLayoutPanel9.Margin = new Padding(0);
        this.tableLayoutPanel9.Size = new Size(200, 100);
        this.tableLayoutPanel9.Name = "tableLayoutPanel9";
        this.tableLayoutPanel9.TabIndex = 8;

        this.label42.Location = new Point(0, 0);
        this.label42.Text = "Arsa alanı (m²)";
        this.label42.Size = new Size(170, 24);
        this.label42.Font = new Font("Segoe UI", 9F);
        this.label42.ForeColor = Color.FromArgb(32, 36, 42);
        this.label42.TextAlign = ContentAlignment.MiddleLeft;
        this.label42.Margin = new Padding(0, 4, 4, 0);
        this.label42.Name = "label42";
        this.label42.TabIndex = 0;

        this.textBox35.Location = new Point(0, 0);
        this.textBox35.Text = string.Empty;
        this.textBox35.Size = new Size(200, 23);
        this.textBox35.Font = new Font("Segoe UI", 9F);
        this.textBox35.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox35.Name = "textBox35";
        this.textBox35.TabIndex = 1;

        this.tableLayoutPanel10.Controls.Add(this.label43);
        this.tableLayoutPanel10.Controls.Add(this.textBox21);
        this.tableLayoutPanel10.Location = new Point(0, 0);
        this.tableLayoutPanel10.AutoSize = true;
        this.tableLayoutPanel10.WrapContents = false;
        this.tableLayoutPanel10.Margin = new Padding(0);
        this.tableLayoutPanel10.Size = new Size(200, 100);
        this.tableLayoutPanel10.Name = "tableLayoutPanel10";
        this.tableLayoutPanel10.TabIndex = 9;

        this.label43.Location = new Point(0, 0);
        this.label43.Text = "Enlem";
        this.label43.Size = new Size(170, 24);
        this.label43.Font = new Font("Segoe UI", 9F);
        this.label43.ForeColor = Color.FromArgb(32, 36, 42);
        this.label43.TextAlign = ContentAlignment.MiddleLeft;
        this.label43.Margin = new Padding(0, 4, 4, 0);
        this.label43.Name = "label43";
        this.label43.TabIndex = 0;

        this.textBox21.Location = new Point(0, 0);
        this.textBox21.Text = string.Empty;
        this.textBox21.Size = new Size(200, 23);
        this.textBox21.Font = new Font("Segoe UI", 9F);
        this.textBox21.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox21.Name = "textBox21";
        this.textBox21.TabIndex = 1;

        this.tableLayoutPanel11.Controls.Add(this.label44);
        this.tableLayoutPanel11.Controls.Add(this.textBox24);
        this.tableLayoutPanel11.Location = new Point(0, 0);
        this.tableLayoutPanel11.AutoSize = true;
        this.tableLayoutPanel11.WrapContents = false;
        this.tableLayoutPanel11.Margin = new Padding(0);
        this.tableLayoutPanel11.Size = new Size(200, 100);
        this.tableLayoutPanel11.Name = "tableLayoutPanel11";
        this.tableLayoutPanel11.TabIndex = 10;

        this.label44.Location = new Point(0, 0);
        this.label44.Text = "Boylam";
        this.label44.Size = new Size(170, 24);
        this.label44.Font = new Font("Segoe UI", 9F);
        this.label44.ForeColor = Color.FromArgb(32, 36, 42);
        this.label44.TextAlign = ContentAlignment.MiddleLeft;
        this.label44.Margin = new Padding(0, 4, 4, 0);
        this.label44.Name = "label44";
        this.label44.TabIndex = 0;

        this.textBox24.Location = new Point(0, 0);
        this.textBox24.Text = string.Empty;
        this.textBox24.Size = new Size(200, 23);
        this.textBox24.Font = new Font("Segoe UI", 9F);
        this.textBox24.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox24.Name = "textBox24";
        this.textBox24.TabIndex = 1;

        this.tableLayoutPanel12.Controls.Add(this.label46);
        this.tableLayoutPanel12.Controls.Add(this.textBox27);
        this.tableLayoutPanel12.Location = new Point(0, 0);
        this.tableLayoutPanel12.AutoSize = true;
        this.tableLayoutPanel12.WrapContents = false;
        this.tableLayoutPanel12.Margin = new Padding(0);
        this.tableLayoutPanel12.Size = new Size(200, 100);
        this.tableLayoutPanel12.Name = "tableLayoutPanel12";
        this.tableLayoutPanel12.TabIndex = 11;

        this.label46.Location = new Point(0, 0);
        this.label46.Text = "Arsa eğimi";
        this.label46.Size = new Size(170, 24);
        this.label46.Font = new Font("Segoe UI", 9F);
        this.label46.ForeColor = Color.FromArgb(32, 36, 42);
        this.label46.TextAlign = ContentAlignment.MiddleLeft;
        this.label46.Margin = new Padding(0, 4, 4, 0);
        this.label46.Name = "label46";
        this.label46.TabIndex = 0;

        this.textBox27.Location = new Point(0, 0);
        this.textBox27.Text = string.Empty;
        this.textBox27.Size = new Size(260, 23);
        this.textBox27.Font = new Font("Segoe UI", 9F);
        this.textBox27.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox27.Name = "textBox27";
        this.textBox27.TabIndex = 1;

        this.label45.Location = new Point(0, 0);
        this.label45.Text = "Proje kimliği";
        this.label45.Font = new Font("Segoe UI", 10F);
        this.label45.ForeColor = Color.FromArgb(28, 86, 148);
        this.label45.AutoSize = true;
        this.label45.Margin = new Padding(0, 8, 0, 4);
        this.label45.Size = new Size(100, 23);
        this.label45.Name = "label45";
        this.label45.TabIndex = 12;

        this.tableLayoutPanel13.Controls.Add(this.label47);
        this.tableLayoutPanel13.Controls.Add(this.textBox30);
        this.tableLayoutPanel13.Location = new Point(0, 0);
        this.tableLayoutPanel13.AutoSize = true;
        this.tableLayoutPanel13.WrapContents = false;
        this.tableLayoutPanel13.Margin = new Padding(0);
        this.tableLayoutPanel13.Size = new Size(200, 100);
        this.tableLayoutPanel13.Name = "tableLayoutPanel13";
        this.tableLayoutPanel13.TabIndex = 13;

        this.label47.Location = new Point(0, 0);
        this.label47.Text = "Yapı kullanımı";
        this.label47.Size = new Size(170, 24);
        this.label47.Font = new Font("Segoe UI", 9F);
        this.label47.ForeColor = Color.FromArgb(32, 36, 42);
        this.label47.TextAlign = ContentAlignment.MiddleLeft;
        this.label47.Margin = new Padding(0, 4, 4, 0);
        this.label47.Name = "label47";
        this.label47.TabIndex = 0;

        this.textBox30.Location = new Point(0, 0);
        this.textBox30.Text = string.Empty;
        this.textBox30.Size = new Size(320, 23);
        this.textBox30.Font = new Font("Segoe UI", 9F);
        this.textBox30.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox30.Name = "textBox30";
        this.textBox30.TabIndex = 1;

        this.tableLayoutPanel14.Controls.Add(this.label49);
        this.tableLayoutPanel14.Controls.Add(this.textBox33);
        this.tableLayoutPanel14.Location = new Point(0, 0);
        this.tableLayoutPanel14.AutoSize = true;
        this.tableLayoutPanel14.WrapContents = false;
        this.tableLayoutPanel14.Margin = new Padding(0);
        this.tableLayoutPanel14.Size = new Size(200, 100);
        this.tableLayoutPanel14.Name = "tableLayoutPanel14";
        this.tableLayoutPanel14.TabIndex = 14;

        this.label49.Location = new Point(0, 0);
        this.label49.Text = "Taşıyıcı sistem";
        this.label49.Size = new Size(170, 24);
        this.label49.Font = new Font("Segoe UI", 9F);
        this.label49.ForeColor = Color.FromArgb(32, 36, 42);
        this.label49.TextAlign = ContentAlignment.MiddleLeft;
        this.label49.Margin = new Padding(0, 4, 4, 0);
        this.label49.Name = "label49";
        this.label49.TabIndex = 0;

        this.textBox33.Location = new Point(0, 0);
        this.textBox33.Text = string.Empty;
        this.textBox33.Size = new Size(260, 23);
        this.textBox33.Font = new Font("Segoe UI", 9F);
        this.textBox33.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox33.Name = "textBox33";
        this.textBox33.TabIndex = 1;

        this.label48.Location = new Point(0, 0);
        this.label48.Text = "Rapor künyesi";
        this.label48.Font = new Font("Segoe UI", 10F);
        this.label48.ForeColor = Color.FromArgb(28, 86, 148);
        this.label48.AutoSize = true;
        this.label48.Margin = new Padding(0, 8, 0, 4);
        this.label48.Size = new Size(100, 23);
        this.label48.Name = "label48";
        this.label48.TabIndex = 15;

        this.tableLayoutPanel15.Controls.Add(this.label50);
        this.tableLayoutPanel15.Controls.Add(this.textBox16);
        this.tableLayoutPanel15.Location = new Point(0, 0);
        this.tableLayoutPanel15.AutoSize = true;
        this.tableLayoutPanel15.WrapContents = false;
        this.tableLayoutPanel15.Margin = new Padding(0);
        this.tableLayoutPanel15.Size = new Size(200, 100);
        this.tableLayoutPanel15.Name = "tableLayoutPanel15";
        this.tableLayoutPanel15.TabIndex = 16;

        this.label50.Location = new Point(0, 0);
        this.label50.Text = "Müellif";
        this.label50.Size = new Size(170, 24);
        this.label50.Font = new Font("Segoe UI", 9F);
        this.label50.ForeColor = Color.FromArgb(32, 36, 42);
        this.label50.TextAlign = ContentAlignment.MiddleLeft;
        this.label50.Margin = new Padding(0, 4, 4, 0);
        this.label50.Name = "label50";
        this.label50.TabIndex = 0;

        this.textBox16.Location = new Point(0, 0);
        this.textBox16.Text = string.Empty;
        this.textBox16.Size = new Size(320, 23);
        this.textBox16.Font = new Font("Segoe UI", 9F);
        this.textBox16.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox16.Name = "textBox16";
        this.textBox16.TabIndex = 1;

        this.tableLayoutPanel16.Controls.Add(this.label51);
        this.tableLayoutPanel16.Controls.Add(this.textBox19);
        this.tableLayoutPanel16.Location = new Point(0, 0);
        this.tableLayoutPanel16.AutoSize = true;
        this.tableLayoutPanel16.WrapContents = false;
        this.tableLayoutPanel16.Margin = new Padding(0);
        this.tableLayoutPanel16.Size = new Size(200, 100);
        this.tableLayoutPanel16.Name = "tableLayoutPanel16";
        this.tableLayoutPanel16.TabIndex = 17;

        this.label51.Location = new Point(0, 0);
        this.label51.Text = "Firma";
        this.label51.Size = new Size(170, 24);
        this.label51.Font = new Font("Segoe UI", 9F);
        this.label51.ForeColor = Color.FromArgb(32, 36, 42);
        this.label51.TextAlign = ContentAlignment.MiddleLeft;
        this.label51.Margin = new Padding(0, 4, 4, 0);
        this.label51.Name = "label51";
        this.label51.TabIndex = 0;

        this.textBox19.Location = new Point(0, 0);
        this.textBox19.Text = string.Empty;
        this.textBox19.Size = new Size(320, 23);
        this.textBox19.Font = new Font("Segoe UI", 9F);
        this.textBox19.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox19.Name = "textBox19";
        this.textBox19.TabIndex = 1;

        this.tableLayoutPanel17.Controls.Add(this.label52);
        this.tableLayoutPanel17.Controls.Add(this.textBox22);
        this.tableLayoutPanel17.Location = new Point(0, 0);
        this.tableLayoutPanel17.AutoSize = true;
        this.tableLayoutPanel17.WrapContents = false;
        this.tableLayoutPanel17.Margin = new Padding(0);
        this.tableLayoutPanel17.Size = new Size(200, 100);
        this.tableLayoutPanel17.Name = "tableLayoutPanel17";
        this.tableLayoutPanel17.TabIndex = 18;

        this.label52.Location = new Point(0, 0);
        this.label52.Text = "İşveren";
        this.label52.Size = new Size(170, 24);
        this.label52.Font = new Font("Segoe UI", 9F);
        this.label52.ForeColor = Color.FromArgb(32, 36, 42);
        this.label52.TextAlign = ContentAlignment.MiddleLeft;
        this.label52.Margin = new Padding(0, 4, 4, 0);
        this.label52.Name = "label52";
        this.label52.TabIndex = 0;

        this.textBox22.Location = new Point(0, 0);
        this.textBox22.Text = string.Empty;
        this.textBox22.Size = new Size(320, 23);
        this.textBox22.Font = new Font("Segoe UI", 9F);
        this.textBox22.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox22.Name = "textBox22";
        this.textBox22.TabIndex = 1;

        this.tableLayoutPanel18.Controls.Add(this.label53);
        this.tableLayoutPanel18.Controls.Add(this.textBox25);
        this.tableLayoutPanel18.Location = new Point(0, 0);
        this.tableLayoutPanel18.AutoSize = true;
        this.tableLayoutPanel18.WrapContents = false;
        this.tableLayoutPanel18.Margin = new Padding(0);
        this.tableLayoutPanel18.Size = new Size(200, 100);
        this.tableLayoutPanel18.Name = "tableLayoutPanel18";
        this.tableLayoutPanel18.TabIndex = 19;

        this.label53.Location = new Point(0, 0);
        this.label53.Text = "Mimar";
        this.label53.Size = new Size(170, 24);
        this.label53.Font = new Font("Segoe UI", 9F);
        this.label53.ForeColor = Color.FromArgb(32, 36, 42);
        this.label53.TextAlign = ContentAlignment.MiddleLeft;
        this.label53.Margin = new Padding(0, 4, 4, 0);
        this.label53.Name = "label53";
        this.label53.TabIndex = 0;

        this.textBox25.Location = new Point(0, 0);
        this.textBox25.Text = string.Empty;
        this.textBox25.Size = new Size(260, 23);
        this.textBox25.Font = new Font("Segoe UI", 9F);
        this.textBox25.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox25.Name = "textBox25";
        this.textBox25.TabIndex = 1;

        this.tableLayoutPanel19.Controls.Add(this.label54);
        this.tableLayoutPanel19.Controls.Add(this.textBox28);
        this.tableLayoutPanel19.Location = new Point(0, 0);
        this.tableLayoutPanel19.AutoSize = true;
        this.tableLayoutPanel19.WrapContents = false;
        this.tableLayoutPanel19.Margin = new Padding(0);
        this.tableLayoutPanel19.Size = new Size(200, 100);
        this.tableLayoutPanel19.Name = "tableLayoutPanel19";
        this.tableLayoutPanel19.TabIndex = 20;

        this.label54.Location = new Point(0, 0);
        this.label54.Text = "İnşaat mühendisi";
        this.label54.Size = new Size(170, 24);
        this.label54.Font = new Font("Segoe UI", 9F);
        this.label54.ForeColor = Color.FromArgb(32, 36, 42);
        this.label54.TextAlign = ContentAlignment.MiddleLeft;
        this.label54.Margin = new Padding(0, 4, 4, 0);
        this.label54.Name = "label54";
        this.label54.TabIndex = 0;

        this.textBox28.Location = new Point(0, 0);
        this.textBox28.Text = string.Empty;
        this.textBox28.Size = new Size(260, 23);
        this.textBox28.Font = new Font("Segoe UI", 9F);
        this.textBox28.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox28.Name = "textBox28";
        this.textBox28.TabIndex = 1;

        this.tableLayoutPanel20.Controls.Add(this.label55);
        this.tableLayoutPanel20.Controls.Add(this.textBox31);
        this.tableLayoutPanel20.Location = new Point(0, 0);
        this.tableLayoutPanel20.AutoSize = true;
        this.tableLayoutPanel20.WrapContents = false;
        this.tableLayoutPanel20.Margin = new Padding(0);
        this.tableLayoutPanel20.Size = new Size(200, 100);
        this.tableLayoutPanel20.Name = "tableLayoutPanel20";
        this.tableLayoutPanel20.TabIndex = 21;

        this.label55.Location = new Point(0, 0);
        this.label55.Text = "Jeoloji mühendisi";
        this.label55.Size = new Size(170, 24);
        this.label55.Font = new Font("Segoe UI", 9F);
        this.label55.ForeColor = Color.FromArgb(32, 36, 42);
        this.label55.TextAlign = ContentAlignment.MiddleLeft;
        this.label55.Margin = new Padding(0, 4, 4, 0);
        this.label55.Name = "label55";
        this.label55.TabIndex = 0;

        this.textBox31.Location = new Point(0, 0);
        this.textBox31.Text = string.Empty;
        this.textBox31.Size = new Size(260, 23);
        this.textBox31.Font = new Font("Segoe UI", 9F);
        this.textBox31.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox31.Name = "textBox31";
        this.textBox31.TabIndex = 1;

        this.tableLayoutPanel21.Controls.Add(this.label56);
        this.tableLayoutPanel21.Controls.Add(this.textBox34);
        this.tableLayoutPanel21.Location = new Point(0, 0);
        this.tableLayoutPanel21.AutoSize = true;
        this.tableLayoutPanel21.WrapContents = false;
        this.tableLayoutPanel21.Margin = new Padding(0);
        this.tableLayoutPanel21.Size = new Size(200, 100);
        this.tableLayoutPanel21.Name = "tableLayoutPanel21";
        this.tableLayoutPanel21.TabIndex = 22;

        this.label56.Location = new Point(0, 0);
        this.label56.Text = "Jeofizik mühendisi";
        this.label56.Size = new Size(170, 24);
        this.label56.Font = new Font("Segoe UI", 9F);
        this.label56.ForeColor = Color.FromArgb(32, 36, 42);
        this.label56.TextAlign = ContentAlignment.MiddleLeft;
        this.label56.Margin = new Padding(0, 4, 4, 0);
        this.label56.Name = "label56";
        this.label56.TabIndex = 0;

        this.textBox34.Location = new Point(0, 0);
        this.textBox34.Text = string.Empty;
        this.textBox34.Size = new Size(260, 23);
        this.textBox34.Font = new Font("Segoe UI", 9F);
        this.textBox34.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox34.Name = "textBox34";
        this.textBox34.TabIndex = 1;

        this.tableLayoutPanel22.Controls.Add(this.label57);
        this.tableLayoutPanel22.Controls.Add(this.textBox36);
        this.tableLayoutPanel22.Location = new Point(0, 0);
        this.tableLayoutPanel22.AutoSize = true;
        this.tableLayoutPanel22.WrapContents = false;
        this.tableLayoutPanel22.Margin = new Padding(0);
        this.tableLayoutPanel22.Size = new Size(200, 100);
        this.tableLayoutPanel22.Name = "tableLayoutPanel22";
        this.tableLayoutPanel22.TabIndex = 23;

        this.label57.Location = new Point(0, 0);
        this.label57.Text = "Rapor tarihi";
        this.label57.Size = new Size(170, 24);
        this.label57.Font = new Font("Segoe UI", 9F);
        this.label57.ForeColor = Color.FromArgb(32, 36, 42);
        this.label57.TextAlign = ContentAlignment.MiddleLeft;
        this.label57.Margin = new Padding(0, 4, 4, 0);
        this.label57.Name = "label57";
        this.label57.TabIndex = 0;

        this.textBox36.Location = new Point(0, 0);
        this.textBox36.Text = string.Empty;
        this.textBox36.Size = new Size(140, 23);
        this.textBox36.Font = new Font("Segoe UI", 9F);
        this.textBox36.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox36.Name = "textBox36";
        this.textBox36.TabIndex = 1;

        this.tableLayoutPanel23.Controls.Add(this.label58);
        this.tableLayoutPanel23.Controls.Add(this.textBox13);
        this.tableLayoutPanel23.Location = new Point(0, 0);
        this.tableLayoutPanel23.AutoSize = true;
        this.tableLayoutPanel23.WrapContents = false;
        this.tableLayoutPanel23.Margin = new Padding(0);
        this.tableLayoutPanel23.Size = new Size(200, 100);
        this.tableLayoutPanel23.Name = "tableLayoutPanel23";
        this.tableLayoutPanel23.TabIndex = 24;

        this.label58.Location = new Point(0, 0);
        this.label58.Text = "Revizyon";
        this.label58.Size = new Size(170, 24);
        this.label58.Font = new Font("Segoe UI", 9F);
        this.label58.ForeColor = Color.FromArgb(32, 36, 42);
        this.label58.TextAlign = ContentAlignment.MiddleLeft;
        this.label58.Margin = new Padding(0, 4, 4, 0);
        this.label58.Name = "label58";
        this.label58.TabIndex = 0;

        this.textBox13.Location = new Point(0, 0);
        this.textBox13.Text = string.Empty;
        this.textBox13.Size = new Size(100, 23);
        this.textBox13.Font = new Font("Segoe UI", 9F);
        this.textBox13.TextChanged += new EventHandler(this.KenarDegisti);
        this.textBox13.Name = "textBox13";
        this.textBox13.TabIndex = 1;

        this.label61.Location = new Point(0, 0);
        this.label61.Text = "Görseller";
        this.label61.Font = new Font("Segoe UI", 10F);
        this.label61.ForeColor = Color.FromArgb(28, 86, 148);
        this.label61.AutoSize = true;
        this.label61.Margin = new Padding(0, 8, 0, 4);
        this.label61.Size = new Size(100, 23);
        this.label61.Name = "label61";
        this.label61.TabIndex = 25;

        this.flowLayoutPanel1.Controls.Add(this.btn_Görsel_Ekle);
        this.flowLayoutPanel1.Controls.Add(this.btn_Görsel_Sil);
        this.flowLayoutPanel1.Controls.Add(this.btn_Görsel_Düzenle);
        this.flowLayoutPanel1.Location = new Point(0, 0);
        this.flowLayoutPanel1.FlowDirection = FlowDirection.LeftToRight;
        this.flowLayoutPanel1.AutoSize = true;
        this.flowLayoutPanel1.Size = new Size(540, 100);
        this.flowLayoutPanel1.Name = "flowLayoutPanel1";
        this.flowLayoutPanel1.TabIndex = 26;

        this.btn_Görsel_Ekle.Location = new Point(0, 0);
        this.btn_Görsel_Ekle.Text = "Görsel ekle";
        this.btn_Görsel_Ekle.Size = new Size(150, 28);
        this.btn_Görsel_Ekle.FlatStyle = FlatStyle.Flat;
        this.btn_Görsel_Ekle.BackColor = Color.White;
        this.btn_Görsel_Ekle.ForeColor = Color.FromArgb(32, 36, 42);
        this.btn_Görsel_Ekle.Font = new Font("Segoe UI", 9F);
        this.btn_Görsel_Ekle.Margin = new Padding(0, 2, 0, 2);
        this.btn_Görsel_Ekle.UseVisualStyleBackColor = false;
        this.btn_Görsel_Ekle.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        this.btn_Görsel_Ekle.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        this.btn_Görsel_Ekle.Click += new EventHandler(this.btn_Görsel_Ekle_Click);
        this.btn_Görsel_Ekle.Name = "btn_Görsel_Ekle";
        this.btn_Görsel_Ekle.TabIndex = 0;

        this.btn_Görsel_Sil.Location = new Point(0, 0);
        this.btn_Görsel_Sil.Text = "Seçiliyi listeden çıkar";
        this.btn_Görsel_Sil.Size = new Size(130, 28);
        this.btn_Görsel_Sil.FlatStyle = FlatStyle.Flat;
        this.btn_Görsel_Sil.BackColor = Color.White;
        this.btn_Görsel_Sil.ForeColor = Color.FromArgb(32, 36, 42);
        this.btn_Görsel_Sil.Font = new Font("Segoe UI", 9F);
        this.btn_Görsel_Sil.Margin = new Padding(0, 2, 0, 2);
        this.btn_Görsel_Sil.UseVisualStyleBackColor = false;
        this.btn_Görsel_Sil.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        this.btn_Görsel_Sil.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        this.btn_Görsel_Sil.Click += new EventHandler(this.btn_Görsel_Sil_Click);
        this.btn_Görsel_Sil.Name = "btn_Görsel_Sil";
        this.btn_Görsel_Sil.TabIndex = 1;

        this.btn_Görsel_Düzenle.Location = new Point(0, 0);
        this.btn_Görsel_Düzenle.Text = "Açıklamayı düzenle";
        this.btn_Görsel_Düzenle.Size = new Size(140, 28);
        this.btn_Görsel_Düzenle.FlatStyle = FlatStyle.Flat;
        this.btn_Görsel_Düzenle.BackColor = Color.White;
        this.btn_Görsel_Düzenle.ForeColor = Color.FromArgb(32, 36, 42);
        this.btn_Görsel_Düzenle.Font = new Font("Segoe UI", 9F);
        this.btn_Görsel_Düzenle.Margin = new Padding(0, 2, 0, 2);
        this.btn_Görsel_Düzenle.UseVisualStyleBackColor = false;
        this.btn_Görsel_Düzenle.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        this.btn_Görsel_Düzenle.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        this.btn_Görsel_Düzenle.Click += new EventHandler(this.btn_Görsel_Düzenle_Click);
        this.btn_Görsel_Düzenle.Name = "btn_Görsel_Düzenle";
        this.btn_Görsel_Düzenle.TabIndex = 2;

        this.lb_Gorseller.Location = new Point(0, 0);
        this.lb_Gorseller.Size = new Size(520, 110);
        this.lb_Gorseller.Font = new Font("Segoe UI", 8.5F);
        this.lb_Gorseller.Name = "lb_Gorseller";
        this.lb_Gorseller.TabIndex = 27;

        this.label1.Location = new Point(0, 0);
        this.label1.AutoSize = false;
        this.label1.Size = new Size(520, 34);
        this.label1.Font = new Font("Segoe UI", 8.5F);
        this.label1.TextAlign = ContentAlignment.MiddleLeft;
        this.label1.Name = "label1";
        this.label1.TabIndex = 28;

        this.lb_Görsel_Rapor.Location = new Point(0, 0);
        this.lb_Görsel_Rapor.Dock = DockStyle.Bottom;
        this.lb_Görsel_Rapor.Size = new Size(820, 54);
        this.lb_Görsel_Rapor.ForeColor = Color.FromArgb(196, 76, 20);
        this.lb_Görsel_Rapor.Font = new Font("Segoe UI", 8.5F);
        this.lb_Görsel_Rapor.TextAlign = ContentAlignment.MiddleLeft;
        this.lb_Görsel_Rapor.Padding = new Padding(10, 0, 10, 0);
        this.lb_Görsel_Rapor.Name = "lb_Görsel_Rapor";
        this.lb_Görsel_Rapor.TabIndex = 1;

        this.tableLayoutPanel26.Controls.Add(this.btn_Tamam);
        this.tableLayoutPanel26.Controls.Add(this.btn_Iptal);
        this.tableLayoutPanel26.Location = new Point(0, 0);
        this.tableLayoutPanel26.Dock = DockStyle.Bottom;
        this.tableLayoutPanel26.Size = new Size(820, 44);
        this.tableLayoutPanel26.FlowDirection = FlowDirection.RightToLeft;
        this.tableLayoutPanel26.BackColor = Color.FromArgb(247, 248, 250);
        this.tableLayoutPanel26.Padding = new Padding(10, 6, 10, 6);
        this.tableLayoutPanel26.Name = "tableLayoutPanel26";
        this.tableLayoutPanel26.TabIndex = 2;

        this.btn_Tamam.Location = new Point(0, 0);
        this.btn_Tamam.Text = "Tamam";
        this.btn_Tamam.Size = new Size(180, 28);
        this.btn_Tamam.FlatStyle = FlatStyle.Flat;
        this.btn_Tamam.BackColor = Color.FromArgb(28, 86, 148);
        this.btn_Tamam.ForeColor = Color.White;
        this.btn_Tamam.Font = new Font("Segoe UI", 9F);
        this.btn_Tamam.Margin = new Padding(0, 2, 0, 2);
        this.btn_Tamam.UseVisualStyleBackColor = false;
        this.btn_Tamam.FlatAppearance.BorderColor = Color.FromArgb(28, 86, 148);
        this.btn_Tamam.FlatAppearance.MouseOverBackColor = Color.FromArgb(38, 106, 176);
        this.btn_Tamam.Click += new EventHandler(this.btn_Tamam_Click);
        this.btn_Tamam.Name = "btn_Tamam";
        this.btn_Tamam.TabIndex = 0;

        this.btn_Iptal.Location = new Point(0, 0);
        this.btn_Iptal.Text = "Vazgeç";
        this.btn_Iptal.Size = new Size(120, 28);
        this.btn_Iptal.FlatStyle = FlatStyle.Flat;
        this.btn_Iptal.BackColor = Color.White;
        this.btn_Iptal.ForeColor = Color.FromArgb(32, 36, 42);
        this.btn_Iptal.Font = new Font("Segoe UI", 9F);
        this.btn_Iptal.Margin = new Padding(0, 2, 0, 2);
        this.btn_Iptal.UseVisualStyleBackColor = false;
        this.btn_Iptal.FlatAppearance.BorderColor = Color.FromArgb(214, 218, 224);
        this.btn_Iptal.FlatAppearance.MouseOverBackColor = Color.FromArgb(226, 236, 246);
        this.btn_Iptal.Click += new EventHandler(this.btn_Iptal_Click);
        this.btn_Iptal.Name = "btn_Iptal";
        this.btn_Iptal.TabIndex = 1;

        this.label62.Location = new Point(0, 0);
        this.label62.Dock = DockStyle.Top;
        this.label62.Size = new Size(820, 62);
        this.label62.BackColor = Color.FromArgb(226, 236, 246);
        this.label62.ForeColor = Color.FromArgb(28, 86, 148);
        this.label62.Font = new Font("Segoe UI", 9F);
        this.label62.TextAlign = ContentAlignment.MiddleLeft;
        this.label62.Padding = new Padding(10, 4, 10, 4);
        this.label62.Text = "Rapor kimliğinde eksik alan varsa defter fişi üretilmez. Firma, müellif, önlisans ve adres bilgileri otomatik uydurulmaz.";
        this.label62.Name = "label62";
        this.label62.TabIndex = 3;

        this.ClientSize = new Size(820, 620);
        this.Text = "Rapor kimliği";
        this.StartPosition = FormStartPosition.CenterParent;
        this.BackColor = Color.FromArgb(247, 248, 250);
        this.MinimizeBox = false;
        this.MaximizeBox = false;
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.AcceptButton = this.btn_Tamam;
        this.CancelButton = this.btn_Iptal;
        this.Controls.Add(this.tableLayoutPanel1);
        this.Controls.Add(this.lb_Görsel_Rapor);
        this.Controls.Add(this.tableLayoutPanel26);
        this.Controls.Add(this.label62);
        this.Name = "RaporKimlikPenceresi";

        this.tableLayoutPanel2.ResumeLayout(false);
        this.tableLayoutPanel2.PerformLayout();
        this.tableLayoutPanel3.ResumeLayout(false);
        this.tableLayoutPanel3.PerformLayout();
        this.tableLayoutPanel4.ResumeLayout(false);
        this.tableLayoutPanel4.PerformLayout();
        this.tableLayoutPanel5.ResumeLayout(false);
        this.tableLayoutPanel5.PerformLayout();
        this.tableLayoutPanel6.ResumeLayout(false);
        this.tableLayoutPanel6.PerformLayout();
        this.tableLayoutPanel7.ResumeLayout(false);
        this.tableLayoutPanel7.PerformLayout();
        this.tableLayoutPanel8.ResumeLayout(false);
        this.tableLayoutPanel8.PerformLayout();
        this.tableLayoutPanel9.ResumeLayout(false);
        this.tableLayoutPanel9.PerformLayout();
        this.tableLayoutPanel10.ResumeLayout(false);
        this.tableLayoutPanel10.PerformLayout();
        this.tableLayoutPanel11.ResumeLayout(false);
        this.tableLayoutPanel11.PerformLayout();
        this.tableLayoutPanel12.ResumeLayout(false);
        this.tableLayoutPanel12.PerformLayout();
        this.tableLayoutPanel13.ResumeLayout(false);
        this.tableLayoutPanel13.PerformLayout();
        this.tableLayoutPanel14.ResumeLayout(false);
        this.tableLayoutPanel14.PerformLayout();
        this.tableLayoutPanel15.ResumeLayout(false);
        this.tableLayoutPanel15.PerformLayout();
        this.tableLayoutPanel16.ResumeLayout(false);
        this.tableLayoutPanel16.PerformLayout();
        this.tableLayoutPanel17.ResumeLayout(false);
        this.tableLayoutPanel17.PerformLayout();
        this.tableLayoutPanel18.ResumeLayout(false);
        this.tableLayoutPanel18.PerformLayout();
        this.tableLayoutPanel19.ResumeLayout(false);
        this.tableLayoutPanel19.PerformLayout();
        this.tableLayoutPanel20.ResumeLayout(false);
        this.tableLayoutPanel20.PerformLayout();
        this.tableLayoutPanel21.ResumeLayout(false);
        this.tableLayoutPanel21.PerformLayout();
        this.tableLayoutPanel22.ResumeLayout(false);
        this.tableLayoutPanel22.PerformLayout();
        this.tableLayoutPanel23.ResumeLayout(false);
        this.tableLayoutPanel23.PerformLayout();
        this.flowLayoutPanel1.ResumeLayout(false);
        this.flowLayoutPanel1.PerformLayout();
        this.tableLayoutPanel1.ResumeLayout(false);
        this.tableLayoutPanel1.PerformLayout();
        this.tableLayoutPanel26.ResumeLayout(false);
        this.tableLayoutPanel26.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
