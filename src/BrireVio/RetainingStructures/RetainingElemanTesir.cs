/*
 * Builds a per-element table of design values from a successful detail result, then regroups those
 * rows into structural sections with a reinforcement summary for each. Satirlar runs first;
 * Gruplar takes its rows along with the reinforcement position list. Both methods pick the same
 * main face for each element: the first face whose role starts with "ANA", or else the face with
 * the largest design moment. Groups come back in the order of Kodlar, and unmatched codes go last.
 */
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Nihai tasarımın eleman eleman <b>tesir değerleri + kesme yeterliliği + 2-sıra eşiği</b>
/// tablosu ve bu satırların yapısal bölümlere göre donatı özetiyle gruplanması.
///
/// <para>Her satır, <c>RcYuzTasarim</c> ağacından (eleman × yüz) ana yüz kesit
/// tasarımının yalın değerlerini taşır.</para>
/// </summary>
public static class RetainingElemanTesir
{
    /// <summary>Sunuş sırası TR kodlarıdır (gövde → temel burnu → topuk → anahtar → payandalar → döşeme).</summary>
    public static readonly string[] Kodlar = { "govde", "burun", "topuk", "dis", "payandaon", "payandaarka", "doseme" };

    /// <summary>
    /// K is the relative moment computed in Satirlar. KokM and KokV come from the diagram point
    /// with the largest absolute moment. Kaynak keeps the source element so that Gruplar can look
    /// up its faces again.
    /// </summary>
    public sealed record Satir(
        string Eleman, string Dogrultu,
        double H, double D,
        double Md, double Vd, double Vcr,
        bool KesmeOk, double K,
        bool TekSiraOk, double KokM, double KokV,
        RcElemanDetay Kaynak)
    {
        /// <summary>
        /// A row counts as adequate only when both the shear check and the two-row threshold pass.
        /// </summary>
        public bool Yeterli => KesmeOk && TekSiraOk;
    }

    /// <summary>Nihai tasarım sonucundan elemanlara göre tesir/yeterlilik tablosu
    /// (tasarım başarısızsa boş).</summary>
    public static IReadOnlyList<Satir> Satirlar(RcDetaySonucu detay, RetainingModuleSettings settings)
    {
        List<Satir> satirlar = new();
        // A failed design yields an empty list, not null.
        if (!detay.Basarili) return satirlar;
        // The floor of 1e-6 keeps the relative-moment division finite when Fck is zero or
        // negative.
        double fcd = Math.Max(1e-6, settings.Fck / 1.5);   // γc = 1.5
        foreach (RcElemanDetay detayEleman in detay.Elemanlar)
        {
            // Skipping elements with no faces or fewer than two diagram points keeps the First()
            // calls below from throwing on empty sequences.
            if (detayEleman.Diyagram.Count < 2 || detayEleman.Yuzler.Count == 0) continue;
            // Ana yüz; yoksa tasarım momenti en büyük olan yüz.
            RcYuzTasarim anaYuzTasarim = detayEleman.Yuzler.FirstOrDefault(y =>
                y.Rol.StartsWith("ANA", StringComparison.Ordinal))
                ?? detayEleman.Yuzler.OrderByDescending(y => y.Tasarim.Md).First();
            RcKesitTasarim kesit = anaYuzTasarim.Tasarim;
            // The floors of 100 mm for width and 50 mm for depth guard against zero or tiny
            // sections. Example: Md = 10 tf·m, Bm = 1 m, Dm = 0.5 m, Fck = 30 gives K = 98.07e6 /
            // (1000·500²·20) ≈ 0.0196.
            double bMm = Math.Max(100.0, kesit.Bm * 1000.0);
            double dMm = Math.Max(50.0, kesit.Dm * 1000.0);
            // Bağıl moment: Md (tf·m → N·mm) / (b·d²·fcd)
            double kayip = Math.Max(0, kesit.Md) * 9.807 * 1e6 / (bMm * dMm * dMm * fcd);
            // OrderByDescending is stable, so on equal |M| the earliest diagram point wins.
            RcDiyagramNokta kok = detayEleman.Diyagram.OrderByDescending(p => Math.Abs(p.M)).First();
            satirlar.Add(new Satir(
                detayEleman.Eleman, detayEleman.Dogrultu,
                detayEleman.Kalinlik, detayEleman.D,
                kesit.Md, kesit.Vd, kesit.VcrTon, kesit.KesmeOk, kayip,
                TekSiraOk: 2 * kayip / 0.85 < 1, kok.M, kok.V, detayEleman));
        }

        return satirlar;
    }

    /// <summary>
    /// Satırları yapısal bölümlere göre (<b>gövde → temel burnu → topuk → kilit →
    /// payandalar → döşeme</b>) gruplar ve her satıra donatı poz listesindeki
    /// ana yüz donatısını ekler; poz bulunamazsa kesit tasarımının donatı özeti verilir.
    /// </summary>
    public static IReadOnlyList<Grup> Gruplar(
        RetainingWallAlternative wall,
        IReadOnlyList<Satir> satirlar, IReadOnlyList<RetainingDonatiPoz> pozlar)
    {
        // The order of the tests matters: "PAYANDA (ÖN)" must be checked before the plain
        // "PAYANDA" prefix. Any name that matches no prefix gets code "diger" and becomes its own
        // group, named after the element.
        static (string Kod, string AdTr, string AdEn) Bildirim(string eleman) =>
            eleman.StartsWith("GÖVDE", StringComparison.Ordinal)
                ? ("govde", "Gövde", "Stem")
                : eleman.StartsWith("BURUN", StringComparison.Ordinal)
                    ? ("burun", "Temel ön (burun)", "Base front (toe)")
                    : eleman.StartsWith("TOPUK", StringComparison.Ordinal)
                      || eleman.StartsWith("TABAN PLAĞI", StringComparison.Ordinal)
                        ? ("topuk", "Temel arka (topuk)", "Base rear (heel)")
                        : eleman.StartsWith("ANAHTAR", StringComparison.Ordinal)
                            ? ("dis", "Kilit (diş)", "Shear key")
                            : eleman.StartsWith("PAYANDA (ÖN)", StringComparison.Ordinal)
                                ? ("payandaon", "Ön payanda", "Front buttress")
                                : eleman.StartsWith("PAYANDA", StringComparison.Ordinal)
                                    ? ("payandaarka", "Arka payanda", "Rear counterfort")
                                    : eleman.StartsWith("YÜK AZALTMA", StringComparison.Ordinal)
                                        ? ("doseme", "Yük azaltma döşemesi", "Relieving slab")
                                        : ("diger", eleman, eleman);

        // Blank summaries show as an em dash. When no position is found, the row falls back to the
        // section summary; AsMevcut is then NaN and DonatiYeterli stays null.
        static string Donati(string x) => string.IsNullOrWhiteSpace(x) ? "—" : x.Trim();

        List<Grup> gruplar = new();
        foreach (IGrouping<(string Kod, string AdTr, string AdEn), Satir> gr
            in satirlar.GroupBy(s => Bildirim(s.Eleman)))
        {
            List<Pano> panolar = gr.Select(s =>
            {
                RcElemanDetay e = s.Kaynak;
                // This repeats the face choice made in Satirlar, so the table row and the
                // reinforcement refer to the same face.
                RcYuzTasarim pano = e.Yuzler.FirstOrDefault(y => y.Rol.StartsWith("ANA", StringComparison.Ordinal))
                    ?? e.Yuzler.OrderByDescending(y => y.Tasarim.Md).First();
                // A null position list leaves poz null, which leads to the section-summary
                // fallback.
                RetainingDonatiPoz? poz = pozlar?.FirstOrDefault(p => p.Eleman == e.Eleman
                    && p.Dogrultu == e.Dogrultu && p.Yuz == pano.Yuz);
                // Burun/topuk için kendi pozu yoksa temel pozu kullanılır.
                RetainingDonatiPoz? temel = null;
                // This applies only to toe and heel elements without their own position. The match
                // uses a "TEMEL" position on the same face whose direction has the same first
                // word.
                if (poz is null && (e.Eleman.StartsWith("BURUN", StringComparison.Ordinal)
                    || e.Eleman.StartsWith("TOPUK", StringComparison.Ordinal)
                    || e.Eleman.StartsWith("TABAN PLAĞI", StringComparison.Ordinal)))
                    temel = pozlar?.FirstOrDefault(p => p.Eleman.StartsWith("TEMEL", StringComparison.Ordinal)
                        && p.Dogrultu.Split(' ')[0] == e.Dogrultu.Split(' ')[0] && p.Yuz == pano.Yuz);
                // With a foundation position, the minimum area is the larger of the two minimums.
                // The required area is raised to at least that minimum, and the provided area and
                // adequacy come from the foundation position.
                if (temel is not null)
                {
                    double asMin = Math.Max(pano.Tasarim.AsMin, temel.AsMin);
                    return new Pano(s, pano.Yuz,
                        Math.Max(pano.Tasarim.AsGerekli, asMin), temel.AsSaglanan,
                        FormattableString.Invariant($"Φ{temel.CapMm}/{temel.AralikCm:0.#} cm"),
                        temel.Yeterli) { AsMin = asMin };
                }
                if (poz is not null)
                {
                    return new Pano(s, pano.Yuz, poz.AsGerekli, poz.AsSaglanan,
                        FormattableString.Invariant($"Φ{poz.CapMm}/{poz.AralikCm:0.#} cm"),
                        poz.Yeterli) { AsMin = poz.AsMin };
                }
                // Poz yok: kesit tasarımının donatı özeti
                return new Pano(s, pano.Yuz, Math.Max(pano.Tasarim.AsGerekli, pano.Tasarim.AsMin), double.NaN, Donati(pano.Tasarim.Donati))
                { AsMin = pano.Tasarim.AsMin };
            }).ToList();
            gruplar.Add(new Grup(gr.Key.Kod, gr.Key.AdTr, gr.Key.AdEn, panolar));
        }

        // A code that is missing from Kodlar gets rank 99, so "diger" groups sort after the known
        // sections, and the stable sort keeps their encounter order.
        return gruplar.OrderBy(g => Array.IndexOf(Kodlar, g.Kod) is var i && i < 0 ? 99 : i).ToList();
    }

    /// <summary>
    /// AsMevcut is NaN and DonatiYeterli is null when the values come from the section summary.
    /// </summary>
    public sealed record Pano(Satir Satir, string AnaYuz, double AsGerekli, double AsMevcut, string Donati, bool? DonatiYeterli = null)
    {
        /// <summary>Asgari donatı alanı; bilinmiyorsa NaN.</summary>
        public double AsMin { get; init; } = double.NaN;
    }

    public sealed record Grup(
        string Kod, string AdTr, string AdEn, IReadOnlyList<Pano> Panolar)
    {
        /// <summary>
        /// Passes both the Turkish and English names to OrtakDil.Sec.
        /// </summary>
        public string Ad => OrtakDil.Sec(AdTr, AdEn);
    }
}
