/*
 * Moves preset, environment, scheme and MCU-area data between local byte arrays and a connected
 * device, and between those arrays and files or a preset database. PresetOpearAll validates the
 * request with Check, then runs a fixed chain of private steps. Each step is gated by a bit in
 * opear and returns true to stop the chain, and the steps share parano, envrno, error and the dsp
 * area arrays. Device data is verified by comparing a local CRC16 with the CRC the device returns
 * for the same range, and a transfer is repeated only when they differ. PresetManage does bulk
 * writes from pd_sour, or bulk reads with an XML backup, and reports through the para delegates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SOLLATIA;
using System.Globalization;

using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP.Communication
{
    /// <summary>
    /// Works only with ProductDspt targets, since every step casts pd_dest to it. opear, parano,
    /// envrno, error, suc, end, para, FileName, pd_sour and the WriteParaFlag/WriteEnvrFlag masks
    /// are not declared in this class; the steps below read and write them.
    /// </summary>
    public class PresetOpearDspt : PresetOpearBase
    {
        /// <summary>
        /// Set to true only by CacheRead, when the device's cache CRC matched the local cache
        /// buffer. ParaUpData merges the cache into the parameter array only when this field and
        /// CacheNew are both true. Nothing in this class sets either field back to false, so their
        /// values carry over into later PresetOpearAll runs on the same instance.
        /// </summary>
        bool CacheSuc = false;
        /// <summary>
        /// Set to true when the first cache comparison in CacheRead fails, meaning the device cache
        /// differed from the local array before any re-read. A first-try match leaves it false, and
        /// the merge is skipped because there is nothing new.
        /// </summary>
        bool CacheNew = false;
        /// <summary>
        /// Runs before any device traffic and may rewrite opear. An export of a preset or
        /// environment other than the loaded one gets the matching read flag added, so that
        /// ParaRead or EnvrRead fills the array before ParaExport or EnvrExport writes it out. For
        /// example, opear = PaExpt with parano 3 while state.preset is 1 becomes PaExpt | PaRead.
        /// With parano 1, the array is refreshed from the in-memory fields instead and no read is
        /// sent.
        /// </summary>
        private bool Check()
        {
            if (pd_dest != null && pd_dest is ProductDspt)
            {
                ProductDspt dsp = (ProductDspt)pd_dest;
                // InitDevice skips the preset range check; every other operation needs 0 <= parano
                // < can_use_para_num.
                if (opear == ParaOpCode.InitDevice || (parano >= 0 && parano < dsp.state.can_use_para_num))
                {
                    // On a virtual device the in-memory fields are the only source, so they are
                    // serialised into the array for the export.
                    if ((opear & ParaOpCode.PaExpt) != 0)
                    {
                        if (dsp.EntityState == EntityState.Virtual)
                        {
                            dsp.paraArea.UpDataToArry();
                        }
                        // 若将要导出的是当前预设，则由于当前预设已经读过，已经拷贝完毕，不用再次读取，只更新
                        else if (dsp.state.preset == parano)
                        {
                            dsp.paraArea.UpDataToArry();
                        }
                        // 否则，添加用户预设数据读取功能块，以同时读取导出
                        else
                        {
                            opear |= ParaOpCode.PaRead;
                        }
                    }
                    // Environments follow the same rule, but they are keyed on envrno against
                    // state.envrno rather than on parano.
                    if ((opear & ParaOpCode.EvExpt) != 0)
                    {
                        if (dsp.EntityState == EntityState.Virtual)
                        {
                            dsp.envrArea.UpDataToArry();
                        }
                        // 若将要导出的是当前环境，则由于当前环境已经读过，已经拷贝完毕，不用再次读取，只更新
                        else if (dsp.state.envrno == envrno)
                        {
                            dsp.envrArea.UpDataToArry();
                        }
                        // 否则，添加环境数据读取功能块，以同时读取导出
                        else
                        {
                            opear |= ParaOpCode.EvRead;
                        }
                    }
                    // A virtual device has no hardware, so every flag that would talk to the
                    // device is cleared; imports and exports work on local data only.
                    if (dsp.EntityState == EntityState.Virtual)
                    {
                        opear &= ~ParaOpCode.ScSave;
                        opear &= ~ParaOpCode.FlagMcu;

                        opear &= ~ParaOpCode.PaSave;
                        opear &= ~ParaOpCode.EvSave;
                        opear &= ~ParaOpCode.PaCall;
                        opear &= ~ParaOpCode.EvCall;

                        opear &= ~ParaOpCode.First;
                        opear &= ~ParaOpCode.ScRead;
                        opear &= ~ParaOpCode.PCRead;
                        opear &= ~ParaOpCode.EvRead;
                        opear &= ~ParaOpCode.PaRead;
                        opear &= ~ParaOpCode.EnRead_;
                        opear &= ~ParaOpCode.PaName;
                        opear &= ~ParaOpCode.EnWrite;
                    }
                    // Returns false for valid input; true means an error, which is the convention
                    // of every step in PresetOpearAll.
                    return false;
                }
            }

            // Reached when pd_dest is not a ProductDspt or parano is out of range. error is
            // replaced rather than appended, and PresetOpearAll then skips every step and shows
            // it.
            error = "参数错误";
            return true;
        }
        /// <summary>
        /// Loads three fixed records by their FileName column from the preset store and
        /// decompresses each one with ZipHelper; the results come back through the ref arrays.
        /// </summary>
        public static void FindSchme(string name, ref byte[] sche, ref byte[] para, ref byte[] envr)
        {
            string cs = "DSPT 2IN-4OUT 2024.05.21.schme";
            string cp = "DSPT 2IN-4OUT 2024.05.21.preset";
            string ce = "DSPT 2IN-4OUT 2024.05.21.envr";

            // A row missing from the store leaves its array null.
            WindowsFormsDSP.SQLite.Dspp.PresetRecordDspp rs = WindowsFormsDSP.SQLite.Dspp.PresetFilesDspp.GetPresetData("FileName", cs);
            WindowsFormsDSP.SQLite.Dspp.PresetRecordDspp rp = WindowsFormsDSP.SQLite.Dspp.PresetFilesDspp.GetPresetData("FileName", cp);
            WindowsFormsDSP.SQLite.Dspp.PresetRecordDspp re = WindowsFormsDSP.SQLite.Dspp.PresetFilesDspp.GetPresetData("FileName", ce);
            // Each result is decompressed independently, so one missing record nulls only its own
            // array and the other two may still be filled.
            sche = rs == null ? null : ZipHelper.Decompress(rs.FileContent);
            para = rp == null ? null : ZipHelper.Decompress(rp.FileContent);
            envr = re == null ? null : ZipHelper.Decompress(re.FileContent);
        }

        /// <summary>
        /// Looks up a scheme by the CRC stored in imported data. The CRC is written as four
        /// uppercase hex digits for the CRCD column, so 0x00AB is queried as "00AB". ParaImport
        /// calls this when the imported CRC differs from the loaded scheme.
        /// </summary>
        public static byte[] FindSchme(ushort crcData, string name)
        {
            WindowsFormsDSP.SQLite.Dspp.PresetRecordDspp pr = WindowsFormsDSP.SQLite.Dspp.PresetFilesDspp.GetPresetData("CRCD", crcData.ToString("X04"));
            if (pr != null)
                return ZipHelper.Decompress(pr.FileContent);
            else
            {
                // An unknown CRC falls back to a fixed default scheme record. If that record is
                // missing too, pr is null and accessing it throws.
                pr = WindowsFormsDSP.SQLite.Dspp.PresetFilesDspp.GetPresetData("CRCD", "1C20");
                return ZipHelper.Decompress(pr.FileContent);
            }
        }

        /// <summary>
        /// Looks up a scheme image whose area CRC equals the one the device reported, using the
        /// CRCA column. A null result means the store has no copy, and SchmeRead then falls back to
        /// reading from the device.
        /// </summary>
        public static byte[] FindSchme(ushort crcArea)
        {
            WindowsFormsDSP.SQLite.Dspp.PresetRecordDspp pr = WindowsFormsDSP.SQLite.Dspp.PresetFilesDspp.GetPresetData("CRCA", crcArea.ToString("X04"));
            if (pr != null)
                return ZipHelper.Decompress(pr.FileContent);
            return null;
        }

        /// <summary>
        /// Runs the same CRCA query as FindSchme(ushort), so one table keyed by area CRC serves
        /// both scheme and preset images. ParaRead uses a hit to fill paraArea.arry without a
        /// device read.
        /// </summary>
        public static byte[] FindPara(ushort crcArea)
        {
            WindowsFormsDSP.SQLite.Dspp.PresetRecordDspp pr = WindowsFormsDSP.SQLite.Dspp.PresetFilesDspp.GetPresetData("CRCA", crcArea.ToString("X04"));
            if (pr != null)
                return ZipHelper.Decompress(pr.FileContent);
            return null;
        }

        /// <summary>
        /// 功能：将导入的参数数据读取到界面上，并更新数据到 virtual 设备
        /// </summary>
        /// <returns></returns>
        public override bool ParaImport()
        {
            // Returns true on cancel or on any failure, and false only when the imported preset
            // was applied to paraArea, named in paraName[parano] and passed to an open form. The
            // live area is backed up first. Every failure after the backup copies it back and
            // re-parses it before the error dialog.
            ProductDspt dsp = (ProductDspt)pd_dest;
            ImExportBinary eb = new ImExportBinary();
            SOLLATIA.ImExResult rs = eb.ImportPara();
            // Cancel leaves error and the device areas untouched and shows nothing.
            if (rs == ImExResult.Cancel)
            {
                return true;
            }
            else if (rs == ImExResult.Fail)
            {
                // The importer's message is appended to whatever error already holds, and the
                // shared dialog at the end shows the combined text.
                error += eb.message;
            }
            else
            {
                // The import file's scheme CRC decides whether the data can be copied directly or
                // has to be mapped through the matching scheme layout.
                ushort crcData = BitConverter.ToUInt16(eb.tag, DsppParaTable.shcrc.addres);

                string err = null;

                // The backup is taken after UpDataToArry, so it reflects the current field values
                // rather than the last bytes read from the device.
                byte[] bcop = new byte[DsptParaArea.Size];
                dsp.paraArea.UpDataToArry();
                // 当前参数备份
                Buffer.BlockCopy(dsp.paraArea.arry, 0, bcop, 0, DsptParaArea.Size);

                // 若与当前方案相同，则直接拷贝参数，否则查找相应版本方案
                // 因为，当前方案已经读出，所以，只有在修改方案时才导入不同版本参数
                if (dsp.schmeArea.crcData == crcData)
                {
                    // With the same scheme the layout already matches, so the first
                    // DsptParaArea.Size bytes are copied over and parsed in place. ArryToData
                    // returns error text, or an empty or null string when the bytes are accepted.
                    Buffer.BlockCopy(eb.tag, 0, dsp.paraArea.arry, 0, DsptParaArea.Size);
                    err = dsp.paraArea.ArryToData();
                }
                else
                {
                    // The user must confirm the mapping. Any answer but OK returns before
                    // paraArea.arry is touched, which is why this path needs no restore.
                    DialogResult dr = MessageBox.Show(Resource.TipsCopy, "Tips", MessageBoxButtons.OKCancel);
                    if (dr != DialogResult.OK)
                        return true;

                    // A null image stops the import with a parse error message and leads to the
                    // restore below.
                    byte[] pda = FindSchme(crcData, null);
                    if (pda == null)
                    {
                        err = "解析数据错误\n";
                    }
                    else
                    {
                        // The imported bytes are parsed with their own scheme. The scheme area
                        // decodes funcList, and the temporary parameter area must receive that
                        // funcList before InitFromAddrList, so its field addresses follow the
                        // imported layout rather than the loaded one.
                        DsppSchmeArea schmeArea = new DsppSchmeArea();
                        Array.Copy(pda, schmeArea.arry, DsppSchmeArea.Size);
                        schmeArea.ArryToData();

                        DsptParaArea paraArea = new DsptParaArea();
                        paraArea.funcList = schmeArea.funcList;
                        paraArea.InitFromAddrList();
                        Buffer.BlockCopy(eb.tag, 0, paraArea.arry, 0, DsptParaArea.Size);
                        err = paraArea.ArryToData();
                        if (!string.IsNullOrEmpty(err))
                        {
                            err = "检查参数时：\n" + err;
                        }
                        else
                        {
                            // Set copies values from the temporary area into the live one. A
                            // non-empty warning2 cancels the import and restores the backup, while
                            // warning1 is only shown and the copy is kept. UpDataToArry then
                            // re-serialises the live fields so that arry matches what was copied.
                            string warning1;
                            string warning2;
                            // warning2 aborts the import, while warning1 is only shown to the
                            // user.
                            dsp.paraArea.Set(paraArea, out warning1, out warning2);
                            if (!string.IsNullOrEmpty(warning2))
                            {
                                err = "复制参数时：\n" + warning2;
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(warning1))
                                {
                                    MessageBox.Show("复制参数时：\n" + warning1, "Tips", MessageBoxButtons.OK);
                                }
                                dsp.paraArea.UpDataToArry();
                            }
                        }
                    }
                }

                if (string.IsNullOrEmpty(err))
                {
                    // 导入时不一定有“CopyData3”这个标签，当字符为0时需要防止出错
                    dsp.paraName[parano] = (dsp.paraArea.name3.Clone() as string);
                    // The form refresh runs only if a form is attached and not disposed, so an
                    // import on a device without an open window still updates the model.
                    if (dsp.form != null && !dsp.form.IsDisposed)
                    {
                        ((FormDSP)dsp.form).ParaUpdata();
                    }
                    return false;
                }

                // 重新将参数复制回 virtual 设备，否则，下次导入时校验不通过
                Buffer.BlockCopy(bcop, 0, dsp.paraArea.arry, 0, DsptParaArea.Size);
                // Re-parsing the restored backup brings the fields back in line with the array;
                // its return value is not checked here.
                dsp.paraArea.ArryToData();

                // Assignment replaces any earlier error text with the cancel notice and the
                // checking error.
                error = "检查到以下错误，导入取消。\n" + err;
            }
            MessageBox.Show(error, "Error", MessageBoxButtons.OK);
            return true;
        }
        /// <summary>
        /// 功能：将导入的环境数据读取到界面上，并更新数据到 virtual 设备
        /// </summary>
        /// <returns></returns>
        public override bool EnvrImport()
        {
            // Unlike ParaImport, this method does not map environments between schemes. The
            // imported bytes are copied straight into envrArea and are accepted or rejected by
            // ArryToData alone. Return values follow ParaImport: false on success, true on cancel
            // or failure.
            ProductDspt dsp = (ProductDspt)pd_dest;

            ImExportBinary eb = new ImExportBinary();
            SOLLATIA.ImExResult rs = eb.ImportEnvr();
            if (rs == ImExResult.Cancel)
            {
                return true;
            }
            else if (rs == ImExResult.Fail)
            {
                error += eb.message;
            }
            else
            {
                int size = DsptEnvrArea.Size;
                ushort crcData = BitConverter.ToUInt16(eb.tag, DsppParaTable.shcrc.addres);

                string err = null;

                // Backup used by the restore at the end when the imported environment fails to
                // parse.
                byte[] bcop = new byte[size];
                dsp.envrArea.UpDataToArry();
                // 当前参数备份
                Buffer.BlockCopy(dsp.envrArea.arry, 0, bcop, 0, size);
                // 不管什么方案之间的环境拷贝，都做直接拷贝处理
                Buffer.BlockCopy(eb.tag, 0, dsp.envrArea.arry, 0, size);

                // Parsing the copied bytes both validates and loads them; a non-empty result
                // triggers the restore below.
                err = dsp.envrArea.ArryToData();

                if (string.IsNullOrEmpty(err))
                {
                    // 导入时不一定有“CopyData3”这个标签，当字符为0时需要防止出错
                    dsp.envrName[envrno] = (dsp.envrArea.name2.Clone() as string);
                    // On success, envrName[envrno] takes the parsed name and the open form
                    // refreshes; the device itself is not written here.
                    if (dsp.form != null && !dsp.form.IsDisposed)
                    {
                        ((FormDSP)dsp.form).ParaUpdata();
                    }
                    return false;
                }
                // This message is replaced two lines below; only the later text is shown.
                error = string.Format("{0}\n{1}", Resource.ErrorCancel, err);
                Buffer.BlockCopy(bcop, 0, dsp.envrArea.arry, 0, size);
                dsp.envrArea.ArryToData();

                error = "检查到以下错误，导入取消。\n" + err;
            }
            // Shown with the default title and button. The Fail path reaches here with the
            // importer message appended to error.
            MessageBox.Show(error);


            return true;
        }

        /// <summary>
        /// Called by PresetOpearAll before the step chain, for exports only; it returns true to
        /// abort. The lock of the loaded preset is taken from memory, while any other preset needs
        /// its lock field read from the device. A locked preset opens a password dialog built from
        /// the lock's pwcrc, and only DialogResult.OK lets the export continue.
        /// </summary>
        public bool ParaLockedDialog()
        {
            if ((opear & ParaOpCode.PaExpt) != 0)
            {
                ProductDspt dsp = pd_dest as ProductDspt;

                Locked locked = null;
                if (parano == dsp.state.preset)
                {
                    locked = dsp.paraArea.locked;
                }
                else
                {
                    // 所有预设的 Lock 标签的地址、长度是一样的，这将读取 (paraArea.locked)。
                    uint addr = (uint)DsppParaTable.look.addres;
                    ushort length = (ushort)DsppParaTable.look.length;
                    // The packet asks only for the look field of preset parano, addressed by the
                    // same table entry that serves every preset.
                    List<Pack> packs = PackDspt.NewPackParaArea(ref dsp, (byte)parano, addr, length, OpCode.Read);
                    // Only the lock field of a non-current preset is read, since all presets share
                    // its address and length.
                    if (Wait(packs))
                        return true;
                    // A device error here aborts the export and names the preset one-based, so
                    // parano 0 is reported as preset 1.
                    if (packs[0].Error != PackError.None)
                    {
                        error += string.Format("预设【{0}】锁定读失败", parano + 1);
                        return true;
                    }
                    // DsppLocked is decoded from the first response order's data at offset 0,
                    // which matches the field-only read above.
                    locked = new DsppLocked();
                    locked.Set(packs[0].respPart.Orders[0].data, 0);
                }
                // Returning true aborts the whole operation when password entry is cancelled.
                if (locked.Key)    // 加锁
                {
                    string msg = (Resource.PasswordProtected + "!\n") + string.Format(Resource.PasswordPresetVerify, (parano + 1));
                    FormPassWordVerify fp = new FormPassWordVerify(msg, locked.pwcrc);
                    DialogResult rt = fp.ShowDialog();
                    if (DialogResult.OK == rt)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }

                return false;
            }
            return false;
        }
        /// <summary>
        /// With the First flag set, refreshes device status and then issues the NewPackAdditi read.
        /// It replaces parano and envrno with the device's current preset and the in-use
        /// environment marker, so later steps in the chain work on what the device is running
        /// rather than on the numbers passed in.
        /// </summary>
        private bool First()
        {
            if ((opear & ParaOpCode.First) != 0)
            {
                ProductDspt dsp = pd_dest as ProductDspt;
                // A fixed 100 ms pause comes before the first status request; nothing is checked
                // after it.
                Thread.Sleep(100);
                List<Pack> pgs = PackDspt.NewPackStatus(ref dsp);
                if (Wait(pgs))
                    return true;
                parano = dsp.state.preset;
                // can_use_envr_num + 1 means the environment currently in use, not a stored slot.
                envrno = dsp.state.can_use_envr_num + 1;

                // Only the Wait result of this second request is checked; its response is not
                // inspected in this method.
                pgs = PackDspt.NewPackAdditi(ref dsp, OpCode.Read);
                if (Wait(pgs))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Makes schmeArea.arry match the device's scheme area. The device's CRC is fetched first,
        /// and a stored copy with the same CRC is used when one exists. The area is read from the
        /// device only while the local CRC still differs. Trace: with a store hit, the first
        /// compare matches and nothing is read; without one, the area is read at i = 0 and i = 1,
        /// and the method gives up at i = 2.
        /// </summary>
        private bool SchmeRead()
        {
            if ((opear & ParaOpCode.ScRead) != 0)
            {
                ProductDspt dsp = (ProductDspt)pd_dest;

                List<Pack> pgs = PackDspt.NewPackSchmeArea(ref dsp, 0, (ushort)DsppSchmeArea.Size, OpCode.RCRC);
                if (Wait(pgs))
                    return true;

                if (pgs[0].Error != PackError.None)
                {
                    error += "方案校验读失败";
                    return true;
                }

                // The CRC comes from the first two bytes of the first response order.
                ushort crc = BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0);	// 设备校验
                

                // 先初始化 schmeArea，因为无初始化数据，导致读方案时无法验证其合法性。
                byte[] sch = FindSchme(crc);
                // A miss leaves the previous contents of schmeArea.arry in place; if those already
                // match the device CRC, no read is needed either.
                if (sch != null)
                    Buffer.BlockCopy(sch, 0, dsp.schmeArea.arry, 0, DsppSchmeArea.Size);

                // Only three compares happen, not ten: a match ends the loop, and from the third
                // mismatch on it fails.
                for (int i = 0; i < 10; i++)
                {
                    // The whole area from offset 0 is checked with a zero initial value, the same
                    // range that the RCRC request covered.
                    ushort crcCalc = CRC.CRC16_1021(0, dsp.schmeArea.arry, 0, DsppSchmeArea.Size);	// 缓存校验
                    if (crcCalc == crc)
                    {
                        break;
                    }
                    else
                    {
                        if (i >= 2)
                        {
                            error += "方案数据读错误";
                            return true;
                        }
                        pgs = PackDspt.NewPackSchmeArea(ref dsp, 0, (ushort)DsppSchmeArea.Size, OpCode.Read);
                        if (Wait(pgs))
                            return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Writes paraArea to device preset parano through the working slot can_use_para_num. The
        /// array is written there until its CRC matches, then a save command copies it into parano,
        /// and a final CRC read confirms the result. A true return means a Wait failed. A write
        /// that still fails verification only appends to error and returns false, so the chain goes
        /// on.
        /// </summary>
        private bool ParaSave()
        {
            ProductDspt dsp = pd_dest as ProductDspt;

            // needpower is not changed anywhere in this method, so each early exit below returns
            // true and stops the chain.
            bool needpower = true;
            if ((opear & ParaOpCode.PaSave) == 0)
                return false;

            dsp.paraArea.UpDataToArry();
            // The CRC of the whole serialised array is the reference for every device CRC compared
            // in this method.
            ushort crcAry = CRC.CRC16_1021(0, dsp.paraArea.arry, 0, DsptParaArea.Size);
            ushort crcCal;

            List<Pack> pgs = PackDspt.NewPackParaArea(ref dsp, (byte)parano, 0, (ushort)DsptParaArea.Size, OpCode.RCRC);
            if (Wait(pgs))
                return needpower;
            // A failed CRC read is replaced by crcAry + 1, which guarantees a mismatch so the
            // write path runs.
            crcCal = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry + 1);
            // An equal CRC means the slot already holds this data, so nothing is written and the
            // method returns false at the end.
            if (crcAry != crcCal)
            {
                // Loop trace: pass 1 compares the working slot, sets wr to 1 and writes; pass 2
                // compares, sets wr to 2 and writes; pass 3 compares and, if the CRC still
                // differs, wr reaches 3 and the loop ends. A match at any compare ends the loop
                // early. A failed Wait on a write exits through the while condition with stop
                // still false.
                int wr = 0;
                bool stop = false;
                do
                {
                    byte oncePara = dsp.state.can_use_para_num;
                    pgs = PackDspt.NewPackParaArea(ref dsp, oncePara, 0, (ushort)DsptParaArea.Size, OpCode.RCRC);    // 读当前预设
                    if (Wait(pgs))
                        return needpower;
                    crcCal = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry + 1);
                    if (crcAry == crcCal)
                    {
                        stop = true;
                        break;
                    }

                    if (++wr >= 3)
                    {
                        stop = true;
                        break;
                    }

                    pgs = PackDspt.NewPackParaArea(ref dsp, oncePara, 0, (ushort)DsptParaArea.Size, OpCode.Writ);    // 备份到当前
                }
                while (!Wait(pgs));

                // stop is set on both exits, so a save is attempted even after three failed
                // writes; the CRC check afterwards reports the outcome.
                if (!stop)
                    return needpower;
                // Mode 0 is passed to the save command. PresetManage uses mode 1 for later presets
                // whose identical data is already verified in the working slot.
                pgs = PackDspt.NewPackSavePara(ref dsp, (byte)parano, 0);
                if (Wait(pgs))
                    return needpower;

                // A fresh CRC read of parano decides the report; only a mismatch adds the
                // one-based failure line to error.
                pgs = PackDspt.NewPackParaArea(ref dsp, (byte)parano, 0, (ushort)DsptParaArea.Size, OpCode.RCRC);
                if (Wait(pgs))
                    return needpower;
                crcCal = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry + 1);
                string e1 = string.Format("预设【{0}】写入{1}\n", parano + 1, crcAry == crcCal ? "成功" : "失败");
                if (crcAry != crcCal)
                    error += e1;
            }
            return false;
        }

        /// <summary>
        /// Follows the same pattern as ParaSave, for envrArea and slot envrno, with
        /// can_use_envr_num as the working slot. Early returns give needpower (true) after a failed
        /// Wait. Otherwise false is returned, and a final CRC mismatch is reported through error.
        /// </summary>
        private bool EnvrSave()
        {
            ProductDspt dsp = pd_dest as ProductDspt;

            ushort size = (ushort)DsptEnvrArea.Size;

            bool needpower = true;
            if ((opear & ParaOpCode.EvSave) == 0)
                return false;

            dsp.envrArea.UpDataToArry();
            ushort crcAry = CRC.CRC16_1021(0, dsp.envrArea.arry, 0, size);
            ushort crcCal;

            // This is the first comparison against envrno's slot; a match ends the method with
            // nothing written.
            List<Pack> pgs = PackDspt.NewPackEnvrArea(ref dsp, (byte)envrno, 0, size, OpCode.RCRC);
            if (Wait(pgs))
                return needpower;
            crcCal = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry + 1);

            string e1;
            if (crcAry == crcCal)
            {
                // opear is compared for equality, so this message appears only when PaSave is the
                // sole flag set.
                if (opear == ParaOpCode.PaSave)
                {
                    e1 = string.Format("用户(环境)【正在使用】\n写入用户(环境)【{0}】写入成功", envrno + 1);
                    MessageBox.Show(e1);	// 出提示框描述操持是否成功。
                }
                return false;
            }

            // Only regular slots below can_use_envr_num are written; any other envrno falls to the
            // error message.
            if (envrno < dsp.state.can_use_envr_num)
            {
                int wr = 0;
                bool stop = false;
                do
                {
                    byte oncePara = dsp.state.can_use_envr_num;
                    pgs = PackDspt.NewPackEnvrArea(ref dsp, oncePara, 0, size, OpCode.RCRC);    // 读当前环境
                    if (Wait(pgs))
                        return needpower;
                    crcCal = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry + 1);
                    if (crcAry == crcCal)
                    {
                        stop = true;
                        break;
                    }


                    if (++wr >= 3)
                    {
                        stop = true;
                        break;
                    }
                    pgs = PackDspt.NewPackEnvrArea(ref dsp, oncePara, 0, size, OpCode.Writ);    // 备份到当前环境
                }
                while (!Wait(pgs));

                if (!stop)
                    return needpower;
                // The mode 0 save copies the working environment into envrno, as for presets.
                pgs = PackDspt.NewPackSaveEnvr(ref dsp, (byte)envrno, 0);   // 将当前环境复制到 envrno 环境
                if (Wait(pgs))
                    return needpower;

                pgs = PackDspt.NewPackEnvrArea(ref dsp, (byte)envrno, 0, size, OpCode.RCRC); // 读 envrno 环境
                if (Wait(pgs))
                    return needpower;
                crcCal = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry + 1);

                // After the save, crcCal holds envrno's CRC, so the check below reports success
                // silently and puts a failure into error. On the two other branches crcCal still
                // holds the mismatched first read, so their message is always added.
                e1 = string.Format("用户(环境)【{0}】写入{1}\n", envrno + 1, crcAry == crcCal ? "成功" : "失败");
            }
            else if (envrno == dsp.state.can_use_envr_num + 1)
            {
                e1 = string.Format("用户(环境)【{0}】写入错误\n", envrno + 1);
            }
            else
            {
                e1 = string.Format("用户(环境)【{0}】写入错误\n", envrno + 1);
            }
            if (crcAry != crcCal)
                error += e1;

            return false;
        }
        /// <summary>
        /// With PaName set, sends one request built from both slot counts, and only its Wait result
        /// is checked. ParaUpData raises the form refresh afterwards only when PaName is the sole
        /// flag.
        /// </summary>
        private bool ParaName()
        {
            if ((opear & ParaOpCode.PaName) != 0)
            {
                ProductDspt dsp = (ProductDspt)pd_dest;
                List<Pack> packs = PackDspt.NewPackParaAreaNameRead(ref dsp, dsp.state.can_use_para_num, dsp.state.can_use_envr_num);
                if (Wait(packs))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Loads preset parano on the device, then re-reads status and takes parano from the
        /// reported preset. Later steps in the chain therefore use the preset the device actually
        /// switched to.
        /// </summary>
        private bool ParaCall()
        {
            ProductDspt dsp = pd_dest as ProductDspt;
            if ((opear & ParaOpCode.PaCall) == 0)
                return false;

            List<Pack> pgs = PackDspt.NewPackCallPreset(ref dsp, (byte)parano);
            if (Wait(pgs))
                return true;
            // A device error on the call stops the chain, with a one-based preset number in the
            // message.
            if (pgs[0].Error != PackError.None)
            {
                error += string.Format("载入预设【{0}】失败!!!", parano + 1);
                return true;
            }

            pgs = PackDspt.NewPackStatus(ref dsp);
            if (Wait(pgs))
                return true;

            parano = dsp.state.preset;

            return false;
        }
        /// <summary>
        /// Loads environment envrno on the device and re-reads status. envrno is then set to the
        /// in-use marker, so EnvrRead, later in the chain, reads the active environment.
        /// </summary>
        private bool EnvrCall()
        {
            ProductDspt dsp = pd_dest as ProductDspt;
            if ((opear & ParaOpCode.EvCall) == 0)
                return false;

            List<Pack> pgs = PackDspt.NewPackCallEnvr(ref dsp, (byte)envrno);
            if (Wait(pgs))
                return true;
            if (pgs[0].Error != PackError.None)
            {
                error += string.Format("载入用户(环境)【{0}】失败!!!", envrno + 1);
                // envrno is reset to the in-use marker (can_use_envr_num + 1) after a call,
                // whether or not it succeeded.
                envrno = dsp.state.can_use_envr_num + 1;
                return true;
            }

            pgs = PackDspt.NewPackStatus(ref dsp);
            if (Wait(pgs))
                return true;

            envrno = dsp.state.can_use_envr_num + 1;
            return false;
        }
        /// <summary>
        /// Makes paraArea.arry hold preset parano. The device CRC is read first, and a stored image
        /// with that CRC is copied in when one is found. Up to two full reads follow while the CRCs
        /// differ, as in SchmeRead. A third mismatch appends a one-based error and returns true.
        /// </summary>
        private bool ParaRead()
        {
            if ((opear & ParaOpCode.PaRead) != 0)
            {
                ProductDspt dsp = (ProductDspt)pd_dest;

                List<Pack> pgs = PackDspt.NewPackParaArea(ref dsp, (byte)parano, 0, (ushort)DsptParaArea.Size, OpCode.RCRC);
                if (Wait(pgs))
                    return true;

                if (pgs[0].Error != PackError.None)
                {
                    error += string.Format("预设【{0}】校验读失败", parano + 1);
                    return true;
                }

                ushort crcRCRC = BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0);   // 校验设备返回

                // 先初始化 paraArea，因为无初始化数据，导致读方案时无法验证其合法性。
                byte[] pcof = FindPara(crcRCRC);
                // The stored copy is only a starting point; the loop below still checks its CRC
                // against the device before accepting it.
                if (pcof != null)
                    Buffer.BlockCopy(pcof, 0, dsp.paraArea.arry, 0, DsptParaArea.Size);

                for (int i = 0; i < 10; i++)
                {
                    ushort crcCalc = CRC.CRC16_1021(0, dsp.paraArea.arry, 0, DsptParaArea.Size); // 缓存校验
                    if (crcCalc == crcRCRC)
                    {
                        break;
                    }
                    else
                    {
                        if (i >= 2)
                        {
                            error += string.Format("预设【{0}】数据读失败", parano + 1);
                            return true;
                        }
                        pgs = PackDspt.NewPackParaArea(ref dsp, (byte)parano, 0, (ushort)DsptParaArea.Size, OpCode.Read);
                        if (Wait(pgs))
                            return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Makes envrArea.arry match the device's environment envrno, using the same
        /// compare-and-reread loop but without a stored seed. A local array that already matches
        /// costs only the CRC request.
        /// </summary>
        private bool EnvrRead()
        {
            if ((opear & ParaOpCode.EvRead) != 0)
            {
                ProductDspt dsp = pd_dest as ProductDspt;

                int size = DsptEnvrArea.Size;

                ushort crcAry, crcCal;

                // nm labels the messages: a stored slot by its one-based number, or the in-use
                // text for the marker value can_use_envr_num + 1 that First and EnvrCall set.
                string nm;
                // Numbers above can_use_envr_num name the active environment instead of a stored
                // slot.
                if (envrno <= dsp.state.can_use_envr_num)
                    nm = (envrno + 1).ToString();
                else
                    nm = "正在使用";

                List<Pack> pgs;
                // A 4-byte header read of the active environment comes before the CRC check of
                // envrno.
                pgs = PackDspt.NewPackEnvrArea(ref dsp, (byte)dsp.state.envrno, 0, 4, OpCode.Read);
                if (Wait(pgs))
                    return true;

                pgs = PackDspt.NewPackEnvrArea(ref dsp, (byte)envrno, 0, (ushort)size, OpCode.RCRC);
                if (Wait(pgs))
                    return true;

                if (pgs[0].Error != PackError.None)
                {
                    error += string.Format("用户(环境)【{0}】校验读失败", nm);
                    return true;
                }

                // Here crcCal holds the device value and crcAry the local one, the reverse of how
                // the save methods use these names.
                crcCal = BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0);      // 设备校验

                for (int i = 0; i < 10; i++)
                {
                    crcAry = CRC.CRC16_1021(0, dsp.envrArea.arry, 0, (ushort)size);    // 缓存校验
                    if (crcAry == crcCal)
                    {
                        break;
                    }
                    else
                    {
                        if (i >= 2)
                        {
                            // Both CRCs are logged to the console before the error is recorded, so
                            // the two values can be compared after a failed read.
                            Console.WriteLine("crcRcrc={0:X4} crcArry={1:X4}", crcCal, crcAry);
                            error += string.Format("用户(环境)【{0}】数据读失败", nm);
                            return true;
                        }
                        pgs = PackDspt.NewPackEnvrArea(ref dsp, (byte)envrno, 0, (ushort)size, OpCode.Read);
                        if (Wait(pgs))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// With PCRead set, checks the device's UI cache slot (can_use_para_num + 1) against the
        /// parameter body of the loaded preset. paraArea.cache starts as a copy of that body. While
        /// the CRC differs, the slot is read again up to two times, and a third mismatch shows a
        /// reload prompt. A true return comes only from a failed Wait or a CRC request error; a
        /// final mismatch returns false with CacheSuc unset.
        /// </summary>
        private bool CacheRead()
        {
            if ((opear & ParaOpCode.PCRead) != 0)
            {
                ProductDspt dsp = (ProductDspt)pd_dest;

                // Slot can_use_para_num + 1 is the UI cache. It is compared without its first 256
                // bytes, which is the header region before the parameter body.
                List<Pack> pgs = PackDspt.NewPackParaArea(ref dsp, (byte)(dsp.state.can_use_para_num + 1), 0, (ushort)(DsptParaArea.Size - 256), OpCode.RCRC);
                if (Wait(pgs))
                    return true;

                if (pgs[0].Error != PackError.None)
                {
                    error += "缓存校验读失败";
                    return true;
                }

                // This is the CRC of the first Size - 256 bytes of the cache slot, logged for
                // tracing.
                ushort crcRCRC = BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0);   // 校验设备返回
                Console.WriteLine(string.Format("Para Cache Rcrc={0:X4}", crcRCRC));

                // The cache mirrors the parameter body from DsppParaTable.para.addres on. The copy
                // uses Size - 256, which assumes that address is 256.
                dsp.paraArea.cache = new byte[DsptParaArea.Size - DsppParaTable.para.addres];
                Buffer.BlockCopy(dsp.paraArea.arry, DsppParaTable.para.addres, dsp.paraArea.cache, 0, DsptParaArea.Size - 256);

                // gainAddr is fixed to false, so the per-gain CRC blocks below never run.
                bool gainAddr = false;
                // Each array has one entry per DsptOutputGainTable value below last: out0 to out3
                // and cali.
                ushort[] crcAddr = new ushort[(int)DsptOutputGainTable.last];  // 5个地址
                ushort[] crcRCRCAddr = new ushort[(int)DsptOutputGainTable.last];  // 5个校验校验
                ushort[] crcLeng = new ushort[(int)DsptOutputGainTable.last];  // 5个长度
                
                if (gainAddr && dsp.paraArea.modePara.OutPutPart != null &&  dsp.paraArea.modePara.OutPutPart[0].gain.Addr != 0)
                {
                    crcAddr[(int)DsptOutputGainTable.out0] = (ushort)(dsp.paraArea.modePara.OutPutPart[0].gain.Addr - 256);
                    crcAddr[(int)DsptOutputGainTable.out1] = (ushort)(dsp.paraArea.modePara.OutPutPart[1].gain.Addr - 256);
                    crcAddr[(int)DsptOutputGainTable.out2] = (ushort)(dsp.paraArea.modePara.OutPutPart[2].gain.Addr - 256);
                    crcAddr[(int)DsptOutputGainTable.out3] = (ushort)(dsp.paraArea.modePara.OutPutPart[3].gain.Addr - 256);
                    crcAddr[(int)DsptOutputGainTable.cali] = (ushort)(dsp.paraArea.modePara.calibration.Addr - 256);

                    crcLeng[(int)DsptOutputGainTable.out0] = (ushort)(crcAddr[(int)DsptOutputGainTable.out1] - crcAddr[(int)DsptOutputGainTable.out0]);
                    crcLeng[(int)DsptOutputGainTable.out1] = (ushort)(crcAddr[(int)DsptOutputGainTable.out2] - crcAddr[(int)DsptOutputGainTable.out1]);
                    crcLeng[(int)DsptOutputGainTable.out2] = (ushort)(crcAddr[(int)DsptOutputGainTable.out3] - crcAddr[(int)DsptOutputGainTable.out2]);
                    crcLeng[(int)DsptOutputGainTable.out3] = (ushort)(crcAddr[(int)DsptOutputGainTable.cali] - crcAddr[(int)DsptOutputGainTable.out3]);
                    crcLeng[(int)DsptOutputGainTable.cali] = (ushort)(dsp.paraArea.modePara.calibration.Length + 1);

                    for (int i = (int)DsptOutputGainTable.out0; i < (int)DsptOutputGainTable.last; i++)
                    {
                        pgs = PackDspt.NewPackParaArea(ref dsp, (byte)(dsp.state.can_use_para_num + 1), (uint)crcAddr[i], (ushort)crcLeng[i], OpCode.RCRC);
                        if (Wait(pgs))
                            return true;

                        if (pgs[0].Error != PackError.None)
                        {
                            error += "缓存校验读失败";
                            return true;
                        }

                        crcRCRCAddr[i] = BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0);   // 校验设备返回

                        Console.WriteLine(string.Format("Para Cache Rcrc.{0:X4}.{1:X4}={2:X4} as {3}", crcAddr[i], crcLeng[i], crcRCRCAddr[i], i));
                    }
                }

                // Trace: a mismatch at i = 0 sets CacheNew and reads the slot, then a match at i =
                // 1 sets CacheSuc, so ParaUpData merges. A match at i = 0 sets only CacheSuc.
                // Mismatches at i = 0, 1 and 2 show the prompt and leave CacheSuc false.
                for (int i = 0; i < 10; i++)
                {
                    ushort crcCalc = CRC.CRC16_1021(0, dsp.paraArea.cache, 0, DsptParaArea.Size - 256); // 缓存校验
                    Console.WriteLine(string.Format("Para Calc   crc={0:X4} at {1}", crcCalc, i));
                    // CacheNew records that the cache differed from the local array before any
                    // re-read; ParaUpData merges the cache only when it is both new and verified.
                    if (i == 0 && crcCalc != crcRCRC)
                        CacheNew = true;

                    if (crcCalc == crcRCRC)
                    {
                        CacheSuc = true;
                        break;
                    }
                    else
                    {
                        // After three failed reads the user is asked to reload the preset; the
                        // loop ends without setting CacheSuc, so the cache is not merged.
                        if (i >= 2)
                        {
                            if (gainAddr && dsp.paraArea.modePara.OutPutPart != null)
                            {
                                crcRCRCAddr[(int)DsptOutputGainTable.out0] = CRC.CRC16_1021(0, dsp.paraArea.cache, crcAddr[(int)DsptOutputGainTable.out0], crcLeng[(int)DsptOutputGainTable.out0]);
                                crcRCRCAddr[(int)DsptOutputGainTable.out1] = CRC.CRC16_1021(0, dsp.paraArea.cache, crcAddr[(int)DsptOutputGainTable.out1], crcLeng[(int)DsptOutputGainTable.out1]);
                                crcRCRCAddr[(int)DsptOutputGainTable.out2] = CRC.CRC16_1021(0, dsp.paraArea.cache, crcAddr[(int)DsptOutputGainTable.out2], crcLeng[(int)DsptOutputGainTable.out2]);
                                crcRCRCAddr[(int)DsptOutputGainTable.out3] = CRC.CRC16_1021(0, dsp.paraArea.cache, crcAddr[(int)DsptOutputGainTable.out3], crcLeng[(int)DsptOutputGainTable.out3]);
                                crcRCRCAddr[(int)DsptOutputGainTable.cali] = CRC.CRC16_1021(0, dsp.paraArea.cache, crcAddr[(int)DsptOutputGainTable.cali], crcLeng[(int)DsptOutputGainTable.cali]);

                                Console.WriteLine(string.Format("Para Cache Ccrc.{0:X4}.{1:X4}={2:X4}", crcAddr[(int)DsptOutputGainTable.out0], crcLeng[(int)DsptOutputGainTable.out0], crcRCRCAddr[(int)DsptOutputGainTable.out0]));
                                Console.WriteLine(string.Format("Para Cache Ccrc.{0:X4}.{1:X4}={2:X4}", crcAddr[(int)DsptOutputGainTable.out1], crcLeng[(int)DsptOutputGainTable.out1], crcRCRCAddr[(int)DsptOutputGainTable.out1]));
                                Console.WriteLine(string.Format("Para Cache Ccrc.{0:X4}.{1:X4}={2:X4}", crcAddr[(int)DsptOutputGainTable.out2], crcLeng[(int)DsptOutputGainTable.out2], crcRCRCAddr[(int)DsptOutputGainTable.out2]));
                                Console.WriteLine(string.Format("Para Cache Ccrc.{0:X4}.{1:X4}={2:X4}", crcAddr[(int)DsptOutputGainTable.out3], crcLeng[(int)DsptOutputGainTable.out3], crcRCRCAddr[(int)DsptOutputGainTable.out3]));
                                Console.WriteLine(string.Format("Para Cache Ccrc.{0:X4}.{1:X4}={2:X4}", crcAddr[(int)DsptOutputGainTable.cali], crcLeng[(int)DsptOutputGainTable.cali], crcRCRCAddr[(int)DsptOutputGainTable.cali]));
                            }
                            MessageBoxEx.Show("缓存数据读失败!\n" + "请重新载入预设");
                            break;
                        }
                        // Each retry re-reads the same Size - 256 range, and the next pass
                        // recomputes the CRC over paraArea.cache.
                        pgs = PackDspt.NewPackParaArea(ref dsp, (byte)(dsp.state.can_use_para_num + 1), 0, (ushort)(DsptParaArea.Size - 256), OpCode.Read);
                        if (Wait(pgs))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Applies what the earlier steps read to the model and the UI. For InitDevice it decodes
        /// the scheme, rebuilds the parameter layout from the scheme's funcList, optionally merges
        /// the device cache, decodes parameters and environment, checks limits and marks the device
        /// as initialised. The call flags re-decode their own area. Any non-empty error returns
        /// true, including text appended by earlier steps; otherwise suc is set and the form
        /// refreshes when anything changed.
        /// </summary>
        private bool ParaUpData()
        {
            ProductDspt dsp = (ProductDspt)pd_dest;

            bool update = false;

            // This is an equality test, so the branch runs only when InitDevice is the whole
            // opcode.
            if (opear == ParaOpCode.InitDevice)
            {
                error += dsp.schmeArea.ArryToData();
                if (!string.IsNullOrEmpty(error))
                    return true;
                // The parameter layout is rebuilt from the scheme just decoded before paraArea is
                // parsed, so the address list follows the device's current scheme.
                dsp.paraArea.funcList = dsp.schmeArea.funcList;
                dsp.paraArea.InitFromAddrList();


                if (CacheSuc && CacheNew)
                {
                    byte[] paracache = new byte[DsptParaArea.Size];
                    Buffer.BlockCopy(dsp.paraArea.arry, 0, paracache, 0, DsptParaArea.Size);
                    // Cache bytes overwrite the parameter body, and then the header CRC is
                    // recomputed over bytes 6..end so that ArryToData accepts the merged array.
                    Buffer.BlockCopy(dsp.paraArea.cache, 0, dsp.paraArea.arry, DsppParaTable.para.addres, DsptParaArea.Size - 256);
                    Array.Copy(BitConverter.GetBytes(CRC.CRC16_1021(0, dsp.paraArea.arry, 6, DsptParaArea.Size - 6)), 0, dsp.paraArea.arry, DsppParaTable.dacrc.addres, DsppParaTable.dacrc.length);
                    error += dsp.paraArea.ArryToData();
                }
                else
                {
                    error += dsp.paraArea.ArryToData();
                }

                // The environment area receives the IntEnvPart of the decoded parameters before it
                // is parsed, so environment decoding depends on the parameter decode that precedes
                // it.
                dsp.envrArea.IntEnvPart = dsp.paraArea.modePara.IntEnvPart;
                error += dsp.envrArea.ArryToData();
                // CheckLimit runs before the error test, so it executes even when decoding
                // reported errors.
                dsp.CheckLimit();

                if (!string.IsNullOrEmpty(error))
                    return true;
                dsp.IsInited = true;
                update = true;
            }

            // Decodes whatever paraArea.arry holds at this point; ParaRead refreshes those bytes
            // only when PaRead is also set in opear.
            if ((opear & ParaOpCode.PaCall) != 0)
            {
                error += dsp.paraArea.ArryToData();
                dsp.CheckLimit();
                if (!string.IsNullOrEmpty(error))
                    return true;
                update = true;
            }

            if ((opear & ParaOpCode.EvCall) != 0)
            {
                error += dsp.envrArea.ArryToData();
                if (!string.IsNullOrEmpty(error))
                    return true;
                update = true;
            }

            // With an exact match, a names-only request triggers the form refresh without decoding
            // anything.
            if (ParaOpCode.PaName == opear)
            {
                update = true;
            }

            // Only when SavePreset is the whole opcode does the in-memory name3 become the name of
            // slot parano, without a clone.
            if (ParaOpCode.SavePreset == opear)
            {
                dsp.paraName[parano] = dsp.paraArea.name3;	// 导入时不一定有“CopyData3”这个标签，当字符为0时需要防止出错
                update = true;
            }

            if (!update)
                return false;

            // suc is set only when one of the branches above marked an update; the false return
            // keeps the chain on its success path.
            suc = true;
            if (dsp.form != null && !dsp.form.IsDisposed)
            {
                ((FormDSP)dsp.form).ParaUpdata();
            }

            return false;
        }

        /// <summary>
        /// With PaExpt set, writes the raw bytes of paraArea.arry to FileName. Check has already
        /// made sure the array holds preset parano, either by refreshing it or by adding PaRead so
        /// that ParaRead runs earlier in the chain.
        /// </summary>
        private bool ParaExport()
        {
            if ((opear & ParaOpCode.PaExpt) == 0)
                return false;
            // FileMode.Create truncates an existing file; the raw area bytes are written with no
            // framing.
            FileStream fileStream = new FileStream(FileName, FileMode.Create);
            BinaryWriter binaryWriter = new BinaryWriter(fileStream);    // default utf-8
            ProductDspt dsp = (ProductDspt)pd_dest;
            binaryWriter.Write(dsp.paraArea.arry);
            binaryWriter.Flush();
            binaryWriter.Close();
            binaryWriter.Dispose();
            fileStream.Close();
            fileStream.Dispose();
            return false;
        }

        /// <summary>
        /// Environment counterpart of ParaExport: writes envrArea.arry to FileName after EnvrRead,
        /// or after the refresh chosen in Check.
        /// </summary>
        private bool EnvrExport()
        {
            if ((opear & ParaOpCode.EvExpt) == 0)
                return false;
            FileStream fileStream = new FileStream(FileName, FileMode.Create);
            BinaryWriter binaryWriter = new BinaryWriter(fileStream);    // default utf-8
            ProductDspt dsp = (ProductDspt)pd_dest;
            binaryWriter.Write(dsp.envrArea.arry);
            binaryWriter.Flush();
            binaryWriter.Close();
            binaryWriter.Dispose();
            fileStream.Close();
            fileStream.Dispose();
            return false;
        }
        /// <summary>
        /// Entry point for one operation: Check, then the two dialogs, then the busy indicator and
        /// the step chain. The steps run in the listed order, so reads come after saves and calls,
        /// exports come after reads, and ParaUpData runs last. end, if set, is invoked on every
        /// path out of this method.
        /// </summary>
        public override void PresetOpearAll()
        {
            ProductDspt dsp = null;
            // moving starts true and is cleared once Check passes; it decides whether BusyHide
            // runs at the bottom.
            bool moving = true;
            if (!Check())
            {
                moving = false;
                dsp = (ProductDspt)pd_dest;
                // A true result from either dialog abandons the operation before BusyShow. The
                // bottom of the method still runs BusyHide, because moving is already false.
                if (!ParaDialog() && !ParaLockedDialog())
                {
                    dsp.BusyShow();
                    // Short-circuit evaluation stops the chain at the first step that returns
                    // true; each step checks its own opcode flag and returns false when not
                    // selected.
                    if (
                        // 每一步返回 true 时中断执行

                        !First() &&                     // 刷新电源状态，确定界面
                                                        // 读 预设 预设号 用户(环境)号

                        !SchmeRead() &&                 // 	1 方案读
                                                        // 读方案区

                        !ParaSave() &&                  // 	2 预设存
                        !EnvrSave() &&                  // 	3 环境存
                        !ParaCall() &&                  // 	5 预设呼
                        !EnvrCall() &&                  // 	6 环境呼
                        !ParaRead() &&                  // 	7 预设读
                        !EnvrRead() &&                  // 	8 环境读
                        !ParaExport() &&                // 	9 预设导出
                        !EnvrExport() &&                // 10 环境导出
                        !CacheRead() &&                 // 11 设备UI缓存读
                        !ParaName() &&                  // 13 参数名称和文件夹读取

                        !ParaUpData()                   // 	参数更新设备
                        )
                    {
                        // When every step returns false, the method returns here, before the error
                        // display below. Text appended to error by steps that still returned
                        // false, such as a failed write verification in ParaSave or EnvrSave, is
                        // shown only if a later step such as ParaUpData turns it into a true
                        // return.
                        dsp.BusyHide();
                        // 向调用者通知结束
                        end?.Invoke();

                        return;
                    }
                }
            }
            // Errors are shown even after a successful chain; dsp is null when Check failed.
            if (!string.IsNullOrEmpty(error))
            {
                // The device name comes from dsp, which is null when Check failed; the
                // null-conditional then gives string.Format a null argument, which formats as an
                // empty prefix.
                error = string.Format("{0}发现以下错误：\n {1}", dsp?.NameDspAmpSn, error);
                Console.WriteLine(error);
                MessageBoxEx.Show((string)error.Clone(), "Error", MessageBoxButtons.OK);
            }
            // moving is false only when Check passed, since BusyShow may have run only then.
            if (!moving)
                dsp.BusyHide();
            end?.Invoke();
        }
        /// <summary>
        /// Bulk transfer between a source model (pd_sour) and the connected device (pd_dest). With
        /// EnWrite, it writes the scheme, the presets and environments selected by WriteParaFlag
        /// and WriteEnvrFlag, and optionally the MCU image; it then verifies everything, recalls or
        /// resets, and can re-initialise. With EnRead_, it reads and verifies all slots into dsp
        /// and saves an XML backup. Progress and completion go to para's delegates, not to error.
        /// </summary>
        public override void PresetManage()
        {
            // 设置语言会影响控件内部显示
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(PublicVar.Language);

            // dsp is the physical target, and ndv is the source model whose arrays are copied into
            // dsp before each write.
            ProductDspt dsp = (ProductDspt)pd_dest;
            ProductDspt ndv = (ProductDspt)pd_sour;

            // Virtual or offline devices end the operation at once, reporting progress and stop to
            // the caller.
            if (dsp.EntityState == EntityState.Virtual)
            {
                para?.delegateProgress?.Invoke(dsp.SID, Resource.Interrupted + "," + Resource.Removed);
                para?.delegateOperStop?.Invoke(dsp.SID);
                return;
            }


            if (dsp.Leave)
            {
                para?.delegateProgress?.Invoke(dsp.SID, Resource.Interrupted + "," + Resource.Offline);
                para?.delegateOperStop?.Invoke(dsp.SID);
                return;
            }

            // crcAry and sncrc are reused later as loop counters in the startup check, and sncrc
            // also holds the scheme CRC in the read branch.
            ushort crcAry, crcRcrc, sncrc;
            string s;

            // reset marks a scheme write, newBuild a verified MCU write, and newPara/newEnvr an
            // overwritten live preset or environment slot. Together they decide the recall, the
            // reset and the rescan at the end.
            bool reset = false;
            bool newBuild = false;
            bool newPara = false;
            bool newEnvr = false;

            string buildUid = "";
            string buildRev = "";
            string buildMsg = "";

            int size;
            List<Pack> pgs = null;

            // The build UID and revision are needed later to decide whether the MCU image already
            // matches.
            pgs = PackDspt.NewPackReadBuild(ref dsp);
            // The Wait result is ignored and the outcome is taken from the first packet's Error; a
            // silent device ends the operation before BusyShow.
            Wait(pgs);
            if (pgs[0].Error == PackError.None)
            {
                buildUid = (dsp.Build.UID.Clone() as string);
                buildRev = (dsp.Build.Cnd.Clone() as string);
                Console.WriteLine("uid:" + buildUid + " cnd:" + buildRev);
            }
            else
            {
                para?.delegateProgress?.Invoke(dsp.SID, Resource.Interrupted + "," + Resource.NotResp);
                para?.delegateOperStop?.Invoke(dsp.SID);
                return;
            }
            // 设备状态
            pgs = PackDspt.NewPackStatus(ref dsp);
            // A fresh status supplies the slot counts, the current preset and the envrno used for
            // clamping and for the newPara/newEnvr checks below.
            Wait(pgs);

            // Counts are clamped to the smaller of the device's usable slots and the source
            // arrays, so indexing ndv.paraAreaArray and ndv.envrAreaArray stays in range.
            int preNums = dsp.state.can_use_para_num < ndv.paraAreaArray.Length ? dsp.state.can_use_para_num : ndv.paraAreaArray.Length;
            // Example: a device reporting 8 usable presets with a 16-entry source array gives
            // preNums 8, so slots 8 and up are not written in this method even if their flag bits
            // are set.
            int evnNums = dsp.state.can_use_envr_num < ndv.envrAreaArray.Length ? dsp.state.can_use_envr_num : ndv.envrAreaArray.Length;

            // parano and envrno record the live preset and environment, while the loops below
            // address slots by their own indices.
            parano = dsp.state.preset;
            envrno = dsp.state.envrno;
            // From here on, each of the three exits of this method calls BusyHide.
            dsp.BusyShow();
            if ((opear & ParaOpCode.EnWrite) != 0)  //	 写 写	下载 下载
            {
                bool flagMcu = false;
                if ((opear & ParaOpCode.ScSave) != 0)
                {
                    s = Resource.SchmeWrite;

                    para?.delegateProgress?.Invoke(dsp.SID, s + "...");
                    // The source scheme overwrites dsp's scheme array before the comparison, so
                    // afterwards dsp holds the source scheme whether or not a write was needed;
                    // the verify step later checks this same array.
                    Buffer.BlockCopy(ndv.schmeArea.arry, 0, dsp.schmeArea.arry, 0, DsppSchmeArea.Size);
                    crcAry = CRC.CRC16_1021(0, dsp.schmeArea.arry, 0, (ushort)DsppSchmeArea.Size);
                    pgs = PackDspt.NewPackSchmeArea(ref dsp, 0, (ushort)DsppSchmeArea.Size, OpCode.RCRC);
                    Wait(pgs);
                    crcRcrc = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry + 1);
                    // The write happens only when the device CRC differs, and only then is reset
                    // set, so an unchanged scheme does not cause a device reset.
                    if (crcAry != crcRcrc)
                    {
                        reset = true;
                        pgs = PackDspt.NewPackSchmeArea(ref dsp, 0, (ushort)DsppSchmeArea.Size, OpCode.Writ);
                        Wait(pgs, dsp.SID, s);
                    }
                }

                for (byte i = 0; i < preNums; i++)
                {
                    // WriteParaFlag is a bit mask with one bit per preset; a 64-bit shift limits
                    // it to 64 presets.
                    if ((WriteParaFlag & (1UL << i)) != 0)
                    {
                        s = string.Format("{0}{1}", Resource.PresetWrite, i + 1);
                        para?.delegateProgress?.Invoke(dsp.SID, s + "...");
                        size = (int)DsptParaArea.Size;
                        // dsp.paraArea.arry serves as the staging buffer for each preset in turn,
                        // and its previous contents are overwritten without a backup.
                        Buffer.BlockCopy(ndv.paraAreaArray[i].arry, 0, dsp.paraArea.arry, 0, size);
                        crcAry = CRC.CRC16_1021(0, dsp.paraArea.arry, 0, (ushort)size);
                        pgs = PackDspt.NewPackParaArea(ref dsp, i, 0, (ushort)size, OpCode.RCRC);
                        Wait(pgs);
                        crcRcrc = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry + 1);
                        // Trace with flags for slots 0, 1 and 2 holding identical data: at i = 0
                        // the working slot is written and verified, slots 1 and 2 are saved from
                        // it with mode 1, and slot 0 with mode 0. At i = 1 and i = 2 the device
                        // CRC already matches, so nothing more is sent.
                        if (crcAry != crcRcrc)
                        {
                            int wr = 0;
                            while (true)
                            {
                                // Slot can_use_para_num serves as the working preset. Data is
                                // written there, its CRC is checked, and then it is saved into the
                                // target slot.
                                byte oncePara = dsp.state.can_use_para_num;
                                pgs = PackDspt.NewPackParaArea(ref dsp, oncePara, 0, (ushort)size, OpCode.RCRC);    // 读当前预设
                                Wait(pgs);
                                crcRcrc = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry + 1);
                                if (crcAry == crcRcrc)
                                {
                                    break;
                                }

                                // After three failed write attempts the loop gives up; the save
                                // below runs only if the CRC finally matched.
                                if (++wr >= 3)
                                {
                                    break;
                                }
                                pgs = PackDspt.NewPackParaArea(ref dsp, oncePara, 0, (ushort)size, OpCode.Writ);    // 备份到当前
                                Wait(pgs, dsp.SID, s);
                            }

                            // After three failed compares the CRCs still differ, so this slot is
                            // not saved; the failure shows up later in the verify pass.
                            if (crcAry == crcRcrc)
                            {
                                // Later flagged presets holding identical data (same CRC) are
                                // saved from the working slot with mode 1, which avoids writing
                                // the same data again.
                                for (int k = i + 1; k < preNums; k++)
                                {
                                    if ((WriteParaFlag & (1UL << k)) != 0)
                                    {
                                        if (ndv.paraAreaArray[k] != null && CRC.CRC16_1021(0, ndv.paraAreaArray[k].arry, 0, size) == crcAry)
                                        {
                                            // If the currently loaded preset was overwritten,
                                            // newPara causes it to be recalled at the end so the
                                            // live state reflects the new data.
                                            if (k == dsp.state.preset) newPara = true;
                                            pgs = PackDspt.NewPackSavePara(ref dsp, (byte)k, 1);     // 快速保存
                                            Wait(pgs);
                                        }
                                    }
                                }
                                // The target slot itself is saved last, with mode 0, after any
                                // identical later slots have been saved with mode 1.
                                if (i == dsp.state.preset) newPara = true;
                                pgs = PackDspt.NewPackSavePara(ref dsp, i, 0);
                                Wait(pgs);
                            }
                        }
                    }
                }
                for (int i = 0; i < evnNums; i++)
                {
                    if ((WriteEnvrFlag & (1UL << i)) != 0)
                    {
                        s = string.Format("{0}{1}", Resource.EnvrWrite, i + 1);
                        para?.delegateProgress?.Invoke(dsp.SID, s + "...");
                        size = (int)DsptEnvrArea.Size;
                        // Environments are staged in dsp.envrArea.arry, the same way presets use
                        // paraArea.arry.
                        Buffer.BlockCopy(ndv.envrAreaArray[i].arry, 0, dsp.envrArea.arry, 0, size);
                        crcAry = CRC.CRC16_1021(0, dsp.envrArea.arry, 0, (ushort)size);
                        pgs = PackDspt.NewPackEnvrArea(ref dsp, (byte)i, 0, (ushort)size, OpCode.RCRC);
                        Wait(pgs);
                        crcRcrc = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry + 1);
                        if (crcAry != crcRcrc)
                        {
                            int wr = 0;
                            while (true)
                            {
                                // As for presets, slot can_use_envr_num is the working environment
                                // and is copied into the target slot.
                                byte oncePara = dsp.state.can_use_envr_num;
                                pgs = PackDspt.NewPackEnvrArea(ref dsp, oncePara, 0, (ushort)size, OpCode.RCRC);    // 读当前环境
                                Wait(pgs);
                                crcRcrc = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry + 1);
                                if (crcAry == crcRcrc)
                                {
                                    break;
                                }

                                if (++wr >= 3)
                                {
                                    break;
                                }
                                pgs = PackDspt.NewPackEnvrArea(ref dsp, oncePara, 0, (ushort)size, OpCode.Writ);    // 备份到当前环境
                                Wait(pgs, dsp.SID, s);
                            }

                            // This is the same shortcut as for presets: identical later
                            // environments are saved from the verified working slot with mode 1.
                            if (crcAry == crcRcrc)
                            {
                                for (int k = i + 1; k < evnNums; k++)
                                {
                                    if ((WriteEnvrFlag & (1UL << k)) != 0)
                                    {
                                        if (ndv.envrAreaArray[k] != null && CRC.CRC16_1021(0, ndv.envrAreaArray[k].arry, 0, size) == crcAry)
                                        {
                                            // Overwriting the active environment sets newEnvr so
                                            // it is recalled after all writes are done.
                                            if (k == dsp.state.envrno) newEnvr = true;
                                            pgs = PackDspt.NewPackSaveEnvr(ref dsp, (byte)k, 1);     // 将当前环境复制到 envrno 环境
                                            Wait(pgs);
                                        }
                                    }
                                }
                                if (i == dsp.state.envrno) newEnvr = true;
                                pgs = PackDspt.NewPackSaveEnvr(ref dsp, (byte)i, 0);     // 将当前环境复制到 envrno 环境
                                Wait(pgs);
                            }
                        }
                    }
                }
                if ((opear & ParaOpCode.FlagMcu) != 0)
                {
                    s = Resource.McuWrite;
                    para?.delegateProgress?.Invoke(dsp.SID, s + "...");

                    // The source MCU image is cloned into dsp, so the CRC comparison and the
                    // writes below use dsp.mcu.
                    dsp.mcu = ndv.mcu.Clone();
                    // A true result means the device already runs this build, so writing and
                    // verifying are skipped.
                    flagMcu = dsp.mcu.SetUID(buildUid, buildRev);     // 已相同，不用写了

                    if (!flagMcu)
                    {
                        // One RCRC request covers the whole MCU area. Its responses carry one
                        // order per block, each with its own address, length and CRC.
                        pgs = PackDspt.NewPackMcuAreaRCRC(ref dsp, 0, dsp.mcu.Size);
                        Wait(pgs);

                        List<Order> builds = new List<Order>();

                        foreach (var s1 in pgs)
                        {
                            builds.AddRange(s1.respPart.Orders);
                        }

                        // pgs is emptied and refilled with write packets for the mismatched blocks
                        // only; if every block matches, the list is still empty at the Wait below.
                        pgs.Clear();
                        foreach (var s1 in builds)
                        {
                            // Each response order carries a device address; subtracting the base
                            // and masking to the low 20 bits turns it into an offset into
                            // arry_mcu, so the local CRC covers the same bytes the device
                            // reported.
                            uint addr = ((s1.opAddr - 0x05200000u) & 0x000FFFFF);
                            ushort nums = s1.nums;
                            // The local CRC covers nums bytes of arry_mcu at the offset derived
                            // from the order's address, the same range the device reported on.
                            crcAry = CRC.CRC16_1021(0, dsp.mcu.arry_mcu, (int)addr, nums);
                            crcRcrc = BitConverter.ToUInt16(s1.data, 0);
                            if (crcAry != crcRcrc)
                            {
                                // Only blocks whose device CRC differs from the local image are
                                // queued for writing, so an image that mostly matches is sent as a
                                // small set of partial writes.
                                pgs.AddRange(PackDspt.NewPackMcuArea(ref dsp, addr, nums, OpCode.Writ));
                            }
                        }
                        Wait(pgs, dsp.SID, s);
                    }
                }
                // Verification starts only after every write and compares device CRCs with the
                // source data: the scheme through dsp's copy, and presets and environments
                // directly from ndv's arrays.
                if ((opear & ParaOpCode.ScSave) != 0)
                {
                    s = Resource.SchmeVerify;

                    para?.delegateProgress?.Invoke(dsp.SID, s + "...");
                    crcAry = CRC.CRC16_1021(0, dsp.schmeArea.arry, 0, (ushort)DsppSchmeArea.Size);
                    pgs = PackDspt.NewPackSchmeArea(ref dsp, 0, (ushort)DsppSchmeArea.Size, OpCode.RCRC);
                    Wait(pgs);
                    crcRcrc = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry + 1);
                    // buildMsg keeps only the first verification failure; later failures do not
                    // replace it.
                    if (crcAry != crcRcrc && string.IsNullOrEmpty(buildMsg))
                        buildMsg = s + " " + Resource.Error;
                }
                // Only flagged presets below preNums are verified, and one mismatch is enough to
                // replace the final success message.
                for (byte i = 0; i < preNums; i++)
                {
                    if ((WriteParaFlag & (1UL << i)) != 0)
                    {
                        s = string.Format("{0}{1}", Resource.PresetVerify, i + 1);
                        para?.delegateProgress?.Invoke(dsp.SID, s + "...");
                        crcAry = CRC.CRC16_1021(0, ndv.paraAreaArray[i].arry, 0, (ushort)DsptParaArea.Size);
                        pgs = PackDspt.NewPackParaArea(ref dsp, i, 0, (ushort)DsptParaArea.Size, OpCode.RCRC);
                        Wait(pgs);
                        crcRcrc = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry + 1);
                        if (crcAry != crcRcrc && string.IsNullOrEmpty(buildMsg))
                            buildMsg = s + " " + Resource.Error;
                    }
                }
                for (int i = 0; i < evnNums; i++)
                {
                    if ((WriteEnvrFlag & (1UL << i)) != 0)
                    {
                        s = string.Format("{0}{1}...", Resource.EnvrVerify, i + 1);
                        para?.delegateProgress?.Invoke(dsp.SID, s + "...");
                        crcAry = CRC.CRC16_1021(0, ndv.envrAreaArray[i].arry, 0, (ushort)DsptEnvrArea.Size);
                        pgs = PackDspt.NewPackEnvrArea(ref dsp, (byte)i, 0, (ushort)DsptEnvrArea.Size, OpCode.RCRC);
                        Wait(pgs);
                        crcRcrc = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry + 1);
                        if (crcAry != crcRcrc && string.IsNullOrEmpty(buildMsg))
                            buildMsg = s + Resource.Error;
                    }
                }
                if ((opear & ParaOpCode.FlagMcu) != 0 && !flagMcu)    // 写自动休眠状态校验。
                {
                    // Verification assumes success, and any mismatched block clears newBuild. A
                    // true flagMcu, meaning the build already matches, skips this block entirely,
                    // so an unchanged image causes no reset.
                    newBuild = true;
                    s = Resource.McuVerify;
                    para?.delegateProgress?.Invoke(dsp.SID, s + "...");   // 校验。
                    // A second whole-area RCRC request reports per-block CRCs after the writes.
                    pgs = PackDspt.NewPackMcuAreaRCRC(ref dsp, 0, dsp.mcu.Size);
                    Wait(pgs);

                    List<Order> builds = new List<Order>();

                    foreach (var s1 in pgs)
                    {
                        builds.AddRange(s1.respPart.Orders);
                    }
                    // newBuild starts true and any block whose CRC still differs clears it; a
                    // device reset is requested only when every block verified.
                    for (int i = 0; i < builds.Count; i++)
                    {
                        uint addr = (builds[i].opAddr - 0x05200000u) & 0x000FFFFF;
                        ushort nums = builds[i].nums;
                        crcAry = CRC.CRC16_1021(0, dsp.mcu.arry_mcu, (int)addr, nums);
                        crcRcrc = BitConverter.ToUInt16(builds[i].data, 0);
                        if (crcAry != crcRcrc)
                        {
                            newBuild = false;
                        }
                    }
                    // The image is dropped once verification is finished; nothing after this point
                    // reads dsp.mcu.
                    dsp.mcu = null;

                    if (!newBuild && string.IsNullOrEmpty(buildMsg))
                        buildMsg = s + Resource.Error;
                }

                // The active environment is recalled after all writes so the device runs the new
                // data.
                if (newEnvr)  // 如果原地载入环境。
                {
                    // The recall uses dsp.state.envrno, the same number the newEnvr checks
                    // compared against.
                    s = string.Format("{0}{1}...", Resource.LoadEnvr, dsp.state.envrno + 1);
                    para?.delegateProgress?.Invoke(dsp.SID, s);
                    pgs = PackDspt.NewPackCallEnvr(ref dsp, dsp.state.envrno);
                    Wait(pgs);
                }
                // startup decides the rescan and the full re-initialisation below. It is set only
                // on the reset or preset-recall paths, and it is true only if the device was
                // already initialised.
                bool startup = false;
                // A bitwise OR is used, so both flags are evaluated; a changed scheme (reset) or a
                // verified MCU image (newBuild) each trigger a device reset.
                if (newBuild | reset)
                {
                    startup = dsp.IsInited;
                    // NewPackReset is called without a Wait on its result; the countdown loop
                    // below polls status instead.
                    PackDspt.NewPackReset(ref dsp);

                    // The countdown is 10 seconds after a scheme change and 22 after an MCU write.
                    // Status polling starts only once three seconds have passed, e.g. with m = 10
                    // the loop sleeps at tt 9, 8 and 7 and polls from tt 6 onward.
                    int m = 10;
                    if (newBuild) m = 22;

                    // Trace for m = 22: tt runs 21, 20, ... 1. At 21 and 20 the loop only sleeps;
                    // from 19 on it sends a status request each second and stops at the first
                    // error-free reply, so at most 21 seconds pass. For m = 10, polling starts at
                    // tt 7.
                    int tt = m;
                    while (--tt > 0)
                    {
                        para?.delegateProgress?.Invoke(dsp.SID, string.Format("{0} {1} {2}S", Resource.Reset, Resource.Device, tt));

                        if (tt > m - 3)
                            Thread.Sleep(1000);
                        else
                        {
                            // The status request is made and one second is slept before the first
                            // packet's Error is checked.
                            pgs = PackDspt.NewPackStatus(ref dsp);
                            Thread.Sleep(1000);
                            if (pgs[0].Error == PackError.None)
                                break;
                        }
                    }
                }
                else if (newPara)  // 如果原地载入预设。
                {
                    // A preset recall happens only without a reset, since a reset reloads the
                    // preset anyway.
                    startup = dsp.IsInited;
                    // Without a reset, an overwritten loaded preset is recalled by number so the
                    // device uses the new data.
                    s = string.Format("{0}{1}...", Resource.LoadPreset, dsp.state.preset + 1);
                    para?.delegateProgress?.Invoke(dsp.SID, s);
                    pgs = PackDspt.NewPackCallPreset(ref dsp, dsp.state.preset);
                    Wait(pgs);
                }

                // The rescan runs only when startup is true; a device that was not initialised
                // before the write is not rescanned here.
                if (startup)
                {
                    para?.delegateProgress?.Invoke(dsp.SID, Resource.Scan + " " + Resource.Device + "...");    // 重启后扫描设备

                    // The device counts as back after three consecutive status replies without
                    // error; any failed reply sets the run counter to zero. At most 10 polls are
                    // made, one second apart.
                    for (sncrc = 0, crcAry = 0; sncrc < 10 && crcAry < 3; sncrc++, crcAry++)
                    {
                        // Counter trace: three successes take crcAry to 1, 2 and 3, and the loop
                        // ends after three polls. A failure sets crcAry to 0, but the loop
                        // increment then makes it 1, so two more successes reach 3. After 10 polls
                        // the loop ends regardless.
                        pgs = PackDspt.NewPackStatus(ref dsp);
                        Thread.Sleep(1000);
                        if (pgs[0].Error != PackError.None)
                            crcAry = 0;
                    }

                    // A full InitDevice reload runs only when the device came back, and only if it
                    // had been initialised before the write.
                    if (crcAry >= 3)
                    {
                        // Init reconfigures this same object for InitDevice, and PresetOpearAll
                        // runs the full chain synchronously. opear, parano and envrno are
                        // replaced, and the end callback fires before the progress message below.
                        Init(dsp, 0, ParaOpCode.InitDevice, null, null);
                        PresetOpearAll();
                    }
                }


                para?.delegateProgress?.Invoke(dsp.SID, string.IsNullOrEmpty(buildMsg) ? Resource.WriteSuccess : buildMsg);
                para?.delegateOperStop?.Invoke(dsp.SID);
                dsp.BusyHide();
                return;
            }
            else if ((opear & ParaOpCode.EnRead_) != 0)		//	 读 读	上传 上传
            {
                // isReadWrite stays true for the whole read and is cleared only on this branch's
                // normal exit.
                dsp.isReadWrite = true;
                // -1 appears to reset the arrays before reading; the code for these methods is not
                // shown here.
                dsp.ParaArraySet(-1);
                dsp.EnvrArraySet(-1);

                s = Resource.SchmeRead;

                para?.delegateProgress?.Invoke(dsp.SID, s + "...");
                // The local scheme array is compared first, so a scheme already in memory that
                // matches the device is not read again.
                crcAry = CRC.CRC16_1021(0, dsp.schmeArea.arry, 0, (ushort)DsppSchmeArea.Size);
                pgs = PackDspt.NewPackSchmeArea(ref dsp, 0, (ushort)DsppSchmeArea.Size, OpCode.RCRC);
                Wait(pgs);
                // On a failed CRC read, crcAry ^ 1 produces a value that differs from crcAry for
                // any input, which forces a full read.
                crcRcrc = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry ^ 1);
                if (crcAry != crcRcrc)
                {
                    pgs = PackDspt.NewPackSchmeArea(ref dsp, 0, (ushort)DsppSchmeArea.Size, OpCode.Read);
                    Wait(pgs, dsp.SID, s);
                }

                // The scheme CRC over bytes 6..end is what every preset header stores at offset 6;
                // a preset whose stored value differs belongs to another scheme and is marked
                // invalid.
                sncrc = CRC.CRC16_1021(0, dsp.schmeArea.arry, 6, DsppSchmeArea.Size - 6);
                for (byte i = 0; i < preNums; i++)
                {
                    s = string.Format("{0}{1}", Resource.SchmeRead, i + 1);

                    para?.delegateProgress?.Invoke(dsp.SID, s + "...");
                    // Only the first 256 bytes are read first, enough to check the start marker
                    // and scheme CRC before paying for a full read.
                    pgs = PackDspt.NewPackParaArea(ref dsp, i, 0, 256, OpCode.Read);
                    // This header read returns the preset's first 256 bytes in the response, and
                    // the check below uses the response data directly, not paraAreaArray.
                    Wait(pgs);
                    if (pgs[0].Error != PackError.None)
                    {
                        // Zeroing the four start-marker bytes makes the verify pass below report
                        // the slot as bad, and it skips name extraction for it.
                        dsp.paraAreaArray[i].arry[0] = 0;
                        dsp.paraAreaArray[i].arry[1] = 0;
                        dsp.paraAreaArray[i].arry[2] = 0;
                        dsp.paraAreaArray[i].arry[3] = 0;
                    }
                    else
                    {
                        byte[] data = pgs[0].respPart.Orders[0].data;
                        // A slot passes only if its first four bytes equal DsptParaArea.StartBlock
                        // and bytes 6 and 7 equal sncrc. Otherwise it is treated as empty or as
                        // belonging to another scheme, and its marker is zeroed.
                        if (DsptParaArea.StartBlock != BitConverter.ToUInt32(data, 0) || sncrc != BitConverter.ToUInt16(data, 6))
                        {
                            dsp.paraAreaArray[i].arry[0] = 0;
                            dsp.paraAreaArray[i].arry[1] = 0;
                            dsp.paraAreaArray[i].arry[2] = 0;
                            dsp.paraAreaArray[i].arry[3] = 0;
                        }
                        else
                        {
                            // For a valid header, the local slot's full CRC is compared with the
                            // device's, and the full read is skipped when they already match.
                            crcAry = CRC.CRC16_1021(0, dsp.paraAreaArray[i].arry, 0, (ushort)DsptParaArea.Size);
                            pgs = PackDspt.NewPackParaArea(ref dsp, i, 0, (ushort)DsptParaArea.Size, OpCode.RCRC);
                            Wait(pgs);
                            crcRcrc = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry ^ 1);
                            if (crcAry != crcRcrc)
                            {
                                pgs = PackDspt.NewPackParaArea(ref dsp, i, 0, (ushort)DsptParaArea.Size, OpCode.Read);
                                Wait(pgs, dsp.SID, s);
                            }
                        }
                    }
                }
                for (byte i = 0; i < evnNums; i++)
                {
                    s = string.Format("{0}{1}", Resource.EnvrRead, i + 1);

                    para?.delegateProgress?.Invoke(dsp.SID, s + "...");
                    // Environments get the same 256-byte header probe, but only their 16-bit start
                    // marker is checked; environments have no scheme check.
                    pgs = PackDspt.NewPackEnvrArea(ref dsp, i, 0, 256, OpCode.Read);
                    Wait(pgs);
                    if (pgs[0].Error != PackError.None)
                    {
                        dsp.envrAreaArray[i].arry[0] = 0;
                        dsp.envrAreaArray[i].arry[1] = 0;
                        dsp.envrAreaArray[i].arry[2] = 0;
                        dsp.envrAreaArray[i].arry[3] = 0;
                    }
                    else
                    {
                        byte[] data = pgs[0].respPart.Orders[0].data;
                        // Environment headers use a 16-bit start marker at offset 0 and a CRC at
                        // offset 2, unlike the 32-bit marker and CRC at offset 4 used by presets.
                        if (DsptEnvrArea.StartBlock != BitConverter.ToUInt16(data, 0))
                        {
                            dsp.envrAreaArray[i].arry[0] = 0;
                            dsp.envrAreaArray[i].arry[1] = 0;
                            dsp.envrAreaArray[i].arry[2] = 0;
                            dsp.envrAreaArray[i].arry[3] = 0;
                        }
                        else
                        {
                            // The full CRC compare and conditional read work as for presets.
                            crcAry = CRC.CRC16_1021(0, dsp.envrAreaArray[i].arry, 0, (ushort)DsptEnvrArea.Size);
                            pgs = PackDspt.NewPackEnvrArea(ref dsp, i, 0, (ushort)DsptEnvrArea.Size, OpCode.RCRC);
                            Wait(pgs);
                            crcRcrc = pgs[0].Error == PackError.None ? BitConverter.ToUInt16(pgs[0].respPart.Orders[0].data, 0) : (ushort)(crcAry ^ 1);
                            if (crcAry != crcRcrc)
                            {
                                pgs = PackDspt.NewPackEnvrArea(ref dsp, i, 0, (ushort)DsptEnvrArea.Size, OpCode.Read);
                                Wait(pgs, dsp.SID, s);
                            }
                        }
                    }
                }

                para?.delegateProgress?.Invoke(dsp.SID, Resource.SchmeVerify + "...");
                crcAry = CRC.CRC16_1021(0, dsp.schmeArea.arry, 6, (ushort)(DsppSchmeArea.Size - 6));
                // The stored scheme CRC sits at offset 4 and the start marker at offset 0.
                crcRcrc = BitConverter.ToUInt16(dsp.schmeArea.arry, 4);
                // The scheme must start with DsppSchmeArea.StartBlock, and its stored CRC must
                // match bytes 6 onwards. The decoding message is appended to the progress text
                // only when both hold.
                uint blocks = BitConverter.ToUInt32(dsp.schmeArea.arry, 0);
                if (DsppSchmeArea.StartBlock != blocks)
                    s = Resource.Schme + " 起始标识错误";
                else if (crcAry != crcRcrc)
                    s = Resource.Schme + " CRC校验错误";
                else
                    s = Resource.Schme + " 读出校验正确" + dsp.schmeArea.ArryToData();
                // A scheme fault becomes the final message if none was set earlier.
                if ((DsppSchmeArea.StartBlock != blocks || crcAry != crcRcrc) && string.IsNullOrEmpty(buildMsg))
                    buildMsg = s;

                for (byte i = 0; i < preNums; i++)
                {
                    s = string.Format("{0}{1}", Resource.PresetVerify, i + 1);

                    para?.delegateProgress?.Invoke(dsp.SID, s + "...");
                    // Verification uses the stored header of each local slot: the CRC of bytes 6
                    // to the end is checked against the value at offset 4, with the start marker
                    // at offset 0.
                    crcAry = CRC.CRC16_1021(0, dsp.paraAreaArray[i].arry, 6, (ushort)(DsptParaArea.Size - 6));
                    crcRcrc = BitConverter.ToUInt16(dsp.paraAreaArray[i].arry, 4);
                    blocks = BitConverter.ToUInt32(dsp.paraAreaArray[i].arry, 0);
                    if (DsptParaArea.StartBlock != blocks)
                        s += " 起始标识错误";
                    else if (crcAry != crcRcrc)
                        s += " CRC校验错误";
                    else
                    {
                        ushort addr = (ushort)DsppParaTable.name3.addres;
                        ushort leng = (ushort)DsppParaTable.name3.length;
                        byte[] name3 = new byte[leng];
                        Buffer.BlockCopy(dsp.paraAreaArray[i].arry, addr, name3, 0, leng);
                        // Names are stored as fixed-length UTF-8 fields padded with NULs, which
                        // are stripped.
                        dsp.paraName[i] = System.Text.Encoding.UTF8.GetString(name3).Replace("\0", "");
                        s += " 读出校验正确";
                    }
                    // Only CRC errors in slots with a valid marker set buildMsg. Slots whose
                    // marker was zeroed by the header probe appear in their progress text but do
                    // not turn the final message into an error.
                    if (DsptParaArea.StartBlock == blocks && crcAry != crcRcrc && string.IsNullOrEmpty(buildMsg))
                        buildMsg = s;
                }

                for (byte i = 0; i < evnNums; i++)
                {
                    s = string.Format("{0}{1}", Resource.EnvrVerify, i + 1);

                    para?.delegateProgress?.Invoke(dsp.SID, s + "...");
                    // The environment CRC covers bytes from offset 4, after the marker and stored
                    // CRC; presets and the scheme start at offset 6.
                    crcAry = CRC.CRC16_1021(0xffff, dsp.envrAreaArray[i].arry, 4, (ushort)(DsptEnvrArea.Size - 4));
                    crcRcrc = BitConverter.ToUInt16(dsp.envrAreaArray[i].arry, 2);
                    // Environment verification mirrors presets with a 16-bit marker, and names are
                    // decoded from name2 only when both checks pass.
                    ushort blocks2 = BitConverter.ToUInt16(dsp.envrAreaArray[i].arry, 0);
                    if (DsptEnvrArea.StartBlock != blocks2)
                        s += " 起始标识错误";
                    else if (crcAry != crcRcrc)
                        s += "  CRC校验错误";
                    else
                    {
                        ushort addr = (ushort)DsptEnvrTable.name2.addres;
                        ushort leng = (ushort)DsptEnvrTable.name2.length;
                        byte[] name2 = new byte[leng];
                        Buffer.BlockCopy(dsp.envrAreaArray[i].arry, addr, name2, 0, leng);
                        dsp.envrName[i] = System.Text.Encoding.UTF8.GetString(name2).Replace("\0", "");
                        s += " 读出校验正确";
                    }
                    // As for presets, a zeroed or foreign marker does not make the final message
                    // an error; only a CRC fault does.
                    if (DsptEnvrArea.StartBlock == blocks2 && crcAry != crcRcrc && string.IsNullOrEmpty(buildMsg))
                        buildMsg = s;
                }

                para?.delegateProgress?.Invoke(dsp.SID, Resource.FileSave + "...");
                // The backup is written only if the caller's folder exists; a null para gives a
                // null path, so Exists is false.
                if (Directory.Exists(para?.Folder))     // 如果读上传保存的路径存在，导出。
                {
                    // Each field is zero-padded to a fixed width, so a time of 09:05:03.042
                    // becomes the part 090503_042.
                    DateTime dt = DateTime.Now;
                    // The timestamp goes down to milliseconds, so repeated backups of the same
                    // device get distinct file names.
                    string dtstr = string.Format("{0:D4}{1:D2}{2:D2}_{3:D2}{4:D2}{5:D2}_{6:D3}", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
                    // The name parts are joined with spaces after the folder. Collapsing double
                    // backslashes means a folder ending in a backslash does not produce two
                    // separators, e.g. C:\out\ plus \ becomes C:\out\.
                    string filename = string.Format("{0}\\{1} {2} {3} {4} {5}.xml", para?.Folder, dsp.DspMode, dsp.AmpMode, dsp.sn, dsp.Alias, dtstr).Replace(@"\\", @"\");

                    // The XML export reads from dsp, which at this point holds the slots, names
                    // and scheme just read and verified.
                    ImExportXml ixml = new ImExportXml();
                    ixml.Export(dsp, filename);
                }
                // The preset array is released after the XML export; any later access needs
                // ParaArraySet to repopulate it.
                dsp.paraAreaArray = null;   //	内存不够用
                // isReadWrite is cleared after the export. The final progress message is
                // ReadSuccess unless a verification fault set buildMsg.
                dsp.isReadWrite = false;
                para?.delegateProgress?.Invoke(dsp.SID, string.IsNullOrEmpty(buildMsg) ? Resource.ReadSuccess : buildMsg);
                para?.delegateOperStop?.Invoke(dsp.SID);
                dsp.BusyHide();
                return;
            }

            // Reached when neither EnWrite nor EnRead_ is set: the caller is told nothing was
            // done, and the busy indicator shown above is hidden.
            para?.delegateProgress?.Invoke(dsp.SID, Resource.NoAction);
            para?.delegateOperStop?.Invoke(dsp.SID);
            dsp.BusyHide();
            Thread.Sleep(10);
        }
        private void ReadCache()
        {

        }

    }
}
