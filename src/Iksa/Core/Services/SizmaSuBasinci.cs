using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Sızma suyu profilinden perdenin seçilen tarafındaki boşluk suyu basıncını hesaplar.
/// Satırda <c>Kullan</c>=HAYIR ise basınç hesaba katılmaz.
/// </summary>
public static class SizmaSuBasinci
{
    /// <summary>Sızma suyu profili tanımlı, kullanımda ve mevcut ise <c>true</c> döner.</summary>
    public static bool Etkin(ShoringSection s)
    {
        var p = s.SizmaSu;
        return p is not null && p.Kullan && p.Var;
    }

    /// <summary>
    /// Belirli perde tarafındaki su basıncı [kN/m²]. Aşama kazı derinliği verilmişse ona en yakın,
    /// verilmemişse en derin sızma suyu aşamasının önceden çözülmüş dizisinden doğrusal yorumlanır.
    /// </summary>
    public static bool U(ShoringSection s, WallSoilSide taraf, double z, double? asamaKaziDerinligi, double gammaW, out double u, out string not)
    {
        u = 0; not = string.Empty;
        if (!Etkin(s)) return false;

        // Stages are filtered and chosen by the back-side arrays only, so the front-side arrays
        // are checked separately below.
        var asamalar = s.SizmaSu.Asamalar.Where(a => a.ArkaZ.Length > 1).ToList();
        if (asamalar.Count == 0)
        {
            not = Dil.C("Seçili perdeye saklı su dikdörtgeni tanımlı değil (en az iki örnek gerekir, ön-hesap yapılamadı)");
            return true;
        }
        var asama = asamaKaziDerinligi.HasValue
            ? asamalar.OrderBy(a => Math.Abs(a.KaziDerinligiM - asamaKaziDerinligi.Value)).First()
            : asamalar.OrderByDescending(a => a.KaziDerinligiM).First();

        (double[] sampleZ, double[] sampleU) = taraf == WallSoilSide.Arka
            ? (asama.ArkaZ, asama.ArkaU)
            : (asama.OnZ, asama.OnU);

        if (sampleZ.Length < 2 || sampleU.Length != sampleZ.Length)
        {
            not = Dil.C("Seçili perdeye saklı su dikdörtgeni tanımlı değil (en az iki örnek gerekir, ön-hesap yapılamadı)");
            // Still returns true with u=0, because the profile is active even though no pressure
            // could be derived.
            return true;
        }

        u = ArayarakYorumla(sampleZ, sampleU, z, gammaW);
        not = Dil.C("Basınç seçili perde tarafına önceden çözülmüş diziden doğrusal yorumlanıyor ({0:0.##} m, u={1:0.0})",
            asama.KaziDerinligiM, u);
        return true;
    }

    /// <summary>
    /// Derinliğe göre sıralanmış örneklerden doğrusal yorumlama yapar; örnek aralığı dışında
    /// hidrostatik eğimle (gammaW) uzatır. Sonuç sıfırın altına inmez.
    /// </summary>
    internal static double ArayarakYorumla(double[] zler, double[] uler, double z, double gammaW)
    {
        // Index sorting lets the samples arrive in any depth order.
        var sira = Enumerable.Range(0, zler.Length).OrderBy(i => zler[i]).ToArray();
        double Z(int k) => zler[sira[k]];
        double Deger(int k) => uler[sira[k]];

        var n = sira.Length;
        double sonuc;
        if (z <= Z(0))
        {
            sonuc = Deger(0) - gammaW * (Z(0) - z);
        }
        else if (z >= Z(n - 1))
        {
            sonuc = Deger(n - 1) + gammaW * (z - Z(n - 1));
        }
        else
        {
            // Finds the first sample at or below z. The 1e-12 floor guards repeated depths.
            // Example: (2 m, 0) and (4 m, 20) give 10 at 3 m. With gammaW=10, 5 m gives 30, and 1
            // m gives −10, which is clamped to 0.
            var j = 1;
            while (j < n - 1 && Z(j) < z)
            {
                j++;
            }

            var t = (z - Z(j - 1)) / Math.Max(1e-12, Z(j) - Z(j - 1));
            sonuc = Deger(j - 1) + t * (Deger(j) - Deger(j - 1));
        }

        return Math.Max(0, sonuc);
    }
}
