namespace Ascom.Unite.Assign.OldAssignInterface
{
    /// <summary>
    /// Shell of the older assign interface, used for units that are not role based; its regions
    /// are filled by the modules the <see cref="OldAssignBootStrapper"/> composes.
    /// </summary>
    public partial class OldMainShellUserControl
    {
        public OldMainShellUserControl()
        {
            InitializeComponent();
        }
    }
}
