using Nk = KazikTemelleri.Plan.Nk;

namespace ZeminIyilestirme.Plan;

/// <summary>
/// Bodrum/kazı kontüründen kenar kenar ötelenmiş hat. Her kenarın payı, kontürün en uzun
/// kenarına göre belirlenir. O kenara yaklaşık paralel olan kenarlar (yön kosinüsü mutlak
/// değerce en az 0,7) uzun payı alır; diğerleri kısa payı alır. Öteleme işini
/// <see cref="PoligonOfset"/> yapar.
/// </summary>
public static class BodrumKonturu
{
    /// <param name="koseler">Kontür çokgeninin köşeleri.</param>
    /// <param name="uzunPayM">En uzun kenara yaklaşık paralel kenarlardaki öteleme payı (m).</param>
    /// <param name="kisaPayM">Diğer kenarlardaki öteleme payı (m).</param>
    /// <returns>Ötelenmiş hattın köşeleri; geçersiz girdide ya da başarısızlıkta boş.</returns>
    public static List<Nk> Hesapla(IReadOnlyList<Nk> koseler, double uzunPayM, double kisaPayM)
    {
        var sonuc = new List<Nk>();
        var n = koseler.Count;
        // Negative margins are clamped to zero.
        uzunPayM = Math.Max(0, uzunPayM);
        kisaPayM = Math.Max(0, kisaPayM);
        // An empty list is returned for fewer than three vertices or when both margins are zero.
        if (n < 3 || (uzunPayM <= 0 && kisaPayM <= 0)) return sonuc;

        var enUzunUzunluk = -1.0;
        var enUzunGirisi = 0;
        for (var i = 0; i < n; i++)
        {
            var k = koseler[i].Uzaklik(koseler[(i + 1) % n]);
            // The comparison is strict, so on equal lengths the first edge wins. The start value
            // of -1 ensures some edge is always chosen.
            if (k <= enUzunUzunluk) continue;
            enUzunUzunluk = k;
            enUzunGirisi = i;
        }
        var oa = koseler[enUzunGirisi];
        var ob = koseler[(enUzunGirisi + 1) % n];
        var oaDx = ob.X - oa.X;
        var oaDy = ob.Y - oa.Y;
        var oaBoy = Math.Sqrt(oaDx * oaDx + oaDy * oaDy);
        // When every edge has zero length, there is no reference direction.
        if (oaBoy < 1e-9) return sonuc;
        var payMetreleri = new List<double>(n);
        for (var i = 0; i < n; i++)
        {
            var p = koseler[i];
            var s = koseler[(i + 1) % n];
            var dx = s.X - p.X;
            var dy = s.Y - p.Y;
            var boy = Math.Sqrt(dx * dx + dy * dy);
            // This is the absolute cosine against the longest edge. A 45° edge gives 0.707 and
            // takes the long margin; a 50° edge gives 0.643 and takes the short one. A zero-length
            // edge counts as parallel.
            var sapma = boy < 1e-9 ? 1 : Math.Abs((dx * oaDx + dy * oaDy) / (boy * oaBoy));
            payMetreleri.Add(sapma >= 0.7 ? uzunPayM : kisaPayM);
        }
        // Margin i belongs to the edge from vertex i to vertex i+1.
        var ofset = PoligonOfset.IceriOtele(koseler, payMetreleri);
        if (!ofset.Gecerli) return sonuc;
        return new List<Nk>(ofset.Koseler);
    }
}
