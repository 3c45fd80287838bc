/*
 * Turns stored reinforced-concrete wall check verdicts into one guard finding for the whole
 * project. BetonarmeDenetimKaydi is the verdict record, and Defter creates the store tied to the
 * design input signature. Bulgu reads that store once per section to sort each section into
 * missing, stale, clean or risky, and takes the severity and message from those counts. It then
 * walks the sections again to build one table row each. Bulgu only reads the store and never
 * writes to it.
 */
using QuadeLin.Ortak;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.Bekci;

/// <summary>Yeterlilik kaydı; cephe damgasına yapışık.</summary>
public sealed record BetonarmeDenetimKaydi(bool Yeterli, IReadOnlyList<string> Bulgular, DateTime Zaman)
{
    /// <summary>
    /// Passing verdict with no findings, stamped with local time from DateTime.Now.
    /// </summary>
    public static BetonarmeDenetimKaydi Yeterliyse() =>
        new(true, Array.Empty<string>(), DateTime.Now);

    /// <summary>
    /// Failing verdict; ToList takes a snapshot of the findings, so later changes to the passed
    /// sequence do not reach the record.
    /// </summary>
    public static BetonarmeDenetimKaydi Yetersiz(IEnumerable<string> bulgular) =>
        new(false, bulgular.ToList(), DateTime.Now);
}

public static class BetonarmeBekcisi
{
    /// <summary>Beton arme denetim kayıtları için tasarım damgasına bağlı defter.</summary>
    public static StampedResultStore<BetonarmeDenetimKaydi> Defter() =>
        new(InputSignature.Design);

    public static BekciBulgusu Bulgu(ProjectModel project, StampedResultStore<BetonarmeDenetimKaydi> defter)
    {
        ArgumentNullException.ThrowIfNull(project);
        ArgumentNullException.ThrowIfNull(defter);
        var riskli = new List<(ShoringSection Section, BetonarmeDenetimKaydi Kayit)>();
        var eksik = new List<ShoringSection>();
        var eski = new List<ShoringSection>();
        int temiz = 0;

        foreach (var section in project.Sections)
        {
            // A section with no stored record counts as missing, and one whose record is not
            // current for the project counts as stale. Both checks come before the verdict, so a
            // failing but stale record is reported as skipped, not as risk.
            var kayit = defter.Get(section);
            if (kayit is null)
            {
                eksik.Add(section);
                continue;
            }

            bool guncel = defter.IsCurrent(project, section);
            if (!guncel)
            {
                eski.Add(section);
                continue;
            }

            if (kayit.Yeterli)
            {
                temiz++;
            }
            else
            {
                riskli.Add((section, kayit));
            }
        }

        // Severity goes by priority. Any current failing section gives Kritik. Otherwise any
        // missing or stale section, or a project with no sections, gives Bilgi. Only when every
        // section is current and passing is it Normal. Example: sections A (no record), B and C
        // (current, passing) give Bilgi.
        var seviye = riskli.Count > 0
            ? BekciSeviyesi.Kritik
            : eksik.Count > 0 || eski.Count > 0
                ? BekciSeviyesi.Bilgi
                : project.Sections.Count == 0
                    ? BekciSeviyesi.Bilgi
                    : BekciSeviyesi.Normal;

        // The Normal guard always holds here, since Normal is reached only with all three lists
        // empty. Every Bilgi case falls through to AtlamaMesaji, which for the example above lists
        // "Hesaplanmamış: A" and "Güncel ve temiz: 2 cephe".
        string bulgu = seviye switch
        {
            BekciSeviyesi.Normal when riskli.Count == 0 && eksik.Count == 0 && eski.Count == 0 =>
                $"{temiz} cephe beton arme denetiminden temiz geçti",
            BekciSeviyesi.Kritik =>
                "Beton arme: " + $"{riskli.Count} cephede beton arme duvar kesit denetimini geçemiyor: " + string.Join("; ", riskli.Select(x => "Cephe " + x.Section.Name)) + " — ayrıntı tabloda",
            _ => AtlamaMesaji(project, eksik, eski, temiz),
        };

        var result = new BekciBulgusu { Baslik = "Beton arme denetimi", Seviye = seviye, Mesaj = bulgu };
        result.Serh = "Denetim, ana boyutlandırma ve varsa ikincil-destek boyunca duvar gövdesi kesiti için ayrı ayrı yapılır. Kırık ana destek veya eksik etriye donatı varsa kart atlanır";
        if (seviye == BekciSeviyesi.Kritik)
        {
            result.Oneriler.Add("Risk dökümünden hangi duvar boyunca adım bırakılacağını saptayın; kart doğrulama/otomatik deneme boyunca donatı artırın");
            result.Oneriler.Add("Yeterli olmayan kesit/donatı ile poz üretmeyin; BetonarmeWallCalculation.DesignAuto sonucu verilen Ast'i ve düzeni alın");
            result.Oneriler.Add("Kirli damgada hesap yapılmaz — önce parametre değiştirip Denetle");
            result.Oneriler.Add("Derin kazımlarda SNLL/Dikdörtgen Tekne korhan; A. AA. Rijit Perde duvar kılıfına alın — PK6 palplans geçmez");
            result.Oneriler.Add("Tasarım hatasına ve tüm kazımlara duvar üst-guncellik ile tüm kissade perde donatısı doğrulanmalıdır");
        }

        // The second pass builds one row per section in project order. It repeats the missing,
        // stale and verdict order of the first pass, so each row's status matches the counts.
        result.Basliklar.AddRange(new[] { "Cephe", "Durum", "Denetim/neden (varsa)" });
        foreach (var section in project.Sections)
        {
            var kayit = defter.Get(section);
            string durum, neden;
            if (kayit is null)
            {
                durum = "Atlandı"; neden = "Hesapta değer girilmemiş, tasarım damgası yok";
            }
            else if (!defter.IsCurrent(project, section))
            {
                durum = "Atlandı"; neden = "Değer değişmiş, denetim boyu";
            }
            else if (kayit.Yeterli)
            {
                durum = "Temiz"; neden = "Kesit, donatı ve düzen önkoşulunda sayacılmışlığın öngörülerinin üzerine geçti";
            }
            else
            {
                // A failing record's own findings are joined into the reason; a fallback text is
                // used when it carries none.
                durum = "Risk"; neden = kayit.Bulgular.Count > 0 ? string.Join("; ", kayit.Bulgular) : "Kesit, donatı veya düzen yetersiz";
            }

            // The row flag is true only for current failing sections, the same ones counted as
            // risky above.
            result.Satirlar.Add(new BekciSatiri(new[] { section.Name, durum, neden },
                kayit is not null && defter.IsCurrent(project, section) && !kayit.Yeterli));
        }

        return result;
    }

    private static string AtlamaMesaji(ProjectModel project, List<ShoringSection> eksik, List<ShoringSection> eski, int temiz)
    {
        // Reached only at Bilgi severity. With at least one section there is then at least one
        // missing or stale name, so the parts list is never empty.
        if (project.Sections.Count == 0)
        {
            return "Kesit yok — beton arme denetimi uygulanacak cephe yok";
        }

        var parcalar = new List<string>();
        if (eksik.Count > 0)
        {
            parcalar.Add("Hesaplanmamış: " + string.Join(", ", eksik.Select(x => x.Name)));
        }

        if (eski.Count > 0)
        {
            parcalar.Add("Hesap bayat: " + string.Join(", ", eski.Select(x => x.Name)));
        }

        if (temiz > 0)
        {
            parcalar.Add($"Güncel ve temiz: {temiz} cephe");
        }

        return "Beton arme denetimi atlandı: " + string.Join("; ", parcalar) + " — Denetle ile güncelleyin";
    }
}
