namespace KazikTemelleri.Ui.Sekmeler;

public sealed partial class AnalizSekmesi
{
    /// <summary>Adım düğmesinin kapanışı: tıklanınca kendi adım numarasını koşturur.</summary>
    private sealed class AdimKapanisi
    {
        public AnalizSekmesi Sekme = null!;
        public int Adim;
        public void Kostur(object? sender, EventArgs e) => Sekme.A(Adim);
    }
}
