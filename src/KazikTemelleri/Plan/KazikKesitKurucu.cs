/*
 * Builds a vertical section scene from the project model: soil layers across the full width, an
 * optional groundwater line, a basement block with floor lines, the raft, a circle-centre axis and
 * the piles that fall inside a band around the section axis. The horizontal extent comes from the
 * plan area's bounding box, or from the circle when the area is circular, padded on each side.
 * Elevations are taken from the model as they are. The top of the soil, `aralık`, is the reference
 * for every depth label.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Plan;

/// <summary>
/// Kazıklı radyenin düşey kesitini üretir: zemin tabakaları, su kotu, bodrum katları, radye ve kesit ekseni
/// bandında kalan kazıklar.
/// </summary>
public static class KazikKesitKurucu
{
    public static KesitSahnesi Kur(KazikTemelleri.Proje.KazikProjeModeli m)
    {
        KesitSahnesi sahne = new();
        // Without soil layers the scene carries only this note and has no geometry or extents.
        if (!m.Zemin.Var) { sahne.Notlar.Add("Kesit gösterimi için zemin tabakaları gerekir."); return sahne; }
        double aralık = m.Zemin.UstKotM;
        // These default extents (0 to 12 m) and section axis y = 0 are used when there is no plan
        // area.
        double solM = 0.0, sagM = 12.0, icM = 0.0, sagIcM = 12.0;
        double icYM = 0.0;
        if (m.Alan.Var)
        {
            var (k0, k1, k2, k3) = m.Alan.Kutu();
            // The margin is 8% of the box width but at least 1 m: a width of 50 gives w = 4, so
            // the extents run from -4 to 54; a width of 10 gives w = 1.
            double w = Math.Max(1.0, (k2 - k0) * 0.08);
            solM = k0 - w; sagM = k2 + w; icM = k0; sagIcM = k2;
            icYM = (k1 + k3) / 2.0;
        }
        bool daires = m.Alan.DaireselMi;
        bool halkas = m.Alan.HalkaMi;
        double icFlangeYaricapM = halkas ? m.Alan.DaireIcCapM / 2.0 : 0.0;
        double merkezM = daires ? m.Alan.DaireMerkezXM : 0.0;
        // A circular area overrides the bounding-box extents and takes the section axis through
        // the circle centre's y.
        if (daires)
        {
            double dRY = m.Alan.DaireCapiM / 2.0;
            double w = Math.Max(1.0, 2.0 * dRY * 0.08);
            icM = merkezM - dRY; sagIcM = merkezM + dRY;
            solM = icM - w; sagM = sagIcM + w;
            icYM = m.Alan.DaireMerkezYM;
        }
        sahne.SolM = solM; sahne.SagM = sagM;

        double radyeUstM = m.Kazik.UstKotM;
        double radyeAltM = radyeUstM + Math.Max(0.05, m.RadyeKalinlikM);
        double kazikAltM = m.Kazik.AltKotM;

        // The vertical extents add 1 m below the lowest layer or pile bottom and 1 m above the
        // greater of the soil top and `radyeAltM`.
        sahne.AltKotM = Math.Min(m.Zemin.Tabakalar.Min(t => t.AltKotM), m.Kazik.AltKotM) - 1.0;
        sahne.UstKotM = Math.Max(aralık, radyeAltM) + 1.0;

        // Zemin tabakaları (çizim boyunca soldan sağa uzanır)
        foreach (ZeminTabakasi t in m.Zemin.Tabakalar.OrderByDescending(t => t.UstKotM))
        {
            sahne.Dikdortgenler.Add(new KesitDikdortgeni { X1 = solM, X2 = sagM, UstKotM = t.UstKotM, AltKotM = t.AltKotM, Tur = KesitOgesiTuru.Zemin, Sinif = t.Sinif, Etiket = t.Ad });
            // The label shows the layer's depth range measured down from the soil top `aralık`.
            sahne.Yazilar.Add((sagM + 0.3, (t.UstKotM + t.AltKotM) / 2.0, $"{t.Ad} ( {aralık - t.UstKotM:f1}–{aralık - t.AltKotM:f1} m )"));
        }
        if (!double.IsNaN(m.Zemin.SuKotuM))
        {
            sahne.Cizgiler.Add(new KesitCizgisi { X1 = solM, X2 = sagM, Kot1M = m.Zemin.SuKotuM, Kot2M = m.Zemin.SuKotuM, Tur = KesitOgesiTuru.Su, Etiket = "Yeraltı su kotu" });
            sahne.Yazilar.Add((solM + 0.3, m.Zemin.SuKotuM + 0.35, $"▽ YASK ( {aralık - m.Zemin.SuKotuM:f1} m ) · {m.Zemin.SuKotuM:f1} m"));
        }

        // Bodrum ve radye
        double bodrumYuksekligi = aralık - radyeUstM;
        // A basement is drawn only when the raft top lies more than 0.05 m below the soil top.
        if (bodrumYuksekligi > 0.05)
        {
            sahne.Dikdortgenler.Add(new KesitDikdortgeni { X1 = icM, X2 = sagIcM, UstKotM = aralık, AltKotM = radyeAltM, Tur = KesitOgesiTuru.Bodrum, Etiket = m.BodrumKatAdedi > 0 ? $"{m.BodrumKatAdedi} Bodrum Katı" : "Bodrum Alanı" });
            // Bodrum kat sınırları: radye üstünden zemin arayüzüne kadar eşit katlara bölünen yatay ara çizgiler.
            if (m.BodrumKatAdedi > 0)
            {
                // The span from `radyeAltM` to the soil top is split evenly: with `aralık` = 10,
                // `radyeAltM` = 1 and 3 floors, each floor is 3 m and lines fall at 4, 7 and 10.
                // The last line is labelled as the ground interface.
                double katYuk = (aralık - radyeAltM) / m.BodrumKatAdedi;
                for (int i = 1; i <= m.BodrumKatAdedi; i++)
                {
                    double katKotu = radyeAltM + i * katYuk;
                    sahne.Cizgiler.Add(new KesitCizgisi { X1 = icM, X2 = sagIcM, Kot1M = katKotu, Kot2M = katKotu, Tur = KesitOgesiTuru.Doseme, Etiket = i == m.BodrumKatAdedi ? "Zemin Arayüzü" : $"Kat K-{i}" });
                }
                sahne.Yazilar.Add((icM + 0.3, radyeAltM + katYuk / 2.0, $"{m.BodrumKatAdedi} kat · B={katYuk:f1} m"));
            }
            sahne.Yazilar.Add((solM + 0.3, aralık + 0.35, $"Bodrum ÜK +{aralık:f1} · H={bodrumYuksekligi:f1} m"));
        }
        // For a ring, the raft is drawn as two pieces that leave a gap of the inner radius on each
        // side of the centre.
        if (halkas)
        {
            sahne.Dikdortgenler.Add(new KesitDikdortgeni { X1 = icM, X2 = merkezM - icFlangeYaricapM, UstKotM = radyeAltM, AltKotM = radyeUstM, Tur = KesitOgesiTuru.Radye, Etiket = $"Radye t = {m.RadyeKalinlikM:f1} m" });
            sahne.Dikdortgenler.Add(new KesitDikdortgeni { X1 = merkezM + icFlangeYaricapM, X2 = sagIcM, UstKotM = radyeAltM, AltKotM = radyeUstM, Tur = KesitOgesiTuru.Radye, Etiket = $"Radye t = {m.RadyeKalinlikM:f1} m" });
        }
        else
        {
            sahne.Dikdortgenler.Add(new KesitDikdortgeni { X1 = icM, X2 = sagIcM, UstKotM = radyeAltM, AltKotM = radyeUstM, Tur = KesitOgesiTuru.Radye, Etiket = $"Radye t = {m.RadyeKalinlikM:f1} m" });
        }
        if (daires)
        {
            sahne.Yazilar.Add((merkezM, radyeAltM + 0.45, halkas ? QuadeLin.Ortak.OrtakDil.K("D {0:f1} / R={1:f1} m · halka D{2:f1}+d{3:f1}", m.Alan.DaireCapiM, m.Alan.DaireCapiM / 2.0, m.Alan.DaireIcCapM, icFlangeYaricapM) : QuadeLin.Ortak.OrtakDil.K("D {0:f1} / R={1:f1} m", m.Alan.DaireCapiM, m.Alan.DaireCapiM / 2.0)));
            // Daire merkezi kesit eksenine indirgenir; plan üzerindeki merkez x=cx noktasıdır.
            sahne.Cizgiler.Add(new KesitCizgisi { X1 = merkezM, X2 = merkezM, Kot1M = radyeAltM + 0.8, Kot2M = m.Kazik.AltKotM - 0.3, Tur = KesitOgesiTuru.Doseme, Etiket = "Daire merkezi (cx)" });
        }
        sahne.Yazilar.Add((sagIcM + 0.3, (radyeAltM + radyeUstM) / 2.0, $"Radye t={m.RadyeKalinlikM:f1} m · derinlik {aralık - radyeUstM:f1} m"));

        // Kazıklar: yalnız kesit ekseni bandı içinde kalanlar, soldan sağa.
        double bagimliMerkezY = icYM;
        // Ring layouts use only the pile diameter as the band width; other layouts use the larger
        // of the y spacing and the diameter.
        double manzaraGenisM = m.Kural.Tip == KazikYerlesimTipi.Halka ? m.Kural.CapM : Math.Max(m.Kural.AralikYM, m.Kural.CapM);
        // A pile is shown when its y lies within half the band of the axis, with a 1e-9 tolerance.
        // With a spacing of 3 and a diameter of 0.8, a pile exactly 1.5 m off the axis is still
        // included. Shown piles are sorted by x.
        List<KazikYeri> gosterimdekiler = m.Kaziklar.Where(k => Math.Abs(k.Y - bagimliMerkezY) <= manzaraGenisM / 2.0 + 1e-9).OrderBy(k => k.X).ToList();
        foreach (KazikYeri k in gosterimdekiler)
        {
            // Each pile is a rectangle one diameter wide, centred on its x, running from the raft
            // top elevation to the common pile bottom elevation.
            sahne.Dikdortgenler.Add(new KesitDikdortgeni { X1 = k.X - k.CapM / 2.0, X2 = k.X + k.CapM / 2.0, UstKotM = radyeUstM, AltKotM = m.Kazik.AltKotM, Tur = KesitOgesiTuru.Kazik, Etiket = "K" + k.No });
        }
        // The note reports how many of the model's piles are shown, or explains why there are
        // none.
        sahne.Notlar.Add(gosterimdekiler.Count > 0 ? $"Kesit ekseni y={bagimliMerkezY:f1} m. {gosterimdekiler.Count} kazık gösteriliyor (toplam {m.Kaziklar.Count})." : "Bu eksende gösterilecek yerleştirilmiş kazık yok (kriter/kapalı alan, kütle veya alüvyon koruması nedeniyle tüm adaylar elendi).");

        sahne.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Radye alanı {0} m² · bodrum +{1:f1} / yükseklik {2:f1} m · kazık kotu −{3:f1} m (boy {4:f1} m) — çalışma şaftı/kuyu kazı.", m.Alan.AlanM2, aralık, aralık - radyeUstM, aralık - kazikAltM, m.Kazik.BoyM));
        sahne.Yazilar.Add((solM + 0.3, radyeUstM - 0.4, $"↔ {aralık - radyeUstM:f1} m → Radye üst kotu +{radyeUstM:f1}"));
        sahne.Yazilar.Add((solM + 0.3, kazikAltM - 0.5, $"Kazık alt kotu −{aralık - kazikAltM:f1} m · {kazikAltM:f1} m"));
        return sahne;
    }
}
