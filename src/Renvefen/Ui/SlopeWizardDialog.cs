/*
 * Edits a SlopeWizardSpec in a property grid and turns it into a section. The grid writes straight
 * into Spec, and OK runs SlopeWizard.Build on it. The dialog closes with OK and a Result only when
 * the build succeeds; Cancel closes it with Result left null.
 */
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

/// <summary>
/// Şev sihirbazı: tepe/topuk boyları, yüzler, arka/ön eğimler ve tabaka kalınlıkları bir özellik
/// ızgarasında girilir; Tamam ile <see cref="SlopeWizard.Build"/> çizgileri üretir.
/// </summary>
public sealed class SlopeWizardDialog : Form
{
    private readonly PropertyGrid grid;
    private readonly Label durum;

    public SlopeWizardDialog(SlopeWizardSpec? baslangic = null)
    {
        Spec = baslangic ?? new SlopeWizardSpec();
        Text = U.T.Wizard.S;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(460, 520);
        MinimizeBox = false;
        MaximizeBox = false;

        grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = Spec, ToolbarVisible = false };
        durum = new Label { Dock = DockStyle.Bottom, Height = 36, ForeColor = Color.DarkRed };
        var alt = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
        var iptal = new Button { Text = U.Pick("İptal", "Cancel"), DialogResult = DialogResult.Cancel, Width = 90 };
        // OK has no DialogResult, so the form stays open until Uygula has checked the build.
        var tamam = new Button { Text = U.Pick("Tamam", "OK"), Width = 90 };
        tamam.Click += (_, _) => Uygula();
        alt.Controls.Add(iptal);
        alt.Controls.Add(tamam);
        Controls.Add(grid);
        Controls.Add(durum);
        // Because alt is added last, it docks to the bottom edge first, durum sits above it, and
        // grid fills the rest.
        Controls.Add(alt);
        AcceptButton = tamam;
        CancelButton = iptal;
    }

    public SlopeWizardSpec Spec { get; }

    /// <summary>Üretilen kesit; iptal ya da başarısız üretimde null.</summary>
    public SlopeWizardResult? Result { get; private set; }

    private void Uygula()
    {
        var sonuc = SlopeWizard.Build(Spec);
        if (!sonuc.Success)
        {
            // A failed build shows its message in the red label and leaves the dialog open, so the
            // inputs can be corrected and tried again.
            durum.Text = sonuc.Message;
            return;
        }
        Result = sonuc;
        DialogResult = DialogResult.OK;
        Close();
    }
}
