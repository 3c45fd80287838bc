/*
 * Turns a row-major RGB byte buffer into a complete PNG image in memory. Uret prefixes each row
 * with a filter byte, then writes the signature, a header chunk, one image-data chunk built by
 * Zlib, and an empty closing chunk. Zlib stores the data in uncompressed deflate blocks and
 * appends an Adler32 checksum, while Chunk frames every chunk with a big-endian length and a Crc32
 * over type and data. Crc32 builds its lookup table on first use and keeps it in a static field
 * shared by later calls.
 */
using System.IO.Compression;


namespace QuadeLin.Garnerex.Cizim;

/// <summary>
/// Yüzen renk haritasını bağımlılıksız PNG'ye çevirir (RGB, sıkıştırılmamış bloklu deflate +
/// standart adler32/crc32; tüm ayıklayıcılar okur).
/// </summary>
public static class PngYazici
{
    public static byte[] Uret(int genislik, int yukseklik, byte[] rgb)
    {
        if (genislik <= 0 || yukseklik <= 0)
            throw new ArgumentException(uj.wa.SW());
        // Three bytes per pixel are required; any bytes beyond width*height*3 are ignored.
        if (rgb.Length < genislik * yukseklik * 3)
            throw new ArgumentException(uj.wa.Sw());

        // Ham görüntü: her satır 1 filtre baytı (0) + 3*genislik.
        var ham = new byte[yukseklik * (1 + genislik * 3)];
        // Each row gets a leading filter byte 0 (no filtering); for width 2 a row is 7 bytes, so
        // row s starts at s*7 and its pixels at s*7+1.
        for (int s = 0; s < yukseklik; s++)
        {
            ham[s * (1 + genislik * 3)] = 0;
            Array.Copy(rgb, s * genislik * 3, ham, s * (1 + genislik * 3) + 1, genislik * 3);
        }

        using var cikis = new MemoryStream();
        cikis.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        using (var baslik = new MemoryStream())
        {
            Yaz(baslik, genislik);
            Yaz(baslik, yukseklik);
            // Header body in PNG order: width, height, 8 bits per channel, colour type 2
            // (truecolour), then zero compression, filter and interlace methods.
            baslik.WriteByte(8);   // derinlik
            baslik.WriteByte(2);   // RGB
            baslik.WriteByte(0);
            baslik.WriteByte(0);
            baslik.WriteByte(0);
            Chunk(cikis, uj.wa.BK(), baslik.ToArray());
        }
        Chunk(cikis, uj.wa.Bk(), Zlib(ham));
        Chunk(cikis, uj.wa.BL(), Array.Empty<byte>());
        return cikis.ToArray();
    }

    private static void Yaz(Stream s, int v)
    {
        s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16));
        s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
    }

    private static void Chunk(Stream s, string tip, byte[] veri)
    {
        Yaz(s, veri.Length);
        var tipB = System.Text.Encoding.ASCII.GetBytes(tip);
        s.Write(tipB);
        s.Write(veri);
        // The CRC covers type and data but not the length field; the cast to int keeps the same 32
        // bits for Yaz.
        var crc = Crc32(tipB, veri);
        Yaz(s, (int)crc);
    }

    private static byte[] Zlib(byte[] ham)
    {
        using var cikis = new MemoryStream();
        // 0x7801 read as a 16-bit number is divisible by 31, as the zlib header check requires.
        cikis.WriteByte(0x78);            // CMF: deflate, 32K
        cikis.WriteByte(0x01);            // FLG
        // DEFLATE durak blokları (sıkıştırılmamış, bfinal son).
        int kalan = ham.Length, konum = 0;
        // A stored block with LEN 0 and NLEN 0xFFFF keeps the stream valid when there is nothing
        // to write.
        if (kalan == 0)
        {
            // Boş veri: tek, boş son blok.
            cikis.WriteByte(1);
            cikis.WriteByte(0);
            cikis.WriteByte(0);
            cikis.WriteByte(0xFF);
            cikis.WriteByte(0xFF);
        }
        while (kalan > 0)
        {
            // A stored block holds at most 65535 bytes, and only the last one sets the final bit;
            // LEN is written little-endian, followed by its one's complement.
            int blok = Math.Min(65535, kalan);
            bool son = blok == kalan;
            cikis.WriteByte((byte)(son ? 1 : 0));
            cikis.WriteByte((byte)(blok & 0xFF));
            cikis.WriteByte((byte)(blok >> 8));
            cikis.WriteByte((byte)(~blok & 0xFF));
            cikis.WriteByte((byte)((~blok >> 8) & 0xFF));
            cikis.Write(ham, konum, blok);
            konum += blok;
            kalan -= blok;
        }
        // The zlib trailer is big-endian, unlike the block lengths above.
        uint ad = Adler32(ham);
        cikis.WriteByte((byte)(ad >> 24)); cikis.WriteByte((byte)(ad >> 16));
        cikis.WriteByte((byte)(ad >> 8)); cikis.WriteByte((byte)ad);
        return cikis.ToArray();
    }

    private static uint[]? crcTablosu;
    private static uint Crc32(params byte[][] parcalar)
    {
        // The 256-entry table for the reflected polynomial is built on the first call and reused
        // afterwards.
        if (crcTablosu == null)
        {
            crcTablosu = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                crcTablosu[n] = c;
            }
        }
        var tablo = crcTablosu;
        uint crc = 0xFFFFFFFF;
        foreach (var p in parcalar)
            foreach (var b in p) crc = tablo[(crc ^ b) & 0xFF] ^ (crc >> 8);
        // The register starts with all bits set and is inverted at the end, as standard CRC-32
        // defines.
        return crc ^ 0xFFFFFFFF;
    }

    private static uint Adler32(byte[] veri)
    {
        uint a = 1, b = 0;
        // Both sums are reduced modulo 65521 after every byte, so each stays within 16 bits before
        // being packed.
        foreach (var c in veri) { a = (a + c) % 65521; b = (b + a) % 65521; }
        return (b << 16) | a;
    }
}
