namespace ZeminIyilestirme.Domain;

/// <summary>Dolgu noktalarının jet lokasyonlarına göre yerleşimi.</summary>
public enum DolguYerlesimi
{
    /// <summary>Dolgu, jet lokasyonunun üzerinde.</summary>
    JetUstunde,

    /// <summary>Dolgu, komşu jet lokasyonları arasında.</summary>
    JetlerArasinda
}
