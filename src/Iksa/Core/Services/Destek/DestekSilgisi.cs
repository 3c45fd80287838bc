using System;
using System.Collections.Generic;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.Destek;

/// <summary>Geri alinabilen tek silmenin bilgisi.</summary>
/// <param name="Tur">Ankraj veya Payanda.</param>
/// <param name="No">Silinen nesnenin numarasi.</param>
/// <param name="Ozet">Silinen nesnenin ozeti.</param>
/// <param name="Sira">Geri alirken listeye donulecek dizin.</param>
public sealed record SilmeKaydi(string Tur, int No, string Ozet, int Sira);

/// <summary>
/// Ankraj/payanda silgisi: kesitten ankraj ya da payanda silinir; son silmeler
/// geri alinabilir, silinen nesne ozgun sirasina oturtularak geri alinir.
/// </summary>
public sealed class DestekSilgisi
{
    /// <summary>En cok animsanan silme sayisi — eski kayitlar once gider.</summary>
    public const int EnCokKayit = 20;

    /// <summary>Saklanan tek silme kaydi.</summary>
    private sealed record SilinenNesne(SilmeKaydi Kayit, AnchorModel? Ankraj, StrutModel? Payanda);

    /// <summary>
    /// Oldest deletion sits at index 0, newest at the end.
    /// </summary>
    private readonly List<SilinenNesne> kayitlar = new();

    public bool GeriAlinabilir => kayitlar.Count > 0;

    /// <summary>Geri alma listesindeki silme sayisi.</summary>
    public int Sayi => kayitlar.Count;

    /// <summary>En son silinenin bilgisi; liste bossa null.</summary>
    public SilmeKaydi? Son => kayitlar.Count == 0 ? null : kayitlar[^1].Kayit;

    /// <summary>Geri alinacak silmenin ozeti.</summary>
    public string GeriAlMetni => Son is null
        ? "Geri al yok"
        : $"Geri al: {Son.Tur} {Son.No}";

    /// <summary>Silmeyi onaylatirken gosterilecek metin.</summary>
    public static string OnayMetni(string tur, int no, string ozet)
        => $"{tur} {no} siliyorum - {ozet} - emin misin?";

    /// <summary>Bir ankrajin kompakt ozeti.</summary>
    public static string Ozet(AnchorModel a)
        => $"D{a.Depth:0.00}/L{a.FreeLength:0.00}/B{a.RootLength:0.00}m";

    /// <summary>Bir payandanin kompakt ozeti.</summary>
    public static string Ozet(StrutModel s)
        => $"D{s.Depth:0.00}/L{s.Length:0.00}m";

    /// <summary>Ankraji kesitten siler; basarili olursa true doner.</summary>
    public bool AnkrajSil(ShoringSection kesit, AnchorModel ankraj)
    {
        // An anchor not in this section is neither removed nor recorded.
        int i = kesit.Anchors.IndexOf(ankraj);
        if (i < 0)
        {
            return false;
        }

        // The index is captured before removal so undo can reinsert at the same position.
        kesit.Anchors.RemoveAt(i);
        Ekle(new SilinenNesne(new SilmeKaydi("Ankraj", ankraj.Number, Ozet(ankraj), i), Ankraj: ankraj, Payanda: null));
        return true;
    }

    /// <summary>Payandayi kesitten siler; basarili olursa true doner.</summary>
    public bool PayandaSil(ShoringSection kesit, StrutModel payanda)
    {
        int i = kesit.Struts.IndexOf(payanda);
        if (i < 0)
        {
            return false;
        }

        kesit.Struts.RemoveAt(i);
        Ekle(new SilinenNesne(new SilmeKaydi("Payanda", payanda.Number, Ozet(payanda), i), Ankraj: null, Payanda: payanda));
        return true;
    }

    /// <summary>Son silmeyi geri alir; geri alinacak silme yoksa null.</summary>
    public SilmeKaydi? GeriAl(ShoringSection kesit)
    {
        if (kayitlar.Count == 0)
        {
            return null;
        }

        // Undo takes the newest entry, so deletions come back in reverse order and each stored
        // index still matches the list it was taken from.
        var e = kayitlar[^1];
        kayitlar.RemoveAt(kayitlar.Count - 1);
        if (e.Ankraj is not null)
        {
            // The list may have changed since the delete, so the stored index is clamped: Sira 5
            // with 3 anchors left inserts at index 3, the end.
            int i = Math.Clamp(e.Kayit.Sira, 0, kesit.Anchors.Count);
            kesit.Anchors.Insert(i, e.Ankraj);
        }
        else if (e.Payanda is not null)
        {
            int i = Math.Clamp(e.Kayit.Sira, 0, kesit.Struts.Count);
            kesit.Struts.Insert(i, e.Payanda);
        }

        return e.Kayit;
    }

    /// <summary>Tum silme kayitlarini temizler.</summary>
    public void Temizle()
    {
        kayitlar.Clear();
    }

    private void Ekle(SilinenNesne e)
    {
        kayitlar.Add(e);
        // With the 21st deletion the oldest entry is dropped and can no longer be undone.
        if (kayitlar.Count > EnCokKayit)
        {
            kayitlar.RemoveAt(0);
        }
    }
}
