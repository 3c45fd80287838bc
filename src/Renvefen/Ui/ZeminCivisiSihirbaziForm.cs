/*
 * Provides a modal Windows Forms wizard with nine tabs that collects ground and reinforcement
 * inputs into a ZeminCivisiSihirbazGirdisi model and shows a drawn preview. The constructor builds
 * each tab's content, wires change events to OnizlemeyiErtele, and loads a saved JSON record
 * through ZeminCivisiTasarim.KayitOku, falling back to a fresh model with sample layers. Back and
 * Next step through the tabs, and Next on the last tab closes the form with DialogResult.OK.
 * Static helpers build range-limited NumericUpDown inputs, two-column layout tables, combo boxes
 * and grids, and parse numbers that use either a comma or a dot as the decimal mark.
 */
using Uygulama = Renvefen.Core.Uygulama;
using Renvefen.Core.Uygulama;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Renvefen.Core;

namespace Renvefen.Ui;

public sealed partial class ZeminCivisiSihirbaziForm : Form
{
    private string? tasarimYonetmeligi;
    private Func<ZeminCivisiAyarlari>? ayarKaynagi;
    private Action? ayarlarIstegi;
    private Func<double>? cuArtisiVarsayilaniKaynagi;
    private CekmeDeneyiKaydi? cekmeDeneyiKaydi;
    private DeneyDegerlendirmeSonucu? deneyDegerlendirmesi;
    public string? TasarimYonetmeligi
    {
        get =>
            tasarimYonetmeligi;
        set =>
            tasarimYonetmeligi =
                value;
    }

    public Func<ZeminCivisiAyarlari>? AyarKaynagi
    {
        get =>
            ayarKaynagi;
        set =>
            ayarKaynagi =
                value;
    }

    public Action? AyarlarIstegi
    {
        get =>
            ayarlarIstegi;
        set =>
            ayarlarIstegi =
                value;
    }
    /// <summary>
    /// Optional source for the Cu growth default. When it is null, CuArtisiVarsayilani uses the
    /// value stored in girdi instead.
    /// </summary>
    public Func<double>? CuArtisiVarsayilaniKaynagi
        {
            get =>
                cuArtisiVarsayilaniKaynagi;
            set =>
                cuArtisiVarsayilaniKaynagi =
                    value;
        }

        /// <summary>
        /// The host callback wins over girdi.CuArtisiVarsayilanKpaM. The result is then bounded: a
        /// negative value becomes 0, and NaN or infinity becomes 0.5. For example, a callback
        /// returning -1.2 gives 0, NaN gives 0.5, and 0.8 stays 0.8.
        /// </summary>
        private double CuArtisiVarsayilani()
        {
            var varsayilan =
                CuArtisiVarsayilaniKaynagi?.Invoke()
                ?? girdi.CuArtisiVarsayilanKpaM;
            return
                double.IsFinite(varsayilan)
                    ? Math.Max(0, varsayilan)
                    : 0.5;
        }

        /// <summary>
        /// Rewrites the Cu growth column's header and tooltip so they show the default that
        /// CuArtisiVarsayilani currently returns. This keeps the displayed number in step with
        /// whatever the host callback or girdi supplies.
        /// </summary>
        private void CuArtisiSutununuGuncelle()
        {
            var sutun =
                zeminTablosu.Columns[
                "UndrainedShearGrowthAveragePositiveKpaPerM"];

            // The string indexer of DataGridView.Columns returns null when no column has that
            // name, so the method does nothing until the grid has this column.
            if (sutun is null)
            {
                return;
            }

            var deger = CuArtisiVarsayilani();
            // The same value is formatted twice. tr-TR uses a comma decimal mark and the invariant
            // culture uses a dot, so 0.75 appears as "0,75" in the Turkish text and "0.75" in the
            // English text.
            var turkceMetin =
                deger.ToString(
                    "0.00",
                    System.Globalization.CultureInfo.GetCultureInfo("tr-TR"));
            var ingilizceMetin =
                deger.ToString(
                    "0.00",
                    System.Globalization.CultureInfo.InvariantCulture);

            sutun.HeaderText =
                Uygulama.U.Pick(
                    "Cu artışı (" + turkceMetin + " kPa/m)",
                    "Cu growth (" + ingilizceMetin + " kPa/m)");

            sutun.ToolTipText =
                Uygulama.U.Pick(
                    "Boş bırakılırsa 2.06'daki redakte " + turkceMetin + " kPa/m varsayılanı kullanılır.",
                    "Empty uses the redacted " + ingilizceMetin + " kPa/m default from 2.06.");
        }

/// <summary>
/// Read-only views of the wizard and run results, which the form sets internally. They stay null
/// until assigned.
/// </summary>
public ZeminCivisiSihirbazSonucu? Sonuc =>
    sonuc;
public ZeminCivisiKosumSonucu? KosumSonucu =>
    kosumSonucu;
private ZeminCivisiSihirbazSonucu? oncekiSonuc;
private CancellationTokenSource? iptalKaynagi;
private DateTime kosumBaslangici;
private ZeminCivisiSihirbazSonucu? sonuc;
/// <summary>
/// The setter is private, so only this form can store the record text. Outside code can read it
/// only.
/// </summary>
public string? KayitJson
    {
        get =>
            kayitJsonDegeri;
        private set =>
            kayitJsonDegeri =
                value;
    }

    /// <summary>
    /// Set only from inside the form. A caller can read it after the dialog closes.
    /// </summary>
    public bool SeveAktarIstendi
    {
        get =>
            seveAktarIstendi;
        private set =>
            seveAktarIstendi =
                value;
    }
    private ZeminCivisiKosumSonucu? kosumSonucu;
    private bool kosumSuruyor;
    private ZeminCivisiTasarimCiktisi? tasarimCiktisi;
/// <summary>
/// Static, so the stored report, run and design output are shared by every instance of this form
/// and outlive any single instance.
/// </summary>
private static (string Rapor, ZeminCivisiKosumSonucu Kosum, ZeminCivisiTasarimCiktisi Cikti)? sonKosum;
/// <summary>
/// These readonly sources are assigned once in the constructor from optional arguments, so any of
/// them may be null.
/// </summary>
private readonly Func<CiviGrAktarimi>? grTabakalariKaynagi;
private readonly Func<SlopeModel>? renvefenModeliKaynagi;
private readonly QuadeLin.Cizim.PaftaKimligi? paftaKimligi;
private string? kayitJsonDegeri;
private bool seveAktarIstendi;
private System.ComponentModel.IContainer? components;
private TabControl sekmeler;
private TabPage profilSekmesi;
private TabPage konsolidasyonSekmesi;
private TabPage dolguSekmesi;
private TabPage gradyanSekmesi;
private TabPage guclendirmeSekmesi;
private TabPage sivilasmaSekmesi;
private TabPage kosumSekmesi;
private TabPage deneySekmesi;
private TabPage oturmaSekmesi;
private Panel ustPanel;
private Panel cizimPaneli;
private Label baslikEtiketi;
private Panel altPanel;
private Label adimEtiketi;
private Button geriDugmesi;
private Button ileriDugmesi;

    /// <summary>
    /// The order of steps matters. InitializeComponent creates the designer tabs and buttons, and
    /// it must run before their Text values are set or content is placed in them. The change events
    /// are wired before the record is loaded, and the Shown and closing handlers are added at the
    /// end.
    /// </summary>
    public ZeminCivisiSihirbaziForm(
        string? kayitJson = null,
        Func<CiviGrAktarimi>? grTabakalari = null,
        Func<SlopeModel>? renvefenModeli = null,
        QuadeLin.Cizim.PaftaKimligi? kimlik = null)
    {
        // The optional arguments are stored before InitializeComponent so that later steps in the
        // constructor can already see them.
        grTabakalariKaynagi = grTabakalari;
        renvefenModeliKaynagi = renvefenModeli;
        paftaKimligi = kimlik;

        InitializeComponent();

        // Each call passes a Turkish and an English text for the caption, the tab titles or the
        // buttons.
        Text =
            Uygulama.U.Pick(
                "ZC tasarım ve giriş sihirbazı",
                "Embankment design and input wizard");
        profilSekmesi.Text =
            Uygulama.U.Pick("Profil ve dayanım", "Profile and strength");
        konsolidasyonSekmesi.Text =
            Uygulama.U.Pick("Kil konsolidasyonu", "Clay consolidation");
        dolguSekmesi.Text =
            Uygulama.U.Pick("Dolgu ve güvenlik", "Fill and factors of safety");
        gradyanSekmesi.Text =
            Uygulama.U.Pick("Hidrolik gradyan", "Hydraulic gradient");
        guclendirmeSekmesi.Text =
            Uygulama.U.Pick("Gevşek güçlendirme", "Ground improvement");
        sivilasmaSekmesi.Text =
            Uygulama.U.Pick("Sıvılaşma", "Liquefaction");
        kosumSekmesi.Text =
            Uygulama.U.Pick("Zaman/koşum", "Time / run");
        deneySekmesi.Text =
            Uygulama.U.Pick("Deney ölçümleri", "Test measurements");
        oturmaSekmesi.Text =
            Uygulama.U.Pick("Oturma eğrisi", "Settlement curve");
        geriDugmesi.Text =
            Uygulama.U.Pick("Geri", "Back");
        ileriDugmesi.Text =
            Uygulama.U.Pick("İleri / Tamam", "Next / OK");

        // Each page builder's control goes into the matching designer tab and is docked to fill
        // it. The tab's existing title and padding are left unchanged.
        SekmeyeYerlestir(
            profilSekmesi,
            GenelSayfasiniOlustur());
        SekmeyeYerlestir(
            konsolidasyonSekmesi,
            TasarimSayfasiniOlustur());
        SekmeyeYerlestir(
            dolguSekmesi,
            CiviSayfasiniOlustur());
        SekmeyeYerlestir(
            gradyanSekmesi,
            ZeminSayfasiniOlustur());
        SekmeyeYerlestir(
            guclendirmeSekmesi,
            IkinciPaneliOlustur());
        SekmeyeYerlestir(
            sivilasmaSekmesi,
            UcuncuPaneliOlustur());
        SekmeyeYerlestir(
            kosumSekmesi,
            KaplamaPaneliOlustur());
        SekmeyeYerlestir(
            deneySekmesi,
            DeneyPaneliOlustur());
        SekmeyeYerlestir(
            oturmaSekmesi,
            DesenVeSonucPaneliniKur());

        // TumunuYenile runs when the form loads. The delay timer's Tick handler is hooked up here,
        // before any input change can happen.
        Load +=
            TumunuYenile;
        gecikmeZamanlayicisi.Tick +=
            GecikmeZamanlayicisiTik;
        // The loop stops one short of TabCount, so the last tab is never passed to DegisiklikOlaylariniBagla.
        for (var sekmeIndeksi =
            0;
            sekmeIndeksi <
            (sekmeler.TabCount - 1);
            sekmeIndeksi++)
        {
            DegisiklikOlaylariniBagla(
                (Control)sekmeler.TabPages[sekmeIndeksi]);
        }

        // This flag becomes true only when both the record read and GirdiyiYukle complete without
        // throwing.
        var kayitYuklendi =
            false;

        // A null, empty or whitespace-only record skips parsing entirely and goes straight to the
        // defaults below.
        if (!string.IsNullOrWhiteSpace(
            kayitJson))
        {
            try
            {
                // girdi is replaced before GirdiyiYukle(girdi) runs. If it then throws, kayitYuklendi
                // stays false, and the block below overwrites girdi with defaults again.
                girdi =
                    ZeminCivisiTasarim.KayitOku(
                        kayitJson!);
                GirdiyiYukle(
                    girdi);
                kayitYuklendi =
                    true;
            }
#pragma warning disable CA1031
            catch (Exception ex)
#pragma warning restore CA1031
            {
                // Any exception is caught and its message is added to the warning text, so a bad
                // record never stops the form from opening.
                QuadeLin.Ortak.Mesaj.Show(
                    Uygulama.U.Pick(
                        "ZC sihirbaz formatı okunamadı. Ön ayarlarla açılıyor. ",
                        "The ZC wizard format could not be read. Opening with defaults. ")
                    + ex.Message,
                    Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        // A new default model plus sample layers is used in two cases: when no record was given,
        // and when loading the record failed.
        if (!kayitYuklendi)
        {
            girdi =
                new ZeminCivisiSihirbazGirdisi();
            OrnekTabakalariEkle();
        }

        // These handlers are added after the input model is settled. OnizlemeyiErtele then
        // schedules the first preview.
        Shown +=
            YenilemeIstendi;
        FormClosing +=
            FormKapaniyor;
        FormClosed +=
            FormKapandi;
        OnizlemeyiErtele();
    }
    /// <summary>
    /// The field initializer guarantees that girdi is never null while the constructor runs. The
    /// constructor may still replace it with a loaded record or a fresh model.
    /// </summary>
    private Renvefen.Core.ZeminCivisiSihirbazGirdisi girdi =
    new Renvefen.Core.ZeminCivisiSihirbazGirdisi();
private readonly System.Windows.Forms.TextBox projeAdiMetni =
    new System.Windows.Forms.TextBox();
private readonly System.Windows.Forms.ComboBox yonetmelikSecimi =
    new System.Windows.Forms.ComboBox();
private readonly System.Windows.Forms.ComboBox yontemSecimi =
    new System.Windows.Forms.ComboBox();
/// <summary>
/// SayiGirdisi takes its arguments in this order: default value, minimum, maximum, decimal places.
/// This input is a whole number between 0 and 150.
/// </summary>
private readonly System.Windows.Forms.NumericUpDown kotGirdisi =
    SayiGirdisi(
        0,
        0,
        150,
        0);
private readonly System.Windows.Forms.ComboBox zeminSecimi =
    new System.Windows.Forms.ComboBox();
private readonly System.Windows.Forms.Label zeminEtiketi =
    new System.Windows.Forms.Label();
private readonly System.Windows.Forms.ComboBox suDurumuSecimi =
    new System.Windows.Forms.ComboBox();
private readonly System.Windows.Forms.CheckBox yeraltiSuyuKutusu =
    new System.Windows.Forms.CheckBox();
private readonly System.Windows.Forms.NumericUpDown yeraltiSuyuDerinligi =
    SayiGirdisi(
        5,
        0,
        500,
        2);
private readonly System.Windows.Forms.CheckBox depremKutusu =
    new System.Windows.Forms.CheckBox();
private readonly System.Windows.Forms.CheckBox sursarjKutusu =
    new System.Windows.Forms.CheckBox();
private readonly System.Windows.Forms.NumericUpDown sursarjGirdisi =
    SayiGirdisi(
        0,
        0,
        2000,
        1);
private readonly System.Windows.Forms.NumericUpDown duvarYuksekligi =
    SayiGirdisi(
        8,
        1,
        40,
        2);
private readonly System.Windows.Forms.NumericUpDown yuzAcisi =
    SayiGirdisi(
        90,
        45,
        90,
        1);
private readonly System.Windows.Forms.DataGridView geometriTablosu =
    new System.Windows.Forms.DataGridView();
private readonly System.Windows.Forms.NumericUpDown renvefenEgimi =
    SayiGirdisi(
        0,
        0,
        45,
        1);
private readonly System.Windows.Forms.NumericUpDown ustRenvefenYuksekligi =
    SayiGirdisi(
        0,
        0,
        200,
        2);
private readonly System.Windows.Forms.NumericUpDown tasimaGucu =
    SayiGirdisi(
        0,
        0,
        5000,
        1);
private readonly System.Windows.Forms.Label tasimaGucuEtiketi =
    new System.Windows.Forms.Label();
private readonly System.Windows.Forms.NumericUpDown yatayYuk =
    SayiGirdisi(
        0,
        0,
        1000,
        2);
private readonly System.Windows.Forms.NumericUpDown dusayYuk =
    SayiGirdisi(
        0,
        0,
        5000,
        2);
private readonly System.Windows.Forms.CheckBox drenajKutusu =
    new System.Windows.Forms.CheckBox();
private readonly System.Windows.Forms.NumericUpDown drenajAraligi =
    SayiGirdisi(
        2,
        0,
        100,
        2);
private readonly System.Windows.Forms.DataGridView zeminTablosu =
    new System.Windows.Forms.DataGridView();
private readonly System.Windows.Forms.CheckBox otomatikBoyKutusu =
    new System.Windows.Forms.CheckBox();
private readonly System.Windows.Forms.NumericUpDown boyArtisi =
    SayiGirdisi(
        5,
        0,
        100,
        2);
private readonly System.Windows.Forms.ComboBox civiTipiSecimi =
    new System.Windows.Forms.ComboBox();
/// <summary>
/// With two decimals the step is 0.05, so the spacing moves 1.00, 1.05, 1.10 and so on within the
/// range 0.2 to 10.
/// </summary>
private readonly System.Windows.Forms.NumericUpDown civiAraligi =
    SayiGirdisi(
        1.0m,
        0.2m,
        10,
        2);
private readonly System.Windows.Forms.NumericUpDown delikCapi =
    SayiGirdisi(
        1.5m,
        0.5m,
        5,
        2);
private readonly System.Windows.Forms.NumericUpDown dusayAralik =
    SayiGirdisi(
        1.5m,
        0.5m,
        5,
        2);
private readonly System.Windows.Forms.NumericUpDown baslikPayi =
    SayiGirdisi(
        0.5m,
        0,
        3,
        2);
private readonly System.Windows.Forms.NumericUpDown civiBoyu =
    SayiGirdisi(
        8,
        1,
        40,
        2);
private readonly System.Windows.Forms.TextBox civiBoylariMetni =
    new System.Windows.Forms.TextBox();
private readonly System.Windows.Forms.NumericUpDown civiEgimi =
    SayiGirdisi(
        15,
        0,
        45,
        1);
/// <summary>
/// With three decimals the switch in SayiGirdisi still picks a step of 0.05, so arrow clicks move
/// 0.150 to 0.200 even though the box shows three places.
/// </summary>
private readonly System.Windows.Forms.NumericUpDown korozyonPayi =
    SayiGirdisi(
        0.15m,
        0.05m,
        0.5m,
        3);
private readonly System.Windows.Forms.NumericUpDown donatiCapi =
    SayiGirdisi(
        26,
        10,
        63,
        0);
/// <summary>
/// The minimum of 220 is above NumericUpDown's default maximum of 100. This is why SayiGirdisi sets
/// Maximum before it sets Value.
/// </summary>
private readonly System.Windows.Forms.NumericUpDown akmaDayanimi =
    SayiGirdisi(
        420,
        220,
        1100,
        0);
private readonly System.Windows.Forms.NumericUpDown kaymaDirenci =
    SayiGirdisi(
        0,
        0,
        10,
        1);
private readonly System.Windows.Forms.NumericUpDown elastisiteModulu =
    SayiGirdisi(
        10000,
        1000,
        210000,
        0);
private readonly System.Windows.Forms.DataGridView civiSiralariTablosu =
    new System.Windows.Forms.DataGridView();
private readonly System.Windows.Forms.GroupBox kaplamaGrubu =
    new System.Windows.Forms.GroupBox();
private readonly System.Windows.Forms.TextBox kaplamaNotu =
    new System.Windows.Forms.TextBox();
private readonly System.Windows.Forms.TextBox kaplamaDonatisi =
    new System.Windows.Forms.TextBox();
private readonly System.Windows.Forms.Label kaplamaEtiketi =
    new System.Windows.Forms.Label();
private readonly System.Windows.Forms.NumericUpDown kaplamaKalinligi =
    SayiGirdisi(
        1.5m,
        0.5m,
        5,
        2);
private readonly System.Windows.Forms.NumericUpDown ikinciKaplama =
    SayiGirdisi(
        0.5m,
        0,
        2,
        2);
private readonly System.Windows.Forms.TextBox hasirMetni =
    new System.Windows.Forms.TextBox();
private readonly System.Windows.Forms.NumericUpDown betonDayanimi =
    SayiGirdisi(
        10,
        0,
        500,
        1);
private readonly System.Windows.Forms.ComboBox guvenlikSecimi =
    new System.Windows.Forms.ComboBox();
private readonly System.Windows.Forms.NumericUpDown sismikKatsayi =
    SayiGirdisi(
        0,
        0,
        100,
        2);
private readonly System.Windows.Forms.NumericUpDown yerIvmesi =
    SayiGirdisi(
        0,
        0,
        200,
        2);
private readonly System.Windows.Forms.CheckBox dusayIvmeKutusu =
    new System.Windows.Forms.CheckBox();
private readonly System.Windows.Forms.NumericUpDown dusayKatsayi =
    SayiGirdisi(
        0,
        0,
        3,
        3);
private readonly System.Windows.Forms.NumericUpDown olcumHassasiyeti =
    SayiGirdisi(
        0.10m,
        0.05m,
        0.5m,
        3);
private readonly System.Windows.Forms.NumericUpDown deformasyonSiniri =
    SayiGirdisi(
        0.15m,
        0.05m,
        0.6m,
        3);
private readonly System.Windows.Forms.TextBox deneyNotu =
    new System.Windows.Forms.TextBox();
private readonly System.Windows.Forms.ComboBox deneySecimi =
    new System.Windows.Forms.ComboBox();
private readonly System.Windows.Forms.Label deneyEtiketi =
    new System.Windows.Forms.Label();
private readonly System.Windows.Forms.Button deneyEkleDugmesi =
    new System.Windows.Forms.Button();
private readonly System.Windows.Forms.ComboBox oturmaSecimi =
    new System.Windows.Forms.ComboBox();
private readonly System.Windows.Forms.NumericUpDown oturmaKatsayisi =
    SayiGirdisi(
        0.225m,
        0.1m,
        0.5m,
        3);
private readonly System.Windows.Forms.NumericUpDown birimHacimAgirlik =
    SayiGirdisi(
        19,
        5,
        50,
        1);
private readonly System.Windows.Forms.TextBox oturmaNotu =
    new System.Windows.Forms.TextBox();
private readonly System.Windows.Forms.ComboBox egriSecimi =
    new System.Windows.Forms.ComboBox();
private readonly System.Windows.Forms.Label egriEtiketi =
    new System.Windows.Forms.Label();
private readonly System.Windows.Forms.Button egriCizDugmesi =
    new System.Windows.Forms.Button();
private readonly System.Windows.Forms.ComboBox zamanSecimi =
    new System.Windows.Forms.ComboBox();
private readonly System.Windows.Forms.NumericUpDown adimSayisi =
    SayiGirdisi(
        25,
        10,
        100,
        0);
private readonly System.Windows.Forms.NumericUpDown katmanSayisi =
    SayiGirdisi(
        4,
        1,
        12,
        0);
private readonly System.Windows.Forms.NumericUpDown zamanBaslangici =
    SayiGirdisi(
        0,
        0,
        50,
        1);
private readonly System.Windows.Forms.NumericUpDown zamanBitisi =
    SayiGirdisi(
        0,
        0,
        100,
        1);
private readonly System.Windows.Forms.NumericUpDown gunSayisi =
    SayiGirdisi(
        0,
        0,
        500,
        0);
private readonly System.Windows.Forms.NumericUpDown sicaklik =
    SayiGirdisi(
        0,
        0,
        30,
        1);
private readonly System.Windows.Forms.NumericUpDown yukBasamagi =
    SayiGirdisi(
        0,
        0,
        1000,
        0);
private readonly System.Windows.Forms.NumericUpDown tutmaSuresi =
    SayiGirdisi(
        0,
        0,
        500,
        0);
private readonly List<Control> dogrulanacakKontroller =
    new List<Control>();
private readonly System.Windows.Forms.CheckBox kosumKutusu =
    new System.Windows.Forms.CheckBox();
private readonly System.Windows.Forms.NumericUpDown zamanAraligi =
    SayiGirdisi(
        1,
        0,
        20,
        2);
private readonly System.Windows.Forms.ComboBox kosumSecimi =
    new System.Windows.Forms.ComboBox();
private readonly System.Windows.Forms.DataGridView olcumTablosu =
    new System.Windows.Forms.DataGridView();
private readonly System.Windows.Forms.DataGridView sonucTablosu =
    new System.Windows.Forms.DataGridView();
private readonly System.Windows.Forms.TextBox olcumNotu =
    new System.Windows.Forms.TextBox();
private readonly System.Windows.Forms.ComboBox egriTipiSecimi =
    new System.Windows.Forms.ComboBox();
private readonly System.Windows.Forms.Panel onizlemePaneli =
    new System.Windows.Forms.Panel();
/// <summary>
/// The timer fires every 400 ms while it is enabled. Its Tick handler is attached in the
/// constructor.
/// </summary>
private readonly System.Windows.Forms.Timer gecikmeZamanlayicisi =
    new System.Windows.Forms.Timer
        {
            Interval =
                400
        };
private readonly System.Windows.Forms.TextBox kosumGunlugu =
    new System.Windows.Forms.TextBox();
private readonly System.Windows.Forms.Button kosumDugmesi =
    new System.Windows.Forms.Button();
private readonly System.Windows.Forms.ProgressBar kosumIlerlemesi =
    new System.Windows.Forms.ProgressBar();
private readonly System.Windows.Forms.Button iptalDugmesi =
    new System.Windows.Forms.Button();
private readonly System.Windows.Forms.Label sureEtiketi =
    new System.Windows.Forms.Label();
/// <summary>
/// A one-second timer, separate from the 400 ms delay timer.
/// </summary>
private readonly System.Windows.Forms.Timer sureZamanlayicisi =
    new System.Windows.Forms.Timer
        {
            Interval =
                1000
        };
/// <summary>
/// The last report text. It starts as an empty string rather than null.
/// </summary>
private string sonRapor =
    string.Empty;
private readonly System.Windows.Forms.DataGridView raporTablosu =
    new System.Windows.Forms.DataGridView();
private readonly System.Windows.Forms.TabControl sonucSekmeleri =
    new System.Windows.Forms.TabControl();
private readonly System.Windows.Forms.ListBox uyariListesi =
    new System.Windows.Forms.ListBox();
private readonly System.Windows.Forms.DataGridView kontrolTablosu =
    new System.Windows.Forms.DataGridView();
private readonly System.Windows.Forms.DataGridView civiSonucTablosu =
    new System.Windows.Forms.DataGridView();
private readonly System.Windows.Forms.TextBox ozetMetni =
    new System.Windows.Forms.TextBox();
private readonly System.Windows.Forms.DataGridView kaplamaSonucTablosu =
    new System.Windows.Forms.DataGridView();
private readonly System.Windows.Forms.TextBox raporMetni =
    new System.Windows.Forms.TextBox();
private readonly System.Windows.Forms.TextBox jsonMetni =
    new System.Windows.Forms.TextBox();
private readonly System.Windows.Forms.DataGridView deneyTablosu =
    new System.Windows.Forms.DataGridView();
private readonly System.Windows.Forms.DataGridView oturmaTablosu =
    new System.Windows.Forms.DataGridView();
private readonly System.Windows.Forms.TextBox deneyRaporu =
    new System.Windows.Forms.TextBox();
private readonly System.Windows.Forms.TextBox oturmaRaporu =
    new System.Windows.Forms.TextBox();
private readonly System.Windows.Forms.Button raporKaydetDugmesi =
    new System.Windows.Forms.Button();
private readonly System.Windows.Forms.Button kopyalaDugmesi =
    new System.Windows.Forms.Button();
private readonly System.Windows.Forms.Button seveAktarDugmesi =
    new System.Windows.Forms.Button();
private readonly System.Windows.Forms.Button cizimDugmesi =
    new System.Windows.Forms.Button();
private readonly System.Windows.Forms.Button ayarlarDugmesi =
    new System.Windows.Forms.Button();
/// <summary>
/// Minimum and Maximum are assigned before Value, so Value is checked against the final range
/// rather than the control's default range of 0 to 100. Math.Clamp pulls an out-of-range default to
/// the nearest bound. The step depends on the decimal places: 0 gives 1, 1 gives 0.5, and anything
/// else gives 0.05. For example, SayiGirdisi(420, 220, 1100, 0) produces a box at 420 that steps by
/// 1.
/// </summary>
private static System.Windows.Forms.NumericUpDown SayiGirdisi(
        decimal varsayilan,
        decimal enAz,
        decimal enCok,
        int ondalik) =>
        new(){
            Minimum =
                enAz,
            Maximum =
                enCok,
            DecimalPlaces =
                ondalik,
            Value =
                Math.Clamp(
                    varsayilan,
                    enAz,
                    enCok),
            Increment =
                ondalik switch
                {
                    0 =>
                        1,
                    1 =>
                        0.5m,
                    _ =>
                        0.05m
                },
            Width = 110
        };

    /// <summary>
    /// Creates a new TabPage with 10-pixel padding and fills it with the content. SekmeyeYerlestir,
    /// by contrast, reuses an existing tab.
    /// </summary>
    private static TabPage SekmeOlustur(
        string baslik,
        Control icerik)
    {
        var sekme =
            new TabPage
            {
                Text =
                    baslik,
                Padding =
                    new Padding(
                        10)
            };
        icerik.Dock =
            DockStyle.Fill;
        sekme.Controls.Add(
            icerik);

        return sekme;
    }

    /// <summary>
    /// Fills an existing designer tab with the content. The tab's title and padding are left as
    /// they are.
    /// </summary>
    private static void SekmeyeYerlestir(
        TabPage sekme,
        Control icerik)
    {
        icerik.Dock =
            DockStyle.Fill;
        sekme.Controls.Add(
            icerik);
    }

    /// <summary>
    /// Every input change goes through OnizlemeyiErtele, so the preview is deferred instead of
    /// redrawn on each keystroke.
    /// </summary>
    private void
        GirdiDegisti(
            object?
                sender,
            EventArgs e) =>
        OnizlemeyiErtele();

    /// <summary>
    /// Does nothing on the first tab, so the index never drops below 0.
    /// </summary>
    private void
        GeriTiklandi(
            object?
                sender,
            EventArgs e)
    {
        if (sekmeler.SelectedIndex >
            0)
        {
            sekmeler.SelectedIndex--;
        }
    }

    /// <summary>
    /// Below the last tab this only advances one tab. On the last tab it sets DialogResult to OK
    /// and closes, so a ShowDialog caller receives OK.
    /// </summary>
    private void
        IleriTiklandi(
            object?
                sender,
            EventArgs e)
    {
        if (sekmeler.SelectedIndex <
            (sekmeler.TabCount - 1))
        {
            sekmeler.SelectedIndex++;
        }
        else
        {
            DialogResult =
                DialogResult.OK;
            Close();
        }
    }

    /// <summary>
    /// Paint handler for the drawing panel. It draws the preview with the Graphics object that
    /// comes with the paint event.
    /// </summary>
    private void
        CizimPaneliBoyaniyor(
            object?
                sender,
            PaintEventArgs e) =>
        OnizlemeyiCiz(e.Graphics);

    /// <summary>
    /// Invalidate marks the panel for repainting, which later raises its Paint event instead of
    /// drawing right away.
    /// </summary>
    private void
        CizimiYenile(
            object?
                sender,
            EventArgs e) =>
        cizimPaneli.Invalidate();

    /// <summary>
    /// The first column is a fixed 330 pixels for labels and the second takes all remaining width.
    /// AutoScroll lets long pages scroll. No row count is set, so controls fill the two columns
    /// left to right and new rows are added as needed.
    /// </summary>
    private static TableLayoutPanel TabloOlustur() =>
        new(){
            ColumnCount =
                2,
            AutoScroll =
                true,
            Padding =
                new Padding(
                    4),
            ColumnStyles =
            {
                new(
                    SizeType
                        .
                        Absolute,
                    330),
                new(
                    SizeType
                        .
                        Percent,
                    100)
            }
        };

    /// <summary>
    /// The label goes in first and the control second. Because the table has two columns, this
    /// places the label on the left and its control on the right of the same row. The 6-pixel top
    /// padding lines the label up with the input's text.
    /// </summary>
    private static void SatirEkle(
        TableLayoutPanel tablo,
        string metin,
        Control kontrol)
    {
        var etiket =
            new Label
            {
                Text =
                    metin,
                AutoSize =
                    true,
                Anchor =
                    AnchorStyles
                        .
                        Top
                    | AnchorStyles
                        .
                        Left,
                Padding =
                    new Padding(
                        0,
                        6,
                        0,
                        0)
            };
        tablo.Controls.Add(
            etiket);
        tablo.Controls.Add(
            kontrol);
    }

    /// <summary>
    /// The note spans both columns, so it occupies a full row and the next SatirEkle pair starts on
    /// a fresh row. A maximum width of 780 with height 0 wraps long text onto as many lines as it
    /// needs.
    /// </summary>
    private static void AciklamaEkle(
        TableLayoutPanel tablo,
        string metin)
    {
        var etiket =
            new Label
            {
                Text =
                    metin,
                AutoSize =
                    true,
                MaximumSize =
                    new Size(
                        780,
                        0),
                ForeColor =
                    Color
                        .
                        DimGray,
                Padding =
                    new Padding(
                        0,
                        6,
                        0,
                        8)
            };
        tablo.Controls.Add(
            etiket);
        tablo.SetColumnSpan(
            etiket,
            2);
    }

    /// <summary>
    /// DropDownList lets the user pick an item but not type one. The first item is preselected, so
    /// at least one item is required: with no items, setting SelectedIndex to 0 throws.
    /// </summary>
    private static System.Windows.Forms.ComboBox SecimKutusuHazirla(
        System.Windows.Forms.ComboBox kutu,
        params string[] ogeler)
    {
        kutu.DropDownStyle =
            ComboBoxStyle
                .
                DropDownList;
        kutu.Width = 320;
        kutu.Items.AddRange(
            ogeler);
        kutu.SelectedIndex = 0;

        return kutu;
    }

    /// <summary>
    /// Users can add and delete rows, and columns fill the width. The empty DataError handler stops
    /// the grid from showing its default error dialog when a cell value cannot be converted.
    /// </summary>
    private static DataGridView TabloyuHazirla(
        DataGridView dg)
    {
        dg.AllowUserToAddRows =
            true;
        dg.AllowUserToDeleteRows =
            true;
        dg.RowHeadersVisible =
            false;
        dg.AutoSizeColumnsMode =
            DataGridViewAutoSizeColumnsMode
                .
                Fill;
        dg.BackgroundColor =
            SystemColors
                .
                Window;
        dg.DataError +=
            (
                _,
                _) =>
            {
            };

        return dg;
    }

    /// <summary>
    /// Null becomes an empty string, and an empty or unparseable text returns varsayilan. Commas
    /// are replaced with dots before parsing with the invariant culture, so "  3,5 " gives 3.5. A
    /// text with a thousands separator, such as "1.234,5", becomes "1.234.5" and falls back to
    /// varsayilan.
    /// </summary>
    private static double SayiOku(
        object? deger,
        double varsayilan = 0) =>
        double.TryParse(
            (
                deger?.ToString()
                ??
                string
                    .
                    Empty)
            .
            Trim()
            .
            Replace(
                ',',
                '.'),
            System
                .
                Globalization
                .
                NumberStyles
                .
                Float,
            System
                .
                Globalization
                .
                CultureInfo
                .
                InvariantCulture,
            out var sonucDegeri)
            ? sonucDegeri
            : varsayilan;

    /// <summary>
    /// Splits on semicolons, spaces and tabs but not on commas, because commas are treated as
    /// decimal marks. Unparseable pieces parse as 0 and are then dropped by the magnitude filter,
    /// together with real zeros, NaN and infinity. For example, "8; 9,5 abc 0 10" gives 8, 9.5 and
    /// 10.
    /// </summary>
    private static List<double> SayiListesiOku(
        string metin) =>
        metin.Split(
                new[]
                {
                    ';',
                    ' ',
                    '\t'
                },
                StringSplitOptions.RemoveEmptyEntries)
            .Select(
                parca =>
                    SayiOku(
                        parca))
            .Where(
                sayi =>
                    double.IsFinite(
                        sayi) &&
                    (
                        Math
                            .
                            Abs(
                                sayi) >
                        1e-9))
            .ToList();
}
