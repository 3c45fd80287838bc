/*
 * Reads pixel width and height from PNG or JPEG header bytes, returning 1200×900 when the format
 * is unrecognised, no frame marker is found, or reading fails.
 */
namespace Renvefen.Core.Uygulama;

/// <summary>PNG <c>IHDR</c> ve JPEG <c>SOFn</c> basliklarindan goruntu boyutunu okur.</summary>
public static class ImageSize
{
    /// <summary>Genislik ve yukseklik; okunamazsa (1200, 900).</summary>
    public static (int Genislik, int Yukseklik) Read(byte[] data)
    {
        try
        {
            // Only the first two PNG signature bytes are checked; width and height are big-endian
            // 32-bit values at offsets 16 and 20.
            if (data.Length > 24 && data[0] == 0x89 && data[1] == 0x50)
                return ((data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19],
                    (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23]);
            if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                // Segments are walked by their length fields; SOF markers exclude C4, C8 and CC,
                // and store height before width, each as a 16-bit value.
                while (i + 9 < data.Length)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    byte m = data[i + 1];
                    bool sof = m is >= 0xC0 and <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC;
                    if (sof) return ((data[i + 7] << 8) | data[i + 8], (data[i + 5] << 8) | data[i + 6]);
                    int len = (data[i + 2] << 8) | data[i + 3];
                    if (len <= 0) break;
                    i += 2 + len;
                }
            }
        }
        catch { }
        return (1200, 900);
    }
}
