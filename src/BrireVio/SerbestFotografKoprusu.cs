using System;
using System.Collections.Generic;
using System.Linq;
using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// Serbest saha fotoğraflarını rapora aktarılacak biçimde hazırlar ve aktarım
/// sonucunu özetler.
/// </summary>
public static class SerbestFotografKoprusu
{
    public const string BolumBasligi = "SAHA FOTOĞRAFLARI";

    /// <summary>
    /// Rapora girecek serbest fotoğrafları <see cref="SerbestFotograflar.Duzen"/> sırasıyla
    /// okur ve bölüm başlığı, numara, açıklama ve dosya içeriği olarak döndürür.
    /// Okunamayan ya da 16 bayttan kısa dosyalar atlanır ve <paramref name="atlanan"/>
    /// listesine eklenir.
    /// </summary>
    public static List<(string Bolum, string Numara, string Aciklama, byte[] Foto)> Hazirla(
        ProjectData proje,
        Func<string, string> bolumBasligiCoz,
        Func<string, byte[]> dosyaOku,
        out List<string> atlanan)
    {
        atlanan = new List<string>();
        var sonuc = new List<(string, string, string, byte[])>();
        foreach (var f in SerbestFotograflar.Duzen(proje))
        {
            byte[] dosya;
            // Any exception from the reader counts as unreadable and does not stop the remaining
            // photos.
            try { dosya = dosyaOku(f.DosyaYolu); }
            catch { dosya = null; }

            // Okunamayan ya da 16 bayttan kısa dosyalar rapora alınmaz.
            if (dosya == null || dosya.Length < 16)
            {
                atlanan.Add(f.DosyaYolu);
                continue;
            }

            var bolumEtiket = bolumBasligiCoz(f.BolumId);
            // When the section label is blank, the heading is the id alone.
            var baslik = string.IsNullOrWhiteSpace(bolumEtiket)
                ? f.BolumId
                : $"{f.BolumId} — {bolumEtiket}";
            // Numara ve açıklama ayrı alanlar olarak aktarılır.
            sonuc.Add((baslik, f.Numara, f.Aciklama, dosya));
        }
        return sonuc;
    }

    /// <summary>Rapora eklenen/eklenmeyen fotoğraf sayılarını kısa özet olarak verir.</summary>
    public static string Ozet(int eklenen, IReadOnlyList<string> atlanan)
    {
        // An empty string means there is nothing to report.
        if (eklenen == 0 && atlanan.Count == 0) return string.Empty;
        var metin = $"Rapora {eklenen} saha fotoğrafı eklendi.";
        if (atlanan.Count > 0)
            metin += $" {atlanan.Count} dosya OKUNAMADI ve rapora GİRMEDİ: " +
                     string.Join(", ", atlanan.Select(x => x.Replace('\\', '/').Split('/').Last()).Take(5)) +
                     (atlanan.Count > 5 ? " …" : string.Empty);
        return metin;
    }
}
