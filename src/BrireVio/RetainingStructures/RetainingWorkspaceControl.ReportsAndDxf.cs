/*
 * Produces the retaining-wall outputs: a Word report for the selected wall or for every reportable
 * wall, DXF drawings for one or all walls, and sheet images saved to a folder. It also holds the
 * small UI helpers the control uses: grid and label factories, text-box number reading and
 * writing, colour-cell helpers, splitter sizing, and button handlers. Both Word paths follow the
 * same order: check that global-stability results are current, ask which report sections to
 * include, show a save dialog, then run generation through RetainingToptanIlerlemeForm.Calistir
 * with progress and cancel. In that generation, sheet images come from PaftalariUret through a
 * callback. The code shares _wall, _data (Settings, Alternatives, RaporSecimi), _inputs, _loading
 * and _cuHayirImzalari with the rest of the control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures
{
    public sealed partial class RetainingWorkspaceControl : UserControl
    {
        /// <summary>
        /// Single-wall Word report. Each guard returns before anything is written: no selected
        /// wall, no template for the wall type, the stability question refused, the pre-check
        /// window refused, or the section choice cancelled.
        /// </summary>
        private void WordRaporu()
        {
            var w = _wall;
            if (w == null) { Mesaj.Show(this, "Önce bir duvar seçin."); return; }
            if (!RetainingRaporKopru.RaporUretilebilir(w.WallType))
            {
                Mesaj.Show(this, "Bu duvar tipi için rapor şablonu bulunmuyor.", "Dayanma Raporu", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // This may run the global-stability computation for this wall first; a false result
            // means the user cancelled, so no report is produced.
            if (!EskimisToptanGocmeSor(new[] { w }, "Dayanma Raporu")) return;
            // The project comes from the ProjectRequested event and is null when nothing is
            // subscribed; the pre-check receives it as is.
            var onKontrolU = RetainingRaporOnKontrol.Kontrol(w, _data.Settings, ProjectRequested?.Invoke());
            if (!OrtakRaporOnKontrolPenceresi.Goster(this, "Dayanma", onKontrolU)) return;

            var secim = RaporIcerigiSor(new[] { w }, toplu: false); // içerik seçimi dosya iletişim kutusundan ÖNCE
            if (secim == null) return;
            // The per-wall section choice goes to both the generator and PaftalariUret, so the
            // text sections and the drawn images follow the same selection.
            var duvarSecimi = secim.DuvarIcin(w.Id);

            using var dialog = new SaveFileDialog
            {
                Filter = OrtakPdfKaydi.Filtre("Word Belgesi (*.docx)|*.docx"),
                DefaultExt = "docx",
                InitialDirectory = RetainingRaporKopru.CikisKlasoru("Dayanma_Word"),
                FileName = RetainingRaporKopru.VarsayilanRaporAdi(w)
            };
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            // The folder is remembered under "Dayanma_Word", the same key the bulk report uses, so
            // both dialogs open in the last folder chosen by either.
            RetainingRaporKopru.SonKlasoruHatirla("Dayanma_Word", dialog.FileName);

            // Settings and project are read into locals before the work starts, and the lambda
            // below uses these locals rather than reading _data again.
            var ayar = _data.Settings;
            var proje = ProjectRequested?.Invoke();
            // The generator writes to this path, and the same path is deleted when the run is
            // cancelled or throws.
            var docxYolu = OrtakPdfKaydi.DocxYolu(dialog);
            try
            {
                // Calistir runs the lambda with a cancel signal and a progress callback, returns
                // the generator's result, and reports through iptalEdildi whether the user
                // cancelled.
                var sonuc = RetainingToptanIlerlemeForm.Calistir(
                    this, w.Name + " — " + OrtakDil.Metin("Dayanma Raporu"),
                    (iptal, ilerleme) => RetainingRaporKopru.WordUretArkaPlan(
                        proje, w, ayar, docxYolu,
                        ww => PaftalariUret(ww, duvarSecimi), ilerleme, iptal, duvarSecimi),
                    out var iptalEdildi);
                // Three cases count as cancellation: the cancel flag, a null result, or a result
                // message exactly equal to the cancel text. The last is an exact string match, so
                // the generator's message must stay identical for it to be caught.
                if (iptalEdildi || sonuc == null || sonuc.Mesaj == "Rapor üretimi iptal edildi; dosya yazılmadı.")
                {
                    RetainingRaporKopru.YarimDosyayiSil(docxYolu);
                    Mesaj.Show(this, "Rapor üretimi iptal edildi; dosya yazılmadı.", "Dayanma Raporu");
                    return;
                }

                // A generation that finished but failed shows the generator's own message as an
                // error.
                if (!sonuc.Basarili)
                {
                    Mesaj.Show(this, sonuc.Mesaj, "Dayanma Raporu", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Tamamla is called only after a successful run, and the path it returns is the
                // one offered for opening.
                var docxTemel = OrtakPdfKaydi.Tamamla(this, dialog);
                if (Mesaj.Show(this, sonuc.Mesaj + "\n\nDosya açılsın mı?", "Dayanma Raporu",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    // UseShellExecute = true makes the operating system open the .docx with its
                    // associated application instead of starting it as an executable.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(docxTemel) { UseShellExecute = true });
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown inside the try block deletes the docx at docxYolu before
                // the message is shown.
                RetainingRaporKopru.YarimDosyayiSil(docxYolu);
                Mesaj.Show(this, "Rapor üretilemedi.\n\n" + ex.Message, "Dayanma Raporu", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds the image map for one wall, keyed by area name. The area list comes from the wall
        /// type and the optional section choice. Every area except "model3b" is drawn in one
        /// TumPaftalar call, and "model3b" is drawn on its own only when it is in the list. If that
        /// drawing throws or returns null, the map is returned without that entry.
        /// </summary>
        private IReadOnlyDictionary<string, byte[]> PaftalariUret(RetainingWallAlternative w, RetainingRaporSecenek? secenek = null)
        {
            var ayar = _data.Settings;
            var uiAlanlar = RetainingRaporKopru.GorselAlanlari(w.WallType, secenek);
            var coreAlanlar = uiAlanlar.Where(a => a != "model3b").ToList();
            var paftalar = RetainingRaporCizim.TumPaftalar(w, ayar, coreAlanlar);
            // 3B model görseli arayüzden alınır; yalnız seçildiyse üretilir.
            if (uiAlanlar.Contains("model3b"))
            {
                try
                {
                    byte[]? png = null;
                    // When called off the UI thread and the handle exists, the drawing is
                    // marshalled with the synchronous Invoke, so png is already set when the next
                    // line runs; otherwise it is drawn on the calling thread.
                    if (IsHandleCreated && InvokeRequired) Invoke(new Action(() => png = RetainingRaporCizim.Pafta("model3b", w, ayar)));
                    else png = RetainingRaporCizim.Pafta("model3b", w, ayar);
                    // The indexer adds the "model3b" entry or replaces one TumPaftalar may already
                    // have put there.
                    if (png != null) paftalar["model3b"] = png;
                }
                catch { /* model görseli alınamadıysa ilgili görsel atlanır */ }
            }
            return paftalar;
        }

        /// <summary>
        /// Bulk Word report over every alternative whose wall type has a report template. Unlike
        /// the single report, the save dialog is built first but shown only after the stability
        /// question and the section choice.
        /// </summary>
        private void TopluWordRaporu()
        {
            var duvarlar = _data.Alternatives
                .Where(d => RetainingRaporKopru.RaporUretilebilir(d.WallType))
                .ToList();
            // With no reportable walls, only an information message appears; no stability run and
            // no dialog follow.
            if (duvarlar.Count == 0)
            { Mesaj.Show(this, "Rapor üretilebilecek duvar bulunamadı.", "Toplu Dayanma Raporu", MessageBoxButtons.OK, MessageBoxIcon.Information); return; }

            using var dialog = new SaveFileDialog
            {
                Filter = OrtakPdfKaydi.Filtre("Word Belgesi (*.docx)|*.docx"),
                DefaultExt = "docx",
                InitialDirectory = RetainingRaporKopru.CikisKlasoru("Dayanma_Word"),
                FileName = RetainingRaporKopru.VarsayilanTopluRaporAdi(ProjectRequested?.Invoke())
            };
            if (!EskimisToptanGocmeSor(duvarlar, "Toplu Dayanma Raporu")) return;
            var secim = RaporIcerigiSor(duvarlar, toplu: true);
            if (secim == null) return;
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            RetainingRaporKopru.SonKlasoruHatirla("Dayanma_Word", dialog.FileName);

            var ayar = _data.Settings;
            var proje = ProjectRequested?.Invoke();
            var docxYolu = OrtakPdfKaydi.DocxYolu(dialog);
            try
            {
                // The bulk generator reports progress as a percentage while Calistir takes a
                // fraction, so 45 becomes 0.45. The image callback looks up each wall's own
                // section choice by Id.
                var sonuc = RetainingToptanIlerlemeForm.Calistir(this, OrtakDil.Metin("Toplu Dayanma Raporu"),
                    (iptal, ilerleme) => RetainingRaporKopru.TumDuvarlarWordUret(
                        proje,
                        duvarlar,
                        ayar,
                        docxYolu,
                        w => PaftalariUret(w, secim.DuvarIcin(w.Id)),
                        (yuzde, metin) => ilerleme(yuzde / 100.0, metin),
                        iptal,
                        secim),
                    out var iptalEdildi);
                // Cancellation is handled as in WordRaporu, including the exact match on the
                // cancel message.
                if (iptalEdildi || sonuc == null || sonuc.Mesaj == "Rapor üretimi iptal edildi; dosya yazılmadı.")
                {
                    RetainingRaporKopru.YarimDosyayiSil(docxYolu);
                    Mesaj.Show(this, "Rapor üretimi iptal edildi; dosya yazılmadı.", "Toplu Dayanma Raporu");
                    return;
                }

                if (!sonuc.Basarili)
                { Mesaj.Show(this, sonuc.Mesaj, "Toplu Dayanma Raporu", MessageBoxButtons.OK, MessageBoxIcon.Error); return; }
                var docxTemel = OrtakPdfKaydi.Tamamla(this, dialog);
                if (Mesaj.Show(this, sonuc.Mesaj + "\n\nDosya açılsın mı?", "Toplu Dayanma Raporu",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(docxTemel) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                RetainingRaporKopru.YarimDosyayiSil(docxYolu);
                Mesaj.Show(this, "Toplu rapor üretilemedi.\n\n" + ex.Message, "Toplu Dayanma Raporu", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rapor içeriği seçim ekranını açar; onaylanan seçimi döndürür, vazgeçilirse null.
        /// Kaydedilen biçim öncekinden farklıysa projeye yazılır.
        /// </summary>
        private RetainingRaporSecimi? RaporIcerigiSor(IReadOnlyList<RetainingWallAlternative> duvarlar, bool toplu)
        {
            using var form = new RetainingRaporSecimForm(
                RetainingRaporBolumKatalogu.Girdi(_data.RaporSecimi, duvarlar, toplu));
            if (form.ShowDialog(this) != DialogResult.OK) return null;
            // Kaydet combines the form's input with the previous stored selection, and the result
            // is returned to the caller. Only the stored form of it is compared and written below.
            var sonuc = RetainingRaporBolumKatalogu.Kaydet(form.Girdi, _data.RaporSecimi);
            // Projede kalıcı tutulan hâl kayıt biçimidir.
            var kayit = RetainingRaporBolumKatalogu.KayitBicimi(sonuc);
            // The project is changed and marked dirty only when the stored form really differs, so
            // confirming an unchanged selection leaves the project clean. Dirty also clears
            // _cuHayirImzalari.
            if (!RetainingRaporBolumKatalogu.AyniSecim(_data.RaporSecimi, kayit))
            {
                _data.RaporSecimi = kayit;
                Dirty();
            }
            return sonuc;
        }

        /// <summary>
        /// Güncel toptan göçme sonucu olmayan duvarlar varsa kullanıcıya sorar: şimdi hesapla
        /// (arka planda, iptal edilebilir), hesaplamadan yaz ya da çıktıyı iptal et.
        /// Çıktıya devam edilecekse true döner.
        /// </summary>
        private bool EskimisToptanGocmeSor(IReadOnlyList<RetainingWallAlternative> duvarlar, string baslik)
        {
            var ayar = _data.Settings;
            // These are the walls among the given ones whose global-stability result is not
            // current for the present settings.
            var aksayanlar = RetainingTopluToptanGocme.GuncelSonucuOlmayanlar(duvarlar, ayar);
            if (aksayanlar.Count == 0) return true; // hepsi güncel — sessiz devam

            // Each wall's reason is chosen in order: no GlobalStability at all means never
            // computed; a stale input stamp means stale; otherwise the previous run failed.
            var liste = string.Join(Environment.NewLine, aksayanlar.Select(w =>
                "  • " + w.Name + "  — " + (w.GlobalStability is null
                     ? OrtakDil.Metin("hiç hesaplanmadı")
                     : (DayanmaGirdiDamgasi.ToptanGocmeEskimis(w, ayar)
                         ? OrtakDil.Metin("eskimiş (girdi değişti)")
                         : OrtakDil.Metin("önceki koşum başarısız")))));
            // Yes, No and Cancel are offered with Yes as the default button, so pressing Enter
            // starts the computation.
            var karar = Mesaj.Show(this,
                OrtakDil.Metin("Şu duvarların GÜNCEL toptan göçme sonucu yok:") + Environment.NewLine
                + Environment.NewLine + liste + Environment.NewLine + Environment.NewLine
                + OrtakDil.Metin("Rapor toptan göçmeyi kendiliğinden hesaplamaz.") + Environment.NewLine
                + Environment.NewLine
                + OrtakDil.Metin("Evet: ŞİMDİ HESAPLA (arka planda, iptal edilebilir).  Hayır: HESAPLAMADAN YAZ (belgede \"hesaplanmadı\", karşılaştırmada \"—\").  İptal: çıktı alınmaz."),
                OrtakDil.Metin(baslik) + " — " + OrtakDil.Metin("toptan göçme"),
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            // Cancel stops the output; No, or any other answer, continues and writes the document
            // without computing.
            if (karar == DialogResult.Cancel) return false;
            if (karar != DialogResult.Yes) return true; // hesaplamadan yaz (belge "hesaplanmadı" der)

            // Only the lagging walls are planned and run, not all of the walls passed in.
            var plan = RetainingTopluToptanGocme.Planla(aksayanlar, ayar, true);
            bool kosuldu = TopluToptanGocmeKos(plan, baslik, out var yeni);
            // If the run did not take place or returned no list, the output is stopped.
            if (!kosuldu || yeni == null) return false;
            // A single cancelled item stops the whole output, although the walls already solved
            // keep their saved results.
            if (yeni.Any(x => x.Durum == RetainingTopluToptanDurum.Iptal))
            {
                Mesaj.Show(this, OrtakDil.Metin("Toptan göçme koşusu iptal edildi; çıktı alınmadı. Çözülen duvarların sonucu kaydedildi."), OrtakDil.Metin(baslik));
                return false;
            }
            var hatalilar = yeni.Where(x => x.Durum == RetainingTopluToptanDurum.Hata).ToList();
            // Failed walls do not stop the output; they are listed with their error messages, and
            // the document reports them as not computed.
            if (hatalilar.Count > 0)
            {
                Mesaj.Show(this, OrtakDil.Metin("Bazı duvarlarda toptan göçme koşulamadı; belgede \"hesaplanmadı\" yazılır:") + Environment.NewLine + string.Join(Environment.NewLine,
                    hatalilar.Select(h => "  • " + h.Duvar.Name + ": " + h.HataMesaji)), OrtakDil.Metin(baslik), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return true;
        }

        /// <summary>
        /// Single-wall DXF export. It has no stability check and no progress window, and DxfYaz's
        /// (ok, message) pair decides whether the message shows an information or an error icon.
        /// </summary>
        private void DxfAktar()
        {
            var w = _wall;
            if (w == null) { Mesaj.Show(this, "Önce bir duvar seçin."); return; }
            using var dialog = new SaveFileDialog
            {
                Filter = OrtakDil.Metin("AutoCAD Çizimi (*.dxf)|*.dxf"),
                DefaultExt = "dxf",
                InitialDirectory = RetainingRaporKopru.CikisKlasoru("Dayanma_Dxf"),
                FileName = RetainingRaporKopru.VarsayilanDxfAdi(w)
            };
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            RetainingRaporKopru.SonKlasoruHatirla("Dayanma_Dxf", dialog.FileName);
            var (ok, mesaj) = RetainingRaporKopru.DxfYaz(
                ProjectRequested?.Invoke(), w, _data.Settings, dialog.FileName);
            Mesaj.Show(this, mesaj, "DXF Aktarımı",
                MessageBoxButtons.OK, ok ? MessageBoxIcon.Information : MessageBoxIcon.Error);
        }

        /// <summary>
        /// Exports every alternative to one DXF without the template filter the reports use, so
        /// walls with no report template are included too.
        /// </summary>
        private void DxfAktarToplu()
        {
            var duvarlar = _data.Alternatives;
            if (duvarlar.Count == 0)
            {
                Mesaj.Show(this, "Çizilecek duvar yok.");
                return;
            }
            using var dialog = new SaveFileDialog
            {
                Filter = OrtakDil.Metin("AutoCAD Çizimi (*.dxf)|*.dxf"),
                DefaultExt = "dxf",
                InitialDirectory = RetainingRaporKopru.CikisKlasoru("Dayanma_Dxf"),
                FileName = "TUM_DUVARLAR_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".dxf"
            };
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            RetainingRaporKopru.SonKlasoruHatirla("Dayanma_Dxf", dialog.FileName);
            // The finally block restores the cursor even if DxfYazToplu throws; the exception
            // itself still propagates to the caller.
            Cursor = Cursors.WaitCursor;
            try
            {
                var (ok, mesaj) = RetainingRaporKopru.DxfYazToplu(
                    ProjectRequested?.Invoke(), duvarlar, _data.Settings, dialog.FileName);
                Mesaj.Show(this, mesaj, "Toplu DXF Aktarımı",
                    MessageBoxButtons.OK, ok ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Saves every sheet image of the selected wall to a chosen folder. The full area list for
        /// the wall type goes straight to TumPaftalar, with no separate "model3b" step as in
        /// PaftalariUret.
        /// </summary>
        private void PaftalariKaydet()
        {
            var w = _wall;
            if (w == null) { Mesaj.Show(this, "Önce bir duvar seçin."); return; }
            // Toptan göçme sonucu güncel değilse önce kullanıcıya sorulur.
            if (!EskimisToptanGocmeSor(new[] { w }, "Pafta Görselleri")) return;
            using var dialog = new FolderBrowserDialog { Description = OrtakDil.Metin("Pafta görsellerinin yazılacağı klasörü seçin.") };
            if (dialog.ShowDialog(this) != DialogResult.OK) return;
            Cursor = Cursors.WaitCursor;
            var paftalar = RetainingRaporCizim.TumPaftalar(w, _data.Settings, RetainingRaporKopru.GorselAlanlari(w.WallType));
            var (ok, mesaj) = RetainingRaporKopru.PaftalariYaz(w, dialog.SelectedPath, paftalar);
            Cursor = Cursors.Default;
            Mesaj.Show(this, mesaj, "Pafta Görselleri",
                MessageBoxButtons.OK, ok ? MessageBoxIcon.Information : MessageBoxIcon.Error);
        }

        /// <summary>
        /// While _loading is set, programmatic field filling does not mark the module dirty or
        /// clear the approvals.
        /// </summary>
        private void Dirty()
        {
            if (_loading) return;
            // Girdi değişti: önceki "hesaplamadan yaz" onayları geçersizdir.
            _cuHayirImzalari.Clear();
            // ModuleDirty is raised only after the approvals are cleared, so its listeners see the
            // cleared state.
            ModuleDirty?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Creates a grid docked to fill its parent that shows no new-row line or row headers,
        /// selects one cell at a time, and starts editing on a keystroke or F2.
        /// </summary>
        private static DataGridView Grid()
        {
            var g = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                SelectionMode = DataGridViewSelectionMode.CellSelect,
                MultiSelect = false,
                BackgroundColor = Color.White,
                EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2
            };
            // Düzenleme başlarken kutucuktaki metnin tamamı seçili gelir (üzerine yazılabilir).
            g.EditingControlShowing += (_, e) =>
            {
                if (e.Control is TextBox tb) tb.SelectAll();
            };
            return g;
        }
        /// <summary>
        /// Writes a two-line status card: the heading and the text, on a green background for ok
        /// and a red one otherwise.
        /// </summary>
        private static void Card(Label l, string head, string text, bool ok)
        {
            l.Text = head + "\n" + text;
            l.BackColor = ok ? Color.FromArgb(229, 246, 237) : Color.FromArgb(253, 234, 231);
            l.ForeColor = ok ? Color.FromArgb(28, 107, 68) : Color.FromArgb(160, 55, 45);
        }
        /// <summary>
        /// Small semibold caption label sized to its text.
        /// </summary>
        private static Label T(string s) => new Label { Text = s, AutoSize = true, Margin = new Padding(7, 9, 5, 0), Font = new Font("Segoe UI Semibold", 8) };
        /// <summary>
        /// Writes a non-negative value through F, so a negative value is shown as 0. A key not
        /// present in _inputs is ignored.
        /// </summary>
        private void Set(string key, double value)
        {
            if (_inputs.TryGetValue(key, out var t))
                t.Text = F(Math.Max(0, value));
        }

        /// <summary>
        /// İşaretli (negatif olabilen) değerler için: sıfıra kırpılmadan yazılır ve okunur.
        /// </summary>
        private void SetSigned(string key, double value)
        {
            if (_inputs.TryGetValue(key, out var t))
                t.Text = value.ToString("0.###", CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Reads a signed value. Comma is treated as the decimal separator, so "-1,5" gives -1.5,
        /// while "1.234,5" becomes "1.234.5", fails to parse and returns oldValue. A missing key,
        /// blank text, NaN or Infinity also returns oldValue.
        /// </summary>
        private double VSigned(string key, double oldValue)
        {
            if (!_inputs.TryGetValue(key, out var t) || string.IsNullOrWhiteSpace(t.Text)) return oldValue;
            return double.TryParse(t.Text.Replace(',', '.'),
                       System.Globalization.NumberStyles.Float,
                       System.Globalization.CultureInfo.InvariantCulture, out var v)
                   && !double.IsNaN(v) && !double.IsInfinity(v)
                ? v
                : oldValue;
        }
        /// <summary>
        /// Unsigned read through Parse, so both the result and the fallback are clamped to zero or
        /// above.
        /// </summary>
        private double V(string key, double oldValue) => _inputs.TryGetValue(key, out var t) ? Parse(t.Text, oldValue) : oldValue;
        private static string F(double v) => Math.Max(0, v).ToString("0.###", CultureInfo.CurrentCulture);
        /// <summary>
        /// Rounds half away from zero and never returns less than 1: "2.5" gives 3 and "0.4" gives
        /// 1. NaN or Infinity text falls back to the fallback, itself raised to at least 1.
        /// </summary>
        private static int ParsePositiveInt(string? s, int fallback)
        {
            var value = Parse(s, fallback);
            if (double.IsNaN(value) || double.IsInfinity(value)) return Math.Max(1, fallback);
            return Math.Max(1, (int)Math.Round(value, MidpointRounding.AwayFromZero));
        }
        /// <summary>
        /// A comma is parsed as a dot under the invariant culture, and the result is clamped to
        /// zero or above: "-3" gives 0, and "abc" with fallback -2 also gives 0.
        /// </summary>
        private static double Parse(string? s, double fallback) =>
            string.IsNullOrWhiteSpace(s) || !double.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var v)
                ? Math.Max(0, fallback)
                : Math.Max(0, v);
        /// <summary>
        /// Any value below 0.01, including zero and negatives, becomes 0.01.
        /// </summary>
        private static double Pos(double v) => Math.Max(0.01, v);

        // ----- Renk yardımcıları -----
        private static void ApplyColorCell(DataGridViewCell cell, string hex)
        {
            var c = ParseColor(hex, Color.Tan);
            cell.Style.BackColor = c;
            cell.Style.ForeColor = GetBrightness(c) < 135 ? Color.White : Color.Black;
            cell.Value = hex;
        }
        /// <summary>
        /// Weighted brightness from 0 to 255, truncated to an integer and compared against 135 in
        /// ApplyColorCell.
        /// </summary>
        private static int GetBrightness(Color c) => (int)(c.R * 0.299 + c.G * 0.587 + c.B * 0.114);
        /// <summary>
        /// The substring positions expect a normalized "#RRGGBB" form. Any exception, such as from
        /// null, short or non-hex input, returns the fallback, and alpha is always 255.
        /// </summary>
        private static Color ParseColor(string? hex, Color fallback)
        {
            try
            {
                var normalized = RetainingPalette.NormalizeHex(hex);
                return Color.FromArgb(255,
                    Convert.ToInt32(normalized.Substring(1, 2), 16),
                    Convert.ToInt32(normalized.Substring(3, 2), 16),
                    Convert.ToInt32(normalized.Substring(5, 2), 16));
            }
            catch { return fallback; }
        }
        /// <summary>
        /// Two uppercase hex digits per channel with alpha dropped; for opaque colours this
        /// round-trips with ParseColor.
        /// </summary>
        private static string ToHex(Color color) => $"#{color.R:X2}{color.G:X2}{color.B:X2}";

        /// <summary>
        /// Keeps the splitter inside the control's width. The minimum sizes are reduced to fit the
        /// available space, and the distance is clamped between them. With width 600, splitter
        /// width 4, minimums 200 and 300, and a preferred distance of 400: the available width is
        /// 596, the upper bound is 296, and the distance becomes 296.
        /// </summary>
        private static void ConfigureVerticalSplit(SplitContainer split, int preferredDistance, int desiredPanel1Min, int desiredPanel2Min)
        {
            void Apply()
            {
                // Before layout the width can be 0; skipping then avoids setting minimums that do
                // not fit.
                if (split.IsDisposed || split.Width <= 0) return;
                var availableWidth = Math.Max(0, split.Width - split.SplitterWidth);
                var panel1Min = Math.Min(desiredPanel1Min, availableWidth);
                // When the space is too small for both minimums, panel 2 gives way first. With 296
                // available, panel 1 keeps 200 and panel 2 gets 96, so the distance settles at
                // 200.
                var panel2Min = Math.Min(desiredPanel2Min, Math.Max(0, availableWidth - panel1Min));
                var lower = panel1Min;
                var upper = Math.Max(lower, availableWidth - panel2Min);
                var wanted = Math.Min(Math.Max(preferredDistance, lower), upper);

                split.Panel1MinSize = panel1Min;
                split.Panel2MinSize = panel2Min;
                // A distance equal to the current one is not assigned again, so Apply with an
                // unchanged size changes nothing.
                if (split.SplitterDistance != wanted) split.SplitterDistance = wanted;
            }

            // A user drag (SplitterMoving comes first) becomes the new preferredDistance, so Apply
            // keeps the dragged position within its bounds.
            var surukleniyor = false;
            split.SplitterMoving += (_, _) => surukleniyor = true;
            split.SplitterMoved += (_, _) =>
            {
                // Moves the code makes itself leave surukleniyor false and keep preferredDistance.
                // A distance of 400 clamped to 296 while narrow comes back to 400 once the control
                // is wide enough again.
                if (surukleniyor) preferredDistance = split.SplitterDistance;
                surukleniyor = false;
                Apply();
            };
            split.SizeChanged += (_, _) => Apply();
            // The handle-created pass is posted with BeginInvoke, so it runs after pending
            // messages, once the control has its real size.
            split.HandleCreated += (_, _) => split.BeginInvoke(new Action(Apply));
            Apply();
        }

        /// <summary>
        /// Same clamping as the vertical version, but on height and without drag tracking. The next
        /// resize moves a dragged splitter back toward the original preferred distance.
        /// </summary>
        private static void ConfigureHorizontalSplit(SplitContainer split, int preferredDistance, int desiredPanel1Min, int desiredPanel2Min)
        {
            void Apply()
            {
                if (split.IsDisposed || split.Height <= 0) return;
                var availableHeight = Math.Max(0, split.Height - split.SplitterWidth);
                var panel1Min = Math.Min(desiredPanel1Min, availableHeight);
                var panel2Min = Math.Min(desiredPanel2Min, Math.Max(0, availableHeight - panel1Min));
                var lower = panel1Min;
                var upper = Math.Max(lower, availableHeight - panel2Min);
                var wanted = Math.Min(Math.Max(preferredDistance, lower), upper);

                split.Panel1MinSize = panel1Min;
                split.Panel2MinSize = panel2Min;
                if (split.SplitterDistance != wanted) split.SplitterDistance = wanted;
            }

            split.SizeChanged += (_, _) => Apply();
            split.HandleCreated += (_, _) => split.BeginInvoke(new Action(Apply));
            Apply();
        }

        /// <summary>
        /// These button handlers only forward to the row add and delete helpers.
        /// </summary>
        private void btnGabionSiraEkle_Click(object sender, System.EventArgs e)
        {
            AddGabionRow();
        }

        private void btnGabionSil_Click(object sender, System.EventArgs e)
        {
            DeleteGabionRow();
        }

        private void btnKademeEkle_Click(object sender, System.EventArgs e)
        {
            AddKuyuRow();
        }

        private void btnKademeSil_Click(object sender, System.EventArgs e)
        {
            DeleteKuyuRow();
        }

        private void btnAnkrajEkle_Click(object sender, System.EventArgs e)
        {
            AddAnkrajRow();
        }

        /// <summary>
        /// Ignored while loading or with no wall selected. The model is updated first, then Dirty
        /// clears the no-compute approvals, and only then are the parameter state and the views
        /// refreshed.
        /// </summary>
        private void ChkTasPasifAnkraj_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_loading || _wall == null) return;
            _wall.TasPasifAnkraj = _chkTasPasifAnkraj.Checked;
            Dirty();
            UpdateWallParameterState();
            RefreshAll(true);
        }

        private void btnAnkrajSil_Click(object sender, System.EventArgs e)
        {
            DeleteAnkrajRow();
        }

        private void flpDuvar_Resize(object sender, System.EventArgs e)
        {
            GenisligiEsitle();
        }
    }
}
