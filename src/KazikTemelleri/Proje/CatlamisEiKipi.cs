namespace KazikTemelleri.Proje;

/// <summary>Çatlamış eğilme rijitliği kipi.</summary>
public enum CatlamisEiKipi
{
    StandartPerde,
    KolonGemisi,
    MKappa,
    SekliDegismis
}
