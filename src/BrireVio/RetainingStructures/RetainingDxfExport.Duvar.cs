using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using QuadeLin.Cizim;

namespace BrireVio.RetainingStructures;

public static partial class RetainingDxfExport
{
    /// <summary>
    /// Scale of a wall's sheets: the smallest standard scale at which the section's larger extent
    /// fits in about 500 mm of paper (1/50 for a 6 m wall, 1/100 for a 12 m wall).
    /// </summary>
    private static int DuvarPaydasi(RetainingWallAlternative wall)
    {
        var (x0, x1, y0, y1) = RetainingGeometry.Bounds(wall);
        double olcu = Math.Max(1.0, Math.Max(x1 - x0, y1 - y0));
        double gerekli = olcu * 1000.0 / 500.0;
        return StandartOlcek.Seri.Where(s => s >= 50 && s >= gerekli).DefaultIfEmpty(StandartOlcek.Seri[^1]).First();
    }

    /// <summary>
    /// Writes every sheet of one wall into sb, starting dx to the right, each framed as an A-size
    /// sheet with its title block and aligned on the shared bottom line ortakAlt[0]: dimensions,
    /// detail or reinforcement, drainage, the reinforced-soil sheets, the relief-slab and buttress
    /// bar sheets, the facade unfolding and the isometric view. Returns the right edge reached, the
    /// entity count and the sheet names.
    /// </summary>
    private static (double SagKenar, int Toplam, List<string> Adlar) DuvariYaz(StringBuilder sb, RetainingWallAlternative wall,
        RetainingModuleSettings settings, RetainingDxfSecenek? secenek, double dx, double[] ortakAlt)
    {
        secenek ??= new RetainingDxfSecenek();
        var adlar = new List<string>();
        if (wall.WallPolygon == null || wall.WallPolygon.Count < 3)
            return (dx, 0, adlar);
        int payda = DuvarPaydasi(wall);
        var c = new DuvarPaftalari
        {
            secenek = secenek,
            ortakAlt = ortakAlt,
            sb = sb,
            sagKenar = dx - 6.0,
            dx = dx,
            toplam = 0,
            wall = wall,
            settings = settings,
        };
        double yazi = c.YaziYuksekligi(payda);
        try
        {
            c.kranzSonuclari = RetainingAnalysisService.AnalyzeAll(wall, settings)
                .SelectMany(r => r.KranzSatirlari ?? Array.Empty<KranzSonuc>()).ToList();
        }
        catch { c.kranzSonuclari = Array.Empty<KranzSonuc>(); }
        c.mseV = MseVeriKur(wall, settings);
        c.b = RetainingGeometry.Bounds(wall);
        c.h = c.b.Item4 - c.b.Item3;
        c.baslikY = c.b.Item3 - yazi * 6.0;
        c.altYazi = string.IsNullOrWhiteSpace(secenek.AltBaslik) ? Temiz(wall.Name ?? string.Empty) : Temiz(secenek.AltBaslik);
        bool rcPoz = wall.WallType == RetainingWallType.ReinforcedConcrete
            || (wall.WallType == RetainingWallType.Stone && wall.HasConcreteBase && !wall.BetonTemelDonatisiz);
        IReadOnlyList<RetainingDonatiPoz> pozlar = Array.Empty<RetainingDonatiPoz>();
        if (rcPoz)
        {
            try
            {
                var rc = RetainingRcDetay.Hesapla(wall, settings);
                if (rc.Basarili) pozlar = RetainingDonati.Pozlar(wall, rc, settings);
            }
            catch { pozlar = Array.Empty<RetainingDonatiPoz>(); }
        }
        c.pozlar = pozlar;
        c.donatiPafta = secenek.Donati && pozlar.Count > 0;

        int no = 0;
        void Sayfa(Action<Pafta> ciz, string ad, int olcek)
        {
            no++;
            c.PaftaEkle(ciz, c.SayfaKimligi(ad, no.ToString("00", System.Globalization.CultureInfo.InvariantCulture)), olcek);
            adlar.Add(ad);
        }

        if (secenek.Olculer) Sayfa(c.OlcuPaftasi, "OLCU PAFTASI", payda);
        Sayfa(c.DetayPaftasi, c.donatiPafta ? "DONATI PAFTASI" : "DETAY PAFTASI", payda);
        if (secenek.Drenaj && RetainingDonati.DrenajBorusu(wall, settings) != null)
            Sayfa(c.DrenajPaftasi, "DRENAJ DETAYI", Math.Max(20, payda / 2));
        if (c.mseV != null)
        {
            Sayfa(c.KademePaftasi, "KADEME / INSAAT ASAMALARI", payda);
            Sayfa(c.BitmisKesitPaftasi, "BITMIS KESIT", payda);
            if (secenek.ToprakarmeDetay) Sayfa(c.UygulamaDetaylariPaftasi, "UYGULAMA DETAYLARI", 20);
        }
        if (c.donatiPafta)
        {
            var dl = RetainingDemirListesi.Olustur(wall, settings, pozlar);
            if (wall.HasReliefSlab)
                Sayfa(new PalyePaftasi { dlY = dl, paftalar = c }.Ciz, "PALYE DONATI PLANI", payda);
            if (wall.HasFrontButtress || wall.HasRearButtress)
                Sayfa(new PayandaBoylariPaftasi { dlP = dl, paftalar = c }.Ciz, "PAYANDA DONATI BOYLARI", payda);
            if (secenek.Cephe)
                Sayfa(new CepheAcilimiPaftasi { dlC = RetainingDemirListesi.TumDuvar(wall, settings, pozlar, dl), paftalar = c }.Ciz, "CEPHE ACILIMI", payda);
        }
        Sayfa(new IzometrikPaftasi { payandaliIzo = IzoPayandali(wall), paftalar = c }.Ciz, "3B IZOMETRIK GORUNUS", payda);
        return (c.sagKenar, c.toplam, adlar);
    }
}
