namespace QuadeLin.Garnerex.Fem;

using System;
using QuadeLin.Garnerex.Ag;

/// <summary>
/// Doğrusal (sabit gradyanlı) üçgen sonlu eleman (CST) — anizotrop sızma için.
/// </summary>
public static class Cst
{
    /// <summary>İşaretli üçgen alanı (saat yönünün tersi sıralamada pozitif).</summary>
    public static double Alan(Nk a, Nk b, Nk c) => 0.5 * ((b.X - a.X) * (c.Y - a.Y) - (c.X - a.X) * (b.Y - a.Y));

    /// <summary>
    /// Anizotrop geçirgenlik tensörü T(kx, ky, açıDerece):
    /// T = [kx·cos²θ + ky·sin²θ , (kx−ky)·sinθ·cosθ; (kx−ky)·sinθ·cosθ , kx·sin²θ + ky·cos²θ].
    /// Dönüm θ derece; kx yatay, ky düşey iletkenlik.
    /// </summary>
    public static (double Txx, double Txy, double Tyy) Tensor(double kx, double ky, double aciDerece)
    {
		double teta = aciDerece * Math.PI / 180.0;
		double a = Math.Cos(teta);
		double b = Math.Sin(teta);
		// θ = 0 gives (kx, 0, ky) and θ = 90 gives (ky, 0, kx). Any angle keeps Txx + Tyy = kx +
		// ky.
		double txx = kx * a * a + ky * b * b;
		double txy = (kx - ky) * b * a;
		double tyy = kx * b * b + ky * a * a;
		return new ValueTuple<double, double, double>(txx, txy, tyy);
	}

    /// <summary>Eleman rijitlik matrisi: K = ∫ Bᵀ·T·B dA (sızma, ∇·(k∇h)=0).</summary>
    public static double[,] Matris(Nk p1, Nk p2, Nk p3, double kxx, double kxy, double kyy)
	{
		// The absolute area makes the matrix independent of node order. Areas below 1E-14 throw.
		double alan = Math.Abs(Alan(p1, p2, p3));
		if (alan < 1E-14)
		{
			throw new InvalidOperationException(uj.wa.pC());
		}
		double[] bKatsayilari = new double[3]
		{
			p2.Y - p3.Y,
			p3.Y - p1.Y,
			p1.Y - p2.Y
		};
		double[] cKatsayilari = new double[3]
		{
			p3.X - p2.X,
			p1.X - p3.X,
			p2.X - p1.X
		};
		double[,] k = new double[3, 3];
		// Both coefficient arrays sum to zero, so every row sums to zero and a uniform head gives
		// no flux.
		double katsayi = 1.0 / (4.0 * alan);
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				k[i, j] = katsayi * (kxx * bKatsayilari[i] * bKatsayilari[j] + kxy * (bKatsayilari[i] * cKatsayilari[j] + cKatsayilari[i] * bKatsayilari[j]) + kyy * cKatsayilari[i] * cKatsayilari[j]);
			}
		}
		return k;
	}

    /// <summary>Eleman yük gradyanı: (∂h/∂x, ∂h/∂y).</summary>
    public static ValueTuple<double, double> Gradyan(Nk p1, Nk p2, Nk p3, double h1, double h2, double h3)
	{
		// The signed area makes node order cancel, because reversing the order flips numerator and
		// denominator together.
		double ikiAlan = 2.0 * Alan(p1, p2, p3);
		double dhdx = ((p2.Y - p3.Y) * h1 + (p3.Y - p1.Y) * h2 + (p1.Y - p2.Y) * h3) / ikiAlan;
		double dhdy = ((p3.X - p2.X) * h1 + (p1.X - p3.X) * h2 + (p2.X - p1.X) * h3) / ikiAlan;
		return new ValueTuple<double, double>(dhdx, dhdy);
	}
}
