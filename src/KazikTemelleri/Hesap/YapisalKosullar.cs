/*
 * Checks one pile project against design rules and returns informational notes and warnings in a
 * single result. Denetle first decides whether a seismic code is selected, then runs separate
 * checks by pile type: minimum diameter, micro pile section, reinforcement ratio and tie bars,
 * steel pipe diameter-to-thickness ratio and plastic piles. Each check appends its own messages in
 * that order, and the near-surface transfer note is added for every pile.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>Yapı tasarımına ilişkin şartnâmelik kontroller (bilgi + uyarı).</summary>
public static class YapisalKosullar
{
    public static KosulSonucu Denetle(KazikProjesi p)
    {
        var r = new KosulSonucu();
        var k = p.Kazik;
        // The flag is true only when Dts equals the translated text of one of the four seismic
        // code keys, so the match depends on the stored name and the current language text being
        // identical.
        bool sis = p.Dts == NasilResLang.Tr(TrAnahtari.SismikBDDK) || p.Dts == NasilResLang.Tr(TrAnahtari.SismikDBYBHY2007)
            || p.Dts == NasilResLang.Tr(TrAnahtari.SismikTBDY2018_TS500) || p.Dts == NasilResLang.Tr(TrAnahtari.SismikTBDY2018_BYYH2024);

        // Çap alt sınırı
        if (k.CapM < 0.35 - 1e-9 && k.Tip is KazikTipi.CakmaSegmental or KazikTipi.CakmaTekParca or KazikTipi.KarotlanmisTekParca)
            r.Uyari.Add(OrtakDil.K(TrAnahtari.UyariCapAlt35, k.CapM * 100));

        // Mikro kazık
        if (k.Tip == KazikTipi.MikroKazik)
            r.Bilgi.Add(NasilResLang.Tr(TrAnahtari.MikroKazikBilgi));
        if (k.Tip == KazikTipi.MikroKazik)
        {
            if (k.MikroBoruMu)
            {
                var kesit = k.MikroBoruKesiti();
                r.Bilgi.Add(kesit.Ozet);
                if (kesit.BoruDelgiyeSigmiyor) r.Uyari.Add(NasilResLang.Tr(TrAnahtari.UyariMikroBoruDelgiyeSigmiyor));
            }
            else if (k.MikroCelikBoru)
                r.Uyari.Add(NasilResLang.Tr(TrAnahtari.UyariMikroCelikBoru));
            else
                r.Bilgi.Add(NasilResLang.Tr(TrAnahtari.MikroDonatiBilgi));
        }

        // Donatı kuralları
        if (k.Tip is KazikTipi.CakmaTekParca or KazikTipi.KarotlanmisTekParca or KazikTipi.CakmaPrekast
            or KazikTipi.ForeKazikTekParca or KazikTipi.ForeKazikIcicePilotlu)
        {
            double donatiPorasi = sis ? 0.01 : 0.008;   // sismik şartnamede %1, diğerlerinde %0.8
            // The minimum tie bar diameter in mm is 10 under a seismic code and 8 otherwise.
            double fretCap = sis ? 10.0 : 8.0;

            var d = k.Donati;
            if (!d.Var)
                r.Bilgi.Add(NasilResLang.Tr(TrAnahtari.DonatiRehberBilgi)
                    + NasilResLang.Tr(TrAnahtari.DonatiRehberOran, donatiPorasi * 100, fretCap) + NasilResLang.Tr(TrAnahtari.DonatiRehberKonum));
            else
            {
                // The 1e-9 tolerance below lets a ratio exactly equal to the limit pass as
                // sufficient.
                double oran = d.Oran(k.CapM);
                // For example, a 12 m pile gives 4 m and a 6 m pile gives 3 m. The value only
                // appears in messages and is not checked here.
                double yerlesimMinM = Math.Max(3.0, k.BoyM / 3.0);   // yerleşim alt sınırı
                if (oran < donatiPorasi - 1e-9)
                    r.Uyari.Add(OrtakDil.K(TrAnahtari.UyariDonatiOranAlti, oran * 100, donatiPorasi * 100, p.Dts, yerlesimMinM, d.CubukAdedi, d.CubukCapiMm, d.AsCm2));
                else
                    r.Bilgi.Add(OrtakDil.K(TrAnahtari.DonatiRehberOranYeterli, oran * 100)
                        + NasilResLang.Tr(TrAnahtari.DonatiRehberOkuma, donatiPorasi * 100, yerlesimMinM)
                        + NasilResLang.Tr(TrAnahtari.DonatiRehberOkumaVar));

                if (d.FretCapiMm < fretCap - 1e-9) r.Uyari.Add(OrtakDil.K(TrAnahtari.UyariDonatiFretCap, d.FretCapiMm, fretCap, p.Dts));
                if (d.FretAraligiCm > 20 + 1e-9) r.Uyari.Add(OrtakDil.K(TrAnahtari.UyariDonatiFretMutlak, d.FretAraligiCm));

                // Sarılma bölgeleri
                double df2 = 2.0 * k.CapM;
                // Spacing between 10 and 20 cm raises only this confinement warning, while spacing
                // over 20 cm also raises the absolute limit warning above.
                if (d.FretAraligiCm > 10 + 1e-9) r.Uyari.Add(OrtakDil.K(TrAnahtari.UyariFretSarilmaUstDp, df2, d.FretAraligiCm));

                // Yerleşim
                var yerlesim = d.YerlesimUyarisi(k.CapM, 4.0);
                if (yerlesim != null) r.Uyari.Add(yerlesim);
            }
        }

        // Çelik borulu çakma: çap / et kalınlığı
        if (k.Tip == KazikTipi.CakmaCelikBoru)
        {
            // A zero or negative wall thickness gives a warning and skips the ratio, which avoids
            // dividing by zero.
            if (k.EtKalinligiMm <= 1e-9) r.Uyari.Add(OrtakDil.K(TrAnahtari.UyariCakmaCelikBoruMuhteviyet));
            else
            {
                // The diameter is converted to mm before dividing, so 0.6 m with a 12 mm wall
                // gives 50. That is within both the seismic limit of 60 and the default limit of
                // 80.
                double rt = k.CapM * 1000.0 / k.EtKalinligiMm;
                double rtAlt = sis ? 60.0 : 80.0;
                if (rt > rtAlt + 1e-9) r.Uyari.Add(OrtakDil.K(TrAnahtari.UyariRtOran, rt, rtAlt, p.Dts));
                else r.Bilgi.Add(OrtakDil.K(TrAnahtari.BilgiRtOran, rt, rtAlt));
            }
        }

        // Yüzeye yakın aktarım
        r.Bilgi.Add(NasilResLang.Tr(TrAnahtari.YuzeyeYakinBilgi));

        // Plastik kazık
        if (k.Tip == KazikTipi.PlastikKazik)
            r.Uyari.Add(OrtakDil.K(TrAnahtari.UyariPlastikKazik));

        return r;
    }
}
