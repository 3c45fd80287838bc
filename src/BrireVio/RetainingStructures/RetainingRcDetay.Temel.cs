/*
 * Designs every concrete member face of an RC wall, or the base of a stone wall on a concrete
 * base, from one analysis run and its factored combinations. It returns the elements, a summary
 * and explanatory notes. Each member is sampled at stations, and the per-station envelope keeps
 * the combination with the largest positive factored moment. RetainingRcDesign.Kesit turns moment
 * and shear into steel, and faces without tension get a minimum-steel design. The local functions
 * at the end capture b, hPlak, gBeton, onKolonQ and kolonH and supply net loads to KonsolZarfi.
 * qTopukNet is set by the heel-slab block and read later for the rear buttress hanger steel.
 */
using QuadeLin.Ortak;
namespace BrireVio.RetainingStructures;

public static partial class RetainingRcDetay
{
    /// <summary>
    /// Betonarme duvarın (ya da beton temelli taş duvarın) elemanlarını — gövde, gövde paneli, burun, topuk, taban plağı,
    /// anahtar, yük azaltma döşemesi ve payandalar — bilançodaki kombinasyonlardan ayrıntılı boyutlandırır.
    /// </summary>
    public static RcDetaySonucu Hesapla(RetainingWallAlternative wall, RetainingModuleSettings settings)
    {
        // All later design uses the material values that MalzemeIle gives for this wall.
        settings = settings.MalzemeIle(wall);
        var notlar = new List<string>();
        var liste = new List<RcElemanDetay>();
        // A stone wall qualifies only with a concrete base whose BetonTemelDonatisiz flag is
        // false. Its stem, relief slab and buttresses are then skipped, and only base members are
        // designed.
        var betonTemelliTas = wall.WallType == RetainingWallType.Stone && wall.HasConcreteBase && !wall.BetonTemelDonatisiz;
        if (wall.WallType != RetainingWallType.ReinforcedConcrete && !betonTemelliTas)
        {
            return new RcDetaySonucu(false, "Ayrıntılı betonarme yalnız betonarme duvarda ya da beton temelli taş duvarda yapılır.", liste, notlar);
        }

        // At-rest pressure applies only to RC stems. The flag is set on the cloned settings that
        // every later call receives, so the sampled section forces use K0.
        if (settings.GovdeTasarimiK0 && wall.WallType == RetainingWallType.ReinforcedConcrete)
        {
            settings = settings.Clone();
            settings.K0HesapModu = true;
            notlar.Add("Kesit kuvvetleri SÜKÛNET basıncı K0=(1−sinφ)·OCR^sinφ ile; stabilite tahkikleri Ka ile.");
        }

        // Every sampling loop below reads forces through these combinations' own wall, settings,
        // state and result.
        var sonuclar = RetainingAnalysisService.AnalyzeAll(wall, settings, true);
        var komb = RetainingKombinasyon.Olustur(wall, settings, sonuclar);
        var hDuvar = Math.Max(0.1, wall.Height);
        var tabanDer = RetainingGeometry.TemelTabanDerinligi(wall);
        var b = RetainingGeometry.BaseWidthFromPolygon(wall);
        // The retained surface depth is kept between 0 and 0.1 m above the wall bottom.
        var zUst = Math.Clamp(wall.RetainedSurfaceDepth, 0, Math.Max(0, hDuvar - 0.1));
        var pas = Math.Clamp(settings.PasPayi, 0.025, 0.1);
        var gBeton = settings.ConcreteUnitWeight;
        notlar.Add(OrtakDil.K("Bu ekran HESAP ÜRETMEZ: itki ve taban basıncı bilançodakiyle AYNI kaynaktan (KesitItkisi ve q(x)) okunur, yalnız eleman boyunca örneklenir."));
        notlar.Add(RetainingKombinasyon.Tanim(settings));
        if (wall.WallType == RetainingWallType.ReinforcedConcrete)
        {
            notlar.Add(OrtakDil.K(RetainingRcDesign.RcKhWNotu(settings)));
        }

        notlar.Add(OrtakDil.K("Çekme doğmayan yüz DONATISIZ kalmaz: TS500 minimumu (ρmin = 0,8·fctd/fyd) ve rötre/sıcaklık donatısı KONSTRÜKTİF olarak konur. Tablo ikisini ayırt eder."));
        // Buttress handling applies only to RC walls. Otherwise aralik stays 0, which makes every
        // panel term zero.
        var payandali = wall.WallType == RetainingWallType.ReinforcedConcrete && (wall.HasRearButtress || wall.HasFrontButtress);
        var aralik = payandali ? RetainingGeometry.PayandaPanelAraligi(wall) : 0.0;
        var zTaban = 0.0;

        if (wall.WallType == RetainingWallType.ReinforcedConcrete)
        {
            // zTaban is the depth of the base slab top below the wall top, which is the stem's
            // cantilever length. For example, height 4 m and base 0.5 m give 3.5 m; the clamps
            // keep it at least 0.3 m.
            var hPlakG = Math.Clamp(wall.BaseThickness, 0.2, Math.Max(0.3, hDuvar - 0.3));
            zTaban = Math.Max(0.3, hDuvar - hPlakG);
            var c2 = Math.Max(0.2, wall.StemThicknessBottom);
            // Effective depth of the stem at its base: bottom thickness minus cover minus 0.01 m.
            var dG = c2 - pas - 0.01;
            var diy = new List<RcDiyagramNokta>();
            double enM = 0, enV = 0;
            var enAd = "";
            // Anchors are read from the first analysis result; with no results null is passed.
            var ankrajlar = RetainingRcDesign.GovdeAnkrajlari(wall, sonuclar.Count > 0 ? sonuclar[0] : null);
            double onM = 0, onV = 0, onZ = 0, onN = 0;
            var onAd = "";
            // Panel pressure at the slab top gives the fallback continuous-slab values. For
            // example, p 3 and s 3 give M = 2.7 and V = 5.4.
            var pPanel = payandali ? RetainingRcDesign.PayandaTabanBasinci(komb, zTaban, out _) : 0.0;
            var mPanel = pPanel * aralik * aralik / 10.0;
            var vPanel = 0.6 * pPanel * aralik;
            // When the EM-27 plate coefficients apply, the top and bottom pressures of the
            // trapezoidal load are read once before the loop.
            var plak = payandali && RetainingRcDesign.PayandaPlakUygun(aralik, zTaban);
            double pUst = 0, pAlt = 0;
            if (plak)
            {
                (pUst, pAlt) = RetainingRcDesign.PayandaPlakBasinclari(komb, zTaban);
            }

            if (payandali)
            {
                notlar.Add(OrtakDil.K("Payandalı duvar: gövde paneli altı taban plağına, yanları payandalara ankastre, üstü serbest İKİ DOĞRULTULU PLAK olarak hesaplanır (USBR EM-27 Durum 1, ν=0,2; yamuk yük = üniform + üçgen). Yatay mesnet/açıklık ve düşey ankastre momenti plak katsayılarından, konsol değeriyle sınırlanarak alınır; a/b kapsam dışında ise eski kural (M = p·s²/10, V = 0,6·p·s) uygulanır. Yük aynı anda hem konsol hem payanda taşıyor sayılmaz (çift sayım yok)."));
            }

            // Shear ratio from the plate solution, or 1 under the fallback rule.
            var kesmeOrani = plak ? RetainingRcDesign.PlakKesmeOrani(pUst, pAlt, aralik, zTaban) : 1.0;
            double em27M = 0, em27V = 0, em27Z = 0;
            // The stations include the anchor depths, so anchored sections are checked exactly at
            // each anchor.
            foreach (var z in RetainingRcDesign.GovdeKotlari(zTaban, 40, 0, ankrajlar))
            {
                double v = 0, mo = 0;
                double vAnk = double.NaN, mAnk = double.NaN;
                double vAnkMax = 0;
                foreach (var kb in komb)
                {
                    var (vi, mi) = RetainingAnalysisService.KesitItkisi(kb.Wall, kb.Ayar, kb.Durum, z);
                    var gama = kb.Gama;
                    if (mi * gama > mo)
                    {
                        mo = mi * gama;
                        v = vi * gama;
                        // The combination name is taken only at the slab-top station.
                        if (Math.Abs(z - zTaban) < 1e-9)
                        {
                            enAd = kb.Ad;
                        }
                    }

                    // Anchored stage: the largest absolute moment and its shear go to the anchored
                    // diagram, and the largest absolute shear goes to vAnkMax. The most negative
                    // moment, meaning front-face tension, is kept with its depth, shear, axial
                    // force and name in the on* values.
                    if (ankrajlar.Count != 0)
                    {
                        var (va, ma, na) = RetainingRcDesign.AnkrajliKesit(ankrajlar, z, vi, mi);
                        var vag = va * gama;
                        var mag = ma * gama;
                        if (double.IsNaN(mAnk) || Math.Abs(mag) > Math.Abs(mAnk))
                        {
                            mAnk = mag;
                            vAnk = vag;
                        }

                        vAnkMax = Math.Max(vAnkMax, Math.Abs(vag));
                        if (-mag > onM)
                        {
                            onM = -mag;
                            onV = Math.Abs(vag);
                            onZ = z;
                            onN = na;
                            onAd = kb.Ad;
                        }
                    }
                }

                if (payandali)
                {
                    // For buttressed walls the cantilever moment is capped by the EM-27 vertical
                    // envelope, or taken from PayandaliDuseyMoment when the plate rule does not
                    // apply. The ratio (zTaban − z)/zTaban is 0 at the slab top and 1 at the wall
                    // top.
                    mo = plak
                        ? Math.Min(mo, RetainingEm27Plak.DuseyZarf((zTaban - z) / zTaban, aralik, zTaban, pUst, pAlt))
                        : RetainingRcDesign.PayandaliDuseyMoment(mo, mPanel, aralik, zTaban, z);
                    // Shear is scaled by the plate ratio and capped at the panel shear 0.6·p·s.
                    v = Math.Min(v * kesmeOrani, vPanel);
                    vAnkMax = Math.Min(vAnkMax * kesmeOrani, vPanel);
                    if (plak)
                    {
                        // The EM-27 front-face moment is tracked separately, together with the
                        // larger shear at that station.
                        var mOn = RetainingEm27Plak.DuseyOnYuzZarf((zTaban - z) / zTaban, aralik, zTaban, pUst, pAlt);
                        if (mOn > em27M)
                        {
                            em27M = mOn;
                            em27V = Math.Max(v, vAnkMax);
                            em27Z = z;
                        }
                    }
                }

                // Diagram shear is the larger of the cantilever and anchored shears. Anchored
                // ordinates stay NaN when there are no anchors.
                diy.Add(new RcDiyagramNokta(z, Math.Max(v, vAnkMax), mo)
                {
                    VAnkrajli = vAnk,
                    MAnkrajli = mAnk,
                    AnkrajKotu = ankrajlar.Any(a => Math.Abs(a.DerinlikM - z) < 0.001),
                });
                // The back-face design uses the station with the largest moment and that station's
                // shear.
                if (mo > enM)
                {
                    enM = mo;
                    enV = v;
                }
            }

            var arka = RetainingRcDesign.Kesit("Gövde — ARKA yüz", enAd, enM, enV, 1, dG, settings,
                "Zemin itkisi gövdeyi öne iter; ÇEKME ARKA (zemin) yüzdedir. Ana düşey donatı buradadır.", false, 0, 0);
            // EM-27 front tension replaces the anchored reverse moment only when it is larger, and
            // it carries no axial force.
            var em27On = plak && em27M > onM && em27M > 1e-6;
            if (em27On)
            {
                onM = em27M;
                onV = em27V;
                onZ = em27Z;
                onN = 0;
                onAd = "EM-27";
            }

            var onCekme = onM > 1e-6;
            // Front thickness is taken at the governing depth; without front tension the bottom
            // thickness is used.
            var onKalinlik = onCekme ? RetainingRcDesign.GovdeKalinligi(wall, onZ, zTaban) : c2;
            // A front face in tension gets a full design with the axial force and local thickness;
            // otherwise it gets a minimum-steel design with zero forces.
            var onYuz = onCekme
                ? RetainingRcDesign.Kesit("Gövde — ÖN yüz", onAd, onM, onV, 1, onKalinlik - pas - 0.01, settings,
                    em27On
                        ? OrtakDil.Sec(FormattableString.Invariant($"EM-27 plak: orta yüksekliklerde düşey moment işaret değiştirir, ön yüzde çekme doğar (z = {onZ:0.00} m)."),
                            FormattableString.Invariant($"EM-27 plate: at mid-heights the vertical moment changes sign and tension develops on the front face (z = {onZ:0.00} m)."))
                        : OrtakDil.Sec(FormattableString.Invariant($"Aktif ankraj ön yüzde ters moment doğuruyor (z = {onZ:0.00} m, ankrajlı evre); N = {onN:0.00} t/m."),
                            FormattableString.Invariant($"The active anchor causes a reverse moment on the front face (z = {onZ:0.00} m, anchored stage); N = {onN:0.00} t/m.")),
                    false, onN, onKalinlik)
                : RetainingRcDesign.Kesit("Gövde — ÖN yüz", enAd, 0, 0, 1, dG, settings, "Konsol gövdede ön yüzde çekme doğmaz.", true, 0, 0);
            liste.Add(new RcElemanDetay("GÖVDE", "DÜŞEY (z)", enAd, zTaban, c2, dG, diy,
            [
                new RcYuzTasarim("ARKA (zemin) yüz", "ANA DONATI", arka, "M(z) zarfı ARKA yüzde çekme üretir — düşey ana donatı."),
                onCekme
                    ? new RcYuzTasarim("ÖN (hava) yüz", "ANA DONATI", onYuz, OrtakDil.Sec(
                        em27On ? "Plak etkisinde (EM-27) orta yüksekliklerde ön yüzde düşey çekme doğuyor; ön düşey donatı (P1) hesapla boyutlanır." : "Aktif ankrajlı evrede ön yüzde ters moment doğuyor; ön düşey donatı (P1) hesapla boyutlanır.",
                        em27On ? "Under plate action (EM-27) vertical tension develops on the front face at mid-heights; the front vertical bars (P1) are designed." : "In the anchored stage a reverse moment develops on the front face; the front vertical bars (P1) are designed."))
                    : new RcYuzTasarim("ÖN (hava) yüz", "KONSTRÜKTİF (As,min)", onYuz, "Konsol gövdede ön yüzde çekme doğmaz; As,min ve rötre donatısı konur. Ön yüzde sürşarj/pasif kaynaklı ters moment doğarsa bu satır ANA'ya döner."),
            ], FormattableString.Invariant($"Gövde alt kesiti c2={c2:0.00} m, d={dG:0.000} m. Diyagram plak ÜSTÜNDEN duvar tepesine kadar; z=0 tepe, z={zTaban:0.00} m plak üstü.")));

            if (payandali)
            {
                var diyP = new List<RcDiyagramNokta>();
                double pM = 0, pV = 0;
                var pAd = "";
                // The panel can be split into 1 to 3 height zones, each with its own support and
                // span design.
                var bolge = Math.Clamp(settings.YatayKademeSayisi, 1, 3);
                var bMesM = new double[bolge];
                var bMesV = new double[bolge];
                var bAcM = new double[bolge];
                var bAcV = new double[bolge];
                var plakP = RetainingRcDesign.PayandaPlakUygun(aralik, zTaban);
                double pUstP = 0, pAltP = 0;
                if (plakP)
                {
                    (pUstP, pAltP) = RetainingRcDesign.PayandaPlakBasinclari(komb, zTaban);
                }

                double acikMax = 0;
                // Stations start at hb = 1, so z is always positive and the difference step below
                // is never zero.
                for (var hb = 1; hb <= 40; hb++)
                {
                    var z = zTaban * hb / 40.0;
                    double p = 0;
                    foreach (var kb in komb)
                    {
                        // Pressure intensity is the shear increase over the last 0.1 m, or over z
                        // if smaller, then factored and enveloped. Example: shear 2.0 at z and 1.7
                        // at z − 0.1 gives p = 3.0.
                        var dp = (RetainingAnalysisService.KesitItkisi(kb.Wall, kb.Ayar, kb.Durum, z).Item1 -
                                  RetainingAnalysisService.KesitItkisi(kb.Wall, kb.Ayar, kb.Durum, Math.Max(0, z - 0.1)).Item1) /
                                 Math.Max(1e-6, Math.Min(0.1, z));
                        dp *= kb.Gama;
                        if (dp > p)
                        {
                            p = dp;
                            if (hb == 40)
                            {
                                pAd = kb.Ad;
                            }
                        }
                    }

                    // Continuous-slab rule M = p·s²/10 and V = 0.6·p·s. With plate coefficients
                    // both are replaced by EM-27 support values, and the largest span moment is
                    // kept.
                    var mm = p * aralik * aralik / 10.0;
                    var vv = 0.6 * p * aralik;
                    if (plakP)
                    {
                        var oran = (zTaban - z) / zTaban;
                        mm = RetainingEm27Plak.YatayMesnet(oran, aralik, zTaban, pUstP, pAltP);
                        vv = RetainingEm27Plak.YatayKesme(oran, aralik, zTaban, pUstP, pAltP);
                        acikMax = Math.Max(acikMax, RetainingEm27Plak.YatayAciklik(oran, aralik, zTaban, pUstP, pAltP));
                    }

                    diyP.Add(new RcDiyagramNokta(z, vv, mm));
                    if (mm > pM)
                    {
                        pM = mm;
                        pV = vv;
                    }

                    // The zone index counts from the slab top, since (zTaban − z)/zTaban is 0 at
                    // the bottom. Example: zTaban 3 and 3 zones put z 2.9 at 0.1, zone 0, and z
                    // 0.075 at 2.925, zone 2. Math.Min keeps the index below the zone count.
                    var ib = Math.Min(bolge - 1, (int)Math.Floor((zTaban - z) / Math.Max(1e-9, zTaban) * bolge + 1e-9));
                    if (mm > bMesM[ib])
                    {
                        bMesM[ib] = mm;
                        bMesV[ib] = vv;
                    }

                    // Span moment is the EM-27 span value or 0.8 times the support moment; span
                    // shear is half the support shear.
                    var ac = plakP ? RetainingEm27Plak.YatayAciklik((zTaban - z) / zTaban, aralik, zTaban, pUstP, pAltP) : mm * 0.8;
                    if (ac > bAcM[ib])
                    {
                        bAcM[ib] = ac;
                        bAcV[ib] = vv * 0.5;
                    }
                }

                // A single zone uses the overall peak support moment with its shear. Its span
                // value is the EM-27 span maximum or 0.8 of the support moment.
                var mesnet = RetainingRcDesign.Kesit("Panel — payanda hizası (mesnet)", pAd, pM, pV, 1, dG, settings,
                    "Sürekli döşeme mesnedi: ÇEKME ARKA yüzde (payandaya bakan yüz).", false, 0, 0);
                var acik = RetainingRcDesign.Kesit("Panel — açıklık ortası", pAd, plakP ? acikMax : pM * 0.8, pV * 0.5, 1, dG, settings,
                    "Açıklık momenti: ÇEKME ÖN yüzde.", false, 0, 0);
                var yuzler = new List<RcYuzTasarim>
                {
                    new RcYuzTasarim("ARKA yüz (mesnet)", "ANA DONATI", mesnet,
                        plakP ? "EM-27 plak: payanda yüzü (mesnet) momenti; yatay donatı ARKA yüzde." : "M = p·s²/10 mesnet momenti; yatay donatı ARKA yüzde."),
                    new RcYuzTasarim("ÖN yüz (açıklık)", "ANA DONATI", acik,
                        plakP ? "EM-27 plak: panel ortası (açıklık) momenti ÖN yüzde çekme üretir; yatay donatı ÖN yüzde." : "Açıklık momenti (~0,8·mesnet) ÖN yüzde çekme üretir; yatay donatı ÖN yüzde."),
                };
                // With more than one zone the single pair is discarded, and each zone gets its own
                // support and span faces with its height range measured from the slab top.
                if (bolge > 1)
                {
                    yuzler.Clear();
                    var bolgeBoyu = zTaban / bolge;
                    for (var bi = 0; bi < bolge; bi++)
                    {
                        var ek = bi == 0 ? "" : FormattableString.Invariant($" — bölge {bi + 1}");
                        var aciklama = FormattableString.Invariant($"bölge {bi + 1}/{bolge}: gövde tabanından {bi * bolgeBoyu:0.00}–{(bi + 1) * bolgeBoyu:0.00} m");
                        var bMes = RetainingRcDesign.Kesit(FormattableString.Invariant($"Panel — payanda hizası (mesnet), bölge {bi + 1}"), pAd, bMesM[bi], bMesV[bi], 1, dG, settings,
                            "Sürekli döşeme mesnedi: ÇEKME ARKA yüzde (payandaya bakan yüz); " + aciklama + ".", false, 0, 0);
                        var bAc = RetainingRcDesign.Kesit(FormattableString.Invariant($"Panel — açıklık ortası, bölge {bi + 1}"), pAd, bAcM[bi], bAcV[bi], 1, dG, settings,
                            "Açıklık momenti: ÇEKME ÖN yüzde; " + aciklama + ".", false, 0, 0);
                        yuzler.Add(new RcYuzTasarim("ARKA yüz (mesnet)" + ek, "ANA DONATI", bMes, "Yatay donatı ARKA yüzde — " + aciklama + ".", bi * bolgeBoyu, (bi + 1) * bolgeBoyu));
                        yuzler.Add(new RcYuzTasarim("ÖN yüz (açıklık)" + ek, "ANA DONATI", bAc, "Yatay donatı ÖN yüzde — " + aciklama + ".", bi * bolgeBoyu, (bi + 1) * bolgeBoyu));
                    }
                }

                liste.Add(new RcElemanDetay("GÖVDE PANELİ", "YATAY-Y (payandalar arası)", pAd, zTaban, c2, dG, diyP, yuzler.ToArray(),
                    plakP
                        ? FormattableString.Invariant($"Payanda aks aralığı s={aralik:0.00} m, a/b={aralik / 2 / zTaban:0.00}. Panel iki doğrultulu plak (EM-27 Durum 1): p_üst={pUstP:0.00}, p_alt={pAltP:0.00} t/m²; V=Rx·p·b (EM-27 kenar reaksiyonu).")
                        : FormattableString.Invariant($"Payanda aks aralığı s={aralik:0.00} m. Panel YATAY çalışır: M=p·s²/10, V=0,6·p·s.")));
            }
            else
            {
                // A cantilever stem gets only distribution steel horizontally, so no diagram is
                // given.
                var dag = RetainingRcDesign.Kesit("Gövde — yatay dağıtma", "—", 0, 0, 1, dG, settings, "Konsol gövdede yatay yön taşıyıcı değildir.", true, 0, 0);
                liste.Add(new RcElemanDetay("GÖVDE", "YATAY-Y (duvar boyunca)", "—", zTaban, c2, dG, [],
                [
                    new RcYuzTasarim("ARKA yüz", "DAĞITMA", dag, "Rötre/sıcaklık ve dağıtma donatısı."),
                    new RcYuzTasarim("ÖN yüz", "DAĞITMA", dag, "Rötre/sıcaklık ve dağıtma donatısı."),
                ], "Konsol duvarda gövde YALNIZ düşeyde çalışır; yatay doğrultuda kesit tesiri YOKTUR. Yatay donatı taşıyıcı değil, dağıtma/rötre donatısıdır — bu yüzden diyagram da yoktur."));
            }
        }

        var qTopukNet = 0.0;
        double toeExt, xArka, hPlak;
        // For a stone wall the toe and heel projections come from the concrete base, and the heel
        // section sits at b minus the heel projection.
        if (betonTemelliTas)
        {
            toeExt = Math.Max(0, wall.ConcreteBaseToeExt);
            xArka = b - Math.Max(0, wall.ConcreteBaseHeelExt);
            hPlak = Math.Clamp(wall.ConcreteBaseThickness, 0.2, 2.0);
        }
        else
        {
            // For an RC wall the heel section sits at the back of the stem bottom, capped at b.
            toeExt = Math.Max(0, wall.ToeWidth);
            xArka = Math.Min(b, wall.ToeWidth + Math.Max(0.2, wall.StemThicknessBottom));
            hPlak = Math.Clamp(wall.BaseThickness, 0.2, 2.0);
        }

        // Burun (ön pabuç): taban basıncı ve taban altı su basıncı YUKARI, plak öz ağırlığı + burun üstü zemin AŞAĞI.
        var qSonsuz = wall.Surcharges.Where(x => x.Type == RetainingLoadType.Infinite).Sum(x => Math.Max(0, x.Value));
        // Soil column above the heel, from the retained surface down to the slab top, never
        // negative.
        var kolonH = Math.Max(0, tabanDer - hPlak - zUst);
        var gOrt = OrtGama(wall, zUst, tabanDer - hPlak, settings);
        var onKolonQ = 0.0;
        // Soil over the toe is added only when this setting is on, using the passive-side profile
        // and the front water level.
        if (settings.BurunUstuZeminDahil)
        {
            var onK = RetainingGeometry.PassiveSurfaceDepth(wall);
            var onH = Math.Max(0, tabanDer - hPlak - onK);
            if (onH > 1e-6)
            {
                onKolonQ = onH * OrtGama(wall, onK, tabanDer - hPlak, settings,
                    wall.PassiveSoils.Count > 0 ? wall.PassiveSoils : wall.Soils, on: true);
            }
        }

        // The slope wedge rise and the surcharge origin are 0 for a stone wall. yukKoku is the
        // distance from the polygon's leftmost point to the retained face, where strip, line and
        // point surcharge distances start.
        var kamaDh = betonTemelliTas ? 0.0 : RetainingGeometry.SanalDuzlemYukselmesi(wall);
        var yukKoku = betonTemelliTas || wall.WallPolygon.Count == 0
            ? 0.0
            : RetainingGeometry.RetainedFaceX(wall) - wall.WallPolygon.Min(pt => pt.X);
        // Toes of 0.02 m or less get no design. Toe x runs from the toe tip, which is also the
        // global x of the base pressure functions. The net load is positive upward, so tension is
        // on the bottom face.
        if (toeExt > 0.02)
        {
            var (diyB, mB, vB, adB) = KonsolZarfi(toeExt, 40, komb, BurunNetYuk);
            // With a front buttress the toe envelope is rescaled as a slab fixed to the
            // buttresses.
            if (!betonTemelliTas && wall.HasFrontButtress)
            {
                (diyB, mB, vB) = PayandaliKonsol(diyB, mB, vB, toeExt, Math.Max(0.5, wall.FrontButtressSpacing));
            }

            liste.Add(new RcElemanDetay("BURUN (ön pabuç a1)", "YATAY-X (kesit doğrultusu)", adB, toeExt, hPlak, hPlak - pas - 0.01, diyB,
            [
                new RcYuzTasarim("ALT yüz", "ANA DONATI", RetainingRcDesign.Kesit("Burun — ALT yüz", adB, mB, vB, 1, hPlak - pas - 0.01, settings,
                    "Taban basıncı plağı YUKARI iter; ÇEKME ALT yüzdedir."), "Konsol ankastresi gövde yüzünde; çekme ALTTA."),
                new RcYuzTasarim("ÜST yüz", "KONSTRÜKTİF (As,min)", RetainingRcDesign.Kesit("Burun — ÜST yüz", adB, 0, 0, 1, hPlak - pas - 0.01, settings,
                    "Burunda üst yüzde çekme doğmaz.", true), onKolonQ > 1e-9 ? "Çekme yok; As,min + rötre." : "Çekme yok; As,min + rötre. Plak üstündeki örtü İHMAL edilmiştir (ayar kapalı)."),
            ], "Konsol boyu a1=" + toeExt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " m, h=" + hPlak.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) +
               " m. s=0 burun ucu, s=" + toeExt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " m gövde yüzü." +
               (onKolonQ > 1e-9 ? " Net yük = q(x) − plak öz ağırlığı − burun üstü zemin (" + onKolonQ.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " t/m²)." : " Net yük = q(x) − plak öz ağırlığı.") +
               OrtakDil.Sec(" Yukarı yüke taban altı su basıncı u(x) eklenmiştir (su yoksa 0).", " Pore pressure under the base u(x) is added to the upward load (0 without water).")));
        }

        // Topuk (arka pabuç): aşağı yük = zemin kolonu + sürşarj + plak + eğim kaması; yukarı = taban basıncı + su basıncı.
        var lArka = b - xArka;
        if (lArka > 0.02)
        {
            // Heel x runs from the heel tip, and TopukNetYuk converts it to global b − x. It adds
            // the factored soil column, the wedge (full Δh at the tip, 0 at the stem), slab weight
            // and surcharges, then subtracts base pressure and uplift, so a positive net load
            // gives top-face tension. TopukTekilYukleri adds the concentrated loads.
            var (diyA, mA, vA, adA) = KonsolZarfi(lArka, 40, komb, TopukNetYuk, TopukTekilYukleri);
            if (!betonTemelliTas && wall.HasRearButtress)
            {
                (diyA, mA, vA) = PayandaliKonsol(diyA, mA, vA, lArka, Math.Max(0.5, wall.RearButtressSpacing));
            }

            liste.Add(new RcElemanDetay("TOPUK (arka pabuç a2)", "YATAY-X (kesit doğrultusu)", adA, lArka, hPlak, hPlak - pas - 0.01, diyA,
            [
                new RcYuzTasarim("ÜST yüz", "ANA DONATI", RetainingRcDesign.Kesit("Topuk — ÜST yüz", adA, mA, vA, 1, hPlak - pas - 0.01, settings,
                    "Zemin kolonu + sürşarj plağı AŞAĞI bastırır; ÇEKME ÜST yüzdedir."), "Konsol ankastresi gövde arka yüzünde; çekme ÜSTTE."),
                new RcYuzTasarim("ALT yüz", "KONSTRÜKTİF (As,min)", RetainingRcDesign.Kesit("Topuk — ALT yüz", adA, 0, 0, 1, hPlak - pas - 0.01, settings,
                    "Topukta alt yüzde çekme doğmaz.", true), "Çekme yok; As,min + rötre. Taban basıncı yukarı ittiği hâlde zemin kolonu baskındır."),
            ], "Konsol boyu a2=" + lArka.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " m, h=" + hPlak.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) +
               " m. s=0 topuk ucu (serbest), s=" + lArka.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " m gövde yüzü (ankastre). Aşağı yük = " +
               kolonH.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " m zemin (γort " + gOrt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ") + q " + qSonsuz.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " + öz ağırlık." +
               OrtakDil.Sec(" Ayrıca: eğim kaması (uçta Δh=" + kamaDh.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " m, üçgen), topuk ucunda itkinin düşey bileşeni ve topuk üstündeki şerit/çizgisel/tekil sürşarj; yukarı yük q(x) + u(x) (taban altı su basıncı).",
                   " Also: slope wedge (Δh=" + kamaDh.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " m at the tip, triangular), vertical component of the thrust at the heel tip and strip/line/point surcharge above the heel; upward load q(x) + u(x) (pore pressure under the base).")));
        }

        // Longitudinal heel slab between buttresses, designed as a continuous slab on the static
        // load.
        if (payandali && lArka > 0.02)
        {
            // Unfactored downward load; for example, soil 3 m × 1.8 + q 1 + 0.5 m × 2.5 gives 7.65
            // t/m².
            var qEnG = kolonH * gOrt + qSonsuz + hPlak * gBeton;
            var taban = 0.0;
            // Upward pressure at the heel midpoint, the largest over all analysis results.
            foreach (var r in sonuclar)
            {
                taban = Math.Max(taban, TabanBasinci(r, (xArka + b) / 2));
            }

            // The net load is floored at 0 and stored in qTopukNet for the rear buttress hanger
            // steel.
            var qNet = Math.Max(0.0, qEnG - taban) * settings.YukKatsayisiStatik;
            qTopukNet = qNet;
            // Under the G/Q combination rule, the first combination's factors and result replace
            // the static value.
            if (settings.BetonarmeKombinasyonGQE)
            {
                var k0 = komb[0];
                qEnG = k0.GG * (kolonH * gOrt + hPlak * gBeton) + k0.GQ * qSonsuz;
                taban = TabanBasinci(k0.Sonuc, (xArka + b) / 2);
                qNet = Math.Max(0.0, qEnG - taban);
                qTopukNet = qNet;
            }

            // Diagram points: support moments at both buttresses, and a negative 0.8·M at midspan
            // with zero shear.
            var yatM = qNet * aralik * aralik / 10.0;
            var yatV = 0.6 * qNet * aralik;
            var sirtT = RetainingRcDesign.Kesit("Topuk Y — ÜST yüz (mesnet)", "STATİK", yatM, yatV, 1, hPlak - pas - 0.01, settings,
                "Payanda hizasında mesnet momenti; ÇEKME ÜST yüzde.");
            var altT = RetainingRcDesign.Kesit("Topuk Y — ALT yüz (açıklık)", "STATİK", yatM * 0.8, yatV * 0.5, 1, hPlak - pas - 0.01, settings,
                "Açıklık momenti; ÇEKME ALT yüzde.");
            liste.Add(new RcElemanDetay("TABAN PLAĞI (topuk)", "YATAY-Y (payandalar arası)", "STATİK", aralik, hPlak, hPlak - pas - 0.01,
            [
                new RcDiyagramNokta(0, yatV, yatM),
                new RcDiyagramNokta(aralik / 2, 0, -yatM * 0.8),
                new RcDiyagramNokta(aralik, yatV, yatM),
            ],
            [
                new RcYuzTasarim("ÜST yüz (mesnet)", "ANA DONATI", sirtT, "M = p·s²/10, boyuna doğrultu."),
                new RcYuzTasarim("ALT yüz (açıklık)", "ANA DONATI", altT, "Açıklık momenti ALT yüzde."),
            ], "Net yük p=" + qNet.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " t/m² (aşağı " + qEnG.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) +
               " − taban " + taban.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) +
               "), s=" + aralik.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " m."));
        }
        else
        {
            // Without buttresses the base works only across the wall, and longitudinal bars are
            // distribution steel.
            var ok = RetainingRcDesign.Kesit("Taban plağı — boyuna dağıtma", "—", 0, 0, 1, hPlak - pas - 0.01, settings,
                "Şerit temelde boyuna doğrultuda taşıyıcı moment yoktur.", true);
            liste.Add(new RcElemanDetay("TABAN PLAĞI", "YATAY-Y (duvar boyunca)", "—", 1, hPlak, hPlak - pas - 0.01, [],
            [
                new RcYuzTasarim("ÜST yüz", "DAĞITMA", ok, "Rötre/sıcaklık + dağıtma."),
                new RcYuzTasarim("ALT yüz", "DAĞITMA", ok, "Rötre/sıcaklık + dağıtma."),
            ], "Payandasız duvarda taban plağı metre şeridi olarak YALNIZ X doğrultusunda çalışır; boyuna donatı taşıyıcı değil dağıtma donatısıdır."));
        }

        // Shear key: full passive pressure acts on its front face, and it is treated as a
        // cantilever fixed at the slab.
        if (wall.HasBaseKey && wall.BaseKeyDepth > 0.02)
        {
            var disDer = Math.Max(0.05, wall.BaseKeyDepth);
            var disEn = Math.Max(0.1, wall.BaseKeyWidth);
            var pasifUst = RetainingGeometry.PassiveSurfaceDepth(wall);
            // ustK and altK are the depths of the key's top and bottom below the passive surface.
            var ustK = Math.Max(0, tabanDer - pasifUst);
            var altK = ustK + disDer;
            var zemin = SoilOn(wall, pasifUst + Math.Max(0.01, (ustK + altK) / 2));
            // The largest Kp over all analysis results is used.
            var kp = sonuclar.Max(r => r.Kp);
            var gamaK = Math.Max(0.1, zemin.Gamma);
            var cK = zemin.PasifKohezyon;
            var dz = disDer / 40.0;
            double kuvvet = 0, moment = 0;
            for (var i = 0; i < 40; i++)
            {
                var zk = ustK + (i + 0.5) * dz;
                // Passive pressure Kp·γ·z + 2c·√Kp is evaluated at 40 midpoints, with the moment
                // taken about the key top where it meets the slab.
                var pp = kp * gamaK * zk + 2 * cK * Math.Sqrt(Math.Max(1e-9, kp));
                kuvvet += pp * dz;
                moment += pp * dz * (zk - ustK);
            }

            // One factor covers the whole key: the G factor under the G/Q rule, otherwise the
            // static load factor.
            var yk = settings.BetonarmeKombinasyonGQE ? settings.KombGamaG : settings.YukKatsayisiStatik;
            kuvvet *= yk;
            moment *= yk;
            var diyK = new List<RcDiyagramNokta>();
            // The diagram runs from the key top (s = 0) to the tip. At each s the pressure below s
            // is integrated again about the section at s, so the tip station has zero shear and
            // moment.
            for (var i = 0; i <= 40; i++)
            {
                var s = disDer * i / 40.0;
                double sv = 0, sm = 0;
                for (var j = 0; j < 40; j++)
                {
                    var zk = ustK + s + (j + 0.5) * (disDer - s) / 40.0;
                    if (disDer - s <= 1e-9)
                    {
                        break;
                    }

                    var pp = kp * gamaK * zk + 2 * cK * Math.Sqrt(Math.Max(1e-9, kp));
                    var dzs = (disDer - s) / 40.0;
                    sv += pp * dzs;
                    sm += pp * dzs * (zk - (ustK + s));
                }

                diyK.Add(new RcDiyagramNokta(s, sv * yk, sm * yk));
            }

            // Effective depth uses the key width as the section thickness.
            var dK = disEn - pas - 0.01;
            var keyOn = RetainingRcDesign.Kesit("Anahtar — ÖN yüz", "STATİK", moment, kuvvet, 1, dK, settings,
                "Pasif basınç anahtarı ARKAYA iter; ÇEKME ÖN (kazı tarafı) yüzdedir.", false, 0, 0);
            var keyArka = RetainingRcDesign.Kesit("Anahtar — ARKA yüz", "STATİK", 0, 0, 1, dK, settings, "Karşı yüzde çekme doğmaz.", true, 0, 0);
            liste.Add(new RcElemanDetay("ANAHTAR (taban dişi)", "DÜŞEY (z)", "STATİK", disDer, disEn, dK, diyK,
            [
                new RcYuzTasarim("ÖN (kazı tarafı) yüz", "ANA DONATI", keyOn, "Pasif üçgen basınç; donatı plak içine KENETLENMELİDİR."),
                new RcYuzTasarim("ARKA yüz", "KONSTRÜKTİF (As,min)", keyArka, "Çekme yok; As,min."),
            ], FormattableString.Invariant($"KABUL: anahtar, önündeki TAM pasif basıncı taşır (Kp={kp:0.00}, γ={gamaK:0.00}, c={cK:0.##}); derinlik {ustK:0.00}→{altK:0.00} m.") +
               " Bu ÜST SINIRDIR — kayma tahkikinde pasif kısmen mobilize edilse bile eleman tam kuvvete göre boyutlandırılır (güvenli)."));
        }

        if (wall.WallType == RetainingWallType.ReinforcedConcrete && wall.HasReliefSlab)
        {
            var dDer = Math.Clamp(wall.ReliefSlabDepth, 0, hDuvar - 0.2);
            var lD = Math.Max(0.3, wall.ReliefSlabLength);
            var tD = Math.Clamp(wall.ReliefSlabThickness, 0.15, 1.0);
            var qD = wall.Surcharges.Where(x => x.Type == RetainingLoadType.Infinite).Sum(x => Math.Max(0, x.Value));
            // Overburden is the soil from the retained surface down to the slab depth times the
            // average unit weight. The upper bound stays at least 0.01 m below zUst, so OrtGama
            // gets a non-empty range.
            var ortu = Math.Max(0, dDer - zUst) * OrtGama(wall, zUst, Math.Max(zUst + 0.01, dDer), settings);
            var wTop = ortu + qD + tD * gBeton;
            var gG = settings.BetonarmeKombinasyonGQE ? settings.KombGamaG : settings.YukKatsayisiStatik;
            var gQ = settings.BetonarmeKombinasyonGQE ? settings.KombGamaQ : settings.YukKatsayisiStatik;
            // wTop is only reported. Design uses wd, with the G factor on soil and self weight and
            // the Q factor on surcharge.
            var wd = gG * (ortu + tD * gBeton) + gQ * qD;
            var diyD = new List<RcDiyagramNokta>();
            // Cantilever measured from its free end: V = w·x and M = w·x²/2. For example, w 5 and
            // L 2 give 10 and 10 at the root.
            for (var i = 0; i <= 40; i++)
            {
                var xd = lD * i / 40.0;
                diyD.Add(new RcDiyagramNokta(xd, wd * xd, wd * xd * xd / 2));
            }

            var dD = tD - pas - 0.01;
            var ustD = RetainingRcDesign.Kesit("Yük azaltma döşemesi — ÜST yüz", "STATİK", wd * lD * lD / 2, wd * lD, 1, dD, settings,
                "Üstündeki dolgu döşemeyi AŞAĞI bastırır; ÇEKME ÜST yüzdedir.", false, 0, 0);
            var altD = RetainingRcDesign.Kesit("Yük azaltma döşemesi — ALT yüz", "STATİK", 0, 0, 1, dD, settings, "Konsolda alt yüzde çekme doğmaz.", true, 0, 0);
            var boyD = RetainingRcDesign.Kesit("Döşeme — boyuna dağıtma", "—", 0, 0, 1, dD, settings, "Boyuna doğrultuda taşıyıcı moment yok.", true, 0, 0);
            liste.Add(new RcElemanDetay("YÜK AZALTMA DÖŞEMESİ", "YATAY-X (konsol)", "STATİK", lD, tD, dD, diyD,
            [
                new RcYuzTasarim("ÜST yüz", "ANA DONATI", ustD, "Konsol ankastresi gövdede; çekme ÜSTTE, donatı gövdeye kenetli."),
                new RcYuzTasarim("ALT yüz", "KONSTRÜKTİF (As,min)", altD, "Çekme yok; As,min."),
            ], FormattableString.Invariant($"L={lD:0.00} m, t={tD:0.00} m, w={wTop:0.00} t/m² (örtü {ortu:0.00} + q {qD:0.00} + öz {tD * gBeton:0.00}).")));
            liste.Add(new RcElemanDetay("YÜK AZALTMA DÖŞEMESİ", "YATAY-Y (duvar boyunca)", "—", 1, tD, dD, [],
            [
                new RcYuzTasarim("ÜST yüz", "DAĞITMA", boyD, "Rötre/sıcaklık + dağıtma."),
                new RcYuzTasarim("ALT yüz", "DAĞITMA", boyD, "Rötre/sıcaklık + dağıtma."),
            ], "Konsol döşeme boyuna doğrultuda taşıyıcı değildir."));
        }

        // The rear buttress is designed as the web of a T section carrying the full strip of width
        // s.
        if (payandali && wall.HasRearButtress && zTaban > 0.1)
        {
            // The condition always holds inside this block, so the rear web thickness is used,
            // clamped to 0.15–1.0 m.
            var et = Math.Clamp(wall.HasRearButtress ? wall.RearButtressWebThickness : wall.FrontButtressWebThickness, 0.15, 1.0);
            var geo = RetainingGeometry.Payanda(wall, false);
            // Without geometry the rear projection setting is used, at least 0.2 m.
            var cikma = geo?.Cikma ?? Math.Max(0.2, wall.RearButtressProjection);
            var diy = new List<RcDiyagramNokta>();
            double enM = 0, enV = 0;
            var enAd = "";
            for (var i = 0; i <= 40; i++)
            {
                var z = zTaban * i / 40.0;
                double v = 0, mo = 0;
                foreach (var kb in komb)
                {
                    var (vi, mi) = RetainingAnalysisService.KesitItkisi(kb.Wall, kb.Ayar, kb.Durum, z);
                    var gama = kb.Gama;
                    if (mi * gama > mo)
                    {
                        mo = mi * gama;
                        v = vi * gama;
                        if (i == 40)
                        {
                            enAd = kb.Ad;
                        }
                    }
                }

                // Strip width s multiplies the per-metre stem envelope, so one buttress carries
                // the whole panel load.
                diy.Add(new RcDiyagramNokta(z, v * aralik, mo * aralik));
                if (mo * aralik > enM)
                {
                    enM = mo * aralik;
                    enV = v * aralik;
                }
            }

            // Effective depth runs across the projection, with tension on the back edge.
            var dP = cikma - pas - 0.02;
            var sirt = RetainingRcDesign.Kesit("Payanda — SIRT (çekme) yüzü", enAd, enM, enV, et, dP, settings,
                "Payanda bir T-kesitin gövdesidir: çekme SIRT yüzünde (gövdeden uzak taraf).", false, 0, 0);
            var govdeT = RetainingRcDesign.Kesit("Payanda — gövde tarafı", enAd, 0, 0, et, dP, settings, "Bu yüz basınç altındadır.", true, 0, 0);
            // Total steel for one buttress. If the bars chosen from the allowed diameters do not
            // fit the web, SIĞMIYOR is appended, which the summary counts as a problem.
            var asTop = Math.Max(sirt.AsGerekli, sirt.AsMin) * et;
            var donati = RetainingRcDesign.PayandaAnaDonatiSec(asTop, et, pas, RetainingDonati.IzinliCaplar(settings, "PAYANDA", "ANA"), 3);
            sirt = sirt with { Donati = donati.Sigdi ? donati.Metin : donati.Metin + " SIĞMIYOR — payanda etini artırın" };
            var bag = RetainingRcDesign.KesmeSurtunmesi("Payanda — bağ donatısı (kesme sürtünmesi)", enAd, enV, et * cikma, settings);
            var fyd = settings.Fyk / 1.15;
            // Hanger length is the heel length behind the stem, no longer than the projection.
            var askiBoy = Math.Min(cikma, Math.Max(0, b - Math.Min(b, wall.ToeWidth + Math.Max(0.2, wall.StemThicknessBottom))));
            // The heel load hung on one buttress is converted to cm²: t × 9.807 × 1000 gives N,
            // division by fyd in MPa gives mm², and division by 100 gives cm². Example: 3 t/m² × 3
            // m × 1.5 m = 13.5 t, which with fyd 365.2 gives 3.6 cm². It is zero when qTopukNet
            // was never set.
            var askiAs = qTopukNet * aralik * askiBoy * 9.807 * 1000 / fyd / 100;
            if (askiAs > 1e-9)
            {
                bag = bag with
                {
                    AsGerekli = bag.AsGerekli + askiAs,
                    Not = bag.Not + FormattableString.Invariant($" + ASKI (topuk yükü): net yük {qTopukNet:0.00} t/m² × s={aralik:0.00} m × boy {askiBoy:0.00} m → {askiAs:0.0} cm² (fyd ile) bağ donatısına eklendi."),
                };
            }

            // Depth of the buttress top below the wall top; without geometry it is 0.
            var ustDer = Math.Max(0, hDuvar - (geo?.Tepe.Y ?? hDuvar));
            var ekler = new List<RcYuzTasarim>();
            if (!sirt.KesmeOk)
            {
                var etr = RetainingRcDesign.PayandaKesmeEtriyesi("Payanda — kesme etriyesi", enAd, enV, et, dP, settings);
                ekler.Insert(0, new RcYuzTasarim("Kesme etriyesi (TS 500)", etr.KesmeOk ? "ETRİYE (KESME)" : "YETERSİZ — KESİT", etr,
                    "Payanda gövdesinin eğik kesmesi: iki kollu kapalı etriye, payanda yüksekliği boyunca."));
            }

            // Ties are added only when the buttress spans more than 0.3 m: three zones, each using
            // the pressure at its bottom.
            if (zTaban - ustDer > 0.3)
            {
                var bolgeAdlari = new[] { "üst", "orta", "alt" };
                for (var bi = 1; bi <= 3; bi++)
                {
                    var zb = ustDer + (zTaban - ustDer) * bi / 3.0;
                    var pb = RetainingRcDesign.PayandaTabanBasinci(komb, Math.Min(zb, zTaban), out var bolgeAd);
                    var tb = pb * aralik;
                    // Tie force per metre of height, T = p·s, is converted to cm² the same way as
                    // the hanger.
                    var asT = tb * 9.807 * 1000 / fyd / 100;
                    var bagKesit = new RcKesitTasarim(FormattableString.Invariant($"Payanda — gövdeye yatay bağ ({bolgeAdlari[bi - 1]} bölge)"), bolgeAd, 0, tb, 1, 0, asT, 0, 0, 0, true, "",
                        FormattableString.Invariant($"z = {zb:0.00} m: T = p·s = {pb:0.00}·{aralik:0.00} = {tb:0.00} t/m yükseklik; As = T/fyd; iki kollu U."));
                    ekler.Add(new RcYuzTasarim(FormattableString.Invariant($"Gövde bağı — {bolgeAdlari[bi - 1]} bölge"), "BAĞ (YATAY U)", bagKesit,
                        "Perdenin payandaya aktardığı çekme: payanda–perde birleşiminde yatay U donatı (bölge tabanı basıncıyla)."));
                }
            }

            liste.Add(new RcElemanDetay("PAYANDA", "DÜŞEY (z)", enAd, zTaban, et, dP, diy, new[]
            {
                new RcYuzTasarim("SIRT yüzü (çekme)", "ANA DONATI",
                    sirt with { Not = FormattableString.Invariant($"TEK payandada toplam As = {asTop:0.0} cm² (et={et:0.00} m). ") + sirt.Not },
                    "Konsol ankastresi taban plağındadır; donatı plak içine kenetlenir."),
                new RcYuzTasarim("Gövde tarafı", "KONSTRÜKTİF (As,min)", govdeT, "Basınç yüzü; As,min."),
                new RcYuzTasarim("Etriye / bağ donatısı", bag.KesmeOk ? "KESME SÜRTÜNMESİ" : "YETERSİZ — ARAYÜZ", bag,
                    "Payanda ile gövde/plak arasındaki derzden geçen kesme sürtünmesi donatısı + topuk askısı — ACI 318 §22.9."),
            }.Concat(ekler).ToArray(),
                FormattableString.Invariant($"Aks aralığı s={aralik:0.00} m, gövde eti={et:0.00} m, çıkma={cikma:0.00} m.") +
                " Diyagram, s genişliğindeki şeridin TAMAMINI payandanın taşıdığı kabulüyle çizilmiştir."));
        }

        // The front buttress is designed by OnPayandaElemani only when OnPayanda returns geometry.
        if (payandali && wall.HasFrontButtress && zTaban > 0.1)
        {
            var onP = OnPayanda(wall);
            if (onP.HasValue)
            {
                liste.Add(OnPayandaElemani(wall, settings, komb, zTaban, pas, onP.Value));
            }
        }

        // A face fails if its shear check fails, its note contains YETERSİZ or its bar text
        // contains SIĞMIYOR.
        var ozet = liste.Count == 0
            ? "Ayrıntılı tasarıma girecek eleman bulunamadı."
            : liste.SelectMany(e => e.Yuzler).Any(y => !y.Tasarim.KesmeOk || y.Tasarim.Not.Contains("YETERSİZ") || y.Tasarim.Donati.Contains("SIĞMIYOR"))
                ? "En az bir yüzde sorun var — tabloya bakın."
                : "Bütün elemanlar ve yüzler tek sıra donatıyla ve etriyesiz kesmeyle sağlanıyor.";
        // Success means at least one element was designed, whatever the summary text says.
        return new RcDetaySonucu(liste.Count > 0, ozet, liste, notlar);

        // Taban basıncı q(x): x burun ucundan; eksantrisite çekirdek dışındaysa üçgen temas.
        double TabanBasinci(RetainingAnalysisResult sonuc, double xb)
        {
            // Base pressure with x measured from the toe. Inside the middle third it is linear,
            // with QMax at the toe for positive eccentricity and at the heel for negative.
            // Example: b 3 and e 0.3 lies inside b/6 = 0.5.
            var ekz = sonuc.Eccentricity;
            if (Math.Abs(ekz) <= b / 6 + 1e-12)
            {
                var q1 = ekz >= 0 ? sonuc.QMax : sonuc.QMin;
                var q2 = ekz >= 0 ? sonuc.QMin : sonuc.QMax;
                return q1 + (q2 - q1) * xb / b;
            }

            // Outside the middle third, contact is a triangle of length 3(b/2 − |e|). For example,
            // b 3 and e 0.8 give 2.1, so q at x 1.05 is QMax/2 and 0 beyond 2.1. Zero contact
            // length returns 0.
            var temas = 3 * (b / 2 - Math.Abs(ekz));
            if (temas <= 1e-6)
            {
                return 0;
            }

            if (ekz >= 0)
            {
                return xb <= temas ? sonuc.QMax * (1 - xb / temas) : 0;
            }

            // Negative eccentricity puts the contact triangle at the heel end.
            return xb >= b - temas ? sonuc.QMax * (1 - (b - xb) / temas) : 0;
        }

        // Taban altı su basıncı u(x): burun ile topuk arasında doğrusal.
        double SuBasinci(RetainingAnalysisResult sonuc, double xb) =>
            sonuc.UpliftBurun + (sonuc.UpliftTopuk - sonuc.UpliftBurun) * Math.Clamp(xb / Math.Max(1e-9, b), 0, 1);

        // Toe net load, positive upward: base pressure plus uplift, minus the G-factored slab
        // weight and soil over the toe.
        double BurunNetYuk(RetainingKombinasyonu kb, double xb) =>
            TabanBasinci(kb.Sonuc, xb) + SuBasinci(kb.Sonuc, xb) - kb.GG * (hPlak * gBeton + onKolonQ);

        // Sums the strip surcharges whose band, measured from yukKoku, covers the given global x;
        // returns zero for a stone wall.
        double SeritSursarj(double xGlobal)
        {
            if (betonTemelliTas)
            {
                return 0;
            }

            double toplam = 0;
            foreach (var sr in wall.Surcharges.Where(s0 => s0.Type == RetainingLoadType.Strip && s0.Value > 0))
            {
                var bas = yukKoku + Math.Max(0, sr.Distance);
                if (xGlobal >= bas && xGlobal <= bas + Math.Max(0, sr.Width))
                {
                    toplam += sr.Value;
                }
            }

            return toplam;
        }

        IEnumerable<(double XMesafe, double Kuvvet)> TopukTekilYukleri(RetainingKombinasyonu kb)
        {
            var sonuc = kb.Sonuc;
            if (betonTemelliTas)
            {
                yield break;
            }

            // The vertical thrust component acts at the heel tip (distance 0), and no combination
            // factor is applied to it here.
            if (sonuc.ItkiDuseyBileseni > 1e-12)
            {
                yield return (0, sonuc.ItkiDuseyBileseni);
            }

            foreach (var sr in wall.Surcharges.Where(s0 => (s0.Type is RetainingLoadType.Line or RetainingLoadType.Point) && s0.Value > 0))
            {
                var xs = yukKoku + Math.Max(0, sr.Distance);
                // Line and point surcharges count only over the heel. They are Q-factored and
                // given as a distance from the heel tip.
                if (xs >= xArka - 1e-9 && xs <= b + 1e-9)
                {
                    yield return (b - xs, kb.GQ * sr.Value);
                }
            }
        }

        // x topuk ucundan ölçülür (global konum b − x).
        double TopukNetYuk(RetainingKombinasyonu kb, double xt) =>
            kb.GG * (kolonH * gOrt + (kamaDh > 1e-9 ? gOrt * kamaDh * (lArka - xt) / Math.Max(1e-9, lArka) : 0) + hPlak * gBeton) +
            kb.GQ * (SeritSursarj(b - xt) + qSonsuz) - TabanBasinci(kb.Sonuc, b - xt) - SuBasinci(kb.Sonuc, b - xt);
    }
}
