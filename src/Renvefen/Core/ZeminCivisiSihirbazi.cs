/*
 * Checks a soil-nail wall wizard input and turns it into two linked outputs: a slope model (ground
 * surface, layers, water table, surcharge, seismic settings) and a wall description (face
 * polyline, nail rows, excavation stage levels). Kur works in stages. It runs basic range checks,
 * then builds all geometry with one horizontal sign chosen by excavation side, then takes nail
 * rows from manual entries or generates them from a first depth and a spacing, then sets the
 * stages. Errors go to Hatalar and stop the build at several checkpoints, while adjustments go to
 * Notlar as notes. OtomatikSiralar runs Kur on a round-tripped copy with manual rows removed and
 * reads the generated rows back. Depths are positive downward in the input and stored as negative
 * elevations in the model.
 */
using QuadeLin.Ortak;

namespace Renvefen.Core;

/// <summary>
/// Zemin çivisi duvarı sihirbaz girdisini denetler ve çözüm modeline çevirir:
/// kazı yüzü (palyelerle), arazi yüzeyi, zemin tabakaları, su tablası, sürşarj,
/// çivi sıraları ve kazı kademeleri. Bulgular
/// <see cref="ZeminCivisiSihirbazSonucu.Hatalar"/> listesini doldurur.
/// </summary>
public static class ZeminCivisiSihirbazi
{
    /// <summary>Modele yazılan en dik yüz açısı (derece).</summary>
    public const double EnDikYuzAcisi = 89.5;

    /// <summary>Kabul edilen en küçük delgi çapı (m).</summary>
    public const double DelgiCapiEnAzM = 0.05;

    /// <summary>
    /// Girdiden elle sıralar olmadan otomatik çivi sıralarını üretir.
    /// </summary>
    /// <param name="g">Sihirbaz girdisi.</param>
    /// <param name="hatalar">Kurulum sırasında bulunan hatalar.</param>
    /// <returns>Otomatik üretilen çivi sıraları.</returns>
    public static List<SihirbazCiviSirasi> OtomatikSiralar(ZeminCivisiSihirbazGirdisi g,
        out List<string> hatalar)
    {
        // Girdinin kopyası üzerinde çalışılır; elle girilmiş sıralar temizlenir.
        var iz = ZeminCivisiTasarim.KayitOku(ZeminCivisiTasarim.KayitYaz(g));
        // Emptying ElleSiralar on iz makes Kur take the generated-row branch instead of the manual
        // one.
        iz.ElleSiralar.Clear();
        var sonuc = Kur(iz);
        // Errors are passed out even when Kur stopped early. After the first checkpoint or the
        // empty-row check Duvar.Siralar is empty, so the returned list is empty. After the
        // drill-diameter check the rows are returned together with the errors.
        hatalar = sonuc.Hatalar.ToList();
        // BaslikKotu is a negative elevation, so negating it gives the depth back; a head at -1.5
        // becomes DerinlikM 1.5.
        return sonuc.Duvar.Siralar
            .Select(c => new SihirbazCiviSirasi
            {
                DerinlikM = -c.BaslikKotu,
                BoyM = c.BoyM,
                EgimDerece = c.EgimDerece,
                DelgiCapiM = c.DelgiCapiM,
                DonatiCapiMm = c.DonatiCapiMm,
                DonatiFyMpa = c.DonatiFyMpa,
                YatayAralikM = c.YatayAralikM,
                EsdegerEMpa = c.EsdegerEMpa,
            }).ToList();
    }

    /// <summary>Girdiyi doğrular ve tam çözüm modelini kurar.</summary>
    public static ZeminCivisiSihirbazSonucu Kur(ZeminCivisiSihirbazGirdisi g)
    {
        var model = new SlopeModel { Name = g.Ad };
        // A NaN or infinite default falls back to 0.5, and a negative one is clamped to 0.
        model.Settings.CuArtisiVarsayilan = double.IsFinite(g.CuArtisiVarsayilanKpaM)
            ? Math.Max(0.0, g.CuArtisiVarsayilanKpaM) : 0.5;
        var duvar = new ZeminCivisiDuvari
        {
            Ad = g.Ad, Kullanim = g.Kullanim, Koruma = g.Koruma,
            ServisOmruYil = g.ServisOmruYil,
            Sozlesme = g.Sozlesme, Yontem = g.Yontem,
            CekmeCatlagi = g.CekmeCatlagi,
            CekmeCatlagiDerinligiM = g.CatlakDerinligiM,
            CekmeCatlagiSuDolu = g.CatlakSuDolu,
            Kaplama = g.Kaplama, DuvarUzunluguM = Math.Max(0, g.DuvarUzunluguM),
            ZeminDirenci = g.ZeminDirenci, TmaksKaynagi = g.TmaksKaynagi,
        };
        duvar.Katsayilar.AnormalRisk = g.AnormalRisk;
        duvar.Yonetmelik = g.Yonetmelik;
        duvar.Kategori = g.Kategori;
        duvar.KomsuYapiMesafesiM = g.KomsuYapiMesafesiM;
        duvar.DeplasmanaHassasYapi = g.DeplasmanaHassasYapi;
        duvar.KaymaDepremi = g.KaymaDepremKipi;
        duvar.DeneyAyarlari = new CiviDeneyAyarlari
        {
            GammaD = g.DeneyGammaD, Ksi = g.DeneyKsi, K = g.DeneyK,
            KbdSerbestBoyM = g.KbdSerbestBoyM,
        };
        // A zero, negative or NaN GammaSd fails the > 0 test and becomes 1.0.
        duvar.Katsayilar.GammaSd = g.GammaSd > 0 ? g.GammaSd : 1.0;
        var sonuc = new ZeminCivisiSihirbazSonucu { Taban = model, Duvar = duvar };
        // ddg is the excavation depth, positive downward; every depth bound below is measured
        // against it.
        double ddg = g.KaziDerinligiM;
        // These checks do not return one by one, so every failing rule adds its message before the
        // checkpoint below.
        if (ddg <= 0.5) sonuc.Hatalar.Add(OrtakDil.K("Teknik çalışma 0,5 m üzeri kazı derinliği ile hesaplanabilir."));
        if (g.YuzAcisiDerece is < 45 or > 90) sonuc.Hatalar.Add(OrtakDil.K("Yüz eğimi 45–90° aralığında olmalıdır."));
        if (g.Tabakalar.Count == 0) sonuc.Hatalar.Add(OrtakDil.K("En az bir zemin tabakası girin."));
        if (g.Tabakalar.Any(t => t.KalinlikM <= 0))
            sonuc.Hatalar.Add(OrtakDil.K("Tabaka kalınlıkları pozitif olmalıdır."));
        if (g.DuseyAralikM <= 0.2)
            sonuc.Hatalar.Add(OrtakDil.K("Çivi düşey aralığı en az 0,20 m olmalıdır."));
        if (g.YatayAralikM <= 0.2)
            sonuc.Hatalar.Add(OrtakDil.K("Çivi yatay aralığı en az 0,20 m olmalıdır."));
        // The first-row depth is only checked when no manual rows are given, because only the
        // generated branch uses it.
        if (g.ElleSiralar.Count == 0 && (g.IlkSiraDerinligiM <= 0 || g.IlkSiraDerinligiM >= ddg))
            sonuc.Hatalar.Add(OrtakDil.K("İlk sıra derinliği sıfır ile kazı tabanı arasında olmalıdır."));

        foreach (var p in g.Palyeler)
        {
            if (p.DerinlikM <= 0 || p.DerinlikM >= ddg || p.GenislikM <= 0)
                sonuc.Hatalar.Add(OrtakDil.K("Palye derinliği ve genişliği pozitif; her palye kazı içinde olmalıdır."));
            // Only palyes with an explicit lower angle are checked; a palye without one uses the
            // main face angle later.
            if (p.AltYuzAcisiDerece is { } alt && alt is < 45 or > 90)
                sonuc.Hatalar.Add(OrtakDil.K("Palye alt eğimi 45–90° aralığında olmalıdır."));
        }
        // First checkpoint: no geometry is built while any basic check has failed.
        if (sonuc.Hatalar.Count > 0) return sonuc;
        // Kazı yönü seçilmediyse sağa kazı varsayılır.
        var dikeyYonu = g.Yon == 0 ? KaziYonu.Sagda : g.Yon;
        if (g.Yon == 0) sonuc.Notlar.Add(OrtakDil.K("Kazı yönü seçilmedi. Üstte/sağda (it modelinin ağız yönü) varsayılıp modele işlendi."));
        // Every horizontal offset is multiplied by this sign, so one code path draws both sides;
        // for Sagda the excavation lies toward +x from the crest at x = 0.
        double yatayYon = dikeyYonu == KaziYonu.Sagda ? 1.0 : -1.0; // Sağda=+x, diğeri=-x
        duvar.Yon = dikeyYonu;
        double altYuzAcisi = g.YuzAcisiDerece;
        // Angles above 89.5° are capped so the cotangent stays a small positive run. At 89.5° and
        // ddg = 10 the whole face moves only about 0.087 m sideways.
        if (altYuzAcisi > EnDikYuzAcisi)
        {
            altYuzAcisi = EnDikYuzAcisi;
            sonuc.Notlar.Add(OrtakDil.K(
                "Verilen yüz eğimi {0:0.##}° ile sınırlandı; tam 90°te çözüm modeli atlıyordu " +
                "(Atina, k.35 m: verilmiş dik eğimle lokal kritik ~80,8°, modelde ise 89,88° izdüşümü " +
                "tam dik iken ikinci yüzey gizli ağırlığıyla ~71,8° verdi). Ölçüdeki yüzey artık " +
                "taslakta {1:0.0} m olarak adlandırılıyor.",
                EnDikYuzAcisi, 100.0 * ddg / Math.Tan(altYuzAcisi * Math.PI / 180.0)));
        }
        // cotAlt is the horizontal run per metre of depth; at 80° it is about 0.176, so a 5 m drop
        // moves the face about 0.88 m.
        double cotAlt = 1.0 / Math.Tan(altYuzAcisi * Math.PI / 180.0);

        // Sorting by depth lets the loop walk the face downward without going back up.
        var palyeler = g.Palyeler.OrderBy(p => p.DerinlikM).ToList();
        var prof = new List<Pt> { new(0, 0) };
        // xt is the running x of the face, y0 the depth reached so far, and cot the slope of the
        // segment being drawn.
        double xt = 0, y0 = 0, cot = cotAlt;
        foreach (var p in palyeler)
        {
            // Worked example for Sagda at 80°: a palye at 3 m puts xt at 0.53 and adds (0.53, -3);
            // a width of 1.5 then adds (2.03, -3). The next slope uses that palye's own lower
            // angle if it has one.
            xt += yatayYon * (p.DerinlikM - y0) * cot;
            y0 = p.DerinlikM;
            prof.Add(new Pt(xt, -y0));
            xt += yatayYon * p.GenislikM;
            prof.Add(new Pt(xt, -y0));
            // KotanjantDerece applies the same 89.5° cap to palye angles.
            cot = p.AltYuzAcisiDerece is { } a ? KotanjantDerece(a) : cotAlt; // palyeyi izleyen şev
        }
        // Without palyes, this single step draws the whole face from the crest to the toe.
        xt += yatayYon * (ddg - y0) * cot; // son şev kazı tabanına iner
        prof.Add(new Pt(xt, -ddg));
        duvar.Yuz = new Polyline(prof);

        // yuz is the x of the toe, which the water table and the front width use below.
        double yuz = xt; // kazı tabanı ucu
        // Default widths scale with depth. For ddg = 10 the back width is max(25, 30) = 30 and the
        // front width is max(15, 20) = 20.
        double arkaG = g.ArkaGenislikM > 0 ? g.ArkaGenislikM : Math.Max(25.0, 3.0 * ddg);
        double onG = g.OnGenislikM > 0 ? g.OnGenislikM : Math.Max(15.0, 2.0 * ddg);
        double xArka = -yatayYon * arkaG;
        double xOn = yuz + yatayYon * onG;
        // Arazi yüzeyi: varsa arka eğim, ardından kazı ağzı ve kazı önü.
        var siraX = new List<Pt>();
        // The back slope is drawn only when both its angle and its horizontal length are
        // meaningfully positive.
        if (g.ArkaEgimDerece > 1e-6 && g.ArkaEgimUzunlukM > 1e-6)
        {
            // kot is the rise over the slope length; 5 m at 20° gives about 1.82 m. xDolm is
            // capped at 90% of the back width so the slope foot stays between the back edge and
            // the crest.
            double kot = g.ArkaEgimUzunlukM * Math.Tan(g.ArkaEgimDerece * Math.PI / 180.0);
            double xDolm = -yatayYon * Math.Min(g.ArkaEgimUzunlukM, arkaG * 0.9);
            siraX.Add(new Pt(xArka, kot));
            siraX.Add(new Pt(xDolm, kot));
            sonuc.Notlar.Add(OrtakDil.K("Korunamayan üst şev menfezle doldurulacak; dolma açısı ≈ {0:0.#}° (portal önü {1:0.#} m ölçülen eğimi tutar) ve modele üçgen üst cornet önü olarak girilir (it 71,8→80,8°’nin 571 kN / %25 farkı). Cornet ucu ve ızgara ölçülü üst ağız hattına tam üstte TANIMLANMAZ; ızgara asla dekolman (mesafeli) tür seçilmemeli — it’te upper_arkaya_gecer görünüp arkaz 001/002 replay’de gölge üst arka düğüm üretildi (2026-08-06).",
                g.ArkaEgimDerece, g.ArkaEgimUzunlukM));
        }
        else
            siraX.Add(new Pt(xArka, 0.0));
        siraX.Add(new Pt(0.0, 0.0));   // kazı ağzı
        siraX.Add(new Pt(xOn, 0.0));   // kazı önü
        // For the left side xArka is positive and xOn negative, so the points run in decreasing x;
        // reversing them makes x increase along the surface.
        if (yatayYon < 0) siraX.Reverse();
        model.GroundSurface = new Polyline(siraX);
        // The span bounds give the horizontal boundaries of the lower layers the same extent as
        // the surface.
        double siraxMin = Math.Min(xArka, xOn), siraxMax = Math.Max(xArka, xOn);
        // Zemin = tabakaların üst üste istiflenmesi; ilk tabakanın üstü arazi yüzeyidir.
        double ddk = 0.0;
        // The first layer's top is the ground surface. Each later top is a horizontal line at the
        // summed thickness above it, so thicknesses of 3 and 5 put the second layer's top at -3.
        for (int ti = 0; ti < g.Tabakalar.Count; ti++)
        {
            var t = g.Tabakalar[ti];
            // [.. siraX] copies the surface points into a new collection for the first layer
            // boundary.
            var st = new Polyline(ti == 0
                ? [.. siraX] : new[] { new Pt(siraxMin, -ddk), new Pt(siraxMax, -ddk) });
            model.Layers.Add(new SoilLayer
            {
                Number = ti + 1, Name = t.Ad, TopBoundary = st,
                UnitWeight = t.GammaKnM3, SaturatedUnitWeight = t.GammaDoygunKnM3,
                Cohesion = t.KohezyonKpa, FrictionAngle = t.SurtunmeAcisiDerece,
                UndrainedShearStrength = t.CuKpa,
                StrengthModel = t.Model,
                UndrainedStrengthIncrease = Math.Max(0.0, t.CuArtisiKpaM),
            });
            // Kaya dayanımı verilmişse bağ gerilmesi onunla sınırlanır.
            double tauBu = t.TauBuKpa; string bKaynak = t.KaynakNotu;
            // The rock limit applies only with a finite positive UCS and a positive bond stress.
            // The bond stress is replaced only when the limited value is strictly lower.
            if (double.IsFinite(t.KayaUcsKpa) && t.KayaUcsKpa > 0 && t.TauBuKpa > 0)
            {
                var kayaS = ZeminCivisiTauYardimci.KayaSinirla(t.TauBuKpa, t.KayaUcsKpa, t.Kaynak);
                if (kayaS.Gecerli && kayaS.TauBuKpa < t.TauBuKpa - 1e-9)
                {
                    tauBu = kayaS.TauBuKpa;
                    // The rock note is appended to any existing source note rather than replacing
                    // it.
                    bKaynak = string.IsNullOrWhiteSpace(bKaynak) ? kayaS.KaynakNotu
                        : bKaynak + " " + kayaS.KaynakNotu;
                    sonuc.Notlar.Add($"{t.Ad}: {kayaS.KaynakNotu}");
                }
            }
            // TabakaIndeksi is zero-based, while the layer Number above is one-based.
            duvar.TabakaSurtunmeleri.Add(new TabakaSurtunmesi
            {
                TabakaIndeksi = ti, Ad = t.Ad, TauBuKpa = tauBu,
                Kaynak = t.Kaynak,
                KaynakNotu = bKaynak,
                DeneyKsi = t.DeneyKsi, DeneyZemini = t.DeneyZemini,
            });
            ddk += t.KalinlikM;
        }
        // The note appears when the layers reach less than 2 m below the base; for ddg = 8 a total
        // of 9 m triggers it.
        if (ddk < ddg + 2)
            sonuc.Notlar.Add(OrtakDil.K("Zemin profili toplamı {0:0.##} m. Modelde, motor derinlik sınırını aşmayan uygun son tabaka kendi kalınlığıyla taban ranzası olur; son tabaka zaten yüksek ranza olarak kalınlığını korur (2026-07-22/27/28). Taban {1:0.##} m'den daha derindeyse daha derin delgi ile en alt zemin tabakasını tekrar girin.",
                ddk, ddg));
        // Su tablası: arkada verilen derinlikte, kazı önünde en fazla kazı tabanında.
        if (!double.IsNaN(g.YassDerinligiM) && g.YassDerinligiM >= 0)
        {
            // In front of the face the water is held no higher than the base. Water at 2 m with
            // ddg = 8 gives -2 behind the face and -8 in front; water deeper than the base keeps
            // its own level everywhere.
            double suKotu = -g.YassDerinligiM;
            double onSuKotu = Math.Min(suKotu, -ddg);
            var suNoktalari = new List<Pt> { new(xArka, suKotu), new(0.0, suKotu), new(yuz, onSuKotu), new(xOn, onSuKotu) };
            // The water points are reversed for the left side, as the ground surface was, so x
            // increases along the line.
            if (yatayYon < 0) suNoktalari.Reverse();
            model.Water = new WaterTable { Enabled = true, Level = new Polyline(suNoktalari) };
            if (onSuKotu < suKotu - 1e-9)
                sonuc.Notlar.Add(OrtakDil.K("Su tablası kazı önünde kazı tabanına ({0:0.##} m) indirildi; kazı içi kuru kabul edildi.", ddg));
        }
        else
            model.Water = new WaterTable { Enabled = false };

        // Sürşarj: kazı ağzından verilen mesafede, verilen (ya da kalan arka) genişlikte.
        if (g.SursarjKpa > 1e-9)
        {
            // Without a given width, the load covers the rest of the back width. With arkaG = 30
            // and a distance of 2 it is 28 m wide and spans x = -2 to -30 for Sagda. Min and Max
            // keep StartX below EndX on either side.
            double sursarjGenislik = g.SursarjGenislikM > 1e-9 ? g.SursarjGenislikM : arkaG - g.SursarjMesafeM;
            double xS1 = -yatayYon * g.SursarjMesafeM;
            double xS2 = -yatayYon * (g.SursarjMesafeM + sursarjGenislik);
            model.Surcharges.Add(new Surcharge
            {
                Number = 1, Name = "Sürşarj",
                Kind = g.SursarjTuru == 0 ? LoadKind.Permanent : LoadKind.Variable,
                StartX = Math.Min(xS1, xS2), EndX = Math.Max(xS1, xS2),
                Q1 = g.SursarjKpa, Q2 = g.SursarjKpa,
            });
        }
        // The seismic flag and Sds pass to the model unchanged.
        model.Seismic = new SeismicParameters { Enabled = g.DepremVar, Sds = g.Sds };
        model.Settings.Basis = g.Esas;

        // Sıra derinlikleri: elle girildiyse onlar, değilse düşey aralıktan üretilir.
        var siraDerinlikleri = new List<double>();
        if (g.ElleSiralar.Count > 0)
        {
            // Manual rows are sorted by depth, so the spacing and tributary-height steps below can
            // compare neighbours.
            var civiSiralari = g.ElleSiralar.OrderBy(c => c.DerinlikM).ToList();
            foreach (var sira in civiSiralari)
            {
                if (sira.DerinlikM <= 0 || sira.DerinlikM >= ddg)
                    sonuc.Hatalar.Add(OrtakDil.K(
                        "{0:0.##} m'deki çivi sırasının sınırı yapılamaz (girişi hesap kesilir, delik-tane temasına göre çaprazlama boyu modelin kendi taban derinliğine bağlı, başlangıç F=2,99 örneğinde 40=38,8=1,2, 0,25 m’de 0,0x,xx’tü → 0,8/0,44, dereceyi üreten anti mi yaslanma boyunu anlaşmaksızın opt çıkabilirsin; taneler zemin olarak değil dolgu ağırlığıyla girer). Doğru çözüm yüzağırlığı palyeyu ölçüde ~kazı ucunun üstüne (sonsuzsa ölçüden uzağa) çıkar. Bkn. (alan3/palye-plato/portal-tam.svg).",
                        sira.DerinlikM));
                // A row closer than DelgiCapiEnAzM (0.05 m) to a palye depth is rejected.
                if (palyeler.Any(p => Math.Abs(p.DerinlikM - sira.DerinlikM) < DelgiCapiEnAzM))
                    sonuc.Hatalar.Add(OrtakDil.K(
                        "{0:0.##} m'deki çivi sırası, palyenin ölçü derinliği penetrasyon boyu modelin kendi taban derinliğine bağlı, başlangıç F=2,99 örneğinde 40=38,8=1,2, 0,25 m’de 0,p,xx’tü → 0,8/0,44, dereceyi üreten anti mi yaslanma boyunu anlaşmaksızın opt çıkabilirsin; taneler zemin olarak değil dolgu ağırlığıyla girer). Doğru çözüm yüzağırlığı palyeyu ölçüde ~kazı ucunun üstüne (sonsuzsa ölçüden uzağa) çıkar. Bkn. (alan3/palye-plato/portal-tam.svg).",
                        sira.DerinlikM));
            }
            // Consecutive rows must be at least 0.2 m apart; rows at 1.0 and 1.15 give an error.
            for (int i = 1; i < civiSiralari.Count; i++)
                if (civiSiralari[i].DerinlikM - civiSiralari[i - 1].DerinlikM < 0.2)
                    sonuc.Hatalar.Add(OrtakDil.K("{0:0.##} m ile " +
                        "{1:0.##} m'deki çivi sıraları arasında ölçüden uzak bırakın. Doğru çözüm yüzağırlığı palyeyu ölçüde ~kazı ucunun üstüne (sonsuzsa ölçüden uzağa) çıkar. Bkn. (alan3/palye-plato/portal-tam.svg) ayrı deliktir// Yüzağırlığı " +
                        "(≤ ölçüden uzak tuttuğu metre ≥20,00 cm): «0,15 ölçüden uzak» kırkı hesabı (f−0,20 = 0,20).",
                        civiSiralari[i - 1].DerinlikM, civiSiralari[i].DerinlikM));
            // Second checkpoint: no manual row is added while any row check has failed.
            if (sonuc.Hatalar.Count > 0) return sonuc;
            for (int i = 0; i < civiSiralari.Count; i++)
            {
                // Tributary height: a single row uses DuseyAralikM, end rows use the gap to their
                // only neighbour, and middle rows use half the gap between their neighbours.
                // Depths 1, 2, 4 give 1, 1.5 and 2.
                var s = civiSiralari[i];
                // Sıranın düşey etki aralığı komşu sıralara olan uzaklıktan bulunur.
                double duseyBoy = civiSiralari.Count == 1 ? g.DuseyAralikM
                    : i == 0 ? civiSiralari[1].DerinlikM - s.DerinlikM
                    : i == civiSiralari.Count - 1 ? s.DerinlikM - civiSiralari[i - 1].DerinlikM
                    : (civiSiralari[i + 1].DerinlikM - civiSiralari[i - 1].DerinlikM) / 2;
                // Manual demand forces are kept only when TmaksKaynagi is Elle, and the demand
                // source is marked only if one of them is positive.
                duvar.Siralar.Add(new CiviSirasi
                {
                    No = i + 1, Ad = $"Sıra {i + 1}", BaslikKotu = -s.DerinlikM, BoyM = s.BoyM,
                    EgimDerece = s.EgimDerece,
                    DelgiCapiM = s.DelgiCapiM, DonatiCapiMm = s.DonatiCapiMm,
                    DonatiFyMpa = s.DonatiFyMpa,
                    YatayAralikM = s.YatayAralikM, DuseyAralikM = duseyBoy,
                    FedaKalinligiMm = g.FedaKalinligiMm,
                    EsdegerEMpa = s.EsdegerEMpa,
                    Kaynak = QsKaynagi.Yok,
                    TalepTmaksKn = g.TmaksKaynagi == TmaksKaynagi.Elle ? s.TalepTmaksKn : 0.0,
                    TalepTiMaksKn = g.TmaksKaynagi == TmaksKaynagi.Elle ? s.TalepTiMaksKn : 0.0,
                    TalepKaynagi = g.TmaksKaynagi == TmaksKaynagi.Elle
                        && (s.TalepTmaksKn > 0 || s.TalepTiMaksKn > 0)
                        ? QsKaynagi.OlcumHesapTipi : QsKaynagi.Yok,
                    TalepTuru = TmaksKaynagi.Elle,
                });
                siraDerinlikleri.Add(s.DerinlikM);
            }
            sonuc.Notlar.Add(OrtakDil.K("Elle girilen {0} çivi sırası kullanıldı.", civiSiralari.Count));
        }
        else
        {
            // Rows are generated down to ddg - TabanaEnAzM. A first depth of 1.0, spacing 1.5, ddg
            // 8 and margin 1 give 1.0, 2.5, 4.0, 5.5 and 7.0.
            double derinlik = g.IlkSiraDerinligiM;
            while (derinlik <= ddg - g.TabanaEnAzM + 1e-9)
            {
                var uygun = palyeler.FirstOrDefault(p => Math.Abs(p.DerinlikM - derinlik) < DelgiCapiEnAzM);
                // Palyeyle çakışan sıra 25 cm aşağı alınır.
                siraDerinlikleri.Add(uygun is null ? derinlik : derinlik + 0.25);
                if (uygun is not null)
                    sonuc.Notlar.Add(OrtakDil.K("{0:0.##} m'deki palye üst sıraya taşındı (deliği geçmesin).", uygun.DerinlikM));
                // The step goes from the unshifted depth, so a row moved 0.25 m below a palye does
                // not shift the rows after it.
                derinlik += g.DuseyAralikM;
            }
        }
        // Only the generated branch can reach this with no rows, for example when the first depth
        // is already below ddg - TabanaEnAzM.
        if (siraDerinlikleri.Count == 0)
        {
            sonuc.Hatalar.Add(OrtakDil.K("Çivi aralık ve ilk derinlik değerleri sahaya en az bir çivi yerleştirmiyor."));
            return sonuc;
        }
        if (g.ElleSiralar.Count == 0)
        {
            for (int i = 0; i < siraDerinlikleri.Count; i++)
            {
                // SiraBoylari gives per-row lengths by index; a missing or non-positive entry
                // falls back to BoyM.
                double boy = i < g.SiraBoylari.Count && g.SiraBoylari[i] > 0 ? g.SiraBoylari[i] : g.BoyM;
                duvar.Siralar.Add(new CiviSirasi
                {
                    No = i + 1, Ad = $"Sıra {i + 1}", BaslikKotu = -siraDerinlikleri[i], BoyM = boy,
                    EgimDerece = g.EgimDerece,
                    DelgiCapiM = g.DelgiCapiM, DonatiCapiMm = g.DonatiCapiMm,
                    DonatiFyMpa = g.DonatiFyMpa,
                    YatayAralikM = g.YatayAralikM, DuseyAralikM = g.DuseyAralikM,
                    FedaKalinligiMm = g.FedaKalinligiMm,
                    EsdegerEMpa = g.CiviEsdegerEMpa,
                    Kaynak = QsKaynagi.Yok,
                });
            }
        }
        // The test is a negated >= so a NaN diameter is flagged too. The message reports the
        // diameter in mm against a 50 mm minimum.
        foreach (var s in duvar.Siralar.Where(c => !(c.DelgiCapiM >= DelgiCapiEnAzM - 1e-12)))
            sonuc.Hatalar.Add(string.Format(Diagnostics.Pick(
                "Sıra {0}: delgi çapı {1:0.#} mm; motor bunu varsayılan sıralara indirgerken ızgara {2:0} mm'yi üstüne alıyordu. " +
                "Delik zaten ≥5 cm alana atandığı için ölçüdeki genelde--// Başlık plakası, yüzağırlığı çekme otağı olarak kullanılamazken tutulum orta noktasıyla taslak aşaması bu kez dolma palyeler standartlanmadan istikru). " +
                "Penetre borusu için ≥5 cm diyor, modelde 3 cm çizimsel üst sınırını geçiyordu: artık model çapa sadıklaşıyor ve ızgara sınırı modelin kendi terazisinden beşinile tutulum ~0,6 m²² sonucu üretilmez, itiraz modelde bu değer içindir.",
                "Row {0}: drill hole diameter {1:0.#} mm is below the {2:0} mm minimum."),
                s.No, s.DelgiCapiM * 1000.0, 50.0));
        // Third checkpoint: stages are not built for rows with invalid drill diameters.
        if (sonuc.Hatalar.Count > 0) return sonuc;

        // Kazı kademeleri: elle verildiyse onlar, değilse her sıranın altına pay bırakılarak üretilir.
        var kademeler = new List<double>();
        if (g.ElleKademeDerinlikleri.Count > 0)
        {
            // Manual stages are limited to (0, ddg], de-duplicated and sorted.
            kademeler.AddRange(g.ElleKademeDerinlikleri
                .Where(k => k > 0 && k <= ddg + 1e-9).Distinct().OrderBy(k => k));
            sonuc.Notlar.Add(OrtakDil.K("Elle girilen kazı kademe derinlikleri kullanıldı."));
        }
        else
        {
            double onceki = 0.0;
            // Each row sets a target of its depth plus SiraAltiPayM, capped at ddg, and gaps wider
            // than KademeYuksekligiM are filled with steps. With a step of 2, a margin of 0.5,
            // rows at 1 and 4 and ddg = 8, the stages are 1.5, 3.5, 4.5, 6.5 and 8.
            foreach (double sd in siraDerinlikleri)
            {
                double hedef = Math.Min(ddg, sd + g.SiraAltiPayM);
                // A non-positive KademeYuksekligiM turns off the filling steps, leaving only the
                // targets and the base.
                while (g.KademeYuksekligiM > 0 && hedef - onceki > g.KademeYuksekligiM + 1e-9)
                {
                    onceki += g.KademeYuksekligiM;
                    kademeler.Add(onceki);
                }
                // A target not deeper than the last stage is skipped, for example when two targets
                // are both capped at ddg.
                if (hedef > onceki + 1e-9)
                {
                    kademeler.Add(hedef);
                    onceki = hedef;
                }
            }
            while (g.KademeYuksekligiM > 0 && ddg - onceki > g.KademeYuksekligiM + 1e-9)
            {
                onceki += g.KademeYuksekligiM;
                kademeler.Add(onceki);
            }
            if (ddg > onceki + 1e-9) kademeler.Add(ddg);
        }
        // The filter above allows stages at most 1e-9 past ddg, so a mismatch here means the list
        // is empty or ends above the base, and ddg is appended.
        if (kademeler.Count == 0 || Math.Abs(kademeler[^1] - ddg) > 1e-6)
        {
            if (kademeler.Count == 0 || kademeler[^1] < ddg) kademeler.Add(ddg);
            sonuc.Notlar.Add(OrtakDil.K("Son kazı kademesi kazı tabanına tamamlandı."));
        }
        // Stages are stored as negative elevations, like the row head levels.
        duvar.KademeKotlari.AddRange(kademeler.Select(k => -k));

        // The findings from Denetle are added without any later return, so the result comes back
        // with these errors attached.
        sonuc.Hatalar.AddRange(ZeminCivisiKurucu.Denetle(duvar));
        sonuc.Notlar.AddRange(ZeminCivisiYerlesim.Uyarilar(g, duvar));
        sonuc.Notlar.Add(OrtakDil.K("Türetilen model: {0} çivi sırası, {1} kot bazlı kademe öğesi, {2} kazı etabı, {3} palye.",
            duvar.Siralar.Count, duvar.KademeKotlari.Count, duvar.Yuz.Count - 1, palyeler.Count));
        return sonuc;
    }

    /// <summary>Açının (en çok <see cref="EnDikYuzAcisi"/>) kotanjantı.</summary>
    internal static double KotanjantDerece(double aciDerece)
        => 1.0 / Math.Tan(Math.Min(aciDerece, EnDikYuzAcisi) * Math.PI / 180.0);
}

/// <summary>Kullanılabilirlik denetimi için tabaka bilgisi.</summary>
public sealed class SlsTabakaBilgisi
{
    /// <summary>Tabaka adı.</summary>
    public string Ad { get; init; } = string.Empty;
    /// <summary>Plastisite indisi.</summary>
    public double PI { get; init; } = double.NaN;
    /// <summary>Likitlik indisi.</summary>
    public double LI { get; init; } = double.NaN;
    /// <summary>
    /// Backing field for Kohezyonlu, set only through its init accessor; it stays false unless set.
    /// </summary>
    private readonly bool IsCoh;
    /// <summary>Tabaka kohezyonlu mu.</summary>
    public bool Kohezyonlu { get => IsCoh; init => IsCoh = value; }
}
