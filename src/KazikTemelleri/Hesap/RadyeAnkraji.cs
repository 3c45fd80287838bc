namespace KazikTemelleri.Hesap;
using System;
using System.Collections.Generic;
using KazikTemelleri.Proje;

/// <summary>
/// Radye ankrajı seçilmişse kazık donatısının radye içinde kalan kanca geometrisi:
/// büküm açısı, iç büküm çapı, yay, kuyruk ve radye içi düz boy.
/// </summary>
public sealed class RadyeAnkrajGeometrisi
{
    /// <summary>Kazıkta ankraja katılan donatı var mı (çubuk adedi ≥ 1, çap &gt; 0)?</summary>
    public bool Var { get; init; }
    public AnkrajCozumu Ankraj { get; init; } = AnkrajCozumu.Yok;
    /// <summary>Seçili çözüm kanca tipi mi (Kanca90/Kanca180) ve radye kalınlığı var mı.</summary>
    public bool Kanca { get; init; }
    public double RadyeKalinlikCm { get; init; }
    /// <summary>Radye içinde kırılan derinlik (cm), 0 ile radye kalınlığı arasında sınırlanır.</summary>
    public double KirilmaDerinligiCm { get; init; }
    /// <summary>Kırılma derinliğini belirleyen kaynak.</summary>
    public string KirilmaYoneten { get; init; } = "";
    /// <summary>Büküm açısı (derece): 90 veya 180.</summary>
    public double BukumAcisiDerece { get; init; }
    /// <summary>İç büküm çapı (mm) = büküm çapı katı × φ.</summary>
    public double IcBukumCapiMm { get; init; }
    /// <summary>Yay yarıçapı (cm) = iç büküm çapı/2 + φ/2.</summary>
    public double YayYaricapiCm { get; init; }
    /// <summary>Radyenin içinde kalan düz boy (cm) = kalınlık − kırılma (kancada ayrıca − yay yarıçapı).</summary>
    public double RadyeIciDuzCm { get; init; }
    /// <summary>Büküm bölgesi yay boyu (cm) = yay yarıçapı × büküm açısı (rad).</summary>
    public double YayCm { get; init; }
    /// <summary>Kanca kuyruğu (cm) = 12φ (90°) / max(6.5, 4φ) (180°).</summary>
    public double KuyrukCm { get; init; }
    /// <summary>Kazık donatısının alt paspayı (cm).</summary>
    public double AltPaspayiCm { get; init; }
    /// <summary>(m) = max(0, kalınlık − kırılma)/100.</summary>
    public double MevcutDuzBoyM => Math.Max(0, RadyeKalinlikCm - KirilmaDerinligiCm) / 100.0;
    /// <summary>Kazık üstünde radyeye giren boy (cm) = radye içi düz + yay + kuyruk.</summary>
    public double KazikUstuCm => RadyeIciDuzCm + YayCm + KuyrukCm;
    /// <summary>
    /// This always equals KazikUstuCm.
    /// </summary>
    public double AcilimCm => KazikUstuCm;

    /// <summary>Kazık net boyu (m) = <c>max(0, kazık boyu − alt paspayı) + KazikUstuCm</c>.</summary>
    public double NetBoyM(double kazikBoyM) => Math.Max(0, kazikBoyM - AltPaspayiCm / 100.0) + KazikUstuCm / 100.0;

    /// <summary>Kazık net boyu (m): poz boyu kazık boyuna ulaşıyorsa kazık boyu − alt paspayı, değilse poz boyu;
    /// üzerine <c>KazikUstuCm</c> eklenir.</summary>
    public double NetBoyM(double pozBoyM, double kazikBoyM) =>
        (pozBoyM >= kazikBoyM - 1e-9 ? Math.Max(0, kazikBoyM - AltPaspayiCm / 100.0) : Math.Max(0, pozBoyM)) + KazikUstuCm / 100.0;

    public static RadyeAnkrajGeometrisi Kur(KazikProjeModeli m)
    {
        var (kd, kyon) = m.Ayarlar.KancaKirilmaDerinligi();
        return Kur(m.Kazik, m.RadyeKalinlikM, m.Ayarlar.Ankraj, kd, kyon);
    }

    public static RadyeAnkrajGeometrisi Kur(
        KazikTemelleri.Domain.KazikTanimi kazik, double radyeKalinlikM, AnkrajCozumu ankraj,
        double kirilmaDerinligiCm, string kirilmaYoneten = "")
    {
        var d = kazik.Donati;
        double cap = d.CubukCapiMm, radyeCm = Math.Max(0, radyeKalinlikM) * 100.0;
        // Clamping keeps the break inside the slab, so the depth left above it is never negative.
        // A zero or negative slab thickness gives 0 for both.
        double kirilma = Math.Clamp(kirilmaDerinligiCm, 0, radyeCm), ic = radyeCm - kirilma;
        bool kancali = (ankraj == AnkrajCozumu.Kanca90 || ankraj == AnkrajCozumu.Kanca180);
        bool var = d.Var && d.CubukAdedi >= 1 && cap > 1e-9;
        // A hook needs a real bar, a hook option and a positive slab thickness; otherwise the
        // result is straight-only.
        bool kanca = var && kancali && radyeCm > 1e-9;
        // The straight length starts at the full depth above the break, so a straight anchor keeps
        // it all and bend, arc and tail stay 0.
        double bukum = 0, icCap = 0, yayR = 0, yay = 0, kalanIc = ic, kuyruk = 0;
        if (kanca)
        {
            bukum = (ankraj == AnkrajCozumu.Kanca180) ? 180 : 90;
            icCap = KancaAcilimi.IcBukumCapiCapKati(cap) * cap;
            // Bend radius runs to the bar centreline, half the inner diameter plus half the bar,
            // with /20 turning a mm diameter into a cm radius. An 80 mm inner diameter with φ 20
            // mm gives 4 + 1 = 5 cm.
            yayR = icCap / 20.0 + cap / 20.0;
            // Arc length is the angle in radians times the radius: 90° at 5 cm gives 7.85 cm.
            yay = bukum * Math.PI / 180.0 * yayR;
            // Tail in cm. A 180° hook takes 4φ but not under 6.5 cm: φ 12 gives 4.8, so 6.5; φ 20
            // gives 8. A 90° hook takes 12φ: φ 20 gives 24.
            kuyruk = (ankraj == AnkrajCozumu.Kanca180) ? Math.Max(6.5, 4.0 * cap / 10.0) : (12.0 * cap / 10.0);
            // The bend radius takes up part of the depth above the break, so the straight part
            // shrinks by it and stops at zero.
            kalanIc = Math.Max(0, ic - yayR);
        }
        // With no bar, the straight length inside the slab is forced to 0, so KazikUstuCm is 0
        // too.
        return new RadyeAnkrajGeometrisi
        {
            Var = var, Ankraj = ankraj, Kanca = var && kancali && radyeCm > 1e-9, RadyeKalinlikCm = radyeCm, KirilmaDerinligiCm = kirilma,
            KirilmaYoneten = kirilmaYoneten, BukumAcisiDerece = bukum, IcBukumCapiMm = icCap, YayYaricapiCm = yayR,
            RadyeIciDuzCm = var ? kalanIc : 0, YayCm = yay, KuyrukCm = kuyruk, AltPaspayiCm = Math.Max(0, d.PaspayiCm)
        };
    }
}

/// <summary>
/// Kaya soketi: tek eksenli basınç dayanımından (σc, MPa) çevre sürtünmesi ve uç direnci,
/// RQD'ye bağlı kütle azaltması ve kısa soketlerde uç direnci payı.
/// </summary>
public static class KayaSoketi
{
    /// <summary>Kaya soketi çevre sürtünmesi (kPa) = 1000 · 0.2·√σc · kütle azaltması (σc MPa).</summary>
    public static (double qs, string not) Ceper(KazikTemelleri.Domain.ZeminTabakasi t, double betonFckMpa)
    {
        double fcm = Fcm(t, betonFckMpa, out bool betondanKirpili);
        // With no σc, friction is zero and only a note is returned.
        if (fcm <= 1e-9) return (0.0, "Veri yoksa bağlayıcı soket etüdü bilerek burada çalışmaz.");
        // With σc in MPa, 0.2·√σc is MPa. The ×1000 makes kPa, so σc 25 gives 1000 kPa before
        // reduction.
        double birim = 0.2 * Math.Sqrt(fcm);
        // Passing false leaves out the RQD band and the sensitivity text. These are only added for
        // end bearing.
        double azaltma = KutleAzaltmasi(t, out string kaynak, false);
        double alt = 1000.0 * birim * azaltma;
        string ek = betondanKirpili ? "σc beton fck değerinden büyük — fck ile sınırlandı; " : "";
        return (alt, $"Ceper sürtünmesi qs=0.2·√σc·azaltma, σc={fcm:F2} MPa; " + ek + kaynak + " (kaya soketi çevre).");
    }

    /// <summary>Kaya soketi uç direnci (kPa) = 2500 · σc · kütle azaltması (σc MPa).</summary>
    public static (double qb, string not) Uc(KazikTemelleri.Domain.ZeminTabakasi t, double betonFckMpa)
    {
        double fcm = Fcm(t, betonFckMpa, out bool kirpili);
        if (fcm <= 1e-9) return (0.0, "Uç: veri yoksa bağlayıcı soket etüdü çalışmaz.");
        double azaltma = KutleAzaltmasi(t, out string kaynak, true);
        // σc 10 MPa at factor 0.45 gives 2500·10·0.45 = 11250 kPa.
        double alt = 2500.0 * fcm * azaltma;
        string ek = kirpili ? "σc beton fck değerinden büyük — fck ile sınırlandı; " : "";
        return (alt, $"Uç direnci qb=2500·σc·azaltma, σc={fcm:F2} MPa; " + ek + kaynak + " (kaya soketi uç).");
    }

    /// <summary>Kısa soketlerde uç direncine uygulanan çarpan; soket L/D sınırın altındaysa
    /// ayarlardaki kısa soket uç çarpanı, değilse 1.</summary>
    public static double UcPayi(double soketLD, HesapAyarlari ayarlar, out string not)
    {
        // The factor is 1 when no limit is set, when L/D is at or above the limit, or when the
        // factor is 1 or more. It can only reduce end bearing.
        if (ayarlar.KisaSoketLDSiniri <= 1e-9 || soketLD >= ayarlar.KisaSoketLDSiniri - 1e-9 || ayarlar.KisaSoketUcCarpani >= 0.999999999)
        {
            not = $"Soket L/D={soketLD:F2} ≥ sınır {ayarlar.KisaSoketLDSiniri:F1}: uç tam.";
            return 1.0;
        }
        not = $"Kısa soket: L/D={soketLD:F2} < sınır {ayarlar.KisaSoketLDSiniri:F1} → uç direnci ×{ayarlar.KisaSoketUcCarpani:F2} alınır"
              + " (kısa soket uç payı).";
        return ayarlar.KisaSoketUcCarpani;
    }

    /// <summary>Tabakanın σc değeri (MPa, qu/1000); beton fck'sından büyükse fck ile sınırlanır.</summary>
    private static double Fcm(KazikTemelleri.Domain.ZeminTabakasi tabaka, double betonFckMpa, out bool kirpildi)
    {
        double sigmaC = tabaka.QurKpa / 1000.0;
        kirpildi = false;
        if (sigmaC <= 1e-9) return 0.0;
        // σc is capped only when a positive fck is given.
        if (betonFckMpa > 1e-9 && betonFckMpa < sigmaC) { kirpildi = true; return betonFckMpa; }
        return sigmaC;
    }

    /// <summary>RQD (%) ile kaya kütlesi azaltma katsayısı; tablo arasında doğrusal enterpolasyon.</summary>
    public static double KutleAzaltmasi(double rqdYuzde)
    {
        // Interpolation stops at the first point not below r. RQD 60 gives 0.45 + 0.25·10/25 =
        // 0.55. RQD 0–10 stays at 0.15.
        double r = Math.Clamp(rqdYuzde, 0, 100);
        var tablo = new[] { (0.0, 0.15), (10.0, 0.15), (25.0, 0.25), (50.0, 0.45), (75.0, 0.70), (90.0, 1.00), (100.0, 1.00) };
        for (var i = 1; i < tablo.Length; i++)
            if (!(r > tablo[i].Item1)) { var onceki = tablo[i - 1]; var sonraki = tablo[i]; return sonraki.Item1 - onceki.Item1 <= 1e-12 ? sonraki.Item2 : onceki.Item2 + (sonraki.Item2 - onceki.Item2) * (r - onceki.Item1) / (sonraki.Item1 - onceki.Item1); }
        return 1.0;
    }

    /// <summary>Kaya uç/çevre değerlerini RQD'ye göre kütle-azaltır; açıklamayı <paramref name="azaltmaKaynak"/>'a yazar.</summary>
    private static double KutleAzaltmasi(KazikTemelleri.Domain.ZeminTabakasi t, out string azaltmaKaynak, bool uc = true)
    {
        // With no RQD there is no reduction: the factor is 1, not the table's 0.15.
        if (t.Rqd <= 1e-9) { azaltmaKaynak = "RQD yok: kutle azaltmasi uygulanmadi (oran 1.0)."; return 1.0; }
        double a = KutleAzaltmasi(t.Rqd); azaltmaKaynak = $"RQD {t.Rqd:F0}% → kutle azaltma {a:F2} (kaya uc/cevre).";
        if (!uc) { azaltmaKaynak += $" Çevre sürtünmesinde RQD={t.Rqd:F0}% için ek değerlendirme yapılmaz."; return a; }
        var (sinif, kalite) = RqdBandi(t.Rqd);
        // The informational case moves RQD 25 points toward 50. RQD 40 becomes 65: 0.37 becomes
        // 0.60, ×1.62. The returned factor stays the one for the real RQD.
        double rqdAlt = t.Rqd < 50.0 ? Math.Min(100, t.Rqd + 25.0) : Math.Max(0, t.Rqd - 25.0);
        double aAlt = KutleAzaltmasi(rqdAlt);
        azaltmaKaynak += $" RQD {t.Rqd:F0}%: {sinif} ({kalite})";
        if (Math.Abs(aAlt - a) > 1e-9)
            azaltmaKaynak += $"; ±25 duyarlılık: RQD {rqdAlt:F0}% → azaltma {aAlt:F2}, oran ×{aAlt / a:F2}" + " (bilgi amaçlı, uygulanmadı).";
        // The tolerance makes exactly 50 count as low.
        if (t.Rqd <= 50.000000001) azaltmaKaynak += " Düşük RQD: kaya kütlesi kalitesi sahada doğrulanmalı.";
        return a;
    }

    /// <summary>RQD kalite bandı (sınıf, açıklama).</summary>
    public static (string sinif, string kalite) RqdBandi(double rqd) => rqd switch
    {
        <= 25 => ("çok zayıf", "very poor"),
        <= 50 => ("zayıf", "poor"),
        <= 75 => ("orta", "fair"),
        <= 90 => ("iyi", "good"),
        _ => ("çok iyi", "excellent"),
    };

    /// <summary>Kaya tabakasında σc 1000 kPa'nın altındaysa birim uyarısı; aksi halde null.</summary>
    public static string BirimSerhi(KazikTemelleri.Domain.ZeminTabakasi t)
    {
        if (t.Sinif != KazikTemelleri.Domain.ZeminSinifi.Kaya) return null;
        if (t.QurKpa <= 1e-9 || t.QurKpa >= 1000) return null;
        // The second value reads qu as if it were typed in MPa: 50 becomes 50,000 kPa.
        double b = t.QurKpa / 1000.0, fcm = t.QurKpa * 1000.0;
        string ilk = $"\"{t.Ad}\" kaya tabakası: " + $"tek eksenli basınç dayanımı {t.QurKpa:#,0} kPa = {b:0.0} MPa; kaya için düşük. ";
        string orta = "Değer MPa olarak girildiyse ";
        return ilk + orta + $"{t.QurKpa:#,0} MPa = {fcm:#,0} kPa olmalıdır" + "; birim kontrol edilmelidir.";
    }

    /// <summary>Kaya tabakasında eksik veri uyarısı (σc, E, RQD); eksik yoksa null.</summary>
    public static string EksikVeriSerhi(KazikTemelleri.Domain.ZeminTabakasi t)
    {
        if (t.Sinif != KazikTemelleri.Domain.ZeminSinifi.Kaya) return null;
        // A unit warning is returned alone, so missing E or RQD goes unreported until the unit is
        // settled.
        string b = BirimSerhi(t); if (b != null) return b;

        var eksik = new List<string>();
        if (t.QurKpa <= 1e-9) eksik.Add("tek eksenli basınç dayanımı σc (qu, kPa)");
        if (t.EmKpa <= 1e-9) eksik.Add("deformasyon modülü E (kPa)");
        if (t.Rqd <= 1e-9) eksik.Add("RQD (%)");

        // This returns null when σc, E and RQD are all present.
        if (eksik.Count == 0) return null;
        return "\"" + t.Ad + "\" kaya tabakası için eksik veri: " + string.Join(", ", eksik) + "."
               + (t.QurKpa <= 1e-9 ? " σc olmadan kaya soketi sürtünme ve uç direnci hesaplanmaz." : "")
               + (t.EmKpa <= 1e-9 ? " E olmadan deformasyon değerlendirilemez." : "")
               + " Eksik değerler girilmelidir.";
    }

}
