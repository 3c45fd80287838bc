/*
 * Builds an AGS4 export of a project as one text, plus a list of warnings, inside a single large
 * method. Each section is a Grup: a name, a list of heading triples and a list of string rows.
 * Data sections are filled in a fixed order: project, transfer, locations, strata, SPT, samples,
 * core runs, groundwater and lab results. The legend set, the sample lookup and the warning list
 * are shared across these steps. Dictionary groups are then built from what was collected, and
 * every group is written out in order.
 */
using QuadeLin.Ortak;
using VeriRaporu.Hesap;
using VeriRaporu.Litoloji;
using VeriRaporu.Model;
namespace VeriRaporu.Disari;

/// <summary>
/// Proje verisini AGS4 biçimli metin olarak yazar.
/// </summary>
public static class Ags4Yazici
{
    /// <summary>
    /// Invariant culture keeps every number and date written with a dot decimal separator and the
    /// same digits, whatever the machine's regional settings.
    /// </summary>
    private static readonly System.Globalization.CultureInfo Kultur =
        System.Globalization.CultureInfo.InvariantCulture;

    /// <summary>bugun: aktarım tarihi. Verilmezse bugünün tarihi.</summary>
    public static DisariSonucu Uret(VeriRaporuProjesi p, DateTime? bugun = null)
    {
        // Warnings collected here are returned with the text; a summary line is placed at index 0
        // just before returning.
        List<string> uyarilar = new();
        // With neither boreholes nor pits, no text is produced: the result carries null and a
        // single message.
        if (p.Sondajlar.Count == 0 && p.Cukurlar.Count == 0)
            return new DisariSonucu(null, new[] { OrtakDil.Metin(aqa.ath.agN()) });

        // The order of groups in this list is their order in the output; three dictionary groups
        // are inserted later at index 2.
        List<Grup> gruplar = new();
        // Collects (group, code, meaning) triples for the code-definition group. Being a sorted
        // set, identical triples are written once, and rows come out ordered by group, then by
        // code.
        SortedSet<(string, string, string)> LejantSozlugu = new();

        // ---- PROJE ----
        ProjeKunyesi k = p.Kunye;
        // An empty report number falls back to a fixed project code, so the ID field is never
        // blank.
        string projeKodu = k.RaporNo.Length > 0 ? k.RaporNo : aqa.ath.agn();
        Grup proje = new Grup { Ad = aqa.ath.agO() }
            .Baslik(aqa.ath.ago(), "", aqa.ath.Ng())
            .Baslik(aqa.ath.agP(), "", aqa.ath.mL())
            .Baslik(aqa.ath.agp(), "", aqa.ath.mL())
            .Baslik(aqa.ath.agQ(), "", aqa.ath.mL())
            .Baslik(aqa.ath.agq(), "", aqa.ath.mL())
            .Baslik(aqa.ath.agR(), "", aqa.ath.mL());
        // The location field joins only the non-empty province, district and neighbourhood parts.
        // The block/parcel suffix is added when either part is non-empty, so Ada "" with Parsel
        // "5" still gets the suffix with an empty block.
        proje.Satir(projeKodu,
                k.ProjeAdi,
                string.Join(aqa.ath.CJ(), new[] { k.Il, k.Ilce, k.Mahalle }.Where(s => s.Length > 0))
                    + (k.Ada.Length + k.Parsel.Length > 0 ? aqa.ath.Ch() + k.Ada + aqa.ath.zT() + k.Parsel : ""),
                k.Isveren, k.YukleniciFirma, aqa.ath.s());
        gruplar.Add(proje);

        // ---- TRAN (tek satır) ----
        Grup tran = new Grup { Ad = aqa.ath.agr() }
            .Baslik(aqa.ath.agS(), "", aqa.ath.mL())
            .Baslik(aqa.ath.ags(), aqa.ath.agT(), aqa.ath.agt())
            .Baslik(aqa.ath.agU(), "", aqa.ath.mL())
            .Baslik(aqa.ath.agu(), "", aqa.ath.mL())
            .Baslik(aqa.ath.agV(), "", aqa.ath.mL())
            .Baslik(aqa.ath.agv(), "", aqa.ath.mL())
            .Baslik(aqa.ath.agW(), "", aqa.ath.mL())
            .Baslik(aqa.ath.agw(), "", aqa.ath.mL())
            .Baslik(aqa.ath.agX(), "", aqa.ath.mL())
            .Baslik(aqa.ath.agx(), "", aqa.ath.mL());
        // The transfer date is the given date, or today, formatted yyyy-MM-dd, so repeated exports
        // can be pinned to one date.
        tran.Satir(aqa.ath.ju(), (bugun ?? DateTime.Today).ToString("yyyy-MM-dd", Kultur),
               k.YukleniciFirma, aqa.ath.agY(), aqa.ath.agy(), aqa.ath.agZ(),
               k.Isveren, aqa.ath.ii(), aqa.ath.WA(), OrtakDil.Metin(aqa.ath.agz()));
        gruplar.Add(tran);

        // ---- LOCA (tüm sondaj/çukurları içerir) ----
        int ldilim = VaziyetHesabi.Dilim(p);
        Grup loca = new Grup { Ad = aqa.ath.aHA() }
            .Baslik(aqa.ath.aHa(), "", aqa.ath.Ng())
            .Baslik(aqa.ath.aHB(), "", aqa.ath.aHb())
            .Baslik(aqa.ath.aHC(), "", aqa.ath.aHb())
            .Baslik(aqa.ath.aHc(), aqa.ath.fB(), aqa.ath.aHD())
            .Baslik(aqa.ath.aHd(), aqa.ath.fB(), aqa.ath.aHD())
            .Baslik(aqa.ath.aHE(), "", aqa.ath.aHb())
            .Baslik(aqa.ath.aHe(), aqa.ath.fB(), aqa.ath.aHD())
            .Baslik(aqa.ath.aHF(), "", aqa.ath.mL())
            .Baslik(aqa.ath.aHf(), aqa.ath.fB(), aqa.ath.aHD())
            .Baslik(aqa.ath.aHG(), aqa.ath.agT(), aqa.ath.agt())
            .Baslik(aqa.ath.aHg(), aqa.ath.agT(), aqa.ath.agt())
            .Baslik(aqa.ath.aHH(), "", aqa.ath.mL())
            .Baslik(aqa.ath.aHh(), "", aqa.ath.mL());
        // The datum text is the fixed prefix plus the zone number, e.g. zone 33 gives the prefix
        // followed by 33; it is recorded in the legend only when a zone exists.
        string datum = ldilim > 0 ? $"{aqa.ath.aHI()}{ldilim}" : "";
        if (datum.Length > 0)
            LejantSozlugu.Add((aqa.ath.aHE(), datum, $"{aqa.ath.aHi()}{ldilim}{aqa.ath.Ge()}"));
        LejantSozlugu.Add((aqa.ath.aHC(), aqa.ath.aHJ(), aqa.ath.aHj()));

        foreach (Sondaj? s in p.Sondajlar)
        {
            // Rock-only and soil-and-rock boreholes get their own type codes; every other type
            // shares the default code.
            string tipKod = s.Tur switch
            {
                SondajTuru.Kaya => aqa.ath.aHK(),
                SondajTuru.ZeminVeKaya => aqa.ath.aHk(),
                _ => aqa.ath.aHL()
            };
            // Final depth is the borehole depth when positive; otherwise the depth of the logged
            // strata is used.
            Loca(s.Ad, tipKod, VaziyetHesabi.Konum(p, s),
                 s.AgizKotuM, s.DerinlikM > 0 ? s.DerinlikM : s.TabakaDerinligiM,
                 s.BaslamaTarihi, s.BitisTarihi, s.MakineTipi);
        }
        // A pit has a single date, so it is passed as both start and end date.
        foreach (ArastirmaCukuru? ck in p.Cukurlar)
            Loca(ck.Ad, aqa.ath.aHl(), VaziyetHesabi.Konum(p, ck),
                 ck.AgizKotuM, ck.DerinlikM, ck.Tarih, ck.Tarih, ck.KaziciTipi);

        if (p.Sondajlar.Any(s => s.Tur != SondajTuru.Kaya)) LejantSozlugu.Add((aqa.ath.aHB(), aqa.ath.aHL(), aqa.ath.aHM()));
        if (p.Sondajlar.Any(s => s.Tur != default(SondajTuru))) LejantSozlugu.Add((aqa.ath.aHB(), aqa.ath.aHK(), aqa.ath.aHm()));
        // The pit type code is defined only when at least one pit exists.
        if (p.Cukurlar.Count > 0) LejantSozlugu.Add((aqa.ath.aHB(), aqa.ath.aHl(), aqa.ath.aHN()));
        gruplar.Add(loca);

        // ---- GEOL ----
        Grup geol = new Grup { Ad = aqa.ath.aHn() }
            .Baslik(aqa.ath.aHa(), "", aqa.ath.Ng())
            .Baslik(aqa.ath.aHO(), aqa.ath.fB(), aqa.ath.aHD()).Baslik(aqa.ath.aHo(), aqa.ath.fB(), aqa.ath.aHD())
            .Baslik(aqa.ath.aHP(), "", aqa.ath.mL())
            .Baslik(aqa.ath.aHp(), "", aqa.ath.aHb())
            .Baslik(aqa.ath.aHQ(), "", aqa.ath.mL())
            .Baslik(aqa.ath.aHq(), "", aqa.ath.mL())
            .Baslik(aqa.ath.aHR(), "", aqa.ath.mL());
        // A stratum's legend code is empty when Ek6Lejant.Bul finds no entry. It is added to the
        // legend set only when non-empty, so le is known to be non-null there.
        foreach (Sondaj? s in p.Sondajlar)
            foreach (LogTabakasi? t in s.Tabakalar)
            {
                LejantKaydi? le = Ek6Lejant.Bul(t.LejantId);
                string leg = le?.Kod ?? "";
                if (leg.Length > 0) LejantSozlugu.Add((aqa.ath.aHp(), leg, le!.Ad));
                geol.Satir(s.Ad, Sayi(t.UstM), Sayi(t.AltM), t.Tanim, leg,
                       Ek6Lejant.BirimAdi(t), t.Uscs, t.Formasyon);
            }
        foreach (ArastirmaCukuru? ck in p.Cukurlar)
            foreach (LogTabakasi? t in ck.Tabakalar)
            {
                LejantKaydi? le = Ek6Lejant.Bul(t.LejantId);
                string leg = le?.Kod ?? "";
                if (leg.Length > 0) LejantSozlugu.Add((aqa.ath.aHp(), leg, le!.Ad));
                geol.Satir(ck.Ad, Sayi(t.UstM), Sayi(t.AltM), t.Tanim, leg,
                       Ek6Lejant.BirimAdi(t), t.Uscs, t.Formasyon);
            }
        gruplar.Add(geol);

        // ---- numuneler ----
        Grup samp = new Grup { Ad = aqa.ath.aHx() }
            .Baslik(aqa.ath.aHa(), "", aqa.ath.Ng())
            .Baslik(aqa.ath.aHY(), aqa.ath.fB(), aqa.ath.aHD())
            .Baslik(aqa.ath.aHy(), "", aqa.ath.mL())
            .Baslik(aqa.ath.aHZ(), "", aqa.ath.aHb())
            .Baslik(aqa.ath.aHz(), "", aqa.ath.Ng())
            .Baslik(aqa.ath.ahA(), aqa.ath.fB(), aqa.ath.aHD())
            .Baslik(aqa.ath.aha(), "", aqa.ath.mL());
        // Maps a sample key to its written reference fields: hole, top depth, reference, type and
        // key. Lab results are matched against it further down, ignoring case. It must be filled
        // before the lab loop runs.
        var numuneDictionary = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        // Borehole and pit samples build their keys differently, so each passes its own key
        // function into the shared helper.
        foreach (var s in p.Sondajlar)
            EkleNumuneler(s.Ad, s.Numuneler, n => n.Kimlik(s));
        foreach (var ck in p.Cukurlar)
            EkleNumuneler(ck.Ad, ck.Numuneler, n => n.KimlikCukur(ck));

        // ---- SPT ----
        var isr = new Grup { Ad = aqa.ath.aHr() }
            .Baslik(aqa.ath.aHa(), "", aqa.ath.Ng())
            .Baslik(aqa.ath.aHS(), aqa.ath.fB(), aqa.ath.aHD())
            .Baslik(aqa.ath.aHs(), "", aqa.ath.aHT())
            .Baslik(aqa.ath.aHt(), "", aqa.ath.aHT())
            .Baslik(aqa.ath.aHU(), aqa.ath.aq(), aqa.ath.aHT())
            .Baslik(aqa.ath.aHu(), "", aqa.ath.aHT())
            .Baslik(aqa.ath.aHV(), "", aqa.ath.mL())
            .Baslik(aqa.ath.aHv(), "", aqa.ath.aHb());
        foreach (Sondaj? s in p.Sondajlar)
            foreach (SptKaydi? r in s.Sptler)
            {
                // N is the sum of the second and third 150 mm increments; the first, seating
                // increment is written separately.
                int n = r.N15_30 + r.N30_45;
                string ser; int serToplamMm;
                if (r.Refu)
                {
                    // For refusal, the penetration in cm becomes mm (12 cm gives 120), and a
                    // non-positive value becomes 0. Without refusal, the full 300 mm drive is
                    // assumed.
                    serToplamMm = (r.RefuPenetrasyonCm > 0 ? r.RefuPenetrasyonCm : 0) * 10;
                    ser = $"{r.N0_15}{aqa.ath.zT()}{r.N15_30}{aqa.ath.zT()}{r.N30_45}{aqa.ath.Bc()}{n}{aqa.ath.zT()}{serToplamMm}{aqa.ath.aHW()}";
                }
                else { serToplamMm = 300; ser = $"{r.N0_15}{aqa.ath.zT()}{r.N15_30}{aqa.ath.zT()}{r.N30_45}{aqa.ath.aHw()}{n}"; }
                // For refusal rows the reported value is at least 50: N = 23 is written as 50,
                // while N = 61 stays 61.
                isr.Satir(s.Ad, Sayi(r.DerinlikM), r.N0_15.ToString(Kultur), n.ToString(Kultur), serToplamMm.ToString(Kultur),
                      (r.Refu ? Math.Max(50, n) : n).ToString(Kultur), ser, aqa.ath.DE());
            }
        // The SPT group and its method code go out only when there are SPT rows.
        if (isr.Satirlar.Count > 0)
        {
            LejantSozlugu.Add((aqa.ath.aHv(), aqa.ath.DE(), aqa.ath.aHX()));
            gruplar.Add(isr);
        }
        // The sample group is filled before the SPT group but added after it, so SPT precedes
        // samples in the output.
        if (samp.Satirlar.Count > 0) gruplar.Add(samp);

        // ---- karot manevraları ----
        Grup rden = new Grup { Ad = aqa.ath.ahB() }
            .Baslik(aqa.ath.aHa(), "", aqa.ath.Ng())
            .Baslik(aqa.ath.ahb(), aqa.ath.fB(), aqa.ath.aHD())
            .Baslik(aqa.ath.ahC(), aqa.ath.fB(), aqa.ath.aHD())
            .Baslik(aqa.ath.ahc(), aqa.ath.Bs(), aqa.ath.aHT())
            .Baslik(aqa.ath.ahD(), aqa.ath.Bs(), aqa.ath.aHT())
            .Baslik(aqa.ath.ahd(), aqa.ath.Bs(), aqa.ath.aHT())
            .Baslik(aqa.ath.ahE(), "", aqa.ath.mL());
        foreach (var s in p.Sondajlar)
            foreach (KarotManevrasi? kr in s.Karotlar)
                rden.Satir(s.Ad, Sayi(kr.UstM), Sayi(kr.AltM),
                       kr.TcrYuzde.ToString("F1", Kultur), kr.ScrYuzde.ToString("F1", Kultur), kr.RqdYuzde.ToString("F1", Kultur),
                       kr.Aciklama);
        // The core-run group is written only if some borehole has core runs.
        if (rden.Satirlar.Count > 0) gruplar.Add(rden);

        // ---- yeraltı suyu ölçümleri ----
        Grup ynwl = new Grup { Ad = aqa.ath.ahe() }
            .Baslik(aqa.ath.aHa(), "", aqa.ath.Ng())
            .Baslik(aqa.ath.ahF(), aqa.ath.fB(), aqa.ath.aHD())
            .Baslik(aqa.ath.ahf(), aqa.ath.agT(), aqa.ath.agt())
            .Baslik(aqa.ath.ahG(), "", aqa.ath.mL());
        // Dry readings are dropped, and the rest are grouped by their formatted depth string, so
        // readings at the same written depth share one row.
        foreach (Sondaj? s in p.Sondajlar)
            foreach (IGrouping<string, GarnerexOlcumu>? gg in
                     s.GarnerexOlcumleri.Where(o => !o.SuYok).GroupBy(o => Sayi(o.DerinlikM)))
            {
                // The row date is the earliest reading date that parses; if none parses, the date
                // field is empty.
                DateTime? en = gg.Select(o => TebligBekcisi.Tarih(o.Tarih))
                    .Where(x => x.HasValue).Min();
                // Each reading contributes its non-blank date, time and note, joined together; the
                // readings are then joined into a single remark.
                string not = string.Join(aqa.ath.BZ(), gg.Select(o =>
                    string.Join(aqa.ath.aM(), new[] { o.Tarih, o.Saat, o.Aciklama }.Where(x => !string.IsNullOrWhiteSpace(x)))));
                ynwl.Satir(s.Ad, gg.Key, en.HasValue ? en.Value.ToString("yyyy-MM-dd", Kultur) : "", not);
            }
        if (ynwl.Satirlar.Count > 0) gruplar.Add(ynwl);

        // ---- laboratuvar sonuçları ----
        var llpl = new Grup { Ad = aqa.ath.ahg() };
        var greg = new Grup { Ad = aqa.ath.ahH() };
        var cong = new Grup { Ad = aqa.ath.ahh() };
        // The three lab groups share the same seven leading headings, matching the seven common
        // values built from the sample lookup below.
        foreach (var g in new[] { llpl, greg, cong })
            g.Baslik(aqa.ath.aHa(), "", aqa.ath.Ng())
             .Baslik(aqa.ath.aHY(), aqa.ath.fB(), aqa.ath.aHD())
             .Baslik(aqa.ath.aHy(), "", aqa.ath.mL())
             .Baslik(aqa.ath.aHZ(), "", aqa.ath.aHb())
             .Baslik(aqa.ath.aHz(), "", aqa.ath.Ng())
             .Baslik(aqa.ath.ahI(), "", aqa.ath.mL())
             .Baslik(aqa.ath.ahi(), aqa.ath.fB(), aqa.ath.aHD());
        llpl.Baslik(aqa.ath.ahJ(), aqa.ath.Bs(), aqa.ath.aHT());
        greg.Baslik(aqa.ath.ahj(), aqa.ath.Bs(), aqa.ath.aHT()).Baslik(aqa.ath.ahK(), aqa.ath.Bs(), aqa.ath.aHT())
            .Baslik(aqa.ath.ahk(), aqa.ath.Bs(), aqa.ath.aHT()).Baslik(aqa.ath.ahL(), "", aqa.ath.mL());
        cong.Baslik(aqa.ath.ahl(), aqa.ath.Bs(), aqa.ath.aHT()).Baslik(aqa.ath.ahM(), aqa.ath.Bs(), aqa.ath.aHT());

        // Counts lab results whose sample identity is not among the exported samples; these are
        // skipped and reported as one warning.
        int atlanan = 0;
        foreach (LabSonucu? l in p.LabSonuclari)
        {
            // The identity is trimmed and matched case-insensitively. Samples marked as not taken
            // are never in the lookup, so results for them are counted as skipped.
            if (!numuneDictionary.TryGetValue(l.NumuneKimligi.Trim(), out string[]? nm)) { atlanan++; continue; }
            // Common fields reuse the sample's hole, depth, reference, type and key, then a
            // constant, then the top depth again.
            string[] ortak = { nm[0], nm[1], nm[2], nm[3], nm[4], aqa.ath.ju(), nm[1] };
            if (l.SuMuhtevasiYuzde is double w)
                llpl.Satir(ortak.Append(w.ToString("F1", Kultur)).ToArray());
            // A non-plastic result is written with empty limit values and a marker in the last
            // field. Otherwise a row is written only if at least one of LL or PL is present.
            if (l.NonPlastik)
                greg.Satir(ortak.Concat(new[] { "", "", "", aqa.ath.ahm() }).ToArray());
            else if (l.LL is not null || l.PL is not null)
                greg.Satir(ortak.Concat(new[] { Sayi(l.LL), Sayi(l.PL), Sayi(l.PI), "" }).ToArray());
            if (l.No200GecenYuzde is not null || l.KilYuzde is not null)
                cong.Satir(ortak.Concat(new[] { Sayi(l.KilYuzde), Sayi(l.No200GecenYuzde) }).ToArray());
        }
        // Lab groups with no rows are left out of the output.
        foreach (var g in new[] { llpl, greg, cong } ) if (g.Satirlar.Count > 0) gruplar.Add(g);
        if (atlanan > 0) uyarilar.Add(OrtakDil.K(aqa.ath.ahN(), atlanan));

        // ---- proje kodlarının tanımı ----
        Grup schm = new Grup { Ad = aqa.ath.ahn() }
            .Baslik(aqa.ath.ahO(), "", aqa.ath.mL())
            .Baslik(aqa.ath.aho(), "", aqa.ath.mL())
            .Baslik(aqa.ath.ahP(), "", aqa.ath.mL());
        // The code-definition rows are filled only now, after every section has added its codes.
        foreach (var (grp, kod, anlam) in LejantSozlugu)
            schm.Satir(grp, kod, anlam);

        // ---- başlıkların ikinci alanlarının sözlüğü ----
        var abbr = new Grup { Ad = aqa.ath.ahp() }
            .Baslik(aqa.ath.ahQ(), "", aqa.ath.mL()) .Baslik(aqa.ath.ahq(), "", aqa.ath.mL());
        // Gathers every distinct non-empty second heading field from the data groups, sorted
        // ordinally. Known values get a fixed description; any other value is described by itself.
        var abbrDeger = gruplar
            .SelectMany(g => g.Basliklar.Select(t => t.Item2))
            .Where(v => v.Length > 0)
            .Distinct().OrderBy(x => x, StringComparer.Ordinal).ToList();
        foreach (string s in abbrDeger)
            abbr.Satir(s, s == aqa.ath.fB() ? aqa.ath.ahr() :
                       s == aqa.ath.aq() ? aqa.ath.ahS() :
                       s == aqa.ath.Bs() ? aqa.ath.ahs() :
                       s == aqa.ath.agT() ? aqa.ath.ahT() :
                       s == aqa.ath.ahR() ? aqa.ath.aht() : s);

        // ---- başlıkların üçüncü alanlarının sözlüğü ----
        var TYPE = new Grup { Ad = aqa.ath.ahU() }
            .Baslik(aqa.ath.ahu(), "", aqa.ath.mL())
            .Baslik(aqa.ath.ahV(), "", aqa.ath.mL());
        // Third heading fields also come from the code-definition and abbreviation groups. The
        // value used by all headings of this type group is appended so that it is always defined.
        // Known values get a description; unknown ones echo themselves.
        var tipler = gruplar.Append(schm).Append(abbr)
            .SelectMany(g => g.Basliklar.Select(t => t.Item3))
            .Append(aqa.ath.mL())
            .Distinct().OrderBy(x => x, StringComparer.Ordinal).ToList();
        foreach (string? tip in tipler)
        {
            TYPE.Satir(tip,
                   tip == aqa.ath.Ng() ? aqa.ath.ahv() :
                   tip == aqa.ath.aHb() ? aqa.ath.ahW() :
                   tip == aqa.ath.mL() ? aqa.ath.ahw() :
                   tip == aqa.ath.agt() ? aqa.ath.ahX() :
                   tip == aqa.ath.aHT() ? aqa.ath.ahx() :
                   tip == aqa.ath.aHD() ? aqa.ath.ahY() : tip);
        }

        // Index 2 places abbreviations, types and code definitions right after the project and
        // transfer groups. This happens after the dictionaries are computed, so their own headings
        // are not scanned for the abbreviation list.
        gruplar.InsertRange(2, new[] { abbr, TYPE, schm });
        var cikti = new System.Text.StringBuilder();
        // Each group writes a name line and three heading lines, one per position of the heading
        // triple. One line per data row follows, then a blank separator.
        foreach (Grup g in gruplar)
        {
            SatirYaz(cikti, aqa.ath.ahy(), new[] { g.Ad });
            SatirYaz(cikti, aqa.ath.ahZ(), g.Basliklar.Select(t => t.Item1));
            SatirYaz(cikti, aqa.ath.ahp(), g.Basliklar.Select(t => t.Item2));
            SatirYaz(cikti, aqa.ath.ahU(), g.Basliklar.Select(t => t.Item3));
            foreach (var fields in g.Satirlar) SatirYaz(cikti, aqa.ath.ahz(), fields);
            cikti.Append(aqa.ath.aBY());
        }
        if (ldilim == 0) uyarilar.Add(OrtakDil.Metin(aqa.ath.aIA()));
        // The summary counts all groups, including the three dictionary groups, along with
        // location, stratum, SPT and sample rows.
        uyarilar.Insert(0, OrtakDil.K(aqa.ath.aIa(),
            gruplar.Count, loca.Satirlar.Count, geol.Satirlar.Count, isr.Satirlar.Count, samp.Satirlar.Count));
        return new DisariSonucu(cikti.ToString(), uyarilar);

        // ---------------- yerel yardımcılar ----------------
        void SatirYaz(System.Text.StringBuilder sb, string etiket, IEnumerable<string> alanlar)
        {
            // The line label is wrapped in double quotes. Each field is cleaned with Temiz, has
            // the quote marker inside it replaced, and is written after a separator and closed by
            // the marker.
            sb.Append('"').Append(etiket).Append('"')
              .Append(string.Concat(alanlar.Select(a => aqa.ath.apP() + Temiz(a).Replace(aqa.ath.lN(), aqa.ath.ajs()) + aqa.ath.lN())))
              .Append(aqa.ath.aBY());
        }
        void EkleNumuneler(string sondajAd, IEnumerable<Numune> nums, Func<Numune, string> kimlik)
        {
            // Samples marked as not taken produce no sample row and no lookup entry.
            foreach (Numune? n in nums.Where(x => !x.Alinamadi))
            {
                // Unlisted sample types fall back to a generic type code.
                string tur = n.Tur switch
                {
                    NumuneTuru.UD => aqa.ath.aIc(),
                    NumuneTuru.DS => aqa.ath.aIG(),
                    NumuneTuru.SPT => aqa.ath.DE(),
                    NumuneTuru.Karot => aqa.ath.afg(),
                    NumuneTuru.Blok => aqa.ath.aIg(),
                    NumuneTuru.Torba => aqa.ath.Zi(),
                    _ => aqa.ath.afC()
                };
                LejantSozlugu.Add((aqa.ath.aHZ(), tur,
                    tur == aqa.ath.aIc() ? aqa.ath.aIH() : tur == aqa.ath.aIG() ? aqa.ath.aDc() : tur == aqa.ath.DE() ? aqa.ath.aIh()
                    : tur == aqa.ath.afg() ? aqa.ath.aDk() : tur == aqa.ath.aIg() ? aqa.ath.aII() : tur == aqa.ath.Zi() ? aqa.ath.aIi() : aqa.ath.aIJ()));
                string key = kimlik(n);
                // A sample with no positive number, or a key already in use, gets a separator plus
                // its top depth appended to the key. For example, a second sample with the same
                // identity at 2.5 m becomes unique through its depth suffix.
                if (n.No <= 0 || numuneDictionary.ContainsKey(key)) key += aqa.ath.aIj() + Sayi(n.UstM);
                var refLoca = new[] { sondajAd, Sayi(n.UstM), n.TurKisaltma + aqa.ath.BO() + n.No.ToString(), tur, key };
                // The lookup keeps the written reference fields so lab rows repeat exactly what
                // the sample row shows.
                numuneDictionary[key] = refLoca;
                samp.Satir(sondajAd, Sayi(n.UstM), refLoca[2], tur, key, Sayi(n.AltM), n.Aciklama);
            }
        }
        void Loca(string id, string lejantId, PlanKonumu? pk, double agiz, double derinlik,
                  string bas, string bit, string makine)
        {
            // Missing plan positions leave all four coordinate fields empty and add a warning
            // naming the location.
            string Y = "", X = "", E = "", N = "";
            if (pk is PlanKonumu konum)
            {
                Y = Sayi(konum.Y); X = Sayi(konum.X);
                if (ldilim > 0)
                {
                    // Easting and northing come from Tm3.Geri for the project zone, written to
                    // three decimals; they are only filled when a zone exists.
                    var (e, nn) = Tm3.Geri(konum.Y, konum.X, ldilim);
                    E = e.ToString("F3", Kultur); N = nn.ToString("F3", Kultur);
                }
            }
            else uyarilar.Add(OrtakDil.K(aqa.ath.aIf(), id));
            // Datum is written only for locations that have a plan position.
            loca.Satir(new[] { id, lejantId, aqa.ath.aHJ(), Y, X, !pk.HasValue ? "" : datum, Sayi(agiz), makine, Sayi(derinlik), TarihYaz(bas), TarihYaz(bit), E, N });
        }
    }

    /// <summary>
    /// Holds one output group. Baslik returns the same instance so headings can be chained, and the
    /// order of headings must match the field order of every Satir call.
    /// </summary>
    private sealed class Grup
    {
        public string Ad = "";
        public List<(string, string, string)> Basliklar = new();  // başlık üçlüleri
        public List<string[]> Satirlar = new();                    // veri satırları
        public Grup Baslik(string e, string a, string b)
        {
            Basliklar.Add((e, a, b));
            return this;
        }
        public void Satir(params string[] d) => Satirlar.Add(d);
    }

    // Metni tek satıra indirir; ASCII dışındaki karakterleri karşılıklarıyla değiştirir.
    public static string Temiz(string s)
    {
        var sb = new System.Text.StringBuilder();
        // Before the per-character pass, one fixed string is replaced with another throughout the
        // text.
        string x = (s ?? "").Replace(aqa.ath.aBY(), aqa.ath.aM());
        for (int i = 0; i < x.Length; i++)
        {
            char ch = x[i];
            // Tabs, line breaks and other control characters are replaced, and printable ASCII is
            // kept. The listed Turkish letters, typographic marks and symbols map to fixed
            // replacements. Every other character, including DEL, falls to the final default.
            sb.Append(ch switch
            {
                '\t' or '\n' or '\r' => aqa.ath.aM(),
                < ' ' => aqa.ath.aM(),
                <= '~' => ch.ToString(),
                'ş' => aqa.ath.ee(),
                'Ş' => aqa.ath.fk(),
                'ı' => aqa.ath.B(),
                'İ' => aqa.ath.aCz(),
                'ğ' => aqa.ath.aIB(),
                'Ğ' => aqa.ath.afa(),
                'ç' => aqa.ath.aIb(),
                'Ç' => aqa.ath.afg(),
                'ö' => aqa.ath.aIC(),
                'Ö' => aqa.ath.aGx(),
                'ü' => aqa.ath.Ha(),
                'Ü' => aqa.ath.aIc(),
                'â' => aqa.ath.eg(),
                'Â' => aqa.ath.fP(),
                'î' => aqa.ath.B(),
                'û' => aqa.ath.Ha(),
                '→' => aqa.ath.aID(),
                '′' => aqa.ath.ei(),
                '…' => aqa.ath.aId(),
                '–' or '—' => aqa.ath.BO(),
                '×' => aqa.ath.ab(),
                '±' => aqa.ath.aIE(),
                '°' => aqa.ath.aIe(),
                '²' => aqa.ath.QF(),
                '³' => aqa.ath.Qj(),
                '·' => aqa.ath.aU(),
                '“' or '”' => aqa.ath.lN(),
                '‘' or '’' => aqa.ath.ei(),
                _ => aqa.ath.zs()
            });
        }
        return sb.ToString();
    }

    /// <summary>
    /// Non-nullable doubles are written with two decimals (1.5 gives 1.50); nullable ones with one
    /// decimal (1.5 gives 1.5), or empty when null.
    /// </summary>
    private static string Sayi(double d) => d.ToString("F2", Kultur);
    private static string Sayi(double? d) => d?.ToString("F1", Kultur) ?? "";
    /// <summary>
    /// Dates that TebligBekcisi.Tarih cannot parse, including null, are written as empty fields
    /// rather than raising an error.
    /// </summary>
    private static string TarihYaz(string? d) => VeriRaporu.Hesap.TebligBekcisi.Tarih(d)?.ToString("yyyy-MM-dd", Kultur) ?? "";
}
