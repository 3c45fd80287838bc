namespace QuadeLin.Korelasyon.Ui;

/// <summary>Form yardımcıları.</summary>
internal static class FormYardimci
{
    /// <summary>
    /// Formu bulunduğu ekranın çalışma alanına sığdırır: boyutu alanı aşmaz (en küçük boyutu da
    /// alana çekilir) ve form alanın içinde kalır.
    /// </summary>
    public static void EkranaSigdir(Form form)
    {
        Rectangle alan = Screen.FromControl(form).WorkingArea;
        if (alan.Width <= 0 || alan.Height <= 0)
            return;
        form.MinimumSize = new Size(Math.Min(form.MinimumSize.Width, alan.Width), Math.Min(form.MinimumSize.Height, alan.Height));
        form.Size = new Size(Math.Min(form.Width, alan.Width), Math.Min(form.Height, alan.Height));
        form.Location = new Point(
            Math.Max(alan.Left, Math.Min(form.Left, alan.Right - form.Width)),
            Math.Max(alan.Top, Math.Min(form.Top, alan.Bottom - form.Height)));
    }
}
