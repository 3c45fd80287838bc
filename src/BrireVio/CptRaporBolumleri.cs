/*
 * Fills three CPT-based sections of a Word report (liquefaction, bearing capacity and settlement)
 * by editing the docx package directly as a zip archive. The project's CPT JSON is read into a
 * model, and a calculation package is produced for each borehole; both are cached under one lock
 * and reused until the JSON text changes. Uygula finds anchor paragraphs by pipe-delimited tokens
 * and expands a template table once per borehole. It then inserts generated PNG figures with new
 * relationships and replaces the remaining text tokens with sentences built from the model.
 * Changed entries are rewritten whole at the end, and BolumuKaldir separately deletes sections
 * bounded by headings.
 */
using System.Globalization;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Rapor;
using QuadeLin.Cpt.Sivilasma;
using QuadeLin.Cpt.Temel;
using QuadeLin.Cpt.Veri;
using BrireVio.Models;

// ==========================================================================
// CPT MODÜLÜNDEN RAPORA
//
// Word raporunun üç bölümü CPT modülünün hesaplarıyla doldurulur:
//
//   8.3.4       : CPT ile Sıvılaşma Analizi
//   9.1.1.1.8   : CPT Sonuçlarına Göre Taşıma Gücü Analizi
//   9.1.1.3.9   : CPT ile Oturma Analizi (Schmertmann 1978 / elastik)
//
//   * Sıvılaşma  → CPT hesap paketindeki sıvılaşma sonuçları
//   * Taşıma     → qult = Kφ·qc,ort (Eslaamizaad & Robertson 1996),
//                  qizin = qult / GS
//   * Oturma     → Schmertmann (1978) ve elastik yöntem sonuçları
// ==========================================================================
namespace BrireVio
{
    /// <summary>
    /// Static and stateful: the model and package cache is shared by every caller in the process,
    /// so all reads and writes of it go through Kilit.
    /// </summary>
    public static class CptRaporBolumleri
    {
        // --- bölüm numaraları ---
        public const string BolumSivilasma = "8.3.4";
        public const string BolumTasima = "9.1.1.1.8";
        public const string BolumOturma = "9.1.1.3.9";

        /// <summary>
        /// Only the three section ids listed here are treated as CPT sections by CptBolumuMu, so a
        /// new section id must be added to this array as well.
        /// </summary>
        public static readonly string[] Bolumler = { BolumSivilasma, BolumTasima, BolumOturma };

        /// <summary>Şekil üreticisi: hesap paketi → {dosya adı, PNG} listesi.</summary>
        public static Func<CptHesapPaketi, IReadOnlyList<(string Dosya, byte[] Png)>> SekilUretici { get; set; } = null!;

        /// <summary>
        /// XML namespaces of the WordprocessingML body, the relationship attribute, package
        /// relationships and DrawingML, as used by the Office Open XML standard; element names are
        /// built as namespace + local name.
        /// </summary>
        private static readonly XNamespace W = (XNamespace)"http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private static readonly XNamespace R = (XNamespace)"http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private static readonly XNamespace PR = (XNamespace)"http://schemas.openxmlformats.org/package/2006/relationships";
        private static readonly XNamespace WP = (XNamespace)"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
        private static readonly XNamespace A = (XNamespace)"http://schemas.openxmlformats.org/drawingml/2006/main";
        private static readonly XNamespace PIC = (XNamespace)"http://schemas.openxmlformats.org/drawingml/2006/picture";

        /// <summary>
        /// Matches a token of 1 to 100 characters between two pipes, with no pipe or line break
        /// inside. A token only matches when it lies wholly within one w:t element, because every
        /// replacement below works on one text node at a time.
        /// </summary>
        private static readonly Regex Token = new Regex(@"\|[^|\r\n]{1,100}\|", RegexOptions.Compiled | RegexOptions.CultureInvariant);
        /// <summary>
        /// Guards _sonJson, _sonModel and _sonPaketler together, so the cached model and its
        /// packages always belong to the same JSON text.
        /// </summary>
        private static readonly object Kilit = new object();

        // ---- model + hesap paketleri çözümleme ----
        private static string? _sonJson;
        /// <summary>
        /// The cache: the last JSON text, the model read from it (null if reading failed) and the
        /// packages computed from that model (null until Paketler runs).
        /// </summary>
        private static CptProjeModeli? _sonModel;
        private static List<CptHesapPaketi>? _sonPaketler;

        /// <summary>
        /// Culture used by every number formatting call in this class, taken from
        /// QuadeLin.Ortak.OrtakDil.Kultur.
        /// </summary>
        private static CultureInfo K => QuadeLin.Ortak.OrtakDil.Kultur;
        /// <summary>
        /// NaN and infinities print as "—" rather than as the culture's NaN symbol, and a null
        /// value prints the same way, so missing results look alike in every table. For example,
        /// S(3.14159) gives "3.14" with the default format.
        /// </summary>
        private static string S(double v, string b = "0.00") => double.IsNaN(v) || double.IsInfinity(v) ? "—" : v.ToString(b, K);
        private static string S(double? v, string b = "0.00") => v.HasValue ? S(v.Value, b) : "—";
        /// <summary>
        /// C and F forward to QuadeLin.Ortak.OrtakDil.C and OrtakDil.K. Every user-visible text and
        /// format pattern in this class passes through one of them.
        /// </summary>
        private static string C(string s) => QuadeLin.Ortak.OrtakDil.C(s);
        private static string F(string kalip, params object[] d) => QuadeLin.Ortak.OrtakDil.K(kalip, d);

        /// <summary>
        /// Any method other than BoulangerIdriss2014 is reported with the NCEER / Robertson &amp;
        /// Wride text.
        /// </summary>
        private static string YontemAdi(SivilasmaYontemi y)
            => y == SivilasmaYontemi.BoulangerIdriss2014
            ? "Boulanger & Idriss (2014)"
            : C("NCEER (Youd vd. 2001) — Robertson & Wride (1998) CPT bağıntısı");

        /// <summary>Modeli çözümle (JSON metnine göre önbellekli).</summary>
        public static CptProjeModeli? Model(ProjectData project)
        {
            // A null project and a blank JSON string both yield null without touching the cache.
            var json = project?.CptModuleJson;
            if (string.IsNullOrWhiteSpace(json)) return null;
            lock (Kilit)
            {
                // The cache hit is an ordinal text comparison of the whole JSON string. A cached
                // null from an earlier failed read is also returned here, without trying to read
                // the same text again.
                if (string.Equals(json, _sonJson, StringComparison.Ordinal)) return _sonModel;

                // Any exception while reading leaves the model null rather than propagating, so
                // every caller must handle a null model.
                try { _sonModel = CptProjeDosyasi.MetindenOku(json); }
                catch { _sonModel = null; }

                // The JSON is remembered even when reading failed. The package list is dropped
                // because it was computed from the previous model.
                _sonJson = json;
                _sonPaketler = null;
                return _sonModel;
            }
        }

        /// <summary>Raporlanacak hesap paketleri: veri olan her sondaj için
        /// hesap yeniden koşulur; aktif sondaj ilk sırada.</summary>
        public static List<CptHesapPaketi> Paketler(ProjectData project)
        {
            // Model is called outside the lock and takes the lock itself. HesapVar calls Model
            // again, which hits the cache for the same JSON.
            var m = Model(project);
            if (m == null || !HesapVar(project)) return new List<CptHesapPaketi>();
            lock (Kilit)
            {
                // Cached packages are reused only when the model just returned is the same
                // instance as the cached one. A different instance means the JSON changed in
                // between, so the packages are rebuilt.
                if (_sonPaketler != null && ReferenceEquals(m, _sonModel)) return _sonPaketler;

                var liste = new List<CptHesapPaketi>();
                // Only boreholes with at least one reading are calculated, and duplicate names
                // collapse to one, because CptHesap.Kos is called by name.
                var adlar = m.Sondajlar.Where(s => s.Okumalar.Count > 0).Select(s => s.Ad).Distinct().ToList();
                var aktif = m.AktifSondaj;
                // The active borehole moves to the front only if it is among the names with
                // readings. Remove returns false otherwise, and it is then left out. Callers rely
                // on index 0 being the active borehole when one qualifies.
                if (aktif != null && adlar.Remove(aktif)) adlar.Insert(0, aktif);
                foreach (var ad in adlar)
                {
                    try
                    {
                        // The calculation is run again for each borehole, whatever the stored
                        // stamp says. Packages that report failure or throw are dropped silently,
                        // so the list can be shorter than the name list, or empty.
                        var p = CptHesap.Kos(m, ad);
                        if (p.Basarili) liste.Add(p);
                    }
                    catch { }
                }
                _sonPaketler = liste;
                return liste;
            }
        }

        /// <summary>"Hesaplanmış CPT var" = model + hesap damgası + okuması olan en az bir sondaj.</summary>
        public static bool HesapVar(ProjectData project)
        {
            // Three conditions must all hold: a model was read, it carries a non-blank calculation
            // stamp, and at least one borehole has readings. Without this, Paketler returns an
            // empty list.
            var m = Model(project);
            return m != null && !string.IsNullOrWhiteSpace(m.HesapDamgasi) && m.Sondajlar.Any(s => s.Okumalar.Count > 0);
        }

        /// <summary>Hesap damgası, modelin güncel girdilerinin damgasıyla aynı mı.</summary>
        public static bool Guncel(CptProjeModeli m)
        {
            // Compares the stored stamp with one recomputed by CptProjeDosyasi.Damga from the
            // current inputs. A blank stamp or any exception counts as not current, which makes
            // GuncelUyarisi emit its warning.
            try { return !string.IsNullOrWhiteSpace(m.HesapDamgasi)
                         && string.Equals(m.HesapDamgasi, CptProjeDosyasi.Damga(m), StringComparison.Ordinal); }
            catch { return false; }
        }

        /// <summary>Bölüm için en az bir hesap paketinde sonuç (sıvılaşma satırı
        /// ya da temel) var mı.</summary>
        public static bool BolumVar(ProjectData project, string bolumId)
        {
            // The liquefaction section needs liquefaction rows in at least one package. Bearing
            // capacity and settlement both need at least one foundation. An unknown id gives
            // false.
            if (!HesapVar(project)) return false;
            var paketler = Paketler(project);
            return bolumId switch
            {
                BolumSivilasma => paketler.Any(p => p.Sivilasma?.Satirlar?.Count > 0),
                BolumTasima or BolumOturma => paketler.Any(p => p.Temeller.Count > 0),
                _ => false,
            };
        }

        /// <summary>
        /// Ordinal comparison, so the id must match exactly, for example "9.1.1.1.8".
        /// </summary>
        public static bool CptBolumuMu(string bolumId) => Bolumler.Contains(bolumId, StringComparer.Ordinal);

        // ---- ortak hesaplar ----
        private static CptSondaj? Sondaj(CptProjeModeli m, CptHesapPaketi p) => m.Sondajlar.FirstOrDefault(s => s.Ad == p.SondajAdi) ?? p.Orneklenmis;

        /// <summary>Sondaj kaynağı metni: «GEF dosyası foo.gef» veya «elle giriş».</summary>
        private static string Kaynak(CptSondaj? s) => s != null && !string.IsNullOrWhiteSpace(s.Kaynak)
            ? F("GEF dosyası {0}", Path.GetFileName(s.Kaynak)) : C("elle giriş");

        /// <summary>
        /// Returns the groundwater depth as text with " m", or a "no water (u0 = 0)" phrase when
        /// neither source gives a depth.
        /// </summary>
        private static string Yass(CptProjeModeli m, CptSondaj? s)
        {
            // A depth set in the model's interpretation settings overrides the borehole's own
            // value.
            var d = m.Yorum.YassDerinligi ?? s?.YassDerinligi;
            return d.HasValue ? S(d.Value) + " m" : C("su yok (u0 = 0)");
        }

        /// <summary>Bir temelin altındaki qc ortalaması (çekirdekteki tanımla).</summary>
        public static double? QcOrtalama(CptHesapPaketi p, TemelTanimi t) => QcOrtalama(p, t, null);

        /// <summary>Verilen temel ayarıyla qc ortalaması.</summary>
        public static double? QcOrtalama(CptHesapPaketi p, TemelTanimi t, TemelAyari? ayar)
            => CptTemel.QcOrtalama(p.Orneklenmis, t, ayar);

        /// <summary>Rapor metnindeki CPT alanlarının değerlerini üretir.</summary>
        public static void TokenlariEkle(IDictionary<string, string> values, ProjectData project)
        {
            // All eight text tokens are set to empty first, so the dictionary always holds every
            // key, even when there is no model, no package or an exception.
            foreach (var t in new[] { "|cpt_sl_yontem|", "|cpt_sl_kaynak|", "|cpt_guncel|", "|cpt_tg_yontem|", "|cpt_tg_hukum|",
                                      "|cpt_ot_yontem|", "|cpt_ot_uyari|", "|cpt_ot_hukum|" })
                values[t] = string.Empty;

            CptProjeModeli? m;
            List<CptHesapPaketi> paketler;
            // Any failure while reading the model or packages leaves all tokens empty instead of
            // throwing.
            try { m = Model(project); paketler = Paketler(project); }
            catch { return; }
            if (m == null || paketler.Count == 0) return;

            // The method, source and foundation sentences describe the first package, which is the
            // active borehole when it qualifies. Shared settings such as PGA, Mw, FS and the Ic
            // threshold come from the model, not from the package.
            var p0 = paketler[0];
            var sivil = m.Sivilasma;
            var sl = p0.Sivilasma;
            if (sl != null)
                values["|cpt_sl_yontem|"] =
                    F("Koni penetrasyon deneyi (CPT) verileriyle sıvılaşma tetiklenmesi {0} yöntemiyle değerlendirilmiştir. Hesapta en büyük yer ivmesi PGA = {1} g, moment büyüklüğü Mw = {2}, büyüklük ölçek katsayısı MSF = {3}, yeraltı su seviyesi {4} ve gerekli güvenlik sayısı FS = {5} alınmış; zemin davranış tipi indisi Ic > {6} olan (kil benzeri) katmanlar ile yeraltı suyu üstündeki katmanlar sıvılaşmaz kabul edilmiştir. Sıvılaşma sonrası oturma Zhang vd. (2002) hacimsel deformasyon eğrileriyle, sıvılaşma potansiyeli indisi (LPI) Iwasaki vd. (1982) bağıntısıyla hesaplanmıştır.",
                        YontemAdi(sl.Yontem), S(sivil.PgaG), S(sivil.Mw, "0.0"), S(sl.Msf, "0.000"),
                        Yass(m, Sondaj(m, p0)), S(sivil.GerekliFs), S(sivil.IcEsigi));
            // With one borehole, the sentence gives its name, source, reading count and last
            // depth. With several, each borehole is listed inline as "name (source, N readings,
            // depth m)" and the first one is named as the active one. A missing borehole prints 0
            // readings and "0.00" m.
            values["|cpt_sl_kaynak|"] = paketler.Count == 1
                ? F("Değerlendirilen CPT sondajı: {0} ({1}); okuma sayısı {2}, son derinlik {3} m.",
                    p0.SondajAdi, Kaynak(Sondaj(m, p0)), (Sondaj(m, p0)?.OkumaSayisi ?? 0).ToString(K), S(Sondaj(m, p0)?.SonDerinlik ?? 0))
                : F("Değerlendirilen CPT sondajları: {0}. Özet ve tablolar her sondaj için ayrı verilmiş, aktif sondaj ({1}) önce yazılmıştır.",
                    string.Join(", ", paketler.Select(p =>
                    {
                        var so = Sondaj(m, p);
                        return p.SondajAdi + " (" + Kaynak(so) + ", " + (so?.OkumaSayisi ?? 0).ToString(K) + " " + C("okuma") + ", " + S(so?.SonDerinlik ?? 0) + " m)";
                    })), p0.SondajAdi);
            values["|cpt_guncel|"] = GuncelUyarisi(m);

            var tg = m.Temel;
            // Describes the Kφ·qc method with the model's KPhi, safety factor and qc averaging
            // range text. The same parameters drive the figures in TasimaHukmu and
            // TasimaSonucSatirlari.
            values["|cpt_tg_yontem|"] =
                F("Yüzeysel temellerin taşıma gücü, ölçülen koni uç direnci üzerinden Kφ·qc yöntemiyle (Eslaamizaad & Robertson 1996) değerlendirilmiştir: qult = Kφ·qc,ort ve qizin = qult / GS. qc,ort, temel tabanından (Df) itibaren {2} aralığındaki ölçülmüş qc okumalarının ortalamasıdır; Kφ = {0} ve GS = {1} alınmıştır. Tabloda ayrıca taban basıncını GS ile karşılamak için gerekli tekdüze uç direnci (qc,gerekli = q·GS / Kφ) verilmiştir. Ölçülen qc değerleri değiştirilmemiştir.",
                    S(tg.KPhi), S(tg.TasimaGs, "0.0"), CptTemel.QcOrtalamaAraligiMetni(tg));
            values["|cpt_tg_hukum|"] = TasimaHukmu(m, paketler);

            // Describes the Schmertmann and elastic settlement methods with the model's α and
            // duration in years; the computed values come from the packages.
            values["|cpt_ot_yontem|"] =
                F("Ölçülen CPT profilinden yüzeysel temel oturması iki yöntemle hesaplanmıştır: (1) Schmertmann (1978) katman katman yöntemi — S = C1·C2·qnet·Σ(Iz·Δz / (α·qc)); C1 = 1 − 0,5·σ'v0/qnet (en az 0,5), C2 = 1 + 0,2·log(t/0,1), Iz gerinim etki katsayısı (tepe değeri Iz,tepe = 0,5 + 0,1·√(qnet/σ'v)), Es = α·qc, α = {0}, t = {1} yıl; (2) elastik (kısıtlı modül) yöntemi — M = αM·(qt − σv0) (Robertson 2009) ve Boussinesq gerilme dağılımı ile. Kapsama, CPT'nin temel etki bölgesinin ne kadarını ölçtüğünü gösterir; %100'ün altındaysa hüküm yalnız ölçülen derinlik için geçerlidir.",
                    S(tg.Alpha, "0.0"), S(tg.SureYil, "0"));
            values["|cpt_ot_uyari|"] = OturmaUyarilari(paketler);
            values["|cpt_ot_hukum|"] = OturmaHukmu(paketler);
        }

        /// <summary>Girdiler son hesaptan sonra değiştiyse uyarı metni, değilse boş.</summary>
        public static string GuncelUyarisi(CptProjeModeli m)
            => Guncel(m)
            ? string.Empty
            : C("UYARI: CPT modülündeki girdiler son HESAPLA işleminden sonra değiştirilmiştir (CPT hesabı güncel değil). Bu bölümdeki sonuçlar rapor üretilirken güncel girdilerle yeniden hesaplanmıştır; CPT modülünde HESAPLA ile doğrulayınız.");

        /// <summary>
        /// Adds " (borehole name)" only when more than one package is reported, so single-borehole
        /// reports stay unlabeled.
        /// </summary>
        private static string SondajEki(List<CptHesapPaketi> paketler, CptHesapPaketi p)
            => paketler.Count <= 1 ? string.Empty : " (" + p.SondajAdi + ")";

        /// <summary>
        /// Builds one sentence per package that has foundations. Each sentence counts the
        /// foundations whose allowable bearing capacity covers the applied gross pressure, and
        /// lists the ones that do not and the ones without readings under the base.
        /// </summary>
        private static string TasimaHukmu(CptProjeModeli m, List<CptHesapPaketi> paketler)
        {
            var cumleler = new List<string>();
            foreach (var p in paketler)
            {
                if (p.Temeller.Count == 0) continue;
                var yeterli = new List<string>();
                var yetersiz = new List<string>();
                var okumasiz = new List<string>();
                foreach (var (t, _, _) in p.Temeller)
                {
                    // The qc average uses the model's foundation settings, as TasimaSonucSatirlari
                    // does, so the verdict here and the table rows agree.
                    var qc = QcOrtalama(p, t, m.Temel);
                    if (!qc.HasValue) { okumasiz.Add(t.Ad); continue; }
                    // qc is in MPa, so 1000 turns it into kPa. The divisor is floored at 1e-9 so
                    // that a zero safety factor cannot divide by zero. Example: KPhi 0.2, qc 5 MPa
                    // and GS 3 give qult = 1000 kPa and qizin ≈ 333 kPa, so a QBrutKPa of 300
                    // counts as sufficient.
                    var qizin = 1000.0 * m.Temel.KPhi * qc.Value / Math.Max(1e-9, m.Temel.TasimaGs);
                    (t.QBrutKPa <= qizin ? yeterli : yetersiz).Add(t.Ad);
                }
                // The suffix lists failing foundations first, then those without readings. The
                // sentence's count covers all foundations, including those without readings.
                var ek = yetersiz.Count == 0 ? string.Empty : F("; karşılamayan temel(ler): {0}", string.Join(", ", yetersiz));
                if (okumasiz.Count > 0)
                    ek += F("; temel tabanı altında CPT okuması olmayan temel(ler): {0}", string.Join(", ", okumasiz));
                cumleler.Add(F("CPT sonuçlarına göre {0} temelin {1} tanesinde izin verilebilir taşıma gücü taban basıncını karşılamaktadır{2}.{3}",
                    p.Temeller.Count.ToString(K), yeterli.Count.ToString(K), ek, SondajEki(paketler, p)));
            }
            return string.Join(" ", cumleler);
        }

        /// <summary>
        /// Builds one settlement sentence per package with foundations. A foundation passes only
        /// when both the Schmertmann and the elastic settlements are within its allowable value. It
        /// fails if either one exceeds it.
        /// </summary>
        private static string OturmaHukmu(List<CptHesapPaketi> paketler)
        {
            var cumleler = new List<string>();
            foreach (var p in paketler)
            {
                if (p.Temeller.Count == 0) continue;
                // Item1 is the foundation definition and Item3 the settlement result. Only
                // foundations with Hesaplandi set are judged.
                var uyan = p.Temeller
                    .Where(t => t.Item3.Hesaplandi && t.Item3.SchmertmannMm <= t.Item1.IzinVerilenOturmaMm && t.Item3.ElastikMm <= t.Item1.IzinVerilenOturmaMm)
                    .Select(t => t.Item1.Ad).ToList();
                var asan = p.Temeller
                    .Where(t => t.Item3.Hesaplandi && (t.Item3.SchmertmannMm > t.Item1.IzinVerilenOturmaMm || t.Item3.ElastikMm > t.Item1.IzinVerilenOturmaMm))
                    .Select(t => t.Item1.Ad).ToList();
                // Foundations whose settlement was not computed are listed separately and counted
                // in neither the passing nor the failing group.
                var hesapsiz = p.Temeller.Where(t => !t.Item3.Hesaplandi).Select(t => t.Item1.Ad).ToList();
                var ek = asan.Count == 0 ? string.Empty : F("; aşan temel(ler): {0}", string.Join(", ", asan));
                if (hesapsiz.Count > 0)
                    ek += F("; hesaplanamayan temel(ler): {0}", string.Join(", ", hesapsiz));
                cumleler.Add(F("CPT ile hesaplanan oturma (Schmertmann ve elastik) {0} temelin {1} tanesinde izin verilen değerin altındadır{2}.{3}",
                    p.Temeller.Count.ToString(K), uyan.Count.ToString(K), ek, SondajEki(paketler, p)));
            }
            return string.Join(" ", cumleler);
        }

        /// <summary>
        /// Collects one warning string for every foundation in every package. Each warning is
        /// prefixed with the foundation name and, with several boreholes, the borehole name.
        /// </summary>
        private static string OturmaUyarilari(List<CptHesapPaketi> paketler)
        {
            var uyarilar = new List<string>();
            foreach (var p in paketler)
            {
                foreach (var (t, gerekli, oturma) in p.Temeller)
                {
                    var bas = t.Ad + SondajEki(paketler, p) + ": ";
                    // Coverage below 0.999 is reported with its own message here. Example: Kapsama
                    // 0.85 gives "%85.0".
                    if (oturma.Hesaplandi && oturma.Kapsama < 0.999)
                        uyarilar.Add(bas + F("CPT, temel etki bölgesinin yalnız %{0}'ini kapsıyor; altındaki oturma sayılmadı (hüküm yalnız ölçülen derinlik için).",
                            S(100.0 * oturma.Kapsama, "0.0")));
                    foreach (var u in gerekli.Uyarilar.Concat(oturma.Uyarilar))
                    {
                        // Messages containing "kapsıyor" are skipped because the coverage warning
                        // above already covers them. The exact text "CPT YOK" is also skipped. All
                        // other messages from both results pass through C.
                        if (u.Contains("kapsıyor", StringComparison.Ordinal) || u == "CPT YOK") continue;
                        uyarilar.Add(bas + C(u));
                    }
                }
            }
            // Identical warnings are joined once, separated by " · ". With no warnings the result
            // is empty, so the token disappears from the text.
            return uyarilar.Count == 0 ? string.Empty : C("Uyarılar") + ": " + string.Join(" · ", uyarilar.Distinct());
        }

        /// <summary>Sıvılaşma özet tablosunun (ad, değer) satırları.</summary>
        public static List<(string Ad, string Deger)> OzetSatirlari(CptProjeModeli m, CptHesapPaketi p)
        {
            // A package without liquefaction results yields an empty list. The summary pairs the
            // model's input settings (PGA, Mw, thresholds) with the package's computed results
            // (MSF, minimum FS, thicknesses, settlement, LPI).
            var liste = new List<(string Ad, string Deger)>();
            var sl = p.Sivilasma;
            if (sl == null) return liste;
            var ayar = m.Sivilasma;
            var so = Sondaj(m, p);
            liste.Add((C("CPT sondajı"), p.SondajAdi));
            liste.Add((C("Veri kaynağı"), Kaynak(so)));
            liste.Add((C("Yöntem"), YontemAdi(sl.Yontem)));
            liste.Add(("PGA (g)", S(ayar.PgaG)));
            liste.Add(("Mw", S(ayar.Mw, "0.0")));
            liste.Add(("MSF", S(sl.Msf, "0.000")));
            liste.Add((C("Yeraltı su seviyesi"), Yass(m, so)));
            liste.Add((C("Ic eşiği (kil benzeri)"), S(ayar.IcEsigi)));
            liste.Add((C("Gerekli FS"), S(ayar.GerekliFs)));
            liste.Add((C("En küçük FS (derinlik)"), S(sl.FsMin) + " (" + S(sl.FsMinDerinlik) + " m)"));
            liste.Add((C("Sıvılaşan kalınlık, FS < 1 (m)"), S(sl.SivilasanKalinlik)));
            liste.Add((C("FS < gerekli FS kalınlığı (m)"), S(sl.GerekliAltiKalinlik)));
            liste.Add((C("Sıvılaşma sonrası oturma, Zhang vd. 2002 (mm)"), S(sl.ToplamOturmaMm, "0.0")));
            liste.Add(("LPI", S(sl.Lpi)));
            liste.Add((C("LPI risk sınıfı"), C(sl.LpiRiski)));
            return liste;
        }

        /// <summary>Listeyi eşit aralıklarla en çok <paramref name="enCok"/> elemana indirir.</summary>
        public static List<T> Seyrelt<T>(IReadOnlyList<T> liste, int enCok = 40)
        {
            // Short lists are copied unchanged. Longer ones keep enCok items spread evenly, always
            // keeping the first and the last.
            if (liste.Count <= enCok) return liste.ToList();
            // Example: 100 items with enCok 40 give a step of 99/39 ≈ 2.54. The kept indices are
            // then 0, 3, 5, … and 99, the last one at round(39·2.54) = 99.
            double adim = (double)(liste.Count - 1) / (enCok - 1);
            var sonuc = new List<T>();
            for (int i = 0; i < enCok; i++)
                sonuc.Add(liste[(int)Math.Round(i * adim)]);
            return sonuc;
        }

        /// <summary>
        /// One table row: maps each row token to its formatted value with ordinal keys. A repeated
        /// key keeps the last value.
        /// </summary>
        private static Dictionary<string, string> Satir(params (string Anahtar, string Deger)[] hucreler)
        {
            var satir = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var (anahtar, deger) in hucreler) satir[anahtar] = deger;
            return satir;
        }

        /// <summary>
        /// Produces up to 40 thinned liquefaction rows. The measured qc is looked up by depth
        /// because the result rows do not carry it.
        /// </summary>
        private static List<Dictionary<string, string>> SivilasmaSatirlari(CptHesapPaketi p)
        {
            var sl = p.Sivilasma;
            if (sl == null) return new List<Dictionary<string, string>>();
            var zQc = new Dictionary<double, double?>();
            foreach (var o in p.Orneklenmis?.Okumalar ?? new List<CptOkuma>())
                zQc.TryAdd(Math.Round(o.Z, 4), o.QcMPa);
            return Seyrelt(sl.Satirlar, 40).Select(r => Satir(
                ("|*cptsl_z|", S(r.Z)),
                ("|*cptsl_qc|", S(zQc.TryGetValue(Math.Round(r.Z, 4), out var qc) ? qc : null)),
                ("|*cptsl_ic|", S(r.Ic)),
                ("|*cptsl_csr|", S(r.Csr, "0.000")),
                ("|*cptsl_crr|", S(r.Crr, "0.000")),
                ("|*cptsl_fs|", S(r.Fs)),
                ("|*cptsl_ev|", S(r.EvYuzde)),
                ("|*cptsl_s|", S(r.OturmaMm)))).ToList();
        }

        /// <summary>
        /// Turns each (label, value) summary pair into a two-cell row for the summary table
        /// template.
        /// </summary>
        private static List<Dictionary<string, string>> OzetTabloSatirlari(CptProjeModeli m, CptHesapPaketi p)
            => OzetSatirlari(m, p).Select(x => Satir(("|*cptso_ad|", x.Ad), ("|*cptso_deger|", x.Deger))).ToList();

        /// <summary>
        /// Item1 is the foundation definition. Kφ and GS are repeated on every row from the model's
        /// shared settings.
        /// </summary>
        private static List<Dictionary<string, string>> TemelGeometriSatirlari(CptProjeModeli m, CptHesapPaketi p)
            => p.Temeller.Select(t => Satir(
                ("|*cpttg_ad|", t.Item1.Ad),
                ("|*cpttg_b|", S(t.Item1.B)),
                ("|*cpttg_l|", S(t.Item1.L)),
                ("|*cpttg_df|", S(t.Item1.Df)),
                ("|*cpttg_q|", S(t.Item1.QBrutKPa, "0")),
                ("|*cpttg_kphi|", S(m.Temel.KPhi)),
                ("|*cpttg_gs|", S(m.Temel.TasimaGs, "0.0")))).ToList();

        /// <summary>
        /// Computes the same qult and qizin as TasimaHukmu, row by row. A missing qc average makes
        /// both values null, shown as "—", and the verdict reads "no CPT reading".
        /// </summary>
        private static List<Dictionary<string, string>> TasimaSonucSatirlari(CptProjeModeli m, CptHesapPaketi p)
        {
            var satirlar = new List<Dictionary<string, string>>();
            foreach (var (t, gerekli, _) in p.Temeller)
            {
                var qcOrt = QcOrtalama(p, t, m.Temel);
                // Example: qc,ort 4 MPa with KPhi 0.25 gives qult = 1000 kPa. With GS 2.5, qizin
                // is 400 kPa.
                double? qult = qcOrt.HasValue ? 1000.0 * m.Temel.KPhi * qcOrt.Value : null;
                double? qizin = qult.HasValue ? qult.Value / Math.Max(1e-9, m.Temel.TasimaGs) : null;
                var sonuc = qizin.HasValue
                    ? (t.QBrutKPa <= qizin.Value ? C("Yeterli") : C("Yetersiz"))
                    : C("CPT okuması yok");
                satirlar.Add(Satir(
                    ("|*cpttr_ad|", t.Ad),
                    ("|*cpttr_qcort|", S(qcOrt)),
                    ("|*cpttr_qult|", S(qult, "0")),
                    ("|*cpttr_qizin|", S(qizin, "0")),
                    ("|*cpttr_q|", S(t.QBrutKPa, "0")),
                    ("|*cpttr_qcger|", S(gerekli.QcTasimaMPa)),
                    ("|*cpttr_sonuc|", sonuc)));
            }
            return satirlar;
        }

        /// <summary>
        /// Item2 supplies C1, C2 and the peak Iz, and Item3 supplies the settlements and coverage.
        /// Values that need a computed result show "—" when Hesaplandi is false. The verdict cell
        /// always joins both verdict texts.
        /// </summary>
        private static List<Dictionary<string, string>> OturmaSatirlari(CptProjeModeli m, CptHesapPaketi p)
            => p.Temeller.Select(t => Satir(
                ("|*cptot_ad|", t.Item1.Ad),
                ("|*cptot_c1|", S(t.Item2.C1, "0.000")),
                ("|*cptot_c2|", S(t.Item2.C2, "0.000")),
                ("|*cptot_iz|", S(t.Item2.IzTepe, "0.000")),
                ("|*cptot_alfa|", S(m.Temel.Alpha, "0.0")),
                ("|*cptot_s1|", t.Item3.Hesaplandi ? S(t.Item3.SchmertmannMm, "0.0") : "—"),
                ("|*cptot_s2|", t.Item3.Hesaplandi ? S(t.Item3.ElastikMm, "0.0") : "—"),
                ("|*cptot_sizin|", S(t.Item1.IzinVerilenOturmaMm, "0")),
                ("|*cptot_kapsama|", t.Item3.Hesaplandi ? S(100.0 * t.Item3.Kapsama, "0.0") : "—"),
                ("|*cptot_hukum|", C(t.Item3.SchmertmannHukmu) + " / " + C(t.Item3.ElastikHukmu)))).ToList();

        /// <summary>Docx içindeki CPT tablolarını, şekillerini ve metin alanlarını
        /// doldurur; not varsa not metnini, hata varsa hata metnini döner.</summary>
        public static string Uygula(string docxYolu, ProjectData project)
        {
            // Any exception is caught and returned as a message. No exception escapes, and the
            // caller tells success from notes by the returned text.
            try
            {
                // The archive is open in update mode for the whole method, and entries are
                // replaced by the Yaz calls at the end. An early return leaves it as it was.
                using var zip = ZipFile.Open(docxYolu, ZipArchiveMode.Update);
                var girdi = zip.GetEntry("word/document.xml");
                if (girdi == null) return string.Empty;

                XDocument doc;
                using (var s = girdi.Open()) doc = XDocument.Load(s, LoadOptions.PreserveWhitespace);
                var govde = doc.Root?.Element(W + "body");
                if (govde == null) return string.Empty;
                // A document with no "|cpt" text in any w:t is left untouched, without reading the
                // model.
                if (!govde.Descendants(W + "t").Any(t => t.Value.Contains("|cpt", StringComparison.Ordinal))) return string.Empty;

                var m = Model(project);
                var paketler = Paketler(project);
                var notlar = new List<string>();

                // With no model or no packages, every block gets a null group list, and Blok then
                // removes its anchor, caption and table.
                var verisiz = m == null || paketler.Count == 0;

                // Liquefaction summary and table blocks get one group per package that has
                // liquefaction rows. Borehole labels are added only when there is more than one
                // package.
                Blok(govde, "|cptblk_sl_ozet|", verisiz ? null
                    : paketler.Where(p => p.Sivilasma?.Satirlar?.Count > 0)
                        .Select(p => (p.SondajAdi, OzetTabloSatirlari(m!, p))).ToList(), paketler.Count > 1);
                Blok(govde, "|cptblk_sl_tablo|", verisiz ? null
                    : paketler.Where(p => p.Sivilasma?.Satirlar?.Count > 0)
                        .Select(p => (p.SondajAdi, SivilasmaSatirlari(p))).ToList(), paketler.Count > 1);
                // Foundation geometry comes only from the first package and never gets a borehole
                // label. paketler[0] is safe here because verisiz is false.
                Blok(govde, "|cptblk_tg_geo|", verisiz || paketler[0].Temeller.Count == 0 ? null
                    : new List<(string, List<Dictionary<string, string>>)> { (string.Empty, TemelGeometriSatirlari(m!, paketler[0])) }, false);
                Blok(govde, "|cptblk_tg_sonuc|", verisiz ? null
                    : paketler.Where(p => p.Temeller.Count > 0).Select(p => (p.SondajAdi, TasimaSonucSatirlari(m!, p))).ToList(), paketler.Count > 1);
                Blok(govde, "|cptblk_ot_tablo|", verisiz ? null
                    : paketler.Where(p => p.Temeller.Count > 0).Select(p => (p.SondajAdi, OturmaSatirlari(m!, p))).ToList(), paketler.Count > 1);

                var medya = new List<(string Ad, byte[] Png, string Rid)>();
                var rels = RelsOku(zip);
                // Finds the highest numeric "rId" id already in the relationships, so new figure
                // ids do not collide with it. Non-numeric or missing ids count as 0. Example: rId1
                // to rId7 give 7, so the first figure gets rId8.
                var sonRid = rels.Root!.Elements().Select(x => (string?)x.Attribute("Id")).Select(x =>
                {
                    if (x != null && x.StartsWith("rId", StringComparison.Ordinal)
                        && int.TryParse(x.Substring(3), out var n)) return n;
                    return 0;
                }).DefaultIfEmpty(0).Max();
                int sekilNo = 0;

                // Each figure is tagged as settlement or not. Liquefaction figures go to one
                // anchor and settlement figures to the other. sonRid and sekilNo are passed by
                // reference so that numbering continues across both calls.
                var sekiller = verisiz ? new List<(CptHesapPaketi, string, byte[], bool)>() : Sekiller(paketler, notlar);
                Sekil(govde, "|cpt_sl_sekiller|", sekiller.Where(x => !x.Item4).ToList(), paketler.Count > 1, rels, ref sonRid, ref sekilNo, medya);
                Sekil(govde, "|cpt_ot_sekiller|", sekiller.Where(x => x.Item4).ToList(), paketler.Count > 1, rels, ref sonRid, ref sekilNo, medya);

                var values = new Dictionary<string, string>(StringComparer.Ordinal);
                TokenlariEkle(values, project);
                // Only text nodes containing "|cpt" are rewritten. Known tokens get their value,
                // unknown tokens starting with "|cpt" become empty, and any other pipe-delimited
                // text is left as is.
                foreach (var t in govde.Descendants(W + "t").ToList())
                {
                    if (!t.Value.Contains("|cpt", StringComparison.Ordinal)) continue;
                    t.Value = Token.Replace(t.Value, mt => values.TryGetValue(mt.Value, out var deger)
                        ? deger : mt.Value.StartsWith("|cpt", StringComparison.Ordinal) ? string.Empty : mt.Value);
                }

                // önce medya, sonra ilişkiler ve belge xml'i yazılır
                foreach (var md in medya)
                {
                    // An existing media entry with the same name is deleted before writing,
                    // because CreateEntry would otherwise add a second entry with that name.
                    zip.GetEntry("word/media/" + md.Ad)?.Delete();
                    using var o = zip.CreateEntry("word/media/" + md.Ad, CompressionLevel.Optimal).Open();
                    o.Write(md.Png, 0, md.Png.Length);
                }
                // Relationships and content types are rewritten only when figures were placed.
                // Otherwise those entries stay byte for byte as they were.
                if (medya.Count > 0)
                {
                    Yaz(zip, "word/_rels/document.xml.rels", rels.Declaration + rels.ToString(SaveOptions.DisableFormatting));
                    var ct = zip.GetEntry("[Content_Types].xml");
                    if (ct != null)
                    {
                        string icerik;
                        using (var rd = new StreamReader(ct.Open(), Encoding.UTF8)) icerik = rd.ReadToEnd();
                        // The png default content type is added only if the file does not already
                        // declare one for that extension.
                        if (!icerik.Contains("Extension=\"png\"", StringComparison.OrdinalIgnoreCase))
                            Yaz(zip, "[Content_Types].xml", icerik.Replace("</Types>", "<Default Extension=\"png\" ContentType=\"image/png\"/></Types>"));
                    }
                }

                // A document without a declaration makes this concatenation start with "<", and
                // Yaz then adds a declaration itself.
                Yaz(zip, "word/document.xml", doc.Declaration + doc.ToString(SaveOptions.DisableFormatting));
                // Notes come only from figure generation. An empty string means success with
                // nothing to report.
                return notlar.Count == 0 ? string.Empty : "CPT bölümleri notu: " + string.Join(" · ", notlar);
            }
            catch (Exception ex) { return "CPT bölümleri işlenemedi: " + ex.Message; }
        }

        // ---- bölüm blokları ----
        private static string Metin(XElement e) => string.Concat(e.Descendants(W + "t").Select(t => t.Value));

        /// <summary>
        /// Only top-level body paragraphs are searched, and their text is joined across runs. An
        /// anchor token split over several runs is still found here, even though Token.Replace
        /// would not match it.
        /// </summary>
        private static XElement? CapaBul(XElement body, string token)
            => body.Elements(W + "p").FirstOrDefault(p => Metin(p).Contains(token, StringComparison.Ordinal));

        /// <summary>
        /// A caption paragraph is recognized by one of three paragraph style ids, taken exactly as
        /// they stand.
        /// </summary>
        private static bool YaziMi(XElement e) => e.Name == W + "p"
            && (string?)e.Element(W + "pPr")?.Element(W + "pStyle")?.Attribute(W + "val") is ("ResimYazs" or "Caption" or "ResimYazis");

        /// <summary>
        /// Expects the anchor paragraph to be followed directly by a caption paragraph and then a
        /// table. The table must hold a template row whose text contains "|*cpt". The anchor,
        /// caption and table are used only as templates and are removed in every path.
        /// </summary>
        private static void Blok(XElement body, string token, List<(string Ad, List<Dictionary<string, string>> Veri)>? gruplar, bool sondajEtiketi)
        {
            var cap = CapaBul(body, token);
            if (cap == null) return;
            var yazi = cap.ElementsAfterSelf().FirstOrDefault();
            var tbl = yazi?.ElementsAfterSelf().FirstOrDefault();
            // If the layout does not match, only the anchor is removed, and the neighbouring
            // elements stay in place.
            if (yazi == null || !YaziMi(yazi) || tbl == null || tbl.Name != W + "tbl")
            { cap.Remove(); return; }

            var ornek = tbl.Elements(W + "tr").FirstOrDefault(tr => Metin(tr).Contains("|*cpt", StringComparison.Ordinal));
            var dolu = gruplar?.Where(g => g.Veri.Count > 0).ToList();
            // When there is no data, or the table has no template row, the anchor, caption and
            // table are all removed, so the section shows no empty table.
            if (dolu == null || dolu.Count == 0 || ornek == null) { cap.Remove(); yazi.Remove(); tbl.Remove(); return; }

            var son = cap;
            var ilk = true;
            foreach (var (gAd, veri) in dolu)
            {
                // Groups after the first one are separated by an empty paragraph. son tracks the
                // last inserted element so that output keeps the group order.
                if (!ilk) { var bos = new XElement(W + "p"); son.AddAfterSelf(bos); son = bos; }
                ilk = false;
                if (sondajEtiketi && gAd.Length > 0)
                {
                    // The label is a copy of the anchor with its formatting. Only text nodes
                    // containing the whole token are replaced by "CPT borehole: name", and the
                    // other runs keep their text.
                    var et = new XElement(cap);
                    foreach (var t in et.Descendants(W + "t"))
                        t.Value = t.Value.Contains(token, StringComparison.Ordinal) ? F("CPT sondajı: {0}", gAd) : t.Value;
                    son.AddAfterSelf(et);
                    son = et;
                }
                var ny = new XElement(yazi);
                son.AddAfterSelf(ny);
                son = ny;
                var nt = new XElement(tbl);
                // The template row is found again in the copied table, because the original row
                // belongs to the original table. Each data row is cloned from it and inserted
                // before it, which keeps the data order. The template row is then removed.
                var ornekSatir = nt.Elements(W + "tr").First(tr => Metin(tr).Contains("|*cpt", StringComparison.Ordinal));
                foreach (var satirVerisi in veri)
                {
                    var sat = new XElement(ornekSatir);
                    foreach (var t in sat.Descendants(W + "t"))
                        t.Value = Token.Replace(t.Value, mt => satirVerisi.TryGetValue(mt.Value, out var sonuc) ? sonuc : mt.Value);
                    ornekSatir.AddBeforeSelf(sat);
                }
                ornekSatir.Remove();
                son.AddAfterSelf(nt);
                son = nt;
            }
            // Removing the originals last keeps son valid while the copies are inserted after the
            // anchor.
            cap.Remove(); yazi.Remove(); tbl.Remove();
        }

        // ---- şekil paragrafları ----
        private static List<(CptHesapPaketi, string, byte[], bool)> Sekiller(List<CptHesapPaketi> paketler, List<string> notlar)
        {
            // Returns (package, file name, PNG bytes, is-settlement) tuples. Failures only add
            // notes, so the document is still written without figures.
            var liste = new List<(CptHesapPaketi, string, byte[], bool)>();
            var uret = SekilUretici;
            // With no generator assigned, no figures are produced and a note explains why.
            if (uret == null) { notlar.Add(C("CPT şekilleri üretilemedi; CPT bölümleri şekilsiz yazıldı")); return liste; }
            foreach (var p in paketler)
            {
                IReadOnlyList<(string Dosya, byte[] Png)> s;
                // A throwing generator skips only that borehole and records its message in the
                // notes.
                try { s = uret(p); }
                catch (Exception ex) { notlar.Add(p.SondajAdi + ": " + C("şekiller üretilemedi") + " (" + ex.Message + ")"); continue; }
                foreach (var (dosya, png) in s)
                {
                    // Null images and images of 16 bytes or less are skipped.
                    if (png == null || png.Length <= 16) continue;
                    var ad = dosya ?? string.Empty;
                    // File names containing "kabul" or "Baldi", in any case, are left out of the
                    // report.
                    if (ad.Contains("kabul", StringComparison.OrdinalIgnoreCase)
                        || ad.Contains("Baldi", StringComparison.OrdinalIgnoreCase)) continue;
                    // The group is chosen only from the file name: "Iz" is matched
                    // case-sensitively, while "Schmertmann" and "temel" are matched in any case.
                    // Everything else goes to the liquefaction figures.
                    bool oturma = ad.Contains("Iz", StringComparison.Ordinal)
                               || ad.Contains("Schmertmann", StringComparison.OrdinalIgnoreCase)
                               || ad.Contains("temel", StringComparison.OrdinalIgnoreCase);
                    liste.Add((p, ad, png, oturma));
                }
            }
            return liste;
        }

        /// <summary>
        /// With no anchor, nothing is registered, so unplaced figures never reach medya and their
        /// PNGs are never written.
        /// </summary>
        private static void Sekil(XElement body, string token, List<(CptHesapPaketi P, string Dosya, byte[] Png, bool Oturma)> sekiller,
            bool sondajEtiketi, XDocument rels, ref int sonRid, ref int sekilNo, List<(string Ad, byte[] Png, string Rid)> medya)
        {
            var cap = CapaBul(body, token);
            if (cap == null) return;
            var son = cap;
            foreach (var (p, dosya, png, _) in sekiller)
            {
                sekilNo++;
                // The counters are shared through ref, so ids and file names stay unique across
                // both figure anchors. Example: with sonRid 7, the first figure is rId8 and
                // cptsekil1.png.
                var rid = "rId" + (++sonRid);
                var ad = "cptsekil" + sekilNo + ".png";
                medya.Add((ad, png, rid));
                rels.Root!.Add(new XElement(PR + "Relationship",
                    new XAttribute("Id", rid), new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image"),
                    new XAttribute("Target", "media/" + ad)));
                // Every figure is 15.5 cm wide before the height limit in ResimParagrafi. Its
                // drawing id is 41000 plus the figure number, so ids also differ between figures.
                var resim = ResimParagrafi(rid, png, 15.5, 41000 + sekilNo);
                son.AddAfterSelf(resim);
                son = resim;
                // çoklu sondajda şekil yazısına sondaj adı eklenir
                var yazi = sondajEtiketi ? dosya + " — " + p.SondajAdi : dosya;
                // The caption uses the same style id that YaziMi accepts, with the fixed prefix
                // "Şekil 99 " followed by the file name and, with several boreholes, the borehole
                // name.
                var et = new XElement(W + "p",
                    new XElement(W + "pPr", new XElement(W + "pStyle", new XAttribute(W + "val", "ResimYazs")), new XElement(W + "jc", new XAttribute(W + "val", "center"))),
                    new XElement(W + "r", new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), "Şekil 99 " + yazi)));
                son.AddAfterSelf(et);
                son = et;
            }
            // The anchor is removed after all figures were added after it, so the figures take its
            // place.
            cap.Remove();
        }

        /// <summary>PNG başlığından tuval boyutu; okunamazsa 1600x1000 varsayılır.</summary>
        public static (int Genislik, int Yukseklik) PngBoyut(byte[] b)
        {
            // Checks the first four bytes of the PNG signature, then reads width and height as
            // big-endian integers from bytes 16 to 23. Those bytes hold the size in the IHDR
            // chunk, which comes first in a valid PNG file.
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 0x50 && b[2] == 0x4E && b[3] == 0x47)
            {
                int g = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], y = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                if (g > 0 && y > 0) return (g, y);
            }
            // Bad, short or non-positive headers fall back to 1600×1000, which keeps a 1.6:1
            // aspect ratio.
            return (1600, 1000);
        }

        /// <summary>Verilen genişliğe en-boy oranı korunarak ölçeklenen satır içi
        /// resim paragrafı; yükseklik en çok 21 cm.</summary>
        private static XElement ResimParagrafi(string rid, byte[] png, double genislikCm, int id)
        {
            // The width is floored at 1 before dividing, so a zero width cannot divide by zero.
            // Example: 1600×1000 at 15.5 cm gives a height of 9.6875 cm.
            var (gz, yk) = PngBoyut(png);
            double w = genislikCm, h = genislikCm * yk / Math.Max(1, gz);
            // Tall images are scaled down to a height of 21 cm with the same ratio. Example:
            // 1000×2000 at 15.5 cm gives 31 cm, which becomes 10.5×21 cm.
            if (h > 21.0) { w *= 21.0 / h; h = 21.0; }
            // DrawingML sizes are in EMU, at 360000 per centimetre. 15.5 cm gives cx = 5,580,000.
            long cx = (long)Math.Round(w * 360000.0), cy = (long)Math.Round(h * 360000.0);
            return new XElement(W + "p",
                new XElement(W + "pPr", new XElement(W + "keepNext"), new XElement(W + "jc", new XAttribute(W + "val", "center"))),
                new XElement(W + "r", new XElement(W + "drawing", new XElement(WP + "inline",
                    new XAttribute("distT", 0), new XAttribute("distB", 0), new XAttribute("distL", 0), new XAttribute("distR", 0),
                    new XElement(WP + "extent", new XAttribute("cx", cx), new XAttribute("cy", cy)),
                    new XElement(WP + "effectExtent", new XAttribute("l", 0), new XAttribute("t", 0), new XAttribute("r", 0), new XAttribute("b", 0)),
                    new XElement(WP + "docPr", new XAttribute("id", id), new XAttribute("name", "CptSekil" + id)),
                    new XElement(WP + "cNvGraphicFramePr", new XElement(A + "graphicFrameLocks", new XAttribute("noChangeAspect", 1))),
                    new XElement(A + "graphic", new XElement(A + "graphicData", new XAttribute("uri", "http://schemas.openxmlformats.org/drawingml/2006/picture"),
                        new XElement(PIC + "pic",
                            new XElement(PIC + "nvPicPr", new XElement(PIC + "cNvPr", new XAttribute("id", id), new XAttribute("name", "CptSekil" + id)), new XElement(PIC + "cNvPicPr")),
                            new XElement(PIC + "blipFill", new XElement(A + "blip", new XAttribute(R + "embed", rid)), new XElement(A + "stretch", new XElement(A + "fillRect"))),
                            new XElement(PIC + "spPr", new XElement(A + "xfrm", new XElement(A + "off", new XAttribute("x", 0), new XAttribute("y", 0)),
                                new XElement(A + "ext", new XAttribute("cx", cx), new XAttribute("cy", cy))), new XElement(A + "prstGeom", new XAttribute("prst", "rect"), new XElement(A + "avLst"))))))))));
        }

        /// <summary>
        /// Reads the document's relationship part, or starts an empty Relationships document in the
        /// package namespace when the part does not exist.
        /// </summary>
        private static XDocument RelsOku(ZipArchive zip)
        {
            var e = zip.GetEntry("word/_rels/document.xml.rels");
            // The declaration is part of the parsed text, so a later rels.Declaration + ToString
            // keeps it.
            if (e == null) return XDocument.Parse("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>"
                + "<Relationships xmlns=\"" + PR + "\"></Relationships>");
            using var s = e.Open();
            return XDocument.Load(s);
        }

        /// <summary>
        /// Replaces an entry by deleting it and creating it again. The text is written as UTF-8
        /// without a byte-order mark.
        /// </summary>
        private static void Yaz(ZipArchive zip, string ad, string icerik)
        {
            zip.GetEntry(ad)?.Delete();
            using var o = zip.CreateEntry(ad, CompressionLevel.Optimal).Open();
            using var w = new StreamWriter(o, new UTF8Encoding(false));
            // A declaration is added only when the content lacks one. This covers documents whose
            // Declaration was null.
            w.Write(icerik.StartsWith("<?xml", StringComparison.Ordinal) ? icerik : "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + icerik);
        }

        /// <summary>Verilen başlıkları, altındaki her şeyle birlikte (aynı ya da üst
        /// düzeydeki bir sonraki başlığa kadar) belgeden kaldırır.</summary>
        public static int BolumuKaldir(string docxYolu, params string[] basliklar)
        {
            // Unlike Uygula, exceptions here propagate to the caller, and the return value counts
            // the titles that were found and removed.
            using var zip = ZipFile.Open(docxYolu, ZipArchiveMode.Update);
            var girdi = zip.GetEntry("word/document.xml");
            if (girdi == null) return 0;
            XDocument doc;
            using (var s = girdi.Open()) doc = XDocument.Load(s, LoadOptions.PreserveWhitespace);
            var govde = doc.Root?.Element(W + "body");
            if (govde == null) return 0;

            int kaldirilan = 0;
            foreach (var baslik in basliklar)
            {
                // Only top-level heading paragraphs are matched, and only by an exact ordinal
                // comparison with their trimmed joined text. The first match wins for each title.
                var baslikP = govde.Elements(W + "p").FirstOrDefault(p => Duzey(p) < 99 && string.Equals(Metin(p).Trim(), baslik, StringComparison.Ordinal));
                if (baslikP == null) continue;
                int duzey = Duzey(baslikP);
                var kapsam = new List<XElement> { baslikP };
                foreach (var s in baslikP.ElementsAfterSelf())
                {
                    // Removal stops at the next paragraph of the same or a higher level. Example:
                    // a level-3 heading takes everything up to the next level 1, 2 or 3 paragraph,
                    // tables included. Non-heading paragraphs have level 99 and are always taken.
                    if (s.Name == W + "p" && Duzey(s) <= duzey) break;
                    kapsam.Add(s);
                }
                foreach (var x in kapsam) x.Remove();
                kaldirilan++;
            }
            // document.xml is rewritten only when at least one section was removed.
            if (kaldirilan > 0) Yaz(zip, "word/document.xml", doc.Declaration + doc.ToString(SaveOptions.DisableFormatting));
            return kaldirilan;
        }

        /// <summary>
        /// Maps the five heading style ids to levels 1 to 5. Any other style, or no style at all,
        /// gives 99, meaning the paragraph is not a heading.
        /// </summary>
        private static int Duzey(XElement p) => (string?)p.Element(W + "pPr")?.Element(W + "pStyle")?.Attribute(W + "val") switch
        {
            "Balk1" => 1, "Balk2" => 2, "Balk3" => 3, "Balk4" => 4, "Balk5" => 5, _ => 99,
        };

        // ---- bölüm başlığı ----
        /// <summary>Bölümün rapordaki başlığı.</summary>
        public static string Baslik(string bolumId) => bolumId switch
        {
            BolumSivilasma => "CPT ile Sıvılaşma Analizi",
            BolumTasima => "CPT Sonuçlarına Göre Taşıma Gücü Analizi",
            BolumOturma => "CPT ile Oturma Analizi (Schmertmann 1978 / elastik)",
            _ => string.Empty,
        };
    }
}
