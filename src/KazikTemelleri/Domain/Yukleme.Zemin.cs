using GerilmeDurumu = ZeminIyilestirme.Domain.GerilmeDurumu;
namespace KazikTemelleri.Domain;

/// <summary>Üst yapı elemanı (kolon, perde vb.): konum, ayak izi ve yük dağıtım noktaları.</summary>
public sealed class UstYapiElemani
{
    /// <summary>Eleman adı (ör. "U-1", "PER-2").</summary>
    public string Ad { get; set; } = "Eleman";

    /// <summary>Eleman türü.</summary>
    public ElemanTipi Tip { get; set; }

    /// <summary>Proje genel koordinat sistemindeki X konumu [m] — ayak merkezi.</summary>
    public double XM { get; set; }

    /// <summary>Proje genel koordinat sistemindeki Y konumu [m] — ayak merkezi.</summary>
    public double YM { get; set; }

    /// <summary>Yerel X ekseni boyutu [m] (genişlik).</summary>
    public double BxM { get; set; }

    /// <summary>Yerel Y ekseni boyutu [m] (derinlik).</summary>
    public double ByM { get; set; }

    /// <summary>Temas alanı [m²] — BxM × ByM; boyutlardan biri sıfırsa 0.</summary>
    public double AlanM2 => BxM > 1e-9 && ByM > 1e-9 ? BxM * ByM : 0;

    /// <summary>Ayak izi tanımlı mı? <see cref="AlanM2"/> sıfırsa yük tek noktadan (eleman merkezi) aktarılır.</summary>
    public bool AyakIziVar => AlanM2 > 1e-9;

    /// <summary>Dikdörtgen olmayan elemanlar için poligon ayak izi (>=3 köşe).
    /// Boşsa <see cref="BxM"/>×<see cref="ByM"/> dikdörtgeni kullanılır.</summary>
    [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull)]
    public List<AyakIziNoktasi>? AyakIzi { get; set; }

    /// <summary>Elemanın dairesel kesitli olduğunu işaretler.</summary>
    [System.Text.Json.Serialization.JsonIgnore(Condition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingDefault)]
    public bool Dairesel { get; set; }

    /// <summary>Elemanın derin kopyası (ayak izi köşeleri dahil).</summary>
    public UstYapiElemani Kopyala() => new()
    {
        Ad = Ad, Tip = Tip, XM = XM, YM = YM, BxM = BxM, ByM = ByM,
        AyakIzi = AyakIzi?.Select(a => new AyakIziNoktasi { X = a.X, Y = a.Y }).ToList(),
        Dairesel = Dairesel,
    };

    /// <summary>Yükün dağıtılacağı noktalar ve payları (paylar toplamı 1). Perde dışındaki ya da
    /// ayak izi olmayan elemanlarda tek nokta (merkez); poligon ayak izi varsa poligon içine düşen
    /// ızgara noktaları, yoksa dikdörtgen ayak izi üzerindeki ızgara noktaları.</summary>
    public List<(double xM, double yM, double pay)> YukNoktalari(double hedefAdimM = 0.5)
    {
        var noktalar = new List<(double xM, double yM, double pay)>();
        // Only walls with a footprint are spread over several points. Every other element, or any
        // element with a zero dimension, passes its whole load through the centre with share 1.
        if (Tip != ElemanTipi.Perde || !AyakIziVar)
        {
            noktalar.Add((XM, YM, 1.0));
            return noktalar;
        }

        // A zero or negative step falls back to 0.5 m, which keeps the cell counts below finite.
        double adim = hedefAdimM > 1e-6 ? hedefAdimM : 0.5;

        // Polygon corners are used exactly as given. XM/YM are not added as an offset and no
        // rotation is applied.
        var poligon = AyakIzi;
        if (poligon is not null && poligon.Count >= 3)
        {
            double minX = poligon.Min(p => p.X), maxX = poligon.Max(p => p.X), minY = poligon.Min(p => p.Y), maxY = poligon.Max(p => p.Y);
            // The number of cells per axis is clamped to 1..40, so there are at most 1600
            // candidate points. For example, a 3 m span with a 0.5 m step gives 6 cells, while a
            // 25 m span gives ceil(50), clamped to 40, so the real spacing becomes 0.625 m.
            int nxAdim = Math.Clamp((int)Math.Ceiling((maxX - minX) / adim), 1, 40);
            int nyAdim = Math.Clamp((int)Math.Ceiling((maxY - minY) / adim), 1, 40);

            var tumu = new List<(double xM, double yM)>();
            for (int iAdim = 0; iAdim < nxAdim; iAdim++)
            {
                for (int jAdim = 0; jAdim < nyAdim; jAdim++)
                {
                    // Candidate points are cell centres, never on the bounding-box edges. This
                    // keeps them off the polygon edges that lie on the box.
                    double nx = minX + (maxX - minX) * (iAdim + 0.5) / nxAdim, ny = minY + (maxY - minY) * (jAdim + 0.5) / nyAdim;
                    if (NoktaPoligoniIcinde(nx, ny, poligon)) tumu.Add((nx, ny));
                }
            }

            // For a very thin or sliver polygon, no cell centre may fall inside. In that case the
            // load goes back to the element centre.
            if (tumu.Count == 0)
            {
                noktalar.Add((XM, YM, 1.0));
                return noktalar;
            }

            // Equal shares always add up to 1. For example, 12 points inside the polygon each
            // carry 1/12.
            double pay = 1.0 / tumu.Count;
            foreach (var (nx, ny) in tumu) noktalar.Add((nx, ny, pay));
            return noktalar;
        }

        // The rectangle is centred on XM/YM and clamped to 1..20 cells per axis, so it has at most
        // 400 points. For example, a 4 m × 0.3 m wall with a 0.5 m step gives 8 × 1 points, each
        // with a share of 0.125.
        int nxDikdorgen = Math.Clamp((int)Math.Ceiling(BxM / adim), 1, 20), nyDikdorgen = Math.Clamp((int)Math.Ceiling(ByM / adim), 1, 20);
        double payDikdorgen = 1.0 / (nxDikdorgen * nyDikdorgen);
        for (int i = 0; i < nxDikdorgen; i++)
            for (int j = 0; j < nyDikdorgen; j++)
                noktalar.Add((XM - BxM / 2 + BxM * (i + 0.5) / nxDikdorgen, YM - ByM / 2 + ByM * (j + 0.5) / nyDikdorgen, payDikdorgen));
        return noktalar;
    }

    /// <summary>Ray-casting ile noktanın poligon içinde olup olmadığını belirler.</summary>
    private static bool NoktaPoligoniIcinde(double xM, double yM, IReadOnlyList<AyakIziNoktasi> poligon)
    {
        bool iceride = false;
        // j trails i and starts at the last vertex, so the closing edge from the last corner back
        // to the first is also tested.
        for (int i = 0, j = poligon.Count - 1; i < poligon.Count; j = i++)
        {
            // The straddle test is true only when the two ends have different Y. Horizontal edges
            // are therefore skipped, and the division never has a zero denominator.
            if ((poligon[i].Y > yM) != (poligon[j].Y > yM)
             && xM < (poligon[j].X - poligon[i].X) * (yM - poligon[i].Y) / (poligon[j].Y - poligon[i].Y) + poligon[i].X)
                iceride = !iceride;
        }
        return iceride;
    }
}

/// <summary>Ayak izi poligonunun bir köşesi [m].</summary>
public sealed class AyakIziNoktasi
{
    public double X { get; set; }
    public double Y { get; set; }
}

/// <summary>Zemin profilindeki bir tabaka ve parametreleri.</summary>
public sealed class ZeminTabakasi
{
    /// <summary>Tabaka adı (ör. "Tabaka-1").</summary>
    public string Ad { get; set; } = "Tabaka-1";

    /// <summary>Zemin sınıfı.</summary>
    public ZeminSinifi Sinif { get; set; }

    /// <summary>Tabakanın üst kotu [m].</summary>
    public double UstKotM { get; set; }

    /// <summary>Tabakanın kalınlığı (pozitif aşağı) [m].</summary>
    public double KalinlikM { get; set; } = 3.0;

    /// <summary>Alt sınır (UstKotM - KalinlikM) [m].</summary>
    public double AltKotM => UstKotM - KalinlikM;

    /// <summary>Birim hacim ağırlığı [kN/m³].</summary>
    public double GamaKnM3 { get; set; } = 18.0;

    /// <summary>Doygun birim ağırlık [kN/m³] — su altında kullanılır.</summary>
    public double GamaDoyguKnM3 { get; set; } = 20.0;

    /// <summary>Kohezyon [kPa]; drenajsız durumda <see cref="CuKpa"/> olarak kullanılır.</summary>
    public double KohezyonKpa { get; set; } = 0;

    /// <summary>İçsel sürtünme açısı φ' [derece].</summary>
    public double SurtunmeAcisiDerece { get; set; } = 30.0;

    /// <summary>Analiz modu seçimi — drenajlı, drenajsız veya zemin sınıfına göre otomatik.</summary>
    public DurumSecimi DurumSecimi { get; set; } = DurumSecimi.Otomatik;

    /// <summary>Geçerli gerilme durumu; otomatikte kil drenajsız, diğerleri drenajlı.</summary>
    public GerilmeDurumu Durum => DurumSecimi switch
    {
        DurumSecimi.Drenajli   => GerilmeDurumu.Drenajli,
        DurumSecimi.Drenajsiz  => GerilmeDurumu.Drenajsiz,
        _                       => Sinif == ZeminSinifi.Kil ? GerilmeDurumu.Drenajsiz : GerilmeDurumu.Drenajli,
    };

    /// <summary>Gerilme durumunun nereden geldiğini açıklayan metin.</summary>
    public string DurumKaynagi => DurumSecimi switch
    {
        DurumSecimi.Drenajli   => "Drenajlı — kullanıcı seçimi",
        DurumSecimi.Drenajsiz  => "Drenajsız — kullanıcı seçimi",
        _                       => (Durum == GerilmeDurumu.Drenajsiz)
                                        ? "Drenajsız — kil sınıfı varsayılanı"
                                        : $"Drenajlı — {Sinif.ToString()} varsayılanı",
    };
    /// <summary>
    /// Drained layers always report 0 here, whatever KohezyonKpa holds.
    /// </summary>
    public double CuKpa => Durum == GerilmeDurumu.Drenajsiz ? KohezyonKpa : 0;

    /// <summary>Elastisite modülü E [kPa].</summary>
    public double EKpa { get; set; } = 20_000;

    /// <summary>SPT N değeri [darbe/30cm].</summary>
    public double Spt { get; set; } = 15.0;

    /// <summary>CPT koni uç direnci qc [MPa].</summary>
    public double QcMpa { get; set; }

    /// <summary>%50 gerilmedeki eksenel birim deformasyon ε50 [-].</summary>
    public double Eps50 { get; set; }

    /// <summary>Aşırı konsolidasyon oranı OCR [-].</summary>
    public double Ocr { get; set; }

    /// <summary>p-y eğrisi modeli seçimi.</summary>
    public Hesap.PyModel PyModelSecimi { get; set; }

    /// <summary>p-y eğrisi tekrarlı yükleme için mi üretilsin?</summary>
    public bool PyTekrarli { get; set; } = true;

    /// <summary>Matlock p-y çevrimsel yükleme seçeneği.</summary>
    public bool MatlockCevrimsel { get; set; }

    /// <summary>Kum p-y çevrimsel yükleme seçeneği.</summary>
    public bool KumCevrimsel { get; set; }

    /// <summary>Katı kil p-y çevrimsel yükleme seçeneği.</summary>
    public bool KatiKilCevrimsel { get; set; }

    /// <summary>Sıvılaşmış zemin için Rollins p-y eğrisi kullanılsın mı?</summary>
    public bool SivilasmisRollins { get; set; }

    /// <summary>Konsolidasyon katsayısı Cv [m²/yıl].</summary>
    public double CvM2Yil { get; set; }

    /// <summary>Konsolidasyonda çift yönlü drenaj var mı?</summary>
    public bool CiftDrenaj { get; set; }

    /// <summary>p-y başlangıç yatak katsayısı k [kN/m³].</summary>
    public double KpyKnM3 { get; set; }

    /// <summary>Elle girilen birim yan sürtünme fs [kPa].</summary>
    public double FsElleKpa { get; set; }

    /// <summary>Tabakada negatif çevre sürtünmesi etkili mi?</summary>
    public bool NegatifSurtunme { get; set; }

    /// <summary>Negatif sürtünmenin nedeni (açıklama).</summary>
    public string NegatifKaynagi { get; set; } = "";

    /// <summary>Tabaka sıvılaşmış kabul ediliyor mu?</summary>
    public bool Sivilasmis { get; set; }

    /// <summary>Sıvılaşma kabulünün nedeni (açıklama).</summary>
    public string SivilasmaKaynagi { get; set; } = "";

    /// <summary>Plastisite indisi IP [%].</summary>
    public double PlastisiteIndisi { get; set; }

    /// <summary>Kaya tek eksenli basınç dayanımı [kPa].</summary>
    public double QurKpa { get; set; }

    /// <summary>RQD (Rock Quality Designation) [%].</summary>
    public double Rqd { get; set; }

    /// <summary>Kaya kütlesi modülü Em [kPa].</summary>
    public double EmKpa { get; set; }

    /// <summary>Kaya p-y eğrisi için krm sabiti [-].</summary>
    public double Krm { get; set; } = 2e-4;

    /// <summary>Verilen kot (1e-9 toleransla) tabakanın içinde mi?</summary>
    public bool Icinde(double kotM)
        => kotM <= UstKotM + 1e-9 && kotM >= AltKotM - 1e-9;

    /// <summary>Tabakanın yüzeysel kopyası.</summary>
    public ZeminTabakasi Kopyala() => (ZeminTabakasi)MemberwiseClone();
}

/// <summary>Zemin profili: tabakalar ve yeraltı su seviyesi.</summary>
public sealed class ZeminProfili
{
    public List<ZeminTabakasi> Tabakalar { get; set; } = new();

    /// <summary>Yeraltı su seviyesi kotu [m]; NaN ise su yok kabul edilir.</summary>
    public double SuKotuM { get; set; } = double.NaN;

    /// <summary>Profilde en az bir tabaka var mı?</summary>
    public bool Var => Tabakalar.Count > 0;

    /// <summary>Profilin üst sınırı (en üst tabaka) [m].</summary>
    public double UstKotM => Tabakalar.Count == 0 ? 0 : Tabakalar.Max(t => t.UstKotM);

    /// <summary>Profilin alt sınırı (en alt tabaka) [m].</summary>
    public double AltKotM => Tabakalar.Count == 0 ? 0 : Tabakalar.Min(t => t.AltKotM);

    /// <summary>Verilen kotu içeren ilk tabaka; yoksa null.</summary>
    public ZeminTabakasi? KottakiTabaka(double kotM)
        => Tabakalar.FirstOrDefault(tk => tk.Icinde(kotM));

    /// <summary>Profilin kopyası (tabakalar kopyalanarak).</summary>
    public ZeminProfili Kopyala() => new()
    {
        SuKotuM = SuKotuM,
        Tabakalar = Tabakalar.Select(t => t.Kopyala()).ToList(),
    };

    /// <summary>Verilen kotta tabakanın etkin birim hacim ağırlığı: su altında
    /// <c>γ_sat - 9.807</c> (en az 1.0), su üstünde γ.</summary>
    public double EtkinGamaKnM3(ZeminTabakasi t, double kotM)
        => !double.IsNaN(SuKotuM) && kotM < SuKotuM ? Math.Max(1.0, t.GamaDoyguKnM3 - 9.807) : t.GamaKnM3;

    /// <summary>Verilen kottaki toplam düşey gerilme [kPa].</summary>
    public double ToplamGerilmeKpa(double kotM)
    {
        double toplam = 0;
        // Layers are taken top-down so that the break below can stop at the layer that reaches the
        // requested level. If the level is above the profile top, every slice is skipped and the
        // result is 0. If it is below the bottom, all layers are summed.
        foreach (var t in Tabakalar.OrderByDescending(t => t.UstKotM)) // üstten aşağı
        {
            double ust = Math.Min(t.UstKotM, UstKotM);
            double alt = Math.Max(t.AltKotM, kotM);
            // This skips layers lying wholly below the requested level, as well as zero-thickness
            // slices.
            if (ust - alt <= 1e-9) continue;

            double katman;
            // NaN means there is no groundwater. Water at or below the slice bottom means the
            // whole slice uses the dry unit weight. For example, a layer from 0 to -3 m with γ=18,
            // γsat=20 and water at -1 m gives 18·1 + 20·2 = 58 kPa at -3 m.
            if (double.IsNaN(SuKotuM) || SuKotuM <= alt) katman = t.GamaKnM3 * (ust - alt);             // tamamen su üstü
            else if (SuKotuM >= ust) katman = t.GamaDoyguKnM3 * (ust - alt);                             // tamamen su altı
            else katman = t.GamaKnM3 * (ust - SuKotuM) + t.GamaDoyguKnM3 * (SuKotuM - alt);              // su sınırı içinde

            toplam += katman;
            // Once a slice ends exactly at the requested level, deeper layers cannot contribute,
            // so the loop stops.
            if (Math.Abs(alt - kotM) < 1e-9) break;
        }
        return toplam;
    }

    /// <summary>Verilen kottaki efektif düşey gerilme [kPa].</summary>
    public double EfektifGerilmeKpa(double kotM)
    {
        double efektif = 0;
        foreach (var t in Tabakalar.OrderByDescending(t => t.UstKotM))
        {
            double ust = Math.Min(t.UstKotM, UstKotM);
            double alt = Math.Max(t.AltKotM, kotM);
            if (ust - alt <= 1e-9) continue;

            // NaN water level means no pore pressure anywhere, so every slice uses the dry unit
            // weight.
            bool sizintiVar = !double.IsNaN(SuKotuM);
            if (!sizintiVar || SuKotuM >= ust)
            {
                // Unlike EtkinGamaKnM3, the buoyant weight here is not floored at 1.0, so the two
                // can differ when γsat is below 10.807.
                double eff = sizintiVar && SuKotuM >= ust ? t.GamaDoyguKnM3 - 9.807 : t.GamaKnM3;
                efektif += eff * (ust - alt);
            }
            else if (SuKotuM <= alt)
            {
                efektif += t.GamaKnM3 * (ust - alt);
            }
            else
            {
                // For the same example as the total stress, this gives 18·1 + (20 − 9.807)·2 =
                // 38.386 kPa. That is the 58 kPa total minus a water pressure of 9.807·2.
                efektif += t.GamaKnM3 * (ust - SuKotuM);                 // su üstü kısmı
                efektif += (t.GamaDoyguKnM3 - 9.807) * (SuKotuM - alt);   // su altı kısmı
            }

            // This is the same early stop as in the total stress, which keeps both methods summing
            // over identical slices.
            if (Math.Abs(alt - kotM) < 1e-9) break;
        }
        return efektif;
    }
}
