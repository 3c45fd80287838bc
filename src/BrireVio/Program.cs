/*
 * Starts the desktop application in a single instance per session, with a Turkish default culture.
 * Global exception handling, language hooks and user-data notices are set up before the license
 * gate runs. Steps that are not required are wrapped in empty catches, so their failure does not
 * stop startup. The main form opens only after the gate returns a session. The mutex is released
 * on every exit path.
 */
using System.Globalization;
using QuadeLin.Ortak;
using BrireVio.Models;
using GeoShared;

namespace BrireVio;

internal static class Program
{
    [STAThread]
    private static void Main()
    {
        // A Local\ name scopes the mutex to the user session. createdNew is false when another
        // instance in that session already holds it.
        Mutex localMutex = new Mutex(true, @"Local\BrireVio.ONERINGTORULETHEMALL", out bool createdNew);
        try
        {
            if (!createdNew)
            {
                MessageBox.Show("Program zaten açık.");
                return;
            }

            // Set before any form exists, so every thread formats with a comma decimal, which
            // NumericEntry relies on through CurrentCulture.
            var trCulture = CultureInfo.GetCultureInfo("tr-TR");
            CultureInfo.DefaultThreadCurrentCulture = trCulture;
            CultureInfo.DefaultThreadCurrentUICulture = trCulture;

            ApplicationConfiguration.Initialize();

            try { GeoGurur.AcilistaHazirla(7); } catch { }

            // UI-thread exceptions go to ThreadException instead of ending the process. This has
            // to be set before any form is created.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

            Application.ThreadException += (_, args) => { ShowUiException(args.Exception); };
            AppDomain.CurrentDomain.UnhandledException += (_, args) =>
            {
                _ = args.ExceptionObject as Exception;
            };

            try { QuadeLin.Ortak.OrtakDilUygulayici.KuresalBaslat(); } catch { }

            try
            {
                GeoShared.GeoCeviri.MetinKancasi = static s => QuadeLin.Ortak.OrtakDil.Metin(s);
                GeoShared.GeoCeviri.KalipKancasi = static (k, a) => QuadeLin.Ortak.OrtakDil.K(k, a);
            }
            catch { }

            LicenseSession session;
            try
            {
                var kokSorun = OrtakKullaniciKoku.Sorun;
                if (!string.IsNullOrEmpty(kokSorun))
                    Mesaj.Show(kokSorun,
                        OrtakDil.Sec("Kullanıcı verisi konumu", "User data location"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The moved-data notice appears only when GeoGurur.SonTasima is non-null.
                var tasimaBilgisi = GeoGurur.SonTasima == null
                    ? null
                    : OrtakKullaniciKoku.TasimaMesaji(GeoGurur.SonTasima);
                if (!string.IsNullOrEmpty(tasimaBilgisi))
                    Mesaj.Show(tasimaBilgisi,
                        OrtakDil.Sec("Ayarlar ve şablonlar taşındı", "Settings and templates moved"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch { }

            CizimOlcekAyari.Yukle();

            // A null session means the gate did not admit the user. Returning lets finally release
            // the mutex.
            session = LoadingManager.Gate.Run();
            if (session == null)
            {
                return;
            }

            Application.Run(new MainForm(session));
        }
        finally
        {
            localMutex?.Dispose();
        }
    }

    /// <summary>
    /// Arayüz işlemi sırasında oluşan istisnayı kullanıcıya bildirir; program açık kalır.
    /// </summary>
    private static void ShowUiException(Exception exception)
    {
        const string mesaj =
            "Bu işlem için gerekli veriler henüz girilmemiş olabilir " +
            "veya beklenmeyen bir arayüz hatası oluştu.\r\n\r\n" +
            "Program açık kalacak; ilgili işlem iptal edildi. " +
            "Verileri tamamlayıp tekrar deneyebilirsiniz.\r\n\r\n" +
            "Teknik ayrıntı: ";

        try
        {
            // Shows the exception type and message so the user can report it. The program keeps
            // running.
            Mesaj.Show(mesaj + exception.GetType().Name + ": " + exception.Message, "İşlem Tamamlanamadı",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        catch { /* Mesaj kutusu da açılamazsa yapılacak bir şey kalmadı. */ }
    }

}
