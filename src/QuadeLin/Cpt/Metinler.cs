/*
 * Fixed Turkish texts for CPT calculations: a default sounding name, notes written into the
 * interpretation when data are missing, and labels for soil behaviour type zones. The last label,
 * Belirsiz, is for an undetermined zone.
 */
namespace QuadeLin.Cpt;

/// <summary>CPT hesaplarının sabit metinleri.</summary>
internal static class Metinler
{
    public const string SondajAdiDefault = "CPT-1";

    public const string YorumVeriYok = "Sondajda okuma yok; yorum yapılamadı.";
    public const string YorumYassDerinYok = "Yeraltı su seviyesi girilmedi; boşluk suyu basıncı sıfır alındı.";
    public const string YorumTabakaYok = "Birim ağırlık kaynağı tabakalar seçili ama tabaka tanımlı değil; varsayılan γ kullanıldı.";
    /// <summary>
    /// The text begins with a space, so it only reads correctly as the tail of a message that comes
    /// after another value.
    /// </summary>
    public const string YorumFsYokUyari = " okumada fs yok; Fr ve Ic hesaplanamadı.";

    /// <summary>
    /// Each Sbt constant is a zone label only; the zone numbers are kept elsewhere.
    /// </summary>
    public const string SbtHassasTaneli = "Hassas ince daneli zemin";
    public const string SbtOrganik = "Organik zemin – turba";
    public const string SbtKil = "Kil – siltli kil";
    public const string SbtSiltliKil = "Siltli kil – killi silt";
    public const string SbtKilliSilt = "Killi silt – kumlu silt";
    public const string SbtDanesizKarisik = "Temiz kum – siltli kum";
    public const string SbtKumCakil = "Çakıllı kum – kum";
    public const string SbtKumBakilSert = "Çok sıkı kum – killi kum";
    public const string SbtSertCokSikiKum = "Çok katı ince daneli zemin";
    public const string SbtBelirsiz = "Belirsiz";
}
