/*
 * Holds the fixed two-language texts of the slope stability calculation report, plus a few helpers
 * that turn texts into output strings. R.F calls ToString on an Rt value and passes the result to
 * string.Format with the given arguments. Any literal brace in a text used with F must therefore
 * be written doubled, or Format throws a FormatException. R.English reads AppOptions.Language on
 * every access, so a language change affects later calls straight away. R.Pick returns the Turkish
 * argument unless English is active; in that case it hands both strings to OrtakDil.EnVeyaHedef.
 * The nested T class is only a set of static readonly fields, each built with new from a Turkish
 * slot followed by an English slot.
 */
namespace Renvefen.Core.Uygulama
{
    /// <summary>
    /// Rapor tablosu/etiket çiftlerinin tek kayıt noktası. Etkin dil
    /// <see cref="AppOptions"/> üzerinden seçilir.
    /// </summary>
    public static class R
    {
        /// <summary>Biçimli metin — yer tutucular her iki dilde de `{0}` olarak kalır.</summary>
        public static string F(Rt text, params object[] args) => string.Format(text.ToString(), args);

        /// <summary>Etkin dil İngilizce mi? (AppOptions.Language)</summary>
        public static bool English => AppOptions.Language == AppLanguage.English;

        /// <summary>English → en, aksi halde tr.</summary>
        public static string Pick(string tr, string en) => English ? QuadeLin.Ortak.OrtakDil.EnVeyaHedef(tr, en) : tr;

        /// <summary>
        /// The fields are initialised once, the first time T is touched, and keep both language
        /// forms from then on. A later change of AppOptions.Language therefore never requires them
        /// to be rebuilt. No field refers to another, so the order of declarations has no effect on
        /// the values. Adding a text means adding one field with both slots filled; leaving the
        /// English slot equal to the Turkish one makes that text look the same in both languages.
        /// </summary>
        public static class T
        {
            /// <summary>
            /// Main heading of the generated report. The Turkish and English titles are independent
            /// strings, so a change to one wording does not carry over to the other.
            /// </summary>
            public static readonly Rt ReportTitle = new("Stabilite Analizi Hesap Raporu", "Slope Stability Calculation Report");
            /// <summary>Progress messages and figure file names of the report assembly.</summary>
            public static readonly Rt KaplamaProgress = new("Kaplama tahkiki", "Facing check");
            /// <summary>
            /// Progress texts such as this one, GroundwaterFigures and MechFigures differ only in
            /// wording between the languages. None of them carries a trailing colon or counter, so
            /// any step number or detail has to be added by whoever shows the message.
            /// </summary>
            public static readonly Rt SummaryFigures = new("Özet şekilleri", "Summary figures");
            /// <summary>
            /// Figure file name rather than a heading. Turkish and English runs produce different
            /// names, so any code that writes a figure under this name and later looks it up must
            /// read the same field under the same active language.
            /// </summary>
            public static readonly Rt OverviewPng = new("genel_bakis.png", "overview.png");
            public static readonly Rt GroundwaterFigures = new("Yeraltı suyu şekilleri", "Groundwater figures");
            /// <summary>
            /// Like OverviewPng, this name uses only plain ASCII letters, an underscore and the
            /// .png extension. The neighbouring heading texts use Turkish letters such as ı and ş;
            /// a new file-name entry should keep to the same plain character set in both slots.
            /// </summary>
            public static readonly Rt GroundwaterPng = new("yeralti_suyu.png", "groundwater.png");
            public static readonly Rt MechFigures = new("Mekanizma şekilleri", "Mechanism figures");
            public static readonly Rt MethodsProgress = new("Metot karşılaştırması", "Method comparison");
            public static readonly Rt Comparison = new("Karşılaştırma", "Comparison");
            /// <summary>
            /// Both slots end in a colon followed by a space, so the text is meant to be prefixed
            /// directly to a name or value. Removing the trailing space would run the label into
            /// whatever is appended.
            /// </summary>
            public static readonly Rt SensComparison = new("Hassasiyet: ", "Sensitivity: ");
            /// <summary>
            /// Final progress text. It is a complete word in both languages and is used without
            /// further formatting.
            /// </summary>
            public static readonly Rt Done = new("Tamamlandı", "Done");

            /// <summary>
            /// Contents2 further down holds exactly the same Turkish and English pair. Editing the
            /// wording of one does not change the other, so both need the same edit to stay
            /// consistent.
            /// </summary>
            public static readonly Rt Contents = new("İçindekiler", "Table of Contents");
            public static readonly Rt FigureList = new("Şekil Listesi", "List of Figures");
            public static readonly Rt TableList = new("Tablo Listesi", "List of Tables");
            public static readonly Rt SymbolList = new("Sembol Listesi", "List of Symbols");
            /// <summary>
            /// Cover-page field labels, from Project through SoilReport. They are plain nouns with
            /// no colon, so any separator between label and value comes from the layout code.
            /// </summary>
            public static readonly Rt Project = new("Proje", "Project");
            public static readonly Rt Client = new("Müşteri", "Client");
            public static readonly Rt Location = new("Konum", "Location");
            /// <summary>
            /// Both slots use a spaced slash between the two terms. Output therefore shows a
            /// combined label, not two separate fields.
            /// </summary>
            public static readonly Rt Parcel = new("Ada / Parsel", "Block / Parcel");
            public static readonly Rt ProjectNumber = new("Proje No", "Project No");
            /// <summary>
            /// Same Turkish and English pair as AnalysisSection below, two fields with identical
            /// content.
            /// </summary>
            public static readonly Rt Section = new("Analiz Kesiti", "Analysis Section");
            public static readonly Rt Revision = new("Revizyon", "Revision");
            public static readonly Rt Company = new("Firma", "Company");
            /// <summary>
            /// Signature further down repeats this exact pair. A wording change has to be made in
            /// both fields if cover and signature labels are to match.
            /// </summary>
            public static readonly Rt PreparedBy = new("Hazırlayan", "Prepared by");
            public static readonly Rt CheckedBy = new("Kontrol", "Checked by");
            public static readonly Rt Date = new("Tarih", "Date");
            public static readonly Rt SoilReport = new("Zemin Raporu", "Soil Report");

            /// <summary>
            /// Ten numbered-section headings, SecIntro to SecConclusion, listed in the order the
            /// sections appear in these names. Each is a title-cased phrase without a number; any
            /// section numbering has to come from elsewhere.
            /// </summary>
            public static readonly Rt SecIntro = new("Amaç ve Kapsam", "Purpose and Scope");
            public static readonly Rt SecSite = new("Konum ve Zemin Etütleri", "Location and Site Investigations");
            public static readonly Rt SecGeometry = new("Çizim ve Geometri", "Drawing and Geometry");
            public static readonly Rt SecMaterials = new("Malzeme Özellikleri", "Material Properties");
            public static readonly Rt SecWater = new("Su Gözlemleri", "Water Observations");
            public static readonly Rt SecStructures = new("Yapılar", "Structures");
            public static readonly Rt SecMethod = new("Kullanılan Metotlar", "Methods Used");
            public static readonly Rt SecResults = new("Hesap Sonuçları", "Calculation Results");
            public static readonly Rt SecSlices = new("Şerit ve Denklem Ayrıntıları", "Slice and Equation Details");
            public static readonly Rt SecConclusion = new("Sonuç ve Değerlendirme", "Conclusion and Evaluation");

            /// <summary>
            /// Sub-headings used inside the result sections. Several share their exact pair with a
            /// Cap field further down: Overview with CapOverview, ToeGlobal with CapToeGlobal,
            /// Mechanisms with CapMechanisms, and MethodComparison with CapMethods. Changing one
            /// wording leaves its twin unchanged.
            /// </summary>
            public static readonly Rt Overview = new("Analiz Özeti", "Analysis Summary");
            public static readonly Rt LoadCases = new("Yük Durumları ve Koşullar", "Load Cases and Conditions");
            public static readonly Rt ToeGlobal = new("Ayak ve Genel Kayma", "Toe and Global Sliding");
            public static readonly Rt SensitivityHeading = new("En Hassas Parametreler", "Most Sensitive Parameters");
            public static readonly Rt Mechanisms = new("Kayma Mekanizmaları", "Failure Mechanisms");
            public static readonly Rt MethodComparison = new("Metot Karşılaştırması", "Method Comparison");
            public static readonly Rt Notes = new("Notlar", "Notes");
            public static readonly Rt Dimensions = new("Boyutlar", "Dimensions");
            public static readonly Rt GroundCoordinates = new("Zemin Noktaları", "Ground Points");
            public static readonly Rt AreaSchedule = new("Alanlar", "Areas");
            public static readonly Rt AnalysisSection = new("Analiz Kesiti", "Analysis Section");

            /// <summary>
            /// Table column labels start here. This field has the same text in both slots, so that
            /// column header reads identically in either language.
            /// </summary>
            public static readonly Rt No = new("No", "No");
            public static readonly Rt Name = new("Ad", "Name");
            public static readonly Rt Kind = new("Tür", "Type");
            public static readonly Rt Material = new("Malzeme", "Material");
            public static readonly Rt Value = new("Değer", "Value");
            public static readonly Rt Unit = new("Birim", "Unit");
            public static readonly Rt Quantity = new("Nicelik", "Quantity");
            public static readonly Rt Description = new("Açıklama", "Description");
            public static readonly Rt Symbol = new("Sembol", "Symbol");
            public static readonly Rt Result = new("Sonuç", "Result");
            public static readonly Rt Required = new("Gereken", "Required");
            public static readonly Rt Ratio = new("Oran", "Ratio");
            public static readonly Rt Loading = new("Yükleme", "Loading");
            public static readonly Rt Generator = new("Üretici", "Generator");
            public static readonly Rt Entry = new("Giriş", "Entry");
            public static readonly Rt Exit = new("Çıkış", "Exit");
            public static readonly Rt Depth = new("Derinlik", "Depth");
            public static readonly Rt SurfaceCount = new("Yüzey Sayısı", "Surface Count");
            /// <summary>
            /// Column or summary label for the minimum factor of safety among the evaluated
            /// surfaces. The label itself carries no symbol or unit.
            /// </summary>
            public static readonly Rt LowestFactor = new("En Düşük Güvenlik Katsayısı", "Lowest Safety Factor");
            public static readonly Rt Method = new("Metot", "Method");
            public static readonly Rt Equilibrium = new("Denge", "Equilibrium");
            public static readonly Rt FailureMode = new("Göçme Tipi", "Failure Mode");

            /// <summary>
            /// Labels and verdict words for assessment and sensitivity tables. Pass/Fail,
            /// Adequate/Inadequate and Converged/NotConverged form opposing pairs, so a change to
            /// one word usually needs the matching change to its partner.
            /// </summary>
            public static readonly Rt Assessment = new("Değerlendirme", "Assessment");
            public static readonly Rt Parameter = new("Parametre", "Parameter");
            public static readonly Rt Deviation = new("Sapma", "Deviation");
            public static readonly Rt EffectRange = new("Etki Aralığı", "Effect Range");
            /// <summary>
            /// The Turkish verdict words are Geçti and Kaldı. Kaldı is also quoted inside
            /// AdequateButSubcheckFails and SubcheckFailsHeader, so renaming this word leaves those
            /// sentences referring to the old term.
            /// </summary>
            public static readonly Rt Pass = new("Geçti", "Pass");
            public static readonly Rt Fail = new("Kaldı", "Fail");
            public static readonly Rt Adequate = new("Yeterli", "Adequate");
            public static readonly Rt Inadequate = new("Yetersiz", "Inadequate");
            public static readonly Rt Converged = new("Yakınsadı", "Converged");
            public static readonly Rt NotConverged = new("Yakınsamadı", "Not converged");
            public static readonly Rt Undefined = new("Tanımsız", "Undefined");
            /// <summary>
            /// Both slots hold the same em dash character. Cells using this field look identical
            /// whatever language is active.
            /// </summary>
            public static readonly Rt None = new("—", "—");
            public static readonly Rt Static = new("Statik", "Static");
            /// <summary>
            /// The Turkish slots of SeismicUp and SeismicDown describe the direction in words,
            /// while the English slots spell out the coefficient signs as Kh+Kv and Kh-Kv. The two
            /// languages are therefore not literal translations of each other.
            /// </summary>
            public static readonly Rt SeismicUp = new("Deprem Yukarı", "Seismic Kh+Kv");
            public static readonly Rt SeismicDown = new("Deprem Aşağı", "Seismic Kh-Kv");
            public static readonly Rt ToeFailure = new("Ayak Taşıma Göçmesi", "Toe Bearing Failure");
            public static readonly Rt GlobalFailure = new("Genel Kayma", "Global Sliding");
            /// <summary>
            /// Eight surface-generator names follow, through GenUndermining. Each is a short
            /// title-cased label, suitable for a table cell or legend entry.
            /// </summary>
            public static readonly Rt GenEntryExit = new("Giriş-Çıkış Blokları", "Entry-Exit Blocks");
            public static readonly Rt GenCentreGrid = new("Merkez Izgarası", "Centre Grid");
            public static readonly Rt GenThreePoint = new("Üç Nokta Dairesi", "Three-point Circle");
            public static readonly Rt GenLayerTangent = new("Tabaka Teğeti", "Layer Tangent");
            public static readonly Rt GenComposite = new("Bileşik Yay", "Composite Arc");
            public static readonly Rt GenWeakLayer = new("Zayıf Tabaka", "Weak Layer");
            public static readonly Rt GenWedge = new("Çift Kama", "Double Wedge");
            public static readonly Rt GenUndermining = new("Alttan Oyulma", "Undermining");
            /// <summary>
            /// Threshold values are written into the text itself, with a decimal comma in Turkish
            /// (1,5 and 2,0) and a point in English (1.5 and 2.0). Changing a threshold means
            /// editing both slots in each language's decimal style; nothing here formats those
            /// numbers at run time.
            /// </summary>
            public static readonly Rt ScopeDefault = new("Bu rapor FS ≥ 1,5 (geçici inşaat — 5.1.4.4-c); kalıcı yapılarda FS ≥ 2,0 ön görülüyor.", "This report assumes FS ≥ 1.5 (temporary construction, 5.1.4.4-c); FS ≥ 2.0 is likely for permanent works.");
            public static readonly Rt SoilReportNote = new("Ayrı sayfada taranmış zemin raporu ekte verilir; bu bölümde seçili zemin raporu özeti yer alır.", "A scanned soil report is attached on a separate page; this section contains a summary of the selected soil report.");
            /// <summary>
            /// Short lead-in phrase without final punctuation. The next two fields continue it as
            /// sentence endings.
            /// </summary>
            public static readonly Rt GoverningCase = new("Kritik yük durumu", "Governing load case");
            /// <summary>
            /// Starts lower-case and ends with a full stop, in both languages. It reads as the end
            /// of a sentence whose subject comes before it. IsNotAdequate has the same shape.
            /// </summary>
            public static readonly Rt IsAdequate = new("etkin yük durumu için yeterlidir.", "is adequate for the governing load case.");
            public static readonly Rt IsNotAdequate = new("etkin yük durumu için yetersizdir.", "is not adequate for the governing load case.");
            /// <summary>
            /// Full version of the load-case introduction, which mentions the user-defined seismic
            /// forces. LoadCaseIntroStatic on the next line is the variant that restricts the
            /// statement to the static case.
            /// </summary>
            public static readonly Rt LoadCaseIntro = new("Analiz, en elverişsiz kayma giriş/çıkış bloklarında bu yük durumları (ve her durumda kullanıcının tanımladığı sismik kuvvetler, FS = R/Q ile) altında değerlendirilir.", "The analysis evaluates the least favourable entry/exit failure blocks under these load cases, plus any seismic forces the user defines in each case (FS = R/Q).");
            public static readonly Rt LoadCaseIntroStatic = new("Analiz, en elverişsiz kayma giriş/çıkış bloklarında yalnız statik durum (FS = R/Q) altında değerlendirilir.", "The analysis evaluates the least favourable entry/exit failure blocks under the static case only (FS = R/Q).");
            /// <summary>
            /// SeismicNotExamined is worded for the load-case section, and ConclusionNoSeismic for
            /// the conclusion. Both state that Kh/Kv was not examined separately.
            /// </summary>
            public static readonly Rt SeismicNotExamined = new("Deprem Kh/Kv için ayrıca inceleme yapılmamış; bu değerlendirme yalnız yük durumları içindir.", "Seismic Kh/Kv has not been examined separately; this assessment applies to the load cases only.");
            public static readonly Rt ConclusionNoSeismic = new("Deprem Kh/Kv ile ayrıca inceleme yapılmamıştır.", "Seismic Kh/Kv has not been examined separately.");
            /// <summary>
            /// Ends with a colon in both languages, so it introduces whatever list of failing
            /// sub-checks is placed after it. It quotes the Turkish verdict word Kaldı literally in
            /// the Turkish slot and Fail in the English slot.
            /// </summary>
            public static readonly Rt AdequateButSubcheckFails = new("Bu rapordaki yük durumları kendi içinde yeterlidir; ancak aşağıdaki denge dışı alt denetimler Kaldı — ilgili iksa, zemin iyileştirme veya taşıma kapasitesi denetimi ayrı bir değerlendirme olarak sunulmalıdır (nihai mühendislik kararı):", "The load cases in this report are adequate on their own; however the non-equilibrium sub-checks below are marked Fail — the relevant retaining, ground-improvement or bearing-capacity check should be presented as a separate assessment (the final engineering decision remains):");
            /// <summary>
            /// Contains less-than signs and decimal numbers written per language (1,0 and 1.0).
            /// None of these characters is special to string.Format; only braces are.
            /// </summary>
            public static readonly Rt SubcheckFailsHeader = new("Kaldı olan denge dışı alt denetimler (R < Q / FS < 1,0):", "Non-equilibrium sub-checks marked Fail (R < Q / FS < 1.0):");
            /// <summary>
            /// Explains how the Ratio column is read. The limits FS &lt; 1,0 and MOS &lt; 0 appear
            /// as literal text with language-specific decimal marks.
            /// </summary>
            public static readonly Rt RatioNote = new("Oran: gereken değere göre (FS < 1,0; MOS < 0), n.b. yük/mesafe oranlarında elverişli azalan).", "Ratio: against the required value (FS < 1.0; MOS < 0), n.b. for load/distance ratios where a smaller value is favourable).");
            public static readonly Rt MechanismIntro = new("Bu bölüm, kritik yükleme koşulu için en düşük güvenlik katsayısını veren kayma mekanizmalarını verir. Şekil 9.4.4.1-1 ve Şekil 9.4.4.1-2, TBDY 2019 gevşemiş eğim yüzeyi giriş bloklarını gösterir.", "Mechanisms governing the lowest safety factor under the critical loading condition. Figures 9.4.4.1-1 and 9.4.4.1-2 show TBDY 2019 entry blocks in the loosened sloping crest.");
            /// <summary>
            /// Neither slot ends with a full stop, unlike most intro paragraphs here. Any sentence
            /// end has to be supplied where the text is placed.
            /// </summary>
            public static readonly Rt MethodIntro = new("Hesaplar dilim kuvvet dengesi metodu ile yapılmıştır. Sonuç özetleri kritik yük durumu için verilir", "Calculations follow the limit equilibrium slice method; summaries are given for the critical condition");
            /// <summary>
            /// Label for the safety-factor spread. SpreadWide and SpreadNarrow are its two
            /// explanatory follow-ups, and SpreadWide holds the 0,5 or 0.5 limit as literal text.
            /// </summary>
            public static readonly Rt Spread = new("Giriş-çıkış çifti güvenlik katsayısı aralığı", "Entry-exit pair safety factor spread");
            public static readonly Rt SpreadWide = new("0,5'ten büyük olanlar yüksek sensitiviteli kabul edilip aşağıda ayrı ele alınmıştır", "Those exceeding 0.5 are treated as high sensitivity below");
            public static readonly Rt SpreadNarrow = new("Dar aralık metot kararsızlığına işaret eder", "A narrow range indicates method instability");
            /// <summary>
            /// Long paragraph listing height bands and Sm limits as literal text in both languages.
            /// Any change to those values must be made in both slots, keeping the comma decimals in
            /// Turkish and points in English.
            /// </summary>
            public static readonly Rt ToeGlobalIntro = new("Ayak taşıma göçmesi ve sığ genel kayma mekanizmaları kritik koşulda incelenir. Genel kayma şerit limiti (Sm_general), TBDY 2019 Tablo 9.1 (logaritmik) — 0.35 (5<H≤15 m), 0.45/0.50 (15<H≤30), 0.55/0.60 (H>30); H≤5 m olabilir, loglineer enterpolasyon; H≤15 ve α<45° iken H<5 m olabilir ama Sm≤0.35 uygulanır. Dik duvar Sm≥0.35 — analız programı farklı tablo kullanıyorsa karşılaştırın. 9.4.3 altıgen bloklar bu reçeteye göre üretilir.", "Toe bearing failure and shallow global sliding mechanisms are examined under the critical condition. Generic sliding block limit (Sm_general), TBDY 2019 Table 9.1 (logarithmic) — 0.35 (5<H≤15 m), 0.45/0.50 (15<H≤30), 0.55/0.60 (H>30); H≤5 m may, loglinear interpolation; for H≤15 and α<45° even H<5 m may, but Sm≤0.35 applies. Vertical wall Sm≥0.35 — compare if the analysis program uses a different table. The 9.4.3 six-sided blocks are generated per this recipe.");
            /// <summary>
            /// ToeGoverns and GlobalGoverns are alternative conclusion sentences, each naming the
            /// lower of the two mechanisms.
            /// </summary>
            public static readonly Rt ToeGoverns = new("Ayak göçmesi en düşük — topuk iksası/temel bölgesi kritik.", "Toe failure is lowest — heel retaining/foundation area is critical.");
            public static readonly Rt GlobalGoverns = new("Genel kayma en düşük — daha derin ıslah gerekebilir.", "Global sliding is lowest — deeper treatment may be needed.");
            /// <summary>
            /// The percentage sign comes before the number in Turkish (±%20, ±%10) and after it in
            /// English (±20%, ±10%). Edits must follow each language's own order.
            /// </summary>
            public static readonly Rt SensitivityIntro = new("En kritik kayma yüzeyi girişleri için parametre ±%20 ile yeniden tarama (yük/genel etki derslerinin yönü sahte yakınlaşmada korunur) ve geometri/veri askıda (TBDY 3.8.6.4-a/c). ΔFS, ±%20 faktöre göre kayma yüzeyi-duyarlılığıdır; TBDY karakteristik değer ±%10 için ΔFS ≤ 0.16.", "Parameter ±20% re-scan (the direction of load/general-effect lessons is retained under false convergence) and geometry/data held (TBDY 3.8.6.4-a/c) for the most critical slip surface entries. ΔFS is slip-surface sensitivity per the ±20% factor; TBDY characteristic value for ±10% is ΔFS ≤ 0.16.");
            public static readonly Rt MostSensitive = new("En hassas parametre", "Most sensitive parameter");
            public static readonly Rt SliceIntro = new("Giriş/çıkış bloklarının kayma, geometri, basınç ve güvenlik özeti.", "Slip surface, geometry, pressure and safety summary of the entry/exit blocks.");
            public static readonly Rt PolygonalNote = new("Poligonal mekanizmalarda kesit, iki yüzey arasındaki boylamsal bantlara bölünür; yanal kesme kuvvetleri 9.3.7.4 formülasyonu ile hesaplanır.", "For polygonal mechanisms the section is divided into longitudinal bands between two surfaces; interslice shear forces are computed per 9.3.7.4.");
            /// <summary>
            /// Lists unit names as literal text. These names are not tied to any unit conversion,
            /// so changing a unit in the calculations leaves this note unchanged.
            /// </summary>
            public static readonly Rt UnitsNote = new("Boyutlandırma tabloları N/m cinsinden gerekli kapasite ve net basınçlıdır; σ, EP/HP, τ yanal kuvvet, TP/TPE ankraj ve M_EP/M_HP/M_TP/M_R denklemlerinde kullanılan liman-çıkış birimleri kPa·m, N·m, kN, N·m/m ve N·m olarak sunulur; 1 TPE=1 HP.", "Sizing tables show required capacity, net pressure in N/m; σ, EP/HP, τ interslice force, TP/TPE anchor forces and the M_EP/M_HP/M_TP/M_R equation columns use port-exit units kPa·m, N·m, kN, N·m/m and N·m; 1 TPE=1 HP.");
            /// <summary>
            /// Describes the plane strain assumption per unit width of one metre. Both slots spell
            /// out the same 1 m.
            /// </summary>
            public static readonly Rt PlaneStrain = new("Düzlem şekil değiştirme (birim genişlik, 1 m)", "Plane strain (unit width, 1 m)");
            /// <summary>
            /// BasisTbdyOnly and BasisAutomatic are the two basis labels. BasisAutomatic has the
            /// same pair as the Automatic field further down.
            /// </summary>
            public static readonly Rt BasisTbdyOnly = new("Yalnız TBDY 2019", "TBDY 2019 only");
            public static readonly Rt BasisAutomatic = new("Otomatik", "Automatic");
            /// <summary>
            /// Starts with a warning sign character in both slots. Output that cannot show that
            /// character will display a replacement glyph.
            /// </summary>
            public static readonly Rt TbdyOnlyWarning = new("⚠ TBDY 9.1/9.2 altı-kenar blokları yalnızca uyarlama dokunuşuyla üretilmiştir (bağ > 8 m, kaya/sunma > 30 m, ≤ 2 m) — resmî TBDY 2019 jeoteknik hesap ek raporu değildir.", "⚠ TBDY 9.1/9.2 six-sided blocks generated with adaptation touches only (bonding > 8 m, rock/presentation > 30 m, ≤ 2 m) — not the official TBDY 2019 Geotechnical Report Annex.");
            /// <summary>
            /// Both slots end with a full stop and a space, so another sentence can be appended
            /// directly. ConclusionInadequate follows the same pattern with the opposite
            /// inequalities.
            /// </summary>
            public static readonly Rt ConclusionAdequate = new("(FS ≥ 1,00, MOS ≥ 0). ", "(FS ≥ 1.00, MOS ≥ 0). ");
            public static readonly Rt ConclusionInadequate = new("(FS < 1,00, MOS < 0). ", "(FS < 1.00, MOS < 0). ");

            /// <summary>
            /// Same pair as PreparedBy on the cover page.
            /// </summary>
            public static readonly Rt Signature = new("Hazırlayan", "Prepared by");
            /// <summary>
            /// The standards cited differ between slots: the Turkish text names TS EN 1997-1, and
            /// the English text names EN 1997-1.
            /// </summary>
            public static readonly Rt CodeLine = new("Bu rapor, RENVEFEN tarafından TBDY 2019 ve TS EN 1997-1 esas alınarak düzenlenmiş ve STABİL-PRO 3.0 tarafından oluşturulmuştur.", "This report has been prepared by RENVEFEN based on TBDY 2019 and EN 1997-1, and generated by STABİL-PRO 3.0.");
            /// <summary>
            /// Fixed disclaimer sentence, complete with a full stop in both languages.
            /// </summary>
            public static readonly Rt Disclaimer = new("Bu rapor jeoteknik ekspertiz niteliğinde bir nihai rapor değildir.", "This report is not a final geotechnical appraisal report.");

            /// <summary>
            /// Both slots hold the same English text, so this label does not change with the active
            /// language.
            /// </summary>
            public static readonly Rt UpdateFields = new("· Updated", "· Updated");
            /// <summary>
            /// Symbol-list descriptions run down to SymQs. The extra spaces before the equals signs
            /// only align the source and have no effect on the values.
            /// </summary>
            public static readonly Rt SymFactor     = new("Emniyet Katsayısı",      "Factor of Safety");
            public static readonly Rt SymGamma      = new("Birim Hacim Ağırlık",    "Unit Weight");
            public static readonly Rt SymGammaSat   = new("Doygun Birim Hacim Ağırlık", "Saturated Unit Weight");
            public static readonly Rt SymGammaW     = new("Suyun Birim Hacim Ağırlık","Unit Weight of Water");
            public static readonly Rt SymCohesion   = new("Kohezyon",               "Cohesion");
            public static readonly Rt SymCu         = new("Drenajsız Kayma Dayanımı","Undrained Shear Strength");
            public static readonly Rt SymPhi        = new("Kayma Direnci Açısı",   "Angle of Shearing Resistance");
            public static readonly Rt SymTanPhi     = new("tan(kayma direnci açısı)", "tan(angle of shearing resistance)");
            public static readonly Rt SymB          = new("Şerit Genişliği",        "Slice Width");
            public static readonly Rt SymL          = new("Kayma Yüzeyi Uzunluğu", "Slip Surface Length");
            public static readonly Rt SymAlpha      = new("Kayma Yüzeyi Geometrisi","Slip Surface Geometry");
            public static readonly Rt SymWs         = new("Su Kuvveti",            "Water Force");
            /// <summary>
            /// Unlike most Sym fields, the English description repeats the symbol letter at the
            /// end, and the Turkish one does not. SymN, SymQ, SymR and SymSt also end with a symbol
            /// letter.
            /// </summary>
            public static readonly Rt SymU          = new("Boşluk Suyu Basıncı",    "Pore Water Pressure u");
            public static readonly Rt SymHw         = new("Şerit Suyu/Akıma Dik Kot Farkı", "Slice Water/Normal Elevation Difference");
            public static readonly Rt SymN          = new("Dik Kuvvet N/m",        "Normal Force N/m");
            public static readonly Rt SymMAlpha     = new("Şev Açıya Bağlı Katsayı", "Slope Angle Factor");
            public static readonly Rt SymQ          = new("Yük Askı Kuvveti Q",    "Suspended Load Force Q");
            public static readonly Rt SymR          = new("Direnç Kuvveti R",      "Resistance Force R");
            public static readonly Rt SymH          = new("Sismik Dalga Yüksekliği","Seismic Wave Height");
            public static readonly Rt SymKh         = new("Yatay Sismik Katsayı",   "Horizontal Seismic Coefficient");
            public static readonly Rt SymKv         = new("Düşey Sismik Katsayı",   "Vertical Seismic Coefficient");
            /// <summary>
            /// The period value is written with a decimal comma in Turkish (0,2 s) and a point in
            /// English (0.2 s).
            /// </summary>
            public static readonly Rt SymSds        = new("Kısa Periyot Tasarım Spektral İvme Değeri (0,2 s)", "Design Spectral Acceleration at Short Periods (0.2 s)");
            public static readonly Rt SymSt         = new("Zemin Duyarlılığı Sı",  "Soil Sensitivity St");
            public static readonly Rt SymT          = new("Drenajsız Kayma Dayanımı (örselenmiş)", "Disturbed Undrained Shear Strength");
            public static readonly Rt SymV          = new("Vektör Kuvveti",        "Vector Force");
            public static readonly Rt SymMp         = new("Kayan Kütle Momenti",    "Sliding Mass Moment");
            public static readonly Rt SymQs         = new("Şev Ayağındaki Hareketli Dik Kuvvet", "Mobilized Normal Force at Slope Toe");
            /// <summary>
            /// Lower-case unit word, meant to follow a number rather than stand as a heading.
            /// </summary>
            public static readonly Rt Degree        = new("derece",                "degree");
            /// <summary>
            /// Table and figure captions, down to CapCaseSurfaces. Several repeat the exact pair of
            /// an earlier heading field, such as CapDimensions and Dimensions, or CapGroundPoints
            /// and GroundCoordinates.
            /// </summary>
            public static readonly Rt CapSymbols    = new("Semboller",            "Symbols");
            public static readonly Rt CapDimensions = new("Boyutlar",             "Dimensions");
            public static readonly Rt CapGroundPoints= new("Zemin Noktaları",      "Ground Points");
            public static readonly Rt CapAreas      = new("Alanlar",              "Areas");
            public static readonly Rt CapSection    = new("Kesit",                "Section");
            public static readonly Rt CapMaterials  = new("Malzemeler",           "Materials");
            public static readonly Rt CapSurcharges = new("Yükler",               "Surcharges");
            public static readonly Rt CapSupports   = new("Destekler",            "Supports");
            public static readonly Rt CapSettings   = new("Hesaplama Ayarları",   "Calculation Settings");
            public static readonly Rt CapCases      = new("Yük Durumları",        "Load Cases");
            public static readonly Rt CapMechanisms = new("Kayma Mekanizmaları",  "Failure Mechanisms");
            public static readonly Rt CapMethods    = new("Metot Karşılaştırması","Method Comparison");
            public static readonly Rt CapToeGlobal  = new("Ayak ve Genel Kayma",  "Toe and Global Sliding");
            public static readonly Rt CapSensitivity= new("En Hassas Parametreler","Most Sensitive Parameters");
            public static readonly Rt CapStructures = new("Yapılar",              "Structures");
            public static readonly Rt CapOverview   = new("Analiz Özeti",         "Analysis Summary");
            public static readonly Rt CapCaseSurfaces = new("Etkin Yük Durumu ve En Kritik Kayma Yüzeyleri", "Governing Load Case and Critical Slip Surfaces");
            /// <summary>
            /// Figure number written literally, not computed. It stays as is even if figures are
            /// renumbered.
            /// </summary>
            public static readonly Rt CaseSurfaceLegend = new("Şekil 8.1.5.2", "Figure 8.1.5.2");
            /// <summary>
            /// Lower-case line-style names for legends. Each is a short phrase meant to be placed
            /// inside a legend sentence.
            /// </summary>
            public static readonly Rt LineSolid     = new("düz çizgi",            "solid line");
            public static readonly Rt LineDashed    = new("kesik çizgi",          "dashed line");
            public static readonly Rt LineDotted    = new("noktalı çizgi",        "dotted line");
            /// <summary>
            /// Starts with the same circle symbol in both slots. The rest is a lower-case
            /// description of the symbol.
            /// </summary>
            public static readonly Rt GoverningMark = new("⚫ etkin yük durumu sembolü", "⚫ governing load case symbol");
            public static readonly Rt DimLength     = new("Uzunluk",              "Length");
            public static readonly Rt DimLeft       = new("Sol",                  "Left");
            public static readonly Rt DimRight      = new("Sağ",                  "Right");
            public static readonly Rt DimTop        = new("Üst",                  "Top");
            public static readonly Rt DimBottom     = new("Alt",                  "Bottom");
            public static readonly Rt DimHeight     = new("Yükseklik",            "Height");
            /// <summary>
            /// Ends with an equals sign and no space in both slots, so the value is appended
            /// straight after it.
            /// </summary>
            public static readonly Rt DimSteepest   = new("En dik şev=",          "Steepest slope=");
            public static readonly Rt DimPoints     = new("Nokta sayısı",         "Number of points");
            public static readonly Rt Horizontal    = new("Yatay",                "Horizontal");
            public static readonly Rt Vertical      = new("Düşey",                "Vertical");
            /// <summary>
            /// SiteIntro and SiteIntroNoImage are alternatives for a site section with and without
            /// images. Both end with a semicolon, so they lead into content that follows.
            /// </summary>
            public static readonly Rt SiteIntro     = new("Tesis alanı, kaynakların haritada işaretli araştırma delikleri ve tüm görseller altta sunulmuştur;", "The site, the drill holes marked on the map as sources, and all images are presented below;");
            public static readonly Rt SiteIntroNoImage = new("Tesis alanı ve kaynakların haritada işaretli araştırma delikleri altta sunulmuştur;", "The site and the drill holes marked on the map as sources are presented below;");
            public static readonly Rt GeometryIntro = new("Şev kesit çizimi Şekil 2.3.1 üzerinde gösterilmiştir. Çizim deseni ve bölgelerinin olağan Fransız koordinat aksları boyutlandırılmıştır.", "The slope section drawing is shown on Figure 2.3.1. The drawing pattern and regions are dimensioned on conventional French coordinate axes.");
            /// <summary>
            /// The double-bracket text is plain characters to this class and to string.Format. The
            /// counts and the elevation in this sentence are literal text, so they are not filled
            /// in from the analysis data.
            /// </summary>
            public static readonly Rt GroundIntro = new("Toplam profil 5-36 numaralı 32 noktadan oluşmaktadır ([[Tablo 2.3.1]]). Bu noktalara eklenen en üst nokta (Toprak Duvar / Ankrajlı Diyafram Duvarı) 53.70 kotundadır.", "The total profile consists of 32 points numbered 5-36 ([[Table 2.3.1]]). The top point added to these points (Soil Nail) is at elevation 53.70.");
            public static readonly Rt AreaIntro = new("Alanlar takas için oluşturulmuş özel Çekme destek duvarı denetimleri kısmında ait olduğu bölgelere göre dağıtılmamış toplam pozitif etkili/yatay denklem alanları aşağıdaki Tablo 2.3.3 içinde verilmiştir. Ankraj ağı hipotezi (MEP, MHP) denklemleri için Destek duvarı alanının etkin yarı yüksekliği Tablo 2.3.3 içindeki pozitif etki eden ve denklem kolunu elverişli kabul eden alanların tek bir robot doğrulanmadan daha basit şekilde bulunmuş.", "The total positive-effective/horizontal equation areas not distributed by region in the custom tension support wall checks created for the exchange are given in Table 2.3.3 below. For the anchor grid hypothesis (MEP, MHP) equations, the effective half-height of the support wall area was found simply without a single robot verification using the positively effective and lever-arm-favourable areas in Table 2.3.3.");
            /// <summary>
            /// Material or area kind labels. KindIgnored refers to Section 3 by number in both
            /// slots.
            /// </summary>
            public static readonly Rt KindSoil      = new("Toprak",               "Soil");
            public static readonly Rt KindRigid     = new("Rijit Duvar",          "Rigid Wall");
            public static readonly Rt KindStructure = new("Yapı",                 "Structure");
            public static readonly Rt KindIgnored   = new("Pasif (bkz. Bölüm 3)", "Passive (see Section 3)");
            public static readonly Rt Gross         = new("Brüt",                 "Gross");
            public static readonly Rt Net           = new("Net",                  "Net");
            /// <summary>
            /// The unit appears in square brackets inside the label itself, so a table using this
            /// field as a header needs no separate unit column.
            /// </summary>
            public static readonly Rt RangeX        = new("X aralığı [m]",        "X range [m]");
            public static readonly Rt RangeY        = new("Y aralığı [m]",        "Y range [m]");
            /// <summary>
            /// Area further down has the same Turkish text but a different English one, so swapping
            /// the two fields changes only English output.
            /// </summary>
            public static readonly Rt Region        = new("Bölge",                "Region");
            /// <summary>
            /// The two pieces of each slot are joined by + at compile time into one constant. The
            /// word break relies on the leading space of the second piece; deleting it would run
            /// two words together.
            /// </summary>
            public static readonly Rt MaterialIntro = new("Tablo 2.3.2'deki toprak/kaya alanlarına Tablo 2.3.3'teki malzeme özellikleri atanmıştır. Aşağıda bu malzeme değerlerinin anlamlarına ilişkin açıklamalar" +
                            " değerlerin türetile kaynakları ve varsa itirazlar sunulmuştur.", "The soil/rock areas in Table 2.3.2 are assigned the material properties in Table 2.3.3. Below," +
                            " explanations of the origin of these values are presented, with the sources they are derived from and any objections.");
            public static readonly Rt NoWater       = new("Su bulunmamaktadır.", "There is no water.");
            /// <summary>
            /// Built from two concatenated pieces like MaterialIntro. The space at the start of the
            /// second piece is what separates the joined words.
            /// </summary>
            public static readonly Rt WaterDefined  = new("cinsinden su düzeyi aşağıda verilmiş" +
                            " x, [[global ölçek|su düzeyi]] olarak y düzeyine düşülmemiştir. x dağılımı yükseklik ve yoğunluğa göre belirtilmiştir.", "water level is not defined below level" +
                            " x, [[global scale|water level]] in y. x-distribution is specified by elevation and density.");
            public static readonly Rt SurchargeCount = new("Tabakada tekil yük bulunmamaktadır. Şev üzerindeki uygulanan etkili tabaka yüklerden, konumlar tablolarına verildiği gibidir.", "There are no surcharges in the layer. The applied effective layer surcharges on the slope are as given in the location tables.");
            public static readonly Rt NoSurcharge   = new("yük tanımlanmamış", "no load defined");
            public static readonly Rt TransferNote  = new("Bu analiz veri aktarım modülü ile aktarılmıştır ve artık uygun terimlere sahip modüller ile değiştirilmesi gerekebilir", "This analysis was transferred with the data transfer module and may need to be replaced with modules having appropriate terms");
            public static readonly Rt StructureIntro = new("Kesitte tanımlı yapılar aşağıda verilmiştir.", "The structures defined in the section are given below.");
            /// <summary>
            /// Another compile-time concatenation, whose second piece starts with a space and an
            /// opening parenthesis. Both slots mention the same coordinate value a=-3.333 m as
            /// literal text.
            /// </summary>
            public static readonly Rt MethodIntroGeneral = new("Milankovitch hâlâ tüm seçili kayma yüzeyleri ile girişleyen bloklar, en elverişsiz kayma yüzeyleri belirlenerek temel tanımlanmıştır. Tümünün hesaplanan bu kayma yüzeyleri ile FS da tanımlanmıştır ve Tablo 2.3.4 üzerinde özetlenmiştır. Ankraj ağı denklemleri için Şekil 2.3.1 üzerindeki gerekli illüstratif koordinatlar" +
                            " (Ø1 in a=-3.333 m ve Girdi denklemindeki koordinatları) ataması yapılmıştır.", "Milankovitch still defined the least unfavourable slip surfaces by establishing the foundation with slip surfaces in blocks entering with all selected slip surfaces, defined the FS with all these calculated slip surfaces, and summarized this in Table 2.3.4. For anchor grid equations, the necessary illustrative coordinates" +
                            " (Ø1 in a=-3.333 m and Girdi equation coordinates) on Figure 2.3.1 are assigned.");
            public static readonly Rt CornerCoordinates = new("Köşe Koordinatları", "Corner Coordinates");
            public static readonly Rt Start         = new("Başlangıç",          "Start");
            public static readonly Rt End           = new("Bitiş",              "End");
            public static readonly Rt TransferLevel = new("Aktarım Kotu",       "Transfer Level");
            public static readonly Rt Width         = new("Genişlik",           "Width");
            /// <summary>
            /// Same pair as DimHeight, in a separate field.
            /// </summary>
            public static readonly Rt Height        = new("Yükseklik",          "Height");
            public static readonly Rt BaseLevel     = new("Taban Kotu",         "Base Level");
            /// <summary>
            /// Shares its Turkish text with Region, while the English text differs.
            /// </summary>
            public static readonly Rt Area          = new("Bölge",              "Area");
            public static readonly Rt MinSlices     = new("En Az Şerit Sayısı", "Minimum Number of Slices");
            public static readonly Rt SolverMethod  = new("Çözüm Metodu",       "Solver Method");
            public static readonly Rt ValidSurfaces = new("Geçerli Yüzeyler",   "Valid Surfaces");
            public static readonly Rt GeneratedSurfaces = new("Üretilen Yüzeyler", "Generated Surfaces");
            public static readonly Rt MechanismCount = new("Mekanizma Sayısı",  "Number of Mechanisms");
            public static readonly Rt SupportHeading = new("Destekler",         "Supports");
            public static readonly Rt RetainingMaterial = new("İksa Malzemesi", "Retaining Material");
            /// <summary>
            /// Same pair as BasisAutomatic.
            /// </summary>
            public static readonly Rt Automatic     = new("Otomatik",           "Automatic");
            public static readonly Rt Drained       = new("Drenajlı",           "Drained");
            public static readonly Rt Undrained     = new("Drenajsız",          "Undrained");
            /// <summary>
            /// Exact duplicate of Contents.
            /// </summary>
            public static readonly Rt Contents2     = new("İçindekiler",        "Table of Contents");
            public static readonly Rt MechanismDetail = new("Mekanizma Ayrıntısı", "Mechanism Detail");
            public static readonly Rt PolygonalJanbu = new("Poligonal Janbu",   "Polygonal Janbu");
            public static readonly Rt GoverningMechanismNote = new("Etkin mekanizma, en düşük güvenlik katsayısını veren mekanizmadır.", "The governing mechanism is the one giving the lowest safety factor.");
            public static readonly Rt SliceGeometry = new("Şerit Geometrisi",   "Slice Geometry");
            public static readonly Rt EquationTerms = new("Denklem Terimleri",  "Equation Terms");
            public static readonly Rt CapSliceGeometry = new("Şerit Geometrisi Tablosu", "Slice Geometry Table");
            public static readonly Rt CapSliceTerms = new("Şerit Denklem Terimleri Tablosu", "Slice Equation Terms Table");
            public static readonly Rt CaseSummaryLine = new("Yük durumu özeti", "Load case summary");
            public static readonly Rt ConclusionLine = new("Sonuç",             "Conclusion");
            public static readonly Rt SlopeDim      = new("Şev boyutları", "Slope dimensions");
            /// <summary>
            /// Method names here, together with MethodJanbuCorrected, MethodJanbuSimple and
            /// PolygonalJanbu, are short labels for tables. Bishop has the same text in both slots.
            /// </summary>
            public static readonly Rt MethodBishop  = new("Bishop",             "Bishop");
            public static readonly Rt MethodJanbuCorrected = new("Düzeltilmiş Janbu", "Corrected Janbu");
            public static readonly Rt FigureWord    = new("Şekil",              "Figure");
            public static readonly Rt TableWord     = new("Tablo",              "Table");
            public static readonly Rt Slope         = new("Şev",                "Slope");
            public static readonly Rt Info          = new("Bilgi",              "Information");
            public static readonly Rt Load          = new("Yük",                "Load");
            public static readonly Rt WaterDefinedFull = new("Su düzeyi aşağıdaki noktalarla tanımlanmıştır.", "The water level is defined by the points below.");
            public static readonly Rt WaterCoordinates = new("Su Düzeyi Koordinatları", "Water Level Coordinates");
            public static readonly Rt CapWaterPoints = new("Su Düzeyi Noktaları", "Water Level Points");
            public static readonly Rt CapWaterFigure = new("Su Düzeyi",         "Water Level");
            public static readonly Rt WaterDepth    = new("Su Derinliği",       "Water Depth");
            public static readonly Rt ReportDate    = new("Rapor Tarihi",       "Report Date");
            public static readonly Rt MethodJanbuSimple = new("Basit Janbu",    "Simplified Janbu");
            /// <summary>
            /// The four equilibrium kinds run down to EqBoth. EqBoth joins moment and force with a
            /// plus sign in both languages.
            /// </summary>
            public static readonly Rt EqMoment      = new("Moment",             "Moment");
            public static readonly Rt EqForce       = new("Kuvvet Dengesi",     "Force Equilibrium");
            public static readonly Rt EqForceCorrected = new("Açı Düzeltmeli Kuvvet Dengesi", "Corrected Force Equilibrium");
            public static readonly Rt EqBoth        = new("Moment + Kuvvet Dengesi", "Moment + Force Equilibrium");
            public static readonly Rt ProjectName   = new("Proje Adı",          "Project Name");
            public static readonly Rt Spacing       = new("Aralık",             "Spacing");
            /// <summary>
            /// Both slots carry the same English term, so this label does not change with language.
            /// RetainingWall, SoilNail and Anchor are translated.
            /// </summary>
            public static readonly Rt BoredPile     = new("Bored Pile",         "Bored Pile");
            public static readonly Rt RetainingWall = new("Ankrajlı Diyafram Duvar", "Retaining Wall with Anchors");
            public static readonly Rt SoilNail      = new("Toprak Çivisi",      "Soil Nail");
            public static readonly Rt Anchor        = new("Ankraj (Kablo)",     "Anchor (Cable)");
            public static readonly Rt SlopeDegree   = new("şev derecesi",       "slope degree");
            /// <summary>
            /// Single long sentence in each slot. Its wording and the one in ConclusionFull are
            /// independent, so editing one does not update the other.
            /// </summary>
            public static readonly Rt MethodGeneral = new("Milankovitch metodu — kayma yüzeyi popülasyonu ve seçilen emniyet katsayısı, depolanan terimlere dayanılarak soldaki denklemde mevcut Fr aktif statik düzlem denge toplamlarından hesaplanmıştır.", "Milankovitch method — the slip surface population and the selected safety factor were computed from the available Fr active static plane equilibrium sums in the equation on the left, based on the stored terms.");
            /// <summary>
            /// Refers to clause numbers (3.8.2, Section 8.2, Section 9) and to percentages written
            /// per language (±%10 in Turkish, ±10% in English). These references are plain text and
            /// have to be kept in step by hand.
            /// </summary>
            public static readonly Rt ConclusionFull= new("Yeterlilik değerlendirmesi; seçili (giriş-çıkış) kayma yüzeyi çifti için Bölüm 9 denklemleri RSHAPE benzeri Milankovitch toplamlarıyla konverjansa kadar yineleme yapılarak elde edilir; denklem bazında, kesin terim kayıtlarına dayanılarak FS ve MOS türetilir. Hesaplama ayarları 3.8.2 (zemin R/A ±%10) ile uyumlu olmalıdır; kayma yüzeyi duyarlılığı için +/-%20 faktör Bölüm 8.2'ye işlenmiştir.", "The adequacy assessment is obtained by iterating Section 9 equations to convergence with RSHAPE-like Milankovitch sums for the selected (entry-exit) slip surface pair; FS and MOS are derived from the exact term records, equation by equation. Calculation settings must be consistent with 3.8.2 (soil R/A ±10%); the ±20% factor for slip surface sensitivity is transferred to Section 8.2.");
        }
    }
}
