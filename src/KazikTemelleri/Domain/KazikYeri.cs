/*
 * One pile position on the plan, with its own diameter, length and the shortening caused by a raft
 * step.
 */
using KazikTemelleri.Plan;

namespace KazikTemelleri.Domain;

public sealed class KazikYeri
{
    public int No { get; set; }
    public double X { get; set; }
    public double Y { get; set; }
    public double CapM { get; set; } = 0.8;
    public double BoyM { get; set; } = 0;
    public string KademeAdi { get; set; } = baa.bdw.A();
    public int KuralNo { get; set; }
    public bool ElleTasindi { get; set; }
    public double BasDususuM { get; set; }
    public double KademeKisalmaM { get; set; }
    /// <summary>
    /// An own length only counts above 1e-9, and a negative shortening counts as 0. Example: BoyM
    /// 0, default 12, shortening 1.5 gives 10.5; a shortening of 20 gives the 0.5 floor.
    /// </summary>
    public double EtkinBoyM(double varsayilanBoyM)
        => Math.Max(0.5, ((BoyM > 1e-9 ? BoyM : varsayilanBoyM)
            - Math.Max(0, KademeKisalmaM)));

    public Nk Nokta => new(X, Y);
    public double AlanM2 => Math.PI * CapM * CapM / 4.0;

    public KazikYeri Kopyala() => (KazikYeri)MemberwiseClone();
}
