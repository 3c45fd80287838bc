using System;
using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core.Uygulama;

/// <summary>
/// Yeni katmana otomatik verilen rengin, diğer katmanlardan belirgin biçimde
/// ayırt edilmesini sağlar.
/// </summary>
public static class RenvefenZeminRenkleri
{
    /// <summary>SoilLayer.ArgbColor için "otomatik renk ver" sentineli (renk atanmamış).</summary>
    public const int VarsayilanRenk = unchecked((int)0xFFC5B394);

    private static readonly IReadOnlyList<int> Doygun =
    [
        unchecked((int)0xFFC0DD97),
        unchecked((int)0xFFFAC775),
        unchecked((int)0xFFB5D4F4),
        unchecked((int)0xFFF4C0D1),
        unchecked((int)0xFF9FD6C8),
        unchecked((int)0xFFE6A58C),
        unchecked((int)0xFFAFA9EC),
        unchecked((int)0xFFF2E394),
        unchecked((int)0xFF8FBFE0),
        unchecked((int)0xFFD9B38C),
        unchecked((int)0xFFC9E4B4),
        unchecked((int)0xFFD3B5E5),
    ];

    /// <summary>Katmanlar ancak bu öklid uzaklığı kadar ayrılıkken ayırt edilebilir sayılır.</summary>
    public const double AyirtEdilirUzaklik = 60;

    /// <summary>Otomatik renk ataması için palet (sırayla dolaşılır).</summary>
    public static IReadOnlyList<int> Palet => Doygun;

    /// <summary>Renk uzaklığı: alfa yok sayılır, RGB öklid.</summary>
    public static double Uzaklik(int a, int b)
    {
        // The 0xFF masks keep each channel in 0..255 even when the ARGB int has its sign bit set,
        // as opaque colours do.
        var dr = ((a >> 16) & 0xFF) - ((b >> 16) & 0xFF);
        var dg = ((a >> 8) & 0xFF) - ((b >> 8) & 0xFF);
        var db = (a & 0xFF) - (b & 0xFF);
        // The cast widens to double before squaring; the largest possible distance is about 441.7,
        // black to white.
        return Math.Sqrt((double)dr * dr + dg * dg + db * db);
    }

    /// <summary>Renk atanmamış mı (sentinel veya tam şeffaf 0)?</summary>
    public static bool Boyanmamis(int argb)
        => argb == VarsayilanRenk || argb == 0;

    /// <summary>
    /// Son renkten <see cref="AyirtEdilirUzaklik"/> kadar uzakta ve henüz kullanılmamış
    /// ilk palet rengini döner; yoksa son renk dışındaki adaylardan en az kullanılanı
    /// (ayırt edilemeyenler cezalı sayılır), eşitlikte son renge en uzak olanı döner.
    /// </summary>
    public static int Sonraki(IReadOnlyList<int> mevcut)
    {
        // With an empty list there is no last colour, so the first palette entry is returned.
        var sonuncu = mevcut.Count > 0 ? (int?)mevcut[^1] : null;

        foreach (var aday in Palet)
            if (!mevcut.Contains(aday) && AyirtEdilir(aday, ref sonuncu))
                return aday;

        var enIyi = Palet[0];
        var enIyiSayim = int.MaxValue;
        var enIyiUzaklik = -1.0;
        foreach (var aday in Palet)
        {
            // Skipping the last colour still leaves at least eleven candidates, because the
            // palette holds twelve distinct entries.
            if (sonuncu == aday) continue; // son rengi yan yana tekrarlama
            var kac = mevcut.Count(m => m == aday);
            var uzaklik = sonuncu.HasValue ? Uzaklik(aday, sonuncu.Value) : 0;
            // The 1000 penalty ranks any distinguishable candidate ahead of an indistinguishable
            // one unless it is used over 1000 more times.
            if (!AyirtEdilir(aday, ref sonuncu)) kac += 1000; // ayırt edilemiyorsa bedelli say
            if (kac < enIyiSayim || (kac == enIyiSayim && uzaklik > enIyiUzaklik))
            {
                enIyi = aday;
                enIyiSayim = kac;
                enIyiUzaklik = uzaklik;
            }
        }
        return enIyi;
    }

    /// <summary>
    /// Henüz renk atanmamış (sentinel veya şeffaf) katmanlara, önceki katmanların
    /// renklerinden ve sonraki boyalı katmanlardan ayırt edilebilir bir palet rengi verir.
    /// Atanmış renkler aynen kalır. Kaç katman boyandığını döner.
    /// </summary>
    public static int VarsayilanlariBoya(IList<SoilLayer> zeminler)
    {
        var boyanan = 0;
        var atananlar = new List<int>();
        foreach (var katman in zeminler)
        {
            if (Boyanmamis(katman.ArgbColor))
            {
                // Önceki katmanların renklerine sonraki boyalı katmanların renkleri de eklenir.
                var yakin = new List<int>(atananlar);
                // Every layer adds one entry to atananlar, so its count equals the current index
                // and Skip(count + 1) yields only the layers after this one.
                yakin.AddRange(zeminler.Skip(atananlar.Count + 1).Select(z => z.ArgbColor).Where(c => !Boyanmamis(c)));
                // Bir önceki katmanın rengi listenin sonuna alınır; ondan uzak durulur.
                if (atananlar.Count > 0) { yakin.Remove(atananlar[^1]); yakin.Add(atananlar[^1]); }

                katman.ArgbColor = Sonraki(yakin);
                boyanan++;
            }
            // Already coloured layers are added too, which keeps atananlar aligned with layer
            // indices.
            atananlar.Add(katman.ArgbColor);
        }
        return boyanan;
    }

    /// <summary>
    /// A null reference colour counts as distinguishable, so with no previous colour every
    /// candidate passes; otherwise the RGB distance must reach 60.
    /// </summary>
    private static bool AyirtEdilir(int c, ref int? ref_) => ref_ is not { } son || Uzaklik(c, son) >= AyirtEdilirUzaklik;
}
