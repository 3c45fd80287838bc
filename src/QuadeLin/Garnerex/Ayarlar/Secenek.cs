using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Ayarlar;

/// <summary>
/// Bir seçeneğin durumu. Yalnız Gercek durumundaki seçenekler geçerli kabul edilir.
/// </summary>
public enum SecenekDurumu { Gercek, Yarim, Kopya }

/// <summary>
/// Bir seçenek: kod, Türkçe ve İngilizce ad, durum ve kaynağı.
/// </summary>
public sealed record Secenek(string Kod, string AdTr, string AdEn, SecenekDurumu Durum, string Kaynak = "")
{
    /// <summary>
    /// The label follows the active language through OrtakDil.Sec.
    /// </summary>
    public string Ad => OrtakDil.Sec(AdTr, AdEn);
}

/// <summary>
/// Bir seçenek KÜMESİ: anahtar, başlıklar, seçenekler ve varsayılan kod.
/// </summary>
public sealed class SecenekTanimi
{
    public string Anahtar { get; }
    public string BaslikTr { get; }
    public string BaslikEn { get; }
    public IReadOnlyList<Secenek> Secenekler { get; }
    public string Varsayilan { get; }

    /// <summary>Seçenek hesap raporuna yazılsın mı (varsayılan: evet).</summary>
    public bool RaporaYaz { get; }

    // Varsayılan kod listede bulunmalı ve gerçek bir seçenek olmalıdır.
    public SecenekTanimi(string anahtar, string baslikTr, string baslikEn,
        IReadOnlyList<Secenek> secenekler, string varsayilan, bool raporaYaz = true)
    {
        // An empty option list always fails here, because the default cannot be found in it.
        if (secenekler.All(s => s.Kod != varsayilan))
            throw new ArgumentException($"{anahtar}: varsayılan {varsayilan} listede yok.");
        // The check above guarantees a match, so First cannot throw here.
        if (secenekler.First(s => s.Kod == varsayilan).Durum != SecenekDurumu.Gercek)
            throw new ArgumentException($"{anahtar}: varsayılan kod gerçek bir ComboBox satırı değil.");
        Anahtar = anahtar; BaslikTr = baslikTr; BaslikEn = baslikEn;
        Secenekler = secenekler; Varsayilan = varsayilan; RaporaYaz = raporaYaz;
    }

    public string Baslik => OrtakDil.Sec(BaslikTr, BaslikEn);

    /// <summary>
    /// Kaydedilmiş kodu denetler: listede yoksa ya da gerçek bir seçenek değilse
    /// varsayılanı döndürür ve <paramref name="degisti"/> true olur.</summary>
    public string Duzelt(string kod, out bool degisti)
    {
        var secenek = Secenekler.FirstOrDefault(s => s.Kod == kod);
        // A null or unknown code, or one marked Yarim or Kopya, is replaced by the default. If
        // codes repeat, the first match decides.
        degisti = secenek is null || secenek.Durum != SecenekDurumu.Gercek;
        return degisti ? Varsayilan : kod;
    }
}
