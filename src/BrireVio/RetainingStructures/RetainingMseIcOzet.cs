/*
 * Turns an MSE internal-stability result into report rows, a one-line summary and a short card
 * text. Hazirla scans the reinforcement rows and finds each row's governing ratio. The highest of
 * these marks the critical row. It then combines the overall critical ratios, the
 * compound-stability check and the success flag into an adequacy verdict. Basliklar and Hucreler
 * build matching thirteen-column table headers and cells from the rows it produces.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace BrireVio.RetainingStructures;

/// <summary>
/// MSE iç stabilite sonuçlarını rapor için hazırlayan saf yardımcı.
/// </summary>
public sealed record RetainingMseIcSatir(
    int Sira, double Z,
    double Tmax, double Ta, double Kopma,
    double La, double Le, double Pr,
    double Siyrilma, double Baglanti,
    double SismikKopma, double SismikSiyrilma,
    double Kullanim, string Yonetici, bool Asan, bool Kritik);

/// <summary>
/// KritikIndeks is -1 when there are no rows; Satirlar then is empty and Yonetici is "-".
/// </summary>
public sealed record RetainingMseIcOzetSonucu(
    IReadOnlyList<RetainingMseIcSatir> Satirlar,
    int KritikIndeks,
    bool Deprem,
    bool SismikVar,
    double EnKritikKopma, double EnKritikSiyrilma, double EnKritikBaglanti,
    double GerekliL, double EnKritikOran,
    string Yonetici, bool Tamam,
    string Ozet, string KartMetni);

public static class RetainingMseIcOzet
{
    /// <summary>
    /// Invariant culture always prints a point decimal, even in the Turkish strings that write the
    /// limit literally as "1,00".
    /// </summary>
    private static string F(double v, string fmt = "0.00")
    => v.ToString(fmt, CultureInfo.InvariantCulture);

    private static string Dl(string tr, string en) => QuadeLin.Ortak.OrtakDil.Sec(tr, en);

    /// <summary>
    /// Kopma, sıyrılma ve bağlantı oranlarından en büyüğünü ve onu yöneten kontrolün adını döndürür.
    /// </summary>
    private static (double kullanim, string yonetici) Yonet(double kopma, double siyrilma, double baglanti)
    {
        // Strict comparisons mean ties keep the earlier check, so (0.80, 0.80, 0.50) is governed
        // by rupture.
        double max = kopma;
        string yon = Dl("kopma", "rupture");
        if (siyrilma > max) { max = siyrilma; yon = Dl("sıyrılma", "pullout"); }
        if (baglanti > max) { max = baglanti; yon = Dl("bağlantı", "connection"); }
        return (max, yon);
    }

    public static RetainingMseIcOzetSonucu Hazirla(RetainingMseIcSonucu m, bool deprem)
    {
        // Seismic ratios are used only when seismic is requested and was actually computed;
        // otherwise the static ratios are shown, with a note added at the summary.
        bool sismikVar = deprem && m.SismikHesaplandi;
        var satirlar = new List<RetainingMseIcSatir>();
        int kritikIdx = -1;
        // Starting at negative infinity makes the first row critical even with a zero utilisation;
        // strict > keeps the first of equal rows.
        double enIyi = double.NegativeInfinity;
        // A null row list is treated as empty, leaving kritikIdx at -1.
        var siralar = m.Siralar ?? Array.Empty<RetainingMseSira>();
        for (int i = 0; i < siralar.Count; i++)
        {
            var srm = siralar[i];
            // Connection has no seismic variant, so the static connection ratio takes part in both
            // cases.
            var (u, y) = sismikVar
                ? Yonet(srm.SismikKopmaOrani, srm.SismikSiyrilmaOrani, srm.BaglantiOrani)
                : Yonet(srm.KopmaOrani, srm.SiyrilmaOrani, srm.BaglantiOrani);
            if (u > enIyi) { enIyi = u; kritikIdx = i; }
            // The Kopma and Siyrilma columns always hold static ratios; only Kullanim and Yonetici
            // follow the chosen case.
            satirlar.Add(new RetainingMseIcSatir(
                srm.Sira, srm.Z, srm.Tmax, srm.Ta, srm.KopmaOrani,
                srm.La, srm.Le, srm.Pr, srm.SiyrilmaOrani, srm.BaglantiOrani,
                srm.SismikKopmaOrani, srm.SismikSiyrilmaOrani,
                u, y, Asan: u > 1.0, Kritik: false));
        }
        // The critical row is known only after the loop, so its flag is set afterwards by
        // replacing the immutable record with a copy.
        if (kritikIdx >= 0)
        {
            var c = satirlar[kritikIdx];
            satirlar[kritikIdx] = c with { Kritik = true };
        }

        // Overall critical ratios come from the result itself, not from the rows scanned above.
        double kritKopma = sismikVar ? m.EnKritikSismikKopma : m.EnKritikKopma;
        double kritSiyrilma = sismikVar ? m.EnKritikSismikSiyrilma : m.EnKritikSiyrilma;
        double kritBaglanti = m.EnKritikBaglanti;
        // Compound stability counts as failing only when it was computed and its FS falls below
        // the target.
        bool bilesikAsan = m.BilesikHesaplandi && m.BilesikFs < m.BilesikHedef;
        bool oranlarOk = kritKopma <= 1.0 && kritSiyrilma <= 1.0 && kritBaglanti <= 1.0;
        // Adequacy needs overall success, every critical ratio at most 1.0 and no compound
        // failure.
        bool tamam = m.Basarili && oranlarOk && !bilesikAsan;

        string yonetici = kritikIdx >= 0 ? satirlar[kritikIdx].Yonetici : "-";
        double kullanim = kritikIdx >= 0 ? enIyi : 0.0;

        string deplab = deprem ? Dl("DEPREM", "SEISMIC") : Dl("STATİK", "STATIC");
        string ozet;
        // On failure or with no rows, the result's message is used, with null shown as an empty
        // string.
        if (!m.Basarili || kritikIdx < 0) ozet = m.Mesaj ?? "";
        else
        {
            ozet = Dl(
                $"[{deplab}] En kritik: kopma {F(kritKopma)}, sıyrılma {F(kritSiyrilma)}, bağlantı {F(kritBaglanti)}; gerekli şerit boyu L ≥ {F(m.GerekliL)} m",
                $"[{deplab}] Most critical: rupture {F(kritKopma)}, pullout {F(kritSiyrilma)}, connection {F(kritBaglanti)}; required strip length L ≥ {F(m.GerekliL)} m");
            if (deprem && !m.SismikHesaplandi) ozet += Dl(" (sismik iç stabilite hesaplanmadı — PGA/SDS girilmemiş; statik oranlar gösteriliyor)", " (seismic internal stability not computed — PGA/SDS not entered; static ratios shown)");
            if (bilesikAsan) ozet += Dl($"; BİLEŞİK stabilite FS {F(m.BilesikFs)} < {F(m.BilesikHedef)}", $"; COMPOUND stability FS {F(m.BilesikFs)} < {F(m.BilesikHedef)}");
            ozet += tamam ? Dl(" → YETERLİ", " → ADEQUATE") : Dl(" → YETERSİZ", " → INADEQUATE");
        }

        string kart;
        if (!m.Basarili || kritikIdx < 0) kart = Dl("iç stabilite hesaplanamadı", "internal stability could not be computed");
        else
        {
            var kr = satirlar[kritikIdx];
            kart = Dl(
                $"Kullanım {F(kullanim)} ≤ 1,00 ({yonetici}, sıra {kr.Sira}, z={F(kr.Z)} m)",
                $"Utilisation {F(kullanim)} ≤ 1.00 ({yonetici}, row {kr.Sira}, z={F(kr.Z)} m)");
            // A utilisation of 1.05 replaces the card text with the failing form; the compound
            // note is added only when the ratios pass.
            if (kullanim > 1.0)
                kart = Dl(
                    $"Kullanım {F(kullanim)} > 1,00 ({yonetici}, sıra {kr.Sira}, z={F(kr.Z)} m) → SAĞLAMIYOR",
                    $"Utilisation {F(kullanim)} > 1.00 ({yonetici}, row {kr.Sira}, z={F(kr.Z)} m) → NOT SATISFIED");
            else if (bilesikAsan) kart += Dl($" | bileşik FS {F(m.BilesikFs)} < {F(m.BilesikHedef)}", $" | compound FS {F(m.BilesikFs)} < {F(m.BilesikHedef)}");
            // The label follows the requested mode (deprem), not whether seismic values were
            // computed.
            kart += Dl($"\r\n{deplab} · L ≥ {F(m.GerekliL)} m", $"\r\n{deplab} · L ≥ {F(m.GerekliL)} m");
        }

        return new RetainingMseIcOzetSonucu(
            satirlar, kritikIdx, deprem, sismikVar,
            kritKopma, kritSiyrilma, kritBaglanti,
            m.GerekliL, kullanim, yonetici, tamam, ozet, kart);
    }

    /// <summary>
    /// Column order must match Hucreler cell for cell.
    /// </summary>
    public static string[] Basliklar(string birim) => new[]
    {
        Dl("Sıra", "Row"), "z (m)", $"Tmax ({birim})", $"Ta ({birim})", Dl("Kopma", "Rupture") + " Tmax/Ta",
        "La (m)", "Le (m)", $"Pr ({birim})",
        Dl("Sıyrılma", "Pullout"), Dl("Bağlantı", "Connection"),
        Dl("Sis. kopma", "Seis. rupture"), Dl("Sis. sıyrılma", "Seis. pullout"), Dl("Kullanım", "Utilisation")
    };

    /// <summary>
    /// The seismic columns show a dash when seismic ratios were not used.
    /// </summary>
    public static string[] Hucreler(RetainingMseIcSatir r, bool sismikVar) => new[]
    {
        r.Sira.ToString(CultureInfo.InvariantCulture),
        F(r.Z), F(r.Tmax, "0.000"), F(r.Ta, "0.000"), F(r.Kopma, "0.000"),
        F(r.La), F(r.Le), F(r.Pr),
        F(r.Siyrilma, "0.000"), F(r.Baglanti, "0.000"),
        sismikVar ? F(r.SismikKopma, "0.000") : "—",
        sismikVar ? F(r.SismikSiyrilma, "0.000") : "—",
        F(r.Kullanim, "0.000")
    };
}
