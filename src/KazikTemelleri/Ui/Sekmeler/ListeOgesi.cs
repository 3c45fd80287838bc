namespace KazikTemelleri.Ui.Sekmeler;

/// <summary>Açılır liste öğesi: değer (K) ve görünen ad (A).</summary>
public sealed record ListeOgesi(string K, string A);
