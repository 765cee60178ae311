/*
 * Runs preset operations against a CCnD device, using opear (a bit set of ParaOpCode flags) to
 * choose each step. PresetManage reads the device's build record and, when writing is enabled,
 * pushes the source's MCU image block by block, checks it by CRC and re-initialises the device on
 * success. PresetOpearAll validates the destination, shows a busy indicator, runs the First reads
 * and the InitDevice data refresh, and reports any accumulated error in a message box. The fields
 * pd_dest, pd_sour, para, error and suc come from PresetOpearBase and are shared by all steps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP.Communication
{
    public class PresetOpearCCnD : PresetOpearBase
    {
        /// <summary>
        /// Inverted result: returns true with error set when pd_dest is missing or not a
        /// ProductCCnD, and false otherwise. For a virtual entity it also clears the ten listed
        /// content flags from opear, so no content I/O is requested; bits not listed are left
        /// unchanged.
        /// </summary>
        private bool Check()
        {
            if (pd_dest != null && pd_dest is ProductCCnD)
            {
                if (((ProductCCnD)pd_dest).EntityState == EntityState.Virtual)
                {
                    opear &= ~ParaOpCode.FlagPeq;
                    opear &= ~ParaOpCode.FlagPhy;
                    opear &= ~ParaOpCode.FlagV3r;
                    opear &= ~ParaOpCode.FlagScp;
                    opear &= ~ParaOpCode.FlagMcu;
                    opear &= ~ParaOpCode.FlagTxt;
                    opear &= ~ParaOpCode.FlagBin;
                    opear &= ~ParaOpCode.FlagLnk;
                    opear &= ~ParaOpCode.FlagRsv;
                    opear &= ~ParaOpCode.FlagRst;
                }
                return false;
            }
            else
            {
                error = "参数错误";
                return true;
            }

        }

        /// <summary>
        /// Does nothing and returns false unless the First flag is set. Each read stops the
        /// sequence as soon as Wait returns true, and that true is passed back. False therefore
        /// means either no reads were needed or all three completed.
        /// </summary>
        private bool First()
        {
            if ((opear & ParaOpCode.First) == 0)
            {
                return false;
            }

            ProductCCnD dest = (ProductCCnD)pd_dest;

            Thread.Sleep(1000);

            List<Pack> packs;
            packs = PackCCnD.NewPackSourceVolume(ref dest, OpCode.Read);
            if (Wait(packs)) { return true; }
            packs = PackCCnD.NewPackKey(ref dest, OpCode.Read);
            if (Wait(packs)) { return true; }
            packs = PackCCnD.NewPackLink(ref dest, -1, OpCode.Read);
            if (Wait(packs)) { return true; }
            return false;
        }

        /// <summary>
        /// Acts only when opear equals InitDevice exactly, not when it merely contains that bit. It
        /// marks the device inited, converts alisArea's array into data, sets suc and refreshes an
        /// open form. Every path returns false.
        /// </summary>
        private bool ParaUpData()
        {
            ProductCCnD dest = (ProductCCnD)pd_dest;
            bool flag = false;
            if (opear == ParaOpCode.InitDevice)
            {
                dest.IsInited = true;
                flag = true;
                dest.alisArea.ArryToData();
            }
            if (!flag) { return false; }
            suc = true;
            if (dest.form != null && !dest.form.IsDisposed)
            {
                ((FormCCnD)dest.form).ParaUpdata();
            }
            return false;
        }

        public override void PresetOpearAll()
        {
            ProductCCnD dest = null;
            bool flag = true;

            if (!Check())
            {
                flag = false;
                dest = (ProductCCnD)pd_dest;
                dest.BusyShow();
                // ParaUpData always returns false, and because of short-circuiting it runs only
                // when First returns false. In that case the method ends here. When First reports
                // a failed read, ParaUpData is skipped and control falls through to the error
                // report.
                if (!First() && !ParaUpData())//防止参数未到位,参数刷新错误
                {
                    dest.BusyHide();
                    return;
                }
            }
            if (!string.IsNullOrEmpty(error))
            {
                // When the error came from Check, dest is still null and the device name formats
                // as an empty string.
                error = string.Format("{0}发现以下错误：\n{1}", dest?.NameDspAliasSn, error);
                Console.WriteLine(error);
                MessageBoxEx.Show(error.Clone() as string, Resource.Error, MessageBoxButtons.OK);
            }
            // flag is false only after dest was assigned and BusyShow was called, so BusyHide is
            // never reached with a null dest.
            if (!flag) { dest.BusyHide(); }
        }

        public override void PresetManage()
        {
            ProductCCnD dest = (ProductCCnD)pd_dest;
            ProductCCnD sour = (ProductCCnD)pd_sour;

            // A removed or offline device ends the operation before any pack is sent, and the stop
            // callback still fires.
            if (dest.EntityState == EntityState.Virtual)
            {
                para?.delegateProgress?.Invoke(dest.SID, "操作中断,设备已移除.");
                para?.delegateOperStop?.Invoke(dest.SID);
                return;
            }
            else if (dest.Leave)
            {
                para?.delegateProgress?.Invoke(dest.SID, "操作中断,设备已离线.");
                para?.delegateOperStop?.Invoke(dest.SID);
                return;
            }

            ushort crc;
            bool rslt_w1 = false;
            bool rslt_r = false;
            string flag_uid = "";
            string flag_cnd = "";
            string strError = "";
            List<Pack> packs = null;

            // The UID and Cnd captured here are later stamped into the MCU image by SetUID. If
            // this read fails, the method returns before BusyShow, so no BusyHide is needed on
            // that path.
            packs = PackCCnD.NewPackReadBuild(ref dest);
            Wait(packs);
            if (packs[0].Error == PackError.None)
            {
                flag_uid = dest.Build.UID.Clone() as string;
                flag_cnd = dest.Build.Cnd.Clone() as string;
                Console.WriteLine("uid:" + flag_uid + " cnd:" + flag_cnd);
            }
            else
            {
                para?.delegateProgress?.Invoke(dest.SID, "操作中断,设备未应答.");
                para?.delegateOperStop?.Invoke(dest.SID);
                return;
            }

            dest.BusyShow();

            if ((opear & ParaOpCode.EnWrite) != 0)
            {
                #region 写

                #region MCU配置
                if ((opear & ParaOpCode.FlagMcu) != 0)
                {
                    para?.delegateProgress?.Invoke(dest.SID, "写入MCU...");
                    // Works on a clone of the source image, so SetUID changes only the copy bound
                    // to the device.
                    dest.mcu = sour.mcu.Clone();
                    dest.mcu.SetUID(flag_uid, flag_cnd);

                    // Reads block CRCs for the whole 0x1C000-byte MCU area before writing; orders
                    // from every answered pack are gathered because the readback may be split
                    // across packs. A pack that ended in error has no reply to add.
                    packs = PackCCnD.NewPackMcuAreaRCRC(ref dest, 0x00000000, 0x0001C000);
                    Wait(packs);
                    List<Order> orders = new List<Order>();
                    foreach (Pack pack in packs)
                    {
                        if (pack.Error == PackError.None)
                        {
                            orders.AddRange(pack.respPart.Orders);
                        }
                    }
                    foreach (Order order in orders)
                    {
                        ushort nums = order.nums;
                        // Maps each block's device address to an offset in arry_mcu. For example,
                        // opAddr 0x05101200 gives 0x1200; the mask keeps the low 21 bits.
                        uint addr = (order.opAddr - 0x05100000u) & 0x001FFFFFu;
                        //获取设备的数据和我们需要写入的数据进行CRC校验,
                        //如果不相等则把对应的数据发送出去
                        //否则不发送
                        crc = CRC.CRC16_1021(0, dest.mcu.arry_mcu, (int)addr, nums);
                        ushort crc2;
                        crc2 = BitConverter.ToUInt16(order.data, 0);
                        // Only blocks whose device CRC differs from the local CRC are rewritten,
                        // so unchanged blocks cost nothing beyond the CRC read.
                        if (crc != crc2)
                        {
                            packs = PackCCnD.NewPackMcuArea(ref dest, addr, nums, OpCode.Writ);
                            Wait(packs);
                        }
                    }
                }
                #endregion
                #endregion

                #region 校验
                #region MCU配置
                if ((opear & ParaOpCode.FlagMcu) != 0)
                {
                    rslt_w1 = true;

                    para?.delegateProgress?.Invoke(dest.SID, "校验MCU...");

                    // Verification reads the CRCs again and compares the orders from the first
                    // pack only. Any mismatch, or an error on that pack, marks the write as
                    // failed.
                    packs = PackCCnD.NewPackMcuAreaRCRC(ref dest, 0x00000000, 0x0001C000);
                    Wait(packs);
                    if (packs[0].Error == PackError.None)
                    {
                        List<Order> orders = packs[0].respPart.Orders;
                        for (int i = 0; i < orders.Count; i++)
                        {
                            ushort nums = orders[i].nums;
                            uint addr = (orders[i].opAddr - 0x05100000u) & 0x001FFFFFu;
                            crc = CRC.CRC16_1021(0, dest.mcu.arry_mcu, (int)addr, nums);
                            ushort crc2;
                            crc2 = BitConverter.ToUInt16(orders[i].data, 0);
                            if (crc != crc2)
                            {
                                rslt_w1 = false;
                            }
                        }
                    }
                    else
                    {
                        rslt_w1 = false;
                    }
                    // The image is released whether or not verification passed.
                    dest.mcu = null;

                    // The first error recorded is kept and is not overwritten by later ones.
                    if (!rslt_w1 && string.IsNullOrEmpty(strError))
                    {
                        strError = "MCU校验错误";
                    }
                }
                #endregion
                #endregion
                // A successful write re-initialises the device only if it had been inited before.
                // The 8-second pause comes before the device search and the InitDevice run.
                if (rslt_w1 || rslt_r)
                {
                    if (dest.IsInited)
                    {
                        Thread.Sleep(8000);
                        para?.delegateProgress?.Invoke(dest.SID, "搜索设备...");
                        Init(dest, 0, ParaOpCode.InitDevice);
                        base.PresetOpearAll();
                    }
                }
                // When strError is empty, the success text is posted even if no MCU flag was set.
                para?.delegateProgress?.Invoke(dest.SID, string.IsNullOrEmpty(strError) ? "写入成功" : strError);
                para?.delegateOperStop?.Invoke(dest.SID);
                dest.BusyHide();
            }
            else if ((opear & ParaOpCode.EnRead_) != 0)
            { 
                // The read branch sends no packs; it only posts progress messages, closes the
                // operation and hides the busy indicator.
                para?.delegateProgress?.Invoke(dest.SID, "保存文件...");
                para?.delegateProgress?.Invoke(dest.SID, string.IsNullOrEmpty(strError) ? "读出成功" : strError);
                para?.delegateOperStop?.Invoke(dest.SID);
                dest.BusyHide();
            }
            else
            {
                // Reached when neither the write flag nor the read flag is set. The busy indicator
                // shown earlier is still hidden here.
                para?.delegateProgress?.Invoke(dest.SID, "没有进行任何操作");
                para?.delegateOperStop?.Invoke(dest.SID);
                dest.BusyHide();
                Thread.Sleep(10);
            }
        }



    }

}
