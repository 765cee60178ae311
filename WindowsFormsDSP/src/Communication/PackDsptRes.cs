/*
 * Applies replies to requests this program sent: ResOrder routes each reply Order by address, and
 * the handlers copy the returned bytes into the ProductDspt model. Only Read replies carry data to
 * apply, so every handler ignores other opcodes. Acknowledgements of writes, calls and saves
 * change nothing. Most bank-area replies land in the stored banks when product.isReadWrite is set
 * and in the live working arrays otherwise, while name reads fill the paraName and envrName lists.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP.Communication {
    public partial class PackDspt : PackDspBase {
        /// <summary>
        /// Decodes the 50-byte field as UTF-8 and drops every NUL, so the device's zero padding
        /// disappears. The property is assigned only when the text changed.
        /// </summary>
        static void ResOrder_Ident1(ref ProductDspt product, Order order, ref string message) {
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            string ss = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
            if (product.Ident1 != ss) {
                product.Ident1 = ss;
            }
        }
        /// <summary>
        /// Same handling for Ident2.
        /// </summary>
        static void ResOrder_Ident2(ref ProductDspt product, Order order, ref string message) {
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            string ss = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
            if (product.Ident2 != ss) {
                product.Ident2 = ss;
            }
        }
        /// <summary>
        /// Hands the raw 16 bytes to SnSet.
        /// </summary>
        static void ResOrder_Serial(ref ProductDspt product, Order order, ref string message) {
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            product.SnSet(order.data);
        }
        /// <summary>
        /// The build string is decoded as ASCII, not UTF-8, so bytes above 0x7F come out as '?'.
        /// </summary>
        static void ResOrder_Build_(ref ProductDspt product, Order order, ref string message) {
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            string ss = System.Text.Encoding.ASCII.GetString(order.data).Replace("\0", "");
            if (product.Build.build != ss) {
                product.Build.build = ss;
            }
        }
        /// <summary>
        /// Accepts only a reply that ends exactly at the block end, offset + nums =
        /// CalcParaDspp.Size - 6. It then rebuilds the 6-byte header locally, startBlock in bytes
        /// 0-3 and the CRC16_1021 of the received body in bytes 4-5, ahead of the body at byte 6.
        /// ArryToData therefore sees a complete block.
        /// </summary>
        private static void ResOrder_Calc__(ref ProductDspt product, Order order, ref string message) {
            uint offset = order.opAddr - AddrCalc__;
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            if (offset + order.nums == CalcParaDspp.Size - 6 && order.data.Length >= order.nums) {
                ushort crc = CRC.CRC16_1021(0x0000, order.data, 0, order.nums);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(CalcParaBase.startBlock), 0, product.calcPara.arry, 0, 4);
                System.Buffer.BlockCopy(System.BitConverter.GetBytes(crc), 0, product.calcPara.arry, 4, 2);
                System.Buffer.BlockCopy(order.data, 0, product.calcPara.arry, 6, order.nums);
                product.calcPara.ArryToData();
            }
        }
        /// <summary>
        /// The status struct is replaced only when the reply has exactly
        /// Marshal.SizeOf(product.state) bytes. Any other length is logged in hex and the old state
        /// kept.
        /// </summary>
        static void ResOrder_Status(ref ProductDspt product, Order order, ref string message) {
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
			int length = System.Runtime.InteropServices.Marshal.SizeOf(product.state);
			if (length == order.data.Length) {
                product.state = (StateDspt)Converter.BytesToStruct(order.data, length, typeof(StateDspt));
			} else {
                message += "状态监控字节数：" + order.data.Length.ToString("X") + "\n";
			}
		}
		/// <summary>
		/// Recognises two fields by exact offset and count. A changed alias1 updates the model and
		/// raises M_PRODUCT_IDENT through MessageEvent when a handler is attached; an unchanged
		/// name raises nothing.
		/// </summary>
		static void ResOrder_Alias(ref ProductDspt product, Order order, ref string message) {
            uint offset = order.opAddr - AddrAlias;
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            if (offset == AlisAreaDsppTable.alias1.addres && order.nums == AlisAreaDsppTable.alias1.length) {
                string ss = Encoding.UTF8.GetString(order.data).Replace("\0", "");
                if (product.alisArea.Alias1 != ss) {
                    product.alisArea.Alias1 = ss;
                    OneValueMessage<ProductBase> msg = new OneValueMessage<ProductBase>(product);
                    product.MessageEvent?.Invoke(new P2P(MsgSource.Product), MSG_TYPE.M_PRODUCT_IDENT, msg);
                }
            }
            // keydir stores byte 0, and only when the reply is not empty.
            if (offset == AlisAreaDsppTable.keydir.addres && order.nums == AlisAreaDsppTable.keydir.length && order.data.Length > 0) {
                product.alisArea.keyDir = order.data[0];
            }
        }
        /// <summary>
        /// Only a one-byte reply updates StatusMute.
        /// </summary>
        private static void ResOrder_Mute(ref ProductDspt product, Order order, ref string message) {
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            if (order.nums != 1) {
                return;
            }
            product.StatusMute = order.data[0];
		}
        /// <summary>
        /// Copies the smallest of nums, the received length and the local array length, then
        /// re-parses. A short reply leaves the tail of the array as it was.
        /// </summary>
        private static void ResOrder_Addit(ref ProductDspt product, Order order, ref string message) {
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            int length = Math.Min(Math.Min((int)order.nums, order.data.Length), product.additional.array.Length);
            System.Buffer.BlockCopy(order.data, 0, product.additional.array, 0, length);
            product.additional.ArryToData();
        }
        /// <summary>
        /// Only a one-byte reply updates StatusPower.
        /// </summary>
        private static void ResOrder_SDPSW(ref ProductDspt product, Order order, ref string message) {
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            if (order.nums != 1) {
                return;
            }
            product.StatusPower = order.data[0];
        }
        /// <summary>
        /// Allocates schmeArea.arry at DsppSchmeArea.Size when it is missing or another size, then
        /// places the reply at its offset. A reply that would run past the end is dropped whole.
        /// </summary>
        static void ResOrder_Schme(ref ProductDspt product, Order order, ref string message) {
            uint offset = order.opAddr - AddrSchme;
            if (order.opCode == (byte)OpCode.Read) {
                if (product.schmeArea.arry == null || product.schmeArea.arry.Length != DsppSchmeArea.Size) {
                    product.schmeArea.arry = new byte[DsppSchmeArea.Size];
                }
                if (offset + order.data.Length > product.schmeArea.arry.Length) {
                    return;
                }
                System.Array.Copy(order.data, 0, product.schmeArea.arry, offset, order.data.Length);
            }
        }
        /// <summary>
        /// Splits the address into bank and offset as AskOrder_Para_ does, then routes the reply by
        /// what was read.
        /// </summary>
        private static void ResOrder_Para_(ref ProductDspt product, Order order, ref string message) {
            uint offset = order.opAddr - AddrPara_;
            byte no = (byte)(offset / DsptParaArea.Size);
            offset = offset % (uint)DsptParaArea.Size;
            if (order.opCode == (byte)OpCode.Read) {
                // A reply starting at name3's offset is treated as a name read. The name bytes
                // become paraName[no] with NUL, U+F8F5 and U+FFFD removed, and an empty result is
                // shown as Null. The two bytes after the name, requested by
                // NewPackParaAreaNameRead, become paraPcrc[no].
                if (offset == DsppParaTable.name3.addres) {
                    if (order.data.Length >= DsppParaTable.name3.length) {
                        string ss = System.Text.Encoding.UTF8.GetString(order.data, 0, DsppParaTable.name3.length);
                        ss = Regex.Replace(ss, @"(\0|\uF8F5|\uFFFD)", "");
                        product.paraName[no] = ss == "" ? "Null" : ss;
                    }
                    if (order.data.Length >= DsppParaTable.name3.length + 2) {
                        product.paraPcrc[no] = BitConverter.ToUInt16(order.data, DsppParaTable.name3.length + 0);
                    }
                }
                else {
                    // In read-write mode the reply goes into the stored bank array. A bank number
                    // above can_use_para_num is clamped to it, and ParaArraySet(no) runs before
                    // the copy.
                    if (product.isReadWrite) {
                        if (no > product.state.can_use_para_num) {
                            no = product.state.can_use_para_num;
                        }
                        product.ParaArraySet(no);
                        if (offset + order.data.Length <= product.paraAreaArray[no].arry.Length) {
                            System.Array.Copy(order.data, 0, product.paraAreaArray[no].arry, offset, order.data.Length);
                        }
                        return;
                    }
                    // Otherwise every bank up to the staging bank is copied into the single live
                    // array paraArea.arry, so reading any of those banks replaces the live copy.
                    if (no <= product.state.can_use_para_num) {
                        if (offset + order.data.Length <= product.paraArea.arry.Length) {
                            System.Array.Copy(order.data, 0, product.paraArea.arry, offset, order.data.Length);
                        }
                        return;
                    }
                    // Bank can_use_para_num + 1 is the cache. It is allocated at DsptParaArea.Size
                    // - para.addres bytes, the length AskOrder_CallP fills, and the reply offset
                    // indexes it directly.
                    if (no == (product.state.can_use_para_num + 1)) {
                        int length = DsptParaArea.Size - (int)DsppParaTable.para.addres;
                        if (product.paraArea.cache == null || product.paraArea.cache.Length != length) {
                            product.paraArea.cache = new byte[length];
                        }
                        if (offset + order.data.Length <= product.paraArea.cache.Length) {
                            System.Array.Copy(order.data, 0, product.paraArea.cache, offset, order.data.Length);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Splits the address like ResOrder_Para_. A 4-byte reply at the start record goes to
        /// arry_block. A reply of exactly name2's length at name2's offset becomes envrName[no],
        /// filtered like parameter names.
        /// </summary>
        private static void ResOrder_Envr_(ref ProductDspt product, Order order, ref string message) {
            uint offset = order.opAddr - AddrEnvr_;
            int no = (int)(offset / DsptEnvrArea.Size);
            offset = offset % (uint)DsptEnvrArea.Size;
            if (order.opCode == (byte)OpCode.Read) {
                if (offset == DsptEnvrTable.start.addres && order.data.Length == 4) {
                    product.envrArea.arry_block = new byte[order.data.Length];
                    Array.Copy(order.data, 0, product.envrArea.arry_block, offset, order.data.Length);
                }
                else if (offset == DsptEnvrTable.name2.addres && order.data.Length == DsptEnvrTable.name2.length) {
                    string ss = System.Text.Encoding.UTF8.GetString(order.data);
                    ss = Regex.Replace(ss, @"(\0|\uF8F5|\uFFFD)", "");
                    product.envrName[no] = ss == "" ? "Null" : ss;
                }
                else {
                    // Other replies go to the stored bank in read-write mode, with the bank
                    // clamped to the last entry of envrAreaArray. Otherwise they go to the live
                    // envrArea.arry.
                    if (product.isReadWrite) {
                        if (no >= product.envrAreaArray.Length) {
                            no = (byte)(product.envrAreaArray.Length - 1);
                        }
                        product.EnvrArraySet(no);
                        if (offset + order.data.Length <= product.envrAreaArray[no].arry.Length) {
                            System.Array.Copy(order.data, 0, product.envrAreaArray[no].arry, offset, order.data.Length);
                        }
                        return;
                    }
                    if (offset + order.data.Length <= product.envrArea.arry.Length) {
                        System.Array.Copy(order.data, 0, product.envrArea.arry, offset, order.data.Length);
                    }
                }
            }
        }
        /// <summary>
        /// Applies MCU reads only when the local image is 114688 bytes, the reply ends inside it
        /// and it carries no more than nums bytes.
        /// </summary>
        private static void ResOrder_Mcu__(ref ProductDspt product, Order order, ref string message) {
            uint offset = order.opAddr - AddrMcu__;
            if (order.opCode == (byte)OpCode.Read) {
                if (offset + order.nums <= 114688 && product.mcu.Size == 114688 && order.data.Length <= order.nums) {
                    System.Array.Copy(order.data, 0, product.mcu.arry_mcu, offset, order.data.Length);
                }
            }
        }

        /// <summary>
        /// Applies read replies from function units to the model objects, decoding the fields from
        /// opAddr like the other handlers. Each target is checked against its channel or index
        /// count, and null limiter parts are skipped. Group and function pairs without a case are
        /// ignored.
        /// </summary>
        static void ResOrder_Funcs(ref ProductDspt product, Order order, ref string message) {
            uint addr = order.opAddr;
            uint chan = (addr >> 20) & 15;
            DestGrop grop = (DestGrop)((addr >> 16) & 15);
            DestFunc func = (DestFunc)((addr >> 12) & 15);
            uint indx = addr & 0xFFF;

            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            switch (grop) {
                case DestGrop.Router:
                    switch (func) {
                        case DestFunc.Mixer:
                            if (product.paraArea.modePara.mixerNM != null && indx < product.paraArea.modePara.mixerNM.mixer.Length) {
                                product.paraArea.modePara.mixerNM.mixer[indx].ArrayToData(order.data);
                            }
                            break;
                        case DestFunc.Gain:
                            CaliValue cv = product.paraArea.modePara.calibration.Get((int)indx);
                            if (cv != null) {
                                // The calibration value is read as a float from bytes 0 to 3.
                                cv.value = BitConverter.ToSingle(order.data, 0);
                            }
                            break;
                    }
                    break;
                case DestGrop.IntEnv:
                    switch (func) {
                        case DestFunc.Gain:
                            if (chan < product.paraArea.modePara.CountIntEnv) {
                                product.paraArea.modePara.IntEnvPart[chan].gain.ArryToData(order.data);
                            }
                            break;
                        case DestFunc.IIR:
                            if (chan < product.paraArea.modePara.CountIntEnv && indx < product.paraArea.modePara.IntEnvPart[chan].CountFt) {
                                product.paraArea.modePara.IntEnvPart[chan].FtArry[indx].ArryToData(order.data);
                            }
                            break;
                        case DestFunc.Ident:
                            // The environment name is decoded as UTF-8 with NULs removed;
                            // envrArea.arry is not touched.
                            product.envrArea.name2 = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
                            break;
                    }
                    break;
                case DestGrop.IntMid:
                    if (chan >= product.paraArea.modePara.CountIntMid) {
                        break;
                    }
                    switch (func) {
                        case DestFunc.Gain:
                            product.paraArea.modePara.IntPutPart[chan].gain.ArryToData(order.data);
                            break;
                        case DestFunc.IIR:
                            if (indx < product.paraArea.modePara.IntPutPart[chan].CountFt) {
                                product.paraArea.modePara.IntPutPart[chan].FtArry[indx].ArryToData(order.data);
                            }
                            break;
                    }
                    break;
                case DestGrop.OutMid:
                    if (chan >= product.paraArea.modePara.CountOutPut) {
                        break;
                    }
                    OutPutPara OutputPart = product.paraArea.modePara.OutPutPart[chan];
                    switch (func) {
                        case DestFunc.Gain:
                            OutputPart.gain.ArryToData(order.data);
                            break;
                        case DestFunc.IIR:
                            if (indx < OutputPart.CountFt) {
                                OutputPart.FtArry[indx].ArryToData(order.data);
                            }
                            break;
                        case DestFunc.HLC:
                            if (indx < 2) {
                                OutputPart.FtArryHL[indx].ArryToData(order.data);
                            }
                            break;
                        case DestFunc.FirEn:
                            if (order.data.Length >= 2) {
                                // From a FirEn reply only the enable byte, byte 1, is applied;
                                // start is left unchanged.
                                OutputPart.fir.enable = order.data[1];
                            }
                            break;
                        case DestFunc.FirHn:
                            if (indx < OutputPart.fir.Count) {
                                OutputPart.fir.ArryToData((int)indx, order.data);
                            }
                            break;
                    }
                    break;
                case DestGrop.Limitr:
                    if (chan >= product.paraArea.modePara.CountOutPut) {
                        break;
                    }
                    OutPutPara Limitr = product.paraArea.modePara.OutPutPart[chan];
                    switch (func) {
                        case DestFunc.IIR:
                            if (indx < Limitr.CountFtRms) {
                                Limitr.FtArryRmsl[indx].ArryToData(order.data);
                            }
                            break;
                        case DestFunc.Rmsl:
                            if (Limitr.rmsl != null) {
                                Limitr.rmsl.ArryToData(order.data);
                            }
                            break;
                        case DestFunc.Peak:
                            if (Limitr.peak != null) {
                                Limitr.peak.ArryToData(order.data);
                            }
                            break;
                        case DestFunc.Damp:
                            if (Limitr.damp != null) {
                                Limitr.damp.ArryToData(order.data);
                            }
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Routes one reply by address in a single if/else chain. Reset, call, save and identify
        /// addresses have empty branches, so their acknowledgements are consumed without changes
        /// and without the unhandled note.
        /// </summary>
        public static void ResOrder(ref ProductDspt product, Order order, ref string message) {
            uint opAddr = order.opAddr;
            if (opAddr == AddrIdent1) {
                ResOrder_Ident1(ref product, order, ref message);
            }
            else if (opAddr == AddrIdent2) {
                ResOrder_Ident2(ref product, order, ref message);
            }
            else if (opAddr == AddrSerial) {
                ResOrder_Serial(ref product, order, ref message);
            }
            else if (opAddr == AddrBuild_) {
                ResOrder_Build_(ref product, order, ref message);
            }

            else if (opAddr >= AddrCalc__ && opAddr < AddrStatus) {
                ResOrder_Calc__(ref product, order, ref message);
            }
            else if (opAddr >= AddrStatus && opAddr < AddrAlias) {
                ResOrder_Status(ref product, order, ref message);
            }
            else if (opAddr >= AddrAlias && opAddr < AddrMute__) {
                ResOrder_Alias(ref product, order, ref message);
            }
			else if (opAddr == AddrMute__) {
                ResOrder_Mute(ref product, order, ref message);
			}
			else if (opAddr == AddrAddit) {
                ResOrder_Addit(ref product, order, ref message);
			}
			else if (opAddr == AddrReset) {
            }
			else if (opAddr == AddrCallP) {
            }
			else if (opAddr == AddrSaveP) {
            }
			else if (opAddr == AddrSDPSW) {
                ResOrder_SDPSW(ref product, order, ref message);
			}
			else if (opAddr == AddrCallE) {
            }
			else if (opAddr == AddrSaveE) {
			}
			else if (opAddr == AddrIdify) {
			}
			else if (opAddr >= AddrSchme && opAddr < AddrPara_) {
                ResOrder_Schme(ref product, order, ref message);
            }
			else if (opAddr >= AddrPara_ && opAddr < AddrEnvr_) {
                ResOrder_Para_(ref product, order, ref message);
            }
            else if (opAddr >= AddrEnvr_ && opAddr < AddrMcu__) {
                ResOrder_Envr_(ref product, order, ref message);
            }
            else if (opAddr >= AddrMcu__ && opAddr < AddrFuncs) {
                ResOrder_Mcu__(ref product, order, ref message);
            }
            else if (opAddr >= AddrFuncs && opAddr < AddrEnd__ - 1) {
                ResOrder_Funcs(ref product, order, ref message);
            }
            else {
                // Any other address is logged in hex and marked as unhandled.
                message += "Addr: 0x" + opAddr.ToString("X") + "未处理\n";
            }
        }
    }
}
