/*
 * Holds a structure's base span and its settlement profile. Kayma turns that profile into a scaled
 * vertical offset, interpolating piecewise linearly over Oturma, which the scan expects in
 * ascending X.
 */
namespace QuadeLin.Garnerex.Cizim;

/// <summary>Yapı taban çizgisi ve bu çizgi boyunca hesaplanan oturmalar.</summary>
public sealed class YapiCizimi {
    public string Ad { get; set; } = string.Empty;

    public double X1M { get; set; }

    public double X2M { get; set; }

    public double TabanKotuM { get; set; }

    public double YukseklikM { get; set; }

    /// <summary>(x, oturma [mm]) çiftleri.</summary>
    public List<(double X, double OturmaMm)> Oturma { get; } = [];

    public bool Hesaplandi { get; set; }

    /// <summary>
    /// The NaN and -1 defaults remain until results are assigned.
    /// </summary>
    public double EnBuyukOturmaMm { get; set; } = double.NaN;

    public double AcisalDistorsiyon { get; set; } = double.NaN;

    public int Kategori { get; set; } = -1;

    public string KategoriAdi { get; set; } = string.Empty;

    public string BjerrumHukmu { get; set; } = string.Empty;

    public int RenkSinifi { get; set; } = -1;
    public string Etiket { get; set; } = string.Empty;

    /// <summary>x konumundaki oturmayı doğrusal ara değerlemeyle bulur, metreye çevirip abartma çarpanıyla çarpar; oturma yoksa 0 döner.</summary>
    public double Kayma(double x, double abartma) {
        if (Oturma.Count == 0) {
            return 0;
        }

        // Points left of the first sample clamp to the first settlement.
        if (x <= Oturma[0].X) {
            return Oturma[0].OturmaMm / 1000.0 * abartma;
        }
        // With samples (0, 10 mm) and (10, 30 mm), x = 5 and abartma 100: t = 0.5, 20 mm, 0.02 m,
        // result 2.
        for (int i = 0; i + 1 < Oturma.Count; i++) {
            if (x <= Oturma[i + 1].X) {
                double span = Oturma[i + 1].X - Oturma[i].X;
                // A zero-length span from a duplicate X takes the left sample.
                double t = span < 1e-12 ? 0 : (x - Oturma[i].X) / span;
                return (Oturma[i].OturmaMm + t * (Oturma[i + 1].OturmaMm - Oturma[i].OturmaMm)) / 1000.0 * abartma;
            }
        }
        // Points past the last sample clamp to the last settlement.
        return Oturma[^1].OturmaMm / 1000.0 * abartma;
    }
}
