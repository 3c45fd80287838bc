/*
 * Assembles the design output for a soil nail wall from an already built model and its stage run
 * results. It derives inputs for the temporary and permanent facing, base sliding, basal heave and
 * SLS checks from the wizard input, runs each check, and joins their report text into one summary.
 * GerekliKuvvet scales the active nails of each stage by one common factor and searches, by
 * doubling and then bisection, for the smallest factor that reaches the stage's required safety,
 * restoring the nails afterwards. BoyOptimize and RDeseniOptimize search nail lengths on a 0.5 m
 * grid. They serialise the input to JSON once and rebuild and rerun a fresh copy for every trial,
 * reporting a trial counter and a running estimate of total trials.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using QuadeLin.Korelasyon;

namespace Renvefen.Core;

/// <summary>
/// Zemin çivisi sihirbazının tasarım adımı: geçici ve kalıcı kaplamayı, tabanda kaymayı,
/// taban kabarmasını ve SLS tahminini tahkik eder, her kademe için gerekli çivi kuvvetini
/// çözer, boy optimizasyonunu yürütür ve rapor özetini kurar.
/// </summary>
public static class ZeminCivisiTasarim
{
    /// <summary>
    /// Tasarım çıktısını hazırlar; <paramref name="gerekliKuvvetHesapla"/> false ise gerekli
    /// çivi kuvveti hesaplanmaz.
    /// </summary>
    public static ZeminCivisiTasarimCiktisi Hazirla(
        ZeminCivisiSihirbazGirdisi g, ZeminCivisiSihirbazSonucu kurulan,
        ZeminCivisiKosumSonucu kosum, AnalysisCase durum = AnalysisCase.Static,
        SearchSettings? arama = null, bool gerekliKuvvetHesapla = true)
    {
        // Collects notes from facing input parsing and from the branch without a facing design
        // force; they end up in Notlar, kept apart from TasarimNotlari.
        var notlar = new List<string>();
        var duvar = kurulan.Duvar;
        var taban = kurulan.Taban;

        // The required force search adds extra slope evaluations for every stage; when skipped,
        // Talep receives null and the report has no required force section.
        GerekliCiviKuvveti? gerekli = gerekliKuvvetHesapla
            ? GerekliKuvvet(taban, duvar, kosum, durum, arama) : null;
        var talep = ZeminCivisiTalep.Uygula(duvar, taban, kosum, durum, gerekli, g.PlaxisKuvvetMetni);

        var kaplamaGirdisi = KaplamaGirdisiKur(g, notlar);
        // The facing design force is the largest per-row KaplamaIcinTmaksKn of the governing
        // stage. With no governing stage the null-conditional comparison is false, so the value is
        // NaN, the same as with zero rows.
        double tasarimKuvveti = kosum.Belirleyen?.SiraSonuclari.Count > 0
            ? kosum.Belirleyen.SiraSonuclari.Max(s => s.KaplamaIcinTmaksKn)
            : double.NaN;
        KaplamaSonucu? kaplama = null;
        string? yuzeyKapsamadi = null;
        // The facing check runs only with a finite positive force; otherwise kaplama stays null
        // and yuzeyKapsamadi carries the reason on to the ULS summary.
        if (double.IsFinite(tasarimKuvveti) && tasarimKuvveti > 0)
        {
            kaplama = ZeminCivisiTahkik.Kaplama(
                kaplamaGirdisi,
                BaslikKuvvetiTanimi.Kdyy(g.YatayAralikM, g.DuseyAralikM),
                tasarimKuvveti,
                g.YatayAralikM,
                g.DuseyAralikM);
        }
        else
        {
            var siralar = kosum.Belirleyen?.SiraSonuclari ?? [];
            // Picks one of three reasons: no rows at all, every row flagged YuzeyKesmiyor, or rows
            // that exist but give no usable force.
            yuzeyKapsamadi = siralar.Count == 0
                ? Diagnostics.Pick(baa.bdm.xH(), baa.bdm.xh())
                : siralar.All(s => s.YuzeyKesmiyor)
                    ? Diagnostics.Pick(baa.bdm.xG(), baa.bdm.xg())
                    : Diagnostics.Pick(baa.bdm.xF(), baa.bdm.xf());
            notlar.Add(Diagnostics.Pick(baa.bdm.xI(), baa.bdm.xi())
                       + yuzeyKapsamadi + baa.bdm.Os());
        }

        // The permanent facing check applies only to permanent walls and uses the same finite,
        // positive force condition as the temporary facing.
        var nihaiKaplama = g.Kullanim == CiviKullanim.Kalici && double.IsFinite(tasarimKuvveti) && tasarimKuvveti > 0
            ? ZeminCivisiNihaiKaplama.Tahkik(g.Kaplama, tasarimKuvveti, g.YatayAralikM, g.DuseyAralikM, duvar.Katsayilar)
            : null;

        var tabandaKaymaGirdisi = TabandaKaymaGirdisiKur(g, taban, duvar);
        var tabandaKayma = ZeminCivisiDisTahkik.TabandaKayma(tabandaKaymaGirdisi, duvar.Katsayilar);
        // The test programme is built from the governing stage's row results, so it is null when
        // no stage governs.
        DeneyProgrami? deney = kosum.Belirleyen is null
            ? null
            : ZeminCivisiDisTahkik.DeneyProgramiKur(duvar, kosum.Belirleyen.SiraSonuclari, null, null, null, taban);
        var metraj = ZeminCivisiCikti.Metraj(duvar);

        var kabarma = KabarmaGirdisiKur(g, duvar);
        var kabarmaSonucu = ZeminCivisiKabarma.Tahkik(kabarma);
        var sls = ZeminCivisiSls.Tahmin(SlsGirdisiKur(g, duvar, kosum));
        var yaklasim = ZeminCivisiSls.Yaklasim(duvar.Kategori, duvar.KomsuYapiMesafesiM,
                                               duvar.DerinlikM, duvar.DeplasmanaHassasYapi, duvar.TmaksKaynagi);
        var degerlendirme = g.CekmeDeneyleri.Count > 0
            ? ZeminCivisiDeneyDegerlendirme.Takim(g.CekmeDeneyleri, g.DeneyKsi,
                  g.DeneyDegerlendirmeZemini, g.DeneyGammaD)
            : null;
        // The ULS summary receives every check result, plus the reason text, so an absent facing
        // result can be explained there.
        var uls = ZeminCivisiUls.Kur(duvar, kosum, kaplama, nihaiKaplama, tabandaKayma, kabarmaSonucu, sls, yaklasim, yuzeyKapsamadi);

        // Layout warnings come first and report sentences follow; the same list feeds both the
        // report text and the output object.
        var tasarimNotlari = ZeminCivisiYerlesim.Uyarilar(g, duvar);
        tasarimNotlari.AddRange(ZeminCivisiYerlesim.RaporCumleleri(duvar));
        // A non-finite computed displacement becomes null so the report and SLS input treat it as
        // not given.
        double? deplasman = double.IsFinite(g.HesaplananYatayDeplasmanM) ? g.HesaplananYatayDeplasmanM : null;
        var ozet = ZeminCivisiCikti.RaporOzeti(duvar, kosum, kaplama, metraj, tabandaKayma, deney,
            deplasman, talep, nihaiKaplama, taban);
        // Report order is fixed: base summary, then the extra sections, then the required force
        // section when it was computed.
        ozet += EkBolumlerMetni(kabarmaSonucu, sls, yaklasim, degerlendirme, tasarimNotlari, uls);
        if (gerekli is not null)
        {
            ozet += Environment.NewLine + GerekliKuvvetMetni(gerekli);
        }

        var ciktisi = new ZeminCivisiTasarimCiktisi
        {
            KaplamaGirdisi = kaplamaGirdisi,
            Kaplama = kaplama,
            TabandaKaymaGirdisi = tabandaKaymaGirdisi,
            TabandaKayma = tabandaKayma,
            Deney = deney,
            Metraj = metraj,
            GerekliKuvvet = gerekli,
            Talep = talep,
            NihaiKaplama = nihaiKaplama,
            KabarmaGirdisi = kabarma,
            Kabarma = kabarmaSonucu,
            Sls = sls,
            Yaklasim = yaklasim,
            Uls = uls,
            DeneyDegerlendirme = degerlendirme,
            RaporOzeti = ozet,
        };
        // These lists are get-only, so they are filled after the initializer instead of being
        // assigned in it.
        ciktisi.TasarimNotlari.AddRange(tasarimNotlari);
        ciktisi.Notlar.AddRange(notlar);
        return ciktisi;
    }

    /// <summary>Kabarma, SLS, yaklaşım, deney değerlendirmesi, tasarım notları ve ULS özetinin rapor metni.</summary>
    public static string EkBolumlerMetni(
        TabanKabarmasiSonucu kabarma, SlsTahminSonucu sls, HesapYaklasimiSonucu yaklasim,
        DeneyDegerlendirmeSonucu? degerlendirme, IReadOnlyList<string> tasarimNotlari,
        UlsOzeti uls)
    {
        // The local Baslik function writes into this builder; each heading is a blank line, the
        // title, and a 70-character dash rule.
        var sb = new StringBuilder();
        Baslik(Diagnostics.Pick(baa.bdm.xJ(), baa.bdm.xj()));
        foreach (string satir in ZeminCivisiKabarma.Metin(kabarma))
        {
            sb.AppendLine(satir);
        }

        Baslik(Diagnostics.Pick(baa.bdm.xK(), baa.bdm.xk()));
        foreach (string satir in ZeminCivisiSls.Metin(sls))
        {
            sb.AppendLine(satir);
        }

        Baslik(Diagnostics.Pick(baa.bdm.xL(), baa.bdm.xl()));
        sb.AppendLine(baa.bdm.LO() + yaklasim.Gerekce);
        foreach (string satir in yaklasim.Uyarilar)
        {
            sb.AppendLine(baa.bdm.LO() + satir);
        }

        // The test evaluation section appears only when pull-out tests were supplied; the other
        // sections are always written, even when their line lists are empty.
        if (degerlendirme is not null)
        {
            Baslik(Diagnostics.Pick(baa.bdm.xM(), baa.bdm.xm()));
            foreach (string satir in ZeminCivisiDeneyDegerlendirme.Metin(degerlendirme))
            {
                sb.AppendLine(satir);
            }
        }

        Baslik(Diagnostics.Pick(baa.bdm.xN(), baa.bdm.xn()));
        foreach (string cumle in tasarimNotlari)
        {
            sb.AppendLine(baa.bdm.LO() + cumle);
        }

        // The ULS text follows a blank line without a heading and is appended as is, so its own
        // line endings close the report.
        sb.AppendLine();
        sb.Append(ZeminCivisiUls.Metin(uls));
        return sb.ToString();

        void Baslik(string baslik)
        {
            sb.AppendLine();
            sb.AppendLine(baslik);
            sb.AppendLine(new string('-', 70));
        }
    }

    /// <summary>Duvar yüzünün düşeyle yaptığı açı, derece.</summary>
    public static double YuzDuseyAcisi(ZeminCivisiSihirbazGirdisi g, ZeminCivisiDuvari duvar)
        => Math.Max(0, 90.0 - g.EnDikParcaAcisi());

    /// <summary>
    /// Taban kabarması tahkikinin girdisi. Kazı boyunca kesilen tabakalardan ağırlık ve
    /// drenajsız dayanım derinlik ağırlıklı ortalanır; kazı tabanının altındaki tabaka
    /// killi değilse tahkik uygulanmaz.
    /// </summary>
    public static TabanKabarmasiGirdisi KabarmaGirdisiKur(ZeminCivisiSihirbazGirdisi g, ZeminCivisiDuvari duvar)
    {
        // Layers are walked top-down; ust is the depth of the current layer's top, and each
        // layer's share is its overlap with the excavation depth.
        double kaziDerinligi = g.KaziDerinligiM;
        double agirlik = 0, derinlik = 0, suM = 0;
        bool su1Var = true;
        SihirbazTabakasi? kaziTabani = null;
        double ust = 0;
        foreach (SihirbazTabakasi t in g.Tabakalar)
        {
            double altTabaka = ust, ustTabaka = ust + t.KalinlikM;
            // Overlap with the excavation, for example a layer from 2 to 5 m with a 4 m cut:
            // min(5, 4) − 2 = 2 m; a layer wholly below the cut gives a negative value, clamped to
            // 0.
            double ic = Math.Max(0, Math.Min(ustTabaka, kaziDerinligi) - altTabaka);
            if (ic > 0)
            {
                agirlik += t.GammaKnM3 * ic;
                derinlik += ic;
                bool killi = t.Model == StrengthModel.Undrained && t.CuKpa > 0;
                // su1Var stays true only while every layer the cut passes through is undrained
                // with a positive cu; a single drained layer makes Su1Kpa NaN.
                su1Var &= killi;
                suM += killi ? t.CuKpa * ic : 0;
            }
            // The base layer is the first one whose bottom lies more than 1e-9 below the cut, so a
            // layer ending exactly at the base is passed over for the one beneath.
            if (kaziTabani is null && ustTabaka > kaziDerinligi + 1e-9)
            {
                kaziTabani = t;
            }
            ust = ustTabaka;
        }

        // When the cut is deeper than all layers the last layer stands in; it stays null only when
        // there are no layers.
        kaziTabani ??= g.Tabakalar.LastOrDefault();
        bool killiTaban = kaziTabani is not null
                          && kaziTabani.Model == StrengthModel.Undrained
                          && kaziTabani.CuKpa > 0;

        // A water table at or above the base switches to submerged weight, γsat − 9.807 kN/m³; a
        // NaN depth means no water table.
        bool yassSuUstunde = !double.IsNaN(g.YassDerinligiM) && g.YassDerinligiM <= kaziDerinligi + 1e-9;
        // Average unit weight is depth weighted: 3 m at 18 and 1 m at 20 give (54 + 20) / 4 = 18.5
        // kN/m³. A non-positive Nc falls back to 5.14, and a negative surcharge is clamped to 0.
        return new TabanKabarmasiGirdisi
        {
            Uygulanir = killiTaban,
            UygulanmazNedeni = kaziTabani is null
                ? Diagnostics.Pick(baa.bdm.xP(), baa.bdm.xp()) : string.Format(Diagnostics.Pick(baa.bdm.xO(), baa.bdm.xo()), kaziTabani.Ad),
            KaziDerinligiM = kaziDerinligi,
            GammaKnM3 = derinlik > 0 ? agirlik / derinlik : 0,
            GammaEfektifKnM3 = kaziTabani is null ? double.NaN
                : yassSuUstunde ? kaziTabani.GammaDoygunKnM3 - 9.807 : kaziTabani.GammaKnM3,
            GammaEfektifNotu = yassSuUstunde ? Diagnostics.Pick(baa.bdm.xR(), baa.bdm.xr()) : Diagnostics.Pick(baa.bdm.xQ(), baa.bdm.xq()),
            SuKpa = killiTaban ? kaziTabani!.CuKpa : 0,
            Su1Kpa = su1Var && derinlik > 0 ? suM / derinlik : double.NaN,
            KaziGenisligiM = g.KaziGenisligiM,
            KaziBoyuM = g.KaziBoyuM,
            SertTabakaDerinligiM = g.SertTabakaDerinligiM,
            DisYukKpa = Math.Max(0, g.SursarjKpa),
            Sure = g.KabarmaSuresi,
            KaliciDuvar = g.Kullanim == CiviKullanim.Kalici,
            Nc = g.KabarmaNc > 0 ? g.KabarmaNc : 5.14,
            NcNotu = g.KabarmaNcNotu,
        };
    }

    /// <summary>
    /// SLS tahmin girdisi. Tabakalar, kazı derinliği ile en derin çivi ucunun büyüğüne
    /// kadar eklenir.
    /// </summary>
    public static SlsTahminGirdisi SlsGirdisiKur(ZeminCivisiSihirbazGirdisi g, ZeminCivisiDuvari duvar, ZeminCivisiKosumSonucu kosum)
    {
        // The row with the highest head level is the top row; its length becomes UstSiraBoyuM, or
        // 0 when there are no rows.
        var en = duvar.Siralar.OrderByDescending(s => s.BaslikKotu).FirstOrDefault();
        // NihaiGs stays NaN unless the final stage result is valid.
        KademeKosumSonucu? nihai = kosum.Nihai;
        var girdi = new SlsTahminGirdisi
        {
            H = duvar.DerinlikM,
            YuzDuseyAcisiDerece = YuzDuseyAcisi(g, duvar),
            Sinif = g.SlsSinifi,
            UstSiraBoyuM = en?.BoyM ?? 0,
            SursarjKpa = g.SursarjKpa,
            NihaiGs = nihai is { Gecerli: true } ? nihai.GuvenlikSayisi : double.NaN,
            NihaiMekanizmaYok = nihai?.MekanizmaYok ?? false,
            KismiEsas = g.Esas == DesignBasis.PartialFactors,
            KomsuYapiMesafesiM = duvar.KomsuYapiMesafesiM,
            DeplasmanaHassasYapi = duvar.DeplasmanaHassasYapi,
            HesaplananYatayM = double.IsFinite(g.HesaplananYatayDeplasmanM) ? g.HesaplananYatayDeplasmanM : null,
        };
        // Depth reached is the larger of the wall depth and the deepest nail tip, TepeKotu −
        // BaslikKotu + L·sin(incline). A head 2 m down with a 6 m nail at 15° gives 2 + 1.55 =
        // 3.55 m.
        double kazi = Math.Max(duvar.DerinlikM,
                               duvar.Siralar.Select(s => duvar.TepeKotu - s.BaslikKotu + s.BoyM * Math.Sin(s.EgimDerece * Math.PI / 180))
                                   .DefaultIfEmpty(0).Max());
        double ust = 0;
        foreach (SihirbazTabakasi t in g.Tabakalar)
        {
            // A layer is listed when its top lies above that depth, even if only part of it falls
            // inside.
            if (ust < kazi - 1e-9)
            {
                girdi.Tabakalar.Add(new SlsTabakaBilgisi
                {
                    Ad = t.Ad,
                    PI = t.PlastisiteIndisi,
                    LI = t.LikitlikIndisi,
                    Kohezyonlu = t.Model == StrengthModel.Undrained,
                });
            }
            ust += t.KalinlikM;
        }
        return girdi;
    }

    /// <summary>Geçici kaplamanın tahkik için düzenlenmiş girdisi.</summary>
    public static KaplamaGirdisi KaplamaGirdisiKur(ZeminCivisiSihirbazGirdisi g, List<string>? notlar = null)
    {
        PuskurtmeBetonKaplama kaplama = g.Kaplama;
        var girdi = new KaplamaGirdisi
        {
            KalinlikM = kaplama.GeciciKalinlikM,
            PlakaKenarM = kaplama.PlakaKenarM,
        };
        // When the class cannot be parsed, FckMpa keeps the KaplamaGirdisi default, and the note
        // quotes the class together with that value.
        double fck = FckOku(kaplama.BetonSinifi);
        if (double.IsFinite(fck))
        {
            girdi.FckMpa = fck;
        }
        else
        {
            notlar?.Add(Ceviri.C(baa.bdm.xS(), [kaplama.BetonSinifi, girdi.FckMpa]));
        }

        // The mesh reading is applied even when it is invalid; the error is only recorded as a
        // note.
        HasirOkuma okuma = HasirKatalogu.Oku(kaplama.HasirTanimi, kaplama.HasirBoyunaDusey);
        girdi.HasirUygula(okuma);
        if (!okuma.Gecerli)
        {
            notlar?.Add(string.Format(Diagnostics.Pick(baa.bdm.xs(), baa.bdm.xT()), okuma.Hata));
        }

        // Called last so that whatever it derives sees the final thickness, plate size, fck and
        // mesh values set above.
        girdi.ZimbalamayiTuret();
        return girdi;
    }

    /// <summary>
    /// "C35" gibi bir beton sınıfından fck (MPa) okur; ayrıştıramazsa NaN döner.
    /// </summary>
    public static double FckOku(string sinif)
    {
        if (string.IsNullOrWhiteSpace(sinif))
        {
            return double.NaN;
        }
        // "c30/37" becomes "C30/37"; digits are read up to the first non-digit, giving 30. A bare
        // "C" yields an empty string, TryParse fails, and the result is NaN.
        string u = sinif.Trim().ToUpperInvariant();
        if (!u.StartsWith('C'))
        {
            return double.NaN;
        }
        const int vorbaBoyu = 1; // 'C'
        // Zero is rejected along with parse failures, so "C0" returns NaN just as "B25" does.
        if (!double.TryParse(new string(u.Skip(vorbaBoyu).TakeWhile(char.IsDigit).ToArray()),
                             NumberStyles.Integer, CultureInfo.InvariantCulture, out double puan)
            || puan <= 0)
        {
            return double.NaN;
        }
        return puan;
    }

    /// <summary>
    /// Hasır tanımındaki iki yöndeki değerin küçüğünü okur; tanım çözülemezse NaN döner.
    /// </summary>
    public static double HasirAsOku(string tanim)
    {
        (bool gecerli, char _, double dikeyMm, double yatayMm, string _) = HasirKatalogu.AdCozumle(tanim);
        if (!gecerli)
        {
            return double.NaN;
        }
        // The smaller of the two directional values governs; a definition with 5 and 7 returns 5.
        return Math.Min(dikeyMm, yatayMm);
    }

    /// <summary>
    /// Tabanda kayma tahkikinin duvar girdisi. Zemin birim hacim ağırlığı ve sürtünme açısı,
    /// tabakaların kazıyla kesişen kesimlerinden derinlik ağırlıklı ortalanır; taban sürtünmesi
    /// ve kohezyonu kazı tabanındaki tabakadan okunur.
    /// </summary>
    public static TabandaKaymaGirdisi TabandaKaymaGirdisiKur(
        ZeminCivisiSihirbazGirdisi g, SlopeModel taban, ZeminCivisiDuvari duvar)
    {
        double kaziDerinligi = g.KaziDerinligiM;
        // Accumulators for depth-weighted unit weight and friction angle over the excavated part
        // of each layer.
        double gammaAgirlik = 0, dirAgirlik = 0, kaziKesimi = 0;
        SihirbazTabakasi? asilTaban = null;
        double ust = 0;
        foreach (SihirbazTabakasi t in g.Tabakalar)
        {
            double altTabaka = ust, ustTabaka = ust + t.KalinlikM;
            double kesisim = Math.Max(0, Math.Min(ustTabaka, kaziDerinligi) - altTabaka);
            if (kesisim > 0)
            {
                gammaAgirlik += t.GammaKnM3 * kesisim;
                // Friction angle is thickness weighted: 2 m at 30° and 2 m at 34° give 32°.
                dirAgirlik += t.SurtunmeAcisiDerece * kesisim;
                kaziKesimi += kesisim;
            }
            // Kazı tabanının altına uzanan ilk tabaka asıl taban tabakasıdır; kesisim>0 koşuluna bakılmaz.
            if (asilTaban is null && ustTabaka > kaziDerinligi + 1e-9)
            {
                asilTaban = t;
            }
            ust = ustTabaka;
        }
        asilTaban ??= g.Tabakalar.LastOrDefault();

        // The block base length drives both the top width and the surcharge portion that rests on
        // the block.
        double blokGenisligi = ZeminCivisiDisTahkik.BlokTabanUzunlugu(duvar);
        double yuzEgimi = YuzDuseyAcisi(g, duvar);
        // +1 for an excavation on the left and −1 otherwise; it sets the direction in which the
        // ground surface is read for the equivalent back slope.
        int yon = duvar.YonuCoz() == KaziYonu.Solda ? 1 : -1;
        (double arkaEgim, string arkaEgimNotu) = ZeminCivisiDisTahkik.EsdegerArkaEgim(
            taban.GroundSurface, duvar.TepeNoktasi.X, duvar.TepeNoktasi.Y, yon, kaziDerinligi);
        (double serbestUstGenislik, double serbestAlan) = ZeminCivisiDisTahkik.BlokGeometrisi(duvar, blokGenisligi);
        // Without benches, the top width comes from base length minus H·tan(face angle), for
        // example 6 − 8·tan10° ≈ 4.59 m, and the top width and area sent on are NaN.
        bool palyeliDe = g.Palyeler.Count > 0;
        if (!palyeliDe)
        {
            serbestUstGenislik = blokGenisligi - kaziDerinligi * Math.Tan(yuzEgimi * Math.PI / 180);
        }

        // The surcharge strip runs from SursarjMesafeM (at least 0) to that point plus its width,
        // or to infinity when no width is given. Distance 1 m and width 3 m over a 4.59 m top give
        // min(4, 4.59) − 1 = 3 m on the block.
        double arkaYuk = Math.Max(0, g.SursarjMesafeM);
        double arkaSon = g.SursarjGenislikM > 1e-9 ? arkaYuk + g.SursarjGenislikM : double.PositiveInfinity;
        double blokUstuSursarj = g.SursarjKpa > 1e-9
            ? Math.Max(0, Math.Min(arkaSon, serbestUstGenislik) - arkaYuk) : 0;
        bool kismiEsas = g.Esas == DesignBasis.PartialFactors;
        // Any surcharge type other than Strip is sent as Continuous; the earth resistance factor
        // is taken from the stage factors only under partial factors and is 1 otherwise.
        return new TabandaKaymaGirdisi
        {
            YuzEgimiDerece = yuzEgimi,
            ArkaEgimEsdegerDerece = arkaEgim,
            ArkaEgimNotu = arkaEgimNotu,
            BlokUstGenislikM = palyeliDe ? serbestUstGenislik : double.NaN,
            BlokAlaniM2 = palyeliDe ? serbestAlan : double.NaN,
            KaYontemi = g.KaymaKaYontemi,
            SursarjTuru = g.SursarjTuru == LoadKind.Strip ? LoadKind.Strip : LoadKind.Continuous,
            SursarjBlokUstuGenislikM = blokUstuSursarj,
            DepremKipi = g.KaymaDepremKipi,
            ZeminDirenciGammaRe = kismiEsas
                ? ZeminCivisiKosum.KademeKatsayilari(taban.Settings.Factors, duvar).EarthResistance : 1,
            Yonetmelik = g.Yonetmelik,
            KaziDerinligiM = kaziDerinligi,
            BlokGenisligiM = blokGenisligi,
            BlokGammaKnM3 = kaziKesimi > 0 ? gammaAgirlik / kaziKesimi : 0,
            ArkaGammaKnM3 = kaziKesimi > 0 ? gammaAgirlik / kaziKesimi : 0,
            ArkaPhiDerece = kaziKesimi > 0 ? dirAgirlik / kaziKesimi : 0,
            TabanPhiDerece = asilTaban?.SurtunmeAcisiDerece ?? 0,
            TabanKohezyonKpa = asilTaban is null ? 0
                : asilTaban.Model == StrengthModel.Undrained ? asilTaban.CuKpa : asilTaban.KohezyonKpa,
            SurarjKpa = g.SursarjKpa,
            Kh = taban.Seismic.Kh,
            KismiEsas = g.Esas == DesignBasis.PartialFactors,
        };
    }

    /// <summary>
    /// For each stage, finds the multiplier λ on every active nail's bond resistance and design
    /// force that just reaches the stage's required safety on its critical surface. It then takes,
    /// per row, the largest λ·force over all solved stages as the envelope.
    /// </summary>
    public static GerekliCiviKuvveti GerekliKuvvet(
        SlopeModel taban, ZeminCivisiDuvari duvar, ZeminCivisiKosumSonucu kosum,
        AnalysisCase durum = AnalysisCase.Static, SearchSettings? arama = null)
    {
        var sonuc = new GerekliCiviKuvveti();
        // Search settings are resolved once and reused for every stage evaluation.
        SearchSettings aramaAyari = ZeminCivisiKosum.AramaAyari(arama, duvar);
        sonuc.Notlar.Add(Ceviri.C(baa.bdm.xt(), []));

        foreach (KademeKosumSonucu kademe in kosum.Kademeler)
        {
            string etiket = kademe.Kademe.Etiket;
            // Stages without a valid critical surface or a finite required safety are recorded as
            // unsolved; the note tells a missing mechanism apart from other cases.
            if (!kademe.Gecerli || kademe.KritikYuzey is null || !double.IsFinite(kademe.GerekliGuvenlik))
            {
                sonuc.Kademeler.Add(new KademeGerekliKuvvet
                {
                    KademeNo = kademe.Kademe.No,
                    Etiket = etiket,
                    Cozuldu = false,
                    Not = kademe.MekanizmaYok ? Ceviri.C(baa.bdm.Wo(), []) : Ceviri.C(baa.bdm.xU(), []),
                });
                continue;
            }

            // A fresh stage model with the stage's tension crack is built so evaluations match the
            // stage run; the nails mutated below belong only to this model.
            SlopeModel kademeModeli = ZeminCivisiKosum.KademeModeli(taban, duvar, kademe.Kademe);
            ZeminCivisiKosum.CatlagiUygula(kademeModeli, duvar, kademe.CatlakDerinligiM);
            var civiler = kademeModeli.Anchors.Where(a => a.Active).ToList();
            // With no active nails, or with all row forces zero, scaling changes nothing, so the
            // stage is left unsolved.
            if (civiler.Count == 0 || kademe.SiraSonuclari.All(s => s.TasarimKuvvetiKn <= 1e-9))
            {
                sonuc.Kademeler.Add(new KademeGerekliKuvvet
                {
                    KademeNo = kademe.Kademe.No,
                    Etiket = etiket,
                    Cozuldu = false,
                    GerekliGs = kademe.GerekliGuvenlik,
                    Not = Ceviri.C(baa.bdm.xu(), []),
                });
                continue;
            }

            // Starting values are captured before KatsayiliGs overwrites them, because every
            // evaluation scales from these and they are written back afterwards.
            var ozgun = civiler.Select(a => (a.BondResistancePerMetre, a.DesignForce)).ToList();
            double gerekli = kademe.GerekliGuvenlik;
            // Factor 0 deactivates all nails, giving safety without nails; factor 1 gives safety
            // at full design forces.
            double cozulmemis = KatsayiliGs(0, kademeModeli, kademe, civiler, ozgun, aramaAyari, durum);
            double tam = KatsayiliGs(1, kademeModeli, kademe, civiler, ozgun, aramaAyari, durum);

            double cozum = double.NaN;
            string not = string.Empty;
            // Already safe without nails means λ = 0 and no search.
            if (double.IsFinite(cozulmemis) && cozulmemis >= gerekli)
            {
                cozum = 0;
                not = Ceviri.C(baa.bdm.xV(), []);
            }
            else
            {
                // Çarpan yeterli güvenliği sağlayana dek (en çok 8) ikiye katlanır, sonra ikiye bölünerek daraltılır.
                double gecilmeyen = 0, gecen = 1, gecenGs = tam;
                // If factor 1 already passes, the loop is skipped and the bracket is [0, 1];
                // otherwise 1→2→4→8. Example: needed 1.4, 1.2 at λ=1, 1.5 at λ=2 gives the bracket
                // [1, 2].
                while ((!double.IsFinite(gecenGs) || gecenGs < gerekli) && gecen < 8)
                {
                    gecilmeyen = gecen;
                    gecen *= 2;
                    gecenGs = KatsayiliGs(gecen, kademeModeli, kademe, civiler, ozgun, aramaAyari, durum);
                }
                // Even eight times the design forces failing leaves λ at NaN and only a note
                // explains it.
                if (!double.IsFinite(gecenGs) || gecenGs < gerekli)
                {
                    not = Ceviri.C(baa.bdm.xv(), []);
                }
                else
                {
                    // Bisection keeps the upper end passing; from a width of 1 about 14 halvings
                    // bring it under 1e-4 (1/16384 ≈ 6.1e-5), and the passing upper end is the
                    // answer.
                    for (int i = 0; i < 40 && gecen - gecilmeyen > 1e-4; i++)
                    {
                        double orta = 0.5 * (gecilmeyen + gecen);
                        double gsOrta = KatsayiliGs(orta, kademeModeli, kademe, civiler, ozgun, aramaAyari, durum);
                        if (double.IsFinite(gsOrta) && gsOrta >= gerekli)
                        {
                            gecen = orta;
                        }
                        else
                        {
                            gecilmeyen = orta;
                        }
                    }
                    cozum = gecen;
                }
            }

            // Restores every nail to its starting values; these were filtered as active, so
            // setting Active back to true returns them to their starting state.
            for (int i = 0; i < civiler.Count; i++)
            {
                civiler[i].Active = true;
                civiler[i].BondResistancePerMetre = ozgun[i].BondResistancePerMetre;
                civiler[i].DesignForce = ozgun[i].DesignForce;
            }

            var kademeSonuc = new KademeGerekliKuvvet
            {
                KademeNo = kademe.Kademe.No,
                Etiket = etiket,
                Cozuldu = double.IsFinite(cozum),
                Lambda = cozum,
                GerekliGs = gerekli,
                GsCivisiz = cozulmemis,
                GsTam = tam,
                Not = not,
            };
            foreach (CiviSirasiSonucu s in kademe.SiraSonuclari)
            {
                // Per row: number, source design force, and λ·force, for example λ = 1.3 with 100
                // kN gives 130 kN; NaN when the stage was not solved.
                kademeSonuc.Siralar.Add((s.No, s.TasarimKuvvetiKn,
                    double.IsFinite(cozum) ? cozum * s.TasarimKuvvetiKn : double.NaN));
            }
            sonuc.Kademeler.Add(kademeSonuc);
        }

        foreach (int no in duvar.Siralar.Select(s => s.No))
        {
            // For each wall row, the solved stage with the largest λ·force wins. A default tuple
            // with a null label means no solved stage covered the row, so it is left out of the
            // envelope.
            var ciktisi = sonuc.Kademeler
                .Where(k => k.Cozuldu)
                .SelectMany(k => k.Siralar.Where(s => s.No == no && double.IsFinite(s.LambdaKn))
                    .Select(s => (s.LambdaKn, s.KaynakKn, k.Etiket)))
                .OrderByDescending(x => x.LambdaKn)
                .FirstOrDefault();
            if (ciktisi.Etiket is not null)
            {
                sonuc.Zarf.Add((no, ciktisi.LambdaKn, ciktisi.KaynakKn, ciktisi.Etiket));
            }
        }
        return sonuc;
    }

    public static string GerekliKuvvetMetni(GerekliCiviKuvveti g)
    {
        var sb = new StringBuilder();
        sb.AppendLine(Ceviri.C(baa.bdm.xW(), []));
        sb.AppendLine(new string('-', 70));
        foreach (string not in g.Notlar)
        {
            sb.AppendLine(baa.bdm.FE() + not);
        }
        sb.AppendLine(Ceviri.C(baa.bdm.xw(), []));
        foreach (KademeGerekliKuvvet k in g.Kademeler)
        {
            // One line per stage: the label is cut to 30 characters and each non-finite number is
            // replaced by a placeholder text.
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                baa.bdm.xX(), Kirp(k.Etiket, 30),
                double.IsFinite(k.Lambda) ? k.Lambda.ToString(baa.bdm.O(), CultureInfo.InvariantCulture) : baa.bdm.de(),
                double.IsFinite(k.GsCivisiz) ? k.GsCivisiz.ToString(baa.bdm.O(), CultureInfo.InvariantCulture) : baa.bdm.de(),
                double.IsFinite(k.GsTam) ? k.GsTam.ToString(baa.bdm.O(), CultureInfo.InvariantCulture) : baa.bdm.de(),
                double.IsFinite(k.GerekliGs) ? k.GerekliGs.ToString(baa.bdm.al(), CultureInfo.InvariantCulture) : baa.bdm.de(),
                k.Not));
        }
        if (g.Zarf.Count > 0)
        {
            sb.AppendLine(Ceviri.C(baa.bdm.xx(), []));
            foreach ((int no, double lambdaKn, double kaynakKn, string kademe) in g.Zarf)
            {
                // The ratio λKn / sourceKn shows the multiplier per row; it is NaN when the source
                // force is about zero.
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
                    baa.bdm.xY(), no, kaynakKn, lambdaKn,
                    kaynakKn > 1e-9 ? lambdaKn / kaynakKn : double.NaN, kademe));
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Longer strings are cut to their first boy characters; a 35-character label keeps 30.
    /// </summary>
    private static string Kirp(string dizge, int boy) => dizge.Length <= boy ? dizge : dizge[..boy];

    /// <summary>Boy optimizasyonunun sonucu.</summary>
    public sealed class BoyOptimizasyonu
    {
        /// <summary>
        /// Set only after the equal length has also passed the verification settings.
        /// </summary>
        public bool EsitBulundu { get; init; }
        /// <summary>
        /// NaN marks "not found"; the found flags for stepped and R-pattern results come from list
        /// counts instead.
        /// </summary>
        public double EsitBoyM { get; init; } = double.NaN;
        public List<double> KademeliBoylar { get; } = [];
        public bool KademeliBulundu => KademeliBoylar.Count > 0;
        public double EsitToplamMPerM { get; init; } = double.NaN;
        /// <summary>
        /// Totals are metres of nail per metre of wall: the sum of row lengths divided by the
        /// horizontal spacing.
        /// </summary>
        public double KademeliToplamMPerM { get; set; } = double.NaN;
        public int KosumSayisi { get; set; }
        public List<string> Notlar { get; } = [];
        public bool RDeseniBulundu => RDeseniBoylar.Count > 0;
        public double RDeseniL { get; set; } = double.NaN;
        public double RDeseniR { get; set; } = double.NaN;
        public List<double> RDeseniBoylar { get; } = [];
        public double RDeseniToplamMPerM { get; set; } = double.NaN;
    }

    /// <summary>
    /// Tüm sıralar için yeterli olan en kısa eşit çivi boyunu 0.5 m adımlı ikili aramayla
    /// bulur ve doğrulama ayarlarıyla denetler. İstenirse en alttaki sıradan başlayarak sıra
    /// boylarını kademeli kısaltır; R-deseni verilmişse onun aramasını da çalıştırır.
    /// </summary>
    public static BoyOptimizasyonu BoyOptimize(
        ZeminCivisiSihirbazGirdisi g, AnalysisCase durum, SearchSettings arama, SearchSettings dogrulama,
        bool kademeliDe = true, Action<string>? ilerleme = null, CancellationToken iptal = default,
        FhwaRDeseni? rDeseni = null,
        Action<int, int>? denemeIlerleme = null)
    {
        // kosum counts only stage runs actually performed, since a build that fails validity is
        // not counted, while y counts every trial for progress.
        int kosum = 0;
        // The input is serialised once; each trial deserialises its own copy, so candidate changes
        // never reach g or the next trial.
        string kayit = KayitYaz(g);
        int y = 0;
        int denemeTopla = 0;
        // The reported total is never below the count already done, even when the estimate lags.
        void DenemeRapor() => denemeIlerleme?.Invoke(y, Math.Max(y, denemeTopla));
        bool Kos(IReadOnlyList<double> boylar, double esitBoy, SearchSettings ayar)
        {
            bool gecti = KosuGecti(boylar, esitBoy, ayar);
            y++;
            DenemeRapor();
            return gecti;
        }
        bool KosuGecti(IReadOnlyList<double> boylar, double esitBoy, SearchSettings ayar)
        {
            iptal.ThrowIfCancellationRequested();
            ZeminCivisiSihirbazGirdisi aday = KayitOku(kayit);
            aday.BoyM = esitBoy;
            aday.SiraBoylari.Clear();
            aday.SiraBoylari.AddRange(boylar);
            ZeminCivisiSihirbazSonucu kurulan = ZeminCivisiSihirbazi.Kur(aday);
            if (!kurulan.Gecerli)
            {
                return false;
            }

            kosum++;
            ZeminCivisiKosumSonucu k = ZeminCivisiKosum.Kos(
                kurulan.Taban, kurulan.Duvar, durum, ayar);
            // A trial passes only with no run errors and every stage sufficient.
            return k.Hatalar.Count == 0 && k.HepsiYeterli;
        }

        // Length bounds, for H = 8 m and BoyM = 6 m: lMin = max(1, round(12.8)·0.5) = 6.5 m and
        // lMaks = max(7, ceil(16/0.5)·0.5) = 16 m.
        double kaziDerinligi = Math.Max(0.5, g.KaziDerinligiM);
        double lMin = Math.Max(1, Math.Round(0.4 * kaziDerinligi / 0.5) * 0.5);
        double lMaks = Math.Max(lMin + 0.5, Math.Ceiling(Math.Max(2 * kaziDerinligi, 1.5 * g.BoyM) / 0.5) * 0.5);
        // This list stays empty, so equal-length trials pass no per-row lengths and BoyM alone
        // sets every row.
        var esitSirayaGitmeyenKademeler = new List<double>();
        int siraSayisi;
        // The row count only feeds the progress estimate; any exception while building just drops
        // the stepping trials from it.
        try
        {
            siraSayisi = ZeminCivisiSihirbazi.Kur(
                KayitOku(kayit)).Duvar.Siralar.Count;
        }
        catch
        {
            siraSayisi = 0;
        }
        int devamTopla = kademeliDe && siraSayisi > 1
            ? siraSayisi * KademeliAdimSayisi(lMaks, lMin, 0.5) + 1 : 0;
        int rDeseniTopla = rDeseni is null
            ? 0
            : AramaDenemeSayisi(lMin, lMaks, 0.5);

        denemeTopla = AramaDenemeSayisi(lMin, lMaks, 0.5) + devamTopla + rDeseniTopla;
        DenemeRapor();
        ilerleme?.Invoke(Ceviri.C(baa.bdm.xy(), [lMaks]));

        // If even lMaks fails, no search is possible and the result only carries a note.
        if (!Kos(esitSirayaGitmeyenKademeler, lMaks, arama))
        {
            var el = new BoyOptimizasyonu { KosumSayisi = kosum };
            el.Notlar.Add(Ceviri.C(baa.bdm.xZ(), [lMaks]));
            return el;
        }

        // The search runs in whole half-metre units, so 6.5–16 m becomes 13–32. ikiliSag always
        // holds a passing length; if lMin passes the loop is skipped.
        int ikiliSol = (int)Math.Round(lMin / 0.5);
        int ikiliSag = (int)Math.Round(lMaks / 0.5);
        if (Kos(esitSirayaGitmeyenKademeler, ikiliSol * 0.5, arama))
        {
            ikiliSag = ikiliSol;
        }
        // ikiliSol stays on a failing length and ikiliSag on a passing one, so the loop ends with
        // the shortest passing grid length in ikiliSag.
        while (ikiliSag - ikiliSol > 1)
        {
            int orta = (ikiliSol + ikiliSag) / 2;
            ilerleme?.Invoke(Ceviri.C(baa.bdm.xz(), [orta * 0.5]));
            if (Kos(esitSirayaGitmeyenKademeler, orta * 0.5, arama))
            {
                ikiliSag = orta;
            }
            else
            {
                ikiliSol = orta;
            }
        }

        double esitBoy = ikiliSag * 0.5;
        ilerleme?.Invoke(Ceviri.C(baa.bdm.YA(), [esitBoy]));
        // The verification settings can reject a length the search accepted; it is then lengthened
        // in 0.5 m steps, and the last try can reach lMaks + 0.5.
        bool genisletilenDogrulandi = Kos(esitSirayaGitmeyenKademeler, esitBoy, dogrulama);
        while (!genisletilenDogrulandi && esitBoy < lMaks + 1e-9)
        {
            esitBoy += 0.5;
            genisletilenDogrulandi = Kos(esitSirayaGitmeyenKademeler, esitBoy, dogrulama);
        }
        // Rows are counted from a build at the final length, and that count drives the totals and
        // the stepping.
        int siraSayisiDogrulanan = ZeminCivisiSihirbazi.Kur(
            BoyluKopya(g, esitBoy, esitSirayaGitmeyenKademeler)).Duvar.Siralar.Count;
        // The trial estimate is redone from the actual count done plus stepping trials sized for
        // the found length.
        denemeTopla = y + (kademeliDe && genisletilenDogrulandi && siraSayisiDogrulanan > 1
            ? siraSayisiDogrulanan * KademeliAdimSayisi(esitBoy, lMin, 0.5) + 1 : 0)
            + rDeseniTopla;
        DenemeRapor();
        double araligi = Math.Max(1e-9, g.YatayAralikM);
        var optimize = new BoyOptimizasyonu
        {
            EsitBulundu = genisletilenDogrulandi,
            EsitBoyM = genisletilenDogrulandi ? esitBoy : double.NaN,
            EsitToplamMPerM = genisletilenDogrulandi ? siraSayisiDogrulanan * esitBoy / araligi : double.NaN,
        };
        optimize.Notlar.Add(Ceviri.C(baa.bdm.Ya(), [esitBoy, siraSayisiDogrulanan]));

        if (kademeliDe && genisletilenDogrulandi && siraSayisiDogrulanan > 1)
        {
            var devam = Enumerable.Repeat(esitBoy, siraSayisiDogrulanan).ToList();
            // Rows are never shortened below the larger of lMin and half the equal length: with 8
            // m and lMin 3.5 m the floor is 4 m.
            double lMinGlobal = Math.Max(lMin, 0.5 * esitBoy);
            // Rows are processed from the bottom index up; each one is shortened 0.5 m per passing
            // trial, limited by the current entry of the previous index.
            for (int i = siraSayisiDogrulanan - 1; i >= 0; i--)
            {
                double ustuSiraEsitEsit = i == 0 ? esitBoy : devam[i - 1];
                while (devam[i] - 0.5 >= lMinGlobal - 1e-9)
                {
                    var aday = devam.ToList();
                    aday[i] = Math.Min(ustuSiraEsitEsit, devam[i] - 0.5);
                    ilerleme?.Invoke(Ceviri.C(baa.bdm.YB(), [i + 1, aday[i]]));
                    // The first failing trial ends that row, which keeps its last passing length.
                    if (!Kos(aday, esitBoy, arama))
                    {
                        break;
                    }
                    devam = aday;
                }
                denemeTopla = y + (i * KademeliAdimSayisi(esitBoy, lMin, 0.5) + 1) + rDeseniTopla;
                DenemeRapor();
            }
            ilerleme?.Invoke(Ceviri.C(baa.bdm.Yb(), []));

            // The stepped pattern is recorded only if it also passes with the verification
            // settings.
            if (Kos(devam, esitBoy, dogrulama))
            {
                optimize.KademeliBoylar.AddRange(devam);
                optimize.KademeliToplamMPerM = devam.Sum() / araligi;
                optimize.Notlar.Add(Ceviri.C(baa.bdm.YC(),
                    [string.Join(baa.bdm.Dd(), devam.Select(d => d.ToString(baa.bdm.io(), CultureInfo.InvariantCulture))),
                     optimize.KademeliToplamMPerM, optimize.EsitToplamMPerM]));
            }
            else
            {
                optimize.Notlar.Add(Ceviri.C(baa.bdm.Yc(), []));
            }
        }

        if (rDeseni is not null)
        {
            int rDeseniOncesi = y;
            // Maps the R-pattern search's own counters onto this method's running count and total,
            // so progress keeps rising across both searches.
            void RGostericisi(int toplanan, int toplam)
            {
                y = rDeseniOncesi + toplanan;
                denemeTopla = rDeseniOncesi + toplam;
                DenemeRapor();
            }
            BoyOptimizasyonu r = RDeseniOptimize(
                g, durum, arama, dogrulama, rDeseni, ilerleme, iptal, RGostericisi);
            optimize.RDeseniL = r.RDeseniL;
            optimize.RDeseniR = r.RDeseniR;
            optimize.RDeseniBoylar.AddRange(r.RDeseniBoylar);
            optimize.RDeseniToplamMPerM = r.RDeseniToplamMPerM;
            optimize.Notlar.AddRange(r.Notlar);
            // The run count reported includes the R-pattern runs.
            kosum += r.KosumSayisi;
        }
        optimize.Notlar.Add(Ceviri.C(baa.bdm.YD(), [kosum]));
        optimize.KosumSayisi = kosum;
        return optimize;
    }

    /// <summary>
    /// R-desenine göre derinlikle değişen çivi boylarında yeterli olan en kısa boyu (L)
    /// 0.5 m adımlı ikili aramayla bulur ve doğrulama ayarlarıyla denetler.
    /// </summary>
    public static BoyOptimizasyonu RDeseniOptimize(
        ZeminCivisiSihirbazGirdisi g, AnalysisCase durum, SearchSettings arama, SearchSettings dogrulama,
        FhwaRDeseni rDeseni, Action<string>? ilerleme = null, CancellationToken iptal = default,
        Action<int, int>? denemeIlerleme = null)
    {
        // R is stored before validation so even an early return reports it.
        var sonuc = new BoyOptimizasyonu { RDeseniR = rDeseni.R };
        string? hata = ZeminCivisiYerlesim.RDenetle(rDeseni);
        if (hata is not null)
        {
            sonuc.Notlar.Add(hata);
            return sonuc;
        }

        string kaynak = KayitYaz(g);
        ZeminCivisiSihirbazSonucu referans = ZeminCivisiSihirbazi.Kur(KayitOku(kaynak));
        if (referans.Duvar.Siralar.Count == 0)
        {
            sonuc.Notlar.Add(Diagnostics.Pick(baa.bdm.Yd(), baa.bdm.YE()));
            return sonuc;
        }
        // Row depths below the top, in row-number order, come from one reference build; each
        // candidate L turns them into per-row lengths through RDeseniBoylari.
        List<double> derinlikM = referans.Duvar.Siralar.OrderBy(s => s.No).Select(s => referans.Duvar.TepeKotu - s.BaslikKotu).ToList();
        double kaziDerinligi = Math.Max(0.5, g.KaziDerinligiM);

        int kosum = 0;
        int y = 0;
        int denemeTopla = 0;
        void IlerlemeRapor() => denemeIlerleme?.Invoke(y, Math.Max(y, denemeTopla));
        bool Kos(double esit, SearchSettings ayar)
        {
            bool gecti = KosuGecti(esit, ayar);
            y++;
            IlerlemeRapor();
            return gecti;
        }
        bool KosuGecti(double esit, SearchSettings ayar)
        {
            iptal.ThrowIfCancellationRequested();
            ZeminCivisiSihirbazGirdisi aday = KayitOku(kaynak);
            // Writes the candidate lengths into manual rows, or into SiraBoylari when there are
            // none.
            BoylariAta(aday,
                ZeminCivisiYerlesim.RDeseniBoylari(derinlikM, kaziDerinligi, esit, rDeseni.R));
            ZeminCivisiSihirbazSonucu kurulan = ZeminCivisiSihirbazi.Kur(aday);
            if (!kurulan.Gecerli)
            {
                return false;
            }
            kosum++;
            ZeminCivisiKosumSonucu k = ZeminCivisiKosum.Kos(
                kurulan.Taban, kurulan.Duvar, durum, ayar);
            return k.Hatalar.Count == 0 && k.HepsiYeterli;
        }

        // Same bounds as the equal-length search: 6.5 m and 16 m for an 8 m cut with BoyM 6 m.
        double lMin = Math.Max(1, Math.Round(0.4 * kaziDerinligi / 0.5) * 0.5);
        double lMaks = Math.Max(lMin + 0.5, Math.Ceiling(Math.Max(2 * kaziDerinligi, 1.5 * g.BoyM) / 0.5) * 0.5);
        denemeTopla = AramaDenemeSayisi(lMin, lMaks, 0.5);
        IlerlemeRapor();

        ilerleme?.Invoke(string.Format(Diagnostics.Pick(baa.bdm.Ye(), baa.bdm.YF()), lMaks));
        if (!Kos(lMaks, arama))
        {
            sonuc.Notlar.Add(string.Format(Diagnostics.Pick(baa.bdm.Yf(), baa.bdm.YG()), rDeseni.R, lMaks));
            sonuc.KosumSayisi = kosum;
            return sonuc;
        }

        int ikiliSol = (int)Math.Round(lMin / 0.5);
        int ikiliSag = (int)Math.Round(lMaks / 0.5);
        if (Kos(ikiliSol * 0.5, arama))
        {
            ikiliSag = ikiliSol;
        }
        while (ikiliSag - ikiliSol > 1)
        {
            int orta = (ikiliSol + ikiliSag) / 2;
            ilerleme?.Invoke(string.Format(Diagnostics.Pick(baa.bdm.Yg(), baa.bdm.YH()), orta * 0.5));
            if (Kos(orta * 0.5, arama))
            {
                ikiliSag = orta;
            }
            else
            {
                ikiliSol = orta;
            }
        }
        double esit = ikiliSag * 0.5;
        // Lengthened past the search result while the verification settings reject it; failure
        // even past lMaks leaves only a note.
        bool yeterli = Kos(esit, dogrulama);
        while (!yeterli && esit < lMaks + 1e-9)
        {
            esit += 0.5;
            yeterli = Kos(esit, dogrulama);
        }
        sonuc.KosumSayisi = kosum;
        if (!yeterli)
        {
            sonuc.Notlar.Add(Diagnostics.Pick(baa.bdm.Yh(), baa.bdm.YI()));
            return sonuc;
        }

        // Final lengths are recomputed from the verified L, so the recorded lengths and totals
        // match what passed.
        List<double> gercek = ZeminCivisiYerlesim.RDeseniBoylari(derinlikM, kaziDerinligi, esit, rDeseni.R);
        double araligi = Math.Max(1e-9, g.YatayAralikM);
        sonuc.RDeseniL = esit;
        sonuc.RDeseniBoylar.AddRange(gercek);
        sonuc.RDeseniToplamMPerM = gercek.Sum() / araligi;
        sonuc.Notlar.Add(string.Format(Diagnostics.Pick(baa.bdm.Yi(), baa.bdm.YJ()),
            ZeminCivisiYerlesim.ZeminAdi(rDeseni.Zemin), rDeseni.R, esit,
            string.Join(baa.bdm.Dd(), gercek.Select(d => d.ToString(baa.bdm.io(), CultureInfo.InvariantCulture))),
            sonuc.RDeseniToplamMPerM));
        return sonuc;
    }

    /// <summary>Eşit boy aramasının en çok kaç koşum süreceği (ilerleme göstergesi için).</summary>
    public static int AramaDenemeSayisi(double lMin, double lMaks, double adim)
    {
        // Example for 6.5–16 m: units 13 and 32 give a width of 19, halved as 10, 5, 3, 2, 1, so
        // en = 5 and the result is 8. The 3 covers the lMaks, lMin and verification trials;
        // lengthening trials are not counted.
        int sol = (int)Math.Round(lMin / adim);
        int sag = (int)Math.Round(lMaks / adim);
        int genis = Math.Max(1, sag - sol);
        int en = 0;
        while (genis > 1)
        {
            genis = (genis + 1) / 2;
            en++;
        }
        return 3 + en;
    }

    /// <summary>
    /// Kademeli kısaltmada bir sıranın eşit boydan alt sınıra kadar en çok kaç adım
    /// kısaltılabileceği.
    /// </summary>
    public static int KademeliAdimSayisi(double esitBoy, double lMin, double adim)
    {
        double altSinir = Math.Max(lMin, 0.5 * esitBoy);
        // Example: equal length 8 m and lMin 3.5 m give a floor of 4 m and floor(4 / 0.5) = 8
        // steps; the 1e-9 keeps exact multiples from rounding down.
        return Math.Max(0, (int)Math.Floor((esitBoy - altSinir) / adim + 1e-9));
    }

    private static void BoylariAta(ZeminCivisiSihirbazGirdisi g, IReadOnlyList<double> boylar)
    {
        // Manual rows take lengths in order of depth, shallowest first; surplus lengths or rows
        // are ignored.
        if (g.ElleSiralar.Count > 0)
        {
            var sıralar = g.ElleSiralar.OrderBy(s => s.DerinlikM).ToList();
            for (int i = 0; i < sıralar.Count && i < boylar.Count; i++)
            {
                sıralar[i].BoyM = boylar[i];
            }
        }
        else
        {
            // Without manual rows the list is replaced and BoyM follows the first length.
            g.SiraBoylari.Clear();
            g.SiraBoylari.AddRange(boylar);
            if (boylar.Count > 0)
            {
                g.BoyM = boylar[0];
            }
        }
    }

    private static ZeminCivisiSihirbazGirdisi BoyluKopya(ZeminCivisiSihirbazGirdisi g, double esitBoy, IReadOnlyList<double> boylar)
    {
        // A JSON round trip gives an independent copy, so g is left unchanged.
        var aday = KayitOku(KayitYaz(g));
        aday.BoyM = esitBoy;
        aday.SiraBoylari.Clear();
        aday.SiraBoylari.AddRange(boylar);
        return aday;
    }

    public static string KayitYaz(ZeminCivisiSihirbazGirdisi g) => JsonSerializer.Serialize(g, JsonSecenek);
    public static ZeminCivisiSihirbazGirdisi KayitOku(string json)
    {
        if (string.IsNullOrWhiteSpace(json))
        {
            // Blank text yields a default input instead of a parse error.
            return new ZeminCivisiSihirbazGirdisi();
        }

        // The text is parsed a second time only to test whether the property exists, since the
        // deserialised object cannot tell an absent value from a default one.
        var sonuc = JsonSerializer.Deserialize<ZeminCivisiSihirbazGirdisi>(json, JsonSecenek) ?? new ZeminCivisiSihirbazGirdisi();
        using JsonDocument belge = JsonDocument.Parse(json);
        // Kayıtta Tmaks kaynağı alanı yoksa ve elle talep kuvveti girilmişse kaynak elle kabul edilir.
        if (!belge.RootElement.TryGetProperty(baa.bdm.Yj(), out _)
            && sonuc.ElleSiralar.Any(s => s.TalepTmaksKn > 0 || s.TalepTiMaksKn > 0))
        {
            sonuc.TmaksKaynagi = TmaksKaynagi.Elle;
        }

        return sonuc;
    }
    /// <summary>
    /// Populate fills objects the constructors already created instead of replacing them. Named
    /// literals let NaN and Infinity values round-trip, and enums are written by name.
    /// </summary>
    private static readonly JsonSerializerOptions JsonSecenek = new()
    {
        WriteIndented = false,
        PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        Converters = { new JsonStringEnumConverter() },
    };

    private static double KatsayiliGs(
        double carpan, SlopeModel model, KademeKosumSonucu kademe, List<Anchor> civiler,
        List<(double BondResistancePerMetre, double DesignForce)> ozgun, SearchSettings aramaAyari, AnalysisCase durum)
    {
        // Each call scales from the starting values, so factors are never compounded; a factor
        // near zero deactivates every nail.
        for (int i = 0; i < civiler.Count; i++)
        {
            civiler[i].Active = carpan > 1e-12;
            civiler[i].BondResistancePerMetre = ozgun[i].BondResistancePerMetre * carpan;
            civiler[i].DesignForce = ozgun[i].DesignForce * carpan;
        }
        // Only the stage's stored critical surface is evaluated, with no new search, so λ refers
        // to that surface; an invalid result returns NaN and counts as failing.
        SearchCandidate aday = SurfaceSearch.Degerlendir(model, kademe.KritikYuzey, kademe.KritikUretec.GetValueOrDefault(), durum,
            CohezyonTerimi.Tbdy2018, aramaAyari, null, double.NaN, null);
        return aday.IsValid ? aday.FactorOfSafety : double.NaN;
    }
}
