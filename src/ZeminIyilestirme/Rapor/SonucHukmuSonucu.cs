namespace ZeminIyilestirme.Rapor;

/// <summary>Sonuç hükmünün çıktısı: sağlanmayan koşullar, yapılamayan denetimler, uyarılar ve hüküm metni.</summary>
public sealed class SonucHukmuSonucu
{
    public bool Degerlendirildi { get; set; }
    /// <summary>
    /// Warnings never affect this; it is true only after evaluation and with both the
    /// unmet-condition and could-not-check lists empty.
    /// </summary>
    public bool Uygun => Degerlendirildi && Saglanmayanlar.Count == 0 && Yapilamayanlar.Count == 0;
    public List<string> Saglanmayanlar { get; } = new();
    public List<string> Yapilamayanlar { get; } = new();
    public List<string> Uyarilar { get; } = new();
    public string Metin { get; set; } = string.Empty;
}
