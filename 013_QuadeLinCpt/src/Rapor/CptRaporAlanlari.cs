namespace QuadeLin.Cpt.Rapor;

/// <summary>
/// CPT rapor şablonuna gönderilen alanlar: tekil değerler ve klonlanan satır listeleri. Çok
/// sondajlı raporda sondaj bölgesindeki alanlar <see cref="CptSablonCogalt.Ek"/> ekiyle yazılır.
/// </summary>
public sealed class CptRaporAlanlari
{
    /// <summary>Tekil alan → değer.</summary>
    public Dictionary<string, string> Skaler { get; } = new(StringComparer.Ordinal);

    /// <summary>Satır alanı → satır satır değerler.</summary>
    public Dictionary<string, List<string>> Satirlar { get; } = new(StringComparer.Ordinal);

    /// <summary>Yedek değerle doldurulan alanlar.</summary>
    public List<string> Yedekler { get; } = new();

    /// <summary>
    /// Şablonun beklediği ama verilmemiş her tekil alanı yedek değerle doldurur ve
    /// <see cref="Yedekler"/> listesine ekler. Sondaj bölgesinin alanları her sondaj için kendi
    /// ekiyle aranır. Verilmiş değerler ezilmez.
    /// </summary>
    public void Tamamla(int sondajSayisi)
    {
        foreach (string anahtar in CptSablon.GenelTokenlar())
            Doldur(anahtar);
        IReadOnlyCollection<string> sondajAlanlari = CptSablon.SondajTokenlari();
        for (int sira = 1; sira <= Math.Max(1, sondajSayisi); sira++)
        {
            string ek = CptSablonCogalt.Ek(sira);
            foreach (string anahtar in sondajAlanlari)
                Doldur(anahtar + ek);
        }
    }

    private void Doldur(string anahtar)
    {
        if (Skaler.ContainsKey(anahtar) || Satirlar.ContainsKey(anahtar)) return;
        Skaler[anahtar] = im.jl.H();
        Yedekler.Add(anahtar);
    }
}
