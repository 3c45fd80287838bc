namespace QuadeLin.Cizim;

/// <summary>Bir metnin kabaca kapladığı dikdörtgen (dünya birimi): karakter genişliği ≈
/// <see cref="YaziYerlesimi.HarfOrani"/> × yükseklik.</summary>
public readonly record struct YaziKutusu(double X0, double Y0, double X1, double Y1)
{
    public double Genislik => X1 - X0;
    public double Yukseklik => Y1 - Y0;

    /// <summary>
    /// Comparisons are strict, so boxes that only share an edge do not clash at zero margin; e.g. X
    /// 0–1 and 1–2 clash once pay is 0.1.
    /// </summary>
    public bool Kesisir(YaziKutusu o, double pay = 0.0) =>
        X0 < o.X1 + pay && o.X0 < X1 + pay && Y0 < o.Y1 + pay && o.Y0 < Y1 + pay;

    public YaziKutusu Kaydir(double dx, double dy) => new(X0 + dx, Y0 + dy, X1 + dx, Y1 + dy);
}

/// <summary>Yerleşimi biten ve kabaca ölçülen yazıların dolu-kutu sicili: sıradaki metin dolu bir kutuya
/// binecekse kaydırılır ya da boyu değiştirilir.</summary>
public sealed class YaziYerlesimi
{
    /// <summary>Karakter genişliği ≈ bu oran × yazı boyu.</summary>
    public const double HarfOrani = 0.72;
    public double BoslukOrani { get; set; } = 0.15;   // art arda gelen yazı/satır arası payı
    public IReadOnlyList<YaziKutusu> Dolu => _dolu;
    private readonly List<YaziKutusu> _dolu = new();

    /// <summary>Kabaca ölçülmüş metin kutusu — hizalama 0:sol, 1:orta, 2:sağ; y satır tabanı: kutu tabanın
    /// 0.2×yazı boyu altından yazı boyu kadar üstüne, genişlik harf sayısı × oran × boy.</summary>
    public static YaziKutusu MetinKutusu(double x, double y, double boy, int harfSayisi, int hizalama = 0)
    {
        // Always at least one character wide; e.g. size 2.5 with 4 letters gives 0.72 × 2.5 × 4 =
        // 7.2.
        var en = HarfOrani * boy * Math.Max(1, harfSayisi);
        var sol = hizalama switch { 1 => x - en / 2.0, 2 => x - en, _ => x };
        return new YaziKutusu(sol, y - 0.2 * boy, sol + en, y + boy);
    }

    public void Isgal(YaziKutusu k) => _dolu.Add(k);

    /// <summary>Sadece yerleştir değil: kutucuğu sicile de koyar — sıradaki metin üzerine basmaz.</summary>
    public YaziKutusu Yerlestir(YaziKutusu aday, double dx, double dy, out bool bulundu, int enCok = 40)
    {
        // Box height is 1.2 × size, so dividing by 1.2 recovers the size: size 2.5 gives height 3
        // and margin 0.375. The floor keeps the margin positive for flat or inverted boxes.
        var pay = BoslukOrani * Math.Max(1e-9, aday.Yukseklik) / 1.2;   // yazı boyuna göre ölçekli
        var k = aday;
        for (var i = 0; i <= enCok; i++)
        {
            if (Bos(k, pay)) { _dolu.Add(k); bulundu = true; return k; }
            k = k.Kaydir(dx, dy);
        }
        // The loop tests the start and enCok shifts; this box has moved once more and is recorded
        // untested.
        _dolu.Add(k);                                  // en son adım bile sığmadıysa sicile yine de koy ve öyle bildir
        bulundu = false;
        return k;
    }

    public YaziKutusu Yerlestir(YaziKutusu aday, double dx, double dy, int enCok = 40) =>
        Yerlestir(aday, dx, dy, out _, enCok);

    /// <summary>Yazı boyu kademe seçimi: kademeleri sırayla dener; bir kademenin bütün kutuları boşsa
    /// hepsi sicile girer ve o boy döner.</summary>
    public double KademeSec(double ilk, double adim,
        Func<double, IEnumerable<YaziKutusu>> kutular, int enCok = 20)
    {
        var boy = ilk;
        for (var k = 0; k <= enCok; k++)
        {
            var aday = kutular(boy).ToList();
            // Zero margin here, and boxes of one step are checked only against the register, not
            // against each other.
            if (aday.All(x => Bos(x)))
            {
                _dolu.AddRange(aday);
                return boy;
            }
            boy += adim;                               // olmadı — sonraki kademe
        }
        // The size here is ilk + (enCok + 1) × adim, one step past the last tested.
        _dolu.AddRange(kutular(boy));                  // hiçbiri sığmadı — en son adım, yine de sicile
        return boy;
    }

    /// <summary>Birbiriyle kesişen kutuların sıra numarası çiftleri.</summary>
    public static IReadOnlyList<(int, int)> Cakisanlar(IReadOnlyList<YaziKutusu> kutular, double pay = 0.0)
    {
        var sonuc = new List<(int, int)>();
        for (var i = 0; i < kutular.Count; i++)
            for (var j = i + 1; j < kutular.Count; j++)
                if (kutular[i].Kesisir(kutular[j], pay)) sonuc.Add((i, j));
        return sonuc;
    }

    public bool Bos(YaziKutusu k, double pay = 0.0)
    {
        foreach (var d in _dolu) if (k.Kesisir(d, pay)) return false;
        return true;
    }

    /// <summary>Kutu, yazı boyuna ölçekli payla hiçbir dolu kutuya değmiyorsa true.</summary>
    public bool Uygun(YaziKutusu k) => Bos(k, BoslukOrani * Math.Max(1e-9, k.Yukseklik) / 1.2);
}
