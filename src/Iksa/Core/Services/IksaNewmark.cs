using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Iksa.Core.Domain;
using Iksa.Core.Services.ConcreteDesign;
using Renvefen.Core;
using Renvefen.Core.Integration;

namespace Iksa.Core.Services
{
    /// <summary>
    /// Newmark yinelemesinin tek adımı: her kh denemesi kaydedilir.
    /// </summary>
    public sealed record IksaNewmarkAdim(double Kh, double GuvenlikOrani, bool TamArama = true);

    /// <summary>
    /// Newmark yinelemeli pseudo-statik deprem sonucu. Deterministik: aynı girdi
    /// aynı sonucu verir.
    /// </summary>
    /// <param name="TamAramaSayisi">Tam aramayla yapılan çözüm sayısı.</param>
    /// <param name="KcYontemi">Hızlı modda Kc aramasının notu, tam modda tam
    /// arama bilgisi.</param>
    public sealed record IksaNewmarkSonucu(
        Ortak.OrtakDepremSonucu? Deprem,
        double R,
        string RDayanagi,
        double Sds,
        double GerekliGammaRk,
        IReadOnlyList<string> RiskliTabakalar,
        bool SuVar,
        IReadOnlyList<IksaNewmarkAdim> Adimlar,
        int CozumSayisi,
        string Gerekce,
        int TamAramaSayisi = 0,
        string KcYontemi = "");

    /// <summary>
    /// Newmark deprem değerlendirmesi: `VarsayilanIterasyon = 14` ile tam modda
    /// en çok 2+14 = 16 stabilite çözümü yapılır.
    /// </summary>
    public static class IksaNewmark
    {
        /// <summary>Varsayılan Newmark yineleme sayısı.</summary>
        public const int VarsayilanIterasyon = 14;

        /// <summary>
        /// Hızlı modda ilerleme oranının hesaplandığı tam-arama iterasyon sayısı.
        /// </summary>
        private const int HizliFinalIterasyon = 3;

        /// <param name="hizli">true: hızlı mod — istek şablonu bir kez kurulup
        /// yeniden kullanılır ve Kc sabit yüzeyli aramayla bulunur. false: her
        /// denemede tam arama.</param>
        public static IksaNewmarkSonucu Hesapla(ProjectModel project, ShoringSection section,
            Action<double>? ilerleme = null, CancellationToken iptal = default, bool hizli = true)
        {
            ArgumentNullException.ThrowIfNull(project);
            ArgumentNullException.ThrowIfNull(section);

            double sds = SeismicDesignFactors.EffectiveSds(project);
            SeismicRResult rResult = SeismicDesignFactors.CalculateR(project, section);
            IReadOnlyList<string> risklitabakalar = SeismicDesignFactors.RiskliDoygunTabakalar(project, section);
            // Groundwater counts only when flagged and the back water depth is below 1e6. Larger
            // depths are treated as no water.
            bool suVar = section.Excavation.HasGroundwater && section.Excavation.BackWaterDepth < 1e6;

            // With effectively zero Sds no solver runs: there are no steps, the solution count is
            // 0 and the required factor is 0.
            if (sds <= 1e-9)
            {
                return new IksaNewmarkSonucu(null, rResult.R, rResult.Basis, sds, 0.0,
                    risklitabakalar, suVar, Array.Empty<IksaNewmarkAdim>(), 0,
                    "Sismik etkin değil — Newmark çözümü uygulanmadı.");
            }

            var adimlar = new List<IksaNewmarkAdim>();
            double gerekliGamma = 0;
            int cozumSayisi = 0;
            int tamAramaCozum = 0;
            var acikAdaylar = new List<SearchCandidate>();
            ShoringStabilityRequest? sablonRequest = null;
            string kcCanliYontem = string.Empty;

            // Verilen kh için pseudo-statik stabilite çözümü; tamArama false ise
            // yalnız önceki tam aramalarda bulunan kritik adaylar denenir.
            double Kh(double kh, bool tamArama = true)
            {
                // Cancellation is checked before each trial and is also passed into the solver.
                iptal.ThrowIfCancellationRequested();

                // Hızlı modda istek şablonu bir kez kurulur ve her denemede
                // yeniden kullanılır; tam modda her denemede yeniden kurulur.
                var baseRequest = hizli
                    ? (sablonRequest ??= OverallStabilityAdapter.Build(project, section))
                    : OverallStabilityAdapter.Build(project, section);
                baseRequest.Settings.KhOverride = Math.Max(0.0, kh);
                // ToList hands this request its own copy, so candidates added by later full
                // searches do not change it.
                baseRequest.SabitAdaylar = tamArama
                    ? null
                    : acikAdaylar.ToList();
                baseRequest.Iptal = iptal;
                baseRequest.Ilerleme = null;

                // Hızlı modda tam aramanın iç ilerlemesi genel ilerlemeye aktarılır.
                bool watchdogMertebesi = tamArama && hizli && ilerleme != null;
                // Captured before Run so the inner progress maps into this search's slot. Example:
                // on the second full search (value 1) with inner ratio 0.5, progress is (1 + 0.5)
                // / (1 + 3) = 0.375, and it never exceeds 0.95.
                int tamArama_ = tamAramaCozum;
                if (watchdogMertebesi)
                {
                    baseRequest.Ilerleme = (oran, _) =>
                        ilerleme!(Math.Min(0.95,
                            (tamArama_ + Math.Clamp(oran, 0.0, 1.0)) / (1.0 + HizliFinalIterasyon)));
                }

                // In fast mode the template is shared across trials, so every setting a previous
                // trial may have changed is reset here. SeismicEnabled must go back to true after
                // a kh = 0 trial turned it off.
                baseRequest.Settings.KvOverride = 0.0;
                baseRequest.Settings.SeismicEnabled = true;
                // Hızlı modda kh = 0 denemesi sismik kapalı çözülür.
                if (hizli && kh <= 0.0)
                {
                    baseRequest.Settings.SeismicEnabled = false;
                }

                var sonuc = ShoringStability.Run(baseRequest);
                // Every trial is counted, including failed ones, so CozumSayisi can exceed the
                // number of recorded successes.
                int denemeNo = ++cozumSayisi;
                if (tamArama) tamAramaCozum++;
                if (hizli)
                {
                    // Fast-mode progress advances only per full search, over 1 + 3 slots, and is
                    // capped at 0.95. 1.0 is reported only after Degerlendir returns.
                    ilerleme?.Invoke(Math.Min(0.95, tamAramaCozum / (1.0 + HizliFinalIterasyon)));
                }
                else
                {
                    // Full-mode progress is trial number over 2 + 14. For example, the 8th
                    // solution gives 0.5.
                    ilerleme?.Invoke(Math.Min(1.0, denemeNo / (2.0 + VarsayilanIterasyon)));
                }

                // Only full searches add critical surfaces. AyniYuzey skips any surface already
                // held, so fixed-surface trials reuse the distinct surfaces found so far.
                if (tamArama && sonuc is not null)
                {
                    foreach (var kritik in sonuc.KritikAdaylar)
                    {
                        bool aciklayan = acikAdaylar.Any(aday =>
                            ShoringStability.AyniYuzey(kritik, aday));
                        if (!aciklayan) acikAdaylar.Add(kritik);
                    }
                }

                // A failed or NaN solution is still recorded, with factor 0, and returns 0 to the
                // caller.
                if (sonuc is null || !sonuc.Success || double.IsNaN(sonuc.FactorOfSafety))
                {
                    adimlar.Add(new IksaNewmarkAdim(kh, 0.0, tamArama));
                    return 0.0;
                }
                // A full search always overwrites the required factor. A fixed-surface trial sets
                // it only while none exists. A RequiredFactor at or below 1e-9 falls back to 1.0.
                if (tamArama || gerekliGamma <= 0.0)
                {
                    // Gerekli katsayı tam aramalardan alınır; henüz yoksa ilk
                    // başarılı çözümden kurulur.
                    gerekliGamma = sonuc.RequiredFactor > 1e-9 ? sonuc.RequiredFactor : 1.0;
                }

                double depremGs = DepremGs(sonuc, kh);
                if (double.IsNaN(depremGs))
                {
                    adimlar.Add(new IksaNewmarkAdim(kh, 0.0, tamArama));
                    return 0.0;
                }

                double guvenlik = depremGs / 1.0;
                adimlar.Add(new IksaNewmarkAdim(kh, guvenlik, tamArama));
                return guvenlik;
            }

            Func<double, double> pseudoStatik = kh => Kh(kh);

            Func<Ortak.OrtakDeprem.KcAramaKaydi>? kcCanliCozucu = null;
            if (hizli)
            {
                // Hızlı modda Kc, tam arama ile sabit adaylı arama birlikte
                // kullanılarak bulunur; kullanılan yöntem notu kaydedilir.
                kcCanliCozucu = () =>
                {
                    var sonuc = Ortak.OrtakDeprem.KcAraSabitYuzeyli(
                        pseudoStatik, kh => Kh(kh, false), 0.01,
                        10, 2.0, 2);
                    kcCanliYontem = sonuc.Not;
                    return sonuc;
                };
            }

            var method = Ortak.OrtakDeprem.Degerlendir(sds, rResult.R, pseudoStatik,
                risklitabakalar, suVar, 80.0, 120.0, VarsayilanIterasyon,
                kcCanliCozucu);
            ilerleme?.Invoke(1.0);

            if (!hizli)
            {
                // In fast mode this note is set by the Kc solver; full mode records the
                // full-search count instead.
                kcCanliYontem = Dil.Sec(
                    $"Tam arama: {tamAramaCozum} düzeltilmiş optimizasyon",
                    $"Exact search: {tamAramaCozum} corrected optimization");
            }

            return new IksaNewmarkSonucu(
                method,
                rResult.R,
                rResult.Basis,
                sds,
                gerekliGamma,
                risklitabakalar,
                suVar,
                adimlar,
                cozumSayisi,
                method.Mesaj,
                tamAramaCozum,
                kcCanliYontem);
        }

        /// <summary>
        /// Deprem güvenlik sayısı: kh = 0 ise statik güvenlik sayısı, aksi halde
        /// sonlu pseudo-statik durumların en küçüğü; hiç yoksa NaN.
        /// </summary>
        public static double DepremGs(ShoringStabilityResult sonuc, double kh)
        {
            if (kh <= 0.0)
            {
                return sonuc.FactorOfSafety;
            }

            // Only keys with the pseudo-static prefix followed by a dot are used. Infinite or NaN
            // values are dropped, so an all-invalid set yields NaN.
            var gsDegerleri = sonuc.AllCases
                .Where(d => d.Key.StartsWith(
                        $"{ShoringStabilityConstants.PseudoStaticPrefix}.", StringComparison.Ordinal)
                    && double.IsFinite(d.Value))
                .Select(d => d.Value)
                .ToList();

            return gsDegerleri.Count > 0 ? gsDegerleri.Min() : double.NaN;
        }
    }
}
