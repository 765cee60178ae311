/*
 * Runs preset operations for a ProductDspd device: importing, exporting, saving, recalling and
 * reading one preset slot, reading the parameter cache, and bulk writing or reading all four
 * slots. PresetOpearAll drives a single operation by calling each step in a fixed order: Check,
 * ParaDialog, ParaLockedDialog, First, ParaSave, ParaCall, ParaRead, ParaExport, CacheRead,
 * ParaName, then ParaUpData. Every step checks its own bit in opear, returns true to stop the
 * chain and false to continue, and adds any failure text to error. PresetManage is the bulk path;
 * it reports progress through the para delegates. Both paths exchange Pack lists with the device
 * through Wait and compare CRC16_1021 checksums so that matching data is not transferred again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using SOLLATIA;
using WindowsFormsDSP.SQLite.Dspd;

namespace WindowsFormsDSP.Communication
{
	/// <summary>
    /// 预设操作类
    /// </summary>
    public class PresetOpearDspd : PresetOpearBase
    {
        /// <summary>
        /// Set by CacheRead once the local copy of the cache region matches the device cache CRC.
        /// ParaUpData copies the cache into the parameter array only when both this flag and
        /// CacheNew are true.
        /// </summary>
        private bool CacheSuc = false;
        /// <summary>
        /// Set by CacheRead when the device cache CRC differed from the parameter region already
        /// held in pd.paraArea.arry, which means the device holds newer cache data.
        /// </summary>
        private bool CacheNew = false;
        /// <summary>
        /// False when no stored preset record matches the program CRC (key "CRCB"). ParaUpData then
        /// warns that the preset does not suit the device, except during an import.
        /// </summary>
        private bool haveProgram = true;

        /// <summary>
        /// Returns true, which aborts the operation, when the target is not a ProductDspd or parano
        /// is outside 0–3. It also adjusts opear: an export of a slot that is not loaded adds
        /// PaRead, and a virtual device has every flag that needs the device cleared.
        /// </summary>
        private bool Check()
        {
            if (pd_dest == null || !(pd_dest is ProductDspd) || parano < 0 || parano > 3)
            {
                error = "参数错误";
                return true;
            }
            ProductDspd pd = (ProductDspd)pd_dest;
            //弹出参数区保存EEPROM
            if ((opear & ParaOpCode.PaExpt) != 0)
            {
                // When exporting a virtual device or the preset currently loaded, the UI values
                // are packed into the byte array, and ParaExport later writes that array to the
                // file.
                if (pd.EntityState == EntityState.Virtual)
                {
                    pd.paraArea.UpDataToArry();
                }
                else if (pd.state.preset == parano)//保存预设由UI区到EEPROM
                {
                    pd.paraArea.UpDataToArry();
                }
                else //保存其它预设，先从EEPROM载入UI区
                {
                    // The export needs another slot's bytes, so ParaRead is forced to fetch them
                    // first. For a virtual device this bit is set only after the early branch
                    // above, and the block below then clears it again.
                    opear |= ParaOpCode.PaRead;
                }
            }
            // A virtual device has no hardware to talk to. Only local steps such as export and the
            // UI update are left enabled.
            if (pd.EntityState == EntityState.Virtual)
            {
                opear &= ~ParaOpCode.ImptPreset;
                opear &= ~ParaOpCode.PaCall;
                opear &= ~ParaOpCode.PaName;
                opear &= ~ParaOpCode.PaRead;
                opear &= ~ParaOpCode.PCRead;
                opear &= ~ParaOpCode.PaSave;
                opear &= ~ParaOpCode.SavePreset;
            }
            return false;
        }
        /// <summary>
        /// 导入
        /// </summary>
        /// <returns></returns>
        public override bool ParaImport()
        {
            // Returns true when the user cancels, the file fails to load, validation fails or the
            // user declines the mismatch prompt. It returns false only after the imported bytes
            // have been applied to pd and the form refreshed.
            string msg = null;
            ProductDspd pd = (ProductDspd)pd_dest;
            msg = null;
            ImExportBinary im = new ImExportBinary();
            ImExResult result = im.ImportPreset();
            switch (result)
            {
                case ImExResult.Cancel:
                    return true;
                case ImExResult.Error:
                    msg = im.message.Clone() as string;
                    MessageBox.Show(msg);
                    return true;
                case ImExResult.Success:
                    // The bytes are first unpacked into a temporary area so that they can be
                    // validated without overwriting the device's current parameters. A non-empty
                    // string from ArryToData lists the problems found.
                    DspdParaArea area = new DspdParaArea();
                    Buffer.BlockCopy((byte[])im.tag, 0, area.arry, 0, DspdParaArea.Size);
                    msg = area.ArryToData();
                    if (!string.IsNullOrEmpty(msg))
                    {
                        error = error + "检查到以下错误，导入取消。\n" + msg;
                        MessageBox.Show(error, "Error", MessageBoxButtons.OK);
                        return true;
                    }
                    // Looks up the imported program CRC in the preset store as a four-digit
                    // uppercase hex key; a CRC of 0x1A2B, for example, is looked up as "1A2B". A
                    // hit marks the program as known.
                    if (PresetFilesDspd.GetPresetData("CRCB", area.crcProg.ToString("X04")) != null)
                    {
                        haveProgram = true;
                    }
                    else
                    {
                        haveProgram = false;
                        StringBuilder sb = new StringBuilder();
                        sb.Append(Resource.Device + ":" + pd.DspMode + " " + (string.IsNullOrEmpty(pd.Alias) ? pd.AmpMode : pd.Alias) + " " + pd.Sn + " \n");
                        sb.Append(Resource.PresetNotSuitable + "\n");
                        sb.Append(Resource.PresetCase + "\n");
                        sb.Append(Resource.SoureImport + "\n");
                        // Any answer other than OK cancels the import, and pd is left unchanged.
                        if (MessageBoxEx.Show(sb.ToString(), Resource.Tips, MessageBoxButtons.OKCancel) != DialogResult.OK)
                        {
                            return true;
                        }
                    }
                    // The bytes pass validation, so they are copied into the live parameter area
                    // and unpacked again. Name and limits are then taken from that area.
                    Buffer.BlockCopy((byte[])im.tag, 0, pd.paraArea.arry, 0, DspdParaArea.Size);
                    pd.paraArea.ArryToData();

                    // The preset name stored in the name3 field becomes the display name of the
                    // target slot.
                    pd.paraName[parano] = pd.paraArea.name3.Clone() as string;
                    pd.CheckLimit();
                    if (pd.form != null && !pd.form.IsDisposed)
                    {
                        ((FormDSP)pd.form).ParaUpdata();
                    }
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 保存锁定处理
        /// </summary>
        /// <returns></returns>
        public bool ParaLockedDialog()
        {
            // Applies only to exports. Returns true to stop when the lock data cannot be read or
            // the password dialog is not confirmed, and false when the slot is unlocked or the
            // password is accepted.
            if ((opear & ParaOpCode.PaExpt) != 0)
            {
                ProductDspd pd = (ProductDspd)pd_dest;
                Locked lockb = null;
                DialogResult result;         
                // For the loaded preset, the lock block is already in memory. Any other slot has
                // its lock region read from the device storage area.
                if (parano == pd.state.preset)
                {
                    lockb = pd.paraArea.locked;
                }
                else
                {
                    #region

                    uint addr = (uint)DspdStorageTable.look.addres;
                    ushort size = (ushort)DspdStorageTable.look.length;

                    List<Pack> listp = PackDspd.NewPackStorageArea(ref pd, parano,
                                                                   addr,
                                                                   size,
                                                                   OpCode.Read);
                    if (Wait(listp))
                    {
                        return true;
                    }
                    // Only the first pack's error code is checked. A failure stops the operation
                    // and names the slot as a 1-based number.
                    if ((int)listp[0].Error != 0)
                    {
                        error += string.Format("预设【{0}】锁定读失败", parano + 1);
                        return true;
                    }
                    lockb = new DspdLocked();
                    lockb.Set(listp[0].respPart.Orders[0].data, 0);
                    #endregion
                }
                // Key false means the slot has no password, so the export continues without
                // asking.
                if (!lockb.Key)
                {
                    return false;
                }
                // Sets the UI culture so that the resource strings in the password dialog follow
                // the configured language.
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(PublicVar.Language);
                // The dialog is given the stored password CRC (pwcrc) to check the entered
                // password against.
                FormPassWordVerify form1 = new FormPassWordVerify(Resource.PasswordProtected + "!\n"
                    + string.Format(Resource.PasswordPresetVerify, parano + 1), lockb.pwcrc);
                result = form1.ShowDialog();
                if (DialogResult.OK == result)
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 如果载入预设失败，则载入UI亮起的预设
        /// </summary>
        /// <returns></returns>
        private bool First()
        {
            // Runs only when the First flag is set. It replaces parano with whatever preset the
            // device reports as current.
            if ((opear & ParaOpCode.First) == 0)
            {
                return false;
            }
            ProductDspd pd = (ProductDspd)pd_dest;

            // Waits one second before querying status, so the device has time to settle before it
            // is asked which preset is active.
            Thread.Sleep(1000);

            List<Pack> listp = PackDspd.NewPackStatus(ref pd);
            if (Wait(listp))
            {
                return true;
            }
            // pd.state.preset is expected to have been refreshed by the status reply; later steps
            // then work on that slot.
            parano = pd.state.preset;
            return false;
        }

        /// <summary>
        /// 保存预设
        /// </summary>
        /// <returns></returns>
        public bool ParaSave()
        {
            // Makes the device's preset slot parano match pd.paraArea. It skips all transfer when
            // the device CRC already equals the local CRC. Otherwise it uploads the bytes into
            // storage area 4 and retries up to three verification rounds, issues a save-preset
            // command for parano, and verifies the slot.
            ProductDspd pd = (ProductDspd)pd_dest;

            int tryi = 0;

            //读取状态包判断
            bool back_yes = true;
            ushort crcp = 0;
            ushort crcr = 0;

            // back_yes stays true, so any failed Wait below returns true and stops the chain. The
            // normal path returns false even when verification fails, and reports the failure
            // through error.
            if ((opear & ParaOpCode.PaSave) == 0)
            {
                return false;
            }

            // The current UI values are packed into the array before the CRC is taken, so the
            // checksum reflects what the user sees.
            pd.paraArea.UpDataToArry();
            crcp = CRC.CRC16_1021(0, pd.paraArea.arry, 0, DspdParaArea.Size);

            List<Pack> listp = PackDspd.NewPackStorageArea(ref pd, parano, 0, (ushort)DspdParaArea.Size, OpCode.RCRC);
            if (Wait(listp))
            {
                return back_yes;
            }
            // On a device error, crcr is forced to crcp + 1 so that it can never equal crcp. For
            // crcp = 0xFFFF the ushort cast wraps this to 0, which still differs.
            crcr = (((int)listp[0].Error == 0) ? BitConverter.ToUInt16(listp[0].respPart.Orders[0].data, 0) : (ushort)(crcp + 1));
            // If the device slot already holds identical bytes, nothing is written and the chain
            // continues.
            if (crcp == crcr)
            {
                return false;
            }

            // Area 4 lies outside the 0–3 range that Check accepts and is written before the
            // save-preset command. Trace: round 1 has a mismatch, so tryi becomes 1 and a write
            // follows. Round 2 has a mismatch, so tryi becomes 2 and a write follows. Round 3 has
            // a mismatch, so tryi becomes 3 and the loop exits. That makes at most two writes and
            // three CRC reads.
            tryi = 0;
            while (true)
            {
                listp = PackDspd.NewPackStorageArea(ref pd, 4, 0, (ushort)DspdParaArea.Size, OpCode.RCRC);
                if (Wait(listp))
                {
                    return back_yes;
                }
                crcr = (((int)listp[0].Error == 0) ? BitConverter.ToUInt16(listp[0].respPart.Orders[0].data, 0) : (ushort)(crcp + 1));
                if (crcp == crcr)
                {
                    break;
                }
                if (++tryi >= 3)
                {
                    break;
                }

                listp = PackDspd.NewPackStorageArea(ref pd, 4, 0, (ushort)DspdParaArea.Size, OpCode.Writ);
                if (Wait(listp))
                {
                    return back_yes;
                }
            }

            // Waits through the common Wait, like the other steps here.
            listp = PackDspd.NewPackSavePreset(ref pd, parano, 0);
            //等待响应结束包
            if (Wait(listp))
            {
                return back_yes;
            }

            // The slot's CRC is read back after the save command to confirm that the save reached
            // parano.
            listp = PackDspd.NewPackStorageArea(ref pd, parano, 0, (ushort)DspdParaArea.Size, OpCode.RCRC);
            if (Wait(listp))
            {
                return back_yes;
            }
            crcr = (((int)listp[0].Error == 0) ? BitConverter.ToUInt16(listp[0].respPart.Orders[0].data, 0) : (ushort)(crcp + 1));
            if (crcp != crcr)
            {
                error += (string.Format("预设【{0}】写入失败\n", parano + 1));
            }

            // The result box appears only when PaSave is the sole flag in opear. Combined
            // operations report only through error.
            if (opear == ParaOpCode.PaSave)
            {
                MessageBox.Show(string.Format("正在使用的预设【{0}】\n写入预设【{1}】\n", pd.state.preset + 1, parano + 1) + (crcp == crcr ? "写入成功" : "写入失败"));
            }
            return false;
        }

        /// <summary>
        /// 预设命名设置
        /// </summary>
        /// <returns></returns>
        public bool ParaName()
        {
            // Sends the request that reads preset names. Nothing in this method reads back the
            // response; it returns true only when Wait fails.
            if ((opear & ParaOpCode.PaName) == 0)
            {
                return false;
            }
            ProductDspd pd = (ProductDspd)pd_dest;

            List<Pack> listp = PackDspd.NewPackStorageAreaNameRead(ref pd);
            if (Wait(listp))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 载入预设
        /// </summary>
        /// <returns></returns>
        public bool ParaCall()
        {
            // Recalls slot parano on the device, then reads status so that parano follows the
            // preset the device actually reports as loaded.
            ProductDspd pd = (ProductDspd)pd_dest;

            if ((opear & ParaOpCode.PaCall) == 0)
            {
                return false;
            }

            List<Pack> listp = PackDspd.NewPackCallPreset(ref pd, (byte)parano);
            if (Wait(listp))
            {
                return true;
            }
            // A non-zero error on the recall reply stops the chain with a 1-based slot number in
            // the message.
            if ((int)listp[0].Error != 0)
            {
                error += (string.Format("载入预设【{0}】失败!!!", (parano + 1)));
                return true;
            }
            listp = PackDspd.NewPackStatus(ref pd);
            if (Wait(listp))
            {
                return true;
            }
            parano = pd.state.preset;
            return false;
        }

        /// <summary>
        /// 读取预设
        /// </summary>
        /// <returns></returns>
        public bool ParaRead()
        {
            // Brings pd.paraArea.arry in line with device slot parano. It compares the stored CRC
            // field, uses a matching program image from the preset store when one exists, and
            // otherwise rereads the area. It returns true on a device error or when the data still
            // fails the checksum after two rereads.
            if ((opear & ParaOpCode.PaRead) == 0)
            {
                return false;
            }
            ProductDspd pd = (ProductDspd)pd_dest;
            ushort crc0, crc1;
            TableRecord trc;

            // The local copy of the stored CRC field is compared with the device copy. If they are
            // equal, the local array is taken to be current and nothing more is read.
            crc0 = BitConverter.ToUInt16(pd.paraArea.arry, DspdStorageTable.crcs.addres);

            List<Pack> listp = PackDspd.NewPackStorageArea(ref pd, parano, (uint)DspdStorageTable.crcs.addres, (ushort)DspdStorageTable.crcs.length, OpCode.Read);
            if (Wait(listp))
            {
                return true;
            }
            if (0 != (int)listp[0].Error)
            {
                error += string.Format("{0}【{1}】CRCStop {2}", Resource.PresetRead, parano + 1, Resource.Error);
                return true;
            }

            // crc1 is the checksum stored on the device for this slot, and every check below must
            // reach it.
            crc1 = BitConverter.ToUInt16(listp[0].respPart.Orders[0].data, 0);
            if (crc0 == crc1)
            {
                return false;
            }

            //校验程序数据
            trc = DspdStorageTable.prog;
            // The CRC of the program region selects a stored record. A hit supplies the whole area
            // from the file, so later reads can skip the program bytes.
            listp = PackDspd.NewPackStorageArea(ref pd, parano, (uint)trc.addres, (ushort)trc.length, OpCode.RCRC);
            if (Wait(listp))
            {
                return true;
            }
            if (0 != (int)listp[0].Error)
            {
                error += string.Format("{0}【{1}】Program CRC {2}", Resource.PresetRead, parano + 1, Resource.Error);
                return true;
            }

            crc0 = BitConverter.ToUInt16(listp[0].respPart.Orders[0].data, 0);
            PresetRecordDspd rd = PresetFilesDspd.GetPresetData("CRCB", crc0.ToString("X04"));
            if (rd == null)
            {
                haveProgram = false;
            }
            else
            {
                Buffer.BlockCopy(rd.FileContent, 0, pd.paraArea.arry, 0, DspdParaArea.Size);
                haveProgram = true;
            }
            // The last two bytes of the area hold the CRC, so the sum covers Size - 2 bytes.
            // Trace: i = 0 has a mismatch and leads to a read, making i = 1. A second mismatch
            // leads to a read, making i = 2. A third mismatch reports an error. This check passes
            // only if the reads have refreshed pd.paraArea.arry.
            int i = 0;
            while (true)
            {
                crc0 = CRC.CRC16_1021(0, pd.paraArea.arry, 0, DspdParaArea.Size - 2);

                if (crc0 == crc1)
                {
                    break;
                }
                if (i >= 2)
                {
                    error += string.Format("{0}【{1}】数据{2}", Resource.PresetRead, parano + 1, Resource.Error);
                    return true;
                }

                // With a known program, only the part from name0 (length equal to the program
                // region's start offset) and the part from sram to the end are read. Otherwise the
                // whole area is read.
                if (haveProgram)
                {
                    listp.Clear();
                    listp.AddRange(
                         PackDspd.NewPackStorageArea(ref pd, parano,
                        (uint)DspdStorageTable.name0.addres,
                        (ushort)DspdStorageTable.prog.addres,
                        OpCode.Read
                        ));
                    listp.AddRange(
                         PackDspd.NewPackStorageArea(ref pd, parano,
                        (uint)DspdStorageTable.sram.addres,
                        (ushort)(DspdParaArea.Size - DspdStorageTable.sram.addres),
                        OpCode.Read));
                }
                else
                {
                    listp = PackDspd.NewPackStorageArea(ref pd, parano, 0, (ushort)DspdParaArea.Size, OpCode.Read);
                }
                if (Wait(listp))
                {
                    return true;
                }
                i++;
            }
            return false;
        }

        /// <summary>
        /// Compares the device parameter cache with the para region of pd.paraArea.arry. It flags
        /// CacheNew when they differ and rereads the cache into pd.paraArea.cache until its CRC
        /// matches. After two failed rereads it shows a message and returns true.
        /// </summary>
        private bool CacheRead()
        {
            if ((opear & ParaOpCode.PCRead) == 0)
            {
                return false;
            }
            ProductDspd pd = (ProductDspd)pd_dest;
            ushort crc0, crc1;

            List<Pack> listp = PackDspd.NewPackCache(ref pd, 0, (ushort)DspdStorageTable.para.length, OpCode.RCRC);
            if (Wait(listp))
            {
                return true;
            }

            if ((int)listp[0].Error != 0)
            {
                error += "缓存校验读失败";
                return true;
            }

            crc1 = BitConverter.ToUInt16(listp[0].respPart.Orders[0].data, 0);

            // The para region of the array is copied into the cache buffer, so that when the
            // device already matches, the buffer holds valid data with no read at all.
            Buffer.BlockCopy(pd.paraArea.arry, DspdStorageTable.para.addres, pd.paraArea.cache, 0, DspdStorageTable.para.length);
            if (CRC.CRC16_1021(0, pd.paraArea.cache, 0, DspdStorageTable.para.length) != crc1)
            {
                CacheNew = true;
            }
            // The loop succeeds only when the cache buffer's CRC equals the device CRC. Each pass
            // without a match issues one cache read, and i caps this at two reads.
            int i = 0;
            while (true)
            {
                if (CRC.CRC16_1021(0, pd.paraArea.cache, 0, DspdStorageTable.para.length) == crc1)
                {
                    CacheSuc = true;
                    break;
                }
                else
                {
                    if (i >= 2)
                    {
                        MessageBox.Show("缓存数据读失败!\n" + "请重新载入预设");
                        return true;
                    }
                }

                listp = PackDspd.NewPackCache(ref pd, 0, (ushort)DspdStorageTable.para.length, OpCode.Read);
                if (Wait(listp))
                {
                    return true;
                }
                i++;
            }
            return false;
        }

        /// <summary>
        /// Applies the bytes gathered by the earlier steps to pd and the form. It returns false in
        /// every case, so the caller always takes its completion branch when this step is reached.
        /// </summary>
        public bool ParaUpData()
        {
            ProductDspd pd = pd_dest as ProductDspd;
            string msg = null;
            bool back_yes = false;

            // InitDevice is compared for exact equality. When the cache proved newer and was read
            // correctly, it is merged into the para region, and the trailing two-byte CRC over
            // Size - 2 bytes is recomputed so that the array stays self-consistent before
            // unpacking.
            if (opear == ParaOpCode.InitDevice)
            {
                pd.IsInited = (true);
                if (CacheSuc && CacheNew)
                {
                    Buffer.BlockCopy(pd.paraArea.cache, 0, pd.paraArea.arry, DspdStorageTable.para.addres, DspdStorageTable.para.length);
                    Array.Copy(BitConverter.GetBytes(CRC.CRC16_1021(0, pd.paraArea.arry, 0, DspdParaArea.Size - 2)), 0, pd.paraArea.arry, DspdParaArea.Size - 2, 2);
                    msg = (pd.paraArea.ArryToData());
                }
                else
                {
                    msg = (pd.paraArea.ArryToData());
                }
                pd.CheckLimit();
                back_yes = true;
            }
            // PaCall is tested as a bit, while the other cases below need opear to equal a single
            // code exactly.
            if ((opear & ParaOpCode.PaCall) != 0)
            {
                msg = (pd.paraArea.ArryToData());
                pd.CheckLimit();
                back_yes = true;
            }
            if (opear == ParaOpCode.PaName)
            {
                back_yes = true;
            }

            if (opear == ParaOpCode.SavePreset)
            {
                pd.paraName[parano] = pd.paraArea.name3;
                back_yes = true;
            }
            // Without a matched case, nothing is unpacked and no UI refresh happens.
            if (!back_yes)
            {
                return false;
            }
            if (!string.IsNullOrEmpty(msg))
            {
                MessageBox.Show("载入预设错误如下\n" + msg);
            }
            // Marks the operation as successful for the base class, and is reached whenever any
            // update case matched. A non-empty unpack message has already been shown to the user.
            suc = true;
            //保存导入预设,不提示预设匹配错误
            if (opear != ParaOpCode.ImptPreset && haveProgram == false)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(Resource.Device + ":" + pd.DspMode + " " + (string.IsNullOrEmpty(pd.Alias) ? pd.AmpMode : pd.Alias) + " " + pd.Sn + " \n");
                sb.Append(Resource.PresetNotSuitable + "\n");
                sb.Append(Resource.PresetCase + "\n");
                MessageBoxEx.Show(sb.ToString(), Resource.Tips, MessageBoxButtons.OK);
            }
            // The form is refreshed only when it still exists, because it may have been closed
            // while the operation ran.
            if (pd.form != null && !pd.form.IsDisposed)
            {
                ((FormDSP)pd.form).ParaUpdata();
            }
            return false;
        }

        /// <summary>
        /// 导出控制体
        /// </summary>
        /// <returns></returns>
        public bool ParaExport()
        {
            if ((opear & ParaOpCode.PaExpt) == 0)
            {
                return false;
            }
            // FileMode.Create overwrites an existing file. The whole parameter array, as prepared
            // by Check or ParaRead, is written without a header.
            FileStream fs = new FileStream(FileName, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            ProductDspd pd = pd_dest as ProductDspd;

            bw.Write(pd.paraArea.arry);
            bw.Flush();
            bw.Close();
            bw.Dispose();
            fs.Close();
            fs.Dispose();
            return false;
        }

        /// <summary>
        /// 单个的预设操作
        /// </summary>
        public override void PresetOpearAll()
        {
            // Sets the thread UI culture so that resource strings follow the configured language.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(PublicVar.Language);
            ProductDspd pd = null;
            // backyes stays true only when Check fails. In that case pd remains null and the
            // BusyHide below is skipped.
            bool backyes = true; //是否显示

            if (!Check())
            {
                backyes = false;
                pd = (ProductDspd)pd_dest;
                // Each step returns false to let the next one run. The first true return falls
                // through to the error display at the end.
                if (!ParaDialog() && !ParaLockedDialog())
                {
                    pd.BusyShow();
                    if (!First())
                    {
                        if (!ParaSave())
                        {
                            if (!ParaCall())
                            {
                                if (!ParaRead())
                                {
                                    if (!ParaExport())
                                    {
                                        if (!CacheRead())
                                        {
                                            if (!ParaName())
                                            {
                                                // ParaUpData always returns false, so reaching it
                                                // hides the busy indicator, signals end and returns
                                                // here, before the error message block below.
                                                if (!ParaUpData())
                                                {
                                                    pd.BusyHide();
                                                    if (end != null) end();
                                                    return;
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            // Reached only when a step stopped the chain or Check failed. It shows the text the
            // steps added to error.
            if (!string.IsNullOrEmpty(error))
            {
                MessageBox.Show(error);
            }
            if (!backyes)
            {
                pd.BusyHide();
            }

            if (end != null) end();
        }

        /// <summary>
        ///全部操作后台执行
        /// </summary>
        public override void PresetManage()
        {
            //按照当前语言环境加载条目字符串
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(PublicVar.Language);
            // Bulk write from pd_sour to the device, or bulk read of all four slots from it.
            // Before any transfer it stops on a virtual, offline or unresponsive device. Each
            // outcome goes to para.delegateProgress, and para.delegateOperStop is called on every
            // path except the final no-action message.
            ProductDspd pd = pd_dest as ProductDspd;
            ProductDspd pdsour = pd_sour as ProductDspd;
            List<Pack> listp = null;
            string title;

            if (pd.EntityState == EntityState.Virtual)
            {
                if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, Resource.Interrupted + "," + Resource.Removed);
                if (para != null && para.delegateOperStop != null) para.delegateOperStop(pd.SID);
                return;
            }

            if (pd.Leave)
            {
                if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, Resource.Interrupted + "," + Resource.Offline);
                if (para != null && para.delegateOperStop != null) para.delegateOperStop(pd.SID);
                return;
            }
            ushort crcp, crcr;
            bool iswrite = false;
            bool caseno = false;

            //读取硬件信息
            string RuidOld = "";
            string RsnOld = "";
            string msg1_1 = "";
            
            // The device's UID and Cnd values are captured before any write, because the MCU image
            // is later stamped with them through SetUID.
            listp = PackDspd.NewPackReadBuild(ref pd);
            Wait(listp);
            if ((int)listp[0].Error == 0)
            {
                RuidOld = pd.Build.UID.Clone() as string;
                RsnOld = pd.Build.Cnd.Clone() as string;
            }
            else
            {
                if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, Resource.Interrupted + "," + Resource.NotResp);
                if (para != null && para.delegateOperStop != null) para.delegateOperStop(pd.SID);
                return;
            }

            pd.BusyShow();
            // Each slot p is written only when bit p of WriteParaFlag is set. For example, a flag
            // value of 5 (binary 0101) selects slots 0 and 2, shown to the user as presets 1 and
            // 3.
            if ((opear & ParaOpCode.EnWrite) != 0)
            {
                #region
                //写预设
                for (int p = 0; p < 4; p++)
                {
                    if (0 == ((long)WriteParaFlag & (1 << p)))
                    {
                        continue;
                    }
                    title = string.Format("{0}{1}", Resource.PresetWrite, p + 1);
                    if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, title + "...");
                    // Source bytes for slot p are copied into pd.paraArea.arry, and that array is
                    // the local image the CRCs below are compared against.
                    Buffer.BlockCopy(pdsour.paraArry[p].arry, 0, pd.paraArea.arry, 0, DspdParaArea.Size);
                    crcp = CRC.CRC16_1021(0, pd.paraArea.arry, 0, (ushort)DspdParaArea.Size);
                    listp = PackDspd.NewPackStorageArea(ref pd, p, 0, (ushort)DspdParaArea.Size, OpCode.RCRC);
                    Wait(listp);
                    crcr = (((int)listp[0].Error == 0) ? BitConverter.ToUInt16(listp[0].respPart.Orders[0].data, 0) : (ushort)(crcp + 1));
                    // A slot whose device CRC already matches is skipped. The upload uses area 4
                    // with up to three verification rounds and two writes, in the same way as
                    // ParaSave.
                    if (crcp != crcr)
                    {
                        //写预设
                        int i = 0;
                        while (true)
                        {
                            //验证
                            listp = PackDspd.NewPackStorageArea(ref pd, 4, 0, (ushort)DspdParaArea.Size, OpCode.RCRC);
                            Wait(listp);
                            crcr = (((int)listp[0].Error == 0) ? BitConverter.ToUInt16(listp[0].respPart.Orders[0].data, 0) : (ushort)(crcp + 1));
                            if (crcp == crcr)
                            {
                                break;
                            }
                            if (++i >= 3)
                            {
                                break;
                            }
                            listp = PackDspd.NewPackStorageArea(ref pd, 4, 0, (ushort)DspdParaArea.Size, OpCode.Writ);
                            
                            Wait(listp, pd.SID, title);
                        }
                        if (crcp != crcr)
                        {
                            if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, Resource.Interrupted + "," + title + " " + Resource.Error);
                            if (para != null && para.delegateOperStop != null) para.delegateOperStop(pd.SID);
                            pd.BusyHide();
                            return;
                        }

                        // Writing the slot the device is currently running means it must be
                        // recalled afterwards. This flag triggers that recall when no reset
                        // follows.
                        if (p == pd.state.preset)
                        {
                            caseno = true;
                        }
                        listp = PackDspd.NewPackSavePreset(ref pd, p, 0);
                        Wait(listp);
                        //当前预设号拷贝给其它的
                        for (int j = p + 1; j < 4; j++)
                        {
                            if (0 == ((long)WriteParaFlag & (1 << j)))
                            {
                                continue;
                            }
                            // A later selected slot with identical bytes is filled through
                            // save-preset commands instead of another upload. When the outer loop
                            // reaches that slot, its CRC already matches and the write is skipped.
                            if (pdsour.paraArry[j] != null && CRC.CRC16_1021(0, pdsour.paraArry[j].arry, 0, DspdParaArea.Size) == crcp)
                            {
                                listp = PackDspd.NewPackSavePreset(ref pd, p, 1);//拷贝到目包置新保存预设，对面回复
                                                                                       //等待响应结束包
                                while (listp[listp.Count - 1].Status != PackStatus.EndResponse)
                                {
                                    // These two commands are awaited by polling the last pack's
                                    // status every 10 ms instead of through Wait.
                                    Thread.Sleep(10);
                                }
                                listp = PackDspd.NewPackSavePreset(ref pd, j, 0);
                                //等待响应结束包
                                while (listp[listp.Count - 1].Status != PackStatus.EndResponse)
                                {
                                    Thread.Sleep(10);
                                }
                            }
                        }
                    }
                }

                bool vireg_true = false;
                //写mcu
                if ((opear & ParaOpCode.FlagMcu) != 0)
                {
                    title = Resource.McuWrite;
                    if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, title + "...");
                    // The source MCU image is cloned and stamped with the device's own UID and
                    // Cnd. When SetUID returns true, the MCU upload and its verification are both
                    // skipped.
                    pd.mcu = pdsour.mcu.Clone();
                    vireg_true = pd.mcu.SetUID(RuidOld, RsnOld);
                    if (!vireg_true)
                    {
                        // Block CRCs are read from the device, and only blocks whose CRC differs
                        // from the local image are written.
                        listp = PackDspd.NewPackMcuAreaRCRC(ref pd, 0, pd.mcu.Size);
                        Wait(listp);
                        List<Order> orders = new List<Order>();
                        foreach (Pack p in listp)
                        {
                            orders.AddRange(p.respPart.Orders);
                        }
                        listp.Clear();
                        foreach (Order o in orders)
                        {
                            // Each reply's absolute address is turned into an offset within
                            // arry_mcu by subtracting a base. The base is chosen by whether the
                            // image size is at most 0x20000.
                            uint addr = o.opAddr - (pd.mcu.Size <= 0x20000U ? 0x05020000U : 0x05060000U);
                            ushort nums = o.nums;
                            crcp = CRC.CRC16_1021(0, pd.mcu.arry_mcu, (int)addr, nums);
                            crcr = BitConverter.ToUInt16(o.data, 0);
                            if (crcp != crcr)
                            {
                                listp.AddRange(PackDspd.NewPackMcuArea(ref pd, addr, nums, OpCode.Writ));
                            }
                        }
                        Wait(listp, pd.SID, title);
                    }
                }

                //验证预设
                for (int p = 0; p < 4; p++)
                {
                    if (0 == ((long)WriteParaFlag & (1 << p)))
                    {
                        continue;
                    }
                    title = string.Format("{0}{1}", Resource.PresetVerify, p + 1);
                    if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, title + "...");
                    // Verification compares against the source slot bytes and adds one error
                    // phrase per mismatching slot to msg1_1.
                    crcp = CRC.CRC16_1021(0, pdsour.paraArry[p].arry, 0, (ushort)DspdParaArea.Size);
                    listp = PackDspd.NewPackStorageArea(ref pd, p, 0, (ushort)DspdParaArea.Size, OpCode.RCRC);
                    Wait(listp);
                    crcr = (((int)listp[0].Error == 0) ? BitConverter.ToUInt16(listp[0].respPart.Orders[0].data, 0) : (ushort)(crcp + 1));
                    if (crcp != crcr)
                    {
                        msg1_1 = msg1_1 + title + " " + Resource.Error;
                    }
                }
                //验证mcu
                if ((opear & ParaOpCode.FlagMcu) != 0 && vireg_true == false)
                {
                    // iswrite starts true and is cleared by any block CRC mismatch. Only a fully
                    // verified MCU image leads to a device reset below.
                    iswrite = true;
                    title = Resource.McuVerify;
                    if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, title + "...");
                    listp = PackDspd.NewPackMcuAreaRCRC(ref pd, 0, pd.mcu.Size);
                    Wait(listp);
                    List<Order> orders = new List<Order>();
                    foreach (Pack p in listp)
                    {
                        orders.AddRange(p.respPart.Orders);
                    }
                    for (int p = 0; p < orders.Count; p++)
                    {
                        uint addr = orders[p].opAddr - (pd.mcu.Size <= 0x20000U ? 0x05020000U : 0x05060000U);
                        ushort nums = orders[p].nums;                       
                        crcp = CRC.CRC16_1021(0, pd.mcu.arry_mcu, (int)addr, nums);
                        crcr = BitConverter.ToUInt16(orders[p].data, 0);
                        if (crcp != crcr)
                        {
                            iswrite = false;
                        }
                    }
                    // The cloned image is released after verification. A failed MCU check adds a
                    // message only when no preset error has been recorded.
                    pd.mcu = null;
                    if (!iswrite && string.IsNullOrEmpty(msg1_1))
                    {
                        msg1_1 = title + Resource.Error;
                    }
                }

                bool repower = false;
                int j0 = 0;
                int j1 = 0;
                if (iswrite)
                {
                    // repower records whether the device had been initialised, and that value
                    // decides whether it is rescanned and reinitialised afterwards.
                    repower = pd.IsInited;
                    PackDspd.NewPackReset(ref pd);
                    // Inside this branch iswrite is true, so j0 = j1 = 16. The countdown shows 15
                    // down to 1. At 15 and 14 it only waits; from 13 it polls status each second
                    // and stops at the first reply without an error, so the wait is at most about
                    // 15 seconds.
                    j0 = j1 = (iswrite ? 8 : 0) + 8;
                    while ((j1 = j1 - 1) > 0)
                    {
                        if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, string.Format("{0} {1} {2}S", Resource.Reset, Resource.Device, j1));
                        if (j1 > j0 - 3)
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                        listp = PackDspd.NewPackStatus(ref pd);
                        Thread.Sleep(1000);
                        if ((int)listp[0].Error == 0)
                        {
                            break;
                        }
                    }
                }
                else if (caseno)
                {
                    // Without a reset, the rewritten current slot is recalled so that the device
                    // runs the new parameters.
                    repower = pd.IsInited;
                    title = string.Format("{0}{1}...", Resource.LoadPreset, pd.state.preset+1);
                    if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, title);
                    listp = PackDspd.NewPackCallPreset(ref pd, (byte)pd.state.preset);
                    Wait(listp);
                }
                if (repower)
                { 
                    if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, Resource.Scan + " " + Resource.Device + "...");
                    int i = 0;
                    int waiti = 0;
                    // Polls status up to ten times, one second apart. An error resets waiti to 0
                    // before it is incremented. For example, the sequence OK, error, OK, OK gives
                    // waiti values 1, 1, 2, 3, so the loop ends after four polls.
                    for (; i < 10 && waiti < 3; )
                    {
                        listp = PackDspd.NewPackStatus(ref pd);
                        Thread.Sleep(1000);
                        if ((int)listp[0].Error != 0)
                        {
                            waiti = 0;
                        }
                        waiti++;
                        i++;
                    }
                    // Enough stable replies lead to a reinitialisation. The operation is reset to
                    // InitDevice and run through the single-operation chain.
                    if (waiti >= 3)
                    {
                        Init(pd, 0, ParaOpCode.InitDevice, null, null);
                        PresetOpearAll();
                    }
                }
                if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, string.IsNullOrEmpty(msg1_1)?Resource.WriteSuccess: msg1_1);
                if (para != null && para.delegateOperStop != null) para.delegateOperStop(pd.SID);
                pd.BusyHide();
                return;
                #endregion
            }
            // Read path: pd.isReadWrite is set and paraArry is prepared through ParaArraySet(-1).
            // Each slot is then read only when its local CRC differs from the device.
            if ((opear & ParaOpCode.EnRead_) != 0)
            {
                #region
                //读预设
                pd.isReadWrite = true;
                pd.ParaArraySet(-1);
                for (int p = 0; p < 4; p++)
                {
                    title = string.Format("{0}{1}", Resource.PresetRead, p + 1);
                    if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, title + "...");

                    // pd.paraArry[p] is the local image compared with the device CRC. A forced
                    // mismatch on error (crcp + 1) always triggers the read.
                    crcp = CRC.CRC16_1021(0, pd.paraArry[p].arry, 0, (ushort)DspdParaArea.Size);
                    listp = PackDspd.NewPackStorageArea(ref pd, p, 0, (ushort)DspdParaArea.Size, OpCode.RCRC);
                    Wait(listp);
                    crcr = (((int)listp[0].Error == 0) ? BitConverter.ToUInt16(listp[0].respPart.Orders[0].data, 0) : (ushort)(crcp + 1));
                    if (crcp != crcr)
                    {
                        // The CRCs are checked again after all reads, and slots that still differ
                        // are reported in msg1_1 without their names being extracted.
                        listp = PackDspd.NewPackStorageArea(ref pd, p, 0, (ushort)DspdParaArea.Size, OpCode.Read);
                        Wait(listp, pd.SID, title);
                    }
                }
                //预设验证
                for (int p = 0; p < 4; p++)
                {
                    title = string.Format("{0}{1}", Resource.PresetVerify, p + 1);
                    if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, title + "...");
                    crcp = CRC.CRC16_1021(0, pd.paraArry[p].arry, 0, (ushort)DspdParaArea.Size);
                    listp = PackDspd.NewPackStorageArea(ref pd, p, 0, (ushort)DspdParaArea.Size, OpCode.RCRC);
                    Wait(listp);
                    crcr = (((int)listp[0].Error == 0) ? BitConverter.ToUInt16(listp[0].respPart.Orders[0].data, 0) : (ushort)(crcp + 1));
                    if (crcp != crcr)
                    {
                        msg1_1 = msg1_1 + title + " CRC校验错误";
                        continue;
                    }
                    //读取预设的名称
                    ushort addr_n = (ushort)DspdStorageTable.name3.addres;
                    ushort size_n = (ushort)DspdStorageTable.name3.length;

                    // The name is decoded as UTF-8 from the name3 field, with zero padding bytes
                    // removed.
                    byte[] retn = new byte[size_n];
                    Buffer.BlockCopy(pd.paraArry[p].arry, addr_n, retn, 0, size_n);
                    pd.paraName[p] = Encoding.UTF8.GetString(retn).Replace("\0","");
                }
                //保存预设
                if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, Resource.FileSave + "...");
                // The XML export happens only when para and its folder exist. Otherwise the data
                // read here is dropped when paraArry is cleared.
                if (Directory.Exists(para != null ? para.Folder : null))
                {
                    DateTime time = DateTime.Now;
                    // The timestamp suffix uses the form yyyyMMdd_HHmmss_fff, for example
                    // 20240101_093005_042, so repeated exports get distinct names.
                    string pre_name = string.Format("{0:D4}{1:D2}{2:D2}_{3:D2}{4:D2}{5:D2}_{6:D3}", time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, time.Millisecond);

                    // Folder, DSP mode, amp mode, serial and alias form the file name. A doubled
                    // backslash from a folder that ends in a backslash is collapsed to a single
                    // one.
                    string filename = string.Format(@"{0}\{1} {2} {3} {4} {5}.xml", para.Folder, pd.DspMode, pd.AmpMode, pd.sn, pd.Alias, pre_name).Replace(@"\\", @"\");

                    ImExportXml iex = new ImExportXml();
                    iex.Export(pd, filename);
                }
                // The per-slot arrays are released, and isReadWrite is cleared once the export is
                // finished.
                pd.paraArry = null;
                pd.isReadWrite = false;
                if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, string.IsNullOrEmpty(msg1_1)?Resource.ReadSuccess : msg1_1);
                if (para != null && para.delegateOperStop != null) para.delegateOperStop(pd.SID);
                pd.BusyHide();
                return;
                #endregion
            }

            // Reached when opear has neither EnWrite nor EnRead_; the delegates report that
            // nothing was done.
            if (para != null && para.delegateProgress != null) para.delegateProgress(pd.SID, Resource.NoAction);
            if (para != null && para.delegateOperStop != null) para.delegateOperStop(pd.SID);
        }


    }
}
