namespace VeriRaporu.Model;

/// <summary>Numune türü.</summary>
public enum NumuneTuru { UD, DS, SPT, Karot, Blok, Torba, Su }

/// <summary>Raporda numunenin nasıl sunulacağı.</summary>
public enum RaporSunumu
{
    /// <summary>Tabloda listele ve düz yazıda açıkla.</summary>
    TabloVeDuzYazi,
    /// <summary>Yalnız tabloda listele.</summary>
    YalnizTablo,
    /// <summary>Yalnız düz yazıda açıkla.</summary>
    YalnizDuzYazi,
}
