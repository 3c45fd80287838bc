namespace VeriRaporu.Ui;

/// <summary>
/// Ek-6 lejant listesindeki bir seçenek.
/// </summary>
public sealed class LejantOgesi
{
    public string Id { get; init; } = Localization.UiText.be();
    public string Etiket { get; init; } = Localization.UiText.be();

    /// <summary>
    /// List and combo controls display Etiket through ToString.
    /// </summary>
    /// <summary>Lejant kodu: tablo hücresinin değeri (kimlik ile aynı).</summary>
    public string Kod => Id;

    public override string ToString() => Etiket;

    public static System.Collections.Generic.List<LejantOgesi> Liste()
    {
        // A placeholder entry always comes first, ahead of the legend codes.
        var liste = new System.Collections.Generic.List<LejantOgesi>
        {
            new() { Id = Localization.UiText.be(), Etiket = Localization.UiText.be() },
        };
        foreach (VeriRaporu.Litoloji.LejantKaydi kod in VeriRaporu.Litoloji.Ek6Lejant.Tumu)
            liste.Add(new LejantOgesi { Id = kod.Id, Etiket = kod.Kod + Localization.UiText.Dh() + kod.Ad });
        return liste;
    }
}
