/*
 * Checks jet grout or deep soil mixing columns for cracking at each liquefaction row that lies in
 * the improved zone. Hesapla takes one axial column stress for the whole run and each row's
 * earthquake shear, forms a principal tension from them, and compares both against capacities
 * taken from qu and reduced by FS. Stone columns, an unchecked liquefaction result, or an empty
 * column list return early with only a note and Hesaplandi left false. When the axial contribution
 * setting is off, the axial stress stays zero, so tension equals shear.
 */
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>Per-satir kolon eksenel + kesme denetimi.</summary>
public sealed class KolonGerilmeSatiri
{
    public int SptNo { get; set; }
    public double DerinlikM { get; set; }
    public string TabakaAdi { get; set; } = string.Empty;
    public double EksenelKpa { get; set; }       // sigma_v,gl,kolon
    public double Omega { get; set; } = 1.0;     // amplifikasyon
    public double TDepremKpa { get; set; }       // hareketsiz zemin deprem gerilmesi
    public double KaymaKpa { get; set; }         // yalnız depremden
    public double CekmeKpa { get; set; }         // √(σ²/4+τ²) − σ/2
    public double CekmeKapasitesiKpa { get; set; }  // oran × qu / FS
    public double KaymaKapasitesiKpa { get; set; }  // qu/2 / FS
    /// <summary>
    /// A capacity below 1e-9 gives a ratio of 0 instead of dividing by it; for example, shear 60
    /// against capacity 100 gives 0.6.
    /// </summary>
    public double CekmeOrani => CekmeKapasitesiKpa < 1e-9 ? 0 : CekmeKpa / CekmeKapasitesiKpa;
    public double KaymaOrani => KaymaKapasitesiKpa < 1e-9 ? 0 : KaymaKpa / KaymaKapasitesiKpa;
    /// <summary>
    /// The small tolerance above 1 lets a stress that equals its capacity, up to rounding, pass.
    /// </summary>
    public bool Catlar => CekmeOrani > 1.000000001 || KaymaOrani > 1.000000001;
    public string Durum => Catlar ? rn.sz.Lm() : rn.sz.LM();
    public string Not { get; set; } = string.Empty;
}

public sealed class KolonYapisalSonuc
{
    public List<KolonGerilmeSatiri> Satirlar { get; } = new();
    public List<string> Notlar { get; } = new();
    public double QuKpa { get; set; }
    public double CekmeDayanimiKpa { get; set; }  // bilgi
    public double KaymaDayanimiKpa { get; set; }
    public double Fs { get; set; } = 1.5;
    public bool Hesaplandi { get; set; }
    public int CatlayanAdet => Satirlar.Count(c => c.Catlar);
    /// <summary>
    /// False when no row was evaluated, even though nothing cracked.
    /// </summary>
    public bool Yeterli => Hesaplandi && CatlayanAdet == 0;
}

/// <summary>Madde 8: kolon eksenel (alan paylaşımı) + kesme (deprem hareketsiz-zemin
/// gerilmesi) denetimi. Kesme kapasitesi τ ≤ qu/2; çekme σs = √(σv²/4+τ²) − σv/2 ≤ oran·qu,
/// FS ile. Taş kolon: kolon yapısal işlevi YOK — not düşülür. JG/DSM: kolon qu
/// üzerinden.</summary>
public static class KolonYapisalKontrol
{
    public static KolonYapisalSonuc Hesapla(ProjeModeli proje, SivilasmaSonucu sivilasma)
    {
        // This early result keeps the default Fs of 1.5 and leaves Hesaplandi false.
        if (proje.Yontem == IyilestirmeYontemi.TasKolon)
            return new KolonYapisalSonuc { Notlar = { OrtakDil.K(rn.sz.LN()) } };

        var sonuc = new KolonYapisalSonuc { Fs = proje.Ayarlar.KolonYapisalKontrolFs };

        if (!sivilasma.Denetlendi || proje.Kolonlar.Count == 0)
        {
            sonuc.Notlar.Add(rn.sz.Ln());
            return sonuc;
        }

        // Stone columns have already returned here, so any method other than Dsm reads the jet
        // grout qu.
        bool jg = proje.Yontem != IyilestirmeYontemi.Dsm;
        sonuc.QuKpa = jg ? proje.Jet.QuKpa : proje.Dsm.QuKpa;
        // Math.Max keeps a zero FS from dividing by zero; with qu 900 and FS 1.5, the shear
        // capacity on the next line is 900/2/1.5 = 300.
        sonuc.CekmeDayanimiKpa = proje.Ayarlar.KolonCekmeOrani * sonuc.QuKpa / Math.Max(1e-9, sonuc.Fs);
        sonuc.KaymaDayanimiKpa = sonuc.QuKpa / 2.0 / Math.Max(1e-9, sonuc.Fs);

        // Alan paylaşımı eksenel yük.
        bool eksenelKatki = proje.Ayarlar.EksenelKatkiSayilsin;
        // A single value is shared by every row and stays 0 unless the axial contribution is
        // counted.
        double eksenel = 0;
        if (eksenelKatki)
        {
            var paylasim = Oturma.GerilmePaylasimi(proje, sivilasma.Ar);
            eksenel = paylasim.KolonKpa;
            sonuc.Notlar.Add($"{rn.sz.LO()}{eksenel.ToString(rn.sz.h())}{rn.sz.Lo()}{rn.sz.LP()}{paylasim.N.ToString(rn.sz.I())}{(paylasim.Kirpildi ? rn.sz.Lp() : rn.sz.i())}{rn.sz.LQ()}" + rn.sz.Lq());
        }
        else
            sonuc.Notlar.Add(OrtakDil.K(rn.sz.LR()));

        sonuc.Notlar.Add(OrtakDil.K(rn.sz.Lr(), sonuc.QuKpa, proje.Ayarlar.KolonCekmeOrani, sonuc.Fs, sonuc.CekmeDayanimiKpa, sonuc.KaymaDayanimiKpa));

        foreach (var s in sivilasma.Satirlar)
        {
            // Rows outside the improved zone add no row and cannot count as cracked.
            if (!s.IyilestirilmisBolgede) continue;  // kolon kanadı aralığı dışı: kolon yok
            double sKayma = s.KolonKaymaKpa;
            // Principal tension under axial compression; with axial 100 and shear 50, √(2500+2500)
            // − 50 ≈ 20.7 kPa, and with axial 0 it equals the shear.
            double sCekme = Math.Sqrt(eksenel * eksenel / 4.0 + sKayma * sKayma) - eksenel / 2.0;
            var satir = new KolonGerilmeSatiri
            {
                SptNo = s.SptNo, DerinlikM = s.DerinlikM, TabakaAdi = s.TabakaAdi,
                EksenelKpa = eksenel, Omega = s.Omega, TDepremKpa = s.TDepremKpa,
                KaymaKpa = sKayma, CekmeKpa = sCekme,
                CekmeKapasitesiKpa = sonuc.CekmeDayanimiKpa, KaymaKapasitesiKpa = sonuc.KaymaDayanimiKpa
            };
            satir.Not = eksenelKatki
                ? $"{rn.sz.LS()}{s.Omega.ToString(rn.sz.I())}{rn.sz.Ls()}{s.TDepremKpa.ToString(rn.sz.I())}{rn.sz.iN()}{sKayma.ToString(rn.sz.I())}{rn.sz.LU()}{rn.sz.Lu()}{eksenel.ToString(rn.sz.h())}{rn.sz.LV()}{sKayma.ToString(rn.sz.I())}{rn.sz.Lv()}{eksenel.ToString(rn.sz.h())}{rn.sz.LW()}{sCekme.ToString(rn.sz.I())}{rn.sz.kV()}"
                : $"{rn.sz.LS()}{s.Omega.ToString(rn.sz.I())}{rn.sz.Ls()}{s.TDepremKpa.ToString(rn.sz.I())}{rn.sz.iN()}{sKayma.ToString(rn.sz.I())}{rn.sz.Lo()}{rn.sz.LT()}{sonuc.CekmeDayanimiKpa.ToString(rn.sz.h())}{rn.sz.Lt()}";
            // The suffix depends on whether the shear ratio alone is above 1.0; otherwise tension
            // is taken as the cause.
            if (satir.Catlar) satir.Not += satir.KaymaOrani > 1.0 ? rn.sz.LX() : rn.sz.Lw();
            sonuc.Satirlar.Add(satir);
        }

        // Needs at least one evaluated row, so Yeterli stays false when every row was skipped.
        sonuc.Hesaplandi = sonuc.Satirlar.Count > 0;
        if (sonuc.CatlayanAdet > 0)
            sonuc.Notlar.Add(OrtakDil.K(rn.sz.Lx(), sonuc.CatlayanAdet));
        else if (sonuc.Hesaplandi)
            sonuc.Notlar.Add(OrtakDil.K(rn.sz.LY()));
        return sonuc;
    }
}
