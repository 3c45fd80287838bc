namespace Iksa.Ui;

/// <summary>
/// Text table of the shoring module whose texts are not in the repository: each member that the
/// callers use serves an empty string.
/// </summary>
internal static class OrtakMetinKimlik
{
    internal static string DalvolorBtDonatDagitimiHesaplanmadenceKesitCizilemez => string.Empty;
    internal static string DalvolorEtriyeAralikAyraci => string.Empty;
    internal static string DalvolorGenislikYukseklikAyraci => string.Empty;
    internal static string DalvolorbPbPbenSCtdrlpaZpSbunbuagResim6 => string.Empty;
    internal static string DalvolorbPbPbenSExprkelimTord1 => string.Empty;
    internal static string DalvolorbPbPbenSExprkelimTord5 => string.Empty;
    internal static string DalvolorbPbPbenSctdrlayrKurgvaSkonmivKinger381 => string.Empty;
    internal static string DalvolorbPbPbenSetkstarshuPrb8 => string.Empty;
    internal static string DalvolorbPbPbenSetkstlyrKurgdaSeksDexormayism3 => string.Empty;
    internal static string DalvolorbPbPbenSetkstsresimKord8 => string.Empty;
    internal static string DalvolorbPbPbenSwefeFexplicitLeaksegSabilenSbuds8 => string.Empty;
    internal static string DalvolorbPbenSCalsh3 => string.Empty;
    internal static string DalvolorbThsslWnKval4 => string.Empty;
    internal static string ParseZeytin => string.Empty;
    internal static string SabitControlid => string.Empty;
    internal static string W002VarsayilanFontAilesi => string.Empty;
    internal static string W2138IsiyestilYKesitAna2 => string.Empty;
    internal static string W2139IsiyestilYKesitBag2 => string.Empty;
    internal static string WisbchOrtakLabel => string.Empty;
}
