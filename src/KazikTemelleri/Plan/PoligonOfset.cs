using QuadeLin.Ortak;

namespace KazikTemelleri.Plan;

/// <summary>
/// Geometrik içeri offset sonucu.
/// </summary>
public sealed class OfsetSonucu
{
    /// <summary>
    /// Every failure path leaves Koseler empty, and AlanM2 is recomputed on each read.
    /// </summary>
    private bool gecerli;

    public List<Nk> Koseler { get; } = [];
    public bool Gecerli { get => gecerli; set => gecerli = value; }
    public List<string> Notlar { get; } = [];
    public double AlanM2 => Geometri.Alan(Koseler);
}

/// <summary>
/// Poligonun her kenarını verilen mesafe kadar içeri öteler; komşu ötelenmiş kenar doğrularının kesişimleri
/// yeni köşeleri verir. Sonuç çökerse ya da poligonun dışına taşarsa geçersiz sayılır.
/// </summary>
public static class PoligonOfset
{
    /// <summary>
    /// Saat yönü tersindeki poligonun kenarlarını iç tarafa doğru "mesafeler" kadar iterek poligonu daraltır;
    /// köşeler kesişim noktaları olur. Mesafeler köşe sırasıyla, i. kenar (i → i+1) için verilir.
    /// </summary>
    public static OfsetSonucu IceriOtele(IReadOnlyList<Nk> koseler, IReadOnlyList<double> mesafeler)
    {
        var s = new OfsetSonucu();
        int n = koseler.Count;
        if (n < 3) { s.Notlar.Add("En az 3 poligon köşesi gerekir."); return s; }
        if (mesafeler.Count != n) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Mesafe sayısı ({0}) köşe sayısı ({1}) ile eşleşmiyor.", mesafeler.Count, n)); return s; }
        // All-zero distances return the input unchanged, skipping the area and containment checks.
        if (mesafeler.All(m => Math.Abs(m) < 1e-9)) { s.Koseler.AddRange(koseler); s.Gecerli = true; s.Notlar.Add("Tüm mesafeler 0 — orijinal köseler kullanıldı."); return s; }

        // Her kenar için ötelenmiş kenar doğrusu: nx*x + ny*y = c
        var nx = new double[n]; var ny = new double[n]; var cSatiri = new double[n];
        for (int i = 0; i < n; i++)
        {
            Nk p = koseler[i];
            Nk q = koseler[(i + 1) % n];
            double dx = q.X - p.X;
            double dy = q.Y - p.Y;
            double uzunluk = Math.Sqrt(dx * dx + dy * dy);
            if (uzunluk < 1e-9) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Kenar #{0} sıfır uzunlukta.", i + 1)); return s; }
            // Saat yönü tersinde iç normal: (-dy, dx)/uzunluk
            double nxi = -dy / uzunluk;
            double nyi = dx / uzunluk;
            // c shifts the edge line inward by its distance: edge (0,0)→(4,0) has normal (0,1), so
            // distance 1 gives the line y = 1.
            nx[i] = nxi; ny[i] = nyi; cSatiri[i] = nxi * p.X + nyi * p.Y + mesafeler[i];
        }
        for (int i = 0; i < n; i++)
        {
            int iOn = (i - 1 + n) % n;
            // det is the cross product of neighbouring normals; near zero means parallel edges, so
            // the vertex is pushed along its own normal instead.
            double det = nx[iOn] * ny[i] - nx[i] * ny[iOn];
            if (Math.Abs(det) < 1e-9) { Nk p = koseler[i]; s.Koseler.Add(new Nk(p.X + nx[i] * mesafeler[i], p.Y + ny[i] * mesafeler[i])); continue; }
            // Cramer's rule on the previous and current lines: a 0–10 square offset by 1 gets the
            // corner (1,1).
            double x = (cSatiri[iOn] * ny[i] - cSatiri[i] * ny[iOn]) / det;
            double y = (nx[iOn] * cSatiri[i] - nx[i] * cSatiri[iOn]) / det;
            s.Koseler.Add(new Nk(x, y));
        }
        double alan = Geometri.IsaretliAlan(s.Koseler);
        // A non-positive signed area means the offset collapsed or reversed the winding.
        if (alan <= 1e-9) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Ofset sonucunda geçerli bir poligon kalmadı (çökme).")); s.Koseler.Clear(); return s; }

        // Negatif (dışarı) mesafe varsa yalnız kendini kesme denetlenir.
        if (mesafeler.Any(m => m < -1e-9))
        {
            if (Geometri.KendiniKesiyorMu(s.Koseler, 1e-9)) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Ofset sonucunda poligon kendi içine çöktü.")); s.Koseler.Clear(); return s; }
            s.Gecerli = true;
            double oranNeg = alan / Math.Max(1e-9, Geometri.Alan(koseler));
            s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("İçeri ofset uygulandı; yeni yüz ölçüsü {0:f2} m² (orijinalin %{1:f0}).", alan, oranNeg * 100.0));
            return s;
        }

        // Any vertex outside the original and more than 1e-6 from its edges invalidates the
        // result.
        int alfa = s.Koseler.Count(p => !Geometri.Iceride(p, koseler) && Geometri.KenaraUzaklik(p, koseler) > 1e-6);
        if (alfa > 0) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Üfkanda içeri ofset poligonun dışına taştı ({0} köşe). Dar aralık/dar duble nedeniyle negatif/sıfır alan bırakır.", alfa)); s.Koseler.Clear(); return s; }
        double oran = alan / Math.Max(1e-9, Geometri.Alan(koseler));
        // Below 2% of the original area only a warning is added; the result stays valid.
        if (oran < 0.02) s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Dikkat: yeraltı kapı alanı orijinalin %{0:f1}i — akr kıstası çok yüksek görülüyor olabilir.", oran * 100.0));
        s.Gecerli = true;
        s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("İçeri ofset uygulandı; yeni yüz ölçüsü {0:f2} m² (orijinalin %{1:f0}).", alan, oran * 100.0));
        return s;
    }

    /// <summary>
    /// Aynı mesafeyi tüm kenarlara uygulamak için kolaylık sarmalayıcı.
    /// </summary>
    public static OfsetSonucu IceriOtele(IReadOnlyList<Nk> koseler, double mesafe) => IceriOtele(koseler, Enumerable.Repeat(mesafe, koseler.Count).ToList());
}
