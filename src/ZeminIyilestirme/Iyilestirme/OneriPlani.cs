/*
 * Finds the widest column spacing that meets each requested criterion and merges the results into
 * one recommendation. Hesapla checks its preconditions and may lower the column bottom below the
 * lowest liquefying SPT record. It then builds one row per requested criterion. The liquefaction,
 * settlement and bearing rows use BulunanAralik, which steps down from the largest spacing and
 * tests layouts that Uygulanan builds on a project copy, while ByPass derives its spacing from a
 * single column's capacity. MaliyetTara reruns Hesapla for each diameter and prices the decided
 * layout. HesaplananAltKotM on the input is shared state: Hesapla sets it before any search so
 * that every Uygulanan call applies it.
 */
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>Müdahale önerisinin aday satırlarından toplaşılan karar raporu.</summary>
public sealed class OneriSonucu
{
    /// <summary>
    /// Backing lists are returned directly by Satirlar and Notlar, so callers add rows and notes to
    /// the same instances.
    /// </summary>
    private readonly List<OneriSatiri> _satirlar = [];
    private readonly List<string> _notlar = [];

    public List<OneriSatiri> Satirlar => _satirlar;

    /// <summary>Önerilen iyileştirme aralığı (metre). Hiçbir ölçüt çözülemediyse 0.</summary>
    public double BelirleyiciAralikM { get; set; }

    /// <summary>
    /// Stays null unless every row succeeded and a narrowest solved row was chosen.
    /// </summary>
    public OneriOlcutu? Belirleyici { get; set; }

    /// <summary>Sıvılaşma, seçilen Kg yöntemiyle çözülemediği için yalnızca Baez-Martin ile çözülebilmiştir.</summary>
    public bool BaezeDusuldu { get; set; }

    /// <summary>Sıvılaşan tabakayı geçmek için kolon alt kotunun çekildiği değer (m).</summary>
    public double? OnerilenAltKotM { get; set; }

    /// <summary>
    /// Set only when the structural check at the decided spacing reports at least one cracked
    /// column.
    /// </summary>
    public bool KesmeUyarisi { get; set; }

    public List<string> Notlar => _notlar;

    /// <summary>En az bir satır varsa ve tüm satırlar başarılıysa true.</summary>
    public bool Basarili => _satirlar.Count > 0 && _satirlar.All(b => b.Basarili);
}

/// <summary>
/// Seçilen ölçütlerin (sıvılaşma, oturma, taşıma gücü, aracı katman) her biri için
/// en büyük aralıktan başlayıp adım adım daraltarak sağlanan en geniş aralığı bulur;
/// belirleyici, çözülen satırlar içindeki en dar aralıktır.
/// </summary>
public static class OneriPlani
{
    public static OneriSonucu Hesapla(ProjeModeli proje, OneriGirdisi g)
    {
        var sonuç = new OneriSonucu();
        // Early returns leave Satirlar empty, so Basarili is false and BelirleyiciAralikM stays 0.
        if (!proje.Alan.Var) { sonuç.Notlar.Add("Yapı alanı tanımlı değil."); return sonuç; }
        if (!proje.Zemin.Var) { sonuç.Notlar.Add("Zemin profili boş; hesaplanamadı."); return sonuç; }
        if (g.Yontem == IyilestirmeYontemi.Enjeksiyon)
        {
            sonuç.Notlar.Add("Enjeksiyon yöntemi sabit aralık verir; öneri hesabı uygulanmadı.");
            return sonuç;
        }
        if (g.EtkinEnKucukM >= g.EnBuyukAralikM)
        {
            sonuç.Notlar.Add("Aday aralık aralığı 0'dan büyük olamıyor; öneri hesaplanamadı.");
            return sonuç;
        }

        // Cleared first because Uygulanan reads it in every later layout, and a value left from an
        // earlier call on the same input would otherwise leak in.
        g.HesaplananAltKotM = null;
        if (g.SivilasmaIstendi)
        {
            double esik = proje.Ayarlar.SivilasmaGerekliFs;
            // Takes the lowest KotM among SPT records with positive seismic stress whose
            // TrKpa/TDepremKpa ratio is below the threshold. It is null when no record qualifies,
            // and the 1e-9 margin keeps a ratio exactly at the threshold from counting.
            var tepeLiqTablar = proje.Zemin.SptKayitlari
                .Where(k => k.TDepremKpa > 1e-9 && k.TrKpa / k.TDepremKpa < esik - 1e-9)
                .Select(k => (double?)k.KotM).Min();
            // Only the first rule is checked, because Uygulanan deletes every other rule before
            // building a layout.
            var zemindeki = proje.Kurallar.FirstOrDefault()?.AltKotM;
            // Example: liqKot 8.20 and rule bottom 9.00 give 7.70 < 9.00, so the bottom becomes
            // 7.70. With a rule bottom of 7.50, the 7.70 test fails and nothing changes.
            if (tepeLiqTablar is { } liqKot && zemindeki is { } altKot && liqKot - 0.5 < altKot - 1e-9)
            {
                g.HesaplananAltKotM = Math.Round(liqKot - 0.5, 2);
                sonuç.OnerilenAltKotM = g.HesaplananAltKotM;
                sonuç.Notlar.Add(OrtakDil.K(
                    "Zemin profilinde sıvılaşmakta olan bir tabaka var (ilk tablar: kot {1:F2} m, zemindeki kot: {0:F2} m). Kolon kotu, 0,5 m emniyet mesafesiyle hesap kotuna çekilmiş (kot {1:F2} m); dayanım tablosu yapı altı plan ayğ yerine kot: {1:F2} m den geçiyor olmalı.",
                    altKot, g.HesaplananAltKotM.Value, liqKot));
            }
        }

        if (g.SivilasmaIstendi) 
        {
            var satır = new OneriSatiri { Olcut = OneriOlcutu.Sivilasma, Ad = "Sıvılaşma ile göre" };
            // A null Kg argument keeps the project's own Kg method. The Baez-Martin retry runs
            // only when this search finds nothing.
            var old = BulunanAralik(proje, g, null, c => Sivilasma.Hesapla(c).Yeterli);
            if (old is null)
            {
                // Geçerli Kg yöntemiyle çözüm yoksa Baez-Martin denenir.
                var cokerken = BulunanAralik(proje, g, KgYontemi.BaezMartin, c => Sivilasma.Hesapla(c).Yeterli);
                if (cokerken is { } d)
                {
                    // Recorded so the final structural check and MaliyetTara rebuild the decided
                    // layout with the same forced method.
                    sonuç.BaezeDusuldu = true;
                    AralikIle(satır, proje, g, d);
                    satır.Basarili = true;
                    satır.Not = OrtakDil.K("Kg değeri dibe vurmadan herhangi bir aralık bulunamadı; " +
                                  "yalnız 1,5 t/m³ olduğunda çözüm bulundu.");
                }
                else
                {
                    satır.Not = OrtakDil.K("Kg değeri dibe vurmadan herhangi bir aralık bulunamadı; " +
                                  "hiçbir aralık için Kg ile (Baez-Martin'a bakmadan) bakabileceğimiz den çözüm bulunamadı.");
                }
            }
            else
            {
                AralikIle(satır, proje, g, old.Value);
                satır.Basarili = true;
                satır.Not = $"Geçerli Kg callbackinde Fs ≥ {proje.Ayarlar.SivilasmaGerekliFs:F2} sağlanan en geniş aralık.";
            }
            sonuç.Satirlar.Add(satır);
        }

        if (g.OturmaIstendi)
        {
            var satır = new OneriSatiri { Olcut = OneriOlcutu.Oturma, Ad = "Oturma ile kısıt" };
            // Both earlier values must be present. Otherwise the row stays unsuccessful, which
            // later prevents any decisive spacing.
            if (proje.OncekiOturmaCm < 1e-9 || proje.OncekiTasimaGucuKpa < 1e-9)
                satır.Not = "Kal zemin verisi boş.; Oturma kısıtı uygulanamadı.";
            else if (proje.OncekiOturmaCm <= g.HedefOturmaCm + 1e-9)
            {
                // The target is already met, so the row takes the largest spacing and can never be
                // the narrowest one.
                satır.Basarili = true;
                satır.AralikM = g.EnBuyukAralikM;
                satır.Not = "Zemin zaten oturma hedefini tutturuyor; kolon denklemi arttırılmamıştır. ";
            }
            else
            {
                // A spacing is accepted only if FinalZemin actually computed and the final
                // settlement is within the target plus a 1e-9 tolerance.
                var old = BulunanAralik(proje, g, null, c => { var fz = FinalZemin.Hesapla(c); return fz.Hesaplandi && fz.FinalOturmaCm <= g.HedefOturmaCm + 1e-9; });
                if (old is null) satır.Not = OrtakDil.K("Hiçbir aralıkta final oturma {0} cm'yi geçemiyor.", g.HedefOturmaCm);
                else
                {
                    AralikIle(satır, proje, g, old.Value);
                    satır.Basarili = true;
                    satır.Not = $"Final oturma < {g.HedefOturmaCm} cm.";
                }
            }
            sonuç.Satirlar.Add(satır);
        }

        if (g.TasimaIstendi)
        {
            var satır = new OneriSatiri { Olcut = OneriOlcutu.TasimaGucu, Ad = "Toprak basıncı ile kısıt" };
            // Same gate as the settlement row, with the roles of the two earlier values swapped.
            if (proje.OncekiTasimaGucuKpa < 1e-9 || proje.OncekiOturmaCm < 1e-9)
                satır.Not = "Kal zemin verisi boş.; Toprak basıncı kısıtı uygulanamadı.";
            else if (proje.OncekiTasimaGucuKpa >= g.HedefTasimaKpa - 1e-9)
            {
                satır.Basarili = true;
                satır.AralikM = g.EnBuyukAralikM;
                satır.Not = "Zemin zaten oturma hedefini tutturuyor; kolon denklemi arttırılmamıştır. ";
            }
            else
            {
                // Accepted when FinalZemin computed and the final bearing reaches the target minus
                // a 1e-9 tolerance.
                var old = BulunanAralik(proje, g, null, c => { var fz = FinalZemin.Hesapla(c); return fz.Hesaplandi && fz.FinalTasimaKpa >= g.HedefTasimaKpa - 1e-9; });
                if (old is null) satır.Not = OrtakDil.K("Hiçbir aralıkta final taban basıncı {0} kPa'ı tutturamıyor.", g.HedefTasimaKpa);
                else
                {
                    AralikIle(satır, proje, g, old.Value);
                    satır.Basarili = true;
                    satır.Not = OrtakDil.K("Final toprak basıncı ≥ {0} kPa.", g.HedefTasimaKpa);
                }
            }
            sonuç.Satirlar.Add(satır);
        }

        if (g.ByPassIstendi) sonuç.Satirlar.Add(ByPass(proje, g));

        // Belirleyici: çözülen satırlar içinde en dar aralık.
        var cozulenler = sonuç.Satirlar.Where(b => b.Basarili && b.AralikM > 1e-9).ToList();
        // Example: liquefaction at 2.50 m and settlement at 2.00 m, both successful, make
        // settlement decisive at 2.00 m. If either row failed, no spacing is proposed at all.
        if (cozulenler.Count > 0)
        {
            if (sonuç.Satirlar.All(b => b.Basarili))
            {
                // On equal spacings, OrderBy keeps row order, so the earlier criterion wins.
                var en = cozulenler.OrderBy(b => b.AralikM).First();
                sonuç.BelirleyiciAralikM = en.AralikM;
                sonuç.Belirleyici        = en.Olcut;
                sonuç.Notlar.Add(OrtakDil.K("Önerilen aralık {0}: {1:F2} m.", en.Ad, en.AralikM));

                // Önerilen aralıkta kolonların yapısal kontrolü.
                var sınır = Uygulanan(proje, g, sonuç.BelirleyiciAralikM,
                    sonuç.BaezeDusuldu ? KgYontemi.BaezMartin : null);
                // The structural check receives the liquefaction result of the same layout, so the
                // Kg fallback is applied here too.
                var kesime = KolonYapisalKontrol.Hesapla(sınır, Sivilasma.Hesapla(sınır));
                if (kesime.Hesaplandi && kesime.CatlayanAdet > 0)
                {
                    sonuç.KesmeUyarisi = true;
                    sonuç.Notlar.Add(OrtakDil.K(
                        "Öneri, {0} sütunda yapısal sınırı aşıyor; kolon tipini daha kalın bir çapa yükseltmeyi derli toplu..", kesime.CatlayanAdet));
                }
                // Only this path sets BelirleyiciAralikM. Every other path ends with it at 0 and
                // Belirleyici null.
                return sonuç;
            }
        }
        // Reached when no criterion was requested, when some row failed, or when no successful row
        // has a positive spacing.
        if (sonuç.Satirlar.Count == 0)
            sonuç.Notlar.Add("Hiçbir ölçüt seçilmedi; öneri üretilmedi.");
        else
            sonuç.Notlar.Add("En az bir aralık değeri çözülemedi; öneri güvenli sayılmaz — elemanı su ötede kesilebilir.");

        return sonuç;
    }

    /// <summary>
    /// Verilen her kolon çapı için öneriyi yeniden hesaplar; çözülen adaylarda uygulanan
    /// yerleşimin maliyetini çıkarır ve en ucuz güvenli adayı işaretler.
    /// </summary>
    public static List<MaliyetAdayi> MaliyetTara(ProjeModeli proje, OneriGirdisi g, IEnumerable<double> caplarM)
    {
        var adaylar = new List<MaliyetAdayi>();
        // Diameters of 0.05 m or less are ignored, and duplicates run once in ascending order, so
        // ties on cost later favour the smaller diameter.
        foreach (var cap in caplarM.Where(c => c > 0.05).Distinct().OrderBy(c => c))
        {
            var aday = new MaliyetAdayi { CapM = cap };
            // Every setting is copied except the diameter. HesaplananAltKotM is left out because
            // Hesapla recomputes it.
            var g2 = new OneriGirdisi
            {
                SivilasmaIstendi = g.SivilasmaIstendi, OturmaIstendi = g.OturmaIstendi,
                TasimaIstendi = g.TasimaIstendi, ByPassIstendi = g.ByPassIstendi,
                HedefOturmaCm = g.HedefOturmaCm, HedefTasimaKpa = g.HedefTasimaKpa,
                ByPassTabakaSira = g.ByPassTabakaSira, Yontem = g.Yontem,
                CapM = cap, Tip = g.Tip,
                EnBuyukAralikM = g.EnBuyukAralikM, AdimM = g.AdimM,
                EnKucukAralikM = g.EnKucukAralikM,
            };
            var s = Hesapla(proje, g2);
            aday.Sonuc = s;
            // A failed candidate is still listed, with the notes of its failing rows joined by
            // semicolons, and keeps Basarili false.
            if (!s.Basarili || s.BelirleyiciAralikM < 1e-9)
            {
                aday.Not = "Ölçüt çözülemiyor: " +
                           string.Join("; ", s.Satirlar.Where(b => !b.Basarili).Select(b => b.Not));
                adaylar.Add(aday);
                continue;
            }
            // The decided layout is rebuilt with the same Kg fallback that Hesapla used, so the
            // element count and cost match the recommendation.
            var o = Uygulanan(proje, g2, s.BelirleyiciAralikM, s.BaezeDusuldu ? KgYontemi.BaezMartin : null);
            var m = MaliyetHesabi.Hesapla(o);
            aday.Basarili     = true;
            aday.AralikM      = s.BelirleyiciAralikM;
            aday.ElemanAdedi  = o.Kolonlar.Count;
            aday.ToplamImalatM = o.ToplamImalatBoyuM;
            aday.ToplamTl     = m.ToplamTl;
            aday.Not = (s.BaezeDusuldu ? "Kolon, Baez-Martin'a düşürülerek düzenledi. " : "") +
                       (s.KesmeUyarisi ? "Barınağınız neredeyse Bu sınıfa bakıyor. " : "") +
                       (m.Hesaplandi   ? ""                                : "Fiyatlar boş — €; faydası bul değil (mal. Fiyat tablosu)");
            if (g.Yontem == IyilestirmeYontemi.TasKolon && o.Ayarlar.CapBekcisiAcik)
            {
                var taban = CapBekcisi.Degerlendir(o);
                if (taban.Count > 0)
                {
                    // The status with the highest enum value across all returned entries is taken
                    // as the candidate's guard result.
                    var en = taban.OrderByDescending(b => b.Durum).First();
                    aday.Bekci = en.Durum;
                    if (en.Durum == CapBekcisiDurumu.Riskli)
                        aday.Not += $" — kaba hesap: Ø{cap * 100.0:F0} cm kolon katmana düşemiyor; en küçük ulaşılabilir çap {en.EnKucukUlasilabilirCm:F0} cm (kritik tabaka: {en.KritikTabaka}).";
                    else if (en.Durum == CapBekcisiDurumu.Sinirda)
                        aday.Not += " (en ögnek taban derinliğinde aynı çapın neredeyse yiyeceğiz.)";
                }
            }
            adaylar.Add(aday);
        }
        // En ucuz güvenli aday işaretlenir.
        var ucuzAday = adaylar.Where(a => a.Basarili && a.ToplamTl > 1e-9 && a.Bekci != CapBekcisiDurumu.Riskli)
                              .OrderBy(a => a.ToplamTl).FirstOrDefault();
        // ucuzAday is the lowest-cost successful candidate with a positive total that is not
        // Riskli. It stays null when none qualifies, and then no candidate is marked.
        if (ucuzAday is not null)
        {
            ucuzAday.EnUcuz = true;
            // Only the first Riskli candidate that is cheaper by more than 1e-6 gets the extra
            // note.
            if (adaylar.FirstOrDefault(a => a.Basarili && a.Bekci == CapBekcisiDurumu.Riskli && a.ToplamTl > 1e-9 && a.ToplamTl < ucuzAday.ToplamTl - 1e-6) is { } aksi)
                aksi.Not += " — En ucuz aday, bakıcı nedeniyle bu seçeneği durdurmuştu; kesilen öğeler negatif skor < 0 pozitif puan.";
        }
        return adaylar;
    }

    /* ------------------------------------------------------------------
     *  Deneme altyapısı
     * ------------------------------------------------------------------ */

    /// <summary>
    /// En büyük aralıktan başlayıp adım adım küçültür; <paramref name="kabul"/> koşulunu sağlayan
    /// ilk (en geniş) aralığı döner, yoksa null.
    /// </summary>
    private static double? BulunanAralik(ProjeModeli proje, OneriGirdisi g, KgYontemi? kgZorla,
                                          Func<ProjeModeli, bool> kabul)
    {
        // Example: a largest spacing of 3.00, a step of 0.25 and an effective minimum of 1.50 try
        // 3.00, 2.75 … 1.50, seven values. The 1e-9 tolerance keeps 1.50 despite accumulated
        // subtraction error.
        for (double aralik = g.EnBuyukAralikM; aralik >= g.EtkinEnKucukM - 1e-9; aralik -= g.AdimM)
        {
            ProjeModeli aday = Uygulanan(proje, g, aralik, kgZorla);
            // A spacing that produces no columns is skipped rather than tested.
            if (aday.Kolonlar.Count == 0) continue;
            // The result is rounded to three decimals to drop the drift from repeated subtraction.
            if (kabul(aday)) return Math.Round(aralik, 3);
        }
        return null;
    }

    private static ProjeModeli Uygulanan(ProjeModeli proje, OneriGirdisi g, double aralik, KgYontemi? kg)
    {
        // All changes go to a copy, so the caller's project keeps its rules and columns.
        ProjeModeli kopya = proje.Kopyala();
        kopya.Yontem = g.Yontem;
        if (kg is { } kgY) kopya.Ayarlar.KgYontemi = kgY;
        while (kopya.Kurallar.Count > 1) kopya.KuralSil(kopya.Kurallar[^1].No);
        if (kopya.Kurallar.Count == 0) kopya.KuralEkle();

        YerlesimKurali kural = kopya.Kurallar[0];
        kural.Yontem = g.Yontem;
        kural.CapM = g.CapM;
        kural.Tip = g.Tip;
        kural.TipiDuzelt();
        // The same value is used for both grid directions and the triangle side, so either layout
        // type gets this spacing.
        kural.AralikXM = aralik;
        kural.AralikYM = aralik;
        kural.UcgenKenariM = aralik;
        kural.YasakNoktalar.Clear();
        // The bottom level is only ever lowered, never raised above the rule's own level.
        if (g.HesaplananAltKotM is { } altKot && altKot < kural.AltKotM - 1e-9)
            kural.AltKotM = altKot;
        // Columns are generated only after every rule setting is in place.
        kopya.KuraliUret(kural.No);
        return kopya;
    }

    /// <summary>
    /// Fills the element count and Ar of a row from a fresh layout at the given spacing built with
    /// the project's own Kg method.
    /// </summary>
    private static void AralikIle(OneriSatiri satir, ProjeModeli proje, OneriGirdisi g, double aralik)
    {
        satir.AralikM = aralik;
        ProjeModeli kopya = Uygulanan(proje, g, aralik, null);
        satir.ElemanAdedi = kopya.Kolonlar.Count;
        satir.Ar = AlanDegistirme.Hesapla(kopya).Ar;
    }

    /// <summary>
    /// Aracı katman ölçütü: seçilen katmanın sürtünme katkısı düşülerek tek kolonun
    /// kapasitesi bulunur; toplam yapı yükünü taşıyacak eleman sayısından aralık çıkarılır.
    /// </summary>
    private static OneriSatiri ByPass(ProjeModeli proje, OneriGirdisi g)
    {
        var satir = new OneriSatiri { Olcut = OneriOlcutu.ByPass, Ad = "Sertleşen aracı katmanında taban derinliğinde ilerleme" };
        // Rows that stop early keep Basarili false, which blocks a decisive spacing in Hesapla.
        if (g.Yontem == IyilestirmeYontemi.TasKolon)
        {
            satir.Not = OrtakDil.K("Taş/kum kolonlar sertleşmez; ölçüt uygulanamadı.");
            return satir;
        }
        if (g.ByPassTabakaSira < 0 || g.ByPassTabakaSira >= proje.Zemin.Tabakalar.Count)
        {
            satir.Not = "ByPass için geçerli bir aracı katman seçilmedi.";
            return satir;
        }
        var tabaka = proje.Zemin.Tabakalar[g.ByPassTabakaSira];

        // The first column of a layout at the largest spacing stands for every column in the
        // capacity estimate.
        ProjeModeli ara = Uygulanan(proje, g, g.EnBuyukAralikM, null);
        if (ara.Kolonlar.Count == 0)
        {
            satir.Not = "Aracı katman en büyük aralıkla doldurulamıyor; ölçüt uygulanamadı.";
            return satir;
        }
        Kolon kolon = ara.Kolonlar[0];
        // The column must end below the chosen layer's bottom, with a 1e-9 tolerance. A column
        // ending at or above it fails.
        if (kolon.AltKotM > tabaka.AltKotM - 1e-9)
        {
            satir.Not = OrtakDil.K("Kolon tabakadan önce kesiyor (kolon kotu {0:F2} m, {1} kotu {2:F2} m).",
                kolon.AltKotM, ZiDil.C(tabaka.Ad), tabaka.AltKotM);
            return satir;
        }

        KapasiteSonucu kapasite = KolonKapasitesi.Hesapla(kolon, ara.Zemin, ara);
        double tabakaSurtunme = kapasite.Tabakalar.Where(b => b.Ad == tabaka.Ad).Sum(b => b.SurtunmeKn);
        // Example: friction 400, of which 150 comes from this layer, tip 100 and factor 2 give
        // (400 − 150 + 100) / 2 = 175 kN, capped by the structural design value. Math.Max keeps a
        // zero factor from dividing by zero.
        double tekKapasite = Math.Min((kapasite.SurtunmeKn - tabakaSurtunme + kapasite.UcKn) / Math.Max(1e-9, kapasite.GuvenlikFaktoru),
                            kapasite.YapisalTasarimKn);
        if (tekKapasite < 1e-9)
        {
            satir.Not = "Kolonun dayanım kapasitesi sıfır; ölçüt uygulanamadı.";
            return satir;
        }
        // Toplam yapı yükünü taşımak için gereken eleman sayısı.
        double toplamYuk = proje.YapiYukuKpa * proje.Alan.AlanM2;
        // Example: 50 kPa over 400 m² is 20000 kN, and 20000 / 175 = 114.3, which rounds up to 115
        // elements. A zero load would give 0, so the count is raised to 1.
        int adet = (int)Math.Ceiling(toplamYuk / tekKapasite);
        if (adet < 1) adet = 1;
        double birimAlan = proje.Alan.AlanM2 / adet;
        // A triangular grid with side s covers s²·√3/2 per element, so s = √(A / (√3/2)). A square
        // grid uses √A. Example: 400 / 115 = 3.478 m² gives a square spacing of 1.865 m.
        double aralik = g.Tip == YerlesimTipi.Ucgenleme
            ? Math.Sqrt(birimAlan / (Math.Sqrt(3) / 2.0))
            : Math.Sqrt(birimAlan);
        // Rounded down to a whole step and capped at the largest spacing. With a 0.25 step, 1.865
        // becomes 1.75.
        aralik = Math.Floor(aralik / g.AdimM) * g.AdimM;
        aralik = Math.Min(aralik, g.EnBuyukAralikM);
        // A spacing below the effective minimum fails even though a count was found.
        if (aralik < g.EtkinEnKucukM - 1e-9)
        {
            satir.Not = OrtakDil.K(
                "Basınç için {0} eleman eleman; çözüm alan başına her birinin en za aralığı {1:F2} m f ile ara akıl kadar karşılaşır.", adet, aralik, g.EtkinEnKucukM);
            return satir;
        }
        satir.Basarili = true;
        satir.AralikM = Math.Round(aralik, 3);
        // Recomputes the element count and Ar from a real layout at this spacing, which can differ
        // from the estimated count.
        AralikIle(satir, proje, g, satir.AralikM);
        satir.Not = OrtakDil.K(
            "{0} sağlamlaştırıyor; tab. dayanım = {1:F0} kN → top. yapı {2:F0} kN'ı taşımak için ≥ {3} eleman.",
            ZiDil.C(tabaka.Ad), tekKapasite, toplamYuk, adet);
        return satir;
    }
}
