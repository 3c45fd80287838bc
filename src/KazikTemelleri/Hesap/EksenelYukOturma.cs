/*
 * Computes the axial load–settlement response of a single pile by modelling it as a chain of
 * nodes. Each node has a nonlinear shaft spring, the last node has a tip spring, and the segments
 * between nodes have axial stiffness EA/dz. Coz prescribes the head load, CozDeplasman prescribes
 * the head displacement, and TarafsizDuzlem adds a soil settlement profile. Each solver rebuilds
 * node capacities from the layer at each node and takes tip capacity from DuseyKapasite.Hesapla.
 * It then iterates secant stiffnesses, a Thomas tridiagonal solve and 50/50 damping until the
 * largest displacement change is tiny. Hesapla runs Coz over load steps, and DeplasmanEgrisi runs
 * CozDeplasman over displacement steps; no state is shared between calls.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>Eksenel yük → oturma hesabının sonucu.</summary>
public sealed class EksenelSonuc
{
    /// <summary>
    /// Set true only at the very end of Hesapla. It stays false after missing input, a capacity
    /// failure or a failed working-load solve, even if Egri and Notlar already hold entries.
    /// </summary>
    public bool Hesaplandi { get; set; }
    /// <summary>Çalışma yükü altında kazık başı oturması (m)</summary>
    public double OturmaBasM { get; set; }
    /// <summary>Çalışma yükü altında kazık ucu oturması (m)</summary>
    public double OturmaUcM { get; set; }
    /// <summary>Uçta taşınan yük (kN)</summary>
    public double UcYukuKn { get; set; }
    /// <summary>Çeperde taşınan yük (kN)</summary>
    public double CevreYukuKn { get; set; }
    /// <summary>Yük (kN) → kazık başı oturması (m) eğrisi</summary>
    public List<(double YukKn, double OturmaM)> Egri { get; } = new();
    /// <summary>
    /// Holds both raw strings and OrtakDil.K formatted messages; warnings start with ⚠ and
    /// informational notes with ℹ.
    /// </summary>
    public List<string> Notlar { get; } = new();
}

/// <summary>
/// Eksenel yük altında kazığın yük → oturma ilişkisi (t-z / q-z yöntemi).
///
/// Kazık düğümlere bölünür. Her düğümde çeper yayı (TzQz.Oran), son düğümde
/// uç yayı (TzQz.UcOranZ), düğümler arasında EA/dz eksenel rijitliği bulunur.
/// Yaylar yerdeğiştirmeye bağlı olduğundan üçgen matris (TDMA) sönümlü
/// sabit nokta iterasyonuyla çözülür.
///
/// ÇIKTI: her Q için kazık başı oturması → eğri. Grafiği X=Q, Y=oturma.
/// </summary>
public static class EksenelYukOturma
{
    /// <summary>
    /// Taşıma gücünün %95'ine kadar yük → oturma eğrisini ve çalışma yükü
    /// altındaki oturmayı hesaplar.
    /// </summary>
    public static EksenelSonuc Hesapla(
        KazikProjesi p, double calismaYukuKn = 0.0,
        double kilKalici = 0.8, int egriAdim = 20, double kayaZKritM = 0.0005)
    {
        EksenelSonuc r = new();
        KazikTanimi k = p.Kazik;

        // Without soil or with a zero-length pile, neither the mesh nor the capacities can be
        // built, so it returns with only a note.
        if (!p.Zemin.Var || k.BoyM <= 1e-9)
        {
            r.Notlar.Add("Zemin/kazık tanımı yok.");
            return r;
        }

        // The ultimate capacity sets the curve's load range. On failure its notes are passed on
        // unchanged.
        DuseyKapasiteSonucu kap = DuseyKapasite.Hesapla(p);
        if (!kap.Hesaplandi)
        {
            r.Notlar.AddRange(kap.Notlar);
            return r;
        }

        // Example: Qs = 600 kN and Qu = 400 kN give qult = 1000 kN, so with 20 steps the loads run
        // from 47.5 kN up to 950 kN.
        double qult = kap.QsKn + kap.QuKn;
        for (int i = 1; i <= egriAdim; i++)
        {
            double q = qult * 0.95 * i / egriAdim;
            (bool ok, double[] w, _, _) = Coz(p, q, kilKalici, 0, kayaZKritM);
            // The first load that fails ends the curve, and no larger load is tried.
            if (!ok)
            {
                r.Notlar.Add(OrtakDil.K("⚠ Yük-oturma eğrisi Q = {0:F0} kN'da çözülemedi; eğri burada kesildi.", q));
                break;
            }
            // w[0] is the head node, so each curve point pairs the applied load with the head
            // settlement.
            r.Egri.Add((q, w[0]));
        }

        // The working-load block runs only for a positive load; otherwise just the curve is
        // returned.
        if (calismaYukuKn > 1e-9)
        {
            (bool ok, double[] w, double uc, double cevre) = Coz(p, calismaYukuKn, kilKalici, 0, kayaZKritM);
            if (!ok)
            {
                r.Notlar.Add(OrtakDil.K("⚠ Çalışma yükü {0:F0} kN için çözüm bulunamadı (taşıma gücü {1:F0} kN).",
                    calismaYukuKn, qult));
                return r;
            }

            r.OturmaBasM = w[0];
            // w[^1] is the tip node (index n).
            r.OturmaUcM = w[^1];
            r.UcYukuKn = uc;
            r.CevreYukuKn = cevre;
            r.Notlar.Add(OrtakDil.K(
                "Q = {0:F0} kN: kazık başı oturması {1:F1} mm, kazık ucu {2:F1} mm; uç yükü {3:F0} kN, çeper yükü {4:F0} kN.",
                calismaYukuKn, w[0] * 1000, w[^1] * 1000, uc, cevre));

            OturmaSonucu ot = Oturma.Hesapla(p, calismaYukuKn, kap);
            if (ot.Hesaplandi)
            {
                // Compares against the empirical settlement from Oturma.Hesapla, which is given
                // the same capacity result.
                double fark = Math.Abs(ot.ToplamM - r.OturmaBasM);
                double oran = ot.ToplamM > 1e-9 ? r.OturmaBasM / ot.ToplamM : 0;
                // A note is added when the ratio falls outside 1/3..3 or the gap reaches 10 mm.
                // Example: empirical 15 mm and Q-z 4 mm give a ratio of 0.27, which triggers the
                // note. A zero empirical value forces oran = 0, which also triggers it.
                if (oran >= 3 || oran <= 1.0 / 3 || fark >= 0.01)
                {
                    // Head minus tip settlement is the elastic shortening of the shaft.
                    double sikisma = r.OturmaBasM - r.OturmaUcM;
                    // Mobilization is the load carried by shaft or tip divided by that part's
                    // ultimate capacity; a zero capacity gives 0.
                    double cevreOran = kap.QsKn > 1e-9 ? cevre / kap.QsKn : 0;
                    double ucOran = kap.QuKn > 1e-9 ? uc / kap.QuKn : 0;
                    r.Notlar.Add(OrtakDil.K(
                        "ℹ Oturma yöntemleri farklı: ampirik {0:F1} mm, Q-z {1:F1} mm (oran {2:F2}).",
                        ot.ToplamM * 1000, r.OturmaBasM * 1000, oran));
                    r.Notlar.Add("   Açıklama: "
                        + $"gövde sıkışması {sikisma * 1000:F2} mm / başta {r.OturmaBasM * 1000:F1} mm, "
                        + $"uç oturması {r.OturmaUcM * 1000:F1} mm; çeper mobilizasyonu %{cevreOran * 100:F1}"
                        + $", uç mobilizasyonu %{ucOran * 100:F1}. "
                        + (cevreOran > 0.85 ? "Çeper neredeyse tam mobilize."
                            : cevreOran < 0.35 ? "Çeper az mobilize; yük ağırlıkla gövdede."
                            : "Çeper kısmen mobilize.")
                        + " Q-z sonucu yük aktarımını, ampirik sonuç deneyimi yansıtır.");
                }
            }
        }

        r.Hesaplandi = true;
        return r;
    }

    /// <summary>Tarafsız düzlem çözümünün sonucu.</summary>
    public sealed class TarafsizSonuc
    {
        /// <summary>Düğüm kotları (m)</summary>
        public double[] KotM = Array.Empty<double>();
        /// <summary>Düğüm yerdeğiştirmeleri (m)</summary>
        public double[] WM = Array.Empty<double>();
        /// <summary>Her parçadaki eksenel kuvvet (kN)</summary>
        public double[] NKn = Array.Empty<double>();
        /// <summary>Tarafsız düzlemdeki en büyük eksenel kuvvet (kN)</summary>
        public double MaksNKn { get; set; }
        /// <summary>Tarafsız düzlemin kazık başından derinliği (m)</summary>
        public double TarafsizDerinlikM { get; set; }
        /// <summary>Tarafsız düzlemin kotu (m)</summary>
        public double TarafsizKotM { get; set; }
        /// <summary>
        /// Stays false on every early return, and the arrays then remain empty.
        /// </summary>
        public bool Hesaplandi { get; set; }
        public List<string> Notlar { get; } = new();
    }

    /// <summary>
    /// Zemin oturma profili verildiğinde kazık boyunca dengeyi çözer ve eksenel
    /// kuvvetin en büyük olduğu tarafsız düzlemi bulur.
    /// </summary>
    /// <param name="yukKn">Kazık başındaki eksenel yük (kN)</param>
    /// <param name="zeminOturma">Derinlik → zemin oturması profili (m)</param>
    /// <param name="kilKalici">Kil çeperinde kalıcı direnç oranı (0.5–1)</param>
    /// <param name="parca">Kazık parça sayısı — 0 olursa otomatik</param>
    /// <param name="kayaZKritM">Kaya çeperi için kritik yerdeğiştirme (m)</param>
    public static TarafsizSonuc TarafsizDuzlem(
        KazikProjesi p, double yukKn,
        IReadOnlyList<(double KotM, double OturmaM)> zeminOturma,
        double kilKalici = 0.8, int parca = 0, double kayaZKritM = 0.0005)
    {
        TarafsizSonuc r = new();
        KazikTanimi k = p.Kazik;

        if (!p.Zemin.Var || k.BoyM <= 1e-9)
        {
            r.Notlar.Add("Zemin/kazık tanımı yok.");
            return r;
        }
        // At least two profile points are needed, because OzelHesap interpolates between
        // neighbours.
        if (zeminOturma is null || zeminOturma.Count < 2)
        {
            r.Notlar.Add(OrtakDil.K("Tarafsız düzlem çözümü için zemin oturma profili gerekli."));
            return r;
        }

        // A positive parca is raised to at least 8 segments; for example, 5 becomes 8. Zero leaves
        // the count to AgSikligi.EksenelParca.
        int n = parca > 0 ? Math.Max(8, parca) : AgSikligi.EksenelParca(k.BoyM);
        double dz = k.BoyM / n;
        // A holds the axial rigidity EA in kN, not an area; kz = A/dz is used below as a spring
        // constant in kN/m.
        double A = k.EaKn;                     // kN
        int m = n + 1;
        ZeminTabakasi?[] tab = new ZeminTabakasi[m];
        double[] ss = new double[m];
        double[] w0 = new double[m];
        bool hasNeg = false;

        for (int i = 0; i < m; i++)
        {
            double zz = k.UstKotM - i * dz;
            // The layer is read 1e-6 m below the node elevation. A node lying exactly on a layer
            // boundary, including the head, therefore takes the layer beneath it.
            ZeminTabakasi? t = p.Zemin.KottakiTabaka(
                zz - 1e-6 < k.UstKotM - 1e-6 ? zz - 1e-6 : k.UstKotM - 1e-6);
            tab[i] = t;
            // The soil settlement is looked up by depth below the head (i·dz), matched against the
            // profile's first component.
            ss[i] = OzelHesap(zeminOturma, i * dz);

            if (t is not null)
            {
                // Unlike Coz and CozDeplasman, negative-friction layers keep their shaft capacity
                // here. Down-drag comes from the settlement term, and the flag only adds a note.
                if (t.NegatifSurtunme) hasNeg = true;
                // End nodes get half a segment of shaft length, so the tributary lengths add up to
                // BoyM.
                double dzl = (i == 0 || i == n) ? dz / 2 : dz;
                double td = DuseyKapasite.TabakaFs(p, t, zz).Item1;
                w0[i] = td * k.CevreM * dzl;
            }
        }

        if (hasNeg)
            r.Notlar.Add(OrtakDil.K("ℹ Tarafsız düzlem: negatif sürtünme düzeltmesi yapıldı."));

        // True when the layer 1 cm above the base elevation is classed as Kaya; this flag is
        // passed to the tip curve UcOranZ.
        bool kalinCil = p.Zemin
            .KottakiTabaka(k.AltKotM + 0.01)?.Sinif == ZeminSinifi.Kaya;

        double qu = DuseyKapasite.Hesapla(p).QuKn;

        double[] wHmca = new double[m];
        // Starting guess is half the soil settlement plus 1e-5 m, which keeps the first gaps away
        // from zero.
        for (int i = 0; i < m; i++) wHmca[i] = ss[i] * 0.5 + 1e-5;

        bool ok = false;
        for (int it = 0; it < 400 && !ok; it++)
        {
            double[] tos = new double[m];
            for (int i = 0; i < m; i++)
            {
                if (w0[i] <= 0 || tab[i] is null) continue;
                // gap is the absolute pile–soil relative movement, floored at 1e-6 m. The secant
                // stiffness tos makes tos·gap equal the force w0·Oran, and the sign comes from the
                // linear term tos·(w − ss).
                double gap = Math.Max(1e-6, Math.Abs(wHmca[i] - ss[i]));
                tos[i] = w0[i] * TzQz.Oran(tab[i]!, gap, k.CapM, kilKalici, kayaZKritM) / gap;
            }

            // Tip movement is taken relative to the soil at the tip. When the soil settles more
            // than the tip, it is clamped to 1e-6 m.
            double wu = Math.Max(1e-6, wHmca[n] - ss[n]);
            double toc = qu > 1e-9
                ? qu * TzQz.UcOranZ(wu, k.CapM, kalinCil, double.NaN) / wu : 0;

            // Tridiagonal system: alt is the sub-diagonal, ub the diagonal, sP the super-diagonal
            // and dr the right-hand side.
            double[] alt = new double[m], ub = new double[m], sP = new double[m], dr = new double[m];
            double kz = A / dz;
            // An interior node gets kz from the segments above and below (2·kz + tos), while the
            // end nodes get kz once.
            for (int i = 0; i < m; i++)
            {
                ub[i] = tos[i];
                // Moving tos·ss to the right-hand side means that where the soil settles more than
                // the pile, the spring pushes the pile down (drag).
                dr[i] = tos[i] * ss[i];
                if (i > 0) { ub[i] += kz; alt[i] = -kz; }
                if (i < n) { ub[i] += kz; sP[i] = -kz; }
            }
            ub[n] += toc;
            dr[n] += toc * ss[n];
            // The head load enters only the first equation.
            dr[0] += yukKn;

            // Thomas forward elimination without pivoting: each row loses its sub-diagonal term
            // using the already reduced row above.
            for (int i = 1; i < m; i++)
            {
                double mca = alt[i] / ub[i - 1];
                ub[i] -= mca * sP[i - 1];
                dr[i] -= mca * dr[i - 1];
            }
            // Back substitution from the tip node upward.
            double[] wYeni = new double[m];
            wYeni[n] = dr[n] / ub[n];
            for (int i = n - 1; i >= 0; i--)
                wYeni[i] = (dr[i] - sP[i] * wYeni[i + 1]) / ub[i];

            double dmaX = 0;
            for (int i = 0; i < m; i++)
            {
                // Damping averages the old and new displacements. Convergence is declared when no
                // node moves more than 1e-8 m in one iteration.
                double yeni = 0.5 * wHmca[i] + 0.5 * wYeni[i];
                dmaX = Math.Max(dmaX, Math.Abs(yeni - wHmca[i]));
                wHmca[i] = yeni;
            }
            if (dmaX < 1e-8) ok = true;
        }

        // Rejected if not converged within 400 iterations, if the head heaves more than 1 mm, or
        // if it settles more than 0.5 m.
        if (!ok || wHmca[0] < -0.001 || wHmca[0] > 0.5)
        {
            r.Notlar.Add(OrtakDil.K("⚠ Tarafsız düzlem: çözüm gerçek yerdeğiştirme aralığına girmedi."));
            return r;
        }

        r.KotM = new double[m];
        // WM refers to the same array as the final iterate.
        r.WM = wHmca;
        for (int i = 0; i < m; i++) r.KotM[i] = k.UstKotM - i * dz;

        r.NKn = new double[n];
        int nmaKn = 0;
        for (int i = 0; i < n; i++)
        {
            // Segment force is EA·(w_top − w_bottom)/dz, positive in compression. Example: EA =
            // 1e6 kN, dz = 1 m and a 0.5 mm difference give 500 kN.
            r.NKn[i] = A * (wHmca[i] - wHmca[i + 1]) / dz;
            // The strict comparison keeps the uppermost segment when two forces are equal.
            if (r.NKn[i] > r.NKn[nmaKn]) nmaKn = i;
        }
        r.MaksNKn = r.NKn[nmaKn];
        // Depth is taken at the mid-segment; for example, dz = 1 m and nmaKn = 7 give 7.5 m.
        r.TarafsizDerinlikM = (nmaKn + 0.5) * dz;
        r.TarafsizKotM = k.UstKotM - r.TarafsizDerinlikM;

        // Drag load added above the head load, shown clamped at zero.
        double fml = r.MaksNKn - yukKn;
        r.Notlar.Add(OrtakDil.K(
            "Tarafsız düzlem derinlik {0:F1} m (kot {1:F1} m)," +
            "   N_max = {2:F1} kN (sınır {3:F1} kN → fark {4:F1} kN)",
            r.TarafsizDerinlikM, r.TarafsizKotM, r.MaksNKn, yukKn, Math.Max(0, fml)));
        r.Notlar.Add(OrtakDil.K(
            "   Kazık başı wg = {0:F1} mm, kazık ucu wa = {1:F1} mm [Hmjizm E-D.2.4.3]",
            wHmca[0] * 1000, wHmca[n] * 1000));

        r.Hesaplandi = true;
        return r;
    }

    /// <summary>Zemin oturma profilini ara: lineer interp.</summary>
    private static double OzelHesap(IReadOnlyList<(double KotM, double OturmaM)> profil, double mesafeM)
    {
        // The profile is sorted on every call, so it may be given in any order. Depths outside its
        // range take the nearest end value.
        var profilOzel = profil.OrderBy(x => x.KotM).ToList();
        if (mesafeM <= profilOzel[0].KotM) return profilOzel[0].OturmaM;
        if (mesafeM >= profilOzel[^1].KotM) return profilOzel[^1].OturmaM;
        for (int i = 0; i < profilOzel.Count - 1; i++)
        {
            if (mesafeM >= profilOzel[i].KotM && mesafeM <= profilOzel[i + 1].KotM)
            {
                // Example: points (0 m, 0.05 m) and (10 m, 0.01 m) at 4 m give t = 0.4 and a
                // settlement of 0.034 m.
                double t = (mesafeM - profilOzel[i].KotM) / Math.Max(1e-9, profilOzel[i + 1].KotM - profilOzel[i].KotM);
                return profilOzel[i].OturmaM + t * (profilOzel[i + 1].OturmaM - profilOzel[i].OturmaM);
            }
        }
        return profilOzel[^1].OturmaM;
    }

    /// <summary>
    /// Kazık başı yerdeğiştirmesi verilerek denge çözümü.
    /// Geriye kazık başı yükü ve uç yükü (kN) döner.
    /// </summary>
    public static (bool ok, double[] wHmcaM, double toplamYukKn, double uctakiYukKn)
        CozDeplasman(KazikProjesi p, double wBasM,
                           double kilKalici = 0.8, int parca = 0, double kayaZKritM = 0.0005)
    {
        KazikTanimi k = p.Kazik;
        int n = parca > 0 ? Math.Max(8, parca) : AgSikligi.EksenelParca(k.BoyM);
        double dz = k.BoyM / n;
        double A = k.EaKn;
        int m = n + 1;

        double[] wHmc = new double[m];
        // Head displacements outside (0, 1 m] are refused at once, returning an all-zero array and
        // zero loads.
        if (wBasM <= 0 || wBasM > 1.0) return (false, wHmc, 0, 0);

        double[] qs = new double[m];
        ZeminTabakasi?[] tab = new ZeminTabakasi[m];
        for (int i = 0; i < m; i++)
        {
            double zz = k.UstKotM - i * dz;
            ZeminTabakasi? t = p.Zemin.KottakiTabaka(
                zz - 1e-6 < k.UstKotM - 1e-6 ? zz - 1e-6 : k.UstKotM - 1e-6);
            tab[i] = t;
            // Negative-friction layers and nodes without a layer carry no shaft spring in this
            // solver.
            if (t is null || t.NegatifSurtunme) qs[i] = 0;
            else
            {
                double dzl = (i == 0 || i == n) ? dz / 2 : dz;
                double td = DuseyKapasite.TabakaFs(p, t, zz).Item1;
                qs[i] = td * k.CevreM * dzl;
            }
        }
        bool kalinCil = p.Zemin
            .KottakiTabaka(k.AltKotM + 0.01)?.Sinif == ZeminSinifi.Kaya;
        double qu = DuseyKapasite.Hesapla(p).QuKn;

        // The interior starts at half the target displacement, and the head is fixed at the
        // target.
        for (int i = 0; i < m; i++) wHmc[i] = wBasM * 0.5 + 1e-6;
        wHmc[0] = wBasM;
        double kzSabitDeger = A / dz;

        for (int it = 0; it < 400; it++)
        {
            double[] toz = new double[m];
            for (int i = 0; i < m; i++)
            {
                if (qs[i] <= 0 || tab[i] is null) continue;
                // The pile displacement itself is the spring deflection here, because soil
                // settlement is not modelled.
                double gap = Math.Max(1e-9, wHmc[i]);
                toz[i] = qs[i] * TzQz.Oran(tab[i]!, gap, k.CapM, kilKalici, kayaZKritM) / gap;
            }

            double wu = Math.Max(1e-9, wHmc[n]);
            double qsz = qu > 1e-9
                ? qu * TzQz.UcOranZ(wu, k.CapM, kalinCil, double.NaN) / wu : 0;

            double[] alt = new double[m], ub = new double[m], sP = new double[m], dr = new double[m];

            for (int i = 0; i < m; i++)
            {
                ub[i] = toz[i];
                if (i > 0) { ub[i] += kzSabitDeger; alt[i] = -kzSabitDeger; }
                if (i < n) { ub[i] += kzSabitDeger; sP[i] = -kzSabitDeger; }
            }
            ub[n] += qsz;

            // Row 0 is replaced by w0 = wBasM. During elimination row 1 then gains kz·wBasM on its
            // right-hand side, because sP[0] = 0 and ub[0] = 1, which turns the head displacement
            // into a load.
            ub[0] = 1.0; alt[0] = 0; sP[0] = 0; dr[0] = wBasM;

            for (int i = 1; i < m; i++)
            {
                double mca = alt[i] / ub[i - 1];
                ub[i] -= mca * sP[i - 1];
                dr[i] -= mca * dr[i - 1];
            }
            double[] wYeni = new double[m];
            wYeni[n] = dr[n] / ub[n];
            for (int i = n - 1; i >= 0; i--)
                wYeni[i] = (dr[i] - sP[i] * wYeni[i + 1]) / ub[i];

            double dmaX = 0;
            for (int i = 0; i < m; i++)
            {
                double yeni = 0.5 * wHmc[i] + 0.5 * wYeni[i];
                dmaX = Math.Max(dmaX, Math.Abs(yeni - wHmc[i]));
                wHmc[i] = yeni;
            }
            // Re-pins the head after damping so that it stays exactly at the target.
            wHmc[0] = wBasM;            

            // Uses a tighter tolerance (1e-10) than the load-controlled solvers.
            if (dmaX < 1e-10)
            {
                // Head load equals the node-0 shaft force (capacity·Oran, used directly as a
                // force) plus the first segment's axial force.
                double pb = (qs[0] > 0 && tab[0] is not null
                        ? qs[0] * TzQz.Oran(tab[0]!, Math.Max(1e-9, wHmc[0]), k.CapM, kilKalici, kayaZKritM) : 0)
                          + kzSabitDeger * (wHmc[0] - wHmc[1]);
                double uc = qu > 1e-9
                    ? qu * TzQz.UcOranZ(Math.Max(1e-9, wHmc[n]), k.CapM, kalinCil, double.NaN) : 0;
                // A non-finite or negative head load is reported as failure.
                if (!double.IsFinite(pb) || pb < 0)
                    return (false, wHmc, 0, 0);
                return (true, wHmc, pb, uc);
            }
        }
        return (false, wHmc, 0, 0);
    }

    /// <summary>
    /// Kazık başı yerdeğiştirmesi adım adım artırılarak yük → yerdeğiştirme eğrisi
    /// kurulur (varsayılan en büyük yerdeğiştirme 0.1·D).
    /// </summary>
    public static (List<(double YukKn, double WmaseM)> Egri, List<string> Notlar)
        DeplasmanEgrisi(KazikProjesi p, double enCokWM = 0,
                        int adim = 30, double kilKalici = 0.8, double kayaZKritM = 0.0005)
    {
        List<(double YukKn, double WmaseM)> egri = new();
        List<string> notlar = new();
        KazikTanimi k = p.Kazik;
        if (!p.Zemin.Var || k.BoyM <= 1e-9)
        {
            notlar.Add("Zemin/kazık tanımı yok.");
            return (egri, notlar);
        }

        // Default maximum is 0.1·D; for example, D = 0.8 m gives 80 mm, and 30 steps of about 2.67
        // mm each.
        double wmasMaksDerinlikM = enCokWM > 1e-9 ? enCokWM : 0.1 * k.CapM;   
        int bosly = 0;

        for (int i = 1; i <= adim; i++)
        {
            double wDaveMaksDerinlikM = wmasMaksDerinlikM * i / adim;
            (bool ok, _, double pb, _) = CozDeplasman(p, wDaveMaksDerinlikM, kilKalici, 0, kayaZKritM);
            // Failed steps are counted and skipped, so the curve may have gaps.
            if (!ok) { bosly++; continue; }   
            // Points are stored as (load, head displacement), the reverse of the input order.
            egri.Add((pb, wDaveMaksDerinlikM));
        }

        if (egri.Count == 0) { notlar.Add("Deplasman-hedefli eğri: çözülemedi."); return (egri, notlar); }

        // Takes the peak-load point and the last point, which is at the largest displacement
        // reached.
        var (yhtm, pbquan) = (egri.MaxBy(x => x.YukKn), egri[^1]);
        notlar.Add(OrtakDil.K("Deplasman-hedefli eğri: w_max = {0:F1} mm = %{1:F1}·D, {2} adım.",
            wmasMaksDerinlikM * 1000, wmasMaksDerinlikM / k.CapM * 100, egri.Count));
        notlar.Add($"→ maksimum Q = {yhtm.YukKn:F1} kN @ w = {yhtm.WmaseM * 1000:F1} mm"
                        + $"   ·   SON nokta (w_max = {wmasMaksDerinlikM * 1000:F1} mm): Q = {pbquan.YukKn:F1} kN"
                        + (pbquan.YukKn < yhtm.YukKn * 0.98
                            ? $" — son nokta maksimumun %{100 * (1 - pbquan.YukKn / yhtm.YukKn):F1} altında" + " (yumuşama)"
                            : " — son noktada maksimum dayanım korunuyor [Hml Y-4.1]"));
        if (bosly > 0) notlar.Add(OrtakDil.K("  {0} adımda çözüm bulunamadı (w aralık dışı).", bosly));
        return (egri, notlar);
    }

    /// <summary>
    /// Kazık başına verilen eksenel yük altında denge çözümü.
    /// Geriye düğüm yerdeğiştirmeleri, uç yükü ve çeper yükü (kN) döner.
    /// </summary>
    /// <param name="yukKn">Kazık başındaki eksenel yük (kN)</param>
    /// <param name="kilKalici">Kil çeperinde kalıcı direnç oranı (0.5–1, varsayılan 0.8)</param>
    public static (bool Hesaplandi, double[] wHmcaM, double ucKn, double cevreKn)
        Coz(KazikProjesi p, double yukKn, double kilKalici = 0.8, int parca = 0, double kayaZKritM = 0.0005)
    {
        KazikTanimi k = p.Kazik;
        int n = parca > 0 ? Math.Max(8, parca) : AgSikligi.EksenelParca(k.BoyM);
        double dz = k.BoyM / n;
        double A = k.EaKn;     // kN
        int m = n + 1;

        double[] qs = new double[m];
        ZeminTabakasi?[] tab = new ZeminTabakasi[m];
        for (int i = 0; i < m; i++)
        {
            double zz = k.UstKotM - i * dz;
            ZeminTabakasi? t = p.Zemin.KottakiTabaka(
                zz - 1e-6 < k.UstKotM - 1e-6 ? zz - 1e-6 : k.UstKotM - 1e-6);
            tab[i] = t;
            if (t is null || t.NegatifSurtunme)
                qs[i] = 0;
            else
            {
                double dzl = (i == 0 || i == n) ? dz / 2 : dz;
                double td = DuseyKapasite.TabakaFs(p, t, zz).Item1;
                qs[i] = td * k.CevreM * dzl;
            }
        }

        bool kalinCil = p.Zemin
            .KottakiTabaka(k.AltKotM + 0.01)?.Sinif == ZeminSinifi.Kaya;

        double qu = DuseyKapasite.Hesapla(p).QuKn;

        double[] wHmc = new double[m];
        // Every node starts at 1e-5 m so the first secant divisions are defined.
        for (int i = 0; i < m; i++)
        {
            wHmc[i] = 1e-5;
        }

        double kz = A / dz;   // EA/dz, kN/m

        // Allows at most 300 iterations, compared with 400 in the other two solvers.
        for (int it = 0; it < 300; it++)
        {
            double[] toz = new double[m];
            for (int i = 0; i < m; i++)
            {
                if (qs[i] <= 0 || tab[i] is null) continue;
                // Secant stiffness: the mobilized shaft force divided by the node displacement,
                // which is floored at 1e-6 m.
                double wNu = Math.Max(1e-6, wHmc[i]);
                toz[i] = qs[i] * TzQz.Oran(tab[i]!, wNu,
                                            k.CapM, kilKalici, kayaZKritM) / wNu;
            }

            double wu = Math.Max(1e-6, wHmc[n]);
            double qsz = qu > 1e-9
                ? qu * TzQz.UcOranZ(wu, k.CapM, kalinCil, double.NaN) / wu
                : 0;

            double[] alt = new double[m], ub = new double[m], sP = new double[m], dr = new double[m];

            for (int i = 0; i < m; i++)
            {
                ub[i] = toz[i];
                if (i > 0) { ub[i] += kz; alt[i] = -kz; }
                if (i < n) { ub[i] += kz; sP[i] = -kz; }
            }
            ub[n] += qsz;
            // Only the head load drives the system. Soil settlement does not appear, so the
            // springs resist from a fixed soil.
            dr[0] += yukKn;

            for (int i = 1; i < m; i++)
            {
                double mca = alt[i] / ub[i - 1];
                ub[i] -= mca * sP[i - 1];
                dr[i] -= mca * dr[i - 1];
            }
            double[] wYeni = new double[m];
            wYeni[n] = dr[n] / ub[n];
            for (int i = n - 1; i >= 0; i--)
                wYeni[i] = (dr[i] - sP[i] * wYeni[i + 1]) / ub[i];

            double dmaX = 0;
            for (int i = 0; i < m; i++)
            {
                double yeni = 0.5 * wHmc[i] + 0.5 * wYeni[i];
                dmaX = Math.Max(dmaX, Math.Abs(yeni - wHmc[i]));
                wHmc[i] = yeni;
            }

            if (dmaX < 1e-8)
            {
                // Converged results with the head moving upward or more than 0.5 m are still
                // reported as failure.
                if (wHmc[0] < 0 || wHmc[0] > 0.5)
                    return (false, wHmc, 0, 0);

                double uc = qu > 1e-9
                    ? qu * TzQz.UcOranZ(Math.Max(1e-6, wHmc[n]), k.CapM, kalinCil, double.NaN)
                    : 0;
                // Tip load comes from the q-z curve at the final tip displacement, and shaft load
                // is the remainder of the head load, which keeps the two in equilibrium.
                return (true, wHmc, uc, yukKn - uc);
            }
        }
        return (false, wHmc, 0, 0);
    }
}
