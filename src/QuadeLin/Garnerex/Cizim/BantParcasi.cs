namespace QuadeLin.Garnerex.Cizim;

/// <summary>
/// Tek renk bandına ait çokgen köşeleri.
/// </summary>
public readonly record struct BantParcasi(int Bant, Ag.Nk[] Koseler);
