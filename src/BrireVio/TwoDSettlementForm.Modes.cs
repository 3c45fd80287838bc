/*
 * Declares three private enums nested in the partial settlement form, naming the choices for load
 * distribution, rigid compatibility target and section settlement view.
 */
using System.Drawing.Drawing2D;
using System.Text.Json;
using System.Windows.Forms;
using BrireVio.Models;

namespace BrireVio
{
    public partial class TwoDSettlementForm : Form
    {
        /// <summary>
        /// Values are set explicitly from 0 to 5, so integer casts keep the same meaning even if
        /// members are reordered.
        /// </summary>
        private enum LoadDistributionMode
        {
            Uniform = 0,
            StructuralReactions = 1,
            ReferencePoints = 2,
            LinearProfiles = 3,
            SurfaceGrid = 4,
            Resultants = 5
        }

        private enum RigidCompatibilityTarget
        {
            Immediate,
            Ultimate,
            Time
        }

        private enum SectionSettlementView
        {
            Immediate,
            Consolidation,
            Total
        }
    }
}
