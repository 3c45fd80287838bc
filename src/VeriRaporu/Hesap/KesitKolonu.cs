using System.Collections.Generic;
using VeriRaporu.Model;

namespace VeriRaporu.Hesap
{
    /// <summary>
    /// Geometri uretimine giren kolon: sondaj, kesit uzerindeki istasyonu,
    /// agiz ve dip kotlari ile tabakalari.
    /// </summary>
    public sealed record KesitKolonu(Sondaj Sondaj, double Ist, double AgizKot, double DipKot, IReadOnlyList<KesitTabakasi> Tabakalar);
}
