/*
 * Gives the workbench's number culture under many names, and each of these accessors, including
 * those of the nested DelegateCache and DetailContext, returns Lang.NumberCulture. They read it on
 * every call and keep no copy, so a change of the shared setting reaches all of them at once, and
 * text formatted or parsed through any of them uses the same separators.
 */
using Dialogs;
using System.Globalization;

namespace GarbeRia;

// The number culture of the workbench. The partial files ask for it under several names; all
// of them give the shared language setting's culture (Lang.NumberCulture).
public partial class MainForm
{
    private static CultureInfo b() => Lang.NumberCulture;
    private static CultureInfo CS() => Lang.NumberCulture;
    private static CultureInfo Culture() => Lang.NumberCulture;
    private static CultureInfo CurrentDecimalCulture() => Lang.NumberCulture;
    private static CultureInfo DisplayCulture() => Lang.NumberCulture;
    private static CultureInfo FormatCulture() => Lang.NumberCulture;
    private static CultureInfo FormatProvider() => Lang.NumberCulture;
    private static CultureInfo GetCulture() => Lang.NumberCulture;
    private static CultureInfo GetFormatCulture() => Lang.NumberCulture;
    private static CultureInfo GetFormatProvider() => Lang.NumberCulture;
    private static CultureInfo GetNumberFormat() => Lang.NumberCulture;
    private static CultureInfo GetTableComputationCulture() => Lang.NumberCulture;
    private static CultureInfo LocalNumberCulture() => Lang.NumberCulture;
    private static CultureInfo NumberCulture() => Lang.NumberCulture;
    private static CultureInfo ReportCulture() => Lang.NumberCulture;

    private sealed partial class DelegateCache
    {
        /// <summary>
        /// The nested classes carry accessors of their own, so their code gets the same culture
        /// under the names it already uses.
        /// </summary>
        private static CultureInfo b() => Lang.NumberCulture;
    }

    private sealed partial class DetailContext
    {
        private static CultureInfo GetNumberFormat() => Lang.NumberCulture;
    }
}
