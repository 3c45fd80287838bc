namespace GarbeRia;

/// <summary>
/// Kayda özgü elle girilen alfa değeri ve isteğe bağlı gerekçe notu.
/// </summary>
public sealed record ElleAlfaKaydi(string KayitAdi, double Alfa,
    string Gerekce = "");
