using System.Drawing;

namespace WindowsFormsDSP.Communication
{
    public class PublicVar
    {
        /// <summary>
        /// Culture names used to pick the interface language.
        /// </summary>
        public const string Language_CN = "zh-CN";//中文
        public const string Language_US = "en-US";//英文

        public PublicVar()
        {
        }
        /// <summary>
        /// 语言列表
        /// </summary>
        public static string[] LanguageArry = new string[] { Language_CN, Language_US };
        /// <summary>
        /// 语言
        /// </summary>
        public static string Language { get { return WindowsFormsDSP.PublicVar.Language; } }

        /// <summary>
        /// 调试模式
        /// </summary>
        public static bool debug = false;
        /// <summary>
        /// 项目 自己调试
        /// </summary>
        public static bool MySelf = false;
        /// <summary>
        /// 工厂模式
        /// </summary>
        public static bool FactoryMode = false;
        /// <summary>
        /// 加载上次的预设
        /// </summary>
        public static bool LoadPreset = true;


        /// <summary>
        /// Paths start empty and are filled in at run time.
        /// </summary>
        public static string Path_DspXml = "";//项目数据文件 PRODUCT.XML
        public static string Path_DeInfo = "";
        public static string Path_McuHex = "";
        public static string Path_Schme_ = "";//方案路径文件夹 

        /// <summary>
        /// 通讯设备检测
        /// </summary>
        public static CommDevices devices { get { return WindowsFormsDSP.PublicVar.devices; } }

        /// <summary>
        /// 产品库
        /// </summary>
        public static ProductManage products { get { return WindowsFormsDSP.PublicVar.products; } }

        
        /// <summary>
        /// Shared by the application's windows; null until it is assigned.
        /// </summary>
        public static Icon Icon = null;
    }
}
