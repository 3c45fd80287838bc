/*
 * Turns plan parts, which are drawn segments tagged with a section number, into pile positions and
 * elevation views. Coz offsets a segment to the pile axis by half the element thickness and spaces
 * piles along it, using the sizes that ElemanOlculeri picks per wall type. Tumu runs Coz over the
 * parts in plan order, drops piles that overlap piles kept from earlier parts, and renumbers the
 * remaining piles per section or across the whole plan. TumGorunusler groups parts by view key
 * into views that carry depth steps, and pile stations for plan-rule wall types, and it adds a
 * one-step view for each section that has no parts.
 */
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

/// <summary>
/// Plan üzerindeki parçaları ve kazıkları hesaplayan geometri katmanı.
/// </summary>
public static class PlanGeometrisi
{
    /// <summary>
    /// Bir plan parçasını geometriye döker.
    /// </summary>
    /// <param name="parca">Çözülecek parça; <paramref name="cephe"/> ile eşleşmeli (CepheNo).</param>
    /// <param name="cephe">Eleman özellikleri (çap/kalınlık/aralık/perde tipi).</param>
    /// <param name="ilkNumara">Bu parçanın kazık numaralarından ilki.</param>
    public static PlanParcaGeometrisi Coz(PlanParcasi parca, ShoringSection cephe,
        int ilkNumara = 1)
    {
        ArgumentNullException.ThrowIfNull(parca);
        ArgumentNullException.ThrowIfNull(cephe);

        double boy = parca.BoyM;
        var (elemanKalinligiM, elemanBoyuM, aralikM) = ElemanOlculeri(cephe);
        // Unit direction of the drawn segment. A segment shorter than 1e-9 m falls back to +X so
        // there is no division by zero, and its piles land on the start point.
        double birimX = boy > 1e-9 ? (parca.X2 - parca.X1) / boy : 1.0;
        double birimY = boy > 1e-9 ? (parca.Y2 - parca.Y1) / boy : 0.0;

        // This is the direction rotated 90° counterclockwise. Disa shifts the axis by +half
        // thickness along it, Ice by −half, and any other placement keeps the drawn line as the
        // axis. For example, 0.8 m piles with Disa on a segment running along +X get an axis moved
        // 0.4 m toward +Y.
        double normalX = -birimY;
        double normalY = birimX;
        double kutuphanedenEksen = parca.Yerlesim == KazikYerlesimi.Disa ? elemanKalinligiM / 2.0
            : parca.Yerlesim == KazikYerlesimi.Ice ? -elemanKalinligiM / 2.0 : 0.0;
        double eksenX1 = parca.X1 + (normalX * kutuphanedenEksen);
        double eksenY1 = parca.Y1 + (normalY * kutuphanedenEksen);
        double eksenX2 = parca.X2 + (normalX * kutuphanedenEksen);
        double eksenY2 = parca.Y2 + (normalY * kutuphanedenEksen);

        bool surekliPerde = SurekliPerdeOlculeri.Araliksiz(cephe.WallType);
        // Plan-rule types take their count from KazikDizilimi, and continuous walls from
        // SurekliPerdeOlculeri with a minimum of 1. Other types use floor(length/spacing)+1, where
        // 1e-9 keeps exact multiples from losing a pile to rounding. For example, 10 m at 0.8 m
        // gives floor(12.5)+1 = 13.
        int adet = KazikDizilimi.PlanKuraliylaDizilir(cephe.WallType)
            ? KazikDizilimi.PlanKuraliAdet(boy, aralikM)
            : surekliPerde
                ? Math.Max(1, SurekliPerdeOlculeri.Adet(boy, aralikM))
                : Math.Max(1, (int)Math.Floor((boy / aralikM) + 1e-9) + 1);

        var sonuc = new PlanParcaGeometrisi
        {
            Parca = parca, Cephe = cephe,
            EksenX1 = eksenX1, EksenY1 = eksenY1, EksenX2 = eksenX2, EksenY2 = eksenY2,
            KalinlikM = elemanKalinligiM, ElemanBoyuM = elemanBoyuM, AralikM = aralikM
        };

        // Continuous walls take each offset and following width from Dizilim, and the flag is true
        // only for diaphragm walls. A width is stored only when it differs from the nominal
        // spacing by more than 1e-6; otherwise it is 0, so a nonzero GenislikM marks an odd-sized
        // element.
        if (surekliPerde && boy > 1e-9)
        {
            var dizi = SurekliPerdeOlculeri.Dizilim(boy, aralikM, cephe.WallType == WallType.DiaphragmWall);
            for (int i = 0; i < dizi.Count; i++)
            {
                var (sapmaM, aralikSonrasiM) = dizi[i];
                double x = eksenX1 + (birimX * sapmaM);
                double y = eksenY1 + (birimY * sapmaM);
                double aralik = Math.Abs(aralikSonrasiM - aralikM) > 1e-6 ? aralikSonrasiM : 0.0;
                sonuc.Kaziklar.Add(new PlanKazigi(x, y, ilkNumara + i, aralik));
            }

            return sonuc;
        }

        // Piles are spread evenly from one end to the other, so both ends get one. With the
        // floor-based count, the real spacing is at or above nominal: 10/12 ≈ 0.833 m for a
        // nominal 0.8 m. A part shorter than one spacing gets a single pile.
        for (int i = 0; i < adet; i++)
        {
            // adet=1: parçanın tek kazığı başlangıç ucundadır
            double sapmaM = adet == 1 ? 0.0 : boy * i / (adet - 1);
            double x = eksenX1 + (birimX * sapmaM);
            double y = eksenY1 + (birimY * sapmaM);
            sonuc.Kaziklar.Add(new PlanKazigi(x, y, ilkNumara + i));
        }

        return sonuc;
    }

    /// <summary>Eleman kalınlığı, eleman boyu ve eleman aralığı — perde tipine göre.</summary>
    public static (double KalinlikM, double ElemanBoyuM, double AralikM) ElemanOlculeri(ShoringSection cephe)
    {
        ArgumentNullException.ThrowIfNull(cephe);
        switch (cephe.WallType)
        {
            // Each branch returns thickness, element length and spacing, each with a lower bound.
            // For diaphragm and sheet pile walls, length and spacing are the same value. For
            // Berlin walls the soldier profile is found by name, ignoring case, and its width
            // (0.30 if not found) is both thickness and element length.
            case WallType.DiaphragmWall:
                double elemanGenisligiM = Math.Max(0.3, SurekliPerdeOlculeri.DiyaframPanelGenisligiM());
                return (Math.Max(0.1, cephe.Wall.Thickness), elemanGenisligiM, elemanGenisligiM);
            case WallType.SheetPileWall:
                SheetPileSection? palplans = SurekliPerdeOlculeri.PalplansProfili(cephe.Wall);
                double palplansGenisligiM = SurekliPerdeOlculeri.PalplansSistemGenisligiM(cephe.Wall);
                return (Math.Max(0.05, palplans?.Height ?? 0.30), palplansGenisligiM, palplansGenisligiM);
            case WallType.BerlinWall:
                SteelBeamSection? kolonProfili = EngineeringLibrary.SoldierProfileSections
                    .FirstOrDefault(section => string.Equals(section.Name,
                        cephe.Wall.SoldierProfile, StringComparison.OrdinalIgnoreCase));
                double boyKalinligiM = Math.Max(0.10, kolonProfili?.Width ?? 0.30);
                return (boyKalinligiM, boyKalinligiM, Math.Max(0.30, cephe.Wall.SoldierSpacing));
            default:
                double kazikCapiM = Math.Max(0.10, cephe.Wall.PileDiameter);
                return (kazikCapiM, kazikCapiM, Math.Max(0.10, cephe.Wall.PileSpacing));
        }
    }

    /// <summary>
    /// Bütün plan parçalarını geometriye döker. Kazık numaraları cephe başına 1'den
    /// (ayarda sürekli numaralandırma açıksa tüm planda tek dizi halinde) ardışık verilir.
    /// Bir cepheye bağlı olmayan parçalar atlanır.
    /// <para>Önceki parçalarda yerleştirilmiş bir kazıkla üst üste gelen kazıklar atlanır
    /// ve <c>SilinenKazik</c> içinde sayılır.</para>
    /// </summary>
    public static List<PlanParcaGeometrisi> Tumu(ProjectModel proje)
    {
        ArgumentNullException.ThrowIfNull(proje);
        var sonuclar = new List<PlanParcaGeometrisi>();
        // Maps a numbering key (a section number, or 0 for plan-wide numbering) to the next free
        // pile number.
        var cephelerArasiNo = new Dictionary<int, int>();
        // Çakışma referansı: önceki parçalarda kabul edilmiş kazıklar (konum + yarıçap).
        var planKazikları = new List<(double X, double Y, double YariCapM)>();
        bool surekliNumaralandir = GlobalSettings.Load().KazikNumaralariSurekli;
        foreach (PlanParcasi parca in proje.Plan.Parcalar)
        {
            ShoringSection? cephe = proje.Sections.FirstOrDefault(section => section.Number == parca.CepheNo);
            // Parts whose section number matches no section get no geometry, so the result can
            // have fewer entries than the plan has parts.
            if (cephe is null) continue;

            // Numbers from Coz are temporary; final numbers are assigned after overlap filtering.
            PlanParcaGeometrisi geo = Coz(parca, cephe, ilkNumara: 1);
            double yariCap = geo.KalinlikM / 2.0;
            // The count is fixed here, so piles are tested only against piles kept from earlier
            // parts. Piles of the same part never remove each other, because this part's kept
            // piles are added to the list only after the loop.
            int oncekiSayi = planKazikları.Count;
            var ciziminKazikları = new List<PlanKazigi>();
            foreach (PlanKazigi kazık in geo.Kaziklar)
            {
                bool ustUste = false;
                for (int i = 0; i < oncekiSayi; i++)
                {
                    double dx = planKazikları[i].X - kazık.X;
                    double dy = planKazikları[i].Y - kazık.Y;
                    double dm = planKazikları[i].YariCapM + yariCap;
                    // Squared distances are compared, so no square root is needed, and 1e-9 keeps
                    // piles that exactly touch. Two 0.8 m piles (radius 0.4) 0.7 m apart give 0.49
                    // < 0.64 and the pile is dropped; at 0.8 m apart, 0.64 is not below 0.64−1e-9,
                    // so it is kept.
                    if ((dx * dx) + (dy * dy) < (dm * dm) - 1e-9)
                    {
                        ustUste = true;
                        break;
                    }
                }

                if (ustUste)
                {
                    geo.SilinenKazik++;
                }
                else
                {
                    ciziminKazikları.Add(kazık);
                }
            }

            foreach (PlanKazigi kazık in ciziminKazikları)
            {
                planKazikları.Add((kazık.X, kazık.Y, yariCap));
            }

            // With continuous numbering every part shares key 0; otherwise parts of one section
            // continue a single sequence. For example, section 2 with parts keeping 5 and then 3
            // piles gets numbers 1–5 and 6–8.
            int ilkNumara = surekliNumaralandir ? 0 : parca.CepheNo;
            int sonraki = cephelerArasiNo.TryGetValue(ilkNumara, out int mevcut) ? mevcut : 1;
            geo.Kaziklar.Clear();
            for (int i = 0; i < ciziminKazikları.Count; i++)
            {
                PlanKazigi kazık = ciziminKazikları[i];
                // GenislikM is carried over so odd element widths survive renumbering.
                geo.Kaziklar.Add(new PlanKazigi(kazık.X, kazık.Y, sonraki + i, kazık.GenislikM));
            }

            cephelerArasiNo[ilkNumara] = sonraki + geo.Kaziklar.Count;
            // If every pile of the part was dropped, IlkKazikNo is still the next free number and
            // the counter does not advance.
            geo.IlkKazikNo = sonraki;
            sonuclar.Add(geo);
        }

        return sonuclar;
    }

    /// <summary>
    /// Çizilmiş parçaların tümünü kapsayan kutu (X1, Y1, X2, Y2) — ekran kutusuna
    /// sığdırmak için. Hiç parça yoksa null.
    /// </summary>
    public static (double X1, double Y1, double X2, double Y2)? Sinirlar(ProjectModel proje)
    {
        List<PlanParcasi> parcalar = proje.Plan.Parcalar;
        // The box uses the drawn endpoints, not the offset axes, so piles shifted outward by half
        // a thickness can fall slightly outside it.
        if (parcalar.Count == 0) return null;
        double x1 = parcalar.Min(parca => Math.Min(parca.X1, parca.X2));
        double x2 = parcalar.Max(parca => Math.Max(parca.X1, parca.X2));
        double y1 = parcalar.Min(parca => Math.Min(parca.Y1, parca.Y2));
        double y2 = parcalar.Max(parca => Math.Max(parca.Y1, parca.Y2));
        return (x1, y1, x2, y2);
    }

    /// <summary>
    /// Plandan ölçülen cephe boylarını cephelere geri uygular ve değişen cepheleri
    /// (ad, eski boy, yeni boy) olarak döndürür.
    /// </summary>
    public static List<(string Ad, double EskiM, double YeniM)> CepheBoylariniGuncelle(ProjectModel proje)
    {
        ArgumentNullException.ThrowIfNull(proje);
        var degisenler = new List<(string, double, double)>();
        foreach (ShoringSection cephe in proje.Sections)
        {
            double planBoyu = proje.Plan.CepheBoyu(cephe.Number);
            // Sections with no measured plan length are left alone, and differences under 0.005 m
            // count as unchanged. The old length is recorded before the section is overwritten in
            // place.
            if (planBoyu <= 1e-6 || Math.Abs(cephe.Length - planBoyu) < 0.005) continue;
            degisenler.Add((cephe.Name, cephe.Length, planBoyu));
            cephe.Length = planBoyu;
        }
        return degisenler;
    }

    public static List<CepheGorunusu> Gorunusler(ProjectModel proje, ShoringSection cephe)
    {
        ArgumentNullException.ThrowIfNull(proje);
        ArgumentNullException.ThrowIfNull(cephe);
        // Rebuilds every view, including the full Tumu geometry, and then keeps only those owned
        // by the given section.
        return TumGorunusler(proje).Where(gorunus => gorunus.SahipCepheNo == cephe.Number).ToList();
    }

    public static List<CepheGorunusu> TumGorunusler(ProjectModel proje)
    {
        ArgumentNullException.ThrowIfNull(proje);
        List<PlanParcaGeometrisi> geometriler = Tumu(proje);
        var sonuc = new List<CepheGorunusu>();
        // The key list keeps the order in which keys are first seen, so views come out in order of
        // each group's first part.
        var anahtarlar = new List<string>();
        var gruplar = new Dictionary<string, List<PlanParcasi>>(StringComparer.Ordinal);
        foreach (PlanParcasi parca in proje.Plan.Parcalar)
        {
            string anahtar = PlanYerlesimi.GorunusAnahtari(parca);
            if (!gruplar.TryGetValue(anahtar, out List<PlanParcasi>? grup))
            {
                grup = new List<PlanParcasi>();
                gruplar[anahtar] = grup;
                anahtarlar.Add(anahtar);
            }
            grup.Add(parca);
        }

        // Counts groups per owning section, meaning the first part's section. GorunusAdi uses this
        // count to decide whether to add a group number, and groups that are skipped later still
        // count.
        var gorunusSayaci = new Dictionary<int, int>();
        foreach (string anahtar in anahtarlar)
        {
            int numara = gruplar[anahtar][0].CepheNo;
            gorunusSayaci[numara] = gorunusSayaci.TryGetValue(numara, out int onceki) ? onceki + 1 : 1;
        }

        var yayinlanan = new Dictionary<int, int>();
        foreach (string anahtar in anahtarlar)
        {
            List<PlanParcasi> grup = gruplar[anahtar];
            int numara = grup[0].CepheNo;
            ShoringSection? cephe = proje.Sections.FirstOrDefault(section => section.Number == numara);
            if (cephe is null) continue;

            var kesintiler = new List<GorunusKademesi>();
            foreach (PlanParcasi parca in grup)
            {
                // Zero-length parts add no step. A part's own excavation depth wins over its
                // section's height, and if the part's section is missing, the group owner's
                // section is used.
                if (parca.BoyM <= 1e-6) continue;
                ShoringSection parcaCephe = proje.Sections.FirstOrDefault(section => section.Number == parca.CepheNo) ?? cephe;
                kesintiler.Add(new GorunusKademesi(parca.BoyM,
                    parca.KaziDerinligiM > 1e-6 ? parca.KaziDerinligiM : parcaCephe.Excavation.Height));
            }
            if (kesintiler.Count == 0) continue;

            // One-based index among the views actually emitted for this section; skipped groups do
            // not advance it.
            int alt = yayinlanan.TryGetValue(numara, out int ayrildigi) ? ayrildigi + 1 : 1;
            yayinlanan[numara] = alt;
            // The view number is the first pile number of the group's first part, or 1 when that
            // part has no geometry.
            int gorunusNumara = geometriler.Where(geo => geo.Parca == grup[0])
                .Select(geo => geo.IlkKazikNo).DefaultIfEmpty(1).First();

            List<GorunusKazigi>? kaziklar = null;
            // Stations exist only for plan-rule types; otherwise Kaziklar stays null. A station is
            // the running length of earlier parts plus the pile's projection onto the part
            // direction from the axis start. For example, a pile 1.5 m into a second part, after a
            // 6 m part, sits at 7.5 m. The running length advances even when geometry is missing.
            if (KazikDizilimi.PlanKuraliylaDizilir(cephe.WallType))
            {
                kaziklar = new List<GorunusKazigi>();
                double tepki = 0.0;
                foreach (PlanParcasi parca in grup)
                {
                    if (parca.BoyM <= 1e-6) continue;
                    PlanParcaGeometrisi? geo = geometriler.FirstOrDefault(g => g.Parca == parca);
                    if (geo is not null)
                    {
                        double dx = (parca.X2 - parca.X1) / parca.BoyM;
                        double dy = (parca.Y2 - parca.Y1) / parca.BoyM;
                        foreach (PlanKazigi kazık in geo.Kaziklar)
                        {
                            double konumM = ((kazık.X - geo.EksenX1) * dx) + ((kazık.Y - geo.EksenY1) * dy);
                            kaziklar.Add(new GorunusKazigi(tepki + konumM, kazık.No));
                        }
                    }
                    tepki += parca.BoyM;
                }
            }
            sonuc.Add(new CepheGorunusu(GorunusAdi(proje, grup, cephe, alt, gorunusSayaci[numara]),
                kesintiler, numara, gorunusNumara) { Kaziklar = kaziklar });
        }

        // A section with no parts still gets a view: one step of at least 0.5 m at its excavation
        // height, numbered 1, with no piles.
        foreach (ShoringSection cephe in proje.Sections)
        {
            if (!proje.Plan.Parcalar.Any(parca => parca.CepheNo == cephe.Number))
                sonuc.Add(new CepheGorunusu(Dil.CepheAdi(cephe.Name),
                    new[] { new GorunusKademesi(Math.Max(0.5, cephe.Length), cephe.Excavation.Height) },
                    cephe.Number, 1));
        }
        return sonuc;
    }

    /// <summary>
    /// Collects the distinct display names of the group's sections in order and joins several names
    /// with " + ". If the joined name is longer than 70 characters, a resource string is built from
    /// the first name and the count of the others. A single-section group gets the plain section
    /// name when it is the section's only view, and otherwise a name with the group index.
    /// </summary>
    private static string GorunusAdi(ProjectModel proje, List<PlanParcasi> grup, ShoringSection cephe,
        int alt, int grupSayisi)
    {
        var alanAdlari = new List<string>();
        foreach (PlanParcasi parca in grup)
        {
            ShoringSection? parcaCephe = proje.Sections.FirstOrDefault(section => section.Number == parca.CepheNo);
            // A part whose section is missing is named through the PartCephes resource using its
            // section number.
            string ad = parcaCephe is null ? Dil.C("PartCephes", parca.CepheNo) : Dil.CepheAdi(parcaCephe.Name);
            if (!alanAdlari.Contains(ad, StringComparer.Ordinal)) alanAdlari.Add(ad);
        }
        if (alanAdlari.Count > 1)
        {
            string birlesik = string.Join(" + ", alanAdlari);
            return birlesik.Length <= 70 ? birlesik : Dil.C("AllPartCephesRemainingCephes", alanAdlari[0], alanAdlari.Count - 1);
        }
        return grupSayisi <= 1 ? cephe.Name : Dil.C("Cephe0GroupView", cephe.Name, alt);
    }
}

/// <summary>Görünüşteki bir kademe: parça boyu ve kazı derinliği (m).</summary>
public sealed record GorunusKademesi(double BoyM, double KaziDerinligiM);
