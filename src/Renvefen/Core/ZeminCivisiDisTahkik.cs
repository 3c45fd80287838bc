/*
 * Computes the external stability checks of a soil-nail wall as static, stateless functions.
 * TabandaKayma validates its input and chooses an active pressure coefficient: a given Ka,
 * inclined Rankine, or Coulomb, with Mononobe-Okabe in seismic modes. It then sums driving and
 * resisting forces per metre of wall and returns them with explanatory notes. EsdegerArkaEgim,
 * BlokTabanUzunlugu, BlokGeometrisi and BlokGenisligiOner derive the back slope angle, block
 * length, top width and area that can feed that input. DeneyProgramiKur turns per-row nail results
 * into test rows with loading schedules from KbdCizelgesi and KdCizelgesi, and test counts from
 * ZeminCinsiSayisi and CiviliKaziAsamasiSayisi. DeneyMetni renders the program as report lines,
 * and all user-facing text comes from RenvefenExceptionMessages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Renvefen.Core;
using QuadeLin.Cizim;

namespace Renvefen.Core;

/// <summary>
/// Zemin çivisi duvarının dış stabilite tahkiki: tabanda kayma, aktif itki katsayıları
/// (Coulomb, eğimli Rankine, Mononobe-Okabe), kayan blok geometrisi ve çivi deney programı.
///
/// Bu sınıf UI'dan bağımsız, saf geometri/mekanik hesabı taşır; test edilebilir.
/// </summary>
public static partial class ZeminCivisiDisTahkik
{
    /// <summary>TS EN 1997-1 Tablo 3.16 kısmi katsayıları.</summary>
    public const double Tablo316SabitDst = 1.35;
    /// <summary>
    /// Used only in partial-factor mode without an earthquake: a permanent surcharge passes the
    /// constant above through katsayilar.Artir, and a transient one passes this value.
    /// </summary>
    public const double Tablo316HareketliDst = 1.50;

    /// <summary>
    /// Tabanda boğumlu bir <see cref="TabandaKaymaGirdisi"/> için kayma tahkiki.
    /// </summary>
    public static TabandaKaymaSonucu TabandaKayma(TabandaKaymaGirdisi g, CiviKismiKatsayilari? katsayilar = null)
    {
        // Failures are collected rather than returned one by one, so a single invalid result lists
        // every missing input together.
        var haller = new List<string>();
        if (g.KaziDerinligiM <= 0) haller.Add(RenvefenExceptionMessages.SabitKaziDerinligiMPozitif());
        if (g.BlokGammaKnM3 <= 0) haller.Add(RenvefenExceptionMessages.SabitBlokBirimAgirligiKnM3Pozitif());
        if (g.ArkaGammaKnM3 <= 0) haller.Add(RenvefenExceptionMessages.SabitArkaDolguBirimAgirligiKnM3Pozitif());
        if (g.BlokGenisligiM <= 0) haller.Add(RenvefenExceptionMessages.SabitBlokGenisligiMPozitif());
        // The base needs at least some friction or some cohesion; with both non-positive there
        // would be no sliding resistance at all.
        if (g.TabanPhiDerece <= 0 && g.TabanKohezyonKpa <= 0) haller.Add(RenvefenExceptionMessages.SabitTabanDayanimiPozitif());
        // Ka must either be given directly (positive) or be computable from the backfill friction
        // angle.
        if (g.Ka <= 0 && g.ArkaPhiDerece <= 0) haller.Add(RenvefenExceptionMessages.SabitAktifItkiLoglamasiBilinmiyor());
        if (haller.Count > 0)
            return new TabandaKaymaSonucu { Gecerli = false, Gecersizlik = $"{RenvefenExceptionMessages.HesapGirdileriEksikTitle()}: " + string.Join(", ", haller) + "." };

        double H = g.KaziDerinligiM;
        double B = g.BlokGenisligiM;
        // A negative face inclination is clamped to zero, so the face is then handled as vertical.
        double yuzEgimi = Math.Max(0.0, g.YuzEgimiDerece);
        double tanE = Math.Tan(yuzEgimi * Math.PI / 180.0);
        bool depremVar = g.Kh > 1e-9;
        // Kh at or below 1e-9 means no earthquake. In mode Yok with Kh > 0, only the block inertia
        // Kh·W is added. In MononobeOkabe mode, only the seismic thrust Kae replaces the static
        // thrust. In any other mode, both apply.
        bool depremItkisi = depremVar && g.DepremKipi != KaymaDepremKipi.Yok;
        bool ataletVar = depremVar && g.DepremKipi != KaymaDepremKipi.MononobeOkabe;

        // Blok üst genişliği hazır aktarılır; yoksa taban genişliğinden yüz eğimine göre türetilir.
        double blokUstGenislik = double.IsFinite(g.BlokUstGenislikM) ? g.BlokUstGenislikM : (B - (H * tanE));
        // Example: B = 6 m, H = 8 m and a 10° face give tanE ≈ 0.176, so the derived top width is
        // 6 − 1.41 = 4.59 m. A NaN BlokUstGenislikM selects this derivation.
        if (blokUstGenislik <= 0)
            return new TabandaKaymaSonucu { Gecerli = false, Gecersizlik = RenvefenExceptionMessages.TabandaKaymaBlokUstGenisligiSifir(blokUstGenislik, yuzEgimi) };

        // h1 is the height the thrust acts over: excavation depth plus the rise of the back slope
        // across the block top. With H = 8, a top width of 4.59 and a 10° slope, h1 = 8 + 0.81 =
        // 8.81 m.
        double h1 = H + blokUstGenislik * Math.Tan(g.ArkaEgimEsdegerDerece * Math.PI / 180.0);

        string kRankineNot;
        double Ka;
        // A directly entered Ka skips the back-slope check and method selection; only the note
        // records its origin.
        if (g.Ka > 0)
        {
            Ka = g.Ka;
            kRankineNot = RenvefenExceptionMessages.TabandaKayma37KaDogrudanGirildi();
        }
        else
        {
            // Arka eğim φ'ye ulaşırsa aktif itki tanımsızdır.
            if (g.ArkaEgimEsdegerDerece > g.ArkaPhiDerece - 1e-9)
                    return new TabandaKaymaSonucu
                    {
                        Gecerli = false,
                        Gecersizlik = RenvefenExceptionMessages.TabandaKaymaArkaEgimPhiCokYakin(g.ArkaEgimEsdegerDerece, g.ArkaPhiDerece)
                    };
            // Inclined Rankine is used only for faces flatter than 8°; a steeper face falls back
            // to Coulomb, and kNot records the switch.
            var rankineUygun = g.KaYontemi == KaymaKaYontemi.RankineEgimli && yuzEgimi < 7.999999999;
            var kNot = string.Empty;
            if (g.KaYontemi == KaymaKaYontemi.RankineEgimli && yuzEgimi >= 7.999999999)
                kNot = RenvefenExceptionMessages.TabandaKaymaRankineYerineCoulomb(yuzEgimi);
            if (rankineUygun)
            {
                Ka = RankineEgimliKa(g.ArkaPhiDerece, g.ArkaEgimEsdegerDerece);
                kRankineNot = string.Format(RenvefenExceptionMessages.TabandaKayma37KaRankine(), g.ArkaPhiDerece, g.ArkaEgimEsdegerDerece);
            }
            else
            {
                // Coulomb takes θ = 90° + face inclination (90° for a vertical face) and uses the
                // back slope angle both as wall friction δ and as surface slope β.
                Ka = CoulombKa(g.ArkaPhiDerece, 90.0 + yuzEgimi, g.ArkaEgimEsdegerDerece, g.ArkaEgimEsdegerDerece);
                kRankineNot = (kNot.Length > 0 ? kNot + "; " : string.Empty) + string.Format(RenvefenExceptionMessages.TabandaKayma37KaCoulomb(), g.ArkaPhiDerece, 90.0 + yuzEgimi, g.ArkaEgimEsdegerDerece, g.ArkaEgimEsdegerDerece);
            }
            // Either helper returns NaN in undefined cases; NaN or a non-positive coefficient
            // stops the check with the method note in the message.
            if (!double.IsFinite(Ka) || Ka <= 0)
                return new TabandaKaymaSonucu { Gecerli = false, Gecersizlik = RenvefenExceptionMessages.TabandaKayma37FhwaHesap(kRankineNot) };
        }

        // Blok ağırlığı
        double blokAlani = double.IsFinite(g.BlokAlaniM2) && g.BlokAlaniM2 > 0
            ? g.BlokAlaniM2
            : (B * H - 0.5 * H * H * tanE);
        // The default area B·H − ½·H²·tanE is the block with its sloping face cut off. With B = 6,
        // H = 8 and tanE = 0.176 this is 48 − 5.64 = 42.36 m²/m; at 20 kN/m³ that gives W ≈ 847
        // kN/m.
        double W = g.BlokGammaKnM3 * blokAlani;
        // Static thrust ½·Ka·γ·h1². With Ka = 0.3, γ = 18 and h1 = 8.81: 0.5·0.3·18·77.6 ≈ 209.6
        // kN/m. Pa is computed and reported even when seismic thrust replaces it.
        double Pa = 0.5 * Ka * g.ArkaGammaKnM3 * h1 * h1;
        double Kae = double.NaN;
        double Pae = double.NaN;
        if (depremItkisi)
        {
            // The wall back is passed as −face inclination, δ and β both equal the back slope, and
            // kv is zero.
            Kae = MononobeOkabeKae(g.ArkaPhiDerece, -yuzEgimi, g.ArkaEgimEsdegerDerece, g.ArkaEgimEsdegerDerece, g.Kh, 0.0);
            if (!double.IsFinite(Kae) || Kae <= 0)
                return new TabandaKaymaSonucu { Gecerli = false, Gecersizlik = RenvefenExceptionMessages.TabandaKaymaDepremGecersiz(g.ArkaPhiDerece - Math.Atan(g.Kh) * 180.0 / Math.PI - g.ArkaEgimEsdegerDerece) };
            Pae = 0.5 * Kae * g.ArkaGammaKnM3 * h1 * h1;
        }
        // When seismic thrust applies it replaces the static thrust entirely, and its coefficient
        // also scales the surcharge thrust below.
        double pAktif = depremItkisi ? Pae : Pa;
        double itkiK = depremItkisi ? Kae : Ka;
        // The thrust is inclined at the back slope angle. Its horizontal part drives sliding; its
        // vertical part adds to the normal force on the base.
        double deltaCos = Math.Cos(g.ArkaEgimEsdegerDerece * Math.PI / 180.0);
        double deltaSin = Math.Sin(g.ArkaEgimEsdegerDerece * Math.PI / 180.0);
        double pAktifYatay = pAktif * deltaCos;
        double pAktifDusey = pAktif * deltaSin;

        // Sürşarjın yatay itkisi ve pseudo-statik atalet kuvveti.
        double pSsAktifYatay = itkiK * g.SurarjKpa * h1;
        double inertiaR = ataletVar ? g.Kh * W : 0.0;

        // Kalıcı sürşarj blok üstünde düşey yük olarak direnci artırır; geçici sürşarj
        // yalnız itkiye katılır.
        bool surcharge_kalici = g.SursarjTuru == LoadKind.Permanent;
        // NaN means the surcharge covers the whole block top; any given width is clamped to
        // between zero and the top width.
        double blokUstW = double.IsNaN(g.SursarjBlokUstuGenislikM)
            ? blokUstGenislik
            : Math.Clamp(g.SursarjBlokUstuGenislikM, 0.0, blokUstGenislik);
        double vSurcharge = surcharge_kalici ? g.SurarjKpa * blokUstW : 0.0;
        var tanFi = Math.Tan(g.TabanPhiDerece * Math.PI / 180.0);
        // Frictional resistance is the normal force times tan of the base friction angle; cohesion
        // then adds c·B. With a normal force of 900 kN/m, φ = 30° and c = 5 kPa over 6 m: 519.6 +
        // 30 = 549.6 kN/m.
        double Q = (W + pAktifDusey + vSurcharge) * tanFi;
        double resistance = Q + (g.TabanKohezyonKpa * B);

        // Partial factors apply only when the input asks for them and a factor set is supplied.
        // Otherwise every factor stays 1 and the required safety ratio from the input is reported
        // instead.
        bool kismiEsas = g.KismiEsas && katsayilar != null;
        double kDeprem = 1.0, kSursarj = 1.0, kResistance = 1.0;

        if (kismiEsas)
        {
            kDeprem = katsayilar.EtkiKatsayisi(depremVar);
            // Under an earthquake the surcharge takes the same action factor as the seismic case
            // instead of the permanent or transient one.
            kSursarj = depremVar ? katsayilar.EtkiKatsayisi(true) : katsayilar.Artir(surcharge_kalici ? Tablo316SabitDst : Tablo316HareketliDst);
            // The 1e-9 floor keeps the capacity division below from dividing by zero.
            kResistance = Math.Max(g.ZeminDirenciGammaRe, 1e-9);
        }

        // Driving force: kDeprem applies to thrust plus inertia, and kSursarj applies to the
        // surcharge thrust alone.
        double disX = kDeprem * (pAktifYatay + inertiaR) + kSursarj * pSsAktifYatay;
        double capacity = resistance / kResistance;

        var son = new TabandaKaymaSonucu
        {
            Gecerli = true,
            BlokGenisligiM = B,
            BlokAgirligiKnM = W,
            KaKullanilan = Ka,
            DeviriciKnM = disX,
            DirencKnM = capacity,
            GerekliGuvenlik = kismiEsas ? 1.0 : g.GerekliGuvenlik,
            H1M = h1,
            BetaEqDerece = g.ArkaEgimEsdegerDerece,
            DeltaDerece = g.ArkaEgimEsdegerDerece,
            PaKnM = Pa,
            KaeKullanilan = Kae,
            PaeKnM = Pae,
            EsKnM = pSsAktifYatay,
            AtaletKnM = inertiaR,
            SursarjDuseyKnM = vSurcharge,
            RsKnM = resistance,
            GammaRe = kResistance,
        };
        if (kismiEsas)
        {
            // The partial-factor note comes first so the factors used are listed before the
            // derivation notes.
            son.Notlar.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaKismiEsasNot(), inertiaR > 0 ? RenvefenExceptionMessages.TabandaKaymaInertiaEsnekUyus() : string.Empty, kDeprem, surcharge_kalici ? RenvefenExceptionMessages.TabandaKaymaPermanent() : RenvefenExceptionMessages.TabandaKaymaTransient(), kSursarj, surcharge_kalici ? RenvefenExceptionMessages.TabandaKaymaKaliciSursarjEki() : string.Empty, surcharge_kalici ? string.Empty : RenvefenExceptionMessages.TabandaKaymaOpenQuotedTransient(), kResistance));
        }
        // When no Ka note was built, a placeholder text is used. The area note depends on whether
        // the area was supplied or derived.
        son.Notlar.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaDepremYanMinNot(), B, H, yuzEgimi, W, Ka, kRankineNot.Length > 0 ? kRankineNot : RenvefenExceptionMessages.TabandaKaymaKaNotuYok(), double.IsFinite(g.BlokAlaniM2) && g.BlokAlaniM2 > 0 ? string.Format(RenvefenExceptionMessages.TabandaKaymaBlokAlanDogrudanAktarildi(), blokAlani, blokUstGenislik) : RenvefenExceptionMessages.TabandaKaymaBlokAlanMetninden()));
        son.Notlar.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaArkaEgimNot(), g.ArkaEgimEsdegerDerece, string.IsNullOrWhiteSpace(g.ArkaEgimNotu) ? string.Empty : RenvefenExceptionMessages.Space() + g.ArkaEgimNotu + RenvefenExceptionMessages.TabandaKaymaHedefKotuyaGoreMetin(), h1));
        // Seismic thrust gets a note comparing Kae/Pae with the static Pa; inertia-only
        // earthquakes get a note with Kh, W and Kh·W.
        if (depremItkisi)
        {
            son.Notlar.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaDepremEtkisiNot(), g.Kh, Math.Atan(g.Kh) * 180.0 / Math.PI, Kae, Pae, Pa, g.DepremKipi == KaymaDepremKipi.MononobeOkabe ? RenvefenExceptionMessages.TabandaKaymaDepremSonucMedNot() : RenvefenExceptionMessages.TabandaKaymaDepremSonucPseudoStatik()));
        }
        else if (depremVar)
        {
            son.Notlar.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaDepremAgirlikNot(), g.Kh, W, inertiaR));
        }

        son.Notlar.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaItkiNot(), pAktifYatay, pSsAktifYatay, inertiaR, disX));
        son.Notlar.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaDirenNot(), g.TabanKohezyonKpa * B, W, pAktifDusey, vSurcharge, Q, resistance, capacity));

        son.Notlar.Add(surcharge_kalici ? RenvefenExceptionMessages.TabandaKaymaSursarjKalici() : RenvefenExceptionMessages.TabandaKaymaSursarjGeciciStatik());
        son.Notlar.Add(RenvefenExceptionMessages.TabandaKaymaDestekYatay());
        // This extra note is added only for the FhwaGec7_2015 regulation choice.
        if (g.Yonetmelik == CiviYonetmeligi.FhwaGec7_2015)
        {
            son.Notlar.Add(RenvefenExceptionMessages.TabandaKaymaPekApprox());
        }
        son.Notlar.Add(RenvefenExceptionMessages.TabandaKaymaCekmeElemanNot());
        return son;
    }

    /// <summary>Coulomb aktif itki katsayısı.
    /// <para>
    /// Ka = sin²(θ+φ) / ( sin²θ · sin(θ−δ) · [1 + √( sin(φ+δ)·sin(φ−β) / (sin(θ−δ)·sin(θ+β)) )]² )
    /// </para>
    /// θ: duvar arka yüzünün yatayla yaptığı açı,
    /// δ: duvar-zemin arayüzü sürtünme açısı, β: arka dolgu yüzey eğimi.
    /// Tanımsız durumlarda NaN döner.
    /// </summary>
    public static double CoulombKa(double phiDerece, double thetaDerece, double deltaDerece, double betaDerece)
    {
        var d = Math.PI / 180.0;
        var phi = phiDerece * d;
        var theta = thetaDerece * d;
        var delta = deltaDerece * d;
        var beta = betaDerece * d;
        var sin_num = Math.Sin(phi + delta) * Math.Sin(phi - beta);
        var sin_denominat = Math.Sin(theta - delta) * Math.Sin(theta + beta);
        // sin_num negatif ise (β > φ) kök gerçek değildir.
        if (sin_num < -1e-12 || sin_denominat <= 1e-12) return double.NaN;
        // Max(0, …) absorbs negatives within the −1e-12 tolerance so Math.Sqrt never receives a
        // negative value.
        var sqrt = 1.0 + Math.Sqrt(Math.Max(0.0, sin_num) / sin_denominat);
        double f = Math.Sin(theta) * Math.Sin(theta) * Math.Sin(theta - delta) * sqrt * sqrt;
        if (f <= 1e-12) return double.NaN;
        // Check: φ = 30°, θ = 90°, δ = β = 0 gives sin²120° / (1·1·[1 + √(0.5·0.5)]²) = 0.75 /
        // 2.25 = 0.333, the Rankine value for a level backfill.
        return Math.Pow(Math.Sin(theta + phi), 2) / f;
    }

    /// <summary>Eğimli yüzeyli Rankine aktif itki katsayısı.
    /// Ka = cosβ (cosβ − √(cos²β − cos²φ)) / (cosβ + √(cos²β − cos²φ))
    /// β > φ ise NaN döner.
    /// </summary>
    public static double RankineEgimliKa(double phiDerece, double betaDerece)
    {
        var d = Math.PI / 180.0;
        var beta = betaDerece * d;
        var phi = phiDerece * d;
        var cosB = Math.Cos(beta);
        var cosPhi = Math.Cos(phi);
        var radikal = cosB * cosB - cosPhi * cosPhi;
        // The radical is negative when β exceeds φ, since cosβ then drops below cosφ.
        if (radikal < -1e-12) return double.NaN;
        var karekok = Math.Sqrt(Math.Max(0.0, radikal));
        // Check: β = 0 reduces this to (1 − sinφ)/(1 + sinφ); for φ = 30° that is 0.5 / 1.5 =
        // 0.333.
        return cosB * (cosB - karekok) / (cosB + karekok);
    }

    /// <summary>Mononobe-Okabe sismik aktif itki katsayısı Kae.
    /// `alfaUs` duvar arka yüz eğimi, `beta` arka dolgu yüzey eğimi, `delta` arayüz
    /// sürtünme açısı.
    /// θ_g = atan(Kh / (1 − Kv))
    /// Kae = cos²(φ − θ_g − α) / ( cosθ_g · cos²α · cos(α + δ + θ_g) · [1 + √( sin(φ+δ)·sin(φ−θ_g−β) / (cos(δ+α+θ_g)·cos(β−α)) )]² )
    /// Tanımsız durumlarda NaN döner.
    /// </summary>
    public static double MononobeOkabeKae(double phiDerece, double alfaUsDerece, double deltaDerece, double betaDerece, double kh, double kv)
    {
        var d = Math.PI / 180.0;
        var phi = phiDerece * d;
        var alfaUs = alfaUsDerece * d;
        var delta = deltaDerece * d;
        var beta = betaDerece * d;
        // 1 − kv is floored at 1e-9 so the angle stays finite. For kh = 0.2 and kv = 0, θ_g =
        // atan(0.2) ≈ 11.31°.
        var thetaG = Math.Atan(kh / Math.Max(1e-9, 1.0 - kv));

        var num = Math.Sin(phi - thetaG - beta);
        // A negative sine means φ − θ_g − β has gone below zero, so the seismic wedge has no real
        // solution.
        if (num < -1e-12) return double.NaN;
        var den = Math.Cos(delta + thetaG + alfaUs) * Math.Cos(beta - alfaUs);
        if (den <= 1e-12) return double.NaN;
        var sqrt = 1.0 + Math.Sqrt(Math.Max(0.0, Math.Sin(phi + delta) * num) / den);
        var sqrt2 = sqrt * sqrt;
        double baslik = Math.Cos(thetaG) * Math.Cos(alfaUs) * Math.Cos(alfaUs) * Math.Cos(alfaUs + delta + thetaG) * sqrt2;
        if (baslik <= 1e-12) return double.NaN;
        // With kh = 0 and α = δ = β = 0 this gives cos²30° / [1 + √(0.5·0.5)]² = 0.75 / 2.25 =
        // 0.333, matching the static Coulomb value.
        return Math.Pow(Math.Cos(phi - thetaG - alfaUs), 2) / baslik;
    }

    /// <summary>Duvar tepesinin arkasındaki arazi yüzeyinden eşdeğer arka eğim açısı.
    /// Tepeden kazı derinliğinin iki katı uzaklığa kadar olan yüzey tek bir doğru ile
    /// temsil edilir; arazi aşağı iniyorsa eğim sıfır alınır.</summary>
    public static (double EgimDegeri, string Aciklama) EsdegerArkaEgim(Polyline arazi, double xTepe, double yTepe, int tutulanIsaret, double h)
    {
        // A terrain with fewer than two points, or no height, gives a zero slope with the default
        // explanation.
        if (arazi.Count < 2 || h <= 1e-9) return (0.0, RenvefenExceptionMessages.TabandaKaymaEsdegerArkaEgim1());
        double dx = 2.0 * h;
        // The chord runs 2h from the crest; tutulanIsaret multiplies the offset and so picks the
        // side of the wall it is measured on.
        double dy = arazi.YAt(xTepe + tutulanIsaret * dx) - yTepe;
        bool duz = true;
        // Seven interior points at eighths of the chord are compared with the terrain. Any
        // deviation over 0.001 marks the surface as not straight, which changes only the
        // explanation text, not the angle.
        for (int i = 1; i < 8; i++)
        {
            double x = xTepe + tutulanIsaret * dx * i / 8.0;
            double y = yTepe + dy * i / 8.0;
            if (Math.Abs(arazi.YAt(x) - y) > 0.001) { duz = false; break; }
        }
        // Ground falling away from the crest gives zero slope, and the text reports the distance
        // and the drop.
        if (dy < -1e-9)
            return (0.0, string.Format(RenvefenExceptionMessages.TabandaKaymaEsdegerArkaEgim2(), dx, -dy));
        // Example: h = 5 m gives dx = 10 m; a rise of 2 m gives atan(0.2) ≈ 11.31°.
        return (
            Math.Atan(dy / dx) * 180.0 / Math.PI,
            duz
                ? string.Format(RenvefenExceptionMessages.TabandaKaymaEsdegerArkaEgim3(), dx)
                : string.Format(RenvefenExceptionMessages.TabandaKaymaEsdegerArkaEgim4(), dy, dx));
    }

    /// <summary>Blok taban uzunluğu: her çivi sırası için yüzden tabana yatay mesafe ile
    /// çivinin yatay izdüşümünün toplamının en büyüğü.</summary>
    public static double BlokTabanUzunlugu(ZeminCivisiDuvari duvar)
    {
        // Without rows or a usable face line, the nail-projection estimate is used instead; it
        // returns 0 when there are no rows.
        if (duvar.Siralar.Count == 0 || duvar.Yuz.Count < 2) return BlokGenisligiOner(duvar);
        double tabanX = duvar.TabanNoktasi.X;
        // For each row: the horizontal offset between the face at the nail-head elevation and the
        // base point, plus the nail's horizontal projection. A head 1.5 m from the base with an 8
        // m nail at 15° gives 1.5 + 7.73 = 9.23 m; the largest row wins.
        return duvar.Siralar.Max(s => Math.Abs(duvar.YuzXKotta(s.BaslikKotu) - tabanX)
                                      + s.BoyM * Math.Cos(s.EgimDerece * Math.PI / 180.0));
    }

    /// <summary>Verilen taban uzunluğu için blok üst genişliği ve blok alanı [m²/m].
    /// Alan, derinlik boyunca 200 dilimde, taban uzunluğundan ön yüzün tabana olan yatay
    /// uzaklığı düşülerek toplanır.</summary>
    public static (double BlokUzunlugu, double BlokAlanlariM2DenOncedi)
        BlokGeometrisi(ZeminCivisiDuvari duvar, double bl)
    {
        double H = duvar.DerinlikM;
        double tabanX = duvar.TabanNoktasi.X;
        // For zero depth or a face with fewer than two points, the given length is returned
        // unchanged with zero area.
        if (H <= 1e-9 || duvar.Yuz.Count < 2) return (bl, 0.0);
        // Midpoint rule: each of the 200 strips takes its width at mid-height, and a strip is
        // floored at zero where the face lies farther from the base point than bl.
        int n = 200;
        double dh = H / n;
        double toplamAlan = 0.0;
        for (int i = 0; i < n; i++)
        {
            double tepedenAlt = (i + 0.5) * dh;          // tepe altında ölçülen derinlik
            double kot = duvar.TepeKotu - tepedenAlt;     // mutlak y kotu
            double onX = duvar.YuzXKotta(kot);            // o yükseklikteki ön yüz x'i
            toplamAlan += Math.Max(0.0, bl - Math.Abs(onX - tabanX)) * dh;
        }
        // The first tuple item holds the top width: bl less the horizontal offset of the crest
        // from the base point. For a vertical face it equals bl, and the area is bl·H.
        double ustGenislik = bl - Math.Abs(duvar.TepeNoktasi.X - tabanX);
        return (ustGenislik, toplamAlan);
    }

    /// <summary>Blok genişliği önerisi: çivilerin yatay izdüşümlerinin en büyüğü.</summary>
    public static double BlokGenisligiOner(ZeminCivisiDuvari duvar)
    {
        if (duvar.Siralar.Count == 0) return 0;
        // Example: a 10 m nail at 15° projects 10·cos15° ≈ 9.66 m; the largest projection among
        // rows is returned.
        return duvar.Siralar.Max(s => s.BoyM * Math.Cos(s.EgimDerece * Math.PI / 180.0));
    }

    /// <summary>Çivi deney programını kurar: her sıra için kapasite belirleme deneyi
    /// (P_test = Td·γD·ξ) ve kabul deneyi (P_kabul = Td·K) satırları, yükleme çizelgeleri,
    /// yapısal sınır kontrolleri ve kazı kategorisine göre deney adetleri.</summary>
    public static DeneyProgrami DeneyProgramiKur(ZeminCivisiDuvari duvar,
        IReadOnlyList<CiviSirasiSonucu> siraSonuclari,
        double? gammaD = null, double? ksi = null, double? k = null,
        SlopeModel? model = null)
    {
        // Explicit arguments override the wall's test settings; with no settings object, a default
        // one supplies the values.
        var ayar = duvar.DeneyAyarlari ?? new CiviDeneyAyarlari();
        double dGammaD = gammaD ?? ayar.GammaD;
        double dKsi = ksi ?? ayar.KsiDegeri;
        double dK = k ?? ayar.K;
        // Nail count is the sum over rows of wall length divided by horizontal spacing, left
        // unrounded. A 40 m wall with two rows at 1.5 m gives 26.67 + 26.67 = 53.33. Rows with no
        // spacing add nothing, and a missing wall length gives NaN.
        double toplamCivi = duvar.DuvarUzunluguM > 1e-9
            ? duvar.Siralar.Sum(s => s.YatayAralikM > 1e-9 ? duvar.DuvarUzunluguM / s.YatayAralikM : 0.0)
            : double.NaN;

        int zeminCins = ZeminCinsiSayisi(duvar, model, out var zeminNot);
        int kaziAsama = CiviliKaziAsamasiSayisi(duvar);
        int enAzKbd = 0, enAzKabul = 0;
        double kabulOrani = double.NaN;
        // Category 1, and any other value, keeps both minimums at zero and the acceptance rate
        // NaN. Category 2 uses a 2 % rate; Category 3 uses a 3 % rate with larger floors.
        switch (duvar.Kategori)
        {
            case KaziKategorisi.Kategori2: enAzKbd = Math.Max(3, zeminCins); kabulOrani = 2.0; enAzKabul = Math.Max(3, Math.Max(kaziAsama, zeminCins)); break;
            case KaziKategorisi.Kategori3: enAzKbd = Math.Max(5, 2 * zeminCins); kabulOrani = 3.0; enAzKabul = Math.Max(5, kaziAsama); break;
        }
        // Example: 53.33 nails in Category 2 give ceil(53.33·2/100) = 2, which is raised to the
        // minimum of at least 3.
        double kabulDeneyiAdedi = duvar.Kategori == KaziKategorisi.Kategori1 || double.IsNaN(toplamCivi)
            ? double.NaN : Math.Max(enAzKabul, Math.Ceiling(toplamCivi * kabulOrani / 100.0));

        var prog = new DeneyProgrami
        {
            Kategori = duvar.Kategori,
            ToplamCiviAdedi = double.IsNaN(toplamCivi) ? 0 : toplamCivi,
            KabulOraniYuzde = kabulOrani,
            KabulDeneyiAdedi = kabulDeneyiAdedi,
            EnAzKbdSayisi = enAzKbd,
            KabulEnAzAdet = enAzKabul,
            ZeminCinsiSayisi = zeminCins,
            KaziAsamasiSayisi = kaziAsama,
        };

        double kbdSerbest = ayar.KbdSerbestBoyM;
        foreach (var sonuc in siraSonuclari)
        {
            // Results whose row number has no matching row are skipped, as are rows with no
            // positive design force.
            var sira = duvar.Siralar.FirstOrDefault(s => s.No == sonuc.No);
            if (sira == null) continue;
            // The maximum stripping force is preferred; the design force is used only when that
            // value is NaN.
            double td = double.IsNaN(sonuc.TdMaksSiyrilmaKn) ? sonuc.TasarimKuvvetiKn : sonuc.TdMaksSiyrilmaKn;
            if (td <= 0) continue;
            double tau = ZeminCivisiKurucu.TasarimTauBdKpa(duvar, sira, model);
            // Bond resistance per metre of hole is π·D·τ, and the root length is P_test divided by
            // it. With D = 0.1 m and τ = 100 kPa that is 31.4 kN/m; P_test = 150 kN then needs
            // 4.78 m.
            double delbone = Math.PI * sira.DelgiCapiM * tau;
            // Example: td = 100 kN with γD = 1.5 and ξ = 1.0 gives P_test = 150 kN; K = 1.25 gives
            // P_kabul = 125 kN.
            double pTest = td * dGammaD * dKsi;
            double pKabul = td * dK;
            double ast = sira.KesitAlaniMm2(CiviKullanim.Gecici, KorozyonKorumasi.Belirtilmedi);
            // mm² times MPa yields N, so dividing by 1000 gives kN. For example, 491 mm² at 420
            // MPa gives 206.2 kN; missing area or strength gives NaN.
            double rtk = ast > 0 && sira.DonatiFyMpa > 0 ? ast * sira.DonatiFyMpa / 1000.0 : double.NaN;

            // The capacity row is limited to 0.8·rtk. Above that limit, the required area is
            // P_test·1000/(0.8·fy). DeltaNMin is 0.8·P_test in N times the free length in mm,
            // divided by 200000·As, and needs a positive free length.
            var kbdSatiri = new DeneySatiri
            {
                SiraNo = sonuc.No,
                TdMaksKn = td,
                TestYukuKn = pTest,
                TauBdKpa = tau,
                KokBoyuM = delbone > 1e-9 ? pTest / delbone : double.NaN,
                ZeminBirimi = string.Empty,
                RtkKn = rtk,
                YapisalSinirKn = 0.8 * rtk,
                GerekliAsMm2 = double.IsFinite(rtk) && pTest > 0.8 * rtk ? pTest * 1000.0 / (0.8 * sira.DonatiFyMpa) : double.NaN,
                DeltaNMinMm = double.IsFinite(kbdSerbest) && kbdSerbest > 0 && ast > 0
                    ? 0.8 * pTest * 1000.0 * kbdSerbest * 1000.0 / (200000.0 * ast) : double.NaN,
            };
            // The capacity schedule needs both loads, because its first cycle stops at min(td,
            // P_test).
            kbdSatiri.Cizelge.AddRange(KbdCizelgesi(pTest, td));
            prog.KapasiteBelirleme.Add(kbdSatiri);

            // Acceptance rows use the higher 0.9·rtk limit and carry no root length or elongation
            // values.
            var kabulSatiri = new DeneySatiri
            {
                SiraNo = sonuc.No,
                TdMaksKn = td,
                TestYukuKn = pKabul,
                TauBdKpa = tau,
                YapisalSinirKn = 0.9 * rtk,
                RtkKn = rtk,
                GerekliAsMm2 = double.IsFinite(rtk) && pKabul > 0.9 * rtk ? pKabul * 1000.0 / (0.9 * sira.DonatiFyMpa) : double.NaN,
            };
            kabulSatiri.Cizelge.AddRange(KdCizelgesi(pKabul));
            prog.Kabul.Add(kabulSatiri);
        }

        prog.Notlar.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaDeneyNot1(), dGammaD, dKsi));
        prog.Notlar.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaDeneyNot2(), dK));
        // Extra notes flag γD outside 1.5–2.0 and K outside 1.1–1.5; the values are still used as
        // given.
        if (dGammaD < 1.5 - 1e-9 || dGammaD > 2.0 + 1e-9)
            prog.Notlar.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaDeneyNot3(), dGammaD));
        if (dK < 1.1 - 1e-9 || dK > 1.5 + 1e-9)
            prog.Notlar.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaDeneyNot4(), dK));
        if (duvar.Kategori == KaziKategorisi.Kategori1)
            prog.Notlar.Add(RenvefenExceptionMessages.TabandaKaymaDeneyKategori1Not());
        else
        {
            prog.Notlar.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaDeneyKategori23Not1(), duvar.Kategori == KaziKategorisi.Kategori3 ? 3 : 2, zeminCins, zeminNot, kaziAsama, enAzKbd, duvar.Kategori == KaziKategorisi.Kategori3 ? 5 : 3, duvar.Kategori == KaziKategorisi.Kategori3 ? 2 : 1, kabulOrani, enAzKabul, duvar.Kategori == KaziKategorisi.Kategori3 ? RenvefenExceptionMessages.TabandaKaymaDeneyKategori3OlanMetin() : RenvefenExceptionMessages.TabandaKaymaDeneyKategori2OlanMetin()));
            if (duvar.Kategori == KaziKategorisi.Kategori3)
                prog.Notlar.Add(RenvefenExceptionMessages.TabandaKaymaDeneyKategori3Not2());
            prog.Notlar.Add(RenvefenExceptionMessages.TabandaKaymaDeneyKategori23Not3());
        }
        // A note is added if any row has horizontal or vertical spacing below 0.8 m.
        if (duvar.Siralar.Any(s => s.YatayAralikM < 0.8 - 1e-9 || s.DuseyAralikM < 0.8 - 1e-9))
            prog.Notlar.Add(RenvefenExceptionMessages.TabandaKaymaDeneySikMalzemeNot());
        prog.Notlar.Add(RenvefenExceptionMessages.TabandaKaymaDeneyCapraz1Not());

        // Capacity rows come before acceptance rows in the list, and membership in
        // KapasiteBelirleme decides each row's label below.
        var yapiListesi = prog.KapasiteBelirleme.Concat(prog.Kabul).Where(s => !s.YapisalYeterli).ToList();
        prog.Notlar.Add(RenvefenExceptionMessages.TabandaKaymaDeneyYapisalSinirNot());
        foreach (var s in yapiListesi)
        {
            bool kbdKolon = prog.KapasiteBelirleme.Contains(s);
            // The bar diameter shown is √(4·As/π); for As = 600 mm² that is 27.6 mm.
            prog.Notlar.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaDeneyYapisalSinir2(), s.SiraNo, kbdKolon ? RenvefenExceptionMessages.TabandaKaymaDeneyYapisalSinirKbd() : RenvefenExceptionMessages.TabandaKaymaDeneyYapisalSinirKabul(), s.TestYukuKn, s.YapisalSinirKn, s.GerekliAsMm2, Math.Sqrt(4.0 * s.GerekliAsMm2 / Math.PI)));
        }
        prog.Notlar.Add(double.IsFinite(kbdSerbest) && kbdSerbest > 0
            ? string.Format(RenvefenExceptionMessages.TabandaKaymaDeneyUzamaTest(), kbdSerbest)
            : RenvefenExceptionMessages.TabandaKaymaDeneyUzamaYok());
        prog.Notlar.Add(RenvefenExceptionMessages.TabandaKaymaDeneyBaglantiMuhNot());
        prog.Notlar.Add(RenvefenExceptionMessages.TabandaKaymaDeneyIzleme2778Not());
        prog.Notlar.Add(RenvefenExceptionMessages.TabandaKaymaDeneyKabulEtmeNot());
        // When the wall length is unknown, ToplamCiviAdedi was stored as 0, and this note explains
        // why.
        if (double.IsNaN(toplamCivi))
            prog.Notlar.Add(RenvefenExceptionMessages.TabandaKaymaDeneyCiviAdediBilinmiyor());
        return prog;
    }

    /// <summary>Kapasite belirleme deneyi yükleme çizelgesi: P_test'in %10'u ön yükle başlar,
    /// önce min(Td, P_test)'e, sonra P_test'e, her devirde en fazla %20'lik kademelerle
    /// 1 dk bekleyerek çıkılır; son kademede 10 dk beklenir. Her devir ön yüke boşaltmayla biter.</summary>
    public static List<YuklemeKademesi> KbdCizelgesi(double pTest, double td)
    {
        var kademeler = new List<YuklemeKademesi>();
        // A non-positive or NaN test load yields an empty schedule.
        if (!(pTest > 0)) return kademeler;
        double on = 0.1 * pTest;
        int no = 0;
        kademeler.Add(new YuklemeKademesi { Devir = 0, No = no++, YukKn = on, Oran = 0.1, BeklemeDk = 1.0 });
        // Two cycles: first to min(td, P_test), then to P_test. A cycle whose target does not
        // exceed the preload is skipped.
        double[] hedefler = { Math.Min(td, pTest), pTest };
        for (int i = 0; i < hedefler.Length; i++)
        {
            double H = hedefler[i];
            if (H <= on + 1e-9) continue;
            // Step count is ceil((target − preload)/(0.2·target)), at least 1. Example: P_test =
            // 150 and td = 100 give a preload of 15. Cycle 1 has 85/20 = 4.25, so 5 steps of 17
            // reach 100. Cycle 2 has 135/30 = 4.5, so 5 steps of 27 reach 150.
            int adim = (int)Math.Ceiling((H - on) / (0.2 * H) - 1e-9);
            adim = Math.Max(1, adim);
            for (int j = 1; j <= adim; j++)
            {
                double yuk = on + (H - on) * j / adim;
                // Only the final step of the last cycle holds for 10 minutes; every other step
                // holds for 1.
                bool sonTam = i == hedefler.Length - 1 && j == adim;
                kademeler.Add(new YuklemeKademesi { Devir = i + 1, No = no++, YukKn = yuk, Oran = yuk / pTest, BeklemeDk = sonTam ? 10.0 : 1.0 });
            }
            // Each cycle closes with an unloading row back to the preload; numbering continues
            // across cycles.
            kademeler.Add(new YuklemeKademesi { Devir = i + 1, No = no++, YukKn = on, Oran = 0.1, BeklemeDk = 1.0, Bosaltma = true });
        }
        return kademeler;
    }

    /// <summary>Kabul deneyi yükleme çizelgesi: %10 ön yükten deney yüküne beş eşit kademede
    /// 1 dk bekleyerek çıkılır, son kademede 10 dk beklenir ve ön yüke boşaltılır.</summary>
    public static List<YuklemeKademesi> KdCizelgesi(double pTest)
    {
        var kademeler = new List<YuklemeKademesi>();
        // A non-positive or NaN load yields an empty schedule.
        if (!(pTest > 0)) return kademeler;
        double on = 0.1 * pTest;
        kademeler.Add(new YuklemeKademesi { Devir = 0, No = 0, YukKn = on, Oran = 0.1, BeklemeDk = 1.0 });
        for (int j = 1; j <= 5; j++)
        {
            // Example: P_test = 125 gives a preload of 12.5 and equal steps of 22.5 to 35, 57.5,
            // 80, 102.5 and 125; rows are numbered 0 through 6.
            double yuk = on + (pTest - on) * j / 5.0;
            kademeler.Add(new YuklemeKademesi { Devir = 1, No = j, YukKn = yuk, Oran = yuk / pTest, BeklemeDk = j == 5 ? 10.0 : 1.0 });
        }
        kademeler.Add(new YuklemeKademesi { Devir = 1, No = 6, YukKn = on, Oran = 0.1, BeklemeDk = 1.0, Bosaltma = true });
        return kademeler;
    }

    /// <summary>Çivilerin geçtiği zemin cinsi sayısı. Model varsa her çivi boyunca 50 noktada
    /// tabaka örneklenir; yoksa tabaka sürtünme tablosu, o da yoksa tek zemin varsayılır.</summary>
    public static int ZeminCinsiSayisi(ZeminCivisiDuvari duvar, SlopeModel? model, out string not)
    {
        if (model != null && duvar.Siralar.Count > 0)
        {
            var zeminler = new HashSet<int>();
            // The nail's x direction flips when the excavation lies to the right, and the nail
            // dips downward by −sin of its angle from its head on the face.
            var kaziYonu = duvar.YonuCoz();
            foreach (var s in duvar.Siralar)
            {
                double x = duvar.YuzXKotta(s.BaslikKotu);
                double teta = s.EgimDerece * Math.PI / 180.0;
                double dirX = (kaziYonu == KaziYonu.Sagda ? -1.0 : 1.0) * Math.Cos(teta);
                double dirY = -Math.Sin(teta);
                const int orneklem = 50;
                for (int i = 0; i < orneklem; i++)
                {
                    // Samples sit at the midpoints of 50 equal segments along the nail; negative
                    // layer indices are ignored.
                    double t = (i + 0.5) * s.BoyM / orneklem;
                    int k = model.LayerIndexAt(x + t * dirX, s.BaslikKotu + t * dirY);
                    if (k >= 0) zeminler.Add(k);
                }
            }
            // If the model finds no layer along any nail, the count falls through to the friction
            // table or the single-soil default.
            if (zeminler.Count > 0)
            {
                // Layers are listed in index order. A blank name, or an index beyond the layer
                // list, is shown as its 1-based number.
                not = string.Join(RenvefenExceptionMessages.Comma(), zeminler.OrderBy(k => k).Select(k => k >= model.Layers.Count || string.IsNullOrWhiteSpace(model.Layers[k].Name)
                    ? (k + 1).ToString(CultureInfo.InvariantCulture)
                    : model.Layers[k].Name));
                return zeminler.Count;
            }
        }
        if (duvar.TabakaSurtunmeleri.Count > 0)
        {
            not = RenvefenExceptionMessages.TabandaKaymaDeneyZeminTablakali();
            return duvar.TabakaSurtunmeleri.Count;
        }
        not = RenvefenExceptionMessages.TabandaKaymaDeneyZeminVarsayilan();
        return 1;
    }

    /// <summary>İçinde en az bir çivi sırası bulunan kazı kademesi sayısı.</summary>
    public static int CiviliKaziAsamasiSayisi(ZeminCivisiDuvari duvar)
    {
        // Each stage spans from the previous elevation (starting at the crest) down to its own
        // elevation, with 1e-9 tolerance. Example: crest 0, stages at −2 and −4, rows at −1 and
        // −1.5: only the first stage counts, giving 1.
        double onceki = duvar.TepeKotu;
        int sayi = 0;
        foreach (var kotu in duvar.KademeKotlari)
        {
            if (duvar.Siralar.Any(s => s.BaslikKotu <= onceki + 1e-9 && s.BaslikKotu > kotu - 1e-9)) sayi++;
            onceki = kotu;
        }
        return sayi;
    }

    /// <summary>Deney programının rapor satırları: kapasite belirleme ve kabul tabloları,
    /// ilk satırların yükleme çizelgeleri, deney adetleri ve notlar.</summary>
    public static List<string> DeneyMetni(DeneyProgrami p)
    {
        var liste = new List<string>();
        liste.Add(RenvefenExceptionMessages.TabandaKaymaDeneyMetniCivisel());
        liste.Add(RenvefenExceptionMessages.TabandaKaymaDeneyMetniKapasiteBelirleme());
        // Non-finite values print as the no-calculation text; structural adequacy comes from each
        // row's YapisalYeterli.
        foreach (var s in p.KapasiteBelirleme)
            liste.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaDeneyYapisalSinir3(), s.SiraNo, s.TdMaksKn, s.TestYukuKn, s.TauBdKpa, double.IsFinite(s.KokBoyuM) ? s.KokBoyuM.ToString("0.00") : RenvefenExceptionMessages.TabandaKaymaDeneyMetniHesapYok(), double.IsFinite(s.YapisalSinirKn) ? s.YapisalSinirKn.ToString("0.0") : RenvefenExceptionMessages.TabandaKaymaDeneyMetniHesapYok(), s.YapisalYeterli ? RenvefenExceptionMessages.TabandaKaymaDeneyMetniYeterli() : RenvefenExceptionMessages.TabandaKaymaDeneyMetniYetersizSmnde(), double.IsFinite(s.DeltaNMinMm) ? s.DeltaNMinMm.ToString("0.00") : RenvefenExceptionMessages.TabandaKaymaDeneyMetniHesapYok()));
        liste.Add(string.Empty);
        liste.Add(RenvefenExceptionMessages.TabandaKaymaDeneyMetniKabulDeneyi());
        liste.Add(RenvefenExceptionMessages.TabandaKaymaDeneyMetniKabulBaslik());
        foreach (var s in p.Kabul)
            liste.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaDeneyYapisalSinir4(), s.SiraNo, s.TdMaksKn, s.TestYukuKn, double.IsFinite(s.YapisalSinirKn) ? s.YapisalSinirKn.ToString("0.0") : RenvefenExceptionMessages.TabandaKaymaDeneyMetniHesapYok(), s.YapisalYeterli ? string.Empty : RenvefenExceptionMessages.TabandaKaymaDeneyYapisalSinir5()));

        // Only the first capacity row and the first acceptance row have their loading schedules
        // printed.
        var ilkKbd = p.KapasiteBelirleme.FirstOrDefault();
        var ilkKabul = p.Kabul.FirstOrDefault();
        if (ilkKbd != null)
        {
            liste.Add(string.Empty);
            liste.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaDeneyKbdCizelgesi(), ilkKbd.SiraNo));
            liste.AddRange(Cizelge(ilkKbd.Cizelge));
        }
        if (ilkKabul != null)
        {
            liste.Add(string.Format(RenvefenExceptionMessages.TabandaKaymaDeneyKabulCizelgesi(), ilkKabul.SiraNo));
            liste.AddRange(Cizelge(ilkKabul.Cizelge));
        }
        liste.Add(string.Empty);
        // Category 1 prints no counts. A NaN acceptance count prints only the minimums and rate;
        // otherwise the total nails and computed count are included.
        if (p.Kategori != KaziKategorisi.Kategori1)
        {
            liste.Add(double.IsNaN(p.KabulDeneyiAdedi)
                ? string.Format(RenvefenExceptionMessages.TabandaKaymaDeneyAdet(), p.EnAzKbdSayisi, p.KabulEnAzAdet, p.KabulOraniYuzde)
                : string.Format(RenvefenExceptionMessages.TabandaKaymaDeneyAdet2(), p.ToplamCiviAdedi, p.KabulDeneyiAdedi, p.KabulOraniYuzde, p.EnAzKbdSayisi, p.KabulEnAzAdet));
        }
        // Notes are appended last, each prefixed with a marker and a space.
        liste.AddRange(p.Notlar.Select(n => RenvefenExceptionMessages.Star() + " " + n));
        return liste;
    }

    /// <summary>Kademe listesini okunaklı satırlara çevirir.</summary>
    private static IEnumerable<string> Cizelge(IEnumerable<YuklemeKademesi> kademeler)
    {
        // Two header lines come first, then one line per step.
        yield return RenvefenExceptionMessages.TabandaKaymaDeneyMetnikademeBaslik() + RenvefenExceptionMessages.TabandaKaymaDeneyMetnikademeBaslik();
        yield return RenvefenExceptionMessages.TabandaKaymaDeneyMetnikademeBaslik2() + RenvefenExceptionMessages.TabandaKaymaDeneyMetnikademeBaslik2() + RenvefenExceptionMessages.TabandaKaymaDeneyMetnikademeBaslik2();
        foreach (var k in kademeler)
        {
            string etiket = k.Bosaltma ? RenvefenExceptionMessages.TabandaKaymaDeneyBosaltma() : RenvefenExceptionMessages.TabandaKaymaDeneyYukleme() + (k.Devir > 0 ? RenvefenExceptionMessages.Space() + RenvefenExceptionMessages.TabandaKaymaDeneyMetnidevirStr(k.Devir) : null);
            // A hold under half a minute prints the no-wait text; otherwise the hold time is
            // printed, with the load and its percentage of the test load.
            yield return RenvefenExceptionMessages.TabandaKaymaDeneyBosaltma2() + RenvefenExceptionMessages.TabandaKaymaDeneyBosaltma3(k.YukKn, k.Oran * 100.0, k.BeklemeDk < 0.5 ? RenvefenExceptionMessages.TabandaKaymaDeneyBeklemeYok() : RenvefenExceptionMessages.TabandaKaymaDeneyMetnibeklemeStr(k.BeklemeDk));
        }
    }
}
