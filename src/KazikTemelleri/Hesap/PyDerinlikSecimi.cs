using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>
/// p-y eğrileri için değerlendirme derinliklerini önerir: zemin yüzeyinden 1.5d derinlikte bir nokta
/// ve kazık boyu içinde kalan her tabaka diliminin ortası. Birbirine 0.25 m'den yakın derinlikler elenir.
/// </summary>
public static class PyDerinlikSecimi
{
    public static List<(double Derinlik, string TabakaAd)> Oner(
        ZeminProfili zemin, KazikTanimi kazik, int enFazla = 6)
    {
        var liste = new List<(double Derinlik, string TabakaAd)>();
        // Missing soil or pile geometry yields an empty list rather than an exception.
        if (!zemin.Var || kazik.BoyM <= 1e-9 || kazik.CapM <= 1e-9) return liste;
        double ustKot = zemin.UstKotM;
        // Slices are cut only below both the pile head and the ground surface.
        double baslik = Math.Min(kazik.UstKotM, ustKot);
        double taban = kazik.AltKotM;

        // Zemin yüzeyinden 1.5d derinlikteki ilk nokta
        double uc = ustKot - 1.5 * kazik.CapM;
        var uctaki = zemin.KottakiTabaka(uc);
        // This point is added before the layer midpoints, so any midpoint within 0.25 m of it is
        // dropped.
        Ekle(uc, uctaki?.Ad ?? "(E)", ref liste, ustKot, baslik, taban);

        // Kazık boyu içinde kalan her tabaka diliminin orta noktası
        foreach (var t in zemin.Tabakalar)
        {
            var ortaY = Math.Min(t.UstKotM, baslik);
            var ortaA = Math.Max(t.AltKotM, taban);
            // Slices 0.05 m thick or less are skipped.
            if (ortaY - ortaA <= 0.05) continue;
            Ekle((ortaY + ortaA) / 2, t.Ad, ref liste, ustKot, baslik, taban);
        }
        // Points are sorted by depth and then capped, and at least one is kept even if enFazla is
        // zero or negative.
        return liste.OrderBy(x => x.Derinlik).Take(Math.Max(1, enFazla)).Select(x => (x.Derinlik, x.TabakaAd)).ToList();
    }

    private static void Ekle(double derinlik, string tabakaAd, ref List<(double Derinlik, string TabakaAd)> liste,
                             double ust, double baslik, double taban)
    {
        // Callers pass elevations, while the list stores depth below the ground surface, so the
        // proximity check compares depths.
        double d = ust - derinlik;
        if (d <= 1e-6) return;
        if (derinlik > baslik + 1e-9 || derinlik < taban - 1e-9) return;
        if (liste.Any(x => Math.Abs(x.Derinlik - d) < 0.25)) return;  // aynı derinliğe çok yakın tekrar
        liste.Add((d, tabakaAd));
    }
}
