using System.Windows.Forms;

namespace Iksa.Ui.DesignerPilot
{
    public sealed partial class ConcreteSteelDesignSectionControl : UserControl
    {
        /// <summary>
        /// Manual entry stays enabled in every state except diaphragmFirstCheckbox checked with diaphragmSecondCheckbox unchecked; the
        /// handlers below use the same rule.
        /// </summary>
        private void HandleReinforcementTensionLayersStateChanged(object sender, System.EventArgs e)
            => diaphragmBarCombo.Enabled = diaphragmSecondCheckbox.Checked || !diaphragmFirstCheckbox.Checked;

        private void HandleReinforcementLayerSpacingStateChanged(object sender, System.EventArgs e)
        {
            bool allowed = diaphragmSecondCheckbox.Checked || !diaphragmFirstCheckbox.Checked;
            diaphragmStirrupCombo.Enabled = allowed;
            diaphragmStirrupSpacingNumeric.Enabled = allowed;
        }

        private void HandleReinforcementCompressionLayersStateChanged(object sender, System.EventArgs e)
        {
            bool allowed = cappingSecondCheckbox.Checked || !cappingFirstCheckbox.Checked;
            capMainCombo.Enabled = allowed;
            capSideCombo.Enabled = allowed;
            ajCapStirrupCombo.Enabled = allowed;
        }

        private void HandleStirrupSpacingStateChanged(object sender, System.EventArgs e)
        {
            bool allowed = walerSecondCheckbox.Checked || !walerFirstCheckbox.Checked;
            ajCapMainCombo.Enabled = allowed;
            ajCapSideCombo.Enabled = allowed;
            ajBursternCombo.Enabled = allowed;
        }

        /// <summary>
        /// walerInputNumeric tracks walerThirdCheckbox alone, ignoring walerFirstCheckbox and walerSecondCheckbox.
        /// </summary>
        private void HandleStirrupSpacingFallbackStateChanged(object sender, System.EventArgs e)
            => walerInputNumeric.Enabled = walerThirdCheckbox.Checked;

        protected override void Dispose(bool disposing)
        {
            // components is released only on explicit disposal, never from a finalizer, and only if it
            // was created.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
