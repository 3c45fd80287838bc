using System.Collections.Generic;

namespace Renvefen.Core;

/// <summary>
/// <b>Madde 6.14.1</b> ve <b>Şekil 7</b> — Statik deney için en az
/// 3 kazık Kapasite Belirleme Deneyi, toplam kazık adedinin <b>%25</b>'i ise Kabul Deneyi.
/// </summary>
public sealed class DeneyProgrami
{
    /// <summary>Şekil 7 şartlarında en az Kapasite Belirleme Deneyi sayısı = <b>3</b>.</summary>
    public int     EnAzKbdSayisi          { get; init; }
    /// <summary>Kabul Deneyi oranı yüzde olarak (ör. <b>25.0</b>); <c>NaN</c> veya <c>0</c> ise kabul deneyi yok.</summary>
    public double  KabulOraniYuzde        { get; init; } = double.NaN;
    /// <summary>Seçilen kazık emniyet kategorisi (Tablo 11).</summary>
    public KaziKategorisi Kategori         { get; init; }
    /// <summary>Saha/projede denenen zemin çeşidi sayısı.</summary>
    public int     ZeminCinsiSayisi       { get; init; }
    /// <summary>Kazık açılma düzlemi sayısı (ör. ayrı çevreler); Şekil 7’deki “aşama sayısı”.</summary>
    public int     KaziAsamasiSayisi      { get; init; }
    /// <summary>Kazık adedi ≤ 3 ise tüm kazıkların kabulü zorunluysa genelde <b>= kazık adedi</b>.</summary>
    public int     KabulEnAzAdet          { get; init; }

    /// <summary>
    /// Both lists start empty and have no setter, so they are never null and rows are added in
    /// place. Capacity-determination rows go here; acceptance rows go in Kabul.
    /// </summary>
    public List<DeneySatiri> KapasiteBelirleme { get; } = new();
    public List<DeneySatiri> Kabul             { get; } = new();

    public double ToplamCiviAdedi  { get; init; }

    /// <summary>
    /// NaN marks an unset count, which keeps it apart from a real zero. Test it with double.IsNaN,
    /// since NaN compares unequal even to itself.
    /// </summary>
    public double KabulDeneyiAdedi { get; init; } = double.NaN;

    public List<string> Notlar     { get; } = new();
}
