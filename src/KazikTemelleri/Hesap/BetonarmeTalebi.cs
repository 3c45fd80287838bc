namespace KazikTemelleri.Hesap;

/// <summary>
/// Gövde betonarme kontrolü için tasarım talebi: moment var mı, eksenel kuvvet, moment, kesme ve talebin kaynağı.
/// </summary>
public readonly record struct BetonarmeTalebi(bool MomentVar, double NKn, double MKnM, double VKn, string Kaynak);
