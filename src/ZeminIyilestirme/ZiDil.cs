namespace ZeminIyilestirme;

/// <summary>
/// Türkçe metinleri seçili dilde üretir. Metinlerin kendisi ortak
/// <see cref="GeoteknikPro.Ortak.OrtakDil"/> sözlüğündedir.
/// </summary>
public static class ZiDil
{
    /// <summary>Seçili dilde anahtarla metin üretir.</summary>
    public static string K(string kalip, params object[] degerler)
        => QuadeLin.Ortak.OrtakDil.K(kalip, degerler);

    /// <summary>Kodun içinde duran Türkçe metni seçili dile uydurur.</summary>
    public static string C(string turkce)
        => QuadeLin.Ortak.OrtakDil.C(turkce);
}
