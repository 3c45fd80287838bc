using System.Windows.Forms;
using VeriRaporu.Model;

namespace VeriRaporu.Ui.Sekmeler;

/// <summary>
/// Veri sekmelerinin ortak tabanı.
/// </summary>
public class SekmeTabani : UserControl
{
    protected ProjeDurumu? _durum;
    protected bool _yukleniyor;

    /// <summary>Paylaşılan proje durumuna bağlar.</summary>
    public virtual void Bagla(ProjeDurumu durum)
    {
        _durum = durum;
    }

    /// <summary>Paylaşılan proje durumundan ızgarayı doldurur.</summary>
    public virtual void Yukle() { }

    /// <summary>
    /// On Mono a grid being disposed removes its rows and raises RowsRemoved; the loading flag makes
    /// the tab ignore those events instead of writing the emptied grids into the project.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        _yukleniyor = true;
        base.Dispose(disposing);
    }

    protected void Degisti()
    {
        // Nothing is published while a grid is loading or before a project state is bound.
        if (_yukleniyor || _durum == null) return;
        _durum.DegisikligiYayinla();
    }

    /// <summary>
    /// Yükleme sırasında değilse geri alma için proje durumunun anlık görüntüsünü alır.
    /// </summary>
    public void GeriAlNoktasi()
    {
        // A snapshot taken mid-load would record a half-filled grid as an undo point.
        if (!_yukleniyor) _durum?.AnlikGoruntuAl();
    }

    protected static void GridSatirlariniTemizle(DataGridView g) => g.Rows.Clear();
}
