using QuadeLin.Garnerex.Ag;

namespace QuadeLin.Garnerex.Domain;

/// <summary>
/// Bir tarafa atanmış zamanla değişen sabit-yük (periyodik su seviyesi).
/// </summary>
public sealed class SuSeviyesiProgrami
{
    public string Taraf { get; set; } = SuTarafi.Sol.Etiket();
    public List<SeviyeNoktasi> Noktalar { get; set; } = new();

    /// <summary>t anındaki su kotu, lineer enterpolasyonla; nokta yoksa NaN.</summary>
    public double Deger(double tGun)
    {
        if (Noktalar.Count == 0) return double.NaN;
        // Sorts a copy on every call, so Noktalar may be stored in any order and is never
        // reordered in place.
        var s = Noktalar.OrderBy(n => n.ZamanGun).ToList();
        if (tGun <= s[0].ZamanGun) return s[0].SuKotuM;
        for (int k = 0; k + 1 < s.Count; k++)
        {
            if (tGun <= s[k + 1].ZamanGun)
            {
                double span = s[k + 1].ZamanGun - s[k].ZamanGun;
                // Two points at the same time act as a step: the later point's level is returned,
                // avoiding division by zero.
                if (span <= 1e-12) return s[k + 1].SuKotuM;
                // Example: points (0 d, 10 m) and (4 d, 14 m) at t = 1 d give 10 + 4·1/4 = 11 m.
                return s[k].SuKotuM + (s[k + 1].SuKotuM - s[k].SuKotuM) * (tGun - s[k].ZamanGun) / span;
            }
        }
        return s[s.Count - 1].SuKotuM;
    }

    /// <summary>Bir sınır koşulunun bu programın ürettiği değer olup olmadığı (etiket üzerinden).</summary>
    public bool Uyar(SinirKosulu s)
    {
        if (s.Tur != SinirTuru.SabitYuk) return false;
        string g = Taraf == SuTarafi.Sol.Etiket() ? Tr.LTR : Tr.Solau;
        // Matching is ordinal: either an exact label or the label followed by Tr.Nk.
        return s.Aciklama == g || s.Aciklama.StartsWith(g + Tr.Nk, StringComparison.Ordinal);
    }
}

/// <summary>Su seviyesi programının bir noktası: zaman (gün) ve su kotu (m).</summary>
public sealed class SeviyeNoktasi
{
    public double ZamanGun { get; set; }
    public double SuKotuM { get; set; }
}
