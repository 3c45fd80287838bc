/*
 * Handles three workspace actions: importing a DXF drawing, running the slope analysis, and
 * toggling the seepage u-field option. DXF import reads the segments and measures their extent. A
 * scale dialog then sets the factor, the model's segments and anchors are replaced, and a summary
 * and any gap warning are shown. The analysis click first copies the text-box values into brf and
 * builds the model, then works through the warning and consistency prompts. It then runs the
 * static search and, when seismic is on, two more searches, before BuildReports picks the most
 * critical result and stores it in fields for display.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Renvefen.Core;
using Renvefen.Core.Uygulama;
using QuadeLin.Ortak;

namespace Renvefen.Ui
{
    public sealed partial class SlopeWorkspaceControl : UserControl
    {
        private void DxfIceAktar_Click(object sender, EventArgs e)
        {
            var secici = new OpenFileDialog
            {
                Title = U.Pick("DXF içe aktar", "Import DXF"),
                Filter = U.T.DxfFile.S + "|*.dxf|" + U.T.AllFiles.S + "|*.*",
                RestoreDirectory = true,
            };

            // The dialog built above is wrapped here so it is disposed on every exit path,
            // including the early returns.
            using (OpenFileDialog dosyaSecici = secici)
            {
                if (dosyaSecici.ShowDialog() != DialogResult.OK)
                    return;

                // Any exception from reading or scaling is caught below and reported in one
                // message box, so a bad file never leaves this handler through an exception.
                try
                {
                    DxfDocument belge = DxfReader.ReadFile(dosyaSecici.FileName);
                    if (belge.Segments.Count == 0)
                    {
                        MessageBox.Show(
                            U.Pick("DXF dosyasında çizgi bulunamadı.", "No segments were found in the DXF file.")
                            + "\r\n\r\n"
                            + U.Pick("Çizimin çizgi öğeleri içerdiğini denetleyin.", "Check that the drawing contains line entities."),
                            U.Pick("DXF içe aktarma", "DXF import"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // Width and height are taken from the bounding box of all segment endpoints in
                    // file units. For example, x values from 2 to 12 give a width of 10. The box
                    // is never empty here, because the zero-segment case has already returned.
                    double genislik = belge.Segments.Max(kisim => Math.Max(kisim.X1, kisim.X2))
                        - belge.Segments.Min(kisim => Math.Min(kisim.X1, kisim.X2));
                    double yukseklik = belge.Segments.Max(kisim => Math.Max(kisim.Y1, kisim.Y2))
                        - belge.Segments.Min(kisim => Math.Min(kisim.Y1, kisim.Y2));

                    // The measured extent goes to the scale dialog, and the summary below
                    // multiplies it by the chosen factor. With width 10 and factor 0.001, the text
                    // shows 0.01 m.
                    using (var olcekDialog = new UnitScaleDialog(genislik, yukseklik))
                    {
                        // A cancelled scale dialog returns before anything in brf is cleared, so
                        // the current drawing survives.
                        if (olcekDialog.ShowDialog() != DialogResult.OK)
                            return;

                        // Segments and anchors are cleared before adding, so an import replaces
                        // the drawing rather than merging with it.
                        brf.Segments.Clear();
                        brf.Anchors.Clear();
                        brf.AddFromDxf(belge.Segments, olcekDialog.ScaleFactor, 0d, 0d);
                        // The count returned here is only mentioned in the summary when it is
                        // positive.
                        int silinen = brf.RemoveDuplicateSegments(1e-06);
                        BolgeleriYenile();
                        // The old result scene is dropped because it belongs to the geometry that
                        // was just replaced.
                        bvw.ResultScene = null;
                        bvw.ZoomToFit();

                        string ozet = U.English
                            ? $"{belge.Segments.Count} segments imported (scale {olcekDialog.ScaleFactor:0.######})"
                            : $"{belge.Segments.Count} çizgi içe aktarıldı (ölçek {olcekDialog.ScaleFactor:0.######})";
                        string yinelenen = silinen <= 0
                            ? string.Empty
                            : U.English
                                ? $", {silinen} duplicate segments removed"
                                : $", {silinen} yinelenen çizgi silindi";
                        // The region count is read after BolgeleriYenile has run, so it reflects
                        // the imported geometry.
                        string bolgeler = $" · {brf.Regions.Count} bölge/regions · {genislik * olcekDialog.ScaleFactor:0.##} × ";
                        string boyut = U.English
                            ? $"{yukseklik * olcekDialog.ScaleFactor:0.##} m (width × height)"
                            : $"{yukseklik * olcekDialog.ScaleFactor:0.##} m (genişlik × yükseklik)";
                        byj.Text = ozet + yinelenen + bolgeler + boyut;

                        // Gaps are checked after the regions are refreshed. They only trigger a
                        // warning, and the import itself stays in place.
                        if (brf.Gaps.Count > 0)
                        {
                            string bosluklar = U.English
                                ? $"{brf.Gaps.Count} gap(s) found: some segment ends do not meet, so regions may stay open."
                                : $"{brf.Gaps.Count} boşluk bulundu: bazı çizgi uçları birleşmiyor, bölgeler kapanmayabilir.";
                            MessageBox.Show(
                                bosluklar + U.Pick(
                                    "\r\n\r\nModel sekmesinde uçları birleştirin.",
                                    "\r\n\r\nJoin the segment ends on the Model tab."),
                                U.Pick("DXF içe aktarma", "DXF import"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("DXF okunamadı / DXF could not be read: " + ex.Message, U.T.Error.S, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void AccSim_Click(object sender, EventArgs e)
        {
            // Text-box values are pushed into brf first, so BuildModel sees what the user typed
            // rather than older values.
            SyncToUiControls();
            var model = brf.BuildModel(out var hata);
            if (model is null)
            {
                MessageBox.Show(hata, U.T.AnalysisFailed.S, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                byj.Text = hata;
                return;
            }

            var warnings = brf.BuildWarnings;
            // The warnings are joined into one Yes/No prompt. Any answer other than Yes stops the
            // analysis and sets the status text.
            if (warnings.Count > 0 && MessageBox.Show(
                string.Join(Environment.NewLine + Environment.NewLine, warnings) + Environment.NewLine + Environment.NewLine + "Yine de analiz edilsin mi?",
                U.T.ModelWarning.S, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                byj.Text = U.Pick("Hesap edilmedi.", "Analysis cancelled.");
                return;
            }

            // Only warnings for which bry.Add returns true are kept and shown, so the Add result
            // acts as the filter.
            var yeniYukUyarilari = brf.YapiYukUyarilari.Where(bry.Add).ToList();
            if (yeniYukUyarilari.Count > 0)
                MessageBox.Show(
                    string.Join(Environment.NewLine + Environment.NewLine, yeniYukUyarilari),
                    U.Pick("Yapı yükü uyarıları", "Structure load warnings"),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);

            // The consistency check only runs when brf.Graph is present. Without it, the analysis
            // goes straight on.
            GeometryGraph? grafik = brf.Graph;
            if (grafik is not null)
            {
                var bulgular = StructureConsistency.Check(grafik);
                if (bulgular.Count > 0)
                {
                    var cevap = MessageBox.Show(
                        string.Join(
                            Environment.NewLine + Environment.NewLine,
                            bulgular.Select(bulgu => bulgu.Ozet)) + Environment.NewLine + Environment.NewLine
                        + U.Pick(
                            "Analiz katarsal çökmeden (test edilemeden) bütün bölgeler sayılıyor. Çizim bu şekilde mi kalsın (Hayır), kaplamayı otomatik düzelt (Evet), yoksa analiz iptal mi (İptal)?",
                            "The analysis counts every zone without weakening it (untestable catastrophic collapse). Keep the drawing as it is (No), auto-fix the cladding (Yes), or cancel the analysis?"),
                        U.Pick(
                            "Yapı tutarsızlığı — analiz iptal edilsin mi?",
                            "Structure inconsistency — cancel analysis?"),
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Warning);
                    // The three answers split as follows: Cancel stops without a status update, No
                    // keeps the drawing and goes on with the current model, and Yes applies the
                    // fix and rebuilds.
                    if (cevap == DialogResult.Cancel)
                        return;
                    if (cevap == DialogResult.Yes)
                    {
                        // The undo entry is pushed before any region is edited, so the auto-fix
                        // can be undone as one step.
                        brf.PushUndo(U.Pick("Yapı tutarlılığı düzelt", "Apply structure consistency fix"));
                        // Every region named in each finding gets that finding's suggested kind
                        // and material. If a region appears in more than one finding, the last
                        // finding wins.
                        foreach (StructureConsistency.Finding bulgu in bulgular)
                            foreach (Renvefen.Core.Region bolge in bulgu.Regions)
                            {
                                bolge.Kind = bulgu.SuggestedKind;
                                bolge.MaterialIndex = bulgu.SuggestedMaterialIndex;
                            }

                        BolgeleriYenile();
                        // The model is rebuilt because the one built earlier predates the region
                        // edits. A failure here stops the run without touching the results.
                        model = brf.BuildModel(out hata);
                        if (model is null)
                        {
                            MessageBox.Show(hata, U.T.AnalysisFailed.S, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }
            }

            // The input audit is computed before any search runs. It is later written with the
            // static result.
            string inputAudit = RenvefenGirdiDamgasi.Hesapla(brf);

            btm.Enabled = false;
            // Progress is split into equal steps: three when seismic is on, one otherwise.
            int toplamAdim = model.Seismic.Enabled ? 3 : 1;
            int tamamlananAdim = 0;
            var ilerlemeDialog = new ProgressDialog(FindForm(), U.Pick("Analiz sürüyor...", "Analysis in progress..."));
            ilerlemeDialog.Show((IWin32Window?)FindForm());
            Application.DoEvents();

            // Overall progress is (finished steps + step fraction) / total steps. For example,
            // halfway through the second seismic run this is (1 + 0.5) / 3 = 0.5. Without seismic,
            // the fraction passes through unchanged.
            void IlerlemeGuncelle(double oran, string mesaj)
                => ilerlemeDialog.Report((tamamlananAdim + oran) / toplamAdim, mesaj);

            brf.Search.Progress = IlerlemeGuncelle;

            try
            {
                // brv and brw are reset after the static run, so with seismic off they stay null
                // and BuildReports receives null for both.
                bru = SurfaceSearch.Run(model, AnalysisCase.Static, brf.Search);
                brv = null;
                brw = null;
                if (model.Seismic.Enabled)
                {
                    // tamamlananAdim is advanced before each seismic run, so the callback maps
                    // that run's fraction into its own third of the bar.
                    tamamlananAdim = 1;
                    ilerlemeDialog.SetTitle("Deprem yüklü · yukarı toprak haraketi...");
                    brv = SurfaceSearch.Run(model, AnalysisCase.SeismicPlusKv, brf.Search);
                    tamamlananAdim = 2;
                    ilerlemeDialog.SetTitle("Deprem yüklü · aşağı toprak haraketi...");
                    brw = SurfaceSearch.Run(model, AnalysisCase.SeismicMinusKv, brf.Search);
                }

                bsd = null;
                RenvefenKaplamaGirdisi? kaplamaCap = model.Kaplama;
                // The cladding index is only computed when model.Kaplama exists and is enabled.
                // Otherwise bsd stays null, and BuildReports adds no cladding text.
                if (kaplamaCap?.Etkin == true)
                {
                    ilerlemeDialog.SetTitle(U.Pick("EN 124-2021 §8.8 indeksi...", "EN 124-2021 §8.8 index..."));
                    bsd = KaplamaHesapla(model);
                }

                ilerlemeDialog.SetTitle(U.Pick("Sonuçlar hazırlanıyor...", "Preparing results..."));
                ilerlemeDialog.Report(1.0, U.Pick("Tamamlandı.", "Done."));

                BuildReports(model);
                brx.Yaz(inputAudit, bru);
            }
            catch (Exception ex)
            {
                // On failure brx is cleared rather than written. After that, the finally block
                // still restores the callback, closes the dialog and re-enables btm.
                brx.Temizle();
                MessageBox.Show(U.Pick("Analiz girdiklerde hata veriyor: ", "Bad input: ") + ex.Message, U.T.Error.S, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            finally
            {
                // The progress callback is detached so later searches do not report to a dialog
                // that has been closed.
                brf.Search.Progress = null;
                ilerlemeDialog.Close();
                ilerlemeDialog.Dispose();
                btm.Enabled = true;
            }
        }

        private void ChkSizmaAlani_CheckedChanged(object sender, EventArgs e)
        {
            // This guard returns when brf already matches the box. That stops re-entry when
            // SizmaSeceneginiYaz writes bxb.Checked back.
            if (brf.SizmaUAlaniniKullan == bxb.Checked)
                return;

            // The option can only be stored as true while a u-field exists, even if the box was
            // ticked.
            brf.SizmaUAlaniniKullan = bxb.Checked && brf.SizmaUAlani is not null;
            brf.IsDirty = true;
            SizmaSeceneginiYaz();
        }

        /// <summary>
        /// The box is enabled only when a u-field exists. Its tick follows the stored option, and
        /// its label says whether a field is defined.
        /// </summary>
        public void SizmaSeceneginiYaz()
        {
            bool alanVar = brf.SizmaUAlani is not null;
            bxb.Enabled = alanVar;
            bxb.Checked = alanVar && brf.SizmaUAlaniniKullan;
            bxb.Text = alanVar
                ? OrtakDil.C("Sızma u alanını kullan")
                : OrtakDil.C("Sızma u alanı tanımlı değil");
        }

        private void SyncToUiControls()
        {
            brf.Seismic.Enabled = bwo.Checked;
            brf.Seismic.Sds = ParseDouble(bwq.Text, brf.Seismic.Sds);
            brf.Seismic.St = ParseDouble(bws.Text, brf.Seismic.St);
            brf.WaterUnitWeight = ParseDouble(bwu.Text, brf.WaterUnitWeight);
            // The parsed value is cast to int, which truncates: 12.7 gives 12 slices.
            brf.Settings.MinimumSliceCount = (int)ParseDouble(bww.Text, brf.Settings.MinimumSliceCount);
            brf.Settings.RequiredFactorStaticTemporary = ParseDouble(bwy.Text, brf.Settings.RequiredFactorStaticTemporary);
            brf.Settings.RequiredFactorSeismic = ParseDouble(bxa.Text, brf.Settings.RequiredFactorSeismic);
        }

        private void BuildReports(SlopeModel model)
        {
            // Each case label receives FormatOzet output. For the two seismic cases the result may
            // be null when seismic was off.
            bxd.Text = FormatOzet(U.T.Static.S, bru);
            bxe.Text = FormatOzet(U.T.SeismicUp.S, brv);
            bxf.Text = FormatOzet(U.T.SeismicDown.S, brw);
            if (bsd is not null)
            {
                bxd.Text += KaplamaliGsMetni(AnalysisCase.Static);
                bxe.Text += KaplamaliGsMetni(AnalysisCase.SeismicPlusKv);
                bxf.Text += KaplamaliGsMetni(AnalysisCase.SeismicMinusKv);
            }

            // When there is no critical surface, the scene is cleared and the state fields below
            // keep their previous values.
            SearchResult? sonuc = FindMostCriticalResult();
            if (sonuc?.Critical is null)
            {
                bxg.Text = U.T.NoCriticalSurface.S;
                bvw.ResultScene = null;
                bvw.Invalidate();
                AktifDonatiKumesiniKesitGorunumunuYenile();
                return;
            }

            var candidate = sonuc.Critical;
            // The slices and the solver result are rebuilt for the chosen surface and case, and
            // then kept in fields alongside the model.
            var sliceSet = Slicer.Build(model, candidate.Surface);
            var circle = Tbdy2018Solver.SolveAuto(
                model,
                candidate.Surface,
                sonuc.Case,
                model.Settings.KohezyonTerimi);

            brl = model;
            brm = sliceSet;
            brn = candidate.Surface;
            bro = sonuc.Case;
            brp = candidate.FactorOfSafety;
            brq = candidate.Generator.ToString();
            brr = circle.RequiredFactor;
            brs = circle;

            AktifDonatiKumesiniKesitGorunumunuYenile();
            ShowResult(model);
            byj.Text = U.Pick("Hesap tamamlandı.", "Analysis completed.");

            // Each message overwrites byj.Text, so when sonuc.Messages has entries, the last one
            // replaces the completion text.
            foreach (var message in sonuc.Messages)
                byj.Text = message;
        }
    }
}
