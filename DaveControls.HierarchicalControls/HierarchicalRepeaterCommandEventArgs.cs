using System.Web.UI.WebControls;

namespace DaveControls.HierarchicalControls
{
    public delegate void HierarchicalRepeaterCommandEventHandler(object sender, HierarchicalRepeaterCommandEventArgs e);

    /// <summary>
    /// A command bubbled from a control inside a HierarchicalRepeaterItem, at any depth
    /// </summary>
    public class HierarchicalRepeaterCommandEventArgs : CommandEventArgs
    {
        /// <summary>
        /// The command name and argument are copied from the original, so ItemCommand handlers see
        /// the button's values.
        /// </summary>
        public HierarchicalRepeaterCommandEventArgs(CommandEventArgs originalArgs)
            : base(originalArgs)
        {
        }
    }
}
