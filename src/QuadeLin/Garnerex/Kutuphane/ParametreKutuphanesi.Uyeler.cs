/*
 * Working members of the parameter library. They look up sources and records, write a chosen
 * record value into a soil material along with its source, format names, units, values and ranges,
 * derive a suggested value from each record's rule, and check records for consistency. Program
 * builds records from the KOnerisi suggestions and each class's default air-entry value. Birlestir
 * appends the user library read by KullaniciOku, flags user records and attaches verifications.
 * KullaniciYaz saves the user library as indented JSON through an atomic write.
 */
using System.Globalization;
using System.Text;
using System.Text.Json;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Domain;

namespace QuadeLin.Garnerex.Kutuphane
{
    /// <summary>
    /// Parametre kütüphanesi: kaynaklar, kayıtlar (parametre aralıkları) ve kullanıcı doğrulamaları.
    /// Program kütüphanesi koddaki öneri tablolarından kurulur; kullanıcı kütüphanesi kullanıcı
    /// klasöründe JSON olarak saklanır.
    /// </summary>
    public sealed partial class ParametreKutuphanesi
    {
        /// <summary>Program kayıtlarının kaynak kodu.</summary>
        public const string ProgramKaynakKodu = "PRG";

        /// <summary>
        /// These three lists are what JsonSerializer writes and reads. A file that holds null for
        /// one of them leaves it null until KullaniciOku replaces it.
        /// </summary>
        public List<KutuphaneKaynagi> Kaynaklar { get; set; } = new();
        public List<KutuphaneKaydi> Kayitlar { get; set; } = new();
        public List<KutuphaneDogrulamasi> Dogrulamalar { get; set; } = new();

        /// <summary>Kullanıcı kütüphanesinin dosyası.</summary>
        public static string KullaniciDosyasi => Path.Combine(OrtakKullaniciKoku.Conf, "garnerex-kutuphane.json");

        /// <summary>
        /// Codes are compared ordinally, and the first match wins, so duplicate codes resolve to
        /// the earliest entry; Birlestir relies on this by adding program sources first.
        /// </summary>
        public KutuphaneKaynagi? Kaynak(string kod) => Kaynaklar.FirstOrDefault(k => k.Kod == kod);

        /// <summary>Kaydın kaynağının künyesi (tablosuyla); kaynak yoksa kaynak kodu.</summary>
        public string KaynakMetni(KutuphaneKaydi k)
        {
            var kaynak = Kaynak(k.KaynakKodu);
            // Falls back to the bare code when the source is unknown or has a blank citation. For
            // example, citation "X" with Tablo "T2" gives "X, T2", and an unknown code "U1" with
            // no table gives "U1".
            string ad = kaynak is null || string.IsNullOrWhiteSpace(kaynak.Kunye) ? k.KaynakKodu : kaynak.Kunye;
            return string.IsNullOrWhiteSpace(k.Tablo) ? ad : ad + ", " + k.Tablo;
        }

        /// <summary>Kayıttan seçilen değeri malzemeye yazar ve kaynağını kaydeder; hata varsa iletisini döndürür.</summary>
        public string? Uygula(ZeminMalzemesi hedef, KutuphaneKaydi k, double deger)
        {
            // Rejects NaN, infinities and negatives. Zero is accepted for every parameter except
            // K.
            if (double.IsNaN(deger) || double.IsInfinity(deger) || deger < 0 || (deger == 0 && k.Parametre is KutuphaneParametresi.K))
                return OrtakDil.Sec("Geçersiz değer.", "Invalid value.");
            switch (k.Parametre)
            {
                // K sets both Kx and Ky to the same value and also tags the material's own source
                // fields. Every other case sets only its single field, and a parameter with no
                // case sets nothing but still gets a provenance entry below.
                case KutuphaneParametresi.K:
                    hedef.KxMs = deger;
                    hedef.KyMs = deger;
                    hedef.KaynakTuru = KKaynakTuru.Literatur;
                    hedef.Kaynak = KaynakMetni(k);
                    break;
                case KutuphaneParametresi.Sy: hedef.EtkinGozeneklilik = deger; break;
                case KutuphaneParametresi.Ss: hedef.OzgulDepolama1M = deger; break;
                case KutuphaneParametresi.HavaGiris: hedef.HavaGirisKpa = deger; break;
                case KutuphaneParametresi.Es: hedef.EsKpa = deger; break;
            }
            // The entry is keyed by the enum name, so applying the same parameter again replaces
            // the earlier entry.
            hedef.ParametreKaynaklari[k.Parametre.ToString()] = new ParametreKaynagi
            {
                Deger = deger,
                Metin = KaynakMetni(k),
                KayitKodu = k.Kod
            };
            return null;
        }

        /// <summary>
        /// Any parameter without a label falls back to its enum name.
        /// </summary>
        public static string ParametreAdi(KutuphaneParametresi p) => p switch
        {
            KutuphaneParametresi.K => OrtakDil.Sec("Geçirgenlik k", "Permeability k"),
            KutuphaneParametresi.Sy => OrtakDil.Sec("Özgül verim Sy", "Specific yield Sy"),
            KutuphaneParametresi.Ss => OrtakDil.Sec("Özgül depolama Ss", "Specific storage Ss"),
            KutuphaneParametresi.HavaGiris => OrtakDil.Sec("Hava giriş değeri", "Air-entry value"),
            KutuphaneParametresi.Es => OrtakDil.Sec("Sıkışma modülü Es", "Constrained modulus Es"),
            _ => p.ToString()
        };

        /// <summary>
        /// Sy, and any parameter not listed, is shown as dimensionless "-".
        /// </summary>
        public static string Birim(KutuphaneParametresi p) => p switch
        {
            KutuphaneParametresi.K => "m/s",
            KutuphaneParametresi.Ss => "1/m",
            KutuphaneParametresi.HavaGiris => "kPa",
            KutuphaneParametresi.Es => "kPa",
            _ => "-"
        };

        /// <summary>Değeri parametreye uygun biçimde yazar: k ve Ss bilimsel gösterimle, diğerleri ondalıkla.</summary>
        public static string Sayi(double deger, KutuphaneParametresi p)
        {
            // Example: 1.5e-5 for K prints as "1.50E-05", and 12.3456 for Es prints as "12.346".
            // The decimal separator follows OrtakDil.Kultur.
            if (double.IsNaN(deger)) return "—";
            return p is KutuphaneParametresi.K or KutuphaneParametresi.Ss
                ? deger.ToString("0.00E+00", OrtakDil.Kultur)
                : deger.ToString("0.###", OrtakDil.Kultur);
        }

        /// <summary>Malzemenin parametre değeri; tanımsızsa NaN.</summary>
        public static double MalzemeDegeri(ZeminMalzemesi m, KutuphaneParametresi p) => p switch
        {
            KutuphaneParametresi.K => m.KxMs,
            KutuphaneParametresi.Sy => m.EtkinGozeneklilik,
            KutuphaneParametresi.Ss => m.OzgulDepolama1M,
            KutuphaneParametresi.HavaGiris => m.HavaGirisKpa,
            KutuphaneParametresi.Es => m.EsKpa,
            _ => double.NaN
        };

        public static string AralikMetni(KutuphaneKaydi k)
        {
            // Only Alt and Ust are shown. A record with just a typical value prints as "—".
            if (k.Alt is double a && k.Ust is double u) return Sayi(a, k.Parametre) + " – " + Sayi(u, k.Parametre);
            if (k.Alt is double a2) return "≥ " + Sayi(a2, k.Parametre);
            if (k.Ust is double u2) return "≤ " + Sayi(u2, k.Parametre);
            return "—";
        }

        /// <summary>Kaydın öneri kuralına göre önerilen değer; kural için veri yoksa NaN.</summary>
        public static double OnerilenDeger(KutuphaneKaydi k) => k.Oneri switch
        {
            OneriKurali.Tipik => k.Tipik ?? double.NaN,
            OneriKurali.Alt => k.Alt ?? double.NaN,
            OneriKurali.Ust => k.Ust ?? double.NaN,
            OneriKurali.LogOrta => k.Alt is double a && k.Ust is double u && a > 0 && u > 0 ? Math.Sqrt(a * u) : double.NaN,
            _ => k.Alt is double a2 && k.Ust is double u2 ? (a2 + u2) / 2 : k.Tipik ?? double.NaN
        };

        /// <summary>
        /// Program records read "Program" even when a verification is attached. For user records,
        /// the label depends on whether Birlestir linked a verification.
        /// </summary>
        public static string DurumMetni(KutuphaneKaydi k) =>
            !k.Kullanici ? OrtakDil.Sec("Program", "Program")
            : k.Dogrulama != null ? OrtakDil.Sec("Kullanıcı — doğrulandı", "User — verified")
            : OrtakDil.Sec("Kullanıcı", "User");

        /// <summary>Kayıttaki tutarsızlığın iletisi; kayıt tutarlıysa null.</summary>
        public static string? Tutarsizlik(KutuphaneKaydi k)
        {
            // The checks run in order, and the first one that fails supplies the message.
            if (k.Alt is null && k.Ust is null && k.Tipik is null)
                return OrtakDil.Sec("Alt, üst ya da tipik değerden en az biri gerekli.", "At least one of lower, upper or typical is required.");
            // Null entries are skipped; only values that are present must be finite and
            // non-negative.
            foreach (double? d in new[] { k.Alt, k.Ust, k.Tipik })
                if (d is double x && (double.IsNaN(x) || double.IsInfinity(x) || x < 0))
                    return OrtakDil.Sec("Değerler sonlu ve negatif olmayan sayılar olmalı.", "Values must be finite and non-negative.");
            if (k.Alt is double a && k.Ust is double u && a > u)
                return OrtakDil.Sec("Alt değer üst değerden büyük.", "Lower value exceeds upper value.");
            // A typical value is checked only against the bounds that exist.
            if (k.Tipik is double t && ((k.Alt is double a2 && t < a2) || (k.Ust is double u2 && t > u2)))
                return OrtakDil.Sec("Tipik değer aralığın dışında.", "Typical value is outside the range.");
            // This catches rules that lack their inputs. Examples: LogOrta with Alt = 0 gives NaN,
            // as does the Tipik rule without Tipik. LogOrta with 1e-6 and 1e-4 gives 1e-5, which
            // passes.
            if (OnerilenDeger(k) is var o && double.IsNaN(o))
                return OrtakDil.Sec("Öneri kuralı için gerekli değer yok.", "The suggestion rule lacks its value.");
            return null;
        }

        /// <summary>Malzemenin kayıtlı kaynaklarından değeri hâlâ kaynaktakine eşit olanlar.</summary>
        public static IEnumerable<(KutuphaneParametresi Parametre, ParametreKaynagi Kaynak)> GecerliKaynaklar(ZeminMalzemesi malzeme)
            => MalzemeDegerleri(malzeme);

        /// <summary>Program kütüphanesi: sınıfa göre k aralıkları ve hava giriş değerleri (koddaki öneri tablolarından).</summary>
        public static ParametreKutuphanesi Program()
        {
            var kutuphane = new ParametreKutuphanesi();
            kutuphane.Kaynaklar.Add(new KutuphaneKaynagi { Kod = ProgramKaynakKodu, Kunye = OrtakDil.Sec("Program öneri tablosu", "Program suggestion table") });
            // One counter serves all four classes and both record kinds, giving PRG-1, PRG-2 and
            // so on. A record that is not added uses no number, because no++ runs only inside the
            // initializer.
            int no = 1;
            foreach (ZeminSinifi sinif in new[] { ZeminSinifi.Cakil, ZeminSinifi.Kum, ZeminSinifi.Silt, ZeminSinifi.Kil })
            {
                // Every input except the class is passed as NaN.
                KOnerisi.Sonuc oneri = KOnerisi.Oner(sinif, double.NaN, double.NaN, double.NaN, double.NaN);
                // A K record is made only for a valid suggestion, and it uses the log-mean rule
                // over its range.
                if (oneri.Gecerli)
                    kutuphane.Kayitlar.Add(new KutuphaneKaydi
                    {
                        Kod = ProgramKaynakKodu + "-" + no++, KaynakKodu = ProgramKaynakKodu, Tablo = oneri.Kaynak,
                        MalzemeTr = KOnerisi.Ad(sinif), Sinif = sinif, Parametre = KutuphaneParametresi.K,
                        Alt = oneri.KMinMs, Ust = oneri.KMaxMs, Tipik = oneri.KOneriMs, Oneri = OneriKurali.LogOrta
                    });
                double havaGiris = ZeminMalzemesi.VarsayilanHavaGirisiKpa(sinif);
                // An air-entry record is added only when the class default is positive; it
                // suggests that typical value.
                if (havaGiris > 0)
                    kutuphane.Kayitlar.Add(new KutuphaneKaydi
                    {
                        Kod = ProgramKaynakKodu + "-" + no++, KaynakKodu = ProgramKaynakKodu,
                        MalzemeTr = KOnerisi.Ad(sinif), Sinif = sinif, Parametre = KutuphaneParametresi.HavaGiris,
                        Tipik = havaGiris, Oneri = OneriKurali.Tipik
                    });
            }
            return kutuphane;
        }

        /// <summary>Program ve kullanıcı kütüphanelerini birleştirir; kullanıcı kayıtları işaretlenir, doğrulamalar bağlanır.</summary>
        public static ParametreKutuphanesi Birlestir(ParametreKutuphanesi program, ParametreKutuphanesi kullanici)
        {
            var sonuc = new ParametreKutuphanesi();
            sonuc.Kaynaklar.AddRange(program.Kaynaklar);
            // A user source whose code already appears is skipped, so a program source with the
            // same code takes precedence.
            sonuc.Kaynaklar.AddRange(kullanici.Kaynaklar.Where(k => sonuc.Kaynak(k.Kod) is null));
            // Program records come first in the merged list, followed by user records.
            foreach (var k in program.Kayitlar) { k.Kullanici = false; sonuc.Kayitlar.Add(k); }
            foreach (var k in kullanici.Kayitlar) { k.Kullanici = true; sonuc.Kayitlar.Add(k); }
            sonuc.Dogrulamalar.AddRange(kullanici.Dogrulamalar);
            // Each record gets the last verification whose code matches, or null. Program records
            // can also pick up verifications from the user file.
            foreach (var k in sonuc.Kayitlar)
                k.Dogrulama = sonuc.Dogrulamalar.LastOrDefault(d => d.KayitKodu == k.Kod);
            return sonuc;
        }

        /// <summary>Kullanıcı kayıtları için kullanılmamış bir kod.</summary>
        public static string YeniKullaniciKodu(ParametreKutuphanesi kullanici)
        {
            // The search starts at the record count plus one and steps up until the code is free.
            // Example: records K1 and K3 give a count of 2, so K3 is tried first, found taken, and
            // K4 is returned.
            int no = kullanici.Kayitlar.Count + 1;
            while (kullanici.Kayitlar.Any(k => k.Kod == "K" + no.ToString(CultureInfo.InvariantCulture))) no++;
            return "K" + no.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Kullanıcı kütüphanesini okur; dosya yoksa boş kütüphane, okunamazsa boş kütüphane ve hata iletisi.</summary>
        public static (ParametreKutuphanesi Kutuphane, string? Hata) KullaniciOku(string? yol = null)
        {
            yol ??= KullaniciDosyasi;
            // A missing file is not an error; it yields an empty library.
            if (!File.Exists(yol)) return (new ParametreKutuphanesi(), null);
            try
            {
                // A file whose JSON is the literal null also yields an empty library.
                var okunan = JsonSerializer.Deserialize<ParametreKutuphanesi>(File.ReadAllText(yol, Encoding.UTF8)) ?? new ParametreKutuphanesi();
                okunan.Kaynaklar ??= new(); okunan.Kayitlar ??= new(); okunan.Dogrulamalar ??= new();
                return (okunan, null);
            }
            catch (Exception ex) when (ex is JsonException or IOException or UnauthorizedAccessException)
            {
                // Only JSON, I/O and access failures land here; any other exception reaches the
                // caller.
                return (new ParametreKutuphanesi(), ex.Message);
            }
        }

        /// <summary>Kullanıcı kütüphanesini yazar.</summary>
        public static (bool Basarili, string Mesaj) KullaniciYaz(ParametreKutuphanesi kullanici, string? yol = null)
        {
            yol ??= KullaniciDosyasi;
            try
            {
                // The target folder is created first, so a fresh user profile can be written to.
                Directory.CreateDirectory(Path.GetDirectoryName(yol)!);
                string metin = JsonSerializer.Serialize(kullanici, new JsonSerializerOptions { WriteIndented = true });
                OrtakGuvenliDosya.AtomikYaz(yol, metin, new UTF8Encoding(false));
                // On success, the message holds the path that was written.
                return (true, yol);
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                return (false, ex.Message);
            }
        }
    }
}
