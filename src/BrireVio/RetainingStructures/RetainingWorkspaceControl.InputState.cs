/*
 * Copies the current wall model into the workspace's boxes, check boxes and combo boxes. It then
 * enables, disables, shows or hides those controls according to wall type, template and option
 * flags. LoadWallToInputs raises _loading for the whole fill and lowers it at the end. After
 * filling, it runs the Update…State methods, which read the just-filled check boxes and combo
 * state. Every per-field switch goes through EnableInput, which uses the same string keys as Set.
 * Ipucu attaches one tooltip to a box and its label.
 */
using System.ComponentModel;
using System.Globalization;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public sealed partial class RetainingWorkspaceControl : UserControl
{
    /// <summary>
    /// With geometryOnly true, soil, water, backfill, wall type, template, check boxes and row
    /// grids are left as they are. The geometry fields and the closing state updates still run.
    /// With no wall it returns at once, and _loading is left untouched.
    /// </summary>
    private void LoadWallToInputs(bool geometryOnly = false)
    {
        if (_wall is null) return;
        _loading = true;
        Set("H", _wall.Height);
        Set("B", _wall.BaseWidth);
        Set("T", _wall.TopWidth);
        Set("Df", _wall.Embedment);
        Set("tb", _wall.BaseThickness);
        Set("toe", _wall.ToeWidth);
        Set("stemT", _wall.StemThicknessTop);
        Set("stemB", _wall.StemThicknessBottom);
        Set("heel", _wall.RcHeelWidth);
        Set("c21", _wall.RcStemFrontWiden);
        Set("c22", _wall.RcStemRearWiden);
        Set("rsDepth", _wall.ReliefSlabDepth);
        Set("rsLen", _wall.ReliefSlabLength);
        Set("rsThk", _wall.ReliefSlabThickness);
        Set("stoneF", _wall.StoneFrontBatterDeg);
        Set("stoneR", _wall.StoneRearBatterDeg);
        Set("tasTaban", _wall.TasTabanEgimDeg);
        Set("kgmRenvefen", _wall.KgmRenvefenYuksekligi);
        Set("basH", _wall.TasBasamakYuksekligi);
        Set("basB", _wall.TasBasamakGenisligi);
        Set("cbThk", _wall.ConcreteBaseThickness);
        Set("cbToe", _wall.ConcreteBaseToeExt);
        Set("cbHeel", _wall.ConcreteBaseHeelExt);
        _chkConcreteBase.Checked = _wall.HasConcreteBase;
        _chkTemelDonatisiz.Checked = _wall.BetonTemelDonatisiz;
        Set("duvarL", _wall.DuvarToplamUzunlukM);
        // The enum value is used directly as the index, so the combo's items must follow the
        // enum's member order.
        _cmbKotRef.SelectedIndex = (int)_wall.KotReferansi;
        if (_inputs.TryGetValue("kotDeger", out var kd))
            kd.Text = _wall.KotReferansDegeriM.ToString("0.###", CultureInfo.CurrentCulture);
        Set("derzTan", _wall.DerzTanDelta);
        Set("derzC", _wall.DerzKohezyon);
        _chkHatil.Checked = _wall.HatilVar;
        Set("hatilAralik", _wall.HatilAralikM);
        HatilSeviyeleriniYaz();
        Set("hatilH", _wall.HatilYukseklikM);
        _cmbSaha.SelectedIndex = _wall.SahaTarihcesi == RetainingSahaTarihcesi.Dolgu ? 1 : 0;
        var ms = _data.Settings.MalzemeIle(_wall);
        _cmbBeton.SelectedItem = RetainingMalzeme.BetonSinifiAdi(ms.Fck);
        _cmbDonati.SelectedItem = RetainingMalzeme.DonatiSinifiAdi(ms.Fyk);
        HatilKutusunuYaz();
        _cmbHatilBeton.Enabled = _wall.WallType == RetainingWallType.Stone;
        // Cover is kept in metres and shown in centimetres, e.g. 0.05 becomes 5.
        Set("pasCm", ms.PasPayi * 100.0);
        MalzemeOzetiYaz();

        // The rounded slope minus 3 picks the item, clamped to 0..2: 3 gives 0, 4 gives 1, 5 gives
        // 2, 7 still gives 2 and 2 still gives 0.
        _cmbKgmOn.SelectedIndex = Math.Clamp((int)Math.Round(_wall.KgmOnEgim) - 3, 0, 2);
        _cmbKgmArka.SelectedIndex = Math.Clamp((int)Math.Round(_wall.KgmArkaEgim) - 3, 0, 2);
        // A sloped base selects item 0 and a flat base selects item 1.
        _cmbKgmTaban.SelectedIndex = _wall.KgmTabanEgik ? 0 : 1;
        // IndexOf returns -1 for an abak not listed in KgmAbakSirasi; Math.Max turns that into the
        // first item.
        _cmbKgmAbak.SelectedIndex = Math.Max(0, Array.IndexOf(KgmAbakSirasi, _wall.KgmAbak));

        Set("retSurf", _wall.RetainedSurfaceDepth);
        Set("fbProj", _wall.FrontButtressProjection);
        Set("fbTop", _wall.FrontButtressTopDepth);
        Set("fbWeb", _wall.FrontButtressWebThickness);
        Set("fbSpc", _wall.FrontButtressSpacing);
        Set("rbProj", _wall.RearButtressProjection);
        Set("rbTop", _wall.RearButtressTopDepth);
        Set("rbWeb", _wall.RearButtressWebThickness);
        Set("rbSpc", _wall.RearButtressSpacing);
        Set("fbBas", _wall.FrontButtressBasamakGenisligi);
        Set("fbTab", _wall.FrontButtressTabYuksekligi);
        Set("rbBas", _wall.RearButtressBasamakGenisligi);
        Set("rbTab", _wall.RearButtressTabYuksekligi);
        Set("keyW", _wall.BaseKeyWidth);
        Set("keyD", _wall.BaseKeyDepth);
        Set("keyX", _wall.BaseKeyOffset);
        Set("gabW", _wall.GabionBoxWidth);
        Set("gabH", _wall.GabionBoxHeight);
        Set("gabL", _wall.GabionBoxLength);
        Set("gabTan", _wall.GabionSiraTanDelta);
        Set("gabC", _wall.GabionSiraKohezyon);
        Set("kuyuBt", _wall.KuyuTemelGenisligi);
        Set("kuyuHt", _wall.KuyuTemelYuksekligi);
        SetSigned("kuyuN", _wall.KuyuUstYuku.NTonM);
        SetSigned("kuyuE", _wall.KuyuUstYuku.EksantrisiteM);
        Set("kuyuHy", _wall.KuyuUstYuku.HTonM);
        SetSigned("kuyuMo", _wall.KuyuUstYuku.MTonM);
        Set("mseL", _wall.MseStripLength);
        // The box shows the model value times 1000, e.g. 0.05 appears as 50.
        Set("mseB", _wall.MseSeritGenisligi * 1000.0);
        Set("mseT", _wall.MseSeritKalinligi);
        Set("mseKor", _wall.MseKorozyonPayi);
        Set("mseFy", _wall.MseCelikFy);
        Set("mseCu", _wall.MseCu);
        Set("mseTult", _wall.MseGeoTult);
        Set("mseRFid", _wall.MseRFid);
        Set("mseRFcr", _wall.MseRFcr);
        Set("mseRFd", _wall.MseRFd);
        Set("mseHasirT", _wall.MseHasirTelCapi);
        Set("mseHasirSt", _wall.MseHasirEnineAralik);
        Set("mseGeoAlfa", _wall.MseGeoAlfa);
        Set("mseGeoFs", _wall.MseGeoFYildizCarpani);
        Set("mseBag", _wall.MseBaglantiDayanimi);
        Set("msePga", _wall.MsePga);
        Set("mseS1", _wall.MseS1);
        Set("mseFpga", _wall.MseFpga);
        Set("mseFv", _wall.MseFv);
        Set("mseBoyTel", _wall.MseHasirBoyTelCapi);
        Set("mseCRcr", _wall.MseBaglantiCRcr);
        Set("mseRFdYuz", _wall.MseBaglantiRFdYuz);
        _chkMseAB.Checked = _wall.MseSahaSinifiAB;
        _chkMseYapi.Checked = _wall.MseYapiTasiyor;
        _cmbMsePolimer.SelectedIndex = (int)_wall.MsePolimer;
        _cmbMseYontem.SelectedIndex = _wall.MseYontem == RetainingMseYontem.LRFD ? 1 : 0;
        _cmbMseDonati.SelectedIndex = (int)_wall.MseDonatiTipi;
        MseAlanGorunumunuGuncelle();
        Set("mseSv", _wall.MseStripVerticalSpacing);
        Set("mseSh", _wall.MseStripHorizontalSpacing);
        Set("mseBatter", _wall.MseFacingBatterDeg);
        Set("mseFt", _wall.MseFacingThickness);
        Set("mseFh", _wall.MseFacingHeight);
        Set("depth3D", _wall.SceneDepth3D);
        // The text fields live in _textInputs, apart from the numeric _inputs used by Set.
        if (_textInputs.TryGetValue("anoBoylari", out var ano))
            ano.Text = RetainingAno.Metin(_wall.AnoBoylariM);
        // This writes to the model, not just the UI, and runs in both modes. In a full load it
        // comes before the SDS box is filled, so that box then shows 0.
        if (_wall.KuyuDepremKapali(_data.Settings))
            _wall.Sds = 0;
        if (!geometryOnly)
        {
            Set("SDS", _wall.Sds);
            Set("beta", _wall.BackfillSlopeDeg);
            Set("gL1", _wall.GroundFlatLength);
            Set("gRise", _wall.BenchRise);
            Set("waterR", _wall.WaterDepthRetained);
            Set("waterP", _wall.WaterDepthPassive);
            Set("bfGamma", _wall.Backfill.Gamma);
            SetT("bfName", _wall.Backfill.Name);
            Set("bfGammaSat", _wall.Backfill.GammaSat);
            Set("bfPhi", _wall.Backfill.Phi);
            Set("bfC", _wall.Backfill.Cohesion);
            // Item order is: default 0, BirBolucPhi 1, Sifir 2. Any other value falls back to item
            // 0.
            _cmbBfDelta.SelectedIndex = _wall.Backfill.DeltaSecim switch
            {
                RetainingDeltaSecim.BirBolucPhi => 1,
                RetainingDeltaSecim.Sifir => 2,
                _ => 0
            };
            _cmbGecirimlilik.SelectedIndex = _wall.DinamikGecirimlilik == RetainingDinamikGecirimlilik.Gecirimli ? 1 : 0;
            _cmbTabanDrenaj.SelectedIndex = _wall.TabanDrenaji == RetainingTabanDrenaji.Drenajsiz ? 1 : 0;
            Set("bfSlope", _wall.BackfillCutSlopeDeg);
            Set("bfWidth", _wall.BackfillMinWidth);
            _chkBackfill.Checked = _wall.HasBackfill;
            _cmbMseFacing.SelectedIndex = _wall.MseFacingType switch
            {
                RetainingMseFacing.BlockFacing => 1,
                RetainingMseFacing.WrapAround => 2,
                _ => 0
            };
            _cmbGround.SelectedIndex = _wall.GroundShape switch
            {
                RetainingGroundShape.Egimli => 1,
                RetainingGroundShape.DuzSonraEgimli => 2,
                RetainingGroundShape.EgimliSonraDuz => 3,
                _ => 0
            };
            _cmbType.SelectedIndex = TipIndeksi(_wall.WallType);
            // Rebuilds the template list from the model's WallType, not from the combo just set.
            PopulateTemplates();
            // R is bucketed with a small tolerance: 1.0 gives 0, 1.5 gives 1, 2.0 gives 2, and
            // 1.505 still gives 1.
            _cmbR.SelectedIndex = _wall.R <= 1.01 ? 0 : _wall.R <= 1.51 ? 1 : 2;
            _cmbGabionProfile.SelectedIndex = _wall.GabionProfileMode switch
            {
                RetainingGabionProfileMode.RearSlope => 1,
                RetainingGabionProfileMode.Manual => 2,
                _ => 0
            };
            // The check box is inverted: checked means the wall has no groundwater.
            _chkNoGroundwater.Checked = !_wall.HasGroundwater;
            _chkFrontButtress.Checked = _wall.HasFrontButtress;
            _chkRearButtress.Checked = _wall.HasRearButtress;
            _chkFbBaglanti.Checked = _wall.FrontButtressBaglantiBolgesi;
            _chkRbBaglanti.Checked = _wall.RearButtressBaglantiBolgesi;
            _chkRelief.Checked = _wall.HasReliefSlab;
            _chkBaseKey.Checked = _wall.HasBaseKey;
            _chkTasPasifAnkraj.Checked = _wall.TasPasifAnkraj;
            // Grids and row lists are rebuilt only in a full load.
            RefreshLayerGrids();
            RefreshLoads();
            RefreshGabionRows();
            LoadAnkrajRows();
            LoadKuyuRows();
        }

        // These run last because several of them read check boxes filled above, such as
        // _chkConcreteBase, _chkFrontButtress and _chkRelief. In geometryOnly mode they read
        // whatever those boxes already held.
        UpdateWallParameterState();
        UpdateButtressKeyState();
        UpdateWaterInputState();
        UpdateBackfillState();
        UpdateGroundInputState();
        _loading = false;
    }

    /// <summary>
    /// Rebuilds the template choices for the model's wall type. Stone gets three, Gabion and
    /// ReinforcedSoil one each, and every other type two. It then selects the model's template.
    /// </summary>
    private void PopulateTemplates()
    {
        if (_wall is null) return;
        _cmbTemplate.Items.Clear();
        if (_wall.WallType == RetainingWallType.Stone)
        {
            _cmbTemplate.Items.Add(new TemplateItem("Karayolları tipi (abaklı)", RetainingTemplate.StoneKgm));
            _cmbTemplate.Items.Add(new TemplateItem("Basamaklı (arka kademeli)", RetainingTemplate.StoneBasamakli));
            _cmbTemplate.Items.Add(new TemplateItem("Trapez / Özel (açılardan)", RetainingTemplate.StoneManual));
        }
        else if (_wall.WallType == RetainingWallType.Gabion)
        {
            _cmbTemplate.Items.Add(new TemplateItem("Gabion kademeli dizilim", RetainingTemplate.GabionStack));
        }
        else if (_wall.WallType == RetainingWallType.ReinforcedSoil)
        {
            _cmbTemplate.Items.Add(new TemplateItem("Şeritli toprakarme (parametrik)", RetainingTemplate.MseStrip));
        }
        else
        {
            _cmbTemplate.Items.Add(new TemplateItem("Konsol Betonarme", RetainingTemplate.RcCantilever));
            _cmbTemplate.Items.Add(new TemplateItem("Kuyu temel (kademeli gövde)", RetainingTemplate.KuyuTemel));
        }
        // FirstOrDefault over an int range yields 0 when nothing matches, so a template that does
        // not belong to this wall type selects the first item.
        int sec = Enumerable.Range(0, _cmbTemplate.Items.Count)
            .FirstOrDefault(i => (_cmbTemplate.Items[i] as TemplateItem)?.Value == _wall.Template);
        _cmbTemplate.SelectedIndex = sec;
    }

    /// <summary>
    /// Shows the group that matches the wall type and switches the geometry inputs that apply to
    /// the chosen template.
    /// </summary>
    private void UpdateWallParameterState()
    {
        if (_wall is null) return;
        bool stone = _wall.WallType == RetainingWallType.Stone;
        bool concrete = _wall.WallType == RetainingWallType.ReinforcedConcrete;
        bool gabion = _wall.WallType == RetainingWallType.Gabion;
        bool mse = _wall.WallType == RetainingWallType.ReinforcedSoil;
        _chkTasPasifAnkraj.Text = OrtakDil.Sec(
            "Taş duvarda pasif ankraj / rock bolt",
            "Passive anchor / rock bolt on stone wall");
        _chkTasPasifAnkraj.Visible = stone;
        // The anchor group appears for every reinforced concrete wall, but for a stone wall only
        // when passive anchoring is switched on.
        _ankrajGroup.Visible = concrete || (stone && _wall.TasPasifAnkraj);
        // A reinforced concrete wall on the KuyuTemel template shows the kuyu group instead of the
        // ordinary reinforced concrete group.
        bool kuyu = concrete && _wall.Template == RetainingTemplate.KuyuTemel;
        _kuyuGroup.Visible = kuyu;
        _rcGroup.Visible = concrete && !kuyu;
        _stoneGroup.Visible = stone;
        _gabionGroup.Visible = gabion;
        _mseGroup.Visible = mse;
        // Height is locked for gabion and kuyu walls and embedment for kuyu walls. SDS stays
        // editable for kuyu only when the settings turn on kuyu seismic analysis.
        EnableInput("H", !gabion && !kuyu);
        EnableInput("Df", !kuyu);
        EnableInput("SDS", !kuyu || _data.Settings.KuyuTemelDepremAnalizi);
        bool manuel = stone && _wall.Template == RetainingTemplate.StoneManual;
        bool basamakli = stone && _wall.Template == RetainingTemplate.StoneBasamakli;
        // kgm covers any stone template other than manual or stepped, StoneKgm included.
        bool kgm = stone && !manuel && !basamakli;
        // B, stemB and kgmRenvefen are always disabled, so the user can never type into them.
        EnableInput("B", false);
        EnableInput("stemB", false);
        UpdateReliefSlabInputState();
        EnableInput("stoneF", manuel || basamakli);
        EnableInput("stoneR", manuel);
        // The base slope is editable only for manual or stepped stone walls without a concrete
        // base plate.
        EnableInput("tasTaban", (manuel || basamakli) && !_chkConcreteBase.Checked);
        EnableInput("basH", basamakli);
        EnableInput("basB", basamakli);
        _cmbKgmAbak.Enabled = kgm;
        EnableInput("kgmRenvefen", false);
        // Top width is locked only for the KGM template with abak Sekil419A or Sekil419B.
        EnableInput("T", !(kgm && _wall.KgmAbak is RetainingKgmAbak.Sekil419A or RetainingKgmAbak.Sekil419B));
        _cmbKgmOn.Enabled = kgm;
        _cmbKgmArka.Enabled = kgm;
        // The KGM base slope combo needs both the KGM template and no concrete base plate.
        _cmbKgmTaban.Enabled = kgm && !_chkConcreteBase.Checked;
        bool hatilli = stone && _chkHatil.Checked;
        // Horizontal bond beams force the concrete base check box on and then lock it. Only the
        // check box changes here; this method does not write HasConcreteBase.
        if (hatilli && !_chkConcreteBase.Checked)
        {
            _chkConcreteBase.Checked = true;
        }
        _chkConcreteBase.Enabled = stone && !hatilli;
        // The tooltip text depends on hatilli: one text for when bond beams force the base,
        // another describing the base plate.
        _tip.SetToolTip(_chkConcreteBase, OrtakDil.Metin(hatilli
            ? "Yatay hatıl seçiliyken ZORUNLU: en alt hatıl, duvarın temele oturduğu düzlemi\nbetonarme bir kesitle bağlamak içindir; bu işi taş gövdenin altındaki plak zaten yapar.\nİkisi birlikte olmazsa aynı kotta iki eleman çakışır."
            : "Taş gövde betonarme taban plağının ÜSTÜNE oturur.\nAğırlık kompozit (taş γ + beton γ), taban sürtünmesi BETON-ZEMİN arayüzüdür,\nB ve basınç kolonu plak ALTINA iner. Plak yatay olduğu için KGM 1:5 eğik taban\nkendiliğinden düzleşir. Derz taraması yalnız taş gövdede koşar."));
        // The plate's thickness, toe and heel inputs and the unreinforced-base option are only
        // open when a stone wall has its base plate checked.
        bool cb = stone && _chkConcreteBase.Checked;
        EnableInput("cbThk", cb);
        EnableInput("cbToe", cb);
        EnableInput("cbHeel", cb);
        _chkTemelDonatisiz.Enabled = cb;
        // The column count check keeps this from indexing a grid with fewer than six columns.
        // Column 5 is editable only for a gabion wall in Manual profile mode.
        if (_gabionRows.Columns.Count > 5)
            _gabionRows.Columns[5].ReadOnly = !gabion || _wall.GabionProfileMode != RetainingGabionProfileMode.Manual;
        GenisligiEsitle();
        // The thumbnail is rebound to the wall after every state pass.
        _thumb.Bind(_wall);
    }

    /// <summary>Dolgu kesimi kartlarını duyarlılığa uydurur: kapalıyken sönük.</summary>
    private void UpdateBackfillState()
    {
        bool acik = _wall?.HasBackfill ?? false;
        EnableInput("bfGamma", acik);
        EnableInput("bfGammaSat", acik);
        EnableInput("bfPhi", acik);
        EnableInput("bfC", acik);
        EnableInput("bfSlope", acik);
        EnableInput("bfWidth", acik);
    }

    /// <summary>
    /// Opens the front buttress, rear buttress and base key inputs only for a reinforced concrete
    /// wall whose matching box is checked. It also decides whether the relief slab may be used.
    /// </summary>
    private void UpdateButtressKeyState()
    {
        bool rc = _wall?.WallType == RetainingWallType.ReinforcedConcrete;
        bool fbOn = rc && _chkFrontButtress.Checked;
        bool rbOn = rc && _chkRearButtress.Checked;
        bool keyOn = rc && _chkBaseKey.Checked;
        EnableInput("fbProj", fbOn);
        EnableInput("fbTop", fbOn);
        EnableInput("fbWeb", fbOn);
        EnableInput("fbSpc", fbOn);
        EnableInput("rbProj", rbOn);
        EnableInput("rbTop", rbOn);
        EnableInput("rbWeb", rbOn);
        EnableInput("rbSpc", rbOn);
        // Both connection-zone boxes are forced checked and locked on every call. This overrides
        // the model values loaded earlier, and the step and tab inputs then follow only fbOn and
        // rbOn.
        _chkFbBaglanti.Checked = true;
        _chkRbBaglanti.Checked = true;
        _chkFbBaglanti.Enabled = false;
        _chkRbBaglanti.Enabled = false;
        EnableInput("fbBas", fbOn && _chkFbBaglanti.Checked);
        EnableInput("fbTab", fbOn && _chkFbBaglanti.Checked);
        EnableInput("rbBas", rbOn && _chkRbBaglanti.Checked);
        EnableInput("rbTab", rbOn && _chkRbBaglanti.Checked);
        EnableInput("keyW", keyOn);
        EnableInput("keyD", keyOn);
        EnableInput("keyX", keyOn);
        // rc is false when _wall is null, so the null-forgiving accesses are reached only with a
        // wall. A heel of 1e-6 or less counts as no heel.
        bool topuksuz = rc && _wall!.RcHeelWidth <= 1e-6;
        bool ankrajli = rc && _wall!.Ankrajlar.Count > 0;
        // With no heel or with any anchor, the relief slab is unchecked and its box locked.
        if ((topuksuz || ankrajli) && _chkRelief.Checked)
            _chkRelief.Checked = false;
        _chkRelief.Enabled = rc && !topuksuz && !ankrajli;
        // Called after the possible uncheck so the slab's depth, length and thickness boxes match
        // the new state.
        UpdateReliefSlabInputState();
        // The no-heel message takes precedence over the anchor message; otherwise the general
        // relief slab rules are shown.
        _tip.SetToolTip(_chkRelief, OrtakDil.Metin(topuksuz ? "Yük azaltma döşemesi TOPUĞUN üzerine oturur; topuk (arka ampatman) 0 iken kullanılamaz."
            : ankrajli ? "Ankrajlı duvarda yük azaltma döşemesi KULLANILAMAZ: ankraj döşemeyi delmek zorunda kalır. Önce ankrajları silin."
            : "Yük azaltma döşemesi arka payanda ile birlikte KULLANILAMAZ; işaretlenince arka payanda kapanır.\nBasınç azaltma ANALİZE işlenir (palye modeli); döşemenin kendi konsol tasarımı BETONARME penceresindedir.\nŞART: Lp ≥ topuk + (Hp − d)·tan(45° − φ/2). Ucu aktif kamanın dışına çıkmayan döşeme\naltındaki kütleyi üstündekinden AYIRAMAZ; bu durumda azaltma HİÇ SAYILMAZ (kısmi azaltma uydurulmaz).\nDöşeme yine çizilir ve betonarme tasarımı yapılır."));
    }

    private void UpdateReliefSlabInputState()
    {
        // A null wall makes the first test false, and && then skips the RcHeelWidth read. The heel
        // threshold matches the one used in UpdateButtressKeyState.
        bool acik = _wall?.WallType == RetainingWallType.ReinforcedConcrete
            && _wall.RcHeelWidth > 1e-6 && _chkRelief.Checked;
        EnableInput("rsDepth", acik);
        EnableInput("rsLen", acik);
        EnableInput("rsThk", acik);
    }

    private void UpdateGroundInputState()
    {
        // A missing wall is treated as flat ground, which locks all three inputs.
        var shape = _wall?.GroundShape ?? RetainingGroundShape.Duz;
        // The slope angle applies to every shape but flat. The flat length applies only to
        // flat-then-sloped, and the rise only to sloped-then-flat.
        EnableInput("beta", shape != RetainingGroundShape.Duz);
        EnableInput("gL1", shape == RetainingGroundShape.DuzSonraEgimli);
        EnableInput("gRise", shape == RetainingGroundShape.EgimliSonraDuz);
    }

    private void Ipucu(string key, string metin)
    {
        // A key absent from either dictionary is skipped without error, so a label-less box still
        // gets its tooltip.
        if (_inputs.TryGetValue(key, out var box)) _tip.SetToolTip(box, OrtakDil.Metin(metin));
        if (_inputLabels.TryGetValue(key, out var lb)) _tip.SetToolTip(lb, OrtakDil.Metin(metin));
    }

    /// <summary>
    /// Keys with no box or label are ignored.
    /// </summary>
    private void EnableInput(string key, bool enabled)
    {
        if (_inputs.TryGetValue(key, out var box))
        {
            box.Enabled = enabled;
            // Disabled boxes get a light grey-blue background and their labels turn gray, so
            // locked fields stand out.
            box.BackColor = enabled ? Color.White : Color.FromArgb(235, 238, 241);
        }
        if (_inputLabels.TryGetValue(key, out var label))
            label.ForeColor = enabled ? SystemColors.ControlText : Color.Gray;
    }

    private void UpdateWaterInputState()
    {
        // With no wall, both water depth inputs are locked.
        bool enabled = _wall?.HasGroundwater ?? false;
        EnableInput("waterR", enabled);
        EnableInput("waterP", enabled);
    }
}
