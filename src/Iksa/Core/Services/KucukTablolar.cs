namespace Iksa.Core.Services
{
    /// <summary>Names of the TBDY load combinations; a combination is told by its name.</summary>
    internal static class YukKombinasyonuAdlari
    {
        internal const string TemelKombinasyonu = nameof(TemelKombinasyonu);
        internal const string TesadufiKombinasyonu = nameof(TesadufiKombinasyonu);
        internal const string OlagenustuKombinasyonu = nameof(OlagenustuKombinasyonu);
    }
}

namespace Iksa.Core.Services.ConcreteDesign
{
    /// <summary>
    /// Texts of the anchor capacity and head checks (the V80.7 table). They are not in the
    /// repository and serve empty strings.
    /// </summary>
    internal static class Ui
    {
        internal static class V80_7
        {
            internal static string Anh_BaglantiMod => string.Empty;
            internal static string Anh_BearerAltUyari => string.Empty;
            internal static string Anh_CelikMod => string.Empty;
            internal static string Anh_DenseHardSoil => string.Empty;
            internal static string Anh_DinlemeFormuAci => string.Empty;
            internal static string Anh_DinlemeFormuTS => string.Empty;
            internal static string Anh_DinlemeSerbest => string.Empty;
            internal static string Anh_ForPreDesignOnly => string.Empty;
            internal static string Anh_GeciciYukUyari => string.Empty;
            internal static string Anh_HeadNotAvailable => string.Empty;
            internal static string Anh_HeadPlateSmallerThanBeam => string.Empty;
            internal static string Anh_K1Ayrac => string.Empty;
            internal static string Anh_K1Gerekce => string.Empty;
            internal static string Anh_K1Yok => string.Empty;
            internal static string Anh_NotEbn1987_1998 => string.Empty;
            internal static string Anh_OperasyonEkGerilme => string.Empty;
            internal static string Anh_ParaFormuUyari => string.Empty;
            internal static string Anh_ParalayonOtesiUyari => string.Empty;
            internal static string Anh_SayiBicimi => string.Empty;
            internal static string Anh_ServisYukuKullanildi => string.Empty;
            internal static string Anh_SiryilmaMod => string.Empty;
            internal static string Anh_SodaUyari => string.Empty;
            internal static string Anh_SpFrsGerekce => string.Empty;
            internal static string Anh_SpGerekce => string.Empty;
            internal static string Anh_SpLegacy => string.Empty;
            internal static string Anh_SurtunmeEfektifGerilme => string.Empty;
            internal static string Anh_SurtunmeElleUyari => string.Empty;
            internal static string Anh_SurtunmeKaynakBasi => string.Empty;
            internal static string Anh_SurtunmeKaynakSonu => string.Empty;
            internal static string Anh_SurtunmeKorelasyon => string.Empty;
            internal static string Anh_SurtunmeToplamGerilme => string.Empty;
        }
    }

    /// <summary>
    /// Writes the pieces of a PLAXIS command text: numbers in invariant culture, points as
    /// "(x y)", values separated by spaces, and comment lines starting with '#'.
    /// </summary>
    internal static class PlaxisText
    {
        private static readonly System.Globalization.CultureInfo Kultur = System.Globalization.CultureInfo.InvariantCulture;

        internal const string ArraySeparator = " ";
        internal const string FieldSeparator = " ";
        internal const string PointStart = "(";
        internal const string PointSeparator = ") (";
        internal const string PointEnd = ")";

        internal static string Real(double deger) => deger.ToString("0.####", Kultur);
        internal static string Integer(double deger) => System.Math.Round(deger).ToString("0", Kultur);
        internal static string Point(double x, double y) => PointStart + Real(x) + ArraySeparator + Real(y) + PointEnd;
        internal const string Quote = "\"";
        internal static string Comment(string metin) => "# " + metin;

        /// <summary>Opens a block: a comment line with the block name and its counts.</summary>
        internal static string BlockStart(string ad, params object[] degerler)
        {
            var parcalar = new System.Collections.Generic.List<string> { "#", ad };
            foreach (var d in degerler)
                parcalar.Add(d is double x ? Real(x) : System.Convert.ToString(d, Kultur) ?? string.Empty);
            return string.Join(" ", parcalar);
        }

        /// <summary>Closes a block with an empty line.</summary>
        internal static string BlockEnd() => string.Empty;
    }
}

namespace Iksa.Core.Services
{
    /// <summary>Kinds of staged support whose names key the install displacements ("Anchor-1").</summary>
    internal static class StagedSupportKind
    {
        internal const string Anchor = "Anchor";
        internal const string Strut = "Strut";
    }
}

namespace Iksa.Core.Services
{
    /// <summary>Help and warning texts of the support and surcharge checks; not in the repository.</summary>
    internal static class RenvefenBasarim
    {
        internal static class Strings
        {
            internal static string Surekl1 => string.Empty;
            internal static string Yardim30 => string.Empty;
            internal static string Yardim31 => string.Empty;
            internal static string Yardim32 => string.Empty;
            internal static string Yardim33 => string.Empty;
            internal static string Yardim34 => string.Empty;
            internal static string Yardim35 => string.Empty;
            internal static string Yardim36 => string.Empty;
        }
    }
}
