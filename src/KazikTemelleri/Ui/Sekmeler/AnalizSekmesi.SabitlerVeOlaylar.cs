/*
 * Holds the analysis tab's shared constants and its selection-change handlers, each of which
 * reruns one step of the tab's work when a choice changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace KazikTemelleri.Ui.Sekmeler;

public sealed partial class AnalizSekmesi : UserControl
{
    /// <summary>
    /// Twenty-four section titles, built once when the class loads; any code reading them by index
    /// relies on this order.
    /// </summary>
    private static readonly string[] bolumBasliklari = new[] { ahl.akr.sh(), ahl.akr.sI(), ahl.akr.si(), ahl.akr.sJ(), ahl.akr.sj(), ahl.akr.sK(), ahl.akr.sk(), ahl.akr.EA(), ahl.akr.sL(), ahl.akr.sl(), ahl.akr.sM(), ahl.akr.sm(), ahl.akr.sN(), ahl.akr.sn(), ahl.akr.sO(), ahl.akr.so(), ahl.akr.sP(), ahl.akr.sp(), ahl.akr.sQ(), ahl.akr.sq(), ahl.akr.sR(), ahl.akr.sr(), ahl.akr.sS(), ahl.akr.ss() };
    /// <summary>
    /// Five fixed RGB colours for plotted series, shared by every instance.
    /// </summary>
    private static readonly Color[] seriRenkleri = new[] { Color.FromArgb(28, 86, 148), Color.FromArgb(180, 90, 20), Color.FromArgb(30, 120, 70), Color.FromArgb(150, 60, 160), Color.FromArgb(160, 40, 40) };

    /// <summary>
    /// These handlers ignore sender and arguments and only forward; BasKosuluDegisti and YanalYontemDegisti both run YukGirdileriniDoldur.
    /// </summary>
    private void KinematikSecimiDegisti(object x, EventArgs y) { YonetmelikGuvenliginiGuncelle(); }

    private void BasKosuluDegisti(object x, EventArgs y) { YukGirdileriniDoldur(); }

    private void DurumSecimiDegisti(object x, EventArgs y) { DurumuUygula(); }

    private void YayilmaSecimiDegisti(object x, EventArgs y) { CsKatsayisiniUygula(); }

    private void YanalYontemDegisti(object x, EventArgs y) { YukGirdileriniDoldur(); }

    /// <summary>
    /// A chart selection change only redraws the curves and does not refill inputs or reapply
    /// state.
    /// </summary>
    private void GrafikSecimiDegisti(object x, EventArgs y) { YpEgrileriniCiz(); }
}
