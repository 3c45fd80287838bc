/*
 * Builds the drawing pages for one borehole log. The depth to draw is split into pages of whole or
 * half metres that fit between the 80 mm body top and the 253 mm legend top, and each page becomes
 * one CizimSayfasi. Kur fixes column X positions from Sutunlar once. For every page it then calls
 * the title block, column header, body and legend painters in turn, and each appends its drawing
 * commands to that page's Komutlar list. Body items are placed by converting metres to millimetres
 * through the page's YMm, and items outside a page's depth range are skipped or clipped.
 */
using QuadeLin.Ortak;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VeriRaporu.Cizim;
using VeriRaporu.Litoloji;
using VeriRaporu.Model;

namespace VeriRaporu.Cizim;

/// <summary>
/// Ek 3 sondaj logu sayfalarını kurar: künye, sütun başlıkları, derinliğe
/// ölçekli gövde ve 253 mm'den başlayan alt lejant.
/// </summary>
public static class SondajLoguPlani
{
    /// <summary>
    /// Page margin in millimetres, used for the title block and legend origin. Kur also uses it as
    /// the fallback scale of 10 mm per metre, and it sets the width of the column keyed by
    /// aqa.ath.bd().
    /// </summary>
    public const double KenarMm = 10;
    /// <summary>
    /// Title block height. The title block runs from 10 to 56 mm, which is exactly where the 24 mm
    /// column header band above the 80 mm body top begins.
    /// </summary>
    public const double KunyeYukMm = 46;
    public const double SutunBaslikYukMm = 24;
    /// <summary>
    /// Legend box height, starting at 253 mm. It is also the width of the description column keyed
    /// by aqa.ath.aKF().
    /// </summary>
    public const double LejantYukMm = 34;
    public const double YaziKucuk = 1.6;
    public const double YaziNormal = 2.0;
    public const double YaziBaslik = 3.2;
    /// <summary>
    /// Assumed average glyph width as a fraction of font height, used by Sar to estimate characters
    /// per line.
    /// </summary>
    private const double KarakterGenislikOrani = 0.52;

    /// <summary>
    /// Returns a new list on each call, because Kur writes each column's X into these instances.
    /// The drawing methods find columns by comparing Ad with the same aqa.ath calls used as first
    /// arguments here, so those keys must stay unique. Widths sum to 190 mm, so columns span 10 to
    /// 200 mm.
    /// </summary>
    public static IReadOnlyList<LogSutunu> Sutunlar(bool ingilizce)
    {
        // Picks the English or the Turkish heading. Some entries pass a single heading and are not
        // localised.
        string T(string tr, string en) => ingilizce ? en : tr;
        return new List<LogSutunu>
        {
            new(aqa.ath.ajX(), 9, T(aqa.ath.Ol(), aqa.ath.mh()), true),
            new(aqa.ath.aMP(), 5, T(aqa.ath.aMp(), aqa.ath.aMQ()), true),
            new(aqa.ath.aMq(), 8, T(aqa.ath.aMR(), aqa.ath.aMr()), true),
            new(aqa.ath.aMS(), 12, T(aqa.ath.aMs(), aqa.ath.aMT()), true),
            new(aqa.ath.bd(), KenarMm, T(aqa.ath.aMt(), aqa.ath.aMU()), true),
            new(aqa.ath.aMu(), 5, aqa.ath.NW(), true),
            new(aqa.ath.aMV(), 5, aqa.ath.Nw(), true),
            new(aqa.ath.aMv(), 5, aqa.ath.NX(), true),
            new(aqa.ath.aMW(), 6, aqa.ath.ib(), true),
            new(aqa.ath.aMw(), 22, T(aqa.ath.aMX(), aqa.ath.aMx()), false),
            new(aqa.ath.aMY(), 7, T(aqa.ath.aMy(), aqa.ath.aMZ()), true),
            new(aqa.ath.aMz(), 7, T(aqa.ath.amA(), aqa.ath.ama()), true),
            new(aqa.ath.amB(), 6, aqa.ath.bz(), true),
            new(aqa.ath.amb(), 6, aqa.ath.CA(), true),
            new(aqa.ath.amC(), 6, aqa.ath.Ca(), true),
            new(aqa.ath.amc(), 5, T(aqa.ath.acv(), aqa.ath.NE()), true),
            new(aqa.ath.amD(), 5, T(aqa.ath.amd(), aqa.ath.amE()), true),
            new(aqa.ath.ame(), 5, T(aqa.ath.nh(), aqa.ath.nI()), true),
            new(aqa.ath.amF(), 14, T(aqa.ath.amf(), aqa.ath.oL()), true),
            new(aqa.ath.aKF(), LejantYukMm, T(aqa.ath.amG(), aqa.ath.oM()), false),
            new(aqa.ath.ajY(), 8, T(aqa.ath.mI(), aqa.ath.mi()), true)
        };
    }

    /// <summary>Sayfaları verisi kadar üretir.</summary>
    public static IReadOnlyList<CizimSayfasi> Kur(VeriRaporuProjesi p, Sondaj s)
    {
        // Read once and passed down. SutunBasliklariCiz reads the same flag again itself.
        var ing = OrtakDil.IngilizceMi;
        // A zero or negative configured scale falls back to 10 mm per metre.
        double olcek = p.Ayarlar.LogOlcegiMmPerM > 0 ? p.Ayarlar.LogOlcegiMmPerM : KenarMm;
        var sutunlar = Sutunlar(ing);
        double x = KenarMm;
        // Lays the columns side by side from the left margin. This must run before any painter,
        // since they all read X, Sag and Orta.
        foreach (var sutun in sutunlar) { sutun.X = x; x += sutun.GenislikMm; }
        // Total column width, 190 mm with the current widths. It is reused as the width of the
        // title block and the legend.
        double genislik = x - KenarMm;

        // Prefers the drilled depth and falls back to the layer depth. Forcing at least 1 m
        // guarantees a non-zero page count.
        double derinlik = s.DerinlikM > 0 ? s.DerinlikM : s.TabakaDerinligiM;
        if (derinlik <= 0) derinlik = 1;
        double govdeUst = 80;
        double ekAlt = 253;
        // Metres per page, rounded down to a half metre. Example at 10 mm/m: (253 - 80) / 10 =
        // 17.3, times 2 is 34.6, floored to 34, halved to 17 m.
        double sayfaBuyuklugu = Math.Floor((ekAlt - govdeUst) / olcek * 2) / 2;
        if (sayfaBuyuklugu < 1) sayfaBuyuklugu = 1;
        // The 1e-9 keeps a depth that is an exact multiple of the page size from gaining an empty
        // extra page through rounding noise. Example: 40 m / 17 m = 2.35, which gives 3 pages.
        int sayfaSayisi = Math.Max(1, (int)Math.Ceiling((derinlik / sayfaBuyuklugu) - 1e-9));

        var sayfalar = new List<CizimSayfasi>();
        for (int s_ = 0; s_ < sayfaSayisi; s_++)
        {
            // Page ranges are 0–17, 17–34 and 34–40 m in the example; only the last page is
            // shorter.
            double bas = s_ * sayfaBuyuklugu;
            double son = Math.Min(derinlik, bas + sayfaBuyuklugu);
            var sayfa = new CizimSayfasi
            {
                No = s_ + 1,
                Toplam = sayfaSayisi,
                DerinlikBasM = bas,
                DerinlikSonM = son,
                GovdeUstMm = govdeUst,
                GovdeAltMm = govdeUst + ((son - bas) * olcek),
                OlcekMmPerM = olcek
            };
            // All four painters append to the same sayfa.Komutlar in this order.
            KunyeCiz(sayfa, p, s, ing, genislik);
            SutunBasliklariCiz(sayfa, sutunlar, govdeUst);
            GovdeCiz(sayfa, p, s, sutunlar, ing);
            LejantCiz(sayfa, genislik);
            sayfalar.Add(sayfa);
        }
        return sayfalar;
    }

    private static void KunyeCiz(CizimSayfasi sayfa, VeriRaporuProjesi p, Sondaj s, bool ing, double genislik)
    {
        var t = new KunyeGeometrisi { Ingilizce = ing, Sayfa = sayfa };
        var k = p.Kunye;
        double x0 = KenarMm, y0 = KenarMm, x1 = x0 + genislik;
        // Outer title frame with no fill, followed by a 6 mm filled band that holds the title and
        // the two party names.
        sayfa.Komutlar.Add(new Dikdortgen(aqa.ath.amg(), x0, y0, genislik, KunyeYukMm, null, true, 0.35));
        sayfa.Komutlar.Add(new Dikdortgen(aqa.ath.amH(), x0, y0, genislik, 6, (31, 55, 79), true, 0.18));
        sayfa.Komutlar.Add(new Yazi(aqa.ath.amH(), x0 + genislik / 2, y0 + 1.4, YaziBaslik,
            t.Dil(aqa.ath.OH(), aqa.ath.Oh()), YaziHiza.Orta, Kalin: true));
        sayfa.Komutlar.Add(new Yazi(aqa.ath.amH(), x0 + 2, y0 + 1.9, YaziNormal, t.Dil(aqa.ath.amh(), aqa.ath.amI()) + k.YukleniciFirma, YaziHiza.Sol));
        sayfa.Komutlar.Add(new Yazi(aqa.ath.amH(), x1 - 2, y0 + 1.9, YaziNormal, t.Dil(aqa.ath.ami(), aqa.ath.amJ()) + k.Isveren, YaziHiza.Sag));

        // Three text columns at 1.5, 72 and 142 mm from the margin. The dividers at 70 and 140 mm
        // sit just left of the second and third columns.
        double s1 = x0 + 1.5, s2 = x0 + 72, s3 = x0 + 142;
        sayfa.Komutlar.Add(new Cizgi(aqa.ath.amg(), x0 + 70, y0 + 6, x0 + 70, y0 + KunyeYukMm, 0.18));
        sayfa.Komutlar.Add(new Cizgi(aqa.ath.amg(), x0 + 140, y0 + 6, x0 + 140, y0 + KunyeYukMm, 0.18));

        const double yaziAralik = 3.6;
        // The first row starts just under the 6 mm band. Eight rows at 3.6 mm leave t.Y at 46 mm,
        // which is where the measurement strip below is placed.
        t.Y = y0 + 7.2;
        double derinlikDegeri = s.DerinlikM > 0 ? s.DerinlikM : s.TabakaDerinligiM;
        // Only measurements that found water are summarised. The original list is still checked so
        // that dry readings can be told apart from no readings.
        var olcumler = s.GarnerexOlcumleri.Where(y => !y.SuYok).ToList();
        // Each tuple holds label/value pairs for the left, middle and right text columns. The last
        // row has an empty left label, so its left cell is skipped.
        var satirlar = new[]
        {
            (t.Dil(aqa.ath.amj(), aqa.ath.Mr()), k.ProjeAdi, t.Dil(aqa.ath.Wv(), aqa.ath.mi()), F2(derinlikDegeri), t.Dil(aqa.ath.OU(), aqa.ath.Ou()), s.Ad),
            (t.Dil(aqa.ath.amK(), aqa.ath.amk()), k.Il + aqa.ath.CJ() + k.Ilce, t.Dil(aqa.ath.Wu(), aqa.ath.amL()), s.BaslamaTarihi, t.Dil(aqa.ath.aml(), aqa.ath.Mz()), $"{sayfa.No}{aqa.ath.CJ()}{sayfa.Toplam}"),
            (t.Dil(aqa.ath.amM(), aqa.ath.My()), k.Mahalle, t.Dil(aqa.ath.WV(), aqa.ath.amm()), s.BitisTarihi, t.Dil(aqa.ath.amN(), aqa.ath.OK()), s.SorumluJeolojiMuhendisi),
            (t.Dil(aqa.ath.Cj(), aqa.ath.amn()), k.Pafta + aqa.ath.CJ() + k.Ada + aqa.ath.CJ() + k.Parsel, t.Dil(aqa.ath.amO(), aqa.ath.amo()),
                s.MakineTipi + (s.Yontem.Length > 0 ? aqa.ath.CJ() + s.Yontem : aqa.ath.E()), t.Dil(aqa.ath.mq(), aqa.ath.mR()), s.Sondor),
            (t.Dil(aqa.ath.amP(), aqa.ath.mh()), F2(s.AgizKotuM), t.Dil(aqa.ath.amp(), aqa.ath.amQ()), s.SptSahmerdanTipi, t.Dil(aqa.ath.amq(), aqa.ath.amR()), s.SondorBelgeNo),
            (t.Dil(aqa.ath.OX(), aqa.ath.Ox()), s.Enlem + aqa.ath.Ww() + s.Boylam, t.Dil(aqa.ath.amr(), aqa.ath.amS()), s.DelgiCapiMm, t.Dil(aqa.ath.ams(), aqa.ath.Ws()), SptTuruKisa(s.Tur, ing)),
            (t.Dil(aqa.ath.amT(), aqa.ath.amT()), s.X + aqa.ath.Ww() + s.Y, t.Dil(aqa.ath.amt(), aqa.ath.mT()), s.MuhafazaBorusuM > 0 ? F2(s.MuhafazaBorusuM) : aqa.ath.Be(), t.Dil(aqa.ath.amU(), aqa.ath.Wt()), s.UygulamaSekli),
            (aqa.ath.E(), aqa.ath.E(), t.Dil(aqa.ath.amu(), aqa.ath.wn()),
                olcumler.Count == 0 ? (s.GarnerexOlcumleri.Count > 0 ? t.Dil(aqa.ath.amV(), aqa.ath.oh()) : aqa.ath.Be())
                    : GarnerexOzeti(olcumler[^1]), t.Dil(aqa.ath.amv(), aqa.ath.oi()), s.HavaDurumu)
        };
        // Each row is written at the current t.Y, and then t.Y moves down one line spacing.
        foreach (var (e1, d1, e2, d2, e3, d3) in satirlar)
        {
            if (e1.Length > 0) Satir(e1, d1, s1, ref t);
            Satir(e2, d2, s2, ref t);
            Satir3(e3, d3, s3, ref t);
            t.Y += yaziAralik;
        }
        // With two or more water readings, up to the first four are listed in order in a single
        // line bounded to 116 mm under the middle column.
        if (olcumler.Count > 1)
        {
            string serit = string.Join(aqa.ath.amW(), olcumler.Take(4)
                .Select(y => F2(y.DerinlikM) + aqa.ath.aQP() + y.Tarih + (y.Aciklama.Length > 0 ? aqa.ath.Bc() + y.Aciklama + aqa.ath.BC() : aqa.ath.E())));
            sayfa.Komutlar.Add(new Yazi(aqa.ath.amw(), s2, t.Y - 0.2, YaziKucuk, t.Dil(aqa.ath.amX(), aqa.ath.amx()) + serit, YaziHiza.Sol, SinirGenislikMm: 116));
        }
    }

    /// <summary>
    /// Depth with two decimals, followed by the date wrapped in aqa.ath.Bc()/BC() only when a date
    /// exists.
    /// </summary>
    private static string GarnerexOzeti(GarnerexOlcumu y) =>
        F2(y.DerinlikM) + (y.Tarih.Length > 0 ? aqa.ath.Bc() + y.Tarih + aqa.ath.BC() : aqa.ath.E());

    /// <summary>
    /// Any SondajTuru other than Zemin or Kaya falls to the default text pair.
    /// </summary>
    private static string SptTuruKisa(SondajTuru tur, bool ing) => tur switch
    {
        SondajTuru.Zemin => ing ? aqa.ath.ajO() : aqa.ath.ajn(),
        SondajTuru.Kaya => ing ? aqa.ath.ND() : aqa.ath.Nc(),
        _ => ing ? aqa.ath.amy() : aqa.ath.amY()
    };

    private static void SutunBasliklariCiz(CizimSayfasi sayfa, IReadOnlyList<LogSutunu> sutunlar, double ustMm)
    {
        // The header band occupies the 24 mm directly above the body, from 56 to 80 mm with the
        // current constants.
        double ustBas = ustMm - SutunBaslikYukMm;
        bool ing = OrtakDil.IngilizceMi;
        var t = new SutunCizimGeometrisi(sayfa, ustBas);
        double x0 = sutunlar[0].X, x1 = sutunlar[^1].Sag;
        sayfa.Komutlar.Add(new Dikdortgen(aqa.ath.amg(), x0, ustBas, x1 - x0, SutunBaslikYukMm, (235, 242, 247), true, 0.35));

        // First throws if a key is missing, so these lookups depend on the entries in Sutunlar.
        var sptGrup = sutunlar.First(l => l.Ad == aqa.ath.aMu());
        var kgnGrup = sutunlar.First(l => l.Ad == aqa.ath.aMw());
        var kupun = sutunlar.First(l => l.Ad == aqa.ath.aMY());
        var verv = sutunlar.First(l => l.Ad == aqa.ath.aMz());
        var rdg = sutunlar.First(l => l.Ad == aqa.ath.amB());
        var ek5 = sutunlar.First(l => l.Ad == aqa.ath.ame());
        // Each group caption spans from the left edge of its first column to the right edge of its
        // last.
        Grup(sptGrup.X, kgnGrup.Sag, ing ? aqa.ath.oK() : aqa.ath.amZ(), ref t);
        Grup(kupun.X, verv.Sag, ing ? aqa.ath.nJ() : aqa.ath.ni(), ref t);
        Grup(rdg.X, ek5.Sag, ing ? aqa.ath.aNA() : aqa.ath.amz(), ref t);

        // Columns in this set start their left divider 5.5 mm below the band top, so the divider
        // does not cut through the group caption line drawn by Grup.
        var dikey = new HashSet<string> { aqa.ath.aMu(), aqa.ath.aMV(), aqa.ath.aMv(), aqa.ath.aMW(), aqa.ath.aMw(), aqa.ath.aMY(), aqa.ath.aMz(), aqa.ath.amB(), aqa.ath.amb(), aqa.ath.amC(), aqa.ath.amc(), aqa.ath.amD(), aqa.ath.ame() };
        foreach (var sutun in sutunlar)
        {
            sayfa.Komutlar.Add(new Cizgi(aqa.ath.amg(), sutun.X, dikey.Contains(sutun.Ad) ? ustBas + 5.5 : ustBas, sutun.X, ustMm, 0.18));
            // Headings with DikeyBaslik are written rotated from near the band bottom. The rest
            // are centred, bold and limited to the column width minus 1 mm.
            if (sutun.DikeyBaslik)
                sayfa.Komutlar.Add(new Yazi(aqa.ath.amw(), sutun.Orta, ustMm - 1.2, YaziKucuk, sutun.Baslik, YaziHiza.Sol, Dikey: true, SinirGenislikMm: 17));
            else
                sayfa.Komutlar.Add(new Yazi(aqa.ath.amw(), sutun.Orta, ustBas + 12 + 2, 2.0, sutun.Baslik, YaziHiza.Orta, Kalin: true, SinirGenislikMm: sutun.GenislikMm - 1));
        }

        var sptSkala = kgnGrup;
        // Blow-count scale 0 to 50 in steps of 10 across the 22 mm column. Example: 30 sits at X +
        // 30/50 × 22 = 13.2 mm.
        for (int s_ = 0; s_ <= 50; s_ += 10)
            sayfa.Komutlar.Add(new Yazi(aqa.ath.amw(), sptSkala.X + ((s_ / 50.0) * sptSkala.GenislikMm), ustMm - 2.8, 1.3, s_.ToString(), YaziHiza.Orta));
    }

    private static void GovdeCiz(CizimSayfasi sayfa, VeriRaporuProjesi p, Sondaj s, IReadOnlyList<LogSutunu> sutunlar, bool ing)
    {
        // ToDictionary throws on duplicate Ad values. Every later lookup indexes by key and throws
        // if the key is absent.
        var sutunPlani = sutunlar.ToDictionary(x => x.Ad, x => x);
        double x0 = sutunlar[0].X, x1 = sutunlar[^1].Sag;
        double ust = sayfa.GovdeUstMm, alt = sayfa.GovdeAltMm;
        double derinBas = sayfa.DerinlikBasM, derinSon = sayfa.DerinlikSonM;

        sayfa.Komutlar.Add(new Dikdortgen(aqa.ath.amg(), x0, ust, x1 - x0, alt - ust, null, true, 0.35));
        foreach (var sutun in sutunlar)
            sayfa.Komutlar.Add(new Cizgi(aqa.ath.amg(), sutun.X, ust, sutun.X, alt, 0.18));

        bool ekTablo = p.Ayarlar.LogEk5TabloKipi;
        // Starts at the first half metre at or after the page start. Example: 17.2 m gives
        // ceil(34.4) / 2 = 17.5. The 1e-9 keeps the page end when it lands on a half metre.
        for (double d = Math.Ceiling(derinBas * 2) / 2; d <= derinSon + 1e-9; d += 0.5)
        {
            double yatay = sayfa.YMm(d);
            // Marks whole metres, which get longer ticks and labels when the table mode is off.
            bool tam = Math.Abs(d - Math.Round(d)) < 1e-9;
            if (ekTablo)
            {
                // Table mode draws a full-width grid line every half metre and labels every line.
                sayfa.Komutlar.Add(new Cizgi(aqa.ath.amg(), x0, yatay, x1, yatay, 0.1));
            }
            else
            {
                // Without table mode, only short ticks are drawn: 2.5 mm on whole metres and 1.2
                // mm on half metres, at the inner edges of the two depth columns.
                sayfa.Komutlar.Add(new Cizgi(aqa.ath.amg(), sutunPlani[aqa.ath.ajY()].X, yatay, sutunPlani[aqa.ath.ajY()].X + (tam ? 2.5 : 1.2), yatay, 0.1));
                sayfa.Komutlar.Add(new Cizgi(aqa.ath.amg(), sutunPlani[aqa.ath.ajX()].Sag - (tam ? 2.5 : 1.2), yatay, sutunPlani[aqa.ath.ajX()].Sag, yatay, 0.1));
            }
            if (tam || ekTablo)
            {
                sayfa.Komutlar.Add(new Yazi(aqa.ath.amw(), sutunPlani[aqa.ath.ajY()].Sag - 0.6, yatay - 0.9, YaziKucuk, F1(d), YaziHiza.Sag));
                // Elevation equals collar elevation minus depth; for example 1250 − 3 = 1247,00.
                // When AgizKotuM is 0, the depth is shown instead.
                double kot = s.AgizKotuM - d;
                sayfa.Komutlar.Add(new Yazi(aqa.ath.amw(), sutunPlani[aqa.ath.ajX()].X + 0.6, yatay - 0.9, YaziKucuk,
                    s.AgizKotuM != 0 ? F2(kot) : F1(d), YaziHiza.Sol));
            }
        }

        foreach (var tabaka in s.Tabakalar)
        {
            // Clips the layer to the page. Layers that do not overlap the page are skipped.
            double a = Math.Max(tabaka.UstM, derinBas), b = Math.Min(tabaka.AltM, derinSon);
            if (b <= a) continue;
            double ust2 = sayfa.YMm(a), alt2 = sayfa.YMm(b);
            var lejant = Ek6Lejant.Bul(tabaka.LejantId);
            // Layers without a legend entry are hatched in light grey.
            var renk = lejant?.Rgb ?? (235, 235, 235);
            var sutun = sutunPlani[aqa.ath.amF()];
            sayfa.Komutlar.Add(new Tarama(aqa.ath.aNa(), sutun.X, ust2, sutun.GenislikMm, alt2 - ust2, tabaka.LejantId, renk));
            // The boundary line and depth label are drawn only on the page where the layer ends,
            // so a layer split across pages is not closed at the page break.
            if (tabaka.AltM <= derinSon + 1e-9)
            {
                sayfa.Komutlar.Add(new Cizgi(aqa.ath.aNB(), sutun.X, alt2, sutunPlani[aqa.ath.ajY()].Sag, alt2, 0.35));
                sayfa.Komutlar.Add(new Yazi(aqa.ath.aNB(), sutunPlani[aqa.ath.aKF()].Sag - 0.6, alt2 - 2, YaziKucuk, F2(tabaka.AltM), YaziHiza.Sag));
            }
            // A blank Tanim is replaced by a description generated from the borehole, the layer
            // and the lab results.
            string aciklama = string.IsNullOrWhiteSpace(tabaka.Tanim) ? Hesap.Deskripsiyon.Uret(s, tabaka, p.LabSonuclari) : tabaka.Tanim;
            string kod = lejant != null ? lejant.Kod : aqa.ath.E();
            var satirlar = Sar(aciklama, sutunPlani[aqa.ath.aKF()].GenislikMm - YaziKucuk, 2.0);
            double satirAralik = 2.9;
            // Lines that fit in the band, at least one. Example: a 15 mm band gives (15 − 0.8) /
            // 2.9 = 4.89, so 4 lines.
            int sigacakSatir = Math.Max(1, (int)Math.Floor((alt2 - ust2 - 0.8) / satirAralik));
            double yazY = ust2 + 0.7;
            for (int j = 0; j < Math.Min(satirlar.Count, sigacakSatir); j++)
            {
                var yaz = satirlar[j];
                // When text is cut short, the last visible line gets the aqa.ath.aNb() suffix.
                if (j == sigacakSatir - 1 && satirlar.Count > sigacakSatir)
                    yaz = yaz.TrimEnd() + aqa.ath.aNb();
                sayfa.Komutlar.Add(new Yazi(aqa.ath.amw(), sutunPlani[aqa.ath.aKF()].X + 0.8, yazY, 2.0, yaz, YaziHiza.Sol,
                    Kalin: j == 0 && tabaka.KayaMi));
                yazY += satirAralik;
            }
            // The legend code is centred in the hatch only when the band is taller than 6 mm.
            if (kod.Length > 0 && (alt2 - ust2) > 6)
                sayfa.Komutlar.Add(new Yazi(aqa.ath.amw(), sutun.Orta, (ust2 + alt2) / 2 - 1, YaziKucuk, kod, YaziHiza.Orta, Kalin: true));
            if (tabaka.KayaMi)
            {
                if (tabaka.AyrismaDerecesi > 0)
                    sayfa.Komutlar.Add(new Yazi(aqa.ath.aNC(), sutunPlani[aqa.ath.amc()].Orta, (ust2 + alt2) / 2 - 1, YaziKucuk, Hesap.Ek5Siniflar.Roma(tabaka.AyrismaDerecesi), YaziHiza.Orta));
                if (tabaka.Dayanimlilik > 0)
                    sayfa.Komutlar.Add(new Yazi(aqa.ath.aNC(), sutunPlani[aqa.ath.ame()].Orta, (ust2 + alt2) / 2 - 1, YaziKucuk, Hesap.Ek5Siniflar.Roma(tabaka.Dayanimlilik), YaziHiza.Orta));
            }
        }
        // Casing is drawn from the page top because it is measured from the surface. Its depth
        // label appears only on the page where it ends.
        if (s.MuhafazaBorusuM > derinBas)
        {
            double koruBitis = Math.Min(s.MuhafazaBorusuM, derinSon);
            var gomlek = sutunPlani[aqa.ath.aMP()];
            sayfa.Komutlar.Add(new Dikdortgen(aqa.ath.amg(), gomlek.X + 1.2, sayfa.YMm(derinBas), gomlek.GenislikMm - 2.4, sayfa.YMm(koruBitis) - sayfa.YMm(derinBas), (120, 120, 120), true, 0.18));
            if (s.MuhafazaBorusuM <= derinSon)
                sayfa.Komutlar.Add(new Yazi(aqa.ath.amw(), gomlek.Orta, sayfa.YMm(koruBitis) + 0.4, 1.3, F2(s.MuhafazaBorusuM), YaziHiza.Orta));
        }

        foreach (var numune in s.Numuneler.OrderBy(n => n.UstM))
        {
            double orta = (numune.UstM + numune.AltM) / 2;
            // Samples are assigned to the page holding their midpoint, then clipped to that page.
            if (orta < derinBas || orta > derinSon) continue;
            double ust2 = sayfa.YMm(Math.Max(numune.UstM, derinBas)), alt2 = sayfa.YMm(Math.Min(numune.AltM, derinSon));
            var sutun = sutunPlani[aqa.ath.bd()];
            var sutunDerece = sutunPlani[aqa.ath.aMS()];
            // The dark fill is used for DS samples that were taken. Core samples are grey, and all
            // others are unfilled.
            bool bozuk = numune.Tur == NumuneTuru.DS && !numune.Alinamadi;
            // Keeps very short samples visible with a minimum height of 1.2 mm.
            double gosterimY = Math.Max(alt2 - ust2, 1.2);
            sayfa.Komutlar.Add(new Dikdortgen(aqa.ath.aNc(), sutun.X + 1.0, ust2, 2.2, gosterimY,
                bozuk ? (40, 40, 40) : numune.Tur == NumuneTuru.Karot ? (170, 170, 170) : null, true, 0.18));
            string no = numune.TurKisaltma + aqa.ath.BO() + numune.No + (numune.Alinamadi ? aqa.ath.aND() : aqa.ath.E());
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNc(), sutun.X + 3.6, (ust2 + alt2) / 2 - 0.9, YaziKucuk, no, YaziHiza.Sol));
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNc(), sutunDerece.Orta, (ust2 + alt2) / 2 - 0.9, YaziKucuk,
                F2(numune.UstM) + aqa.ath.BO() + F2(numune.AltM), YaziHiza.Orta));
        }

        var egrinin = new List<(double x, double y)>();
        var derece = sutunPlani[aqa.ath.aMw()];
        double? sonEtiketY = null;
        foreach (var spt in s.Sptler.OrderBy(s2 => s2.DerinlikM))
        {
            // SPT results are plotted 0.225 m below the recorded depth; a test at 3,00 m is drawn
            // at 3,225 m.
            double sptDerinligi = spt.DerinlikM + 0.225;
            if (sptDerinligi < derinBas || sptDerinligi > derinSon) continue;
            double y = sayfa.YMm(sptDerinligi);
            double sptEtiketY = y - 0.9;
            // Labels closer than 2.16 mm to the previous one are pushed down. Example: previous at
            // 50.0 and next at 51.0 moves to 52.16. This relies on the depth ordering above, and
            // the history restarts on each page.
            bool kaydirildi = sonEtiketY.HasValue && sptEtiketY < sonEtiketY.Value + 2.16;
            if (kaydirildi)
                sptEtiketY = sonEtiketY.Value + 2.16;
            sonEtiketY = sptEtiketY;
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNd(), sutunPlani[aqa.ath.aMu()].Orta, sptEtiketY, YaziKucuk, Hesap.SptGosterim.Kademe(spt, 0), YaziHiza.Orta));
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNd(), sutunPlani[aqa.ath.aMV()].Orta, sptEtiketY, YaziKucuk, Hesap.SptGosterim.Kademe(spt, 1), YaziHiza.Orta));
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNd(), sutunPlani[aqa.ath.aMv()].Orta, sptEtiketY, YaziKucuk, Hesap.SptGosterim.Kademe(spt, 2), YaziHiza.Orta));
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNd(), sutunPlani[aqa.ath.aMW()].Orta, sptEtiketY, YaziKucuk,
                spt.Refu ? aqa.ath.Ma() : spt.N.ToString(), YaziHiza.Orta, Kalin: true));
            // The graph caps N at 50. Example: N = 25 sits 25/50 × 22 = 11 mm into the column.
            int grafikN = Math.Min(50, Hesap.SptGosterim.GrafikN(spt));
            double x = derece.X + ((grafikN / 50.0) * derece.GenislikMm);
            egrinin.Add((x, y));
            sayfa.Komutlar.Add(new Daire(aqa.ath.aNd(), x, y, 0.7, (200, 40, 40)));
            if (spt.Refu)
                sayfa.Komutlar.Add(new Yazi(aqa.ath.aNd(), x - 1.2, y - 0.9, 1.3, aqa.ath.Ma(), YaziHiza.Sag));
            // The test marker in the aqa.ath.aMq() column is skipped for shifted labels and where
            // a sample midpoint lies within 0.3 m.
            if (!kaydirildi && !s.Numuneler.Any(n => Math.Abs((n.UstM + n.AltM) / 2 - sptDerinligi) < 0.3))
                sayfa.Komutlar.Add(new Yazi(aqa.ath.aNd(), sutunPlani[aqa.ath.aMq()].Orta, y - 0.9, 1.3, aqa.ath.DE(), YaziHiza.Orta));
        }
        // Inner grid lines at 10, 20, 30 and 40 blows; the column edges already mark 0 and 50.
        for (int j = 10; j < 50; j += 10)
            sayfa.Komutlar.Add(new Cizgi(aqa.ath.amg(), derece.X + ((j / 50.0) * derece.GenislikMm), ust, derece.X + ((j / 50.0) * derece.GenislikMm), alt, 0.08));
        // The curve needs at least two points on this page and connects them in depth order.
        if (egrinin.Count > 1)
            sayfa.Komutlar.Add(new Cokgen(aqa.ath.aNd(), egrinin, false, null, 0.3));

        foreach (var p_deney in s.Presiyometreler)
        {
            // Pressuremeter tests are placed at their exact depth, with a short line inset 1 mm
            // inside the marker column.
            if (p_deney.DerinlikM < derinBas || p_deney.DerinlikM > derinSon) continue;
            double y = sayfa.YMm(p_deney.DerinlikM);
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNd(), sutunPlani[aqa.ath.aMY()].Orta, y - 0.9, YaziKucuk, F0(p_deney.EmKgCm2), YaziHiza.Orta));
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNd(), sutunPlani[aqa.ath.aMz()].Orta, y - 0.9, YaziKucuk, F1(p_deney.PlKgCm2), YaziHiza.Orta));
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNd(), sutunPlani[aqa.ath.aMq()].Orta, y - 0.9, 1.3, aqa.ath.aDI(), YaziHiza.Orta));
            sayfa.Komutlar.Add(new Cizgi(aqa.ath.aNd(), sutunPlani[aqa.ath.aMq()].X + 1, y, sutunPlani[aqa.ath.aMq()].Sag - 1, y, 0.25));
        }
        foreach (var deney in s.DigerDeneyler)
        {
            // Other tests go on the page that holds their midpoint and are not clipped.
            double orta = (deney.UstM + deney.AltM) / 2;
            if (orta < derinBas || orta > derinSon) continue;
            double y = sayfa.YMm(orta);
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNd(), sutunPlani[aqa.ath.aMq()].Orta, y - 0.9, 1.3, deney.Tur, YaziHiza.Orta));
        }

         foreach (var m in s.Karotlar)
        {
            // Core runs are clipped to the page. A run split across pages repeats its values on
            // each page.
            double bas = Math.Max(m.UstM, derinBas), bit = Math.Min(m.AltM, derinSon);
            if (bit <= bas) continue;
            double ust2 = sayfa.YMm(bas), alt2 = sayfa.YMm(bit);
            double ortaY = (ust2 + alt2) / 2 - 0.9;
            // The run's bottom line crosses only the rock columns, from aqa.ath.amB() through
            // aqa.ath.ame().
            sayfa.Komutlar.Add(new Cizgi(aqa.ath.aNC(), sutunPlani[aqa.ath.amB()].X, alt2, sutunPlani[aqa.ath.ame()].Sag, alt2, 0.12));
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNC(), sutunPlani[aqa.ath.amB()].Orta, ortaY, YaziKucuk, F0(m.TcrYuzde), YaziHiza.Orta));
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNC(), sutunPlani[aqa.ath.amb()].Orta, ortaY, YaziKucuk, F0(m.ScrYuzde), YaziHiza.Orta));
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNC(), sutunPlani[aqa.ath.amC()].Orta, ortaY, YaziKucuk, F0(m.RqdYuzde), YaziHiza.Orta, Kalin: true));
            if (m.AyrismaDerecesi > 0)
                sayfa.Komutlar.Add(new Yazi(aqa.ath.aNC(), sutunPlani[aqa.ath.amc()].Orta, ortaY, YaziKucuk, Hesap.Ek5Siniflar.Roma(m.AyrismaDerecesi), YaziHiza.Orta));
            if (m.KirikPer30Cm > 0)
                sayfa.Komutlar.Add(new Yazi(aqa.ath.aNC(), sutunPlani[aqa.ath.amD()].Orta, ortaY, YaziKucuk, F0(m.KirikPer30Cm), YaziHiza.Orta));
            if (m.Dayanimlilik > 0)
                sayfa.Komutlar.Add(new Yazi(aqa.ath.aNC(), sutunPlani[aqa.ath.ame()].Orta, ortaY, YaziKucuk, Hesap.Ek5Siniflar.Roma(m.Dayanimlilik), YaziHiza.Orta));
            var rqdSutun = sutunPlani[aqa.ath.amC()];
            // The RQD bar width scales with the clamped percentage. Example: 60 % of (6 − 0.6)
            // gives 3.24 mm. The height never drops below 0.2 mm.
            sayfa.Komutlar.Add(new Dikdortgen(aqa.ath.aNC(), rqdSutun.X + 0.3, ust2 + 0.3,
                (rqdSutun.GenislikMm - 0.6) * Math.Clamp(m.RqdYuzde, 0, 100) / 100.0, Math.Max(0.2, alt2 - ust2 - 0.6), (200, 210, 220), false, 0.18));
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNC(), sutunPlani[aqa.ath.aMq()].Orta, ortaY, 1.3, aqa.ath.fI(), YaziHiza.Orta));
        }

        // No water mark when SonGarnerexM is null or falls outside this page.
        if (s.SonGarnerexM is double suY && suY >= derinBas && suY <= derinSon)
        {
            // The triangle sits just left of the lithology column with its tip at the water depth,
            // and the level line runs across to the right edge.
            double y = sayfa.YMm(suY);
            var suSutun = sutunPlani[aqa.ath.amF()];
            sayfa.Komutlar.Add(new Cokgen(aqa.ath.aNE(), new[] { (suSutun.X - 2.6, y - 2.2), (suSutun.X - 0.6, y - 2.2), (suSutun.X - YaziKucuk, y) }, true, (30, 90, 200), 0.25));
            sayfa.Komutlar.Add(new Cizgi(aqa.ath.aNE(), sutunPlani[aqa.ath.aMS()].X, y, sutunPlani[aqa.ath.ajY()].Sag, y, 0.25));
            // The date comes from the last wet reading in list order and is empty if there is
            // none.
            string suTarih = s.GarnerexOlcumleri.Where(y2 => !y2.SuYok).LastOrDefault()?.Tarih ?? aqa.ath.E();
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNE(), sutunPlani[aqa.ath.aKF()].X + 0.8, y - 2.3, YaziKucuk,
                (ing ? aqa.ath.WJ() : aqa.ath.Wi()) + F2(suY) + aqa.ath.BN() + (suTarih.Length > 0 ? aqa.ath.Bc() + suTarih + aqa.ath.BC() : aqa.ath.E()), YaziHiza.Sol));
        }
        double tabanDerinligi = s.DerinlikM > 0 ? s.DerinlikM : s.TabakaDerinligiM;
        // The end-of-hole line and text appear only on the page whose range contains the base
        // depth.
        if (tabanDerinligi <= derinSon + 1e-9 && tabanDerinligi >= derinBas)
        {
            double y = sayfa.YMm(tabanDerinligi);
            sayfa.Komutlar.Add(new Cizgi(aqa.ath.aNB(), x0, y, x1, y, 0.5));
            sayfa.Komutlar.Add(new Yazi(aqa.ath.amw(), sutunPlani[aqa.ath.aKF()].X + 0.8, y + 0.5, 2.0,
                (ing ? aqa.ath.aNF() : aqa.ath.aNe()) + F2(tabanDerinligi) + aqa.ath.BN(), YaziHiza.Sol, Kalin: true));
        }
    }

    private static void LejantCiz(CizimSayfasi sayfa, double genislik)
    {
        // The legend always starts at 253 mm, independent of scale and page depth.
        double x = KenarMm, y = 253;
        sayfa.Komutlar.Add(new Dikdortgen(aqa.ath.aNf(), x, y, genislik, LejantYukMm, null, true, 0.35));
        var tablolar = Hesap.Ek5Siniflar.AltLejant();
        // Tables fill four equal columns row by row, 47.5 mm each with 190 mm width, and each row
        // is 17 mm tall, so two rows fill the 34 mm box.
        double kolon = genislik / 4;
        for (int i = 0; i < tablolar.Count; i++)
        {
            int sutun = i % 4, sira = i / 4;
            double tx = x + sutun * kolon + 1.2;
            double ty = y + 0.8 + sira * 17;
            // Column dividers are drawn once each, by the first-row table. The row divider is
            // drawn when the second row begins.
            if (sutun > 0 && sira == 0)
                sayfa.Komutlar.Add(new Cizgi(aqa.ath.aNf(), x + sutun * kolon, y, x + sutun * kolon, y + LejantYukMm, 0.1));
            if (sira == 1 && sutun == 0)
                sayfa.Komutlar.Add(new Cizgi(aqa.ath.aNf(), x, y + 17, x + genislik, y + 17, 0.1));
            var (baslik, satirlar) = tablolar[i];
            sayfa.Komutlar.Add(new Yazi(aqa.ath.aNf(), tx, ty, 1.5, baslik, YaziHiza.Sol, Kalin: true));
            double satirY = ty + 2.1;
            // Entries share 14 mm at most 1.9 mm apart; 10 entries are spaced 1.4 mm.
            double aralik = Math.Min(1.9, 14.0 / Math.Max(1, satirlar.Count));
            foreach (var (ad, deger) in satirlar)
            {
                sayfa.Komutlar.Add(new Yazi(aqa.ath.aNf(), tx, satirY, 1.3, ad, YaziHiza.Sol));
                // Values start 11 mm right of the name and are bounded to the column width minus
                // 13 mm.
                sayfa.Komutlar.Add(new Yazi(aqa.ath.aNf(), tx + 11, satirY, 1.3, deger, YaziHiza.Sol, SinirGenislikMm: kolon - 13));
                satirY += aralik;
            }
        }
    }

    /// <summary>
    /// Metni verilen genişliğe ve yazı boyuna göre kelime kelime satırlara
    /// sarar; satıra sığmayan uzun kelimeyi böler.
    /// </summary>
    public static List<string> Sar(string metin, double genislikMm, double yaziMm)
    {
        // Estimated characters per line, at least 4. Example: 32.4 mm at 2.0 mm text gives 32.4 /
        // 1.04 = 31.15, so 31.
        int karakterBasi = Math.Max(4, (int)Math.Floor(genislikMm / (yaziMm * KarakterGenislikOrani)));
        var satirlar = new List<string>();
        // Null text becomes empty. Each newline-separated part starts on a fresh line, and parts
        // with no words add no lines.
        foreach (var parca in (metin ?? aqa.ath.E()).Replace(aqa.ath.e(), aqa.ath.E()).Split('\n'))
        {
            string aktif = aqa.ath.E();
            foreach (var kelime in parca.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                if (aktif.Length == 0)
                {
                    aktif = kelime;
                }
                else if (aktif.Length + 1 + kelime.Length <= karakterBasi) // aralık + kelime AYNI satıra sığıyorsa
                {
                    aktif += aqa.ath.aM() + kelime;
                }
                else
                {
                    satirlar.Add(aktif);
                    aktif = kelime;
                }
                // A word longer than the limit is cut into full-width pieces, and the remainder
                // stays active so following words can join it.
                while (aktif.Length > karakterBasi)
                {
                    satirlar.Add(aktif[..karakterBasi]);
                    aktif = aktif[karakterBasi..];
                }
            }
            if (aktif.Length > 0) satirlar.Add(aktif);
        }
        return satirlar;
    }

    /// <summary>
    /// F0 formats with the invariant culture only. F1 and F2 also swap the invariant decimal point
    /// for a comma.
    /// </summary>
    public static string F0(double v) => v.ToString(aqa.ath.bW(), CultureInfo.InvariantCulture);
    public static string F1(double v) => v.ToString(aqa.ath.cH(), CultureInfo.InvariantCulture).Replace('.', ',');
    public static string F2(double v) => v.ToString(aqa.ath.au(), CultureInfo.InvariantCulture).Replace('.', ',');

    /// <summary>
    /// Label and value are joined by aqa.ath.Br(). Left and middle cells are bounded to 67 mm, just
    /// under their 70 mm spacing.
    /// </summary>
    private static void Satir(string etP, string degP, double x, ref KunyeGeometrisi t) =>
        t.Sayfa.Komutlar.Add(new Yazi(aqa.ath.amw(), x, t.Y, 2.0, etP + aqa.ath.Br() + degP, YaziHiza.Sol, SinirGenislikMm: 67));
    /// <summary>
    /// Right-column cells are bounded to 47 mm, within the 48 mm left in the block after 142 mm.
    /// </summary>
    private static void Satir3(string etP, string degP, double x, ref KunyeGeometrisi t) =>
        t.Sayfa.Komutlar.Add(new Yazi(aqa.ath.amw(), x, t.Y, 2.0, etP + aqa.ath.Br() + degP, YaziHiza.Sol, SinirGenislikMm: 47));

    /// <summary>
    /// Carries the language, target page and current text row for the title-block helpers.
    /// </summary>
    private struct KunyeGeometrisi
    {
        public bool Ingilizce;
        public CizimSayfasi Sayfa;
        public double Y;
        public string Dil(string tr, string en) => Ingilizce ? en : tr;
    }

    private static void Grup(double soldaki, double sagdaki, string baslik, ref SutunCizimGeometrisi t)
    {
        // The caption rule sits 5.5 mm below the band top, where the dividers of the grouped
        // columns begin.
        t.Sayfa.Komutlar.Add(new Cizgi(aqa.ath.amg(), soldaki, t.UstBas + 5.5, sagdaki, t.UstBas + 5.5, 0.18));
        // Usable caption width leaves 1.5 mm of margin, with a minimum of 2 mm.
        double genislik = Math.Max(2, sagdaki - soldaki - 1.5);
        // Font size is chosen so the caption fits at about 0.8 mm per character, clamped to 1.2–2
        // mm. Example: 38.5 mm for 20 characters gives 2.4, which is capped at 2.
        double yaziBoyu = Math.Clamp(genislik / (Math.Max(1, baslik.Length) * 0.8), 1.2, 2);
        // Smaller captions are shifted down by half the size difference so they stay vertically
        // centred.
        t.Sayfa.Komutlar.Add(new Yazi(aqa.ath.amw(), (soldaki + sagdaki) / 2, t.UstBas + YaziKucuk + (2 - yaziBoyu) / 2, yaziBoyu, baslik, YaziHiza.Orta, Kalin: true, SinirGenislikMm: genislik));
    }
}
