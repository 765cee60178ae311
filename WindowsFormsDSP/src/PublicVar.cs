/*
 * Holds the client's process-wide settings and shared objects as static fields, and persists them
 * to AudioManage.xml in the application's base directory. Load reads that file once, fills the
 * fields, and restarts the devices whose addresses were saved. Save rebuilds the file from the
 * current fields plus the address of every opened device in devices, so the two methods round-trip
 * the same element names. The same file also defines ButtonDeviceOne, a device tile control drawn
 * by hand (title lines, selection border and a scaled picture), and TabPageX, a tab page preset
 * with the DSP-X page colour.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using WindowsFormsDSP.Communication;
using WindowsFormsDSP;
using System.Drawing;
using System.IO.MemoryMappedFiles;
using System.Diagnostics;
using System.Runtime.InteropServices;
using SOLLATIA;

namespace WindowsFormsDSP
{
    public class PublicVar
    {
        public static ProductManage products = new ProductManage();

        public static Icon   Icon_Big   = null;
        public static Icon   Icon_Sma   = null;

        public const string Language_CN = "zh-CN";
        public const string Language_US = "en-US";
        /// <summary>
        /// Lists the two accepted language codes, Chinese first, in the order of the constants
        /// above.
        /// </summary>
        public static string[] LanguageArry = { Language_CN, Language_US };

        /// <summary>
        /// 是否开启调试模式
        /// </summary>
        public static bool Debug = false;
        /// <summary>
        /// 是否开启工厂模式
        /// </summary>
        public static bool FactoryMode = false;
        /// <summary>
        /// 开关设备信息解析
        /// </summary>
        public static bool EnDevInfo = false;
        /// <summary>
        /// 开关MCU固件烧录功能
        /// </summary>
        public static bool EnMcu_Hex = false;
        /// <summary>
        /// 开关模拟控制台
        /// </summary>
        public static bool EnConsole = false;
        /// <summary>
        /// 开关通信内容日志
        /// </summary>
        public static bool EnCommLog = false;

        /// <summary>
        /// 开关DSP内核数量模块(模块已包含进）
        /// </summary>
        public static bool EnDspMult = false;

        /// <summary>
        /// The TabIndex of each switch's CheckBox in FormFunc, which FormFunc uses to tell them
        /// apart.
        /// </summary>
        public enum TabIndexOption
        {
            EnDevInfo = 0,
            EnMcu_Hex = 1,
            EnConsole = 2,
            EnCommLog = 3,
            EnDspMult = 4,
        }

        /// <summary>
        /// Stays empty unless the settings file holds exactly one of the two language constants.
        /// </summary>
        public static string Language = "";//设置客户端语言

        public static bool LoadPreset = true;//是否加载配置预设信息(.ini文件)
        public static int CheckUpdateCycle = 0;//设置更新检查周期
        public static string CheckUpdateLast = null;//设置上次检查更新时间
        public static int FormStyle = 0;//设置界面风格 0：BELRATIA 1：Machine Online 2：...等皮肤

        /// <summary>
        /// DspXml文件路径,方便用户打开浏览目录
        /// </summary>
        public static string Path_DspXml = "";//导入DSP配置文作件路径
        public static string Path_DeInfo = "";//导入芯片设备信息文作件路径
        public static string Path_McuHex = "";//导入MCU固件文路径
        public static string Path_Schme_ = "";//解析处理事件文路径
        /// <summary>
        /// The DSP-X scheme and parameter files without their extension (.schme, .preset), as
        /// FormPresetDspx exports them; Add Amp and PresetOpearDspx.FindSchme read them.
        /// </summary>
        public static string Path_Dspx__ = @"D:\Projects\DSP21489\ADSP21489\ADSP21489";

        /// <summary>
        /// The address the network scan asks instead of the broadcast 255.255.255.255 (e.g. a
        /// device stand-in on 127.0.0.1); set, it also offers the loopback adapter.
        /// </summary>
        public static string ScanAddress = "";
        /// <summary>
        /// An empty or null ScanAddress falls back to the limited broadcast address, so the scan
        /// reaches every device on the local segment.
        /// </summary>
        public static string ScanTarget { get { return string.IsNullOrEmpty(ScanAddress) ? "255.255.255.255" : ScanAddress; } }

        /// <summary>
        /// Shared device list: Load starts the saved entries in it, and Save records the address of
        /// every entry that is open at that moment.
        /// </summary>
        public static CommDevices devices = new CommDevices();


        /// <summary>
        /// 0.0内核
        /// 加载配置
        /// </summary>
        public static void Load()
        {
            //文件路径
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            string filter = "AudioManage.xml";
            string StrBuf = null;
            // Only the base directory itself is searched; a copy of the file in a subfolder is
            // ignored.
            string[] strArry2 = Directory.GetFiles(directory, filter, SearchOption.TopDirectoryOnly);
            try
            {
                if (strArry2 != null && strArry2.Length > 0)
                {
                    // With an exact file name there is at most one match, so index 0 is that file.
                    string strPath = strArry2[0];

                    XmlDocument xmldom = new XmlDocument();
                    // With no resolver, the document's DTD and external entities are not fetched
                    // while loading.
                    xmldom.XmlResolver = null;
                    xmldom.Load(strPath);
                    XmlNode root = xmldom.DocumentElement;

                    XmlNode Config = root.SelectSingleNode("//Config");

                    // A path starting with "//" searches the whole document, not only under
                    // Config, so each lookup returns the first matching element anywhere. A
                    // missing element gives null through "?.". A file without a Config element
                    // throws on this line, and the catch keeps the fields read so far.
                    StrBuf = Config.SelectSingleNode("//Language")?.InnerText;
                    if (StrBuf == Language_CN || StrBuf == Language_US) Language = StrBuf;

                    StrBuf = Config.SelectSingleNode("//LoadPreset")?.InnerText;
                    // Only the exact strings bool.ToString produces ("True", "False") are taken;
                    // anything else keeps the current value.
                    if (StrBuf == "True") LoadPreset = true;
                    if (StrBuf == "False") LoadPreset = false;

                    StrBuf = Config.SelectSingleNode("//CheckUpdateCycle")?.InnerText;
                    // TryParse writes 0 on failure, so a missing or non-numeric value resets the
                    // cycle to 0 rather than keeping the old one. FormStyle below behaves the same
                    // way.
                    int.TryParse(StrBuf, out CheckUpdateCycle);

                    CheckUpdateLast = Config.SelectSingleNode("//CheckUpdateLast")?.InnerText;

                    StrBuf = Config.SelectSingleNode("//FormStyle")?.InnerText;
                    int.TryParse(StrBuf, out FormStyle);
                    // These four paths become null when their element is missing, unlike
                    // Path_Dspx__ and ScanAddress below, which have fallbacks.
                    Path_DspXml = Config.SelectSingleNode("//Path_DspXml")?.InnerText;
                    Path_DeInfo = Config.SelectSingleNode("//Path_DeInfo")?.InnerText;
                    Path_McuHex = Config.SelectSingleNode("//Path_McuHex")?.InnerText;
                    Path_Schme_ = Config.SelectSingleNode("//Path_Schme_")?.InnerText;
                    // A missing element keeps the built-in default path instead of null.
                    Path_Dspx__ = Config.SelectSingleNode("//Path_Dspx__")?.InnerText ?? Path_Dspx__;
                    ScanAddress = Config.SelectSingleNode("//ScanAddress")?.InnerText ?? "";
                    // Refresh runs before the SOCKET loop, so the Find calls below search the list
                    // as it stands after the refresh.
                    if (ScanAddress != "") devices.Refresh();

                    // There is one SOCKET element per address that Save found open. Each address
                    // found in devices and not yet open is started. Unknown addresses and devices
                    // that are already open are skipped.
                    XmlNodeList nodes = Config.SelectNodes("//SOCKET");
                    for (int i = 0; i < nodes.Count; i++)
                    {
                        StrBuf = nodes.Item(i).InnerText;
                        HelperBase bdp = devices.Find(StrBuf);
                        if (bdp != null && !bdp.IsOpened())
                        {
                            bdp.Start();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading the file is only written to the console. Fields
                // assigned before the failure keep their new values.
                StrBuf = string.Format("FormDeviceBug.Form1_Load {0}", ex.Message);
                Console.WriteLine(StrBuf);
            }
        }

        /// <summary>
        /// Writes a new AudioManage.xml that replaces the old file completely, with a single Config
        /// element under a set root. Debug, FactoryMode and the En* switches are not written, so
        /// they are not kept between runs. The list of open devices is taken before the try, at
        /// call time.
        /// </summary>
        public static void Save()
        {
            //保存客户端的连接参数
            List<HelperBase> list = devices.list.FindAll(p => p.IsOpened());
            //导入配置文件
            string strPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AudioManage.xml");
            //保存配置
            try
            {
                ImExportXml xml = new ImExportXml();
                xml.XMLDom = new XmlDocument();
                // Starting from an empty document means any element that is not written below
                // disappears from the file.
                xml.XMLDom.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\" ?><set></set>");
                XmlNode root = xml.XMLDom.DocumentElement;

                XmlNode Config = xml.XMLDom.CreateElement("Config");
                xml.AddTextNode(Config, "Language", Language);
                // bool.ToString yields "True" or "False", the only two values Load accepts for
                // this element.
                xml.AddTextNode(Config, "LoadPreset", LoadPreset.ToString());
                xml.AddTextNode(Config, "CheckUpdateCycle", CheckUpdateCycle.ToString());
                xml.AddTextNode(Config, "CheckUpdateLast", CheckUpdateLast);
                xml.AddTextNode(Config, "FormStyle", FormStyle.ToString());
                // Each open device adds a SOCKET element with its address, in the order of
                // devices.list. Load's "//SOCKET" query collects them all regardless of where they
                // sit.
                foreach (HelperBase item in list)
                {
                    xml.AddTextNode(Config, "SOCKET", item.Address);
                }
                xml.AddTextNode(Config, "Path_DspXml", Path_DspXml);
                xml.AddTextNode(Config, "Path_DeInfo", Path_DeInfo);
                xml.AddTextNode(Config, "Path_McuHex", Path_McuHex);
                xml.AddTextNode(Config, "Path_Schme_", Path_Schme_);
                xml.AddTextNode(Config, "Path_Dspx__", Path_Dspx__);
                xml.AddTextNode(Config, "ScanAddress", ScanAddress);
                root.AppendChild(Config);//config
                xml.XMLDom.Save(strPath);

            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("FormDeviceBug.FormDeviceBug_FormClosing {0}", ex.Message));
            }
        }
    }

    /// <summary>
    /// A fixed-size tile (150 by 270) that paints its own background, an optional selection border,
    /// centred title lines and a BackgroundImage fitted below the title.
    /// </summary>
    public class ButtonDeviceOne : System.Windows.Forms.UserControl
    {
        private bool selected = false;
        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                // Repaints only when the value actually changes, so setting the same state again
                // costs no redraw.
                if (selected != value)
                {
                    selected = value;
                    Refresh();
                }
            }
        }
        public ProductDspBase product = null;
        private Color imgColor;
        public Color ImgColor
        {
            get
            {
                return imgColor;
            }
            set
            {
                if (imgColor != value)
                {
                    // The colour is only stored here; painting does not read it.
                    imgColor = value;
                }
            }
        }
        public ButtonDeviceOne()
        {
            this.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Font = new Font("微软雅黑", 10.50F, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.Margin = new Padding(5);
            this.Size = new Size(150, 270);
            this.BackColor = Color.Black;
            this.ImgColor = Color.Black;
            this.ForeColor = Color.White;

            // Double buffering keeps the full-surface repaint from flickering on each Refresh.
            this.DoubleBuffered = true;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            Brush b = new SolidBrush(this.BackColor);
            e.Graphics.FillRectangle(b, this.ClientRectangle);

            // Height taken by the title lines; the picture starts below it.
            int h = 0;//标题栏高
            if (this.Selected)
            {
                Pen p = new Pen(Color.FromArgb(168, 218, 252), 2);
                int x, y, w, z;
                x = 0;
                y = 0;
                // Using Width - 1 and Height - 1 keeps the right and bottom lines inside the
                // client area.
                w = this.Width - 1;
                z = this.Height - 1;
                e.Graphics.DrawLine(p, x, y, w, y);
                e.Graphics.DrawLine(p, x, y, x, z);
                e.Graphics.DrawLine(p, w, z, w, y);
                e.Graphics.DrawLine(p, w, z, x, z);
            }
            if (!string.IsNullOrEmpty(this.Text))
            {
                b = new SolidBrush(this.ForeColor);
                //绘制问题
                string[] name = this.Text.Split('\n');
                for (int i = 0; i < name.Length; i++)
                {
                    // Splitting on '\n' leaves a trailing '\r' on Windows line endings, so it is
                    // removed before measuring.
                    name[i] = name[i].Replace("\r", "");
                    SizeF size = e.Graphics.MeasureString(name[i], this.Font);
                    // Centres each line horizontally from its own measured width. Lines stack
                    // every Font.Height pixels, starting 5 px from the top.
                    float x = (float)Width * 0.5f - size.Width * 0.5f;
                    float y = (float)5 + Font.Height * i;
                    e.Graphics.DrawString(name[i], this.Font, b, x, y);
                }
                // Title block height: 5 px top margin, the lines, and 5 px below them.
                h = 10 + Font.Height * name.Length;
            }
            if (this.BackgroundImage != null)
            {
                int fill = 0;
                switch (fill)
                {
                    //0拉伸铺满并左右居中，图片本身比例不变
                    case 0:
                    {
                        int x = 2;
                        int w = this.Width - 5;
                        int y = h + 2;
                        int z = this.Height - y - 5;
                        //目标绘制尺寸小于图片尺寸
                        if ((float)w * 1.5f < (float)z)
                        {
                            z = (int)((float)w * 1.5f);
                            y = this.Height - z - 2;
                        }
                        else
                        {
                            // When the area is too short, the width shrinks instead and the
                            // picture is centred. Example with h = 100: z = 163, so w = (int)(163
                            // × 0.6667) = 108 and x = (int)(75 - 54) = 21.
                            w = (int)((float)z * 0.6667f);
                            x = (int)((float)Width * 0.5f - w * 0.5f);
                        }
                        e.Graphics.DrawImage(this.BackgroundImage, x, y, w, z);
                    }
                    break;
                    //图片尺寸小于 目标绘制尺寸，绘制时不拉伸
                    case 1:
                    {
                        int x = 2;
                        int w = this.Width - 5;
                        int y = h + 2;
                        int z = this.Height - y - 5;
                        //目标绘制尺寸小于图片尺寸
                        if ((float)w > (float)z * 1.5f)
                        {
                            w = (int)((float)z * 1.5f);
                            y = this.Height - z - 2;
                        }
                        else
                        {
                            z = (int)((float)w * 0.6667f);
                            x = (int)((float)Width * 0.5f - w * 0.5f);
                        }
                        e.Graphics.DrawImage(this.BackgroundImage, x, y, w, z);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// co的图片变色
        /// </summary>
        /// <param name="bmp">目标图片</param>
        /// <param name="color">颜色</param>
        /// <returns></returns>
        private Bitmap KiColorBalance(Bitmap bmp, Color color)
        {

            // A null bitmap returns null without touching anything.
            if (bmp == null)
            {
                return null;
            }


            //拷贝一张图片,保存为Bitmap格式
            int iHeight = bmp.Height;
            int iWidth = bmp.Width;
            // At 32 bits per pixel each row is exactly width × 4 bytes, so the buffer covers the
            // whole locked image with no row padding.
            int bytes = iHeight * iWidth * 4;//一个像素4个字节
            byte[] rgbValues = new byte[bytes]; //用来存储图片新的数据


            // Locking as Format32bppArgb fixes the byte layout read below, whatever the bitmap's
            // own format.
            System.Drawing.Imaging.BitmapData bmpdata = bmp.LockBits(
                new Rectangle(0, 0, iWidth, iHeight),
                System.Drawing.Imaging.ImageLockMode.ReadWrite,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);


            IntPtr ptr = bmpdata.Scan0;

            Marshal.Copy(ptr, rgbValues, 0, bytes);


            //对所有色彩分量像素逐点进行处理
            for (int i = 0; i < iHeight; ++i)
            {
                for (int j = 0; j < iWidth; ++j)
                {
                    //每个像素包括4个分量，前三个为RGB分量，第四个为透明度
                    int item = (iWidth * i) + j;
                    // Pixel (row i, column j) starts at byte (iWidth × i + j) × 4. For example,
                    // row 1, column 2 of a 10-pixel-wide image starts at (10 + 2) × 4 = 48. Its
                    // bytes are stored as B, G, R, A.
                    item = item * 4;

                    int b = rgbValues[item];
                    int g = rgbValues[item + 1];
                    int r = rgbValues[item + 2];
                    int A = rgbValues[item + 3];

                    // 255,255,255 白色

                    if ((A & r & g & b) == 255)//将白色正式变成 红色
                    {
                        rgbValues[item + 0] = color.B;
                        rgbValues[item + 1] = color.G;
                        rgbValues[item + 2] = color.R;
                        rgbValues[item + 3] = color.A;
                    }

                }
            }
            // Copies the edited bytes back before unlocking, so the change lands in the same
            // bitmap that is returned.
            Marshal.Copy(rgbValues, 0, ptr, bytes);

            bmp.UnlockBits(bmpdata);
            return bmp;

        }
    }
    public class TabPageX : TabPage
    {
        public TabPageX()
        {
        }
        /// <summary>
        /// Creates a page with the given Name and caption, using the DSP-X page colour for both
        /// BackColor and ForeColor.
        /// </summary>
        public TabPageX(string name, string text)//创建tabItem
        {
            this.BackColor = SyveTro.UserColor.DspxPageBack;
            this.ForeColor = SyveTro.UserColor.DspxPageBack;
            this.AutoScroll = false;
            this.Padding = new System.Windows.Forms.Padding(0);
            this.Name = name;
            this.TabIndex = 0;
            this.Text = text;
            this.UseVisualStyleBackColor = true;
        }
    }
}
