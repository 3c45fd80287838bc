using System.Collections.Generic;
using System.IO.Compression;

namespace ZeminIyilestirme.Rapor;

/// <summary>
/// Word şablonunu doldurma sonuç sınıfı.
/// </summary>
public sealed class SablonSonucu
{
    /// <summary>Değiştirilen metin alanı sayacı.</summary>
    public int DoldurulanAdet { get; set; }

    /// <summary>Tekrarlanarak çoğaltılan satır sayacı.</summary>
    public int KlonlananSatir { get; set; }

    /// <summary>Kesilen bölüm sayacı.</summary>
    public int KesilenBolumAdedi { get; set; }

    /// <summary>Eşleştirilemeyen jeton adları.</summary>
    public List<string> EksikTokenlar { get; } = new();

    /// <summary>Notlar.</summary>
    public List<string> Notlar { get; } = new();

    /// <summary>Değiştirilen görsel (resim) sayacı.</summary>
    public int DegisenResim { get; set; }
}
