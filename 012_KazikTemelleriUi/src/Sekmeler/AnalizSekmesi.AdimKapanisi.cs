namespace KazikTemelleri.Ui.Sekmeler;

public sealed partial class AnalizSekmesi
{
    /// <summary>Adım düğmesinin kapanışı: tıklanınca kendi adım numarasını koşturur.</summary>
    private sealed class ajc
    {
        public AnalizSekmesi bqv = null!;
        public int bqu;
        public void A(object? sender, EventArgs e) => bqv.A(bqu);
    }
}
