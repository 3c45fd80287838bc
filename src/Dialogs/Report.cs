/*
 * Collects Shipment entries and grouping tuples and renders them as text. The tuples come from
 * Details, and the entries are matched to them by SKU. The five counts and HasOnlyCategoryA scan
 * Entries on every read and feed FormatCounts. BuildDetailedReport writes a header, the counts and
 * then one block per Details tuple. ExportCsv writes every entry as one row, whatever is in
 * Details. The InvariantCulture flag picks one message from each pair of labels and the culture
 * used for numbers, and it is read at each call.
 */
using Resources = GarbeRia.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Dialogs;

internal sealed class Report
{
    /// <summary>
    /// The getter returns this same list, so changes made through Entries show up in the next
    /// count, report or export.
    /// </summary>
    private readonly List<Shipment> entries = new List<Shipment>();

    /// <summary>
    /// Each tuple drives one block of BuildDetailedReport, in list order. Entries are matched by
    /// comparing Kod with GetSku(), so a repeated Kod prints the same entries twice. An entry whose
    /// SKU matches no Kod is left out of the detailed report but still appears in ExportCsv.
    /// </summary>
    private readonly List<(string Kod, string NumuneNo, string Tabaka, string TasimaNotu, string Etiket)> details = new List<(string Kod, string NumuneNo, string Tabaka, string TasimaNotu, string Etiket)>();

    /// <summary>
    /// Captured in local time when the object is created, unless reassigned.
    /// </summary>
    private DateTime timestamp = DateTime.Now;

    /// <summary>
    /// When true, every label pair yields its first message and numbers use
    /// CultureInfo.InvariantCulture. When false, the second message is used and numbers follow the
    /// culture named by Resources.Messages.bN().
    /// </summary>
    private bool invariantCulture;

    public List<Shipment> Entries => entries;

    public List<(string Kod, string NumuneNo, string Tabaka, string TasimaNotu, string Etiket)> Details => details;

    public DateTime Timestamp
    {
        get => timestamp;
        set => timestamp = value;
    }

    public bool InvariantCulture
    {
        get => invariantCulture;
        set => invariantCulture = value;
    }

    /// <summary>
    /// Each count is a full pass over Entries. One FormatCounts call makes five passes, plus up to
    /// three more inside HasOnlyCategoryA.
    /// </summary>
    public int CountTypeA => Entries.Count((Shipment aa) => aa.GetKind() == ResultStatus.A);

    public int CountTypeLowerA => Entries.Count((Shipment aa) => aa.GetKind() == ResultStatus.a);

    public int CountTypeB => Entries.Count((Shipment aa) => aa.GetKind() == ResultStatus.B);

    public int CountTypeLowerB => Entries.Count((Shipment aa) => aa.GetKind() == ResultStatus.b);

    /// <summary>
    /// Matches C exactly. An entry of any other unlisted kind is counted nowhere, yet CategoryLabel
    /// still gives it the default label.
    /// </summary>
    public int CountTypeC => Entries.Count((Shipment aa) => aa.GetKind() == ResultStatus.C);

    /// <summary>
    /// True only when at least one ResultStatus.A entry exists and CountTypeLowerA and CountTypeLowerB
    /// are both zero. The other counts are not consulted, and an empty list gives false.
    /// </summary>
    public bool HasOnlyCategoryA
    {
        get
        {
            if (CountTypeLowerA == 0 && CountTypeLowerB == 0)
            {
                return CountTypeA > 0;
            }

            return false;
        }
    }

    /// <summary>
    /// A, a, B and b each have their own pair of messages. C and any other value take the default
    /// arm. When invariant is true, the first message of each pair is returned.
    /// </summary>
    public static string CategoryLabel(ResultStatus kind, bool invariant)
    {
        return kind switch
        {
            ResultStatus.A => invariant ? Resources.Messages.bi() : Resources.Messages.bI(),
            ResultStatus.a => invariant ? Resources.Messages.bj() : Resources.Messages.bJ(),
            ResultStatus.B => invariant ? Resources.Messages.bk() : Resources.Messages.bK(),
            ResultStatus.b => invariant ? Resources.Messages.bl() : Resources.Messages.bL(),
            _ => invariant ? Resources.Messages.bm() : Resources.Messages.bM()
        };
    }

    /// <summary>
    /// Looked up again on every read. CultureInfo.GetCultureInfo throws CultureNotFoundException if
    /// the name from bN() is not a known culture.
    /// </summary>
    private CultureInfo Culture
    {
        get
        {
            if (!InvariantCulture)
            {
                return CultureInfo.GetCultureInfo(Resources.Messages.bN());
            }

            return CultureInfo.InvariantCulture;
        }
    }

    /// <summary>
    /// NaN returns the ah() placeholder. A nonzero magnitude below 0.001, or one at or above
    /// 1,000,000, uses format bn(); everything else uses aO(). For example, 0.0005 and 2,500,000
    /// take bn(), while 0, 0.001 and 999,999.9 take aO(). Infinity counts as at least 1,000,000, so
    /// it takes bn().
    /// </summary>
    private static string FormatNumber(double value, CultureInfo culture)
    {
        if (double.IsNaN(value))
        {
            return Resources.Messages.ah();
        }

        double magnitude = Math.Abs(value);
        if ((magnitude != 0.0 && magnitude < 0.001) || magnitude >= 1000000.0)
        {
            return value.ToString(Resources.Messages.bn(), culture);
        }

        return value.ToString(Resources.Messages.aO(), culture);
    }

    /// <summary>
    /// Both branches join the same five counts in the same order and differ only in their messages.
    /// The counts are concatenated as ints, not formatted with Culture.
    /// </summary>
    public string FormatCounts()
    {
        if (!InvariantCulture)
        {
            return Resources.Messages.bO() + CountTypeA + Resources.Messages.bo() + CountTypeLowerA
                + Resources.Messages.bP() + CountTypeB + Resources.Messages.bp() + CountTypeLowerB
                + Resources.Messages.bQ() + CountTypeC + Resources.Messages.bq()
                + (HasOnlyCategoryA ? Resources.Messages.br() : Resources.Messages.bR());
        }

        return Resources.Messages.bS() + CountTypeA + Resources.Messages.bs() + CountTypeLowerA
            + Resources.Messages.bT() + CountTypeB + Resources.Messages.bt() + CountTypeLowerB
            + Resources.Messages.bU() + CountTypeC + Resources.Messages.bu()
            + (HasOnlyCategoryA ? Resources.Messages.bv() : Resources.Messages.bV());
    }

    public string BuildDetailedReport()
    {
        // Read once here so the header, labels and rows all follow the same setting even if the
        // property changes during the build.
        bool invariant = InvariantCulture;

        var culture = Culture;
        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.AppendLine(invariant ? Resources.Messages.bw() : Resources.Messages.bW());

        // The timestamp always uses format bY() under the invariant culture, whatever
        // InvariantCulture is set to.
        stringBuilder.AppendLine((invariant ? Resources.Messages.bx() : Resources.Messages.bX()) + Timestamp.ToString(Resources.Messages.bY(), CultureInfo.InvariantCulture));

        stringBuilder.AppendLine(FormatCounts());

        stringBuilder.AppendLine(invariant ? Resources.Messages.bZ() : Resources.Messages.by());
        stringBuilder.AppendLine();

        foreach ((var kod, var numuneNo, var tabaka, var tasimaNotu, var etiket) in Details)
        {
            stringBuilder.AppendLine(Resources.Messages.bz() + kod + Resources.Messages.CA() + numuneNo + Resources.Messages.Ca() + tabaka + Resources.Messages.CB());
            // The two note fields of a tuple must be non-null; an empty string just omits its
            // line.
            if (tasimaNotu.Length > 0)
            {
                stringBuilder.AppendLine((invariant ? Resources.Messages.CC() : Resources.Messages.Cb()) + tasimaNotu);
            }

            if (etiket.Length > 0)
            {
                stringBuilder.AppendLine((invariant ? Resources.Messages.CD() : Resources.Messages.Cc()) + etiket);
            }

            // The header row uses the same format Cd() with seven arguments as the data rows
            // below, so the columns line up. The sixth header, CJ(), is the same in both modes.
            stringBuilder.AppendLine(string.Format(CultureInfo.InvariantCulture, Resources.Messages.Cd(), new object[7]
            {
                invariant ? Resources.Messages.Ce() : Resources.Messages.CE(),
                invariant ? Resources.Messages.Cf() : Resources.Messages.CF(),
                invariant ? Resources.Messages.Cg() : Resources.Messages.CG(),
                invariant ? Resources.Messages.Ch() : Resources.Messages.CH(),
                invariant ? Resources.Messages.Ci() : Resources.Messages.CI(),
                Resources.Messages.CJ(),
                invariant ? Resources.Messages.CK() : Resources.Messages.Cj()
            }));
            foreach (var entry in Entries.Where((Shipment aa) => aa.GetSku() == kod))
            {
                // Labels longer than 34 characters are shortened by Truncate. Weight and width go
                // through FormatNumber. Height uses its own format Ck() with no switch for small
                // or large values. A missing discount or a NaN height prints the ah() placeholder.
                stringBuilder.AppendLine(string.Format(CultureInfo.InvariantCulture, Resources.Messages.Cd(), new object[7]
                {
                    Truncate(entry.GetLabel(), 34),
                    entry.GetRegion(),
                    FormatNumber(entry.GetWeight(), culture),
                    FormatNumber(entry.GetWidth(), culture),
                    double.IsNaN(entry.GetHeight()) ? Resources.Messages.ah() : entry.GetHeight().ToString(Resources.Messages.Ck(), culture),
                    !entry.GetDiscount().HasValue ? Resources.Messages.ah() : entry.GetDiscount().Value.ToString(Resources.Messages.CL(), culture),
                    CategoryLabel(entry.GetKind(), invariant)
                }));
                // A tag line is written only for a non-empty tag.
                if (entry.GetTag().Length > 0)
                {
                    stringBuilder.AppendLine(Resources.Messages.Cl() + entry.GetTag());
                }
            }

            // Only non-empty notes of the matching entries are listed, and Distinct compares them
            // as exact, case-sensitive strings, so a note shared by several entries prints once.
            foreach (var note in Entries.Where((Shipment aa) => aa.GetSku() == kod && aa.GetNote().Length > 0).Select((Shipment aa) => aa.GetNote()).Distinct()
                .ToList())
            {
                stringBuilder.AppendLine((invariant ? Resources.Messages.Cm() : Resources.Messages.CM()) + note);
            }

            stringBuilder.AppendLine();
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Writes a ten-column header, then one row per entry in Entries order. Text fields pass
    /// through EscapeCsv. Numbers use FormatCsvNumber with the invariant culture, so only the
    /// header and the category labels change with InvariantCulture.
    /// </summary>
    public string ExportCsv()
    {
        bool invariant = InvariantCulture;
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(string.Join(Resources.Messages.CN(), invariant ? Resources.Messages.Cq() : Resources.Messages.Cn(), invariant ? Resources.Messages.Ce() : Resources.Messages.CO(), invariant ? Resources.Messages.Cf() : Resources.Messages.CF(), invariant ? Resources.Messages.Cg() : Resources.Messages.CG(), invariant ? Resources.Messages.Ch() : Resources.Messages.CH(), invariant ? Resources.Messages.CR() : Resources.Messages.Co(), invariant ? Resources.Messages.Cr() : Resources.Messages.CP(), invariant ? Resources.Messages.CK() : Resources.Messages.Cj(), invariant ? Resources.Messages.CS() : Resources.Messages.Cp(), invariant ? Resources.Messages.Cs() : Resources.Messages.CQ()));
        foreach (var entry in Entries)
        {
            // A null discount or a NaN number leaves an empty cell, which keeps the ten columns
            // aligned.
            stringBuilder.AppendLine(string.Join(Resources.Messages.CN(), EscapeCsv(entry.GetSku()), EscapeCsv(entry.GetLabel()), EscapeCsv(entry.GetRegion()), FormatCsvNumber(entry.GetWeight()), FormatCsvNumber(entry.GetWidth()), FormatCsvNumber(entry.GetHeight()), (!entry.GetDiscount().HasValue) ? string.Empty : FormatCsvNumber(entry.GetDiscount().Value), EscapeCsv(CategoryLabel(entry.GetKind(), invariant)), EscapeCsv(entry.GetNote()), EscapeCsv(entry.GetTag())));
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Infinities are still formatted through CT(); only NaN becomes empty.
    /// </summary>
    private static string FormatCsvNumber(double value)
    {
        if (!double.IsNaN(value))
        {
            return value.ToString(Resources.Messages.CT(), CultureInfo.InvariantCulture);
        }

        return string.Empty;
    }

    /// <summary>
    /// Null becomes empty. A value without ';', '"', CR or LF is returned unchanged, so "abc" stays
    /// "abc". Any other value is wrapped in Ct(), with each Ct() inside it replaced by CU().
    /// </summary>
    private static string EscapeCsv(string value)
    {
        if (value == null)
        {
            value = string.Empty;
        }

        if (value.IndexOfAny(new char[4] { ';', '"', '\n', '\r' }) < 0)
        {
            return value;
        }

        return Resources.Messages.Ct() + value.Replace(Resources.Messages.Ct(), Resources.Messages.CU()) + Resources.Messages.Ct();
    }

    /// <summary>
    /// A value longer than maxLength keeps its first maxLength - 1 characters plus Cu(); a
    /// 40-character label becomes 33 characters plus Cu(), while one of exactly 34 is unchanged.
    /// The shown caller passes 34.
    /// </summary>
    private static string Truncate(string value, int maxLength)
    {
        if (value.Length > maxLength)
        {
            return value.Substring(0, maxLength - 1) + Resources.Messages.Cu();
        }

        return value;
    }
}
