/*
 * Works out the nominal axial compressive strength of a hollow circular steel tube. Size and
 * length come in metres, E and Fy in MPa. Area and radius of gyration give the slenderness kL/r
 * and the Euler stress Fe, Fe gives the critical stress Fcr, and a D/t check may reduce the area
 * before Pn = Fcr·Ae is returned in kN.
 */
using System;

namespace Iksa.Core.Services.ConcreteDesign;

/// <summary>Dairesel çelik boru elemanların eksenel basınç dayanımı.</summary>
public static class CelikBasincDayanimi
{
    /// <summary>Narin kesit için D/t sınırı: 0.11·E/Fy.</summary>
    public static double NarinlikSiniri(double eMpa, double fyMpa)
    {
        // A zero, negative or NaN yield stress gives an infinite limit, so no tube is then treated
        // as slender.
        if (!(fyMpa > 1e-9))
        {
            return double.PositiveInfinity;
        }

        return 0.11 * eMpa / fyMpa;
    }

    public static BoruBasincDayanimi Hesapla(double disCapM, double cidarM, double boyM, double eMpa, double fyMpa, double k = 1d)
    {
        double disCapMm = disCapM * 1000d;
        double cidarMm = cidarM * 1000d;
        double icCapMm = Math.Max(0d, disCapMm - 2d * cidarMm);
        double alanMm2 = Math.PI / 4d * (disCapMm * disCapMm - icCapMm * icCapMm);
        double ataletMm4 = Math.PI / 64d * (Math.Pow(disCapMm, 4d) - Math.Pow(icCapMm, 4d));
        double jirasyonYaricapiMm = alanMm2 > 1e-9 ? Math.Sqrt(ataletMm4 / alanMm2) : 0d;
        double narinlik = jirasyonYaricapiMm > 1e-9 ? k * boyM * 1000d / jirasyonYaricapiMm : double.PositiveInfinity;
        double feMpa = narinlik > 1e-9 && !double.IsInfinity(narinlik)
            ? Math.PI * Math.PI * eMpa / (narinlik * narinlik)
            : 0d;

        double fcrMpa;
        // The elastic branch covers Fy/Fe above 2.25 and also Fe = 0, for example zero length,
        // which gives Fcr = 0 and therefore Pn = 0.
        if (feMpa > 1e-9 && fyMpa / feMpa <= 2.25)
        {
            fcrMpa = Math.Pow(0.658, fyMpa / feMpa) * fyMpa;
        }
        else
        {
            fcrMpa = 0.877 * feMpa;
        }

        double dtOrani = cidarMm > 1e-9 ? disCapMm / cidarMm : double.PositiveInfinity;
        double dtSiniri = NarinlikSiniri(eMpa, fyMpa);
        bool narinKesit = dtOrani > dtSiniri;
        double etkinAlanMm2 = alanMm2;
        if (narinKesit && fyMpa > 1e-9 && dtOrani > 1e-9)
        {
            double azaltma = 0.038 * eMpa / (fyMpa * dtOrani) + 2d / 3d;
            etkinAlanMm2 = Math.Min(1d, azaltma) * alanMm2;
        }

        // MPa times mm² is newtons, so dividing by 1000 gives kN.
        double pnKn = fcrMpa * etkinAlanMm2 / 1000d;
        return new BoruBasincDayanimi(narinlik, feMpa, fcrMpa, alanMm2, etkinAlanMm2, pnKn, narinKesit, dtOrani, dtSiniri);
    }
}
