/*
 * Two-member enum AkiferTuru; Serbest, value zero, is its default.
 */
namespace QuadeLin.Garnerex.Hesap
{
    public enum AkiferTuru
    {
        Serbest,
        Basincli
    }
}
