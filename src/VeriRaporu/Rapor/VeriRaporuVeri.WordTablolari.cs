/*
 * Builds the ready-to-print tables for the report's Word output: boring-to-boring distances,
 * earthquake spectrum values, a per-boring vertical log at 0.5 m steps and a legend, plus small
 * label helpers. Each public builder reads a VeriRaporuProjesi, turns stored or computed values
 * into rows of DogalHucre, and wraps them in a DogalTablo with a title, column widths and a font
 * size. Texts are picked through OrtakDil.Sec or OrtakDil.IngilizceMi, so the output follows the
 * language setting active at call time. Missing values print as TekAtif, and the distance and
 * earthquake builders return null when there is too little input.
 */
using QuadeLin.Ortak;
using VeriRaporu.Hesap;
using VeriRaporu.Litoloji;
using VeriRaporu.Model;

namespace VeriRaporu.Rapor;

/// <summary>Veri Raporu'nun Word basimina hazir tablolari.</summary>
public static partial class VeriRaporuVeri
{
    /// <summary>Uygunluk kararinin metni; tanimsiz kodda bos metin.</summary>
    public static string UygunlukAdi(string kod) => (kod ?? "").Trim().ToUpperInvariant() switch
    {
        "U" => OrtakDil.Sec("Uygun", "Suitable"),
        "K" or "KU" => OrtakDil.Sec("Kosullu Uygun", "Conditionally Suitable"),
        "S" => OrtakDil.Sec("Sinirli Uygun", "Limitedly Suitable"),
        "UD" => OrtakDil.Sec("Uygun Degil", "Not Suitable"),
        _ => "",
    };

    /// <summary>Sondajlar arasi mesafe tablosu: en fazla 10 sondajda matris; aksi halde sondaj cifti basina birer
    /// satir. Ikiden az sondaj varsa null.</summary>
    public static DogalTablo MesafeTablosu(VeriRaporuProjesi p)
    {
        var delikler = VaziyetHesabi.SondajKonumlari(p);
        // Fewer than two boring positions leave no pair to measure, so no table is produced.
        if (delikler.Count < 2) return null;

        string baslikDoku = DogalTablo.TekSatirDoku;
        string satirBasi = OrtakDil.Sec("Sondaj No", "Boring No");
        var satirlar = new List<IReadOnlyList<DogalHucre>>();
        // Up to ten borings are laid out as a square grid with a header row and a header column,
        // e.g. 10 borings give 11 by 11 cells; from 11 borings on, the code falls through to one
        // row per pair.
        if (delikler.Count <= 10)
        {
            var tek = new List<DogalHucre>
            {
                new("", baslikDoku, true, null, 1, true),
            };
            // An empty corner cell comes first, then the boring names in the same order the data
            // columns use below.
            tek.AddRange(delikler.Select(d => new DogalHucre(d.Ad, baslikDoku, true, null, 1, true)));
            satirlar.Add(tek.ToList());

            foreach (var hedef in delikler)
            {
                var satir = new List<DogalHucre> { new(hedef.Ad, DogalTablo.ArakTabakaZeminDoku, true, null, 1, true) };
                // Each row measures from its own boring to every boring, itself included, so both
                // halves of the matrix are filled and the diagonal holds the self-distance
                // returned by Uzaklik.
                satir.AddRange(delikler.Select(k => new DogalHucre(Miktar(VaziyetHesabi.Uzaklik(hedef.P, k.P)))));
                satirlar.Add(satir);
            }
            // All columns share 100 equally; e.g. 4 borings give 5 columns of 20 each.
            double sbu = 100.0 / (delikler.Count + 1);
            return new DogalTablo(satirBasi, Enumerable.Repeat(sbu, delikler.Count + 1).ToList(), satirlar, false, 8.5);
        }

        satirlar.Add(new[]
        {
            new DogalHucre(OrtakDil.Sec("Mesafe (m)", "Distance (m)"), baslikDoku, true, null, 1, false),
            new DogalHucre(OrtakDil.Sec("Mesafe (m)", "Distance (m)"), baslikDoku, true, null, 1, false),
            new DogalHucre(OrtakDil.Sec("Aciklama", "Description"), baslikDoku, true, null, 1, true),
        });
        // Each pair yielded by Mesafeler becomes one row of both names and the formatted distance,
        // in the order Mesafeler returns them.
        foreach (var (a, b, mesafe) in VaziyetHesabi.Mesafeler(p))
            satirlar.Add(new[]
            {
                new DogalHucre(a, null, false, null, 1, false),
                new DogalHucre(b, null, false, null, 1, false),
                new DogalHucre(Miktar(mesafe), null, false, null, 1, true),
            });
        return new DogalTablo(satirBasi, new double[] { 35, 35, 30 }, satirlar, false, 8.5);
    }

    /// <summary>Deprem yer hareketi duzeylerine gore spektrum degerleri tablosu. Hesap yapilamiyorsa null.</summary>
    public static DogalTablo DepremTablosu(VeriRaporuProjesi p)
    {
        var sonuclar = DepremSpektrumu.Hesapla(p);
        // An empty result from DepremSpektrumu.Hesapla means nothing can be tabulated, so null is
        // returned instead of a header-only table.
        if (sonuclar.Count == 0) return null;

        bool ingilizce = OrtakDil.IngilizceMi;
        string baslikDoku = DogalTablo.TekSatirDoku;
        var tr = OrtakDil.TurkceGlossary;
        string siniflama = OrtakDil.Sec("Deprem Yer Hareketi (Ek-A Tablo 2 Siniflama)",
            "Earthquake Ground Motion (Appendix A Table 2 Classification)");
        // The header has twelve columns; this count must match the twelve widths at the return and
        // the twelve cells built for each data row.
        var satirlar = new List<IReadOnlyList<DogalHucre>>
        {
            new[]
            {
                ingilizce ? "Earthquake Ground Motion Level" : "Deprem Yer Hareketi Duzeyi",
                "Ss", "S1", "PGA", "PGV (cm/s)",
                ingilizce ? "Site Class" : "Zemin Sinifi", "Fs", "F1", "SDS", "SD1", "TaS", "TbS",
            }.Select(r => new DogalHucre(r, baslikDoku, true, null, 1, true)).ToList(),
        };
        // The flag flips after every result, so the first, third, fifth rows get no shading and
        // the second, fourth, sixth get TekSatirDoku, giving alternating stripes.
        bool tek = false;
        foreach (var s in sonuclar)
        {
            var zebra = tek ? DogalTablo.TekSatirDoku : (string)null;
            tek = !tek;
            // An empty site class prints TekAtif instead of a blank cell, and every numeric value
            // is formatted with KatsayiBicimi.
            satirlar.Add(new[]
            {
                new DogalHucre(s.Duzey, zebra, true, null, 1, true),
                new DogalHucre(Miktar(s.Ss, KatsayiBicimi), zebra, false, null, 1, true),
                new DogalHucre(Miktar(s.S1, KatsayiBicimi), zebra, false, null, 1, true),
                new DogalHucre(Miktar(s.Pga, KatsayiBicimi), zebra, false, null, 1, true),
                new DogalHucre(Miktar(s.PgvCmS, KatsayiBicimi), zebra, false, null, 1, true),
                new DogalHucre(s.ZeminSinifi.Length > 0 ? s.ZeminSinifi : TekAtif, zebra, true, null, 1, true),
                new DogalHucre(Miktar(s.Fs, KatsayiBicimi), zebra, false, null, 1, true),
                new DogalHucre(Miktar(s.F1, KatsayiBicimi), zebra, false, null, 1, true),
                new DogalHucre(Miktar(s.Sds, KatsayiBicimi), zebra, true, null, 1, true),
                new DogalHucre(Miktar(s.Sd1, KatsayiBicimi), zebra, true, null, 1, true),
                new DogalHucre(Miktar(s.TaS, KatsayiBicimi), zebra, false, null, 1, true),
                new DogalHucre(Miktar(s.TbS, KatsayiBicimi), zebra, false, null, 1, true),
            });
        }
        return new DogalTablo(siniflama,
            new double[] { 9, 8, 8, 8, 9, 8, 7, 7, 9, 9, 8, 8 }, satirlar, false, 8.5);
    }

    /// <summary>Ikinci harfi buyuk olmayan metnin ilk harfini kucultur.</summary>
    private static string KucukHarfle(string s) =>
        !string.IsNullOrEmpty(s) && (s.Length <= 1 || !char.IsUpper(s[1]))
            ? s[..1].ToLower(OrtakDil.Kultur) + s[1..]
            : s;

    /// <summary>"X (Y)" bicimi; Y bossa yalniz X.</summary>
    private static string Parantezli(string X, string Y) => X.Length == 0 ? "" : Y.Length == 0 ? X : X + " (" + Y + ")";

    /// <summary>
    /// Any state other than the three listed ones is labelled as not checked.
    /// </summary>
    private static string BekciAdi(BekciDurumu d) => d switch
    {
        BekciDurumu.Uygun => OrtakDil.Sec("Uygun", "Suitable"),
        BekciDurumu.Uyari => OrtakDil.Sec("Uyari", "Warning"),
        BekciDurumu.Hata => OrtakDil.Sec("Kurallara aykiri", "Not conforming"),
        _ => OrtakDil.Sec("Denetim yapilmadi", "Not checked"),
    };

    private static string BirimEtiketi(VeriRaporu.Model.LogTabakasi t)
    {
        // The name comes from BirimAdi even when no legend record is found; the code suffix is
        // added only when a record exists, e.g. name A and code B give "A (B)".
        var kaydi = Ek6Lejant.Bul(t.LejantId);
        string ad = Ek6Lejant.BirimAdi(t);
        // An empty unit name yields TekAtif even if a legend record exists.
        if (ad.Length == 0) return TekAtif;
        return kaydi is null ? ad : ad + " (" + kaydi.Kod + ")";
    }

    /// <summary>Derinlik; sifir kotu biliniyorsa isaretli derinlik ve deniz kotu birlikte.</summary>
    private static string KotluDerinlik(VeriRaporuProjesi p, double L) =>
        p.Kunye.SifirKotuDenizM is double K ? Isaretli(L) + " (" + Miktar(K + L) : Miktar(L);

    /// <summary>
    /// Values within 1e-9 of zero count as zero and get "±"; e.g. 2.5 gives "+" before Miktar(2.5),
    /// and -2.5 gives "-" before the same magnitude.
    /// </summary>
    private static string Isaretli(double k) => (k > 1e-9 ? "+" : k < -1e-9 ? "-" : "±") + Miktar(Math.Abs(k));

    private static string LejantEtiketi(string Pa)
    {
        var kaydi = Ek6Lejant.Bul(Pa);
        // An id with no legend record gives TekAtif; otherwise the result is "name (code)".
        return kaydi is null ? TekAtif : kaydi.Ad + " (" + kaydi.Kod + ")";
    }

    /// <summary>
    /// A non-positive quality class and an empty category print TekAtif; for a sample that could
    /// not be taken, the upper-case notice is put directly in front of the description with no
    /// separator.
    /// </summary>
    private static Dictionary<string, string> NumuneSatiri(string M, VeriRaporu.Model.Numune a) => new()
    {
        ["No"] = M,
        ["Tur"] = a.TurKisaltma,
        ["Ust"] = Miktar(a.UstM),
        ["Alt"] = Miktar(a.AltM),
        ["KaliteSinifi"] = a.KaliteSinifi > 0 ? a.KaliteSinifi + "" : TekAtif,
        ["Kategori"] = a.Kategori.Length > 0 ? a.Kategori : TekAtif,
        ["Aciklama"] = (a.Alinamadi ? OrtakDil.Sec("ALINAMADI", "COULD NOT BE TAKEN") : "") + a.Aciklama,
    };

    /// <summary>Projedeki fotograflari kimlige gore toplar ve sondaj/cukur adiyla etiketler.</summary>
    private static List<RaporGorseli> Gorseller(VeriRaporuProjesi p, string kimlik)
    {
        var gorseller = new List<RaporGorseli>();
        // A photo belongs to the set when either its group or its own id equals kimlik.
        foreach (var f in p.Fotograflar.Where(x => x.Grup == kimlik || x.Kimlik == kimlik))
        {
            // Empty data and strings that are not valid Base64 are skipped, so one bad photo does
            // not stop the report.
            if (string.IsNullOrWhiteSpace(f.Base64)) continue;
            byte[] veri;
            try { veri = Convert.FromBase64String(f.Base64); } catch { continue; }
            // Only the first two bytes are checked: 0x89 0x50 opens the PNG signature, and
            // anything else is labelled image/jpeg.
            string tur = veri.Length > 3 && veri[0] == 0x89 && veri[1] == 0x50 ? "image/png" : "image/jpeg";
            // Borings are searched before pits; the first one whose photo id list contains this
            // photo supplies the name.
            string kuyuAdi = p.Sondajlar.FirstOrDefault(x => x.FotografKimlikleri.Contains(f.Kimlik))?.Ad
                ?? p.Cukurlar.FirstOrDefault(x => x.FotografKimlikleri.Contains(f.Kimlik))?.Ad;
            // The owner name is put in front with a dash unless the caption already starts with it
            // (ordinal, case-sensitive match), which avoids a doubled name; with no owner the
            // caption is used unchanged.
            string etiket = kuyuAdi is not null && f.Baslik.StartsWith(kuyuAdi, StringComparison.Ordinal)
                ? f.Baslik
                : (kuyuAdi is null ? f.Baslik : kuyuAdi + " — " + f.Baslik);
            gorseller.Add(new RaporGorseli(veri, tur, etiket));
        }
        return gorseller;
    }

    /// <summary>RGB degerini Word'e gecilen hex dizgisine cevirir.</summary>
    private static string Hex((byte R, byte G, byte B) rgb) => rgb.R.ToString("X2") + rgb.G.ToString("X2") + rgb.B.ToString("X2");

    /// <summary>Bir sondajin 0,5 m araliklarla dusey kuyu logu tablosu; formasyon rengi her satirdaki log tabakasindan alinir.</summary>
    public static DogalTablo Ek5Tablosu(VeriRaporuProjesi p, Sondaj x)
    {
        bool ingilizce = OrtakDil.IngilizceMi;
        // When DerinlikM is zero or negative, the depth of the layers is used as the final depth.
        double kH = x.DerinlikM > 0 ? x.DerinlikM : x.TabakaDerinligiM;
        const double YERHG = 0.5;
        // The 1e-9 keeps an exact multiple of 0.5 from gaining a row through rounding, and at
        // least one row is made; e.g. 10.0 m gives 20 rows, while 10.2 m gives 21 with the last
        // row running from 10.0 to 10.2.
        int gizAdet = Math.Max(1, (int)Math.Ceiling(kH / YERHG - 1e-9));

        string[] basliklar =
        {
            ingilizce ? "Depth" : "Derinlik", ingilizce ? "Unit" : "Birim", "SPT 0-15", "SPT 15-30", "SPT 30-45", "N30",
            "RQD (%)", "Doner Kesme Deneyi (kg/cm²)",
            "Pressuremeter (kg/cm²)", "TCR (%)", "SCR (%)", ingilizce ? "Lithology" : "Litoloji Kodu", ingilizce ? "Geological Description" : "Jeolojik Tanimlama", ingilizce ? "Depth" : "Derinlik",
        };
        // Fourteen widths, one per header; adding a column means changing both arrays and the row
        // built in the loop.
        double[] genislikler = { 6, 9, 4, 4, 4, 5, 6, 6, 4, 4, 4, 8, 30, 6 };

        var hucreler = new List<IReadOnlyList<DogalHucre>>
        {
            basliklar.Select(b => new DogalHucre(b, vurgu: true)).ToList(),
        };

        // Keeps the previous row's layer so that the start of a new layer can be detected by
        // reference.
        LogTabakasi oncekiTabake = null;
        for (int i = 0; i < gizAdet; i++)
        {
            // derinlikAlt is the shallower edge and derinlikUst the deeper one, capped at kH; e.g.
            // i = 3 gives 1.5 to 2.0 m.
            double derinlikAlt = i * YERHG, derinlikUst = Math.Min(kH, derinlikAlt + YERHG);
            // The layer is looked up at the midpoint, so a boundary inside a step goes to
            // whichever layer holds the middle, e.g. 1.75 m for the 1.5 to 2.0 m row.
            double G = (derinlikAlt + derinlikUst) / 2.0;
            var tabakasi = x.TabakaBul(G);
            var kalipKaydi = Ek6Lejant.Bul(tabakasi?.LejantId);
            string fonRenk = kalipKaydi is null ? null : Hex(kalipKaydi.Rgb);
            // dondu is true only on the first row of each layer, which alone prints the
            // description and legend code and is shaded TekSatirDoku; later rows of the same layer
            // get ArakTabakaZeminDoku, and rows with no layer get no shading.
            bool dondu = tabakasi is not null && !ReferenceEquals(tabakasi, oncekiTabake);
            string vurgu = tabakasi is null ? null : dondu ? DogalTablo.TekSatirDoku : DogalTablo.ArakTabakaZeminDoku;
            oncekiTabake = tabakasi;

            // Sample abbreviations whose top depth lies in the half-open range [derinlikAlt,
            // derinlikUst) are joined with commas; the half-open bound keeps a sample at exactly
            // 1.0 m out of two rows.
            string numuneler = string.Join(", ", x.Numuneler.Where(n => derinlikAlt <= n.UstM && n.UstM < derinlikUst).Select(n => n.TurKisaltma));
            // Only the first SPT, pressuremeter test and core run starting in the range are shown;
            // any others in the same 0.5 m are not listed.
            var spt = x.Sptler.FirstOrDefault(s => derinlikAlt <= s.DerinlikM && s.DerinlikM < derinlikUst);
            var presiyo = x.Presiyometreler.FirstOrDefault(s => derinlikAlt <= s.DerinlikM && s.DerinlikM < derinlikUst);
            var karot = x.Karotlar.FirstOrDefault(s => derinlikAlt <= s.UstM && s.UstM < derinlikUst);
            bool araliktaKarot = karot is not null && karot.UstM >= derinlikAlt && karot.UstM < derinlikUst;
            // A stored description is used when present; a blank one is generated by
            // Deskripsiyon.Uret from the boring, the layer and the lab results.
            string tanim = dondu
                ? (string.IsNullOrWhiteSpace(tabakasi.Tanim) ? Deskripsiyon.Uret(x, tabakasi, p.LabSonuclari) : tabakasi.Tanim)
                : "";
            string lejantKodu = dondu && kalipKaydi is not null ? kalipKaydi.Kod : "";
            // The marker is appended to the depth cell of the single row whose range contains
            // SonGarnerexM.
            string suSeviyesi = x.SonGarnerexM is not null && x.SonGarnerexM.Value >= derinlikAlt && x.SonGarnerexM.Value < derinlikUst
                ? " Akma " + Miktar(x.SonGarnerexM.Value)
                : "";

            // The fourteen cells follow the header order, and the last one repeats the deeper
            // depth of the row.
            hucreler.Add(new List<DogalHucre>
            {
                new(Miktar(derinlikAlt) + suSeviyesi, null, false, null, 1, true),
                new(numuneler, null, false, null, 1, true),
                new(spt is { } ? SptGosterim.Kademe(spt, 0) : "", null, false, null, 1, true),
                new(spt is { } ? SptGosterim.Kademe(spt, 1) : "", null, false, null, 1, true),
                new(spt is { } ? SptGosterim.Kademe(spt, 2) : "", null, false, null, 1, true),
                new(spt is { } ? SptGosterim.NMetni(spt) : "", null, spt is { }, null, 1, true),
                new(araliktaKarot ? Deger(karot.RqdYuzde) : "", null, false, null, 1, true),
                new("", null, false, null, 1, true),
                new(presiyo is { } ? DegerKisa(presiyo.PlKgCm2) : "", null, false, null, 1, true),
                new(araliktaKarot ? Deger(karot.TcrYuzde) : "", null, false, null, 1, true),
                new(araliktaKarot ? Deger(karot.ScrYuzde) : "", null, false, null, 1, true),
                new(lejantKodu, fonRenk, true, vurgu, 1, true),
                new(tanim, null, false, vurgu, 1, false),
                new(Miktar(derinlikUst), null, false, null, 1, true),
            });
        }

        // The title joins the boring and project names, the final depth, the SonGarnerexM depth or
        // TekAtif, the start and end dates and the responsible engineer; this table also takes
        // true as its fourth argument and a smaller font size of 7.
        return new DogalTablo(
            (ingilizce ? "Borehole " : "Sondaj ") + x.Ad + " — " + p.Kunye.ProjeAdi + " — "
                + (ingilizce ? "Final Depth " : "Son Derinlik ") + Miktar(kH) + " m" + "; "
                + (ingilizce ? "Ground Water Depth " : "Yeralti Su Derinligi ") + (x.SonGarnerexM is null ? TekAtif : Miktar(x.SonGarnerexM.Value) + " m") + "; "
                + (ingilizce ? "Flush Return " : "Su Kaybi ") + (x.SonGarnerexM is null ? TekAtif : Miktar(x.SonGarnerexM.Value) + " m" ) + " — "
                + x.BaslamaTarihi + ".." + x.BitisTarihi + " — " + (ingilizce ? "Engineering Geologist: " : "Muhendis: ") + x.SorumluJeolojiMuhendisi,
            genislikler, hucreler, true, 7);
    }

    /// <summary>Sondaj ve cukur loglarinda kullanilan lejant kayitlari ile ozel birimlerin tablosu.</summary>
    public static DogalTablo LejantTablosu(VeriRaporuProjesi p)
    {
        bool ingilizce = OrtakDil.IngilizceMi;
        // Legend ids used by any boring or pit layer, each listed once in first-seen order; null
        // ids are dropped here and handled by the custom-unit loop below.
        var lejantKodlari = p.Sondajlar.SelectMany(x => x.Tabakalar)
            .Concat(p.Cukurlar.SelectMany(x => x.Tabakalar))
            .Select(t => t.LejantId)
            .Where(k => k is not null)
            .Distinct()
            .ToList();

        var satirlar = new List<IReadOnlyList<DogalHucre>>
        {
            new List<DogalHucre>
            {
                new(ingilizce ? "Unit" : "Birim", DogalTablo.TekSatirDoku, true, null, 1, true),
                new(ingilizce ? "Graph" : "Grafik", DogalTablo.TekSatirDoku, true, null, 1, true),
                new(ingilizce ? "General Lithological Definition" : "Genel Birim Tanimi", DogalTablo.TekSatirDoku, true, null, 1, false),
                new(ingilizce ? "Color" : "Renk", DogalTablo.TekSatirDoku, true, null, 1, false),
            },
        };
        foreach (var kod in lejantKodlari)
        {
            var kalip = Ek6Lejant.Bul(kod);
            // Ids with no legend record are left out of the table.
            if (kalip is null) continue;
            satirlar.Add(new[]
            {
                new DogalHucre("", Hex(kalip.Rgb), false, null, 1, false),
                new DogalHucre(kalip.Kod, null, true, null, 1, true),
                new DogalHucre(kalip.Ad, null, false, null, 1, false),
                new DogalHucre(kalip.RenkAdi, null, false, null, 1, false),
            });
        }
        // Layers with no legend id but a non-blank user unit name give one row per distinct pair
        // of name and colour, and the first layer of each group supplies that row.
        foreach (var t in p.Sondajlar.SelectMany(x => x.Tabakalar).Concat(p.Cukurlar.SelectMany(x => x.Tabakalar))
                    .Where(t => t.LejantId is null && t.KullaniciBirimAdi.Trim().Length > 0)
                    .GroupBy(t => (Ad: t.KullaniciBirimAdi, Renk: t.Renk))
                    .Select(g => g.First()))
        {
            var ozel = Ek6Lejant.Bul(t.LejantId);
            satirlar.Add(new[]
            {
                new DogalHucre("", ozel is not null ? Hex(ozel.Rgb) : null, false, null, 1, false),
                new DogalHucre(ozel?.Kod ?? TekAtif, null, true, null, 1, true),
                new DogalHucre(t.KullaniciBirimAdi.Trim() + (ingilizce ? " (Custom Unit)" : " (Ozel Birim)"), null, false, null, 1, false),
                new DogalHucre(ozel?.RenkAdi ?? TekAtif, null, false, null, 1, false),
            });
        }
        // Four widths adding up to 100.
        return new DogalTablo(ingilizce ? "Legend" : "Lejant",
            new double[] { 10, 12, 50, 28 }, satirlar, false, 9);
    }

    /// <summary>"Deger / Aciklama" iki sutunlu tablonun ortak sablonu.</summary>
    private static DogalTablo TabloYap(string baslik, IEnumerable<(string Deger, string Aciklama)> satirlar, bool sabit)
    {
        // Each pair becomes a two-cell row with default cell settings; the widths are fixed at 45
        // and 55, and sabit is passed on unchanged.
        var hucreler = satirlar.Select(s => (IReadOnlyList<DogalHucre>)new[] { new DogalHucre(s.Deger), new DogalHucre(s.Aciklama) }).ToList();
        return new DogalTablo(baslik, new double[] { 45, 55 }, hucreler, sabit, 9);
    }
}
