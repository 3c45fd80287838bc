namespace QuadeLin.Korelasyon;

/// <summary>
/// Sayısal değeri ondalık göstericiyle biçimli metne çevirir.
/// Hiçbir şey atmaz; NaN / Infinity için "-" döner. Değerin
/// büyüklüğüne göre "f0" … "f5" biçimlerinden birini kullanır.
/// </summary>
public static class Bicim
{
    public static string Sayi(double v)
    {
        if (double.IsNaN(v) || double.IsInfinity(v)) return "-";
        var a = Math.Abs(v);
        // Zero keeps one decimal. For example, 1234.6 gives "1235" and 0.005 gives "0.00500", with
        // the separator taken from the culture.
        var f = a == 0 ? "f1" : a >= 1000 ? "f0" : a >= 100 ? "f1" : a >= 10 ? "f2" : a >= 1 ? "f3" : a >= 0.01 ? "f4" : "f5";
        return v.ToString(f, QuadeLin.Ortak.OrtakDil.Kultur);
    }
}
