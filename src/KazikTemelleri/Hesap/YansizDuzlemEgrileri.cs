using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap
{
    /// <summary>
    /// Yansız düzlem analizi. İki eğri çizilir: baş yükünden başlayıp negatif sürtünmeli
    /// tabakalarda artan aşağı itki eğrisi ve uçta taşıma gücünden başlayıp yukarı doğru
    /// negatif sürtünmesiz tabakaların sürtünmesiyle artan direnç eğrisi. Kesişimleri
    /// yansız düzlemi verir.
    /// </summary>
    public static class YansizDuzlemEgrileri
    {
        /// <summary>
        /// Depth z is measured down from the pile head. Both lists are empty when there is no soil
        /// or the pile has zero length.
        /// </summary>
        public static (List<(double kN, double z)> Pozitif, List<(double kN, double z)> Negatif) Ciz(
            KazikProjesi p, double basYukuKn, double kilKalici = 0.8, double kayaZKritM = 5e-4)
        {
            var pozitif = new List<(double kN, double z)>();
            var negatif = new List<(double kN, double z)>();
            var kazik = p.Kazik;
            if (!p.Zemin.Var || kazik.BoyM <= 1e-9) return (pozitif, negatif);

            // Uses at least 20 segments, each sampled at its midpoint. Segments with no layer add
            // no friction.
            int n = Math.Max(20, AgSikligi.EksenelParca(kazik.BoyM));
            double h = kazik.BoyM / n;
            var tabakaAlani = new double[n];
            var negAlginda = new bool[n];
            for (int i = 0; i < n; i++)
            {
                double zAbs = kazik.UstKotM - (i + 0.5) * h;
                var t = p.Zemin.KottakiTabaka(zAbs);
                if (t == null) continue;
                var (f, _) = DuseyKapasite.TabakaFs(p, t, zAbs);
                tabakaAlani[i] = f * kazik.CevreM * h;
                negAlginda[i] = t.NegatifSurtunme;
            }

            // ── Pozitif eğri: baş yükü + aşağı itkiler (negatif sürtünme) ──
            double qacu = basYukuKn;
            pozitif.Add((qacu, 0));
            for (int i = 0; i < n; i++)
            {
                // The downward curve grows only through segments with negative skin friction.
                if (negAlginda[i]) qacu += tabakaAlani[i];
                pozitif.Add((qacu, (i + 1) * h));
            }

            // ── Negatif eğri: uçta taşıma gücü (Qu); yukarı doğru negatif sürtünmesiz
            //    tabakaların sürtünmesi eklenir ──
            var qac0 = DuseyKapasite.Hesapla(p, 0, null);
            // If capacity cannot be computed, the resistance curve starts from zero at the tip.
            double qbas = qac0.Hesaplandi ? qac0.QuKn : 0;
            var negatifDizisi = new List<(double kN, double z)> { (qbas, kazik.BoyM) };
            for (int i = n - 1; i >= 0; i--)
            {
                if (!negAlginda[i]) qbas += tabakaAlani[i];
                negatifDizisi.Add((qbas, i * h));
            }
            // En alttan başa doğru sıralandığı için gösterim için ters çeviriyoruz
            negatifDizisi.Reverse();
            negatif.AddRange(negatifDizisi);
            return (pozitif, negatif);
        }
    }
}
