/*
 * Estimates the elastic settlement of a pile group by replacing it with an equivalent raft and,
 * when negative skin friction data are given, an extra drag settlement. It first checks the inputs
 * and then uses the tip-to-total capacity ratio from DuseyKapasite to pick the raft depth. From
 * that depth it derives the raft size and base pressure, and sums 0.5 m slices under 2:1 stress
 * spreading until the stress fades. The same slicing is repeated for the drag load Pn, starting at
 * the neutral depth. Every decision and intermediate value is written to Notlar.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
namespace KazikTemelleri.Hesap;
public sealed class GrupOturmasiSonucu
{
    public bool Hesaplandi { get; set; }
    public double RadyeDerinlikM { get; set; }
    public double RadyeBM { get; set; }          // eşdeğer radye boyutları: grup boyutu + radye derinliği / 2
    public double RadyeLM { get; set; }
    public double TabanBasinciKpa { get; set; }
    public double OturmaM { get; set; }
    public double SuruklemeEkOturmaM { get; set; }   // negatif sürtünme ile ek oturma
    public double ToplamOturmaM => OturmaM + SuruklemeEkOturmaM;
    public List<(double AltDerinlikM, double GerilmeKpa, double HKpa, double CalM)> Dilimler { get; } = new();
    public List<string> Notlar { get; } = new();
}
public static class GrupOturmasi
{
    public static GrupOturmasiSonucu Hesapla(KazikProjesi p, double toplamYukKn, double genislikM, double uzunlukM,
        double tarafsizDerinlikM = 0, double pnToplamKn = 0)
    {
        var s = new GrupOturmasiSonucu();
        var k = p.Kazik;
        // Both guards return early with Hesaplandi left false and only a note explaining why.
        if (!p.Zemin.Var || k.BoyM <= 1e-9) { s.Notlar.Add("Zemin veya kazık boyu yok."); return s; }
        if (toplamYukKn <= 1e-9 || genislikM <= 1e-9 || uzunlukM <= 1e-9) { s.Notlar.Add("Yük veya grup boyutu girilmemiş."); return s; }
        var dus = DuseyKapasite.Hesapla(p);
        // Ratio Qu/Qt, set to 0 when Qt is zero, so a zero capacity always falls to the 2/3 length
        // case.
        double ufKatSayisi = dus.QtKn > 1e-9 ? dus.QuKn / dus.QtKn : 0;
        // Uç taşıma ≥ 0.70 Qt ise eşdeğer radye kazık ucunda, değilse kazık boyunun 2/3'ünde kabul edilir.
        bool yuzerMi = ufKatSayisi >= 0.7;
        // Example: with a 15 m pile the raft sits at 15 m if the ratio is at least 0.7, otherwise
        // at 10 m.
        s.RadyeDerinlikM = yuzerMi ? k.BoyM : 2.0 * k.BoyM / 3.0;
        // Wording bands are: 0.7 and above, below 0.35, and the range in between.
        string zemOlcum = ufKatSayisi >= 0.7 ? "sağlanıyor" : (ufKatSayisi < 0.35 ? "sağlanmıyor" : "sınırda");
        // Depth the raft would have under the other assumption; it is used only in the
        // near-threshold warning.
        double radyeUst = yuzerMi ? 2.0 * k.BoyM / 3.0 : k.BoyM;
        string radyeOranYazi = $"Quç/Qt oranı = {ufKatSayisi * 100:F1} % → uç taşıma koşulu {zemOlcum}; eşik {70.0:F1} % → ";
        string radyeKonumYazi = yuzerMi ? "radye kazık ucunda, " : "radye kazık boyunun 2/3'ünde, ";
        string radyeUstYazi = $"radye üstü {s.RadyeDerinlikM:F2} m derinde.";
        string radyeUstZengin = "";
        // The warning is added for ratios between 0.6 and 0.8.
        if (Math.Abs(ufKatSayisi - 0.7) <= 0.1)
            radyeUstZengin = $" Oran eşiğe yakın (Quç = {ufKatSayisi * 100:F1} % Qt, eşik {70.0:F1} %): " + $"öbür kabulde radye {radyeUst:F2} m derinde olurdu." + " Kabulü doğrulayın.";
        s.Notlar.Add(radyeOranYazi + radyeKonumYazi + radyeUstYazi + radyeUstZengin);
        // Example: a 3 m × 4 m group with a 10 m raft depth gives an 8 m × 9 m raft, so 7200 kN
        // gives 100 kPa.
        s.RadyeBM = genislikM + s.RadyeDerinlikM / 2.0;
        s.RadyeLM = uzunlukM + s.RadyeDerinlikM / 2.0;
        s.TabanBasinciKpa = toplamYukKn / (s.RadyeBM * s.RadyeLM);
        s.Notlar.Add(OrtakDil.K("Radye boyutu: {0:F2} m × {1:F2} m;  taban basıncı ≈ {2:F0} kPa", s.RadyeBM, s.RadyeLM, s.TabanBasinciKpa));
        // Levels are elevations, so each slice level is this value minus z.
        double uKot = k.UstKotM - s.RadyeDerinlikM;                       // eşdeğer radye kotu
        bool kayaKarsilasti = false;
        const double dZ = 0.5;
        // Slices are sampled at their midpoints (0.25, 0.75, … m). The loop ends at the soil
        // bottom, where no layer exists, or where the stress has dropped below 10 % of the base
        // pressure.
        for (double z = dZ / 2; uKot - z >= p.Zemin.AltKotM - 1e-9; z += dZ)
        {
            double alt = uKot - z;
            var tab = p.Zemin.KottakiTabaka(alt); if (tab == null) break;
            // Example: for the 8 × 9 m raft at 7200 kN, z = 0.25 gives 7200/(8.25 × 9.25) ≈ 94
            // kPa. The 10 kPa cutoff is reached near z ≈ 18 m.
            double gerilme = toplamYukKn / ((s.RadyeBM + z) * (s.RadyeLM + z));   // 2:1 gerilme yayılışı
            if (gerilme < 0.1 * s.TabanBasinciKpa) break;
            // E is floored at 1000 kPa so that a soft or zero-modulus layer cannot produce a huge
            // or infinite strain.
            double emu = Math.Max(1000, tab.EKpa);
            // A layer whose modulus is exactly 20000 kPa triggers the note about default stiffness
            // below the compressible layer.
            if (Math.Abs(tab.EKpa - 20000) < 1e-9) kayaKarsilasti = true;
            // Slice settlement is stress × thickness / E, for example 94 × 0.5 / 20000 ≈ 2.4 mm.
            // It is stored in the slice list in millimetres.
            double cal = gerilme * dZ / emu;
            s.OturmaM += cal;
            s.Dilimler.Add((z, gerilme, emu, cal * 1000));
        }
        // With no slices the method returns before setting Hesaplandi, and the drag settlement is
        // not attempted.
        if (s.Dilimler.Count == 0) { s.Notlar.Add(OrtakDil.K("Oturma dilimi yok.")); return s; }
        s.Notlar.Add(OrtakDil.K("Grup oturması (elastik): {0:F1} mm  ({1} dilim × {2} m)", s.OturmaM * 1000, s.Dilimler.Count, dZ));
        if (kayaKarsilasti) s.Notlar.Add(OrtakDil.K("Sıkışabilir katman altındaki tabakalar E = 20 MPa varsayılanıyla hesaplandı — gerçek rijitliklerini ve kotlarını doğrulayın."));
        s.Notlar.Add(OrtakDil.K("Basit (gerilme yayma) yöntem — TS EN 1997-2'ye göre grup oturma hesabı 3B sonlu elemanla yapılmalı; bu sonuç ön çalışmadır."));
        s.Hesaplandi = true;
        // negatif sürtünme ek oturması: Pn nötr derinlikteki eşdeğer radyeye uygulanır (basitleştirilmiş)
        if (tarafsizDerinlikM > 1e-9 && pnToplamKn > 1e-9 && tarafsizDerinlikM < k.BoyM - 1e-9)
        {
            // This uses the same widening rule as the main raft, base dimension plus depth/2, but
            // at the neutral depth instead of the raft depth.
            double geT = genislikM + tarafsizDerinlikM / 2.0, uzT = uzunlukM + tarafsizDerinlikM / 2.0;
            double gerTaban = pnToplamKn / (geT * uzT);                         // nötr derinlikteki başlangıç basıncı
            double uKotT = k.UstKotM - tarafsizDerinlikM;
            int n = 0;
            for (double z = dZ / 2; uKotT - z >= p.Zemin.AltKotM - 1e-9; z += dZ)
            {
                double alt = uKotT - z;
                var tab = p.Zemin.KottakiTabaka(alt); if (tab == null) break;
                double ger = pnToplamKn / ((geT + z) * (uzT + z));   // derinlikle basınç yayılır
                // The cutoff applies the same 10 % rule, measured against the starting pressure at
                // the neutral depth.
                if (ger < 0.1 * gerTaban) break;
                s.SuruklemeEkOturmaM += ger * dZ / Math.Max(1000, tab.EKpa);
                // This counts the slices only for the note.
                n++;
            }
            s.Notlar.Add(OrtakDil.K("Negatif sürtünme ek oturması (Pn = {0:F0} kN; nötr derinlik {1:F2} m, taban {2:F1} m × {3:F1} m, başlangıç basıncı {4:F1} kPa): {5:F1} mm ({6} dilim) → toplam oturma {7:F1} + {8:F1} = {9:F1} mm",
                pnToplamKn, tarafsizDerinlikM, geT, uzT, gerTaban, s.SuruklemeEkOturmaM * 1000, n, s.OturmaM * 1000, s.SuruklemeEkOturmaM * 1000, s.ToplamOturmaM * 1000));
            s.Notlar.Add(OrtakDil.K("  (radye derinliği {0:F1} m)", s.RadyeDerinlikM));
        }
        else if (pnToplamKn > 1e-9)
            s.Notlar.Add(OrtakDil.K("Negatif sürtünme ek oturması hesaplanmadı (nötr derinlik girilmemiş)."));
        return s;
    }
}
