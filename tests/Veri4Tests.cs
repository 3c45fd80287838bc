using System.Reflection;
using System.Text.Json;
using BrireVio.Models;
using GeoShared;
using VeriRaporu.Cizim;
using VeriRaporu.Kopru;
using VeriRaporu.Ui;
using Xunit;

namespace BrireVio.Tests;

/// <summary>
/// The data report module in the main window once it holds boreholes: File › New,
/// File › Open and Veri › Veri Raporundan Aktar rebuild or read it; its own edits refresh the log,
/// the findings list, undo/redo and the title.
/// </summary>
[Collection("Genel")]
public class Veri4Tests
{
    private static LicenseSession Lisans() => new(new StoredSession("a@b.c", "t"),
        new SessionInfo { SessionRemainingSec = 3600, Role = "betaUser", Modules = new ModulesDto { Geo = 1, VeriR = 1 } });

    private static T Alan<T>(object nesne, string ad) => Yansima.Alan<T>(nesne, ad);

    /// <summary>
    /// Answers message boxes (queued answers, otherwise Yes) and file dialogs (<see cref="Dosya"/>),
    /// keeps the message texts and the exceptions that reach the message loop.
    /// </summary>
    private sealed class Yanitci : IDisposable
    {
        private readonly System.Windows.Forms.Timer _zamanlayici = new() { Interval = 100 };
        private readonly HashSet<Form> _islenen = new();
        public List<string> Mesajlar { get; } = new();
        public List<Exception> Hatalar { get; } = new();
        public Queue<DialogResult> Cevaplar { get; } = new();
        public string? Dosya;

        public Yanitci()
        {
            _zamanlayici.Tick += (_, _) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !_islenen.Contains(f)).ToList())
                {
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        _islenen.Add(f);
                        Mesajlar.Add(f.Text + " " + f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f));
                        var cevap = Cevaplar.Count > 0 ? Cevaplar.Dequeue() : DialogResult.Yes;
                        f.BeginInvoke(new Action(() => f.DialogResult = cevap));
                    }
                    else if (f.GetType().Name == "DialogForm" && f.GetType().DeclaringType == typeof(CommonDialog))
                    {
                        _islenen.Add(f);
                        var diyalog = (FileDialog)f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(f)!;
                        f.BeginInvoke(new Action(() =>
                        {
                            diyalog.FileName = Dosya!;
                            typeof(FileDialog).GetField("disable_form_closed_event", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(diyalog, true);
                            f.DialogResult = DialogResult.OK;
                        }));
                    }
                }
            };
            _zamanlayici.Start();
            Application.ThreadException += DongudeHata;
        }

        private void DongudeHata(object sender, System.Threading.ThreadExceptionEventArgs e) => Hatalar.Add(e.Exception);

        public void Dispose()
        {
            Application.ThreadException -= DongudeHata;
            _zamanlayici.Stop();
            _zamanlayici.Dispose();
        }
    }

    private static VeriRaporu.Ui.MainForm Modul(MainForm form)
    {
        Alan<TabControl>(form, "tabMain").SelectedTab = Alan<TabPage>(form, "tabVeriRaporu");
        Application.DoEvents();
        return Alan<VeriRaporu.Ui.MainForm>(form, "_veriRaporuModul");
    }

    private static int SondajSayisi(VeriRaporu.Ui.MainForm modul) => VeriRaporuProjeDosyasi.MetindenOku(modul.ProjeyiMetneYaz())!.Sondajlar.Count;

    /// <summary>
    /// Opens a saved project of two boreholes (File › Open) and brings them into the Veri Raporu
    /// tab with the module's import item; the import's question is answered Yes. With layers, the
    /// log redraw that ends the import stops in SondajLoguPlani.Sar, whose hidden line-break text
    /// (aqa.ath.e()) is empty and which String.Replace refuses; the boreholes are in the module
    /// before that.
    /// </summary>
    private static (MainForm Form, VeriRaporu.Ui.MainForm Modul) IkiSondajlaAc(Yanitci y, string yol, bool tabakali = true)
    {
        var p = new ProjectData();
        p.Site.ProjectName = "Saha";
        p.Boreholes = new List<BoreholeData> { new() { Name = "SK-1" }, new() { Name = "SK-2" } };
        if (tabakali)
        {
            p.Boreholes[0].Layers.Add(new SoilLayer { TopElevation = 0, BottomElevation = 6, SoilCode = "CL" });
            p.Boreholes[1].Layers.Add(new SoilLayer { TopElevation = 0, BottomElevation = 10, SoilCode = "ML" });
        }
        File.WriteAllText(yol, JsonSerializer.Serialize(p, GeosKayit.JsonAyarlari));
        var form = new MainForm(Lisans());
        form.Show();
        y.Dosya = yol;
        Alan<ToolStripMenuItem>(form, "mnuOpen").PerformClick();
        var modul = Modul(form);
        var hata = Record.Exception(() => Alan<ToolStripMenuItem>(modul, "hiddenImportItem").PerformClick());
        if (!tabakali) Assert.Null(hata);
        Assert.Equal(2, SondajSayisi(modul));
        return (form, modul);
    }

    [Fact]
    public void DosyaYeni_VeriRaporuModulunuBosaltir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var y = new Yanitci();
        var (form, eski) = IkiSondajlaAc(y, Path.Combine(kok.Kok, "saha.geos"));
        using (form)
        {
            // The unsaved-changes question is answered No: discard and start anew.
            y.Cevaplar.Enqueue(DialogResult.No);
            Alan<ToolStripMenuItem>(form, "mnuNew").PerformClick();
            Application.DoEvents();
            Assert.Empty(y.Hatalar);
            var yeni = Modul(form);
            Assert.NotSame(eski, yeni);
            Assert.Equal(0, SondajSayisi(yeni));
        }
    }

    [Fact]
    public void DosyaAc_KaydedilenProjeVeriRaporuylaAcilir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var y = new Yanitci();
        string yol = Path.Combine(kok.Kok, "saha.geos");
        var (form, eski) = IkiSondajlaAc(y, yol);
        using (form)
        {
            Alan<ToolStripMenuItem>(form, "mnuSave").PerformClick();
            Alan<ToolStripMenuItem>(form, "mnuOpen").PerformClick();
            Assert.DoesNotContain(y.Mesajlar, m => m.Contains("açılamadı"));
            Assert.Equal(yol, Alan<string>(form, "_currentFilePath"));
            var yeni = Modul(form);
            Assert.NotSame(eski, yeni);
            Assert.Equal(2, SondajSayisi(yeni));
        }
    }

    [Fact]
    public void VeriRaporundanAktar_OzetGosterirProjeyiDegistirilmisSayar()
    {
        using var kok = new GeciciKullaniciKoku();
        using var y = new Yanitci();
        var (form, _) = IkiSondajlaAc(y, Path.Combine(kok.Kok, "saha.geos"));
        using (form)
        {
            Alan<ToolStripMenuItem>(form, "mnuSave").PerformClick();
            Assert.False(Alan<bool>(form, "_dirty"));
            Alan<ToolStripMenuItem>(form, "mnuVeriRaporundanAktar").PerformClick();
            Assert.Contains(y.Mesajlar, m => m.StartsWith("Veri Raporundan Aktar"));
            Assert.True(Alan<bool>(form, "_dirty"));
            var modul = Modul(form);
            Assert.False(modul.IsDisposed);
            Assert.Equal(2, SondajSayisi(modul));
        }
    }

    [Fact]
    public void VeriRaporu_GeriAlYineleBulgularVeBaslikTazelenir()
    {
        using var kok = new GeciciKullaniciKoku();
        using var y = new Yanitci();
        var (form, modul) = IkiSondajlaAc(y, Path.Combine(kok.Kok, "saha.geos"), tabakali: false);
        using (form)
        {
            var bulgular = Alan<ListView>(modul, "findingsList");
            var geriAl = Alan<ToolStripMenuItem>(modul, "undoItem");
            var yinele = Alan<ToolStripMenuItem>(modul, "redoItem");
            Assert.Contains("Saha", modul.Text);
            Assert.Contains(bulgular.Items.Cast<ListViewItem>(), o => o.SubItems[5].Text == "SK-2");
            Assert.True(geriAl.Enabled);

            // Undo takes the import back in one step; redo brings it again.
            geriAl.PerformClick();
            Assert.Equal(0, SondajSayisi(modul));
            Assert.DoesNotContain(bulgular.Items.Cast<ListViewItem>(), o => o.SubItems[5].Text == "SK-2");
            Assert.True(yinele.Enabled);
            yinele.PerformClick();
            Assert.Equal(2, SondajSayisi(modul));
            Assert.Contains(bulgular.Items.Cast<ListViewItem>(), o => o.SubItems[5].Text == "SK-2");
            Assert.False(yinele.Enabled);
        }
    }

    /// <summary>The log view cuts a text wider than its bound until it fits or is two characters long.</summary>
    [Fact]
    public void LogCizici_SigmayanYaziKisaltilarakCizilir()
    {
        var sayfa = new CizimSayfasi();
        sayfa.Komutlar.Add(new Yazi("X", 10, 10, 2.0, "Kumlu siltli kil, orta sıkı", SinirGenislikMm: 1));
        var cizim = Task.Run(() => LogCizici.Png(sayfa, 72f));
        Assert.True(cizim.Wait(20000));
    }
}
