using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Ui.Sekmeler;

// Helpers of the improvement tab that its fill methods call.
public sealed partial class IyilestirmeSekmesi
{
    /// <summary>Status prefixes and the blank heading line of the check list. Their texts are in
    /// no file of this repository, so each serves an empty string.</summary>
    private static string Tamam => string.Empty;
    private static string Uyari => string.Empty;
    private static string Hata => string.Empty;
    private static string Belirsiz => string.Empty;
    private static string BaslikMetni => string.Empty;

    /// <summary>Adds an empty row to the table and returns it.</summary>
    private static DataGridViewRow A(DataGridView tablo) => tablo.Rows[tablo.Rows.Add()];

    /// <summary>Adds an empty row to the table and returns it.</summary>
    private static DataGridViewRow BosSatir(DataGridView tablo) => A(tablo);

    /// <summary>The value in the given number format.</summary>
    private static string A(double deger, string bicim) => Bicim(deger, bicim);

    /// <summary>The value in the given number format.</summary>
    private static string Goster(double deger, string bicim) => Bicim(deger, bicim);

    /// <summary>Short summary of a checked liquefaction result: rows still liquefying over rows checked.</summary>
    private static string A(Iyilestirme.SivilasmaSonucu s) => s.KalanSivilasma + " / " + s.Satirlar.Count;

    /// <summary>An SPT record carries the stresses the liquefaction check needs.</summary>
    private static bool SptKaydiKullanilir(SptKaydi s) => s.Denetlenir;

    /// <summary>A layer carries the stresses the liquefaction check needs.</summary>
    private static bool TabakaKullanilir(ZeminTabakasi t) => t.SivilasmaDenetlenir;

    /// <summary>Rows of the liquefaction settlement that contribute a strain before or after.</summary>
    private static bool OturmaSatiriGosterilir(Iyilestirme.SivilasmaOturmasi.Satir s) => s.EvOnce > 1e-12 || s.EvSonra > 1e-12;
}
