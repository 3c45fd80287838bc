namespace Iksa.Core.Services;

/// <summary>Madde 7.2'ye göre tutma yapısının deprem etkisi azaltma katsayısı sonucu.</summary>
public sealed record SeismicRResult(double R, double DisplacementCapMm, string Basis);
