/*
 * Each public method uses a Windows Forms dialog or the clipboard to move drawing sheets or
 * project data out of the program, and reports every outcome through MessageHelper. SaveSheets
 * writes one file per sheet. The single-file exports build a DisariSonucu, and BetikCalistir asks
 * for a path before BetikKaydet writes it. ExportLocations picks its own path and format, then
 * calls BetikKaydet directly. The caller's SaveFileDialog is reused, so each method resets its
 * Filter, FilterIndex and FileName before showing it.
 */
using System.Text;
using QuadeLin.Ortak;
using VeriRaporu.Cizim;
using VeriRaporu.Disari;
using VeriRaporu.Model;
using VeriRaporu.Ui;

namespace Dialogs;

/// <summary>
/// Çizim paftalarını ve proje verilerini dosyaya ya da panoya aktaran diyaloglar (DXF, SVG, PNG, AGS4, KML, GeoJSON).
/// </summary>
internal static class ExportDialogs
{
    public const string SectionLabel = "Vaziyet / Kesit";

    /// <summary>
    /// The text is localized again on each read, since this is an expression-bodied property.
    /// </summary>
    public static string NoPagesMessage => OrtakDil.Metin("Geçerli anahtar bulunamadı …");

    public static void SaveSheets(IWin32Window? sahip, SaveFileDialog kaydet, List<(string Ad, CizimSayfasi Sayfa)> paftalar, PaftaBicimi bicim)
    {
        if (paftalar.Count == 0) { MessageHelper.ShowMessage(sahip, NoPagesMessage, "DXF Log / SVG / PNG", MessageBoxButtons.OK, MessageBoxIcon.Information); return; }
        // Any format other than Png or Svg falls back to DXF, for both the extension and the
        // filter.
        var uzanti = bicim switch { PaftaBicimi.Png => ".png", PaftaBicimi.Svg => ".svg", _ => ".dxf" };
        kaydet.Filter = OrtakDil.Metin(bicim switch { PaftaBicimi.Png => "PNG görseli|*.png|Tüm Dosyalar|*.*", PaftaBicimi.Svg => "SVG çizim|*.svg|Tüm Dosyalar|*.*", _ => "AutoCAD AutoLISP(DXF)|*.dxf|Tüm Dosyalar|*.*" });
        kaydet.FilterIndex = 1;
        kaydet.FileName = "Foto" + uzanti;
        if (kaydet.ShowDialog(sahip) != DialogResult.OK) return;
        // Only the folder and base name of the chosen path are kept, and each sheet's file name is
        // built from them.
        var dizin = Path.GetDirectoryName(kaydet.FileName) ?? "";
        var temel = Path.GetFileNameWithoutExtension(kaydet.FileName);
        var yazili = new List<string>();
        // An exception from any sheet stops the loop. Files already written stay, and only the
        // error text is shown, not the partial list.
        try
        {
            foreach (var (ad, sayfa) in paftalar)
            {
                // A sheet named Foto takes the chosen base name as is, and the others get an
                // underscore suffix: choosing Proje.svg for sheets Foto and Kesit writes Proje.svg
                // and Proje_Kesit.svg.
                var hedef = Path.Combine(dizin, (ad == "Foto" ? temel : temel + "_" + ad) + uzanti);
                switch (bicim)
                {
                    case PaftaBicimi.Png: File.WriteAllBytes(hedef, LogCizici.Png(sayfa, 300f)); break;
                    case PaftaBicimi.Svg: SvgYazici.Kaydet(hedef, sayfa); break;
                    // DXF gets a one-sheet array, so every sheet becomes a separate file.
                    default: DxfLogYazici.Kaydet(hedef, new[] { sayfa }); break;
                }
                // A name is recorded only after its write returns, so the summary lists only
                // written files.
                yazili.Add(Path.GetFileName(hedef));
            }
            MessageHelper.ShowMessage(sahip, OrtakDil.K("{0} dosya yazıldı:", yazili.Count) + Environment.NewLine + string.Join(Environment.NewLine, yazili), "DXF Log / SVG / PNG", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception arit) { MessageHelper.ShowMessage(sahip, arit.Message, "DXF Log / SVG / PNG", MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }

    /// <summary>Projenin koordinatlı DXF çıktısını kaydeder.</summary>
    public static void ExportCoordinatedDxf(IWin32Window? sahip, SaveFileDialog kaydet, VeriRaporuProjesi proje)
        => BetikCalistir(sahip, kaydet, KoordinatliDxf.Uret(proje), OrtakDil.Metin("AutoCAD AutoLISP(DXF)|*.dxf|Tüm Dosyalar|*.*"), "Foto.dxf", OrtakDil.Metin("Foto Paftası Paketi"));

    /// <summary>Projeyi <b>AGS 4 veri dosyası</b> (<c>.ags</c>) olarak kaydeder.</summary>
    public static void ExportAgs4(IWin32Window? sahip, SaveFileDialog kaydet, VeriRaporuProjesi proje)
        => BetikCalistir(sahip, kaydet, Ags4Yazici.Uret(proje), OrtakDil.Metin("AGS 4.1 veri dosyası|*.ags|Tüm Dosyalar|*.*"), "Foto.ags", "AGS4 DATA");

    /// <summary>Proje konumlarını <c>KML</c> ya da <c>GeoJSON</c> olarak kaydeder; GeoJSON, ikinci filtre ya da GeoJSON uzantısıyla seçilir.</summary>
    public static void ExportLocations(IWin32Window? sahip, SaveFileDialog kaydet, VeriRaporuProjesi proje)
    {
        kaydet.Filter = OrtakDil.Metin("KML (Google Earth)|*.kml|GeoJSON|*.geojson|Tüm Dosyalar|*.*");
        kaydet.FilterIndex = 1;
        kaydet.FileName = "HaritaAlanlari.kml";
        if (kaydet.ShowDialog(sahip) != DialogResult.OK) return;
        var yol = kaydet.FileName;
        // FilterIndex is read after ShowDialog, so it reflects the user's filter. The second
        // filter or a .geojson or .json ending selects GeoJSON, and anything else selects KML.
        var geoJson = kaydet.FilterIndex == 2 || yol.EndsWith(".geojson", StringComparison.OrdinalIgnoreCase) || yol.EndsWith(".json", StringComparison.OrdinalIgnoreCase);
        // The content is built only after the path is chosen.
        BetikKaydet(sahip, geoJson ? KonumDisari.GeoJson(proje) : KonumDisari.Kml(proje), yol, geoJson ? "Harita Alanları (GeoJSON)" : "Harita Alanları (KML)");
    }

    /// <summary>
    /// Callers build sonuc before this runs, so a null Icerik shows the warnings and returns
    /// without opening the dialog.
    /// </summary>
    private static void BetikCalistir(IWin32Window? sahip, SaveFileDialog kaydet, DisariSonucu sonuc, string filtre, string dosyaAdi, string kip)
    {
        if (sonuc.Icerik == null)
        {
            MessageHelper.ShowMessage(sahip, string.Join(Environment.NewLine, sonuc.Uyarilar), kip, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        kaydet.Filter = filtre;
        kaydet.FilterIndex = 1;
        kaydet.FileName = dosyaAdi;
        if (kaydet.ShowDialog(sahip) != DialogResult.OK) return;
        BetikKaydet(sahip, sonuc, kaydet.FileName, kip);
    }

    /// <summary>
    /// This repeats the null check because ExportLocations calls it without going through
    /// BetikCalistir.
    /// </summary>
    private static void BetikKaydet(IWin32Window? sahip, DisariSonucu sonuc, string yol, string kip)
    {
        if (sonuc.Icerik == null)
        {
            MessageHelper.ShowMessage(sahip, string.Join(Environment.NewLine, sonuc.Uyarilar), kip, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        try
        {
            // .dxf dosyaları DXF kodlamasıyla, diğerleri BOM'suz UTF-8 ile yazılır.
            File.WriteAllText(yol, sonuc.Icerik, yol.EndsWith(".dxf", StringComparison.OrdinalIgnoreCase) ? DxfLogYazici.DxfKodlamasi : new UTF8Encoding(false));
            // The success message lists at most the first 12 warnings.
            MessageHelper.ShowMessage(sahip,
                OrtakDil.K("{0} yazıldı.", Path.GetFileName(yol)) + Environment.NewLine + string.Join(Environment.NewLine, sonuc.Uyarilar.Take(12)),
                kip, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception hata) { MessageHelper.ShowMessage(sahip, hata.Message, kip, MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }

    /// <summary>Verilen sıradaki paftayı <b>PNG görüntüsü + SVG verisi</b> olarak panoya kopyalar.</summary>
    public static void CopySheetToClipboard(IWin32Window? sahip, List<(string Ad, CizimSayfasi Sayfa)> paftalar, int indeks)
    {
        if (paftalar.Count == 0) { MessageHelper.ShowMessage(sahip, NoPagesMessage, "DXF Log / SVG / PNG", MessageBoxButtons.OK, MessageBoxIcon.Information); return; }
        // An out-of-range index is moved to the nearest sheet instead of throwing: with three
        // sheets, 5 becomes 2 and -1 becomes 0.
        var indeksAralik = Math.Clamp(indeks, 0, paftalar.Count - 1);
        try
        {
            var sayfa = paftalar[indeksAralik].Sayfa;
            var png = LogCizici.Png(sayfa, 200);
            // Image.FromStream needs its stream open while the image is used, so both stay alive
            // until the data is placed on the clipboard.
            using var png2 = new MemoryStream(png);
            using var image = Image.FromStream(png2);
            var paket = new DataObject();
            paket.SetImage(image);
            // The same sheet is also added as UTF-8 SVG text under the custom format name SVG.
            paket.SetData("SVG", new MemoryStream(Encoding.UTF8.GetBytes(SvgYazici.Uret(sayfa))));
            // Passing true keeps the data on the clipboard after this program exits.
            Clipboard.SetDataObject(paket, true);
            MessageHelper.ShowMessage(sahip, OrtakDil.K("{0} panoya kopyalandı — Word'e yapıştırırken 'Resim' / 'Resim (Genişletilmiş Meta Dosyası)' seçebilirsiniz.", paftalar[indeksAralik].Ad), "DXF Log / SVG / PNG", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception hata) { MessageHelper.ShowMessage(sahip, hata.Message, "DXF Log / SVG / PNG", MessageBoxButtons.OK, MessageBoxIcon.Error); }
    }
}
