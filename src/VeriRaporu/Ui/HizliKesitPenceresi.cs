/*
 * Gives one window for entering boreholes, their log layers and section lines in three grids, and
 * shows the sheets drawn from them in a preview on the right. Each edit goes through Yenile:
 * TabloyuUygula rebuilds the proje model from the grids, KesitOner may add a default section line,
 * and PaftaTazele rebuilds the sheet list, the preview and the status text. Yaz works the other
 * way and refills the grids from proje after an import, a sample load or a reset. The shared
 * guncelleniyor flag is set around every programmatic grid or combo change, so handlers fired by
 * those changes do not rebuild the model from half-filled tables. Export buttons either write the
 * current sheet list or pass proje to ExportDialogs, and RaporaGonder hands the project back to
 * the caller through AktarilanProje.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dialogs;
using QuadeLin.Ortak;
using VeriRaporu.Cizim;
using VeriRaporu.Disari;
using VeriRaporu.Hesap;
using VeriRaporu.Litoloji;
using VeriRaporu.Model;
using VeriRaporu.Rapor;
using UiText = Localization.UiText;
namespace VeriRaporu.Ui;

/// <summary>
/// Hızlı kesit ve pafta: sondaj, log ve kesit hattı tabloları; içe/dışa aktarma ve pafta önizlemesi tek ekranda.
/// </summary>
public class HizliKesitPenceresi : Form
{
    /// <summary>
    /// Set only in RaporaGonder, just before the form closes with an OK result, so the caller reads
    /// it after ShowDialog returns OK.
    /// </summary>
    public VeriRaporuProjesi AktarilanProje { get; private set; }

    /// <summary>
    /// Re-entrancy guard: while true, Yenile and PaftaSecimi return at once, so events raised by
    /// code that fills grids or combos do not feed back into the model.
    /// </summary>
    private bool guncelleniyor;
    /// <summary>
    /// The single project model that the grids edit; it is replaced by Taslak or OrnekProje.Kur
    /// when the user resets or loads the sample.
    /// </summary>
    private VeriRaporuProjesi proje = Taslak();
    /// <summary>
    /// Pairs of page key and drawn sheet built by PaftaListesi.Kur; list index, paftaKutusu item
    /// index and tuval page index all refer to the same sheet.
    /// </summary>
    private List<(string, CizimSayfasi)> paftalar = new();
    private Panel solPanel; private Label baslikEtiketi, aciklamaEtiketi; private Button iceAktarDugmesi, sablonDugmesi, ornekDugmesi, temizleDugmesi;
    private Label sondajEtiketi; private DataGridView sondajTablosu;
    private DataGridViewTextBoxColumn adSutunu, ySutunu, xSutunu, enlemSutunu, boylamSutunu, agizKotuSutunu, garnerexSutunu;
    private Label logEtiketi; private DataGridView logTablosu;
    private DataGridViewTextBoxColumn logSondajSutunu, ustSutunu, altSutunu, birimSutunu, lejantSutunu;
    private Label kesitEtiketi; private DataGridView kesitTablosu;
    private DataGridViewTextBoxColumn kesitAdSutunu, kesitSondajlarSutunu;
    private Label bicimEtiketi; private ComboBox bicimKutusu; private Label uzatmaEtiketi;
    private NumericUpDown uzatmaKutusu;
    private GroupBox disariGrubu;
    private Button pngDugmesi, svgDugmesi, dxfDugmesi, koordinatliDxfDugmesi, konumDugmesi, ags4Dugmesi, panoDugmesi, raporaDugmesi;
    private Label durumEtiketi;
    private Panel onizlemePaneli; private Panel ustSerit; private Label paftaEtiketi; private ComboBox paftaKutusu;
    private SondajLoguTuvali tuval;
    private SaveFileDialog kaydetDialogu;
    private OpenFileDialog acDialogu;

    /// <summary>
    /// Builds an empty project with a fixed name and today's date, formatted with the invariant
    /// culture so the stored text does not depend on the user's regional settings.
    /// </summary>
    private static VeriRaporuProjesi Taslak() => new()
    {
        Kunye = { ProjeAdi = OrtakDil.Metin(UiText.bm()), RaporTarihi = DateTime.Today.ToString(UiText.bN(), System.Globalization.CultureInfo.InvariantCulture) }
    };

    /// <summary>
    /// Kur must run first because every control and grid used below is created there.
    /// </summary>
    public HizliKesitPenceresi()
    {
        Kur();
        // Each grid gets its keyboard shortcuts from GridYardim, and any change they make runs
        // Yenile.
        GridYardim.KisayollariBagla(sondajTablosu, Yenile);
        GridYardim.KisayollariBagla(logTablosu, Yenile);
        GridYardim.KisayollariBagla(kesitTablosu, Yenile);
        // Number highlighting is bound by column Name, so these keys must match the Name values
        // set on the columns in Kur.
        GridYardim.SayiHucreleriniRenklendir(sondajTablosu, [UiText.bj(), UiText.bK(), UiText.bk(), UiText.bL()]);
        GridYardim.SayiHucreleriniRenklendir(logTablosu, [UiText.bl(), UiText.bM()]);
        // The default section style is set under the guard, so BicimDegisti does not run Yenile on
        // an empty project; the preview is then built once by the explicit PaftaTazele.
        guncelleniyor = true;
        bicimKutusu.SelectedIndex = 1;
        guncelleniyor = false;
        PaftaTazele();
    }

    // --- tablo ↔ model ---

    private void Yaz()
    {
        // Clearing rows raises RowsRemoved, which would call Yenile and rebuild proje from
        // half-emptied grids; the guard stops that until every grid is refilled.
        guncelleniyor = true;
        try
        {
            sondajTablosu.Rows.Clear();
            logTablosu.Rows.Clear();
            kesitTablosu.Rows.Clear();
            // One row per borehole; numbers go through GridYardim formatting, and the last
            // Garnerex depth is written as an optional value that may be blank.
            foreach (var sondaj in proje.Sondajlar)
                sondajTablosu.Rows.Add(sondaj.Ad, sondaj.Y, sondaj.X, sondaj.Enlem, sondaj.Boylam,
                    GridYardim.FormatNumber(sondaj.AgizKotuM, UiText.bn()), GridYardim.YazOpt(sondaj.SonGarnerexM, UiText.bn()));
            // Log rows are flat: one row per layer of each borehole, tagged with the borehole name
            // so TabloyuUygula can group them again; an unknown legend id shows the fallback text
            // instead of a code.
            foreach (var sondaj in proje.Sondajlar)
                foreach (var t in sondaj.Tabakalar)
                    logTablosu.Rows.Add(sondaj.Ad, GridYardim.FormatNumber(t.UstM, UiText.bn()), GridYardim.FormatNumber(t.AltM, UiText.bn()),
                        t.KullaniciBirimAdi,
                        Ek6Lejant.Bul(t.LejantId)?.Kod ?? UiText.be());
            // Borehole names are joined with a separator; TabloyuUygula later splits this text on
            // ',', ';', '→' and '|'.
            foreach (var hat in proje.Vaziyet.KesitHatlari)
                kesitTablosu.Rows.Add(hat.Ad, string.Join(UiText.bO(), hat.Sondajlar));
            // İlk kesit hattının biçimi ve uzatması pencereye yansır.
            var ilk = proje.Vaziyet.KesitHatlari.FirstOrDefault();
            // Only the first section line decides the two shared controls, because TabloyuUygula
            // writes the same style and extension back to every line.
            if (ilk != null)
            {
                // The combo index is the numeric value of the KesitBicimi enum, so the three combo
                // items must stay in the enum's order.
                bicimKutusu.SelectedIndex = (int)ilk.Bicim;
                // The larger of the start and end extensions is shown, clamped to the box range of
                // 0 to 200; for example start 5 and end 12 shows 12, and 350 shows 200.
                uzatmaKutusu.Value = (decimal)Math.Clamp(Math.Max(ilk.UzatmaBasM, ilk.UzatmaSonM), 0, 200);
            }
        }
        finally
        {
            // Released in finally so a failure while filling does not leave the form ignoring all
            // later edits.
            guncelleniyor = false;
        }
    }

    /// <summary>Yeni satır dışındaki tablo satırları.</summary>
    private static IEnumerable<DataGridViewRow> DoluSatirlar(DataGridView tablo) => tablo.Rows.Cast<DataGridViewRow>().Where(satir => !satir.IsNewRow);
    /// <summary>
    /// Reads a cell by column Name and turns its value into text through GridYardim.Metin.
    /// </summary>
    private static string Hucre(DataGridViewRow satir, string sutun) => GridYardim.Metin(satir.Cells[sutun].Value);

    /// <summary>Tablolar → proje modeli.</summary>
    private void TabloyuUygula()
    {
        // Existing boreholes are indexed by trimmed, case-insensitive name so that their objects,
        // with fields the grid does not show, can be reused.
        var mevcut = proje.Sondajlar.ToDictionary(s => s.Ad.Trim(), StringComparer.OrdinalIgnoreCase);
        var sondajlar = new List<Sondaj>();
        foreach (var satir in DoluSatirlar(sondajTablosu))
        {
            var ad = Hucre(satir, UiText.bo());
            // Rows with an empty name are skipped, and so is a later row whose name matches an
            // earlier one ignoring case; the first occurrence wins.
            if (ad.Length == 0 || sondajlar.Any(k => string.Equals(k.Ad, ad, StringComparison.OrdinalIgnoreCase))) continue;
            // Reusing the earlier object keeps its layers and Garnerex measurements until they are
            // rewritten below.
            var s = mevcut.TryGetValue(ad, out var önceki) ? önceki : new Sondaj { Ad = ad };
            s.Ad = ad;
            s.Y = Hucre(satir, UiText.bj());
            s.X = Hucre(satir, UiText.bK());
            s.Enlem = Hucre(satir, UiText.bP());
            s.Boylam = Hucre(satir, UiText.bp());
            // An empty or non-numeric collar elevation becomes 0.
            s.AgizKotuM = GridYardim.ParseNumber(satir.Cells[UiText.bk()].Value) ?? 0;
            var garnerex = GridYardim.ParseNumber(satir.Cells[UiText.bL()].Value);
            // A blank Garnerex cell removes every measurement.
            if (garnerex is null) s.GarnerexOlcumleri.Clear();
            else if (s.SonGarnerexM is not { } son || Math.Abs(son - garnerex.Value) > 1e-6)
                s.GarnerexOlcumleri = [new GarnerexOlcumu { DerinlikM = garnerex.Value }];
            sondajlar.Add(s);
        }

        // Layers are rebuilt only for boreholes that survived the pass above, so log rows naming
        // any other borehole are dropped.
        foreach (var s in sondajlar)
        {
            var eski = s.Tabakalar;
            var yeni = new List<LogTabakasi>();
            // Log rows are matched to the borehole by name, ignoring case.
            foreach (var satir in DoluSatirlar(logTablosu).Where(r => string.Equals(Hucre(r, UiText.CQ()), s.Ad, StringComparison.OrdinalIgnoreCase)))
            {
                // A row without a numeric top depth is skipped.
                if (GridYardim.ParseNumber(satir.Cells[UiText.bl()].Value) is not { } ust) continue;
                // A row without a numeric bottom, or whose bottom is not below its top, is
                // skipped; for example top 2.0 and bottom 1.5 gives no layer.
                if (GridYardim.ParseNumber(satir.Cells[UiText.bM()].Value) is not { } alt || alt <= ust) continue;
                // A layer with the same top and bottom, within 1e-6, is reused so its other
                // properties survive; a changed depth creates a new layer.
                var t = eski.FirstOrDefault(k => Math.Abs(k.UstM - ust) < 1e-6 && Math.Abs(k.AltM - alt) < 1e-6)
                        ?? new LogTabakasi();
                t.UstM = ust;
                t.AltM = alt;
                t.KullaniciBirimAdi = Hucre(satir, UiText.bQ());
                var kod = Hucre(satir, UiText.bq());
                // A known legend code sets its id; an empty cell sets the fallback id; an unknown
                // code keeps the layer's earlier id.
                t.LejantId = Ek6Lejant.KoddanBul(kod)?.Id ?? (kod.Length == 0 ? UiText.be() : t.LejantId);
                yeni.Add(t);
            }
            // Layers are sorted by top depth whatever their row order in the grid.
            s.Tabakalar = yeni.OrderBy(k => k.UstM).ToList();
            // The borehole depth becomes the bottom of the last layer after sorting; with no
            // layers, DerinlikM is left unchanged.
            if (s.Tabakalar.Count > 0) s.DerinlikM = s.Tabakalar[^1].AltM;
        }
        proje.Sondajlar = sondajlar;

        // Section lines are rebuilt the same way: reused by name when they still exist, dropped
        // when their row is gone.
        var hatlar = new List<KesitHatti>();
        foreach (var satir in DoluSatirlar(kesitTablosu))
        {
            var ad = Hucre(satir, UiText.bR());
            // Example: "A, B → C" gives the names A, B and C; blank pieces are removed after
            // trimming.
            var sondajlar2 = Hucre(satir, UiText.br()).Split([',', ';', '→', '|'], StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
            // A line needs a name and at least two boreholes; other rows are ignored.
            if (ad.Length == 0 || sondajlar2.Count < 2) continue;
            var hat = proje.Vaziyet.KesitHatlari.FirstOrDefault(k => string.Equals(k.Ad, ad, StringComparison.OrdinalIgnoreCase)) ?? new KesitHatti { Ad = ad };
            // Ciftler is cleared only when the borehole order actually changes, ignoring case, so
            // an unchanged line keeps its stored pairs.
            if (!hat.Sondajlar.SequenceEqual(sondajlar2, StringComparer.OrdinalIgnoreCase)) { hat.Sondajlar = sondajlar2; hat.Ciftler.Clear(); }
            hatlar.Add(hat);
        }
        proje.Vaziyet.KesitHatlari = hatlar;
        // Every line gets the same style and extension from the two shared controls.
        foreach (var hat in hatlar)
        {
            // Math.Max guards against SelectedIndex being -1 when nothing is selected.
            hat.Bicim = (KesitBicimi)Math.Max(0, bicimKutusu.SelectedIndex);
            // Start and end extensions are both set to the one box value.
            hat.UzatmaBasM = hat.UzatmaSonM = (double)uzatmaKutusu.Value;
        }
    }

    /// <summary>Kesit hattı yoksa ve en az iki sondaj varsa tüm sondajlardan bir hat önerilir.</summary>
    private void KesitOner()
    {
        // A line is proposed only when the section grid has no filled rows and the project has at
        // least two boreholes.
        if (DoluSatirlar(kesitTablosu).Any() || proje.Sondajlar.Count < 2) return;
        guncelleniyor = true;
        try
        {
            // The proposed line runs through all boreholes in project order.
            kesitTablosu.Rows.Add(UiText.bS(), string.Join(UiText.bO(), proje.Sondajlar.Select(s => s.Ad)));
        }
        finally
        {
            guncelleniyor = false;
        }

        // The added row has to be read back so the new line also exists in proje.Vaziyet.
        TabloyuUygula();
    }

    /// <summary>
    /// Returns during guarded updates; otherwise it applies the grids, proposes a line if needed
    /// and redraws, in that order, so the preview always reflects the latest model.
    /// </summary>
    private void Yenile() { if (guncelleniyor) return; TabloyuUygula(); KesitOner(); PaftaTazele(); }
    private void IcerikDegisti(object? sender, DataGridViewCellEventArgs e) => Yenile();
    private void IcerikDegisti(object? sender, DataGridViewRowsRemovedEventArgs e) => Yenile();
    private void BicimDegisti(object? sender, EventArgs e) => Yenile();
    private void BoyutDegisti(object? sender, EventArgs e) => Yenile();

    private void PaftaTazele()
    {
        // Built from proje as it stands, so TabloyuUygula must have run before any grid edit can
        // show.
        paftalar = PaftaListesi.Kur(proje);
        // Taken before the items are cleared so the user's page choice can survive the rebuild.
        var secili = paftaKutusu.SelectedIndex;
        guncelleniyor = true;
        try
        {
            paftaKutusu.Items.Clear();
            foreach (var (sayfa, _) in paftalar)
                paftaKutusu.Items.Add(KesitYazi(sayfa));

            // Keeps the old index when it is still in range; with no earlier choice it picks the
            // second page when there are at least two. Example: 3 pages and no choice give 1; a
            // choice of 4 with only 2 pages gives 1.
            if (paftaKutusu.Items.Count > 0) paftaKutusu.SelectedIndex = Math.Clamp(secili < 0 ? Math.Min(1, paftaKutusu.Items.Count - 1) : secili, 0, paftaKutusu.Items.Count - 1);
        }
        finally
        {
            guncelleniyor = false;
        }

        // The preview gets the sheets in the same order as the combo items, so the selected index
        // can be passed straight to tuval.Sayfa.
        tuval.GosterPaftalar(paftalar.Select(p => p.Item2).ToList(), OrtakDil.Metin(UiText.bs()));
        if (paftaKutusu.SelectedIndex >= 0) tuval.Sayfa = paftaKutusu.SelectedIndex;
        // Section sheets are counted by the fixed prefix of their page key.
        var kesitSayisi = paftalar.Count(p => p.Item1.StartsWith(UiText.il()));
        // Boreholes for which VaziyetHesabi finds no position are counted; the extra status text
        // is added only when there is at least one.
        var aciklanamaz = proje.Sondajlar.Count(KonumsuzMu);
        durumEtiketi.Text = OrtakDil.K(UiText.bT(), proje.Sondajlar.Count, proje.Sondajlar.Sum(s => s.Tabakalar.Count), kesitSayisi) + (aciklanamaz > 0 ? UiText.P() + OrtakDil.K(UiText.bt(), aciklanamaz) : UiText.be());
    }

    /// <summary>
    /// Two fixed page keys get their own labels; any other key is looked up among the section lines
    /// through PaftaListesi.KesitAdi, and the raw key is used when no line matches.
    /// </summary>
    private string KesitYazi(string sayfa)
    {
        if (sayfa == UiText.Bu()) return OrtakDil.Metin(UiText.bU());
        if (sayfa == UiText.bu()) return OrtakDil.Metin(UiText.bV());
        var hat = proje.Vaziyet.KesitHatlari.FirstOrDefault(k => PaftaListesi.KesitAdi(k) == sayfa);
        return OrtakDil.K(UiText.bv(), hat?.Ad ?? sayfa);
    }

    /// <summary>
    /// Only moves the preview page; it does not rebuild the sheets.
    /// </summary>
    private void PaftaSecimi(object? sender, EventArgs e) { if (guncelleniyor || paftaKutusu.SelectedIndex < 0) return; tuval.Sayfa = paftaKutusu.SelectedIndex; }

    // --- giriş ---

    private void Ice(object sender, EventArgs e)
    {
        if (acDialogu.ShowDialog(this) != DialogResult.OK) return;
        try
        {
            // Keys are compared ignoring case, so a later file or sheet with the same key replaces
            // the earlier one.
            var dosyalar = new Dictionary<string, List<string[]>>(StringComparer.OrdinalIgnoreCase);
            foreach (var dosya in acDialogu.FileNames)
            {
                // Workbooks give one table per sheet, keyed by file name, a separator and sheet
                // name; every other file is read as a single CSV table keyed by its file name.
                if (dosya.EndsWith(UiText.bW(), StringComparison.OrdinalIgnoreCase))
                    foreach (var (sayfa, satirlar) in TabloOkuyucu.Xlsx(dosya))
                        dosyalar[Path.GetFileName(dosya) + UiText.bw() + sayfa] = satirlar;
                else
                    dosyalar[Path.GetFileName(dosya)] = TabloOkuyucu.Csv(dosya);
            }

            // Keys are shortened first so the template sees bare sheet names where they are
            // unique.
            var sonuc = VeriSablonu.Uygula(proje, AdlariTemizle(dosyalar));
            // The grids are refilled from proje, then a section line is proposed and the preview
            // redrawn.
            Yaz();
            KesitOner();
            PaftaTazele();
            var ozet = sonuc.Ozet();
            // At most 15 errors and 15 warnings are listed, each followed by a marker when more
            // exist; the icon becomes a warning when there is any error.
            if (sonuc.Hatalar.Count > 0) ozet += UiText.d() + OrtakDil.Metin(UiText.bX()) + UiText.BW() + string.Join(UiText.BW(), sonuc.Hatalar.Take(15)) + (sonuc.Hatalar.Count > 15 ? UiText.bx() : UiText.be());
            if (sonuc.Uyarilar.Count > 0) ozet += UiText.d() + string.Join(UiText.BW(), sonuc.Uyarilar.Take(15)) + (sonuc.Uyarilar.Count > 15 ? UiText.bx() : UiText.be());
            MessageHelper.ShowMessage(this, ozet, OrtakDil.Metin(UiText.bY()), MessageBoxButtons.OK,
                sonuc.Hatalar.Count > 0 ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            MessageHelper.ShowMessage(this, OrtakDil.Metin(UiText.by()) + UiText.BW() + ex.Message, OrtakDil.Metin(UiText.bY()), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Anahtarı son ':' işaretinden sonraki sayfa adına indirger; bu ad zaten varsa kayıt tam adıyla eklenir.
    /// </summary>
    private static Dictionary<string, List<string[]>> AdlariTemizle(Dictionary<string, List<string[]>> tablolar)
    {
        var yeni = new Dictionary<string, List<string[]>>(StringComparer.OrdinalIgnoreCase);
        foreach (var (ad, satirlar) in tablolar)
        {
            // Example: "a.xlsx:Log" becomes "Log"; if "Log" is already present the full key is
            // kept, and if that is also present the entry is dropped by TryAdd.
            var düz = ad.Contains(':') ? ad[(ad.LastIndexOf(':') + 1)..] : ad;
            yeni.TryAdd(yeni.ContainsKey(düz) ? ad : düz, satirlar);
        }

        return yeni;
    }

    private void Paftalar(object sender, EventArgs e)
    {
        // Grid edits are applied first so the saved template includes them.
        TabloyuUygula();
        kaydetDialogu.Filter = OrtakDil.Metin(UiText.bZ());
        kaydetDialogu.FilterIndex = 1;
        kaydetDialogu.FileName = UiText.bz();
        if (kaydetDialogu.ShowDialog(this) != DialogResult.OK) return;
        try
        {
            // CSV is chosen either by the second filter or by the file name's extension; otherwise
            // a single workbook is written.
            if (kaydetDialogu.FilterIndex == 2 || kaydetDialogu.FileName.EndsWith(UiText.CA(), StringComparison.OrdinalIgnoreCase))
            {
                // GetDirectoryName returns null for a root path, in which case the fallback folder
                // text is used.
                var klasor = Path.GetDirectoryName(kaydetDialogu.FileName) ?? UiText.aj();
                var taban = Path.GetFileNameWithoutExtension(kaydetDialogu.FileName);
                var dosyalar = new List<string>();
                foreach (var (ad, içerik) in VeriSablonu.Csvler(proje))
                {
                    // Each table goes to its own file named after the chosen base name; the
                    // overwrite prompt covered only the chosen name, and WriteAllText replaces any
                    // file already at these paths.
                    var yol = Path.Combine(klasor, $"{taban}{UiText.BV()}{ad}");
                    // UTF-8 is written without a byte order mark.
                    File.WriteAllText(yol, içerik, new UTF8Encoding(false));
                    dosyalar.Add(Path.GetFileName(yol));
                }

                MessageHelper.ShowMessage(this, OrtakDil.K(UiText.Bv(), dosyalar.Count) + UiText.BW() + string.Join(UiText.BW(), dosyalar),
                    OrtakDil.Metin(UiText.Ca()), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // The workbook is built from the whole project by VeriSablonu.Uret and saved to
                // the chosen path.
                XlsxYazici.Kaydet(kaydetDialogu.FileName, VeriSablonu.Uret(proje));
                MessageHelper.ShowMessage(this, OrtakDil.K(UiText.bC(), Path.GetFileName(kaydetDialogu.FileName)), OrtakDil.Metin(UiText.Ca()),
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        catch (Exception ex)
        {
            // Any write failure is shown with its message; files already written before the
            // failure stay on disk.
            MessageHelper.ShowMessage(this, ex.Message, OrtakDil.Metin(UiText.Ca()), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void Taslakla(object sender, EventArgs e)
    {
        // Asks for confirmation only when the project already has boreholes; anything but Yes
        // keeps the current data.
        if (proje.Sondajlar.Count > 0 && MessageHelper.ShowMessage(this, OrtakDil.Metin(UiText.CB()),
                OrtakDil.Metin(UiText.bm()), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;
        // The sample project replaces proje entirely; KesitOner is not called here, so only its
        // own section lines appear.
        proje = OrnekProje.Kur();
        Yaz();
        PaftaTazele();
    }

    private void Temizle(object sender, EventArgs e)
    {
        // Same confirmation rule as loading the sample.
        if (proje.Sondajlar.Count > 0 && MessageHelper.ShowMessage(this, OrtakDil.Metin(UiText.Cb()),
                OrtakDil.Metin(UiText.bm()), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;
        // Resets to a new empty project with today's date.
        proje = Taslak();
        Yaz();
        PaftaTazele();
    }

    /// <summary>
    /// The three sheet exports use paftalar as last built by PaftaTazele, not a fresh build.
    /// </summary>
    private void PngKaydet(object sender, EventArgs e) => ExportDialogs.SaveSheets(this, kaydetDialogu, paftalar, PaftaBicimi.Png);
    private void SvgKaydet(object sender, EventArgs e) => ExportDialogs.SaveSheets(this, kaydetDialogu, paftalar, PaftaBicimi.Svg);
    private void DxfKaydet(object sender, EventArgs e) => ExportDialogs.SaveSheets(this, kaydetDialogu, paftalar, PaftaBicimi.Dxf);
    /// <summary>
    /// These exports work from proje itself rather than from the drawn sheets.
    /// </summary>
    private void KoordinatliDxfKaydet(object sender, EventArgs e) => ExportDialogs.ExportCoordinatedDxf(this, kaydetDialogu, proje);
    private void KonumlariKaydet(object sender, EventArgs e) => ExportDialogs.ExportLocations(this, kaydetDialogu, proje);
    private void Ags4Kaydet(object sender, EventArgs e) => ExportDialogs.ExportAgs4(this, kaydetDialogu, proje);
    /// <summary>
    /// Copies the sheet the preview is showing.
    /// </summary>
    private void PanoyaKopyala(object sender, EventArgs e) => ExportDialogs.CopySheetToClipboard(this, paftalar, tuval.Sayfa);

    private void RaporaGonder(object sender, EventArgs e)
    {
        // Grid edits are applied first so the handed-over project matches what the user sees.
        TabloyuUygula();
        // A project with no boreholes is refused with a message and the form stays open.
        if (proje.Sondajlar.Count == 0)
        {
            MessageHelper.ShowMessage(this, OrtakDil.Metin(UiText.CC()), OrtakDil.Metin(UiText.bm()), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        AktarilanProje = proje;
        // Setting DialogResult to OK is what tells the caller to read AktarilanProje.
        DialogResult = DialogResult.OK;
        Close();
    }

    // --- arayüz ---

    private void Kur()
    {
        solPanel = new Panel(); baslikEtiketi = new Label(); aciklamaEtiketi = new Label(); iceAktarDugmesi = new Button(); sablonDugmesi = new Button(); ornekDugmesi = new Button(); temizleDugmesi = new Button();
        sondajEtiketi = new Label(); sondajTablosu = new DataGridView(); adSutunu = new DataGridViewTextBoxColumn(); ySutunu = new DataGridViewTextBoxColumn(); xSutunu = new DataGridViewTextBoxColumn(); enlemSutunu = new DataGridViewTextBoxColumn(); boylamSutunu = new DataGridViewTextBoxColumn(); agizKotuSutunu = new DataGridViewTextBoxColumn(); garnerexSutunu = new DataGridViewTextBoxColumn(); logEtiketi = new Label(); logTablosu = new DataGridView(); logSondajSutunu = new DataGridViewTextBoxColumn(); ustSutunu = new DataGridViewTextBoxColumn(); altSutunu = new DataGridViewTextBoxColumn(); birimSutunu = new DataGridViewTextBoxColumn(); lejantSutunu = new DataGridViewTextBoxColumn(); kesitEtiketi = new Label(); kesitTablosu = new DataGridView(); kesitAdSutunu = new DataGridViewTextBoxColumn(); kesitSondajlarSutunu = new DataGridViewTextBoxColumn(); bicimEtiketi = new Label(); bicimKutusu = new ComboBox(); uzatmaEtiketi = new Label(); uzatmaKutusu = new NumericUpDown(); disariGrubu = new GroupBox();
        pngDugmesi = new Button(); svgDugmesi = new Button(); dxfDugmesi = new Button(); koordinatliDxfDugmesi = new Button(); konumDugmesi = new Button(); ags4Dugmesi = new Button(); panoDugmesi = new Button(); raporaDugmesi = new Button(); durumEtiketi = new Label();
        onizlemePaneli = new Panel(); ustSerit = new Panel(); paftaEtiketi = new Label(); paftaKutusu = new ComboBox(); tuval = new SondajLoguTuvali();
        kaydetDialogu = new SaveFileDialog(); acDialogu = new OpenFileDialog();

        ((System.ComponentModel.ISupportInitialize)sondajTablosu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)logTablosu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)kesitTablosu).BeginInit();
        ((System.ComponentModel.ISupportInitialize)uzatmaKutusu).BeginInit();
        // Layout is suspended while the controls are set up and resumed in one pass at the end,
        // after the grids and the numeric box finish initializing.
        solPanel.SuspendLayout(); onizlemePaneli.SuspendLayout(); ustSerit.SuspendLayout(); disariGrubu.SuspendLayout();
        SuspendLayout();

        // The open dialog allows several files at once, so one import can merge tables from
        // several CSV and workbook files.
        kaydetDialogu.OverwritePrompt = true;
        acDialogu.Multiselect = true;
        acDialogu.Filter = UiText.Cc();

        // sol panel
        solPanel.Name = UiText.CD(); solPanel.Dock = DockStyle.Left; solPanel.Width = 610; solPanel.AutoScroll = true;
        // Fixed pixel positions follow; the panel scrolls when the window is shorter than the
        // stacked controls.
        solPanel.BackColor = Color.FromArgb(238, 243, 247);
        baslikEtiketi.Location = new Point(16, 10); baslikEtiketi.Size = new Size(568, 28); baslikEtiketi.Text = UiText.Cd();
        baslikEtiketi.Name = UiText.CE(); baslikEtiketi.Font = new Font(UiText.aR(), 12f, FontStyle.Bold); baslikEtiketi.ForeColor = Color.FromArgb(31, 55, 79);
        aciklamaEtiketi.Location = new Point(16, 40); aciklamaEtiketi.Size = new Size(568, 36); aciklamaEtiketi.Text = UiText.Ce();
        aciklamaEtiketi.Name = UiText.CF(); aciklamaEtiketi.Font = new Font(UiText.n(), 8.5f, FontStyle.Italic); aciklamaEtiketi.ForeColor = Color.FromArgb(110, 120, 132);

        iceAktarDugmesi.Location = new Point(16, 82); iceAktarDugmesi.Size = new Size(180, 30); iceAktarDugmesi.Text = UiText.Cf();
        iceAktarDugmesi.Name = UiText.CG(); iceAktarDugmesi.Font = new Font(UiText.n(), 9f); iceAktarDugmesi.FlatStyle = FlatStyle.Flat;
        iceAktarDugmesi.BackColor = Color.FromArgb(39, 120, 181); iceAktarDugmesi.ForeColor = Color.White; iceAktarDugmesi.Cursor = Cursors.Hand;
        // The four top buttons run import, template export, sample load and reset.
        iceAktarDugmesi.Click += Ice;
        sablonDugmesi.Location = new Point(202, 82); sablonDugmesi.Size = new Size(150, 30); sablonDugmesi.Text = UiText.Cg();
        sablonDugmesi.Name = UiText.CH(); sablonDugmesi.Font = new Font(UiText.n(), 9f); sablonDugmesi.FlatStyle = FlatStyle.Flat;
        sablonDugmesi.BackColor = Color.FromArgb(39, 120, 181); sablonDugmesi.ForeColor = Color.White; sablonDugmesi.Cursor = Cursors.Hand;
        sablonDugmesi.Click += Paftalar;
        ornekDugmesi.Location = new Point(358, 82); ornekDugmesi.Size = new Size(110, 30); ornekDugmesi.Text = UiText.Ch();
        ornekDugmesi.Name = UiText.CI(); ornekDugmesi.Font = new Font(UiText.n(), 9f); ornekDugmesi.FlatStyle = FlatStyle.Flat;
        ornekDugmesi.BackColor = Color.FromArgb(39, 120, 181); ornekDugmesi.ForeColor = Color.White; ornekDugmesi.Cursor = Cursors.Hand;
        ornekDugmesi.Click += Taslakla;
        temizleDugmesi.Location = new Point(474, 82); temizleDugmesi.Size = new Size(110, 30); temizleDugmesi.Text = UiText.Ci();
        temizleDugmesi.Name = UiText.CJ(); temizleDugmesi.Font = new Font(UiText.n(), 9f); temizleDugmesi.FlatStyle = FlatStyle.Flat;
        temizleDugmesi.BackColor = Color.FromArgb(39, 120, 181); temizleDugmesi.ForeColor = Color.White; temizleDugmesi.Cursor = Cursors.Hand;
        temizleDugmesi.Click += Temizle;

        sondajEtiketi.Location = new Point(16, 120); sondajEtiketi.Size = new Size(568, 22); sondajEtiketi.Text = UiText.Cj();
        sondajEtiketi.Name = UiText.CK(); sondajEtiketi.Font = new Font(UiText.n(), 9f); sondajEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        sondajTablosu.Location = new Point(16, 144); sondajTablosu.Size = new Size(568, 170);
        // Users may add and delete rows; deletion raises RowsRemoved, which runs Yenile.
        sondajTablosu.AllowUserToAddRows = true; sondajTablosu.AllowUserToDeleteRows = true; sondajTablosu.AllowUserToResizeRows = false;
        sondajTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        sondajTablosu.BackgroundColor = Color.FromArgb(246, 248, 250); sondajTablosu.BorderStyle = BorderStyle.None;
        sondajTablosu.ColumnHeadersHeight = 30; sondajTablosu.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        sondajTablosu.EnableHeadersVisualStyles = false; sondajTablosu.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(31, 55, 79);
        sondajTablosu.ColumnHeadersDefaultCellStyle.ForeColor = Color.White; sondajTablosu.ColumnHeadersDefaultCellStyle.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
        sondajTablosu.DefaultCellStyle.Font = new Font(UiText.n(), 9f); sondajTablosu.DefaultCellStyle.SelectionBackColor = Color.FromArgb(52, 152, 219);
        sondajTablosu.DefaultCellStyle.SelectionForeColor = Color.White; sondajTablosu.RowHeadersWidth = 28; sondajTablosu.RowTemplate.Height = 26;
        // Cell selection with editing on keystroke or F2 keeps typing from starting edits by
        // accident during navigation.
        sondajTablosu.SelectionMode = DataGridViewSelectionMode.CellSelect; sondajTablosu.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        sondajTablosu.Name = UiText.Ck();
        // Column Name values are the keys Hucre and the cell lookups use; HeaderText is only what
        // the user sees.
        adSutunu.Name = UiText.bo(); adSutunu.HeaderText = UiText.CL(); adSutunu.FillWeight = 80; adSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        ySutunu.Name = UiText.bj(); ySutunu.HeaderText = UiText.Cl(); ySutunu.FillWeight = 110; ySutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        xSutunu.Name = UiText.bK(); xSutunu.HeaderText = UiText.CM(); xSutunu.FillWeight = 110; xSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        enlemSutunu.Name = UiText.bP(); enlemSutunu.HeaderText = UiText.Cm(); enlemSutunu.FillWeight = 90; enlemSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        boylamSutunu.Name = UiText.bp(); boylamSutunu.HeaderText = UiText.CN(); boylamSutunu.FillWeight = 90; boylamSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        agizKotuSutunu.Name = UiText.bk(); agizKotuSutunu.HeaderText = UiText.Cn(); agizKotuSutunu.FillWeight = 80; agizKotuSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        garnerexSutunu.Name = UiText.bL(); garnerexSutunu.HeaderText = UiText.CO(); garnerexSutunu.FillWeight = 70; garnerexSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        sondajTablosu.Columns.AddRange(new DataGridViewColumn[] { adSutunu, ySutunu, xSutunu, enlemSutunu, boylamSutunu, agizKotuSutunu, garnerexSutunu });
        // Changes are picked up when a cell edit ends or rows are removed, not on every keystroke.
        sondajTablosu.CellEndEdit += IcerikDegisti;
        sondajTablosu.RowsRemoved += IcerikDegisti;

        logEtiketi.Location = new Point(16, 322); logEtiketi.Size = new Size(568, 22); logEtiketi.Text = UiText.Co();
        logEtiketi.Name = UiText.CP(); logEtiketi.Font = new Font(UiText.n(), 9f); logEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        logTablosu.Location = new Point(16, 346); logTablosu.Size = new Size(568, 230);
        logTablosu.AllowUserToAddRows = true; logTablosu.AllowUserToDeleteRows = true; logTablosu.AllowUserToResizeRows = false;
        logTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        logTablosu.BackgroundColor = Color.FromArgb(246, 248, 250); logTablosu.BorderStyle = BorderStyle.None;
        logTablosu.ColumnHeadersHeight = 30; logTablosu.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        logTablosu.EnableHeadersVisualStyles = false; logTablosu.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(31, 55, 79);
        logTablosu.ColumnHeadersDefaultCellStyle.ForeColor = Color.White; logTablosu.ColumnHeadersDefaultCellStyle.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
        logTablosu.DefaultCellStyle.Font = new Font(UiText.n(), 9f); logTablosu.DefaultCellStyle.SelectionBackColor = Color.FromArgb(52, 152, 219);
        logTablosu.DefaultCellStyle.SelectionForeColor = Color.White; logTablosu.RowHeadersWidth = 28; logTablosu.RowTemplate.Height = 26;
        logTablosu.SelectionMode = DataGridViewSelectionMode.CellSelect; logTablosu.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        logTablosu.Name = UiText.Cp();
        // This column holds the borehole name that groups log rows under their borehole.
        logSondajSutunu.Name = UiText.CQ(); logSondajSutunu.HeaderText = UiText.CL(); logSondajSutunu.FillWeight = 80; logSondajSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        ustSutunu.Name = UiText.bl(); ustSutunu.HeaderText = UiText.Cq(); ustSutunu.FillWeight = 60; ustSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        altSutunu.Name = UiText.bM(); altSutunu.HeaderText = UiText.CR(); altSutunu.FillWeight = 60; altSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        birimSutunu.Name = UiText.bQ(); birimSutunu.HeaderText = UiText.Cr(); birimSutunu.FillWeight = 150; birimSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        lejantSutunu.Name = UiText.bq(); lejantSutunu.HeaderText = UiText.CS(); lejantSutunu.FillWeight = 80; lejantSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        logTablosu.Columns.AddRange(new DataGridViewColumn[] { logSondajSutunu, ustSutunu, altSutunu, birimSutunu, lejantSutunu });
        // Log grid edits go through the same Yenile path.
        logTablosu.CellEndEdit += IcerikDegisti;
        logTablosu.RowsRemoved += IcerikDegisti;

        kesitEtiketi.Location = new Point(16, 584); kesitEtiketi.Size = new Size(568, 22); kesitEtiketi.Text = UiText.Cs();
        kesitEtiketi.Name = UiText.CT(); kesitEtiketi.Font = new Font(UiText.n(), 9f); kesitEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        kesitTablosu.Location = new Point(16, 608); kesitTablosu.Size = new Size(568, 100);
        kesitTablosu.AllowUserToAddRows = true; kesitTablosu.AllowUserToDeleteRows = true; kesitTablosu.AllowUserToResizeRows = false;
        kesitTablosu.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        kesitTablosu.BackgroundColor = Color.FromArgb(246, 248, 250); kesitTablosu.BorderStyle = BorderStyle.None;
        kesitTablosu.ColumnHeadersHeight = 30; kesitTablosu.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
        kesitTablosu.EnableHeadersVisualStyles = false; kesitTablosu.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(31, 55, 79);
        kesitTablosu.ColumnHeadersDefaultCellStyle.ForeColor = Color.White; kesitTablosu.ColumnHeadersDefaultCellStyle.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
        kesitTablosu.DefaultCellStyle.Font = new Font(UiText.n(), 9f); kesitTablosu.DefaultCellStyle.SelectionBackColor = Color.FromArgb(52, 152, 219);
        kesitTablosu.DefaultCellStyle.SelectionForeColor = Color.White; kesitTablosu.RowHeadersWidth = 28; kesitTablosu.RowTemplate.Height = 26;
        kesitTablosu.SelectionMode = DataGridViewSelectionMode.CellSelect; kesitTablosu.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
        kesitTablosu.Name = UiText.Ct();
        kesitAdSutunu.Name = UiText.bR(); kesitAdSutunu.HeaderText = UiText.CU(); kesitAdSutunu.FillWeight = 70; kesitAdSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        kesitSondajlarSutunu.Name = UiText.br(); kesitSondajlarSutunu.HeaderText = UiText.Cu(); kesitSondajlarSutunu.FillWeight = 250; kesitSondajlarSutunu.SortMode = DataGridViewColumnSortMode.NotSortable;
        kesitTablosu.Columns.AddRange(new DataGridViewColumn[] { kesitAdSutunu, kesitSondajlarSutunu });
        // Section grid edits go through the same Yenile path.
        kesitTablosu.CellEndEdit += IcerikDegisti;
        kesitTablosu.RowsRemoved += IcerikDegisti;

        bicimEtiketi.Location = new Point(16, 718); bicimEtiketi.Size = new Size(110, 22); bicimEtiketi.Text = UiText.CV();
        bicimEtiketi.Name = UiText.Cv(); bicimEtiketi.Font = new Font(UiText.n(), 9f); bicimEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        bicimKutusu.Location = new Point(130, 716); bicimKutusu.Size = new Size(170, 27); bicimKutusu.Name = UiText.CW();
        bicimKutusu.Font = new Font(UiText.n(), 9f); bicimKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        // The three items are in the order of the KesitBicimi values used by the casts in Yaz and
        // TabloyuUygula.
        bicimKutusu.Items.AddRange(new object[] { UiText.Cw(), UiText.CX(), UiText.Cx() });
        // A style change runs Yenile, which writes the new style to every section line.
        bicimKutusu.SelectedIndexChanged += BicimDegisti;
        uzatmaEtiketi.Location = new Point(316, 718); uzatmaEtiketi.Size = new Size(150, 22); uzatmaEtiketi.Text = UiText.CY();
        uzatmaEtiketi.Name = UiText.Cy(); uzatmaEtiketi.Font = new Font(UiText.n(), 9f); uzatmaEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        uzatmaKutusu.Location = new Point(470, 716); uzatmaKutusu.Size = new Size(70, 27); uzatmaKutusu.Name = UiText.CZ();
        // The maximum matches the clamp in Yaz; the minimum stays at the control's default of 0.
        uzatmaKutusu.Font = new Font(UiText.n(), 9f); uzatmaKutusu.Maximum = 200;
        // An extension change also runs Yenile.
        uzatmaKutusu.ValueChanged += BoyutDegisti;

        disariGrubu.Location = new Point(16, 754); disariGrubu.Size = new Size(568, 136); disariGrubu.Text = UiText.Cz();
        disariGrubu.Name = UiText.cA(); disariGrubu.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
        pngDugmesi.Location = new Point(12, 26); pngDugmesi.Size = new Size(176, 30); pngDugmesi.Text = UiText.ca();
        pngDugmesi.Name = UiText.cB(); pngDugmesi.Font = new Font(UiText.n(), 9f); pngDugmesi.FlatStyle = FlatStyle.Flat;
        pngDugmesi.BackColor = Color.FromArgb(39, 120, 181); pngDugmesi.ForeColor = Color.White; pngDugmesi.Cursor = Cursors.Hand;
        // The sheet buttons in the export group each pass a different output format to
        // ExportDialogs.
        pngDugmesi.Click += PngKaydet;
        svgDugmesi.Location = new Point(196, 26); svgDugmesi.Size = new Size(176, 30); svgDugmesi.Text = UiText.cb();
        svgDugmesi.Name = UiText.cC(); svgDugmesi.Font = new Font(UiText.n(), 9f); svgDugmesi.FlatStyle = FlatStyle.Flat;
        svgDugmesi.BackColor = Color.FromArgb(39, 120, 181); svgDugmesi.ForeColor = Color.White; svgDugmesi.Cursor = Cursors.Hand;
        svgDugmesi.Click += SvgKaydet;
        dxfDugmesi.Location = new Point(380, 26); dxfDugmesi.Size = new Size(176, 30); dxfDugmesi.Text = UiText.cc();
        dxfDugmesi.Name = UiText.cD(); dxfDugmesi.Font = new Font(UiText.n(), 9f); dxfDugmesi.FlatStyle = FlatStyle.Flat;
        dxfDugmesi.BackColor = Color.FromArgb(39, 120, 181); dxfDugmesi.ForeColor = Color.White; dxfDugmesi.Cursor = Cursors.Hand;
        dxfDugmesi.Click += DxfKaydet;
        koordinatliDxfDugmesi.Location = new Point(12, 62); koordinatliDxfDugmesi.Size = new Size(176, 30); koordinatliDxfDugmesi.Text = UiText.cd();
        koordinatliDxfDugmesi.Name = UiText.cE(); koordinatliDxfDugmesi.Font = new Font(UiText.n(), 9f); koordinatliDxfDugmesi.FlatStyle = FlatStyle.Flat;
        koordinatliDxfDugmesi.BackColor = Color.FromArgb(39, 120, 181); koordinatliDxfDugmesi.ForeColor = Color.White; koordinatliDxfDugmesi.Cursor = Cursors.Hand;
        koordinatliDxfDugmesi.Click += KoordinatliDxfKaydet;
        konumDugmesi.Location = new Point(196, 62); konumDugmesi.Size = new Size(176, 30); konumDugmesi.Text = UiText.ce();
        konumDugmesi.Name = UiText.cF(); konumDugmesi.Font = new Font(UiText.n(), 9f); konumDugmesi.FlatStyle = FlatStyle.Flat;
        konumDugmesi.BackColor = Color.FromArgb(39, 120, 181); konumDugmesi.ForeColor = Color.White; konumDugmesi.Cursor = Cursors.Hand;
        konumDugmesi.Click += KonumlariKaydet;
        ags4Dugmesi.Location = new Point(380, 62); ags4Dugmesi.Size = new Size(176, 30); ags4Dugmesi.Text = UiText.cf();
        ags4Dugmesi.Name = UiText.cG(); ags4Dugmesi.Font = new Font(UiText.n(), 9f); ags4Dugmesi.FlatStyle = FlatStyle.Flat;
        ags4Dugmesi.BackColor = Color.FromArgb(39, 120, 181); ags4Dugmesi.ForeColor = Color.White; ags4Dugmesi.Cursor = Cursors.Hand;
        ags4Dugmesi.Click += Ags4Kaydet;
        panoDugmesi.Location = new Point(12, 98); panoDugmesi.Size = new Size(268, 30); panoDugmesi.Text = UiText.cg();
        panoDugmesi.Name = UiText.cH(); panoDugmesi.Font = new Font(UiText.n(), 9f); panoDugmesi.FlatStyle = FlatStyle.Flat;
        panoDugmesi.BackColor = Color.FromArgb(39, 120, 181); panoDugmesi.ForeColor = Color.White; panoDugmesi.Cursor = Cursors.Hand;
        panoDugmesi.Click += PanoyaKopyala;
        // Placed beside the clipboard button in the last row, this button returns the project to
        // the caller.
        raporaDugmesi.Location = new Point(288, 98); raporaDugmesi.Size = new Size(268, 30); raporaDugmesi.Text = UiText.ch();
        raporaDugmesi.Name = UiText.cI(); raporaDugmesi.Font = new Font(UiText.n(), 9f); raporaDugmesi.FlatStyle = FlatStyle.Flat;
        raporaDugmesi.BackColor = Color.FromArgb(39, 120, 181); raporaDugmesi.ForeColor = Color.White; raporaDugmesi.Cursor = Cursors.Hand;
        raporaDugmesi.Click += RaporaGonder;

        // Left blank until the first PaftaTazele writes the counts.
        durumEtiketi.Location = new Point(16, 896); durumEtiketi.Size = new Size(568, 40); durumEtiketi.Text = UiText.be();
        durumEtiketi.Name = UiText.ci(); durumEtiketi.Font = new Font(UiText.n(), 8.5f, FontStyle.Italic);
        durumEtiketi.ForeColor = Color.FromArgb(110, 120, 132);

        solPanel.Controls.Add(baslikEtiketi); solPanel.Controls.Add(aciklamaEtiketi);
        solPanel.Controls.Add(iceAktarDugmesi); solPanel.Controls.Add(sablonDugmesi); solPanel.Controls.Add(ornekDugmesi); solPanel.Controls.Add(temizleDugmesi);
        solPanel.Controls.Add(sondajEtiketi); solPanel.Controls.Add(sondajTablosu); solPanel.Controls.Add(logEtiketi); solPanel.Controls.Add(logTablosu);
        solPanel.Controls.Add(kesitEtiketi); solPanel.Controls.Add(kesitTablosu);
        solPanel.Controls.Add(bicimEtiketi); solPanel.Controls.Add(bicimKutusu); solPanel.Controls.Add(uzatmaEtiketi); solPanel.Controls.Add(uzatmaKutusu);
        solPanel.Controls.Add(disariGrubu); solPanel.Controls.Add(durumEtiketi);
        disariGrubu.Controls.Add(pngDugmesi); disariGrubu.Controls.Add(svgDugmesi); disariGrubu.Controls.Add(dxfDugmesi);
        disariGrubu.Controls.Add(koordinatliDxfDugmesi); disariGrubu.Controls.Add(konumDugmesi); disariGrubu.Controls.Add(ags4Dugmesi);
        disariGrubu.Controls.Add(panoDugmesi); disariGrubu.Controls.Add(raporaDugmesi);

        // sağdaki önizleme
        onizlemePaneli.Name = UiText.cJ(); onizlemePaneli.Dock = DockStyle.Fill;
        // A top strip for the sheet chooser, docked above the preview.
        ustSerit.Name = UiText.cj(); ustSerit.Dock = DockStyle.Top; ustSerit.Height = 40; ustSerit.BackColor = Color.FromArgb(31, 55, 79);
        paftaEtiketi.Location = new Point(10, 9); paftaEtiketi.Size = new Size(60, 22); paftaEtiketi.Text = UiText.cK();
        paftaEtiketi.Name = UiText.ck(); paftaEtiketi.Font = new Font(UiText.n(), 9f); paftaEtiketi.ForeColor = Color.White;
        paftaEtiketi.TextAlign = ContentAlignment.MiddleLeft;
        paftaKutusu.Location = new Point(72, 7); paftaKutusu.Size = new Size(300, 27); paftaKutusu.Name = UiText.cL();
        paftaKutusu.Font = new Font(UiText.n(), 9f); paftaKutusu.DropDownStyle = ComboBoxStyle.DropDownList;
        // Selecting a page only switches the preview page.
        paftaKutusu.SelectedIndexChanged += PaftaSecimi;
        tuval.Dock = DockStyle.Fill; tuval.Name = UiText.cl();
        ustSerit.Controls.Add(paftaEtiketi); ustSerit.Controls.Add(paftaKutusu);
        // The fill-docked canvas is added before the top strip so docking lays out the strip first
        // and the canvas fills what remains.
        onizlemePaneli.Controls.Add(tuval); onizlemePaneli.Controls.Add(ustSerit);

        // Same docking rule: the preview is added first so the left panel takes its width and the
        // preview fills the rest.
        Controls.Add(onizlemePaneli); Controls.Add(solPanel);
        AutoScaleDimensions = new SizeF(7f, 15f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.FromArgb(238, 243, 247);
        Font = new Font(UiText.n(), 9f);
        // The window cannot shrink below this size, and it opens centered at a larger default
        // size.
        MinimumSize = new Size(1000, 640);
        StartPosition = FormStartPosition.CenterScreen;
        ClientSize = new Size(1440, 900);
        Name = UiText.cM();
        Text = UiText.bm();

        ((System.ComponentModel.ISupportInitialize)sondajTablosu).EndInit();
        ((System.ComponentModel.ISupportInitialize)logTablosu).EndInit();
        ((System.ComponentModel.ISupportInitialize)kesitTablosu).EndInit();
        ((System.ComponentModel.ISupportInitialize)uzatmaKutusu).EndInit();
        // Inner containers resume before the form so the final layout pass sees them complete.
        disariGrubu.ResumeLayout(false); ustSerit.ResumeLayout(false); onizlemePaneli.ResumeLayout(false); solPanel.ResumeLayout(false);
        ResumeLayout(false);
    }

    /// <summary>
    /// A borehole counts as unplaced when VaziyetHesabi returns no position for it; PaftaTazele
    /// uses this count in the status text.
    /// </summary>
    private bool KonumsuzMu(Sondaj sondaj) => VaziyetHesabi.Konum(proje, sondaj) is null;
}
