/*
 * Produces a plan of ground-improvement columns for a foundation area from a placement rule. Uret
 * first takes the usable polygon from the area. It keeps manually moved columns and re-stamps them
 * with the rule. It then builds candidate centres for the rule type, filters them against the
 * polygon, its edges, forbidden points and the kept columns, and adds notes with the counts. The
 * grid builders share one scheme: Sinir projects the polygon into a frame rotated by the layout
 * angle, EksenDayanagi lays out the axes there, and Donustur rotates each node back. TasimaUygunMu
 * and CakismalariBul check centre distances between existing columns against a minimum net
 * clearance.
 */
using System.Runtime.CompilerServices;
using QuadeLin.Ortak;
using rn;
using ZeminIyilestirme.Birim;
using ZeminIyilestirme.Domain;
using Nk = KazikTemelleri.Plan.Nk;
using Geometri = KazikTemelleri.Plan.Geometri;
using KazikTasimaDenetimi = KazikTemelleri.Plan.KazikTasimaDenetimi;

namespace ZeminIyilestirme.Plan;

public static class Yerlesim
{
    /// <summary>
    /// Upper limit on the nodes of one candidate lattice. A generator returns an empty list when
    /// its node count exceeds this. The product is formed in long so that very small spacings
    /// cannot overflow int.
    /// </summary>
    private const int IzgaraUstSiniri = 400000;

    public static YerlesimSonucu Uret(YerlesimKurali kural, TemelAlani alan,
        IReadOnlyList<Domain.Kolon>? mevcutlar = null)
    {
        var sonuc = new YerlesimSonucu();
        // An area or rule that is not usable ends the call here with one note and no columns.
        if (!alan.Var) { sonuc.Notlar.Add(sz.IJ()); return sonuc; }
        if (!kural.Aktif) { sonuc.Notlar.Add(sz.Ij()); return sonuc; }

        // The switch below reads kural.Tip after this call. When TipiDuzelt returns true, a note
        // carrying the method name and the resulting Tip is recorded.
        if (kural.TipiDuzelt())
            sonuc.Notlar.Add(OrtakDil.K(sz.IK(),
                YontemAdlari.Ad(kural.Yontem), kural.Tip));

        var offset = alan.KullanilabilirAlan();
        sonuc.Notlar.AddRange(offset.Notlar);
        // When the usable polygon is invalid, the result holds only the notes collected so far.
        if (!offset.Gecerli) return sonuc;
        sonuc.KullanilabilirAlan = offset.Koseler;

        // Mevcut (elle taşınmış) kolonlar korunur; plan onlarla çakışmaz.
        var elleTasinanlar = (mevcutlar ?? Array.Empty<Domain.Kolon>())
            .Where(k => k.ElleTasindi).Select(k => k.Kopyala()).ToList();
        // Each kept column gets the current rule's method, diameter (IcCapM for inner-net
        // columns), levels, empty-drill length and rule number. Its X and Y are not changed.
        foreach (var k in elleTasinanlar)
        {
            k.Yontem = kural.Yontem;
            k.CapM = k.IcAg ? kural.IcCapM : kural.CapM;
            k.UstKotM = kural.UstKotM;
            k.AltKotM = kural.AltKotM;
            k.BosDelgiM = kural.BosDelgiM;
            k.KuralNo = kural.No;
            sonuc.Kolonlar.Add(k);
        }
        sonuc.KorunanAdet = elleTasinanlar.Count;

        var aci = KarelajAciHesapla(kural, alan);
        // The edge margin is half the diameter plus the extra margin, with the extra margin
        // clamped at zero. For example, CapM 0.6 and EkKenarPayiM 0.2 give 0.5.
        var kenarPay = kural.CapM / 2.0 + Math.Max(0, kural.EkKenarPayiM);

        // Candidates from the square, triangular and box generators carry stage 0. Any other Tip
        // takes the injection branch, which supplies stages 1 to 3.
        List<KolonAdayi> aday = kural.Tip switch
        {
            YerlesimTipi.Karelaj => KareIzgara(kural, offset.Koseler, aci, kenarPay)
                .Select(m => new KolonAdayi(m, 0)).ToList(),
            YerlesimTipi.Ucgenleme => UcgenIzgara(kural, offset.Koseler, aci, kenarPay)
                .Select(m => new KolonAdayi(m, 0)).ToList(),
            YerlesimTipi.KutuCevreleyici => KutuCevreleyici(kural, offset.Koseler)
                .Select(m => new KolonAdayi(m, 0)).ToList(),
            _ => Enjeksiyon(kural, offset.Koseler, aci, kenarPay),
        };

        if (aday.Count == 0)
            sonuc.Notlar.Add(sz.Ik());

        var kutu = kural.Tip == YerlesimTipi.KutuCevreleyici;
        // Sadece kutu (çevreleyici) türünde plan kolonu alan sınırındaki eksene
        // doğrudan düşebilir; diğer türlerde kenar payı zorunludur.
        double kenarMin = kutu ? 0 : kural.CapM / 2.0 + Math.Max(0, kural.EkKenarPayiM);
        // The forbidden radius is used only when forbidden points exist. It is half the diameter,
        // but never less than 0.05.
        var yasakYaricap = kural.YasakNoktalar.Count > 0 ? Math.Max(0.05, kural.CapM / 2.0) : 0;
        // Candidates are checked only against the kept manual columns, not against each other. The
        // required distance is the full diameter plus the non-negative minimum net clearance.
        var cakismaMesafesi = kural.CapM + Math.Max(0, kural.EnAzNetAciklikM);
        // The tests run in a fixed order, so a rejected candidate increments exactly one counter:
        // the one for the first test it fails.
        foreach (var (merkez, kademe) in aday)
        {
            // Box candidates are skipped for this test because they are generated on the polygon
            // boundary itself.
            if (!kutu && !Geometri.Iceride(merkez, offset.Koseler))
            {
                sonuc.DisaridaElenen++;
                continue;
            }
            if (yasakYaricap > 1e-12 && kural.YasakNoktalar.Any(y => y.Uzaklik(merkez) < yasakYaricap))
            {
                sonuc.YasaktanElenen++;
                continue;
            }
            if (kenarMin > 1e-12 && Geometri.KenaraUzaklik(merkez, offset.Koseler) < kenarMin - 1e-9)
            {
                sonuc.KenardanElenen++;
                continue;
            }
            // Box candidates are not compared with the manual columns.
            if (!kutu && elleTasinanlar.Any(k => k.Nokta.Uzaklik(merkez) < cakismaMesafesi - 1e-9))
            {
                sonuc.CakismadanElenen++;
                continue;
            }

            sonuc.Kolonlar.Add(new Domain.Kolon
            {
                X = merkez.X,
                Y = merkez.Y,
                Kademe = kademe,
                Yontem = kural.Yontem,
                CapM = kural.CapM,
                UstKotM = kural.UstKotM,
                AltKotM = kural.AltKotM,
                BosDelgiM = kural.BosDelgiM,
                KuralNo = kural.No,
                ElleTasindi = false,
            });
        }

        // Kutu türünde iç ağ kolonları kullanılabilir alanın içine ayrı bir ızgarayla yerleştirilir.
        var icAgSayisi = 0;
        if (kutu && kural.IcAgAcik)
        {
            // Inner-net settings are written to icKural. Levels, rule number and forbidden points
            // are still read from the outer kural.
            var icKural = kural.Kopyala();
            // Any inner type other than Ucgenleme produces a square grid.
            icKural.Tip = kural.IcAgTipi == YerlesimTipi.Ucgenleme
                ? YerlesimTipi.Ucgenleme
                : YerlesimTipi.Karelaj;
            icKural.CapM = Math.Max(0.05, kural.IcCapM);
            icKural.AralikXM = kural.IcAralikXM;
            icKural.AralikYM = kural.IcAralikYM;
            icKural.UcgenKenariM = kural.IcUcgenKenariM;
            var icKenarPay = icKural.CapM / 2.0 + Math.Max(0, kural.EkKenarPayiM);
            var icAday = icKural.Tip == YerlesimTipi.Ucgenleme
                ? UcgenIzgara(icKural, offset.Koseler, aci, icKenarPay)
                : KareIzgara(icKural, offset.Koseler, aci, icKenarPay);
            // Perimeter columns sit on the boundary, so inner centres closer to the edge than half
            // of each diameter combined would overlap them. For example, diameters 0.8 and 0.4
            // need 0.6.
            var sinir = kural.CapM / 2.0 + icKural.CapM / 2.0; // kutu ile iç ağ kolonu arası
            var icYasakYaricap = kural.YasakNoktalar.Count > 0 ? Math.Max(0.05, icKural.CapM / 2.0) : 0;
            foreach (var merkez in icAday)
            {
                if (!Geometri.Iceride(merkez, offset.Koseler)) continue;
                if (Geometri.KenaraUzaklik(merkez, offset.Koseler) < sinir - 1e-9) continue;
                if (icYasakYaricap > 1e-12 && kural.YasakNoktalar.Any(y => y.Uzaklik(merkez) < icYasakYaricap)) continue;
                // Against manual columns, the inner net checks only that the columns do not touch.
                // EnAzNetAciklikM is not added here.
                if (elleTasinanlar.Any(k => k.Nokta.Uzaklik(merkez) < (k.CapM + icKural.CapM) / 2.0 - 1e-9)) continue;
                sonuc.Kolonlar.Add(new Domain.Kolon
                {
                    X = merkez.X,
                    Y = merkez.Y,
                    Kademe = 0,
                    Yontem = kural.Yontem,
                    CapM = icKural.CapM,
                    UstKotM = kural.UstKotM,
                    AltKotM = kural.AltKotM,
                    BosDelgiM = kural.BosDelgiM,
                    KuralNo = kural.No,
                    ElleTasindi = false,
                    IcAg = true,
                });
                icAgSayisi++;
            }
            sonuc.Notlar.Add(OrtakDil.K(sz.IL(), icAgSayisi,
                icKural.Tip == YerlesimTipi.Ucgenleme ? sz.IM() : sz.Il(),
                icKural.CapM));
        }

        // For the staged injection type, the surviving columns are counted per stage and reported
        // in one note.
        if (kural.Tip == YerlesimTipi.EnjeksiyonKademeli)
        {
            var k1 = sonuc.Kolonlar.Count(k => k.Kademe == 1);
            var k2 = sonuc.Kolonlar.Count(k => k.Kademe == 2);
            var k3 = sonuc.Kolonlar.Count(k => k.Kademe == 3);
            sonuc.Notlar.Add(OrtakDil.K(sz.Im(), k1, k2, k3));
        }

        if (kutu && sonuc.Adet > 0)
        {
            // The spacing is clamped to a positive value before it is used in the arithmetic and
            // the messages.
            var net = Math.Max(1e-9, kural.AralikXM);
            // A positive bosluk means the diameter exceeds the centre spacing along the perimeter,
            // so neighbouring columns overlap; it is passed in centimetres. For example, CapM 0.6
            // and spacing 0.5 give 10. Otherwise the other message receives the gap between
            // columns.
            var bosluk = kural.CapM - net;
            var cevre = Geometri.Cevre(offset.Koseler);
            sonuc.Notlar.Add(bosluk > 1e-6
                ? Birimler.Not(FormattableStringFactory.Create(sz.In(), bosluk * 100, net, kural.CapM, cevre))
                : Birimler.Not(FormattableStringFactory.Create(sz.IN(), net, kural.CapM, -bosluk * 100)));
            if (kural.IcAgAcik)
                sonuc.Notlar.Add(OrtakDil.K(sz.IO()));
            else
                sonuc.Notlar.Add(OrtakDil.K(sz.Io()));
        }

        if (sonuc.YasaktanElenen > 0)
            sonuc.Notlar.Add(OrtakDil.K(sz.IP(), sonuc.YasaktanElenen));

        // The summary note gives the placed count, the type, the kept count and the three
        // rejection counters.
        sonuc.Notlar.Add(OrtakDil.K(sz.Ip(),
            sonuc.Adet, kural.Tip, sonuc.KorunanAdet, sonuc.DisaridaElenen, sonuc.KenardanElenen, sonuc.CakismadanElenen));

        // The area is that of the usable polygon. It is the reference for the achieved replacement
        // ratio, which is reported next to the rule's target ratio.
        var alanM2 = Geometri.Alan(offset.Koseler);
        if (sonuc.Adet > 0)
            sonuc.Notlar.Add(OrtakDil.K(sz.IQ(),
                kural.AlanDegistirmeOrani * 100, sonuc.GerceklesenAr(alanM2) * 100));
        if (sonuc.Adet == 0)
            sonuc.Notlar.Add(OrtakDil.K(sz.Iq()));

        return sonuc;
    }

    /// <summary>
    /// Returns AciDerece unchanged unless the direction is edge-parallel and the edge index is
    /// valid. In that case the direction of edge sira of the original polygon is added. For
    /// example, an edge from (0,0) to (10,10) is at 45°, so AciDerece 5 gives 50.
    /// </summary>
    private static double KarelajAciHesapla(YerlesimKurali kural, TemelAlani alan)
    {
        var aci = kural.AciDerece;
        if (kural.Dogrultu != KarelajDogrultusu.KenaraParalel)
            return aci;
        var sira = kural.ParalelKenarSirasi;
        if (sira < 0 || sira >= alan.Koseler.Count)
            return aci;
        var bas = alan.Koseler[sira];
        var son = alan.Koseler[(sira + 1) % alan.Koseler.Count];
        var kenarAci = Math.Atan2(son.Y - bas.Y, son.X - bas.X) * 180.0 / Math.PI;
        return aci + kenarAci;
    }

    private static List<Nk> KareIzgara(YerlesimKurali kural, IReadOnlyList<Nk> alan, double aciDerece,
        double kenarPayi)
    {
        var sonuc = new List<Nk>();
        // Spacings are floored at 1 mm, so a zero or negative rule value cannot stall the loops or
        // divide by zero.
        var ax = Math.Max(0.001, kural.AralikXM);
        var ay = Math.Max(0.001, kural.AralikYM);
        var (cos, sin) = Aci(aciDerece);
        var (minU, minV, maxU, maxV) = Sinir(alan, cos, sin);

        var (dx, dy) = KolonDayanak(kural.Dayanak);
        var (x0, nx) = EksenDayanagi(minU, maxU, ax, kural.OtelemeXM, dx, kenarPayi);
        var (y0, ny) = EksenDayanagi(minV, maxV, ay, kural.OtelemeYM, dy, kenarPayi);
        // No axis on either direction, or too many nodes, produces an empty candidate list instead
        // of a partial one.
        if (nx < 1 || ny < 1 || (long)nx * ny > IzgaraUstSiniri) return sonuc;

        for (var i = 0; i < nx; i++)
        for (var j = 0; j < ny; j++)
        {
            var u = x0 + i * ax;
            var v = y0 + j * ay;
            sonuc.Add(Donustur(u, v, cos, sin));
        }
        return sonuc;
    }

    /// <summary>
    /// Maps the corner anchor to one anchor per axis. A right corner anchors X at the high end, and
    /// a top corner anchors Y at the high end. Any other value centres both axes.
    /// </summary>
    internal static (Dayanak X, Dayanak Y) KolonDayanak(KolonDayanagi dayanak) => dayanak switch
    {
        KolonDayanagi.SolAlt => (Dayanak.SolAlt, Dayanak.SolAlt),
        KolonDayanagi.SagAlt => (Dayanak.SagUst, Dayanak.SolAlt),
        KolonDayanagi.SolUst => (Dayanak.SolAlt, Dayanak.SagUst),
        KolonDayanagi.SagUst => (Dayanak.SagUst, Dayanak.SagUst),
        _ => (Dayanak.Dagilimi, Dayanak.Dagilimi),
    };

    /// <summary>
    /// Izgara ekseninin başlangıcını ve eksen sayısını verir. Serbest dayanakta eksenler
    /// aralığın katlarına oturur; diğerlerinde kenar payı içinde alttan, üstten ya da ortalanarak dizilir.
    /// </summary>
    internal static (double Baslangic, int Sayi) EksenDayanagi(double minU, double maxU, double aralik,
        double oteleme, Dayanak slot, double kenarPayi)
    {
        // In the free branch, bas is the highest point at or below minU that lies on oteleme plus
        // a multiple of aralik. The +2 carries the axes past maxU. For example, minU 1.3, maxU
        // 4.2, aralik 1, oteleme 0 give bas 1 and 5 axes.
        aralik = Math.Max(0.001, aralik);
        if (slot == Dayanak.Serbest)
        {
            var bas = Math.Floor((minU - oteleme) / aralik) * aralik + oteleme;
            return (bas, (int)Math.Floor((maxU - bas) / aralik) + 2);
        }

        // The other anchors work inside the bounds shrunk by the edge margin. For example, bounds
        // 0 to 10, margin 0.5 and spacing 2 give 5 axes. SolAlt starts at 0.5, SagUst starts at
        // 1.5 so the last axis ends at 9.5, and the centred anchor starts at 1.
        var alt = minU + kenarPayi;
        var ust = maxU - kenarPayi;
        // A band narrower than twice the margin still gets one axis, placed at the middle of the
        // full bounds.
        if (ust - alt < 1e-9) return ((minU + maxU) / 2 + oteleme, 1);
        // The small tolerance keeps an exact fit: a span of 9 with spacing 3 yields 4 axes even if
        // the division lands just under 3.
        var n = (int)Math.Floor((ust - alt) / aralik + 1e-9) + 1;
        double baslangic;
        switch (slot)
        {
            case Dayanak.SolAlt:
                baslangic = alt + oteleme;               // (alt)
                break;
            case Dayanak.SagUst:
                baslangic = ust - (n - 1) * aralik + oteleme; // (üst)
                break;
            default:
                baslangic = (alt + ust) / 2 - (n - 1) * aralik / 2 + oteleme;  // (dağılımı ortala)
                break;
        }
        return (baslangic, n);
    }

    private static List<Nk> KutuCevreleyici(YerlesimKurali kural, IReadOnlyList<Nk> alan)
    {
        var sonuc = new List<Nk>();
        if (alan.Count < 3) return sonuc;
        var hedef = Math.Max(0.05, kural.AralikXM);
        // Points closer than this are merged. The distance is half the target spacing or a quarter
        // of the diameter (at least 0.05), whichever is smaller. For example, target 1 and CapM
        // 0.6 give 0.15.
        var kapatmaMesafesi = Math.Min(hedef * 0.5, Math.Max(0.05, kural.CapM * 0.25));

        // Corners are added first, so when points are merged the corner points are the ones kept.
        foreach (var kayma in alan) sonuc.Add(kayma);

        var kalan = hedef;
        for (var i = 0; i < alan.Count; i++)
        {
            var bas = alan[i];
            var bit = alan[(i + 1) % alan.Count];
            var uzunluk = bas.Uzaklik(bit);
            if (uzunluk < 1e-9) continue;
            var (ux, uy) = ((bit.X - bas.X) / uzunluk, (bit.Y - bas.Y) / uzunluk);
            // Points stop just short of the edge end, because that end is the next corner and is
            // already in the list.
            for (var konum = kalan; konum < uzunluk - 1e-9; konum += hedef)
                sonuc.Add(new Nk(bas.X + ux * konum, bas.Y + uy * konum));

            var kalanKenar = uzunluk - kalan;
            // The leftover distance carries across the corner, so spacing is measured along the
            // perimeter. For example, target 1 on an edge of 2.5 places points at 1 and 2, and the
            // next edge then starts at 0.5. An edge shorter than the pending distance only reduces
            // it.
            kalan = kalanKenar > 0 ? hedef - (kalanKenar % hedef) : kalan - uzunluk;
            if (kalan <= 1e-9) kalan = hedef;
        }

        // The pairwise scan keeps the first point of every cluster closer than the merge distance.
        var benzersiz = new List<Nk>();
        foreach (var n in sonuc)
            if (!benzersiz.Any(b => b.Uzaklik(n) < kapatmaMesafesi))
                benzersiz.Add(n);
        return benzersiz;
    }

    private static List<Nk> UcgenIzgara(YerlesimKurali kural, IReadOnlyList<Nk> alan, double aciDerece,
        double kenarPayi)
    {
        var sonuc = new List<Nk>();
        var kenar = Math.Max(0.001, kural.UcgenKenariM);
        // Rows are a triangle height apart, so three neighbouring nodes form an equilateral
        // triangle. For example, a side of 2 gives a row spacing of about 1.732.
        var yukseklik = kenar * Math.Sqrt(3) / 2.0;
        var (cos, sin) = Aci(aciDerece);
        var (minU, minV, maxU, maxV) = Sinir(alan, cos, sin);

        var (dx, dy) = KolonDayanak(kural.Dayanak);
        double baslangicX;
        int sayiX;
        if (dx == Dayanak.Serbest)
        {
            // The free X start is one side earlier than the aligned multiple, and the count gets
            // +3. Together these let the odd rows, shifted half a side, still cover the whole
            // width.
            baslangicX = Math.Floor((minU - kural.OtelemeXM) / kenar) * kenar + kural.OtelemeXM - kenar;
            sayiX = (int)Math.Floor((maxU - baslangicX) / kenar) + 3;
        }
        else
        {
            (baslangicX, sayiX) = EksenDayanagi(minU, maxU, kenar, kural.OtelemeXM, dx, kenarPayi);
            // One extra column is added because odd rows shift right by half a side.
            sayiX += 1;
        }
        var (baslangicY, sayiY) = EksenDayanagi(minV, maxV, yukseklik, kural.OtelemeYM, dy, kenarPayi);
        if (sayiX < 1 || sayiY < 1 || (long)sayiX * sayiY > IzgaraUstSiniri) return sonuc;

        for (var j = 0; j < sayiY; j++)
        {
            var v = baslangicY + j * yukseklik;
            var kaydirma = j % 2 == 0 ? 0 : kenar / 2.0;
            for (var i = 0; i < sayiX; i++)
            {
                var u = baslangicX + i * kenar + kaydirma;
                sonuc.Add(Donustur(u, v, cos, sin));
            }
        }
        return sonuc;
    }

    private static List<KolonAdayi> Enjeksiyon(YerlesimKurali kural, IReadOnlyList<Nk> alan,
        double aciDerece, double kenarPayi)
    {
        var sonuc = new List<KolonAdayi>();
        var birincilAralik = Math.Max(0.001, kural.BirincilAralikM);
        var yarimAralik = birincilAralik / 2.0;
        var (cos, sin) = Aci(aciDerece);
        var (minU, minV, maxU, maxV) = Sinir(alan, cos, sin);

        var (dx, dy) = KolonDayanak(kural.Dayanak);
        var (x0, nx) = EksenDayanagi(minU, maxU, birincilAralik, kural.OtelemeXM, dx, kenarPayi);
        var (y0, ny) = EksenDayanagi(minV, maxV, birincilAralik, kural.OtelemeYM, dy, kenarPayi);
        // Nodes lie on a half-spacing lattice. With an anchored axis, 2·n half-steps reach half a
        // primary spacing beyond the last primary axis. For example, 3 primary axes give 6 nodes.
        var sayiX = dx == Dayanak.Serbest ? (int)Math.Floor((maxU - x0) / yarimAralik) + 2 : 2 * nx;
        var sayiY = dy == Dayanak.Serbest ? (int)Math.Floor((maxV - y0) / yarimAralik) + 2 : 2 * ny;
        if (sayiX < 1 || sayiY < 1 || (long)sayiX * sayiY > IzgaraUstSiniri) return sonuc;

        // Çift/çift düğümler birincil, tek/tek düğümler üçüncül, karışıklar ikincil kademedir.
        for (var i = 0; i < sayiX; i++)
        for (var j = 0; j < sayiY; j++)
        {
            var tekI = i % 2 != 0;
            var tekJ = j % 2 != 0;
            int kademe;
            // Stage is chosen by index parity. For example, (0,0) is stage 1, (1,0) and (0,1) are
            // stage 2, and (1,1) is stage 3.
            if (!tekI && !tekJ) kademe = 1;
            else if (tekI && tekJ) kademe = 3;
            else kademe = 2;
            // Disabled secondary or tertiary stages are left out here, before the candidate
            // filters in Uret.
            if (kademe == 2 && !kural.IkincilAcik) continue;
            if (kademe == 3 && !kural.UcunculAcik) continue;
            sonuc.Add(new KolonAdayi(
                Donustur(x0 + i * yarimAralik, y0 + j * yarimAralik, cos, sin), kademe));
        }
        return sonuc;
    }

    // ---------- Yardımcılar ----------

    private static (double Cos, double Sin) Aci(double deg)
    {
        var r = deg * Math.PI / 180.0;
        return (Math.Cos(r), Math.Sin(r));
    }

    /// <summary>
    /// Rotates a point by the layout angle back into plan coordinates. It inverts the projection
    /// used in Sinir.
    /// </summary>
    private static Nk Donustur(double u, double v, double cos, double sin)
        => new(u * cos - v * sin, u * sin + v * cos);

    /// <summary>
    /// Projects every corner into the frame rotated by minus the angle and returns the extents
    /// there. An empty polygon returns the initial MaxValue and MinValue extremes.
    /// </summary>
    private static (double MinX, double MinY, double MaxX, double MaxY) Sinir(
        IReadOnlyList<Nk> alan, double cos, double sin)
    {
        var minU = double.MaxValue; var minV = double.MaxValue;
        var maxU = double.MinValue; var maxV = double.MinValue;
        foreach (var p in alan)
        {
            var u = p.X * cos + p.Y * sin;
            var v = -p.X * sin + p.Y * cos;
            if (u < minU) minU = u; if (u > maxU) maxU = u;
            if (v < minV) minV = v; if (v > maxV) maxV = v;
        }
        return (minU, minV, maxU, maxV);
    }

    /// <summary>Elle seçili kolon taşınabilir mi? En az net açıklık denetlenir.</summary>
    public static KazikTasimaDenetimi TasimaUygunMu(IReadOnlyList<Domain.Kolon> hepsi,
        int tasinanNo, Nk hedef, double enAzNetAciklikM)
    {
        var tasinan = hepsi.FirstOrDefault(k => k.No == tasinanNo);
        // An unknown column number is reported as movable, with an empty message and 0.
        if (tasinan is null) return new KazikTasimaDenetimi(true, string.Empty, 0);

        // Returns at the first column that would be too close to the target point, giving its
        // number. A negative net value means the two columns would overlap, and the message gives
        // the overlap amount. Otherwise the message gives the net gap and the required clearance.
        foreach (var diger in hepsi)
        {
            if (diger.No == tasinanNo) continue;
            var gerekli = (diger.CapM + tasinan.CapM) / 2.0 +
                          Math.Max(0, enAzNetAciklikM);
            var dist = diger.Nokta.Uzaklik(hedef);
            if (dist < gerekli - 1e-9)
            {
                var net = dist - (diger.CapM + tasinan.CapM) / 2.0;
                var mesaj = net < 0
                    ? $"{diger.No}{sz.IT()}{(-net).ToString(sz.H())}{sz.It()}"
                    : $"{diger.No}{sz.IR()}{net.ToString(sz.H())}{sz.Ir()}{sz.IS()}{enAzNetAciklikM.ToString(sz.H())}{sz.Is()}";
                return new KazikTasimaDenetimi(false, mesaj, diger.No);
            }
        }
        return new KazikTasimaDenetimi(true, string.Empty, 0);
    }

    public static List<string> CakismalariBul(IReadOnlyList<Domain.Kolon> hepsi,
        double enAzNetAciklikM)
    {
        var sonuc = new List<string>();
        // Each unordered pair is checked once. The required distance is half of each diameter
        // combined plus the non-negative clearance.
        for (var i = 0; i < hepsi.Count; i++)
        for (var j = i + 1; j < hepsi.Count; j++)
        {
            var k1 = hepsi[i];
            var k2 = hepsi[j];
            var gerekli = (k1.CapM + k2.CapM) / 2 + Math.Max(0, enAzNetAciklikM);
            var uzaklik = k1.Nokta.Uzaklik(k2.Nokta);
            if (uzaklik >= gerekli - 1e-9) continue;
            sonuc.Add(OrtakDil.K(sz.IU(), k1.No, k2.No, uzaklik, gerekli));
            // After 50 conflicts the scan stops and one closing message is appended, so the list
            // holds at most 51 entries.
            if (sonuc.Count >= 50)
            {
                sonuc.Add(sz.Iu());
                return sonuc;
            }
        }
        return sonuc;
    }

    /// <summary>
    /// A candidate centre with its injection stage; the value is 0 for all non-injection types.
    /// </summary>
    private readonly record struct KolonAdayi(Nk Merkez, int Kademe);

    /// <summary>
    /// Per-axis anchoring used by EksenDayanagi: Serbest aligns axes to multiples of the spacing,
    /// SolAlt and SagUst start from the low or high margin, and Dagilimi centres the axes.
    /// </summary>
    internal enum Dayanak
    {
        Serbest = 0,
        SolAlt = 1,
        SagUst = 2,
        Dagilimi = 3,
    }
}
