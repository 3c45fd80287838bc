/*
 * Holds the editable state of a pile-plan session: the project model, pile and line selections,
 * the imported drawing in metres, snapping settings, undo/redo stacks and the latest analysis
 * results. Each result property's setter stores a stamp built from a normalized snapshot of the
 * current project inputs. EskimeNedenleri compares those stamps with the current project to report
 * which results are stale and why, including results whose upstream results changed. Most editing
 * methods call AnlikGoruntuAl before changing Proje, so GeriAl and Yinele can swap whole project
 * copies. DXF import binds the drawing, checks its unit against existing geometry and proposes a
 * closed boundary.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Proje;
using AlanKaynagi = ZeminIyilestirme.Domain.AlanKaynagi;
using CizimBirimi = ZeminIyilestirme.Plan.CizimBirimi;
using CizimBirimiUzantilari = ZeminIyilestirme.Plan.CizimBirimiUzantilari;
using KazikYakalamaTuru = ZeminIyilestirme.Plan.YakalamaTuru;

namespace KazikTemelleri.Plan;

public sealed class KazikPlanDurumu
{
    /// <summary>
    /// Keys are the result property names, so they serve as result identifiers both in damgalar and
    /// in the dictionaries exposed by SonucDamgalari and loaded by SonucDamgalariniYukle.
    /// </summary>
    private const string YukZarfiAnahtari = nameof(SonYukZarfi);
    private const string RadyeAnahtari = nameof(SonRadye);
    private const string RadyeZarfiAnahtari = nameof(SonRadyeZarfi);
    private const string KinematikAnahtari = nameof(SonKinematik);
    private const string KinematikDagitimAnahtari = nameof(SonKinematikDagitim);
    private const string BetaGKombinasyonAnahtari = nameof(SonBetaGKombinasyon);
    private const string CokluCozumAnahtari = nameof(SonCokluCozum);
    private const string TasarimZarfiAnahtari = nameof(SonTasarimZarfi);

    /// <summary>
    /// Starts as a fresh model assigned straight to the field, so PCarpaniKaynaginiUygula is not
    /// run on it; models swapped in later go through the Proje setter.
    /// </summary>
    private KazikProjeModeli proje = new();
    private KazikTemelleri.Hesap.RadyeKurulumSonucu? sonRadye;
    private KazikTemelleri.Hesap.RadyeZarfSonucu? sonRadyeZarfi;
    private KazikTemelleri.Hesap.ZarfSonucu? sonYukZarfi;
    private KazikTemelleri.Hesap.CokluCozumSonucu? sonCokluCozum;
    private KazikTemelleri.Hesap.CokluKinematikSonucu? sonKinematik;
    private KazikTemelleri.Hesap.TasarimZarfiSonucu? sonTasarimZarfi;
    private KazikTemelleri.Hesap.KinematikDagitimSonucu? sonKinematikDagitim;
    private KazikTemelleri.Hesap.BetaGKombinasyonSonucu? sonBetaGKombinasyon;

    public KazikProjeModeli Proje
    {
        get => proje;
        // Every model assigned here, whether by GeriAl, Yinele or MetindenYukle, has
        // PCarpaniKaynaginiUygula applied before anything reads it.
        private set
        {
            proje = value;
            proje.Ayarlar.PCarpaniKaynaginiUygula();
        }
    }
    public HashSet<int> SeciliKaziklar { get; } = new();
    public HashSet<int> SeciliDogrular { get; } = new();
    public List<string> SonNotlar { get; } = new();
    /// <summary>
    /// Each result setter below works the same way: it stores the value and stamps it against the
    /// current project, and assigning null drops the stamp, so that result can no longer be
    /// reported as stale.
    /// </summary>
    public KazikTemelleri.Hesap.RadyeKurulumSonucu? SonRadye
    {
        get => sonRadye;
        set { sonRadye = value; Damgala(RadyeAnahtari, value); }
    }
    /// <summary>Sınır/kat çekmelerinin tüm kombinasyon yüzeyi; tekil radyenin en yüklüsü ayrı
    /// tutulur, böylece hiçbiri sessizce öbürünün yerine geçmez.</summary>
    public KazikTemelleri.Hesap.RadyeZarfSonucu? SonRadyeZarfi
    {
        get => sonRadyeZarfi;
        set { sonRadyeZarfi = value; Damgala(RadyeZarfiAnahtari, value); }
    }
    public KazikTemelleri.Hesap.ZarfSonucu? SonYukZarfi
    {
        get => sonYukZarfi;
        set { sonYukZarfi = value; Damgala(YukZarfiAnahtari, value); }
    }
    public KazikTemelleri.Hesap.CokluCozumSonucu? SonCokluCozum
    {
        get => sonCokluCozum;
        set { sonCokluCozum = value; Damgala(CokluCozumAnahtari, value); }
    }
    public KazikTemelleri.Hesap.CokluKinematikSonucu? SonKinematik
    {
        get => sonKinematik;
        set { sonKinematik = value; Damgala(KinematikAnahtari, value); }
    }
    public KazikTemelleri.Hesap.TasarimZarfiSonucu? SonTasarimZarfi
    {
        get => sonTasarimZarfi;
        set { sonTasarimZarfi = value; Damgala(TasarimZarfiAnahtari, value); }
    }
    /// <summary>
    /// No stamp is kept for this value, so staleness checks never include it.
    /// </summary>
    public KazikTemelleri.Hesap.ZarfTakimi? SonZarfTakimi { get; set; }
    public KazikTemelleri.Hesap.KinematikDagitimSonucu? SonKinematikDagitim
    {
        get => sonKinematikDagitim;
        set { sonKinematikDagitim = value; Damgala(KinematikDagitimAnahtari, value); }
    }
    public KazikTemelleri.Hesap.BetaGKombinasyonSonucu? SonBetaGKombinasyon
    {
        get => sonBetaGKombinasyon;
        set { sonBetaGKombinasyon = value; Damgala(BetaGKombinasyonAnahtari, value); }
    }

    public bool AnalizKostu { get; set; }

    /// <summary>
    /// True when either the single raft result or the raft envelope has been computed.
    /// </summary>
    public bool RadyeCozuldu => SonRadye is { Hesaplandi: true } || SonRadyeZarfi is { Hesaplandi: true };
    public bool CokluCozuldu => SonCokluCozum is { Hesaplandi: true };

    /// <summary>
    /// Holds one stamp per result key, and only for results that are currently non-null.
    /// </summary>
    private readonly Dictionary<string, BelgeDamgasi> damgalar = new(StringComparer.Ordinal);

    /// <summary>
    /// Visiting order for EskimeNedenleri: a dependent can report "upstream stale" only if its
    /// upstream was checked earlier in the same pass, so upstream keys must come before their
    /// dependents.
    /// </summary>
    private static readonly string[] sonucSirasi =
        [YukZarfiAnahtari, RadyeAnahtari, RadyeZarfiAnahtari, KinematikAnahtari, KinematikDagitimAnahtari,
         BetaGKombinasyonAnahtari, CokluCozumAnahtari, TasarimZarfiAnahtari];

    /// <summary>
    /// Girdi is the normalized input subset at stamp time, or null when only a loaded summary is
    /// known. Kume names that subset, Ozet is the summary string compared later, and UstDamgalar
    /// maps upstream result keys to the summaries they had when this stamp was made.
    /// </summary>
    private sealed class BelgeDamgasi
    {
        public System.Text.Json.Nodes.JsonObject? Girdi;
        public KazikSonucKumesi Kume;
        public string Ozet = string.Empty;
        public readonly Dictionary<string, string> UstDamgalar = new(StringComparer.Ordinal);
    }

    private void Damgala(string ad, object? deger)
    {
        if (deger is null)
        {
            damgalar.Remove(ad);
            return;
        }
        // When the single raft being stored is the same object as the envelope's most loaded case,
        // KumeTuru is told so and can pick the input subset for that case.
        var enYukluMu = ad == RadyeAnahtari
            && sonRadyeZarfi?.EnYuklu is { } enYuklu
            && ReferenceEquals(enYuklu, deger);
        // The stamp reflects Proje at the moment of assignment, so a result should be assigned
        // before the project is edited further; otherwise it is stamped with inputs it was not
        // computed from.
        damgalar[ad] = DamgaKur(ad, KazikGirdiDamgasi.KumeTuru(ad, Proje, enYukluMu), KazikGirdiDamgasi.Normal(Proje));
    }

    /// <summary>
    /// An upstream summary is recorded only if that upstream's stamp still matches the current
    /// inputs. An upstream that is already stale is left out, so the dependent never reports a
    /// later recomputation of it.
    /// </summary>
    private BelgeDamgasi DamgaKur(string ad, KazikSonucKumesi kume, System.Text.Json.Nodes.JsonObject normal)
    {
        var girdi = KazikGirdiDamgasi.Kume(normal, kume);
        var damga = new BelgeDamgasi { Kume = kume, Girdi = girdi, Ozet = KazikGirdiDamgasi.Ozet(girdi) };
        foreach (var ustAd in KazikGirdiDamgasi.UstAkis(ad))
        {
            if (damgalar.TryGetValue(ustAd, out var ust)
                && KazikGirdiDamgasi.Ozet(KazikGirdiDamgasi.Kume(normal, ust.Kume)) == ust.Ozet)
                damga.UstDamgalar[ustAd] = ust.Ozet;
        }
        return damga;
    }

    /// <summary>
    /// Sorted by key in ordinal order, not in sonucSirasi order.
    /// </summary>
    public IReadOnlyList<string> EskimisSonuclar() => EskimeNedenleri().Keys
        .OrderBy(ad => ad, StringComparer.Ordinal).ToList();

    public IReadOnlyDictionary<string, IReadOnlyList<string>> EskimeNedenleri()
    {
        var neden = new Dictionary<string, IReadOnlyList<string>>(StringComparer.Ordinal);
        // With no stamps there is nothing to compare, and the normalized project is not even
        // built.
        if (damgalar.Count == 0) return neden;
        var normal = KazikGirdiDamgasi.Normal(Proje);
        // Caches the input subset per Kume so that each subset is extracted from the normalized
        // project once per call.
        var parcaKume = new Dictionary<KazikSonucKumesi, System.Text.Json.Nodes.JsonObject>();
        // Known keys come first in their fixed order, followed by any other stamped keys. ToList
        // fixes the key list before the loop, because the loop can also replace entries in
        // damgalar.
        foreach (var ad in sonucSirasi.Concat(damgalar.Keys.Except(sonucSirasi)).ToList())
        {
            if (!damgalar.TryGetValue(ad, out var stamp)) continue;
            if (!parcaKume.TryGetValue(stamp.Kume, out var girdi))
                parcaKume[stamp.Kume] = girdi = KazikGirdiDamgasi.Kume(normal, stamp.Kume);
            // A stamp in the older summary format is rebuilt from the current inputs and
            // contributes no reason, so it counts as current from then on.
            if (!KazikGirdiDamgasi.YeniBicim(stamp.Ozet))
            {
                damgalar[ad] = DamgaKur(ad, stamp.Kume, normal);
                continue;
            }
            var liste = new List<string>();
            // When the summaries differ, field-level differences are listed if the stamped inputs
            // are known. If they are unknown, or the diff finds nothing, a single generic reason
            // is used instead.
            if (KazikGirdiDamgasi.Ozet(girdi) != stamp.Ozet)
            {
                var farklar = stamp.Girdi is null
                    ? Array.Empty<string>()
                    : KazikGirdiDamgasi.Farklar(stamp.Girdi, girdi);
                liste.AddRange(farklar.Count > 0 ? farklar : [OrtakDil.K("Sonucun girdileri değişti.")]);
            }
            // For each upstream recorded at stamp time that still exists: if it was found stale
            // earlier in this pass, that is the reason; otherwise a changed summary means it was
            // recomputed after this result.
            foreach (var (ustAd, ustDamga) in stamp.UstDamgalar)
            {
                if (!damgalar.TryGetValue(ustAd, out var ustKayit)) continue;
                if (neden.ContainsKey(ustAd))
                    liste.Add(OrtakDil.K("Dayandığı {0} sonucu eskimiş.", KazikGirdiDamgasi.SonucAdi(ustAd)));
                else if (ustKayit.Ozet != ustDamga)
                    liste.Add(OrtakDil.K("Dayandığı {0} sonucu yeniden hesaplandı.", KazikGirdiDamgasi.SonucAdi(ustAd)));
            }
            if (liste.Count > 0) neden[ad] = liste;
        }
        return neden;
    }

    /// <summary>
    /// Key-to-summary pairs only; these are the values SonucDamgalariniYukle accepts back.
    /// </summary>
    public IReadOnlyDictionary<string, string> SonucDamgalari =>
        damgalar.ToDictionary(d => d.Key, d => d.Value.Ozet, StringComparer.Ordinal);

    /// <summary>
    /// Only keys that already have a stamp are touched, so results must be assigned before saved
    /// stamps are loaded. Saved keys with no current result are ignored.
    /// </summary>
    public void SonucDamgalariniYukle(IReadOnlyDictionary<string, string> kayitli)
    {
        ArgumentNullException.ThrowIfNull(kayitli);
        System.Text.Json.Nodes.JsonObject? normal = null;
        foreach (var (ad, kayitliOzet) in kayitli)
        {
            if (!damgalar.TryGetValue(ad, out var mevcut)) continue;
            // Built lazily and at most once, and only if some saved key matches an existing stamp.
            normal ??= KazikGirdiDamgasi.Normal(Proje);
            // An older-format saved summary is discarded, and the stamp is rebuilt from the
            // current inputs.
            if (!KazikGirdiDamgasi.YeniBicim(kayitliOzet)) { damgalar[ad] = DamgaKur(ad, mevcut.Kume, normal); continue; }
            if (kayitliOzet != mevcut.Ozet) { mevcut.Ozet = kayitliOzet; mevcut.Girdi = null; } // kayıtlı girdi bilinmiyor; ayrıntılı fark gösterilemez
        }
    }

    public bool SonucEskimis => EskimisSonuclar().Count > 0;
    /// <summary>
    /// Corner list of the usable area; it is empty when there is no area or when the offset polygon
    /// is invalid.
    /// </summary>
    public List<Nk> KullanilabilirAlan { get; private set; } = new();

    public CizimOkumaSonucu? HamCizim { get; private set; }
    public List<Dogru> CizimDogrulari { get; private set; } = new();
    /// <summary>
    /// Same list instance as CizimDogrulari, not a copy.
    /// </summary>
    public List<Dogru> Altlik => CizimDogrulari;

    public bool IzgarayaYakala { get; set; } = true;
    /// <summary>
    /// Grid step in metres; Yakala skips grid snapping when it is at or below 1e-9.
    /// </summary>
    public double YakalamaAdimiM { get; set; } = 0.05;

    public bool CizgiUcunaYakala { get; set; } = true;
    public double ZincirToleransiM { get; set; } = 0.05;
    public bool OrtoKilidi { get; set; } = true;
    public SerbestCizim AlanCizimi { get; } = new();
    public SerbestCizim Cizim => AlanCizimi;

    public event Action? ProjeNesnesiDegisti;

    /// <summary>
    /// Upper bound on the undo stack; when it is exceeded, AnlikGoruntuAl drops the oldest copy.
    /// </summary>
    private const int EnFazlaGeriAlma = 100;
    private readonly List<KazikProjeModeli> geriAlYigini = new();
    private readonly List<KazikProjeModeli> yineleYigini = new();
    public bool GeriAlinabilir => geriAlYigini.Count > 0;
    public bool Yinelenebilir => yineleYigini.Count > 0;

    /// <summary>
    /// Pushes a copy of the current project and clears redo, so any new edit discards the redo
    /// history. Only Proje is captured: selections, the drawing and results are not.
    /// </summary>
    public void AnlikGoruntuAl()
    {
        geriAlYigini.Add(Proje.Kopyala());
        if (geriAlYigini.Count > EnFazlaGeriAlma) geriAlYigini.RemoveAt(0);
        yineleYigini.Clear();
    }

    /// <summary>
    /// The current project is copied to the redo stack, and the stored undo copy itself becomes
    /// Proje. Then the pile selection is cleared, because numbers may not match, the usable area is
    /// recomputed and listeners are notified.
    /// </summary>
    public void GeriAl()
    {
        if (geriAlYigini.Count == 0) return;
        yineleYigini.Add(Proje.Kopyala());
        Proje = geriAlYigini[^1];
        geriAlYigini.RemoveAt(geriAlYigini.Count - 1);
        SeciliKaziklar.Clear();
        KullanilabilirAlaniTazele();
        ProjeNesnesiDegisti?.Invoke();
    }

    /// <summary>
    /// Mirror of GeriAl, moving copies from the redo stack back to the undo stack.
    /// </summary>
    public void Yinele()
    {
        if (yineleYigini.Count == 0) return;
        geriAlYigini.Add(Proje.Kopyala());
        Proje = yineleYigini[^1];
        yineleYigini.RemoveAt(yineleYigini.Count - 1);
        SeciliKaziklar.Clear();
        KullanilabilirAlaniTazele();
        ProjeNesnesiDegisti?.Invoke();
    }

    /// <summary>
    /// Recomputes the usable area from the current area; an invalid or missing offset gives an
    /// empty list.
    /// </summary>
    public void KullanilabilirAlaniTazele()
    {
        var ofset = Proje.Alan.Var ? Proje.Alan.KullanilabilirAlan() : null;
        KullanilabilirAlan = ofset is { Gecerli: true } ? ofset.Koseler : new List<Nk>();
    }

    /// <summary>
    /// Existing piles are passed to the generator and the pile list is replaced with its output.
    /// The usable area and notes are taken from the same result.
    /// </summary>
    public void YerlesimUret()
    {
        AnlikGoruntuAl();
        var sonucY = KazikYerlesim.Uret(Proje.Kural, Proje.Alan, Proje.Kaziklar);
        Proje.Kaziklar = sonucY.Kaziklar;
        SeciliKaziklar.Clear();
        KullanilabilirAlan = sonucY.KullanilabilirAlan;
        SonNotlar.Clear();
        SonNotlar.AddRange(sonucY.Notlar);
    }

    /// <summary>
    /// The placement check runs before the snapshot, so a rejected move leaves the undo history
    /// unchanged and puts the reason at the front of the notes.
    /// </summary>
    public bool KazikTasi(int no, double xM, double yM)
    {
        var tasimaD = KazikYerlesim.TasimaUygunMu(Proje.Kaziklar, no, new Nk(xM, yM), Proje.Kural.EnAzNetAciklikM);
        if (!tasimaD.Uygun) { SonNotlar.Insert(0, tasimaD.Sebep); return false; }
        AnlikGoruntuAl();
        var k = Proje.Kaziklar.First(s => s.No == no);
        k.X = xM; k.Y = yM; k.ElleTasindi = true;
        return true;
    }

    /// <summary>
    /// Each moved pile is checked only against piles that stay put, since piles moved together keep
    /// their spacing. The first conflict returns with the other pile's number, and no pile moves
    /// unless all checks pass.
    /// </summary>
    public KazikTasimaDenetimi SecilenleriTasi(double dx, double dy)
    {
        if (SeciliKaziklar.Count == 0) return new KazikTasimaDenetimi(true, string.Empty, 0);
        // A negative minimum clearance is treated as zero.
        var boslukM = Math.Max(0, Proje.Kural.EnAzNetAciklikM);
        var tasinanlar = Proje.Kaziklar.Where(d => SeciliKaziklar.Contains(d.No)).ToList();
        var sabitler = Proje.Kaziklar.Where(d => !SeciliKaziklar.Contains(d.No)).ToList();
        foreach (var d in tasinanlar)
        {
            var np = new Nk(d.X + dx, d.Y + dy);
            foreach (var e in sabitler)
            {
                // Required centre distance is the mean of the two diameters plus the clearance.
                // Example: diameters 0.6 and 0.8 with clearance 0.5 give 0.7 + 0.5 = 1.2 m.
                var gerekenM = (d.CapM + e.CapM) / 2 + boslukM;
                var uzaklikM = e.Nokta.Uzaklik(np);
                // The 1e-9 margin accepts a distance equal to the requirement despite rounding.
                if (uzaklikM >= gerekenM - 1e-9) continue;
                // In the example, a distance of 1.0 gives 1.0 − 0.7 = 0.3 (bodies apart but too
                // close), and 0.6 gives −0.1 (bodies overlap by 0.1). The sign picks the message.
                var eksigiM = uzaklikM - (d.CapM + e.CapM) / 2;
                var mesajN = eksigiM >= 0
                    ? $"Дружище {d.No} no \u2192 {e.No}. Ridan net {eksigiM:0.###}, гяда {boslukM:0.###} m."
                    : $"Tasima xодел бъллек невручерисон {d.No} no \u2192 {e.No}. Нетас {-eksigiM:0.###} m daha back гиранд.";
                return new KazikTasimaDenetimi(false, mesajN, e.No);
            }
        }
        foreach (var d in tasinanlar) { d.X += dx; d.Y += dy; d.ElleTasindi = true; }
        return new KazikTasimaDenetimi(true, string.Empty, 0);
    }

    public (bool Oldu, string Mesaj) KazikEkle(Nk n)
    {
        var yeni = new KazikYeri
        {
            X = n.X,
            Y = n.Y,
            CapM = Proje.Kural.CapM,
            KuralNo = Proje.Kural.No,
            ElleTasindi = true,
        };
        // The spacing test assumes every neighbour has the rule diameter. Example: diameter 0.6
        // with clearance 0.4 requires 1.0 m between centres.
        var asgariAralikM = Proje.Kural.CapM + Math.Max(0, Proje.Kural.EnAzNetAciklikM);
        var cakisan = Proje.Kaziklar.FirstOrDefault(d => d.Nokta.Uzaklik(n) < asgariAralikM - 1e-9);
        if (cakisan is not null)
            return (false, $"Yakin kazik {cakisan.No} от taşı veya yukarі koordinë gير.2 do not override the geç.");
        AnlikGoruntuAl();
        // The selection is kept as objects because NumaralariTazele renumbers piles; the selected
        // piles' new numbers are added back afterwards.
        var onceki = Proje.Kaziklar.Where(d => SeciliKaziklar.Contains(d.No)).ToList();
        Proje.Kaziklar.Add(yeni);
        Proje.NumaralariTazele();
        SeciliKaziklar.Clear();
        foreach (var d in onceki) SeciliKaziklar.Add(d.No);
        return (true, $"Kazik kd. {Proje.Kaziklar.Count}; new булгк медда yazdırma.");
    }

    /// <summary>
    /// An unknown number does nothing and takes no snapshot. The removed location is added to
    /// Proje.Kural.YasakNoktalar, which YerlesimUret passes to the generator through Proje.Kural.
    /// </summary>
    public void KazikSil(int no)
    {
        var k = Proje.Kaziklar.FirstOrDefault(d => d.No == no);
        if (k == null) return;
        AnlikGoruntuAl();
        Proje.Kural.YasakNoktalar.Add(k.Nokta);

        Proje.Kaziklar.Remove(k);
        Proje.NumaralariTazele();
        SeciliKaziklar.Clear();
    }

    /// <summary>
    /// Returns how many piles were removed, and records each of their locations as a forbidden
    /// point before renumbering.
    /// </summary>
    public int SecilenleriSil()
    {
        if (SeciliKaziklar.Count == 0) return 0;
        AnlikGoruntuAl();
        var silinecekler = Proje.Kaziklar.Where(d => SeciliKaziklar.Contains(d.No)).ToList();
        foreach (var k in silinecekler) Proje.Kural.YasakNoktalar.Add(k.Nokta);
        Proje.Kaziklar.RemoveAll(d => SeciliKaziklar.Contains(d.No));
        SeciliKaziklar.Clear();
        Proje.NumaralariTazele();
        return silinecekler.Count;
    }
    /// <summary>
    /// Clears the forbidden points; when there are none, no snapshot is taken.
    /// </summary>
    public void SilinenleriUnut()
    {
        if (Proje.Kural.YasakNoktalar.Count == 0) return;
        AnlikGoruntuAl();
        Proje.Kural.YasakNoktalar.Clear();
        SonNotlar.Insert(0, "Unutılan kazık yerleri temizlendi; Bir sonraki çalışma alanүңыз ushnu ide jærlerde yerleştirilebilir.");
    }

    /// <summary>
    /// The rectangle is inclusive on all sides and may be given by corners in any order. When ekle
    /// is false the selection is replaced, not extended.
    /// </summary>
    public void KutuylaSec(Nk k1, Nk k2, bool ekle)
    {
        if (!ekle) SeciliKaziklar.Clear();
        var dusukX = Math.Min(k1.X, k2.X);
        var yuksekX = Math.Max(k1.X, k2.X);
        var dusukY = Math.Min(k1.Y, k2.Y);
        var yuksekY = Math.Max(k1.Y, k2.Y);
        foreach (var d in Proje.Kaziklar)
        {
            if (d.X >= dusukX && d.X <= yuksekX && d.Y >= dusukY && d.Y <= yuksekY)
                SeciliKaziklar.Add(d.No);
        }
    }

    /// <summary>
    /// Returns the number of the nearest hit pile, or 0 when none is hit. The hit radius is the
    /// larger of the tolerance and the pile radius, so a wide pile can be picked anywhere on its
    /// disk. Equal distances keep the first pile found.
    /// </summary>
    public int KazikIsabet(Nk n, double toleransM)
    {
        var sonuc = 0;
        var enKisa = double.MaxValue;
        foreach (var k in Proje.Kaziklar)
        {
            var uzaklik = n.Uzaklik(k.Nokta);
            var izinli = Math.Max(toleransM, k.CapM / 2);
            if (uzaklik > izinli || uzaklik >= enKisa) continue;
            enKisa = uzaklik;
            sonuc = k.No;
        }
        return sonuc;
    }

    /// <summary>
    /// Returns the index of the nearest drawing line strictly closer than the tolerance, or -1.
    /// </summary>
    public int CizgiIsabet(Nk n, double toleransM)
    {
        var sonuc = -1;
        var enKisa = toleransM;
        for (var d = 0; d < CizimDogrulari.Count; d++)
        {
            var uzaklik = Geometri.NoktaDogruUzakligi(n, CizimDogrulari[d]);
            if (uzaklik >= enKisa) continue;
            enKisa = uzaklik;
            sonuc = d;
        }
        return sonuc;
    }

    /// <summary>
    /// Edge d runs from corner d to corner d+1, and the last edge wraps back to corner 0. Fewer
    /// than three corners give -1.
    /// </summary>
    public int KenarIsabet(Nk n, double toleransM)
    {
        var koseler = Proje.Alan.Koseler;
        if (koseler.Count < 3) return -1;
        var sonuc = -1;
        var enKisa = toleransM;
        for (var d = 0; d < koseler.Count; d++)
        {
            var uzaklik = Geometri.NoktaDogruUzakligi(n, koseler[d], koseler[(d + 1) % koseler.Count]);
            if (uzaklik >= enKisa) continue;
            enKisa = uzaklik;
            sonuc = d;
        }
        return sonuc;
    }

    /// <summary>
    /// Priority is area corners, then drawing line endpoints, then the grid, then the raw point.
    /// Endpoints are only checked when no corner is within tolerance.
    /// </summary>
    public (Nk Nokta, KazikYakalamaTuru Tur) Yakala(Nk ham, double toleransM)
    {
        if (CizgiUcunaYakala)
        {
            Nk? enYakin = null;
            var enKisa = toleransM;
            foreach (var kose in Proje.Alan.Koseler)
            {
                var uzaklik = ham.Uzaklik(kose);
                if (uzaklik < enKisa) { enKisa = uzaklik; enYakin = kose; }
            }
            if (enYakin.HasValue) return (enYakin.Value, KazikYakalamaTuru.AlanKosesi);
            foreach (var dogru in CizimDogrulari)
            {
                foreach (var uc in new[] { dogru.A, dogru.B })
                {
                    var uzaklik = ham.Uzaklik(uc);
                    if (uzaklik < enKisa) { enKisa = uzaklik; enYakin = uc; }
                }
            }
            if (enYakin.HasValue) return (enYakin.Value, KazikYakalamaTuru.CizgiUcu);
        }
        if (IzgarayaYakala && YakalamaAdimiM > 1e-9)
        {
            var adim = YakalamaAdimiM;
            // Example with step 0.05: x = 1.237 gives 1.237 / 0.05 = 24.74, which rounds to 25, so
            // x becomes 1.25.
            return (new Nk(Math.Round(ham.X / adim) * adim, Math.Round(ham.Y / adim) * adim), KazikYakalamaTuru.Izgara);
        }
        return (ham, KazikYakalamaTuru.Yok);
    }

    /// <summary>
    /// With ortho requested and a previous point present, the point is first locked relative to
    /// that point by OrtoyaKilitle with 45. If snapping then only finds the grid, the locked point
    /// is kept so grid rounding cannot pull it off the locked direction; corner and endpoint snaps
    /// still win.
    /// </summary>
    public Nk CizimNoktasiHazirla(Nk ham, double toleransM, bool ortoIstendi)
    {
        var nokta = ham;
        var son = Cizim.Son;
        if (ortoIstendi && OrtoKilidi && son.HasValue)
            nokta = Geometri.OrtoyaKilitle(son.Value, nokta, 45);
        var (yakalanan, tur) = Yakala(nokta, toleransM);
        if (ortoIstendi && OrtoKilidi && son.HasValue && tur == KazikYakalamaTuru.Izgara)
            return nokta;
        return yakalanan;
    }

    public CizimBirimi AltlikBirimi { get; private set; }

    /// <summary>
    /// The raw drawing is kept so BirimiDegistir can convert it again; the lines are converted to
    /// metres with the given unit. Line selection and notes are replaced.
    /// </summary>
    public void CizimiBagla(CizimOkumaSonucu cizim, CizimBirimi birim)
    {
        AnlikGoruntuAl();
        HamCizim = cizim;
        AltlikBirimi = birim;
        CizimDogrulari = cizim.Metreye(birim);
        SeciliDogrular.Clear();
        SonNotlar.Clear();
        SonNotlar.AddRange(cizim.Notlar);
    }

    /// <summary>
    /// Supplies a reference size for unit checking: the larger span of the pile layout when there
    /// are at least two piles, otherwise that of the area's bounding box. Spans of 0.5 m or less
    /// are ignored. Example: piles spanning x 0–12 and y 0–8 give 12 m.
    /// </summary>
    public (double? OlcuM, string Kaynak) BirimDayanagi()
    {
        if (Proje.Kaziklar.Count >= 2)
        {
            var genislikM = Proje.Kaziklar.Max(k => k.X) - Proje.Kaziklar.Min(k => k.X);
            var yukseklikM = Proje.Kaziklar.Max(k => k.Y) - Proje.Kaziklar.Min(k => k.Y);
            var olcuM = Math.Max(genislikM, yukseklikM);
            if (olcuM > 0.5) return (olcuM, "kazık yerleşimi");
        }
        if (Proje.Alan.Var)
        {
            var (minX, minY, maxX, maxY) = Proje.Alan.Kutu();
            var olcuM = Math.Max(maxX - minX, maxY - minY);
            if (olcuM > 0.5) return (olcuM, "temel alanı");
        }
        return (null, string.Empty);
    }

    public BirimDenetimSonucu? SonBirimDenetimi { get; private set; }

    /// <summary>
    /// Every exception is caught and returned as a failed result with its message.
    /// </summary>
    public DxfYuklemeSonucu DxfYukle(string yol)
    {
        try
        {
            var cizim = DxfOkuyucu.Oku(yol);
            if (!cizim.Var)
                return new DxfYuklemeSonucu { Basarili = false, Mesaj = "DXF dosyasında okunabilir çizim bulunamadı." };
            // The drawing is bound with the guessed unit before the unit check runs; the check's
            // findings are only reported, not applied.
            CizimiBagla(cizim, cizim.TahminEdilenBirim);
            var (minX, minY, maxX, maxY) = cizim.HamKutu();
            var (dayanakM, dayanakKaynagi) = BirimDayanagi();
            var denetim = CizimBirimDenetimi.Denetle(maxX - minX, maxY - minY, cizim.TahminEdilenBirim, dayanakM, dayanakKaynagi);
            SonBirimDenetimi = denetim;
            // If some layer maps to the raft role, both candidate lines and candidate polygons are
            // limited to that layer, compared case-insensitively.
            var radyeKatmani = cizim.Katmanlar.FirstOrDefault(k => GpPlanBicimi.GpRolu(k).GetValueOrDefault() == PlanKatmanRolu.Radye);
            var adayDogrular = radyeKatmani is null
                ? CizimDogrulari
                : CizimDogrulari.Where(d => string.Equals(d.Katman, radyeKatmani, StringComparison.OrdinalIgnoreCase)).ToList();
            var adayPoligonlar = cizim.PoligonlarMetreye(cizim.TahminEdilenBirim)
                .Where(p => radyeKatmani is null || string.Equals(p.Katman, radyeKatmani, StringComparison.OrdinalIgnoreCase))
                .ToList();
            var (zincir, poligon) = AlanOnerisi(adayDogrular, adayPoligonlar, ZincirToleransiM);
            var ozet = $"DXF yüklendi: {CizimDogrulari.Count} çizgi, birim: {CizimBirimiUzantilari.Ad(cizim.TahminEdilenBirim)}"
                + (cizim.BirimDosyadanOkundu ? " (dosyadan okundu)" : " (tahmin edildi)") + ".";
            var mesajlar = new List<string> { ozet };
            mesajlar.AddRange(denetim.Notlar);
            mesajlar.Add(zincir is not null
                ? $"{CizimDogrulari.Count} çizgiden {zincir.Noktalar.Count} köşeli kapalı zincir bulundu." + " Alanı çizimden kurabilirsiniz."
                : poligon is not null
                    ? OrtakDil.K("{0} poligondan en büyüğü önerildi: {1} köşe, {2:0.00} m2, katman {3}.",
                        cizim.Poligonlar.Count, poligon.Noktalar.Count, Geometri.Alan(poligon.Noktalar), poligon.Katman)
                    : "Kapalı alan bulunamadı; alanı seçimden ya da elle kurun.");
            mesajlar.Add(cizim.Etiketler.Count != 0
                ? $"{cizim.Etiketler.Count} yazı etiketi okundu." + " Etiketler altlıkta gösterilir."
                : "Çizimde yazı etiketi yok.");
            // Inserted at the front, after CizimiBagla has already replaced the notes with the
            // drawing's own notes.
            SonNotlar.InsertRange(0, mesajlar);
            return new DxfYuklemeSonucu
            {
                Basarili = true,
                Birim = denetim,
                KapaliZincir = zincir,
                OnerilenPoligon = poligon,
                EtiketAdedi = cizim.Etiketler.Count,
                Mesaj = string.Join(" ", mesajlar),
            };
        }
        catch (Exception ex)
        {
            return new DxfYuklemeSonucu { Basarili = false, Mesaj = "DXF okunamadı: " + ex.Message };
        }
    }

    /// <summary>
    /// An invalid chain returns without a snapshot. Kenarlar is read before the corner change and
    /// assigned back after it, so the area keeps its previous edge list.
    /// </summary>
    public Geometri.ZincirSonucu AlaniTumCizimdenKur()
    {
        var sonuc = Geometri.ZincirKur(CizimDogrulari, ZincirToleransiM);
        if (!sonuc.Gecerli) return sonuc;
        AnlikGoruntuAl();
        var kenarlar = Proje.Alan.Kenarlar;
        Proje.Alan.Koseler = sonuc.Noktalar;
        Proje.Alan.Kaynak = AlanKaynagi.Cizimden;
        Proje.Alan.Kenarlar = kenarlar;
        Proje.Alan.Duzelt();
        KullanilabilirAlaniTazele();
        return sonuc;
    }

    /// <summary>
    /// A closed chain is proposed only when it is valid with zero gaps; fewer than three lines
    /// never form one. Otherwise the polygon with the largest area is proposed, among those with at
    /// least three corners and an area above 1e-6 m2. At most one of the two results is non-null.
    /// </summary>
    public static (Geometri.ZincirSonucu? KapaliZincir, CizimPoligonu? OnerilenPoligon) AlanOnerisi
        (IReadOnlyList<Dogru> dogrularM, IReadOnlyList<CizimPoligonu> poligonlarM, double tolM)
    {
        Geometri.ZincirSonucu? zincir = dogrularM.Count >= 3
            ? Geometri.ZincirKur(dogrularM.ToList(), tolM) : null;
        if (zincir is { Gecerli: true, KopukAdet: 0 })
            return (zincir, null);
        var p = poligonlarM
            .Where(d => d.Noktalar.Count >= 3 && Geometri.Alan(d.Noktalar) > 1e-6)
            .OrderByDescending(d => Geometri.Alan(d.Noktalar))
            .FirstOrDefault();
        return (null, p);
    }

    /// <summary>
    /// Passes no lines, so only polygons are considered, converted with the current unit.
    /// </summary>
    public CizimPoligonu? EnBuyukPoligonOnerisi()
        => HamCizim is null ? null : AlanOnerisi([], HamCizim.PoligonlarMetreye(AltlikBirimi), ZincirToleransiM).OnerilenPoligon;

    public bool AlaniEnBuyukPoligondanKur()
    {
        var poligon = EnBuyukPoligonOnerisi();
        if (poligon is null) return false;
        AnlikGoruntuAl();
        var kenarlar = Proje.Alan.Kenarlar;
        Proje.Alan.Koseler = poligon.Noktalar.ToList();
        Proje.Alan.Kaynak = AlanKaynagi.Cizimden;
        Proje.Alan.Kenarlar = kenarlar;
        Proje.Alan.Duzelt();
        KullanilabilirAlaniTazele();
        return true;
    }

    /// <summary>
    /// Without a raw drawing nothing happens. Otherwise the lines are reconverted from the raw
    /// drawing with the new unit.
    /// </summary>
    public void BirimiDegistir(CizimBirimi yeni)
    {
        if (HamCizim == null) return;
        AnlikGoruntuAl();
        AltlikBirimi = yeni;
        CizimDogrulari = HamCizim.Metreye(yeni);
        KullanilabilirAlaniTazele();
    }

    public void CizimiKaldir()
    {
        AnlikGoruntuAl();
        HamCizim = null;
        CizimDogrulari.Clear();
        SeciliDogrular.Clear();
    }

    /// <summary>
    /// Selected indices outside the current line list are skipped.
    /// </summary>
    public Geometri.ZincirSonucu AlaniSecimdenKur()
    {
        var dogrular = SeciliDogrular.Where(d => d >= 0 && d < CizimDogrulari.Count)
            .Select(d => CizimDogrulari[d]).ToList();
        var sonuc = Geometri.ZincirKur(dogrular, ZincirToleransiM);
        if (!sonuc.Gecerli) return sonuc;
        AnlikGoruntuAl();
        var kenarlar = Proje.Alan.Kenarlar;
        Proje.Alan.Koseler = sonuc.Noktalar;
        Proje.Alan.Kaynak = AlanKaynagi.Cizimden;
        Proje.Alan.Kenarlar = kenarlar;
        Proje.Alan.Duzelt();
        KullanilabilirAlaniTazele();
        return sonuc;
    }

    /// <summary>
    /// On failure the closure result is returned without a snapshot. On success the area is marked
    /// as hand-drawn, and a summary note goes to the front.
    /// </summary>
    public CizimKapatmaSonucu AlaniSerbestCizimdenKur()
    {
        var sonuc = Cizim.Kapat();
        if (!sonuc.Gecerli) return sonuc;
        AnlikGoruntuAl();
        Proje.Alan.Koseler = sonuc.Koseler;
        Proje.Alan.Kaynak = AlanKaynagi.ElleCizim;
        Proje.Alan.Duzelt();
        KullanilabilirAlaniTazele();
        SonNotlar.Insert(0, $"放sapesi: {Proje.Alan.Koseler.Count} kose, {Proje.Alan.AlanM2:0.00} m2.");
        return sonuc;
    }

    /// <summary>
    /// On success this relies on AlaniSerbestCizimdenKur having put its summary at index 0 of
    /// SonNotlar.
    /// </summary>
    public (bool Basarili, string Mesaj) AlanBelirle()
    {
        var sonuc = AlaniSerbestCizimdenKur();
        return (sonuc.Gecerli, sonuc.Gecerli ? SonNotlar[0] : string.Join(" ", sonuc.Notlar));
    }

    /// <summary>
    /// The template object itself becomes the area and is then normalized in place.
    /// </summary>
    public void AlaniSablondanKur(KazikTemelleri.Domain.TemelAlani sablon)
    {
        AnlikGoruntuAl();
        Proje.Alan = sablon;
        Proje.Alan.Duzelt();
        KullanilabilirAlaniTazele();
    }
    public void CekmeDegisti() => KullanilabilirAlaniTazele();

    public KesitSahnesi Kesit() => KazikKesitKurucu.Kur(Proje);

    /// <summary>
    /// Undo, redo and pile selection are cleared even when parsing returns null; in that case the
    /// current project stays. The usable area is emptied rather than recomputed.
    /// </summary>
    public void MetindenYukle(string metin)
    {
        var okunan = KazikProjeDosyasi.MetindenOku(metin);
        geriAlYigini.Clear(); yineleYigini.Clear(); SeciliKaziklar.Clear();
        if (okunan != null) Proje = okunan;
        KullanilabilirAlan = new List<Nk>();
        ProjeNesnesiDegisti?.Invoke();
    }
    public string MetneYaz() => KazikProjeDosyasi.MetneYaz(Proje);
    public void ModelDegisikliginiYayinla() => ProjeNesnesiDegisti?.Invoke();

    public sealed class DxfYuklemeSonucu
    {
        public bool Basarili { get; set; }
        public string Mesaj { get; set; } = string.Empty;
        public BirimDenetimSonucu? Birim { get; set; }
        public Geometri.ZincirSonucu? KapaliZincir { get; set; }
        public CizimPoligonu? OnerilenPoligon { get; set; }
        public int EtiketAdedi { get; set; }

        /// <summary>
        /// Lets callers write var (ok, message) = DxfYukle(path).
        /// </summary>
        public void Deconstruct(out bool basarili, out string mesaj)
        {
            basarili = Basarili;
            mesaj = Mesaj;
        }
    }
}
