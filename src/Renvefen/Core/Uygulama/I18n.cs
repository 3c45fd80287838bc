/*
 * Holds every user-visible text as a Turkish/English pair and picks one of them at the moment it
 * is read. Each pair is a Ut whose ToString checks AppOptions.Language on every call, so the
 * shared catalog in U.T never has to be rebuilt when the language changes. U adds helpers for text
 * that is not in the catalog. F formats a catalog entry, Pick chooses between two loose strings,
 * and K passes a pattern and its values to OrtakDil.K. It also gives the names of the system font
 * families for the interface and for headings.
 */
using QuadeLin.Ortak;

namespace Renvefen.Core.Uygulama
{
    /// <summary>
    /// ToString (string dönüşümünde de) geçerli dile göre metni verir.
    /// </summary>
    public readonly record struct Ut(string Tr, string En)
    {
        /// <summary>
        /// The language is checked on each call, not when the Ut is created. In English mode both
        /// strings go to OrtakDil.EnVeyaHedef and its result is returned; in any other language Tr
        /// is returned as it is. A default Ut has both strings null, so in Turkish mode it gives
        /// back null.
        /// </summary>
        public override string ToString() => AppOptions.Language == AppLanguage.English ? OrtakDil.EnVeyaHedef(Tr, En) : Tr;
        /// <summary>
        /// Lets a Ut be passed wherever a string is expected. The language is fixed at the moment
        /// of conversion, so a string stored in a field stays in the old language after a switch.
        /// </summary>
        public static implicit operator string(Ut text) => text.ToString();
        /// <summary>
        /// Gives the same text as ToString, as a property, so it can be read without a cast.
        /// </summary>
        public string S => ToString();
    }

    /// <summary>
    /// These helpers follow the same language rule as Ut but work on ad hoc arguments.
    /// </summary>
    public static class U
    {
        /// <summary>
        /// The template is first resolved to the current language and only then filled in. Its
        /// placeholder indices must stay within args, or string.Format throws a FormatException.
        /// For example, a pair ("{0} adet", "{0} items") with argument 3 gives "3 items" in
        /// English.
        /// </summary>
        public static string F(Ut text, params object[] args) => string.Format(text.ToString(), args);
        /// <summary>
        /// This is the same test that Ut.ToString and Pick use. Read it when code must branch on
        /// the language rather than just choose a text.
        /// </summary>
        public static bool English => AppOptions.Language == AppLanguage.English;

        /// <summary>Arayüz yazı tipi ailesi (sistemin ileti kutusu yazı tipi).</summary>
        public static string Ui => SystemFonts.MessageBoxFont.FontFamily.Name;

        /// <summary>Başlık yazı tipi ailesi (sistemin varsayılan yazı tipi).</summary>
        public static string Fontu => SystemFonts.DefaultFont.FontFamily.Name;

        /// <summary>
        /// Use this for a pair that is not in the catalog. It follows the same rule as Ut.ToString,
        /// but the choice is made once, at the call.
        /// </summary>
        public static string Pick(string tr, string en) => English ? OrtakDil.EnVeyaHedef(tr, en) : tr;

        /// <summary>Biçimli metin: kalıbı etkin dile çevirip değerleri yerleştirir (<see cref="OrtakDil.K(string, object[])"/>).</summary>
        public static string K(string kalip, params object?[] degerler) => OrtakDil.K(kalip, degerler);

        /// <summary>
        /// The catalog of fixed labels. Each field is built once, but because a Ut resolves its
        /// text when it is read, these fields follow later language changes without being created
        /// again.
        /// </summary>
        public static class T
        {
            /// <summary>
            /// Captions for the wizard, the DXF import and the editing tools.
            /// </summary>
            public static readonly Ut Wizard = new Ut("Şev Oluşturma Sihirbazı", "Slope Profile Wizard");
            public static readonly Ut ImportDxf = new Ut("DXF'ten Al", "Import DXF");
            /// <summary>
            /// The Mode entries name the editing modes that can be picked on the drawing surface.
            /// </summary>
            public static readonly Ut ModeSelect = new Ut("Seç / Düzenle", "Select / Edit");
            public static readonly Ut ModePaint = new Ut("Malzeme Boya", "Paint Material");
            public static readonly Ut ModeDraw = new Ut("Bölge Çiz", "Draw Region");
            public static readonly Ut ModeWater = new Ut("Su Seviyesi", "Water Table");
            public static readonly Ut ModeIgnore = new Ut("İhmal", "Ignore");
            public static readonly Ut ModeExtend = new Ut("Kenar Uzat", "Extend Edge");
            public static readonly Ut AddSurcharge = new Ut("Yük Ekle", "Add Surcharge");
            public static readonly Ut SurchargeList = new Ut("Yük Listesi", "Surcharge List");
            public static readonly Ut Undo = new Ut("Geri Al", "Undo");
            public static readonly Ut Redo = new Ut("Yinele", "Redo");
            public static readonly Ut ClosePolygon = new Ut("Çokgeni Kapat", "Close Polygon");
            /// <summary>
            /// View and display toggles, and the choices for which trial surfaces and generators to
            /// show.
            /// </summary>
            public static readonly Ut Fit = new Ut("Modele Sığdır", "Fit View");
            public static readonly Ut Grid = new Ut("Izgara", "Grid");
            public static readonly Ut GridCaption = new Ut("Küçük izgara", "Fine grid");
            public static readonly Ut Snap = new Ut("Yapışma", "Snap");
            public static readonly Ut AllSurfaces = new Ut("Tüm Yüzeyler?", "All Surfaces?");
            public static readonly Ut AllGenerators = new Ut("Tüm Generatörler?", "All Generators?");
            public static readonly Ut Threshold = new Ut("Eşik Yüzeyleri", "Threshold Surfaces");
            public static readonly Ut SafetyMap = new Ut("Emniyet Haritası", "Safety Map");
            public static readonly Ut Settings = new Ut("Ayarlar…", "Settings…");
            /// <summary>
            /// Analysis commands and result windows.
            /// </summary>
            public static readonly Ut Analyze = new Ut("Analiz Et", "Analyse");
            public static readonly Ut CompareMethods = new Ut("Yöntemleri Karşılaştır", "Compare Methods");
            public static readonly Ut SurfaceListButton = new Ut("Yüzey Listesi", "Surface List");
            public static readonly Ut ReportButton = new Ut("Rapor…", "Report…");
            public static readonly Ut Automatic = new Ut("Otomatik", "Automatic");
            /// <summary>
            /// Top-level menu captions, followed by items from the Help and Data menus.
            /// </summary>
            public static readonly Ut MenuFile = new Ut("Dosya", "File");
            public static readonly Ut MenuData = new Ut("Veri", "Data");
            public static readonly Ut MenuView = new Ut("Görünüm", "View");
            public static readonly Ut MenuAnalysis = new Ut("Analiz", "Analysis");
            public static readonly Ut MenuHelp = new Ut("Yardım", "Help");
            public static readonly Ut SampleModel = new Ut("Örnek Model", "Sample Model");
            public static readonly Ut HowToUse = new Ut("Nasıl Kullanılır?", "How to Use?");
            public static readonly Ut CreateManual = new Ut("PDF Kılavuzu Oluştur", "Create PDF Manual");
            public static readonly Ut RemoveDuplicates = new Ut("Yinelenenleri Sil", "Remove Duplicates");
            /// <summary>
            /// Captions for the materials, supports and regions panels and for their buttons.
            /// </summary>
            public static readonly Ut Materials = new Ut("Malzemeler", "Materials");
            public static readonly Ut SupportElements = new Ut("Destek Elemanları", "Support Elements");
            public static readonly Ut Regions = new Ut("Bölgeler", "Regions");
            public static readonly Ut Add = new Ut("Ekle", "Add");
            public static readonly Ut Library = new Ut("Kütüphane…", "Library…");
            public static readonly Ut Delete = new Ut("Sil", "Delete");
            public static readonly Ut Colour = new Ut("Renk…", "Colour…");
            public static readonly Ut AddSupport = new Ut("Destek Ekle", "Add Support");
            public static readonly Ut SelectedPoint = new Ut("Seçili Nokta", "Selected Point");
            public static readonly Ut NoSelection = new Ut("Seçim yok", "No selection");
            public static readonly Ut Move = new Ut("Taşı", "Move");
            /// <summary>
            /// Labels for the seismic and required safety settings.
            /// </summary>
            public static readonly Ut AnalysisAndSeismic = new Ut("Analiz ve Deprem", "Analysis and Seismic");
            public static readonly Ut SeismicEffect = new Ut("Deprem etkisi", "Seismic effect");
            public static readonly Ut MinSlices = new Ut("Min. Dilim Sayısı", "Min. Slice Count");
            public static readonly Ut RequiredStatic = new Ut("Gerekli Statik Güvenlik", "Required Static Safety");
            public static readonly Ut RequiredSeismic = new Ut("Gerekli Sismik Güvenlik", "Required Seismic Safety");
            /// <summary>
            /// The Col entries are table column headings. Several of them are symbols with units,
            /// so both strings in the pair are the same and the heading reads the same in either
            /// language.
            /// </summary>
            public static readonly Ut ColNo = new Ut("No", "No");
            public static readonly Ut ColArea = new Ut("Alan (m²)", "Area (m²)");
            public static readonly Ut ColKind = new Ut("Tür", "Kind");
            public static readonly Ut ColMaterial = new Ut("Malzeme", "Material");
            public static readonly Ut ColWidth = new Ut("Genişlik (m)", "Genişlik (m)");
            public static readonly Ut ColAlpha = new Ut("α (°)", "α (°)");
            public static readonly Ut ColLength = new Ut("Uzunluk (m)", "Uzunluk (m)");
            public static readonly Ut ColWeight = new Ut("W (kN/m)", "W (kN/m)");
            public static readonly Ut ColEffWeight = new Ut("Wefct. (kN/m)", "Wefct. (kN/m)");
            public static readonly Ut ColCohesion = new Ut("c (kPa)", "c (kPa)");
            public static readonly Ut ColPhi = new Ut("φ (°)", "φ (°)");
            public static readonly Ut ColTanPhi = new Ut("tanφ", "tanφ");
            public static readonly Ut ColHw = new Ut("h_w (m)", "h_w (m)");
            public static readonly Ut ColU = new Ut("Uortalama (kN/m)", "Uortalama (kN/m)");
            public static readonly Ut ColUb = new Ut("Uwb (kN/m)", "Uwb (kN/m)");
            public static readonly Ut ColCb = new Ut("cb (kPa)", "cb (kPa)");
            public static readonly Ut ColNeff = new Ut("N_eff (kN/m)", "N_eff (kN/m)");
            public static readonly Ut ColMAlpha = new Ut("mα (orijinal)", "mα (orijinal)");
            public static readonly Ut ColDriving = new Ut("Dinle (kN/m)", "F (kN/m)");
            public static readonly Ut ColResisting = new Ut("Direnç (kN/m)", "R (kN/m)");
            /// <summary>
            /// Short words for table cells and state values, such as kinds of body, safe or risk
            /// verdicts, and the static or seismic load cases.
            /// </summary>
            public static readonly Ut Soil = new Ut("Zemin", "Soil");
            public static readonly Ut RigidBlock = new Ut("Rijit blok", "Rigid block");
            public static readonly Ut Structure = new Ut("Yapı", "Structure");
            public static readonly Ut Ignored = new Ut("İhmal", "Ignored");
            public static readonly Ut Pass = new Ut("Güvenli", "Safe");
            public static readonly Ut Fail = new Ut("Risk", "Risk");
            public static readonly Ut Static = new Ut("Statik", "Static");
            public static readonly Ut SeismicUp = new Ut("Sismik↑", "Seismic↑");
            public static readonly Ut SeismicDown = new Ut("Sismik↓", "Seismic↓");
            public static readonly Ut Mode = new Ut("Mod", "Mode");
            /// <summary>
            /// Dialog buttons. No2 holds the "No" answer to a yes/no question, while ColNo holds
            /// the "No" column heading.
            /// </summary>
            public static readonly Ut Ok = new Ut("Tamam", "OK");
            public static readonly Ut Cancel = new Ut("İptal", "Cancel");
            public static readonly Ut Apply = new Ut("Uygula", "Apply");
            public static readonly Ut Close = new Ut("Kapat", "Close");
            public static readonly Ut Defaults = new Ut("Varsayılanlar", "Defaults");
            public static readonly Ut Sort = new Ut("Sırala", "Sort");
            public static readonly Ut Edit = new Ut("Düzenle…", "Edit…");
            public static readonly Ut Yes = new Ut("Evet", "Yes");
            public static readonly Ut No2 = new Ut("Hayır", "No");
            /// <summary>
            /// Titles for message boxes and for the warnings shown before an analysis.
            /// </summary>
            public static readonly Ut Error = new Ut("Hata", "Error");
            public static readonly Ut Warning = new Ut("Uyarı", "Warning");
            public static readonly Ut Information = new Ut("Bilgi", "Information");
            public static readonly Ut InvalidValue = new Ut("Geçersiz Değer", "Invalid Value");
            public static readonly Ut MissingData = new Ut("Eksik Veri", "Missing Data");
            public static readonly Ut AnalysisNotRun = new Ut("Analiz Didilmedi", "Analysis Not Run");
            public static readonly Ut NoCriticalSurface = new Ut("Kritik Yüzey Yok", "No Critical Surface");
            public static readonly Ut AnalysisFailed = new Ut("Analiz Sorunsuz Bitmedi", "Analysis Failed");
            public static readonly Ut ModelWarning = new Ut("Model Uyarısı", "Model Warning");
            public static readonly Ut ContinueAnalysis = new Ut("Yine de analiz et?", "Analyse anyway?");
            /// <summary>
            /// Descriptions of file types for the open and save dialogs.
            /// </summary>
            public static readonly Ut DxfFile = new Ut("DXF dosyası", "DXF file");
            public static readonly Ut WordFile = new Ut("Word dosyası (HTML biçimi)", "Word file (HTML format)");
            public static readonly Ut TextFile = new Ut("Metin dosyası", "Text file");
            public static readonly Ut JpegFile = new Ut("JPEG dosyası", "JPEG file");
            public static readonly Ut AllFiles = new Ut("Tüm dosyalar", "All files");
            /// <summary>
            /// Names of the kinds of trial-surface generator that AllGenerators refers to.
            /// NotGenerated is attached to a generator that produced nothing.
            /// </summary>
            public static readonly Ut GenEntryExit = new Ut("Giriş–Çıkış", "Entry–Exit");
            public static readonly Ut GenCentreGrid = new Ut("Merkez ızgarası", "Centre grid");
            public static readonly Ut GenThreePoint = new Ut("Üç nokta", "Three-point");
            public static readonly Ut GenLayerTangent = new Ut("Tabaka teğet", "Layer tangent");
            public static readonly Ut GenComposite = new Ut("Bileşik", "Composite");
            public static readonly Ut GenWeakLayer = new Ut("Zayıf tabaka", "Weak layer");
            public static readonly Ut GenWedge = new Ut("Blok (kunî)", "Wedge block");
            public static readonly Ut GenUndermining = new Ut("Kazı altı oyma", "Undermining");
            public static readonly Ut NotGenerated = new Ut("üretilmedi", "not generated");
            /// <summary>
            /// Words for the view overlays and for the model checks.
            /// </summary>
            public static readonly Ut TrialSurfaces = new Ut("Deneme Yüzeyleri", "Trial Surfaces");
            public static readonly Ut Gap = new Ut("Aralık", "Gap");
            public static readonly Ut UnassignedRegions = new Ut("Atanmamış Bölgeler", "Unassigned Regions");
            public static readonly Ut OpenCorners = new Ut("Açık Köşeler", "Open Corners");
            /// <summary>
            /// Short status messages shown after editing actions on nodes, loads and the library.
            /// </summary>
            public static readonly Ut NodeAdded = new Ut("Düğüm Eklendi", "Node Added");
            public static readonly Ut Snapped = new Ut("Yapıştırıldı", "Snapped");
            public static readonly Ut Node = new Ut("Düğüm", "Node");
            public static readonly Ut SurchargeDefined = new Ut("Yük Tanımlandı", "Surcharge Defined");
            public static readonly Ut SurchargeAdded = new Ut("Yük Eklendi", "Surcharge Added");
            public static readonly Ut LibraryAddedOne = new Ut("Kütüphaneye Eklendi (1)", "Added to Library (1)");
            public static readonly Ut LibraryAddedMany = new Ut("Kütüphaneye Eklendi", "Added to Library");
            public static readonly Ut NoSurchargeYet = new Ut("Henüz Yük Yok", "No Surcharge Yet");
            public static readonly Ut NoSurchargeTitle = new Ut("Yaklaşım Bindirme Yükü", "Approach Surcharge");
            /// <summary>
            /// Message used when undermining is asked for but no wedge block has been drawn.
            /// </summary>
            public static readonly Ut UnderminingNeedsBlock = new Ut("Kama blok çizilmedi (rijit blok modu)", "Wedge block not drawn (rigid-block mode)");
            /// <summary>
            /// Labels for the display of surfaces above the threshold safety value.
            /// </summary>
            public static readonly Ut ThresholdShowing = new Ut("Gösteriliyor", "Showing");
            public static readonly Ut ThresholdNone = new Ut("Geçmiş Yüzey Yok", "No Surfaces Above Threshold");
            public static readonly Ut ThresholdLabel = new Ut("Eşik Güvenlik", "Threshold safety");
        }
    }
}
