using System.Globalization;
using System.Text.RegularExpressions;

namespace Renvefen.Core;

/// <summary>
/// Zemin çivisi duvarı için sıra bazında talep (Tmaks) ataması: çözücü kademeleri,
/// PLAXIS aktarımı ya da kaynak yok.
///
/// Talep üretilemeyen sıralar talep satırlarında NaN olarak görünür ve
/// raporun notları nedenini açıklar.
/// </summary>
public static class ZeminCivisiTalep
{
    /// <summary>
    /// PLAXIS aktarımında rapora taşınan birim uyarısı (dile göre seçilir).
    /// </summary>
    public static string PlaxisBirimUyarisi =>
        Diagnostics.Pick(
            "karar_plaxis_birim_ihtiyati",
            "decision_plaxis_unit_caution");

    /// <summary>
    /// PLAXIS «Beam force output» özetinden [kN/m] ayıklama. Aday satırlarda
    /// nesne alanı dışındaki sayılardan SONUNCUSU Nmaks(kN/m) olarak alınır;
    /// sonuç mühendisin DOĞRULAYACAĞI taslaktır.
    /// </summary>
    public static PlaxisAktarimSonucu PlaxisOku(string metin)
    {
        var sonuc = new PlaxisAktarimSonucu();
        if (string.IsNullOrWhiteSpace(metin))
        {
            sonuc.Hatalar.Add(Diagnostics.Pick("plaxis_metin_bos", "plaxis_text_empty"));
            return sonuc;
        }

        int satirNo = 0;
        // Removing CR lets CRLF and LF text split the same way.
        foreach (string ham in metin.Replace("\r", "").Split('\n'))
        {
            // This counts every raw line, skipped ones included, so reported numbers are 1-based
            // positions in the pasted text.
            satirNo++;
            string s = ham.Trim();
            if (s.Length == 0 || s.StartsWith('#') || s.StartsWith('%') || s.StartsWith("----", StringComparison.Ordinal))
                continue;
            Match esles = PlaxisSatir.Match(s);
            if (!esles.Success)
                continue;

            // Tab is preferred over semicolon, and semicolon over comma. A space-separated line
            // whose commas all sit between digits uses decimal commas, so comma is not its
            // separator. With no separator the line is split on whitespace runs.
            char? ayrac = s.Contains('\t') ? '\t' : s.Contains(';') ? ';'
                : s.Contains(',') && !(s.Contains(' ') && !Regex.IsMatch(s, "(?<!\\d),|,(?!\\d)")) ? ',' : null;
            string[] alanlar = ayrac is null
                ? s.Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries)
                : s.Split(ayrac.Value);
            alanlar = alanlar.Select(c => c.Trim().Trim('"', '\'')).Where(c => c.Length > 0).ToArray();

            // The first field that the row pattern matches and that overlaps the match on the
            // whole line is taken as the object field and is never read as a number.
            int fazIndeksi = Array.FindIndex(alanlar, c => PlaxisSatir.IsMatch(c)
                && (esles.Value.Contains(c, StringComparison.OrdinalIgnoreCase)
                    || c.Contains(esles.Value.Trim(), StringComparison.OrdinalIgnoreCase)));
            var sayilar = new List<(int Index, double Deger)>();
            for (int i = 0; i < alanlar.Length; i++)
            {
                if (i == fazIndeksi)
                    continue;
                // With comma as separator a decimal comma cannot occur, so the field is parsed as
                // is. Otherwise "12,5" becomes "12.5" before the invariant-culture parse.
                if (double.TryParse(
                    ayrac == ',' ? alanlar[i] : alanlar[i].Replace(',', '.'),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out double deger))
                    sayilar.Add((i, deger));
            }
            if (sayilar.Count == 0)
            {
                sonuc.Hatalar.Add(string.Format(
                    Diagnostics.Pick("plaxis_satir_sayi_yok", "plaxis_row_has_no_numbers"), satirNo));
                continue;
            }
            // The last number on the line is taken as Nmaks. Earlier numbers are ignored.
            var kolon = sayilar[^1];
            int kolonIndeksi = kolon.Index;
            double nmaks = kolon.Deger;
            // The phase is the first field that is neither the object field nor the Nmaks column.
            // A fallback key is used when none is left.
            string faz = alanlar.Where((_, i) => i != fazIndeksi && i != kolonIndeksi).FirstOrDefault()
                         ?? "plaxis_faz_belirsiz";
            // The row number comes from the digit group after the object name on the whole line,
            // e.g. "Plate_3" gives 3. A bare digit group is used only when no object name follows.
            int siraNo = int.Parse(esles.Groups[1].Value, CultureInfo.InvariantCulture);

            sonuc.Satirlar.Add(new PlaxisCiviKuvveti
            {
                Faz = faz,
                Nesne = esles.Value,
                SiraNo = siraNo,
                NmaksKnM = nmaks
            });
            // Only the largest Nmaks per row, with its phase, is kept. On a tie the first one read
            // wins.
            if (!sonuc.EnBuyuk.TryGetValue(siraNo, out var onceki) || nmaks > onceki.Nmaks)
                sonuc.EnBuyuk[siraNo] = (nmaks, faz);
        }

        if (sonuc.Satirlar.Count == 0)
            sonuc.Hatalar.Add(Diagnostics.Pick("plaxis_aday_satir_yok", "plaxis_no_candidate_rows"));
        // The unit caution is added whenever text was given, even if no rows were found. Empty
        // text returns before this point.
        sonuc.Notlar.Add(PlaxisBirimUyarisi);
        return sonuc;
    }

    // Beam-force satırı: nesne/plaka adı sıra numarasını taşır
    // (örn. Plate_1, beam-3, Line_4).
    private static readonly Regex PlaxisSatir = new(
        "(?:(?:plate|node|beam|ankraj|line|part)|(?!.*(?:plate|node|beam|ankraj|line|part)[\\s_\\-.]*\\d))[\\s_\\-.]*(\\d+)",
        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

    /// <summary>
    /// FHWA taslak kontrolü: Ka = tan²(45° − φ̄/2); φ̄ ve γ̄ duvar derinliği
    /// boyunca 100 noktada ortalanır. Kuvvet 0,75·Ka·γ̄·H·Sv·Sh'dir; başlık kotu
    /// tepe kotunun 2H/3'ten daha altındaysa yarısı alınır.
    /// </summary>
    public static double FhwaKontrolKn(
        ZeminCivisiDuvari duvar, CiviSirasi sira, SlopeModel taban,
        out double ka, out double gamma)
    {
        ka = double.NaN;
        gamma = double.NaN;
        double d = duvar.DerinlikM;
        if (d <= 1e-9 || taban.Layers.Count == 0)
            return double.NaN;

        int xYonu = duvar.YonuCoz() == KaziYonu.Solda ? 1 : -1;
        // Örnekleme düşeyi tepe noktasından 0,25 m tutulan zemin tarafına kaydırılır.
        double zemX = duvar.TepeNoktasi.X + xYonu * 0.25;
        double zemKot = taban.GroundSurface.YAt(zemX);
        double gammaTop = 0, fictTop = 0;
        int sayi = 0;
        int adim = 100;
        for (int j = 0; j < adim; j++)
        {
            // The samples are the midpoints of 100 equal slices. For d = 6 m they run from 0.03 m
            // to 5.97 m below ground.
            double y = zemKot - (j + 0.5) * d / adim;
            int k = taban.LayerIndexAt(zemX, y);
            // Points outside every layer are skipped. The averages cover only the points that hit
            // a layer.
            if (k < 0)
                continue;
            gammaTop += taban.Layers[k].UnitWeight;
            fictTop += taban.Layers[k].FrictionAngle;
            sayi++;
        }
        if (sayi == 0)
            return double.NaN;

        gamma = gammaTop / sayi;
        double fic = fictTop / sayi;
        // Example: φ̄ = 30° gives tan²(30°) = 1/3.
        ka = Math.Pow(Math.Tan((45.0 - fic / 2.0) * Math.PI / 180.0), 2);

        double basGalanx = duvar.TepeKotu - sira.BaslikKotu;
        // Example: Ka = 1/3, γ̄ = 18, H = 6, Sv = Sh = 1.5 gives 0.75·(1/3)·18·6·2.25 = 60.75 kN.
        double kap     = 0.75 * ka * gamma * d * sira.DuseyAralikM * sira.YatayAralikM;
        // This is the head depth below the crest. For H = 6 m, heads down to 4 m take the full
        // value and deeper ones take half. The tolerance keeps exactly 2H/3 in the full group.
        bool basAciklik = basGalanx <= 2.0 * d / 3.0 + 1e-9;
        return kap * (basAciklik ? 1.0 : 0.5);
    }

    /// <summary>
    /// Sıra taleplerini duvarın Tmaks kaynağına göre atar (çözücü kademeleri ya da
    /// PLAXIS aktarımı), geçerli kademelerin sıra sonuçlarını yeniden hesaplar ve
    /// talep satırlarını FHWA taslak kontrolüyle birlikte üretir.
    /// </summary>
    public static ZeminCivisiTalepSonucu Uygula(
        ZeminCivisiDuvari duvar, SlopeModel taban, ZeminCivisiKosumSonucu kosum,
        AnalysisCase durum, GerekliCiviKuvveti? gk, string plaxisMetni)
    {
        var sonuc = new ZeminCivisiTalepSonucu { Kaynak = duvar.TmaksKaynagi };
        bool ls = taban.Settings.Basis == DesignBasis.PartialFactors;

        // Sıra başına en büyük talep, kaynağı ve tasarım değeri olup olmadığı.
        var cz = new Dictionary<int, (double Kn, string Neden, bool TasarimDegeri)>();

        switch (duvar.TmaksKaynagi)
        {
            case TmaksKaynagi.Cozucu:
                sonuc.Notlar.Add(ls
                    ? Diagnostics.Pick("cteklif_not_ls_design_d", "cteklif_note_ls_design_d")
                    : Diagnostics.Pick("cteklif_not_gs_gerilim_cs", "cteklif_note_gs_values_cs"));
                if (gk is null)
                {
                    sonuc.Notlar.Add(Diagnostics.Pick("cteklif_not_gerek_hesaplanmadi", "cteklif_note_required_not_evaluated"));
                }
                else
                {
                    // Only solved stages with a finite λ contribute.
                    foreach (var kademe in gk.Kademeler.Where(k => k.Cozuldu && double.IsFinite(k.Lambda)))
                    {
                        var kosumK = kosum.Kademeler.FirstOrDefault(k => k.Kademe.No == kademe.KademeNo);
                        if (kosumK is null)
                            continue;
                        // This reads the stage row results as they stand before the recomputation
                        // further down replaces them.
                        foreach (var s in kosumK.SiraSonuclari.Where(z => z.BaslikIceride && z.EtkinBoyM > 1e-9))
                        {
                            // In the partial-factor basis λ scales the design force. Otherwise it
                            // scales the smaller of pullout and steel capacity divided by the
                            // required FS. The FS is floored at 1e-9 so it can never divide by
                            // zero.
                            double kn = ls
                                ? kademe.Lambda * s.TasarimKuvvetiKn
                                : kademe.Lambda * Math.Min(s.SiyrilmaKapasitesiKn, s.CelikKapasitesiKn)
                                  / Math.Max(kosumK.GerekliGuvenlik, 1e-9);
                            if (!double.IsFinite(kn))
                                continue;
                            // This keeps an envelope over stages: the largest demand per row and
                            // the label of the stage that gave it.
                            if (!cz.TryGetValue(s.No, out var onceki) || kn > onceki.Kn)
                                cz[s.No] = (kn, kademe.Etiket, ls);
                        }
                    }
                }
                break;
            case TmaksKaynagi.PlaxisAktarim:
            {
                sonuc.Notlar.Add(Diagnostics.Pick("cteklif_not_plaxis_filtre", "cteklif_note_plaxis_filter"));
                var plaxis = PlaxisOku(plaxisMetni);
                sonuc.Notlar.AddRange(plaxis.Hatalar);
                sonuc.Notlar.AddRange(plaxis.Notlar);
                foreach (var s in duvar.Siralar)
                {
                    // Nmaks per metre run times horizontal spacing gives the force per nail, e.g.
                    // 40 kN/m × 1.5 m = 60 kN. Non-positive values and rows not on the wall are
                    // ignored.
                    if (plaxis.EnBuyuk.TryGetValue(s.No, out var p) && p.Nmaks > 0)
                        cz[s.No] = (p.Nmaks * s.YatayAralikM,
                            string.Format("PLAXIS {0}: Nmaks={1} kN/m × Sh={2} m", p.Faz, p.Nmaks, s.YatayAralikM),
                            false);
                }
                break;
            }
            default:
                sonuc.Notlar.Add(Diagnostics.Pick("cteklif_not_tmaks_kaynagi_yok", "cteklif_note_tmax_source_none"));
                break;
        }

        // With no source, existing row demand fields are left as they were. Later lines then read
        // them unchanged.
        if (duvar.TmaksKaynagi != TmaksKaynagi.Yok)
        {
            foreach (var s in duvar.Siralar)
            {
                if (cz.TryGetValue(s.No, out var tasarimCz))
                {
                    s.TalepTmaksKn = tasarimCz.Kn;
                    s.TalepTiMaksKn = tasarimCz.Kn;
                    s.TalepKaynagi = QsKaynagi.Elle;
                    s.TalepTuru = duvar.TmaksKaynagi;
                    s.TalepTasarimDegeri = tasarimCz.TasarimDegeri;
                }
                else
                {
                    // Talep üretilemeyen sıra: kaynak Yok, değerler sıfırlanır.
                    s.TalepTmaksKn = 0.0;
                    s.TalepTiMaksKn = 0.0;
                    s.TalepKaynagi = QsKaynagi.Yok;
                    s.TalepTuru = duvar.TmaksKaynagi;
                    s.TalepTasarimDegeri = false;
                }
            }
        }

        bool gecici = durum != AnalysisCase.Static;
        foreach (var kosumK in kosum.Kademeler
            .Where(k => k.Gecerli && k.KritikYuzey is not null))
        {
            // The stage model is rebuilt and the crack applied before the rows are recomputed.
            var modelK = ZeminCivisiKosum.KademeModeli(taban, duvar, kosumK.Kademe);
            ZeminCivisiKosum.CatlagiUygula(modelK, duvar, kosumK.CatlakDerinligiM);
            // Sıra sonuçları, çatlak uygulanmış kademe modelinde aynı kritik yüzey
            // için yeniden hesaplanır.
            var satirlar = ZeminCivisiTahkik.SiraSonuclari(
                duvar, kosumK.Kademe, modelK, kosumK.KritikYuzey, kosumK.XEntry, kosumK.XExit, gecici,
                kosumK.GuvenlikSayisi);
            // The list is replaced in place, so holders of this list see the new rows.
            kosumK.SiraSonuclari.Clear();
            kosumK.SiraSonuclari.AddRange(satirlar);
        }
        // Etki katsayısı; tasarım değeri olmayan talepleri tasarım düzeyine getirir.
        double ek = duvar.Katsayilar.EtkiKatsayisi(durum != AnalysisCase.Static);

        foreach (var s in duvar.Siralar)
        {
            bool v = s.TalepKaynagi != QsKaynagi.Yok;
            // Both fields hold the same value when set above. NaN here means no demand, and the
            // text output shows "—".
            double cs = v ? Math.Max(s.TalepTmaksKn, s.TalepTiMaksKn) : double.NaN;
            string neden;
            if (cz.TryGetValue(s.No, out var czDetay))
                neden = czDetay.Neden;
            else
                neden = v ? Diagnostics.Pick("cteklif_kaynak_talep_kaynagi", "cteklif_source_demand_source") : Diagnostics.Pick("cteklif_kaynak_yok", "cteklif_source_none");
            // Her sıra için FHWA taslak kontrol değeri.
            var fhwa = FhwaKontrolKn(duvar, s, taban, out _, out _);
            sonuc.Satirlar.Add(new TalepSatiri
            {
                SiraNo = s.No, TalepKn = cs, TasarimDegeri = v && s.TalepTasarimDegeri,
                TdMaksKn = v ? cs * (s.TalepTasarimDegeri ? 1.0 : ek) : double.NaN,
                Kaynak = neden, FhwaKontrolKn = fhwa
            });
        }

        // İlk sıra için Ka ve γ̄ referans notu.
        var (ka0, gam0) = (double.NaN, double.NaN);
        // Ka and γ̄ do not depend on the row, so an empty row stands in when the wall has none.
        // The returned force is not used. Both stay NaN when depth is zero or nothing is sampled.
        FhwaKontrolKn(duvar, duvar.Siralar.FirstOrDefault() ?? new CiviSirasi(), taban, out ka0, out gam0);
        sonuc.Notlar.Add(string.Format(
            Diagnostics.Pick("cteklif_not_fhwa_referans", "cteklif_note_fhwa_reference"), ka0, gam0, duvar.DerinlikM));
        // This note appears only when at least one row ended without a demand.
        if (sonuc.Satirlar.Any(s => double.IsNaN(s.TalepKn)))
        {
            sonuc.Notlar.Add(
                Diagnostics.Pick("cteklif_not_taban_sural_sim", "cteklif_note_basal_surcharge_sim"));
        }
        return sonuc;
    }

    /// <summary>Talep sonucunun metin satırları; sayı olmayan değerler için boş işareti yazılır.</summary>
    public static List<string> Metin(ZeminCivisiTalepSonucu t)
    {
        var satirlar = new List<string>
        {
            Diagnostics.Pick("ciktim_ozet_cs_talep_satirlari", "ciktim_ozet_cs_demand_rows")
        };
        foreach (var s in t.Satirlar)
        {
            satirlar.Add(string.Format(
                "  {0}: {1} kN | {2} | {3} kN | FHWA {4} kN | {5}",
                s.SiraNo,
                double.IsFinite(s.TalepKn) ? s.TalepKn.ToString("0.0") : "—",
                double.IsFinite(s.TalepKn) ? s.TasarimDegeri ? Diagnostics.Pick("sonuc_msg_yes", "result_msg_yes") : Diagnostics.Pick("sonuc_msg_no", "result_msg_no") : "—",
                double.IsFinite(s.TdMaksKn) ? s.TdMaksKn.ToString("0.0") : "—",
                double.IsFinite(s.FhwaKontrolKn) ? s.FhwaKontrolKn.ToString("0.0") : "—",
                s.Kaynak));
        }
        satirlar.AddRange(t.Notlar.Select(n => "  - " + n));
        return satirlar;
    }
}

/// <summary>Bir kazı kademesi için gerekli çivi kuvveti çözümü.</summary>
public sealed class KademeGerekliKuvvet
{
    public int KademeNo { get; init; }
    public string Etiket { get; init; } = string.Empty;
    public bool Cozuldu { get; init; }
    public double Lambda { get; init; } = double.NaN;
    public double GerekliGs { get; init; } = double.NaN;
    public double GsCivisiz { get; init; } = double.NaN;
    public double GsTam { get; init; } = double.NaN;
    public string Not { get; init; } = string.Empty;
    public List<(int No, double LambdaKn, double KaynakKn)> Siralar { get; } = new();
}

/// <summary>Tüm kademeler için gerekli çivi kuvveti sonuçları ve zarfı.</summary>
public sealed class GerekliCiviKuvveti
{
    public List<KademeGerekliKuvvet> Kademeler { get; } = new();
    public List<(int, double, double, string)> Zarf { get; } = new();

    /// <summary>
    /// This is NaN when no stage is solved with a finite λ.
    /// </summary>
    public double EnBuyukLambda =>
        Kademeler.Where(k => k.Cozuldu && double.IsFinite(k.Lambda))
            .Select(k => k.Lambda)
            .DefaultIfEmpty(double.NaN)
            .Max();

    public List<string> Notlar { get; } = new();
}

/// <summary>
/// Zemin çivisi tasarımının toplu çıktısı: kaplama, tabanda kayma, deney programı,
/// metraj, gerekli kuvvet, talep, taban kabarması, SLS, hesap yaklaşımı ve ULS özetleri.
/// </summary>
public sealed class ZeminCivisiTasarimCiktisi
{
    public KaplamaGirdisi KaplamaGirdisi { get; init; } = new();
    public KaplamaSonucu Kaplama { get; init; } = null!;
    public TabandaKaymaGirdisi TabandaKaymaGirdisi { get; init; } = new();
    public TabandaKaymaSonucu TabandaKayma { get; init; } = null!;
    public DeneyProgrami Deney { get; init; } = null!;
    public ZeminCivisiMetraji Metraj { get; init; } = new();
    public GerekliCiviKuvveti GerekliKuvvet { get; init; } = null!;
    public ZeminCivisiTalepSonucu Talep { get; init; } = null!;
    public NihaiKaplamaSonucu NihaiKaplama { get; init; } = null!;
    public TabanKabarmasiGirdisi KabarmaGirdisi { get; init; } = new();
    public TabanKabarmasiSonucu Kabarma { get; init; } = null!;
    public SlsTahminSonucu Sls { get; init; } = null!;
    public HesapYaklasimiSonucu Yaklasim { get; init; } = null!;
    public UlsOzeti Uls { get; init; } = null!;
    public DeneyDegerlendirmeSonucu DeneyDegerlendirme { get; init; } = null!;
    public List<string> TasarimNotlari { get; } = new();
    public string RaporOzeti { get; init; } = string.Empty;
    public List<string> Notlar { get; } = new();
}
