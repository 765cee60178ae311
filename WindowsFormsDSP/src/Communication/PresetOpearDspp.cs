using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Globalization;
using System.IO;
using System.Threading;
using SOLLATIA;
using WindowsFormsDSP.SQLite.Dspp;

namespace WindowsFormsDSP.Communication
{
    /// <summary>
    /// Preset operations of a ProductDspp: device initialisation, preset load, store, import and
    /// export, and the preset manager's batch read and write. Schemes and presets the device
    /// holds are looked up in the preset store by CRC before they are read from the device.
    /// </summary>
    public class PresetOpearDspp : PresetOpearBase
    {
        private bool CacheSuc;
        private bool CacheNew;
        /// <summary>
        /// Returns true when the request is invalid. On a virtual unit, every flag that needs the
        /// hardware is cleared, so only local steps remain.
        /// </summary>
        private bool Check()
        {
            if (pd_dest == null || !(pd_dest is ProductDspp))
            {
                error = "参数错误";
                return true;
            }
            ProductDspp product = (ProductDspp)pd_dest;
            // InitDevice is exempt because it runs before the preset count is known.
            if ((opear != ParaOpCode.InitDevice) && (parano < 0 || parano >= product.state.can_use_para_num))
            {
                error = "参数错误";
                return true;
            }
            // Export uses the live array only when it already holds the requested preset. In every
            // other case the preset is first read from the unit.
            if ((opear & ParaOpCode.PaExpt) != 0)
            {
                if (product.EntityState == EntityState.Virtual)
                {
                    product.paraArea.UpDataToArry();
                }
                else
                {
                    if (product.state.preset == parano)
                    {
                        product.paraArea.UpDataToArry();
                    }
                    else
                    {
                        opear |= ParaOpCode.PaRead;
                    }
                }
            }
            if (product.EntityState == EntityState.Virtual)
            {
                opear &= ~ParaOpCode.ScRead;
                opear &= ~ParaOpCode.PaSave;
                opear &= ~ParaOpCode.PaName;
                opear &= ~ParaOpCode.PaCall;
                opear &= ~ParaOpCode.PaRead;
                opear &= ~ParaOpCode.First;
                opear &= ~ParaOpCode.PCRead;
                opear &= ~ParaOpCode.ScSave;
                opear &= ~ParaOpCode.PSSave;
            }
            return false;
        }
        /// <summary>
        /// Default images for a device made offline, from the preset store: the first stored
        /// scheme whose file name holds name (or "DSP-PRO" when name is empty) and ".schme", and
        /// the stored preset made for it, found by its scheme CRC. What is not found stays null.
        /// </summary>
        public static void FindSchme(string name, ref byte[] sche, ref byte[] para)
        {
            try
            {
                string key = string.IsNullOrEmpty(name) ? "DSP-PRO" : name;
                foreach (string file in PresetFilesDspp.GetPresetFileNames(new string[] { key, ".schme" }))
                {
                    PresetRecordDspp pr = PresetFilesDspp.GetPresetData("FileName", file);
                    if (pr == null)
                    {
                        continue;
                    }
                    byte[] arry = ZipHelper.Decompress(pr.FileContent);
                    if (arry == null || arry.Length != DsppSchmeArea.Size)
                    {
                        continue;
                    }
                    sche = arry;
                    PresetRecordDspp pp = PresetFilesDspp.GetPresetData("CRCS", pr.CRCD.ToString("X04"));
                    if (pp != null)
                    {
                        para = ZipHelper.Decompress(pp.FileContent);
                    }
                    return;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("{0}", e.Message);
            }
        }
        public static byte[] FindSchme(UInt16 crcData, string name)
        {
            PresetRecordDspp pr = PresetFilesDspp.GetPresetData("CRCD", crcData.ToString("X04"));
            if(pr != null)
            {
                return ZipHelper.Decompress(pr.FileContent);
            }
            return null;
        }
        public static byte[] FindSchme(UInt16 crcArea)
        {
            PresetRecordDspp pr = PresetFilesDspp.GetPresetData("CRCA", crcArea.ToString("X04"));
            if (pr != null)
            {
                return ZipHelper.Decompress(pr.FileContent);
            }
            return null;
        }
        public static byte[] FindPara(UInt16 crcArea)
        {
            PresetRecordDspp pr = PresetFilesDspp.GetPresetData("CRCA", crcArea.ToString("X04"));
            if (pr != null)
            {
                return ZipHelper.Decompress(pr.FileContent);
            }
            return null;
        }
        public override bool ParaImport()
        {
            ProductDspp product = (ProductDspp)pd_dest;
            ImExportBinary ieb = new ImExportBinary();

            ImExResult iesuc = ieb.ImportPara();
            if (iesuc == ImExResult.Canceled)
            {
                return true;
            }
            if (iesuc != ImExResult.Successful)
            {
                error += ieb.message;
                MessageBoxEx.Show(error, Resource.Error, MessageBoxButtons.OK);
                return true;
            }

            // The imported file carries the scheme checksum at shcrc. This value decides whether
            // the file matches the scheme loaded now or must be mapped through a stored scheme.
            UInt16 parCRCArea = BitConverter.ToUInt16((byte[])ieb.tag, (int)DsppParaTable.shcrc.addres);
            string str = null;
            byte[] arry = new byte[DsppParaArea.Size];
            product.paraArea.UpDataToArry();
            // A snapshot of the current area is kept, so the fill path can restore it when a check
            // fails.
            Buffer.BlockCopy(product.paraArea.arry, 0, arry, 0, DsppParaArea.Size);

            if (product.schmeArea.crcData == parCRCArea)             //同型同号，检查数据等
            {
                Buffer.BlockCopy((byte[])ieb.tag, 0, product.paraArea.arry, 0, DsppParaArea.Size);

                str = product.paraArea.ArryToData();
                if (!string.IsNullOrEmpty(str))
                {
                    error = Resource.ErrorCancel + "\n" + str;
                    goto fill;
                }
            }
            else                                    //同型不同号
            {
                DialogResult dr = MessageBoxEx.Show(Resource.TipsCopy, "Tips", MessageBoxButtons.OKCancel);
                if (dr != DialogResult.OK)
                {
                    return true;
                }
                byte[] schmeArry = FindSchme(parCRCArea, null);
                if (schmeArry == null)
                {
                    str = "解析数据错误\n";
                    goto fill;
                }

                DsppSchmeArea schme = new DsppSchmeArea();
                Array.Copy(schmeArry, schme.arry, DsppSchmeArea.Size);
                schme.ArryToData();

                DsppParaArea area = new DsppParaArea();
                // The imported bytes are laid out according to their own scheme. They are parsed
                // with that scheme's function list and then copied field by field into the current
                // preset by Set.
                area.funcList = schme.funcList;
                area.InitFromAddrList();
                Buffer.BlockCopy((byte[])ieb.tag, 0, area.arry, 0, DsppParaArea.Size);

                str = area.ArryToData();
                if (!string.IsNullOrEmpty(str))
                {
                    str = "检查参数时：\n" + str;
                    goto fill;
                }

                string msgStr;
                string retStr;

                product.paraArea.Set(area, out msgStr, out retStr);
                if (!string.IsNullOrEmpty(retStr))
                {
                    str = "复制参数时：\n" + retStr;
                    goto fill;
                }
                if (!string.IsNullOrEmpty(msgStr))
                {
                    str = "复制参数时：\n" + msgStr;
                    MessageBoxEx.Show(str, Resource.Tips, MessageBoxButtons.OK);
                }
                product.paraArea.UpDataToArry();
            }
            {
                product.paraName[parano] = (string)product.paraArea.name3.Clone();
                if (product.form != null && !product.form.IsDisposed)
                {
                    ((FormDSP)product.form).ParaUpdata();
                }
                return false;
            }
        fill:          //error
            Buffer.BlockCopy(arry, 0, product.paraArea.arry, 0, DsppParaArea.Size);
            product.paraArea.ArryToData();

            error = "检查到以下错误，导入取消。\n" + str;
            MessageBoxEx.Show(error, Resource.Error, MessageBoxButtons.OK);
            return true;
        }
        /// <summary>
        /// Returns true when the user cancels the password prompt. Presets without a lock Key pass
        /// through. A preset that is not loaded has its lock field read from the unit; a failed read
        /// also returns true.
        /// </summary>
        public bool ParaLockedDialog()
        {
            if ((opear & ParaOpCode.PaExpt) != 0)
            {
                ProductDspp product = (ProductDspp)pd_dest;
                Locked ld = null;
                if (parano == product.state.preset)
                {
                    ld = product.paraArea.locked;
                }
                else
                {
                    uint addr = (uint)DsppParaTable.look.addres;
                    ushort nums = (ushort)DsppParaTable.look.length;
                    List<Pack> packs = PackDspp.NewPackParaArea(ref product, parano, addr, nums, OpCode.Read);
                    if (Wait(packs))
                    {
                        return true;
                    }
                    if (packs[0].Error != PackError.None)
                    {
                        error += string.Format("预设【{0}】锁定读失败", parano + 1);
                        return true;
                    }
                    ld = new DsppLocked();
                    ld.Set(packs[0].respPart.Orders[0].data, 0);
                }
                if (false == ld.Key)
                {
                    return false;
                }
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(PublicVar.Language);
                string hint = Resource.PasswordProtected + "!\n" + string.Format(Resource.PasswordPresetVerify, parano + 1);
                FormPassWordVerify dlg = new FormPassWordVerify(hint, ld.pwcrc);
                DialogResult r = dlg.ShowDialog();
                if (DialogResult.OK == r)
                {
                    return false;
                }
                return true;
            }
            return false;
        }
        private bool First()
        {
            if ((opear & ParaOpCode.First) == 0)
            {
                return false;
            }
            ProductDspp product = (ProductDspp)pd_dest;
            // Waits one second before polling status. parano is then taken from the unit, because
            // loading may have changed the active preset.
            Thread.Sleep(1000);
            List<Pack> packs = PackDspp.NewPackStatus(ref product);
            if (Wait(packs))
            {
                return true;
            }
            parano = product.state.preset;      //载入后读已经被改变
            packs = PackDspp.NewPackAdditi(ref product, OpCode.Read);
            if (Wait(packs))
            {
                return true;
            }
            return false;
        }
        private bool SchmeRead()
        {
            if ((opear & ParaOpCode.ScRead) == 0)
            {
                return false;
            }
            ProductDspp product = (ProductDspp)pd_dest;
            List<Pack> packs = PackDspp.NewPackSchmeArea(ref product, 0, (UInt16)DsppSchmeArea.Size, OpCode.RCRC);
            UInt16 re;
            if (Wait(packs)) return true;
            if (packs[0].Error != PackError.None)
            {
                error += "方案校验读失败";
                return true;
            }
            re = BitConverter.ToUInt16(packs[0].respPart.Orders[0].data, 0);
            byte[] arry = FindSchme(re);
            if (arry != null)
            {
                Buffer.BlockCopy(arry, 0, product.schmeArea.arry, 0, DsppSchmeArea.Size);
            }
            int k = 0;
            // The array can come from the local database, looked up by the unit's checksum. It is
            // read from the unit only when that lookup gives nothing or its data does not hash to
            // the same value. There are at most two reads before the error is reported.
            while (CRC.CRC16_1021(0, product.schmeArea.arry, 0, DsppSchmeArea.Size) != re)
            {
                if (k >= 2)
                {
                    error += "方案数据读错误";
                    return true;
                }
                packs = PackDspp.NewPackSchmeArea(ref product, 0, (UInt16)DsppSchmeArea.Size, OpCode.Read);
                if (Wait(packs)) return true;
                k++;
            }
            return false;
        }
        private bool ParaSave()
        {
            ProductDspp product = (ProductDspp)pd_dest;
            if ((opear & ParaOpCode.PaSave) == 0)
            {
                return false;
            }
            int k = 0;
            product.paraArea.UpDataToArry();
            UInt16 src = CRC.CRC16_1021(0, product.paraArea.arry, 0, DsppParaArea.Size);
            List<Pack> packs = PackDspp.NewPackParaArea(ref product, parano, 0, (UInt16)DsppParaArea.Size, OpCode.RCRC);
            if (Wait(packs))
            {
                return true;
            }
            // When the checksum read fails, the expected value is replaced by src + 1, which can
            // never equal src, so a failed read is always treated as a mismatch and the save path
            // goes on.
            UInt16 re = (packs[0].Error == PackError.None) ? BitConverter.ToUInt16(packs[0].respPart.Orders[0].data, 0) : (UInt16)(src + 1);
            if (src == re)
            {
                return false;
            }
            // The data is first written to the extra slot numbered can_use_para_num, one past the
            // last usable preset, and verified there before it is saved into preset parano. The
            // loop checks, then writes, then checks again, for at most three checks.
            do
            {
                byte useRomNums = product.state.can_use_para_num;
                packs = PackDspp.NewPackParaArea(ref product, useRomNums, 0, (UInt16)DsppParaArea.Size, OpCode.RCRC);
                if (Wait(packs)) return true;
                re = (packs[0].Error == PackError.None) ? BitConverter.ToUInt16(packs[0].respPart.Orders[0].data, 0) : (UInt16)(src + 1);
                if (src == re)
                {
                    goto save;
                }
                // After the third mismatch the loop still jumps to save. The final checksum read
                // after the save decides whether the result is reported as success or failure.
                if (++k >= 3)
                {
                    goto save;
                }
                packs = PackDspp.NewPackParaArea(ref product, useRomNums, 0, (UInt16)DsppParaArea.Size, OpCode.Writ);
            } while (!Wait(packs));
            return true;
        // Preset parano is saved on the unit from the extra slot, then its checksum is read back
        // and compared with the local checksum src.
        save:
            packs = PackDspp.NewPackSavePara(ref product, parano, 0);
            if (Wait(packs))
            {
                return true;
            }
            packs = PackDspp.NewPackParaArea(ref product, parano, 0, (UInt16)DsppParaArea.Size, OpCode.RCRC);
            if (Wait(packs))
            {
                return true;
            }
            re = (packs[0].Error == PackError.None) ? BitConverter.ToUInt16(packs[0].respPart.Orders[0].data, 0) : (UInt16)(src + 1);
            string msg = string.Format("预设【{0}】写入{1}\n", parano + 1, (src == re) ? "成功" : "失败");
            if (src == re)
            {
                // The cached preset name is updated only when the read-back checksum matches. A
                // mismatch only adds a message to error, and the method still returns false, so
                // the chain in PresetOpearAll goes on.
                product.paraName[parano] = (string)product.paraArea.name3.Clone();
            }
            if (src != re)
            {
                error += msg;
            }
            return false;
        }
        private bool ParaName()
        {
            if ((opear & ParaOpCode.PaName) == 0)
            {
                return false;
            }
            ProductDspp product = (ProductDspp)pd_dest;
            List<Pack> packs = PackDspp.NewPackParaAreaNameRead(ref product, product.state.can_use_para_num);
            if (Wait(packs))
            {
                return true;
            }
            return false;
        }
        private bool ParaCall()
        {
            ProductDspp product = (ProductDspp)pd_dest;
            if ((opear & ParaOpCode.PaCall) == 0)
            {
                return false;
            }
            List<Pack> packs = PackDspp.NewPackCallPreset(ref product, (ushort)parano);
            if (Wait(packs)) return true;
            if (packs[0].Error != PackError.None)
            {
                error += string.Format("载入预设【{0}】失败!!!", parano + 1);
                return true;
            }
            packs = PackDspp.NewPackStatus(ref product);
            if (Wait(packs)) return true;
            // The preset number is read back from the status after the call, in case the unit
            // loaded a different one.
            parano = product.state.preset;
            return false;
        }
        private bool ParaRead()
        {
            if ((opear & ParaOpCode.PaRead) == 0)
            {
                return false;
            }
            ProductDspp product = (ProductDspp)pd_dest;
            List<Pack> packs = PackDspp.NewPackParaArea(ref product, parano,0, (UInt16)DsppParaArea.Size, OpCode.RCRC);
            UInt16 re;

            if (Wait(packs)) return true;
            if (packs[0].Error != PackError.None)
            {
                error += string.Format("预设【{0}】校验读失败", parano + 1);
                return true;
            }
            re = BitConverter.ToUInt16(packs[0].respPart.Orders[0].data, 0);
            byte[] arry = FindPara(re);
            if (arry != null)
            {
                Buffer.BlockCopy(arry, 0, product.paraArea.arry, 0, DsppParaArea.Size);           //readpara
            }
            int k = 0;
            // Same pattern as the scheme read: local cached data first, then at most two reads
            // from the unit until the checksum matches.
            while (CRC.CRC16_1021(0, product.paraArea.arry, 0, DsppParaArea.Size) != re)
            {
                if (k >= 2)
                {
                    error += string.Format("预设【{0}】数据读失败", parano + 1);
                    return true;
                }
                packs = PackDspp.NewPackParaArea(ref product, parano, 0, (UInt16)DsppParaArea.Size, OpCode.Read);
                if (Wait(packs))
                {
                    return true;
                }
                k++;
            }
            return false;
        }
        private bool CacheRead()
        {
            if ((opear & ParaOpCode.PCRead) == 0)
            {
                return false;
            }
            ProductDspp product = (ProductDspp)pd_dest;
            // The cache holds the area without its first 256 bytes, which is why Size - 256 is
            // used throughout. The local copy is taken from offset para.addres of the current
            // preset array.
            List<Pack> packs = PackDspp.NewPackParaCache(ref product, 0, (UInt16)(DsppParaArea.Size - 256), OpCode.RCRC);
            if (Wait(packs)) return true;
            if (packs[0].Error != PackError.None)
            {
                error += "缓存校验读失败";
                return true;
            }
            UInt16 re = BitConverter.ToUInt16(packs[0].respPart.Orders[0].data, 0);
            product.paraArea.cache = new byte[DsppParaArea.Size - DsppParaTable.para.addres];
            Buffer.BlockCopy(product.paraArea.arry, DsppParaTable.para.addres, product.paraArea.cache, 0, (DsppParaArea.Size - 256));
            if (CRC.CRC16_1021(0, product.paraArea.cache, 0, (DsppParaArea.Size - 256)) != re)
            {
                // CacheNew marks that the unit's cache differs from the loaded preset. ParaUpData
                // then overlays the cache onto the preset.
                CacheNew = true;
            }
            int k = 0;
            while (CRC.CRC16_1021(0, product.paraArea.cache, 0, (DsppParaArea.Size - 256)) != re)
            {
                if (k >= 2)
                {
                    // A cache read that keeps failing only shows a message and returns false, so
                    // the rest of the chain still runs. CacheSuc stays false, so the cache is not
                    // applied.
                    MessageBoxEx.Show("缓存数据读失败!\n" + "请重新载入预设");
                    return false;
                }
                packs = PackDspp.NewPackParaCache(ref product, 0, (UInt16)(DsppParaArea.Size - 256), OpCode.Read);
                if (Wait(packs)) return true;
                k++;
            }
            CacheSuc = true;
            return false;
        }
        private bool ParaUpData()
        {
            ProductDspp product = (ProductDspp)pd_dest;
            bool refreshUi = false;
            if (opear == ParaOpCode.InitDevice)
            {
                error += product.schmeArea.ArryToData();
                if (!string.IsNullOrEmpty(error))
                {
                    return true;
                }
                product.paraArea.funcList = product.schmeArea.funcList;
                product.paraArea.InitFromAddrList();

                // The cache is applied only when it was read correctly and differs from the
                // preset. Otherwise the plain preset data is parsed.
                if (CacheSuc && CacheNew)
                {
                    byte[] arry = new byte[DsppParaArea.Size];
                    Buffer.BlockCopy(product.paraArea.arry, 0, arry, 0, DsppParaArea.Size);
                    
                    // The cache is copied over the parameter area after its 256-byte header, and
                    // the area checksum at dacrc is recomputed over bytes 6 to the end. Bytes 0 to
                    // 5 hold the start marker and the checksum itself, so they are left out.
                    Buffer.BlockCopy(product.paraArea.cache, 0, product.paraArea.arry, DsppParaTable.para.addres, (DsppParaArea.Size - 256));
                    Array.Copy(BitConverter.GetBytes(CRC.CRC16_1021(0, product.paraArea.arry, 6, DsppParaArea.Size - 6)), 0,
                        product.paraArea.arry, DsppParaTable.dacrc.addres, DsppParaTable.dacrc.length);
                    error += product.paraArea.ArryToData();
                }
                else
                {
                    error += product.paraArea.ArryToData();
                }
                product.CheckLimit();
                if (!string.IsNullOrEmpty(error))
                {
                    return true;
                }
                product.IsInited = true;
                refreshUi = true;
            }
            if ((opear & ParaOpCode.PaCall) != 0)
            {
                error += product.paraArea.ArryToData();
                product.CheckLimit();
                if (!string.IsNullOrEmpty(error))
                {
                    return true;
                }
                refreshUi = true;
            }
            // Exact comparisons here: name refresh applies only when PaName or SavePreset is the
            // whole request, and not a flag among others.
            if (ParaOpCode.PaName == opear)
            {
                product.paraName[parano] = product.paraArea.name3;
                refreshUi = true;
            }
            if (ParaOpCode.SavePreset == opear)
            {
                product.paraName[parano] = product.paraArea.name3;
                refreshUi = true;
            }
            if (refreshUi)
            {
                suc = true;
                if (product.form != null && !product.form.IsDisposed)
                {
                    ((FormDSP)product.form).ParaUpdata();
                }
            }
            return false;
        }
        private bool ParaExport()
        {
            if ((opear & ParaOpCode.PaExpt) == 0)
            {
                return false;
            }
            FileStream file = new FileStream(FileName, FileMode.Create);
            BinaryWriter fileBinWrite = new BinaryWriter(file);
            ProductDspp product = (ProductDspp)pd_dest;
            fileBinWrite.Write(product.paraArea.arry);
            fileBinWrite.Flush();
            fileBinWrite.Close();
            fileBinWrite.Dispose();
            file.Close();
            file.Dispose();
            return false;
        }
        public override void PresetOpearAll()
        {
            ProductDspp product = null;
            bool BusyBegin = true;
            if (!Check())
            {
                BusyBegin = false;
                product = (ProductDspp)pd_dest;
                if (!ParaDialog() && !ParaLockedDialog())
                {
                    product.BusyShow();
                    // Each step returns true to stop the chain and false to go on. A step whose
                    // flag is not set in opear returns false and is skipped. The order matters:
                    // First can change parano, SchmeRead must come before ParaUpData parses the
                    // scheme, and ParaSave must run before ParaCall loads the saved preset.
                    if (!First() && !SchmeRead() && !ParaSave() && !ParaCall() && !ParaRead() && !ParaExport() && !CacheRead() && !ParaName() && !ParaUpData())
                    {
                        product.BusyHide();
                        if (end != null)
                        {
                            end();
                        }
                        return;
                    }
                }
            }
            if (!string.IsNullOrEmpty(error))
            {
                error = string.Format("{0}发现以下错误：\n{1}", (product != null ? product.NameDspAmpSn : string.Empty), error);
                Console.WriteLine(error);
                MessageBoxEx.Show((string)error.Clone(), Resource.Error, MessageBoxButtons.OK);
            }
            // BusyBegin is false only when Check passed, which is the only case where BusyShow may
            // have been called and product is not null.
            if (!BusyBegin)
            {
                product.BusyHide();
            }
            if (end != null)
            {
                end();
            }
        }
        public override void PresetManage()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(PublicVar.Language);
            ProductDspp product = (ProductDspp)pd_dest;
            ProductDspp product_source = (ProductDspp)pd_sour;
            if (product.EntityState == EntityState.Virtual)
            {
                if (para != null && para.delegateProgress != null)
                {
                    para.delegateProgress(product.SID, Resource.Interrupted+","+Resource.Removed);
                }
                if (para != null && para.delegateOperStop != null)
                {
                    para.delegateOperStop(product.SID);
                }
                return;
            }

            if(product.Leave)
            {
                if (para != null && para.delegateProgress != null)
                {
                    para.delegateProgress(product.SID, Resource.Interrupted + "," + Resource.Offline);
                }
                if (para != null && para.delegateOperStop != null)
                {
                    para.delegateOperStop(product.SID);
                }
                return;
            }

            UInt16 re0, re1;
            string str = null;
            string str2 = null;
            string uid = "";
            string cnd = "";
            bool reset = false;
            bool refh = false;
            bool refPreset = false;

            List<Pack> packs = null;
            packs = PackDspp.NewPackReadBuild(ref product); 
            Wait(packs);

            if(packs[0].Error == PackError.None)
            {
                uid = product.Build.UID.Clone() as string;
                cnd = product.Build.Cnd.Clone() as string;
                Console.WriteLine("uid:" + uid + " cnd:" + cnd);
            }
            else
            {
                if (para != null && para.delegateProgress != null)
                {
                    para.delegateProgress(product.SID, Resource.Interrupted+","+Resource.NotResp);
                }
                if (para != null && para.delegateOperStop != null)
                {
                    para.delegateOperStop(product.SID);
                }
                return ;
            }

            packs = PackDspp.NewPackStatus(ref product);
            Wait(packs);

            // Only as many presets as both the unit and the source hold are processed.
            int loop = (product.state.can_use_para_num < product_source.paraAreaArray.Length ) ? product.state.can_use_para_num : product_source.paraAreaArray.Length;
            parano = product.state.preset;
            product.BusyShow();
            if ((opear & ParaOpCode.EnWrite) != 0)
            {
                if ((opear & ParaOpCode.ScSave) != 0)
                {
                    str = Resource.SchmeWrite;
                    if (para != null && para.delegateProgress != null) para.delegateProgress(product.SID, str + "...");

                    Buffer.BlockCopy(product_source.schmeArea.arry, 0, product.schmeArea.arry, 0, DsppSchmeArea.Size);
                    re0 = CRC.CRC16_1021(0, product.schmeArea.arry, 0, DsppSchmeArea.Size);
                    packs = PackDspp.NewPackSchmeArea(ref product, 0, (UInt16)DsppSchmeArea.Size, OpCode.RCRC);
                    Wait(packs);
                    re1 = (packs[0].Error == PackError.None) ? BitConverter.ToUInt16(packs[0].respPart.Orders[0].data, 0) : (UInt16)(re0 + 1);
                    // reset is set when the scheme was rewritten. The unit is restarted
                    // afterwards, so the new scheme takes effect.
                    if (re0 != re1)
                    {
                        reset = true;
                        packs = PackDspp.NewPackSchmeArea(ref product, 0, (UInt16)DsppSchmeArea.Size, OpCode.Writ);
                        Wait(packs, product.SID, str);
                    }
                }
                for (byte i = 0; i < loop; i++)
                {
                    // Bit i of WriteParaFlag selects preset i. Only the lower 64 presets can be
                    // selected.
                    if ((WriteParaFlag & ((UInt64)1 << i)) != 0)
                    {
                        str = string.Format("{0}{1}",Resource.PresetWrite, i + 1);
                        if (para != null && para.delegateProgress != null) para.delegateProgress(product.SID, str + "...");

                        Buffer.BlockCopy(product_source.paraAreaArray[i].arry, 0, product.paraArea.arry, 0, DsppParaArea.Size);
                        re0 = CRC.CRC16_1021(0, product.paraArea.arry, 0, DsppParaArea.Size);
                        packs = PackDspp.NewPackParaArea(ref product, i, 0, (UInt16)DsppParaArea.Size, OpCode.RCRC);
                        Wait(packs);
                        re1 = (packs[0].Error == PackError.None) ? BitConverter.ToUInt16(packs[0].respPart.Orders[0].data, 0) : (UInt16)(re0 + 1);
                        if (re0 != re1)
                        {
                            int k = 0;
                            do
                            {
                                byte useRomNums = product.state.can_use_para_num;
                                packs = PackDspp.NewPackParaArea(ref product, useRomNums, 0, (UInt16)DsppParaArea.Size, OpCode.RCRC);
                                Wait(packs);
                                re1 = (packs[0].Error == PackError.None) ? BitConverter.ToUInt16(packs[0].respPart.Orders[0].data, 0) : (UInt16)(re0 + 1);
                                if (re0 == re1)
                                {
                                    break;
                                }
                                if (++k >= 3)
                                {
                                    break;
                                }
                                packs = PackDspp.NewPackParaArea(ref product, useRomNums, 0, (UInt16)DsppParaArea.Size, OpCode.Writ);
                                Wait(packs, product.SID, str);
                            } while (true);

                            // Once the extra slot holds data equal to preset i, every later
                            // selected preset with the same checksum is saved from it as well.
                            // This avoids writing the same data again. The value 1 passed to
                            // NewPackSavePara here, and 0 for preset i itself, differ as the code
                            // shows.
                            if (re0 == re1)
                            {
                                for (int j = i + 1; j < loop; j++)
                                {
                                    if (((WriteParaFlag & ((UInt64)1 << j)) != 0) &&
                                        (product_source.paraAreaArray[j] != null) && 
                                        (CRC.CRC16_1021(0, product_source.paraAreaArray[j].arry, 0, DsppParaArea.Size) == re0))
                                    {
                                        // If the active preset is rewritten, it is reloaded at the
                                        // end, so the unit runs the new values.
                                        if (j == product.state.preset)
                                        {
                                            refPreset = true;
                                        }
                                        packs = PackDspp.NewPackSavePara(ref product, (byte)j, 1);
                                        Wait(packs);
                                    }
                                }
                                if (i == product.state.preset)
                                {
                                    refPreset = true;
                                }
                                packs = PackDspp.NewPackSavePara(ref product, i, 0);
                                Wait(packs);
                            }
                        }
                    }
                }
                if ((opear & ParaOpCode.FlagMcu) != 0)
                {
                    str = Resource.McuWrite;
                    if (para != null && para.delegateProgress != null) para.delegateProgress(product.SID, str + "...");
                    product.mcu = product_source.mcu.Clone();
                    // The firmware copy gets this unit's own UID and Cnd, read at the start,
                    // before its checksums are compared.
                    product.mcu.SetUID(uid, cnd);

                    packs = PackDspp.NewPackMcuAreaRCRC(ref product, 0, (uint)product.mcu.Size);
                    Wait(packs);
                    List<Order> ordes = new List<Order>();
                    foreach (Pack pack in packs)
                    {
                        ordes.AddRange(pack.respPart.Orders);
                    }
                    packs.Clear();
                    foreach (Order pr in ordes)
                    {
                        // The controller addresses in the response are mapped to offsets in
                        // arry_mcu by removing the base address and keeping the low 20 bits. Only
                        // blocks whose checksum differs are written.
                        uint addr = (uint)((pr.opAddr - 0x05100000u) & 0x0fffff);
                        ushort nums = pr.nums;
                        re0 = CRC.CRC16_1021(0, product.mcu.arry_mcu, (int)addr, nums);
                        re1 = BitConverter.ToUInt16(pr.data, 0);
                        if (re0 != re1)
                        {
                            packs.AddRange(PackDspp.NewPackMcuArea(ref product, addr, nums, OpCode.Writ));
                        }
                    }
                    Wait(packs, product.SID, str);
                }
                if ((opear & ParaOpCode.ScSave) != 0)
                {
                    str = Resource.SchmeVerify;
                    if (para != null && para.delegateProgress != null) para.delegateProgress(product.SID, str + "...");

                    re0 = CRC.CRC16_1021(0, product.schmeArea.arry, 0, DsppSchmeArea.Size);
                    packs = PackDspp.NewPackSchmeArea(ref product, 0, (UInt16)DsppSchmeArea.Size, OpCode.RCRC);
                    Wait(packs);
                    re1 = (packs[0].Error == PackError.None) ? BitConverter.ToUInt16(packs[0].respPart.Orders[0].data, 0) : (UInt16)(re0 + 1);
                    // str2 keeps only the first verification error. That error is shown as the
                    // final result.
                    if ((re0 != re1) && string.IsNullOrEmpty(str2))
                    {
                        str2 = str + " " + Resource.Error;
                    }
                }
                for (byte i = 0; i < loop; i++)
                {
                    if ((WriteParaFlag & ((UInt64)1 << i)) != 0)
                    {
                        str = string.Format("{0}{1}",Resource.PresetVerify, i+1);
                        if (para != null && para.delegateProgress != null) para.delegateProgress(product.SID, str + "...");

                        re0 = CRC.CRC16_1021(0, product_source.paraAreaArray[i].arry, 0, DsppParaArea.Size);
                        packs = PackDspp.NewPackParaArea(ref product, i, 0, (UInt16)DsppParaArea.Size, OpCode.RCRC);
                        Wait(packs);
                        re1 = (packs[0].Error == PackError.None) ? BitConverter.ToUInt16(packs[0].respPart.Orders[0].data, 0) : (UInt16)(re0 + 1);
                        if ((re0 != re1) && string.IsNullOrEmpty(str2))
                        {
                            str2 = str + " " + Resource.Error;
                        }
                    }
                }
                if ((opear & ParaOpCode.FlagMcu) != 0)
                {
                    refh = true;
                    str = Resource.McuVerify;
                    if (para != null && para.delegateProgress != null) para.delegateProgress(product.SID, str + "...");

                    packs = PackDspp.NewPackMcuAreaRCRC(ref product, 0, (uint)product.mcu.Size);
                    Wait(packs);
                    List<Order> ordes = new List<Order>();
                    foreach (Pack pack in packs)
                    {
                        ordes.AddRange(pack.respPart.Orders);
                    }
                    for (int i = 0; i < ordes.Count; i++)
                    {
                        uint addr = (uint)((ordes[i].opAddr - 0x05100000u) & 0x0fffff);
                        ushort nums = ordes[i].nums;
                        re0 = CRC.CRC16_1021(0, product.mcu.arry_mcu, (int)addr, nums);
                        re1 = BitConverter.ToUInt16(ordes[i].data, 0);
                        if (re0 != re1)
                        {
                            refh = false;
                        }
                    }
                    product.mcu = null;
                    if (!refh && string.IsNullOrEmpty(str2))
                    {
                        str2 = str + Resource.Error;
                    }
                }
                bool init_devs = false;
                int k1 = 0;
                // After a reset, status is polled once a second. For the first two seconds the
                // unit is not polled. For example, with firmware written, k1 starts at 16, counts
                // down to 1, and polling starts at 13.
                if (refh | reset)
                {
                    init_devs = product.IsInited;
                    PackDspp.NewPackReset(ref product);
                    loop = k1 = (refh ? 8 : 0) + 8;
                    while (--k1 > 0)
                    {
                        if (para != null && para.delegateProgress != null) para.delegateProgress(product.SID, string.Format("{0} {1} {2}S", Resource.Reset, Resource.Device, k1));

                        if (k1 > (loop - 3))
                        {
                            Thread.Sleep(1000);
                        }
                        else
                        {
                            packs = PackDspp.NewPackStatus(ref product);
                            Thread.Sleep(1000);
                            if (packs[0].Error == PackError.None) break;
                        }
                    }
                }
                else if(refPreset)
                {
                    init_devs = product.IsInited;
                    str = string.Format("{0}{1}...", Resource.LoadPreset,product.state.preset+1);
                    if (para != null && para.delegateProgress != null) para.delegateProgress(product.SID, str);
                    packs = PackDspp.NewPackCallPreset(ref product, product.state.preset);
                    Wait(packs);
                }

                if (init_devs)
                {
                    if (para != null && para.delegateProgress != null) para.delegateProgress(product.SID, Resource.Scan + " " + Resource.Device + "...");
                    loop = k1 = 0;
                    // The device counts as back online after three status replies in a row, tried
                    // up to ten times. A failed reply resets the count to zero. If it comes back,
                    // the device is initialised again through PresetOpearAll.
                    while(loop< 10 && k1 < 3)
                    {
                        packs = PackDspp.NewPackStatus(ref product);
                        Thread.Sleep(1000);
                        if (packs[0].Error != PackError.None)
                            k1 = 0;
                        loop++;
                        k1++;
                    }
                    if (k1 >= 3)
                    {
                        Init(product, 0, ParaOpCode.InitDevice, null, null);
                        PresetOpearAll();
                    }
                }
                if (para != null && para.delegateProgress != null)
                    para.delegateProgress(product.SID, (string.IsNullOrEmpty(str2) ? Resource.WriteSuccess : str2));
                if (para != null && para.delegateOperStop != null)
                    para.delegateOperStop(product.SID);
                product.BusyHide();
            }
            else if ((opear & ParaOpCode.EnRead_) != 0)
            {
                product.isReadWrite = true;
                product.ParaArraySet(-1);
                str = Resource.SchmeRead;
                if (para != null && para.delegateProgress != null) para.delegateProgress(product.SID, str + "...");
                re0 = CRC.CRC16_1021(0, product.schmeArea.arry, 0, DsppSchmeArea.Size);
                packs = PackDspp.NewPackSchmeArea(ref product, 0, (UInt16)DsppSchmeArea.Size, OpCode.RCRC);
                Wait(packs);
                // In read mode, a failed checksum read is replaced by re0 ^ 1, which always
                // differs from re0, so the area is read in full.
                re1 = (packs[0].Error == PackError.None) ? BitConverter.ToUInt16(packs[0].respPart.Orders[0].data, 0) : (UInt16)(re0 ^ 1);
                if (re0 != re1)
                {
                    packs = PackDspp.NewPackSchmeArea(ref product, 0, (UInt16)DsppSchmeArea.Size, OpCode.Read);
                    Wait(packs, product.SID, str);
                }

                // Presets are checked against this scheme checksum, computed over bytes 6 to the
                // end. A preset whose header has no start marker or holds a different scheme
                // checksum at offset 6 is marked invalid by zeroing its marker.
                UInt16 sh_crc = CRC.CRC16_1021(0, product.schmeArea.arry, 6, DsppSchmeArea.Size - 6);
                for (byte i = 0; i < loop; i++)
                {
                    str = string.Format("{0}{1}",Resource.SchmeRead, i+1);
                    if (para != null && para.delegateProgress != null) para.delegateProgress(product.SID, str + "...");

                    // Only the first 256 bytes are read first, enough to check the header before
                    // the full preset is fetched.
                    packs = PackDspp.NewPackParaArea(ref product, i, 0, 256, OpCode.Read);
                    Wait(packs);
                    if (packs[0].Error != PackError.None)
                    {
                        product.paraAreaArray[i].arry[0] = 0;
                        product.paraAreaArray[i].arry[1] = 0;
                        product.paraAreaArray[i].arry[2] = 0;
                        product.paraAreaArray[i].arry[3] = 0;
                        continue;
                    }
                    byte[] idbuf = packs[0].respPart.Orders[0].data;
                    if (DsppParaArea.StartBlock != BitConverter.ToUInt32(idbuf, 0) || sh_crc != BitConverter.ToUInt16(idbuf, 6))
                    {
                        product.paraAreaArray[i].arry[0] = 0;
                        product.paraAreaArray[i].arry[1] = 0;
                        product.paraAreaArray[i].arry[2] = 0;
                        product.paraAreaArray[i].arry[3] = 0;
                    }
                    else
                    {
                        re0 = CRC.CRC16_1021(0, product.paraAreaArray[i].arry, 0, DsppParaArea.Size);
                        packs = PackDspp.NewPackParaArea(ref product, i, 0, (UInt16)DsppParaArea.Size, OpCode.RCRC);
                        Wait(packs);
                        re1 = (packs[0].Error == PackError.None) ? BitConverter.ToUInt16(packs[0].respPart.Orders[0].data, 0) : (UInt16)(re0 ^ 1);
                        if (re0 != re1)
                        {
                            packs = PackDspp.NewPackParaArea(ref product, i, 0, (UInt16)DsppParaArea.Size, OpCode.Read);
                            Wait(packs, product.SID, str);
                        }
                    }
                }
                if (para != null && para.delegateProgress != null) para.delegateProgress(product.SID, Resource.SchmeVerify + "...");

                re0 = CRC.CRC16_1021(0, product.schmeArea.arry, 6, (UInt16)(DsppSchmeArea.Size - 6));
                // Stored layout: a 4-byte start marker at 0, a checksum at 4, and the data from 6
                // to the end.
                re1 = BitConverter.ToUInt16(product.schmeArea.arry, 4);
                UInt32 ranid = BitConverter.ToUInt32(product.schmeArea.arry, 0);
                if (DsppSchmeArea.StartBlock != ranid)
                {
                    str = Resource.Schme+" 起始标识错误";
                }
                else
                {
                    if (re0 != re1)
                    {
                        str = Resource.Schme +" CRC校验错误";
                    }
                    else
                    {
                        str = Resource.Schme + " 读出校验正确" + product.schmeArea.ArryToData();
                    }
                }
                if (DsppSchmeArea.StartBlock != ranid || re0 != re1)
                {
                    str2 = str;
                }
                for (byte i = 0; i < loop; i++)
                {
                    str = string.Format("{0}{1}",Resource.PresetVerify, i + 1);
                    if (para != null && para.delegateProgress != null) para.delegateProgress(product.SID, str + "...");

                    re0 = CRC.CRC16_1021(0, product.paraAreaArray[i].arry, 6, (UInt16)(DsppParaArea.Size - 6));
                    re1 = BitConverter.ToUInt16(product.paraAreaArray[i].arry, 4);
                    ranid = BitConverter.ToUInt32(product.paraAreaArray[i].arry, 0);
                    if (DsppParaArea.StartBlock != ranid)
                    {
                        str = str + "  起始标识错误";
                    }
                    else
                    {
                        if (re0 != re1)
                        {
                            str = str + "  CRC校验错误";
                            if (string.IsNullOrEmpty(str2))
                            {
                                str2 = str;
                            }
                        }
                        else
                        {
                            UInt16 pos = (UInt16)DsppParaTable.name3.addres;
                            UInt16 len = (UInt16)DsppParaTable.name3.length;
                            byte[] test = new byte[(int)len];
                            Buffer.BlockCopy(product.paraAreaArray[i].arry, pos, test, 0, len);
                            // Names are UTF-8 with zero padding, and the padding is removed.
                            product.paraName[i] = Encoding.UTF8.GetString(test).Replace("\0", "");
                            str = str + "  读出校验正确";
                        }
                    }
                }
                if (para != null && para.delegateProgress != null) para.delegateProgress(product.SID, Resource.FileSave + "...");
                if (para != null && Directory.Exists(para.Folder))
                {
                    DateTime Now = DateTime.Now;
                    // A millisecond timestamp keeps names unique when one unit is saved more than
                    // once.
                    string time = string.Format("{0:D4}{1:D2}{2:D2}_{3:D2}{4:D2}{5:D2}_{6:D3}", Now.Year, Now.Month, Now.Day, Now.Hour, Now.Minute, Now.Second, Now.Millisecond);
                    string name = para.Folder + "\\" + product.DspMode +" "+product.AmpMode +" " + product.sn + " " + product.Alias + " " + time + ".xml";
                    name = name.Replace(@"\\", @"\");
                    ImExportXml export = new ImExportXml();
                    export.Export(product, name);
                }
                // The read buffers are released and isReadWrite is cleared after the export, so
                // later operations use the normal single preset.
                product.paraAreaArray = null;
                product.isReadWrite = false;
                if (para != null && para.delegateProgress != null) { para.delegateProgress(product.SID, (string.IsNullOrEmpty(str2) ? Resource.ReadSuccess : str2)); }
                if (para != null && para.delegateOperStop != null) { para.delegateOperStop(product.SID); }
                product.BusyHide();
            }
            else
            {
                if (para != null && para.delegateProgress != null)
                {
                    para.delegateProgress(product.SID, Resource.NoAction);
                }
                if (para != null && para.delegateOperStop != null)
                {
                    para.delegateOperStop(product.SID);
                }
                product.BusyHide();
                Thread.Sleep(10);
            }

        }
    }
}
