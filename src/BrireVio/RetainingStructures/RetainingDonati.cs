/*
 * Describes rebar quantity takeoff rows and the summary that collects them. Each row record
 * derives its display text from its own fields. Buttress main bars (group PAYANDA, location ANA or
 * ON_ANA, positive H and spacing) are labelled by count, 100·H/spacing rounded with ties to even
 * and at least 1: H=3, spacing 15 gives 20, and H=2.5, spacing 20 gives 12. All other rows are
 * labelled by diameter and spacing, and both label forms use invariant culture.
 */
using System;
using System.Collections.Generic;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Donatı pozu: metraj listesindeki tek satır.
/// </summary>
public sealed record RetainingDonatiPoz(
    int Poz,
    string Eleman,
    string Dogrultu,
    string Yuz,
    string Rol,
    int CapMm,
    double AralikCm,
    double AsSaglanan,
    double AsGerekli,
    double AsMin,
    bool Yeterli,
    string Denetim,
    bool Kullanici,
    double Boy,
    double KgPerM,
    // Bölgesel donatı (payanda) alanları.
    string Grup = "",
    string KonumKod = "",
    string KonumAd = "",
    double AsHesap = 0d,
    double Md = 0d,
    double Vd = 0d,
    double H = 0d,
    double D = 0d,
    string Kural = "",
    string Birim = "cm²/m",
    string Bilgi = "",
    double ZonAltM = double.NaN,
    double ZonUstM = double.NaN)
{
    /// <summary>Donatı grubunun haritadaki metni.</summary>
    public string GrupAd => RetainingDonati.GrupAdi(this.Grup);

    /// <summary>Eleman/Dogrultu/Yuz anahtarı.</summary>
    public string Anahtar => $"{this.Eleman}|{this.Dogrultu}|{this.Yuz}";

    /// <summary>Payanda gövde uzunlamasına donatısı mı.</summary>
    public bool PayandaAna =>
        this.Grup == "PAYANDA"
        && (this.KonumKod == "ANA" || this.KonumKod == "ON_ANA")
        && this.H > 0 && this.AralikCm > 0;

    /// <summary>Gövde uzunluğunda biriken çubuk adedi: H/aralık, yuvarlanmış.</summary>
    public int PayandaAdet => this.PayandaAna
        ? Math.Max(1, (int)Math.Round(100.0 * this.H / this.AralikCm))
        : 0;

    /// <summary>Şema etiketi.</summary>
    public string Etiket => this.PayandaAna
        ? FormattableString.Invariant($"P{this.Poz}  {this.PayandaAdet}Φ{this.CapMm}")
        : FormattableString.Invariant($"P{this.Poz}  Φ{this.CapMm}/{this.AralikCm:0.#}");
}

/// <summary>
/// Takeoff result holding concrete, blinding concrete, formwork and rebar weight totals, the row
/// list and free-text notes.
/// </summary>
public sealed record RetainingMetraj(
    double BetonM3,
    double GrobetonM3,
    double KalipM2,
    double DonatiKg,
    IReadOnlyList<RetainingDonatiPoz> Pozlar,
    IReadOnlyList<string> Notlar);
