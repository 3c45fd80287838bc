/*
 * Turns an MSE (reinforced soil) retaining wall alternative and its precomputed MseVeri into
 * drawing content on a Pafta sheet. The content is numbered backfill notes, a reinforcement row
 * table, an optional quantity table, and a grid of staged construction sections followed by a
 * strip placement table. MseDetayBloklari stacks the design data, the row table, the notes and the
 * quantities downward from a given top y. Each helper returns the y where the next block may
 * start. MseKademePaftasiCiz builds its stages with MseAsamalari and hatches partial fill with the
 * MseKirp polygon clipper. All text goes through Dl with a Turkish and an English variant.
 */
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

/// <summary>
/// İstinat yapısı alternatifinden DXF çizim çıktısı üretir.
/// </summary>
public static partial class RetainingDxfExport
{
    // Dolgu koşulları — rapordaki sınır değerlerle aynı
    private static List<string> MseDolguSartlari(RetainingWallAlternative wall, RetainingModuleSettings s)
    {
        // Builds eight numbered backfill notes, each as one Dl(Turkish, English) string; only note
        // 3 varies, choosing between a geosynthetic chemistry note and a steel corrosion note.
        var liste = new List<string>();
        // Local formatter that applies the Inv format provider, so the numbers in the notes are
        // written with that provider's decimal separator, e.g. 1.9 with "0.00" gives "1.90" under
        // the invariant culture.
        string Bicim(double d, string bicim) => d.ToString(bicim, Inv);
        liste.Add(Dl(
            $"1. Donatılı dolgu SEÇİLMİŞ malzemedir. Tasarım değerleri: γr = {Bicim(s.ReinforcedFillUnitWeight, "0.00")} t/m³, φr = {Bicim(s.MseDolguPhi, "0.0")}° " +
            $"(kayma direnci deneyle doğrulanır; deney sayısı ve yöntemi {MseSart}).",
            $"1. The reinforced fill is a SELECT material. Design values: γr = {Bicim(s.ReinforcedFillUnitWeight, "0.00")} t/m³, φr = {Bicim(s.MseDolguPhi, "0.0")}° " +
            $"(shear strength verified by testing; number and method of tests {MseSartMetni})."));
        liste.Add(Dl(
            $"2. En büyük dane boyu 100 mm; 0,075 mm elekten geçen ince tane oranı en çok %15 (raporun 2.1 bölümü ve FHWA NHI-10-024 ile aynı). " +
            $"Plastisite indisi sınırı: {MseSart}.",
            $"2. Maximum particle size 100 mm; fines passing the 0.075 mm sieve at most 15 % (same as report section 2.1 and FHWA NHI-10-024). " +
            $"Plasticity index limit: {MseSartMetni}."));
        // Any reinforcement type other than Geosentetik falls to the steel branch and gets the
        // corrosion allowance text built from MseKorozyonPayi.
        if (wall.MseDonatiTipi == RetainingMseDonati.Geosentetik)
        {
            liste.Add(Dl(
                $"3. Geosentetik ({wall.MsePolimer}) için dolgunun kimyasal uygunluğu (pH, mikrobiyal ortam) tasarım azaltma katsayılarına uygun olmalıdır; sınır değerler {MseSart}.",
                $"3. For the geosynthetic ({wall.MsePolimer}) the chemical suitability of the fill (pH, microbial environment) must match the design reduction factors; limits {MseSartMetni}."));
        }
        else
        {
            liste.Add(Dl(
                $"3. Dayanıklılık/korozyon: pH 5–10 ve elektrik özdirenci > 3000 Ω·cm (raporla aynı); çelik donatıda {Bicim(wall.MseKorozyonPayi, "0.0")} mm korozyon payı bu koşula göre alınmıştır. " +
                $"Klorür ve sülfat sınırları: {MseSart}.",
                $"3. Durability/corrosion: pH 5–10 and electrical resistivity > 3000 Ω·cm (same as the report); the {Bicim(wall.MseKorozyonPayi, "0.0")} mm corrosion allowance of the steel assumes these conditions. " +
                $"Chloride and sulfate limits: {MseSartMetni}."));
        }
        // The lift note quotes the wall's own strip vertical spacing, so the "each row at a lift
        // level" statement follows whatever Sv the alternative carries.
        liste.Add(Dl(
            $"4. Serim: en çok 30 cm gevşek tabaka; standart Proctor'un %95'i (yol dolgusunda %97) sıkılık. " +
            $"Sıra aralığı Sv = {Bicim(wall.MseStripVerticalSpacing, "0.00")} m olduğundan her şerit sırası bir tabaka kotuna denk getirilir.",
            $"4. Placement: loose lifts of at most 30 cm; compaction 95 % of standard Proctor (97 % under roads). " +
            $"With Sv = {Bicim(wall.MseStripVerticalSpacing, "0.00")} m each reinforcement row is aligned with a lift level."));
        liste.Add(Dl(
            $"5. Ön yüzün ilk 1,5 m'lik şeridinde ağır silindir kullanılmaz; bu bölgede hafif sıkıştırma ekipmanı kullanılır (ekipman: {MseSart}).",
            $"5. No heavy roller within the first 1.5 m behind the facing; light compaction equipment is used there (equipment: {MseSartMetni})."));
        liste.Add(Dl(
            "6. Donatı serilmeden önce tabaka düzgün ve gergin olmalı; donatı dolguyla tam temas etmeli, panel bağlantısı projedeki toleransta yapılmalı. " +
            "Donatı üzerinde ilk geçiş hafif ekipmanla, dönüş ve ani fren yapılmadan yapılır.",
            "6. Before the reinforcement is laid the lift must be smooth and taut; full contact with the fill and panel connection within the project tolerance. " +
            "The first pass over the reinforcement is made with light equipment without turning or sudden braking."));
        liste.Add(Dl(
            "7. Dolgu içinde su birikmemeli: panel arkası drenaj/filtre ve yüzey suyu drenajı uygulama detaylarına göre yapılır (UYGULAMA DETAYLARI paftası).",
            "7. No water may accumulate in the fill: drainage/filter behind the facing and surface drainage are built per the application details (APPLICATION DETAILS sheet)."));
        liste.Add(Dl(
            "8. Bu paftadaki sınır değerlerden ayarlarda tanımlı olmayanlar projenin teknik şartnamesine göre netleştirilir; şartname değerleri bu notu geçerli kılar.",
            "8. Limits not defined in the settings are fixed per the project technical specification; specification values override this note."));
        // Callers pass this list to MseNot as the body of the notes block, in the order added
        // here.
        return liste;
    }

    /// <summary>
    /// Stacks the design data notes, the row table with its footnote, the backfill notes and, when
    /// metraj is true, the quantity table, each placed below the y returned by the block above it.
    /// </summary>
    private static void MseDetayBloklari(Pafta p, RetainingWallAlternative wall, RetainingModuleSettings s,
                                         MseVeri v, double x0, double yUst, bool metraj = true)
    {
        var yazi = p.Yazi;
        // MseNot returns the y below the block it drew, and that value becomes the running cursor
        // for everything that follows.
        double y = MseNot(p, x0, yUst, Dl("TOPRAKARME TASARIM VERİLERİ", "REINFORCED SOIL DESIGN DATA"),
            MseTasarimSatirlari(wall, s, v), 110);
        y -= yazi * 1.5;

        // Sıra tablosu — rapordaki iç stabilite tablosunun birebir aynısı (üstten alta)
        var baslik = new[]
        {
            Dl("SIRA", "ROW"), Dl("KOT (m)", "LEVEL (m)"), "z (m)", "Tmax (t)", "Ta (t)", "Tmax/Ta",
            "La (m)", "Le (m)", "Pr (t)", Dl("SIYRILMA", "PULLOUT"),
        };
        var satirlar = new List<string[]>();
        // Walks the strip rows from index N-1 down to 0 so the table lists the highest row first,
        // since Seritler is indexed from the bottom row upward.
        for (int k = v.N - 1; k >= 0; k--)
        {
            var kat = v.Ic[k];
            // z is the depth of the row below the crest, e.g. TopY 6.0 and a row at 1.5 give z =
            // 4.50.
            double z = v.TopY - v.Seritler[k].Item1;
            // A row with no internal stability result (Ic[k] null) still gets its label, level and
            // depth, with "-" in all seven calculation columns.
            satirlar.Add(new[]
            {
                "S" + v.No(k),
                MseKot(wall, v.Seritler[k].Item1, v.TopY),
                Say(z, 2),
                kat == null ? "-" : Say(kat.Tmax, 2),
                kat == null ? "-" : Say(kat.Ta, 2),
                kat == null ? "-" : Say(kat.KopmaOrani, 2),
                kat == null ? "-" : Say(kat.La, 2),
                kat == null ? "-" : Say(kat.Le, 2),
                kat == null ? "-" : Say(kat.Pr, 2),
                kat == null ? "-" : Say(kat.SiyrilmaOrani, 2),
            });
        }
        // MseTablo returns the y below the table; the footnote is then written 1.5 text heights
        // under that point.
        y = MseTablo(p, x0, y, Dl("DONATI SIRA TABLOSU (iç stabilite, üstten alta)", "REINFORCEMENT ROW TABLE (internal stability, top to bottom)"),
            baslik, satirlar, "MSE_TABLO");
        p.Text(x0, y - yazi * 1.5, yazi * 0.75, "MSE_TABLO",
            Dl("Tmax/Ta ve sıyrılma oranı 1'in altında olmalıdır; birimler t (şerit) veya t/m (geosentetik). " +
               "Kaynak: toprakarme iç stabilite hesabı (rapordaki tabloyla aynı).",
               "Tmax/Ta and the pullout ratio must be below 1; units t (strip) or t/m (geosynthetic). " +
               "Source: reinforced-soil internal stability calculation (same as the report table)."), 0, false);
        // The 4 text-height drop leaves room for the footnote drawn just above, so the notes block
        // does not overlap it.
        y -= yazi * 4;

        y = MseNot(p, x0, y, Dl("DOLGU ŞARTLARI / NOTLAR", "BACKFILL REQUIREMENTS / NOTES"), MseDolguSartlari(wall, s), 110);

        // The quantity table's returned y is discarded, so nothing is drawn after it by this
        // method.
        if (metraj)
            MseMetrajTablosu(p, wall, s, x0, y - yazi * 2);
    }

    /// <summary>
    /// Draws the quantity table for the wall from RetainingMaliyet.MseMetraji, with a TOTAL column
    /// only when a wall length is known, then writes footnotes under it and returns the y of the
    /// last footnote.
    /// </summary>
    private static double MseMetrajTablosu(Pafta p, RetainingWallAlternative wall, RetainingModuleSettings s, double x0, double yUst)
    {
        var met = RetainingMaliyet.MseMetraji(wall, s);
        // With no quantity result nothing is drawn and the starting y is returned, so a caller's
        // cursor does not move.
        if (met == null) return yUst;
        double yazi = p.Yazi;

        double? duvarL = met.DuvarUzunlukM;
        bool geosentetik = wall.MseDonatiTipi == RetainingMseDonati.Geosentetik;
        string[] baslik;
        // The header width decides the row width: 4 columns with a total for length L, 3 columns
        // per metre of wall without it.
        if (duvarL is double L0)
            baslik = new[] { Dl("KALEM", "ITEM"), Dl("BİRİM", "UNIT"), Dl("1 m DUVAR", "PER 1 m WALL"),
                             Dl("TOPLAM (L = " + Say(L0, 2) + " m)", "TOTAL (L = " + Say(L0, 2) + " m)") };
        else
            baslik = new[] { Dl("KALEM", "ITEM"), Dl("BİRİM", "UNIT"), Dl("1 m DUVAR", "PER 1 m WALL") };
        var satirlar = new List<string[]>();
        // Null values print as "-" so a missing total still fills its cell.
        string Bicim(double? d, string bicim) => d is double x ? x.ToString(bicim, Inv) : "-";
        // Appends one quantity row; d is the decimal count, e.g. d = 2 builds the format "0.00",
        // so 3.5 prints "3.50".
        void Satir(string ad, string birim, double? birim1, double? toplam, int d)
        {
            // When the per-metre value is missing the row carries only three cells, with "-" in
            // the per-metre cell, whatever the header width.
            if (birim1 == null) { satirlar.Add(new[] { ad, birim, "-" }); return; }
            if (duvarL is double L)
                satirlar.Add(new[] { ad, birim, Bicim(birim1, "0." + new string('0', d)),
                                     Bicim(toplam, "0." + new string('0', d)) });
            else
                satirlar.Add(new[] { ad, birim, Bicim(birim1, "0." + new string('0', d)) });
        }

        string birimAd = geosentetik ? Dl("geosentetik", "geosynthetic") : Dl("şerit", "strip");
        foreach (var sr in met.Siralar)
            Satir(Dl($"S{sr.Sira} {birimAd} boyu (z = {Say(sr.Z, 2)} m)", $"S{sr.Sira} {birimAd} length (z = {Say(sr.Z, 2)} m)"), "m", sr.MetreBasina, sr.Toplam, 2);
        if (met.Serit != null)
            Satir(geosentetik ? Dl($"TOPLAM GEOSENTETİK BOYU ({met.Siralar.Count} sıra)", $"TOTAL GEOSYNTHETIC LENGTH ({met.Siralar.Count} rows)")
                              : Dl($"TOPLAM ŞERİT BOYU ({met.Siralar.Count} sıra)", $"TOTAL STRIP LENGTH ({met.Siralar.Count} rows)"),
                  "m", met.Serit.MetreBasina, met.Serit.Toplam, 2);
        if (met.Cephe != null)
            Satir(Dl("Ön yüz (cephe) alanı", "Facing area"), "m2", met.Cephe.MetreBasina, met.Cephe.Toplam, 2);
        // Wrap-around facing has no separate facing elements, so the panel course count row is
        // added only for other facing types.
        if (wall.MseFacingType != RetainingMseFacing.WrapAround)
        {
            if (duvarL is double L)
                satirlar.Add(new[] { Dl("Ön yüz elemanı — düşeyde sıra (kesit)", "Facing elements — rows in height (section)"),
                                     Dl("adet", "pcs"), met.PanelSirasi.ToString(Inv), Dl("panel genişliğine göre", "per panel width") });
            else
                satirlar.Add(new[] { Dl("Ön yüz elemanı — düşeyde sıra (kesit)", "Facing elements — rows in height (section)"),
                                     Dl("adet", "pcs"), met.PanelSirasi.ToString(Inv) });
        }
        if (met.DonatiliDolgu != null)
            Satir(Dl("Donatılı dolgu bloğu (rapor: gövde hacmi)", "Reinforced fill block (report: body volume)"),
                  "m3", met.DonatiliDolgu.MetreBasina, met.DonatiliDolgu.Toplam, 2);
        // The retained fill row appears only when a per-metre volume exists; its total may still
        // be null and then prints "-".
        if (met.TutulanDolguMetre is double tut)
            Satir(Dl("Tutulan (geri) dolgu", "Retained fill (backfill)"), "m3", tut, met.TutulanDolguToplam, 2);
        // The levelling pad row is always present with "-" values, matched to the 3- or 4-column
        // layout.
        satirlar.Add(duvarL == null
            ? new[] { Dl("Yastık (tesviye) betonu", "Levelling pad concrete"), "m3", "-" }
            : new[] { Dl("Yastık (tesviye) betonu", "Levelling pad concrete"), "m3", "-", "-" });

        string baslikAd = duvarL is double Ld
            ? Dl("TOPRAKARME METRAJI (duvarın tamamı, L = " + Say(Ld, 2) + " m ve 1 m duvar)",
                 "REINFORCED SOIL QUANTITIES (whole wall, L = " + Say(Ld, 2) + " m, and per 1 m wall)")
            : Dl("TOPRAKARME METRAJI (1 m duvar) - DUVAR UZUNLUĞU GİRİLMEDİ",
                 "REINFORCED SOIL QUANTITIES (per 1 m wall) - WALL LENGTH NOT ENTERED");
        // The table goes on the MseMetrajKatmani layer, and the footnotes below it use the same
        // layer.
        double yeni = MseTablo(p, x0, yUst, baslikAd, baslik, satirlar, MseMetrajKatmani);

        var dipnot = new List<string>();
        if (duvarL == null)
            dipnot.Add(Dl("UYARI - Duvar toplam uzunluğu (L) girilmedi: metraj 1 m duvar şeridi içindir; toplam metraj üretilmedi.",
                          "WARNING - Wall total length (L) not entered: quantities are per 1 m wall strip; no totals were produced."));
        // The strip footnote shows AdetMetre as the strips per metre of wall (1/Sh), e.g. Sh =
        // 0.75 m would read 1.33 pcs/m.
        dipnot.Add(geosentetik
            ? Dl("Geosentetik boyu 1 m duvar genişliği başınadır (m/m).", "Geosynthetic length is per 1 m of wall width (m/m).")
            : Dl($"Şerit boyu = sıra sayısı × L × (1/Sh), 1/Sh = {Say(met.AdetMetre, 2)} adet/m.",
                 $"Strip length = rows × L × (1/Sh), 1/Sh = {Say(met.AdetMetre, 2)} pcs/m."));
        dipnot.Add(Dl("Panel/blok genişliği ve yastık betonu ölçüsü modelde yok: adet ve hacim proje şartnamesine göre (yastık şematik çizilmiştir).",
                      "Panel/block width and levelling pad size are not modelled: count and volume per project specification (the pad is drawn schematically)."));
        dipnot.Add(Dl("Kaynak: Word raporundaki metraj (Toplam Metraj tablosu ve Arka Dolgu Hacmi) ile aynı hesap.",
                      "Source: same calculation as the Word report quantities (Total Quantities table and Retained Fill Volume)."));
        foreach (var m in dipnot)
        {
            // Each footnote sits 1.4 text heights below the previous one, starting from the
            // table's returned y.
            yeni -= yazi * 1.4;
            p.Text(x0, yeni, yazi * 0.75, MseMetrajKatmani, m, 0, false);
        }
        return yeni;
    }

    // Kademeli yapım aşamaları: kazı, panel sıraları, dolgu–şerit döngüsü ve tamamlama.
    // Aynı panel sırası ve dolgu kotuna düşen ardışık aşamalar birleştirilir.
    private static List<MseAsama> MseAsamalari(RetainingWallAlternative wall, RetainingModuleSettings s, MseVeri v)
    {
        // Builds candidate stages for excavation, the first course, the fill cycle, an
        // intermediate stage, the last course and completion, then merges neighbours that reach
        // the same panel course and fill level. The first strip row (Seritler[0]) is read, so at
        // least one strip row is needed.
        int np = v.Paneller.Count;
        // Top elevation of panel course sira (1-based), taken as the highest vertex of that panel;
        // sira is clamped to np so a course beyond the last one reads the top panel.
        double PanelUst(int sira) => v.Paneller[Math.Min(sira, np) - 1].Max(q => q.Y);
        string K(double y) => MseKot(wall, y, v.TopY);

        // Each candidate records the panel courses placed by the end of the stage (Panel), the
        // fill level reached (Dolgu), whether it is the completion stage (Bitis), and its
        // bilingual description lines.
        var adaylar = new List<(string BaslikTr, string BaslikEn, int Panel, double Dolgu, bool Bitis, string[] Tr, string[] En)>();
        adaylar.Add(("KAZI VE TEMEL HAZIRLIĞI", "EXCAVATION AND FOUNDATION PREPARATION", 0, v.TabanY, false,
            new[]
            {
                "Temel kazısı kabul kotuna (" + K(v.TabanY) + ") indirilir; temel zemini düzeltilip sıkıştırılır ve kabul edilir.",
                "Yastık (temizlik) betonu dökülür; ölçüsü ve sınıfı proje şartnamesine göre.",
                "Panel yerleşim aksları işaretlenir.",
            },
            new[]
            {
                "Excavate to the accepted level (" + K(v.TabanY) + "); level, compact and approve the foundation soil.",
                "Place the leveling (blinding) concrete; size and class " + MseSartMetni + ".",
                "Set out the panel alignment.",
            }));
        // Math.Min(1, np) gives 0 panels for a wall with no panel list, and the excavation stage
        // uses the same 0.
        adaylar.Add(("İLK PANEL SIRASI VE İLK ŞERİT", "FIRST PANEL COURSE AND FIRST STRIP ROW", Math.Min(1, np), v.Seritler[0].Item1, false,
            new[]
            {
                "İlk panel sırası yastık betonu üzerine yerleştirilir ve geçici destekle düşey tutulur.",
                "Dolgu 1. imalat sırasının kotuna (" + K(v.Seritler[0].Item1) + ") kadar serilip sıkıştırılır; şerit paneline bağlanır.",
                "Panel arkasına filtre/geotekstil ve drenaj hattı yerleştirilir.",
            },
            new[]
            {
                "Set the first panel course on the leveling concrete and brace it plumb.",
                "Place and compact fill up to the first row level (" + K(v.Seritler[0].Item1) + "); connect the strip to the panel.",
                "Install the filter/geotextile and drain line behind the panels.",
            }));
        // The panel 1 cycle stage needs a second course to place, so it is added only with two or
        // more panels.
        if (np >= 2)
        {
            double ust1 = PanelUst(1);
            adaylar.Add(("DOLGU – ŞERİT DÖNGÜSÜ (1. PANEL TAMAM)", "FILL – STRIP CYCLE (PANEL 1 COMPLETE)", 2, ust1, false,
                new[]
                {
                    "Dolgu birinci panel üstüne (" + K(ust1) + ") kadar tabaka tabaka çıkılır; her şerit sırası kendi kotunda serilir.",
                    "İkinci panel sırası yerleştirilir, derz aralıkları ve düşeylik kontrol edilir.",
                    $"Şerit sıra aralığı Sv = {Say(v.Sv, 2)} m, yatay aralık Sh = {Say(v.Sh, 2)} m.",
                },
                new[]
                {
                    "Fill is raised in lifts to the top of panel 1 (" + K(ust1) + "); each strip row is laid at its own level.",
                    "Set the second panel course; check joint widths and plumb.",
                    $"Row spacing Sv = {Say(v.Sv, 2)} m, horizontal spacing Sh = {Say(v.Sh, 2)} m.",
                }));
        }
        if (np >= 4)
        {
            // Integer halving sets the intermediate snapshot, e.g. np = 6 shows panel 4 being set
            // with fill at the top of panel 3, and np = 4 shows panel 3 with fill at the top of
            // panel 2.
            int araPanel = np / 2 + 1;
            double araKot = PanelUst(np / 2);
            adaylar.Add(("DÖNGÜNÜN TEKRARI (ARA KADEME)", "REPEATING CYCLE (INTERMEDIATE STAGE)", araPanel, araKot, false,
                new[]
                {
                    "Panel – dolgu – şerit döngüsü her panel sırası için tekrarlanır; bu aşamada dolgu " + K(araKot) + " kotundadır.",
                    "Her tabaka sıkıştırma kontrolünden geçmeden bir sonraki şerit sırasına geçilmez.",
                },
                new[]
                {
                    "The panel – fill – strip cycle repeats for each panel course; at this stage the fill is at " + K(araKot) + ".",
                    "No next strip row is laid before each lift passes the compaction check.",
                }));
        }
        // The last strip row is the highest one, because Seritler is ordered from the bottom row
        // upward.
        double sonSerit = v.Seritler[v.Seritler.Count - 1].Item1;
        adaylar.Add(("SON PANEL VE SON ŞERİT SIRASI", "LAST PANEL AND LAST STRIP ROW", np, sonSerit, false,
            new[]
            {
                "Son panel sırası yerleştirilir; en üst şerit sırası (" + K(sonSerit) + ") serilir.",
                "Kret altı dolgu kalınlığı ve başlık/üst örtü kotları kontrol edilir.",
            },
            new[]
            {
                "Place the last panel course; lay the top strip row (" + K(sonSerit) + ").",
                "Check the fill thickness below the crest and the coping/top cover levels.",
            }));
        // The completion stage is marked Bitis so it is never merged away, even when its panel
        // count and fill match the stage before.
        adaylar.Add(("TAMAMLAMA: KRET, YÜZEY DRENAJI, ÖN YÜZ BİTİRME", "COMPLETION: CREST, SURFACE DRAINAGE, FACING FINISH", np, v.TopY, true,
            new[]
            {
                "Dolgu kret kotuna (" + K(v.TopY) + ") tamamlanır; üst örtü/kaplama ve yüzey suyu drenajı yapılır.",
                "Panel derzleri ve baş kısım (başlık) projeye göre bitirilir; geçici destekler sökülür.",
            },
            new[]
            {
                "Complete the fill to the crest level (" + K(v.TopY) + "); build the top cover/pavement and surface drainage.",
                "Finish panel joints and the coping per the project; remove temporary bracing.",
            }));

        var asamalar = new List<MseAsama>();
        // NaN fill and panel -1 can match nothing, and the Count > 0 test also keeps the first
        // candidate.
        double sonDolgu = double.NaN;
        int sonPanel = -1;
        foreach (var aday in adaylar)
        {
            // A candidate is compared only with the last kept stage, e.g. with np = 1 and a single
            // strip row, the last course stage repeats panel 1 at Seritler[0] and is dropped.
            if (asamalar.Count > 0 && !aday.Bitis && Math.Abs(aday.Dolgu - sonDolgu) < 1e-6 && aday.Panel == sonPanel)
                continue;
            // Numbers come from the kept count, so they stay consecutive after merging;
            // MseKademePaftasiCiz uses them for grid placement.
            asamalar.Add(new MseAsama(asamalar.Count + 1, aday.BaslikTr, aday.BaslikEn, aday.Panel, aday.Dolgu, aday.Bitis, aday.Tr, aday.En));
            sonDolgu = aday.Dolgu;
            sonPanel = aday.Panel;
        }
        return asamalar;
    }

    // Poligonu yMax kotunun altında kalan kısma kırpar (dolgu taraması için).
    private static List<RPoint> MseKirp(IReadOnlyList<RPoint> poly, double yMax)
    {
        // Clips the polygon against the half-plane y ≤ yMax, edge by edge, keeping vertices on or
        // below the level and adding crossing points on the level. For example, the square
        // (0,0),(2,0),(2,2),(0,2) with yMax = 1 gives (2,0),(2,1),(0,1),(0,0).
        var cikti = new List<RPoint>();
        for (int k = 0; k < poly.Count; k++)
        {
            var a = poly[k]; var b = poly[(k + 1) % poly.Count];
            // The 1e-9 tolerance keeps vertices lying exactly on the cut level inside, so they are
            // not replaced by computed intersections.
            bool aIc = a.Y <= yMax + 1e-9;
            if (b.Y <= yMax + 1e-9)
            {
                // The edge enters the kept region: t is the fraction along a→b where y reaches
                // yMax, and that point is added before b. The Y values differ here, so the
                // division is defined.
                if (!aIc) { double t = (yMax - a.Y) / (b.Y - a.Y); cikti.Add(new RPoint(a.X + t * (b.X - a.X), yMax)); }
                cikti.Add(new RPoint(b.X, b.Y));
            }
            else if (aIc)
            {
                // The edge leaves the kept region, so only its crossing point is added and the
                // outside end b is dropped.
                double t = (yMax - a.Y) / (b.Y - a.Y); cikti.Add(new RPoint(a.X + t * (b.X - a.X), yMax));
            }
        }
        return cikti;
    }

    /// <summary>
    /// Draws one section per construction stage in a three-column grid, with a wrapped description
    /// under each cell, and then a strip placement table below the lowest text. It returns 0 and
    /// the y below that table.
    /// </summary>
    private static (double yHucre, double yUst) MseKademePaftasiCiz(
        Pafta p, RetainingWallAlternative wall, RetainingModuleSettings s, MseVeri v)
    {
        double yazi = p.Yazi;
        var geo = RetainingGeometry.WallBounds(wall);

        var asamalar = MseAsamalari(wall, s, v);
        const int sutun = 3;                       // 3 kesit yan yana
        // Each cell is the wall's horizontal extent plus 7.0 m of margin wide and the wall height
        // plus 4.6 m tall, so neighbouring sections and titles do not touch.
        double hucreG = geo.MaxX - geo.MinX + 7.0;
        double hucreY = v.H + 4.6;

        // Front boundary x just above the base and front ground level (crest minus passive depth)
        // are the same for every stage, so they are computed once.
        double onXT = RetainingGeometry.PassiveBoundaryXAtY(wall, v.TabanY + 1e-6);
        double zeminT = v.TopY - RetainingGeometry.PassiveSurfaceDepth(wall);

        // Tracks the lowest description line over all cells; starting at 0 keeps it at or below
        // the first row's origin.
        double yDip = 0;
        foreach (var asama in asamalar)
        {
            // No is 1-based, so for example stage 4 goes to column 0 of the second row. ox removes
            // MinX so each cell's left edge falls at kolon × hucreG.
            int kolon = (asama.No - 1) % sutun, sira = (asama.No - 1) / sutun;
            double ox = kolon * hucreG - geo.MinX, oy = -sira * hucreY;
            p.Text(ox + geo.MinX, oy + v.TopY + 1.1, yazi * 1.1, "YAZI",
                $"{Dl("AŞAMA", "STAGE")} {asama.No}: {Dl(asama.BaslikTr, asama.BaslikEn)}", 0, true);

            // 1) Kesit çerçevesi — duvar poligonu kesikli çizgiyle; ön zemin, taban ve dolgu taraması
            var cerceve = wall.WallPolygon.Select(q => new RPoint(q.X + ox, q.Y + oy)).ToList();
            // The full wall outline is drawn dashed in every cell, so the parts not yet built
            // still show against the stage's elements.
            for (int k = 0; k < cerceve.Count; k++)
            { var b2 = cerceve[(k + 1) % cerceve.Count]; p.Kesikli(cerceve[k].X, cerceve[k].Y, b2.X, b2.Y, "DUVAR_ICDERZ"); }
            p.Line(onXT - 3.0 + ox, zeminT + oy, onXT + ox, zeminT + oy, "ZEMIN");
            p.Line(onXT - 0.3 + ox, v.TabanY + oy, geo.MaxX + 0.5 + ox, v.TabanY + oy, "ZEMIN");
            p.Text(onXT - 3.0 + ox, zeminT + oy + yazi * 0.4, yazi * 0.8, "ZEMIN", Dl("ÖN ZEMİN", "FRONT GROUND"), 0, false);
            if (asama.Panel > 0 || asama.Dolgu > v.TabanY + 1e-6)
            {
                var kismi = MseKirp(wall.WallPolygon, asama.Dolgu);
                // Fill is hatched only when it rises above the base and the clipped polygon has at
                // least three vertices; the excavation stage, at base level, stays unhatched.
                if (kismi.Count >= 3 && asama.Dolgu > v.TabanY + 1e-6)
                    p.Tarama(kismi.Select(q => new RPoint(q.X + ox, q.Y + oy)).ToList(), 45, 0.3, "TARAMA");
            }

            // 2) Aşamanın kesit elemanları, dolgu kotu ve bitiş detayları
            var ayar = new MseAyar(false, false, true, true, true);
            // MseKesitElemanlari receives the stage's fill level and panel count, which decide how
            // much of the section it draws for this stage.
            MseKesitElemanlari(p, wall, v, ayar, ox, oy, asama.Dolgu, asama.Panel);
            // The leveling pad label appears only in stages with no panels placed, i.e. the
            // excavation stage.
            if (asama.Panel == 0) MseYastikEtiketi(p, wall, v, ox, oy);

            if (asama.Dolgu > v.TabanY + 1e-6)
            {
                // Levels are capped just below TopY so the boundary lookups are never asked for a
                // point above the crest.
                double onX = RetainingGeometry.PassiveBoundaryXAtY(wall, Math.Min(asama.Dolgu, v.TopY - 1e-6)) + ox;
                // The fill level line runs to whichever is further back, the longest strip end
                // (Item3) or the retained boundary, plus 0.6 m, so it spans all reinforcement
                // drawn at that level.
                double arkX = Math.Max(v.Seritler.Max(q => q.Item3),
                                       RetainingGeometry.RetainedBoundaryXAtY(wall, Math.Min(asama.Dolgu, v.TopY - 1e-6))) + ox + 0.6;
                p.Kesikli(onX - 0.3, asama.Dolgu + oy, arkX, asama.Dolgu + oy, "MSE_KADEME");
                p.YaziYerlestir(arkX + yazi * 0.4, asama.Dolgu + oy - yazi * 0.3, yazi * 0.75,
                                "MSE_KADEME", Dl("DOLGU KOTU ", "FILL LEVEL ") + MseKot(wall, asama.Dolgu, v.TopY), 0, 0, yazi * 1);
            }
            if (asama.Bitis)
            {
                double onX = RetainingGeometry.PassiveBoundaryXAtY(wall, v.TopY - 1e-6) + ox;
                double arkX = RetainingGeometry.RetainedBoundaryXAtY(wall, v.TopY - 1e-6) + ox;
                // The finished cover line sits MseOrtu(v) below the crest and starts v.T behind
                // the front boundary.
                p.Kesikli(onX + v.T, v.TopY - MseOrtu(v) + oy, arkX, v.TopY - MseOrtu(v) + oy, "MSE_BITMIS");
                double hx = arkX + 0.6;
                // A trapezoid 0.64 m wide and 0.2 m deep just behind the retained boundary marks
                // the surface ditch.
                p.PolyLine(new[] { new RPoint(hx, v.TopY + oy), new RPoint(hx + 0.12, v.TopY - 0.2 + oy),
                                   new RPoint(hx + 0.52, v.TopY - 0.2 + oy), new RPoint(hx + 0.64, v.TopY + oy) }, "DRENAJ");
                p.YaziYerlestir(arkX + 0.2, v.TopY + oy + yazi * 1.5, yazi * 0.8, "MSE_BITMIS",
                                Dl("ÜST ÖRTÜ + YÜZEY SUYU HENDEĞİ", "TOP COVER + SURFACE DITCH"), 0, 0, yazi * 1.3);
            }

            // 3) Aşama açıklaması — kesitin tabanının 1,4 m altından başlayarak
            double oyl = oy + (v.TabanY - 1.4);
            double oxl = ox + geo.MinX;
            // OrtakDil.IngilizceMi picks which language list is printed, as one language only
            // rather than a combined Dl string.
            var tr = OrtakDil.IngilizceMi ? asama.En : asama.Tr;
            foreach (var ad in tr)
            {
                // Each line is split by MseSar at 62 characters; the first piece gets a "- "
                // bullet and the following pieces are indented by 1.4 text heights.
                var parca = MseSar(ad, 62);
                for (int k = 0; k < parca.Count; k++)
                {
                    p.Text(oxl + (k == 0 ? 0 : yazi * 1.4), oyl, yazi * 0.8, "YAZI", (k == 0 ? "- " : "") + parca[k], 0, false);
                    oyl -= yazi * 1.5;
                }
            }
            // Keeps the lowest y reached by any cell, so the table below clears every row of the
            // grid.
            yDip = Math.Min(yDip, oyl);
        }

        // Tablo, tüm aşamaların en alt noktasının (yDip) altında: her şerit sırasının kotu,
        // panel sırası ve serildiği aşama (alttan üste şerit serim sırası).
        var baglati = new List<string[]>();
        // Iterates strips from the bottom row upward, giving the placement sequence number k + 1.
        for (int k = 0; k < v.N; k++)
        {
            double y = v.Seritler[k].Item1;
            int pno = 1;
            // The panel course is the highest-indexed panel whose lowest vertex is at or below the
            // strip, defaulting to course 1 for a strip below every panel.
            for (int i = 0; i < v.Paneller.Count; i++)
                if (y >= v.Paneller[i].Min(q => q.Y) - 1e-6) pno = i + 1;
            // The stage is the first non-completion stage whose fill reaches the strip level above
            // the base; a strip reached by none falls back to the last stage's number.
            int an = asamalar.FirstOrDefault(a => a.Dolgu >= y - 1e-6 && a.Dolgu > v.TabanY + 1e-6 && !a.Bitis)?.No
                     ?? asamalar[asamalar.Count - 1].No;
            baglati.Add(new[] { (k + 1).ToString(Inv), "S" + v.No(k), MseKot(wall, y, v.TopY), Say(y - v.TabanY, 2), "P" + pno, an.ToString(Inv) });
        }
        double ySonTablo = yDip - 2.5;
        // geo.MinX - geo.MinX puts the table at x = 0, the left edge of the first grid column.
        double ySonTablo2 = MseTablo(p, geo.MinX - geo.MinX, ySonTablo,
            Dl("ŞERİT SERİM SIRASI (alttan üste)", "STRIP PLACEMENT SEQUENCE (bottom to top)"),
            new[] { Dl("İMALAT SIRASI", "SEQUENCE"), Dl("ŞERİT", "STRIP"), Dl("KOT (m)", "LEVEL (m)"),
                    Dl("TABANDAN YÜKS. (m)", "HEIGHT ABOVE BASE (m)"), Dl("PANEL SIRASI", "PANEL COURSE"),
                    Dl("AŞAMA", "STAGE") }, baglati, "MSE_TABLO");
        // The first tuple value is always 0; the second leaves 4 text heights below the table.
        return (0, ySonTablo2 - yazi * 4);
    }

    /// <summary>
    /// Labels the leveling pad 3.0 m in front of the front boundary and 0.55 m below the base, with
    /// its size given by MseSartMetni.
    /// </summary>
    private static void MseYastikEtiketi(Pafta p, RetainingWallAlternative wall, MseVeri v, double ox, double oy)
    {
        double onX = RetainingGeometry.PassiveBoundaryXAtY(wall, v.TabanY + 1e-6);
        p.YaziYerlestir(onX - 3.0 + ox, v.TabanY + oy - 0.55, p.Yazi * 0.8, "MSE_YASTIK",
                        Dl("YASTIK BETONU (şematik; ölçü: ", "LEVELING CONCRETE (schematic; size: ") + MseSartMetni + ")",
                        0, 0, -p.Yazi * 1.2);
    }
}
