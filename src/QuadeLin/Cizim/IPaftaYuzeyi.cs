using System.Collections.Generic;

namespace QuadeLin.Cizim;

/// <summary>
/// Pafta çıktısı için ilkel çizim yüzeyi. Pafta çizimleri şekillerini bu yüzeye besler.
/// Koordinatlar pafta koordinatıdır.
/// </summary>
public interface IPaftaYuzeyi
{
    /// <summary>Bir katmana düz çizgi.</summary>
    void Cizgi(string katman, double x1, double y1, double x2, double y2);

    /// <summary>Bir katmana düz metin.</summary>
    void Metin(string katman, double x, double y, double yukseklik, string metin);
}

/// <summary>
/// Zemin çizimleri için ek ilkel çizim işlemleri sunan pafta yüzeyi.
/// </summary>
public interface IZeminYuzeyi : IPaftaYuzeyi
{
    /// <summary>Adımı <paramref name="adim"/> olan kesik çizgi.</summary>
    void KesikCizgi(string katman, double x1, double y1, double x2, double y2, double adim);

    /// <summary>Verilen noktalardan açık ya da kapalı çokgen.</summary>
    void Cokgen(string katman, IReadOnlyList<(double x, double y)> noktalar, bool kapali);

    /// <summary>Sınırlı dikdörtgen alanda verilen desen ve ölçekle tarama.</summary>
    void Tarama(string katman, double x1, double y1, double x2, double y2, string desen, double olcek);
}

/// <summary>
/// Text heights in millimetres, from headings down to notes. Const values are copied into calling
/// assemblies at compile time, so a change takes effect there only after those assemblies are
/// rebuilt.
/// </summary>
public static class YaziMm
{
    // Pafta yazı yükseklikleri (mm).
    public const double Baslik    = 5.0;  // başlıklar
    public const double AltBaslik = 3.5;  // alt başlıklar
    public const double Normal    = 2.5;  // normal yazı
    public const double Kucuk     = 1.8;  // notlar
}
