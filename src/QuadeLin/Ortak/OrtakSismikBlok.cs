using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Buffers.Text;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.Json;

namespace QuadeLin.Ortak
{
    /// <summary>
    /// 2B sismik sayı dizilerini rapor JSON'ında sıkıştırılmış bir blok olarak taşır.
    /// Yeterince uzun, yalnız kayan noktalı sayılardan oluşan diziler kayıpsız ikili koda çevrilir.
    /// </summary>
    public static class OrtakSismikBlok
    {
        /// <summary>
        /// Stored blocks are recognised by these exact prefixes. Damga1 means packed arrays then
        /// gzip, and Damga2 means plain gzip. If either text changes, Ac returns old blocks as bare
        /// JSON.
        /// </summary>
        public const string Damga1 = "GPSISMIK1:";
        public const string Damga2 = "GPSISMIK2:";
        public const string DiziOneki = "gpf64d1:";
        /// <summary>
        /// An array with 63 numbers stays plain JSON, and so does an empty array.
        /// </summary>
        public const int EnAzEleman = 64;
        /// <summary>
        /// 1 GiB cap on the decompressed text of one block.
        /// </summary>
        public const long EnBuyukAcikBayt = 1L << 30;

        /// <summary>
        /// The depth limit applies to reading and writing alike. A deeper document throws, and Yaz
        /// then falls back to plain gzip.
        /// </summary>
        private static readonly JsonReaderOptions OkumaAyari = new() { MaxDepth = 256 };
        private static readonly JsonWriterOptions YazmaAyari = new() { Indented = false, MaxDepth = 256 };

        public static string Yaz(string json)
        {
            // Boş girdi doğrudan düz sıkıştırılır.
            if (string.IsNullOrEmpty(json)) return Damga2 + GzipBase64(json ?? string.Empty);

            try
            {
                var paketli = Paketle(json, out var n);
                if (paketli != null && n > 0)
                {
                    var p2 = Damga1 + GzipBase64(paketli);
                    // The packed form is used only if opening it gives the same tokens as the
                    // input; otherwise the plain block is written.
                    if (AyniIcerik(json, Ac(p2))) return p2;
                }
            }
            catch { /* ayrıştırma sorunu olursa düz sıkıştırmaya düşülür */ }
            return Damga2 + GzipBase64(json);
        }

        /// <summary>
        /// Bloğu JSON metnine çözer. Her iki sürüm de kabul edilir.
        /// Bozuk bir blok için öngörülebilir tür fırlatılır (InvalidDataException) – kimse geçersiz
        /// hesabı normal sanmasın diye sessiz yutmayız.
        /// </summary>
        public static string Ac(string? metin)
        {
            if (string.IsNullOrWhiteSpace(metin)) return string.Empty;
            string k = metin.Trim();
            try
            {
                if (k.StartsWith(Damga1, StringComparison.Ordinal))
                    return Genislet(GzipAc(k[Damga1.Length..]));
                if (k.StartsWith(Damga2, StringComparison.Ordinal))
                    return GzipAc(k[Damga2.Length..]);
            }
            catch (Exception e) when (
                e is FormatException || e is InvalidDataException || e is IOException || e is JsonException)
            {
                throw new InvalidDataException(OrtakDil.Sec("Bozuk rapor bloğu: ", "Corrupt report block: ") + e.Message, e);
            }
            // Text that has neither prefix is returned trimmed, without being parsed.
            return k; // çıplak JSON (geriye dönük uyumluluk)
        }

        /// <summary>
        /// Mevcut düz sıkıştırılmış bloğu paketleme ile yeniden kurar.
        /// Sonuç orijinalden küçük ve aynı içerikteyse onu verir; aksi hâlde blok aynen iade edilir.
        /// </summary>
        public static string Yenile(string? blok)
        {
            if (string.IsNullOrWhiteSpace(blok)) return blok ?? string.Empty;
            string k = blok.Trim();
            // Only plain gzip blocks are rebuilt. Packed blocks and bare JSON come back as the
            // untrimmed input.
            if (!k.StartsWith(Damga2, StringComparison.Ordinal)) return blok;
            try
            {
                var json = Ac(k);
                var pk = Paketle(json, out int n);
                if (pk == null || n == 0) return blok;
                var y = Damga1 + GzipBase64(pk);
                // Both lengths are base64 text, so the packed form has to win after encoding and
                // also pass the round-trip check.
                return y.Length < k.Length && AyniIcerik(json, Ac(y)) ? y : blok;
            }
            catch { return blok; }
        }

        // ---- Paketleme ------------------------------------------------------------------------

        /// <summary>
        /// JSON metninde, yalnız kayan noktalı sayılardan oluşan ve alt sınıra ulaşan dizileri
        /// önekli dizgiye çevirir. Dizi dışındaki hiçbir belirteç değiştirilmez.
        /// Null dönerse (girdide önekli dizgi var) çağıran düz sıkıştırmaya düşer.
        /// </summary>
        public static string? Paketle(string json, out int paketlenen)
        {
            paketlenen = 0;
            byte[] girdi = Encoding.UTF8.GetBytes(json);
            var r = new Utf8JsonReader(girdi, OkumaAyari);
            // The starting capacity assumes that packing shrinks the text; the buffer still grows
            // if it does not.
            var tampon = new ArrayBufferWriter<byte>(girdi.Length / 2 + 1024);
            using (var w = new Utf8JsonWriter(tampon, YazmaAyari))
            {
                var sayilar = new System.Collections.Generic.List<double>(4096);
                while (r.Read())
                {
                    switch (r.TokenType)
                    {
                        case JsonTokenType.StartArray:
                            // DiziyiOku either consumes the whole array or leaves the reader on
                            // its StartArray.
                            if (DiziyiOku(ref r, sayilar))
                            {
                                w.WriteStringValue(DiziOneki + Kodla(sayilar.ToArray()));
                                paketlenen++;
                            }
                            else w.WriteStartArray();   // dizi paketlenmez: elemanları tek tek kopyalanır
                            break;
                        case JsonTokenType.String:
                            // Girdide zaten önekli bir dizgi varsa açılışta dizi sanılırdı; paketleme yapılmaz.
                            string s = r.GetString() ?? string.Empty;
                            if (s.StartsWith(DiziOneki, StringComparison.Ordinal))
                                return null;
                            w.WriteStringValue(s);
                            break;
                        default:
                            Kopyala(ref r, w);
                            break;
                    }
                }
                w.Flush();
            }
            return Encoding.UTF8.GetString(tampon.WrittenSpan);
        }

        /// <summary>
        /// Dizi başlangıcı okunmuş haldeyken tüm dizi – yalnız standart yazımlı sonlu sayılardan
        /// oluşuyor ve en az <see cref="EnAzEleman"/> eleman taşıyorsa – listede toplanır.
        /// Dönüş: true = okuyucu dizinin sonuna ilerledi; false = konum aynen kaldı.
        /// </summary>
        private static bool DiziyiOku(ref Utf8JsonReader r, System.Collections.Generic.List<double> sayilar)
        {
            // Utf8JsonReader is a struct, so this copy saves the position and assigning it back
            // rewinds.
            Utf8JsonReader deneme = r;
            sayilar.Clear();
            while (r.Read())
            {
                if (r.TokenType == JsonTokenType.EndArray)
                {
                    if (sayilar.Count < EnAzEleman) break;   // eşiğin altındaki dizi düz kalır
                    return true;
                }
                // A nested array, string, null, non-finite value or non-canonical number text
                // stops packing for this array.
                if (r.TokenType != JsonTokenType.Number || r.HasValueSequence
                    || !r.TryGetDouble(out double x) || !double.IsFinite(x) || !StandartYazim(x, r.ValueSpan))
                    break;
                sayilar.Add(x);
            }
            r = deneme;   // başarısız: çağıran dizinin StartArray'ını aynen yayar
            return false;
        }

        /// <summary>Okuma noktasındaki belirteci anlamı değişmeden çıktıya yazar.</summary>
        private static void Kopyala(ref Utf8JsonReader r, Utf8JsonWriter w)
        {
            switch (r.TokenType)
            {
                case JsonTokenType.StartObject: w.WriteStartObject(); break;
                case JsonTokenType.EndObject: w.WriteEndObject(); break;
                case JsonTokenType.StartArray: w.WriteStartArray(); break;
                case JsonTokenType.EndArray: w.WriteEndArray(); break;
                case JsonTokenType.PropertyName: w.WritePropertyName(r.GetString() ?? string.Empty); break;
                case JsonTokenType.String: w.WriteStringValue(r.GetString()); break;
                case JsonTokenType.Number:
                    // Sayının özgün baytları aynen yazılır.
                    w.WriteRawValue(r.HasValueSequence ? r.ValueSequence.ToArray() : r.ValueSpan.ToArray(), skipInputValidation: true);
                    break;
                case JsonTokenType.True: w.WriteBooleanValue(true); break;
                case JsonTokenType.False: w.WriteBooleanValue(false); break;
                case JsonTokenType.Null: w.WriteNullValue(); break;
                case JsonTokenType.Comment: break;   // yorumlar düşürülür
                default: throw new JsonException(OrtakDil.Sec("İşlenmeyen JSON belirteci: ", "Unsupported JSON token: ") + r.TokenType);
            }
        }

        /// <summary>
        /// Sayının ham metni, değerin varsayılan biçimle üretilmiş metniyle baytı baytına aynı mı?
        /// Değilse dizi paketlenmez; paketlense açılışta farklı gösterimle yazılırdı
        /// (ör. "0.000001" yerine "1E-06").
        /// </summary>
        private static bool StandartYazim(double x, ReadOnlySpan<byte> ham)
        {
            Span<byte> b = stackalloc byte[64];
            // For example, "1.50" or "1e3" is not packed, because the formatter writes "1.5" and
            // "1000".
            return Utf8Formatter.TryFormat(x, b, out int yazilan)
                && b[..yazilan].SequenceEqual(ham);
        }

        private static string Genislet(string json)
        {
            byte[] girdi = Encoding.UTF8.GetBytes(json);
            var r = new Utf8JsonReader(girdi, OkumaAyari);
            // Expanded arrays are longer than their base64 form, so the starting capacity is
            // larger here than in Paketle.
            var tampon = new ArrayBufferWriter<byte>(girdi.Length * 2 + 1024);
            using (var w = new Utf8JsonWriter(tampon, YazmaAyari))
            {
                while (r.Read())
                {
                    if (r.TokenType == JsonTokenType.String)
                    {
                        string s = r.GetString() ?? string.Empty;
                        if (s.StartsWith(DiziOneki, StringComparison.Ordinal))
                        {
                            w.WriteStartArray();
                            // Bad base64 or a bad length throws FormatException or
                            // InvalidDataException, which Ac wraps.
                            foreach (double x in Coz(s[DiziOneki.Length..]))
                                w.WriteNumberValue(x);
                            w.WriteEndArray();
                            continue;
                        }
                        w.WriteStringValue(s);
                    }
                    else
                    {
                        Kopyala(ref r, w);
                    }
                }
                w.Flush();
            }
            return Encoding.UTF8.GetString(tampon.WrittenSpan);
        }

        /// <summary>
        /// double dizisi → base64. Bit düzeyinde kayıpsız.
        /// Ardışık değerlerin bit farkı alınır ve baytlar düzleme göre dizilir (önce tüm farkların
        /// 0. baytları, sonra 1. baytları ...) ki sıkıştırıcı benzer baytları art arda görsün.
        /// </summary>
        public static string Kodla(double[] sayilar)
        {
            int n = sayilar.Length;
            byte[] ham = new byte[n * 8];
            ulong onceki = 0;
            for (int i = 0; i < n; i++)
            {
                ulong bitler = unchecked((ulong)BitConverter.DoubleToInt64Bits(sayilar[i]));
                // The first difference equals the raw bits, because onceki starts at 0. Repeated
                // values give eight zero bytes.
                ulong fark = bitler - onceki;   // taşma modüler sarılır
                onceki = bitler;
                for (int b = 0; b < 8; b++)
                    ham[b * n + i] = (byte)(fark >> (8 * b));
            }
            return Convert.ToBase64String(ham);
        }

        public static double[] Coz(string base64)
        {
            byte[] ham = Convert.FromBase64String(base64);
            // Each value takes 8 bytes, so a 12-byte payload is rejected.
            if (ham.Length % 8 != 0)
                throw new InvalidDataException(
                    OrtakDil.Sec("Sismik dizi bloğu bozuk.", "Seismic array block is corrupt."));
            int n = ham.Length / 8;
            double[] degerler = new double[n];
            ulong onceki = 0;
            for (int i = 0; i < n; i++)
            {
                ulong fark = 0;
                for (int b = 0; b < 8; b++)
                    fark |= (ulong)ham[b * n + i] << (8 * b);
                // kodlamadaki modüler farkın tersi
                onceki += fark;
                degerler[i] = BitConverter.Int64BitsToDouble(unchecked((long)onceki));
            }
            return degerler;
        }

        // ---- Sınama yardımcıları --------------------------------------------------------------

        /// <summary>
        /// İki JSON belgesi aynı içerikte mi? Belirteç dizileri karşılaştırılır; yorumlar yok
        /// sayılır, sayılar ise baytı baytına karşılaştırılır
        /// (sayısal değeri aynı fakat yazımı farklı durumları –"1.0" ile "1"– yakalamak için).
        /// </summary>
        public static bool AyniIcerik(string a, string b)
        {
            try
            {
                var ra = new Utf8JsonReader(Encoding.UTF8.GetBytes(a), OkumaAyari);
                var rb = new Utf8JsonReader(Encoding.UTF8.GetBytes(b), OkumaAyari);
                while (true)
                {
                    bool oku1 = ra.Read(), oku2 = rb.Read();
                    // One document ended before the other.
                    if (oku1 != oku2) return false;
                    if (!oku1) return true;
                    if (ra.TokenType != rb.TokenType) return false;
                    switch (ra.TokenType)
                    {
                        case JsonTokenType.PropertyName:
                        case JsonTokenType.String:
                            if (!string.Equals(ra.GetString(), rb.GetString(), StringComparison.Ordinal)) return false;
                            break;
                        case JsonTokenType.Number:
                            // Numbers are compared by their text, not by value. A value sequence
                            // counts as unequal.
                            if (ra.HasValueSequence || rb.HasValueSequence
                                || !ra.ValueSpan.SequenceEqual(rb.ValueSpan)) return false;
                            break;
                        case JsonTokenType.Comment:
                            break;
                    }
                }
            }
            catch { return false; }
        }

        // ---- Temel gidişler -------------------------------------------------------------------

        private static string GzipBase64(string metin, CompressionLevel duzey = CompressionLevel.Optimal)
        {
            byte[] ham = Encoding.UTF8.GetBytes(metin);
            using var bs = new MemoryStream();
            // The gzip stream is disposed before the buffer is read, so its trailer is written.
            // leaveOpen keeps bs usable.
            using (var gz = new GZipStream(bs, duzey, leaveOpen: true))
                gz.Write(ham, 0, ham.Length);
            // GetBuffer can be longer than the data written, so the length limits the slice.
            return Convert.ToBase64String(bs.GetBuffer(), 0, (int)bs.Length);
        }

        private static string GzipAc(string base64)
        {
            using var bs = new MemoryStream(Convert.FromBase64String(base64), writable: false);
            using var gz = new GZipStream(bs, CompressionMode.Decompress);
            using var cs = new MemoryStream();
            var tampon = new byte[81920];
            int n;
            while ((n = gz.Read(tampon, 0, tampon.Length)) > 0)
            {
                cs.Write(tampon, 0, n);
                // This is checked after each chunk, so the size can pass the limit by up to one 80
                // KiB chunk before it throws.
                if (cs.Length > EnBuyukAcikBayt)
                    throw new InvalidDataException(
                        OrtakDil.Sec("Rapor bloğu normalden çok büyük bir belleğe dönüyor.",
                                     "The report block expands to an unusually large memory."));
            }
            return Encoding.UTF8.GetString(cs.GetBuffer(), 0, (int)cs.Length);
        }
    }
}
