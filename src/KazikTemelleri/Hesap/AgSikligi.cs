namespace KazikTemelleri.Hesap;

/// <summary>Kazık boyuna göre sayısal ağ sıklığı (düğüm / parça / eleman sayısı).</summary>
public static class AgSikligi
{
    /// <summary>Yanal çözüm düğümü: yaklaşık 0,25 m aralık; en az 21, en çok 401.</summary>
    public static int YanalDugum(double boyM) => Math.Clamp((int)Math.Ceiling(Math.Max(0.0, boyM) / 0.25) + 1, 21, 401);

    /// <summary>Eksenel (t-z) parça: yaklaşık 0,5 m; en az 8, en çok 200.</summary>
    public static int EksenelParca(double boyM) => Math.Clamp((int)Math.Ceiling(Math.Max(0.0, boyM) / 0.5), 8, 200);

    /// <summary>Kiriş elemanı: yaklaşık 0,25 m; en az 20, en çok 400.</summary>
    public static int KirisEleman(double boyM) => Math.Clamp((int)Math.Ceiling(Math.Max(0.0, boyM) / 0.25), 20, 400);
}
