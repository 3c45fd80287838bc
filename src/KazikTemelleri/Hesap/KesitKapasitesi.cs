/*
 * Derives a TS 500-style cracking moment and two concrete shear contributions for a solid circular
 * pile section from its concrete class, then checks moment and shear demands against them. Hesapla
 * builds the result that Denetle reads. A zero diameter or an unknown concrete class leaves
 * Hesaplandi false with only a note, and Denetle then returns an empty list.
 */
using KazikTemelleri.Domain;
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

/// <summary>TS 500 tabanlı betonarme kesit kapasite özeti.</summary>
public sealed class KesitKapasitesiSonucu
{
    public bool Hesaplandi { get; set; }
    public double FckMpa { get; set; }
    public double FctdKpa { get; set; }       // tasarım çekme dayanımı [kPa]
    public double McrKnM { get; set; }          // çatlama momenti
    public double VcrKn { get; set; }           // beton katkısı kesme (0.75·fctd·A)
    public double VcrMuhafazakarKn { get; set; }// 0.65·fctd·A
    public bool DonatisizKesit { get; set; }    // çekme almayan kazık tipi

    public List<string> Notlar { get; } = new();
}

public static class KesitKapasitesi
{
    public const double GamaMc = 1.5;

    /// <summary>TS 500 tabanlı çatlama momenti ve beton kesme katkısı.</summary>
    public static KesitKapasitesiSonucu Hesapla(KazikTanimi k)
    {
        var r = new KesitKapasitesiSonucu();
        if (k.CapM <= 1e-9) { r.Notlar.Add("str.110"); return r; }
        if (!Beton.Tanimli(k.BetonSinifi)) { r.Notlar.Add(OrtakDil.K("kk.a_tr", k.BetonSinifi)); return r; }

        r.FckMpa = Beton.FckMpa(k.BetonSinifi);
        // Characteristic tensile strength is 0.35·√fck in MPa, which is divided by GamaMc and
        // scaled to kPa; for fck = 25 MPa, fctk = 1.75 MPa and fctd ≈ 1166.7 kPa.
        double fctkMpa = 0.35 * Math.Sqrt(r.FckMpa);
        r.FctdKpa = fctkMpa / GamaMc * 1000;

        // Dolu daire kesitin mukavemet momenti W = πD³/32; Mcr = fctd·W
        double wTas = Math.PI * Math.Pow(k.CapM, 3) / 32;
        double A = k.AlanM2;
        // With fctd in kPa and W in m³ the moment comes out in kN·m; a 1.0 m diameter gives W ≈
        // 0.0982 m³, so Mcr ≈ 114.5 kN·m at fctd ≈ 1166.7 kPa.
        r.McrKnM = r.FctdKpa * wTas;
        r.VcrKn = 0.75 * r.FctdKpa * A;
        r.VcrMuhafazakarKn = 0.65 * r.FctdKpa * A;
        // Çekme almayan kazık tipleri donatısız kabul edilir.
        r.DonatisizKesit = !KazikTipiAdlari.CekmeAlir(k.Tip);

        r.Notlar.Add($"kk.tasarim_betony {k.BetonSinifi}: fck = {r.FckMpa:F0} MPa, fctk = {fctkMpa:F2} MPa, fctd = {r.FctdKpa / 1000:F2} MPa");
        r.Notlar.Add(OrtakDil.K("kk.kapasite", r.McrKnM, r.VcrKn, r.VcrMuhafazakarKn));
        r.Notlar.Add(r.DonatisizKesit ? "kk.donatisiz_donus" : "kk.donatisiz_devam");
        r.Hesaplandi = true;
        return r;
    }

    public static List<string> Denetle(KesitKapasitesiSonucu s, double talepMKnM, double talepVKn)
    {
        var liste = new List<string>();
        if (!s.Hesaplandi) return liste;
        if (talepMKnM > 1e-9)
        {
            // Demands at or below 1e-9 are skipped, and the floor on the divisor keeps a zero
            // capacity from dividing by zero. A ratio up to 1 picks the pass note; above 1, the
            // note depends on whether the section is unreinforced.
            double oran = talepMKnM / Math.Max(1e-9, s.McrKnM);
            liste.Add("kk.mr_onay_a" + talepMKnM.ToString("F1") + "kk.karsi" + s.McrKnM.ToString("F1") + "kk.oran" + oran.ToString("F2") + "kk.kapasite_asildi"
                + (oran <= 1 ? "str.111" : s.DonatisizKesit ? "sd.92" : "kk.donatili"));
        }
        if (talepVKn > 1e-9)
        {
            double oranV = talepVKn / Math.Max(1e-9, s.VcrKn);
            liste.Add("kk.vr_onay_a" + talepVKn.ToString("F1") + "kk.karsi" + s.VcrKn.ToString("F1") + "kk.oran" + oranV.ToString("F2") + "kk.kapasite_asildi"
                + (oranV <= 1 ? "kk.vr_onay_b" : s.DonatisizKesit ? "odak.sade.9" : "sd.54"));
        }
        return liste;
    }
}
