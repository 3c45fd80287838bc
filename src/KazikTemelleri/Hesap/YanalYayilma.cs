using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using GerilmeDurumu = ZeminIyilestirme.Domain.GerilmeDurumu;

namespace KazikTemelleri.Hesap
{
    /// <summary>
    /// Sıvılaşan tabakaların yanal yayılması − basitleştirilmiş Empirik yaklaşım.
    ///
    /// Sıvılaşmış bir tabaka (kumlar/siltler) kazık etrafında akar ve kazığa yanal destek
    /// vermez. Pratikte de bu tabakalara kazık konmaz: kazık olasılıkla <b>sıvılaşan tabakanın
    /// altındaki sağlam tabakaya/kayaya</b> kadar iner. Yine de tüm kazık boyunca sıvılaşan bir
    /// tabaka varsa (ör. uzun gevşek kum dolgu) kazık üst uca doğru yanal yayılma baskısı altında
    /// kalır.
    ///
    /// Bu komponent, kritik yüzey üzerindeki kazık tabakaları için yayılma itkısını kabaca
    /// tahmin eder:
    ///
    ///   σyayılma(z) = Cs·Kp(φ)·γ·H_kabuk  (kabuk tabakasının tam ağırlığı + mobilizasyon)
    ///   F_top       = Cs·Kp(φ)·γ·H_kabuk·L  (kazık etrafındaki toplam itki)
    ///
    /// Burada:
    ///  • Cs      : Sıvılaşma mobilize edilebilir kayma dayanımı oranı (Cs = 1.0 = tam mobilizasyon).
    ///  • Kp(φ)   : Pasif toprak basınç katsayısı [Rankine: (1+sin φ)/(1−sin φ)].
    ///  • γ_H     : Sıvılaşmamış kabuk tabakalarının ortalama derinlik ağırlığı.
    ///  • H_kabuk : Sıvılaşan tabakanın üst kotu − pil taban kotu (kazık üst ucuna etki).
    ///  • L       : Kazık çapı (Cap).
    ///
    /// <b>Bileşim kuralı (MAX + UYARI):</b> Bu kompanentin çıktısı <i>doğrudan kazık
    /// yük-yerdeğiştirme denklemine DAHİL EDİLMEZ</i>; bunun yerine negatif sürtünme
    /// formülleriyle (α-yöntemi, α≤1.0 limiti uygulanmış) <b>max alınır</b>. Negatif
    /// sürtünme κ değeri genelde kabuk tabakasının tam ağırlığına eşit olduğundan
    /// (Cs=1.0+α=1.0 ile `γ·H_kabuk`), burada üst sınır seviyesinde çıkan rakamlar α-
    /// yöntemini de etkileyebilir; bu yüzden raporda mutlaka "Bileşim uyarısı" notu düşülür.
    /// </summary>
    public static class YanalYayilma
    {
        /// <summary>Cs, "tam mobilizasyon" için 1.0.</summary>
        public const double CNl = 1.0;

        /// <summary>
        /// Kazığın yük kaybı katsayısı: sıvılaşan tabakalarda yanal sürtünme tam mobilize
        /// olmaz, kazığa yalnız sınırlı bir kısmı yük olarak aktarılır. Kabul: 0.30.
        /// </summary>
        public const double CL = 0.3;

        /// <summary>
        /// Returns with Hesaplandi false and only notes on every early exit. A NaN csKatsayisi
        /// means no scenario was chosen, and a value near zero means no spreading force.
        /// </summary>
        public static YayilmaSonucu Hesapla(KazikProjesi p, double csKatsayisi = double.NaN)
        {
            var sonuc = new YayilmaSonucu();
            var zemin = p.Zemin;
            var kazik = p.Kazik;
            if (!zemin.Var || kazik.BoyM <= 1e-9) { sonuc.Notlar.Add(Dil.Noktali); return sonuc; }

            var sivilasanlar = zemin.Tabakalar.Where(b => b.Sivilasmis).ToList();
            if (sivilasanlar.Count == 0)
            {
                sonuc.Notlar.Add(OrtakDil.K(Dil.ArSivilasmaYok));
                return sonuc;
            }
            // double.NaN: senaryo belirlenmemiş — hesap yapılmaz, uyarı notu düşülür.
            if (double.IsNaN(csKatsayisi))
            {
                sonuc.Notlar.Add(OrtakDil.K(Dil.ArSivilNaN));
                return sonuc;
            }
            if (csKatsayisi <= 1e-9) { sonuc.Notlar.Add(OrtakDil.K(Dil.ArSivilNull)); return sonuc; }


            double zUst = zemin.UstKotM;
            double zAlt = kazik.AltKotM;

            // Sıvılaşan tabakaların EN ÜSTÜ — Z_üst_likit (m); üstünde kalan tabakalar "kabuk" sayılır
            double likitUstMax = sivilasanlar.Max(b => b.UstKotM);
            // Sıvılaşan tabakaların ALTI (kazık ucunun altına inmez)
            double likitAltMin = sivilasanlar.Min(b => b.AltKotM);
            // Elevations fall with depth, so this keeps the liquefied zone from reaching below the
            // pile tip.
            if (likitAltMin < zAlt) likitAltMin = zAlt;

            sonuc.KabukKalinligiM = Math.Max(0, zUst - likitUstMax);
            sonuc.SivilasanKalinlikM = Math.Max(0, likitUstMax - likitAltMin);

            // A liquefied band 5 cm thick or less is treated as absent.
            if (sonuc.SivilasanKalinlikM <= 0.05)
            {
                sonuc.Notlar.Add(Dil.ArSivilKalin);
                return sonuc;
            }

            // Kabuk ağırlığı (efektif) ortalama — sıvılaşan bölgenin yukarısındaki tabakalar
            double yEfektifOrt = 0, phiOrt = 0;
            double toplamH = 0;
            // Picks the crust, meaning the layers whose bottom lies at or above the top of the
            // liquefied zone. Each is clipped to the ground top and the liquefied top.
            foreach (var b in zemin.Tabakalar.Where(b => b.AltKotM >= likitUstMax - 1e-9))
            {
                double ustK = Math.Min(b.UstKotM, zUst);
                double altK = Math.Max(b.AltKotM, likitUstMax);
                double h = ustK - altK;
                if (h <= 1e-9) continue;
                toplamH += h;
                yEfektifOrt += b.GamaKnM3 * h;
                double phi = (b.Durum == GerilmeDurumu.Drenajsiz) ? 0 : b.SurtunmeAcisiDerece;
                // Despite its name, phiOrt collects the Rankine Kp = tan²(45° + φ/2), weighted by
                // thickness. φ·π/360 is φ/2 in radians. For example, φ = 30° gives tan²(60°) =
                // 3.0, and an undrained layer (φ = 0) gives Kp = 1.
                phiOrt += Math.Pow(Math.Tan((Math.PI / 4 + phi * Math.PI / 360)), 2) * h;
            }
            if (toplamH > 1e-9)
            {
                yEfektifOrt = yEfektifOrt / toplamH;
                phiOrt = phiOrt / toplamH;
            }
            else
            {
                // These fallback values apply when the crust has zero thickness, so the crust
                // formula still has nonzero inputs.
                yEfektifOrt = 18;
                phiOrt = 3;
            }

            // Yayılma itkısı: σ(z) = Cs·Kp(φ)·γ_eff·z (z: zemin üst kotundan aşağı doğru)
            // σ × Cap üzerinden numerik integral (yaklaşık 10 cm adımla)
            double toplamKuvvet = 0, peklet = 0, kabukKuvvet = 0, sivilKuvvet = 0;
            double tabanYBas = zUst - likitAltMin;

            // Uses steps of about 0.1 m and at least one. For example, a depth of 7.34 m gives n =
            // 73 and dz ≈ 0.1005 m.
            int n = Math.Max(1, (int)Math.Round(tabanYBas / 0.1));
            double dz = tabanYBas / n;
            double sigmaAgirlikIntegrali = 0;

            for (int i = 0; i < n; i++)
            {
                double zA = (i + 0.5) * dz;
                double kotZ = zUst - zA;
                var tabaka = zemin.KottakiTabaka(kotZ);
                bool dolguVeyaSatirm = double.IsNaN(zemin.SuKotuM) || kotZ > zemin.SuKotuM;
                double gE = tabaka == null ? 18.0 : (dolguVeyaSatirm ? tabaka.GamaKnM3 : tabaka.GamaDoyguKnM3);
                // The overburden is added in two halves around its use, so the value used at each
                // cell is the stress at the cell midpoint. For example, γ = 18 and dz = 0.1 give
                // 0.9 on the first cell.
                sigmaAgirlikIntegrali += gE * dz * 0.5;

                bool likitte = tabaka != null && tabaka.Sivilasmis && kotZ <= likitUstMax + 1e-9;

                // Yayılma itkısı hesabı — kazık üzerindeki yanal itki. P-y desteği dikkate
                // alınmadığından sonuç üst sınır niteliğindedir (raporda uyarı düşülür).
                double integraldaOlanGorunumlu;
                // A non-liquefied cell above the liquefied top is crust, and its pressure grows
                // linearly with depth zA.
                if (!likitte && kotZ > likitUstMax - 1e-9)
                {
                    // Kabuk tabakası (sıvılaşmamış, likit bölgenin ÜSTÜNDE) — tam yayılma itkısı
                    integraldaOlanGorunumlu = csKatsayisi * CNl * phiOrt * yEfektifOrt * zA * kazik.CapM;
                }
                else if (likitte)
                {
                    // Likit hücre — sıvılaşan tabakada kazığa aktarılan sınırlı itki
                    // (düşey gerilmenin CL katı).
                    integraldaOlanGorunumlu = csKatsayisi * CL * sigmaAgirlikIntegrali * kazik.CapM;
                }
                else
                {
                    // Non-liquefied cells below the liquefied top add nothing. They still fall
                    // into kabukKuvvet, as zero.
                    integraldaOlanGorunumlu = 0;   // Likit üst sınırının altında, sıvılaşmamış — hesaba katılmaz
                }

                double bandAlani = integraldaOlanGorunumlu * dz;
                if (likitte) sivilKuvvet += bandAlani;
                else kabukKuvvet += bandAlani;

                toplamKuvvet += bandAlani;
                // Moment is taken about the bottom of the integrated depth, with lever arm
                // tabanYBas − zA.
                peklet += bandAlani * (tabanYBas - zA);
                // Samples roughly 14 table rows, and the last cell is always included.
                if (i % Math.Max(1, n / 14) == 0 || i == n - 1)
                    sonuc.Satirlar.Add(new YayilmaSatiri(zA, tabaka?.Ad ?? Dil.ARTabakaBelirsiz, likitte, sigmaAgirlikIntegrali, integraldaOlanGorunumlu));

                sigmaAgirlikIntegrali += gE * dz * 0.5;
            }

            sonuc.KabukKuvvetKn = kabukKuvvet;
            sonuc.SivilasanKuvvetKn = sivilKuvvet;
            sonuc.ToplamKuvvetKn = toplamKuvvet;
            sonuc.TabanMomentiKnM = peklet;
            // The lever arm is left at 0 when there is no force, which avoids division by zero.
            sonuc.KolM = sonuc.ToplamKuvvetKn > 1e-9 ? peklet / sonuc.ToplamKuvvetKn : 0;
            sonuc.Notlar.Add(OrtakDil.K(Dil.ARBicmoNl, csKatsayisi, CNl, CL, kazik.CapM));
            sonuc.Notlar.Add(OrtakDil.K(Dil.ARBicmoKab, sonuc.KabukKalinligiM, yEfektifOrt, phiOrt, sonuc.SivilasanKalinlikM));
            sonuc.Notlar.Add(OrtakDil.K(Dil.ArBicmoToplam, sonuc.KabukKuvvetKn, sonuc.SivilasanKuvvetKn, sonuc.ToplamKuvvetKn, sonuc.KolM));
            sonuc.Notlar.Add(OrtakDil.K(Dil.ArBicmoPeklet, sonuc.TabanMomentiKnM));
            if (sonuc.KabukKuvvetKn > sonuc.SivilasanKuvvetKn)
                sonuc.Notlar.Add(OrtakDil.K(Dil.arBicmoKabuk));
            sonuc.Notlar.Add(OrtakDil.K(Dil.ARBicmoUyari));
            sonuc.Hesaplandi = true;
            return sonuc;
        }
    }
}
