using QuadeLin.Ortak;
using Dogru = KazikTemelleri.Plan.Dogru;
using Geometri = KazikTemelleri.Plan.Geometri;

namespace ZeminIyilestirme.Plan;

/// <summary>
/// Dosyadan okunan çizim üzerindeki çizgisel öğeler. Koordinatlar dosyadaki ham birimde
/// tutulur (<see cref="TahminEdilenBirim"/>). Metreye çevirmek için <see cref="Metreye"/>
/// kullanılır.
/// </summary>
public sealed class CizimOkumaSonucu
{
    /// <summary>
    /// Coordinates are in the file's raw unit and are not scaled.
    /// </summary>
    public List<Dogru> Dogrular { get; } = [];

    /// <summary>Çizgilerin bulunduğu katman adları.</summary>
    public List<string> Katmanlar { get; } = [];

    public string DosyaAdi { get; set; } = string.Empty;

    /// <summary>Dosya başlığından tahmin edilen çizim birimi.</summary>
    public CizimBirimi TahminEdilenBirim { get; set; }

    /// <summary>Birim dosyada açıkça belirtilmiş mi?</summary>
    public bool BirimDosyadanOkundu { get; set; }

    /// <summary>Okuma sırasında kullanıcıya gösterilecek notlar.</summary>
    public List<string> Notlar { get; } = [];

    public bool Var => Dogrular.Count > 0;

    /// <summary>
    /// The box is in raw units. DxfOkuyucu reads Item3−Item1 as the width and Item4−Item2 as the
    /// height.
    /// </summary>
    public System.ValueTuple<double, double, double, double> HamKutu()
        => Geometri.SinirKutusu(Dogrular.SelectMany(d => new[] { d.A, d.B }));

    /// <summary>Çizgileri verilen birimden metreye ölçekleyerek kopyalar.</summary>
    public List<Dogru> Metreye(CizimBirimi birim)
    {
        // New segments are returned with their layers kept, and Dogrular stays unscaled. For
        // example, 0,0–1500,0 in millimetres becomes 0,0–1.5,0.
        var carpan = birim.MetreCarpani();
        return Dogrular
            .Select(d => new Dogru(d.A.X * carpan, d.A.Y * carpan, d.B.X * carpan, d.B.Y * carpan, d.Katman))
            .ToList();
    }
}
