namespace A3000.Properties
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("A3000.Properties.Resources", typeof(Resources).Assembly);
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

        internal static global::System.Drawing.Bitmap Alert
        {
            get
            {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("Alert", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap ApBusy
        {
            get
            {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ApBusy", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap ApFree
        {
            get
            {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("ApFree", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap BlueBubble
        {
            get
            {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("BlueBubble", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap BlueBubble_ModeOFF
        {
            get
            {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("BlueBubble_ModeOFF", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap GrayBubble
        {
            get
            {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("GrayBubble", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap LightBlueBubble
        {
            get
            {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("LightBlueBubble", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap OrangeBubble
        {
            get
            {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("OrangeBubble", resourceCulture)));
            }
        }

        internal static global::System.Drawing.Bitmap RedBubble
        {
            get
            {
                return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("RedBubble", resourceCulture)));
            }
        }
    }
}
