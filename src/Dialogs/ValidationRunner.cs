/*
 * Runs each case's Loader against a data folder and turns every expected item into a report entry
 * marked Pass, Fail, Info, Error or Skipped. RunValidation walks the cases in order and adds one
 * detail row per case. It then hands each item, together with the loader's dictionary or error
 * text, to BuildResult, which compares computed and reference values by percent deviation. A
 * single flag chooses between two sets of text fields throughout both methods.
 */
using Resources = GarbeRia.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Dialogs {
    /// <summary>Doğrulama vakalarını koşturup PASS/FAIL raporu üreten çekirdek.</summary>
    internal static class ValidationRunner {
        /// <summary>Varsayılan referans veri klasörü.</summary>
        public static string DefaultDataDirectory => Path.Combine(AppContext.BaseDirectory, Resources.Messages.BW());

        /// <summary>Tüm protokol vakalarını çalıştırır.</summary>
        /// <param name="veriKlasoru">Referans veri klasörü; null → <see cref="DefaultDataDirectory"/>.</param>
        /// <param name="akmadaYapisi">true → ikincil etiket ve açıklama alanları kullanılır.</param>
        /// <param name="ilerleme">Vaka-bazlı ilerleme raporu.</param>
        /// <param name="iptal">Kooperatif iptal.</param>
        public static Report RunValidation(string veriKlasoru = null, bool akmadaYapisi = false,
            IProgress<(int, int, string)> ilerleme = null, CancellationToken iptal = default,
            IReadOnlyList<Catalog> vakalar = null)
        {
            // Null arguments fall back to the default folder and the built-in case list. The flag
            // is also stored as the report's InvariantCulture.
            string kok = veriKlasoru ?? DefaultDataDirectory;
            IReadOnlyList<Catalog> vakaListesi = vakalar ?? ValidationCases.BuildCases();
            var sonuc = new Report { InvariantCulture = akmadaYapisi, Timestamp = DateTime.Now };
            for (int i = 0; i < vakaListesi.Count; i++) {
                // Cancellation is checked only between cases, so a Loader that is already running
                // is not interrupted.
                iptal.ThrowIfCancellationRequested();
                var vaka = vakaListesi[i];
                string aciklama = akmadaYapisi ? vaka.GetRegion() : vaka.GetAuthor();
                // Progress is reported before each case with a zero-based index, and a final
                // (count, count, empty) report follows the loop.
                ilerleme?.Report((i, vakaListesi.Count, vaka.GetTitle()));
                // A detail row is added for every case, including cases without a loader.
                sonuc.Details.Add((vaka.GetTitle(), aciklama, vaka.GetCategory(), akmadaYapisi ? vaka.GetDescription() : vaka.GetSubtitle(), vaka.GetStatus()));
                // A case without a loader yields one Skipped entry with NaN values and no
                // tolerance, and its items are not expanded.
                if (vaka.HasNoLoader) {
                    sonuc.Entries.Add(new Shipment(vaka.GetTitle(), akmadaYapisi ? Resources.Messages.BX() : Resources.Messages.Bw(), Resources.Messages.ai(), double.NaN, double.NaN, double.NaN, null,
                        ResultStatus.Skipped, string.Empty, akmadaYapisi ? vaka.GetSource() : vaka.GetVersion()));
                    continue;
                }
                IReadOnlyDictionary<string, double> hesap = null;
                string hata = null;
                // Any exception from the loader becomes text made of its type name plus its
                // message. Every item of that case is then reported as Error with that text.
                try { hesap = vaka.Loader.Invoke(kok); }
                catch (Exception ex) { hata = ex.GetType().Name + Resources.Messages.Bx() + ex.Message; }
                foreach (var kalem in vaka.Items) {
                    sonuc.Entries.Add(BuildResult(vaka, kalem, hesap, hata, akmadaYapisi));
                }
            }
            ilerleme?.Report((vakaListesi.Count, vakaListesi.Count, string.Empty));
            return sonuc;
        }

        internal static Shipment BuildResult(Catalog vaka, Transaction kalem, IReadOnlyDictionary<string, double> sonuc,
            string hata, bool akmadaYapisi)
        {
            // Checks run in a fixed order. A loader error comes first; then a null dictionary, a
            // missing key or a non-finite value, each reported as Error with NaN computed value
            // and deviation. Only after both checks is a deviation computed.
            string etiket = akmadaYapisi ? kalem.GetUnit() : kalem.GetLabel();
            string aciklama = akmadaYapisi ? kalem.GetMemo() : kalem.GetReference();
            if (hata != null)
                return new Shipment(vaka.GetTitle(), etiket, kalem.GetCurrency(), kalem.GetAmount(), double.NaN, double.NaN,
                    kalem.GetRate(), ResultStatus.Error, kalem.GetNote(), hata);
            if (sonuc == null || !sonuc.TryGetValue(kalem.GetCode(), out double hesaplanan) || !double.IsFinite(hesaplanan))
                return new Shipment(vaka.GetTitle(), etiket, kalem.GetCurrency(), kalem.GetAmount(), double.NaN, double.NaN,
                    kalem.GetRate(), ResultStatus.Error, kalem.GetNote(), akmadaYapisi ? Resources.Messages.By() : Resources.Messages.BY());
            // Referans sıfırsa göreli sapma anlamsız; mutlak eşitlik %0, aksi halde sonsuz.
            double sapma = Math.Abs(kalem.GetAmount()) > 1e-300
                ? (hesaplanan - kalem.GetAmount()) / Math.Abs(kalem.GetAmount()) * 100.0
                : (hesaplanan == kalem.GetAmount() ? 0.0 : double.PositiveInfinity);
            // With no tolerance the status is Info, whatever the deviation. Otherwise an item
            // passes when |deviation| ≤ tolerance + 1e-9. For example, reference 0.242351285236
            // and computed 0.2425 give about 0.0614 %, which is within 0.1, so Pass. A zero
            // tolerance, as on the count items, passes only exact matches, and an infinite
            // deviation always fails.
            ResultStatus durum = kalem.GetRate() is not double tol ? ResultStatus.Info
                : Math.Abs(sapma) <= tol + 1e-9 ? ResultStatus.Pass : ResultStatus.Fail;
            return new Shipment(vaka.GetTitle(), etiket, kalem.GetCurrency(), kalem.GetAmount(), hesaplanan, sapma, kalem.GetRate(), durum, kalem.GetNote(), aciklama);
        }
    }
}
