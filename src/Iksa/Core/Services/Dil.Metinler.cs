/*
 * Looks up translated texts by key for the partial Dil class. Anahtar reads the table that
 * SozlukBul returns, Fmt fills the looked-up template with string.Format, and Cevir passes Turkish
 * text straight on to C. The remaining members are static getters and two methods that return
 * string.Empty on every call, so they need neither the table nor an active language. No member
 * here keeps state; the table the lookup reads comes from SozlukBul.
 */
namespace Iksa.Core.Services;

public static partial class Dil
{
    /// <summary>
    /// Text under a translation key in the active language's table; a key that the table lacks
    /// gives an empty string (the key is no text to show).
    /// </summary>
    public static string Anahtar(string anahtar)
    {
        // A null or empty key returns string.Empty without calling SozlukBul at all.
        if (string.IsNullOrEmpty(anahtar)) return string.Empty;
        // A key absent from the table also gives string.Empty, so a caller cannot tell an unknown
        // key from a key whose text is empty.
        return SozlukBul().TryGetValue(anahtar, out var metin) ? metin : string.Empty;
    }

    /// <summary>Keyed template filled with the values (see <see cref="Anahtar"/>).</summary>
    public static string Fmt(string anahtar, params object[] degerler)
    {
        // degerler must not be null: passing null as the array reaches degerler.Length and throws
        // NullReferenceException.
        var kalip = Anahtar(anahtar);
        // Formatting is skipped when no values are passed or the template is empty, so an unknown
        // key never reaches string.Format. A template with more placeholders than values throws
        // FormatException. For example, a template "{0} m" with 4.5 gives 4.5 followed by " m",
        // with the decimal mark set by the current culture.
        return degerler.Length == 0 || kalip.Length == 0 ? kalip : string.Format(kalip, degerler);
    }

    /// <summary>Same as <see cref="C(string)"/>.</summary>
    public static string Cevir(string turkce) => C(turkce);

    // Texts of the shoring module that the repository does not hold: each serves an empty string.
    public static string MetrajAnchorCounts => string.Empty;
    /// <summary>
    /// Each of these getters returns string.Empty on every read, so a caller that joins them into a
    /// line gets only its own parts. string.Format with one of them as the format gives an empty
    /// string whatever the arguments.
    /// </summary>
    public static string MetrajAnchorDrillSummary => string.Empty;
    public static string MetrajAnchorGroup => string.Empty;
    public static string MetrajAnchorGroutSummary => string.Empty;
    public static string MetrajAnchorHeadSummary => string.Empty;
    public static string MetrajAnchorSteelSummary => string.Empty;
    public static string MetrajAnchorTitle => string.Empty;
    public static string MetrajAnoSummary => string.Empty;
    public static string MetrajCirozPitchD => string.Empty;
    public static string MetrajColumnD => string.Empty;
    public static string MetrajConcreteTotalsD => string.Empty;
    public static string MetrajControlName => string.Empty;
    public static string MetrajCountFormat => string.Empty;
    public static string MetrajDKod => string.Empty;
    public static string MetrajDiyaframGroup => string.Empty;
    public static string MetrajDiyaframTitle => string.Empty;
    public static string MetrajDonatiDesignSectionD => string.Empty;
    public static string MetrajDuseyAralikD => string.Empty;
    public static string MetrajDuvarTitle => string.Empty;
    public static string MetrajEkipmanlarItemsD => string.Empty;
    public static string MetrajGapD => string.Empty;
    public static string MetrajGroupPrefixD => string.Empty;
    public static string MetrajGroupSuffixD => string.Empty;
    public static string MetrajHeaderFont => string.Empty;
    public static string MetrajHelezonFramesD => string.Empty;
    public static string MetrajIncludePoz => string.Empty;
    public static string MetrajInterlockCoupleD => string.Empty;
    public static string MetrajItemIndentD => string.Empty;
    public static string MetrajJoinD => string.Empty;
    public static string MetrajLaggingPrefixD => string.Empty;
    public static string MetrajLaggingSuffixD => string.Empty;
    public static string MetrajLongBarD => string.Empty;
    public static string MetrajModelingErrorD => string.Empty;
    public static string MetrajModelingGroup => string.Empty;
    public static string MetrajModelingHint => string.Empty;
    /// <summary>
    /// Members ending in D, F or a number are declared exactly like the others, and all of them
    /// behave the same whatever their suffix.
    /// </summary>
    public static string MetrajNoteIndentD => string.Empty;
    public static string MetrajOutputFont => string.Empty;
    public static string MetrajPassiveAnchorSummaryD => string.Empty;
    public static string MetrajPcs => string.Empty;
    public static string MetrajPileErrorPrefixD => string.Empty;
    public static string MetrajPileGroup => string.Empty;
    public static string MetrajPileGroupTitle => string.Empty;
    public static string MetrajPileItemsTitle => string.Empty;
    public static string MetrajPileTitle => string.Empty;
    public static string MetrajPozLabelD => string.Empty;
    public static string MetrajPozSuffixD => string.Empty;
    public static string MetrajQtyDividerD => string.Empty;
    public static string MetrajQtyHeader => string.Empty;
    public static string MetrajQuantityFormat => string.Empty;
    public static string MetrajRefresh => string.Empty;
    public static string MetrajRunModeling => string.Empty;
    public static string MetrajSectionLabel => string.Empty;
    public static string MetrajSheetElementLabelD => string.Empty;
    public static string MetrajSheetGroup => string.Empty;
    public static string MetrajSheetSummary => string.Empty;
    public static string MetrajSheetTitle => string.Empty;
    public static string MetrajSheetTotals => string.Empty;
    public static string MetrajSoldierSteelD => string.Empty;
    public static string MetrajSteelTotalsD => string.Empty;
    public static string MetrajTabD => string.Empty;
    public static string MetrajTenderNoteIndentD => string.Empty;
    public static string MetrajTenderTitle => string.Empty;
    public static string MetrajTipDegistiChangedF => string.Empty;
    public static string MetrajTotalPileLineD => string.Empty;
    public static string MetrajUnit55 => string.Empty;
    public static string MetrajWalerSteelD => string.Empty;
    public static string MetrajWallAccessoriesEmptyD => string.Empty;
    public static string MetrajWallAccessoriesGroup => string.Empty;
    public static string MetrajWallAccessoriesTitle => string.Empty;
    public static string MetrajWarnIndentD => string.Empty;
    public static string MetrajWarningTitle => string.Empty;
    public static string MetrajWithLink => string.Empty;
    public static string MetrajWithoutLink => string.Empty;
    public static string MetrajYatayAralikD => string.Empty;
    public static string MetrajZRodLRedLabel => string.Empty;
    public static string MetrajZRodLSchLabel => string.Empty;
    public static string MetrajZRodS1Label => string.Empty;
    public static string MetrajZRodS2Label => string.Empty;
    /// <summary>
    /// The lower-case members are declared the same way. The name ankrajlı contains a non-ASCII
    /// letter, which C# allows in identifiers, so callers must spell it exactly.
    /// </summary>
    public static string ankrajlı => string.Empty;
    public static string berlin => string.Empty;
    public static string caquotk => string.Empty;
    public static string chadeisson => string.Empty;
    public static string cinCode => string.Empty;
    public static string cizgi => string.Empty;
    public static string diyafram => string.Empty;
    public static string geciciDestek => string.Empty;
    public static string karma => string.Empty;
    public static string kazikDuvar => string.Empty;
    public static string konsol => string.Empty;
    public static string mazindrani => string.Empty;
    public static string menard => string.Empty;
    public static string nokta => string.Empty;
    public static string pervane => string.Empty;
    public static string schmittt => string.Empty;
    public static string serit => string.Empty;
    public static string tbdyBasinc => string.Empty;
    public static string terzaghiBowles => string.Empty;
    public static string totalstress => string.Empty;
    public static string vesic => string.Empty;
    public static string yuzey => string.Empty;
    /// <summary>
    /// LK and g are methods rather than properties, so callers write LK() and g(); each takes no
    /// arguments and returns string.Empty.
    /// </summary>
    public static string LK() => string.Empty;
    public static string g() => string.Empty;
}
