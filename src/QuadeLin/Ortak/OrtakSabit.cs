namespace QuadeLin.Ortak;

/// <summary>Ortak dosya sabitleri.</summary>
public static class OrtakSabit
{
    public static class Ayar
    {
        /// <summary>Modül varsayılan ayar dosyalarının uzantısı (JSON olarak yazılırlar).</summary>
        public static string Uzanti() => ".json";
    }
}
