/*
 * Holds the application's shared palette as static fields: plain colors, two eight-entry color
 * arrays, two shared pens and ColorDefault sets. ColorDefault groups grey colors per control
 * state, with None_, Enter, Down_ and, only from the eleven-argument constructor, Disab, plus a
 * Check color. Each grey is built from one intensity used for red, green and blue.
 */
using System.Drawing;

namespace SyveTro
{
    public class UserColor
    {
        public static readonly Color BackDefault = Color.FromArgb(28, 27, 23);
        public static readonly Color BtnDefault = Color.FromArgb(76, 83, 90);
        public static readonly Color BtnDown = Color.FromArgb(56, 63, 75);
        public static readonly Color BtnFilter = Color.FromArgb(88, 133, 197);
        public static readonly Color BtnChecked = Color.FromArgb(0, 127, 0);

        public static readonly Color BtnMute = Color.FromArgb(192, 43, 45);
        public static readonly Color BtnUnMute = Color.FromArgb(88, 53, 53);

        /// <summary>
        /// Chan and Phase hold eight colors each, so an index of 8 or more throws.
        /// </summary>
        public static readonly Color[] Chan = { Color.CornflowerBlue, Color.Red, Color.Chartreuse, Color.Orange, Color.BlueViolet, Color.Magenta, Color.FromArgb(147, 172, 49), Color.DarkSalmon };
        public static readonly Color[] Phase = { Color.FromArgb(221, 160, 221), Color.FromArgb(255, 20, 147), Color.FromArgb(0, 100, 0), Color.FromArgb(184, 134, 11), Color.FromArgb(139, 0, 139), Color.FromArgb(218, 165, 32), Color.FromArgb(189, 183, 107), Color.FromArgb(233, 150, 122) };
        /// <summary>
        /// Each pen is a single shared instance, so a caller that disposes or changes one affects
        /// every other user.
        /// </summary>
        public static readonly Pen penSignal = new Pen(Color.FromArgb(55, 55, 55), 1f);
        public static readonly Pen penSelect = new Pen(Color.FromArgb(97, 97, 97), 1f);

        public static readonly Color DspxFormBack = Color.FromArgb(252, 252, 252);//控制器背景
        public static readonly Color DspxPanlBack = Color.FromArgb(242, 242, 242);//控制器面板背景
        public static readonly Color DspxPageBack = Color.FromArgb(230, 230, 230);//配置页面背景
        public static readonly Color DspxPageLine = Color.FromArgb(170, 170, 170);//配置页面边框
        public static readonly Color DspxLpstLine = Color.FromArgb(142, 142, 142);//功能列表边框线
        public static readonly Color DspxEQBack = Color.FromArgb(26, 26, 26);//EQ图标背景
        public static readonly Color DspxPanlFore = Color.FromArgb(60, 60, 60);//控制器标签前景
        public static readonly Color DspxFormLine = Color.FromArgb(48, 48, 48);//控制器边框颜色

        /// <summary>
        /// Nine-argument form: pairs for None_, Enter and Down_, then the RGB check color; here
        /// None_ is two greys of 252, Enter and Down_ are two of 210, and Check is black.
        /// </summary>
        public static readonly ColorDefault DspxToolLeft = new ColorDefault(252, 252, 210, 210, 210, 210, 0, 0, 0);//工具条背景
        public static readonly ColorDefault DspxToolBotm = new ColorDefault(252, 252, 252, 252, 252, 252, 0, 0, 0);//工具条一级背景
        ///应用、一键调节、绕过按钮图像   //输出通道图像  //静音按钮背景 //控制器URL按钮
        public static readonly ColorDefault DspxFGQBR = new ColorDefault(165, 102, 144, 68, 140, 51, 139, 0, 0);
        /// <summary>
        /// Eleven-argument form, the only one that fills Disab, here with greys of 200 and 153;
        /// Check is 51,51,51.
        /// </summary>
        public static readonly ColorDefault DspxChanEn = new ColorDefault(165, 102, 144, 68, 140, 51, 200, 153, 51, 51, 51);//输出通道图像
        public static readonly ColorDefault DspxMuteOrPola = new ColorDefault(206, 172, 172, 114, 155, 86, 192, 32, 32);//静音和极性按钮
        public static readonly ColorDefault DspxLeftOrRight = new ColorDefault(210, 172, 179, 114, 164, 86, 0, 0, 0);//左右侧按钮类型
        public static readonly ColorDefault DspxPreset = new ColorDefault(244, 238, 244, 238, 170, 119, 0, 0, 0);//预设状态背景
    }

    public class ColorDefault
    {
        /// <summary>
        /// Stays null unless the eleven-argument constructor is used, so callers must check it
        /// before reading.
        /// </summary>
        public Color[] Disab;
        public Color[] None_;
        public Color[] Enter;
        public Color[] Down_;
        public Color Check;
        /// <summary>
        /// Single-intensity form with one-element arrays, e.g. x = 128 gives None_ = {
        /// (128,128,128) }; Disab is not set.
        /// </summary>
        public ColorDefault(int x, int y, int z, int r, int g, int b)
        {
            None_ = new Color[] { Color.FromArgb(x, x, x) };
            Enter = new Color[] { Color.FromArgb(y, y, y) };
            Down_ = new Color[] { Color.FromArgb(z, z, z) };
            Check = Color.FromArgb(r, g, b);
        }
        /// <summary>
        /// Every value must be 0 to 255, or Color.FromArgb throws.
        /// </summary>
        public ColorDefault(int x1, int x2, int y1, int y2, int z1, int z2, int r, int g, int b)
        {
            None_ = new Color[] { Color.FromArgb(x1, x1, x1), Color.FromArgb(x2, x2, x2) };
            Enter = new Color[] { Color.FromArgb(y1, y1, y1), Color.FromArgb(y2, y2, y2) };
            Down_ = new Color[] { Color.FromArgb(z1, z1, z1), Color.FromArgb(z2, z2, z2) };
            Check = Color.FromArgb(r, g, b);
        }
        public ColorDefault(int x1, int x2, int y1, int y2, int z1, int z2, int d1, int d2, int r, int g, int b)
        {
            None_ = new Color[] { Color.FromArgb(x1, x1, x1), Color.FromArgb(x2, x2, x2) };
            Enter = new Color[] { Color.FromArgb(y1, y1, y1), Color.FromArgb(y2, y2, y2) };
            Down_ = new Color[] { Color.FromArgb(z1, z1, z1), Color.FromArgb(z2, z2, z2) };
            Disab = new Color[] { Color.FromArgb(d1, d1, d1), Color.FromArgb(d2, d2, d2) };
            Check = Color.FromArgb(r, g, b);
        }
    }
}
