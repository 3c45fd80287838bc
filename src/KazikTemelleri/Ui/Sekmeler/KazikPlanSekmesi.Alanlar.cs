namespace KazikTemelleri.Ui.Sekmeler;

// Tasarımcı alanları: InitializeComponent'in kurduğu denetimler.
public sealed partial class KazikPlanSekmesi
{
    private DataGridView bze;
}
