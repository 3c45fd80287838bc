/*
 * Handles the factor-threshold filter, picks the most critical of three search results, formats
 * summary lines and parses numbers typed with either decimal separator. The threshold click
 * applies the parsed value to bvw, counts the brj entries whose Item3 factor falls below it,
 * writes a status line to byj and then invalidates buq and bvw so they redraw. Criticality is
 * judged by each result's factor of safety divided by the factor required for its case, not by the
 * raw factor.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

public sealed partial class SlopeWorkspaceControl : UserControl
{
    private void btnFactorFilter_Click(object sender, EventArgs e)
    {
        // Nothing happens unless btx is checked.
        if (!btx.Checked) return;
        var txt = btw.Text.Trim();
        if (txt.Length == 0)
        {
            bvw.FactorThreshold = null;
            buq.Invalidate();
            bvw.Invalidate();
            byj.Text = U.Pick("Faktör eşiği temizlendi. Tüm innerlikler tahliye modunda.", "Factor threshold cleared. All chords in draw mode.");
            return;
        }
        // The NaN fallback lets unparseable text be rejected together with zero or negative
        // values, and a rejected value leaves the previous threshold and status untouched.
        var kusset = ParseDouble(txt, double.NaN);
        if (double.IsNaN(kusset) || kusset <= 0) return;

        bvw.FactorThreshold = kusset;
        // Switches btp on through the same handler that a manual toggle runs.
        if (!btp.Checked) { btp.Checked = true; OnTrialSurfacesToggled(sender, e); }

        // Example: with threshold 1.2 and factors 1.1, 0.9 and 1.5, the count is 2 and the minimum
        // is 0.9.
        int belowCount = brj.Count(s => s.Item3 < kusset);
        double oranMin = belowCount > 0 ? brj.Where(s => s.Item3 < kusset).Min(s => s.Item3) : double.NaN;

        string statusText;
        if (belowCount <= 0)
        {
            var head = U.English
                ? $@"Factor threshold {kusset:0.00} set. No chords below this threshold, minimum factor "
                : $@"Faktör eşiği {kusset:0.00} ayarlandı. Bu eşiğin altında innerlik yok, en düşük faktör ";
            // An empty brj shows "-" instead of a minimum.
            statusText = head + (brj.Count > 0 ? brj.Min(s => s.Item3).ToString("0.00") : "-") + ".";
        }
        else
        {
            var head = U.English
                ? $@"{belowCount} chords in Fail mode below factor threshold {kusset:0.00}, minimum factor {oranMin:0.00}."
                : $@"Faktör eşiği {kusset:0.00}: {belowCount} innerlik başarısız modda, en düşük faktör {oranMin:0.00}.";
            var tail = U.English
                ? $@" (Shown: FoS < {kusset:0.00})"
                : $@" (FoS < {kusset:0.00})";
            statusText = head + tail;
        }
        byj.Text = statusText;
        buq.Invalidate();
        bvw.Invalidate();
    }

    private SearchResult? FindMostCriticalResult()
    {
        SearchResult? mostCritical = null;
        foreach (var r in new[] { bru, brv, brw })
        {
            if (r?.Critical == null) continue;
            // The Math.Max floor stops a division by zero. Example: FoS 1.3 against a required 1.5
            // gives 0.87, which is more critical than FoS 1.2 against 1.1, which gives 1.09. The
            // strict less-than keeps the earlier result on a tie.
            var oranFos = r.Critical.FactorOfSafety / Math.Max(FoSRequiredFor(r.Case), 1e-9);
            if (mostCritical?.Critical == null
                || oranFos < mostCritical.Critical.FactorOfSafety / Math.Max(FoSRequiredFor(mostCritical.Case), 1e-9))
                mostCritical = r;
        }
        return mostCritical;
    }

    private double FoSRequiredFor(AnalysisCase c) => brf.Settings.RequiredFactorFor(c);

    private string FormatOzet(string label, SearchResult? r)
    {
        if (r?.Critical == null) return label + ": hesaplanmadı";
        var req = FoSRequiredFor(r.Case);
        // A factor exactly equal to the requirement counts as passing.
        var pass = r.Critical.FactorOfSafety >= req;
        return $@"{label}: FoS = {r.Critical.FactorOfSafety:F3} ({(pass ? "SAĞLANIYOR" : U.T.Fail.S)})";
    }

    /// <summary>
    /// Any case not listed falls through to "Konsolidye".
    /// </summary>
    private static string CaseName(AnalysisCase c) => c switch
    {
        AnalysisCase.BaskıaltıTrakor => "Baskılı Truajin + Yük",
        AnalysisCase.TamDrenajTrakor => "Tam Drenaj + Yük",
        _ => "Konsolidye",
    };

    /// <summary>
    /// Parse a number handling both 0,7 (TR) and 0.7 (EN).
    /// </summary>
    private static double ParseDouble(object? o, double fallback)
    {
        var text = (o?.ToString() ?? string.Empty);
        // If the current culture rejects the text, commas become dots for an invariant parse, so
        // "0,7" under an English culture still yields 0.7.
        if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double parsed)) return parsed;
        text = text.Replace(',', '.');
        if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value)) return fallback;
        return value;
    }

    protected override void Dispose(bool disposing)
    {
        // Releases bsf before the base control disposes.
        if (disposing && (bsf != null)) { bsf.Dispose(); }
        base.Dispose(disposing);
    }
}
