namespace Renvefen.Core;

public static partial class YapiTabanCozumu
{
    /// <summary>
    /// Yapı bölgesinin zemine (ya da rijit bloğa) oturan kenar parçaları. Her eğik olmayan düşey
    /// dışı kenar, zemin bölgelerinin köşe x'lerinde bölünür; bir aralık, orta noktasının hemen
    /// altı bir zemin bölgesinde ve hemen üstü yapının içindeyse temas sayılır. Ardışık temas
    /// aralıkları tek parçada birleşir; parçanın yükü bölgenin basıncıdır.
    /// </summary>
    private static IEnumerable<YapiTabanParcasi> TemasParcalari(Region alan, List<Region> toprakAlanlari, double tolerans)
    {
        var noktalar = alan.Points;
        int adet = noktalar.Count;
        double ofset = Math.Max(tolerans * 10.0, 1e-6);
        for (int i = 0, onceki = adet - 1; i < adet; onceki = i++)
        {
            Pt p = noktalar[onceki], q = noktalar[i];
            if (Math.Abs(q.X - p.X) <= tolerans) continue;
            Pt sol = p.X < q.X ? p : q, sag = p.X < q.X ? q : p;
            double Y(double x) => sol.Y + (x - sol.X) / (sag.X - sol.X) * (sag.Y - sol.Y);
            var xs = new SortedSet<double> { sol.X, sag.X };
            foreach (var t in toprakAlanlari)
            {
                if (t.MaxX < sol.X || t.MinX > sag.X) continue;
                foreach (var n in t.Points)
                    if (n.X > sol.X + tolerans && n.X < sag.X - tolerans) xs.Add(n.X);
            }
            var liste = xs.ToList();
            double bas = double.NaN;
            for (int k = 0; k + 1 < liste.Count; k++)
            {
                double xa = liste[k], xb = liste[k + 1];
                if (xb - xa <= tolerans) continue;
                double xm = 0.5 * (xa + xb), ym = Y(xm);
                bool temas = alan.Contains(xm, ym + ofset) && toprakAlanlari.Any(t => t.Contains(xm, ym - ofset));
                if (temas && double.IsNaN(bas))
                    bas = xa;
                else if (!temas && !double.IsNaN(bas))
                {
                    yield return new YapiTabanParcasi(bas, xa, Y(bas), Y(xa), alan.SurchargePressure, alan);
                    bas = double.NaN;
                }
            }
            if (!double.IsNaN(bas))
                yield return new YapiTabanParcasi(bas, sag.X, Y(bas), sag.Y, alan.SurchargePressure, alan);
        }
    }
}
