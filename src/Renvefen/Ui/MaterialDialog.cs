/*
 * Shows a fixed-size Windows Forms dialog that collects one material layer of kind soil, void or
 * foundation and writes it into a SoilLayer. The kind combo decides which of three panels, all
 * placed at the same spot, is visible. On save, FillLayer reads the visible panel's boxes into a
 * scratch layer, MaterialSanity.Check may ask the user to confirm, and then MaterialAdded receives
 * the new layer or the constructor's layer is overwritten and MaterialEdited is raised.
 * User-facing texts are chosen through Uygulama.U.Pick after InitializeComponent has set the
 * Turkish defaults. Numbers are read in the current culture first and then with a dot decimal,
 * with fallbacks for blank soil and void values and exclusive bounds for the optional deformation
 * values.
 */
using Uygulama = Renvefen.Core.Uygulama;
using Renvefen.Core.Uygulama;
using System.ComponentModel;
using System.Globalization;
using Renvefen.Core;

namespace Renvefen.Ui;

/// <summary>
/// Dialog for adding or editing one soil, void or foundation layer. Add mode raises MaterialAdded
/// per saved layer and stays open, while edit mode raises MaterialEdited and closes.
/// </summary>
public sealed class MaterialDialog : Form
{
    /// <summary>
    /// Null means add mode. Otherwise this is the caller's object, and it is only written after
    /// validation and confirmation pass.
    /// </summary>
    private readonly SoilLayer? editing;
    /// <summary>
    /// Backing delegate for MaterialAdded. It is invoked before ResetForNext, so handlers run while
    /// the boxes still show the values just saved.
    /// </summary>
    private EventHandler<SoilLayer>? materialAdded;
    /// <summary>
    /// Backing delegate for MaterialEdited. It is invoked after the edited layer has been
    /// overwritten and before Close, so handlers can read the new values from the object they
    /// passed in.
    /// </summary>
    private EventHandler? materialEdited;

    private IContainer? components = null;
    private Label kindLabel = null!;
    private ComboBox kindBox = null!;
    private Panel soilPanel = null!;
    private Label nameLabel = null!;
    private TextBox nameBox = null!;
    private Label unitWeightLabel = null!;
    private TextBox unitWeightBox = null!;
    private Label satUnitWeightLabel = null!;
    private TextBox satUnitWeightBox = null!;
    private Label frictionLabel = null!;
    private TextBox frictionBox = null!;
    private Label cohesionLabel = null!;
    private TextBox cohesionBox = null!;
    private Label undrainedLabel = null!;
    private TextBox undrainedBox = null!;
    private Label spuDeltaLabel = null!;
    private TextBox spuDeltaBox = null!;
    private Label spuDeltaHintLabel = null!;
    private Label elasticModulusLabel = null!;
    private TextBox elasticModulusBox = null!;
    private Label poissonLabel = null!;
    private TextBox poissonBox = null!;
    private Label oedometricLabel = null!;
    private TextBox oedometricBox = null!;
    private Label deformationLabel = null!;
    private CheckBox impenetrableBox = null!;
    private Label impenetrableHintLabel = null!;
    private Label strengthModelLabel = null!;
    private ComboBox strengthModelBox = null!;
    private Label infoLabel2 = null!;
    private Panel voidPanel = null!;
    private Label nameLabel2 = null!;
    private TextBox nameBox2 = null!;
    private Label waterLabel = null!;
    private TextBox waterBox = null!;
    private Label waterLabel2 = null!;
    private Panel foundationPanel = null!;
    private Label nameLabel3 = null!;
    private TextBox bakSineriBox = null!;
    private Label infoLabel = null!;
    private Button saveButton = null!;
    private Button cancelButton = null!;

    public event EventHandler<SoilLayer>? MaterialAdded
    {
        add => materialAdded += value;
        remove => materialAdded -= value;
    }

    public event EventHandler? MaterialEdited
    {
        add => materialEdited += value;
        remove => materialEdited -= value;
    }

    /// <summary>
    /// Chains with null, which opens the dialog in add mode with the designer's default values.
    /// </summary>
    public MaterialDialog() : this(null) { }

    public MaterialDialog(SoilLayer? editing)
    {
        this.editing = editing;

        InitializeComponent();
        // CurrentKind treats -1 as Soil anyway, but a selection keeps the combo and the visible
        // panel in agreement.
        if (kindBox.SelectedIndex < 0 && kindBox.Items.Count > 0) kindBox.SelectedIndex = 0;
        // Same guard for the strength combo, so it shows the model that FillLayer will read from
        // index 0.
        if (strengthModelBox.SelectedIndex < 0 && strengthModelBox.Items.Count > 0) strengthModelBox.SelectedIndex = 0;
        // Must run before LoadLayer because it overwrites the void name box, which LoadLayer then
        // replaces with the edited layer's name.
        LocalizeLabels();
        // The editing reference alone decides the title and the save button caption. The same
        // check selects the add or edit branch in Apply.
        Text = editing == null ? "Malzeme Ekle" : Uygulama.U.Pick("Malzeme Düzenle", "Edit Material");
        saveButton.Text = editing == null ? "Ekle" : "Kaydet";
        // The designer selects index 0 before this handler is attached, and LocalizeLabels does
        // not touch infoLabel2, so this call is what gives the info text the chosen language.
        RefreshStrengthLabel();

        // Add mode skips this step, so every box keeps the value InitializeComponent gave it.
        if (editing != null) LoadLayer(editing);

        // Needed even after LoadLayer. SelectedIndexChanged does not fire when the index stays at
        // 0, and the designer sets index 0 before hooking the handler. All three panels share one
        // location, so exactly one must be made visible.
        RefreshKindMode();
    }

    // ---- Language ----

    private void LocalizeLabels()
    {
        // Combo items are tied to combo indices, so they are swapped wholesale.
        if (Uygulama.U.English)
        {
            // The Turkish texts come from InitializeComponent, so only the English case rewrites
            // items, keeping the same index order.
            kindBox.Items[0] = Uygulama.U.Pick("Zemin", "Soil");
            // Index order must stay Soil, Void, Foundation, because CurrentKind and LoadLayer map
            // these indices to MaterialKind values.
            kindBox.Items[1] = Uygulama.U.Pick("Boşluk", "Void");
            kindBox.Items[2] = Uygulama.U.Pick("Temel", "Foundation");
            // Index 0 is hyperbolic and index 1 is increasing with depth, as FillLayer and
            // LoadLayer expect.
            strengthModelBox.Items[0] = Uygulama.U.Pick("Hiperbolik", "Hyperbolic");
            strengthModelBox.Items[1] = Uygulama.U.Pick("Artan kazançlı", "Increasing with depth");
        }
        // Pick takes a Turkish and an English text, so these assignments run in either language.
        // In Turkish they mostly repeat the designer texts.
        nameLabel.Text             = Uygulama.U.Pick("Malzeme adı", "Material name");
        unitWeightLabel.Text       = Uygulama.U.Pick("Birim hacim ağırlık γ (kN/m³)", "Unit weight γ (kN/m³)");
        frictionLabel.Text         = Uygulama.U.Pick("İçsel sürtünme açısı φ (°)", "Friction angle φ (°)");
        undrainedLabel.Text        = Uygulama.U.Pick("Drenajsız kayma dayanımı Su (kPa)", "Undrained shear strength Su (kPa)");
        spuDeltaLabel.Text         = Uygulama.U.Pick("Su artışı (kPa/m)", "Su increase (kPa/m)");
        spuDeltaHintLabel.Text     = Uygulama.U.Pick("derinlikle", "per depth");
        strengthModelLabel.Text    = Uygulama.U.Pick("Dayanım modeli", "Strength model");
        impenetrableBox.Text       = Uygulama.U.Pick("Geçilemez katman", "Impenetrable layer");
        impenetrableHintLabel.Text = Uygulama.U.Pick("Kayma yüzeyleri bu ", "Slip surfaces cannot ") + Uygulama.U.Pick("katmana giremez.", "pass through this layer.");
        deformationLabel.Text      = Uygulama.U.Pick("Deformasyon parametreleri (isteğe bağlı)", "Deformation parameters (optional)");
        elasticModulusLabel.Text   = Uygulama.U.Pick("Elastisite modülü E (MPa)", "Elastic modulus E (MPa)");
        poissonLabel.Text          = Uygulama.U.Pick("Poisson oranı ν", "Poisson's ratio ν");
        oedometricLabel.Text       = Uygulama.U.Pick("Ödometrik modül Eoed (MPa)", "Oedometric modulus Eoed (MPa)");
        nameLabel2.Text            = Uygulama.U.Pick("Ad", "Name");
        waterLabel.Text            = Uygulama.U.Pick("Birim ağırlık (kN/m³)", "Unit weight (kN/m³)");
        // Each fragment is picked separately and the results are concatenated in order. The full
        // sentence therefore exists only as these pieces, in either language.
        waterLabel2.Text           = Uygulama.U.Pick("Bu tür, ", "This kind ") + Uygulama.U.Pick("kayma dayanımı çok yüksek ", "is treated as a material with very high ") + Uygulama.U.Pick("bir malzeme olarak ", "shear strength") + Uygulama.U.Pick("değerlendirilir; ", "; ") + Uygulama.U.Pick("yalnızca birim ağırlığı girilir.", "only its unit weight is entered.");
        nameBox2.Text              = Uygulama.U.Pick("Boşluk", "Void");
        nameLabel3.Text            = Uygulama.U.Pick("Ad", "Name");
        infoLabel.Text             = Uygulama.U.Pick("Temel malzemesi ", "A foundation material ") + Uygulama.U.Pick("ağırlık ve dayanım taşımaz; ", "carries no weight or strength; ") + Uygulama.U.Pick("yalnızca geometride ", "it only marks ") + Uygulama.U.Pick("temel bölgesini gösterir.", "the foundation zone in the geometry.");
    }

    // ---- Mode toggling ----

    private void kindBox_Changed(object? sender, EventArgs e) => RefreshKindMode();

    /// <summary>
    /// Attached to strengthModelBox.SelectedIndexChanged in InitializeComponent.
    /// </summary>
    private void ComboMaterial_Changed(object? sender, EventArgs e) => RefreshStrengthLabel();

    /// <summary>
    /// Apply validates and may show message boxes. A failed check leaves the dialog open with its
    /// contents unchanged.
    /// </summary>
    private void saveButton_Click(object? sender, EventArgs e) => Apply();

    /// <summary>
    /// Closes without raising either event. Materials already added in this session have raised
    /// MaterialAdded already and are not affected.
    /// </summary>
    private void cancelButton_Click(object? sender, EventArgs e) => Close();

    /// <summary>
    /// Must match the item order in InitializeComponent and the mapping in LoadLayer. An index of
    /// -1 or any unknown index maps to Soil.
    /// </summary>
    private MaterialKind CurrentKind() => kindBox.SelectedIndex switch
    {
        1 => MaterialKind.Void,
        2 => MaterialKind.Foundation,
        _ => MaterialKind.Soil
    };

    /// <summary>
    /// Exactly one of the three panels ends up visible. The soil panel is 470 pixels tall, and the
    /// void and foundation panels are 290, so the shorter panels leave empty space above the
    /// buttons.
    /// </summary>
    private void RefreshKindMode()
    {
        var kind = CurrentKind();
        soilPanel.Visible       = kind == MaterialKind.Soil;
        voidPanel.Visible       = kind == MaterialKind.Void;
        foundationPanel.Visible = kind == MaterialKind.Foundation;
    }

    /// <summary>
    /// Index 1 gives the increasing-with-depth text. Every other index, including -1, gives the
    /// hyperbolic text, which matches how FillLayer maps the index.
    /// </summary>
    private void RefreshStrengthLabel()
    {
        infoLabel2.Text = strengthModelBox.SelectedIndex == 1
            ? Uygulama.U.Pick("Drenajsız dayanım derinlikle Su artışı kadar artar.", "Undrained strength increases with depth by the Su increase.")
            : Uygulama.U.Pick("Hiperbolik dayanım modeli kullanılır.", "The hyperbolic strength model is used.");
    }

    /// <summary>
    /// Only the panel matching the layer's kind is filled. The boxes on the other panels keep their
    /// designer defaults.
    /// </summary>
    private void LoadLayer(SoilLayer l)
    {
        // If this index differs from the current one, SelectedIndexChanged fires and
        // RefreshKindMode runs at once. The constructor still calls it afterwards for the case
        // where the index does not change.
        kindBox.SelectedIndex = l.Kind switch
        {
            MaterialKind.Void       => 1,
            MaterialKind.Foundation => 2,
            _                       => 0
        };

        switch (l.Kind)
        {
            case MaterialKind.Void:
                // A void layer exposes only its name and unit weight, because FillLayer overwrites
                // its strength values with fixed constants on every save.
                nameBox2.Text = l.Name;
                waterBox.Text = Fmt(l.UnitWeight);
                break;

            case MaterialKind.Foundation:
                // A foundation shows only its name. FillLayer zeroes its weights and strengths, so
                // nothing else would be meaningful to edit.
                bakSineriBox.Text = l.Name;
                break;

            default:
                nameBox.Text          = l.Name;
                unitWeightBox.Text    = Fmt(l.UnitWeight);
                satUnitWeightBox.Text = Fmt(l.SaturatedUnitWeight);
                frictionBox.Text      = Fmt(l.FrictionAngle);
                cohesionBox.Text      = Fmt(l.Cohesion);
                undrainedBox.Text     = Fmt(l.UndrainedShearStrength);
                spuDeltaBox.Text      = Fmt(l.UndrainedStrengthIncrease);
                // Index 1 is the increasing-with-depth model and any other index is hyperbolic.
                // This matches FillLayer and RefreshStrengthLabel.
                strengthModelBox.SelectedIndex = l.StrengthModel == StrengthModel.ArtanKazancli ? 1 : 0;
                impenetrableBox.Checked = l.IsImpenetrable;
                // Values at or below 1e-9 are shown blank, because ParseOptional stores 0 for a
                // blank box and rejects a typed 0.
                elasticModulusBox.Text  = l.ElasticModulusMpa  > 1e-9 ? Fmt(l.ElasticModulusMpa)  : string.Empty;
                poissonBox.Text         = l.PoissonRatio        > 1e-9 ? Fmt(l.PoissonRatio)        : string.Empty;
                oedometricBox.Text      = l.OedometricModulusMpa > 1e-9 ? Fmt(l.OedometricModulusMpa) : string.Empty;
                // Called directly because setting the same SelectedIndex raises no change event,
                // so the info text would not be refreshed.
                RefreshStrengthLabel();
                break;
        }
    }

    // ---- Save and validation ----

    private void Apply()
    {
        // In edit mode the passed layer itself is written once the save is confirmed. MaterialEdited
        // therefore carries no payload, because the caller already holds that object.
        var l = new SoilLayer();
        // A false result means FillLayer has already shown its own warning. The scratch layer is
        // simply dropped, so no half-filled object reaches the caller.
        if (!FillLayer(l)) return;

        // Each returned note supplies a Field, a Message and a Severe flag, which are used below.
        var notes = MaterialSanity.Check(l);
        // An empty list saves without asking. Any answer other than Yes stops the save and leaves
        // the dialog open.
        if (notes.Count > 0)
        {
            // A single severe note is enough to switch the closing question, the caption and the
            // icon to their warning forms.
            bool hasSevere = notes.Any(n => n.Severe);
            // The notes are separated by blank lines and followed by the question. For example,
            // two notes give "F1: M1", a blank line, "F2: M2", a blank line, then "Save anyway?".
            string body = string.Join(
                Environment.NewLine + Environment.NewLine,
                notes.Select(n => n.Field + ": " + n.Message))
                + Environment.NewLine + Environment.NewLine
                + (hasSevere
                    ? Uygulama.U.Pick("Bu değerler büyük olasılıkla hatalı. Yine de kaydedilsin mi?", "These values are most likely wrong. Save anyway?")
                    : Uygulama.U.Pick("Yine de kaydedilsin mi?", "Save anyway?"));
            string caption = hasSevere
                ? Uygulama.U.Pick("Malzeme uyarısı", "Material warning")
                : Uygulama.U.Pick("Malzeme kontrolü", "Material check");
            // Closing the box or choosing No returns early, so neither event is raised and nothing
            // is reset.
            if (QuadeLin.Ortak.Mesaj.Show(body, caption, MessageBoxButtons.YesNo,
                    hasSevere ? MessageBoxIcon.Warning : MessageBoxIcon.Information) != DialogResult.Yes) return;
        }

        // After an add the dialog stays open, and each Apply creates a new SoilLayer, so every
        // added material is a separate instance.
        if (editing == null)
        {
            // Null-conditional, so an add with no subscribers does nothing except reset the boxes.
            materialAdded?.Invoke(this, l);
            ResetForNext();
        }
        else
        {
            // The same box contents already passed every check on the scratch layer, so this
            // second pass writes the same values onto the caller's object. For a foundation, the
            // existing strength model, flag and deformation values of that object remain.
            FillLayer(editing);
            materialEdited?.Invoke(this, EventArgs.Empty);
            Close();
        }
    }

    /// <summary>
    /// Writes the visible panel's values into l. It returns false as soon as a check fails, after
    /// showing a message, and by then some fields of l may already have been written.
    /// </summary>
    private bool FillLayer(SoilLayer l)
    {
        // Kind is set first so the switch below, and any later reader of l, sees the kind shown in
        // the combo.
        l.Kind = CurrentKind();
        switch (l.Kind)
        {
            case MaterialKind.Void:
            {
                // Void and foundation pass "Name" as the field label, so the empty-name warning
                // names the field that is on screen.
                if (!RequireName(nameBox2.Text, Uygulama.U.Pick("Ad", "Name"), out string wName)) return false;
                l.Name              = wName;
                // A blank or unreadable weight gives 24. The fixed strength values match the label
                // describing this kind as having very high shear strength.
                l.UnitWeight        = ParseDouble(waterBox.Text, 24);
                // A void layer has no separate saturated weight, so both weights are the same
                // value.
                l.SaturatedUnitWeight = l.UnitWeight;
                l.IsImpenetrable    = false;
                l.Cohesion          = 1000;
                l.FrictionAngle     = 45;
                l.UndrainedShearStrength = 1000;
                l.StrengthModel     = StrengthModel.Hiperbolik;
                break;
            }
            case MaterialKind.Foundation:
            {
                // Only the trimmed name is taken from the foundation panel. Its info label is
                // static text.
                if (!RequireName(bakSineriBox.Text, Uygulama.U.Pick("Ad", "Name"), out string fName)) return false;
                l.Name              = fName;
                // Only weight and strength values are zeroed. The strength model, impenetrable
                // flag and deformation values are left as they were.
                l.UnitWeight        = 0;
                l.SaturatedUnitWeight = 0;
                l.Cohesion          = 0;
                l.FrictionAngle     = 0;
                l.UndrainedShearStrength = 0;
                break;
            }
            default:
            {
                // The name is checked before any number is read, so an empty name is reported even
                // when other boxes are also wrong.
                if (!RequireName(nameBox.Text, Uygulama.U.Pick("Malzeme adı", "Material name"), out string sName)) return false;
                l.Name                      = sName;
                // The fallback 19 is the designer's default text for this box, so a cleared box
                // behaves as if it had never been edited.
                l.UnitWeight                = ParseDouble(unitWeightBox.Text, 19);
                // Runs after UnitWeight is set, because a blank or unreadable saturated weight
                // falls back to one more than it, e.g. γ 18 with γsat left empty gives 19.
                l.SaturatedUnitWeight       = ParseDouble(satUnitWeightBox.Text, l.UnitWeight + 1);
                // Friction falls back to the designer default 25. Cohesion and Su fall back to 0,
                // which is also their default text.
                l.FrictionAngle             = ParseDouble(frictionBox.Text, 25);
                l.Cohesion                  = ParseDouble(cohesionBox.Text, 0);
                l.UndrainedShearStrength    = ParseDouble(undrainedBox.Text, 0);
                // A negative increase is clamped, e.g. -2 is stored as 0.
                l.UndrainedStrengthIncrease = Math.Max(0, ParseDouble(spuDeltaBox.Text, 0));
                // Any index other than 1, including -1, is stored as hyperbolic.
                l.StrengthModel             = strengthModelBox.SelectedIndex == 1 ? StrengthModel.ArtanKazancli : StrengthModel.Hiperbolik;
                l.IsImpenetrable            = impenetrableBox.Checked;

                // Unreadable text has already become 19, so only an explicit zero or negative
                // entry reaches this warning.
                if (l.UnitWeight <= 0)
                {
                    // Returning false here leaves every later field of l untouched, including the
                    // deformation values.
                    QuadeLin.Ortak.Mesaj.Show(Uygulama.U.Pick("Birim hacim ağırlık sıfırdan büyük olmalıdır.", "Unit weight must be greater than zero."),
                        "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // The undrained box defaults to "0", so picking this model needs an explicit Su
                // greater than zero.
                if (l.StrengthModel == StrengthModel.ArtanKazancli && l.UndrainedShearStrength <= 0)
                {
                    QuadeLin.Ortak.Mesaj.Show(Uygulama.U.Pick("Artan kazançlı modelde drenajsız kayma dayanımı sıfırdan büyük olmalıdır.", "The increasing-with-depth model needs an undrained shear strength greater than zero."),
                        "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Bounds are exclusive: a typed 0 is rejected, and Poisson must lie strictly
                // between 0 and 0.5. Blank boxes yield 0, which means "not given", and LoadLayer
                // shows such values as empty again.
                if (!ParseOptional(elasticModulusBox.Text, Uygulama.U.Pick("Elastisite modülü", "Elastic modulus"), 0, double.MaxValue, out double e) ||
                    !ParseOptional(poissonBox.Text, Uygulama.U.Pick("Poisson oranı", "Poisson's ratio"), 0, 0.5, out double nu) ||
                    !ParseOptional(oedometricBox.Text, Uygulama.U.Pick("Ödometrik modül", "Oedometric modulus"), 0, double.MaxValue, out double eoed))
                    return false;
                // These are assigned only after all three optional boxes parse, so a rejected
                // entry leaves the earlier deformation values on the layer.
                l.ElasticModulusMpa    = e;
                l.PoissonRatio         = nu;
                l.OedometricModulusMpa = eoed;
                break;
            }
        }

        // Reached by every kind whose checks have passed. Void and foundation cannot fail except
        // on an empty name.
        return true;
    }

    // After an "Add", reset the fields for the next material while keeping the
    // kind and parameter values; the dialog stays open so several materials can
    // be entered quickly.
    private void ResetForNext()
    {
        // The three name boxes return to their designer texts. The void name uses the localized
        // text set in LocalizeLabels.
        nameBox.Text = "Yeni zemin";
        nameBox2.Text = Uygulama.U.Pick("Boşluk", "Void");
        bakSineriBox.Text = "Temel";
        // The deformation boxes are cleared so the next material starts without the optional
        // values. Strength and weight boxes keep what the user typed.
        elasticModulusBox.Text = string.Empty;
        poissonBox.Text        = string.Empty;
        oedometricBox.Text     = string.Empty;
        // Focus goes to the soil name box whatever kind is selected.
        nameBox.Focus();
    }

    // ---- Parsing helpers (English-tolerant) ----

    private static bool RequireName(string value, string field, out string name)
    {
        // The name is trimmed, so a whitespace-only name counts as empty.
        name = value.Trim();
        if (name.Length > 0) return true;
        QuadeLin.Ortak.Mesaj.Show(Uygulama.U.F(new Uygulama.Ut("{0} boş bırakılamaz.", "{0} cannot be empty."), field),
            "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return false;
    }

    /// <summary>
    /// Returns true with result 0 for a blank box. A filled box must parse and lie strictly between
    /// min and max. For example, with the Poisson bounds "0,3" gives 0.3, while "0.5" and "0" are
    /// rejected.
    /// </summary>
    private static bool ParseOptional(string value, string field, double min, double max, out double result)
    {
        result = 0;
        // Whitespace-only text counts as blank, so such a box is read as "not given" rather than
        // rejected.
        if (string.IsNullOrWhiteSpace(value)) return true;
        // Tries the current culture first, then reads commas as dots under the invariant culture.
        // For example, "2,5" under en-US and "2.5" under tr-TR both give 2.5.
        bool ok = double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out result)
               || double.TryParse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        // A value equal to min or max is rejected, so the exclusive bounds apply at both ends.
        if (!ok || result <= min || result >= max)
        {
            QuadeLin.Ortak.Mesaj.Show(Uygulama.U.F(new Uygulama.Ut("{0} için geçerli bir değer girin.", "Enter a valid value for {0}."), field),
                "Uyarı", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // Reset because TryParse may have stored an out-of-range number before the bounds
            // check.
            result = 0;
            return false;
        }
        return true;
    }

    /// <summary>
    /// Keeps at most three decimals in the current culture, e.g. 18.25 shows as "18,25" under
    /// tr-TR, and 0.33333 shows as 0.333.
    /// </summary>
    private static string Fmt(double v) => v.ToString("0.###", CultureInfo.CurrentCulture);

    /// <summary>
    /// Uses the same two parsing passes as ParseOptional but never fails. For example, "abc"
    /// returns the fallback, and "18,5" under en-US returns 18.5.
    /// </summary>
    private static double ParseDouble(string value, double fallback)
    {
        // Either a blank or an unreadable box gives the fallback, so the caller's default applies,
        // e.g. an empty soil unit weight becomes 19.
        if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out double v)) return v;
        return double.TryParse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : fallback;
    }

    /// <summary>
    /// Releases the components container only when disposing from code, then lets Form release the
    /// controls it owns.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds every control at fixed pixel positions and attaches four handlers: the two combo
    /// SelectedIndexChanged events and the two button clicks. The Turkish texts set here are the
    /// defaults that LocalizeLabels and the constructor overwrite.
    /// </summary>
    private void InitializeComponent()
    {
        kindLabel = new Label();
        kindBox = new ComboBox();
        soilPanel = new Panel();
        nameLabel = new Label();
        nameBox = new TextBox();
        unitWeightLabel = new Label();
        unitWeightBox = new TextBox();
        satUnitWeightLabel = new Label();
        satUnitWeightBox = new TextBox();
        frictionLabel = new Label();
        frictionBox = new TextBox();
        cohesionLabel = new Label();
        cohesionBox = new TextBox();
        undrainedLabel = new Label();
        undrainedBox = new TextBox();
        spuDeltaLabel = new Label();
        spuDeltaBox = new TextBox();
        spuDeltaHintLabel = new Label();
        elasticModulusLabel = new Label();
        elasticModulusBox = new TextBox();
        poissonLabel = new Label();
        poissonBox = new TextBox();
        oedometricLabel = new Label();
        oedometricBox = new TextBox();
        deformationLabel = new Label();
        impenetrableBox = new CheckBox();
        impenetrableHintLabel = new Label();
        strengthModelLabel = new Label();
        strengthModelBox = new ComboBox();
        infoLabel2 = new Label();
        voidPanel = new Panel();
        nameLabel2 = new Label();
        nameBox2 = new TextBox();
        waterLabel = new Label();
        waterBox = new TextBox();
        waterLabel2 = new Label();
        foundationPanel = new Panel();
        nameLabel3 = new Label();
        bakSineriBox = new TextBox();
        infoLabel = new Label();
        saveButton = new Button();
        cancelButton = new Button();
        soilPanel.SuspendLayout();
        voidPanel.SuspendLayout();
        foundationPanel.SuspendLayout();
        SuspendLayout();

        kindLabel.Text = "Malzeme türü:";
        kindLabel.Location = new Point(16, 16);
        kindLabel.Size = new Size(90, 22);
        kindLabel.Name = "kindLabel";
        kindLabel.TabIndex = 0;

        kindBox.DropDownStyle = ComboBoxStyle.DropDownList;
        kindBox.Location = new Point(110, 13);
        kindBox.Size = new Size(280, 24);
        kindBox.Items.AddRange(new object[] { "Zemin", "Boşluk", "Temel" });
        kindBox.SelectedIndex = 0;
        kindBox.Name = "kindBox";
        kindBox.TabIndex = 1;
        kindBox.SelectedIndexChanged += kindBox_Changed;

        soilPanel.Controls.Add(nameLabel);
        soilPanel.Controls.Add(nameBox);
        soilPanel.Controls.Add(unitWeightLabel);
        soilPanel.Controls.Add(unitWeightBox);
        soilPanel.Controls.Add(satUnitWeightLabel);
        soilPanel.Controls.Add(satUnitWeightBox);
        soilPanel.Controls.Add(frictionLabel);
        soilPanel.Controls.Add(frictionBox);
        soilPanel.Controls.Add(cohesionLabel);
        soilPanel.Controls.Add(cohesionBox);
        soilPanel.Controls.Add(undrainedLabel);
        soilPanel.Controls.Add(undrainedBox);
        soilPanel.Controls.Add(spuDeltaLabel);
        soilPanel.Controls.Add(spuDeltaBox);
        soilPanel.Controls.Add(spuDeltaHintLabel);
        soilPanel.Controls.Add(elasticModulusLabel);
        soilPanel.Controls.Add(elasticModulusBox);
        soilPanel.Controls.Add(poissonLabel);
        soilPanel.Controls.Add(poissonBox);
        soilPanel.Controls.Add(oedometricLabel);
        soilPanel.Controls.Add(oedometricBox);
        soilPanel.Controls.Add(deformationLabel);
        soilPanel.Controls.Add(impenetrableBox);
        soilPanel.Controls.Add(impenetrableHintLabel);
        soilPanel.Controls.Add(strengthModelLabel);
        soilPanel.Controls.Add(strengthModelBox);
        soilPanel.Controls.Add(infoLabel2);
        soilPanel.Location = new Point(0, 46);
        soilPanel.Size = new Size(414, 470);
        soilPanel.Name = "soilPanel";
        soilPanel.TabIndex = 2;

        nameLabel.Text = "Malzeme adı";
        nameLabel.Location = new Point(16, 9);
        nameLabel.Size = new Size(190, 22);
        nameLabel.Name = "nameLabel";
        nameLabel.TabIndex = 0;

        nameBox.Location = new Point(212, 6);
        nameBox.Size = new Size(200, 22);
        nameBox.Text = "Yeni zemin";
        nameBox.Name = "nameBox";
        nameBox.TabIndex = 1;

        unitWeightLabel.Text = "Birim hacim ağırlık γ (kN/m³)";
        unitWeightLabel.Location = new Point(16, 39);
        unitWeightLabel.Size = new Size(190, 22);
        unitWeightLabel.Name = "unitWeightLabel";
        unitWeightLabel.TabIndex = 2;

        unitWeightBox.Location = new Point(212, 36);
        unitWeightBox.Size = new Size(90, 22);
        unitWeightBox.Text = "19";
        unitWeightBox.Name = "unitWeightBox";
        unitWeightBox.TabIndex = 3;

        satUnitWeightLabel.Text = "Doygun birim hacim ağırlık γsat (kN/m³)";
        satUnitWeightLabel.Location = new Point(16, 69);
        satUnitWeightLabel.Size = new Size(190, 22);
        satUnitWeightLabel.Name = "satUnitWeightLabel";
        satUnitWeightLabel.TabIndex = 4;

        satUnitWeightBox.Location = new Point(212, 66);
        satUnitWeightBox.Size = new Size(90, 22);
        satUnitWeightBox.Text = "20";
        satUnitWeightBox.Name = "satUnitWeightBox";
        satUnitWeightBox.TabIndex = 5;

        frictionLabel.Text = "İçsel sürtünme açısı φ (°)";
        frictionLabel.Location = new Point(16, 99);
        frictionLabel.Size = new Size(190, 22);
        frictionLabel.Name = "frictionLabel";
        frictionLabel.TabIndex = 6;

        frictionBox.Location = new Point(212, 96);
        frictionBox.Size = new Size(90, 22);
        frictionBox.Text = "25";
        frictionBox.Name = "frictionBox";
        frictionBox.TabIndex = 7;

        cohesionLabel.Text = "Kohezyon c (kPa)";
        cohesionLabel.Location = new Point(16, 129);
        cohesionLabel.Size = new Size(190, 22);
        cohesionLabel.Name = "cohesionLabel";
        cohesionLabel.TabIndex = 8;

        cohesionBox.Location = new Point(212, 126);
        cohesionBox.Size = new Size(90, 22);
        cohesionBox.Text = "0";
        cohesionBox.Name = "cohesionBox";
        cohesionBox.TabIndex = 9;

        undrainedLabel.Text = "Drenajsız kayma dayanımı Su (kPa)";
        undrainedLabel.Location = new Point(16, 159);
        undrainedLabel.Size = new Size(190, 22);
        undrainedLabel.Name = "undrainedLabel";
        undrainedLabel.TabIndex = 10;

        undrainedBox.Location = new Point(212, 156);
        undrainedBox.Size = new Size(90, 22);
        undrainedBox.Text = "0";
        undrainedBox.Name = "undrainedBox";
        undrainedBox.TabIndex = 11;

        spuDeltaLabel.Text = "Su artışı (kPa/m)";
        spuDeltaLabel.Location = new Point(16, 189);
        spuDeltaLabel.Size = new Size(190, 22);
        spuDeltaLabel.Name = "spuDeltaLabel";
        spuDeltaLabel.TabIndex = 12;

        spuDeltaBox.Location = new Point(212, 186);
        spuDeltaBox.Size = new Size(90, 22);
        spuDeltaBox.Text = "0";
        spuDeltaBox.Name = "spuDeltaBox";
        spuDeltaBox.TabIndex = 13;

        spuDeltaHintLabel.Text = "derinlikle";
        spuDeltaHintLabel.Location = new Point(306, 189);
        spuDeltaHintLabel.Size = new Size(104, 22);
        spuDeltaHintLabel.ForeColor = Color.FromArgb(110, 108, 102);
        spuDeltaHintLabel.Name = "spuDeltaHintLabel";
        spuDeltaHintLabel.TabIndex = 14;

        elasticModulusLabel.Text = "Elastisite modülü E (MPa)";
        elasticModulusLabel.Location = new Point(16, 379);
        elasticModulusLabel.Size = new Size(190, 22);
        elasticModulusLabel.Name = "elasticModulusLabel";
        elasticModulusLabel.TabIndex = 15;

        elasticModulusBox.Location = new Point(212, 376);
        elasticModulusBox.Size = new Size(90, 22);
        elasticModulusBox.Name = "elasticModulusBox";
        elasticModulusBox.TabIndex = 16;

        poissonLabel.Text = "Poisson oranı ν";
        poissonLabel.Location = new Point(16, 409);
        poissonLabel.Size = new Size(190, 22);
        poissonLabel.Name = "poissonLabel";
        poissonLabel.TabIndex = 17;

        poissonBox.Location = new Point(212, 406);
        poissonBox.Size = new Size(90, 22);
        poissonBox.Name = "poissonBox";
        poissonBox.TabIndex = 18;

        oedometricLabel.Text = "Ödometrik modül Eoed (MPa)";
        oedometricLabel.Location = new Point(16, 439);
        oedometricLabel.Size = new Size(190, 22);
        oedometricLabel.Name = "oedometricLabel";
        oedometricLabel.TabIndex = 19;

        oedometricBox.Location = new Point(212, 436);
        oedometricBox.Size = new Size(90, 22);
        oedometricBox.Name = "oedometricBox";
        oedometricBox.TabIndex = 20;

        deformationLabel.Text = "Deformasyon parametreleri (isteğe bağlı)";
        deformationLabel.Location = new Point(16, 354);
        deformationLabel.Size = new Size(390, 20);
        deformationLabel.ForeColor = Color.FromArgb(31, 56, 100);
        deformationLabel.Name = "deformationLabel";
        deformationLabel.TabIndex = 21;

        impenetrableBox.Text = "Geçilemez katman";
        impenetrableBox.Location = new Point(16, 292);
        impenetrableBox.Size = new Size(390, 22);
        impenetrableBox.Name = "impenetrableBox";
        impenetrableBox.TabIndex = 22;

        impenetrableHintLabel.Text = "Kayma yüzeyleri bu katmana giremez.";
        impenetrableHintLabel.Location = new Point(34, 314);
        impenetrableHintLabel.Size = new Size(380, 34);
        impenetrableHintLabel.ForeColor = Color.FromArgb(110, 108, 102);
        impenetrableHintLabel.Name = "impenetrableHintLabel";
        impenetrableHintLabel.TabIndex = 23;

        strengthModelLabel.Text = "Dayanım modeli";
        strengthModelLabel.Location = new Point(16, 222);
        strengthModelLabel.Size = new Size(190, 22);
        strengthModelLabel.Name = "strengthModelLabel";
        strengthModelLabel.TabIndex = 24;

        strengthModelBox.DropDownStyle = ComboBoxStyle.DropDownList;
        strengthModelBox.Location = new Point(212, 219);
        strengthModelBox.Size = new Size(180, 24);
        strengthModelBox.Items.AddRange(new object[] { "Hiperbolik", "Artan kazançlı" });
        strengthModelBox.SelectedIndex = 0;
        strengthModelBox.Name = "strengthModelBox";
        strengthModelBox.TabIndex = 25;
        strengthModelBox.SelectedIndexChanged += ComboMaterial_Changed;

        infoLabel2.Text = "Hiperbolik dayanım modeli kullanılır.";
        infoLabel2.Location = new Point(16, 250);
        infoLabel2.Size = new Size(380, 44);
        infoLabel2.ForeColor = Color.FromArgb(110, 108, 102);
        infoLabel2.Name = "infoLabel2";
        infoLabel2.TabIndex = 26;

        voidPanel.Controls.Add(nameLabel2);
        voidPanel.Controls.Add(nameBox2);
        voidPanel.Controls.Add(waterLabel);
        voidPanel.Controls.Add(waterBox);
        voidPanel.Controls.Add(waterLabel2);
        voidPanel.Location = new Point(0, 46);
        voidPanel.Size = new Size(414, 290);
        voidPanel.Name = "voidPanel";
        voidPanel.TabIndex = 3;

        nameLabel2.Text = "Ad";
        nameLabel2.Location = new Point(16, 9);
        nameLabel2.Size = new Size(190, 22);
        nameLabel2.Name = "nameLabel2";
        nameLabel2.TabIndex = 0;

        nameBox2.Location = new Point(212, 6);
        nameBox2.Size = new Size(200, 22);
        nameBox2.Text = "Boşluk";
        nameBox2.Name = "nameBox2";
        nameBox2.TabIndex = 1;

        waterLabel.Text = "Birim ağırlık (kN/m³)";
        waterLabel.Location = new Point(16, 39);
        waterLabel.Size = new Size(190, 22);
        waterLabel.Name = "waterLabel";
        waterLabel.TabIndex = 2;

        waterBox.Location = new Point(212, 36);
        waterBox.Size = new Size(90, 22);
        waterBox.Text = "24";
        waterBox.Name = "waterBox";
        waterBox.TabIndex = 3;

        waterLabel2.Text = "Bu tür, kayma dayanımı çok yüksek bir malzeme olarak değerlendirilir; yalnızca birim ağırlığı girilir.";
        waterLabel2.Location = new Point(16, 78);
        waterLabel2.Size = new Size(380, 130);
        waterLabel2.ForeColor = Color.FromArgb(110, 108, 102);
        waterLabel2.Name = "waterLabel2";
        waterLabel2.TabIndex = 4;

        foundationPanel.Controls.Add(nameLabel3);
        foundationPanel.Controls.Add(bakSineriBox);
        foundationPanel.Controls.Add(infoLabel);
        foundationPanel.Location = new Point(0, 46);
        foundationPanel.Size = new Size(414, 290);
        foundationPanel.Name = "foundationPanel";
        foundationPanel.TabIndex = 4;

        nameLabel3.Text = "Ad";
        nameLabel3.Location = new Point(16, 9);
        nameLabel3.Size = new Size(190, 22);
        nameLabel3.Name = "nameLabel3";
        nameLabel3.TabIndex = 0;

        bakSineriBox.Location = new Point(212, 6);
        bakSineriBox.Size = new Size(200, 22);
        bakSineriBox.Text = "Temel";
        bakSineriBox.Name = "bakSineriBox";
        bakSineriBox.TabIndex = 1;

        infoLabel.Text = "Temel malzemesi ağırlık ve dayanım taşımaz; yalnızca geometride temel bölgesini gösterir.";
        infoLabel.Location = new Point(16, 44);
        infoLabel.Size = new Size(380, 120);
        infoLabel.ForeColor = Color.FromArgb(110, 108, 102);
        infoLabel.Name = "infoLabel";
        infoLabel.TabIndex = 2;

        saveButton.Text = "Ekle";
        saveButton.Location = new Point(222, 530);
        saveButton.Size = new Size(90, 30);
        saveButton.Name = "saveButton";
        saveButton.TabIndex = 5;
        saveButton.Click += saveButton_Click;

        cancelButton.Text = "İptal";
        cancelButton.Location = new Point(318, 530);
        cancelButton.Size = new Size(90, 30);
        cancelButton.Name = "cancelButton";
        cancelButton.TabIndex = 6;
        cancelButton.Click += cancelButton_Click;

        FormBorderStyle = FormBorderStyle.FixedSingle;
        StartPosition = FormStartPosition.CenterScreen;
        Size = new Size(440, 610);
        Text = "Malzeme Ekle";
        Controls.Add(kindLabel);
        Controls.Add(kindBox);
        Controls.Add(soilPanel);
        Controls.Add(voidPanel);
        Controls.Add(foundationPanel);
        Controls.Add(saveButton);
        Controls.Add(cancelButton);
        Name = "MaterialDialog";
        soilPanel.ResumeLayout(false);
        soilPanel.PerformLayout();
        voidPanel.ResumeLayout(false);
        voidPanel.PerformLayout();
        foundationPanel.ResumeLayout(false);
        foundationPanel.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
