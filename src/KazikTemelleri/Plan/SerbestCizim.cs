using QuadeLin.Ortak;

namespace KazikTemelleri.Plan;

/// <summary>
/// Serbest poligon çizim oturumu: düğüm noktaları eklenir, kapatıldığında doğrulanmış poligon döner.
/// Herhangi bir GUI bağımlılığı yoktur.
/// </summary>
public sealed class SerbestCizim
{
    private bool aktif;

    public IReadOnlyList<Nk> Noktalar => noktalar;
    public bool Aktif { get => aktif; private set => aktif = value; }
    /// <summary>
    /// Null when there are no nodes.
    /// </summary>
    public Nk? Son => noktalar.Count > 0 ? noktalar[^1] : null;
    public int Adet => noktalar.Count;

    /// <summary>
    /// Ardışık düğümler arasındaki toplam çizgi uzunluğu.
    /// </summary>
    public double ToplamBoyM
    {
        get
        {
            double t = 0;
            // Open polyline length; the closing edge back to the first node is not counted.
            for (int i = 1; i < noktalar.Count; i++) t += noktalar[i - 1].Uzaklik(noktalar[i]);
            return t;
        }
    }

    /// <summary>
    /// En az üç düğüm varsa, düğümlerin kapalı poligon olarak alanı; aksi halde 0.
    /// </summary>
    public double OlasiAlanM2 => noktalar.Count >= 3 ? Geometri.Alan(noktalar) : 0.0;

    /// <summary>
    /// Son eklenen parçanın önceki parçaları kesip kesmediği.
    /// </summary>
    public bool SonParcaKesisiyor => Geometri.SonParcaKesisiyorMu(noktalar, 1e-9);

    private readonly List<Nk> noktalar = [];

    public void Basla() { noktalar.Clear(); Aktif = true; }
    public void Iptal() { noktalar.Clear(); Aktif = false; }

    /// <summary>
    /// On an inactive session this starts a new one, clearing any nodes left from an earlier close.
    /// A node nearer than enAzAralikM to the last node is rejected; earlier nodes are not compared.
    /// </summary>
    public bool Ekle(Nk n, double enAzAralikM = 1e-4)
    {
        if (!Aktif) Basla();
        if (noktalar.Count > 0 && noktalar[^1].Uzaklik(n) < enAzAralikM) return false;
        noktalar.Add(n);
        return true;
    }

    public bool SonuSil()
    {
        if (noktalar.Count == 0) return false;
        noktalar.RemoveAt(noktalar.Count - 1);
        return true;
    }

    /// <summary>
    /// En az üç düğüm varsa ve çizgi kendini kesmiyorsa poligonu kapatır; köşeler saat yönü tersine çevrilir.
    /// </summary>
    public CizimKapatmaSonucu Kapat()
    {
        var s = new CizimKapatmaSonucu();
        if (noktalar.Count < 3) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("En az 3 düğüm noktası gerekir ({0} var).", noktalar.Count)); return s; }
        var temiz = noktalar.ToList();
        // Only done with four or more nodes, so removing the duplicate still leaves three.
        if (temiz.Count >= 4 && temiz[0].Uzaklik(temiz[^1]) < 1e-4) temiz.RemoveAt(temiz.Count - 1); // son düğüm ilk düğümle çakışıyorsa atılır.
        if (temiz.Count < 3) { s.Notlar.Add("Kapatma sonrası en az 3 düğüm kalmalı."); return s; }
        if (Geometri.KendiniKesiyorMu(temiz, 1e-9)) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Çizgi kendi kendini kesiyor; önce küçük padfoot uçlarını yumuşatın.")); return s; }
        if (Geometri.Alan(temiz) < 1e-6) { s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Poligon alanı çok küçük; kıstıç 0 m² hatasına bağlı.")); return s; }
        // Counterclockwise order is what IceriOtele assumes for its inner normals.
        s.Koseler.AddRange(Geometri.SaatTersineCevir(temiz));
        s.Gecerli = true;
        s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Çizgi kapatıldı: {0} düğüm · alan {1:f2} m² · çevre {2:f2} m.", temiz.Count, Geometri.Alan(temiz), Geometri.Cevre(temiz)));
        // Only a successful close ends the session; failures keep it active so nodes can still be
        // edited.
        Aktif = false;
        return s;
    }
}

/// <summary>
/// Serbest çizim kapatma sonucu (köşeler ve notlar).
/// </summary>
public sealed class CizimKapatmaSonucu
{
    private bool gecerli;

    public List<Nk> Koseler { get; } = [];
    public bool Gecerli { get => gecerli; set => gecerli = value; }
    public List<string> Notlar { get; } = [];
}
