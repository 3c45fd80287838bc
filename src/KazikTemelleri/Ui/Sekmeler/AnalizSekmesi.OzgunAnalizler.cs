/*
 * Builds three analysis reports for the analysis tab: a combined design-envelope report for the
 * piles, a biaxial lateral-load report for one pile, and a tie-beam sizing report. Each method
 * reads the bound plan's project, runs calculation helpers from the Hesap namespace, collects text
 * lines in a list and passes a heading and that list to A. The envelope and lateral methods also
 * clear and redraw the curve canvas. The envelope method writes its intermediate results back onto
 * the bound plan, and it writes null whenever a step was not calculated.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;
using QuadeLin.Ortak;

namespace KazikTemelleri.Ui.Sekmeler;

public sealed partial class AnalizSekmesi : UserControl
{
    /// <summary>
    /// Runs as a fixed chain: kinematic row distribution, then design envelope, then beta-G table,
    /// then the governing pile's curves and the section check. The envelope step uses the
    /// distribution, and the rest use the envelope.
    /// </summary>
    private void OzgunAnalizi()
    {
        var proje = bagliPlan.Proje;
        var notlar = new List<string> { AppÇeviri.OzgunFormul };
        // The property pattern matches both a null solution and one that was not calculated, so
        // either case shows only the fixed notes.
        if (bagliPlan.SonCokluCozum is not { Hesaplandi: true })
        {
            A("— Genel analiz çalışmadı.", new[] {
                AppÇeviri.OzgunCokluKarar, AppÇeviri.OzgunNettenKuram, AppÇeviri.OzgunTurevRotasyon, AppÇeviri.OzgunPentagonJ2,
                AppÇeviri.OzgunMtyKarari, AppÇeviri.OzgunRijitVsTutarsizlik });
            return;
        }

        // A kinematic result held by this tab takes precedence over the last one stored on the
        // plan.
        var kin = kinematikSonuc ?? bagliPlan.SonKinematik;
        var hesap = proje.HesapProjesi();
        var his = proje.Ayarlar;
        // When the group result is missing or was not calculated, the angle falls back to 0
        // degrees.
        double gCiftYonAci = grupSonuc?.Hesaplandi == true ? grupSonuc.KinematikAciDerece : 0.0;

        KinematikDagitimSonucu? sira = null;
        var gz = bagliPlan.SonZarfTakimi;
        if (gz is { Var: true })
        {
            sira = KinematikSiraDagitimi.Kur(hesap, gz, proje.Kaziklar, gCiftYonAci, his.KinematikBetaGCiftYonZarf);
            // Writing null when the distribution failed replaces any earlier distribution, so
            // later readers of the plan never see one from a previous run.
            bagliPlan.SonKinematikDagitim = sira.Hesaplandi ? sira : null;
            // The distribution's notes are reported only when it failed.
            if (!sira.Hesaplandi) notlar.AddRange(sira.Notlar);
        }
        else
            notlar.Add(OrtakDil.K(AppÇeviri.OzgunZarfYok));

        // sira is still null when no envelope set exists, and the envelope is then built without a
        // row distribution.
        var zarf = TasarimZarfi.Kur(bagliPlan.SonCokluCozum, kin, his.BirlesimKurali, his.TYapiS, his.TZeminS,
            proje.Kazik.BoyM, gCiftYonAci, sira, System.Threading.CancellationToken.None);
        bagliPlan.SonTasarimZarfi = zarf.Hesaplandi ? zarf : null;
        notlar.AddRange(zarf.Notlar);
        // This returns before the canvas is cleared, so the canvas keeps its previous curves.
        if (!zarf.Hesaplandi) { A(AppÇeviri.OzgunZarfHesaplanamadi, notlar); return; }

        // The table is built from the project alone, and its rows and notes are listed even when
        // it was not calculated and null was stored on the plan.
        var bzTablo = BetaGKombinasyonu.Kur(proje);
        bagliPlan.SonBetaGKombinasyon = bzTablo.Hesaplandi ? bzTablo : null;
        notlar.Add(AppÇeviri.Bos); notlar.Add(AppÇeviri.OzgunBzKuram);
        notlar.AddRange(bzTablo.TabloSatirlari());
        notlar.Add(AppÇeviri.Bos); notlar.Add(AppÇeviri.OzgunSiraCaprazOzdeger);
        notlar.AddRange(bzTablo.SiraCaprazTablosu());
        notlar.Add(AppÇeviri.Bos); notlar.AddRange(bzTablo.Notlar);

        notlar.Add(AppÇeviri.Bos); notlar.Add(AppÇeviri.TMOzetVTablo); notlar.AddRange(TasarimZarfi.TabloSatirlari(zarf, 25));
        // First throws unless the envelope's pile list holds the governing pile number.
        var enBuyuk = zarf.Kaziklar.First(e => e.No == zarf.YonetenKazikNo);
        egriTuvali.Temizle();
        egriTuvali.BaslikX = AppÇeviri.TMXMoment; egriTuvali.BaslikY = AppÇeviri.TMDerinlik;
        // Depth grows downward on the vertical axis.
        egriTuvali.YAsagiPozitif = true;
        // The first level is the pile top, and depth is that level minus each level. For example,
        // levels 0, -2 and -4 give depths 0, 2 and 4.
        double crmKot = enBuyuk.KotM.Length > 0 ? enBuyuk.KotM[0] : 0;
        // Moments against depth below the pile top, one point per level of the governing pile.
        List<(double, double)> Pts(double[] m) => m.Select((v, i) => (v, crmKot - enBuyuk.KotM[i])).ToList();
        egriTuvali.SeriEkle(new EgriTuvali.Seri(AppÇeviri.TMEgriAtalet, Pts(enBuyuk.MAtaletKnM), seriRenkleri[0]));
        // The kinematic curve is added only when its largest moment is non-zero. Colour indices
        // stay fixed, so the combined curve keeps colour 3 either way.
        if (enBuyuk.MaksKinematikKnM > 1e-9)
            egriTuvali.SeriEkle(new EgriTuvali.Seri(AppÇeviri.TMEgriKinematik, Pts(enBuyuk.MKinematikKnM), seriRenkleri[1]));
        egriTuvali.SeriEkle(new EgriTuvali.Seri(AppÇeviri.TMEgriBirlesik, Pts(enBuyuk.MBirlesikKnM), seriRenkleri[3]));

        notlar.Add(AppÇeviri.Bos); notlar.Add(OrtakDil.K(AppÇeviri.TMSatirKafMesnetli, enBuyuk.No));
        // The section capacity comes from the calculation project's pile and is checked against
        // the envelope's largest combined moment and largest shear.
        var kesit = KesitKapasitesi.Hesapla(hesap.Kazik);
        double vmax = zarf.EnBuyukVBirlesikKn;
        notlar.Add(AppÇeviri.Bos); notlar.Add(OrtakDil.K(AppÇeviri.TMEnBuyukVKapasite, vmax));
        notlar.Add(AppÇeviri.TMKesitKapasiteYarali);
        notlar.AddRange(kesit.Notlar);
        notlar.AddRange(KesitKapasitesi.Denetle(kesit, zarf.EnBuyukBirlesikKnM, vmax));
        notlar.Add(AppÇeviri.Bos);
        notlar.Add(OrtakDil.K("ŞİFT MOD ÇÖZÜM ÖZETİ (Tam_Versiyon köprüsü):"));

        A(string.Format(AppÇeviri.OzgunBaslikOzet, zarf.EnBuyukBirlesikKnM, zarf.YonetenKazikNo,
            zarf.Kaziklar.First(e => e.No == zarf.YonetenKazikNo).YonetenPay, zarf.Kaziklar.Count), notlar);
    }

    /// <summary>
    /// Takes loads from the current pile state when it has a horizontal load. Otherwise it takes a
    /// single manual value, which it splits into two equal components. The biaxial result is then
    /// compared with a one-axis solve.
    /// </summary>
    private void A_Yanali()
    {
        var proje = bagliPlan.Proje;
        var hesap = proje.HesapProjesi();
        var k = kazikDurumu;
        double vx, vy;
        double capMult = 1.0, etriyeMult = 1.0;
        string aciklama;
        if (k is not null && k.HKn > 1e-9)
        {
            vx = k.VxKn; vy = k.VyKn;
            aciklama = string.Format(AppÇeviri.KazikMckKaynaklidir, k.Ad, k.No, k.Kombinasyon);
            // The row p-multiplier along 0 degrees becomes capMult, and the one along 90 degrees
            // becomes etriyeMult. Each stays 1.0 unless the pile is found with a multiplier above
            // 1e-6.
            var sira = KazikTemelleri.Hesap.GrupOtomatik.SiralarDogrultuda(proje.Kaziklar, proje.Kazik.CapM, 0.0, false).FirstOrDefault(sr => sr.No == k.No);
            var sira90 = KazikTemelleri.Hesap.GrupOtomatik.SiralarDogrultuda(proje.Kaziklar, proje.Kazik.CapM, 90.0, false).FirstOrDefault(sr => sr.No == k.No);
            if (sira is not null && sira.PCarpani > 1e-6) capMult = sira.PCarpani;
            if (sira90 is not null && sira90.PCarpani > 1e-6) etriyeMult = sira90.PCarpani;
        }
        else
        {
            double sonuc = (double)momentKutusu.Value;
            // A zero or negative manual value ends the report without solving.
            if (sonuc <= 1e-9) { A(AppÇeviri.YanalKazikYok, new[] { AppÇeviri.YanalEtkiYok }); return; }
            // Dividing by √2 puts the load at 45 degrees. For example, 100 gives about 70.71 on
            // each axis, and the resultant is 100 again.
            vx = sonuc / System.Math.Sqrt(2.0); vy = sonuc / System.Math.Sqrt(2.0);
            aciklama = string.Format(AppÇeviri.YanalElYatay, sonuc) + AppÇeviri.YanalElDenge5;
        }
        var iki = IkiEksenliYanal.Coz(hesap, vx, vy, 0.0, 0.0, BasKosulu(), capMult, etriyeMult, 0);
        var notlar = new List<string> { AppÇeviri.YanalYonteh, AppÇeviri.YanalKaynak + aciklama + AppÇeviri.YanalH302 };
        notlar.Add($"alt zincir kazığı: Vx={vx:0.####} kN, Vy={vy:0.####} kN, çapraz çarpanı={capMult:0.####}, etriye çarpanı={etriyeMult:0.####}{AppÇeviri.YanalH302}");
        notlar.AddRange(iki.Notlar);
        if (iki.Hesaplandi)
        {
            // The one-axis check uses the resultant load and the smaller of the two multipliers.
            // Its top displacement and peak moment are printed in mm and kNm next to the biaxial
            // r0 and peak resultant moment.
            var hView = KazikTemelleri.Hesap.YanalYukCozucu.Coz(hesap, System.Math.Sqrt(vx * vx + vy * vy), 0.0, BasKosulu(), System.Math.Min(capMult, etriyeMult), 0);
            if (hView.Hesaplandi)
            {
                notlar.Add(AppÇeviri.Bos);
                notlar.Add(OrtakDil.K(AppÇeviri.YanalY0Denetim, System.Math.Abs(hView.Y0M) * 1000.0, hView.MaksMomentKnM, iki.R0M * 1000.0, iki.MaksMBileskeKnM));
            }
            notlar.Add(AppÇeviri.Bos);
            notlar.Add(AppÇeviri.YanalEgriBasligi);
            // The step keeps the table to about 20 rows. For example, 101 levels give a step of 5
            // and rows at 0, 5, …, 100. Fewer than 40 levels give a step of 1 and list every
            // level.
            int step = System.Math.Max(1, iki.KotM.Length / 20);
            for (int i = 0; i < iki.KotM.Length; i += step)
                notlar.Add(string.Format(AppÇeviri.YanalEgriSatiri, iki.KotM[i], iki.YxM[i] * 1000.0, iki.YyM[i] * 1000.0, iki.RM[i] * 1000.0, iki.MBileskeKnM[i]));
        }
        string baslik = iki.Hesaplandi
            ? string.Format(AppÇeviri.YanalBaslikVar, iki.Y0xM * 1000.0, iki.Y0yM * 1000.0, iki.R0M * 1000.0, iki.BasAciDerece, iki.YukAciDerece, iki.DogrultuSapmasiDerece, iki.MaksMBileskeKnM)
            : AppÇeviri.YanalBaslikEsitsiz;
        A(baslik, notlar);

        // Without a solution the canvas is left as it was.
        if (!iki.Hesaplandi) return;
        egriTuvali.Temizle(); egriTuvali.BaslikX = AppÇeviri.TMEgriYanalKot; egriTuvali.BaslikY = AppÇeviri.YanalBaslikEksenY;
        // The level runs along the horizontal axis here, so the downward-positive flag is turned
        // off.
        egriTuvali.YAsagiPozitif = false;
        egriTuvali.SeriEkle(new EgriTuvali.Seri(AppÇeviri.YanalEgriLineXM, iki.KotM.Select((k, i) => (k, iki.YxM[i] * 1000.0)).ToList(), seriRenkleri[0]));
        egriTuvali.SeriEkle(new EgriTuvali.Seri(AppÇeviri.TMEgriLineYMm, iki.KotM.Select((k, i) => (k, iki.YyM[i] * 1000.0)).ToList(), seriRenkleri[1]));
        egriTuvali.SeriEkle(new EgriTuvali.Seri(AppÇeviri.TMEgriLineRmm, iki.KotM.Select((k, i) => (k, iki.RM[i] * 1000.0)).ToList(), seriRenkleri[2]));
    }

    /// <summary>
    /// Sizes a tie beam between a chosen pile and its nearest neighbour, using a column load and
    /// the project's SdsG.
    /// </summary>
    private void S_Saglamlastirma()
    {
        var proje = bagliPlan.Proje;
        if (proje.Kaziklar.Count < 2)
        { A(AppÇeviri.SaglamBaslikEn2, new[] { AppÇeviri.SaglamMevcutKazik }); return; }
        double colMax = 0.0; string kaynak = AppÇeviri.Bos;
        var radye = bagliPlan.SonRadye;
        // Raft pile loads take precedence, and their largest N is used. In KipB mode without raft
        // results, the largest per-combination average is used instead. For example, a summed N of
        // 1200 over 4 piles gives 300.
        if (radye is { Hesaplandi: true } && radye.KazikYukleri is { Count: > 0 })
        {
            colMax = radye.KazikYukleri.Max(k => k.NKn);
            kaynak = AppÇeviri.SaglamRadyeKaynak;
        }
        else if (proje.KipB)
        {
            foreach (var kom in proje.GercekKombinasyonlar())
            {
                double sum = proje.KombinasyonYuku(kom).Sum(y => y.NKn);
                // Max(1, …) keeps the divisor non-zero.
                double ortalama = sum / System.Math.Max(1, proje.Kaziklar.Count);
                if (ortalama > colMax) { colMax = ortalama; kaynak = string.Format(AppÇeviri.SaglamKombinasyonMax, kom); }
            }
        }
        // Each of these exits stops before any beam is solved when the load or SdsG is not
        // positive.
        if (colMax <= 1e-9) { A(AppÇeviri.SaglamBaslikNoKolon, new[] { AppÇeviri.SaglamSifirKolon }); return; }
        if (proje.SdsG <= 1e-9) { A(AppÇeviri.SaglamBaslikNoSds, new[] { AppÇeviri.SaglamSifirSds }); return; }
        // With raft results the most loaded pile is chosen. The first pile is used otherwise, or
        // when that pile number is not found.
        var kaz = proje.Kaziklar[0];
        if (radye is { Hesaplandi: true } && radye.KazikYukleri is { Count: > 0 })
        {
            int enYukluNo = radye.KazikYukleri.OrderByDescending(ky => ky.NKn).First().No;
            kaz = proje.Kaziklar.FirstOrDefault(kz => kz.No == enYukluNo) ?? proje.Kaziklar[0];
        }
        // Only piles within 5.0 coordinate units of the chosen pile count as neighbours. When none
        // is that close, no beam is solved.
        var diger = proje.Kaziklar.Where(k => k.No != kaz.No && System.Math.Sqrt((k.X - kaz.X) * (k.X - kaz.X) + (k.Y - kaz.Y) * (k.Y - kaz.Y)) <= 5.0)
            .OrderBy(k => System.Math.Sqrt((k.X - kaz.X) * (k.X - kaz.X) + (k.Y - kaz.Y) * (k.Y - kaz.Y))).FirstOrDefault();
        // When no pile is close enough, the same message is shown as for fewer than two piles.
        if (diger is null) { A(AppÇeviri.SaglamBaslikEn2, new[] { AppÇeviri.SaglamMevcutKazik }); return; }
        var (aciklik, aciVar) = KazikTemelleri.Hesap.BagKirisi.SerbestAciklik(kaz.X, kaz.Y, diger.X, diger.Y);
        var bag = KazikTemelleri.Hesap.BagKirisi.Coz(colMax, proje.SdsG, aciklik, 0.0, 0.0,
            proje.Kazik.BetonSinifi, proje.Kazik.Donati.CelikSinifi);
        var notlar2 = new List<string> {
            AppÇeviri.BaglantiKat };
        notlar2.Add(string.Format(AppÇeviri.BosKatYuk, colMax, kaynak));
        notlar2.Add(string.Format(AppÇeviri.BaglantSds, proje.SdsG));
        // When aciVar is false, the extra BaglantCapraz text is appended to the span line.
        notlar2.Add(string.Format(AppÇeviri.SaglamKaz0Kazığ, kaz.No, diger.No, aciklik) + (aciVar ? AppÇeviri.Bos : AppÇeviri.BaglantCapraz) + AppÇeviri.YanalH302);
        notlar2.AddRange(bag.Notlar);
        string baslik;
        // When the beam was not calculated, the heading is the fixed SaglamBaslikKapi text.
        // Otherwise it reports the demand, section, bars, stirrups and whether the check passes.
        if (!bag.Hesaplandi)
            baslik = AppÇeviri.SaglamBaslikKapi;
        else
            baslik = string.Format(AppÇeviri.SaglamBeyanMain3,
                            bag.NTalepKn, bag.BCm, bag.HCm,
                            bag.CubukAdedi, bag.CubukCapiMm, bag.EtriyeCapiMm, bag.EtriyeAraligiCm,
                            bag.Sagliyor ? AppÇeviri.SaglamUygun : AppÇeviri.SaglamUygunDegil);
        A(baslik, notlar2);
    }
}
