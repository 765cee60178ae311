/*
 * Turns an Order seen on the link into a short description appended to message, using the same
 * address routing as AskOrder. Most handlers only add the op and field name and flag an unexpected
 * opcode; none builds a reply. The exception is the live-cache path: MointorOrder_Para_ hands one
 * bank to MointorOrder_ParaC. It decodes a write and stores the values in the matching model
 * object, so observing such a write also updates the local DSP model.
 */
using System;
using System.Windows.Forms;

namespace WindowsFormsDSP.Communication {
    public partial class PackDspt : PackDspBase {
        /// <summary>
        /// Appends a label such as " Read.Ident1". Read and Writ are accepted, and any other opcode
        /// adds an error with its hex value.
        /// </summary>
        public static void MointorOrder_Ident1(ref ProductDspt product, Order order, ref string message) {
            message += " " + ((OpCode)order.opCode).ToString() + ".Ident1";
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    break;
                case OpCode.Writ:
                    break;
                default:
                    message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
        }
        /// <summary>
        /// Same labelling as MointorOrder_Ident1, for Ident2.
        /// </summary>
        public static void MointorOrder_Ident2(ref ProductDspt product, Order order, ref string message) {
            message += " " + ((OpCode)order.opCode).ToString() + ".Ident2";
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    break;
                case OpCode.Writ:
                    break;
                default:
                    message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
        }
        /// <summary>
        /// Same labelling for the 16-byte serial register.
        /// </summary>
        public static void MointorOrder_Serial(ref ProductDspt product, Order order, ref string message) {
            message = message + " " + ((OpCode)order.opCode).ToString() + ".SN";
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    break;
                case OpCode.Writ:
                    break;
                default:
                    message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
        }
        /// <summary>
        /// The build string is read-only, so any opcode other than Read is flagged.
        /// </summary>
        public static void MointorOrder_Build_(ref ProductDspt product, Order order, ref string message) {
            message += " " + ((OpCode)order.opCode).ToString() + ".BuildString";
            if (order.opCode != (byte)OpCode.Read) {
                message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
            }
        }
        /// <summary>
        /// Labels calc traffic with the offset above AddrCalc__ and the count in four hex digits,
        /// e.g. Writ.CalcPara.0x0010.0x0020. Unlike the single-register labels it has no leading
        /// space.
        /// </summary>
        public static void MointorOrder_Calc__(ref ProductDspt product, Order order, ref string message) {
            uint offset = order.opAddr - AddrCalc__;
            message += string.Format("{0}.CalcPara.0x{1:X4}.0x{2:X4}", (OpCode)order.opCode, offset, order.nums);
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    break;
                case OpCode.Writ:
                    break;
                default:
                    message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
        }
        /// <summary>
        /// Status is read-only; the label gives the offset above AddrStatus and the count.
        /// </summary>
        public static void MointorOrder_Status(ref ProductDspt product, Order order, ref string message) {
            uint offset = order.opAddr - AddrStatus;
            message += string.Format("{0}.Status.0x{1:X4}.0x{2:X4}", (OpCode)order.opCode, offset, order.nums);
            if (order.opCode != (byte)OpCode.Read) {
                message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
            }
        }
        /// <summary>
        /// Same labelling for the one-byte mute register.
        /// </summary>
        public static void MointorOrder_Mute__(ref ProductDspt product, Order order, ref string message) {
            message += " " + ((OpCode)order.opCode).ToString() + ".RemoteMute";
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    break;
                case OpCode.Writ:
                    break;
                default:
                    message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
        }
        /// <summary>
        /// Alias traffic is labelled UserArea with its offset above AddrAlias.
        /// </summary>
        public static void MointorOrder_Alias_(ref ProductDspt product, Order order, ref string message) {
            uint offset = order.opAddr - AddrAlias;
            message += string.Format("{0}.UserArea.0x{1:X4}.0x{2:X4}", (OpCode)order.opCode, offset, order.nums);
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    break;
                case OpCode.Writ:
                    break;
                default:
                    message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
        }
        /// <summary>
        /// Same labelling for the additional block.
        /// </summary>
        public static void MointorOrder_Addit_(ref ProductDspt product, Order order, ref string message) {
            message += " " + ((OpCode)order.opCode).ToString() + ".RemoteAdditi";
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    break;
                case OpCode.Writ:
                    break;
                default:
                    message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
        }
        public static void MointorOrder_Reset(ref ProductDspt product, Order order, ref string message) {
        }
        /// <summary>
        /// Logs a preset call with the preset number from byte 0 when data is present. A count
        /// other than 2 or an opcode other than Writ is flagged.
        /// </summary>
        public static void MointorOrder_CallP(ref ProductDspt product, Order order, ref string message) {//写入时调用
            message += string.Format("{0}.Call Preset ", (OpCode)order.opCode);
            if (order.opCode == (byte)OpCode.Writ) {
                if (order.data != null) {
                    byte preset = order.data[0];
                    message += " " + preset;
                }
                if (order.nums != 2) {
                    message += " num=" + order.nums + ": Error";
                }
            }
            else {
                message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
            }
        }
        /// <summary>
        /// Logs a preset store with the slot from byte 0; the swap or copy byte is not shown.
        /// </summary>
        public static void MointorOrder_SaveP(ref ProductDspt product, Order order, ref string message) {//复制存储预设
            message += string.Format("{0}.PresetBlock", (OpCode)order.opCode);
            if (order.opCode == (byte)OpCode.Writ) {
                if (order.data != null) {
                    byte preset = order.data[0];
                    message += " " + preset;
                }
                if (order.nums != 2) {
                    message += " num=" + order.nums + ": Error";
                }
            }
            else {
                message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
            }
        }
        /// <summary>
        /// Same labelling for the SDPSW byte.
        /// </summary>
        public static void MointorOrder_SDPSW(ref ProductDspt product, Order order, ref string message) {
            message += " " + ((OpCode)order.opCode).ToString() + ".SDPWS";
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    break;
                case OpCode.Writ:
                    break;
                default:
                    message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
        }
        public static void MointorOrder_CallE(ref ProductDspt product, Order order, ref string message) {
        }
        public static void MointorOrder_SaveE(ref ProductDspt product, Order order, ref string message) {
        }
        /// <summary>
        /// Labels scheme traffic; RCRC is accepted as well as Read and Writ.
        /// </summary>
        public static void MointorOrder_Schme(ref ProductDspt product, Order order, ref string message) {
            uint offset = order.opAddr - AddrSchme;
            message += string.Format("{0}.SchmeArea.0x{1:X4}.0x{2:X4}", (OpCode)order.opCode, offset, order.nums);
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    break;
                case OpCode.Writ:
                    break;
                case OpCode.RCRC:
                    break;
                default:
                    message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
        }
        /// <summary>
        /// Splits the address into bank and offset as AskOrder_Para_ does.
        /// </summary>
        public static void MointorOrder_Para_(ref ProductDspt product, Order order, ref string message) {
            uint offset = order.opAddr - AddrPara_;
            int no = (int)(offset / DsptParaArea.Size);
            // The cache decoder is used when the bank number, cast to byte, equals
            // can_use_para_num.
            if ((byte)(no) == product.state.can_use_para_num) {
                MointorOrder_ParaC(ref product, order, ref message);
                return;
            }
            // The offset inside the bank is taken only after the bank check, since
            // MointorOrder_ParaC works from the raw address.
            offset = offset % (uint)DsptParaArea.Size;
            message += string.Format("{0}.ParaArea.0x{1:X4}.0x{2:X4}", (OpCode)order.opCode, offset, order.nums);
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    break;
                case OpCode.Writ:
                    break;
                case OpCode.RCRC:
                    break;
                default:
                    message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
        }
        /// <summary>
        /// Decodes traffic to the live cache. addrInFunc is the offset in the cache. addrInBank
        /// adds DsppParaTable.para.addres, giving the coordinates the unit Addr values use. Only
        /// Writ does work: it finds the unit covering addrInBank and parses the data into that
        /// model object, leaving paraArea.cache unchanged.
        /// </summary>
        public static void MointorOrder_ParaC(ref ProductDspt product, Order order, ref string message) {
            uint addrInFunc = order.opAddr - AddrPara_;
            addrInFunc %= (uint)DsptParaArea.Size;
            uint addrInBank = (uint)(addrInFunc + DsppParaTable.para.addres);
            message += string.Format("{0}.Cache.0x{1:X4}.0x{2:X4}", (OpCode)order.opCode, addrInFunc, order.nums);
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    break;
                case OpCode.Writ:
                    // A write is decoded only when it is at most 1024 bytes, ends inside the bank
                    // and carries data; the ulong cast keeps the sum from wrapping. Otherwise only
                    // the label is added.
                    if (order.nums <= 1024 && (ulong)(order.nums + addrInFunc) <= (ulong)DsptParaArea.Size && order.data != null && order.data.Length != 0) {
                        ModePara paraDsp = product.paraArea.modePara;
                        int addr1, addr2;
                        // Search order and record sizes match AskOrder_ParaC: input gains and
                        // 20-byte filters first. Then, per output, the gain, filters, two HLC
                        // filters, FIR start/enable pair and taps, 18-byte RMS and 14-byte peak
                        // limiters. The 6-byte mixer entries come last. Calibration values are not
                        // decoded here.
                        for (int i = 0; i < paraDsp.CountIntMid; i++) {
                            GainBass cur = paraDsp.IntPutPart[i].gain;
                            addr1 = (int)(cur.Addr);
                            addr2 = (int)(addr1 + cur.Length);
                            if (addrInBank >= addr1 && addrInBank < addr2) {
                                message += " inpart[" + i + "].gain";
                                // A hit that does not start at the unit's Addr is reported as Addr
                                // Error, and a wrong length as num Error. In both cases the model
                                // is left unchanged.
                                if (addrInBank != addr1) {
                                    message += ": Addr Error";
                                    return;
                                }
                                else if (order.nums != cur.Length) {
                                    message += ": num Error";
                                    return;
                                }
                                // On success the unit's ToString is appended; a rejected parse
                                // appends its Error text instead.
                                message += cur.ArryToData(order.data) ? " " + cur.ToString() : cur.Error;
                                return;
                            }
                            for (int j = 0; j < paraDsp.IntPutPart[i].CountFt; j++) {
                                Filter cur1 = paraDsp.IntPutPart[i].FtArry[j];
                                addr1 = (int)(cur1.Addr);
                                addr2 = (int)(addr1 + 20);
                                if (addrInBank >= addr1 && addrInBank < addr2) {
                                    message += " inpart[" + i + "].Filter[" + j + "]";
                                    if (addrInBank != addr1) {
                                        message += ": Addr Error";
                                        return;
                                    }
                                    else if (order.nums != 20) {
                                        message += ": num Error";
                                        return;
                                    }
                                    message += cur1.ArryToData(order.data) ? cur1.ToString() : cur1.Error;
                                    return;
                                }
                            }
                        }
                        // Output parts are searched after every input part has missed.
                        for (int i = 0; i < paraDsp.CountOutPut; i++) {
                            GainBass cur = paraDsp.OutPutPart[i].gain;
                            addr1 = (int)(cur.Addr);
                            addr2 = (int)(addr1 + cur.Length);
                            if (addrInBank >= addr1 && addrInBank < addr2) {
                                message += " outpart[" + i + "].gain";
                                if (addrInBank != addr1) {
                                    message += ": Addr Error";
                                    return;
                                }
                                else if (order.nums != cur.Length) {
                                    message += ": num Error";
                                    return;
                                }
                                message += cur.ArryToData(order.data) ? " " + cur.ToString() : cur.Error;
                                return;
                            }
                            for (int j = 0; j < paraDsp.OutPutPart[i].CountFt; j++) {
                                Filter cur1 = paraDsp.OutPutPart[i].FtArry[j];
                                addr1 = (int)(cur1.Addr);
                                addr2 = (int)(addr1 + 20);
                                if (addrInBank >= addr1 && addrInBank < addr2) {
                                    message += " outpart[" + i + "].Filter[" + j + "]";
                                    if (addrInBank != addr1) {
                                        message += ": Addr Error";
                                        return;
                                    }
                                    else if (order.nums != 20) {
                                        message += ": num Error";
                                        return;
                                    }
                                    message += cur1.ArryToData(order.data) ? cur1.ToString() : cur1.Error;
                                    return;
                                }
                            }
                            // Two HLC filters per output, each with its own object-defined length.
                            for (int j = 0; j < 2; j++) {
                                FilterHLCBass cur2 = paraDsp.OutPutPart[i].FtArryHL[j];
                                addr1 = (int)(cur2.Addr);
                                addr2 = (int)(addr1 + cur2.Length);
                                if (addrInBank >= addr1 && addrInBank < addr2) {
                                    message += " outpart[" + i + "].FilterHLC[" + j + "]";
                                    if (addrInBank != addr1) {
                                        message += ": Addr Error";
                                        return;
                                    }
                                    else if (order.nums != cur2.Length) {
                                        message += ": num Error";
                                        return;
                                    }
                                    message += cur2.ArryToData(order.data) ? " " + cur2.ToString() : cur2.Error;
                                    return;
                                }
                            }
                            {
                                // The first 2 bytes of the FIR record are start and enable; a
                                // write must cover exactly those 2 bytes.
                                Fir fir = paraDsp.OutPutPart[i].fir;
                                addr1 = (int)(fir.Addr + 0);
                                addr2 = (int)(addr1 + 2);
                                if (addrInBank >= addr1 && addrInBank < addr2) {
                                    message += " outpart[" + i + "].Fir";
                                    if (addrInBank != addr1) {
                                        message += ": Addr Error";
                                    }
                                    else if (order.nums != 2) {
                                        message += ": num Error";
                                    }
                                    else {
                                        fir.start = (order.data[0]);
                                        fir.enable = (order.data[1]);
                                        message += " start=" + fir.start + " enable=" + fir.enable;
                                    }
                                    return;
                                }

                                addr1 = (int)(fir.Addr + 2);
                                addr2 = (int)(addr1 + fir.Length - 2);
                                if (addrInBank >= addr1 && addrInBank < addr2) {
                                    message += " outpart[" + i + "].Fir";
                                    uint offset = (uint)(addrInBank - addr1);
                                    // Taps are floats, so offset and count must be multiples of 4
                                    // and the write must end inside the tap range. For example, 8
                                    // bytes at the first tap set HnDsp[0] and HnDsp[1] and log "
                                    // Hn[0 - 2]".
                                    if ((offset & 0x03) != 0) {
                                        message += ": Addr Error";
                                    }
                                    else if ((order.nums & 0x03) != 0) {
                                        message += ": num Error";
                                    }
                                    else if ((addrInBank + order.nums) > addr2) {
                                        message += ": Addr & num Error";
                                    }
                                    else {
                                        offset >>= 2;
                                        for (uint j = 0; (j << 2) < order.nums; j++) {
                                            fir.HnDsp[(int)(offset + j)] = System.BitConverter.ToSingle(order.data, (int)j << 2);
                                        }
                                        message += " Hn[" + offset + " - " + (offset + (order.nums >> 2)) + "]";
                                    }
                                    return;
                                }
                            }
                            {
                                // RMS limiter record of 18 bytes; the peak limiter below is 14.
                                LimiterRms limiterRms = paraDsp.OutPutPart[i].rmsl;
                                addr1 = (int)(limiterRms.Addr);
                                addr2 = (int)(addr1 + 18);
                                if (addrInBank >= addr1 && addrInBank < addr2) {
                                    message += " outpart[" + i + "].limiterRms";
                                    if (addrInBank != addr1) {
                                        message += ": Addr Error";
                                        return;
                                    }
                                    else if (order.nums != 18) {
                                        message += ": num Error";
                                        return;
                                    }
                                    message += limiterRms.ArryToData(order.data) ? " " + limiterRms.ToString() : limiterRms.Error;
                                    return;
                                }
                            }
                            {
                                LimiterPeak limiterPeak = paraDsp.OutPutPart[i].peak;
                                addr1 = (int)(limiterPeak.Addr);
                                addr2 = (int)(addr1 + 14);
                                if (addrInBank >= addr1 && addrInBank < addr2) {
                                    message += " outpart[" + i + "].limiterPeak";
                                    if (addrInBank != addr1) {
                                        message += ": Addr Error";
                                        return;
                                    }
                                    else if (order.nums != 14) {
                                        message += ": num Error";
                                        return;
                                    }
                                    message += limiterPeak.ArryToData(order.data) ? " " + limiterPeak.ToString() : limiterPeak.Error;
                                    return;
                                }
                            }
                        }
                        {
                            // Mixer entries start one byte past mixerNM.Addr, and the entry index
                            // is the byte offset from there divided by 6.
                            addr1 = (int)(paraDsp.mixerNM.Addr + 1);
                            addr2 = (int)(addr1 + paraDsp.mixerNM.Length);
                            if (addrInBank >= addr1 && addrInBank < addr2) {
                                message += " MixerNxM";
                                uint offset = (uint)(addrInBank - addr1);
                                if ((offset % 6) != 0) {
                                    message += ": Addr Error";
                                }
                                else if (order.nums != 6) {
                                    message += ": num Error";
                                }
                                else {
                                    offset /= 6;
                                    paraDsp.mixerNM.mixer[(int)offset].ArrayToData(order.data);
                                    message += ".mix[" + offset + "] " + paraDsp.mixerNM.mixer[(int)offset].ToString();
                                }
                                return;
                            }
                        }
                        // Reached when the write passes the size checks but no unit covers its
                        // address.
                        message += ": 未找到地址对应的DSP功能单元";
                        break;
                    }
                    break;
                case OpCode.RCRC:
                    break;
                default:
                    message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
        }
        /// <summary>
        /// Labels environment traffic with the offset inside its bank; the bank number is not
        /// shown.
        /// </summary>
        public static void MointorOrder_Envr_(ref ProductDspt product, Order order, ref string message) {
            uint addr = order.opAddr;
            addr -= AddrEnvr_;
            addr = addr % (uint)DsptEnvrArea.Size;
            message += string.Format("{0}.EnvrArea.0x{1:X4}.0x{2:X4}", (OpCode)order.opCode, addr, order.nums);
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    break;
                case OpCode.Writ:
                    break;
                case OpCode.RCRC:
                    break;
                default:
                    message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
        }
        /// <summary>
        /// Labels MCU traffic with the offset above AddrMcu__.
        /// </summary>
        public static void MointorOrder_Mcu__(ref ProductDspt product, Order order, ref string message) {
            uint addr = order.opAddr;
            addr -= AddrMcu__;
            message += string.Format("{0}.MCU.0x{1:X4}.0x{2:X4}", (OpCode)order.opCode, addr, order.nums);
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    break;
                case OpCode.Writ:
                    break;
                case OpCode.RCRC:
                    break;
                default:
                    message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
        }
        /// <summary>
        /// Decodes the function-unit fields straight from opAddr; bits 12-23 of AddrFuncs are zero,
        /// so no base subtraction is needed. A 20-byte write to OutMid channel 1, IIR index 3 is
        /// labelled Writ.OutMid[1].IIR[3].0x14.
        /// </summary>
        public static void MointorOrder_Funcs(ref ProductDspt product, Order order, ref string message) {
            uint addr = order.opAddr;
            uint chan = (addr >> 20) & 15;
            DestGrop grop = (DestGrop)((addr >> 16) & 15);
            DestFunc func = (DestFunc)((addr >> 12) & 15);
            uint indx = addr & 0xFFF;

            message += string.Format("{0}.{1}[{2}].{3}[{4}].0x{5:X2}", (OpCode)order.opCode, grop, chan, func, indx, order.nums);
        }
        /// <summary>
        /// Routes like AskOrder but as one if/else chain, so exactly one branch runs. The scheme
        /// test stops at AddrSchme + DsppSchmeArea.Size rather than AddrPara_. Addresses in the
        /// scheme window at or past that size therefore reach the unhandled note.
        /// </summary>
        public static void MointorOrder(ref ProductDspt product, Order order, ref string message) {
            uint opAddr = order.opAddr;
            if (opAddr == PackDspBase.AddrIdent1) {
                MointorOrder_Ident1(ref product, order, ref message);
            }
            else if (opAddr == PackDspBase.AddrSerial) {
                MointorOrder_Serial(ref product, order, ref message);
            }
            else if (opAddr == PackDspBase.AddrIdent2) {
                MointorOrder_Ident2(ref product, order, ref message);
            }
            else if (opAddr == PackDspBase.AddrBuild_) {
                MointorOrder_Build_(ref product, order, ref message);
            }

            else if (opAddr >= PackDspBase.AddrCalc__ && opAddr < PackDspBase.AddrStatus) {
                MointorOrder_Calc__(ref product, order, ref message);
            }
            else if (opAddr >= PackDspBase.AddrStatus && opAddr < AddrAlias) {
                MointorOrder_Status(ref product, order, ref message);
            }
            else if (opAddr >= AddrAlias && opAddr < PackDspBase.AddrMute__) {
                MointorOrder_Alias_(ref product, order, ref message);
            }
            else if (opAddr == PackDspBase.AddrMute__) {
                MointorOrder_Mute__(ref product, order, ref message);
            }
            else if (opAddr == AddrAddit) {
                MointorOrder_Addit_(ref product, order, ref message);
            }
            else if (opAddr == AddrReset) {
                MointorOrder_Reset(ref product, order, ref message);
            }
            else if (opAddr == AddrCallP) {
                MointorOrder_CallP(ref product, order, ref message);
            }
            else if (opAddr == AddrSaveP) {
                MointorOrder_SaveP(ref product, order, ref message);
            }
            else if (opAddr == AddrSDPSW) {
                MointorOrder_SDPSW(ref product, order, ref message);
            }
            else if (opAddr >= AddrSchme && opAddr < AddrSchme + DsppSchmeArea.Size) {
                MointorOrder_Schme(ref product, order, ref message);
            }
            else if (opAddr >= AddrPara_ && opAddr < AddrEnvr_) {
                MointorOrder_Para_(ref product, order, ref message);
            }
            else if (opAddr >= AddrEnvr_ && opAddr < AddrMcu__) {
                MointorOrder_Envr_(ref product, order, ref message);
            }
            else if (opAddr >= AddrMcu__ && opAddr < AddrFuncs) {
                MointorOrder_Mcu__(ref product, order, ref message);
            }
            else if (opAddr >= AddrFuncs && opAddr < AddrEnd__) {
                MointorOrder_Funcs(ref product, order, ref message);
            }
            else {
                // Unmatched addresses are logged with op, address and count and marked as
                // unhandled.
                message += string.Format("{0}.0x{1:X4}.0x{2:X4}未处理", (OpCode)order.opCode, opAddr, order.nums);
            }
        }
    }
}
