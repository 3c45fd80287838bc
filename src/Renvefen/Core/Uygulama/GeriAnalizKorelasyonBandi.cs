/*
 * Builds a back-analysis band of phi and cu ranges from a soil type, a test, a Cn method and named
 * input values, by running the correlation library and filtering the rows it returns. Hesapla
 * copies the settings onto a new GeriAnalizBandi and keeps only the finite values. It then calls
 * Hesaplayici.Hesapla and adds each usable phi or cu row to the band, counting the rows it skips.
 * GirdiOlustur goes the other way: it rebuilds an input from a saved band so that Hesapla can be
 * run on it again. The remaining helpers wrap library lookups for the input form: field lists,
 * labels, hints, defaults and combo names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Korelasyon;
using QuadeLin.Ortak;

namespace Renvefen.Core.Uygulama
{
    /// <summary>
    /// Geri analiz için korelasyon bandı: seçilen zemin, deney ve girdilerden
    /// korelasyon kütüphanesiyle phi ve cu değer aralıklarını hesaplar.
    /// </summary>
    public static class GeriAnalizKorelasyonBandi
    {
        /// <summary>Girdiden phi ve cu bandını, kullanılan kaynaklarla birlikte hesaplar.</summary>
        public static GeriAnalizBandi Hesapla(GeriAnalizBantGirdisi g)
        {
            var b = new GeriAnalizBandi();
            // A null input returns an empty band with its default values instead of throwing.
            if (g == null) return b;
            b.Zemin = (int)g.Zemin;
            b.Deney = (int)g.Deney;
            b.ZeminKodu = ZeminBilgi.Kod(g.Zemin);
            b.TeyitsizDahil = g.TeyitsizDahil;
            try
            {
                // NaN and infinite values are dropped here, so the raw inputs stored on the band
                // and the values sent to the library are the same filtered set.
                var sayisal = new Dictionary<string, double>(StringComparer.Ordinal);
                foreach (var kv in g.Degerler ?? new Dictionary<string, double>())
                    if (double.IsFinite(kv.Value)) sayisal[kv.Key] = kv.Value;
                // A separate copy is kept on the band so that GirdiOlustur can later rebuild the
                // same input from it.
                b.HamGirdiler = new Dictionary<string, double>(sayisal, StringComparer.Ordinal);
                b.Cn = (int)g.Cn;
                // Girdi satırları sembol sırasıyla.
                foreach (var kv in sayisal.OrderBy(x => x.Key, StringComparer.Ordinal))
                    b.Girdiler.Add(new GeriAnalizBantGirdiSatiri
                    {
                        Sembol = Degiskenler.Kisa(kv.Key),
                        Deger = kv.Value,
                    });
                // Rows carrying the Teyitsiz badge are screened further down against
                // TeyitsizDahil, not by this call.
                var h = Hesaplayici.Hesapla(new HesapGirdisi
                {
                    Zemin = g.Zemin,
                    AnaDeney = g.Deney,
                    Adlandirma = Adlandirma.Teknik,
                    Gerilim = GerilimBirimi.kPa,
                    CptBirimi = GerilimBirimi.MPa,
                    Cn = g.Cn,
                    TeyitsizGizle = false,
                    Degerler = sayisal,
                });
                var phi = new List<double>();
                var cu = new List<double>();
                foreach (var grup in h.Gruplar)
                {
                    // Only groups whose code is exactly "phi" or "cu" feed the band; every other
                    // quantity group is skipped.
                    bool phiBuyukluk = grup.Bilgi.Kod == "phi";
                    bool cuBuyukluk = grup.Bilgi.Kod == "cu";
                    if (!phiBuyukluk && !cuBuyukluk) continue;
                    foreach (var sat in grup.Satirlar)
                    {
                        // Non-numeric rows are skipped without adding to any counter.
                        if (!sat.Sayisal) continue;
                        // Rows reported as missing an input are counted in EksikGirdiAdet before
                        // the calculated-state check, so they are not lost among the other skipped
                        // rows.
                        if (sat.Durum == SatirDurumu.Eksik)
                        {
                            b.EksikGirdiAdet++;
                            continue;
                        }
                        // Beyond this line a row is calculated and finite. It is then tested for
                        // out-of-range results and then for excluded unconfirmed status, in that
                        // order, so a row that is both counts only in AraligaUymayanAdet.
                        if (sat.Durum != SatirDurumu.Hesaplandi || !double.IsFinite(sat.Gosterim)) continue;
                        if (sat.AraligaUymayan.Count > 0) { b.AraligaUymayanAdet++; continue; }
                        if (sat.Rozet == Rozet.Teyitsiz && !g.TeyitsizDahil) { b.TeyitsizHaricAdet++; continue; }
                        // cu is clamped at zero, so a calculated -3.2 enters the band as 0, while
                        // phi keeps its sign. The source record stores the clamped value.
                        double deger = cuBuyukluk ? System.Math.Max(0, sat.Gosterim) : sat.Gosterim;
                        (phiBuyukluk ? phi : cu).Add(deger);
                        b.Kaynaklar.Add(new GeriAnalizBantKaynagi
                        {
                            Buyukluk = phiBuyukluk ? "phi" : "cu",
                            Id = sat.Id,
                            Formul = sat.Formul,
                            KaynakTr = sat.Tanim?.KaynakTr ?? string.Empty,
                            KaynakEn = sat.Tanim?.KaynakEn ?? string.Empty,
                            Rozet = (int)sat.Rozet,
                            Supheli = sat.Supheli,
                            Deger = deger,
                        });
                    }
                }
                // Bounds are set only when at least one value survived. For example, phi values
                // 28, 31 and 26 give PhiAdet 3, PhiAlt 26 and PhiUst 31.
                if (phi.Count > 0)
                {
                    b.PhiAdet = phi.Count;
                    b.PhiAlt = phi.Min();
                    b.PhiUst = phi.Max();
                }
                if (cu.Count > 0)
                {
                    b.CAdet = cu.Count;
                    b.CAlt = cu.Min();
                    b.CUst = cu.Max();
                }
            }
            catch (Exception ex)
            {
                // After any exception the message goes into Hata, and the counts, bounds and
                // sources are reset. The copied settings, HamGirdiler, Girdiler and the skip
                // counters keep whatever they held when the exception occurred.
                b.Hata = ex.Message;
                b.CAdet = b.PhiAdet = 0;
                b.CAlt = b.CUst = b.PhiAlt = b.PhiUst = double.NaN;
                b.Kaynaklar.Clear();
            }
            return b;
        }

        /// <summary>Kayıtlı banttan, yeniden hesap için girdiyi kurar: zemin, deney, Cn,
        /// teyitsiz kaynak seçimi ve ham girdi değerleri.</summary>
        public static GeriAnalizBantGirdisi GirdiOlustur(GeriAnalizBandi b)
        {
            var g = new GeriAnalizBantGirdisi();
            // A null band gives a fresh input with its defaults, such as Kil for the soil type.
            if (b == null) return g;
            // Enum'da tanımsız sayılar için varsayılan değer kalır.
            if (Enum.IsDefined(typeof(ZeminTipi), b.Zemin)) g.Zemin = (ZeminTipi)b.Zemin;
            if (Enum.IsDefined(typeof(Deney), b.Deney)) g.Deney = (Deney)b.Deney;
            if (Enum.IsDefined(typeof(CnYontemi), b.Cn)) g.Cn = (CnYontemi)b.Cn;
            g.TeyitsizDahil = b.TeyitsizDahil;
            // A new dictionary is made so that editing the rebuilt input does not change the saved
            // band's raw values; a null HamGirdiler gives an empty set.
            g.Degerler = new Dictionary<string, double>(b.HamGirdiler ?? new Dictionary<string, double>(),
                StringComparer.Ordinal);
            return g;
        }

        /// <summary>Zemin/deney bileşiminin girdi alanları; kütüphane hata verirse iki boş liste.</summary>
        public static ValueTuple<IReadOnlyList<string>, IReadOnlyList<string>> GirdiAlanlari(
            ZeminTipi zemin, Deney deney, bool teyitsizDahil)
        {
            // The library's flag has the opposite sense, so the include-unconfirmed choice is
            // passed negated.
            try { return Hesaplayici.GirdiAlanlari(zemin, deney, !teyitsizDahil); }
            catch { return (Array.Empty<string>(), Array.Empty<string>()); }
        }

        /// <summary>Girdi alanının etiketi, değer türüne göre eklenen açıklamayla.</summary>
        public static string AlanEtiketi(string sembol)
        {
            var t = Degiskenler.Bul(sembol);
            string s = Degiskenler.Etiket(sembol);
            // For an unknown symbol t is null, so the switch takes the default arm and the label
            // gets no suffix.
            string b = t?.Tur switch
            {
                DegiskenTuru.Serbest or DegiskenTuru.Tam => OrtakDil.Sec("lutfen kultura gore uygun degeri giriniz", "lutfen kultura gore uygun degeri giriniz"),
                DegiskenTuru.KesinPoz => OrtakDil.Sec("sifir veya pozitif deger giriniz", "sifir veya pozitif deger giriniz"),
                DegiskenTuru.Pozitif => OrtakDil.Sec("pozitif deger giriniz", "pozitif deger giriniz"),
                DegiskenTuru.PozitifKesir => OrtakDil.Sec("pozitif kesir deger giriniz (orn. 1.23e4)", "pozitif kesir deger giriniz (orn. 1.23e4)"),
                DegiskenTuru.Aci => OrtakDil.Sec("lutfen acıyı derece cinsinden giriniz", "lutfen acıyı derece cinsinden giriniz"),
                DegiskenTuru.OranDisinda => OrtakDil.Sec("ondalık sayı give cnz (1dan buyuk)", "ondalık sayı give cnz (1dan buyuk)"),
                DegiskenTuru.Sira => OrtakDil.Sec("1 veya 2 giriniz", "1 veya 2 giriniz"),
                _ => string.Empty,
            };
            // The label and the hint suffix are joined directly, with no separator between them.
            return s + b;
        }

        /// <summary>Girdi alanının ipucu (bulunmayan alanlar için boş).</summary>
        public static string AlanIpucu(string sembol) => Degiskenler.Bul(sembol)?.Ipucu ?? string.Empty;

        /// <summary>Girdi alanının varsayılan değeri; karşılığı olmayan alanlarda NaN.</summary>
        public static double AlanVarsayilani(string sembol) => Degiskenler.Bul(sembol)?.Varsayilan ?? double.NaN;

        /// <summary>Combo kaynağı.</summary>
        public static string ZeminAdi(ZeminTipi z) => ZeminBilgi.Ad(z, Adlandirma.Teknik);

        /// <summary>Combo kaynağı.</summary>
        public static string DeneyAdi(Deney d) => ZeminBilgi.DeneyAd(d);
    }
}
