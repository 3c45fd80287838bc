namespace BrireVio.RetainingStructures;

public sealed partial class RetainingWorkspaceControl
{
    /// <summary>The control's input and menu event handlers; mpl is the control they act on.</summary>
    private sealed partial class InputHandlers
    {
        public InputHandlers(RetainingWorkspaceControl owner) => mpl = owner;

        internal readonly RetainingWorkspaceControl mpl;

        /// <summary>Set while one anchor grid's selection is copied to the other.</summary>
        private bool esleniyor;
    }
}
