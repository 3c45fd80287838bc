using System.Collections.Generic;
using BrireVio.Models;

namespace BrireVio;

/// <summary>Hidrostatik kaldırma kontrolü bir durumda GÜVENLİK SAYISINI sağlamıyorsa, raporların
/// Sonuç/tasarım özetlerine eklenecek EK UYARI cümlesini üretir.</summary>
public static class KaldirmaOnlemUyarisi
{
    public const decimal GerekliOran = KaldirmaKurali.VarsayilanGuvenlikSayisi;

    /// <summary>Projede girilen güvenlik sayısının <see cref="KaldirmaKurali.GecerliGs"/> ile geçerli hale getirilmiş değeri.</summary>
    private static decimal Gs(HydrostaticUpliftResult u) => KaldirmaKurali.GecerliGs(u.GuvenlikSayisi);

    /// <summary>
    /// A ratio of zero or below counts as not computed rather than failing, so only a positive
    /// ratio under GS flags the short term.
    /// </summary>
    private static bool KisaYetersiz(HydrostaticUpliftResult u) => u.ShortRatio > 0m && u.ShortRatio < Gs(u);

    /// <summary>Uzun dönem: 0,90·oran &lt; GS ise yetersiz.</summary>
    private static bool UzunYetersiz(HydrostaticUpliftResult u) => u.LongRatio > 0m && KaldirmaKurali.KaliciYukCarpani * u.LongRatio < Gs(u);

    /// <summary>Hesaplanmış ve su bulunan bir durumda kısa ya da uzun dönem oranı gerekli güvenlik
    /// sayısının altındaysa true döner.</summary>
    public static bool SorunVar(ProjectData project)
    {
        // A null project or a missing result yields no warning instead of an exception.
        HydrostaticUpliftResult? u = project?.HydrostaticUplift;
        if (u is null || !u.Calculated) return false;
        // With no groundwater there is no uplift, so the stored ratios are not inspected.
        if (u.SuYok) return false;
        return KisaYetersiz(u) || UzunYetersiz(u);
    }

    /// <summary>Sorun yoksa boş. Sorun varsa, hangi süre(ler)de sorun olduğu, güvenlik oranları, gerekli GS,
    /// standart önlem önerileri ve basınç boşaltma kuyusu şartları tek metin olarak döner.</summary>
    public static string Cumle(ProjectData project)
    {
        // After this gate HydrostaticUplift is known to be non-null, which is why the ! below
        // holds.
        if (!SorunVar(project)) return string.Empty;
        // The current culture sets the decimal separator, so printed ratios may differ from the
        // fixed "0,90" in the text.
        var ci = System.Globalization.CultureInfo.CurrentCulture;
        var u = project.HydrostaticUplift!;
        // SorunVar guarantees at least one period fails, so the final branch covers the
        // long-term-only case.
        string donemler = KisaYetersiz(u) && UzunYetersiz(u) ? "hem kısa (inşaat) hem uzun (işletme) süreli durumda"
            : KisaYetersiz(u) ? "kısa süreli (inşaat) durumda"
            : "uzun süreli (işletme) durumda";
        // Every positive ratio is listed, including a period that passes, so both values appear.
        var orantilar = new List<string>();
        if (u.ShortRatio > 0m) orantilar.Add("kısa süreli " + u.ShortRatio.ToString("0.00", ci));
        // The long ratio is shown after the 0.90 factor, matching UzunYetersiz: 1.20 prints as
        // 1.08.
        if (u.LongRatio > 0m) orantilar.Add("uzun süreli " + (KaldirmaKurali.KaliciYukCarpani * u.LongRatio).ToString("0.00", ci) + " (0,90·q/u)");
        return $"HİDROSTATİK KALDIRMA: Yapı {donemler} kaldırmaya karşı yetersizdir "
             + $"(güvenlik oranı {string.Join(" · ", orantilar)}; gerekli "
             + $"GS = {Gs(u).ToString("0.00", ci)}). "
             + $"Alınabilecek önlemler: yapı ağırlığının artırılması (radye kalınlığı, ölü yük), temel alt kotunun yükseltilmesi, "
             + $"çekme kazığı ya da zemin ankrajı ile bağlanması ve geçirimsiz tabakanın delinerek drene edilmesi "
             + $"(BASINÇ BOŞALTMA KUYULARI — relief wells).\n\n"
             + $"Basınç boşaltma kuyusu seçilirse AŞAĞIDAKİ ÜÇ ŞART sağlanmadan uygulanmamalıdır:\n"
             + $"(1) Bu önlem, kaldırma problemini bir SIZMA problemine çevirir; su artık yapıya girecektir. Pompaj kapasitesi "
             + $"ve ELEKTRİK KESİNTİSİ senaryosu ayrıca hesaplanmalıdır.\n"
             + $"(2) FİLTRE KURALI (D15/D85) zorunludur. Filtresiz bir boşaltma kuyusu iç erozyon ve borulanma başlatır; bu, "
             + $"kaldırmanın kendisinden daha ağır bir göçme biçimidir.\n"
             + $"(3) Önlem GEÇİCİDİR ve BAKIM ister. Kalıcı çözüm sayılırsa, tıkanan bir kuyu yıllar sonra kaldırma problemini "
             + $"sessizce geri getirir.";
    }
}
