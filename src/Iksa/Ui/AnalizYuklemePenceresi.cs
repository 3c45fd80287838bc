/*
 * A topmost window with a marquee progress bar, shown while an analysis runs; closing it from the
 * user side only hides it, so the same instance stays alive and can be shown again.
 */
using System.Windows.Forms;

namespace Iksa.Ui;

public sealed partial class AnalizYuklemePenceresi : Form
{
    public AnalizYuklemePenceresi()
    {
        InitializeComponent();
    }

    private void AnalizYuklemePenceresi_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Other close reasons, such as application exit, are left uncancelled and close the form
        // normally.
        if (e.CloseReason == CloseReason.None || e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
            Hide();
        }
    }

    private System.ComponentModel.IContainer components;
    internal System.Windows.Forms.Label bildirimLabel;
    internal System.Windows.Forms.ProgressBar AlaliProgresBar;
    internal System.Windows.Forms.Label alaliNetLabel;

}
