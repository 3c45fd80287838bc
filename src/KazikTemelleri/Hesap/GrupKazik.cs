using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using GerilmeDurumu = ZeminIyilestirme.Domain.GerilmeDurumu;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Grup kazıkların hesap sonucu.
///
/// Grup, kazıkları çevreleyen bir blok olarak da kontrol edilir. Blok yan yüzeyi, blok çevresi ve
/// tabaka kalınlıkları üzerinden kayma direnciyle, ucu ise kazık ucu kotunda blok alanı üzerinden
/// uç direnciyle taşır:
///
///   Qb,k = Σ(τ·U·h) + qb·A              (blok karakteristik değeri)
///   Qb,d = Σ(τ·U·h)/γRs + qb·A/γRu      (blok tasarım değeri)
///   QB   = min(n·Qtekil, Qb,d)
///
/// ConverseLabarreEta yalnız bilgi amaçlıdır; QB'ye çarpan olarak uygulanmaz.
/// </summary>
public sealed class GrupSonucu
{
    public bool Hesaplandi { get; set; }
    public int Adet { get; set; }

    /// <summary>Tekil kazığın düşey kapasitesi QVD [kN].</summary>
    public double TekilQtvKn { get; set; }
    public double ToplamTekilKn { get; set; }
    /// <summary>Blok karakteristik kapasitesi [kN].</summary>
    public double BlokKarakteristikKn { get; set; }
    /// <summary>Blok tasarım kapasitesi (yan/γRs + uç/γRu) [kN].</summary>
    public double BlokTasarimKn { get; set; }
    /// <summary>Grubun belirleyici kapasitesi [kN].</summary>
    public double KararKn { get; set; }
    public string Belirleyici { get; set; } = "—";
    /// <summary>Converse-Labarre blok etkinlik katsayısı η (1 = bağımsız kazıklar toplamı).</summary>
    public double ConverseLabarreEta { get; set; } = 1.0;
    /// <summary>η × tekil kazıklar toplamı [kN]; yalnız bilgi amaçlı.</summary>
    public double ConverseLabarreKn { get; set; }
    public List<string> Notlar { get; } = new();
}

/// <summary>Grup kazık kapasitesi hesabı (tekil toplam + blok davranışı).</summary>
public static class GrupKazik
{
    public static GrupSonucu Hesapla(KazikProjesi p) => Hesapla(p, 0.0, 0.0);

    /// <summary>
    /// Grup kazık kapasitesi. blokBM × blokLM verilirse bloğun dış boyutları doğrudan bunlar
    /// alınır; yoksa grup kare kabul edilir ve kenardaki kazık sayısı √n ile bulunur.
    /// </summary>
    public static GrupSonucu Hesapla(KazikProjesi p, double blokBM, double blokLM)
    {
        // A zero or negative group count is treated as one pile.
        var s = new GrupSonucu { Adet = Math.Max(1, p.GrupAdet) };

        var duseyKapasite = DuseyKapasite.Hesapla(p);
        // On failure the result is returned with Hesaplandi false and KararKn 0.
        if (!duseyKapasite.Hesaplandi)
        {
            s.Notlar.AddRange(duseyKapasite.Notlar);
            return s;
        }
        s.TekilQtvKn = duseyKapasite.QtvKn;
        s.ToplamTekilKn = duseyKapasite.QtvKn * s.Adet;

        if (s.Adet == 1) { s.KararKn = s.ToplamTekilKn; s.Belirleyici = "tekil kazık"; s.Hesaplandi = true; return s; }

        var kazik = p.Kazik;
        double d, L;
        if (blokBM > 1e-9 && blokLM > 1e-9)
        {
            d = blokBM; L = blokLM;
            s.Notlar.Add(OrtakDil.K("grp.not.block_envelope", d, L));
        }
        else
        {
            // For n = 6, √6 rounds to 2, so a 2×2 block is used and the note records that 4 ≠ 6.
            int n1 = (int)Math.Round(Math.Sqrt(s.Adet));
            if (n1 * n1 != s.Adet) s.Notlar.Add(OrtakDil.K("grp.not.square_assumption", s.Adet, n1));
            // The block side is (n1−1)·spacing + diameter. For example, n = 9, spacing 1.2 m and D
            // = 0.6 m give n1 = 3 and d = 2·1.2 + 0.6 = 3.0 m.
            d = L = (n1 - 1) * p.GrupAralikM + kazik.CapM;                      // blok kenarı d [m]
        }
        double cevreM = 2.0 * (d + L);
        double alan = d * L;

        double katmanTopla = 0.0, sivilasmisM = 0.0, negatifM = 0.0;
        foreach (var t in p.Zemin.Tabakalar.OrderByDescending(x => x.UstKotM))
        {
            // This clips the layer to the pile length. A layer wholly above or below the pile
            // gives kal ≤ 0 and is skipped.
            double o = Math.Min(t.UstKotM, kazik.UstKotM), u = Math.Max(t.AltKotM, kazik.AltKotM);
            double kal = o - u; if (kal <= 1e-9) continue;                     // yalnız kazık boyunca kalan kalınlık
            // Liquefied and negative-friction layers add no block side resistance. Only their
            // summed lengths are reported.
            if (t.Sivilasmis) { sivilasmisM += kal; continue; }
            if (t.NegatifSurtunme) { negatifM += kal; continue; }
            double tauO;                                                       // blok yan yüzeyi birim kayma direnci
            if (t.Durum == GerilmeDurumu.Drenajsiz) tauO = t.CuKpa;
            else
            {
                double rad = t.SurtunmeAcisiDerece * Math.PI / 180.0;
                // K0 = 1 − sinφ, so φ = 30° gives K0 = 0.5. The effective stress is taken at
                // mid-height of the clipped layer.
                double kO = 1.0 - Math.Sin(rad);
                double qOrtK = p.Zemin.EfektifGerilmeKpa(0.5 * (o + u));
                tauO = t.KohezyonKpa + kO * qOrtK * Math.Tan(rad);
            }
            katmanTopla += tauO * cevreM * kal;                               // τ × blok çevresi × kalınlık
        }
        if (sivilasmisM > 1e-9 || negatifM > 1e-9) s.Notlar.Add(OrtakDil.K("grp.not.soil_lengths", sivilasmisM, negatifM));
        double blokYanKn    = katmanTopla;

        // The layer is sampled 0.01 m above the pile tip, inside the layer the pile ends in.
        var ust = p.Zemin.KottakiTabaka(kazik.AltKotM + 0.01);
        double blokUcKpa;
        if (ust != null && ust.Sinif != ZeminSinifi.Kaya && ust.Durum == GerilmeDurumu.Drenajsiz
            && kazik.UcDirenciElleKpa <= 1e-9)
        {
            // qb = Nc × Cu, Nc = 5 × (1 + 0.2·B/L) × (1 + 0.2·D/B), en çok 9
            double minKenar = Math.Min(d, L), maksKenar = Math.Max(d, L);
            // Nc is capped at 9. For example, d = L = 3 m and BoyM = 15 m give 5·1.2·2 = 12, so 9
            // is used.
            double rs = Math.Min(9.0, 5.0 * (1.0 + 0.2 * minKenar / maksKenar) * (1.0 + 0.2 * kazik.BoyM / minKenar));
            blokUcKpa = rs * ust.CuKpa;
            s.Notlar.Add(OrtakDil.K("grp.not.block_tip_formula", rs, minKenar, maksKenar, kazik.BoyM, blokUcKpa, 9.0 * ust.CuKpa));
        }
        else
        {
            // This branch covers rock, drained soil, a missing layer or a manual tip resistance.
            // It spreads the single pile's tip stress over the block area, and gives zero if the
            // pile area is zero.
            blokUcKpa = kazik.AlanM2 > 1e-9 ? duseyKapasite.QuKn / kazik.AlanM2 : 0.0;  // tekil uç direnci / kesit alanı
            s.Notlar.Add(OrtakDil.K("grp.not.block_tip_tekil_transfer", blokUcKpa));
        }

        s.BlokKarakteristikKn = (blokYanKn     ) + blokUcKpa * alan;
        s.BlokTasarimKn       = (blokYanKn     ) / p.Katsayilar.GamaRsBasinc + blokUcKpa * alan / p.Katsayilar.GamaRu;
        // This must follow the ToplamTekilKn assignment. Its η result is only reported and does
        // not change KararKn.
        ConverseLabarre(p, s, blokBM, blokLM);

        s.KararKn = s.ToplamTekilKn;
        s.Belirleyici = "tekil kazıklar toplamı";
        // The block governs only when strictly lower. A tie keeps the sum of single piles.
        if (s.BlokTasarimKn < s.KararKn)
        {
            s.KararKn = s.BlokTasarimKn;
            s.Belirleyici = "blok göçmesi";
        }
        s.Notlar.Add(
            $"Grup: ΣQtekil = {s.ToplamTekilKn:F0} kN, Qblok,d = {s.BlokTasarimKn:F0} kN" +
            $" (blok {d:F2} × {L:F2} m)" +
            $"; QB = {s.KararKn:F0} kN — {s.Belirleyici}; η·ΣQtekil = {s.ConverseLabarreKn:F0} kN (bilgi).");
        s.Hesaplandi = true;
        return s;
    }

    private static void ConverseLabarre(KazikProjesi p, GrupSonucu s, double blokBM, double blokLM)
    {
        var kazik = p.Kazik;
        // Spacing is floored at 1e-6 so the divisions below never divide by zero.
        double effDim = Math.Max(1e-6, p.GrupAralikM);
        int n, m;
        if (blokBM > 1e-9 && blokLM > 1e-9)
        {
            // The row count is recovered from the envelope as (B − D)/s + 1. For example, B = 3.0
            // m, D = 0.6 m and s = 1.2 m give 3.
            n = Math.Max(1, (int)Math.Round((blokBM - kazik.CapM) / effDim) + 1);
            m = Math.Max(1, (int)Math.Round((blokLM - kazik.CapM) / effDim) + 1);
        }
        else
        {
            n = m = Math.Max(1, (int)Math.Round(Math.Sqrt(s.Adet)));
        }

        double thetaDeg = Math.Atan(kazik.CapM / effDim) * 180.0 / Math.PI;
        // η = 1 − θ·[(m−1)·n + (n−1)·m] / (90·n·m), clamped to 0–1. For example, D = 0.6 m, s =
        // 1.8 m and n = m = 3 give θ = atan(1/3) ≈ 18.43°, so η ≈ 1 − 18.43·12/810 ≈ 0.727.
        double eta = 1.0 - thetaDeg * ((m - 1) * n + (n - 1) * m) / (90.0 * n * m);
        s.ConverseLabarreEta  = Math.Clamp(eta, 0.0, 1.0);
        s.ConverseLabarreKn   = s.ConverseLabarreEta * s.ToplamTekilKn;
        s.Notlar.Add(OrtakDil.K("grp.not.gsg_eta",
            kazik.CapM, effDim, thetaDeg, n, m, s.ConverseLabarreEta, s.ConverseLabarreKn));
    }
}
