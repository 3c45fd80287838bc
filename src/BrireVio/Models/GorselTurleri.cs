/*
 * Image enums with fixed integer values, plus two image interfaces; Kucult returns the resulting
 * bytes and reports the new file name through its out parameter.
 */
namespace BrireVio.Models;

public enum FotografYerlesimi
{
    RaporSonu = 0,
    BolumIcine = 1,
}

public enum GorselSinirDurumu
{
    Uygun = 0,
    Uyari = 1,
    Asildi = 2,
}

public interface IResimKodlayici
{
    (int, int)? Boyut(byte[] girdi);
    byte[] Jpeg(byte[] girdi, int enUzunKenar, int kalite);
}

public interface IResimKucultucu
{
    byte[] Kucult(byte[] girdi, string dosyaAdi, int enUzunKenar, int jpegKalite, out string yeniDosyaAdi);
}
