namespace A3000.Properties
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Texte
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Texte()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("A3000.Properties.Texte", typeof(Texte).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string Active
        {
            get
            {
                return ResourceManager.GetString("Active", resourceCulture);
            }
        }

        internal static string ECCEvent01
        {
            get
            {
                return ResourceManager.GetString("ECCEvent01", resourceCulture);
            }
        }

        internal static string ECCEvent02
        {
            get
            {
                return ResourceManager.GetString("ECCEvent02", resourceCulture);
            }
        }

        internal static string ECCEvent03
        {
            get
            {
                return ResourceManager.GetString("ECCEvent03", resourceCulture);
            }
        }

        internal static string ECCEvent04
        {
            get
            {
                return ResourceManager.GetString("ECCEvent04", resourceCulture);
            }
        }

        internal static string ECCEvent05
        {
            get
            {
                return ResourceManager.GetString("ECCEvent05", resourceCulture);
            }
        }

        internal static string ECCEvent06
        {
            get
            {
                return ResourceManager.GetString("ECCEvent06", resourceCulture);
            }
        }

        internal static string ECCEvent07
        {
            get
            {
                return ResourceManager.GetString("ECCEvent07", resourceCulture);
            }
        }

        internal static string ECCEvent08
        {
            get
            {
                return ResourceManager.GetString("ECCEvent08", resourceCulture);
            }
        }

        internal static string ECCEvent09
        {
            get
            {
                return ResourceManager.GetString("ECCEvent09", resourceCulture);
            }
        }

        internal static string ECCEvent10
        {
            get
            {
                return ResourceManager.GetString("ECCEvent10", resourceCulture);
            }
        }

        internal static string ECCEvent11
        {
            get
            {
                return ResourceManager.GetString("ECCEvent11", resourceCulture);
            }
        }

        internal static string ECCEvent12
        {
            get
            {
                return ResourceManager.GetString("ECCEvent12", resourceCulture);
            }
        }

        internal static string ECCEvent13
        {
            get
            {
                return ResourceManager.GetString("ECCEvent13", resourceCulture);
            }
        }

        internal static string ECCEvent14
        {
            get
            {
                return ResourceManager.GetString("ECCEvent14", resourceCulture);
            }
        }

        internal static string ECCEvent15
        {
            get
            {
                return ResourceManager.GetString("ECCEvent15", resourceCulture);
            }
        }

        internal static string ECCWarning100
        {
            get
            {
                return ResourceManager.GetString("ECCWarning100", resourceCulture);
            }
        }

        internal static string ECCWarning200
        {
            get
            {
                return ResourceManager.GetString("ECCWarning200", resourceCulture);
            }
        }

        internal static string ECCWarning300
        {
            get
            {
                return ResourceManager.GetString("ECCWarning300", resourceCulture);
            }
        }

        internal static string Error
        {
            get
            {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        internal static string Inactive
        {
            get
            {
                return ResourceManager.GetString("Inactive", resourceCulture);
            }
        }

        internal static string Message1
        {
            get
            {
                return ResourceManager.GetString("Message1", resourceCulture);
            }
        }

        internal static string Message10
        {
            get
            {
                return ResourceManager.GetString("Message10", resourceCulture);
            }
        }

        internal static string Message11
        {
            get
            {
                return ResourceManager.GetString("Message11", resourceCulture);
            }
        }

        internal static string Message12
        {
            get
            {
                return ResourceManager.GetString("Message12", resourceCulture);
            }
        }

        internal static string Message13
        {
            get
            {
                return ResourceManager.GetString("Message13", resourceCulture);
            }
        }

        internal static string Message14
        {
            get
            {
                return ResourceManager.GetString("Message14", resourceCulture);
            }
        }

        internal static string Message15
        {
            get
            {
                return ResourceManager.GetString("Message15", resourceCulture);
            }
        }

        internal static string Message16
        {
            get
            {
                return ResourceManager.GetString("Message16", resourceCulture);
            }
        }

        internal static string Message17
        {
            get
            {
                return ResourceManager.GetString("Message17", resourceCulture);
            }
        }

        internal static string Message18
        {
            get
            {
                return ResourceManager.GetString("Message18", resourceCulture);
            }
        }

        internal static string Message19
        {
            get
            {
                return ResourceManager.GetString("Message19", resourceCulture);
            }
        }

        internal static string Message2
        {
            get
            {
                return ResourceManager.GetString("Message2", resourceCulture);
            }
        }

        internal static string Message20
        {
            get
            {
                return ResourceManager.GetString("Message20", resourceCulture);
            }
        }

        internal static string Message21
        {
            get
            {
                return ResourceManager.GetString("Message21", resourceCulture);
            }
        }

        internal static string Message22
        {
            get
            {
                return ResourceManager.GetString("Message22", resourceCulture);
            }
        }

        internal static string Message23
        {
            get
            {
                return ResourceManager.GetString("Message23", resourceCulture);
            }
        }

        internal static string Message24
        {
            get
            {
                return ResourceManager.GetString("Message24", resourceCulture);
            }
        }

        internal static string Message3
        {
            get
            {
                return ResourceManager.GetString("Message3", resourceCulture);
            }
        }

        internal static string Message4
        {
            get
            {
                return ResourceManager.GetString("Message4", resourceCulture);
            }
        }

        internal static string Message5
        {
            get
            {
                return ResourceManager.GetString("Message5", resourceCulture);
            }
        }

        internal static string Message6
        {
            get
            {
                return ResourceManager.GetString("Message6", resourceCulture);
            }
        }

        internal static string Message7
        {
            get
            {
                return ResourceManager.GetString("Message7", resourceCulture);
            }
        }

        internal static string Message8
        {
            get
            {
                return ResourceManager.GetString("Message8", resourceCulture);
            }
        }

        internal static string Message9
        {
            get
            {
                return ResourceManager.GetString("Message9", resourceCulture);
            }
        }

        internal static string Mode0
        {
            get
            {
                return ResourceManager.GetString("Mode0", resourceCulture);
            }
        }

        internal static string Mode1
        {
            get
            {
                return ResourceManager.GetString("Mode1", resourceCulture);
            }
        }

        internal static string Mode10
        {
            get
            {
                return ResourceManager.GetString("Mode10", resourceCulture);
            }
        }

        internal static string Mode11
        {
            get
            {
                return ResourceManager.GetString("Mode11", resourceCulture);
            }
        }

        internal static string Mode12
        {
            get
            {
                return ResourceManager.GetString("Mode12", resourceCulture);
            }
        }

        internal static string Mode13
        {
            get
            {
                return ResourceManager.GetString("Mode13", resourceCulture);
            }
        }

        internal static string Mode14
        {
            get
            {
                return ResourceManager.GetString("Mode14", resourceCulture);
            }
        }

        internal static string Mode15
        {
            get
            {
                return ResourceManager.GetString("Mode15", resourceCulture);
            }
        }

        internal static string Mode2
        {
            get
            {
                return ResourceManager.GetString("Mode2", resourceCulture);
            }
        }

        internal static string Mode3
        {
            get
            {
                return ResourceManager.GetString("Mode3", resourceCulture);
            }
        }

        internal static string Mode4
        {
            get
            {
                return ResourceManager.GetString("Mode4", resourceCulture);
            }
        }

        internal static string Mode5
        {
            get
            {
                return ResourceManager.GetString("Mode5", resourceCulture);
            }
        }

        internal static string Mode6
        {
            get
            {
                return ResourceManager.GetString("Mode6", resourceCulture);
            }
        }

        internal static string Mode7
        {
            get
            {
                return ResourceManager.GetString("Mode7", resourceCulture);
            }
        }

        internal static string Mode8
        {
            get
            {
                return ResourceManager.GetString("Mode8", resourceCulture);
            }
        }

        internal static string Mode9
        {
            get
            {
                return ResourceManager.GetString("Mode9", resourceCulture);
            }
        }

        internal static string TDPhase200
        {
            get
            {
                return ResourceManager.GetString("TDPhase200", resourceCulture);
            }
        }

        internal static string Warning1
        {
            get
            {
                return ResourceManager.GetString("Warning1", resourceCulture);
            }
        }

        internal static string Warning10
        {
            get
            {
                return ResourceManager.GetString("Warning10", resourceCulture);
            }
        }

        internal static string Warning11
        {
            get
            {
                return ResourceManager.GetString("Warning11", resourceCulture);
            }
        }

        internal static string Warning12
        {
            get
            {
                return ResourceManager.GetString("Warning12", resourceCulture);
            }
        }

        internal static string Warning128
        {
            get
            {
                return ResourceManager.GetString("Warning128", resourceCulture);
            }
        }

        internal static string Warning129
        {
            get
            {
                return ResourceManager.GetString("Warning129", resourceCulture);
            }
        }

        internal static string Warning13
        {
            get
            {
                return ResourceManager.GetString("Warning13", resourceCulture);
            }
        }

        internal static string Warning130
        {
            get
            {
                return ResourceManager.GetString("Warning130", resourceCulture);
            }
        }

        internal static string Warning131
        {
            get
            {
                return ResourceManager.GetString("Warning131", resourceCulture);
            }
        }

        internal static string Warning132
        {
            get
            {
                return ResourceManager.GetString("Warning132", resourceCulture);
            }
        }

        internal static string Warning133
        {
            get
            {
                return ResourceManager.GetString("Warning133", resourceCulture);
            }
        }

        internal static string Warning14
        {
            get
            {
                return ResourceManager.GetString("Warning14", resourceCulture);
            }
        }

        internal static string Warning15
        {
            get
            {
                return ResourceManager.GetString("Warning15", resourceCulture);
            }
        }

        internal static string Warning16
        {
            get
            {
                return ResourceManager.GetString("Warning16", resourceCulture);
            }
        }

        internal static string Warning17
        {
            get
            {
                return ResourceManager.GetString("Warning17", resourceCulture);
            }
        }

        internal static string Warning18
        {
            get
            {
                return ResourceManager.GetString("Warning18", resourceCulture);
            }
        }

        internal static string Warning19
        {
            get
            {
                return ResourceManager.GetString("Warning19", resourceCulture);
            }
        }

        internal static string Warning2
        {
            get
            {
                return ResourceManager.GetString("Warning2", resourceCulture);
            }
        }

        internal static string Warning20
        {
            get
            {
                return ResourceManager.GetString("Warning20", resourceCulture);
            }
        }

        internal static string Warning21
        {
            get
            {
                return ResourceManager.GetString("Warning21", resourceCulture);
            }
        }

        internal static string Warning22
        {
            get
            {
                return ResourceManager.GetString("Warning22", resourceCulture);
            }
        }

        internal static string Warning23
        {
            get
            {
                return ResourceManager.GetString("Warning23", resourceCulture);
            }
        }

        internal static string Warning24
        {
            get
            {
                return ResourceManager.GetString("Warning24", resourceCulture);
            }
        }

        internal static string Warning25
        {
            get
            {
                return ResourceManager.GetString("Warning25", resourceCulture);
            }
        }

        internal static string Warning26
        {
            get
            {
                return ResourceManager.GetString("Warning26", resourceCulture);
            }
        }

        internal static string Warning27
        {
            get
            {
                return ResourceManager.GetString("Warning27", resourceCulture);
            }
        }

        internal static string Warning28
        {
            get
            {
                return ResourceManager.GetString("Warning28", resourceCulture);
            }
        }

        internal static string Warning29
        {
            get
            {
                return ResourceManager.GetString("Warning29", resourceCulture);
            }
        }

        internal static string Warning3
        {
            get
            {
                return ResourceManager.GetString("Warning3", resourceCulture);
            }
        }

        internal static string Warning30
        {
            get
            {
                return ResourceManager.GetString("Warning30", resourceCulture);
            }
        }

        internal static string Warning31
        {
            get
            {
                return ResourceManager.GetString("Warning31", resourceCulture);
            }
        }

        internal static string Warning33
        {
            get
            {
                return ResourceManager.GetString("Warning33", resourceCulture);
            }
        }

        internal static string Warning34
        {
            get
            {
                return ResourceManager.GetString("Warning34", resourceCulture);
            }
        }

        internal static string Warning35
        {
            get
            {
                return ResourceManager.GetString("Warning35", resourceCulture);
            }
        }

        internal static string Warning36
        {
            get
            {
                return ResourceManager.GetString("Warning36", resourceCulture);
            }
        }

        internal static string Warning37
        {
            get
            {
                return ResourceManager.GetString("Warning37", resourceCulture);
            }
        }

        internal static string Warning38
        {
            get
            {
                return ResourceManager.GetString("Warning38", resourceCulture);
            }
        }

        internal static string Warning39
        {
            get
            {
                return ResourceManager.GetString("Warning39", resourceCulture);
            }
        }

        internal static string Warning4
        {
            get
            {
                return ResourceManager.GetString("Warning4", resourceCulture);
            }
        }

        internal static string Warning40
        {
            get
            {
                return ResourceManager.GetString("Warning40", resourceCulture);
            }
        }

        internal static string Warning41
        {
            get
            {
                return ResourceManager.GetString("Warning41", resourceCulture);
            }
        }

        internal static string Warning42
        {
            get
            {
                return ResourceManager.GetString("Warning42", resourceCulture);
            }
        }

        internal static string Warning43
        {
            get
            {
                return ResourceManager.GetString("Warning43", resourceCulture);
            }
        }

        internal static string Warning44
        {
            get
            {
                return ResourceManager.GetString("Warning44", resourceCulture);
            }
        }

        internal static string Warning45
        {
            get
            {
                return ResourceManager.GetString("Warning45", resourceCulture);
            }
        }

        internal static string Warning46
        {
            get
            {
                return ResourceManager.GetString("Warning46", resourceCulture);
            }
        }

        internal static string Warning47
        {
            get
            {
                return ResourceManager.GetString("Warning47", resourceCulture);
            }
        }

        internal static string Warning48
        {
            get
            {
                return ResourceManager.GetString("Warning48", resourceCulture);
            }
        }

        internal static string Warning49
        {
            get
            {
                return ResourceManager.GetString("Warning49", resourceCulture);
            }
        }

        internal static string Warning5
        {
            get
            {
                return ResourceManager.GetString("Warning5", resourceCulture);
            }
        }

        internal static string Warning50
        {
            get
            {
                return ResourceManager.GetString("Warning50", resourceCulture);
            }
        }

        internal static string Warning51
        {
            get
            {
                return ResourceManager.GetString("Warning51", resourceCulture);
            }
        }

        internal static string Warning52
        {
            get
            {
                return ResourceManager.GetString("Warning52", resourceCulture);
            }
        }

        internal static string Warning53
        {
            get
            {
                return ResourceManager.GetString("Warning53", resourceCulture);
            }
        }

        internal static string Warning54
        {
            get
            {
                return ResourceManager.GetString("Warning54", resourceCulture);
            }
        }

        internal static string Warning55
        {
            get
            {
                return ResourceManager.GetString("Warning55", resourceCulture);
            }
        }

        internal static string Warning56
        {
            get
            {
                return ResourceManager.GetString("Warning56", resourceCulture);
            }
        }

        internal static string Warning57
        {
            get
            {
                return ResourceManager.GetString("Warning57", resourceCulture);
            }
        }

        internal static string Warning58
        {
            get
            {
                return ResourceManager.GetString("Warning58", resourceCulture);
            }
        }

        internal static string Warning59
        {
            get
            {
                return ResourceManager.GetString("Warning59", resourceCulture);
            }
        }

        internal static string Warning6
        {
            get
            {
                return ResourceManager.GetString("Warning6", resourceCulture);
            }
        }

        internal static string Warning60
        {
            get
            {
                return ResourceManager.GetString("Warning60", resourceCulture);
            }
        }

        internal static string Warning61
        {
            get
            {
                return ResourceManager.GetString("Warning61", resourceCulture);
            }
        }

        internal static string Warning62
        {
            get
            {
                return ResourceManager.GetString("Warning62", resourceCulture);
            }
        }

        internal static string Warning63
        {
            get
            {
                return ResourceManager.GetString("Warning63", resourceCulture);
            }
        }

        internal static string Warning64
        {
            get
            {
                return ResourceManager.GetString("Warning64", resourceCulture);
            }
        }

        internal static string Warning65
        {
            get
            {
                return ResourceManager.GetString("Warning65", resourceCulture);
            }
        }

        internal static string Warning66
        {
            get
            {
                return ResourceManager.GetString("Warning66", resourceCulture);
            }
        }

        internal static string Warning67
        {
            get
            {
                return ResourceManager.GetString("Warning67", resourceCulture);
            }
        }

        internal static string Warning68
        {
            get
            {
                return ResourceManager.GetString("Warning68", resourceCulture);
            }
        }

        internal static string Warning69
        {
            get
            {
                return ResourceManager.GetString("Warning69", resourceCulture);
            }
        }

        internal static string Warning7
        {
            get
            {
                return ResourceManager.GetString("Warning7", resourceCulture);
            }
        }

        internal static string Warning70
        {
            get
            {
                return ResourceManager.GetString("Warning70", resourceCulture);
            }
        }

        internal static string Warning71
        {
            get
            {
                return ResourceManager.GetString("Warning71", resourceCulture);
            }
        }

        internal static string Warning72
        {
            get
            {
                return ResourceManager.GetString("Warning72", resourceCulture);
            }
        }

        internal static string Warning73
        {
            get
            {
                return ResourceManager.GetString("Warning73", resourceCulture);
            }
        }

        internal static string Warning8
        {
            get
            {
                return ResourceManager.GetString("Warning8", resourceCulture);
            }
        }

        internal static string Warning9
        {
            get
            {
                return ResourceManager.GetString("Warning9", resourceCulture);
            }
        }
    }
}
