namespace KazikTemelleri.Ui;

// Tasarımcı alanları: InitializeComponent'in kurduğu denetimler.
public sealed partial class AyarlarPenceresi
{
    private System.Windows.Forms.TextBox a;
    private System.Windows.Forms.TextBox anu;
    private System.Windows.Forms.CheckBox anv;
    private Iksa.Ui.YonetmelikAnlasmasiPaneli anw;
}
