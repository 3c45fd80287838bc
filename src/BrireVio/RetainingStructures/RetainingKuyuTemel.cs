/*
 * Cleans a user-entered stack of stepped levels on a base, then turns it into section demands,
 * concrete-only shear checks, reinforcement rows and quantities, using static functions that share
 * no state beyond the constants. Duzenle filters, clamps, caps and renumbers the levels, which are
 * ordered bottom to top. Tablo uses Kotlar to place each level's bottom at a depth measured from
 * the top and adds a base section. For each section it gets forces from Kesit, fed by
 * caller-supplied thrust functions, the top load and active anchors via AnkrajKatkisi, then runs
 * Kesme. Donati sizes both faces from that table through CekmeYuzleri, and Metraj matches the rows
 * back to levels by their "Seviye {No}" names, so Duzenle's numbering must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public static class RetainingKuyuTemel
{
    /// <summary>
    /// Cap on kept levels; Duzenle stops adding once this many non-blank rows are kept and reports
    /// how many it dropped.
    /// </summary>
    public const int EnCokSeviye = 5;

    /// <summary>
    /// Lower bound for a level width, which Duzenle raises narrower entries to. Dagitma also
    /// multiplies by this value in its shrinkage minimum, giving 15 cm² per metre of effective
    /// depth.
    /// </summary>
    public const double EnAzSeviyeGenisligiM = 0.15;

    /// <summary>
    /// Lower bound for a level height, which Duzenle raises lower entries to.
    /// </summary>
    public const double EnAzSeviyeYuksekligiM = 0.3;

    /// <summary>
    /// Floor for the base height; Kotlar and Metraj also apply it to level heights, and Tablo to
    /// the base section thickness.
    /// </summary>
    public const double EnAzTemelYuksekligiM = 0.3;

    /// <summary>
    /// Floor for the base width used in Metraj; GirdiDenetimi warns when the input is below it.
    /// </summary>
    public const double EnAzTemelGenisligiM = 0.3;

        /// <summary>
        /// Ratio Vc/Vcr used by Kesme; 0.65 × 0.8 = 0.52 is the product that GerekenKalinlik
        /// inverts.
        /// </summary>
        public const double VcVcrOrani = 0.8;

    /// <summary>
    /// Cover in metres used when the given cover is zero or negative; any cover is then clamped to
    /// 0.025–0.10 m.
    /// </summary>
    public const double VarsayilanPaspayiM = 0.06;

        public const double DagitmaRoMin = 0.0015;

        /// <summary>
        /// Share of the governing longitudinal area that Dagitma takes as distribution steel.
        /// </summary>
        public const double DagitmaOrani = 0.5;

        /// <summary>
        /// Steel density in kg/m³ for the Metraj weight.
        /// </summary>
        public const double CelikBirimAgirlik = 7850.0;

        /// <summary>
        /// Multiplier applied to the steel weight in Metraj for lap length.
        /// </summary>
        public const double BindirmePayi = 1.10;

        /// <summary>
        /// Returns a new list of at most five levels plus warnings; a null input gives an empty
        /// list with no warnings. Clamping is applied to the object Kopyala returns, not to the
        /// input rows.
        /// </summary>
        public static List<KuyuTemelSeviyesi> Duzenle(IEnumerable<KuyuTemelSeviyesi> ham, out List<string> uyarilar)
    {
        uyarilar = new List<string>();
        var sonuc = new List<KuyuTemelSeviyesi>();
        if (ham == null) return sonuc;

        foreach (var s0 in ham)
        {
            if (s0 == null) continue;
            // Tamamen bos satır = kullanıcı eklemiş de sonra silmemiş; sessizce atla.
            if (s0.GenislikM <= 1e-9 && s0.YukseklikM <= 1e-9) continue;

            var kopya = s0.Kopyala();
            if (kopya.GenislikM < EnAzSeviyeGenisligiM)
            {
                uyarilar.Add(T($"Seviye genişliği {kopya.GenislikM:0.00} m girilmişti; en az {EnAzSeviyeGenisligiM:0.00} m'ye çekildi (kuyu içinde elle dökülen kesitin pratik alt sınırı)."));
                kopya.GenislikM = EnAzSeviyeGenisligiM;
            }
            if (kopya.YukseklikM < EnAzSeviyeYuksekligiM)
            {
                uyarilar.Add(T($"Seviye yüksekliği {kopya.YukseklikM:0.00} m girilmişti; en az {EnAzSeviyeYuksekligiM:0.00} m'ye çekildi (altında kademe değil, çıkıntı olur)."));
                kopya.YukseklikM = EnAzSeviyeYuksekligiM;
            }

            sonuc.Add(kopya);
            // Stops once the cap is reached, so only the first five non-blank rows, in input
            // order, are kept.
            if (sonuc.Count >= EnCokSeviye) break;
        }

        // Counts non-blank rows in the whole input to report the excess; for example, 7 filled
        // rows leave 5 kept and a warning that 2 were dropped.
        int dolu = ham.Count(x => x != null && (x.GenislikM > 1e-9 || x.YukseklikM > 1e-9));
        if (dolu > sonuc.Count)
            uyarilar.Add(OrtakDil.K("En çok {0} seviye hesaplanır; fazla {1} satır DIŞARIDA BIRAKILDI.", new object[] { EnCokSeviye, dolu - sonuc.Count }));

        // Numbers are reassigned after filtering so they run 1..n without gaps; Tablo and Metraj
        // build and match the "Seviye {No}" labels from them.
        for (int i = 0; i < sonuc.Count; i++) sonuc[i].No = i + 1;

        // Yukarı doğru incelme beklenir; altındakinden geniş kademe için yalnız uyarı verilir.
        for (int i = 1; i < sonuc.Count; i++)
        {
            // Index 0 is the lowest level, so this flags a level wider than the one below it, but
            // still computes it.
            if (sonuc[i].GenislikM > sonuc[i - 1].GenislikM + 1e-9)
                uyarilar.Add(T($"Seviye {sonuc[i].No} ({sonuc[i].GenislikM:0.00} m), altındaki seviye {sonuc[i - 1].No}'den ({sonuc[i - 1].GenislikM:0.00} m) GENİŞ. Kuyu temelde gövde yukarı doğru incelir; bu kesit bir çıkma/konsol demektir ve bu modülün kabulleri orada geçerli DEĞİLDİR. Kesit olduğu gibi hesaplandı."));
        }

        return sonuc;
    }

    /// <summary>
    /// Sum of level heights with negatives counted as zero; a null list gives 0.
    /// </summary>
    public static double GovdeYuksekligi(IEnumerable<KuyuTemelSeviyesi> seviyeler)
        => seviyeler?.Sum(s => Math.Max(0.0, s.YukseklikM)) ?? 0.0;

    /// <summary>
    /// Base height, floored at 0.3 m, plus the body height; this is the depth Tablo uses for the
    /// base section.
    /// </summary>
    public static double ToplamYukseklik(double temelYuksekligiM, IEnumerable<KuyuTemelSeviyesi> seviyeler)
        => Math.Max(EnAzTemelYuksekligiM, temelYuksekligiM) + GovdeYuksekligi(seviyeler);

    /// <summary>
    /// Walks from the last (top) level downward, starting at depth 0, and returns each level with
    /// its top and bottom depth, top level first. For example, heights [1.0, 0.5] give the top
    /// level 0–0.5 m and the lower one 0.5–1.5 m.
    /// </summary>
    public static List<(KuyuTemelSeviyesi Seviye, double UstM, double AltM)> Kotlar(IEnumerable<KuyuTemelSeviyesi> seviyeler)
    {
        var liste = (seviyeler ?? Enumerable.Empty<KuyuTemelSeviyesi>()).ToList();
        var cikti = new List<(KuyuTemelSeviyesi, double, double)>();
        double ust = 0.0;
        for (int i = liste.Count - 1; i >= 0; i--)
        {
            double h = Math.Max(EnAzTemelYuksekligiM, liste[i].YukseklikM);
            cikti.Add((liste[i], ust, ust + h));
            ust += h;
        }

        return cikti;
    }

    /// <summary>
    /// Caps passive thrust at the total active thrust when tavanUygula is set. For example, passive
    /// 12 and active 8 returns 8 with an explanatory note; passive 6 and active 8 returns 6 with a
    /// note that the cap had no effect.
    /// </summary>
    public static double PasifTavan(double pasifTon, double toplamAktifTon, bool tavanUygula, out string not)
    {
        not = string.Empty;
        if (!tavanUygula) return pasifTon;

        if (pasifTon <= toplamAktifTon + 1e-9)
        {
            not = T($"Pasif itki {pasifTon:0.00} t/m, toplam aktif itkinin ({toplamAktifTon:0.00} t/m) altında; tavan işlemedi.");
            return pasifTon;
        }

        not = T($"Pasif itki {pasifTon:0.00} t/m hesaplandı, toplam aktif itki {toplamAktifTon:0.00} t/m ile SINIRLANDI. Sebep: pasif direncin tam gelişmesi elemanın öne ötelenmesini gerektirir; kuyu temel bitişik yapının yanında çalışır ve o ötelenme kabul edilemez.");
        return toplamAktifTon;
    }

/// <summary>
/// Adds the seismic part divided by r, where r below 1 counts as 1; for example, Vs=10, Vd=4 and
/// r=2 give 12.
/// </summary>
public static (double Vs, double Ms) DepremliBirlestir(double vsTon, double msTonM, double vdTon, double mdTonM, double r)
    {
        double bolen = Math.Max(1.0, r);
        return (vsTon + vdTon / bolen, msTonM + mdTonM / bolen);
    }

    /// <summary>
    /// Scales static forces by the load factor, where a factor below 1 counts as 1; for example, 10
    /// × 1.4 gives 14.
    /// </summary>
    public static (double Vs, double Ms) DepremsizBirlestir(double vsTon, double msTonM, double yukKatsayisi)
    {
        double bolen = Math.Max(1.0, yukKatsayisi);
        return (vsTon * bolen, msTonM * bolen);
    }

    /// <summary>
    /// Builds one section's demand. It reads static and seismic forces above the given depth from
    /// the two functions, adds the top load, and forms both combinations; a null seismic function
    /// means zero seismic forces.
    /// </summary>
    public static KuyuKesitTesiri Kesit(string yer, double derinlikM, Func<double, (double Vs, double Ms)> itkiUstunde, Func<double, (double Vd, double Md)> depremItkisiUstunde, KuyuUstYuku? ustYuk, double r, double depremsizYukKatsayisi)
    {
        var (s0v, s0m) = itkiUstunde(derinlikM);
        double vs = s0v, ms = s0m;

        double vd, md;
        if (depremItkisiUstunde == null)
        {
            vd = 0; md = 0;
        }
        else
        {
            (vd, md) = depremItkisiUstunde(derinlikM);
        }

        var not = new List<string>();

        // Üst yapı yükü: N dışmerkezliğiyle moment üretir, H kesit derinliği kadar
        // kolla moment verir; verilen M doğrudan eklenir.
        if (ustYuk != null && ustYuk.Var)
        {
            // The horizontal top load acts at the head, so its lever arm is the section depth,
            // clamped to be non-negative.
            double kol = Math.Max(0.0, derinlikM);
            vs += ustYuk.HTonM;
            ms += ustYuk.MTonM + ustYuk.HTonM * kol + ustYuk.NTonM * ustYuk.EksantrisiteM;
            not.Add(T($"Üst yapı yükü katıldı: N={ustYuk.NTonM:0.00} t/m (e={ustYuk.EksantrisiteM:0.00} m), H={ustYuk.HTonM:0.00} t/m, M={ustYuk.MTonM:0.00} t·m/m; H'nin kolu {kol:0.00} m."));
        }

        // The top load enters vs and ms before both combinations, so it is factored in the static
        // case and unreduced in the seismic case.
        var (vsa, msa) = DepremsizBirlestir(vs, ms, depremsizYukKatsayisi);
        var (vsd, msd) = DepremliBirlestir(vs, ms, vd, md, r);

        if (vd > 1e-9)
            not.Add(T($"Deprem payı r={Math.Max(1.0, r):0.00} ile indirgendi: Vd {vd:0.00} → {vd / Math.Max(1.0, r):0.00} t/m."));
        else
            not.Add("Deprem payı sıfır (SDS=0 ya da deprem dalı kapalı); belirleyici DEPREMSİZ birleşimdir.");

        return new KuyuKesitTesiri(yer, derinlikM, vs, ms, vd, md, vsa, msa, vsd, msd, string.Join(" ", not));
    }

    /// <summary>
    /// Returns the summed horizontal force and moment of active anchors above the given depth; a
    /// null list gives zeros. For example, 5 t/m at 1.0 m seen from a section at 3.0 m gives (5,
    /// 10).
    /// </summary>
    public static (double TopmaM, double TopmaMMomenti) AnkrajKatkisi(double derinlikM, IEnumerable<KuyuAnkraji>? ankrajlar)
    {
        double topma = 0, moment = 0;
        if (ankrajlar == null) return (0, 0);

        foreach (var a in ankrajlar)
        {
            if (!a.Aktif) continue;
            // Yalnız kesitin üstünde kalan aktif ankrajlar sayılır; her biri
            // (kesit derinliği − ankraj derinliği) kolu kadar moment verir.
            if (a.DerinlikM > derinlikM - 1e-9) continue;
            topma += a.YatayTonM;
            moment += a.YatayTonM * (derinlikM - a.DerinlikM);
        }

        return (topma, moment);
    }

    /// <summary>
    /// Builds one verdict per level bottom plus one for the base, ordered top down; an empty or
    /// null level list gives an empty table.
    /// </summary>
    public static List<KuyuSeviyeHukmu> Tablo(double temelYuksekligiM, IReadOnlyList<KuyuTemelSeviyesi> seviyeler, Func<double, (double Vs, double Ms)> itkiUstunde, Func<double, (double Vd, double Md)> depremItkisiUstunde, KuyuUstYuku? ustYuk, IReadOnlyList<KuyuAnkraji> ankrajlar, double r, double depremsizYukKatsayisi, double fckMpa, double paspayiM)
    {
        var tablo = new List<KuyuSeviyeHukmu>();
        if (seviyeler == null || seviyeler.Count == 0) return tablo;

        // Only active anchors relieve the section; inactive ones only add an explanatory note.
        bool ankrajVar = ankrajlar?.Any(a => a.Aktif) == true;
        bool pasifAnkrajVar = ankrajlar?.Any(a => !a.Aktif) == true;

        var kotlar = Kotlar(seviyeler);
        double toplam = ToplamYukseklik(temelYuksekligiM, seviyeler);

        var kesitler = new List<(string Ad, double DerinlikM, double KalinlikM)>();
        foreach (var k in kotlar) kesitler.Add(($"Seviye {k.Seviye.No}", k.AltM, k.Seviye.GenislikM));
        // The base section sits at the full height and takes the floored base height as its
        // thickness.
        kesitler.Add(("Temel", toplam, Math.Max(EnAzTemelYuksekligiM, temelYuksekligiM)));

        foreach (var (ad, derQ, kalQ) in kesitler)
        {
            // Anchor relief is computed per section and captured by the lambda below. It is
            // subtracted from the static thrust before the top load and the load factor are
            // applied, so it is factored as well.
            var (dAv, dAm) = AnkrajKatkisi(derQ, ankrajlar);
            var kAnkrajli = Kesit(ad, derQ,
                z =>
                {
                    var (v, m) = itkiUstunde(z);
                    return (v - dAv, m - dAm);
                },
                depremItkisiUstunde, ustYuk, r, depremsizYukKatsayisi);

            // Karşılaştırma evresi: aynı kademe ankrajsız çalışıyor.
            KuyuKesitTesiri? kAnkrajsiz = null;
            // The unanchored stage is computed only when an active anchor exists; without one both
            // stages would be identical.
            if (ankrajVar)
                kAnkrajsiz = Kesit(ad + " (ankrajsız evre)", derQ, itkiUstunde, depremItkisiUstunde, ustYuk, r, depremsizYukKatsayisi);

            // Each stage's demand is the largest absolute value over its static and seismic
            // combinations.
            double dVt = Math.Max(Math.Abs(kAnkrajli.VtDepremsizTon), Math.Abs(kAnkrajli.VtDepremliTon));
            double dMt = Math.Max(Math.Abs(kAnkrajli.MtDepremsizTonM), Math.Abs(kAnkrajli.MtDepremliTonM));
            double bVt = kAnkrajsiz == null ? 0 : Math.Max(Math.Abs(kAnkrajsiz.VtDepremsizTon), Math.Abs(kAnkrajsiz.VtDepremliTon));
            double bMt = kAnkrajsiz == null ? 0 : Math.Max(Math.Abs(kAnkrajsiz.MtDepremsizTonM), Math.Abs(kAnkrajsiz.MtDepremliTonM));

            // Tasarımda ankrajlı ve ankrajsız evrenin büyüğü alınır: kuyu temel
            // ankraj gerilmeden önce de kendi başına ayakta durmalıdır.
            double tasVt = Math.Max(dVt, bVt), tasMt = Math.Max(dMt, bMt);
            // The label names the unanchored stage when it exceeds the anchored one in either
            // shear or moment. For example, anchored V=8 and unanchored V=11 give design V=11 and
            // the "ANKRAJSIZ EVRE" label.
            string evre = !ankrajVar
                ? "ankrajsız (ankraj yok)"
                : (bVt > dVt + 1e-9 || bMt > dMt + 1e-9 ? "ANKRAJSIZ EVRE" : "ankrajlı");

            var sebep = new List<string>();
            if (ankrajVar)
                sebep.Add(T($"Ankrajlı V={dVt:0.00} · ankrajsız evre V={bVt:0.00} t/m; tasarıma {evre} girdi. Kuyu temel aşağıdan yukarı örülür — üst kademe, ankrajı gerilmeden önce de ayakta durur."));
            if (pasifAnkrajVar)
                sebep.Add("Öngermesiz (pasif) ankrajlar KESİT hesabına GİRMEDİ: kuvvetleri ancak eleman öteledikçe doğar, henüz doğmamış bir kuvvetle kesit talebini azaltmak güvensiz yöndedir. (Dış tahkiklerde — kayma/devrilme — tasarım kapasitesi Td ile sayılırlar; taban basıncında sayılmazlar.)");

            var kesme = Kesme(ad, kalQ, tasVt, fckMpa, paspayiM);
            tablo.Add(new KuyuSeviyeHukmu(ad, derQ, kalQ, kAnkrajli, kAnkrajsiz, tasVt, tasMt, evre, kesme, string.Join(" ", sebep)));
        }

        return tablo;
    }

    /// <summary>
    /// Checks the design shear per metre width against the concrete capacity alone and reports the
    /// thickness needed when it fails.
    /// </summary>
    public static KuyuKesmeHukmu Kesme(string yer, double kalinlikM, double vdTon, double fckMpa, double paspayiM)
    {
        // Horizontal stirrup is not counted. First check whether the concrete can carry the shear alone.
        double ps = Math.Clamp(paspayiM <= 0 ? VarsayilanPaspayiM : paspayiM, 0.025, 0.10);
        double bw = 1.0;
        double d = Math.Max(0.05, kalinlikM - ps);

        // Uses fctd = 0.35·√fck/1.5 in MPa, with fck below 1 counted as 1; the next line converts
        // it to t/m² (×1000/9.80665).
        double fctd = 0.35 * Math.Sqrt(Math.Max(1.0, fckMpa)) / 1.50;
        double fctdTonM2 = fctd * 1000.0 / 9.80665;

        // Vcr = 0.65 x fctd x bw x d; Vc = 0.8 x Vcr.
        double vcr = 0.65 * fctdTonM2 * bw * d;
        double vc = VcVcrOrani * vcr;

        // Worked example: fck=25 gives fctd ≈ 1.167 MPa ≈ 118.97 t/m²; thickness 0.5 m with cover
        // 0.06 m gives d=0.44 m, Vcr ≈ 34.03 and Vc ≈ 27.22 t/m.
        bool ok = Math.Abs(vdTon) <= vc + 1e-9;
        string not = ok
            ? T($"Vc={vc:0.00} > Vd={Math.Abs(vdTon):0.00} t/m (d={d:0.00} m, fctd={fctd:0.00} MPa). Etriye katkısı SAYILMADI.")
            : T($"KESME YETERSİZ: Vd={Math.Abs(vdTon):0.00} t/m > Vc={vc:0.00} t/m. Etriye katkısı kuyu temelde sayılmaz — bu kademenin KALINLIĞI artırılmalıdır (gereken en az kalınlık ≈ {GerekenKalinlik(Math.Abs(vdTon), fckMpa, ps):0.00} m).");

        return new KuyuKesmeHukmu(yer, kalinlikM, d, vcr, vc, Math.Abs(vdTon), ok, not);
    }

    /// <summary>
    /// Inverts the concrete shear capacity for thickness, using the same fctd and cover rules as
    /// Kesme but without its 0.05 m floor on d.
    /// </summary>
    public static double GerekenKalinlik(double vdTon, double fckMpa, double paspayiM)
    {
        double fctd = 0.35 * Math.Sqrt(Math.Max(1.0, fckMpa)) / 1.50;
        double fctdTonM2 = fctd * 1000.0 / 9.80665;
        double ps = Math.Clamp(paspayiM <= 0 ? VarsayilanPaspayiM : paspayiM, 0.025, 0.10);
        double bw = 1.0;
        // Vd = 0.52·fctd·bw·(k−p)  →  k = Vd/(0.52·fctd·bw) + p
        return Math.Abs(vdTon) / Math.Max(1e-9, 0.52 * fctdTonM2 * bw) + ps;
    }

    /// <summary>
    /// Returns the largest positive moment and the magnitude of the most negative one, each floored
    /// at zero; for example, moments {12, −3, 8} give (12, 3).
    /// </summary>
    public static (double PozitifMTonM, double NegatifAbsTonM) CekmeYuzleri(KuyuSeviyeHukmu h)
    {
        // Artı ve eksi moment, ankrajlı ve ankrajsız evrenin tüm birleşimlerinden okunur.
        var mL = new List<double>{h.Ankrajli.MtDepremsizTonM, h.Ankrajli.MtDepremliTonM};
        if (h.Ankrajsiz != null)
        {
            mL.Add(h.Ankrajsiz.MtDepremsizTonM);
            mL.Add(h.Ankrajsiz.MtDepremliTonM);
        }
        double pozitif = Math.Max(0.0, mL.Max());
        double negatif = Math.Max(0.0, -mL.Min());
        return (pozitif, negatif);
    }

    /// <summary>
    /// One reinforcement row: BM is always 1.0 (a one-metre strip), and DM carries the effective
    /// depth passed as b.
    /// </summary>
    public sealed record KuyuDonatiSatiri(string Yer, string Aile, double MdTonM, double BM, double DM, double AsGerekliCm2, double AsMinCm2, string Donati, string Gerekce);

    public static List<KuyuDonatiSatiri> Donati(IEnumerable<KuyuSeviyeHukmu> tablo, RetainingModuleSettings ayar)
    {
        KuyuDonatiSatiri Satir(string yer, string aile, double md, double b, RcKesitTasarim k)
        {
            // The reported area is the larger of the required area and the minimum area.
            double asSecilen = Math.Max(k.AsGerekli, k.AsMin);
            return new KuyuDonatiSatiri(yer, aile, md, 1.0, b, asSecilen, k.AsMin, k.Donati, k.Not);
        }

        KuyuDonatiSatiri Dagitma(string yer, string aile, double b, RcKesitTasarim boyuna, RetainingModuleSettings ayar)
        {
            double boyunaAs = Math.Max(boyuna.AsGerekli, boyuna.AsMin);

            // Dağıtma donatısı = max(boyuna donatının yarısı ; rötre minimumu ρ·b·d).
            double yariBoyuna = boyunaAs * DagitmaOrani;
            // Shrinkage minimum per metre width; for example, d=0.44 m gives 6.60 cm²/m, which
            // equals 0.0015 × 100 cm × 44 cm.
            double rotre = EnAzSeviyeGenisligiM * b * 100.0; // cm²/m (ρ·b·d, b = 100 cm, d cm cinsinden)
            double gerekli = Math.Max(yariBoyuna, rotre);
            string hangi = rotre > yariBoyuna + 1e-9 ? "rötre minimumu" : "boyunanın yarısı";

            int cap = 0;
            double label = 0;

            // Tries bar diameters from smallest to largest. Spacing in cm is the bar area × 100 cm
            // divided by the required cm²/m; for example, 6.6 cm²/m with Φ10 (0.785 cm²) gives
            // about 11.9 cm before rounding.
            foreach (int sayi in new[] { 8, 10, 12, 14, 16 })
            {
                double alan = Math.PI * sayi * sayi / 4.0 / 100.0; // cm²
                double araM = alan * 100.0 / Math.Max(1e-6, gerekli);
                araM = RetainingDonati.AralikYuvarla(araM, ayar.DonatiAralik5Kati);

                // A spacing above 30 cm is capped at 30 cm with the current diameter.
                if (araM > 30.0)
                {
                    cap = sayi;
                    label = 30.0;
                    break;
                }

                // Otherwise the current diameter is taken if its rounded spacing is not below the
                // minimum; if it is, the next larger bar is tried.
                if (araM >= RetainingDonati.EnKucukAralik(ayar.DonatiAralik5Kati))
                {
                    cap = sayi;
                    label = araM;
                    break;
                }
            }

            // When no diameter fits, the row falls back to Φ16 at 7 cm.
            if (cap == 0) { cap = 16; label = 7.0; }

            string donati = FormattableString.Invariant($"Φ{cap}/{label:0.#} cm");
            string gerekce = FormattableString.Invariant($"Dağıtma donatısı = max(boyuna/2 = {yariBoyuna:0.00} ; rötre ρ={DagitmaRoMin:0.0000}·b·d = {rotre:0.00}) = {gerekli:0.00} cm²/m — {hangi} yönetti.");
            return new KuyuDonatiSatiri(yer, aile, 0, 1.0, b, gerekli, rotre, donati, gerekce);
        }

        var sonuc = new List<KuyuDonatiSatiri>();
        if (tablo == null) return sonuc;

        // Uses the same default and clamp for cover as Kesme.
        double pasPayi = Math.Clamp(ayar.PasPayi <= 0 ? VarsayilanPaspayiM : ayar.PasPayi, 0.025, 0.10);

        foreach (var h in tablo)
        {
            double d = Math.Max(0.05, h.KalinlikM - pasPayi);

            // Arka yüz (zemin tarafı) artı momentin, ön yüz (kazı tarafı) eksi momentin çekme yüzüdür.
            var (m0Arka, m0On) = CekmeYuzleri(h);

            // The back face takes the positive moment, the front face the negative one; both use
            // the section's design shear.
            var arkaKesit = RetainingRcDesign.Kesit(
                "Kuyu temel — " + h.Yer, "Arka boyuna",
                m0Arka, h.VtTasarimTon, 1.0, d, ayar, "zemin yüzü — artı momentin çekme donatısı");

            var onKesit = RetainingRcDesign.Kesit(
                "Kuyu temel — " + h.Yer, "Ön yüz boyuna",
                m0On, h.VtTasarimTon, 1.0, d,
                ayar,
                m0On > 1e-9 ? "kazı yüzü — ankraj öngermesi itkiyi aştığı için BU yüz çekmede" : "kazı yüzü — moment yok, yalnız As,min");

            sonuc.Add(Satir(h.Yer, "Arka boyuna", m0Arka, d, arkaKesit));
            sonuc.Add(Satir(h.Yer, "Ön yüz boyuna", m0On, d, onKesit));
            // Each distribution row is derived from its own face's longitudinal result, so every
            // section yields four rows.
            sonuc.Add(Dagitma(h.Yer, "Arka dağıtma", d, arkaKesit, ayar));
            sonuc.Add(Dagitma(h.Yer, "Ön dağıtma", d, onKesit, ayar));
        }

        return sonuc;
    }

    public sealed record KuyuMetraj(double BetonM3, double DonatiKg, double KalipM2, string Gerekce);

    /// <summary>
    /// Concrete comes from the wall polygon's area, formwork from the stacked heights, and steel
    /// from the reinforcement rows.
    /// </summary>
    public static KuyuMetraj Metraj(RetainingWallAlternative wall, IReadOnlyList<KuyuSeviyeHukmu> tablo, IReadOnlyList<KuyuDonatiSatiri> donati)
    {
        var seviyeler = wall.KuyuSeviyeleri;
        double temelH = Math.Max(EnAzTemelYuksekligiM, wall.KuyuTemelYuksekligi);
        double temelGen = Math.Max(EnAzTemelGenisligiM, wall.KuyuTemelGenisligi);

        double alan = Math.Abs(RetainingGeometry.PolygonAreaCentroid(wall.WallPolygon).Area);
        double donatiKg = 0.0;

        if (donati != null)
        {
            foreach (var d in donati)
            {
                double parcaAlan;
                // A row's steel runs along the base width for the base, and along the level height
                // (floored at 0.3 m) for a level found by its "Seviye {No}" label; an unmatched
                // label contributes zero.
                if (d.Yer == "Temel")
                {
                    parcaAlan = temelGen;
                }
                else
                {
                    var renvefen = seviyeler.FirstOrDefault(x => $"Seviye {x.No}" == d.Yer);
                    parcaAlan = renvefen == null ? 0.0 : Math.Max(EnAzTemelYuksekligiM, renvefen.YukseklikM);
                }

                // Converts cm²/m to m²/m, then multiplies by length, density and the lap factor;
                // for example, 6.6 cm²/m over 1.0 m gives ≈ 5.70 kg/m.
                donatiKg += d.AsGerekliCm2 * 1e-4 * parcaAlan * CelikBirimAgirlik * BindirmePayi;
            }
        }

        // Formwork is the base height plus every level height, each floored at 0.3 m, for one face
        // only.
        double kalipM2 = temelH;
        foreach (var s in seviyeler) kalipM2 += Math.Max(EnAzTemelYuksekligiM, s.YukseklikM);

        string gerekce = FormattableString.Invariant($"Beton {alan:0.000} m³/m (pabuç + {seviyeler.Count} kademe). ") +
            FormattableString.Invariant($"Donatı, dört ailenin A_s'sinden; gövdede kademe yüksekliği, pabuçta pabuç genişliği boyunca, bindirme payı ×{BindirmePayi:0.00}. Kalıp YALNIZ ön yüz ve pabuç ön yüzü ({kalipM2:0.00} m²/m): arka yüz kuyunun kazılmış zeminine dayanır ve kalıp istemez.");

        return new KuyuMetraj(alan, donatiKg, kalipM2, gerekce);
    }

    /// <summary>
    /// Collects input warnings without changing anything. An empty or null level list returns a
    /// single warning at once and skips all other checks.
    /// </summary>
    public static List<string> GirdiDenetimi(double temelGenisligiM, double temelYuksekligiM, IReadOnlyList<KuyuTemelSeviyesi> seviyeler, KuyuUstYuku? ustYuk)
    {
        var uyarilar = new List<string>();

        if (seviyeler == null || seviyeler.Count == 0)
        {
            uyarilar.Add("Kademe tanımlanmamış: kuyu temelin gövdesi en az BİR seviyeden oluşur.");
            return uyarilar;
        }

        if (temelGenisligiM < EnAzTemelGenisligiM)
            uyarilar.Add(T($"Temel genişliği {temelGenisligiM:0.00} m, en az {EnAzTemelGenisligiM:0.00} m olmalıdır."));

        if (temelYuksekligiM < EnAzTemelYuksekligiM)
            uyarilar.Add(T($"Temel yüksekliği {temelYuksekligiM:0.00} m, en az {EnAzTemelYuksekligiM:0.00} m olmalıdır."));

        double enGenis = seviyeler.Max(s => s.GenislikM);
        if (enGenis > temelGenisligiM + 1e-9)
            uyarilar.Add(T($"En geniş kademe ({enGenis:0.00} m), temel genişliğinden ({temelGenisligiM:0.00} m) BÜYÜK. Gövde temelin dışına taşamaz."));

        double toplam = ToplamYukseklik(temelYuksekligiM, seviyeler);
        if (toplam > 12.0)
            uyarilar.Add(T($"Toplam yükseklik {toplam:0.00} m. Kuyu temel el ile açılan kuyularda örülür; bu yükseklikte kuyu güvenliği (tahkimat, havalandırma, yükselme) AYRICA değerlendirilmelidir — bu rapor kuyu imalat güvenliğini HESAPLAMAZ."));

        if (ustYuk != null && ustYuk.Var)
        {
            // The last element is the top level; an eccentricity beyond half its width puts the
            // load outside the section.
            double topGen = seviyeler[^1].GenislikM;
            if (Math.Abs(ustYuk.EksantrisiteM) > topGen / 2.0 + 1e-9)
                uyarilar.Add(T($"Üst yükün dışmerkezliği {ustYuk.EksantrisiteM:0.00} m, en üst kademenin yarı genişliğini ({topGen / 2.0:0.00} m) aşıyor: yük kesitin DIŞINA düşüyor."));

            if (ustYuk.NTonM < 0)
                uyarilar.Add("Üst yapı yükü N NEGATİF girilmiş (çekme). Kuyu temel üstünden çekme aktarımı bu modülde hesaplanmaz.");
        }

        return uyarilar;
    }

    /// <summary>
    /// Formats a FormattableString with the invariant culture, so numbers use '.' as the decimal
    /// separator.
    /// </summary>
    private static string T(FormattableString s) => FormattableString.Invariant(s);

    /// <summary>
    /// Returns a plain string unchanged.
    /// </summary>
    private static string T(string s) => s;
}
