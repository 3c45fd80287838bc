/*
 * For each jet-grout rule, compares the chosen column diameter with the diameter reachable in
 * every soil layer the rule's elevation range cuts. Reachable values come from the settings' jet
 * diameter table, scaled by a calibration factor. Degerlendir keeps the smallest reachable
 * diameter and its layer as critical, grades the rule, and builds a message via Mesaji, which
 * names a suggested system found by YeterliSistem. Kalibre derives the calibration factor from
 * measured diameters as a clamped geometric mean.
 */
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Domain.Yontemler;

namespace ZeminIyilestirme.Iyilestirme;

using QuadeLin.Ortak;

using System.Text;

/// <summary>"Cap bekcisi" — jet kolonu icin secilen capin, kolonun kestigi her tabakada secili sistemle ulasilabilir
/// capi asip asmadigini denetler. Yetersizse kritik tabakayi, sinirda/riskli durumu ve yeten bir sistemi bildirir.
/// Karar kullanicinin; bu sinif yalniz onerir.</summary>
public static class CapBekcisi
{
    /// <summary>Sinirda esigi: secilen cap en kucuk ulasilabilir capi en fazla bu kat kadar asiyorsa durum
    /// <i>sinirda</i>, daha fazlasinda riskli sayilir.</summary>
    public const double SinirdaKati = 1.15;

    /// <summary>
    /// Gives one result per jet-grout rule that overlaps at least one layer, so the list can be
    /// shorter than the rule count.
    /// </summary>
    public static List<CapBekcisiSonucu> Degerlendir(ProjeModeli p)
    {
        var liste = new List<CapBekcisiSonucu>();
        if (!p.Zemin.Var) return liste;                                       // zeminsiz secim kullaniciya kalir (hukum vermeyiz)

        var a = p.Ayarlar;
        // A calibration of 1e-9 or less falls back to 1.0, which leaves table values unscaled.
        double kalib = a.JetCapKalibrasyon > 1e-9 ? a.JetCapKalibrasyon : 1.0;

        foreach (var k in p.Kurallar)
        {
            if (k.Yontem != Domain.IyilestirmeYontemi.JetGrout) continue;

            var son = new CapBekcisiSonucu { KuralNo = k.No, Sistem = p.Jet.Sistem, SecilenCapCm = k.CapM * 100 };
            // Rule elevations may be entered in either order, so they are normalised to ust ≥ alt.
            double ust = Math.Max(k.UstKotM, k.AltKotM), alt = Math.Min(k.UstKotM, k.AltKotM);
            // Starts at MaxValue so that the first overlapping layer always becomes critical.
            double enUlasan = double.MaxValue;

            foreach (var t in p.Zemin.Tabakalar)
            {
                // The overlap runs from the lower of the two tops to the higher of the two
                // bottoms. For example, layer 10..4 and rule 8..2 give 8..4. A thickness of 1e-6
                // or less counts as no overlap.
                double a1 = Math.Min(t.UstKotM, ust), a2 = Math.Max(t.AltKotM, alt);
                if (a1 - a2 <= 1e-6) continue;
                // Sand and gravel layers use the table's coarse-grained lookup.
                bool tum = t.Sinif is ZeminSinifi.Kum or ZeminSinifi.Cakil;
                double cm = p.Ayarlar.JetCapTablosu.UlasilabilirCm(p.Jet.Sistem, t.Spt, tum) * kalib;
                son.Satirlar.Add((t.Ad, a1, a2, t.Spt, cm));
                // Strict less-than means that on a tie, the earlier layer in list order stays
                // critical.
                if (cm < enUlasan) { enUlasan = cm; son.KritikTabaka = t.Ad; son.KritikUstKotM = a1; son.KritikAltKotM = a2; son.KritikN = t.Spt; }
            }
            // Skipping here keeps enUlasan from ever being stored as MaxValue.
            if (son.Satirlar.Count == 0) continue;

            son.EnKucukUlasilabilirCm = enUlasan;
            // Example with a smallest reachable diameter of 100 cm: a choice of 100 is Yeterli,
            // 110 is Sinirda (at most 115), and 120 is Riskli.
            son.Durum = son.SecilenCapCm <= enUlasan + 1e-9 ? CapBekcisiDurumu.Yeterli
                      : son.SecilenCapCm <= enUlasan * SinirdaKati + 1e-9 ? CapBekcisiDurumu.Sinirda
                      : CapBekcisiDurumu.Riskli;
            son.Mesaj = Mesaji(son, YeterliSistem(p, k));
            liste.Add(son);
        }
        return liste;
    }

    /// <summary>Bu kesite ulasabilen en kucuk sistem (Jet-1 &lt; Jet-2 &lt; Jet-3). Cikmazsa *null*.</summary>
    public static JetSistemi? YeterliSistem(ProjeModeli p, YerlesimKurali kural)
    {
        // Repeats Degerlendir's calibration fallback and interval normalisation, so both methods
        // agree on which layers a rule cuts.
        var a = p.Ayarlar;
        double kalib = a.JetCapKalibrasyon > 1e-9 ? a.JetCapKalibrasyon : 1.0;
        double capCm = kural.CapM * 100;
        double ust = Math.Max(kural.UstKotM, kural.AltKotM), alt = Math.Min(kural.UstKotM, kural.AltKotM);
        // Returns the first system in this order whose reachable diameter, at every overlapping
        // layer, is not below the chosen one.
        foreach (var sistem in new[] { JetSistemi.Jet1, JetSistemi.Jet2, JetSistemi.Jet3 })
        {
            bool yeter = true; bool vardi = false;
            foreach (var t in p.Zemin.Tabakalar)
            {
                double a1 = Math.Min(t.UstKotM, ust), a2 = Math.Max(t.AltKotM, alt);
                if (a1 - a2 <= 1e-6) continue;
                vardi = true;
                bool tum = t.Sinif is ZeminSinifi.Kum or ZeminSinifi.Cakil;
                if (a.JetCapTablosu.UlasilabilirCm(sistem, t.Spt, tum) * kalib < capCm - 1e-9) { yeter = false; break; }
            }
            // vardi keeps a rule that cuts no layer from returning Jet1. The result is null both
            // then and when even Jet3 falls short somewhere.
            if (vardi && yeter) return sistem;
        }
        return null;
    }

    // ---------- mesaj ----------

    private static string Mesaji(CapBekcisiSonucu s, JetSistemi? dahaBuyuk)
    {
        var sb = new StringBuilder();
        string sist = ZiDil.C(SistemAdi(s.Sistem));

        // The adequate case is one sentence. The other cases start with the critical layer's
        // details.
        if (s.Durum == CapBekcisiDurumu.Yeterli)
        {
            sb.Append(ZiDil.K(rn.sz.Jm(), s.KuralNo, sist, s.EnKucukUlasilabilirCm, s.SecilenCapCm));
            return sb.ToString();
        }

        sb.Append(ZiDil.K(rn.sz.JN(), s.KuralNo,
            s.KritikN, ZiDil.C(s.KritikTabaka), s.KritikUstKotM, s.KritikAltKotM,
            sist, s.EnKucukUlasilabilirCm));

        sb.Append(s.Durum == CapBekcisiDurumu.Sinirda
            ? ZiDil.K(rn.sz.JO(), s.SecilenCapCm)
            : ZiDil.K(rn.sz.Jn(), s.SecilenCapCm));

        if (s.Durum == CapBekcisiDurumu.Riskli)
        {
            sb.Append(rn.sz.Jo() + ZiDil.K(rn.sz.JP()));
            // A system is suggested only if it ranks above the current one in enum order.
            if (dahaBuyuk.HasValue && dahaBuyuk.Value > s.Sistem)
                sb.Append(rn.sz.Jp() + ZiDil.K(rn.sz.JQ(), ZiDil.C(SistemAdi(dahaBuyuk.Value))));
            sb.Append(rn.sz.Jp() + ZiDil.K(rn.sz.Jq(), s.EnKucukUlasilabilirCm));
            // When no system suffices, an extra sentence repeats the chosen diameter.
            if (dahaBuyuk == null)
                sb.Append(rn.sz.Jp() + ZiDil.K(rn.sz.JR(), s.SecilenCapCm));
        }
        sb.Append(rn.sz.Jo() + ZiDil.K(rn.sz.Jr()));
        return sb.ToString();
    }

    // ---------- kalibrasyon ----------

    /// <summary>Olculmus cap / tablo degeri oranlarinin geometrik ortalamasi. 0,5–2,0 araligina sikistirilir:
    /// kalibrasyon bir fudge faktorune donusmesin.</summary>
    public static KalibrasyonSonucu Kalibre(JetCapTablosu tablo, JetSistemi sistem, IEnumerable<KalibrasyonOlcumu> olcumler)
    {
        var s = new KalibrasyonSonucu();
        foreach (var o in olcumler)
        {
            // Zero measured or table diameters are skipped, which also keeps the ratio from
            // dividing by zero.
            if (o.OlculenCapCm < 1e-9) continue;
            double tablo0 = tablo.UlasilabilirCm(sistem, o.NSpt, o.IriDaneli);
            if (tablo0 < 1e-9) continue;
            s.Satirlar.Add((o.NSpt, o.IriDaneli, tablo0, o.OlculenCapCm, o.OlculenCapCm / tablo0));
        }
        if (s.Satirlar.Count == 0) { s.Notlar.Add(rn.sz.JS()); return s; }

        // 0,5–2,0 ARALIGINA SIKISTIRILIYOR; sikistirma olunca NOT dusuyoruz.
        s.HamKatsayi = Math.Exp(s.Satirlar.Average(x => Math.Log(x.KatsayisizCm)));
        // For example, a raw 2.4 becomes 2.0, and the note below records both values.
        s.Katsayi = Math.Clamp(s.HamKatsayi, 0.5, 2.0);
        s.Hesaplandi = true;

        if (Math.Abs(s.Katsayi - s.HamKatsayi) > 1e-9)
            s.Notlar.Add(OrtakDil.K(rn.sz.Js(), s.HamKatsayi, s.Katsayi));          // 0,5–2,0 sinir

        // uyarilar: az veri + buyuk sacilim
        if (s.Satirlar.Count < 3)
            s.Notlar.Add(OrtakDil.K(rn.sz.JT(), s.Satirlar.Count));                 // az veri
        // Spread is the largest ratio over the smallest. For example, 0.8 and 1.3 give 1.625,
        // which is above 1.5, so a note is added.
        double sacilim = s.Satirlar.Max(x => x.KatsayisizCm) / Math.Max(1e-9, s.Satirlar.Min(x => x.KatsayisizCm));
        if (s.Satirlar.Count >= 2 && sacilim > 1.5)
            s.Notlar.Add(OrtakDil.K(rn.sz.Jt()));                                   // buyuk sacilim
        return s;
    }

    /// <summary>
    /// Any value other than Jet1 and Jet2 maps to the third name.
    /// </summary>
    public static string SistemAdi(JetSistemi s) => s switch
    {
        JetSistemi.Jet1 => rn.sz.JU(),
        JetSistemi.Jet2 => rn.sz.Ju(),
        _ => rn.sz.JV(),
    };
}
