/*
 * Relabels the workspace's toolbar buttons, menu items and group captions, opens the analysis
 * settings dialog, and saves or loads default settings. It also launches the back-analysis,
 * Kaplama, sensitivity, report, wizard and surface-list windows. Every dialog reads its input from
 * brf, and most build a SlopeModel through brf.BuildModel first, stopping with a message when that
 * returns null. After a confirmed change the result is written back into brf and IsDirty is set.
 * AyarlarDegisti is the shared refresh after settings change: it relabels everything, refreshes
 * lists and the host module, drops stale results and rewrites the status text.
 */
using A;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using QuadeLin.Ortak;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Renvefen.Ui;

public sealed partial class SlopeWorkspaceControl : UserControl {
    /// <summary>
    /// Sets Text and ToolTipText on each toolbar button and main-menu item, then fills group
    /// captions, column headers and the extra tool texts. AyarlarDegisti calls this again, so every
    /// caption is rewritten after a settings change.
    /// </summary>
    public void ApplyLanguage() {
        // --- Araç çubuğu: başlıklar + butonlar ---
        bsy.Text = U.T.ImportDxf.S; bsy.ToolTipText = U.Pick(ama.apx.Tn(), ama.apx.TO());
        bsz.Text = U.T.ModeSelect.S; bsz.ToolTipText = U.Pick(ama.apx.To(), ama.apx.TP());
        bta.Text = U.T.ModePaint.S; bta.ToolTipText = U.Pick(ama.apx.Tp(), ama.apx.TQ());
        btb.Text = U.T.ModeDraw.S; btb.ToolTipText = U.Pick(ama.apx.Tq(), ama.apx.TR());
        btc.Text = U.T.ModeWater.S; btc.ToolTipText = U.Pick(ama.apx.Tr(), ama.apx.TS());
        // This tooltip is built from two Pick results joined together, not from a single one.
        bte.Text = U.T.ModeExtend.S; bte.ToolTipText = U.Pick(ama.apx.Ts(), ama.apx.TT()) + U.Pick(ama.apx.Tt(), ama.apx.TU());
        btd.Text = U.T.ModeIgnore.S; btd.ToolTipText = U.Pick(ama.apx.Tu(), ama.apx.TV());
        btg.Text = U.T.Undo.S;
        bth.Text = U.T.Redo.S;
        bti.Text = U.T.Fit.S;
        btj.Text = U.T.Grid.S;
        btk.Text = U.T.Snap.S; btk.ToolTipText = U.Pick(ama.apx.Tv(), ama.apx.TW());
        btl.Text = U.T.ClosePolygon.S; btl.ToolTipText = U.Pick(ama.apx.Tw(), ama.apx.TX());
        btn.Text = U.T.Settings.S; btn.ToolTipText = U.Pick(ama.apx.Tx(), ama.apx.TY());
        btm.Text = U.T.Analyze.S;
        btp.Text = U.T.AllSurfaces.S; btp.ToolTipText = U.Pick(ama.apx.Ty(), ama.apx.TZ());
        btq.Text = U.T.GridCaption.S;
        btt.Text = U.T.SafetyMap.S; btt.ToolTipText = U.Pick(ama.apx.Tz(), ama.apx.tA());
        btx.Text = U.T.Threshold.S; btx.ToolTipText = U.Pick(ama.apx.ta(), ama.apx.tB());
        buh.Text = U.Pick(ama.apx.tb(), ama.apx.tC());
        buf.Text = U.T.AddSurcharge.S; buf.ToolTipText = U.Pick(ama.apx.tc(), ama.apx.tD());
        bug.Text = U.T.SurchargeList.S; bug.ToolTipText = U.Pick(ama.apx.td(), ama.apx.tE());
        // Only the tooltip of bub is set here; its Text is left as it is.
        bub.ToolTipText = U.Pick(ama.apx.te(), ama.apx.tF());
        bua.Text = U.T.ReportButton.S; bua.ToolTipText = U.Pick(ama.apx.tf(), ama.apx.tG());
        btz.Text = U.T.Wizard.S; btz.ToolTipText = U.Pick(ama.apx.tg(), ama.apx.tH());
        bty.Text = U.T.SurfaceListButton.S; bty.ToolTipText = U.Pick(ama.apx.th(), ama.apx.tI());
        btu.Text = U.T.CompareMethods.S; btu.ToolTipText = U.Pick(ama.apx.ti(), ama.apx.tJ());
        bwc.Text = U.T.Add.S; bwe.Text = U.T.Delete.S; bwd.Text = U.T.Library.S; bwf.Text = U.T.Colour.S;
        buu.Text = U.T.AddSupport.S; buv.Text = U.T.Delete.S; buk.Text = U.Pick(ama.apx.tj(), ama.apx.tK());
        bup.Text = U.T.Move.S; bwn.Text = U.Pick(ama.apx.tk(), ama.apx.tL());
        bwo.Text = U.T.SeismicEffect.S;
        bwv.Text = U.T.MinSlices.S; bwx.Text = U.T.RequiredStatic.S; bwz.Text = U.T.RequiredSeismic.S; bxg.Text = U.T.AnalysisNotRun.S;
        byj.Text = U.Pick(ama.apx.tl(), ama.apx.tM());
        byk.Text = U.Pick(ama.apx.tm(), ama.apx.tN());
        buy.Text = U.T.SampleModel.S;
        buz.Text = U.Pick(ama.apx.tn(), ama.apx.tO());
        bva.Text = U.Pick(ama.apx.to(), ama.apx.tP()); bva.ToolTipText = U.Pick(ama.apx.tp(), ama.apx.tQ());
        // --- Ana menü ---
        bux.Text = U.T.MenuFile.S;
        bvd.Text = U.T.Undo.S; bve.Text = U.T.Redo.S;
        bvb.Text = U.T.MenuData.S;
        bvg.Text = U.Pick(ama.apx.tq(), ama.apx.tR());
        bvh.Text = U.T.Grid.S;
        bui.Text = U.T.SafetyMap.S;
        bvi.Text = U.Pick(ama.apx.tr(), ama.apx.tS());
        bvf.Text = U.T.MenuView.S;
        bvj.Text = U.T.MenuAnalysis.S;
        bvm.Text = U.Pick(ama.apx.ts(), ama.apx.tT());
        bvn.Text = U.Pick(ama.apx.tt(), ama.apx.tU());
        bvo.Text = U.Pick(ama.apx.tu(), ama.apx.tV());
        bvt.Text = U.T.HowToUse.S;
        bvs.Text = U.T.MenuHelp.S;

        GrupBasliklariniYaz();
        SutunBasliklariniYaz();
        EkAracMetinleriniYaz();
    }

    /// <summary>
    /// Rewrites the captions of the six controls bsh to bsm, each from its own Pick pair.
    /// </summary>
    private void GrupBasliklariniYaz() {
        bsh.Text = U.Pick(ama.apx.tv(), ama.apx.tW());
        bsi.Text = U.Pick(ama.apx.tw(), ama.apx.tX());
        bsj.Text = U.Pick(ama.apx.tx(), ama.apx.tY());
        bsk.Text = U.Pick(ama.apx.ty(), ama.apx.tZ());
        bsl.Text = U.Pick(ama.apx.tz(), ama.apx.UA());
        bsm.Text = U.Pick(ama.apx.Ua(), ama.apx.UB());
    }

    /// <summary>
    /// Gives each of the six tool strips its own new AracCubuguCizici instance; the strips do not
    /// share one renderer.
    /// </summary>
    private void AracCubuguCizicileriniKur() {
        foreach (ToolStrip seritler in new ToolStrip[] { bsn, bso, bsp, bsq, bsr, bss }) {
            seritler.Renderer = new AracCubuguCizici();
        }
    }

    // ---------------- Ayarlar (Renvefen) ----------------

    private void AyarlarMenusu_Click(object sender, EventArgs e) {
        // Opens the settings dialog on its default tab; CiviAyarlariMenusu_Click differs only in
        // bringing the soil nail tab forward.
        AyarlarPenceresiniAc(false);
    }

    private void CiviAyarlariMenusu_Click(object sender, EventArgs e) {
        AyarlarPenceresiniAc(true);
    }

    /// <summary>
    /// ApplyLanguage does not call this; AyarlarDegisti runs it right after ApplyLanguage so the
    /// settings menu is relabeled too.
    /// </summary>
    private void AyarMenusuMetinleriniYaz() {
        bvp.Text = U.T.Settings.S;
        bvq.Text = U.Pick(ama.apx.Ub(), ama.apx.UC());
        bvr.Text = U.Pick(ama.apx.Uc(), ama.apx.UD());
    }

    private void AyarlarButonu_Click(object sender, EventArgs e) {
        AyarlarPenceresiniAc(false);
    }

    private void AyarlarPenceresiniAc(bool civiSekmesi) {
        // The using block disposes the dialog on every path, including the early return when
        // nothing was confirmed or applied.
        using (AnalysisSettingsDialog dialog = new AnalysisSettingsDialog(brf)) {
            if (civiSekmesi) {
                dialog.ShowSoilNailTab();
            }
            // Apply-then-Cancel still refreshes, because only a dialog that was neither confirmed
            // nor applied skips the refresh in AyarlarDegisti.
            if (dialog.ShowDialog() != DialogResult.OK && !dialog.Applied) {
                return;
            }
            AyarlarDegisti();
        }
    }

    /// <summary>Güncel ayarları, çözücüyü ve duyarlılık değerlerini varsayılan olarak kaydeder.</summary>
    public bool VarsayilanAyarlariKaydet() {
        // Stores the settings, solver and both sensitivity percentages under the key ama.apx.Ud(),
        // the same key VarsayilanAyarlariYukle reads, and returns the bool from Kaydet.
        return OrtakVarsayilanAyar.Kaydet(ama.apx.Ud(), new RenvefenVarsayilanlari {
            Settings = brf.Settings,
            Solver = brf.Search.Solver,
            DuyarlilikMaksPct = brf.Sensitivity.MaximumPercent,
            DuyarlilikAdimPct = brf.Sensitivity.StepPercent
        });
    }

    private void VarsayilanAyarlariYukle() {
        // The object starts out holding the current Settings and Solver. After a successful
        // Uygula, only Solver and the two sensitivity values are copied back into brf here.
        RenvefenVarsayilanlari varsayilanlar = new RenvefenVarsayilanlari {
            Settings = brf.Settings,
            Solver = brf.Search.Solver
        };
        // When Uygula returns false, brf is left untouched.
        if (!OrtakVarsayilanAyar.Uygula(ama.apx.Ud(), varsayilanlar)) {
            return;
        }
        brf.Search.Solver = varsayilanlar.Solver;
        // A sensitivity value is taken only when it is positive, so a stored 0.0 keeps the current
        // MaximumPercent or StepPercent.
        if (varsayilanlar.DuyarlilikMaksPct > 0.0) {
            brf.Sensitivity.MaximumPercent = varsayilanlar.DuyarlilikMaksPct;
        }
        if (varsayilanlar.DuyarlilikAdimPct > 0.0) {
            brf.Sensitivity.StepPercent = varsayilanlar.DuyarlilikAdimPct;
        }
    }

    /// <summary>Analiz ayarları penceresini ve kapanışta uygulanacak eylemi döndürür.
    /// <paramref name="civiSekmesi"/> açılışta Toprak Çivisi sekmesini öne alır.</summary>
    public System.ValueTuple<Form, Action> AyarSayfasiOlustur(bool civiSekmesi = false) {
        // Unlike AyarlarPenceresiniAc, this only builds the dialog and never shows it.
        AnalysisSettingsDialog dialog = new AnalysisSettingsDialog(brf);
        if (civiSekmesi) {
            dialog.ShowSoilNailTab();
        }
        // The dialog is returned undisposed, so the caller owns it and should run AyarlarDegisti when it
        // closes.
        return (dialog, AyarlarDegisti);
    }

    /// <summary>
    /// Runs after the settings dialog is confirmed or applied. The order matters: captions first,
    /// then lists, then the host module, and the old results are cleared before the canvas redraws.
    /// </summary>
    private void AyarlarDegisti() {
        ApplyLanguage();
        AyarMenusuMetinleriniYaz();
        ListeleriYenile();
        // This walks up to the nearest RenvefenModulControl ancestor only and stops there, so the host
        // module relabels too.
        for (Control ust = base.Parent; ust != null; ust = ust.Parent) {
            if (ust is RenvefenModulControl modul) {
                modul.DiliUygula();
                break;
            }
        }
        AyarlariYaz();
        // The result scene is dropped and results are cleared because they were computed under the
        // old settings; Invalidate then repaints the canvas without them.
        bvw.ResultScene = null;
        SonuclariTemizle();
        bvw.Invalidate();
        // For LrfdResistanceFactor the status joins three parts, and the middle part appears only
        // when SingleSourceAssumption is true; every other basis gets a single text.
        byj.Text = brf.Settings.Basis switch {
            DesignBasis.LrfdResistanceFactor => U.Pick(ama.apx.UF(), ama.apx.Uf()) + (brf.Settings.Factors.SingleSourceAssumption ? U.Pick(ama.apx.UG(), ama.apx.Ug()) : string.Empty) + U.Pick(ama.apx.UH(), ama.apx.Uh()),
            _ => U.Pick(ama.apx.UE(), ama.apx.Ue())
        };
    }

    /// <summary>
    /// Sets text and tooltip on the four extra tools buc, bue, bud and bsx.
    /// </summary>
    private void EkAracMetinleriniYaz() {
        buc.Text = U.Pick(ama.apx.UI(), ama.apx.Ui());
        buc.ToolTipText = U.Pick(ama.apx.UJ(), ama.apx.Uj());
        bue.Text = U.Pick(ama.apx.UK(), ama.apx.Uk());
        bue.ToolTipText = U.Pick(ama.apx.UL(), ama.apx.Ul());
        bud.Text = U.Pick(ama.apx.S(), ama.apx.UM());
        bud.ToolTipText = U.Pick(ama.apx.Um(), ama.apx.UN());
        bsx.Text = U.Pick(ama.apx.EN(), ama.apx.En());
        bsx.ToolTipText = U.Pick(ama.apx.Un(), ama.apx.UO());
    }

    private void ZeminCivisi_Click(object sender, EventArgs e) {
        ZeminCivisiSihirbaziniAc();
    }

    private void GeriAnaliz_Click(object sender, EventArgs e) {
        GeriAnalizPenceresiniAc();
    }

    /// <summary>Geri analiz penceresini açar; değişen geri analiz sonucunu modele yazar.</summary>
    private void GeriAnalizPenceresiniAc() {
        SlopeModel model;
        string hata;
        // A null model carries its reason in hata, and that reason is shown to the user.
        model = brf.BuildModel(out hata);
        if (model == null) {
            QuadeLin.Ortak.Mesaj.Show(hata, U.Pick(ama.apx.EN(), ama.apx.En()), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // Both values stay NaN when the ground surface has fewer than two points, and are passed
        // to the form that way.
        double xSag = double.NaN;
        double xSol = double.NaN;
        if (model.GroundSurface.Count >= 2) {
            // sagNokta is the rightmost ground point and solNokta the leftmost. Only X is used, so the Y
            // tie-breaks do not change the result. For points (0,10), (0,5) and (20,2), xSag is 20
            // and xSol is 0.
            Pt sagNokta = model.GroundSurface.Points.OrderByDescending((Pt x) => x.X).ThenBy((Pt x) => x.Y).First();
            Pt solNokta = model.GroundSurface.Points.OrderBy((Pt x) => x.X).ThenByDescending((Pt x) => x.Y).First();
            xSag = sagNokta.X;
            xSol = solNokta.X;
        }
        // The form gets a factory that calls ModelOlustur each time it needs a model, plus a
        // callback that forwards (i, o, p) to MalzemeDayanimiUygula.
        using (GeriAnalizForm form = new GeriAnalizForm(() => ModelOlustur(), brf.Search, brf.Materials, brf.GeriAnaliz, delegate (int i, double o, double p) {
            MalzemeDayanimiUygula(i, o, p);
        }, xSag, xSol) { RaporBilgisi = brf.Report }) {
            form.ShowDialog(FindForm());
            // Only a Sonuc that differs from the current brf.GeriAnaliz is stored and marks the
            // model dirty; closing without a change leaves IsDirty as it was.
            if (form.Sonuc != brf.GeriAnaliz) {
                brf.GeriAnaliz = form.Sonuc;
                brf.IsDirty = true;
            }
        }
    }

    /// <summary>Kaplama ayarlarını düzenleme penceresini açar.</summary>
    private void Kaplama_Click(object sender, EventArgs e) {
        // Cancel leaves brf.Kaplama unchanged; only OK stores dialog.Sonuc.
        using (RenvefenKaplamaDialog dialog = new RenvefenKaplamaDialog(brf.Kaplama)) {
            if (dialog.ShowDialog(FindForm()) != DialogResult.OK) {
                return;
            }
            brf.Kaplama = dialog.Sonuc;
            brf.IsDirty = true;
            // The status line follows the new Etkin flag, with one text for enabled and another
            // for disabled.
            byj.Text = (brf.Kaplama.Etkin ? U.Pick(ama.apx.Up(), ama.apx.UQ()) : U.Pick(ama.apx.Uo(), ama.apx.UP()));
        }
    }

    /// <summary>Kaplama girdisi etkinken kaplama hesabını mevcut durum sonuçlarıyla çalıştırır.</summary>
    private RenvefenKaplamaSonucu KaplamaHesapla(SlopeModel model) {
        // Returns null when the model has no Kaplama input or the input is not Etkin.
        RenvefenKaplamaGirdisi girdi = model.Kaplama;
        if (girdi == null || !girdi.Etkin) {
            return null;
        }
        // Only cases whose result field is non-null go into the dictionary. For example, with only
        // bru set, Hesapla receives a single Static entry.
        Dictionary<AnalysisCase, SearchResult> dictionary = new Dictionary<AnalysisCase, SearchResult>();
        if (bru != null) {
            dictionary[AnalysisCase.Static] = bru;
        }
        if (brv != null) {
            dictionary[AnalysisCase.SeismicPlusKv] = brv;
        }
        if (brw != null) {
            dictionary[AnalysisCase.SeismicMinusKv] = brw;
        }
        return RenvefenKaplama.Hesapla(model, girdi, brf.Search, dictionary);
    }

    /// <summary>Verilen durum için kaplamalı güvenlik sayısı satırını metin olarak döndürür; yoksa boş metin.</summary>
    private string KaplamaliGsMetni(AnalysisCase durum) {
        // Reads the result held in bsd and looks for a row for this case.
        RenvefenKaplamaSonucu kaplama = bsd;
        RenvefenKaplamaGsSatiri satir;
        if (kaplama == null) {
            satir = null;
        } else {
            // Takes the first row for this durum whose DurumuDegistiren is true; any other rows
            // for the same case are ignored.
            satir = kaplama.Gs.FirstOrDefault((RenvefenKaplamaGsSatiri s) => s.Durum == durum && s.DurumuDegistiren);
        }
        // Empty text is returned when there is no result, no matching row, or GsKaplamali is NaN
        // or infinite.
        if (satir == null || !double.IsFinite(satir.GsKaplamali)) {
            return string.Empty;
        }
        // Both alternatives use the same formats, eb for the value and Ur for the difference; they
        // differ only in the leading text, Uq versus US.
        string metin = ama.apx.Uq() + satir.GsKaplamali.ToString(ama.apx.eb()) + ama.apx.UR() + satir.Fark.ToString(ama.apx.Ur()) + ama.apx.Dg();
        return U.Pick(metin, ama.apx.US() + satir.GsKaplamali.ToString(ama.apx.eb()) + ama.apx.UR() + satir.Fark.ToString(ama.apx.Ur()) + ama.apx.Dg());
    }

    private void Duyarlilik_Click(object sender, EventArgs e) {
        SlopeModel model;
        string hata;
        model = brf.BuildModel(out hata);
        if (model == null) {
            QuadeLin.Ortak.Mesaj.Show(hata, U.Pick(ama.apx.Us(), ama.apx.UT()), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        // The dialog receives the model, Search and Sensitivity; nothing is written back into brf
        // here.
        using (SensitivityDialog dialog = new SensitivityDialog(model, brf.Search, brf.Sensitivity)) {
            dialog.ShowDialog(FindForm());
        }
    }

    private void Rapor_Click(object sender, EventArgs e) {
        SlopeModel model;
        string hata;
        model = brf.BuildModel(out hata);
        if (model == null) {
            QuadeLin.Ortak.Mesaj.Show(hata, U.Pick(ama.apx.Ut(), ama.apx.UU()), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        // Asamalar is copied with ToList, so the dialog works on its own list rather than on brf's
        // collection.
        ReportDialog rapor = new ReportDialog(model, brf.Search, brf.Report, brf.ReportPhotos, brf.Sensitivity) {
            Asamalar = brf.Asamalar.ToList(),
            GeriAnaliz = brf.GeriAnaliz,
            DurumYuzeyleriTekSekil = brf.RaporDurumYuzeyleriTekSekil
        };
        using (ReportDialog dialog = rapor) {
            dialog.ShowDialog();
            // The single-figure option is taken back after every close, and IsDirty is set even
            // when nothing changed.
            brf.RaporDurumYuzeyleriTekSekil = dialog.DurumYuzeyleriTekSekil;
            brf.IsDirty = true;
        }
    }

    private void Sihirbaz_Click(object sender, EventArgs e) {
        // Confirmation is asked only when segments already exist, and any answer other than Yes
        // cancels; an empty model goes straight to the wizard.
        if (brf.Segments.Count > 0 && QuadeLin.Ortak.Mesaj.Show(U.Pick(ama.apx.Uu(), ama.apx.UV()) + Environment.NewLine + Environment.NewLine + U.Pick(ama.apx.Uv(), ama.apx.UW()), U.Pick(ama.apx.Uw(), ama.apx.UX()), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) {
            return;
        }
        using (SlopeWizardDialog dialog = new SlopeWizardDialog()) {
            // A null Result is treated like a cancel, so the model is left alone.
            if (dialog.ShowDialog() != DialogResult.OK || dialog.Result == null) {
                return;
            }
            // The undo point is pushed before segments and anchors are cleared, so the whole
            // wizard result can be undone in one step.
            brf.PushUndo(U.T.Wizard.S);
            brf.Segments.Clear();
            brf.Anchors.Clear();
            // Wizard segments are added with a tolerance of 1e-06. The same call is used below for
            // the layer segments under a different label.
            brf.AddSegments(dialog.Result.Segments, ama.apx.Ux(), 1e-06);
            brf.SihirbazGirdisi = dialog.Spec;
            brf.SihirbazZemini = new List<Pt>(dialog.Result.GroundPoints);
            brf.PlanKaynagi = null;
            if (dialog.Result.LayerSegments.Count > 0) {
                brf.AddSegments(dialog.Result.LayerSegments, ama.apx.UY(), 1e-06);
            }
            // A default soil is added only when the material list is empty: unit weight 19.0,
            // saturated 20.0, cohesion 10.0 and friction angle 25.0.
            if (brf.Materials.Count == 0) {
                brf.Materials.Add(new SoilLayer {
                    Number = 1,
                    Name = U.T.Soil.S,
                    UnitWeight = 19.0,
                    SaturatedUnitWeight = 20.0,
                    Cohesion = 10.0,
                    FrictionAngle = 25.0,
                    ArgbColor = SonrakiZeminRengi()
                });
            }
            // Every region is reset to GroundMaterial with MaterialIndex 0, which is the first
            // material in the list.
            foreach (Renvefen.Core.Region region in brf.Regions) {
                region.Kind = RegionKind.GroundMaterial;
                region.MaterialIndex = 0;
            }
            brf.IsDirty = true;
            // The refresh order matches the state just rebuilt: soils, anchors, then regions,
            // followed by clearing results and fitting the view to the new geometry.
            ZeminleriYenile();
            RefreshAnchorList();
            BolgeleriYenile();
            SonuclariTemizle();
            bvw.ResultScene = null;
            bvw.ZoomToFit();
            bvw.Invalidate();
            // The layer note is added only when LayerLines is non-empty, and the count is placed
            // between two fixed texts.
            string katmanNotu = (dialog.Result.LayerLines.Count <= 0) ? string.Empty : U.Pick(ama.apx.B() + dialog.Result.LayerLines.Count + ama.apx.Uy(), ama.apx.B() + dialog.Result.LayerLines.Count + ama.apx.UZ());
            // The bench note is added only when BenchLevels is non-empty and at least one note
            // contains ama.apx.B(), ignoring case.
            string basamakNotu = ((dialog.Result.BenchLevels.Count <= 0 || !dialog.Result.Notes.Any((string s) => s.Contains(ama.apx.B(), StringComparison.OrdinalIgnoreCase) || s.Contains(ama.apx.B(), StringComparison.OrdinalIgnoreCase))) ? string.Empty : U.Pick(ama.apx.Uz(), ama.apx.uA()));
            // Status is the wizard message, then the optional layer and bench notes, then a
            // closing text.
            byj.Text = dialog.Result.Message + katmanNotu + basamakNotu + U.Pick(ama.apx.ua(), ama.apx.uB());
        }
    }

    private void YuzeyListesi_Click(object sender, EventArgs e) {
        // With no candidate surfaces in brk there is nothing to list, so an information message is
        // shown instead.
        if (brk.Count == 0) {
            QuadeLin.Ortak.Mesaj.Show(U.Pick(ama.apx.ub(), ama.apx.uC()), ama.apx.uc(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // Results judged stale are not listed; EskimisNedeni supplies the reason shown to the
        // user.
        if (SonucEskimis()) {
            QuadeLin.Ortak.Mesaj.Show(EskimisNedeni(), U.Pick(ama.apx.uc(), ama.apx.uD()), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return;
        }
        // The list is shown modeless and is not disposed here. The Aday handlers deal with selection
        // and closing.
        SurfaceListDialog surfaceListDialog = new SurfaceListDialog(brk, brt);
        // Both handlers are attached before Show, so the first selection and the closing of the
        // window are both caught.
        surfaceListDialog.SurfaceSelected += Aday_Secildi;
        surfaceListDialog.FormClosing += AdayPenceresi_Kapaniyor;
        surfaceListDialog.Show(FindForm());
    }
}
