namespace VeriRaporu.Ui;

/// <summary>
/// Arayüz kitaplığının küresel başlatmasını tek noktadan çağırır.
/// </summary>
public static class DilBaslatici
{
    /// <summary>
    /// Global setup only. Each form's own decoration is done in its Load handler.
    /// </summary>
    public static void KuresalBaslat() => Dialogs.FormDecorator.um();
}
