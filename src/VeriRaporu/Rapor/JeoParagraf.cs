namespace VeriRaporu.Rapor;

/// <summary>Jeofizik raporu paragrafının bir parçası.</summary>
public sealed record JeoParca(string Metin, bool Kalin, bool Italik, bool AltCizgi);

/// <summary>Jeofizik raporu paragrafı: maddeli mi ve parçaları.</summary>
public sealed record JeoParagraf(bool Madde, IReadOnlyList<JeoParca> Parcalar)
{
    /// <summary>Parçaların biçimsiz, art arda metni.</summary>
    public string DuzMetin => string.Concat(Parcalar.Select(p => p.Metin));
}

/// <summary>Düz metin paragrafının bir parçası.</summary>
public sealed record MetinParcasi(string Metin, bool Kalin);

/// <summary>|@paragraf ALAN| yerine yazılan paragraf.</summary>
public sealed record RaporParagrafi(IReadOnlyList<MetinParcasi> Parcalar);
