/*
 * Builds a staged command script for a soil-nailed wall model, along with a readable preview, a
 * list of blocking problems and a list of notes. Uret first checks the validity flag, then layer
 * stiffnesses and facing data. If any blocker was collected, it returns before generating
 * anything. Otherwise it mirrors the face into model coordinates, sizes the model box, and then
 * emits commands in a fixed order: materials, soil polygons, facing plates, nails, surcharge,
 * water level and then the phases. Later phases refer to the polygon, plate and geogrid numbers
 * handed out earlier, so this order must be kept. Local functions append each line to both the
 * command list and the preview, or to the preview only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Renvefen.Core;

/// <summary>
/// Zemin çivili duvar değerlendirmesi için PLAXIS komut üretimi.
/// </summary>
public static class ZeminCivisiPlaxis
{
    private const int MalzemeModeli = 3;
    private const double ZeminPoisson = 0.2;
    private const double ArayuzKatsayisi = 0.8;
    /// <summary>
    /// Multiplied by the facing thickness in the plate weight command, so a value of 25 with a 0.15
    /// m facing gives 3.75.
    /// </summary>
    private const double KaplamaBirimHacimAgirligi = 25.0;
    private const double CiviBirimHacimAgirligi = 25.0;
    private const double KaplamaPoisson = 0.2;

    public const string KaplamaMalzemesi = "Kaplama";
    public const string SuSeviyesiAdi = "UserWaterLevel_1";

    /// <summary>
    /// Every number is formatted with the invariant culture, so the decimal separator does not
    /// depend on the machine's locale.
    /// </summary>
    private static readonly System.Globalization.CultureInfo DIL = System.Globalization.CultureInfo.InvariantCulture;

    /// <summary>
    /// All numeric values in the commands pass through here, using the format string returned by
    /// baa.bdm.P().
    /// </summary>
    private static string Fx(double v) => v.ToString(baa.bdm.P(), DIL);

    /// <summary>
    /// Writes a point as the formatted X and Y joined by the separators that baa.bdm returns.
    /// </summary>
    private static string Fp((double X, double Y) p) => baa.bdm.DD() + Fx(p.X) + baa.bdm.Q() + Fx(p.Y) + baa.bdm.DE();

    /// <summary>Bir sonraki tam sayıya yuvarlar (tam sayıda bir artırır).</summary>
    private static double YuvarlamaArti(double m) => System.Math.Floor(m) + 1.0;

    private static string Kom(string komut, string onizleme) => Diagnostics.Pick(komut, onizleme);

    // ── Ana üretim ────────────────────────────────────────────────────────
    public static ZeminCivisiPlaxisSonucu Uret(ZeminCivisiSihirbazGirdisi g, ZeminCivisiSihirbazSonucu kurulan)
    {
        List<string> komutlar = [];   // Yalnız PLAXIS komutları
        List<string> onizleme = [];   // Tüm liste (komutlar + açıklayıcı satırlar)
        // Blocking problems. If any exist, SonucOlustur returns empty commands and a preview made
        // of these lines only.
        List<string> engeller = [];
        // Informational notes. They are returned whether or not there are blockers.
        List<string> notlar = [];

        // An invalid wall model ends generation right away, with a single blocker.
        if (!kurulan.Gecerli)
        {
            engeller.Add(Kom(baa.bdm.Ug(), baa.bdm.UH()));
            return SonucOlustur(engeller, notlar);
        }

        ZeminCivisiDuvari duvar = kurulan.Duvar;
        SlopeModel sm = kurulan.Taban;
        double zmax = duvar.DerinlikM;
        // Mirror sign used by ModelX. Both excavation directions map onto one layout, with the
        // excavation toward X = 0 and the retained soil toward larger X.
        double ayna = duvar.YonuCoz() == KaziYonu.Solda ? -1.0 : 1.0;

        // ── Tabaka rijitlikleri ──────────────────────────────────────────
        List<double> artis = [];
        // Resolves each layer's stiffness. A value that is missing or not positive becomes a
        // blocker. A value derived while EoedKpa is empty becomes a note showing the value divided
        // by 1000.
        foreach (SihirbazTabakasi tab in g.Tabakalar)
        {
            (double eoed, string eoedOzet) = tab.EoedCoz();

            if (eoed <= 1e-6)
            {
                engeller.Add(string.Format(DIL, Kom(baa.bdm.Uh(), baa.bdm.UI()), tab.Ad));
            }
            else if (tab.EoedKpa <= 1e-6)
            {
                notlar.Add(tab.Ad + baa.bdm.eZ() + eoedOzet + baa.bdm.Ui() +
                           (eoed / 1000.0).ToString(baa.bdm.Dj()) + baa.bdm.kd());
            }

            // The value is added even for blocked layers, so that artis[i] stays aligned with
            // g.Tabakalar[i] where it is read later.
            artis.Add(eoed);
        }

        // ── Kaplama E: SertlesmisEMpa > 0 ise doğrudan; değilse BetonSinifi'ndan ──
        double kaplamaH = g.Kullanim == CiviKullanim.Kalici ? g.Kaplama.KaliciKalinlikM : g.Kaplama.GeciciKalinlikM;
        double kaplamaE;
        // A given hardened modulus is used directly and scaled by 1000. Otherwise the modulus
        // comes from the concrete class strength.
        if (g.Kaplama.SertlesmisEMpa > 1e-6)
        {
            kaplamaE = g.Kaplama.SertlesmisEMpa * 1000.0;
        }
        else
        {
            double fckK28 = ZeminCivisiTasarim.FckOku(g.Kaplama.BetonSinifi);
            if (double.IsNaN(fckK28) || fckK28 <= 0)
            {
                engeller.Add(Kom(baa.bdm.UJ(), baa.bdm.Uj()));
                // Zero only keeps the variable assigned. The blocker added just above stops
                // generation before the value is used.
                kaplamaE = 0;
            }
            else
            {
                // For example, fck = 25 gives 3250·5 + 14000 = 30250, which times 1000 is
                // 30,250,000. The note divides this back by 1000.
                kaplamaE = (3250.0 * System.Math.Sqrt(fckK28) + 14000.0) * 1000.0;
                notlar.Add(string.Format(DIL, Kom(baa.bdm.UK(), baa.bdm.Uk()), fckK28, kaplamaE / 1000.0));
            }
        }
        if (kaplamaH <= 1e-6)
        {
            engeller.Add(Kom(baa.bdm.UL(), baa.bdm.Ul()));
        }

        // Every blocker from the stiffness and facing checks is collected first, so all of them
        // are returned together.
        if (engeller.Count > 0)
        {
            return SonucOlustur(engeller, notlar);
        }

        // ── Geometri sınırları ────────────────────────────────────────────
        IReadOnlyList<Pt> yuz = duvar.Yuz.Points;
        double cize = duvar.TepeNoktasi.X;
        // Horizontal distance from crest to toe. The absolute value makes it independent of the
        // wall direction.
        double d = System.Math.Abs(duvar.TabanNoktasi.X - cize);
        // For example, zmax = 8 gives floor(9) + 1 = 10. This is the width left in front of the
        // face, and the crest then sits at kx0 + d.
        double kx0 = YuvarlamaArti(zmax + 1);
        double tepeX = kx0 + d;

        var sirasiGeom = new List<(CiviSirasi s, (double x, double y) iz, (double x, double y) ust)>();
        foreach (CiviSirasi s in duvar.Siralar)
        {
            // Each nail starts on the face at its head elevation. Its end lies BoyM along the
            // inclination, toward larger X and downward. For example, 6 m at 15° moves 5.80 m
            // across and 1.55 m down.
            double geriOfset = duvar.YuzXKotta(s.BaslikKotu);
            double egimRad = s.EgimDerece * System.Math.PI / 180.0;
            (double x, double y) iz = (ModelX(geriOfset), s.BaslikKotu);
            (double x, double y) ust = (iz.x + (s.BoyM * System.Math.Cos(egimRad)), s.BaslikKotu - (s.BoyM * System.Math.Sin(egimRad)));
            sirasiGeom.Add((s, iz, ust));
        }
        // With no nail rows, this falls back to tepeX, so the nails add no extra width.
        double enDerinUstX = sirasiGeom.Count > 0 ? sirasiGeom.Max(tt => tt.ust.x) : tepeX;
        // Width behind the crest: how far the nails reach past it, plus 2·zmax, rounded up. For
        // example, nails reaching 4 m past the crest with zmax = 8 give floor(20) + 1 = 21.
        double b = YuvarlamaArti(System.Math.Max(0, enDerinUstX - tepeX) + (2.0 * zmax));
        double sag = tepeX + b;
        // Model bottom is below three times the excavation depth. For example, zmax = 8 gives
        // -(floor(24) + 1) = -25.
        double alt = -YuvarlamaArti(3.0 * zmax);

        // Arka eğim: tepe noktasından itibaren arkaKapsam boyunca kosu kadar yükselir.
        double arkaKapsam = 0;
        double kosu = 0;
        // A back slope exists only when both its angle and its length are positive. Its length is
        // capped at the box width b. For example, 10 m at 20° rises 3.64.
        if (g.ArkaEgimDerece > 1e-6 && g.ArkaEgimUzunlukM > 1e-6)
        {
            arkaKapsam = System.Math.Min(g.ArkaEgimUzunlukM, b);
            kosu = arkaKapsam * System.Math.Tan(g.ArkaEgimDerece * System.Math.PI / 180.0);
        }

        double yukselme = kosu;

        // Face points are mirrored into model X and ordered from crest to toe, which YuzParcasi
        // relies on.
        List<(double X, double Y)> plxYuz = YuzTepedenTabana(yuz.Select(ModelNokta));

        // ── Önizleme + PLAXIS komutları ───────────────────────────────────
        Not(new string('=', 60));
        Not(Kom(baa.bdm.UM(), baa.bdm.Um()));
        Not(Kom(baa.bdm.UN(), baa.bdm.Un()));
        Not(Kom(baa.bdm.UO(), baa.bdm.Uo()));
        Not(new string('=', 60));
        Bos();

        Not(Kom(baa.bdm.UP(), baa.bdm.Up()));
        Not(string.Format(DIL, Kom(baa.bdm.UQ(), baa.bdm.Uq()), kx0, d, b, alt));
        // Passes the computed bottom, the right edge and the back-slope rise as the model limits.
        Komut(baa.bdm.UR() + Fx(alt) + baa.bdm.Q() + Fx(sag) + baa.bdm.Q() + Fx(yukselme));
        Bos();

        Not(Kom(baa.bdm.Ur(), baa.bdm.US()));
        // Sanitised, unique material names, at the same index as the layers.
        List<string> adlar = MalzemeAdlari(g.Tabakalar.Select(t => t.Ad));
        for (int i = 0; i < g.Tabakalar.Count; i++)
        {
            SihirbazTabakasi tab = g.Tabakalar[i];
            string malz = adlar[i];
            double artis_i = artis[i];
            bool undr = tab.Model == StrengthModel.Undrained;
            // Undrained layers use Cu in the cohesion slot, and the others use the effective
            // cohesion.
            double K_i = undr ? tab.CuKpa : tab.KohezyonKpa;
            // 0.5 for cohesion of 3 or less, otherwise 0.8.
            double CkK = K_i <= 3.0 ? 0.5 : 0.8;
            // Dilatancy is the friction angle minus 30 when the angle is 30° or more. For example,
            // 34° gives 4° and 28° gives 0.
            double psi = tab.SurtunmeAcisiDerece < 30.0 ? 0.0 : tab.SurtunmeAcisiDerece - 30.0;
            if (malz != tab.Ad) Not(baa.bdm.ca() + tab.Ad + baa.bdm.Us() + malz);

            // The undrained flag is written as 2 or 0. The stiffness is written three times, the
            // last one tripled, so 20000 gives 20000, 20000 and 60000.
            Komut($"{baa.bdm.Ev()}{malz}{baa.bdm.UT()}{MalzemeModeli}{baa.bdm.Q()}{baa.bdm.Ew()}{(undr ? 2 : 0)}" +
                  $"{baa.bdm.EX()}{Fx(tab.GammaKnM3)}{baa.bdm.Q()}{baa.bdm.Ex()}{Fx(tab.GammaDoygunKnM3)}" +
                  $"{baa.bdm.EY()}{Fx(artis_i)}{baa.bdm.Q()}{baa.bdm.Ey()}{Fx(artis_i)}{baa.bdm.EZ()}{Fx(3.0 * artis_i)}" +
                  $"{baa.bdm.Ez()}{Fx(CkK)}{baa.bdm.Q()}{baa.bdm.eA()}{Fx(ZeminPoisson)}{baa.bdm.Ut()}{Fx(ArayuzKatsayisi)}");
            Komut(baa.bdm.ea() + malz + baa.bdm.eB() + Fx(K_i));
            // The strength increase is read from the slope model layer with the same index, and is
            // 0 when that layer does not exist.
            double hamArtis = i < sm.Layers.Count ? sm.Layers[i].CuArtisiEtkin(sm.Settings) : 0.0;
            if (hamArtis > 0)
            {
                // Top elevation of layer i is the negative sum of the thicknesses above it, with
                // negative thicknesses counted as 0. Layers of 3 m and 2 m above give -5.
                double ustKotu = -g.Tabakalar.Take(i).Sum(t => System.Math.Max(0, t.KalinlikM));
                Komut(baa.bdm.ea() + malz + baa.bdm.UU() + Fx(hamArtis));
                Komut(baa.bdm.ea() + malz + baa.bdm.Uu() + Fx(ustKotu));
                Not(string.Format(DIL, Kom(baa.bdm.UV(), baa.bdm.Uv()), tab.Ad, hamArtis,
                    sm.Layers[i].CuArtisiAyardan ? Kom(baa.bdm.UW(), baa.bdm.Uw()) : baa.bdm.bj(), ustKotu));
            }
            // Friction and dilatancy are written only for drained layers.
            if (!undr)
            {
                Komut(baa.bdm.ea() + malz + baa.bdm.eb() + Fx(tab.SurtunmeAcisiDerece));
                Komut(baa.bdm.ea() + malz + baa.bdm.eC() + Fx(psi));
            }
            Komut(baa.bdm.ea() + malz + baa.bdm.UX());
            Komut(baa.bdm.ea() + malz + baa.bdm.Ux());
            Komut($"{baa.bdm.ea()}{malz}{baa.bdm.UY()}{MohrCulombSiniflamaKodu(tab)}");
            Komut(baa.bdm.ea() + malz + baa.bdm.Uy());
            Bos();
        }

        List<ZeminCivisiKademesi> kademeler = ZeminCivisiKurucu.Kademeler(sm.GroundSurface, duvar);
        // Note the argument order: arkaKapsam goes into the parameter named kosu, and the rise
        // kosu goes into yukselme.
        List<ZeminPoligonu> polyler = ZeminPoligonlari(g, duvar, plxYuz, sag, alt, arkaKapsam, kosu, tepeX, adlar);

        Not(Kom(baa.bdm.UZ(), baa.bdm.Uz()));
        Not(string.Format(DIL, Kom(baa.bdm.uA(), baa.bdm.ua()), polyler.Count(p => p.KaziTarafi), polyler.Count(p => !p.KaziTarafi)));
        foreach (ZeminPoligonu pol in polyler)
        {
            // Polygons are written in creation order, and each is then given a material by its
            // 1-based Index.
            Komut(baa.bdm.uB() + string.Join(baa.bdm.Q(), pol.Koseler.Select(Fp)));
        }
        Bos();
        foreach (ZeminPoligonu pol in polyler)
        {
            Komut($"{baa.bdm.eU()}{pol.Index}{baa.bdm.dj()}{pol.Malzeme}");
        }
        Bos();

        // ── Kaplama malzemesi ──
        Not(Kom(baa.bdm.ub(), baa.bdm.uC()));
        // Plate axial and bending stiffness per unit width for a solid section. For example, E =
        // 30,250,000 and h = 0.15 give EA = 4,537,500 and EI = 8507.8.
        double EA = kaplamaE * kaplamaH;
        double EI = kaplamaE * System.Math.Pow(kaplamaH, 3.0) / 12.0;
        Komut(baa.bdm.uc());
        Komut(baa.bdm.uD() + Fx(EA));
        Komut(baa.bdm.ud() + Fx(EI));
        Komut(baa.bdm.uE() + Fx(KaplamaBirimHacimAgirligi * kaplamaH));
        Komut(baa.bdm.ue() + Fx(KaplamaPoisson));
        Komut(baa.bdm.en());

        // ── Kaplama plakaları (kademe kotları arasındaki yüz parçaları) ──
        List<(int no, double kY)> kaplamaPlakalari = [];
        // Plates cover the face between consecutive stage elevations, starting at the crest. Each
        // plate keeps the stage elevation kY so a phase can activate it later.
        double oncekiKo = duvar.TepeKotu;
        int plateNo = 0;
        foreach (double kY in duvar.KademeKotlari)
        {
            List<(double X, double Y)> parca = YuzParcasi(plxYuz, oncekiKo, kY);
            for (int pi = 1; pi < parca.Count; pi++)
            {
                // plateNo counts only the plates actually written, so the skipped horizontal
                // pieces leave no gaps in the numbering.
                if (System.Math.Abs(parca[pi].Y - parca[pi - 1].Y) < 1e-9) continue; // yatay parça: plaka yok
                Komut(baa.bdm.uF() + Fp(parca[pi - 1]) + baa.bdm.Q() + Fp(parca[pi]));
                plateNo++;
                Komut($"{baa.bdm.uf()}{plateNo}{baa.bdm.dj()}{baa.bdm.uG()}");
                kaplamaPlakalari.Add((plateNo, kY));
            }
            oncekiKo = kY;
        }
        Bos();

        // ── Çiviler (geogrid) ──
        Not(Kom(baa.bdm.ug(), baa.bdm.uH()));
        int geogridNo = 0;
        // Maps a row number to its geogrid number, so the phases can activate nails by row.
        Dictionary<int, int> siraGeogrid = [];
        foreach ((CiviSirasi s, (double x, double y) iz, (double x, double y) ust) in sirasiGeom)
        {
            string gvn = $"{baa.bdm.uh()}{s.No}";
            double T_sirasi = ZeminCivisiKurucu.AgirlikliTauBu(duvar, s, sm);
            // Skin resistance per unit length is the perimeter times the weighted tau. For
            // example, D = 0.1 and tau = 100 give 31.4. The same value is written twice in the
            // nail command.
            double kerpetciveci = System.Math.PI * s.DelgiCapiM * T_sirasi;
            Not(string.Format(DIL, Kom(baa.bdm.uI(), baa.bdm.ui()), s.No, s.BoyM, s.EgimDerece, s.DelgiCapiM * 1000.0, s.YatayAralikM, s.EsdegerEMpa, T_sirasi, kerpetciveci));
            Komut(baa.bdm.uJ() + gvn + baa.bdm.uj());
            Komut($"{baa.bdm.uK()}{gvn}{baa.bdm.uk()}{Fx(s.EsdegerEMpa * 1000.0)}{baa.bdm.gL()}{Fx(CiviBirimHacimAgirligi)}{baa.bdm.fU()}{Fx(s.YatayAralikM)}{baa.bdm.Q()}{baa.bdm.uL()}{Fx(kerpetciveci)}{baa.bdm.ul()}{Fx(kerpetciveci)}{baa.bdm.uM()}");
            Komut(baa.bdm.ea() + gvn + baa.bdm.gl() + Fx(s.DelgiCapiM));
            Komut(baa.bdm.um() + Fp(iz) + baa.bdm.Q() + Fp(ust));
            geogridNo++;
            Komut($"{baa.bdm.uN()}{geogridNo}{baa.bdm.dj()}{gvn}");
            Komut($"{baa.bdm.fY()}{geogridNo}{baa.bdm.fz()}");
            siraGeogrid[s.No] = geogridNo;
            Bos();
        }

        // ── Sürşarj (yalnız etkinse) ──
        bool sursarjUretildi = false;
        // The loaded strip runs from tepeX plus the offset up to the given width, or to the right
        // edge when no width is given. It is split at the back-slope end, so each piece lies on
        // one straight ground segment whose heights come from ArkaKot.
        if (g.SursarjKpa > 1e-9)
        {
            Not(Kom(baa.bdm.un(), baa.bdm.uO()));
            double gevAl = tepeX + System.Math.Max(0, g.SursarjMesafeM);
            double gevBit = g.SursarjGenislikM > 1e-9 ? System.Math.Min(sag, gevAl + g.SursarjGenislikM) : sag;
            double arkaUcX = tepeX + arkaKapsam;
            List<double> bolunmisGevsek = [gevAl];
            if (arkaKapsam > 1e-9 && arkaUcX > gevAl + 1e-9 && arkaUcX < gevBit - 1e-9) bolunmisGevsek.Add(arkaUcX);
            bolunmisGevsek.Add(gevBit);
            int surSayac = 0;
            for (int gi = 1; gi < bolunmisGevsek.Count; gi++)
            {
                double gA = bolunmisGevsek[gi - 1], gB = bolunmisGevsek[gi];
                // A strip that starts past the right edge has gB at or below gA and is skipped. If
                // every piece is skipped, no surcharge phase is created.
                if (gB - gA < 1e-6) continue;
                Komut(baa.bdm.uo() + Fp((gA, ArkaKot(gA))) + baa.bdm.Q() + Fp((gB, ArkaKot(gB))));
                surSayac++;
                // The pressure is negated and written twice, once for each end of the load piece.
                Komut($"{baa.bdm.fe()}{surSayac}{baa.bdm.fF()}{Fx(-g.SursarjKpa)}");
                Komut($"{baa.bdm.fe()}{surSayac}{baa.bdm.ff()}{Fx(-g.SursarjKpa)}");
                sursarjUretildi = true;
            }
            Bos();
        }

        Not(Kom(baa.bdm.uP(), baa.bdm.up()));
        Komut(baa.bdm.Gc());
        Komut(baa.bdm.Gg());
        Komut(baa.bdm.uQ());
        Komut(baa.bdm.GF());

        // ── Su seviyesi ──
        bool yassUretildi = !double.IsNaN(g.YassDerinligiM) && g.YassDerinligiM >= 0;
        if (yassUretildi)
        {
            double suKotu = -g.YassDerinligiM;
            // Inside the excavation, water stands at whichever is lower: the groundwater or the
            // excavation base. For example, groundwater at -3 with zmax = 8 gives -8.
            double kaziSuKotu = System.Math.Min(suKotu, -zmax);
            Not(string.Format(DIL, Kom(baa.bdm.uq(), baa.bdm.uR()), suKotu, kaziSuKotu));
            // When both levels coincide, the line is straight across the model. Otherwise it runs
            // at the excavation level up to kx0 and rises to the groundwater level at the crest.
            Komut(System.Math.Abs(suKotu - kaziSuKotu) < 1e-9
                ? baa.bdm.ur() + Fp((0, kaziSuKotu)) + baa.bdm.Q() + Fp((sag, suKotu))
                : baa.bdm.ur() + Fp((0, kaziSuKotu)) + baa.bdm.Q() + Fp((kx0, kaziSuKotu)) + baa.bdm.Q() + Fp((tepeX, suKotu)) + baa.bdm.Q() + Fp((sag, suKotu)));
        }
        Komut(baa.bdm.Gh());
        Bos();

        Not(Kom(baa.bdm.uS(), baa.bdm.us()));
        Komut(baa.bdm.uT());
        if (yassUretildi)
        {
            Komut(baa.bdm.Gt());
        }

        if (kosu > 1e-9)
        {
            Komut(baa.bdm.GU());
        }

        // ── Görev fazları ──
        int fazNo = 0;
        // Each phase starts from the previous one, and oncekiFaz carries the chain forward.
        string oncekiFaz = baa.bdm.KA();
        if (sursarjUretildi)
        {
            fazNo++;
            string kur = $"{baa.bdm.KB()}{fazNo}";
            Komut(baa.bdm.KS() + oncekiFaz);
            Komut(baa.bdm.Ks() + kur);
            Komut($"{baa.bdm.ea()}{kur}{baa.bdm.KT()}{Kom(baa.bdm.ut(), baa.bdm.uU())}{baa.bdm.ca()}");
            Komut(baa.bdm.uu() + kur);
            oncekiFaz = kur;
            Bos();
        }

        // Holds both row numbers and plate numbers offset by 100000, which keeps them apart while
        // row numbers stay below that offset.
        HashSet<int> kurulanYuk = [];
        HashSet<int> kurulanPoligon = [];

        // ── Kademe görev fazları ──
        bool ilkKazi = false;
        List<ZeminCivisiKademesi> civiKademeleri = [.. kademeler.Where(kad => kad.Tur == KademeTuru.Civi)];
        if (kademeler.Any(kad => kad.Tur == KademeTuru.Kazi))
        {
            Not(Kom(baa.bdm.uV(), baa.bdm.uv()));
        }

        foreach (ZeminCivisiKademesi kd in civiKademeleri)
        {
            fazNo++;
            string kaz = $"{baa.bdm.KB()}{fazNo}";
            // Evaluated before this stage records its rows, to choose the description for rows
            // that are new and have a geogrid.
            bool etkinCivi = kd.AktifSiralar.Any(sir => !kurulanYuk.Contains(sir) && siraGeogrid.ContainsKey(sir));
            string aciklama = string.Format(DIL, etkinCivi ? Kom(baa.bdm.uX(), baa.bdm.ux()) : Kom(baa.bdm.uW(), baa.bdm.uw()), civiKademeleri.IndexOf(kd) + 1, kd.KaziKotu);
            Not(aciklama);
            Komut(baa.bdm.KS() + oncekiFaz);
            Komut(baa.bdm.Ks() + kaz);
            Komut($"{baa.bdm.ea()}{kaz}{baa.bdm.KT()}{aciklama}{baa.bdm.ca()}");
            // The extra command is added only to the first stage phase.
            if (!ilkKazi)
            {
                Komut(baa.bdm.ea() + kaz + baa.bdm.KU());
                ilkKazi = true;
            }
            // Takes excavation polygons whose bottom lies at or above this stage's level.
            // kurulanPoligon makes sure each one is handled in only one phase.
            foreach (ZeminPoligonu pol in polyler.Where(p => p.KaziTarafi && p.AltKot >= kd.KaziKotu - 1e-6))
            {
                if (!kurulanPoligon.Add(pol.Index)) continue;
                Komut($"{baa.bdm.uY()}{pol.Index}{baa.bdm.Q()}{kaz}");
            }
            foreach (int sNo in kd.AktifSiralar)
            {
                // A row is handled once, in the first stage that lists it, and only if it received
                // a geogrid.
                if (kurulanYuk.Add(sNo) && siraGeogrid.TryGetValue(sNo, out int plNo))
                {
                    Komut($"{baa.bdm.uy()}{plNo}{baa.bdm.Q()}{kaz}");
                }
            }
            // Plates are activated once their stage elevation has been reached. For example, a
            // stage at -4 takes every plate recorded at -2 or -4 that was not taken earlier.
            foreach ((int no, double kY) pl in kaplamaPlakalari.Where(p => p.kY >= kd.KaziKotu - 1e-6))
            {
                if (!kurulanYuk.Add(100000 + pl.no)) continue;
                Komut($"{baa.bdm.uZ()}{pl.no}{baa.bdm.Q()}{kaz}");
            }
            oncekiFaz = kaz;
            Bos();
        }

        // A closing phase follows the last stage only when there was at least one stage.
        if (civiKademeleri.Count > 0)
        {
            fazNo++;
            string geri = $"{baa.bdm.KB()}{fazNo}";
            Not(Kom(baa.bdm.uz(), baa.bdm.VA()));
            Komut(baa.bdm.KS() + oncekiFaz);
            Komut(baa.bdm.Ks() + geri);
            Komut(baa.bdm.ea() + geri + baa.bdm.Va());
            Komut(baa.bdm.ea() + geri + baa.bdm.kB());
            Bos();
        }

        // ── Deprem fazı ──
        if (g.DepremVar && sm.Seismic.Kh > 1e-9)
        {
            // The seismic phase uses the horizontal and vertical coefficients, and a second phase
            // then continues from it.
            fazNo++;
            string dep = $"{baa.bdm.KB()}{fazNo}";
            Not(string.Format(DIL, Kom(baa.bdm.VB(), baa.bdm.Vb()), sm.Seismic.Kh, sm.Seismic.KvMagnitude));
            Komut(baa.bdm.KS() + oncekiFaz);
            Komut(baa.bdm.Ks() + dep);
            Komut(baa.bdm.ea() + dep + baa.bdm.VC());
            Komut(baa.bdm.Vc() + dep);
            Komut(baa.bdm.VD() + dep + baa.bdm.Q() + Fx(sm.Seismic.Kh));
            Komut(baa.bdm.Vd() + dep + baa.bdm.Q() + Fx(sm.Seismic.KvMagnitude));

            fazNo++;
            string post = $"{baa.bdm.KB()}{fazNo}";
            Komut(baa.bdm.KS() + dep);
            Komut(baa.bdm.Ks() + post);
            Komut(baa.bdm.ea() + post + baa.bdm.VE());
            Komut(baa.bdm.ea() + post + baa.bdm.kB());
            notlar.Add(Kom(baa.bdm.Ve(), baa.bdm.VF()));
        }

        return SonucOlustur(engeller, notlar);

        // A command goes to the script and to the preview. Not adds a prefixed line to the preview
        // only, and Bos adds a blank line.
        void Komut(string satir)
        {
            komutlar.Add(satir);
            onizleme.Add(satir);
        }

        void Not(string satir) => onizleme.Add(baa.bdm.aua() + satir);

        void Bos() => onizleme.Add(string.Empty);

        // The crest maps to tepeX. The other points move in the direction set by ayna.
        double ModelX(double x) => tepeX - ayna * (x - cize);

        (double X, double Y) ModelNokta(Pt p) => (ModelX(p.X), p.Y);

        // Ground height behind the crest: 0 up to the crest, then a linear rise over arkaKapsam,
        // then flat at kosu. For example, with arkaKapsam 10 and kosu 3.64, the point 5 m past the
        // crest gives 1.82.
        double ArkaKot(double x)
        {
            if (arkaKapsam <= 1e-9) return 0.0;
            if (x <= tepeX) return 0.0;
            if (x >= tepeX + arkaKapsam) return kosu;
            return kosu * (x - tepeX) / arkaKapsam;
        }

        // With blockers, the commands are empty and the preview lists only the prefixed blockers.
        // The notes are returned in both cases.
        ZeminCivisiPlaxisSonucu SonucOlustur(List<string> engel, List<string> not)
        {
            ZeminCivisiPlaxisSonucu sonuc = new()
            {
                Komutlar = engel.Count == 0 ? string.Join(Environment.NewLine, komutlar) : string.Empty
            };
            sonuc.Onizleme = engel.Count == 0
                ? string.Join(Environment.NewLine, onizleme)
                : string.Join(Environment.NewLine, engel.Select(e => baa.bdm.auA() + e));
            sonuc.Engeller.AddRange(engel);
            sonuc.Notlar.AddRange(not);
            return sonuc;
        }
    }

    // ── ZEMİN POLİGONLARI ─────────────────────────────────────────────────
    public sealed record ZeminPoligonu(
        int Index, IReadOnlyList<(double X, double Y)> Koseler, string Malzeme, bool KaziTarafi, double AltKot);

    /// <summary>
    /// Builds three groups of polygons: excavation slices in front of the face, retained bands
    /// behind it above the excavation base, and full-width bands below the base. Index counts up
    /// from 1 across all three groups. Only excavation slices have KaziTarafi set to true.
    /// </summary>
    public static List<ZeminPoligonu> ZeminPoligonlari(ZeminCivisiSihirbazGirdisi g, ZeminCivisiDuvari duvar,
        List<(double X, double Y)> yuz, double W, double altY, double kosu, double yukselme, double tepeX,
        IReadOnlyList<string> adlar)
    {
        double zmax = duvar.DerinlikM;
        List<ZeminPoligonu> poly = [];
        // Layer boundaries start at 0 and go down by the cumulative thickness. The last boundary
        // is replaced by the model bottom. For example, layers of 3 and 4 m with altY -25 give 0,
        // -3, -25.
        List<double> ustKot = [0.0];
        double toplam = 0;
        foreach (SihirbazTabakasi t in g.Tabakalar)
        {
            toplam += Math.Max(0, t.KalinlikM);
            ustKot.Add(-toplam);
        }
        ustKot[^1] = altY; // en alt sınır
        ustKot = [.. ustKot.Select(y => Math.Max(y, altY))];
        int sayac = 1;

        // Kazı tarafı: tabaka sınırları + kademe kotları + yüzey + kazı tabanı
        List<double> kademeKotlari = [.. ustKot.Where(y => y <= 1e-9 && y >= -zmax - 1e-9)];
        kademeKotlari.AddRange(duvar.KademeKotlari);
        kademeKotlari.Add(0.0);
        kademeKotlari.Add(-zmax);
        kademeKotlari = [.. kademeKotlari.Select(y => Math.Round(y, 6)).Distinct().OrderByDescending(y => y)];

        for (int i = 0; i + 1 < kademeKotlari.Count; i++)
        {
            double üst = kademeKotlari[i], alt = kademeKotlari[i + 1];
            if (üst - alt < 1e-6) continue;
            List<(double X, double Y)> parca = YuzParcasi(yuz, üst, alt);
            // Each slice runs from X = 0 at its top, down the face, and back to X = 0 at its
            // bottom.
            List<(double X, double Y)> kose = [(0.0, üst), .. parca, (0.0, alt)];
            poly.Add(new(sayac++, Kirp(kose), ZeminAdi(g, ustKot, adlar, (üst + alt) / 2), true, alt));
        }

        // Retained bands are clipped to the range from -zmax to 0. A band lying entirely below the
        // base has its top above its bottom reversed and is skipped.
        for (int i = 0; i + 1 < ustKot.Count; i++)
        {
            double üst = Math.Min(ustKot[i], 0.0);
            double alt = Math.Max(ustKot[i + 1], -zmax);
            if (üst - alt < 1e-6) continue;
            List<(double X, double Y)> kose = [.. YuzParcasi(yuz, üst, alt), (W, alt)];
            if (i == 0)
            {
                // The top band closes along the right edge up to the rise, then to the end of the
                // back slope. The implicit closing edge back to the crest forms the slope surface.
                kose.Add((W, yukselme));
                if (kosu > 1e-9 && tepeX + kosu < W - 1e-9) kose.Add((tepeX + kosu, yukselme));
            }
            else kose.Add((W, üst));
            poly.Add(new(sayac++, Kirp(kose), ZeminAdi(g, ustKot, adlar, (üst + alt) / 2), false, alt));
        }

        // Below the base, only the part of each layer under -zmax is used. The band whose top is
        // exactly -zmax includes the face toe, so its top edge meets the face polygons there.
        for (int i = 0; i + 1 < ustKot.Count; i++)
        {
            double üst = Math.Min(ustKot[i], -zmax), alt = ustKot[i + 1];
            if (üst - alt < 1e-6) continue;
            List<(double X, double Y)> kose = [(0, üst)];
            if (Math.Abs(üst + zmax) < 1e-9) kose.Add(yuz[^1]);
            kose.Add((W, üst));
            kose.Add((W, alt));
            kose.Add((0, alt));
            poly.Add(new(sayac++, Kirp(kose), ZeminAdi(g, ustKot, adlar, (üst + alt) / 2), false, alt));
        }
        return poly;
    }

    /// <summary>Yüz profilinin [yAlt, yUst] aralığındaki parçası (tepeden taban yönüne).</summary>
    public static List<(double X, double Y)> YuzParcasi(List<(double X, double Y)> yuz, double yUst, double yAlt)
    {
        // Walks the face segments and skips those wholly outside the range. Horizontal segments
        // are kept whole. Sloped ones are cut at the limits by linear interpolation, which assumes
        // each segment runs from higher to lower. For example, (10,0) to (12,-8) cut to the range
        // -2 to -4 gives X = 10.5 and X = 11.
        List<(double X, double Y)> p = [];
        for (int i = 1; i < yuz.Count; i++)
        {
            (double X, double Y) bas = yuz[i - 1], son = yuz[i];
            double h = Math.Max(bas.Y, son.Y);
            if (Math.Min(bas.Y, son.Y) > yUst + 1e-9 || h < yAlt - 1e-9) continue;
            if (Math.Abs(bas.Y - son.Y) < 1e-9)
            { Ekle(bas); Ekle(son); continue; }
            (double X, double Y) X2(double y) => (bas.X + ((son.X - bas.X) * (y - bas.Y) / (son.Y - bas.Y)), y);
            Ekle(bas.Y > yUst ? X2(yUst) : bas);
            Ekle(son.Y < yAlt ? X2(yAlt) : son);
        }
        while (p.Count > 1 && Math.Abs(p[0].Y - yUst) < 1e-9 && Math.Abs(p[1].Y - yUst) < 1e-9) p.RemoveAt(0);
        while (p.Count > 1 && Math.Abs(p[^1].Y - yAlt) < 1e-9 && Math.Abs(p[^2].Y - yAlt) < 1e-9) p.RemoveAt(p.Count - 1);
        return p;
        void Ekle((double X, double Y) q)
        {
            // Drops a point identical to the one before it, so shared segment ends are not
            // repeated.
            if (p.Count != 0 && Math.Abs(p[^1].X - q.X) <= 1e-9 && Math.Abs(p[^1].Y - q.Y) <= 1e-9) return;
            p.Add(q);
        }
    }

    /// <summary>Yüz profili tepeden tabana sıralar (PLAXIS yüz koordinatı için).</summary>
    public static List<(double X, double Y)> YuzTepedenTabana(IEnumerable<(double X, double Y)> noktalar)
    {
        List<(double X, double Y)> l = [.. noktalar];
        // Only the two endpoints are compared, and a list with its first point lower is reversed.
        if (l.Count > 1 && l[0].Y < l[^1].Y) l.Reverse();
        return l;
    }

    /// <summary>
    /// Removes consecutive duplicate vertices, and the last vertex when it repeats the first,
    /// because the polygon closes implicitly.
    /// </summary>
    private static List<(double X, double Y)> Kirp(List<(double X, double Y)> k)
    {
        List<(double X, double Y)> t = [];
        foreach ((double X, double Y) q in k)
            if (t.Count == 0 || Math.Abs(t[^1].X - q.X) > 1e-9 || Math.Abs(t[^1].Y - q.Y) > 1e-9) t.Add(q);
        if (t.Count > 1 && Math.Abs(t[0].X - t[^1].X) < 1e-9 && Math.Abs(t[0].Y - t[^1].Y) < 1e-9) t.RemoveAt(t.Count - 1);
        return t;
    }

    /// <summary>
    /// Keeps only letters and digits, uses a fallback when nothing is left, and prefixes 'Z' when
    /// the name starts with a digit. For example, "1.Kil" becomes "Z1Kil".
    /// </summary>
    public static List<string> MalzemeAdlari(IEnumerable<string> adlar)
    {
        List<string> cikti = [];
        // Case-insensitive, and preloaded with the name that the facing plates also use. A layer
        // name equal to it therefore gets a suffix.
        HashSet<string> yasak = new(StringComparer.OrdinalIgnoreCase) { baa.bdm.uG() };
        foreach (string ad in adlar)
        {
            StringBuilder sb = new();
            foreach (char c0 in ad ?? string.Empty)
                if (char.IsLetterOrDigit(c0)) sb.Append(c0);
            if (sb.Length == 0) sb.Append(baa.bdm.er());
            if (char.IsDigit(sb[0])) sb.Insert(0, 'Z');
            string adi = sb.ToString();
            string deneme = adi;
            int n = 2;
            while (!yasak.Add(deneme)) deneme = $"{adi}{baa.bdm.gc()}{n++}";
            cikti.Add(deneme);
        }
        return cikti;
    }

    private static string ZeminAdi(ZeminCivisiSihirbazGirdisi g, List<double> ustKot, IReadOnlyList<string> adlar, double y)
    {
        // Returns the first layer whose band contains y, with both ends inclusive, and otherwise
        // the last layer. ustKot has one more entry than there are layers.
        for (int i = 0; i < g.Tabakalar.Count; i++)
            if (y <= ustKot[i] + 1e-9 && y >= ustKot[i + 1] - 1e-9) return adlar[i];
        return adlar[^1];
    }

    private static int MohrCulombSiniflamaKodu(SihirbazTabakasi t)
    {
        // Name keywords are checked first, in order, and the first match decides the code.
        string ad = (t.Ad ?? string.Empty).ToLowerInvariant();
        if (ad.Contains(baa.bdm.Vf()) || ad.Contains(baa.bdm.VG()) || ad.Contains(baa.bdm.Vg())) return 0;
        if (ad.Contains(baa.bdm.VH()) || ad.Contains(baa.bdm.Vh())) return 4;
        if (ad.Contains(baa.bdm.VI())) return 2;
        if (ad.Contains(baa.bdm.Vi()) || ad.Contains(baa.bdm.VJ())) return 1;
        if (ad.Contains(baa.bdm.Vj()) || ad.Contains(baa.bdm.VK())) return 0;
        // Without a keyword match: cEff = max(c', Cu/5). For example, c' = 5 and Cu = 50 give 10,
        // which returns 3.
        double cEff = Math.Max(t.KohezyonKpa, t.CuKpa / 5.0);
        if (t.Model == StrengthModel.Undrained || cEff >= 20) return 4;
        if (cEff >= 8) return 3;
        if (t.SurtunmeAcisiDerece < 32) return 2;
        if (t.SurtunmeAcisiDerece < 36) return 1;
        return 0;
    }
}
