namespace KazikTemelleri.Plan;

/// <summary>Kesit çizimindeki öğe türü (ZeminIyilestirme.Plan.KesitOgesiTuru üyeleri ve kazık kesitinin öğeleri).</summary>
public enum KesitOgesiTuru
{
    Tabaka,
    Temel,
    Bodrum,
    Kolon,
    BosDelgi,
    AraziCizgisi,
    SuCizgisi,
    KaziTabani,
    Yazi,
    Dolgu,
    Zemin,
    Su,
    Doseme,
    Radye,
    Kazik,
    Destek,
    KabarmaNotu,
    EwYonu
}
