/*
 * Combines the project's previous soil bearing capacity and settlement with the column capacity,
 * the area replacement ratio and several settlement analyses to produce final (improved) soil
 * values in one FinalZeminSonucu. Every step writes into that result object. Each early exit
 * returns it with only the fields filled so far and with explanatory notes, so Hesaplandi becomes
 * true only when the whole chain finishes. The order is fixed: column capacity and an optional
 * group limit give the bearing mix, then the composite modulus and settlement analyses pick one
 * settlement approach, and last come the immediate-settlement coefficients and the subgrade
 * modulus.
 */
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Ayarlar;
using QuadeLin.Ortak;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// Stateless static class: nothing is kept between calls, and all intermediate values travel in the
/// result object built by Hesapla.
/// </summary>
public static class FinalZemin
{
    /// <summary>
    /// Returns a partly filled result at every early return, and these exits do not throw. Callers
    /// must check Hesaplandi before they trust FinalTasimaKpa, FinalOturmaCm or the Ks values.
    /// </summary>
    public static FinalZeminSonucu Hesapla(ProjeModeli proje)
    {
        // Previous values and the definition text are copied first, so even the earliest return
        // still reports what was entered.
        var s = new FinalZeminSonucu
        {
            OncekiTasimaKpa   = proje.OncekiTasimaGucuKpa,
            OncekiOturmaCm    = proje.OncekiOturmaCm,
            Tanim             = proje.Ayarlar.ArTanimi,
        };

        // Önceki taşıma ve önceki oturma zorunlu girdidir
        if (proje.OncekiTasimaGucuKpa < 1e-9 || proje.OncekiOturmaCm < 1e-9)
        {
            // Values below 1e-9 count as not entered. The note is added first, but a pre-design
            // column capacity may still follow when columns and soil exist.
            s.Notlar.Add(OrtakDil.K("Önceki tasıma (1-B) veya önceki oturma (1-C / GME+GMD) boş: durum «KADAME öncesi» " +
                         "saydınız. Önceki Zemin koşulları (tasıma ve oturma) bilinmeden kolondan gelecek " +
                         "yükü değerlendirmek için KADAME ön koşulu mevcut DEĞİL. KADAME başlatılmadan " +
                         "önce önceki Zemin tasıma + oturma hesabını yapın (1-B + 1-C) veya GME/GMD değerlerini " +
                         "Final Parametreler ekranına elle girin."));
            // A pre-design needs at least one column and soil data. Without both, only the note
            // above is returned.
            if (proje.Kolonlar.Count > 0 && proje.Zemin.Var)
            {
                // KolonKapasitesi.Hepsi is called here and again further down. Only its first
                // entry is used in both places.
                var kapListe = KolonKapasitesi.Hepsi(proje);
                if (kapListe.Count > 0)
                {
                    var ilk = kapListe[0];
                    // For the stone column method the capacity comes from TasKolonKapasitesi. If
                    // that does not compute, the column fields keep their defaults and no notes
                    // from it are added.
                    if (proje.Yontem == IyilestirmeYontemi.TasKolon)
                    {
                        var tk = TasKolonKapasitesi.Hesapla(proje);
                        if (tk.Hesaplandi)
                        {
                            s.KolonGuvenliKn     = tk.QizinKn;
                            s.KolonAlaniM2       = tk.AlanM2;
                            s.KolonGuvenliKpa    = tk.QizinKpa;   // kolon alani üzerine
                            s.TasKolonQultKpa    = tk.QultKpa;
                            s.TasKolonBelirleyici = tk.Belirleyici;
                            s.Notlar.AddRange(tk.Notlar);
                        }
                    }
                    else
                    {
                        s.KolonGuvenliKn  = ilk.TasarimKn;
                        s.KolonAlaniM2    = ilk.AlanM2;
                        // Capacity per column area, guarded against a zero area. For example, 200
                        // kN on 0.5 m² gives 400 kPa.
                        s.KolonGuvenliKpa = ilk.AlanM2 < 1e-9 ? 0 : ilk.TasarimKn / ilk.AlanM2;
                    }
                    s.Notlar.Add(OrtakDil.K("KADAME ön-tasarım: kolon kapasitesi / İC BOYUTLAMA hesaplandı. " +
                                 "Önceki Zemin koşulları girilip KADAME başlatıldığında Final Zemin " +
                                 "(önceki Zemin + iyileşme) ve R ölçütü otomatik hesaplanır."));
                }
            }
            // Leaves without the final bearing or settlement, and Hesaplandi stays at its default.
            return s;
        }

        // Previous values exist here, but without columns or soil data no area replacement or
        // capacity can be computed.
        if (proje.Kolonlar.Count == 0 || !proje.Zemin.Var)
        {
            s.Notlar.Add(ZiDil.K("Önceki Zemin koşulları girildi; KADAME aktif. Yükleme ve toprak özellikleri " +
                         "(Boyutlar + Zemin) girildiğinde tam KADAME sonucu (kolon kapasitesi + " +
                         "alan değiştirme + Final Zemin) hesaplanır."));
            return s;
        }

        // Ar is the area replacement ratio, the share of the area taken by columns, as used in the
        // bearing mix below.
        s.Ar = AlanDegistirme.Hesapla(proje).Ar;

        // A non-null string from KompozitEngeli means the composite calculation is blocked. It
        // becomes the only extra note, and the method stops.
        var kompEngel = AlanDegistirme.KompozitEngeli(proje);
        if (kompEngel != null) { s.Notlar.Add(kompEngel); return s; }

        // With Ar at or below 1e-12 the columns add nothing. The method returns the note without
        // setting any further fields.
        if (s.Ar <= 1e-12) { s.Notlar.Add("KADAME: Ar=0 (kolon yüklenmiyor veya Ac=0) → final = önceki.");
            return s; }

        var kapasiteler = KolonKapasitesi.Hepsi(proje);
        if (kapasiteler.Count == 0) { s.Notlar.Add("KADAME: yerleştirilmiş Sac (etki alanı) alanı yok."); return s;}

        // The first capacity entry is the reference column for area, group lookup and the closing
        // capacity note.
        var aiy = kapasiteler[0];
        // Stays null for the other methods, which later makes tKurulebilir false and excludes the
        // Priebe settlement branches.
        TasKolonSonucu? tkSonuc = null;

        // Whichever branch runs, KolonGuvenliKpa feeds the mix FinalTasima = previous·(1−Ar) +
        // column·Ar. For example, previous 100 kPa, column 400 kPa and Ar 0.2 give 80 + 80 = 160
        // kPa.
        if (proje.Yontem == IyilestirmeYontemi.TasKolon)
        {
            tkSonuc = TasKolonKapasitesi.Hesapla(proje);
            if (tkSonuc.Hesaplandi)
            {
                s.KolonGuvenliKn     = tkSonuc.QizinKn;
                s.KolonAlaniM2       = tkSonuc.AlanM2;
                s.KolonGuvenliKpa    = tkSonuc.QizinKpa;   // kolon alani üzerine
                s.TasKolonQultKpa    = tkSonuc.QultKpa;
                s.TasKolonBelirleyici = tkSonuc.Belirleyici;
                s.Notlar.Add(OrtakDil.K("Yontem=Tas kolon ({0}): tekil QG; final tasıma kompozit.", tkSonuc.Belirleyici));
                s.Notlar.AddRange(tkSonuc.Notlar);
            }
            else
            {
                // A failed stone column capacity sets the column stress to zero, so the final
                // bearing becomes previous·(1−Ar). The area still comes from the first capacity
                // entry.
                s.KolonGuvenliKn = 0; s.KolonAlaniM2 = aiy.AlanM2; s.KolonGuvenliKpa = 0;
                s.Notlar.AddRange(tkSonuc.Notlar);
            }
        }
        else
        {
            s.KolonGuvenliKn  = aiy.TasarimKn;
            s.KolonAlaniM2    = aiy.AlanM2;
            // The unlimited single-column stress is saved as KolonTekilKpa before any group limit,
            // and the closing note reports it.
            s.KolonGuvenliKpa = aiy.AlanM2 < 1e-9 ? 0 : aiy.TasarimKn / aiy.AlanM2;   // [kolon alani]

            // Grup etkisi kolon başına tasarım yükünü sınırlayabilir.
            s.KolonTekilKpa = s.KolonGuvenliKpa;
            // The matching column's KuralNo picks the group result. If no column has that number,
            // kuralNo is null.
            var kolonK = proje.Kolonlar.FirstOrDefault(c => c.No == aiy.KolonNo);
            int? kuralNo = kolonK?.KuralNo;
            var gr = GrupEtkisi.Hesapla(proje).FirstOrDefault(gg => gg.Hesaplandi && gg.KuralNo == kuralNo);
            if (gr is not null && gr.KolonAdedi > 0 && aiy.AlanM2 > 1e-9)
            {
                // For example, a group design of 1200 kN over 8 columns gives 150 kN each. Against
                // a single-column design of 180 kN, the group limits it to 150 kN, or 300 kPa on
                // 0.5 m². A value only 1e-9 lower does not count.
                double grupDagKn = gr.GrupTasarimKn / gr.KolonAdedi;  // kolon basina dagitilmis yuk
                if (grupDagKn < s.KolonGuvenliKn - 1e-9)
                {
                    s.GrupSinirladi = true;
                    s.KolonGuvenliKn = grupDagKn;
                    s.KolonGuvenliKpa = grupDagKn / aiy.AlanM2;
                    // The note reports each load through FinalZeminSonucu.Ton, and the stress
                    // divided by 9.807, in the units its text names.
                    s.Notlar.Add(OrtakDil.K("Kolon AIY grup-dagılımı ({0}): grup {2} kolon × tasarım ≈ {1:0.0} ton; kolon başına {3:0.0} ton (tek AIY {4:0.0} ton'u geçince grup sınırlar). KolonGuvenliKpa = {5:0.0} t/m² (kolon alani).",
                        ZiDil.C(gr.Belirleyici), gr.GrupTasarimTon, gr.KolonAdedi, FinalZeminSonucu.Ton(grupDagKn), FinalZeminSonucu.Ton(aiy.TasarimKn), s.KolonGuvenliKpa / 9.807));
                }
            }
        }
        // FinalTasimaKpa = ÖncekiTasıma·(1 − Ar) + KolonGuvenliKpa·Ar [zemin-ortalama]
        s.FinalTasimaKpa = s.OncekiTasimaKpa * (1 - s.Ar) + s.KolonGuvenliKpa * s.Ar;

        // EsElle records whether a manual modulus above 1e-9 was entered. Only the closing modulus
        // note uses it.
        s.EsElle = proje.EsElleKpa > 1e-9;
        s.EsKpa  = Oturma.ZeminModuluKpa(proje);
        // Ekomp: kalınlık ağırlıklı ortalama
        var katlar = KompozitZemin.Hesapla(proje);
        // Thickness-weighted average of the composite modulus. For example, 2 m at 20000 kPa and 3
        // m at 10000 kPa give (40000 + 30000) / 5 = 14000 kPa.
        double h = 0, ekSum = 0;
        foreach (var k in katlar)
        {
            // Layers with zero or inverted thickness are clamped to zero and skipped. If no
            // thickness remains, EkompKpa is 0.
            double b = Math.Max(0.0, k.UstKotM - k.AltKotM);
            if (b < 1e-9) continue;
            h += b; ekSum += b * k.EKompKpa;
        }
        s.EkompKpa = h > 1e-9 ? ekSum / h : 0;

        // One settlement analysis is shared by the branch choice, the immediate ratio and several
        // notes further down.
        var oturma = Oturma.Hesapla(proje);
        s.OturmaAyrinti = oturma;

        // Scales the previous settlement by Es/Ekomp. For example, 10 cm × 8000 / 20000 = 4 cm.
        // With Ekomp at zero, the previous settlement is kept unchanged.
        double elastikOturma = s.EkompKpa > 1e-9
            ? s.OncekiOturmaCm * s.EsKpa / s.EkompKpa
            : s.OncekiOturmaCm;

        // True only for a computed stone column whose Priebe factor exceeds 1. That keeps the
        // divisions by PriebeN below meaningful.
        bool tKurulebilir = tkSonuc is { Hesaplandi: true, PriebeN: > 1.0 + 1e-9 };
        // İki katmanlı: bölge Priebe ile azaltılır + temel altı değişmez.
        double iki = tKurulebilir && oturma.Hesaplandi
            ? oturma.OncekiBolgeCm / tkSonuc!.PriebeN + oturma.OncekiAltCm : double.NaN;

        // The settlement approach is picked in this order: stone column two-layer, stone column
        // Priebe, simple elastic ratio, then the equivalent raft or the analysis total. A stone
        // column set to two-layer whose analysis failed falls into the Priebe branch.
        if (tKurulebilir && proje.Ayarlar.OturmaYaklasim == OturmaYaklasimi.IkiKatmanli && oturma.Hesaplandi)
        {
            // For example, a zone of 6 cm with Priebe n = 2, plus 3 cm below the foundation, gives
            // 6 cm.
            s.FinalOturmaCm = iki;
            s.Notlar.Add(OrtakDil.K("Final Zemin = {0:0.####} (bölge, Priebe {1:0.00}) + {2:0.####} (temel altı) = {3:0.####} cm (önceki Zemin = {4:0.####}). (MT/S5/S8 TasKolon iki katmanlı)",
                oturma.OncekiBolgeCm, tkSonuc!.PriebeN, oturma.OncekiAltCm, s.FinalOturmaCm, s.OncekiOturmaCm / tkSonuc!.PriebeN));
        }
        else if (tKurulebilir && proje.Ayarlar.OturmaYaklasim != OturmaYaklasimi.EsdegerRadye)
        {
            // Plain Priebe reduction. For example, 12 cm / 2.4 = 5 cm. The two-layer value and the
            // analysis total only appear in notes.
            s.FinalOturmaCm = s.OncekiOturmaCm / tkSonuc!.PriebeN;
            s.Notlar.Add(ZiDil.K("Hakim yaklasim (TS 5816/MT S5/S8): Final Zemin = önceki Zemin {0:0.####} x 1/({1:0.00}) = {2:0.####} cm (elastik ref {3:0.####}) ", s.OncekiOturmaCm, tkSonuc.PriebeN, s.FinalOturmaCm, elastikOturma)
                + (oturma.Hesaplandi ? ZiDil.K("(alt zemin ince plak: toplam {0:0.####} cm)", oturma.SonrakiToplamCm) : "(Büyük T: zemin özelliği uydurmayın) "));
            // Which note is added depends on whether the two-layer value exceeds the Priebe result
            // by more than 25%.
            if (!double.IsNaN(iki) && iki > s.FinalOturmaCm * 1.25)
                s.Notlar.Add(OrtakDil.K("Iki katmanli (bolgesel kume Priebe + alt zemin) = {0:0.####} cm; Kompozit_Oturma (S5/S8 check2 agresif bölgesel).", iki));
            else if (!double.IsNaN(iki))
                s.Notlar.Add(OrtakDil.K("Iki katmanli (TS 5374 alt zemin) = {0:0.####} cm — hakim yaklasim (hedef 4-12 cm, KD 14.8) icin kullanilir.", iki));
        }
        else if (proje.Ayarlar.OturmaYaklasim == OturmaYaklasimi.BasitOran)
        {
            // The elastic ratio becomes the final settlement even when the settlement analysis
            // succeeded.
            s.FinalOturmaCm = elastikOturma;
            s.Notlar.Add(OrtakDil.K("Yontem=Elastik (S5/S8): Final Zemin = önceki x Eönceki/Ekom = {0:0.####} x {1:0.0}/{2:0.0} = {3:0.####} cm.", s.OncekiOturmaCm, s.EsKpa, s.EkompKpa, elastikOturma));
            // The 1.25 factor again decides which note follows, comparing the analysis total with
            // the elastic value.
            if (oturma.Hesaplandi && oturma.SonrakiToplamCm > elastikOturma * 1.25)
                s.Notlar.Add(OrtakDil.K("Elastik Kompozit; iki katmanli (TS 5374 alt zemin ince plak) = {0:0.####} cm (SVAT kullanin).", oturma.SonrakiToplamCm));
            else if (oturma.Hesaplandi)
                s.Notlar.Add(OrtakDil.K("Elastik Kompozit; iki katmanli (TS 5374 alt zemin) = {0:0.####} cm.", oturma.SonrakiToplamCm));
        }
        else
        {
            // Reached by stone columns set to the equivalent raft, and by any non-stone method not
            // using the simple ratio.
            if (proje.Ayarlar.OturmaYaklasim == OturmaYaklasimi.EsdegerRadye)
            {
                // Equivalent raft result is used directly when computed. Otherwise it falls back
                // to the analysis total, then to the elastic value.
                var er = EsdegerRadye.Hesapla(proje);
                if (er.Hesaplandi)
                {
                    s.FinalOturmaCm = er.ToplamCm;
                    s.Notlar.Add(ZiDil.K("Esdeger farkli (goreli) radye [EN1997-1 7.6.2.3 / ISO15629-3 A3]: Final Zemin analitik Sum(pi*z*Iz) = {0:0.####} cm.", er.ToplamCm) + string.Join("; ", er.Notlar));
                    s.Notlar.Add(ZiDil.K("Eliptik md(n) (S5/S8) = {0:0.####} cm; TS 5374 alt zemin ", elastikOturma)
                        + (oturma.Hesaplandi ? ZiDil.K("(alt zemin ince plak: toplam {0:0.####} cm)", oturma.SonrakiToplamCm) : "(Büyük T: zemin özelliği uydurmayın) "));
                }
                else
                {
                    s.FinalOturmaCm = oturma.Hesaplandi ? oturma.SonrakiToplamCm : elastikOturma;
                    s.Notlar.Add(ZiDil.K("Esdeger farkli radye hesaplanamadi ({0}) → {1} yaklasim.", string.Join("; ", er.Notlar),
                        oturma.Hesaplandi ? ZiDil.C("TS 5374 alt zemin") : ZiDil.C("elastik")));
                }
            }
            else
            {
            // Non-raft fallback: the analysis total when computed, otherwise the elastic ratio.
            s.FinalOturmaCm = oturma.Hesaplandi ? oturma.SonrakiToplamCm : elastikOturma;
            if (!oturma.Hesaplandi)
                s.Notlar.Add(ZiDil.K("Final Zemin (Elastik Kompozit ilk esik; TS 5374 ek A c2.4 / TS 5816 zemin sonuc turu): {0} (uç sinirlar: TS 5374 alt zemin iki katmanli / önceki Zemin x Eönceki/Ekom).", string.Join("; ", oturma.Notlar)));
            else
                s.Notlar.Add(OrtakDil.K("Elastik Kompozit = {0:0.####} cm → Final Zemin = Sum üst (TS 5374 ek A c2.4 / TS 5816 zemin sonuc turu) + alt (Sum pi*z/Es)*Iz (eliptik, S5/S8).", elastikOturma));
            }
        }

        // Adds at most one note about a softer layer below the column base. It changes no numbers.
        KonsolidasyonKatmanlari(proje, s);

        // Oturma hedefi
        double sinirCm = proje.Ayarlar.IzinVerilenToplamOturmaMm / 10.0;
        // The allowed settlement is in mm and converted to cm. For example, 50 mm gives 5 cm. A
        // zero limit disables the check and leaves the flag false.
        s.OturmaSinirAsildi = sinirCm > 1e-9 && s.FinalOturmaCm > sinirCm + 1e-9;
        s.Notlar.Add(sinirCm <= 1e-9
            ? ZiDil.K("Oturma hedefi: sınır değeri 0 — tabloya presedans uygulanmadı (config'de bir değer girin).")
            : (s.OturmaSinirAsildi
                ? ZiDil.K("Oturma hedefi: Final Zemin {0:0.####} cm > {1:0.####} cm = sınır ({2} mm) — BU PRESEDANSLA aşıldı.", s.FinalOturmaCm, sinirCm, proje.Ayarlar.IzinVerilenToplamOturmaMm)
                : ZiDil.K("Oturma hedefi: Final Zemin {0:0.####} cm ≤ {1:0.####} cm = sınır ({2} mm) — sağlandı.", s.FinalOturmaCm, sinirCm, proje.Ayarlar.IzinVerilenToplamOturmaMm)));
        // Informational only: the differential settlement and rotation limits are reported, not
        // checked.
        s.Notlar.Add(OrtakDil.K("Farklı oturma = {0} mm (tüm yüzey merkezden kenara), max tanjant θ ≤ 1/{1}.", proje.Ayarlar.IzinVerilenFarkliOturmaMm, proje.Ayarlar.AcisalDonmeSiniriPayda));

        // Kolon yapısal kontrol
        s.YapisalKontrol = KolonYapisalKontrol.Hesapla(proje, Sivilasma.Hesapla(proje));

        // OturmaKatsayilari maps an immediate settlement in cm to a coefficient T and a note. It
        // is applied to both the previous and the final values.
        var katsayi = proje.Ayarlar.OturmaKatsayilari;
        s.OncekiAniOturmaCm = proje.OncekiAniOturmaCm;
        // A missing or zero γ_R,v defaults to 1.0, so Ks is not wiped out by a zero factor.
        s.GamaRv = proje.TasimaGamaRv > 1e-9 ? proje.TasimaGamaRv : 1.0;
        if (s.OncekiAniOturmaCm > 1e-9 && oturma.AniOranHesaplandi)
        {
            s.AniOran  = oturma.AniOran;
            // For example, 2 cm previous immediate settlement × ratio 0.6 gives 1.2 cm final.
            s.FinalAniOturmaCm = s.OncekiAniOturmaCm * s.AniOran;
            (s.OncekiT, s.OncekiTNotu) = katsayi.Katsayi(s.OncekiAniOturmaCm);
            (s.FinalT,  s.FinalTNotu)  = katsayi.Katsayi(s.FinalAniOturmaCm);
            // THesaplandi gates every Ks calculation and Ks note below.
            s.THesaplandi = true;
            s.Notlar.Add(OrtakDil.K("Önceki Zemin ani oturma = {0:0.####} cm (Büyük τ) [TS 5374 ek A c2.4 (Es,v)]; Final anı = {1:0.####} (oran {2:0.###}, küçük τ) [TS 5374 ek A c2.4].", s.OncekiAniOturmaCm, s.FinalAniOturmaCm, s.AniOran));
        }
        else
        {
            // Without coefficients both T values are zero. The note text shows whether the input
            // was missing or the ratio failed.
            s.OncekiT = 0; s.FinalT = 0;
            s.OncekiTNotu = s.FinalTNotu = s.OncekiAniOturmaCm <= 1e-9
                ? OrtakDil.K("önceki Zemin ani oturma yok (1-C girilmedi)")
                : OrtakDil.K("ani oranı hesaplanamadı (bağıl eşik)");
            s.Notlar.Add(s.OncekiAniOturmaCm <= 1e-9
                ? OrtakDil.K("Final Zemin katsayı T'si (TS 5374 ek A c2.4 ani oranı tablosu): önceki Zemin oturma girilmedi → katsayı hesabı için önceki Zemin oturması (1-B'den) gerekir.")
                : OrtakDil.K("Final Zemin katsayı T'si (TS 5374 ek A c2.4 ani oranı tablosu): ani oranı = {0}.", string.Join("; ", oturma.Notlar)));
        }
        // Yataklanma modulu: girilmiş önceki değer öncelikli.
        s.OncekiKsKnM3    = proje.OncekiYataklanmaKnM3 > 1e-9 ? proje.OncekiYataklanmaKnM3
                            : (s.THesaplandi ? Iyilestirme.YataklanmaModulu.Ks(s.OncekiT, s.GamaRv, s.OncekiTasimaKpa) : 0);
        // The previous Ks assigned just above prefers an entered value. The final Ks is always
        // derived from the final T and the final bearing, or is 0.
        s.FinalKsKnM3     = s.THesaplandi ? Iyilestirme.YataklanmaModulu.Ks(s.FinalT, s.GamaRv, s.FinalTasimaKpa) : 0;
        // The only place where Hesaplandi is set, so it marks a full run through every step above.
        s.Hesaplandi = true;

        // Restates the bearing mix numerically, with each stress divided by 9.807 for the note's
        // units.
        s.Notlar.Add($"Final tasıma = {s.OncekiTasimaKpa / 9.807:0.##}·(1 − {s.Ar:0.###}) + {s.KolonGuvenliKpa / 9.807:0.##}·{s.Ar:0.###} = {s.FinalTasimaKpa / 9.807:0.#} t/m²");
        // Non-stone methods report the single-column capacity and its governing mode. A governing
        // value of "YOK" switches the safety factor shown to the material factor.
        s.Notlar.Add(proje.Yontem != IyilestirmeYontemi.TasKolon
            ? ZiDil.K("Kolon kapasitesi/tekil: {0:0.####} ton (Ac = {1:0.####} m², zemin-üzeri = {2:0.0} t/m², belirleyici: {3})", FinalZeminSonucu.Ton(aiy.TasarimKn), aiy.AlanM2, s.KolonTekilKpa / 9.807, ZiDil.C(aiy.Belirleyici))
                + (aiy.Belirleyici != "YOK"
                    ? $"; güvenlik SF = {aiy.GuvenlikFaktoru:0.##}"
                    : $"; malzeme güvenlik Fs = {aiy.MalzemeGuvenlikFs:0.##}")
                + ZiDil.K(". Kolon teknik listelerinde yer alır.")
            : ZiDil.K("TasKolon kapasitesi (tekil, dogrudan sonuc): {0:0.##} t/m² (SF={1:0.0}, belirleyici: {2}).", s.KolonGuvenliKpa / 9.807, proje.TasKolon.GuvenlikFaktoruSf, s.TasKolonBelirleyici));
        // Two-layer breakdown notes appear only when the settlement analysis itself succeeded.
        if (oturma.Hesaplandi)
        {
            s.Notlar.Add(OrtakDil.K("İki katmanlı kalıcı oturma (AYNI kanonik alt-zemin Es, EN1997-1 dilimleyici): bölgesel {0:0.####} + temel altı {1:0.####} = {2:0.####} cm (önceki Zemin: {3:0.####} + {4:0.####} = {5:0.####} cm). Bu Final Zemin toplam oturması Final_Farkli, S5 machine-derived slot, S5 KAYNAKMA.md kararında = {2:0.####} cm (S4 source calculations.md: Toplam nihai Zemin oturması; Kompozit tasıma (ks olmaksızın) 23.47 kPa — tasıma tek-tur kuvvetleri 4-4.17% / faaliyet oturması eşleşmesine düştü).",
            oturma.SonrakiBolgeCm, oturma.SonrakiAltCm, oturma.SonrakiToplamCm, oturma.OncekiBolgeCm, oturma.OncekiAltCm, oturma.OncekiToplamCm));
            // Flags a large share below the foundation. For example, 4 cm below out of 10 cm total
            // is 40%, above the 35% threshold.
            if (oturma.OncekiAltCm > 0.35 * oturma.OncekiToplamCm)
                s.Notlar.Add(OrtakDil.K("Önceki Zemin alt zemini orta/yüksek sıkışabilirlik; iyileştirme zemin oturması net düşüyor (alt zemin toplam payı {0:0.#}%).", oturma.OncekiAltCm / oturma.OncekiToplamCm * 100.0));
        }
        // Math.Max keeps the division finite when Ekomp is zero.
        s.Notlar.Add($"Zemin modülü Es = {s.EsKpa / 1000.0:0.##} MN/m² (" + (s.EsElle ? ZiDil.C("el girdisi") : ZiDil.C("konsolidasyon"))
            + ZiDil.K("); kompozit oturma için Ekomp = {0:0.####} MN/m² (ham Es elastik analizlerde KULLANILMAZ); önceki Zemin x Es/Ekomp = {1:0.####} cm.", s.EkompKpa / 1000.0, s.OncekiOturmaCm * s.EsKpa / Math.Max(1e-9, s.EkompKpa)));
        // Stage notes repeat the coefficient notes set earlier, including when T was not computed.
        s.Notlar.Add(OrtakDil.K("Aşama 1 — ani oranı: önceki Zemin oturma = {0} → T_önceki Zemin.", s.OncekiTNotu));
        s.Notlar.Add(ZiDil.K("Aşama 4 — TS 5374 ek A c2.4 ani oranı tablosu ✓ (≤10 t/m² grubu, şişme negatif; 10-25 t/m² = 6.1-6.4; >25 t/m² = 8.0.73 — formül-B T = 8.09 − 12.3/(önceki Zemin cm) ile satır Final Zemin oturması). Final zemin katsayı T'si: {0} → final ani oturması = T·γ_R,v·Ks·δ/δ*.", s.FinalTNotu));
        // Final subgrade details appear only when the coefficients exist.
        if (s.THesaplandi)
        {
            s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Final yatak katsayısı s₀=T·γ_R,v·Ks: T_final={0:0.####}, γ_R,v={1:0.##} → s₀(tasıma {2:0.0} kg/cm²) = {3:@0.#} kg/cm³ [TS 5816 zemin sonuc turu (Sekillendirilmis zemin icin Ks)].", s.FinalT, s.GamaRv, s.FinalTasimaKpa / 9.807, s.FinalKsKnM3 / 9.807));
            s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Ks kaynağı: {0}.", QuadeLin.Ortak.OrtakDil.Sec("plaka-yükleme analizleri (çökme eşiğiyle Ks doğrudan çözülür)", "katsayı tablosu")));
        }
        // An entered previous Ks is reported as given. Otherwise the derived one is reported, and
        // only when T was computed.
        if (proje.OncekiYataklanmaKnM3 > 1e-9)
            s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Önceki Zemin yatak katsayısı küme Ks = {0:@0.#} kg/cm³ (İYİLEŞEBİLİR girdi, zemin-dosyası plaka-yükleme Ti penceresinden).", s.OncekiKsKnM3 / 9.807));
        else if (s.THesaplandi)
            s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Önceki Zemin yatak katsayısı küme Ks = T_önceki Zemin·γ_R,v·σ₀/w₀ = {0:0.####}·{1:0.##}·{2:0.0}/1 = {3:@0.#} kg/cm³.", s.OncekiT, s.GamaRv, s.OncekiTasimaKpa / 9.807, s.OncekiKsKnM3 / 9.807));
        // Needs a positive final settlement, since the text divides by it. For example, 160 kPa
        // over 0.05 m (5 cm) gives 3200 kN/m³ before the note's division by 9.807.
        if (s.FinalOturmaCm > 1e-9)
            s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Tam zemin parametreleri (oturma → Ks → s₀): küme: P = {0:0.#} kg/cm², w = {1:0.0000} m, P/w = {2:0.#} kg/cm³. S9 Winkler plaka ayarı: {3} kg/cm³ (örn. k_2f/ks = 2.5/2.1/1.7; 100·Final_Farkli/yataklanma).",
            s.FinalTasimaKpa / 9.807, s.FinalOturmaCm / 100.0, s.FinalTasimaKpa / (s.FinalOturmaCm / 100.0) / 9.807, proje.Ayarlar.Yataklanma));
        // The complete result, now with Hesaplandi true.
        return s;
    }

    // Kolon tabanı kotundaki tabakadan daha yumuşak bir tabaka varsa not düşer.
    private static void KonsolidasyonKatmanlari(ProjeModeli c, FinalZeminSonucu d)
    {
        // Needs columns and soil data, the same precondition as the main calculation.
        if (c.Kolonlar.Count == 0 || !c.Zemin.Var) return;
        // Takes the lowest column base elevation among all columns.
        double aya = c.Kolonlar.Min(k => k.AltKotM);
        // Samples 1 cm above that elevation, so the layer containing the column base is found. No
        // layer there means no note.
        var esik = c.Zemin.KottakiTabaka(aya + 0.01);
        if (esik is null) return;
        // Checks only layers whose top lies at or below the column base. The first softer layer
        // triggers a single note, and break prevents duplicates.
        foreach (var t in c.Zemin.Tabakalar.Where(z => z.UstKotM <= aya + 1e-6))
            if (t.EKpa < esik.EKpa - 1e-9)
            {
                d.Notlar.Add(OrtakDil.K("Konsolidasyon katmanları: zemin kolon üstü tabakanın zemini ({0}, Es = {1:0.####} MN/m²) final tabakanın zeminini ({2:0.####} MN/m²) aşıyor; final zemin alt plakada birlesiktir (S5/S8 efektif Ekomp) — asağidaki asagi yarik ve ust-ust kolon aralığı alt tabaka zemin yükünü düstükleri kadar azaltır.", ZiDil.C(t.Ad), t.EKpa / 1000.0, esik.EKpa / 1000.0));
                break;
            }
    }
}
