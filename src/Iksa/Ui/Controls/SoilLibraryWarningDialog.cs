namespace Iksa.Ui.Controls;

/// <summary>
/// Zemin kütüphanesi açılırken gösterilen EN-1997 / ulusal ek uyarısı. Onay kutucuğu
/// işaretlenip kapatılırsa bu durum ayarlara kaydedilir ve uyarı bir daha gösterilmez.
/// </summary>
public sealed partial class SoilLibraryWarningDialog : System.Windows.Forms.Form
{
    private const int COUNTDOWN_SECONDS = 5;

    private int _remaining = COUNTDOWN_SECONDS;

    private readonly System.Windows.Forms.Timer _timer = new();

    private SoilLibraryWarningDialog()
    {
        InitializeComponent();
        _confirmButton.Text = Iksa.Core.Services.Dil.C("Anladım ({0})", _remaining);
        DilUygulayici.Uygula(this);
        _timer.Interval = 1000;
        _timer.Tick += TimerTick;
        _timer.Start();
        // Stops the ticks once the form closes so no Tick touches the closed form.
        FormClosed += (_, _) => _timer.Stop();
    }

    /// <summary>
    /// Uyarı daha önce onaylanmamışsa diyaloğu gösterir; onay düğmesi geri sayım
    /// bitene kadar devre dışıdır. Kutucuk işaretliyse onay ayarlara kaydedilir.
    /// </summary>
    public static void ShowIfNeeded(System.Windows.Forms.IWin32Window? owner = null)
    {
        var settings = Iksa.Core.Services.GlobalSettings.Load();
        if (settings.SoilLibraryWarningAcknowledged)
        {
            return;
        }

        using var dialog = new SoilLibraryWarningDialog();
        dialog.ShowDialog(owner);
        // Only the checkbox decides here. Closing with the title bar X still saves the
        // acknowledgement if the box is checked.
        if (!dialog.acknowledgeCheckBox.Checked)
        {
            return;
        }

        settings.SoilLibraryWarningAcknowledged = true;
        settings.Save();
    }

    private void TimerTick(object? sender, System.EventArgs e)
    {
        // Decrement first: with 5 seconds the text shows 4, 3, 2, 1 on the first four ticks, and
        // the button is enabled on the fifth, about 5 s after opening.
        _remaining--;
        if (_remaining > 0)
        {
            _confirmButton.Text = Iksa.Core.Services.Dil.C("Anladım ({0})", _remaining);
            return;
        }

        _timer.Stop();
        _confirmButton.Text = Iksa.Core.Services.Dil.C("Tamam");
        _confirmButton.Enabled = true;
        _confirmButton.Focus();
    }
}
