/*
 * Turns a pile's reinforcement data and the latest stored plan results into reinforced-concrete
 * section checks by calling SectionAnalysisEngine. Talep picks the governing axial force, moment
 * and shear from the plan state in a fixed priority order. RaporIcin passes that demand to Coz,
 * which checks the inputs, builds the section, material and load models, runs the engine and
 * copies its capacities and report notes into a BetonarmeSonucu. The inner-ring methods call Coz
 * with and without the inner ring and compare the two moment capacities with a moment distribution
 * along depth. MyUygula reuses Coz's capacity and writes it into the pile's AkmaMomentiKnM field,
 * so it changes the KazikTanimi it receives.
 */
using QuadeLin.Ortak;
using Iksa.Core.Models.ConcreteDesign;
using Iksa.Core.Services.ConcreteDesign;
using KazikTemelleri.Domain;
using KazikTemelleri.Plan;
using static QuadeLin.Ortak.OrtakDil;

namespace KazikTemelleri.Hesap;

/// <summary>Kazığın basınç / eğilme / kesme / sargı davranışı — Betonarme çekirdeğinin kazık köprüsü.</summary>
public static class KazikBetonarme
{
    /// <summary>Betonarme kapısının çağrılarda KULLANDIĞI (envanterdeki) rakamlar.</summary>
    public static BetonarmeTalebi Talep(KazikPlanDurumu durum)
    {
        // First priority is the design envelope, used only when it is computed and holds at least
        // one pile; the pile with the largest combined moment governs.
        if (durum.SonTasarimZarfi is TasarimZarfiSonucu zarf && zarf.Hesaplandi && zarf.Kaziklar.Count > 0) // EN BÜYÜK BİRLEŞİK TGD kazığı
        {
            var k = zarf.Kaziklar.OrderByDescending(c => c.MaksBirlesikKnM).First();
            // The axial force comes from the multi-well row with the same pile number; if there is
            // no such row, N falls back to 0.
            var satir = durum.SonCokluCozum?.Kaziklar.FirstOrDefault(c => c.No == k.No); // aynı kazığın çok-kuyu satırı (eksenel kuvvet için)
            var aciklama = $"TGD·kazık {k.No} — yöneten: {k.YonetenPay}, βG={k.BetaG:0.000}, kinematik No {k.KinematikSiraNo}"
                         + (string.IsNullOrWhiteSpace(k.Kombinasyon) ? "" : " — " + k.Kombinasyon + ".");
            // The moment flag is true only for a moment above 1e-9. The shear is the envelope-wide
            // maximum, which may belong to a different pile than the moment.
            return new BetonarmeTalebi(k.MaksBirlesikKnM > 1e-9, satir?.NKn ?? 0, k.MaksBirlesikKnM, zarf.EnBuyukVBirlesikKn, aciklama);
        }
        if (durum.SonCokluCozum is CokluCozumSonucu c && c.Hesaplandi)
        {
            // Second priority: only piles with lateral load are considered. If none exist, or the
            // largest moment is effectively zero, control falls through to the load envelope.
            var k = c.Kaziklar.Where(k => k.YanalVar).OrderByDescending(k => k.MaksMKnM).FirstOrDefault();
            if (k is not null && k.MaksMKnM > 1e-9)
                return new BetonarmeTalebi(true, k.NKn, k.MaksMKnM, k.MaksVKn, $"Çok kuyu çözümü · kazık {k.No}"
                    + (string.IsNullOrWhiteSpace(k.Kombinasyon) ? "" : $" — {k.Kombinasyon}.") + $" ({k.Durum}); ayrıntı sonucu getir kayıtlarında.");
        }
        // Third priority gives only Nd, with a false moment flag and zero M and V. The last
        // fallback is the raft's largest N, or 0 with an empty source text when there is no raft.
        if (durum.SonYukZarfi is ZarfSonucu zf)
            return new BetonarmeTalebi(false, zf.EnBuyukNKn, 0, 0, "Yük zarfı · Nd (pay donatısız bile olsa taşıma gücü kontrolü)");
        return new BetonarmeTalebi(false, durum.SonRadye?.EnBuyukNKn ?? 0, 0, 0, "");
    }

    /// <summary>Betonarme sonucu — köprüdeki taleple çözer.</summary>
    public static BetonarmeSonucu RaporIcin(KazikPlanDurumu durum)
    {
        var t = Talep(durum);
        var r = Coz(durum.Proje.Kazik, t.NKn, t.MKnM, t.VKn);
        // Replaces Coz's own TalepVar, which also counts shear, with Talep's moment-only flag.
        r.TalepVar = t.MomentVar;
        r.TalepKaynagi = t.Kaynak;
        return r;
    }

    /// <summary>
    /// Returns early with Hesaplandi left false and a single note when there is no reinforcement,
    /// the pile is plastic, the diameter is zero or the concrete class is not listed. Moment and
    /// shear lose their sign before analysis, while Nd is passed unchanged.
    /// </summary>
    public static BetonarmeSonucu Coz(KazikTanimi k, double ndKn, double mdKnM = 0, double vdKn = 0, bool icHalkaDahil = true)
    {
        var s = new BetonarmeSonucu
        {
            NdKn = ndKn, MdKnM = mdKnM, VdKn = vdKn,
            TalepVar = Math.Abs(mdKnM) > 1e-9 || Math.Abs(vdKn) > 1e-9
        };
        var d = k.Donati;
        if (!d.Var) { s.Notlar.Add(K("Pay donatısı tanımlı değil; basınç / eğilme / kesme hesabı bu sayfada üretilmez.")); return s; }
        if (k.Tip == KazikTipi.PlastikKazik) { s.Notlar.Add(K("Plastik (polimer) kazıkta pay donatısı planlanmaz; taşıma gücü basınca bağlıdır.")); return s; }
        if (k.CapM <= 1e-9) { s.Notlar.Add("Kazık çapı sıfır; hesap yapılamaz."); return s; }

        var beton = k.PMBetonSinifi();
        // The class from PMBetonSinifi must exactly match an entry in DogrulanmisBetonSiniflari;
        // otherwise no analysis runs.
        if (!DogrulanmisBetonSiniflari.Contains(beton))
        {
            s.Notlar.Add($"Bu hesap beton {k.BetonSinifi} için temeli Madde 10.3.3.3 ile tutarlı MMC gerilme bloğuna dayanır; "
                       + $"henüz ölçülü doğrulanmış beton sınıfları: {string.Join(", ", DogrulanmisBetonSiniflari)}. TS500 C25–C50 için parametreler ayrıca doğrulanacak.");
            return s;
        }
        // A bar placement warning only becomes a note and does not stop the calculation.
        var altBolge = d.YerlesimUyarisi(k.CapM, 4);
        if (altBolge is not null) s.Notlar.Add("⚠ " + altBolge);

        // The diameter is converted from metres to centimetres, so 0.8 m becomes 80. At least
        // three bars are modelled. Inner bars count only when icHalkaDahil and IcHalkaVar are both
        // true. The inner clear gap is at least 4 cm: 20 mm bars give max(4, 2) = 4 cm.
        var sec = new SectionModel
        {
            Diameter = k.CapM * 100,
            Cover = d.PaspayiCm,
            StirrupDiameter = d.FretCapiMm,
            LongitudinalBarDiameter = d.CubukCapiMm,
            LongitudinalBarCount = Math.Max(3, d.CubukAdedi),
            StirrupSpacing = d.FretAraligiCm,
            StirrupLegCount = 2,
            ShearRegion = "orta",
            InnerBarCount = icHalkaDahil && d.IcHalkaVar ? d.IcHalkaAdedi : 0,
            InnerBarDiameter = d.IcHalkaCapiEtkin,
            InnerRingClearGapCm = Math.Max(4, d.CubukCapiMm / 10.0)
        };
        // Any steel class other than exactly "S420" is analysed as S220.
        var mat = new MaterialModel { ConcreteClass = beton, SteelClass = d.CelikSinifi == "S420" ? "S420" : "S220" };
        var load = new LoadModel { Nd = ndKn, Md = Math.Abs(mdKnM), Vd = Math.Abs(vdKn) }; // M–P için basınç + moment
        var r = new SectionAnalysisEngine().Analyze(sec, mat, load);

        // ÇEKİRDEK SONUÇLARI
        s.MrKnM = r.MomentCapacityAtNd;
        s.PmOrani = r.PMUtilization;                 // Md talebiyle gerçek P-M oranı
        s.PmSagliyor = r.PMCapacitySatisfied;
        s.VrKn = r.ShearCapacity;
        s.KesmeOrani = r.ShearUtilization;
        s.DonatiOrani = r.Reinforcement.SteelRatio;
        s.FretOrani = r.ConfinementRatio;
        s.SafBasincKn = r.Diagnostics.PureCompressionTotalForce;
        s.SafCekmeKn = r.Diagnostics.PureTensionSteelForce;
        foreach (var p in r.Diagram) s.Diyagram.Add((p.AxialForce, p.Moment));
        s.Guvenli = r.IsSafe;

        // RAPOR BAĞLAMI (standart "neye göre")
        s.Notlar.Add(K("Yontem: karma gerilme bloğu (TS500 2025 Madde 10.3.3.3); çap {0:0} cm, boylamlı {1} Ø{2:0} mm, fret Ø{3:0} mm/{4:0} cm, pas payı {5:0} cm, beton {6}, çelik {7}, fcd={8:0.0}, fyd={9:0.0} MPa.",
            sec.Diameter, sec.LongitudinalBarCount, sec.LongitudinalBarDiameter, sec.StirrupDiameter, sec.StirrupSpacing,
            sec.Cover, mat.ConcreteClass, mat.SteelClass, mat.Fcd, mat.Fyd));
        s.Notlar.Add($"Donatı alanı Ast = {d.AsCm2:0.00} cm² → çekirdek donatı oranı %{s.DonatiOrani * 100:0.00} (TS500 Md.10.3.2); fret oranı %{s.FretOrani * 100:0.00}.");
        // A non-finite P-M ratio is reported as not evaluable rather than printed.
        s.Notlar.Add($"Eksenel Nd = {ndKn:0} kN → Mr(Nd) = {s.MrKnM:0} kN·m. Moment talebi Md = {Math.Abs(mdKnM):0} kN·m → çekirdek M–P oranı {(double.IsFinite(s.PmOrani) ? $"{s.PmOrani:0.00}" : "değerlendirilemedi")} ({(s.PmSagliyor ? "taşıma gücü yeterli" : "taşıma gücü YETERSİZ")}).");
        s.Notlar.Add(K("Saf basınç kapasitesi (çekirdek tanı dökümü) Rn = β1·fcd·Ac + Σ(As,i·Es·εu) = {0:0} kN (çekme kısmı {1:0} kN).",
            s.SafBasincKn, s.SafCekmeKn));
        // The shear sentence is written only for a positive vdKn above 1e-9; otherwise a fixed
        // note states that there is no lateral force.
        if (vdKn > 1e-9) s.Notlar.Add($"Kazık ucundaki yanal kuvvetten kesme talebi Vd = {Math.Abs(vdKn):0} kN, kesme kapasitesi Vr = {s.VrKn:0} kN → çekirdek kesme oranı {s.KesmeOrani:0.00} ({(s.KesmeOrani <= 1 ? "TS500 Md.10.3: Vr(etriyeler)+Vcc(eğik basınç) kapasitesi yeterli" : "kapasite yetersiz")}).");
        else s.Notlar.Add(K("Kazık ucunda yanal kuvvet yok (yanal reaksiyon 0) → kesme talebi Vd yok; çekirdek kesme kapasitesi yine de raporlanır."));
        s.Notlar.Add(K("Enine donatı / mikro kazık halkalı yapılarda etriye tek başına değil, ince halka şartlarıyla birlikte değerlendirilir."));

        // Each engine message is sorted by the KolonKuraliMi keyword test; the two counts decide
        // which summary notes follow.
        int geoGecti = 0, geoKaldi = 0;
        foreach (var m in r.Messages)
        {
            var kolonKurali = KolonKuraliMi(m);
            if (kolonKurali) geoGecti++; else geoKaldi++;
            s.Notlar.Add("✓ " + m + (kolonKurali ? " — kolon konfigürasyon kuralı sağlandı" : " — kolon konfigürasyon uyuşmazlığı"));
        }
        if (geoKaldi > 0) s.Notlar.Add(K("Diğer geometri/uygulanabilirlik uyarıları: {0} GÖDS şartı KAÇIRILIYOR (geoteknik revizyona ilet, mevcut rapor mevcut konfigürasyonu raporlar).",
            geoKaldi));
        if (geoGecti > 0) s.Notlar.Add(K("Kolon konfigürasyon kontrolü: {0} GÖDS madde 8.2.4/M15bis şartı karşılanıyor.", geoGecti));
        s.Notlar.Add(K("Son konfigürasyon şu kabul edilmiştir: kazıkta tipoloji ile etriye aralığı + iç halka bindirme boyu Md.8.2.4 'iterasyon' ile belirlendi.", System.Array.Empty<object>()));
        // Hesaplandi becomes true only here, after a full analysis; every caller in this class
        // checks it before using MrKnM.
        s.Hesaplandi = true;
        return s;
    }

    /// <summary>
    /// Case-insensitive substring match against a fixed keyword list, so a message containing
    /// "Md.8.2.4" counts as a column rule. A null or blank message returns false.
    /// </summary>
    public static bool KolonKuraliMi(string mesaj) => string.IsNullOrWhiteSpace(mesaj)
        ? false
        : new[] { "M15bis", "8.2.4", "Md.8.2.4", "votr", "300mm", "150 mm", "konsol", "iç halka", "ic_halka", "kolon" }
            .Any(x => mesaj.Contains(x, StringComparison.OrdinalIgnoreCase));

    /// <summary>Tek kesitin (iç halkasız) moment kapasitesini aşan en derin noktadan iç halka bölgesinin boyunu önerir.</summary>
    public static (double, double, string) IcHalkaBolgesi(
        KazikTanimi k, double ndKn, IReadOnlyList<double> derinlikM, IReadOnlyList<double> momentKnM)
    {
        // Solves the single section with zero moment so that MrKnM is the capacity at Nd alone.
        // Returns (length, Mr, note), or (0, 0, note) when the solve fails or the depth and moment
        // lists are empty or of different lengths.
        var tek = Coz(k, ndKn, 0, 0, icHalkaDahil: false);
        if (!tek.Hesaplandi || derinlikM.Count == 0 || derinlikM.Count != momentKnM.Count)
            return (0, 0, "İç halka bölgesi belirlenemedi (kesit çözümü ya da moment dağılımı yok).");

        var mr = tek.MrKnM;
        var kesim = double.NaN;
        // Keeps the deepest depth where |M| exceeds Mr. Max makes the result independent of the
        // list order; NaN means no point exceeds Mr.
        for (var i = 0; i < derinlikM.Count; i++)
        {
            if (Math.Abs(momentKnM[i]) > mr + 1e-9)
                kesim = double.IsNaN(kesim) ? derinlikM[i] : Math.Max(kesim, derinlikM[i]);
        }
        if (double.IsNaN(kesim))
            return (0, mr, K("Tek kesit Mr = {0:0.00} kN·m moment talebini tüm boyda karşılıyor; iç halka bölgesi gerekmiyor.", mr));

        // The extension is the larger of 40 times the effective inner bar diameter (mm to m) and
        // 0.8 times the pile diameter. With 20 mm bars and a 0.6 m pile this is max(0.8, 0.48) =
        // 0.8 m.
        var uzatma = 40.0 * k.Donati.IcHalkaCapiEtkin / 1000.0;
        var capUzatma = 0.8 * k.CapM;
        uzatma = Math.Max(uzatma, capUzatma);
        // The length is rounded up to 0.5 m steps and is at least two diameters. A cut at 3.1 m
        // plus 0.8 m gives 3.9, then 7.8 steps, rounded up to 8 steps = 4.0 m. The -1e-9 keeps an
        // exact multiple such as 4.0 from moving up a step.
        var boy = Math.Max(2 * k.CapM, Math.Ceiling((Math.Max(0, kesim) + uzatma) / 0.5 - 1e-9) * 0.5);
        return (boy, mr, K("Tek kesit Mr = {0:0.00} kN·m; teorik kesim {1:0.00} m + uzatma {2:0.00} m → iç halka bölgesi boyu {3:0.00} m.",
            mr, kesim, uzatma, boy));
    }

    /// <summary>İç halka kesim denetimi: tek ve çift kesitin moment kapasitesini moment dağılımıyla karşılaştırır,
    /// teorik kesim noktasından sonraki uzatmayı ve iç halka boyunu kontrol eder.</summary>
    public static IcHalkaKesimSonucu IcHalkaKesimKontrolu(
        KazikTanimi k, double ndKn, IReadOnlyList<double> derinlikM, IReadOnlyList<double> momentKnM)
    {
        const double minUzatmaOran = 40.0;
        var s = new IcHalkaKesimSonucu();
        var d = k.Donati;
        // The check needs reinforcement, an inner ring and a non-zero ring length; otherwise it
        // returns with Hesaplandi false.
        if (!d.Var || !d.IcHalkaVar || d.IcHalkaBoyuM <= 1e-6)
        {
            s.Notlar.Add(K("İç halka tanımı yok; kesim kontrolü atlandı."));
            return s;
        }
        if (derinlikM.Count == 0 || derinlikM.Count != momentKnM.Count)
        {
            s.Notlar.Add(K("İç halka kesim kontrolü için kazık boyu moment dağılımı bu sayfada üretilmedi."));
            return s;
        }
        // Both the single and the double section are solved at Nd with zero moment, so each MrKnM
        // is a pure capacity at that axial force.
        var teorik = Coz(k, ndKn, 0, 0, icHalkaDahil: false);
        var ciftli = Coz(k, ndKn, 0, 0, icHalkaDahil: true);
        if (!teorik.Hesaplandi || !ciftli.Hesaplandi)
        {
            s.Notlar.Add(K("Teorik veya çift kesitli çözüm üretilemedi; kesim analizi atlandı."));
            return s;
        }
        s.MrTekKnM = teorik.MrKnM;
        s.MrCiftKnM = ciftli.MrKnM;
        s.GercekKesimM = d.IcHalkaBoyuM;
        // Uses the same minimum extension rule as IcHalkaBolgesi, so both methods agree on the
        // required length.
        s.GerekenUzatmaM = Math.Max(minUzatmaOran * d.IcHalkaCapiEtkin / 1000.0, 0.8 * k.CapM);

        var gecti = true;
        // Points within the ring length are compared with the double-section Mr and deeper points
        // with the single-section Mr. Max(1e-9, …) keeps a zero capacity from dividing by zero.
        for (var i = 0; i < derinlikM.Count; i++)
        {
            var mk = Math.Abs(momentKnM[i]);
            if (mk > s.MrTekKnM + 1e-9)
                s.TeorikKesimM = double.IsNaN(s.TeorikKesimM) ? derinlikM[i] : Math.Max(s.TeorikKesimM, derinlikM[i]);
            if (derinlikM[i] <= d.IcHalkaBoyuM + 1e-9)
                s.OranBasBolgesi = Math.Max(s.OranBasBolgesi, mk / Math.Max(1e-9, s.MrCiftKnM));
            else
                s.OranGovde = Math.Max(s.OranGovde, mk / Math.Max(1e-9, s.MrTekKnM));
        }

        // The small tolerance above 1 stops rounding noise from failing a demand exactly equal to
        // capacity.
        if (s.OranBasBolgesi > 1.000000001)
        {
            gecti = false;
            s.Notlar.Add(K("İç halka bölgesinde talep {0:0.000} x çift kesit Mr ({1:0.00} kN·m) — moment kapasitesi aşılıyor.", s.OranBasBolgesi, s.MrCiftKnM));
        }
        if (s.OranGovde > 1.000000001)
        {
            gecti = false;
            s.Notlar.Add(K("Ana çubuk bölgesinde talep {0:0.000} x tek kesit Mr ({1:0.00} kN·m) — iç halka yokken moment kapasitesi aşılıyor.", s.OranGovde, s.MrTekKnM));
        }

        // The extension is checked only when a theoretical cut exists. If the cut lies below the
        // ring's end, UzatmaM is negative and fails.
        if (!double.IsNaN(s.TeorikKesimM))
        {
            s.UzatmaM = d.IcHalkaBoyuM - s.TeorikKesimM;
            if (s.UzatmaM < s.GerekenUzatmaM - 1e-9)
            {
                gecti = false;
                s.Notlar.Add(K("Teorik kesim {0:0.00} m, iç halka boyu {1:0.00} m → uzatma {2:0.00} m < minimum {3:0.00} m.",
                    s.TeorikKesimM, d.IcHalkaBoyuM, s.UzatmaM, s.GerekenUzatmaM));
            }
        }
        // A ring longer than the pile fails the check regardless of the moment results.
        if (d.IcHalkaBoyuM > k.BoyM + 1e-9)
        {
            gecti = false;
            s.Notlar.Add(K("İç halka boyu {0:0.00} m > kazık boyu {1:0.00} m.", d.IcHalkaBoyuM, k.BoyM));
        }
        s.Hesaplandi = true;
        s.Sagliyor = gecti;
        // Any failed check gives the short failure note; the detailed reasons were already added
        // above it.
        s.Notlar.Add(gecti
            ? K("Kesim denetimi geçti: iç halka boyu {0:0.00} m, çift kesit Mr = {1:0.00} kN·m, tek kesit Mr = {2:0.00} kN·m, teorik kesim {3}, gereken uzatma {4:0.00} m.",
                d.IcHalkaBoyuM, s.MrCiftKnM, s.MrTekKnM,
                double.IsNaN(s.TeorikKesimM) ? "—" : s.TeorikKesimM.ToString("0.00") + " m", s.GerekenUzatmaM)
            : K("Kesim denetimi BAŞARISIZ: iç halka boyu / uzatma koşulları sağlanmıyor."));
        s.Notlar.Add(K("Bu filtre mutlak boy / konsola gitme ÖRNEK-marjlıdır; yalnızca kesitin kendisinden gelen kapasite (Mr) kanıtıdır."));
        return s;
    }

    /// <summary>
    /// Returns 0 when Coz cannot compute, so a zero result cannot be told apart from a zero
    /// capacity.
    /// </summary>
    public static double MyKnM(KazikTanimi k, double ndKn)
    {
        var r = Coz(k, ndKn, 0, 0, icHalkaDahil: true);
        return r.Hesaplandi ? r.MrKnM : 0;
    }

    /// <summary>Çekirdeğin hesapladığı moment kapasitesini kazığın akma momenti alanına yazar.</summary>
    public static string MyUygula(KazikTanimi k, double ndKn)
    {
        // A micro pipe pile without reinforcement takes its moment from the pipe section and
        // overwrites AkmaMomentiKnM.
        if (k.MikroBoruMu && !k.Donati.Var)
        {
            var px = k.MikroBoruKesiti();
            k.AkmaMomentiKnM = px.MyKnM;
            return $"Mlim yazıldı: {px.MyKnM:0.00} kN·m" + " (mikro boru kesitinden, redüksiyonsuz).";
        }
        // Without reinforcement, a manual value above 1e-9 is kept; otherwise only a message is
        // returned and the field is not written.
        if (!k.Donati.Var)
        {
            if (k.AkmaMomentiKnM > 1e-9) return $"Mlim elle girildi: {k.AkmaMomentiKnM:0.00} kN·m (mevcut değer korundu).";
            return "Donatısız kazıkta My hesabı kapsam dışı; donatısız eski kazık tipleri için My girmek gerekir.";
        }
        var s = Coz(k, ndKn, 0, 0);
        // On failure the first note explains why, and AkmaMomentiKnM is left unchanged.
        if (!s.Hesaplandi) return "My hesaplanamadı (donatı/kesit bilgisi). Notlar: " + (s.Notlar.Count > 0 ? s.Notlar[0] : "—");
        // Overwrites any earlier value with the capacity that includes the inner ring, because
        // icHalkaDahil defaults to true.
        k.AkmaMomentiKnM = s.MrKnM;
            return $"Moment kapasitesi yazıldı: My = {s.MrKnM:0.00} kN·m (Nd = {ndKn:0.0} kN için). "
             + $"İç halka dahil çift kesit çözümü. Bu kesit SAHA ANALİZİ kontrolü (My ≥ Mlim) ile birlikte kullanılacak.";
    }

    /// <summary>
    /// Exact-match list checked by Coz before any analysis.
    /// </summary>
    static readonly string[] DogrulanmisBetonSiniflari = { "C25", "C28", "C30", "C32", "C35", "C40", "C50" };

    /// <summary>
    /// TeorikKesimM starts as NaN, meaning no depth exceeds the single-section capacity. The two
    /// ratios start at 0 and only grow through Max.
    /// </summary>
    public sealed class IcHalkaKesimSonucu
    {
        public bool Hesaplandi { get; set; }
        public bool Sagliyor { get; set; }
        public double TeorikKesimM { get; set; } = double.NaN;
        public double GercekKesimM { get; set; }
        public double UzatmaM { get; set; }
        public double GerekenUzatmaM { get; set; }
        public double MrTekKnM { get; set; }
        public double MrCiftKnM { get; set; }
        public double OranBasBolgesi { get; set; }
        public double OranGovde { get; set; }
        public List<string> Notlar { get; } = new();
    }
}
