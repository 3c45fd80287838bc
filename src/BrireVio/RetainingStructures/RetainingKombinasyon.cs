/*
 * Builds the list of load combinations for a retaining wall alternative; each entry pairs the wall
 * and settings actually analysed with one analysis result and its factors. By default the nominal
 * analyses are reused with one overall factor each. When the separate G/Q option in the settings
 * is on, Olcekle produces factored copies of the wall and settings, which are analysed again for
 * K1 and K3, while K2 reuses the nominal seismic results. Tanim gives a matching description of
 * the active scheme, and Sayi formats factors with a comma decimal separator.
 */
using System.Globalization;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Tek bir yük birleşimi: birleşimin adı, kullanılan (gerekirse ölçeklenmiş) duvar ve ayar kopyası,
/// analiz durumu, katsayıları ve sonucu.
/// </summary>
public sealed class RetainingKombinasyonu
{
    /// <summary>
    /// For K1 and K3 these are scaled copies made by Olcekle, not the caller's objects.
    /// </summary>
    public required RetainingWallAlternative Wall { get; init; }
    public required RetainingModuleSettings Ayar { get; init; }
    /// <summary>
    /// Index of Sonuc in its analysis result list: 0 is the static case, and 1 and 2 are the
    /// seismic +kv and −kv cases, as the combination names assign them.
    /// </summary>
    public int Durum { get; init; }
    public required RetainingAnalysisResult Sonuc { get; init; }
    public string Ad { get; init; } = "";
    /// <summary>
    /// Stays 1.0 where the factors are already built into scaled loads (K1 and K3); GG and GQ are
    /// set only for those entries.
    /// </summary>
    public double Gama { get; init; } = 1.0;              // genel çarpan
    public double GG { get; init; } = 1.0;                // G'ye uygulanan katsayı
    public double GQ { get; init; } = 1.0;                // sürşarja uygulanan katsayı
}

public static class RetainingKombinasyon
{
    /// <summary>
    /// Ayara göre üretilen birleşimler. <c>nominalSonuc</c> verilirse nominal analiz
    /// yeniden çalıştırılmaz, verilen sonuçlar kullanılır.
    /// </summary>
    public static System.Collections.Generic.IReadOnlyList<RetainingKombinasyonu> Olustur(
        RetainingWallAlternative wall, RetainingModuleSettings ayar,
        System.Collections.Generic.IReadOnlyList<RetainingAnalysisResult>? nominalSonuc = null)
    {
        // Results passed in skip the nominal run and are indexed purely by position, so they must
        // follow the same static, +kv, −kv order.
        var sonuclar = nominalSonuc ?? RetainingAnalysisService.AnalyzeAll(wall, ayar, derzTaramasi: true);
        // Factors line up with result positions: index 0 takes the static factor, and indices 1
        // and 2 take the seismic one.
        var kvGama = new[] { ayar.YukKatsayisiStatik, ayar.YukKatsayisiDeprem, ayar.YukKatsayisiDeprem };
        var uretilmis = new System.Collections.Generic.List<RetainingKombinasyonu>();
        if (!ayar.BetonarmeKombinasyonGQE)
        {
            // Varsayılan yol: statik + ±kv, her biri kendi katsayısıyla.
            for (int i = 0; i < sonuclar.Count && i < 3; i++)
                uretilmis.Add(new RetainingKombinasyonu
                {
                    Ad = sonuclar[i].CaseName, Wall = wall, Ayar = ayar, Durum = i, Gama = kvGama[i], Sonuc = sonuclar[i],
                });
            return uretilmis;
        }

        // Factors are bounded before use: γG at least 0.1, γQ at least 0, and the favourable γG
        // between 0.1 and 1.0, so a favourable setting of 1.2 becomes 1.0.
        double gG = Math.Max(0.1, ayar.KombGamaG);
        double gQ = Math.Max(0.0, ayar.KombGamaQ);
        double gLehte = Math.Clamp(ayar.KombGamaGLehte, 0.1, 1.0);

        // K1: γG·G + γQ·Q (durağan), ölçeklenmiş kopya üzerinden.
        var (wallK1, ayarK1) = Olcekle(wall, ayar, gG, gQ);
        // Only the first (static) result of the scaled run is kept for K1.
        var sonK1 = RetainingAnalysisService.AnalyzeAll(wallK1, ayarK1, derzTaramasi: true);
        uretilmis.Add(new RetainingKombinasyonu
        {
            Ad = $"K1: {Sayi(gG)}G+{Sayi(gQ)}Q ({OrtakDil.Sec("statik", "static")})",
            Wall = wallK1, Ayar = ayarK1, Durum = 0, Gama = 1.0, GG = gG, GQ = gQ, Sonuc = sonK1[0],
        });

        // K2: G+Q+E, ±kv.
        for (int i = 1; i <= 2 && i < sonuclar.Count; i++)
            uretilmis.Add(new RetainingKombinasyonu
            {
                Ad = $"K2: G+Q+E ({(i == 1 ? "+kv" : "−kv")})",
                Wall = wall, Ayar = ayar, Durum = i, Gama = ayar.YukKatsayisiDeprem, Sonuc = sonuclar[i],
            });

        // K3: 0,9·G + E — sürşarjsız ölçek.
        var (wallLe, ayarLe) = Olcekle(wall, ayar, gLehte, 0.0);
        var sonLe = RetainingAnalysisService.AnalyzeAll(wallLe, ayarLe, derzTaramasi: true);
        // K3 keeps only the two seismic results of a run on a copy scaled by the favourable factor
        // with surcharges removed (γQ = 0).
        for (int i = 1; i <= 2 && i < sonLe.Count; i++)
            uretilmis.Add(new RetainingKombinasyonu
            {
                Ad = $"K3: {Sayi(gLehte)}G+E ({(i == 1 ? "+kv" : "−kv")})", Wall = wallLe, Ayar = ayarLe, Durum = i,
                Gama = 1.0, GG = gLehte, GQ = 0.0, Sonuc = sonLe[i],
            });
        return uretilmis;
    }

    /// <summary>
    /// The text follows the same switch as Olustur, so it describes whichever scheme that method
    /// will produce for these settings.
    /// </summary>
    public static string Tanim(RetainingModuleSettings ayar) => !ayar.BetonarmeKombinasyonGQE
            ? OrtakDil.Sec(
                FormattableString.Invariant($"Yük birleşimi (varsayılan): statik {ayar.YukKatsayisiStatik:0.0#}·(G+Q), depremli {ayar.YukKatsayisiDeprem:0.0#}·(G+Q+E); G ve Q ayrı katsayılanmaz, 0,9G+E yok. Ayarlar › Betonarme'den G/Q ayrık birleşimler açılabilir."),
                FormattableString.Invariant($"Load combination (default): static {ayar.YukKatsayisiStatik:0.0#}·(G+Q), seismic {ayar.YukKatsayisiDeprem:0.0#}·(G+Q+E); G and Q are not factored separately, no 0.9G+E. Separate G/Q combinations can be enabled in Settings › Reinforced concrete."))
            : OrtakDil.Sec(
                "Yük birleşimleri (G = zemin+su+öz ağırlık, Q = sürşarj, E = deprem): " +
                $"K1: {Sayi(ayar.KombGamaG)}G+{Sayi(ayar.KombGamaQ)}Q (statik) · K2: G+Q+E (±kv, ×{Sayi(ayar.YukKatsayisiDeprem)}) · " +
                $"K3: {Sayi(ayar.KombGamaGLehte)}G+E (±kv, sürşarjsız); zarf büyüğü. " +
                "Katsayı kaynak yüke uygulanır (γ zemin/beton/su ×γG, sürşarj ×γQ); K3'te E, 0,9G'li kütleden doğar. " +
                "Katsayılar kaynak teyidi beklemektedir.",
                "Load combinations (G = soil+water+self weight, Q = surcharge, E = earthquake): " +
                $"K1: {Sayi(ayar.KombGamaG)}G+{Sayi(ayar.KombGamaQ)}Q (static) · K2: G+Q+E (±kv, ×{Sayi(ayar.YukKatsayisiDeprem)}) · " +
                $"K3: {Sayi(ayar.KombGamaGLehte)}G+E (±kv, no surcharge); envelope governs. " +
                "Factors are applied to the source loads (unit weights of soil/concrete/water ×γG, surcharge ×γQ); in K3 E derives from the 0.9G mass. " +
                "Factors await source confirmation.");

    /// <summary>
    /// Invariant formatting followed by swapping the point keeps the output independent of the
    /// machine culture: 1 gives "1,0" and 1.35 gives "1,35".
    /// </summary>
    private static string Sayi(double x) => x.ToString("0.0#", CultureInfo.InvariantCulture).Replace('.', ',');

    /// <summary>
    /// Kaynak yüke katsayı uygular: zemin, beton ve su birim ağırlıkları <c>gG</c> ile,
    /// sürşarjlar <c>gQ</c> ile çarpılır; <c>gQ</c> sıfırsa sürşarjlar kaldırılır.
    /// Kaynak nesnelere dokunulmaz, kopyalar döner.
    /// </summary>
    public static (RetainingWallAlternative wall, RetainingModuleSettings ayar) Olcekle(
        RetainingWallAlternative wall, RetainingModuleSettings ayar, double gG, double gQ)
    {
        // Both dry and saturated unit weights take γG, so soil below the water table is factored
        // as well.
        void Z(RetainingSoil s)
        {
            s.Gamma *= gG;
            s.GammaSat *= gG;
        }

        var yeni = wall.DeepClone();
        foreach (var s in yeni.Soils) Z(s);
        foreach (var s in yeni.RetainedSoils) Z(s);
        foreach (var s in yeni.PassiveSoils) Z(s);
        if (yeni.Backfill is not null) Z(yeni.Backfill);
        // A γQ at or below 1e-12 removes the surcharges instead of scaling them to zero; any
        // larger γQ multiplies each surcharge Value.
        if (gQ <= 1e-12) yeni.Surcharges.Clear();
        else foreach (var s in yeni.Surcharges) s.Value *= gQ;

        var yeniAyar = ayar.Clone();
        // Concrete and water unit weights count as G loads and take γG on the settings copy.
        yeniAyar.ConcreteUnitWeight *= gG;
        yeniAyar.GammaWater *= gG;
        return (yeni, yeniAyar);
    }
}
