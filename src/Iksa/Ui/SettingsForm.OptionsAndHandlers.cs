using Iksa.Core.Services;

namespace Iksa.Ui;

public sealed partial class SettingsForm : Form
{
    /// <summary>
    /// Rounds the percentage share up, raises it to at least enAz, then caps it at toplam. With 40
    /// and 10% it gives 4; with enAz 5 it gives 5; with toplam 3 it gives 3, even though enAz is
    /// higher.
    /// </summary>
    internal static int GerekliDeneySayisi(int toplam, double yuzde, int enAz) => Math.Min(toplam, Math.Max(enAz, (int)Math.Ceiling(toplam * yuzde / 100.0)));

    private static readonly int[] barDiametersMm = { 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32 };

    private static readonly (string Key, string Label, string Category)[] diameterOptions =
    {
        ("Tümsek A", Iksa.Core.Localization.Strings.adz, Iksa.Core.Localization.Strings.adv),
        ("Tümsek B", Iksa.Core.Localization.Strings.ady, Iksa.Core.Localization.Strings.adv),
        ("Ankraj W I", Iksa.Core.Localization.Strings.adx, Iksa.Core.Localization.Strings.adw),
        ("Ankraj W II", Iksa.Core.Localization.Strings.aea, Iksa.Core.Localization.Strings.adw),
        ("Ankraj VI I", Iksa.Core.Localization.Strings.adv2, Iksa.Core.Localization.Strings.adu),
        ("Ankraj VI II", Iksa.Core.Localization.Strings.adw2, Iksa.Core.Localization.Strings.adu),
        ("Ankraj VI III", Iksa.Core.Localization.Strings.adx2, Iksa.Core.Localization.Strings.adu),
        ("Ankraj VI IV", Iksa.Core.Localization.Strings.ady2, Iksa.Core.Localization.Strings.adu),
        ("Ankraj VI V", Iksa.Core.Localization.Strings.adz2, Iksa.Core.Localization.Strings.adu),
        ("Ankraj VI VI", Iksa.Core.Localization.Strings.aea2, Iksa.Core.Localization.Strings.adu)
    };

    /// <summary>
    /// numAnkAdmBoyOrani is editable only while chkAnkAdmBoyUz is checked.
    /// </summary>
    private void chkAnkAdmBoyUz_CheckedChanged(object? sender, EventArgs e) => ((Control)numAnkAdmBoyOrani).Enabled = chkAnkAdmBoyUz.Checked;

    /// <summary>
    /// chkBindeVersiyon switches between numBindeGecerli and numVersiyonAsgari, so exactly one of them is enabled.
    /// </summary>
    private void chkBindeVersiyon_CheckedChanged(object? sender, EventArgs e)
    {
        ((Control)numBindeGecerli).Enabled = chkBindeVersiyon.Checked;
        ((Control)numVersiyonAsgari).Enabled = !chkBindeVersiyon.Checked;
    }

    /// <summary>
    /// These handlers do nothing but rerun AnkrajDeneyProgramiOzetiniCiz(), so any of the bound controls changing refreshes the
    /// same state.
    /// </summary>
    private void cmbAnkDeney_SelectedIndexChanged(object? sender, EventArgs e) => AnkrajDeneyProgramiOzetiniCiz();
    private void cmbAnkKokZemin_SelectedIndexChanged(object? sender, EventArgs e) => AnkrajDeneyProgramiOzetiniCiz();

    private static readonly double[] ustSinirYuzdeleri = { 10, 15, 20, 25 };
    private static readonly double[] enAzOranYuzdeleri = { 1, 2, 3, 4, 5 };

    private void cmbIzlence_SelectedIndexChanged(object? sender, EventArgs e) => AnkrajDeneyProgramiOzetiniCiz();

    private void cmbStaytasKati_SelectedIndexChanged(object? sender, EventArgs e) => AnkrajDeneyProgramiOzetiniCiz();

    private void numAnkAdet_ValueChanged(object? sender, EventArgs e) => AnkrajDeneyProgramiOzetiniCiz();

    /// <summary>One load step of the test programme: its number and load ratio.</summary>
    private static string KademeMetni(DeneyKademesi kademe) => $"{kademe.No}: {kademe.YukOrani:0.##}";

    /// <summary>The controls placed at or below the notes' top (Y 384) move down with the notes.</summary>
    private static bool NotlarinAltindaMi(Control kontrol) => kontrol.Top >= 384;

    private static int KontrolUstu(Control kontrol) => kontrol.Top;

    /// <summary>
    /// Moves the controls so the highest of them sits 8 px under the notes; kaydirma carries the
    /// offset already applied, so each call moves them only by the change.
    /// </summary>
    private static void KontrolleriNotlarinAltinaKaydir(List<Control> kontroller, int ilkUst, Label notlar, ref int kaydirma)
    {
        int gereken = Math.Max(0, notlar.Bottom + 8 - ilkUst);
        int fark = gereken - kaydirma;
        if (fark == 0) return;
        foreach (Control kontrol in kontroller)
            kontrol.Top += fark;
        kaydirma = gereken;
    }

    /// <summary>
    /// Called with the loaded settings after the soil-friction page is filled; the page holds no
    /// yield-action text of its own (gap: its text is not in the repository).
    /// </summary>
    private void AkmaEyelemMetnuKur(GlobalSettings ayarlar)
    {
    }
}
