using System;
using System.Collections.Generic;
using System.IO;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Proje;

namespace QuadeLin.Garnerex.Rapor;

/// <summary>
/// Rapor uretiminin sonucu: yollar, sayaclar ve kullaniciya gosterilecek notlar.
/// </summary>
public sealed class RaporSonucu
{
    public bool Basarili { get; set; }
    /// <summary>
    /// Yol is set even when the report fails. Basarili tells whether the file was produced.
    /// </summary>
    public string Yol { get; set; } = uj.wa.A();
    public string SablonYolu { get; set; } = uj.wa.A();
    public int DoldurulanAdet { get; set; }
    public int SekilAdet { get; set; }
    public List<string> KapaliBolumler { get; set; } = new List<string>();
    public List<string> Yedekler { get; set; } = new List<string>();
    public List<string> EksikTokenlar { get; set; } = new List<string>();
    public List<string> Notlar { get; set; } = new List<string>();
}

/// <summary>
/// Word raporu (.docx): sablondaki imlecleri rapor verisiyle doldurur
/// (bkz. DocxSablon), sonra sekilleri ekler ve son islemleri uygular.
/// </summary>
public static class GarnerexRapor
{
    /// <summary>
    /// Rapor sablonunun secildigi yuva.
    /// </summary>
    public const string SablonYuvasi = "YeraltiSuyu.Rapor";

    /// <summary>
    /// Varsayilan sablonun yolunu verir; sablon onbellekte yoksa
    /// GarnerexSablon.Varsayilan ile kurulur. Onbellek klasoru kurulamazsa gecici
    /// klasor kullanilir.
    /// </summary>
    public static string VarsayilanSablonYolu(string klasor = null)
    {
        // The cache folder is always created or tried, even when a folder is given. If that fails,
        // the temporary folder is used instead.
        string temp = OrtakKullaniciKoku.Onbellek;
        try { Directory.CreateDirectory(temp); }
        catch { temp = Path.GetTempPath(); }
        string folder = string.IsNullOrWhiteSpace(klasor) ? temp : klasor;
        // The language code is part of the file name, so each language gets its own cached
        // template.
        return OrtakSablonOnbellegi.Hazirla(Path.Combine(folder, $"{uj.wa.aT()}{uj.wa.at()}{uj.wa.aU()}{OrtakDil.Kod}{uj.wa.au()}"), new Action<string>(GarnerexSablon.Varsayilan));
    }

    /// <summary>
    /// Raporu hazirlar ve <paramref name="hedefYolu"/> konumuna yazar.
    /// Hesap basarili degilse rapor yazilmaz, yalnizca not dusulur.
    /// </summary>
    public static RaporSonucu Uret(GarnerexProjeModeli p, AnalizPaketi a, string hedefYolu, string sablonYolu = null)
    {
        RaporSonucu sonuc = new RaporSonucu { Yol = hedefYolu };
        try
        {
            // On a failed analysis no file is written and Basarili stays false.
            if (!a.Basarili)
            {
                sonuc.Notlar.Add(OrtakDil.C(uj.wa.aV()));
                return sonuc;
            }

            // Sablon verilmemisse depoda secili sablon kullanilir.
            if (string.IsNullOrWhiteSpace(sablonYolu))
                sablonYolu = OrtakSablonDeposu.Secili(uj.wa.av());
            // An empty or nonexistent template path falls back to the default template.
            sonuc.SablonYolu = string.IsNullOrWhiteSpace(sablonYolu) || !File.Exists(sablonYolu)
                ? VarsayilanSablonYolu()
                : sablonYolu;

            var (alanlar, kapaliBolumler) = GarnerexRaporVeri.Hazirla(p, a);

            // No images are passed here; figures are added afterwards by DocxResimEkle on the
            // finished file.
            SablonSonucu metin = DocxSablon.Uret(sonuc.SablonYolu, hedefYolu, alanlar, kapaliBolumler: kapaliBolumler);
            sonuc.DoldurulanAdet = metin.DoldurulanAdet;
            sonuc.EksikTokenlar.AddRange(metin.EksikTokenlar);
            sonuc.KapaliBolumler.AddRange(kapaliBolumler);
            sonuc.Yedekler.AddRange(alanlar.Yedekler);

            var sekiller = GarnerexRaporSekilleri.Kur(p, a);
            sonuc.SekilAdet = DocxResimEkle.EkleGruplu(hedefYolu, sekiller, OrtakDil.C(uj.wa.aW()));
            GarnerexRaporSonIsleme.Uygula(hedefYolu);
            // Template notes are added only after the figures and post-processing succeed. An
            // exception drops them and leaves only the error note.
            sonuc.Notlar.AddRange(metin.Notlar);
            sonuc.Basarili = true;
        }
        catch (Exception ex)
        {
            // By this point the target file may already exist with the earlier steps applied.
            sonuc.Notlar.Add(OrtakDil.K(uj.wa.aw(), ex.Message));
        }
        return sonuc;
    }
}

/// <summary>
/// Rapor sablonuna gonderilen alanlar: tekil degerler ve klonlanan satir listeleri.
/// </summary>
public sealed class GarnerexRaporAlanlari : IRaporAlanlari
{
    /// <summary>
    /// Tekil alan -> deger.
    /// </summary>
    public Dictionary<string, string> Skaler => skaler;

    /// <summary>
    /// Satir alani -> satir satir degerler.
    /// </summary>
    public Dictionary<string, List<string>> Satirlar => satirlar;

    public List<string> Notlar => notlar;

    /// <summary>
    /// Yedek degerle doldurulan alanlar.
    /// </summary>
    public List<string> Yedekler => yedekler;

    /// <summary>
    /// Sablonun bekledigi ama verilmemis her alani yedek degerle doldurur ve
    /// <see cref="Yedekler"/> listesine ekler.
    /// </summary>
    public void Tamamla()
    {
        // Only single fields are filled in, never row lists. Values that already exist are never
        // overwritten, so calling this again adds nothing.
        foreach (string current in GarnerexSablon.TumTokenlar())
        {
            if (!Skaler.ContainsKey(current))
            {
                Skaler[current] = YedekDeger(current);
                Yedekler.Add(current);
            }
        }
    }

    /// <summary>
    /// Alanin adina gore yedek deger metni.
    /// </summary>
    private static string YedekDeger(string b) => b.StartsWith(uj.wa.ax(), StringComparison.Ordinal) ? OrtakDil.C(uj.wa.aY())
                                         : b.StartsWith(uj.wa.ay(), StringComparison.Ordinal) ? OrtakDil.C(uj.wa.aZ())
                                         : b.StartsWith(uj.wa.az(), StringComparison.Ordinal) ? OrtakDil.C(uj.wa.BA())
                                         : b.StartsWith(uj.wa.Ba(), StringComparison.Ordinal) ? OrtakDil.C(uj.wa.BB())
                                         : b.StartsWith(uj.wa.Bb(), StringComparison.Ordinal) ? OrtakDil.C(uj.wa.BC())
                                         : b.StartsWith(uj.wa.Bc(), StringComparison.Ordinal) ? OrtakDil.C(uj.wa.BD())
                                         : b.StartsWith(uj.wa.Bd(), StringComparison.Ordinal) ? OrtakDil.C(uj.wa.BE())
                                         : b == uj.wa.aX() ? OrtakDil.C(uj.wa.Be())
                                         : OrtakDil.C(uj.wa.BF());

    private readonly Dictionary<string, string> skaler = new Dictionary<string, string>();
    private readonly Dictionary<string, List<string>> satirlar = new Dictionary<string, List<string>>();
    private readonly List<string> notlar = new List<string>();
    private readonly List<string> yedekler = new List<string>();
}
