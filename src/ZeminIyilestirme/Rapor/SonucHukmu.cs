/*
 * Builds a one-sentence verdict for a project by running separate checks chosen by the improvement
 * method: liquefaction, column body structure, final bearing and settlement, column stress share,
 * DSM shock energy, and injection suitability with Vs target. Failed conditions go into
 * Saglanmayanlar, checks that could not run go into Yapilamayanlar, and bearing capacity below the
 * structure load goes into Uyarilar. The text is then built from those three lists. KolonPayi is
 * shared by Kur and KolonPayiMetni. Numbers use OrtakDil.Kultur when the app is in English and
 * tr-TR otherwise.
 */
using System.Globalization;
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Iyilestirme;
using ZeminIyilestirme.Rapor;

namespace ZeminIyilestirme.Rapor;

/// <summary>Bağımsız denetimlerin tek cümlelik sonuç hükmü. Sağlanmayan koşullar, yapılamayan
/// denetimler ve uyarılar ayrı listelerde toplanır; hüküm metni bunlardan kurulur.</summary>
public static class SonucHukmu
{
    /// <summary>
    /// Cached Turkish culture, used for number formatting whenever the app language is not English.
    /// </summary>
    static readonly System.Globalization.CultureInfo turkce = System.Globalization.CultureInfo.GetCultureInfo("tr-TR");
    /// <summary>
    /// With tr-TR, a value of 20.5 formatted with "0.0" gives "20,5".
    /// </summary>
    static CultureInfo SayiKulturu() { return OrtakDil.IngilizceMi ? OrtakDil.Kultur : turkce; }
    /// <summary>
    /// Passes the Turkish source message and its arguments to OrtakDil.K, which returns the text
    /// used in the verdict.
    /// </summary>
    static string K(string m, params object[] p) { return OrtakDil.K(m, p); }
    /// <summary>
    /// Prefixes each item with its 1-based position and joins with "; ", so ["a","b"] gives "1-a;
    /// 2-b", and an empty list gives an empty string.
    /// </summary>
    internal static string Numarala(List<string> liste) { return string.Join("; ", liste.Select(delegate(string x, int i) { return $"{i + 1}-{x}"; })); }
    public static SonucHukmuSonucu Kur(ProjeModeli p)
    {
        var sonuc = new SonucHukmuSonucu();
        // Without columns or soil data no check runs and Degerlendirildi stays false, so
        // SonucHukmuSonucu.Uygun is false even though both lists are empty.
        if (p.Kolonlar.Count == 0 || !p.Zemin.Var)
        {
            sonuc.Metin = K("Henüz elemanı veya zemin verisi bulunmayan bir çalışma.");
            return sonuc;
        }
        sonuc.Degerlendirildi = true;
        // These locals are the result's own lists, so every Add below writes directly into the
        // returned object.
        var nedenler = sonuc.Saglanmayanlar;
        var bosluklar = sonuc.Yapilamayanlar;

        var sivi = Sivilasma.Hesapla(p);
        // A reason is added only when the check ran, Kg could be evaluated, and the result is not
        // sufficient. If nothing remains inside the zone but some remains outside, the coverage
        // message is chosen; otherwise the maximum remaining liquefaction is reported.
        if (sivi.Denetlendi && !sivi.KgIleDegerlendirilemez && !sivi.Yeterli)
        {
            nedenler.Add(sivi.KalanIceride == 0 && sivi.KalanDisarida > 0
                ? K("şişirme bölgesi kalın tabaka kalınlığını kapsamıyor (iç: 0, dış: {0})", sivi.KalanDisarida)
                : K("bakım sınırı üstünde potansiyel sıvılaşma var (en fazla {0})", sivi.KalanSivilasma));
        }
        // A missing profile counts as a check that could not be done only for methods other than
        // injection.
        if (!sivi.Denetlendi && p.Yontem != IyilestirmeYontemi.Enjeksiyon)
            bosluklar.Add(K("donma ve zaman hesabı için geoteknik rapordaki zemin profili girilmelidir"));

        // Only JetGrout and Dsm get the column body check, which uses the liquefaction result
        // computed above.
        switch (p.Yontem)
        {
            case IyilestirmeYontemi.JetGrout:
            case IyilestirmeYontemi.Dsm:
                var ky = KolonYapisalKontrol.Hesapla(p, sivi);
                if (ky.Hesaplandi && !ky.Yeterli)
                    nedenler.Add(K("kolon gövdesi µN eşiğini sağlamıyor ({0} kolon)", ky.CatlayanAdet));
                break;
        }

        if (p.Yontem != IyilestirmeYontemi.Enjeksiyon)
        {
            var fz = FinalZemin.Hesapla(p);
            if (fz.Hesaplandi)
            {
                // The 1e-9 tolerances skip the warning when no structure load is given. Dividing
                // by 9.807 turns kPa into t/m², so 196.14 kPa prints as 20.0. This is a warning,
                // not a failure, so Uygun is unaffected.
                if (p.YapiYukuKpa > 1e-9 && fz.FinalTasimaKpa + 1e-9 < p.YapiYukuKpa)
                    sonuc.Uyarilar.Add(K("final taşıma gücü yapı yükünün altında ({0} t/m² < {1} t/m²)",
                        (fz.FinalTasimaKpa / 9.807).ToString("0.0", SayiKulturu()),
                        (p.YapiYukuKpa / 9.807).ToString("0.0", SayiKulturu())));
                // The allowed settlement is stored in mm and divided by 10 for cm, so 50 mm prints
                // as 5.0.
                if (fz.OturmaSinirAsildi)
                    nedenler.Add(K("final oturma {0} cm sınırı aşıyor ({1} cm)", fz.FinalOturmaCm.ToString("0.0", SayiKulturu()), (p.Ayarlar.IzinVerilenToplamOturmaMm / 10.0).ToString("0.0", SayiKulturu())));
            }
            else
                bosluklar.Add(K("taşıma gücü ve oturma hesabı için zemin profili (brirevio) girilmelidir"));

            var pay = KolonPayi(p);
            // Column stress over capacity is a failure only when limiting by column capacity is
            // turned off; when it is on, KolonPayiMetni reports the option frozen to R1 instead.
            if (pay != null && pay.KolonPayiKapasiteyiAsiyor && !p.Ayarlar.NKolonKapasitesiyleSinirlansin)
                nedenler.Add(K("beton kolon gerilmesi µN eşiğini aşıyor"));
        }

        if (p.Yontem == IyilestirmeYontemi.Dsm)
        {
            var enerji = DsmEnerji.Degerlendir(p);
            if (enerji.Hesaplandi && !enerji.Yeterli)
                nedenler.Add(K("aktarılan şok enerjisi hedefin gerisinde"));
        }

        if (p.Yontem == IyilestirmeYontemi.Enjeksiyon)
        {
            if (EnjeksiyonUygunluk.Degerlendir(p).Durum == UygunlukDurumu.Uygunsuz)
                nedenler.Add(K("zemin enjeksiyona uygun değil — karışık sütunlar gösterilmemektedir (§4.4)"));
            var vsh = VsHedefi.Hesapla(p);
            if (vsh.GosterilemezVar)
                nedenler.Add(K("bazı katmanlarda enjeksiyon sonrası Vs1* hedeflenen değere ulaşamıyor"));
        }

        // Failures come first, and any unperformable checks follow after "Ayrıca". With only gaps
        // the verdict is inconclusive, and with neither list filled the pass sentence is used.
        if (nedenler.Count > 0)
            sonuc.Metin = K("{0}", Numarala(nedenler)) + (bosluklar.Count > 0 ? " " + K("Ayrıca {0}.", Numarala(bosluklar)) : string.Empty);
        else if (bosluklar.Count > 0)
            sonuc.Metin = K("Denetlenebilen koşullar sağlanıyor; ancak {0}, bu sonuç hükmüne dair bir karara varılamıyor.", Numarala(bosluklar));
        else
            sonuc.Metin = K("Seçilen yöntem, ayarlardaki ivmede kullanılan tüm zemin katmanları için yapı ömrü boyunca denetlenebilir koşulları sağlıyor.");
        // Warnings are appended after whichever of the three texts was chosen.
        if (sonuc.Uyarilar.Count > 0)
            sonuc.Metin += " " + K("İlave uyarılar: {0}.", Numarala(sonuc.Uyarilar));
        return sonuc;
    }

    /// <summary>Kolon ile zemin arasındaki gerilme paylaşımı; eleman, zemin ya da alan
    /// değiştirme oranı yoksa veya kompozit engeli varsa null.</summary>
    public static GerilmePaylasim? KolonPayi(ProjeModeli p)
    {
        // KompozitEngeli is checked before the area replacement ratio is computed; any non-null
        // obstacle means no share is reported.
        if (p.Kolonlar.Count == 0 || !p.Zemin.Var || AlanDegistirme.KompozitEngeli(p) != null) return null;
        double ar = AlanDegistirme.Hesapla(p).Ar;
        // A ratio at or below 1e-12 is treated as zero and yields null rather than a stress split.
        return ar <= 1e-12 ? null : Oturma.GerilmePaylasimi(p, ar);
    }
    public static string KolonPayiMetni(ProjeModeli p)
    {
        var pay = KolonPayi(p);
        // With no share or a near-zero allowable stress there is nothing to compare, so the caller
        // gets an empty string.
        if (pay == null || pay.IzinKpa <= 1e-9) return string.Empty;
        string a = (pay.ElastikKolonKpa / 9.807).ToString("0.0", SayiKulturu());
        string i = (pay.IzinKpa / 9.807).ToString("0.0", SayiKulturu());
        // Three outcomes: within the limit, over the limit as a warning when capacity limiting is
        // off, or over the limit with the option frozen to R1.
        if (!pay.KolonPayiKapasiteyiAsiyor) return K("Kolon payı {0} t/m² (beton sınırı {1} t/m²) — uygun.", a, i);
        if (!p.Ayarlar.NKolonKapasitesiyleSinirlansin) return K("Kolon payı {0} t/m², beton sınırı ({1} t/m²) aşılıyor (uyarı).", a, i);
        return K("Kolon payı {0} t/m² > beton sınırı {1} t/m² — seçenek R1'e donduruldu (R1'i geçersiz kılmak için §5-6 onayı gerekir).", a, i);
    }
}
