namespace ZeminIyilestirme.Iyilestirme;
public sealed class SivilasmaSonucu {
    private readonly List<SivilasmaSatiri> satirlar=new();
    private readonly List<string> notlar=new();
    public ArTanimi Tanim { get; set; }
    public double AlanM2 { get; set; }
    public double KolonAlaniM2 { get; set; }
    public double Ar { get; set; }
    public double GJetKpa { get; set; }
    public double GZeminKpa { get; set; }
    public double Gr { get; set; }
    public double Kg { get; set; }=1.0;
    public double KgBaez { get; set; }=1.0;
    public double KgRayamajhi { get; set; }=1.0;
    public KgYontemi Yontem { get; set; }=KgYontemi.IkisiDe;
    public bool RayamajhiBelirleyici { get; set; }=true;
    public double Lambda { get; set; }=1.0;
    public double HesapGamaR { get; set; }=1.0;
    public ArPaydasi Payda { get; set; }=ArPaydasi.ToplamAlan;
    public double GerekliFs { get; set; }=1.10;
    public bool AzaltmaKapali { get; set; }
    public bool KgIleDegerlendirilemez { get; set; }
    public string KgUygunsuzlukNedeni { get; set; }=string.Empty;
    /// <summary>
    /// Counts rows outside the decision set whose FsBaez is below GerekliFs; the 1e-9 margin stops
    /// a value equal to it, such as 1.10 against 1.10, from counting through rounding.
    /// </summary>
    public int KalanBaez=>satirlar.Count(g=>!g.KararDisi&&g.FsBaez<GerekliFs-1e-9);
    /// <summary>
    /// Same test as KalanBaez but on FsRayamajhi, so the two counts can differ for one row.
    /// </summary>
    public int KalanRayamajhi=>satirlar.Count(g=>!g.KararDisi&&g.FsRayamajhi<GerekliFs-1e-9);
    /// <summary>
    /// Hands out the live list, so rows added through it change every count below.
    /// </summary>
    public List<SivilasmaSatiri> Satirlar=>satirlar;
    public bool SptKotundan { get; set; }
    public List<string> Notlar=>notlar;
    /// <summary>
    /// Checked once at least one row exists.
    /// </summary>
    public bool Denetlendi=>satirlar.Count>0;
    public int KalanSivilasma=>satirlar.Count(g=>g.SivilasmaVar&&!g.KararDisi);
    public int KararDisiAdet=>satirlar.Count(g=>g.KararDisi);
    public int DuyarsizAdet=>satirlar.Count(g=>g.DuyarsizKararDisi);
    /// <summary>
    /// With 5 excluded rows, 2 of them flagged DuyarsizKararDisi, this gives 3.
    /// </summary>
    public int YassKaziKararDisiAdet=>satirlar.Count(g=>g.KararDisi&&!g.DuyarsizKararDisi);
    /// <summary>
    /// Together with KalanDisarida this splits KalanSivilasma by IyilestirilmisBolgede, so the two
    /// sum to it.
    /// </summary>
    public int KalanIceride=>satirlar.Count(g=>g.SivilasmaVar&&!g.KararDisi&&g.IyilestirilmisBolgede);
    public int KalanDisarida=>satirlar.Count(g=>g.SivilasmaVar&&!g.KararDisi&&!g.IyilestirilmisBolgede);
    /// <summary>
    /// An empty list gives false even though KalanSivilasma is then 0.
    /// </summary>
    public bool Yeterli=>Denetlendi&&KalanSivilasma==0;
}
