namespace QuadeLin.Cpt.Rapor;

/// <summary>
/// CPT rapor şablonuna gönderilen alanlar: tekil değerler ve klonlanan satır listeleri. Çok
/// sondajlı raporda sondaj bölgesindeki alanlar <see cref="CptSablonCogalt.Ek"/> ekiyle yazılır.
/// </summary>
public sealed class CptRaporAlanlari : QuadeLin.Ortak.IRaporAlanlari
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
        IReadOnlyCollection<string> genelAlanlar, sondajAlanlari;
        // The inventory is read from the default template body. When that body cannot be built
        // (its texts come from the hidden table), no fallback is added and the filler reports the
        // template's unfilled tokens instead.
        try
        {
            genelAlanlar = CptSablon.GenelTokenlar();
            sondajAlanlari = CptSablon.SondajTokenlari();
        }
        catch (ArgumentException)
        {
            return;
        }
        foreach (string anahtar in genelAlanlar)
            Doldur(anahtar);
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
