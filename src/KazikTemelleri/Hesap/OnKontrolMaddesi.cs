using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap
{
    /// <summary>Kazık tasarımının tek kalem ön kontrol kaydı.</summary>
    public sealed record OnKontrolMaddesi(string Madde, bool Var, string Aciklama, bool Zorunlu);
}
