using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Baslikli (temele baglanan) kazigin bas rijitligi. Kazik, düğümlerinde yanal zemin yaylarina oturan
/// kiris elemanlariyla modellenir; tepeye birim yatay kuvvet ve birim moment uygulanir, elde edilen
/// 2×2 esneklik matrisinin tersi tepe yay katsayilarini verir. Sonuc kazik basi noktasinda tekil yay
/// olarak temel modeline verilir. [Gerekçe §18.2]
/// </summary>
public sealed class BasRijitligiSonucu
{
    public bool Hesaplandi { get; set; }
    public double KyyKnM { get; set; }       // tepe yatay öteleme yayı
    public double KytKn { get; set; }        // öteleme–dönme çapraz terimi
    public double KttKnM { get; set; }       // tepe dönme yayı
    public double FyH, FyM, FtH, FtM;   // tepeye birim H / birim M altında elde edilen yer değiştirme/dönme
    public List<string> Notlar { get; } = new();
}

public static class BasRijitligi
{
    /// <param name="p">Proje (küme/kil tabakaları ve ayarlar okunur).</param>
    /// <param name="sabitYatakKnM2">Opsiyonel sabit yatak katsayisi. &gt; 0 ise tüm boy boyunca bu değer kullanılır; 0 ise py egrisi.</param>
    /// <param name="eleman">Kiriş eleman sayısı (0 ise otomatik, aksi halde en az 20).</param>
    public static BasRijitligiSonucu Hesapla(KazikProjesi p, double sabitYatakKnM2 = 0, int eleman = 0)
    {
        var k = new BasRijitligiSonucu();
        var kz = p.Kazik;
        if ((!p.Zemin.Var && sabitYatakKnM2 <= 0) || kz.BoyM <= 1e-9) { k.Notlar.Add(""); return k; }

        // An explicit element count is raised to at least 20; for example, 10 becomes 20.
        int n = eleman > 0 ? Math.Max(20, eleman) : AgSikligi.KirisEleman(kz.BoyM);
        double h   = kz.BoyM / n;
        double EI  = kz.EKpa * kz.AtaletM4 * p.Ayarlar.EtkinRijitlikCarpani;

        // Her düğüm için yanal yay rijitliği: birim yatak katsayisi × etki boyu (uç düğümlerde h/2).
        int nNod = n + 1;
        var kpy = new double[nNod];
        for (int i = 0; i < nNod; i++)
        {
            // Node 0 is the pile top, and elevations decrease downward by h per node.
            double z = kz.UstKotM - i * h;
            double kp;
            if (sabitYatakKnM2 > 0)
            {
                kp = sabitYatakKnM2;
            }
            else
            {
                // Points below the last layer use the last layer's properties.
                var tab = p.Zemin.KottakiTabaka(z) ?? p.Zemin.Tabakalar[^1];
                // Depth below ground is floored at 0.01 m so the p–y stiffness at the surface is
                // never evaluated at zero depth.
                kp = PyEgrisi.K0(tab, Math.Max(0.01, p.Zemin.UstKotM - z), p.Zemin.EfektifGerilmeKpa(z), kz.CapM);
            }
            // For example, L = 20 m and n = 40 give h = 0.5 m: end nodes carry 0.25 m of soil and
            // interior nodes 0.5 m.
            kpy[i] = kp * (i == 0 || i == nNod - 1 ? h / 2 : h);   // toplam düğüme yatık py rijitliği (Kn/m)
        }

        // Her düğümde 2 serbestlik: yanal öteleme ve dönme.
        int dof = 2 * nNod;
        var K = new double[dof, dof];
        double aybk = EI / (h * h * h);
        // Euler–Bernoulli beam element with DOF order (v_i, θ_i, v_j, θ_j).
        double[,] ke =
        {
            { 12 * aybk,  6 * aybk * h,   -12 * aybk,  6 * aybk * h },
            {  6 * aybk * h,  4 * aybk * h * h,   -6 * aybk * h,  2 * aybk * h * h },
            { -12 * aybk, -6 * aybk * h,    12 * aybk, -6 * aybk * h },
            {  6 * aybk * h,  2 * aybk * h * h,   -6 * aybk * h,  4 * aybk * h * h }
        };
        for (int e = 0; e < n; e++)
        {
            // Element e joins nodes e and e+1. Global DOF 2i is translation and 2i+1 is rotation.
            int[] dof4 = { 2 * e, 2 * e + 1, 2 * e + 2, 2 * e + 3 };
            for (int a2 = 0; a2 < 4; a2++)
                for (int b2 = 0; b2 < 4; b2++)
                    K[dof4[a2], dof4[b2]] += ke[a2, b2];
        }
        // Soil springs act only on translation; there is no rotational soil spring.
        for (int i = 0; i < nNod; i++)
            K[2 * i, 2 * i] += kpy[i];          // yanal zemin yayı

        // Gaussian elimination with partial pivoting that overwrites A and b. Near-zero pivots are
        // skipped and their unknown is set to 0 instead of throwing.
        static double[] Coz(double[,] A, double[] b)
        {
            int me = b.Length;
            for (int col = 0; col < me; col++)
            {
                int piv = col; for (int r = col + 1; r < me; r++) if (Math.Abs(A[r, col]) > Math.Abs(A[piv, col])) piv = r;
                if (piv != col) { for (int cc = 0; cc < me; cc++) (A[col, cc], A[piv, cc]) = (A[piv, cc], A[col, cc]); (b[col], b[piv]) = (b[piv], b[col]); }
                double sut = A[col, col]; if (Math.Abs(sut) < 1e-14) continue;
                for (int r2 = col + 1; r2 < me; r2++)
                {
                    double ogu = A[r2, col] / sut; if (Math.Abs(ogu) < 1e-16) continue;
                    for (int c2 = col; c2 < me; c2++) A[r2, c2] -= ogu * A[col, c2];
                    b[r2] -= ogu * b[col];
                }
            }
            var s = new double[me];
            for (int r = me - 1; r >= 0; r--)
            {
                double t = b[r];
                for (int c = r + 1; c < me; c++) t -= A[r, c] * s[c];
                s[r] = Math.Abs(A[r, r]) < 1e-14 ? 0 : t / A[r, r];
            }
            return s;
        }

        double[] Sok(double hBirim, double mBirim)   // tepeye birim yatay kuvvet / birim moment
        {
            // The clone is required because Coz destroys its matrix, and K is reused for the
            // second load case.
            var Kw = (double[,])K.Clone();
            var rhs = new double[dof];
            rhs[0] = hBirim; rhs[1] = mBirim;
            return Coz(Kw, rhs);
        }

        double[] s1 = Sok(1.0, 0.0);
        double[] s2 = Sok(0.0, 1.0);
        k.FyH = s1[0]; k.FtH = s1[1];
        k.FyM = s2[0]; k.FtM = s2[1];
        // Rijitlik matrisi (2×2 esneklik matrisinin tersi)
        double det = k.FyH * k.FtM - k.FyM * k.FtH;
        // A singular flexibility matrix returns with Hesaplandi false and no spring values.
        if (Math.Abs(det) < 1e-18) { k.Notlar.Add(""); return k; }
        k.KyyKnM  = k.FtM / det;
        k.KttKnM  = k.FyH / det;
        k.KytKn   = -k.FyM / det;

        // Stiffness is still reported for pile types not tied to the raft; only a note is added.
        if (!KazikTipiAdlari.TemeleBaglanir(kz.Tip)) k.Notlar.Add(OrtakDil.K(""));
        k.Notlar.Add(OrtakDil.K("", k.KyyKnM, k.KytKn, k.KttKnM, n));
        k.Hesaplandi = true;
        return k;
    }
}
