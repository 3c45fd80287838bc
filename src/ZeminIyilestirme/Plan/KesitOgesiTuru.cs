namespace ZeminIyilestirme.Plan;

/// <summary>Kesit çizimindeki öğe türü.</summary>
public enum KesitOgesiTuru
{
    /// <summary>
    /// Tabaka is the zero member; added members shift later values.
    /// </summary>
    Tabaka,
    Temel,
    Bodrum,
    Kolon,
    BosDelgi,
    AraziCizgisi,
    SuCizgisi,
    KaziTabani,
    /// <summary>Yazı etiketi.</summary>
    Yazi,
    /// <summary>Dolgu alanı.</summary>
    Dolgu
}
