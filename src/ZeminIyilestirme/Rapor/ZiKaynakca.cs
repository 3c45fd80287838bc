/*
 * Returns the report's reference list for an improvement method. Each method maps to a fixed
 * subset of the constants K0–K8, and any method not named in the switch gets K0, K1, K2 and K6.
 * Each entry passes through OrtakDil.Metin and the results are sorted alphabetically.
 */
using System.Globalization;
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Rapor;

/// <summary>Yönteme göre şartname/doğrulama kaynakçası (rapor bölüm 13).</summary>
public static class ZiKaynakca
{
    private const string K0 =
        "T.C. Çevre ve Şehircilik Bakanlığı. (2018). Türkiye Bina Deprem Yönetmeliği (TBDY 2018).";
    private const string K1 =
        "Idriss, I. M., & Boulanger, R. W. (2008). Soil liquefaction during earthquakes (MNO-12). Earthquake Engineering Research Institute.";
    private const string K2 =
        "Ishihara, K., & Yoshimine, M. (1992). Evaluation of settlements in sand deposits following liquefaction during earthquakes. Soils and Foundations, 32(1), 173–188.";
    private const string K3 =
        "Andrus, R. D., & Stokoe, K. H. (2000). Liquefaction resistance of soils from shear-wave velocity. Journal of Geotechnical and Geoenvironmental Engineering, 126(11), 1015–1025.";
    private const string K4 =
        "Croce, P., Flora, A., & Modoni, G. (2014). Jet grouting: Technology, design and control. CRC Press.";
    private const string K5 =
        "Priebe, H. J. (1995). The design of vibro replacement. Ground Engineering, 28(10), 31–37.";
    private const string K6 =
        "Barron, R. A. (1948). Consolidation of fine-grained soils by drain wells. Transactions of the American Society of Civil Engineers, 113, 718–742.";
    private const string K7 =
        "Han, J., & Ye, S. L. (2001). Simplified method for consolidation rate of stone column reinforced foundation. Journal of Geotechnical and Geoenvironmental Engineering, 127(7), 597–603.";
    private const string K8 =
        "Hughes, J. M. O., & Withers, N. J. (1974). Reinforcing of soft cohesive soils with stone columns. Ground Engineering, 7(3), 42–49.";

    public static IReadOnlyList<string> Liste(IyilestirmeYontemi y)
    {
        // K3, K5, K7 and K8 appear only for TasKolon, K4 only for Enjeksiyon, and K6 only in the
        // fallback.
        string[] r = y switch
        {
            IyilestirmeYontemi.TasKolon => [K0, K1, K2, K3, K5, K7, K8],
            IyilestirmeYontemi.Enjeksiyon => [K4],
            IyilestirmeYontemi.Dsm => [K0, K1, K2],
            _ => [K0, K1, K2, K6],
        };
        // Sorting happens after OrtakDil.Metin, so the order follows the returned text. The tr-TR
        // comparer ignores case and places letters such as Ç and Ş in Turkish alphabetical order.
        return
        [
            .. r.Select(OrtakDil.Metin).OrderBy(e => e, StringComparer.Create(new CultureInfo("tr-TR"), true)),
        ];
    }
}
