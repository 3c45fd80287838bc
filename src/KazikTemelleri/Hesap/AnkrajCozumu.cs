namespace KazikTemelleri.Hesap;

/// <summary>Kazık donatısının başlıkta ankraj çözümü.</summary>
public enum AnkrajCozumu
{
    Duz,
    Kanca90,
    Kanca180,
    UKanca,
    BaslikliBar,
    Kanca,
    RadyeKalinlastir,
    Yok
}
