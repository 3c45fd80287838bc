namespace ZeminIyilestirme.Domain;

/// <summary>Enjeksiyon türleri.</summary>
public enum EnjeksiyonTuru
{
    /// <summary>Sızdırma enjeksiyonu.</summary>
    Sizdirma,

    /// <summary>Kompaksiyon enjeksiyonu.</summary>
    Kompaksiyon,

    /// <summary>Çatlatma enjeksiyonu.</summary>
    Catlatma
}
