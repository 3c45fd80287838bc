namespace QuadeLin.Garnerex.Cizim;

using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Fem;

/// <summary>
/// Sızma çözümünden çizim sahnesi kurar: ıslak çokgenler, eşpotansiyeller, freatik çizgi ve eş-basınç eğrileri
/// hazır parçalar olarak tutulur.
/// </summary>
public sealed class SizmaSahnesi {
    /// <summary>Islak çokgenler; her biri en çok 4 sıralı noktalı.</summary>
    public List<Nk[]> IslakCokgenler { get; } = [];

    /// <summary>Eşpotansiyel parçaları: (yük, parçalar).</summary>
    public List<(double Yuk, List<(Nk, Nk)> Parcalar)> EsPotansiyeller { get; } = [];

    /// <summary>Freatik çizgi (basınç = 0) parçaları.</summary>
    public List<(Nk, Nk)> Freatik { get; } = [];

    /// <summary>Eş-basınç eğrileri: (basınç, parçalar).</summary>
    public List<(double Basinc, List<(Nk, Nk)> Parcalar)> EsBasinclar { get; } = [];

    /// <summary>Eş-basınç basamağı; hiç yoksa NaN.</summary>
    public double EsBasincAdimi { get; private set; } = double.NaN;

    /// <summary>
    /// Çözümden sahneyi kurar. <paramref name="esPotansiyelSayisi"/> 1'den büyük değilse (veya yük aralığı (yaklaşık) sıfırsa) eşpotansiyel hiç eklenmez.
    /// </summary>
    public static SizmaSahnesi Kur(SizmaSonucu s, int esPotansiyelSayisi) {
        var sah = new SizmaSahnesi();
        // A failed solution or invalid mesh returns an empty scene with the step left NaN.
        if (!s.Basarili || !s.Ag.Gecerli) {
            return sah;
        }
        var ag = s.Ag;

        // Islak çokgenler.
        foreach (var t in ag.Ucgenler) {
            var c = IslakKisim(ag.Dugumler[t.A], ag.Dugumler[t.B], ag.Dugumler[t.C], s.U[t.A], s.U[t.B], s.U[t.C]);
            if (c != null) {
                sah.IslakCokgenler.Add(c);
            }
        }

        // Eşpotansiyeller. Kuru elemanlar çizilmez.
        if (esPotansiyelSayisi > 1 && s.H.Length != 0) {
            double yMin = s.H.Min(), yMax = s.H.Max();
            if (yMax - yMin > 1e-12) {
                // Dry flags are used only if they cover every triangle and at least one is set.
                var kuru = s.KuruEleman.Length == ag.Ucgenler.Count && s.KuruEleman.Any(k => k) ? s.KuruEleman : null;
                for (int i = 1; i < esPotansiyelSayisi; i++) {
                    // Levels lie strictly between min and max: 4 contours over heads 10 to 20 give
                    // 12.5, 15 and 17.5.
                    double seviye = yMin + (yMax - yMin) * i / esPotansiyelSayisi;
                    sah.EsPotansiyeller.Add((seviye, EsEgri(ag, s.H, seviye, kuru)));
                }
            }
        }

        // Freatik çizgi: basınç düzeyi sıfır.
        sah.Freatik.AddRange(EsEgri(ag, s.U, 0, null));

        // Eş-basınç eğrileri: pozitif basınçlar, doygun olmayan çözümde ayrıca negatif basınçlar.
        double ustMetre = s.U.Length == 0 ? 0 : s.U.Max();
        if (ustMetre > 1.0) {
            // Aims for about eight levels: a maximum of 13 m gives step 2 and levels 2 to 12. The
            // 1e-9 margin keeps a level equal to the maximum out.
            sah.EsBasincAdimi = GuzelAdim(ustMetre / 8.0);
            for (double seviye = sah.EsBasincAdimi; seviye < ustMetre - 1e-9; seviye += sah.EsBasincAdimi) {
                sah.EsBasinclar.Add((seviye, EsEgri(ag, s.U, seviye, null)));
            }
        }
        double altMetre = s.U.Length == 0 ? 0 : s.U.Min();
        if (s.DoygunOlmayan && altMetre < -1.0) {
            // The negative step is stored only when no positive step was set.
            double adim = GuzelAdim(-altMetre / 6.0);
            if (double.IsNaN(sah.EsBasincAdimi)) {
                sah.EsBasincAdimi = adim;
            }
            for (double seviye = -adim; seviye > altMetre + 1e-9; seviye -= adim) {
                sah.EsBasinclar.Add((seviye, EsEgri(ag, s.U, seviye, null)));
            }
        }

        return sah;
    }

    /// <summary>Ham adımı 1-2-5 dizisinde bir üst değere yuvarlar; geçersiz girdide 1 döner.</summary>
    public static double GuzelAdim(double ham) {
        if (ham <= 0 || double.IsNaN(ham)) {
            return 1;
        }
        double taban = System.Math.Pow(10, System.Math.Floor(System.Math.Log10(ham)));
        double o = ham / taban;
        return (o <= 1 ? 1 : o <= 2 ? 2 : o <= 5 ? 5 : 10) * taban;
    }

    /// <summary>Her üçgende değerin verilen seviyeyi kestiği parçayı bulur. <paramref name="atla"/> dizisinde işaretli üçgenler atlanır.</summary>
    public static List<(Nk, Nk)> EsEgri(SizmaAgi ag, double[] deger, double seviye, bool[]? atla = null) {
        var parcalar = new List<(Nk, Nk)>();
        // One buffer is reused for every triangle, and n restarts at zero each time.
        var k2 = new Nk[2];
        for (int t = 0; t < ag.Ucgenler.Count; t++) {
            // atla must have an entry for every triangle index.
            if (atla != null && atla[t]) {
                continue;
            }
            var (d1, d2, d3) = ag.Ucgenler[t];
            int n = 0;
            for (int ke = 0; ke < 3 && n < 2; ke++) {
                int i1 = ke == 1 ? d2 : ke == 2 ? d3 : d1, i2 = ke == 1 ? d3 : ke == 2 ? d1 : d2;
                double f1 = deger[i1], f2 = deger[i2];
                // Skips edges with both ends on one side of the level, and near-flat edges to
                // avoid dividing by zero.
                if ((f1 - seviye) * (f2 - seviye) > 0 || System.Math.Abs(f1 - f2) < 1e-15) {
                    continue;
                }
                // Example: ends 2 and 6 at level 3 give t2 = 0.25.
                double t2 = (seviye - f1) / (f2 - f1);
                var p1 = ag.Dugumler[i1];
                var p2 = ag.Dugumler[i2];
                k2[n++] = new Nk(p1.X + t2 * (p2.X - p1.X), p1.Y + t2 * (p2.Y - p1.Y));
            }
            if (n == 2) {
                parcalar.Add((k2[0], k2[1]));
            }
        }
        return parcalar;
    }

    /// <summary>
    /// Üçgenin basıncın sıfır veya pozitif olduğu kısmını (en çok dört köşeli) döndürür; üçgen tamamen kuruysa null.
    /// </summary>
    public static Nk[]? IslakKisim(Nk pa, Nk pb, Nk pc, double ua, double ub, double uc) {
        // Zero pressure counts as wet.
        if (ua >= 0 && ub >= 0 && uc >= 0) {
            return [pa, pb, pc];
        }
        if (ua < 0 && ub < 0 && uc < 0) {
            return null;
        }
        var nok = new[] { pa, pb, pc };
        var u = new[] { ua, ub, uc };
        var bulunan = new List<Nk>(4);
        // Walking the edges in order keeps the output an ordered outline. One wet corner gives a
        // triangle, and two give a quadrilateral.
        for (int i = 0; i < 3; i++) {
            int j = (i + 1) % 3;
            if (u[i] >= 0) {
                bulunan.Add(nok[i]);
            }

            if (u[i] >= 0 != u[j] >= 0) {
                // Example: pressures 2 and -6 put the crossing a quarter of the way along the
                // edge.
                double t = u[i] / (u[i] - u[j]);
                bulunan.Add(new Nk(nok[i].X + t * (nok[j].X - nok[i].X), nok[i].Y + t * (nok[j].Y - nok[i].Y)));
            }
        }
        return bulunan.Count < 3 ? null : bulunan.ToArray();
    }
}
