/*
 * Builds a project's cost breakdown. Hesapla takes test counts from ImalatKontrolSayilari and
 * material quantities from MalzemeMetraji. It pairs them with unit prices from the project
 * settings to form eight candidate items. It keeps only the priced, non-empty items, sums their
 * amounts, and derives cost per square metre from the site area.
 */
using ZeminIyilestirme.Ayarlar;
using ZeminIyilestirme.Domain;
namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// Birim fiyatlardan toplam maliyeti çıkarır: imalat (TL/m x boy) + boş delgi + çimento + su + çakıl + deneme kolonu + karot + mobilizasyon.
/// Fiyat 0 veya eksikse ilgili kalem hesaba katılmaz; raporda yalnızca dolu kalemler gösterilir.
///
/// Adet sayıları ImalatKontrolSayilari.Hesapla üzerinden gelir; bu sınıf yalnızca tutarları üretir.
/// </summary>
public sealed class MaliyetSonucu
{
    /// <summary>
    /// True only when at least one item survived the price and quantity filter.
    /// </summary>
    public bool Hesaplandi { get; set; }
    public List<MaliyetKalemi> Kalemler { get; } = new();
    public double ToplamTl { get; set; }
    /// <summary>
    /// Stays 0 when no item survived or when the area is at or below 1e-9.
    /// </summary>
    public double BirimTlM2 { get; set; }
    public int DenemeAdet { get; set; }
    public int KarotKolonAdet { get; set; }
    public int ToplamKarotAdet { get; set; }
    public int PitAdet { get; set; }
    public List<string> Notlar { get; } = new();
}

public static class MaliyetHesabi
{
    public static MaliyetSonucu Hesapla(ProjeModeli p)
    {
        var s = new MaliyetSonucu();
        // With no columns, it returns early with a note; the counts, items and totals keep their
        // defaults.
        if (p.Kolonlar.Count == 0) { s.Notlar.Add(rn.sz.lA()); return s; }
        var a = p.Ayarlar;
        var k = ImalatKontrolSayilari.Hesapla(p);
        s.DenemeAdet = k.DenemeAdet;
        s.KarotKolonAdet = k.KarotKolonAdet;
        s.ToplamKarotAdet = k.ToplamKarotAdet;
        s.PitAdet = k.PitAdet;
        var malz = MalzemeMetraji.Hesapla(p);

        // Mobilization uses a fixed quantity of 1, so it appears whenever its price is positive.
        // The filter drops any item whose price or quantity is at or below 1e-9; for example, a
        // cement price of 0 removes the cement line.
        var kalemler = new List<MaliyetKalemi>
        {
            new() { Ad = YontemAdlari.Ad(p.Yontem) + rn.sz.la(), Miktar = p.ToplamImalatBoyuM, Birim = rn.sz.aa(), BirimFiyatTl = a.YontemImalatTlM(p.Yontem), FiyatBirimi = rn.sz.lB() },
            // Boş delgi: yöntemden bağımsızdır; kendi alanına (BosDelgiTlM) sahiptir.
            new() { Ad = rn.sz.lb(), Miktar = p.Kolonlar.Sum(b => b.BosDelgiM), Birim = rn.sz.aa(), BirimFiyatTl = a.BosDelgiTlM, FiyatBirimi = rn.sz.lB() },
            new() { Ad = rn.sz.aE(), Miktar = malz.CimentoTon, Birim = rn.sz.ae(), BirimFiyatTl = a.CimentoTlTon, FiyatBirimi = rn.sz.lC() },
            new() { Ad = rn.sz.aF(), Miktar = malz.SuM3, Birim = rn.sz.aC(), BirimFiyatTl = a.SuTlM3, FiyatBirimi = rn.sz.lc() },
            new() { Ad = rn.sz.ag(), Miktar = malz.CakilTon, Birim = rn.sz.ae(), BirimFiyatTl = a.CakilTlTon, FiyatBirimi = rn.sz.lC() },
            new() { Ad = rn.sz.aH(), Miktar = s.DenemeAdet, Birim = rn.sz.z(), BirimFiyatTl = a.DenemeKolonuTlAdet, FiyatBirimi = rn.sz.lD() },
            new() { Ad = rn.sz.ah(), Miktar = s.ToplamKarotAdet, Birim = rn.sz.z(), BirimFiyatTl = a.KarotTlAdet, FiyatBirimi = rn.sz.lD() },
            new() { Ad = rn.sz.ld(), Miktar = 1, Birim = rn.sz.lE(), BirimFiyatTl = a.MobilizasyonTl, FiyatBirimi = rn.sz.le() },
        }.Where(b => b.BirimFiyatTl > 1e-9 && b.Miktar > 1e-9).ToList();

        // Amounts come from each item's TutarTl and are added in list order to the running total.
        foreach (var b in kalemler) { s.Kalemler.Add(b); s.ToplamTl += b.TutarTl; }
        s.Hesaplandi = s.Kalemler.Count > 0;
        // For example, a 50,000 TL total over 200 m2 gives 250 TL/m2.
        if (!s.Hesaplandi) s.Notlar.Add(rn.sz.lF());
        else if (p.Alan.AlanM2 > 1e-9) s.BirimTlM2 = s.ToplamTl / p.Alan.AlanM2;
        return s;
    }
}
