using System.Windows.Forms;

namespace Iksa.Ui.DesignerPilot
{
    public sealed partial class ConcreteSteelDesignSectionControl : UserControl
    {
        /// <summary>
        /// Manual entry stays enabled in every state except bea checked with beb unchecked; the
        /// handlers below use the same rule.
        /// </summary>
        private void HandleReinforcementTensionLayersStateChanged(object sender, System.EventArgs e)
            => bed.Enabled = beb.Checked || !bea.Checked;

        private void HandleReinforcementLayerSpacingStateChanged(object sender, System.EventArgs e)
        {
            bool allowed = beb.Checked || !bea.Checked;
            beh.Enabled = allowed;
            bej.Enabled = allowed;
        }

        private void HandleReinforcementCompressionLayersStateChanged(object sender, System.EventArgs e)
        {
            bool allowed = ber.Checked || !beq.Checked;
            bet.Enabled = allowed;
            bex.Enabled = allowed;
            bfb.Enabled = allowed;
        }

        private void HandleStirrupSpacingStateChanged(object sender, System.EventArgs e)
        {
            bool allowed = bfm.Checked || !bfl.Checked;
            bfp.Enabled = allowed;
            bfr.Enabled = allowed;
            bfu.Enabled = allowed;
        }

        /// <summary>
        /// bfo tracks bfn alone, ignoring bfl and bfm.
        /// </summary>
        private void HandleStirrupSpacingFallbackStateChanged(object sender, System.EventArgs e)
            => bfo.Enabled = bfn.Checked;

        protected override void Dispose(bool disposing)
        {
            // bcm is released only on explicit disposal, never from a finalizer, and only if it
            // was created.
            if (disposing && bcm != null)
            {
                bcm.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
