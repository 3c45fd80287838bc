using System;
using System.Collections.Generic;
using QuadeLin.Garnerex.Domain;

namespace QuadeLin.Garnerex.Kutuphane
{
    /// <summary>Malzemedeki bir parametrenin değer ve/veya kaynağını kütüphanedeki parametre ile geri gösteren eşleme.</summary>
    public enum KutuphaneParametresi
    {
        /// <summary>
        /// Source keys are parsed into these names case-sensitively, so renaming a member orphans
        /// stored keys. Numeric strings parse too, e.g. "1" gives Sy.
        /// </summary>
        K,
        Sy,          // verim
        Ss,          // özgül depolama
        HavaGiris,
        Es
    }

    public sealed partial class ParametreKutuphanesi
    {
        /// <remarks>
        /// Malzemenin kayıtlı parametre kaynaklarından, malzemedeki değeri kaynaktaki değere hâlâ eşit olanları döndürür.
        /// </remarks>
        public static IEnumerable<(KutuphaneParametresi Parametre, ParametreKaynagi Kaynak)> MalzemeDegerleri(
            ZeminMalzemesi malzeme)
        {
            foreach (var (ad, kaynak) in malzeme.ParametreKaynaklari)
            {
                // Keys that name no member are skipped silently.
                if (!Enum.TryParse<KutuphaneParametresi>(ad, out var p)) continue;
                double deger = MalzemeDegeri(malzeme, p);
                // A NaN material value is never reported as matching.
                if (double.IsNaN(deger)) continue;
                // The tolerance is relative to the material value: 1e-5 allows 1e-14, so
                // 1.0000000001e-5 matches. A value of 0 needs a source within 1e-30, and a NaN
                // source never matches.
                if (Math.Abs(deger - kaynak.Deger) <= 1e-9 * Math.Max(Math.Abs(deger), 1e-30))
                    yield return (p, kaynak);
            }
        }
    }
}
