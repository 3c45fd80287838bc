using Renvefen.Core;
using QuadeLin.Cizim;

namespace QuadeLin.Araclar
{
    /// <summary>Grafik eğri stili.</summary>
    public enum SeriStili { Cizgi, Nokta, CizgiNokta, Kesikli }
}
