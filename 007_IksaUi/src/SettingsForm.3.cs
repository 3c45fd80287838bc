using Iksa.Core.Services;

namespace Iksa.Ui;

public sealed partial class SettingsForm : Form
{
    /// <summary>
    /// Rounds the percentage share up, raises it to at least enAz, then caps it at toplam. With 40
    /// and 10% it gives 4; with enAz 5 it gives 5; with toplam 3 it gives 3, even though enAz is
    /// higher.
    /// </summary>
    internal static int A(int toplam, double yuzde, int enAz) => Math.Min(toplam, Math.Max(enAz, (int)Math.Ceiling(toplam * yuzde / 100.0)));

    private static readonly int[] apj = { 8, 10, 12, 14, 16, 18, 20, 22, 25, 28, 32 };

    private static readonly (string ba, string bb, string bc)[] apo =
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
    /// aua is editable only while atz is checked.
    /// </summary>
    private void B(object? sender, EventArgs e) => ((Control)aua).Enabled = atz.Checked;

    /// <summary>
    /// att switches between atu and ats, so exactly one of them is enabled.
    /// </summary>
    private void b(object? sender, EventArgs e)
    {
        ((Control)atu).Enabled = att.Checked;
        ((Control)ats).Enabled = !att.Checked;
    }

    /// <summary>
    /// These handlers do nothing but rerun A(), so any of the bound controls changing refreshes the
    /// same state.
    /// </summary>
    private void C(object? sender, EventArgs e) => A();
    private void c(object? sender, EventArgs e) => A();

    private static readonly double[] app = { 10, 15, 20, 25 };
    private static readonly double[] apq = { 1, 2, 3, 4, 5 };

    private void D(object? sender, EventArgs e) => A();

    private void d(object? sender, EventArgs e) => A();

    private void E(object? sender, EventArgs e) => A();
}
