namespace KazikTemelleri.Hesap;

public static partial class GrupGolgelenmesi
{
    /// <summary>
    /// Yük doğrultusunda öndeki komşuların sıra katkıları. Boyuna uzaklıkları birbirinden
    /// <paramref name="c"/> kadar içinde kalan komşular bir sıra sayılır; her sıra, içindeki en
    /// hizalı komşunun cos²θ değeri kadar katkı verir (tam hizalı sıra 1). Etkileşim sınırının
    /// (<see cref="EtkilesimSonuSD"/>·D, D = 2c) ya da hizalı aralık varsa onun
    /// <see cref="EtkilesimSonuSD"/> katının ötesindeki komşular katkı vermez.
    /// </summary>
    private static IEnumerable<double> OnemliKomsular(List<(double Mesafe, double Cos2)> onde, double aralikM, double c)
    {
        double capM = 2.0 * c;
        double sinir = EtkilesimSonuSD * capM;
        if (aralikM < double.MaxValue / 2) sinir = Math.Max(sinir, Math.Min(EtkilesimSonuSD * aralikM, sinir * 4));
        var sirali = onde.Where(o => o.Mesafe < sinir).OrderBy(o => o.Mesafe).ToList();
        int i = 0;
        while (i < sirali.Count)
        {
            double bas = sirali[i].Mesafe, enIyi = sirali[i].Cos2;
            int j = i + 1;
            while (j < sirali.Count && sirali[j].Mesafe - bas <= c) { enIyi = Math.Max(enIyi, sirali[j].Cos2); j++; }
            yield return Math.Min(1.0, enIyi);
            i = j;
        }
    }
}
