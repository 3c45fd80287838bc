using System.Globalization;
using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// Taşıma gücü KARARI — "Alınması önerilen taşıma gücü" — verinin bulunduğu TEK yer.
/// Hesaplanan değerlerden bir tavan türetir, mühendisin önerisini bu tavana göre denetler
/// ve rapor için değer ile karar cümlesini üretir.
/// </summary>
public static class OnerilenTasimaGucu
{
    /// <summary>
    /// Raporun alabileceği EN BÜYÜK değer: projede hesaplanmış her taşıma gücünün
    /// EN DÜŞÜĞÜ.
    ///
    /// <para>Adaylar: hesaplanan zemin taşıma gücü (<c>DesignResistance</c>), kaya taşıma gücü,
    /// presiyometre hesabı ve presiyometre profillerinin her biri.</para>
    /// </summary>
    public static decimal Tavan(ProjectData? project) => Tavan(project, project?.BearingCapacity.DesignResistance ?? 0m);

    /// <summary>
    /// Zemin değeri dışarıdan verilerek tavanı hesaplar.
    /// </summary>
    public static decimal Tavan(ProjectData? project, decimal zeminQt)
    {
        if (project is null) return 0m;

        var adaylar = new List<decimal>();
        // Non-positive values are skipped, so a result that was never calculated cannot become the
        // minimum.
        void Ekle(decimal q) { if (q > 0m) adaylar.Add(q); }

        Ekle(zeminQt);
        Ekle(project.Pressuremeter.DesignResistance);
        Ekle(project.RockBearing.DesignResistance);
        foreach (var profile in project.Pressuremeter.Profiles) Ekle(profile.DesignResistance);

        // Example: candidates 25, 18 and 30 give a ceiling of 18; with no positive candidate the
        // result is 0, which means "nothing calculated".
        return adaylar.Count == 0 ? 0m : adaylar.Min();
    }

    /// <summary>
    /// Önerilen değerin tavana göre denetimi. Kabul edilirse <c>Deger</c> önerilen değerdir;
    /// tavanın üstündeyse reddedilir ve <c>Deger</c> tavandır.
    /// </summary>
    public static OneriDenetimi Denetle(decimal tavan, decimal onerilen)
    {
        var tr = CultureInfo.CurrentCulture;
        // A non-positive proposal is rejected before the ceiling is looked at.
        if (onerilen <= 0m)
            return new OneriDenetimi(false, 0m,
                "Önerilen taşıma gücü sıfır ya da negatif olamaz.");

        if (tavan <= 0m)
            return new OneriDenetimi(false, 0m,
                "Projede HENÜZ hesaplanmış bir tasarım taşıma gücü yok. Önce taşıma gücünü " +
                "hesaplayın; öneri hesabın üstüne kurulur, yerine geçmez.");

        // Allows 0.0005 of rounding slack: with a ceiling of 18, a proposal of 18.0004 is still
        // accepted.
        if (onerilen > tavan + 0.0005m)
            return new OneriDenetimi(false, tavan,
                $"Önerilen değer ({onerilen.ToString("0.##", tr)} t/m²), hesaplanan " +
                $"tasarım taşıma gücünün ({tavan.ToString("0.##", tr)} t/m²) ÜSTÜNDE. " +
                "Hesabın üstüne çıkılamaz. Kapasiteyi DÜŞÜRMEK serbesttir; yükseltmek için " +
                "hesabın kendisi değişmelidir.");

        return new OneriDenetimi(true, onerilen, string.Empty);
    }

    /// <summary>
    /// Raporda kullanılacak değer. Öneri kabul edilmemişse hesaplanan tavan verilir.
    /// </summary>
    public static decimal RaporDegeri(ProjectData project) => RaporDegeri(project, project?.BearingCapacity.DesignResistance ?? 0m);

    /// <summary>
    /// A null project reaches Tavan and yields 0, and the null check below then returns that 0.
    /// </summary>
    public static decimal RaporDegeri(ProjectData project, decimal zeminQt)
    {
        var tavan = Tavan(project, zeminQt);
        var carpisim = project?.BearingCapacity;
        if (carpisim is null || !carpisim.OneriKullan) return tavan;

        var sonuc = Denetle(tavan, carpisim.OnerilenTm2);
        // Kabul edilmemiş öneri yerine hesaplanan tavan kullanılır.
        return sonuc.Kabul ? sonuc.Deger : tavan;
    }

    /// <summary>
    /// Rapor bölümündeki MÜHENDİS karar cümlesi.
    /// </summary>
    public static string Cumle(ProjectData? project) => Cumle(project, project?.BearingCapacity.DesignResistance ?? 0m);

    public static string Cumle(ProjectData? project, decimal zeminQt)
    {
        var tr = CultureInfo.CurrentCulture;
        var tavan = Tavan(project, zeminQt);
        // Tavan returns 0 for a null project, so past this line the project is known to be
        // non-null.
        if (tavan <= 0m) return string.Empty;

        var carpisim = project!.BearingCapacity;
        if (!carpisim.OneriKullan) return string.Empty;
        var sonuc = Denetle(tavan, carpisim.OnerilenTm2);

        // Reddedilen öneri — raporda hesaplanan değer kullanılır.
        if (!sonuc.Kabul)
            return $"Müellifin önerdiği taşıma gücü değeri KABUL EDİLMEDİ ({sonuc.Mesaj}) — raporda hesaplanan değer kullanılmıştır.";

        var fark = tavan - sonuc.Deger;
        // A difference within the same 0.0005 slack is reported as equal to the calculation.
        if (fark <= 0.0005m)
            return $"Alınması önerilen taşıma gücü {sonuc.Deger.ToString("0.##", tr)} t/m²'dir; hesaplanan tasarım dayanımıyla aynıdır.";

        // Example: a ceiling of 20 and an accepted 15 give a difference of 5, which is 25% lower.
        var yuzde = tavan > 0m ? (fark / tavan) * 100m : 0m;
        var gerekce = string.IsNullOrWhiteSpace(carpisim.OneriGerekce)
            ? string.Empty
            : " Gerekçe: " + carpisim.OneriGerekce.Trim();

        return
            $"HESAPLANAN tasarım taşıma gücü {tavan.ToString("0.##", tr)} t/m²'dir. " +
            $"MÜELLİF, alınması önerilen değeri {sonuc.Deger.ToString("0.##", tr)} t/m² olarak " +
            $"belirlemiştir (%{yuzde.ToString("0.#", tr)} daha düşük). " +
            "Bu bir mühendislik kararıdır; taşıma gücü hesabı değişmemiştir." + gerekce;
    }
}
