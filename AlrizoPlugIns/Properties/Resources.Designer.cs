namespace AlrizoPlugIns.Properties
{
    /// <summary>
    /// Imágenes de Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan = new global::System.Resources.ResourceManager("AlrizoPlugIns.Properties.Resources", typeof(Resources).Assembly);

        internal static global::System.Drawing.Bitmap Error
        {
            get { return (global::System.Drawing.Bitmap)resourceMan.GetObject("Error"); }
        }

        internal static global::System.Drawing.Bitmap Warning
        {
            get { return (global::System.Drawing.Bitmap)resourceMan.GetObject("Warning"); }
        }

        internal static global::System.Drawing.Bitmap Information
        {
            get { return (global::System.Drawing.Bitmap)resourceMan.GetObject("Information"); }
        }

        internal static global::System.Drawing.Bitmap User
        {
            get { return (global::System.Drawing.Bitmap)resourceMan.GetObject("User"); }
        }
    }
}
