/*
 * Streams all points as one lazy sequence: the selected parcel's, then the selected building's,
 * then the canvas Sondajlar.
 */
using VeriRaporu.Core;
using VeriRaporu.Model;

namespace VeriRaporu.Ui;

public partial class VaziyetDxfPenceresi : System.Windows.Forms.Form
{
    private IEnumerable<(double, double)> Noktalar()
    {
        if (selectedParcel is not null) foreach ((double x, double y) in selectedParcel.Noktalar) yield return (x, y);
        if (selectedBuilding is not null) foreach ((double x, double y) in selectedBuilding.Noktalar) yield return (x, y);
        // The Sondajlar labels are dropped; only their x and y coordinates are yielded.
        foreach ((string _, double px, double py) in canvas.Sondajlar) yield return (px, py);
    }
}
