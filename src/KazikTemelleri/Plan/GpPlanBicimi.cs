/*
 * Maps drawing layer names to plan roles. The fixed GP_ layer names each carry a role and a color
 * number. Gp and GpRolu convert between role and name, and GpMi tells whether a drawing has a
 * slab, column or wall GP_ layer. OtomatikEsle gives each layer a role in a fixed order: a GP_
 * name wins first. If any GP_ layer is present, all other layers are ignored. Otherwise a saved
 * mapping is used, and failing that, a keyword guess from the name.
 */
using QuadeLin.Ortak;

namespace KazikTemelleri.Plan;

public static class GpPlanBicimi
{
    public const string Radye = "GP_SLAB";
    public const string Kolon = "GP_COLUMN";
    public const string Perde = "GP_WALL";
    public const string Etiket = "GP_LABEL";
    public const string Kazik = "GP_PILE";
    /// <summary>Çizimin ara metinleri (sınır / kazık etiketi) için ayrı katman.</summary>
    public const string AraMetin = "GP_TEXT";

    public static IReadOnlyList<(string Katman, PlanKatmanRolu Rol, int Renk)> Katmanlar { get; } =
    [
        (Radye, PlanKatmanRolu.Radye, 7),     // beyaz
        (Kolon, PlanKatmanRolu.Kolon, 1),     // kırmızı
        (Perde, PlanKatmanRolu.Perde, 5),     // mavi
        (Etiket, PlanKatmanRolu.Etiket, 3),   // yeşil
        (Kazik, PlanKatmanRolu.Kazik, 6)      // eflatun
    ];

    /// <summary>Rolün GP_ katman adı; GP_ katmanı olmayan rol için ara metin katmanı.</summary>
    public static string Gp(PlanKatmanRolu rol)
    {
        // Returns the first entry with that role; roles without an entry, such as Yoksay, fall
        // back to the AraMetin layer.
        foreach (var k in Katmanlar)
            if (k.Rol == rol) return k.Katman;
        return AraMetin;
    }

    public static PlanKatmanRolu? GpRolu(string? katman)
    {
        // The input is trimmed and compared case-insensitively, so " gp_slab " gives Radye; a null
        // name matches nothing and yields null.
        foreach (var k in Katmanlar)
            if (string.Equals(k.Katman, katman?.Trim(), StringComparison.OrdinalIgnoreCase))
                return k.Rol;
        return null;
    }

    /// <summary>
    /// A drawing holding only GP_LABEL or GP_PILE layers does not count.
    /// </summary>
    public static bool GpMi(CizimOkumaSonucu cizim)
        => cizim.Katmanlar.Any(k => GpRolu(k) is PlanKatmanRolu.Radye or PlanKatmanRolu.Kolon
            or PlanKatmanRolu.Perde);

    public static Dictionary<string, PlanKatmanRolu> OtomatikEsle(
        IEnumerable<string> katmanlar,
        IReadOnlyDictionary<string, PlanKatmanRolu>? kayitli = null)
    {
        // Keys ignore case, so names that differ only in case share one entry and the later one
        // wins.
        var sonuc = new Dictionary<string, PlanKatmanRolu>(StringComparer.OrdinalIgnoreCase);
        var liste = katmanlar.ToList();
        // Checked once before the loop, so a single GP_ layer anywhere makes every non-GP layer
        // Yoksay, even one with a saved role.
        var gpVar = liste.Any(k => GpRolu(k) is not null);
        foreach (var katman in liste)
        {
            if (GpRolu(katman) is PlanKatmanRolu gp)
            {
                sonuc[katman] = gp;
                continue;
            }
            if (gpVar)
            {
                sonuc[katman] = PlanKatmanRolu.Yoksay;
                continue;
            }
            if (kayitli != null && kayitli.TryGetValue(katman, out var r)) { sonuc[katman] = r; continue; }
            sonuc[katman] = OtomatikRol(katman);
        }
        return sonuc;
    }

    private static PlanKatmanRolu OtomatikRol(string ad)
    {
        var k = ad.ToLowerInvariant();
        // Checks run in order on the lowercased name and the first hit wins: "pile_column" becomes
        // Kazik.
        bool Iceriyor(params string[] ipuclari) => ipuclari.Any(k.Contains);
        if (Iceriyor("kazik", "pile", "kazık")) return PlanKatmanRolu.Kazik;
        if (Iceriyor("kolon", "column", "suspans")) return PlanKatmanRolu.Kolon;
        if (Iceriyor("perde", "wall", "diyafram", "dingil")) return PlanKatmanRolu.Perde;
        if (Iceriyor("radye", "temel", "slab", "raft", "kaziksiz")) return PlanKatmanRolu.Radye;
        if (Iceriyor("metin", "yazi", "etiket", "text", "dimension", "ölçü", "olcu")) return PlanKatmanRolu.Etiket;
        return PlanKatmanRolu.Yoksay;
    }
}
