/*
 * Turns a pile layout rule and a foundation area into numbered pile positions, and checks pile
 * moves and finished layouts for clearance. Uret checks the area and the rule, keeps piles the
 * user moved by hand, and builds raw candidates as a rotated square grid, a triangular grid or
 * rings. It filters each candidate against the usable boundary, any inner void, edge margins,
 * no-pile points and the kept piles. It then renumbers everything and adds warnings. Uret,
 * TasimaUygunMu and CakismalariBul share no state; each works only on its arguments.
 */
using QuadeLin.Ortak;

using KazikTemelleri.Domain;
using KazikDogrultusu = ZeminIyilestirme.Domain.KarelajDogrultusu;

namespace KazikTemelleri.Plan;

/// <summary>
/// Kural tabanlı kazık yerleşim çekirdeği.
///
/// Düzen, temel alanının kullanılabilir (ofsetli) geometrisinden karelaj, üçgen
/// veya halka olarak türetilir. Elle taşınmış mevcut kazıklar korunur; yeni
/// kazıklar bunlarla çakışmayacak şekilde eklenir.
///
/// Numaralama: satırlar üst → alt (büyük Y önce), her satırda sol → sağ.
/// Halka düzeninde dış halkadan içe, her halkada açıya göre; merkez kazığı en sonda.
/// </summary>
public static class KazikYerlesim
{
    /// <summary>
    /// Upper limit on grid candidates; a square or triangular grid with more cells than this yields
    /// no candidates at all.
    /// </summary>
    private const int EnFazlaAday = 400000;
    /// <summary>
    /// One millimetre in metres: the bucket size for grouping rows and ring radii when numbering,
    /// and the smallest spacing the grid generators accept.
    /// </summary>
    public const double SatirToleransiM = 0.001;

    /// <summary>
    /// Returns a result carrying piles, rejection counts and notes. Each early exit (no boundary,
    /// inactive rule, invalid offset area) returns with notes only. Otherwise kept piles go in
    /// first, then every surviving candidate, and the whole list is renumbered.
    /// </summary>
    public static KazikYerlesimSonucu Uret(KazikYerlesimKurali kural, TemelAlani alan,
        IReadOnlyList<KazikYeri>? mevcutlar = null)
    {
        var sonuc = new KazikYerlesimSonucu();
        if (!alan.Var)
        {
            sonuc.Notlar.Add("No foundation boundary exists; the rule is not applied.");
            return sonuc;
        }

        if (!kural.Aktif)
        {
            sonuc.Notlar.Add("The rule is inactive; no piles are arranged.");
            return sonuc;
        }

        var ofset = alan.KullanilabilirAlan();
        // Offset notes are copied before the validity check, so the reason for an invalid area
        // still reaches the caller.
        sonuc.Notlar.AddRange(ofset.Notlar);
        if (!ofset.Gecerli)
        {
            return sonuc;
        }

        sonuc.KullanilabilirAlan = ofset.Koseler;

        // Elle taşınmış kazıklar kullanıcı düzeninin parçası sayılır ve korunur;
        // yeni kazıklar bunlarla en az net açıklığı koruyacak şekilde eklenir.
        var kullanicilar = (mevcutlar ?? Array.Empty<KazikYeri>())
            .Where(k => k.ElleTasindi)
            .Select(k => k.Kopyala())
            .ToList();
        foreach (var m in kullanicilar)
        {
            // Kept piles take the current rule's diameter and number, so later clearance checks
            // use this rule's size even for piles placed under an earlier one.
            m.CapM = kural.CapM;
            m.KuralNo = kural.No;
            sonuc.Kaziklar.Add(m);
        }
        // Counts only piles flagged as moved by hand; other existing piles are dropped and
        // regenerated.
        sonuc.KorunanAdet = kullanicilar.Count;

        var aciRad = DuzenAcisi(kural, alan);
        // Edge margin is the pile radius plus any non-negative extra margin, e.g. D = 0.6 and
        // extra 0.15 give 0.45 m from the usable boundary to the pile centre.
        var kenar = kural.CapM / 2.0 + Math.Max(0.0, kural.EkKenarPayiM);

        // Aday noktalar kural tipine göre üretilir; halka düzeni temel merkezine göre kurulur.
        var ham = kural.Tip switch
        {
            KazikYerlesimTipi.Karelaj => KarelajUret(kural, ofset.Koseler, aciRad, kenar),
            KazikYerlesimTipi.Halka => HalkaUret(kural, HalkaMerkezi(alan), sonuc.Notlar),
            _ => UcgenUret(kural, ofset.Koseler, aciRad, kenar),
        };
        // Empty output also results when the grid is too large or there is no valid ring.
        if (ham.Count == 0)
        {
            sonuc.Notlar.Add("The rule did not generate any pile positions; check spacing and offsets.");
        }
        var payK = kural.CapM / 2.0 + Math.Max(0.0, kural.EkKenarPayiM);
        // No-pile points reject candidates within the pile radius, never less than 0.05 m: D =
        // 0.06 gives 0.05 m, D = 0.8 gives 0.4 m.
        var yasakYaricap = kural.YasakNoktalar.Count > 0
            ? Math.Max(0.05, kural.CapM / 2.0) : 0.0;
        // Minimum centre distance to a kept pile, e.g. D = 0.6 and clearance 0.3 give 0.9 m.
        // Candidates are tested only against kept piles; spacing among new piles comes from the
        // pattern itself.
        var minMesafe = kural.CapM + Math.Max(0.0, kural.EnAzNetAciklikM);

        // A void is only considered when it has at least three corners.
        var ics = alan.IcBoslukKoseleri();
        foreach (var n in ham)
        {
            // Kullanılabilir alanın dışına düşen aday elenir.
            if (!Geometri.Iceride(n, ofset.Koseler))
            {
                sonuc.DisaridaElenen++;
                continue;
            }
            // İç boşluk varsa: boşluğa düşen aday elenir; boşluk kenarına kenar
            // payından yakın olan aday da elenir.
            if (ics.Count >= 3)
            {
                if (Geometri.Iceride(n, ics))
                {
                    sonuc.DisaridaElenen++;
                    continue;
                }
                // The 1e-9 slack keeps a candidate that sits exactly on the margin line.
                if (payK > 1e-12 && Geometri.KenaraUzaklik(n, ics) < payK - 1e-9)
                {
                    sonuc.KenardanElenen++;
                    continue;
                }
            }
            if (yasakYaricap > 1e-12 && kural.YasakNoktalar.Any(y => y.Uzaklik(n) < yasakYaricap))
            {
                sonuc.YasaktanElenen++;
                continue;
            }
            // The outer edge check uses the offset boundary, so the margin applies on top of the
            // offset.
            if (payK > 1e-12 && Geometri.KenaraUzaklik(n, ofset.Koseler) < payK - 1e-9)
            {
                sonuc.KenardanElenen++;
                continue;
            }
            // Korunan kazıklarla en az net açıklık korunur.
            if (kullanicilar.Any(k => k.Nokta.Uzaklik(n) < minMesafe - 1e-9))
            {
                sonuc.CakismadanElenen++;
                continue;
            }
            sonuc.Kaziklar.Add(new KazikYeri
            {
                X = n.X, Y = n.Y, CapM = kural.CapM, KuralNo = kural.No,
            });
        }

        // Numbering reorders the list, so kept piles get new numbers along with the new ones.
        if (kural.Tip == KazikYerlesimTipi.Halka)
        {
            HalkaNumarala(sonuc.Kaziklar, HalkaMerkezi(alan));
        }
        else
        {
            SolUsttenNumarala(sonuc.Kaziklar);
        }

        var enKucukAralik = kural.EnKucukAralikM();
        // For rings, the rule's smallest spacing is compared with the required centre distance
        // only when it is positive.
        if (kural.Tip == KazikYerlesimTipi.Halka
            && enKucukAralik > 1e-9
            && enKucukAralik < kural.CapM + Math.Max(0.0, kural.EnAzNetAciklikM) - 1e-9)
        {
            sonuc.Notlar.Add(OrtakDil.K(
                "Warning: Ring tolerance {0:0.###} m is smaller than the pile diameter plus the minimum net clearance ({1:0.###} m); adjacent piles in the neighboring ring may collide.",
                enKucukAralik,
                kural.CapM + Math.Max(0.0, kural.EnAzNetAciklikM)));
        }
        // Applies to every pattern; e.g. D = 0.6 warns when the smallest spacing is under 1.5 m.
        if (enKucukAralik < 2.5 * kural.CapM - 1e-9)
        {
            sonuc.Notlar.Add(OrtakDil.K(
                "Warning: Minimum pile spacing ({0:0.###} m) is below 2.5 * D ({1:0.###} m); the pile set does not act as a fully unified 2D block at 25% spacing; confirm the group has been reviewed as a sparse group plate/all-piles method (CPG-04 FAZ 1, AASHTO/Salgado pp. 1561-1569).",
                enKucukAralik, 2.5 * kural.CapM));
        }
        if (sonuc.YasaktanElenen > 0)
        {
            sonuc.Notlar.Add(OrtakDil.K(
                "{0} positions rejected because they are in the advisory no-pile point data.",
                sonuc.YasaktanElenen));
        }

        sonuc.Notlar.Add(OrtakDil.K(
            "Generated {0} piles ({1}). Preserved {2}; outside coverage {3}; edge clearance {4}; overlap clearance {5}.",
            sonuc.Adet, kural.Tip, sonuc.KorunanAdet, sonuc.DisaridaElenen, sonuc.KenardanElenen, sonuc.CakismadanElenen));

        if (sonuc.Adet == 0)
        {
            sonuc.Notlar.Add("No pile satisfies the geometry and clearance; adjust spacing/offsets.");
        }

        return sonuc;
    }

    /// <summary>Halka yerleşimi için merkez: dairesel temelde daire merkezi, aksi halde sınır kutusunun merkezi.</summary>
    public static Nk HalkaMerkezi(TemelAlani alan)
    {
        // A circular foundation uses its stored centre even before the boundary check.
        if (alan.DaireselMi)
        {
            return alan.DaireMerkezi;
        }

        if (!alan.Var)
        {
            return new Nk(0, 0);
        }

        // Otherwise the centre of the axis-aligned bounding box, e.g. box (0,0)-(10,6) gives
        // (5,3).
        var (minX, minY, maxX, maxY) = alan.Kutu();
        return new Nk((minX + maxX) / 2.0, (minY + maxY) / 2.0);
    }

    /// <summary>
    /// Merkez çevresinde halka noktaları üretir: halkalar büyük yarıçaptan
    /// küçüğe işlenir, her halkada kazıklar ilk açıdan başlayarak eşit açıyla
    /// dizilir; istenirse merkez kazığı eklenir.
    /// </summary>
    private static List<Nk> HalkaUret(KazikYerlesimKurali kural, Nk merkez, List<string> notlar)
    {
        // Ring points are not offset or clipped here; Uret filters them like grid candidates.
        var noktalar = new List<Nk>();
        var i = 0;
        // Rings are visited largest radius first, and i counts in that sorted order, so ring
        // numbers in notes follow radius rather than input order.
        foreach (var halka in kural.Halkalar.OrderByDescending(h => h.YaricapM))
        {
            i++;
            var n = halka.AdetBul();
            if (halka.YaricapM <= 1e-9 || n < 1)
            {
                notlar.Add(OrtakDil.K(
                    "Register-given ring no {0} not generated (radius/tolerance was not given).",
                    i));
                continue;
            }

            // When no count is given, the derived count is reported with its arc spacing, e.g.
            // radius 3 m and 12 piles give 2π·3/12 ≈ 1.571 m.
            if (halka.Adet <= 0)
            {
                notlar.Add(OrtakDil.K(
                    "Ring no {0}: radius {1:0.###} m, tolerance {2:0.###} m → {3} piles (circumferential spacing {4:0.###} m).",
                    i, halka.YaricapM, halka.YayAraligiM, n,
                    2.0 * Math.PI * halka.YaricapM / n));
            }

            for (var j = 0; j < n; j++)
            {
                // Angles start at the rule's first angle and step by 360/n degrees,
                // counter-clockwise from the +X axis.
                var aci = (kural.HalkaIlkAciDerece + (360.0 * j / n)) * Math.PI / 180.0;
                noktalar.Add(new Nk(
                    merkez.X + halka.YaricapM * Math.Cos(aci),
                    merkez.Y + halka.YaricapM * Math.Sin(aci)));
            }
        }

        if (kural.MerkezKazigi)
        {
            // The centre pile is appended after all rings, so it is a candidate even with no valid
            // ring.
            noktalar.Add(merkez);
        }

        if (noktalar.Count == 0)
        {
            notlar.Add(OrtakDil.K("No valid ring definition; ring not generated."));
        }

        return noktalar;
    }

    public static void HalkaNumarala(List<KazikYeri> kaziklar, Nk merkez)
    {
        // Sort keys: centre piles (within 1 mm of the centre) go last; then radius in 1 mm
        // buckets, largest first; then polar angle from 0 upward; finally original position, so
        // ties keep their input order.
        var sirali = kaziklar
            .Select((k, i) => (pile: k, index: i, distance: k.Nokta.Uzaklik(merkez)))
            .OrderBy(x => x.distance < SatirToleransiM ? 1 : 0)
            .ThenByDescending(x => Math.Round(x.distance / SatirToleransiM))
            .ThenBy(x =>
            {
                var aci = Math.Atan2(x.pile.Y - merkez.Y, x.pile.X - merkez.X);
                if (aci < 0.0)
                {
                    aci += 2.0 * Math.PI;
                }

                // An angle a hair below 2π is folded to 0, so a pile just below the +X axis
                // numbers with the first pile of its ring, not the last.
                if (aci >= 2.0 * Math.PI - 1e-9)
                {
                    aci = 0.0;
                }

                // Angles are bucketed at 1e-9 rad so floating noise does not reorder piles at the
                // same angle.
                return Math.Round(aci / 1e-9);
            })
            .ThenBy(x => x.index)
            .Select(x => x.pile)
            .ToList();

        // The caller's list is reordered in place and numbers start at 1.
        kaziklar.Clear();
        kaziklar.AddRange(sirali);
        for (var i = 0; i < kaziklar.Count; i++)
        {
            kaziklar[i].No = i + 1;
        }
    }

    /// <summary>
    /// Satır/sütun izgarasını sol üst'ten sağ alt'a numaralar: aynı Y (±tol)
    /// grubu bir satır; satırın içinde soldan sağa; satırlar üstten alta.
    /// </summary>
    public static void SolUsttenNumarala(List<KazikYeri> kaziklar)
    {
        // Rows are Y rounded to 1 mm buckets: Y = 2.0004 and 1.9996 both round to 2000 and share a
        // row. Higher rows come first, then X ascending, then input order.
        var sirali = kaziklar
            .Select((k, i) => (pile: k, index: i))
            .OrderByDescending(x => Math.Round(x.pile.Y / SatirToleransiM))
            .ThenBy(x => x.pile.X)
            .ThenBy(x => x.index)
            .Select(x => x.pile)
            .ToList();
        kaziklar.Clear();
        kaziklar.AddRange(sirali);
        for (var i = 0; i < kaziklar.Count; i++)
        {
            kaziklar[i].No = i + 1;
        }
    }

    /// <summary>Bir eksende ızgaranın hizalanma biçimi.</summary>
    internal enum Hiza { Izgara = 0, Bas = 1, Son = 2, Orta = 3 }

    /// <summary>
    /// Kuralın derece cinsinden düzen açısı; "kenara paralel" doğrultuda seçilen
    /// kenarın açısı eklenir.
    /// </summary>
    private static double DuzenAcisi(KazikYerlesimKurali kural, TemelAlani alan)
    {
        // The rule's own angle in degrees is the result unless the layout is edge-parallel with a
        // valid edge index.
        var derece = kural.AciDerece;
        if (kural.Dogrultu != KazikDogrultusu.KenaraParalel)
        {
            return derece;
        }

        var sira = kural.ParalelKenarSirasi;
        if (sira < 0 || sira >= alan.Koseler.Count)
        {
            return derece;
        }

        // Edge sira runs from corner sira to the next, wrapping to corner 0 after the last. It
        // uses the raw boundary, not the offset area. Edge (0,0)-(4,4) adds 45°.
        var a = alan.Koseler[sira];
        var b = alan.Koseler[(sira + 1) % alan.Koseler.Count];
        return derece + Math.Atan2(b.Y - a.Y, b.X - a.X) * 180.0 / Math.PI;
    }

    private static List<Nk> KarelajUret(KazikYerlesimKurali kural, IReadOnlyList<Nk> alan,
        double aciRad, double kenarPayi)
    {
        var aday = new List<Nk>();
        // Spacing is floored at 1 mm to avoid division by zero in EksenIzgarasi.
        var aralikX = Math.Max(SatirToleransiM, kural.AralikXM);
        var aralikY = Math.Max(SatirToleransiM, kural.AralikYM);
        var (c, s) = CosSin(aciRad);
        // The area is measured in the grid's local frame. YerelKutu applies the inverse rotation
        // and Dondur rotates generated points back to world coordinates.
        var (minX, minY, maxX, maxY) = YerelKutu(alan, c, s);
        var (eksenminX, ekseny) = DayanakEksenleri(kural.Dayanak);
        // Yatay (yerel X) eksen: sol/sağ dayanak hizalaması.
        var (xa, nx) = EksenIzgarasi(minX, maxX, aralikX, kural.OtelemeXM, eksenminX, kenarPayi);
        // Dikey (yerel Y) eksen: alt/üst dayanak hizalaması.
        var (ya, ny) = EksenIzgarasi(minY, maxY, aralikY, kural.OtelemeYM, ekseny, kenarPayi);
        // The product is taken as long so a huge count cannot overflow int before the limit test.
        if (nx < 1 || ny < 1 || (long)nx * ny > EnFazlaAday)
        {
            return aday;
        }

        // Generation order does not matter, since Uret renumbers afterwards.
        for (var ix = 0; ix < nx; ix++)
        {
            for (var iy = 0; iy < ny; iy++)
            {
                aday.Add(Dondur(xa + (ix * aralikX), ya + (iy * aralikY), c, s));
            }
        }

        return aday;
    }

    private static List<Nk> UcgenUret(KazikYerlesimKurali kural, IReadOnlyList<Nk> alan,
        double aciRad, double kenarPayi)
    {
        var aday = new List<Nk>();
        var aralik = Math.Max(SatirToleransiM, kural.UcgenKenariM);
        // Row pitch of an equilateral grid, e.g. side 2 m gives 1.732 m between rows.
        var yukseklik = aralik * Math.Sqrt(3.0) / 2.0;
        var (c, s) = CosSin(aciRad);
        var (minX, minY, maxX, maxY) = YerelKutu(alan, c, s);
        var (eksenminX, ekseny) = DayanakEksenleri(kural.Dayanak);
        double xa;
        int nx;
        if (eksenminX == Hiza.Izgara)
        {
            // Ofsete oturan ızgara bir aralık geriden başlar ve tek satırların
            // yarım aralık kayması için fazladan kolon üretir.
            var izgaraMin = Math.Floor((minX - kural.OtelemeXM) / aralik) * aralik
                + kural.OtelemeXM - aralik;
            xa = izgaraMin;
            // Starting one spacing early and adding three columns covers the box even after odd
            // rows shift by half a spacing.
            nx = (int)Math.Floor((maxX - xa) / aralik) + 3;
        }
        else
        {
            // Dayanak hizası; tek satırların yarım aralık kayması için bir kolon fazla.
            var (xbas, xn) = EksenIzgarasi(minX, maxX, aralik, kural.OtelemeXM, eksenminX, kenarPayi);
            xa = xbas;
            nx = xn + 1;
        }

        var (ya, ny) = EksenIzgarasi(minY, maxY, yukseklik, kural.OtelemeYM, ekseny, kenarPayi);
        if (nx < 1 || ny < 1 || (long)nx * ny > EnFazlaAday)
        {
            return aday;
        }

        for (var iy = 0; iy < ny; iy++)
        {
            var y = ya + (iy * yukseklik);
            // Odd rows shift half a side to the right, forming the triangular pattern. Stray
            // points outside the area are removed in Uret.
            var tekSatirKaymasi = iy % 2 == 0 ? 0.0 : aralik / 2.0;
            for (var ix = 0; ix < nx; ix++)
            {
                aday.Add(Dondur(xa + (ix * aralik) + tekSatirKaymasi, y, c, s));
            }
        }

        return aday;
    }

    /// <summary>
    /// Corner anchors align each axis to its start or end side; any other anchor centres both axes.
    /// </summary>
    internal static (Hiza x, Hiza y) DayanakEksenleri(KazikDayanagi d) => d switch
    {
        KazikDayanagi.SolAlt => (Hiza.Bas, Hiza.Bas),
        KazikDayanagi.SolUst => (Hiza.Bas, Hiza.Son),
        KazikDayanagi.SagAlt => (Hiza.Son, Hiza.Bas),
        KazikDayanagi.SagUst => (Hiza.Son, Hiza.Son),
        _ => (Hiza.Orta, Hiza.Orta),
    };

    /// <summary>
    /// Bir eksen için ilk kazık koordinatı ve kazık sayısı. Izgara hizasında
    /// ofsete oturan hücre ızgarası kullanılır; aksi halde kenar payları içinde
    /// kalan aralık dayanak tarafına (baş/son) ya da ortaya hizalanır. Yer
    /// kalmazsa tek kazık ortaya konur.
    /// </summary>
    internal static (double baslangic, int hucreSayisi) EksenIzgarasi(
        double minK, double maxK, double aralik, double ofset, Hiza dayanak, double baslangic)
    {
        // Two modes: Izgara aligns cells to multiples of the spacing plus the offset; other modes
        // fit as many spacings as fit between the inner margins. The baslangic parameter is the
        // edge margin.
        aralik = Math.Max(SatirToleransiM, aralik);
        if (dayanak == Hiza.Izgara)
        {
            var hucreBas = Math.Floor((minK - ofset) / aralik) * aralik + ofset;
            // Example: min 0.3, max 5.0, spacing 1, offset 0 gives start 0 and floor(5)+2 = 7
            // points (0…6), covering the box.
            return (hucreBas, (int)Math.Floor((maxK - hucreBas) / aralik) + 2);
        }

        var alt = minK + baslangic;
        var ust = maxK - baslangic;
        if (ust - alt < 1e-9)
        {
            // If the margins overlap, one point is placed at the midpoint plus offset.
            return ((minK + maxK) / 2.0 + ofset, 1);
        }

        // Example: range 0…5, margin 0.5, spacing 1.5 gives alt 0.5, ust 4.5 and 3 points. Bas
        // starts at 0.5, Son at 1.5 (ending at 4.5), and Orta at 1.0 (1, 2.5, 4). The offset is
        // added after alignment.
        var adet = (int)Math.Floor((ust - alt) / aralik + 1e-9) + 1;
        return dayanak switch
        {
            Hiza.Bas => (alt + ofset, adet),
            Hiza.Son => (ust - ((adet - 1) * aralik) + ofset, adet),
            _ => ((alt + ust) / 2.0 - ((adet - 1) * aralik / 2.0) + ofset, adet),
        };
    }

    private static (double c, double s) CosSin(double derece)
    {
        // Treats its argument as degrees; callers pass the degree value from DuzenAcisi.
        var rad = derece * Math.PI / 180.0;
        return (Math.Cos(rad), Math.Sin(rad));
    }

    /// <summary>
    /// Rotates a local point counter-clockwise by the angle whose cosine and sine are given.
    /// </summary>
    private static Nk Dondur(double x, double y, double c, double s)
        => new Nk((x * c) - (y * s), (x * s) + (y * c));

    /// <summary>Köşelerin yerel (döndürülmüş) eksendeki sınır kutusu.</summary>
    private static (double minX, double minY, double maxX, double maxY) YerelKutu(
        IReadOnlyList<Nk> alan, double c, double s)
    {
        // Starting at the extreme values lets the first corner set all four bounds; with no
        // corners the extremes come back unchanged.
        var minX = double.MaxValue;
        var minY = double.MaxValue;
        var maxX = double.MinValue;
        var maxY = double.MinValue;
        foreach (var n in alan)
        {
            // Inverse rotation into the local frame, the transpose of the matrix in Dondur.
            var x = (n.X * c) + (n.Y * s);
            var y = (-n.X * s) + (n.Y * c);
            minX = Math.Min(minX, x);
            maxX = Math.Max(maxX, x);
            minY = Math.Min(minY, y);
            maxY = Math.Max(maxY, y);
        }

        return (minX, minY, maxX, maxY);
    }

    /// <summary>
    /// Taşıma kontrolü: <paramref name="tasinanNo"/> nolu kazık
    /// <paramref name="hedef"/> noktasına taşınırsa diğer kazıklarla en az net
    /// açıklık korunur mu? İlk ihlal eden kazık bildirilir.
    /// </summary>
    public static KazikTasimaDenetimi TasimaUygunMu(
        IReadOnlyList<KazikYeri> hepsi, int tasinanNo, Nk hedef, double enAzNetAciklikM)
    {
        // Only the first pile with this number is checked; if none has it, the move is accepted
        // with no message and pile number 0.
        var tasinan = hepsi.FirstOrDefault(k => k.No == tasinanNo);
        if (tasinan is null)
        {
            return new KazikTasimaDenetimi(true, string.Empty, 0);
        }

        // Piles sharing the moved pile's number are all skipped. The first violator in list order
        // is reported.
        foreach (var k in hepsi)
        {
            if (k.No == tasinanNo)
            {
                continue;
            }

            // Required centre distance is the mean of both diameters plus clearance. For D 0.6 and
            // 0.8 with clearance 0.5 it is 1.2 m; at 1.0 m the net gap is 0.3 m, so the move
            // fails.
            var gerekli = ((k.CapM + tasinan.CapM) / 2.0) + Math.Max(0.0, enAzNetAciklikM);
            var uzaklik = k.Nokta.Uzaklik(hedef);
            if (uzaklik < gerekli - 1e-9)
            {
                var aciklik = uzaklik - ((k.CapM + tasinan.CapM) / 2.0);
                // A negative net gap means the pile shafts overlap, and the message gives the
                // overlap depth.
                var mesaj = aciklik >= 0
                    ? $"{k.No} numaralı kazıkla hedef konumda net açıklık {aciklik:0.###} m kalır — gerekli: ≥ {enAzNetAciklikM:0.###} m."
                    : $"{k.No} numaralı kazıkla hedef konumda kenarlar örtüşür (eksi {-aciklik:0.###} m).";
                return new KazikTasimaDenetimi(false, mesaj, k.No);
            }
        }

        return new KazikTasimaDenetimi(true, string.Empty, 0);
    }

    /// <summary>
    /// Yerleşik düzenin çakışma denetimi: en az net açıklığı sağlamayan her
    /// kazık çifti bildirilir; en çok 50 çift listelenir.
    /// </summary>
    public static List<string> CakismalariBul(IReadOnlyList<KazikYeri> hepsi, double enAzNetAciklikM)
    {
        var notlar = new List<string>();
        // Checks every unordered pair once, which takes quadratic time in the pile count.
        for (var i = 0; i < hepsi.Count; i++)
        {
            for (var j = i + 1; j < hepsi.Count; j++)
            {
                var k1 = hepsi[i];
                var k2 = hepsi[j];
                var gerekli = ((k1.CapM + k2.CapM) / 2.0) + Math.Max(0.0, enAzNetAciklikM);
                var uzaklik = k1.Nokta.Uzaklik(k2.Nokta);
                if (uzaklik < gerekli - 1e-9)
                {
                    notlar.Add(OrtakDil.K(
                        "⚠ Kök düzensizliği: Kazık {0} ile Kazık {1} arası {2:0.###} m < {3:0.###} m (şartname çakışma denetimi).",
                        k1.No, k2.No, uzaklik, gerekli));
                    // After the fiftieth clash a closing note is added and the scan stops, so the
                    // list holds at most 51 entries.
                    if (notlar.Count >= 50)
                    {
                        notlar.Add("… ek çakışanlar bulundu; en çok 50 tanesi gösterilir.");
                        return notlar;
                    }
                }
            }
        }

        return notlar;
    }
}

