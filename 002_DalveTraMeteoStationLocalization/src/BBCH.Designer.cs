namespace DalveTra.MeteoStation.Localization.Text {
    using System.Reflection;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class BBCH {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BBCH() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DalveTra.MeteoStation.Localization.Text.BBCH", typeof(BBCH).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string CerealsStage0 {
            get {
                return ResourceManager.GetString("CerealsStage0", resourceCulture);
            }
        }
        
        public static string CerealsStage00 {
            get {
                return ResourceManager.GetString("CerealsStage00", resourceCulture);
            }
        }
        
        public static string CerealsStage01 {
            get {
                return ResourceManager.GetString("CerealsStage01", resourceCulture);
            }
        }
        
        public static string CerealsStage03 {
            get {
                return ResourceManager.GetString("CerealsStage03", resourceCulture);
            }
        }
        
        public static string CerealsStage05 {
            get {
                return ResourceManager.GetString("CerealsStage05", resourceCulture);
            }
        }
        
        public static string CerealsStage06 {
            get {
                return ResourceManager.GetString("CerealsStage06", resourceCulture);
            }
        }
        
        public static string CerealsStage07 {
            get {
                return ResourceManager.GetString("CerealsStage07", resourceCulture);
            }
        }
        
        public static string CerealsStage09 {
            get {
                return ResourceManager.GetString("CerealsStage09", resourceCulture);
            }
        }
        
        public static string CerealsStage1 {
            get {
                return ResourceManager.GetString("CerealsStage1", resourceCulture);
            }
        }
        
        public static string CerealsStage1_ {
            get {
                return ResourceManager.GetString("CerealsStage1.", resourceCulture);
            }
        }
        
        public static string CerealsStage10 {
            get {
                return ResourceManager.GetString("CerealsStage10", resourceCulture);
            }
        }
        
        public static string CerealsStage11 {
            get {
                return ResourceManager.GetString("CerealsStage11", resourceCulture);
            }
        }
        
        public static string CerealsStage12 {
            get {
                return ResourceManager.GetString("CerealsStage12", resourceCulture);
            }
        }
        
        public static string CerealsStage13 {
            get {
                return ResourceManager.GetString("CerealsStage13", resourceCulture);
            }
        }
        
        public static string CerealsStage19 {
            get {
                return ResourceManager.GetString("CerealsStage19", resourceCulture);
            }
        }
        
        public static string CerealsStage1Note1 {
            get {
                return ResourceManager.GetString("CerealsStage1Note1", resourceCulture);
            }
        }
        
        public static string CerealsStage1Note2 {
            get {
                return ResourceManager.GetString("CerealsStage1Note2", resourceCulture);
            }
        }
        
        public static string CerealsStage2 {
            get {
                return ResourceManager.GetString("CerealsStage2", resourceCulture);
            }
        }
        
        public static string CerealsStage2_ {
            get {
                return ResourceManager.GetString("CerealsStage2.", resourceCulture);
            }
        }
        
        public static string CerealsStage21 {
            get {
                return ResourceManager.GetString("CerealsStage21", resourceCulture);
            }
        }
        
        public static string CerealsStage22 {
            get {
                return ResourceManager.GetString("CerealsStage22", resourceCulture);
            }
        }
        
        public static string CerealsStage23 {
            get {
                return ResourceManager.GetString("CerealsStage23", resourceCulture);
            }
        }
        
        public static string CerealsStage29 {
            get {
                return ResourceManager.GetString("CerealsStage29", resourceCulture);
            }
        }
        
        public static string CerealsStage2Note1 {
            get {
                return ResourceManager.GetString("CerealsStage2Note1", resourceCulture);
            }
        }
        
        public static string CerealsStage3 {
            get {
                return ResourceManager.GetString("CerealsStage3", resourceCulture);
            }
        }
        
        public static string CerealsStage3_ {
            get {
                return ResourceManager.GetString("CerealsStage3.", resourceCulture);
            }
        }
        
        public static string CerealsStage30 {
            get {
                return ResourceManager.GetString("CerealsStage30", resourceCulture);
            }
        }
        
        public static string CerealsStage31 {
            get {
                return ResourceManager.GetString("CerealsStage31", resourceCulture);
            }
        }
        
        public static string CerealsStage32 {
            get {
                return ResourceManager.GetString("CerealsStage32", resourceCulture);
            }
        }
        
        public static string CerealsStage33 {
            get {
                return ResourceManager.GetString("CerealsStage33", resourceCulture);
            }
        }
        
        public static string CerealsStage37 {
            get {
                return ResourceManager.GetString("CerealsStage37", resourceCulture);
            }
        }
        
        public static string CerealsStage39 {
            get {
                return ResourceManager.GetString("CerealsStage39", resourceCulture);
            }
        }
        
        public static string CerealsStage4 {
            get {
                return ResourceManager.GetString("CerealsStage4", resourceCulture);
            }
        }
        
        public static string CerealsStage41 {
            get {
                return ResourceManager.GetString("CerealsStage41", resourceCulture);
            }
        }
        
        public static string CerealsStage43 {
            get {
                return ResourceManager.GetString("CerealsStage43", resourceCulture);
            }
        }
        
        public static string CerealsStage45 {
            get {
                return ResourceManager.GetString("CerealsStage45", resourceCulture);
            }
        }
        
        public static string CerealsStage47 {
            get {
                return ResourceManager.GetString("CerealsStage47", resourceCulture);
            }
        }
        
        public static string CerealsStage49 {
            get {
                return ResourceManager.GetString("CerealsStage49", resourceCulture);
            }
        }
        
        public static string CerealsStage5 {
            get {
                return ResourceManager.GetString("CerealsStage5", resourceCulture);
            }
        }
        
        public static string CerealsStage51 {
            get {
                return ResourceManager.GetString("CerealsStage51", resourceCulture);
            }
        }
        
        public static string CerealsStage52 {
            get {
                return ResourceManager.GetString("CerealsStage52", resourceCulture);
            }
        }
        
        public static string CerealsStage53 {
            get {
                return ResourceManager.GetString("CerealsStage53", resourceCulture);
            }
        }
        
        public static string CerealsStage54 {
            get {
                return ResourceManager.GetString("CerealsStage54", resourceCulture);
            }
        }
        
        public static string CerealsStage55 {
            get {
                return ResourceManager.GetString("CerealsStage55", resourceCulture);
            }
        }
        
        public static string CerealsStage56 {
            get {
                return ResourceManager.GetString("CerealsStage56", resourceCulture);
            }
        }
        
        public static string CerealsStage57 {
            get {
                return ResourceManager.GetString("CerealsStage57", resourceCulture);
            }
        }
        
        public static string CerealsStage58 {
            get {
                return ResourceManager.GetString("CerealsStage58", resourceCulture);
            }
        }
        
        public static string CerealsStage59 {
            get {
                return ResourceManager.GetString("CerealsStage59", resourceCulture);
            }
        }
        
        public static string CerealsStage6 {
            get {
                return ResourceManager.GetString("CerealsStage6", resourceCulture);
            }
        }
        
        public static string CerealsStage61 {
            get {
                return ResourceManager.GetString("CerealsStage61", resourceCulture);
            }
        }
        
        public static string CerealsStage65 {
            get {
                return ResourceManager.GetString("CerealsStage65", resourceCulture);
            }
        }
        
        public static string CerealsStage69 {
            get {
                return ResourceManager.GetString("CerealsStage69", resourceCulture);
            }
        }
        
        public static string CerealsStage7 {
            get {
                return ResourceManager.GetString("CerealsStage7", resourceCulture);
            }
        }
        
        public static string CerealsStage71 {
            get {
                return ResourceManager.GetString("CerealsStage71", resourceCulture);
            }
        }
        
        public static string CerealsStage73 {
            get {
                return ResourceManager.GetString("CerealsStage73", resourceCulture);
            }
        }
        
        public static string CerealsStage75 {
            get {
                return ResourceManager.GetString("CerealsStage75", resourceCulture);
            }
        }
        
        public static string CerealsStage77 {
            get {
                return ResourceManager.GetString("CerealsStage77", resourceCulture);
            }
        }
        
        public static string CerealsStage8 {
            get {
                return ResourceManager.GetString("CerealsStage8", resourceCulture);
            }
        }
        
        public static string CerealsStage83 {
            get {
                return ResourceManager.GetString("CerealsStage83", resourceCulture);
            }
        }
        
        public static string CerealsStage85 {
            get {
                return ResourceManager.GetString("CerealsStage85", resourceCulture);
            }
        }
        
        public static string CerealsStage87 {
            get {
                return ResourceManager.GetString("CerealsStage87", resourceCulture);
            }
        }
        
        public static string CerealsStage89 {
            get {
                return ResourceManager.GetString("CerealsStage89", resourceCulture);
            }
        }
        
        public static string CerealsStage9 {
            get {
                return ResourceManager.GetString("CerealsStage9", resourceCulture);
            }
        }
        
        public static string CerealsStage92 {
            get {
                return ResourceManager.GetString("CerealsStage92", resourceCulture);
            }
        }
        
        public static string CerealsStage93 {
            get {
                return ResourceManager.GetString("CerealsStage93", resourceCulture);
            }
        }
        
        public static string CerealsStage97 {
            get {
                return ResourceManager.GetString("CerealsStage97", resourceCulture);
            }
        }
        
        public static string CerealsStage99 {
            get {
                return ResourceManager.GetString("CerealsStage99", resourceCulture);
            }
        }
        
        public static string CerealsTitle {
            get {
                return ResourceManager.GetString("CerealsTitle", resourceCulture);
            }
        }
        
        public static string CerealsTitleSub1 {
            get {
                return ResourceManager.GetString("CerealsTitleSub1", resourceCulture);
            }
        }
        
        public static string CerealsTitleSub2 {
            get {
                return ResourceManager.GetString("CerealsTitleSub2", resourceCulture);
            }
        }
    }
}
