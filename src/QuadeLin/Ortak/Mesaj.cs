/*
 * Wraps WinForms MessageBox.Show so that message and caption text pass through OrtakDil.Metin
 * before display, while owner, buttons, icon and default button pass through unchanged. The Goster
 * overloads forward one-to-one to the matching Show overloads, so translation happens in one
 * place. Two helpers build warning dialogs: one appends a failed step name and an exception
 * message, the other shows a warning only when OrtakSessizHata.Kaydet returns true for its key and
 * swallows any failure.
 */
namespace QuadeLin.Ortak;

/// <summary>
/// Ortak mesaj kutusu: MessageBox.Show ile bire bir aynı aşırı yüklemeler; ileti ve başlık
/// <see cref="OrtakDil.Metin"/> ile etkin dile çevrilir, öbür değerler olduğu gibi geçer.
/// </summary>
public static class Mesaj
{
    /// <summary>
    /// Used for message, caption and step text only. Exception messages are appended without going
    /// through it.
    /// </summary>
    private static string M(string s) => OrtakDil.Metin(s);

    /// <summary>
    /// Each Show overload returns the DialogResult from MessageBox.Show unchanged, so callers can
    /// branch on the button pressed.
    /// </summary>
    public static DialogResult Show(string message) => MessageBox.Show(M(message));
    public static DialogResult Show(string message, string caption) => MessageBox.Show(M(message), M(caption));
    public static DialogResult Show(string message, string caption, MessageBoxButtons buttons) => MessageBox.Show(M(message), M(caption), buttons);
    public static DialogResult Show(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(M(message), M(caption), buttons, icon);
    public static DialogResult Show(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(M(message), M(caption), buttons, icon, defaultButton);
    public static DialogResult Show(IWin32Window? owner, string message) => MessageBox.Show(owner, M(message));
    public static DialogResult Show(IWin32Window? owner, string message, string caption) => MessageBox.Show(owner, M(message), M(caption));
    public static DialogResult Show(IWin32Window? owner, string message, string caption, MessageBoxButtons buttons) => MessageBox.Show(owner, M(message), M(caption), buttons);
    public static DialogResult Show(IWin32Window? owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, M(message), M(caption), buttons, icon);
    public static DialogResult Show(IWin32Window? owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(owner, M(message), M(caption), buttons, icon, defaultButton);

    /// <summary>
    /// Forwards without calling M itself, which keeps the text from being passed through
    /// OrtakDil.Metin twice.
    /// </summary>
    public static DialogResult Goster(string message) => Show(message);
    public static DialogResult Goster(string message, string caption) => Show(message, caption);
    public static DialogResult Goster(string message, string caption, MessageBoxButtons buttons) => Show(message, caption, buttons);
    public static DialogResult Goster(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => Show(message, caption, buttons, icon);
    public static DialogResult Goster(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => Show(message, caption, buttons, icon, defaultButton);
    public static DialogResult Goster(IWin32Window? owner, string message) => Show(owner, message);
    public static DialogResult Goster(IWin32Window? owner, string message, string caption) => Show(owner, message, caption);
    public static DialogResult Goster(IWin32Window? owner, string message, string caption, MessageBoxButtons buttons) => Show(owner, message, caption, buttons);
    public static DialogResult Goster(IWin32Window? owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => Show(owner, message, caption, buttons, icon);
    public static DialogResult Goster(IWin32Window? owner, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => Show(owner, message, caption, buttons, icon, defaultButton);

    /// <summary>
    /// Uyarı simgeli, tek düğmeli ileti: başarısız adımı ve hatanın iletisini iletinin altına ekler.
    /// </summary>
    public static DialogResult Show(IWin32Window? owner, string message, string caption, string adim, Exception ex)
        => MessageBox.Show(owner, M(message) + Environment.NewLine + M(adim) + ": " + ex.Message, M(caption), MessageBoxButtons.OK, MessageBoxIcon.Warning);
    /// <summary>
    /// ex must be non-null, because the Show overload it calls reads ex.Message directly. For
    /// message "A", step "B" and ex.Message "C", the text reads "A", a newline, then "B: C", with A
    /// and B translated.
    /// </summary>
    public static DialogResult Goster(IWin32Window? owner, string message, string caption, string adim, Exception ex) => Show(owner, message, caption, adim, ex);

    /// <summary>Uyarı simgeli, tek düğmeli ileti.</summary>
    public static DialogResult Uyari(string message, string caption) => Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);

    /// <summary>
    /// Hatayı günlüğe yazar; aynı anahtar için ilk kez görülüyorsa (OrtakSessizHata.Kaydet true
    /// dönerse) kullanıcıya bir kez uyarı gösterir. Günlük ya da gösterim hatası yutulur.
    /// </summary>
    public static void BirKezUyar(IWin32Window? owner, string anahtar, string messageTr, string messageEn, Exception? ex)
    {
        // The empty catch hides exceptions from Kaydet, from OrtakDil.Sec and from
        // MessageBox.Show, so the caller never sees a failure here.
        try
        {
            // Kaydet receives the Turkish text whatever the active language is. When it returns
            // false, nothing is shown.
            if (!OrtakSessizHata.Kaydet(anahtar, messageTr, ex)) return;
            // Picks the Turkish or English text with OrtakDil.Sec rather than passing it through
            // Metin. The exception message goes on a new line, or nothing is added when ex is
            // null.
            string message = OrtakDil.Sec(messageTr, messageEn) + (ex == null ? string.Empty : Environment.NewLine + ex.Message);
            // The caption is also chosen by Sec, and the dialog always has one OK button and a
            // warning icon.
            MessageBox.Show(owner, message, OrtakDil.Sec("Uyarı", "Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Unlike the two-argument Uyari, which always shows its dialog, this overload shows at most
    /// what BirKezUyar allows for the given key.
    /// </summary>
    public static void Uyari(IWin32Window? owner, string anahtar, string messageTr, string messageEn, Exception? ex)
        => BirKezUyar(owner, anahtar, messageTr, messageEn, ex);
}
