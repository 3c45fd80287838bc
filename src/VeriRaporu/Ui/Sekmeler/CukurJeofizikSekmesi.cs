/*
 * Edits the project's test pits and geophysical series in linked grids: a pit list with the
 * selected pit's log layers below it, and a series list with the selected series' layers, MASW
 * levels and kirilma levels on tabs. Yukle copies the model into every grid while _yukleniyor is
 * set. After that, each cell or row-removal event reads a whole grid back into the model, redraws
 * the grids that depend on it and calls Degisti. The selected indexes, unshownSamples and the
 * static device library cache are shared by these paths. For a pit, ShowPitLayers has to run
 * before ReadPitLayers, because the read puts back the samples that the show set aside.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dialogs;
using QuadeLin.Ortak;
using Localization;
using VeriRaporu.Hesap;
using VeriRaporu.Kopru;
using VeriRaporu.Litoloji;
using VeriRaporu.Model;

namespace VeriRaporu.Ui.Sekmeler
{
    /// <summary>
    /// Araştırma çukuru ve jeofizik değerlendirme sonuçlarının klavyeden girildiği sekme.
    ///
    /// Üstteki çukur listesinden seçilen çukurun tabakaları hemen altında düzenlenir;
    /// log tabakası satırının "Numuneler" hücresi bu tabakanın derinlik aralığına
    /// düşen numuneleri listeler.
    /// Jeofizik serimi listesinden seçilen serimin tabakaları (Vp, Vs, ρ) altta
    /// düzenlenir; elastik sabitler, Vs30 ve zemin sınıfı otomatik hesaplanır.
    /// </summary>
    public partial class CukurJeofizikSekmesi : SekmeTabani
    {
        /// <summary>
        /// Compiled once and shared by all instances. NumunelerOku matches each ';'-separated entry
        /// of a layer's sample cell against it, ignoring case and culture, and takes the type
        /// token, number, top and bottom from its groups.
        /// </summary>
        private static readonly Regex inputPattern = new(UiText.LH(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        /// <summary>
        /// Seven entries. NumunelerOku looks up the upper-cased first regex group with
        /// Array.IndexOf, which uses plain string equality, so each entry has to be stored in its
        /// upper-case invariant form to be found.
        /// </summary>
        private static readonly string[] commonTokens = new[] { UiText.Lh(), UiText.LI(), UiText.FH(), UiText.Li(), UiText.LJ(), UiText.Lj(), UiText.LK() };
        /// <summary>
        /// Static, so one cached library is shared by every instance of this tab until it is reset
        /// to null.
        /// </summary>
        private static JeofizikCihazKutuphanesi? cihazKutuphanesi;

        /// <summary>
        /// The main splitter stacks the pit area above the series area. pitSplitter and
        /// lowerSplitter each split their half into a list group box on top and a detail group box
        /// below. All of these fields are assigned in InitializeComponent, which the constructor
        /// calls first.
        /// </summary>
        private SplitContainer mainSplitter = null!;
        private SplitContainer pitSplitter = null!;
        private GroupBox pitGroupBox = null!;
        private GroupBox pitLayerGroupBox = null!;
        private GroupBox seismicGroupBox = null!;
        private SplitContainer lowerSplitter = null!;
        private GroupBox seismicTabsGroupBox = null!;

        /// <summary>
        /// None of the six grids is data-bound. Code adds rows and reads cells itself, addressing
        /// each cell through a column field's Index.
        /// </summary>
        private DataGridView pitGrid = null!;
        private DataGridView pitLayerGrid = null!;
        private DataGridView seismicGrid = null!;
        private DataGridView seismicLayerGrid = null!;

        /// <summary>
        /// The on-screen column order comes from the AddRange call in InitializeComponent, not from
        /// this declaration. Cells are always addressed by the column's Index, so reordering the
        /// columns there does not break any read or write here.
        /// </summary>
        private DataGridViewTextBoxColumn pitNameColumn = null!, pitMouthDepthColumn = null!, pitDepthColumn = null!, pitLatitudeColumn = null!, pitLongitudeColumn = null!, pitDateColumn = null!, pitDrillerTypeColumn = null!, pitOperatorColumn = null!, pitAgeColumn = null!, pitWorkabilityColumn = null!, pitMirrorColumn = null!;

        private DataGridViewTextBoxColumn layerTopColumn = null!, layerBottomColumn = null!;
        /// <summary>
        /// This is the only combo column. The constructor binds its item list, and
        /// OnPitLayerDirtyChanged commits its edits as soon as a value is picked.
        /// </summary>
        private DataGridViewComboBoxColumn layerLegendColumn = null!;
        private DataGridViewTextBoxColumn layerUscsColumn = null!, layerUnitNameColumn = null!;

        /// <summary>
        /// These are read-only computed columns. Vs30 and site class belong to seismicGrid, and the
        /// others belong to seismicLayerGrid. Code writes them only while the loading flag is set,
        /// so writing them raises no re-read.
        /// </summary>
        private DataGridViewTextBoxColumn seismicVs30Column = null!, seismicSiteClassColumn = null!, poissonColumn = null!, gdColumn = null!, edColumn = null!;

        private Panel seismicToolbar = null!;
        private Label layerCountLabel = null!;
        /// <summary>
        /// Holds the target series count. UpdateSeismicSummary resets it to the current series
        /// count whenever the box is not focused, so a value typed but not yet applied with the
        /// button is lost at the next summary update.
        /// </summary>
        private NumericUpDown layerCountBox = null!;
        private Button setLayerCountButton = null!;
        private Label seismicSummaryLabel = null!;

        private DataGridViewTextBoxColumn layerColorColumn = null!, layerDescriptionColumn = null!, layerSampleColumn = null!;

        private DataGridViewTextBoxColumn seriesNameColumn = null!, seriesMethodColumn = null!, seriesDeviceColumn = null!, seriesDateColumn = null!, seriesLengthColumn = null!, seriesStartLatitudeColumn = null!, seriesStartLongitudeColumn = null!, seriesEndLatitudeColumn = null!, seriesEndLongitudeColumn = null!, seriesNoteColumn = null!;

        private DataGridViewTextBoxColumn seismicLayerDepthColumn = null!, seismicVpColumn = null!, seismicVsColumn = null!, seismicDensityColumn = null!, seismicLayerNoteColumn = null!;
        /// <summary>
        /// Filled from JeofizikParametreleri.Hesapla by FillLayerProperties. The user never edits
        /// them.
        /// </summary>
        private DataGridViewTextBoxColumn vpVsColumn = null!, densityVpColumn = null!, densityVsColumn = null!, kColumn = null!, liquefactionColumn = null!, quColumn = null!, settlementColumn = null!, qeColumn = null!, subgradeColumn = null!;

        /// <summary>
        /// The three tabs hold the layer grid, the MASW level grid and the kirilma level grid of
        /// the selected series. OnApplyLayersClick switches back to layerTab after it rebuilds the
        /// layers.
        /// </summary>
        private TabControl seismicTabControl = null!;
        private TabPage layerTab = null!;
        private TabPage maswTab = null!;
        private TabPage kirilmaTab = null!;
        private DataGridView maswGrid = null!;
        private DataGridViewTextBoxColumn maswDepthColumn = null!, maswSpeedColumn = null!;
        private DataGridView kirilmaGrid = null!;
        private DataGridViewTextBoxColumn kirilmaDepthColumn = null!, kirilmaSpeedColumn = null!;

        /// <summary>
        /// The device row of the series toolbar: a drop-down of library devices, a button that
        /// opens the library dialog, and a button that rebuilds layers from MASW levels.
        /// </summary>
        private Label deviceLabel = null!;
        private ComboBox deviceComboBox = null!;
        private Button deviceLibraryButton = null!;
        private Button applyLayersButton = null!;

        /// <summary>
        /// A position in _durum.Proje.Cukurlar, not a grid row index. Blank grid rows are not read
        /// into the list, so the two can differ. A value of -1 means no pit is selected.
        /// </summary>
        private int selectedPitIndex = -1;

        /// <summary>Samples of the shown pit that fall in none of its shown layers.</summary>
        private List<Numune> unshownSamples = new List<Numune>();

        /// <summary>
        /// A position in _durum.Proje.Jeofizik, with -1 for none. Like the pit index, it can differ
        /// from the grid row index because blank rows are skipped on read.
        /// </summary>
        private int selectedSeismicIndex = -1;

        public CukurJeofizikSekmesi()
        {
            // This must run first, because every later line uses the controls and columns that
            // InitializeComponent creates.
            InitializeComponent();
            // Rows are added and read by code through column indexes, so the grids must not
            // generate columns of their own.
            pitGrid.AutoGenerateColumns = false;
            pitLayerGrid.AutoGenerateColumns = false;
            seismicGrid.AutoGenerateColumns = false;
            seismicLayerGrid.AutoGenerateColumns = false;
            maswGrid.AutoGenerateColumns = false;
            kirilmaGrid.AutoGenerateColumns = false;
            // The legend data source is set after InitializeComponent has created the column.
            List<LejantOgesi> lejant = LejantOgesi.Liste();
            // Values written into this column's cells must equal the ValueMember of some item in
            // this list. Otherwise the grid raises DataError when it paints the cell.
            layerLegendColumn.DataSource = lejant;
            layerLegendColumn.DisplayMember = UiText.jN();
            layerLegendColumn.ValueMember = UiText.jn();

            // Each grid's shortcuts run their read method through RunEdit, so a snapshot is taken
            // first.
            GridYardim.KisayollariBagla(pitGrid, new Action(EditPitGrid));
            GridYardim.KisayollariBagla(pitLayerGrid, new Action(EditPitLayers));
            GridYardim.KisayollariBagla(seismicGrid, new Action(EditSeismicGrid));
            GridYardim.KisayollariBagla(seismicLayerGrid, new Action(EditSeismicLayers));
            GridYardim.KisayollariBagla(maswGrid, new Action(EditMaswLevels));
            GridYardim.KisayollariBagla(kirilmaGrid, new Action(EditKirilmaLevels));

            // The names passed here are the same accessors assigned as Name to the numeric columns
            // in InitializeComponent: jO and jo for the MASW grid, jP and jp for kirilma, jQ, jq
            // and jR for pits, and so on. Renaming a column therefore needs the matching call
            // changed too.
            GridYardim.SayiHucreleriniRenklendir(maswGrid, UiText.jO(), UiText.jo());
            GridYardim.SayiHucreleriniRenklendir(kirilmaGrid, UiText.jP(), UiText.jp());
            GridYardim.SayiHucreleriniRenklendir(pitGrid, UiText.jQ(), UiText.jq(), UiText.jR());
            GridYardim.SayiHucreleriniRenklendir(pitLayerGrid, UiText.jr(), UiText.jS());
            GridYardim.SayiHucreleriniRenklendir(seismicGrid, UiText.js());
            GridYardim.SayiHucreleriniRenklendir(seismicLayerGrid, UiText.jT(), UiText.jt(), UiText.jU(), UiText.ju());
        }

        /// <summary>
        /// Returns the model object at selectedPitIndex, so it follows the project list, not the
        /// grid. It is null when no project is loaded.
        /// </summary>
        private ArastirmaCukuru? SelectedPit
        {
            get
            {
                // The index can go stale when the list shrinks, so it is checked against the
                // current count on every read.
                if (_durum != null && selectedPitIndex >= 0 && selectedPitIndex < _durum.Proje.Cukurlar.Count)
                {
                    return _durum.Proje.Cukurlar[selectedPitIndex];
                }
                return null;
            }
        }

        /// <summary>
        /// Uses the same bounds check as SelectedPit, against the series list.
        /// </summary>
        private JeofizikSerimi? SelectedSeismicSeries
        {
            get
            {
                if (_durum != null && selectedSeismicIndex >= 0 && selectedSeismicIndex < _durum.Proje.Jeofizik.Count)
                {
                    return _durum.Proje.Jeofizik[selectedSeismicIndex];
                }
                return null;
            }
        }

        /// <summary>
        /// Rebuilds both list grids from the project, then the detail grids for the first pit and
        /// the first series, and then the summary and device combo.
        /// </summary>
        public override void Yukle()
        {
            if (_durum == null)
            {
                return;
            }
            // The loading flag makes every grid handler return early while cells are filled from
            // code.
            _yukleniyor = true;
            try
            {
                // Rows.Clear raises RowsRemoved on every grid it empties. The loading flag keeps
                // those handlers from reading the half-empty grid back into the project, which
                // would wipe the pit and series lists.
                pitGrid.Rows.Clear();
                // Each pit gets one row. The row Tag set below is what the later reads and the
                // selection handlers use to find the model object again.
                foreach (ArastirmaCukuru cukur in _durum.Proje.Cukurlar)
                {
                    int satir = pitGrid.Rows.Add();
                    DataGridViewRow satirNesnesi = pitGrid.Rows[satir];
                    satirNesnesi.Tag = cukur;
                    satirNesnesi.Cells[pitNameColumn.Index].Value = cukur.Ad;
                    satirNesnesi.Cells[pitMouthDepthColumn.Index].Value = GridYardim.FormatNumber(cukur.AgizKotuM, UiText.bn());
                    satirNesnesi.Cells[pitDepthColumn.Index].Value = GridYardim.FormatNumber(cukur.DerinlikM, UiText.bn());
                    satirNesnesi.Cells[pitLatitudeColumn.Index].Value = cukur.Enlem;
                    satirNesnesi.Cells[pitLongitudeColumn.Index].Value = cukur.Boylam;
                    satirNesnesi.Cells[pitDateColumn.Index].Value = cukur.Tarih;
                    satirNesnesi.Cells[pitDrillerTypeColumn.Index].Value = cukur.KaziciTipi;
                    satirNesnesi.Cells[pitOperatorColumn.Index].Value = cukur.Operator;
                    // GarnerexM is the only nullable numeric pit field shown here, so it is
                    // written with YazOpt. ReadPitGrid stores its parse result without a default.
                    satirNesnesi.Cells[pitAgeColumn.Index].Value = GridYardim.YazOpt(cukur.GarnerexM, UiText.bn());
                    satirNesnesi.Cells[pitWorkabilityColumn.Index].Value = cukur.Kazilabilirlik;
                    satirNesnesi.Cells[pitMirrorColumn.Index].Value = cukur.AynaGozlemi;
                }

                // Series rows are filled the same way, one tagged row per series. Their Vs30 and
                // site class cells stay empty until UpdateSeismicSummary runs further down.
                seismicGrid.Rows.Clear();
                foreach (JeofizikSerimi serim in _durum.Proje.Jeofizik)
                {
                    int satir = seismicGrid.Rows.Add();
                    DataGridViewRow satirNesnesi = seismicGrid.Rows[satir];
                    satirNesnesi.Tag = serim;
                    satirNesnesi.Cells[seriesNameColumn.Index].Value = serim.Ad;
                    satirNesnesi.Cells[seriesMethodColumn.Index].Value = serim.Yontem;
                    satirNesnesi.Cells[seriesDeviceColumn.Index].Value = serim.Cihaz;
                    satirNesnesi.Cells[seriesDateColumn.Index].Value = serim.Tarih;
                    // A length of zero or less is shown as blank.
                    satirNesnesi.Cells[seriesLengthColumn.Index].Value = serim.SerimBoyuM > 0 ? GridYardim.FormatNumber(serim.SerimBoyuM, UiText.iR()) : UiText.be();
                    satirNesnesi.Cells[seriesStartLatitudeColumn.Index].Value = serim.BasEnlem;
                    satirNesnesi.Cells[seriesStartLongitudeColumn.Index].Value = serim.BasBoylam;
                    satirNesnesi.Cells[seriesEndLatitudeColumn.Index].Value = serim.SonEnlem;
                    satirNesnesi.Cells[seriesEndLongitudeColumn.Index].Value = serim.SonBoylam;
                    satirNesnesi.Cells[seriesNoteColumn.Index].Value = serim.Aciklama;
                }

                // Reloading always resets the selection to the first pit and the first series, or
                // to none when a list is empty.
                selectedPitIndex = _durum.Proje.Cukurlar.Count > 0 ? 0 : -1;
                selectedSeismicIndex = _durum.Proje.Jeofizik.Count > 0 ? 0 : -1;
                // ShowPitLayers and ShowSeismicLayers both read the selected indexes set just
                // above, so these calls must come after those assignments.
                ShowPitLayers();
                ShowSeismicLayers();
                // The summary writes into the tagged series rows, so it can only run after the
                // loop above has created them.
                UpdateSeismicSummary();
                // Refilling the device combo here means every reload also brings the device choice
                // in line with the project's current equipment.
                FillDeviceCombo();
            }
            finally
            {
                _yukleniyor = false;
            }
        }

        /// <summary>
        /// Çukurun numunelerinden üst derinliği tabakanın aralığına düşenleri tek metinde birleştirir.
        /// </summary>
        private static string BuildLayerSampleText(ArastirmaCukuru cukur, LogTabakasi tabaka)
        {
            // A sample belongs to the layer its top falls in, on a half-open interval with a 1e-6
            // tolerance. For a layer 0.0–1.5 and sample tops 0.0, 1.2 and 1.5, the first two are
            // listed here. The 1.5 sample goes to the layer that starts at 1.5.
            IEnumerable<string> etiketler = cukur.Numuneler
                .Where(numune => numune.UstM >= tabaka.UstM - 1e-06 && numune.UstM < tabaka.AltM - 1e-06)
                .Select(numune => numune.TurKisaltma + UiText.ON() + numune.No.ToString() + UiText.bE()
                    + numune.UstM.ToString(UiText.rH(), CultureInfo.GetCultureInfo(UiText.bJ())) + UiText.ON()
                    + numune.AltM.ToString(UiText.rH(), CultureInfo.GetCultureInfo(UiText.bJ())));
            // Each entry is built from the sample's type abbreviation, number, top and bottom. It
            // uses a fixed culture, so the text does not depend on the user's locale. NumunelerOku
            // splits a cell only on ';', so this separator must put a ';' between entries for
            // ReadPitLayers to get every sample back.
            return string.Join(UiText.jV(), etiketler);
        }

        private void ShowPitLayers()
        {
            // The flag is saved and restored rather than set back to false, because Yukle calls
            // this while already loading. Resetting it here would let handlers fire during the
            // rest of Yukle.
            bool eskiYukleniyor = _yukleniyor;
            _yukleniyor = true;
            try
            {
                // The grid is cleared before the pit is looked up, so it is left empty when no pit
                // is selected.
                pitLayerGrid.Rows.Clear();
                ArastirmaCukuru? cukur = SelectedPit;
                // Uses the same half-open test as BuildLayerSampleText. With layers 0–1.5 and 2–3,
                // a sample with top 1.7 falls in neither. It is kept here rather than in any cell,
                // and ReadPitLayers adds it back unchanged.
                unshownSamples = cukur == null ? new List<Numune>() : cukur.Numuneler
                    .Where(numune => !cukur.Tabakalar.Any(tabaka => numune.UstM >= tabaka.UstM - 1e-06 && numune.UstM < tabaka.AltM - 1e-06))
                    .ToList();
                // With no pit selected, the layer panel is disabled and shows only the base title.
                // Otherwise the pit's name is appended after a separator.
                pitLayerGroupBox.Enabled = cukur != null;
                pitLayerGroupBox.Text = cukur == null
                    ? QuadeLin.Ortak.OrtakDil.Metin(UiText.jv())
                    : QuadeLin.Ortak.OrtakDil.Metin(UiText.jv()) + UiText.Dh() + cukur.Ad;
                if (cukur == null)
                {
                    return;
                }
                // Layers are shown ordered by top depth. ReadPitLayers sorts the same way, so the
                // row order the user types in does not matter.
                foreach (LogTabakasi tabaka in cukur.Tabakalar.OrderBy(t => t.UstM))
                {
                    int satir = pitLayerGrid.Rows.Add();
                    DataGridViewRow satirNesnesi = pitLayerGrid.Rows[satir];
                    satirNesnesi.Cells[layerTopColumn.Index].Value = GridYardim.FormatNumber(tabaka.UstM, UiText.bn());
                    satirNesnesi.Cells[layerBottomColumn.Index].Value = GridYardim.FormatNumber(tabaka.AltM, UiText.bn());
                    // A combo cell whose value is not in its data source raises DataError. Unknown
                    // legend ids are therefore shown as empty.
                    satirNesnesi.Cells[layerLegendColumn.Index].Value = Ek6Lejant.Bul(tabaka.LejantId) == null ? UiText.be() : tabaka.LejantId;
                    satirNesnesi.Cells[layerUscsColumn.Index].Value = tabaka.Uscs;
                    satirNesnesi.Cells[layerColorColumn.Index].Value = tabaka.Renk;
                    satirNesnesi.Cells[layerDescriptionColumn.Index].Value = tabaka.Tanim;
                    satirNesnesi.Cells[layerUnitNameColumn.Index].Value = tabaka.KullaniciBirimAdi;
                    // Written per layer, so each sample appears only in the cell of the layer
                    // whose half-open range holds its top.
                    satirNesnesi.Cells[layerSampleColumn.Index].Value = BuildLayerSampleText(cukur, tabaka);
                }
            }
            finally
            {
                _yukleniyor = eskiYukleniyor;
            }
        }

        private void ShowSeismicLayers()
        {
            bool eskiYukleniyor = _yukleniyor;
            _yukleniyor = true;
            try
            {
                // The MASW and kirilma grids are cleared here too. With no series selected, all
                // three tabs show nothing.
                seismicLayerGrid.Rows.Clear();
                maswGrid.Rows.Clear();
                kirilmaGrid.Rows.Clear();
                JeofizikSerimi? serim = SelectedSeismicSeries;
                // The whole tab area is disabled when there is no series, so no edits can be typed
                // into it.
                seismicTabsGroupBox.Enabled = serim != null;
                if (serim == null)
                {
                    return;
                }
                // Rows follow serim.Tabakalar order without sorting. FillVelocityColumns pairs
                // rows with computed layers by this position.
                foreach (JeofizikTabaka tabaka in serim.Tabakalar)
                {
                    int satir = seismicLayerGrid.Rows.Add();
                    DataGridViewRow satirNesnesi = seismicLayerGrid.Rows[satir];
                    // Zero or negative values are shown as blank, not as 0.
                    satirNesnesi.Cells[seismicLayerDepthColumn.Index].Value = tabaka.KalinlikM > 0 ? GridYardim.FormatNumber(tabaka.KalinlikM, UiText.bn()) : UiText.be();
                    satirNesnesi.Cells[seismicVpColumn.Index].Value = tabaka.VpMs > 0 ? GridYardim.FormatNumber(tabaka.VpMs, UiText.Gu()) : UiText.be();
                    satirNesnesi.Cells[seismicVsColumn.Index].Value = tabaka.VsMs > 0 ? GridYardim.FormatNumber(tabaka.VsMs, UiText.Gu()) : UiText.be();
                    satirNesnesi.Cells[seismicDensityColumn.Index].Value = tabaka.YogunlukTm3 > 0 ? GridYardim.FormatNumber(tabaka.YogunlukTm3, UiText.bn()) : UiText.be();
                    satirNesnesi.Cells[seismicLayerNoteColumn.Index].Value = tabaka.Aciklama;
                }
                // This runs after the rows exist, because it writes into them. The flag is still
                // set here, so these writes start no reads.
                FillVelocityColumns();
                // FillLevelGrid clears its grid again and writes one row per level, non-positive
                // values shown blank.
                FillLevelGrid(maswGrid, serim.MaswSeviyeleri, maswDepthColumn.Index, maswSpeedColumn.Index);
                FillLevelGrid(kirilmaGrid, serim.KirilmaSeviyeleri, kirilmaDepthColumn.Index, kirilmaSpeedColumn.Index);
            }
            finally
            {
                _yukleniyor = eskiYukleniyor;
            }
        }

        private void ReadPitGrid()
        {
            if (_durum == null)
            {
                return;
            }
            // Kept as a reference and refilled in place with Clear and AddRange, so the project
            // keeps the same list object.
            List<ArastirmaCukuru> cukurlar = _durum.Proje.Cukurlar;
            List<ArastirmaCukuru> okunan = new List<ArastirmaCukuru>();
            foreach (DataGridViewRow satir in pitGrid.Rows)
            {
                if (satir.IsNewRow)
                {
                    continue;
                }
                string ad = GridYardim.Metin(satir.Cells[pitNameColumn.Index].Value);
                double? derinlik = GridYardim.ParseNumber(satir.Cells[pitDepthColumn.Index].Value);
                // A row with neither a name nor a depth is left out of the project but stays in
                // the grid.
                if (ad.Length == 0 && !derinlik.HasValue)
                {
                    continue;
                }
                // The row's Tag keeps the same model object across reads, so layers and samples
                // attached to a pit survive edits to its row. Only a row with no Tag gets a new
                // object.
                ArastirmaCukuru cukur = satir.Tag as ArastirmaCukuru ?? new ArastirmaCukuru();
                satir.Tag = cukur;
                cukur.Ad = ad;
                // A blank or unparsable mouth level is stored as 0, and so is a missing depth when
                // the row is kept because it has a name.
                cukur.AgizKotuM = GridYardim.ParseNumber(satir.Cells[pitMouthDepthColumn.Index].Value).GetValueOrDefault();
                cukur.DerinlikM = derinlik.GetValueOrDefault();
                cukur.Enlem = GridYardim.Metin(satir.Cells[pitLatitudeColumn.Index].Value);
                cukur.Boylam = GridYardim.Metin(satir.Cells[pitLongitudeColumn.Index].Value);
                cukur.Tarih = GridYardim.Metin(satir.Cells[pitDateColumn.Index].Value);
                cukur.KaziciTipi = GridYardim.Metin(satir.Cells[pitDrillerTypeColumn.Index].Value);
                cukur.Operator = GridYardim.Metin(satir.Cells[pitOperatorColumn.Index].Value);
                // Stored as parsed, so a blank cell leaves the value null instead of 0.
                cukur.GarnerexM = GridYardim.ParseNumber(satir.Cells[pitAgeColumn.Index].Value);
                cukur.Kazilabilirlik = GridYardim.Metin(satir.Cells[pitWorkabilityColumn.Index].Value);
                cukur.AynaGozlemi = GridYardim.Metin(satir.Cells[pitMirrorColumn.Index].Value);
                okunan.Add(cukur);
            }
            // The list is rebuilt in grid order, so deleting or reordering rows is reflected
            // directly in the project.
            cukurlar.Clear();
            cukurlar.AddRange(okunan);
            // Runs after the list holds exactly the kept rows in grid order.
            _durum.Proje.AdlariTamamla();
            // Keeps the selection inside the shorter list. An empty list gives -1, which
            // SelectedPit treats as no pit.
            if (selectedPitIndex >= cukurlar.Count)
            {
                // For example, with the third pit selected and only two rows kept, the index
                // becomes 1.
                selectedPitIndex = cukurlar.Count - 1;
            }
        }

        private void ReadPitLayers()
        {
            // Works on the pit SelectedPit gives now, while unshownSamples and the grid rows come
            // from the last ShowPitLayers. Both have to refer to the same pit.
            ArastirmaCukuru? cukur = SelectedPit;
            if (cukur == null)
            {
                return;
            }
            // Samples inside a layer live as text in that layer's sample column. Every read clears
            // them and rebuilds them from that text, row by row. Samples that fell in no layer when
            // the layers were shown are in no row's text, so they are kept as they are.
            cukur.Tabakalar.Clear();
            cukur.Numuneler.Clear();
            cukur.Numuneler.AddRange(unshownSamples);
            foreach (DataGridViewRow satir in pitLayerGrid.Rows)
            {
                if (satir.IsNewRow)
                {
                    continue;
                }
                double? ust = GridYardim.ParseNumber(satir.Cells[layerTopColumn.Index].Value);
                double? alt = GridYardim.ParseNumber(satir.Cells[layerBottomColumn.Index].Value);
                string tanim = GridYardim.Metin(satir.Cells[layerDescriptionColumn.Index].Value);
                // A row is kept when it has a top, a bottom or a description. A row with only a
                // legend, USCS or colour is dropped.
                if (!ust.HasValue && !alt.HasValue && tanim.Length == 0)
                {
                    continue;
                }
                // A missing top or bottom is stored as 0. TanimElle is true only when the
                // description cell is non-empty.
                cukur.Tabakalar.Add(new LogTabakasi
                {
                    UstM = ust.GetValueOrDefault(),
                    AltM = alt.GetValueOrDefault(),
                    LejantId = GridYardim.Metin(satir.Cells[layerLegendColumn.Index].Value),
                    Uscs = GridYardim.Metin(satir.Cells[layerUscsColumn.Index].Value),
                    Renk = GridYardim.Metin(satir.Cells[layerColorColumn.Index].Value),
                    KullaniciBirimAdi = GridYardim.Metin(satir.Cells[layerUnitNameColumn.Index].Value),
                    Tanim = tanim,
                    TanimElle = tanim.Length > 0
                });
                // Entries in this text that NumunelerOku cannot match, or whose type or depths do
                // not parse, are not re-added. Editing a sample entry into an invalid form
                // therefore removes that sample from the pit on this read.
                cukur.Numuneler.AddRange(NumunelerOku(GridYardim.Metin(satir.Cells[layerSampleColumn.Index].Value)));
            }
            // Sorting by top keeps the stored layer order independent of the grid row order.
            cukur.Tabakalar.Sort((ilk, ikinci) => ilk.UstM.CompareTo(ikinci.UstM));
            // Called once after all rows are read, so it receives the complete sample list: the
            // set-aside samples plus every reparsed entry.
            VeriRaporuProjeDosyasi.NumaralariTamamla(cukur.Numuneler);
        }

        private void ReadSeismicGrid()
        {
            if (_durum == null)
            {
                return;
            }
            List<JeofizikSerimi> serimler = _durum.Proje.Jeofizik;
            List<JeofizikSerimi> okunan = new List<JeofizikSerimi>();
            foreach (DataGridViewRow satir in seismicGrid.Rows)
            {
                if (satir.IsNewRow)
                {
                    continue;
                }
                string ad = GridYardim.Metin(satir.Cells[seriesNameColumn.Index].Value);
                string yontem = GridYardim.Metin(satir.Cells[seriesMethodColumn.Index].Value);
                // A series row is kept when it has a name or a method. An unnamed one is named
                // from its position among the rows kept so far.
                if (ad.Length == 0 && yontem.Length == 0)
                {
                    continue;
                }
                // Reusing the Tag's object keeps a series' layers and levels through edits to its
                // row. Only an untagged row gets a fresh series.
                JeofizikSerimi serim = satir.Tag as JeofizikSerimi ?? new JeofizikSerimi();
                satir.Tag = serim;
                // With two rows already kept, an unnamed third row gets the prefix followed by 3.
                // The name is written to the model only. The cell stays blank until the grid is
                // reloaded.
                serim.Ad = ad.Length > 0 ? ad : UiText.jW() + (okunan.Count + 1);
                serim.Yontem = yontem;
                serim.Cihaz = GridYardim.Metin(satir.Cells[seriesDeviceColumn.Index].Value);
                serim.Tarih = GridYardim.Metin(satir.Cells[seriesDateColumn.Index].Value);
                // A blank length is stored as 0, which Yukle shows as blank again.
                serim.SerimBoyuM = GridYardim.ParseNumber(satir.Cells[seriesLengthColumn.Index].Value).GetValueOrDefault();
                serim.BasEnlem = GridYardim.Metin(satir.Cells[seriesStartLatitudeColumn.Index].Value);
                serim.BasBoylam = GridYardim.Metin(satir.Cells[seriesStartLongitudeColumn.Index].Value);
                serim.SonEnlem = GridYardim.Metin(satir.Cells[seriesEndLatitudeColumn.Index].Value);
                serim.SonBoylam = GridYardim.Metin(satir.Cells[seriesEndLongitudeColumn.Index].Value);
                serim.Aciklama = GridYardim.Metin(satir.Cells[seriesNoteColumn.Index].Value);
                okunan.Add(serim);
            }
            // Refilled in place, as with pits, so the project's series list object stays the same.
            serimler.Clear();
            serimler.AddRange(okunan);
            // Same clamp as for pits: an empty list gives -1.
            if (selectedSeismicIndex >= serimler.Count)
            {
                selectedSeismicIndex = serimler.Count - 1;
            }
        }

        private void ReadSeismicLayers()
        {
            JeofizikSerimi? serim = SelectedSeismicSeries;
            if (serim == null)
            {
                return;
            }
            // The list is rebuilt in grid row order on every read.
            serim.Tabakalar.Clear();
            foreach (DataGridViewRow satir in seismicLayerGrid.Rows)
            {
                if (satir.IsNewRow)
                {
                    continue;
                }
                double? kalinlik = GridYardim.ParseNumber(satir.Cells[seismicLayerDepthColumn.Index].Value);
                double? vs = GridYardim.ParseNumber(satir.Cells[seismicVsColumn.Index].Value);
                // A seismic layer row needs a thickness or a Vs. A row holding only Vp or density
                // is dropped, and FillVelocityColumns skips it the same way.
                if (!kalinlik.HasValue && !vs.HasValue)
                {
                    continue;
                }
                // A blank Vp or density is stored as 0, which ShowSeismicLayers shows as blank
                // again. To the user, 0 and blank are the same.
                serim.Tabakalar.Add(new JeofizikTabaka
                {
                    KalinlikM = kalinlik.GetValueOrDefault(),
                    VpMs = GridYardim.ParseNumber(satir.Cells[seismicVpColumn.Index].Value).GetValueOrDefault(),
                    VsMs = vs.GetValueOrDefault(),
                    YogunlukTm3 = GridYardim.ParseNumber(satir.Cells[seismicDensityColumn.Index].Value).GetValueOrDefault(),
                    Aciklama = GridYardim.Metin(satir.Cells[seismicLayerNoteColumn.Index].Value)
                });
            }
        }

        /// <summary>
        /// Seçili serimin hesaplanan katman parametrelerini, dolu tabaka satırlarının salt okunur sütunlarına yazar.
        /// </summary>
        private void FillVelocityColumns()
        {
            JeofizikSerimi? serim = SelectedSeismicSeries;
            if (serim == null)
            {
                return;
            }
            // Computed from the model, not from the grid. After a grid edit, ReadSeismicLayers has
            // to run first, and OnSeismicLayerCellChanged keeps that order.
            IReadOnlyList<JeofizikKatman> katmanlar = JeofizikParametreleri.Hesapla(serim).Katmanlar;
            int katmanSirasi = 0;
            foreach (DataGridViewRow satir in seismicLayerGrid.Rows)
            {
                if (satir.IsNewRow)
                {
                    continue;
                }
                if (!GridYardim.ParseNumber(satir.Cells[seismicLayerDepthColumn.Index].Value).HasValue
                    && !GridYardim.ParseNumber(satir.Cells[seismicVsColumn.Index].Value).HasValue)
                {
                    continue;
                }
                if (katmanSirasi < katmanlar.Count)
                {
                    // Computed layers are paired with grid rows by position. Rows are skipped by
                    // the same rule as in ReadSeismicLayers, so the n-th non-empty row meets the
                    // n-th layer. Rows past the computed count keep their old cell values.
                    FillLayerProperties(satir, katmanlar[katmanSirasi++]);
                }
            }
        }

        private void FillLayerProperties(DataGridViewRow satir, JeofizikKatman katman)
        {
            // Every optional value goes through FormatOptional, so a value the calculation leaves
            // null shows the placeholder text instead of a number.
            satir.Cells[vpVsColumn.Index].Value = FormatOptional(katman.VpVs, UiText.bn());
            satir.Cells[densityVpColumn.Index].Value = FormatOptional(katman.YogunlukVp, UiText.bn());
            satir.Cells[densityVsColumn.Index].Value = FormatOptional(katman.YogunlukVs, UiText.bn());
            satir.Cells[poissonColumn.Index].Value = FormatOptional(katman.Poisson, UiText.bn());
            satir.Cells[gdColumn.Index].Value = FormatOptional(katman.GdKgCm2, UiText.bn());
            satir.Cells[edColumn.Index].Value = FormatOptional(katman.EdKgCm2, UiText.bn());
            satir.Cells[kColumn.Index].Value = FormatOptional(katman.KKgCm2, UiText.bn());
            // An empty liquefaction text gets the same placeholder as a null number.
            satir.Cells[liquefactionColumn.Index].Value = katman.Sokulebilirlik.Length > 0 ? katman.Sokulebilirlik : UiText.DI();
            satir.Cells[quColumn.Index].Value = FormatOptional(katman.QuKgCm2, UiText.bn());
            // Settlement is the one value formatted with jw rather than bn.
            satir.Cells[settlementColumn.Index].Value = FormatOptional(katman.OturmaM, UiText.jw());
            satir.Cells[qeColumn.Index].Value = FormatOptional(katman.QeKgCm2, UiText.bn());
            satir.Cells[subgradeColumn.Index].Value = FormatOptional(katman.YatakKatsayisiTm3, UiText.bn());
        }

        private void FillLevelGrid(DataGridView tablo, List<JeofizikSeviye> seviyeler, int kalinlikSutunu, int hizSutunu)
        {
            // This method sets no loading flag of its own. Its only callers are in
            // ShowSeismicLayers, which holds the flag while these rows are added.
            tablo.Rows.Clear();
            foreach (JeofizikSeviye seviye in seviyeler)
            {
                int satir = tablo.Rows.Add();
                DataGridViewRow satirNesnesi = tablo.Rows[satir];
                // Non-positive values show as blank. ReadLevelGrid stores a blank as 0, so such
                // values round-trip unchanged.
                satirNesnesi.Cells[kalinlikSutunu].Value = seviye.KalinlikM > 0 ? GridYardim.FormatNumber(seviye.KalinlikM, UiText.bn()) : UiText.be();
                satirNesnesi.Cells[hizSutunu].Value = seviye.HizMs > 0 ? GridYardim.FormatNumber(seviye.HizMs, UiText.Gu()) : UiText.be();
            }
        }

        private static void ReadLevelGrid(DataGridView tablo, List<JeofizikSeviye> seviyeler, int kalinlikSutunu, int hizSutunu)
        {
            // Static and given the target list, so the same code serves both level grids. The list
            // is emptied and refilled in place, keeping row order.
            seviyeler.Clear();
            foreach (DataGridViewRow satir in tablo.Rows)
            {
                if (satir.IsNewRow)
                {
                    continue;
                }
                double? kalinlik = GridYardim.ParseNumber(satir.Cells[kalinlikSutunu].Value);
                double? hiz = GridYardim.ParseNumber(satir.Cells[hizSutunu].Value);
                // A level row is kept when either its thickness or its speed parses. The missing
                // one is stored as 0.
                if (kalinlik.HasValue || hiz.HasValue)
                {
                    seviyeler.Add(new JeofizikSeviye { KalinlikM = kalinlik.GetValueOrDefault(), HizMs = hiz.GetValueOrDefault() });
                }
            }
        }

        /// <summary>
        /// Both level lists are written on every change, whichever grid raised it.
        /// </summary>
        private void SaveSeismicLevels()
        {
            JeofizikSerimi? serim = SelectedSeismicSeries;
            if (serim == null)
            {
                return;
            }
            // Both grids are read whichever one changed, so the two level lists always match what
            // is on screen for the selected series.
            ReadLevelGrid(maswGrid, serim.MaswSeviyeleri, maswDepthColumn.Index, maswSpeedColumn.Index);
            ReadLevelGrid(kirilmaGrid, serim.KirilmaSeviyeleri, kirilmaDepthColumn.Index, kirilmaSpeedColumn.Index);
        }

        private void OnMaswCellChanged(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for header cells. Only data cells should trigger a save.
            if (_yukleniyor || e.RowIndex < 0)
            {
                return;
            }
            // Stores the levels straight into the selected series and reports the change. The
            // series is found again through SaveSeismicLevels.
            SaveSeismicLevels();
            Degisti();
        }

        private void OnMaswRowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (_yukleniyor)
            {
                return;
            }
            // Deleting a row re-reads the whole grid, so the level list loses that row as well.
            SaveSeismicLevels();
            Degisti();
        }

        private void OnKirilmaCellChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_yukleniyor || e.RowIndex < 0)
            {
                return;
            }
            // Same path as the MASW grid. The cell change is stored through SaveSeismicLevels for
            // both lists.
            SaveSeismicLevels();
            Degisti();
        }

        private void OnKirilmaRowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (_yukleniyor)
            {
                return;
            }
            // Row removal in the kirilma grid also rewrites both level lists.
            SaveSeismicLevels();
            Degisti();
        }

        /// <summary>
        /// MASW seviyelerinden serimin tabakalarını yeniden kurar; var olan tabakaların
        /// yoğunluk ve açıklamaları sıra ile korunur.
        /// </summary>
        private void OnApplyLayersClick(object sender, EventArgs e)
        {
            if (_durum == null)
            {
                return;
            }
            JeofizikSerimi? serim = SelectedSeismicSeries;
            if (serim == null)
            {
                return;
            }
            // Stores the current content of both level grids first, so the count below and
            // SeviyelerdenTabakalar see what is on screen.
            SaveSeismicLevels();
            // At least one MASW level with positive speed is needed to build layers. Levels with
            // speed 0 alone give nothing to apply.
            if (serim.MaswSeviyeleri.Count(s => s.HizMs > 0) == 0)
            {
                MessageHelper.ShowMessage(this, QuadeLin.Ortak.OrtakDil.Metin(UiText.jX()), UiText.DW(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Confirmation is asked only when there are existing layers to replace.
            if (serim.Tabakalar.Count > 0 && MessageHelper.ShowMessage(this, QuadeLin.Ortak.OrtakDil.K(UiText.jx(), serim.Ad, serim.Tabakalar.Count), UiText.DW(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            // The snapshot is taken only after both early exits and the confirmation, so a
            // cancelled or empty apply leaves no snapshot.
            _durum.AnlikGoruntuAl();
            // The new layer list is built before the old list is cleared, so the old densities and
            // notes are still there for the copy below.
            List<JeofizikTabaka> yeniTabakalar = JeofizikParametreleri.SeviyelerdenTabakalar(serim);
            // Density and note are carried over by position only. With 3 old layers and 5 new
            // ones, new layers 1–3 take the old values and layers 4–5 keep what
            // SeviyelerdenTabakalar produced.
            for (int i = 0; i < yeniTabakalar.Count && i < serim.Tabakalar.Count; i++)
            {
                yeniTabakalar[i].YogunlukTm3 = serim.Tabakalar[i].YogunlukTm3;
                yeniTabakalar[i].Aciklama = serim.Tabakalar[i].Aciklama;
            }
            serim.Tabakalar.Clear();
            serim.Tabakalar.AddRange(yeniTabakalar);
            // ShowSeismicLayers restores the flag itself, but UpdateSeismicSummary does not. The
            // explicit flag keeps the summary's cell writes from triggering OnSeismicCellChanged.
            _yukleniyor = true;
            try
            {
                ShowSeismicLayers();
                UpdateSeismicSummary();
            }
            finally
            {
                _yukleniyor = false;
            }
            // The layer tab is brought forward so the rebuilt layers are visible after applying
            // from the MASW tab.
            seismicTabControl.SelectedTab = layerTab;
            // Reported once, after the model and the grids are both updated.
            Degisti();
        }

        private static JeofizikCihazKutuphanesi LoadDeviceLibrary()
        {
            // Loads on first use, and after that returns the cached instance. OnDeviceLibraryClick
            // replaces or clears this cache.
            if (cihazKutuphanesi == null)
            {
                // The lazy load discards any error text. Only OnDeviceLibraryClick reports it.
                cihazKutuphanesi = JeofizikCihazKutuphanesi.Yukle(null, out _);
            }
            return cihazKutuphanesi;
        }

        /// <summary>
        /// Cihaz seçim kutusunu kütüphanedeki kayıtlarla doldurur ve projedeki cihazı kimliğine göre seçer;
        /// kütüphanede bulunmayan proje cihazı listenin sonuna ayrıca eklenir.
        /// </summary>
        private void FillDeviceCombo()
        {
            if (_durum == null)
            {
                return;
            }
            bool eskiYukleniyor = _yukleniyor;
            _yukleniyor = true;
            try
            {
                // Rebuilt from scratch. Index 0 is the "none" text, then one entry per library
                // record in library order. This lets OnDeviceSelected map an index back to a
                // record.
                deviceComboBox.Items.Clear();
                deviceComboBox.Items.Add(QuadeLin.Ortak.OrtakDil.Metin(UiText.jY()));
                foreach (JeofizikCihazKaydi cihaz in LoadDeviceLibrary().Kayitlar)
                {
                    deviceComboBox.Items.Add(cihaz.Ad);
                }

                JeofizikCihazKaydi? projede = _durum.Proje.JeofizikEkipmani;
                // Matching uses Kimlik, not the displayed name. Both calls return the same cached
                // library object that filled the list above.
                int eslesen = projede == null ? -1 : LoadDeviceLibrary().Kayitlar.FindIndex(k => k.Kimlik == projede.Kimlik);
                // A project device whose id is missing from the library is still shown. It is
                // appended after all library records so it can be selected without shifting their
                // indexes.
                if (projede != null && eslesen < 0)
                {
                    // The project-only entry shows the device name followed by an extra marker
                    // text, so it can be told apart from library entries.
                    deviceComboBox.Items.Add(projede.Ad + UiText.bE() + QuadeLin.Ortak.OrtakDil.Metin(UiText.jy()));
                    deviceComboBox.SelectedIndex = deviceComboBox.Items.Count - 1;
                }
                else
                {
                    // Combo index 0 is the "none" entry, so library record i sits at i + 1. A
                    // project device with no match (eslesen = -1) would land on index 0, but that
                    // case is caught above.
                    deviceComboBox.SelectedIndex = eslesen + 1;
                }
            }
            finally
            {
                _yukleniyor = eskiYukleniyor;
            }
        }

        /// <summary>
        /// Seçilen cihazı projeye kopyalar ve cihazı boş olan serimlere adını yazar.
        /// </summary>
        private void ApplyDevice(JeofizikCihazKaydi? cihaz)
        {
            if (_durum == null)
            {
                return;
            }
            // The snapshot is taken before the project's device or any series device is changed.
            _durum.AnlikGoruntuAl();
            // A null device clears the project's equipment. Otherwise the project stores the
            // result of Kopya, not the library record passed in.
            _durum.Proje.JeofizikEkipmani = cihaz?.Kopya();
            if (cihaz != null)
            {
                foreach (JeofizikSerimi serim in _durum.Proje.Jeofizik)
                {
                    // Only series whose device is empty or whitespace get the chosen device's
                    // name. Names already typed are kept. A null device leaves every series
                    // untouched.
                    if (serim.Cihaz.Trim().Length == 0)
                    {
                        serim.Cihaz = cihaz.Ad;
                    }
                }
            }
            // Reported even when no series device was filled in, because the project equipment
            // itself changed.
            Degisti();
        }

        private void OnDeviceSelected(object sender, EventArgs e)
        {
            // The handler is wired to SelectionChangeCommitted, which WinForms raises for a user's
            // choice but not when code sets SelectedIndex. FillDeviceCombo therefore does not
            // trigger it, and the flag check is a second guard.
            if (_yukleniyor || _durum == null)
            {
                return;
            }
            // Undoes the +1 offset of the "none" entry. Index 0 gives -1, which applies a null
            // device and clears the project's equipment.
            int secilen = deviceComboBox.SelectedIndex - 1;
            // The index is mapped against the same cached library that filled the combo, so
            // entries and records line up.
            List<JeofizikCihazKaydi> kayitlar = LoadDeviceLibrary().Kayitlar;
            // The appended project-only entry lies past the library records. Choosing it changes
            // nothing, because the device is already in the project.
            if (secilen >= kayitlar.Count)
            {
                return;
            }
            // ApplyDevice takes the snapshot and reports the change. The grid cells are only
            // brought in line afterwards.
            ApplyDevice(secilen < 0 ? null : kayitlar[secilen]);

            bool eskiYukleniyor = _yukleniyor;
            _yukleniyor = true;
            try
            {
                // The device cells are rewritten under the loading flag, so these writes do not
                // re-read the series grid.
                foreach (DataGridViewRow hucre in seismicGrid.Rows)
                {
                    // Rows without a series Tag are skipped, such as the new-row placeholder and
                    // typed rows not yet read.
                    if (hucre.Tag is not JeofizikSerimi serim)
                    {
                        continue;
                    }
                    hucre.Cells[seriesDeviceColumn.Index].Value = serim.Cihaz;
                }
            }
            finally
            {
                _yukleniyor = eskiYukleniyor;
            }
        }

        private void OnDeviceLibraryClick(object sender, EventArgs e)
        {
            if (_durum == null)
            {
                return;
            }
            // The library is reloaded before the dialog opens. Unlike the lazy load, any error
            // text is shown to the user.
            cihazKutuphanesi = JeofizikCihazKutuphanesi.Yukle(null, out string? hata);
            if (hata != null)
            {
                MessageHelper.ShowMessage(this, hata, UiText.DW(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            using JeofizikCihazPenceresi cihazPenceresi = new JeofizikCihazPenceresi(cihazKutuphanesi!, _durum.Proje.JeofizikEkipmani?.Kimlik);
            if (cihazPenceresi.ShowDialog(this) != DialogResult.OK)
            {
                // Dropping the cache makes LoadDeviceLibrary read the library again, so the combo
                // matches what is on disk after the dialog was closed without OK.
                cihazKutuphanesi = null;
                FillDeviceCombo();
                return;
            }
            // With OK but no device chosen, nothing is applied, yet the tab is still reloaded
            // below.
            if (cihazPenceresi.Secilen != null)
            {
                ApplyDevice(cihazPenceresi.Secilen);
            }
            // A full reload refreshes the device combo and the series device cells that
            // ApplyDevice may have filled in.
            Yukle();
        }

        /// <summary>
        /// Serim tablosundaki Vs30 ve zemin sınıfı sütunlarını, etkin sınıf özetini ve tabaka sayısı kutusunu günceller.
        /// </summary>
        private void UpdateSeismicSummary()
        {
            if (_durum == null)
            {
                return;
            }
            // Only rows tagged with a series get values. Untagged rows keep whatever their
            // computed cells hold.
            foreach (DataGridViewRow hucre in seismicGrid.Rows)
            {
                if (hucre.IsNewRow)
                {
                    continue;
                }
                if (hucre.Tag is not JeofizikSerimi serim)
                {
                    continue;
                }

                double? vs30 = JeofizikHesabi.Vs30(serim);
                // A series with no Vs30 gets the placeholder text in both the Vs30 and the site
                // class cells.
                hucre.Cells[seismicVs30Column.Index].Value = vs30 is double d ? GridYardim.FormatNumber(d, UiText.Gu()) : UiText.DI();
                hucre.Cells[seismicSiteClassColumn.Index].Value = vs30 is double d2 ? DepremSpektrumu.Vs30Sinifi(d2) : UiText.DI();
            }

            (string sinif, string aciklama) = DepremSpektrumu.EtkinSinif(_durum.Proje);
            // The summary is empty when there are no series. An empty class gives the no-class
            // text, and otherwise the class and its description are shown.
            seismicSummaryLabel.Text = _durum.Proje.Jeofizik.Count == 0
                ? UiText.be()
                : sinif.Length == 0
                    ? QuadeLin.Ortak.OrtakDil.Metin(UiText.jz())
                    : QuadeLin.Ortak.OrtakDil.K(UiText.jZ(), sinif, aciklama);

            // The count is not overwritten while the user is typing a target into the box.
            if (!layerCountBox.Focused)
            {
                // NumericUpDown rejects values above Maximum (50). With more series than that, the
                // box shows 50.
                layerCountBox.Value = Math.Min(layerCountBox.Maximum, _durum.Proje.Jeofizik.Count);
            }
        }

        /// <summary>
        /// Serim sayısını kutudaki değere getirir; veri içeren serimler silinecekse önce onay ister.
        /// </summary>
        private void OnLayerCountChanged(object sender, EventArgs e)
        {
            if (_durum == null)
            {
                return;
            }
            List<JeofizikSerimi> serimler = _durum.Proje.Jeofizik;
            // Cast from the box's decimal value, which the box keeps within 0–50.
            int hedef = (int)layerCountBox.Value;
            // With 5 series and a target of 3, Skip(3) looks at series 4 and 5. Only those with
            // layers or a method are named in the message, and the count argument is 2.
            if (hedef < serimler.Count)
            {
                // Only series that have layers or a method need confirmation to delete. Blank
                // trailing series are removed without asking.
                List<string> silinecek = serimler.Skip(hedef).Where(s => s.Tabakalar.Count > 0 || s.Yontem.Length > 0).Select(s => s.Ad).ToList();
                if (silinecek.Count > 0 && MessageHelper.ShowMessage(this, QuadeLin.Ortak.OrtakDil.K(UiText.KA(), serimler.Count - hedef, string.Join(UiText.bO(), silinecek)), UiText.DW(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }
            }
            // The snapshot is taken only after the user has agreed to any deletion.
            _durum.AnlikGoruntuAl();
            while (serimler.Count > hedef)
            {
                // Series are removed from the end, so the first hedef series are kept in their
                // order.
                serimler.RemoveAt(serimler.Count - 1);
            }
            // New series inherit the method of the last remaining series and are numbered from
            // their 1-based position. Going from 2 series to 4 adds the prefix plus 3 and the
            // prefix plus 4.
            string yontemTahmini = serimler.Count > 0 ? serimler[serimler.Count - 1].Yontem : UiText.be();
            while (serimler.Count < hedef)
            {
                serimler.Add(new JeofizikSerimi { Ad = UiText.jW() + (serimler.Count + 1), Yontem = yontemTahmini });
            }
            // A full reload rebuilds both grids and resets the selection to the first pit and the
            // first series.
            Yukle();
            Degisti();
        }

        /// <summary>
        /// Ignored while loading. Otherwise a snapshot is taken before the edit is applied, then
        /// the change is reported.
        /// </summary>
        private void RunEdit(Action eylem)
        {
            if (_yukleniyor)
            {
                return;
            }
            // With no project loaded, no snapshot is taken, but the action still runs. Each read
            // method passed here returns early in that case.
            _durum?.AnlikGoruntuAl();
            eylem();
            // Reported after the action, so Degisti sees the model already updated.
            Degisti();
        }

        private void OnPitGridCellChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_yukleniyor || e.RowIndex < 0)
            {
                return;
            }
            // Reads the whole pit grid first, so the new value, the row's Tag and any clamped
            // selection are in place before the layer grid is redrawn.
            ReadPitGrid();
            if (IsHandleCreated)
            {
                // Rebuilding the layer grid is posted to run after the current cell-change event
                // has finished. Before the handle exists there is no message loop to post to, so
                // the rebuild runs at once.
                BeginInvoke(new Action(ShowPitLayers));
            }
            else
            {
                ShowPitLayers();
            }
            // Called right away, before the posted layer rebuild runs.
            Degisti();
        }

        private void OnPitGridRowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (_yukleniyor)
            {
                return;
            }
            ReadPitGrid();
            // Unlike a cell edit, the layer grid is redrawn at once here, so it shows the pit the
            // clamped index now points to.
            ShowPitLayers();
            Degisti();
        }

        /// <summary>
        /// Wired to the pit grid's dirty-state event but has no body, so pit cell edits reach
        /// OnPitGridCellChanged only when the edit is committed.
        /// </summary>
        private void OnPitGridDirtyChanged(object sender, EventArgs e)
        {
        }

        private void OnPitSelectionChanged(object sender, EventArgs e)
        {
            // Follows the current row, not the selected cells, and ignores the new-row
            // placeholder.
            if (_yukleniyor || pitGrid.CurrentRow == null || pitGrid.CurrentRow.IsNewRow)
            {
                return;
            }
            // A row that has not been read yet has no Tag. IndexOf then gives -1, and
            // ShowPitLayers disables the layer panel.
            int yeni = _durum == null ? -1 : _durum.Proje.Cukurlar.IndexOf(pitGrid.CurrentRow.Tag as ArastirmaCukuru);
            // The layer grid is not rebuilt when the current cell moves within the same pit. A
            // rebuild would interrupt work in the layer grid for no change.
            if (yeni == selectedPitIndex)
            {
                return;
            }
            selectedPitIndex = yeni;
            ShowPitLayers();
        }

        private void OnPitLayerCellChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_yukleniyor || e.RowIndex < 0)
            {
                return;
            }
            // Every layer cell edit re-reads all layers and samples of the selected pit, not only
            // the changed row.
            ReadPitLayers();
            Degisti();
        }

        private void OnPitLayerRowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (_yukleniyor)
            {
                return;
            }
            // After a deletion, the removed row's layer and its samples' text are no longer read,
            // so those samples leave the pit.
            ReadPitLayers();
            Degisti();
        }

        private void OnPitLayerDirtyChanged(object sender, EventArgs e)
        {
            // Only combo cells are committed early. Text cells still commit when their edit ends.
            if (pitLayerGrid.IsCurrentCellDirty && pitLayerGrid.CurrentCell is DataGridViewComboBoxCell)
            {
                // A combo box cell only raises CellValueChanged once its edit is committed.
                // Committing on the dirty state makes a legend choice reach ReadPitLayers at once,
                // not when the cell is left.
                pitLayerGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void OnSeismicCellChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_yukleniyor || e.RowIndex < 0)
            {
                return;
            }
            ReadSeismicGrid();
            // ReadSeismicGrid can shorten the list and move selectedSeismicIndex, so the tabs are
            // redrawn for whichever series the index now points to.
            ShowSeismicLayers();
            // UpdateSeismicSummary writes the Vs30 and site class cells of seismicGrid, and that
            // raises CellValueChanged again. Without the flag this handler would re-enter itself
            // for every series row.
            _yukleniyor = true;
            try
            {
                UpdateSeismicSummary();
            }
            finally
            {
                _yukleniyor = false;
            }
            Degisti();
        }

        private void OnSeismicRowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (_yukleniyor)
            {
                return;
            }
            // Row removal re-reads the series list and redraws the selected series' tabs.
            ReadSeismicGrid();
            ShowSeismicLayers();
            Degisti();
        }

        /// <summary>
        /// Wired to the series grid's dirty-state event but has no body, so series cell edits
        /// arrive only on commit.
        /// </summary>
        private void OnSeismicDirtyChanged(object sender, EventArgs e)
        {
        }

        private void OnSeismicSelectionChanged(object sender, EventArgs e)
        {
            if (_yukleniyor || seismicGrid.CurrentRow == null || seismicGrid.CurrentRow.IsNewRow)
            {
                return;
            }
            // As with pits, an untagged row gives -1 and disables the series tabs.
            int yeni = _durum == null ? -1 : _durum.Proje.Jeofizik.IndexOf(seismicGrid.CurrentRow.Tag as JeofizikSerimi);
            if (yeni == selectedSeismicIndex)
            {
                return;
            }
            // The tabs are redrawn only when the selection points to a different series.
            selectedSeismicIndex = yeni;
            ShowSeismicLayers();
        }

        private void OnSeismicLayerCellChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_yukleniyor || e.RowIndex < 0)
            {
                return;
            }
            // Layers are read before the computed columns are refreshed, because
            // FillVelocityColumns works from the model.
            ReadSeismicLayers();
            // FillVelocityColumns and UpdateSeismicSummary write cells in the same grids that
            // raise this event. The flag stops the writes from re-reading the layers and
            // recursing.
            _yukleniyor = true;
            try
            {
                FillVelocityColumns();
                UpdateSeismicSummary();
            }
            finally
            {
                _yukleniyor = false;
            }
            Degisti();
        }

        private void OnSeismicLayerRowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            if (_yukleniyor)
            {
                return;
            }
            // Re-reads the remaining layer rows into the model after a deletion.
            ReadSeismicLayers();
            Degisti();
        }

        /// <summary>
        /// Wired to the layer grid's dirty-state event but has no body, so layer cell edits arrive
        /// only on commit.
        /// </summary>
        private void OnSeismicLayerDirtyChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Event handlers are wired here. The series count box takes 0–50 and is applied only when
        /// its button is clicked.
        /// </summary>
        private void InitializeComponent()
        {
            mainSplitter = new SplitContainer();
            pitSplitter = new SplitContainer();
            lowerSplitter = new SplitContainer();
            pitGroupBox = new GroupBox();
            pitLayerGroupBox = new GroupBox();
            seismicGroupBox = new GroupBox();
            seismicTabsGroupBox = new GroupBox();
            pitGrid = new DataGridView();
            pitNameColumn = new DataGridViewTextBoxColumn();
            pitMouthDepthColumn = new DataGridViewTextBoxColumn();
            pitDepthColumn = new DataGridViewTextBoxColumn();
            pitLatitudeColumn = new DataGridViewTextBoxColumn();
            pitLongitudeColumn = new DataGridViewTextBoxColumn();
            pitDateColumn = new DataGridViewTextBoxColumn();
            pitDrillerTypeColumn = new DataGridViewTextBoxColumn();
            pitOperatorColumn = new DataGridViewTextBoxColumn();
            pitAgeColumn = new DataGridViewTextBoxColumn();
            pitWorkabilityColumn = new DataGridViewTextBoxColumn();
            pitMirrorColumn = new DataGridViewTextBoxColumn();
            pitLayerGrid = new DataGridView();
            layerTopColumn = new DataGridViewTextBoxColumn();
            layerBottomColumn = new DataGridViewTextBoxColumn();
            layerLegendColumn = new DataGridViewComboBoxColumn();
            layerUscsColumn = new DataGridViewTextBoxColumn();
            layerUnitNameColumn = new DataGridViewTextBoxColumn();
            seismicVs30Column = new DataGridViewTextBoxColumn();
            seismicSiteClassColumn = new DataGridViewTextBoxColumn();
            poissonColumn = new DataGridViewTextBoxColumn();
            gdColumn = new DataGridViewTextBoxColumn();
            edColumn = new DataGridViewTextBoxColumn();
            seismicToolbar = new Panel();
            layerCountLabel = new Label();
            layerCountBox = new NumericUpDown();
            setLayerCountButton = new Button();
            seismicSummaryLabel = new Label();
            layerColorColumn = new DataGridViewTextBoxColumn();
            layerDescriptionColumn = new DataGridViewTextBoxColumn();
            layerSampleColumn = new DataGridViewTextBoxColumn();
            seismicGrid = new DataGridView();
            seriesNameColumn = new DataGridViewTextBoxColumn();
            seriesMethodColumn = new DataGridViewTextBoxColumn();
            seriesDeviceColumn = new DataGridViewTextBoxColumn();
            seriesDateColumn = new DataGridViewTextBoxColumn();
            seriesLengthColumn = new DataGridViewTextBoxColumn();
            seriesStartLatitudeColumn = new DataGridViewTextBoxColumn();
            seriesStartLongitudeColumn = new DataGridViewTextBoxColumn();
            seriesEndLatitudeColumn = new DataGridViewTextBoxColumn();
            seriesEndLongitudeColumn = new DataGridViewTextBoxColumn();
            seriesNoteColumn = new DataGridViewTextBoxColumn();
            seismicLayerGrid = new DataGridView();
            seismicLayerDepthColumn = new DataGridViewTextBoxColumn();
            seismicVpColumn = new DataGridViewTextBoxColumn();
            seismicVsColumn = new DataGridViewTextBoxColumn();
            seismicDensityColumn = new DataGridViewTextBoxColumn();
            seismicLayerNoteColumn = new DataGridViewTextBoxColumn();
            vpVsColumn = new DataGridViewTextBoxColumn();
            densityVpColumn = new DataGridViewTextBoxColumn();
            densityVsColumn = new DataGridViewTextBoxColumn();
            kColumn = new DataGridViewTextBoxColumn();
            liquefactionColumn = new DataGridViewTextBoxColumn();
            quColumn = new DataGridViewTextBoxColumn();
            settlementColumn = new DataGridViewTextBoxColumn();
            qeColumn = new DataGridViewTextBoxColumn();
            subgradeColumn = new DataGridViewTextBoxColumn();
            seismicTabControl = new TabControl();
            layerTab = new TabPage();
            maswTab = new TabPage();
            kirilmaTab = new TabPage();
            maswGrid = new DataGridView();
            maswDepthColumn = new DataGridViewTextBoxColumn();
            maswSpeedColumn = new DataGridViewTextBoxColumn();
            kirilmaGrid = new DataGridView();
            kirilmaDepthColumn = new DataGridViewTextBoxColumn();
            kirilmaSpeedColumn = new DataGridViewTextBoxColumn();
            deviceLabel = new Label();
            deviceComboBox = new ComboBox();
            deviceLibraryButton = new Button();
            applyLayersButton = new Button();
            ((ISupportInitialize)pitGrid).BeginInit();
            ((ISupportInitialize)pitLayerGrid).BeginInit();
            ((ISupportInitialize)seismicGrid).BeginInit();
            ((ISupportInitialize)seismicLayerGrid).BeginInit();
            ((ISupportInitialize)layerCountBox).BeginInit();
            ((ISupportInitialize)maswGrid).BeginInit();
            ((ISupportInitialize)kirilmaGrid).BeginInit();
            SuspendLayout();

            mainSplitter.Dock = DockStyle.Fill;
            mainSplitter.Orientation = Orientation.Horizontal;
            mainSplitter.Size = new Size(1000, 700);
            mainSplitter.SplitterDistance = 250;
            mainSplitter.Name = UiText.Ka();
            pitSplitter.Dock = DockStyle.Fill;
            pitSplitter.Orientation = Orientation.Horizontal;
            pitSplitter.Size = new Size(1000, 700);
            pitSplitter.SplitterDistance = 105;
            pitSplitter.Name = UiText.KB();
            lowerSplitter.Dock = DockStyle.Fill;
            lowerSplitter.Orientation = Orientation.Horizontal;
            lowerSplitter.Size = new Size(1000, 700);
            lowerSplitter.SplitterDistance = 250;
            lowerSplitter.Name = UiText.Kb();

            pitGroupBox.Dock = DockStyle.Fill;
            pitGroupBox.Text = UiText.KC();
            pitGroupBox.Padding = new Padding(6);
            pitGroupBox.Name = UiText.Kc();
            pitLayerGroupBox.Dock = DockStyle.Fill;
            pitLayerGroupBox.Text = UiText.jv();
            pitLayerGroupBox.Padding = new Padding(6);
            pitLayerGroupBox.Name = UiText.KD();
            seismicGroupBox.Dock = DockStyle.Fill;
            seismicGroupBox.Text = UiText.Kd();
            seismicGroupBox.Padding = new Padding(6);
            seismicGroupBox.Name = UiText.KE();
            seismicTabsGroupBox.Dock = DockStyle.Fill;
            seismicTabsGroupBox.Text = UiText.Ke();
            seismicTabsGroupBox.Padding = new Padding(6);
            seismicTabsGroupBox.Name = UiText.KF();

            pitNameColumn.Name = UiText.Kf();
            pitNameColumn.HeaderText = UiText.KG();
            pitNameColumn.FillWeight = 45f;
            pitNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            pitMouthDepthColumn.Name = UiText.jQ();
            pitMouthDepthColumn.HeaderText = UiText.Kg();
            pitMouthDepthColumn.FillWeight = 45f;
            pitMouthDepthColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            pitDepthColumn.Name = UiText.jq();
            pitDepthColumn.HeaderText = UiText.FG();
            pitDepthColumn.FillWeight = 50f;
            pitDepthColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            pitLatitudeColumn.Name = UiText.KH();
            pitLatitudeColumn.HeaderText = UiText.Cm();
            pitLatitudeColumn.FillWeight = 55f;
            pitLatitudeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            pitLongitudeColumn.Name = UiText.Kh();
            pitLongitudeColumn.HeaderText = UiText.CN();
            pitLongitudeColumn.FillWeight = 55f;
            pitLongitudeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            pitDateColumn.Name = UiText.KI();
            pitDateColumn.HeaderText = UiText.Ki();
            pitDateColumn.FillWeight = 55f;
            pitDateColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            pitDrillerTypeColumn.Name = UiText.KJ();
            pitDrillerTypeColumn.HeaderText = UiText.Kj();
            pitDrillerTypeColumn.FillWeight = 60f;
            pitDrillerTypeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            pitOperatorColumn.Name = UiText.KK();
            pitOperatorColumn.HeaderText = UiText.Kk();
            pitOperatorColumn.FillWeight = 55f;
            pitOperatorColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            pitAgeColumn.Name = UiText.jR();
            pitAgeColumn.HeaderText = UiText.CO();
            pitAgeColumn.FillWeight = 40f;
            pitAgeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            pitWorkabilityColumn.Name = UiText.KL();
            pitWorkabilityColumn.HeaderText = UiText.Kl();
            pitWorkabilityColumn.FillWeight = 70f;
            pitWorkabilityColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            pitMirrorColumn.Name = UiText.KM();
            pitMirrorColumn.HeaderText = UiText.Km();
            pitMirrorColumn.FillWeight = 80f;
            pitMirrorColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

            pitGrid.AllowUserToAddRows = true;
            pitGrid.AllowUserToDeleteRows = true;
            pitGrid.AllowUserToResizeRows = false;
            pitGrid.AutoGenerateColumns = false;
            pitGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            pitGrid.BackgroundColor = Color.FromArgb(246, 248, 250);
            pitGrid.BorderStyle = BorderStyle.None;
            pitGrid.ColumnHeadersHeight = 34;
            pitGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            pitGrid.EnableHeadersVisualStyles = false;
            pitGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(31, 55, 79);
            pitGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            pitGrid.ColumnHeadersDefaultCellStyle.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
            pitGrid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            pitGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(52, 152, 219);
            pitGrid.DefaultCellStyle.SelectionForeColor = Color.White;
            pitGrid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(235, 242, 247);
            pitGrid.RowHeadersVisible = false;
            pitGrid.RowTemplate.Height = 29;
            pitGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            pitGrid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            pitGrid.Dock = DockStyle.Fill;
            pitGrid.Name = UiText.KN();
            pitGrid.TabIndex = 1;
            pitGrid.Columns.AddRange(new DataGridViewColumn[] { pitNameColumn, pitMouthDepthColumn, pitDepthColumn, pitLatitudeColumn, pitLongitudeColumn, pitDateColumn, pitDrillerTypeColumn, pitOperatorColumn, pitAgeColumn, pitWorkabilityColumn, pitMirrorColumn });
            pitGrid.CellValueChanged += OnPitGridCellChanged;
            pitGrid.RowsRemoved += OnPitGridRowsRemoved;
            pitGrid.CurrentCellDirtyStateChanged += OnPitGridDirtyChanged;

            layerTopColumn.Name = UiText.jr();
            layerTopColumn.HeaderText = UiText.Kn();
            layerTopColumn.FillWeight = 40f;
            layerTopColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            layerBottomColumn.Name = UiText.jS();
            layerBottomColumn.HeaderText = UiText.KO();
            layerBottomColumn.FillWeight = 40f;
            layerBottomColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            layerLegendColumn.Name = UiText.Ko();
            layerLegendColumn.HeaderText = UiText.KP();
            layerLegendColumn.FillWeight = 100f;
            layerLegendColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            layerLegendColumn.FlatStyle = FlatStyle.Flat;
            layerLegendColumn.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
            layerUnitNameColumn.Name = UiText.Kp();
            layerUnitNameColumn.HeaderText = UiText.KQ();
            layerUnitNameColumn.FillWeight = 90f;
            layerUnitNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

            seismicVs30Column.Name = UiText.Kq();
            seismicVs30Column.HeaderText = UiText.KR();
            seismicVs30Column.FillWeight = 60f;
            seismicVs30Column.ReadOnly = true;
            seismicVs30Column.SortMode = DataGridViewColumnSortMode.NotSortable;
            seismicVs30Column.DefaultCellStyle.BackColor = Color.FromArgb(232, 238, 244);
            seismicSiteClassColumn.Name = UiText.Kr();
            seismicSiteClassColumn.HeaderText = UiText.KS();
            seismicSiteClassColumn.FillWeight = 50f;
            seismicSiteClassColumn.ReadOnly = true;
            seismicSiteClassColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            seismicSiteClassColumn.DefaultCellStyle.BackColor = Color.FromArgb(232, 238, 244);
            poissonColumn.Name = UiText.Ks();
            poissonColumn.HeaderText = UiText.KT();
            poissonColumn.FillWeight = 45f;
            poissonColumn.ReadOnly = true;
            poissonColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            poissonColumn.DefaultCellStyle.BackColor = Color.FromArgb(232, 238, 244);
            gdColumn.Name = UiText.Kt();
            gdColumn.HeaderText = UiText.KU();
            gdColumn.FillWeight = 55f;
            gdColumn.ReadOnly = true;
            gdColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            gdColumn.DefaultCellStyle.BackColor = Color.FromArgb(232, 238, 244);
            edColumn.Name = UiText.Ku();
            edColumn.HeaderText = UiText.KV();
            edColumn.FillWeight = 55f;
            edColumn.ReadOnly = true;
            edColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            edColumn.DefaultCellStyle.BackColor = Color.FromArgb(232, 238, 244);

            seismicToolbar.Dock = DockStyle.Top;
            seismicToolbar.Height = 70;
            seismicToolbar.Name = UiText.Kv();
            layerCountLabel.Location = new Point(4, 9);
            layerCountLabel.Size = new Size(95, 20);
            layerCountLabel.Text = UiText.KW();
            layerCountLabel.Name = UiText.Kw();
            layerCountBox.Location = new Point(102, 5);
            layerCountBox.Size = new Size(60, 27);
            layerCountBox.Minimum = 0;
            layerCountBox.Maximum = 50;
            layerCountBox.Name = UiText.KX();
            setLayerCountButton.Location = new Point(168, 4);
            setLayerCountButton.Size = new Size(150, 28);
            setLayerCountButton.Text = UiText.Kx();
            setLayerCountButton.Name = UiText.KY();
            setLayerCountButton.FlatStyle = FlatStyle.Flat;
            setLayerCountButton.BackColor = Color.FromArgb(39, 120, 181);
            setLayerCountButton.ForeColor = Color.White;
            setLayerCountButton.Click += OnLayerCountChanged;
            seismicSummaryLabel.Location = new Point(330, 9);
            deviceLabel.Location = new Point(4, 43);
            deviceLabel.Size = new Size(150, 20);
            deviceLabel.Text = UiText.Ky();
            deviceLabel.Name = UiText.KZ();
            deviceComboBox.Location = new Point(158, 39);
            deviceComboBox.Size = new Size(330, 28);
            deviceComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            deviceComboBox.Name = UiText.Kz();
            deviceComboBox.SelectionChangeCommitted += OnDeviceSelected;
            deviceLibraryButton.Location = new Point(494, 38);
            deviceLibraryButton.Size = new Size(170, 28);
            deviceLibraryButton.Text = UiText.kA();
            deviceLibraryButton.Name = UiText.ka();
            deviceLibraryButton.FlatStyle = FlatStyle.Flat;
            deviceLibraryButton.Click += OnDeviceLibraryClick;
            applyLayersButton.Location = new Point(670, 38);
            applyLayersButton.Size = new Size(300, 28);
            applyLayersButton.Text = UiText.kB();
            applyLayersButton.Name = UiText.kb();
            applyLayersButton.FlatStyle = FlatStyle.Flat;
            applyLayersButton.Click += OnApplyLayersClick;
            seismicSummaryLabel.Size = new Size(640, 20);
            seismicSummaryLabel.ForeColor = Color.FromArgb(31, 55, 79);
            seismicSummaryLabel.Text = UiText.be();
            seismicSummaryLabel.Name = UiText.kC();
            seismicToolbar.Controls.Add(layerCountLabel);
            seismicToolbar.Controls.Add(layerCountBox);
            seismicToolbar.Controls.Add(setLayerCountButton);
            seismicToolbar.Controls.Add(seismicSummaryLabel);
            seismicToolbar.Controls.Add(deviceLabel);
            seismicToolbar.Controls.Add(deviceComboBox);
            seismicToolbar.Controls.Add(deviceLibraryButton);
            seismicToolbar.Controls.Add(applyLayersButton);

            layerUscsColumn.Name = UiText.kc();
            layerUscsColumn.HeaderText = UiText.kD();
            layerUscsColumn.FillWeight = 40f;
            layerUscsColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            layerColorColumn.Name = UiText.kd();
            layerColorColumn.HeaderText = UiText.Dl();
            layerColorColumn.FillWeight = 60f;
            layerColorColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            layerDescriptionColumn.Name = UiText.kE();
            layerDescriptionColumn.HeaderText = UiText.ke();
            layerDescriptionColumn.FillWeight = 160f;
            layerDescriptionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            layerSampleColumn.Name = UiText.kF();
            layerSampleColumn.HeaderText = UiText.kf();
            layerSampleColumn.FillWeight = 120f;
            layerSampleColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

            pitLayerGrid.AllowUserToAddRows = true;
            pitLayerGrid.AllowUserToDeleteRows = true;
            pitLayerGrid.AllowUserToResizeRows = false;
            pitLayerGrid.AutoGenerateColumns = false;
            pitLayerGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            pitLayerGrid.BackgroundColor = Color.FromArgb(246, 248, 250);
            pitLayerGrid.BorderStyle = BorderStyle.None;
            pitLayerGrid.ColumnHeadersHeight = 34;
            pitLayerGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            pitLayerGrid.EnableHeadersVisualStyles = false;
            pitLayerGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(31, 55, 79);
            pitLayerGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            pitLayerGrid.ColumnHeadersDefaultCellStyle.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
            pitLayerGrid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            pitLayerGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(52, 152, 219);
            pitLayerGrid.DefaultCellStyle.SelectionForeColor = Color.White;
            pitLayerGrid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(235, 242, 247);
            pitLayerGrid.RowHeadersVisible = false;
            pitLayerGrid.RowTemplate.Height = 29;
            pitLayerGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            pitLayerGrid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            pitLayerGrid.Dock = DockStyle.Fill;
            pitLayerGrid.Name = UiText.kG();
            pitLayerGrid.TabIndex = 2;
            pitLayerGrid.Columns.AddRange(new DataGridViewColumn[] { layerTopColumn, layerBottomColumn, layerLegendColumn, layerUnitNameColumn, layerUscsColumn, layerColorColumn, layerDescriptionColumn, layerSampleColumn });
            pitLayerGrid.CellValueChanged += OnPitLayerCellChanged;
            pitLayerGrid.RowsRemoved += OnPitLayerRowsRemoved;
            pitLayerGrid.CurrentCellDirtyStateChanged += OnPitLayerDirtyChanged;

            seriesNameColumn.Name = UiText.kg();
            seriesNameColumn.HeaderText = UiText.kH();
            seriesNameColumn.FillWeight = 45f;
            seriesNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            seriesMethodColumn.Name = UiText.kh();
            seriesMethodColumn.HeaderText = UiText.kI();
            seriesMethodColumn.FillWeight = 90f;
            seriesMethodColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            seriesDeviceColumn.Name = UiText.ki();
            seriesDeviceColumn.HeaderText = UiText.kJ();
            seriesDeviceColumn.FillWeight = 80f;
            seriesDeviceColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            seriesDateColumn.Name = UiText.kj();
            seriesDateColumn.HeaderText = UiText.Ki();
            seriesDateColumn.FillWeight = 55f;
            seriesDateColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            seriesLengthColumn.Name = UiText.js();
            seriesLengthColumn.HeaderText = UiText.kK();
            seriesLengthColumn.FillWeight = 40f;
            seriesLengthColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            seriesStartLatitudeColumn.Name = UiText.kk();
            seriesStartLatitudeColumn.HeaderText = UiText.kL();
            seriesStartLatitudeColumn.FillWeight = 55f;
            seriesStartLatitudeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            seriesStartLongitudeColumn.Name = UiText.kl();
            seriesStartLongitudeColumn.HeaderText = UiText.kM();
            seriesStartLongitudeColumn.FillWeight = 55f;
            seriesStartLongitudeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            seriesEndLatitudeColumn.Name = UiText.km();
            seriesEndLatitudeColumn.HeaderText = UiText.kN();
            seriesEndLatitudeColumn.FillWeight = 55f;
            seriesEndLatitudeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            seriesEndLongitudeColumn.Name = UiText.kn();
            seriesEndLongitudeColumn.HeaderText = UiText.kO();
            seriesEndLongitudeColumn.FillWeight = 55f;
            seriesEndLongitudeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            seriesNoteColumn.Name = UiText.ko();
            seriesNoteColumn.HeaderText = UiText.Fm();
            seriesNoteColumn.FillWeight = 80f;
            seriesNoteColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

            seismicGrid.AllowUserToAddRows = true;
            seismicGrid.AllowUserToDeleteRows = true;
            seismicGrid.AllowUserToResizeRows = false;
            seismicGrid.AutoGenerateColumns = false;
            seismicGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            seismicGrid.BackgroundColor = Color.FromArgb(246, 248, 250);
            seismicGrid.BorderStyle = BorderStyle.None;
            seismicGrid.ColumnHeadersHeight = 34;
            seismicGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            seismicGrid.EnableHeadersVisualStyles = false;
            seismicGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(31, 55, 79);
            seismicGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            seismicGrid.ColumnHeadersDefaultCellStyle.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
            seismicGrid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            seismicGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(52, 152, 219);
            seismicGrid.DefaultCellStyle.SelectionForeColor = Color.White;
            seismicGrid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(235, 242, 247);
            seismicGrid.RowHeadersVisible = false;
            seismicGrid.RowTemplate.Height = 29;
            seismicGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            seismicGrid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            seismicGrid.Dock = DockStyle.Fill;
            seismicGrid.Name = UiText.kP();
            seismicGrid.TabIndex = 3;
            seismicGrid.Columns.AddRange(new DataGridViewColumn[] { seriesNameColumn, seriesMethodColumn, seriesDeviceColumn, seriesDateColumn, seriesLengthColumn, seriesStartLatitudeColumn, seriesStartLongitudeColumn, seriesEndLatitudeColumn, seriesEndLongitudeColumn, seriesNoteColumn, seismicVs30Column, seismicSiteClassColumn });
            seismicGrid.CellValueChanged += OnSeismicCellChanged;
            seismicGrid.RowsRemoved += OnSeismicRowsRemoved;
            seismicGrid.CurrentCellDirtyStateChanged += OnSeismicDirtyChanged;

            seismicLayerDepthColumn.Name = UiText.jT();
            seismicLayerDepthColumn.HeaderText = UiText.kp();
            seismicLayerDepthColumn.FillWeight = 50f;
            seismicLayerDepthColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            seismicVpColumn.Name = UiText.jt();
            seismicVpColumn.HeaderText = UiText.kQ();
            seismicVpColumn.FillWeight = 45f;
            seismicVpColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            seismicVsColumn.Name = UiText.jU();
            seismicVsColumn.HeaderText = UiText.kq();
            seismicVsColumn.FillWeight = 45f;
            seismicVsColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            seismicDensityColumn.Name = UiText.ju();
            seismicDensityColumn.HeaderText = UiText.kR();
            seismicDensityColumn.FillWeight = 45f;
            seismicDensityColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            seismicLayerNoteColumn.Name = UiText.kr();
            seismicLayerNoteColumn.HeaderText = UiText.Fm();
            seismicLayerNoteColumn.FillWeight = 120f;
            seismicLayerNoteColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

            seismicLayerGrid.AllowUserToAddRows = true;
            seismicLayerGrid.AllowUserToDeleteRows = true;
            seismicLayerGrid.AllowUserToResizeRows = false;
            seismicLayerGrid.AutoGenerateColumns = false;
            seismicLayerGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            seismicLayerGrid.BackgroundColor = Color.FromArgb(246, 248, 250);
            seismicLayerGrid.BorderStyle = BorderStyle.None;
            seismicLayerGrid.ColumnHeadersHeight = 34;
            seismicLayerGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            seismicLayerGrid.EnableHeadersVisualStyles = false;
            seismicLayerGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(31, 55, 79);
            seismicLayerGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            seismicLayerGrid.ColumnHeadersDefaultCellStyle.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
            seismicLayerGrid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            seismicLayerGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(52, 152, 219);
            seismicLayerGrid.DefaultCellStyle.SelectionForeColor = Color.White;
            seismicLayerGrid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(235, 242, 247);
            seismicLayerGrid.RowHeadersVisible = false;
            seismicLayerGrid.RowTemplate.Height = 29;
            seismicLayerGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            seismicLayerGrid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            seismicLayerGrid.Dock = DockStyle.Fill;
            seismicLayerGrid.Name = UiText.kS();
            seismicLayerGrid.TabIndex = 4;
            seismicLayerGrid.Columns.AddRange(new DataGridViewColumn[] { seismicLayerDepthColumn, seismicVpColumn, seismicVsColumn, vpVsColumn, densityVpColumn, densityVsColumn, poissonColumn, gdColumn, edColumn, kColumn, liquefactionColumn, quColumn, settlementColumn, qeColumn, subgradeColumn, seismicDensityColumn, seismicLayerNoteColumn });
            seismicLayerGrid.CellValueChanged += OnSeismicLayerCellChanged;
            seismicLayerGrid.RowsRemoved += OnSeismicLayerRowsRemoved;
            seismicLayerGrid.CurrentCellDirtyStateChanged += OnSeismicLayerDirtyChanged;

            vpVsColumn.Name = UiText.ks();
            vpVsColumn.HeaderText = UiText.kT();
            vpVsColumn.FillWeight = 35f;
            vpVsColumn.ReadOnly = true;
            vpVsColumn.DefaultCellStyle.BackColor = Color.FromArgb(232, 238, 244);
            vpVsColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            densityVpColumn.Name = UiText.kt();
            densityVpColumn.HeaderText = UiText.kU();
            densityVpColumn.FillWeight = 40f;
            densityVpColumn.ReadOnly = true;
            densityVpColumn.DefaultCellStyle.BackColor = Color.FromArgb(232, 238, 244);
            densityVpColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            densityVsColumn.Name = UiText.ku();
            densityVsColumn.HeaderText = UiText.kV();
            densityVsColumn.FillWeight = 40f;
            densityVsColumn.ReadOnly = true;
            densityVsColumn.DefaultCellStyle.BackColor = Color.FromArgb(232, 238, 244);
            densityVsColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            kColumn.Name = UiText.kv();
            kColumn.HeaderText = UiText.kW();
            kColumn.FillWeight = 50f;
            kColumn.ReadOnly = true;
            kColumn.DefaultCellStyle.BackColor = Color.FromArgb(232, 238, 244);
            kColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            liquefactionColumn.Name = UiText.kw();
            liquefactionColumn.HeaderText = UiText.kX();
            liquefactionColumn.FillWeight = 40f;
            liquefactionColumn.ReadOnly = true;
            liquefactionColumn.DefaultCellStyle.BackColor = Color.FromArgb(232, 238, 244);
            liquefactionColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            quColumn.Name = UiText.kx();
            quColumn.HeaderText = UiText.kY();
            quColumn.FillWeight = 40f;
            quColumn.ReadOnly = true;
            quColumn.DefaultCellStyle.BackColor = Color.FromArgb(232, 238, 244);
            quColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            settlementColumn.Name = UiText.ky();
            settlementColumn.HeaderText = UiText.kZ();
            settlementColumn.FillWeight = 35f;
            settlementColumn.ReadOnly = true;
            settlementColumn.DefaultCellStyle.BackColor = Color.FromArgb(232, 238, 244);
            settlementColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            qeColumn.Name = UiText.kz();
            qeColumn.HeaderText = UiText.LA();
            qeColumn.FillWeight = 40f;
            qeColumn.ReadOnly = true;
            qeColumn.DefaultCellStyle.BackColor = Color.FromArgb(232, 238, 244);
            qeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            subgradeColumn.Name = UiText.La();
            subgradeColumn.HeaderText = UiText.LB();
            subgradeColumn.FillWeight = 50f;
            subgradeColumn.ReadOnly = true;
            subgradeColumn.DefaultCellStyle.BackColor = Color.FromArgb(232, 238, 244);
            subgradeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

            maswDepthColumn.Name = UiText.jO();
            maswDepthColumn.HeaderText = UiText.Lb();
            maswDepthColumn.FillWeight = 60f;
            maswDepthColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            maswSpeedColumn.Name = UiText.jo();
            maswSpeedColumn.HeaderText = UiText.kq();
            maswSpeedColumn.FillWeight = 50f;
            maswSpeedColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            kirilmaDepthColumn.Name = UiText.jP();
            kirilmaDepthColumn.HeaderText = UiText.Lb();
            kirilmaDepthColumn.FillWeight = 60f;
            kirilmaDepthColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            kirilmaSpeedColumn.Name = UiText.jp();
            kirilmaSpeedColumn.HeaderText = UiText.kQ();
            kirilmaSpeedColumn.FillWeight = 50f;
            kirilmaSpeedColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

            maswGrid.AllowUserToAddRows = true;
            maswGrid.AllowUserToDeleteRows = true;
            maswGrid.AllowUserToResizeRows = false;
            maswGrid.AutoGenerateColumns = false;
            maswGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            maswGrid.BackgroundColor = Color.FromArgb(246, 248, 250);
            maswGrid.BorderStyle = BorderStyle.None;
            maswGrid.ColumnHeadersHeight = 34;
            maswGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            maswGrid.EnableHeadersVisualStyles = false;
            maswGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(31, 55, 79);
            maswGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            maswGrid.ColumnHeadersDefaultCellStyle.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
            maswGrid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            maswGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(52, 152, 219);
            maswGrid.DefaultCellStyle.SelectionForeColor = Color.White;
            maswGrid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(235, 242, 247);
            maswGrid.RowHeadersVisible = false;
            maswGrid.RowTemplate.Height = 29;
            maswGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            maswGrid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            maswGrid.Dock = DockStyle.Fill;
            maswGrid.Location = new Point(3, 3);
            maswGrid.Size = new Size(980, 200);
            maswGrid.Name = UiText.LC();
            maswGrid.Columns.AddRange(new DataGridViewColumn[] { maswDepthColumn, maswSpeedColumn });
            maswGrid.CellValueChanged += OnMaswCellChanged;
            maswGrid.RowsRemoved += OnMaswRowsRemoved;

            kirilmaGrid.AllowUserToAddRows = true;
            kirilmaGrid.AllowUserToDeleteRows = true;
            kirilmaGrid.AllowUserToResizeRows = false;
            kirilmaGrid.AutoGenerateColumns = false;
            kirilmaGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            kirilmaGrid.BackgroundColor = Color.FromArgb(246, 248, 250);
            kirilmaGrid.BorderStyle = BorderStyle.None;
            kirilmaGrid.ColumnHeadersHeight = 34;
            kirilmaGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            kirilmaGrid.EnableHeadersVisualStyles = false;
            kirilmaGrid.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(31, 55, 79);
            kirilmaGrid.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            kirilmaGrid.ColumnHeadersDefaultCellStyle.Font = new Font(UiText.aR(), 9f, FontStyle.Bold);
            kirilmaGrid.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            kirilmaGrid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(52, 152, 219);
            kirilmaGrid.DefaultCellStyle.SelectionForeColor = Color.White;
            kirilmaGrid.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(235, 242, 247);
            kirilmaGrid.RowHeadersVisible = false;
            kirilmaGrid.RowTemplate.Height = 29;
            kirilmaGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            kirilmaGrid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            kirilmaGrid.Dock = DockStyle.Fill;
            kirilmaGrid.Location = new Point(3, 3);
            kirilmaGrid.Size = new Size(980, 200);
            kirilmaGrid.Name = UiText.Lc();
            kirilmaGrid.Columns.AddRange(new DataGridViewColumn[] { kirilmaDepthColumn, kirilmaSpeedColumn });
            kirilmaGrid.CellValueChanged += OnKirilmaCellChanged;
            kirilmaGrid.RowsRemoved += OnKirilmaRowsRemoved;

            seismicTabControl.Dock = DockStyle.Fill;
            seismicTabControl.Location = new Point(6, 26);
            seismicTabControl.Size = new Size(988, 300);
            seismicTabControl.Name = UiText.LD();
            layerTab.Text = UiText.Ld();
            layerTab.Name = UiText.LE();
            layerTab.Location = new Point(4, 29);
            layerTab.Size = new Size(980, 267);
            layerTab.Padding = new Padding(3);
            maswTab.Text = UiText.Le();
            maswTab.Name = UiText.LF();
            maswTab.Location = new Point(4, 29);
            maswTab.Size = new Size(980, 267);
            maswTab.Padding = new Padding(3);
            kirilmaTab.Text = UiText.Lf();
            kirilmaTab.Name = UiText.LG();
            kirilmaTab.Location = new Point(4, 29);
            kirilmaTab.Size = new Size(980, 267);
            kirilmaTab.Padding = new Padding(3);
            layerTab.Controls.Add(seismicLayerGrid);
            maswTab.Controls.Add(maswGrid);
            kirilmaTab.Controls.Add(kirilmaGrid);
            seismicTabControl.Controls.Add(layerTab);
            seismicTabControl.Controls.Add(maswTab);
            seismicTabControl.Controls.Add(kirilmaTab);

            pitGrid.SelectionChanged += OnPitSelectionChanged;
            seismicGrid.SelectionChanged += OnSeismicSelectionChanged;
            pitGroupBox.Controls.Add(pitGrid);
            pitLayerGroupBox.Controls.Add(pitLayerGrid);
            seismicGroupBox.Controls.Add(seismicGrid);
            seismicGroupBox.Controls.Add(seismicToolbar);
            seismicTabsGroupBox.Controls.Add(seismicTabControl);
            pitSplitter.Panel1.Controls.Add(pitGroupBox);
            pitSplitter.Panel2.Controls.Add(pitLayerGroupBox);
            lowerSplitter.Panel1.Controls.Add(seismicGroupBox);
            lowerSplitter.Panel2.Controls.Add(seismicTabsGroupBox);
            mainSplitter.Panel1.Controls.Add(pitSplitter);
            mainSplitter.Panel2.Controls.Add(lowerSplitter);
            Controls.Add(mainSplitter);
            AutoScaleDimensions = new SizeF(7f, 15f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(238, 243, 247);
            Name = UiText.Lg();
            Size = new Size(1000, 700);
            ((ISupportInitialize)pitGrid).EndInit();
            ((ISupportInitialize)pitLayerGrid).EndInit();
            ((ISupportInitialize)seismicGrid).EndInit();
            ((ISupportInitialize)seismicLayerGrid).EndInit();
            ((ISupportInitialize)layerCountBox).EndInit();
            ((ISupportInitialize)maswGrid).EndInit();
            ((ISupportInitialize)kirilmaGrid).EndInit();
            ResumeLayout(false);
        }

        private void EditPitGrid()
        {
            // Shortcut entry for the pit grid: a snapshot, then a full ReadPitGrid. The layer grid
            // is not redrawn on this path.
            RunEdit(ReadPitGrid);
        }

        private void EditPitLayers()
        {
            // Shortcut entry for the layer grid: a snapshot, then ReadPitLayers, which rebuilds
            // layers and samples from every row.
            RunEdit(ReadPitLayers);
        }

        private void EditSeismicGrid()
        {
            // Shortcut entry for the series grid: a snapshot, then ReadSeismicGrid, without
            // redrawing the tabs or the summary.
            RunEdit(ReadSeismicGrid);
        }

        private void EditSeismicLayers()
        {
            // Shortcut entry for the seismic layer grid: a snapshot, then ReadSeismicLayers. The
            // computed columns are left as they are.
            RunEdit(ReadSeismicLayers);
        }

        /// <summary>
        /// The MASW and refraction shortcuts both save both level grids through SaveSeismicLevels.
        /// </summary>
        private void EditMaswLevels()
        {
            // The MASW wrapper and the kirilma wrapper run the same action.
            RunEdit(SaveSeismicLevels);
        }

        private void EditKirilmaLevels()
        {
            RunEdit(SaveSeismicLevels);
        }

        /// <summary>
        /// A null value is shown as the placeholder text, not as a number.
        /// </summary>
        internal static string FormatOptional(double? deger, string bicim)
        {
            if (!deger.HasValue)
            {
                // DI is the same text used for a missing Vs30, a missing site class and an empty
                // liquefaction text.
                return UiText.DI();
            }
            // A non-null value is formatted with the caller's format string, including 0 and
            // negative values.
            return GridYardim.FormatNumber(deger.GetValueOrDefault(), bicim);
        }
    }
}
