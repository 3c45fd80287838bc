#nullable disable
using System;

namespace QuadeLin.Araclar;

/// <summary>SPT darbe sayısı düzeltmelerine ilişkin ampirik bağıntılar ve sınıflandırmalar.</summary>
public static class SptHesabi
{
    /// <summary>Atmosfer basıncı (kPa).</summary>
    public const double Pa = 100.0;

    /// <summary>TBDY 2018 CN bağıntısı (σ'v kPa).</summary>
    public static double CnTbdy(double sv, double ust = 1.7)
    {
        // A non-positive σ'v returns the upper limit, which avoids division by zero. Example: σ'v
        // = 100 kPa gives 9.78·0.1 = 0.978; σ'v = 25 kPa gives 1.956, capped to 1.7.
        return sv > 0.0 ? Math.Min(ust, 9.78 * Math.Sqrt(1.0 / sv)) : ust;
    }

    /// <summary>Liao ve Whitman CN bağıntısı.</summary>
    public static double CnLiao(double sv, double ust = 1.7)
    {
        return sv > 0.0 ? Math.Min(ust, Math.Sqrt(Pa / sv)) : ust;
    }

    /// <summary>Skempton (1986) CN bağıntısı.</summary>
    public static double CnSkempton(double sv, double ust = 1.7)
    {
        // Negative σ'v is treated as 0, which gives CN = 2.0 before the cap. Example: σ'v = 100
        // kPa gives 2/(1+1) = 1.0.
        return Math.Min(ust, 2.0 / (1.0 + Math.Max(sv, 0.0) / Pa));
    }

    /// <summary>Kayen ve diğ. (1992) CN bağıntısı.</summary>
    public static double CnKayen(double sv, double ust = 1.7)
    {
        // Example: σ'v = 100 kPa gives 2.2/(1.2+1) = 1.0; σ'v = 0 gives 1.833 before the cap.
        return Math.Min(ust, 2.2 / (1.2 + Math.Max(sv, 0.0) / Pa));
    }

    /// <summary>ISO 22476-3 CN bağıntısı.</summary>
    public static double CnIso(double sv, double ust = 1.7)
    {
        return sv > 0.0 ? Math.Min(ust, Math.Sqrt(98.0 / sv)) : ust;
    }

    /// <summary>İdriss ve Boulanger (2008) CN bağıntısı (n = 0,784 − 0,0768·√N1,60 ≥ 0; N1,60 en çok 46).</summary>
    public static double CnIb2008(double sv, double n60, double ust = 1.7)
    {
        if (sv <= 0.0)
            return ust;
        double cn = 1.0;
        // The exponent depends on (N1)60, which itself depends on CN, so CN is found by
        // fixed-point iteration from CN = 1. If it does not settle within 100 passes, the last
        // iterate is returned.
        for (int i = 0; i < 100; i++)
        {
            // Capping at 46 keeps the exponent at or above 0.784 − 0.0768·√46 ≈ 0.263.
            double n1 = Math.Min(cn * n60, 46.0);
            double ustel = Math.Clamp(0.784 - 0.0768 * Math.Sqrt(n1), 0.0, 1.0);
            double sonraki = Math.Min(ust, Math.Pow(Pa / sv, ustel));
            if (Math.Abs(sonraki - cn) < 1e-9)
            {
                cn = sonraki;
                break;
            }
            cn = sonraki;
        }
        return cn;
    }

    /// <summary>TBDY 2018 çubuk boyu düzeltmesi (CR): 4 m'den kısa 0,75; 6 m'den kısa 0,85; 10 m'ye kadar 0,95; sonra 1,00.</summary>
    public static double CrTbdy(double boy)
    {
        if (boy < 4.0)
            return 0.75;
        if (boy < 6.0)
            return 0.85;
        return boy <= 10.0 ? 0.95 : 1.00;
    }

    /// <summary>Youd ve diğ. çubuk boyu düzeltmesi (CR): 3 m'den kısa 0,75; 4 m'den kısa 0,80; 6 m'den kısa 0,85; 10 m'ye kadar 0,95; sonra 1,00.</summary>
    public static double CrYoud(double boy)
    {
        if (boy < 3.0)
            return 0.75;
        if (boy < 4.0)
            return 0.80;
        if (boy < 6.0)
            return 0.85;
        return boy <= 10.0 ? 0.95 : 1.00;
    }

    /// <summary>İnce dane oranına (FC, %) bağlı α ve β katsayıları; (N1)60cs = α + β·(N1)60.</summary>
    public static (double Alfa, double Beta) InceDane(double fc)
    {
        // FC of 5 % or less needs no correction, and FC of 35 % or more uses fixed values. The
        // curve nearly meets both ends: FC = 35 gives α ≈ 4.98 and β ≈ 1.197. Example: FC = 12
        // gives α ≈ 1.55 and β ≈ 1.032.
        if (fc <= 5.0)
            return (0.0, 1.0);
        if (fc >= 35.0)
            return (5.0, 1.2);
        return (Math.Exp(1.76 - 190.0 / (fc * fc)), 0.99 + Math.Pow(fc, 1.5) / 1000.0);
    }

    /// <summary>N60'a göre kum zeminin sıkılık tanımı.</summary>
    public static string SikilikKum(double n60)
    {
        // Each limit is inclusive, so N60 = 10 is "Loose" and N60 = 30 is "Medium dense".
        if (n60 <= 4.0) return D.T("Çok gevşek", "Very loose");
        if (n60 <= 10.0) return D.T("Gevşek", "Loose");
        if (n60 <= 30.0) return D.T("Orta", "Medium dense");
        if (n60 <= 50.0) return D.T("Sıkı", "Dense");
        return D.T("Çok sıkı", "Very dense");
    }

    /// <summary>N60'a göre ince dane zeminin kıvamı ve drenajsız kayma dayanımı (su) aralığı.</summary>
    public static (string Kivam, string Su) KivamKil(double n60)
    {
        // The su range is a fixed label for the band and is not computed from N60.
        if (n60 <= 2.0) return (D.T("Çok yumuşak", "Very soft"), "< 12 kPa");
        if (n60 <= 4.0) return (D.T("Yumuşak", "Soft"), "12–25 kPa");
        if (n60 <= 8.0) return (D.T("Orta katı", "Medium stiff"), "25–50 kPa");
        if (n60 <= 15.0) return (D.T("Katı", "Stiff"), "50–100 kPa");
        if (n60 <= 30.0) return (D.T("Çok katı", "Very stiff"), "100–200 kPa");
        return (D.T("Sert", "Hard"), "> 200 kPa");
    }
}
