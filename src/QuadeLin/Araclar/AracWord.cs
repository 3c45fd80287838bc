/*
 * Turns saved tool records into a Word report by recomputing each one: the key is looked up in
 * AracKatalogu, the input is recalculated, and parameters, filled input rows, grouped results,
 * extra tables, optional chart images, warnings and notes are appended under numbered headings.
 * Yaz saves what BelgeKur builds, and BelgeKur returns the writer unsaved.
 */
using QuadeLin.Cizim;
using Renvefen.Core.Uygulama;

namespace QuadeLin.Araclar;

/// <summary>
/// Araç çıktılarından Word (.docx) belgesi üretir. Her çıktı; girdi parametreleri,
/// girdi tabloları, sonuç tablosu, ek tablolar, grafik görselleri, uyarılar ve
/// notlarla birlikte belgeye eklenir (grafiği görsele çeviren taraf çağırana verilir).
/// </summary>
public static class AracWord
{
    /// <summary>
    /// Kayıtları tek bir Word belgesine aktarır.
    /// <paramref name="grafikPng"/>: grafik tanımından PNG baytı + piksel boyutu üretir;
    /// verilmemişse grafikler atlanır.
    /// <paramref name="belgeBasligi"/> verilmezse varsayılan başlık kullanılır.
    /// </summary>
    public static void Yaz(IEnumerable<AracRaporKaydi> kayitlar, string yol,
        Func<GrafikTanimi, (byte[] Png, int Genislik, int Yukseklik)?> grafikPng = null,
        string belgeBasligi = null)
    {
        var belge = BelgeKur(kayitlar, grafikPng, belgeBasligi);
        belge.Save(yol);
    }

    /// <summary>
    /// Raporu bellekte kurar; çağıran taraf belgeyi diske kaydedebilir.
    /// </summary>
    public static DocxWriter BelgeKur(IEnumerable<AracRaporKaydi> kayitlar,
        Func<GrafikTanimi, (byte[] Png, int Genislik, int Yukseklik)?> grafikPng = null,
        string belgeBasligi = null)
    {
        var word = new DocxWriter();
        word.Title = belgeBasligi ?? D.T(N.ARAC_WORD_TITLE, N.ARAC_WORD_TITLE_EN);
        word.Heading(word.Title, 1);
        word.Paragraph(D.T(N.ARAC_WORD_NOTE, N.ARAC_WORD_NOTE_EN),
            DocxAlign.Center, italic: true, size: 10, after: 120);

        // numara numbers each tool's headings, and gorselSayisi is a document-wide image id that
        // is never reset between records.
        int numara = 0, gorselSayisi = 0;
        foreach (var k in kayitlar)
        {
            IAracTanim tanim = AracKatalogu.Bul(k.AracAnahtari);
            if (tanim == null) continue;
            // Unknown keys are skipped without a number, but numara rises before the Hesaplandi
            // check, so a record that fails to compute still uses one: records 1, 2 (not computed)
            // and 3 get headings 1 and 3.
            numara++;
            AracCiktisi c = tanim.Hesapla(k.Girdi.Kopya());
            if (!c.Hesaplandi) continue;

            word.Heading(numara + N.OBJ_ARAC_NUMARA_FORMAT + tanim.Ad, 1);
            word.Paragraph(tanim.Aciklama, DocxAlign.Center, italic: true, size: 10, after: 120);

            // Girdi parametreleri
            var girdi = new List<string[]>
            {
                new[] { D.T(N.S_PARAMETRE, N.S_PARAMETRE_EN) , D.T(N.S_DEGER, N.S_DEGER_EN), D.T(N.S_BIRIM, N.S_BIRIM_EN) },
            };
            foreach (ParamTanim p in tanim.Parametreler)
            {
                string deger;
                // Parameters missing from the input or holding only whitespace get no row.
                if (!k.Girdi.P.TryGetValue(p.Anahtar, out deger)
                    || string.IsNullOrWhiteSpace(deger)) continue;
                // With no option list the raw value is shown; otherwise the matching option's
                // label is used, falling back to the raw value when that label is null.
                string etiket = p.Secenekler?.FirstOrDefault(s => s.Deger == deger).Etiketi ?? deger;
                girdi.Add(new[] { p.Etiket, etiket, p.Birim });
            }
            // The list always holds its header row, so a count above one means at least one
            // parameter row; otherwise the section is left out.
            if (girdi.Count > 1)
            {
                word.Heading(numara + N.OBJ_ARAC_GIRDILER_FORMAT + D.T(N.S_GIRDILER, N.S_GIRDILER_EN), 2);
                word.Table(girdi, new[] { 50, 35, 15 });
            }

            // Girdi tabloları (dolu satırlar).
            foreach (TabloTanim tt in tanim.Tablolar)
            {
                // Rows whose every cell is blank are dropped, and a table with no remaining rows
                // gets no title or table.
                var satirlar = k.Girdi.Tablo(tt.Anahtar)
                    .Where(s => !s.All(string.IsNullOrWhiteSpace)).ToList();
                if (satirlar.Count == 0) continue;
                var liste = new List<string[]> { tt.Sutunlar };
                // Each row is fitted to the column count: with 3 columns, a 2-cell row gets
                // N.OBJ_EMDASH_16 as its third cell and a 4-cell row loses its last cell.
                liste.AddRange(satirlar.Select(s => tt.Sutunlar
                    .Select((_, i) => i < s.Length ? s[i] : N.OBJ_EMDASH_16).ToArray()));
                word.Paragraph(tt.Baslik, DocxAlign.Left, bold: true, size: 10, after: 120);
                word.Table(liste);
            }

            // Sonuçlar
            word.Heading(numara + N.OBJ_ARAC_SONUCLAR_FORMAT + D.T(N.S_SONUCLAR, N.S_SONUCLAR_EN), 2);
            var tablo = new List<string[]>
            {
                new[] { D.T(N.S_SONUC, N.S_SONUC_EN) , D.T(N.S_DEGER, N.S_DEGER_EN) , D.T(N.S_BIRIM, N.S_BIRIM_EN) , D.T(N.S_NOT, N.S_NOT_EN) },
            };
            // onceki starts null, so the first row always starts a group; each change to a
            // non-empty group adds a header row, so groups A, A, B give header A, two rows, header
            // B, one row.
            string onceki = null;
            foreach (SonucSatiri s in c.Sonuclar)
            {
                if (s.Grup != onceki)
                {
                    onceki = s.Grup;
                    if (onceki.Length > 0)
                        tablo.Add(new[] { onceki, N.OBJ_EMDASH_16, N.OBJ_EMDASH_16, N.OBJ_EMDASH_16 });
                }
                tablo.Add(new[] { s.Ad, s.Deger, s.Birim, s.Not });
            }
            // Column widths 38+27+10+25 add up to 100, as do 50+35+15 above.
            word.Table(tablo, new[] { 38, 27, 10, 25 });

            // Ek sonuç tabloları
            foreach (AracTablo at in c.Tablolar)
            {
                word.Paragraph(at.Baslik, DocxAlign.Left, bold: true, size: 10, after: 120);
                var liste = new List<string[]> { at.Sutunlar };
                liste.AddRange(at.Satirlar);
                word.Table(liste);
            }

            if (grafikPng != null)
                foreach (GrafikTanimi g in c.Grafikler)
                {
                    var png = grafikPng(g);
                    // A null from the converter skips that chart without using up an id, so ids
                    // stay consecutive (1, 2, 3) across all records.
                    if (png == null) continue;
                    gorselSayisi++;
                    word.Image(new DocxImage
                    {
                        Data = png.Value.Png,
                        Extension = N.OBJ_DOT_PNG,
                        PixelWidth = png.Value.Genislik,
                        PixelHeight = png.Value.Yukseklik,
                    }, g.Baslik, widthCm: 14, description: D.T(N.OBJ_ALTTEXT_ARACGRAFIK, N.OBJ_ALTTEXT_ARACGRAFIK_EN), id: gorselSayisi);
                }

            // The warnings and notes headings appear only when there is at least one item under
            // them.
            if (c.Uyarilar.Count > 0)
            {
                word.Paragraph(D.T(N.S_BASLIK_UYARI, N.S_BASLIK_UYARI_EN), DocxAlign.Left, bold: true, size: 10, after: 120);
                foreach (string u in c.Uyarilar)
                    word.Paragraph(N.OBJ_BOSGELIR + u, DocxAlign.Left, size: 10, after: 120);
            }
            if (c.Notlar.Count > 0)
            {
                word.Paragraph(D.T(N.S_BASLIK_NOTLAR, N.S_BASLIK_NOTLAR_EN), DocxAlign.Left, bold: true, size: 10, after: 120);
                foreach (string nn in c.Notlar)
                    word.Paragraph(N.OBJ_BOSGELIR + nn, DocxAlign.Left, size: 9, after: 120, italic: true);
            }
        }

        return word;
    }
}
