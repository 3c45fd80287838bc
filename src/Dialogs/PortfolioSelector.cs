/*
 * Chooses a fixed number of records whose scaled spectra, averaged period by period, keep the
 * lowest ratio to the target spectrum as high as possible. SelectPortfolio fits a scale factor and
 * a relative error for each record, filters the records by scale and by three value bounds, and
 * groups them into events by subtitle. It then drives one CardinalitySearch through several timed
 * phases that share the same stopwatch: a greedy start with swap improvement, branch and bound
 * using Lagrangian and LP bounds, an optional second pass that fills a pool of alternatives, and
 * an optional refinement that lowers the summed error within an Epsilon tolerance of the best
 * score. The chosen selection, the best one and the alternatives are summarized by BuildStatistics
 * and returned in a Dataset.
 */
using Resources = GarbeRia.Resources;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace Dialogs;

/// <summary>
/// Olceklenmis spektrumlari hedef spektrumu en iyi kapsayan kayit kumesini secer.
/// </summary>
internal static class PortfolioSelector
{
    /// <summary>
    /// Least-squares scale factor that minimizes Σ(β·s−t)², which gives Σs·t / Σs² over the
    /// overlapping prefix of the two lists. For example, s={1,2} and t={2,4} give pay=10 and
    /// payda=5, so β=2. The result is NaN when the record's energy is at most 1e-20 or the quotient
    /// is not finite.
    /// </summary>
    public static double ComputeBeta(IReadOnlyList<double> kayitS, IReadOnlyList<double> hedefS)
    {
        double payda = 0, pay = 0; int n2 = Math.Min(kayitS.Count, hedefS.Count);
        for (int i = 0; i < n2; i++) { pay += kayitS[i] * hedefS[i]; payda += kayitS[i] * kayitS[i]; }
        return (payda > 1e-20 && double.IsFinite(pay / payda)) ? pay / payda : double.NaN;
    }

    /// <summary>
    /// Mean of the squared relative errors ((α·s−t)/t)², taken only over periods whose target
    /// exceeds 1e-12. It returns NaN when no such period exists. For example, α=2, s={1,2} and
    /// t={2,5} give errors 0 and −0.2, so the result is (0+0.04)/2 = 0.02.
    /// </summary>
    public static double ComputeRelativeError(IReadOnlyList<double> kayitS, IReadOnlyList<double> hedefS, double alpha)
    {
        double porum = 0; int satir = 0;
        for (int i = 0; i < Math.Min(kayitS.Count, hedefS.Count); i++)
        {
            if (hedefS[i] <= 1e-12) continue;
            double gorel = (alpha * kayitS[i] - hedefS[i]) / hedefS[i];
            porum += gorel * gorel; satir++;
        }
        return satir > 0 ? porum / satir : double.NaN;
    }

    public static Dataset SelectPortfolio(IReadOnlyList<Bounds> kayitlar, IReadOnlyList<double> hedefS, Options p, CancellationToken ct = default)
    {
        var sw = Stopwatch.StartNew();
        int n = kayitlar.Count, mHedef = hedefS.Count;
        // adet is the number of records that must be selected. Every count and average below uses
        // it.
        int adet = p.ColumnWidth;
        // These arrays hold one entry per record, by index: scale factor, relative error, validity
        // flag, rejection reason and the normalized ratio row. They are returned even when no
        // selection is made.
        var alpha = new double[n]; var eldeGoruluk = new double[n]; var gecerli = new bool[n];
        var gerekceler = new string[n]; var nrm = new double[n][];
        for (int i = 0; i < n; i++)
        {
            var g = kayitlar[i]; gerekceler[i] = "";
            // On a length mismatch the record keeps gecerli false but still gets a zero ratio row,
            // so nrm stays a full rectangular array for the search to index.
            if (g.Values.Length != mHedef) { gerekceler[i] = "Spektrum periyot sayisi hedefle uyusmuyor."; nrm[i] = new double[mHedef]; alpha[i] = double.NaN; continue; }
            // An explicit Spread value overrides the least-squares factor.
            alpha[i] = g.Spread ?? ComputeBeta(g.Values, hedefS);
            eldeGoruluk[i] = (double.IsFinite(alpha[i])) ? ComputeRelativeError(g.Values, hedefS, alpha[i]) : double.NaN;
            nrm[i] = new double[mHedef];
            // The ratio row is α·value/target for each period, so 1 means the scaled record
            // matches the target. For example, α=2, value 0.5 and target 0.8 give 1.25. Periods
            // with a near-zero target, or records with a non-finite α, get 0.
            for (int k = 0; k < mHedef; k++)
                nrm[i][k] = hedefS[k] > 1e-12 && double.IsFinite(alpha[i]) ? alpha[i] * g.Values[k] / hedefS[k] : 0;
            // A non-positive or non-finite factor rejects the record, but its error and ratio row
            // have already been stored.
            if (!(double.IsFinite(alpha[i]) && alpha[i] > 0)) { gerekceler[i] = "Olcek katsayisi gecersiz."; continue; }
            bool gecersiz = false;
            // When ShowHeader is set, α must lie in [Threshold, Multiplier], widened by 1e-12 on
            // each side.
            if (p.ShowHeader)
            {
                if (alpha[i] < p.Threshold - 1e-12 || alpha[i] > p.Multiplier + 1e-12) { gerekceler[i] = Resources.Messages.CW() + alpha[i].ToString(Resources.Messages.Cw()) + Resources.Messages.CX(); gecersiz = true; }
            }
            // The three bound checks run in order and stop at the first failure, so the reason
            // names only the first bound the record violates.
            if (!gecersiz && Asildi(g.Minimum, p.Ceiling, p.Floor)) { gerekceler[i] = "PGA sinir disi."; gecersiz = true; }
            if (!gecersiz && Asildi(g.Maximum, p.Baseline, p.Offset)) { gerekceler[i] = "PGV sinir disi."; gecersiz = true; }
            if (!gecersiz && Asildi(g.Average, p.Scale, p.Limit)) { gerekceler[i] = "PGD sinir disi."; gecersiz = true; }
            gecerli[i] = !gecersiz;
        }
        var olayNo = new int[n];
        var olayAdlari = new List<string>();
        // Records whose trimmed subtitles match case-insensitively share one event number,
        // assigned in order of first appearance. For example, subtitles "A", "a " and a blank one
        // give 0, 0 and 1. A blank subtitle gets a key built from the record index, so it forms
        // its own event.
        var gruplar = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < n; i++)
        {
            var kod = string.IsNullOrWhiteSpace(kayitlar[i].Subtitle) ? Resources.Messages.CZ() + i.ToString() : kayitlar[i].Subtitle.Trim();
            if (!gruplar.TryGetValue(kod, out int g)) { g = olayAdlari.Count; gruplar[kod] = g; olayAdlari.Add(kod); }
            olayNo[i] = g;
        }
        // int.MaxValue stands for "no per-event cap". HasEnoughEvents, BoundByPeriod and the
        // search methods test for it by equality.
        int depremBasi = p.Decimals > 0 ? p.Decimals : int.MaxValue;
        var aday = Enumerable.Range(0, n).Where(i => gecerli[i]).ToArray();
        // Returns early when the count is non-positive, when there are too few valid records, or
        // when the per-event caps cannot supply enough records. If there are enough candidates,
        // the message blames the event cap.
        if (adet <= 0 || aday.Length < adet || !HasEnoughEvents(aday, olayNo, depremBasi, adet))
        {
            string mesaj = aday.Length >= adet
                ? Resources.Messages.Cz() + depremBasi + Resources.Messages.cA() + adet + Resources.Messages.ca()
                : Resources.Messages.cB() + aday.Length + Resources.Messages.cb() + adet + Resources.Messages.cC();
            Dataset sonuc = new() { Weights = alpha, Samples = eldeGoruluk, Flags = gecerli, Labels = gerekceler, Ratio = sw.Elapsed.TotalSeconds, Title = mesaj };
            return sonuc;
        }

        // Captures the shared arrays, so every selection (chosen, best and alternatives) is
        // summarized with the same inputs.
        Statistics Ozetle(int[] secim) => BuildStatistics(secim, nrm, eldeGoruluk, mHedef, adet, p.LineSpacing, kayitlar, olayNo, olayAdlari);

        var arama = new CardinalitySearch(nrm, eldeGoruluk, olayNo, depremBasi, adet, mHedef, p, sw, ct);
        // The total budget is at least 0.1 s. Each phase below gets a fixed fraction of it through
        // SetTimeLimit, measured from the moment that phase starts.
        double sure = Math.Max(0.1, p.MaxLength);
        arama.SetTimeLimit(0.15 * sure);
        // A greedy start is refined by swaps that maximize the min-average score. PoolSize is
        // still 0 here, so nothing enters the pool yet.
        int[] baslangic = arama.ImproveSelection(arama.BuildGreedySelection(aday), aday, s => arama.EvaluateMinAverage(s), false);
        // The pool keeps the best selection plus Padding alternatives.
        arama.PoolSize = Math.Max(0, p.Padding) + 1;
        arama.SetTimeLimit(0.45 * sure);
        // With the pool bound off, pruning compares against the incumbent score. This is the
        // tightest threshold, and it finds the optimum first.
        arama.UsePoolBound = false;
        var (enIyi, tamamlandi) = arama.RunSearch(aday, baslangic);
        bool havuzTamam = false;
        // The second pass runs only after a complete first pass. Its threshold is the worst pool
        // score, so it keeps exploring branches that could still improve the pool, seeded with the
        // optimum found.
        if (tamamlandi && p.Padding > 0)
        {
            arama.SetTimeLimit(0.15 * sure);
            arama.UsePoolBound = true;
            (enIyi, havuzTamam) = arama.RunSearch(aday, enIyi);
        }
        // A non-finite score means the best selection failed the Cutoff spread limit, which
        // EvaluateMinAverage reports as −∞. The message depends on whether the first search
        // finished.
        if (!double.IsFinite(arama.EvaluateMinAverage(enIyi)))
        {
            string mesaj = !tamamlandi
                ? Resources.Messages.cc() + p.Cutoff?.ToString(Resources.Messages.cD()) + Resources.Messages.cd()
                : Resources.Messages.cE() + p.Cutoff?.ToString(Resources.Messages.cD()) + Resources.Messages.ce();
            Dataset sonuc = new() { Weights = alpha, Samples = eldeGoruluk, Flags = gecerli, Labels = gerekceler, Ratio = sw.Elapsed.TotalSeconds, IsEnabled = tamamlandi, Title = mesaj };
            return sonuc;
        }
        Statistics enIyiOzet = Ozetle(enIyi);
        int[] secilen = enIyi;
        bool iyilestirmeTamam = true;
        if (p.AutoScale && p.Epsilon > 0)
        {
            // Refinement may give up score down to best/(1+Epsilon). For example, a best of 1.2
            // with Epsilon 0.05 allows scores down to about 1.1429.
            double enAzPuan = enIyiOzet.Total / (1 + p.Epsilon);
            arama.SetTimeLimit(0.05 * sure);
            // Selections below the allowed score get −∞. The others score as minus their summed
            // error, so climbing this objective lowers the error while keeping the score floor.
            int[] ilk = arama.ImproveSelection(enIyi, aday, s => arama.EvaluateMinAverage(s) >= enAzPuan - 1e-12 ? -SumErrors(s, eldeGoruluk) : double.NegativeInfinity, true);
            arama.SetTimeLimit(0.25 * sure);
            (secilen, iyilestirmeTamam) = arama.RunRefinement(aday, ilk, enAzPuan);
        }
        Statistics secilenOzet = Ozetle(secilen);
        // Alternatives are the pool selections that differ from the chosen one, ordered by Ratio
        // and then by mean error, up to Padding of them.
        List<Statistics> alternatifler = arama.Pool
            .Select(Ozetle)
            .Where(s => !s.Buckets.SequenceEqual(secilenOzet.Buckets))
            .OrderBy(s => s.Ratio)
            .ThenBy(s => s.BaseValue)
            .Take(Math.Max(0, p.Padding))
            .ToList();
        // The run is complete only if both the search and the refinement finished in time.
        // iyilestirmeTamam stays true when refinement is skipped.
        bool tam = tamamlandi & iyilestirmeTamam;
        string ozet;
        if (!tam)
        {
            string bas = Resources.Messages.cF() + p.MaxLength.ToString(Resources.Messages.cf()) + Resources.Messages.cG()
                + arama.NodeCount.ToString(Resources.Messages.cg()) + Resources.Messages.cH();
            // The gap is (UpperBound/best − 1)·100. For example, a bound of 1.3 against a best of
            // 1.25 gives 4. The negated comparisons also catch NaN, so the gap is left out
            // whenever either value is not positive.
            string fark = !(arama.UpperBound > 0) || !(enIyiOzet.Total > 0)
                ? ""
                : Resources.Messages.ch() + ((arama.UpperBound / enIyiOzet.Total - 1) * 100).ToString(Resources.Messages.cI()) + Resources.Messages.ci();
            ozet = bas + fark;
        }
        else
        {
            ozet = Resources.Messages.cJ() + arama.NodeCount.ToString(Resources.Messages.cg()) + Resources.Messages.cj()
                + sw.Elapsed.TotalSeconds.ToString(Resources.Messages.cK()) + Resources.Messages.ck();
        }
        // Threshold relates LineSpacing to the proven upper bound on the min average. It is NaN
        // when no positive bound exists.
        Dataset sonucSecim = new() { Primary = secilenOzet, Secondary = enIyiOzet, Items = alternatifler, Weights = alpha, Samples = eldeGoruluk, Flags = gecerli, Labels = gerekceler, IsEnabled = tam, IsReady = havuzTamam, Threshold = arama.UpperBound > 0 ? p.LineSpacing / arama.UpperBound : double.NaN, Timestamp = arama.NodeCount, Ratio = sw.Elapsed.TotalSeconds, Title = ozet };
        return sonucSecim;
    }

    /// <summary>
    /// Uses the first comma-separated field of the second header line when it is at least 3
    /// characters after trimming. Otherwise it takes the file name without its extension, removes
    /// the message pattern case-insensitively, splits on '_', space and '-', and returns the first
    /// piece in upper case. For example, a cleaned name "xyz-12_a" gives "XYZ". If nothing is left
    /// after splitting, the cleaned name is returned, possibly empty.
    /// </summary>
    public static string ExtractSymbol(string dosyaYolu, string at2IkinciSatir)
    {
        if (!string.IsNullOrWhiteSpace(at2IkinciSatir))
        {
            string ilk = at2IkinciSatir.Split(',', StringSplitOptions.None)[0].Trim();
            if (ilk.Length >= 3) return ilk;
        }
        string ad = Path.GetFileNameWithoutExtension(dosyaYolu ?? "").Trim();
        ad = Regex.Replace(ad, Resources.Messages.cL(), "", RegexOptions.IgnoreCase);
        string[] parcalar = ad.Split(new[] { '_', ' ', '-' }, StringSplitOptions.RemoveEmptyEntries);
        return parcalar.Length == 0 ? ad : parcalar[0].ToUpperInvariant();
    }

    /// <summary>
    /// Reports a violation only when the value is present and lies strictly outside a bound that is
    /// set. A missing value, a value equal to a bound, or two null bounds all pass.
    /// </summary>
    private static bool Asildi(double? deger, double? asagi, double? yukari)
    {
        if (asagi == null && yukari == null) return false;
        return deger is double s && ((asagi != null && s < asagi) || (yukari != null && s > yukari));
    }

    /// <summary>
    /// With a cap, each event can contribute at most depremBasi records. For example, a cap of 2
    /// and events with 5, 1 and 1 candidates supply 2+1+1 = 4 records.
    /// </summary>
    private static bool HasEnoughEvents(int[] aday, int[] olayNo, int depremBasi, int adet)
    {
        if (depremBasi == int.MaxValue) return aday.Length >= adet;
        return aday.GroupBy(k => olayNo[k]).Sum(g => (long)Math.Min(depremBasi, g.Count())) >= adet;
    }

    private static double SumErrors(int[] secim, double[] hatalar)
    {
        // A NaN error on any selected record makes the sum NaN.
        return secim.Sum(k => hatalar[k]);
    }

    /// <summary>
    /// Per-period averages divide by adet, not by the selection length. Total is the lowest
    /// average, Capacity is its period (the first one on ties, because the comparison is strict
    /// &lt;), and Exponent is the highest, never below 0. BaseValue is the mean error. Lookup
    /// counts records per subtitle, with all blank subtitles pooled under one message key. Buckets
    /// holds the sorted indices that the alternatives are compared by.
    /// </summary>
    private static Statistics BuildStatistics(int[] secim, double[][] nrm, double[] hatalar, int periyotSayisi, int adet, double aralik, IReadOnlyList<Bounds> kayitlar, int[] olayNo, List<string> olayAdlari)
    {
        double enAz = double.PositiveInfinity;
        double enCok = 0;
        int enAzPeriyot = 0;
        for (int t = 0; t < periyotSayisi; t++)
        {
            double ort = 0;
            foreach (int k in secim) ort += nrm[k][t];
            ort /= adet;
            if (ort < enAz) { enAz = ort; enAzPeriyot = t; }
            enCok = Math.Max(enCok, ort);
        }
        var olayBasi = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        foreach (int k in secim)
        {
            string kod = string.IsNullOrWhiteSpace(kayitlar[k].Subtitle) ? Resources.Messages.cl() : kayitlar[k].Subtitle.Trim();
            olayBasi[kod] = olayBasi.TryGetValue(kod, out int say) ? say + 1 : 1;
        }
        var ozet = new Statistics();
        ozet.Buckets = secim.OrderBy(k => k).ToArray();
        ozet.Total = enAz;
        ozet.Weight = aralik;
        ozet.Capacity = enAzPeriyot;
        ozet.Exponent = enCok;
        ozet.BaseValue = secim.Length != 0 ? secim.Average(k => hatalar[k]) : double.NaN;
        ozet.Lookup = olayBasi;
        return ozet;
    }

    /// <summary>
    /// Keeps mutable search state shared by its methods. state marks each record as −1 (excluded or
    /// outside the pool), 0 (free) or 1 (chosen), and eventCounts and partialSums cover the chosen
    /// records. BranchAndBound and Refine change these fields before recursing and restore them
    /// afterwards, so the bound methods always see the current node. Calls must not overlap.
    /// </summary>
    private sealed class CardinalitySearch
    {
        /// <summary>
        /// The LP bound, which builds a dense simplex problem, is computed only at depths 0 to 3.
        /// </summary>
        private const int DualBoundDepth = 3;

        private readonly double[][] ratios;
        private readonly double[] errors;
        private readonly int[] eventIds;
        private readonly int maxPerEvent;
        private readonly int count;
        private readonly int periodCount;
        private readonly Options options;
        private readonly Stopwatch stopwatch;
        private readonly CancellationToken cancellationToken;
        /// <summary>
        /// For each period, lists the record indices by descending ratio. BoundByPeriod reads it.
        /// </summary>
        private readonly int[][] rankByPeriod;
        /// <summary>
        /// Counts CheckBudget calls across all phases. The count is reported in the summary.
        /// </summary>
        public long NodeCount;
        private double deadline = double.PositiveInfinity;
        private bool timedOut;
        public int PoolSize;
        public bool UsePoolBound;
        public readonly List<int[]> Pool = new();
        /// <summary>
        /// Both poolKeys and poolScores are keyed by the selection's sorted indices joined with a
        /// separator.
        /// </summary>
        private readonly HashSet<string> poolKeys = new();
        private double bestScore;
        private int[] bestSelection = Array.Empty<int>();
        private int[] order = Array.Empty<int>();
        private int[] state = Array.Empty<int>();
        private int[] eventCounts = Array.Empty<int>();
        private double[] partialSums = Array.Empty<double>();
        private double[] weightedSums = Array.Empty<double>();
        /// <summary>
        /// The subgradient step scale and the stall counter live on the instance. Their decay
        /// carries over between LagrangianBound calls within one search.
        /// </summary>
        private double stepScale = 1;
        private int stallCount;
        /// <summary>
        /// Root upper bound on the min average: the smaller of the Lagrangian and LP bounds
        /// computed in RunSearch.
        /// </summary>
        public double UpperBound = double.PositiveInfinity;
        private int[] candidates = Array.Empty<int>();
        private readonly Dictionary<string, double> poolScores = new();
        private double bestError;
        private int[] bestRefined = Array.Empty<int>();
        private double minimumScore;
        private int[] refineOrder = Array.Empty<int>();
        private double currentError;

        public CardinalitySearch(double[][] ratios, double[] errors, int[] eventIds, int maxPerEvent, int count, int periodCount, Options options, Stopwatch stopwatch, CancellationToken cancellationToken)
        {
            this.ratios = ratios;
            this.errors = errors;
            this.eventIds = eventIds;
            this.maxPerEvent = maxPerEvent;
            this.count = count;
            this.periodCount = periodCount;
            this.options = options;
            this.stopwatch = stopwatch;
            this.cancellationToken = cancellationToken;
            int n = ratios.Length;
            rankByPeriod = new int[periodCount][];
            for (int p = 0; p < periodCount; p++)
            {
                int period = p;
                rankByPeriod[p] = Enumerable.Range(0, n).OrderByDescending(r => ratios[r][period]).ToArray();
            }
        }

        /// <summary>
        /// Resets timedOut and sets an absolute deadline on the shared stopwatch, at least 0.05 s
        /// ahead.
        /// </summary>
        public void SetTimeLimit(double seconds)
        {
            timedOut = false;
            deadline = stopwatch.Elapsed.TotalSeconds + Math.Max(0.05, seconds);
        }

        /// <summary>
        /// The clock and cancellation are checked only every 1024 nodes, when the low ten bits of
        /// the count are zero. timedOut stays set until the next SetTimeLimit, and a cancellation
        /// throws out of SelectPortfolio.
        /// </summary>
        private bool CheckBudget()
        {
            long nodes = ++NodeCount;
            if ((nodes & 1023L) == 0L)
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (stopwatch.Elapsed.TotalSeconds > deadline) timedOut = true;
            }
            return timedOut;
        }

        /// <summary>
        /// Divides by count rather than by the selection length, and returns −∞ when the spread
        /// limit fails. For example, with count 2 and rows {1.0,1.4} and {1.2,0.8}, both period
        /// sums are 2.2, so the result is 1.1.
        /// </summary>
        public double EvaluateMinAverage(int[] selection)
        {
            if (!WithinSpreadLimit(selection)) return double.NegativeInfinity;
            double min = double.PositiveInfinity;
            for (int p = 0; p < periodCount; p++)
            {
                double sum = 0;
                foreach (int r in selection) sum += ratios[r][p];
                min = Math.Min(min, sum / count);
            }
            return min;
        }

        /// <summary>
        /// Compares max/min of the per-period sums against Cutoff; the divisor cancels, so sums are
        /// enough. For example, sums 2.2 and 2.6 give about 1.18, which passes a Cutoff of 1.2. A
        /// minimum of zero or less always fails.
        /// </summary>
        private bool WithinSpreadLimit(int[] selection)
        {
            if (!options.Cutoff.HasValue) return true;
            double min = double.PositiveInfinity;
            double max = 0;
            for (int p = 0; p < periodCount; p++)
            {
                double sum = 0;
                foreach (int r in selection) sum += ratios[r][p];
                min = Math.Min(min, sum);
                max = Math.Max(max, sum);
            }
            if (min > 0) return max / min <= options.Cutoff.Value + 1e-12;
            return false;
        }

        /// <summary>
        /// Stops at the first event whose count goes above the cap.
        /// </summary>
        private bool RespectsEventCap(int[] selection)
        {
            if (maxPerEvent == int.MaxValue) return true;
            var counts = new Dictionary<int, int>();
            foreach (int r in selection)
            {
                counts[eventIds[r]] = counts.TryGetValue(eventIds[r], out int c) ? c + 1 : 1;
                if (counts[eventIds[r]] > maxPerEvent) return false;
            }
            return true;
        }

        /// <summary>
        /// Each step adds the record that raises the lowest running period sum the most, taking the
        /// first one in pool order on ties. It stops early when no record is eligible, so the
        /// result can be shorter than count, and callers check its length.
        /// </summary>
        public int[] BuildGreedySelection(int[] pool)
        {
            var chosen = new List<int>();
            var sums = new double[periodCount];
            var counts = new Dictionary<int, int>();
            while (chosen.Count < count)
            {
                int bestRecord = -1;
                double bestValue = double.NegativeInfinity;
                foreach (int r in pool)
                {
                    if (chosen.Contains(r)) continue;
                    if (counts.TryGetValue(eventIds[r], out int c) && c >= maxPerEvent) continue;
                    double min = double.PositiveInfinity;
                    for (int p = 0; p < periodCount; p++) min = Math.Min(min, sums[p] + ratios[r][p]);
                    if (min > bestValue) { bestValue = min; bestRecord = r; }
                }
                if (bestRecord < 0) break;
                chosen.Add(bestRecord);
                counts[eventIds[bestRecord]] = counts.TryGetValue(eventIds[bestRecord], out int k) ? k + 1 : 1;
                for (int p = 0; p < periodCount; p++) sums[p] += ratios[bestRecord][p];
            }
            return chosen.ToArray();
        }

        /// <summary>
        /// First-improvement hill climb. It tries single swaps slot by slot, and only when none
        /// helps does it try replacing two slots with two outside records. Any gain above 1e-12
        /// restarts the pass. A start of the wrong length is returned unchanged.
        /// </summary>
        public int[] ImproveSelection(int[] start, int[] pool, Func<int[], double> objective, bool refinement)
        {
            if (start.Length != count) return start;
            int[] current = (int[])start.Clone();
            double value = RespectsEventCap(current) ? objective(current) : double.NegativeInfinity;
            bool improved = true;
            while (improved && !timedOut)
            {
                improved = false;
                // The outside list is rebuilt on each pass, because an accepted swap changes
                // current.
                int[] outside = pool.Where(r => !current.Contains(r)).ToArray();
                for (int slot = 0; slot < count && !improved; slot++)
                {
                    foreach (int r in outside)
                    {
                        int[] trial = (int[])current.Clone();
                        trial[slot] = r;
                        if (!RespectsEventCap(trial)) continue;
                        double v = objective(trial);
                        if (v > value + 1e-12) { current = trial; value = v; improved = true; break; }
                    }
                }
                if (!improved)
                {
                    for (int a = 0; a < count && !improved; a++)
                        for (int b = a + 1; b < count && !improved; b++)
                            for (int x = 0; x < outside.Length && !improved; x++)
                                for (int y = x + 1; y < outside.Length; y++)
                                {
                                    // Only pair swaps use the node budget. Once the deadline has
                                    // passed, each remaining inner loop exits at its first check.
                                    if (CheckBudget()) break;
                                    int[] trial = (int[])current.Clone();
                                    trial[a] = outside[x];
                                    trial[b] = outside[y];
                                    if (!RespectsEventCap(trial)) continue;
                                    double v = objective(trial);
                                    if (v > value + 1e-12) { current = trial; value = v; improved = true; break; }
                                }
                }
            }
            return current;
        }

        /// <summary>
        /// Resets the incumbent to the seed. When alternatives are wanted, it also fills the pool
        /// with the seed and all its feasible single-swap neighbours. It then computes the root
        /// bounds and runs branch and bound, and returns the best selection together with whether
        /// the search finished before the deadline.
        /// </summary>
        public (int[], bool) RunSearch(int[] pool, int[] seed)
        {
            bestSelection = seed;
            bestScore = seed.Length == count && RespectsEventCap(seed) ? EvaluateMinAverage(seed) : double.NegativeInfinity;
            AddToPool(seed, bestScore);
            if (PoolSize > 1 && seed.Length == count)
            {
                foreach (int r in pool)
                {
                    if (seed.Contains(r)) continue;
                    for (int slot = 0; slot < count; slot++)
                    {
                        int[] trial = (int[])seed.Clone();
                        trial[slot] = r;
                        if (RespectsEventCap(trial)) AddToPool(trial, EvaluateMinAverage(trial));
                    }
                }
            }
            PrepareSearch(pool, seed);
            candidates = pool;
            weightedSums = new double[ratios.Length];
            double[] weights = Enumerable.Repeat(1.0 / periodCount, periodCount).ToArray();
            stepScale = 1;
            stallCount = 0;
            // Runs 400 subgradient iterations from uniform weights. The weighted bound is in sum
            // units, so dividing by count gives an average.
            UpperBound = LagrangianBound(weights, count, 400, double.NegativeInfinity, out _) / count;
            // Keeps the step scale at 0.25 or more after the long root run, so the short per-node
            // runs can still move the weights.
            stepScale = Math.Max(stepScale, 0.25);
            double lpBound = LpBound(count).Item1;
            if (double.IsFinite(lpBound)) UpperBound = Math.Min(UpperBound, lpBound);
            BranchAndBound(weights, 0);
            return (bestSelection, !timedOut);
        }

        /// <summary>
        /// Records outside the pool get −1, so no bound or pick ever uses them. order lists seed
        /// members first, then records by descending minimum ratio and descending average.
        /// </summary>
        private void PrepareSearch(int[] pool, int[] seed)
        {
            int n = ratios.Length;
            state = Enumerable.Repeat(-1, n).ToArray();
            foreach (int r in pool) state[r] = 0;
            var seedSet = new HashSet<int>(seed);
            order = pool
                .OrderByDescending(r => seedSet.Contains(r))
                .ThenByDescending(r => ratios[r].Min())
                .ThenByDescending(r => ratios[r].Average())
                .ToArray();
            // Sized by the largest event id plus one, so event ids can index it directly.
            eventCounts = new int[eventIds.Length == 0 ? 0 : eventIds.Max() + 1];
            partialSums = new double[periodCount];
        }

        /// <summary>
        /// Optimistic bound: for each period, it adds the top remaining free records by that
        /// period's ratio, respecting the event cap, to the chosen sum. The smallest such total
        /// bounds the achievable lowest sum. It returns −∞ when some period cannot be filled, and
        /// returns as soon as the total falls below cutoff, since the caller only compares against
        /// it.
        /// </summary>
        private double BoundByPeriod(int remaining, double cutoff)
        {
            double min = double.PositiveInfinity;
            int[] taken = maxPerEvent == int.MaxValue ? null : new int[eventCounts.Length];
            for (int p = 0; p < periodCount; p++)
            {
                double sum = partialSums[p];
                int picked = 0;
                if (taken != null) Array.Clear(taken);
                int[] ranked = rankByPeriod[p];
                for (int k = 0; k < ranked.Length && picked < remaining; k++)
                {
                    int r = ranked[k];
                    if (state[r] != 0) continue;
                    if (taken != null)
                    {
                        int e = eventIds[r];
                        if (eventCounts[e] + taken[e] >= maxPerEvent) continue;
                        taken[e]++;
                    }
                    sum += ratios[r][p];
                    picked++;
                }
                if (picked < remaining) return double.NegativeInfinity;
                if (sum < min) min = sum;
                if (min < cutoff) return min;
            }
            return min;
        }

        /// <summary>
        /// Any weighted average of the period sums, with weights summing to 1, is at least their
        /// minimum, so the best weighted total bounds the min sum from above. That total is found
        /// by taking the highest-weighted free records within the event caps. The best bound over
        /// all iterations is kept. firstPick is the top record of the best iteration and serves as
        /// the branching record. The loop stops early once the bound reaches target.
        /// </summary>
        private double LagrangianBound(double[] weights, int remaining, int iterations, double target, out int firstPick)
        {
            firstPick = -1;
            double best = double.PositiveInfinity;
            int n = ratios.Length;
            var free = new List<int>();
            for (int r = 0; r < n; r++)
                if (state[r] == 0) free.Add(r);
            if (free.Count < remaining) return double.NegativeInfinity;
            int[] taken = new int[eventCounts.Length];
            var picks = new List<int>(remaining);
            double[] sums = new double[periodCount];
            for (int it = 0; it < iterations; it++)
            {
                double baseValue = 0;
                for (int p = 0; p < periodCount; p++) baseValue += weights[p] * partialSums[p];
                foreach (int r in free)
                {
                    double v = 0;
                    double[] row = ratios[r];
                    for (int p = 0; p < periodCount; p++) v += weights[p] * row[p];
                    weightedSums[r] = v;
                }
                free.Sort((a, b) => weightedSums[b].CompareTo(weightedSums[a]));
                picks.Clear();
                Array.Clear(taken);
                double bound = baseValue;
                foreach (int r in free)
                {
                    if (picks.Count >= remaining) break;
                    if (maxPerEvent != int.MaxValue)
                    {
                        int e = eventIds[r];
                        if (eventCounts[e] + taken[e] >= maxPerEvent) continue;
                        taken[e]++;
                    }
                    picks.Add(r);
                    bound += weightedSums[r];
                }
                if (picks.Count < remaining) return double.NegativeInfinity;
                bool improved = bound < best - 1e-12;
                if (bound < best) { best = bound; firstPick = picks[0]; }
                Array.Copy(partialSums, sums, periodCount);
                foreach (int r in picks)
                {
                    double[] row = ratios[r];
                    for (int p = 0; p < periodCount; p++) sums[p] += row[p];
                }
                double minSum = double.PositiveInfinity;
                for (int p = 0; p < periodCount; p++) minSum = Math.Min(minSum, sums[p]);
                double average = minSum / count;
                // The pick set completes a selection. It is evaluated as a heuristic solution only
                // when its min average could beat the pool threshold or the incumbent.
                if (average > IncumbentThreshold() + 1e-15 || average > bestScore + 1e-15)
                {
                    var selection = new List<int>(count);
                    for (int r = 0; r < n; r++)
                        if (state[r] == 1) selection.Add(r);
                    selection.AddRange(picks);
                    int[] candidate = selection.ToArray();
                    double score = EvaluateMinAverage(candidate);
                    AddToPool(candidate, score);
                    if (score > bestScore + 1e-15) LocalImprove(candidate, score);
                }
                if (best <= target) break;
                double mean = 0;
                for (int p = 0; p < periodCount; p++) mean += sums[p];
                mean /= periodCount;
                if (!improved && it > 0)
                {
                    // After 15 non-improving iterations in a row, the step scale shrinks to 70%.
                    if (++stallCount >= 15) { stepScale *= 0.7; stallCount = 0; }
                }
                else
                {
                    stallCount = 0;
                }
                // Multiplicative update that lowers the weights of periods with sums above the
                // mean. For example, stepScale 1, it 0 and mean 2 give step 0.25, and a weight of
                // 0.5 with a sum of 2.4 over 2 periods drops by 0.25·0.5·0.4·2 = 0.1, to 0.4.
                // Weights are floored at 1e-9 and renormalized.
                double step = stepScale * 0.5 / Math.Sqrt(it + 1.0) / Math.Max(1e-12, mean);
                double total = 0;
                for (int p = 0; p < periodCount; p++)
                {
                    weights[p] -= step * weights[p] * (sums[p] - mean) * periodCount;
                    weights[p] = Math.Max(1e-09, weights[p]);
                    total += weights[p];
                }
                for (int p = 0; p < periodCount; p++) weights[p] /= total;
            }
            return best;
        }

        /// <summary>
        /// Single-swap hill climb over all candidates. Every feasible trial is offered to the pool.
        /// The climb repeats while any pass improves. Callers invoke it only when the score beats
        /// bestScore, so the incumbent it writes is never worse.
        /// </summary>
        private void LocalImprove(int[] selection, double score)
        {
            int[] current = selection.OrderBy(r => r).ToArray();
            double value = score;
            bool improved = true;
            while (improved)
            {
                improved = false;
                foreach (int r in candidates)
                {
                    if (Array.IndexOf(current, r) >= 0) continue;
                    for (int slot = 0; slot < count; slot++)
                    {
                        int[] trial = (int[])current.Clone();
                        trial[slot] = r;
                        if (!RespectsEventCap(trial)) continue;
                        double v = EvaluateMinAverage(trial);
                        AddToPool(trial, v);
                        if (v > value + 1e-15)
                        {
                            current = trial.OrderBy(x => x).ToArray();
                            value = v;
                            improved = true;
                        }
                    }
                }
            }
            bestScore = value;
            bestSelection = current;
        }

        /// <summary>
        /// depth is the number of chosen records. Each node is pruned by a 6-iteration Lagrangian
        /// bound warm-started from the parent's weights, and at shallow depths also by the LP
        /// bound, which can override the branching record with its most fractional variable. The
        /// include child recurses at depth+1 and the exclude child at the same depth with the
        /// record at −1. The record is restored to 0 afterwards, so the parent's state is
        /// unchanged.
        /// </summary>
        private void BranchAndBound(double[] weights, int depth)
        {
            if (CheckBudget()) return;
            if (depth == count)
            {
                int[] selection = Enumerable.Range(0, state.Length).Where(r => state[r] == 1).ToArray();
                double score = EvaluateMinAverage(selection);
                AddToPool(selection, score);
                if (score > bestScore + 1e-15) LocalImprove(selection, score);
                return;
            }
            double threshold = IncumbentThreshold();
            double[] localWeights = (double[])weights.Clone();
            // threshold·count turns the average threshold into sum units for early stopping.
            // branch < 0 means no iteration produced a bound, for example when the free records
            // cannot fill the remaining slots.
            if (LagrangianBound(localWeights, count - depth, 6, threshold * count + 1e-12, out int branch) / count <= threshold + 1e-15 || branch < 0) return;
            double lpBound;
            int lpBranch;
            if (depth <= DualBoundDepth)
            {
                (lpBound, lpBranch) = LpBound(count - depth);
            }
            else
            {
                lpBound = double.NaN;
                lpBranch = -1;
            }
            if (!double.IsNaN(lpBound))
            {
                if (lpBound <= threshold + 1e-12) return;
                if (lpBranch >= 0) branch = lpBranch;
            }
            state[branch] = 1;
            eventCounts[eventIds[branch]]++;
            for (int p = 0; p < periodCount; p++) partialSums[p] += ratios[branch][p];
            BranchAndBound(localWeights, depth + 1);
            for (int p = 0; p < periodCount; p++) partialSums[p] -= ratios[branch][p];
            eventCounts[eventIds[branch]]--;
            state[branch] = -1;
            BranchAndBound(localWeights, depth);
            state[branch] = 0;
        }

        /// <summary>
        /// LP relaxation with variables x in [0,1] for the free records plus z. Each period row
        /// says count·z − Σratio·x ≤ partialSum. The other rows are Σx ≤ remaining, one
        /// remaining-cap row per event, and x ≤ 1. The maximum z bounds the min average. It returns
        /// NaN when the solver reports infeasible or a non-finite value.
        /// </summary>
        private (double, int) LpBound(int remaining)
        {
            int n = ratios.Length;
            var free = new List<int>();
            for (int r = 0; r < n; r++)
                if (state[r] == 0) free.Add(r);
            int freeCount = free.Count;
            if (freeCount < remaining) return (double.NegativeInfinity, -1);
            List<int> events = maxPerEvent == int.MaxValue ? new List<int>() : free.Select(r => eventIds[r]).Distinct().ToList();
            // Row count is periodCount + 1 + events.Count + freeCount. With no cap, the event list
            // is empty and adds no rows.
            int rows = periodCount + 1 + events.Count + freeCount;
            int columns = freeCount + 1;
            var matrix = new double[rows, columns];
            var limits = new double[rows];
            for (int p = 0; p < periodCount; p++)
            {
                for (int k = 0; k < freeCount; k++) matrix[p, k] = -ratios[free[k]][p];
                matrix[p, freeCount] = count;
                limits[p] = partialSums[p];
            }
            int row = periodCount;
            for (int k = 0; k < freeCount; k++) matrix[row, k] = 1;
            limits[row++] = remaining;
            foreach (int e in events)
            {
                for (int k = 0; k < freeCount; k++)
                    if (eventIds[free[k]] == e) matrix[row, k] = 1;
                limits[row++] = Math.Max(0, maxPerEvent - eventCounts[e]);
            }
            for (int k = 0; k < freeCount; k++)
            {
                matrix[row, k] = 1;
                limits[row++] = 1;
            }
            var objective = new double[columns];
            objective[freeCount] = 1;
            double value = SimplexSolver.Maximize(matrix, limits, objective, out double[] solution, out bool feasible);
            if (!feasible || !double.IsFinite(value)) return (double.NaN, -1);
            // Rounds the fractional solution greedily, taking the largest x first within the event
            // caps, and tries the result as a heuristic incumbent.
            List<int> ranked = Enumerable.Range(0, freeCount).OrderByDescending(k => solution[k]).ToList();
            int[] taken = new int[eventCounts.Length];
            var selection = new List<int>(count);
            for (int r = 0; r < n; r++)
                if (state[r] == 1) selection.Add(r);
            foreach (int k in ranked)
            {
                if (selection.Count >= count) break;
                int r = free[k];
                if (maxPerEvent != int.MaxValue)
                {
                    int e = eventIds[r];
                    if (eventCounts[e] + taken[e] >= maxPerEvent) continue;
                    taken[e]++;
                }
                selection.Add(r);
            }
            if (selection.Count == count)
            {
                int[] candidate = selection.ToArray();
                double score = EvaluateMinAverage(candidate);
                AddToPool(candidate, score);
                if (score > bestScore + 1e-15) LocalImprove(candidate, score);
            }
            // Branches on the record whose x is closest to 0.5, ignoring those within 1e-6 of
            // integral. If all are integral, it takes the top record when its x exceeds 0.5.
            int branch = -1;
            double spread = 1e-06;
            for (int k = 0; k < freeCount; k++)
            {
                double fraction = Math.Min(solution[k], 1 - solution[k]);
                if (fraction > spread) { spread = fraction; branch = free[k]; }
            }
            if (branch < 0 && ranked.Count > 0 && solution[ranked[0]] > 0.5) branch = free[ranked[0]];
            return (value, branch);
        }

        /// <summary>
        /// With the pool bound active, returns −∞ until the pool is full, so nothing is pruned.
        /// After that, a branch survives only if it could beat the worst pool member.
        /// </summary>
        private double IncumbentThreshold()
        {
            if (PoolSize <= 1 || !UsePoolBound) return bestScore;
            if (Pool.Count < PoolSize) return double.NegativeInfinity;
            return poolScores.Values.Min();
        }

        /// <summary>
        /// Ignores wrong-length or non-finite entries and duplicate index sets. A full pool
        /// replaces its worst member only on a strictly higher score.
        /// </summary>
        private void AddToPool(int[] selection, double score)
        {
            if (PoolSize <= 0 || selection.Length != count || !double.IsFinite(score)) return;
            int[] sorted = selection.OrderBy(r => r).ToArray();
            string key = string.Join(Resources.Messages.bcm(), sorted);
            if (poolKeys.Contains(key)) return;
            if (Pool.Count < PoolSize)
            {
                Pool.Add(sorted);
                poolKeys.Add(key);
                poolScores[key] = score;
                return;
            }
            int worst = 0;
            double worstScore = double.PositiveInfinity;
            for (int i = 0; i < Pool.Count; i++)
            {
                double s = poolScores[string.Join(Resources.Messages.bcm(), Pool[i])];
                if (s < worstScore) { worstScore = s; worst = i; }
            }
            if (score <= worstScore) return;
            string oldKey = string.Join(Resources.Messages.bcm(), Pool[worst]);
            poolKeys.Remove(oldKey);
            poolScores.Remove(oldKey);
            Pool[worst] = sorted;
            poolKeys.Add(key);
            poolScores[key] = score;
        }

        /// <summary>
        /// Minimizes the summed error among selections whose min average is at least minScore.
        /// PoolSize is set to 0 so AddToPool ignores every call during refinement, and then
        /// restored. order is sorted by ascending error, so low-error records are included first.
        /// bestError starts at +∞ when the start selection fails the constraints.
        /// </summary>
        public (int[], bool) RunRefinement(int[] pool, int[] start, double minScore)
        {
            minimumScore = minScore;
            bestRefined = start;
            bestError = start.Length == count && RespectsEventCap(start) && EvaluateMinAverage(start) >= minScore - 1e-12 ? SumErrors(start, errors) : double.PositiveInfinity;
            int savedPoolSize = PoolSize;
            PoolSize = 0;
            PrepareSearch(pool, start);
            order = pool.OrderBy(r => errors[r]).ToArray();
            refineOrder = order;
            currentError = 0;
            if (!timedOut) Refine(0, 0);
            PoolSize = savedPoolSize;
            return (bestRefined, !timedOut);
        }

        /// <summary>
        /// Decides include or exclude for order[position]. Records before position are never left
        /// free in a branch, since every record up to position is set to 1 or −1 before the next
        /// call. A complete selection is accepted only if it meets the score floor and lowers the
        /// error.
        /// </summary>
        private void Refine(int position, int depth)
        {
            if (CheckBudget()) return;
            if (depth == count)
            {
                int[] selection = order.Where(r => state[r] == 1).ToArray();
                if (EvaluateMinAverage(selection) >= minimumScore - 1e-12)
                {
                    double error = SumErrors(selection, errors);
                    if (error < bestError - 1e-15)
                    {
                        bestError = error;
                        bestRefined = selection;
                    }
                }
                return;
            }
            if (position >= order.Length) return;
            int remaining = count - depth;
            double lowerError = currentError;
            int added = 0;
            int[] taken = maxPerEvent == int.MaxValue ? null : new int[eventCounts.Length];
            // Lower bound on the final error: the current error plus the smallest errors among
            // free records within the caps. For example, a current error of 0.03 with free errors
            // 0.01, 0.02 and 0.05 and 2 slots left gives 0.06.
            foreach (int r in refineOrder)
            {
                if (added >= remaining) break;
                if (state[r] != 0) continue;
                if (taken != null)
                {
                    int e = eventIds[r];
                    if (eventCounts[e] + taken[e] >= maxPerEvent) continue;
                    taken[e]++;
                }
                lowerError += errors[r];
                added++;
            }
            if (added < remaining || lowerError >= bestError - 1e-15) return;
            // Prunes when even the best remaining records per period cannot lift every period sum
            // to minimumScore·count.
            if (BoundByPeriod(remaining, minimumScore * count - 1e-09) < minimumScore * count - 1e-09) return;
            int record = order[position];
            // The include branch is skipped when the record's event is already at its cap.
            if (maxPerEvent == int.MaxValue || eventCounts[eventIds[record]] < maxPerEvent)
            {
                state[record] = 1;
                eventCounts[eventIds[record]]++;
                currentError += errors[record];
                for (int p = 0; p < periodCount; p++) partialSums[p] += ratios[record][p];
                Refine(position + 1, depth + 1);
                for (int p = 0; p < periodCount; p++) partialSums[p] -= ratios[record][p];
                currentError -= errors[record];
                eventCounts[eventIds[record]]--;
                state[record] = 0;
            }
            state[record] = -1;
            Refine(position + 1, depth);
            state[record] = 0;
        }
    }
}
