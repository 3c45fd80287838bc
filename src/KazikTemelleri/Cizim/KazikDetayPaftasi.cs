/*
 * Produces the DXF text of a pile reinforcement detail sheet: a full-length longitudinal section,
 * a per-pile bar schedule, spiral and unfolded ring/Z details, two cross-sections, a wrapped
 * information block and a scaled general layout plan. UretGruplu splits the piles by rounded
 * effective length and calls Uret once per group, swapping m.Kaziklar for each group and restoring
 * it in a finally block. Uret declares the layers and returns a small notice frame when
 * reinforcement or geometry is missing. Otherwise it sizes the paper from the content height and
 * draws each region at offsets from one origin near the top-left frame corner. The private A
 * overloads are the drawing helpers, and every one of them writes into the same DxfYazici.
 */
using System.Globalization;
using QuadeLin.Ortak;
using QuadeLin.Cizim;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Cizim;

/// <summary>Kazık detay paftası: kesit, plan, donatı ve malzeme listesi.</summary>
public static class KazikDetayPaftasi
{
    const string enw = "PAFTA-YAZI";
    /// <summary>
    /// Formats with the given .NET pattern in invariant culture, then turns the decimal point into
    /// a comma; for example 12.345 with "0.##" gives "12.35" and then "12,35".
    /// </summary>
    static string A(double d, string e = "0.##") => d.ToString(e, System.Globalization.CultureInfo.InvariantCulture).Replace('.', ',');

    /// <summary>
    /// Farklı derinlikli kazık gruplarını ayrı ayrı kendi gerçek boylarında çizer.
    /// Tek boyda klasik tek kazık detayına döner.
    /// </summary>
    public static List<(string Ad, string DxfMetni)> UretGruplu(KazikProjeModeli m,
        KancaAcilimSonucu kanca = null, BirlesimSonucu birlesim = null,
        bool donatiOtomatik = false)
    {
        // `using var` disposes the preparation when the method returns. When automatic
        // reinforcement is off the variable is null, and nothing is disposed.
        using var gecici = donatiOtomatik ? PaftaDonatiHazirligi.Otomatik(m, 0, 0, 0) : null;
        // Once the automatic preparation has been applied, the hook-opening result is dropped, so
        // every Uret call below receives a null kanca.
        if (gecici != null && gecici.Uygulandi) kanca = null;
        var k = m.Kazik;
        // Groups piles by effective length rounded to two decimals, longest group first; lengths
        // of 18.004 and 17.996 both round to 18.00 and share a sheet.
        var gruplar = m.Kaziklar.GroupBy(y => Math.Round(y.EtkinBoyM(k.BoyM), 2)).OrderByDescending(g => g.Key).ToList();
        // Zero or one group gives a single sheet. With no piles at all, Uret itself falls back to
        // the notice frame.
        if (gruplar.Count <= 1)
            return new() { (CizimSozlugu.Varsayilan, Uret(m, KazikMetraji.Kur(m, kanca), kanca, birlesim)) };
        var sonuc = new List<(string, string)>();
        // Keeps the full pile list, because the loop below overwrites m.Kaziklar.
        var tumu = m.Kaziklar;
        try
        {
            foreach (var g in gruplar)
            {
                // Uret and KazikMetraji.Kur read the pile list from the model, so the group is
                // installed there. The finally block puts the full list back even if drawing
                // throws.
                m.Kaziklar = g.ToList();
                // The sheet name is the heading prefix plus the group length; commas produced by A
                // become underscores. Quantities are rebuilt from the group's piles alone.
                sonuc.Add(($"{QuadeLin.Cizim.CizimSozlugu.AnkrajBoyuPlanBasligi}{A(g.Key, QuadeLin.Cizim.CizimSozlugu.BirimM).Replace(',', '_')}", Uret(m, KazikMetraji.Kur(m, kanca), kanca, birlesim)));
            }
        }
        finally { m.Kaziklar = tumu; }
        return sonuc;
    }

    /// <summary>
    /// Draws one sheet for the piles currently in m.Kaziklar. When metraj is null it is built from
    /// the model further down.
    /// </summary>
    public static string Uret(KazikProjeModeli m, MetrajSonucu metraj = null, KancaAcilimSonucu kanca = null, BirlesimSonucu birlesim = null)
    {
        KazikAdi.Uygula(m.Ayarlar.KazikAdiOnek); // öneki her üretimde Ayarlar'dan al
        // Every layer is declared with its colour number before any entity is written to it.
        var dxf = new DxfYazici();
        dxf.Katman(CizimSozlugu.KatmanTemel, 7); dxf.Katman(CizimSozlugu.KatmanCercevePlan, 7); dxf.Katman(CizimSozlugu.KatmanYazi, 7); dxf.Katman(CizimSozlugu.KatmanEksen, 6);
        dxf.Katman(CizimSozlugu.KatmanCerceve, 8); dxf.Katman(CizimSozlugu.KatmanKazik, 8);
        dxf.Katman(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiCubuk, 1); dxf.Katman(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiFret, 4);
        dxf.Katman(CizimSozlugu.KatmanDonatiHalka, 3); dxf.Katman(CizimSozlugu.KatmanOlcu, 2);
        dxf.Katman(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiRadyal, 2); dxf.Katman(CizimSozlugu.KatmanGizli, 3);
        dxf.Katman(CizimSozlugu.KatmanDonatiSpiral, 6); dxf.Katman(CizimSozlugu.KatmanYazi, 7);
        dxf.Katman(CizimSozlugu.KatmanDonatiZYau, 6); dxf.Katman(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiBinme, 9);

        var k = m.Kazik;
        var don = k.Donati; var ayar = m.Ayarlar;
        // The surface wraps the same writer, so frame and title-block entities drawn through it
        // land in the same DXF output.
        DxfPaftaYuzeyi tuval = new(dxf);

        // Gerçek boyda hesaplanmamış donatının detay paftası çizilemez;
        // durumu bildiren küçük bir çerçeve üret.
        if (!don.Var || k.CapM <= 1e-9 || k.BoyM <= 1e-9 || m.Kaziklar.Count == 0)
        {
            // The notice always uses the A1 sheet, because the content-based sizing below needs
            // reinforcement data.
            var yatay = QuadeLin.Cizim.PaftaBoyu.A1Boyu;
            Antet.Cerceve(tuval, Olcek.Milimetre(CizimSozlugu.Varsayilan), yatay);
            dxf.Metin(CizimSozlugu.KatmanYazi, yatay.CerceveSol + 30, yatay.CerceveUst - 60,
                6, "KAZIK DONATISI", 0, 0);
            dxf.Metin(CizimSozlugu.KatmanYazi, yatay.CerceveSol + 30, yatay.CerceveUst - 75,
                3.5, "Detay çizimi için önce seçili kazığın gerçek boyunda donatı hesabı yapılmalı.", 0, 0);
            // Returns before any cage layout, quantities or tables are computed.
            return dxf.Uret();
        }

        // s converts metres to sheet millimetres at the section scale, and sP converts centimetres
        // to sheet millimetres at the detail scale; at 1:50, s = 20 mm per m, and at 1:20, sP =
        // 0.5 mm per cm.
        int oK = QuadeLin.Cizim.StandartOlcek.Kesit, oP = QuadeLin.Cizim.StandartOlcek.Detay; double s = 1000.0 / oK, sP = 10.0 / oP;
        // The section is drawn at the average effective length; piles of 18 m and 20 m give boy =
        // 19. The cage layout below is also built for that length.
        int n = Math.Max(1, m.Kaziklar.Count); double boy = m.Kaziklar.Sum(y => y.EtkinBoyM(k.BoyM)) / n;
        var kafes = KafesDuzeni.Kur(m, boy);
        // Raft thickness falls back to 0.8 m when the model has none.
        double cap = k.CapM, tr = m.RadyeKalinlikM > 1e-9 ? m.RadyeKalinlikM : 0.8;
        // Anchorage geometry is taken from the quantities when they carry it; otherwise it is
        // computed from the model.
        metraj ??= KazikMetraji.Kur(m, kanca); var ankrajGeo = metraj.AnkrajGeometrisi ?? RadyeAnkrajGeometrisi.Kur(m);
        // The straight anchorage into the raft is drawn only when a raft thickness is set. The
        // full required anchorage comes from the hook result if it was computed, else from the
        // joint result, else 0.
        double ankrajBoyBos = m.RadyeKalinlikM > 1e-9 ? ankrajGeo.MevcutDuzBoyM : 0, tamAnkraj = kanca?.Hesaplandi == true ? kanca.GerekenBoyM : birlesim?.AnkrajBoyuM ?? 0;
        // Cover in metres, used to inset the bars from the pile faces.
        double pasB = don.PaspayiCm / 100.0;
        // Schedule rows leave out the anchorage-concrete item and items with a count of zero.
        var sadeceKazik = metraj.Kalemler.Where(z => z.PozNo != QuadeLin.Cizim.CizimSozlugu.AnkrajBeton && z.Adet > 0).ToList();
        // At most five distinct bar diameters, smallest first; each one becomes a length/weight
        // column in the schedule.
        var caplar = sadeceKazik.Select(q => q.CapMm).Distinct().OrderBy(d => d).Take(5).ToList();
        // Height the section needs: pile plus raft at section scale, plus 70 mm for labels; a 20 m
        // pile under a 0.8 m raft at s = 20 gives 400 + 16 + 70 = 486 mm.
        double yAlan = s * boy + tr * s + 70;
        // yCiz mirrors the schedule height drawn by the table helper: a 10 mm title, a 17 mm
        // header, at least four 12 mm rows, four 8 mm summary rows, a 9 mm total row and 4 mm
        // spare. With four rows that is 120 mm. ust stacks the table, the 150 mm detail boxes and
        // the 120 mm cross-sections with gaps: 120 + 15 + 150 + 15 + 120 + 25 = 445.
        double cSat=12, yIli=17, yCiz=10+yIli+Math.Max(4,sadeceKazik.Count)*cSat+32+9+4; double yPlan=150, yPas=120; double ust=yCiz+15+yPlan+15+yPas+25;

        // Antet kimliği ve içeriği kapsayan en küçük standart pafta
        var kim = m.Kimlik;
        var paftaKod = CizimSozlugu.PaftaKazik;
        var paftaAltBaslik = CizimSozlugu.PaftaAltBaslik;
        var kazikListesi = KazikAdi.Liste(m.Kaziklar.Select(y => y.No), 3);
        var paftaTanim = CizimSozlugu.PaftaTanim;
        var olcekYazisi = $"{CizimSozlugu.OlcekKesitOnEk}{oK}{CizimSozlugu.OlcekDetayOnEk}{oP}";
        var paftaMalzeme = ToplamPafta.KazikMalzemeMetni(m);
        var kimlik = PaftaKimlikKoprusu.Kur(kim, paftaKod, paftaAltBaslik, kazikListesi, paftaTanim, olcekYazisi, paftaMalzeme);
        double antetYuk = QuadeLin.Cizim.Antet.YukseklikMm(kimlik);
        // Usable width is fixed at 790 mm, and height is the taller of the section and the
        // right-hand column plus 15. In the example above, max(486, 445) + 15 = 501 mm is passed
        // to PaftaBoyu.Sec.
        double yAzalt = 790.0, yPay = Math.Max(yAlan, ust) + 15;
        var kagit = QuadeLin.Cizim.PaftaBoyu.Sec(yAzalt, yPay);
        QuadeLin.Cizim.Antet.Cerceve(tuval, Olcek.Milimetre(CizimSozlugu.Varsayilan), kagit);
        QuadeLin.Cizim.Antet.Ciz(tuval, kimlik, Olcek.Milimetre(CizimSozlugu.Varsayilan), kagit.CerceveSag, kagit.CerceveAlt + 5);
        // Drawing origin sits 8 mm inside the left frame line and 22 mm below the top one; every
        // region below is placed relative to it.
        double ox0 = kagit.CerceveSol + 8, oy0 = kagit.CerceveUst - 22;
        A(dxf, ox0, oy0 + 8, KazikAdi.Liste(m.Kaziklar.Select(y => y.No), 4) + CizimSozlugu.KesitBasligiEk, $"{CizimSozlugu.OlcekOnEk}{oK}");
        // Only the part of the concrete class before the first slash goes into the info line.
        dxf.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, ox0, oy0 - 4, 3,
            $"{CizimSozlugu.BilgiSatiriOnEk}{A(boy, CizimSozlugu.BicimC)}{CizimSozlugu.BilgiSatiriAra}{k.BetonSinifi.Split('/')[0]}{CizimSozlugu.BilgiSatiriSon}", 0, 0);

        // ---------- 1) KESİT (üstte) ----------
        double ox = ox0 + 100, capPx = cap / 2.0 * s;
        // topY is the pile head, placed below the raft with a 15 mm gap above it, and yt is the
        // toe. Y maps a depth below the head in metres to a sheet y.
        double topY = oy0 - tr * s - 15, yt = topY - boy * s;
        double Y(double derinlik) => topY - derinlik * s;
        // Longitudinal bars are drawn one cover inside each pile face.
        double solX = ox - capPx + pasB * s, sagX = ox + capPx - pasB * s;
        dxf.Dikdortgen(CizimSozlugu.KatmanKazik, ox - 55, topY, ox + 55, topY + tr * s);
        dxf.Metin(CizimSozlugu.KatmanYazi, ox + 58, topY + tr * s / 2 - 1, 2.5, OrtakDil.K(CizimSozlugu.RadyeKalinlikBicimi, new object[] { A(tr, CizimSozlugu.BirimM) }), 0, 0);
        dxf.Cizgi(CizimSozlugu.KatmanKazik, ox - 70, topY, ox + 70, topY);
        A(dxf, ox - 60, topY, k.UstKotM, true);
        A(dxf, ox - 60, yt, k.AltKotM, true);
        dxf.Cizgi(CizimSozlugu.KatmanKazik, ox - capPx, topY, ox - capPx, yt);
        dxf.Cizgi(CizimSozlugu.KatmanKazik, ox + capPx, topY, ox + capPx, yt);
        dxf.Cizgi(CizimSozlugu.KatmanKazik, ox - capPx, yt, ox + capPx, yt);
        dxf.Metin(CizimSozlugu.KatmanYazi, ox - 8, yt - 8, 3, CizimSozlugu.Ort + A(cap * 100, CizimSozlugu.BicimA), 0, 0);
        dxf.Tarama(CizimSozlugu.KatmanDonatiBinme, ox - capPx, yt - 3, ox + capPx, yt, CizimSozlugu.TaramaDeseni, 0.35, 0);
        dxf.Metin(CizimSozlugu.KatmanYazi, ox + capPx + 3, yt - 3, 2.4, CizimSozlugu.BetonEtiketOnEk + k.BetonSinifi.Replace(CizimSozlugu.BetonAyrac, CizimSozlugu.Varsayilan) + CizimSozlugu.BetonEtiketSon, 0, 0);
        // Bars rise into the raft by the available straight anchorage; without it they stop 3 mm
        // below the raft top.
        double ustUc = ankrajBoyBos > 1e-9 ? topY + ankrajBoyBos * s : topY + tr * s - 3;
        double altUc = yt + pasB * s;
        dxf.Cizgi(CizimSozlugu.KatmanDonatiCubuk, solX, altUc, solX, ustUc);
        dxf.Cizgi(CizimSozlugu.KatmanDonatiCubuk, sagX, altUc, sagX, ustUc);
        // A hooked anchorage is shown as 6 mm horizontal ticks turned outward at the bar tops.
        if (ankrajGeo.Kanca)
        {
            dxf.Cizgi(CizimSozlugu.KatmanDonatiCubuk, solX, ustUc, solX - 6, ustUc);
            dxf.Cizgi(CizimSozlugu.KatmanDonatiCubuk, sagX, ustUc, sagX + 6, ustUc);
        }
        if (ankrajBoyBos > 1e-9)
            A(dxf, ox - 62, topY, topY + ankrajBoyBos * s, OrtakDil.K(CizimSozlugu.AnkrajBoyuBicimi, new object[] { A(ankrajBoyBos * 100, CizimSozlugu.BicimA) }), 90);

        // Spiral bölgeleri: çok sık adımlar çizimde seyreltilir.
        foreach (var bv in kafes.Bolgeler)
        {
            // L is the pitch in metres (at least 2 cm), and say is the number of pitches in the
            // zone, with a small tolerance so 3.0000000001 does not round up to 4. ik is the
            // thinning step: the smallest multiple whose drawn spacing reaches 0.45 mm, capped at
            // 40. A 2 cm pitch with s = 10 draws 0.2 mm, so ik becomes 3 (0.6 mm).
            double L=Math.Max(0.02,bv.AdimCm/100.0); int say=Math.Max(1,(int)Math.Ceiling((bv.AltM-bv.UstM)/L-1e-9)); int ik=1;
            while (L*s*ik<0.45 && ik<40) ik++;
            var sol=new List<(double,double)>();
            // The spiral becomes a zigzag between the two bar lines, switching sides every ik
            // half-pitches. The last point is clamped to the zone bottom.
            for (int md=0; md<=say*2/ik; md++)
            {
                double d=Math.Min(bv.AltM,bv.UstM+md*ik*L/2.0);
                sol.Add((md%2==0?solX:sagX,Y(d)));
            }
            dxf.Poligon(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiFret,sol,false);
        }
        // Each ring is a line across the cage with a small circle just outside each bar.
        foreach(var d in kafes.RingDerinlikleriM){dxf.Cizgi(CizimSozlugu.KatmanDonatiHalka,solX-1.2,Y(d),sagX+1.2,Y(d));dxf.Daire(CizimSozlugu.KatmanDonatiHalka,solX-1.2,Y(d),.8);dxf.Daire(CizimSozlugu.KatmanDonatiHalka,sagX+1.2,Y(d),.8);}
        var zBaslangiclar=new List<double>();
        // Z zone boundaries start at ZBaslangicM (never negative) and accumulate zone heights,
        // clamped to the pile length. Each boundary gets a dashed line.
        if(kafes.ZVar){double d0=Math.Max(0,kafes.ZBaslangicM); zBaslangiclar.Add(d0); foreach(double h in kafes.ZBolgeYukseklikleriM){d0+=h;zBaslangiclar.Add(Math.Min(d0,boy));}
            foreach(var d in zBaslangiclar)dxf.KesikCizgi(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiZYau,solX-4,Y(d),sagX+4,Y(d),0); }
        // The dimension chain runs from 0 through the interior Z boundaries, or the interior
        // spiral-zone bottoms when there are no Z boundaries, to the pile length. With bottoms at
        // 6 and 18 on an 18 m pile the chain is 0, 6, 18, giving 600 and 1200 cm.
        var levhaDerinlikleri=new List<double>{0};levhaDerinlikleri.AddRange(zBaslangiclar.Where(d=>d>1e-6&&d<boy-1e-6));
        if(levhaDerinlikleri.Count==1){levhaDerinlikleri.AddRange(kafes.Bolgeler.Select(y=>y.AltM).Where(d=>d>1e-6&&d<boy-1e-6));}
        levhaDerinlikleri.Add(boy);levhaDerinlikleri=levhaDerinlikleri.Distinct().OrderBy(d=>d).ToList();
        for(int t=0;t+1<levhaDerinlikleri.Count;t++) A(dxf, ox - capPx - 30, Y(levhaDerinlikleri[t]), Y(levhaDerinlikleri[t+1]), A((levhaDerinlikleri[t+1]-levhaDerinlikleri[t])*100, CizimSozlugu.BicimA)??CizimSozlugu.Varsayilan,90);
        // Overall pile length is dimensioned 15 mm further out than the chain.
        A(dxf,ox-capPx-45,topY,yt,A(boy*100.0, CizimSozlugu.BicimA)??CizimSozlugu.Varsayilan,90);
        double paspEtiketX=ox+capPx+42;
        // The first spiral zone sets the bar label depth (its mid-depth); without zones the label
        // goes at 1 m.
        KazikDonatiHesabi.SpiralBolgesi? ilkBolge = kafes.Bolgeler.Count > 0 ? kafes.Bolgeler[0] : null;
        double spEtiketDerinlik = ilkBolge.HasValue ? (ilkBolge.Value.UstM + ilkBolge.Value.AltM) / 2 : 1;
        // Centre diameters in cm subtract one bar diameter from the outer size; an 80 cm spiral of
        // 10 mm bar gives 79.
        double spiralMerkezCap = kafes.SpiralMerkezCapM * 100 - don.FretCapiMm / 10.0;
        double ringMerkezCap = kafes.RingMerkezCapCm - kafes.RingCapMm / 10.0;
        string merkezEtiketi = CizimSozlugu.MerkezCapOnEk + A(spiralMerkezCap, CizimSozlugu.BicimD) + CizimSozlugu.MerkezCapSon;
        A(dxf, sagX, Y(1), paspEtiketX, Y(spEtiketDerinlik) + 11, CizimSozlugu.CubukKat, $"{don.CubukAdedi}{CizimSozlugu.Ort}{A(don.CubukCapiMm, CizimSozlugu.BicimA)}", CizimSozlugu.CubukEtiketNotu);
        // Each spiral zone gets its own leader at its mid-depth, showing the zone's pitch and the
        // shared centre diameter.
        foreach (var bv in kafes.Bolgeler)
        {
            double orta = (bv.UstM + bv.AltM) / 2;
            A(dxf, sagX, Y(orta), paspEtiketX, Y(orta) - 4, CizimSozlugu.SpiralKat, CizimSozlugu.Ort + A(don.FretCapiMm, CizimSozlugu.BicimA) + CizimSozlugu.Aralik + A(bv.AdimCm, CizimSozlugu.BicimB), merkezEtiketi);
        }
        if (kafes.RingVar && kafes.RingDerinlikleriM.Count > 0)
        {
            // The ring label goes at the second ring when one exists, otherwise at the first.
            double rd = kafes.RingDerinlikleriM[Math.Min(1, kafes.RingDerinlikleriM.Count - 1)];
            A(dxf, sagX, Y(rd), paspEtiketX, Y(rd) + 8, CizimSozlugu.RingKat, CizimSozlugu.Ort + A(kafes.RingCapMm, CizimSozlugu.BicimA) + CizimSozlugu.Aralik + A(kafes.RingAraligiM * 100, CizimSozlugu.BicimA), CizimSozlugu.MerkezCapOnEk + A(ringMerkezCap, CizimSozlugu.BicimD) + CizimSozlugu.MerkezCapSon);
        }
        if (kafes.ZVar && zBaslangiclar.Count > 0)
            A(dxf, sagX, Y(zBaslangiclar[0]), paspEtiketX, Y(zBaslangiclar[0]) - 8, CizimSozlugu.ZKat, $"{kafes.ZBolgeBasiAdet}{CizimSozlugu.Ort}{A(kafes.ZCapMm, CizimSozlugu.BicimA)}{CizimSozlugu.Aralik}{A(kafes.ZAraligiM * 100, CizimSozlugu.BicimA)}", CizimSozlugu.ZEtiketNotu);
        if (kafes.IcSepetVar)
        {
            // Inner cage radius is the main bar radius minus half a main bar, minus a clear gap
            // (the larger of 4 cm and both bar diameters), minus half an inner bar, then cm to m;
            // 35 − 1.0 − 4 − 0.8 = 29.2 cm gives 0.292 m.
            double cubukR = DaireKesitPM.CubukYaricapCm(cap, don.PaspayiCm, don.FretCapiMm, don.CubukCapiMm);
            double cc = don.CubukCapiMm / 10.0, ic = don.IcHalkaCapiEtkin / 10.0;
            double icR = (cubukR - cc / 2 - Math.Max(4, Math.Max(cc, ic)) - ic / 2) / 100.0;
            double icSol = ox - icR * s, icSag = ox + icR * s;
            // The inner cage cannot be longer than the pile. Its bars run from that depth up to
            // the same top as the main bars.
            double sepetBoy = Math.Min(kafes.IcSepetBoyuM, boy);
            dxf.Cizgi(CizimSozlugu.KatmanDonatiCubuk, icSol, Y(sepetBoy), icSol, ustUc);
            dxf.Cizgi(CizimSozlugu.KatmanDonatiCubuk, icSag, Y(sepetBoy), icSag, ustUc);
            // Spacers are drawn only at depths within the inner cage length.
            foreach (double dd in kafes.DistansDerinlikleriM.Where(z => z <= sepetBoy + 1e-9))
            {
                dxf.Cizgi(CizimSozlugu.KatmanDonatiZYau, solX, Y(dd), icSol, Y(dd));
                dxf.Cizgi(CizimSozlugu.KatmanDonatiZYau, icSag, Y(dd), sagX, Y(dd));
            }
            dxf.Cizgi(CizimSozlugu.KatmanOlcu, icSol - 3, Y(sepetBoy), icSag + 3, Y(sepetBoy));
            A(dxf, ox + capPx + 16, topY, Y(sepetBoy), A(sepetBoy * 100, CizimSozlugu.BicimA) + CizimSozlugu.IcSepetBoyuSon, 90);
            A(dxf, icSag, Y(sepetBoy * 0.5), paspEtiketX, Y(sepetBoy * 0.5) + 6, CizimSozlugu.IcSepetKat,
                $"{don.IcHalkaAdedi}{CizimSozlugu.Ort}{A(don.IcHalkaCapiEtkin, CizimSozlugu.BicimA)}",
                $"{CizimSozlugu.IcSepetNotOnEk}{A(sepetBoy, CizimSozlugu.BicimD)}{CizimSozlugu.IcSepetNotAra}{A(2, CizimSozlugu.BicimB)}{CizimSozlugu.IcSepetNotUzatma}{A(kafes.IcSepetUzatmaM, CizimSozlugu.BicimC)}{CizimSozlugu.IcSepetNotSon}");
        }
        // The detail 1 circle marks the bottom of the first spiral zone, or 2 m when there are no
        // zones.
        double detayDerinlik = ilkBolge.HasValue ? ilkBolge.Value.AltM : 2;
        dxf.KesikDaire(CizimSozlugu.KatmanOlcu, ox, Y(detayDerinlik), 11);
        dxf.Cizgi(CizimSozlugu.KatmanOlcu, ox - capPx, Y(detayDerinlik) - 4, ox - capPx - 30, Y(detayDerinlik) - 16);
        dxf.Cizgi(CizimSozlugu.KatmanOlcu, ox - capPx - 30, Y(detayDerinlik) - 16, ox0 + 21, Y(detayDerinlik) - 16);
        dxf.Metin(CizimSozlugu.KatmanOlcu, ox0 + 22, Y(detayDerinlik) - 14, 5, CizimSozlugu.DetayBirBaslik, 0, 0);
        if (kafes.ZVar && zBaslangiclar.Count > 0)
        {
            // Detail 2 marks the second Z boundary, or the first when there is only one.
            double zDetay = Y(zBaslangiclar[Math.Min(1, zBaslangiclar.Count - 1)]);
            dxf.KesikDaire(CizimSozlugu.KatmanOlcu, ox, zDetay, 6);
            dxf.Metin(CizimSozlugu.KatmanOlcu, ox0 + 22, zDetay - 14, 5, CizimSozlugu.DetayIkiBaslik, 0, 0);
        }
        // Section mark A sits at 35% of the detail depth, but no deeper than the pile; mark B sits
        // 1 m below the detail depth or at 60% of the pile length, whichever is deeper.
        A(dxf, ox0 + 4, ox + capPx + 62, Y(Math.Min(boy, detayDerinlik * 0.35)), CizimSozlugu.KesitIsaretiA);
        A(dxf, ox0 + 4, ox + capPx + 62, Y(Math.Max(detayDerinlik + 1, boy * 0.6)), CizimSozlugu.KesitIsaretiB);

        // ---------- 2) DONATI TABLOSU ve DETAYLAR ----------
        double dcx=ox0+190+15, dcy=oy0;
        dxf.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,dcx,dcy+4,2.5,CizimSozlugu.KazikEnKesiti,0,0);
        A(dxf,metraj,sadeceKazik,caplar,kafes,don,ayar,dcx,dcy-2,340,kanca,KazikAdi.Liste(m.Kaziklar.Select(y=>y.No), 3));
        // The detail boxes start 15 mm below the schedule, whose height was estimated as yCiz.
        double ust5=dcy-2-yCiz-15;
        dxf.Dikdortgen(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve,dcx,ust5-yPlan,dcx+150,ust5);
        A(dxf, dcx + 5, ust5 - 12, CizimSozlugu.DetayBirBaslik, $"{CizimSozlugu.OlcekOnEk}{oP}");
        // Spiral detail width is the spiral centre diameter drawn at detail scale.
        double spGen = kafes.SpiralMerkezCapM * 100 * sP;
        double spX = dcx + 22, spY = ust5 - 22;
        // The first pitch comes from the first zone, or 10 cm. The second comes from the second
        // zone; with one zone or none it is the fret spacing, or 20 cm when that is not set.
        double adim1 = ilkBolge.HasValue ? ilkBolge.Value.AdimCm : 10;
        double adim2 = kafes.Bolgeler.Count <= 1 ? (don.FretAraligiCm > 1e-9 ? don.FretAraligiCm : 20) : kafes.Bolgeler[1].AdimCm;
        // Eight turns at the first pitch, each drawn as a diagonal down and a horizontal back,
        // give a sawtooth; six turns at the second pitch follow 12 mm lower, below a
        // zone-transition line.
        for (int cw = 0; cw < 8; cw++)
        {
            double y1 = spY - cw * adim1 * sP, y2 = y1 - adim1 * sP;
            dxf.Cizgi(CizimSozlugu.KatmanDonatiFret, spX, y1, spX + spGen, y2);
            dxf.Cizgi(CizimSozlugu.KatmanDonatiFret, spX + spGen, y2, spX, y2);
        }
        dxf.OlcuHizali(CizimSozlugu.KatmanOlcu, spX + spGen + 3, spY, spX + spGen + 3, spY - adim1 * sP, 3, A(adim1, CizimSozlugu.BicimB), 2.4);
        double spY2 = spY - 8 * adim1 * sP - 12;
        dxf.Cizgi(CizimSozlugu.KatmanOlcu, spX - 2, spY - 8 * adim1 * sP - 1, spX + spGen + 2, spY - 8 * adim1 * sP - 1);
        dxf.Metin(CizimSozlugu.KatmanYazi, spX + spGen + 6, spY - 8 * adim1 * sP - 3, 2.4, CizimSozlugu.BolgeGecisNotu, 0, 0);
        for (int cz = 0; cz < 6; cz++)
        {
            double y1 = spY2 - cz * adim2 * sP, y2 = y1 - adim2 * sP;
            dxf.Cizgi(CizimSozlugu.KatmanDonatiFret, spX, y1, spX + spGen, y2);
            dxf.Cizgi(CizimSozlugu.KatmanDonatiFret, spX + spGen, y2, spX, y2);
        }
        dxf.OlcuHizali(CizimSozlugu.KatmanOlcu, spX + spGen + 3, spY2, spX + spGen + 3, spY2 - adim2 * sP, 3, A(adim2, CizimSozlugu.BicimB), 2.4);
        double spAlt = spY2 - 6 * adim2 * sP;
        // The two vertical bar lines span both sawtooth groups with 3–4 mm overrun.
        dxf.Cizgi(CizimSozlugu.KatmanDonatiCubuk, spX, spY + 4, spX, spAlt - 3);
        dxf.Cizgi(CizimSozlugu.KatmanDonatiCubuk, spX + spGen, spY + 4, spX + spGen, spAlt - 3);
        A(dxf, spX - 9, spY - 14, CizimSozlugu.CubukKat);
        dxf.Cizgi(CizimSozlugu.KatmanOlcu, spX - 5.5, spY - 14, spX, spY - 14);
        dxf.Metin(CizimSozlugu.KatmanOlcu, spX - 22, spY - 22, 2.4, $"{don.CubukAdedi}{CizimSozlugu.Ort}{A(don.CubukCapiMm, CizimSozlugu.BicimA)}", 0, 0);
        dxf.Cizgi(CizimSozlugu.KatmanOlcu, spX + spGen + 34.5, spY - 10, spX + spGen * 0.5, spY - adim1 * sP * 1.5);
        dxf.Cizgi(CizimSozlugu.KatmanOlcu, spX + spGen + 34.5, spY2 - 10, spX + spGen * 0.5, spY2 - adim2 * sP * 1.5);
        A(dxf, spX + spGen + 38, spY - 10, CizimSozlugu.SpiralKat);
        dxf.Metin(CizimSozlugu.KatmanOlcu, spX + spGen + 45, spY - 8, 2.4, $"{CizimSozlugu.Ort}{A(don.FretCapiMm, CizimSozlugu.BicimA)}{CizimSozlugu.Aralik}{A(adim1, CizimSozlugu.BicimB)}{CizimSozlugu.MerkezCapAra}{A(spiralMerkezCap, CizimSozlugu.BicimD)}{CizimSozlugu.MerkezCapSon}", 0, 0);
        A(dxf, spX + spGen + 38, spY2 - 10, CizimSozlugu.SpiralKat);
        dxf.Metin(CizimSozlugu.KatmanOlcu, spX + spGen + 45, spY2 - 8, 2.4, $"{CizimSozlugu.Ort}{A(don.FretCapiMm, CizimSozlugu.BicimA)}{CizimSozlugu.Aralik}{A(adim2, CizimSozlugu.BicimB)}{CizimSozlugu.MerkezCapAra}{A(spiralMerkezCap, CizimSozlugu.BicimD)}{CizimSozlugu.MerkezCapSon}", 0, 0);
        // The right detail box holds the unfolded ring and Z details side by side.
        double ox5=dcx+160;
        dxf.Dikdortgen(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve,ox5,ust5-yPlan,dcx+340,ust5);
        A(dxf, ox5 + 5, ust5 - 12, CizimSozlugu.AcilimDetayBaslik, $"{CizimSozlugu.OlcekOnEk}{oP}");
        var kalem = new KazikDonatiKalemi(dxf, 1);
        var katmanlar = new DonatiKatmanlari(CizimSozlugu.KatmanDonatiCubuk, CizimSozlugu.KatmanDonatiFret, CizimSozlugu.KatmanDonatiHalka, CizimSozlugu.KatmanYazi, CizimSozlugu.KatmanOlcu, null);
        double acilimX = ox5 + 12;
        if (kafes.RingVar)
        {
            KazikDonatiDetayi.RingAcilimi(kalem, katmanlar, acilimX, ust5 - 30, kafes.RingMerkezCapCm, kafes.RingCapMm, kafes.RingBindirmeCm, kafes.RingAraligiM * 100, sP, CizimSozlugu.RingKat);
            // After a ring opening, the next detail is shifted by the ring's drawn diameter plus
            // 18 mm.
            acilimX += kafes.RingMerkezCapCm * sP + 18;
        }
        if (kafes.ZVar && kafes.ZBolgeSayisi > 0)
        {
            double zAralik = kafes.ZAraligiM * 100;
            // Z opening width is the smaller of the Z spacing and 55% of the cage diameter, both
            // in cm.
            KazikDonatiDetayi.ZRotAcilimi(kalem, katmanlar, acilimX + 8, ust5 - 30, kafes.ZKafesCapM * 100, zAralik, kafes.ZKolCm, kafes.ZCapMm, Math.Min(zAralik, kafes.ZKafesCapM * 100 * 0.55), sP, CizimSozlugu.ZKat, kafes.ZBolgeBasiAdet);
        }
        if (kafes.ZVar)
        {
            // zo = 1 means this Z sketch is not scaled. Arm (at least 6), body 15 and offset 5 are
            // drawn as sheet millimetres and labelled with the same numbers.
            double zo = 1;
            double zx = dcx + 340 - 55, zy = ust5 - 28;
            double kol = Math.Max(6, kafes.ZKolCm), govde = 15, kayma = 5;
            var zCizgi = new List<(double, double)> { (zx, zy), (zx, zy - kol * zo), (zx + kayma * zo, zy - (kol + govde) * zo), (zx + kayma * zo, zy - (2 * kol + govde) * zo) };
            dxf.Poligon(CizimSozlugu.KatmanDonatiZYau, zCizgi, false);
            dxf.Cizgi(CizimSozlugu.KatmanDonatiCubuk, zx - 6, zy + 4, zx - 6, zy - (2 * kol + govde) * zo - 4);
            dxf.OlcuHizali(CizimSozlugu.KatmanOlcu, zx + 12, zy, zx + 12, zy - kol * zo, 0, A(kol, CizimSozlugu.BicimA), 2.4);
            dxf.OlcuHizali(CizimSozlugu.KatmanOlcu, zx + 12, zy - kol * zo, zx + 12, zy - (kol + govde) * zo, 0, A(govde, CizimSozlugu.BicimA), 2.4);
            dxf.OlcuHizali(CizimSozlugu.KatmanOlcu, zx + 12, zy - (kol + govde) * zo, zx + 12, zy - (2 * kol + govde) * zo, 0, A(kol, CizimSozlugu.BicimA), 2.4);
            dxf.Olcu(CizimSozlugu.KatmanOlcu, zx, zx + kayma * zo, zy - (2 * kol + govde) * zo - 8, 3, A(kayma, CizimSozlugu.BicimA), 2.4);
            A(dxf, zx + 28, zy - 8, CizimSozlugu.ZKat);
            dxf.Metin(CizimSozlugu.KatmanOlcu, zx + 33, zy - 7, 2.4, $"{kafes.ZBolgeBasiAdet}{CizimSozlugu.Ort}{A(kafes.ZCapMm, CizimSozlugu.BicimA)}{CizimSozlugu.Aralik}{A(kafes.ZAraligiM * 100, CizimSozlugu.BicimA)}", 0, 0);
            dxf.Metin(CizimSozlugu.KatmanYazi, zx - 6, zy + 8, 2.4, CizimSozlugu.ZAcilimNotu, 0, 0);
        }
        double kesitUst = ust5 - yPlan - 15;
        // Two cross-sections side by side: the first shows the inner cage when present, and the
        // second omits it but shows the ring.
        A(dxf, dcx + 5, kesitUst, 150, yPas, CizimSozlugu.EnKesitBaslik, oP, sP, m, kafes, don.IcHalkaVar);
        A(dxf, dcx + 175, kesitUst, 150, yPas, CizimSozlugu.EnKesitAltBaslik, oP, sP, m, kafes, false);

        // The information block occupies the rightmost 202 mm of the frame, starting at the
        // origin's height.
        double ox2=kagit.CerceveSag-200-2,oy=oy0; dxf.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,ox2,oy+4,3.5,CizimSozlugu.KazikBilgileri,0,0);
        double ks=KazikMetraji.BoyunaBindirmeCapKati(ayar,k).Item1;
        // The lap plan uses the net bar length after anchorage. Its second item, when positive,
        // selects the lap text over the no-lap text.
        var bb=KazikDonatiHesabi.BoyunaBindirmePlani(ankrajGeo.NetBoyM(boy),don.CubukCapiMm,ayar.StokCubukBoyuM,ks);
        var satirlar = new List<string>
        {
            OrtakDil.K(CizimSozlugu.BilgiBetonBicimi, new object[] { k.BetonSinifi, don.CelikSinifi, A(don.PaspayiCm, CizimSozlugu.BicimB) }),
            OrtakDil.K(CizimSozlugu.BilgiBoyunaBicimi, new object[] { don.CubukAdedi, A(don.CubukCapiMm, CizimSozlugu.BicimA), A(don.AsCm2, CizimSozlugu.BicimB), A(don.Oran(cap) * 100, CizimSozlugu.BicimC) }),
            OrtakDil.K(CizimSozlugu.BilgiFretBicimi, new object[] { kafes.BolgeOzeti(don.FretCapiMm) }),
            CizimSozlugu.BilgiOranNotu,
            bb.Item2 > 0
                ? OrtakDil.K(CizimSozlugu.BilgiBindirmeBicimi, new object[] { bb.Item1, bb.Item2, A(bb.Item3 * 100, CizimSozlugu.BicimA), OrtakDil.Metin(KazikMetraji.BindirmeEtiketi(ayar, k)) })
                : OrtakDil.K(CizimSozlugu.BilgiBindirmeYokBicimi, new object[] { A(bb.Item4, CizimSozlugu.BicimC) }),
            kafes.ZVar
                ? OrtakDil.K(CizimSozlugu.BilgiZBicimi, new object[] { kafes.ZBolgeBasiAdet, A(kafes.ZCapMm, CizimSozlugu.BicimA), A(kafes.ZAraligiM * 100, CizimSozlugu.BicimA) })
                : CizimSozlugu.BilgiZYok,
            kafes.RingVar
                ? OrtakDil.K(CizimSozlugu.BilgiRingBicimi, new object[] { A(kafes.RingCapMm, CizimSozlugu.BicimA), A(kafes.RingAraligiM * 100, CizimSozlugu.BicimA), A(ayar.RingBaslangicM, CizimSozlugu.BirimM) })
                : CizimSozlugu.BilgiRingYok,
            ankrajBoyBos > 1e-9
                ? OrtakDil.K(CizimSozlugu.RadyeBilgiBicimi, new object[] { A(ankrajBoyBos, CizimSozlugu.BicimC), A(m.RadyeKalinlikM, CizimSozlugu.BicimC), A(ankrajGeo.KirilmaDerinligiCm, CizimSozlugu.BicimB) })
                  + (tamAnkraj > 1e-9 ? OrtakDil.K(CizimSozlugu.RadyeAnkrajTamBoyBicimi, new object[] { A(tamAnkraj, CizimSozlugu.BicimC) }) : CizimSozlugu.Varsayilan) + CizimSozlugu.Fitil
                : OrtakDil.Metin(CizimSozlugu.AnkrajYok),
            ankrajGeo.Kanca
                ? OrtakDil.K(CizimSozlugu.KancaBilgiBicimi, new object[] { A(ankrajGeo.BukumAcisiDerece, CizimSozlugu.BicimA), A(ankrajGeo.IcBukumCapiMm, CizimSozlugu.BicimA), A(ankrajGeo.RadyeIciDuzCm, CizimSozlugu.BicimB), A(ankrajGeo.YayCm, CizimSozlugu.BicimB), A(ankrajGeo.KuyrukCm, CizimSozlugu.BicimB) })
                : OrtakDil.Metin(CizimSozlugu.KancaYok),
            OrtakDil.K(CizimSozlugu.OlcekBilgiBicimi, new object[] { oK, oP })
        };
        // Each info item is wrapped to 52 characters at 4.2 mm per line, with 2 mm more between
        // items.
        double yatsin=oy-6;
        foreach(var satir in satirlar)
        {
            foreach(var b in A(QuadeLin.Ortak.OrtakDil.Metin(satir),52)){dxf.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,ox2,yatsin,2.2,b,0,0);yatsin-=4.2;}
            yatsin-=2;
        }
        // Order quantities are printed only when quantities were computed.
        if (metraj.Hesaplandi)
        {
            dxf.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, ox2, yatsin - 2, 2.5, $"Sipariş: {metraj.KazikAdedi} Ad. Teorik Çelik {A(metraj.CelikSiparisTon, CizimSozlugu.BicimE)} t", 0, 0);
            dxf.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, ox2, yatsin - 7, 2.5,
                OrtakDil.K(CizimSozlugu.BetonSiparisBicimi, new object[] { A(metraj.BetonSiparisM3, CizimSozlugu.BicimB), A(metraj.KgCelikM3Beton, CizimSozlugu.BicimB) }), 0, 0);
        }
        // The plan area starts below the info block, 16 mm down when order lines were printed and
        // 6 mm otherwise.
        double gymy = yatsin - (metraj.Hesaplandi ? 16 : 6);
        // Genel kazık yerleşimi, kalan alana sığan en büyük standart ölçekle çizilir.
        double yRoz = kagit.CerceveAlt + 5 + antetYuk + 8, yAlScM = 196, scBoy = gymy - yRoz - 8;
        int scN = 0;
        // Scales are tried from 1:50 upward and the first that fits both limits is taken, which is
        // the largest drawing that fits. If 1:75 is too wide but 1:100 fits, 1:100 is used.
        foreach (int oS in new[] { 50, 75, 100, 125, 150, 200, 250, 300, 400, 500, 750, 1000 })
        { var (gS, dS) = ToplamPafta.PlanBoyutu(m, oS); if (gS <= yAlScM && dS <= scBoy) { scN = oS; break; } }
        // The plan is skipped when no scale fits or less than 60 mm of height remains.
        if (scN > 0 && scBoy > 60)
        {
            double dyaz = ToplamPafta.PlanBoyutu(m, scN).Item2;
            // The frame hangs from 8 mm below the info block and is as tall as the plan at the
            // chosen scale.
            var scO = (X: ox2, Yt: gymy - dyaz - 8, X2: ox2 + yAlScM, Y2: gymy - 8);
            dxf.Dikdortgen(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve, scO.X, scO.Yt, scO.X2, scO.Y2);
            A(dxf, scO.X + 4, scO.Y2 + 6, CizimSozlugu.GenelDuzenTopKaziklar, $"{CizimSozlugu.OlcekOnEk}{scN}");
            ToplamPafta.PlanCiz(dxf, m, null, scO, StandartOlcek.KagitMm(1, scN));
        }
        return dxf.Uret();
    }
    /// <summary>Metni en fazla e karakterlik satırlara böler.</summary>
    static IEnumerable<string> A(string d, int e)
    {
        var satir = "";
        foreach (var pr in d.Split(' '))
        {
            if (satir.Length > 0 && satir.Length + 1 + pr.Length > e) { yield return satir; satir = pr; }
            else satir = satir.Length == 0 ? pr : satir + " " + pr;
        }
        if (satir.Length > 0) yield return satir;
    }
    /// <summary>
    /// Title with an underline as long as the text (3.6 mm per character, at least 60 mm); the
    /// scale text follows the line. A 20-character title gets a 72 mm line.
    /// </summary>
    static void A(DxfYazici d, double e, double f, string g, string h) { d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, e, f, 5, g, 0, 0); d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, e, f - 1.5, e + Math.Max(60, g.Length * 3.6), f - 1.5); d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiRadyal, e + Math.Max(60, g.Length * 3.6) + 2, f - 3.5, 2.5, h, 0, 0); }
    /// <summary>
    /// Level marker: a short horizontal line, a filled triangle with its tip on the point, and the
    /// value written to the left above it.
    /// </summary>
    static void A(DxfYazici d, double e, double f, double g, bool h) { d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanGizli, e - 14, f, e + 6, f); d.Poligon(QuadeLin.Cizim.CizimSozlugu.KatmanGizli, new[] { (e, f), (e + 3, f + 3), (e - 3, f + 3) }, true); d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanGizli, e - 22, f + 1, 2.5, A(g, CizimSozlugu.BicimC), 0, 0); }
    /// <summary>
    /// Vertical dimension between two y values given in either order, with end ticks and slashes.
    /// The rotated text is drawn only when the span exceeds 4 mm, and is centred at about 0.55 mm
    /// per character.
    /// </summary>
    static void A(DxfYazici d, double e, double f, double g, string h, double i) { double p = Math.Min(f, g), qq = Math.Max(f, g); d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, e, p, e, qq); d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, e - 2, p - 0, e + 4, p); d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, e - 2, qq, e + 4, qq); d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, e - 1.5, p - 1.5, e + 1.5, p + 1.5); d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, e - 1.5, qq - 1.5, e + 1.5, qq + 1.5); if (qq - p > 4) d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, e - 1.2, (p + qq) / 2 - h.Length * 0.55, 2.4, h, 0, 90); }
    /// <summary>
    /// Position bubble: a 3.5 mm circle with the position text centred in it.
    /// </summary>
    static void A(DxfYazici d, double e, double f, string g) { d.Daire(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiRadyal, e, f, 3.5); d.MetinOrta(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiRadyal, e, f, 3, g); }
    /// <summary>
    /// Leader from the point (e, f) to a shoulder 25 mm left of g, then horizontal to g − 4. Two
    /// text lines sit above and below it, and a position bubble is placed at (g, h).
    /// </summary>
    static void A(DxfYazici d, double e, double f, double g, double h, string i, string j, string k) { d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, e, f, g - 25, h); d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, g - 25, h, g - 4, h); d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, g - 24, h + 1.2, 2.4, j, 0, 0); d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, g - 24, h - 3, 2.4, k, 0, 0); A(d, g, h, i); }
    /// <summary>
    /// Section cut marks: the same label and a small filled triangle at both x positions on height
    /// g.
    /// </summary>
    static void A(DxfYazici d, double e, double f, double g, string h) { d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, e, g + 1, 5, h, 0, 0); d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, e - 2, g - 1.5, e + 12, g - 1.5); d.Poligon(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, new[] { (e + 4, g - 1.5), (e + 7, g - 1.5), (e + 5.5, g + 1) }, true); d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, f, g + 1, 5, h, 0, 0); d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, f - 2, g - 1.5, f + 12, g - 1.5); d.Poligon(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, new[] { (f + 4, g - 1.5), (f + 7, g - 1.5), (f + 5.5, g + 1) }, true); }
    /// <summary>
    /// Cross-section panel of width g and height h hanging from (e, f). The pile circle sits 12 mm
    /// left of the panel centre, and n selects the inner-cage variant.
    /// </summary>
    static void A(DxfYazici d, double e, double f, double g, double h, string i, int j, double k, KazikProjeModeli l, KafesDuzeni m, bool n)
    {
        var c = l.Kazik; var dz = c.Donati;
        d.Dikdortgen(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve, e, f - h, e + g, f);
        A(d, e + 5, f - 12, i, $"{CizimSozlugu.OlcekOnEk}{j}");
        // r is the pile radius at detail scale; a 0.8 m pile at k = 0.5 gives 20 mm.
        double ccx = e + g / 2 - 12, ccy = f - 22 - c.CapM * 100 * k / 2 - 6, r = c.CapM * 100 * k / 2;
        d.Daire(CizimSozlugu.KatmanKazik, ccx, ccy, r);
        d.Daire(CizimSozlugu.KatmanDonatiFret, ccx, ccy, r - dz.PaspayiCm * k);
        double cr = DaireKesitPM.CubukYaricapCm(c.CapM, dz.PaspayiCm, dz.FretCapiMm, dz.CubukCapiMm) * k;
        // At least three bars are drawn, evenly spaced, starting at angle 0.
        int adet = Math.Max(3, dz.CubukAdedi);
        // Dot radius works out to bar diameter × k / 200 + 0.4, at least 0.5; 20 mm bars at k =
        // 0.5 give 0.45, so 0.5 is used.
        for (int md = 0; md < adet; md++) { double aa = 2 * Math.PI * md / adet; d.DoluDaire(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiCubuk, ccx + cr * Math.Cos(aa), ccy + cr * Math.Sin(aa), Math.Max(.5, dz.CubukCapiMm / 20 * k / 10 * 10 / 10 + .4) ); }
        if (n && dz.IcHalkaVar)
        {
            // Inner-ring radius uses the same gap rule as the longitudinal section, worked in cm
            // and then scaled.
            double cap=dz.CubukCapiMm/10,iz=dz.IcHalkaCapiEtkin/10,hat=(cr/k-(cap/2+Math.Max(4,Math.Max(cap,iz))+(iz/2)))*k;
            d.Daire(CizimSozlugu.KatmanDonatiZYau,ccx,ccy,hat);
            // Inner bars are rotated half a step so they fall between the angle-0 positions of the
            // main bars.
            for(int md=0;md<dz.IcHalkaAdedi;md++){double aa=2*Math.PI*(md+.5)/Math.Max(1,dz.IcHalkaAdedi);d.DoluDaire(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiCubuk,ccx+hat*Math.Cos(aa),ccy+hat*Math.Sin(aa),.7);}
        }
        if(m.RingVar && !n) d.Daire(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiHalka,ccx,ccy,m.RingMerkezCapCm*k/2);
        // Four short Z ticks at 45°, 135°, 225° and 315°, running from 1 to 5 mm inside the spiral
        // circle.
        if(m.ZVar)for(int md=0;md<4;md++){double aa=Math.PI/4+md*Math.PI/2;d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiZYau,ccx+(r-dz.PaspayiCm*k-1)*Math.Cos(aa),ccy+(r-dz.PaspayiCm*k-1)*Math.Sin(aa),ccx+(r-dz.PaspayiCm*k-5)*Math.Cos(aa),ccy+(r-dz.PaspayiCm*k-5)*Math.Sin(aa));}
        d.KesikCizgi(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, ccx - r - 5, ccy, ccx + r + 5, ccy, 0);
        d.KesikCizgi(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, ccx, ccy - r - 5, ccx, ccy + r + 5, 0);
        d.Olcu(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, ccx - r, ccx + r, ccy - r - 8, 3, CizimSozlugu.Ort + A(c.CapM*100, CizimSozlugu.BicimA), 2.2);
        d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, ccx + r + 4, ccy + r - 4, 2.4, CizimSozlugu.Paspayi + A(dz.PaspayiCm, CizimSozlugu.BicimB), 0, 0);
        double tx=ccx+r+12;
        d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu,ccx+cr*.7,ccy+cr*.7,tx,ccy+18); A(d,tx+14,ccy+18,CizimSozlugu.CubukKat);
        d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu,tx+19,ccy+17,2.4,$"{adet}{CizimSozlugu.Ort}{A(dz.CubukCapiMm, CizimSozlugu.BicimA)}",0,0);
        d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu,ccx-(r-dz.PaspayiCm*k),ccy+2,tx,ccy+6); A(d,tx+14,ccy+6,CizimSozlugu.SpiralKat);
        // The inner-cage panel labels the first zone's pitch and the other panel the second zone's
        // (or the first if there is only one). With no zones the fret spacing is used.
        double adim = m.Bolgeler.Count > 0 ? (n ? m.Bolgeler[0].AdimCm : m.Bolgeler[Math.Min(1, m.Bolgeler.Count - 1)].AdimCm) : dz.FretAraligiCm;
        d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu,tx+19,ccy+5,2.4,CizimSozlugu.Ort+A(dz.FretCapiMm, CizimSozlugu.BicimA)+CizimSozlugu.Aralik+A(adim, CizimSozlugu.BicimB),0,0);
        if(n && dz.IcHalkaVar){A(d,tx+14,ccy-6,CizimSozlugu.IcSepetKat);d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu,tx+19,ccy-7,2.4,$"{CizimSozlugu.IcHalkaOnEk}{dz.IcHalkaAdedi}{CizimSozlugu.Ort}{A(dz.IcHalkaCapiEtkin, CizimSozlugu.BicimA)}",0,0);}
        d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanOlcu, e + 5, f - h + 4, 2.4, n ? CizimSozlugu.EnKesitNotuIcHalka : CizimSozlugu.EnKesitNotu, 0, 0);
    }
    /// <summary>
    /// Per-pile bar schedule of width m at (k, l): position, diameter, spacing, count, shape
    /// sketch, single length and one total-length column per diameter, followed by summary rows.
    /// </summary>
    static void A(DxfYazici d, MetrajSonucu e, List<MetrajKalemi> f, List<double> g, KafesDuzeni h, KazikDonatisi i, HesapAyarlari j, double k, double l, double m, KancaAcilimSonucu kanca, string n)
    {
        var bulusCap = new Dictionary<double, double>();
        int x = Math.Max(1, e.KazikAdedi);
        double dorum = 14, biile = 14, totKaLen = 18, detYInc = 14, goodL = 24, sHlf = 26;
        // The sketch column takes the width left over; with m = 340 and two diameters, 340 − (14 +
        // 14 + 18 + 14 + 24 + 52) = 204 mm.
        double tDlBso = m - (dorum + biile + totKaLen + detYInc + goodL + sHlf * Math.Max(1, g.Count));
        var x0 = new List<double> { k }; foreach (double w in new[] { dorum, biile, totKaLen, detYInc, tDlBso, goodL }) x0.Add(x0[^1] + w);
        // DefaultIfEmpty keeps one blank diameter column when no diameters are listed.
        foreach (double w in g.DefaultIfEmpty(0)) x0.Add(x0[^1] + sHlf);
        double tX = x0[^1];
        double rowH = 12, hdrH = 17;
        var sat = new List<(string Poz, double Cap, int Adet, double ToplamBoy, double TekBoy, bool Yatay)>();
        foreach (var z in f)
        {
            // Per-pile count is the total count over the pile count, rounded and at least 1;
            // lenPied is the per-pile total length.
            int ptSahis = Math.Max(1, (int)Math.Round(z.Adet / (double)x));
            double lenPied = z.ToplamBoyM / x;
            // Spiral and fret rows show their per-pile total as the single length and a separator
            // instead of a count.
            bool isTube = z.PozNo == CizimSozlugu.SpiralKat || z.PozNo == CizimSozlugu.FretKat;
            // Splits longitudinal bars only when the per-pile count is an exact multiple above the
            // bar count. For 24 pieces with 12 bars, cs = 2: 12 full stock bars, then 12 end bars.
            // With 12 m stock and 300 m per pile, the full bars take 144 m and each end bar is 156
            // / 12 = 13 m.
            if (z.PozNo == QuadeLin.Cizim.CizimSozlugu.CubukKat && i.CubukAdedi > 0 && ptSahis > i.CubukAdedi && ptSahis % i.CubukAdedi == 0)
            {
                // Stok boyunu aşan boyuna donatı tam stok çubuklar ve kalan uç çubuklar olarak ayrılır.
                int cs = ptSahis / i.CubukAdedi; double spJ = j.StokCubukBoyuM;
                int csData = i.CubukAdedi * (cs - 1); double massData = csData * spJ;
                sat.Add((QuadeLin.Cizim.CizimSozlugu.CubukKat, z.CapMm, csData, massData, spJ, false));
                sat.Add((CizimSozlugu.CubukKatEk, z.CapMm, i.CubukAdedi, lenPied - massData, (lenPied - massData) / i.CubukAdedi, false));
            }
            else if (z.PozNo == CizimSozlugu.ZKat && h.ZVar && h.ZBolgeSayisi > 0)
            {
                // Farklı bölge yüksekliklerindeki Z elemanları ayrı pozlarda listelenir.
                var zGruplari = h.ZBolgeYukseklikleriM.GroupBy(y => Math.Round(y, 3)).OrderByDescending(q => q.Key).ToList();
                for (int ba = 0; ba < zGruplari.Count; ba++)
                {
                    double yuk = zGruplari[ba].Key;
                    int zAdet = zGruplari[ba].Count() * h.ZBolgeBasiAdet;
                    double tekBoy = Math.Sqrt(yuk * yuk + h.ZKafesCapM * h.ZKafesCapM) + 2 * h.ZKolCm / 100.0;
                    string poz = ba != 0 ? "4" + (char)('a' + ba - 1) : CizimSozlugu.ZKat;
                    sat.Add((poz, z.CapMm, zAdet, zAdet * tekBoy, tekBoy, false));
                }
            }
            else sat.Add((z.PozNo, z.CapMm, ptSahis, lenPied, isTube ? lenPied : lenPied / ptSahis, isTube));
        }
        // At least four body rows are drawn; rows without data stay empty.
        int rows = Math.Max(4, sat.Count); double hDaN = l - 10;
        d.Dikdortgen(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve,k,l,tX,l-10); d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,k+4,l-7,3.5,CizimSozlugu.TabloBaslikOnEk+n+CizimSozlugu.TabloBaslikSon,0,0);
        double y0=hDaN-hdrH;
        d.Dikdortgen(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve,k,hDaN,tX,y0);
        foreach(double xe in x0.Skip(1).Take(5))d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve,xe,hDaN,xe,y0);
        d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,x0[0]+1.5,hDaN-7,2.4,CizimSozlugu.Sira,0,0);
        d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,x0[1]+1.5,hDaN-7,2.4,CizimSozlugu.Cap,0,0);
        d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,x0[3] + 1.5, hDaN - 7, 2.4, "Adet", 0, 0);
        d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,x0[2]+1.5,hDaN-7,2.4,"Süreler",0,0);
        d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,(x0[4]+x0[5])/2-6,hDaN-9,2.5,"Boy ",0,0);
        d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,x0[5]+3,hDaN-9,2.5,CizimSozlugu.Ag,0,0);
        d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,x0[6]+2,hDaN-5,2.4,i.CelikSinifi,0,0);
        for (int md = 0; md < g.Count; md++)
        { d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve, x0[6 + md], hDaN - 7, x0[6 + md], y0); d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, x0[6 + md] + 4, hDaN - 13, 2.2, CizimSozlugu.Ort + A(g[md], CizimSozlugu.BicimA), 0, 0); }
        d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve,x0[6],hDaN-7,tX,hDaN-7);
        double y=y0;
        // Running total length per diameter, filled as rows are drawn and used by the summary
        // rows.
        bulusCap=g.ToDictionary(q=>q,q=>0.0);
        for (int md = 0; md < rows; md++)
        {
            double yU = y - rowH; d.Dikdortgen(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve, k, y, tX, yU);
            foreach (double cp in x0.Skip(1).Take(5 + g.Count)) d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve, cp, y, cp, yU);
            if (md < sat.Count)
            {
                var s = sat[md];
                // Spacing text by position: spiral rows list the distinct zone pitches, and
                // "4"-prefixed Z rows show the smaller of the Z spacing and the lowest zone
                // height, in cm.
                string ar = s.Poz == CizimSozlugu.SpiralKat ? string.Join(CizimSozlugu.Aralik, h.Bolgeler.Select(b => A(b.AdimCm, CizimSozlugu.BicimB)).Distinct())
                    : s.Poz == CizimSozlugu.FretKat ? A(i.FretAraligiCm, CizimSozlugu.BicimB)
                    : s.Poz == CizimSozlugu.RingKat ? A(h.RingAraligiM * 100, CizimSozlugu.BicimA)
                    : s.Poz == CizimSozlugu.ZKat ? A(h.ZAraligiM * 100, CizimSozlugu.BicimA)
                    : s.Poz.StartsWith('4') ? A(Math.Min(h.ZAraligiM, h.ZBolgeYukseklikleriM.Min()) * 100, CizimSozlugu.BicimA)
                    : CizimSozlugu.SeperatorAralik;
                d.MetinOrta(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, (x0[0]+x0[1])/2, yU+rowH/2, 3, s.Poz);
                d.MetinOrta(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, (x0[1]+x0[2])/2, yU+rowH/2, 2.2, A(s.Cap, CizimSozlugu.BicimA));
                d.MetinOrta(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, (x0[2]+x0[3])/2, yU+rowH/2, 2.0, ar);
                d.MetinOrta(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, (x0[3]+x0[4])/2, yU+rowH/2, 2.2, s.Yatay?CizimSozlugu.SeperatorAralik:s.Adet.ToString());
                A(d,s.Poz,x0[4],x0[5],y,yU,i,h,kanca,s.TekBoy);
                if(s.Poz==CizimSozlugu.SpiralKat||s.Poz==CizimSozlugu.FretKat||s.Poz==CizimSozlugu.RingKat||s.Poz.StartsWith('4')) d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,x0[4]+3,yU+1.5,2.0, CizimSozlugu.KavalBoyNotu,0,0);
                d.MetinOrta(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, (x0[5]+x0[6])/2, yU+rowH/2, 2.2, A(s.TekBoy, CizimSozlugu.BicimC));
                // A row's total length is written and summed only under its own diameter column. A
                // diameter outside the five listed gets neither.
                int di=g.IndexOf(s.Cap); if(di>=0){d.MetinOrta(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,(x0[6+di]+x0[7+di])/2,yU+rowH/2,2.2,A(s.ToplamBoy, CizimSozlugu.BicimC));bulusCap[s.Cap]+=s.ToplamBoy;}
            }
            y = yU;
        }
        var ozet = new[] { CizimSozlugu.DonatiBoyu, CizimSozlugu.BirimAgirlikBaslik, CizimSozlugu.DonatiAgirligi }; var ozet2 = new[] { CizimSozlugu.BirimBoy, CizimSozlugu.BirimKgM, CizimSozlugu.BirimAgirlik };
        double top = 0;
        // Three summary rows give per-diameter total length, unit weight and weight. The fourth
        // gives the per-pile total weight across all diameters, which feeds the footer.
        for (int md = 0; md < 4; md++)
        {
            double yL = y - 8; d.Dikdortgen(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve, k, y, tX, yL);
            d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve, x0[4], y, x0[4], yL);
            if (md < 3)
            {
                d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, k + 4, y - 5.5, 2.2, ozet[md], 0, 0);
                d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, x0[4] + 6, y - 5.5, 2.2, ozet2[md], 0, 0);
                for (int q = 0; q < g.Count; q++)
                {
                    // md selects the value: row 0 is length, row 1 is kg/m, row 2 is their
                    // product; 150 m at 2.47 kg/m shows 370.5.
                    double pmp = KazikMetraji.BirimAgirlikKgM(g[q]); double wD = md == 1 ? pmp : md == 0 ? bulusCap[g[q]] : bulusCap[g[q]] * pmp;
                    d.MetinOrta(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, (x0[6 + q] + x0[7 + q]) / 2, y - 4.5, 2, A(wD, md == 1 ? CizimSozlugu.BicimF : CizimSozlugu.BicimC)); d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve, x0[6 + q], y, x0[6 + q], yL);
                }
            }
            else { top = g.Sum(q => bulusCap[q] * KazikMetraji.BirimAgirlikKgM(q)); d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, k + 4, y - 5.5, 2.5, CizimSozlugu.KazikBasinaToplam, 0, 0); d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, x0[4] + 6, y - 5.5, 2.2, CizimSozlugu.BirimAgirlik, 0, 0); d.MetinOrta(QuadeLin.Cizim.CizimSozlugu.KatmanYazi, (x0[6] + tX) / 2, y - 4.5, 3, A(top, CizimSozlugu.BicimC)); }
            y = yL;
        }
        // Footer row split 20 mm past the sketch column start: pile count on the left, overall
        // tonnage on the right.
        double yT = y - 9; d.Dikdortgen(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve,k,y,tX,yT); d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanCerceve,x0[4]+20,y,x0[4]+20,yT);
        d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,k+4,y-6.5,2.8,$"Toplam geometrik kazık Yeri: {x}{CizimSozlugu.TabloAdetSon}",0,0);
        // Total is the pile count times the per-pile weight, turned from kg into tons.
        d.Metin(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,x0[4]+24,y-6.5,2.8,$"Kazik Metraji: {x}×{A(top, CizimSozlugu.BicimC)}={A(x*top/1000, CizimSozlugu.BicimC)} {CizimSozlugu.TonBirimi}",0,0);
    }
    /// <summary>
    /// Shape sketch for one schedule row, inset 10 mm from both column edges. Straight bars carry
    /// their length in cm, with a 3.5 mm upturn when the hook result requires a hook. Spiral and
    /// fret rows get a 12-point zigzag, rings a small circle with the centre diameter, "4"-prefixed
    /// rows a Z shape, and anything else a plain line.
    /// </summary>
    static void A(DxfYazici d, string e, double f, double g, double h, double i, KazikDonatisi j, KafesDuzeni k, KancaAcilimSonucu kanca, double l)
    {
        double detMid=(h+i)/2,w1=f+10,w2=g-10;
        if (e == CizimSozlugu.CubukKat || e == CizimSozlugu.CubukKatEk || e == CizimSozlugu.IcSepetKat)
        {
            d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiCubuk,w1,detMid,w2,detMid);
            if(kanca is { KancaGerekli:true})d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiCubuk,w1,detMid,w1,detMid+3.5);
            d.MetinOrta(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,(w1+w2)/2,detMid+2.5,1.6,A(l*100, CizimSozlugu.BicimA));
            return;
        }
        if (e == CizimSozlugu.SpiralKat || e == CizimSozlugu.FretKat)
        {
            var pol=new List<(double,double)>();for(int md=0;md<12;md++)pol.Add((w1+(w2-w1)*md/11,detMid+(md%2==0?2.5:-2.5)));d.Poligon(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiFret,pol,false);
            return;
        }
        if (e == CizimSozlugu.RingKat)
        {
            d.Daire(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiHalka,(w1+w2)/2,detMid,3.5);d.MetinOrta(QuadeLin.Cizim.CizimSozlugu.KatmanYazi,(w1+w2)/2+9,detMid,1.6,A(k.RingMerkezCapCm, CizimSozlugu.BicimA));
            return;
        }
        if(e.StartsWith('4')){d.Poligon(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiZYau,new[]{((w1+w2)/2-8,detMid-3),((w1+w2)/2-8,detMid-1.5),((w1+w2)/2+8,detMid+1.5),((w1+w2)/2+8,detMid+3)},false);return;}
        d.Cizgi(QuadeLin.Cizim.CizimSozlugu.KatmanDonatiCubuk,w1,detMid,w2,detMid);
    }
}
