using System;
using System.Collections.Generic;

namespace BrireVio;

/// <summary>
/// Rapor ayarinda girilmis gercek arsa kenari varsa kullanilir, yoksa parsel
/// kaydindaki deger kullanilir. Degerler bilinmiyorsa sifir doner.
/// </summary>
internal static class ArsaBoyutKaynagi
{
    /// <summary>Uygulama gercek arsa kenarini rapor kaynagindan, sonra parsel bilgisinden alir.</summary>
    internal static decimal Kisa(decimal raporKisa, decimal parselKisa)
        => raporKisa > 0m ? raporKisa : (parselKisa > 0m ? parselKisa : 0m);

    /// <summary>Uzun kenar icin tum modullerde ayni arsa verisi kullanilir.</summary>
    internal static decimal Uzun(decimal raporUzun, decimal parselUzun)
        => raporUzun > 0m ? raporUzun : (parselUzun > 0m ? parselUzun : 0m);

    /// <summary>
    /// Daha once kayitli deger yoksa ve pencere degeri parsel kenarina esitse,
    /// parselden gelen deger kaydedilmez ve sifir doner.
    /// </summary>
    internal static decimal Sakla(decimal pencereDegeri, decimal oncekiKayitli, decimal parselKenari)
        => oncekiKayitli <= 0m && parselKenari > 0m && pencereDegeri == parselKenari
            ? 0m
            : pencereDegeri;

    /// <summary>
    /// Rapor kotlari tanimliysa onlar kullanilir; yoksa sifir olmayan sondaj agzi
    /// kotlarinin en kucugu ve en buyugu alinir.
    /// </summary>
    internal static (decimal Min, decimal Maks) Kot(
        decimal raporMin, decimal raporMaks, IEnumerable<decimal> sondajAgziKotlari)
    {
        // Either nonzero bound keeps the report pair as is; (0, 120) returns without reading
        // boreholes.
        if (raporMin != 0m || raporMaks != 0m)
            return (raporMin, raporMaks);

        decimal? min = null, maks = null;
        foreach (var kot in sondajAgziKotlari)
        {
            // Zero counts as an unknown elevation, so a collar at exactly zero is never used.
            if (kot == 0m) continue;
            min = min.HasValue ? Math.Min(min.Value, kot) : kot;
            maks = maks.HasValue ? Math.Max(maks.Value, kot) : kot;
        }

        // An empty sequence or all-zero collars gives (0, 0), the same as unknown.
        return (min ?? 0m, maks ?? 0m);
    }

    /// <summary>
    /// Onceki kayit yoksa ve pencere degerleri sondajlardan turetilen kotlarla ayniysa,
    /// turetilen kotlar kaydedilmez.
    /// </summary>
    internal static (decimal Min, decimal Maks) KotSakla(
        decimal pencereMin, decimal pencereMaks,
        decimal oncekiMin, decimal oncekiMaks,
        IEnumerable<decimal> sondajAgziKotlari)
    {
        // Only an unsaved pair is checked; once saved, values equal to the derived range are kept.
        if (oncekiMin == 0m && oncekiMaks == 0m)
        {
            var sanal = Kot(0m, 0m, sondajAgziKotlari);
            if ((sanal.Min != 0m || sanal.Maks != 0m)
                && pencereMin == sanal.Min && pencereMaks == sanal.Maks)
            {
                // Collars 102.5, 0 and 98.0 derive (98.0, 102.5); a window showing exactly that
                // stores (0, 0).
                return (0m, 0m);
            }
        }

        return (pencereMin, pencereMaks);
    }
}
