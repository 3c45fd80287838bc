/*
 * Builds the ultimate-limit-state check table for a soil nail wall and renders it as fixed-width
 * text. Kur is the entry point: it takes the run, casing, sliding, heave and serviceability
 * results and appends numbered UlsSatiri rows in a fixed order to a new UlsOzeti, followed by
 * closing notes. Any input that is null, invalid or not found becomes a row with no Ed/Rd and an
 * undetermined verdict rather than being dropped. Metin is called afterwards on the finished
 * summary; EgilmeSatiri, SayiMetni and Kisalt are helpers for building and formatting rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Renvefen.Core;

/// <summary>
/// Zemin civisi duvarı için nihai sınır durumu (ULS) tahkik satırlarını kurar ve metin tablosu olarak yazar.
/// </summary>
public static class ZeminCivisiUls
{
    /// <summary>
    /// Turns an adequacy flag into the verdict text: true gives the "VAR"/"HOLD" pair and false
    /// gives the "YOK"/"FAIL" pair.
    /// </summary>
    private static string HukumMetni(bool yeterli) => yeterli ? Diagnostics.Pick("VAR", "HOLD") : Diagnostics.Pick("YOK", "FAIL");
    /// <summary>
    /// Verdict text for rows whose adequacy cannot be decided; these rows usually leave Yeterli
    /// null as well.
    /// </summary>
    private static string BelirsizHukum() => Diagnostics.Pick("BELİRSİZ", "UNDETERMINED");
    /// <summary>
    /// Callers can pass kaplamaYokNedeni to explain a missing casing result; when it is blank, null
    /// casing results produce undetermined rows instead.
    /// </summary>
    public static UlsOzeti Kur(ZeminCivisiDuvari duvar, ZeminCivisiKosumSonucu kosum, KaplamaSonucu kaplama, NihaiKaplamaSonucu nihai,
                               TabandaKaymaSonucu kayma, TabanKabarmasiSonucu kabarma, SlsTahminSonucu sls,
                               HesapYaklasimiSonucu? yaklasim = null, string kaplamaYokNedeni = null)
    {
        // Every row and note below goes into this one summary, and it is returned unchanged at the
        // end.
        UlsOzeti o = new UlsOzeti();
        // Only when this is true, together with a null casing or final-casing result, does a row
        // take its verdict and note from YokSatiri instead of BelirsizHukum.
        bool di = !string.IsNullOrWhiteSpace(kaplamaYokNedeni);
        string v = Diagnostics.Pick("Bilinmiyor, girmediğiniz özellik:", "Bilinmiyor, girmediğiniz özellik:");
        // Local helper that copies the caller's missing-casing reason into the row note, so every
        // such row explains itself the same way.
        UlsSatiri YokSatiri(int no, string mod, string madde) => new UlsSatiri { No = no, Mod = mod, Hukum = v, Madde = madde, Not = kaplamaYokNedeni };
        List<KademeKosumSonucu> gercekR = new List<KademeKosumSonucu>();
        List<KademeKosumSonucu> denkleK = new List<KademeKosumSonucu>();
        // Levels that are not valid or whose safety factor is NaN or infinite are left out of both
        // lists.
        foreach (KademeKosumSonucu kademe in kosum.Kademeler.Where(k => k.Gecerli && double.IsFinite(k.GuvenlikSayisi)))
        {
            // A level counts as a real candidate if at least one nail row has both an effective
            // length and a remaining inner length above 1e-6 m. Example: a level with 3 installed
            // rows, all of them with zero remaining inner length, goes to denkleK. A level with no
            // installed rows always goes to gercekR.
            bool cd = kademe.SiraSonuclari.Any(s => s.EtkinBoyM > 1e-6 && s.IcerideKalanBoyM > 1e-6);
            if (kademe.KuruluSiraSayisi > 0 && !cd) denkleK.Add(kademe); else gercekR.Add(kademe);
        }
        // The governing real level is the one with the smallest safety factor. This is null when
        // no level qualified, and that case is handled by the second branch below.
        KademeKosumSonucu akma = gercekR.OrderBy(k => k.GuvenlikSayisi).FirstOrDefault();
        // Counted over all levels, including those that were filtered out above.
        int mekanizmaYok = kosum.Kademeler.Count(k => k.MekanizmaYok);
        // Without a real candidate, row 1 is only marked adequate when at least one level reports
        // no mechanism and every level's Hukum is true. In all other cases Yeterli stays null and
        // the verdict is undetermined.
        o.Satirlar.Add(akma != null
            ? new UlsSatiri { No = 1, Mod = Diagnostics.Pick("Akma: Calladine/Sokol erişilemez statik emniyet", "Yield: Calladine/Sokol inaccessible static safeguard"), Birim = "sayı", Ed = akma.GerekliGuvenlik, Rd = akma.GuvenlikSayisi, Yeterli = akma.Yeterli, Hukum = HukumMetni(akma.Yeterli), Madde = "TBDY 6.4(e-3) / Calladine-Sokol minimum alan", Not = string.Format(Diagnostics.Pick("Baskın sınıf: {0}; toplam {1}. Bu Calladine/Sokol minimum alanı kaçış mekanizmalarındaki ara düğüm kabaymış gibi tutulamaz payında değerlendirilmiştir. Tam limit analiz değildir.", "Dominant class: {0}; total {1}. This Calladine/Sokol minimum area is assessed against an intermediate-node clearance of admissible mechanisms. This is not collapse load analysis."), akma.Kademe.Etiket, gercekR.Count) }
            : new UlsSatiri { No = 1, Mod = Diagnostics.Pick("Akma: Calladine/Sokol erişilemez statik emniyet", "Yield: Calladine/Sokol inaccessible static safeguard"), Birim = "sayı", Yeterli = mekanizmaYok > 0 && kosum.Kademeler.All(k => k.Hukum) ? true : null, Hukum = mekanizmaYok > 0 && kosum.Kademeler.All(k => k.Hukum) ? Diagnostics.Pick("VAR", "HOLD") : BelirsizHukum(),
                        Madde = "TBDY 6.4(e-3) / Calladine-Sokol minimum alan", Not = Diagnostics.Pick("Gerçek aday kademe yok; erişilemez olanlar 6.4(e-3) minimum alanı üretmez.", "No actual candidate level exists; failures outside the screened mechanism set cannot produce the 6.4(e-3) minimum area.") });
        // The weakest equivalent level competes with the outer result for row 2.
        KademeKosumSonucu denkle = denkleK.OrderBy(k => k.GuvenlikSayisi).FirstOrDefault();
        DisStabiliteSonucu dis = kosum.DisBelirleyen;
        string disMod = Diagnostics.Pick("Geçiş stabilitesi (Calladine-Sokol)", "Transfer stability (Calladine-Sokol)");
        // Row 2 comes from one of three branches: an outer governing result, an outer search that
        // found nothing with no equivalent level, or the equivalent level alone.
        if (dis != null)
        {
            // The equivalent level governs only when its safety factor is strictly lower. On a tie
            // the outer result is used.
            bool denkleBaskin = denkle != null && denkle.GuvenlikSayisi < dis.GuvenlikSayisi;
            double ged = denkleBaskin ? denkle.GerekliGuvenlik : dis.GerekliGuvenlik;
            double rd = denkleBaskin ? denkle.GuvenlikSayisi : dis.GuvenlikSayisi;
            bool h = denkleBaskin ? denkle.Yeterli : dis.Yeterli;
            // Describes the outer result by level label, type name and the solver name taken from
            // the run's method, whichever source is used for Ed/Rd.
            string aciklama = string.Format(Diagnostics.Pick("{0} kademesindeki {1}; yanıt eğrisinde {2}.", "{1} at {0}: {2} in the response curve."), dis.Kademe.Etiket, dis.TurAdi, GleSolver.NameOf(SolverChoiceMap.ToMethod(kosum.Yontem)), dis.GuvenlikSayisi);
            // When the equivalent level governs, its label and safety factor are added after the
            // outer description so that both values are shown.
            o.Satirlar.Add(new UlsSatiri { No = 2, Mod = disMod, Birim = "sayı", Ed = ged, Rd = rd, Yeterli = h, Hukum = HukumMetni(h), Madde = "TBDY 6.4(e-4): Calladine-Sokol erişilemeyen iç kaçışlar yalnız sonlu pekleştirme payıdır", Not = denkleBaskin ? aciklama + string.Format(Diagnostics.Pick(" İç siyrilması baskın {0} kademesi karşılaştırma için GK={1:F3}.", " Dominant bond {0} at {0} for comparison GF={1:F3}."), denkle.Kademe.Etiket, denkle.GuvenlikSayisi) : aciklama });
        }
        else if (kosum.DisAramaYapildi && denkle == null) o.Satirlar.Add(new UlsSatiri { No = 2, Mod = disMod, Birim = "sayı", Yeterli = null, Hukum = BelirsizHukum(), Madde = "TBDY 6.4(e-4): Calladine-Sokol erişilemeyen iç kaçışlar yalnız sonlu pekleştirme payıdır", Not = Diagnostics.Pick("Hiçbir kademede yanıt sönümünde çözüm bulunmadı; iç siyrilması ve minimum alan gerçek bir kaçış mekanizması üretmedi.", "No solution at response arc-length absorption was found; inner bond and minimum area produced no actual collapse mechanism.") });
        else o.Satirlar.Add(denkle != null
            ? new UlsSatiri
            {
                No = 2,
                Mod = disMod,
                Birim = "sayı",
                Ed = denkle.GerekliGuvenlik,
                Rd = denkle.GuvenlikSayisi,
                Yeterli = denkle.Yeterli,
                Hukum = HukumMetni(denkle.Yeterli),
                Madde = "TBDY 6.4(e-4)/6.4(e-3)",
                Not = string.Format(kosum.DisAramaYapildi
                    ? Diagnostics.Pick("{0} kademesinde eşdeğer bir geçiş stabilitesi olarak tanılandı; yanıt sönümünde çözüm yok", "Equivalent transfer stability at {0}; no solution at absorption cap") : Diagnostics.Pick("{0} iç siyrilması yanıt sönümü altında çözüldü", "{0} inner bond solved under response absorption"),
                    denkle.Kademe.Etiket)
            }
            : new UlsSatiri
            {
                No = 2,
                Mod = disMod,
                Birim = "sayı",
                Yeterli = null,
                Hukum = BelirsizHukum(),
                Madde = "TBDY 6.4(e-4)/6.4(e-3)",
                Not = Diagnostics.Pick("Hiçbir mekanizma bulunamadı; ancak iç siyrilma sönümlenmiş çözüm gerçek bir mekanizmanın sınırını ayırt edememiştir; minimum alan erişilemez çözüm hatası alır", "No mechanism found. Yet an absorbed bond solution cannot classify a real limit mechanism; minimum area receives an inaccessible-solution failure")
            });

        // Row 3 (base heave) has four cases: no result, not applicable, applicable but invalid,
        // and valid. Only the valid case fills Ed/Rd in kPa.
        TabanKabarmasiSonucu kb = kabarma;
        List<UlsSatiri> sg = o.Satirlar;
        if (kb != null)
        {
            // A result that is not applicable takes its verdict from UlsOzeti.OlmadanBicimlendir
            // instead of the undetermined text.
            if (kb.Uygulanir)
            {
                // Invalid but applicable results show the result's Gecersizlik text as the note.
                if (kb.Gecerli)
                    sg.Add(new UlsSatiri { No = 3, Mod = Diagnostics.Pick("Tabandan yukarı doğru boşalma", "Basal inner-to-outer release"), Birim = "kPa", Ed = kb.EdKpa, Rd = kb.RdKpa, Yeterli = kb.Yeterli, Hukum = HukumMetni(kb.Yeterli), Madde = Diagnostics.Pick("TBDY 6.4(e)/6.9 (yordamın sınırı)", "TBDY 6.4(e)/6.9 (method limit)"), Not = string.Format(CultureInfo.InvariantCulture, "Tablo6.9 m.8, LRFD. Ca için en uygun dışa kabarma düğümü; sadece tabanda HER ANKRAJTAN 4 KAT ÜSTÜNDEN BAŞLAYAN sınırlı serbest boy; atlanan ankraj yoksa 8 sınıf, dış kelepçede 16 sınıf. φ_RB={0:F2}, φ_bp={1:F2}, γ_bp={2:F2}", kb.PhiBH, kb.FsDenk516, kb.FsGerekli) });
                else sg.Add(new UlsSatiri { No = 3, Mod = Diagnostics.Pick("Tabandan yukarı doğru boşalma", "Basal inner-to-outer release"), Hukum = BelirsizHukum(), Madde = Diagnostics.Pick("TBDY 6.5 (yordamın sınırı)", "TBDY 6.5 (method limit)"), Not = kb.Gecersizlik });
            }
            else sg.Add(new UlsSatiri { No = 3, Mod = Diagnostics.Pick("Tabandan yukarı doğru boşalma", "Basal inner-to-outer release"), Hukum = UlsOzeti.OlmadanBicimlendir(), Madde = Diagnostics.Pick("TBDY 6.5 (yordamın sınırı)", "TBDY 6.5 (method limit)"), Not = kb.Gecersizlik });
        }
        else sg.Add(new UlsSatiri { No = 3, Mod = Diagnostics.Pick("Tabandan yukarı doğru boşalma", "Basal inner-to-outer release"), Hukum = BelirsizHukum(), Madde = "TBDY 6.4(e)/6.5 (bütünsel tahkik)" });
        TabandaKaymaSonucu kaymapas = kayma;
        List<UlsSatiri> sj = o.Satirlar;
        // The demand is the driving force scaled by the required factor and the capacity is the
        // resistance. Example: 100 kN/m driving force with a required factor of 1.5 gives Ed = 150
        // kN/m against DirencKnM. Adequacy itself comes from the sliding result.
        if (kaymapas != null && kaymapas.Gecerli) sj.Add(new UlsSatiri { No = 4, Mod = Diagnostics.Pick("Tabandan tekil kayma", "Single basal sliding"), Birim = "kN/m", Ed = kaymapas.DeviriciKnM * kaymapas.GerekliGuvenlik, Rd = kaymapas.DirencKnM, Yeterli = kaymapas.Yeterli, Hukum = HukumMetni(kaymapas.Yeterli), Madde = "TBDY 6.4(e)/6.9 (yordamın sınırı)", Not = string.Format(Diagnostics.Pick("Tabandan tekil kayma için en az GK {0:F2} (≥ GI {1:F2})", "Minimum FS for basal sliding {0:F2} (≥ FF {1:F2})"), kaymapas.GuvenlikSayisi, kaymapas.GerekliGuvenlik) });
        else sj.Add(new UlsSatiri { No = 4, Mod = Diagnostics.Pick("Tabandan tekil kayma", "Single basal sliding"), Hukum = BelirsizHukum(), Madde = "TBDY 189.4.D.2", Not = kaymapas?.Gecersizlik ?? string.Empty });
        // Pairs every nail row with its level across all levels, including levels dropped by the
        // validity filter above, so rows 5 and 6 search every row.
        List<(KademeKosumSonucu k, CiviSirasiSonucu s)> sira = kosum.Kademeler.SelectMany(k => k.SiraSonuclari.Select(s => (k, s))).ToList();
        // Picks the row with the highest finite bond ratio. If there is none, FirstOrDefault
        // returns a default tuple whose s is null, and the check below relies on that.
        var em = sira.Where(x => double.IsFinite(x.s.SiyrilmaTahkikOrani)).OrderByDescending(x => x.s.SiyrilmaTahkikOrani).FirstOrDefault();
        // Ratios up to 1 plus 1e-12 still count as adequate, so a ratio of 1.0000000000005 passes.
        // The same tolerance is used for every ratio check in this file.
        if (em.s != null)
            o.Satirlar.Add(new UlsSatiri { No = 5, Mod = Diagnostics.Pick("Donatı siyrilmasi", "Bond failure"), Birim = "kN", Ed = em.s.TdMaksSiyrilmaKn, Rd = em.s.SiyrilmaTasarimKn, Yeterli = em.s.SiyrilmaTahkikOrani <= 1.000000000001, Hukum = HukumMetni(em.s.SiyrilmaTahkikOrani <= 1.000000000001), Madde = "TBDY 6.9 / 6.4(e-4)", Not = string.Format(Diagnostics.Pick("{0}. çubukta, {1} kademesinde (boy = iletim uzunluğunun max(2STR, Aa/2) olduğu kaçış mekanizmasının hakim kesiti)", "{1} at {0}th tie (the dominant cross-section of the mechanism where length = Aa / 2)"), em.s.No, em.k.Kademe.Etiket) });
        else o.Satirlar.Add(new UlsSatiri { No = 5, Mod = Diagnostics.Pick("Donatı siyrilmasi", "Bond failure"), Hukum = BelirsizHukum(), Madde = "TBDY 6.9", Not = Diagnostics.Pick("Çubuk siyrilma oranı için çözüm bulunamadı", "No nail bond ratio was found") });
        // Same selection as row 5, but for the tensile rupture ratio. It may pick a different row
        // or level than row 5.
        var baslik = sira.Where(x => double.IsFinite(x.s.KopmaTahkikOrani)).OrderByDescending(x => x.s.KopmaTahkikOrani).FirstOrDefault();
        if (baslik.s != null)
            o.Satirlar.Add(new UlsSatiri { No = 6, Mod = Diagnostics.Pick("Çekmeden donatı kopması", "Nail tensile rupture"), Birim = "kN", Ed = baslik.s.TdMaksKopmaKn, Rd = baslik.s.CelikTasarimKn, Yeterli = baslik.s.KopmaTahkikOrani <= 1.000000000001, Hukum = HukumMetni(baslik.s.KopmaTahkikOrani <= 1.000000000001), Madde = "TBDY 6.4(e-4)/6.9", Not = string.Format(Diagnostics.Pick("{0}. çubukta, {1} kademesinde (boy = iletim uzunluğunun max(2STR, Aa/2) olduğu kaçış mekanizmasının hakim kesiti)", "{1} at {0}th tie (the dominant cross-section of the mechanism where length = Aa / 2)"), baslik.s.No, baslik.k.Kademe.Etiket) });
        else o.Satirlar.Add(new UlsSatiri { No = 6, Mod = Diagnostics.Pick("Çekmeden donatı kopması", "Nail tensile rupture"), Hukum = BelirsizHukum(), Madde = "TBDY 6.9/6.9", Not = Diagnostics.Pick("Çubuk yapısı yanıt takibine girmedi", "Nail structure did not enter the response analysis") });
        // The casing bending row comes from EgilmeSatiri unless the casing is null and a reason
        // was given. A null casing with no reason still reaches EgilmeSatiri and becomes
        // undetermined there.
        if (!(kaplama == null && di)) o.Satirlar.Add(EgilmeSatiri(kaplama, Diagnostics.Pick("Duvar betonarme kaplaması başlıca doğu plastiği", "Wall reinforced-concrete casing principal curvature capacity")));
        else o.Satirlar.Add(YokSatiri(7, Diagnostics.Pick("Duvar betonarme kaplaması başlıca doğu plastiği", "Wall reinforced-concrete casing principal curvature capacity"), "Tablo 6.15 / 7.2.4"));
        // The final-casing bending row is added only for walls marked CiviKullanim.Kalici. Other
        // walls have no second row 7.
        if (duvar.Kullanim == CiviKullanim.Kalici)
        {
            // A valid final result feeds its Egilme part through the same helper. A null result
            // with a reason becomes a YokSatiri row, and anything else is undetermined with the
            // result's Gecersizlik note.
            if (nihai != null && nihai.Gecerli) o.Satirlar.Add(EgilmeSatiri(nihai.Egilme, Diagnostics.Pick("Duvar doğu plastiğinde eşzamanlı dikey-düşey", "Wall with simultaneous moment in the principal plane")));
            else if (nihai == null && di) o.Satirlar.Add(YokSatiri(7, Diagnostics.Pick("Duvar doğu plastiğinde eşzamanlı dikey-düşey", "Wall with simultaneous moment in the principal plane"), "TBDY 6.4(e-4)/6.9"));
            else o.Satirlar.Add(new UlsSatiri { No = 7, Mod = Diagnostics.Pick("Duvar doğu plastiğinde eşzamanlı dikey-düşey", "Wall with simultaneous moment in the principal plane"), Hukum = BelirsizHukum(), Madde = "TBDY 6.4(e-4)/6.9", Not = nihai?.Gecersizlik ?? string.Empty });
        }
        // Punching row for the casing: valid results compare punching load with capacity, and null
        // or invalid ones are undetermined. The missing-casing case follows the same rule as row
        // 7.
        if (!(kaplama == null && di)) o.Satirlar.Add(kaplama != null && kaplama.Gecerli ? new UlsSatiri { No = 8, Mod = Diagnostics.Pick("Üst kaplama betonarme welded yatay saplama", "Top surface Bekaert-Dramix shear rating"), Birim = "kN", Ed = kaplama.ZimbalamaYukuKn, Rd = kaplama.ZimbalamaKapasitesiKn, Yeterli = kaplama.ZimbalamaOrani <= 1.000000000001, Hukum = HukumMetni(kaplama.ZimbalamaOrani <= 1.000000000001), Madde = "TBDY 6.4(e-4)/6.9", Not = Diagnostics.Pick("kaplamadaki çekme–kesme gerilme eşzamanlılaşacak girip yoktur", "shear load in the casing accompanied by tensile term") } : new UlsSatiri { No = 8, Mod = Diagnostics.Pick("Üst kaplama betonarme welded yatay saplama", "Top surface Bekaert-Dramix shear rating"), Hukum = BelirsizHukum(), Madde = "TBDY 6.4(e-4)/6.9", Not = kaplama?.Gecersizlik ?? string.Empty });
        else o.Satirlar.Add(YokSatiri(8, Diagnostics.Pick("Üst kaplama betonarme welded yatay saplama", "Top surface Bekaert-Dramix shear rating"), "TBDY 6.4(e-4)/6.9"));
        // For permanent walls two more rows are added, in order: punching of the final casing,
        // then the stud check.
        if (duvar.Kullanim == CiviKullanim.Kalici)
        {
            // Computed once so both following rows use the same validity test.
            bool nh = nihai != null && nihai.Gecerli;
            if (!(nihai == null && di)) o.Satirlar.Add(nh ? new UlsSatiri { No = 8, Mod = Diagnostics.Pick("Kalıcı kaplama başlayıp kaplama girip nihai boyundaşatış", "Permanent casing basal end bearing over the bearing plate"), Birim = "kN", Ed = nihai.ZimbalamaYukuKn, Rd = nihai.ZimbalamaKapasitesiKn, Yeterli = nihai.ZimbalamaOrani <= 1.000000000001, Hukum = HukumMetni(nihai.ZimbalamaOrani <= 1.000000000001), Madde = "TBDY 6.9 / 6.4(e-4)" } : new UlsSatiri { No = 8, Mod = Diagnostics.Pick("Kalıcı kaplama başlayıp kaplama girip nihai boyundaşatış", "Permanent casing basal end bearing over the bearing plate"), Hukum = BelirsizHukum(), Madde = "TBDY 6.4(e-4)/6.9", Not = nihai?.Gecersizlik ?? string.Empty });
            else o.Satirlar.Add(YokSatiri(8, Diagnostics.Pick("Kalıcı kaplama başlayıp kaplama girip nihai boyundaşatış", "Permanent casing basal end bearing over the bearing plate"), "TBDY 6.4(e-4)/6.9"));
            // The stud row passes only if the stud ratio is within tolerance and both head area
            // and head thickness are adequate. A note is written only when one of the head checks
            // fails.
            if (!(nihai == null && di)) o.Satirlar.Add(nh ? new UlsSatiri { No = 8, Mod = Diagnostics.Pick("Kalıcı kaplama sağlamlık saplama + Bekaert-Dramix basal grade", "Permanent casing shear key Bekaert-Dramix resistance"), Birim = "kN", Ed = nihai.SaplamaYukuKn, Rd = nihai.RfhTasarimKn, Yeterli = nihai.SaplamaOrani <= 1.000000000001 && nihai.BasAlaniYeterli && nihai.BasKalinligiYeterli, Hukum = HukumMetni(nihai.SaplamaOrani <= 1.000000000001 && nihai.BasAlaniYeterli && nihai.BasKalinligiYeterli), Madde = "TBDY 6.9(b)", Not = (nihai.BasAlaniYeterli && nihai.BasKalinligiYeterli) ? string.Empty : Diagnostics.Pick("Min B=2.6m/25mm/tüm basit sapmalı mahalli girip yoktur", "Min Bekaert-Dramix B=2.6 m/25 mm/if nowhere precast cleat fattening case") } : new UlsSatiri { No = 8, Mod = Diagnostics.Pick("Kalıcı kaplama sağlamlık saplama + Bekaert-Dramix basal grade", "Permanent casing shear key Bekaert-Dramix resistance"), Hukum = BelirsizHukum(), Madde = "TBDY 6.9(b)" });
            else o.Satirlar.Add(YokSatiri(8, Diagnostics.Pick("Kalıcı kaplama sağlamlık saplama + Bekaert-Dramix basal grade", "Permanent casing shear key Bekaert-Dramix resistance"), "TBDY 6.9(b)"));
        }
        // The serviceability row compares the estimated displacement with its limit in metres. If
        // the relation is not valid, Yeterli is null and the verdict is the "GEÇERSİZ"/"INVALID"
        // text, not the undetermined one.
        o.Satirlar.Add(sls != null && sls.Gecerli
            ? new UlsSatiri { No = 9, Mod = Diagnostics.Pick("Temel bölge davranı indüklü kabarma", "Bedding displacement limit by wedge mechanism"), Birim = "m", Ed = sls.DeltaHM, Rd = sls.SinirM, Yeterli = sls.BagintiGecerli ? sls.SinirSaglaniyor : (bool?)null, Hukum = sls.BagintiGecerli ? HukumMetni(sls.SinirSaglaniyor) : Diagnostics.Pick("GEÇERSİZ", "INVALID"), Madde = "Tablo6.16-6.17", Not = sls.BagintiGecerli ? string.Format(Diagnostics.Pick("ΔH≈{0:F3} m; değerlendirmede zemin köprü boyu rezisins 18 gerilmeli 14b135 (b≈2,34 m) hareket azlaması, drenajsız.", "ΔH≈{0:F3} m; per Table6.16-6.17 factor with native-bedding arch span b≈2.34 m on 18 kg/cm² steel and 1:4 taper, drained."), sls.DdefM) : Diagnostics.Pick("Çözüm bulunamadı.", "No solution found.") }
            : new UlsSatiri { No = 9, Mod = Diagnostics.Pick("Temel bölge davranı indüklü kabarma", "Bedding displacement limit by wedge mechanism"), Hukum = BelirsizHukum(), Madde = "Tablo 6.15 / 7.2.4", Not = sls?.Gecersizlik ?? string.Empty });
        // The method choice adds its justification and then its warnings as notes, before the
        // fixed closing note.
        if (yaklasim != null)
        {
            o.Notlar.Add(yaklasim.Gerekce);
            o.Notlar.AddRange(yaklasim.Uyarilar);
        }
        // This closing note is added to every summary, whatever rows were produced.
        o.Notlar.Add(Diagnostics.Pick("Donatı çekme/ polu eş/bükülme momentinin, kaplama bükülme momentinin ayrı; pekleştirme başlıca olmama nedeniyle bastan değerlendirilmiş al kritiği sayılabilmez.", "Reinforcement tensile/ shear term pairings independently of casing bending; saturation is not a governing capacity when pairings remain neglected."));
        return o;
    }

    private static UlsSatiri EgilmeSatiri(KaplamaSonucu k, string mod)
    {
        // A null or invalid casing gives an undetermined row 7 with the casing's Gecersizlik text,
        // or an empty note when the casing is null.
        if (k == null || !k.Gecerli)
            return new UlsSatiri { No = 7, Mod = mod, Hukum = BelirsizHukum(), Madde = "Tablo 6.15 / 7.2.4", Not = k?.Gecersizlik ?? string.Empty };
        // A casing without a defined mesh stays undetermined. The note joins a fixed prefix with
        // the mesh read error, which may be null.
        if (!k.HasirTanimli)
            return new UlsSatiri { No = 7, Mod = mod, Hukum = BelirsizHukum(), Madde = "Tablo 6.15 / 7.2.4", Not = Diagnostics.Pick("Welded donatı tanımlı ve girip: ", "Welded remainder docking afterbody present and install: ") + k.Hasir?.Okuma.Hata };
        // The row reports the direction with the larger bending ratio, and a tie goes to the
        // vertical direction. Example: vertical 0.8 and horizontal 0.9 show the horizontal moment
        // and horizontal capacity.
        bool dm = k.DuseyEgilmeOrani >= k.YatayEgilmeOrani;
        double med = dm ? k.DuseyMomentKnmPerM : k.YatayMomentKnmPerM;
        double mer = dm ? k.MomentKapasitesiDuseyKnmPerM : k.MomentKapasitesiYatayKnmPerM;
        // Adequacy needs both directions within tolerance, not only the direction that is shown.
        bool h = k.DuseyEgilmeOrani <= 1.000000000001 && k.YatayEgilmeOrani <= 1.000000000001;
        return new UlsSatiri { No = 7, Mod = mod, Birim = "kNm/m", Ed = med, Rd = mer, Yeterli = h, Hukum = HukumMetni(h), Madde = "Tablo 6.15 / 7.2.4" };
    }

    /// <summary>
    /// Writes a heading, a 70-character rule and column titles, then one line per row followed by
    /// its note if it has one, and finally the summary notes.
    /// </summary>
    public static string Metin(
            UlsOzeti o)
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine(Diagnostics.Pick("=== Zemin civisi pekleşmesi (ULS) — em kaçış tahkiki ===", "=== Zemin civisi pekleşmesi (ULS) — em kaçış tahkiki ==="));
        s.AppendLine(new string('-', 70));
        s.AppendLine(Diagnostics.Pick("# Mod                                 Ed        Rd     Oran Birim  Hüküm Madde", "# Mod                                 Ed        Rd     Oran Birim  Hüküm Madde"));
        foreach (UlsSatiri s2 in o.Satirlar)
        {
            // Columns are right- or left-aligned to fixed widths. The mode is cut to 36 characters
            // and the verdict to 17, while a non-finite Oran prints as a dash.
            s.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0,2} {1,-36} {2,8} {3,8} {4,6} {5,-4}  {6,-9} {7}", s2.No == 9 ? "9" : s2.No.ToString(CultureInfo.InvariantCulture), Kisalt(s2.Mod, 36), SayiMetni(s2.Ed), SayiMetni(s2.Rd), double.IsFinite(s2.Oran) ? s2.Oran.ToString("F2", CultureInfo.InvariantCulture) : "—", s2.Birim, Kisalt(s2.Hukum, 17), s2.Madde));
            // Notes go on their own indented line under the row, so long texts do not break the
            // column layout.
            if (!string.IsNullOrWhiteSpace(s2.Not))
                s.AppendLine("    - " + s2.Not);
        }
        foreach (string s3 in o.Notlar)
            s.AppendLine("  Not: " + s3);
        return s.ToString();
    }

    /// <summary>
    /// Non-finite values print as a dash. Magnitudes of 100 or more get one decimal and smaller
    /// ones get two, so 123.456 prints "123.5" and 12.3456 prints "12.35".
    /// </summary>
    private static string SayiMetni(double c) => double.IsFinite(c) ? c.ToString(Math.Abs(c) >= 100 ? "F1" : "F2", CultureInfo.InvariantCulture) : "—";
    /// <summary>
    /// Cuts text longer than the given length; shorter text is returned as is, without padding.
    /// </summary>
    private static string Kisalt(string metin, int uzunluk) => metin.Length <= uzunluk ? metin : metin.Substring(0, uzunluk);
}
