/*
 * Solves two-dimensional seepage on a triangular mesh for nodal total head H, then derives pore
 * pressure, gradients, Darcy velocities, boundary flows, well results and flow lines. CozIc checks
 * the model and builds or reuses the mesh. It maps boundary conditions, wells and internal head
 * lines to node lists and sorts those nodes into fixed-head, seepage, rainfall-flux, pondable and
 * suction-limited sets. An outer loop rebuilds the conductance matrix from per-element relative
 * permeability kr and solves with a line-searched Newton step or a Picard/CG pass. It switches
 * seepage, ponding and suction nodes between fixed-head and flux states until no node changes.
 * Local functions share the mesh, kr, the Dirichlet map, the previous heads hOnceki and dt.
 * SuHacmi and AlandanSonuc use the same material selection to measure stored water and to build a
 * result from a given head field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuadeLin.Garnerex.Ag;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Fem;

/// <summary>Sızma çözücüsü: düğüm toplam yükleri H sonlu elemanlarla bulunur. Serbest yüzey, sızma yüzeyi,
/// yağış (gölleme ve buharlaşma emme sınırı), kuyular ve iç sabit yük çizgileri yinelemeli olarak ele alınır.
/// Doygun olmayan akışta malzeme SWCC eğrileri Picard ya da Newton–Picard yinelemesiyle kullanılır;
/// önceki adım yükleri verilirse zamana bağlı (geçici) çözüm yapılır.</summary>
public static class SizmaCozucu
{
    /// <summary>
    /// Unit weight of water in kN/m³. Pressure is U = γw·(H − y), and an air-entry value in kPa
    /// divided by it gives a head in metres (for example, 9.807 kPa gives 1 m).
    /// </summary>
    private const double SuBirimAgirligi = 9.807;

    /// <summary>
    /// Steady solve: there are no previous heads, the time step is NaN and a new mesh is built.
    /// </summary>
    public static SizmaSonucu Coz(SizmaModeli m)
    {
        return CozIc(m, null, double.NaN, null);
    }

    /// <summary>
    /// A non-null hOnceki makes the solve transient, and dt must then be positive and finite. That
    /// is only checked after mesh and boundary setup, and a bad dt returns a failed result. A
    /// caller passing hazirAg reuses its mesh, and the solve progress phase then starts at 0
    /// instead of 0.35.
    /// </summary>
    internal static SizmaSonucu CozIc(SizmaModeli model, double[] hOnceki, double dt, SizmaAgi hazirAg)
    {
        var notlar = new List<string>();
        // Missing-input messages end the solve before any meshing and become the result's notes.
        List<string> eksikler = model.Eksikler();
        if (eksikler.Count > 0)
        {
            var eksikSonuc = new SizmaSonucu { Basarili = false };
            eksikSonuc.Notlar.AddRange(eksikler);
            return eksikSonuc;
        }

        bool gecici = hOnceki != null;
        string rejim = model.Ayarlar.AkisRejimi;
        // Two regime values turn on free-surface handling, where element kr follows the wetted
        // fraction. A third value means plain saturated flow, and any other value fails
        // immediately.
        bool serbestYuzey = rejim == uj.wa.jC() || rejim == uj.wa.Fh();
        if (!(rejim == uj.wa.jO() || serbestYuzey))
            return new SizmaSonucu { Basarili = false, Notlar = { OrtakDil.C(uj.wa.pc()) } };

        if (gecici)
        {
            // Transient solves need a non-negative specific storage for every material used by a
            // region. Materials with NaN or negative values are listed by name in a failure note.
            // Region material indices outside the material list are ignored here.
            List<string> depolamasiz = model.Bolgeler.Select(b => b.MalzemeIndeksi).Distinct()
                .Where(mi => mi >= 0 && mi < model.Malzemeler.Count)
                .Where(mi => double.IsNaN(model.Malzemeler[mi].OzgulDepolama1M) || model.Malzemeler[mi].OzgulDepolama1M < 0)
                .Select(mi => model.Malzemeler[mi].Ad)
                .ToList();
            if (depolamasiz.Count > 0)
            {
                var depolamaSonuc = new SizmaSonucu { Basarili = false };
                depolamaSonuc.Notlar.Add(OrtakDil.K(uj.wa.pD(), string.Join(uj.wa.Bv(), depolamasiz)));
                return depolamaSonuc;
            }
        }

        bool doygunOlmayan = model.Ayarlar.DoygunOlmayanAkis;
        var swcc = new DoygunOlmayanParametreleri[model.Malzemeler.Count];
        // swcc holds one entry per material. A null entry means the material gets no
        // water-retention curve and is handled as saturated, or by wetted fraction in free-surface
        // mode.
        if (doygunOlmayan)
        {
            for (int mi = 0; mi < model.Malzemeler.Count; mi++)
            {
                DoygunOlmayanParametreleri dp = model.Malzemeler[mi].DoygunOlmayan;
                // Materials without parameters, or with the one SWCC model value compared here,
                // stay null.
                if (dp == null || dp.SwccModeli == uj.wa.pd())
                    continue;
                // Incomplete parameters only add a note, and the material falls back to saturated
                // behaviour.
                string eksik = dp.Eksik(gecici);
                if (eksik.Length > 0)
                {
                    notlar.Add(Metin(uj.wa.pE(), uj.wa.pe(), model.Malzemeler[mi].Ad, eksik));
                    continue;
                }
                // For this K-function type without a positive air-entry value, a copy gets one, so
                // the material's own parameter object is left unchanged. The value is the
                // material's effective air entry if positive, otherwise FxAKpa/10. For example,
                // FxAKpa = 50 with no effective value gives 5 kPa.
                if (dp.KFonksiyonu == uj.wa.pF() && !(dp.FxHavaGirisKpa > 0))
                {
                    ZeminMalzemesi malzeme = model.Malzemeler[mi];
                    double havaGiris = malzeme.EtkinHavaGirisKpa > 0 ? malzeme.EtkinHavaGirisKpa : dp.FxAKpa / 10;
                    DoygunOlmayanParametreleri kopya = dp.Kopya();
                    kopya.FxHavaGirisKpa = havaGiris;
                    swcc[mi] = kopya;
                    notlar.Add(Metin(uj.wa.pf(), uj.wa.pG(), malzeme.Ad, havaGiris,
                        malzeme.EtkinHavaGirisKpa > 0
                            ? (malzeme.HavaGirisiProgramKabulu ? OrtakDil.Sec(uj.wa.pi(), uj.wa.pJ()) : OrtakDil.Sec(uj.wa.ph(), uj.wa.pI()))
                            : OrtakDil.Sec(uj.wa.pg(), uj.wa.pH())));
                    continue;
                }
                swcc[mi] = dp;
            }
            // If no material ends with usable parameters, unsaturated mode is turned off for the
            // whole solve, and so are Newton, damping and the unsaturated iteration cap.
            if (swcc.All(p => p == null))
            {
                notlar.Add(Metin(uj.wa.pj(), uj.wa.pK()));
                doygunOlmayan = false;
            }
        }

        SizmaAgi ag;
        if (hazirAg != null)
        {
            ag = hazirAg;
        }
        else
        {
            // Mesh generation takes the progress range 0–0.35.
            using (Ilerleme.Asama(0, 0.35, OrtakDil.C(uj.wa.pk())))
                ag = AgKurucu.Kur(model, model.Ayarlar.HedefKenarM);
        }
        // This progress phase covers the solve and well results, and is disposed just before
        // flow-line tracing.
        IDisposable ilerleme = Ilerleme.Asama(hazirAg == null ? 0.35 : 0, 0.95, gecici ? uj.wa.A() : OrtakDil.C(uj.wa.pL()));
        notlar.AddRange(ag.Notlar);
        // An invalid mesh, or any triangle without a material, aborts the solve. The mesh is still
        // returned so it can be shown.
        if (!ag.Gecerli || ag.UcgenMalzeme.Any(mi => mi < 0))
        {
            var agSonuc = new SizmaSonucu { Ag = ag, Basarili = false };
            agSonuc.Notlar.AddRange(notlar);
            agSonuc.Notlar.Add(OrtakDil.C(uj.wa.pl()));
            return agSonuc;
        }

        int dugumSayisi = ag.Dugumler.Count;
        // The node-matching tolerance grows with the target edge length and is 1e-6 m when that
        // length is 1 m or less.
        double tolerans = 1e-6 * Math.Max(1, model.Ayarlar.HedefKenarM);
        var sinirlar = new List<(SinirKosulu Kosul, List<int> Dugumler)>();

        // Each boundary condition is mapped to the mesh nodes along one edge of its region's
        // polygon. A bad region index, a bad edge index or an edge with no nodes only adds a note,
        // and that condition is dropped.
        foreach (SinirKosulu sk in model.SinirKosullari)
        {
            if (sk.BolgeIndeksi < 0 || sk.BolgeIndeksi >= model.Bolgeler.Count)
            {
                notlar.Add(OrtakDil.K(uj.wa.pM(), sk.BolgeIndeksi));
                continue;
            }
            List<Nk> koseler = model.Bolgeler[sk.BolgeIndeksi].Koseler;
            if (sk.KenarIndeksi < 0 || sk.KenarIndeksi >= koseler.Count)
            {
                notlar.Add(OrtakDil.K(uj.wa.pm(), sk.KenarIndeksi));
                continue;
            }
            List<int> kenar = ag.KenarDugumleri(koseler, sk.KenarIndeksi, tolerans);
            if (kenar.Count == 0)
                notlar.Add(OrtakDil.K(uj.wa.pN(), sk.Tur, sk.BolgeIndeksi + 1, sk.KenarIndeksi + 1));
            else
                sinirlar.Add((sk, kenar));
        }

        foreach (Kuyu kuyu in model.Kuyular)
        {
            double ust = Math.Max(kuyu.FiltreUstKotM, kuyu.FiltreAltKotM);
            double alt = Math.Min(kuyu.FiltreUstKotM, kuyu.FiltreAltKotM);
            // A well is matched as a vertical segment at XM from the higher to the lower screen
            // elevation, so the order of the two inputs does not matter.
            List<int> filtre = ag.KenarDugumleri(new[] { new Nk(kuyu.XM, ust), new Nk(kuyu.XM, alt) }, 0, tolerans);
            if (filtre.Count == 0)
            {
                notlar.Add(OrtakDil.K(uj.wa.pn(), kuyu.Ad));
            }
            else if (!double.IsNaN(kuyu.SuKotuM))
            {
                // With a water level, the screen nodes get both a fixed-head entry and a seepage
                // entry, tagged with region −2 and the well name so their flows can be summed per
                // well later. Screen nodes above the level cannot be fixed and end up as seepage
                // candidates.
                sinirlar.Add((new SinirKosulu { BolgeIndeksi = -2, KenarIndeksi = -1, Tur = SinirTuru.SabitYuk, Deger = kuyu.SuKotuM, Aciklama = kuyu.Ad }, filtre));
                sinirlar.Add((new SinirKosulu { BolgeIndeksi = -2, KenarIndeksi = -1, Tur = SinirTuru.SizmaYuzu, Aciklama = kuyu.Ad + uj.wa.pO() }, filtre));
            }
            else if (!double.IsNaN(kuyu.DebiM3s) && kuyu.DebiM3s != 0)
            {
                double filtreBoyu = ust - alt;
                // A screen with zero length has nowhere to apply a flux, so the well only gets a
                // note.
                if (filtreBoyu <= 1e-9)
                {
                    notlar.Add(OrtakDil.K(uj.wa.po(), kuyu.Ad));
                }
                else
                {
                    double aralik = double.IsNaN(kuyu.AralikM) || kuyu.AralikM <= 0 ? 1 : kuyu.AralikM;
                    double birimDebi = -kuyu.DebiM3s / aralik / filtreBoyu;
                    sinirlar.Add((new SinirKosulu { BolgeIndeksi = -2, KenarIndeksi = -1, Tur = SinirTuru.SabitDebi, Deger = birimDebi, Aciklama = kuyu.Ad }, filtre));
                    notlar.Add(OrtakDil.K(uj.wa.pP(), kuyu.Ad, kuyu.DebiM3s,
                        double.IsNaN(kuyu.AralikM) ? uj.wa.pp() : kuyu.AralikM.ToString(uj.wa.bU(), CultureInfo.InvariantCulture),
                        -birimDebi * filtreBoyu));
                }
            }
            else
            {
                notlar.Add(OrtakDil.K(uj.wa.pQ(), kuyu.Ad));
            }
        }

        foreach (IcSabitYukCizgisi cizgi in model.IcSabitYukCizgileri)
        {
            List<int> cizgiDugumleri = ag.KenarDugumleri(new[] { cizgi.Baslangic, cizgi.Bitis }, 0, tolerans);
            if (cizgiDugumleri.Count == 0)
                notlar.Add(OrtakDil.K(uj.wa.pq(), cizgi.Ad));
            else
                sinirlar.Add((new SinirKosulu { BolgeIndeksi = -1, KenarIndeksi = -1, Tur = SinirTuru.SabitYuk, Deger = cizgi.YukM, Aciklama = cizgi.Ad }, cizgiDugumleri));
        }

        var sabitYuk = new Dictionary<int, double>();
        var sizmaDugumleri = new HashSet<int>();
        var yuksekteKalan = new HashSet<int>();
        // A fixed-head node is fixed only if its elevation is at or below the head value. For
        // example, with a head of 5 m a node at y = 6 is not fixed and goes to yuksekteKalan. When
        // a node belongs to several fixed-head conditions, the later one wins.
        foreach (var (kosul, dugumler) in sinirlar)
        {
            if (kosul.Tur == SinirTuru.SabitYuk)
            {
                foreach (int di in dugumler)
                {
                    if (ag.Dugumler[di].Y <= kosul.Deger + 1e-9)
                        sabitYuk[di] = kosul.Deger;
                    else
                        yuksekteKalan.Add(di);
                }
            }
            else if (kosul.Tur == SinirTuru.SizmaYuzu)
            {
                foreach (int di in dugumler)
                    sizmaDugumleri.Add(di);
            }
        }

        // For rainfall, the net flux is the rate minus evaporation when evaporation is positive.
        // Each segment gives half of net flux × horizontal projected length to each of its ends.
        // For example, 1e-6 m/s over a segment from x = 0 to x = 2 adds 1e-6 to both end nodes.
        var yagisYuku = new Dictionary<int, double>();
        var gollenebilir = new HashSet<int>();
        var emmeSiniri = new Dictionary<int, double>();
        foreach (var (kosul, dugumler) in sinirlar)
        {
            if (kosul.Tur != SinirTuru.Yagis || double.IsNaN(kosul.Deger))
                continue;
            double evaporasyon = kosul.EtkinEvaporasyonMs;
            double netAki = evaporasyon > 0 ? kosul.Deger - evaporasyon : kosul.Deger;
            // Only conditions with positive evaporation give a suction limit to their nodes. If
            // conditions overlap, the later value wins.
            if (evaporasyon > 0)
            {
                foreach (int di in dugumler)
                    emmeSiniri[di] = kosul.EtkinYuzeyEmmeSiniriM;
            }
            for (int s = 0; s + 1 < dugumler.Count; s++)
            {
                double pay = 0.5 * netAki * Math.Abs(ag.Dugumler[dugumler[s + 1]].X - ag.Dugumler[dugumler[s]].X);
                yagisYuku[dugumler[s]] = yagisYuku.GetValueOrDefault(dugumler[s]) + pay;
                yagisYuku[dugumler[s + 1]] = yagisYuku.GetValueOrDefault(dugumler[s + 1]) + pay;
            }
            foreach (int di in dugumler)
            {
                // Every rainfall node gets an entry, even when a single-node list gave it no
                // segment share. An entry marks the node as flux-controlled.
                if (!yagisYuku.ContainsKey(di))
                    yagisYuku[di] = 0;
                if (!kosul.GollenmeKapali)
                    gollenebilir.Add(di);
            }
        }
        // Fixed head wins over rainfall. Ponding and suction limits are then kept only on rainfall
        // nodes, and seepage and above-level sets lose any rainfall or fixed-head node.
        // Above-level nodes that are also seepage candidates are handled as seepage. The rest are
        // only counted in a note and get neither fixed head nor load.
        foreach (int di in sabitYuk.Keys)
            yagisYuku.Remove(di);
        gollenebilir.IntersectWith(yagisYuku.Keys);
        foreach (int di in emmeSiniri.Keys.Where(anahtar => !yagisYuku.ContainsKey(anahtar)).ToList())
            emmeSiniri.Remove(di);
        sizmaDugumleri.ExceptWith(yagisYuku.Keys);
        yuksekteKalan.ExceptWith(yagisYuku.Keys);
        sizmaDugumleri.ExceptWith(sabitYuk.Keys);
        yuksekteKalan.ExceptWith(sabitYuk.Keys);
        yuksekteKalan.ExceptWith(sizmaDugumleri);
        if (yuksekteKalan.Count > 0)
            notlar.Add(OrtakDil.K(uj.wa.pR(), yuksekteKalan.Count));
        // Without at least one fixed-head node the head field has no reference level, so the solve
        // fails.
        if (sabitYuk.Count == 0)
        {
            var yuksuzSonuc = new SizmaSonucu { Ag = ag, Basarili = false };
            yuksuzSonuc.Notlar.AddRange(notlar);
            yuksuzSonuc.Notlar.Add(OrtakDil.C(uj.wa.pr()));
            return yuksuzSonuc;
        }
        // Seepage candidates only switch when the free-surface regime or unsaturated flow makes
        // the loop run more than once, so otherwise only a note is added.
        if (sizmaDugumleri.Count > 0 && !serbestYuzey && !doygunOlmayan)
            notlar.Add(OrtakDil.C(uj.wa.pS()));

        int ucgenSayisi = ag.Ucgenler.Count;
        // kr starts at 1 in every element. krHedef is the free-surface target, gevsetme is each
        // element's relaxation factor (starting at 0.5), and oncekiFark keeps the last target gap
        // so sign changes can be detected.
        var kr = new double[ucgenSayisi];
        Array.Fill(kr, 1.0);
        var krHedef = new double[ucgenSayisi];
        Array.Fill(krHedef, 1.0);
        var gevsetme = new double[ucgenSayisi];
        Array.Fill(gevsetme, 0.5);
        var oncekiFark = new double[ucgenSayisi];
        // Air-entry head per element moves the wet/dry threshold, so an element counts as wet down
        // to a pressure head of −air-entry head.
        var havaGirisYuku = new double[ucgenSayisi];
        for (int e = 0; e < ucgenSayisi; e++)
            havaGirisYuku[e] = model.Malzemeler[ag.UcgenMalzeme[e]].EtkinHavaGirisKpa / SuBirimAgirligi;
        // In transient runs kr starts from the wetted fraction of the previous heads, with a 1e-4
        // floor so that a dry element still adds some conductance.
        if (gecici)
        {
            for (int e = 0; e < ucgenSayisi; e++)
                kr[e] = krHedef[e] = Math.Max(1e-4, ElemanIslakOrani(hOnceki, e));
        }

        var H = new double[dugumSayisi];
        // Steady starting guess: fixed nodes take their head and every other node takes the mean
        // over fixed nodes. The mean is taken per node, not per condition, so three nodes at 10 m
        // and one at 4 m give 8.5 m.
        double ortalama = sabitYuk.Values.Average();
        for (int di = 0; di < dugumSayisi; di++)
            H[di] = gecici ? hOnceki[di] : sabitYuk.TryGetValue(di, out double hs) ? hs : ortalama;
        if (gecici && (double.IsNaN(dt) || dt <= 0))
            return new SizmaSonucu { Basarili = false, Notlar = { uj.wa.ps() } };

        var aktifSizma = new HashSet<int>(sizmaDugumleri);
        var dirichlet = new Dictionary<int, double>();
        SeyrekMatris matris = MatrisKur();
        bool basarili = false;
        int iterasyon = 0;
        double artik = double.NaN;
        // Outer pass cap: unsaturated 300 steady or 60 transient; otherwise 25 transient and 60
        // for free surface. It is 20 when nodes may switch state, and 1 for a purely linear
        // confined problem.
        int enCokDis = doygunOlmayan ? (gecici ? 60 : 300)
            : gecici ? 25
            : serbestYuzey ? 60
            : sizmaDugumleri.Count > 0 || gollenebilir.Count > 0 || emmeSiniri.Count > 0 ? 20 : 1;
        var gollenen = new HashSet<int>();
        var gollenmeDegisim = new Dictionary<int, int>();
        // sonum is the Picard under-relaxation factor. It only shrinks and is never raised again.
        double sonum = 1;
        double oncekiDegisim = double.PositiveInfinity;
        double sonDegisim = double.NaN;
        // Saturated runs count as converged from the start, since only unsaturated runs test the
        // head change.
        bool yakinsadi = !doygunOlmayan;
        bool newton = doygunOlmayan && model.Ayarlar.NewtonYontemi;
        bool newtonKapali = false;
        int newtonDusus = 0;
        int ardisikBasarisiz = 0;
        int newtonBasarili = 0;
        var emmeSinirli = new HashSet<int>();
        var emmeDegisim = new Dictionary<int, int>();
        double[] depolamaOnbellek = null;
        double sabitDebiToplam = 0;

        // A steady Newton run starts every free node at or above its own elevation, so pressure
        // head is not negative and kr starts from the saturated side.
        if (newton && !gecici)
        {
            for (int di = 0; di < dugumSayisi; di++)
            {
                if (!sabitYuk.ContainsKey(di))
                    H[di] = Math.Max(H[di], ag.Dugumler[di].Y);
            }
        }

        int dis;
        for (dis = 1; dis <= enCokDis; dis++)
        {
            Ilerleme.Denetle();
            if (!gecici)
                Ilerleme.Bildir(1 - Math.Pow(0.8, dis - 1), enCokDis > 1 ? OrtakDil.K(uj.wa.pT(), dis) : uj.wa.A());

            // The Dirichlet map is rebuilt every pass: fixed heads first, then active seepage and
            // ponded nodes at their elevation (zero pressure), then suction-limited nodes at
            // elevation plus their limit. The first entry for a node wins.
            dirichlet.Clear();
            foreach (var kv in sabitYuk)
                dirichlet[kv.Key] = kv.Value;
            foreach (int di in aktifSizma)
            {
                if (!dirichlet.ContainsKey(di))
                    dirichlet[di] = ag.Dugumler[di].Y;
            }
            foreach (int di in gollenen)
            {
                if (!dirichlet.ContainsKey(di))
                    dirichlet[di] = ag.Dugumler[di].Y;
            }
            foreach (int di in emmeSinirli)
            {
                if (!dirichlet.ContainsKey(di))
                    dirichlet[di] = ag.Dugumler[di].Y + emmeSiniri[di];
            }

            bool newtonAdimi = false;
            double newtonDegisim = 0;
            // Newton pass: impose Dirichlet values, update kr, assemble, take the residual, solve
            // J·dH = −R with BiCGSTAB, then backtrack along dH.
            if (newton && !newtonKapali)
            {
                foreach (var kv in dirichlet)
                    H[kv.Key] = kv.Value;
                KrGuncelle(H);
                matris = MatrisKur();
                if (gecici)
                    depolamaOnbellek = DepolamaKatsayilari(H);
                // Residuals are divided by the matrix diagonal, which puts them roughly in head
                // units. A near-zero diagonal is replaced by 1.
                var olcek = new double[dugumSayisi];
                for (int di = 0; di < dugumSayisi; di++)
                {
                    double kosegen = matris.Oku(di, di);
                    olcek[di] = Math.Abs(kosegen) > 1e-300 ? kosegen : 1;
                }
                double[] R = Artik(H, matris);
                double rNorm = OlcekliNorm(R, olcek);
                SeyrekMatris jakobiyen = Jakobiyen(H, matris);
                var sagTaraf = new double[dugumSayisi];
                for (int di = 0; di < dugumSayisi; di++)
                    sagTaraf[di] = -R[di];
                // Dirichlet rows are set to a zero correction so fixed values stay exact.
                foreach (int di in dirichlet.Keys)
                    jakobiyen.DirichletUygula(di, 0, sagTaraf);
                var dH = new double[dugumSayisi];
                (basarili, iterasyon, artik) = jakobiyen.BiCgStabCoz(sagTaraf, dH, model.Ayarlar.YakinsamaToleransi, model.Ayarlar.EnCokIterasyon);
                if (basarili && dH.All(double.IsFinite))
                {
                    double enBuyuk = 0;
                    for (int di = 0; di < dugumSayisi; di++)
                        enBuyuk = Math.Max(enBuyuk, Math.Abs(dH[di]));
                    // The first trial step limits the largest nodal change to 1 m. For example,
                    // max |dH| = 4 gives a step of 0.25, then 0.125 and so on, for up to 10
                    // trials.
                    double adim = enBuyuk > 1 ? 1 / enBuyuk : 1;
                    for (int deneme = 0; deneme < 10 && !newtonAdimi; deneme++, adim *= 0.5)
                    {
                        var hYeni = new double[dugumSayisi];
                        double degisim = 0;
                        for (int di = 0; di < dugumSayisi; di++)
                        {
                            hYeni[di] = H[di] + adim * dH[di];
                            degisim = Math.Max(degisim, Math.Abs(adim * dH[di]));
                        }
                        KrGuncelle(hYeni);
                        SeyrekMatris matrisYeni = MatrisKur();
                        // A trial is accepted on a sufficient decrease of the scaled residual
                        // (factor 1 − 1e-4·step) or when its largest change is below 1e-7. Each
                        // trial overwrites the shared kr, so a rejected pass relies on the Picard
                        // branch recomputing kr from H.
                        if (OlcekliNorm(Artik(hYeni, matrisYeni), olcek) <= (1 - 1e-4 * adim) * rNorm || degisim < 1e-7)
                        {
                            newtonAdimi = true;
                            newtonDegisim = degisim;
                            H = hYeni;
                            matris = matrisYeni;
                        }
                    }
                }
                if (newtonAdimi)
                {
                    ardisikBasarisiz = 0;
                    newtonBasarili++;
                }
                else
                {
                    newtonDusus++;
                    // A failed Newton pass falls back to a Picard pass in the same iteration.
                    // Three failures in a row turn Newton off for the rest of the solve.
                    if (++ardisikBasarisiz >= 3)
                        newtonKapali = true;
                }
            }

            double[] oncekiH = null;
            // Picard or linear pass: kr from current H, assembly, transient storage terms, loads
            // and Dirichlet rows, then a CG solve started from the current H.
            if (!newtonAdimi)
            {
                if (doygunOlmayan)
                    KrGuncelle(H);
                oncekiH = doygunOlmayan ? (double[])H.Clone() : null;
                matris = MatrisKur();
                SeyrekMatris sistem = matris.Kopya();
                var sag = new double[dugumSayisi];
                if (gecici)
                {
                    double[] depo = DepolamaKatsayilari(H);
                    depolamaOnbellek = depo;
                    for (int di = 0; di < dugumSayisi; di++)
                    {
                        // Lumped backward-Euler storage: S/dt goes on the diagonal and S/dt·H_old
                        // on the right side.
                        sistem.Ekle(di, di, depo[di] / dt);
                        sag[di] += depo[di] / dt * hOnceki[di];
                    }
                    if (doygunOlmayan)
                    {
                        // For SWCC elements the capacity C appears on both sides, and the right
                        // side adds C·H minus the water-content change since the previous step.
                        // When the iteration settles, the C terms cancel and storage equals the
                        // actual θ(ψ) − θ(ψ_old).
                        for (int e = 0; e < ucgenSayisi; e++)
                        {
                            if (!SwccEleman(e))
                                continue;
                            DoygunOlmayanParametreleri dp = swcc[ag.UcgenMalzeme[e]];
                            ZeminMalzemesi mz = model.Malzemeler[ag.UcgenMalzeme[e]];
                            var (d1, d2, d3) = ag.Ucgenler[e];
                            // Each corner takes a third of the element area, divided by dt.
                            double pay = Math.Abs(Cst.Alan(ag.Dugumler[d1], ag.Dugumler[d2], ag.Dugumler[d3])) / 3 / dt;
                            double ss = double.IsNaN(mz.OzgulDepolama1M) ? 0 : mz.OzgulDepolama1M;
                            foreach (int di in new[] { d1, d2, d3 })
                            {
                                double psi = H[di] - ag.Dugumler[di].Y;
                                double psiOnceki = hOnceki[di] - ag.Dugumler[di].Y;
                                double kapasite = SuTutma.Kapasite(dp, psi);
                                sistem.Ekle(di, di, pay * (kapasite + ss));
                                sag[di] += pay * (kapasite * H[di] - (SuTutma.Theta(dp, psi) - SuTutma.Theta(dp, psiOnceki)) + ss * hOnceki[di]);
                            }
                        }
                    }
                }
                YuklemeEkle(sag, H);
                foreach (var kv in dirichlet)
                    sistem.DirichletUygula(kv.Key, kv.Value, sag);
                // Dirichlet values are written into H before CG so the solver starts from a
                // consistent guess.
                for (int di = 0; di < dugumSayisi; di++)
                {
                    if (dirichlet.TryGetValue(di, out double hd))
                        H[di] = hd;
                }
                (basarili, iterasyon, artik) = sistem.CgCoz(sag, H, model.Ayarlar.YakinsamaToleransi, model.Ayarlar.EnCokIterasyon);
            }

            int degisen = 0;
            // The convergence measure is the accepted Newton change, or for Picard the largest
            // head change at free nodes. Both are tested against 1e-4 m.
            if (doygunOlmayan && newtonAdimi)
            {
                oncekiDegisim = newtonDegisim;
                sonDegisim = newtonDegisim;
                yakinsadi = newtonDegisim < 1e-4;
            }
            else if (doygunOlmayan)
            {
                double degisim = 0;
                for (int di = 0; di < dugumSayisi; di++)
                {
                    if (!dirichlet.ContainsKey(di))
                        degisim = Math.Max(degisim, Math.Abs(H[di] - oncekiH[di]));
                }
                // From the third pass on, a growing change shrinks damping by 0.7, with a floor of
                // 0.2: 1 → 0.7 → 0.49 → 0.343 → 0.24 → 0.2.
                if (dis > 2 && degisim > oncekiDegisim)
                    sonum = Math.Max(0.2, sonum * 0.7);
                oncekiDegisim = degisim;
                sonDegisim = degisim;
                // Free nodes are relaxed toward the previous iterate, and Dirichlet nodes keep
                // their imposed value.
                if (sonum < 1)
                {
                    for (int di = 0; di < dugumSayisi; di++)
                    {
                        if (!dirichlet.ContainsKey(di))
                            H[di] = oncekiH[di] + sonum * (H[di] - oncekiH[di]);
                    }
                }
                yakinsadi = degisim < 1e-4;
            }

            // Ponding switch. A ponded node is released when the inflow its fixed head draws (the
            // balance residual) exceeds the applied rainfall plus a tiny tolerance. A flux node
            // ponds once its head rises above ground. Nodes that switched 6 times are frozen, and
            // suction-limited nodes are skipped.
            if (gollenebilir.Count > 0)
            {
                double[] denge = DengeArtigi(matris, H);
                foreach (int di in gollenebilir)
                {
                    if (gollenmeDegisim.GetValueOrDefault(di) >= 6 || emmeSinirli.Contains(di))
                        continue;
                    bool vardi = gollenen.Contains(di);
                    if (vardi && denge[di] > yagisYuku[di] * 1.000001 + 1e-18)
                        gollenen.Remove(di);
                    else if (!vardi && H[di] > ag.Dugumler[di].Y + 1e-9)
                        gollenen.Add(di);
                    if (vardi != gollenen.Contains(di))
                    {
                        degisen++;
                        gollenmeDegisim[di] = gollenmeDegisim.GetValueOrDefault(di) + 1;
                    }
                }
            }

            // Suction switch. A limited node is released when the flux it draws falls below the
            // applied net flux minus a relative 1e-6 tolerance. A flux node becomes limited when
            // its pressure head drops below the limit. The freeze rule is 6 switches, and ponded
            // nodes are skipped.
            if (emmeSiniri.Count > 0)
            {
                double[] denge = DengeArtigi(matris, H);
                foreach (var (di, sinir) in emmeSiniri)
                {
                    if (gollenen.Contains(di) || emmeDegisim.GetValueOrDefault(di) >= 6)
                        continue;
                    bool vardi = emmeSinirli.Contains(di);
                    double uygulanan = yagisYuku[di];
                    if (vardi && denge[di] < uygulanan - 1e-6 * Math.Abs(uygulanan) - 1e-18)
                        emmeSinirli.Remove(di);
                    else if (!vardi && H[di] - ag.Dugumler[di].Y < sinir - 1e-9)
                        emmeSinirli.Add(di);
                    if (vardi != emmeSinirli.Contains(di))
                    {
                        degisen++;
                        emmeDegisim[di] = emmeDegisim.GetValueOrDefault(di) + 1;
                    }
                }
            }

            // Seepage switch from the reaction K·H. An active node showing positive reaction
            // (inflow) is released, and an inactive node with head above its elevation is
            // activated. These switches have no freeze counter.
            if (sizmaDugumleri.Count > 0)
            {
                var tepki = new double[dugumSayisi];
                matris.Carp(H, tepki);
                foreach (int di in sizmaDugumleri)
                {
                    if (aktifSizma.Contains(di))
                    {
                        if (tepki[di] > 1e-14)
                        {
                            aktifSizma.Remove(di);
                            degisen++;
                        }
                    }
                    else if (H[di] > ag.Dugumler[di].Y + 1e-9)
                    {
                        aktifSizma.Add(di);
                        degisen++;
                    }
                }
            }

            // Free surface: elements without an SWCC move kr toward their wetted fraction. A jump
            // of more than 0.05 in the target counts as a change. When the gap flips sign,
            // relaxation halves (0.5 → 0.25, floor 0.02) to damp oscillation.
            if (serbestYuzey)
            {
                for (int e = 0; e < ucgenSayisi; e++)
                {
                    if (SwccEleman(e))
                        continue;
                    double hedef = Math.Max(1e-4, ElemanIslakOrani(H, e));
                    if (Math.Abs(hedef - krHedef[e]) > 0.05)
                        degisen++;
                    krHedef[e] = hedef;
                    double fark = hedef - kr[e];
                    if (fark * oncekiFark[e] < 0)
                        gevsetme[e] = Math.Max(0.02, gevsetme[e] * 0.5);
                    oncekiFark[e] = fark;
                    kr[e] += gevsetme[e] * fark;
                }
            }

            // An unsaturated run stops only when no node switched and the head change is small.
            // Otherwise the loop stops when nothing switched, or at once when there is nothing
            // that can switch.
            if (doygunOlmayan)
            {
                if (degisen == 0 && yakinsadi)
                    break;
            }
            else if (degisen == 0 || !serbestYuzey && sizmaDugumleri.Count == 0 && gollenebilir.Count == 0 && emmeSiniri.Count == 0)
            {
                break;
            }
        }

        // kr is recomputed from the final heads so velocities and dry flags match the returned
        // field.
        if (doygunOlmayan)
            KrGuncelle(H);
        notlar.Add(OrtakDil.K(uj.wa.pt(), iterasyon, artik, basarili ? OrtakDil.C(uj.wa.pu()) : OrtakDil.C(uj.wa.pU())));
        // When the loop runs to its cap, dis ends at enCokDis + 1, so the count is clamped.
        int yapilan = Math.Min(dis, enCokDis);
        if (serbestYuzey || sizmaDugumleri.Count > 0)
            notlar.Add(OrtakDil.K(uj.wa.pV(), yapilan, aktifSizma.Count, sizmaDugumleri.Count, kr.Count(k => k < 0.5)));
        if (serbestYuzey || gecici)
        {
            foreach (ZeminMalzemesi mz in model.Malzemeler.Where(z => z.EtkinHavaGirisKpa > 0).Distinct())
                notlar.Add(OrtakDil.K(uj.wa.pv(), mz.Ad, mz.EtkinHavaGirisKpa, mz.EtkinHavaGirisKpa / SuBirimAgirligi, mz.HavaGirisiProgramKabulu ? OrtakDil.C(uj.wa.pW()) : uj.wa.A()));
        }
        if (doygunOlmayan)
        {
            if (!newton)
                notlar.Add(Metin(uj.wa.pw(), uj.wa.pX(), yapilan, sonDegisim, 1e-4, sonum, 1e-6));
            else
                notlar.Add(Metin(uj.wa.px(), uj.wa.pY(), yapilan, newtonBasarili, yapilan - newtonBasarili,
                    newtonKapali ? OrtakDil.Sec(uj.wa.py(), uj.wa.pZ()) : uj.wa.A(), sonDegisim, 1e-4, 1e-6));
            if (!yakinsadi)
                notlar.Add(Metin(uj.wa.pz(), uj.wa.QA(), enCokDis, sonDegisim));
        }
        if (yagisYuku.Count > 0)
            notlar.Add(Metin(uj.wa.Qa(), uj.wa.QB(), yagisYuku.Count, gollenen.Count, gollenebilir.Count == 0 ? OrtakDil.Sec(uj.wa.Qb(), uj.wa.QC()) : uj.wa.A()));
        if (emmeSiniri.Count > 0)
            notlar.Add(Metin(uj.wa.Qc(), uj.wa.QD(), emmeSiniri.Count, emmeSinirli.Count, emmeSiniri.Values.Min()));
        // dis > enCokDis only happens when the cap was reached without a break.
        if ((serbestYuzey || sizmaDugumleri.Count > 0) && dis > enCokDis && !doygunOlmayan)
            notlar.Add(OrtakDil.C(uj.wa.Qd()));

        var U = new double[dugumSayisi];
        for (int di = 0; di < dugumSayisi; di++)
            U[di] = SuBirimAgirligi * (H[di] - ag.Dugumler[di].Y);
        var gradyan = new (double, double)[ucgenSayisi];
        var hiz = new (double, double)[ucgenSayisi];
        for (int e = 0; e < ucgenSayisi; e++)
        {
            var (d1, d2, d3) = ag.Ucgenler[e];
            var (gx, gy) = Cst.Gradyan(ag.Dugumler[d1], ag.Dugumler[d2], ag.Dugumler[d3], H[d1], H[d2], H[d3]);
            gradyan[e] = (gx, gy);
            ZeminMalzemesi mz = model.Malzemeler[ag.UcgenMalzeme[e]];
            // Darcy velocity v = −kr·K·∇H, with the conductivity tensor rotated by the material's
            // anisotropy angle.
            var (kxx, kxy, kyy) = Cst.Tensor(mz.KxMs * kr[e], mz.KyEtkinMs * kr[e], mz.AnizotropiAcisiDerece);
            hiz[e] = (-(kxx * gx + kxy * gy), -(kxy * gx + kyy * gy));
        }
        var dugumDebisi = new double[dugumSayisi];
        // K·H gives nodal reactions. At Dirichlet nodes these are boundary flows, positive when
        // water enters the domain.
        matris.Carp(H, dugumDebisi);

        var sonuc = new SizmaSonucu
        {
            Ag = ag,
            H = H,
            U = U,
            Gradyan = gradyan,
            Hiz = hiz,
            Basarili = basarili,
            Iterasyon = iterasyon,
            Artik = artik,
            KuruEleman = kr.Select(k => k < 0.5).ToArray(),
            DoygunOlmayan = doygunOlmayan,
            PicardYakinsadi = yakinsadi,
            DoygunOlmayanYineleme = doygunOlmayan ? yapilan : 0,
            DoygunOlmayanYontem = doygunOlmayan ? (newton ? uj.wa.KZ() : uj.wa.QE()) : uj.wa.A(),
            NewtonPicardDususu = newtonDusus,
            SabitDebiToplamM3sM = sabitDebiToplam
        };

        // sayilan makes a node shared by several conditions count once, in the first condition in
        // list order. Rainfall-flux nodes are left out of fixed-head and seepage totals.
        var sayilan = new HashSet<int>();
        foreach (var (kosul, dugumler) in sinirlar)
        {
            if (kosul.Tur != SinirTuru.SabitYuk && kosul.Tur != SinirTuru.SizmaYuzu)
                continue;
            double toplam = 0;
            foreach (int di in dugumler)
            {
                if (dirichlet.ContainsKey(di) && !yagisYuku.ContainsKey(di) && sayilan.Add(di))
                    toplam += dugumDebisi[di];
            }
            sonuc.SinirDebileri.Add((kosul, toplam));
        }

        // Rainfall balance. A flux node takes in exactly its applied load. A ponded or
        // suction-limited node takes in its reaction plus the storage residual. Runoff is applied
        // minus taken in at ponded nodes, the evaporation shortfall is taken in minus applied at
        // limited nodes, and both are reported clamped at zero.
        if (yagisYuku.Count > 0)
        {
            double uygulananToplam = 0;
            double girenToplam = 0;
            double yuzeyAkisi = 0;
            double buharlasmaEksigi = 0;
            double[] depoArtigi = gecici ? DepolamaArtigi(H) : null;
            foreach (var (kosul, dugumler) in sinirlar)
            {
                if (kosul.Tur != SinirTuru.Yagis)
                    continue;
                double kosulToplami = 0;
                foreach (int di in dugumler)
                {
                    if (!yagisYuku.TryGetValue(di, out double uygulanan) || !sayilan.Add(di))
                        continue;
                    double giren = gollenen.Contains(di) || emmeSinirli.Contains(di)
                        ? dugumDebisi[di] + (depoArtigi?[di] ?? 0)
                        : uygulanan;
                    if (gollenen.Contains(di))
                        yuzeyAkisi += uygulanan - giren;
                    if (emmeSinirli.Contains(di))
                        buharlasmaEksigi += giren - uygulanan;
                    kosulToplami += giren;
                    girenToplam += giren;
                    uygulananToplam += uygulanan;
                }
                sonuc.SinirDebileri.Add((kosul, kosulToplami));
            }
            sonuc.AtmosferUygulananM3sM = uygulananToplam;
            sonuc.AtmosferGirenM3sM = girenToplam;
            sonuc.YuzeyAkisiM3sM = Math.Max(0, yuzeyAkisi);
            sonuc.BuharlasmaEksigiM3sM = Math.Max(0, buharlasmaEksigi);
            sonuc.EmmeSinirliDugum = emmeSinirli.Count;
            notlar.Add(Metin(uj.wa.Qe(), uj.wa.QF(), uygulananToplam, girenToplam,
                emmeSiniri.Count > 0 ? Math.Max(0, yuzeyAkisi) : Math.Max(0, uygulananToplam - girenToplam)));
            if (emmeSiniri.Count > 0)
                notlar.Add(Metin(uj.wa.Qf(), uj.wa.QG(), Math.Max(0, buharlasmaEksigi)));
            // Counts suction-limited nodes that draw more than the positive part of their applied
            // flux.
            int asan = emmeSinirli.Count(di => dugumDebisi[di] + (depoArtigi?[di] ?? 0) > Math.Max(0, yagisYuku[di]) + 1e-15);
            if (asan > 0)
                notlar.Add(Metin(uj.wa.Qg(), uj.wa.QH(), asan));
        }

        foreach (Kuyu kuyu in model.Kuyular)
        {
            var ks = new KuyuSonucu { Ad = kuyu.Ad };
            double ust = Math.Max(kuyu.FiltreUstKotM, kuyu.FiltreAltKotM);
            double alt = Math.Min(kuyu.FiltreUstKotM, kuyu.FiltreAltKotM);
            double filtreBoyu = ust - alt;
            if (!double.IsNaN(kuyu.SuKotuM))
            {
                string sizmaAciklamasi = kuyu.Ad + uj.wa.pO();
                // For a well with a water level, its flow per metre of section is minus the summed
                // flows of both its fixed-head and seepage entries, so extraction comes out
                // positive.
                ks.QKesitM3sM = -sonuc.SinirDebileri
                    .Where(sd => sd.Item1.BolgeIndeksi == -2 && (sd.Item1.Aciklama == kuyu.Ad || sd.Item1.Aciklama == sizmaAciklamasi))
                    .Sum(sd => sd.Item2);
                ks.HendekSuKotuM = kuyu.SuKotuM;
            }
            else if (!double.IsNaN(kuyu.DebiM3s))
            {
                // For a pumped well, the level is the mean head sampled just right of the screen.
                // The step is the larger of 0.1 m and screen/10: a 2 m screen gives 11 samples,
                // and 0.5 m gives steps of 0.1. Samples that return NaN are skipped.
                double aralik = double.IsNaN(kuyu.AralikM) || kuyu.AralikM <= 0 ? 1 : kuyu.AralikM;
                ks.QKesitM3sM = kuyu.DebiM3s / aralik;
                double yukToplami = 0;
                int okunan = 0;
                for (double z = alt; z <= ust + 1e-9; z += Math.Max(0.1, filtreBoyu / 10))
                {
                    double hz = sonuc.HM(kuyu.XM + 0.001, z);
                    if (!double.IsNaN(hz))
                    {
                        yukToplami += hz;
                        okunan++;
                    }
                }
                ks.HendekSuKotuM = okunan > 0 ? yukToplami / okunan : double.NaN;
            }
            else
            {
                ks.Not = OrtakDil.C(uj.wa.Qh());
                sonuc.KuyuSonuclari.Add(ks);
                continue;
            }

            // With spacing, screen length and radius all valid, total well rate = section rate ×
            // spacing. Extra drawdown uses Q/(2π·kx·L)·ln(a/(2πr)) with kx from the element beside
            // the screen midpoint. It is only used when a > 2πr, which keeps the log positive. For
            // example, a = 10 m and r = 0.1 m give ln(15.9) ≈ 2.77.
            if (!double.IsNaN(kuyu.AralikM) && kuyu.AralikM > 0 && filtreBoyu > 1e-9 && kuyu.YaricapM > 0)
            {
                ks.QKuyuM3s = ks.QKesitM3sM * kuyu.AralikM;
                // The 0.001 m offset puts the probe just off the screen line. If no triangle is
                // found on the right, the left side is tried.
                int ucgen = sonuc.UcgenIndeksi(kuyu.XM + 0.001, (ust + alt) / 2);
                if (ucgen < 0)
                    ucgen = sonuc.UcgenIndeksi(kuyu.XM - 0.001, (ust + alt) / 2);
                double kx = ucgen >= 0 ? model.Malzemeler[ag.UcgenMalzeme[ucgen]].KxMs : double.NaN;
                if (!double.IsNaN(kx) && kx > 0 && kuyu.AralikM > 2 * Math.PI * kuyu.YaricapM)
                {
                    ks.EkDusumM = ks.QKuyuM3s / (2 * Math.PI * kx * filtreBoyu) * Math.Log(kuyu.AralikM / (2 * Math.PI * kuyu.YaricapM));
                    ks.KuyuIciSuKotuM = ks.HendekSuKotuM - ks.EkDusumM;
                    ks.Not = OrtakDil.K(uj.wa.QI(), kuyu.AralikM, kuyu.YaricapM, ks.HendekSuKotuM, ks.EkDusumM, ks.KuyuIciSuKotuM);
                }
                else
                {
                    ks.Not = OrtakDil.C(uj.wa.Qi());
                }
            }
            else
            {
                ks.Not = OrtakDil.C(uj.wa.QJ());
            }
            sonuc.KuyuSonuclari.Add(ks);
            // The rate text shows the well rate and the same value multiplied by 1000, and is
            // empty when no well rate was derived.
            string kuyuDebisi = double.IsNaN(ks.QKuyuM3s)
                ? uj.wa.A()
                : uj.wa.QK() + ks.QKuyuM3s.ToString(uj.wa.bw()) + uj.wa.Qk() + (ks.QKuyuM3s * 1000).ToString(uj.wa.bU()) + uj.wa.dX();
            notlar.Add(OrtakDil.K(uj.wa.Qj(), kuyu.Ad, ks.QKesitM3sM, kuyuDebisi, ks.Not));
        }
        ilerleme.Dispose();

        // A failure in flow-line tracing only adds a note, and the solved fields stay in the
        // result.
        try
        {
            // Flow lines start from fixed-head or seepage conditions whose Dirichlet nodes take in
            // more than 1e-18. Total inflow is the sum of all positive Dirichlet reactions.
            var girisler = new List<(List<int>, double[])>();
            foreach (var (kosul, dugumler) in sinirlar)
            {
                if (kosul.Tur != SinirTuru.SabitYuk && kosul.Tur != SinirTuru.SizmaYuzu)
                    continue;
                List<int> sabitler = dugumler.Where(di => dirichlet.ContainsKey(di)).ToList();
                if (sabitler.Any(di => dugumDebisi[di] > 1e-18))
                    girisler.Add((sabitler, dugumDebisi));
            }
            sonuc.ToplamGirisDebisi = dugumDebisi.Where((q, di) => dirichlet.ContainsKey(di) && q > 0).Sum();
            // Well screens and internal head lines are handed to the tracer as segments.
            var engeller = model.Kuyular
                .Select(ky => (new Nk(ky.XM, ky.FiltreUstKotM), new Nk(ky.XM, ky.FiltreAltKotM)))
                .Concat(model.IcSabitYukCizgileri.Select(c => (c.Baslangic, c.Bitis)))
                .ToList();
            sonuc.AkimCizgileri = AkimIzleyici.Izle(ag, hiz, sonuc.KuruEleman, girisler, dirichlet.Keys.ToHashSet(), Math.Max(0, model.Ayarlar.AkimCizgisiSayisi), engeller);
            // The note gives the flow carried per line as total inflow divided by the requested
            // line count, with at least 1 as divisor.
            if (sonuc.AkimCizgileri.Count > 0)
                notlar.Add(OrtakDil.K(uj.wa.QL(), sonuc.AkimCizgileri.Count, sonuc.ToplamGirisDebisi / Math.Max(1, model.Ayarlar.AkimCizgisiSayisi)));
        }
        catch (Exception ex)
        {
            notlar.Add(OrtakDil.K(uj.wa.Ql(), ex.Message));
        }

        sonuc.Notlar.AddRange(notlar);
        // Pressures below −1e-6 kPa are counted. Unsaturated runs report them with the minimum
        // value, and saturated runs report them only when there is no free surface.
        int negatif = U.Count(u => u < -1e-6);
        if (doygunOlmayan && negatif > 0)
            sonuc.Notlar.Add(Metin(uj.wa.QM(), uj.wa.Qm(), negatif, U.Min()));
        else if (negatif > 0 && !serbestYuzey)
            sonuc.Notlar.Add(OrtakDil.K(uj.wa.QN(), negatif));
        return sonuc;

        // Wetted fraction from corner pressure heads shifted up by the element's air-entry head,
        // so a corner counts as wet down to −air entry.
        double ElemanIslakOrani(double[] yuk, int e)
        {
            var (d1, d2, d3) = ag.Ucgenler[e];
            return IslakOran(
                yuk[d1] - ag.Dugumler[d1].Y + havaGirisYuku[e],
                yuk[d2] - ag.Dugumler[d2].Y + havaGirisYuku[e],
                yuk[d3] - ag.Dugumler[d3].Y + havaGirisYuku[e]);
        }

        // An element uses SWCC functions only when unsaturated flow is active and its material has
        // usable parameters.
        bool SwccEleman(int e) => doygunOlmayan && swcc[ag.UcgenMalzeme[e]] != null;

        // kr is the mean of the corner kr values at the corner pressure heads. Elements without
        // SWCC are left unchanged, so their free-surface kr is kept.
        void KrGuncelle(double[] yuk)
        {
            for (int e = 0; e < ag.Ucgenler.Count; e++)
            {
                if (!SwccEleman(e))
                    continue;
                DoygunOlmayanParametreleri dp = swcc[ag.UcgenMalzeme[e]];
                var (d1, d2, d3) = ag.Ucgenler[e];
                kr[e] = (SuTutma.Kr(dp, yuk[d1] - ag.Dugumler[d1].Y)
                    + SuTutma.Kr(dp, yuk[d2] - ag.Dugumler[d2].Y)
                    + SuTutma.Kr(dp, yuk[d3] - ag.Dugumler[d3].Y)) / 3;
            }
        }

        // Assembles the global conductance matrix from each element's tensor scaled by its current
        // kr, so kr must be updated before calling it.
        SeyrekMatris MatrisKur()
        {
            var km = new SeyrekMatris(dugumSayisi);
            for (int e = 0; e < ag.Ucgenler.Count; e++)
            {
                var (d1, d2, d3) = ag.Ucgenler[e];
                ZeminMalzemesi mz = model.Malzemeler[ag.UcgenMalzeme[e]];
                var (kxx, kxy, kyy) = Cst.Tensor(mz.KxMs * kr[e], mz.KyEtkinMs * kr[e], mz.AnizotropiAcisiDerece);
                double[,] ke = Cst.Matris(ag.Dugumler[d1], ag.Dugumler[d2], ag.Dugumler[d3], kxx, kxy, kyy);
                int[] idx = { d1, d2, d3 };
                for (int a = 0; a < 3; a++)
                {
                    for (int b = 0; b < 3; b++)
                        km.Ekle(idx[a], idx[b], ke[a, b]);
                }
            }
            return km;
        }

        // Lumped storage for elements without SWCC. All corners wet gives Ss, all dry gives
        // Ss·1e-4, and partly wet gives Ss + ne/height span (at least 0.001 m). For example, ne =
        // 0.3, a 2 m span and Ss = 1e-5 give 0.15001. Each corner receives ss·area/3.
        double[] DepolamaKatsayilari(double[] yuk)
        {
            var katsayi = new double[dugumSayisi];
            for (int e = 0; e < ag.Ucgenler.Count; e++)
            {
                if (SwccEleman(e))
                    continue;
                var (d1, d2, d3) = ag.Ucgenler[e];
                ZeminMalzemesi mz = model.Malzemeler[ag.UcgenMalzeme[e]];
                double alan = Math.Abs(Cst.Alan(ag.Dugumler[d1], ag.Dugumler[d2], ag.Dugumler[d3]));
                double esik = -havaGirisYuku[e];
                int islak = new[] { yuk[d1] - ag.Dugumler[d1].Y, yuk[d2] - ag.Dugumler[d2].Y, yuk[d3] - ag.Dugumler[d3].Y }
                    .Count(psi => psi >= esik);
                double ss;
                if (islak == 3)
                {
                    ss = mz.OzgulDepolama1M;
                }
                else if (islak == 0)
                {
                    ss = mz.OzgulDepolama1M * 1e-4;
                }
                else
                {
                    double ne = double.IsNaN(mz.EtkinGozeneklilik) || mz.EtkinGozeneklilik < 0 ? 0 : mz.EtkinGozeneklilik;
                    double yMax = Math.Max(ag.Dugumler[d1].Y, Math.Max(ag.Dugumler[d2].Y, ag.Dugumler[d3].Y));
                    double yMin = Math.Min(ag.Dugumler[d1].Y, Math.Min(ag.Dugumler[d2].Y, ag.Dugumler[d3].Y));
                    ss = mz.OzgulDepolama1M + ne / Math.Max(0.001, yMax - yMin);
                }
                double pay = ss * alan / 3;
                katsayi[d1] += pay;
                katsayi[d2] += pay;
                katsayi[d3] += pay;
            }
            return katsayi;
        }

        // Loads: rainfall only on nodes that are neither ponded nor suction-limited (those are
        // Dirichlet), then constant-flux segments. Each call resets and rebuilds sabitDebiToplam.
        void YuklemeEkle(double[] hedef, double[] yuk)
        {
            foreach (var kv in yagisYuku)
            {
                if (!gollenen.Contains(kv.Key) && !emmeSinirli.Contains(kv.Key))
                    hedef[kv.Key] += kv.Value;
            }
            sabitDebiToplam = 0;
            foreach (var (kosul, dugumler) in sinirlar)
            {
                if (kosul.Tur != SinirTuru.SabitDebi)
                    continue;
                double debi = kosul.Deger;
                var etkin = new bool[dugumler.Count];
                // On well screens, flux goes only to segments whose two ends have head at or above
                // their elevation. It is scaled by total/wet length so the total stays the same;
                // for example, a 4 m screen with 1 m wet quadruples the flux. With no wet segment
                // the whole screen is used.
                if (kosul.BolgeIndeksi == -2)
                {
                    double toplamBoy = 0;
                    double islakBoy = 0;
                    for (int s = 0; s < dugumler.Count; s++)
                        etkin[s] = yuk[dugumler[s]] >= ag.Dugumler[dugumler[s]].Y - 1e-9;
                    for (int s = 0; s + 1 < dugumler.Count; s++)
                    {
                        double boy = ag.Dugumler[dugumler[s]].Uzaklik(ag.Dugumler[dugumler[s + 1]]);
                        toplamBoy += boy;
                        if (etkin[s] && etkin[s + 1])
                            islakBoy += boy;
                    }
                    if (islakBoy > 1e-9)
                        debi = kosul.Deger * toplamBoy / islakBoy;
                    else
                        Array.Fill(etkin, true);
                }
                else
                {
                    Array.Fill(etkin, true);
                }
                for (int s = 0; s + 1 < dugumler.Count; s++)
                {
                    if (!etkin[s] || !etkin[s + 1])
                        continue;
                    double boy = ag.Dugumler[dugumler[s]].Uzaklik(ag.Dugumler[dugumler[s + 1]]);
                    hedef[dugumler[s]] += 0.5 * debi * boy;
                    hedef[dugumler[s + 1]] += 0.5 * debi * boy;
                    sabitDebiToplam += debi * boy;
                }
            }
        }

        // Storage residual for the transient balance: lumped S/dt·(H − H_old), plus the
        // water-content change and Ss term in SWCC elements. It reuses the coefficients cached
        // from the last assembly when present, and returns zeros for steady runs.
        double[] DepolamaArtigi(double[] yuk)
        {
            var r = new double[dugumSayisi];
            if (!gecici)
                return r;
            double[] depo = depolamaOnbellek ?? DepolamaKatsayilari(yuk);
            for (int i = 0; i < dugumSayisi; i++)
                r[i] += depo[i] / dt * (yuk[i] - hOnceki[i]);
            if (doygunOlmayan)
            {
                for (int e = 0; e < ag.Ucgenler.Count; e++)
                {
                    if (!SwccEleman(e))
                        continue;
                    DoygunOlmayanParametreleri dp = swcc[ag.UcgenMalzeme[e]];
                    ZeminMalzemesi mz = model.Malzemeler[ag.UcgenMalzeme[e]];
                    var (d1, d2, d3) = ag.Ucgenler[e];
                    double pay = Math.Abs(Cst.Alan(ag.Dugumler[d1], ag.Dugumler[d2], ag.Dugumler[d3])) / 3 / dt;
                    double ss = double.IsNaN(mz.OzgulDepolama1M) ? 0 : mz.OzgulDepolama1M;
                    foreach (int i in new[] { d1, d2, d3 })
                    {
                        r[i] += pay * (SuTutma.Theta(dp, yuk[i] - ag.Dugumler[i].Y)
                            - SuTutma.Theta(dp, hOnceki[i] - ag.Dugumler[i].Y)
                            + ss * (yuk[i] - hOnceki[i]));
                    }
                }
            }
            return r;
        }

        // Balance residual K·H plus storage. At Dirichlet nodes it is the boundary inflow, and at
        // free nodes it equals the applied load once solved.
        double[] DengeArtigi(SeyrekMatris km, double[] yuk)
        {
            var r = new double[dugumSayisi];
            km.Carp(yuk, r);
            if (gecici)
            {
                double[] depo = DepolamaArtigi(yuk);
                for (int i = 0; i < dugumSayisi; i++)
                    r[i] += depo[i];
            }
            return r;
        }

        // Full residual: balance minus loads, with Dirichlet rows set to zero. Because it calls
        // YuklemeEkle, it also resets sabitDebiToplam.
        double[] Artik(double[] yuk, SeyrekMatris km)
        {
            double[] r = DengeArtigi(km, yuk);
            var yukleme = new double[dugumSayisi];
            YuklemeEkle(yukleme, yuk);
            for (int i = 0; i < dugumSayisi; i++)
                r[i] -= yukleme[i];
            foreach (int i in dirichlet.Keys)
                r[i] = 0;
            return r;
        }

        // Euclidean norm of the residual divided node by node by the diagonal scale.
        double OlcekliNorm(double[] r, double[] olcekler)
        {
            double toplam = 0;
            for (int i = 0; i < dugumSayisi; i++)
            {
                double oran = r[i] / olcekler[i];
                toplam += oran * oran;
            }
            return Math.Sqrt(toplam);
        }

        // Jacobian = assembled matrix plus the kr derivative term. kr is the mean of three
        // corners, so ∂(kr·Ke·H)/∂H_b = (Ke·H)·dkr/dψ_b/3, built with the unscaled tensor.
        // Transient runs add the lumped storage and SWCC capacity on the diagonal.
        SeyrekMatris Jakobiyen(double[] yuk, SeyrekMatris km)
        {
            SeyrekMatris jm = km.Kopya();
            for (int e = 0; e < ag.Ucgenler.Count; e++)
            {
                if (!SwccEleman(e))
                    continue;
                DoygunOlmayanParametreleri dp = swcc[ag.UcgenMalzeme[e]];
                ZeminMalzemesi mz = model.Malzemeler[ag.UcgenMalzeme[e]];
                var (d1, d2, d3) = ag.Ucgenler[e];
                var (kxx, kxy, kyy) = Cst.Tensor(mz.KxMs, mz.KyEtkinMs, mz.AnizotropiAcisiDerece);
                double[,] ke = Cst.Matris(ag.Dugumler[d1], ag.Dugumler[d2], ag.Dugumler[d3], kxx, kxy, kyy);
                int[] idx = { d1, d2, d3 };
                var akis = new double[3];
                var turev = new double[3];
                for (int a = 0; a < 3; a++)
                {
                    for (int b = 0; b < 3; b++)
                        akis[a] += ke[a, b] * yuk[idx[b]];
                    turev[a] = SuTutma.KrTurev(dp, yuk[idx[a]] - ag.Dugumler[idx[a]].Y) / 3;
                }
                for (int a = 0; a < 3; a++)
                {
                    for (int b = 0; b < 3; b++)
                        jm.Ekle(idx[a], idx[b], akis[a] * turev[b]);
                }
            }
            if (gecici)
            {
                double[] depo = depolamaOnbellek ?? DepolamaKatsayilari(yuk);
                for (int i = 0; i < dugumSayisi; i++)
                    jm.Ekle(i, i, depo[i] / dt);
                if (doygunOlmayan)
                {
                    for (int e = 0; e < ag.Ucgenler.Count; e++)
                    {
                        if (!SwccEleman(e))
                            continue;
                        DoygunOlmayanParametreleri dp = swcc[ag.UcgenMalzeme[e]];
                        ZeminMalzemesi mz = model.Malzemeler[ag.UcgenMalzeme[e]];
                        var (d1, d2, d3) = ag.Ucgenler[e];
                        double pay = Math.Abs(Cst.Alan(ag.Dugumler[d1], ag.Dugumler[d2], ag.Dugumler[d3])) / 3 / dt;
                        double ss = double.IsNaN(mz.OzgulDepolama1M) ? 0 : mz.OzgulDepolama1M;
                        foreach (int i in new[] { d1, d2, d3 })
                            jm.Ekle(i, i, pay * (SuTutma.Kapasite(dp, yuk[i] - ag.Dugumler[i].Y) + ss));
                    }
                }
            }
            return jm;
        }
    }

    /// <summary>
    /// Stored water volume: each corner takes area/3 × (θ(ψ) for usable SWCC materials + Ss·H).
    /// Elements with an invalid material index are skipped, and NaN or negative Ss counts as 0.
    /// </summary>
    public static double SuHacmi(SizmaModeli m, SizmaAgi ag, double[] h)
    {
        var swcc = new DoygunOlmayanParametreleri[m.Malzemeler.Count];
        if (m.Ayarlar.DoygunOlmayanAkis)
        {
            for (int i = 0; i < m.Malzemeler.Count; i++)
            {
                DoygunOlmayanParametreleri dp = m.Malzemeler[i].DoygunOlmayan;
                if (dp != null && dp.SwccModeli != uj.wa.pd() && dp.Eksik(true).Length == 0)
                    swcc[i] = dp;
            }
        }
        double hacim = 0;
        for (int e = 0; e < ag.Ucgenler.Count; e++)
        {
            int mi = ag.UcgenMalzeme[e];
            if (mi < 0 || mi >= m.Malzemeler.Count)
                continue;
            ZeminMalzemesi mz = m.Malzemeler[mi];
            var (d1, d2, d3) = ag.Ucgenler[e];
            double pay = Math.Abs(Cst.Alan(ag.Dugumler[d1], ag.Dugumler[d2], ag.Dugumler[d3])) / 3;
            double ss = double.IsNaN(mz.OzgulDepolama1M) || mz.OzgulDepolama1M < 0 ? 0 : mz.OzgulDepolama1M;
            foreach (int di in new[] { d1, d2, d3 })
            {
                DoygunOlmayanParametreleri dp = swcc[mi];
                hacim += pay * ((dp != null ? SuTutma.Theta(dp, h[di] - ag.Dugumler[di].Y) : 0) + ss * h[di]);
            }
        }
        return hacim;
    }

    /// <summary>
    /// Builds a result from a given head field without solving. It computes pressure, gradients,
    /// velocities and dry flags, and marks the result successful and converged. Boundary flows,
    /// well results and flow lines keep their defaults.
    /// </summary>
    public static SizmaSonucu AlandanSonuc(SizmaModeli m, SizmaAgi ag, double[] h, IEnumerable<string> notlar = null)
    {
        var swcc = new DoygunOlmayanParametreleri[m.Malzemeler.Count];
        if (m.Ayarlar.DoygunOlmayanAkis)
        {
            for (int i = 0; i < m.Malzemeler.Count; i++)
            {
                DoygunOlmayanParametreleri dp = m.Malzemeler[i].DoygunOlmayan;
                if (dp != null && dp.SwccModeli != uj.wa.pd() && dp.Eksik(true).Length == 0)
                    swcc[i] = dp;
            }
        }
        bool doygunOlmayan = swcc.Any(dp => dp != null);
        int dugumSayisi = ag.Dugumler.Count;
        var U = new double[dugumSayisi];
        for (int di = 0; di < dugumSayisi; di++)
            U[di] = SuBirimAgirligi * (h[di] - ag.Dugumler[di].Y);
        var gradyan = new (double, double)[ag.Ucgenler.Count];
        var hiz = new (double, double)[ag.Ucgenler.Count];
        var kuru = new bool[ag.Ucgenler.Count];
        for (int e = 0; e < ag.Ucgenler.Count; e++)
        {
            var (d1, d2, d3) = ag.Ucgenler[e];
            var (gx, gy) = Cst.Gradyan(ag.Dugumler[d1], ag.Dugumler[d2], ag.Dugumler[d3], h[d1], h[d2], h[d3]);
            gradyan[e] = (gx, gy);
            int mi = ag.UcgenMalzeme[e];
            ZeminMalzemesi mz = m.Malzemeler[mi];
            DoygunOlmayanParametreleri dp = swcc[mi];
            double oran;
            if (dp != null)
            {
                // For SWCC materials, kr is the mean of the clamped corner values from
                // GoreliGecirgenlik.
                oran = (GoreliGecirgenlik(dp, h[d1] - ag.Dugumler[d1].Y)
                    + GoreliGecirgenlik(dp, h[d2] - ag.Dugumler[d2].Y)
                    + GoreliGecirgenlik(dp, h[d3] - ag.Dugumler[d3].Y)) / 3;
            }
            else
            {
                string rejim = m.Ayarlar.AkisRejimi;
                bool serbestYuzey = rejim == uj.wa.jC() || rejim == uj.wa.Fh();
                // Here the wetted fraction uses the raw corner pressures, with no air-entry shift,
                // and a 1e-4 floor in free-surface mode.
                oran = serbestYuzey ? Math.Max(1e-4, IslakOran(U[d1], U[d2], U[d3])) : 1;
            }
            kuru[e] = oran < 0.5;
            var (kxx, kxy, kyy) = Cst.Tensor(mz.KxMs * oran, mz.KyEtkinMs * oran, mz.AnizotropiAcisiDerece);
            hiz[e] = (-(kxx * gx + kxy * gy), -(kxy * gx + kyy * gy));
        }
        var sonuc = new SizmaSonucu
        {
            Ag = ag,
            H = (double[])h.Clone(),
            U = U,
            Gradyan = gradyan,
            Hiz = hiz,
            KuruEleman = kuru,
            Basarili = true,
            DoygunOlmayan = doygunOlmayan,
            PicardYakinsadi = true,
            DoygunOlmayanYontem = doygunOlmayan ? (m.Ayarlar.NewtonYontemi ? uj.wa.KZ() : uj.wa.QE()) : uj.wa.A()
        };
        if (notlar != null)
            sonuc.Notlar.AddRange(notlar);
        return sonuc;
    }

    private static string Metin(string tr, string en, params object[] a)
    {
        // Chooses between the two language variants and formats them with the shared culture.
        return string.Format(OrtakDil.Kultur, OrtakDil.Sec(tr, en), a);
    }

    /// <summary>Köşe basınçlarından, üçgenin basıncı sıfır ya da pozitif olan alan oranı (doğrusal dağılım).</summary>
    public static double IslakOran(double u1, double u2, double u3)
    {
        // Pressure varies linearly over the triangle, and a corner with zero pressure counts as
        // wet. With one wet corner the wet area is the small corner triangle cut off by the zero
        // line. With two wet corners it is 1 minus the dry corner's small triangle.
        int islak = (u1 >= 0 ? 1 : 0) + (u2 >= 0 ? 1 : 0) + (u3 >= 0 ? 1 : 0);
        if (islak == 3)
            return 1;
        if (islak == 0)
            return 0;
        if (islak == 1)
        {
            // For example, pressures 1, −1, −1 give 1·1/(2·2) = 0.25.
            var (tek, diger1, diger2) = u1 >= 0 ? (u1, u2, u3) : u2 >= 0 ? (u2, u1, u3) : (u3, u1, u2);
            return Math.Clamp(KoseOrani(tek, diger1, diger2), 0.0, 1.0);
        }
        var (kuruKose, k1, k2) = u1 < 0 ? (u1, u2, u3) : u2 < 0 ? (u2, u1, u3) : (u3, u1, u2);
        return Math.Clamp(1 - KoseOrani(kuruKose, k1, k2), 0.0, 1.0);
    }

    internal static double GoreliGecirgenlik(DoygunOlmayanParametreleri p, double psi)
    {
        // A non-finite kr is treated as 1, and other values are clamped to [1e-6, 1] so no element
        // loses all conductance.
        double kr = SuTutma.Kr(p, psi);
        if (!double.IsFinite(kr))
            return 1;
        return Math.Clamp(kr, 1e-6, 1.0);
    }

    internal static double KoseOrani(double tek, double diger1, double diger2)
    {
        // The zero line crosses each edge from the lone corner at fraction tek/(tek − other). The
        // product of the two fractions is the corner triangle's share of the area. Callers always
        // pass a lone corner whose sign differs from the other two, so neither factor is zero.
        return tek * tek / ((tek - diger1) * (tek - diger2));
    }
}
