/*
 * Forwards global language startup to QuadeLin.Ortak.OrtakDilUygulayici.KuresalBaslat unchanged.
 */
namespace KazikTemelleri.Ui;

public static class DilBaslatici
{
    public static void KuresalBaslat()
    {
        QuadeLin.Ortak.OrtakDilUygulayici.KuresalBaslat();
    }
}
