/*
 * Computes the immediate settlement of a foundation and a scan of settlement against compressible
 * thickness H, and draws that scan as a curve. CalculateImmediateSettlement is the main path. It
 * settles q₀ and refreshes the automatic H. It then works out Steinbrenner Is and Fox If, and may
 * swap the elastic result for an undrained JBK result when the settings allow it. Finally it
 * stores everything on _project.Settlement, reruns the scan without message boxes and writes a
 * text report. The scan fills _settlementSensitivityPoints and three marker fields that the Paint
 * handler reads, so the graph panel is invalidated whenever they change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using BrireVio.Models;
using IOPath = System.IO.Path;

namespace BrireVio
{
    public partial class MainForm : Form
    {
        /// <summary>H seçim sonucunu etikete + araç ipucuna (bilgilendirme ikonu üzerine gelince tam açıklama) yazar.</summary>
        private void HSecimiEtiketiniYaz(BrireVio.Models.SikisabilirKalinlikKaydi secim)
        {
            lblSettlementThicknessMode.Text = SikisabilirKalinlik.KisaSatir(secim);
            _hSecimiIpucu.SetToolTip(lblSettlementThicknessMode, SikisabilirKalinlik.Aciklama(secim));
        }

        /// <summary>
        /// Recomputes H only when the manual-H box is unchecked. It writes the chosen H into
        /// nudSettlementH and stores the effective depth and rigid limit on the project.
        /// </summary>
        private void RefreshAutomaticSettlementThickness()
        {
            // In manual mode the project's EffectiveDepth and CompressibleThicknessLimit are also
            // left as they were.
            if (chkManualSettlementThickness.Checked) return;

            // q₀ kullanıcı tarafından girilecek tekil/şerit/dairesel tekil temellerde
            // Boussinesq çözümü q₀ olmadan çalışmaz.
            if (FoundationRequiresManualGrossPressure() && nudSettlementPressure.Value <= 0M)
            {
                // Returns before HSeciminiHesapla, so the previous H, effective depth and limit
                // stay in place while the label shows the reason.
                lblSettlementThicknessMode.Text = "H otomatik hesaplanmadı: Tekil / Sürekli / Dairesel Tekil temel için önce q₀ kullanıcı tarafından girilmelidir.";
                return;
            }

            var secim = HSeciminiHesapla(out var effectiveDepth);
            SetNumeric(nudSettlementH, secim.H);
            _project.Settlement.EffectiveDepth = effectiveDepth;
            // RijitH of zero is read elsewhere in this file as "no rigid base", for example in the
            // summary note and the graph line.
            _project.Settlement.CompressibleThicknessLimit = secim.RijitH;
            HSecimiEtiketiniYaz(secim);

            // The weighted E/ν depend on H, so they are recalculated after H changes.
            if (chkWeightedSettlementE.Checked)
                CalculateWeightedSettlementProperties(false);
        }

        /// <summary>
        /// Returns a depth just 0.01 m below the base when there are no layers or q₀ is not
        /// positive; otherwise it searches for the effective depth down to a capped limit.
        /// </summary>
        private decimal CalculateAutomaticEffectiveDepth()
        {
            decimal df = Math.Max(0M, nudSoilFoundationDepth.Value);
            if (_currentBorehole == null || _currentBorehole.Layers.Count == 0)
                return df + 0.01M;

            // Uses the same q₀ source as the rest of the file: the control value in manual mode,
            // otherwise the automatic gross pressure.
            decimal q0 = chkManualSettlementPressure.Checked ? nudSettlementPressure.Value : CalculateAutomaticGrossPressure();
            if (q0 <= 0M)
                return df + 0.01M;

            var geom = GetFoundationGeometry();
            decimal footingWidth = Math.Max(0.01M, geom.Item1);
            decimal footingLength = Math.Max(0.01M, geom.Item2);
            decimal boreholeDepth = Math.Max(df, _currentBorehole.Depth);
            // Search limit is the larger of the borehole depth and df + max(30, 10·B), capped at
            // 300 m. Example: df=2, B=1.5, borehole 20 m gives 10B=15 → df+30=32 → max(20,32)=32.
            // With B=5 and a 60 m borehole: df+50=52 → 60.
            decimal maxDepth = Math.Min(300M, Math.Max(boreholeDepth, df + Math.Max(30M, 10M * footingWidth)));
            // CalculateEffectiveVerticalStress is passed as a delegate so the search can ask for
            // stress at each trial depth; only Depth of the result is used.
            return AnalysisMath.FindEffectiveDepth(q0, footingWidth, footingLength, geom.Item3, OrtakDil.Geri(cmbFoundationType.Text), df, CalculateEffectiveVerticalStress, maxDepth, 0.10M, "Boussinesq").Depth;
        }

        private void btnScanSettlementSensitivity_Click(object? sender, EventArgs e)
        {
            RunSettlementSensitivityScan(true);
        }

        /// <summary>
        /// Clears every scan result and the stored critical values first, so any early false return
        /// leaves an empty table, an empty graph and zeroed project fields. showErrors only
        /// controls message boxes; the q₀ ≤ 0 case sets the label and never shows a box.
        /// </summary>
        private bool RunSettlementSensitivityScan(bool showErrors)
        {
            _settlementSensitivityPoints.Clear();
            dgvSettlementSensitivity.Rows.Clear();
            _settlementSensitivityCompressibleLimit = 0M;
            _settlementSensitivityKayaH = -1M;
            _settlementSensitivityDesignH = 0M;
            _project.Settlement.SensitivityCriticalThickness = 0M;
            _project.Settlement.SensitivityMaximumSettlementCm = 0M;
            pnlSettlementSensitivityGraph.Invalidate();

            if (_currentBorehole == null || _currentBorehole.Layers.Count == 0)
            {
                lblSettlementSensitivitySummary.Text = "Tarama için zemin tabakaları tanımlanmalıdır.";
                if (showErrors) Mesaj.Show(this, lblSettlementSensitivitySummary.Text, "Oturma Duyarlılık Taraması", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Refreshes the pressure mode and automatic q₀ so the scan uses the same q₀ as
            // CalculateImmediateSettlement.
            UpdateSettlementPressureModeForFoundationType();
            if (!chkManualSettlementPressure.Checked)
                SetNumeric(nudSettlementPressure, CalculateAutomaticGrossPressure());

            if (FoundationRequiresManualGrossPressure() && nudSettlementPressure.Value <= 0M)
            {
                lblSettlementSensitivitySummary.Text = "Tarama için q₀ değeri girilmelidir.";
                if (showErrors) Mesaj.Show(this, lblSettlementSensitivitySummary.Text, "Oturma Duyarlılık Taraması", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            decimal q0 = nudSettlementPressure.Value;
            if (q0 <= 0M)
            {
                lblSettlementSensitivitySummary.Text = "q₀ sıfırdan büyük olmalıdır.";
                return false;
            }

            decimal df = Math.Max(0M, nudSoilFoundationDepth.Value);
            var geom = GetFoundationGeometry();
            decimal footingWidth = Math.Max(0.01M, geom.Item1);
            // Length is raised to at least the width here, so the scan always works with L ≥ B.
            decimal footingLength = Math.Max(footingWidth, geom.Item2);

            // The automatic selection is computed even in manual mode, because HSigma, BesB and
            // the rigid and rock information still come from it.
            var secim = HSeciminiHesapla(out _);

            // H el ile girilmişse kullanıcının kararına uyulur: tarama ve hesap
            // kullanıcının belirlediği H ile yapılır.
            bool elleGiris = chkManualSettlementThickness.Checked;
            // A manual H is floored at 0.01 m; otherwise the automatic H is the design H.
            decimal baslangicH = elleGiris ? Math.Max(0.01M, nudSettlementH.Value) : secim.H;
            if (elleGiris)
                secim = SikisabilirKalinlik.Elle(secim, _currentBorehole.Layers, df, baslangicH);

            // Upper scan bound is min(Hσ, 5B), at least 0.01 m and never below the design H.
            // Example: Hσ=8, 5B=7.5, design H=4 → 7.5; a manual H of 10 → 10.
            decimal maxTaramaH = Math.Max(Math.Max(0.01M, Math.Min(secim.HSigma, secim.BesB)), baslangicH);

            // These H values are forced into the scan so the design H, rigid H and rock-named H
            // each appear as exact points on the curve.
            var ozelH = new List<decimal> { baslangicH };
            if (secim.RijitH > 0M) ozelH.Add(secim.RijitH);
            if (secim.KayaAdliTabaka.Length > 0 && secim.KayaAdliH > 0M) ozelH.Add(secim.KayaAdliH);

            _settlementSensitivityCompressibleLimit = secim.RijitH;
            // -1 is the "no line" value the Paint handler tests with ≥ 0. A rock line is drawn
            // only when a rock-named layer exists and was not treated as rigid.
            _settlementSensitivityKayaH = (secim.KayaAdliTabaka.Length > 0 && !secim.KayaAdliRijit) ? secim.KayaAdliH : -1M;
            _settlementSensitivityDesignH = baslangicH;

            var noktalar = SikisabilirKalinlik.Tara(_currentBorehole.Layers, df, footingWidth, footingLength, q0, maxTaramaH, ozelH);
            foreach (var nokta in noktalar)
                _settlementSensitivityPoints.Add(new SettlementSensitivityPoint(nokta.H, nokta.E, nokta.Nu, nokta.Is, nokta.If, nokta.SCm));

            // Tara can return nothing when no layer in range has usable E/ν; the table stays empty
            // and false is returned.
            if (_settlementSensitivityPoints.Count == 0)
            {
                lblSettlementSensitivitySummary.Text = "Tarama aralığında hesaplanabilir E / ν verisi bulunamadı.";
                if (showErrors) Mesaj.Show(this, lblSettlementSensitivitySummary.Text, "Oturma Duyarlılık Taraması", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Critical point is the largest settlement; on ties the earliest point in list order
            // wins, since OrderByDescending keeps the original order.
            var criticalPoint = _settlementSensitivityPoints.OrderByDescending(point => point.SettlementCm).First();

            foreach (var point in _settlementSensitivityPoints)
            {
                dgvSettlementSensitivity.Rows.Add(
                    point.H.ToString("0.00"),
                    point.ElasticModulus.ToString("0.###"),
                    point.PoissonRatio.ToString("0.###"),
                    point.Is.ToString("0.#####"),
                    point.If.ToString("0.#####"),
                    point.SettlementCm.ToString("0.###"));
            }

            _project.Settlement.SensitivityCriticalThickness = criticalPoint.H;
            _project.Settlement.SensitivityMaximumSettlementCm = criticalPoint.SettlementCm;
            // Stored again here because, unlike RefreshAutomaticSettlementThickness, this path
            // also runs in manual mode.
            _project.Settlement.CompressibleThicknessLimit = secim.RijitH;

            var rijitNot = secim.RijitH > 0M
                ? OrtakDil.K("Hrijit={0:0.00} m (E ölçütü: {1})", secim.RijitH, secim.RijitTabaka)
                : OrtakDil.K("E ölçütüyle rijit taban yok (E ≥ {0:0.##}·Ē)", secim.RijitOrani);

            // Collects the cases that did not cut the scan (a non-rigid rock-named layer, layers
            // without E); they are appended on a second summary line.
            var kacirilanlar = new List<string>();
            if (secim.KayaAdliTabaka.Length > 0 && !secim.KayaAdliRijit)
                kacirilanlar.Add(OrtakDil.K("«{0}» kaya adlı tabaka (H={1:0.00} m) rijit sayılmadı — yalnız bilgi çizgisi; tarama kesilmedi", secim.KayaAdliTabaka, secim.KayaAdliH));
            if (secim.EksikETabakalar.Count > 0)
                kacirilanlar.Add(OrtakDil.K("⚠ E'si girilmemiş: {0}", string.Join(", ", secim.EksikETabakalar)));

            lblSettlementSensitivitySummary.Text = OrtakDil.K("Hσ={0:0.00} m · 5B={1:0.00} m · {2} · Hesap H={3:0.00} m ({4}) · Maks. s={5:0.###} cm @ H={6:0.00} m · tarama 0–{7:0.00} m (tam)",
                                          secim.HSigma, secim.BesB, rijitNot, baslangicH, SikisabilirKalinlik.KuralAdi(secim), criticalPoint.SettlementCm, criticalPoint.H, maxTaramaH)
                                      + (kacirilanlar.Count > 0 ? "\r\n" + string.Join(" · ", kacirilanlar) : string.Empty);
            // The tooltip carries the full selection explanation plus the scan sentence, while the
            // label keeps the compact numbers.
            _hSecimiIpucu.SetToolTip(lblSettlementSensitivitySummary, SikisabilirKalinlik.Aciklama(secim) + "\r\n" + SikisabilirKalinlik.TaramaCumlesi(maxTaramaH, criticalPoint.SettlementCm, criticalPoint.H));
            pnlSettlementSensitivityGraph.Invalidate();
            return true;
        }

        /// <summary>
        /// Plot geometry is derived from the client size on every paint, so a resize must trigger a
        /// redraw.
        /// </summary>
        private void pnlSettlementSensitivityGraph_Resize(object? sender, EventArgs e)
        {
            pnlSettlementSensitivityGraph.Invalidate();
        }

        private void pnlSettlementSensitivityGraph_Paint(object? sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(Color.White);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle client = pnlSettlementSensitivityGraph.ClientRectangle;
            // Below 220×180 px only the white background is drawn.
            if (client.Width < 220 || client.Height < 180) return;

            using (Font titleFont = new Font(SekmeYaziAilesi, 10, FontStyle.Bold))
            using (Font labelFont = new Font("Segoe UI", 8.5f))
            using (Font smallFont = new Font("Segoe UI", 7.8f))
            using (Pen axisPen = new Pen(Color.DimGray, 1.2f))
            using (Pen gridPen = new Pen(Color.Gainsboro, 1.0f))
            using (Pen curvePen = new Pen(Color.FromArgb(39, 120, 181), 2.6f))
            using (Pen limitPen = new Pen(Color.FromArgb(31, 145, 72), 1.8f) { DashStyle = DashStyle.Dash })
            using (Pen bedrockPen = new Pen(Color.FromArgb(120, 80, 40), 1.8f) { DashStyle = DashStyle.Dot })
            {
                g.DrawString(OrtakDil.Metin("H – Ani Oturma Duyarlılık Eğrisi"), titleFont, Brushes.Black, 18, 12);

                // Margins are 70 px left, 52 top, 30 right and 60 bottom (112−52). At the minimum
                // 220×180 client this gives a 120×68 plot.
                RectangleF plot = new RectangleF(70, 52, client.Width - 100, client.Height - 112);
                g.DrawRectangle(axisPen, plot.X, plot.Y, plot.Width, plot.Height);

                if (_settlementSensitivityPoints.Count == 0)
                {
                    g.DrawString(OrtakDil.Metin("Tarama çalıştırıldığında H – s eğrisi burada gösterilir."), labelFont, Brushes.DimGray, plot.Left + 20, plot.Top + 25);
                    return;
                }

                // Axes get 5 % headroom on H and 15 % on s; the floors keep the scale functions
                // from dividing by zero when all values are zero. Example: max H 7.5 → axis 7.875.
                decimal maxH = Math.Max(0.01M, _settlementSensitivityPoints.Max(point => point.H) * 1.05M);
                decimal maxS = Math.Max(0.001M, _settlementSensitivityPoints.Max(point => point.SettlementCm) * 1.15M);

                float X(decimal h) => plot.Left + (float)(h / maxH) * plot.Width;
                // Screen y grows downward, so settlement is subtracted from the plot bottom.
                float Y(decimal s) => plot.Bottom - (float)(s / maxS) * plot.Height;

                // Draws six grid lines and labels per axis, at 0, 1/5 … 5/5 of the axis maximum.
                for (int i = 0; i <= 5; i++)
                {
                    float x = plot.Left + (plot.Width * i / 5f);
                    decimal hValue = maxH * i / 5M;
                    g.DrawLine(gridPen, x, plot.Top, x, plot.Bottom);
                    g.DrawString(OrtakDil.Metin(hValue.ToString("0.##")), smallFont, Brushes.DimGray, x - 10, plot.Bottom + 5);
                }

                for (int i = 0; i <= 5; i++)
                {
                    float y = plot.Bottom - (plot.Height * i / 5f);
                    decimal sValue = maxS * i / 5M;
                    g.DrawLine(gridPen, plot.Left, y, plot.Right, y);
                    g.DrawString(OrtakDil.Metin(sValue.ToString("0.###")), smallFont, Brushes.DimGray, 8, y - 7);
                }

                PointF[] points = _settlementSensitivityPoints.Select(point => new PointF(X(point.H), Y(point.SettlementCm))).ToArray();
                // DrawLines needs at least two points; a single result shows only its marker.
                if (points.Length > 1) g.DrawLines(curvePen, points);
                // White fill first, outline second, so markers look hollow over the curve.
                foreach (PointF p in points) g.FillEllipse(Brushes.White, p.X - 3.5f, p.Y - 3.5f, 7f, 7f);
                foreach (PointF p in points) g.DrawEllipse(curvePen, p.X - 3.5f, p.Y - 3.5f, 7f, 7f);

                // Hesapta esas alınan H çizgisi
                if (_settlementSensitivityDesignH > 0M && _settlementSensitivityDesignH <= maxH)
                {
                    float x = X(_settlementSensitivityDesignH);
                    g.DrawLine(limitPen, x, plot.Top, x, plot.Bottom);
                    g.DrawString(OrtakDil.Metin($"Hhesap={_settlementSensitivityDesignH:0.##}"), smallFont, Brushes.DarkGreen, Math.Min(x + 5f, plot.Right - 100f), plot.Top + 8f);
                }

                // Rijit taban çizgisi
                if (_settlementSensitivityCompressibleLimit > 0M && _settlementSensitivityCompressibleLimit <= maxH)
                {
                    float x = X(_settlementSensitivityCompressibleLimit);
                    // This pen is created and disposed per paint, unlike the pens in the outer
                    // using block.
                    using (Pen rigidLimitPen = new Pen(Color.FromArgb(150, 40, 40), 1.8f) { DashStyle = DashStyle.DashDot })
                    {
                        g.DrawLine(rigidLimitPen, x, plot.Top, x, plot.Bottom);
                        g.DrawString(OrtakDil.K("Hrijit={0:0.##}", _settlementSensitivityCompressibleLimit), smallFont, Brushes.DarkRed, Math.Min(x + 5f, plot.Right - 90f), plot.Top + 28f);
                    }
                }

                // Rijit sayılmayan kaya adlı tabakanın bilgi çizgisi
                if (_settlementSensitivityKayaH >= 0M && _settlementSensitivityKayaH <= maxH)
                {
                    float x = X(_settlementSensitivityKayaH);
                    g.DrawLine(bedrockPen, x, plot.Top, x, plot.Bottom);
                    g.DrawString(OrtakDil.K("kaya üstü={0:0.##} (bilgi)", _settlementSensitivityKayaH), smallFont, Brushes.SaddleBrown, Math.Min(x + 5f, plot.Right - 130f), plot.Top + 46f);
                }

                // Chosen the same way as in the scan, so the highlighted point matches the stored
                // critical H and settlement.
                var critical = _settlementSensitivityPoints.OrderByDescending(point => point.SettlementCm).First();
                float cx = X(critical.H), cy = Y(critical.SettlementCm);
                g.FillEllipse(Brushes.Firebrick, cx - 5, cy - 5, 10, 10);
                // Label position is clamped so it stays left of the plot's right edge and not
                // above its top.
                g.DrawString(OrtakDil.Metin($"Maks. {critical.SettlementCm:0.###} cm @ H={critical.H:0.##} m"), labelFont, Brushes.Firebrick, Math.Min(cx + 8f, plot.Right - 180f), Math.Max(plot.Top + 6f, cy - 22f));

                g.DrawString(OrtakDil.Metin("H (m)"), labelFont, Brushes.Black, plot.Left + plot.Width / 2 - 15, plot.Bottom + 30);
                g.DrawString(OrtakDil.Metin("s (cm)"), labelFont, Brushes.Black, 8, plot.Top - 22);
            }
        }

        /// <summary>
        /// Returns false without touching the project when q₀ is missing or E or B′ are not
        /// positive. On success it overwrites the immediate-settlement fields, the report text and
        /// the dirty flag.
        /// </summary>
        private bool CalculateImmediateSettlement(bool showMessages)
        {
            UpdateSettlementPressureModeForFoundationType();
            if (!chkManualSettlementPressure.Checked)
                SetNumeric(nudSettlementPressure, CalculateAutomaticGrossPressure());

            if (FoundationRequiresManualGrossPressure() && nudSettlementPressure.Value <= 0M)
            {
                if (showMessages)
                    Mesaj.Show(this, "Tekil / Sürekli / Dairesel Tekil temelde q₀ her temel için farklı olabileceğinden kullanıcı tarafından sıfırdan büyük girilmelidir.", "q₀ Girişi", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Must run after q₀ is in its control, because the H refresh checks the pressure
            // control and the automatic depth reads it.
            RefreshAutomaticSettlementThickness();

            if (nudSettlementE.Value <= 0M || nudSettlementB.Value <= 0M)
            {
                if (showMessages) Mesaj.Show(this, "E ve B′ değerleri sıfırdan büyük olmalıdır.", "Ani Oturma", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            decimal q = nudSettlementPressure.Value * Birim.Gm;          // t/m² → kN/m² = kPa
            decimal E = nudSettlementE.Value * 1000M;                 // kN/m²
            double B = (double)nudSettlementB.Value;
            // L comes from the foundation geometry, not a settlement control, and is raised to at
            // least B.
            double L = Math.Max(B, (double)GetFoundationGeometry().Item2);
            double H = (double)nudSettlementH.Value;
            double nu = (double)nudSettlementNu.Value;

            // Is depends on B, L, H and ν, so any change to H or ν made above must come before
            // this call.
            var iVals = CalculateImmediateInfluenceFactors(B, L, H, nu);

            // Fox (1948) temel derinliği etkisi
            double df = (double)nudSoilFoundationDepth.Value;
            // The Fox factor uses the foundation depth directly, without the zero floor applied in
            // the H selection.
            FoxEmbedmentCalculation fox = CalculateFoxEmbedmentFactor(B, L, df, nu);
            double IfVal = fox.Factor;

            SetNumeric(nudSettlementIs, (decimal)iVals.Is);
            SetNumeric(nudSettlementIf, (decimal)IfVal);

            // Steinbrenner yöntemi:
            // s = q * B' * (1 - ν²) / E * Is ; merkez = 4Is, köşe = Is.
            // Oturma If ile çarpılır.
            decimal bHalf = nudSettlementB.Value / 2M;
            decimal sM = q * bHalf * (1M - nudSettlementNu.Value * nudSettlementNu.Value) / E * 4M * (decimal)iVals.Is * (decimal)IfVal;
            decimal sCm = sM * 100M;

            // Drenajsız (JBK) ani oturma
            BrireVio.Models.SoilLayer alttakiZemin = GetLayerAtDepth(nudSoilFoundationDepth.Value);
            // Effective stress is converted with Birim.TonKuvvetKn so it shares kPa units with pc
            // in the OCR ratio.
            double sigmaZKpa = (double)CalculateEffectiveVerticalStress(nudSoilFoundationDepth.Value) * Birim.TonKuvvetKn;
            double pcKpa = alttakiZemin == null ? 0 : (double)alttakiZemin.PreconsolidationPressure;

            // The out flag records whether OCR was derived from σ′p/σ′v or assumed; the report and
            // note show which.
            double ocr = DrenajsizAniOturma.Ocr(pcKpa, sigmaZKpa, out bool ocrTurendi);
            JbkSonucu jbk = alttakiZemin == null
                ? new JbkSonucu(false, 0, 0, 0, 0, 0, string.Empty)
                : DrenajsizAniOturma.KatmandanHesapla((double)q, B, L, H, (double)nudSoilFoundationDepth.Value, alttakiZemin.UndrainedStrength, alttakiZemin.PlasticityIndex, ocr);

            bool drenajsizTabaka = alttakiZemin != null && DrenajsizAniOturma.DrenajsizKilMi((double)alttakiZemin.FrictionAngle, (double)alttakiZemin.UndrainedStrength);
            // The undrained result replaces the elastic one only when the setting is on, the layer
            // meets the undrained-clay test and JBK actually computed.
            bool drenajsizUygulandi = _project.Settings.UndrainedImmediateSettlement && drenajsizTabaka && jbk.Hesaplandi;
            // The elastic value is kept so both results can be stored and reported whichever is
            // used.
            decimal elastikSCm = sCm;
            if (drenajsizUygulandi) sCm = (decimal)jbk.OturmaCm;

            _project.Settlement.CompressibleThickness = nudSettlementH.Value;
            _project.Settlement.UseManualThickness = chkManualSettlementThickness.Checked;
            _project.Settlement.ImmediateSettlementCm = sCm;

            // H seçiminin özeti — değerlendirme/rapor notunda gerekçesiyle birlikte gösterilir
            var hSecimi = HSeciminiHesapla(out _);
            if (chkManualSettlementThickness.Checked)
                hSecimi = SikisabilirKalinlik.Elle(hSecimi, _currentBorehole?.Layers, Math.Max(0M, nudSoilFoundationDepth.Value), nudSettlementH.Value);
            else
                hSecimi.H = nudSettlementH.Value;
            _project.Settlement.HSecimi = hSecimi;
            HSecimiEtiketiniYaz(hSecimi);

            // The scan runs silently; its return value decides whether the scan sentence appears
            // in the report.
            bool trStatus = RunSettlementSensitivityScan(false);

            _project.Settlement.HesapSondaji  = _currentBorehole?.Name ?? string.Empty;
            _project.Settlement.HesapE        = nudSettlementE.Value;
            _project.Settlement.HesapNu       = nudSettlementNu.Value;
            _project.Settlement.UndrainedImmediateUsed = drenajsizUygulandi;
            // The undrained value is stored whenever it was computed, even when the elastic method
            // was used.
            _project.Settlement.UndrainedImmediateCm = jbk.Hesaplandi ? (decimal)jbk.OturmaCm : 0M;
            _project.Settlement.ElasticImmediateCm = elastikSCm;
            // The note has four cases: undrained used; undrained wanted but not computable;
            // undrained clay with the method switched off; and the layer is not undrained clay.
            _project.Settlement.ImmediateMethodNote = drenajsizUygulandi
                ? jbk.Gerekce + "  " + DrenajsizAniOturma.OcrNotu(ocr, ocrTurendi, pcKpa, sigmaZKpa)
                : drenajsizTabaka && _project.Settings.UndrainedImmediateSettlement && !jbk.Hesaplandi ? jbk.Gerekce
                : drenajsizTabaka && !_project.Settings.UndrainedImmediateSettlement ? OrtakDil.Sec("Temel tabanındaki tabaka DRENAJSIZ kildir; buna rağmen ayarlardan drenajsız yöntem KAPATILDIĞI için klasik elastik yöntem (Steinbrenner Is + Fox If) kullanılmıştır. Doygun kilde ν = 0,5'tir ve hacim değişmez.", "The layer at the foundation base is UNDRAINED clay; however, because the undrained method is switched OFF in Settings, the classical elastic method (Steinbrenner Is + Fox If) was used. In saturated clay ν = 0.5 and the volume does not change.")
                : OrtakDil.Sec("Klasik elastik ani oturma (Steinbrenner Is + Fox If). Temel tabanındaki tabaka drenajsız kil ölçütünü (φ ≈ 0 ve cu > 0) sağlamamaktadır.", "Classical elastic immediate settlement (Steinbrenner Is + Fox If). The layer at the foundation base does not meet the undrained-clay criterion (φ ≈ 0 and cu > 0).");

            // Runs after ImmediateSettlementCm is set so the total uses the new value; the
            // subgrade settlement then mirrors it, floored at zero.
            UpdateTotalSettlementResult();
            SetNumeric(nudSubgradeSettlement, Math.Max(0M, _project.Settlement.ImmediateSettlementCm));

            // The report lists both branches; the final line shows which one was used and its
            // value.
            rtbImmediate.Text =
                "KLASİK ELASTİK ANI OTURMA — Is × If\n" +
                "===================================\n" +
                $"q₀    = {nudSettlementPressure.Value:0.###} t/m² = {q:0.###} kPa\n" +
                $"B     = {nudSettlementB.Value:0.###} m; B′=B/2={bHalf:0.###} m\n" +
                $"L     = {GetFoundationGeometry().Item2:0.###} m; H={nudSettlementH.Value:0.###} m\n" +
                OrtakDil.K("H seçimi: {0}", SikisabilirKalinlik.Aciklama(hSecimi)) + "\n" +
                (trStatus ? SikisabilirKalinlik.TaramaCumlesi(Math.Max(Math.Min(hSecimi.HSigma, hSecimi.BesB), hSecimi.H), _project.Settlement.SensitivityMaximumSettlementCm, _project.Settlement.SensitivityCriticalThickness) + "\n" : string.Empty) +
                $"E     = {nudSettlementE.Value:0.###} MPa = {E:0.###} kPa\n" +
                $"ν     = {nudSettlementNu.Value:0.###}\n" +
                $"M=L′/B′={iVals.M:0.#####}; N=H/B′={iVals.N:0.#####}\n" +
                $"I₁={iVals.I1:0.#####}; I₂={iVals.I2:0.#####}\n" +
                $"Is={iVals.Is:0.#####}; If (Fox 1948)={IfVal:0.#####}; m={4:0}\n" +
                $"β1={fox.Beta1:0.#####}; β2={fox.Beta2:0.#####}; β3={fox.Beta3:0.#####}; β4={fox.Beta4:0.#####}; β5={fox.Beta5:0.#####}\n" +
                $"r={fox.R:0.#####}; r1={fox.R1:0.#####}; r2={fox.R2:0.#####}; r3={fox.R3:0.#####}; r4={fox.R4:0.#####}\n" +
                $"Y1={fox.Y1:0.#####}; Y2={fox.Y2:0.#####}; Y3={fox.Y3:0.#####}; Y4={fox.Y4:0.#####}; Y5={fox.Y5:0.#####}\n\n" +
                "s = q₀·B′·(1−ν²)/E·m·Is·If\n" +
                $"s = {sM:0.######} m = {elastikSCm:0.###} cm\n\n" +
                "DRENAJSIZ KOL (kil) — Janbu, Bjerrum & Kjærnsli 1956\n" +
                "====================================================\n" +
                (jbk.Hesaplandi
                    ? $"μ0={jbk.Mu0:0.####}; μ1={jbk.Mu1:0.####}; β=Eu/cu={jbk.Beta:0}; Eu={jbk.EuKpa:0.#} kPa\n" +
                      $"OCR={ocr:0.##} ({(ocrTurendi ? "σ′p/σ′v'den TÜRETİLDİ" : "VARSAYILDI — σ′p girilmemiş")})\n" +
                      $"s = μ0·μ1·q·B/Eu = {jbk.OturmaCm:0.###} cm\n"
                    : "Hesaplanamadı.\n") +
                $"\nKULLANILAN: {(drenajsizUygulandi ? "DRENAJSIZ (JBK)" : "KLASİK ELASTİK")} → {sCm:0.###} cm\n" +
                _project.Settlement.ImmediateMethodNote;
            // Marks the project as changed and refreshes the title so unsaved results are flagged.
            _dirty = true;
            UpdateWindowTitle();
            return true;
        }
    }
}
