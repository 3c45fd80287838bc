/*
 * Fills the soil-nail wizard form's controls from a saved input object, and brings soil-layer rows
 * into the layer grid from a profile delegate or from the active slope model. GirdiyiYukle copies
 * every input field into its control, turning enums into combo indexes and optional numbers into a
 * checkbox plus a value. TabakalariYaz writes the layer grid both when loading and when importing.
 * Both imports go through TabakalariAktar, which refuses an empty list, asks before replacing
 * existing rows, then writes the rows and runs an optional follow-up. A modal bond-stress library
 * dialog is built on demand and disposed on close, and SeciliTabakaSatiri returns the current
 * layer row or null after a warning.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui
{
    public sealed partial class ZeminCivisiSihirbaziForm : Form
    {
        /// <summary>
        /// Loads a whole input object into the form, one control per field, ending with the
        /// pull-out tests and the column refresh that depends on the loaded data.
        /// </summary>
        private void GirdiyiYukle(ZeminCivisiSihirbazGirdisi yak)
        {
            // One culture is used for every number written as text here, so decimal separators
            // match what the user types back in.
            CultureInfo kur = CultureInfo.CurrentCulture;
            this.cem.Text = yak.Ad;
            // Only Temporary selects index 1; every other use value falls back to index 0.
            this.cen.SelectedIndex = ((yak.Kullanim == CiviKullanim.Temporary) ? 1 : 0);
            // Galvanized maps to 1 and Epoxy to 2; any other protection value, including one added
            // later, shows as index 0.
            this.ceo.SelectedIndex = yak.Koruma switch
            {
                KorozyonKorumasi.Galvanized => 1,
                KorozyonKorumasi.Epoxy => 2,
                _ => 0,
            };
            // Every numeric box is set through SinirlanmisDeger together with its own control, so
            // the value is passed alongside the control that will hold it.
            this.cep.Value = SinirlanmisDeger(yak.ServisOmruYil, this.cep);
            this.ceq.SelectedIndex = ((yak.Yon == KaziYonu.TepeArkaKazisi) ? 1 : 0);
            this.ces.SelectedIndex = yak.Kategori switch
            {
                KaziKategorisi.Sulak => 1,
                KaziKategorisi.YeyiliYarmasi => 2,
                _ => 0,
            };
            // An absent neighbour distance is stored as a non-finite number; NaN or infinity
            // leaves the box unchecked and the numeric control keeps whatever value it already
            // had.
            this.cet.Checked = double.IsFinite(yak.KomsuYapiMesafesiM);
            if (this.cet.Checked)
            {
                this.ceu.Value = SinirlanmisDeger(yak.KomsuYapiMesafesiM, this.ceu);
            }

            this.cev.Checked = yak.DeplasmanaHassasYapi;
            // Hesaplanan yatay deplasman m cinsinden tutulur, kutuda mm olarak gösterilir.
            this.cew.Checked = double.IsFinite(yak.HesaplananYatayDeplasmanM);
            if (this.cew.Checked)
            {
                // Worked case: 0.025 m is multiplied by 1000.0 and shown as 25 mm.
                this.cex.Value = SinirlanmisDeger(yak.HesaplananYatayDeplasmanM * 1000.0, this.cex);
            }

            this.cey.Value = SinirlanmisDeger(yak.KaziDerinligiM, this.cey);
            this.cez.Value = SinirlanmisDeger(yak.YuzAcisiDerece, this.cez);
            this.cfb.Value = SinirlanmisDeger(yak.ArkaEgimDerece, this.cfb);
            this.cfc.Value = SinirlanmisDeger(yak.ArkaEgimUzunlukM, this.cfc);
            this.cfd.Value = SinirlanmisDeger(yak.DuvarUzunluguM, this.cfd);
            this.cff.Value = SinirlanmisDeger(yak.KaziGenisligiM, this.cff);
            this.cfg.Value = SinirlanmisDeger(yak.KaziBoyuM, this.cfg);
            // Uses the same convention as the neighbour distance: a non-finite hard-layer depth
            // means none was given.
            this.cfh.Checked = double.IsFinite(yak.SertTabakaDerinligiM);
            if (this.cfh.Checked)
            {
                this.cfi.Value = SinirlanmisDeger(yak.SertTabakaDerinligiM, this.cfi);
            }

            // Palye satırı 3 sütunlu (derinlik, genişlik, alt yüz açısı); açı yoksa hücre boş kalır.
            this.cfa.Rows.Clear();
            foreach (SihirbazPalye p in yak.Palyeler)
            {
                // Each value uses the "0.###" format, so 1.23456 becomes 1.235 and 2.0 becomes 2.
                this.cfa.Rows.Add(p.DerinlikM.ToString("0.###", kur), p.GenislikM.ToString("0.###", kur), (p.AltYuzAcisiDerece.HasValue ? p.AltYuzAcisiDerece.Value.ToString("0.###", kur) : ""));
            }

            // Layers are written before the interface depth and the test records, so the grid is
            // filled when the later steps run.
            this.TabakalariYaz(yak.Tabakalar);
            // Unlike the other optional fields, only NaN unchecks this box, so an infinite depth
            // would still check it and be passed on to the numeric control.
            this.cfk.Checked = !double.IsNaN(yak.YassDerinligiM);
            if (this.cfk.Checked)
            {
                this.cfl.Value = SinirlanmisDeger(yak.YassDerinligiM, this.cfl);
            }

            if (!yak.SlsSinifi.HasValue)
            {
                this.cfm.SelectedIndex = 0;
            }
            else
            {
                // A null class selects index 0 (none). UyumluKilSuHalitasi maps to 1, UyumsuzKum
                // to 2, and every other class value to 3.
                this.cfm.SelectedIndex = yak.SlsSinifi.Value switch
                {
                    SlsZeminSinifi.UyumluKilSuHalitasi => 1,
                    SlsZeminSinifi.UyumsuzKum => 2,
                    _ => 3,
                };
            }

            this.cfn.Value = SinirlanmisDeger(yak.IlkSiraDerinligiM, this.cfn);
            this.cfo.Value = SinirlanmisDeger(yak.DuseyAralikM, this.cfo);
            this.cfp.Value = SinirlanmisDeger(yak.YatayAralikM, this.cfp);
            this.cfq.Value = SinirlanmisDeger(yak.TabanaEnAzM, this.cfq);
            this.cfr.Value = SinirlanmisDeger(yak.BoyM, this.cfr);
            // The row lengths are a list of numbers shown as one text line rather than in a
            // numeric box.
            this.cfs.Text = SayiListesiMetni(yak.SiraBoylari, kur);
            this.cft.Value = SinirlanmisDeger(yak.EgimDerece, this.cft);
            this.cfu.Value = SinirlanmisDeger(yak.DelgiCapiM, this.cfu);
            this.cfv.Value = SinirlanmisDeger(yak.DonatiCapiMm, this.cfv);
            this.cfw.Value = SinirlanmisDeger(yak.DonatiFyMpa, this.cfw);
            this.cfx.Value = SinirlanmisDeger(yak.FedaKalinligiMm, this.cfx);
            this.cfy.Value = SinirlanmisDeger(yak.CiviEsdegerEMpa, this.cfy);
            // Manual nail rows go to their own table through SiralariTabloyaYaz.
            this.SiralariTabloyaYaz((IEnumerable<SihirbazCiviSirasi>)yak.ElleSiralar);
            // A null force text becomes an empty box instead of being assigned as null.
            this.cgb.Text = yak.PlaxisKuvvetMetni ?? string.Empty;
            this.cge.Value = SinirlanmisDeger(yak.KademeYuksekligiM, this.cge);
            this.cgf.Value = SinirlanmisDeger(yak.SiraAltiPayM, this.cgf);
            this.cgg.Text = SayiListesiMetni(yak.ElleKademeDerinlikleri, kur);
            this.cgh.Value = SinirlanmisDeger(yak.SursarjKpa, this.cgh);
            // The mapping is reversed: the default LoadKind selects index 1, and any other kind
            // selects 0.
            this.cgi.SelectedIndex = ((yak.SursarjTuru == default(LoadKind)) ? 1 : 0);
            this.cgj.Value = SinirlanmisDeger(yak.SursarjMesafeM, this.cgj);
            this.cgk.Value = SinirlanmisDeger(yak.SursarjGenislikM, this.cgk);
            this.cgl.Checked = yak.DepremVar;
            this.cgm.Value = SinirlanmisDeger(yak.Sds, this.cgm);
            this.cgn.Value = SinirlanmisDeger(yak.Kaplama.GeciciKalinlikM, this.cgn);
            this.cgo.Value = SinirlanmisDeger(yak.Kaplama.KaliciKalinlikM, this.cgo);
            this.cgp.Text = yak.Kaplama.BetonSinifi;
            this.cgq.Text = yak.Kaplama.HasirTanimi;
            // A true HasirBoyunaDusey selects index 0 and false selects 1; the final facing at 125
            // follows the same rule.
            this.cgt.SelectedIndex = ((!yak.Kaplama.HasirBoyunaDusey) ? 1 : 0);
            this.cgu.Value = SinirlanmisDeger(yak.Kaplama.PlakaKenarM, this.cgu);
            this.cgv.Value = SinirlanmisDeger(yak.Kaplama.PlakaKalinligiMm, this.cgv);
            // With no final facing stored, a newly constructed NihaiKaplamaTanimi supplies the
            // values, so the controls below always receive something.
            NihaiKaplamaTanimi niyat = yak.Kaplama.Nihai ?? new NihaiKaplamaTanimi();
            this.cgw.Text = niyat.BetonSinifi;
            this.cgx.Text = niyat.HasirTanimi;
            this.cha.SelectedIndex = ((!niyat.HasirBoyunaDusey) ? 1 : 0);
            this.chb.Value = SinirlanmisDeger(niyat.PasPayiMm, this.chb);
            this.chc.Value = SinirlanmisDeger(niyat.SaplamaSayisi, this.chc);
            this.chd.Value = SinirlanmisDeger(niyat.SaplamaGovdeCapiMm, this.chd);
            this.che.Value = SinirlanmisDeger(niyat.SaplamaBasCapiMm, this.che);
            this.chf.Value = SinirlanmisDeger(niyat.SaplamaBoyuMm, this.chf);
            this.chg.Value = SinirlanmisDeger(niyat.SaplamaBasKalinligiMm, this.chg);
            this.chh.Value = SinirlanmisDeger(niyat.SaplamaFyMpa, this.chh);
            this.chi.Value = SinirlanmisDeger(niyat.SaplamaAraligiMm, this.chi);
            this.chk.Checked = double.IsFinite(yak.KbdSerbestBoyM);
            if (this.chk.Checked)
            {
                this.chl.Value = SinirlanmisDeger(yak.KbdSerbestBoyM, this.chl);
            }
            this.chm.SelectedIndex = yak.DeneyDegerlendirmeZemini switch
            {
                DeneyZeminSinifi.Kohezyonlu => 1,
                DeneyZeminSinifi.Granuler => 2,
                _ => 0,
            };
            // Test records are loaded after the layer grid is filled, and the column refresh runs
            // last, after layers and tests are both in place.
            this.DeneyleriYukle((IEnumerable<CekmeDeneyiKaydi>)yak.CekmeDeneyleri);
            this.CuArtisiSutununuGuncelle();
        }

        /// <summary>
        /// Clears the layer grid and adds one row per layer, so the grid ends up with exactly the
        /// given layers, in the same order.
        /// </summary>
        private void TabakalariYaz(IEnumerable<SihirbazTabakasi> tabakalar)
        {
            CultureInfo kur = CultureInfo.CurrentCulture;
            this.cfj.Rows.Clear();
            foreach (SihirbazTabakasi v in tabakalar)
            {
                // Each qs source gets a fixed label; any source not listed leaves the cell empty.
                string kaynak = v.Kaynak switch
                {
                    QsKaynagi.Jeoloji => U.Pick("method: SPT/Gorm", "method: SPT/Jeol"),
                    QsKaynagi.HoekBrown => U.Pick("qs method: Hoek-Brown", "qs method: Hoek-Brown"),
                    QsKaynagi.Ksi => U.Pick("qs method: KSI (EMBANKSOL)", "qs method: KSI (EMBANKSOL)"),
                    QsKaynagi.KayaIndeksi => U.Pick("qs method: Rock-Index", "qs method: Rock-Index"),
                    QsKaynagi.Zk => U.Pick("qs method: ZK/EMB2D", "qs method: ZK/EMB2D"),
                    _ => string.Empty,
                };
                string s = kaynak;
                // The row has 19 cells in fixed column order. τbu, E and Eoed are blank unless
                // positive, and UCS is blank unless finite. E, Eoed and UCS are divided by 1000,
                // so 25000 kPa shows as 25. PI, LI and SPT may be blank through
                // BosOlabilirSayiMetni.
                int yeniSatırIndeksi = this.cfj.Rows.Add(v.Ad, SayiMetni(v.KalinlikM, kur), SayiMetni(v.GammaKnM3, kur), SayiMetni(v.GammaDoygunKnM3, kur), SayiMetni(v.KohezyonKpa, kur), SayiMetni(v.SurtunmeAcisiDerece, kur), SayiMetni(v.CuKpa, kur), (v.Model == StrengthModel.Undrained) ? U.Pick("Phi=0 (drained)", "Phi=0 (drained)") : U.Pick("c'–φ (drained)", "c'–φ (drained)"), (v.TauBuKpa > 0.0) ? SayiMetni(v.TauBuKpa, kur) : string.Empty, s, v.KaynakNotu, (v.ElastisiteModuluKpa > 0.0) ? SayiMetni(v.ElastisiteModuluKpa / 1000.0, kur) : string.Empty, SayiMetni(v.PoissonOrani, kur), (v.EoedKpa > 0.0) ? SayiMetni(v.EoedKpa / 1000.0, kur) : string.Empty, BosOlabilirSayiMetni(v.PlastisiteIndisi, kur), BosOlabilirSayiMetni(v.LikitlikIndisi, kur), BosOlabilirSayiMetni(v.SptN160, kur), double.IsFinite(v.KayaUcsKpa) ? SayiMetni(v.KayaUcsKpa / 1000.0, kur) : string.Empty, SayiMetni(v.CuArtisiKpaM, kur));
                // Kaynak telemetrisi görünür hücrelerde değil, satırın Tag'inde taşınır.
                this.cfj.Rows[yeniSatırIndeksi].Tag = new SihirbazTabakasi
                {
                    DeneyKsi = v.DeneyKsi,
                    DeneyZemini = v.DeneyZemini,
                    SptNotu = v.SptNotu
                };
            }
        }

        /// <summary>
        /// Shared import step. On success it writes the layers, then runs the optional callback,
        /// then shows the source text. The callback never runs when the list is empty or the user
        /// declines.
        /// </summary>
        private void TabakalariAktar(IReadOnlyList<SihirbazTabakasi> tabakalar, string baslik, string kaynakMetni, Action? yazildiktan = null)
        {
            if (tabakalar.Count <= 0)
            {
                // The source text, when present, is added on a new line so the user sees why
                // nothing came in.
                MessageBox.Show(U.Pick("No soil layers were found.", "No soil layers were found.") + ((kaynakMetni.Length > 0) ? Environment.NewLine + kaynakMetni : string.Empty), baslik, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Only real rows count; the empty new-row placeholder alone does not trigger the
            // question. Any answer other than Yes leaves the table untouched.
            if (this.cfj.Rows.Cast<DataGridViewRow>().Any(r => !r.IsNewRow) && MessageBox.Show(U.Pick("The table already contains rows. " + tabakalar.Count + " imported row(s) will replace them.\nReplace them?", "The table already contains rows. " + tabakalar.Count + " imported row(s) will replace them.\nReplace them?"), baslik, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // Rows are written before the callback, so the callback sees the grid already filled.
            this.TabakalariYaz(tabakalar);
            Action? yak2 = yazildiktan;
            if (yak2 != null)
            {
                yak2();
            }

            if (kaynakMetni.Length > 0)
            {
                MessageBox.Show(kaynakMetni, baslik, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Imports layers from the profile delegate. Without a delegate it returns silently, and
        /// any exception from the delegate is shown as a message and ends the import.
        /// </summary>
        private void ProfildenAktar()
        {
            if (grTabakalariKaynagi == null)
                return;
            CiviGrAktarimi aktarim;
            try { aktarim = grTabakalariKaynagi(); }
            catch (System.Exception ex) { MessageBox.Show(ex.Message, U.Pick("Panel design profile", "Panel design profile")); return; }
            // A blank borehole name is replaced with a prompt text so the message never shows an
            // empty source.
            var kaynakAdi = string.IsNullOrWhiteSpace(aktarim.SondajAdi) ? U.Pick("select a borehole", "select a borehole") : aktarim.SondajAdi;
            string arayuzSatiri;
            var yassM = aktarim.YassDerinligiM;
            // A null interface depth gives the "could not be determined" line; otherwise the depth
            // is printed with up to two decimals, e.g. 3.456 becomes 3.46.
            if (yassM is not double yass)
                arayuzSatiri = U.Pick("c'=0: " + kaynakAdi + " — geometric interface could not be determined, fields left empty", "c'=0: " + kaynakAdi + " — geometric interface could not be determined, fields left empty");
            else
                arayuzSatiri = U.Pick($"c'=0: {kaynakAdi} — interface {yass:0.##} m", $"c'=0: {kaynakAdi} — interface {yass:0.##} m");
            IReadOnlyList<SihirbazTabakasi> katmanlar = aktarim.Tabakalar;
            // The question text is passed as the baslik argument, so it becomes the caption of
            // every message box in TabakalariAktar.
            string soru = U.Pick("Replace the ZK tab's 'own data' table?", "Replace the ZK tab's 'own data' table?");
            // Only geological, ZK and Hoek-Brown layers are counted. Layers from KSI, the rock
            // index or no source are imported but not included in the totals.
            string mesaj = U.Pick("Source: " + kaynakAdi + ".", "Source: " + kaynakAdi + ".")
                + Environment.NewLine
                + U.Pick($"layers: {aktarim.Tabakalar.Count(t => t.Kaynak == QsKaynagi.Jeoloji)} geological + " + $"{aktarim.Tabakalar.Count(t => t.Kaynak == QsKaynagi.Zk)} ZK/EMB2D + " + $"{aktarim.Tabakalar.Count(t => t.Kaynak == QsKaynagi.HoekBrown)} Hoek-Brown", $"layers: {aktarim.Tabakalar.Count(t => t.Kaynak == QsKaynagi.Jeoloji)} geological + " + $"{aktarim.Tabakalar.Count(t => t.Kaynak == QsKaynagi.Zk)} ZK/EMB2D + " + $"{aktarim.Tabakalar.Count(t => t.Kaynak == QsKaynagi.HoekBrown)} Hoek-Brown")
                + Environment.NewLine
                + arayuzSatiri;
            // GrAktarimiUygula is the follow-up callback, so the profile data is applied only
            // after the rows have actually been replaced.
            this.TabakalariAktar(
                katmanlar,
                soru,
                mesaj,
                () => this.GrAktarimiUygula(aktarim));
        }

        /// <summary>
        /// Imports layers from the active slope model. When the delegate is missing or returns
        /// null, an information box is shown and nothing changes.
        /// </summary>
        private void ModeldenAktar()
        {
            SlopeModel? modeli = renvefenModeliKaynagi?.Invoke();
            if (modeli is null)
            {
                MessageBox.Show(U.Pick("Active geometry model was not found.", "Active geometry model was not found."), U.Pick("Refine panel design", "Refine panel design"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // NaN is passed as the second argument. The telemetry text that comes out is added to
            // the empty-list message and is shown again after a successful import.
            List<SihirbazTabakasi> alinan = ZeminCivisiRenvefenAktarimi.TabakalariOku(modeli, double.NaN, out var telemetriMetni);
            this.TabakalariAktar(
                alinan,
                U.Pick("Refine Panel Design — Import from Terzaghi", "Refine Panel Design — Import from Terzaghi"),
                telemetriMetni,
                yazildiktan: null);
        }

        /// <summary>
        /// Opens a modal, read-only table of library rows. Selecting a row goes to
        /// CeperSatiriSecildi and the button goes to CeperDegeriniUygula, and both handlers share
        /// the same value control.
        /// </summary>
        private void CeperKutuphanesiniGoster()
        {
            CiviCeperKutuphanesi kutuphane = ZeminCivisiCeperKutuphanesi.Yukle();
            bool ingilizce = U.English;
            // A form shown with ShowDialog is not disposed when it closes, so the finally block
            // below disposes it.
            Form ipencere = new()
            {
                Text = U.Pick("Temporary soil-nail 'own data' values (FHWA)", "Temporary soil-nail 'own data' values (FHWA)"),
                Size = new Size(1100, 520),
                StartPosition = FormStartPosition.CenterParent,
                Font = this.Font
            };
            try
            {
                Label lKaynak = new()
                {
                    Dock = DockStyle.Top,
                    Height = 48,
                    Padding = new Padding(8),
                    Text = OrtakDil.Metin(ZeminCivisiCeperKutuphanesi.Durum())
                };
                DataGridView tablo = new()
                {
                    Dock = DockStyle.Fill,
                    ReadOnly = true,
                    AllowUserToAddRows = false,
                    RowHeadersVisible = false,
                    SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                    AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
                };
                tablo.Columns.Add("Yontem", U.Pick("Yöntem", "Method"));
                tablo.Columns.Add("Zemin", U.Pick("Zemin", "Soil"));
                tablo.Columns.Add("Durum", U.Pick("Durum", "Condition"));
                tablo.Columns.Add("TauMin", "τbu min (kPa)");
                tablo.Columns.Add("TauMaks", "τbu max (kPa)");
                tablo.Columns.Add("Deger", U.Pick("Orta değer (kPa)", "Mid value (kPa)"));
                tablo.Columns.Add("Fhwa", U.Pick("FHWA notu", "FHWA note"));
                tablo.Columns.Add("Hatirlatma", U.Pick("Hatırlatma", "Reminder"));
                foreach (CiviCeperSatiri satir in kutuphane.Satirlar)
                {
                    // English texts are used only when the English flag is set and the English
                    // field is non-empty; otherwise the Turkish field is shown. Missing minimum,
                    // maximum or mid values appear as an em dash.
                    tablo.Rows.Add(
                        ingilizce && satir.YontemEn.Length > 0 ? satir.YontemEn : satir.Yontem,
                        ingilizce && satir.ZeminEn.Length > 0 ? satir.ZeminEn : satir.Zemin,
                        ingilizce && satir.DurumEn.Length > 0 ? satir.DurumEn : satir.Durum,
                        satir.TauBuMin?.ToString("0.###") ?? "—",
                        satir.TauBuMaks?.ToString("0.###") ?? "—",
                        satir.DegerVar ? satir.OrtaDeger.ToString("0.###") : "—",
                        OrtakDil.Metin(satir.Fhwa),
                        OrtakDil.Metin(satir.Hatirlatma));
                }

                var deger = Sayi(decimal.Zero, decimal.Zero, 5000m, 1);
                tablo.SelectionChanged += (s, e) => this.CeperSatiriSecildi(kutuphane, tablo, deger);
                FlowLayoutPanel altPanel = new()
                {
                    Dock = DockStyle.Bottom,
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink
                };
                altPanel.Controls.Add(new Label { Text = U.Pick("Seçilen τbu (kPa):", "Selected τbu (kPa):"), AutoSize = true, Padding = new Padding(8, 8, 0, 0) });
                altPanel.Controls.Add(deger);
                Button uygula = new()
                {
                    Text = U.Pick("Seçili tabakaya uygula", "Apply to selected layer"),
                    AutoSize = true,
                    MinimumSize = new Size(260, 30),
                    Enabled = kutuphane.Dogrulandi
                };
                altPanel.Controls.Add(uygula);
                uygula.Click += (s, e) => this.CeperDegeriniUygula(kutuphane, tablo, deger, ipencere);
                // The Fill grid is added first, which puts it at the front of the z-order. Docking
                // is applied in reverse z-order, so the grid takes only the space left after the
                // bottom panel and the top label.
                ipencere.Controls.Add(tablo);
                ipencere.Controls.Add(altPanel);
                ipencere.Controls.Add(lKaynak);
                ipencere.ShowDialog(this);
            }
            finally
            {
                ipencere.Dispose();
            }
        }

        /// <summary>
        /// Callers must handle null. It is returned, after a warning box, when there is no current
        /// row or when the current row is the empty new-row placeholder.
        /// </summary>
        private DataGridViewRow? SeciliTabakaSatiri()
        {
            DataGridViewRow? dataGridViewRow = this.cfj.CurrentRow;
            if (dataGridViewRow != null && !dataGridViewRow.IsNewRow)
            {
                return dataGridViewRow;
            }

            MessageBox.Show(U.Pick("Select a layer row in the table.", "Select a layer row in the table."), this.Text);
            return null;
        }
    }
}
