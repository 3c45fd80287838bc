/*
 * Builds the reinforced-concrete part of the retaining wall report. It fills the placeholder
 * dictionary `t`, the named row tables in `tablolar`, and the warning list `uyarilar`.
 * `BetonarmeBolum` writes the material data first and then stops early when the report option is
 * off. Otherwise it runs, in order, the section design, the detailing, the reinforcement
 * positions, the member-forces appendix block and the bar schedule, and records checks 80, 81 and
 * 82 through `Tahkik`. `DemirListesiRapor` fills the bar schedule outputs and returns the per-unit
 * schedule, which is then reused for the lap and anchorage check. `ElemanTesirBlogu` appends to
 * the shared `_ekBloklar` list only when that list is set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public static partial class RetainingRaporVeri
{
    /// <summary>
    /// Writes every reinforced-concrete placeholder, table and warning for one wall alternative.
    /// When the Betonarme option is on, the design and detailing results feed the tables and the
    /// three checks.
    /// </summary>
    private static void BetonarmeBolum(
        Dictionary<string, string> t,
        Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar,
        RetainingWallAlternative wall, RetainingModuleSettings settings,
        RetainingRaporSecenek secenek, List<string> uyarilar)
    {
        // Malzeme blokları her zaman görünür: modül betonarme bloğu dışında
        // da (filiz ve istinat duvarı hesapları) aynı beton ve donatı sınıfını
        // kullanıyor.
        settings = settings.MalzemeIle(wall);
        // Gets the settings already rebound by MalzemeIle, and every later call in this method, in
        // both branches, uses the same rebound instance.
        Malzeme(t, settings);
        // With the option off, the five design table keys are still assigned as empty lists, so
        // `tablolar` holds the same keys in both branches.
        if (!secenek.Betonarme)
        {
            t["|d_rcDurum|"] =
            "Rapor seçeneğinden kapatıldı.";
            tablolar["d_rc"] = new List<IReadOnlyDictionary<string, string>>();
            tablolar["d_rz"] = new List<IReadOnlyDictionary<string, string>>();
            tablolar["d_rd"] = new List<IReadOnlyDictionary<string, string>>();
            tablolar["d_rp"] = new List<IReadOnlyDictionary<string, string>>();
            tablolar["d_ra"] = new List<IReadOnlyDictionary<string, string>>();
            // The reinforcement check is recorded with a null result and the disabled note,
            // instead of a pass or a fail.
            Tahkik(80, "Betonarme donatı", "Reinforcement", null,
                OrtakDil.Sec("rapor seçeneğinden kapatıldı",
                    "disabled in the report options"));
            // Demir listesi (ağırlık cetveli + kesim şeması) hesap motorudan
            // doğrudan gelir — tasarım rapor seçeneğinden bağımsız üretilir.
            DemirListesiRapor(t, tablolar, wall, settings, null);
            return;
        }

        // The section design runs first; its success flag also decides which form check 80 takes
        // further down.
        RcTasarimSonucu rc = RetainingRcDesign.Hesapla(wall, settings);
        t["|d_rcDurum|"] = rc.Basarili ? "Yapıldı"
            : Bos(rc.Mesaj, "Yapılmadı");
        // The design note is appended only when the design succeeded and the wall type is
        // ReinforcedConcrete.
        if (rc.Basarili && wall.WallType == RetainingWallType.ReinforcedConcrete)
            t["|d_rcDurum|"] += " — " + RetainingRcDesign.RcKhWNotu(settings);
        if (!rc.Basarili)
            uyarilar.Add("Betonarme tasarım: " + rc.Mesaj);

        // Builds one row per designed section. Forces and areas use two decimals, effective depth
        // uses S3 and the ratio uses four decimals in the Tr culture.
        var md = new List<IReadOnlyDictionary<string, string>>();
        foreach (RcKesitTasarim r in rc.Kesitler)
            md.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_rc_eleman|"] = r.Eleman, ["|*d_rc_durum|"] = r.Durum,
                ["|*d_rc_md|"] = S(r.Md, 2), ["|*d_rc_vd|"] = S(r.Vd, 2),
                ["|*d_rc_b|"] = S(r.Bm, 2), ["|*d_rc_d|"] = S3(r.Dm),
                ["|*d_rc_as|"] = S(r.AsGerekli, 2),
                ["|*d_rc_asmin|"] = S(r.AsMin, 2),
                ["|*d_rc_ro|"] = r.Ro.ToString("0.0000", Tr),
                ["|*d_rc_vcr|"] = S(r.VcrTon, 2),
                ["|*d_rc_kesme|"] = r.KesmeOk ? "Uygun" : "YETERSİZ",
                ["|*d_rc_donati|"] = Bos(r.Donati, "—")
            });
        tablolar["d_rc"] = md;

        var rz = new List<IReadOnlyDictionary<string, string>>();
        IReadOnlyList<RcZarfNokta> zarf = rc.GovdeZarfi;
        // Thins long body envelopes. Up to 14 points are all kept; above that, only even indices
        // plus the last point are kept. For example, 20 points give indices 0, 2, …, 18 and 19,
        // which is 11 rows. With 21 points the last index, 20, is even and is not repeated, which
        // also gives 11 rows.
        for (int i = 0; i < zarf.Count; i++)
        {
            if (zarf.Count <= 14 || i % 2 == 0 || i == zarf.Count - 1)
            {
                RcZarfNokta z = zarf[i];
                rz.Add(new Dictionary<string, string>(StringComparer.Ordinal)
                {
                    ["|*d_rz_z|"] = S(z.Z, 2), ["|*d_rz_vd|"] = S(z.Vd, 2),
                    ["|*d_rz_md|"] = S(z.Md, 2)
                });
            }
        }
        tablolar["d_rz"] = rz;

        var aralik = new List<IReadOnlyDictionary<string, string>>();
        // Writes one row per spacing tried in the scan, with panel and counterfort moments and
        // areas and the panel shear verdict.
        foreach (RcAralikSatiri a in rc.AralikTaramasi)
            aralik.Add(new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_ra_s|"] = S(a.S, 2),
                ["|*d_ra_panelmd|"] = S(a.PanelMd, 2),
                ["|*d_ra_panelas|"] = S(a.PanelAs, 2),
                ["|*d_ra_payandamd|"] = S(a.PayandaMd, 2),
                ["|*d_ra_payandaas|"] = S(a.PayandaAs, 2),
                ["|*d_ra_kesme|"] = a.PanelKesmeOk ? "Uygun" : "YETERSİZ"
            });
        tablolar["d_ra"] = aralik;

        // The detailing result and the positions built from it are computed once here. They are
        // shared by the detail table, the position table, the appendix block, the bar schedule and
        // checks 80 and 81.
        RcDetaySonucu detay = RetainingRcDetay.Hesapla(wall, settings);
        IReadOnlyList<RetainingDonatiPoz> pozlar = RetainingDonati.Pozlar(wall, detay, settings);
        var dss = new List<IReadOnlyDictionary<string, string>>();
        foreach (RcElemanDetay eleman in detay.Elemanlar)
            foreach (RcYuzTasarim dh in eleman.Yuzler)
            {
                // Looks up the position with the same element, direction and face. If none
                // matches, 0 is used, so the design minimum stands alone. For example, a design
                // AsMin of 3.2 and a position AsMin of 4.0 show 4.00.
                double minimum = pozlar.FirstOrDefault(p => p.Eleman == eleman.Eleman
                    && p.Dogrultu == eleman.Dogrultu && p.Yuz == dh.Yuz)?.AsMin ?? 0.0;
                dss.Add(new Dictionary<string, string>(StringComparer.Ordinal)
                {
                    ["|*d_rd_eleman|"] = eleman.Eleman,
                    ["|*d_rd_dogrultu|"] = eleman.Dogrultu,
                    ["|*d_rd_yuz|"] = dh.Yuz, ["|*d_rd_rol|"] = dh.Rol,
                    ["|*d_rd_as|"] = S(dh.Tasarim.AsGerekli, 2),
                    ["|*d_rd_asmin|"] = S(Math.Max(dh.Tasarim.AsMin, minimum), 2),
                    ["|*d_rd_donati|"] = Bos(dh.Tasarim.Donati, "—"),
                    ["|*d_rd_gerekce|"] = Atif(OrtakDil.K("Donatı yerleşim özeti — {0} / {1}", OrtakDil.Metin(eleman.Eleman), OrtakDil.Metin(dh.Yuz)),
                        Bos(dh.Gerekce, "—"), "d_rd")
                });
            }
        tablolar["d_rd"] = dss;

        // Writes one row per reinforcement position. The bar label uses invariant formatting, so
        // diameter 12 with spacing 12.5 reads "Φ12/12.5 cm", while spacing 15 reads "Φ12/15 cm".
        tablolar["d_rp"] = pozlar.Select(p => (IReadOnlyDictionary<string, string>)new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["|*d_rp_poz|"] = "P" + p.Poz.ToString(CultureInfo.InvariantCulture),
            ["|*d_rp_yer|"] = OrtakDil.Metin(p.GrupAd) + " — " + OrtakDil.Metin(p.KonumAd),
            ["|*d_rp_donati|"] = FormattableString.Invariant($"Φ{p.CapMm}/{p.AralikCm:0.#} cm"),
            ["|*d_rp_kaynak|"] = p.Kullanici ? "Kullanıcı" : "Program",
            ["|*d_rp_assag|"] = S(p.AsSaglanan, 2),
            ["|*d_rp_asger|"] = S(p.AsGerekli, 2),
            ["|*d_rp_asmin|"] = S(p.AsMin, 2),
            ["|*d_rp_boy|"] = S(p.Boy, 2),
            ["|*d_rp_kg|"] = S(p.KgPerM, 1),
            ["|*d_rp_denetim|"] = (p.Yeterli ? "YETERLİ" : "YETERSİZ") + AtifGizli(OrtakDil.K("Donatı pozları — P{0} ({1} — {2})", p.Poz.ToString(CultureInfo.InvariantCulture), OrtakDil.Metin(p.GrupAd), OrtakDil.Metin(p.KonumAd)),
                (p.Yeterli ? "" : p.Denetim + " · ") + (p.Bilgi.Length > 0 ? OrtakDil.Metin(p.Bilgi) + " · " : "")
                    + "As,ger(M) " + S(p.AsHesap, 2) + " · As,min " + S(p.AsMin, 2)
                    + " " + p.Birim + " · " + OrtakDil.Metin(p.Kural), "d_rp")
        }).ToList();

        // Adds the member-forces appendix block before the bar schedule is built; it needs the
        // same detailing result and positions.
        ElemanTesirBlogu(detay, settings, wall, pozlar);

        // This time the schedule receives the real positions, and its returned result is kept for
        // the detailing check below.
        DemirListesiSonucu demirListesi =
            DemirListesiRapor(t, tablolar, wall, settings, pozlar);

        if (pozlar.Any(p => !p.Yeterli))
        {
            // Lists every failing position with its number, element, face and failure reason in a
            // single warning.
            uyarilar.Add("Donatı denetimi: " + string.Join("; ",
                pozlar.Where(p => !p.Yeterli).Select(p => $"P{p.Poz} {p.Eleman} {p.Yuz}: {p.Denetim}")));
        }
        if (!detay.Basarili)
            uyarilar.Add("Donatı detayı: " + detay.Mesaj);

        // Check 80 has three outcomes. A failed design gives a null result with the design
        // message. No positions gives a null result with the detailing message or a fixed note.
        // Otherwise the check passes only when no position is inadequate.
        if (!rc.Basarili)
        {
            Tahkik(80, "Betonarme donatı", "Reinforcement", null,
                Bos(rc.Mesaj, "hesap yapılmadı"));
        }
        else if (pozlar.Count == 0)
        {
            Tahkik(80, "Betonarme donatı", "Reinforcement", null,
                Bos(detay.Mesaj, OrtakDil.Sec("donatı pozu üretilemedi", "no reinforcement position was produced")));
        }
        else
        {
            List<RetainingDonatiPoz> yetersiz = pozlar.Where(p => !p.Yeterli).ToList();
            Tahkik(80, "Betonarme donatı", "Reinforcement", yetersiz.Count == 0,
                yetersiz.Count == 0
                    ? OrtakDil.Sec($"{pozlar.Count} donatı pozunun hepsinde As,mev ≥ As,gerekli",
                        $"As,prov ≥ As,req at all {pozlar.Count} reinforcement positions")
                    : OrtakDil.Sec("yetersiz pozlar: ", "inadequate positions: ") + string.Join(", ", yetersiz.Select(
                        p => "P" + p.Poz.ToString(CultureInfo.InvariantCulture) + " " + OrtakDil.Metin(p.GrupAd) + " — " + OrtakDil.Metin(p.KonumAd))));
        }

        // Donatı detayı: demir listesinin sağlaması olan bindirme ve
        // kenetlenme boyları kaynağına atıflı TS 500 hükümleriyle denetlenir.
        if (rc.Basarili && pozlar.Count > 0 && demirListesi.Satirlar.Count > 0)
        {
            // Collects a verdict text for each starter bar that is not a single piece.
            var yetersizFilizler = demirListesi.Filizler.Where(f => !f.TekParca)
                .Select(RetainingDemirListesi.FilizHukmu).ToList();
            // Check 82 passes only when the bar schedule raised no warning at all, whatever the
            // starter verdicts say.
            bool donatiTam = demirListesi.Uyarilar.Count == 0;
            string detayNotu = string.Join(" ", yetersizFilizler);
            if (!donatiTam)
            {
                // Drops warnings that duplicate the warning of an inadequate starter bar, since
                // its verdict text already covers it. Warnings containing "sığmıyor" or "does not
                // fit" are never dropped.
                List<string> digerUyarilar = demirListesi.Uyarilar
                    .Where(u => !demirListesi.Filizler.Any(f => f.Karar == FilizKarari.Yetersiz
                         && f.Uyari == u
                         && !u.Contains("sığmıyor", StringComparison.Ordinal)
                         && !u.Contains("does not fit", StringComparison.Ordinal)))
                    .ToList();
                if (digerUyarilar.Count > 0)
                    detayNotu = detayNotu + (detayNotu.Length > 0 ? " " : "") + string.Join(" ", digerUyarilar);
            }
            else if (yetersizFilizler.Count == 0)
                detayNotu = OrtakDil.Sec("demir listesinde detay uyarısı yok", "no detailing warning in the bar schedule");
            else
                detayNotu = detayNotu + " " + OrtakDil.Sec("Demir listesinde başka detay uyarısı yok.", "No other detailing warning in the bar schedule.");
            Tahkik(82, "Donatı detayı (bindirme / kenetlenme, TS 500 Md. 9.1 · 9.2.5)",
                "Reinforcement detailing (laps / anchorage, TS 500 Cl. 9.1 · 9.2.5)",
                donatiTam, detayNotu);
        }

        // Kesit yeterliliği: TS 500 elemanlar için kesme Vd ≤ Vcr
        // ve K < 0,425 tek sıra donatı sınırı. Kalınlık, ikisi
        // birden sağlanırsa yeterlidir.
        if (rc.Basarili && detay.Basarili)
        {
            // Needs both the design and the detailing to have succeeded; with zero rows, check 81
            // is not recorded.
            IReadOnlyList<RetainingElemanTesir.Satir> tesirSatirlari =
                RetainingElemanTesir.Satirlar(detay, settings);
            if (tesirSatirlari.Count > 0)
            {
                // Ranks rows by the larger of their shear and bending utilisation, with Vcr
                // floored at 1e-9 to avoid division by zero. For example, Vd 8 with Vcr 10 gives
                // 0.8, and K 0.17 gives 0.4, so that row scores 0.8.
                RetainingElemanTesir.Satir kritik = tesirSatirlari
                    .OrderByDescending(x => Math.Max(x.Vd / Math.Max(1e-9, x.Vcr), x.K / 0.425))
                    .First();
                // Element and direction names are deduplicated, so several failing rows of one
                // member are listed once.
                List<string> yetersizEleman = tesirSatirlari.Where(x => !x.Yeterli)
                    .Select(x => OrtakDil.Metin(x.Eleman) + " " + OrtakDil.Metin(x.Dogrultu)).Distinct().ToList();
                // Check 81 passes only when no row is inadequate. The governing load case is shown
                // in parentheses unless it is blank or "—".
                Tahkik(81, "Betonarme kesit (kesme Vd ≤ Vcr, K < 0,425)", "Reinforced concrete section (shear Vd ≤ Vcr, K < 0.425)",
                    yetersizEleman.Count == 0,
                    (yetersizEleman.Count == 0 ? "" : OrtakDil.Sec("yetersiz: ", "inadequate: ") + string.Join(", ", yetersizEleman) + "; ")
                    + OrtakDil.Sec("en elverişsiz ", "most critical ") + OrtakDil.Metin(kritik.Eleman)
                    + (string.IsNullOrWhiteSpace(kritik.Kaynak.YonetenDurum) || kritik.Kaynak.YonetenDurum == "—" ? "" : " (" + OrtakDil.Metin(kritik.Kaynak.YonetenDurum) + ")")
                    + ": Vd/Vcr = " + S(kritik.Vd / Math.Max(1e-9, kritik.Vcr), 2)
                    + ", K = " + kritik.K.ToString("0.000", Tr));
            }
        }
    }

    /// <summary>
    /// Demir listesi (ağırlık cetveli) tablosunu, toplam ağırlıkları ve filiz
    /// özetini üretir. Döndürdüğü demir listesi, bindirme ve kenetlenme
    /// denetiminde yeniden kullanılır.
    /// </summary>
    private static DemirListesiSonucu DemirListesiRapor(
        Dictionary<string, string> t,
        Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar,
        RetainingWallAlternative wall, RetainingModuleSettings settings,
        IReadOnlyList<RetainingDonatiPoz>? pozlar)
    {
        // `dl` is the per-unit schedule. `TumDuvar` derives `hacim` from it, and `hacim` supplies
        // the table rows and totals. A total wall length above 1e-9 switches the display to
        // whole-wall mode.
        DemirListesiSonucu dl = RetainingDemirListesi.Olustur(wall, settings, pozlar);
        bool tumDuvar = wall.DuvarToplamUzunlukM > 1e-9;
        DemirListesiSonucu hacim = RetainingDemirListesi.TumDuvar(
            wall, settings, pozlar, dl);
        tablolar["d_dl"] = RetainingDemirListesi.TabloSirasi(hacim).Select(r => (IReadOnlyDictionary<string, string>)
            new Dictionary<string, string>(StringComparer.Ordinal)
            {
                ["|*d_dl_poz|"] = r.Poz,
                ["|*d_dl_cap|"] = "Φ" + r.CapMm.ToString(CultureInfo.InvariantCulture),
                ["|*d_dl_aralik|"] = r.AralikCm > 1e-9 ? r.AralikCm.ToString("0.#", Tr) : "—",
                // Tüm duvarda adet tam sayı olarak gösterilir.
                ["|*d_dl_adet|"] = r.AdetM.ToString(tumDuvar ? "0" : "0.##", Tr),
                ["|*d_dl_tekboy|"] = r.Boyuna && !tumDuvar
                    ? "100 (1 m şerit)" : (r.TekBoyM * 100.0).ToString("0", Tr),
                ["|*d_dl_toplamboy|"] = S(r.ToplamBoyM, 2),
                ["|*d_dl_agirlik|"] = S(r.AgirlikKg, 2),
                ["|*d_dl_tanim|"] = r.Ad, ["|*d_dl_sekil|"] = r.Sekil,
                ["|*d_dl_not|"] = r.Not
            }).ToList();
        // Whether any reinforcement exists is judged from the per-unit rows. Net and total weights
        // come from `hacim`, while the waste factor comes from `dl`.
        bool donatiVar = dl.Satirlar.Count > 0;
        t["|d_dl_net|"] = donatiVar ? S(hacim.NetKg, 2) : "—";
        t["|d_dl_fire|"] = donatiVar ? dl.FireKat.ToString("0.00", Tr) : "—";
        t["|d_dl_toplam|"] = donatiVar ? S(hacim.ToplamKg, 2) : "—";
        t["|d_dl_notlar|"] = donatiVar ? string.Join(" ", hacim.Notlar) : string.Empty;
        // Schedule warnings are written even when there are no rows, so a failure note still
        // reaches the report.
        t["|d_dl_uyarilar|"] = string.Join(" ", dl.Uyarilar);
        // Filiz özeti ARKA yüzdeki filizden okunur; yoksa ilk filizden.
        FilizBilgisi? ana = dl.Filizler.FirstOrDefault(f => f.Yuz == "ARKA")
            ?? dl.Filizler.FirstOrDefault();
        // The splice length is shown as "—" when the starter bar is a single piece, because there
        // is then no lap.
        t["|d_dl_lb|"] = ana == null ? "—" : S3(ana.LbM);
        t["|d_dl_l0|"] = ana == null || ana.TekParca ? "—" : S3(ana.L0M);
        // Any decision other than the three named ones, including Yetersiz, falls through to the
        // insufficient text, with the shortfall percentage rounded to a whole number.
        t["|d_dl_filizKarar|"] = ana == null ? "—" : ana.Karar switch
        {
            FilizKarari.DuzYeter => OrtakDil.Sec("Düz kenetlenme yeter (kanca konstrüktif)", "Straight anchorage sufficient (hook constructional)"),
            FilizKarari.KancaGerekli => OrtakDil.Sec("Kancayla sağlandı (TS 500 Md. 9.1.2.2)", "Satisfied with hook (TS 500 Cl. 9.1.2.2)"),
            FilizKarari.KancaSarimGerekli => OrtakDil.Sec("Kanca + sarım indirimiyle sağlandı", "Satisfied with hook + confinement reduction"),
            _ => OrtakDil.Sec($"YETERSİZ — kancayla da kısa (%{ana.EksikYuzde:0} eksik); plak kalınlığını artırın",
                $"INSUFFICIENT — short even with hook ({ana.EksikYuzde:0}% short); increase the footing thickness")
        };
        t["|d_dl_filizYon|"] = ana == null ? "—"
            : ana.TopugaBukulur ? "Topuk yönüne" : "Burun yönüne";
        // Returns the per-unit schedule rather than the whole-wall one; the caller reads its rows,
        // warnings and starter bars.
        return dl;
    }

    /// <summary>
    /// Eleman tesirleri ek bloğu: gövde ve döşeme elemanlarının tasarım
    /// tesirleri (Md, Vd), kesme dayanımı Vcr ve K sınırı ile kalınlık
    /// yeterliliği tablo halinde verilir; ardından eleman blokları eklenir.
    /// </summary>
    private static void ElemanTesirBlogu(RcDetaySonucu detay,
        RetainingModuleSettings settings, RetainingWallAlternative wall,
        IReadOnlyList<RetainingDonatiPoz> pozlar)
    {
        // Without an appendix list, or with failed detailing, no block is added and
        // `ElemanBloklari` is not called.
        if (_ekBloklar == null || !detay.Basarili)
            return;
        // Recomputes the same rows that `BetonarmeBolum` computes for check 81; the two calls
        // receive the same inputs.
        IReadOnlyList<RetainingElemanTesir.Satir> satirlar =
            RetainingElemanTesir.Satirlar(detay, settings);
        if (satirlar.Count == 0)
            return;
        // The header array and each row array both have eleven entries, in the same order.
        // Reordering one without the other misaligns the table.
        _ekBloklar.Add(new RetainingRaporEkBlok(
            "Gövde Kesit Kuvvetleri Zarfı", "elemantesirleri",
            OrtakDil.Sec("Betonarme elemanların düğümlerde aktardığı kuvvetler (ölçeksiz şema)",
                "Forces transferred at the joints of the reinforced concrete members (schematic, not to scale)"),
            OrtakDil.Sec("Eleman Kesit Tesirleri ve Kalınlık Yeterliliği", "Member Internal Forces and Thickness Adequacy"),
            new[]
            {
                OrtakDil.Sec("Eleman", "Member"), OrtakDil.Sec("Doğrultu", "Direction"), "h [m]", "d [m]",
                OrtakDil.Sec("Md,maks [t·m/m]", "Md,max [t·m/m]"), OrtakDil.Sec("Vd,maks [t/m]", "Vd,max [t/m]"),
                "Vcr [t/m]", "Vd ≤ Vcr", "K = " + "Md/(b·d²·fcd)", "K < 0,425",
                OrtakDil.Sec("Kalınlık", "Thickness")
            },
            satirlar.Select(r => (IReadOnlyList<string>)new[]
            {
                r.Eleman, r.Dogrultu, S(r.H, 2), S3(r.D),
                S(r.Md, 2), S(r.Vd, 2), S(r.Vcr, 2),
                r.KesmeOk ? OrtakDil.Sec("sağlanır", "satisfied") : OrtakDil.Sec("SAĞLANMAZ", "NOT satisfied"),
                r.K.ToString("0.000", Tr),
                r.TekSiraOk ? OrtakDil.Sec("sağlanır", "satisfied") : OrtakDil.Sec("SAĞLANMAZ", "NOT satisfied"),
                r.Yeterli ? OrtakDil.Sec("YETERLİ", "ADEQUATE") : OrtakDil.Sec("YETERSİZ", "INADEQUATE")
            }).ToList(),
            OrtakDil.Sec("Md, Vd: elemanın ana donatı yüzündeki tasarım tesirleri (yük katsayıları dahil, kökte en büyük). Vcr = 0,65·fctd·b·d (TS 500 etriyesiz kesme dayanımı); K < 0,425: TS 500 eşdeğer dikdörtgen basınç bloğunda (0,85·fcd) tek sıra donatıyla taşınabilme sınırı. Kalınlık, ikisi birden sağlanırsa YETERLİ'dir.",
                "Md, Vd: design actions on the main-reinforcement face of the member (load factors included, maximum at the root). Vcr = 0.65·fctd·b·d (TS 500 shear strength without stirrups); K < 0.425: limit for carrying the moment with a single layer of tension steel in the TS 500 equivalent rectangular block (0.85·fcd). The thickness is ADEQUATE when both hold."),
            null));

        // The per-element blocks are appended after the summary table and use the same rows and
        // positions.
        ElemanBloklari(wall, satirlar, pozlar);
    }
}
