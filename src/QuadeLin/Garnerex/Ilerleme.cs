namespace QuadeLin.Garnerex;

/// <summary>
/// Ağır bir işin (motor çözümü, 3B inşa) sürdüğünü üstteki çalışma alanına bildirir.
/// Arayüz kendi başına ilerlememeli — sürdüğüne kanıt olmalı (hazır değil, kanıtlı).
/// </summary>
/// <remarks>
/// Derin zincirlerde her adım kendi aralığını kullanır; alt etkinlik aralığını
/// o adımla sınırlı sayar, zincirin tamamı 0'dan 1'e yürür.
/// </remarks>
public static class Ilerleme
{
    /// <summary>
    /// AsyncLocal gives each async flow its own progress state, so concurrent jobs do not mix their
    /// stacks or reports.
    /// </summary>
    private static readonly AsyncLocal<Durum?> etkin = new AsyncLocal<Durum?>();

    public static IDisposable Baslat(IProgress<(double Oran, string Mesaj)> rapor, CancellationToken iptal)
    {
        etkin.Value = new Durum { Rapor = rapor, Iptal = iptal };
        return new Birakici(() => etkin.Value = null);
    }

    public static IDisposable Asama(double bas, double son, string? ad)
    {
        var durum = etkin.Value;
        // With no active Baslat session, stages are no-ops and return an empty disposer.
        if (durum is null)
            return new Birakici(() => { });

        double ustBas, ustSon;
        string ustAd;
        if (durum.Yigin.Count > 0)
            (ustBas, ustSon, ustAd) = durum.Yigin.Peek();
        else
        { ustBas = 0; ustSon = 1; ustAd = uj.wa.A(); }

        bool adsiz = string.IsNullOrEmpty(ad);
        // Maps the child range into the parent's absolute range. Example: parent 0.2–0.6 with
        // Asama(0.5, 1) pushes 0.4–0.6.
        durum.Yigin.Push((ustBas + ((ustSon - ustBas) * bas), ustBas + ((ustSon - ustBas) * son), adsiz ? ustAd : ad!));

        if (!adsiz)
            durum.Ek = uj.wa.A();

        Bildir(0.0, adsiz ? (string?)null : uj.wa.A());
        // Pop is guarded so a disposal on an empty stack does not throw.
        return new Birakici(() => { if (durum.Yigin.Count > 0) durum.Yigin.Pop(); });
    }

    public static void Bildir(double oran, string? ek = null)
    {
        var durum = etkin.Value;
        if (durum?.Rapor is null) return;

        double ustBas, ustSon;
        string ustAd;
        if (durum.Yigin.Count > 0)
            (ustBas, ustSon, ustAd) = durum.Yigin.Peek();
        else
        { ustBas = 0; ustSon = 1; ustAd = uj.wa.A(); }

        double genel = Math.Clamp(ustBas + ((ustSon - ustBas) * Math.Clamp(oran, 0, 1)), 0, 1);
        if (ek != null) durum.Ek = ek;
        // Throttles reports to steps of at least 0.005 overall. A new note or oran 0 always
        // reports. SonOran starts at -1, so the first report is never dropped.
        if (genel - durum.SonOran < 0.005 && ek == null && oran > 0) return;
        durum.SonOran = genel;
        durum.Rapor.Report((genel, ustAd + (string.IsNullOrEmpty(durum.Ek) ? uj.wa.A() : uj.wa.a() + durum.Ek)));
    }

    /// <summary>Uzun bir işin ortasında çağrılır — iptal butonu boşa basılmasın diye.</summary>
    public static void Denetle() => etkin.Value?.Iptal.ThrowIfCancellationRequested();

    private sealed class Durum
    {
        public IProgress<(double Oran, string Mesaj)>? Rapor;
        public CancellationToken Iptal;
        public readonly Stack<(double Bas, double Son, string Ad)> Yigin = new();
        public double SonOran = -1;
        public string Ek = uj.wa.A();
    }

    private sealed class Birakici : IDisposable
    {
        private Action eylem;

        public Birakici(Action eylem)
        {
            this.eylem = eylem;
        }

        public void Dispose()
        {
            eylem();
        }
    }
}
