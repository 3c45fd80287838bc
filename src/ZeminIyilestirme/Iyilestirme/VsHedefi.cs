/*
 * Works out, for each 1 m slice of the first injection rule's elevation range, the shear-wave
 * velocity the soil would need there to reach the required safety factor against liquefaction.
 * Hesapla walks downward through the soil profile and builds one Satir per slice that lies inside
 * a layer. For saturated gravel, sand or fill it turns PGA, Mw and stresses into CSR, then into a
 * required CRR. TersCoz then inverts the Crr curve by bisection to get Vs1, which is converted to
 * Vs and scaled by the target factor. Rows and explanatory notes are gathered in a Sonuc.
 */
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>Vs hedefi ve ıslah derinliği modülü.
/// Akış: PGA ve Mw → CSR → gerekli CRR → ters çözümle gerekli Vs1 → gerekli Vs → hedef Vs.</summary>
public static class VsHedefi
{
    /// <summary>
    /// A and B are the two coefficients of the Crr curve. PaKpa is the reference pressure used both
    /// to normalise Vs1 inside Crr and in the stress correction from Vs1 to Vs.
    /// </summary>
    public const double A = 0.022, B = 2.8;
    public const double PaKpa = 100.0;
    public const double AsimptotPayiMs = 5.0;

    /// <summary>Vs1⋆ (m/s) — ince dane oranına (%) bağlı sınır hız.</summary>
    public static double Vs1Yildiz(double fcYuzde)
    {
        // The value is linear between the two limits and continuous at both ends, for example fc =
        // 15 % gives 215 − 0.5·10 = 210 m/s.
        if (fcYuzde <= 5) return 215.0;
        if (fcYuzde >= 35) return 200.0;
        return 215.0 - 0.5 * (fcYuzde - 5.0);
    }
    /// <summary>CRR = a·(Vs1/Pa)² + b·(1/(Vs1⋆−Vs1) − 1/Vs1⋆). Vs1 ≥ Vs1⋆ ⇒ sonsuz (zemin hiçbir zaman sıvılaşmaz).</summary>
    public static double Crr(double vs1Ms, double vs1YildizMs)
    {
        // The 1e-9 tolerance treats values at the asymptote as infinite rather than dividing by a
        // near-zero gap.
        if (vs1Ms >= vs1YildizMs - 1e-9) return double.PositiveInfinity;
        return A * Math.Pow(vs1Ms / PaKpa, 2) + B * (1.0 / (vs1YildizMs - vs1Ms) - 1.0 / vs1YildizMs);
    }
    /// <summary>rd — derinliğe bağlı gerilme azaltma katsayısı.</summary>
    public static double RdHesapla(double zM)
    {
        double zc = Math.Max(0.0, zM);
        // These are piecewise-linear bands by depth, for example z = 10 m falls in the second
        // band: 1.174 − 0.267 = 0.907.
        double rd = zc <= 9.15 ? 1.0 - 0.00765 * zc : zc <= 23.0 ? 1.174 - 0.0267 * zc : zc <= 30.0 ? 0.744 - 0.008 * zc : 0.5;
        return Math.Max(0.0, rd);
    }
    /// <summary>MSF — deprem büyüklüğü ölçekleme katsayısı.</summary>
    public static double MsfHesapla(double mw) => Math.Pow(mw / 7.5, -2.56);
    /// <summary>CRR'nin Vs1'e göre artan (Vs1⋆ altında) olduğu varsayımıyla verilen hedefCrr'ı karşılayan Vs1 — ikili arama.</summary>
    public static double TersCoz(double hedefCrr, double vs1YildizMs)
    {
        // The upper bound stays just under Vs1⋆ because Crr is infinite there. Since Crr(0) = 0, a
        // target at or below zero converges to 0, and a very large target converges to just under
        // Vs1⋆.
        double lo = 0.0, hi = vs1YildizMs - 1e-6;
        for (int i = 0; i < 200; i++)
        {
            double mid = 0.5 * (lo + hi);
            // This relies on Crr rising with Vs1 below Vs1⋆, so the target always lies between the
            // values at lo and hi.
            if (Crr(mid, vs1YildizMs) < hedefCrr) lo = mid; else hi = mid;
        }
        return 0.5 * (lo + hi);
    }

    /// <summary>
    /// GerekliVsMs and HedefVsMs stay 0 unless Durum is Hedefli.
    /// </summary>
    public sealed class Satir
    {
        public double DerinlikM { get; set; }
        public double KotM { get; set; }
        public string Tabaka { get; set; } = string.Empty;
        public double SigmaVKpa { get; set; }
        public double SigmaVefKpa { get; set; }
        public double Rd { get; set; }
        public double Csr { get; set; }
        public double GerekliCrr { get; set; }
        public double Vs1YildizMs { get; set; }
        public double GerekliVs1Ms { get; set; }
        public double GerekliVsMs { get; set; }
        public double HedefVsMs { get; set; }
        public SatirDurumu Durum { get; set; } = SatirDurumu.Hedefsiz;
        public string Not { get; set; } = string.Empty;
    }

    public enum SatirDurumu
    {
        /// <summary>Bu derinlikte hedef yok: su üstü, sıvılaşmayan zemin veya sıfır efektif gerilme.</summary>
        Hedefsiz,
        Hedefli,
        /// <summary>Gerekli Vs1, Vs1⋆ − 5 m/s'yi aşıyor → gösterilemez.</summary>
        Gosterilemez,
    }

    public sealed class Sonuc
    {
        public bool Hesaplandi { get; set; }
        public double HedefKatsayisi { get; set; } = 1.1;
        public double AmaxG { get; set; }
        public double Mw { get; set; }
        public double Msf { get; set; }
        public double GerekliFs { get; set; }
        public List<Satir> Satirlar { get; } = new();
        public List<string> Notlar { get; } = new();
        public bool GosterilemezVar => Satirlar.Any(c => c.Durum == SatirDurumu.Gosterilemez);
    }

    public static Sonuc Hesapla(ProjeModeli p)
    {
        var r = new Sonuc { AmaxG = p.Ayarlar.PgaG, Mw = p.Ayarlar.Mw, GerekliFs = p.Ayarlar.SivilasmaGerekliFs };
        r.Msf = MsfHesapla(r.Mw);
        r.HedefKatsayisi = p.Ayarlar.EtkinVsHedefKatsayisi;
        var kural = p.Kurallar.FirstOrDefault(c => c.Yontem == IyilestirmeYontemi.Enjeksiyon);
        // Without an injection rule or soil data, the result carries only this note and Hesaplandi
        // stays false.
        if (kural == null || !p.Zemin.Var) { r.Notlar.Add(Sz.VsYerlesimYok); return r; }

        // Analiz başlangıcı: zemin üst kotu ile kuralın üst kotunun küçük olanı.
        double zDip = p.Zemin.Tabakalar.Max(c => c.UstKotM);
        // Min and Max make the order of the rule's two elevations irrelevant.
        double zAna = Math.Min(zDip, Math.Max(kural.UstKotM, kural.AltKotM));
        double kotDip = Math.Min(kural.UstKotM, kural.AltKotM);
        const double adimM = 1.0;
        double su = p.Ayarlar.SuBirimAgirligiKnM3;
        // Slices are sampled at their midpoints, for example a range 0 to −5 gives −0.5 … −4.5,
        // and a slice is kept only while its midpoint is above kotDip.
        for (double kot = zAna - adimM / 2.0; kot > kotDip - 1e-9; kot -= adimM)
        {
            var t = p.Zemin.Tabakalar.FirstOrDefault(c => c.Icinde(kot));
            if (t == null) continue;
            var s = new Satir
            {
                KotM = kot, DerinlikM = zDip - kot, Tabaka = t.Ad,
                SigmaVKpa = p.Zemin.ToplamGerilmeKpa(kot), SigmaVefKpa = p.Zemin.EfektifGerilmeKpa(kot, su),
            };
            bool suIcinde = p.Zemin.SuVar && kot <= p.Zemin.SuKotuM + 1e-9;
            bool sivilasabilir = t.Sinif is ZeminSinifi.Cakil or ZeminSinifi.Kum or ZeminSinifi.Dolgu;
            if (!suIcinde || !sivilasabilir || s.SigmaVefKpa < 1e-6)
            {
                s.Durum = SatirDurumu.Hedefsiz;
                // When several causes apply, a non-liquefiable class takes precedence, then being
                // above water, then zero effective stress.
                s.Not = !sivilasabilir ? Sz.VsNotKilKil : !suIcinde ? Sz.VsNotSuUstu : Sz.VsNotKuru;
                r.Satirlar.Add(s);
                continue;
            }
            s.Rd = RdHesapla(s.DerinlikM);
            // CSR = 0,65·amax·(σv/σ'v)·rd; gerekli CRR = CSR·FS/MSF.
            s.Csr = 0.65 * r.AmaxG * (s.SigmaVKpa / s.SigmaVefKpa) * s.Rd;
            // Example: amax 0.4 g, σv/σ'v = 2 and rd = 0.9 give CSR 0.468. With FS 1.1 and Mw 7.5
            // (MSF = 1), the required CRR is 0.515.
            s.GerekliCrr = s.Csr * r.GerekliFs / r.Msf;
            s.Vs1YildizMs = Vs1Yildiz(t.Idi);
            s.GerekliVs1Ms = TersCoz(s.GerekliCrr, s.Vs1YildizMs);
            // Close to Vs1⋆ the curve is so steep that the inverted Vs1 barely responds to CRR, so
            // these rows get no target.
            if (s.GerekliVs1Ms > s.Vs1YildizMs - AsimptotPayiMs)
            {
                s.Durum = SatirDurumu.Gosterilemez;
                s.Not = OrtakDil.K(Sz.VsNotAsimptot);
            }
            else
            {
                s.Durum = SatirDurumu.Hedefli;
                // The stress correction is Vs = Vs1·(σ'v/Pa)^0.25, for example σ'v = 50 kPa gives
                // a factor of about 0.84.
                s.GerekliVsMs = s.GerekliVs1Ms * Math.Pow(s.SigmaVefKpa / PaKpa, 0.25);
                s.HedefVsMs = s.GerekliVsMs * r.HedefKatsayisi;
            }
            r.Satirlar.Add(s);
        }
        r.Hesaplandi = r.Satirlar.Count > 0;
        if (r.GosterilemezVar) r.Notlar.Add(OrtakDil.K(Sz.VsNotGosterilemez));
        r.Notlar.Add(Sz.Fmt(Sz.VsNotYontem, r.AmaxG, r.Mw, r.Msf, r.GerekliFs));
        // This note is added only when Sds is positive and PGA differs from 0.4·Sds by more than
        // 0.005 g.
        if (p.Ayarlar.Sds > 1e-9 && Math.Abs(r.AmaxG - 0.4 * p.Ayarlar.Sds) > 5e-3)
            r.Notlar.Add(OrtakDil.K(Sz.VsNotPgaKaynak, r.AmaxG, 0.4 * p.Ayarlar.Sds, p.Ayarlar.Sds));
        r.Notlar.Add(OrtakDil.K(Sz.VsNotHedefKatsayi, r.HedefKatsayisi));
        r.Notlar.Add(OrtakDil.K(Sz.VsNotSinir));
        return r;
    }
}
