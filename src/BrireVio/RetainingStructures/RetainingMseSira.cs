namespace BrireVio.RetainingStructures;

/// <summary>Donatili zemin duvarinda bir donati sirasinin hesap sonucu.</summary>
/// <param name="Sira">Sıra</param>
/// <param name="Z">Z</param>
/// <param name="SigmaV">Sigma v</param>
/// <param name="KOran">K oran</param>
/// <param name="SigmaH">Sigma h</param>
/// <param name="Tmax">Tmax</param>
/// <param name="Ta">Ta</param>
/// <param name="KopmaOrani">Kopma orani</param>
/// <param name="La">La</param>
/// <param name="Le">Le</param>
/// <param name="FYildiz">F*</param>
/// <param name="Pr">Pr</param>
/// <param name="SiyrilmaOrani">Siyrilma orani</param>
/// <param name="Tmd">Tmd</param>
/// <param name="SismikKopmaOrani">Sismik kopma orani</param>
/// <param name="SismikSiyrilmaOrani">Sismik siyrilma orani</param>
/// <param name="BaglantiOrani">Baglanti orani</param>
/// <param name="SigmaVPr">Sigma v Pr</param>
/// <param name="Y">Y</param>
/// <param name="ZUst">Z ust</param>
/// <param name="ZAlt">Z alt</param>
/// <param name="Svt">Svt</param>
/// <param name="SigmaHUst">Sigma h ust</param>
/// <param name="SigmaHAlt">Sigma h alt</param>
/// <param name="SigmaHOrt">Sigma h ort</param>
/// <param name="TFak">t faktoru</param>
/// <param name="Alfa">Alfa</param>
/// <param name="Genislik">Genislik</param>
/// <param name="PrTas">Pr tas</param>
/// <param name="Dsv">Dsv</param>
/// <param name="ZPr">Z Pr</param>
/// <param name="TTop">T toplam</param>
public sealed record RetainingMseSira(
    int Sira, double Z, double SigmaV, double KOran, double SigmaH, double Tmax, double Ta,
    double KopmaOrani, double La, double Le, double FYildiz, double Pr, double SiyrilmaOrani,
    double Tmd = 0.0, double SismikKopmaOrani = 0.0, double SismikSiyrilmaOrani = 0.0, double BaglantiOrani = 0.0,
    double SigmaVPr = 0.0, double Y = 0.0, double ZUst = 0.0, double ZAlt = 0.0, double Svt = 0.0,
    double SigmaHUst = 0.0, double SigmaHAlt = 0.0, double SigmaHOrt = 0.0, double TFak = 0.0, double Alfa = 1.0,
    double Genislik = 1.0, double PrTas = 0.0, double Dsv = 0.0, double ZPr = 0.0, double TTop = 0.0)
{
    /// <summary>Siyrilma guvenlik sayisi (Pr / Tmax).</summary>
    public double GsSiyrilma => Tmax > 1e-09 ? Pr / Tmax : 999.0;
}
