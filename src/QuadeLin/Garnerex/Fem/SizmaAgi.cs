using QuadeLin.Garnerex.Ag;

namespace QuadeLin.Garnerex.Fem;

/// <summary>
/// İçinde perde bulunan heterojen "sınıf" ağı (perde sınıfın içinde ÜÇGENLER olarak
/// durur; açma –i tuşu– hücreyi ikiye düzlemesel BÖLER) ve n-döndürme (taban perdesi
/// kendi korunarak). Girdi genel (elle sallanmayan) üçgenlenmiş ağdır: düğüm listesi,
/// üçgenler (1-tabanlı) ve sınıf (0=dolgu, 1=perde), +x sağ/-y aşağı şemalı, kenarlar
/// sınıf çizgilerine hizalı.
/// </summary>
public sealed class SizmaAgi
{
    public List<Nk> Dugumler { get; set; } = new();
    public List<(int A, int B, int C)> Ucgenler { get; set; } = new();
    public List<int> UcgenMalzeme { get; set; } = new();   // 0=dolgu,1=perde
    public List<string> Notlar { get; set; } = new();
    public bool Gecerli => Dugumler.Count >= 3 && Ucgenler.Count >= 1;

    /// <summary>
    /// ESKİ DÜĞÜM → KOPYA eşlemesi: döndürmede, bu sayılı (üst üste) eski düğüm
    /// kendisiyle KOPYALANDI — orijinal + kopya. Gerilme, eski/orijinal konumdaki üçgende;
    /// kopya (yeni) konumdaki üçgende sıfır (edoe/gerilmegörünüm). key=eski düğüm,
    /// value=(yeni kopya düğüm, aynalanmış kopya x, kopyanın orijinal ORİJİNDE olduğu taraf).
    /// Boş (dolgu/göz aç-i) → her şey ortak düğümlü, kopyalanan düğüm yok.
    /// </summary>
    public Dictionary<int, (int Ykd, double KopX, bool OrjOrj)> Kopyalar { get; set; } = new();
    /// <summary>
    /// YENİ düğüm → ORİJİNALİN sol tarafındaki düğüm. Top ÜST ÜSTE iki kat çizilir:
    /// alt katta orijinal (+x = form ekseni), üstünde aynalanmış kopya (mavi mesnet/sanal
    /// dönme noktası). Sol delme tabanı perdesi, noktasal +x küme tanımından AYNI yere
    /// yapışır — üstteki kopya baskın olmasın diye onu orijinal düğüme hafifçe (çizgiye
    /// DİK, kopyadan uzağa = yukarı) iteriz. Pürüzsüzlük/sıkıştırma bununla kurulur.
    /// </summary>
    public Dictionary<int, double> SolTarafOrijinal { get; set; } = new();
    /// <summary>
    /// edoe/gerilmegörünüm için: duvarın üzerinden (orijinali→kopyası) geçen üçgen.
    /// 0 = yok (dolgu / göz aç-i / aynı düğüm / orijinalin üzerine biniyor).
    /// </summary>
    public int PerdeyiKesenUcgen { get; set; }

    /// <summary>
    /// The edge runs from poligon[kenar] to the next vertex, and the last vertex wraps to the
    /// first. Returns node indices ordered from A to B.
    /// </summary>
    public List<int> KenarDugumleri(IReadOnlyList<Nk> poligon, int kenar, double tol)
    {
        var A = poligon[kenar]; var B = poligon[(kenar + 1) % poligon.Count];
        var onKenarda = new List<(int Duguom, double T)>();
        double d2 = (B.X - A.X) * (B.X - A.X) + (B.Y - A.Y) * (B.Y - A.Y);
        for (int i = 0; i < Dugumler.Count; i++)
        {
            var p = Dugumler[i];
            // t is the projection of the node onto AB, with A at 0 and B at 1. For A=(0,0),
            // B=(4,0), p=(1,0.01), t=0.25. On a zero-length edge t is 0, so only nodes within tol
            // of A pass.
            double t = d2 < 1e-18 ? 0 : ((p.X - A.X) * (B.X - A.X) + (p.Y - A.Y) * (B.Y - A.Y)) / d2;
            // The 1e-9 slack keeps endpoint nodes that rounding puts just outside [0,1].
            if (t < -1e-9 || t > 1 + 1e-9) continue;
            double cx = A.X + t * (B.X - A.X), cy = A.Y + t * (B.Y - A.Y);
            if (Math.Sqrt((p.X - cx) * (p.X - cx) + (p.Y - cy) * (p.Y - cy)) > tol) continue;
            onKenarda.Add((i, t));
        }
        // Yarım: top ÜST ÜSTE çift kattır — sağ kat = ORİJİNAL, sol kat = kopya (tam ayna,
        // gerilme hesabına sokulmuyor). Aynalanmış kat (düğüm+kopya), ORİJİNAL düğümlere
        // bağı korur; orijinal katın KENDİ düğümleri komşudur (perde alttan/üstten bağlanır).
        double merkezX = (A.X + B.X) / 2;
        var sec = new List<(int Duguom, double T)>();
        foreach (var kk in onKenarda)
        {
            if (Kopyalar.TryGetValue(kk.Duguom, out var kpK))
            {
                bool kopyaSol = merkezX > kpK.KopX + 1e-9;
                // A midpoint within 1e-9 of KopX drops the node whatever OrjOrj says, so such a
                // node is never returned.
                if (Math.Abs(merkezX - kpK.KopX) <= 1e-9) continue; // tam orta = bölme kenarı
                // A node with an entry in Kopyalar is kept only when kopyaSol (edge midpoint right
                // of KopX) equals OrjOrj.
                if (kopyaSol != kpK.OrjOrj) continue;               // bu kat kopya → DIŞLA
                sec.Add(kk);                                         // orijinal kat → DÂHİL
                continue;
            }
            // A node listed in SolTarafOrijinal is skipped when the edge midpoint lies right of
            // its stored x.
            if (SolTarafOrijinal.TryGetValue(kk.Duguom, out double ox) && merkezX > ox + 1e-9) continue; // sol kopya katından DIŞLA
            sec.Add(kk);
        }
        return sec.OrderBy(x => x.T).Select(x => x.Duguom).ToList();
    }
}
