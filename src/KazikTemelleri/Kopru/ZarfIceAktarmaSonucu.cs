/*
 * Carries the outcome of a ZarfKayit import: a computed flag, accepted records, the AdimM value,
 * rejected label-or-period entries paired with a reason, and notes.
 */
using System.Collections.Generic;
using KazikTemelleri.Proje;
using QuadeLin.Ortak;

namespace KazikTemelleri.Kopru;

/// <summary>Zarf içe aktarma sonucu; kabul/red ve eylemlenebilir notlar.</summary>
public sealed class ZarfIceAktarmaSonucu
{
    public bool Hesaplandi { get; set; }
    public List<ZarfKayit> Kayitlar { get; } = new();
    public double AdimM { get; set; }
    public List<(string EtiketOrDonem, string Neden)> Reddedilen { get; } = new();
    public List<string> Notlar { get; } = new();
}
