/*
 * Holds the state of one preset or environment operation on a device. This covers the operation
 * bits, the target and source products, the preset and environment numbers, and the result fields
 * closed, suc, message and error. A product-based Init fills this state and resets the results,
 * while the clr/set overload only edits the operation bits. ParaDialog asks the user to confirm
 * the operation chosen by those bits. The Wait methods block the calling thread until the last
 * pack of a list has its reply or closed is set.
 */
using SOLLATIA;
using SyveTro;
using System;
using System.Threading;
using System.Data.SQLite;
using System.Windows.Forms;
using WindowsFormsDSP.UserMessage;
using System.Collections.Generic;
using System.Globalization;

namespace WindowsFormsDSP.Communication
{
    public class PresetManagePara
    {
        public ParaOpCode opear;
        public UInt64 ParaFlag;
        public UInt64 EnvrFlag;
        public String Folder;
        public Boolean stop;
        public ProductDspBase pd_sour;
        public DelegateProgress delegateProgress;
        public DelegateOperStop delegateOperStop;
    }

    public class PresetOpearBase
    {
        public UInt64 WriteParaFlag { get; set; }
        public UInt64 WriteEnvrFlag { get; set; }
        protected PresetManagePara para;
        protected VoidFuncVoidEvent end;
        protected ParaOpCode opear;
        protected ProductBase pd_dest, pd_sour;
        protected Int32 parano, envrno;
        public String FileName;
        public Boolean closed;
        public Boolean suc;
        public String message;
        public String error;
        /// <summary>
        /// Only this overload stores the end callback. Each of the three product-based overloads
        /// resets closed, suc, message and error.
        /// </summary>
        public void Init(ProductBase pd, Int32 pno, ParaOpCode o, String msg=null, VoidFuncVoidEvent func=null)
        {
            pd_dest = pd;
            parano = pno;
            opear = o;
            closed = false;
            suc = false;
            message = msg;
            end = func;
            error = null;
        }
        public void Init(ProductDspBase pd, Int32 pno, Int32 eno, ParaOpCode o)
        {
            pd_dest = pd;
            parano = pno;
            envrno = eno;
            opear = o;
            closed = false;
            suc = false;
            message = null;
            error = null;
        }

        public void Init(ProductDspBase pd, PresetManagePara para)
        {
            this.para = para;
            pd_dest = pd;
            pd_sour = para.pd_sour;
            opear = para.opear;
            WriteParaFlag = para.ParaFlag;
            WriteEnvrFlag = para.EnvrFlag;

            closed = false;
            suc = false;
            message = null;
            error = null;
        }
        /// <summary>
        /// Clears the clr bits before setting the set bits, so a bit in both ends up set. For
        /// example, opear 0b0110 with clr 0b0010 and set 0b1000 gives 0b1100. The result fields are
        /// left unchanged.
        /// </summary>
        public void Init(UInt32 clr, UInt32 set)
        {
            opear = (ParaOpCode)((UInt32)opear & ~clr);
            opear = (ParaOpCode)((UInt32)opear | set);
        }

        /// <summary>
        /// Returns true when the user declines, and false to proceed, including when no confirming
        /// bit is set. Bits are tested in the order PaSavD, PaCalD, EvSavD, EvCalD, and only the
        /// first one found shows a dialog.
        /// </summary>
        protected Boolean ParaDialog()
        {
            // The UI culture is set first so that the Resource texts appear in the chosen
            // language.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(PublicVar.Language);
            String caption = Resource.Tips;
            String msg = null;
            MessageBoxButtons MessageBoxButtons = MessageBoxButtons.OKCancel;
            if ((opear & ParaOpCode.PaSavD) != 0)
            {
                Int32 no = 0;
                // Without a message, the prompt names the device's current preset as state.preset
                // + 1. That number stays 0 if pd_dest is none of the three checked types. Numbers
                // are shown 1-based, so parano 2 appears as 3.
                if (String.IsNullOrEmpty(message))
                {
                    if (pd_dest as ProductDspd != null)
                        no = (pd_dest as ProductDspd).state.preset + 1;
                    if (pd_dest as ProductDspp != null)
                        no = (pd_dest as ProductDspp).state.preset + 1;
                    if (pd_dest as ProductDspt != null)
                        no = (pd_dest as ProductDspt).state.preset + 1;
                    msg = String.Format(Resource.PresetWriteSure, no, parano + 1); ;
                }
                else
                {
                    msg = String.Format(Resource.PresetDefaultWriteSure, message, parano + 1); ;
                }

                DialogResult result = MessageBoxEx.Show(msg, caption, MessageBoxButtons);
                if (result != DialogResult.OK)
                {
                    return true;
                }
            }
            else if ((opear & ParaOpCode.PaCalD) != 0)
            {
                msg = String.Format(Resource.PresetCallSure, parano + 1);
                DialogResult result = MessageBoxEx.Show(msg, caption, MessageBoxButtons);
                if (result != DialogResult.OK)
                {
                    return true;
                }
            }
            else if ((opear & ParaOpCode.EvSavD) != 0)
            {
                msg = String.Format(Resource.EnvoWriteSure, envrno + 1);
                Console.WriteLine(msg);
                DialogResult result = MessageBoxEx.Show(msg, caption, MessageBoxButtons);
                if (result != DialogResult.OK)
                {
                    return true;
                }
            }
            else if ((opear & ParaOpCode.EvCalD) != 0)
            {
                msg = String.Format(Resource.EnvoCallSure, envrno + 1);
                Console.WriteLine(msg);
                DialogResult result = MessageBoxEx.Show(msg, caption, MessageBoxButtons);
                if (result != DialogResult.OK)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Only the last pack is polled, every 5 ms. Returns false once it reaches EndResponse, and
        /// true for an empty list, a null first entry, or closed being set while waiting.
        /// </summary>
        public Boolean Wait(List<Pack> list)
        {
            if (list == null || list.Count == 0 || list[0] == null)
            {
                return true;
            }
            Pack last = list[list.Count - 1];
            while (last.Status != PackStatus.EndResponse)
            {
                if (closed == true)
                {
                    return true;
                }
                System.Threading.Thread.Sleep(5);
            }
            return false;
        }
        /// <summary>
        /// Waits the same way, but also counts the finished packs at the front of the list. It
        /// reports a percentage through delegateProgress each time that count changes.
        /// </summary>
        public Boolean Wait(List<Pack> list, Int32 sid, String msg)
        {
            if (list == null || list.Count == 0 || list[0] == null)
            {
                return true;
            }
            Int32 no = 0;
            Int32 tmp = 0;
            Int32 cnt = list.Count - 1;
            while (list[cnt].Status != PackStatus.EndResponse)
            {
                while (no < cnt && list[no].Status == PackStatus.EndResponse)
                {
                    no++;
                }
                if (tmp != no)
                {
                    tmp = no;
                    // Progress is (no - 1) * 100 / cnt with one decimal. For 11 packs cnt is 10,
                    // and once 5 leading packs are done it reports 40.0%.
                    para?.delegateProgress?.Invoke(sid, msg + " " + (((float)(no - 1)) * 100 / cnt).ToString("F1") + "%");
                }
                if (closed == true)
                {
                    return true;
                }
                System.Threading.Thread.Sleep(5);
            }
            return false;
        }

        /// <summary>
        /// The base versions import nothing and return false.
        /// </summary>
        public virtual Boolean ParaImport()
        {
            return false;
        }
        public virtual Boolean EnvrImport()
        {
            return false;
        }
        public virtual void PresetOpearAll()
        {
        }
        public virtual void PresetManage()
        {
        }
    }
}
