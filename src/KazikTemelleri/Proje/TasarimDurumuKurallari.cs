using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Proje;

/// <summary>
/// Tasarım durumuna göre uyarlanmış zemin profili, kapatılan/açık kalan işaret sayıları ve açıklayıcı notlar.
/// </summary>
public sealed class DurumZeminiSonucu
{
    /// <summary>Tasarımda kullanılacak (gerektiğinde uyarlanmış) zemin profili kopyası.</summary>
    public ZeminProfili Profil { get; set; } = new ZeminProfili();
    /// <summary>Etkin davranış.</summary>
    public TasarimDurumu Etkin { get; set; }
    public List<string> Notlar { get; } = new();
    public int KapatilanSivilasma { get; set; }
    public int KapatilanNegatif { get; set; }
    public int AcikSivilasma { get; set; }
    public int AcikNegatif { get; set; }
}

/// <summary>
/// Tasarım durumu kuralları: Statik tasarımda “sıvılaşmış” işaretleri, Sadece deprem tasarımında
/// “negatif sürtünme” işaretleri profilin kopyasında kapatılır; diğer durumlarda işaretler korunur.
/// </summary>
public static class TasarimDurumuKurallari
{
    /// <summary>
    /// Any value not listed here, Otomatik included, is shown as "Otomatik".
    /// </summary>
    public static string Ad(this TasarimDurumu d) => d switch
    {
        TasarimDurumu.Statik => "Statik",
        TasarimDurumu.Deprem => "Sadece deprem",
        TasarimDurumu.Ikisi => "Statik + Deprem",
        _ => "Otomatik"
    };

    /// <summary>Otomatik seçimi senaryodan türetir (deprem yoksa Statik, aksi halde Deprem); diğer seçimler aynen döner.</summary>
    public static TasarimDurumu Turet(TasarimDurumu secim, KazikSenaryo senaryo)
    {
        // Only DepremYokStatik yields Statik. Every other scenario yields Deprem, so Otomatik
        // never comes back from this method.
        if (secim == TasarimDurumu.Otomatik)
            return senaryo == KazikSenaryo.DepremYokStatik ? TasarimDurumu.Statik : TasarimDurumu.Deprem;
        return secim;
    }

    /// <summary>
    /// Profilin bir kopyasını verilen tasarım davranışına göre uyarlar ve yapılanları notlara yazar;
    /// kaynak profil değiştirilmez.
    /// </summary>
    public static DurumZeminiSonucu Uygula(ZeminProfili kaynak, TasarimDurumu etkin, bool turetildi = false)
    {
        // Work only on a copy, so the caller's profile keeps its raw flags. Every change below
        // touches s.Profil alone.
        var s = new DurumZeminiSonucu { Etkin = etkin, Profil = kaynak.Kopyala() };
        foreach (var t in s.Profil.Tabakalar)
        {
            if (t.Sivilasmis)
            {
                // The liquefied flag is cleared only for Statik. Deprem, Ikisi and Otomatik keep
                // it, and it is counted as open.
                if (etkin == TasarimDurumu.Statik) { t.Sivilasmis = false; s.KapatilanSivilasma++; }
                else s.AcikSivilasma++;
            }
            if (t.NegatifSurtunme)
            {
                // The negative-friction flag is cleared only for Deprem. Statik, Ikisi and
                // Otomatik keep it open.
                if (etkin == TasarimDurumu.Deprem) { t.NegatifSurtunme = false; s.KapatilanNegatif++; }
                else s.AcikNegatif++;
            }
        }
        var baslik = "Tasarım durumu: " + etkin.Ad() + (turetildi ? " (senaryodan türedi)" : "") + ".";
        var parcalar = new List<string>();
        if (s.KapatilanSivilasma > 0)
            parcalar.Add($"{s.KapatilanSivilasma} zemin tabakasındaki “sıvılaşmış” işareti kapatıldı (deprem merkezi bu tasarımda sıvılaşma davranışı kullanmaz)");
        if (s.KapatilanNegatif > 0)
            parcalar.Add($"{s.KapatilanNegatif} tabakadaki “negatif sürtünme yaşanıyor” işareti kapatıldı (negatif sürtünme yalnız Statik tasarımda aktarılır)");
        if (s.AcikSivilasma > 0)
            parcalar.Add($"{s.AcikSivilasma} sıvılaşmış tabaka (ham profilden) kullanılıyor");
        if (s.AcikNegatif > 0)
            parcalar.Add($"{s.AcikNegatif} negatif sürtünme işaretli tabaka (ham profilden) kullanılıyor");
        // This ensures the summary sentence always has at least one part, even when no layer is
        // flagged.
        if (parcalar.Count == 0) parcalar.Add("zemin profilinde bu davranışla ilgili işaretli tabaka yok");
        s.Notlar.Add(baslik + " " + string.Join("; ", parcalar) + ".");
        // This extra note is added only when Ikisi keeps both kinds of flag open at the same time.
        if (etkin == TasarimDurumu.Ikisi && s.AcikSivilasma > 0 && s.AcikNegatif > 0)
            s.Notlar.Add(OrtakDil.K("“Statik + Deprem”: her senede (st) aynı fiziksel tabakaları kullanır; sütun değeri (ör. qs) aynı kalır, durum sütununda “Statik / Deprem”. Statik yön ك formülüyle bir kez hesaplanır (tekrar eden P/L adımı elenir) ve aynı tasarım (st) düzlemine (dk-ogg-at) çizilir."));
        // This is written whenever the copy differs from the source profile.
        if (s.KapatilanSivilasma > 0 || s.KapatilanNegatif > 0)
            s.Notlar.Add(OrtakDil.K("Ham zemin profilindeki işaretler bu tasarımın davranışıyla uyumlu olmadığı için etkin kopyada değiştirildi; ham profil, mod varyantları ve şartname dökümü korunur (izlenebilirlik)."));
        return s;
    }
}
