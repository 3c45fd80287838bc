namespace KazikTemelleri.Ui;

public sealed partial class IlerlemePenceresi
{
    /// <summary>
    /// İşi arka planda koşturur, ilerlemeyi modal pencerede gösterir. İş bildirim geri çağrısı ve
    /// iptal belirteci alır; pencere kapatılmak istenirse iptal istenir ve iş bitene kadar beklenir.
    /// İptal edilen koşuda varsayılan değer döner (<see cref="SonKosumIptalEdildi"/>); işin
    /// fırlattığı hata çağırana yeniden fırlatılır.
    /// </summary>
    public static T? Kostur<T>(
        System.Windows.Forms.IWin32Window? sahip,
        string baslik,
        System.Func<System.Action<int, string>, System.Threading.CancellationToken, T> is_)
    {
        sonKosumIptalEdildi = false;
        using var pencere = new IlerlemePenceresi(baslik);
        T? sonuc = default;
        System.Exception? hata = null;
        var belirtec = pencere.iptalKaynagi.Token;
        var gorev = System.Threading.Tasks.Task.Run(() =>
        {
            try { sonuc = is_(pencere.Bildir, belirtec); }
            catch (System.Exception e) { hata = e; }
        });
        gorev.ContinueWith(_ =>
        {
            pencere.IsBittiIsaretle();
            try { pencere.BeginInvoke(new System.Action(() => { try { pencere.Close(); } catch { } })); } catch { }
        });
        pencere.Shown += (_, _) => { if (gorev.IsCompleted) { pencere.IsBittiIsaretle(); pencere.Close(); } };
        pencere.ShowDialog(sahip);
        gorev.Wait();
        sonKosumIptalEdildi = belirtec.IsCancellationRequested;
        if (hata is System.OperationCanceledException) { sonKosumIptalEdildi = true; return default; }
        if (hata != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(hata).Throw();
        return sonKosumIptalEdildi ? default : sonuc;
    }
}
