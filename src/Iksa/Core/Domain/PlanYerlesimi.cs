namespace Iksa.Core.Domain;

/// <summary>Planda bir kazık parçası — konum ve yerleşim tipiyle.</summary>
public sealed class PlanParcasi
{
    public int CepheNo { get; set; }
    public double X1 { get; set; }
    public double Y1 { get; set; }
    public double X2 { get; set; }
    public double Y2 { get; set; }
    public KazikYerlesimi Yerlesim { get; set; }

    /// <summary>Aynı değere sahip parçalar aynı görünüş anahtarını paylaşır; sıfır veya altı ise parça cephesine göre gruplanır.</summary>
    public int GorunusGrubu { get; set; }

    /// <summary>Parçaya ait kazı derinliği (m).</summary>
    public double KaziDerinligiM { get; set; }

    /// <summary>Parça çizimden alınmışsa true.</summary>
    public bool CizimdenGeldi { get; set; }

    /// <summary>
    /// Length follows the endpoint coordinates, so it stays in step with any scaling applied to
    /// them.
    /// </summary>
    public double BoyM => Math.Sqrt((X2 - X1) * (X2 - X1) + (Y2 - Y1) * (Y2 - Y1));
    public double AciDerece
    {
        get
        {
            // Folds the direction into [-90, 90] so a segment gives the same angle whichever end
            // comes first. For example, (1,0)→(0,0) gives 180, which becomes 0.
            double a = Math.Atan2(Y2 - Y1, X2 - X1) * 180.0 / Math.PI;
            if (a > 90) a -= 180;
            if (a < -90) a += 180;
            return a;
        }
    }

    /// <summary>
    /// A shallow copy is a full copy here because every field is a value type.
    /// </summary>
    public PlanParcasi Clone() => (PlanParcasi)MemberwiseClone();
}

/// <summary>Planın üzerindeki tüm kazık parçalarının düzenlenebilir gösterim hali.
/// Hangi parçaların <b>yan yana, birleşik hücrede</b> gösterileceği düzenlenebilir.</summary>
public sealed class PlanYerlesimi
{
    public List<PlanParcasi> Parcalar { get; set; } = new();
    public string KaynakDosya { get; set; } = string.Empty;
    public bool Var => Parcalar.Count > 0;

    /// <summary>Çizimden gelen parçaların koordinatlarını verilen oranla ölçekler;
    /// ölçeklenen parça sayısını döndürür. Oran 1 ise hiçbir şey yapılmaz.</summary>
    public int CizimdenGelenleriOlcekle(double oran)
    {
        // Ratios within 1e-12 of 1 count as no change and report zero segments scaled.
        if (Math.Abs(oran - 1.0) < 1e-12) return 0;
        int n = 0;
        foreach (var p in Parcalar.Where(d => d.CizimdenGeldi))
        {
            p.X1 *= oran; p.Y1 *= oran; p.X2 *= oran; p.Y2 *= oran;
            n++;
        }
        return n;
    }

    public double CepheBoyu(int cepheNo) =>
        Parcalar.Where(d => d.CepheNo == cepheNo).Sum(d => d.BoyM);

    /// <summary>Bir parçanın görünüş anahtarı: grubu varsa gruba, yoksa cephesine göre.</summary>
    public static string GorunusAnahtari(PlanParcasi p)
        => p.GorunusGrubu > 0 ? $"G{p.GorunusGrubu}" : $"C{p.CepheNo}";

    public int GorunusteAdet(PlanParcasi p)
    {
        string anah = GorunusAnahtari(p);
        // The segment itself is counted, so a segment in the list always gets at least 1.
        return Parcalar.Count(d => GorunusAnahtari(d) == anah);
    }

    private int SonrakiGorunusGrubu()
        => Parcalar.Count == 0 ? 1 : Math.Max(0, Parcalar.Max(d => d.GorunusGrubu)) + 1;

    public bool BirlestirilebilirMi(int i)
    {
        // The first row has no predecessor, and rows already sharing a key are already merged.
        if (i <= 0 || i >= Parcalar.Count) return false;
        return GorunusAnahtari(Parcalar[i - 1]) != GorunusAnahtari(Parcalar[i]);
    }

    /// <summary>i ile i-1. parçaları aynı görünüş grubunda, birleşik bir hücrede yan yana gösterir.</summary>
    public void Birlestir(int i)
    {
        if (!BirlestirilebilirMi(i)) return;
        var onceki = Parcalar[i - 1];
        var sonraki = Parcalar[i];

        int grup = onceki.GorunusGrubu;
        // An ungrouped predecessor gets a fresh group, and its whole facade moves with it so the
        // rows already sharing its cell stay together.
        if (grup <= 0)
        {
            grup = SonrakiGorunusGrubu();
            // önceki parçanın cephesindeki grupsuz tüm parçaları yeni grupta topla
            foreach (var p in Parcalar.Where(d => d.GorunusGrubu <= 0 && d.CepheNo == onceki.CepheNo))
                p.GorunusGrubu = grup;
        }

        // The key is taken before reassignment, and ToList fixes the matching set so every row of
        // the successor's cell joins.
        string anah = GorunusAnahtari(sonraki);
        foreach (var p in Parcalar.Where(d => GorunusAnahtari(d) == anah).ToList())
            p.GorunusGrubu = grup;
    }

    public bool AyrilabilirMi(int i)
        => i >= 0 && i < Parcalar.Count && GorunusteAdet(Parcalar[i]) > 1;

    /// <summary>Yalnız bu satırı kendi hücresine taşır.</summary>
    public void Ayir(int i)
    {
        if (!AyrilabilirMi(i)) return;
        // Only this row gets a new, unused group, and the rest of its former cell keeps its key.
        Parcalar[i].GorunusGrubu = SonrakiGorunusGrubu();
    }

    /// <summary>Çizimden gelen tüm parçaları siler; silinen parça sayısını döndürür.</summary>
    public int CizimdenGelenleriTemizle()
        => Parcalar.RemoveAll(d => d.CizimdenGeldi);

    /// <summary>
    /// Segments are copied one by one, so edits to the copy never reach this instance.
    /// </summary>
    public PlanYerlesimi Clone() => new()
    {
        KaynakDosya = KaynakDosya,
        Parcalar = Parcalar.Select(d => d.Clone()).ToList(),
    };
}
