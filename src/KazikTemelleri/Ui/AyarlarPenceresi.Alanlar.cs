namespace KazikTemelleri.Ui;

// Tasarımcı alanları: InitializeComponent'in kurduğu denetimler.
public sealed partial class AyarlarPenceresi
{
    private System.Windows.Forms.TextBox a;
    private System.Windows.Forms.TextBox kazikAdiOnekKutusu;
    private System.Windows.Forms.CheckBox paftaSuYalitimiSecenegi;
    private Iksa.Ui.YonetmelikAnlasmasiPaneli yonetmelikPaneli;
}
