using KazikTemelleri.Domain;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;
using static QuadeLin.Ortak.OrtakDil;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Kazık donatısının radye içindeki ankraj boyu ve kanca açılımı hesabının sonucu.
/// </summary>
public sealed class KancaAcilimSonucu
{
    /// <summary>Hesap yapılabildi mi?</summary>
    public bool Hesaplandi { get; set; }

    /// <summary>Çekmenin en büyük olduğu kazık No.
    /// <c>0</c>: bilinmiyor.</summary>
    public int KritikKazikNo { get; set; }

    /// <summary>Kritik kazığın çekmesini veren kombinasyon adı.</summary>
    public string KritikKombinasyon { get; set; } = "";

    /// <summary>Donatı talebini belirleyen ölçüt: <c>Çekme</c> ya da <c>Basınç momenti</c>.</summary>
    public string TalepKaynagi { get; set; } = "";

    /// <summary>Çekme talebi [kN] (pozitif büyüklük).</summary>
    public double CekmeKn { get; set; }

    /// <summary>Basınç momenti M<sub>max</sub> [kN·m] (pozitif büyüklük).</summary>
    public double BasMomentiKnM { get; set; }

    /// <summary>Bir çubuğun taşıması gereken kuvvet [kN]: çubuk başına çekme ile momentten gelen eşdeğer çekmenin büyüğü.</summary>
    public double CubukCekmesiKn { get; set; }

    /// <summary>Çubuktaki çekme gerilmesi [MPa].</summary>
    public double CubukGerilmesiMpa { get; set; }

    /// <summary>Çubuk akma dayanımı tasarım değeri [MPa] (f<sub>yk</sub> / γs).</summary>
    public double FydMpa { get; set; }

    /// <summary>Tam kenetlenme boyu [m].</summary>
    public double LbTamM { get; set; }

    /// <summary>Gerilme oranıyla küçülmüş kenetlenme boyu, taban 20Φ [m].</summary>
    public double LbOranliM { get; set; }

    /// <summary>Radye içinde mevcut düz boy [m].</summary>
    public double MevcutDuzBoyM { get; set; }

    /// <summary>Ankraj çözümü.</summary>
    public AnkrajCozumu AnkrajTipi { get; set; }

    /// <summary>Ankraj çözümüne göre kenetlenme boyu azaltma çarpanı.</summary>
    public double AnkrajCarpani { get; set; } = 1.0;

    /// <summary>Gereken düz kenetlenme boyu = max(20Φ, tam boy × ankraj çarpanı) [m].</summary>
    public double GerekenBoyM { get; set; }

    /// <summary>Mevcut düz boy (<see cref="MevcutDuzBoyM"/>) gereken boyu karşılıyor mu?</summary>
    public bool Sagliyor { get; set; }

    /// <summary>Ankraj çözümü kanca içeriyor mu?</summary>
    public bool KancaGerekli { get; set; }

    /// <summary>Çubuk çapı Φ [mm].</summary>
    public double CubukCapiMm { get; set; }

    /// <summary>Büküm açısı [derece].</summary>
    public double BukumAcisiDerece { get; set; }

    /// <summary>İç büküm çapı [mm].</summary>
    public double IcBukumCapiMm { get; set; }

    /// <summary>İç büküm yarıçapı [cm].</summary>
    public double IcBukumYaricapiCm { get; set; }

    /// <summary>Radye içindeki düz parça [cm].</summary>
    public double DuzBoyCm { get; set; }

    /// <summary>Kanca yay boyu [cm].</summary>
    public double YayBoyuCm { get; set; }

    /// <summary>Kanca kuyruğu [cm].</summary>
    public double KuyrukCm { get; set; }

    /// <summary>Açılım boyu = düz boy + yay + kuyruk [cm].</summary>
    public double AcilimBoyuCm { get; set; }

    /// <summary>Kancanın radye içindeki yüksekliği [cm] = düz boy + yay yarıçapı (180° kancada 2 × yarıçap).</summary>
    public double KancaYuksekligiCm { get; set; }

    /// <summary>Radye içi ankraj geometrisi.</summary>
    public RadyeAnkrajGeometrisi? Geometri { get; set; }

    /// <summary>Anlatıcı notlar.</summary>
    public List<string> Notlar { get; } = new();
}

public static class KancaAcilimi
{
    /// <summary>90° kanca kuyruğu, çap katı.</summary>
    public const double Kuyruk90CapKati = 12.0;
    /// <summary>180° kanca kuyruğu, çap katı.</summary>
    public const double Kuyruk180CapKati = 4.0;
    /// <summary>180° kancada en az kuyruk [cm].</summary>
    public const double Kuyruk180EnAzCm = 6.5;

    public static double TamLbM(double capMm, double fckMpa, double fykMpa)
    {
        var capM = capMm / 1000.0;
        // fctd ve fyd tasarım değerleri.
        var fctd = 0.35 * Math.Sqrt(Math.Max(1e-9, fckMpa)) / 1.5;
        var fyd = fykMpa / 1.15;
        // Full development length is max(0.12·(fyd/fctd)·Φ, 20Φ). Example: fck 25, fyk 420, Φ20
        // gives fctd 1.167, fyd 365.2 and 0.12·313.0·0.02 = 0.751 m, against a 20Φ floor of 0.40
        // m.
        return Math.Max(0.12 * (fyd / fctd) * capM, 20.0 * capM);
    }

    /// <summary>İç büküm çapının çap katı: Φ ≤ 25 mm için 6, üstü için 8.</summary>
    public static double IcBukumCapiCapKati(double capMm) => capMm <= 25.0 + 1e-9 ? 6.0 : 8.0;

    /// <summary>Proje modelinin ayarlarıyla hesap yapar; kazık verilmezse projenin kazığı kullanılır.</summary>
    public static KancaAcilimSonucu Coz(
        KazikProjeModeli m,
        double cekmeKn,
        double basMomentiKnM,
        int kritikKazikNo = 0, string kritikKombinasyon = "",
        KazikTanimi? kazik = null)
    {
        // The breakout depth setting replaces the default 5 cm cover passed to the detailed
        // overload.
        var (paspayiCm, kirilmaYoneten) = m.Ayarlar.KancaKirilmaDerinligi();
        return Coz(
            kazik ?? m.Kazik, m.RadyeKalinlikM, m.RadyeBetonSinifi, cekmeKn, basMomentiKnM, m.Ayarlar.Ankraj,
            m.Ayarlar.KancaAzaltmaCarpani, m.Ayarlar.BaslikliAzaltmaCarpani, paspayiCm,
            kritikKazikNo, kritikKombinasyon, kirilmaYoneten);
    }

    /// <summary>Plan durumundan kritik çekmeyi ve momenti bulur: yük zarfındaki en küçük eksenel kuvvet (negatifse çekme),
    /// tasarım zarfındaki en büyük birleşik moment; tasarım zarfı yoksa çoklu çözümde yanal yüklü kazıkların en büyük momenti.
    /// </summary>
    public static (double CekmeGirisKn, double MaksMKnM, int KritikKazikNo, string KritikKombinasyon)
        KritikHal(KazikPlanDurumu durum)
    {
        var cekmeGiris = 0.0;
        var maksM = 0.0;
        var kritik = 0;
        var kombinasyon = "";

        // Yük zarfında en küçük eksenel kuvvet (negatif: çekme)
        if (durum.SonYukZarfi?.Kaziklar is { Count: > 0 } zarf)
        {
            // Ascending order puts the most negative axial force first. A pile counts as critical
            // only when that force is tensile.
            var en = zarf.OrderBy(z => z.NMinKn).First();
            if (en.NMinKn < 0)
            {
                // The sign is flipped so tension travels as a positive magnitude.
                cekmeGiris = -en.NMinKn;
                kritik = en.No;
            }
            // The combination is taken even without tension. The design envelope replaces it only
            // while no tensile pile was found.
            kombinasyon = en.NMinKombinasyon ?? "";
        }

        // Tasarım zarfı varsa en büyük birleşik moment; yoksa çoklu çözüm
        if (durum.SonTasarimZarfi?.Kaziklar is { Count: > 0 } tasarim)
        {
            var en = tasarim.OrderByDescending(z => z.MaksBirlesikKnM).First();
            maksM = en.MaksBirlesikKnM;
            if (kritik == 0) { kritik = en.No; kombinasyon = en.Kombinasyon; }
        }
        else if (durum.SonCokluCozum is { Hesaplandi: true } cc
                 && cc.Kaziklar.Where(k => k.YanalVar).OrderByDescending(k => k.MaksMKnM).FirstOrDefault() is { } tip)
        {
            maksM = tip.MaksMKnM;
            // This branch keeps the load-envelope combination name even when it sets the pile
            // number.
            if (kritik == 0) kritik = tip.No;
        }

        return (cekmeGiris, maksM, kritik, kombinasyon);
    }

    public static KancaAcilimSonucu? DurumdanCoz(KazikPlanDurumu durum)
    {
        var proje = durum.Proje;
        // Without reinforcement on the project's pile there is no result at all.
        if (!proje.Kazik.Donati.Var) return null;

        var (cekmeGirisKn, maksMKnM, kritikKazikNo, kritikKombinasyon) = KritikHal(durum);
        return Coz(
            proje, cekmeGirisKn, maksMKnM, kritikKazikNo, kritikKombinasyon);
    }

    /// <summary>Çekme ve basınç momentinden çubuk talebini, kenetlenme boyunu ve radye içi kanca açılımını hesaplar.</summary>
    public static KancaAcilimSonucu Coz(
        KazikTanimi kazik,
        double radyeKalinlikM,
        string radyeBetonSinifi,
        double cekmeKn,
        double basMomentiKnM,
        AnkrajCozumu ankraj,
        double kancaCarpani,
        double baslikliCarpani,
        double paspayiCm = 5.0,
        int kritikKazikNo = 0,
        string kritikKombinasyon = "",
        string kirilmaYoneten = "")
    {
        // Absolute values make the result independent of the caller's sign convention.
        var sonuc = new KancaAcilimSonucu
        {
            KritikKazikNo = kritikKazikNo,
            KritikKombinasyon = kritikKombinasyon,
            AnkrajTipi = ankraj,
            CekmeKn = Math.Abs(cekmeKn),
            BasMomentiKnM = Math.Abs(basMomentiKnM),
        };
        // Each early return leaves Hesaplandi false, with only the explanatory note.
        var donati = kazik.Donati;
        if (!donati.Var || donati.CubukAdedi < 1 || donati.CubukCapiMm <= 1e-9)
        { sonuc.Notlar.Add(K("Donatı tanımlı değil (adet/çap sıfır).")); return sonuc; }
        if (radyeKalinlikM <= 1e-9)
        { sonuc.Notlar.Add("Radye kalınlığı sıfır/geçersiz — kanca boyu + ANKRAJİ hesabı hesaplanacak."); return sonuc; }
        var fckMpa = Beton.FckMpa(radyeBetonSinifi);
        if (fckMpa <= 1e-9 || !Beton.Tanimli(radyeBetonSinifi))
        { sonuc.Notlar.Add(K("Beton fck tanımsız ({0}) — TS 500 denklemi 7.7.1a/7.7.3 çıkmış olmadan hesaplanamıyor.", radyeBetonSinifi)); return sonuc; }

        var fctdMpa = 0.35 * Math.Sqrt(fckMpa) / 1.5;
        // This holds the characteristic yield strength. Any class other than BSt500 is taken as
        // 420 MPa.
        var fydMpa = donati.CelikSinifi == CelikSiniflari.BSt500 ? 500.0 : 420.0;
        var fyd = fydMpa / 1.15;
        sonuc.FydMpa = fyd;
        var capMm = donati.CubukCapiMm;
        sonuc.CubukCapiMm = capMm;
        var capM = capMm / 1000.0;

        // Çubuk talebi: eksenel çekme ya da basınç momentinden gelen eşdeğer çekme.
        var alanMm2 = Math.PI * Math.Pow(capMm / 10.0, 2) / 4.0;
        var cubukTan = sonuc.CekmeKn / Math.Max(1, donati.CubukAdedi);
        var kab = DaireKesitPM.CubukYaricapCm(kazik.CapM, donati.PaspayiCm, donati.FretCapiMm, capMm);
        // The lever arm is the bar-circle diameter in metres, derived from the radius in cm. The
        // 0.05 m floor stops tiny piles producing unbounded bar forces.
        var kol = Math.Max(0.05, 2.0 * kab / 100.0);
        // Integer division counts a third of the bars as tensile, never fewer than one. For
        // example, 8 bars gives 2 and 2 bars gives 1.
        var bir = Math.Max(1, donati.CubukAdedi / 3);
        // The moment becomes an equivalent force per tensile bar over 0.8 of the lever arm.
        // Example: 100 kN·m, arm 0.6 m and 2 bars give 100 / 0.96 = 104.2 kN.
        var mommert = sonuc.BasMomentiKnM > 1e-9
            ? sonuc.BasMomentiKnM / (0.8 * kol * bir) : 0.0;
        sonuc.CubukCekmesiKn = Math.Max(cubukTan, mommert);
        sonuc.TalepKaynagi = mommert > cubukTan ? "Basınç momenti" : "Çekme";
        // cm²/10000 gives m², and kN/m² divided by 1000 gives MPa. Example: 100 kN on Φ20 gives
        // 318.3 MPa.
        sonuc.CubukGerilmesiMpa = alanMm2 > 1e-9 ? sonuc.CubukCekmesiKn / (alanMm2 / 10000.0) / 1000.0 : 0.0;

        // Pass the characteristic strength (500 or 420), not fyd. TamLbM divides by 1.15 itself,
        // so passing fyd would reduce it twice and shorten the length.
        var lbTamM = TamLbM(capMm, fckMpa, fydMpa);
        sonuc.LbTamM = lbTamM;
        // The ratio is clamped to [0, 1], so stress above fyd never lengthens past the full
        // length. It falls back to 1 when fyd is zero. It only feeds LbOranliM, while the required
        // length below uses the full length.
        var oran = fyd > 1e-9 ? Math.Clamp(sonuc.CubukGerilmesiMpa / fyd, 0.0, 1.0) : 1.0;
        sonuc.LbOranliM = Math.Max(20.0 * capM, lbTamM * oran);
        // Hooks are limited to 0.4–1.0 and headed bars to 0.3–1.0. Any other solution gets no
        // reduction.
        sonuc.AnkrajCarpani = ankraj is AnkrajCozumu.Kanca90 or AnkrajCozumu.Kanca180
            ? Math.Clamp(kancaCarpani, 0.4, 1.0)
            : ankraj == AnkrajCozumu.BaslikliBar
                ? Math.Clamp(baslikliCarpani, 0.3, 1.0)
                : 1.0;
        // The 20Φ floor applies whatever the factor. Example: 0.751 × 0.7 = 0.526 m, which stays
        // above 0.40 m.
        sonuc.GerekenBoyM = Math.Max(20.0 * capM, lbTamM * sonuc.AnkrajCarpani);

        var geo = RadyeAnkrajGeometrisi.Kur(kazik, radyeKalinlikM, ankraj, paspayiCm, kirilmaYoneten);
        sonuc.Geometri = geo;
        sonuc.MevcutDuzBoyM = geo.MevcutDuzBoyM;
        // The tolerance lets an available length equal to the required one pass.
        sonuc.Sagliyor = sonuc.MevcutDuzBoyM >= sonuc.GerekenBoyM - 1e-9;
        sonuc.KancaGerekli = ankraj is AnkrajCozumu.Kanca90 or AnkrajCozumu.Kanca180;

        if (sonuc.KancaGerekli)
        {
            sonuc.BukumAcisiDerece = geo.BukumAcisiDerece;
            // This multiple only appears in the note. The bend diameter itself comes from the
            // geometry.
            var icBukumCarpani = IcBukumCapiCapKati(capMm);
            sonuc.IcBukumCapiMm = geo.IcBukumCapiMm;
            // Dividing the diameter in mm by 20 gives the radius in cm. For example, 120 mm gives
            // 6 cm.
            sonuc.IcBukumYaricapiCm = sonuc.IcBukumCapiMm / 20.0;
            sonuc.KuyrukCm = geo.KuyrukCm;
            var yayYaricapCm = geo.YayYaricapiCm;
            sonuc.YayBoyuCm = geo.YayCm;
            sonuc.DuzBoyCm = geo.RadyeIciDuzCm;
            sonuc.AcilimBoyuCm = sonuc.DuzBoyCm + sonuc.YayBoyuCm + sonuc.KuyrukCm;
            // A 180° hook turns back, so it occupies the full bend diameter in height. A 90° hook
            // occupies one radius.
            sonuc.KancaYuksekligiCm = ankraj == AnkrajCozumu.Kanca180
                ? sonuc.DuzBoyCm + 2.0 * yayYaricapCm
                : sonuc.DuzBoyCm + yayYaricapCm;
            sonuc.Notlar.Add(
                $"Kanca 7.6.5: {sonuc.BukumAcisiDerece:0.0}° kırıma {icBukumCarpani:0.0}Φ iç büküm (iç çap {sonuc.IcBukumCapiMm:0.0} mm); "
                + (ankraj != AnkrajCozumu.Kanca180 ? $"{sonuc.KuyrukCm:0} cm'lik son kuyruk." : $"{sonuc.KuyrukCm:0} cm son düz kuyruk."));
            sonuc.Notlar.Add(K(
                "Ankraj boyunun oluşturacağı donatı boyu: düz parça {0} + {1} + {2} = {3} cm; tavsiye edilen kanca — kırılma derecesi {4:0.#}°, iç çap {5} cm Φ{6}.",
                sonuc.DuzBoyCm, sonuc.YayBoyuCm, sonuc.KuyrukCm, sonuc.AcilimBoyuCm,
                sonuc.BukumAcisiDerece, sonuc.IcBukumYaricapiCm, capMm / 20.0));
            // MevcutDuzBoyM is in metres, so it is scaled to cm before the comparison.
            if (sonuc.KancaYuksekligiCm > sonuc.MevcutDuzBoyM * 100.0 + 1e-6)
                sonuc.Notlar.Add(K(
                    "Düz parça ({0:0} cm) radye içi kırılma hattından uzun kumbara ({1:0} cm): kanca C2 (altta ort ne kadar derinliğe iner) sınır dışına çarpacak — kanca geçilmez (bir üst ankrajı/radye kalınlığını artırın).",
                    sonuc.KancaYuksekligiCm, sonuc.MevcutDuzBoyM * 100.0));
        }
        else
        {
            // Kancasız çözüm: yalnızca düz parça
            sonuc.DuzBoyCm = geo.RadyeIciDuzCm;
            // Without a hook, the cut length is just the straight part.
            sonuc.AcilimBoyuCm = sonuc.DuzBoyCm;
            sonuc.Notlar.Add(K("Ankraj 1–5: sadece düz yönlü bindirme."));
        }

        sonuc.Notlar.Add(
            $"Çekme: {sonuc.TalepKaynagi} · N={sonuc.CekmeKn:0.#} kN, ankraj {donati.CubukAdedi} çubuk = {cubukTan:0.#} kN/çubuk"
            + (sonuc.BasMomentiKnM > 1e-9
                ? $"; eşdeğer çekme = {mommert:0.#} kN (pozitif moment {sonuc.BasMomentiKnM:0.#} kN·m'deki eşdeğer çekmeyle, kol {kol:0.###} m ve {bir} bar)"
                : " — üstte basınç momenti yok")
            + $" → σ={sonuc.CubukGerilmesiMpa:0.#} MPa"
            + $" [fyd={fyd:0.0}]; azaltma α={oran:0.##} (frp/fyd).");
        sonuc.Notlar.Add(K("Bindirme ankraj notası: çabukların çapları farklıysa payı KÜÇÜK OLANDAN 1.3l·m (TS 500 7.7.10) hesaplayın; bu motorda tasarımda TS500, bu noktadaki kısıta giren çupuk çapını uygular."));
        sonuc.Notlar.Add(
            $"TS 500 7.7.3  Madde 7.: Tam frp = 0.12·(fyd/fctd)·Φ = {lbTamM:0.###} m ≥ 20Φ = {20.0 * capM:0.###} m (fctd = {fctdMpa:0.00} MPa); "
            + $"ankraj çarpanı {sonuc.AnkrajCarpani:0.##} → gereken {sonuc.GerekenBoyM:0.###} m. "
            + $"Düz boy: radye kalınlığı {geo.RadyeKalinlikCm:0.#} cm, betonun kırılma derinliği {geo.KirilmaDerinligiCm:0.#} cm. Kullanılan: {sonuc.MevcutDuzBoyM:0.###} m."
            + (sonuc.Sagliyor ? " ✔" : " ✘ BOYUT GEREKLİ"));
        sonuc.Notlar.Add(K("Donatı seçimi payı: {0:0.#} m (ankraj modeli ve çap oranına göre).", sonuc.LbOranliM));
        // This is reached only after every input check has passed.
        sonuc.Hesaplandi = true;
        return sonuc;
    }
}
