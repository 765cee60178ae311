/*
 * A password check dialog. The caller passes a prompt and the stored 16-bit CRC of the expected
 * password. Pressing Enter in the textbox, or clicking the confirm button, runs CheckPassWord. It
 * hashes the UTF-8 bytes of the typed text with CRC.CRC16_1021 seeded with 0 and compares the
 * result to the stored value. A match sets DialogResult to OK; a mismatch shows the error label
 * and puts focus back on the textbox. Load lays out the labels and reads the Caps Lock state.
 * Because KeyPreview is on, the form's KeyDown handler then flips the Caps Lock label on every
 * Caps Lock press.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    /// <summary>
    /// 密码输入窗口
    /// </summary>
    public partial class FormPassWordVerify : Form
    {
        /// <summary>
        /// Expected CRC; it stays 0 unless the two-argument constructor sets it.
        /// </summary>
        private UInt16 keyOld = 0; // 原密码
        /// <summary>
        /// Overwritten on every check, so it only holds the CRC of the latest attempt.
        /// </summary>
        private UInt16 keyNew = 0; // 新输入密码

        /// <summary>
        /// 大小写控制获取
        /// </summary>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern short GetKeyState(int keyCode);

        public FormPassWordVerify()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it writes texts and fonts into the controls
            // created there.
            ChangeLanguage();
        }

        /// <summary>
        /// 提示信息与密码输入框(文本)
        /// 密码输入框以星号出现 (动作事件)
        /// </summary>
        /// <param name="tips"></param>
        /// <param name="key"></param>
        public FormPassWordVerify(string tips, UInt16 key)

        {
            InitializeComponent();
            ChangeLanguage();
            // 文本提示信息
            this.LabelTips.Visible = true;
            // Set before Load runs, so Load centers the label using the AutoSize width of this
            // text.
            this.LabelTips.Text = tips;
            // 获取旧密码
            this.keyOld = key;
        }

        // 语言
        private void ChangeLanguage()
        {
            // Changes the UI culture of the whole thread, not just this form, so the Resource
            // lookups below return strings in the chosen language.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(PublicVar.Language);
            this.Text = Resource.PasswordVerify;// "验证密码";
            this.LabelCaps.Text = Resource.CapsLock;// "大写锁定";
            this.LabelEror.Text = Resource.TryAgain;// "密码错误，请重新输入";
            this.btnYes.Text = Resource.Yes;// "确定";
            this.btnNo.Text = Resource.Cancel;// "取消";

            // 字体大小及字库
            Font font = new Font("Courier New", 12);
            Font FontBoxStyle = new Font("Courier New", 12);
            // Any other language code falls to default and keeps Courier New for both fonts.
            switch (PublicVar.Language)
            {
                case "zh-CN": // 中文
                    font = new Font("黑体", 12);
                    FontBoxStyle = new Font("Courier New", 12);
                    break;
                case "en-US": // 英文
                    font = new Font("Courier New", 12);
                    FontBoxStyle = new Font("Courier New", 12);
                    break;
                default:
                    break;
            }
            this.Font = font;
            this.textBox.Font = FontBoxStyle;
        }

        // 加载窗口
        private void FormPassWord_Load(object sender, EventArgs e)
        {
            // 图标
            Icon = PublicVar.Icon_Big;

            // 大小写检测
            if (((ushort)GetKeyState(20) & 0xffff) == 0)
            {
                // GetKeyState(20) queries Caps Lock. Its low bit is the toggle state and its high
                // bit is the pressed state. The 0xffff mask keeps both, so the label also shows
                // while the key is held down.
                LabelCaps.Visible = false;
            }
            else
            {
                LabelCaps.Visible = true;
            }

            // NumLock
            GetKeyState(144);
            // ScrLock
            GetKeyState(145);

            // 提示信息
            int x = (this.ClientSize.Width - this.LabelTips.Width) >> 1;
            // Centers the tips label vertically in the space above the textbox. With Top 76 and
            // height 32: (76-32)>>1 = 22.
            int y = (this.textBox.Top - this.LabelTips.Height) >> 1;
            this.LabelTips.Left = x;
            this.LabelTips.Top = y;

            // 错误提示位置调整
            x = (this.ClientSize.Width - this.LabelEror.Width) >> 1;
            // With the designer sizes, (334-168)>>1 = 83.
            this.LabelEror.Left = x;

            // 大小写接近文本框
            LabelCaps.Left = textBox.Left - this.LabelCaps.Width - 5;
            // Puts the label 5 px left of the textbox and centers it vertically. With the designer
            // sizes: 76 + ((26-16)>>1) = 81.
            LabelCaps.Top = textBox.Top + ((textBox.Height - this.LabelCaps.Height) >> 1); ;
        }

        // 检测大小写
        private void FormPassWordVerify_KeyDown(object sender, KeyEventArgs e)
        {
            // This is a toggle rather than a fresh read of the key state, so it only stays correct
            // if the label matched the real state at Load.
            if (e.KeyCode != Keys.CapsLock)
            {
                return;
            }
            if (LabelCaps.Visible == true)
            {
                LabelCaps.Visible = false;
            }
            else
            {
                LabelCaps.Visible = true;
            }
        }

        // 确定
        private void BtnYes_Click(object sender, EventArgs e)
        {
            CheckPassWord();
        }

        // 取消
        private void BtnNo_Click(object sender, EventArgs e)
        {
            // Marks the result as Cancel before closing, so the caller can tell this apart from a
            // successful check.
            DialogResult = DialogResult.Cancel;
            this.Close();
            Dispose();
        }

        // 检测密码
        private void CheckPassWord()
        {
            string str = (string)this.textBox.Text;
            byte[] stream = System.Text.Encoding.UTF8.GetBytes(str);
            // A 16-bit CRC is compared, not the text itself.
            keyNew = CRC.CRC16_1021(0, stream, 0, stream.Length);
            if (this.keyNew == this.keyOld)
            {
                // When the form was opened with ShowDialog, setting DialogResult closes it.
                DialogResult = DialogResult.OK;
                return;
            }

            // 密码不匹配提示信息
            LabelEror.Visible = true;
            // 文本框
            this.ActiveControl = (Control)this.textBox;
        }

        // 捕捉键盘事件
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }
            // Marks Enter as handled so the textbox does not process it further.
            e.Handled = true;
            CheckPassWord();
        }

        private void TextBox_Leave(object sender, EventArgs e)
        {

        }

        // 眼睛
        private void CbEye_CheckedChanged(object sender, EventArgs e)
        {
            // A PasswordChar of '\0' shows the text in plain form; '*' masks it again.
            textBox.PasswordChar = ((CheckBox)sender).Checked ? '\0': '*';
        }

        /// <summary>
        /// 像素替换, bmp不能为null
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="color_old"></param>
        /// <param name="color_new"></param>
        /// <returns></returns>
        private Bitmap KiColorBalance(Bitmap bmp, Color color_old, Color color_new)
        {
            if (bmp == null)
            {
                return null;
            }

            int height = bmp.Height;
            int width = bmp.Width;
            // Each pixel is 4 bytes in Format32bppArgb, so a row is exactly width*4 bytes and the
            // locked data is one contiguous block.
            int window = height * width * 4;
            byte[] ayData256 = new byte[window];
            BitmapData ayDataMap = bmp.LockBits(new Rectangle(0, 0, width, height),
            ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            IntPtr iPtr = ayDataMap.Scan0;
            Marshal.Copy(iPtr, ayData256, 0, window);
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    int b;  //i是像素的高度，j是x坐标
                    int g;
                    int r;
                    // Memory order per pixel is B, G, R, A. For width 10, row 2, column 3:
                    // (10*2+3)*4 = 92.
                    int offSet = (width * i + j) * 4;
                    b = ayData256[offSet]; ;
                    g = ayData256[offSet + 1];
                    r = ayData256[offSet + 2];
                    int a = ayData256[offSet + 3];
                    // Alpha is ignored when matching, but a matched pixel takes on the alpha of
                    // color_new.
                    if (r == color_old.R && g == color_old.G && b == color_old.B)
                    {
                        ayData256[offSet + 3] = color_new.A;
                        ayData256[offSet + 2] = color_new.R;
                        ayData256[offSet + 1] = color_new.G;
                        ayData256[offSet] = color_new.B;
                    }
                }
            }
            // The changed bytes must be copied back before UnlockBits. The same bitmap is
            // returned, modified in place.
            Marshal.Copy(ayData256, 0, iPtr, window);
            bmp.UnlockBits(ayDataMap);
            return bmp;
        }
    }
}
