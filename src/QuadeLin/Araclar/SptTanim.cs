/*
 * Turns a depth-ordered table of field SPT blow counts into corrected values. Hesapla first reads
 * the options and derives the factors that apply to every row: CE from the energy ratio, CB, CS,
 * and the chosen CR and CN methods. Each non-blank row then goes through the same steps: σ'v, rod
 * length and CR, N60, CN and (N1)60, the optional fines correction, and a class label. The
 * calculations use the static formulas in SptHesabi. The output holds a result table, warnings,
 * notes and one chart of N, N60 and (N1)60 against depth.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuadeLin.Araclar;

/// <summary>Standart Penetrasyon Deneyi (SPT) düzeltme hesabı.</summary>
public sealed class SptTanim : AracTanimBase
{
    /// <summary>
    /// The same key names the tool and its single input table, so g.Tablo(ANAHTAR) in Hesapla reads
    /// the table defined in Tablolar.
    /// </summary>
    private const string ANAHTAR = "spt";

    /// <summary>
    /// Parameter keys: each must equal the Anahtar of an entry in Parametreler, or Secim and Sayi
    /// in Hesapla fall back to their defaults.
    /// </summary>
    private const string TOKMAK = "tokmak";
    private const string ENERJI = "er";
    private const string CAP = "cap";
    private const string BORU = "boru";
    private const string CR_YONTEM = "cr";
    private const string CIKINTI = "cikinti";
    private const string YONTEM = "cn";
    private const string CN_UST = "cn_ust";
    private const string REFU = "refu";
    private const string GAMAS = "gama_n";
    private const string GAMAV = "gama_sat";
    private const string SU = "garnerex";
    private const string SUCISIM = "gama_w";

    /// <summary>
    /// Hammer option codes: the first four map to fixed energy ratios, while OZEL, or any unknown
    /// code, reads the ENERJI number instead.
    /// </summary>
    private const string ER60 = "er60";
    private const string ER45 = "er45";
    private const string ER80 = "er80";
    private const string ER78 = "er78";
    private const string OZEL = "ozel";

    /// <summary>
    /// Borehole diameter codes: only CAP_150 and CAP_200 change CB, and every other value gives
    /// 1.0.
    /// </summary>
    private const string CAP_KUCUK = "65-115";
    private const string CAP_150 = "150";
    private const string CAP_200 = "200";

    private const string BORU_STANDART = "standart";
    private const string BORU_ASTARSIZ = "astarsiz";

    /// <summary>
    /// Method codes shared by the CR and CN choices. YOK, and any code not listed in a switch (for
    /// example YOUD as a CN method), ends in the default branch with a factor of 1.0.
    /// </summary>
    private const string TBDY = "tbdy";
    private const string YOUD = "youd";
    private const string LIAO = "liao";
    private const string SKEMPTON = "skempton";
    private const string KAYEN = "kayen";
    private const string IB2008 = "ib2008";
    private const string ISO = "iso";
    private const string YOK = "yok";

    /// <summary>
    /// KUM is also the soil used when the soil column is absent; REFU_ISARET is matched as a
    /// prefix, after trimming and upper-casing.
    /// </summary>
    private const string KUM = "S";
    private const string REFU_ISARET = "R";

    /// <inheritdoc />
    public override string Anahtar => ANAHTAR;

    /// <inheritdoc />
    public override string Ad => D.T("SPT N30 Hesabı", "SPT N30 Calculation");

    /// <inheritdoc />
    public override string Aciklama => D.T(
        "Saha darbe sayılarının 30 cm'lik değere dönüştürülmesi (Nx), enerji, boru ve delgi çapı düzeltmeleri, derinlik düzeltmesi (CN), TBDY 2018 N60 düzeltmesi ve kum/kil sıkılık sınıflaması ile elverişli kohezyonsuz zemin formülleri.",
        "Conversion of field blow counts to the 30 cm value (Nx), energy, sampler and borehole diameter corrections, overburden correction (CN), TBDY 2018 N60 correction, and sand/clay consistency classification with derived engineering formulas.");

    /// <inheritdoc />
    public override IReadOnlyList<ParamTanim> Parametreler => new[]
    {
        new ParamTanim { Anahtar = TOKMAK, Etiket = D.T("Tokmak tipi", "Hammer type"), Varsayilan = ER60,
            Secenekler = Sec((ER60, D.T("Emniyet tokmağı (ER %60)", "Safety hammer (ER 60%)")), (ER45, D.T("Simit tokmak (ER %45)", "Donut hammer (ER 45%)")),
                (ER80, D.T("Otomatik tokmak (ER %80)", "Automatic hammer (ER 80%)")), (ER78, D.T("ER %78", "ER 78%")),
                (OZEL, D.T("Özel (aşağıdaki enerji oranı)", "Custom (energy ratio below)"))) },
        new ParamTanim { Anahtar = ENERJI, Etiket = D.T("Enerji düzeltme yöntemi", "Energy correction method"), Birim = "%", Varsayilan = "60" },
        new ParamTanim { Anahtar = CAP, Etiket = D.T("Delgi çapı", "Borehole diameter"), Varsayilan = CAP_KUCUK,
            Secenekler = Sec((CAP_KUCUK, D.T("65–115 mm", "65–115 mm")), (CAP_150, D.T("150 mm", "150 mm")), (CAP_200, D.T("200 mm", "200 mm"))) },
        new ParamTanim { Anahtar = BORU, Etiket = D.T("Numune alıcı (boru)", "Sampler type"), Varsayilan = BORU_STANDART,
            Secenekler = Sec((BORU_STANDART, D.T("ASTM D1586 (standart, CS = 1,0)", "ASTM D1586 (standard, CS = 1.0)")), (BORU_ASTARSIZ, D.T("Astarsız numune alıcı (CS = 1,2)", "Sampler without liner (CS = 1.2)"))) },
        new ParamTanim { Anahtar = CR_YONTEM, Etiket = D.T("Çubuk boyu düzeltmesi (CR)", "Rod length correction (CR)"), Varsayilan = TBDY,
            Secenekler = Sec((TBDY, D.T("TBDY 2018", "TBDY 2018")), (YOUD, D.T("Youd ve diğ.", "Youd et al.")), (YOK, D.T("Yok (CR = 1)", "None (CR = 1)"))) },
        new ParamTanim { Anahtar = CIKINTI, Etiket = D.T("Zemin üstündeki tij uzunluğu", "Rod stick-up above ground"), Birim = "m", Varsayilan = "0",
            Ipucu = D.T("Çubuk boyu, derinliğe bu değer eklenerek bulunur.", "The rod length is the depth plus this value.") },
        new ParamTanim { Anahtar = YONTEM, Etiket = D.T("Derinlik düzeltme yöntemi", "Depth correction method"), Varsayilan = TBDY,
            Secenekler = Sec((TBDY, D.T("TBDY 2018 (EK 4F; N1)60 üst sınırı)", "TBDY 2018 (Appendix 4F; (N1)60 upper bound)")), (LIAO, D.T("Liao–Whitman", "Liao–Whitman")),
                (SKEMPTON, D.T("Skempton (1986)", "Skempton (1986)")), (KAYEN, D.T("Kayen ve diğ. (1992)", "Kayen et al. (1992)")),
                (IB2008, D.T("İdriss–Boulanger (2008)", "Idriss–Boulanger (2008)")), (ISO, D.T("ISO 22476-3", "ISO 22476-3")), (YOK, D.T("Derinlik düzeltmesi yok (CN = 1)", "No depth correction (CN = 1)"))) },
        new ParamTanim { Anahtar = CN_UST, Etiket = D.T("CN üst sınırı", "CN upper limit"), Varsayilan = "1.7" },
        new ParamTanim { Anahtar = REFU, Etiket = D.T("Refü darbe sayısı", "Refusal blow count"), Varsayilan = "50",
            Ipucu = D.T("Refü olarak işaretlenen satırlarda saha N değeri yerine bu değer kullanılır.", "For rows marked as refusal this value is used instead of the field N.") },
        new ParamTanim { Anahtar = GAMAS, Etiket = D.T("Ortalama birim hacim ağırlık (k alınır)", "Average unit weight (γ_dry is taken)"), Birim = "kN/m³", Varsayilan = "18" },
        new ParamTanim { Anahtar = GAMAV, Etiket = D.T("Ortalama doygun birim hacim ağırlık (w alınır)", "Average saturated unit weight (γ_wet is taken)"), Birim = "kN/m³", Varsayilan = "19" },
        new ParamTanim { Anahtar = SU, Etiket = D.T("Yeraltı suyu derinliği DSU", "Groundwater depth DSU"), Birim = "m", Varsayilan = "50",
            Ipucu = D.T("Boş bırakılırsa yeraltı suyu hesaba katılmaz; tabloda σ'v girilen satırlarda kullanılmaz.", "If left blank, groundwater is ignored; not used for rows with σ'v given in the table.") },
        new ParamTanim { Anahtar = SUCISIM, Etiket = "γw", Birim = "kN/m³", Varsayilan = "9.81" },
    };

    /// <inheritdoc />
    public override IReadOnlyList<TabloTanim> Tablolar => new[]
    {
        new TabloTanim
        {
            // The column order here fixes the indices Hesapla reads: 0 depth, 1 field N, 2 soil, 3
            // FC, 4 σ'v, 5 refusal mark.
            Anahtar = ANAHTAR, Baslik = D.T("Sonda zinciri darbe sayıları", "Test string blow counts"),
            Sutunlar = new[] { "z (m)", D.T("N (saha)", "N (field)"), D.T("Zemin (S/C/M)", "Soil (S/C/M)"), D.T("İnce tane FC (%)", "Fines FC (%)"), D.T("σ'v (kPa, isteğe bağlı)", "σ'v (kPa, optional)"), D.T("Refü (R)", "Refusal (R)") },
            OrnekSatirlar = new[]
            {
                new[] { "2", "8", KUM, "12", "", "" },
                new[] { "4", "10", KUM, "18", "", "" },
                new[] { "6", "7", "C", "", "", "" },
                new[] { "8", "14", KUM, "5", "", "" },
                new[] { "10", "22", KUM, "3", "", "" },
                new[] { "12", "50", KUM, "", "", REFU_ISARET },
            },
            Ipucu = D.T("Zemin: S iri daneli; C, M, O veya PT ince daneli. R ile işaretli satırlarda refü darbe sayısı kullanılır.", "Soil: S coarse-grained; C, M, O or PT fine-grained. Rows marked R use the refusal blow count."),
        },
    };

    /// <inheritdoc />
    public override AracCiktisi Hesapla(AracGirdi g)
    {
        var cikti = new AracCiktisi();

        // A custom hammer takes its ratio from ENERJI, defaulting to 60 when blank.
        double er = g.Secim(TOKMAK, ER60) switch
        {
            ER60 => 60.0,
            ER45 => 45.0,
            ER80 => 80.0,
            ER78 => 78.0,
            _ => g.Sayi(ENERJI, 60.0),
        };
        // Ratios outside (0, 120] are replaced by 60; for example 0 or 150 both become 60 with a
        // warning.
        if (er <= 0.0 || er > 120.0)
        {
            cikti.Uyar(D.T("Enerji oranı 0 ile 120 arasında olmalı; %60 alındı.", "Energy ratio must be between 0 and 120; 60% used."));
            er = 60.0;
        }
        // CE scales the energy to 60%: ER 80 gives 1.333, and ER 45 gives 0.75.
        double ce = er / 60.0;

        double cb = g.Secim(CAP, CAP_KUCUK) switch
        {
            CAP_150 => 1.05,
            CAP_200 => 1.15,
            _ => 1.0,
        };
        double cs = g.Secim(BORU, BORU_STANDART) == BORU_ASTARSIZ ? 1.2 : 1.0;
        string crYontem = g.Secim(CR_YONTEM, TBDY);
        string cnYontem = g.Secim(YONTEM, TBDY);
        double cikinti = g.Sayi(CIKINTI, 0.0);
        // A non-positive upper limit is reset. Without it, Math.Min inside every CN formula would
        // force CN to zero or below.
        double cnUst = g.Sayi(CN_UST, 1.7);
        if (cnUst <= 0.0)
            cnUst = 1.7;
        double refuN = g.Sayi(REFU, 50.0);
        double gamaKuru = g.Sayi(GAMAS, 18.0);
        double gamaDoygun = g.Sayi(GAMAV, 19.0);
        double gamaSu = g.Sayi(SUCISIM, 9.81);
        // Left nullable on purpose: a blank groundwater depth gives null, and σ'v is then computed
        // as if all soil were dry.
        double? suDerinligi = g.Sayi(SU);

        string grup = D.T("Düzeltme katsayıları", "Correction factors");
        // The factors are reported once, because they are the same for every row.
        cikti.Ekle(grup, "CE", ce, "—", "0.00", "ER/60, ER = " + D.S(er, "0.#") + "%");
        cikti.Ekle(grup, "CB", cb, "—", "0.000", "");
        cikti.Ekle(grup, "CS", cs, "—", "0.000", "");

        string cnAdi = cnYontem switch
        {
            TBDY => "TBDY 2018",
            LIAO => "Liao–Whitman",
            SKEMPTON => "Skempton (1986)",
            KAYEN => "Kayen (1992)",
            IB2008 => "Idriss–Boulanger (2008)",
            ISO => "ISO 22476-3",
            _ => "CN = 1",
        };
        cikti.Ekle(grup, D.T("CN yöntemi", "CN method"), cnAdi, "", "");

        // CE is only checked here, not clamped. ER 90 gives CE 1.5, which warns but is still used.
        if (ce < 0.5 || ce > 1.4)
            cikti.Uyar(D.T("CE olağan aralığın (0,5–1,4) dışında.", "CE is outside the usual range (0.5–1.4)."));
        if (gamaDoygun < gamaKuru - 1e-9)
            cikti.Uyar(D.T("Doygun birim hacim ağırlık, su üstündeki değerden küçük.", "Saturated unit weight is smaller than the value above water."));

        var tablo = new AracTablo
        {
            Baslik = D.T("SPT düzeltmeleri", "SPT corrections"),
            Sutunlar = new[] { "z (m)", "N", D.T("Zemin", "Soil"), "σ'v (kPa)", "CN", "CR", "N60", "(N1)60", "(N1)60,cs", D.T("Sınıf", "Class") },
        };

        // Pairs are (value, depth) so the chart plots the value on x and the depth on y.
        var nSeri = new List<(double, double)>();
        var n60Seri = new List<(double, double)>();
        var n160Seri = new List<(double, double)>();
        // satirNo counts every non-blank row, including those skipped later, so warning numbers
        // match the position among non-blank input rows.
        int satirNo = 0;
        int refuSayisi = 0;

        foreach (string[] satir in g.Tablo(ANAHTAR))
        {
            // Entirely blank rows are dropped before numbering.
            if (satir.All(string.IsNullOrWhiteSpace))
                continue;
            satirNo++;

            double? z = D.Ayristir(satir.ElementAtOrDefault(0));
            double? nSaha = D.Ayristir(satir.ElementAtOrDefault(1));
            string zemin = (satir.ElementAtOrDefault(2) ?? KUM).Trim().ToUpperInvariant();
            // Only C, M, O or PT prefixes count as cohesive; for example "CL" and "MH" do, while
            // "S", "G", "P" or an empty cell are cohesionless.
            bool kohezyonlu = zemin.StartsWith("C") || zemin.StartsWith("M") || zemin.StartsWith("O") || zemin.StartsWith("PT");
            bool refu = (satir.ElementAtOrDefault(5) ?? "").Trim().ToUpperInvariant().StartsWith(REFU_ISARET);
            double? fc = D.Ayristir(satir.ElementAtOrDefault(3));
            double? svGirilen = D.Ayristir(satir.ElementAtOrDefault(4));

            // Unparsed or negative depths are skipped; a depth of zero is accepted.
            if (z is not double derinlik || derinlik < 0.0)
            {
                cikti.Uyar(D.F("{0}. satır: derinlik geçersiz, atlandı.", "Row {0}: invalid depth, skipped.", satirNo));
                continue;
            }

            // A refusal mark overrides the field value even when that cell is blank. A blank value
            // without the mark becomes NaN and is skipped below. refuSayisi is incremented before
            // the validity check.
            double n = refu ? refuN : nSaha ?? double.NaN;
            if (refu)
                refuSayisi++;

            if (double.IsNaN(n) || n < 0.0)
            {
                cikti.Uyar(D.F("{0}. satır: N geçersiz, atlandı.", "Row {0}: invalid N, skipped.", satirNo));
                continue;
            }

            // Large field values are kept as entered; the row only gets a warning.
            if (!refu && n > 100.0)
                cikti.Uyar(D.F("{0}. satır: N = {1} çok yüksek; refü olarak işaretlemeyi düşünün.", "Row {0}: N = {1} is very high; consider marking it as refusal.", satirNo, D.S(n, "0.00")));

            // A σ'v typed into the table wins. Otherwise, below groundwater the buoyant weight is
            // used: γ 18, γsat 19, γw 9.81, DSU 3, z 6 gives 18·3 + 9.19·3 = 81.57 kPa. At or
            // above DSU it is simply γ·z.
            double sv;
            if (svGirilen is double svDeger)
                sv = svDeger;
            else if (suDerinligi is double dsu && derinlik > dsu)
                sv = gamaKuru * dsu + (gamaDoygun - gamaSu) * (derinlik - dsu);
            else
                sv = gamaKuru * derinlik;

            // Only a warning. CN then falls back: TBDY, Liao, ISO and IB2008 return cnUst, while
            // Skempton and Kayen treat σ'v as zero and give min(cnUst, 2.0) or min(cnUst, 1.833).
            if (sv <= 0.0)
                cikti.Uyar(D.F("{0}. satır: σ'v sıfır veya negatif.", "Row {0}: σ'v is zero or negative.", satirNo));

            // The rod length includes the stick-up. Depth 2 m plus 1.5 m gives 3.5 m, so TBDY CR
            // is 0.75 instead of 0.85 for a 4 m rod.
            double boy = derinlik + cikinti;
            double cr = crYontem switch
            {
                TBDY => SptHesabi.CrTbdy(boy),
                YOUD => SptHesabi.CrYoud(boy),
                _ => 1.0,
            };

            // Example: N 10, CE 1.333, CB 1.05, CS 1.0, CR 0.95 gives N60 ≈ 13.3.
            double n60 = n * ce * cb * cs * cr;

            // Cohesive rows keep CN = 1. IB2008 alone needs N60, because its exponent depends on
            // (N1)60 and is iterated inside CnIb2008.
            double cn = kohezyonlu ? 1.0 : cnYontem switch
            {
                TBDY => SptHesabi.CnTbdy(sv, cnUst),
                LIAO => SptHesabi.CnLiao(sv, cnUst),
                SKEMPTON => SptHesabi.CnSkempton(sv, cnUst),
                KAYEN => SptHesabi.CnKayen(sv, cnUst),
                IB2008 => SptHesabi.CnIb2008(sv, n60, cnUst),
                ISO => SptHesabi.CnIso(sv, cnUst),
                _ => 1.0,
            };

            double n160 = cn * n60;
            string n160cs = "—";
            string sinif;
            if (kohezyonlu)
            {
                // The consistency of fine-grained rows comes from N60, since no depth correction
                // is applied to them.
                var (kivam, su) = SptHesabi.KivamKil(n60);
                sinif = kivam + " (su " + su + ")";
            }
            else
            {
                sinif = SptHesabi.SikilikKum(n60);
                // The fines correction is applied only when FC is given. FC 12 gives α = e^(1.76 −
                // 190/144) ≈ 1.55 and β = 0.99 + 12^1.5/1000 ≈ 1.03.
                if (fc is double inceOran)
                {
                    var (alfa, beta) = SptHesabi.InceDane(inceOran);
                    n160cs = D.S(alfa + beta * n160, "0.0");
                }
                // Relative density is taken as 100·√((N1)60/60) and capped at 100%. For example,
                // (N1)60 = 15 gives 50%, and 60 or more gives 100%.
                if (n160 > 0.0)
                    sinif = sinif + ", Dr ≈ " + D.S(Math.Min(100.0, 100.0 * Math.Sqrt(n160 / 60.0)), "0") + "%";
            }

            // Refusal rows show the mark instead of the substituted blow count, but that count
            // still drives every computed column.
            tablo.Satirlar.Add(new[]
            {
                D.S(derinlik, "0.00"),
                refu ? REFU_ISARET : D.S(n, "0.#"),
                kohezyonlu ? D.T("Kohezyonlu", "Cohesive") : D.T("Kohezyonsuz", "Cohesionless"),
                D.S(sv, "0.0"),
                D.S(cn, "0.000"),
                D.S(cr, "0.000"),
                D.S(n60, "0.0"),
                D.S(n160, "0.0"),
                n160cs,
                sinif,
            });

            // The field N series plots the refusal count for marked rows. (N1)60 is collected only
            // for cohesionless rows, where CN was actually applied.
            nSeri.Add((n, derinlik));
            n60Seri.Add((n60, derinlik));
            if (!kohezyonlu)
                n160Seri.Add((n160, derinlik));
        }

        // If every row was skipped, no table or chart is attached and the result is flagged as not
        // calculated.
        if (tablo.Satirlar.Count == 0)
        {
            cikti.Uyar(D.T("Hesaplanabilir satır yok.", "No row could be calculated."));
            cikti.Hesaplandi = false;
            return cikti;
        }

        cikti.Tablolar.Add(tablo);

        if (refuSayisi > 0)
            cikti.Uyar(D.F("{0} satır refü olarak N = {1} ile hesaplandı.", "{0} row(s) were calculated as refusal with N = {1}.", refuSayisi, D.S(refuN, "0.#")));

        // The formula note is added only for the TBDY method; the other methods get no formula
        // note.
        if (cnYontem == TBDY)
            cikti.Notlar.Add(D.T("TBDY 2018: CN = 9,78·√(1/σ'v), σ'v kPa cinsinden.", "TBDY 2018: CN = 9.78·√(1/σ'v), σ'v in kPa."));
        cikti.Notlar.Add(D.T("N60 = N·CE·CB·CS·CR; (N1)60 = CN·N60.", "N60 = N·CE·CB·CS·CR; (N1)60 = CN·N60."));
        cikti.Notlar.Add(D.T("İnce daneli zeminlerde CN uygulanmaz; kıvam N60'a göre verilir.", "CN is not applied to fine-grained soils; consistency is given from N60."));

        // YTers draws depth increasing downward, as in a borehole log.
        var grafik = new GrafikTanimi
        {
            Baslik = D.T("SPT – derinlik", "SPT vs depth"),
            XEtiket = "N",
            YEtiket = "z (m)",
            YTers = true,
        };
        grafik.Ekle(D.T("N (saha)", "N (field)"), nSeri, SeriStili.CizgiNokta, 3);
        grafik.Ekle("N60", n60Seri, SeriStili.CizgiNokta, 0);
        // The (N1)60 series is added only when at least one cohesionless row was computed.
        if (n160Seri.Count > 0)
            grafik.Ekle("(N1)60", n160Seri, SeriStili.CizgiNokta, 2);
        cikti.Grafikler.Add(grafik);

        cikti.Hesaplandi = true;
        return cikti;
    }
}
