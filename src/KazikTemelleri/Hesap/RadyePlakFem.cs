using System.Diagnostics;
using KazikTemelleri.Plan;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Radye plağı için dikdörtgen ızgara ağı: eleman boyutları, etkin elemanlar (poligon içinde,
/// boşlukların dışında) ve düğüm bulma.
/// </summary>
public sealed class RadyePlakAgi
{
    public int Nx { get; internal set; }
    public int Ny { get; internal set; }
    /// <summary>Eleman boyutu x yönünde (m).</summary>
    public double A { get; internal set; }
    /// <summary>Eleman boyutu y yönünde (m).</summary>
    public double B { get; internal set; }
    public double X0 { get; internal set; }
    public double Y0 { get; internal set; }
    public bool[,] Aktif { get; internal set; } = new bool[0, 0];
    public int AktifAdet { get; internal set; }
    public bool Gecerli => AktifAdet > 0;
    public List<string> Notlar { get; } = [];

    /// <summary>Noktaya en yakın düğüm (i, j) ve o düğüme uzaklık.</summary>
    public (int I, int J, double Uzaklik) Dugum(double x, double y)
    {
        int i = Math.Clamp((int)Math.Round((x - X0) / Math.Max(A, 1e-12)), 0, Nx);
        int j = Math.Clamp((int)Math.Round((y - Y0) / Math.Max(B, 1e-12)), 0, Ny);
        double dx = X0 + i * A - x, dy = Y0 + j * B - y;
        return (i, j, Math.Sqrt(dx * dx + dy * dy));
    }

    /// <summary>Düğüm en az bir etkin elemana değiyor mu?</summary>
    public bool DugumAktif(int i, int j)
    {
        for (int ej = j - 1; ej <= j; ej++)
            for (int ei = i - 1; ei <= i; ei++)
                if (ei >= 0 && ej >= 0 && ei < Nx && ej < Ny && Aktif[ei, ej]) return true;
        return false;
    }
}

/// <summary>
/// Winkler / Pasternak zemini ve kazık yayları üzerinde ince plak (Kirchhoff) sonlu elemanı:
/// düğüm başına 4 serbestlik (w, ∂w/∂x, ∂w/∂y, ∂²w/∂x∂y) taşıyan Bogner–Fox–Schmit dikdörtgen
/// elemanı, bant Cholesky çözümü. Birimler: m, kN, kPa; w aşağı pozitif (oturma).
/// </summary>
public static class RadyePlakFem
{
    private const int EnCokDugum = 40000;

    /// <summary>Poligon (ve boşluklar) için hedef eleman boyutunda ızgara ağı kurar.</summary>
    public static RadyePlakAgi AgKur(IReadOnlyList<Nk> koseler, IReadOnlyList<IReadOnlyList<Nk>>? delikler, double hedefElemanM)
    {
        var ag = new RadyePlakAgi();
        if (koseler == null || koseler.Count < 3)
        {
            ag.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Radye alanı tanımlı değil (en az 3 köşe gerekir)."));
            return ag;
        }
        var (minX, minY, maxX, maxY) = Geometri.SinirKutusu(koseler);
        double w = maxX - minX, h = maxY - minY;
        double hedef = hedefElemanM > 1e-6 ? hedefElemanM : 0.5;
        int nx = Math.Max(1, (int)Math.Ceiling(w / hedef - 1e-9));
        int ny = Math.Max(1, (int)Math.Ceiling(h / hedef - 1e-9));
        while ((long)(nx + 1) * (ny + 1) > EnCokDugum)
        {
            nx = Math.Max(1, (int)Math.Ceiling(nx / 1.25));
            ny = Math.Max(1, (int)Math.Ceiling(ny / 1.25));
        }
        ag.Nx = nx; ag.Ny = ny; ag.X0 = minX; ag.Y0 = minY;
        ag.A = w / nx; ag.B = h / ny;
        if (ag.A <= 1e-9 || ag.B <= 1e-9)
        {
            ag.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Radye alanı çizgisel; ağ kurulamadı."));
            ag.Nx = ag.Ny = 0;
            return ag;
        }
        if (Math.Abs(ag.A - hedef) > 0.25 * hedef || Math.Abs(ag.B - hedef) > 0.25 * hedef)
            ag.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Ağ eleman boyutu {0:0.###} × {1:0.###} m (hedef {2:0.###} m).", ag.A, ag.B, hedef));
        var aktif = new bool[nx, ny];
        int adet = 0;
        for (int ej = 0; ej < ny; ej++)
            for (int ei = 0; ei < nx; ei++)
            {
                var m = new Nk(minX + (ei + 0.5) * ag.A, minY + (ej + 0.5) * ag.B);
                bool ic = Geometri.Iceride(m, koseler);
                if (ic && delikler != null)
                    foreach (var d in delikler)
                        if (d != null && d.Count >= 3 && Geometri.Iceride(m, d)) { ic = false; break; }
                aktif[ei, ej] = ic;
                if (ic) adet++;
            }
        ag.Aktif = aktif;
        ag.AktifAdet = adet;
        if (adet == 0) ag.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Radye ağında etkin eleman yok."));
        return ag;
    }

    /// <summary>
    /// Rijitlik sistemini kurar ve çarpanlar (Cholesky). Kazık yayları en yakın düğüme bağlanır;
    /// yayların I/J indisleri burada atanır.
    /// </summary>
    public static RadyePlakSistemi KurPoligon(RadyePlakAgi ag, double kalinlikM, double betonEKpa, double poisson,
        double yatakKnM3, double pasternakGpKnM, IReadOnlyList<(double X, double Y, RadyeKazigi Yay)>? yaylar)
    {
        var s = new RadyePlakSistemi();
        if (ag == null || !ag.Gecerli) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Radye ağı geçersiz.")); return s; }
        if (kalinlikM <= 0 || betonEKpa <= 0) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Radye kalınlığı ve beton modülü pozitif olmalı.")); return s; }
        var sure = Stopwatch.StartNew();
        int nx = ag.Nx, ny = ag.Ny;
        s.nx = nx; s.ny = ny; s.dx = ag.A; s.dy = ag.B; s.x0 = ag.X0; s.y0 = ag.Y0;
        s.aktifEleman = ag.Aktif;
        double nu = Math.Clamp(poisson, 0.0, 0.49);
        s.poisson = nu;
        s.plakRijitligi = betonEKpa * Math.Pow(kalinlikM, 3) / (12.0 * (1.0 - nu * nu));
        s.yatakKatsayisi = Math.Max(0.0, yatakKnM3);
        s.dugumSayisi = (nx + 1) * (ny + 1);
        s.serbestlikSayisi = 4 * s.dugumSayisi;
        bool xHizli = nx <= ny;
        s.bantGenisligi = 4 * ((xHizli ? nx : ny) + 2) + 3;
        int n = s.serbestlikSayisi, hb = s.bantGenisligi;
        var band = new double[n, hb + 1];

        var ke = ElemanRijitligi(ag.A, ag.B, s.plakRijitligi, nu, s.yatakKatsayisi, Math.Max(0.0, pasternakGpKnM));
        var dof = new int[16];
        for (int ej = 0; ej < ny; ej++)
            for (int ei = 0; ei < nx; ei++)
            {
                if (!ag.Aktif[ei, ej]) continue;
                ElemanSerbestlikleri(s, ei, ej, dof);
                for (int a = 0; a < 16; a++)
                    for (int b = 0; b < 16; b++)
                    {
                        int r = dof[a], c = dof[b];
                        if (c < r) continue;
                        band[r, c - r] += ke[a, b];
                    }
            }

        // Etkin elemana değmeyen düğümler sabitlenir.
        for (int j = 0; j <= ny; j++)
            for (int i = 0; i <= nx; i++)
            {
                if (ag.DugumAktif(i, j)) continue;
                int d0 = 4 * Sira(s, i, j);
                for (int k = 0; k < 4; k++) { s.sabitSerbestlikler.Add(d0 + k); band[d0 + k, 0] = 1.0; }
            }

        var kaziklar = new List<RadyeKazigi>();
        if (yaylar != null)
            foreach (var (x, y, yay) in yaylar)
            {
                var (i, j, _) = ag.Dugum(x, y);
                yay.I = i; yay.J = j;
                kaziklar.Add(yay);
                if (!ag.DugumAktif(i, j))
                {
                    s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Kazık ({0:0.##}; {1:0.##}) radye ağının dışında kalıyor; plağa bağlanmadı.", x, y));
                    continue;
                }
                int d0 = 4 * Sira(s, i, j);
                band[d0, 0] += Math.Max(0.0, yay.KvKnM);
                if (yay.MomentAktarir && yay.KttKnMRad > 0)
                {
                    band[d0 + 1, 0] += yay.KttKnMRad;
                    band[d0 + 2, 0] += yay.KttKnMRad;
                }
            }
        s.Kaziklar = kaziklar;

        if (!Cholesky(band, n, hb))
        {
            s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Radye rijitlik matrisi pozitif tanımlı değil (yatak katsayısı ve kazık yayı yok ya da yetersiz)."));
            return s;
        }
        s.rijitlik = band;
        s.CarpanlamaMs = sure.ElapsedMilliseconds;
        s.Hazir = true;
        return s;
    }

    /// <summary>
    /// Çarpanlanmış sistemi düzgün yayılı yük (kPa), düğüm tekil yükleri (kN) ve düğüm momentleri
    /// (kN·m) ile çözer.
    /// </summary>
    public static RadyeSonucu YukCoz(RadyePlakSistemi s, double duzgunKpa,
        IReadOnlyList<(int DugumI, int DugumJ, double P)>? tekiller,
        IReadOnlyList<(int DugumI, int DugumJ, double Mx, double My)>? momentler)
    {
        var r = new RadyeSonucu();
        if (s == null || !s.Hazir) { r.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Radye plak sistemi hazır değil.")); return r; }
        int n = s.serbestlikSayisi;
        var f = new double[n];
        if (Math.Abs(duzgunKpa) > 0)
        {
            var fe = ElemanYuku(s.dx, s.dy);
            var dof = new int[16];
            for (int ej = 0; ej < s.ny; ej++)
                for (int ei = 0; ei < s.nx; ei++)
                {
                    if (!s.aktifEleman[ei, ej]) continue;
                    ElemanSerbestlikleri(s, ei, ej, dof);
                    for (int a = 0; a < 16; a++) f[dof[a]] += duzgunKpa * fe[a];
                }
        }
        if (tekiller != null)
            foreach (var (i, j, p) in tekiller)
                f[4 * Sira(s, Math.Clamp(i, 0, s.nx), Math.Clamp(j, 0, s.ny))] += p;
        if (momentler != null)
            foreach (var (i, j, mx, my) in momentler)
            {
                int d0 = 4 * Sira(s, Math.Clamp(i, 0, s.nx), Math.Clamp(j, 0, s.ny));
                f[d0 + 2] += mx;
                f[d0 + 1] -= my;
            }
        foreach (int d in s.sabitSerbestlikler) f[d] = 0.0;
        s.yukVektoru = f;

        var u = CholeskyCoz(s.rijitlik, n, s.bantGenisligi, f);

        // W düğüm sırası: 4*(j*(Nx+1)+i).
        var w = new double[n];
        for (int j = 0; j <= s.ny; j++)
            for (int i = 0; i <= s.nx; i++)
            {
                int hedef = 4 * (j * (s.nx + 1) + i), kaynak = 4 * Sira(s, i, j);
                for (int k = 0; k < 4; k++) w[hedef + k] = u[kaynak + k];
            }
        r.W = w;
        r.Nx = s.nx; r.Ny = s.ny; r.DxM = s.dx; r.DyM = s.dy; r.X0M = s.x0; r.Y0M = s.y0;
        r.AktifEleman = s.aktifEleman;

        // Eleman merkezinde momentler: M = −D·κ.
        var mxE = new double[s.nx, s.ny];
        var myE = new double[s.nx, s.ny];
        var (bxx, byy, _) = MerkezEgrilikleri(s.dx, s.dy);
        double dp = s.plakRijitligi;
        double nu = NuGeri(s);
        var dofE = new int[16];
        double maksMx = 0, maksMy = 0;
        for (int ej = 0; ej < s.ny; ej++)
            for (int ei = 0; ei < s.nx; ei++)
            {
                if (!s.aktifEleman[ei, ej]) continue;
                ElemanSerbestlikleri(s, ei, ej, dofE);
                double kx = 0, ky = 0;
                for (int a = 0; a < 16; a++) { kx += bxx[a] * u[dofE[a]]; ky += byy[a] * u[dofE[a]]; }
                mxE[ei, ej] = -dp * (kx + nu * ky);
                myE[ei, ej] = -dp * (nu * kx + ky);
                if (Math.Abs(mxE[ei, ej]) > Math.Abs(maksMx)) maksMx = mxE[ei, ej];
                if (Math.Abs(myE[ei, ej]) > Math.Abs(maksMy)) maksMy = myE[ei, ej];
            }
        r.MxKnM = mxE; r.MyKnM = myE;
        r.MaksMxKnM = Math.Abs(maksMx); r.MaksMyKnM = Math.Abs(maksMy);

        double maksW = 0, mwx = 0, mwy = 0;
        for (int j = 0; j <= s.ny; j++)
            for (int i = 0; i <= s.nx; i++)
            {
                double wi = w[4 * (j * (s.nx + 1) + i)];
                if (Math.Abs(wi) > Math.Abs(maksW)) { maksW = wi; mwx = s.x0 + i * s.dx; mwy = s.y0 + j * s.dy; }
            }
        r.MaksWM = Math.Abs(maksW); r.MaksWx = mwx; r.MaksWy = mwy;
        r.Hesaplandi = true;
        return r;
    }

    /// <summary>Ağ, sistem ve yükleri tek çağrıda kurup çözer; tekil yükler en yakın düğüme taşınır.</summary>
    public static RadyeSonucu CozPoligon(IReadOnlyList<Nk> koseler, IReadOnlyList<IReadOnlyList<Nk>>? delikler,
        double kalinlikM, double betonEKpa, double poisson, double yatakKnM3, double hedefElemanM, double duzgunKpa,
        double pasternakGpKnM, IReadOnlyList<(double x, double y, double nKn)>? tekiller,
        IReadOnlyList<(double x, double y, RadyeKazigi kazik)>? yaylar,
        IReadOnlyList<(double x, double y, double mxKnM, double myKnM)>? momentler)
    {
        var ag = AgKur(koseler, delikler, hedefElemanM);
        if (!ag.Gecerli)
        {
            var bos = new RadyeSonucu();
            bos.Notlar.AddRange(ag.Notlar);
            return bos;
        }
        var sistem = KurPoligon(ag, kalinlikM, betonEKpa, poisson, yatakKnM3, pasternakGpKnM,
            yaylar?.Select(y => (y.x, y.y, y.kazik)).ToList());
        if (!sistem.Hazir)
        {
            var bos = new RadyeSonucu();
            bos.Notlar.AddRange(ag.Notlar);
            bos.Notlar.AddRange(sistem.Notlar);
            return bos;
        }
        var tekilHucre = new List<(int, int, double)>();
        var tasinan = new List<RadyeSonucu.TasinanYuk>();
        if (tekiller != null)
            foreach (var (x, y, p) in tekiller)
            {
                var (i, j, uz) = ag.Dugum(x, y);
                bool disarida = !ag.DugumAktif(i, j) || !Geometri.Iceride(new Nk(x, y), koseler);
                tekilHucre.Add((i, j, p));
                tasinan.Add(new RadyeSonucu.TasinanYuk(x, y, p, uz, disarida));
            }
        List<(int, int, double, double)>? mAg = null;
        if (momentler != null && momentler.Count > 0)
        {
            mAg = new();
            foreach (var (x, y, mx, my) in momentler)
            {
                var (i, j, _) = ag.Dugum(x, y);
                mAg.Add((i, j, mx, my));
            }
        }
        var r = YukCoz(sistem, duzgunKpa, tekilHucre, mAg);
        r.Notlar.AddRange(ag.Notlar);
        r.Notlar.AddRange(sistem.Notlar);
        r.TasinanYukler.AddRange(tasinan);
        int disari = tasinan.Count(t => t.Disarida);
        if (disari > 0) r.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("{0} tekil yük radye dışında; en yakın düğüme taşındı.", disari));
        return r;
    }

    /// <summary>Winkler zemin tepkisi toplamı (kN): etkin elemanlarda k·w ortalaması × eleman alanı.</summary>
    public static double ZeminTepkisiKn(RadyeSonucu plak, double yatakKnM3)
    {
        if (plak == null || !plak.Hesaplandi || plak.W.Length == 0 || yatakKnM3 <= 0) return 0.0;
        // k·∫w dA, elemanın şekil fonksiyonlarıyla tam integral: Σ (∫N dA)·u.
        var fe = ElemanYuku(plak.DxM, plak.DyM);
        int[] di = { 0, 1, 1, 0 }, dj = { 0, 0, 1, 1 };
        double t = 0;
        for (int ej = 0; ej < plak.Ny; ej++)
            for (int ei = 0; ei < plak.Nx; ei++)
            {
                if (!plak.Aktif(ei, ej)) continue;
                for (int k = 0; k < 4; k++)
                {
                    int d0 = 4 * ((ej + dj[k]) * (plak.Nx + 1) + ei + di[k]);
                    for (int q = 0; q < 4; q++) t += yatakKnM3 * fe[4 * k + q] * plak.W[d0 + q];
                }
            }
        return t;
    }

    // ---- eleman ----

    private static int Sira(RadyePlakSistemi s, int i, int j)
        => s.nx <= s.ny ? j * (s.nx + 1) + i : i * (s.ny + 1) + j;

    private static double NuGeri(RadyePlakSistemi s) => s.poisson;

    private static void ElemanSerbestlikleri(RadyePlakSistemi s, int ei, int ej, int[] dof)
    {
        // Yerel düğümler: (0,0), (1,0), (1,1), (0,1).
        int[] di = { 0, 1, 1, 0 }, dj = { 0, 0, 1, 1 };
        for (int k = 0; k < 4; k++)
        {
            int d0 = 4 * Sira(s, ei + di[k], ej + dj[k]);
            for (int q = 0; q < 4; q++) dof[4 * k + q] = d0 + q;
        }
    }

    // Hermite: değer/eğim fonksiyonları, s ∈ [0,1], uç 0 ya da 1.
    private static double Hv(int uc, double s) => uc == 0 ? 1 - 3 * s * s + 2 * s * s * s : 3 * s * s - 2 * s * s * s;
    private static double Hs(int uc, double s, double l) => uc == 0 ? l * (s - 2 * s * s + s * s * s) : l * (-s * s + s * s * s);
    private static double Hv1(int uc, double s, double l) => (uc == 0 ? -6 * s + 6 * s * s : 6 * s - 6 * s * s) / l;
    private static double Hs1(int uc, double s) => uc == 0 ? 1 - 4 * s + 3 * s * s : -2 * s + 3 * s * s;
    private static double Hv2(int uc, double s, double l) => (uc == 0 ? -6 + 12 * s : 6 - 12 * s) / (l * l);
    private static double Hs2(int uc, double s, double l) => (uc == 0 ? -4 + 6 * s : -2 + 6 * s) / l;

    /// <summary>16 şekil fonksiyonunun değer ve türevleri (N, Nx, Ny, Nxx, Nyy, Nxy).</summary>
    private static void Sekil(double sx, double sy, double a, double b,
        double[] n, double[] nx, double[] ny, double[] nxx, double[] nyy, double[] nxy)
    {
        int[] ux = { 0, 1, 1, 0 }, uy = { 0, 0, 1, 1 };
        for (int k = 0; k < 4; k++)
        {
            int px = ux[k], py = uy[k];
            // X yönü fonksiyonları: değer (v) ve eğim (s).
            double xv = Hv(px, sx), xs = Hs(px, sx, a), xv1 = Hv1(px, sx, a), xs1 = Hs1(px, sx), xv2 = Hv2(px, sx, a), xs2 = Hs2(px, sx, a);
            double yv = Hv(py, sy), ys = Hs(py, sy, b), yv1 = Hv1(py, sy, b), ys1 = Hs1(py, sy), yv2 = Hv2(py, sy, b), ys2 = Hs2(py, sy, b);
            double[] fx = { xv, xs, xv, xs }, fy = { yv, yv, ys, ys };
            double[] fx1 = { xv1, xs1, xv1, xs1 }, fy1 = { yv1, yv1, ys1, ys1 };
            double[] fx2 = { xv2, xs2, xv2, xs2 }, fy2 = { yv2, yv2, ys2, ys2 };
            for (int q = 0; q < 4; q++)
            {
                int i = 4 * k + q;
                n[i] = fx[q] * fy[q];
                nx[i] = fx1[q] * fy[q];
                ny[i] = fx[q] * fy1[q];
                nxx[i] = fx2[q] * fy[q];
                nyy[i] = fx[q] * fy2[q];
                nxy[i] = fx1[q] * fy1[q];
            }
        }
    }

    private static readonly double[] GaussX = { 0.0694318442029737, 0.3300094782075719, 0.6699905217924281, 0.9305681557970263 };
    private static readonly double[] GaussW = { 0.1739274225687269, 0.3260725774312731, 0.3260725774312731, 0.1739274225687269 };

    private static double[,] ElemanRijitligi(double a, double b, double dp, double nu, double k, double gp)
    {
        var ke = new double[16, 16];
        double[] n = new double[16], nx = new double[16], ny = new double[16], nxx = new double[16], nyy = new double[16], nxy = new double[16];
        for (int gi = 0; gi < 4; gi++)
            for (int gj = 0; gj < 4; gj++)
            {
                Sekil(GaussX[gi], GaussX[gj], a, b, n, nx, ny, nxx, nyy, nxy);
                double wgt = GaussW[gi] * GaussW[gj] * a * b;
                for (int p = 0; p < 16; p++)
                    for (int q = 0; q < 16; q++)
                    {
                        double egilme = dp * (nxx[p] * nxx[q] + nyy[p] * nyy[q] + nu * (nxx[p] * nyy[q] + nyy[p] * nxx[q])
                                              + 2.0 * (1.0 - nu) * nxy[p] * nxy[q]);
                        ke[p, q] += wgt * (egilme + k * n[p] * n[q] + gp * (nx[p] * nx[q] + ny[p] * ny[q]));
                    }
            }
        return ke;
    }

    private static double[] ElemanYuku(double a, double b)
    {
        var fe = new double[16];
        double[] n = new double[16], t = new double[16];
        for (int gi = 0; gi < 4; gi++)
            for (int gj = 0; gj < 4; gj++)
            {
                Sekil(GaussX[gi], GaussX[gj], a, b, n, t, t, t, t, t);
                double wgt = GaussW[gi] * GaussW[gj] * a * b;
                for (int p = 0; p < 16; p++) fe[p] += wgt * n[p];
            }
        return fe;
    }

    private static (double[] Bxx, double[] Byy, double[] Bxy) MerkezEgrilikleri(double a, double b)
    {
        double[] n = new double[16], nx = new double[16], ny = new double[16], nxx = new double[16], nyy = new double[16], nxy = new double[16];
        Sekil(0.5, 0.5, a, b, n, nx, ny, nxx, nyy, nxy);
        return (nxx, nyy, nxy);
    }

    // ---- bant Cholesky (üst üçgen U, A = Uᵀ·U; bant[i, j−i]) ----

    private static bool Cholesky(double[,] band, int n, int hb)
    {
        for (int i = 0; i < n; i++)
        {
            int jSon = Math.Min(n - 1, i + hb);
            for (int j = i; j <= jSon; j++)
            {
                double toplam = band[i, j - i];
                int kBas = Math.Max(0, j - hb);
                for (int k = kBas; k < i; k++)
                {
                    if (i - k > hb) continue;
                    toplam -= band[k, i - k] * band[k, j - k];
                }
                if (j == i)
                {
                    if (toplam <= 1e-12 * Math.Max(1.0, Math.Abs(band[i, 0]))) return false;
                    band[i, 0] = Math.Sqrt(toplam);
                }
                else band[i, j - i] = toplam / band[i, 0];
            }
        }
        return true;
    }

    private static double[] CholeskyCoz(double[,] u, int n, int hb, double[] f)
    {
        var z = new double[n];
        for (int i = 0; i < n; i++)
        {
            double t = f[i];
            for (int k = Math.Max(0, i - hb); k < i; k++) t -= u[k, i - k] * z[k];
            z[i] = t / u[i, 0];
        }
        var x = new double[n];
        for (int i = n - 1; i >= 0; i--)
        {
            double t = z[i];
            int son = Math.Min(n - 1, i + hb);
            for (int k = i + 1; k <= son; k++) t -= u[i, k - i] * x[k];
            x[i] = t / u[i, 0];
        }
        return x;
    }
}
