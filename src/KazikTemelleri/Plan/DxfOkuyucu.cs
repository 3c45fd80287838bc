/*
 * Reads an ASCII DXF drawing into a CizimOkumaSonucu. Oku checks the file and the binary marker,
 * then Ayristir reads $INSUNITS, indexes the BLOCKS definitions, finds the ENTITIES section and
 * hands it to BolumAyristir. BolumAyristir walks group-code/value line pairs and sends each
 * entity, found at its '0' type line, to a per-type parser. Each parser returns the index of the
 * next '0' line, and the walk resumes there. INSERT recurses into BolumAyristir over the block's
 * stored line range with a composed DonusumMatrisi, and stops nesting once the depth reaches 8.
 * Every parser transforms coordinates through the current matrix, resolves layer inheritance,
 * records the layer in a shared set and appends to the shared result, which Ayristir then
 * summarises in notes.
 */
using System.Globalization;
using System.Text;
using QuadeLin.Ortak;
using CizimBirimi = ZeminIyilestirme.Plan.CizimBirimi;

namespace KazikTemelleri.Plan;

/// <summary>
/// AutoCAD ASCII DXF okuyucu.
///
/// Yalnızca ASCII DXF desteklenir; binary DXF algılanırsa açıklayıcı not döner.
/// LINE, LWPOLYLINE, POLYLINE, TEXT/MTEXT, CIRCLE/ARC ve INSERT (blok içeriğiyle)
/// okunur; diğer nesneler atlanır.
/// </summary>
public static class DxfOkuyucu
{
    /// <summary>
    /// Binary DXF'yi ASCII'den ayırt etmek için tanıma dizesi.
    /// Binary dosyalar bu dizeyle başlar. Bu işaretçi olmadan binary dosya
    /// ASCII sanılıp boş yorumlanırdı.
    /// </summary>
    private const string BinarySignature = "AutoCAD Binary DXF";

    /// <summary>
    /// DXF dosyasını okur. Binary DXF algılanırsa boş sonuç + açıklayıcı not
    /// döner (sessizce boş plan üretmek yerine).
    /// </summary>
    public static CizimOkumaSonucu Oku(string dosyaYolu)
    {
        // The file name is set first so that every early return below still hands back a result
        // that names the file, with a note explaining why it is empty.
        CizimOkumaSonucu sonuc = new() { DosyaAdi = Path.GetFileName(dosyaYolu) };

        if (!File.Exists(dosyaYolu))
        {
            sonuc.Notlar.Add("Dosya bulunamadı; plan yerlefleşimi olmadan kuruldu, varsayılanlar geçerli.");
            return sonuc;
        }

        // Dosya yalnızca UTF-8 olarak okunur.
        string[] satirlar;
        // Any exception from the read is caught and turned into a note, so Oku does not throw for
        // unreadable files.
        try
        {
            satirlar = File.ReadAllLines(dosyaYolu, Encoding.UTF8);
        }
        catch
        {
            sonuc.Notlar.Add("DXF UTF-8 olarak okunamadı; plan yerlefleşimi olmadan kuruldu, varsayılanlar geçerli. (ANSI/Windows-1252 DXF destegi eklenince acilacak.)");
            return sonuc;
        }

        // Only the first line is checked for the marker; an empty file skips this test and goes to
        // Ayristir, which then reports that no LINE was found.
        if (satirlar.Length > 0 && satirlar[0].Contains(BinarySignature, StringComparison.OrdinalIgnoreCase))
        {
            sonuc.Notlar.Add(OrtakDil.K("AutoCAD binary DXF algılandı; ayrıştırıcı yalnızca ASCII DXF destekler. AutoCAD'de \"Farklı Kaydet → ASCII DXF\" seçin."));
            return sonuc;
        }

        return Ayristir(satirlar, sonuc);
    }

    /// <summary>
    /// Ham DXF satırlarını ayrıştırır. Dosya okumadan bağımsız tutuldu ki
    /// sentetik örnekler üzerinden ayrıştırma testi yapılabilsin.
    /// </summary>
    public static CizimOkumaSonucu Ayristir(IReadOnlyList<string> satirlar, CizimOkumaSonucu sonuc = null!)
    {
        // The null-forgiving default lets tests pass only the lines; a fresh result is created in
        // that case.
        sonuc ??= new CizimOkumaSonucu();

        // 1) Birim: $INSUNITS.
        int toplamDusurulen = 0;
        HashSet<string> kullanilanKatmanlar = new(StringComparer.OrdinalIgnoreCase);
        // The value sits two lines after the variable name (name, group code, value), hence i + 2;
        // for lines "$INSUNITS", "70", "4" the code is 4 and the unit becomes Milimetre. Only the
        // first occurrence is used, and a non-integer value leaves the unit fields untouched.
        for (int i = 0; i + 2 < satirlar.Count; i++)
        {
            if (satirlar[i].Trim().Equals("$INSUNITS", StringComparison.OrdinalIgnoreCase))
            {
                if (int.TryParse(satirlar[i + 2].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int kod))
                {
                    sonuc.TahminEdilenBirim = BirimiCozumle(kod, out bool okundu);
                    sonuc.BirimDosyadanOkundu = okundu;
                }
                break;
            }
        }

        // 2) BLOCKS bölümündeki blok tanımları (ad → tanım)
        Dictionary<string, BlokTanim> blokTanimlari = BlokTanimlariniTopla(satirlar);

        // 3) ENTITIES bölümü sınırları.
        int entityIlk = -1, entityBitis = satirlar.Count;
        // Pairs are assumed to start on even indices; "0", "SECTION", "2", "ENTITIES" at i..i+3
        // places the first entity's '0' line at i + 4.
        for (int i = 0; i + 3 < satirlar.Count; i += 2)
        {
            if (satirlar[i].Trim() != "0") continue;
            if (!satirlar[i + 1].Trim().Equals("SECTION", StringComparison.OrdinalIgnoreCase)) continue;
            if (!satirlar[i + 3].Trim().Equals("ENTITIES", StringComparison.OrdinalIgnoreCase)) continue;

            entityIlk = i + 4;
            // Sonraki '0 ENDSEC' sınırı.
            for (int j = entityIlk; j + 1 < satirlar.Count; j += 2)
            {
                if (satirlar[j].Trim() == "0" &&
                    satirlar[j + 1].Trim().Equals("ENDSEC", StringComparison.OrdinalIgnoreCase))
                {
                    entityBitis = j;
                    break;
                }
            }
            break;
        }

        // Without an ENTITIES section nothing is parsed and the dropped count stays 0.
        if (entityIlk >= 0)
        {
            BolumAyristir(
                satirlar, entityIlk, entityBitis,
                sonuc, kullanilanKatmanlar,
                DonusumMatrisi.Birim, blokTanimlari,
                0, out toplamDusurulen);
        }

        // The set's case-insensitive comparer has already merged layer names that differ only in
        // case; the list is sorted the same way.
        sonuc.Katmanlar.AddRange(kullanilanKatmanlar
            .OrderBy(k => k, StringComparer.OrdinalIgnoreCase));

        // The count comes only from the top-level walk; nested BolumAyristir calls for blocks
        // discard theirs.
        if (toplamDusurulen > 0)
            sonuc.Notlar.Add(OrtakDil.K("Çıktıda görünmeyen {0} nesne katman tablosundaki donuk veya kapalı katmanlar (ve/veya DEFPOINTS) üzerinde bulunduğu için plan dışı bırakıldı.", toplamDusurulen)
                + (sonuc.Daireler.Count + sonuc.YayDogrulari.Count > 0
                    ? " " + OrtakDil.K("Plana işlenen daire sayısı: {0}.", sonuc.Daireler.Count)
                    : ""));

        // Polyline segments also land in Dogrular, so this note appears only when there are
        // neither LINE nor polyline segments, even if circles or text were read.
        if (sonuc.Dogrular.Count == 0)
        {
            sonuc.Notlar.Add("DXF içinde çizgi (LINE) bulunamadı. Plan yerleşimi \"bulunamadı\" durumundaki gibi kalır; varsayılanlar kullanılır.");
        }
        else
        {
            (double minX, double minY, double maxX, double maxY) = sonuc.HamKutu();
            sonuc.Notlar.Add(OrtakDil.K("Geometri: {0} çizgi; {1} katman; kutu {2:0.##} × {3:0.##} (ham DXF birimi).", sonuc.Dogrular.Count, sonuc.Katmanlar.Count, maxX - minX, maxY - minY));
        }

        if (sonuc.Etiketler.Count > 0)
        {
            // Blok is true only for labels made from unresolved INSERT names; TEXT/MTEXT inside
            // resolved blocks comes from MetinAyristir with Blok false and is counted in the first
            // number.
            int mtextSayisi = sonuc.Etiketler.Count(e => !e.Blok);
            int atextBlokta = sonuc.Etiketler.Count - mtextSayisi;
            sonuc.Notlar.Add(OrtakDil.K("Metin okundu: {0} adet (INSERT dışı) + {1} adet (INSERTte) — belge içi yazılar ve tablo hücreleri plan üzerinde, kazık/boru kutusu etiketlerinden bağımsız okunacak.", mtextSayisi, atextBlokta));
        }

        return sonuc;
    }

    // ---- Birim çözümleme -------------------------------------------------

    /// <summary>$INSUNITS kodu → çizim birimi.</summary>
    private static CizimBirimi BirimiCozumle(int kod, out bool okundu)
    {
        // okundu stays true only for the five listed codes; any other code, e.g. 0, goes through
        // TahminEt, which returns Metre and sets okundu to false.
        okundu = true;
        return kod switch
        {
            1 => CizimBirimi.Inc,
            2 => CizimBirimi.Ayak,
            4 => CizimBirimi.Milimetre,
            5 => CizimBirimi.Santimetre,
            6 => CizimBirimi.Metre,
            _ => TahminEt(out okundu)
        };
    }

    /// <summary>
    /// $INSUNITS yok ya da tanınmıyorsa <see cref="CizimBirimi.Metre"/> varsayılır;
    /// birim dosyadan okunmamış sayılır.
    /// </summary>
    internal static CizimBirimi TahminEt(out bool okundu)
    {
        okundu = false;
        return CizimBirimi.Metre;
    }

    // ---- Blok/entity ayrıştırma ------------------------------------------

    /// <summary>Blok eklemesi dönüşümü (öteleme, ölçek, dönme) ve miras katman.</summary>
    private readonly record struct DonusumMatrisi(double Tx, double Ty, double Sx, double Sy, double Cos, double Sin, string Katman)
    {
        /// <summary>
        /// Identity transform: no translation, unit scale, zero rotation (Cos 1, Sin 0).
        /// </summary>
        public static readonly DonusumMatrisi Birim = new(0, 0, 1, 1, 1, 0, "");

        public Nk Uygula(double x, double y)
        {
            // Scales first, then rotates, then translates: with Tx 10, Sx = Sy = 2 and a 90° turn
            // (Cos 0, Sin 1), the point (1, 0) maps to (10, Ty + 2).
            return new Nk(Tx + x * Sx * Cos - y * Sy * Sin, Ty + x * Sx * Sin + y * Sy * Cos);
        }

        /// <summary>
        /// Nesnenin katmanı "0" ise blok eklemesinin (INSERT) katmanı devralınır;
        /// aksi halde nesnenin kendi katmanı geçerlidir.
        /// </summary>
        public string EntityKatmani(string entityKatmani)
        {
            // Only entities on layer "0" inherit; any other layer, or a matrix with no layer of
            // its own, leaves the entity's layer unchanged.
            if (entityKatmani != "0" || Katman.Length <= 0) return entityKatmani;
            return Katman;
        }

        // INSERT'in kendi matrisini (dış) bir iç matrisle bileştirir.
        // p_dünya = Ins + Ölçek*(Dönme*p_iç)
        public DonusumMatrisi OncesindenBirlestir(DonusumMatrisi icMatris)
        {
            // The composed origin is the inner origin pushed through the outer transform; scales
            // multiply per axis and the angle-sum formulas add the two rotations.
            Nk dunya = this.Uygula(icMatris.Tx, icMatris.Ty);
            return new DonusumMatrisi(
                dunya.X,
                dunya.Y,
                this.Sx * icMatris.Sx,
                this.Sy * icMatris.Sy,
                this.Cos * icMatris.Cos - this.Sin * icMatris.Sin,
                this.Sin * icMatris.Cos + this.Cos * icMatris.Sin,
                icMatris.Katman.Length > 0 && icMatris.Katman != "0" ? icMatris.Katman : this.Katman
            );
        }
    }

    /// <summary>Blok tanımı: taban noktası ve içeriğinin satır aralığı.</summary>
    private sealed record BlokTanim(double TabanX, double TabanY, int BasSiradanSonra, int BitisSatiri);

    /// <summary>
    /// Scans pairs and tracks whether the walk is inside the BLOCKS section, stopping at that
    /// section's ENDSEC; other sections are passed over.
    /// </summary>
    private static Dictionary<string, BlokTanim> BlokTanimlariniTopla(IReadOnlyList<string> s)
    {
        Dictionary<string, BlokTanim> tanimlar = new(StringComparer.OrdinalIgnoreCase);
        int i = 0;
        bool bloklarBolumunde = false;
        while (i + 1 < s.Count)
        {
            string kod = s[i].Trim(), deger = s[i + 1].Trim();
            if (kod == "0")
            {
                if (deger.Equals("SECTION", StringComparison.OrdinalIgnoreCase))
                {
                    // The section name is read from the value line after the "2" code, three lines
                    // past the "0".
                    bloklarBolumunde = i + 3 < s.Count && s[i + 3].Trim().Equals("BLOCKS", StringComparison.OrdinalIgnoreCase);
                }
                else if (deger.Equals("ENDSEC", StringComparison.OrdinalIgnoreCase))
                {
                    if (bloklarBolumunde) break;
                }
                else if (bloklarBolumunde && deger.Equals("BLOCK", StringComparison.OrdinalIgnoreCase))
                {
                    string ad = "";
                    double tabanX = 0, tabanY = 0;
                    int j = i + 2;
                    // The block header runs until the next '0' line; the name comes from the first
                    // code 2 only, and the base point from 10/20.
                    for (; j + 1 < s.Count && s[j].Trim() != "0"; j += 2)
                    {
                        string grup = s[j].Trim();
                        if (grup == "2") { if (ad.Length == 0) ad = s[j + 1].Trim(); }
                        else if (grup == "10") tabanX = DegerAyristir(s[j + 1].Trim());
                        else if (grup == "20") tabanY = DegerAyristir(s[j + 1].Trim());
                    }
                    // icerikBasi points at the first content entity's '0' line; the following loop
                    // leaves j on the '0' line before ENDBLK, or past the end if ENDBLK is
                    // missing.
                    int icerikBasi = j;
                    for (; j + 1 < s.Count &&
                           !(s[j].Trim() == "0" && s[j + 1].Trim().Equals("ENDBLK", StringComparison.OrdinalIgnoreCase)); j += 2)
                    {
                    }
                    // Aynı adla yinelenen tanımda ilki geçerli kalır.
                    if (ad.Length > 0 && !tanimlar.ContainsKey(ad))
                        tanimlar[ad] = new BlokTanim(tabanX, tabanY, icerikBasi, j);
                    // Resuming at the ENDBLK '0' line lets the next pass step over it normally.
                    i = j;
                    continue;
                }
            }
            i += 2;
        }
        return tanimlar;
    }

    /// <summary>
    /// bitis is exclusive; the walk also stops early on ENDSEC, ENDBLK or EOF, which bounds block
    /// content even if the stored end is off.
    /// </summary>
    private static void BolumAyristir(
        IReadOnlyList<string> s, int bas, int bitis, CizimOkumaSonucu sonuc,
        HashSet<string> kullanilanKatmanlar, DonusumMatrisi donusum,
        IReadOnlyDictionary<string, BlokTanim> blokTanimlari,
        int blokDerinligi, out int dusurulen)
    {
        dusurulen = 0;
        int i = bas;

        while (i + 1 < s.Count && i < bitis)
        {
            // A stray non-zero code is skipped two lines at a time until the next entity start.
            if (s[i].Trim() != "0") { i += 2; continue; }
            string tip = s[i + 1].Trim();

            if (tip.Equals("ENDSEC", StringComparison.OrdinalIgnoreCase)
                || tip.Equals("ENDBLK", StringComparison.OrdinalIgnoreCase)
                || tip.Equals("EOF", StringComparison.OrdinalIgnoreCase))
                break;

            if (tip.Equals("LINE", StringComparison.OrdinalIgnoreCase))
                i = LineAyristir(s, i, sonuc, kullanilanKatmanlar, donusum);
            else if (tip.Equals("LWPOLYLINE", StringComparison.OrdinalIgnoreCase))
                i = LwPolylineAyristir(s, i, sonuc, kullanilanKatmanlar, donusum);
            else if (tip.Equals("POLYLINE", StringComparison.OrdinalIgnoreCase))
                i = PolylineAyristir(s, i, sonuc, kullanilanKatmanlar, donusum);
            else if (tip.Equals("TEXT", StringComparison.OrdinalIgnoreCase) ||
                     tip.Equals("MTEXT", StringComparison.OrdinalIgnoreCase))
                i = MetinAyristir(s, i, sonuc, kullanilanKatmanlar, donusum);
            else if (tip.Equals("INSERT", StringComparison.OrdinalIgnoreCase))
                i = InsertAyristir(s, i, sonuc, kullanilanKatmanlar, donusum, blokTanimlari, blokDerinligi);
            else if (tip.Equals("CIRCLE", StringComparison.OrdinalIgnoreCase) ||
                     tip.Equals("ARC", StringComparison.OrdinalIgnoreCase))
            {
                i = DaireAyristir(s, i, sonuc, kullanilanKatmanlar, donusum, yay: tip.Equals("ARC", StringComparison.OrdinalIgnoreCase));
            }
            else
            {
                // Only SPLINE and ELLIPSE add to the dropped count; other unknown types are
                // skipped without counting.
                if (tip.Equals("SPLINE", StringComparison.OrdinalIgnoreCase) ||
                    tip.Equals("ELLIPSE", StringComparison.OrdinalIgnoreCase)) dusurulen++;
                i = BilinmeyenEntityiGec(s, i);
            }
        }
    }

    /// <summary>
    /// Missing coordinates stay 0 and Z values are not read; the returned index is the next
    /// entity's '0' line.
    /// </summary>
    private static int LineAyristir(IReadOnlyList<string> s, int bas, CizimOkumaSonucu sonuc, HashSet<string> katmanlar, DonusumMatrisi dz)
    {
        double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
        string katman = "0";

        int i = bas + 2;
        while (i + 1 < s.Count && s[i].Trim() != "0")
        {
            string kod = s[i].Trim(), deger = s[i + 1];
            switch (kod)
            {
                case "8": katman = deger.Trim(); break;
                case "10": x1 = DegerAyristir(deger); break;
                case "20": y1 = DegerAyristir(deger); break;
                case "11": x2 = DegerAyristir(deger); break;
                case "21": y2 = DegerAyristir(deger); break;
            }
            i += 2;
        }

        // The layer is resolved after the loop because code 8 may appear anywhere among the pairs.
        katman = dz.EntityKatmani(katman);
        katmanlar.Add(katman);

        Nk a = dz.Uygula(x1, y1);
        Nk b = dz.Uygula(x2, y2);
        sonuc.Dogrular.Add(new Dogru(a, b, katman));
        return i;
    }

    /// <summary>LWPOLYLINE (10/20 vertex çiftleri, 70 kapalılık bayrağı).</summary>
    private static int LwPolylineAyristir(IReadOnlyList<string> s, int bas, CizimOkumaSonucu sonuc, HashSet<string> kul, DonusumMatrisi dz)
    {
        List<Nk> noktalar = new();
        string katman = "0";
        bool kapali = false;
        double? x = null;
        int i = bas + 2;
        while (i + 1 < s.Count && s[i].Trim() != "0")
        {
            string kod = s[i].Trim(), deger = s[i + 1];
            switch (kod)
            {
                case "8": katman = deger.Trim(); break;
                // Bit 1 of the flags means closed; the value is truncated to int, so 129 is odd
                // and therefore closed.
                case "70": kapali = (int)DegerAyristir(deger) % 2 == 1; break;
                // X is held until its matching 20 arrives; a 20 with no pending X is ignored, and
                // a second 10 before any 20 overwrites the first.
                case "10": x = DegerAyristir(deger); break;
                case "20":
                    if (x.HasValue)
                    {
                        noktalar.Add(new Nk(x.Value, DegerAyristir(deger)));
                        x = null;
                    }
                    break;
            }
            i += 2;
        }

        katman = dz.EntityKatmani(katman);
        kul.Add(katman);
        PoliCizgiEkle(noktalar, kapali, katman, sonuc, dz);
        return i;
    }

    /// <summary>POLYLINE başlığı, ardından VERTEX kayıtları ve SEQEND.</summary>
    private static int PolylineAyristir(IReadOnlyList<string> s, int bas, CizimOkumaSonucu sonuc, HashSet<string> kul, DonusumMatrisi dz)
    {
        List<Nk> noktalar = new();
        string katman = "0";
        bool kapali = false;
        int i = bas + 2;
        // Header pairs only; the vertices follow as separate VERTEX records.
        while (i + 1 < s.Count && s[i].Trim() != "0")
        {
            string kod = s[i].Trim(), deger = s[i + 1];
            switch (kod)
            {
                case "8": katman = deger.Trim(); break;
                case "70": kapali = (int)DegerAyristir(deger) % 2 == 1; break;
            }
            i += 2;
        }

        while (i + 1 < s.Count)
        {
            // Vertex records are read until SEQEND, which is consumed; any other entity type ends
            // the polyline unconsumed so the caller dispatches it next.
            if (s[i].Trim() != "0") { i += 2; continue; }
            string tip = s[i + 1].Trim();
            if (tip.Equals("SEQEND", StringComparison.OrdinalIgnoreCase)) { i += 2; break; }
            if (!tip.Equals("VERTEX", StringComparison.OrdinalIgnoreCase)) break;

            double x = 0, y = 0;
            i += 2;
            while (i + 1 < s.Count && s[i].Trim() != "0")
            {
                string kod = s[i].Trim(), deger = s[i + 1];
                if (kod == "10") x = DegerAyristir(deger);
                else if (kod == "20") y = DegerAyristir(deger);
                i += 2;
            }
            // A vertex lacking 10 or 20 contributes 0 for that coordinate.
            noktalar.Add(new Nk(x, y));
        }

        katman = dz.EntityKatmani(katman);
        kul.Add(katman);
        PoliCizgiEkle(noktalar, kapali, katman, sonuc, dz);
        return i;
    }

    /// <summary>Poli çizgi noktalarını dönüştürüp doğru parçalarına, kapalıysa ayrıca poligona çevirir.</summary>
    private static void PoliCizgiEkle(List<Nk> hamNoktalar, bool kapali, string katman, CizimOkumaSonucu sonuc, DonusumMatrisi dz)
    {
        // Points are transformed once here, so segments and polygons are stored in world
        // coordinates.
        List<Nk> noktalar = hamNoktalar.Select(n => dz.Uygula(n.X, n.Y)).ToList();
        for (int n = 0; n + 1 < noktalar.Count; n++)
            sonuc.Dogrular.Add(new Dogru(noktalar[n], noktalar[n + 1], katman));
        // The closing segment and the polygon are added only for three or more points; a closed
        // two-point polyline keeps just its single segment.
        if (kapali && noktalar.Count >= 3)
        {
            sonuc.Dogrular.Add(new Dogru(noktalar[^1], noktalar[0], katman));
            CizimPoligonu ch = new() { Katman = katman };
            ch.Noktalar.AddRange(noktalar);
            sonuc.Poligonlar.Add(ch);
        }
    }

    /// <summary>MTEXT/TEXT (10/20 X/Y, 11/21 hiza noktası, 72/73 hiza bayrakları, 1/3 metin, 8 katman).</summary>
    private static int MetinAyristir(IReadOnlyList<string> s, int bas, CizimOkumaSonucu sonuc, HashSet<string> kul, DonusumMatrisi dz)
    {
        double x = 0, y = 0; string katman = "0";
        double? hizaX = null, hizaY = null;
        bool hizaVarMi = false;
        // MTEXT'te uzun metin 3 kodlu parçalar hâlinde gelir, son parça 1 kodludur.
        string on = string.Empty;
        int i = bas + 2;
        while (i + 1 < s.Count && s[i].Trim() != "0")
        {
            string kod = s[i].Trim(), deger = s[i + 1];
            switch (kod)
            {
                case "8": katman = deger.Trim(); break;
                case "10": x = DegerAyristir(deger); break;
                case "20": y = DegerAyristir(deger); break;
                case "11": hizaX = DegerAyristir(deger); break;
                case "21": hizaY = DegerAyristir(deger); break;
                case "72":
                case "73":
                    // Any non-zero 72 or 73 marks the text as aligned, but the alignment point is
                    // used only when both 11 and 21 were read.
                    if ((int)DegerAyristir(deger) != 0) hizaVarMi = true;
                    break;
                // Values are appended untrimmed in file order, so 3-chunks followed by the final 1
                // concatenate into the full text.
                case "1": on = on + deger; break;
                case "3": on = on + deger; break;
            }
            i += 2;
        }

        on = MetniTemizle(on);
        // Text that is empty after cleaning adds no label and does not record its layer.
        if (on.Length > 0)
        {
            katman = dz.EntityKatmani(katman);
            kul.Add(katman);
            Nk n = dz.Uygula(x, y);
            CizimEtiketi etiket = new() { Metin = on, X = n.X, Y = n.Y, Katman = katman, Blok = false };
            if (hizaVarMi && hizaX.HasValue && hizaY.HasValue)
            {
                Nk h = dz.Uygula(hizaX.Value, hizaY.Value);
                etiket.HizaX = h.X;
                etiket.HizaY = h.Y;
            }
            sonuc.Etiketler.Add(etiket);
        }

        return i;
    }

    /// <summary>MTEXT/TEXT kodlanmış biçiminden düz metni çıkarır.
    /// \P satır sonu boşluğa çevrilir, diğer kaçışlar ';' karakterine kadar atlanır,
    /// süslü parantezler atılır.</summary>
    public static string MetniTemizle(string ham)
    {
        // Null, empty and whitespace-only input all return an empty string.
        if (string.IsNullOrWhiteSpace(ham)) return string.Empty;

        StringBuilder sade = new();
        for (int i = 0; i < ham.Length; i++)
        {
            char c = ham[i];
            // A backslash as the last character falls through and is appended literally.
            if (c == '\\' && i + 1 < ham.Length)
            {
                char s = ham[i + 1];
                // For "{\fArial;Kazık\PP1}" the \f code is skipped through its ';', \P becomes a
                // space and the braces are dropped, giving "Kazık P1".
                if (s == 'P' || s == 'p')
                {
                    sade.Append(' ');
                    i++;
                    continue;
                }
                // diğer kaçışlar (W, f, A, Q, C, H, S, L, O, K vb.) ';' ile biter.
                i++;
                while (i < ham.Length && ham[i] != ';') i++;
                continue;
            }
            // Braces only group formatting, so they are dropped and their content kept.
            if (c == '{' || c == '}') continue;
            sade.Append(c);
        }
        return sade.ToString().Trim();
    }

    /// <summary>INSERT + katman miras kuralı + matris birleştirme.</summary>
    private static int InsertAyristir(
        IReadOnlyList<string> s, int bas, CizimOkumaSonucu sonuc, HashSet<string> kul, DonusumMatrisi dz,
        IReadOnlyDictionary<string, BlokTanim> tanimlar, int yerlesti)
    {
        string blokAdi = "", katman = "0";
        double tx = 0, ty = 0, sx = 1, sy = 1, don = 0;

        int i = bas + 2;
        while (i + 1 < s.Count && s[i].Trim() != "0")
        {
            string kod = s[i].Trim(), deger = s[i + 1].Trim();
            switch (kod)
            {
                case "8": katman = deger; break;
                case "2": blokAdi = deger; break;
                case "10": tx = DegerAyristir(deger); break;
                case "20": ty = DegerAyristir(deger); break;
                case "41": sx = DegerAyristir(deger); break;
                case "42": sy = DegerAyristir(deger); break;
                case "50": don = DegerAyristir(deger); break;
            }
            i += 2;
        }

        // Without a block name nothing is added, not even the layer.
        if (blokAdi.Length == 0) return i;
        katman = dz.EntityKatmani(katman);
        kul.Add(katman);

        // Tanımı olmayan ya da çok derin iç içe blok: blok adı etiket olarak alınır.
        if (yerlesti >= 8 || !tanimlar.TryGetValue(blokAdi, out BlokTanim? tanim))
        {
            // Unknown blocks and those past nesting depth 8 become a Blok label at the insertion
            // point, which also stops endless recursion for self-referencing blocks.
            Nk konum = dz.Uygula(tx, ty);
            sonuc.Etiketler.Add(new CizimEtiketi { Metin = blokAdi, X = konum.X, Y = konum.Y, Katman = katman, Blok = true });
            return i;
        }

        // A zero scale would collapse the block, so it falls back to 1; missing 41/42 codes
        // already default to 1.
        if (System.Math.Abs(sx) < 1e-12) sx = 1;
        if (System.Math.Abs(sy) < 1e-12) sy = 1;
        double rad = don * System.Math.PI / 180.0;
        // The translation is chosen so the block's base point lands on the insertion point: base
        // (5, 0), insert (100, 50), scale 1, no rotation gives Tx 95, Ty 50, and (5, 0) maps to
        // (100, 50).
        DonusumMatrisi birlesimsel = new(
            tx - tanim.TabanX * sx * System.Math.Cos(rad) + tanim.TabanY * sy * System.Math.Sin(rad),
            ty - tanim.TabanX * sx * System.Math.Sin(rad) - tanim.TabanY * sy * System.Math.Cos(rad),
            sx,
            sy,
            System.Math.Cos(rad),
            System.Math.Sin(rad),
            katman
        );

        // Composing with the enclosing transform puts nested block content in world coordinates.
        DonusumMatrisi inmis = dz.OncesindenBirlestir(birlesimsel);
        // The content range is parsed again for each insertion, and the nested dropped count is
        // discarded.
        BolumAyristir(s, tanim.BasSiradanSonra, tanim.BitisSatiri, sonuc,
            kul, inmis, tanimlar, yerlesti + 1, out int _);
        return i;
    }

    private static int DaireAyristir(
        IReadOnlyList<string> s, int bas, CizimOkumaSonucu sonuc, HashSet<string> kul,
        DonusumMatrisi dz, bool yay)
    {
        // The angle defaults describe a full turn, used when ARC codes 50/51 are missing.
        double cx = 0, cy = 0, r = 0, baslangicDerece = 0, bitisDerece = 360;
        string katman = "0";

        int i = bas + 2;
        while (i + 1 < s.Count && s[i].Trim() != "0")
        {
            string kod = s[i].Trim(), deger = s[i + 1].Trim();
            switch (kod)
            {
                case "8": katman = deger; break;
                case "10": cx = DegerAyristir(deger); break;
                case "20": cy = DegerAyristir(deger); break;
                case "40": r = DegerAyristir(deger); break;
                case "50": baslangicDerece = DegerAyristir(deger); break;
                case "51": bitisDerece = DegerAyristir(deger); break;
            }
            i += 2;
        }

        // A missing or non-positive radius drops the entity without recording its layer.
        if (r <= 0) return i;
        katman = dz.EntityKatmani(katman);
        kul.Add(katman);
        // The radius is scaled by the geometric mean of the axis scales; Sx 2 and Sy 8 give a
        // factor of 4.
        double olcek = System.Math.Sqrt(System.Math.Abs(dz.Sx * dz.Sy));

        if (!yay)
        {
            Nk merkez = dz.Uygula(cx, cy);
            sonuc.Daireler.Add(new CizimDairesi { X = merkez.X, Y = merkez.Y, R = r * olcek, Katman = katman });
            return i;
        }

        if (!double.IsFinite(baslangicDerece) || !double.IsFinite(bitisDerece)) return i;
        // C#'s % keeps the sign, so -90 stays -90; the loop below adds full turns until the end
        // angle exceeds the start, so 350° to 10° becomes a 20° sweep through 0°, and equal angles
        // give a full circle.
        baslangicDerece %= 360;
        bitisDerece %= 360;

        double baslangicRad = baslangicDerece * System.Math.PI / 180;
        double bitis = bitisDerece * System.Math.PI / 180;
        while (bitis <= baslangicRad) bitis += 2 * System.Math.PI;

        // Segments are about 10° each, with at least 2; a 45° sweep gives ceil(4.5) = 5 segments
        // from 6 points.
        int adim = System.Math.Max(2, (int)System.Math.Ceiling((bitis - baslangicRad) / (10 * System.Math.PI / 180)));
        Nk? onceki = null;
        for (int n = 0; n <= adim; n++)
        {
            double a = baslangicRad + (bitis - baslangicRad) * n / adim;
            // Points are computed in block coordinates and then transformed, so insertion scale,
            // rotation and offset apply to every arc point.
            Nk nk = dz.Uygula(cx + r * System.Math.Cos(a), cy + r * System.Math.Sin(a));
            if (onceki is Nk o)
                sonuc.YayDogrulari.Add(new Dogru(o, nk, katman));
            onceki = nk;
        }
        return i;
    }

    // ---- Bilinmeyen entity atlama (SPLINE/ELLIPSE/HATCH/DIMENSION vb.) -----

    /// <summary>Nesnenin grup kodlarını bir sonraki '0' satırına kadar atlar.</summary>
    private static int BilinmeyenEntityiGec(IReadOnlyList<string> s, int bas)
    {
        // The returned index is the next '0' line, or the end of the list.
        int i = bas + 2;
        while (i + 1 < s.Count && s[i].Trim() != "0")
            i += 2;
        return i;
    }

    private static double DegerAyristir(string deger)
    {
        // Parsing uses the invariant culture, so empty or unparseable text, including a comma
        // decimal such as "1,5", yields 0.
        if (!double.TryParse(deger, NumberStyles.Float, CultureInfo.InvariantCulture, out double sonuc))
            return 0;
        return sonuc;
    }
}
