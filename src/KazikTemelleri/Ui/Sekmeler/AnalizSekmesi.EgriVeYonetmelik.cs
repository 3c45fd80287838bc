/*
 * Fills the analysis tab from the bound plan's project. It draws load–settlement curves, picks a
 * critical pile from a load envelope, pushes code parameters from the controls into the project,
 * and builds the lateral panel notes. The fields bagliPlan, yanalSonuc, grupSonuc, kestirimSonuc,
 * kinematikSonuc, kaynakNotu and egriTuvali are shared across the methods. YanalPaneliGos computes
 * and caches yanalSonuc and kestirimSonuc lazily, and it reads the project fields that
 * YonetmelikGuvenliginiGuncelle wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using QuadeLin.Cizim;
using KazikTemelleri.Hesap;
using KazikTemelleri.Proje;
using KazikTemelleri.Tbdy;
using QuadeLin.Ortak;

namespace KazikTemelleri.Ui.Sekmeler
{
    /// <summary>
    /// Analiz sekmesi: eksenel yük–oturma eğrisi, kritik kazık seçimi, yöntem kapısı ve atalet–kinematik moment birleşimi.
    /// </summary>
    public sealed partial class AnalizSekmesi : UserControl
    {
        /// <summary>
        /// Rebuilds the canvas from scratch with the Y axis positive downward. It adds a
        /// load–settlement series under pd and, if it is not empty, a displacement series. The
        /// heading and notes then go to A.
        /// </summary>
        private void EgriGoster()
        {
            egriTuvali.Temizle();
            var a = bagliPlan.Proje.HesapProjesi();
            egriTuvali.BaslikX = "Deplasman (mm)";
            egriTuvali.BaslikY = "Yük (kN) — pozitif aşağı";
            egriTuvali.YAsagiPozitif = true;

            var z = bagliPlan.SonYukZarfi;
            // A null envelope or null pile list makes the lifted comparison false, so Pet_kN falls
            // back to 0 and pd comes from EksenelYukKn().
            double Pet_kN = (z?.Kaziklar?.Count > 0) ? z.EnBuyukServisNKn : 0.0;
            // Without an envelope or a positive service load, the load comes from EksenelYukKn().
            double pd = Pet_kN > 1e-9 ? Pet_kN : EksenelYukKn();

            // Yük–oturma eğrisi (yük × oturma), Pd altında
            var sonuc = EksenelYukOturma.Hesapla(a, pd, bagliPlan.Proje.Ayarlar.KilKaliciOran, 20, bagliPlan.Proje.Ayarlar.KayaZKritM);
            // Each tuple is swapped so settlement is on x and load is on y. For example, (500 kN,
            // 0.012 m) becomes (12.0, 500).
            var depPts = sonuc.Egri.Select(p => (p.Item2 * 1000.0, p.Item1)).ToList(); // m → mm
            egriTuvali.SeriEkle(new EgriTuvali.Seri("Yük–oturma Pd =", depPts, seriRenkleri[0]));

            // Yük–oturma eğrisi (yük × oturma)
            var (ysEgri, ysN) = EksenelYukOturma.DeplasmanEgrisi(a, 0, 30, bagliPlan.Proje.Ayarlar.KilKaliciOran, bagliPlan.Proje.Ayarlar.KayaZKritM);
            // The displacement series is skipped when the curve is empty, and maxDep below then
            // stays 0.
            if (ysEgri.Count > 0)
            {
                var ysPts = ysEgri.Select(p => (p.Item2 * 1000.0, p.Item1)).ToList(); // m → mm
                egriTuvali.SeriEkle(new EgriTuvali.Seri("Yük–oturma (15 seg.)", ysPts, seriRenkleri[1]));
            }

            var notlar = new List<string> { "Eksenel yük – derinlik (seg. çözüm) + yük–oturma eğrisi (H→Pd).", YukKaynagiOzeti() };
            notlar.AddRange(sonuc.Notlar);
            notlar.Add("");
            notlar.Add("Deplasman (mm)");
            notlar.AddRange(ysN);

            double maxDep = ysEgri.Count > 0 ? ysEgri.Max(p => p.Item2) * 1000.0 : 0;
            // The heading shows Pd only for an envelope load. When pd came from EksenelYukKn(),
            // the generic label is used instead.
            string ust = Pet_kN > 1e-9 ? $"Yük–oturma (min Pd): Pd = {Pet_kN:0.0} kN" : "Analiz girdileri";
            string oturma = $"  |  {sonuc.OturmaBasM * 1000.0:0.00} mm baş oturma  |  ";
            // The maximum-settlement text is left out when the curve gave no positive
            // displacement.
            string maks = maxDep > 1e-9 ? $"maks. oturma {maxDep:0.0} mm (yük–oturma)" : "";
            A(ust + oturma + maks + "   |   Eksenel · derinlik çözümü", notlar);
        }

        /// <summary>Seçilen ölçüte göre aday kazıkları toplar; moment/kapasite oranı en yüksek olanı döndürür.</summary>
        private KazikDurumu? BuyukKazik(ZarfSonucu x)
        {
            // Only piles that carry Durumlar can be candidates. If there are none, null is
            // returned before any solver runs.
            var ciftler = x.Kaziklar.Where(k => k.Durumlar != null).Select(k => k.Durumlar!).ToList();
            if (ciftler.Count == 0)
                return null;

            var adaylar = new List<KazikDurumu>();
            // Index 1 takes the five states with the largest N, and index 2 the five with the
            // largest H. Any other index, including -1, adds both sets plus the five largest H
            // among states whose p-multiplier is within 0.01 of 1, so up to 15 entries before
            // de-duplication.
            switch (secenekKutusu.SelectedIndex)
            {
                case 1:
                    adaylar.AddRange(ciftler.OrderByDescending(t => t.NYoneten.NKn).Take(5).Select(t => t.NYoneten));
                    break;
                case 2:
                    adaylar.AddRange(ciftler.OrderByDescending(t => t.HYoneten.HKn).Take(5).Select(t => t.HYoneten));
                    break;
                default:
                    adaylar.AddRange(ciftler.OrderByDescending(t => t.NYoneten.NKn).Take(5).Select(t => t.NYoneten));
                    adaylar.AddRange(ciftler.OrderByDescending(t => t.HYoneten.HKn).Take(5).Select(t => t.HYoneten));
                    adaylar.AddRange(ciftler.Where(t => Math.Abs(t.HYoneten.PCarpani - 1.0) < 0.01).OrderByDescending(t => t.HYoneten.HKn).Take(5).Select(t => t.HYoneten));
                    break;
            }
            // Duplicates by (No, Ad) keep the first entry, so under the default option the
            // N-governing state wins over the H-governing one for the same pile. Entries with no
            // lateral load are then dropped.
            adaylar = adaylar.GroupBy(k => (k.No, k.Ad)).Select(g => g.First()).ToList();
            adaylar = adaylar.Where(k => k.HKn > 1e-9).ToList();
            if (adaylar.Count == 0) return null;
            // A single candidate is returned without running the solvers, and kaynakNotu is not
            // touched.
            if (adaylar.Count == 1) return adaylar[0];

            var projPb = bagliPlan.Proje.HesapProjesi();
            KazikDurumu? enKotu = null;
            double enKotuOran = -1;
            foreach (var k in adaylar)
            {
                double oran = 0;
                try
                {
                    // The candidate's H is used as the head load with its own p-multiplier. The
                    // ratio stays 0 if the lateral solve does not compute.
                    var yanal = YanalYukCozucu.Coz(projPb, k.HKn, 0, BasKosulu(), k.PCarpani, 0, 0);
                    if (yanal.Hesaplandi)
                    {
                        var bet = KazikBetonarme.Coz(projPb.Kazik, k.NKn, yanal.MaksMomentKnM, Math.Abs((yanal.KesmeKn.Length != 0) ? yanal.KesmeKn[0] : 0.0), true);
                        // The ratio is maximum moment over the section's resisting moment: for
                        // example, 240 / 300 = 0.8. Without a usable Mr, the raw moment is used
                        // instead. The shear passed in is the absolute value at the first node, or
                        // 0 if there are no nodes.
                        oran = (bet.Hesaplandi && bet.MrKnM > 1e-9) ? (yanal.MaksMomentKnM / bet.MrKnM) : yanal.MaksMomentKnM;
                    }
                }
                catch { oran = (double) k.HKn; }
                // Because enKotuOran starts at -1, the first candidate with a ratio of 0 or more
                // is taken. Strict > keeps the earlier candidate on ties.
                if (oran > enKotuOran) { enKotuOran = oran; enKotu = k; }
            }

            kaynakNotu = enKotu != null
                ? $"En büyük yük nedeniyle eşdeğer grupta {adaylar.Count} kazık aday var; büyükler arasından beton oranı en yüksek olan analiz edildi: case {enKotu.No} {enKotu.Ad}, {enKotu.Kombinasyon}  (oran={enKotuOran:g4})."
                : "";

            // adaylar[0] covers the case where no ratio replaced the starting -1.
            return enKotu ?? adaylar[0];
        }

        private void YonetmelikGuvenliginiGuncelle()
        {
            // UI kontrolleri üzerinden yönetmelik parametrelerini güncelle
            if (bagliPlan == null) return;

            // The soil class, Bys and building height are written from the controls before
            // BysiTazele runs. BysiTazele may change Bys and returns a message when it does.
            var p = bagliPlan.Proje;
            p.YerelZeminSinifi = YontemKapisi.SinifOku(kinematikKutusu.SelectedItem?.ToString());
            p.Bys = (int) sonumKutusu.Value;
            p.BinaYuksekligiM = (double) zeminKutusu.Value;

            string bysMesaj = p.BysiTazele();
            // The control is written back only when there is a message and the value changed. It
            // is clamped to the control's range, so with a range of 1–8 a Bys of 9 shows as 8.
            if (bysMesaj.Length > 0 && p.Bys != (int) sonumKutusu.Value)
                sonumKutusu.Value = (decimal) Math.Clamp(p.Bys, (int) sonumKutusu.Minimum, (int) sonumKutusu.Maximum);

            // Bys can be typed by hand only while no building height is given.
            sonumKutusu.Enabled = p.BinaYuksekligiM <= 1e-9;

            // With no Dts chosen, KararVerildi is false and a waiting note is shown. Otherwise the
            // note states whether Dts is required.
            var yk = YontemKapisi.Degerlendir(p.YerelZeminSinifi, p.Dts, p.Bys);
            string onek = bysMesaj.Length > 0 ? bysMesaj + " " : "";
            kinematikNotu.Text = onek + (!yk.KararVerildi
                ? "Yöntem kapısı: Dts seçilince üst notlarda karar verilir."
                : (yk.Gerekli ? "Kapı: Dts ZORUNLU." : "Kapı: serbest (tavsiye)." + yk.Gerekce + " tavsiye."));
        }

        /// <summary>
        /// Returns the regulation note block: a heading, the Tablo33 note when it is non-empty, the
        /// gate notes, an advice line when Dts is decided but not required, and a trailing blank
        /// line. It reads bagliPlan.Proje without a null check.
        /// </summary>
        private List<string> YonetmelikGuvenliginiGuncelleListe()
        {
            var p = bagliPlan.Proje;
            var yk = YontemKapisi.Degerlendir(p.YerelZeminSinifi, p.Dts, p.Bys);
            var n = new List<string> { "Yönetmelik ve güvenlik bölgesi:" };
            string mn = Tablo33.Not(p.BinaYuksekligiM, p.Dts);
            if (mn.Length > 0)
                n.Add(mn);
            n.AddRange(yk.Notlar);
            if (yk.KararVerildi && !yk.Gerekli)
                n.Add(OrtakDil.K("Yöntem kapısı: Dts ZORUNLU değil — dilerseniz seçebilirsiniz ve tavsiye eder."));
            n.Add("");
            return n;
        }

        /// <summary>
        /// Builds the lateral panel. It uses the estimated kinematic result when it applies. It
        /// combines inertial and multi-record kinematic moments when more than one mean moment
        /// exists. Otherwise it reports a fallback.
        /// </summary>
        private void YanalPaneliGos()
        {
            var model = bagliPlan.Proje;
            var proje = model.HesapProjesi();
            var yonetmelik = new List<string> { "Analiz girdileri ve yöntem kapısı (istenen):" };
            yonetmelik.AddRange(YonetmelikGuvenliginiGuncelleListe());

            if (yanalSonuc == null || !yanalSonuc.Hesaplandi)
            {
                // Uses the p-multiplier from grupSonuc when it is computed, otherwise 1.0.
                double kat = (grupSonuc?.Hesaplandi ?? false) ? grupSonuc.PCarpani : 1.0;
                // The result is stored in yanalSonuc, so later calls reuse it until that field is
                // cleared.
                yanalSonuc = YanalYukCozucu.Coz(proje, (double) momentKutusu.Value, (double) derinlikKutusu.Value, BasKosulu(), kat, 0, 0);
            }

            if (yanalSonuc == null || !yanalSonuc.Hesaplandi)
            {
                yonetmelik.Add(OrtakDil.K("Broms pasif direnç tanımsız: zemin sınıfını ve zemin özelliklerini girip analizi yeniden çalıştırın."));
                A("Yanal yük (Pet) analizi sonuçlanmadı — girdileri kontrol edin.", yonetmelik);
                return;
            }

            bool kazancil = model.Senaryo == KazikSenaryo.Kazancil;
            // In the Kazancil scenario the estimated kinematic result is computed once, using β_g
            // from the group's governing kinematic state or 1.0. Its notes are appended only on
            // that first computation.
            if (kazancil)
            {
                var kZ = kestirimSonuc;
                if (kZ == null || !kZ.Hesaplandi)
                {
                    double bG = grupSonuc?.YonetenKinematik?.BetaG ?? 1.0;
                    kestirimSonuc = KestirimliKinematik.Hesapla(proje, (double) ivmeKutusu.Value, bG);
                    yonetmelik.Add(OrtakDil.K("Senaryo — kazançlı: atalet yıkanması k''ə = atalet + β_g·(kinematik) (Takiyar–Ugurlu a(k)-ana eğrisi)."));
                    yonetmelik.AddRange(kestirimSonuc.Notlar);
                }
            }

            var e = kestirimSonuc;
            // At least two mean moment values are needed to count as a multi-record result.
            bool cokluVar = kinematikSonuc != null && kinematikSonuc.Hesaplandi && kinematikSonuc.OrtalamaMKnM != null && kinematikSonuc.OrtalamaMKnM.Length > 1;
            // Outside Kazancil, a multi-record result takes precedence over the estimated one.
            if (e != null && e.Hesaplandi && (kazancil || !cokluVar))
            {
                A(model, proje, e, yonetmelik);
                return;
            }

            if (!cokluVar)
            {
                yonetmelik.Add(OrtakDil.K("Çok yinelemeli kinematik alternatifi: tanımsız. Standart tek hareketli r_max M eğrisi kullanılır."));
                A("Çok yinelemeli analiz tanımsız: standart tek kayıtlı çözüm gösterilir.", yonetmelik);
                return;
            }

            double[] kotKin = kinematikSonuc.KotM;
            double[] ortM = kinematikSonuc.OrtalamaMKnM;
            string konum = $"çok yinelemeli, {kinematikSonuc.Kayitlar.Count} hareket ortalaması";

            // Depths are made relative to the first lateral node: for example, [2, 3, 4] m becomes
            // [0, 1, 2] m.
            double[] kotM = yanalSonuc.KotM;
            double kot0 = kotM.Length != 0 ? kotM[0] : 0.0;
            List<double> enveM = kotM.Select(k => k - kot0).ToList();
            List<double> absM = yanalSonuc.MomentKnM.Select(new Func<double, double>(Math.Abs)).ToList();
            var toplamiM = new List<double>(kotM.Length);
            // One kinematic value is produced per lateral node from A, using the kinematic depths,
            // the mean moments and that node's depth. This keeps toplamiM the same length as enveM
            // and absM.
            for (int i = 0; i < kotM.Length; i++)
                toplamiM.Add(A(kotKin, ortM, kotM[i]));
            HesapAyarlari ayarlar = model.Ayarlar;
            // The rule and the structure and soil periods come from the project settings.
            var birlesik = AtaletKinematikBirlesimi.Birlestir(enveM, absM, toplamiM,
                ayarlar.BirlesimKurali, ayarlar.TYapiS, ayarlar.TZeminS);
            yonetmelik.Add(OrtakDil.K("Çok yinelemeli kinematik [{0}, yük değerlendirmesi]: atalet çözümünün kot eşlemli kinematik ortalamasına eklenmesi.", konum));
            yonetmelik.Add($"  A'λ̄(k'n): kNint={(double) momentKutusu.Value:0.0} m / kinematik {(yanalSonuc.BasSabit ? "[baş = 0]" : "[baş serbest öteleme]")}");
            yonetmelik.AddRange(birlesik.Notlar);
            // Only a successful combination runs the section capacity check and replaces the
            // canvas. The check uses the largest combined moment and the absolute head shear. The
            // canvas is redrawn as a moment–depth plot with three series.
            if (birlesik.Hesaplandi)
            {
                KesitKapasitesiSonucu kokKap = KesitKapasitesi.Hesapla(proje.Kazik);
                yonetmelik.Add("");
                yonetmelik.Add("Çubuk kesit kapasitesi denetimi:");
                yonetmelik.AddRange(kokKap.Notlar);
                yonetmelik.AddRange(KesitKapasitesi.Denetle(kokKap, birlesik.EnBuyukKnM, Math.Abs((yanalSonuc.KesmeKn.Length != 0) ? yanalSonuc.KesmeKn[0] : 0.0)));
                egriTuvali.Temizle();
                egriTuvali.BaslikX = "Moment (kN·m)";
                egriTuvali.BaslikY = "Derinlik e (m) — pozitif aşağı";
                egriTuvali.YAsagiPozitif = true;
                egriTuvali.SeriEkle(new EgriTuvali.Seri("Atalet (śi)", Egri(birlesik.MAtaletKnM), seriRenkleri[0]));
                egriTuvali.SeriEkle(new EgriTuvali.Seri("Kinematik (śj)", Egri(birlesik.MKinematikKnM), seriRenkleri[1]));
                egriTuvali.SeriEkle(new EgriTuvali.Seri("Toplam (|śi+śj|)", Egri(birlesik.MKnM), seriRenkleri[3]));
            }
            // The SRSS label is shown only for SrssDogrulanabilir, and every other rule is
            // labelled as a signed sum.
            string ozet = birlesik.Hesaplandi
                ? $"Mmax = {birlesik.EnBuyukKnM:0.0} kN·m (kot {birlesik.EnBuyukDerinlikM:0.00} m, {(birlesik.Kural == BirlesimKurali.SrssDogrulanabilir ? "SRSS" : "taraflı toplam")})"
                : "Moment için dik çözüm gereği.";
            A(ozet, yonetmelik);

            // Each moment is paired with DerinlikM at the same index, so DerinlikM must be at
            // least as long as the series.
            List<(double, double)> Egri(IReadOnlyList<double> m)
                => m.Select((v, i) => (v, birlesik.DerinlikM[i])).ToList();
        }
    }
}
