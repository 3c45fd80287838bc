/*
 * Builds a read-only dialog that compares factors of safety from several limit-equilibrium methods
 * on one slip surface. The constructor fills a grid in a fixed order: one row for the passed-in
 * factor, one row per visible solver result, and an optional classic Bishop row. Two locals carry
 * state from the rows to the summary below the grid: the list of factors that count toward the
 * spread and a flag set when a non-converged note was appended. InitializeComponent must run
 * first, because the constructor then renames and relabels the columns it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

/// <summary>Farklı yöntemlerin sonuçları aynı modelde.</summary>
public sealed class MethodComparisonDialog : Form
{
    private System.ComponentModel.IContainer components = null;
    private DataGridView grid;
    private DataGridViewTextBoxColumn methodColumn;
    private DataGridViewTextBoxColumn equilibriumColumn;
    private DataGridViewTextBoxColumn factorColumn;
    private DataGridViewTextBoxColumn convergenceColumn;
    private DataGridViewTextBoxColumn lambdaColumn;
    private DataGridViewTextBoxColumn messageColumn;
    private Label noteLabel;

    /// <summary>
    /// tbdyFactor may be NaN, zero or infinite. The constructor guards each use of it separately
    /// rather than rejecting such a value up front.
    /// </summary>
    public MethodComparisonDialog(SlopeModel model, SliceSet set, SlipSurface surface,
        AnalysisCase analysisCase,
        double tbdyFactor, double requiredFactor,
        SolverChoice solver = SolverChoice.Auto)
    {
        InitializeComponent();
        Text = U.Pick("Yöntem karşılaştırması (aynı kesit)", "Method comparison (same section)");
        // Sabit başlıklar; dillerden bağımsız.
        methodColumn.Name = "Method"; equilibriumColumn.Name = "Equilibrium"; factorColumn.Name = "FoS";
        convergenceColumn.Name = "Convergence"; lambdaColumn.Name = "Lambda"; messageColumn.Name = "Message";
        methodColumn.HeaderText = U.Pick(U.Pick("Yöntem", "Method"), "Method");
        equilibriumColumn.HeaderText = U.Pick("Denge", "Equilibrium");
        convergenceColumn.HeaderText = U.Pick("Sapma (%)", "Deviation (%)");
        var validFactors = new List<double>();
        bool tbdyInaccuracyShown = false;
        // Non-circular surfaces always count as having a known moment centre. A circular surface
        // counts only when its centre is defined.
        bool momentCentreKnown = surface.Kind != SurfaceKind.Circular || surface.MomentCentreDefined;

        // Auto and Loffi have no single mapped method and become null. Every other choice names
        // the one method whose result row may get the non-converged note further down.
        LimitEquilibriumMethod? selectedMethod = solver is SolverChoice.Auto or SolverChoice.Loffi
            ? null
            : SolverChoiceMap.ToMethod(solver);
        string tbdyMethod;
        string tbdyEquilibrium;
        string tbdyConvergence;
        if (selectedMethod is { } selected)
        {
            tbdyMethod = GleSolver.NameOf(selected);
            tbdyEquilibrium = GleSolver.EquilibriumOf(selected);
            tbdyConvergence = U.Pick("Tek yöntem", "Single method");
        }
        else if (solver == SolverChoice.Auto && !momentCentreKnown)
        {
            tbdyMethod = GleSolver.NameOf(LimitEquilibriumMethod.MorgensternPrice) + U.Pick(" (önizleme)", " (preview)");
            tbdyEquilibrium = GleSolver.EquilibriumOf(LimitEquilibriumMethod.MorgensternPrice);
            tbdyConvergence = U.Pick("md", "md");
        }
        else
        {
            tbdyMethod = "Birincil sonuç";
            tbdyEquilibrium = U.Pick("Moment", "Moment");
            tbdyConvergence = solver == SolverChoice.Loffi ? U.Pick("Altgrup N_i·tanφ", "Sub-group N_i·tanφ") : U.Pick("Global lineer denklem", "Global linear equation");
        }
        // The suffix is added after the three branches, so it can attach to any of the first-row
        // labels.
        if (model.Settings.KohezyonTerimi == CohezyonTerimi.Noktasal && momentCentreKnown) tbdyMethod += U.Pick(" (kaba: noktasal)", " (crude: pointwise)");
        // The first row always shows dashes for deviation and lambda. Its factor is printed
        // without the NaN check used for solver rows.
        grid.Rows.Add(tbdyMethod, tbdyEquilibrium, tbdyFactor.ToString("F3"), "-", "-", tbdyConvergence);
        // Only a NaN check is applied here, so a passed-in factor enters the spread even with no
        // convergence information.
        if (!double.IsNaN(tbdyFactor)) validFactors.Add(tbdyFactor);

        var settings = new GleSettings { MinimumMAlpha = model.Settings.MinimumMAlpha, PoligonalBantAltCarpani = 0.25 };
        foreach (var r in GleSolver.SolveAll(model, set, surface, analysisCase, settings))
        {
            // Rows hidden by AppOptions are skipped entirely. They add nothing to the grid or the
            // spread list and cannot set the inaccuracy flag.
            if (!Renvefen.Core.Uygulama.AppOptions.IsVisible(r.Method)) continue;
            string fs = !double.IsNaN(r.FactorOfSafety) ? r.FactorOfSafety.ToString("F3") : "-";
            // The deviation is relative to the first-row factor. For example, 1.32 against 1.20
            // gives (1.32 − 1.20) / 1.20 × 100 = 10.0. The tbdyFactor > 0 test avoids dividing by
            // zero.
            string dev = !double.IsNaN(r.FactorOfSafety) && !double.IsNaN(tbdyFactor) && tbdyFactor > 0
                ? $"{(r.FactorOfSafety - tbdyFactor) / tbdyFactor * 100:F1}" : "-";
            string lam = !double.IsNaN(r.Lambda) ? r.Lambda.ToString("F3") : "-";
            // A non-empty solver message takes precedence over the per-method default text.
            // Methods without a case get an empty note.
            string note = r.Message.Length > 0 ? r.Message
                : r.Method switch
                {
                    LimitEquilibriumMethod.Fellenius => U.Pick(U.Pick("Aynı kesit '5. Çubuk' altgrup tanımları üzerinden Fellenius", "Fellenius through the same-section 'Bar 5' subgroup definitions"), "Fellenius through the same-section 'Bar 5' subgroup definitions"),
                    LimitEquilibriumMethod.BishopSimplified => U.Pick("Aynı kesitte Bishop", "Bishop on the same section"),
                    LimitEquilibriumMethod.Spencer => U.Pick("Aynı kesit için dönüşlü/poligonal-bantlı iterasyon", "Iteration with turnover/polygonal strips for the same section"),
                    LimitEquilibriumMethod.MorgensternPrice => U.Pick("Aynı kesit için dönüşlü/poligonal-bantlı iterasyon", "Iteration with turnover/polygonal strips for the same section"),
                    _ => string.Empty
                };
            // The note is appended only when a single method was chosen, that method's own result
            // is NaN, and the first-row factor is finite and positive.
            if (selectedMethod is { } selectedGleMethod
                && r.Method == selectedGleMethod && double.IsNaN(r.FactorOfSafety)
                && double.IsFinite(tbdyFactor) && tbdyFactor > 0)
            {
                note = note + (note.Length > 0 ? "  |  " : string.Empty)
                    + string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        U.Pick("KONVERJE EDİLMEDİ (iterasyon ödeneği doldu): r/(Σ(Nb − Ub·r_u)) METHODOLOGI.html'te α_m" +
                            " paydaları 4 hane hassasiyetinde ve BU ADAYDAN yeniden kurulur — serbest taban tabana" +
                            " bilişsel ARAMA çalışmamıştır, faktör yayımlanmaz (yalnız önizleme). Aynı ARAMA SONUCUNUN" +
                            " literatürden türetilmiş açık yüzey değerlerine göre bu çözücünün kendi defterine ölçtüğü" +
                            " en yüksek çapraz sapma: {0:F3}.",
                            "NON-CONVERGED (iterations exhausted): reproduce r/(Σ(Nb − Ub·r_u))" +
                            " with the α_m denominators printed in METHODOLOGI.html to 4-digit precision" +
                            " from THIS candidate — the free per-base SEARCH is not converged, so the factor" +
                            " stays non-published (preview only). The highest pairwise cross deviation of the" +
                            " same SEARCH RESULT against the open-surface values derived from literature," +
                            " as recorded by the solver: {0:F3}."), tbdyFactor);
                // This flag is the only way the extra paragraph in the summary label gets shown.
                tbdyInaccuracyShown = true;
            }
            // Every visible result gets a row, converged or not.
            grid.Rows.Add(GleSolver.NameOf(r.Method), GleSolver.EquilibriumOf(r.Method), fs, dev, lam, note);
            // Unlike the first row, a solver factor joins the spread only if it is both non-NaN
            // and marked converged.
            if (!double.IsNaN(r.FactorOfSafety) && r.Converged) validFactors.Add(r.FactorOfSafety);
        }

        double classicBishopGk = KohezyonTerimiBilgisi.KlasikBishopGk(model, surface, set, analysisCase);
        // The classic Bishop row appears only for a finite value. It is never added to
        // validFactors, so it never changes the spread.
        if (double.IsFinite(classicBishopGk))
        {
            grid.Rows.Add(KohezyonTerimiBilgisi.KlasikBishopAd, U.Pick("Moment", "Moment"),
                classicBishopGk.ToString("F3"),
                !double.IsNaN(tbdyFactor) && tbdyFactor > 0 ? $"{(classicBishopGk - tbdyFactor) / tbdyFactor * 100:F1}" : "-",
                "-", KohezyonTerimiBilgisi.KlasikBishopNot);
        }

        // The warning is computed here but appended last, after the spread summary. It is shown
        // even when fewer than two factors exist.
        string cohesionWarning = KohezyonTerimiBilgisi.Uyari(set, surface, model.Settings.KohezyonTerimi);
        // With fewer than two factors, no range or verdict is written and the label stays empty
        // unless a warning follows.
        if (validFactors.Count >= 2)
        {
            double min = validFactors.Min();
            double max = validFactors.Max();
            // The spread is measured against the smallest factor. For example, 1.20 and 1.50 give
            // 0.30 / 1.20 × 100 = 25.0. A minimum at or below 1e-9 yields 0, which lands in the
            // lowest verdict band.
            double spread = min > 1e-9 ? (max - min) / min * 100.0 : 0;
            string range = !U.English
                ? $"Aynı kesitte yakınsayan yöntemler: GS = {min:F3} – {max:F3} (%{spread:F1} yayılım). " +
                  $"Bu yayılım RENVEFEN'in kendi 'ortak tahmini'dir; farklı yöntemler arasında özdeş yanıt beklenmez. "
                : $"Converged methods in the same section: FoS = {min:F3} – {max:F3} ({spread:F1}% spread). " +
                  $"This spread is the RENVEFEN's own 'concerted estimate'; identical answers are not expected between different methods. ";
            string required = $"For the RENVEFEN's statutory condition, set the *concerted factor* (farklı kesit farkı) = {requiredFactor:F3}";
            // The bands are below 10, from 10 up to but not including 25, and 25 or more. A spread
            // of exactly 25.0 therefore takes the last branch.
            string verdict = spread < 10
                ? U.Pick("ⓘ Yayılım yüzde 10'un altında.", "ⓘ The spread is below 10 percent.")
                : spread < 25
                    ? U.Pick("ⓘ Yayılım %10 ile %25 arasında; ", "ⓘ The spread is between 10% and 25%; ")
                      + U.Pick("kilit kesiti farklı bir varsayım setiyle gözden geçirin.", "review the key section with a different assumption set.")
                    : U.Pick("⛔ Yayılım %25'i aşıyor: ", "⛔ The spread exceeds 25%: ")
                      + U.Pick("model veya analiz varsayımları sorgulanmalı; bu yanıtı kesin sonuç olarak kabul etmeyin.", "the model or analysis assumptions are questionable; do not accept this answer as the definitive result.");
            string inaccuracyNote = tbdyInaccuracyShown
                ? Environment.NewLine + U.Pick(
                    "⚠ Loffi'ye özgü cebirsel C = −tobu(sin(α+θ)+f·cos(α+θ)) δ özdeşliği için kırmızı başlıklı satır, aynı geometride açık hattın" +
                    " yakınsamış çapraz kontrolünü ve C = −N·(tanφ − tanψ) ifadesinden sembolik sıçrama büyüklüğü ΔC = +2tan(ψ)·f·N değerini gösterir." +
                    " İki faktör 3·10⁻³ içinde uyuşur (kayma düzlemi sınıflandırma kuralı), ancak adayın kesit için dosyadan bağımsız α tahmini doğrulanmamıştır.",
                    "⚠ For Loffi's performer-specific algebraic C = −tobu(sin(α+θ)+f·cos(α+θ)) δ identity, the row in red heading shows the converged" +
                    " cross-check of the open line for the same geometry and the symbolic jump magnitude ΔC = +2tan(ψ)·f·N from C = −N·(tanφ − tanψ)." +
                    " The two factors agree within 3·10⁻³ (slip plane classification rule), but the candidate's file-independent prediction α - in context for the cut is not verified.")
                : string.Empty;
            // The pieces are joined without separators except the explicit newlines, so each piece
            // carries its own trailing space.
            noteLabel.Text = string.Concat(new[]
            {
                range,
                required,
                Environment.NewLine,
                Environment.NewLine,
                verdict,
                Environment.NewLine,
                U.Pick("ⓘ TBDY faktörü ", "ⓘ The TBDY factor "),
                U.Pick("yine de yöneten kesitte değerlendirilmelidir.", "must still be evaluated on the governing section."),
                inaccuracyNote
            });
        }
        // The blank-line separator is added only when the spread summary already wrote text.
        if (cohesionWarning.Length > 0)
            noteLabel.Text = (noteLabel.Text.Length > 0 ? noteLabel.Text + Environment.NewLine + Environment.NewLine : string.Empty) + cohesionWarning;
    }

    protected override void Dispose(bool disposing)
    {
        // components starts as null and is never assigned in InitializeComponent, so the
        // null-conditional call is needed.
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the grid and label between BeginInit/SuspendLayout and EndInit/ResumeLayout, so
    /// column and layout changes apply in one pass. The constructor later overwrites the Name of
    /// every column and the header of the method, equilibrium and convergence columns. The factor,
    /// lambda and message columns keep the headers set here. The label is added after the grid, so
    /// WinForms docks it to the bottom first and the Fill-docked grid takes the remaining space.
    /// </summary>
    private void InitializeComponent()
    {
        grid = new DataGridView { AllowUserToAddRows = false, AllowUserToDeleteRows = false, BorderStyle = BorderStyle.None };
        methodColumn = new DataGridViewTextBoxColumn();
        equilibriumColumn = new DataGridViewTextBoxColumn();
        factorColumn = new DataGridViewTextBoxColumn();
        convergenceColumn = new DataGridViewTextBoxColumn();
        lambdaColumn = new DataGridViewTextBoxColumn();
        messageColumn = new DataGridViewTextBoxColumn();
        noteLabel = new Label();
        ((System.ComponentModel.ISupportInitialize)grid).BeginInit();
        SuspendLayout();
        grid.Columns.AddRange(new DataGridViewColumn[] { methodColumn, equilibriumColumn, factorColumn, convergenceColumn, lambdaColumn, messageColumn });
        grid.Dock = DockStyle.Fill; grid.Location = new System.Drawing.Point(0, 0); grid.Name = "grid"; grid.ReadOnly = true; grid.RowHeadersVisible = false; grid.Size = new System.Drawing.Size(744, 385); grid.TabIndex = 0;
        methodColumn.HeaderText = "Yöntem"; methodColumn.Name = "methodColumn"; methodColumn.Width = 190;
        equilibriumColumn.HeaderText = "Denge"; equilibriumColumn.Name = "equilibriumColumn"; equilibriumColumn.Width = 130;
        factorColumn.HeaderText = "FS"; factorColumn.Name = "factorColumn"; factorColumn.Width = 70;
        convergenceColumn.HeaderText = "Yakınsama"; convergenceColumn.Name = "convergenceColumn"; convergenceColumn.Width = 90;
        lambdaColumn.HeaderText = "Lambda"; lambdaColumn.Name = "lambdaColumn"; lambdaColumn.Width = 60;
        messageColumn.HeaderText = "Mesaj"; messageColumn.Name = "messageColumn"; messageColumn.Width = 180;
        noteLabel.Dock = DockStyle.Bottom; noteLabel.Location = new System.Drawing.Point(0, 385); noteLabel.Name = "noteLabel"; noteLabel.Padding = new Padding(10, 6, 10, 6); noteLabel.Size = new System.Drawing.Size(744, 96); noteLabel.TabIndex = 1;
        Controls.Add(grid); Controls.Add(noteLabel); Size = new System.Drawing.Size(760, 520); FormBorderStyle = FormBorderStyle.Sizable; Name = "MethodComparisonDialog"; StartPosition = FormStartPosition.CenterScreen; Text = "Yöntem karşılaştırması (aynı kesit)"; ((System.ComponentModel.ISupportInitialize)grid).EndInit(); ResumeLayout(false);
    }
}
