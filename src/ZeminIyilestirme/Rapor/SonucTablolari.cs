/*
 * Turns a project's results into a list of XLSX sheets in a fixed order. "Kolonlar" and "Özet" are
 * always produced. "Sıvılaşma" and its nested "Sıvılaşma Oturması" sheet follow only when the
 * liquefaction check ran and has rows. "Drenaj" is added for stone columns and "Vs Hedefi" for
 * injection. Each sheet's first row is a header, and every later row must keep the same cell
 * positions, with null cells left blank.
 */
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Iyilestirme;
using ZeminIyilestirme.Rapor;

namespace ZeminIyilestirme.Rapor;

/// <summary>Seçili yöntemin sonuç tablolarından XLSX sayfaları.</summary>
public static class SonucTablolari
{
    public static List<XlsxSayfa> Hazirla(ProjeModeli p)
    {
        var k = new List<XlsxSayfa>();
        var kolonlar = new XlsxSayfa { Ad = "Kolonlar" };
        // Eleven headers, and the row written in the loop below must keep this exact order.
        kolonlar.Satir("No", "Yöntem", "X (m)", "Y (m)", "Çap (cm)", "Üst kot (m)", "Alt kot (m)", "Boy (m)", "Boşluk oranı", "Hacim (m³)", "Kademe");
        // Rows are written sorted by column number, not in list order.
        foreach (var col in p.Kolonlar.OrderBy(c => c.No))
            kolonlar.Satir(col.No, YontemAdlari.Ad(col.Yontem), col.X, col.Y, col.CapM * 100, col.UstKotM,
                col.AltKotM, col.BoyM, col.BosDelgiM, col.HacimM3, col.Kademe > 0 ? (int?)col.Kademe : null);
        k.Add(kolonlar);

        var ozet = new XlsxSayfa { Ad = "Özet" };
        // A waste percentage of 5 gives a factor of 1.05, which is applied only to the "Fire dâhil
        // hacim" row.
        double fire = 1.0 + p.Ayarlar.FireYuzdesi / 100.0;
        ozet.Satir("Kalem", "Miktar", "Birim");
        ozet.Satir("Kolon sayısı", p.Kolonlar.Count, "Adet");
        ozet.Satir("Toplam metraj (m)", p.ToplamImalatBoyuM, "m");
        ozet.Satir("Toplam boşluk hacmi (m³)", p.Kolonlar.Sum(c => c.BosDelgiM), "m");
        ozet.Satir("Toplam hacim (m³)", p.ToplamHacimM3, "m³");
        ozet.Satir("Fire dâhil hacim (m³)", p.ToplamHacimM3 * fire, "m³");
        ozet.Satir("Etki alanı (m²)", p.Alan.AlanM2, "m²");
        var malze = MalzemeMetraji.Hesapla(p);
        // Each material row appears only when its amount exceeds 1e-9, so materials a method does
        // not use are left out.
        if (malze.Hesaplandi)
        {
            if (malze.CimentoTon > 1e-9) ozet.Satir("Çimento (ton)", malze.CimentoTon, "ton");
            if (malze.SuM3 > 1e-9) ozet.Satir("Su (m³)", malze.SuM3, "m³");
            if (malze.SerbetM3 > 1e-9) ozet.Satir("Enjeksiyon karışımı (m³)", malze.SerbetM3, "m³");
            if (malze.CakilGevsekM3 > 1e-9) ozet.Satir("Çakıl (gevşek, m³)", malze.CakilGevsekM3, "m³");
            if (malze.CakilTon > 1e-9) ozet.Satir("Çakıl (ton)", malze.CakilTon, "ton");
        }
        var maliyet = MaliyetHesabi.Hesapla(p);
        // Trial and core counts are written even when the cost calculation did not complete.
        ozet.Satir("Deneme imalatı (adet)", maliyet.DenemeAdet, "Adet");
        ozet.Satir("Karot (adet)", maliyet.ToplamKarotAdet, "Adet");
        if (maliyet.Hesaplandi)
        {
            // An empty row separates the five-column price table from the summary above.
            ozet.Satir();
            ozet.Satir("Fiyat kalemleri", "Miktar", "Birim", "Birim fiyat (TL, KDV hariç)", "Tutar (TL)");
            foreach (var kl in maliyet.Kalemler) ozet.Satir(kl.Ad, kl.Miktar, kl.Birim, kl.BirimFiyatTl, kl.TutarTl);
            // Totals sit in the fifth column, under "Tutar", with the other cells null.
            ozet.Satir("Toplam", null, null, null, maliyet.ToplamTl);
            if (maliyet.BirimTlM2 > 1e-9) ozet.Satir("Birim maliyet (TL/m²)", null, null, null, maliyet.BirimTlM2);
        }
        k.Add(ozet);

        // Liquefaction is recomputed here on its own, independent of the verdict code.
        var sivi = Sivilasma.Hesapla(p);
        if (sivi.Denetlendi && sivi.Satirlar.Count > 0)
        {
            var tablo = new XlsxSayfa { Ad = "Sıvılaşma" };
            tablo.Satir("Derinlik (m)", "Tabaka", "N", "İyileşmiş", "Kg(Baez)", "Kg(Rayamajhi)", "Kg", "Ω", "τr (kPa)", "τd (kPa)", "τd azaltılmış (kPa)", "Fs(once)", "Fs(sonra)", "Sıvılaşma", "Not");
            foreach (var s in sivi.Satirlar)
                tablo.Satir(p.Zemin.Derinlik(s.KotM), s.TabakaAdi, s.N, s.IyilestirilmisBolgede ? "evet" : "hayır",
                    s.KgBaez, s.KgRayamajhi, s.Kg, s.Omega, s.TrKpa, s.TDepremKpa, s.TDepremAzaltilmisKpa,
                    s.FsOnce, s.FsSonra, s.Durum, s.Not);
            k.Add(tablo);

            // The settlement sheet needs the liquefaction result, so it is built only inside this
            // block.
            var oturma = SivilasmaOturmasi.Hesapla(p, sivi);
            if (oturma.Hesaplandi && oturma.Satirlar.Count > 0)
            {
                var ot = new XlsxSayfa { Ad = "Sıvılaşma Oturması" };
                ot.Satir("Derinlik (m)", "Tabaka", "N", "Kalınlık (m)", "Fs(once)", "Ev(once) (%)", "Oturma(once) (cm)", "Fs(sonra)", "Ev(sonra) (%)", "Oturma(sonra) (cm)", "İyileşmiş", "Not");
                foreach (var r in oturma.Satirlar)
                    ot.Satir(p.Zemin.Derinlik(r.KotM), r.Tabaka, r.N, r.KalinlikM, r.FsOnce, r.EvOnce * 100, r.OturmaOnceCm,
                        r.FsSonra, r.EvSonra * 100, r.OturmaSonraCm, r.BolgeIcinde ? "evet" : "hayır", r.Not);
                // Before and after totals line up under the two settlement columns. The reduction
                // has no decimals, so 62.4 prints as "Azalma %62".
                ot.Satir("Toplam", null, null, null, null, null, oturma.ToplamOnceCm, null, null, oturma.ToplamSonraCm, null, $"Azalma %{oturma.AzalmaYuzde:0}");
                k.Add(ot);
            }
        }

        if (p.Yontem == IyilestirmeYontemi.TasKolon)
        {
            var dren = TasKolonDren.Hesapla(p);
            if (dren.Hesaplandi)
            {
                var t = new XlsxSayfa { Ad = "Drenaj" };
                t.Satir("T (dren süresi boyutsuz zaman)", "U kolonsuz (%)", "U kolonlu (%)");
                // Degrees of consolidation are fractions, multiplied by 100 for percent.
                foreach (var r in dren.Satirlar) t.Satir(r.TYil, r.KolonsuzU * 100, r.KolonluU * 100);
                t.Satir("%90 konsolidasyon süresi (yıl)", dren.T90KolonsuzYil, dren.T90KolonluYil);
                // All drainage notes are joined with spaces into a single cell.
                t.Satir("Not", string.Join(" ", dren.Notlar));
                k.Add(t);
            }
        }

        if (p.Yontem == IyilestirmeYontemi.Enjeksiyon)
        {
            var vs = VsHedefi.Hesapla(p);
            if (vs.Hesaplandi && vs.Satirlar.Count > 0)
            {
                var t = new XlsxSayfa { Ad = "Vs Hedefi" };
                t.Satir("Derinlik (m)", "Tabaka", "Csr", "Gerekli Crr", "Vs1* (m/s)", "Gerekli Vs1* (m/s)", "Hedef Vs (m/s)", "Durum", "Not");
                foreach (var r in vs.Satirlar)
                    t.Satir(r.DerinlikM, r.Tabaka, r.Csr, r.GerekliCrr, r.Vs1YildizMs,
                        r.Durum == VsHedefi.SatirDurumu.Hedefli ? (object?)r.GerekliVs1Ms : null,
                        r.Durum == VsHedefi.SatirDurumu.Hedefli ? (object?)r.HedefVsMs : null,
                        r.Durum.ToString().ToUpperInvariant(), r.Not);
                k.Add(t);
            }
        }
        return k;
    }
}
