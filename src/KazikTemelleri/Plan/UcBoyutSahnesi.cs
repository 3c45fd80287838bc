using System;
using System.Collections.Generic;

namespace KazikTemelleri.Plan;

/// <summary>Sahneye giren 3B nokta — 3-koordinatlı.</summary>
public readonly struct Nk3(double x, double y, double z)
{
    public double X { get; } = x;
    public double Y { get; } = y;
    public double Z { get; } = z;
}

/// <summary>
/// Bir yüz — köşeler, Tur, Deger, R/G/B (renk).
/// </summary>
public sealed class SahneYuzu
{
    /// <summary>
    /// A face built without vertices defaults to an empty array and adds nothing to the box.
    /// </summary>
    public Nk3[] Koseler { get; init; } = Array.Empty<Nk3>();
    public int R { get; init; }
    public int G { get; init; }
    public int B { get; init; }
    public string Tur { get; init; } = "";
    public double Deger { get; init; }
}

/// <summary>
/// 3B sahne — renkli yüzler, skala bilgisi ve ölçekler.
/// </summary>
public sealed class UcBoyutSahnesi
{
    /// <summary>Sahneye giren yüzler.</summary>
    public List<SahneYuzu> Yuzler { get; } = new();

    /// <summary>Skalanın adı.</summary>
    public string SkalaAdi { get; set; } = "";

    /// <summary>Skalanın başlangıcı.</summary>
    public double SkalaEnAz { get; set; }

    /// <summary>Skalanın sonu.</summary>
    public double SkalaEnCok { get; set; }

    /// <summary>Yatay ölçek (varsayılan 1).</summary>
    public double YatayOlcek { get; set; } = 1d;

    /// <summary>Düşey ölçek (varsayılan 1).</summary>
    public double DuseyOlcek { get; set; } = 1d;

    /// <summary>Deplasman ölçeği — yatay ölçeğin diğer adı.</summary>
    public double DeplasmanOlcegi { get => YatayOlcek; set => YatayOlcek = value; }

    /// <summary>Sahne notları.</summary>
    public List<string> Notlar { get; } = new();

    /// <summary>Sapma şerhi.</summary>
    public string SapmaSerhi { get; set; } = "";

    /// <summary>Sahnede en az bir yüz var mı.</summary>
    public bool Var => Yuzler.Count > 0;

    /// <summary>Tüm yüz köşelerini saran kutu (min, max); yüz yoksa birim kutu.</summary>
    public (Nk3 min, Nk3 max) Kutu()
    {
        // The minimums start at MaxValue and the maximums at MinValue, so the first vertex sets
        // both.
        var hx = double.MaxValue; var hy = double.MaxValue; var hz = double.MaxValue;
        var ax = double.MinValue; var ay = double.MinValue; var az = double.MinValue;
        foreach (var y in Yuzler) foreach (var k in y.Koseler)
        {
            hx = Math.Min(hx, k.X); ax = Math.Max(ax, k.X);
            hy = Math.Min(hy, k.Y); ay = Math.Max(ay, k.Y);
            hz = Math.Min(hz, k.Z); az = Math.Max(az, k.Z);
        }
        // Only the face count selects the unit box. If faces exist but none has vertices, the
        // untouched MaxValue/MinValue extremes are returned.
        return Yuzler.Count > 0 ? (new(hx, hy, hz), new(ax, ay, az)) : (new(0, 0, 0), new(1, 1, 1));
    }
}
