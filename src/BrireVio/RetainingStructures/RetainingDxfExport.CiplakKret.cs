/*
 * Lays out the drawing sheets for a retaining wall DXF export and places reinforcement labels on
 * them. DuvarPaftalari holds the state shared by one export run: the options, wall, settings, a
 * shared StringBuilder for output, a running right edge and a common bottom line. Each sheet
 * drawer has the Action<Pafta> shape that PaftaEkle accepts, so sheets are drawn one after another
 * into the same output, left to right. The small sheet classes keep a DuvarPaftalari reference
 * plus their own bar list. DonatiCizici first queues label anchors and then places them in one
 * pass with EtiketleriYerlestir.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Cizim;

namespace BrireVio.RetainingStructures;

public static partial class RetainingDxfExport
{
    private readonly partial struct MseAyar : IEquatable<MseAyar>
    {
        /// <summary>
        /// Lets callers unpack the five flags positionally in the order Etiket, Kama, Yastik,
        /// PanelNo, Kisa.
        /// </summary>
        public void Deconstruct(out bool Etiket, out bool Kama, out bool Yastik, out bool PanelNo, out bool Kisa)
        {
            Etiket = this.Etiket;
            Kama = this.Kama;
            Yastik = this.Yastik;
            PanelNo = this.PanelNo;
            Kisa = this.Kisa;
        }
    }

    private sealed record MseAsama(int No, string BaslikTr, string BaslikEn, int Panel, double Dolgu, bool Bitis, string[] Tr, string[] En);

    private sealed class DuvarPaftalari
    {
        /// <summary>
        /// Sheet title defaults and the text height come from here; the per-sheet methods read it
        /// through the Pafta they receive.
        /// </summary>
        public RetainingDxfSecenek secenek;
        /// <summary>
        /// A one-element array so every sheet shares the bottom line; NaN means no sheet has been
        /// placed yet, and the first PaftaEkle call fills it.
        /// </summary>
        public double[] ortakAlt;
        public System.Text.StringBuilder sb;
        /// <summary>
        /// Right edge of the last placed frame. Each new sheet starts 6.0 units to the right of it.
        /// </summary>
        public double sagKenar;
        public double dx;
        public int toplam;
        public RetainingWallAlternative wall;
        public RetainingModuleSettings settings;
        public System.Collections.Generic.IReadOnlyList<KranzSonuc> kranzSonuclari;
        public MseVeri mseV;
        public (double, double, double, double) b;
        public double baslikY;
        public string altYazi;
        public bool donatiPafta;
        public double h;
        public System.Collections.Generic.IReadOnlyList<RetainingDonatiPoz> pozlar;

        /// <summary>
        /// A missing, zero, negative or NaN YaziBoyu falls back to 2.5 mm at scale: for payda 500
        /// this gives 2.5 * 500 / 1000 = 1.25.
        /// </summary>
        internal double YaziYuksekligi(int payda) { if (!(secenek.YaziBoyu > 0)) { return 2.5 * payda / 1000.0; } return secenek.YaziBoyu; }

        /// <summary>
        /// Draws each sheet twice. The first pass goes into a throwaway buffer at the origin only
        /// to measure the frame. Its frame bottom cy is aligned to the shared bottom, and its left
        /// value cx is shifted to sagKenar + 6. For example, with sagKenar 100 and cx -5, the sheet
        /// is offset by 111 in x. The second pass writes into the shared sb and then advances
        /// sagKenar, dx and the toplam counter.
        /// </summary>
        internal void PaftaEkle(Action<Pafta> ciz, PaftaKimligi kimlik, int payda)
        {
            var yazi = YaziYuksekligi(payda);
            var pH = new Pafta(new System.Text.StringBuilder(), 0, 0, yazi, payda);
            ciz(pH);
            A1Cercevele(pH, kimlik, payda, out var _, out var cx, out var cy);
            if (double.IsNaN(ortakAlt[0])) { ortakAlt[0] = cy; }
            var dyP = ortakAlt[0] - cy;
            var p = new Pafta(sb, sagKenar + 6.0 - cx, dyP, yazi, payda);
            ciz(p);
            A1Cercevele(p, kimlik, payda, out var mw, out var mxBitis, out var _);
            // A non-positive mw leaves sagKenar unchanged, so the next sheet is placed against the
            // old edge.
            if (mw > 0) { sagKenar = mxBitis + mw; }
            dx = sagKenar + 6.0;
            toplam += p.Sayac;
        }

        /// <summary>
        /// Copies the configured identity with a with-expression. Blank Konu, Yonetmelik or Malzeme
        /// get default texts, and the sheet's own name and number are always set.
        /// </summary>
        internal PaftaKimligi SayfaKimligi(string ad, string no) => secenek.Kimlik with
        {
            Konu = string.IsNullOrWhiteSpace(secenek.Kimlik.Konu) ? "DAYANMA YAPISI UYGULAMA PROJESİ" : secenek.Kimlik.Konu,
            Yonetmelik = string.IsNullOrWhiteSpace(secenek.Kimlik.Yonetmelik) ? "TBDY 2018 · TS 7994 · KGM" : secenek.Kimlik.Yonetmelik,
            Malzeme = string.IsNullOrWhiteSpace(secenek.Kimlik.Malzeme) ? DuvarMalzemeMetni(wall, settings) : secenek.Kimlik.Malzeme,
            PaftaAdi = ad, PaftaNo = no
        };

        /// <summary>
        /// Dimension sheet: the section at scale 1.0, its dimensions, MSE extras only when mseV
        /// exists, and drainage notes only when drainage is enabled.
        /// </summary>
        internal void OlcuPaftasi(Pafta p)
        {
            KesitCiz(p, wall, settings, secenek.ZeminTabakalari, secenek.Drenaj, false, 1.0, kranzSonuclari, true, true, mseV, null);
            OlculeriCiz(p, wall);
            // The face detail mark additionally requires ToprakarmeDetay.
            if (mseV is not null) { MseOlculeri(p, wall, mseV); MseSeritBoylari(p, wall, mseV); MseDolguBolgeleri(p, wall, settings, mseV); MseKademeleriCiz(p, wall, mseV); if (secenek.ToprakarmeDetay) { MseYuzDetayIsareti(p, wall, mseV); } }
            if (secenek.Drenaj) { DrenajYazilari(p, wall, settings); }
            p.Baslik(b.Item1, baslikY, Temiz(secenek.Baslik) + " - OLCU PAFTASI", altYazi, p.OlcekSerhi("OLCULER METRE - GeoteknikPro Studio Dayanma Yapilari"));
        }

        /// <summary>
        /// Draws either the reinforcement sheet or the detail sheet at factor 2.0, depending on
        /// donatiPafta. The right column for the quantity and MSE blocks starts past the wall body
        /// on a reinforcement sheet, and past b.Item2 otherwise.
        /// </summary>
        internal void DetayPaftasi(Pafta p)
        {
            KesitCiz(p, wall, settings, false, false, true, 2.0, kranzSonuclari, !donatiPafta, !donatiPafta && mseV is null, mseV, null);
            var yazi = p.Yazi;
            var gov = RetainingGeometry.WallBounds(wall);
            var donatiSagX = donatiPafta ? gov.Item2 + yazi * 10.0 : b.Item2 + Math.Max(5.0, h * 0.6);
            var metrajX = donatiPafta ? gov.Item1 : b.Item1;
            var metrajY = baslikY;
            DemirListesiSonucu dl = null;
            if (donatiPafta)
            {
                dl = RetainingDemirListesi.Olustur(wall, settings, pozlar);
                var bAlt = DonatiCiz(p, wall, settings, pozlar, dl);
                var geo = RetainingGeometry.WallBounds(wall);
                var tBas = geo.Item2 + yazi * 10.0;
                // The unfolding is kept above both the wall bottom and the lowest drawn bar, each
                // with a text-height margin.
                var tSon = Math.Min(geo.Item3 - yazi * 2.5, bAlt - yazi * 1.5);
                var ac = DonatiAcilimi(p, wall, pozlar, dl, tBas, tSon, settings);
                var aciMaxX = ac.Item1;
                var aciAltY = ac.Item2;
                donatiSagX = Math.Max(donatiSagX, aciMaxX + yazi * 4.0);
                // The title moves below the unfolding so the two do not overlap.
                metrajY = aciAltY - yazi * 3.0;
            }
            // MaxX is in shifted sheet coordinates, so subtracting p.Dx brings it back to local x
            // before it widens the right column.
            if (donatiPafta && p.IcerikVar) { donatiSagX = Math.Max(donatiSagX, p.MaxX - p.Dx + yazi * 4.0); }
            if (secenek.Metraj) { MetrajBloku(p, wall, settings, pozlar, b, h, donatiSagX, dl); }
            if (mseV is not null) { MseDetayBloklari(p, wall, settings, mseV, donatiSagX, b.Item4 - yazi * 11.0, secenek.Metraj); }
            p.Baslik(metrajX, metrajY, Temiz(secenek.Baslik) + (donatiPafta ? " - DONATI PAFTASI" : " - DETAY PAFTASI"), altYazi, p.OlcekSerhi("OLCULER METRE - GeoteknikPro Studio Dayanma Yapilari"));
        }

        internal void DrenajPaftasi(Pafta p)
        {
            var sol = DrenajDetayiCiz(p, wall, settings);
            p.Baslik(sol.Item1, sol.Item2, Temiz(secenek.Baslik) + " - DRENAJ DETAYI", altYazi, p.OlcekSerhi("OLCULER METRE - GeoteknikPro Studio Dayanma Yapilari"));
        }

        internal void KademePaftasi(Pafta p)
        {
            var sol = MseKademePaftasiCiz(p, wall, settings, mseV);
            // Only these MSE-related titles pass through OrtakDil.Metin and use the two-language
            // Dl suffixes.
            p.Baslik(sol.Item1, sol.Item2, Temiz(QuadeLin.Ortak.OrtakDil.Metin(secenek.Baslik)) + Dl(" - KADEME / INSAAT ASAMALARI", " - CONSTRUCTION STAGES"),
                altYazi, p.OlcekSerhi("OLCULER METRE - GeoteknikPro Studio Dayanma Yapilari"));
        }

        internal void BitmisKesitPaftasi(Pafta p)
        {
            // The finished section hides the drainage and uses its own MseAyar flag set, unlike
            // the dimension sheet, which passes null.
            KesitCiz(p, wall, settings, secenek.ZeminTabakalari, false, false, 1.0, kranzSonuclari, true, true, mseV,
                new MseAyar(false, false, true, true, true));
            var sol = MseBitmisEkleri(p, wall, settings, mseV);
            MseBitmisHal(p, wall, mseV);
            MseDolguBolgeleri(p, wall, settings, mseV);
            MseKademeleriCiz(p, wall, mseV);
            p.Baslik(sol.Item1, sol.Item2, Temiz(QuadeLin.Ortak.OrtakDil.Metin(secenek.Baslik)) + Dl(" - BITMIS KESIT", " - FINISHED SECTION"),
                altYazi, p.OlcekSerhi("OLCULER METRE - GeoteknikPro Studio Dayanma Yapilari"));
        }

        internal void UygulamaDetaylariPaftasi(Pafta p)
        {
            var sol = MseUygulamaDetaylariCiz(p, wall, settings, mseV);
            p.Baslik(sol.Item1, sol.Item2, Temiz(QuadeLin.Ortak.OrtakDil.Metin(secenek.Baslik)) + Dl(" - UYGULAMA DETAYLARI", " - APPLICATION DETAILS"),
                altYazi, p.OlcekSerhi(Dl(
                    "SEMATIK DETAYLAR - OLCULER YAZIYLA GECERLIDIR - ",
                    "SCHEMATIC DETAILS - STATED DIMENSIONS GOVERN - ")
                + "OLCULER METRE - GeoteknikPro Studio Dayanma Yapilari"));
        }
    }

    private sealed class PalyePaftasi
    {
        public DemirListesiSonucu dlY;
        public DuvarPaftalari paftalar;

        /// <summary>
        /// Pile cap reinforcement plan. The drawer returns the anchor point for the title block.
        /// </summary>
        internal void Ciz(Pafta p) {
            var sol = PalyeDonatiPlaniCiz(p, paftalar.wall, paftalar.settings, paftalar.pozlar, dlY);
            p.Baslik(sol.Item1, sol.Item2, Temiz(paftalar.secenek.Baslik) + " - PALYE DONATI PLANI", paftalar.altYazi, p.OlcekSerhi("OLCULER METRE - GeoteknikPro Studio Dayanma Yapilari"));
        }
    }

    private sealed class PayandaBoylariPaftasi
    {
        public DemirListesiSonucu dlP;
        public DuvarPaftalari paftalar;

        internal void Ciz(Pafta p) {
            var sol = PayandaDonatiBoylariCiz(p, paftalar.wall, dlP);
            p.Baslik(sol.Item1, sol.Item2, Temiz(paftalar.secenek.Baslik) + " - PAYANDA DONATI BOYLARI", paftalar.altYazi, p.OlcekSerhi("OLCULER METRE - GeoteknikPro Studio Dayanma Yapilari"));
        }
    }

    private sealed class CepheAcilimiPaftasi
    {
        public DemirListesiSonucu dlC;
        public DuvarPaftalari paftalar;
        /// <summary>
        /// The first call draws the representative elevation and returns its length (ano) and the
        /// lowest y reached.
        /// </summary>
        internal void Ciz(Pafta p) {
            var nok = CepheAcilimiCiz(p, paftalar.wall, paftalar.settings, paftalar.pozlar, dlC, false, -1, 0);
            var ano = nok.Item1;
            var sonAlt = nok.Item2;
            // Only reinforced concrete walls that have bar positions get the extra panels, one per
            // entry from RetainingAno.Boylar, or a single panel with index -1 when that list is
            // empty. Each panel is stacked below the previous one through sonAlt.
            if (paftalar.wall.WallType == RetainingWallType.ReinforcedConcrete && paftalar.pozlar is not null && paftalar.pozlar.Count > 0)
            {
                var wt = RetainingGeometry.WallTopY(paftalar.wall);
                var kotsuz = Math.Max(1.6, p.Yazi * 12.0) + p.Yazi * 4.0;
                var joints = RetainingAno.Boylar(paftalar.wall, paftalar.settings.DilatasyonAraligiM);
                var n = Math.Max(1, joints.Count);
                for (var i = 0; i < n; i++)
                {
                    // The clip line sits below the previous panel, leaving room for text and level
                    // labels, and is measured relative to the wall top.
                    var clipTop = sonAlt - p.Yazi * 8.0 - kotsuz - wt;
                    sonAlt = CepheAcilimiCiz(p, paftalar.wall, paftalar.settings, paftalar.pozlar, dlC, true, joints.Count > 0 ? i : -1, clipTop).Item2;
                }
            }
            p.Baslik(-Math.Max(3.0, p.Yazi * 20.0), sonAlt - p.Yazi * 3.0, Temiz(paftalar.secenek.Baslik) + " - CEPHE ACILIMI", paftalar.altYazi,
                p.OlcekSerhi(FormattableString.Invariant($"TEMSILI ANO {ano:0.##} m - {"OLCULER METRE - GeoteknikPro Studio Dayanma Yapilari"}")));
        }
    }

    private sealed class IzometrikPaftasi
    {
        public bool payandaliIzo;
        public DuvarPaftalari paftalar;

        /// <summary>
        /// The subtitle depends on the wall type: reinforced soil first, then the buttressed case,
        /// otherwise the plain wall body.
        /// </summary>
        internal void Ciz(Pafta p) {
            var b = IzometrikCiz(p, paftalar.wall, paftalar.settings);
            p.Baslik(0, b.Item2 - p.Yazi * 4.0, Temiz(paftalar.secenek.Baslik) + " - 3B IZOMETRIK GORUNUS", paftalar.altYazi, p.OlcekSerhi(paftalar.wall.WallType == RetainingWallType.ReinforcedSoil ? Dl("DONATILI DOLGU TEL KAFES, SERIT VE PANELLER DOLU - ORBITSIZ 2B IZOMETRIK", "REINFORCED FILL AS WIREFRAME, STRIPS AND PANELS SOLID - 2D ISOMETRIC WITHOUT ORBIT") : payandaliIzo ? "YALNIZCA BETON - ORBITSIZ 2B IZOMETRIK" : Dl("YALNIZCA DUVAR GOVDESI (DONATI YOK) - ORBITSIZ 2B IZOMETRIK", "WALL BODY ONLY (NO REINFORCEMENT) - 2D ISOMETRIC WITHOUT ORBIT")));
        }
    }

    private sealed class TabanOlcuYazilari
    {
        public double tabanY;
        public (double Left, double Right, double Top, double Bottom) wb;
        public double yazi;
        public RetainingWallAlternative wall;

        /// <summary>
        /// Counts a text box only if its top is below the base line and it overlaps a band running
        /// from 2 text heights left of the wall to 12 text heights right of it.
        /// </summary>
        internal bool KutuSayilir(YaziKutusu k) => k.Y1 < tabanY && k.X1 > wb.Left - yazi * 2.0 && k.X0 < wb.Right + yazi * 12.0;
        /// <summary>
        /// Width estimate for a label: the character measure from Pafta.Harf scaled by 0.72 * 0.8
        /// of the text height.
        /// </summary>
        internal double EtiketGenisligi(string s) => Pafta.Harf(s) * 0.72 * yazi * 0.8;

        /// <summary>
        /// Without an absolute level, the relative value is printed as is. Otherwise it is added to
        /// the wall top level, and non-negative results get a leading "+".
        /// </summary>
        internal string KotYazisi(double goreli)
        {
            if (!RetainingGeometry.MutlakKotVar(wall)) { return Say(goreli, 2); }
            var mutlak = RetainingGeometry.DuvarUstuKotu(wall) + goreli;
            return (mutlak >= 0 ? "+" : "") + Say(mutlak, 2);
        }
    }

    private sealed partial class DonatiCizici
    {
        public bool rc;
        public double merkezX;
        public RetainingWallAlternative wall;
        /// <summary>
        /// Labels queued by PozEtiketi and Etiket. Nothing is drawn until EtiketleriYerlestir runs.
        /// </summary>
        public List<(double X, double Y, string Text, bool Sol, bool Govde)> bekleyenEtiket;
        public (double Left, double Right, double Top, double Bottom) wb;
        public double solGovdeX;
        public double solKirilmaX;
        public double sagGovdeX;
        public double sagKirilmaX;
        public double yazi;
        public Pafta p;
        public IReadOnlyList<RetainingDonatiPoz> pozlar;
        public DemirListesiSonucu dl;
        public double tb;
        public double pas;
        public double plakUst;
        public double top;

        /// <summary>
        /// On a concrete wall, a body bar's side follows its face: faces not starting with "ARKA"
        /// go to the left. Every other bar goes to the side of its anchor relative to merkezX. Bars
        /// marked not sufficient get " !!" appended.
        /// </summary>
        internal void PozEtiketi(double ankX, double ankY, RetainingDonatiPoz poz) {
            var govde = rc && poz.Eleman.StartsWith("GÖVDE", StringComparison.Ordinal);
            var sol = govde ? !poz.Yuz.StartsWith("ARKA", StringComparison.Ordinal) : ankX <= merkezX;
            var etiket = PozAdi(wall, poz);
            if (!poz.Yeterli) { etiket += " !!"; }
            bekleyenEtiket.Add((ankX, ankY, etiket, sol, govde));
        }

        internal void Etiket(double ankX, double ankY, string metin, bool govde = false) => bekleyenEtiket.Add((ankX, ankY, metin, ankX <= merkezX, govde));

        // Toplanan poz etiketlerini her iki taraf icin yukseklige gore sirala ve birbirinden ayri yerlestir.
        internal double EtiketleriYerlestir()
        {
            var enDerin = wb.Bottom;
            foreach (var solda in new[] { true, false })
            {
                var taraf = new EtiketTarafi { cizici = this, solda = solda };
                // Rounding Y to 3 decimals makes labels at nearly equal heights tie, so the
                // distance to the boundary decides their order.
                var sirali = bekleyenEtiket.Where(taraf.BuTaraftaMi).OrderByDescending((e) => Math.Round(e.Y, 3)).ThenBy(taraf.SinirdanUzaklik).ToList();
                var son = double.PositiveInfinity;
                foreach (var e in sirali)
                {
                    var govdeSinir = taraf.SinirX(e.Govde);
                    // Each label is forced at least 1.9 text heights below the previous one on the
                    // same side.
                    var hedefY = Math.Min(e.Y, son - yazi * 1.9);
                    var x = solda ? govdeSinir - yazi * 1.1 : govdeSinir + yazi * 1.1;
                    // Tries up to 40 heights, each 0.5 text heights lower. If none fits, the last
                    // tried height is used anyway, 20 text heights below the start.
                    for (var deneme = 0; deneme < 40; deneme++)
                    {
                        var kutu = solda ? Pafta.Kutu(x - yazi * 0.2, hedefY - yazi * 0.35, yazi * 0.8, e.Text, 2) : Pafta.Kutu(x + yazi * 0.2, hedefY - yazi * 0.35, yazi * 0.8, e.Text, 0);
                        if (p.Yerlesim.Uygun(kutu)) { break; }
                        hedefY -= yazi * 0.5;
                    }
                    son = hedefY;
                    p.Kilavuz(e.X, e.Y, x, hedefY, e.Text, solda, "POZ");
                    // The return value is the lowest point used by any label, never above the wall
                    // bottom, so callers can place content beneath it.
                    enDerin = Math.Min(enDerin, hedefY - yazi * 1.9);
                }
            }
            return enDerin;
        }

        /// <summary>
        /// Places n + 1 evenly spaced dots, ends included, where n = floor(length / spacing) and is
        /// at least 1. For example, a length of 1.0 with spacing 0.3 gives n = 3, so 4 dots 0.333
        /// apart. A spacing under 0.05 is treated as 0.05. A zero-length segment draws nothing and
        /// returns an empty list.
        /// </summary>
        internal List<RPoint> NoktaDonatilar(double x0, double y0, double x1, double y1, double aralikM, int capMm)
        {
            var sonuc = new List<RPoint>();
            var uzunluk = Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0));
            if (uzunluk < 1e-6) { return sonuc; }
            // A diameter in mm becomes a radius in metres (16 mm gives 0.008), with a floor of
            // 0.01.
            var yariCap = Math.Max(0.01, capMm / 2000.0);
            var n = Math.Max(1, (int)Math.Floor(uzunluk / Math.Max(0.05, aralikM)));
            for (var i = 0; i <= n; i++)
            {
                var t = (double)i / n;
                var nokta = new RPoint(x0 + (x1 - x0) * t, y0 + (y1 - y0) * t);
                p.DoluDaire(nokta.X, nokta.Y, yariCap, "DONATI", 8);
                sonuc.Add(nokta);
            }
            return sonuc;
        }

        /// <summary>
        /// Diameter of the first foundation bar whose direction starts with "YATAY-Y" and whose
        /// top-face match equals ust, or 0 when there is none.
        /// </summary>
        internal int KarsiCapY(bool ust) => pozlar.FirstOrDefault((q) => q.Eleman.StartsWith("TEMEL", StringComparison.Ordinal) && q.Dogrultu.StartsWith("YATAY-Y", StringComparison.Ordinal) && q.Yuz.StartsWith("ÜST", StringComparison.Ordinal) == ust)?.CapMm ?? 0;
        internal int KarsiCapX(bool ust) => pozlar.FirstOrDefault((q) => q.Eleman.StartsWith("TEMEL", StringComparison.Ordinal) && q.Dogrultu.StartsWith("YATAY-X", StringComparison.Ordinal) && q.Yuz.StartsWith("ÜST", StringComparison.Ordinal) == ust)?.CapMm ?? 0;
    }
}
