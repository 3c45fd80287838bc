using KazikTemelleri.Hesap;
namespace KazikTemelleri.Hesap;

/// <summary>
/// Üçgen kazık radye için ağ açıklığı sınırları: red ve uyarı eşikleri.
/// </summary>
public static class RadyeAgSinirlari
{
    /// <summary>SERT alt sınır: bundan küçük ağ ızgarası REDDEDİLİR.</summary>
    public const double SertAltSinirM = 0.25;
    /// <summary>UYARI eşiği: bundan küçük ama SERTIN üstünde — mühendis uyarılı kabul edebilir.</summary>
    public const double UyariEsigiM = 0.50;

    /// <summary>Uyarı durumunda gösterilen sabit metin.</summary>
    public const string UyariMetni = "ANALİZ ÇOK UZUN SÜREBİLİR — LÜTFEN DİKKAT.";

    /// <summary>
    /// The tolerance keeps exactly 0.25 m, or a value rounded just under it, from being rejected.
    /// </summary>
    public static bool Reddedilir(double agM) => agM < SertAltSinirM - 1e-9;
    /// <summary>
    /// Warns only from 0.25 up to, but not including, 0.50 (0.30 warns). A rejected spacing never
    /// also warns.
    /// </summary>
    public static bool UyariGerekir(double agM) => !Reddedilir(agM) && agM < UyariEsigiM - 1e-9;

    public static string RedMetni(double agM) =>
        $"seçilen ağ ızgarası çok sık ({agM:F2} m < {SertAltSinirM:F2} m) — K(r) periodu geçerlilik " +
        "bandının dışında kalıyor, sonuç ağa BAĞIMLI oluyor. Daha seyrek ızgara (ör. " +
        $"{SertAltSinirM:F2} m+) kullanın.";
}
