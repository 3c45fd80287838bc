using System.Buffers.Binary;
using System.IO.Compression;
using System.Text;

namespace KazikTemelleri.Cizim;

/// <summary>
/// Ham RGB tampondan PNG üreten, harici paket gerektirmeyen statik sınıf. Tarayıcı
/// satırları sıkıştırılmamış (store) deflate bloklarıyla zlib akışına sarılır;
/// parçalar tablolu CRC-32 ile imzalanır.
/// </summary>
public static class PngYazici
{
    /// <summary>
    /// Builds an 8-bit truecolor PNG from a row-major RGB buffer. Bytes beyond genislik × yukseklik
    /// × 3 are ignored.
    /// </summary>
    public static byte[] Uret(int genislik, int yukseklik, byte[] rgb)
    {
        if (genislik <= 0 || yukseklik <= 0)
        {
            throw new ArgumentException("PNG boyutları (genişlik/yükseklik) pozitif olmalıdır.");
        }

        // For example, a 4×2 image needs at least 24 bytes.
        if (rgb.Length < genislik * yukseklik * 3)
        {
            throw new ArgumentException("RGB tamponu (genişlik × yükseklik × 3) bayttan kısa.");
        }

        // Satır başına bir filtre baytı (0), sonra her tarayıcı satırı için RGB baytları.
        byte[] ozetlenmemis = new byte[yukseklik * (1 + genislik * 3)];
        // Each output row is 1 + genislik × 3 bytes. With width 4 the stride is 13, so row 1's
        // filter byte sits at 13 and its pixels start at 14.
        for (int satir = 0; satir < yukseklik; satir++)
        {
            ozetlenmemis[satir * (1 + genislik * 3)] = 0; // filtre tipi 0 = yok
            Array.Copy(rgb, satir * genislik * 3, ozetlenmemis, satir * (1 + genislik * 3) + 1, genislik * 3);
        }

        using var cikti = new MemoryStream();
        // This fixed 8-byte signature must come first or decoders reject the file.
        cikti.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }); // PNG imzası

        // IHDR must be the first chunk and is always 13 bytes long.
        using (var ihdr = new MemoryStream())
        {
            Int32Yaz(ihdr, genislik);
            Int32Yaz(ihdr, yukseklik);
            ihdr.WriteByte(8); // bit/örnek
            ihdr.WriteByte(2); // renk tipi: RGB (truecolor)
            ihdr.WriteByte(0); // sıkıştırma: deflate
            ihdr.WriteByte(0); // filtre metodu: uyarlanabilir (biz filtre 0 kullanıyoruz)
            ihdr.WriteByte(0); // girişme: yok
            ParcaYaz(cikti, "IHDR", ihdr.ToArray());
        }

        // All pixel data goes into one IDAT. IEND has no data and must be the last chunk.
        ParcaYaz(cikti, "IDAT", ZlibSar(ozetlenmemis));
        ParcaYaz(cikti, "IEND", Array.Empty<byte>());
        return cikti.ToArray();
    }

    /// <summary>32 bitlik tamsayıyı büyük-endyen yazar.</summary>
    private static void Int32Yaz(Stream dis, int deger)
    {
        dis.WriteByte((byte)(deger >> 24));
        dis.WriteByte((byte)(deger >> 16));
        dis.WriteByte((byte)(deger >> 8));
        dis.WriteByte((byte)deger);
    }

    /// <summary>Bir PNG parçası yazar (uzunluk + 4 baytlık ad + veri + CRC-32).</summary>
    private static void ParcaYaz(Stream cikti, string ad, byte[] veri)
    {
        Int32Yaz(cikti, veri.Length);
        byte[] addBaytlari = Encoding.ASCII.GetBytes(ad);
        cikti.Write(addBaytlari);
        cikti.Write(veri);

        // The CRC covers the chunk type and the data, but not the length field.
        uint crc = Crc32(addBaytlari, veri);
        // The cast keeps all 32 bits, because Int32Yaz only shifts and truncates to bytes.
        Int32Yaz(cikti, (int)crc);
    }

    // zlib sarmalı: 0x78 0x01 başlığı, sıkıştırılmamış (store) deflate blokları ve Adler-32 sonu.
    private static byte[] ZlibSar(byte[] baytlar)
    {
        using var cikti = new MemoryStream();
        // In 0x78 0x01, 0x78 is deflate with a 32K window. 0x7801 = 30721 = 31 × 991, which passes
        // the zlib header divisibility check.
        cikti.WriteByte(0x78);
        cikti.WriteByte(0x01);

        // En çok 65 535 baytlık bloklar; her blok başlığı BFINAL/BTYPE, LEN ve NLEN içerir.
        int kalan = baytlar.Length;
        int dizin = 0;
        // Deflate needs at least one block with BFINAL set. Empty input therefore gets a stored
        // block with LEN 0 and NLEN 0xFFFF.
        if (kalan == 0)
        {
            // Boş veri için tek, boş ve son store bloğu.
            cikti.WriteByte(0x01);
            cikti.WriteByte(0x00);
            cikti.WriteByte(0x00);
            cikti.WriteByte(0xFF);
            cikti.WriteByte(0xFF);
        }

        while (kalan > 0)
        {
            // A stored block holds at most 65,535 bytes. For example, 150,000 bytes become blocks
            // of 65,535, 65,535 and 18,930, and only the last is marked final.
            int blok = Math.Min(0xFFFF, kalan);
            bool son = blok == kalan;
            cikti.WriteByte((byte)(son ? 0x01 : 0x00)); // BFINAL + BTYPE=00 (store)

            // LEN ve NLEN (küçük-endyen)
            cikti.WriteByte((byte)(blok & 0xFF));
            cikti.WriteByte((byte)((blok >> 8) & 0xFF));
            // NLEN is the one's complement of LEN: LEN 0x0010 gives NLEN 0xFFEF.
            cikti.WriteByte((byte)((~blok) & 0xFF));
            cikti.WriteByte((byte)(((~blok) >> 8) & 0xFF));
            cikti.Write(baytlar, dizin, blok);
            dizin += blok;
            kalan -= blok;
        }

        // zlib Adler-32 sonu (büyük-endyen)
        uint adler = Adler32(baytlar);
        cikti.WriteByte((byte)((adler >> 24) & 0xFF));
        cikti.WriteByte((byte)((adler >> 16) & 0xFF));
        cikti.WriteByte((byte)((adler >> 8) & 0xFF));
        cikti.WriteByte((byte)(adler & 0xFF));
        return cikti.ToArray();
    }

    private static uint[]? _crcTablosu;

    /// <summary>PNG CRC-32: parçalar üzerinde, ilk kullanımda kurulan 256 girdilik tabloyla yansıtmalı CRC-32.</summary>
    private static uint Crc32(params byte[][] parcalar)
    {
        // The table is built once, on first use, from the reflected polynomial 0xEDB88320.
        _crcTablosu ??= Enumerable.Range(0, 256).Select(n =>
        {
            uint c = (uint)n;
            for (int k = 0; k < 8; k++)
            {
                c = (c & 1u) != 0u ? (0xEDB88320u ^ (c >> 1)) : (c >> 1);
            }

            return c;
        }).ToArray();

        // All-ones start and final XOR. Chaining the parts equals one CRC over their
        // concatenation.
        uint crc = 0xFFFFFFFFu;
        foreach (byte[] parca in parcalar)
        {
            foreach (byte bayt in parca)
            {
                crc = _crcTablosu[(int)((crc ^ bayt) & 0xFF)] ^ (crc >> 8);
            }
        }

        return crc ^ 0xFFFFFFFFu;
    }

    /// <summary>RFC 1950 Adler-32.</summary>
    private static uint Adler32(byte[] baytlar)
    {
        const uint ModAdler = 65521;
        uint s1 = 1, s2 = 0;
        foreach (byte bayt in baytlar)
        {
            // Reducing after every byte keeps s1 and s2 below 65521, so the uint never overflows.
            // Empty input gives 1.
            s1 = (s1 + bayt) % ModAdler;
            s2 = (s2 + s1) % ModAdler;
        }

        return (s2 << 16) | s1;
    }
}
