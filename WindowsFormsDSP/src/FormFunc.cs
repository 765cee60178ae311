/*
 * Shows five checkboxes that mirror the enable flags in PublicVar. On load the boxes take the
 * current flag values, and only then is one shared change handler attached. Each toggle writes the
 * box's state back to the flag chosen by its TabIndex, then raises MessageEvent with that index so
 * subscribers learn which option changed. Incoming messages are accepted and ignored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP
{
    public partial class FormFunc : Form, IBaseMsg
    {
        #region 公共类
        public UserBaseMsgEvent MessageEvent;
        #endregion
        #region 私有变量
        private string textMult = "";
        #endregion
        #region 构造部分
        public FormFunc()
        {
            InitializeComponent();
        }
        #endregion
       
        #region 界面初始化部分
        #region 窗体加载
        /// <summary>
        /// The flags are copied into the boxes before the handlers are attached, so loading the
        /// current values neither writes them back nor sends messages.
        /// </summary>
        private void FormLog_Load(object sender, EventArgs e)
        {
            this.Icon = PublicVar.Icon_Big;
            this.Text = Resource.Option;
            this.checkBoxDevice.Checked = PublicVar.EnDevInfo;
            this.checkBoxMcuHex.Checked = PublicVar.EnMcu_Hex;
            this.checkBoxConsole.Checked = PublicVar.EnConsole;
            this.checkBoxCommLog.Checked = PublicVar.EnCommLog;
            this.checkBoxDspMult.Checked = PublicVar.EnDspMult;

            this.checkBoxDevice.CheckedChanged += CheckBox_CheckedChanged;
            this.checkBoxMcuHex.CheckedChanged += CheckBox_CheckedChanged;
            this.checkBoxConsole.CheckedChanged += CheckBox_CheckedChanged;
            this.checkBoxCommLog.CheckedChanged += CheckBox_CheckedChanged;
            this.checkBoxDspMult.CheckedChanged += CheckBox_CheckedChanged;
        }
        #endregion
        #region checkbox
        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;

            // The sender is identified by TabIndex, so the designer's TabIndex values must equal
            // the PublicVar.TabIndexOption values. An unmatched index changes no flag but still
            // sends the message below.
            switch (cb.TabIndex)
            {
                case (int)PublicVar.TabIndexOption.EnDevInfo:
                    PublicVar.EnDevInfo = cb.Checked;
                    break;
                case (int)PublicVar.TabIndexOption.EnMcu_Hex:
                    PublicVar.EnMcu_Hex = cb.Checked;
                    break;
                case (int)PublicVar.TabIndexOption.EnConsole:
                    PublicVar.EnConsole = cb.Checked;
                    break;
                case (int)PublicVar.TabIndexOption.EnCommLog:
                    PublicVar.EnCommLog = cb.Checked;
                    break;
                case (int)PublicVar.TabIndexOption.EnDspMult:
                    PublicVar.EnDspMult = cb.Checked;
                    break;
                default:
                    break;
            }
            P2P addr = new P2P(MsgSource.Option);
            // For example, toggling the Console box (TabIndex 2) sends the value 2.
            OneValueMessage<int> msg = new OneValueMessage<int>(cb.TabIndex);//设置Item序号 不能从1开始
            // With no subscriber the flag is still updated; only the notification is skipped.
            if (MessageEvent != null)
                MessageEvent(addr, MSG_TYPE.Option, msg);
        }
        #endregion
        #endregion
        #region 文本写入
        #region 信息写入一
        delegate void SetTextCallback(string text);
        #endregion
        #endregion
        #region 消息处理
        /// <summary>
        /// Does nothing with the message and returns 0 for every input.
        /// </summary>
        public int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            return 0;
        }

        #endregion
    }
}
