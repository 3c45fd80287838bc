/*
 * Fills report placeholders and tables for three retaining-wall sections: anchors with the Kranz
 * deep-block check, gabion course interfaces, and reinforced-soil internal stability. Each method
 * writes single values into t under pipe-delimited keys and stores row lists in tablolar under a
 * fixed table key. Each method also passes a check number, Turkish and English titles, a nullable
 * verdict and a detail text to Tahkik. A null verdict is passed whenever the check could not be
 * evaluated. Most numeric fields fall back to a dash when the value is absent or does not apply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;


namespace BrireVio.RetainingStructures;

public static partial class RetainingRaporVeri
{
    // ───────────────────── Ankraj hükümleri ve göçme mekanizmaları ──────────

    private static void AnkrajBolum(Dictionary<string, string> t,
        Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar,
        RetainingWallAlternative wall, IReadOnlyList<RetainingAnalysisResult> sonuclar)
    {
        // A result whose anchor verdict is false supplies anchor rows first; otherwise the first
        // result with verdicts does. When none has any, worst is null and check 100 sees no verdicts.
        var worst = sonuclar.FirstOrDefault(x => x.AnkrajUygun == false)
            ?? sonuclar.FirstOrDefault(x => x.AnkrajHukumleri is { Count: > 0 });
        // Anchor presence and count both depend on RetainingAnkraj.Etkin(wall), so the count shows
        // a dash while anchors are not in effect, even if wall.Ankrajlar has entries.
        t["|d_ankrajVar|"] = RetainingAnkraj.Etkin(wall) ? "Var" : "Yok";
        t["|d_ankrajAdet|"] = RetainingAnkraj.Etkin(wall) ? wall.Ankrajlar.Count.ToString() : "—";

        // Builds one row per verdict of worst; when worst is null the loop runs over an empty
        // array, so "d_an" still gets a table, just an empty one.
        var an = new List<IReadOnlyDictionary<string, string>>();
        foreach (var h in worst?.AnkrajHukumleri ?? Array.Empty<AnkrajHukmu>())
        {
            // Drill and bond columns look up the anchor row by number and show a dash unless it is
            // found with a positive value; utilization is shown only for active (prestressed)
            // anchors.
            an.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_an_no|"] = h.No.ToString(),
                ["|*d_an_tip|"] = h.Aktif ? "AKTİF (öngermeli)" : "PASİF (öngermesiz)",
                ["|*d_an_halat|"] = AnkrajHalatMetni(wall, h.No),
                ["|*d_an_delgi|"] = AnkrajSira(wall, h.No) is { DelgiCapiM: > 0 } drn
                    ? S(drn.DelgiCapiM, 3) : "—",
                ["|*d_an_tau|"] = AnkrajSira(wall, h.No) is { AderansTonM2: > 0 } adr
                    ? S(adr.SiyrilmaDirenciKpa, 1) : "—",
                ["|*d_an_celik|"] = S(h.CelikKapasitesiTon, 2),
                ["|*d_an_kok|"] = S(h.KokKapasitesiTon, 2),
                ["|*d_an_tasarim|"] = S(h.TasarimKapasitesiTon, 2),
                ["|*d_an_kuvvet|"] = S(h.TasarimKuvvetiTonM, 2),
                ["|*d_an_oran|"] = h.Aktif ? Oran(h.KullanimOrani) : "—",
                ["|*d_an_lfGereken|"] = S(h.GerekenSerbestBoyM, 2),
                ["|*d_an_lfSonuc|"] = Uygun(h.SerbestBoyYeterli),
                ["|*d_an_not|"] = h.Gerekce
            });
        }
        tablolar["d_an"] = an;

        // Checks 100 and 102 are recorded only while anchors are in effect; the anchor table above
        // is stored regardless.
        if (RetainingAnkraj.Etkin(wall))
        {
            var hukumler = worst?.AnkrajHukumleri ?? Array.Empty<AnkrajHukmu>();
            if (hukumler.Count == 0)
            {
                // No verdicts at all yields a null verdict with an explanatory text rather than a
                // pass or fail.
                Tahkik(100, "Ankraj kapasitesi ve serbest boy", "Anchor capacity and free length", null,
                    OrtakDil.Sec("ankraj hükmü üretilemedi", "no anchor verdict was produced"));
            }
            else
            {
                // Capacity is judged on active anchors only. All over an empty list is true, so
                // with only passive anchors aktifUygun is true and the verdict rests on hepsiUygun
                // alone.
                var aktifler = hukumler.Where(h => h.Aktif).ToList();
                var aktifUygun = aktifler.All(h => h.AktifUygun);
                bool hepsiUygun = hukumler.All(h => h.Uygun);
                // En çok yorulan ankrajı özetle.
                var agir = aktifler.Count > 0
                    ? OrtakDil.Sec("en büyük kullanım oranı", "largest utilization") +
                      $" = {S(aktifler.Max(h => h.KullanimOrani), 2)} {Kiyas(aktifUygun, "≤", ">")} 1,00; "
                    : "";
                // On a free-length failure the detail lists the failing anchors by number, e.g.
                // anchors 2 and 3 give "No-2, No-3".
                var detay = agir + (hepsiUygun
                    ? OrtakDil.Sec("serbest boylar yeterli", "free lengths adequate")
                    : OrtakDil.Sec("serbest boy YETERSİZ: ankraj ", "free length INADEQUATE: anchor ") +
                      string.Join(", ", hukumler.Where(h => !h.SerbestBoyYeterli)
                          .Select(h => "No-" + h.No)));
                // Passes only when every active anchor passes and every verdict passes.
                Tahkik(100, "Ankraj kapasitesi ve serbest boy", "Anchor capacity and free length",
                    aktifUygun && hepsiUygun, detay);

                // Passive anchors' free-length flags serve as the pullout verdict. With no passive
                // anchors the verdict is null and the text says the stone–mortar bond strength was
                // not entered.
                if (RetainingAnkraj.TasPasifGecerli(wall))
                {
                    var pasifler = hukumler.Where(h => !h.Aktif).ToList();
                    var sorunlu = pasifler.Where(h => !h.SerbestBoyYeterli).ToList();
                    Tahkik(102, "Taş gövdede çubuk sıyrılması", "Bar pullout in the stone body",
                        pasifler.Count == 0 ? null : sorunlu.Count == 0,
                        pasifler.Count == 0
                            ? OrtakDil.Sec("taş–harç bağ dayanımı girilmedi (Ayarlar › Ankraj) — tahkik yapılmadı", "stone–mortar bond strength not entered (Settings › Anchor) — check not performed")
                            : string.Join("; ", pasifler.Select(h => h.Gerekce)));
                }
            }
        }

        // Kranz rows are pooled across every result that solved Kranz. The governing row is the
        // solved row with the smallest safety factor, e.g. 1.8, 1.4 and an unsolved row select
        // 1.4.
        var kranzTum = sonuclar.Where(x => x.KranzCozuldu)
            .SelectMany(x => x.KranzSatirlari ?? Array.Empty<KranzSonuc>()).ToList();
        var kranzSec = kranzTum.Where(k => k.Cozuldu)
            .OrderBy(k => k.GuvenlikSayisi).FirstOrDefault();
        t["|d_kranzGs|"] = kranzSec is null ? "—" : Oran(kranzSec.GuvenlikSayisi);
        // The required factor is taken from the first pooled row even if that row is unsolved, and
        // defaults to 1.5 when there are no rows.
        var kranzGer = kranzTum.FirstOrDefault()?.GerekliGs ?? 1.5;
        t["|d_kranzGerekli|"] = S(kranzGer, 2);
        t["|d_kranzSonuc|"] = kranzSec is null ? "—" : Uygun(kranzSec.Yeterli);
        if (RetainingAnkraj.Etkin(wall))
        {
            // Null verdict when no row solved; otherwise the detail shows the governing factor
            // against its own required factor.
            Tahkik(101, "Kranz (derin kayma bloğu)", "Kranz (deep sliding block)",
                kranzSec is null ? null : kranzSec.Yeterli,
                kranzSec is null
                    ? OrtakDil.Sec("Kranz blok analizi hiçbir ankrajda çözülemedi", "the Kranz block analysis could not be solved for any anchor")
                    : $"GS = {Oran(kranzSec.GuvenlikSayisi)} {Kiyas(kranzSec.Yeterli, "≥", "<")} {S(kranzSec.GerekliGs, 2)}");
        }
        // Without a governing row the note falls back to a Turkish-only message when anchors are
        // in effect, and to an empty string otherwise.
        t["|d_kranzNot|"] = kranzSec?.Gerekce
            ?? (RetainingAnkraj.Etkin(wall) ? "Kranz blok analizi HİÇBİR ankrajda çözülemedi; gerekçeler ankraj tablosundadır." : string.Empty);
        var kranz = new List<IReadOnlyDictionary<string, string>>();
        // Rows are numbered 1-based by pooled position, not by anchor number; unsolved rows show
        // dashes and "HESAPLANAMADI".
        for (int i = 0; i < kranzTum.Count; i++)
        {
            var k = kranzTum[i];
            kranz.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_kz_no|"] = (i + 1).ToString(),
                ["|*d_kz_teta|"] = S(k.BlokTabanAcisiDerece, 2),
                ["|*d_kz_fi|"] = k.Cozuldu ? S(k.IzinVerilenFiTonM, 2) : "—",
                ["|*d_kz_qi|"] = k.Cozuldu ? S(k.ReaksiyonQiTonM, 2) : "—",
                ["|*d_kz_gs|"] = k.Cozuldu ? Oran(k.GuvenlikSayisi) : "—",
                ["|*d_kz_sonuc|"] = k.Cozuldu ? Uygun(k.Yeterli) : "HESAPLANAMADI",
                ["|*d_kz_not|"] = k.Gerekce
            });
        }
        tablolar["d_kz"] = kranz;
    }

    // ─────────────────────────────────── Gabion sıraları ───────────────────

    private static void GabionSira(Dictionary<string, string> t,
        Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar,
        RetainingWallAlternative wall, IReadOnlyList<RetainingAnalysisResult> sonuclar)
    {
        // The governing result has the smallest of its two ratios. For example, A (sliding 1.3,
        // overturning 2.0) has min 1.3 and B (1.6, 1.1) has min 1.1, so B is chosen. First throws
        // when sonuclar is empty.
        RetainingAnalysisResult w = sonuclar.OrderBy(sonuc => Math.Min(sonuc.GabionKaymaOrani, sonuc.GabionDevrilmeOrani)).First();
        t["|d_gabionTanDelta|"] = S(wall.GabionSiraTanDelta, 2);
        t["|d_gabionKohezyon|"] = S(wall.GabionSiraKohezyon, 2);
        t["|d_gabionKaymaOrani|"] = Oran(w.GabionKaymaOrani);
        t["|d_gabionDevrilmeOrani|"] = Oran(w.GabionDevrilmeOrani);
        // A sliding ratio of 900 or more gives a dash result and skips check 92 entirely.
        t["|d_gabionSonuc|"] = w.GabionKaymaOrani >= 900
            ? "—"
            : Uygun(w.GabionKaymaOrani >= 1 && w.GabionDevrilmeOrani >= 1);
        if (w.GabionKaymaOrani < 900)
        {
            // Passes only when both sliding and overturning ratios reach 1; the detail is prefixed
            // with the governing case from YonetenDurum.
            bool gabUygun = w.GabionKaymaOrani >= 1 && w.GabionDevrilmeOrani >= 1;
            Tahkik(92, "Gabion sıra arayüzü (kayma / devrilme)", "Gabion course interface (sliding / overturning)",
                gabUygun, YonetenDurum(w.CaseName) +
                OrtakDil.Sec("kayma", "sliding") + " = " + Oran(w.GabionKaymaOrani) + ", " +
                OrtakDil.Sec("devrilme", "overturning") + $" = {Oran(w.GabionDevrilmeOrani)} ({Kiyas(gabUygun, "≥", "<")} 1,00)");
        }
        var rows = new List<IReadOnlyDictionary<string, string>>();
        // Course rows come from the same governing result, and a null list yields an empty table.
        foreach (var s in w.GabionSiralari ?? Array.Empty<RetainingGabionSira>())
        {
            rows.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_gs_sira|"] = S0(s.Sira),
                ["|*d_gs_kot|"] = S(s.Kot, 2),
                ["|*d_gs_genislik|"] = S(s.Genislik, 2),
                ["|*d_gs_agirlik|"] = S(s.UstAgirlik, 2),
                ["|*d_gs_n|"] = S(s.NEfektif, 2),
                ["|*d_gs_itki|"] = S(s.Itki, 2),
                ["|*d_gs_kayma|"] = Oran(s.KaymaOrani),
                ["|*d_gs_devrilme|"] = Oran(s.DevrilmeOrani)
            });
        }
        tablolar["d_gs"] = rows;
    }

    // ──────────────────────────────────── Toprakarme ───────────────────────

    private static void ToprakarmeBolum(Dictionary<string, string> t,
        Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar,
        RetainingWallAlternative wall, RetainingModuleSettings settings, RetainingRaporSecenek secenek,
        List<string> uyarilar)
    {
        // Both steel strip and steel mesh count as strip here, so steel fields are filled and
        // geosynthetic fields are dashed; the reverse holds for geosynthetic.
        bool donatiSerit = wall.MseDonatiTipi != RetainingMseDonati.Geosentetik;
        t["|d_mseDonatiTipi|"] = wall.MseDonatiTipi switch
        {
            RetainingMseDonati.CelikSerit => "Çelik şerit (uzayamayan)",
            RetainingMseDonati.CelikHasir => "Çelik hasır (uzayamayan)",
            _ => "Geosentetik (uzayabilen)"
        };
        t["|d_mseSeritGenislik|"] = donatiSerit ? S3(wall.MseSeritGenisligi) : "—";
        t["|d_mseSeritKalinlik|"] = donatiSerit ? S(wall.MseSeritKalinligi, 2) : "—";
        t["|d_mseKorozyon|"] = donatiSerit ? S(wall.MseKorozyonPayi, 2) : "—";
        // Remaining thickness is clamped at zero, e.g. thickness 4 with corrosion allowance 1
        // gives 3, and an allowance above the thickness gives 0.
        t["|d_mseKalanKalinlik|"] = donatiSerit ? S(Math.Max(0, wall.MseSeritKalinligi - wall.MseKorozyonPayi), 2) : "—";
        t["|d_mseFy|"] = donatiSerit ? S0(wall.MseCelikFy) : "—";
        t["|d_mseCalismaOrani|"] = donatiSerit ? S(settings.MseCelikCalismaOrani, 2) : "—";
        t["|d_mseTult|"] = donatiSerit ? "—" : S(wall.MseGeoTult, 2);
        t["|d_mseRFid|"] = donatiSerit ? "—" : S(wall.MseRFid, 2);
        t["|d_mseRFcr|"] = donatiSerit ? "—" : S(wall.MseRFcr, 2);
        t["|d_mseRFd|"] = donatiSerit ? "—" : S(wall.MseRFd, 2);
        // Coverage and partial factors are printed for every reinforcement type.
        t["|d_mseCu|"] = S(wall.MseCu, 1);
        t["|d_mseGammaSiyrilma|"] = S(settings.MseGammaSiyrilma, 2);
        t["|d_mseGammaKopma|"] = S(settings.MseGammaKopma, 2);
        // When internal stability is switched off in the report options, the result fields are
        // dashed, the table is emptied and check 93 gets a null verdict. The method then returns
        // before any calculation.
        if (!secenek.MseIcStabilite)
        {
            t["|d_mseDurum|"] = "Rapor seçeneğinden kapatıldı.";
            foreach (var key in new[] { "|d_mseEnKritikKopma|", "|d_mseEnKritikSiyrilma|", "|d_mseGerekliL|", "|d_mseSonuc|" })
            {
                t[key] = "—";
            }
            tablolar["d_ms"] = new List<IReadOnlyDictionary<string, string>>();
            Tahkik(93, "Toprakarme iç stabilite (kopma / sıyrılma)", "Reinforced soil internal stability (rupture / pullout)",
                null, OrtakDil.Sec("rapor seçeneğinden kapatıldı", "disabled in the report options"));
            return;
        }
        // The calculation runs only on this path; Basarili gates every result field below.
        var hesap = RetainingMseIc.Hesapla(wall, settings);
        t["|d_mseDurum|"] = hesap.Basarili ? "Kontrol edildi" : Bos(hesap.Mesaj, "Yapılmadı");
        t["|d_mseEnKritikKopma|"] = hesap.Basarili ? S(hesap.EnKritikKopma, 2) : "—";
        t["|d_mseEnKritikSiyrilma|"] = hesap.Basarili ? S(hesap.EnKritikSiyrilma, 2) : "—";
        t["|d_mseGerekliL|"] = hesap.Basarili ? S(hesap.GerekliL, 2) : "—";
        // Here the ratios are demand over capacity, so lower is better, unlike the gabion ratios.
        // For example, rupture 0.8 with pullout 1.1 fails, and the diagnosis from Teshis is
        // appended.
        t["|d_mseSonuc|"] = !hesap.Basarili
            ? "—"
            : hesap.EnKritikKopma <= 1.0 && hesap.EnKritikSiyrilma <= 1.0
                ? "UYGUN (kopma ve sıyrılma oranlarının ikisi de 1,00'in altında)"
                : "UYGUN DEĞİL — " + RetainingMseIc.Teshis(
                    hesap.EnKritikKopma, hesap.EnKritikSiyrilma, hesap.GerekliL, wall.MseStripLength);
        // A failed calculation is both added to the warnings and recorded as a null verdict for
        // check 93.
        if (!hesap.Basarili)
        {
            uyarilar.Add("Toprakarme iç stabilite: " + hesap.Mesaj);
        }
        if (!hesap.Basarili)
        {
            Tahkik(93, "Toprakarme iç stabilite (kopma / sıyrılma)", "Reinforced soil internal stability (rupture / pullout)",
                null, Bos(hesap.Mesaj, "hesap yapılmadı"));
        }
        else
        {
            // Uses the same 1.0 limits as the summary text above, so the summary and the check
            // verdict agree.
            var mseUygun = hesap.EnKritikKopma <= 1.0 && hesap.EnKritikSiyrilma <= 1.0;
            Tahkik(93, "Toprakarme iç stabilite (kopma / sıyrılma)", "Reinforced soil internal stability (rupture / pullout)",
                mseUygun, RetainingMseIc.Teshis(hesap.EnKritikKopma, hesap.EnKritikSiyrilma, hesap.GerekliL, wall.MseStripLength));
        }
        // Course rows are built from hesap.Siralar whether or not the calculation succeeded.
        var rows = new List<IReadOnlyDictionary<string, string>>();
        foreach (var s in hesap.Siralar)
        {
            rows.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_ms_sira|"] = S0(s.Sira),
                ["|*d_ms_z|"] = S(s.Z, 2),
                ["|*d_ms_sv|"] = S(s.SigmaV, 2),
                ["|*d_ms_koran|"] = S3(s.KOran),
                ["|*d_ms_sh|"] = S(s.SigmaH, 2),
                ["|*d_ms_tmax|"] = S3(s.Tmax),
                ["|*d_ms_ta|"] = S3(s.Ta),
                ["|*d_ms_kopma|"] = S(s.KopmaOrani, 2),
                ["|*d_ms_la|"] = S(s.La, 2),
                ["|*d_ms_le|"] = S(s.Le, 2),
                ["|*d_ms_f|"] = S3(s.FYildiz),
                ["|*d_ms_pr|"] = S3(s.Pr),
                ["|*d_ms_siyrilma|"] = S(s.SiyrilmaOrani, 2)
            });
        }
        tablolar["d_ms"] = rows;
        // MseHesapBlogu receives the same calculation result after the table has been stored.
        MseHesapBlogu(wall, hesap);
    }
}
