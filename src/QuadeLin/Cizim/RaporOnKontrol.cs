namespace QuadeLin.Cizim;

/// <summary>Bir ön kontrol bulgusu.</summary>
public sealed record OnKontrolBulgu(
    OnKontrolSeviye Seviye,
    string Bolum,
    string Mesaj,
    string EksikAlan = "",
    string Neden = "",
    string Nereden = "");

/// <summary>Rapor ön kontrolü: bulgu ekleyen, sayan, metne döken hafif sınıf.</summary>
public sealed class RaporOnKontrol
{
    private readonly List<OnKontrolBulgu> _bulgular = new();
    public IReadOnlyList<OnKontrolBulgu> Bulgular => _bulgular;

    /// <summary>
    /// Returns the instance so calls can be chained.
    /// </summary>
    public RaporOnKontrol Hata(string bolum, string mesaj, string eksikAlan = "", string neden = "", string nereden = "")
    { _bulgular.Add(new(OnKontrolSeviye.Hata, bolum, mesaj, eksikAlan, neden, nereden)); return this; }

    public RaporOnKontrol Uyari(string bolum, string mesaj, string eksikAlan = "", string neden = "", string nereden = "")
    { _bulgular.Add(new(OnKontrolSeviye.Uyari, bolum, mesaj, eksikAlan, neden, nereden)); return this; }

    /// <summary>EksikAlan, Neden veya Nereden alanlarından en az biri dolu bir bulgu var mı.</summary>
    public bool EksikVeriVar => _bulgular.Any(b => b.EksikAlan.Length > 0 || b.Neden.Length > 0 || b.Nereden.Length > 0);

    /// <summary>Eksik veri alanları dolu bulguların satırları; EksikAlan boşsa Mesaj kullanılır.</summary>
    public IReadOnlyList<(string Bolum, string EksikAlan, string Neden, string Nereden)> EksikVeriSatirlari
        => _bulgular.Where(b => b.EksikAlan.Length > 0 || b.Neden.Length > 0 || b.Nereden.Length > 0)
            .Select(b => (b.Bolum, b.EksikAlan.Length > 0 ? b.EksikAlan : b.Mesaj, b.Neden, b.Nereden))
            .ToList();

    public int HataSayisi => _bulgular.Count(b => b.Seviye == OnKontrolSeviye.Hata);
    public int UyariSayisi => _bulgular.Count(b => b.Seviye == OnKontrolSeviye.Uyari);

    /// <summary>Hem hata hem uyarı yoksa temiz.</summary>
    public bool Temiz => _bulgular.Count == 0;

    /// <summary>Özet metni: sayılar, seviyeye göre sıralı bulgular, varsa eksik veri satırları.</summary>
    public string Metin(string modulAdi)
    {
        var s = new System.Text.StringBuilder();
        s.Append(modulAdi).Append(": ").Append(HataSayisi).Append(" hata · ").Append(UyariSayisi).Append(" uyarı");
        // OrderBy is stable, so findings of the same level keep their insertion order; the level
        // order follows the enum values.
        foreach (var b in _bulgular.OrderBy(x => x.Seviye))
            s.Append(b.Seviye == OnKontrolSeviye.Hata ? " · HATA[" : " · UYARI[")
             .Append(b.Bolum).Append("] ").Append(b.Mesaj).Append(';');
        // Missing-data rows repeat findings already listed above, shown with their extra fields.
        if (EksikVeriVar)
        {
            s.Append(" · EKSİK VERİ:");
            foreach (var ev in EksikVeriSatirlari)
                s.Append(" · ").Append(ev.Bolum).Append(": ").Append(ev.EksikAlan)
                 .Append(" | ").Append(ev.Neden).Append(" | ").Append(ev.Nereden).Append(';');
        }
        // The closing " |" is always appended, even when there are no findings.
        s.Append(" |");
        return s.ToString();
    }
}
