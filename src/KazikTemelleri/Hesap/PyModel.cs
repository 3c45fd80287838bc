namespace KazikTemelleri.Hesap;

/// <summary>p-y eğri modeli.</summary>
public enum PyModel
{
    Otomatik,
    MatlockYumusakKil,
    ReeseKatiKil,
    WelchReeseKatiKilSusuz,
    ReeseKum,
    ApiKum,
    ZayifKaya,
    RollinsSivilasmis,
    CphiSiltKumKil
}
