namespace QuadeLin.Cizim.Types;

/// <summary>Çizim yüzeylerinin ortak ayarları.</summary>
public static class Ortak
{
    /// <summary>Çizim yazılarının yazı tipi ailesi (formlarınkiyle aynı).</summary>
    public static string Font() => QuadeLin.Ortak.OrtakDil.FormFontAdi();
}
