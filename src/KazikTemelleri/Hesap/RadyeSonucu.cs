#nullable enable
using System.Collections.Generic;

namespace KazikTemelleri.Hesap
{
    /// <summary>
    /// Adım 3 — Radye temel hesap sonucu.
    /// Düğüm yerdeğiştirmeleri <c>W</c>, eleman momentleri ve en büyük değerler.
    /// </summary>
    public sealed class RadyeSonucu
    {
        /// <summary>
        /// Defaults to false, so a new instance reads as not computed until the solver sets it.
        /// </summary>
        private bool hesaplandi;
        /// <summary>True: hesaplama tamamlandı.</summary>
        public bool Hesaplandi { get => hesaplandi; set => hesaplandi = value; }

        /// <summary>Düğüm yerdeğiştirmesi vektörü: pozisyon = j*(Nx+1)+i, serbestlik = 4*pozisyon + k.</summary>
        public double[] W = System.Array.Empty<double>();

        /// <summary>Düğüm (i,j) düşey deplasmanı: W[4*(j*(Nx+1)+i)].</summary>
        public double WDugum(int i, int j) => W[4 * (j * (Nx + 1) + i)];

        /// <summary>Eleman bazı aktiflik: [ei,ej], 0&lt;=ei&lt;Nx, 0&lt;=ej&lt;Ny. true=dahil, false=hesapdışı.</summary>
        public bool[,] AktifEleman = new bool[0, 0];
        /// <summary>Aktif mi; tablo boşsa tüm elemanlar aktif sayılır.</summary>
        public bool Aktif(int ei, int ej) => AktifEleman.Length == 0 || AktifEleman[ei, ej];

        /// <summary>x yönü eleman sayısı.</summary>
        public int Nx;
        /// <summary>y yönü eleman sayısı.</summary>
        public int Ny;
        /// <summary>x boyutu [m].</summary>
        public double DxM;
        /// <summary>y boyutu [m].</summary>
        public double DyM;
        /// <summary>Ağ başlangıcı x [m].</summary>
        public double X0M;
        /// <summary>Ağ başlangıcı y [m].</summary>
        public double Y0M;
        /// <summary>Eleman Mx ([ei,ej]).</summary>
        public double[,] MxKnM = new double[0, 0];
        /// <summary>Eleman My ([ei,ej]).</summary>
        public double[,] MyKnM = new double[0, 0];
        /// <summary>
        /// W holds 4 values per node, and the vertical one sits at 4*(j*(Nx+1)+i). For example,
        /// with Nx=2, node (1,1) is position 4 and its vertical entry is W[16].
        /// </summary>
        private double maksW;
        /// <summary>Maks |W|.</summary>
        public double MaksWM { get => maksW; set => maksW = value; }
        /// <summary>
        /// MaksWx, MaksWy and MaksWM are set separately, so whoever writes them must keep the three
        /// referring to the same point.
        /// </summary>
        private double maksWx;
        /// <summary>Maks |W| konumu x.</summary>
        public double MaksWx { get => maksWx; set => maksWx = value; }
        private double maksWy;
        /// <summary>Maks |W| konumu y.</summary>
        public double MaksWy { get => maksWy; set => maksWy = value; }
        /// <summary>
        /// The maxima are stored apart from MxKnM and MyKnM and are not recomputed here. They stay
        /// 0 until set.
        /// </summary>
        private double maksMx;
        /// <summary>Maks eleman Mx.</summary>
        public double MaksMxKnM { get => maksMx; set => maksMx = value; }
        private double maksMy;
        /// <summary>Maks eleman My.</summary>
        public double MaksMyKnM { get => maksMy; set => maksMy = value; }

        /// <summary>
        /// The list is created once and never replaced, so callers add to the same instance they
        /// were handed.
        /// </summary>
        private readonly List<string> notlar = new List<string>();
        /// <summary>Uyarı/not.</summary>
        public List<string> Notlar => notlar;

        /// <summary>
        /// This list is also never replaced, so the reference from TasinanYukler stays valid.
        /// </summary>
        private readonly List<TasinanYuk> tasinanYukler = new List<TasinanYuk>();

        /// <summary>Hesaplanmış üstyapı yükleri.</summary>
        public List<TasinanYuk> TasinanYukler => tasinanYukler;

        /// <summary>Hesaplanmış üstyapı yükünün tek kaydı.</summary>
        /// <param name="XM">x konumu [m].</param>
        /// <param name="YM">y konumu [m].</param>
        /// <param name="PKn">Düşey yük [kN].</param>
        /// <param name="KaymaM">Kayma mesafesi [m].</param>
        /// <param name="Disarida">Yük radye dışında mı.</param>
        public sealed record TasinanYuk(double XM, double YM, double PKn, double KaymaM, bool Disarida);
    }
}
