namespace ObsaDex.Uploader.Configurator.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder",
        "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance",
            "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState
            .Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    var temp =
                        new global::System.Resources.ResourceManager(
                            "ObsaDex.Uploader.Configurator.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }

                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState
            .Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string FAIL_CONTACT_ADMIN =>
            ResourceManager.GetString("FAIL_CONTACT_ADMIN", resourceCulture);

        public static string FAIL_MSG => ResourceManager.GetString("FAIL_MSG", resourceCulture);

        public static string OK_BTN => ResourceManager.GetString("OK_BTN", resourceCulture);

        public static string PROCESSING_MSG =>
            ResourceManager.GetString("PROCESSING_MSG", resourceCulture);

        public static string SUCCESS_MSG => ResourceManager.GetString("SUCCESS_MSG", resourceCulture);
    }
}
