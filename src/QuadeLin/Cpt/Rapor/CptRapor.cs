using QuadeLin.Cpt.Proje;
using QuadeLin.Garnerex.Rapor;
using QuadeLin.Ortak;

namespace QuadeLin.Cpt.Rapor;

/// <summary>CPT modülü rapor üretimi. Varsayılan, gömülü şablon; isteğe
/// bağlı olarak kullanıcının seçtiği bir .docx.</summary>
public static class CptRapor
{
    /// <summary>Şablon deposunda seçili şablonun arandığı yuva adı.</summary>
    public const string SablonYuvasi = "Cpt.Rapor";

    /// <summary>Varsayılan şablonu verilen klasöre (boşsa kullanıcı önbelleğine, o da
    /// oluşturulamazsa geçici klasöre) hazırlar ve yolunu döndürür.</summary>
    public static string VarsayilanSablonYolu(string? klasor = null)
    {
        var kok = Ortak.OrtakKullaniciKoku.Onbellek;
        // If the cache folder cannot be created, the temp folder is used; a non-blank klasor still
        // takes precedence.
        try { Directory.CreateDirectory(kok); }
        catch { kok = Path.GetTempPath(); }
        return Ortak.OrtakSablonOnbellegi.Hazirla(
            Path.Combine(string.IsNullOrWhiteSpace(klasor) ? kok : klasor,
                $"GeoteknikPro.Cpt.v3.{Ortak.OrtakDil.Kod}.docx"), CptSablon.Varsayilan);
    }

    /// <summary>Tek sondaj raporu: <paramref name="sablonYolu"/> boşsa seçili ya da
    /// varsayılan şablon kullanılır. Kaynak şablon değiştirilmez; çıktı her zaman
    /// <paramref name="hedefYolu"/>'na yazılır. <paramref name="sekiller"/> raporun
    /// sonuna eklenir.</summary>
    public static RaporSonucu Uret(CptProjeModeli p, CptHesapPaketi paket, string hedefYolu,
        string? sablonYolu = null, IReadOnlyList<(string Baslik, byte[] Bytes)>? sekiller = null)
        => Uret(p, new List<(CptHesapPaketi, IReadOnlyList<(string, byte[])>?)> { (paket, sekiller) },
            hedefYolu, sablonYolu);

    /// <summary>Çok sondajlı rapor: başarılı her sondaj sırayla çıktıya yazılır.
    /// Şablonda bölüm bloku varsa blok sondaj sayısı kadar çoğaltılır; blok yoksa ya da
    /// çoğaltılamazsa yalnız ilk sondaj raporlanır. Sondajların şekilleri, birden çok
    /// sondaj varsa sondaj adına göre gruplanarak, raporun sonuna eklenir.</summary>
    public static RaporSonucu Uret(CptProjeModeli p,
        IReadOnlyList<(CptHesapPaketi? Paket, IReadOnlyList<(string Baslik, byte[] Bytes)>? Sekiller)> sondajlar,
        string hedefYolu, string? sablonYolu = null)
    {
        // Yol is set before any work, so even a failed result reports the intended output path.
        var sonuc = new RaporSonucu { Yol = hedefYolu };
        string? gecici = null;
        bool coklu = false;
        try
        {
            var hazirlar = (sondajlar ?? Array.Empty<(CptHesapPaketi?, IReadOnlyList<(string, byte[])>?)>())
                .Where(x => x.Paket != null).ToList();
            // Failed packages are noted by name and then dropped; null packages are dropped
            // without a note.
            foreach (var s in hazirlar.Where(x => !x.Paket!.Basarili))
                sonuc.Notlar.Add(OrtakDil.K("cpt.rapor.rapor-notu-atlanan-sondaj",s.Paket!.SondajAdi));
            hazirlar = hazirlar.Where(x => x.Paket!.Basarili).ToList();
            // Nothing to report: the method returns with Basarili false and writes no output.
            if (hazirlar.Count == 0)
            { sonuc.Notlar.Add(OrtakDil.C("cpt.rapor.rapor-notu-kabul")); return sonuc; }

            if (string.IsNullOrWhiteSpace(sablonYolu))
                sablonYolu = Ortak.OrtakSablonDeposu.Secili(SablonYuvasi);
            // A selected path that no longer exists falls back to the default template.
            sonuc.SablonYolu = string.IsNullOrWhiteSpace(sablonYolu) || !File.Exists(sablonYolu)
                ? VarsayilanSablonYolu() : sablonYolu!;
            var kaynak = sonuc.SablonYolu;

            // Şablon bölüm bloku içeriyorsa blok, sondaj sayısı kadar geçici bir kopyada çoğaltılır.
            if (CptSablonCogalt.BlokVar(sonuc.SablonYolu))
            {
                // Duplication writes to a temporary copy so the source template is never modified;
                // the copy is deleted in the finally block.
                gecici = Path.Combine(Path.GetTempPath(), $"cpt-cogalt-{Guid.NewGuid():N}.docx");
                if (CptSablonCogalt.Cogalt(sonuc.SablonYolu, gecici, hazirlar.Count))
                {
                    kaynak = gecici;
                }
                else if (hazirlar.Count > 1)
                {
                    sonuc.Notlar.Add(OrtakDil.C("cpt.rapor.rapor-notu-blok-cogaltilamadi"));
                    // If duplication fails with a single borehole, the original template is still
                    // used. The list is cut to the first borehole only when there is more than
                    // one.
                    hazirlar = hazirlar.Take(1).ToList();
                }
            }
            else if (hazirlar.Count > 1)
            {
                sonuc.Notlar.Add(OrtakDil.K("cpt.rapor.rapor-notu-surum-sondaj","cpt.rapor.rapor-notu-blok-cogaltilamadi","cpt.rapor.rapor-notu-blok-cogaltilamadi",hazirlar[0].Paket!.SondajAdi));
                hazirlar = hazirlar.Take(1).ToList();
            }

            var (alanlar, kapali) = CptRaporVeri.Hazirla(p, hazirlar.Select(h => h.Paket!).ToList());
            var sonuclari = DocxSablon.Uret(kaynak, hedefYolu, alanlar, null, kapali);
            sonuc.DoldurulanAdet = sonuclari.DoldurulanAdet;
            sonuc.EksikTokenlar.AddRange(sonuclari.EksikTokenlar);
            sonuc.KapaliBolumler.AddRange(kapali);
            sonuc.Yedekler.AddRange(alanlar.Yedekler);

            // With several boreholes, figures are grouped under each borehole name; otherwise they
            // all share one common heading.
            coklu = hazirlar.Count > 1;
            var markerlar = new List<(string Baslik, string Tur, string Aciklama, byte[] Bytes)>();
            foreach (var (paket, sekiller) in hazirlar)
            {
                if (sekiller == null || sekiller.Count == 0) continue;
                // Figures of 16 bytes or fewer are dropped.
                markerlar.AddRange(sekiller.Where(s => s.Bytes is { Length: > 16 })
                    .Select(s => (coklu ? paket!.SondajAdi : "cpt.rapor.rapor-notu-olay-sekilleri", s.Baslik,
                        "cpt.rapor.rapor-notu-olay-sekilleri", s.Bytes)));
            }
            // Figure insertion and post-processing both edit the file DocxSablon.Uret already
            // wrote, so they must come after it.
            if (markerlar.Count > 0)
                sonuc.SekilAdet = DocxResimEkle.EkleGruplu(hedefYolu, markerlar,
                    OrtakDil.C("cpt.rapor.rapor-notu-olay-sekilleri"));
            CptRaporSonIsleme.Uygula(hedefYolu);
            // Fill notes are added only after every step has succeeded.
            sonuc.Notlar.AddRange(sonuclari.Notlar);
            sonuc.Basarili = true;
        }
        catch (Exception ex)
        {
            // Any exception leaves Basarili false, and the output file may already be partly
            // written.
            sonuc.Notlar.Add(OrtakDil.K("cpt.rapor.rapor-notu-hata",ex.Message));
        }
        finally
        {
            if (gecici != null)
            {
                // A cleanup failure is ignored so it cannot replace the report result.
                try { File.Delete(gecici); }
                catch { }
            }
        }
        return sonuc;
    }
}
