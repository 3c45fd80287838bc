/*
 * Turns project data into save text and writes it to disk without risking the existing file, and
 * keeps large or repeated content small inside that text. GuvenliYaz writes a temporary file,
 * checks its byte size, reads it back, checks it with MetniDogrula and compares it with what was
 * written. Only after all of that does it move the file onto the target, keeping a backup. The
 * JSON converters compress long strings and objects into prefixed GZip+Base64 blocks and write
 * repeated embedded images as key references; the image helpers encode and shrink pictures before
 * embedding. HesapKutugu keeps the user's chosen report sections as a sorted list inside the
 * project's report settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using QuadeLin.Ortak;

namespace BrireVio.Models
{
    /// <summary>
    /// ProjectData .Geos kayıt boru hattı:
    ///  - Sıkıştırılmış metin blokları (GZip + Base64)
    ///  - BOM'suz UTF-8 + temp yaz/geri oku/doğrula/Replace
    /// </summary>
    public static class GeosKayit
    {
        /// <summary>Kayıt için kullanılan JSON ayarları.</summary>
        public static readonly JsonSerializerOptions JsonAyarlari = new()
        {
            WriteIndented = false,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
        };

        /// <summary>
        /// Geri okuma sınavı: metnin gerçekten açıldığını, şema ve temel bölümlerin tam
        /// olduğunu doğrular. Sorunlu metin için neden; her şey yolundaysa null döner.
        /// </summary>
        public static string? MetniDogrula(string metin, int beklenenSema = 36)
        {
            // metin boş mu?
            if (string.IsNullOrWhiteSpace(metin))
                return D("kayıt dosyası boş", "save file is empty");
            // Any exception thrown while deserializing becomes a reason string carrying the
            // exception message, so the method reports a problem instead of throwing.
            try
            {
                // açılıyor mu?
                var geri = System.Text.Json.JsonSerializer.Deserialize<ProjectData>(metin, JsonAyarlari);
                // Deserialize returns null for the JSON literal null, so text that is just "null"
                // fails here rather than passing as an empty project.
                if (geri is null)
                    return D("kayıt içeriği okunamadı", "save content could not be read");
                // şema tam mı?
                if (geri.SchemaVersion != beklenenSema)
                    return string.Format(D("şema sürümü hatalı ({0}, beklenen {1})", "wrong schema version ({0}, expected {1})"), geri.SchemaVersion, beklenenSema);
                // temel bölümler duruyor mu?
                if (geri.Site is null || geri.Report is null) return D("kayıtta temel bölümler eksik", "basic sections missing in the save");
                // A null result is the success signal; callers treat any non-null string as the
                // reason the text was rejected.
                return null;
            }
            catch (Exception ex) { return D("kayıt geri okunamadı", "save could not be read back") + ": " + ex.Message; }
        }

        /// <summary>
        /// Sınav kancası: geçici dosya yazıldıktan sonra dosya yoluyla çağrılır.
        /// </summary>
        internal static Action<string>? TmpYazildiSinavKancasi { get; set; }

        /// <summary>
        /// BOM'suz UTF-8 yaz → geri oku → doğrula → yedekle → atomik değiştir.
        /// Yazma/doğrulama başarısızsa hedef DOKUNULMAZ, sebep döner.
        /// </summary>
        public static bool GuvenliYaz(string hedef, string json, out string? sebep)
        {
            sebep = null;
            // Both side files sit next to the target with a suffix added, so "proje.geos" uses
            // "proje.geos.tmp" and "proje.geos.bak" in the same folder, and a replace or move
            // stays on one volume.
            string tmp = hedef + ".tmp";
            string bak = hedef + ".bak";
            // The false argument means no byte order mark. The size check below relies on this:
            // GetByteCount does not count a preamble, so a file written with a BOM would be three
            // bytes longer and every save would fail.
            var utf8 = new UTF8Encoding(false);

            try
            {
                // 1) UTF-8 BOM'suz yaz
                QuadeLin.Ortak.OrtakDosyaYaz.Metin(tmp, json, utf8);
                // The hook runs after the temporary file exists but before any check. Code that
                // sets it can read or change the file and so reach the failure branches below.
                TmpYazildiSinavKancasi?.Invoke(tmp);

                // 2) boyutunu gerçek dosyadan doğrula
                var gercekBoyut = new FileInfo(tmp);
                long beklenenBayt = utf8.GetByteCount(json);
                // A missing or zero-length file is reported first; otherwise the length must match
                // exactly. For the 9-character text {"a":"ş"}, GetByteCount gives 10 bytes because
                // ş takes two bytes in UTF-8, so 10 is the only length accepted.
                if (!gercekBoyut.Exists || gercekBoyut.Length <= 0)
                    sebep = D("geçici kayıt dosyası boş yazıldı", "temporary save file was written empty");
                else if (gercekBoyut.Length != beklenenBayt)
                    sebep = string.Format(D("geçici kayıt dosyası eksik yazıldı ({0} / {1} bayt)", "temporary save file is incomplete ({0} / {1} bytes)"), gercekBoyut.Length, beklenenBayt);

                // 3) geri oku + şema + asgari bütünlük
                if (sebep is null)
                {
                    // Reading back uses the same BOM-less encoding, so the text compared below is
                    // what a later load would see.
                    string geri = File.ReadAllText(tmp, utf8);
                    // Checks the schema against the default expected value and confirms the Site
                    // and Report sections.
                    sebep = MetniDogrula(geri);
                    // An ordinal comparison catches any change in the round trip, even when the
                    // changed text would still parse and pass validation.
                    if (sebep is null && !string.Equals(geri, json, StringComparison.Ordinal))
                        sebep = D("geri okunan içerik yazılanla aynı değil", "content read back differs from what was written");
                }

                // Every failed check ends here before the target is touched; only the temporary
                // file is removed.
                if (sebep is not null)
                {
                    TmpSil(tmp);
                    return false; // hedef dosyaya dokunulmaz
                }

                // 4) yedek + atomik değiştir
                if (File.Exists(hedef))
                {
                    // File.Replace swaps the files and keeps the old target as the .bak file; the
                    // true argument ignores metadata merge errors.
                    try
                    {
                        QuadeLin.Ortak.OrtakDosyaYaz.Calistir(hedef, h => File.Replace(tmp, h, bak, true));
                    }
                    catch (Exception ex) when (ex is PlatformNotSupportedException || (File.Exists(tmp) && File.Exists(hedef)))
                    {
                        // Reached only when Replace is unsupported, or when it failed while both
                        // files still exist. Here the target is copied over any old backup and the
                        // temporary file is moved onto it. If Replace failed after consuming the
                        // temporary file, the filter does not match and the outer catch reports
                        // the error.
                        QuadeLin.Ortak.OrtakDosyaYaz.Kopyala(hedef, bak, true);
                        QuadeLin.Ortak.OrtakDosyaYaz.Tasi(tmp, hedef);
                    }
                }
                else QuadeLin.Ortak.OrtakDosyaYaz.Calistir(hedef, h => File.Move(tmp, h));
                // Reached after a successful replace, fallback copy and move, or a plain move when
                // no target existed.
                return true;
            }
            catch (Exception ex)
            {
                // Keeps a reason that was already set; otherwise the exception message becomes the
                // reason.
                sebep ??= ex.Message;
                // Removes any leftover temporary file. The target may already have been replaced
                // if the failure came late in the last step.
                TmpSil(tmp);
                return false;
            }
        }

        /// <summary>
        /// Returns one of the two message texts, chosen by OrtakDil.Sec; every user-facing reason
        /// in this class goes through it.
        /// </summary>
        private static string D(string tr, string en) => QuadeLin.Ortak.OrtakDil.Sec(tr, en);

        /// <summary>
        /// Deletion errors are swallowed so that cleanup never hides the failure being reported.
        /// </summary>
        private static void TmpSil(string tmp) { try { if (File.Exists(tmp)) File.Delete(tmp); } catch { } }

        /// <summary>
        /// Marks a string as a compressed block; BlokAc decodes only text that starts with this
        /// exact, case-sensitive prefix.
        /// </summary>
        public const string BlokDamgasi = "GPZ1:";
        /// <summary>
        /// Strings under 2048 characters stay as plain text, because compression overhead is not
        /// worth it below this size.
        /// </summary>
        public const int SikistirmaEsigiKarakter = 2 * 1024;
        /// <summary>
        /// 512 MiB, or 536,870,912 bytes, caps the decompressed size so that a small crafted block
        /// cannot expand without limit.
        /// </summary>
        public const long EnBuyukAcikBlokBayt = 512L * 1024 * 1024; // GZip patlamasına sınır

        /// <summary>Uzun metni "GPZ1:" önekiyle; kısa metni olduğu gibi döndürür.</summary>
        public static string BlokSikistir(string metin)
        {
            // Null becomes an empty string, and empty or short text is returned unchanged, so the
            // output is never null.
            if (string.IsNullOrEmpty(metin) || metin.Length < SikistirmaEsigiKarakter)
                return metin ?? string.Empty;
            // Text that already carries the prefix is not compressed a second time.
            if (metin.StartsWith(BlokDamgasi, StringComparison.Ordinal)) return metin;
            byte[] ham = Encoding.UTF8.GetBytes(metin);
            using var cikti = new MemoryStream();
            // leaveOpen keeps the MemoryStream usable after the GZip stream is disposed. Disposing
            // is what writes the final compressed block, so ToArray must come after the using
            // block ends.
            using (var gz = new GZipStream(cikti, CompressionLevel.Optimal, leaveOpen: true))
                gz.Write(ham, 0, ham.Length);
            // The result is the prefix plus Base64 text, whose length is 4 * ceil(compressed bytes
            // / 3); for example, 1500 compressed bytes give 2000 characters plus the
            // five-character prefix.
            return BlokDamgasi + Convert.ToBase64String(cikti.ToArray());
        }

        /// <summary>Damgalıysa GZip+Base64'ü çözer; değilse olduğu gibi döndürür.</summary>
        public static string BlokAc(string metin)
        {
            // Null and empty inputs give an empty string, in the same way as BlokSikistir.
            if (string.IsNullOrEmpty(metin)) return metin ?? string.Empty;
            // Text without the prefix is returned as is, so older or short values saved as plain
            // text still load.
            if (!metin.StartsWith(BlokDamgasi, StringComparison.Ordinal)) return metin;
            try
            {
                // The range slice drops the prefix before Base64 decoding; invalid Base64 throws
                // FormatException, which is caught below.
                using var giris = new MemoryStream(Convert.FromBase64String(metin[BlokDamgasi.Length..]), writable: false);
                using var gz = new GZipStream(giris, CompressionMode.Decompress);
                using var cikti = new MemoryStream();
                // Decompresses in chunks, so the size limit can be checked while the output grows
                // instead of after it.
                byte[] arabellek = new byte[81920];
                int okunan;
                while ((okunan = gz.Read(arabellek, 0, arabellek.Length)) > 0)
                {
                    cikti.Write(arabellek, 0, okunan);
                    // The check runs after each chunk, so the output can pass the cap by up to one
                    // buffer (81,920 bytes) before the exception is thrown.
                    if (cikti.Length > EnBuyukAcikBlokBayt)
                        throw new InvalidDataException("Sıkıştırılmış modül bloğu çok büyük.");
                }
                // GetBuffer avoids copying the whole array; only the first Length bytes are valid,
                // because the buffer can be larger than the data.
                return Encoding.UTF8.GetString(cikti.GetBuffer(), 0, (int)cikti.Length);
            }
            catch (Exception ex) when (ex is FormatException or InvalidDataException or IOException)
            {
                // Decoding, GZip and stream errors all become InvalidDataException, which the
                // converters turn into JsonException.
                throw new InvalidDataException("Sıkıştırılmış modül bloğu açılamadı: " + ex.Message, ex);
            }
        }
    }

    /// <summary>Metin alanını sıkıştırılmış blok olarak yazan/okuyan JsonConverter.</summary>
    public sealed class SikistirilmisBlokConverter : System.Text.Json.Serialization.JsonConverter<string>
    {
        /// <summary>
        /// HandleNull lets Read see JSON null tokens and lets Write receive null values, instead of
        /// the serializer handling them on its own.
        /// </summary>
        public override bool HandleNull => true;

        public override string Read(ref System.Text.Json.Utf8JsonReader reader, System.Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
        {
            // A JSON null loads as an empty string, so this field is never null after
            // deserialization.
            if (reader.TokenType == System.Text.Json.JsonTokenType.Null) return string.Empty;
            if (reader.TokenType != System.Text.Json.JsonTokenType.String)
                throw new System.Text.Json.JsonException("Modül bloğu metin olmalı.");
            // Plain strings pass through BlokAc unchanged, and prefixed ones are decompressed.
            try { return GeosKayit.BlokAc(reader.GetString()!); }
            catch (System.IO.InvalidDataException ex) { throw new System.Text.Json.JsonException(ex.Message, ex); }
        }

        /// <summary>
        /// A null value is written as an empty string, because BlokSikistir maps null to empty.
        /// </summary>
        public override void Write(System.Text.Json.Utf8JsonWriter writer, string value, System.Text.Json.JsonSerializerOptions options)
            => writer.WriteStringValue(GeosKayit.BlokSikistir(value));
    }

    /// <summary>Büyük nesne alanlarını sıkıştırılmış blok olarak yazan/okuyan JsonConverter.</summary>
    public sealed class SikistirilmisNesneConverter<T> : System.Text.Json.Serialization.JsonConverter<T> where T : class
    {
        /// <summary>
        /// Objects whose JSON is at least 16384 characters are stored as a compressed string. This
        /// is far above the 2048-character block threshold, so BlokSikistir always compresses them.
        /// </summary>
        public const int EsikKarakter = 16 * 1024;

        public override T? Read(ref System.Text.Json.Utf8JsonReader reader, System.Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
        {
            // A string token means the object was saved as a block; an unprefixed string passes
            // through BlokAc unchanged and is then parsed as JSON.
            if (reader.TokenType == System.Text.Json.JsonTokenType.String)
            {
                string json;
                try
                {
                    json = GeosKayit.BlokAc(reader.GetString()!);
                }
                catch (System.IO.InvalidDataException ex) { throw new System.Text.Json.JsonException(ex.Message, ex); }
                // An empty or whitespace block loads as null rather than causing a parse error.
                return string.IsNullOrWhiteSpace(json) ? null : System.Text.Json.JsonSerializer.Deserialize<T>(json, options);
            }
            // Any other token is an object written inline and is read directly, so files with and
            // without compression both load.
            return System.Text.Json.JsonSerializer.Deserialize<T>(ref reader, options);
        }

        public override void Write(System.Text.Json.Utf8JsonWriter writer, T? value, System.Text.Json.JsonSerializerOptions options)
        {
            // The value is serialized to text first, because its length decides between inline and
            // compressed output; a null value gives "null".
            string json = System.Text.Json.JsonSerializer.Serialize(value, options);
            if (json.Length < EsikKarakter)
            {
                // The raw JSON comes from the serializer, so the true argument skips validating it
                // again.
                writer.WriteRawValue(json, true);
                return;
            }
            // Large objects become one string token, which Read recognizes by its String token
            // type.
            writer.WriteStringValue(GeosKayit.BlokSikistir(json));
        }
    }

    /// <summary>Gömülü görsel listesi: aynı içerikli kopya yerine anahtar başvurusu yazılır.</summary>
    public sealed class GomuluGorselListesiConverter : System.Text.Json.Serialization.JsonConverter<System.Collections.Generic.List<GomuluGorsel>>
    {
        /// <summary>
        /// Name of the extra JSON property that a duplicate image carries; its value is the Anahtar
        /// of the first image with the same content.
        /// </summary>
        public const string AyniIcerikAlani = "AyniIcerik";

        public override System.Collections.Generic.List<GomuluGorsel>? Read(
            ref System.Text.Json.Utf8JsonReader reader,
            System.Type typeToConvert,
            System.Text.Json.JsonSerializerOptions options)
        {
            // Only an array token is accepted; a JSON null or an object here is an error.
            if (reader.TokenType != System.Text.Json.JsonTokenType.StartArray)
                throw new System.Text.Json.JsonException(QuadeLin.Ortak.OrtakDil.Sec("Gömülü resim listesi dizi olmalı.", "Embedded image list must be an array."));

            // The whole array is parsed before any item is resolved, so a reference can point to
            // an image that comes later in the list.
            using var doc = System.Text.Json.JsonDocument.ParseValue(ref reader);
            var sonuc = new System.Collections.Generic.List<GomuluGorsel>();
            var kopyalar = new System.Collections.Generic.List<(GomuluGorsel Oge, string Kaynak)>();
            foreach (var eleman in doc.RootElement.EnumerateArray())
            {
                // Each element is deserialized with the same options, so the extra AyniIcerik
                // property is read only from the raw element below.
                var oge = eleman.Deserialize<GomuluGorsel>(options);
                if (oge is null)
                {
                    // Null entries are kept as nulls, so positions in the loaded list match the
                    // saved array.
                    sonuc.Add(null!);
                    continue;
                }

                // An item is treated as a copy only if it carries a string AyniIcerik and has no
                // content of its own; an item that has both keeps its own content.
                if (eleman.ValueKind == System.Text.Json.JsonValueKind.Object
                    && eleman.TryGetProperty(AyniIcerikAlani, out var kaynak)
                    && kaynak.ValueKind == System.Text.Json.JsonValueKind.String
                    && string.IsNullOrEmpty(oge.Icerik))
                {
                    kopyalar.Add((oge, kaynak.GetString() ?? string.Empty));
                }
                sonuc.Add(oge);
            }

            // The second pass runs once all items exist. Example: A (Anahtar "a", content X) and B
            // (Icerik "", AyniIcerik "a") end with B.Icerik set to X.
            foreach (var (oge, kaynak) in kopyalar)
            {
                // Takes the first other item with that exact key and non-empty content; if none
                // exists, the copy keeps its empty content.
                var icerikKaynagi = sonuc.FirstOrDefault(x =>
                    x is not null
                    && !ReferenceEquals(x, oge)
                    && string.Equals(x.Anahtar, kaynak, StringComparison.Ordinal)
                    && !string.IsNullOrEmpty(x.Icerik));
                if (icerikKaynagi is not null) oge.Icerik = icerikKaynagi.Icerik;
            }
            return sonuc;
        }

        public override void Write(
            System.Text.Json.Utf8JsonWriter writer,
            System.Collections.Generic.List<GomuluGorsel>? value,
            System.Text.Json.JsonSerializerOptions options)
        {
            writer.WriteStartArray();
            // Maps each content string to the key of the first item that carried it; the ordinal
            // comparer compares the full Base64 text exactly.
            var ilkIcerikSahibi = new System.Collections.Generic.Dictionary<string, string>(System.StringComparer.Ordinal);
            foreach (var oge in value ?? new())
            {
                if (oge is null)
                {
                    writer.WriteNullValue();
                    continue;
                }

                string icerik = oge.Icerik ?? string.Empty;
                // Only keyed items with content take part. A later item whose content matches an
                // earlier owner is written as a reference instead of a full copy.
                if (icerik.Length > 0 && !string.IsNullOrEmpty(oge.Anahtar) && ilkIcerikSahibi.TryGetValue(icerik, out var sahipAnahtar))
                {
                    // The item is turned into a mutable node so that Icerik can be blanked and
                    // AyniIcerik added; if the result is not a JSON object, the full item is
                    // written below instead.
                    if (System.Text.Json.JsonSerializer.SerializeToNode(oge, options) is System.Text.Json.Nodes.JsonObject nesne)
                    {
                        nesne["Icerik"] = string.Empty;
                        nesne[AyniIcerikAlani] = sahipAnahtar;
                        nesne.WriteTo(writer, options);
                        continue;
                    }
                }

                // TryAdd keeps the first owner, so every later duplicate points to the same item,
                // which is written in full.
                if (icerik.Length > 0 && !string.IsNullOrEmpty(oge.Anahtar))
                    ilkIcerikSahibi.TryAdd(icerik, oge.Anahtar);
                System.Text.Json.JsonSerializer.Serialize(writer, oge, options);
            }
            writer.WriteEndArray();
        }
    }

    /// <summary>Sismik blok JsonConverter: okurken metni olduğu gibi alır, yazarken bloğu yeniler (son sonuç önbellekte tutulur).</summary>
    public sealed class SismikBlokConverter : System.Text.Json.Serialization.JsonConverter<string>
    {
        /// <summary>
        /// The lock and the two cached fields are static, so all converter instances on all threads
        /// share one cache entry.
        /// </summary>
        private static readonly object Kilit = new();
        private static string? _sonGirdi;
        private static string? _sonCikti;

        public override bool HandleNull => true;

        public override string Read(ref System.Text.Json.Utf8JsonReader reader, System.Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
        {
            // A JSON null loads as an empty string, in the same way as the block converter.
            if (reader.TokenType == System.Text.Json.JsonTokenType.Null) return string.Empty;
            if (reader.TokenType != System.Text.Json.JsonTokenType.String)
                throw new System.Text.Json.JsonException(QuadeLin.Ortak.OrtakDil.Sec("Sismik bloğu metin olmalı.", "Seismic block must be text."));
            // Reading does not transform the text; Donustur applies only when writing.
            return reader.GetString() ?? string.Empty;
        }

        public override void Write(System.Text.Json.Utf8JsonWriter writer, string value, System.Text.Json.JsonSerializerOptions options)
            => writer.WriteStringValue(Donustur(value));

        public static string Donustur(string value)
        {
            // Null and empty values skip the cache and come back as an empty string.
            if (string.IsNullOrEmpty(value)) return value ?? string.Empty;
            lock (Kilit)
            {
                // The cache matches by reference, so only the exact same string instance is a hit;
                // an equal string in a different instance is processed again.
                if (ReferenceEquals(value, _sonGirdi) && _sonCikti is not null)
                    return _sonCikti;
            }

            // Yenile runs outside the lock, so two threads can both process the value; the one
            // that stores its result last keeps the cache entry.
            string cikti = QuadeLin.Ortak.OrtakSismikBlok.Yenile(value);
            lock (Kilit)
            {
                // Input and output are stored together under the lock, so a reader never sees one
                // without the other.
                _sonGirdi = value;
                _sonCikti = cikti;
            }
            return cikti;
        }
    }

    /// <summary>Gömülü görsel.</summary>
    public sealed class GomuluGorsel
    {
        public string Anahtar { get; set; } = string.Empty;
        public string DosyaAdi { get; set; } = string.Empty;
        /// <summary>
        /// Base64 text of the embedded bytes; the list converter may write it empty and restore it
        /// from another item.
        /// </summary>
        public string Icerik { get; set; } = string.Empty;
        /// <summary>
        /// Length of the embedded raw bytes, not of the Base64 text; ToplamBayt uses it to estimate
        /// size when Icerik is empty.
        /// </summary>
        public long Bayt { get; set; }
        public bool Sikistirildi { get; set; }
    }

    /// <summary>Görsel sıkıştırma sonucu.</summary>
    public sealed class GorselSikistirmaSonucu
    {
        /// <summary>JPEG üretildi mi. False ise görsel olduğu gibi kullanılır.</summary>
        public bool Sikistirildi { get; set; }

        /// <summary>Çıkışın JPEG baytı (sıkıştırılmadıysa giriş baytı).</summary>
        public byte[] Veri { get; set; } = System.Array.Empty<byte>();

        /// <summary>Çıkışın önerilen dosya adı (uzantı .jpg). Sıkıştırılmadıysa giriş adı.</summary>
        public string DosyaAdi { get; set; } = string.Empty;

        /// <summary>Kullanılan JPEG kalitesi (85..75, 5'er 5'er indirilerek).</summary>
        public int Kalite { get; set; }

        /// <summary>Kullanılan en uzun kenar (piksel). Sıkıştırılmadıysa 0.</summary>
        public int EnUzunKenar { get; set; }

        /// <summary>Teşhis için deneme sırası: (kalite, en uzun kenar, çıkış baytı).</summary>
        public System.Collections.Generic.List<(int Kalite, int EnUzunKenar, int Bayt)> Adimlar { get; } = new();
    }

    /// <summary>
    /// Gömülü görsel hesabı: Base64 uzunluğu = 4 * ceil(ham/3).
    /// </summary>
    public static class GorselGomme
    {
        /// <summary>Gömülü görsel toplamı (Base64 karakter) bu değeri aşarsa uyarı verilir.</summary>
        public const long UyariBayt = 15L * 1024 * 1024;

        // 15 – 20 MB arasında Uyarı, 20 MB üstünde Sınır
        public const long SinirBayt = 20L * 1024 * 1024;

        /// <summary>
        /// These defaults reach the resizer only; without a resizer the image is embedded
        /// unchanged.
        /// </summary>
        public const int VarsayilanEnUzunKenar = 2000;
        public const int VarsayilanJpegKalite = 85;

        /// <summary>
        /// Görseli (küçültücü verildiyse küçültüp) Base64 olarak gömer.
        /// Küçültücü yoksa / başarısızsa görsel orjinal halinde gömülür.
        /// </summary>
        public static GomuluGorsel Gom(
            byte[] icerik,
            string dosyaAdi,
            string anahtar,
            IResimKucultucu kucultucu = null,
            int enUzunKenar = VarsayilanEnUzunKenar,
            int jpegKalite = VarsayilanJpegKalite)
        {
            // A null byte array is rejected; an empty array is accepted and embeds an empty
            // string.
            if (icerik is null) throw new System.ArgumentNullException(nameof(icerik));
            // A blank file name becomes "resim" so that the stored item always has a name.
            string ad = string.IsNullOrWhiteSpace(dosyaAdi) ? "resim" : dosyaAdi;
            byte[] sonIcerik = icerik;
            if (kucultucu is not null)
            {
                try
                {
                    // The resizer may return a new name through the out value, such as one with a
                    // different extension, which is used only when it is not blank.
                    byte[] kucuk = kucultucu.Kucult(icerik, ad, enUzunKenar, jpegKalite, out string yeniAd);
                    // A null or empty result leaves the original bytes and name in place.
                    if (kucuk is not null && kucuk.Length > 0)
                    {
                        sonIcerik = kucuk;
                        if (!string.IsNullOrWhiteSpace(yeniAd)) ad = yeniAd;
                    }
                }
                catch
                {
                    // Bozuk görsel işlemi düşürmesin; orjinal gömülür.
                    sonIcerik = icerik;
                }
            }
            // Bayt and Icerik describe the same bytes, so the Base64 length equals 4 * ceil(Bayt /
            // 3).
            return new GomuluGorsel
            {
                Anahtar = anahtar ?? string.Empty,
                DosyaAdi = ad,
                Icerik = System.Convert.ToBase64String(sonIcerik),
                Bayt = sonIcerik.Length,
            };
        }

        /// <summary>Gömülü görseli tekrar ham baytlara açar (Word'e yazdırmak için). Bozuksa boş döner.</summary>
        public static byte[] Coz(GomuluGorsel g)
        {
            // Null items and empty content both give an empty array rather than an exception.
            if (g is null || string.IsNullOrEmpty(g.Icerik)) return System.Array.Empty<byte>();
            // Text that is not valid Base64 also gives an empty array, so callers cannot tell
            // broken data from missing data.
            try { return System.Convert.FromBase64String(g.Icerik); }
            catch { return System.Array.Empty<byte>(); }
        }

        /// <summary>Gömülü görsellerin toplam Base64 karakter sayısı.</summary>
        public static long ToplamBayt(System.Collections.Generic.IEnumerable<GomuluGorsel> gorseller)
        {
            // A null sequence totals zero.
            if (gorseller is null) return 0;
            long t = 0;
            foreach (var g in gorseller)
                if (g is not null) t += g.Icerik.Length > 0 ? g.Icerik.Length : Base64Boyutu(g.Bayt);
            return t;
        }

        /// <summary>4 * ceil(ham / 3); içerik boşsa ham bayttan kestirilen Base64 uzunluğu.</summary>
        public static long Base64Boyutu(long hamBayt) => hamBayt <= 0 ? 0 : 4L * ((hamBayt + 2) / 3);

        public static GorselSinirDurumu SinirDurumu(long toplam)
        {
            // Both checks are strict: exactly 15 MiB is Uygun, 15,728,641 is Uyari, and anything
            // above 20,971,520 is Asildi.
            if (toplam > SinirBayt) return GorselSinirDurumu.Asildi;
            if (toplam > UyariBayt) return GorselSinirDurumu.Uyari;
            return GorselSinirDurumu.Uygun;
        }
    }

    /// <summary>Büyük görselleri JPEG'e çevirip kalite ve çözünürlüğü adım adım düşürerek hedef boyuta indirir.</summary>
    public static class GorselSikistirma
    {
        /// <summary>
        /// Inputs of 307,200 bytes or less are returned untouched, without encoding.
        /// </summary>
        public const int DokunmaEsigiBayt = 300 * 1024;
        /// <summary>
        /// The loops stop once an attempt is 1,048,576 bytes or smaller.
        /// </summary>
        public const int HedefBayt = 1 * 1024 * 1024;
        public const int BaslangicKalite = 85;
        public const int EnDusukKalite = 75;
        public const int KaliteAdimi = 5;
        public const double CozunurlukCarpani = 0.9;

        /// <summary>En uzun kenarın sıkıştırma için varsayılan alt sınırı.</summary>
        public const int VarsayilanEnUzunKenarAltSiniri = 1600;
        /// <summary>
        /// Shared, settable default for the minimum edge, used only when Sikistir gets no altSinir.
        /// </summary>
        public static int EnUzunKenarAltSiniri { get; set; } = 1600;

        /// <summary>
        /// Returns the original bytes and name whenever no encoding is done or the JPEG is not
        /// smaller; Adimlar records every encoding attempt.
        /// </summary>
        public static GorselSikistirmaSonucu Sikistir(byte[] girdi, string dosyaAdi, IResimKodlayici kodlayici, int? altSinir = null)
        {
            if (kodlayici is null) throw new System.ArgumentNullException(nameof(kodlayici));
            string ad = string.IsNullOrWhiteSpace(dosyaAdi) ? "resim" : dosyaAdi;
            // The result starts as the untouched input, so every early return hands back the
            // original.
            var sonuc = new GorselSikistirmaSonucu { Veri = girdi ?? System.Array.Empty<byte>(), DosyaAdi = ad };
            if (girdi is null || girdi.Length <= DokunmaEsigiBayt) return sonuc;

            var boyut = kodlayici.Boyut(girdi);
            // If the size cannot be read, no JPEG attempt is made.
            if (boyut is null) return sonuc;

            // The minimum edge is never below 400 pixels, whatever value is passed or stored.
            int altSinirKenar = System.Math.Max(400, altSinir ?? EnUzunKenarAltSiniri);
            // The longer of the two reported dimensions is the starting edge, so the first attempt
            // keeps full resolution.
            int kenar = System.Math.Max(boyut.Value.Item1, boyut.Value.Item2);
            int kalite = BaslangicKalite;

            // The local function reads the current kenar and kalite and logs each attempt; a null
            // encoder result is logged as 0 bytes and ends both loops.
            byte[] Dene()
            {
                var x = kodlayici.Jpeg(girdi, kenar, kalite);
                sonuc.Adimlar.Add((kalite, kenar, x?.Length ?? 0));
                return x ?? System.Array.Empty<byte>();
            }

            byte[] cikti = Dene();
            // Quality drops from 85 to 80 to 75 at full size, at most three attempts in all.
            while (cikti.Length > HedefBayt && kalite > EnDusukKalite)
            {
                kalite = System.Math.Max(EnDusukKalite, kalite - KaliteAdimi);
                cikti = Dene();
            }
            // Only then is the edge cut by 10% each step while quality stays 75. From 4000 with a
            // 1600 minimum: 3600, 3240, 2916, 2624, 2361, 2124, 1911, 1719, then 1600.
            while (cikti.Length > HedefBayt && kenar > altSinirKenar)
            {
                kenar = System.Math.Max(altSinirKenar, (int)System.Math.Floor(kenar * CozunurlukCarpani));
                cikti = Dene();
            }

            // These three fields are set before the size comparison, so they record the last
            // attempt even when the original bytes are returned.
            sonuc.Sikistirildi = true;
            sonuc.Kalite = kalite;
            sonuc.EnUzunKenar = kenar;

            // jpeg daha kötü çıkarsa orjinal korunur
            if (cikti.Length == 0 || cikti.Length >= girdi.Length) return sonuc;

            sonuc.Veri = cikti;
            // Only the extension changes: "foto.png" becomes "foto.jpg".
            sonuc.DosyaAdi = System.IO.Path.GetFileNameWithoutExtension(ad) + ".jpg";
            return sonuc;
        }
    }

    /// <summary>Kullanıcının seçtiği hesap bölümlerinin defteri. Sondaja bağlı bölümler
    /// `id@sondaj` anahtarıyla, diğerleri düz id ile tutulur.</summary>
    public static class HesapKutugu
    {
        /// <summary>
        /// Module ids use the "MODUL:" prefix; every method here treats that prefix as gated even
        /// though these ids are not in Kapili.
        /// </summary>
        public const string ModulKazik = "MODUL:KAZIK";
        public const string ModulIksa = "MODUL:IKSA";
        public const string ModulRenvefen = "MODUL:RENVEFEN";
        public const string ModulZeminIyilestirme = "MODUL:ZI";
        public const string ModulSismik = "MODUL:SISMIK";
        public const string ModulDayanma = "MODUL:DAYANMA";

        /// <summary>
        /// Section ids that need a user mark before they appear in the report; the comparison
        /// ignores case.
        /// </summary>
        private static readonly System.Collections.Generic.HashSet<string> Kapili =
            new(System.StringComparer.OrdinalIgnoreCase)
            {
                "8.3", "8.3.1", "8.3.2", "8.3.3",
                "9.1.1.1.1", "9.1.1.1.2", "9.1.1.1.3", "9.1.1.1.4", "9.1.1.1.5",
                "9.1.1.1.6", "9.1.1.1.7", "9.1.1.2.1",
                "9.1.1.3.2", "9.1.1.3.3", "9.1.1.3.4", "9.1.1.3.5", "9.1.1.3.6",
                "9.1.1.3.7", "9.1.1.3.8",
                "9.1.1.4", "9.1.1.5", "9.1.1.6", "9.1.2",
                "8.3.4", "9.1.1.1.8", "9.1.1.3.9"
            };

        /// <summary>Sondaja bağlı bölümler.</summary>
        private static readonly System.Collections.Generic.HashSet<string> SondajBazli =
            new(System.StringComparer.OrdinalIgnoreCase)
            {
                "8.1", "8.3", "8.3.1", "8.3.2", "8.3.3",
                "9.1.1.1.1", "9.1.1.1.6", "9.1.1.3.2", "9.1.1.3.4", "9.1.1.5"
            };

        /// <summary>Modül analizlerine bağlı bölümler.</summary>
        public static readonly string[] ModulAnalizleri = new[] {
            "9.1.1.1.2", "9.1.1.3.3", "9.1.1.1.3", "9.1.1.1.4", "9.1.1.1.5",
            "9.1.1.1.7", "9.1.1.1.6", "9.1.1.3.4", "9.1.1.6", "8.3.2",
            "8.3.3", "9.1.1.3.8", "8.3.4", "9.1.1.1.8", "9.1.1.3.9",
        };

        /// <summary>SPT bölümlerinin sondaj için işaretli olup olmadığı.</summary>
        public static (bool tasimaGucu, bool aniOturma) SptIzni(ProjectData project, string sondaj)
            => (IsaretliMi(project, sondaj, "9.1.1.1.6"),
                IsaretliMi(project, sondaj, "9.1.1.3.4"));

        /// <summary>Bölüm kapısı var mı?</summary>
        public static bool KapisiVar(string bolumId) => Kapili.Contains(bolumId);

        /// <summary>Bölüm anahtarı sondaja göre ayrışıyor mu?</summary>
        public static bool SondajKapsamli(string bolumId) => SondajBazli.Contains(bolumId);

        /// <summary>Hesap kutucuğu anahtarı: sondaja bağlı bölümlerde `@sondaj`, diğerlerinde düz id.</summary>
        public static string Anahtar(string bolumId, string sondaj)
            => SondajKapsamli(bolumId) && !string.IsNullOrWhiteSpace(sondaj)
                ? $"{bolumId}@{sondaj.Trim()}"
                : bolumId;

        /// <summary>
        /// Creates Report and the list when missing, so even IsaretliMi can add these empty objects
        /// to the project.
        /// </summary>
        private static System.Collections.Generic.List<string> Kutuk(ProjectData project)
            => (project.Report ??= new ReportConfiguration()).KullaniciHesaplari ??= new System.Collections.Generic.List<string>();

        /// <summary>Bölümleri sondaj anahtarıyla işaretle (sondaja bağlı olmayan bölümler düz id).</summary>
        public static void Isaretle(ProjectData project, string sondaj, params string[] bolumIdleri)
        {
            // Passes false, so the module freshness stamp is not marked as refreshed.
            IsaretleIc(project, sondaj, false, bolumIdleri);
        }

        /// <summary>İşaretle ve modül güncelliğini yenilenmiş olarak damgala.</summary>
        public static void IsaretleYenile(ProjectData project, string sondaj, params string[] bolumIdleri)
        {
            // Same as Isaretle but passes true, so ModulGuncellik records the module as refreshed.
            IsaretleIc(project, sondaj, true, bolumIdleri);
        }

        private static void IsaretleIc(ProjectData project, string sondaj, bool yenile, string[] bolumIdleri)
        {
            var liste = Kutuk(project);
            // The set removes case-only duplicates that may already be in the stored list.
            var set = new System.Collections.Generic.HashSet<string>(liste, System.StringComparer.OrdinalIgnoreCase);
            foreach (var bolumId in bolumIdleri)
            {
                // Blank ids are skipped without error.
                if (string.IsNullOrWhiteSpace(bolumId)) continue;
                // Ungated ids are ignored entirely. For example, "8.1" is borehole-based but not
                // gated, so marking it adds nothing.
                if (KapisiVar(bolumId) || bolumId.StartsWith("MODUL:", System.StringComparison.Ordinal))
                {
                    set.Add(Anahtar(bolumId, sondaj));
                    // The stamp is written for each gated id, even when its key was already in the
                    // list.
                    ModulGuncellik.Damgala(project, sondaj, bolumId, yenile);
                }
            }
            // When nothing new was added, the stored list is left as it is, including its current
            // order.
            if (set.Count == liste.Count) return;
            // A new list sorted by ordinal comparison replaces the old one.
            project.Report.KullaniciHesaplari = set.OrderBy(x => x, System.StringComparer.Ordinal).ToList();
        }

        /// <summary>Bölüm rapora çıkacak mı? Kapısız bölümler her zaman; CPT bölümleri varlıklarına göre;
        /// diğerleri kullanıcı işaretine göre.</summary>
        public static bool IsaretliMi(ProjectData project, string sondaj, string bolumId)
        {
            // Sections outside the gate always appear, so unknown ids count as marked.
            if (!KapisiVar(bolumId) && !bolumId.StartsWith("MODUL:", System.StringComparison.Ordinal)) return true;
            // CPT sections depend only on whether their data exists; user marks are ignored.
            if (CptRaporBolumleri.CptBolumuMu(bolumId)) return CptRaporBolumleri.BolumVar(project, bolumId);
            // Section 8.3 also appears whenever 8.3.4 has CPT data, with or without a mark.
            if (bolumId == "8.3" && CptRaporBolumleri.BolumVar(project, "8.3.4")) return true;
            var liste = Kutuk(project);
            if (liste.Count == 0) return false;
            // Looks for the borehole key first, such as "8.3@SK-2".
            if (System.Linq.Enumerable.Contains(liste, Anahtar(bolumId, sondaj), System.StringComparer.OrdinalIgnoreCase)) return true;
            if (!SondajKapsamli(bolumId)) return false;
            // A plain id also counts for borehole-based sections, so a stored "8.3" marks 8.3 for
            // every borehole; EskiDosyayiGocur writes lists in this plain form.
            return System.Linq.Enumerable.Contains(liste, bolumId, System.StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Kullanıcı yanlış işareti söküyor: hem `id@sondaj` anahtarı hem eski şekil çıkarılır.</summary>
        public static void Kaldir(ProjectData project, string sondaj, params string[] bolumIdleri)
        {
            var liste = Kutuk(project);
            // An empty list has nothing to remove, so the freshness records are not touched
            // either.
            if (liste.Count == 0) return;
            var set = new System.Collections.Generic.HashSet<string>(liste, System.StringComparer.OrdinalIgnoreCase);
            foreach (var bolumId in bolumIdleri)
            {
                set.Remove(Anahtar(bolumId, sondaj));
                // The plain id is removed as well, which unmarks a borehole-based section for
                // every borehole that relied on the plain entry.
                set.Remove(bolumId);
                ModulGuncellik.Sil(project, sondaj, bolumId);
            }
            // The list is rewritten and sorted even when nothing was removed.
            project.Report.KullaniciHesaplari = set.OrderBy(x => x, System.StringComparer.Ordinal).ToList();
        }

        /// <summary>Sondaj silindi: o sondaja ait işaretler defterden düşer. Geçiş kuralı yine korunur:
        /// sondajsız bırakılan düz işaretler sondaja bağlı bölümlerde varsayılan sayılır (IsaretliMi)</summary>
        public static void SondajiTemizle(ProjectData project, string sondaj)
        {
            var liste = Kutuk(project);
            // A blank borehole name does nothing, because the "@" suffix alone would match every
            // keyed entry.
            if (liste.Count == 0 || string.IsNullOrWhiteSpace(sondaj)) return;
            // Entries ending in "@SK-1" (compared without case) are dropped; plain ids stay.
            var son = "@" + sondaj.Trim();
            project.Report.KullaniciHesaplari = liste
                .Where(x => !x.EndsWith(son, System.StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>Eski dosya: kullanıcı hesap defteri boşsa seçili bölümlerden kapılı olanlar deftere aktarılır.</summary>
        public static int EskiDosyayiGocur(ProjectData project)
        {
            // Makes sure Report exists before its lists are read.
            project.Report ??= new ReportConfiguration();
            var kullanici = project.Report.KullaniciHesaplari;
            // An existing non-empty list means migration already happened or the user has marks,
            // so nothing changes.
            if (kullanici is { Count: > 0 }) return 0;
            var son = project.Report.SelectedSections;
            if (son is not { Count: > 0 }) return 0;
            var t = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
            // Only gated ids are copied, in plain form without a borehole suffix; ids with the
            // "MODUL:" prefix are not in Kapili and are left out.
            foreach (var x in son)
                if (KapisiVar(x)) t.Add(x);
            project.Report.KullaniciHesaplari = t.OrderBy(x => x, System.StringComparer.Ordinal).ToList();
            // Returns how many ids were moved; zero also means nothing needed moving.
            return t.Count;
        }
    }
}
