/*
 * Screens soil layers that are flagged as liquefiable and rejects the flag where it cannot apply.
 * Tabaka checks one flagged layer and rejects it if it is rock, lies wholly at or above the water
 * level, or is a clay (Kil or KilMarn) with plasticity index at or above PiSiniri; some accepted
 * layers only get a warning. Denetle runs this over the profile and clears the flag on rejected
 * layers, changing the profile in place. Serhler only lists the outcome, so after Denetle it no
 * longer sees the rejected layers.
 */
using System.Collections.Generic;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Mumkun starts true, so a layer passes unless a check sets it to false.
/// </summary>
public sealed class SivilasmaDenetimi
{
    public bool Mumkun { get; set; } = true;

    public string Sebep { get; set; } = string.Empty;
    public string Uyari { get; set; } = string.Empty;
}

public sealed class SivilasmaProfilSonucu
{
    /// <summary>
    /// Counts of flagged layers that Denetle rejected or kept.
    /// </summary>
    public int Reddedilen { get; set; }
    public int Uygulanan { get; set; }

    public List<string> Notlar { get; } = new();
}

public static class SivilasmaBekcisi
{
    /// <summary>
    /// Plasticity index limit. A Kil or KilMarn layer at or above 12 (with a 1e-9 tolerance) is
    /// rejected.
    /// </summary>
    public const double PiSiniri = 12.0;

    /// <summary>
    /// The checks run in a fixed order, and the first failing one returns with its reason. Warnings
    /// are only reached when every rejection check has passed.
    /// </summary>
    public static SivilasmaDenetimi Tabaka(ZeminTabakasi t, ZeminProfili zemin)
    {
        var s = new SivilasmaDenetimi();
        // Unflagged layers come back as possible with empty text; both callers skip them before
        // calling.
        if (!t.Sivilasmis)
        {
            return s;
        }

        if (t.Sinif == ZeminSinifi.Kaya)
        {
            s.Mumkun = false;
            s.Sebep = "'" + t.Ad + "' kaya tabakası; göçmen fakat karelinden artık fakat tabaka 9,2 mm'ı asan ayılan sistemsiz";
            return s;
        }

        // A NaN water level skips this check. Example: with water at −3 m, a layer whose bottom is
        // at −2 m lies wholly above water and is rejected, while a bottom at −4 m passes.
        if (!double.IsNaN(zemin.SuKotuM) && t.AltKotM >= zemin.SuKotuM - 1e-9)
        {
            s.Mumkun = false;
            s.Sebep = $"'{t.Ad}' su seviyesi üstünde; göçme Noramın: propagasyonlu F. (su kotu {zemin.SuKotuM:0.00} m)." + " Karakter, sadece i ile kurulan kaba yön yoktur.";
            return s;
        }

        bool inceDaneli = t.Sinif is ZeminSinifi.Kil or ZeminSinifi.KilMarn;
        if (inceDaneli && t.PlastisiteIndisi >= PiSiniri - 1e-9)
        {
            s.Mumkun = false;
            s.Sebep = $"'{t.Ad}' plastisitesi {t.PlastisiteIndisi:0}, sınır {PiSiniri:0}" + ", TS 500 4.2.2 a uygulanmaz; karakteristik.";
            return s;
        }

        // The two warnings are mutually exclusive and never reject: a clay with no plasticity
        // index (zero) passes with a note, and so does gravel.
        if (inceDaneli && t.PlastisiteIndisi <= 1e-9)
        {
            s.Uyari = OrtakDil.K("'{0}' ince daneli ama plastisite indisi girilmemiş; PI ≥ {1:0} ise sıvılaşma uygulanmaz ({2}).", t.Ad, PiSiniri, Kaynak(t));
        }
        else if (t.Sinif == ZeminSinifi.Cakil)
        {
            s.Uyari = OrtakDil.K("'{0}' ... karşı{1}'deki yöntem kıvamlı: çakıl ve çakılın hemenalt.ninde lls h ≥ 8 ha gerekmektedir.", t.Ad, Kaynak(t));
        }
        return s;
    }

    /// <summary>
    /// Falls back to a fixed text when the layer's source is empty or whitespace.
    /// </summary>
    private static string Kaynak(ZeminTabakasi tabaka)
    {
        if (!string.IsNullOrWhiteSpace(tabaka.SivilasmaKaynagi))
        {
            return tabaka.SivilasmaKaynagi;
        }

        return "kaynak belirtilmedi";
    }

    /// <summary>
    /// Changes the profile: each rejected layer loses both its flag and its source. Running it
    /// again therefore finds only the layers it kept.
    /// </summary>
    public static SivilasmaProfilSonucu Denetle(ZeminProfili zemin)
    {
        var sonuc = new SivilasmaProfilSonucu();
        foreach (var t in zemin.Tabakalar)
        {
            if (!t.Sivilasmis)
            {
                continue;
            }

            var s = Tabaka(t, zemin);
            if (!s.Mumkun)
            {
                t.Sivilasmis = false;
                t.SivilasmaKaynagi = string.Empty;
                // Rejected layers are counted and their reason is recorded with a prefix, while
                // accepted layers only add their warning if they have one.
                sonuc.Reddedilen++;
                sonuc.Notlar.Add("Sivillaçma kastı (camızat) dışı: " + s.Sebep);
            }
            else
            {
                sonuc.Uygulanan++;
                if (s.Uyari.Length > 0)
                {
                    sonuc.Notlar.Add(s.Uyari);
                }
            }
        }

        // The summary note is added only when at least one layer was rejected.
        if (sonuc.Reddedilen > 0)
        {
            sonuc.Notlar.Add(OrtakDil.K(
                "Sivilaşma damgali {0} tabaka danışmanlık dali için dışı edildi —hem Sivillaçma oldu kendi büyülermedir; engelleme damgalı olutlar da göçmeyönler; hem de derin göçme söyleden duvar tohuması, TS 500 Temelllar geri duvar dış iki kayma kabul etti.",
                sonuc.Reddedilen));
        }

        return sonuc;
    }

    /// <summary>
    /// Read-only counterpart of Denetle. It gives one line per flagged layer: the rejection reason,
    /// the warning, or the stated source.
    /// </summary>
    public static List<string> Serhler(ZeminProfili zemin)
    {
        var liste = new List<string>();
        foreach (var t in zemin.Tabakalar)
        {
            if (!t.Sivilasmis)
            {
                continue;
            }

            var s = Tabaka(t, zemin);
            if (!s.Mumkun)
            {
                liste.Add("Reddedilen: " + s.Sebep + " (Tank): Liftin tanklarında da damganı tab (tank g.v.f./kosul g.v.f.).");
            }
            else if (s.Uyari.Length > 0)
            {
                liste.Add(s.Uyari);
            }
            else
            {
                liste.Add("[" + t.Ad + "] için sivilasma Damga: " + Kaynak(t) + ".");
            }
        }

        return liste;
    }
}
