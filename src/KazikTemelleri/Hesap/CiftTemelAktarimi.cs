namespace KazikTemelleri.Hesap;

using KazikTemelleri.Kopru;
using KazikTemelleri.Proje;
using static QuadeLin.Ortak.OrtakDil;

/// <summary>
/// D17 — ÇİFT TEMEL AKTARIMI. SINIFLANDIRICI: sadece denetim notu ÜRETİR;
/// OTOMATİK DÜZELTME ÖNERMEZ. Her gerçek kombinasyondaki toplam yük ile
/// çekme kuvveti olan kazık sayısını tablolaştırır.
/// </summary>
public static class CiftTemelAktarimi
{
    /// <summary>Tek bir gerçek kombinasyon için çözüm: toplam basınç N, yatay bileşke H, çekme kazığı sayısı ve en büyük çekme.</summary>
    public sealed record Satir(string Kombinasyon, double ToplamNKn, double ToplamHKn, int CekmeElemanAdedi, double EnBuyukCekmeKn);

    /// <summary>
    /// Tüm gerçek kombinasyonlar için toplam yük ve çekme tablosunu üretir;
    /// yükü olmayan kombinasyonlar atlanır.
    /// </summary>
    public static List<Satir> Denetle(KazikProjeModeli m)
    {
        var sonuc = new List<Satir>();
        foreach (var k in m.GercekKombinasyonlar())
        {
            var liste = m.KombinasyonYuku(k);
            if (liste.Count == 0) continue;
            // Only compressive pile forces are summed, so tension piles do not reduce total N.
            var toplamN = liste.Where(d => d.NKn > 0).Sum(d => d.NKn);
            // Shears are summed with sign before the resultant, so opposing shears cancel; e.g. Vx
            // = 30, Vy = 40 kN gives H = 50 kN.
            var toplamVx = liste.Sum(d => d.VxKn);
            var toplamVy = liste.Sum(d => d.VyKn);
            var toplamH = Math.Sqrt(toplamVx * toplamVx + toplamVy * toplamVy);
            // The tolerance keeps rounding noise from counting as tension. The largest pull is
            // reported as a positive value, or 0 when there is none.
            var cekme = liste.Where(d => d.NKn < -1e-9).ToList();
            sonuc.Add(new Satir(k, toplamN, toplamH, cekme.Count, cekme.Count > 0 ? cekme.Max(d => -d.NKn) : 0));
        }
        return sonuc;
    }

    /// <summary>
    /// Ayarlar.CiftTemel işaretliyse kazıklara aktarılan yük (N/H) ve çekme notlarını,
    /// ardından üst temel notlarını döndürür; aksi hâlde boş liste.
    /// </summary>
    public static List<string> Notlar(KazikProjeModeli m)
    {
        var r = new List<string>();
        if (!m.Ayarlar.CiftTemel) return r;
        r.Add(K(Dil.CftAktarDirgeNotu));
        var cozum = Denetle(m);
        if (cozum.Count == 0)
        {
            r.Add(K(Dil.CftAktarDevNotu));
        }
        else
        {
            // The heaviest N and the heaviest H may come from different combinations; on ties the
            // earliest wins.
            var enAgir = cozum.OrderByDescending(s => s.ToplamNKn).First();
            var enYatayAgir = cozum.OrderByDescending(s => s.ToplamHKn).First();
            r.Add(K(Dil.CftAktarCevNotu, enAgir.Kombinasyon, enAgir.ToplamNKn, enYatayAgir.Kombinasyon, enYatayAgir.ToplamHKn));
            foreach (var s in cozum.Where(s => s.CekmeElemanAdedi > 0))
                r.Add(K(Dil.CftAktarCekmeNotu, s.Kombinasyon, s.CekmeElemanAdedi, s.EnBuyukCekmeKn));
        }
        // Upper-cap notes follow whenever the option is on, even when no combination carries load.
        r.AddRange(CiftTemelUstTemel.Hesapla(m).Notlar);
        return r;
    }
}
