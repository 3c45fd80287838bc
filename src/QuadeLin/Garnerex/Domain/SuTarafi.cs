namespace QuadeLin.Garnerex.Domain;

/// <summary>Su seviyesi programının atandığı kesit tarafı.</summary>
public enum SuTarafi
{
    Sol,
    Sag
}

public static class SuTarafiEtiketi
{
    /// <summary><see cref="SuSeviyesiProgrami.Taraf"/> alanında saklanan etiket: üyenin kendi adı.</summary>
    public static string Etiket(this SuTarafi taraf) => taraf.ToString();
}
