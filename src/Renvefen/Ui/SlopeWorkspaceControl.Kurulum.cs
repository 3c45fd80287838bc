/*
 * Batch-exports section drawings for every stage, decides whether stored analysis results still
 * match the current inputs, wires the section view's events to this control, and rebuilds the
 * material and region lists. All of this reads and writes the single WorkspaceState in brf, which
 * the constructor also hands to the view bvw. List rebuilds set brh to true while they run, and
 * EskimeUyarisiniGoster returns early while brh is set, so the staleness warning is only raised
 * once a refresh has finished. DurumYuklendi runs the refresh methods in a fixed order after a
 * project load and keeps the dirty flag unchanged across them.
 */
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using QuadeLin.Cizim;
using QuadeLin.Korelasyon;
using QuadeLin.Ortak;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using Region = Renvefen.Core.Region;
using U = Renvefen.Core.Uygulama.U;

namespace Renvefen.Ui;

public sealed partial class SlopeWorkspaceControl : UserControl
{
    /// <summary>
    /// Writes one section file per stage into a folder the user picks. A failing stage is recorded
    /// and skipped, so the other stages still run, and a summary lists written files and failures.
    /// </summary>
    void ToplutaKesitTara()
    {
        // The stages are copied into a list before the loop, so the count and the indexes stay
        // fixed for the progress arithmetic.
        var asamalar = brf.Asamalar.ToList();
        if (asamalar.Count == 0)
        {
            QuadeLin.Ortak.Mesaj.Show(U.Pick(ama.apx.SD(), ama.apx.Sd()),
                U.Pick(ama.apx.SE(), ama.apx.Se()), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        using var klasor = new FolderBrowserDialog
        {
            Description = U.Pick(ama.apx.SF(), ama.apx.Sf()),
            UseDescriptionForTitle = true,
        };
        // If the folder dialog is cancelled, the method returns before the progress dialog is
        // created.
        if (klasor.ShowDialog(FindForm()) != DialogResult.OK)
            return;
        var olusanlar = new List<string>();
        var bozuklar = new List<string>();
        // kullanilan lives across all iterations and is passed to BenzersizYol each time, so names
        // chosen for earlier stages are seen when later names are picked.
        var kullanilan = new HashSet<string>();
        using var ilerleme = new ProgressDialog(FindForm(),
            U.Pick(ama.apx.SG(), ama.apx.Sg()));
        ilerleme.Show(FindForm());
        // The loop runs on the UI thread, so DoEvents is what lets the progress dialog paint
        // before and between stages.
        Application.DoEvents();
        for (int s = 0; s < asamalar.Count; s++)
        {
            var asama = asamalar[s];
            // The fraction counts finished stages. With 4 stages, the third (s = 2) reports 0.5.
            // The value never reaches 1 inside the loop.
            ilerleme.Report((double)s / asamalar.Count,
                U.Pick(ama.apx.rg() + asama.No + ama.apx.SH() + asamalar.Count + ama.apx.Sh(),
                    ama.apx.SI() + asama.No + ama.apx.SH() + asamalar.Count
                    + ama.apx.ND()));
            Application.DoEvents();
            try
            {
                // Each stage gets a fresh WorkspaceState loaded from its own JSON, so no stage
                // alters brf or the state of another stage.
                var durum = new WorkspaceState();
                ProjectStore.LoadFromString(asama.ProjeJson, durum);
                var model = durum.BuildModel(out var hata);
                // When BuildModel returns null, the stage number and the error text from hata go
                // to the failure list, and no file is written for that stage.
                if (model is null)
                {
                    bozuklar.Add(asama.No + ama.apx.Si() + hata);
                    continue;
                }
                string yol = RenvefenCizim.BenzersizYol(klasor.SelectedPath,
                    RenvefenCizim.AsamaDosyaAdi(asama), kullanilan);
                var (fs, yigin) = RenvefenCizim.KesitYaz(yol, model, durum.Search,
                    RenvefenCizim.Baslik(brf.Report, PlanSectionLabel(model) ?? string.Empty, asama),
                    GocmePlaniFabrikasi(durum, model, brf.PlanKuzeyAcisi));
                // The file name is followed by fs when fs is a finite number. Otherwise one of two
                // texts is appended, chosen by the yigin flag that KesitYaz returns.
                olusanlar.Add(Path.GetFileName(yol)
                    + (fs is { } fsDeger && double.IsFinite(fsDeger)
                        ? ama.apx.Sj() + fsDeger.ToString(ama.apx.eb())
                        : (yigin
                            ? ama.apx.aA()
                            : ama.apx.SJ())));
            }
            catch (Exception ex)
            {
                // Any exception from loading, building or writing ends only the current stage, and
                // its message joins the failure list.
                bozuklar.Add(asama.No + ama.apx.Si() + ex.Message);
            }
        }
        // The progress dialog is closed before the summary message box is shown.
        ilerleme.Close();
        string ozet = U.Pick(olusanlar.Count + ama.apx.SK(), olusanlar.Count + ama.apx.Sk())
            + Environment.NewLine + string.Join(Environment.NewLine, olusanlar);
        // The failure block and the Warning icon appear only when at least one stage failed.
        if (bozuklar.Count > 0)
            ozet += Environment.NewLine + Environment.NewLine + U.Pick(ama.apx.SL(), ama.apx.Sl()) + Environment.NewLine
                    + string.Join(Environment.NewLine, bozuklar);
        ozet += Environment.NewLine + Environment.NewLine + U.Pick(ama.apx.Mq(), ama.apx.MR());
        // Answering Yes starts a process with the selected folder path, wrapped on both sides by
        // the same ama.apx text.
        if (QuadeLin.Ortak.Mesaj.Show(ozet, U.Pick(ama.apx.SE(), ama.apx.Se()), MessageBoxButtons.YesNo,
                bozuklar.Count > 0 ? MessageBoxIcon.Warning : MessageBoxIcon.Information) == DialogResult.Yes)
            Process.Start(ama.apx.Ms(), ama.apx.kW() + klasor.SelectedPath + ama.apx.kW());
    }

    /// <summary>
    /// Elle eklenen zemin için sıradaki palet rengi.
    /// </summary>
    int SonrakiZeminRengi()
        => RenvefenZeminRenkleri.Sonraki(brf.Materials.Select(m => m.ArgbColor).ToList());

    /// <summary>
    /// Computes the input stamp of brf. A stored result whose stamp is in an old format is
    /// re-stamped with the current stamp, so Guncel then reports it as up to date instead of stale.
    /// </summary>
    bool GirdiGuncel()
    {
        string damga = RenvefenGirdiDamgasi.Hesapla(brf);
        var eskiSonuc = brx.Deger;
        if (eskiSonuc is not null && brx.Damga is { } eskiDamga
            && !RenvefenGirdiDamgasi.YeniBicim(eskiDamga))
            brx.Yaz(damga, eskiSonuc);
        return brx.Guncel(damga);
    }

    /// <summary>
    /// At most three changed inputs are passed on for the detailed reason text.
    /// </summary>
    string? EskimisNedeni()
        => RenvefenGirdiDamgasi.EskimisMetniAyrintili(
            RenvefenGirdiDamgasi.Degisenler(brx.Damga, brf, 3));

    /// <summary>
    /// Results count as stale only when some result exists (brl set or brk non-empty) and the
    /// inputs no longer match. With no result, this is never stale.
    /// </summary>
    bool SonucEskimis()
        => (brl is not null || brk.Count > 0) && !GirdiGuncel();

    /// <summary>
    /// Does nothing during a list rebuild or when results are current. Otherwise it clears both
    /// result labels and raises UstUyariDegisti with the reason text.
    /// </summary>
    void EskimeUyarisiniGoster()
    {
        if (brh || !SonucEskimis())
            return;
        string? neden = EskimisNedeni();
        bxg.Text = ama.apx.aA();
        bto.Text = ama.apx.aA();
        UstUyariDegisti?.Invoke(neden!);
    }

    /// <summary>
    /// Üst şeritteki uyarı metni değiştiğinde yeni metinle tetiklenir.
    /// </summary>
    public event Action<string>? UstUyariDegisti;

    /// <summary>
    /// When results are not stale, the top warning is reset with the ama.apx.aA() text.
    /// </summary>
    void btrAnalizEt_Click(object? sender, EventArgs e)
    {
        if (!SonucEskimis())
            UstUyariDegisti?.Invoke(ama.apx.aA());
    }

    /// <summary>
    /// The single workspace state shared by every refresh method and by the view bvw.
    /// </summary>
    readonly WorkspaceState brf = new WorkspaceState();
    /// <summary>
    /// Kept in the same order as the rows of bwi by BolgeleriYenile, so row i maps to brg[i].
    /// </summary>
    readonly List<Region> brg = new List<Region>();
    readonly Dictionary<SurfaceGenerator, int> bri = new Dictionary<SurfaceGenerator, int>();
    readonly List<(List<Pt>, SurfaceGenerator, double)> brj = new List<(List<Pt>, SurfaceGenerator, double)>();
    /// <summary>
    /// A non-empty list counts as an existing result in SonucEskimis.
    /// </summary>
    readonly List<SearchCandidate> brk = new List<SearchCandidate>();
    double brp = double.NaN;
    string brq = ama.apx.aA();
    double brr = 1.5;
    double brt = 1.5;
    /// <summary>
    /// Holds the last search result with the input stamp it was computed from. GirdiGuncel compares
    /// against that stamp.
    /// </summary>
    readonly DamgaliSonuc<SearchResult> brx = new DamgaliSonuc<SearchResult>();
    readonly HashSet<string> bry = new HashSet<string>();
    readonly List<SolverChoice> bse = new List<SolverChoice>();

    /// <summary>
    /// Controls and their texts are set up first. The view gets brf before its events are
    /// subscribed, and the mode and list refreshes run last, once the view and lists exist.
    /// </summary>
    public SlopeWorkspaceControl()
    {
        DenetimleriKur();
        AracCubuguCizicileriniKur();
        VarsayilanAyarlariYukle();
        SizmaSeceneginiYaz();
        AyarMenusuMetinleriniYaz();
        EkAracMetinleriniYaz();
        UreticiListesiniKur();
        SutunBasliklariniYaz();
        // Both input boxes share one KeyDown handler.
        foreach (TextBox kutu in new[] { bum, buo })
            kutu.KeyDown += Giris_KeyDown;
        bvw.State = brf;
        bvw.StatusChanged += OnSectionStatus;
        bvw.ModelChanged += OnGeometryChanged;
        bvw.RegionSelected += OnRegionSelected;
        bvw.RegionContextRequested += OnRegionContextMenu;
        bvw.SegmentContextRequested += OnSegmentContextMenu;
        bvw.RegionPaintRequested += Bolge_MalzemeAta;
        bvw.SurchargeDrawn += YukCizildi;
        bvw.SurchargeLengthRequested += YukUzunluguIstendi;
        // Starts in Select mode, which also clears any draft and checks the Select button.
        ModSec(EditMode.Select, bsz);
        ZeminleriYenile();
        RefreshAnchorList();
        BolgeleriYenile();
        byj.Text = U.Pick(ama.apx.SM(), ama.apx.Sm());
    }

    void SutunBasliklariniYaz()
    {
        bwj.HeaderText = U.T.ColNo.S;
        bwk.HeaderText = U.T.ColArea.S;
        bwl.HeaderText = U.T.ColKind.S;
        bwm.HeaderText = U.T.ColMaterial.S;
        bxi.HeaderText = U.T.ColNo.S;
        bxj.HeaderText = U.T.ColWidth.S;
        bxk.HeaderText = U.T.ColAlpha.S;
        bxl.HeaderText = U.T.ColLength.S;
        bxm.HeaderText = U.T.ColWeight.S;
        bxn.HeaderText = U.T.ColEffWeight.S;
        bxo.HeaderText = U.T.ColCohesion.S;
        bxp.HeaderText = U.T.ColPhi.S;
        bxq.HeaderText = U.T.ColTanPhi.S;
        bxr.HeaderText = U.T.ColHw.S;
        bxs.HeaderText = U.T.ColU.S;
        bxt.HeaderText = U.T.ColUb.S;
        bxu.HeaderText = U.T.ColCb.S;
        bxv.HeaderText = U.T.ColNeff.S;
        bxw.HeaderText = U.T.ColMAlpha.S;
        bxx.HeaderText = U.T.ColDriving.S;
        bxy.HeaderText = U.T.ColResisting.S;
        bxz.HeaderText = U.T.ColMaterial.S;
    }

    /// <summary>
    /// btr starts at its first entry. bts receives nine generator entries and also starts at the
    /// first.
    /// </summary>
    void UreticiListesiniKur()
    {
        btr.SelectedIndex = 0;
        bts.Items.AddRange(new object[]
        {
            U.Pick(ama.apx.SN(), ama.apx.Sn()),
            U.T.GenEntryExit.S,
            U.T.GenThreePoint.S,
            U.T.GenCentreGrid.S,
            U.T.GenLayerTangent.S,
            U.T.GenComposite.S,
            U.T.GenWeakLayer.S,
            U.T.GenWedge.S,
            U.T.GenUndermining.S,
        });
        bts.SelectedIndex = 0;
    }

    /// <summary>
    /// The warning check runs after the list rebuild has cleared brh.
    /// </summary>
    void ZeminleriYenile()
    {
        ZeminListesiniYenile();
        EskimeUyarisiniGoster();
    }

    void ZeminListesiniYenile()
    {
        // While brh is true, EskimeUyarisiniGoster returns immediately.
        brh = true;
        int secili = bwb.SelectedIndex;
        bwb.Items.Clear();
        foreach (var zemin in brf.Materials)
            bwb.Items.Add(ZeminEtiketi(zemin));
        // The old selection is restored only if it is still in range. Example: with index 4
        // selected, rebuilding to 3 materials leaves no selection.
        if (secili >= 0 && secili < brf.Materials.Count)
            bwb.SelectedIndex = secili;
        bwa.Text = $"{ama.apx.B()}{U.T.Materials}{ama.apx.na()}{brf.Materials.Count}{ama.apx.Dg()}";
        brh = false;
    }

    /// <summary>
    /// The label depends on the material kind. A rigid block shows unit weight, a gap shows only
    /// its name, and other kinds show unit weight, cohesion and friction angle, or undrained shear
    /// strength for the Undrained model. The wording follows U.English.
    /// </summary>
    static string ZeminEtiketi(SoilLayer zemin)
    {
        switch (zemin.Kind)
        {
            case MaterialKind.RigidBlock:
                return !U.English
                    ? zemin.Name + ama.apx.SO() + zemin.UnitWeight.ToString(ama.apx.CB())
                    : zemin.Name + ama.apx.So() + zemin.UnitWeight.ToString(ama.apx.CB());
            case MaterialKind.Gap:
                return U.English ? zemin.Name + ama.apx.Sp() : zemin.Name + ama.apx.SP();
            default:
                if (zemin.StrengthModel != StrengthModel.Undrained)
                    return zemin.Name + ama.apx.SQ() + zemin.UnitWeight.ToString(ama.apx.CB())
                        + ama.apx.Sq() + zemin.Cohesion.ToString(ama.apx.CB())
                        + ama.apx.SR() + zemin.FrictionAngle.ToString(ama.apx.CB())
                        + ama.apx.Ek();
                if (!U.English)
                    return zemin.Name + ama.apx.Sr() + zemin.UndrainedShearStrength.ToString(ama.apx.CB());
                return zemin.Name + ama.apx.SS() + zemin.UndrainedShearStrength.ToString(ama.apx.CB());
        }
    }

    void BolgeleriYenile()
    {
        brh = true;
        bwi.Rows.Clear();
        brg.Clear();
        int atanmamis = 0;
        foreach (var bolge in brf.Regions)
        {
            // An index outside the material list, including -1 after ZeminleriAktar, shows the
            // placeholder text instead of a name.
            string zeminAdi = bolge.MaterialIndex >= 0 && bolge.MaterialIndex < brf.Materials.Count
                ? brf.Materials[bolge.MaterialIndex].Name
                : ama.apx.ed();
            // With a graph, the area is the net area from the graph. Without one, it is the
            // region's own area.
            double netAlan = brf.Graph is null ? bolge.Area : brf.Graph.NetAreaOf(bolge);
            string alanMetni;
            // Both areas are shown only when they differ by more than 0.01. Net 12.40 against
            // gross 15.00 shows both, while 12.395 against 12.40 shows a single value.
            if (Math.Abs(netAlan - bolge.Area) > 0.01)
            {
                alanMetni = !U.English
                    ? netAlan.ToString(ama.apx.CB()) + ama.apx.Ss() + bolge.Area.ToString(ama.apx.CB()) + ama.apx.Dg()
                    : netAlan.ToString(ama.apx.CB()) + ama.apx.ST() + bolge.Area.ToString(ama.apx.CB()) + ama.apx.Dg();
            }
            else
            {
                alanMetni = netAlan.ToString(ama.apx.CB(), CultureInfo.CurrentCulture);
            }
            bwi.Rows.Add(bolge.Label, alanMetni, BolgeTuruAdi(bolge.Kind), zeminAdi);
            brg.Add(bolge);
            if (bolge.Kind == RegionKind.Unassigned)
                atanmamis++;
        }
        bwh.Text = $"{ama.apx.B()}{U.T.Regions}{ama.apx.na()}{brf.Regions.Count}{ama.apx.Dg()}";
        string durumMetni;
        // Unassigned regions take precedence over gaps in the status text. The gap count is shown
        // only when every region is assigned.
        if (atanmamis > 0)
            durumMetni = !U.English
                ? ama.apx.St() + atanmamis + ama.apx.SV()
                : ama.apx.St() + atanmamis + ama.apx.Sv();
        else if (brf.Gaps.Count > 0)
            durumMetni = !U.English
                ? ama.apx.St() + brf.Gaps.Count + ama.apx.SU()
                : ama.apx.St() + brf.Gaps.Count + ama.apx.Su();
        else
            durumMetni = string.Empty;
        byl.Text = durumMetni;
        brh = false;
        // brh is reset before this call, so the warning check can run.
        EskimeUyarisiniGoster();
        bvw.Invalidate();
    }

    static string BolgeTuruAdi(RegionKind tur)
    {
        switch (tur)
        {
            case RegionKind.Soil:
                return U.T.Soil.S;
            case RegionKind.Structure:
                return U.T.Structure.S;
            case RegionKind.RigidBlock:
                return U.T.RigidBlock.S;
            case RegionKind.Gap:
                return U.T.Gap.S;
            case RegionKind.Water:
                return ama.apx.SW();
            default:
                return ama.apx.ER();
        }
    }

    /// <summary>
    /// Sets the edit mode, drops any draft and pending surcharge drawing, unchecks all seven mode
    /// buttons, and checks only the given one.
    /// </summary>
    void ModSec(EditMode mod, ToolStripButton buton)
    {
        brf.Mode = mod;
        brf.Draft.Clear();
        bvw.CancelSurcharge();
        bsz.Checked = false;
        bta.Checked = false;
        btb.Checked = false;
        btc.Checked = false;
        btd.Checked = false;
        bte.Checked = false;
        buf.Checked = false;
        buton.Checked = true;
        byk.Text = U.T.Mode.S + ama.apx.Si() + buton.Text;
        bvw.Invalidate();
    }

    /// <summary>
    /// Dispatches on the clicked button. A sender that matches none of them changes nothing.
    /// </summary>
    void ModButonu_Click(object? sender, EventArgs e)
    {
        if (sender == bsz)
            ModSec(EditMode.Select, bsz);
        else if (sender == bta)
            ModSec(EditMode.Paint, bta);
        else if (sender == btb)
            ModSec(EditMode.Draw, btb);
        else if (sender == btc)
            ModSec(EditMode.Water, btc);
        else if (sender == bte)
        {
            // Extend mode replaces the hint text in byj after the mode switch.
            ModSec(EditMode.Extend, bte);
            byj.Text = U.Pick(ama.apx.Sw(), ama.apx.SX()) + U.Pick(ama.apx.Sx(), ama.apx.SY());
        }
        else if (sender == btd)
            ModSec(EditMode.Ignore, btd);
    }

    void SigdirButonu_Click(object? sender, EventArgs e)
    {
        bvw.ZoomToFit();
    }

    /// <summary>
    /// Copies the seismic, water and settings values from brf into their text boxes, formatted with
    /// the current culture.
    /// </summary>
    void AyarlariYaz()
    {
        bwo.Checked = brf.Seismic.Enabled;
        bwq.Text = brf.Seismic.Sds.ToString(ama.apx.bJ(), CultureInfo.CurrentCulture);
        bws.Text = brf.Seismic.St.ToString(ama.apx.bJ(), CultureInfo.CurrentCulture);
        bwu.Text = brf.WaterUnitWeight.ToString(ama.apx.bJ(), CultureInfo.CurrentCulture);
        SizmaSeceneginiYaz();
        bww.Text = brf.Settings.MinimumSliceCount.ToString(CultureInfo.CurrentCulture);
        bwy.Text = brf.Settings.RequiredFactorStaticTemporary.ToString(ama.apx.CB(), CultureInfo.CurrentCulture);
        bxa.Text = brf.Settings.RequiredFactorSeismic.ToString(ama.apx.CB(), CultureInfo.CurrentCulture);
    }

    void SonuclariTemizle()
    {
        bxd.Text = ama.apx.Sy();
        bxe.Text = ama.apx.SZ();
        bxf.Text = ama.apx.Sz();
        bxg.Text = U.T.AnalysisNotRun.S;
        bto.Text = string.Empty;
        bxh.Rows.Clear();
    }

    public WorkspaceState Durum => brf;

    /// <summary>
    /// The dirty flag is saved first and restored last, so the refreshes after a load do not leave
    /// the project marked as edited.
    /// </summary>
    public void DurumYuklendi()
    {
        bool kirli = brf.IsDirty;
        AyarlariYaz();
        ZeminleriYenile();
        RefreshAnchorList();
        BolgeleriYenile();
        SonuclariTemizle();
        bvw.Invalidate();
        brf.IsDirty = kirli;
    }

    /// <summary>
    /// The setter shows bwg only while a handler is set. The null check skips this when bwg has not
    /// been assigned.
    /// </summary>
    public Action? ZeminAktarimIsteniyor
    {
        get => bsa;
        set
        {
            bsa = value;
            if (bwg is not null)
                bwg.Visible = value is not null;
        }
    }

    /// <summary>
    /// Replaces the whole material list. Every region's index is reset to -1 because old indexes
    /// point into the replaced list. The first material is selected, or -1 when the list is empty.
    /// </summary>
    public void ZeminleriAktar(IReadOnlyList<SoilLayer> tabakalar)
    {
        brf.Materials.Clear();
        brf.Materials.AddRange(tabakalar);
        RenvefenZeminRenkleri.VarsayilanlariBoya(brf.Materials);
        foreach (var bolge in brf.Regions)
            bolge.MaterialIndex = -1;
        brf.SelectedMaterialIndex = brf.Materials.Count > 0 ? 0 : -1;
        ZeminleriYenile();
        BolgeleriYenile();
        bvw.Invalidate();
    }

    /// <summary>
    /// Does nothing when no import handler is set.
    /// </summary>
    void ZeminAktarButonu_Click(object? sender, EventArgs e)
    {
        bsa?.Invoke();
    }
}
