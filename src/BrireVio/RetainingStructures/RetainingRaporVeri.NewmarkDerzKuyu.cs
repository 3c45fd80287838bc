/*
 * Fills a report's token dictionary and row tables for three retaining-wall sections: Newmark
 * permanent displacement, stone joint sliding and body crushing with the hatil summary, and
 * well-foundation shear and reinforcement. Each section method writes formatted strings into t
 * under "|...|" keys and lists of row dictionaries into tablolar under short table names. Each
 * also records a numbered check through Tahkik, giving Turkish and English titles, a pass flag
 * (null when the check is not evaluated) and a message picked per language by OrtakDil.Sec.
 * Disabled or absent sections still write dashes or empty tables so their tokens and tables
 * receive values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BrireVio.RetainingStructures;

public static partial class RetainingRaporVeri
{
private static void Newmark(
	Dictionary<string, string> t, RetainingWallAlternative wall,
	RetainingModuleSettings settings, RetainingRaporSecenek secenek,
	List<string> uyarilar)
{
	// When the option is off, the same fourteen tokens filled by the enabled path get a dash, and
	// check 70 is recorded with a null pass flag.
	if (!secenek.Newmark)
	{
		t["|d_nwDurum|"] = "Rapor seçeneğinden kapatıldı.";
		foreach (var token in new[] {
			"|d_nwKc|", "|d_nwKcKarakteristik|", "|d_nwKmax|", "|d_nwKh|",
			"|d_nwOran|", "|d_nwAmbraseys|", "|d_nwJibson|", "|d_nwTasarim|",
			"|d_nwKarakteristik|", "|d_nwIzin|", "|d_nwKullanim|",
			"|d_nwSonuc|", "|d_rEnBuyuk|", "|d_rAykiri|" })
		{
			t[token] = "—";
		}
		Tahkik(70, "Newmark kalıcı ötelenmesi", "Newmark permanent displacement", null,
			QuadeLin.Ortak.OrtakDil.Sec("rapor seçeneğinden kapatıldı", "disabled in the report options"));
		return;
	}

	// The tokens below are written even when the calculation is unsuccessful, from whatever values
	// the result carries.
	var sonuc = RetainingNewmark.Hesapla(wall, settings, true);
	t["|d_nwDurum|"] = sonuc.Basarili ? "Analiz edildi" : Bos(sonuc.Mesaj, "Yapılmadı");
	t["|d_nwKc|"] = S3(sonuc.Kc);
	t["|d_nwKcKarakteristik|"] = S3(sonuc.KcKarakteristik);
	t["|d_nwKmax|"] = S3(sonuc.Kmax);
	t["|d_nwKh|"] = S3(sonuc.KhTasarim);
	t["|d_nwOran|"] = S(sonuc.Oran, 2);
	t["|d_nwAmbraseys|"] = S(sonuc.AmbraseysMm, 1);
	t["|d_nwJibson|"] = S(sonuc.JibsonMm, 1);
	t["|d_nwTasarim|"] = S(sonuc.TasarimMm, 1);
	t["|d_nwKarakteristik|"] = S(sonuc.KarakteristikMm, 1);
	t["|d_nwIzin|"] = S(sonuc.IzinVerilenMm, 1);
	t["|d_nwKullanim|"] = S(sonuc.KullanimOrani, 2);
	// Passing here means a usage ratio of at most 1: for example, 0.85 gives Uygun(true) and 1.10
	// gives Uygun(false). An unsuccessful run shows a dash instead.
	t["|d_nwSonuc|"] = sonuc.Basarili ? Uygun(sonuc.KullanimOrani <= 1d) : "—";
	t["|d_rEnBuyuk|"] = S(sonuc.REnBuyuk, 2);
	t["|d_rAykiri|"] = sonuc.RAykiri
		? "EVET — seçilen r, 16.12.2.2 sınırını aşıyor"
		: "Hayır";
	// The r-limit warning is added whether or not the analysis succeeded, so a failed run can
	// produce two warnings.
	if (sonuc.RAykiri)
	{
		uyarilar.Add("Seçilen r katsayısı TBDY 16.12.2.2 sınırını aşıyor.");
	}
	if (!sonuc.Basarili)
	{
		uyarilar.Add($"Newmark: {sonuc.Mesaj}");
	}

	// An unsuccessful run records check 70 with a null pass flag and the result's message, and
	// stops before any pass or fail verdict.
	if (!sonuc.Basarili)
	{
		Tahkik(70, "Newmark kalıcı ötelenmesi", "Newmark permanent displacement", null,
			Bos(sonuc.Mesaj, "hesap yapılmadı"));
		return;
	}
	var deltaGecti = sonuc.KullanimOrani <= 1d;
	// The check passes only when the displacement is within the limit and r does not exceed
	// REnBuyuk. With a ratio of 0.6 and RAykiri false, it passes with the "r is valid" text. With
	// 0.6 and RAykiri true, it fails with the limit text that quotes REnBuyuk. With 1.2 and
	// RAykiri false, it fails with the "r must be reduced" text.
	var rGecti = deltaGecti && !sonuc.RAykiri;
	Tahkik(70, "Newmark kalıcı ötelenmesi", "Newmark permanent displacement", rGecti,
		$"δ = {S(sonuc.TasarimMm, 1)} mm {Kiyas(deltaGecti, "≤", ">")} {QuadeLin.Ortak.OrtakDil.Sec("izin", "allowable")} " +
		$"{S(sonuc.IzinVerilenMm, 1)} mm: " +
		$"{(deltaGecti
			? QuadeLin.Ortak.OrtakDil.Sec("kalıcı ötelenme izin verilen sınırın altındadır", "the permanent displacement is below the allowable limit")
			: QuadeLin.Ortak.OrtakDil.Sec("kalıcı ötelenme izin verilen sınırı AŞIYOR", "the permanent displacement EXCEEDS the allowable limit"))}; " +
		$"{(rGecti
			? QuadeLin.Ortak.OrtakDil.Sec($"seçilen r = {S(wall.R, 1)} katsayısı geçerlidir", $"the selected r = {S(wall.R, 1)} is valid")
			: sonuc.RAykiri
				? QuadeLin.Ortak.OrtakDil.Sec($"seçilen r = {S(wall.R, 1)} TBDY 16.12.2.2 sınırını (r ≤ {S(sonuc.REnBuyuk, 1)}) aşıyor — GEÇERLİ DEĞİLDİR", $"the selected r = {S(wall.R, 1)} exceeds the TBDY 16.12.2.2 limit (r ≤ {S(sonuc.REnBuyuk, 1)}) — NOT valid")
				: QuadeLin.Ortak.OrtakDil.Sec($"seçilen r = {S(wall.R, 1)} katsayısı GEÇERLİ DEĞİLDİR (r küçültülmeli)", $"the selected r = {S(wall.R, 1)} is NOT valid (r must be reduced)"))}");
}

private static void Derz(
	Dictionary<string, string> t,
	Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar,
	RetainingWallAlternative wall, IReadOnlyList<RetainingAnalysisResult> sonuclar,
	RetainingModuleSettings settings)
{
	// The governing case is the one with the lowest joint-shear ratio. First requires sonuclar to
	// hold at least one result.
	var kritik = sonuclar.OrderBy(x => x.JointShearRatio).First();
	t["|d_derzTanDelta|"] = S(wall.DerzTanDelta, 2);
	t["|d_derzKohezyon|"] = S(wall.DerzKohezyon, 2);
	// Ratios of 900 or more are shown as dashes for the depth and verdict, and they skip check 90.
	// The ratio itself is still printed through Oran.
	t["|d_derzDerinlik|"] = kritik.JointShearRatio >= 900d
		? "—" : S(kritik.JointShearDepth, 2);
	t["|d_derzOran|"] = Oran(kritik.JointShearRatio);
	// Unlike Newmark, this check passes when the ratio is at least 1: for example, 1.25 passes and
	// 0.80 fails.
	t["|d_derzSonuc|"] = kritik.JointShearRatio >= 900d
		? "—" : Uygun(kritik.JointShearRatio >= 1d);
	if (kritik.JointShearRatio < 900d)
	{
		Tahkik(90, "Taş derz (yatay düzlem) kayması",
			"Stone joint (horizontal plane) sliding",
			kritik.JointShearRatio >= 1d,
			$"{YonetenDurum(kritik.CaseName)}" +
			$"z = {S(kritik.JointShearDepth, 2)} m: " +
			$"{QuadeLin.Ortak.OrtakDil.Sec("oran", "ratio")} = {Oran(kritik.JointShearRatio)} " +
			$"{Kiyas(kritik.JointShearRatio >= 1d, "≥", "<")} 1,00");
	}

	var derz = new List<IReadOnlyDictionary<string, string>>();
	// A null profile produces an empty table, so d_dz is always assigned.
	foreach (var nokta in kritik.DerzProfil ?? Array.Empty<RetainingDerzNokta>())
	{
		derz.Add(new Dictionary<string, string>(StringComparer.Ordinal)
		{
			["|*d_dz_z|"] = S(nokta.Z, 2),
			["|*d_dz_oran|"] = Oran(nokta.Oran)
		});
	}
	tablolar["d_dz"] = derz;

	// Levels are computed only when the wall has a hatil. Otherwise an empty list still goes to
	// Ozet, together with the cut positions derived from the lengths returned by Boylar for the
	// settings' DilatasyonAraligiM.
	var hatil = wall.HatilVar
		? RetainingHatil.Seviyeler(wall)
		: new List<HatilSeviyesi>();
	t["|d_hatilVar|"] = wall.HatilVar ? "Var" : "Yok";
	t["|d_hatilAralik|"] = wall.HatilVar ? S(wall.HatilAralikM, 2) : "—";
	t["|d_hatilAdet|"] = wall.HatilVar ? hatil.Count.ToString() : "—";
	var hatilBoylar = RetainingAno.Boylar(wall, settings.DilatasyonAraligiM);
	t["|d_hatilNot|"] = RetainingHatil.Ozet(hatil, RetainingHatil.KesmeYerleri(hatilBoylar));

	// Among results that have crushing data, cases where eccentricity governs come first, then the
	// highest crushing ratio. For example, (false, 0.9) and (true, 0.3) select the second. If no
	// result has crushing data, the value is null and the crushing tokens show dashes.
	var ezilme = sonuclar
		.Where(x => x.TasEzilme != null)
		.OrderByDescending(x => x.TasEzilme.EksantrisiteYonetir)
		.ThenByDescending(x => x.TasEzilme.EzilmeOrani)
		.FirstOrDefault();
	// A strength of 1e-9 or less is reported as 80 with a "(varsayılan)" label.
	t["|d_yigmaFd|"] = wall.YigmaBasincDayanimi > 1e-9
		? S(wall.YigmaBasincDayanimi, 2)
		: S(80d, 2) + " (varsayılan)";
	t["|d_ezilmeSigma|"] = ezilme?.TasEzilme == null
		? "—" : S(ezilme.TasEzilme.EnBuyukSigmaTonM2, 2);
	t["|d_ezilmeKot|"] = ezilme?.TasEzilme == null
		? "—" : S(ezilme.TasEzilme.EnBuyukSigmaKotuM, 2);
	t["|d_ezilmeOran|"] = ezilme?.TasEzilme == null
		? "—" : Oran(ezilme.TasEzilme.EzilmeOrani);
	// When eccentricity governs, the exceedance text replaces the ratio verdict even if the ratio
	// is at most 1.
	t["|d_ezilmeSonuc|"] = ezilme?.TasEzilme == null
		? "—" : ezilme.TasEzilme.EksantrisiteYonetir
			? "DERZDE EKSANTRİSİTE AŞIMI"
			: Uygun(ezilme.TasEzilme.EzilmeOrani <= 1d);
	t["|d_ezilmeNot|"] = ezilme?.TasEzilme?.Gerekce ?? string.Empty;
	if (ezilme?.TasEzilme != null)
	{
		var ez = ezilme.TasEzilme;
		// Passing requires both that eccentricity does not govern and that the crushing ratio is
		// at most 1.
		var ezGecti = !ez.EksantrisiteYonetir && ez.EzilmeOrani <= 1d;
		Tahkik(91, "Taş gövde ezilmesi", "Stone body crushing", ezGecti,
			YonetenDurum(ezilme.CaseName) +
			(ez.EksantrisiteYonetir
				? QuadeLin.Ortak.OrtakDil.Sec("derzde eksantrisite aşımı", "eccentricity exceeded at the joint")
				: $"σmax = {S(ez.EnBuyukSigmaTonM2, 2)} t/m² (z = {S(ez.EnBuyukSigmaKotuM, 2)} m), " +
				  $"σ/fd = {Oran(ez.EzilmeOrani)} {Kiyas(ez.EzilmeOrani <= 1d, "≤", ">")} 1,00") +
			QuadeLin.Ortak.OrtakDil.Sec(". f_d çarpansız yüklerle karşılaştırılan ofis değeridir; EC6 Denk. 6.4 etkin genişliği ve AASHTO e-sınırı karma kullanılmıştır", ". f_d is the office value compared with unfactored loads; the EC6 Eq. 6.4 effective width and the AASHTO e-limit are used in combination"));
	}
	// The kh·W sentence is appended only for stone walls, and only when the note does not already
	// contain "kh·W_üst", so it is never added twice. Its wording follows AtaletKhWDahil.
	if (ezilme?.TasEzilme != null
		&& wall.WallType == RetainingWallType.Stone
		&& !t["|d_ezilmeNot|"].Contains("kh·W_üst", StringComparison.Ordinal))
	{
		t["|d_ezilmeNot|"] += settings.AtaletKhWDahil
			? "  Depremli durumda duvar ataleti kh·W_üst gövde iç kuvvetlerine " +
			  "ve derz kaymasına KATILMIŞTIR (Ayarlar: kh·W dahil)."
			: "  Depremli durumda duvar ataleti kh·W_üst gövde iç kuvvetlerine " +
			  "ve derz kaymasına KATILMAMIŞTIR (Ayarlar: kh·W hariç — varsayılan).";
	}

	var profil = new List<IReadOnlyDictionary<string, string>>();
	// The section-profile table comes from the same governing crushing case, and it is empty when
	// there is none.
	foreach (var nokta in ezilme?.TasGovdeProfil ?? Array.Empty<TasKesitNokta>())
	{
		profil.Add(new Dictionary<string, string>(StringComparer.Ordinal)
		{
			["|*d_gk_z|"] = S(nokta.DerinlikM, 2),
			["|*d_gk_b|"] = S(nokta.GenislikM, 2),
			["|*d_gk_n|"] = S(nokta.NormalTonM, 2),
			["|*d_gk_v|"] = S(nokta.KesmeTonM, 2),
			["|*d_gk_m|"] = S(nokta.MomentTonM, 2),
			["|*d_gk_e|"] = S(nokta.EksantrisiteM, 2),
			["|*d_gk_smaks|"] = S(nokta.SigmaMaksTonM2, 2),
			["|*d_gk_cekme|"] = nokta.CekmeVar ? "VAR" : "—"
		});
	}
	tablolar["d_gk"] = profil;
}

private static void KuyuTemelBolum(
	Dictionary<string, string> t,
	Dictionary<string, IReadOnlyList<IReadOnlyDictionary<string, string>>> tablolar,
	RetainingWallAlternative wall, RetainingModuleSettings settings,
	IReadOnlyList<RetainingAnalysisResult> sonuclar)
{
	// Only the KuyuTemel template counts as a well foundation.
	var kuyu = wall.Template == RetainingTemplate.KuyuTemel;
	t["|d_kuyuVar|"] = kuyu ? "Var" : "Yok";
	// Both tables are reset to empty first, so they exist after either early return.
	tablolar["d_kt"] = Array.Empty<IReadOnlyDictionary<string, string>>();
	tablolar["d_ktd"] = Array.Empty<IReadOnlyDictionary<string, string>>();
	if (!kuyu)
	{
		foreach (var token in new[] { "|d_kuyuSeviyeAdet|", "|d_kuyuBt|", "|d_kuyuHt|", "|d_kuyuH|", "|d_kuyuR|", "|d_kuyuUstYuk|", "|d_kuyuPasifTavan|", "|d_kuyuKesmeSonuc|" })
		{
			t[token] = "—";
		}
		return;
	}

	var seviyeler = wall.KuyuSeviyeleri;
	t["|d_kuyuSeviyeAdet|"] = seviyeler.Count.ToString();
	t["|d_kuyuBt|"] = S(wall.KuyuTemelGenisligi, 2);
	t["|d_kuyuHt|"] = S(wall.KuyuTemelYuksekligi, 2);
	t["|d_kuyuH|"] = S(RetainingKuyuTemel.ToplamYukseklik(wall.KuyuTemelYuksekligi, seviyeler), 2);
	// R is shown with a floor of 1: for example, R = 0.5 is reported as 1.
	t["|d_kuyuR|"] = S(Math.Max(1d, wall.R), 2);
	// The top load uses culture-invariant formatting with two decimals. It is shown only when
	// KuyuUstYuku is non-null and Var is true.
	t["|d_kuyuUstYuk|"] = wall.KuyuUstYuku is { Var: true }
		? FormattableString.Invariant($"N={wall.KuyuUstYuku.NTonM:0.00} t/m (e={wall.KuyuUstYuku.EksantrisiteM:0.00} m) · H={wall.KuyuUstYuku.HTonM:0.00} t/m · M={wall.KuyuUstYuku.MTonM:0.00} t·m/m")
		: "Girilmedi — eleman yalnız dayanma elemanı olarak çözüldü.";
	t["|d_kuyuPasifTavan|"] = wall.KuyuPasifTavan
		? "Uygulanıyor — pasif itki toplam aktif itkiyi aşamaz (eleman öne öteleyemez; bitişik yapı oturur)."
		: "KAPALI — pasif itki sınırlanmadan kullanıldı.";

	// Level verdicts are taken from the first result that has any levels, and the other results'
	// levels are ignored. Without any, only the shear summary gets a dash and both tables stay
	// empty.
	var hukumler = sonuclar.FirstOrDefault(x => x.KuyuSeviyeleri is { Count: > 0 })?.KuyuSeviyeleri;
	if (hukumler == null || hukumler.Count == 0)
	{
		t["|d_kuyuKesmeSonuc|"] = "—";
		return;
	}

	var rowsKt = new List<IReadOnlyDictionary<string, string>>();
	foreach (var h in hukumler)
	{
		rowsKt.Add(new Dictionary<string, string>(StringComparer.Ordinal)
		{
			["|*d_kt_yer|"] = h.Yer,
			["|*d_kt_kalinlik|"] = S(h.KalinlikM, 2),
			["|*d_kt_d|"] = S(h.Kesme.dM, 2),
			["|*d_kt_vs|"] = S(h.Ankrajli.VsTon, 2),
			["|*d_kt_ms|"] = S(h.Ankrajli.MsTonM, 2),
			["|*d_kt_vd|"] = S(h.Ankrajli.VdTon, 2),
			["|*d_kt_md|"] = S(h.Ankrajli.MdTonM, 2),
			["|*d_kt_vt|"] = S(h.VtTasarimTon, 2),
			["|*d_kt_mt|"] = S(h.MtTasarimTonM, 2),
			["|*d_kt_belirleyen|"] = h.BelirleyiciDurum,
			["|*d_kt_vcr|"] = S(h.Kesme.VcrTon, 2),
			["|*d_kt_vc|"] = S(h.Kesme.VcTon, 2),
			["|*d_kt_sonuc|"] = Uygun(h.Kesme.Yeterli),
			["|*d_kt_not|"] = (h.Kesme.Gerekce + " " + h.Gerekce).Trim()
		});
	}
	tablolar["d_kt"] = rowsKt;

	// Check 83 passes only when no level is inadequate. For example, 4 levels with 1 inadequate
	// fails with the message that 1 level is short.
	var yetersiz = hukumler.Count(x => !x.Kesme.Yeterli);
	Tahkik(83, "Kuyu temel kesme", "Well foundation shear", yetersiz == 0,
		yetersiz == 0
			? QuadeLin.Ortak.OrtakDil.Sec($"{hukumler.Count} kademenin hepsinde Vc > Vd (etriye katkısı sayılmadan)", $"Vc > Vd at all {hukumler.Count} levels (no stirrup contribution)")
			: QuadeLin.Ortak.OrtakDil.Sec($"{yetersiz} kademede kesme yetersiz", $"shear inadequate at {yetersiz} levels"));
	t["|d_kuyuKesmeSonuc|"] = yetersiz == 0
		? "Bütün kademelerde kesme yeterli (Vc > Vd; etriye katkısı sayılmadan)."
		: $"{yetersiz} kademede KESME YETERSİZ — etriye katkısı kuyu temelde " +
		  "sayılmaz, kalınlık artırılmalıdır.";

	var rowsKtd = new List<IReadOnlyDictionary<string, string>>();
	// Reinforcement rows come from Donati for the same levels. A design moment of 1e-9 or less is
	// shown as a dash.
	foreach (var s in RetainingKuyuTemel.Donati(hukumler, settings))
	{
		rowsKtd.Add(new Dictionary<string, string>(StringComparer.Ordinal)
		{
			["|*d_ktd_yer|"] = s.Yer,
			["|*d_ktd_aile|"] = s.Aile,
			["|*d_ktd_md|"] = s.MdTonM > 1e-9 ? S(s.MdTonM, 2) : "—",
			["|*d_ktd_b|"] = S(s.BM, 2),
			["|*d_ktd_d|"] = S(s.DM, 2),
			["|*d_ktd_as|"] = S(s.AsGerekliCm2, 2),
			["|*d_ktd_asmin|"] = S(s.AsMinCm2, 2),
			["|*d_ktd_donati|"] = s.Donati,
			["|*d_ktd_not|"] = s.Gerekce
		});
	}
	tablolar["d_ktd"] = rowsKtd;
}

/// <summary>
/// Returns the first anchor row whose No matches, or null when none does.
/// </summary>
private static RetainingAnkrajSirasi? AnkrajSira(RetainingWallAlternative wall, int no)
{
	return wall.Ankrajlar.FirstOrDefault(a => a.No == no);
}

/// <summary>
/// Builds the anchor steel text in three tiers. A positive strand count whose diameter has a
/// positive strand area gives count×diameter followed by the stored area. Otherwise a positive
/// stored area is shown alone, and in every other case the text is a dash. An unknown anchor number
/// also yields a dash.
/// </summary>
private static string AnkrajHalatMetni(RetainingWallAlternative wall, int no)
{
	var sira = AnkrajSira(wall, no);
	if (sira == null)
	{
		return "—";
	}
	if (sira.HalatAdedi > 0 && RetainingAnkraj.HalatAlaniCm2(sira.HalatCapi) > 0d)
	{
		return $"{sira.HalatAdedi}×{sira.HalatCapi} (As = " +
			$"{S(sira.CelikAlaniCm2, 2)} cm²)";
	}
	return sira.CelikAlaniCm2 > 0d
		? $"As = {S(sira.CelikAlaniCm2, 2)} cm²"
		: "—";
}
}
