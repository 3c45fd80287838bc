/*
 * Copies every input box into the selected wall with a lower bound or range per field, adjusts the
 * values that depend on the chosen template, then re-runs the analysis and redraws. InputChanged
 * writes into _wall in a set order, because some bounds use values stored just above them, and
 * ends by calling RefreshAll. RefreshAll takes the governing case, sub-layer, Newmark,
 * gabion-course and reinforced-soil results and fills the live cards, one combined message, the
 * facade status and the three drawings. Both read _wall and _data.Settings, and RefreshAll keeps
 * the last Newmark result in _newmarkSon between calls. DonatiDetayDamgasi joins the input stamp,
 * the reinforcement choices and some settings into one culture-independent string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public sealed partial class RetainingWorkspaceControl : UserControl
{
    /// <summary>Girdi kutularindaki degerleri sinirlayarak duvara yazar, zemini gunceller ve sonuclari yeniler.</summary>
    private void InputChanged(object? sender, EventArgs e)
    {
        // Does nothing while _loading is set or no wall is bound; every read below dereferences
        // _wall.
        if (_loading || _wall is null)
        {
            return;
        }

        // Height is stored first with a floor of 0.5 because Embedment is clamped to the new
        // height below. For example, H = 3 and Df = 5 store an embedment of 3.
        _wall.Height = Math.Max(0.5, V("H", _wall.Height));
        _wall.BaseWidth = Pos(V("B", _wall.BaseWidth));
        _wall.TopWidth = Pos(V("T", _wall.TopWidth));
        // Keeps embedment between zero and the wall height just stored; the KuyuTemel template can
        // later overwrite it.
        _wall.Embedment = Math.Clamp(V("Df", _wall.Embedment), 0, _wall.Height);
        _wall.BaseThickness = Pos(V("tb", _wall.BaseThickness));
        _wall.ToeWidth = Math.Max(0, V("toe", _wall.ToeWidth));
        // The stem top thickness has a floor of 0.2, while the widening and heel widths below only
        // have a floor of zero.
        _wall.StemThicknessTop = Math.Max(0.2, V("stemT", _wall.StemThicknessTop));
        _wall.RcStemFrontWiden = Math.Max(0, V("c21", _wall.RcStemFrontWiden));
        _wall.RcStemRearWiden = Math.Max(0, V("c22", _wall.RcStemRearWiden));
        _wall.RcHeelWidth = Math.Max(0, V("heel", _wall.RcHeelWidth));
        // The relief-slab depth, length and thickness have floors of 0.2, 0.3 and 0.1.
        _wall.ReliefSlabDepth = Math.Max(0.2, V("rsDepth", _wall.ReliefSlabDepth));
        _wall.ReliefSlabLength = Math.Max(0.3, V("rsLen", _wall.ReliefSlabLength));
        _wall.ReliefSlabThickness = Math.Max(0.1, V("rsThk", _wall.ReliefSlabThickness));
        _wall.RetainedSurfaceDepth = Math.Max(0, V("retSurf", _wall.RetainedSurfaceDepth));
        // The concrete base thickness is kept within [0.2, 2], so an entry of 3 is stored as 2.
        _wall.ConcreteBaseThickness = Math.Clamp(V("cbThk", _wall.ConcreteBaseThickness), 0.2, 2);
        _wall.ConcreteBaseToeExt = Math.Max(0, V("cbToe", _wall.ConcreteBaseToeExt));
        _wall.ConcreteBaseHeelExt = Math.Max(0, V("cbHeel", _wall.ConcreteBaseHeelExt));
        _wall.DuvarToplamUzunlukM = Math.Max(0, V("duvarL", _wall.DuvarToplamUzunlukM));
        // Unlike most fields, the reference level is read with VSigned and may be negative, within
        // [-1000, 9000].
        _wall.KotReferansDegeriM = Math.Clamp(VSigned("kotDeger", _wall.KotReferansDegeriM), -1000, 9000);
        _wall.DerzTanDelta = Math.Clamp(V("derzTan", _wall.DerzTanDelta), 0, 1.2);
        _wall.DerzKohezyon = Math.Max(0, V("derzC", _wall.DerzKohezyon));
        // The box's fallback is the material cover PasPayi times 100, so a PasPayi of 0.05 gives
        // 5, and the result is kept within [2.5, 10].
        _wall.PasPayiCm = Math.Clamp(V("pasCm", _data.Settings.MalzemeIle(_wall).PasPayi * 100), 2.5, 10);
        // Runs only after the cover value is stored.
        MalzemeOzetiYaz();

        _wall.HatilVar = _chkHatil.Checked;
        // The spacing is stored before HatilSeviyeleriniYaz runs, and the band height only after
        // it, so that call sees the new spacing and the previous height.
        _wall.HatilAralikM = RetainingHatil.AralikKirp(V("hatilAralik", _wall.HatilAralikM));
        HatilSeviyeleriniYaz();
        _wall.HatilYukseklikM = RetainingHatil.YukseklikKirp(V("hatilH", _wall.HatilYukseklikM));

        // Hazir tas sablonunda egim elle degisirse sablon elle girilen tas duvara doner.
        double onEgim = Math.Clamp(V("stoneF", _wall.StoneFrontBatterDeg), 0, 45);
        // Both batters are clamped first, front to [0, 45] and rear to [0, 30], and are only
        // compared with the stored angles before being written.
        double arkaEgim = Math.Clamp(V("stoneR", _wall.StoneRearBatterDeg), 0, 30);
        if (_wall.WallType == RetainingWallType.Stone && _wall.Template == RetainingTemplate.StoneKgm)
        {
            // Moves of 0.05 degrees or less keep the KGM stone template. A stored 10 with an entry
            // of 10.03 stays, while 10.1 switches to StoneManual and rebuilds the template list.
            if (Math.Abs(onEgim - _wall.StoneFrontBatterDeg) > 0.05 || Math.Abs(arkaEgim - _wall.StoneRearBatterDeg) > 0.05)
            {
                _wall.Template = RetainingTemplate.StoneManual;
                PopulateTemplates();
            }
        }

        // This write must come after the comparison above; written earlier, the difference would
        // always be zero and the template would never switch.
        _wall.StoneFrontBatterDeg = onEgim;
        _wall.StoneRearBatterDeg = arkaEgim;
        // The stone base tilt, step height and step width are kept within [0, 15], [0.2, 5] and
        // [0.05, 1.5].
        _wall.TasTabanEgimDeg = Math.Clamp(V("tasTaban", _wall.TasTabanEgimDeg), 0, 15);
        _wall.TasBasamakYuksekligi = Math.Clamp(V("basH", _wall.TasBasamakYuksekligi), 0.2, 5);
        _wall.TasBasamakGenisligi = Math.Clamp(V("basB", _wall.TasBasamakGenisligi), 0.05, 1.5);

        _wall.FrontButtressProjection = Pos(V("fbProj", _wall.FrontButtressProjection));
        _wall.FrontButtressTopDepth = Math.Max(0, V("fbTop", _wall.FrontButtressTopDepth));
        _wall.FrontButtressWebThickness = Pos(V("fbWeb", _wall.FrontButtressWebThickness));
        _wall.FrontButtressSpacing = Pos(V("fbSpc", _wall.FrontButtressSpacing));
        _wall.RearButtressProjection = Pos(V("rbProj", _wall.RearButtressProjection));
        _wall.RearButtressTopDepth = Math.Max(0, V("rbTop", _wall.RearButtressTopDepth));
        _wall.RearButtressWebThickness = Pos(V("rbWeb", _wall.RearButtressWebThickness));
        _wall.RearButtressSpacing = Pos(V("rbSpc", _wall.RearButtressSpacing));
        _wall.FrontButtressBasamakGenisligi = Math.Max(0, V("fbBas", _wall.FrontButtressBasamakGenisligi));
        _wall.FrontButtressTabYuksekligi = Math.Max(0, V("fbTab", _wall.FrontButtressTabYuksekligi));
        _wall.RearButtressBasamakGenisligi = Math.Max(0, V("rbBas", _wall.RearButtressBasamakGenisligi));
        _wall.RearButtressTabYuksekligi = Math.Max(0, V("rbTab", _wall.RearButtressTabYuksekligi));
        // The buttress joint-zone flags come straight from the check boxes, with no bound.
        _wall.FrontButtressBaglantiBolgesi = _chkFbBaglanti.Checked;
        _wall.RearButtressBaglantiBolgesi = _chkRbBaglanti.Checked;

        // The key width and depth pass through Pos, while the key offset only has a floor of zero.
        _wall.BaseKeyWidth = Pos(V("keyW", _wall.BaseKeyWidth));
        _wall.BaseKeyDepth = Pos(V("keyD", _wall.BaseKeyDepth));
        _wall.BaseKeyOffset = Math.Max(0, V("keyX", _wall.BaseKeyOffset));

        _wall.GabionBoxWidth = Pos(V("gabW", _wall.GabionBoxWidth));
        _wall.GabionBoxHeight = Pos(V("gabH", _wall.GabionBoxHeight));
        _wall.GabionBoxLength = Pos(V("gabL", _wall.GabionBoxLength));
        // The course-interface friction is kept within [0, 1.2], the same range as the joint value
        // above.
        _wall.GabionSiraTanDelta = Math.Clamp(V("gabTan", _wall.GabionSiraTanDelta), 0, 1.2);
        _wall.GabionSiraKohezyon = Math.Max(0, V("gabC", _wall.GabionSiraKohezyon));

        // Both well-foundation sizes have a floor of 0.3.
        _wall.KuyuTemelGenisligi = Math.Max(0.3, V("kuyuBt", _wall.KuyuTemelGenisligi));
        _wall.KuyuTemelYuksekligi = Math.Max(0.3, V("kuyuHt", _wall.KuyuTemelYuksekligi));
        if (_wall.Template == RetainingTemplate.KuyuTemel)
        {
            // With the KuyuTemel template, embedment becomes the well-foundation height and
            // replaces the clamped Df value. It is not re-clamped to the wall height.
            _wall.Embedment = _wall.KuyuTemelYuksekligi;
        }

        // N, eccentricity and moment are read with VSigned, but the horizontal load HTonM is read
        // with V.
        _wall.KuyuUstYuku.NTonM = VSigned("kuyuN", _wall.KuyuUstYuku.NTonM);
        _wall.KuyuUstYuku.EksantrisiteM = VSigned("kuyuE", _wall.KuyuUstYuku.EksantrisiteM);
        _wall.KuyuUstYuku.HTonM = V("kuyuHy", _wall.KuyuUstYuku.HTonM);
        _wall.KuyuUstYuku.MTonM = VSigned("kuyuMo", _wall.KuyuUstYuku.MTonM);

        _wall.MseStripLength = Math.Max(0.6, V("mseL", _wall.MseStripLength));
        // The box shows the width times 1000 and the entry is divided back. A stored 0.05 shows as
        // 50, an entry of 60 stores 0.06, and an entry of 1000 gives 1, which is cut to 0.5.
        _wall.MseSeritGenisligi = Math.Clamp(V("mseB", _wall.MseSeritGenisligi * 1000) / 1000, 0.005, 0.5);
        _wall.MseSeritKalinligi = Math.Clamp(V("mseT", _wall.MseSeritKalinligi), 0.5, 30);
        _wall.MseKorozyonPayi = Math.Clamp(V("mseKor", _wall.MseKorozyonPayi), 0, 20);
        _wall.MseCelikFy = Math.Clamp(V("mseFy", _wall.MseCelikFy), 100, 700);
        _wall.MseCu = Math.Clamp(V("mseCu", _wall.MseCu), 1.5, 50);
        // The ultimate geosynthetic strength only has a floor of 0.01; the reduction factors below
        // each start at 1.
        _wall.MseGeoTult = Math.Max(0.01, V("mseTult", _wall.MseGeoTult));
        _wall.MseRFid = Math.Clamp(V("mseRFid", _wall.MseRFid), 1, 5);
        _wall.MseRFcr = Math.Clamp(V("mseRFcr", _wall.MseRFcr), 1, 10);
        _wall.MseRFd = Math.Clamp(V("mseRFd", _wall.MseRFd), 1, 5);
        _wall.MseHasirTelCapi = Math.Clamp(V("mseHasirT", _wall.MseHasirTelCapi), 1, 30);
        _wall.MseHasirEnineAralik = Math.Clamp(V("mseHasirSt", _wall.MseHasirEnineAralik), 20, 1000);
        _wall.MseGeoAlfa = Math.Clamp(V("mseGeoAlfa", _wall.MseGeoAlfa), 0.1, 1);
        _wall.MseGeoFYildizCarpani = Math.Clamp(V("mseGeoFs", _wall.MseGeoFYildizCarpani), 0.1, 1.5);
        _wall.MseBaglantiDayanimi = Math.Max(0, V("mseBag", _wall.MseBaglantiDayanimi));
        _wall.MsePga = Math.Clamp(V("msePga", _wall.MsePga), 0, 2);
        _wall.MseS1 = Math.Clamp(V("mseS1", _wall.MseS1), 0, 2);
        _wall.MseFpga = Math.Clamp(V("mseFpga", _wall.MseFpga), 0.1, 5);
        _wall.MseFv = Math.Clamp(V("mseFv", _wall.MseFv), 0.1, 5);
        _wall.MseHasirBoyTelCapi = Math.Clamp(V("mseBoyTel", _wall.MseHasirBoyTelCapi), 0, 30);
        _wall.MseBaglantiCRcr = Math.Clamp(V("mseCRcr", _wall.MseBaglantiCRcr), 0, 1);
        _wall.MseBaglantiRFdYuz = Math.Clamp(V("mseRFdYuz", _wall.MseBaglantiRFdYuz), 0, 5);
        // The combo index is clamped to [0, 2] before the enum cast, so SelectedIndex = -1
        // (nothing selected) becomes enum value 0.
        _wall.MseDonatiTipi = (RetainingMseDonati)Math.Clamp(_cmbMseDonati.SelectedIndex, 0, 2);
        _wall.MseStripVerticalSpacing = Math.Clamp(V("mseSv", _wall.MseStripVerticalSpacing), 0.2, 2);
        _wall.MseStripHorizontalSpacing = Math.Clamp(V("mseSh", _wall.MseStripHorizontalSpacing), 0.2, 3);
        _wall.MseFacingBatterDeg = Math.Clamp(V("mseBatter", _wall.MseFacingBatterDeg), 0, 25);
        _wall.MseFacingThickness = Math.Clamp(V("mseFt", _wall.MseFacingThickness), 0.05, 1);
        _wall.MseFacingHeight = Math.Clamp(V("mseFh", _wall.MseFacingHeight), 0.2, 5);
        // The 3D scene depth is kept within [1, 60].
        _wall.SceneDepth3D = Math.Clamp(V("depth3D", _wall.SceneDepth3D), 1, 60);

        // Ano boylari okunamazsa eski liste kalir; kutu her durumda duzgun metne doner.
        if (_textInputs.TryGetValue("anoBoylari", out TextBox? anoKutusu))
        {
            // Runs only when an anoBoylari box exists in _textInputs.
            List<double>? boylar = RetainingAno.Ayristir(anoKutusu.Text);
            if (boylar is not null)
            {
                _wall.AnoBoylariM = boylar;
            }

            anoKutusu.Text = RetainingAno.Metin(_wall.AnoBoylariM);
        }

        _wall.Backfill.Name = T("bfName", _wall.Backfill.Name);
        _wall.Backfill.Gamma = Pos(V("bfGamma", _wall.Backfill.Gamma));
        _wall.Backfill.GammaSat = Pos(V("bfGammaSat", _wall.Backfill.GammaSat));
        // The friction angle is kept within [0, 55] and the cohesion has a floor of zero.
        _wall.Backfill.Phi = Math.Clamp(V("bfPhi", _wall.Backfill.Phi), 0, 55);
        _wall.Backfill.Cohesion = Math.Max(0, V("bfC", _wall.Backfill.Cohesion));
        _wall.GroundFlatLength = Math.Max(0.2, V("gL1", _wall.GroundFlatLength));
        _wall.BenchRise = Math.Max(0.2, V("gRise", _wall.BenchRise));
        // The cut slope is kept within [15, 89] degrees.
        _wall.BackfillCutSlopeDeg = Math.Clamp(V("bfSlope", _wall.BackfillCutSlopeDeg), 15, 89);
        _wall.BackfillMinWidth = Math.Max(0, V("bfWidth", _wall.BackfillMinWidth));

        _wall.Sds = Math.Max(0, V("SDS", _wall.Sds));
        // Runs after all well-foundation fields are stored. When KuyuDepremKapali is true, SDS is
        // forced to 0 and the box value is ignored.
        if (_wall.KuyuDepremKapali(_data.Settings))
        {
            _wall.Sds = 0;
        }

        _wall.BackfillSlopeDeg = Math.Clamp(V("beta", _wall.BackfillSlopeDeg), 0, 45);
        _wall.WaterDepthRetained = Math.Max(0, V("waterR", _wall.WaterDepthRetained));
        _wall.WaterDepthPassive = Math.Max(0, V("waterP", _wall.WaterDepthPassive));
        _wall.HasFrontButtress = _chkFrontButtress.Checked;
        _wall.HasRearButtress = _chkRearButtress.Checked;
        _wall.HasBaseKey = _chkBaseKey.Checked;
        // Called only after all three buttress and key flags are stored.
        UpdateButtressKeyState();

        RetainingTemplate sablon = _wall.Template;
        if (sablon != RetainingTemplate.Manual && sablon != RetainingTemplate.Dxf)
        {
            // Every template except Manual and Dxf rebuilds the geometry from the template, and
            // the boxes are reloaded from the wall afterwards.
            RetainingGeometry.ApplyTemplate(_wall, _wall.Template);
            LoadWallToInputs(true);
        }
        else
        {
            // If either ground line has fewer than two points, it is rebuilt and the edit below is
            // skipped.
            if (_wall.RetainedGround.Count < 2 || _wall.PassiveGround.Count < 2)
            {
                RetainingGeometry.EnsureGround(_wall);
            }
            else
            {
                // Duz iki noktali on zemin gomme derinligini izlesin.
                List<RPoint> pasif = _wall.PassiveGround;
                // Applies only to a flat two-point front ground (Y values within 1e-9 of each
                // other) whose second point lies at X = 0.
                if (pasif.Count == 2 && Math.Abs(pasif[0].Y - pasif[1].Y) < 1e-9 && Math.Abs(pasif[1].X) < 1e-9)
                {
                    // The new level is the embedment, clamped between zero and the wall top, or
                    // zero when the wall top is negative. For example, embedment 1.2 and wall top
                    // 4 give 1.2.
                    double kot = Math.Clamp(_wall.Embedment, 0, Math.Max(0, RetainingGeometry.WallTopY(_wall)));
                    if (Math.Abs(kot - pasif[0].Y) > 1e-9)
                    {
                        // A new list replaces the old one only when the level really moved. With Y
                        // = 1.0 and a level of 1.2, the list becomes (x0, 1.2), (0, 1.2).
                        _wall.PassiveGround = new List<RPoint> { new RPoint(pasif[0].X, kot), new RPoint(0, kot) };
                    }
                }
            }

            // Runs in the Manual and Dxf path after the ground lines are checked.
            RetainingGeometry.ProjectSoils(_wall);
        }

        RefreshLayerGrids();
        Dirty();
        // Passing true leaves the section view's fit unchanged.
        RefreshAll(true);
    }

    /// <summary>Yoneten durumu hesaplar; canli kartlari, ozet mesajini, cephe durumunu ve cizimleri yeniler.</summary>
    private void RefreshAll(bool skipSectionFit = true)
    {
        // Dl picks the Turkish or English text through OrtakDil.Sec, so every message below is
        // built in both languages.
        static string Dl(string tr, string en) => OrtakDil.Sec(tr, en);

        if (_wall is null)
        {
            return;
        }

        // Projects the soils again before the analysis, because RefreshAll can also be called
        // without InputChanged.
        RetainingGeometry.ProjectSoils(_wall);
        RetainingAnalysisResult sonuc = RetainingAnalysisService.Governing(_wall, _data.Settings);
        RetainingSeismic sismik = RetainingAnalysisService.Seismic(_wall.Sds, _wall.R);
        _lblSeismic.Text = $"SDS={_wall.Sds:0.###}   kh={sismik.Kh:0.###}   kv=±{sismik.Kv:0.###}   θ(1−kv)={sismik.ThetaMinusKvDeg:0.##}°   θ(1+kv)={sismik.ThetaPlusKvDeg:0.##}°";

        // The sub-layer check uses the governing result, so it must come after Governing.
        RetainingAltTabakaSonucu altTabaka = RetainingAltTabaka.Hesapla(_wall, _data.Settings, sonuc);

        // Onbellekte yoksa son sonuc gosterilir, hesap gecikmeli baslatilir.
        RetainingNewmarkSonucu? newmark = RetainingNewmark.OnbellektenAl(_wall, _data.Settings, false);
        // _newmarkSon keeps the last cached result. When there is no cache hit, that older value,
        // which may be null, is used for the rest of this call.
        if (newmark is not null)
        {
            _newmarkSon = newmark;
        }
        else
        {
            newmark = _newmarkSon;
            NewmarkGecikmeliBaslat();
        }

        // && binds tighter than ||, so a reported r violation counts on its own. For example,
        // Basarili false with RAykiri true still gives true.
        bool newmarkAsildi = newmark is not null && (newmark.Basarili && newmark.KullanimOrani > 1 || newmark.RAykiri);
        // A weak sub-layer needs a successful run, a critical depth above 1e-6 and a ratio above
        // 1.
        bool altTabakaZayif = altTabaka.Basarili && altTabaka.EnKritikZ > 1e-6 && altTabaka.EnKritikOran > 1;

        var taban = RetainingAnalysisService.TabanTabakasiBilgisi(_wall);
        // Item1 is the layer name and is left out when blank. Item2 and Item3 give the depth
        // range.
        string tabanAraligi = string.IsNullOrWhiteSpace(taban.Item1)
            ? $"{taban.Item2:0.##}–{taban.Item3:0.##} m"
            : $"{taban.Item2:0.##}–{taban.Item3:0.##} m, {taban.Item1}";

        // A QMax of 9998 or more is reported as no contact, with the resultant outside the base,
        // and always fails.
        string tasimaMetni = sonuc.QMax >= 9998
            ? Dl($"Taban tabakası ({tabanAraligi}): TEMAS YOK (bileşke taban dışında) / qt {sonuc.BearingDesignResistance:0.##} → SAĞLAMIYOR",
                 $"Base layer ({tabanAraligi}): NO CONTACT (resultant outside the base) / qt {sonuc.BearingDesignResistance:0.##} → NOT SATISFIED")
            : Dl($"Taban tabakası ({tabanAraligi}): qmax {sonuc.QMax:0.##} {(sonuc.BearingOk ? "≤" : ">")} qt {sonuc.BearingDesignResistance:0.##} → {(sonuc.BearingOk ? "sağlıyor" : "SAĞLAMIYOR")}",
                 $"Base layer ({tabanAraligi}): qmax {sonuc.QMax:0.##} {(sonuc.BearingOk ? "≤" : ">")} qt {sonuc.BearingDesignResistance:0.##} → {(sonuc.BearingOk ? "satisfied" : "NOT SATISFIED")}");

        // Rows at z = 0 or above 1e-6 are filtered out, so only the deeper layers are listed. The
        // list is empty when the sub-layer run failed.
        List<RetainingAltTabakaSatiri> altSatirlar = altTabaka.Basarili
            ? altTabaka.Satirlar.Where(x => x.Z > 1e-6).ToList()
            : new List<RetainingAltTabakaSatiri>();
        if (altSatirlar.Count > 0)
        {
            // Only the row with the highest ratio is shown; with equal ratios, the first one in
            // list order wins.
            RetainingAltTabakaSatiri enKritik = altSatirlar.OrderByDescending(x => x.Oran).First();
            tasimaMetni += Dl($"\r\nAlt tabakalar: en yüksek kullanım {enKritik.Oran:0.##} ({enKritik.Tabaka}, z={enKritik.Z:0.##} m) → {(enKritik.Oran > 1 ? "SAĞLAMIYOR" : "sağlıyor")}",
                              $"\r\nUnderlying layers: highest utilisation {enKritik.Oran:0.##} ({enKritik.Tabaka}, z={enKritik.Z:0.##} m) → {(enKritik.Oran > 1 ? "NOT SATISFIED" : "satisfied")}");
        }

        // The bearing card passes only when the base check passes and no sub-layer is weak.
        Card(_liveBearing, "TAŞIMA", tasimaMetni, sonuc.BearingOk && !altTabakaZayif);
        Card(_liveEcc, "TABAN / e",
             $"{RetainingAnalysisService.EksantrisiteYonlu(sonuc.Eccentricity, "0.000")}  B′={sonuc.EffectiveBaseWidth:0.##} m  qmin={sonuc.QMin:0.##}",
             !sonuc.HasTensionZone);

        IReadOnlyList<RetainingGabionSira>? siralar = sonuc.GabionSiralari;
        // Both flags are false when the list is null or empty, and these flags are what the later
        // siralar! uses rely on.
        bool siraKaymaYetersiz = siralar is { Count: > 0 } && siralar.Any(x => x.KaymaOrani < 1);
        bool siraDevrilmeYetersiz = siralar is { Count: > 0 } && siralar.Any(x => x.DevrilmeOrani < 1);

        string kaymaSirasi = siraKaymaYetersiz
            ? Dl($"   |   sıra arayüzü en düşük {siralar!.Min(x => x.KaymaOrani):0.##}",
                 $"   |   course interface lowest {siralar!.Min(x => x.KaymaOrani):0.##}")
            : "";
        // The displacement text appears only for a successful Newmark run with Kmax above 1e-9.
        string otelenme = newmark is not null && newmark.Basarili && newmark.Kmax > 1e-9
            ? Dl($"   |   ötelenme {newmark.TasarimMm:0.0} / izin {newmark.IzinVerilenMm:0.0} mm",
                 $"   |   displacement {newmark.TasarimMm:0.0} / allowed {newmark.IzinVerilenMm:0.0} mm")
            : "";
        Card(_liveSlide, "KAYMA",
             Dl($"Güvenlik={sonuc.SlidingRatio:0.##}", $"Safety={sonuc.SlidingRatio:0.##}") + kaymaSirasi + otelenme,
             sonuc.SlidingOk && !newmarkAsildi && !siraKaymaYetersiz);

        // A case name containing DEPREM selects the seismic overturning factor, and any other case
        // the static one. The same value feeds the card, OverturningOk and hepsiTamam.
        double gammaRDev = sonuc.CaseName.Contains("DEPREM") ? _data.Settings.GammaRDev : _data.Settings.GammaRDevStatic;
        string devrilmeSirasi = siraDevrilmeYetersiz
            ? Dl($"   |   sıra arayüzü en düşük {siralar!.Min(x => x.DevrilmeOrani):0.##}",
                 $"   |   course interface lowest {siralar!.Min(x => x.DevrilmeOrani):0.##}")
            : "";
        Card(_liveOver, "DEVRİLME", $"R/E={sonuc.OverturningRatio:0.##}  ≥ {gammaRDev:0.##}" + devrilmeSirasi,
             sonuc.OverturningOk(gammaRDev) && !siraDevrilmeYetersiz);

        // A shear key with passive resistance turned off gets its own warning line below.
        bool anahtarPasifsiz = _wall.HasBaseKey && !_data.Settings.IncludePassiveResistance;
        // The internal MSE check runs only for reinforced-soil walls; for every other wall it is
        // null.
        RetainingMseIcSonucu? mseIc = _wall.WallType == RetainingWallType.ReinforcedSoil ? RetainingMseIc.Hesapla(_wall, _data.Settings) : null;
        bool mseIcYetersiz = mseIc is not null && mseIc.Basarili && (mseIc.EnKritikKopma > 1 || mseIc.EnKritikSiyrilma > 1);

        // Ic denge karti yalniz donatili zeminde ve sira sonucu varken gorunur.
        bool mseKartiGorunur = false;
        if (_wall.WallType == RetainingWallType.ReinforcedSoil && mseIc is not null && mseIc.Basarili && mseIc.Siralar is { Count: > 0 })
        {
            RetainingMseIcOzetSonucu mseOzet = RetainingMseIcOzet.Hazirla(mseIc, sonuc.CaseName.Contains("DEPREM"));
            Card(_liveMseIc, Dl("İÇ DENGE", "INTERNAL"), mseOzet.KartMetni, mseOzet.Tamam);
            mseKartiGorunur = true;
        }

        // Column 4 collapses to zero width when the internal card is hidden, so the other cards
        // share its space.
        status.ColumnStyles[4].Width = mseKartiGorunur ? 14f : 0f;
        _liveMseIc.Visible = mseKartiGorunur;

        DonatiDetayKartiYenile();

        // Only findings at the Hata level count; warnings do not mark the results as unreliable.
        int girdiHatasi = RetainingGirdiDenetim.Denetle(_wall, _data.Settings).Count(x => x.Duzey == RetainingBulguDuzeyi.Hata);

        string tasimaUyarisi = sonuc.BearingOk
            ? ""
            : Dl($"  •  TAŞIMA: taban tabakası {tabanAraligi} (taban −{taban.Item4:0.##} m)",
                 $"  •  BEARING: base layer {tabanAraligi} (base −{taban.Item4:0.##} m)");
        string altTabakaUyarisi = altTabakaZayif
            ? Dl($"  •  ZAYIF ALT TABAKA: {altTabaka.EnKritikTabaka} (z={altTabaka.EnKritikZ:0.##} m, Δσ/qt,net={altTabaka.EnKritikOran:0.##})",
                 $"  •  WEAK UNDERLYING LAYER: {altTabaka.EnKritikTabaka} (z={altTabaka.EnKritikZ:0.##} m, Δσ/qt,net={altTabaka.EnKritikOran:0.##})")
            : "";
        string anahtarUyarisi = anahtarPasifsiz
            ? Dl("  •  ANAHTAR VAR ama PASİF DİRENÇ KAPALI — anahtarın asıl kazancı sayılmıyor (bilançoya bakın)",
                 "  •  SHEAR KEY PRESENT but PASSIVE RESISTANCE OFF — the key's main benefit is not counted (see the balance)")
            : "";
        string rUyarisi = newmark is not null && newmark.RAykiri
            ? Dl($"  •  TBDY 16.12.2.2 İHLALİ: doygun riskli tabaka varken r = {_wall.R:0.##} alınamaz (en fazla 1,0)",
                 $"  •  TBDY 16.12.2.2 VIOLATION: r = {_wall.R:0.##} is not allowed with a saturated susceptible layer (max 1.0)")
            : "";
        string girdiUyarisi = girdiHatasi > 0
            ? Dl($"  •  GİRDİ HATASI ({girdiHatasi}) — sonuçlar güvenilmez, Analiz ▸ Girdi denetimi",
                 $"  •  INPUT ERROR ({girdiHatasi}) — results are not reliable, Analysis ▸ Input check")
            : "";
        string toptanGocmeUyarisi = DayanmaGirdiDamgasi.ToptanGocmeEskimis(_wall, _data.Settings)
            ? "  •  " + OrtakDil.Metin("TOPTAN GÖÇME") + ": " + DayanmaGirdiDamgasi.EskimisMetni
            : "";
        string mseUyarisi = mseIcYetersiz
            ? Dl("  •  TOPRAKARME İÇ STABİLİTE: ", "  •  REINFORCED SOIL INTERNAL STABILITY: ")
              + RetainingMseIc.Teshis(mseIc!.EnKritikKopma, mseIc.EnKritikSiyrilma, mseIc.GerekliL, _wall.MseStripLength)
            : "";
        string otelenmeUyarisi = newmarkAsildi
            ? Dl($"  •  ÖTELENME: {newmark!.TasarimMm:0.0} mm > Tablo 16.7 izni {newmark.IzinVerilenMm:0.0} mm (r={_wall.R:0.##}) — r SEÇİMİ DOĞRULANMIYOR",
                 $"  •  DISPLACEMENT: {newmark!.TasarimMm:0.0} mm > Table 16.7 allowance {newmark.IzinVerilenMm:0.0} mm (r={_wall.R:0.##}) — r CHOICE NOT VERIFIED")
            : "";

        string minimumBasincUyarisi = "";
        // The share of the active thrust is printed. A minimum of 1.5 against active 4 plus
        // dynamic 1 prints 30 %, and a total of 1e-9 or less prints 100 %.
        if (sonuc.MinimumTabanKuvvet > 1e-6)
        {
            double toplamItki = sonuc.ActiveForce + sonuc.DynamicForce;
            minimumBasincUyarisi = Dl($"  •  MİNİMUM TASARIM BASINCI YÖNETİYOR: aktif itkinin {sonuc.MinimumTabanKuvvet:0.00} t/m'si ",
                                      $"  •  MINIMUM DESIGN PRESSURE GOVERNS: {sonuc.MinimumTabanKuvvet:0.00} t/m of the active thrust ")
                                   + $"({(toplamItki > 1e-9 ? 100d * sonuc.MinimumTabanKuvvet / toplamItki : 100d):0} %) "
                                   + Dl("zeminden değil ayardan geliyor (", "comes from the setting, not the soil (")
                                   + OrtakDil.Metin(RetainingMinimumYanal.Tanim(_data.Settings))
                                   + ")";
        }

        // The case name and governing message come first, then each warning in a fixed order;
        // warnings that do not apply are empty strings and leave no gap.
        _liveMessage.Text = string.Concat(new[]
        {
            Dl("YÖNETEN: ", "GOVERNING: "),
            OrtakDil.Metin(sonuc.CaseName),
            "  •  ",
            RetainingAnalysisService.MesajDilde(sonuc.GoverningMessage),
            tasimaUyarisi,
            altTabakaUyarisi,
            anahtarUyarisi,
            rUyarisi,
            girdiUyarisi,
            toptanGocmeUyarisi,
            mseUyarisi,
            otelenmeUyarisi,
            minimumBasincUyarisi,
        });

        // Checks the same conditions as the cards, plus internal MSE, so one failing check turns
        // the message from green to red.
        bool hepsiTamam = sonuc.BearingOk && sonuc.SlidingOk && sonuc.OverturningOk(gammaRDev)
                          && !altTabakaZayif && !newmarkAsildi && !mseIcYetersiz && !siraKaymaYetersiz && !siraDevrilmeYetersiz;
        _liveMessage.ForeColor = hepsiTamam ? Color.FromArgb(28, 122, 72) : Color.FromArgb(174, 62, 52);

        // Any input error sets the facade status to Bilinmiyor, whatever the check results are.
        RetainingCepheDurum cepheDurumu = girdiHatasi > 0
            ? RetainingCepheDurum.Bilinmiyor
            : hepsiTamam ? RetainingCepheDurum.Saglandi : RetainingCepheDurum.Kaldi;
        // The status is written for this wall before the facade is rebuilt from the alternatives.
        _cephe.DurumYaz(_wall.Id, cepheDurumu);
        _cephe.Kur(_data.Alternatives, _wall.Id);

        // The section view fits itself only when skipSectionFit is false.
        _section.Bind(_wall, _data.Settings, sonuc, _data.SoilLibrary, !skipSectionFit);
        _perspective.Bind(_wall);
        _thumb.Bind(_wall);
    }

    /// <summary>Donati detayini etkileyen girdilerin ve secimlerin kultur bagimsiz damgasi.</summary>
    private string DonatiDetayDamgasi()
    {
        // Each choice is written as key=diameter/spacing in list order, for example a=12/15, and
        // joined with ';'. Invariant formatting keeps the decimal separator the same in every
        // culture, so the stamp stays comparable.
        string secimler = string.Join(";", _wall.DonatiSecimleri.Select(d => FormattableString.Invariant($"{d.Anahtar}={d.CapMm}/{d.AralikCm}")));
        return DayanmaGirdiDamgasi.Hesapla(_wall, _data.Settings) + "|" + secimler
               + FormattableString.Invariant($"|{_data.Settings.KancaIndirimi}|{_data.Settings.SarimIndirimi}|{_data.Settings.DonatiAralik5Kati}|{_data.Settings.DusayBindirmeTekil}|{_data.Settings.BindirmeYatayDonatiSiklastir}");
    }
}
