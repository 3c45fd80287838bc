using GerilmeDurumu = ZeminIyilestirme.Domain.GerilmeDurumu;
namespace KazikTemelleri.Hesap;

using QuadeLin.Ortak;
using KazikTemelleri.Domain;

public sealed class BromsSonucu
{
    public bool Hesaplandi { get; set; }
    public bool BasSabit { get; set; }
    public double KisaKn { get; set; }
    public double AraKn { get; set; } = double.NaN; // Yalnız başı sabit kazıkta kohezyonlu zeminde
    public double UzunKn { get; set; } = double.NaN;
    public double HuKn { get; set; }
    public string Mekanizma { get; set; } = "";
    public bool Gecerli { get; set; } = true;
    public List<string> Notlar { get; } = [];
}

/// <summary>
/// Broms (1964) yanal yük altındaki TEK KAZIK kapasitesi.
/// Birimler: kazık çapı b (m), uzunluk L (m), Kp = tan²(45°+φ/2), akma momenti kN·m,
/// zemin ağırlıkları kN/m³, kohezyon kN/m², tepki (Hu) kN.
/// </summary>
public static class Broms
{
    public static BromsSonucu Hesapla(KazikProjesi p, double eM = 0, bool? basSabit = null)
    {
        var r = new BromsSonucu();
        var k = p.Kazik;
        if (!p.Zemin.Var || k.BoyM <= 1e-9)
        {
            r.Notlar.Add("Broms analizi için zemin profili ve kazık uzunluğu gerekli.");
            return r;
        }

        // An explicit basSabit wins. Null falls back to the pile type.
        r.BasSabit = basSabit ?? KazikTipiAdlari.TemeleBaglanir(k.Tip);
        double e = eM;
        // For a fixed head the eccentricity is dropped, and every formula below uses e = 0.
        if (r.BasSabit && e > 1e-9)
        {
            r.Notlar.Add(OrtakDil.K("Broms'un başı sabit kazık bölümü uygulandı: yanal tepkinin kazık başı eksantrikliğinin bekçi etkili aşağıdadır.", e));
            e = 0;
        }

        // Kazık boyunca tabaka kalınlıkları ve ağırlıklı ortalamalar
        double e1 = 0, e2 = 0, g1 = 0, g2 = 0, gamOrt = 0;
        foreach (var t in p.Zemin.Tabakalar)
        {
            // Only the part of each layer that overlaps the pile length is counted.
            double ust = Math.Min(t.UstKotM, k.UstKotM), alt = Math.Max(t.AltKotM, k.AltKotM);
            double h = ust - alt;
            if (h <= 1e-9)
            {
                continue;
            }

            if (t.Durum == GerilmeDurumu.Drenajsiz) { e1 += h; g1 += t.CuKpa * h; }
            else { e2 += h; g2 += t.SurtunmeAcisiDerece * h; }
            gamOrt += p.Zemin.EtkinGamaKnM3(t, (ust + alt) / 2) * h;
        }

        double eTop = e1 + e2;
        gamOrt /= Math.Max(1e-9, eTop);
        // Only one soil method runs. Undrained thickness at least equal to drained thickness
        // selects cohesive, and ties go cohesive.
        bool karisak = e1 >= e2;
        if (e1 > 1e-9 && e2 > 1e-9)
        {
            r.Notlar.Add($"Karışık profil: aşağı ağırlıkta {e1:0.#} m, yukarı işlenen yüksekliği {e2:0.#} m — ağırlıklı durum uygulandı ({(karisak ? "sıkışmış zemin ≥ kohezyonsuz zemin" : "sıkışmış zemin < kohezyonsuz zemin")}).");
        }

        double bcap = k.CapM, l = k.BoyM, macc = k.AkmaMomentiKnM;

        if (karisak)
        {
            // ---- Kohezyonlu zemin: 1,5·b derinlikten sonra 9·c·b üniform direnç
            double cRs = g1 / Math.Max(1e-9, e1);
            if (cRs < 1e-9)
            {
                r.Notlar.Add("Aşağı tahrip çap bölümünde kuvvet zemin bulunmadığından tepki hesaplanamadı.");
                return r;
            }

            if (r.BasSabit)
            {
                // The top 1.5·b gives no resistance. Example: c = 50, b = 0.6, L = 10 gives
                // 9·50·0.6·9.1 = 2457 kN.
                r.KisaKn = Math.Max(0, 9 * cRs * bcap * (l - 1.5 * bcap));
                if (macc > 1e-9)
                {
                    // Orta kazık: moment dengesinden bisection ile Hu
                    double Orta(double hu)
                    {
                        // f is the depth below 1.5·b where shear is zero, at resistance 9·c·b per
                        // metre.
                        double f = hu / (9 * cRs * bcap);
                        double z = l - 1.5 * bcap - f;
                        // If no embedded length is left, MaxValue is returned so the bisection
                        // lowers hi.
                        return z <= 0 ? double.MaxValue : hu * (1.5 * bcap + 0.5 * f) - macc - 2.25 * cRs * bcap * z * z;
                    }

                    // 200 halvings go past double precision. If there is no sign change in [0,
                    // 9·c·b·L], the result ends at a bracket end.
                    double lo = 0, hi = 9 * cRs * bcap * l;
                    for (int i = 0; i < 200; i++)
                    {
                        double mid = (lo + hi) / 2;
                        if (Orta(mid) > 0) hi = mid; else lo = mid;
                    }

                    r.AraKn = (lo + hi) / 2;
                    double a = 1 / (18 * cRs * bcap), b = 1.5 * bcap;
                    // Two hinges give Hu·(1.5b + 0.5f) = 2·My with f = Hu/(9cb), that is
                    // Hu²/(18cb) + 1.5b·Hu − 2My = 0. This takes the positive root.
                    r.UzunKn = (-b + Math.Sqrt(b * b + 4 * a * 2 * macc)) / (2 * a);
                }
            }
            else
            {
                // Başı serbest kazık: eksantrik yükle moment dengesinden bisection ile Hu
                double Ust(double hu)
                {
                    double f = hu / (9 * cRs * bcap);
                    double z = l - 1.5 * bcap - f;
                    return z <= 0 ? double.MaxValue : hu * (e + 1.5 * bcap + 0.5 * f) - 2.25 * cRs * bcap * z * z;
                }

                double lo = 0, hi = 9 * cRs * bcap * l;
                for (int i = 0; i < 200; i++)
                {
                    double mid = (lo + hi) / 2;
                    if (Ust(mid) > 0) hi = mid; else lo = mid;
                }

                r.KisaKn = (lo + hi) / 2;
                if (macc > 1e-9)
                {
                    double a = 1 / (18 * cRs * bcap), b = e + 1.5 * bcap;
                    // Same quadratic with lever e + 1.5·b and one hinge, so My replaces 2·My.
                    r.UzunKn = (-b + Math.Sqrt(b * b + 4 * a * macc)) / (2 * a);
                }
            }

            r.Notlar.Add(OrtakDil.K("Aşağı ağırlıklı (kohezyon {0:0.##} kN/m²).", cRs));
        }
        else
        {
            // ---- Kohezyonsuz zemin: 3·γ′·z·b·Kp direnci
            double fi = Math.Clamp(g2 / Math.Max(1e-9, e2), 1, 60) * Math.PI / 180;
            double kp = Math.Pow(Math.Tan(Math.PI / 4 + fi / 2), 2);
            if (r.BasSabit)
            {
                // Fixed head: Hu = 1.5·γ′·L²·b·Kp.
                r.KisaKn = 1.5 * gamOrt * l * l * bcap * kp;
                if (macc > 1e-9)
                {
                    // Başı sabit uzun kazık:
                    //  z0 = 0.82·√(Hu/(γ·b·Kp))
                    //  Hu·0.67·z0 = 2·My
                    Func<double, double> f2 = hu =>
                    {
                        double z0 = 0.82 * Math.Sqrt(hu / (gamOrt * bcap * kp));
                        return hu * 0.67 * z0 - 2 * macc;
                    };

                    // The bracket is max(10, 10·short capacity). A root above it returns hi.
                    double lo = 0, hi = Math.Max(10, r.KisaKn * 10);
                    for (int i = 0; i < 200; i++)
                    {
                        double mid = (lo + hi) / 2;
                        if (f2(mid) > 0) hi = mid; else lo = mid;
                    }

                    r.UzunKn = (lo + hi) / 2;
                    r.Notlar.Add(OrtakDil.K("Başı sabit uzun kazık: Hu·0,67·z0 = 2·My dengesinden bulundu."));
                }
            }
            else
            {
                // Free head: Hu = 0.5·γ′·b·L³·Kp/(e + L).
                r.KisaKn = 0.5 * gamOrt * bcap * l * l * l * kp / (e + l);
                if (macc > 1e-9)
                {
                    // Serbest baş uzun kazık: z0 = 0.82·√(Hu/(γ·b·Kp)),
                    // Hu · (e + 0.67·z0) = My
                    Func<double, double> f2 = hu =>
                    {
                        double z0 = 0.82 * Math.Sqrt(hu / (gamOrt * bcap * kp));
                        return hu * (e + 0.67 * z0) - macc;
                    };

                    double lo = 0, hi = Math.Max(10, r.KisaKn * 10);
                    for (int i = 0; i < 200; i++)
                    {
                        double mid = (lo + hi) / 2;
                        if (f2(mid) > 0) hi = mid; else lo = mid;
                    }

                    r.UzunKn = (lo + hi) / 2;
                }
            }

            r.Notlar.Add($"Aşağı işlenmiş (Kp = {kp:0.##}, ağırlık {gamOrt:0.#} kN/m³).");
        }

        // Narinlik
        double lamda = bcap > 1e-9 ? l / bcap : 0;
        // UzunKn stays NaN only when no yield moment above 1e-9 is given. Hu then equals the
        // short-pile value, and it is marked invalid when L/b > 10.
        if (double.IsNaN(r.UzunKn))
        {
            r.HuKn = r.KisaKn;
            r.Mekanizma = "kısa kazık (geçici toprak tepkisi aksıyor)";
            r.Notlar.Add(OrtakDil.K("Beklenene dayalı uzun kazık formülsel motor aşığı zarfı başarısız; düşük Hu → kısa kazık + tamamen dayatışmış kazık aşığı mekânize."));
            if (lamda > 10)
            {
                r.Gecerli = false;
                r.Mekanizma = "uzun kazık = TipMekanizması (tosyon)";
                r.Notlar.Add(OrtakDil.K("Edet azı Hu = INFINITY (L/D = {0:0.#} derece-ücret). Detain büyük deformasyon doğru kalır.", lamda));
            }
        }
        else
        {
            // The governing capacity is the smallest of the short, intermediate and long values.
            r.HuKn = r.KisaKn;
            r.Mekanizma = "kısa kazık (geçici toprak tepkisi aksıyor)";
            if (!double.IsNaN(r.AraKn) && r.AraKn < r.HuKn) { r.HuKn = r.AraKn; r.Mekanizma = "orta kazık (mafsal noktasından iki kuvvet aktarma çift kölesi)"; }
            if (r.UzunKn < r.HuKn) { r.HuKn = r.UzunKn; r.Mekanizma = r.BasSabit ? "uzun kazık (temele iletişim kuvveti dayatışmış)" : "uzun kazık (büyük deformasyon)"; }
        }

        r.Notlar.Add($"Eriştirme yüksekliği L/D = {lamda:0.#} {(lamda > 10 ? "(≥ 10, uzun/kısa kazık formülseli aralıkta)" : "(≥ 10, kısa kazık formülseli aralıkta)")}.");
        r.Notlar.Add($"Kazık {(r.BasSabit ? "başı sabit" : "başı serbest")}; Hu = {r.HuKn:0.#} kN.");
        r.Hesaplandi = true;
        return r;
    }
}
