/*
 * Reads a text DXF drawing into a CizimOkumaSonucu. Oku checks the file, reads all lines and
 * rejects a binary header, then Ayristir walks the file as pairs of group code and value lines.
 * Ayristir first takes the unit code from the header. It then hands each entity in the entities
 * section to a parser, which consumes that entity's pairs and returns the index of the next "0"
 * code line, and the main loop resumes there. Polyline points become segments through
 * DogrulariEkle, and every parser records its layer in one shared case-insensitive set.
 */
using QuadeLin.Ortak;
using Nk = KazikTemelleri.Plan.Nk;
using Dogru = KazikTemelleri.Plan.Dogru;

namespace ZeminIyilestirme.Plan;

/// <summary>
/// DXF metin dosyasının öğe bölümünden yalnız çizgisel öğeleri okur: düz çizgi, hafif
/// çoklu çizgi ve klasik çoklu çizgi. Diğer öğeler atlanır. Bunların bir kısmı sayılır ve
/// notlarda bildirilir.
/// </summary>
public static class DxfOkuyucu
{
    public static CizimOkumaSonucu Oku(string dosyaYolu)
    {
        // The file name is set before any check, so a failed read still returns a result that
        // names the file, with an empty line list and the reason only in Notlar.
        var sonuc = new CizimOkumaSonucu { DosyaAdi = Path.GetFileName(dosyaYolu) };
        if (!File.Exists(dosyaYolu))
        {
            sonuc.Notlar.Add(S.DxfDosyaYok);
            return sonuc;
        }
        string[] satirlar;
        // Any read exception becomes a note, so a caller sees failure only through Notlar and an
        // empty Dogrular.
        try { satirlar = File.ReadAllLines(dosyaYolu, System.Text.Encoding.UTF8); }
        catch { sonuc.Notlar.Add(S.DxfOkunamadi); return sonuc; }

        // Only the first line is tested, and a match stops parsing because this reader works line
        // by line on text.
        if (satirlar.Length > 0 && satirlar[0].Contains(S.DxfBinaryBasligi, StringComparison.OrdinalIgnoreCase))
        {
            sonuc.Notlar.Add(OrtakDil.K(S.DxfUfleksHataliGiris));
            return sonuc;
        }
        return Ayristir(satirlar, sonuc);
    }

    /// <summary>
    /// Ayrıştırma metin üzerinden çalışır (diskten bağımsız birim testi için).
    /// </summary>
    public static CizimOkumaSonucu Ayristir(IReadOnlyList<string> satirlar, CizimOkumaSonucu? sonuc = null)
    {
        // A caller without a result, such as a test, gets a fresh one, while Oku passes the
        // instance that already carries the file name.
        sonuc ??= new CizimOkumaSonucu();
        var atlanan = 0;
        var katmanlar = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // Çizim birimi başlıktaki birim değişkeninden okunur.
        for (var i = 0; i + 2 < satirlar.Count; i++)
        {
            // Only the first line equal to S.DxfTabloGrupK is used, with the code read two lines
            // below it. If that line is not an integer, the search ends and the unit keeps its
            // default value.
            if (!satirlar[i].Trim().Equals(S.DxfTabloGrupK, StringComparison.OrdinalIgnoreCase)) continue;
            if (!int.TryParse(satirlar[i + 2].Trim(), System.Globalization.NumberStyles.Integer,
                              System.Globalization.CultureInfo.InvariantCulture, out var kod)) break;
            sonuc.TahminEdilenBirim = BirimdenCevir(kod, out var dosyadan);
            sonuc.BirimDosyadanOkundu = dosyadan;
            break;
        }
        var varlikBolumu = false;
        // The index i always points at a code line, so every path either advances by two or jumps
        // to an index returned by a parser.
        for (var i = 0; i + 1 < satirlar.Count;)
        {
            var kod = satirlar[i].Trim();
            var deger = satirlar[i + 1].Trim();
            if (kod == "0")
            {
                if (deger.Equals(S.DxfABoluKesGsat, StringComparison.OrdinalIgnoreCase))
                {
                    // Entity parsing starts only when the section name two lines further on is
                    // ENTITIES, and other sections are stepped through pair by pair.
                    if (i + 3 < satirlar.Count && satirlar[i + 3].Trim().Equals("ENTITIES", StringComparison.OrdinalIgnoreCase))
                        varlikBolumu = true;
                }
                else if (deger.Equals("ENDSEC", StringComparison.OrdinalIgnoreCase))
                {
                    // ENDSEC ends the whole scan only after the entities section has begun, and
                    // earlier sections simply close.
                    if (varlikBolumu) break;
                }
                else if (varlikBolumu)
                {
                    if (deger.Equals("LINE", StringComparison.OrdinalIgnoreCase))
                    {
                        // The parser has already moved i to the next "0" code line, and continue
                        // skips the i += 2 that would misalign the pairs.
                        i = CizgiyiAyristir(satirlar, i, sonuc, katmanlar);
                        continue;
                    }
                    if (deger.Equals("LWPOLYLINE", StringComparison.OrdinalIgnoreCase))
                    {
                        i = HafifCokluSeriyiAyristir(satirlar, i, sonuc, katmanlar);
                        continue;
                    }
                    if (deger.Equals("POLYLINE", StringComparison.OrdinalIgnoreCase))
                    {
                        i = CokluSeriyiAyristir(satirlar, i, sonuc, katmanlar);
                        continue;
                    }
                    // Only these types are counted for the skipped-items note, and every other
                    // unknown entity is passed over silently.
                    if (deger.Equals("3DFACE", StringComparison.OrdinalIgnoreCase)
                        || deger.Equals("POLYFACE", StringComparison.OrdinalIgnoreCase)
                        || deger.Equals("MESH", StringComparison.OrdinalIgnoreCase)
                        || deger.Equals(S.DxfAtlananOge, StringComparison.OrdinalIgnoreCase))
                        atlanan++;
                    i = OgeyiAtla(satirlar, i);
                    continue;
                }
            }
            i += 2;
        }
        // The set removes duplicates ignoring case and keeps the first spelling, then the names
        // are sorted ignoring case.
        sonuc.Katmanlar.AddRange(katmanlar.OrderBy(k => k, StringComparer.OrdinalIgnoreCase));

        if (atlanan > 0) sonuc.Notlar.Add(OrtakDil.K(S.DxfUclerOkundu, atlanan));
        if (sonuc.Dogrular.Count == 0)
            sonuc.Notlar.Add(S.DxfCizimBulunamadi);
        else
        {
            var ham = sonuc.HamKutu();
            // The spans are in raw file units, because scaling to metres happens later through
            // Metreye.
            sonuc.Notlar.Add(OrtakDil.K(S.DxfOkundu, sonuc.Dogrular.Count, sonuc.Katmanlar.Count, ham.Item3 - ham.Item1, ham.Item4 - ham.Item2));
        }
        return sonuc;
    }

    // 1=İnç, 2=Ayak, 4=Milimetre, 5=Santimetre, 6=Metre; diğerleri metre kabul edilir ve
    // dosyadan okunmamış sayılır.
    private static CizimBirimi BirimdenCevir(int inskod, out bool dosyadan)
    {
        // This is set before the switch, and the fallback overload overwrites it with false for
        // unlisted codes.
        dosyadan = true;
        return inskod switch
        {
            1 => CizimBirimi.Inc,
            2 => CizimBirimi.Ayak,
            4 => CizimBirimi.Milimetre,
            5 => CizimBirimi.Santimetre,
            6 => CizimBirimi.Metre,
            _ => BirimdenCevir(out dosyadan)
        };
    }

    /// <summary>
    /// A value that cannot be parsed becomes 0, so a malformed coordinate puts the point at the
    /// origin and does not stop the read.
    /// </summary>
    private static double Ondalik(string s)
        => double.TryParse(s, System.Globalization.NumberStyles.Float,
                           System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : 0;

    /// <summary>Öğenin tüm grup satırlarını atlar; sonraki "0" koduna kadar ilerler.</summary>
    private static int OgeyiAtla(IReadOnlyList<string> satirlar, int i)
    {
        // For example, an entity whose "0" pair is at 10, with group pairs at 12, 14 and 16 and
        // the next "0" at 18, returns 18.
        i += 2;
        while (i + 1 < satirlar.Count && satirlar[i].Trim() != "0") i += 2;
        return i;
    }

    /// <summary>
    /// Missing coordinate codes stay 0 and the layer defaults to "0", so each LINE always adds
    /// exactly one segment.
    /// </summary>
    private static int CizgiyiAyristir(IReadOnlyList<string> satirlar, int i, CizimOkumaSonucu sonuc, HashSet<string> katmanlar)
    {
        var x1 = 0.0; var y1 = 0.0; var x2 = 0.0; var y2 = 0.0;
        var katman = "0";
        i += 2;
        for (; i + 1 < satirlar.Count && satirlar[i].Trim() != "0"; i += 2)
        {
            var kod = satirlar[i].Trim();
            var deger = satirlar[i + 1].Trim();
            if (kod == "8") katman = deger;
            else if (kod == "10") x1 = Ondalik(deger);
            else if (kod == "20") y1 = Ondalik(deger);
            else if (kod == S.DxfKodBitisX) x2 = Ondalik(deger);
            else if (kod == S.DxfKodBitisY) y2 = Ondalik(deger);
        }
        katmanlar.Add(katman);
        sonuc.Dogrular.Add(new Dogru(x1, y1, x2, y2, katman));
        return i;
    }

    private static int HafifCokluSeriyiAyristir(IReadOnlyList<string> satirlar, int i, CizimOkumaSonucu sonuc, HashSet<string> katmanlar)
    {
        var noktalar = new List<Nk>();
        var katman = "0";
        // Code 70 marks the polyline as closed when its value is odd, so 1 is closed and 128 is
        // open.
        var kapali = false;
        // An X is held until its Y arrives, so 10 1, 20 2, 10 3, 20 4 gives (1,2) and (3,4). A Y
        // with no pending X is dropped, and a second X before a Y replaces the first.
        double? bekleyenX = null;

        i += 2;
        while (i + 1 < satirlar.Count)
        {
            var kod = satirlar[i].Trim();
            var deger = satirlar[i + 1].Trim();
            if (kod == "0") break;

            switch (kod)
            {
                case "8":
                    katman = deger;
                    break;
                case "70":
                    kapali = (int)Ondalik(deger) % 2 == 1;
                    break;
                case "10":
                    bekleyenX = Ondalik(deger);
                    break;
                case "20":
                    if (bekleyenX.HasValue)
                    {
                        noktalar.Add(new Nk(bekleyenX.Value, Ondalik(deger)));
                        bekleyenX = null;
                    }
                    break;
            }
            i += 2;
        }

        katmanlar.Add(katman);
        DogrulariEkle(noktalar, kapali, katman, sonuc);
        return i;
    }

    private static int CokluSeriyiAyristir(IReadOnlyList<string> satirlar, int i, CizimOkumaSonucu sonuc, HashSet<string> katmanlar)
    {
        var noktalar = new List<Nk>();
        var katman = "0";
        var kapali = false;

        i += 2;
        for (; i + 1 < satirlar.Count && satirlar[i].Trim() != "0"; i += 2)
        {
            var kod = satirlar[i].Trim();
            var deger = satirlar[i + 1].Trim();
            if (kod == "8") katman = deger;
            else if (kod == "70") kapali = (int)Ondalik(deger) % 2 == 1;
        }
        // After the header pairs, VERTEX entities are read until SEQEND or any other entity
        // appears.
        while (i + 1 < satirlar.Count)
        {
            var deger = satirlar[i + 1].Trim();
            if (satirlar[i].Trim() != "0")
            {
                i += 2;
                continue;
            }
            // The SEQEND pair is consumed, and its remaining group pairs are not "0" codes, so the
            // main loop steps over them two lines at a time.
            if (deger.Equals("SEQEND", StringComparison.OrdinalIgnoreCase))
            {
                i += 2;
                break;
            }
            // Any other entity ends the polyline without being consumed, so the main loop
            // dispatches it next.
            if (!deger.Equals("VERTEX", StringComparison.OrdinalIgnoreCase)) break;

            // A vertex that lacks a coordinate code keeps 0 for that axis.
            double x = 0, y = 0;
            i += 2;
            for (; i + 1 < satirlar.Count && satirlar[i].Trim() != "0"; i += 2)
            {
                var kod = satirlar[i].Trim();
                if (kod == "10") x = Ondalik(satirlar[i + 1].Trim());
                else if (kod == "20") y = Ondalik(satirlar[i + 1].Trim());
            }
            noktalar.Add(new Nk(x, y));
        }

        katmanlar.Add(katman);
        DogrulariEkle(noktalar, kapali, katman, sonuc);
        return i;
    }

    /// <summary>Ardışık noktaları doğru parçalarına böler; kapalıysa son noktayı ilkine bağlar.</summary>
    private static void DogrulariEkle(List<Nk> noktalar, bool kapali, string katman, CizimOkumaSonucu sonuc)
    {
        // Here n points give n − 1 segments, and a closed shape adds one more only with at least
        // three points, so a closed four-point shape gives 4 segments.
        for (var j = 0; j + 1 < noktalar.Count; j++)
            sonuc.Dogrular.Add(new Dogru(noktalar[j], noktalar[j + 1], katman));
        if (kapali && noktalar.Count >= 3)
            sonuc.Dogrular.Add(new Dogru(noktalar[^1], noktalar[0], katman));
    }

    /// <summary>
    /// This is the fallback for unknown unit codes: it returns metres and marks the unit as not
    /// read from the file.
    /// </summary>
    internal static CizimBirimi BirimdenCevir(out bool dosyadan)
    {
        dosyadan = false;
        return CizimBirimi.Metre;
    }
}
