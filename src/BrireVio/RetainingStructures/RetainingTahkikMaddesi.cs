namespace BrireVio.RetainingStructures;

/// <summary>Tahkik Özeti: madde adı, sağlanma durumu ("—" = tespit edilemedi) ve uygulanan yol/değer/sınır özeti.</summary>
public sealed record RetainingTahkikMaddesi(string Ad, bool? Saglandi, string Ayrinti, bool GirdiHatasi = false);
