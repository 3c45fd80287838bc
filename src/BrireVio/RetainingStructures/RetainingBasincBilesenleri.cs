/*
 * Splits a retaining wall's detailed pressure profile into chart series that share one depth
 * array. These are a soil base, one marginal series per surcharge, water and dynamic additions,
 * and a total. Infinite surcharges are peeled off a cloned wall one at a time, and each series is
 * the drop this causes in the soil column. Every other surcharge is analysed alone on its own
 * clone. A series whose profile length differs from the full profile is left out, and extras that
 * are zero at every depth are not added.
 */
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;
namespace BrireVio.RetainingStructures;
/// <summary>
/// Basınç profilini (<see cref="RetainingAnalysisService.BasincProfiliAyrintili"/>) grafik nokta
/// dizilerine çevirir: taban serisi (zemin), her yük için marjinal seri ve su/dinamik ekler,
/// ayrıca tüm bileşenlerin toplamı.
/// </summary>
internal static class RetainingBasincBilesenleri
{
    public const string ZeminAdi = "Zemin";
    public const string ToplamAdi = "TOPLAM";
    public static Sonuc Kur(RetainingWallAlternative wall, RetainingModuleSettings settings,
        bool deprem = true)
    {
        var tam = RetainingAnalysisService.BasincProfiliAyrintili(wall, settings);
        // With deprem false the fifth tuple element, the dynamic addition, is zeroed. Because
        // sabit and toplam read tam afterwards, the dynamic series is not added and the total
        // leaves it out.
        if (!deprem)
            tam = tam.Select(p => (p.Z, p.Zemin, p.Su, p.Bulunabilirlik, 0d, p.PrDin)).ToList();
        int n = tam.Count;
        double[] z = tam.Select(p => p.Z).ToArray();
        var seriler = new List<Seri>();
        // Colours and dash styles are picked by renkI modulo the array length, so a sixth load
        // reuses the first colour and dash.
        var renkler = new[] { Ciz.Yuk, Ciz.Uyari, Color.FromArgb(150, 110, 40),
            Color.FromArgb(200, 90, 120), Color.FromArgb(90, 120, 40) };
        var dashler = new[] { DashStyle.Dash, DashStyle.DashDot, DashStyle.DashDotDot,
            DashStyle.Dot, DashStyle.Dash };
        int renkI = 0;

        // ---- Zemin: sabit taban ----
        var zeminP = tam.Select(p => p.Zemin).ToArray();

        // ---- Yükler: marjinal seriler ----
        var yuklu = new List<Seri>();
        // Only infinite loads whose value differs from zero by more than 1e-12 are peeled, in
        // their order in wall.Surcharges.
        var yukler = wall.Surcharges
            .Select((s, i) => (S: s, I: i))
            .Where(x => x.S.Type == RetainingLoadType.Infinite && Math.Abs(x.S.Value) > 1e-12)
            .ToList();
        if (yukler.Count > 0)
        {
            var ciplak = wall.DeepClone();
            var kalan = zeminP;
            bool tumSayilar = true;
            var tekilMarj = new List<(RetainingSurcharge S, double[] P)>();
            foreach (var (s, i) in yukler)
            {
                // The clone holds its own objects, so the matching load is found by type, value
                // and name. Two identical loads are each removed once, in turn.
                var aday = ciplak.Surcharges
                    .FirstOrDefault(x => x.Type == RetainingLoadType.Infinite
                        && Math.Abs(x.Value - s.Value) < 1e-12 && x.Name == s.Name);
                if (aday == null) { tumSayilar = false; break; }
                ciplak.Surcharges.Remove(aday);
                var oncekiTam = RetainingAnalysisService.BasincProfiliAyrintili(ciplak, settings);
                // Peeling stops at the first missing match or length mismatch, and tumSayilar
                // records the failure.
                if (oncekiTam.Count != n) { tumSayilar = false; break; }
                var oncekiZ = oncekiTam.Select(p => p.Zemin).ToArray();
                // Each marginal is the soil column before the removal minus the column after it,
                // so the result depends on peel order. For example, soil 30 at a depth with loads
                // A and B, 25 without A and 20 without both gives A 5, B 5 and a base of 20.
                tekilMarj.Add((s, kalan.Select((v, j) => v - oncekiZ[j]).ToArray()));
                kalan = oncekiZ;
            }
            // On failure no infinite-load series is drawn, and the base keeps the full soil column
            // with those loads still inside it.
            if (tumSayilar)
            {
                zeminP = kalan;
                foreach (var (s, p) in tekilMarj)
                {
                    yuklu.Add(new Seri(YukAdi(s),
                        renkler[renkI % renkler.Length], dashler[renkI % dashler.Length], p));
                    renkI++;
                }
            }
        }
        foreach (var s in wall.Surcharges
                     .Where(x => x.Type != RetainingLoadType.Infinite && Math.Abs(x.Value) > 1e-12))
        {
            // The load is analysed alone on a clone with every other surcharge removed, and its
            // Bulunabilirlik column becomes the series.
            var yalniz = wall.DeepClone();
            yalniz.Surcharges.Clear();
            yalniz.Surcharges.Add(s.Clone());
            var p = RetainingAnalysisService.BasincProfiliAyrintili(yalniz, settings);
            if (p.Count == n)
            {
                double[] marj = p.Select(v => v.Bulunabilirlik).ToArray();
                yuklu.Add(new Seri(YukAdi(s), renkler[renkI % renkler.Length],
                    dashler[renkI % dashler.Length], marj));
                renkI++;
            }
        }
        seriler.Add(new Seri(ZeminAdi, Ciz.Etkiyen, DashStyle.Solid, zeminP));
        seriler.AddRange(yuklu);

        // ---- İnce ekler: su (statik), dinamik ek, min-tasarım-tabanı kenarı ----
        var sabit = tam;
        // EkSeri reads tam after the deprem step and skips any series whose absolute values never
        // exceed 1e-9.
        void EkSeri(string ad, Color renk, DashStyle tip, Func<(double z, double zemin, double su, double bul, double din, double prDin), double> al)
        {
            double[] p = sabit.Select(al).ToArray();
            if (p.Any(v => Math.Abs(v) > 1e-9))
                seriler.Add(new Seri(ad, renk, tip, p));
        }
        EkSeri("Su", Ciz.Su, DashStyle.Solid, p => p.su);
        EkSeri("Dinamik ek", Ciz.Moment, DashStyle.DashDot, p => p.din);
        EkSeri("Min. tasarım tabanı", Ciz.Dusey, DashStyle.Dot, p => p.prDin);

        // ---- Toplam: zemin + yükler + su + din + kenar ----
        var toplam = tam.Select(p => p.Zemin + p.Su + p.Bulunabilirlik + p.Din + p.PrDin).ToArray();
        var ekler = RetainingAnalysisService.BasincProfiliSuEkleri(wall, settings);
        // Crack water and dynamic water are drawn and added to the total only when their row count
        // matches the profile. The dynamic part is zeroed without deprem.
        if (ekler.Count == n)
        {
            double[] satir = ekler.Select(p => p.Satir).ToArray();
            double[] cati = ekler.Select(p => deprem ? p.Cati : 0d).ToArray();
            if (satir.Any(v => Math.Abs(v) > 1e-9))
                seriler.Add(new Seri("Çatlak suyu", Ciz.Su, DashStyle.Dash, satir));
            if (cati.Any(v => Math.Abs(v) > 1e-9))
                seriler.Add(new Seri("Dinamik su (ΔPsu)", Ciz.Su, DashStyle.DashDot, cati));
            for (int i = 0; i < n; i++)
                toplam[i] += satir[i] + cati[i];
        }

        return new Sonuc(z, seriler, toplam);
    }

    /// <summary>
    /// Builds a legend label from the trimmed name plus a colon when one is given, then a type word
    /// (any other type gives "Tekil"), then the value with 2 digits and its unit. Non-infinite
    /// loads also get their distance in metres with 1 digit.
    /// </summary>
    private static string YukAdi(RetainingSurcharge s)
    {
        string tip = s.Type switch { RetainingLoadType.Infinite => "Yayılı", RetainingLoadType.Strip => "Şerit",
            RetainingLoadType.Line => "Çizgisel", _ => "Tekil" };
        string ad = string.IsNullOrWhiteSpace(s.Name) ? "" : s.Name.Trim() + ": ";
        string konum = s.Type == RetainingLoadType.Infinite ? ""
            : ", " + Ciz.S(s.Distance, 1) + " m";
        return $"{ad}{tip} {Ciz.S(s.Value, 2)} {Ciz.YukBirimi(s.Type)}{konum}";
    }
    /// <summary>
    /// P holds one value for each entry of Sonuc.Z, in the same order.
    /// </summary>
    internal sealed record Seri(string Ad, Color Renk, DashStyle Tip, double[] P);
    internal sealed record Sonuc(double[] Z, IReadOnlyList<Seri> Seriler, double[] Toplam);
}
