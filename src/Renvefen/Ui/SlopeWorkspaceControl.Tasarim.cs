/*
 * Handlers and public entry points that change the workspace document held in brf and push those
 * changes to the view bvw: replacing water segments from a point list, loading a section from a
 * plan, removing duplicate segments, adding and editing strip surcharges, and setting the seepage
 * field. Further handlers export the current model through the PlaxisExport dialogs, write a DXF
 * drawing, and run the soil-nail wizard, which can rewrite brf. After a change to brf, most paths
 * set IsDirty, drop stale results (SonuclariTemizle, ResultScene = null), rebuild regions or
 * lists, and call Invalidate. Several of them call PushUndo before the change, so one undo step
 * restores the earlier state.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using Renvefen.Core;
using Renvefen.Core.Integration;
using Renvefen.Core.Uygulama;


namespace Renvefen.Ui;

public sealed partial class SlopeWorkspaceControl
{
    /// <summary>
    /// Deletes every segment for which SuCizgisiMi holds and rebuilds the water line from
    /// consecutive point pairs. It returns how many segments were added, so 4 points give 3
    /// segments. The aciklama text goes to both DeleteSegments and AddSegments, and this method
    /// pushes no undo of its own.
    /// </summary>
    public int SuCizgisiniDistanAl(IReadOnlyList<(double, double)> noktalar, string aciklama)
    {
        // Null input or a single point returns 0 before anything is deleted, so the existing water
        // line stays.
        if (noktalar == null || noktalar.Count < 2)
            return 0;
        // Indices are gathered in ascending order over the current list and handed over in one
        // call.
        List<int> silinecekler = Enumerable.Range(0, brf.Segments.Count).Where(SuCizgisiMi).ToList();
        if (silinecekler.Count > 0)
            brf.DeleteSegments(silinecekler, aciklama);
        List<DrawingSegment> yeniler = new();
        // Pair (k-1, k) becomes one Water segment, so (0,5), (10,4), (20,4) give the segments 0→10
        // and 10→20.
        for (int k = 1; k < noktalar.Count; k++)
        {
            yeniler.Add(new DrawingSegment(noktalar[k - 1].Item1, noktalar[k - 1].Item2,
                noktalar[k].Item1, noktalar[k].Item2, SegmentRole.Water, false));
        }
        // The same 1e-06 tolerance is passed to AddSegments in LoadSectionFromPlan and to
        // RemoveDuplicateSegments.
        brf.AddSegments(yeniler, aciklama, 1e-06);
        BolgeleriYenile();
        bvw.Invalidate();
        return yeniler.Count;
    }

    /// <summary>
    /// Stores the field and turns on its use only when kullan is true and alan is non-null, so
    /// passing null always switches use off.
    /// </summary>
    public void SizmaUAlaniniAl(BoslukSuyuAgi? alan, bool kullan)
    {
        brf.SizmaUAlani = alan;
        brf.SizmaUAlaniniKullan = kullan && alan is not null;
        brf.IsDirty = true;
        SizmaSeceneginiYaz();
    }

    /// <summary>
    /// Checks both conditions again, so it reads false if the field was cleared after the flag was
    /// set.
    /// </summary>
    public bool SizmaUAlaniKullaniliyor => brf.SizmaUAlaniniKullan && brf.SizmaUAlani is not null;

    /// <summary>
    /// Replaces the whole section. Undo is pushed first, then segments and anchors are cleared, and
    /// the new segments are added with a 1e-06 tolerance. The plan source is stored, which may be
    /// null, and the wizard input and ground are reset.
    /// </summary>
    public void LoadSectionFromPlan(string label, List<DrawingSegment> segments, PlanKesitKaynagi? kaynak = null)
    {
        brf.PushUndo(U.Pick(ama.apx.sA(), ama.apx.sa()));
        brf.Segments.Clear();
        brf.Anchors.Clear();
        brf.AddSegments(segments, ama.apx.sB(), 1e-06);
        brf.PlanKaynagi = kaynak;
        brf.SihirbazGirdisi = null;
        brf.SihirbazZemini = null;
        // A default layer is added only when no material exists (unit weight 19, saturated 20,
        // cohesion 10, friction angle 25). Existing materials are kept.
        if (brf.Materials.Count == 0)
        {
            brf.Materials.Add(new SoilLayer
            {
                Number = 1,
                Name = U.T.Soil.S,
                UnitWeight = 19d,
                SaturatedUnitWeight = 20d,
                Cohesion = 10d,
                FrictionAngle = 25d,
                ArgbColor = SonrakiZeminRengi()
            });
        }
        // Every region is set to Soil with material index 0, which the step above guarantees
        // exists.
        foreach (Renvefen.Core.Region bolge in brf.Regions)
        {
            bolge.Kind = RegionKind.Soil;
            bolge.MaterialIndex = 0;
        }
        brf.IsDirty = true;
        ZeminleriYenile();
        RefreshAnchorList();
        BolgeleriYenile();
        // Results and the result scene belonged to the old geometry, so they are dropped before
        // the view zooms to fit the new section.
        SonuclariTemizle();
        bvw.ResultScene = null;
        bvw.ZoomToFit();
        bvw.Invalidate();
        byj.Text = U.English ? label + ama.apx.sC() : label + ama.apx.sb();
    }

    private void YinelenenCizgileriSil_Click(object sender, EventArgs args)
    {
        // RemoveDuplicateSegments returns the count removed. At zero, only an information message
        // is shown and nothing is refreshed.
        int silinen = brf.RemoveDuplicateSegments(1e-06);
        if (silinen == 0)
        {
            QuadeLin.Ortak.Mesaj.Show(U.Pick(ama.apx.sc(), ama.apx.sD()), ama.apx.sd(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // Regions are rebuilt before the messages below read Regions.Count, so both texts report
        // the new region count.
        BolgeleriYenile();
        bvw.ResultScene = null;
        bvw.Invalidate();
        string ozet = !U.English
            ? silinen + ama.apx.sE()
            : silinen + ama.apx.se();
        string bolgeBilgisi = !U.English
            ? ama.apx.sF() + brf.Regions.Count + ama.apx.sf()
            : ama.apx.sG() + brf.Regions.Count + ama.apx.sg();
        QuadeLin.Ortak.Mesaj.Show(ozet + Environment.NewLine + Environment.NewLine + bolgeBilgisi, ama.apx.sd(), MessageBoxButtons.OK, MessageBoxIcon.Information);
        byj.Text = !U.English
            ? silinen + ama.apx.sH() + brf.Regions.Count + ama.apx.sh()
            : silinen + ama.apx.sI() + brf.Regions.Count + ama.apx.si();
    }

    private void YukModu_Click(object sender, EventArgs args)
    {
        ModSec(EditMode.Surcharge, buf);
        byj.Text = U.Pick(ama.apx.sJ(), ama.apx.sj());
    }

    /// <summary>
    /// Three outcomes: a non-OK dialog result returns with the pending surcharge left untouched,
    /// Cancelled calls CancelSurcharge, and otherwise the surcharge is completed with the entered
    /// length.
    /// </summary>
    private void YukUzunluguIstendi(object sender, double uzunluk)
    {
        using (SurchargeLengthDialog dlg = new SurchargeLengthDialog(uzunluk))
        {
            if (dlg.ShowDialog() != DialogResult.OK)
                return;
            if (dlg.Cancelled)
            {
                bvw.CancelSurcharge();
                byj.Text = U.Pick(ama.apx.NU(), ama.apx.Nu());
                return;
            }
            bvw.CompleteSurchargeByLength(dlg.Length);
        }
    }

    private void YukCizildi(object sender, (double, double) strip)
    {
        // Number and default name both use LineLoads.Count + 1, so with 2 loads the new one is
        // number 3. Both strip ends start at Q = 10, and SyncFromPoints runs after the two points
        // are added.
        Surcharge yuk = new Surcharge { Number = brf.LineLoads.Count + 1 };
        yuk.Name = !U.English
            ? ama.apx.sK() + (brf.LineLoads.Count + 1)
            : ama.apx.sk() + (brf.LineLoads.Count + 1);
        yuk.Kind = LoadKind.Strip;
        yuk.Active = true;
        yuk.TransferY = double.NaN;
        yuk.Points.Add(new SurchargePoint { X = strip.Item1, Q = 10d });
        yuk.Points.Add(new SurchargePoint { X = strip.Item2, Q = 10d });
        yuk.SyncFromPoints();
        using (LineLoadDialog dlg = new LineLoadDialog(yuk))
        {
            // A non-OK result or a null Result leaves the load list and the undo stack unchanged.
            // The current mode is also kept.
            if (dlg.ShowDialog() != DialogResult.OK || dlg.Result is null)
            {
                byj.Text = U.Pick(ama.apx.sL(), ama.apx.sl());
                return;
            }
            // Undo is pushed only after confirmation, and the object added is dlg.Result, not
            // necessarily yuk.
            brf.PushUndo(U.T.AddSurcharge.S);
            brf.LineLoads.Add(dlg.Result);
            brf.IsDirty = true;
            bvw.ResultScene = null;
            bvw.Invalidate();
            string konum = ama.apx.rm() + dlg.Result.Name + ama.apx.sM()
                + strip.Item1.ToString(ama.apx.CB()) + ama.apx.DE()
                + strip.Item2.ToString(ama.apx.CB()) + ama.apx.sm();
            // Width is Item2 minus Item1, so a strip from 3 to 7.5 reports 4.5.
            string genislik = !U.English
                ? ama.apx.nT() + (strip.Item2 - strip.Item1).ToString(ama.apx.CB()) + ama.apx.sN()
                : ama.apx.nT() + (strip.Item2 - strip.Item1).ToString(ama.apx.CB()) + ama.apx.sn();
            byj.Text = konum + genislik + U.Pick(ama.apx.sO(), ama.apx.so()) + U.Pick(ama.apx.sP(), ama.apx.sp());
            // Switches back to Select mode only after a load has been added.
            ModSec(EditMode.Select, bsz);
        }
    }

    private void CizgiYukleri_Click(object sender, EventArgs args)
    {
        // With no loads, only a message is shown and the list dialog never opens.
        if (brf.LineLoads.Count == 0)
        {
            QuadeLin.Ortak.Mesaj.Show(U.Pick(ama.apx.sQ(), ama.apx.sq()) + Environment.NewLine + Environment.NewLine + U.Pick(ama.apx.sR(), ama.apx.sr()),
                U.T.NoSurchargeTitle.S, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        using (LineLoadListDialog dlg = new LineLoadListDialog(brf.LineLoads))
        {
            if (dlg.ShowDialog() != DialogResult.OK)
                return;
            // Removed is checked before Selected, so a removal wins if both are set.
            if (dlg.Removed is not null)
            {
                brf.PushUndo(U.Pick(ama.apx.sS(), ama.apx.ss()));
                brf.LineLoads.Remove(dlg.Removed);
                brf.IsDirty = true;
                bvw.ResultScene = null;
                SonuclariTemizle();
                bvw.Invalidate();
                byj.Text = U.Pick(ama.apx.sT(), ama.apx.st());
                return;
            }
            if (dlg.Selected is not null)
            {
                CizgiYukunuDuzenle(dlg.Selected);
                return;
            }
        }
        // Reached only when the list dialog returns OK with neither Removed nor Selected set. It
        // opens the dialog for a new load.
        CizgiYukunuDuzenle((Surcharge?)null);
    }

    /// <summary>
    /// A null mevcut adds a new load. Otherwise mevcut is removed and the dialog's result is
    /// appended at the end, numbered Count + 1 after the removal. Nothing changes unless the dialog
    /// returns OK with a non-null Result.
    /// </summary>
    private void CizgiYukunuDuzenle(Surcharge? mevcut)
    {
        using LineLoadDialog dlg = new LineLoadDialog(mevcut);
        if (dlg.ShowDialog() != DialogResult.OK || dlg.Result is null)
            return;
        // The undo label depends on whether this call adds a new load or replaces an existing one.
        brf.PushUndo(mevcut is null ? U.Pick(ama.apx.sV(), ama.apx.sv()) : U.Pick(ama.apx.sU(), ama.apx.su()));
        if (mevcut is not null)
            brf.LineLoads.Remove(mevcut);
        dlg.Result.Number = brf.LineLoads.Count + 1;
        brf.LineLoads.Add(dlg.Result);
        brf.IsDirty = true;
        SonuclariTemizle();
        bvw.ResultScene = null;
        bvw.Invalidate();
        string baslangic = !U.English
            ? ama.apx.rm() + dlg.Result.Name + ama.apx.sW() + dlg.Result.StartX.ToString(ama.apx.CB()) + ama.apx.DE()
            : ama.apx.rm() + dlg.Result.Name + ama.apx.sw() + dlg.Result.StartX.ToString(ama.apx.CB()) + ama.apx.DE();
        byj.Text = baslangic + dlg.Result.EndX.ToString(ama.apx.CB()) + ama.apx.sX()
            + dlg.Result.TotalForce().ToString(ama.apx.CB()) + ama.apx.sx();
    }

    private void PlaxisAktar_Click(object sender, EventArgs args)
    {
        // BuildModel reports failure through a null model and shows its error text as a warning.
        SlopeModel? model = brf.BuildModel(out string hata);
        if (model is null)
        {
            QuadeLin.Ortak.Mesaj.Show(hata, U.Pick(ama.apx.sY(), ama.apx.sy()), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        // Project name, plus the section name after a separator when it is present. An empty
        // project name uses the fixed fallback title.
        string baslik = brf.Report.ProjectName.Length > 0
            ? brf.Report.ProjectName + (brf.Report.SectionName.Length > 0 ? ama.apx.MV() + brf.Report.SectionName : string.Empty)
            : ama.apx.sZ();
        // Layers lacking stiffness for the selected soil model must go through the stiffness
        // dialog first. Cancelling it aborts the export.
        List<SoilLayer> eksikler = PlaxisExport.LayersMissingStiffness(model, brf.PlaxisAyarlari.ZeminModeli);
        if (eksikler.Count > 0)
        {
            using (PlaxisStiffnessDialog rijitlik = new PlaxisStiffnessDialog(eksikler))
            {
                if (rijitlik.ShowDialog(this) != DialogResult.OK)
                    return;
                if (rijitlik.ChangedCount > 0)
                    brf.IsDirty = true;
            }
        }
        using (PlaxisExportDialog dlg = new PlaxisExportDialog(model, baslik, brf.PlaxisAyarlari))
        {
            // The export dialog's result is not checked. Only AyarDegisti marks the document
            // dirty.
            dlg.ShowDialog(FindForm());
            if (dlg.AyarDegisti)
                brf.IsDirty = true;
        }
    }

    private void Pafta_Click(object sender, EventArgs args)
    {
        // When SonucEskimis() is true, the export goes ahead only after Yes. It then ignores brl, brn, brm
        // and brp: the model is rebuilt, no critical surface or slices are drawn, and Gk is NaN.
        bool sonucEski = SonucEskimis();
        if (sonucEski && QuadeLin.Ortak.Mesaj.Show(EskimisNedeni() + Environment.NewLine + Environment.NewLine + U.Pick(ama.apx.sz(), ama.apx.TA()),
                U.Pick(ama.apx.cG(), ama.apx.Ta()), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            return;
        // The model in brl is reused while results are current. When brl is null, a fresh model is
        // built even then.
        SlopeModel? model = sonucEski ? null : brl;
        if (model is null)
            model = brf.BuildModel(out _);
        if (model is null)
        {
            QuadeLin.Ortak.Mesaj.Show(U.Pick(ama.apx.TB(), ama.apx.Tb()), U.Pick(ama.apx.cG(), ama.apx.Ta()), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        using SaveFileDialog dlg = new SaveFileDialog
        {
            Title = U.Pick(ama.apx.TC(), ama.apx.Tc()),
            Filter = U.T.DxfFile.S + ama.apx.iZ() + U.T.AllFiles.S,
            FileName = ama.apx.TD() + DateTime.Now.ToString(ama.apx.er()) + ama.apx.rY()
        };
        if (dlg.ShowDialog() != DialogResult.OK)
            return;
        try
        {
            List<(double, double)> kritikYuzey = new();
            List<SliceGeometry> dilimler = new();
            if (!sonucEski && brn is not null && brm is not null)
            {
                double xGiris = brm.XEntry;
                double xCikis = brm.XExit;
                // Samples the critical surface at 201 evenly spaced x values from entry to exit
                // inclusive. Entry 10 and exit 30 give a step of 0.1. Points where YAt has no
                // value are skipped.
                for (int k = 0; k <= 200; k++)
                {
                    double x = xGiris + (xCikis - xGiris) * k / 200d;
                    double? y = brn.YAt(x);
                    if (y.HasValue)
                        kritikYuzey.Add((x, y.Value));
                }
                // Slices are numbered from 1 in the order brm.Slices yields them.
                int no = 0;
                foreach (Slice dilim in brm.Slices)
                {
                    dilimler.Add(new SliceGeometry
                    {
                        Number = ++no,
                        X1 = dilim.X1,
                        X2 = dilim.X2,
                        YTopLeft = dilim.YTopLeft,
                        YTopRight = dilim.YTopRight,
                        YBaseLeft = dilim.YBaseLeft,
                        YBaseRight = dilim.YBaseRight,
                        Weight = dilim.Weight
                    });
                }
            }
            string icerik = RenvefenPaftasi.Uret(new RenvefenPaftasiGirdi
            {
                Model = model,
                KritikYuzey = kritikYuzey,
                Dilimler = dilimler,
                Gk = sonucEski ? double.NaN : brp,
                GerekliGk = brr,
                Durum = PaftaDurumAdi(bro),
                Yontem = ama.apx.Td(),
                Uretec = brq,
                Kimlik = PaftaKimligi ?? new QuadeLin.Cizim.PaftaKimligi(),
                EkCizimOlcekli = OlcekliEkCizim(model, sonucEski || brn is null || brm is null
                    ? null
                    : GocmeBolgesi.Kur(brm.XEntry, brm.XExit, brp, brr))
            });
            // The file is written first, and the converter then runs on that same path.
            OrtakDosyaYaz.Bayt(dlg.FileName, DxfWriter.Cp1254Bytes(icerik));
            OrtakBelgeCevirici.Dosya(dlg.FileName);
            byj.Text = U.Pick(ama.apx.TE(), ama.apx.Te()) + Path.GetFileName(dlg.FileName);
            string mesaj = U.English
                ? ama.apx.Tf() + Environment.NewLine + dlg.FileName
                : ama.apx.TF() + Environment.NewLine + dlg.FileName;
            // The second part of the message names the slice count only when slices were drawn.
            string ek = dilimler.Count != 0
                ? U.Pick(dilimler.Count + ama.apx.TG(), dilimler.Count + ama.apx.Tg())
                : U.Pick(ama.apx.TH(), ama.apx.Th());
            QuadeLin.Ortak.Mesaj.Show(mesaj + Environment.NewLine + Environment.NewLine + ek,
                U.Pick(ama.apx.cG(), ama.apx.Ta()), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            // Any exception from building or writing the drawing ends here. The status text is set
            // only when the steps before it succeeded.
            QuadeLin.Ortak.Mesaj.Show(U.Pick(ama.apx.TI(), ama.apx.Ti()) + ex.Message,
                U.Pick(ama.apx.cG(), ama.apx.Ta()), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Backed by bsb. When null, Pafta_Click passes a new default PaftaKimligi.
    /// </summary>
    public QuadeLin.Cizim.PaftaKimligi? PaftaKimligi
    {
        get => bsb;
        set => bsb = value;
    }

    public Func<CiviGrAktarimi>? CiviGrTabakalari
    {
        get => bsc;
        set => bsc = value;
    }

    /// <summary>
    /// The wizard receives the stored JSON, the CiviGrTabakalari factory, ModelOlustur and the
    /// sheet identity. On close, the JSON is saved first, whether or not a transfer follows.
    /// Transfer runs only when it was requested and the result is Gecerli. If segments already
    /// exist, the user must answer Yes. Aktar changes brf and returns notes, which are shown
    /// separated by blank lines.
    /// </summary>
    private void ZeminCivisiSihirbaziniAc()
    {
        ZeminCivisiSihirbaziForm sihirbaz = new ZeminCivisiSihirbaziForm(brf.ZeminCivisiGirdisiJson, CiviGrTabakalari, ModelOlustur, PaftaKimligi)
        {
            TasarimYonetmeligi = brf.ZeminCivisiAyarlari.TasarimYonetmeligi,
            AyarKaynagi = ZeminCivisiAyarlariniAl,
            CuArtisiVarsayilaniKaynagi = CuArtisiVarsayilani,
            AyarlarIstegi = TamYenile
        };
        using (sihirbaz)
        {
            sihirbaz.ShowDialog(FindForm());
            string? kayit = sihirbaz.KayitJson;
            // A null or unchanged JSON leaves IsDirty untouched.
            if (kayit != null && kayit != brf.ZeminCivisiGirdisiJson)
            {
                brf.ZeminCivisiGirdisiJson = kayit;
                brf.IsDirty = true;
            }
            if (!sihirbaz.SeveAktarIstendi)
                return;
            ZeminCivisiSihirbazSonucu? sonuc = sihirbaz.Sonuc;
            if (sonuc is null || !sonuc.Gecerli)
                return;
            if (brf.Segments.Count > 0 && QuadeLin.Ortak.Mesaj.Show(U.Pick(ama.apx.TJ(), ama.apx.Tj()), U.Pick(ama.apx.TK(), ama.apx.Tk()),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            List<string> notlar = ZeminCivisiRenvefenAktarimi.Aktar(brf, sonuc);
            bvw.ResultScene = null;
            ZeminleriYenile();
            RefreshAnchorList();
            BolgeleriYenile();
            SonuclariTemizle();
            bvw.ZoomToFit();
            bvw.Invalidate();
            QuadeLin.Ortak.Mesaj.Show(string.Join(Environment.NewLine + Environment.NewLine, notlar), U.Pick(ama.apx.TL(), ama.apx.Tl()),
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// Three cases map to fixed texts, and any other value falls back to the enum member's name.
    /// </summary>
    private static string PaftaDurumAdi(AnalysisCase durum)
    {
        return durum switch
        {
            AnalysisCase.Drained => ama.apx.TM(),
            AnalysisCase.Undrained => ama.apx.Tm(),
            AnalysisCase.SeismicPlusKv => ama.apx.TN(),
            _ => durum.ToString()
        };
    }

    private void ListeleriYenile()
    {
        // The selection is restored if it is still in range, otherwise it resets to 0. Index 4 in
        // a rebuilt list of 3 items becomes 0.
        int secili = bts.SelectedIndex;
        bts.Items.Clear();
        UreticiListesiniKur();
        bts.SelectedIndex = secili >= 0 && secili < bts.Items.Count ? secili : 0;
        ZeminleriYenile();
        BolgeleriYenile();
        RefreshAnchorList();
        DurumMetinleriniYenile();
        byk.Text = U.T.Mode.S + ama.apx.Si() + U.T.ModeSelect.S;
    }
}
