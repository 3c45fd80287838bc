using ZeminIyilestirme.Domain;
using KesitSahnesi = KazikTemelleri.Plan.KesitSahnesi;
using KesitDikdortgeni = KazikTemelleri.Plan.KesitDikdortgeni;
using KesitCizgisi = KazikTemelleri.Plan.KesitCizgisi;
using KesitOgesiTuru = KazikTemelleri.Plan.KesitOgesiTuru;

namespace ZeminIyilestirme.Plan;

/// <summary>
/// Proje modelinden Boy Kesiti sahnesini kurar. Kesit, temel nervüründen geçen boyuna düşey düzlemde alınır;
/// katmanlar, kazı tabanı, çakıl dolgu (geotekstil/geogrid etiketli), bodrum ve kolonlar burada açıklayıcı biçimde çizilir.
/// </summary>
public static class KesitKurucu
{
    public static KesitSahnesi Kur(ProjeModeli proje)
    {
        var s = new KesitSahnesi();
        // Without an area the scene returns with only this note and no bounds set.
        if (!proje.Alan.Var) { s.Notlar.Add(Dil.Tr ? "Drafında alan yok." : "No FEM plan imported."); return s; }
        var (minX, minY, maxX, maxY) = proje.Alan.Kutu();

        // Yatay sınırlar: alan ± pay
        double pay = Math.Max(1.0, (maxX - minX) * 0.08);
        s.SolM = minX - pay; s.SagM = maxX + pay;

        // Düşey sınırlar: üst = arazi kotu veya bodrum tepesi; alt = kolon sonu / zemin tabanı
        var temel = proje.Temel;
        double arazi = temel.AraziKotuM;
        // With no columns, the bottom falls back to 15 m below the foundation base.
        double kolonAlt = proje.Kolonlar.Count > 0 ? proje.Kolonlar.Min(k => k.AltKotM) : (temel.TemelAltKotuM - 15.0);
        double zeminAlt = proje.Zemin.Var ? proje.Zemin.AltKotM : kolonAlt;
        s.AltKotM = Math.Min(kolonAlt, zeminAlt) - 1.0;
        // A basement flagged with a floor count of 0 still reserves one floor height at the top.
        // The basement rectangles below are drawn only when the count is above 0.
        double bodrumUst = temel.BodrumVar ? temel.TemelUstKotuM + temel.BodrumKatYuksekligiM * Math.Max(1, temel.BodrumKatAdedi) : temel.TemelUstKotuM;
        s.UstKotM = Math.Max(arazi, bodrumUst) + 1.0;

        // Zemin tabakaları (üstten alta)
        if (proje.Zemin.Var)
        {
            foreach (var tb in proje.Zemin.Tabakalar.OrderByDescending(t => t.UstKotM))
                s.Dikdortgenler.Add(new KesitDikdortgeni
                {
                    X1 = s.SolM, X2 = s.SagM, UstKotM = tb.UstKotM, AltKotM = tb.AltKotM,
                    Tur = KesitOgesiTuru.Tabaka, Sinif = (KazikTemelleri.Domain.ZeminSinifi)tb.Sinif,
                    Etiket = $"{tb.Ad}  ({tb.UstKotM:F1}… {tb.AltKotM:F1} m)"
                });
        }
        else s.Notlar.Add(Dil.Tr ? "Zemin modeli yok." : "No soil model.");

        // Arazi kotu hattı
        s.Cizgiler.Add(new KesitCizgisi { X1 = s.SolM, X2 = s.SagM, Kot1M = arazi, Kot2M = arazi, Tur = KesitOgesiTuru.AraziCizgisi, Etiket = $"{(Dil.Tr ? "Arazi" : "Ground")} +{arazi:F2}" });

        // Su seviyesi
        if (proje.Zemin.SuVar)
            s.Cizgiler.Add(new KesitCizgisi { X1 = s.SolM, X2 = s.SagM, Kot1M = proje.Zemin.SuKotuM, Kot2M = proje.Zemin.SuKotuM, Tur = KesitOgesiTuru.SuCizgisi, Etiket = $"{(Dil.Tr ? "Su seviyesi" : "Water table")} {proje.Zemin.SuKotuM:F2}" });

        // Kazı tabanı (temel alt kotu) — alanın tümünde geçerli varsayım
        s.Cizgiler.Add(new KesitCizgisi { X1 = minX, X2 = maxX, Kot1M = temel.TemelAltKotuM, Kot2M = temel.TemelAltKotuM, Tur = KesitOgesiTuru.KaziTabani, Etiket = $"{(Dil.Tr ? "Kazı tabanı" : "Excavation bottom")} {temel.TemelAltKotuM:F2} m · {(Dil.Tr ? "Gömme" : "Embedment")} {temel.EtkinGomulmeDerinligiM:F2} m" });

        // Temel nervürü (dikdörtgen)
        s.Dikdortgenler.Add(new KesitDikdortgeni { X1 = minX, X2 = maxX, UstKotM = temel.TemelUstKotuM, AltKotM = temel.TemelAltKotuM, Tur = KesitOgesiTuru.Temel, Etiket = $"{(Dil.Tr ? "Temel nervürü" : "Grade beam")} t = {temel.TemelKalinligiM:F2} m" });

        // Çakıl dolgu (temsili kalınlıkta)
        if (temel.DolguVar)
        {
            // Geotekstil/geogrid yan etiketleri
            string extra = temel.GeotekstilVar ? $" · {(Dil.Tr ? "geotekstil" : "geotextile")} {temel.GeotekstilCekmeKnM:F0} kN/m" : "";
            if (temel.GeogridVar) extra += $" · geogrid ×{Math.Max(1, temel.GeogridKatAdedi)} ({temel.GeogridCekmeKnM:F0} kN/m)";
            s.Dikdortgenler.Add(new KesitDikdortgeni
            {
                X1 = minX, X2 = maxX, UstKotM = temel.TemelAltKotuM, AltKotM = temel.TemelAltKotuM - temel.DolguKalinligiM,
                Tur = KesitOgesiTuru.Dolgu,
                Etiket = $"{(Dil.Tr ? "Çakıl dolgu" : "Aggregate mat")} {temel.DolguKalinligiM*100:F0} cm{(temel.DolguYerlesim==DolguYerlesimi.JetlerArasinda? (Dil.Tr? " (jetler arası)":" (between jets)") : "")}"+extra
            });
        }

        // Bodrum / ara zemin (temsili)
        if (temel.BodrumVar && temel.BodrumKatAdedi > 0)
        {
            double y = temel.TemelUstKotuM;
            for (int i = 0; i < temel.BodrumKatAdedi; i++)
            {
                s.Dikdortgenler.Add(new KesitDikdortgeni
                {
                    X1 = minX + Math.Min(Math.Max(0, temel.AmpatmanSolM), (maxX - minX) * 0.4), X2 = maxX - Math.Min(Math.Max(0, temel.AmpatmanSagM), (maxX - minX) * 0.4),
                    UstKotM = y + temel.BodrumKatYuksekligiM, AltKotM = y,
                    Tur = KesitOgesiTuru.Bodrum, Etiket = $"{(Dil.Tr ? "Bodrum" : "Basement")} {i+1} · H = {temel.BodrumKatYuksekligiM:F2} m"
                });
                y += temel.BodrumKatYuksekligiM;
            }
        }

        // Kesit düzlemi: alan içindeki "orta" kolon Y'si (nervürdeki tipik iz)
        double cy = (minY + maxY) / 2.0;
        double kesitY = cy;
        if (proje.Kolonlar.Count > 0)
        {
            // Alan ortasına Y bakımından en yakın kolonun Y'si seçilir
            kesitY = proje.Kolonlar.OrderBy(k => Math.Abs(k.Y - cy)).ThenBy(k => k.Y).First().Y;
        }

        // Kolonlar: tolerans bandı içindeki kolonlar Boy Kesiti'nde gösterilir
        double tol = KesitTolerans(proje);
        var sonuc = proje.Kolonlar.Where(k => Math.Abs(k.Y - kesitY) <= tol).OrderBy(k => k.X).ToList();

        // Çakıl dolgu jetler arasında değilse kolon üstü dolgu tabanında kesilir
        double ustKotSinir = (temel.DolguVar && temel.DolguYerlesim != DolguYerlesimi.JetlerArasinda) ? (temel.TemelAltKotuM - temel.DolguKalinligiM) : double.PositiveInfinity;
        foreach (var k in sonuc)
        {
            s.Dikdortgenler.Add(new KesitDikdortgeni
            {
                X1 = k.X - k.CapM / 2, X2 = k.X + k.CapM / 2, UstKotM = Math.Min(k.UstKotM, ustKotSinir), AltKotM = k.AltKotM,
                Tur = KesitOgesiTuru.Kolon, Etiket = k.No.ToString()
            });
        }
        string onEk = Dil.Tr ? "Kesit düzlemi ≈ Y = " : "Section plane ≈ Y = ";
        s.Notlar.Add(sonuc.Count <= 0
            ? onEk + kesitY.ToString("F2") + (Dil.Tr ? " m üzerinde kolon yok" : " m; no column on it")
            : onEk + kesitY.ToString("F2") + (Dil.Tr ? " m; tolerans ± " : " m; tolerance ± ") + tol.ToString("F2") + (Dil.Tr ? " m içinde " : " m; ") + sonuc.Count + (Dil.Tr ? " kolon gösteriliyor" : " columns shown"));

        return s;
    }

    /// <summary>Kesit düzlemine dik en yakın kolon hattına kadar olan kabul bandı (yarı yarıya kolon aralığı).</summary>
    private static double KesitTolerans(ProjeModeli proje)
    {
        // With no layout rule, the band is ±0.5 m.
        if (proje.Kurallar.Count == 0) return 0.5;
        var k = proje.Kurallar[0];
        double aralik = k.Tip == YerlesimTipi.Karelaj ? k.AralikYM : k.UcgenKenariM * Math.Sqrt(3) / 2.0;
        // Half the row spacing, less a millionth of a metre, so a column in the next row exactly
        // one spacing away falls outside the band. With a triangle side of 2.0 m, rows lie 1.732 m
        // apart and the band is ±0.866 m. The band is never narrower than 0.05 m.
        return Math.Max(0.05, aralik / 2.0 - 0.000001);
    }
}
