namespace QuadeLin.Ortak;

/// <summary>
/// Turkce is member 0 and so the value of an unassigned language.
/// </summary>
public enum ArayuzDili
{
    Turkce,
    Ingilizce,
    Ispanyolca,
    Rusca,
    // İksa ayar sayfasının seçenekleri.
    Deutsch,
    Otomatik,
    English = Ingilizce
}

public enum YonetmelikTuru
{
    /// <summary>Yapı/zemin için tasarım yönetmeliği.</summary>
    Tasarim,

    /// <summary>Belediye başvuru yönetmeliği.</summary>
    Basvuru
}

/// <summary>
/// Denetlenmedi is member 0, so a level never assigned reads as unchecked rather than Uygun.
/// </summary>
public enum BekciSeviyesi
{
    Denetlenmedi,
    Uygun,
    Sinirda,
    Riskli,
    // Eski adlar (005'in bekçileri bunları kullanır).
    Bilgi = Denetlenmedi,
    Normal = Uygun,
    Dikkat = Sinirda,
    Kritik = Riskli,
    Engel = Riskli,
    Uyari = Sinirda
}

/// <summary>Her tasarım yönetmeliğinin seçilebildiği modül kapsamı (İksa).</summary>
public static class YonetmelikKapsamlari
{
    public const string Tum = "Tum";
}

public enum YonetmelikDurumu
{
    Etkin,
    Hazirlaniyor
}

public enum SizmaBlokTuru
{
    AltBaslik,
    Paragraf,
    Madde,
    Uyari,
    Tablo,
    Sekil
}

/// <summary>
/// Tasarım yönetmeliği bilgisi sunan modeller için ortak sözleşme.
/// </summary>
public interface ITasarimYonetmeligiSahibi
{
    /// <summary>Yönetmeliğin kısa kapsam açıklaması.</summary>
    string YonetmelikKapsami { get; }

    /// <summary>Tasarım yönetmeliğinin başlığı.</summary>
    string TasarimYonetmeligi { get; }
}
