/*
 * Supplies the text pieces that the report builder's chapters put together. They come from four
 * holders inside the partial ReportBuilder: an instance class reached only through the one shared
 * object that TP() returns, a static class of short-named properties, one static property on the
 * builder itself, and a static class with a single method. Every member is an expression-bodied
 * getter or method that returns string.Empty, so none holds state, and reads may come in any order
 * and any number of times with the same result. All the holders are private, so only code in the
 * parts of ReportBuilder can reach them.
 */
namespace Iksa.Core.Services.Reporting;

/// <summary>
/// Text tables of the builder's chapters whose texts are not in the repository: each member that
/// the callers use serves an empty string.
/// </summary>
public sealed partial class ReportBuilder
{
    /// <summary>
    /// Created once, when ReportBuilder's static fields are initialised, and shared by every
    /// builder instance; TPMetinleri has no fields, so sharing it carries no state from one report
    /// into another.
    /// </summary>
    private static readonly TPMetinleri tpMetinleri = new();

    /// <summary>
    /// Returns the same object on every call and never a new one, so call sites read texts as
    /// TP().Name without allocating; it is the only way to reach the instance because the field is
    /// private.
    /// </summary>
    private static TPMetinleri TP() => tpMetinleri;

    /// <summary>
    /// Unlike Metin, its members are instance properties, which is why they are reached through the
    /// object that TP() returns rather than through the class name.
    /// </summary>
    private sealed class TPMetinleri
    {
        /// <summary>
        /// Each getter runs on every read and returns string.Empty; nothing is cached or loaded, so
        /// no set-up step has to happen before the first read.
        /// </summary>
        internal string AreaFail => string.Empty;
        internal string AreaPass => string.Empty;
        internal string AsCapacityCheck => string.Empty;
        internal string AsGrossCheck => string.Empty;
        internal string AswSMevcutCaption => string.Empty;
        internal string AswSMinCaption => string.Empty;
        internal string BarSetMm => string.Empty;
        internal string BaslikGenislik => string.Empty;
        internal string BaslikKirisiG => string.Empty;
        internal string BottomBars => string.Empty;
        internal string CapHeight => string.Empty;
        internal string CapSectionCaption => string.Empty;
        internal string CapWidth => string.Empty;
        internal string CltFail => string.Empty;
        internal string CltPass => string.Empty;
        internal string Cm2PerM => string.Empty;
        internal string CmSquare => string.Empty;
        internal string CmSquareSuffix => string.Empty;
        internal string Cover => string.Empty;
        internal string Dash => string.Empty;
        internal string DesignAs => string.Empty;
        internal string DesignPointText => string.Empty;
        internal string DiUy => string.Empty;
        internal string DmGroupHint => string.Empty;
        internal string DmValueCell => string.Empty;
        internal string DvGroupHint => string.Empty;
        internal string DvValueCell => string.Empty;
        internal string EdgeDist => string.Empty;
        internal string Eq => string.Empty;
        internal string EtriyeWarn => string.Empty;
        internal string EtriyeWarnLine2 => string.Empty;
        internal string FailDmCaption => string.Empty;
        internal string FailStPerdCaption => string.Empty;
        internal string FailVedVrd3 => string.Empty;
        internal string FailVedVrdMax => string.Empty;
        internal string IndividualCapCaption => string.Empty;
        internal string KKnMEd => string.Empty;
        internal string KnMEd => string.Empty;
        internal string KnSuffix => string.Empty;
        internal string MRdCap => string.Empty;
        internal string MRdRequired => string.Empty;
        internal string ManualOptCaption => string.Empty;
        internal string ManualOptText => string.Empty;
        internal string MinAsTopPile => string.Empty;
        internal string MinAsTopReq => string.Empty;
        internal string MinRuleSargin => string.Empty;
        internal string MrdCapFmt => string.Empty;
        internal string MrdCapacityCheck => string.Empty;
        internal string MrdReqFmt => string.Empty;
        internal string NEdValueCell => string.Empty;
        internal string None => string.Empty;
        internal string ParamHeader => string.Empty;
        internal string Plus => string.Empty;
        internal string SMaxCaption => string.Empty;
        internal string ShAsw => string.Empty;
        internal string ShB => string.Empty;
        internal string ShCalcTitle => string.Empty;
        internal string ShCheck => string.Empty;
        internal string ShD => string.Empty;
        internal string ShFail => string.Empty;
        internal string ShFck => string.Empty;
        internal string ShFctd => string.Empty;
        internal string ShIntro => string.Empty;
        internal string ShIntroNote => string.Empty;
        internal string ShPass => string.Empty;
        internal string ShPerSpacing => string.Empty;
        internal string ShStirrup => string.Empty;
        internal string ShStirrupLine => string.Empty;
        internal string ShTauCRd => string.Empty;
        internal string ShTimesFywd => string.Empty;
        internal string ShUtilization => string.Empty;
        internal string ShVEd => string.Empty;
        internal string ShVRd => string.Empty;
        internal string ShVRdMax => string.Empty;
        internal string ShVRdc1 => string.Empty;
        internal string ShVRds => string.Empty;
        internal string ShVedSep => string.Empty;
        internal string ShVrdFormula => string.Empty;
        internal string ShVrdc1Formula => string.Empty;
        internal string ShVrdsFormula => string.Empty;
        internal string ShoreCheckCaption => string.Empty;
        internal string ShoreCheckTitle => string.Empty;
        internal string ShoreSarginCaption => string.Empty;
        internal string SideBars => string.Empty;
        internal string StirrupSuffix => string.Empty;
        internal string TableStyle => string.Empty;
        internal string TechParamHeader => string.Empty;
        internal string TechValsCaption => string.Empty;
        internal string TechValsTable => string.Empty;
        internal string Times => string.Empty;
        internal string TopBars => string.Empty;
        internal string TopSteel => string.Empty;
        internal string TopSteelFmt => string.Empty;
        internal string UmMeter => string.Empty;
        internal string UnitCm => string.Empty;
        internal string UnitHeader => string.Empty;
        internal string UnitKn => string.Empty;
        internal string UnitMpa => string.Empty;
        internal string Uyari => string.Empty;
        internal string ValueHeader => string.Empty;
    }

    /// <summary>
    /// Static class: its members are read as Metin.Member without any instance, and the class
    /// cannot be instantiated or inherited.
    /// </summary>
    private static class Metin
    {
        /// <summary>
        /// As with the TPMetinleri members, each of these getters returns string.Empty on every
        /// read.
        /// </summary>
        internal static string AO => string.Empty;
        internal static string BW => string.Empty;
        internal static string C => string.Empty;
        internal static string CF => string.Empty;
        internal static string HZ => string.Empty;
        internal static string Hu => string.Empty;
        internal static string Iu => string.Empty;
        internal static string J1d => string.Empty;
        internal static string JA => string.Empty;
        internal static string M => string.Empty;
        internal static string Ma => string.Empty;
        internal static string Nt => string.Empty;
        internal static string ORH => string.Empty;
        internal static string Oo => string.Empty;
        internal static string Oq => string.Empty;
        internal static string P => string.Empty;
        internal static string QT => string.Empty;
        internal static string QZ => string.Empty;
        internal static string Qz => string.Empty;
        internal static string T => string.Empty;
        internal static string W => string.Empty;
        internal static string Wb => string.Empty;
        internal static string WvJ => string.Empty;
        internal static string ageMu => string.Empty;
        internal static string al => string.Empty;
        internal static string bS => string.Empty;
        internal static string bX => string.Empty;
        internal static string bh => string.Empty;
        internal static string bl => string.Empty;
        internal static string cB => string.Empty;
        internal static string cC => string.Empty;
        internal static string cD => string.Empty;
        internal static string cJ => string.Empty;
        internal static string dI => string.Empty;
        internal static string dJ => string.Empty;
        internal static string dbM => string.Empty;
        internal static string dm => string.Empty;
        internal static string dnmC => string.Empty;
        internal static string dw => string.Empty;
        internal static string eI => string.Empty;
        internal static string em => string.Empty;
        internal static string fw => string.Empty;
        internal static string hT => string.Empty;
        internal static string hX => string.Empty;
        internal static string hr => string.Empty;
        internal static string hs => string.Empty;
        internal static string ht => string.Empty;
        internal static string iIa => string.Empty;
        internal static string iN => string.Empty;
        internal static string iQ => string.Empty;
        internal static string im => string.Empty;
        internal static string ir => string.Empty;
        internal static string is317 => string.Empty;
        internal static string is788 => string.Empty;
        internal static string isx => string.Empty;
        internal static string ixs => string.Empty;
        internal static string jR => string.Empty;
        internal static string ja => string.Empty;
        internal static string jc => string.Empty;
        internal static string jj => string.Empty;
        internal static string kY => string.Empty;
        internal static string ke => string.Empty;
        internal static string kg => string.Empty;
        internal static string kp => string.Empty;
        internal static string kq => string.Empty;
        internal static string lh => string.Empty;
        internal static string mP => string.Empty;
        internal static string mQ => string.Empty;
        internal static string mT => string.Empty;
        internal static string om => string.Empty;
        internal static string q => string.Empty;
        internal static string rJV => string.Empty;
        internal static string rg => string.Empty;
        internal static string rkMu => string.Empty;
        internal static string sO => string.Empty;
        internal static string t => string.Empty;
        internal static string v => string.Empty;
        internal static string xg => string.Empty;
        internal static string yMu => string.Empty;
        internal static string yz => string.Empty;
        internal static string zC => string.Empty;
        internal static string zb => string.Empty;
    }

    /// <summary>
    /// Static read-only property declared on ReportBuilder itself rather than in a holder class, so
    /// any ReportBuilder member can read it by its bare name; it returns string.Empty.
    /// </summary>
    private static string YUTE_CATISI => string.Empty;

    /// <summary>
    /// Static holder for a single method rather than a property, so callers invoke
    /// LanguagePreference.T() with parentheses.
    /// </summary>
    private static class LanguagePreference
    {
        /// <summary>
        /// Takes no argument and returns string.Empty on each call; it keeps no stored preference,
        /// so repeated calls while one report is built always agree.
        /// </summary>
        internal static string T() => string.Empty;
    }
}
