/*
 * Part of the main form that lets a host program plug in: the host passes a factory for an
 * external DisZeminProfili, and a button added on first binding imports it. The import clears and
 * refills the layer grid `del`, builds a depth–Vs table for ExtractPeaks, sets the groundwater
 * controls and returns a text summary. Bulk changes run with `isLoading` and `IsSelectionLocked`
 * set, which keeps OnInputChanged from firing ModulDegisti for every edit; one event is raised at
 * the end instead. Project settings round-trip as compact JSON wrapped by OrtakSismikBlok. The
 * constructor fills controls and defaults; AnaProgramaBagla must then run once to attach the
 * factory, button and change handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Windows.Forms;
using Dialogs;
using Estimating;
using QuadeLin.Ortak;
using GarbeRia.Resources;

namespace GarbeRia
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Public change notification backed by the ProgressChangedHandler field. It is raised
        /// after a successful profile import and by OnInputChanged whenever an attached control
        /// changes while selection is not locked.
        /// </summary>
        public event EventHandler? ModulDegisti
        {
            add
            {
                // Lock-free subscribe: read the current delegate, build the combined one, and
                // publish it only if the field still holds what was read. Otherwise retry with the
                // newer value, so a concurrent add or remove is never lost.
                EventHandler? eventHandler = this.ProgressChangedHandler;
                EventHandler? eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.ProgressChangedHandler, value2, eventHandler2);
                }
                while ((object?)eventHandler != eventHandler2);
            }
            // Mirror of the add loop using Delegate.Remove. Removing the last handler leaves the
            // field null, and the `?.Invoke` calls then do nothing.
            remove
            {
                EventHandler? eventHandler = this.ProgressChangedHandler;
                EventHandler? eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler? value2 = (EventHandler?)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.ProgressChangedHandler, value2, eventHandler2);
                }
                while ((object?)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Factory for hosting: loads the language setting before the form is built, so
        /// InitializeComponent and the constructor see it, then binds the profile source.
        /// </summary>
        public static MainForm GomuluOlarakOlustur(Func<DisZeminProfili> zeminSaglayici)
        {
            Lang.LoadSetting(true);
            MainForm mainForm = new MainForm();
            mainForm.AnaProgramaBagla(zeminSaglayici);
            return mainForm;
        }

        /// <summary>
        /// One-shot binding guarded by IsBusy. Once set, later calls are ignored, including one
        /// passing a different factory. AttachChangeHandlers in particular must not run twice,
        /// because each call subscribes every handler again and ModulDegisti would then fire twice
        /// per edit.
        /// </summary>
        public void AnaProgramaBagla(Func<DisZeminProfili> zeminSaglayici)
        {
            if (!this.IsBusy)
            {
                this.IsBusy = true;
                this.ProfileFactory = zeminSaglayici;
                this.EnsureImportButton();
                this.AttachChangeHandlers(this);
                this.AppendStatus(Messages.BCj());
            }
        }

        /// <summary>
        /// Creates the import button lazily and stores it in GenerateButton, so repeated calls add
        /// no second button to PrintLeftPanel.
        /// </summary>
        private void EnsureImportButton()
        {
            if (this.GenerateButton == null)
            {
                Button button = new Button();
                button.Text = Messages.BCK() + Lang.Translate(Messages.azK());
                button.Dock = DockStyle.Right;
                button.Width = 250;
                button.FlatStyle = FlatStyle.Flat;
                button.BackColor = Color.FromArgb(39, 120, 181);
                button.ForeColor = Color.White;
                button.Font = new Font(Messages.BCk(), 9f, FontStyle.Bold);
                button.Cursor = Cursors.Hand;
                Button button2 = button;
                button2.FlatAppearance.BorderSize = 0;
                // The click runs OnImportProfileClick, which reads the factory captured in
                // AnaProgramaBagla.
                button2.Click += OnImportProfileClick;
                this.GenerateButton = button2;
                this.PrintLeftPanel.Controls.Add(button2);
                // Puts the button at the front of PrintLeftPanel's z-order among its docked
                // siblings.
                button2.BringToFront();
            }
        }

        /// <summary>
        /// Interactive import. It stops at the first failing step: no factory, factory exception,
        /// empty profile, declined overwrite, or an InvalidOperationException from applying. Each
        /// of these shows a dialog and leaves the grid as it was, except the last, which fires
        /// after the grid has already been rebuilt. Only a full success shows the summary text.
        /// </summary>
        private void OnImportProfileClick(object? sender, EventArgs e)
        {
            if (this.ProfileFactory == null)
            {
                return;
            }
            DisZeminProfili result;
            try
            {
                // Exceptions of any type from the host's factory are caught here and shown with
                // their message, so a failing host does not crash the form.
                result = this.ProfileFactory();
            }
            catch (Exception ex)
            {
                MessageDialogs.ShowMessage(this, Lang.Translate(Messages.BCL()) + Messages.E() + ex.Message, Lang.Translate(Messages.azM()), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // A null profile and a profile with zero layers are treated alike: an informational
            // message, and the grid is untouched.
            if (result == null || result.Tabakalar.Count == 0)
            {
                MessageDialogs.ShowMessage(this, Lang.Translate(Messages.BCl()), Lang.Translate(Messages.azM()), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Asks before replacing existing rows, with the second button as default. Anything
            // other than Yes, including closing the dialog, cancels. An empty grid is replaced
            // without asking.
            if (this.del.Rows.Count > 0 && MessageDialogs.ShowMessage(this, Lang.Translate(Messages.BCM()) + Messages.E() + Lang.Translate(Messages.BCm()), Lang.Translate(Messages.azM()), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }
            string msg;
            try
            {
                // Only InvalidOperationException is handled, which covers the duplicate-depth
                // error from InterpolateTable. Other exception types propagate to the caller of
                // the click handler.
                msg = this.DisZeminProfiliUygula(result);
            }
            catch (InvalidOperationException ex2)
            {
                MessageDialogs.ShowMessage(this, Lang.Translate(Messages.BCN()) + Messages.E() + ex2.Message, Lang.Translate(Messages.azM()), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            MessageDialogs.ShowMessage(this, msg, Lang.Translate(Messages.azM()), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Replaces the layer grid with the profile's layers and returns a multi-line report. The
        /// whole grid and control update runs with change events suppressed. Results are cleared
        /// and refreshed only after the flags are restored, and ModulDegisti is raised once at the
        /// very end. Exceptions thrown inside the try leave the grid partly rebuilt, but the flags
        /// are still reset by the finally block.
        /// </summary>
        public string DisZeminProfiliUygula(DisZeminProfili profil)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Remember the caller's isLoading value so a nested call restores it instead of
            // turning loading off early.
            bool flag = this.isLoading;
            this.isLoading = true;
            this.IsSelectionLocked = true;
            try
            {
                this.del.Rows.Clear();
                // Running total of layer thickness. Negative thicknesses add zero; for example 3,
                // 4.5 and -1 give 7.5. The total becomes the depth limit for the Vs table.
                double num = 0.0;
                for (int i = 0; i < profil.Tabakalar.Count; i++)
                {
                    DisZeminTabakasi tabaka = profil.Tabakalar[i];
                    // Blank or whitespace names fall back to a fixed prefix plus the 1-based
                    // position, so the third unnamed layer gets the prefix followed by 3.
                    string text = ((!string.IsNullOrWhiteSpace(tabaka.Ad)) ? tabaka.Ad.Trim() : (Messages.cV() + (i + 1)));
                    string text2 = tabaka.ZeminTuru;
                    // Soil type is whitelisted against four accepted values. Anything else,
                    // including null, is replaced by the first of them, so the grid never receives
                    // an unknown type.
                    if (!((text2 == Messages.q() || text2 == Messages.aky() || text2 == Messages.aBY() || text2 == Messages.aVx()) ? true : false))
                    {
                        text2 = Messages.q();
                    }
                    string zeminTuru = text2;
                    string value = NormalizeReferenceCurve(tabaka.ReferansEgrisi);
                    // A row is added with 22 initial cell values. Cells 3 and 4 share one value.
                    // Cell 14 is computed as max(0, LikitLimitYuzde − PlastikLimitYuzde); for
                    // example 45 and 20 give 25, and 18 and 22 give 0 rather than −4.
                    int num2 = this.del.Rows.Add(new object[22]
                    {
                        (i + 1).ToString(),
                        text,
                        FormatProfileNumber(tabaka.KalinlikM),
                        Messages.ai(),
                        Messages.ai(),
                        zeminTuru,
                        FormatProfileNumber(tabaka.GamaDogalKNm3),
                        FormatProfileNumber(tabaka.GamaDoygunKNm3),
                        FormatProfileNumber(tabaka.PhiUstDerece),
                        FormatProfileNumber(tabaka.PhiAltDerece),
                        FormatProfileNumber(tabaka.KohezyonUstKPa),
                        FormatProfileNumber(tabaka.KohezyonAltKPa),
                        FormatProfileNumber(tabaka.LikitLimitYuzde),
                        FormatProfileNumber(tabaka.PlastikLimitYuzde),
                        FormatProfileNumber(Math.Max(0.0, tabaka.LikitLimitYuzde - tabaka.PlastikLimitYuzde)),
                        FormatProfileNumber(tabaka.IdiP200Yuzde),
                        value,
                        Messages.BCn(),
                        Messages.ez(),
                        Messages.BCO(),
                        Messages.BCo(),
                        Messages.BCn()
                    });
                    // FillDefaultCells runs on the new row before the optional cells 29 and 30 are
                    // written, so those explicit values are set after it.
                    this.FillDefaultCells(this.del.Rows[num2]);
                    // Both optional values must be present, with MenqCu at least 1 and MenqD50Mm
                    // positive. Otherwise cells 29 and 30 keep whatever FillDefaultCells put
                    // there.
                    if (tabaka.MenqCu.HasValue && tabaka.MenqD50Mm.HasValue)
                    {
                        double value2 = tabaka.MenqCu.Value;
                        double value3 = tabaka.MenqD50Mm.Value;
                        if (value2 >= 1.0 && value3 > 0.0)
                        {
                            this.del.Rows[num2].Cells[29].Value = value2.ToString(Messages.cI(), GetNumberCulture());
                            this.del.Rows[num2].Cells[30].Value = value3.ToString(Messages.es(), GetNumberCulture());
                        }
                    }
                    num += Math.Max(0.0, tabaka.KalinlikM);
                }
                // RecalculateLayers runs once, after all rows exist, rather than per row.
                RecalculateLayers();
                // isLoading is set again so that, whatever RecalculateLayers left, the control
                // changes below still run in the loading state.
                this.isLoading = true;
                stringBuilder.AppendLine(Lang.Translate(Messages.azN()) + Messages.Bx() + profil.Tabakalar.Count);
                stringBuilder.AppendLine(Lang.Translate(Messages.aOH()) + Messages.Bx() + num.ToString(Messages.cI(), GetNumberCulture()) + Messages.BCP());
                // The Vs table is cut and padded to the summed thickness. A duplicate depth throws
                // here and aborts the rest of the update.
                List<(double, double)> list = InterpolateTable(profil.VsNoktalari, num);
                // At least two points are needed to describe a depth range. With fewer, the
                // Vs-dependent controls are left as they were and only a note is added to the
                // report.
                if (list.Count >= 2)
                {
                    this.PrintQualityCombo.SelectedIndex = 0;
                    UpdateTypeLabel();
                    this.ExtractPeaks(list);
                    stringBuilder.AppendLine(Lang.Translate(Messages.azO()) + Messages.Bx() + list.Count + Messages.cu() + Lang.Translate(Messages.azL()) + Messages.cO());
                    // The extra report line appears only when UstBoslukAltDerinligiM exceeds 1e-6,
                    // so zero or negligible values add nothing.
                    if (profil.UstBoslukAltDerinligiM > 1E-06)
                    {
                        stringBuilder.AppendLine(Lang.Translate(string.Format(GetNumberCulture(), Messages.BCp(), profil.UstBoslukAltDerinligiM, profil.TemelDerinligiDfM, profil.UstBoslukVsMs)));
                    }
                }
                else
                {
                    stringBuilder.AppendLine(Lang.Translate(Messages.BCQ()));
                }
                // Groundwater controls change only when the profile says it carries that
                // information; otherwise the current settings stay.
                if (profil.YeraltiSuyuBilgisiVar)
                {
                    this.AutoDepthCheck.Checked = profil.YeraltiSuyuYok;
                    if (!profil.YeraltiSuyuYok)
                    {
                        // NumericUpDown.Value throws ArgumentOutOfRangeException outside
                        // Minimum..Maximum, so the depth is clamped first. The report line below
                        // still prints the unclamped depth; for example, with Maximum 50 a depth
                        // of 80 sets the control to 50 but reports 80.
                        decimal num4 = (this.thresholdInput.Value = (decimal)Math.Clamp(profil.YeraltiSuyuDerinligiM, (double)this.thresholdInput.Minimum, (double)this.thresholdInput.Maximum));
                        stringBuilder.AppendLine(Lang.Translate(Messages.azQ()) + Messages.Bx() + profil.YeraltiSuyuDerinligiM.ToString(Messages.cI(), GetNumberCulture()) + Messages.BCP());
                    }
                    else
                    {
                        StringBuilder stringBuilder2 = stringBuilder;
                        stringBuilder2.AppendLine(Lang.Translate(Messages.aqx()) + Messages.Bx() + Lang.Translate(Messages.azR()));
                    }
                }
            }
            finally
            {
                // IsSelectionLocked is cleared unconditionally rather than restored, so after this
                // call it is always false.
                this.isLoading = flag;
                this.IsSelectionLocked = false;
            }
            // These run after the flags are restored and after the Vs table, layers and
            // groundwater are all in place, so the refresh sees the finished input.
            this.ClearResults();
            this.RefreshResults2();
            this.InvalidateAllControls();
            stringBuilder.AppendLine();
            stringBuilder.AppendLine(Lang.Translate(Messages.azS()));
            // Second pass over the same layers for the report, using the same name fallback and
            // the same normalization as the grid. The listed curve therefore matches what was
            // written to the row.
            for (int j = 0; j < profil.Tabakalar.Count; j++)
            {
                DisZeminTabakasi disZeminTabakasi = profil.Tabakalar[j];
                string ad = ((!string.IsNullOrWhiteSpace(disZeminTabakasi.Ad)) ? disZeminTabakasi.Ad.Trim() : (Messages.cV() + (j + 1)));
                string text3 = NormalizeReferenceCurve(disZeminTabakasi.ReferansEgrisi);
                // The justification text is appended only when it is non-blank, after a separator
                // from Messages.CA().
                string value4 = (string.IsNullOrWhiteSpace(disZeminTabakasi.ReferansEgrisiGerekcesi) ? string.Empty : (Messages.CA() + disZeminTabakasi.ReferansEgrisiGerekcesi.Trim()));
                StringBuilder stringBuilder3 = stringBuilder;
                stringBuilder3.AppendLine(Messages.b() + (j + 1) + Messages.BCq() + ad + Messages.Bx() + text3 + value4);
            }
            stringBuilder.AppendLine();
            stringBuilder.AppendLine(Lang.Translate(Messages.azP()));
            stringBuilder.AppendLine(Messages.EK() + Lang.Translate(Messages.BCR()));
            stringBuilder.AppendLine(Messages.EK() + Lang.Translate(Messages.BCr()));
            stringBuilder.AppendLine(Messages.EK() + Lang.Translate(Messages.BCS()));
            // Warnings from the profile are copied verbatim, one bulleted line each, and the
            // section is omitted when there are none.
            if (profil.Uyarilar.Count > 0)
            {
                stringBuilder.AppendLine();
                stringBuilder.AppendLine(Lang.Translate(Messages.BCs()));
                foreach (string uyari in profil.Uyarilar)
                {
                    stringBuilder.AppendLine(Messages.EK() + uyari);
                }
            }
            // Single change notification for the whole import, since the per-control events were
            // suppressed while the grid was filled.
            this.ProgressChangedHandler?.Invoke(this, EventArgs.Empty);
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the trimmed name when it is one of MainForm.UnitLabels. Null, blank, names
        /// missing from that array and the one value Messages.aCC() all map to the default from
        /// Messages.BCT().
        /// </summary>
        private static string NormalizeReferenceCurve(string? ad)
        {
            string text = (ad ?? string.Empty).Trim();
            if (text.Length <= 0 || !(text != Messages.aCC()) || Array.IndexOf(MainForm.UnitLabels, text) < 0)
            {
                return Messages.BCT();
            }
            return text;
        }

        /// <summary>
        /// NaN and infinities are written as 0, so grid cells always hold a parseable number,
        /// formatted with the Messages.cI() format string in Lang.NumberCulture.
        /// </summary>
        private static string FormatProfileNumber(double ca)
        {
            return (double.IsFinite(ca) ? ca : 0.0).ToString(Messages.cI(), GetNumberCulture());
        }

        /// <summary>
        /// Builds the depth–Vs table up to depth `cb`. It does not interpolate: it keeps only
        /// points with positive Vs, sorts them by depth, drops points deeper than `cb`, and pads
        /// both ends with copies of the nearest Vs. Example: (2,200), (5,300), (12,400) with `cb` =
        /// 10 gives (0,200), (2,200), (5,300), (10,300).
        /// </summary>
        private static List<(double, double)> InterpolateTable(List<DisVsNoktasi> ca, double cb)
        {
            List<(double, double)> list = new List<(double, double)>();
            // An empty input or a non-positive total depth yields an empty list, which the caller
            // treats as "no Vs data".
            if (ca.Count == 0 || cb <= 1E-09)
            {
                return list;
            }
            // The list is sorted ascending by depth, so equal depths end up next to each other and
            // the duplicate check only needs to look at the previous entry.
            List<DisVsNoktasi> list2 = ca.Where((DisVsNoktasi point) => point.VsMs > 0.0).OrderBy((DisVsNoktasi point) => point.DerinlikM).ToList();
            if (list2.Count == 0)
            {
                return list;
            }
            foreach (DisVsNoktasi item2 in list2)
            {
                // The 1e-8 tolerance keeps a point lying at the total depth despite rounding.
                if (item2.DerinlikM <= cb + 1E-08)
                {
                    // Negative depths clamp to 0, so two points above the surface both become 0
                    // and trigger the duplicate error below.
                    double item = Math.Clamp(item2.DerinlikM, 0.0, cb);
                    // Two kept depths within 1e-8 of each other throw InvalidOperationException,
                    // whose message includes the depth. OnImportProfileClick catches this type.
                    if (list.Count > 0 && Math.Abs(list[list.Count - 1].Item1 - item) <= 1E-08)
                    {
                        throw new InvalidOperationException(Messages.BCt() + item.ToString(Messages.cI(), GetNumberCulture()) + Messages.BCU());
                    }
                    list.Add((item, item2.VsMs));
                }
            }
            if (list.Count == 0)
            {
                return list;
            }
            // If the shallowest point is below the surface, a surface point with that point's Vs
            // is prepended.
            if (Math.Abs(list[0].Item1) > 1E-08)
            {
                list.Insert(0, (0.0, list[0].Item2));
            }
            // If the deepest point stops short of `cb`, a point at `cb` with the last Vs is
            // appended. If it already lies at `cb` within 1e-8, nothing is added.
            if (Math.Abs(list[list.Count - 1].Item1 - cb) > 1E-08)
            {
                list.Add((cb, list[list.Count - 1].Item2));
            }
            // After padding, a single point remains only when `cb` itself is within 1e-8 of zero;
            // that case is returned as empty.
            if (list.Count < 2)
            {
                return new List<(double, double)>();
            }
            return list;
        }

        /// <summary>
        /// Serializes the current settings to one compact camelCase JSON string and wraps it with
        /// OrtakSismikBlok.Yaz. Named float literals let NaN and infinity values be written instead
        /// of throwing.
        /// </summary>
        public string ProjeyiMetneYaz()
        {
            AnalysisSettings settings = this.CollectSettings();
            JsonSerializerOptions options = new JsonSerializerOptions
            {
                WriteIndented = false,
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
            };
            return OrtakSismikBlok.Yaz(JsonSerializer.Serialize(settings, options));
        }

        /// <summary>
        /// Inverse of ProjeyiMetneYaz. Null or whitespace input is ignored. Unwrapping and JSON
        /// errors propagate from OrtakSismikBlok.Ac and JsonSerializer. Case-insensitive matching
        /// accepts the camelCase names the writer produced.
        /// </summary>
        public void ProjeyiMetindenOku(string? metin)
        {
            if (!string.IsNullOrWhiteSpace(metin))
            {
                string json = OrtakSismikBlok.Ac(metin);
                JsonSerializerOptions options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true,
                    NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals
                };
                // A literal JSON null deserializes to null and is turned into
                // InvalidDataException.
                AnalysisSettings settings = JsonSerializer.Deserialize<AnalysisSettings>(json, options) ?? throw new InvalidDataException(Messages.BCu());
                // The sample count must be between 1 and 13. For example, 0 or 14 is rejected
                // before any control is touched, with the count in the message.
                if (settings.SampleCount() <= 0 || settings.SampleCount() > 13)
                {
                    throw new InvalidDataException($"{Messages.BCV()}{settings.SampleCount()}{Messages.FO()}");
                }
                // Same suppression pattern as the profile import: ApplySettings changes many
                // controls without raising ModulDegisti for each. Unlike the import, no single
                // event is raised afterward.
                bool flag = this.isLoading;
                this.isLoading = true;
                this.IsSelectionLocked = true;
                try
                {
                    this.ApplySettings(settings);
                }
                finally
                {
                    this.isLoading = flag;
                    this.IsSelectionLocked = false;
                }
            }
        }

        /// <summary>
        /// Walks the control tree depth-first and subscribes the edit events. Read-only
        /// NumericUpDown, TextBox and DataGridView controls are skipped because the user cannot
        /// change them. Combo boxes, check boxes, radio buttons and checked list boxes are always
        /// hooked.
        /// </summary>
        private void AttachChangeHandlers(Control ca)
        {
            foreach (Control control in ca.Controls)
            {
                switch (control)
                {
                    case NumericUpDown numericUpDown:
                        if (!numericUpDown.ReadOnly)
                        {
                            numericUpDown.ValueChanged += this.OnInputChanged;
                        }
                        break;
                    case TextBox textBox:
                        if (!textBox.ReadOnly)
                        {
                            textBox.TextChanged += this.OnInputChanged;
                        }
                        break;
                    case ComboBox comboBox:
                        comboBox.SelectedIndexChanged += this.OnInputChanged;
                        break;
                    case CheckBox checkBox:
                        checkBox.CheckedChanged += this.OnInputChanged;
                        break;
                    case RadioButton radioButton:
                        radioButton.CheckedChanged += this.OnInputChanged;
                        break;
                    case CheckedListBox checkedListBox:
                        checkedListBox.ItemCheck += this.OnItemChecked;
                        break;
                    case DataGridView dataGridView:
                        if (!dataGridView.ReadOnly)
                        {
                            // Grid edits and row additions and removals go to separate handlers
                            // rather than to OnInputChanged.
                            dataGridView.CellValueChanged += this.OnCellClicked;
                            dataGridView.RowsAdded += this.OnRowsAdded;
                            dataGridView.RowsRemoved += this.OnRowsRemoved;
                        }
                        break;
                }
                // Recursion reaches controls nested in panels and tab pages, not just the form's
                // direct children.
                if (control.HasChildren)
                {
                    this.AttachChangeHandlers(control);
                }
            }
        }

        /// <summary>
        /// Forwards any hooked edit as ModulDegisti, except while IsSelectionLocked is set during
        /// bulk updates.
        /// </summary>
        private void OnInputChanged(object? sender, EventArgs e)
        {
            if (!this.IsSelectionLocked)
            {
                this.ProgressChangedHandler?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// True only when IsDirectionalMatch is set and alternativeSpectralMean differs from 1 by
        /// more than 1e-9. The field starts at 1.0, so this stays false until that mean is changed.
        /// </summary>
        private bool HasAlternativeScale()
        {
            if (this.IsDirectionalMatch)
            {
                return Math.Abs(this.alternativeSpectralMean - 1.0) > 1E-09;
            }
            return false;
        }

        /// <summary>
        /// Picks the scale: with IsDirectionalMatch and a mean of 1.3 the result is 1.3. With the
        /// flag off, or a mean of exactly 1.0, the result is scaleFactor.
        /// </summary>
        private double GetEffectiveScale()
        {
            if (!this.HasAlternativeScale())
            {
                return this.scaleFactor;
            }
            return this.alternativeSpectralMean;
        }

        /// <summary>
        /// Single source for number formatting, so every value in this file uses
        /// Lang.NumberCulture, the same culture used when importing.
        /// </summary>
        private static CultureInfo GetNumberCulture()
        {
            return Lang.NumberCulture;
        }

        public string FilePath
        {
            get
            {
                return this.filePath;
            }
            set
            {
                this.filePath = value;
            }
        }

        private readonly List<SeismicRecord> records = new List<SeismicRecord>();

        private ElleAlfaListesi alphaList = new ElleAlfaListesi();

        private readonly List<SeismicRecord> groundMotions = new List<SeismicRecord>();

        private readonly List<AnalysisResult2> records2 = new List<AnalysisResult2>();

        private double scaleFactor = 1.0;

        private double baseScale = 1.0;

        /// <summary>
        /// Starts as NaN, so code reading it must treat NaN as "not yet set".
        /// </summary>
        private double bestRatio = double.NaN;

        private List<double> historyValues = new List<double>();

        private readonly List<AnalysisResult2> pendingResults = new List<AnalysisResult2>();

        private double minDepth = 5.0;

        private double accelerationThreshold = 0.05;

        private double currentDepth = 3.0;

        private double maxDepthStep = 0.05;

        private SeismicParameters seismicModel = SeismicParameters.CreateDefaults();

        private List<double> depthValues = new List<double>();

        private List<double> velocityValues = new List<double>();

        private List<double> densityValues = new List<double>();

        /// <summary>
        /// Fifteen fixed series colors.
        /// </summary>
        private readonly Color[] seriesColors = new Color[15]
        {
            Color.RoyalBlue,
            Color.Crimson,
            Color.ForestGreen,
            Color.DarkOrange,
            Color.MediumPurple,
            Color.Teal,
            Color.DeepPink,
            Color.SaddleBrown,
            Color.OliveDrab,
            Color.SteelBlue,
            Color.DarkViolet,
            Color.Firebrick,
            Color.SeaGreen,
            Color.Goldenrod,
            Color.DodgerBlue
        };

        private string filePath = string.Empty;

        private string defaultUnit = Messages.ai();

        private readonly List<(string Ad, string Icerik)> logEntries = new List<(string, string)>();

        private int selectedIndex = -1;

        /// <summary>
        /// Ordinal keys: lookups are exact and case-sensitive.
        /// </summary>
        private readonly Dictionary<string, ProfileSection> curveCache = new Dictionary<string, ProfileSection>(StringComparer.Ordinal);

        private readonly Dictionary<string, Bitmap?> bitmapCache = new Dictionary<string, Bitmap?>(StringComparer.Ordinal);

        private readonly ChartState chartState = new ChartState();

        /// <summary>
        /// Case-insensitive keys, so names differing only in letter case share one entry.
        /// </summary>
        private readonly Dictionary<string, AnalysisResult3> resultsByKey = new Dictionary<string, AnalysisResult3>(StringComparer.OrdinalIgnoreCase);

        private readonly Dictionary<string, Bitmap?> bitmapCache2 = new Dictionary<string, Bitmap?>(StringComparer.Ordinal);

        private readonly List<CurvePairing> markers = new List<CurvePairing>();

        /// <summary>
        /// The neutral value 1.0 keeps HasAlternativeScale false and GetEffectiveScale on
        /// scaleFactor.
        /// </summary>
        private double alternativeSpectralMean = 1.0;

        private double alternativeSpectralRange = double.NaN;

        private double alternativeSpectralMax = double.NaN;

        private List<string> labels = new List<string>();

        private readonly List<AlternativeScenario> alternativeScenarios = new List<AlternativeScenario>();

        private double dampingFactor = 0.05;

        private readonly Dictionary<int, AnalysisResult4> resultsById = new Dictionary<int, AnalysisResult4>();

        private readonly Dictionary<int, ColumnInfo> columnInfoById = new Dictionary<int, ColumnInfo>();

        private readonly Dictionary<string, AnalysisResult5> groupsByName = new Dictionary<string, AnalysisResult5>(StringComparer.OrdinalIgnoreCase);

        private readonly List<double> ratios = new List<double>();

        private readonly HashSet<string> knownNames = new HashSet<string>(StringComparer.Ordinal);

        private double lowerRatio = 0.05;

        private double smallStep = 0.02;

        private double coefficient = 0.95;

        private bool autoRefresh = true;

        private double LastStepScale = 1E-05;

        private int bufferSize = 64;

        private readonly Dictionary<Panel, float> panelFontSizes = new Dictionary<Panel, float>();

        private string lastTag = string.Empty;

        private readonly List<SoilLayer3> Layers = new List<SoilLayer3>();

        /// <summary>
        /// Case-insensitive name lookup, unlike the ordinal caches above.
        /// </summary>
        private readonly Dictionary<string, SeismicRecord> entriesByName = new Dictionary<string, SeismicRecord>(StringComparer.OrdinalIgnoreCase);

        private string defaultTitle = Messages.BCv();

        private readonly Dictionary<Panel, CachedImage> panelCache = new Dictionary<Panel, CachedImage>();

        /// <summary>
        /// Sets up controls and defaults only. The handlers that AttachChangeHandlers adds are not
        /// attached yet, so the index changes made here raise no ModulDegisti.
        /// </summary>
        public MainForm()
        {
            this.InitializeComponent();
            this.AttachContextMenu();
            // Combos the designer left unselected get index 0, but only if they have items, so an
            // empty combo does not throw.
            if (this.ReportTemplateCombo.SelectedIndex < 0 && this.ReportTemplateCombo.Items.Count > 0)
            {
                this.ReportTemplateCombo.SelectedIndex = 0;
            }
            if (this.ModeCombo.SelectedIndex < 0 && this.ModeCombo.Items.Count > 0)
            {
                this.ModeCombo.SelectedIndex = 0;
            }
            // PrintColorCombo and PrintFlagCombo default to the second entry and are only set when
            // at least two items exist.
            if (this.PrintColorCombo.SelectedIndex < 0 && this.PrintColorCombo.Items.Count > 1)
            {
                this.PrintColorCombo.SelectedIndex = 1;
            }
            if (this.PrimaryModeCombo.SelectedIndex < 0 && this.PrimaryModeCombo.Items.Count > 0)
            {
                this.PrimaryModeCombo.SelectedIndex = 0;
            }
            if (this.PrintFlagCombo.SelectedIndex < 0 && this.PrintFlagCombo.Items.Count > 1)
            {
                this.PrintFlagCombo.SelectedIndex = 1;
            }
            if (this.PrintSheetAlignCombo.SelectedIndex < 0 && this.PrintSheetAlignCombo.Items.Count > 0)
            {
                this.PrintSheetAlignCombo.SelectedIndex = 0;
            }
            if (this.PrintSheetStyleCombo.SelectedIndex < 0 && this.PrintSheetStyleCombo.Items.Count > 0)
            {
                this.PrintSheetStyleCombo.SelectedIndex = 0;
            }
            if (this.PrintSheetUnitCombo.SelectedIndex < 0 && this.PrintSheetUnitCombo.Items.Count > 0)
            {
                this.PrintSheetUnitCombo.SelectedIndex = 0;
            }
            if (this.PrintSheetModeCombo.SelectedIndex < 0 && this.PrintSheetModeCombo.Items.Count > 0)
            {
                this.PrintSheetModeCombo.SelectedIndex = 0;
            }
            this.WireTextBoxEvents();
            // These assignments are unconditional. Each combo must already hold at least index+1
            // items, or setting SelectedIndex throws ArgumentOutOfRangeException during
            // construction.
            this.SoilClassCombo.SelectedIndex = 0;
            this.DirectionCombo.SelectedIndex = 0;
            this.ComponentCombo.SelectedIndex = 0;
            this.UnitCombo.SelectedIndex = 1;
            // The control value and the backing currentDepth field are set to the same 3.0 so they
            // start in agreement.
            this.CurveOffsetInput.Value = 3.00m;
            this.currentDepth = 3.0;
            this.ProfileSelectCombo.SelectedIndex = 0;
            this.SpectrumSoilCombo.SelectedIndex = 0;
            this.LayerTypeCombo.SelectedIndex = 1;
            this.ModelCombo.SelectedIndex = 2;
            this.MethodCombo.SelectedIndex = 1;
            this.ScaleCombo.SelectedIndex = 0;
            this.GraphTypeCombo.SelectedIndex = 0;
            this.ScaleMethodCombo.SelectedIndex = 0;
            this.ReportFormatCombo.SelectedIndex = 0;
            this.ReportLanguageCombo.SelectedIndex = 0;
            this.UpdateLanguageMenuChecks();
            // Stored settings replace the default model before LoadSettingsIntoControls runs, so
            // the controls show the loaded values.
            this.seismicModel = SettingsStorage.LoadSettings();
            this.LoadSettingsIntoControls();
            this.ResetDefaults();
            this.UpdateStatusStripText();
            this.ResetDefaultSelections();
            this.LoadSurveyFile();
            this.RefreshInputState();
            this.UpdateModeView();
            this.EnsureRunButton();
            this.UpdateFilterControlStates();
            this.UpdateThresholdControl(false);
            // Seven name and content pairs are added to the log in this fixed order.
            this.AppendLogEntry(Messages.BCW(), Messages.wK());
            this.AppendLogEntry(Messages.KR(), Messages.ox());
            this.AppendLogEntry(Messages.KT(), Messages.wE());
            this.AppendLogEntry(Messages.KV(), Messages.uU());
            this.AppendLogEntry(Messages.BCw(), Messages.aiB());
            this.AppendLogEntry(Messages.KX(), Messages.aXi());
            this.AppendLogEntry(Messages.kE(), Messages.rb());
            this.AppendStatus(Messages.YK());
            // Registered with Lang last, after every control has its final initial state.
            Lang.Register(this);
        }
    }
}
