/*
 * Copies borehole data between the project model and a flat exchange model, in both directions.
 * Uygula overwrites the project's header, authors and boreholes from a VeriRaporuDisVeri, and also
 * its pits when any arrive. For each layer carrying index data it creates a sample and a matching
 * lab result, and it returns three summary lines. Ihrac goes the other way: it flattens boreholes
 * and pits into DisSondaj records, averages lab statistics per layer and adds cleaned structure
 * corners.
 */
using System.Globalization;
using VeriRaporu.Hesap;
using VeriRaporu.Litoloji;
using VeriRaporu.Model;

namespace VeriRaporu.Kopru;

public static class VeriRaporuDisVeriUygula
{
    /// <summary>
    /// Replaces the project's boreholes with the incoming ones and returns summary lines for
    /// display. Lab results are removed only when their description starts with the derived-sample
    /// marker or the imported lab-result marker.
    /// </summary>
    public static List<string> Uygula(VeriRaporuProjesi p, VeriRaporuDisVeri v)
    {
        var g = new List<string>();
        p.Kunye = v.Kunye;
        p.Muellifler = v.Muellifler;
        p.Sondajlar.Clear();
        p.LabSonuclari.RemoveAll(d => d.Aciklama.StartsWith(TR.VeriRaporu_DisVeriiralanmainIcindenAlnanNumune, StringComparison.Ordinal)
            || d.Aciklama.StartsWith(TR.VeriRaporu_Sindireraldenaknind, StringComparison.Ordinal));
        // Existing pits are cleared only when the incoming data has at least one pit; otherwise
        // they are kept, while boreholes are always cleared.
        if (v.Sondajlar.Any(d => d.ArastirmaCukuru))
            p.Cukurlar.Clear();
        foreach (var d in v.Sondajlar.Where(d => d.ArastirmaCukuru))
        {
            // Water depth becomes null when it is flagged absent or is not positive, so
            // SuDerinligiM 0 with SuYok false still gives null.
            var c = new ArastirmaCukuru { Ad = d.Ad, AgizKotuM = d.AgizKotuM, GarnerexM = d.SuYok || d.SuDerinligiM <= 0 ? null : d.SuDerinligiM };
            // Coordinates are taken only when both are present; the stamp is computed from the
            // formatted strings actually stored.
            if (d.Tm3Y is double a2 && d.Tm3X is double o2) { c.Y = Biçim(a2); c.X = Biçim(o2); if (d.Tm3GrHesabi) c.KonumGrHesabi = VaziyetHesabi.GrHesabiDamgasi(c.Y, c.X); }
            foreach (var t2 in d.Tabakalar) c.Tabakalar.Add(new LogTabakasi { UstM = t2.UstM, AltM = t2.AltM, Uscs = t2.Uscs, Tanim = t2.Tanim, TanimElle = !string.IsNullOrWhiteSpace(t2.Tanim), LejantId = t2.LejantId });
            // Depth is the deepest layer bottom, not the last layer's, and is 0 when there are no
            // layers.
            c.DerinlikM = c.Tabakalar.Count > 0 ? c.Tabakalar.Max(t2 => t2.AltM) : 0;
            p.Cukurlar.Add(c);
        }
        foreach (var d in v.Sondajlar.Where(d => !d.ArastirmaCukuru))
        {
            var s = new Sondaj { Ad = d.Ad, AgizKotuM = d.AgizKotuM };
            if (d.Tm3Y is double b && d.Tm3X is double z) { s.Y = Biçim(b); s.X = Biçim(z); if (d.Tm3GrHesabi) s.KonumGrHesabi = VaziyetHesabi.GrHesabiDamgasi(s.Y, s.X); }
            foreach (var t2 in d.Tabakalar)
            {
                // KayaMi is set only when USCS is blank, a legend id exists and that legend is
                // found on a page above 1.
                s.Tabakalar.Add(new LogTabakasi { UstM = t2.UstM, AltM = t2.AltM, Uscs = t2.Uscs, Tanim = t2.Tanim, TanimElle = !string.IsNullOrWhiteSpace(t2.Tanim), LejantId = t2.LejantId,
                    KayaMi = string.IsNullOrWhiteSpace(t2.Uscs) && !string.IsNullOrWhiteSpace(t2.LejantId) && Ek6Lejant.Bul(t2.LejantId) is { Sayfa: > 1 } });
                if (TabloVarMÖ(t2))
                {
                    // Builds a 0.5 m sample centred on the layer midpoint; a 2–4 m layer gives
                    // 2.75–3.25 m.
                    var n = new Numune { Tur = NumuneTuru.DS, UstM = (t2.UstM + t2.AltM) / 2 - 0.25, AltM = (t2.UstM + t2.AltM) / 2 + 0.25, Aciklama = TR.VeriRaporu_DisVeriiralanmainIcindenAlnanNumune };
                    // Numbering runs right after the add and before n.Kimlik(s) builds the lab
                    // result's sample identity.
                    s.Numuneler.Add(n); VeriRaporuProjeDosyasi.NumaralariTamamla(s.Numuneler);
                    // An LL matching the NP marker, ignoring case, marks the sample non-plastic
                    // and leaves LL and PL null.
                    var nonPlastik = t2.LL.Trim().Equals(TR.Istatistik_NP, StringComparison.OrdinalIgnoreCase);
                    // Zero or negative measured values are stored as null rather than as 0.
                    p.LabSonuclari.Add(new LabSonucu { NumuneKimligi = n.Kimlik(s), Aciklama = TR.VeriRaporu_Sindireraldenaknind, NonPlastik = nonPlastik,
                        LL = !nonPlastik ? Sayi(t2.LL) : null, PL = !nonPlastik ? Sayi(t2.PL) : null,
                        SuMuhtevasiYuzde = t2.SuMuhtevasiYuzde > 0 ? t2.SuMuhtevasiYuzde : null, No200GecenYuzde = t2.InceOraniYuzde > 0 ? t2.InceOraniYuzde : null,
                        KilYuzde = t2.KilOraniYuzde > 0 ? t2.KilOraniYuzde : null, DogalBhaTm3 = t2.GamaNTm3 > 0 ? t2.GamaNTm3 : null });
                }
            }
            foreach (var t2 in d.Sptler)
                s.Sptler.Add(new SptKaydi { DerinlikM = t2.DerinlikM, N0_15 = t2.N0_15, N15_30 = t2.N15_30, N30_45 = t2.N30_45, Refu = t2.Refu });
            if (!d.SuYok && d.SuDerinligiM > 0)
                s.GarnerexOlcumleri.Add(new GarnerexOlcumu { DerinlikM = d.SuDerinligiM, Aciklama = TR.VeriRaporu_DisVeriileagelen });
            s.DerinlikM = s.TabakaDerinligiM;
            p.Sondajlar.Add(s);
        }
        // The counts are boreholes, pits, layers summed over both, and SPT records, followed by
        // the source.
        g.Add(string.Format(
            TR.VeriRaporu_gHSondajDzSondajDzArastirmaCukuruDzSptDzatSondajDzatArastirmaCukurundanvebazanKesinSviDRWPuana,
            v.Sondajlar.Count(d => !d.ArastirmaCukuru), v.Sondajlar.Count(d => d.ArastirmaCukuru),
            v.Sondajlar.Sum(d => d.Tabakalar.Count), v.Sondajlar.Sum(d => d.Sptler.Count), v.Kaynak));
        g.Add(TR.Kopru_Altalndaki_YapiTextdosyasindanYoktutuyor);
        g.Add(QuadeLin.Ortak.OrtakDil.C(TR.Kopru_RemZeminProfiliAcikEmniyetAciklikAwai));
        return g;
    }
    /// <summary>
    /// Invariant culture keeps the decimal separator a dot whatever the machine locale is.
    /// </summary>
    static string Biçim(double c) => c.ToString(TR.Kopru_0_000, CultureInfo.InvariantCulture);
    /// <summary>
    /// Only LL text, water content or fines ratio trigger a sample; PL, clay or unit weight alone
    /// do not.
    /// </summary>
    static bool TabloVarMÖ(DisTabaka c) => !string.IsNullOrWhiteSpace(c.LL) || c.SuMuhtevasiYuzde > 0 || c.InceOraniYuzde > 0;
    /// <summary>
    /// Commas become dots, so " 32,5 " parses to 32.5; blank, null or unparsable text gives null.
    /// </summary>
    static double? Sayi(string c) => double.TryParse((c ?? "").Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : null;

    public static VeriRaporuDisVeri Ihrac(VeriRaporuProjesi p)
    {
        var v = new VeriRaporuDisVeri { Kaynak = TR.Kopru_VeriRaporu, Kunye = p.Kunye, Muellifler = p.Muellifler };
        foreach (var s in p.Sondajlar)
        {
            // A null last reading means no water, and the depth is written as 0.
            var ds = new DisSondaj { Ad = s.Ad, AgizKotuM = s.AgizKotuM, SuYok = s.SonGarnerexM == null, SuDerinligiM = s.SonGarnerexM ?? 0, SptYapilmadi = s.Sptler.Count == 0 };
            // Location fields are filled only when Konum returns a PlanKonumu.
            if (VaziyetHesabi.Konum(p, s) is PlanKonumu k) { ds.Tm3Y = k.Y; ds.Tm3X = k.X; ds.Tm3GrHesabi = VaziyetHesabi.GrHesabiMi(s); }
            foreach (var t in s.Tabakalar)
            {
                var lj = Ek6Lejant.Bul(t.LejantId);
                var ist = TabakaIstatistigi.Hesapla(s, t, p.LabSonuclari);
                // Legend code and name are empty when the legend is not found; text averages are
                // empty and numeric averages 0 when a parameter has no statistic.
                ds.Tabakalar.Add(new DisTabaka { UstM = t.UstM, AltM = t.AltM, Uscs = t.Uscs, Tanim = t.Tanim, LejantId = t.LejantId, LejantKodu = lj?.Kod ?? "", LejantAdi = lj?.Ad ?? "",
                    OtomatikTanim = OtomatikTanimUret(s, t, p.LabSonuclari), KayaMi = t.KayaMi,
                    LL = OrtalamaMetni(TR.Istatistik_LimitDegerler, ist), PL = OrtalamaMetni(TR.Istatistik_PlastikLimit, ist), PI = OrtalamaMetni(TR.Istatistik_PlastisiteIndeksi, ist),
                    SuMuhtevasiYuzde = Ortalama(TR.Istatistik_SuIcerigiYuzde, ist), InceOraniYuzde = Ortalama(TR.VeriRaporu_Nov, ist), KilOraniYuzde = Ortalama(TR.VeriRaporu_SilveYuzde, ist), GamaNTm3 = Ortalama(TR.VeriRaporu_DoalHacimAgrlyBhaTm, ist) });
            }
            foreach (var t in s.Sptler) ds.Sptler.Add(new DisSpt { DerinlikM = t.DerinlikM, N0_15 = t.N0_15, N15_30 = t.N15_30, N30_45 = t.N30_45, Refu = t.Refu });
            v.Sondajlar.Add(ds);
        }
        foreach (var c in p.Cukurlar)
        {
            // Pits are always exported as having no SPT and carry no lab averages.
            var ds = new DisSondaj { Ad = c.Ad, AgizKotuM = c.AgizKotuM, ArastirmaCukuru = true, SptYapilmadi = true, SuYok = c.GarnerexM == null, SuDerinligiM = c.GarnerexM ?? 0 };
            if (VaziyetHesabi.Konum(p, c) is PlanKonumu k) { ds.Tm3Y = k.Y; ds.Tm3X = k.X; ds.Tm3GrHesabi = VaziyetHesabi.GrHesabiMi(c); }
            foreach (var t in c.Tabakalar)
            {
                var lj = Ek6Lejant.Bul(t.LejantId);
                ds.Tabakalar.Add(new DisTabaka { UstM = t.UstM, AltM = t.AltM, Uscs = t.Uscs, Tanim = t.Tanim, LejantId = t.LejantId, LejantKodu = lj?.Kod ?? "", LejantAdi = lj?.Ad ?? "",
                    OtomatikTanim = OtomatikTanimUret(new Sondaj { Ad = c.Ad }, t, p.LabSonuclari), KayaMi = t.KayaMi });
            }
            v.Sondajlar.Add(ds);
        }
        // Corners are exported only when Temizle returns a result, named with a 1-based index.
        if (TemelPoligonuEsleme.Temizle(p.Vaziyet.YapiKoseleri.Select(d => (d.Y, d.X))) is { } pz)
        { v.YapiKoseleri = pz.Select((k, d) => new PlanNoktasi { Ad = TR.VeriRaporu_KSC + (d + 1), Y = k.Y, X = k.X }).ToList(); v.YapiKoseleriKaynak = TR.VeriRaporu_TemelPoligonundanTemizlenen; }
        return v;
    }
    static string OtomatikTanimUret(Sondaj c, LogTabakasi d, IReadOnlyList<LabSonucu> lab)
    {
        // Layers with a manual description get none; any exception from the generator also yields
        // empty text.
        if (!string.IsNullOrWhiteSpace(d.Tanim)) return "";
        try { return VeriRaporu.Hesap.Deskripsiyon.Uret(c, d, lab) ?? ""; }
        catch { return ""; }
    }
    /// <summary>
    /// Uses the first statistic whose parameter matches exactly.
    /// </summary>
    static string OrtalamaMetni(string c, IReadOnlyList<Istatistik> d) => d.FirstOrDefault(x => x.Parametre == c)?.Ortalama.ToString(TR.Kopru_0) ?? "";
    static double Ortalama(string c, IReadOnlyList<Istatistik> d) => d.FirstOrDefault(x => x.Parametre == c)?.Ortalama ?? 0;
}
