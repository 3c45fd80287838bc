/*
 * Groups texts as static members on two levels: properties on the outer class, and methods and
 * properties on the nested DiaphragmRecommendations class, which callers reach through the outer
 * class name. Every member is expression-bodied with no backing field. Each read therefore builds
 * its result anew, keeps no state and depends on no call order.
 */
namespace Iksa;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string.
/// </summary>
internal static class AppStrings
{
    internal static string UiCalculationConsoleDateHeader => string.Empty;
    internal static string UiCalculationConsoleSeparator => string.Empty;
    internal static string UiCalculationConsoleSummaryFooter => string.Empty;
    internal static string UiCalculationConsoleSummaryHeader => string.Empty;
    internal static string UiCalculationConsoleSummaryLayersPrefix => string.Empty;
    internal static string UiCalculationConsoleSummaryMeshFormat => string.Empty;
    internal static string UiCalculationConsoleSummaryMeshPrefix => string.Empty;
    internal static string UiCalculationConsoleSummaryMeshSuffix => string.Empty;
    internal static string UiCalculationConsoleSummaryStagesPrefix => string.Empty;
    internal static string UiCalculationConsoleSummaryStagesSuffix => string.Empty;
    internal static string UiCannotEffectualnessRequirement => string.Empty;
    internal static string UiCapacity => string.Empty;
    internal static string UiCategoryOutput => string.Empty;
    internal static string UiClean => string.Empty;
    internal static string UiCopy => string.Empty;
    internal static string UiCourierNew => string.Empty;
    internal static string UiEquilibriumState => string.Empty;
    internal static string UiExport => string.Empty;
    internal static string UiMethod => string.Empty;
    /// <summary>
    /// These eight members differ only in their suffix and all return the same value, so nothing
    /// tells them apart at run time; callers distinguish them by name alone.
    /// </summary>
    internal static string UiName0BEA8DE6 => string.Empty;
    internal static string UiName321819C5 => string.Empty;
    internal static string UiName5A269719 => string.Empty;
    internal static string UiName60627BF8 => string.Empty;
    internal static string UiName8C0C5415 => string.Empty;
    internal static string UiName938D4ADE => string.Empty;
    internal static string UiNameC476D52D => string.Empty;
    internal static string UiNameFFC36430 => string.Empty;
    internal static string UiStageStabilization => string.Empty;
    internal static string UiStiffness => string.Empty;
    internal static string UiType => string.Empty;
    internal static string UiValidation => string.Empty;

    /// <summary>Advice lines of the diaphragm wall design.</summary>
    internal static class DiaphragmRecommendations
    {
        /// <summary>
        /// This class mixes methods, which are called with parentheses, and properties, which are
        /// read without them. Turning one kind into the other changes the syntax every caller must
        /// use.
        /// </summary>
        internal static string AxialLimit() => string.Empty;
        internal static string IncreaseHorizontal() => string.Empty;
        internal static string IncreaseThickness() => string.Empty;
        /// <summary>
        /// The deger argument is accepted but never read, so the result is the same for any value,
        /// including NaN or infinity. The same holds for the other three methods here that take a
        /// double.
        /// </summary>
        internal static string IncreaseTie(double deger) => string.Empty;
        internal static string IncreaseTieDiameter(double deger) => string.Empty;
        internal static string ReduceHorizontalSpacing(double deger) => string.Empty;
        internal static string ShearUpperLimit() => string.Empty;
        internal static string VerticalSpacing(double deger) => string.Empty;
        internal static string CoverIsTooLarge => string.Empty;
        internal static string HorizontalOptionRequired => string.Empty;
        internal static string ThicknessIsTooSmall => string.Empty;
        internal static string TieOptionRequired => string.Empty;
        internal static string VerticalOptionRequired => string.Empty;
    }
}
