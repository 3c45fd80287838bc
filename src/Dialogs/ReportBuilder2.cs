/*
 * Checks an Experiment's samples and run settings, then builds layered text output and summary
 * figures into a Spectrum. Every emitting helper writes into a ReportState passed by ref, which
 * holds three line lists. Detail lines get only transliterated body lines. Summary lines also get
 * prefixed comments, blank separators and unit-suffixed copies of tracked lines. Extra lines
 * collect the tracked lines for the closing notes. If any check fails, BuildReport returns early
 * with only the failure messages. Otherwise layer identifiers come from MakeUniqueIds, and each
 * pair of texts is chosen by run.IsEnabled through SelectText.
 */
using Resources = GarbeRia.Resources;
namespace Dialogs;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

internal static class ReportBuilder2 {
    /// <summary>
    /// Invariant culture keeps the decimal separator the same whatever the machine locale is.
    /// </summary>
    private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
    public const string LineDisplacementKey = "LineDisplacement_1";
    public const string DisplacementMultiplierKey = "DisplacementMultiplier_1";
    public const string PhaseKey = "Phase_1";
    /// <summary>
    /// Formats with a format string taken from resources, so the digit count of emitted numbers is
    /// set there.
    /// </summary>
    private static string FormatNumber(double value) { return value.ToString(Resources.Messages.aO(), Invariant); }

    /// <summary>
    /// Returns the short text when UseShortText is set; the ref only avoids copying the struct, and
    /// nothing in it is changed.
    /// </summary>
    private static string SelectText(string longText, string shortText, ref ReportState state) {
        return state.UseShortText ? shortText : longText;
    }

    /// <summary>
    /// The same transliterated text goes to both the detail and the summary lists.
    /// </summary>
    private static void AddLine(string text, ref ReportState state) {
        string line = TransliterateToAscii(text);
        state.DetailLines.Add(line);
        state.SummaryLines.Add(line);
    }

    /// <summary>
    /// The summary copy gets a resource separator plus UnitLabel, and ExtraLines gets the plain
    /// copy, which later becomes notes and Spectrum.Notes.
    /// </summary>
    private static void AddTrackedLine(string text, ref ReportState state) {
        string line = TransliterateToAscii(text);
        state.DetailLines.Add(line);
        state.SummaryLines.Add(line + Resources.Messages.Et() + state.UnitLabel);
        state.ExtraLines.Add(line);
    }

    /// <summary>
    /// Comments go only to the summary list and, unlike AddLine, are not transliterated.
    /// </summary>
    private static void AddComment(string text, ref ReportState state) { state.SummaryLines.Add(Resources.Messages.EU() + text); }
    /// <summary>
    /// Blank separators exist only in the summary, so detail lines stay contiguous.
    /// </summary>
    private static void AddBlankLine(ref ReportState state) { state.SummaryLines.Add(string.Empty); }
    private static string FormatCoefficient(double value) { return value.ToString(Resources.Messages.cS(), Invariant); }

    /// <summary>Computes mass- and stiffness-proportional Rayleigh coefficients for two target frequencies.</summary>
    /// <param name="zeta">Damping ratio.</param>
    /// <param name="frequencyI">First target frequency in Hz.</param>
    /// <param name="frequencyJ">Second target frequency in Hz.</param>
    /// <returns>Rayleigh coefficients alpha and beta.</returns>
    public static (double Alpha, double Beta) ComputeResonanceTerms(double zeta, double frequencyI, double frequencyJ) {
        // Example: zeta 0.05, frequencies 1 and 5 Hz give omegas 6.2832 and 31.416 (sum 37.699),
        // so alpha = 0.1·197.39/37.699 ≈ 0.5236 and beta = 0.1/37.699 ≈ 0.002653; if both
        // frequencies are zero, both results are NaN.
        double omegaI = 2.0 * Math.PI * frequencyI, omegaJ = 2.0 * Math.PI * frequencyJ;
        return (2.0 * zeta * omegaI * omegaJ / (omegaI + omegaJ), 2.0 * zeta / (omegaI + omegaJ));
    }

    /// <summary>
    /// UnitLabel is set after construction, because SelectText needs UseShortText already stored.
    /// </summary>
    private struct ReportState {
        public bool UseShortText;
        public List<string> DetailLines;
        public List<string> SummaryLines;
        public string UnitLabel;
        public List<string> ExtraLines;
    }

    /// <summary>
    /// Runs in two phases: first validation, which returns on any failure, then emission in a fixed
    /// order of sections.
    /// </summary>
    public static Spectrum BuildReport(Experiment run) {
        ReportState state = new ReportState { UseShortText = run.IsEnabled, DetailLines = new List<string>(), SummaryLines = new List<string>(), ExtraLines = new List<string>() };
        state.UnitLabel = SelectText(Resources.Messages.cs(), Resources.Messages.cT(), ref state);
        List<string> failures = new List<string>();
        // An empty sample list must fail here, because the later Min and Max calls throw on an
        // empty sequence.
        if (run.Samples.Count == 0) { failures.Add(SelectText(Resources.Messages.ct(), Resources.Messages.cU(), ref state)); }
        for (int index = 0; index < run.Samples.Count; index++) {
            // Checks are written as !(x > 0) so that NaN fails as well; the prefix uses the
            // 1-based position and the label.
            Measurement layer = run.Samples[index]; string prefix = $"{index + 1}{Resources.Messages.cu()}{layer.Label}{Resources.Messages.cO()}"; if (!(layer.Lower > 0)) { failures.Add(SelectText($"{Resources.Messages.cV()}{prefix}{Resources.Messages.cv()}", $"{Resources.Messages.cW()}{prefix}{Resources.Messages.cw()}", ref state)); }
            if (!(layer.Upper > 0)) { failures.Add(SelectText($"{Resources.Messages.cV()}{prefix}{Resources.Messages.cX()}", $"{Resources.Messages.cW()}{prefix}{Resources.Messages.cx()}", ref state)); } if (!(layer.Step > 0)) { failures.Add(SelectText($"{Resources.Messages.cV()}{prefix}{Resources.Messages.cY()}", $"{Resources.Messages.cW()}{prefix}{Resources.Messages.cy()}", ref state)); }
            // Scale must also be finite, because positive infinity would pass the > 0 test.
            if (!(layer.Scale > 0) || !double.IsFinite(layer.Scale)) { failures.Add(SelectText($"{Resources.Messages.cV()}{prefix}{Resources.Messages.cZ()}", $"{Resources.Messages.cW()}{prefix}{Resources.Messages.cz()}", ref state)); } }
        // Tolerance must lie in [0, 0.5); NaN is rejected, since both comparisons are false.
        if (!(run.Tolerance >= 0 && run.Tolerance < 0.5)) { failures.Add(SelectText(Resources.Messages.DA(), Resources.Messages.Da(), ref state)); }
        if (!(run.Offset > 0)) { failures.Add(SelectText(Resources.Messages.DB(), Resources.Messages.Db(), ref state)); }
        // Delay must exceed 1, so upperFrequency = Delay·frequency is always above frequency.
        if (!(run.Delay > 1)) { failures.Add(SelectText(Resources.Messages.DC(), Resources.Messages.Dc(), ref state)); }
        if (!(run.Scale > 0)) { failures.Add(SelectText(Resources.Messages.DD(), Resources.Messages.Dd(), ref state)); }
        // On failure only Description (each message with a prefix) and Labels (raw messages) are
        // filled in.
        if (failures.Count > 0) {
            Spectrum failed = new Spectrum { Description = string.Join(Environment.NewLine, failures.Select(failure => Resources.Messages.bcN() + failure)) };
            failed.Labels.AddRange(failures);
            return failed;
        }
        double totalDepth = run.Samples.Sum(layer => layer.Lower), width = run.Scale, frequency = SegmentMath.EquivalentStiffness(run.Samples.Select(layer => (layer.Lower, layer.Step)));
        // Example: a minStep of 200 and an Offset of 25 give ratio 8 and elementSize 1.
        double upperFrequency = run.Delay * frequency, minStep = run.Samples.Min(layer => layer.Step), maxStep = run.Samples.Max(layer => layer.Step), ratio = minStep / run.Offset, elementSize = ratio / 8.0;
        // MakeUniqueIds returns one id per sample in order, so ids[i] always pairs with
        // Samples[i].
        double minLower = run.Samples.Min(layer => layer.Lower); List<string> ids = MakeUniqueIds(run.Samples.Select(layer => layer.Label));
        AddComment(new string('=', 64), ref state); AddComment(SelectText(Resources.Messages.DE(), Resources.Messages.De(), ref state), ref state);
        AddComment(SelectText(Resources.Messages.DF(), Resources.Messages.Df(), ref state), ref state); AddComment(SelectText(Resources.Messages.DG(), Resources.Messages.Dg(), ref state), ref state);
        AddComment(new string('=', 64), ref state); AddBlankLine(ref state); AddComment(SelectText(Resources.Messages.DH(), Resources.Messages.Dh(), ref state), ref state);
        AddComment(string.Format(Invariant, SelectText(Resources.Messages.DI(), Resources.Messages.Di(), ref state), width, totalDepth, run.Samples.Count), ref state);
        AddLine($"{Resources.Messages.DJ()}{FormatNumber(-totalDepth)}{Resources.Messages.Dj()}{FormatNumber(width)}{Resources.Messages.DK()}", ref state);
        // Angular frequencies are 2π·f; 1 Hz gives about 6.2832 rad/s.
        AddBlankLine(ref state); double omega = 2.0 * Math.PI * frequency, upperOmega = 2.0 * Math.PI * upperFrequency;
        AddComment(SelectText(Resources.Messages.Dk(), Resources.Messages.DL(), ref state), ref state); AddComment(string.Format(Invariant, SelectText(Resources.Messages.Dl(), Resources.Messages.DM(), ref state), frequency, 4.0 * totalDepth * frequency), ref state);
        AddComment(string.Format(Invariant, Resources.Messages.Dm(), run.Delay, upperFrequency), ref state); AddComment(string.Format(Invariant, Resources.Messages.DN(), omega, upperOmega), ref state);
        AddComment(SelectText(Resources.Messages.Dn(), Resources.Messages.DO(), ref state), ref state); AddComment(SelectText(Resources.Messages.Do(), Resources.Messages.DP(), ref state), ref state);
        AddBlankLine(ref state); AddComment(SelectText(Resources.Messages.Dp(), Resources.Messages.DQ(), ref state), ref state); AddComment(string.Format(Invariant, SelectText(Resources.Messages.Dq(), Resources.Messages.DR(), ref state), FormatNumber(9.807), run.Tolerance), ref state);
        // Tuple names do not match contents: Diameter holds layer.Scale, Shear holds alpha, Tau
        // holds beta, Ie holds modulus and Re holds scaledModulus.
        System.Collections.Generic.List<(string Name, double Diameter, double Shear, double Tau, double Ie, double Re)> layerRows = [];
        for (int layerIndex = 0; layerIndex < run.Samples.Count; layerIndex++) {
            // Example: Upper 18 and Step 200 give 18/9.807·40000 ≈ 73,417; with Tolerance 0.3,
            // scaledModulus = 2·73,417·1.3 ≈ 190,884.
            Measurement layer = run.Samples[layerIndex]; string id = ids[layerIndex]; double modulus = (layer.Upper / 9.807) * layer.Step * layer.Step;
            // Scale is divided by 100 to form the ratio, so 5 becomes 0.05; both target
            // frequencies are shared by all layers.
            double scaledModulus = 2.0 * modulus * (1.0 + run.Tolerance); (double alpha, double beta) = ComputeResonanceTerms(layer.Scale / 100.0, frequency, upperFrequency);
            layerRows.Add((id, layer.Scale, alpha, beta, modulus, scaledModulus));
            AddComment(string.Format(Invariant, Resources.Messages.Dr(), [id, layer.Label, layer.Lower, layer.Upper, layer.Step, modulus, scaledModulus, layer.Scale, alpha, beta]), ref state);
            // Upper is written twice, and Tolerance is appended unchanged.
            AddLine($"{Resources.Messages.DS()}{id}{Resources.Messages.Ds()}{FormatNumber(layer.Upper)}{Resources.Messages.DT()}{FormatNumber(layer.Upper)}{Resources.Messages.Dt()}{FormatNumber(run.Tolerance)}", ref state);
            // The value is rounded to three decimals before the resource format is applied.
            AddLine($"{Resources.Messages.DU()}{id}{Resources.Messages.Du()}{FormatNumber(Math.Round(scaledModulus, 3))}", ref state);
            // Tracking alpha and beta places them in ExtraLines and in the unit-suffixed summary
            // lines.
            AddTrackedLine($"{Resources.Messages.DU()}{id}{Resources.Messages.DV()}{FormatCoefficient(alpha)}", ref state); AddTrackedLine($"{Resources.Messages.DU()}{id}{Resources.Messages.Dv()}{FormatCoefficient(beta)}", ref state);
        }

        AddBlankLine(ref state); AddComment(SelectText(Resources.Messages.DW(), Resources.Messages.Dw(), ref state), ref state);
        double depth = 0;
        for (int layerIndex = 0; layerIndex < run.Samples.Count; layerIndex++) {
            // Example: layers 3, 5 and 2 give tops 0, -3, -8 and bottoms -3, -8, -10; the last
            // bottom is set to -totalDepth, so it equals the figure used elsewhere.
            double top = -depth; depth += run.Samples[layerIndex].Lower; double bottom = layerIndex == run.Samples.Count - 1 ? -totalDepth : -depth;
            AddLine($"{Resources.Messages.DX()}{FormatNumber(top)}{Resources.Messages.Dx()}{FormatNumber(width)}{Resources.Messages.Dj()}{FormatNumber(top)}{Resources.Messages.Dx()}{FormatNumber(width)}{Resources.Messages.Dj()}{FormatNumber(bottom)}{Resources.Messages.DY()}{FormatNumber(bottom)}{Resources.Messages.cO()}", ref state);
        }

        // Maps each 1-based layer number to its id, in the same order as the definitions above.
        for (int layerIndex = 0; layerIndex < run.Samples.Count; layerIndex++) { AddLine($"{Resources.Messages.Dy()}{layerIndex + 1}{Resources.Messages.DZ()}{ids[layerIndex]}", ref state); }
        AddBlankLine(ref state);
        // Options is compared through its integer value: 0 selects 0.5, and any other value
        // selects 1.0.
        double factor = (int)run.Options == 0 ? 0.5 : 1.0;
        AddComment(SelectText(Resources.Messages.Dz(), Resources.Messages.dA(), ref state), ref state); AddComment((int)run.Options == 0 ? SelectText(Resources.Messages.db(), Resources.Messages.dC(), ref state) : SelectText(Resources.Messages.da(), Resources.Messages.dB(), ref state), ref state);
        AddLine(Resources.Messages.dc(), ref state);
        // The tracked line is placed at -totalDepth, the bottom of the last layer.
        AddTrackedLine($"{Resources.Messages.dD()}{FormatNumber(-totalDepth)}{Resources.Messages.Dx()}{FormatNumber(width)}{Resources.Messages.Dj()}{FormatNumber(-totalDepth)}{Resources.Messages.cO()}", ref state);
        AddTrackedLine(Resources.Messages.dd(), ref state); AddTrackedLine(Resources.Messages.dE(), ref state); AddTrackedLine($"{Resources.Messages.de()}{FormatNumber(factor)}", ref state); AddTrackedLine($"{Resources.Messages.dF()}{FormatNumber(factor)}", ref state);
        AddTrackedLine(Resources.Messages.df(), ref state); AddTrackedLine(Resources.Messages.dG(), ref state); AddTrackedLine(Resources.Messages.dg(), ref state); AddTrackedLine(Resources.Messages.dH(), ref state);
        AddBlankLine(ref state); AddComment(SelectText(Resources.Messages.dh(), Resources.Messages.dI(), ref state), ref state); AddComment(string.Format(Invariant, SelectText(Resources.Messages.di(), Resources.Messages.dJ(), ref state), [minStep, run.Offset, ratio, elementSize]), ref state);
        AddLine(Resources.Messages.dj(), ref state); AddLine(Resources.Messages.dK(), ref state); AddLine(Resources.Messages.dk(), ref state);
        AddLine(Resources.Messages.dL(), ref state); AddLine(Resources.Messages.dl(), ref state); AddBlankLine(ref state);
        AddComment(SelectText(Resources.Messages.dM(), Resources.Messages.dm(), ref state), ref state); AddLine(Resources.Messages.dN(), ref state);
        AddLine(Resources.Messages.dn(), ref state); AddLine(Resources.Messages.dO(), ref state); AddLine(Resources.Messages.@do(), ref state); AddLine(Resources.Messages.dP(), ref state); AddTrackedLine(Resources.Messages.dp(), ref state);
        // Written only for finite positive Weight; zero, negative, NaN and infinity leave it out.
        if (double.IsFinite(run.Weight) && run.Weight > 0) { AddTrackedLine($"{Resources.Messages.dQ()}{FormatNumber(run.Weight)}", ref state); }
        // Both selections test the underlying integer value for 0.
        string sourceText = (int)run.Source == 0 ? Resources.Messages.dR() : Resources.Messages.dq(), optionText = (int)run.Options == 0 ? Resources.Messages.dS() : Resources.Messages.dr();
        AddTrackedLine($"{Resources.Messages.ds()}{Resources.Messages.dT()}{Resources.Messages.dt()}{sourceText}{Resources.Messages.Ct()}", ref state); AddTrackedLine($"{Resources.Messages.dU()}{Resources.Messages.dT()}{Resources.Messages.dt()}{sourceText}{Resources.Messages.Ct()}", ref state);
        AddTrackedLine($"{Resources.Messages.du()}{Resources.Messages.dT()}{Resources.Messages.dt()}{optionText}{Resources.Messages.Ct()}", ref state);
        AddTrackedLine(Resources.Messages.dV(), ref state); AddTrackedLine(Resources.Messages.dv(), ref state);
        // The fixed notes report the frequency pair, the mesh ratio with Offset and the thinnest
        // layer, and the width with the Source choice.
        System.Collections.Generic.List<string> notes = [SelectText(Resources.Messages.dW(), Resources.Messages.dw(), ref state),
            string.Format(Invariant, SelectText(Resources.Messages.dX(), Resources.Messages.dx(), ref state), frequency, run.Delay, upperFrequency), string.Format(Invariant, SelectText(Resources.Messages.dY(), Resources.Messages.dy(), ref state), ratio, elementSize, run.Offset, minLower),
            string.Format(Invariant, SelectText(Resources.Messages.dZ(), Resources.Messages.dz(), ref state), width, (int)run.Source == 0 ? SelectText(Resources.Messages.EB(), Resources.Messages.Eb(), ref state) : SelectText(Resources.Messages.EA(), Resources.Messages.Ea(), ref state))];
        // Uses the last sample's Step; a non-finite Limit or Gain is replaced by a placeholder
        // resource string.
        if ((int)run.Options == 0) {
            notes.Add(string.Format(Invariant, SelectText(Resources.Messages.EC(), Resources.Messages.Ec(), ref state), run.Samples[^1].Step, double.IsFinite(run.Limit) ? $"{run.Limit.ToString(Resources.Messages.cf(), Invariant)}{Resources.Messages.ED()}" : Resources.Messages.ah(),
                double.IsFinite(run.Gain) ? run.Gain.ToString(Resources.Messages.cD(), Invariant) : Resources.Messages.ah()));
        }

        // A blank or null Title gives a fixed note; otherwise Bias and Weight are formatted, with
        // placeholders for non-finite values.
        notes.Add(string.IsNullOrWhiteSpace(run.Title) ? SelectText(Resources.Messages.EF(), Resources.Messages.Ef(), ref state) : string.Format(Invariant, SelectText(Resources.Messages.Ed(), Resources.Messages.EE(), ref state), run.Title, double.IsFinite(run.Bias) ? run.Bias.ToString(Resources.Messages.Ee(), Invariant) : Resources.Messages.ah(),
            double.IsFinite(run.Weight) ? run.Weight.ToString(Resources.Messages.Cw(), Invariant) : Resources.Messages.ah()));
        // Example: minLower 3, elementSize 1 and maxStep 400 give 1/400 = 0.0025.
        notes.Add(string.Format(Invariant, SelectText(Resources.Messages.EG(), Resources.Messages.Eg(), ref state), Math.Min(minLower, elementSize) / maxStep)); notes.Add(SelectText(Resources.Messages.EH(), Resources.Messages.Eh(), ref state));
        notes.Add(SelectText(Resources.Messages.EI(), Resources.Messages.Ei(), ref state));
        // Tracked lines go into the notes with a prefix, and into result.Notes without one.
        notes.Add(SelectText(Resources.Messages.EJ(), Resources.Messages.Ej(), ref state)); foreach (string line in state.ExtraLines) { notes.Add(Resources.Messages.EK() + line); }
        // Field names do not match contents: Stiffness holds totalDepth, Mass holds frequency,
        // Damping holds upperFrequency and Gain holds elementSize.
        Spectrum result = new Spectrum {
            Name = string.Join(Environment.NewLine, state.DetailLines), Description = string.Join(Environment.NewLine, state.SummaryLines), Stiffness = totalDepth,
            Mass = frequency, Damping = upperFrequency, Gain = elementSize
        };
        result.Tags.AddRange(notes);
        result.Notes.AddRange(state.ExtraLines);
        foreach (var row in layerRows) { result.Entries.Add(row); }

        return result;
    }

    /// <summary>Builds case-insensitively unique ASCII identifiers from the given names, in order.</summary>
    /// <param name="names">Names in model order; null entries are treated as empty.</param>
    /// <returns>One identifier per name.</returns>
    public static List<string> MakeUniqueIds(IEnumerable<string> names) {
        // The counter rises for every name, null or empty included, so each id keeps its position;
        // the set compares ids ignoring case.
        List<string> ids = new List<string>(); var used = new HashSet<string>(StringComparer.OrdinalIgnoreCase); int number = 0;
        foreach (string name in names) {
            number++; StringBuilder letters = new StringBuilder(); string text = name ?? string.Empty;
            // After transliteration only ASCII letters and digits remain; spaces and punctuation
            // are dropped.
            foreach (char character in TransliterateToAscii(text)) { if (character < 128 && char.IsLetterOrDigit(character)) { letters.Append(character); } }
            // The name part is cut to 12 characters, so long names that share a start become the
            // same.
            string shortName = letters.Length > 12 ? letters.ToString(0, 12) : letters.ToString();
            // When no letters survive, the separator and the name part are both left out, and only
            // the prefix and the number remain.
            string id = Resources.Messages.Ek() + number.ToString(Resources.Messages.EL(), CultureInfo.InvariantCulture) + (shortName.Length > 0 ? Resources.Messages.El() + shortName : string.Empty);
            string baseId = id;
            int suffix = 2;
            // On a case-insensitive clash, numbered suffixes from 2 upward are tried on baseId
            // until the set accepts one.
            while (!used.Add(id)) { id = baseId + Resources.Messages.El() + suffix++; }

            ids.Add(id);
        }

        return ids;
    }

    /// <summary>Replaces Turkish letters and typographic dashes and quotes with ASCII substitutes.</summary>
    /// <param name="text">Plain text to convert.</param>
    public static string TransliterateToAscii(string text) {
        // text must not be null, since its Length is read; MakeUniqueIds passes an empty string in
        // place of null.
        StringBuilder builder = new(text.Length); foreach (char character in text) {
            // î and û reuse the substitutes for ı and ü, ASCII passes through unchanged, and any
            // other non-ASCII character becomes the same resource string used as the id separator.
            builder.Append(character switch {
                'ç' => Resources.Messages.EM(), 'Ç' => Resources.Messages.Em(), 'ğ' => Resources.Messages.BK(), 'Ğ' => Resources.Messages.EN(), 'ı' => Resources.Messages.En(), 'İ' => Resources.Messages.EO(), 'ö' => Resources.Messages.Eo(), 'Ö' => Resources.Messages.EP(),
                'ş' => Resources.Messages.Ep(), 'Ş' => Resources.Messages.EQ(), 'ü' => Resources.Messages.Eq(), 'Ü' => Resources.Messages.ER(), 'â' => Resources.Messages.Er(), 'Â' => Resources.Messages.ES(),
                'î' => Resources.Messages.En(), 'û' => Resources.Messages.Eq(), '–' or '—' => Resources.Messages.Es(), '‘' or '’' => Resources.Messages.ET(), '“' or '”' => Resources.Messages.Ct(), _ => character < 128 ? character.ToString() : Resources.Messages.El()
            });
        }

        return builder.ToString();
    }
}
