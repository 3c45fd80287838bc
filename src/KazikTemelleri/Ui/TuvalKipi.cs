namespace KazikTemelleri.Ui;

/// <summary>Plan tuvalinin fare kipi.</summary>
public enum TuvalKipi
{
    Sec,
    CizgiSec,
    KenarSec,
    KazikEkle,
    ElleCiz
}
