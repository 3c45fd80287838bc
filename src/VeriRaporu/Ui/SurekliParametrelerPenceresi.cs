/*
 * Edits one SurekliParametreler record in a modal WinForms dialog. The constructor keeps the given
 * record in Sonuc, and Load copies it into the text boxes through Doldur. The project button
 * refills the boxes from the current project and selected borehole without saving anything. The OK
 * and apply buttons both go through Kaydet, which builds a new record with TopluAl, saves it and
 * closes with OK. If saving throws, Kaydet shows the error and leaves the dialog open. After
 * closing, the caller reads Sonuc, and reads ProjeyeUygulaIstendi to see whether the apply button
 * started the save.
 */
using Dialogs;
using QuadeLin.Ortak;
using Localization;
using VeriRaporu.Model;

namespace VeriRaporu.Ui;

/// <summary>
/// Bir sondaj için sabit proje bilgisini düzenleyen pencere: firma, mühendisler, laboratuvar,
/// sondör ve makine bilgileri ile SPT parametreleri. Değerler projeden alınabilir, kaydedilir
/// ve istenirse projeye uygulanır.
/// </summary>
public sealed class SurekliParametrelerPenceresi : Form
{
    /// <summary>
    /// Read only by the project button, which takes the project and its selected borehole from it.
    /// </summary>
    private readonly ProjeDurumu _durum;

    private readonly Label lblBaslik = new();
    private readonly Panel pnlIcerik = new();

    private readonly GroupBox grpFirma = new();
    private readonly Label lblYukleniciFirma = new();
    private readonly TextBox txtYukleniciFirma = new();
    private readonly Label lblIsveren = new();
    private readonly TextBox txtIsveren = new();
    private readonly Label lblIl = new();
    private readonly TextBox txtIl = new();
    private readonly Label lblIlce = new();
    private readonly TextBox txtIlce = new();
    private readonly Label lblJeolojiMuhendisi = new();
    private readonly TextBox txtJeolojiMuhendisi = new();
    private readonly Label lblJeolojiOdaSicil = new();
    private readonly TextBox txtJeolojiOdaSicil = new();
    private readonly Label lblJeofizikMuhendisi = new();
    private readonly TextBox txtJeofizikMuhendisi = new();
    private readonly Label lblJeofizikOdaSicil = new();
    private readonly TextBox txtJeofizikOdaSicil = new();
    private readonly Label lblInsaatMuhendisi = new();
    private readonly TextBox txtInsaatMuhendisi = new();
    private readonly Label lblInsaatOdaSicil = new();
    private readonly TextBox txtInsaatOdaSicil = new();
    private readonly Label lblGeoteknikMuhendisi = new();
    private readonly TextBox txtGeoteknikMuhendisi = new();
    private readonly Label lblKontrolMuhendisi = new();
    private readonly TextBox txtKontrolMuhendisi = new();
    private readonly Label lblLaboratuvar = new();
    private readonly TextBox txtLaboratuvar = new();
    private readonly Label lblLaboratuvarIzinBelgeNo = new();
    private readonly TextBox txtLaboratuvarIzinBelgeNo = new();

    private readonly GroupBox grpSondaj = new();
    private readonly Label lblSondor = new();
    private readonly TextBox txtSondor = new();
    private readonly Label lblSondorBelgeNo = new();
    private readonly TextBox txtSondorBelgeNo = new();
    private readonly Label lblSorumluJeolojiMuhendisi = new();
    private readonly TextBox txtSorumluJeolojiMuhendisi = new();
    private readonly Label lblMakineTipi = new();
    private readonly TextBox txtMakineTipi = new();
    private readonly Label lblYontem = new();
    private readonly TextBox txtYontem = new();
    private readonly Label lblUygulamaSekli = new();
    private readonly TextBox txtUygulamaSekli = new();
    private readonly Label lblDelgiCapiMm = new();
    private readonly TextBox txtDelgiCapiMm = new();
    private readonly Label lblKarotCapi = new();
    private readonly TextBox txtKarotCapi = new();
    private readonly Label lblSptSahmerdanTipi = new();
    private readonly TextBox txtSptSahmerdanTipi = new();
    private readonly Label lblMuhafazaBorusuM = new();
    private readonly TextBox txtMuhafazaBorusuM = new();

    private readonly GroupBox grpSpt = new();
    private readonly Label lblSptStandardi = new();
    private readonly TextBox txtSptStandardi = new();
    private readonly Label lblSptKuyuCapiMm = new();
    private readonly TextBox txtSptKuyuCapiMm = new();
    private readonly Label lblSptEnerjiOrani = new();
    private readonly TextBox txtSptEnerjiOrani = new();
    private readonly Label lblSptNumuneAlici = new();
    private readonly TextBox txtSptNumuneAlici = new();
    private readonly Label lblSptKilif = new();
    private readonly TextBox txtSptKilif = new();
    private readonly Label lblSablonAdi = new();
    private readonly TextBox txtSablonAdi = new();
    private readonly Label lblLogOlcegiMmPerM = new();
    private readonly TextBox txtLogOlcegiMmPerM = new();

    private readonly Panel pnlAlt = new();
    private readonly Button btnTamam = new();
    private readonly Button btnIptal = new();
    private readonly Button btnProjedenAl = new();
    private readonly Button btnProjeyeUygula = new();

    /// <summary>
    /// Holds the record passed to the constructor until a save attempt replaces it with the values
    /// built from the boxes.
    /// </summary>
    public SurekliParametreler Sonuc { get; private set; }

    /// <summary>Kullanıcı "projeye uygula" düğmesiyle onaylayıp kaydederek kapattıysa true.</summary>
    public bool ProjeyeUygulaIstendi { get; private set; }

    /// <summary>
    /// Only stores the inputs. The boxes are filled later in Load, so the values are not
    /// overwritten by control setup done before the form is shown.
    /// </summary>
    public SurekliParametrelerPenceresi(ProjeDurumu durum, SurekliParametreler mevcut)
    {
        InitializeComponent();
        TopMostHelper.InstallTopMostMenu(this);
        _durum = durum;
        Sonuc = mevcut;
    }

    /// <summary>
    /// Fills the boxes before FormDecorator runs, so the decorator sees the form with its values
    /// already in place.
    /// </summary>
    private void Pencere_Load(object? sender, EventArgs e)
    {
        Doldur(Sonuc);
        FormDecorator.Uygula(this);
    }

    /// <summary>
    /// Copies every field into its box. Text fields are copied as they are, while the two numeric
    /// fields are formatted and left empty when they are not positive.
    /// </summary>
    private void Doldur(SurekliParametreler p)
    {
        txtYukleniciFirma.Text = p.YukleniciFirma;
        txtIsveren.Text = p.Isveren;
        txtIl.Text = p.Il;
        txtIlce.Text = p.Ilce;

        txtJeolojiMuhendisi.Text = p.JeolojiMuhendisi;
        txtJeolojiOdaSicil.Text = p.JeolojiOdaSicil;
        txtJeofizikMuhendisi.Text = p.JeofizikMuhendisi;
        txtJeofizikOdaSicil.Text = p.JeofizikOdaSicil;
        txtInsaatMuhendisi.Text = p.InsaatMuhendisi;
        txtInsaatOdaSicil.Text = p.InsaatOdaSicil;
        txtGeoteknikMuhendisi.Text = p.GeoteknikMuhendisi;
        txtKontrolMuhendisi.Text = p.KontrolMuhendisi;
        txtLaboratuvar.Text = p.Laboratuvar;
        txtLaboratuvarIzinBelgeNo.Text = p.LaboratuvarIzinBelgeNo;

        txtSondor.Text = p.Sondor;
        txtSondorBelgeNo.Text = p.SondorBelgeNo;
        txtSorumluJeolojiMuhendisi.Text = p.SorumluJeolojiMuhendisi;

        txtMakineTipi.Text = p.MakineTipi;
        txtYontem.Text = p.Yontem;
        txtUygulamaSekli.Text = p.UygulamaSekli;
        txtDelgiCapiMm.Text = p.DelgiCapiMm;
        txtKarotCapi.Text = p.KarotCapi;

        txtSptSahmerdanTipi.Text = p.SptSahmerdanTipi;
        // For example, MuhafazaBorusuM 0 shows an empty box. TopluAl then turns an unparsable or
        // empty entry back into 0 through "?? 0", so the value survives a round trip.
        txtMuhafazaBorusuM.Text = p.MuhafazaBorusuM > 0 ? GridYardim.FormatNumber(p.MuhafazaBorusuM, UiText.UzunlukBicimi()) : string.Empty;
        txtSptStandardi.Text = p.SptStandardi;
        txtSptKuyuCapiMm.Text = p.SptKuyuCapiMm;
        txtSptEnerjiOrani.Text = p.SptEnerjiOrani;
        txtSptNumuneAlici.Text = p.SptNumuneAlici;
        txtSptKilif.Text = p.SptKilif;
        txtSablonAdi.Text = p.SablonAdi;
        txtLogOlcegiMmPerM.Text = p.LogOlcegiMmPerM > 0 ? GridYardim.FormatNumber(p.LogOlcegiMmPerM, UiText.OlcekBicimi()) : string.Empty;
    }

    /// <summary>
    /// Builds a new record rather than changing Sonuc in place. Every text field is trimmed. Each
    /// of the two numeric fields becomes 0 when ParseNumber returns null.
    /// </summary>
    private SurekliParametreler TopluAl() => new()
    {
        YukleniciFirma = txtYukleniciFirma.Text.Trim(),
        Isveren = txtIsveren.Text.Trim(),
        Il = txtIl.Text.Trim(),
        Ilce = txtIlce.Text.Trim(),

        JeolojiMuhendisi = txtJeolojiMuhendisi.Text.Trim(),
        JeolojiOdaSicil = txtJeolojiOdaSicil.Text.Trim(),
        JeofizikMuhendisi = txtJeofizikMuhendisi.Text.Trim(),
        JeofizikOdaSicil = txtJeofizikOdaSicil.Text.Trim(),
        InsaatMuhendisi = txtInsaatMuhendisi.Text.Trim(),
        InsaatOdaSicil = txtInsaatOdaSicil.Text.Trim(),
        GeoteknikMuhendisi = txtGeoteknikMuhendisi.Text.Trim(),
        KontrolMuhendisi = txtKontrolMuhendisi.Text.Trim(),
        Laboratuvar = txtLaboratuvar.Text.Trim(),
        LaboratuvarIzinBelgeNo = txtLaboratuvarIzinBelgeNo.Text.Trim(),

        Sondor = txtSondor.Text.Trim(),
        SondorBelgeNo = txtSondorBelgeNo.Text.Trim(),
        SorumluJeolojiMuhendisi = txtSorumluJeolojiMuhendisi.Text.Trim(),

        MakineTipi = txtMakineTipi.Text.Trim(),
        Yontem = txtYontem.Text.Trim(),
        UygulamaSekli = txtUygulamaSekli.Text.Trim(),
        DelgiCapiMm = txtDelgiCapiMm.Text.Trim(),
        KarotCapi = txtKarotCapi.Text.Trim(),

        SptSahmerdanTipi = txtSptSahmerdanTipi.Text.Trim(),
        MuhafazaBorusuM = GridYardim.ParseNumber(txtMuhafazaBorusuM.Text) ?? 0,
        SptStandardi = txtSptStandardi.Text.Trim(),
        SptKuyuCapiMm = txtSptKuyuCapiMm.Text.Trim(),
        SptEnerjiOrani = txtSptEnerjiOrani.Text.Trim(),
        SptNumuneAlici = txtSptNumuneAlici.Text.Trim(),
        SptKilif = txtSptKilif.Text.Trim(),
        SablonAdi = txtSablonAdi.Text.Trim(),
        LogOlcegiMmPerM = GridYardim.ParseNumber(txtLogOlcegiMmPerM.Text) ?? 0
    };

    /// <summary>
    /// Replaces only what the boxes show. Sonuc and the saved data stay unchanged until OK or apply
    /// is pressed.
    /// </summary>
    private void BtnProjedenAl_Click(object? sender, EventArgs e)
        => Doldur(SurekliParametreler.ProjedenAl(_durum.Proje, _durum.SeciliSondaj));

    /// <summary>
    /// Sonuc is replaced before the save attempt, so after a failed save it already holds the
    /// edited values. It returns false on failure and true after the form has closed.
    /// </summary>
    private bool Kaydet()
    {
        Sonuc = TopluAl();
        try
        {
            Sonuc.Kaydet(null);
        }
        catch (Exception ex)
        {
            // The error is shown over this form and the method returns early, so the dialog stays
            // open with the user's input intact.
            MessageHelper.ShowMessage(this, OrtakDil.Metin(UiText.Kaydedilemedi()) + ": " + ex.Message, UiText.VeriRaporu(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        // DialogResult is set before Close so that the caller's ShowDialog returns OK. The Cancel
        // button instead closes with Cancel and never reaches this point.
        DialogResult = DialogResult.OK;
        Close();
        return true;
    }

    private void BtnTamam_Click(object? sender, EventArgs e) => Kaydet();

    /// <summary>
    /// Answering No changes nothing. Answering Yes sets the flag first and then runs the same save
    /// path as OK.
    /// </summary>
    private void BtnProjeyeUygula_Click(object? sender, EventArgs e)
    {
        var cevap = MessageHelper.ShowMessage(this, UiText.SurekliProjeyeUygulaSor(),
            UiText.VeriRaporu(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (cevap != DialogResult.Yes) return;

        ProjeyeUygulaIstendi = true;
        Kaydet();
    }

    /// <summary>
    /// The three groups start at y 52, 490 and 816, with heights 428, 316 and 232, so each gap is
    /// 10 px and the content ends at 1048. That is taller than the 760 px client area, which is why
    /// pnlIcerik scrolls. Rows sit 28 px apart from y 26. WinForms docks controls from the highest
    /// index down, so the Fill panel is added first and takes the space left between the title and
    /// the bottom bar. For the same reason OK sits rightmost, and the project button sits leftmost.
    /// Esc triggers Cancel through CancelButton.
    /// </summary>
    private void InitializeComponent()
    {
        SuspendLayout();

        lblBaslik.Dock = DockStyle.Top;
        lblBaslik.Height = 44;
        lblBaslik.Padding = new Padding(16, 6, 16, 0);
        lblBaslik.Name = UiText.LblBaslikAdi();
        lblBaslik.Font = new Font(UiText.YaziTipi(), 9f);
        lblBaslik.ForeColor = Color.FromArgb(44, 62, 80);
        lblBaslik.Text = UiText.BaslikMetni();

        pnlIcerik.Dock = DockStyle.Fill;
        pnlIcerik.AutoScroll = true;
        pnlIcerik.Name = UiText.PnlIcerikAdi();

        GrupHazirla(grpFirma, 52, 428, UiText.GrpFirmaAdi(), UiText.FirmaGrubuMetni());
        SatirEkle(grpFirma, lblYukleniciFirma, txtYukleniciFirma, 26, UiText.YukleniciFirmaMetni(), UiText.LblYukleniciFirmaAdi(), UiText.TxtYukleniciFirmaAdi());
        SatirEkle(grpFirma, lblIsveren, txtIsveren, 54, UiText.IsverenMetni(), UiText.LblIsverenAdi(), UiText.TxtIsverenAdi());
        SatirEkle(grpFirma, lblIl, txtIl, 82, UiText.IlMetni(), UiText.LblIlAdi(), UiText.TxtIlAdi());
        SatirEkle(grpFirma, lblIlce, txtIlce, 110, UiText.IlceMetni(), UiText.LblIlceAdi(), UiText.TxtIlceAdi());
        SatirEkle(grpFirma, lblJeolojiMuhendisi, txtJeolojiMuhendisi, 138, UiText.JeolojiMuhendisiMetni(), UiText.LblJeolojiMuhendisiAdi(), UiText.TxtJeolojiMuhendisiAdi());
        SatirEkle(grpFirma, lblJeolojiOdaSicil, txtJeolojiOdaSicil, 166, UiText.OdaSicilMetni(), UiText.LblJeolojiOdaSicilAdi(), UiText.TxtJeolojiOdaSicilAdi());
        SatirEkle(grpFirma, lblJeofizikMuhendisi, txtJeofizikMuhendisi, 194, UiText.JeofizikMuhendisiMetni(), UiText.LblJeofizikMuhendisiAdi(), UiText.TxtJeofizikMuhendisiAdi());
        SatirEkle(grpFirma, lblJeofizikOdaSicil, txtJeofizikOdaSicil, 222, UiText.OdaSicilMetni(), UiText.LblJeofizikOdaSicilAdi(), UiText.TxtJeofizikOdaSicilAdi());
        SatirEkle(grpFirma, lblInsaatMuhendisi, txtInsaatMuhendisi, 250, UiText.InsaatMuhendisiMetni(), UiText.LblInsaatMuhendisiAdi(), UiText.TxtInsaatMuhendisiAdi());
        SatirEkle(grpFirma, lblInsaatOdaSicil, txtInsaatOdaSicil, 278, UiText.OdaSicilMetni(), UiText.LblInsaatOdaSicilAdi(), UiText.TxtInsaatOdaSicilAdi());
        SatirEkle(grpFirma, lblGeoteknikMuhendisi, txtGeoteknikMuhendisi, 306, UiText.GeoteknikMuhendisiMetni(), UiText.LblGeoteknikMuhendisiAdi(), UiText.TxtGeoteknikMuhendisiAdi());
        SatirEkle(grpFirma, lblKontrolMuhendisi, txtKontrolMuhendisi, 334, UiText.KontrolMuhendisiMetni(), UiText.LblKontrolMuhendisiAdi(), UiText.TxtKontrolMuhendisiAdi());
        SatirEkle(grpFirma, lblLaboratuvar, txtLaboratuvar, 362, UiText.LaboratuvarMetni(), UiText.LblLaboratuvarAdi(), UiText.TxtLaboratuvarAdi());
        SatirEkle(grpFirma, lblLaboratuvarIzinBelgeNo, txtLaboratuvarIzinBelgeNo, 390, UiText.LaboratuvarIzinBelgeNoMetni(), UiText.LblLaboratuvarIzinBelgeNoAdi(), UiText.TxtLaboratuvarIzinBelgeNoAdi());

        GrupHazirla(grpSondaj, 490, 316, UiText.GrpSondajAdi(), UiText.SondajGrubuMetni());
        SatirEkle(grpSondaj, lblSondor, txtSondor, 26, UiText.SondorMetni(), UiText.LblSondorAdi(), UiText.TxtSondorAdi());
        SatirEkle(grpSondaj, lblSondorBelgeNo, txtSondorBelgeNo, 54, UiText.SondorBelgeNoMetni(), UiText.LblSondorBelgeNoAdi(), UiText.TxtSondorBelgeNoAdi());
        SatirEkle(grpSondaj, lblSorumluJeolojiMuhendisi, txtSorumluJeolojiMuhendisi, 82, UiText.SorumluJeolojiMuhendisiMetni(), UiText.LblSorumluJeolojiMuhendisiAdi(), UiText.TxtSorumluJeolojiMuhendisiAdi());
        SatirEkle(grpSondaj, lblMakineTipi, txtMakineTipi, 110, UiText.MakineTipiMetni(), UiText.LblMakineTipiAdi(), UiText.TxtMakineTipiAdi());
        SatirEkle(grpSondaj, lblYontem, txtYontem, 138, UiText.YontemMetni(), UiText.LblYontemAdi(), UiText.TxtYontemAdi());
        SatirEkle(grpSondaj, lblUygulamaSekli, txtUygulamaSekli, 166, UiText.UygulamaSekliMetni(), UiText.LblUygulamaSekliAdi(), UiText.TxtUygulamaSekliAdi());
        SatirEkle(grpSondaj, lblDelgiCapiMm, txtDelgiCapiMm, 194, UiText.DelgiCapiMetni(), UiText.LblDelgiCapiMmAdi(), UiText.TxtDelgiCapiMmAdi());
        SatirEkle(grpSondaj, lblKarotCapi, txtKarotCapi, 222, UiText.KarotCapiMetni(), UiText.LblKarotCapiAdi(), UiText.TxtKarotCapiAdi());
        SatirEkle(grpSondaj, lblSptSahmerdanTipi, txtSptSahmerdanTipi, 250, UiText.SptSahmerdanTipiMetni(), UiText.LblSptSahmerdanTipiAdi(), UiText.TxtSptSahmerdanTipiAdi());
        SatirEkle(grpSondaj, lblMuhafazaBorusuM, txtMuhafazaBorusuM, 278, UiText.MuhafazaBorusuMetni(), UiText.LblMuhafazaBorusuMAdi(), UiText.TxtMuhafazaBorusuMAdi());

        GrupHazirla(grpSpt, 816, 232, UiText.GrpSptAdi(), UiText.SptGrubuMetni());
        SatirEkle(grpSpt, lblSptStandardi, txtSptStandardi, 26, UiText.SptStandardiMetni(), UiText.LblSptStandardiAdi(), UiText.TxtSptStandardiAdi());
        SatirEkle(grpSpt, lblSptKuyuCapiMm, txtSptKuyuCapiMm, 54, UiText.SptKuyuCapiMetni(), UiText.LblSptKuyuCapiMmAdi(), UiText.TxtSptKuyuCapiMmAdi());
        SatirEkle(grpSpt, lblSptEnerjiOrani, txtSptEnerjiOrani, 82, UiText.SptEnerjiOraniMetni(), UiText.LblSptEnerjiOraniAdi(), UiText.TxtSptEnerjiOraniAdi());
        SatirEkle(grpSpt, lblSptNumuneAlici, txtSptNumuneAlici, 110, UiText.SptNumuneAliciMetni(), UiText.LblSptNumuneAliciAdi(), UiText.TxtSptNumuneAliciAdi());
        SatirEkle(grpSpt, lblSptKilif, txtSptKilif, 138, UiText.SptKilifMetni(), UiText.LblSptKilifAdi(), UiText.TxtSptKilifAdi());
        SatirEkle(grpSpt, lblSablonAdi, txtSablonAdi, 166, UiText.SablonAdiMetni(), UiText.LblSablonAdiAdi(), UiText.TxtSablonAdiAdi());
        SatirEkle(grpSpt, lblLogOlcegiMmPerM, txtLogOlcegiMmPerM, 194, UiText.LogOlcegiMetni(), UiText.LblLogOlcegiMmPerMAdi(), UiText.TxtLogOlcegiMmPerMAdi());

        pnlIcerik.Controls.Add(grpFirma);
        pnlIcerik.Controls.Add(grpSondaj);
        pnlIcerik.Controls.Add(grpSpt);

        pnlAlt.Dock = DockStyle.Bottom;
        pnlAlt.Height = 52;
        pnlAlt.Name = UiText.PnlAltAdi();
        pnlAlt.Padding = new Padding(16, 10, 16, 10);
        pnlAlt.Controls.Add(btnProjeyeUygula);
        pnlAlt.Controls.Add(btnProjedenAl);
        pnlAlt.Controls.Add(btnIptal);
        pnlAlt.Controls.Add(btnTamam);

        DugmeHazirla(btnTamam, DockStyle.Right, 120, UiText.TamamMetni(), UiText.BtnTamamAdi(), Color.FromArgb(39, 120, 181));
        btnTamam.Click += BtnTamam_Click;

        DugmeHazirla(btnIptal, DockStyle.Right, 100, UiText.IptalMetni(), UiText.BtnIptalAdi(), Color.FromArgb(31, 55, 79));
        btnIptal.DialogResult = DialogResult.Cancel;

        DugmeHazirla(btnProjedenAl, DockStyle.Left, 170, UiText.ProjedenAlMetni(), UiText.BtnProjedenAlAdi(), Color.FromArgb(31, 55, 79));
        btnProjedenAl.Click += BtnProjedenAl_Click;

        DugmeHazirla(btnProjeyeUygula, DockStyle.Left, 230, UiText.ProjeyeUygulaMetni(), UiText.BtnProjeyeUygulaAdi(), Color.FromArgb(192, 57, 43));
        btnProjeyeUygula.Click += BtnProjeyeUygula_Click;

        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(612, 760);
        Controls.Add(pnlIcerik);
        Controls.Add(lblBaslik);
        Controls.Add(pnlAlt);
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Font = new Font(UiText.YaziTipi(), 9f);
        Name = UiText.PencereAdi();
        Text = UiText.PencereBasligi();
        CancelButton = btnIptal;
        Load += Pencere_Load;
        ResumeLayout(false);
    }

    /// <summary>
    /// Every group gets x 16 and width 560 inside the 612 px client width. Only the vertical
    /// position and height come from the caller.
    /// </summary>
    private static void GrupHazirla(GroupBox grup, int y, int yukseklik, string ad, string metin)
    {
        grup.Location = new Point(16, y);
        grup.Size = new Size(560, yukseklik);
        grup.Name = ad;
        grup.Text = metin;
        grup.Font = new Font(UiText.BaslikYaziTipi(), 9f, FontStyle.Bold);
        grup.ForeColor = Color.FromArgb(31, 55, 79);
    }

    /// <summary>
    /// Places one label and text box pair at the row's y. The label spans 12 to 212 and the box
    /// spans 220 to 540, which stays inside the 560 px group. The caller is responsible for keeping
    /// rows at least 23 px apart.
    /// </summary>
    private static void SatirEkle(GroupBox grup, Label etiket, TextBox kutu, int y, string metin, string etiketAdi, string kutuAdi)
    {
        etiket.Location = new Point(12, y);
        etiket.Size = new Size(200, 22);
        etiket.Text = metin;
        etiket.Name = etiketAdi;
        etiket.Font = new Font(UiText.YaziTipi(), 9f);
        etiket.ForeColor = Color.FromArgb(44, 62, 80);
        etiket.TextAlign = ContentAlignment.MiddleLeft;

        kutu.Location = new Point(220, y);
        kutu.Size = new Size(320, 23);
        kutu.Name = kutuAdi;
        kutu.Font = new Font(UiText.YaziTipi(), 9f);

        grup.Controls.Add(etiket);
        grup.Controls.Add(kutu);
    }

    /// <summary>
    /// The button's height is not set here. Because of docking, it takes the bottom panel's 52 px
    /// minus 10 + 10 padding, giving 32 px, and only the width is applied.
    /// </summary>
    private static void DugmeHazirla(Button dugme, DockStyle yer, int genislik, string metin, string ad, Color arkaPlan)
    {
        dugme.Dock = yer;
        dugme.Width = genislik;
        dugme.Text = metin;
        dugme.Name = ad;
        dugme.FlatStyle = FlatStyle.Flat;
        dugme.FlatAppearance.BorderSize = 0;
        dugme.BackColor = arkaPlan;
        dugme.ForeColor = Color.White;
        dugme.Font = new Font(UiText.BaslikYaziTipi(), 9f, FontStyle.Bold);
        dugme.Cursor = Cursors.Hand;
    }
}
