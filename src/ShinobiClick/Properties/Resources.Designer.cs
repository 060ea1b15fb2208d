namespace ShinobiClick.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ShinobiClick.Properties.Resources", typeof(Resources).Assembly);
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

        internal static global::System.Drawing.Bitmap icon
        {
            get
            {
                object obj = ResourceManager.GetObject("icon", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap m_DoubleClick
        {
            get
            {
                object obj = ResourceManager.GetObject("m_DoubleClick", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap m_Drag
        {
            get
            {
                object obj = ResourceManager.GetObject("m_Drag", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap m_Drop
        {
            get
            {
                object obj = ResourceManager.GetObject("m_Drop", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap m_LeftClick
        {
            get
            {
                object obj = ResourceManager.GetObject("m_LeftClick", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap m_MoveDown
        {
            get
            {
                object obj = ResourceManager.GetObject("m_MoveDown", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap m_MoveLeft
        {
            get
            {
                object obj = ResourceManager.GetObject("m_MoveLeft", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap m_MoveRight
        {
            get
            {
                object obj = ResourceManager.GetObject("m_MoveRight", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap m_MoveUp
        {
            get
            {
                object obj = ResourceManager.GetObject("m_MoveUp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap m_Nomal
        {
            get
            {
                object obj = ResourceManager.GetObject("m_Nomal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap m_RightClick
        {
            get
            {
                object obj = ResourceManager.GetObject("m_RightClick", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Bitmap m_Sleep
        {
            get
            {
                object obj = ResourceManager.GetObject("m_Sleep", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }

        internal static global::System.Drawing.Icon sinobi
        {
            get
            {
                object obj = ResourceManager.GetObject("sinobi", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }

        internal static global::System.IO.UnmanagedMemoryStream W_DoubleClick
        {
            get
            {
                return ResourceManager.GetStream("W_DoubleClick", resourceCulture);
            }
        }

        internal static global::System.IO.UnmanagedMemoryStream W_LeftClick
        {
            get
            {
                return ResourceManager.GetStream("W_LeftClick", resourceCulture);
            }
        }

        internal static global::System.IO.UnmanagedMemoryStream W_LeftDown
        {
            get
            {
                return ResourceManager.GetStream("W_LeftDown", resourceCulture);
            }
        }

        internal static global::System.IO.UnmanagedMemoryStream W_LeftUp
        {
            get
            {
                return ResourceManager.GetStream("W_LeftUp", resourceCulture);
            }
        }

        internal static global::System.IO.UnmanagedMemoryStream W_RightClick
        {
            get
            {
                return ResourceManager.GetStream("W_RightClick", resourceCulture);
            }
        }

        internal static global::System.IO.UnmanagedMemoryStream W_Stop
        {
            get
            {
                return ResourceManager.GetStream("W_Stop", resourceCulture);
            }
        }

        internal static global::System.IO.UnmanagedMemoryStream W_wakeup
        {
            get
            {
                return ResourceManager.GetStream("W_wakeup", resourceCulture);
            }
        }

        internal static global::System.IO.UnmanagedMemoryStream W_Warp
        {
            get
            {
                return ResourceManager.GetStream("W_Warp", resourceCulture);
            }
        }
    }
}
