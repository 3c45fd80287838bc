using System.Collections.Generic;

namespace Renvefen.Core;

/// <summary>
/// Bir deneyin yerinde <b>Kazık No</b>, <b>Zemin Birimi</b> ve Tablo 12’de (1) satırı kapsar.
/// (Çok zemin birimli Tablo 12 için birden fazla <seealso cref="DeneySatiri"/> düşünün.)
/// </summary>
public sealed class DeneySatiri
{
    /// <summary>Sıra No (formun “Kazık No / Zemin Birimi” sütunu bloğu).</summary>
    public int    SiraNo             { get; init; }
    /// <summary>Zemin birimi (ör. “Kil”, “Jips”).</summary>
    public string ZeminBirimi        { get; init; } = string.Empty;
    /// <summary>Deneyde varılan maksimum kontrol kuvveti <c>Td,maks</c> [kN].</summary>
    public double TdMaksKn           { get; init; }
    /// <summary>
    /// Testte gerçekten uygulanan <b>maksimum</b> deney yükü [kN] (ör. Td,maks ≥ Rtk×0.87 hedeflenirken
    /// Kapasite Belirleme Deneyi’nde yükleme hedefe göre biraz <b>fazla</b> aşılabiliyor); Tablo 12 “Maksimum Test Yükü” satırına karşılık gelir.
    /// </summary>
    public double TestYukuKn         { get; init; }
    /// <summary>
    /// <c>τ<sub>bd</sub> = Td,maks × 1000 / {π D L}</c> [kPa] — DIN 4014 (57) Duvar sürtünmesi eşdeğeri (’ani/dinamik yük durumu).
    /// </summary>
    public double TauBdKpa           { get; init; }
    /// <summary>Fiili kök/temas uzunluğu <c>L</c> [m] (çubuk/’kayıt zemini’ olmadıysa <c>NaN</c>).</summary>
    public double KokBoyuM           { get; init; } = double.NaN;
    /// <summary>
    /// Rapordaki <c>Rtk</c> [kN].
    /// </summary>
    public double RtkKn              { get; init; } = double.NaN;
    /// <summary>
    /// <b>Madde 6.14.3</b>: <c>Td,maks × 1000 / ((A_çevre+A_b)×fck)</c> [kN] veya <c>NaN</c>.
    /// </summary>
    public double YapisalSinirKn     { get; init; } = double.NaN;
    /// <summary>Yapısal statik sınır hesaplanamıyorsa <c>true</c> — aksi halde test yükü bu sınırı aşmamalı.</summary>
    public bool   YapisalYeterli     => !double.IsFinite(YapisalSinirKn) || TestYukuKn <= YapisalSinirKn + 1e-9;
    /// <summary>
    /// Defaults to NaN when no required area is known. YapisalYeterli does not read it: the
    /// structural check compares only TestYukuKn with YapisalSinirKn, so a NaN here neither passes
    /// nor fails a row. Any comparison with NaN is false, so check double.IsNaN before using it.
    /// </summary>
    public double GerekliAsMm2       { get; init; } = double.NaN;
    /// <summary>Madde 6.14.2 d3: <c>δt,d3,maksimum − L/300</c> [mm].</summary>
    public double DeltaNMinMm         { get; init; } = double.NaN;
    /// <summary>
    /// Created empty with the row and has no setter, so stages are added to this list rather than
    /// assigned as a new one. Stages keep the order they are added in. Devir and No are set on each
    /// stage and are not taken from its list position.
    /// </summary>
    public List<YuklemeKademesi> Cizelge { get; } = new();
}

/// <summary>
/// Tablo 12 kademe satırı: <b>“Yük (ton)”</b> sütunu.
/// </summary>
public sealed class YuklemeKademesi
{
    /// <summary>Formdaki “Devir No” (1…n).</summary>
    public int    Devir        { get; init; }
    /// <summary>Kademe sıra numarası (1…m).</summary>
    public int    No            { get; init; }
    /// <summary>Yük <b>[kN]</b>.</summary>
    public double YukKn          { get; init; }
    /// <summary>Bu deneyde referans alınan <c>Td,maks</c> [kN]: 1,00 ⇔ maksimum deney yüküne denk.</summary>
    public double Oran            { get; init; }
    /// <summary>Bu kademede bekleme [dk].</summary>
    public double BeklemeDk       { get; init; }
    /// <summary><see langword="true"/> ise kademe «Bosaltma …» ile başlar (genel Madde 6.14.2b kademelendirme).</summary>
    public bool   Bosaltma        { get; init; }
}
