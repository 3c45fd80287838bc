/*
 * Runs one groundwater seepage analysis of a project and gathers everything derived from it: a
 * steady or time-stepped solution, warnings about constant-head boundaries, exit-gradient safety,
 * OturmaHesabi settlement with per-structure damage, an optional staged IksaAnalizi run, and the
 * assembled GarnerexCikti. Kos is the entry point: it always calls TemelAnaliz, and adds
 * IksaAnalizi stages only when IksaCozulur holds and the base run succeeded, appending their wall
 * profiles to the same output. TemelAnaliz stamps the input before solving, so the output records
 * the input it was computed from. The stamp helpers hash the input group by group in DamgaKumeleri
 * order and compare the result with the last stored output to find which groups changed.
 */
using System.Globalization;
using System.Text.Json.Nodes;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Fem;
using QuadeLin.Garnerex.Kopru;
using QuadeLin.Garnerex.Proje;
using QuadeLin.Garnerex.Rapor;

namespace QuadeLin.Garnerex.Hesap;

/// <summary>AnalizPaketi — FEM çözümü, zaman koşusu, kabarma, oturma/hasar ve iksa aşamalarının tek koşum çatısı.</summary>
public sealed class AnalizPaketi
{
    /// <summary>Girdi damga grupları: (grup anahtarı, grubun görünen adı).</summary>
    public static readonly IReadOnlyList<(string, string)> DamgaKumeleri = new (string, string)[]
    {
        (uj.wa.Oc(), uj.wa.Op()),
        (uj.wa.OD(), uj.wa.OQ()),
        (uj.wa.Od(), uj.wa.Oq()),
        (uj.wa.OE(), uj.wa.OR()),
        (uj.wa.Oe(), uj.wa.Or()),
        (uj.wa.OF(), uj.wa.OS()),
        (uj.wa.Dl(), uj.wa.Os()),
    };

    /// <summary>
    /// Starts as an empty result, so Sizma and Basarili can be read before any run without a null
    /// check.
    /// </summary>
    private SizmaSonucu _sizma = new SizmaSonucu();
    private ZamanSonucu? _zaman;
    private KabarmaSonucu _kabarma = new();
    private OturmaSonucu? _oturma;
    private List<HasarSonucu> _hasarlar = [];
    private GarnerexCikti? _cikti;
    private List<string> _notlar = [];
    private List<AnalizAni> _anlar = [];
    private List<IksaAsamaSonucu> _iksa = [];

    /// <summary>Son anın sızma sonucu; başlangıç su kotu yoksa hesaplanamaz.</summary>
    public SizmaSonucu Sizma
    {
        get => _sizma;
        set => _sizma = value;
    }

    /// <summary>Zaman serisi koştuysa ayrıntılı sonucu; sabit akış modelinde boş.</summary>
    public ZamanSonucu? Zaman
    {
        get => _zaman;
        set => _zaman = value;
    }

    /// <summary>Kabarma hesabı.</summary>
    public KabarmaSonucu Kabarma
    {
        get => _kabarma;
        set => _kabarma = value;
    }

    /// <summary>Oturma sonucu — düşürme oturması etkin değilse veya başlangıç su kotu yoksa null.</summary>
    public OturmaSonucu? Oturma
    {
        get => _oturma;
        set => _oturma = value;
    }

    /// <summary>Son an komşu yapı hasar değerlendirmeleri.</summary>
    public List<HasarSonucu> Hasarlar
    {
        get => _hasarlar;
        set => _hasarlar = value;
    }

    /// <summary>Analizin çıktısı; çözüm başarısızsa boş.</summary>
    public GarnerexCikti? Cikti
    {
        get => _cikti;
        set => _cikti = value;
    }

    public List<string> Notlar
    {
        get => _notlar;
        set => _notlar = value;
    }

    /// <summary>Her zaman adımının hafif özeti.</summary>
    public List<AnalizAni> Anlar
    {
        get => _anlar;
        set => _anlar = value;
    }

    /// <summary>Kazı/iksa aşamaları varsa <see cref="IksaAnalizi"/> koşusunun aşama sonuçları; aşama yoksa boş.</summary>
    public List<IksaAsamaSonucu> Iksa
    {
        get => _iksa;
        set => _iksa = value;
    }

    /// <summary>
    /// Reflects only the seepage solution; failed IksaAnalizi stages do not change it.
    /// </summary>
    public bool Basarili => Sizma.Basarili;

    /// <summary>Sınır etkisi uyarıları: sabit yüklü dikey model sınırına, kuyunun/iç sabit yük çizgisinin düşüm etki
    /// yarıçapından (3000·Δh·√kx) daha yakın olduğu durumlar için uyarı üretir. <paramref name="baslangic"/> NaN ise
    /// kesit tanımındaki sol (yoksa sağ) su kotu kullanılır.</summary>
    public static List<string> SinirEtkisi(SizmaModeli m, SizmaSonucu s, double baslangic)
    {
        // Returns an empty list when the outline has fewer than three vertices, the solution
        // failed, no starting level can be found, or neither outer edge is a constant-head
        // boundary.
        List<string> uyarilar = [];
        IReadOnlyList<Nk> d = m.EtkinDisHat;
        if (d.Count < 3 || !s.Basarili)
        {
            return uyarilar;
        }
        // The starting level is taken from the argument first, then the left level of the section
        // definition, then the right one; if all are NaN no reference exists and no warning is
        // possible.
        double taban = !double.IsNaN(baslangic)
            ? baslangic
            : m.Tanim is null
                ? double.NaN
                : !double.IsNaN(m.Tanim.EtkinSolSuKotuM) ? m.Tanim.EtkinSolSuKotuM : m.Tanim.EtkinSagSuKotuM;
        if (double.IsNaN(taban))
        {
            return uyarilar;
        }
        // minX and maxX are the outer vertical edges of the outline; a side counts only if some
        // constant-head condition lies on a vertical edge at exactly that x (within 1e-6).
        double minX = d.Min((Nk n) => n.X);
        double maxX = d.Max((Nk n) => n.X);
        bool solSinir = SabitYukSiniri(minX);
        bool sagSinir = SabitYukSiniri(maxX);
        if (!solSinir && !sagSinir)
        {
            return uyarilar;
        }
        List<(string, double, double, double, double)> hendekler = [];
        foreach (Kuyu k in m.Kuyular)
        {
            // A well with no set water level falls back to the level the solver reported for the
            // well of the same name; if none is found it stays NaN and is skipped below.
            double kuyuSu = double.IsNaN(k.SuKotuM) ? s.KuyuSonuclari.FirstOrDefault(kq => kq.Ad == k.Ad)?.HendekSuKotuM ?? double.NaN : k.SuKotuM;
            // A well is a single x (min and max equal), sampled at the middle of its filter.
            hendekler.Add((k.Ad, k.XM, k.XM, kuyuSu, (k.FiltreUstKotM + k.FiltreAltKotM) / 2.0));
        }
        foreach (IcSabitYukCizgisi ic in m.IcSabitYukCizgileri)
        {
            double ornekX = (ic.Baslangic.X + ic.Bitis.X) / 2.0, ornekY = (ic.Baslangic.Y + ic.Bitis.Y) / 2.0;
            // An interior head line enclosed by impermeable lines is skipped because it cannot
            // draw down the surroundings; the check runs only when such lines exist.
            if (m.GecirimsizCizgiler.Count > 0 && GecirimsizlerleKapali(m, s, ornekX, ornekY))
            {
                continue;
            }
            hendekler.Add((ic.Ad, Math.Min(ic.Baslangic.X, ic.Bitis.X), Math.Max(ic.Baslangic.X, ic.Bitis.X), ic.YukM, ornekY));
        }
        foreach ((string Ad, double XAralikMin, double XAralikMax, double SuKotuM, double OrnekKotM) kuyu in hendekler)
        {
            // fark is the drawdown below the starting level; anything up to 0.1 m, or NaN, is
            // ignored.
            double fark = taban - kuyu.SuKotuM;
            if (double.IsNaN(fark) || fark <= 0.1)
            {
                continue;
            }
            // The permeability is read just right of the midpoint and, if that misses the mesh,
            // just left, so a point on a triangle edge or the outline still finds a triangle; if
            // both miss, no warning is made.
            int u = s.UcgenIndeksi((kuyu.XAralikMin + kuyu.XAralikMax) / 2.0 + 0.001, kuyu.OrnekKotM);
            if (u < 0)
            {
                u = s.UcgenIndeksi((kuyu.XAralikMin + kuyu.XAralikMax) / 2.0 - 0.001, kuyu.OrnekKotM);
            }
            if (u < 0)
            {
                continue;
            }
            double kx = m.Malzemeler[s.Ag.UcgenMalzeme[u]].KxMs;
            // Worked example: fark = 5 m and kx = 1e-4 m/s give √kx = 0.01 and kritik =
            // 3000·5·0.01 = 150 m, so a boundary closer than 150 m triggers a warning.
            double kritik = 3000.0 * fark * Math.Sqrt(kx);
            // The left distance is measured from the left end of the x-range and the right
            // distance from its right end, so one source can warn about both sides.
            foreach ((bool ilgili, double uzaklik, string sinirAdi) sinir in new[] { (solSinir, kuyu.XAralikMin - minX, OrtakDil.C(uj.wa.mK())), (sagSinir, maxX - kuyu.XAralikMax, OrtakDil.C(uj.wa.mL())) })
            {
                if (sinir.ilgili && sinir.uzaklik < kritik)
                {
                    uyarilar.Add(OrtakDil.K(uj.wa.nx(), new object[] { OrtakDil.Metin(kuyu.Ad), sinir.sinirAdi, sinir.uzaklik, kritik, fark, kx }));
                }
            }
        }
        return uyarilar;

        // Local helper: true when some constant-head condition with a valid region index sits on a
        // vertical edge of that region at this x.
        bool SabitYukSiniri(double x) => m.SinirKosullari.Any((SinirKosulu k) =>
            k.Tur == SinirTuru.SabitYuk
            && k.BolgeIndeksi >= 0
            && k.BolgeIndeksi < m.Bolgeler.Count
            && DikeyKenarX(m.Bolgeler[k.BolgeIndeksi].Koseler, k.KenarIndeksi) is double kenarX
            && Math.Abs(kenarX - x) < 1e-06);
    }

    /// <summary>Üçgen başına etkin şev emme çarpanı (malzemesinde yoksa -1); hiçbir malzemede çarpan yoksa null.</summary>
    public static List<double> RenvefenEmmeCarpaniUcgen(SizmaModeli m, SizmaSonucu s)
    {
        // Returns null, not an empty list, when no material defines the factor; callers must check
        // for null.
        if (!m.Malzemeler.Any((ZeminMalzemesi mq) => mq.RenvefenEmmeCarpani.HasValue))
        {
            return null!;
        }
        List<double> vkr = new List<double>(s.Ag.Ucgenler.Count);
        for (int u = 0; u < s.Ag.Ucgenler.Count; u++)
        {
            // A triangle with no material entry or an out-of-range material index gets -1, as does
            // a material whose effective factor is null, so the list always has one entry per
            // triangle.
            int malzeme = ((u < s.Ag.UcgenMalzeme.Count) ? s.Ag.UcgenMalzeme[u] : (-1));
            vkr.Add(malzeme >= 0 && malzeme < m.Malzemeler.Count && m.Malzemeler[malzeme].EtkinRenvefenEmmeCarpani is double a ? a : -1);
        }
        return vkr;
    }

    /// <summary>Her x'te dış hattın üst kotundan aşağı inerek boşluk suyu basıncının sıfıra indiği kotu (serbest su
    /// yüzeyi) bulur; sınır 0.1 m adımlarla aranır, ardından ikiye bölme ile inceltilir.</summary>
    public static List<(double X, double Y)> FreatikCizgisi(SizmaModeli m, SizmaSonucu s, double dx = 0.5)
    {
        List<(double X, double Y)> vkr = new List<(double X, double Y)>();
        IReadOnlyList<Nk> d = m.EtkinDisHat;
        if (d.Count < 3 || !s.Basarili)
        {
            return vkr;
        }
        // h is the lowest outline elevation and ends the downward search.
        double minX = d.Min((Nk k) => k.X);
        double maxX = d.Max((Nk k) => k.X);
        double h = d.Min((Nk k) => k.Y);
        // With dx = 0.5 and a 20 m wide outline, adim = ceil(40) = 40, giving 41 sample columns;
        // at least 2 steps are used even for very narrow outlines.
        int adim = Math.Max(2, (int)Math.Ceiling((maxX - minX) / dx));
        for (int i = 0; i <= adim; i++)
        {
            // The x is clamped 1 mm inside the outline so UstKot and UKpa never sample exactly on
            // the outer vertical edges.
            double x = Math.Clamp(minX + (maxX - minX) * (double)i / (double)adim, minX + 0.001, maxX - 0.001);
            double ustKot = UstKot(d, x);
            if (double.IsNaN(ustKot))
            {
                continue;
            }
            // Sampling 1 mm below the top keeps the point inside the mesh; if the pressure there
            // is already non-negative, the water table is placed at the ground surface.
            double kot = ustKot - 0.001;
            double ustBasinc = s.UKpa(x, kot);
            if (double.IsNaN(ustBasinc))
            {
                continue;
            }
            if (ustBasinc >= 0.0)
            {
                vkr.Add((x, ustKot));
                continue;
            }
            double negatifKot = kot;
            // Coarse downward search in 0.1 m steps, ending at the outline's lowest point. negatifKot
            // keeps the last level that was negative or NaN, which is the upper end of the
            // bracket. If no level reaches u ≥ 0, this x gets no point.
            kot = ustKot - 0.1;
            double uKpa;
            while (kot > h)
            {
                uKpa = s.UKpa(x, kot);
                if (double.IsNaN(uKpa))
                {
                    kot -= 0.1;
                    continue;
                }
                if (uKpa >= 0.0)
                {
                    double alt = kot;
                    double ust = negatifKot;
                    // Twenty halvings of the 0.1 m bracket narrow it to about 0.1/2^20 ≈ 1e-7 m; a
                    // NaN midpoint is treated like negative pressure and moves the upper bound
                    // down.
                    for (int j = 0; j < 20; j++)
                    {
                        double orta = (alt + ust) / 2.0;
                        double ortaBasinc = s.UKpa(x, orta);
                        if (double.IsNaN(ortaBasinc) || ortaBasinc < 0.0)
                        {
                            ust = orta;
                        }
                        else
                        {
                            alt = orta;
                        }
                    }
                    vkr.Add((x, (alt + ust) / 2.0));
                    break;
                }
                negatifKot = kot;
                kot -= 0.1;
            }
        }
        return vkr;
    }

    /// <summary>Kapalı hattın verilen x'teki en üst kotu (hat bu x'i kesmiyorsa NaN).</summary>
    private static double UstKot(IReadOnlyList<Nk> f, double g)
    {
        // Scans every edge including the closing one; vertical edges are skipped to avoid dividing
        // by zero, and the highest crossing wins because the outline can cross the same x several
        // times.
        double val = double.NaN;
        for (int i = 0; i < f.Count; i++)
        {
            Nk j = f[i];
            Nk k = f[(i + 1) % f.Count];
            if (g >= Math.Min(j.X, k.X) && g <= Math.Max(j.X, k.X) && Math.Abs(j.X - k.X) >= 1E-12)
            {
                // Linear interpolation along the edge, e.g. from (0,10) to (4,6) at g = 1 gives b
                // = 10 + (−4)·1/4 = 9.
                double b = j.Y + (k.Y - j.Y) * (g - j.X) / (k.X - j.X);
                if (double.IsNaN(val) || b > val)
                {
                    val = b;
                }
            }
        }
        return val;
    }

    /// <summary>Noktanın geçirimliliğine göre her geçirimsiz çizginin alt ucunun 0.3 m altındaki zemin en çok %1 kadar
    /// geçirimliyse (çizgiler geçirimsiz tabakaya gömülüyse) true.</summary>
    private static bool GecirimsizlerleKapali(SizmaModeli m, SizmaSonucu s, double x, double y)
    {
        // The point's permeability is read just right, then just left, of x; if neither hits the
        // mesh the line is treated as not enclosed.
        double noktaKx = NoktaKx(x + 0.001, y);
        if (double.IsNaN(noktaKx))
        {
            noktaKx = NoktaKx(x - 0.001, y);
        }
        if (double.IsNaN(noktaKx))
        {
            return false;
        }
        foreach (GecirimsizCizgi j in m.GecirimsizCizgiler)
        {
            // The lower end of each impermeable line is the one with the smaller y; the soil 0.3 m
            // beneath it is sampled.
            Nk k = ((j.Baslangic.Y < j.Bitis.Y) ? j.Baslangic : j.Bitis);
            double uctaKx = NoktaKx(k.X, k.Y - 0.3);
            // Worked example: point kx = 1e-5 m/s means the soil under each tip must have kx ≤
            // 1e-7; one tip above that, or off the mesh, makes the whole check false.
            if (double.IsNaN(uctaKx) || uctaKx > 0.01 * noktaKx)
            {
                return false;
            }
        }
        // Reached only when every line's tip passes; with no lines the result is also true, which
        // is why SinirEtkisi calls it only when lines exist.
        return true;

        double NoktaKx(double px, double py)
        {
            int u = s.UcgenIndeksi(px, py);
            return u >= 0 ? m.Malzemeler[s.Ag.UcgenMalzeme[u]].KxMs : double.NaN;
        }
    }

    /// <summary>Çokgenin <paramref name="g"/> numaralı kenarı dikeyse x'i, değilse null.</summary>
    private static double? DikeyKenarX(IReadOnlyList<Nk> f, int g)
    {
        if (g < 0 || g >= f.Count)
        {
            return null;
        }
        Nk h = f[g];
        // Edge g runs from vertex g to vertex g+1, wrapping to vertex 0 after the last one.
        Nk i = f[(g + 1) % f.Count];
        return !(Math.Abs(h.X - i.X) < 1e-09) ? null : h.X;
    }

    /// <summary>Çıkış kenarı olarak işaretli her sınır koşulu için kabarma güvenliğini hesaplar; en elverişsiz olanı döner.</summary>
    public static KabarmaSonucu KabarmaHesapla(SizmaModeli m, SizmaSonucu s)
    {
        KabarmaSonucu enKotu = new();
        // Only boundary conditions whose Aciklama equals the marker from uj.wa.qM() are checked;
        // if none match, the default result with Hesaplandi false is returned.
        foreach (SinirKosulu d in m.SinirKosullari.Where((SinirKosulu k) => k.Aciklama == uj.wa.qM()))
        {
            double cikisEgimi = s.CikisEgimi(m.Bolgeler[d.BolgeIndeksi].Koseler, d.KenarIndeksi, 0.001);
            double kritikEgim = m.Malzemeler[m.Bolgeler[d.BolgeIndeksi].MalzemeIndeksi].KritikEgim;
            // Factor = critical gradient / exit gradient, e.g. 1.0 / 0.4 = 2.5; it is NaN when the
            // material has no critical gradient or the exit gradient is at most 0.001.
            double guvenlik = double.IsNaN(kritikEgim) || cikisEgimi <= 0.001 ? double.NaN : kritikEgim / cikisEgimi;
            KabarmaSonucu sn = new KabarmaSonucu { Hesaplandi = true, CikisEgimi = cikisEgimi, KritikEgim = kritikEgim, Guvenlik = guvenlik, Istenen = m.Ayarlar.IstenenKabarmaGuvenligi };
            // The verdict distinguishes three cases: no critical gradient, no meaningful factor,
            // and the factor compared with the required factor from the settings.
            sn.Hukum = double.IsNaN(kritikEgim)
                ? OrtakDil.C(uj.wa.nz())
                : double.IsNaN(guvenlik)
                    ? OrtakDil.C(uj.wa.nZ())
                    : guvenlik >= m.Ayarlar.IstenenKabarmaGuvenligi ? OrtakDil.C(uj.wa.ny()) : OrtakDil.C(uj.wa.nY());
            sn.Satir = double.IsNaN(kritikEgim)
                ? OrtakDil.K(uj.wa.Oa(), new object[] { cikisEgimi })
                : OrtakDil.K(uj.wa.OA(), new object[] { cikisEgimi, kritikEgim, double.IsNaN(guvenlik) ? uj.wa.Be() : guvenlik.ToString(uj.wa.bH(), CultureInfo.InvariantCulture), m.Ayarlar.IstenenKabarmaGuvenligi, sn.Hukum });
            bool sec;
            // Selection rule: the first edge is always taken; a finite factor replaces a NaN or a
            // larger one; a NaN factor never replaces a finite one, and between two NaN factors
            // the larger exit gradient is kept.
            if (!enKotu.Hesaplandi)
            {
                sec = true;
            }
            else if (!double.IsNaN(guvenlik) && (double.IsNaN(enKotu.Guvenlik) || guvenlik < enKotu.Guvenlik))
            {
                sec = true;
            }
            else
            {
                sec = double.IsNaN(guvenlik) && double.IsNaN(enKotu.Guvenlik) && cikisEgimi > enKotu.CikisEgimi;
            }
            if (sec)
            {
                enKotu = sn;
            }
        }
        return enKotu;
    }

    /// <summary>Proje iksa işiyse veya iksa aşamaları varsa ve kesit, kazı yüzü perdeli standart kazılı kesitse true.</summary>
    public static bool IksaCozulur(GarnerexProjeModeli p)
    {
        // Having stages is not enough: the section must also be an excavation section with an
        // excavation and a wall on its excavation face, otherwise the staged run is skipped.
        if (p.IsTipi == IsTipi.Iksa || p.IksaAsamalari.Count > 0)
        {
            KesitTanimi? tanim = p.Kesit.Tanim; if (tanim is null || !tanim.KaziVar || tanim.Tur != KesitTuru.Kazi || !tanim.KaziYanYuzuPerde)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>İksa çözülüyorsa önce temel analiz, ardından aşamalı <see cref="IksaAnalizi"/> koşulur; değilse yalnız temel analiz.</summary>
    public static AnalizPaketi Kos(GarnerexProjeModeli p)
    {
        // Without support stages TemelAnaliz runs outside any progress stage and gets the whole
        // progress range.
        if (!IksaCozulur(p))
        {
            return TemelAnaliz(p);
        }
        AnalizPaketi s;
        using (Ilerleme.Asama(0.0, 0.5, OrtakDil.C(uj.wa.OB())))
        {
            s = TemelAnaliz(p);
        }
        // When the base solution failed, the support stages are not run and Iksa stays empty.
        if (!s.Basarili)
        {
            return s;
        }
        using (Ilerleme.Asama(0.5, 1.0, OrtakDil.C(uj.wa.Br())))
        {
            s.Iksa = IksaAnalizi.Kos(p);
        }
        foreach (IksaAsamaSonucu x in s.Iksa)
        {
            // Each stage adds one summary note; the maxima over walls use DefaultIfEmpty so a
            // stage with no walls reports NaN instead of throwing.
            s.Notlar.Add(x.Basarili ? OrtakDil.K(uj.wa.OC(), new object[] { x.Asama.Ad, x.Asama.KaziTabanKotuM, x.KaziyaDebiM3sM, Enumerable.Max(Enumerable.DefaultIfEmpty(x.Perdeler.Select((PerdeDiyagrami g) => g.EnBuyukNetKpa), double.NaN)), Enumerable.Max(Enumerable.DefaultIfEmpty(x.Perdeler.Select((PerdeDiyagrami g) => g.EnBuyukNetHidrostatikKpa), double.NaN)) }) : OrtakDil.K(uj.wa.Ob(), new object[] { x.Asama.Ad }));
            s.Notlar.AddRange(x.Notlar.Select((string sw) => uj.wa.Un() + x.Asama.Ad + uj.wa.bh() + sw));
            // Wall profiles are appended only for successful stages and only when the base run
            // produced an output.
            if (s.Cikti == null || !x.Basarili)
            {
                continue;
            }
            foreach (PerdeDiyagrami dg in x.Perdeler)
            {
                PerdeDiyagrami ibd = dg;
                List<PerdeSuProfili> list = s.Cikti.PerdeProfilleri;
                PerdeSuProfili item = new PerdeSuProfili{Asama = x.Asama.Ad, Perde = ibd.PerdeAdi, KaziDerinligiM = ibd.UstKotM - ibd.KaziTabanKotM};
                item.ArkaU = ibd.Noktalar.Select((PerdeNoktasi b) => (b.DerinlikM, b.UArka)).ToList();
                // The front side exists only below the excavation base, so only points at or below
                // that level (with 1e-9 tolerance) are kept.
                item.OnU = (from q in ibd.Noktalar where q.KotM <= ibd.KaziTabanKotM + 1E-09 select (q.DerinlikM, q.UOn)).ToList();
                item.NetU = ibd.Noktalar.Select((PerdeNoktasi b) => (b.DerinlikM, b.UNet)).ToList();
                item.ArkaSigmaVEtkin = (from q in ibd.Noktalar where !double.IsNaN(q.SigmaVEtkinArka) select (q.DerinlikM, q.SigmaVEtkinArka)).ToList();
                item.OnSigmaVEtkin = (from q in ibd.Noktalar where !double.IsNaN(q.SigmaVEtkinOn) select (q.DerinlikM, q.SigmaVEtkinOn)).ToList();
                // Gradient, critical gradient and factor are null when the stage's check did not
                // run or the value is NaN, so the output never carries NaN in these fields.
                item.CikisHidrolikEgimi = (x.Kabarma.Hesaplandi ? new double?(x.Kabarma.CikisEgimi) : default(System.Nullable<double>));
                item.KritikEgim = (x.Kabarma.Hesaplandi && !double.IsNaN(x.Kabarma.KritikEgim) ? new double?(x.Kabarma.KritikEgim) : default(System.Nullable<double>));
                item.KabarmaGuvenlikSayisi = (x.Kabarma.Hesaplandi && !double.IsNaN(x.Kabarma.Guvenlik) ? new double?(x.Kabarma.Guvenlik) : default(System.Nullable<double>));
                HydSonucu? hydSonucu = x.Hyd.FirstOrDefault((HydSonucu n) => n.Perde == ibd.PerdeAdi);
                item.HydOrani = hydSonucu != null && hydSonucu.Hesaplandi && !double.IsNaN(hydSonucu.Oran) ? new double?(hydSonucu.Oran) : default(System.Nullable<double>);
                list.Add(item);
            }
        }
        return s;
    }

    /// <summary>Girdinin her grubu için ayrı damga.</summary>
    public static Dictionary<string, string> GrupDamgalari(GarnerexProjeModeli p)
    {
        SizmaModeli m = p.Kesit;
        // Monitoring points and support stages are hashed only when they affect the run; otherwise
        // null is hashed, so editing unused input does not mark results out of date.
        bool zamanli = m.Ayarlar.AkisRejimi == uj.wa.Fh();
        bool iksa = IksaCozulur(p);
        Dictionary<string, string> gruplar = new Dictionary<string, string>();
        // The keys written here must match the first items of DamgaKumeleri, since BirlesikDamga
        // and DegisenKumeler look them up by those keys.
        gruplar[uj.wa.Oc()] = DamgaOzeti(DamgaDugumu(m.Malzemeler));
        gruplar[uj.wa.OD()] = DamgaOzeti(DamgaDugumu(m.Tanim), DamgaDugumu(m.DisHat), DamgaDugumu(m.Bolgeler), DamgaDugumu(m.Kuyular), DamgaDugumu(m.GecirimsizCizgiler), DamgaDugumu(m.IcSabitYukCizgileri));
        gruplar[uj.wa.Od()] = DamgaOzeti(DamgaDugumu(m.SinirKosullari), DamgaDugumu(m.SeviyeProgramlari));
        gruplar[uj.wa.OE()] = DamgaOzeti(DamgaDugumu(m.Ayarlar));
        gruplar[uj.wa.Oe()] = DamgaOzeti(DamgaDugumu(p.BaslangicSuKotuM), DamgaDugumu(zamanli ? p.IzlemeNoktalari : null));
        gruplar[uj.wa.OF()] = DamgaOzeti(DamgaDugumu(p.KomsuYapilar));
        gruplar[uj.wa.Dl()] = DamgaOzeti(DamgaDugumu(iksa), DamgaDugumu(iksa ? p.IksaAsamalari : null), DamgaDugumu(iksa && p.IksaZamanli));
        return gruplar;
    }

    /// <summary>Tüm grup damgalarından türetilen tek girdi damgası — analiz tazeliğine bakılan tek yer.</summary>
    public static string GirdiDamgasi(GarnerexProjeModeli p)
    {
        return BirlesikDamga(GrupDamgalari(p));
    }

    /// <summary>Grup damgalarını <see cref="DamgaKumeleri"/> sırasıyla tek damgada birleştirir.</summary>
    private static string BirlesikDamga(IReadOnlyDictionary<string, string> dizi)
    {
        // Each entry is "key + separator + group stamp" in the fixed DamgaKumeleri order, so
        // reordering that list changes every combined stamp; a missing group contributes the value
        // from uj.wa.A().
        return OrtakDamga.Ozet(DamgaKumeleri
            .Select(x => (JsonNode)JsonValue.Create(x.Item1 + uj.wa.UO() + (dizi.TryGetValue(x.Item1, out string? v) ? v : uj.wa.A()), default(JsonNodeOptions?))!)
            .ToArray());
    }

    /// <summary>Grup damgalarından önceki tek-damga sürümü; eski kayıtların karşılaştırılması için.</summary>
    public static string EskiGirdiDamgasi(GarnerexProjeModeli p)
    {
        // Hashes the whole project through OrtakDamga.Hesapla with six fixed names from uj.wa,
        // producing the single stamp stored by outputs that have no group stamps.
        return OrtakDamga.Hesapla(p, new string[] { uj.wa.Of(), uj.wa.OG(), uj.wa.Og(), uj.wa.OH(), uj.wa.Oh(), uj.wa.OI() });
    }

    /// <summary>Önceki çıktıdaki damgalarla güncel girdiyi kıyaslayıp değişen grupların adları. Çıktıda grup damgaları
    /// yoksa tek damga karşılaştırılır.</summary>
    public static List<string> DegisenKumeler(GarnerexProjeModeli p)
    {
        List<string> degisen = new List<string>();
        // Without a previous output there is nothing to compare, so no group is reported as
        // changed.
        if (!(p.SonCikti is { } cikti))
        {
            return degisen;
        }
        Dictionary<string, string> mevcutGruplar = GrupDamgalari(p);
        if (cikti.GirdiDamgalari == null)
        {
            // Output with only a single stamp: an empty stamp, or one equal to the current
            // combined stamp, counts as unchanged; any other difference is reported as one generic
            // entry because the groups cannot be told apart.
            if (string.IsNullOrEmpty(cikti.Damga) || cikti.Damga == BirlesikDamga(mevcutGruplar))
            {
                return degisen;
            }
            degisen.Add(uj.wa.Oi());
            return degisen;
        }
        for (int i = 0; i < DamgaKumeleri.Count; i++)
        {
            var (ad, yazi) = DamgaKumeleri[i];
            // A group missing from the stored stamps counts as changed; the display name, not the
            // key, is returned.
            if (!cikti.GirdiDamgalari.TryGetValue(ad, out string? old) || old != mevcutGruplar[ad])
            {
                degisen.Add(yazi);
            }
        }
        return degisen;
    }

    /// <summary>Önceki çıktı var ve hiçbir grup değişmemişse true.</summary>
    public static bool SonucGuncel(GarnerexProjeModeli p)
    {
        return p.SonCikti != null && DegisenKumeler(p).Count == 0;
    }

    public static string EskimeIletisi(GarnerexProjeModeli p)
    {
        List<string> degisen = DegisenKumeler(p);
        // Returns an empty string when nothing changed; otherwise the group names are passed
        // through OrtakDil.C and joined into the message.
        return degisen.Count != 0 ? OrtakDil.K(uj.wa.OJ(), new object[] { string.Join(uj.wa.Bv(), degisen.Select(OrtakDil.C)) }) : string.Empty;
    }

    /// <summary>Çıktıya yazılacak damga: çıktı güncelse onun damgası, değilse güncel girdi damgası.</summary>
    public static string GuncelDamga(GarnerexProjeModeli p)
    {
        GarnerexCikti? cikti = p.SonCikti;
        // The stored stamp is kept only when the output has group stamps, a non-empty stamp and no
        // changed group; in every other case a fresh combined stamp is computed.
        return cikti is not { GirdiDamgalari: not null } || string.IsNullOrEmpty(cikti.Damga) || DegisenKumeler(p).Count != 0 ? GirdiDamgasi(p) : cikti.Damga;
    }

    /// <summary>Yalnız eski tek damgası olan çıktı güncel girdiyle eşleşiyorsa grup damgalarını ekler.</summary>
    public static bool EskiDamgayiGocEttir(GarnerexProjeModeli p)
    {
        GarnerexCikti? cikti = p.SonCikti;
        // Applies only to outputs with a non-empty single stamp and no group stamps; the stamp
        // must also equal the current single-stamp hash, so only outputs that still match their
        // input are upgraded.
        if (cikti is not { GirdiDamgalari: null, Damga: not null } || string.IsNullOrEmpty(cikti.Damga))
        {
            return false;
        }
        if (cikti.Damga != EskiGirdiDamgasi(p))
        {
            return false;
        }
        // Mutates the stored output; afterwards DegisenKumeler compares group by group instead of
        // by the single stamp.
        cikti.GirdiDamgalari = GrupDamgalari(p);
        return true;
    }

    /// <summary>Sızma (sabit ya da zamanlı) çözümü, sınır etkisi, kabarma, oturma/hasar ve çıktının kurulması.</summary>
    private static AnalizPaketi TemelAnaliz(GarnerexProjeModeli p)
    {
        // Both stamps are taken before solving so the output records the input as it was when the
        // run started.
        string bt = GirdiDamgasi(p);
        Dictionary<string, string> gruplar = GrupDamgalari(p);
        AnalizPaketi i = new AnalizPaketi();
        SizmaModeli k = p.Kesit;
        double baslangic = p.EtkinBaslangicSuKotuM;
        if (k.Ayarlar.AkisRejimi == uj.wa.Fh())
        {
            // When no starting level is given and the settings allow a water-table start, the
            // settings supply one; the settlement steps below still use the original baslangic.
            double zamanBaslangici = double.IsNaN(baslangic) && k.Ayarlar.SuTablasiBaslangici ? k.Ayarlar.EtkinBaslangicSuTablasiM(baslangic) : baslangic;
            if (double.IsNaN(zamanBaslangici))
            {
                // Without any starting level the time-stepped run cannot start, so a failed result
                // with a note is returned and no output is built.
                i.Sizma = new SizmaSonucu { Basarili = false };
                i.Sizma.Notlar.Add(OrtakDil.C(uj.wa.Oj()));
                return i;
            }
            using (Ilerleme.Asama(0.0, 0.9, OrtakDil.C(uj.wa.OK())))
            {
                i.Zaman = ZamanCozucu.Coz(k, zamanBaslangici, p.IzlemeNoktalari.Select((IzlemeNoktasi n) => (n.XM, n.YM, n.Ad)).ToList());
            }
            i.Notlar.AddRange(i.Zaman.Notlar);
            if (!i.Zaman.Basarili || i.Zaman.Kararli == null)
            {
                // On failure the steady result is kept if there is one, so callers can still
                // inspect it, and the solver notes are attached to it.
                i.Sizma = i.Zaman.Kararli ?? new SizmaSonucu { Basarili = false };
                i.Sizma.Notlar.AddRange(i.Zaman.Notlar);
                return i;
            }
            ZamanAni? r = i.Zaman.Anlar.Count <= 0 ? null : i.Zaman.Anlar[i.Zaman.Anlar.Count - 1];
            // The last time step is the result used for all later checks; with no steps the steady
            // result is used.
            i.Sizma = r?.Sonuc ?? i.Zaman.Kararli;
            i.Notlar.Add(r == null ? OrtakDil.C(uj.wa.OL()) : OrtakDil.K(uj.wa.Ok(), new object[] { r.ZamanGun }));
        }
        else
        {
            using (Ilerleme.Asama(0.0, 0.85, OrtakDil.C(uj.wa.Bl())))
            {
                i.Sizma = SizmaCozucu.Coz(k);
            }
        }
        // Nothing further, including the output, is built for a failed solution; Cikti stays null.
        if (!i.Sizma.Basarili)
        {
            return i;
        }
        SizmaSonucu bs = i.Sizma;
        i.Notlar.AddRange(SinirEtkisi(k, bs, baslangic));
        i.Kabarma = KabarmaHesapla(k, bs);
        if (i.Kabarma.Hesaplandi)
        {
            i.Notlar.Add(i.Kabarma.Satir);
        }
        // Settlement runs unless the setting equals the value from uj.wa.FK(); it also needs a
        // starting level, otherwise only a note is added.
        if (k.Ayarlar.DusurmeOturmasi != uj.wa.FK())
        {
            if (double.IsNaN(baslangic))
            {
                i.Notlar.Add(OrtakDil.C(uj.wa.Ol()));
            }
            else
            {
                using (Ilerleme.Asama(0.9, 0.98, OrtakDil.C(uj.wa.OM())))
                {
                    i.Oturma = OturmaHesabi.Hesapla(k, bs, baslangic, p.KomsuYapilar);
                }
                i.Notlar.AddRange(i.Oturma.Notlar);
                if (i.Oturma.Basarili)
                {
                    foreach (KomsuYapi q in p.KomsuYapilar)
                    {
                        // Copied into a local so the lambda below captures this structure's name,
                        // not the loop variable.
                        KomsuYapi q2 = q;
                        HasarSonucu item = HasarDegerlendirmesi.Degerlendir(q2, i.Oturma, k.Ayarlar.HasarOlcutu);
                        i.Hasarlar.Add(item);
                        i.Notlar.AddRange(item.Notlar.Select((string x) => q2.Ad + uj.wa.bh() + x));
                    }
                }
            }
        }
        else if (p.KomsuYapilar.Count > 0)
        {
            i.Notlar.Add(OrtakDil.C(uj.wa.Om()));
        }
        AnalizAni analizAni = new AnalizAni();
        double zamanGun;
        if (i.Zaman == null)
        {
            zamanGun = double.NaN;
        }
        else
        {
            // ZamanGun is NaN for a steady run or when there were no time steps.
            zamanGun = ((i.Zaman.Anlar.Count > 0) ? i.Zaman.Anlar[i.Zaman.Anlar.Count - 1].ZamanGun : double.NaN);
        }
        analizAni.ZamanGun = zamanGun;
        analizAni.Sizma = bs;
        analizAni.Oturma = i.Oturma;
        analizAni.Hasarlar = i.Hasarlar;
        AnalizAni s2 = analizAni;
        if (i.Zaman != null && i.Zaman.Anlar.Count > 1)
        {
            // All steps except the last, and only successful ones, become intermediate entries;
            // the last step is already represented by s2.
            List<ZamanAni> bu = i.Zaman.Anlar.Take(i.Zaman.Anlar.Count - 1).Where((ZamanAni z) => z.Sonuc.Basarili).ToList();
            // Intermediate settlement is computed only when the final settlement ran and
            // succeeded; damage notes of these steps are not added to Notlar.
            bool bx = k.Ayarlar.DusurmeOturmasi != uj.wa.FK() && !double.IsNaN(baslangic) && i.Oturma?.Basarili == true;
            using (Ilerleme.Asama(0.98, 1.0, OrtakDil.C(uj.wa.ON())))
            {
                for (int u2 = 0; u2 < bu.Count; u2++)
                {
                    ZamanAni o = bu[u2];
                    AnalizAni item2 = new AnalizAni
                    {
                        ZamanGun = o.ZamanGun,
                        Sizma = o.Sonuc
                    };
                    if (bx)
                    {
                        // The 0.98–1.0 progress range is split evenly, step u2 of n taking u2/n to
                        // (u2+1)/n.
                        using (Ilerleme.Asama((double)u2 / (double)bu.Count, (double)(u2 + 1) / (double)bu.Count, uj.wa.A()))
                        {
                            item2.Oturma = OturmaHesabi.Hesapla(k, o.Sonuc, baslangic, p.KomsuYapilar);
                        }
                        if (item2.Oturma.Basarili)
                        {
                            foreach (KomsuYapi item3 in p.KomsuYapilar)
                            {
                                item2.Hasarlar.Add(HasarDegerlendirmesi.Degerlendir(item3, item2.Oturma, k.Ayarlar.HasarOlcutu));
                            }
                        }
                    }
                    i.Anlar.Add(item2);
                }
            }
        }
        // Final order of Anlar: the initial state at time 0 (if successful), the intermediate
        // steps, then the final state.
        i.Anlar.Add(s2);
        SizmaSonucu? baslangicSizma = i.Zaman?.Baslangic;
        if (baslangicSizma != null && baslangicSizma.Basarili)
        {
            i.Anlar.Insert(0, new AnalizAni
            {
                ZamanGun = 0.0,
                Sizma = baslangicSizma
            });
        }
        // Kaynak ends with at most the first 12 characters of the stamp, so a shorter stamp is
        // used whole.
        GarnerexCikti garnerexCikti = new GarnerexCikti
        {
            Kaynak = uj.wa.lj() + uj.wa.Bn() + uj.wa.On() + uj.wa.OO() + bt.Substring(0, Math.Min(12, bt.Length)),
            Damga = bt,
            GirdiDamgalari = gruplar,
            KesitAdi = k.Ad,
            Alan = new BoslukSuyuAlani()
        };
        GarnerexCikti cikti = garnerexCikti;
        foreach (Nk d in bs.Ag.Dugumler)
        {
            cikti.Alan.Dugumler.Add((d.X, d.Y));
        }
        cikti.Alan.Ucgenler.AddRange(bs.Ag.Ucgenler);
        cikti.Alan.UKpa.AddRange(bs.U);
        cikti.Alan.HM.AddRange(bs.H);
        cikti.Alan.Freatik.AddRange(FreatikCizgisi(k, bs));
        // The per-triangle factors may be null here when no material defines one.
        if (k.Ayarlar.RenvefenEmmeAktarimi && bs.DoygunOlmayan)
        {
            cikti.RenvefenEmmeCarpani = k.Ayarlar.EtkinRenvefenEmmeCarpani;
            cikti.RenvefenEmmeCarpaniUcgen = RenvefenEmmeCarpaniUcgen(k, bs);
        }
        // Solver notes come first, then the package notes gathered so far; notes added to i.Notlar
        // later in this method are not copied into the output.
        cikti.Notlar.AddRange(bs.Notlar);
        cikti.Notlar.AddRange(i.Notlar);
        cikti.Malzemeler.AddRange(GarnerexRaporOzetiKur.CiktiMalzemeleri(k));
        // Each settings row becomes "label, separator, value", followed by the uj.wa.Bf() text
        // when the value is not marked as taken from the field, and by the unit only when it
        // differs from the uj.wa.A() value.
        cikti.Notlar.AddRange(from (string Etiket, string Deger, bool ArazidenAlindi, string Birim) r in k.Ayarlar.RaporSatirlari()
                              select r.Etiket + uj.wa.bh() + r.Deger + (r.ArazidenAlindi ? uj.wa.A() : uj.wa.Bf()) + (r.Birim == uj.wa.A() ? uj.wa.A() : uj.wa.Bh() + r.Birim));
        if (i.Kabarma.Hesaplandi)
        {
            // This profile, when present, is the first in PerdeProfilleri and is the one the
            // impermeable-line loop below fills.
            cikti.PerdeProfilleri.Add(new PerdeSuProfili
            {
                KaziDerinligiM = (k.Tanim == null ? 0.0 : k.Tanim.AraziKotuM - k.Tanim.KaziTabanKotuM),
                CikisHidrolikEgimi = new double?(i.Kabarma.CikisEgimi),
                KritikEgim = (double.IsNaN(i.Kabarma.KritikEgim) ? null : new double?(i.Kabarma.KritikEgim)),
                KabarmaGuvenlikSayisi = (double.IsNaN(i.Kabarma.Guvenlik) ? null : new double?(i.Kabarma.Guvenlik))
            });
        }
        KesitTanimi? tanim = k.Tanim;
        foreach (GecirimsizCizgi ds in k.GecirimsizCizgiler)
        {
            // The side is chosen by the line's name prefix; the two sample columns sit 0.05 m
            // either side of the line's starting x.
            bool sol = ds.Ad.StartsWith(uj.wa.lE());
            double d2 = 0.05;
            double xAkisini = (sol ? (ds.Baslangic.X - d2) : (ds.Baslangic.X + d2));
            double xTutma = (sol ? (ds.Baslangic.X + d2) : (ds.Baslangic.X - d2));
            double bn = tanim?.AraziKotuM ?? Math.Max(ds.Baslangic.Y, ds.Bitis.Y);
            double bn2 = Math.Min(ds.Baslangic.Y, ds.Bitis.Y);
            // Every impermeable line writes to the same first profile, creating it only if none
            // exists, so with several matching lines the last one's values remain.
            PerdeSuProfili bq = cikti.PerdeProfilleri.FirstOrDefault() ?? new PerdeSuProfili
            {
                KaziDerinligiM = ((tanim == null) ? 0.0 : (tanim.AraziKotuM - tanim.KaziTabanKotuM))
            };
            if (!cikti.PerdeProfilleri.Contains(bq))
            {
                cikti.PerdeProfilleri.Add(bq);
            }
            List<(double DerinlikM, double UKpa)> arka = new List<(double DerinlikM, double UKpa)>();
            List<(double DerinlikM, double UKpa)> on = new List<(double DerinlikM, double UKpa)>();
            // Elevation steps of 0.25 m from ground (or the line's top) to its lower end, each
            // sampled 0.01 m below; e.g. from 10 to 8 gives 9 levels, with 1e-9 tolerance so 8
            // itself is reached.
            for (double kot = bn; kot >= bn2 - 1E-09; kot -= 0.25)
            {
                double arkaU = bs.UKpa(xAkisini, kot - 0.01);
                double onU = bs.UKpa(xTutma, kot - 0.01);
                if (!double.IsNaN(arkaU))
                {
                    arka.Add((bn - kot, arkaU));
                }
                if (!double.IsNaN(onU))
                {
                    on.Add((bn - kot, onU));
                }
            }
            // Only lines whose name starts with one of the two prefixes set the profile; every
            // line still gets a note with its deepest pressures.
            if (sol || ds.Ad.StartsWith(uj.wa.Oo()))
            {
                bq.ArkaU = arka;
                bq.OnU = on;
            }
            i.Notlar.Add(OrtakDil.K(uj.wa.OP(), new object[] { ds.Ad, (arka.Count > 0) ? arka[arka.Count - 1].UKpa : double.NaN, (on.Count > 0) ? on[on.Count - 1].UKpa : double.NaN, bn2 }));
        }
        if (i.Oturma?.Basarili ?? false)
        {
            // Stations with NaN values are skipped; the chosen value is divided by 10, e.g. 25 mm
            // becomes 2.5.
            cikti.OturmaCukuru.AddRange(from n in i.Oturma.Istasyonlar
                                        where !double.IsNaN(n.SecilenMm)
                                        select ValueTuple.Create(n.X, n.UstKotM, n.SecilenMm / 10.0));
        }
        // The drawdown summary needs a successful time-stepped run, a starting level and a section
        // definition.
        if (i.Zaman != null && i.Zaman.Basarili && !double.IsNaN(baslangic) && tanim != null)
        {
            DusurulmusGarnerex item4 = new DusurulmusGarnerex
            {
                BaslangicDerinligiM = tanim.AraziKotuM - baslangic
            };
            // The final depth uses the mean of the last monitoring entry's non-NaN values; if
            // there are none, the starting level is used, giving zero drawdown.
            double sonSuKotu = i.Zaman.IzlemeSerisi.Count > 0 && i.Zaman.IzlemeSerisi[i.Zaman.IzlemeSerisi.Count - 1].Item2.Count > 0
                ? i.Zaman.IzlemeSerisi[i.Zaman.IzlemeSerisi.Count - 1].Item2.Where((double j) => !double.IsNaN(j)).DefaultIfEmpty(baslangic).Average()
                : baslangic;
            item4.DusurulmusDerinligiM = tanim.AraziKotuM - sonSuKotu;
            foreach (var (bu2, list) in i.Zaman.IzlemeSerisi)
            {
                List<double> list2 = list.Where((double b) => !double.IsNaN(b)).ToList();
                if (list2.Count > 0)
                {
                    // The first element of each entry is divided by 365.25; entries whose values
                    // are all NaN are skipped.
                    item4.Zaman.Add((bu2 / 365.25, tanim.AraziKotuM - list2.Average()));
                }
            }
            cikti.Dusurme = item4;
        }
        i.Cikti = cikti;
        return i;
    }

    internal static JsonNode DamgaDugumu(object? o)
    {
        // Hashes an object as a JSON node with no excluded names; null is passed through, which is
        // how unused groups are stamped.
        return OrtakDamga.Dugum(o, Array.Empty<string>());
    }

    internal static string DamgaOzeti(params JsonNode[] f)
    {
        return OrtakDamga.Ozet(f);
    }
}
