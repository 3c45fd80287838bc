/*
 * Builds the main-menu tool entries from AracKatalogu.Hepsi. There is one entry per catalog item,
 * in catalog order, and each entry opens a new AracForm for its item.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using QuadeLin.Araclar;

namespace BrireVio.AracEkranlari;

/// <summary>Yardımcı mühendislik hesaplarının ana menü kayıtları.</summary>
internal static class AracKayitlari
{
    public const int KorelasyonSirasi = 900;

    public static List<AracKayit> Varsayilanlar()
    {
        var liste = new List<AracKayit>();
        // sira is raised by 10 before each use, so the first entry gets 10, then 20, 30 and so on.
        int sira = 0;
        foreach (var a in AracKatalogu.Hepsi)
        {
            var tanim = a;
            liste.Add(new AracKayit(
                tanim.Anahtar,
                () => tanim.Ad,
                (sira += 10),
                () => new AracForm(tanim)));
        }
        return liste;
    }
}
