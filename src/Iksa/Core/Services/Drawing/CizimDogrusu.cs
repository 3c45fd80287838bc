using System;

namespace Iksa.Core.Services.Drawing;

/// <summary>
/// Salt-okunur .dwg geometri taşıyıcısı — okunan tek bir düz çizgi (LINE) ve bulunduğu katman.
/// </summary>
/// <param name="X1">Çizginin başlangıç X-koordinatı.</param>
/// <param name="Y1">Çizginin başlangıç Y-koordinatı.</param>
/// <param name="X2">Çizginin bitiş X-koordinatı.</param>
/// <param name="Y2">Çizginin bitiş Y-koordinatı.</param>
/// <param name="Katman">Çizginin bulunduğu DWG katmanının adı.</param>
public readonly record struct CizimDogrusu(double X1, double Y1, double X2, double Y2, string Katman)
{
    /// <summary>İki uç nokta arasındaki düz çizgi boyu — <c>Math.Sqrt((X2−X1)²+(Y2−Y1)²)</c>.</summary>
    public double BoyM => Math.Sqrt((X2 - X1) * (X2 - X1) + (Y2 - Y1) * (Y2 - Y1));
}
