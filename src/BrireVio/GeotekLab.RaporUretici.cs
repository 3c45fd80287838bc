/*
 * Runs the Tools menu, the settings center, the standalone section reports and the embedded CPT
 * window for the main form. Tool entries are rebuilt into the Tools menu on every language change,
 * and each entry opens at most one live window per key. Results those tools add to AracKayitDeposu
 * can be written to a single Word file. Section reports build a temporary template shell and run
 * it through CreatePlaceholderStageReport, with the project's SelectedSections emptied during that
 * call and restored afterwards. CPT state travels between the project and the CPT window through
 * _project.CptModuleJson, with _loading and _cptPencereAtiliyor stopping change tracking and
 * closing-time capture while data is loaded or the window is disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Araclar;
using QuadeLin.Cpt.Kopru;
using QuadeLin.Cpt.Proje;
using QuadeLin.Ortak;

namespace BrireVio
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Builds the menu once, then rebuilds it on every OrtakDil.Degisti so the item texts
        /// follow the language. The handler does nothing after disposal, and when raised off the UI
        /// thread it queues the rebuild with BeginInvoke.
        /// </summary>
        private void AraclarMenusunuKur()
        {
            MenuyuYenile();
            OrtakDil.Degisti += () =>
            {
                if (IsDisposed)
                    return;
                if (InvokeRequired)
                {
                    BeginInvoke(new Action(MenuyuYenile));
                    return;
                }
                MenuyuYenile();
            };
        }

        private void MenuyuYenile()
        {
            // Every item added here is also recorded in _aracMenuOgeleri, so the next refresh
            // removes only these items and leaves any other mnuTools items alone.
            void Ekle(ToolStripItem oge)
            {
                mnuTools.DropDownItems.Add(oge);
                _aracMenuOgeleri.Add(oge);
            }

            // The tool entries are created again on each refresh, and KorelasyonKaydiEkle appends
            // its entry to the same list before the menu is built.
            _aracKayitlari = AracEkranlari.AracKayitlari.Varsayilanlar();
            KorelasyonKaydiEkle(_aracKayitlari);

            // Old items are removed and disposed before the list is cleared; otherwise each
            // language change would append a second copy of the whole tool section.
            foreach (var eskiOge in _aracMenuOgeleri)
            {
                mnuTools.DropDownItems.Remove(eskiOge);
                eskiOge.Dispose();
            }
            _aracMenuOgeleri.Clear();

            // A leading separator is added only when other items remain above, so the tool section
            // never starts the dropdown with a divider.
            if (mnuTools.DropDownItems.Count > 0)
                Ekle(new ToolStripSeparator());

            string oncekiGrup = null;
            // Entries are ordered by Sira, and a separator goes in wherever Grup differs from the
            // entry before it. For groups A, A, B, A in Sira order the result is A, A, |, B, |, A,
            // so entries of one group stay together only if their Sira values are adjacent.
            foreach (var kayit in _aracKayitlari.OrderBy(x => x.Sira))
            {
                if (oncekiGrup != null && oncekiGrup != kayit.Grup)
                    Ekle(new ToolStripSeparator());
                oncekiGrup = kayit.Grup;

                var secilenKayit = kayit;
                // Each item opens its own entry through AracAc.
                var aracOgesi = new ToolStripMenuItem(kayit.Ad());
                aracOgesi.Click += (_, _) => AracAc(secilenKayit);
                Ekle(aracOgesi);
            }

            // Divides the tool entries from the two report actions that follow.
            Ekle(new ToolStripSeparator());

            var wordeYazOgesi = new ToolStripMenuItem(OrtakDil.Sec("Eklenen Hesapları Word'e Yaz...", "Write Added Calculations to Word..."));
            wordeYazOgesi.Click += (_, _) => EklenenleriWordeYaz();
            Ekle(wordeYazOgesi);

            var temizleOgesi = new ToolStripMenuItem(OrtakDil.Sec("Rapora Eklenenleri Temizle", "Clear Items Added to Report"));
            temizleOgesi.Click += (_, _) =>
            {
                // Empties the shared store that EklenenleriWordeYaz reads, so a later export
                // reports nothing until new results are added.
                AracKayitDeposu.Temizle();
                Mesaj.Show(OrtakDil.Sec("Araçlardan rapora eklenen kayıtlar temizlendi.", "Records added from the tools were cleared."));
            };
            Ekle(temizleOgesi);
        }

        /// <summary>
        /// Keeps one window per kayit.Anahtar. A live window is restored from minimized, shown with
        /// this form as owner if hidden, and brought forward. A disposed or missing one is created
        /// again and overwrites the dictionary entry.
        /// </summary>
        private void AracAc(AracEkranlari.AracKayit kayit)
        {
            if (_aracFormlari.TryGetValue(kayit.Anahtar, out var form) && !form.IsDisposed)
            {
                if (form.WindowState == FormWindowState.Minimized)
                    form.WindowState = FormWindowState.Normal;
                if (!form.Visible)
                    form.Show(this);
                form.BringToFront();
                form.Focus();
                return;
            }

            form = kayit.Olustur();
            _aracFormlari[kayit.Anahtar] = form;
            form.Show(this);
        }

        /// <summary>
        /// Exports every result in the shared store to one .docx file. The callback draws each
        /// chart as a 1100 x 720 PNG for the document, and any exception while writing is shown as
        /// a message instead of being rethrown.
        /// </summary>
        private void EklenenleriWordeYaz()
        {
            var kayitlar = AracKayitDeposu.Liste;
            // An empty store only shows a hint on how to add results, and no save dialog opens.
            if (kayitlar.Count == 0)
            {
                Mesaj.Show(OrtakDil.Sec("Henüz rapora eklenmiş araç hesabı yok. Araç ekranında önce Hesapla, sonra Rapora ekle'ye basın.", "No tool calculation has been added yet. In a tool window press Calculate, then Add to report."));
                return;
            }

            using (var dialog = new SaveFileDialog { Filter = "Word (*.docx)|*.docx", FileName = "Araclar.docx" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;

                try
                {
                    AracWord.Yaz(kayitlar, dialog.FileName, t => AracEkranlari.GrafikCizici.Png(t, 1100, 720), null);
                    Mesaj.Show(OrtakDil.Sec("Word dosyası yazıldı.", "Word file written."));
                }
                catch (Exception ex)
                {
                    Mesaj.Show(OrtakDil.Sec("Word yazılamadı: ", "Could not write Word: ") + ex.Message);
                }
            }
        }

        /// <summary>
        /// The general page has no tab; its factory wraps a SettingsForm on the project settings
        /// and returns an action that applies the edited Settings. Module pages go through Modul,
        /// where a null module field gives a null page. Zemin İyileştirme and Sismik have no
        /// save-defaults callback, Sismik's factory always returns null, and İksa's callback always
        /// reports success. The dialog opens on the currently selected main tab.
        /// </summary>
        private void AyarMerkeziniAc()
        {
            var sayfalar = new List<AyarMerkeziForm.SayfaTanimi>
            {
                new AyarMerkeziForm.SayfaTanimi("Genel ayarlar / BrireVio", null, () =>
                {
                    var ayarFormu = new SettingsForm(_project.Settings);
                    return (ayarFormu, () => GenelAyarlarUygulandi(ayarFormu.Settings));
                }, null, null),
                Modul("Şev", tabSlope,
                    () => _slopeWorkspace?.Kesit.AyarSayfasiOlustur(false),
                    () => _slopeWorkspace?.Kesit.VarsayilanAyarlariKaydet() ?? false),
                Modul("Dayanma Yapıları", tabRetaining,
                    () => _retainingWorkspace?.AyarSayfasiOlustur(),
                    () => _retainingWorkspace?.VarsayilanAyarlariKaydet() ?? false),
                Modul("Zemin İyileştirme", tabImprovement,
                    () => _improvementModul?.AyarSayfasiOlustur(),
                    null),
                Modul("Kazıklı Temeller", tabPile,
                    () => _kazikModul?.AyarSayfasiOlustur(),
                    () => _kazikModul?.VarsayilanAyarlariKaydet() ?? false),
                Modul("İksa", tabShoring,
                    () => _shoringWorkspace?.AyarSayfasiOlustur(),
                    () => true),
                Modul("Veri Raporu", tabVeriRaporu,
                    () => _veriRaporuModul?.AyarSayfasiOlustur(),
                    () => _veriRaporuModul?.VarsayilanAyarlariKaydet() ?? false),
                Modul("Yeraltı Suyu / Sızma", tabSizma,
                    () => _garnerexModul?.AyarSayfasiOlustur(),
                    () => _garnerexModul?.VarsayilanAyarlariKaydet() ?? false),
                Modul("Sismik", tabDynamics,
                    () => null,
                    null)
            };

            using (var merkez = new AyarMerkeziForm(sayfalar, tabMain.SelectedTab))
            {
                merkez.ShowDialog(this);
            }
        }

        /// <summary>
        /// Builds a page definition whose factory first runs ModuluHazirla for the tab and then the
        /// module's own factory. A null result throws InvalidOperationException with the localized
        /// "no single-page settings" text, so the settings center gets an exception rather than an
        /// empty page. The menu callback returns null when _modulMenu is null.
        /// </summary>
        private AyarMerkeziForm.SayfaTanimi Modul(string baslik, TabPage sekme, Func<(Form, Action)?> fabrika, Func<bool> varsayilanKaydet = null)
        {
            return new AyarMerkeziForm.SayfaTanimi(baslik, sekme, () =>
            {
                ModuluHazirla(sekme);
                var sayfa = fabrika();
                if (!sayfa.HasValue)
                    throw new InvalidOperationException(OrtakDil.Metin("Bu modülün tek sayfa ayarı yoktur."));
                return sayfa.Value;
            }, () => _modulMenu?.AyarMenusu(sekme), varsayilanKaydet);
        }

        /// <summary>
        /// Each of these report handlers passes a predefined definition from BolumRaporuMotoru; CPT
        /// has a separate report path.
        /// </summary>
        private void mnuReportBagimsizPresiyometre_Click(object sender, EventArgs e)
        {
            BolumRaporuUret(BolumRaporuMotoru.Presiyometre);
        }

        private void mnuReportBagimsizKayac_Click(object sender, EventArgs e)
        {
            BolumRaporuUret(BolumRaporuMotoru.Kayac);
        }

        private void mnuReportBagimsizSpt_Click(object sender, EventArgs e)
        {
            BolumRaporuUret(BolumRaporuMotoru.Spt);
        }

        private void mnuReportCpt_Click(object sender, EventArgs e)
        {
            CptBagimsizRaporUret();
        }

        /// <summary>
        /// Turns a definition into its title, file-name prefix and ordered section ids.
        /// </summary>
        private void BolumRaporuUret(BolumRaporuMotoru.Tanim tanim)
        {
            BolumRaporuUret(tanim.Baslik, tanim.DosyaOnEki, tanim.Bolumler.Select(b => b.Id).ToArray());
        }

        /// <summary>
        /// Produces a standalone section report. It picks the report borehole, keeps only requested
        /// sections that are computed and allowed by the rules, builds a shell document from the
        /// template, and fills it through CreatePlaceholderStageReport. Every early return and
        /// every exception still passes through the finally block, which restores SelectedSections
        /// and deletes the temporary shell.
        /// </summary>
        private void BolumRaporuUret(string baslik, string dosyaOnEki, string[] bolumIdleri)
        {
            string baslikMetni = OrtakDil.Metin(baslik);
            string geciciYol = null;
            // Kept so the project's own section selection can be put back after the temporary
            // empty list below.
            var eskiBolumler = _project.Report.SelectedSections;
            try
            {
                // Copies on-screen edits into the project first, so the report reads current
                // inputs.
                CaptureScreenToProject();
                var proje = _project;
                var sondaj = YeraltiSuyu.RaporSondaji(proje);
                if (sondaj == null)
                {
                    Mesaj.Show(this, "Projede sondaj yok; bölüm raporu için önce sondaj ve hesap gerekir.", baslikMetni, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Ids are looked up across all three definitions, so any known id works for any
                // report. Unknown ids are dropped without notice, the order of bolumIdleri is
                // kept, and a duplicated id resolves to its first match.
                var tumu = BolumRaporuMotoru.Presiyometre.Bolumler
                    .Concat(BolumRaporuMotoru.Kayac.Bolumler)
                    .Concat(BolumRaporuMotoru.Spt.Bolumler)
                    .ToList();
                var istenenler = bolumIdleri
                    .Select(id => tumu.FirstOrDefault(b => b.Id == id))
                    .Where(b => b != null)
                    .ToList();
                // A section survives only if a rule with the same Id (ordinal compare) is
                // Available; a section with no matching rule is dropped.
                var kurallar = BuildReportSectionRules(proje, sondaj);
                var hesaplananlar = BolumRaporuMotoru.HesaplananBolumler(proje, sondaj.Name, istenenler)
                    .Where(b => kurallar.FirstOrDefault(r => string.Equals(r.Id, b.Id, StringComparison.Ordinal))?.Available ?? false)
                    .ToList();
                if (hesaplananlar.Count == 0)
                {
                    Mesaj.Show(this, "Bu rapor için hesaplanmış bölüm yok (önce ilgili modülde HESAPLA).", baslikMetni, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // Falls back to the default AAQuadeLin.docx template when the project's selected
                // template file does not exist.
                string sablonYolu = SablonBolumleri.SablonYolu(proje.Report?.SelectedTemplateName);
                if (!File.Exists(sablonYolu))
                    sablonYolu = GeoGurur.SablonYolu("AAQuadeLin.docx");
                if (!File.Exists(sablonYolu))
                {
                    Mesaj.Show(this, "AAQuadeLin.docx şablonu bulunamadı. Templates klasörünü kontrol edin.", baslikMetni, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                using (var dialog = new SaveFileDialog
                {
                    Filter = OrtakPdfKaydi.Filtre("Word raporu (*.docx)|*.docx"),
                    FileName = $"{dosyaOnEki}_{DateTime.Now:yyyyMMdd}.docx",
                    Title = baslikMetni + " — " + OrtakDil.K("Rapor sondajı: {0}", new object[] { sondaj.Name })
                })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;

                    string hedefYol = OrtakPdfKaydi.DocxYolu(dialog);
                    // A GUID name keeps parallel or repeated runs from colliding; the file is
                    // deleted in the finally block.
                    geciciYol = Path.Combine(Path.GetTempPath(), $"gr_bolum_{Guid.NewGuid():N}.docx");
                    // A BolumSayisi of zero means none of the section headings were found in the
                    // template, so the report stops here and names the missing ones.
                    var sonuc = BolumRaporuMotoru.KabukKur(sablonYolu, geciciYol, baslikMetni, hesaplananlar);
                    if (sonuc.BolumSayisi == 0)
                    {
                        Mesaj.Show(this, OrtakDil.K("Seçili şablonda bu raporun bölüm başlıkları bulunamadı: {0}", new object[] { string.Join(", ", sonuc.Bulunamayan) }), baslikMetni, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // The selection is emptied only for this call and restored right after it; the
                    // finally block restores it again if the call throws.
                    proje.Report.SelectedSections = new List<string>();
                    var uretim = CreatePlaceholderStageReport(proje, geciciYol, null, hedefYol);
                    proje.Report.SelectedSections = eskiBolumler;
                    // Item1 is the success flag and Item2 the message shown on failure.
                    if (!uretim.Item1)
                    {
                        Mesaj.Show(this, uretim.Item2, baslikMetni, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    // Page numbering and open-time field updating run on hedefYol before Tamamla,
                    // and the path Tamamla returns is the one offered for opening.
                    OrtakSayfaNumarasi.Dosya(hedefYol);
                    DocxButunluk.AlanlariAcilistaGuncelle(hedefYol);
                    string sonYol = OrtakPdfKaydi.Tamamla(this, dialog);
                    // Sections found in some templates but not this one are reported as a note,
                    // not as an error.
                    string eksikNotu = sonuc.Bulunamayan.Count == 0
                        ? string.Empty
                        : "\r\n\r\n" + OrtakDil.K("Şablonda bulunamayan bölüm: {0}", new object[] { string.Join(", ", sonuc.Bulunamayan) });

                    if (Mesaj.Show(this,
                            OrtakDil.K("{0} oluşturuldu ({1} bölüm).", new object[] { baslikMetni, sonuc.BolumSayisi.ToString(OrtakDil.Kultur) }) + eksikNotu + "\r\n\r\n" + OrtakDil.C("Rapor açılsın mı?"),
                            baslikMetni, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        // Opens the file with the shell's default handler for its type.
                        Process.Start(new ProcessStartInfo { FileName = sonYol, UseShellExecute = true });
                    }
                }
            }
            catch (Exception ex)
            {
                Mesaj.Show(this, OrtakDil.C("Bölüm raporu oluşturulamadı.") + "\r\n\r\n" + ex.Message, baslikMetni, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                _project.Report.SelectedSections = eskiBolumler;
                if (geciciYol != null)
                {
                    // A failed temp-file delete is ignored, so cleanup cannot hide the real
                    // outcome.
                    try { File.Delete(geciciYol); } catch { }
                }
            }
        }

        private void mnuModuleCpt_Click(object sender, EventArgs e)
        {
            CptPenceresiniAc();
        }

        /// <summary>
        /// Shows the CPT window, creating it when there is none or the old one was disposed, and
        /// pushes current main-program data into it. _loading is raised around that push so the
        /// window's change events don't mark the project dirty, and the previous value is restored
        /// rather than set to false. A failed push only warns; any other failure disposes the
        /// window through CptPenceresiniAt so the next attempt starts fresh.
        /// </summary>
        private void CptPenceresiniAc()
        {
            try
            {
                var mevcut = _cptModul;
                if (mevcut != null && mevcut.IsDisposed)
                    _cptModul = null;
                if (_cptModul == null)
                    CptPenceresiniKur();

                var pencere = _cptModul;
                bool eskiYukleniyor = _loading;
                _loading = true;
                try
                {
                    try
                    {
                        pencere.DisVeriyiUygula(CptVeriKur(), true);
                    }
                    catch (Exception ex)
                    {
                        Mesaj.Show(this, "Ana programdan CPT modülüne veri aktarılamadı; pencere mevcut verisiyle açılıyor.\r\n\r\n" + ex.Message, "CPT", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                finally
                {
                    _loading = eskiYukleniyor;
                }

                if (!pencere.Visible)
                    pencere.Show();
                if (pencere.WindowState == FormWindowState.Minimized)
                    pencere.WindowState = FormWindowState.Normal;
                pencere.BringToFront();
                pencere.Activate();
            }
            catch (Exception ex)
            {
                CptPenceresiniAt();
                Mesaj.Show(this, "CPT modülü açılamadı.\r\n\r\n" + ex.GetType().Name + ": " + ex.Message + "\r\n\r\nProgramın geri kalanı normal çalışır.", "CPT", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Creates the CPT window with CptVeriKur as its data callback, as an owned, centered
        /// top-level window outside the taskbar that uses this form's icon. Saved JSON is loaded
        /// under _loading; if parsing fails the module opens empty and the user is warned that
        /// saving would overwrite the stored data.
        /// </summary>
        private void CptPenceresiniKur()
        {
            var pencere = QuadeLin.Cpt.Ui.MainForm.GomuluOlarakOlustur(CptVeriKur);
            pencere.PencereKipi = true;
            pencere.TopLevel = true;
            pencere.Owner = this;
            pencere.StartPosition = FormStartPosition.CenterParent;
            pencere.ShowInTaskbar = false;
            pencere.SimgeyiAyarla(Icon);

            bool eskiYukleniyor = _loading;
            _loading = true;
            try
            {
                pencere.ProjeyiMetindenOku(_project.CptModuleJson);
            }
            catch (Exception ex)
            {
                Mesaj.Show(this, "Kayıttaki CPT verisi okunamadı; modül BOŞ olarak açıldı.\r\n\r\n" + ex.Message + "\r\n\r\nBu projeyi KAYDEDERSENİZ eski CPT verisi kaybolur.", "CPT", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                _loading = eskiYukleniyor;
            }

            // Edits in the CPT window mark the project dirty and refresh the title, except while
            // data is being loaded into it.
            pencere.ModulDegisti += (_, _) =>
            {
                if (_loading)
                    return;
                _dirty = true;
                UpdateWindowTitle();
            };
            // Closing the window copies its state back into the project, except during
            // CptPenceresiniAt, whose Dispose may raise this event.
            pencere.FormClosing += (_, _) =>
            {
                if (!_cptPencereAtiliyor)
                    CaptureCptProject();
            };
            _cptModul = pencere;
        }

        /// <summary>
        /// The field is cleared before disposal so no other path reaches a window being torn down.
        /// Errors from Hide and Dispose are swallowed, and the suppression flag is reset in finally
        /// whatever happens.
        /// </summary>
        private void CptPenceresiniAt()
        {
            var pencere = _cptModul;
            _cptModul = null;
            if (pencere == null)
                return;

            _cptPencereAtiliyor = true;
            try
            {
                if (!pencere.IsDisposed)
                {
                    try { pencere.Hide(); } catch { }
                    pencere.Dispose();
                }
            }
            catch
            {
            }
            finally
            {
                _cptPencereAtiliyor = false;
            }
        }

        /// <summary>
        /// Writes the window's state into CptModuleJson. With no live window the stored JSON is
        /// left unchanged; on a serialization error the user is warned and the old JSON stays in
        /// place.
        /// </summary>
        private void CaptureCptProject()
        {
            if (_cptModul == null || _cptModul.IsDisposed)
                return;

            try
            {
                _project.CptModuleJson = _cptModul.ProjeyiMetneYaz();
            }
            catch (Exception ex)
            {
                Mesaj.Show(this, "CPT verisi kayda hazırlanamadı; projenin geri kalanı normal kaydedilecek.\r\n\r\n" + ex.Message + "\r\n\r\nSorunu giderdikten sonra projeyi (.geos) yeniden kaydedin.", "CPT", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Captures screen edits first so CptBridge builds its data from the current project,
        /// tagged with KaynakDamgasi.
        /// </summary>
        private CptDisVeri CptVeriKur()
        {
            CaptureScreenToProject();
            return CptBridge.VeriKur(_project, KaynakDamgasi());
        }

        /// <summary>
        /// Returns the CPT output text, preferring the live window. Without one it rebuilds the
        /// output from the saved JSON, and returns null for blank JSON or a model with no
        /// boreholes. Errors are appended to the caller's uyarilar list and also give null.
        /// </summary>
        private string CptCiktiMetni(List<string> uyarilar)
        {
            if (_cptModul != null && !_cptModul.IsDisposed)
            {
                try
                {
                    return _cptModul.CiktiyiMetneYaz();
                }
                catch (Exception ex)
                {
                    uyarilar.Add("CPT çıktı paketi okunamadı: " + ex.Message);
                    return null;
                }
            }

            string json = _project.CptModuleJson;
            if (string.IsNullOrWhiteSpace(json))
                return null;

            try
            {
                var model = CptProjeDosyasi.MetindenOku(json);
                if (model.Sondajlar.Count == 0)
                    return null;
                return CptCikti.MetneYaz(CptCikti.Kur(model));
            }
            catch (Exception ex)
            {
                uyarilar.Add("Kayıttaki CPT verisinden çıktı paketi kurulamadı: " + ex.Message + " — Modüller > CPT penceresini açıp HESAPLA ile paketi yeniden üretin.");
                return null;
            }
        }

        /// <summary>
        /// Builds the standalone CPT report from saved project data. It captures the open window
        /// first so the JSON is current, and it requires a non-blank HesapDamgasi plus at least one
        /// borehole with readings. The message tells apart a model with no boreholes from one that
        /// was never calculated.
        /// </summary>
        private void CptBagimsizRaporUret()
        {
            try
            {
                CaptureCptProject();

                CptProjeModeli model;
                try
                {
                    model = CptProjeDosyasi.MetindenOku(_project.CptModuleJson);
                }
                catch (Exception ex)
                {
                    Mesaj.Show(this, "Kayıttaki CPT verisi okunamadı; rapor üretilemedi.\r\n\r\n" + ex.Message, "CPT Raporu", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (string.IsNullOrWhiteSpace(model.HesapDamgasi) || !model.Sondajlar.Any(s => s.Okumalar.Count > 0))
                {
                    Mesaj.Show(this,
                        "CPT raporu için önce CPT modülünde HESAPLA yapılmalıdır (Modüller › CPT ile Taşıma Gücü, Oturma ve Sıvılaşma).\r\n\r\n" +
                        (model.Sondajlar.Count == 0
                            ? "Modelde sondaj yok: GEF içe aktarın ya da elle okuma girin."
                            : "Kayıtlı CPT hesabı yok: HESAPLA deyip projeyi kaydedin."),
                        "CPT Raporu", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                try
                {
                    // A failure to build the project header is ignored, so the report is still
                    // produced without it.
                    model.Kunye = CptBridge.KunyeKur(_project);
                }
                catch
                {
                }

                // The template comes from the store's current choice for the "Cpt.Rapor" key, and
                // AlanlariAcilistaGuncelle is passed to the report flow for post-processing the
                // document.
                string sablon = OrtakSablonDeposu.Secili("Cpt.Rapor");
                QuadeLin.Cpt.Ui.CptRaporAkisi.Uret(this, model, null, sablon, DocxButunluk.AlanlariAcilistaGuncelle, null);
            }
            catch (Exception ex)
            {
                Mesaj.Show(this, "CPT raporu oluşturulamadı.\r\n\r\n" + ex.Message, "CPT Raporu", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
