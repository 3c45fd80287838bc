using System.Collections.Generic;

namespace BrireVio.RetainingStructures;

/// <summary>
/// Ratio defaults of 999 exceed any usual threshold, so a ratio that was never computed still
/// passes a "&gt;= limit" test. NaN defaults mark breakdowns that were not computed, and any
/// comparison with NaN is false.
/// </summary>
public sealed record RetainingAnalysisResult(
 string CaseName,
 double WallArea,
 double WallWeight,
 double Ka,
 double Kp,
 double ActiveForce,
 double DynamicForce,
 double WaterForce,
 double PassiveForce,
 double HorizontalDemand,
 double VerticalResultant,
 double OverturningMoment,
 double ResistingMoment,
 double OverturningRatio,
 double SlidingResistance,
 double SlidingRatio,
 double ResultantFromToe,
 double Eccentricity,
 double QAverage,
 double QMax,
 double QMin,
 double EffectiveBaseWidth,
 double BearingDesignResistance,
 double BearingUtilization,
 double TensionCrackDepth,
 bool HasTensionZone,
 string GoverningMessage,
 double FrontWaterForce = 0,
 double UpliftForce = 0,
 double VerticalNet = 0,
 double SurchargeForce = 0,
 string Bilanco = "",
 double JointShearRatio = 999,
 double JointShearDepth = 0,
 IReadOnlyList<RetainingKuvvetOku>? KuvvetOklari = null,
 IReadOnlyList<RetainingDerzNokta>? DerzProfil = null,
 double GabionKaymaOrani = 999,
 double GabionDevrilmeOrani = 999,
 IReadOnlyList<RetainingGabionSira>? GabionSiralari = null,
 double ZeminAgirligi = 0,
 double BurunZeminAgirligi = 0,
 IReadOnlyList<TasKesitNokta>? TasGovdeProfil = null,
 TasKesitSonucu? TasEzilme = null,
 IReadOnlyList<AnkrajHukmu>? AnkrajHukumleri = null,
 IReadOnlyList<KranzSonuc>? KranzSatirlari = null,
 IReadOnlyList<KuyuSeviyeHukmu>? KuyuSeviyeleri = null,
 RetainingTasimaAyrinti? TasimaAyrinti = null,
 double MinimumTabanKuvvet = 0,
 string? DurmaNedeni = null,
 bool CuEksik = false,
 bool CuEsitCKullanildi = false,
 double ItkiDuseyBileseni = 0,
 double UpliftTopuk = 0,
 double UpliftBurun = 0,
 double CatlakSuyuKuvveti = 0,
 double CatlakSuyuDerinligi = 0,
 double DinamikSuKuvveti = 0,
 double DinamikSuYuksekligi = 0,
 double StatikTabanKuvveti = 0,
 // Taşıma eğiklik ayrıntısı. Geri uyumlu varsayılanlar.
 double TasimaEgiklikN = double.NaN,
 double TasimaEgiklikT = double.NaN,
 // Kayma direnci ayrışımı. Geri uyumlu varsayılanlar.
 double KaymaPasifKatki = double.NaN,
 double KaymaTabanDirenci = double.NaN,
 // Taşıma denetlenen tabanın arayüz malzemesi metni.
 string TabanArayuzuMetni = "")
{
 // An empty reason counts as no stop, the same as null. GovdeAgirligi subtracts ZeminAgirligi, so
 // WallWeight is expected to include the soil weight already. BearingOk lets QMin go down to
 // -1e-6, so rounding noise near zero is not read as base tension.
 public bool Durdu => !string.IsNullOrEmpty(DurmaNedeni);
 /// <summary>Gövde kendi ağırlığı (zemin ağırlığı ayrıştırılmış).</summary>
 public double GovdeAgirligi => WallWeight - ZeminAgirligi;

 /// <summary>Devrilme oranı ≥ gamma ise OK.</summary>
 public bool OverturningOk(double gamma) => OverturningRatio >= gamma;

 /// <summary>Kayma oranı ≥ 1.0 ise OK.</summary>
 public bool SlidingOk => SlidingRatio >= 1.0;

 /// <summary>Taşıma oranı ≤ 1.0 ise ve tabanda çekme yoksa OK.</summary>
 public bool BearingOk => BearingUtilization <= 1.0 && QMin >= -1e-6;

 /// <summary>
 /// Ankraj hükmü: ankraj yoksa null; aktif ankrajların kullanım oranı ≤ 1, hepsinin serbest boyu
 /// yeterli ve gövde sıyrılması başarısız değilse true.
 /// </summary>
 public bool? AnkrajUygun => AnkrajHukumleri is null || AnkrajHukumleri.Count == 0
     ? null
     : AnkrajHukumleri.All(h => (!h.Aktif || h.AktifUygun) && h.Uygun && h.GovdeSiyrilmaYeterli != false);

 /// <summary>En az bir Kranz bloğu çözüldüyse true.</summary>
 public bool KranzCozuldu => KranzSatirlari?.Any(k => k.Cozuldu) == true;
}
