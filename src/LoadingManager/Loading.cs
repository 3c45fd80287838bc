/*
 * Once shown, the form reports progress, prepares the device fingerprint and public key, and then
 * verifies the stored session with the server. On success it sets Result. If no session is stored,
 * or the error code clears the local session, it sets NeedLogin. Any other outcome closes the form
 * with neither one set. Transient failures offer a retry loop that re-verifies the same stored
 * session.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using GeoShared;

namespace LoadingManager;

/// <summary>
/// Licence gatekeeper: loads the session and verifies the licence with the server.
/// </summary>
public partial class Loading : Form
{
    public LicenseSession? Result { get; private set; }
    public bool NeedLogin { get; private set; }

    private ProgressBar progressBar;
    private Label label1;
    private Panel panel1;
    private Label Durum;

    public Loading()
    {
        InitializeComponent();
        // Verification starts only after the form is displayed, so the progress updates appear on
        // screen.
        Shown += async (_, _) => await RunAsync();
    }

    private void SetProgress(int value, string text)
    {
        progressBar.Value = value;
        Durum.Text = GeoCeviri.T(text);
        // Refresh repaints the label at once, because the steps that follow may run before the
        // message loop repaints it.
        Durum.Refresh();
    }

    private async Task RunAsync()
    {
        try
        {
            SetProgress(5, GeoShared.GeoCeviri.SurecBaslatiliyor);

            SetProgress(15, GeoShared.GeoCeviri.CihazKimligiAliniyor);
            // The fingerprint and key values are thrown away; the calls are awaited only so that
            // they finish before the session check.
            _ = await MachineFingerprint.GetAsync();

            _ = await Task.Run(DeviceKey.PublicKeyBase64);
            SetProgress(50, GeoShared.GeoCeviri.AnahtarHazirlaniyor);

            var stored = SessionStore.Load();
            if (stored == null)
            {
                NeedLogin = true;
                SetProgress(100, GeoShared.GeoCeviri.GirisEkraninaYonlendiriliyor);
                Close();
                return;
            }

            while (true)
            {
                SetProgress(65, GeoShared.GeoCeviri.OturumOkunuyor);

                var res = await GeoApi.VerifyAsync(stored);

                SetProgress(70, GeoShared.GeoCeviri.SunucuyaBaglaniliyor);
                if (res.Ok && res.Data != null)
                {
                    SetProgress(85, GeoShared.GeoCeviri.HesapKontroluTamamlaniyor);
                    SetProgress(90, GeoShared.GeoCeviri.OturumHazirlaniyor);
                    Result = new LicenseSession(stored, res.Data);
                    SetProgress(100, GeoShared.GeoCeviri.UygulamaAciliyor);
                    Close();
                    return;
                }
                // A failure counts as transient when it is flagged so, or when its code is ET or
                // OFFLINE. In that case the stored session is kept.
                var gecici = res.Transient || res.Code == "ET" || res.Code == "OFFLINE";
                if (gecici)
                {
                    // Ağ/süre gibi geçici hatada oturumu silmiyoruz; yeniden dene veya bağlantıyı kontrol et.
                    var dr = MessageBox.Show(this,
                        GeoMessages.Tr(res.Code, res.Message),
                        GeoCeviri.AgBaglantisi,
                        MessageBoxButtons.RetryCancel,
                        MessageBoxIcon.Warning);
                    if (dr == DialogResult.Retry)
                        continue;
                    Close();
                    return;
                }

                // Only codes for which ClearsLocalSession is true delete the stored session and
                // lead to the login form. Other codes show the message and close.
                if (GeoMessages.ClearsLocalSession(res.Code))
                {
                    SessionStore.Clear();
                    MessageBox.Show(this, GeoMessages.Tr(res.Code, res.Message));
                    NeedLogin = true;
                }
                else
                    MessageBox.Show(this, GeoMessages.Tr(res.Code, res.Message));
                Close();
                return;
            }
        }
        catch (Exception ex)
        {
            // An exception shows its message and closes the form with Result left unset.
            MessageBox.Show(this, GeoCeviri.K(GeoShared.GeoCeviri.HataTemasMesaji, ex.Message));
            Close();
        }
    }
}
