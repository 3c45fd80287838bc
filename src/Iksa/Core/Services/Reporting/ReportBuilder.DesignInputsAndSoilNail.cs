/*
 * Writes the report's design-inputs chapter and a fixed reference chapter, and builds table rows
 * for neighbouring buildings, roads and utility lines, plus a proximity test for utility lines.
 * TasarimGirdileri reads the project's analysis options and a freshly loaded GlobalSettings. It
 * advances the shared section counter once and passes that number to every sub-heading of the
 * chapter. Project data and settings flags decide which optional parts appear: anchor material
 * rows, the minimum-loading note, the earthquake table, the Eurocode note and the
 * staged-construction subsection. ComlekMuadiliZeminCivisi writes only constant tables. Every row
 * is built with Satir and handed to AddPropertyTable with the same trailing argument.
 */
using System.Text.RegularExpressions;
using QuadeLin.Ortak;
using Iksa.Core.Domain;
using Iksa.Core.Services.ConcreteDesign;

namespace Iksa.Core.Services.Reporting;

/// <summary>
/// IKSA nihai hesap dosyasının metin içeriğini üretir.
/// </summary>
public sealed partial class ReportBuilder
{
    /// <summary>
    /// Emits one numbered chapter as a fixed sequence of sub-headings, tables, equations and notes.
    /// The order of the Add calls is the order of the report, so moving a call moves that block in
    /// the output.
    /// </summary>
    private void TasarimGirdileri()
    {
        // Captured once so that every flag and method choice below is read from the same options
        // object.
        var analiz = this.project.AnalysisOptions;
        // Loaded on every call. Its anchor values feed both the tendon and grout material rows and
        // the two AnkrajGirdisi inputs further down.
        var ankrajSettings = GlobalSettings.Load();
        // Pre-increment: the counter advances before it is used. If the previous chapter left it
        // at 3, this chapter and all of its sub-headings are numbered 4.
        int bolumNo = ++this._sectionIdx;
        AddHeading(Dil.C(aya.bcb.zD(), bolumNo));
        AddParagraph(OrtakYonetmelik.RaporSatiri(analiz));
        AddSubHeading(Dil.C(aya.bcb.zd(), bolumNo));

        // Kept as a mutable list so the anchor rows can be appended after the three fixed rows for
        // concrete, rebar and structural steel. Each fixed row holds grade, a prefixed strength
        // and a modulus, both formatted with the same format string and followed by the same
        // suffix.
        var malzemeler = new List<IReadOnlyList<string>>
        {
            Satir(aya.bcb.zE(), this.project.Materials.ConcreteGrade,
                $"{aya.bcb.ze()}{this.project.Materials.ConcreteFck.ToString(aya.bcb.CD())}{aya.bcb.fo()}",
                $"{this.project.Materials.ConcreteE.ToString(aya.bcb.CD())}{aya.bcb.fo()}"),
            Satir(aya.bcb.zF(), this.project.Materials.RebarGrade,
                $"{aya.bcb.zf()}{this.project.Materials.RebarFyk.ToString(aya.bcb.CD())}{aya.bcb.fo()}",
                $"{this.project.Materials.RebarE.ToString(aya.bcb.CD())}{aya.bcb.fo()}"),
            Satir(aya.bcb.zG(), this.project.Materials.SteelGrade,
                $"{aya.bcb.zg()}{this.project.Materials.SteelFy.ToString(aya.bcb.CD())}{aya.bcb.fo()}",
                $"{this.project.Materials.SteelE.ToString(aya.bcb.CD())}{aya.bcb.fo()}")
        };

        // The tendon and grout rows appear only when at least one section uses an anchor. A
        // project with no sections gets neither row.
        bool ankrajVar = this.project.Sections.Any(b =>
            b.Anchors.Count > 0);
        // When this is false, the material table keeps just its three fixed rows.
        if (ankrajVar)
        {
            // Tendon row: the stiffness cell combines two modulus values from the loaded settings
            // in one Dil.C template.
            malzemeler.Add(Satir(aya.bcb.zH(), aya.bcb.t(), Dil.C(aya.bcb.zh()),
                Dil.C(aya.bcb.zI(), ankrajSettings.AnkrajHalatEKnM2, ankrajSettings.AnkrajHalatEGpaGecerli)));
            // Grout row: it reuses the tendon row's modulus template with the grout values and
            // adds a unit-weight cell.
            malzemeler.Add(Satir(aya.bcb.zi(), aya.bcb.t(),
                Dil.C(aya.bcb.zJ(), ankrajSettings.AnkrajSerbetBirimAgirlikGecerli),
                Dil.C(aya.bcb.zI(), ankrajSettings.AnkrajSerbetEKnM2, ankrajSettings.AnkrajSerbetEGpaGecerli)));
        }
        // The header has four cells, matching the four cells of every material row, including the
        // appended anchor rows.
        AddPropertyTable(Satir(aya.bcb.zj(), aya.bcb.zK(), aya.bcb.zk(), aya.bcb.zL()),
            malzemeler, aya.bcb.al());
        AddParagraph(aya.bcb.zl());
        AddEquation(aya.bcb.zM());

        // A second sub-heading with the same chapter number, followed by a two-column table of the
        // chosen calculation methods.
        AddSubHeading(Dil.C(aya.bcb.zm(), bolumNo));
        // The minimum-loading row shows one of two texts depending on
        // MinimumLoadingConditionEnabled. The mesh interval is formatted with the shared numeric
        // format and given a suffix.
        AddPropertyTable(
            Satir(aya.bcb.VB(), aya.bcb.zN()),
            new[]
            {
                Satir(aya.bcb.zn(), DisplayText.PressureMethod(analiz.DrainedActiveMethod)),
                Satir(aya.bcb.zO(), DisplayText.PressureMethod(analiz.DrainedPassiveMethod)),
                Satir(aya.bcb.zo(), DisplayText.PressureMethod(analiz.UndrainedMethod)),
                Satir(aya.bcb.zP(), DisplayText.SpringMethod(analiz.SpringMethod)),
                Satir(aya.bcb.zp(), analiz.MinimumLoadingConditionEnabled
                    ? aya.bcb.zq() : aya.bcb.zQ()),
                Satir(aya.bcb.zR(), $"{analiz.MeshInterval.ToString(aya.bcb.at())}{aya.bcb.T()}")
            }, aya.bcb.al());
        AddParagraph(aya.bcb.zr());
        AddEquation(aya.bcb.zS());
        AddParagraph(aya.bcb.zs());

        // The same flag also picks the minimum-loading cell in the table above, so the table and
        // this note always agree.
        if (analiz.MinimumLoadingConditionEnabled)
        {
            AddNote(aya.bcb.zT(), aya.bcb.zt());
        }

        AddSubHeading(Dil.C(aya.bcb.zU(), bolumNo));

        // With earthquakes disabled, a single paragraph stands in for the whole table, equation
        // and explanation of the else branch.
        if (!analiz.EarthquakeEnabled)
            AddParagraph(aya.bcb.zu());
        else
        {
            // With AutoCalculateKhKv set, the kh and kv cells list one value per section in
            // section order, each prefixed and formatted as "0.###" (0.1234 prints as 0.123, 0.2
            // as 0.2). KhFor is called once per section for each column. With no sections those
            // cells are empty strings. Otherwise the single project-wide Kh and Kv values are
            // shown.
            AddPropertyTable(
                Satir(aya.bcb.zV(), aya.bcb.mQ()),
                new[]
                {
                    Satir(aya.bcb.zv(), aya.bcb.Ve()),
                    Satir(aya.bcb.zW(), SeismicDesignFactors.EffectiveSds(this.project).ToString(aya.bcb.at())),
                    Satir(aya.bcb.zw(),
                        analiz.AutoCalculateKhKv
                        ? string.Join(aya.bcb.ak(),
                            this.project.Sections.Select(b => $"{aya.bcb.QH()}{SeismicDesignFactors.KhFor(this.project, b).Kh:0.###}"))
                        : analiz.Kh.ToString(aya.bcb.at())),
                    Satir(aya.bcb.zX(),
                        analiz.AutoCalculateKhKv
                        ? string.Join(aya.bcb.ak(),
                            this.project.Sections.Select(b => $"{aya.bcb.QH()}{SeismicDesignFactors.KhFor(this.project, b).Kv:0.###}"))
                        : analiz.Kv.ToString(aya.bcb.at())),
                    Satir(aya.bcb.zx(), analiz.AutoCalculateKhKv
                        ? aya.bcb.zy() : aya.bcb.zY())
                }, aya.bcb.al());
            // The equation and paragraph appear only in the earthquake branch, after the
            // coefficient table.
            AddEquation(aya.bcb.zZ());
            AddParagraph(aya.bcb.zz());
        }

        AddSubHeading(Dil.C(aya.bcb.aAA(), bolumNo));
        // Both inputs come from the same settings and differ only in the kaliciSistem flag. Their
        // steel and pullout factors are shown side by side.
        var akmaInput = AnkrajGirdisi.Ayarlardan(ankrajSettings, kaliciSistem: false);
        // This permanent-system input supplies the second value shown beside each temporary value
        // in the safety factor rows.
        var bunyanInput = AnkrajGirdisi.Ayarlardan(ankrajSettings, kaliciSistem: true);
        // Passed to GuvenlikSayisiMetni together with both safety factors; the section model has
        // no pile type that would need the second (permanent) factor beside the first.
        bool hiyerekVar = false;

        // Three-column table. Every row is constant text except the steel and pullout safety
        // factor rows, which GuvenlikSayisiMetni builds from the temporary and permanent required
        // factors.
        AddPropertyTable(
            Satir(aya.bcb.OY(), aya.bcb.aAa(), aya.bcb.aAB()),
            new[]
            {
                Satir(aya.bcb.aAb(), aya.bcb.aAC(), aya.bcb.aAc()),
                Satir(aya.bcb.aAD(), aya.bcb.aAd(), aya.bcb.aAc()),
                Satir(aya.bcb.aAE(), aya.bcb.aAe(), aya.bcb.aAF()),
                Satir(aya.bcb.aAf(), aya.bcb.aAG(), aya.bcb.aAF()),
                Satir(aya.bcb.aAg(),
                    GuvenlikSayisiMetni(akmaInput.RequiredSafetyFactorSteel,
                        bunyanInput.RequiredSafetyFactorSteel, hiyerekVar), aya.bcb.aAH()),
                Satir(aya.bcb.aAh(),
                    GuvenlikSayisiMetni(akmaInput.RequiredSafetyFactorPullout,
                        bunyanInput.RequiredSafetyFactorPullout, hiyerekVar), aya.bcb.aAH()),
                Satir(aya.bcb.aAI(), aya.bcb.aAi(), aya.bcb.aAc()),
                Satir(aya.bcb.aAJ(), aya.bcb.aAC(), aya.bcb.aAc()),
                Satir(aya.bcb.aAj(), aya.bcb.aAC(), aya.bcb.aAc())
            }, aya.bcb.al());

        // The note passes three settings values to Dil.C in a fixed order: action factor,
        // resistance factor, steel rupture factor. Reordering the arguments would shift them in
        // the template.
        if (ankrajSettings.UseEurocode7Da2)
        {
            AddNote(aya.bcb.aAK(),
                Dil.C(aya.bcb.aAk(),
                    ankrajSettings.PartialFactorAnchorAction,
                    ankrajSettings.PartialFactorAnchorResistance,
                    ankrajSettings.PartialFactorSteelRupture));
        }

        // Sub-heading followed by a constant paragraph and a three-row table that use no project
        // data.
        AddSubHeading(Dil.C(aya.bcb.aAL(), bolumNo));
        AddParagraph(aya.bcb.aAl());
        AddPropertyTable(
            Satir(aya.bcb.Tk(), aya.bcb.yT(), aya.bcb.aAB()),
            new[]
            {
                Satir(aya.bcb.aAM(), aya.bcb.aAm(), aya.bcb.aAN()),
                Satir(aya.bcb.JB(), aya.bcb.aAn(), aya.bcb.aAO()),
                Satir(aya.bcb.Co(), aya.bcb.aAo(), aya.bcb.aAP())
            }, aya.bcb.al());
        // Note and the following sub-heading, paragraphs and equation are constant text, identical
        // for every project.
        AddNote(aya.bcb.aAp(), aya.bcb.aAQ());
        AddSubHeading(Dil.C(aya.bcb.aAq(), bolumNo));
        AddParagraph(aya.bcb.aAR());
        AddEquation(aya.bcb.aAr());
        AddParagraph(aya.bcb.aAS());
        AddParagraph(aya.bcb.aAs());

        // The staged-construction subsection is written only when the flag is set. Its paragraph
        // inserts the ExcavationBelowSupport value into the template.
        if (analiz.StagedConstruction)
        {
            AddSubHeading(Dil.C(aya.bcb.aAT(), bolumNo));
            AddParagraph(Dil.C(aya.bcb.aAt(), analiz.ExcavationBelowSupport));
            AddNote(aya.bcb.aAU(), aya.bcb.aAu());
        }
    }

    /// <summary>
    /// Writes a reference chapter made only of constant text, with seven tables and a closing note
    /// and no project values. The first six tables share one three-column header. The heading takes
    /// no section number and does not advance _sectionIdx.
    /// </summary>
    private void ComlekMuadiliZeminCivisi()
    {
        // The break comes before the heading so this chapter starts in a block of its own.
        AddBlock(ReportBlock.Break());
        AddHeading(aya.bcb.aAV());
        AddSubHeading(aya.bcb.gj());
        AddPropertyTable(
            Satir(aya.bcb.aAv(), aya.bcb.Yw(), aya.bcb.mq()),
            new[]
            {
                Satir(aya.bcb.LR(), aya.bcb.Nt(), aya.bcb.mr()),
                Satir(aya.bcb.MI(), aya.bcb.aAW(), aya.bcb.mr()),
                Satir(aya.bcb.aAw(), aya.bcb.aAX(), aya.bcb.mr()),
                Satir(aya.bcb.Lr(), aya.bcb.aAx(), aya.bcb.mr()),
                Satir(aya.bcb.aAY(), aya.bcb.aAy(), aya.bcb.mr()),
                Satir(aya.bcb.aAZ(), aya.bcb.aAz(), aya.bcb.mr()),
                Satir(aya.bcb.aaA(), aya.bcb.aaa(), aya.bcb.mr()),
                Satir(aya.bcb.aaB(), aya.bcb.aab(), aya.bcb.mr()),
                Satir(aya.bcb.aaC(), aya.bcb.aac(), aya.bcb.mr()),
                Satir(aya.bcb.aaD(), aya.bcb.aad(), aya.bcb.mr()),
                Satir(aya.bcb.aaE(), aya.bcb.aae(), aya.bcb.mr()),
                Satir(aya.bcb.aaF(), aya.bcb.aaf(), aya.bcb.Oc())
            }, aya.bcb.al());
        // Each sub-heading here is passed straight through, with no Dil.C formatting and no
        // chapter number.
        AddSubHeading(aya.bcb.aaG());
        AddPropertyTable(
            Satir(aya.bcb.aAv(), aya.bcb.Yw(), aya.bcb.mq()),
            new[]
            {
                Satir(aya.bcb.aag(), aya.bcb.aaH(), aya.bcb.Nw()),
                Satir(aya.bcb.aah(), aya.bcb.aaI(), aya.bcb.Nw()),
                Satir(aya.bcb.aai(), aya.bcb.aaJ(), aya.bcb.Nw()),
                Satir(aya.bcb.aaj(), aya.bcb.aaK(), aya.bcb.Nw()),
                Satir(aya.bcb.aak(), aya.bcb.aaL(), aya.bcb.Oc()),
                Satir(aya.bcb.Ck(), aya.bcb.aal(), aya.bcb.NK()),
                Satir(aya.bcb.CL(), aya.bcb.aaM(), aya.bcb.NK()),
                Satir(aya.bcb.aam(), aya.bcb.aaN(), aya.bcb.Oc()),
                Satir(aya.bcb.aan(), aya.bcb.aaO(), aya.bcb.t()),
                Satir(aya.bcb.aao(), aya.bcb.aaP(), aya.bcb.t()),
                Satir(aya.bcb.aap(), aya.bcb.aaQ(), aya.bcb.NK()),
                Satir(aya.bcb.aaq(), aya.bcb.aaR(), aya.bcb.NK()),
                Satir(aya.bcb.aar(), aya.bcb.aaS(), aya.bcb.NK())
            }, aya.bcb.al());
        AddSubHeading(aya.bcb.aas());
        AddPropertyTable(
            Satir(aya.bcb.aAv(), aya.bcb.Yw(), aya.bcb.mq()),
            new[]
            {
                Satir(aya.bcb.aaT(), aya.bcb.aat(), aya.bcb.NK()),
                Satir(aya.bcb.aaU(), aya.bcb.aau(), aya.bcb.NK()),
                Satir(aya.bcb.aaV(), aya.bcb.Tt(), aya.bcb.NK()),
                Satir(aya.bcb.aav(), aya.bcb.aaW(), aya.bcb.t()),
                Satir(aya.bcb.Zv(), aya.bcb.aaw(), aya.bcb.t()),
                Satir(aya.bcb.aaX(), aya.bcb.aax(), aya.bcb.t()),
                Satir(aya.bcb.aaY(), aya.bcb.aay(), aya.bcb.t()),
                Satir(aya.bcb.aaZ(), aya.bcb.aaz(), aya.bcb.NK()),
                Satir(aya.bcb.aBA(), aya.bcb.aBa(), aya.bcb.NK()),
                Satir(aya.bcb.L(), aya.bcb.aBB(), aya.bcb.mT()),
                Satir(aya.bcb.aBb(), aya.bcb.aBC(), aya.bcb.mT()),
                Satir(aya.bcb.aBc(), aya.bcb.aBD(), aya.bcb.NK()),
                Satir(aya.bcb.aBd(), aya.bcb.aBE(), aya.bcb.mr())
            }, aya.bcb.al());
        AddSubHeading(aya.bcb.aBe());
        AddPropertyTable(
            Satir(aya.bcb.aAv(), aya.bcb.Yw(), aya.bcb.mq()),
            new[]
            {
                Satir(aya.bcb.mA(), aya.bcb.yt(), aya.bcb.oU()),
                Satir(aya.bcb.aBF(), aya.bcb.aBf(), aya.bcb.oU()),
                Satir(aya.bcb.Mz(), aya.bcb.TP(), aya.bcb.oU()),
                Satir(aya.bcb.aBG(), aya.bcb.aBg(), aya.bcb.t()),
                Satir(aya.bcb.aBH(), aya.bcb.aBh(), aya.bcb.mu()),
                Satir(aya.bcb.aBI(), aya.bcb.aBi(), aya.bcb.mT()),
                Satir(aya.bcb.aBJ(), aya.bcb.aBj(), aya.bcb.mT()),
                Satir(aya.bcb.aBK(), aya.bcb.aBk(), aya.bcb.xo()),
                Satir(aya.bcb.aBL(), aya.bcb.aBl(), aya.bcb.mT()),
                Satir(aya.bcb.aBM(), aya.bcb.xN(), aya.bcb.xn()),
                Satir(aya.bcb.aBm(), aya.bcb.xM(), aya.bcb.xm()),
                Satir(aya.bcb.aBN(), aya.bcb.aBn(), aya.bcb.aBO()),
                Satir(aya.bcb.aBo(), aya.bcb.aBP(), aya.bcb.aBO()),
                Satir(aya.bcb.zw(), aya.bcb.aBp(), aya.bcb.Nw()),
                Satir(aya.bcb.aBQ(), aya.bcb.aBq(), aya.bcb.Nm()),
                Satir(aya.bcb.aBR(), aya.bcb.aBr(), aya.bcb.nj())
            }, aya.bcb.al());
        // Reuses the header text of the design-inputs material sub-heading, without a chapter
        // number.
        AddSubHeading(aya.bcb.zj());
        AddPropertyTable(
            Satir(aya.bcb.aAv(), aya.bcb.Yw(), aya.bcb.mq()),
            new[]
            {
                Satir(aya.bcb.aBS(), aya.bcb.aBs(), aya.bcb.NK()),
                Satir(aya.bcb.aBT(), aya.bcb.aBt(), aya.bcb.NK()),
                Satir(aya.bcb.aBU(), aya.bcb.aBu(), aya.bcb.NK()),
                Satir(aya.bcb.aBV(), aya.bcb.aBv(), aya.bcb.NK()),
                Satir(aya.bcb.aBW(), aya.bcb.aBw(), aya.bcb.NK()),
                Satir(aya.bcb.aBX(), aya.bcb.aBx(), aya.bcb.NK()),
                Satir(aya.bcb.aBY(), aya.bcb.aBy(), aya.bcb.NK()),
                Satir(aya.bcb.aaq(), aya.bcb.aBZ(), aya.bcb.NK()),
                Satir(aya.bcb.aBz(), aya.bcb.abA(), aya.bcb.aba()),
                Satir(aya.bcb.abB(), aya.bcb.abb(), aya.bcb.t()),
                Satir(aya.bcb.abC(), aya.bcb.abc(), aya.bcb.t())
            }, aya.bcb.al());
        AddSubHeading(aya.bcb.abD());
        AddPropertyTable(
            Satir(aya.bcb.aAv(), aya.bcb.Yw(), aya.bcb.mq()),
            new[]
            {
                Satir(aya.bcb.oD(), aya.bcb.mv(), aya.bcb.t()),
                Satir(aya.bcb.Qb(), aya.bcb.abd(), aya.bcb.t()),
                Satir(aya.bcb.Oz(), aya.bcb.abE(), aya.bcb.t()),
                Satir(aya.bcb.abe(), aya.bcb.abF(), aya.bcb.NK()),
                Satir(aya.bcb.abf(), aya.bcb.abG(), aya.bcb.PF()),
                Satir(aya.bcb.abg(), aya.bcb.abH(), aya.bcb.t()),
                Satir(aya.bcb.abh(), aya.bcb.abI(), aya.bcb.t()),
                Satir(aya.bcb.abi(), aya.bcb.abJ(), aya.bcb.t()),
                Satir(aya.bcb.abj(), aya.bcb.abK(), aya.bcb.t()),
                Satir(aya.bcb.abk(), aya.bcb.abL(), aya.bcb.t()),
                Satir(aya.bcb.zW(), aya.bcb.abl(), aya.bcb.t()),
                Satir(aya.bcb.abM(), aya.bcb.abm(), aya.bcb.t())
            }, aya.bcb.al());
        // The only two-column table in this chapter. Its header differs from the six tables above.
        AddSubHeading(aya.bcb.abN());
        AddPropertyTable(
            Satir(aya.bcb.abn(), aya.bcb.Yw()),
            new[]
            {
                Satir(aya.bcb.abO(), aya.bcb.abo()),
                Satir(aya.bcb.aAF(), aya.bcb.abP()),
                Satir(aya.bcb.abp(), aya.bcb.abQ()),
                Satir(aya.bcb.abq(), aya.bcb.abR()),
                Satir(aya.bcb.abr(), aya.bcb.abS()),
                Satir(aya.bcb.abs(), aya.bcb.abT()),
                Satir(aya.bcb.abt(), aya.bcb.abU()),
                Satir(aya.bcb.abu(), aya.bcb.abV()),
                Satir(aya.bcb.abv(), aya.bcb.abW())
            }, aya.bcb.al());
        // The closing note ends the chapter.
        AddNote(aya.bcb.abw(), aya.bcb.abX());
    }

    /// <summary>
    /// Static and compiled, so the pattern is built once for the type and shared by every
    /// ReportBuilder instance.
    /// </summary>
    private static readonly Regex TurkceSiralamaOperatoru
        = new(aya.bcb.abx(), RegexOptions.Compiled);

    /// <summary>
    /// Compiled once like the pattern above, from a different pattern string.
    /// </summary>
    private static readonly Regex YorumSiralamaOperatoru
        = new(aya.bcb.abY(), RegexOptions.Compiled);

    /// <summary>
    /// Fourteen label strings built once and shared by all instances.
    /// </summary>
    private static readonly string[] SabitEtiketler =
    {
        aya.bcb.aby(), aya.bcb.abZ(), aya.bcb.abz(), aya.bcb.aCA(), aya.bcb.aCa(),
        aya.bcb.aCB(), aya.bcb.aCb(), aya.bcb.aCC(), aya.bcb.aCc(), aya.bcb.aCD(),
        aya.bcb.aCd(), aya.bcb.aCE(), aya.bcb.aCe(), aya.bcb.aCF()
    };

    /// <summary>
    /// Builds a nine-cell row. Block and parcel share one cell, joined by a separator, and each
    /// falls back to the same default text through VeyaVarsayilan. Number uses ToString with no
    /// format, so it follows the current culture, while depth and distance use an explicit format.
    /// </summary>
    private IReadOnlyList<string> KomsuYapiSatiri(NeighbouringBuilding yapi)
    {
        return Satir(
            yapi.Number.ToString(),
            VeyaVarsayilan(yapi.Block, aya.bcb.t()) + aya.bcb.WC() + VeyaVarsayilan(yapi.Parcel, aya.bcb.t()),
            VeyaVarsayilan(yapi.ConstructionYear, aya.bcb.t()),
            yapi.FloorDescription,
            DossierText.StructuralSystem(yapi.StructuralSystem),
            DossierText.Foundation(yapi.Foundation),
            yapi.FoundationDepth.ToString(aya.bcb.Ib()),
            KesitAdi(yapi.SectionNumber),
            yapi.DistanceToExcavation.ToString(aya.bcb.Ib()));
    }

    /// <summary>
    /// Builds a twelve-cell row. The four boolean fields each map to one of the same two texts, so
    /// all four yes/no cells read alike.
    /// </summary>
    private IReadOnlyList<string> KomsuYolSatiri(NeighbouringRoad yol)
    {
        return Satir(
            yol.Number.ToString(),
            yol.Name,
            DossierText.RoadMaterial(yol.Material),
            yol.Width.ToString(aya.bcb.Ib()),
            DossierText.Traffic(yol.Traffic),
            yol.Slope.ToString(aya.bcb.Ib()),
            yol.HasLighting ? aya.bcb.rw() : aya.bcb.rW(),
            yol.HasUnderpass ? aya.bcb.rw() : aya.bcb.rW(),
            yol.HasOverpass ? aya.bcb.rw() : aya.bcb.rW(),
            yol.HasUtilities ? aya.bcb.rw() : aya.bcb.rW(),
            KesitAdi(yol.SectionNumber),
            yol.DistanceToExcavation.ToString(aya.bcb.Ib()));
    }

    /// <summary>
    /// Builds a six-cell row. Depth and distance share the format used for the building and road
    /// rows.
    /// </summary>
    private IReadOnlyList<string> AltyapiHattiSatiri(UtilityLine hat)
    {
        return Satir(
            hat.Number.ToString(),
            hat.Name,
            DossierText.Utility(hat.Type),
            hat.EstimatedDepth.ToString(aya.bcb.Ib()),
            KesitAdi(hat.SectionNumber),
            hat.DistanceToExcavation.ToString(aya.bcb.Ib()));
    }

    /// <summary>
    /// A utility line counts as near when its distance is strictly less than half the excavation
    /// height of its section. For a height of 6, the limit is 3: a distance of 2.9 is near and 3.0
    /// is not. If no section has a matching number, the result is false. If several sections share
    /// the number, the first one is used.
    /// </summary>
    private bool AltyapiHattiYakinMi(UtilityLine hat)
    {
        ShoringSection? kesit = this.project.Sections.FirstOrDefault(b => b.Number == hat.SectionNumber);
        return kesit != null && hat.DistanceToExcavation < 0.5 * kesit.Excavation.Height;
    }
}
