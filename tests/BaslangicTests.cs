/*
 * Checks the steps the program runs before its main window. It stores, loads and clears the saved
 * session, expires a licence session, runs the gate with no session, and drives the login window's
 * buttons and remember-me prefill. It also checks interface translation from a JSON dictionary and
 * the user-folder and drawing-scale settings. SessionStore, the remember-me file and OrtakDil are
 * shared, process-wide state, so each test sets them up itself and several restore them
 * afterwards.
 */
using BrireVio;
using GeoShared;
using LoadingManager;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using Xunit;

namespace BrireVio.Tests;

/// <summary>What the program's start runs before its main window.</summary>
[Collection("Genel")]
public class BaslangicTests
{
    [Fact]
    public void OturumDeposuKaydedileniGeriVerirVeSiler()
    {
        SessionStore.Save(new StoredSession("a@b.c", "belirtec-1"));
        var yuklenen = SessionStore.Load();
        Assert.NotNull(yuklenen);
        Assert.Equal("a@b.c", yuklenen!.Email);
        Assert.Equal("belirtec-1", yuklenen.SessionToken);
        SessionStore.Clear();
        Assert.Null(SessionStore.Load());
    }

    /// <summary>
    /// A session with 6 s left must fire ExpiringSoon exactly once, then Ended with SessionExpired,
    /// then report 0 remaining.
    /// </summary>
    [Fact]
    public void LisansOturumuKalanSureyiVerirUyarirVeBiter()
    {
        SessionStore.Save(new StoredSession("a@b.c", "t"));
        var oturum = new LicenseSession(new StoredSession("a@b.c", "t"),
            new SessionInfo { SessionRemainingSec = 6, HeartbeatIntervalSec = 120, Role = "user" });
        // Between construction and this read, up to a second may pass, so 5 is accepted as well as
        // 6.
        Assert.InRange(oturum.RemainingSec, 5, 6);
        int uyari = 0;
        LicenseEndedEventArgs? son = null;
        oturum.ExpiringSoon += (_, _) => uyari++;
        oturum.Ended += (_, e) => son = e;
        oturum.Start();
        // Waits up to 20 s for Ended, well beyond the 6 s left, so a slow test run does not fail
        // the wait.
        Assert.True(Yansima.Bekle(() => son != null, 20000));
        Assert.Equal(1, uyari);
        Assert.Equal(LicenseEndReason.SessionExpired, son!.Reason);
        Assert.Equal(GeoCode.SessionExpired, son.Code);
        Assert.Equal(0, oturum.RemainingSec);
        // An expired session also clears the stored one.
        Assert.Null(SessionStore.Load());
    }

    [Fact]
    public void KapiKimseyiAlmazVeMesajVerir()
    {
        // With no stored session, Gate.Run returns null and shows at least one message.
        SessionStore.Clear();
        using var kapatici = new MesajKapatici();
        var oturum = Gate.Run();
        Assert.Null(oturum);
        Assert.NotEmpty(kapatici.Metinler);
    }

    [Fact]
    public void GirisPenceresiBosAlanlariVeBasarisizGirisiMesajlaReddeder()
    {
        using var kapatici = new MesajKapatici();
        using var giris = new Login();
        giris.Show();
        var eposta = Yansima.Alan<TextBox>(giris, "emailTextBox");
        var sifre = Yansima.Alan<TextBox>(giris, "passwordTextBox");
        var girisDugmesi = Yansima.Alan<Button>(giris, "button1");
        var unuttumDugmesi = Yansima.Alan<Button>(giris, "button2");

        // Empty fields are refused before any sign-in attempt, with a message that carries the
        // code Geo.l01.
        eposta.Text = ""; sifre.Text = "";
        girisDugmesi.PerformClick();
        Assert.True(Yansima.Bekle(() => kapatici.Metinler.Count == 1));
        Assert.Contains("Geo.l01", kapatici.Metinler[0]);

        eposta.Text = "a@b.c"; sifre.Text = "gizli";
        girisDugmesi.PerformClick();
        // The failed sign-in shows a second message. Waiting for Enabled as well ensures the
        // attempt has finished and the button has been re-enabled.
        Assert.True(Yansima.Bekle(() => kapatici.Metinler.Count == 2 && girisDugmesi.Enabled));
        Assert.Null(giris.Result);

        // The forgot-password button also ends in a message and leaves Result null.
        unuttumDugmesi.PerformClick();
        Assert.True(Yansima.Bekle(() => kapatici.Metinler.Count == 3 && unuttumDugmesi.Enabled));
        Assert.Null(giris.Result);
    }

    [Fact]
    public void BeniHatirlaEpostayiSonrakiAcilistaDoldurur()
    {
        string klasor = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            GeoBranding.DataFolder, GeoBranding.AppDirAll);
        Directory.CreateDirectory(klasor);
        string dosya = Path.Combine(klasor, "Remember_for_LoadingManager.txt");
        // The file's first line is the email the Login window fills in on opening.
        File.WriteAllLines(dosya, new[] { "kayitli@ornek.com", "sifre" });
        try
        {
            using var giris = new Login();
            giris.Show();
            Assert.Equal("kayitli@ornek.com", Yansima.Alan<TextBox>(giris, "emailTextBox").Text);
        }
        finally { File.Delete(dosya); }
    }

    [Fact]
    public void DilUygulayiciFormunDenetimleriniCevirir()
    {
        using var kok = new GeciciKullaniciKoku();
        Directory.CreateDirectory(OrtakKullaniciKoku.Conf);
        // Writes an English dictionary into the temporary conf folder before switching the
        // language, so Ayarla and Uygula read it from there.
        File.WriteAllText(Path.Combine(OrtakKullaniciKoku.Conf, "dil.en.json"), "{\"Hesapla\":\"Calculate\",\"Zemin\":\"Soil\"}");
        using var form = new Form { Text = "Zemin" };
        var dugme = new Button { Text = "Hesapla" };
        form.Controls.Add(dugme);
        OrtakDil.Ayarla(ArayuzDili.Ingilizce, false);
        try
        {
            // Uygula translates the form's own Text as well as its child controls. Geri maps an
            // English text back to its Turkish key.
            OrtakDilUygulayici.Uygula(form);
            Assert.Equal("Calculate", dugme.Text);
            Assert.Equal("Soil", form.Text);
            Assert.Equal("Hesapla", OrtakDil.Geri("Calculate"));
        }
        finally { OrtakDil.Ayarla(ArayuzDili.Turkce, false); }
    }

    [Fact]
    public void KullaniciKlasorleriVeCizimOlcekleri()
    {
        using var kok = new GeciciKullaniciKoku();
        // The conf folder must resolve under the temporary root, and the templates folder must
        // exist.
        GeoGurur.AcilistaHazirla(7);
        Assert.Equal(Path.Combine(kok.Kok, "conf"), GeoGurur.Conf);
        Assert.True(Directory.Exists(GeoGurur.Sablonlar));
        string eski = Path.Combine(OrtakKullaniciKoku.Temp, "eski.tmp");
        File.WriteAllText(eski, "x");
        // The file's write time is set 30 days back, so the second AcilistaHazirla(7) call removes
        // it from the temp folder.
        File.SetLastWriteTime(eski, DateTime.Now.AddDays(-30));
        GeoGurur.AcilistaHazirla(7);
        Assert.False(File.Exists(eski));

        // Kaydet stores 100/10/200 and Uygula then sets 50/25/50. Only if Yukle reads the stored
        // values back does StandartOlcek show 100/10/200.
        CizimOlcekAyari.Kaydet(100, 10, 200);
        CizimOlcekAyari.Uygula(50, 25, 50);
        CizimOlcekAyari.Yukle();
        Assert.Equal((100, 10, 200), (StandartOlcek.Plan, StandartOlcek.Detay, StandartOlcek.Kesit));
        // Sets the scales back to the values applied before loading, so later tests do not see the
        // saved ones.
        CizimOlcekAyari.Uygula(50, 25, 50);
    }
}
