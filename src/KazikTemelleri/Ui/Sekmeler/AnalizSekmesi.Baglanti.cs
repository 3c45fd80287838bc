/*
 * Joins the analysis tab's designer controls to the fields its own code uses, forwards the
 * designer's event handlers to the tab's methods, and supplies a liquefied-layer predicate. U()
 * calls InitializeComponent before copying, because each assignment reads a designer field as it
 * stands at that moment. The forwarders pass sender and arguments through unchanged, except where
 * the target takes none or a fixed step number.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Ui.Sekmeler;

// The analysis tab's designer builds its controls under layout names (row1Combo, …); the tab's
// code reads them under their own names. U() builds the designer's layout and joins the two.
public sealed partial class AnalizSekmesi
{
    /// <summary>Section titles of the batch report, one per section.</summary>
    private readonly List<string> ozetBasliklari = new();

    /// <summary>Source note shown before the governing pile's line.</summary>
    private string kaynakNotu = "";

    /// <summary>
    /// Each assignment copies a reference, so both names reach the same control. Replacing a
    /// designer field after U() returns would not move the tab's field with it. Nothing here checks
    /// for null, so a designer field left unset gives a null tab field.
    /// </summary>
    private void U()
    {
        // Runs first so the copies below see the controls it builds rather than the fields'
        // earlier values.
        InitializeComponent();
        anaBolme = mainSplit;
        ayarAkisi = inputPanel;
        ayarBasligi = section1Header;
        // Status card: row1 gives the row panel, its label and its combo, followed by a hint and
        // an info label. The later rows repeat this panel, label, input pattern.
        durumSatiri = row1Panel;
        durumEtiketi = row1Label;
        durumKutusu = row1Combo;
        durumAciklamasi = hint1Label;
        durumNotlari = info1Label;
        // Separators are numbered one below their section headers. separator1 goes with
        // section2Header and separator5 with section6Header, and each becomes the panel field of
        // that card.
        yanalPaneli = separator1;
        yanalBasligi = section2Header;
        yanalYontemSatiri = row2Panel;
        yanalYontemEtiketi = row2Label;
        yanalYontemKutusu = row2Combo;
        basKosuluSatiri = row3Panel;
        basKosuluEtiketi = row3Label;
        basKosuluKutusu = row3Combo;
        basKosuluAciklamasi = info2Label;
        yukSatiri = row4Panel;
        yukEtiketi = row4Label;
        yukKutusu = row4Numeric;
        yukBirimi = info3Label;
        momentSatiri = row5Panel;
        momentEtiketi = row5Label;
        momentKutusu = row5Numeric;
        derinlikSatiri = row6Panel;
        derinlikEtiketi = row6Label;
        derinlikKutusu = row6Numeric;
        secenekSatiri = row7Panel;
        secenekEtiketi = row7Label;
        secenekKutusu = row7Combo;
        secenekAciklamasi = hint2Label;
        yanalDugmesi = action1Button;
        yanalAciklamasi = hint3Label;
        grupPaneli = separator2;
        grupBasligi = section3Header;
        grupSatiri = row8Panel;
        grupEtiketi = row8Label;
        grupKutusu = row8Numeric;
        grupAciklamasi = hint4Label;
        grupOzeti = info4Label;
        grupNotu = hint5Label;
        kinematikPaneli = separator3;
        kinematikBasligi = section4Header;
        kinematikSatiri = row9Panel;
        kinematikEtiketi = row9Label;
        kinematikKutusu = row9Combo;
        zeminSatiri = row10Panel;
        zeminEtiketi = row10Label;
        zeminKutusu = row10Numeric;
        sonumSatiri = row11Panel;
        sonumEtiketi = row11Label;
        sonumKutusu = row11Numeric;
        kinematikAciklamasi = hint6Label;
        kinematikNotu = info5Label;
        kinematikUyarisi = hint7Label;
        ivmeSatiri = row12Panel;
        ivmeEtiketi = row12Label;
        ivmeKutusu = row12Numeric;
        // info6Label becomes the scenario note that sits between the kinematic rows and the
        // envelope row.
        senaryoNotu = info6Label;
        zarfSatiri = row13Panel;
        zarfEtiketi = row13Label;
        // row13 holds a text box rather than a numeric, and its card carries three buttons,
        // action2 to action4.
        zarfKutusu = row13TextBox;
        zarfDugmesi = action2Button;
        dairesel10Dugmesi = action3Button;
        dairesel10IkinciDugme = action4Button;
        zarfAciklamasi = hint8Label;
        yayilmaSatiri = row14Panel;
        yayilmaEtiketi = row14Label;
        yayilmaKutusu = row14Combo;
        yayilmaNotu = info7Label;
        kestirimPaneli = separator4;
        kestirimBasligi = section5Header;
        kestirimAciklamasi = hint9Label;
        // option1CheckBox becomes the estimate card's option; its four parameter rows, row15 to
        // row18, follow.
        kestirimSecenegi = option1CheckBox;
        ilkParametreSatiri = row15Panel;
        ilkParametreEtiketi = row15Label;
        ilkParametreKutusu = row15Numeric;
        ikinciParametreSatiri = row16Panel;
        ikinciParametreEtiketi = row16Label;
        ikinciParametreKutusu = row16Numeric;
        ucuncuParametreSatiri = row17Panel;
        ucuncuParametreEtiketi = row17Label;
        ucuncuParametreKutusu = row17Numeric;
        dorduncuParametreSatiri = row18Panel;
        dorduncuParametreEtiketi = row18Label;
        dorduncuParametreKutusu = row18Numeric;
        ekSecenek = option2CheckBox;
        kestirimNotu = hint10Label;
        kestirimOzeti = info8Label;
        oturmaProfiliNotu = info9Label;
        calistirPaneli = separator5;
        calistirBasligi = section6Header;
        analizDugmesi = runButton;
        // warningLabel becomes the guidance label of the run card.
        yonergeEtiketi = warningLabel;
        calistirAciklamasi = hint11Label;
        tumAdimlarSecenegi = option3CheckBox;
        // extraOptionsPanel becomes the container for the step buttons.
        adimDugmeleri = extraOptionsPanel;
        // From here the fields belong to the result side: the report pane, then the chart pane
        // with its canvas, toolbar and selector combo.
        sonucBolme = resultSplit;
        raporPaneli = reportPanel;
        raporKutusu = reportTextBox;
        raporBasligi = summaryLabel;
        grafikPaneli = chartPanel;
        egriTuvali = chartCanvas;
        grafikAraclari = chartToolbar;
        grafikEtiketi = chartSelectLabel;
        grafikKutusu = chartCombo;
    }

    /// <summary>
    /// Passes the load event's sender and arguments on unchanged.
    /// </summary>
    private void AnalizSekmesi_Load(object sender, EventArgs e) => BolmeleriAyarla(sender, e);

    /// <summary>
    /// Entry and click on a number box go to separate tab methods.
    /// </summary>
    private void Numeric_Enter(object sender, EventArgs e) => SayiKutusunaGirildi(sender, e);

    private void Numeric_Click(object sender, EventArgs e) => SayiKutusunaTiklandi(sender, e);

    /// <summary>Runs every section of the current scenario into one report.</summary>
    private void RunButton_Click(object sender, EventArgs e) => IkinciKomut(sender, e);

    /// <summary>The lateral card's button: the p–y solution of the pile under the loads above.</summary>
    private void Action1Button_Click(object sender, EventArgs e) => A(2);

    private void Action2Button_Click(object sender, EventArgs e) => UcuncuKomut(sender, e);

    private void Action3Button_Click(object sender, EventArgs e) => DorduncuKomut(sender, e);

    private void Action4Button_Click(object sender, EventArgs e) => BesinciKomut(sender, e);

    /// <summary>
    /// Drops sender and arguments, so the update is the same whichever control raised the change.
    /// </summary>
    private void Section4Values_Changed(object sender, EventArgs e) => YonetmelikGuvenliginiGuncelle();

    private void Section5Options_Changed(object sender, EventArgs e) => AltinciKomut(sender, e);

    /// <summary>
    /// Showing or hiding the step buttons follows the all-steps checkbox.
    /// </summary>
    private void Option3CheckBox_CheckedChanged(object sender, EventArgs e) => AdimGorunurluguDegisti(sender, e);

    /// <summary>Predicate of the spreading row: a layer marked as liquefied.</summary>
    private sealed class SivilasmaKosulu
    {
        /// <summary>
        /// The class has no state, so this one shared instance serves every use.
        /// </summary>
        public static readonly SivilasmaKosulu Ornek = new();
        /// <summary>
        /// Reads only the layer's liquefied flag; no other layer property affects the result.
        /// </summary>
        public bool SivilasmisMi(ZeminTabakasi t) => t.Sivilasmis;
    }
}
