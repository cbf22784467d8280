#pragma warning disable 1591

namespace Belberel.Social.Google.XF.Droid {
    
    
    /// <summary>
    ///  Resource class
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource {
        
        static Resource() {
            global::Android.Runtime.ResourceIdManager.UpdateIdValues();
        }
        
        public partial class Styleable {
            
            private Styleable() {
            }
        }
        
        public partial class Xml {
            
            // aapt resource value: 0x7f0f0000
            public static int xamarin_essentials_fileprovider_file_paths = 2131689472;
            
            static Xml() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Xml() {
            }
        }
    }
}
#pragma warning restore 1591
