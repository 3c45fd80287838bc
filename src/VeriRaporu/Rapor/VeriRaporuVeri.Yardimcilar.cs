/*
 * Supplies the report data builder's helpers: number formatters, LabSonucu column readers, a
 * routine that writes Kunye and borehole summary values into the single-value dictionary, and
 * selector classes that turn Sondaj, ArastirmaCukuru, JeofizikSerimi and LabSonucu objects into
 * row dictionaries keyed by field name. All formatting goes through EtkinKultur, so decimal
 * separators follow the active language. HazirlaKapsami and SerimKapsami keep state in public
 * fields that must be set before their methods run. Seciciler keeps static delegate slots shared
 * by every caller. DuzYazi.Ekle reads paket.CozulmusMetinler, so it sees only texts resolved
 * before it is called.
 */
using System.Globalization;
using QuadeLin.Ortak;
using VeriRaporu.Hesap;
using VeriRaporu.Metin;
using VeriRaporu.Model;
using BekciBulgusu = VeriRaporu.Hesap.BekciBulgusu;

namespace VeriRaporu.Rapor;

/// <summary>
/// The pieces of the report data builder that the other parts of VeriRaporuVeri call and that no
/// other part holds: the selector classes that Hazirla and TekilDegerler use (Seciciler, YontemGrubuSecicileri, HazirlaKapsami, SerimKapsami),
/// the number formatters, the lab column readers and the plain-text paragraphs (DuzYazi).
/// </summary>
public static partial class VeriRaporuVeri
{
    /// <summary>Sayıların biçimlendiği kültür: programın etkin dili.</summary>
    private static CultureInfo EtkinKultur => OrtakDil.Kultur;

    /// <summary>Katsayıların (Ss, S1, PGA, Fs …) biçimi.</summary>
    private const string KatsayiBicimi = "0.000";

    /// <summary>Değeri olmayan hücrenin yer tutucusu.</summary>
    private static string TekAtif => aqa.ath.Be();

    /// <summary>
    /// Two decimals in the active culture, so 3.456 becomes "3.46", and a comma-decimal culture
    /// writes "3,46".
    /// </summary>
    private static string Miktar(double d) => d.ToString("0.00", EtkinKultur);
    /// <summary>
    /// A null value gives the TekAtif placeholder instead of a number. The third overload does the
    /// same, but with a format chosen by the caller.
    /// </summary>
    private static string Miktar(double? d) => d.HasValue ? Miktar(d.Value) : TekAtif;
    private static string Miktar(double? d, string bicim) => d.HasValue ? d.Value.ToString(bicim, EtkinKultur) : TekAtif;
    /// <summary>
    /// F2o gives the same text as Miktar(double). F0o rounds to a whole number, so 87.6 becomes
    /// "88".
    /// </summary>
    private static string F2o(double d) => d.ToString("0.00", EtkinKultur);
    private static string F0o(double d) => d.ToString("0", EtkinKultur);
    /// <summary>
    /// Deger matches F0o. DegerKisa keeps one decimal, so 12.34 becomes "12.3".
    /// </summary>
    private static string Deger(double d) => d.ToString("0", EtkinKultur);
    private static string DegerKisa(double d) => d.ToString("0.0", EtkinKultur);

    /// <summary>Müellif adı ve oda sicil numarası: "Ad (sicil)".</summary>
    private static string MuellifAdi(string ad, string sicil) => Parantezli(ad, sicil);

    /// <summary>
    /// The identity of a Sondaj or a pit is just its Ad. Two records with the same name therefore
    /// produce the same key in row tables.
    /// </summary>
    private static string SondajKimligi(Sondaj s) => s.Ad;
    private static string CukurKimligi(ArastirmaCukuru c) => c.Ad;

    /// <summary>Fotoğraf grubundaki (ya da kimliği verilen) görseller.</summary>
    private static List<RaporGorseli> GrupGorselleri(VeriRaporuProjesi p, string grup) => Gorseller(p, grup);

    // ---- Lab tablosu sütunları (LabSonucu alanları, bildirim sırasıyla).
    private static string L2(double? d) => DegerYaz(d, "0.00");
    /// <summary>
    /// L1 and L2 only fix the format, one or two decimals. DegerYaz decides what a null value
    /// prints.
    /// </summary>
    private static string L1(double? d) => DegerYaz(d, "0.0");
    private static string LabDegeri01(LabSonucu l) => L1(l.SuMuhtevasiYuzde);
    private static string LabDegeri02(LabSonucu l) => L2(l.DogalBhaTm3);
    private static string LabDegeri03(LabSonucu l) => L1(l.LL);
    private static string LabDegeri04(LabSonucu l) => L1(l.PL);
    private static string LabDegeri05(LabSonucu l) => L1(l.No4KalanYuzde);
    private static string LabDegeri06(LabSonucu l) => L1(l.No200GecenYuzde);
    /// <summary>
    /// An empty UscsFoy text prints the placeholder instead of an empty cell.
    /// </summary>
    private static string LabDegeri07(LabSonucu l) => l.UscsFoy.Length > 0 ? l.UscsFoy : aqa.ath.Be();
    private static string LabDegeri08(LabSonucu l) => L1(l.PI);
    private static string LabDegeri09(LabSonucu l) => L2(l.KivamIndisi);
    private static string LabDegeri10(LabSonucu l) => L2(l.LikitlikIndisi);
    /// <summary>
    /// No4KalanYuzde minus Cakil3InchUstuYuzde, where a missing second value counts as 0. For
    /// example, 40 and 5 give L1(35), while 40 alone gives L1(40). A null No4KalanYuzde prints the
    /// placeholder.
    /// </summary>
    private static string LabDegeri11(LabSonucu l) => l.No4KalanYuzde is { } c4 ? L1(c4 - (l.Cakil3InchUstuYuzde ?? 0)) : aqa.ath.Be();
    /// <summary>
    /// Needs both fractions. For example, No4KalanYuzde 30 and No200GecenYuzde 45 give L1(100 − 30
    /// − 45) = L1(25). If either is null, the result is the placeholder.
    /// </summary>
    private static string LabDegeri12(LabSonucu l) => l.No4KalanYuzde is { } k4 && l.No200GecenYuzde is { } g200 ? L1(100 - k4 - g200) : aqa.ath.Be();
    /// <summary>
    /// The property pattern fails for both a null and an empty Sembol, and both cases print the
    /// placeholder.
    /// </summary>
    private static string LabDegeri13(LabSonucu l) => UscsSiniflama.Sinifla(l).Sembol is { Length: > 0 } s ? s : aqa.ath.Be();
    private static string LabDegeri14(LabSonucu l) => L1(l.SerbestBasincQuKpa);
    private static string LabDegeri15(LabSonucu l) => L1(l.KesmeKutusuCKpa);
    private static string LabDegeri16(LabSonucu l) => L1(l.KesmeKutusuPhiDerece);

    // ---- İndeks tablosu sütunları.
    private static string IndeksDegeri01(LabSonucu l) => L1(l.SuMuhtevasiYuzde);
    private static string IndeksDegeri02(LabSonucu l) => L2(l.DogalBhaTm3);
    private static string IndeksDegeri03(LabSonucu l) => L2(l.KuruBhaTm3);
    private static string IndeksDegeri04(LabSonucu l) => L2(l.OzgulAgirlik);
    private static string IndeksDegeri05(LabSonucu l) => L2(l.BoslukOrani);
    private static string IndeksDegeri06(LabSonucu l) => L1(l.LL);
    private static string IndeksDegeri07(LabSonucu l) => L1(l.PL);
    /// <summary>
    /// The NonPlastik flag takes precedence: "NP" prints even when PI holds a value.
    /// </summary>
    private static string IndeksDegeri08(LabSonucu l) => l.NonPlastik ? "NP" : L1(l.PI);
    private static string IndeksDegeri09(LabSonucu l) => L1(l.Cakil3InchUstuYuzde);
    private static string IndeksDegeri10(LabSonucu l) => L1(l.No4KalanYuzde);
    private static string IndeksDegeri11(LabSonucu l) => L1(l.No200GecenYuzde);
    private static string IndeksDegeri12(LabSonucu l) => L1(l.KilYuzde);
    private static string IndeksDegeri13(LabSonucu l) => L2(l.Cu);
    private static string IndeksDegeri14(LabSonucu l) => L2(l.Cc);
    /// <summary>
    /// Same rule as LabDegeri07: an empty UscsFoy prints the placeholder.
    /// </summary>
    private static string IndeksDegeri15(LabSonucu l) => l.UscsFoy.Length > 0 ? l.UscsFoy : aqa.ath.Be();
    private static string IndeksDegeri16(LabSonucu l) => L1(l.Ph);
    private static string IndeksDegeri17(LabSonucu l) => L1(l.SulfatMgL);
    private static string IndeksDegeri18(LabSonucu l) => L1(l.KlorurMgL);
    private static string IndeksDegeri19(LabSonucu l) => L1(l.OrganikMaddeYuzde);

    /// <summary>
    /// Künye, yapı ve sondaj özet değerleri (AthDil anahtarlarıyla) tekil değerlere eklenir.
    /// </summary>
    private static void OzetDegerleriniEkle(VeriRaporuProjesi r, Dictionary<string, string> s)
    {
        // Each Kunye line is added only when its field is non-empty, then the lines are joined
        // with AthDil.SatirAyiraci. If every field is empty, the key still gets a value, the empty
        // join result.
        var k = r.Kunye;
        var sondajlar = r.Sondajlar;
        var kunyeSatirlari = new List<string>();
        if (k.Il.Length > 0) kunyeSatirlari.Add(OrtakDil.K(AthDil.IlBicimi(), k.Il));
        if (k.Ilce.Length > 0) kunyeSatirlari.Add(OrtakDil.K(AthDil.IlceBicimi(), k.Ilce));
        if (k.Mahalle.Length > 0) kunyeSatirlari.Add(OrtakDil.K(AthDil.MahalleBicimi(), k.Mahalle));
        if (k.Pafta.Length > 0) kunyeSatirlari.Add(OrtakDil.K(AthDil.PaftaBicimi(), k.Pafta));
        if (k.Ada.Length > 0) kunyeSatirlari.Add(OrtakDil.K(AthDil.AdaBicimi(), k.Ada));
        if (k.Parsel.Length > 0) kunyeSatirlari.Add(OrtakDil.K(AthDil.ParselBicimi(), k.Parsel));
        s[AthDil.KunyeAnahtari()] = string.Join(AthDil.SatirAyiraci(), kunyeSatirlari);

        var insaatSatirlari = new List<string>();
        if (k.YapiKullanimi.Length > 0) insaatSatirlari.Add(OrtakDil.K(AthDil.YapiKullanimiBicimi(), k.YapiKullanimi));
        // The floor line appears only when KatAdedi > 0, so a basement count alone adds nothing.
        // BodrumluKatBicimi receives the basement count first. For example, 2 basements and 5
        // floors format with (2, 5), while 0 basements use KatBicimi with 5.
        if (k.KatAdedi > 0)
            insaatSatirlari.Add(k.BodrumAdedi > 0
                ? OrtakDil.K(AthDil.BodrumluKatBicimi(), k.BodrumAdedi, k.KatAdedi)
                : OrtakDil.K(AthDil.KatBicimi(), k.KatAdedi));
        if (k.TasiyiciSistem.Length > 0) insaatSatirlari.Add(k.TasiyiciSistem);
        s[AthDil.InsaatAnahtari()] = string.Join(AthDil.SatirAyiraci(), insaatSatirlari);
        // Zero or negative dimensions print AthDil.Belirtilmemis instead of a number formatted by
        // B.
        s[AthDil.KisaKenarAnahtari()] = k.KisaKenarM > 0 ? B(k.KisaKenarM) : AthDil.Belirtilmemis();
        s[AthDil.UzunKenarAnahtari()] = k.UzunKenarM > 0 ? B(k.UzunKenarM) : AthDil.Belirtilmemis();
        s[AthDil.KaziDerinligiAnahtari()] = k.KaziDerinligiM > 0 ? B(k.KaziDerinligiM) : AthDil.Belirtilmemis();
        // Names follow project order, and every Sondaj contributes one.
        s[AthDil.SondajAdlariAnahtari()] = string.Join(AthDil.SatirAyiraci(), sondajlar.Select(z => z.Ad));
        // Depths of zero or less are dropped, so this list lines up with the name list only when
        // every Sondaj has a positive total depth.
        s[AthDil.SondajDerinlikleriAnahtari()] = string.Join(AthDil.SatirAyiraci(),
            sondajlar.Select(SondajNumuneToplamDerinligi).Where(d => d > 0).Select(B));
        // Counts include every JeofizikSerimi and every LabSonucu in the project, without
        // filtering.
        s[AthDil.JeofizikSayisiAnahtari()] = r.Jeofizik.Count.ToString();
        s[AthDil.LabSonucuSayisiAnahtari()] = r.LabSonuclari.Count.ToString();
    }

    /// <summary>Tekil değer ve tablo seçicileri (sondaj, çukur, serim ve tarih dönüşümleri).</summary>
    private sealed class Seciciler
    {
        /// <summary>
        /// Ornek is the shared instance for the instance methods below. Their shapes match the
        /// delegate slots, for example KarotSatirlari fits KarotSecici and TarihVar fits
        /// TarihVarSecici.
        /// </summary>
        public static readonly Seciciler Ornek = new();
        /// <summary>
        /// The delegate slots are static and nullable, so they are null until assigned, and one
        /// assignment is seen by every caller.
        /// </summary>
        public static Func<BekciBulgusu, Dictionary<string, string>>? BulguSatiriSecici;
        public static Func<Sondaj, IEnumerable<Dictionary<string, string>>>? KarotSecici, SptSecici, PresiyometreSecici, DigerDeneySecici, GarnerexSecici, NumuneSecici;
        public static Func<JeofizikSerimi, Dictionary<string, string>>? SerimBasligiSecici;
        public static Func<JeofizikSerimi, IEnumerable<Dictionary<string, string>>>? SerimTabakalariSecici;
        public static Func<ArastirmaCukuru, IEnumerable<Dictionary<string, string>>>? CukurNumuneSecici, CukurTabakalariSecici;
        public static Func<Sondaj, string>? SondajKimlikSecici, SondajAdiSecici, YontemSecici;
        public static Func<ArastirmaCukuru, string>? CukurKimlikSecici;
        public static Func<ArastirmaCukuru, Dictionary<string, string>>? CukurBasligiSecici;
        public static Func<Sondaj, double>? DerinlikSecici;
        public static Func<Sondaj, int>? SptSayisiSecici, KarotSayisiSecici, PresiyometreSayisiSecici, DigerDeneySayisiSecici, NumuneSayisiSecici;
        public static Func<ArastirmaCukuru, int>? CukurNumuneSayisiSecici;
        public static Func<Sondaj, DateTime?>? BaslamaTarihiSecici, BitisTarihiSecici;
        public static Func<DateTime?, bool>? TarihVarSecici;
        public static Func<DateTime?, DateTime>? TarihDegeriSecici;
        public static Func<string, bool>? YontemDoluSecici, AlanTuruDoluSecici;
        public static Func<string, string>? KirpSecici;
        public static Func<double?, bool>? Vs30VarSecici;
        public static Func<double?, double>? Vs30DegeriSecici;
        public static Func<SpektrumSonucu, bool>? TasarimDepremiSecici;

        /// <summary>
        /// Builds a row that holds a single identity column.
        /// </summary>
        private static Dictionary<string, string> Satir(string kimlikAnahtari, string kimlik) => new() { [kimlikAnahtari] = kimlik };

        /// <summary>Denetim bulgusu satırı.</summary>
        public Dictionary<string, string> BulguSatiri(BekciBulgusu b) => new()
        {
            [aqa.ath.qW()] = b.Sondaj, ["kod"] = b.Kod, ["kural"] = OrtakDil.Metin(b.Kural), ["madde"] = OrtakDil.Metin(b.Madde),
            ["durum"] = BekciAdi(b.Durum), ["aciklama"] = b.Aciklama
        };

        /// <summary>
        /// Wraps a table name between two fixed text pieces. Each row table's identity column
        /// therefore gets its own key, built from the table name passed in.
        /// </summary>
        private static string Kimlik(string tablo) => aqa.ath.PN() + tablo + aqa.ath.VA();

        /// <summary>Karot manevraları.</summary>
        public IEnumerable<Dictionary<string, string>> KarotSatirlari(Sondaj s) =>
            s.Karotlar.OrderBy(k => k.UstM).Select(k => new Dictionary<string, string>
            {
                [Kimlik(aqa.ath.kh())] = s.Ad, ["ust_m"] = F2o(k.UstM), ["alt_m"] = F2o(k.AltM),
                ["tcr"] = F0o(k.TcrYuzde), ["scr"] = F0o(k.ScrYuzde), ["rqd"] = F0o(k.RqdYuzde)
            });

        /// <summary>SPT kayıtları.</summary>
        public IEnumerable<Dictionary<string, string>> SptSatirlari(Sondaj s) =>
            s.Sptler.OrderBy(k => k.DerinlikM).Select(k => new Dictionary<string, string>
            {
                [Kimlik(aqa.ath.ki())] = s.Ad, ["derinlik_m"] = F2o(k.DerinlikM),
                ["n1"] = k.N0_15Metin, ["n2"] = k.N15_30Metin, ["n3"] = k.N30_45Metin,
                ["n"] = SptGosterim.NMetni(k)
            });

        /// <summary>Presiyometre deneyleri.</summary>
        public IEnumerable<Dictionary<string, string>> PresiyometreSatirlari(Sondaj s) =>
            s.Presiyometreler.OrderBy(k => k.DerinlikM).Select(k => new Dictionary<string, string>
            {
                [Kimlik(aqa.ath.kJ())] = s.Ad, ["derinlik_m"] = F2o(k.DerinlikM),
                ["em"] = DegerKisa(k.EmKgCm2), ["pl"] = DegerKisa(k.PlKgCm2), ["plnet"] = DegerKisa(k.PlNetKgCm2)
            });

        /// <summary>Kuyu içi diğer deneyler.</summary>
        public IEnumerable<Dictionary<string, string>> DigerDeneySatirlari(Sondaj s) =>
            s.DigerDeneyler.OrderBy(k => k.UstM).Select(k => new Dictionary<string, string>
            {
                [Kimlik(aqa.ath.kj())] = s.Ad, ["tur"] = k.Tur, ["ust_m"] = F2o(k.UstM), ["alt_m"] = F2o(k.AltM),
                ["sonuc"] = k.Sonuc, ["aciklama"] = k.Aciklama
            });

        /// <summary>Yeraltı suyu ölçümleri.</summary>
        public IEnumerable<Dictionary<string, string>> GarnerexSatirlari(Sondaj s) =>
            s.GarnerexOlcumleri.Select(k => new Dictionary<string, string>
            {
                [Kimlik(aqa.ath.kL())] = s.Ad, ["tarih"] = k.Tarih, ["saat"] = k.Saat,
                ["derinlik_m"] = k.SuYok ? aqa.ath.Be() : F2o(k.DerinlikM), ["aciklama"] = k.Aciklama
            });

        /// <summary>Sondaj numuneleri (kimlik: sondaj/numune).</summary>
        public IEnumerable<Dictionary<string, string>> NumuneSatirlari(Sondaj s) =>
            s.Numuneler.OrderBy(k => k.UstM).Select(k => new Dictionary<string, string>
            {
                [aqa.ath.Ry()] = s.Ad + "/" + k.Kimlik(s), ["tur"] = k.TurKisaltma, ["ust_m"] = F2o(k.UstM), ["alt_m"] = F2o(k.AltM)
            });

        /// <summary>Çukur numuneleri.</summary>
        public IEnumerable<Dictionary<string, string>> CukurNumuneSatirlari(ArastirmaCukuru c) =>
            c.Numuneler.OrderBy(k => k.UstM).Select(k => new Dictionary<string, string>
            {
                [aqa.ath.Ry()] = c.Ad + "/" + k.KimlikCukur(c), ["tur"] = k.TurKisaltma, ["ust_m"] = F2o(k.UstM), ["alt_m"] = F2o(k.AltM)
            });

        /// <summary>Jeofizik serim başlığı.</summary>
        public Dictionary<string, string> SerimBasligi(JeofizikSerimi j) => new()
        {
            [aqa.ath.QY()] = j.Ad, ["yontem"] = j.Yontem, ["cihaz"] = j.Cihaz, ["tarih"] = j.Tarih,
            ["boy_m"] = j.SerimBoyuM > 0 ? F2o(j.SerimBoyuM) : aqa.ath.Be(),
            ["vs30"] = JeofizikHesabi.Vs30(j) is { } v ? F0o(v) : aqa.ath.Be()
        };

        /// <summary>Jeofizik serim tabakaları (sıra 1'den).</summary>
        public IEnumerable<Dictionary<string, string>> SerimTabakalari(JeofizikSerimi j) =>
            j.Tabakalar.Select((t, i) => new Dictionary<string, string>
            {
                [aqa.ath.qL()] = j.Ad, [aqa.ath.qE()] = (i + 1).ToString(CultureInfo.InvariantCulture),
                ["kalinlik_m"] = t.KalinlikM > 0 ? F2o(t.KalinlikM) : aqa.ath.Be(),
                ["vp"] = t.VpMs > 0 ? F0o(t.VpMs) : aqa.ath.Be(), ["vs"] = t.VsMs > 0 ? F0o(t.VsMs) : aqa.ath.Be()
            });

        /// <summary>
        /// These return Ad unchanged, the same value SondajKimligi and CukurKimligi give.
        /// </summary>
        public string SondajKimlikAdi(Sondaj s) => s.Ad;
        public string CukurKimlikAdi(ArastirmaCukuru c) => c.Ad;

        /// <summary>Çukur başlığı.</summary>
        public Dictionary<string, string> CukurBasligi(ArastirmaCukuru c) => new()
        {
            [aqa.ath.qr()] = c.Ad, ["agiz_kotu"] = F2o(c.AgizKotuM), ["derinlik_m"] = F2o(c.DerinlikM),
            ["tarih"] = c.Tarih, ["kazici"] = c.KaziciTipi,
            ["su"] = c.GarnerexM is { } su ? F2o(su) : aqa.ath.Be()
        };

        /// <summary>Çukur log tabakaları.</summary>
        public IEnumerable<Dictionary<string, string>> CukurTabakalari(ArastirmaCukuru c) =>
            c.Tabakalar.OrderBy(t => t.UstM).Select(t => new Dictionary<string, string>
            {
                [Kimlik(aqa.ath.av())] = c.Ad, ["ust_m"] = F2o(t.UstM), ["alt_m"] = F2o(t.AltM),
                ["birim"] = TabakaAdi(t), ["tanim"] = t.Tanim, ["uscs"] = t.Uscs
            });

        /// <summary>
        /// Uses the same SondajNumuneToplamDerinligi as the summary depths and the borehole header.
        /// The three therefore agree.
        /// </summary>
        public double ToplamDerinlik(Sondaj s) => SondajNumuneToplamDerinligi(s);
        /// <summary>
        /// These counts include every record. Only the sample counts below skip samples marked
        /// Alinamadi.
        /// </summary>
        public int SptSayisi(Sondaj s) => s.Sptler.Count;
        public int KarotSayisi(Sondaj s) => s.Karotlar.Count;
        public int PresiyometreSayisi(Sondaj s) => s.Presiyometreler.Count;
        public int DigerDeneySayisi(Sondaj s) => s.DigerDeneyler.Count;
        /// <summary>Alınabilmiş numuneler.</summary>
        public int NumuneSayisi(Sondaj s) => s.Numuneler.Count(n => !n.Alinamadi);
        /// <summary>
        /// Samples with Alinamadi set are not counted, matching NumuneSayisi.
        /// </summary>
        public int CukurNumuneSayisi(ArastirmaCukuru c) => c.Numuneler.Count(n => !n.Alinamadi);
        public string SondajAdi(Sondaj s) => s.Ad;
        /// <summary>
        /// Date text is parsed by Tarih. Empty or unparsable text gives null instead of throwing.
        /// </summary>
        public DateTime? BaslamaTarihi(Sondaj s) => Tarih(s.BaslamaTarihi);
        public DateTime? BitisTarihi(Sondaj s) => Tarih(s.BitisTarihi);
        /// <summary>
        /// TarihDegeri calls .Value on the argument, which throws InvalidOperationException for
        /// null. TarihVar must therefore return true for the value first.
        /// </summary>
        public bool TarihVar(DateTime? t) => t.HasValue;
        public DateTime TarihDegeri(DateTime? t) => t!.Value;
        /// <summary>
        /// Yontem is trimmed here. YontemDolu and AlanTuruDolu treat null, empty and
        /// whitespace-only text as not filled.
        /// </summary>
        public string YontemAdi(Sondaj s) => s.Yontem.Trim();
        public bool YontemDolu(string m) => !string.IsNullOrWhiteSpace(m);
        public bool AlanTuruDolu(string m) => !string.IsNullOrWhiteSpace(m);
        public string Kirpilmis(string m) => m.Trim();
        /// <summary>
        /// Vs30Degeri has the same precondition as TarihDegeri: check Vs30Var first, because .Value
        /// on null throws.
        /// </summary>
        public bool Vs30Var(double? d) => d.HasValue;
        public double Vs30Degeri(double? d) => d!.Value;
        /// <summary>Tasarım depremi düzeyi (DD-2) sonucu.</summary>
        public bool TasarimDepremi(SpektrumSonucu s) => string.Equals(s.Duzey, "DD-2", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Converts stored date text into a DateTime. It returns null for text with no content or
        /// in no accepted format.
        /// </summary>
        private static DateTime? Tarih(string metin)
        {
            // A null input becomes empty and surrounding whitespace is removed, so a blank value
            // returns null before any parse.
            var m = (metin ?? string.Empty).Trim();
            if (m.Length == 0) return null;
            // Formats are tried against InvariantCulture. The d.M and d/M forms also accept
            // one-digit days and months, and a time part or any other layout fails.
            string[] bicimler = { "dd.MM.yyyy", "dd/MM/yyyy", "yyyy-MM-dd", "d.M.yyyy", "d/M/yyyy" };
            // Because TryParseExact is used, an unparsable date yields null instead of throwing.
            return DateTime.TryParseExact(m, bicimler, CultureInfo.InvariantCulture, DateTimeStyles.None, out var t) ? t : null;
        }
    }

    /// <summary>Yöntem grubu seçicileri.</summary>
    private static class YontemGrubuSecicileri
    {
        /// <summary>
        /// Static and nullable: it stays null until assigned.
        /// </summary>
        public static Func<JeofizikSerimi, double?>? Vs30Secici;
    }

    /// <summary>Hazirla'nın projeyi ve sondaj/çukur kimlik listesini taşıyan seçicileri.</summary>
    private sealed class HazirlaKapsami
    {
        /// <summary>
        /// Proje must be set before LabDerinligi, the tutanak and Ek5 tables or the label methods
        /// run. While it is null, they throw NullReferenceException.
        /// </summary>
        public VeriRaporuProjesi Proje = null!;
        /// <summary>Sondaj adları ve ardından çukur adları.</summary>
        public List<string> Kimlikler = new();

        /// <summary>Sondaj başlık satırı.</summary>
        public Dictionary<string, string> SondajBasligi(Sondaj s) => new()
        {
            [aqa.ath.qX()] = s.Ad, ["agiz_kotu"] = F2o(s.AgizKotuM), ["derinlik_m"] = F2o(SondajNumuneToplamDerinligi(s)),
            ["baslama"] = s.BaslamaTarihi, ["bitis"] = s.BitisTarihi, ["makine"] = s.MakineTipi, ["yontem"] = s.Yontem,
            ["x"] = s.X, ["y"] = s.Y, ["su"] = s.SonGarnerexM is { } su ? F2o(su) : aqa.ath.Be()
        };

        /// <summary>Sondaj log tabakaları.</summary>
        public IEnumerable<Dictionary<string, string>> SondajTabakalari(Sondaj s) =>
            s.Tabakalar.OrderBy(t => t.UstM).Select(t => new Dictionary<string, string>
            {
                [aqa.ath.PN() + aqa.ath.rW() + aqa.ath.VA()] = s.Ad, ["ust_m"] = F2o(t.UstM), ["alt_m"] = F2o(t.AltM),
                ["birim"] = TabakaAdi(t), ["tanim"] = t.Tanim, ["uscs"] = t.Uscs
            });

        /// <summary>Lab sırası: numunenin sondaj/çukurunun proje sırası.</summary>
        public int LabSirasi(LabSonucu l)
        {
            // The Sondaj part of the sample id is looked up in Kimlikler with an ordinal match,
            // and the first match wins. If Kimlikler holds three names, a sample from the second
            // sorts at 1, and a name not in the list gets int.MaxValue, so it sorts last.
            int i = Kimlikler.IndexOf(KimlikBol(l.NumuneKimligi).Sondaj);
            return i < 0 ? int.MaxValue : i;
        }

        /// <summary>Lab ikinci sırası: numune üst derinliği.</summary>
        public double LabDerinligi(LabSonucu l) => Proje.NumuneDerinligi(l.NumuneKimligi)?.ustM ?? double.MaxValue;

        /// <summary>Lab satırı.</summary>
        public Dictionary<string, string> LabSatiri(LabSonucu l) => new()
        {
            [aqa.ath.rl()] = l.NumuneKimligi, ["rapor_no"] = l.LabRaporNo, ["tarih"] = l.DeneyTarihi,
            ["w"] = IndeksDegeri01(l), ["ll"] = IndeksDegeri06(l), ["pl"] = IndeksDegeri07(l), ["pi"] = IndeksDegeri08(l),
            ["uscs"] = IndeksDegeri15(l)
        };

        /// <summary>Sondajın log tabakaları (çukurlarınkilerle birlikte aynı tabloda).</summary>
        public IEnumerable<Dictionary<string, string>> LogTabakalari(Sondaj s) =>
            s.Tabakalar.OrderBy(t => t.UstM).Select(t => new Dictionary<string, string>
            {
                [aqa.ath.PN() + aqa.ath.av() + aqa.ath.VA()] = s.Ad, ["ust_m"] = F2o(t.UstM), ["alt_m"] = F2o(t.AltM),
                ["birim"] = TabakaAdi(t), ["tanim"] = t.Tanim, ["uscs"] = t.Uscs
            });

        /// <summary>
        /// These pass the stored Proje to the shared table builders, so one Sondaj or pit can be
        /// mapped to a table without handing over the project each time.
        /// </summary>
        public DogalTablo SondajEk5Tablosu(Sondaj s) => Ek5Tablosu(Proje, s);
        public DogalTablo SondajTutanakTablosu(Sondaj s) => SondajTutanagi(Proje, s);
        public DogalTablo CukurTutanakTablosu(ArastirmaCukuru c) => CukurTutanagi(Proje, c);

        /// <summary>Sondaj numunelerinin etiketleri.</summary>
        public IEnumerable<DogalTablo> SondajEtiketleri(Sondaj s) =>
            s.Numuneler.Where(n => !n.Alinamadi).Select(n => Etiket(Proje, s.Ad, n.Kimlik(s), n, s.Sptler)).ToList();

        /// <summary>Çukur numunelerinin etiketleri.</summary>
        public IEnumerable<DogalTablo> CukurEtiketleri(ArastirmaCukuru c) =>
            c.Numuneler.Where(n => !n.Alinamadi).Select(n => Etiket(Proje, c.Ad, n.KimlikCukur(c), n, null)).ToList();
    }

    /// <summary>Bir serimin tabaka satırlarını seçen kapsam.</summary>
    private sealed class SerimKapsami
    {
        /// <summary>
        /// Serim must be set before SerimSatiriMi runs, since the method reads Serim.Ad.
        /// </summary>
        public JeofizikSerimi Serim = null!;
        /// <summary>
        /// Nullable delegate slot, so it stays null until assigned.
        /// </summary>
        public Func<Dictionary<string, string>, bool>? SatirSecici;

        /// <summary>
        /// A row matches only if it has the qL key, the same key SerimTabakalari fills with the
        /// line name, and that value equals Serim.Ad exactly and case-sensitively. Rows without the
        /// key never match.
        /// </summary>
        public bool SerimSatiriMi(Dictionary<string, string> satir)
            => satir.TryGetValue(aqa.ath.qL(), out var ad) && string.Equals(ad, Serim.Ad, StringComparison.Ordinal);
    }

    /// <summary>
    /// |@paragraf ALAN| düz metinleri: ayarlarda düz yazı sunumu seçilen birim ve lab bilgileri
    /// ile projede yazılmış/çözülmüş uzun metinler, satır başına bir paragraf.
    /// </summary>
    private static class DuzYazi
    {
        /// <summary>
        /// Works in order. Resolved texts come first, then the "birimler" and "lab" entries. If a
        /// resolved text already uses either key, the later assignment replaces it.
        /// </summary>
        public static void Ekle(VeriRaporuProjesi p, VeriRaporuPaketi paket)
        {
            foreach (var kv in paket.CozulmusMetinler)
            {
                // Skips texts whose Kaynak is Otomatik and texts that are blank, so those keys get
                // no plain-text paragraphs here.
                if (kv.Value.Kaynak == MetinKaynagi.Otomatik || string.IsNullOrWhiteSpace(kv.Value.Metin)) continue;
                // CRLF becomes LF before splitting. Blank lines are dropped and each kept line is
                // trimmed into one non-bold paragraph, so "a\r\n\r\n b " yields two paragraphs,
                // "a" and "b".
                paket.DuzMetinler[kv.Key] = kv.Value.Metin.Replace("\r\n", "\n").Split('\n')
                    .Where(s => s.Trim().Length > 0)
                    .Select(s => new RaporParagrafi(new[] { new MetinParcasi(s.Trim(), false) })).ToList();
            }
            // Built unless the setting is RaporSunumu.YalnizTablo. Boreholes keep project order,
            // and their layers are sorted by UstM.
            if (p.Ayarlar.BirimlerSunumu != RaporSunumu.YalnizTablo)
            {
                var birimler = new List<RaporParagrafi>();
                // For each layer, a bold "name top–bottom m: " prefix is followed by the layer
                // name, plus " — " and the Tanim when Tanim is not empty. With F2o, layer depths 0
                // and 1.5 print as "0.00–1.50".
                foreach (var s in p.Sondajlar)
                    foreach (var t in s.Tabakalar.OrderBy(t => t.UstM))
                        birimler.Add(new RaporParagrafi(new[]
                        {
                            new MetinParcasi(s.Ad + " " + F2o(t.UstM) + "–" + F2o(t.AltM) + " m: ", true),
                            new MetinParcasi(TabakaAdi(t) + (t.Tanim.Length > 0 ? " — " + t.Tanim : ""), false)
                        }));
                // Assigned even when no Sondaj has layers, which leaves an empty list under
                // "birimler".
                paket.DuzMetinler["birimler"] = birimler;
            }
            // One paragraph per lab result: the bold sample id, then only the parts that have
            // values (w with " %", LL, PI, UscsFoy) joined by ", ". A result with no values gets a
            // bold id and an empty second part.
            if (p.Ayarlar.LabSunumu != RaporSunumu.YalnizTablo)
                paket.DuzMetinler["lab"] = p.LabSonuclari.Select(l => new RaporParagrafi(new[]
                {
                    new MetinParcasi(l.NumuneKimligi + ": ", true),
                    new MetinParcasi(string.Join(", ", new[]
                    {
                        l.SuMuhtevasiYuzde is { } w ? "w = " + L1(w) + " %" : "",
                        l.LL is { } ll ? "LL = " + L1(ll) : "",
                        l.PI is { } pi ? "PI = " + L1(pi) : "",
                        l.UscsFoy
                    }.Where(x => x.Length > 0)), false)
                })).ToList();
        }
    }
}

/// <summary>Kuyu içi deney türleri (gizli metin tablosu; boş metin).</summary>
internal static class KuyuIciDeneyTuru
{
    /// <summary>
    /// Both properties return string.Empty, so SonikProfil and KuyuKamerasi give equal texts.
    /// </summary>
    public static string SonikProfil => string.Empty;
    public static string KuyuKamerasi => string.Empty;
}
