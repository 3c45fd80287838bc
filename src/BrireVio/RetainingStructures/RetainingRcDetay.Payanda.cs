/*
 * Designs the front (toe-side) buttress. OnPayanda reads the buttress geometry and returns its
 * projection, the depth of its top, its clamped web thickness and its spacing, or null when there
 * is no usable front buttress. Hesapla passes that tuple to OnPayandaElemani. That method samples
 * the stem thrust envelope at 41 depths and multiplies it by the spacing, so one buttress carries
 * the whole strip. It designs a T section at every station below the buttress top and keeps the
 * one needing the most steel, then adds compression-face, shear-friction and, when needed, stirrup
 * designs.
 */
using QuadeLin.Cizim;
namespace BrireVio.RetainingStructures;

public static partial class RetainingRcDetay
{
    /// <summary>
    /// ÖN (burun) PAYANDA. T kesit (gövde tabla + payanda gövdesi) olarak boyutlandırılır; her seviyede düşey
    /// donatı ve kesme tahkiki. Aralığı s (düşey donatı fiilî YÜKLENEN şerit genişliği); diyagram s genişliğindeki
    /// şeridin TAMAMININ ön payandanın taşındığı kabulüyle çizilir — güvenli taraf; raporda belirtilir.
    /// </summary>
    public static (double Cikma, double Uzunluk, double Et, double Aralik)? OnPayanda(RetainingWallAlternative wall)
    {
        // Returns null for anything other than an RC wall with a front buttress, for missing
        // geometry, and for a projection under 0.1 m or a height under 0.3 m.
        if (wall.WallType != RetainingWallType.ReinforcedConcrete || !wall.HasFrontButtress)
        {
            return null;
        }

        var geo = RetainingGeometry.Payanda(wall, true);
        if (geo is null)
        {
            return null;
        }

        var cikma = geo.Cikma;
        var uzunluk = geo.Yukseklik;
        if (cikma < 0.1 || uzunluk < 0.3)
        {
            return null;
        }

        // The second item is the depth of the buttress top below the wall top, not geo.Yukseklik.
        // Web thickness is clamped to 0.15–1.0 m and spacing is floored at 0.5 m.
        return (cikma, Math.Max(0, wall.Height - geo.Tepe.Y),
            Math.Clamp(wall.FrontButtressWebThickness, 0.15, 1.0),
            Math.Max(0.5, wall.FrontButtressSpacing));
    }

    private static RcElemanDetay OnPayandaElemani(RetainingWallAlternative wall, RetainingModuleSettings settings,
        IReadOnlyList<RetainingKombinasyonu> komb, double zTaban, double pas,
        (double Cikma, double Uzunluk, double Et, double Aralik) onP)
    {
        var cikma = onP.Cikma;
        var uzunluk = onP.Uzunluk;
        var et = onP.Et;
        var aralik = onP.Aralik;
        // Geometry is read again so the projection can be taken at each depth.
        var geo = RetainingGeometry.Payanda(wall, true);
        var tw = Math.Max(0.15, wall.StemThicknessTop);
        var tb = Math.Max(0.2, wall.StemThicknessBottom);
        var diy = new List<RcDiyagramNokta>();
        RcKesitTasarim? enKotu = null;
        double enIstem = -1, enM = 0, enV = 0;
        var enAd = "";
        // 41 stations run from the wall top (z = 0) to the top of the base slab (zTaban).
        for (var i = 0; i <= 40; i++)
        {
            var z = zTaban * i / 40.0;
            double M = 0, V = 0;
            var ad = "";
            foreach (var k in komb)
            {
                var (y, m) = RetainingAnalysisService.KesitItkisi(k.Wall, k.Ayar, k.Durum, z);
                var g = k.Gama;
                // Here V collects the governing factored moment (second value of KesitItkisi) and
                // M its shear (first value). The diagram and the Kesit call below take them in the
                // (shear, moment) and (moment, shear) orders they expect. Only positive moments
                // count.
                if (m * g > V)
                {
                    V = m * g;
                    M = y * g;
                    ad = k.Ad;
                }
            }

            // ÖN payanda AKS GENİŞLİĞİ (aks aralığı s) genişliğindeki şerit ön payanda tarafından taşınır
            // — diyagram da o genişliği gösterir.
            diy.Add(new RcDiyagramNokta(z, M * aralik, V * aralik));
            // enM, enV and enAd come from the station with the largest strip moment and feed the
            // fallback section used when no station is designed.
            if (V * aralik > enM)
            {
                enM = V * aralik;
                enV = M * aralik;
                enAd = ad;
            }

            // Stations above the buttress top plus 0.05 m, or without moment, still appear in the
            // diagram but get no section design.
            if (z < uzunluk + 0.05 || V <= 1e-9)
            {
                continue;
            }

            // Kesit yüksekliği geometriden (ön payanda eğimli olabilir)
            var tBas = Math.Clamp((z - uzunluk) / Math.Max(1e-6, zTaban - uzunluk), 0, 1);
            // Without geometry the projection grows linearly from 0 at the buttress top to cikma
            // at zTaban. The effective depth adds the stem thickness, interpolated from top to
            // bottom, and subtracts cover and 0.02 m. Example: tw 0.25, tb 0.45, z = zTaban/2,
            // projection 0.6 and cover 0.05 give d = 0.35 + 0.6 − 0.07 = 0.88 m.
            var cikT = geo != null ? geo.Genislik(wall.Height - z) : cikma * tBas;
            var ad2 = tw + (tb - tw) * (z / Math.Max(1e-6, zTaban)) + cikT - pas - 0.02;
            // ÇEKME gövdenin arka (toprak) yüzünde
            var kes = RetainingRcDesign.Kesit("Ön payanda — ÇEKME gövde arka yüzünde", ad, V * aralik, M * aralik, et, ad2, settings,
                "z = " + z.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " m, d = " + ad2.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + " m.");
            // The governing section is the one needing the largest max(required, minimum) steel,
            // which need not be the one with the largest moment.
            var kotuAs = Math.Max(kes.AsGerekli, kes.AsMin);
            if (kotuAs > enIstem)
            {
                enIstem = kotuAs;
                enKotu = kes;
            }
        }

        // Full depth at the base, used by the fallback, compression-face and stirrup sections.
        var d = tb + onP.Cikma - pas - 0.02;
        var enkesit = enKotu ?? RetainingRcDesign.Kesit("Ön payanda — ÇEKME gövde arka yüzünde", enAd, enM, enV, et, d, settings, "");
        var sirt = RetainingRcDesign.Kesit("Ön payanda — SIRT (basınç) yüzü", enAd, 0, 0, et, d, settings,
            "Bu yüz basınç altındadır (T kesitin basınç başlığı ön payanda sırtı).", true);
        // Per-metre steel times web thickness gives the total steel of one buttress in cm², which
        // is reported in the face note.
        var asB = Math.Max(enkesit.AsGerekli, enkesit.AsMin) * et;
        // Shear friction across the buttress-to-toe joint uses the peak shear on an interface area
        // of web thickness times projection.
        var @as = RetainingRcDesign.KesmeSurtunmesi("Ön payanda — bağ donatısı (kesme sürtünmesi)", enAd, enV, et * cikma, settings);
        var yuzler = new List<RcYuzTasarim>();
        // Stirrups are designed only when the governing section fails its concrete shear check.
        if (!enkesit.KesmeOk)
        {
            var etr = RetainingRcDesign.PayandaKesmeEtriyesi("Ön payanda — kesme etriyesi", enAd, enV, et, d, settings);
            yuzler.Add(new RcYuzTasarim("Kesme etriyesi (TS 500)", etr.KesmeOk ? "ETRİYE (KESME)" : "YETERSİZ — KESİT", etr,
                "Ön payanda gövdesinin eğik kesmesi: iki kollu kapalı etriye, payanda yüksekliği boyunca."));
        }
        return new RcElemanDetay("PAYANDA (ÖN)", "DÜŞEY (z)", enAd, zTaban, et, d, diy, new[]
        {
            new RcYuzTasarim("ÇEKME — gövde arka yüzü (payanda hizası)", "ANA DONATI",
                enkesit with { Not = "TEK ön payandada toplam As = " + asB.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) +
                    " cm² (et=" + et.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " m): gövde ARKA yüzünde, payanda hizasında, gövde arka düşey donatısına EK; tabana kenetlenir. " + enkesit.Not },
                "T kesit: çekme gövdenin arka yüzünde, basınç ön payanda sırtında."),
            new RcYuzTasarim("SIRT yüzü (basınç)", "KONSTRÜKTİF (As,min)", sirt, "Basınç yüzü; As,min."),
            new RcYuzTasarim("Etriye / bağ donatısı", @as.KesmeOk ? "KESME SÜRTÜNMESİ" : "YETERSİZ — ARAYÜZ", @as, "Ön payanda ile burun plağı arasındaki derzden geçen kesme sürtünmesi donatısı — ACI 318 §22.9."),
        }.Concat(yuzler).ToArray(), "Ön payanda: aks aralığı s=" + aralik.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) +
        " m, eti=" + et.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) +
        " m, çıkma=" + cikma.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " m, üst derinliği " + uzunluk.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) +
        " m. T kesit (gövde tabla + payanda); diyagram s genişliğindeki şeridin TAMAMINI ön payandanın taşıdığı kabulüyle çizilmiştir" +
        (wall.HasRearButtress ? " — iki payandalı duvarda arka payanda da aynı şeridi ayrıca taşır (güvenli taraf)." : "."));
    }
}
