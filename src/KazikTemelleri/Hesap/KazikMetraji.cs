/*
 * Computes the bill of quantities for a pile group and gathers it into one MetrajSonucu: rebar
 * items by position code, drilled length, concrete volumes with waste, rigid inclusions and
 * optional cost. Kur drives the flow. It fills the volumes first. When reinforcement is defined,
 * it derives a lap multiple through BoyunaBindirmeCapKati, which calls Ts500Bindirme, then plans
 * each bar type with BindirmePlani and records it with KalemEkle. The lap-zone tie check,
 * inclusions, double foundation notes and cost are appended afterwards, and Hesaplandi is set
 * last. TabloSatirlari renders nothing until that flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Kazıkların toplam metrajı: boyuna çubuk, içhalka, spiral, ring ve Z donatısı kalemleri,
/// delgi/beton hacimleri, rijit inklüzyonlar ve birim fiyatlardan maliyet.
/// </summary>
public static class KazikMetraji
{
    /// <summary>Birim ağırlık (kg/m) = Φ²/162, Φ mm cinsinden.</summary>
    public static double BirimAgirlikKgM(double capMm) => capMm * capMm / 162.0;

    /// <summary>
    /// α1 = 1 + 0,5 × (aynı kesitte eklenen çubuk oranı), oran 0–1 aralığına sınırlanır.
    /// </summary>
    /// <param name="ayniKesitOraniYuzde">Aynı kesitte eklenen çubukların oranı (%).</param>
    public static double Ts500Alfa1(double ayniKesitOraniYuzde) =>
        1.0 + 0.5 * Math.Clamp(ayniKesitOraniYuzde / 100.0, 0, 1);

    /// <summary>
    /// Seçilen gerilme durumuna göre etkin bindirme boyu ve seçimin gerekçesi.
    /// Kancalı bindirmede α ×0,75 ile azaltılır (yalnız basınç hariç); elle girilen
    /// α hesaplananın yerine geçer.
    /// </summary>
    public static BindirmeHesabi Ts500Bindirme(double lbM, double capMm, HesapAyarlari a)
    {
        var notlar = new List<string>();
        var oran = Math.Clamp(a.BindirmeAyniKesitOraniYuzde / 100.0, 0, 1);
        var kanca = a.BindirmeKancali;
        double katsayi;
        string madde, aciklama;
        if (a.BindirmeGerilmeDurumu == BindirmeGerilmeDurumu.YalnizBasinc)
        {
            (katsayi, madde, aciklama) = (1.0,
                "Madde 9.3.2.a (yalnız basınç) → α = 1,0",
                "α = 1,0 — bindirmeli iki çubuk beraber çalışıp her birine atılan yükü taşıyabilecek kadar bindirmeli (TS 500 Madde 9.3.2)");
            // Under compression only, α stays 1.0 even when hooks are chosen; the hook flag only
            // adds this note.
            if (kanca) notlar.Add("Yalnız basınçta %25 kancalı indirimi uygulanmadı.");
        }
        else if (a.BindirmeGerilmeDurumu == BindirmeGerilmeDurumu.TumKesitCekme)
            (katsayi, madde, aciklama) = (1.8 * (kanca ? 0.75 : 1.0),
                "TS 500 Madde 9.3.2-b",
                "α = 1,8 — bindirmeli kısım boyunca çekme taşıyan kesit var (TS 500 Madde 9.3.2-b)" + (kanca ? " · %25 kancalı indirimi (×0,75) uygulandı" : ""));
        else
        {
            // Example without a hook: 60% gives α1 = 1.3 and α2 = 1.5, so α = 1.5 labelled
            // 11.4.1.1. 100% gives α1 = α2 = 1.5, and the tie goes to 9.3.2-b. With a hook at
            // 100%, α1 = 1.125 and α2 = 1.5 governs.
            var a1 = Ts500Alfa1(a.BindirmeAyniKesitOraniYuzde) * (kanca ? 0.75 : 1.0);
            // The 1e-9 tolerance keeps exactly 50% in the 1.25 band despite floating-point error.
            var a2 = oran <= 0.50 + 1e-9 ? 1.25 : 1.50;
            katsayi = Math.Max(a1, a2);
            // The label follows whichever of α1 and α2 governs; on equality α1's clause is
            // reported.
            madde = a1 >= a2 - 1e-12 ? "TS 500 Madde 9.3.2-b" : "Madde 11.4.1.1";
            aciklama = FormattableString.Invariant($"α1 = 1 + 0,5 × {oran:0.00} = {1.0 + 0.5 * oran:0.000}")
                     + (kanca ? " × 0,75 (%25 kancalı indirimi)" : "")
                     + FormattableString.Invariant($"; α2 = {a2:0.00}")
                     + (oran <= 0.50 + 1e-9 ? " (aynı kesitte ≤ %50)" : " (aynı kesitte > %50)")
                     + FormattableString.Invariant($" → α = maks(α1, α2) = {katsayi:0.000}");
        }
        var hesapLb = katsayi * lbM;
        if (a.BindirmeGerilmeDurumu == BindirmeGerilmeDurumu.YalnizBasinc) hesapLb = Math.Max(hesapLb, 0.30);
        var lb = hesapLb;
        // A positive manual α replaces the computed length even when it is shorter; hesapLb is
        // kept only to compare against and warn.
        if (a.BindirmeAlfa1Elle > 1e-9)       // elle giriş TS 500 bloğunu geçersiz kılar
        {
            lb = a.BindirmeAlfa1Elle * lbM;
            aciklama = FormattableString.Invariant($"Elle giriş → α = {a.BindirmeAlfa1Elle:0.000} — {aciklama}");
            if (lb < hesapLb - 1e-9)
                notlar.Add(OrtakDil.K("⚠ Elle {0:0.00} m, {1} hesabı {2:0.00} m — elle değer yetersiz.", lb, madde, hesapLb));
        }
        else if (a.BindirmeGerilmeDurumu == BindirmeGerilmeDurumu.YalnizBasinc && lb > katsayi * lbM + 1e-9)
            aciklama += " · Toplam bindirme hesaplanana eşit/büyük istendiği için minimum 30 cm. U kancası boyu ve tak demiri donatı boyu korunur; yalnız bu bindirmeli çubuğun statik etkin boyu artırılmıştır.";
        // Bars over Φ30 only get a note; no extra length is added.
        if (capMm > 30 + 1e-9)
            notlar.Add(OrtakDil.K("TS 500, bindirmeli Φ30+ çubuklarda bindirme boyunu artırmayı öngörür — Φ{0:0.#} burada uygulanmadı.", capMm));
        // Carpan divides by at least 1e-9, so a zero base length does not produce infinity or NaN.
        return new BindirmeHesabi(lb, lbM, lb / Math.Max(1e-9, lbM), madde, aciklama, notlar);
    }

    /// <summary>
    /// Boyuna çubuk bindirmesinin çap katı ve gerekçe metni. TS 500 kipinde ve beton
    /// sınıfı tanımlıysa kat, hesaplanan bindirme boyundan türetilir; aksi hâlde
    /// ayarlardaki sabit çap katı kullanılır.
    /// </summary>
    public static (double Kati, string Aciklama) BoyunaBindirmeCapKati(HesapAyarlari a, KazikTanimi k)
    {
        var donati = k.Donati;
        // This suffix is appended to every text this method returns when the bar diameter exceeds
        // 30 mm.
        var fretBeyan = donati.CubukCapiMm > 30 + 1e-9 ? " " + OrtakDil.K("· Φd = {0:0.#} mm > 30 mm", donati.CubukCapiMm) : "";
        // Outside TS 500 mode, or with no bar diameter, the fixed multiple from the settings is
        // returned unchanged.
        if (a.BindirmeKipi != BindirmeKipi.Ts500 || donati.CubukCapiMm <= 1e-9)
            return (a.BindirmeCapKati, OrtakDil.K("{0:0.0}d × Madde 11.4.1.7 (etkin bindirme boyu)", a.BindirmeCapKati) + fretBeyan);
        // An unrecognised concrete class falls back to the same fixed multiple, and the text says
        // so.
        if (!Beton.Tanimli(k.BetonSinifi))
            return (a.BindirmeCapKati, OrtakDil.K("Beton sınıfı ({0}) tanınmıyor → Madde 11.4.1.7 yedek değer {1:0.0}d", k.BetonSinifi, a.BindirmeCapKati) + fretBeyan);
        var fckBetonuRadyus = Beton.FckMpa(k.BetonSinifi);
        // The steel strength is 500 when the class name contains "500", otherwise 420, including
        // when the class is null.
        var fyd = donati.CelikSinifi?.Contains("500") == true ? 500.0 : 420.0;
        var radyusM = KancaAcilimi.TamLbM(donati.CubukCapiMm, fckBetonuRadyus, fyd);
        var sonuc = Ts500Bindirme(radyusM, donati.CubukCapiMm, a);
        // Converts the effective lap length into bar diameters: 0.96 m for Φ16 gives 60d.
        var cb = sonuc.L0M / (donati.CubukCapiMm / 1000.0);
        var aciklama = OrtakDil.K("{0} → Lb = {1:0.000} m; Φ{2:0.#}/{3} · {4}: {5} = {6:0.000} m → {7:0.0}d · tak demiri {8:0.0}d ayrı madde",
            sonuc.Madde, radyusM, donati.CubukCapiMm, donati.CelikSinifi, k.BetonSinifi, sonuc.Aciklama, sonuc.L0M, cb, a.BindirmeCapKati);
        // Warnings from Ts500Bindirme, such as a manual value below the computed one, are joined
        // onto the explanation.
        if (sonuc.Uyarilar.Count > 0) aciklama = aciklama + " " + string.Join(" ", sonuc.Uyarilar);
        return (cb, aciklama);
    }

    /// <summary>Bindirme tablosu ve rapor için madde etiketi.</summary>
    public static string BindirmeEtiketi(HesapAyarlari a, KazikTanimi k)
    {
        // Uses the same fallback conditions as BoyunaBindirmeCapKati, so the label and the
        // multiple come from the same branch.
        if (a.BindirmeKipi != BindirmeKipi.Ts500 || !Beton.Tanimli(k.BetonSinifi) || k.Donati.CubukCapiMm <= 1e-9)
            return FormattableString.Invariant($"{a.BindirmeCapKati:0.0}d (TS 500 Madde 11.4.1.7)");
        var fck = Beton.FckMpa(k.BetonSinifi);
        var fyd = k.Donati.CelikSinifi?.Contains("500") == true ? 500.0 : 420.0;
        // Runs the full lap calculation only to read its clause label.
        return Ts500Bindirme(KancaAcilimi.TamLbM(k.Donati.CubukCapiMm, fck, fyd), k.Donati.CubukCapiMm, a).Madde;
    }

    /// <summary>
    /// Boyuna çubuk bindirme bölgelerinde spiral adımı, bindirme boyunca fret sayısı ve
    /// fret çapı denetimi; sonuç satırları rapora yazılır.
    /// </summary>
    public static List<string> BindirmeEnineDenetimi(KazikProjeModeli m, double? boyM = null, double kancaPayiM = 0)
    {
        var satirlar = new List<string>();
        var k = m.Kazik;
        var donati = k.Donati;
        var a = m.Ayarlar;
        // Without reinforcement, bar diameter or pile diameter, an empty list is returned and the
        // report gets no lines.
        if (!donati.Var || donati.CubukCapiMm <= 1e-9 || k.CapM <= 1e-9) return satirlar;
        var minBoyM = 0.1;
        // The length is floored at 0.1 m; Kur passes the average pile length here.
        var boyM2 = Math.Max(minBoyM, boyM ?? k.BoyM);
        var lb = BoyunaBindirmeCapKati(a, k).Kati;
        // The plan is built on length plus hook allowance, the same total Kur plans for the main
        // bar, so the laps checked are the laps counted.
        var (parcaAdedi, stokAdedi, bindirmeBoyuM, _) = KazikDonatiHesabi.BoyunaBindirmePlani(boyM2 + kancaPayiM, donati.CubukCapiMm, a.StokCubukBoyuM, lb);
        if (stokAdedi <= 0) { satirlar.Add(OrtakDil.K("Enine/esas çekme bindirme durumu kontrol edilemedi: donatı parametreleri eksik.")); return satirlar; }

        var d = KafesDuzeni.Kur(m, boyM2);
        // Lap zones are spaced by the larger of the stock length and the lap length plus 1 m.
        var parcaAdimiM = Math.Max(bindirmeBoyuM + 1.0, a.StokCubukBoyuM);
        // The spacing limit is a quarter of the pile diameter in cm, capped at 20 cm: 0.6 m gives
        // 15 cm, and 0.8 m gives 20 cm.
        var ust = Math.Min(k.CapM * 100.0 / 4.0, 20.0);
        // The minimum tie diameter is Φ/3, but not below 8 mm: Φ28 needs 9.33 mm.
        var minFretCapiMm = Math.Max(donati.CubukCapiMm / 3.0, 8.0);
        var minKazikOraniYuzde = 6.0;
        var fretYeterli = donati.FretCapiMm >= minFretCapiMm - 1e-9;
        // uygun starts from the tie-diameter check and is ANDed with each lap zone's result, so a
        // single failing zone fails the whole check.
        var uygun = fretYeterli;
        var bindirmeSatirlari = new List<string>();
        for (var bind = 1; bind < parcaAdedi; bind++)
        {
            // Example with length 20 m, step 12 m and lap 1.0 m: lap 1 spans 8.0–9.0 m. Lap 2
            // starts at −3 and is skipped.
            var bus = boyM2 - bind * parcaAdimiM + (bind - 1) * bindirmeBoyuM; // bindirme bölgesinin alt kotu
            if (bus <= 0) continue;
            var a2 = Math.Min(boyM2, bus + bindirmeBoyuM);
            // Layout zones are matched against the lap interval through their AltM/UstM values
            // with a 1e-9 tolerance. A lap with no matching zone is skipped and does not affect
            // uygun.
            var kesisen = d.Bolgeler.Where(i => i.AltM > bus + 1e-9 && i.UstM < a2 - 1e-9).ToList();
            if (kesisen.Count == 0) continue;
            var maksAralik = kesisen.Max(i => i.AdimCm);
            // Divides the lap length in cm by the widest matching spacing, giving the number of
            // ties inside the lap. A 1.2 m lap at 15 cm gives 8, which meets the minimum of 6.
            var tamKolonOrani = bindirmeBoyuM * 100.0 / Math.Max(1e-9, maksAralik);
            var ok = maksAralik <= ust + 1e-9 && tamKolonOrani >= minKazikOraniYuzde - 1e-9;
            uygun &= ok;
            bindirmeSatirlari.Add(FormattableString.Invariant($"{bus:0.0}–{a2:0.0} m: {string.Join("+", kesisen.Select(i => i.Ad))}; en büyük {maksAralik:0.0} cm, bindirmedeki fret sayısı {tamKolonOrani:0.0} → {(ok ? "uygun" : "riskli")}"));
        }
        // The summary line is written whenever a valid plan exists, whether or not any lap zone
        // matched.
        satirlar.Add(OrtakDil.K("Enine/esas çekme bölgesinde bindirme: fret Φ{0:0.#} (en az Φ{1:0.#} → {2}), adım sınırı {3:0.0} cm, bindirme boyu {4:0.00} m → {5}",
            donati.FretCapiMm, minFretCapiMm, fretYeterli ? "uygun" : "riskli", ust, bindirmeBoyuM, uygun ? "şartlar sağlanıyor" : "şartlar sağlanmıyor"));
        if (bindirmeSatirlari.Count > 0) satirlar.Add("Puflanma bindirme satırları: " + string.Join(" | ", bindirmeSatirlari));
        if (!uygun) satirlar.Add(OrtakDil.K("⚠ Enine/esas çekme bölgesindeki bindirme, adım, fret sayısı veya fret çapı şartını sağlamıyor; bindirme planı denetim/revize gerektirir."));
        return satirlar;
    }

    /// <summary>Bir çubuğun parça sayısı, stok adedi ve bindirmeler dahil toplam boyu.</summary>
    private static CubukPlani BindirmePlani(double boyM, double capMm, double stokBoyuM, double capKati)
    {
        // Item1, Item2 and Item4 of the tuple become pieces, stock bars and total length; Item3 is
        // not carried over.
        var plan = KazikDonatiHesabi.BoyunaBindirmePlani(boyM, capMm, stokBoyuM, capKati);
        return new CubukPlani(plan.Item1, plan.Item2, plan.Item4);
    }

    // ------------------------------------------------------------ hesap
    /// <summary>
    /// Tüm metraj kalemlerini, hacimleri, notları ve maliyeti tek MetrajSonucu'nda toplar.
    /// </summary>
    public static MetrajSonucu Kur(KazikProjeModeli m, KancaAcilimSonucu? kanca = null)
    {
        var s = new MetrajSonucu();
        var k = m.Kazik;
        var donati = k.Donati;
        var a = m.Ayarlar;
        var adet = m.Kaziklar.Count;
        // With no pile positions, or no diameter or length, the method returns early with a note
        // and without setting Hesaplandi, so TabloSatirlari prints nothing.
        if (adet == 0) { s.Notlar.Add("Kazık konumu yok."); return s; }
        if (k.CapM <= 1e-9 || k.BoyM <= 1e-9) { s.Notlar.Add("Kazık çapı/boyu tanımsız."); return s; }
        s.KazikAdedi = adet;

        // ---- Radye kotu kademesi ----
        var kademe = RadyeKademeHesabi.Metraj(m);
        // Raft step quantities are copied whether or not reinforcement exists.
        s.KademeEkKaziM3 = kademe.EkKaziM3;
        s.KademeEkBetonM3 = kademe.EkBetonM3;
        s.KademeKazikBoyFarkiM = kademe.KazikBoyFarkiM;
        s.Notlar.AddRange(kademe.Notlar);

        // ---- Delgi / beton hacmi (donatı tanımsız olsa da doldurulur) ----
        s.ToplamKazikBoyuM = m.Kaziklar.Sum(x => x.EtkinBoyM(k.BoyM));
        // Bar lengths below use this average for every pile, while the volumes use the exact
        // summed length.
        var ort = s.ToplamKazikBoyuM / adet;
        s.DelgiM = s.ToplamKazikBoyuM;                 // açılan toplam boy
        var alan = Math.PI * k.CapM * k.CapM / 4.0;    // kazık çapı üzerinden
        s.BetonNetM3 = alan * s.ToplamKazikBoyuM;      // net ihtiyaç
        // Example: D = 0.8 m and 100 m total give 50.27 m³ net and 52.78 m³ with 5% waste; a
        // negative waste percentage counts as zero.
        s.BetonSiparisM3 = s.BetonNetM3 * (1 + Math.Max(0, a.BetonFireYuzde) / 100.0); // fire dahil

        // Without reinforcement, volumes, inclusions, double foundation notes and cost are still
        // produced, and the result is marked calculated.
        if (!donati.Var || donati.CubukAdedi < 1 || donati.CubukCapiMm <= 1e-9)
        {
            s.Notlar.Add(OrtakDil.K("Donatı tanımsız → yalnız delgi/beton metrajı."));
            InkluzyonlariEkle(s, m);
            KadEkM2(s, m);
            MaliyetDoldur(s, a);
            s.Hesaplandi = true;
            return s;
        }

        // Reuses the hook result's geometry only if that result was computed and carries geometry;
        // otherwise the geometry is built from the model.
        var anr = kanca != null && kanca.Hesaplandi && kanca.Geometri != null ? kanca.Geometri : RadyeAnkrajGeometrisi.Kur(m);
        s.AnkrajGeometrisi = anr;
        var anc = anr.KazikUstuCm / 100.0;
        // The difference between netY and ort is later passed to the tie check as the hook
        // allowance.
        var netY = anr.NetBoyM(ort);
        var (lb, lbNot) = BoyunaBindirmeCapKati(a, k);
        // One plan describes a single bar; quantities below scale it by pile count times bars per
        // pile.
        var plan = BindirmePlani(netY, donati.CubukCapiMm, a.StokCubukBoyuM, lb);

        // Boyuna çubuklar
        var top = adet * donati.CubukAdedi;
        var boyunaAciklama = OrtakDil.K("{0} ad × {1} m (ortalama kazık {2} m, alt paspayı {3} cm, radye içi düz {4} cm)",
            donati.CubukAdedi, netY.ToString("0.00"), ort.ToString("0.00"), anr.AltPaspayiCm.ToString("0.0"), anr.RadyeIciDuzCm.ToString("0.0"));
        var kancaAciklama = anr.Kanca
            ? OrtakDil.K(" + kanca yay {0} cm, kuyruk {1} cm", anr.YayCm.ToString("0.0"), anr.KuyrukCm.ToString("0.0"))
            : "";
        // Pieces and length are per bar times every bar in every pile: 10 piles × 12 bars at 2
        // pieces each gives 240 pieces.
        KalemEkle(s, "D32.1", "Boyuna Çubuk (ana çubuk)", donati.CubukCapiMm, top * plan.ParcaAdedi, top * plan.ToplamBoyM,
            boyunaAciklama + kancaAciklama + $" | stok {a.StokCubukBoyuM:0.0} m, bindirme {lb:0.0}d | " + $"{plan.StokAdedi} stok çubuk");

        // İçhalka varsa
        if (donati.IcHalkaVar && donati.IcHalkaBoyuM > 1e-6)
        {
            // The inner-ring bar length never exceeds the average pile length.
            var planIh = BindirmePlani(anr.NetBoyM(Math.Min(ort, donati.IcHalkaBoyuM), ort), donati.IcHalkaCapiEtkin, a.StokCubukBoyuM, lb);
            var ihTop = adet * donati.IcHalkaAdedi;
            KalemEkle(s, "D32.2", "İçhalka Boyuna Çubuğu", donati.IcHalkaCapiEtkin, ihTop * planIh.ParcaAdedi, ihTop * planIh.ToplamBoyM,
                $"{donati.IcHalkaAdedi} ad × {donati.IcHalkaBoyuM:0.###} m"
                    + (anc > 1e-9 ? OrtakDil.K(" + kazık üstü {0} cm", (anc * 100.0).ToString("0.0")) : "")
                    + " + radye girdi boyu");

            // İçhalka spiral fretti: helis boyu = √((π·D)² + adım²) × tur
            var ihF = Math.Max(0.01, donati.FretAraligiCm / 100.0);
            var ihCap = donati.IcHalkaCapiEtkin / 10.0;
            var ankDes = donati.CubukCapiMm / 10.0;
            // Helix diameter in metres is the pile diameter in cm minus, on each side, the cover,
            // one spiral diameter, one main bar diameter and a clearance equal to the largest of 4
            // cm, the main bar and the inner ring bar. One more spiral diameter is then
            // subtracted, and the result is floored at 0.05 m.
            var ihV = Math.Max(0.05, (k.CapM * 100.0 - 2 * donati.PaspayiCm - 2 * donati.FretCapiMm / 10.0 - 2 * ankDes
                       - 2 * Math.Max(4.0, Math.Max(ankDes, ihCap)) - donati.FretCapiMm / 10.0) / 100.0);
            // Turns are length divided by pitch, rounded up; the 1e-10 keeps an exact quotient
            // such as 6 m / 0.15 m at 40 turns. There is at least one turn.
            var ihN = Math.Max(1, (int)Math.Ceiling(Math.Min(ort, donati.IcHalkaBoyuM) / ihF - 1e-10));
            // Each turn is the hypotenuse of the circumference and the pitch: with D = 0.5 m and p
            // = 0.15 m it is √(1.5708² + 0.15²) ≈ 1.578 m.
            var ihTurBoyu = Math.Sqrt(Math.Pow(Math.PI * ihV, 2) + ihF * ihF);
            // Spirals are lapped with the fixed multiple from the settings, not the TS 500
            // multiple used for longitudinal bars.
            var planIhFret = BindirmePlani(ihN * ihTurBoyu, donati.FretCapiMm, a.StokCubukBoyuM, a.BindirmeCapKati);
            KalemEkle(s, "D32.4", "İçhalka Spiral Fretleri", donati.FretCapiMm, adet * planIhFret.ParcaAdedi, adet * planIhFret.ToplamBoyM,
                $"adım {donati.FretAraligiCm:0.0} cm × {ihN} tur, helis çapı {ihV:0.000} m");
        }

        // Spiral fretleri
        var kafes = KafesDuzeni.Kur(m, ort);
        // Spiral geometry comes from the cage layout built for the average pile length.
        var merkez = kafes.SpiralMerkezCapM;
        var tur = Math.Max(1, kafes.SpiralTur);
        var spiralBoy = kafes.SpiralBoyuM;
        var planSpiral = BindirmePlani(spiralBoy, donati.FretCapiMm, a.StokCubukBoyuM, a.BindirmeCapKati);
        // Spiral pieces and length are the per-pile plan multiplied by the pile count only.
        KalemEkle(s, "D32.3", "Spiral Fretleri (dağılımlı)", donati.FretCapiMm, adet * planSpiral.ParcaAdedi, adet * planSpiral.ToplamBoyM,
            $"{kafes.BolgeOzeti(donati.FretCapiMm)} | {tur} tur × merkez çapı {merkez:0.000} m ({spiralBoy:0.00} m/kazık)" + " | spiral boyu helis bağıntısıyla");

        if (kafes.RingVar)
        {
            // Rings have no lap plan; each ring's length already comes from the cage layout, and
            // the count is per pile.
            var ringN = KazikDonatiHesabi.RingAdedi(ort, a.RingBaslangicM, a.RingAraligiM);
            var ringOrtCap = kafes.RingMerkezCapCm;
            var ringBoy = kafes.RingBoyuM;
            KalemEkle(s, "D32.5", "Ring Fretleri", a.RingCapiMm, adet * ringN, adet * ringN * ringBoy,
                $"kazık başı/tabanı {a.RingAraligiM:0.00} m aralık, ortada {a.RingBaslangicM:0.00} m'den başlayarak | {ringN} ad/kazık × merkez çapı {ringOrtCap:0.0} cm × bindirme {a.RingKaynakPayiCapKati:0.#}d | ring boyu {ringBoy:0.000} m");
        }
        else s.Notlar.Add("Ring kapalı → ring demiri metrajına girmedi.");

        if (kafes.ZVar)
        {
            var zm = kafes.ZKafesCapM;
            var zbk = kafes.ZBolgeSayisi;
            var zbs = kafes.ZBoyKazikM;
            // The Z item is added only when there is at least one zone. Its count is zones × bars
            // per zone per pile, while ZBoyKazikM is multiplied by the pile count only, as a
            // per-pile total.
            if (zbk > 0)
                KalemEkle(s, "D32.6", "Ring İçi Z-Donatı (Z bölgesi)", a.ZDemiriCapiMm, adet * zbk * a.ZDemiriBolgeBasiAdet, adet * zbs,
                    $"{a.ZDemiriAraligiM:0.00} m aralık, başlangıç kotu {a.ZDemiriBaslangicM:0.00} m | {zbk} bölge × {a.ZDemiriBolgeBasiAdet} demir | kafes çapı {zm:0.000} m, kol {a.ZDemiriKolCm:0.0} cm");
        }
        else s.Notlar.Add("Z-donatı kapalı → ring içi Z demiri metrajına girmedi.");

        // The theoretical steel sums the items present at this point; inclusion items added later
        // carry zero weight in any case.
        s.CelikTeorikKg = s.Kalemler.Sum(x => x.AgirlikKg);
        s.CelikSiparisKg = s.CelikTeorikKg * (1 + Math.Max(0, a.CelikFireYuzde) / 100.0);

        s.Notlar.Add(OrtakDil.K("{0} kazık · toplam kazık boyu {1:0.00} m · çelik teorik {2:0.0} kg, %{3:0} fire ile {4:0.000} ton · beton net {5:0.000} m³, %{6:0} fire ile {7:0.000} m³ · demir/m³ beton ≈ {8:0.0} kg",
            adet, s.ToplamKazikBoyuM, s.CelikTeorikKg, a.CelikFireYuzde, s.CelikSiparisTon, s.BetonNetM3, a.BetonFireYuzde, s.BetonSiparisM3, s.KgCelikM3Beton));
        s.Notlar.Add(OrtakDil.K("Ankraj: radye kalınlığı ekine yansıtılmadı; kanca/radye içi ankraj boyu çubuk metrajına dahil."));
        s.Notlar.Add(lbNot);
        s.BindirmeOzeti = BindirmeEtiketi(a, k) + FormattableString.Invariant($" — seçilen hesap {lb * donati.CubukCapiMm / 1000.0:0.000} m = {lb:0.0}d; {plan.StokAdedi} stok çubuk.");
        s.BindirmeEnineSatirlari.AddRange(BindirmeEnineDenetimi(m, ort, netY - ort));
        s.Notlar.AddRange(s.BindirmeEnineSatirlari);
        // Rounding to 4 decimals before Distinct stops floating-point noise from being reported as
        // differing lengths.
        if (m.Kaziklar.Select(x => Math.Round(x.EtkinBoyM(k.BoyM), 4)).Distinct().Count() > 1)
            s.Notlar.Add(OrtakDil.K("Kazık donatı boyları farklı; ortalama donatı boyu {0:0.000} m kullanılmıştır.", ort));
        // Follows the same order as the no-reinforcement branch; cost must come after the steel
        // and concrete totals it multiplies.
        InkluzyonlariEkle(s, m);
        KadEkM2(s, m);
        MaliyetDoldur(s, a);
        s.Hesaplandi = true;
        return s;
    }

    /// <summary>Rijit inklüzyonları tür/çap/boy gruplarıyla kalem listesine ve notlara ekler.</summary>
    private static void InkluzyonlariEkle(MetrajSonucu s, KazikProjeModeli m)
    {
        // Totals come from RijitInkluzyonlar.Ozet, which also receives the piles and the pile
        // diameter.
        if (m.Inkluzyonlar.Count == 0) return;
        var ozet = RijitInkluzyonlar.Ozet(m.Inkluzyonlar, m.Kaziklar, m.Kazik.CapM);
        s.InkluzyonAdedi = ozet.Adet;
        s.InkluzyonBoyM = ozet.ToplamBoyM;
        s.InkluzyonHacimM3 = ozet.ToplamHacimM3;
        // Inclusions are grouped by type, diameter and length. Each group becomes one RI item with
        // zero weight, so it adds nothing to the steel totals.
        foreach (var grup in m.Inkluzyonlar.GroupBy(x => (x.Tur, x.CapM, x.BoyM)))
        {
            var grupAdedi = grup.Count();
            var grupBoyu = grup.Sum(x => x.BoyM);
            s.Kalemler.Add(new MetrajKalemi
            {
                PozNo = "RI",
                Ad = FormattableString.Invariant($"Rijit inklüzyon {grup.Key.Tur} Φ{grup.Key.CapM * 100.0:0} cm, L = {grup.Key.BoyM:0.00} m"),
                CapMm = grup.Key.CapM * 1000.0,
                Adet = grupAdedi,
                ToplamBoyM = grupBoyu,
                BirimAgirlikKgM = 0,
                AgirlikKg = 0,
                Aciklama = FormattableString.Invariant($"toplam hacim {grup.Sum(x => x.HacimM3):0.000} m³")
            });
        }
        foreach (var not in ozet.Notlar)
            s.Notlar.Add(not);
        foreach (var uyari in ozet.Uyarilar)
            s.Notlar.Add(uyari);
    }

    /// <summary>Çift temel açıksa üst temel kalemlerini notlara ekler.</summary>
    private static void KadEkM2(MetrajSonucu s, KazikProjeModeli m)
    {
        // Upper foundation items go only into the notes, never into Kalemler, so they stay out of
        // every total.
        if (!m.Ayarlar.CiftTemel) return;
        var kalemler = CiftTemelUstTemel.Metraj(m);
        if (kalemler.Count == 0) return;
        s.Notlar.Add(OrtakDil.K("ÇİFT TEMELLİ radye — ön-üst (metraja DAHİL EDİLMEZ kalemler):"));
        foreach (var x in kalemler)
            s.Notlar.Add($"• {x.Poz}: {x.Ad} — {x.Miktar:0.00} {x.Birim} ({x.Aciklama}).");
    }

    /// <summary>
    /// Weight is derived from the diameter: Φ16 gives 256/162 = 1.580 kg/m, so 100 m weighs 158.0
    /// kg.
    /// </summary>
    private static void KalemEkle(MetrajSonucu s, string poz, string ad, double capMm, int adet, double toplamBoyM, string aciklama)
    {
        var birim = BirimAgirlikKgM(capMm);
        s.Kalemler.Add(new MetrajKalemi
        {
            PozNo = poz, Ad = ad, CapMm = capMm, Adet = adet,
            ToplamBoyM = toplamBoyM, BirimAgirlikKgM = birim, AgirlikKg = toplamBoyM * birim,
            Aciklama = aciklama
        });
    }

    /// <summary>
    /// Each cost is assigned only when its unit price is positive; otherwise the field is left as
    /// it was.
    /// </summary>
    private static void MaliyetDoldur(MetrajSonucu s, HesapAyarlari a)
    {
        if (a.DonatiFiyatiTlTon > 1e-9) s.CelikMaliyetTl = s.CelikSiparisTon * a.DonatiFiyatiTlTon;
        if (a.BetonFiyatiTlM3 > 1e-9) s.BetonMaliyetTl = s.BetonSiparisM3 * a.BetonFiyatiTlM3;
        if (a.DelgiFiyatiTlM > 1e-9) s.DelgiMaliyetTl = s.DelgiM * a.DelgiFiyatiTlM;
        if (s.MaliyetVar)
            s.Notlar.Add(OrtakDil.K("Maliyet: çelik {0:0.00} TL + beton {1:0.00} TL + delgi {2:0.00} TL = TOPLAM {3:0.00} TL — birim fiyat Ayarlar'da.",
                s.CelikMaliyetTl, s.BetonMaliyetTl, s.DelgiMaliyetTl, s.ToplamMaliyetTl));
        else
            s.Notlar.Add(OrtakDil.K("Maliyet hesaplanmadı — Ayarlar'da birim fiyatlar tanımlı değil (çelik TL/ton, beton TL/m³, delgi TL/m)."));
    }

    /// <summary>Metraj kalem tablosunu düz metin satırlarına çevirir.</summary>
    public static List<string> TabloSatirlari(MetrajSonucu s)
    {
        var satirlar = new List<string>();
        // An uncalculated result yields an empty list, so early-return results are never
        // tabulated.
        if (!s.Hesaplandi) return satirlar;
        // Header and rows use the same column widths and alignments; changing one without the
        // other misaligns the table.
        satirlar.Add($"{"Poz",3} | {"İmalat",-30} | {"Çap(mm)",6} | {"Adet",6} | {"ToplamBoy(m)",14} | {"KgM",5} | {"Ağırlık(kg)",11}");
        foreach (var x in s.Kalemler)
            satirlar.Add($"{x.PozNo,3} | {x.Ad,-30} | {x.CapMm,6:0.#} | {x.Adet,6} | {x.ToplamBoyM,14:0.000} | {x.BirimAgirlikKgM,5:0.00} | {x.AgirlikKg,11:0.000}");
        // The total row shows CelikTeorikKg, the steel sum without waste.
        satirlar.Add($"{"",3} | {"TOPLAM",-30} | {"",6} | {"",6} | {"",14} | {"",5} | {s.CelikTeorikKg,11:0.000}");
        return satirlar;
    }

    /// <summary>Bir çubuğun bindirme planı: parça sayısı, stok adedi, bindirmeler dahil toplam boy.</summary>
    private sealed record CubukPlani(int ParcaAdedi, int StokAdedi, double ToplamBoyM);

    /// <summary>
    /// Hesaplanıp rapor notlarına yansıtılan bindirme boyu sonucu.
    /// </summary>
    public sealed record BindirmeHesabi(
        double L0M,           // etkin bindirme boyu (elle giriş varsa onun sonucu)
        double LbM,           // α uygulanmadan önceki temel boy
        double Carpan,        // L0M / LbM
        string Madde,         // kısa madde etiketi
        string Aciklama,      // formül dökümü — rapor ve panoda gösterilir
        List<string> Uyarilar);
}
