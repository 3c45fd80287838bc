/*
 * Declares the controls and the model field of the settings window's partial class. The field
 * ayarlar uses AyarModeli as an alias for KazikTemelleri.Proje.HesapAyarlari. The controls are a
 * TabControl and twelve TabPages, sayfa1 to sayfa12, each with FlowLayoutPanels, Labels,
 * TextBoxes, ComboBoxes and CheckBoxes, plus a bottom Panel, a button FlowLayoutPanel and a
 * Button. No field is assigned in this file, so every control must be created and added to its
 * parent's Controls collection before the window is shown.
 */
using AyarModeli = KazikTemelleri.Proje.HesapAyarlari;
namespace KazikTemelleri.Ui;

/// <summary>
/// Parametre ayar dosyasını düzenlemek için merkezi pencere.
/// </summary>
public sealed partial class AyarlarPenceresi : Form
{
    /// <summary>
    /// TextBox.Text returns an empty string rather than null when the box is blank, so code reading
    /// these boxes must treat blank input as its own case and not rely on a null check.
    /// </summary>
    private TextBox ayarlarYoluTextBox;
    /// <summary>
    /// A TextBox does not check its content, so a path read from Text may be relative or may name a
    /// file that does not exist, and the reader must handle each case.
    /// </summary>
    private TextBox dosyaYoluTextBox;
    /// <summary>
    /// Checked holds only the box's on-screen state; a setting changes only when code copies this
    /// value into it.
    /// </summary>
    private CheckBox ilkAcilisteGuncelleCheckBox;
    /// <summary>
    /// Because this field is readonly, only an initializer or a constructor of this class can set
    /// it, so every page edits the same AyarModeli object for the window's lifetime. The members of
    /// that object can still change.
    /// </summary>
    private readonly AyarModeli ayarlar;
    /// <summary>
    /// A TabPage appears only after it is added to the TabControl's TabPages collection. The order
    /// of that collection, not the number in a page's field name, sets the order of the tabs.
    /// </summary>
    private TabControl sekmeler;

    /// <summary>
    /// The first page in the TabPages collection has index 0 and is shown when the window opens,
    /// unless SelectedIndex or SelectedTab is set in code.
    /// </summary>
    private TabPage sayfa1;
    /// <summary>
    /// Moving these declarations changes nothing on screen. In a FlowLayoutPanel the visible order
    /// follows the order controls are added to its Controls collection, and keyboard order follows
    /// TabIndex.
    /// </summary>
    private FlowLayoutPanel sayfa1Paneli;
    /// <summary>
    /// A Label cannot take focus, so pressing Tab skips it. If its Text has an ampersand mnemonic,
    /// pressing that key moves focus to the next control in tab order.
    /// </summary>
    private Label ayarlarYoluLabel;

    private TabPage sayfa2;
    /// <summary>
    /// WrapContents is true by default, so children that do not fit the panel's width move to a new
    /// line. With it set to false they stay on one line and may be clipped.
    /// </summary>
    private FlowLayoutPanel sayfa2Paneli;
    /// <summary>
    /// Each row is a FlowLayoutPanel nested in the page panel, so its label and input are laid out
    /// together and move as one item of the outer flow.
    /// </summary>
    private FlowLayoutPanel sayfa2Satir1Paneli;
    private Label sayfa2Satir1Label;
    /// <summary>
    /// A ComboBox with the default DropDown style lets the user type text that is not in its item
    /// list, so SelectedItem can be null while Text holds a value.
    /// </summary>
    private ComboBox sayfa2Satir1ComboBox;
    private FlowLayoutPanel sayfa2Satir2Paneli;
    private Label sayfa2Satir2Label;
    /// <summary>
    /// Text is a string, and how it becomes a number depends on the parser. A culture-aware parser
    /// reads a comma or a dot as the decimal separator according to that culture.
    /// </summary>
    private TextBox sayfa2Satir2TextBox;
    /// <summary>
    /// Checked gives a plain true or false. CheckState can also be Indeterminate, but only when
    /// ThreeState is turned on.
    /// </summary>
    private CheckBox sayfa2Satir2CheckBox;
    private FlowLayoutPanel sayfa2Satir3Paneli;
    private Label sayfa2Satir3Label;
    private TextBox sayfa2Satir3TextBox;
    private FlowLayoutPanel sayfa2Satir4Paneli;
    private Label sayfa2Satir4Label;
    private TextBox sayfa2Satir4TextBox;
    private FlowLayoutPanel sayfa2Satir5Paneli;
    private Label sayfa2Satir5Label;
    /// <summary>
    /// SelectedIndex is -1 while no item is selected, so code that casts it to an enum or uses it
    /// as an index must bound it first.
    /// </summary>
    private ComboBox sayfa2Satir5ComboBox;
    private FlowLayoutPanel sayfa2Satir6Paneli;
    private Label sayfa2Satir6Label;
    private TextBox sayfa2Satir6TextBox;
    private FlowLayoutPanel sayfa2Satir7Paneli;
    private Label sayfa2Satir7Label;
    private TextBox sayfa2Satir7TextBox;
    private FlowLayoutPanel sayfa2Satir8Paneli;
    private Label sayfa2Satir8Label;
    private TextBox sayfa2Satir8TextBox;
    private FlowLayoutPanel sayfa2Satir9Paneli;
    private Label sayfa2Satir9Label;
    private TextBox sayfa2Satir9TextBox;
    private FlowLayoutPanel sayfa2Satir10Paneli;
    private Label sayfa2Satir10Label;
    private TextBox sayfa2Satir10TextBox;
    private FlowLayoutPanel sayfa2Satir11Paneli;
    private Label sayfa2Satir11Label;
    private TextBox sayfa2Satir11TextBox;
    private Label sayfa2Label1;

    private TabPage sayfa3;
    private FlowLayoutPanel sayfa3Paneli;
    private FlowLayoutPanel sayfa3Satir1Paneli;
    private Label sayfa3Satir1Label;
    private TextBox sayfa3Satir1TextBox;
    private FlowLayoutPanel sayfa3Satir2Paneli;
    private Label sayfa3Satir2Label;
    private TextBox sayfa3Satir2TextBox;
    private FlowLayoutPanel sayfa3Satir3Paneli;
    private Label sayfa3Satir3Label;
    private TextBox sayfa3Satir3TextBox;
    private FlowLayoutPanel sayfa3Satir4Paneli;
    private Label sayfa3Satir4Label;
    private TextBox sayfa3Satir4TextBox;
    private Label sayfa3Label1;
    private FlowLayoutPanel sayfa3Satir5Paneli;
    private Label sayfa3Satir5Label;
    private TextBox sayfa3Satir5TextBox;
    private Label sayfa3Label2;

    private TabPage sayfa4;
    private FlowLayoutPanel sayfa4Paneli;
    private Label sayfa4Label1;
    private FlowLayoutPanel sayfa4Satir1Paneli;
    private Label sayfa4Satir1Label;
    /// <summary>
    /// With DropDownStyle set to DropDownList the box accepts only its own items, and Text then
    /// matches the selected item or is empty.
    /// </summary>
    private ComboBox sayfa4Satir1ComboBox;
    private Label sayfa4Label2;
    private FlowLayoutPanel sayfa4Satir2Paneli;
    private Label sayfa4Satir2Label;
    private TextBox sayfa4Satir2TextBox;
    private FlowLayoutPanel sayfa4Satir3Paneli;
    private Label sayfa4Satir3Label;
    private TextBox sayfa4Satir3TextBox;
    private Label sayfa4Label3;

    private TabPage sayfa5;
    private FlowLayoutPanel sayfa5Paneli;
    private Label sayfa5Label1;
    private FlowLayoutPanel sayfa5Satir1Paneli;
    private Label sayfa5Satir1Label;
    private ComboBox sayfa5Satir1ComboBox;
    private FlowLayoutPanel sayfa5Satir2Paneli;
    private Label sayfa5Satir2Label;
    private TextBox sayfa5Satir2TextBox;
    private FlowLayoutPanel sayfa5Satir3Paneli;
    private Label sayfa5Satir3Label;
    private TextBox sayfa5Satir3TextBox;
    private Label sayfa5Label2;

    private TabPage sayfa6;
    private FlowLayoutPanel sayfa6Paneli;
    private Label sayfa6Label1;
    /// <summary>
    /// CheckedChanged is raised on every change of Checked, including changes made from code while
    /// values load, so its handlers also run then.
    /// </summary>
    private CheckBox sayfa6CheckBox1;
    private FlowLayoutPanel sayfa6Satir1Paneli;
    private Label sayfa6Satir1Label;
    private TextBox sayfa6Satir1TextBox;
    private Label sayfa6Label2;

    private TabPage sayfa7;
    private FlowLayoutPanel sayfa7Paneli;
    private Label sayfa7Label1;
    private FlowLayoutPanel sayfa7Satir1Paneli;
    private Label sayfa7Satir1Label;
    private TextBox sayfa7Satir1TextBox;
    private Label sayfa7Label2;
    private Label sayfa7Label3;
    /// <summary>
    /// A CheckBox draws its own Text beside the box, so it can stand without a separate Label.
    /// </summary>
    private CheckBox sayfa7CheckBox1;
    private FlowLayoutPanel sayfa7Satir2Paneli;
    private Label sayfa7Satir2Label;
    private TextBox sayfa7Satir2TextBox;
    private Label sayfa7Label4;

    private TabPage sayfa8;
    private FlowLayoutPanel sayfa8Paneli;
    private Label sayfa8Label1;
    /// <summary>
    /// A CheckBox sizes itself to its Text only when AutoSize is true; otherwise long text is cut
    /// off at the control's width.
    /// </summary>
    private CheckBox sayfa8CheckBox1;
    private CheckBox sayfa8CheckBox2;
    private CheckBox sayfa8CheckBox3;
    private Label sayfa8Label2;
    private Label sayfa8Label3;
    private CheckBox sayfa8CheckBox4;
    private FlowLayoutPanel sayfa8Satir1Paneli;
    private Label sayfa8Satir1Label1;
    /// <summary>
    /// This row holds two Label and TextBox pairs. Each box is read on its own, so one can be blank
    /// while the other is filled.
    /// </summary>
    private TextBox sayfa8Satir1TextBox1;
    private Label sayfa8Satir1Label2;
    private TextBox sayfa8Satir1TextBox2;
    private FlowLayoutPanel sayfa8Satir2Paneli;
    private Label sayfa8Satir2Label1;
    private TextBox sayfa8Satir2TextBox;
    private Label sayfa8Satir2Label2;
    private Label sayfa8Label4;
    private FlowLayoutPanel sayfa8Satir3Paneli;
    private Label sayfa8Satir3Label;
    private TextBox sayfa8Satir3TextBox;
    private FlowLayoutPanel sayfa8Satir4Paneli;
    private Label sayfa8Satir4Label;
    private TextBox sayfa8Satir4TextBox;
    private Label sayfa8Label5;

    private TabPage sayfa9;
    private FlowLayoutPanel sayfa9Paneli;
    private Label sayfa9Label1;
    private FlowLayoutPanel sayfa9Satir1Paneli;
    private Label sayfa9Satir1Label;
    private TextBox sayfa9Satir1TextBox;
    private FlowLayoutPanel sayfa9Satir2Paneli;
    private Label sayfa9Satir2Label;
    private TextBox sayfa9Satir2TextBox;
    /// <summary>
    /// Setting Visible to false on this nested panel hides every row inside it at once, and the
    /// outer flow closes the gap it leaves.
    /// </summary>
    private FlowLayoutPanel sayfa9GrupPaneli;
    private FlowLayoutPanel sayfa9Satir3Paneli;
    private Label sayfa9Satir3Label;
    private TextBox sayfa9Satir3TextBox;
    private FlowLayoutPanel sayfa9Satir4Paneli;
    private Label sayfa9Satir4Label1;
    /// <summary>
    /// Three Label and TextBox pairs share this row. If the row panel is narrower than their total
    /// width and wraps, a pair can split across lines.
    /// </summary>
    private TextBox sayfa9Satir4TextBox1;
    private Label sayfa9Satir4Label2;
    private TextBox sayfa9Satir4TextBox2;
    private Label sayfa9Satir4Label3;
    private TextBox sayfa9Satir4TextBox3;
    private Label sayfa9Label2;

    private TabPage sayfa10;
    private FlowLayoutPanel sayfa10Paneli;
    private Label sayfa10Label1;
    private CheckBox sayfa10CheckBox1;
    private CheckBox sayfa10CheckBox2;
    private CheckBox sayfa10CheckBox3;
    private CheckBox sayfa10CheckBox4;
    private CheckBox sayfa10CheckBox5;
    private Label sayfa10Label2;
    private Label sayfa10Label3;
    /// <summary>
    /// Items added as objects are shown through ToString, so SelectedItem returns the object
    /// itself, and SelectedItem?.ToString() gives the shown text.
    /// </summary>
    private ComboBox sayfa10ComboBox1;
    private CheckBox sayfa10CheckBox6;
    private Label sayfa10Label4;
    private CheckBox sayfa10CheckBox7;
    private Label sayfa10Label5;
    private Label sayfa10Label6;
    private Label sayfa10Label7;
    private Label sayfa10Label8;
    private CheckBox sayfa10CheckBox8;
    private Label sayfa10Label9;

    private TabPage sayfa11;
    private FlowLayoutPanel sayfa11Paneli;
    private Label sayfa11Label1;
    private FlowLayoutPanel sayfa11Satir1Paneli;
    private Label sayfa11Satir1Label;
    private TextBox sayfa11Satir1TextBox;
    private FlowLayoutPanel sayfa11Satir2Paneli;
    private Label sayfa11Satir2Label;
    private TextBox sayfa11Satir2TextBox;
    private FlowLayoutPanel sayfa11Satir3Paneli;
    private Label sayfa11Satir3Label;
    private TextBox sayfa11Satir3TextBox;
    private Label sayfa11Label2;
    private Label sayfa11Label3;
    private FlowLayoutPanel sayfa11Satir4Paneli;
    private Label sayfa11Satir4Label;
    private TextBox sayfa11Satir4TextBox;
    private FlowLayoutPanel sayfa11Satir5Paneli;
    private Label sayfa11Satir5Label;
    private TextBox sayfa11Satir5TextBox;
    private CheckBox sayfa11CheckBox1;
    private FlowLayoutPanel sayfa11Satir6Paneli;
    private Label sayfa11Satir6Label;
    private TextBox sayfa11Satir6TextBox;
    private FlowLayoutPanel sayfa11Satir7Paneli;
    private Label sayfa11Satir7Label;
    private TextBox sayfa11Satir7TextBox;
    private FlowLayoutPanel sayfa11Satir8Paneli;
    private Label sayfa11Satir8Label;
    /// <summary>
    /// Setting SelectedIndex from code raises SelectedIndexChanged just as a user's choice does, so
    /// handlers must allow for being called while values load.
    /// </summary>
    private ComboBox sayfa11Satir8ComboBox;
    private CheckBox sayfa11CheckBox2;
    private FlowLayoutPanel sayfa11Satir9Paneli;
    private Label sayfa11Satir9Label;
    private TextBox sayfa11Satir9TextBox;
    private FlowLayoutPanel sayfa11Satir10Paneli;
    private Label sayfa11Satir10Label;
    private TextBox sayfa11Satir10TextBox;
    private Label sayfa11Label4;
    private Label sayfa11Label5;
    private Label sayfa11Label6;
    private FlowLayoutPanel sayfa11Satir11Paneli;
    private Label sayfa11Satir11Label;
    private TextBox sayfa11Satir11TextBox;
    private FlowLayoutPanel sayfa11Satir12Paneli;
    private Label sayfa11Satir12Label;
    private TextBox sayfa11Satir12TextBox;
    private FlowLayoutPanel sayfa11Satir13Paneli;
    private Label sayfa11Satir13Label;
    private TextBox sayfa11Satir13TextBox;
    private FlowLayoutPanel sayfa11Satir14Paneli;
    private Label sayfa11Satir14Label;
    private TextBox sayfa11Satir14TextBox;
    private FlowLayoutPanel sayfa11Satir15Paneli;
    private Label sayfa11Satir15Label;
    private TextBox sayfa11Satir15TextBox;
    private FlowLayoutPanel sayfa11Satir16Paneli;
    private Label sayfa11Satir16Label;
    private TextBox sayfa11Satir16TextBox;
    private FlowLayoutPanel sayfa11Satir17Paneli;
    private Label sayfa11Satir17Label;
    private TextBox sayfa11Satir17TextBox;
    private FlowLayoutPanel sayfa11Satir18Paneli;
    private Label sayfa11Satir18Label;
    private TextBox sayfa11Satir18TextBox;
    private FlowLayoutPanel sayfa11Satir19Paneli;
    private Label sayfa11Satir19Label;
    private TextBox sayfa11Satir19TextBox;
    private FlowLayoutPanel sayfa11Satir20Paneli;
    private Label sayfa11Satir20Label;
    private TextBox sayfa11Satir20TextBox;
    private FlowLayoutPanel sayfa11Satir21Paneli;
    private Label sayfa11Satir21Label;
    private TextBox sayfa11Satir21TextBox;
    private Label sayfa11Label7;

    private TabPage sayfa12;
    private FlowLayoutPanel sayfa12Paneli;
    private Label sayfa12Label1;
    private FlowLayoutPanel sayfa12Satir1Paneli;
    private Label sayfa12Satir1Label;
    private TextBox sayfa12Satir1TextBox;
    private FlowLayoutPanel sayfa12Satir2Paneli;
    private Label sayfa12Satir2Label;
    private TextBox sayfa12Satir2TextBox;
    private FlowLayoutPanel sayfa12Satir3Paneli;
    private Label sayfa12Satir3Label;
    private TextBox sayfa12Satir3TextBox;
    private CheckBox sayfa12CheckBox1;
    private Label sayfa12Label2;
    private Label sayfa12Label3;
    private CheckBox sayfa12CheckBox2;
    private FlowLayoutPanel sayfa12Satir4Paneli;
    private Label sayfa12Satir4Label;
    /// <summary>
    /// Items must be added before SelectedIndex is set. Setting an index below -1 or at or above
    /// Items.Count throws ArgumentOutOfRangeException.
    /// </summary>
    private ComboBox sayfa12Satir4ComboBox;
    private FlowLayoutPanel sayfa12Satir5Paneli;
    private Label sayfa12Satir5Label;
    private TextBox sayfa12Satir5TextBox;
    private CheckBox sayfa12CheckBox3;
    private CheckBox sayfa12CheckBox4;
    private CheckBox sayfa12CheckBox5;
    private Label sayfa12Label4;

    /// <summary>
    /// Docked controls are laid out from the back of the z-order to the front. If this panel docks
    /// to the bottom beside a Fill-docked TabControl, the TabControl must be in front or it extends
    /// under this panel.
    /// </summary>
    private Panel altPanel;
    /// <summary>
    /// With FlowDirection set to RightToLeft, the first button added sits at the right edge and
    /// later ones line up to its left. The default LeftToRight does the opposite.
    /// </summary>
    private FlowLayoutPanel dugmePaneli;
    /// <summary>
    /// Pressing Enter fires a Button only if it is assigned to the form's AcceptButton property.
    /// The button's name alone does not do this.
    /// </summary>
    private Button onaylaButton;
    /// <summary>
    /// With AutoSize on, giving this Label a long path widens it to fit, which can push the
    /// following controls in a flow panel onto a new line.
    /// </summary>
    private Label dosyaYoluLabel;
}
