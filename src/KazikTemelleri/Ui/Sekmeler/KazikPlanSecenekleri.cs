using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;

namespace KazikTemelleri.Ui.Sekmeler;

/// <summary>Starting selections of the plan tab's material lists: the model's own defaults.</summary>
internal static class Varsayilanlar
{
    /// <summary>Concrete class a new pile definition starts with.</summary>
    public static string MalzemeKalitesi => Beton.VarsayilanSinif;
}

/// <summary>
/// Starting selections of the reinforcement lists, written as the lists show them (diameter in
/// mm, one decimal): the bar and tie diameters a new reinforcement definition starts with.
/// </summary>
internal static class Secenekler
{
    public static string VarsayilanKazikAutoCAD => new KazikDonatisi().CubukCapiMm.ToString("0.0");

    public static string AutoCADDesigner => new KazikDonatisi().FretCapiMm.ToString("0.0");
}
