namespace WindowsFormsDSP.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;

    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0"), DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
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

        public static Bitmap LA_LiveA
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("LA_LiveA", resourceCulture);
            }
        }

        public static Bitmap LA_LiveB
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("LA_LiveB", resourceCulture);
            }
        }

        public static Bitmap LA_SetupA
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("LA_SetupA", resourceCulture);
            }
        }

        public static Bitmap LA_SetupB
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("LA_SetupB", resourceCulture);
            }
        }

        public static Bitmap LA_TuningA
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("LA_TuningA", resourceCulture);
            }
        }

        public static Bitmap LA_TuningB
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("LA_TuningB", resourceCulture);
            }
        }

        public static Icon M_256
        {
            get
            {
                return (Icon)ResourceManager.GetObject("M_256", resourceCulture);
            }
        }

        public static Icon M_32
        {
            get
            {
                return (Icon)ResourceManager.GetObject("M_32", resourceCulture);
            }
        }

        public static Bitmap 对号40x40
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("对号40x40", resourceCulture);
            }
        }

        public static Bitmap 推子
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("推子", resourceCulture);
            }
        }

        public static Bitmap 推子背景
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("推子背景", resourceCulture);
            }
        }

        public static Bitmap 眼睛
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("眼睛", resourceCulture);
            }
        }

        public static Bitmap 眼睛1
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("眼睛1", resourceCulture);
            }
        }

        public static Bitmap 设置
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("设置", resourceCulture);
            }
        }

        public static Bitmap 错号40x40
        {
            get
            {
                return (Bitmap)ResourceManager.GetObject("错号40x40", resourceCulture);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("WindowsFormsDSP.Properties.Resources", typeof(WindowsFormsDSP.Properties.Resources).Assembly);
                }
                return resourceMan;
            }
        }
    }

    
}
