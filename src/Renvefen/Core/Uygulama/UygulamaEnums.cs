// Uygulama katmanının sayım türleri (dil, düzenleme kipi, rapor bölümleri, çizgi rolleri).
namespace Renvefen.Core.Uygulama;

/// <summary>
/// No member has an explicit value, so each one's integer is its position from 0 (English is 0);
/// inserting or reordering members changes any integer already stored.
/// </summary>
public enum AppLanguage
{
    English,
    Turkish
}

public enum EditMode
{
    Select,
    Paint,
    Draw,
    Extend,
    Surcharge,
    Water,
    Ignore
}

public enum RenvefenCizgiTuru
{
    Duz,
    Kesikli,
    Noktali
}

public enum RenvefenGosterilenDurum
{
    Statik,
    DepremArti,
    DepremEksi,
    DepremYukari,
    DepremAsagi,
    Otomatik,
    ProjeYonetmeligi
}

public enum ReportSection
{
    ProjectInformation,
    SiteAndGeology,
    SoilParameters,
    Geometry,
    Support,
    Results,
    Assessment,
    Appendix
}

/// <summary>
/// Roles are also numbered by position from 0, so Dashed is 9 and a member added in the middle
/// would shift every later value.
/// </summary>
public enum SegmentRole
{
    Boundary,
    Surface,
    Water,
    Ignored,
    Anchored,
    RightSlope,
    LeftSlope,
    WaterTable,
    Solid,
    Dashed
}
