using CizimBirimi = ZeminIyilestirme.Plan.CizimBirimi;
using CizimBirimiUzantilari = ZeminIyilestirme.Plan.CizimBirimiUzantilari;

namespace KazikTemelleri.Plan;

/// <summary>
/// Dosyadan okunan çizim: çizgiler, yay parçaları, kapalı poligonlar, daireler ve yazılar.
/// Koordinatlar dosyadaki ham birimde tutulur (<see cref="TahminEdilenBirim"/>); metreye
/// çevirmek için <see cref="Metreye"/> / <see cref="PoligonlarMetreye"/> kullanılır.
/// ZeminIyilestirme.Plan.CizimOkumaSonucu'nun üyelerini de taşır.
/// </summary>
public sealed class CizimOkumaSonucu
{
    /// <summary>Çizgiler (LINE ve poli çizgi parçaları), ham birimde.</summary>
    public List<Dogru> Dogrular { get; } = [];

    /// <summary>Yay (ARC) parçalarından üretilen kısa doğrular, ham birimde.</summary>
    public List<Dogru> YayDogrulari { get; } = [];

    /// <summary>Kapalı poli çizgilerin poligonları, ham birimde.</summary>
    public List<CizimPoligonu> Poligonlar { get; } = [];

    /// <summary>Daireler (CIRCLE), ham birimde.</summary>
    public List<CizimDairesi> Daireler { get; } = [];

    /// <summary>Yazılar (TEXT/MTEXT ve blok adları), ham birimde.</summary>
    public List<CizimEtiketi> Etiketler { get; } = [];

    /// <summary>Öğelerin bulunduğu katman adları.</summary>
    public List<string> Katmanlar { get; } = [];

    public string DosyaAdi { get; set; } = string.Empty;

    /// <summary>Dosya başlığından tahmin edilen çizim birimi.</summary>
    public CizimBirimi TahminEdilenBirim { get; set; }

    /// <summary>Birim dosyada açıkça belirtilmiş mi?</summary>
    public bool BirimDosyadanOkundu { get; set; }

    /// <summary>Okuma sırasında kullanıcıya gösterilecek notlar.</summary>
    public List<string> Notlar { get; } = [];

    public bool Var => Dogrular.Count > 0;

    /// <summary>Çizgilerin ham birimdeki sınır kutusu (minX, minY, maxX, maxY).</summary>
    public (double minX, double minY, double maxX, double maxY) HamKutu()
        => Geometri.SinirKutusu(Dogrular.SelectMany(d => new[] { d.A, d.B }));

    /// <summary>Çizgileri verilen birimden metreye ölçekleyerek kopyalar; katmanlar korunur.</summary>
    public List<Dogru> Metreye(CizimBirimi birim)
    {
        var carpan = CizimBirimiUzantilari.MetreCarpani(birim);
        return Dogrular
            .Select(d => new Dogru(d.A.X * carpan, d.A.Y * carpan, d.B.X * carpan, d.B.Y * carpan, d.Katman))
            .ToList();
    }

    /// <summary>Poligonları verilen birimden metreye ölçekleyerek kopyalar; katmanlar korunur.</summary>
    public List<CizimPoligonu> PoligonlarMetreye(CizimBirimi birim)
    {
        var carpan = CizimBirimiUzantilari.MetreCarpani(birim);
        return Poligonlar.Select(p =>
        {
            var yeni = new CizimPoligonu { Katman = p.Katman };
            yeni.Noktalar.AddRange(p.Noktalar.Select(n => new Nk(n.X * carpan, n.Y * carpan)));
            return yeni;
        }).ToList();
    }
}

/// <summary>Çizimden okunan kapalı poligon.</summary>
public sealed class CizimPoligonu
{
    public string Katman { get; set; } = string.Empty;
    public List<Nk> Noktalar { get; } = [];
}

/// <summary>Çizimden okunan daire: merkez ve yarıçap (ham birim).</summary>
public sealed class CizimDairesi
{
    public double X { get; set; }
    public double Y { get; set; }
    public double R { get; set; }
    public string Katman { get; set; } = string.Empty;
}

/// <summary>Çizimden okunan yazı: ekleme noktası, varsa hiza noktası (ham birim).</summary>
public sealed class CizimEtiketi
{
    public string Metin { get; set; } = string.Empty;
    public double X { get; set; }
    public double Y { get; set; }
    public double? HizaX { get; set; }
    public double? HizaY { get; set; }
    public string Katman { get; set; } = string.Empty;
    /// <summary>Blok (INSERT) adından gelen etiket mi?</summary>
    public bool Blok { get; set; }
}
