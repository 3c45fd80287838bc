/*
 * Proposes square-grid pile layouts that fit the usable area of a foundation and ranks them. Oner
 * takes the bounding box of the usable area and shrinks it on each side by the pile radius plus
 * the extra edge margin. It then derives a lower and upper spacing bound and, when demand and
 * single-pile capacity are both positive, a required pile count. It pairs every admissible X count
 * with every admissible Y count, sorts the pairs and keeps at most ten, each annotated with
 * warnings. Uygula then writes a chosen option back into a layout rule.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Plan;

/// <summary>
/// Karelaj yerleşim sihirbazının tek bir adet/aralık seçeneği.
/// </summary>
public sealed class SihirbazSecenegi
{
    /// <summary>X'teki kazık adedi</summary>
    public int NX { get; set; }
    /// <summary>Y'deki kazık adedi</summary>
    public int NY { get; set; }
    /// <summary>X-aralığı m</summary>
    public double AralikXM { get; set; }
    /// <summary>Y-aralığı m</summary>
    public double AralikYM { get; set; }
    /// <summary>Toplam adet = NX × NY</summary>
    public int Adet => NX * NY;
    /// <summary>SdX = AralikXM ÷ kazık çapı</summary>
    public double SdX { get; set; }
    /// <summary>SdY = AralikYM ÷ kazık çapı</summary>
    public double SdY { get; set; }
    /// <summary>Adet ≥ gereken adet?</summary>
    public bool KapasiteYeter { get; set; } = true;
    /// <summary>Kazık başına yük = talepKn ÷ adet</summary>
    public double OrtalamaYukKn { get; set; }
    /// <summary>OrtalamaYukKn ÷ tek kazık kapasitesi</summary>
    public double OrtalamaKullanim { get; set; }
    /// <summary>Seçeneğe ait uyarı notları</summary>
    public string Not { get; set; } = string.Empty;
    /// <summary>
    /// The sd part appears only when SdX is positive, and the load part only when OrtalamaYukKn was
    /// set, i.e. a required count was computed.
    /// </summary>
    public string Satir =>
        $"{NX} × {NY} = {Adet} adet · x-aralık {AralikXM:0.00} m · y-aralık {AralikYM:0.00} m"
        + (SdX > 0 ? $" · sd {SdX:0.00}·{SdY:0.00}" : string.Empty)
        + (OrtalamaYukKn > 0 ? $" · yük/kazık {OrtalamaYukKn:0.0} kN (%{OrtalamaKullanim * 100.0:0} taşıma)" : string.Empty);
}

/// <summary>Yerleşim sihirbazının çıktısı: sıralı seçenekler ve bilgi notları.</summary>
public sealed class SihirbazSonucu
{
    /// <summary>Sihirbaz hesabı bitti ve en az 1 aday yaratıldı</summary>
    public bool Hesaplandi { get; set; }
    /// <summary>Sıralı seçenekler</summary>
    public List<SihirbazSecenegi> Secenekler { get; } = new();
    /// <summary>
    /// Info and warning lines in the order they were added; when the usable area is invalid, the
    /// offset's own notes are appended here too.
    /// </summary>
    public List<string> Notlar { get; } = new();
    /// <summary>Bant X-uzunluğu (m) = max(0, bandGenisligi − kazikCap − 2·ekKenarPayi)</summary>
    public double BantXM { get; set; }
    public double BantYM { get; set; }
    /// <summary>
    /// Lower spacing bound: the larger of 2.5·diameter and diameter plus the minimum clear gap.
    /// </summary>
    public double EnAzAralikM { get; set; }
    public double EnBuyukAralikM { get; set; }
    /// <summary>ceil(talep ÷ tekKapasite × tepeCarpani)</summary>
    public int GerekenAdet { get; set; }
    /// <summary>
    /// Stays 0 unless both demand and single-pile capacity are positive.
    /// </summary>
    public double TepeCarpani { get; set; }
    /// <summary>Seçenekler listesine hiç ekleme olmazsa null</summary>
    public SihirbazSecenegi? Onerilen => Secenekler.Count > 0 ? Secenekler[0] : null;
}

/// <summary>Elverişli alan bandına sığan x/y adet kombinasyonlarından karelaj aralığı önerir.</summary>
public static class KazikYerlesimSihirbazi
{
    /// <summary>
    /// Applied after sorting, so only the best-ranked candidates survive.
    /// </summary>
    public const int EnFazlaSecenek = 10;
    public const double VarsayilanTepeCarpani = 1.35;
    /// <summary>
    /// Upper limit on piles tried along one axis by AdetAralik.
    /// </summary>
    private const int MaxAralikAdetMutlak = 60;

    /// <summary>
    /// Every early return yields Hesaplandi false and an empty option list, with only the reason
    /// recorded in Notlar.
    /// </summary>
    public static SihirbazSonucu Oner(
        TemelAlani alan,
        KazikYerlesimKurali kural,
        double talepKn = 0,
        double tekKazikKapasitesiKn = 0,
        double enBuyukAralikM = 0,
        double tepeCarpani = VarsayilanTepeCarpani)
    {
        var s = new SihirbazSonucu();

        if (!alan.Var)
        {
            s.Notlar.Add("Sihirbaz: alan veya kazık tanımı eksik, öneri üretilmedi.");
            return s;
        }

        OfsetSonucu ofs = alan.KullanilabilirAlan();
        if (!ofs.Gecerli)
        {
            s.Notlar.Add("Sihirbaz: elverişli alan geçersiz sırayı, ekin veya devri geçersiz ondalık sayı.");
            s.Notlar.AddRange(ofs.Notlar);
            return s;
        }

        // The 0.05 m floor keeps the later spacing ÷ diameter ratios finite when the rule's
        // diameter is zero or negative.
        double cap = Math.Max(0.05, kural.CapM);
        // Reserve kept from each bounding-box edge: the pile radius plus a non-negative extra
        // margin, so pile edges stay inside the area.
        double rezervM = cap / 2.0 + Math.Max(0.0, kural.EkKenarPayiM);
        (double minX, double minY, double maxX, double maxY) = Geometri.SinirKutusu(ofs.Koseler);
        // Equals width − 2·reserve; e.g. width 12 m, diameter 0.8 m, margin 0.1 m gives reserve
        // 0.5 m and a band of 11 m.
        double bantXM = maxX - rezervM - (minX + rezervM);
        double bantYM = maxY - rezervM - (minY + rezervM);
        s.BantXM = Math.Max(0, bantXM);
        s.BantYM = Math.Max(0, bantYM);

        // Example: diameter 0.8 m and clear gap 1.0 m give max(2.0, 1.8) = 2.0 m.
        double enAz = Math.Max(2.5 * cap, cap + Math.Max(0.0, kural.EnAzNetAciklikM));
        // Without a supplied upper bound the default is 8·diameter; the next line raises it to the
        // lower bound if it falls below that.
        double enBuy = enBuyukAralikM > 1e-9 ? enBuyukAralikM : 8.0 * cap;
        if (enBuy < enAz) { enBuy = enAz; }
        s.EnAzAralikM = enAz;
        s.EnBuyukAralikM = enBuy;

        s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(
            "INFO · Bant {0:0.00} × {1:0.00} m (ek kenar payı {2:0.00} m kazık yarıçapı).",
            s.BantXM, s.BantYM, rezervM));
        s.Notlar.Add(
            $"INFO · Aday aralık aralığı: {enAz:0.00} m (2,5·çap {2.5 * cap:0.00} m, çap + net açıklık {cap + Math.Max(0.0, kural.EnAzNetAciklikM):0.00} m) ≤ m ≤ {enBuy:0.00} m"
            + (enBuyukAralikM > 1e-9 ? " (üst sınır verilen değer)." : " (üst sınır varsayılan 8·çap)."));

        int sikisik = 0;

        // A zero or negative peak factor falls back to the 1.35 default.
        double Vapc = tepeCarpani > 1e-9 ? tepeCarpani : VarsayilanTepeCarpani;
        if (talepKn > 1e-9 && tekKazikKapasitesiKn > 1e-9)
        {
            double sIs = talepKn / tekKazikKapasitesiKn;
            // Example: 5000 kN over 1000 kN is 5, times 1.35 is 6.75, rounded up to 7 piles.
            sikisik = (int)Math.Ceiling(sIs * Vapc);
            s.GerekenAdet = sikisik;
            s.TepeCarpani = Vapc;
            s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K(
                "INFO · Talep {0:0.0} kN / kapasite {1:0.0} kN × tepe payı {2:0.00} = {3:0.0} kN → en az {4} adet.",
                talepKn, tekKazikKapasitesiKn, sIs, Vapc, sikisik));
        }
        else
        {
            s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("INFO · Talep (N) veya tek taşıma kapasitesi bilinmediğinden adet tablosu solandı; aday lodulko, El ile hesaba hazırla."));
        }

        // Either list being empty means no spacing in range fits that axis, which ends the wizard.
        List<int> xFazla = AdetAralik(s.BantXM, enAz, enBuy);
        List<int> yFazla = AdetAralik(s.BantYM, enAz, enBuy);
        if (xFazla.Count == 0 || yFazla.Count == 0)
        {
            s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Sihirbaz: Verilen bantta izin verilen minimum aralık çifti bulunmadı; verildiği gibi önerilmez."));
            return s;
        }

        var adaylar = new List<SihirbazSecenegi>();
        foreach (int ax in xFazla)
        {
            foreach (int yi in yFazla)
            {
                // Spacing is band ÷ (count − 1), so the outer piles sit on both band ends; a
                // single pile gets spacing 0.
                double adx = ax > 1 ? s.BantXM / (ax - 1) : 0.0;
                double ady = yi > 1 ? s.BantYM / (yi - 1) : 0.0;
                var o = new SihirbazSecenegi
                {
                    NX = ax, NY = yi, AralikXM = adx, AralikYM = ady,
                    SdX = adx > 0.0 ? adx / cap : 0.0,
                    SdY = ady > 0.0 ? ady / cap : 0.0,
                };
                // Load fields are filled only when a required count exists; otherwise
                // KapasiteYeter keeps its default true.
                if (sikisik > 0)
                {
                    o.KapasiteYeter = o.Adet >= sikisik;
                    o.OrtalamaYukKn = talepKn / o.Adet;
                    o.OrtalamaKullanim = o.OrtalamaYukKn / tekKazikKapasitesiKn;
                }
                adaylar.Add(o);
            }
        }

        // Options with enough piles come first, then fewer piles, then spacings closer to square.
        foreach (SihirbazSecenegi o in adaylar
                     .OrderByDescending(b => b.KapasiteYeter)
                     .ThenBy(b => b.Adet)
                     .ThenBy(b => Math.Abs(b.AralikXM - b.AralikYM))
                     .Take(EnFazlaSecenek))
        {
            var kok = new List<string>();
            if (o.NX == 1 || o.NY == 1)
            {
                kok.Add(QuadeLin.Ortak.OrtakDil.K("tek satır"));
            }
            // Flags a spacing below three diameters on either axis; a zero ratio (single pile on
            // that axis) is not flagged.
            if (o.SdX > 0.0 && o.SdX < 2.999999999 || o.SdY > 0.0 && o.SdY < 2.999999999)
            {
                kok.Add("aralığı <3 x-çapı (SdMinDilbere salt öneri)");
            }
            if (sikisik > 0 && !o.KapasiteYeter)
            {
                kok.Add(QuadeLin.Ortak.OrtakDil.K("kapasite yetersiz ({0} adet gerek)", sikisik));
            }
            // Per-pile load scaled by the peak factor exceeding single-pile capacity.
            if (sikisik > 0 && o.OrtalamaKullanim * Vapc > 1.0 + 1e-9)
            {
                kok.Add(QuadeLin.Ortak.OrtakDil.K("Kapasitenin %{0:0}'i kullanıldı (kasa tepe payı UYAP tepe kazık standardizasyonu ile birlikte yok sayılmadı, burada %35 %1.22,1-pay farkı yoksayılır).", o.OrtalamaKullanim * Vapc * 100.0));
            }
            o.Not = string.Join(" · ", kok);
            s.Secenekler.Add(o);
        }

        // True when at least one option was listed.
        s.Hesaplandi = s.Secenekler.Count > 0;
        s.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("INFO · {0} aday yaratıldı; {1} tanesi listelendi.", adaylar.Count, s.Secenekler.Count));
        return s;

        // Returns the pile counts whose spacing band ÷ (count − 1) lies within [enAzM, enBuyukM].
        // Example: band 10 m, limits 2.0 to 6.4 m gives 3, 4, 5, 6 (5.0, 3.33, 2.5, 2.0 m); 7
        // would give 1.67 m.
        static List<int> AdetAralik(double bandMetre, double enAzM, double enBuyukM)
        {
            var r = new List<int>();
            // A band shorter than the minimum spacing holds only one pile on this axis.
            if (bandMetre < enAzM - 1e-9) { r.Add(1); return r; }
            for (int ak = 2; ak <= MaxAralikAdetMutlak; ak++)
            {
                double ad = bandMetre / (ak - 1);
                // Spacing shrinks as the count grows, so a too-wide spacing moves on to more
                // piles, while the first too-tight one ends the search.
                if (ad > enBuyukM + 1e-9) { continue; }
                if (ad < enAzM - 1e-9) { break; }
                r.Add(ak);
            }
            return r;
        }
    }

    /// <summary>
    /// Switches the rule to grid layout at the given anchor with zero offsets and copies in the
    /// option's spacings.
    /// </summary>
    public static void Uygula(KazikYerlesimKurali kural, SihirbazSecenegi secenek, KazikDayanagi dayanak = KazikDayanagi.SolAlt)
    {
        kural.Tip = KazikYerlesimTipi.Karelaj;
        kural.Dayanak = dayanak;
        kural.OtelemeXM = 0.0;
        kural.OtelemeYM = 0.0;
        // Tek kazıklı doğrultuda kuraldaki aralık değiştirilmez
        if (secenek.NX > 1)
        {
            kural.AralikXM = secenek.AralikXM;
        }
        if (secenek.NY > 1)
        {
            kural.AralikYM = secenek.AralikYM;
        }
    }
}
