using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Hesap
{
    /// <summary>Yanal yüklü kazık sonucu.</summary>
    public sealed class YanalSonucu
    {
        public bool Hesaplandi { get; set; }
        public bool BasSabit { get; set; }
        /// <summary>Baş yanal yer değiştirmesi (m).</summary>
        public double Y0M { get; set; }
        public double MaksMomentKnM { get; set; }
        public double MaksMomentKotM { get; set; }
        /// <summary>Baş momenti (kNm).</summary>
        public double BasMomentKnM { get; set; }
        /// <summary>Ucun (en alt düğümün) yer değiştirmesi (m).</summary>
        public double YUcM { get; set; }
        /// <summary>Deplasmanın önemli olduğu, yani etkin yanal boy (m).</summary>
        public double EtkinYanalDerinlikM { get; set; }
        /// <summary>Uzun kazık koşulu — önemli yer değiştirme ucun üstünde sönümleniyorsa.</summary>
        public bool YanalUzun { get; set; }
        public int Iterasyon { get; set; }
        /// <summary>Hesap notları.</summary>
        public List<string> Notlar { get; } = new();
        public double[] KotM = Array.Empty<double>();
        public double[] YM = Array.Empty<double>();
        /// <summary>Moment eğrisi (kNm).</summary>
        public double[] MomentKnM = Array.Empty<double>();
        public double[] KesmeKn = Array.Empty<double>();

        /// <summary>Brüt EI (kNm²).</summary>
        public double EiBrutKnM2 { get; set; }
        /// <summary>Çözümde kullanılan etkin EI (kNm²).</summary>
        public double EiEtkinKnM2 { get; set; }
        /// <summary>M-κ eğrisi için sekant EI iterasyon sayısı.</summary>
        public int EiIterasyon { get; set; }
        /// <summary>Sekant EI iterasyonunun yakınsaması.</summary>
        public bool EiYakinsadi { get; set; }
    }

    /// <summary>
    /// Yanal yükle yüklenmiş kazığın sonlu farklar ve P-y yaylarıyla analizi.
    ///
    /// Kazık h aralıklı düğümlere ayrılır; i. düğümün yer değiştirmesi y_i olsun.
    /// ─ Yapısal denklem (kazık): M_i = (EI) · (y_{i-1} − 2·y_i + y_{i+1}) / h²
    /// ─ Zemin denklemi: p_i = k_i · y_i  (sekant yay), k_i P-y eğrisinden iterasyonla elde edilir.
    /// </summary>
    public static class YanalYukCozucu
    {
        /// <summary>
        /// Serbest başlı ya da sabit başlı kazık için yanal yük-yerdeğiştirme analizi.
        /// M-κ kipinde moment-eğrilik ilişkisinden sekant EI ile iterasyon yapılır.
        /// </summary>
        public static YanalSonucu Coz(KazikProjesi p, double hKn, double m0KnM = 0,
            bool? basSabit = null, double pCarpani = 1.0, int dugum = 0, double nKn = 0)
        {
            // M-κ kipi seçili değilse sabit etkin rijitlik çarpanıyla çözülür.
            if (p.Ayarlar.CatlamisEiKipi != Proje.CatlamisEiKipi.MKappa)
                return Coz(p, hKn, m0KnM, basSabit, pCarpani, dugum, 0, eiKullanma: true);

            var kazik = p.Kazik;
            double ei = kazik.EKpa * kazik.AtaletM4;
            // The curve depends on the axial load nKn, so the same pile gives different secant EI
            // under different axial loads.
            var meg = MomentEgrilik.Kur(kazik, nKn);

            // M-κ eğrisi kurulamazsa sabit rijitlikle çözülür.
            if (!meg.Hesaplandi)
            {
                var fallback = Coz(p, hKn, m0KnM, basSabit, pCarpani, dugum, 0, eiKullanma: true);
                fallback.Notlar.AddRange(meg.Notlar);
                return fallback;
            }

            // M-φ tabanlı sekant EI iterasyonu — brüt EI'den başla, her iterasyonda
            // |M_max|'a karşılık gelen sekant EI ile çöz, EI sabitlenene kadar tekrarla.
            double effEi = ei;
            YanalSonucu? son = null;
            bool yakinsadi = false;
            bool bolmeIssue = false;
            int i;
            // Runs at most 10 passes. It stops when EI changes by less than 2% relative to the
            // previous pass.
            for (i = 1; i <= 10; i++)
            {
                son = Coz(p, hKn, m0KnM, basSabit, pCarpani, dugum, effEi, eiKullanma: false);
                if (!son.Hesaplandi)
                {
                    son.Notlar.AddRange(meg.Notlar);
                    return son;
                }
                // The secant EI is capped at gross EI, so cracking can only soften the pile.
                double yeniEi = Math.Min(ei, meg.SekantEiKnM2(son.MaksMomentKnM, out bolmeIssue));
                if (Math.Abs(yeniEi - effEi) / Math.Max(1e-9, effEi) < 0.02)
                {
                    yakinsadi = true;
                    break;
                }
                effEi = yeniEi;
            }

            // A loop that never converges exits with i = 11, so the count is clamped to 10.
            son!.EiIterasyon = Math.Min(i, 10);
            son.EiYakinsadi = yakinsadi;
            son.Notlar.AddRange(meg.Notlar);
            son.Notlar.Add(OrtakDil.K(Dil.ArLoadInfo,
                nKn, son.MaksMomentKnM, meg.McrKnM,
                son.EiEtkinKnM2, 100.0 * son.EiEtkinKnM2 / Math.Max(1e-9, ei), son.EiIterasyon, yakinsadi ? Dil.MesajEvet : OrtakDil.K(Dil.ARTakrarYakin)));
            if (bolmeIssue)
                son.Notlar.Add(OrtakDil.K(Dil.arAxiSticky, son.MaksMomentKnM, meg.MmaksKnM));
            return son;
        }

        /// <summary>
        /// A positive eiKnM2 overrides the gross EI × stiffness-factor product.
        /// </summary>
        private static YanalSonucu Coz(KazikProjesi p, double hKn, double m0KnM,
            bool? basSabit, double pCarpani, int dugum, double eiKnM2, bool eiKullanma)
        {
            var sonuc = new YanalSonucu();
            var kazik = p.Kazik;
            if (!p.Zemin.Var || kazik.BoyM <= 1e-9) { sonuc.Notlar.Add(Dil.Noktali); return sonuc; }

            if (Math.Abs(hKn) < 1e-9 && Math.Abs(m0KnM) < 1e-9)
            {
                sonuc.Notlar.Add(Dil.ARYatayYokMsg);
                return sonuc;
            }

            // When basSabit is null, head fixity is decided by the pile type.
            bool tamAnk = basSabit ?? KazikTipiAdlari.TemeleBaglanir(kazik.Tip);
            sonuc.BasSabit = tamAnk;

            // A fixed head cannot take an applied head moment, so the moment is dropped and a note
            // is added.
            if (tamAnk && Math.Abs(m0KnM) > 1e-9)
            {
                sonuc.Notlar.Add(OrtakDil.K(Dil.ArBasMomentSifirlandi, m0KnM));
                m0KnM = 0;
            }

            // The p-multiplier must lie in (0, 1]. Anything else ends the solve without a result.
            if (pCarpani <= 0 || pCarpani > 1.0 + 1e-7)
            {
                sonuc.Notlar.Add(OrtakDil.K(Dil.ArPMult, pCarpani));
                return sonuc;
            }

            // An explicit node count is raised to at least 21. There are n nodes and n − 1
            // intervals.
            int n = dugum > 0 ? Math.Max(dugum, 21) : AgSikligi.YanalDugum(kazik.BoyM);
            double h = kazik.BoyM / (n - 1);
            double eiKatsayi = p.Ayarlar.EtkinRijitlikCarpani;
            double ei = eiKnM2 > 0
                ? eiKnM2
                : kazik.EKpa * kazik.AtaletM4 * eiKatsayi;
            sonuc.EiBrutKnM2 = kazik.EKpa * kazik.AtaletM4;
            if (eiKnM2 <= 0 && eiKatsayi < 1.0 - 1e-9)
                sonuc.Notlar.Add(
                    OrtakDil.K(Dil.arDugum, eiKatsayi, ei, sonuc.EiBrutKnM2));
            sonuc.EiEtkinKnM2 = ei;
            // Derinlik etkisi haritası bir kez hesaplanır
            var esdegDer = EsdegerDerinlik.Hesapla(p.Zemin, kazik.CapM, 0.05);

            // Başlangıç yay katsayıları: P-y eğrisinin başlangıç rijitliği × p-çarpanı
            sonuc.KotM = new double[n];
            double[] k = new double[n];
            for (int i = 0; i < n; i++)
            {
                double z = kazik.UstKotM - i * h;
                sonuc.KotM[i] = z;
                // Depths below the last layer use the bottom layer.
                var tabaka = p.Zemin.KottakiTabaka(z) ?? p.Zemin.Tabakalar[^1];
                // The equivalent depth is held at 0.01 or more so the spring stiffness stays
                // positive.
                double k0 = Math.Max(0.01, EsdegerDerinlik.HesapDerinligi(p.Zemin, esdegDer, z));
                k[i] = pCarpani * PyEgrisi.K0(tabaka, k0, p.Zemin.EfektifGerilmeKpa(z), kazik.CapM);
            }

            // Lineer çözücü/düzeltilmiş k-tabanlı yaklaşım (yakınsama 0.5%)
            const int MaxIter = 200;
            const double Tol = 0.005;
            double[] sonK = (double[])k.Clone();
            double[] Y = Array.Empty<double>();
            bool yakinsadi = false;
            for (int iter = 1; iter <= MaxIter; iter++)
            {
                double[]? yeniDen = CozDogrusal(ei, h, sonK, tamAnk, hKn, m0KnM);
                if (yeniDen is null)
                {
                    sonuc.Notlar.Add(OrtakDil.K(Dil.ARMatrisTekil));
                    sonuc.Hesaplandi = false;
                    return sonuc;
                }
                Y = yeniDen;
                double hataKayma = 0;
                for (int i = 0; i < n; i++)
                {
                    // Nodes with |y| < 1e-6 keep their previous spring, which avoids dividing p by
                    // almost zero.
                    if (Math.Abs(Y[i]) < 1e-6) continue;
                    double yAbs = kazik.UstKotM - i * h;
                    var tabakaY = p.Zemin.KottakiTabaka(yAbs) ?? p.Zemin.Tabakalar[^1];
                    double k0Eff = Math.Max(0.01, EsdegerDerinlik.HesapDerinligi(p.Zemin, esdegDer, yAbs));
                    double pSon = pCarpani * PyEgrisi.P(tabakaY, k0Eff, p.Zemin.EfektifGerilmeKpa(yAbs), kazik.CapM, Math.Abs(Y[i])) / Math.Abs(Y[i]);
                    // The relative change uses a denominator of at least 1, so very soft springs
                    // are compared by absolute change.
                    hataKayma = Math.Max(hataKayma, Math.Abs(pSon - sonK[i]) / Math.Max(1.0, sonK[i]));
                    // A 50/50 blend damps the secant update so the springs do not swing between
                    // passes.
                    sonK[i] = 0.5 * sonK[i] + 0.5 * pSon;
                }
                sonuc.Iterasyon = iter;
                if (hataKayma < Tol) { yakinsadi = true; break; }
            }
            if (!yakinsadi)
            {
                // The count shown is written as 200 and must match MaxIter.
                sonuc.Notlar.Add(OrtakDil.K(Dil.ARYakinsamadi, 200));
                return sonuc;
            }

            sonuc.YM = Y;
            sonuc.Y0M = Y[0];
            sonuc.MomentKnM = new double[n];
            sonuc.KesmeKn = new double[n];

            // Interior moments use the central second difference. The tip moment stays 0.
            for (int i = 1; i < n - 1; i++)
                sonuc.MomentKnM[i] = ei * (Y[i - 1] - 2 * Y[i] + Y[i + 1]) / (h * h);
            // A fixed head has zero slope, so the ghost node y₋₁ equals y₁. Then EI·(y₁ − 2y₀ +
            // y₁)/h² = 2EI(y₁ − y₀)/h².
            sonuc.MomentKnM[0] = tamAnk
                ? ei * 2 * (Y[1] - Y[0]) / (h * h)   // yarım düğüm varsayımı
                : m0KnM;
            sonuc.BasMomentKnM = sonuc.MomentKnM[0];
            for (int i = 1; i < n - 1; i++)
                sonuc.KesmeKn[i] = (sonuc.MomentKnM[i + 1] - sonuc.MomentKnM[i - 1]) / (2 * h);
            sonuc.KesmeKn[0] = hKn;

            int imx = 0;
            for (int i = 0; i < n; i++)
                if (Math.Abs(sonuc.MomentKnM[i]) > Math.Abs(sonuc.MomentKnM[imx])) imx = i;
            sonuc.MaksMomentKnM = Math.Abs(sonuc.MomentKnM[imx]);
            sonuc.MaksMomentKotM = sonuc.KotM[imx];

            // Uç deplasmanı
            sonuc.YUcM = Y[Y.Length - 1];

            // Etkin yanal boy: |y(z)| > %5 × |Y0| olan en derin düğüm
            double y0Boy = Math.Abs(sonuc.Y0M);
            // When head deflection is zero, the full length is reported and the pile counts as
            // short.
            sonuc.EtkinYanalDerinlikM = kazik.BoyM;
            sonuc.YanalUzun = false;
            if (y0Boy > 1e-12)
            {
                // Scans up from the tip. For example, with h = 0.5 m and the deepest node above 5%
                // of |Y0| at i = 24, the effective depth is 12 m below the head.
                for (int i = n - 1; i >= 0; i--)
                    if (Math.Abs(Y[i]) > 0.05 * y0Boy)
                    {
                        sonuc.EtkinYanalDerinlikM = i * h;
                        sonuc.YanalUzun = i < n - 1;
                        break;
                    }
            }

            sonuc.Notlar.Add(OrtakDil.K(Dil.ARIterOzet, sonuc.BasSabit ? Dil.MesajEvet : Dil.MesajHayir,
                hKn, (Math.Abs(m0KnM) > 1e-9 ? OrtakDil.K(Dil.ARMo0Ek, m0KnM) : Dil.MesajHayir),
                sonuc.Y0M * 1000, sonuc.MaksMomentKnM, sonuc.MaksMomentKotM, sonuc.Iterasyon));
            sonuc.Notlar.Add(
                OrtakDil.K(Dil.ARLoadInfo2, sonuc.EtkinYanalDerinlikM, sonuc.EtkinYanalDerinlikM / Math.Max(1e-9, kazik.CapM),
                    Math.Abs(sonuc.YUcM) * 1000, y0Boy * 1000) + (sonuc.YanalUzun ? Dil.ArUzunKoşulu : Dil.ArKisaKosul));

            if (pCarpani < 0.999)
                sonuc.Notlar.Add(OrtakDil.K(Dil.ARDerinlikEtki, pCarpani));

            if (kazik.CelikBoruMu && kazik.AtaletElleM4 <= 1e-12 && kazik.EtKalinligiMm <= 1e-9)
                sonuc.Notlar.Add(OrtakDil.K(Dil.AREIKoreksiyon, kazik.AtaletM4, kazik.EKpa / 1e6));

            if (eiKullanma) CatlamisEi.NotaEkle(sonuc.Notlar, kazik, sonuc.MaksMomentKnM, 0, eiKatsayi);
            if (Math.Abs(kazik.AkmaMomentiKnM) > 1e-9 && sonuc.MaksMomentKnM > kazik.AkmaMomentiKnM)
                sonuc.Notlar.Add(OrtakDil.K(Dil.ARAkmaMoment, sonuc.MaksMomentKnM, kazik.AkmaMomentiKnM));

            sonuc.Hesaplandi = true;
            return sonuc;
        }

        /// <summary>
        /// Yük–baş yer değiştirme eğrisini maksimum yanal yükten
        /// <paramref name="adimSayisi"/> eşit artışla hesaplar. (x: yük kN, y: baş deplasmanı m)
        /// </summary>
        public static List<(double xM, double yM)> YukDeplasmanEgrisi(KazikProjesi p,
            double hMaksKn, bool? basSabit = null, double pCarpani = 1.0, int adimSayisi = 10)
        {
            var nokta = new List<(double xM, double yM)> { (0, 0) };
            for (int k = 1; k <= adimSayisi; k++)
            {
                // Every step is a separate full solve. The curve stops at the first failed step,
                // so it can have fewer than adimSayisi + 1 points.
                var sn = Coz(p, hMaksKn * k / adimSayisi, 0, basSabit, pCarpani);
                if (!sn.Hesaplandi) break;
                nokta.Add((hMaksKn * k / adimSayisi, sn.Y0M));
            }
            return nokta;
        }

        /// <summary>
        /// Sonlu farklarla kurulan pentadiyagonal sistemi verilen yay katsayılarıyla çözer.
        /// </summary>
        public static double[] CozDogrusal(double ei, double h, double[] k, bool basSabit,
            double hKn, double m0KnM)
        {
            int n = k.Length;
            double[,] K5 = PentadiyagonalCozucu.Kur(ei, h, k, basSabit);

            var r = new double[n];
            // Sabit başlı: yalnız yanal kuvvet sağ tarafa girer.
            // Serbest başlı: baş momenti ilk iki denkleme, yanal kuvvet ilk denkleme eklenir.
            if (n >= 2)
            {
                // These right-hand-side terms must match the boundary rows built by
                // PentadiyagonalCozucu.Kur for the same head condition.
                if (basSabit)
                    r[0] = 2.0 * hKn / h;
                else
                {
                    r[0] = 2.0 * m0KnM / (h * h) + 2.0 * hKn / h;
                    r[1] = -m0KnM / (h * h);
                }
            }

            PentadiyagonalCozucu.SagTarafOlcekle(r);
            // The caller treats a null result as a singular system.
            return PentadiyagonalCozucu.Coz(K5, r, 1e-10);
        }
    }
}
