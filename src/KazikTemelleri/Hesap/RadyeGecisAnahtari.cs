/*
 * Decides whether the triangular pile raft model may replace the rectangular group model.
 * Degerlendir computes the relative settlement difference and records five conditions as (passed,
 * text) pairs. Uygun is true only when every condition passes. Notlar reads that result back as
 * report lines, so it depends on Degerlendir having filled the result first.
 */
namespace KazikTemelleri.Hesap;

/// <summary>
/// Dörtgen kazık grubundan ÜÇGEN KAZIK RADYE'ye geçiş anahtarı: çökme örtüşmesini
/// ve uygulanabilirlik koşullarını değerlendirir, sonucu notlar halinde verir.
/// </summary>
public static class RadyeGecisAnahtari
{
    /// <summary>Dörtgen ve üçgen model çökmeleri arasında kabul edilen bağıl fark eşiği.</summary>
    public const double ortusmeEsigi = 0.10;

    public static RadyeGecisSonucu Degerlendir(double dortgenMaksWM, UcgenRadyeSonucu u,
        double gpKnM, bool kolonMomentiPlagaGirer, bool momentVar,
        bool perdeAyakIziVar, double kvEnAz, double kvEnCok)
    {
        var g = new RadyeGecisSonucu { Ucgen = u };
        // When the triangular result was not computed, the returned result keeps Hesaplandi and
        // Uygun false and has no conditions.
        if (!u.Hesaplandi) return g;
        g.Hesaplandi = true;
        // For example, a rectangular settlement of 0.020 m and a triangular one of 0.021 m give
        // 0.05 (5%), which is under the threshold. A non-positive rectangular settlement yields 0,
        // so the first condition passes.
        g.CokmeFarki = dortgenMaksWM > 1e-12 ? u.MaksWM / dortgenMaksWM - 1.0 : 0.0;

        g.Kosullar.Add((Math.Abs(g.CokmeFarki) < ortusmeEsigi,
            $"15 cm ağ ızgarasında üçgen ile dörtgen örtüşüyor (eşik %{10.0:F0}, fark %{Math.Abs(g.CokmeFarki) * 100:F1})"));
        // This condition passes only when the force is essentially zero. The value suffix is
        // appended only when the force is positive.
        g.Kosullar.Add((gpKnM <= 1e-9, "geçiş kuvveti (güven bileşeni alanı)" + (gpKnM > 1e-9
            ? $" var: {gpKnM:F2} kN — plakta alt/üst dalga kolonu TANIMLI DEĞİL, ayrı inceleme olmadan üçgen kabul EDİLMEZ"
            : "")));
        // This condition passes if the column moment does not enter the plate or there is no
        // moment.
        g.Kosullar.Add((!kolonMomentiPlagaGirer || !momentVar,
            "kolon-radye birleşiminden gelen moment plağa girmiyor — konsol plak kabulü GEÇERLİ DEĞİL"));
        g.Kosullar.Add((!perdeAyakIziVar, "perde ayak izi radye altından geçiyor — perde moment sarfiyatı ÜÇGEN MODELE GİRMİYOR, elle recsap doğrulaması gerekir"));
        // This condition passes when the maximum is not positive or max/min is below 1.02. For
        // example, 1.01 / 1.00 passes, and the divisor is floored at 1e-9.
        g.Kosullar.Add((kvEnCok <= 1e-9 || kvEnCok / Math.Max(1e-9, kvEnAz) < 1.02,
            "kalınlık değişilmiyor — değişken kalınlık MODELE GİRMİYOR, düzleminden değerlendirilir"));

        g.Uygun = g.Kosullar.All(k => k.Item1);
        return g;
    }

    public static List<string> Notlar(RadyeGecisSonucu g, double dortgenMaksWM)
    {
        var n = new List<string>();
        // A missing triangular result also stops here, even if Hesaplandi is set.
        if (!g.Hesaplandi || g.Ucgen == null)
        {
            n.Add("Radye altı elemanı kurulmadı — geçiş kararı verilemiyor");
            return n;
        }
        n.Add($"Çökme farkı: dörtgen (15 cm ağ) {dortgenMaksWM * 1000:F1} mm, üçgen {g.Ucgen.MaksWM * 1000:F1} mm " +
              $"(fark %{g.CokmeFarki * 100:F1})");
        // Each condition becomes one line, prefixed by its pass state.
        foreach (var k in g.Kosullar) n.Add((k.Item1 ? "OK  " : "[!] ") + k.Item2);
        n.Add(g.Uygun
            ? "ÜÇGEN KAZIK RADYE kabul edilir — dörtgen modelin eksiği bajadan (dönü-azaltılmış süper-jet) kapatıldı"
            : "ÜÇGEN KAZIK RADYE KABUL EDİLMEZ — dörtgen modele dönülür, zayıf nokta ile risk çıktıda açıkça yazılır");
        return n;
    }
}
