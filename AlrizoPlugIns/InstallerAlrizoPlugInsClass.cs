using System.ComponentModel;
using System.Configuration.Install;

namespace AlrizoPlugIns
{
    [RunInstaller(true)]
    public partial class InstallerAlrizoPlugInsClass : Installer
    {
        /// <summary>
        /// RunInstaller(true) makes installation tools run this installer for the assembly.
        /// </summary>
        public InstallerAlrizoPlugInsClass()
            : base()
        {
            // This call is required by the Designer.
            InitializeComponent();
        }
    }
}
