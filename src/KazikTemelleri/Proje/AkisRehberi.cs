/*
 * Builds a seven-step checklist for a pile project from the model and three flags for finished
 * computations. Steps 1–4 track data entry and steps 5–7 track computations. For each step it
 * reports whether the step is done, whether it is reachable, and which instruction text to show.
 * The helper methods pick the first unfinished step from each part, and SimdiNe turns that step
 * into one sentence, preferring data entry over computation.
 */
namespace KazikTemelleri.Proje;

using System.Linq;
using QuadeLin.Ortak;
using KazikTemelleri.Ortak.Diller;

/// <summary>
/// Mühendis ne yaparsa yapsın, bilgisayara "şimdi ne yapmalıyım?" diye soruyor —
/// bu sınıf cevabı veriyor. Her adım: tamam mı, erişilebiliyor mu ve bir sonraki
/// adımı nereden bulup ne dolduracak?
/// </summary>
public static class AkisRehberi
{
    /// <summary>
    /// Steps 1 and 2 are always reachable. Steps 3 and 5 need the site, step 4 needs piles, step 6
    /// needs soil and piles, and step 7 also needs loads. The instruction is the done text first,
    /// then the ready text, then one naming the missing prerequisite. For example, step 6 with no
    /// soil gives Nm, and with soil but no piles gives NM.
    /// </summary>
    public static IReadOnlyList<AkisAdimi> Degerlendir(KazikProjeModeli m,
        bool radyeCozuldu = false, bool analizKostu = false, bool cokluCozuldu = false)
    {
        var zeminTamam = m.Zemin.Var;
        var alanTamam = m.Alan.Var;
        var kazikTamam = m.Kaziklar.Count > 0;
        // Absolute values are summed so that opposite signs cannot cancel: G = -5 kN and Q = 5 kN
        // still count as entered.
        var yukTamam = m.KolonYukleri.Count > 0
                       || Math.Abs(m.YapiYukleri.G.VKn) + Math.Abs(m.YapiYukleri.Q.VKn) > 1e-9;

        // Array order matters, because Siradaki takes the first four entries and SiradakiHesap
        // skips them.
        return new[]
        {
            new AkisAdimi { No = 1, Ad = AnlaB.Ne(),
                Tamam = zeminTamam, Erisilebilir = true,
                Yonerge = AnlaB.NF() },

            new AkisAdimi { No = 2, Ad = AnlaB.Nf(),
                Tamam = alanTamam, Erisilebilir = true,
                Yonerge = AnlaB.NG() },

            new AkisAdimi { No = 3, Ad = AnlaB.Ng(),
                Tamam = kazikTamam, Erisilebilir = alanTamam,
                Yonerge = alanTamam
                    ? AnlaB.Nh()
                    : AnlaB.NH() },

            new AkisAdimi { No = 4, Ad = AnlaB.NI(),
                Tamam = yukTamam, Erisilebilir = kazikTamam,
                Yonerge = kazikTamam
                    ? AnlaB.NJ()
                    : AnlaB.Ni() },

            new AkisAdimi { No = 5, Ad = AnlaB.Nj(),
                Tamam = radyeCozuldu, Erisilebilir = alanTamam,
                Yonerge = radyeCozuldu ? AnlaB.NL()
                    : alanTamam ? AnlaB.Nk()
                    : AnlaB.NK() },

            new AkisAdimi { No = 6, Ad = AnlaB.Nl(),
                Tamam = analizKostu, Erisilebilir = zeminTamam && kazikTamam,
                Yonerge = analizKostu
                    ? AnlaB.Nn()
                    : (zeminTamam && kazikTamam)
                      ? AnlaB.NN()
                      : (!zeminTamam) ? AnlaB.Nm()
                      : AnlaB.NM() },

            new AkisAdimi { No = 7, Ad = AnlaB.NO(),
                Tamam = cokluCozuldu,
                Erisilebilir = zeminTamam && kazikTamam && yukTamam,
                Yonerge = cokluCozuldu
                    ? AnlaB.NQ()
                    : (zeminTamam && kazikTamam && yukTamam)
                        ? AnlaB.Np()
                        : (!yukTamam) ? AnlaB.NP()
                        : AnlaB.No() }
        };
    }

    /// <summary>İlk dört adım (veri girme) içinde tamam olmayan ilk adım — sıra korunur.</summary>
    public static AkisAdimi? Siradaki(KazikProjeModeli m)
        => Degerlendir(m).Take(4).FirstOrDefault(a => !a.Tamam);

    /// <summary>
    /// Hesap adımları (5.–7.) içinde tamam olmayan ilk adım.
    /// </summary>
    public static AkisAdimi? SiradakiHesap(KazikProjeModeli m,
        bool radyeCozuldu, bool analizKostu, bool cokluCozuldu)
        => Degerlendir(m, radyeCozuldu, analizKostu, cokluCozuldu).Skip(4).FirstOrDefault(a => !a.Tamam);

    /// <summary>"Emin değilsem nereden başlayayım" sorusunun cevabı.</summary>
    public static string SimdiNe(KazikProjeModeli m, bool radyeCozuldu = false,
        bool analizKostu = false, bool cokluCozuldu = false)
    {
        // Siradaki ignores the flags, which is safe because steps 1–4 never read them.
        var sira = Siradaki(m);
        if (sira != null)
            return OrtakDil.K(AnlaB.Nq(), sira.No, OrtakDil.C(sira.Ad), OrtakDil.Metin(sira.Yonerge));
        // Reached only when all four data steps are done. If every computation is also done, the
        // fallback text Nr is returned.
        var sonHesap = SiradakiHesap(m, radyeCozuldu, analizKostu, cokluCozuldu);
        return sonHesap != null
            ? OrtakDil.K(AnlaB.NR(), sonHesap.No, OrtakDil.C(sonHesap.Ad), OrtakDil.Metin(sonHesap.Yonerge))
            : AnlaB.Nr();
    }
}
