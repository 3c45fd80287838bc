using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// Temel yükünden doğan gerilme artışının derinlikle dağılımı ve etki derinliği.
/// </summary>
public static class GerilmeDagilimi
{
    /// <summary>
    /// z derinliğindeki gerilme artışı. 2B yaklaşımda Δσ/q = (BL)/((B+z)(L+z));
    /// aksi halde Boussinesq ile merkez altı = 4 × köşe etki katsayısı.
    /// </summary>
    public static double ArtisKpa(double qKpa, double enM, double boyM, double zM, YayilimYontemi yontem)
    {
        // At or above the base the full contact pressure is returned, which also keeps zM out of
        // the divisions below.
        if (zM <= 1e-9) return qKpa;
        // Widths are clamped so a zero or negative dimension cannot zero the 2B denominator or m
        // and n.
        double b = Math.Max(1e-6, enM);
        double l = Math.Max(1e-6, boyM);
        if (yontem == YayilimYontemi.IkiBirYayilim)   // 2B merkezi
            return qKpa * b * l / ((b + zM) * (l + zM));
        // Boussinesq: merkez altı = 4 × köşe etki katsayısı
        double m = b / 2 / zM, n = l / 2 / zM;
        return qKpa * 4 * KoseEtkiKatsayisi(m, n);
    }

    /// <summary>Dikdörtgen yüklü alanın köşesi altında düşey gerilme etki katsayısı (Boussinesq).</summary>
    public static double KoseEtkiKatsayisi(double m, double n)
    {
        double m2 = m * m, n2 = n * n;
        double R = Math.Sqrt(m2 + n2 + 1.0);
        double term1 = 2.0 * m * n * R / (m2 + n2 + 1.0 + m2 * n2) * ((m2 + n2 + 2.0) / (m2 + n2 + 1.0));
        double denom = m2 + n2 + 1.0 - m2 * n2;
        double term2 = Math.Atan2(2.0 * m * n * R, denom);
        // When m²n² exceeds m²+n²+1 (shallow points under wide loads), the angle must lie in (π/2,
        // π); a plain atan would give a negative value here.
        if (denom < 0) term2 = Math.Atan(2.0 * m * n * R / denom) + Math.PI;   // atan(p/neg) ∈ (-π/2,0)+π ∈ (π/2,π)
        return (term1 + term2) / (4.0 * Math.PI);
    }

    /// <summary>Etki derinliği: 0,25 m adımlarla, gerilme artışının efektif gerilmenin verilen
    /// oranına düştüğü ilk derinlik; üst sınır tavanCarpani × min(B, L). Dönüş: (etki derinliği, not).</summary>
    public static (double EtkiM, string Not) EtkiDerinligi(ProjeModeli proje,
        double qKpa, double enM, double boyM, YayilimYontemi yontem,
        double oran, double tavanCarpani)
    {
        double temelAltiM = proje.Temel.TemelAltKotuM;
        double ust = tavanCarpani * Math.Max(1e-6, Math.Min(enM, boyM));
        double suGamaOneEtki = proje.Ayarlar.SuBirimAgirligiKnM3;
        // Example: tavanCarpani 2 with min(B, L) = 3 m gives at most 24 steps, down to 6 m.
        for (double z = 0.25; z <= ust; z += 0.25)
        {
            double artis = ArtisKpa(qKpa, enM, boyM, z, yontem);
            double dalgaBasinci = proje.Zemin.EfektifGerilmeKpa(temelAltiM - z, suGamaOneEtki);
            // Depths with zero effective stress never end the search.
            if (dalgaBasinci > 1e-9 && artis <= oran * dalgaBasinci)
                return (z, $"Etki derinligi: artis = {artis:0.##} kPa ≤ %{oran*100:0.#} x efektif gerilme ({dalgaBasinci:0.##} kPa) — z = {z:0.##} m");
        }
        return (ust, $"etki derinligi = {ust:0.##} m limiti (tavan carpani {tavanCarpani:0.#} x min(B, L)) ASILdi");
    }
}
