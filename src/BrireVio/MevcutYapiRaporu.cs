/*
 * Builds the Turkish report text for an existing building by pairing each calculation check with
 * the declared observed damage, so calculation and observation are read together. Hal turns
 * "calculation adequate?" plus the damage declaration into a MevcutHal state. TasimaGucu, Oturma
 * and Sivilasma each return a MevcutDenetimSonucu carrying a title, an adequacy flag, that state
 * and a sentence. Karar combines these results with the assessment purpose into one verdict.
 * Sozluk maps every text to a template placeholder key. Uygula is the entry point: it builds the
 * declaration from settings through Beyan, writes the keys into the caller's dictionary and
 * returns how many writes it made.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// Mevcut yapı için geoteknik değerlendirme raporu.
///
/// Her denetim için "hesap ne dedi / yapı ne gösterdi" ikilisini ayrı üretir ve
/// ikisi çeliştiğinde bunu açıkça yazar. Hesap yetersiz ama yapı hasarsızsa bu
/// durum örtülmez, açıklanamayan pay olarak raporlanır.
/// </summary>
public static class MevcutYapiRaporu
{
    /// <summary>
    /// The fixed tr-TR culture gives a comma decimal separator, and makes ToLower follow Turkish
    /// casing (dotted and dotless I) whatever the machine culture is.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");
    /// <summary>
    /// Prints at most two decimals and drops trailing zeros. For example 12.50m prints as "12,5"
    /// and 3.456m as "3,46".
    /// </summary>
    private static string S(decimal d) => d.ToString("0.##", Tr);

    /// <summary>Üç olasılıklı varsayım yerine yapının gerçek durumu → taşıma gücü ve oturma denetimi.</summary>
    public static MevcutHal Hal(bool hesapYeterli, MevcutHasarDurumu hasar)
    {
        // Without an observation there is nothing to cross-check against, so the calculation
        // result is ignored and the state is undetermined.
        if (hasar == MevcutHasarDurumu.Beyan_Edilmedi)
        {
            return MevcutHal.Belirsiz;
        }
        // Non-structural signs count as clean. Any other declared value, such as Tasiyici_Hasar,
        // counts as damaged.
        var temiz = hasar == MevcutHasarDurumu.Hasarsiz ||
                    hasar == MevcutHasarDurumu.Tasiyici_Olmayan_Belirti;
        // The result is a 2×2 grid. Adequate and clean gives Dogrulandi, adequate and damaged
        // gives Hasar_Zemin_Disi, inadequate and clean gives Aciklanamayan_Pay, inadequate and
        // damaged gives Performans_Kaybi.
        if (hesapYeterli)
        {
            return temiz ? MevcutHal.Dogrulandi : MevcutHal.Hasar_Zemin_Disi;
        }
        return temiz ? MevcutHal.Aciklanamayan_Pay : MevcutHal.Performans_Kaybi;
    }

    /// <summary>
    /// The texts have no final period, because callers either add ". " after them or lowercase them
    /// to continue a sentence. The default arm covers Beyan_Edilmedi and any undefined value.
    /// </summary>
    public static string HasarMetni(MevcutHasarDurumu h) => h switch
    {
        MevcutHasarDurumu.Hasarsiz => "Zemin kaynaklı belirti gözlenmemiştir",
        MevcutHasarDurumu.Tasiyici_Olmayan_Belirti => "Taşıyıcı olmayan elemanlarda belirti (sıva çatlağı, doğrama sıkışması) gözlenmiştir",
        MevcutHasarDurumu.Tasiyici_Hasar => "Taşıyıcı sistemde zemin kaynaklı olabilecek hasar gözlenmiştir",
        _ => "Gözlem beyan edilmemiştir",
    };

    /// <summary>
    /// Each text ends in "değerlendirme", so Karar can append "dir" to form the predicate. The
    /// default arm covers every purpose not listed, including undefined values.
    /// </summary>
    public static string AmacMetni(MevcutDegerlendirmeAmaci a) => a switch
    {
        MevcutDegerlendirmeAmaci.Guclendirme_Projesine_Esas => "güçlendirme projesine esas geoteknik değerlendirme",
        MevcutDegerlendirmeAmaci.Kat_Ilavesi_Yuk_Artisi => "kat ilavesi / yük artışı öncesi geoteknik değerlendirme",
        MevcutDegerlendirmeAmaci.Kullanim_Degisikligi => "kullanım değişikliğine esas geoteknik değerlendirme",
        _ => "mevcut durum tespitine esas geoteknik değerlendirme",
    };

    /// <summary>
    /// Yaş, tespit kaniti olarak raporlanir. Yapi 30 yil kullanilmis ama hic
    /// hasar gormemisse oturma tamamlanmis ve zemin tasiyor demektir — olmayan
    /// hasari icat etmeye gerek kalmaz.
    /// </summary>
    public static string GarnerexKaniti(MevcutYapiBeyani b)
    {
        // Age is bucketed as under 3, under 10, then 10 or more. For example, an age of 5 lands in
        // the middle text. A zero or negative age falls into the first bucket.
        if (!b.GarnerexBeyanEdildi)
        {
            return "Yapı yaşı beyan edilmediğinden, gözlenen performansın ne kadar süreye ait olduğu bilinmemektedir; aşağıdaki değerlendirme yalnız hesaba dayanmaktadır.";
        }
        if (b.YapiYasiYil < 3)
        {
            return $"Yapı {b.YapiYasiYil} yıllıktır. Bu süre, konsolidasyon oturmalarının tamamlanması için yeterli değildir; gözlenen performans NİHAİ performans sayılamaz.";
        }
        if (b.YapiYasiYil < 10)
        {
            return $"Yapı {b.YapiYasiYil} yıllıktır. Ani oturmalar tamamlanmış, konsolidasyon oturmaları ise killi zeminlerde sürüyor olabilir.";
        }
        return $"Yapı {b.YapiYasiYil} yıldır kullanımdadır. Bu süre boyunca yapının gerçek yük geçmişini yaşamış olması, aşağıdaki gözlemleri hesap kadar ağır bir kanıt hâline getirir.";
    }

    /// <summary>
    /// qt is the design capacity and q the base pressure the building transfers, both in t/m².
    /// </summary>
    public static MevcutDenetimSonucu TasimaGucu(decimal qt, decimal q, MevcutYapiBeyani b)
    {
        // A zero or negative value in either input means it was not entered. The early return that
        // follows also keeps the ratio from dividing by a zero qt.
        var hesapGirildi = qt > 0 && q > 0;
        // A pressure equal to the capacity counts as adequate.
        var hesapYeterli = hesapGirildi && q <= qt;
        var hal = hesapGirildi ? Hal(hesapYeterli, b.Hasar) : MevcutHal.Belirsiz;

        if (!hesapGirildi)
        {
            return new MevcutDenetimSonucu("Taşıma gücü", false, MevcutHal.Belirsiz,
                "Taşıma gücü hesabı için gerekli girdiler tamamlanmadığından mevcut yapı için taşıma gücü değerlendirmesi yapılamamıştır.");
        }

        // For example, q = 15 and qt = 20 give 0.75, printed as "0,75".
        var oran = q / qt;
        var hesap = $"Hesaplanan tasarım dayanımı qt = {S(qt)} t/m², yapıdan temele aktarıldığı beyan edilen taban basıncı q = {S(q)} t/m² (q/qt = {S(oran)}).";

        // The sentence is chosen by state. Belirsiz (no observation) falls to the default arm,
        // which still reports whether the pressure is above or below the capacity.
        var cumle = hal switch
        {
            MevcutHal.Dogrulandi =>
                hesap + " Hesap, yapının aktardığı basıncın zeminin tasarım dayanımının altında kaldığını göstermektedir. " +
                HasarMetni(b.Hasar) + ". Hesap ile gözlenen performans BİRBİRİNİ DOĞRULAMAKTADIR; mevcut yapının temel zemini, taşıdığı yük bakımından yeterli performansı göstermektedir.",

            MevcutHal.Hasar_Zemin_Disi =>
                hesap + " Hesap, taban basıncının tasarım dayanımının altında kaldığını göstermesine rağmen "
                + HasarMetni(b.Hasar).ToLower(Tr) + ". Bu durumda gözlenen hasarın kaynağı taşıma gücü YETERSİZLİĞİ DEĞİLDİR; "
                + "farklı oturma, yeraltı suyu rejimi değişikliği, komşu parselde kazı, üstyapı kusuru veya temel altında yerel bir zayıflık araştırılmalıdır. "
                + "Yalnız taşıma gücü hesabına bakarak hasarı zemine bağlamak yanlış olur.",

            MevcutHal.Aciklanamayan_Pay =>
                hesap
                + " Hesaba göre aktarılan basınç tasarım dayanımının ÜZERİNDEDİR; ancak "
                + HasarMetni(b.Hasar).ToLower(Tr) + ". Mevcut bir yapıda bu sonuç göçme beyanı DEĞİLDİR: "
                + "yapı, hesabın hesaba katmadığı bir dayanım kaynağıyla ayakta durmaktadır. Olası sebepler: "
                + "beyan edilen taban basıncının gerçekte aktarılandan büyük olması, temel geometrisinin "
                + "kayıtlardan farklı olması, zamanla kazanılan dayanım (konsolidasyon, yaşlanma), hesapta "
                + "kullanılan tasarım güvenlik katsayısının (γRv) mevcut yapı için değil YENİ TASARIM için "
                + "tanımlanmış olması, ve derinlikteki daha dayanıklı tabakaların yük dağılımına katkısı. "
                + "BU BİR MUAFİYET DEĞİLDİR: yapıya ilave yük getirilmesi, hesabın açıklayamadığı bu payın "
                + "tüketilmesi anlamına gelir ve bu payın ölçülmeden harcanması kabul edilemez.",

            MevcutHal.Performans_Kaybi =>
                hesap
                + " Hesaba göre aktarılan basınç tasarım dayanımının ÜZERİNDEDİR ve "
                + HasarMetni(b.Hasar).ToLower(Tr) + ". Hesap ile gözlem BİRBİRİNİ DOĞRULAMAKTADIR: yapıda zemin kaynaklı "
                + "bir performans kaybı bulunmaktadır. Temel zemini iyileştirmesi, temel takviyesi (mikrokazık, jet grout, temel genişletmesi) "
                + "veya yük azaltımı seçenekleri yapısal değerlendirme ile birlikte ele alınmalıdır.",

            _ =>
                hesap + " Yapıda gözlenen performans beyan edilmediğinden hesap tek başına değerlendirilmiştir: aktarılan basınç tasarım dayanımının "
                + (hesapYeterli ? "ALTINDADIR" : "ÜZERİNDEDİR") + ". Mevcut yapılarda hesap tek başına hüküm kurmaz; yapıda gözlenen hasar durumu ve varsa ölçülen oturma raporlanmalı, değerlendirme buna göre tamamlanmalıdır.",
        };

        // The adequacy flag reflects only the calculation; the observation is carried in the
        // state.
        return new MevcutDenetimSonucu("Taşıma gücü", hesapYeterli, hal, cumle);
    }

    public static MevcutDenetimSonucu Oturma(decimal hesaplananCm, decimal limitCm, MevcutYapiBeyani b)
    {
        // A zero or negative computed settlement is treated as missing input.
        if (hesaplananCm <= 0)
        {
            return new MevcutDenetimSonucu("Oturma", false, MevcutHal.Belirsiz,
                "Oturma hesabı için gerekli girdiler tamamlanmadığından mevcut yapı için oturma değerlendirmesi yapılamamıştır.");
        }

        // A limit of zero or less means no limit is defined, and the calculation then counts as
        // adequate. For example, 4 cm with a limit of 0 is adequate.
        var hesapYeterli = limitCm <= 0 || hesaplananCm <= limitCm;
        var hal = Hal(hesapYeterli, b.Hasar);

        // Both branches end the clause with a period before the measurement text is appended.
        var hesap = "Hesaplanan toplam oturma " + S(hesaplananCm) + " cm"
            + (limitCm > 0 ? ", izin verilen sınır " + S(limitCm) + " cm." : " (izin verilen sınır tanımlanmamıştır).");

        string olcum;
        if (b.OturmaOlculdu)
        {
            // A positive difference means more settlement was measured than computed.
            var fark = b.GozlenenOturmaCm - hesaplananCm;
            olcum = " Yapıda ÖLÇÜLEN oturma " + S(b.GozlenenOturmaCm) + " cm'dir. "
                + (Math.Abs(fark) <= 0.20m * Math.Max(0.01m, hesaplananCm)
                    ? "Ölçülen değer hesaplanan değerle %20 bandında örtüşmektedir; hesap modeli bu yapı için doğrulanmış sayılabilir."
                    : fark < 0
                        ? "Ölçülen oturma hesaplanandan " + S(Math.Abs(fark)) + " cm DAHA AZDIR; hesap bu yapı için güvenli tarafta kalmaktadır. Hesabın sonraki aşamalarda (kat ilavesi vb.) aynı güvenli sapmayı vereceği varsayılmamalıdır."
                        : "Ölçülen oturma hesaplanandan " + S(fark) + " cm DAHA FAZLADIR; hesap modeli bu yapının gerçek davranışını AÇIKLAYAMAMAKTADIR. Temel geometrisi, gerçek yük ve zemin profili yeniden gözden geçirilmelidir.");
        }
        else
        {
            // The 10-year threshold is the same one GarnerexKaniti uses to treat consolidation as
            // largely complete.
            olcum = " Yapıda oturma ölçümü yapılmamıştır. "
                + (b.GarnerexBeyanEdildi && b.YapiYasiYil >= 10
                    ? "Yapı yaşı dikkate alındığında ani oturmanın tamamı ve konsolidasyon oturmasının büyük bölümü GERİDE KALMIŞTIR; hesaplanan değer, yapının bundan sonra yaşayacağı oturma değil, inşaattan bu yana toplam oturmadır. Kalan oturmanın ölçülmesi için temel köşelerinde nivelman rölövesi önerilir."
                    : "Hesaplanan değerin ne kadarının geride kaldığı bilinmemektedir; temel köşelerinde nivelman rölövesi ile oturma izlemesi önerilir.");
        }

        // The rotation is printed as 1/N with N = round(1/value). For example, 0.004 prints as
        // 1/250 and exceeds 1/300 ≈ 0.00333. The Max floor caps N at 1,000,000 for tiny values.
        if (b.GozlenenAcisalDonme > 0)
        {
            olcum += " Ölçülen açısal dönme 1/" + S(Math.Round(1m / Math.Max(0.000001m, b.GozlenenAcisalDonme)))
                + "'dir; " + (b.GozlenenAcisalDonme > 1m / 300m
                    ? "bu değer betonarme çerçeve yapılar için çatlama eşiği olarak anılan 1/300 sınırının ÜZERİNDEDİR (Skempton–MacDonald 1956; Bjerrum 1963)."
                    : "bu değer betonarme çerçeve yapılar için çatlama eşiği olarak anılan 1/300 sınırının altındadır.");
        }

        // The closing sentence depends only on the state. The final text is the calculation
        // clause, then the measurement clause, then this sentence.
        var sonuc = hal switch
        {
            MevcutHal.Dogrulandi => " Hesap ile gözlem birbirini doğrulamaktadır; oturma bakımından mevcut yapının performansı yeterlidir.",
            MevcutHal.Hasar_Zemin_Disi =>
                " Hesaplanan oturma sınır içinde kalmasına rağmen yapıda belirti gözlenmiştir; toplam oturmadan çok FARKLI oturma (açısal dönme) araştırılmalıdır — toplam oturma sınır içindeyken de farklı oturma hasar üretebilir.",
            MevcutHal.Aciklanamayan_Pay =>
                " Hesaplanan oturma sınırın üzerinde olmasına rağmen yapıda belirti gözlenmemiştir. Bu, oturmanın büyük bölümünün geride kalmış ve yapının buna uyum sağlamış olmasıyla açıklanabilir; ancak İLAVE YÜK getirilmesi hâlinde aynı uyumun tekrar edeceği varsayılamaz.",
            MevcutHal.Performans_Kaybi =>
                " Hesap ile gözlem birbirini doğrulamaktadır: yapıda oturma kaynaklı performans kaybı bulunmaktadır. Oturma izlemesi başlatılmalı, yapısal değerlendirme ile birlikte müdahale kararı verilmelidir.",
            _ => " Yapıda gözlenen performans beyan edilmediğinden bu değerlendirme yalnız hesaba dayanmaktadır.",
        };

        return new MevcutDenetimSonucu("Oturma", hesapYeterli, hal, hesap + olcum + sonuc);
    }

    /// <summary>
    /// Liquefaction is judged without Hal, because past performance is not taken as evidence for
    /// it.
    /// </summary>
    public static MevcutDenetimSonucu Sivilasma(bool sivilasmaVar, decimal sivilasmaOturmasiCm, MevcutYapiBeyani b)
    {
        if (!sivilasmaVar)
        {
            // This is the only path that returns an adequate result with the Dogrulandi state.
            return new MevcutDenetimSonucu("Sıvılaşma", true, MevcutHal.Dogrulandi,
                "Yapılan analizlerde temel zemininde sıvılaşma potansiyeli belirlenmemiştir.");
        }
        var cumle = "Temel zemininde SIVILAŞMA POTANSİYELİ belirlenmiştir"
            + (sivilasmaOturmasiCm > 0 ? "; hesaplanan sıvılaşma kaynaklı oturma " + S(sivilasmaOturmasiCm) + " cm'dir. " : ". ")
            + "Mevcut yapılarda sıvılaşma, taşıma gücü ve oturmadan AYRI değerlendirilir: yapının bugüne kadar hasarsız kalmış olması sıvılaşma riskini azaltmaz, çünkü yapı bu süre içinde tasarım deprem hareketini yaşamamış olabilir. Geçmiş performans, YAŞANMAMIŞ bir yükleme için kanıt değildir. "
            + (b.Hasar == MevcutHasarDurumu.Beyan_Edilmedi
                ? "Sıvılaşma etkilerinin mevcut yapıda azaltılması (zemin iyileştirmesi, temel takviyesi) ya da yapının bu riskle kullanımına dair bir karar, yapısal değerlendirme ile birlikte alınmalıdır."
                : "Gözlenen mevcut hasar durumu ne olursa olsun, sıvılaşma etkilerinin azaltılması (zemin iyileştirmesi, temel takviyesi) veya riskin kabulüne dair karar yapısal değerlendirme ile birlikte alınmalıdır.");
        // Found liquefaction always yields false and Belirsiz. Karar therefore learns of it only
        // through its own sivilasmaVar argument, not through the states it inspects.
        return new MevcutDenetimSonucu("Sıvılaşma", false, MevcutHal.Belirsiz, cumle);
    }

    /// <summary>
    /// Amaç ve gözleme göre raporun sonuç cümlesi.
    /// </summary>
    public static string Karar(MevcutYapiBeyani b, MevcutDenetimSonucu tasima, MevcutDenetimSonucu oturma, bool sivilasmaVar)
    {
        // True when either bearing capacity or settlement has an inadequate calculation. The two
        // such states are Performans_Kaybi and Aciklanamayan_Pay.
        bool hesapGeri = new[] { tasima.Hal, oturma.Hal }.Any(h => h == MevcutHal.Performans_Kaybi || h == MevcutHal.Aciklanamayan_Pay);
        // This flag is used only by the status-determination branches at the end.
        var tasiyiciHasar = b.Hasar == MevcutHasarDurumu.Tasiyici_Hasar;

        // This opening paragraph is prefixed to every verdict. The two line breaks separate it
        // from the conclusion.
        var temel = "Bu rapor bir tasarım tahkiki değil, " + AmacMetni(b.Amac) + "dir. Aşağıdaki hüküm, hesabın sonuçları ile yapıda gözlenen performansın birlikte okunmasıyla kurulmuştur.\n\n";

        // The branches are checked in order, and the first match returns. The load-increase branch
        // is taken when the purpose says so or YukArtisiVar is set, whatever the stated purpose.
        if (b.Amac == MevcutDegerlendirmeAmaci.Kat_Ilavesi_Yuk_Artisi || b.YukArtisiVar)
        {
            // For example, YukArtisiYuzde = 25 adds " Beyan edilen yük artışı %25'dir."
            var ek = b.YukArtisiVar ? " Beyan edilen yük artışı %" + S(b.YukArtisiYuzde) + "'dir." : string.Empty;
            // Either an unresolved calculation gap or liquefaction is enough to reject the extra
            // load.
            return temel + (hesapGeri || sivilasmaVar
                ? "YÜK ARTIŞINA ESAS SONUÇ: Mevcut yükler altında dahi hesap ile gözlenen performans arasında kapatılmamış bir fark ya da bir risk bulunmaktadır." + ek + " Bu koşullarda yapıya ilave yük getirilmesi, hesabın açıklayamadığı payın ölçülmeden tüketilmesi anlamına gelir ve UYGUN DEĞİLDİR. İlave yük ancak temel zemini iyileştirmesi veya temel takviyesi ile birlikte, yeniden hesaplanarak değerlendirilebilir."
                : "YÜK ARTIŞINA ESAS SONUÇ: Mevcut yükler altında hesap ile gözlenen performans örtüşmektedir." + ek + " İlave yük, artırılmış taban basıncı ile taşıma gücü ve oturma hesabının YENİDEN yapılması koşuluyla değerlendirilebilir; mevcut durumun yeterliliği, artırılmış durumun yeterliliği anlamına GELMEZ.");
        }
        // Strengthening purpose: the same gap-or-liquefaction test decides whether the foundation
        // must be in scope.
        if (b.Amac == MevcutDegerlendirmeAmaci.Guclendirme_Projesine_Esas)
        {
            return temel + (hesapGeri || sivilasmaVar
                ? "GÜÇLENDİRMEYE ESAS SONUÇ: Yapıda zemin kaynaklı bir performans sorunu veya kapatılmamış bir hesap farkı bulunmaktadır. Güçlendirme projesi yalnız üstyapıyı kapsamamalı; temel zemini iyileştirmesi / temel takviyesi de kapsam içinde ele alınmalıdır."
                : "GÜÇLENDİRMEYE ESAS SONUÇ: Zemin ve temel bakımından, yapının mevcut yüklerini taşıma performansında bir yetersizlik belirlenmemiştir. Güçlendirme sonrası temele aktarılacak yükler değişecekse hesap yenilenmelidir.");
        }
        // Change of use always asks for recalculation, then adds a sentence that depends on the
        // gap-or-liquefaction test.
        if (b.Amac == MevcutDegerlendirmeAmaci.Kullanim_Degisikligi)
        {
            return temel + "KULLANIM DEĞİŞİKLİĞİNE ESAS SONUÇ: Yeni kullanımın getireceği hareketli yük, mevcut hareketli yükten büyükse taban basıncı yeniden hesaplanmalı ve bu rapordaki değerlendirme o basınçla tekrarlanmalıdır. "
                + (hesapGeri || sivilasmaVar
                    ? "Mevcut durumda dahi kapatılmamış bir fark veya risk bulunduğundan, yük getiren bir kullanım değişikliği uygun değildir."
                    : "Mevcut durumda zemin kaynaklı bir yetersizlik belirlenmemiştir.");
        }

        // The remaining branches serve the plain status-determination purpose. Damage together
        // with a gap is checked first, then a gap alone, then damage alone, then agreement.
        if (tasiyiciHasar && hesapGeri)
        {
            return temel + "DURUM TESPİTİ SONUCU: Yapıda gözlenen taşıyıcı hasar ile hesabın sonuçları birbirini doğrulamaktadır; zemin kaynaklı bir performans kaybı bulunmaktadır. Oturma izlemesi başlatılmalı ve yapısal değerlendirme ile birlikte müdahale kararı verilmelidir.";
        }
        if (hesapGeri)
        {
            // Liquefaction is appended here as an extra sentence rather than changing the verdict.
            return temel + "DURUM TESPİTİ SONUCU: Yapıda zemin kaynaklı bir hasar gözlenmemekle birlikte, hesap mevcut performansı tam olarak açıklayamamaktadır. Bu, yapının yetersiz olduğu anlamına gelmez; hesabın hesaba katmadığı bir payın varlığına işaret eder. Yapıya ilave yük getirilmemesi ve oturma izlemesi yapılması önerilir."
                + (sivilasmaVar ? " Ayrıca belirlenen sıvılaşma potansiyeli, yaşanmamış bir deprem için ayrıca ele alınmalıdır." : string.Empty);
        }
        if (tasiyiciHasar)
        {
            return temel + "DURUM TESPİTİ SONUCU: Hesap, mevcut yükler altında zemin bakımından bir yetersizlik göstermemektedir; buna karşılık yapıda taşıyıcı hasar gözlenmiştir. Hasarın kaynağı zemin dışında (üstyapı, farklı oturma, su, komşu kazı) aranmalıdır.";
        }
        return temel + "DURUM TESPİTİ SONUCU: Hesap ile yapıda gözlenen performans örtüşmektedir; mevcut yükler altında zemin kaynaklı bir yetersizlik belirlenmemiştir." + (sivilasmaVar ? " Belirlenen sıvılaşma potansiyeli, yapının bugüne kadarki performansından bağımsız olarak ayrıca ele alınmalıdır." : string.Empty);
    }

    /// <summary>Serhed cümlesi.</summary>
    public static string KipSerhi(MevcutYapiBeyani b)
    {
        // The construction year is added in parentheses only when it is not blank, and is trimmed.
        var yil = string.IsNullOrWhiteSpace(b.YapimYili) ? string.Empty : " (yapım yılı " + b.YapimYili.Trim() + ")";
        // The disclaimer ends with the age-evidence text, so the two always appear together.
        return "BU RAPOR MEVCUT BİR YAPI İÇİN HAZIRLANMIŞTIR" + yil + ". Raporda beyan edilen şey bir tasarım tahkiki değil, "
            + "yapının GÖZLENEN PERFORMANSI ile HESAP sonuçlarının birlikte değerlendirilmesidir. Hesaplar, yeni "
            + "yapı tasarımı için tanımlanmış dayanım ve güvenlik katsayılarıyla yürütülmüştür; bu katsayılar "
            + "geleceğe dönük bir taahhüt için kurulduğundan, mevcut bir yapıda hesabın 'sınır aşıldı' demesi tek "
            + "başına göçme beyanı DEĞİLDİR. Her denetimde hesabın söylediği ile yapının gösterdiği ayrı ayrı "
            + "yazılmış, ikisi çeliştiğinde çelişkinin kendisi raporlanmıştır. " + GarnerexKaniti(b);
    }

    /// <summary>
    /// Runs each check once and reuses its result for several keys. Keys are pipe-wrapped template
    /// placeholders, and the ordinal comparer makes them match case-sensitively.
    /// </summary>
    public static Dictionary<string, string> Sozluk(
        MevcutYapiBeyani b, decimal qt, decimal tabanBasinci, decimal oturmaCm, decimal oturmaLimitiCm,
        bool sivilasmaVar, decimal sivilasmaOturmasiCm)
    {
        var tasima = TasimaGucu(qt, tabanBasinci, b);
        var otu = Oturma(oturmaCm, oturmaLimitiCm, b);
        var siv = Sivilasma(sivilasmaVar, sivilasmaOturmasiCm, b);

        return new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["|mv_kip|"] = KipSerhi(b),
            ["|mv_amac|"] = AmacMetni(b.Amac),
            ["|mv_garnerex|"] = b.GarnerexBeyanEdildi ? b.YapiYasiYil.ToString(Tr) : "—",
            ["|mv_yil|"] = string.IsNullOrWhiteSpace(b.YapimYili) ? "—" : b.YapimYili.Trim(),
            ["|mv_hasar|"] = HasarMetni(b.Hasar),
            ["|mv_olculen_oturma|"] = b.OturmaOlculdu ? S(b.GozlenenOturmaCm) : "—",
            ["|mv_olculen_donme|"] = b.GozlenenAcisalDonme > 0
                ? "1/" + S(Math.Round(1m / Math.Max(0.000001m, b.GozlenenAcisalDonme))) : "—",
            ["|mv_hal_tasima|"] = HalMetni(tasima.Hal),
            ["|mv_hal_oturma|"] = HalMetni(otu.Hal),
            ["|mv_snc_tasima|"] = tasima.Cumle,
            ["|mv_snc_oturma|"] = otu.Cumle,
            ["|mv_snc_sivilasma|"] = siv.Cumle,
            ["|mv_karar|"] = Karar(b, tasima, otu, sivilasmaVar),
            ["|snc_ts1i|"] = tasima.Cumle,
            ["|snc_ts0i|"] = tasima.Cumle,
            ["|sncOtND|"] = otu.Cumle,
            ["|sncSvD|"] = siv.Cumle,
        };
    }

    /// <summary>PMT/SPT/Kaya taşıma gücü yöntemleri için denetim cümlesi.</summary>
    public static string AlternatifYontemCumlesi(decimal kapasite, decimal tabanBasinci)
    {
        // A zero or negative capacity yields an empty string, which Uygula takes to mean nothing
        // should be written.
        if (kapasite <= 0)
        {
            return string.Empty;
        }
        // Equal pressure and capacity count as adequate, the same rule as in TasimaGucu.
        return tabanBasinci <= kapasite
            ? "bu yönteme göre hesaplanan dayanım (" + S(kapasite) + " t/m²) aktarılan taban basıncının (" + S(tabanBasinci) + " t/m²) üzerindedir."
            : "bu yönteme göre hesaplanan dayanım (" + S(kapasite) + " t/m²) aktarılan taban basıncının (" + S(tabanBasinci) + " t/m²) altında kalmaktadır; mevcut yapıda bu, yöntemin yapının gerçek davranışını açıklayamadığı anlamına gelir.";
    }

    /// <summary>
    /// Integer codes outside the enums fall back to Beyan_Edilmedi, or to the default purpose, so a
    /// stored unknown code never becomes an undefined enum value. A null year becomes an empty
    /// string.
    /// </summary>
    public static MevcutYapiBeyani Beyan(ReportGeneralSettings g) => new()
    {
        YapiYasiYil = g.MevcutYapiYasiYil,
        YapimYili = g.MevcutYapimYili ?? string.Empty,
        Hasar = System.Enum.IsDefined(typeof(MevcutHasarDurumu), g.MevcutHasar) ? (MevcutHasarDurumu)g.MevcutHasar : MevcutHasarDurumu.Beyan_Edilmedi,
        GozlenenOturmaCm = g.MevcutGozlenenOturmaCm,
        GozlenenAcisalDonme = g.MevcutGozlenenAcisalDonme,
        Amac = System.Enum.IsDefined(typeof(MevcutDegerlendirmeAmaci), g.MevcutAmac) ? (MevcutDegerlendirmeAmaci)g.MevcutAmac : default,
        YukArtisiYuzde = g.MevcutYukArtisiYuzde,
    };

    /// <summary>
    /// Mevcut yapı anahtarlarını sözlüğe yazar. Sonuç, sözlüğe yazılmış anahtar sayısıdır.
    /// </summary>
    public static int Uygula(
        Dictionary<string, string> sozluk, ReportGeneralSettings g,
        decimal qt, decimal tabanBasinci, decimal oturmaCm, decimal oturmaLimitiCm,
        bool sivilasmaVar, decimal sivilasmaOturmasiCm,
        decimal pmtDayanim, decimal kayaDayanim, decimal sptDayanim,
        bool sablonMevcutYapi = true)
    {
        // Both the settings flag and the template flag must be true. Otherwise the dictionary is
        // left untouched and 0 is returned.
        if (!g.MevcutYapi || !sablonMevcutYapi)
        {
            return 0;
        }
        var b = Beyan(g);
        var yazilan = 0;

        // The local helper shares tabanBasinci and the counter. It overwrites only keys the
        // dictionary already holds, and only with a non-empty sentence, so templates without these
        // placeholders gain no new keys.
        void Alt(string anahtar, decimal kapasite)
        {
            if (!sozluk.ContainsKey(anahtar))
            {
                return;
            }
            var c = AlternatifYontemCumlesi(kapasite, tabanBasinci);
            if (c.Length == 0)
            {
                return;
            }
            sozluk[anahtar] = c;
            yazilan++;
        }

        // The Sozluk entries are written unconditionally, adding or overwriting, and every write
        // is counted.
        foreach (var kv in Sozluk(b, qt, tabanBasinci, oturmaCm, oturmaLimitiCm, sivilasmaVar, sivilasmaOturmasiCm))
        {
            sozluk[kv.Key] = kv.Value;
            yazilan++;
        }
        Alt("|snc_ts2i|", pmtDayanim);
        // The rock capacity feeds three separate keys.
        Alt("|snc_ts3i|", kayaDayanim);
        Alt("|snc_ts4i|", kayaDayanim);
        Alt("|snc_ts5i|", kayaDayanim);
        Alt("|snc_ts6i|", sptDayanim);

        // Replaced only when the key exists with non-empty text, so an empty placeholder stays
        // empty.
        if (sozluk.ContainsKey("|sncOtPD|") && sozluk["|sncOtPD|"].Length > 0)
        {
            sozluk["|sncOtPD|"] = "Presiyometre deneyine göre hesaplanan oturma, yapının inşaattan bu yana yaşadığı toplam oturmanın tahminidir; yapıda ölçüm yapılmışsa yukarıdaki karşılaştırma esas alınmalıdır.";
            yazilan++;
        }
        // Sozluk always contributes 17 writes, and the optional keys add up to 6 more, so a
        // non-zero result lies between 17 and 23.
        return yazilan;
    }

    /// <summary>
    /// Gives the short state label for the report's state cells. The default arm covers Belirsiz.
    /// </summary>
    public static string HalMetni(MevcutHal h) => h switch
    {
        MevcutHal.Dogrulandi => "Hesap ve gözlem uyumlu",
        MevcutHal.Hasar_Zemin_Disi => "Hesap yeterli, gözlem hasarlı — kaynak zemin dışında",
        MevcutHal.Aciklanamayan_Pay => "Hesap sınırı aşıyor, gözlem temiz — açıklanamayan pay",
        MevcutHal.Performans_Kaybi => "Hesap ve gözlem uyumlu — performans kaybı var",
        _ => "Gözlem beyan edilmedi — hâl belirlenemedi",
    };
}
