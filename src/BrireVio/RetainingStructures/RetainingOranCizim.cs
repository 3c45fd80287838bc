/*
 * Draws one or two safety-factor curves against depth, with a threshold line at 1, and marks each
 * curve's minimum with a pass or fail label. Goster stores the curves and invalidates the control.
 * Icerik then scales both axes from all stored points and draws only the curves that have at least
 * two points.
 */
using System.Drawing.Drawing2D;
using QuadeLin.Ortak;
namespace BrireVio.RetainingStructures;
/// <summary>
/// Güvenlik-oranı tarama sonucu: y ekseni derinlik, yatay eksen oran; her eğrinin min
/// oranının yeri "min {S} @ {z} m — YETERLİ|YETERSİZ" etiketiyle işaretlenir.
/// </summary>
internal sealed class RetainingOranCizim : GrafikKontrol
{
    private IReadOnlyList<(double Z, double Oran)> _a = Array.Empty<(double, double)>();
    private IReadOnlyList<(double Z, double Oran)> _b = Array.Empty<(double, double)>();
    private string _adA = "";
    private string _adB = "";

    public void Goster(string baslik, string adA,
        IReadOnlyList<(double Z, double Oran)> a, string adB = "",
        IReadOnlyList<(double Z, double Oran)>? b = null)
    {
        Baslik = baslik;
        _adA = adA;
        _a = a;
        _adB = adB;
        // A missing second curve becomes an empty list, so VeriVar and Icerik can count it without
        // a null check.
        _b = b ?? Array.Empty<(double, double)>();
        BosMesaj = "Bu duvar tipinde arayüz taraması yapılmıyor.";
        Invalidate();
    }
    protected override bool VeriVar => _a.Count >= 2 || _b.Count >= 2;
    protected override void Icerik(Graphics g, RectangleF alan)
    {
        var tum = _a.Concat(_b).ToList();
        double yMax = tum.Max(x => x.Z);
        // The ratio axis runs to the largest ratio plus 10%, clamped to 2..10. A maximum of 4
        // gives 4.4, 1.2 gives 2 and 20 gives 10. Both lists feed this scaling, even a
        // single-point list that is not drawn.
        double oMax = Math.Max(2, Math.Min(10, tum.Max(x => x.Oran) * 1.10));
        // {{0}} survives interpolation as a {0} placeholder, which string.Format later fills with
        // the depth. OrtakDil.Sec chooses the Turkish or English text.
        string Hukum(double oran) => OrtakDil.Sec(
            $"min {Ciz.S(oran, 2)} @ {{0}} m — {(oran >= 1 ? "YETERLİ" : "YETERSİZ")} (eşik {Ciz.S(1, 2)})",
            $"min {Ciz.S(oran, 2)} @ {{0}} m — {(oran >= 1 ? "ADEQUATE" : "INADEQUATE")} (threshold {Ciz.S(1, 2)})");
        var eksen = GrafikEksen.Kur(alan, "güvenlik oranı [−]", "z [m]", 0, oMax, 0, yMax, true);
        eksen.Cerceve(g);
        // 1.0 = denge eşiği.
        eksen.EsikX(g, 1, Ciz.Etkiyen, "1,00");
        // Min oranın yeri.
        var goster = new List<(string, Color, DashStyle)>();
        if (_a.Count >= 2)
        {
            // Points are sorted by depth, and ratios above oMax are clipped to the axis edge. The
            // marker is clipped too, but its label shows the unclipped ratio.
            eksen.Egri(g, _a.OrderBy(x => x.Z).Select(x => (Math.Min(x.Oran, oMax), x.Z)),
                Ciz.Dusey);
            // OrderBy is stable, so among equal minimum ratios the earliest input point is marked.
            // It is coloured Direnc at or above 1 and Etkiyen below.
            var m = _a.OrderBy(x => x.Oran).First();
            Color kA = m.Oran >= 1 ? Ciz.Direnc : Ciz.Etkiyen;
            eksen.Nokta(g, Math.Min(m.Oran, oMax), m.Z, kA,
                string.Format(Hukum(m.Oran), Ciz.S(m.Z, 1)));
            goster.Add((_adA, Ciz.Dusey, DashStyle.Solid));
        }
        if (_b.Count >= 2)
        {
            eksen.Egri(g, _b.OrderBy(x => x.Z).Select(x => (Math.Min(x.Oran, oMax), x.Z)),
                Ciz.Direnc, DashStyle.Dash);
            var m = _b.OrderBy(x => x.Oran).First();
            Color kB = m.Oran >= 1 ? Ciz.Direnc : Ciz.Etkiyen;
            eksen.Nokta(g, Math.Min(m.Oran, oMax), m.Z, kB,
                string.Format(Hukum(m.Oran), Ciz.S(m.Z, 1)));
            goster.Add((_adB, Ciz.Direnc, DashStyle.Dash));
        }
        // The legend lists only the curves actually drawn.
        Gosterge.Yaz(g, eksen.Alan.Left, alan.Top - 2, goster.ToArray());
    }
}
