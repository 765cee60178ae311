/*
 * Plays the device side of the protocol: AskOrder routes an incoming Order by address to a handler
 * that reads or changes the ProductDspt model and returns a reply Order. A reply always echoes
 * opCode and opAddr. nums, and data for reads, are filled only when the request passes the
 * handler's checks, so a refused request comes back without a count or with 0. Handlers append log
 * text to message. Stored banks, the staging bank at can_use_para_num or can_use_envr_num, and the
 * live working arrays are separate, and the call, save and area handlers move bytes between them.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace WindowsFormsDSP.Communication {
    public partial class PackDspt : PackDspBase {
        /// <summary>
        /// Serves Ident1 as a fixed 50-byte field. A read returns the UTF-8 text, zero-padded or
        /// cut to 50 bytes. A write stores the received text with every NUL removed. Any other
        /// count leaves the reply without data and logs the count in hex.
        /// </summary>
        static Order AskOrder_Ident1(ref ProductDspt product, Order order, ref string message) {
            string msg = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            // The count is checked before the op switch, so a wrong count is logged even when the
            // opcode is also bad.
            if (order.nums != 50) {
                msg = string.Format("Error:num=0x{0:X4}", order.nums);
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    if (order.nums == 50) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[reOrder.nums];
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(product.Ident1);
                        int len = bytes.Length < reOrder.nums ? bytes.Length : reOrder.nums;
                        System.Buffer.BlockCopy(bytes, 0, reOrder.data, 0, len);
                    }
                    break;
                case OpCode.Writ:
                    if (order.nums == 50) {
                        reOrder.nums = order.nums;
                        // GetString decodes every received byte; only NUL characters are removed,
                        // so the stored text has no padding.
                        product.Ident1 = Encoding.UTF8.GetString(order.data).Replace("\0", "");
                    }
                    break;
                default:
                    msg += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            // The log line names the operation and the field; msg is empty on success.
            message += string.Format("{0}.Ident1 {1}\n", (OpCode)order.opCode, msg);
            return reOrder;
        }
        /// <summary>
        /// Same rules as AskOrder_Ident1, for Ident2 and product.Ident2.
        /// </summary>
        static Order AskOrder_Ident2(ref ProductDspt product, Order order, ref string message) {
            string msg = "";

            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            if (order.nums != 50) {
                msg = string.Format(" Error:num=0x{0:X4}", order.nums);
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    if (order.nums == 50) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[reOrder.nums];
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(product.Ident2);
                        int len = bytes.Length < reOrder.nums ? bytes.Length : reOrder.nums;
                        System.Buffer.BlockCopy(bytes, 0, reOrder.data, 0, len);
                    }
                    break;
                case OpCode.Writ:
                    if (order.nums == 50) {
                        reOrder.nums = order.nums;
                        product.Ident2 = Encoding.UTF8.GetString(order.data).Replace("\0", "");
                    }
                    break;
                default:
                    msg += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.Ident2 {1}\n", (OpCode)order.opCode, msg);
            return reOrder;
        }
        /// <summary>
        /// The serial is exactly 16 bytes. Reads copy snArray as it is, and writes hand the
        /// received bytes to SnSet. A read needs snArray to hold at least 16 bytes.
        /// </summary>
        static Order AskOrder_Serial(ref ProductDspt product, Order order, ref string message) {
            string msg = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            if (order.nums != 16) {
                msg = string.Format(" Error:num=0x{0:X4}", order.nums);
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    if (order.nums == 16) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[reOrder.nums];
                        System.Buffer.BlockCopy(product.snArray, 0, reOrder.data, 0, reOrder.nums);
                    }
                    break;
                case OpCode.Writ:
                    if (order.nums == 16) {
                        reOrder.nums = order.nums;
                        product.SnSet(order.data);
                    }
                    break;
                default:
                    msg += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.SN {1}\n", (OpCode)order.opCode, msg);
            return reOrder;
        }
        /// <summary>
        /// The build string is read-only: only Read with a count of 128 is answered, and a write is
        /// logged as a bad opcode.
        /// </summary>
        static Order AskOrder_Build_(ref ProductDspt product, Order order, ref string message) {
            string msg = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            if (order.nums != 128) {
                msg = string.Format(" Error:num=0x{0:X4}", order.nums);
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    if (order.nums == 128) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[reOrder.nums];
                        // The text comes from product.Build.build as UTF-8, zero-padded or cut to
                        // 128 bytes.
                        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(product.Build.build);
                        int len = bytes.Length < reOrder.nums ? bytes.Length : reOrder.nums;
                        System.Buffer.BlockCopy(bytes, 0, reOrder.data, 0, len);
                    }
                    break;
                default:
                    msg += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.BuildString {1}\n", (OpCode)order.opCode, msg);
            return reOrder;
        }
        /// <summary>
        /// Serves the calculation block relative to AddrCalc__. The first 6 bytes of calcPara.arry
        /// cannot be addressed, so request offset k maps to arry[6 + k] and the limit is
        /// CalcParaDspp.Size - 6. For example, offset 0x10 with 0x20 bytes touches
        /// arry[0x16..0x35].
        /// </summary>
        static Order AskOrder_Calc__(ref ProductDspt product, Order order, ref string message) {
            string msg = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            // AskOrder calls this only for addresses from AddrCalc__ up to AddrStatus, so the
            // unsigned subtraction gives the distance into the block.
            uint offset = order.opAddr - AddrCalc__;
            if (offset + order.nums > CalcParaDspp.Size - 6) {
                msg = "Error:Over ";
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    if (offset + order.nums <= CalcParaDspp.Size - 6) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[reOrder.nums];
                        System.Buffer.BlockCopy(product.calcPara.arry, 6 + (int)offset, reOrder.data, 0, (int)reOrder.nums);
                    }
                    break;
                case OpCode.Writ:
                    if (offset + order.nums <= CalcParaDspp.Size - 6) {
                        reOrder.nums = order.nums;
                        System.Buffer.BlockCopy(order.data, 0, product.calcPara.arry, 6 + (int)offset, (int)order.nums);
                        // After a write the model fields are refreshed from arry through
                        // ArryToDataNoCheck; the 6 header bytes stay as they were.
                        product.calcPara.ArryToDataNoCheck();
                    }
                    break;
                default:
                    msg += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.CalcPara.0x{1:X4}.0x{2:X4} {3}\n", (OpCode)order.opCode, offset, order.nums, msg);
            return reOrder;
        }
        /// <summary>
        /// Status is read-only. The requested slice is cut from
        /// Converter.StructToBytes(product.state), and the bound is Marshal.SizeOf of that struct.
        /// </summary>
        static Order AskOrder_Status(ref ProductDspt product, Order order, ref string message) {
            string msg = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            uint offset = order.opAddr - AddrStatus;
            int length = System.Runtime.InteropServices.Marshal.SizeOf(product.state);
            if (offset + order.nums > length) {
                msg = string.Format(" Error:num=0x{0:X4}", order.nums);
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    if (offset + order.nums <= length) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[reOrder.nums];
                        // The struct is serialised afresh on every read, and the slice starts at
                        // the request offset.
                        byte[] bytes = Converter.StructToBytes(product.state);
                        System.Buffer.BlockCopy(bytes, (int)offset, reOrder.data, 0, (int)reOrder.nums);
                    }
                    break;
                default:
                    msg += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.Status.0x{1:X4}.0x{2:X4} {3}\n", (OpCode)order.opCode, offset, order.nums, msg);
            return reOrder;
        }
        /// <summary>
        /// Mute is a single byte backed by product.StatusMute for both read and write.
        /// </summary>
        static Order AskOrder_Mute__(ref ProductDspt product, Order order, ref string message) {
            string msg = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            if (order.nums != 1) {
                msg = string.Format(" Error:num=0x{0:X4}", order.nums);
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    if (order.nums == 1) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[reOrder.nums];
                        reOrder.data[0] = product.StatusMute;
                    }
                    break;
                case OpCode.Writ:
                    if (order.nums == 1) {
                        reOrder.nums = order.nums;
                        // A write takes byte 0 of the payload as the new mute value.
                        product.StatusMute = order.data[0];
                    }
                    break;
                default:
                    msg += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.RemoteMute {1}\n", (OpCode)order.opCode, msg);
            return reOrder;
        }
        /// <summary>
        /// Reads may take any slice inside AlisAreaDspp.Size. A write inside the area is
        /// acknowledged, but it changes the model only when offset and count match the alias1 or
        /// keydir record exactly. The raw bytes are not copied into alisArea.arry here.
        /// </summary>
        static Order AskOrder_Alias_(ref ProductDspt product, Order order, ref string message) {
            string msg = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            uint offset = order.opAddr - AddrAlias;
            if (offset + order.nums > AlisAreaDspp.Size) {
                msg = "Error:Over ";
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    if (offset + order.nums <= AlisAreaDspp.Size) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[reOrder.nums];
                        System.Buffer.BlockCopy(product.alisArea.arry, (int)offset, reOrder.data, 0, (int)reOrder.nums);
                    }
                    break;
                case OpCode.Writ:
                    if (offset + order.nums <= AlisAreaDspp.Size) {
                        reOrder.nums = order.nums;
                        // The alias text is decoded as UTF-8 with NULs removed and assigned to the
                        // Alias1 property.
                        if (offset == AlisAreaDsppTable.alias1.addres && order.nums == AlisAreaDsppTable.alias1.length) {
                            product.alisArea.Alias1 = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
                        }
                        if (offset == AlisAreaDsppTable.keydir.addres && order.nums == AlisAreaDsppTable.keydir.length) {
                            product.alisArea.keyDir = order.data[0];
                        }
                    }
                    break;
                default:
                    msg += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.Device.0x{1:X4}.0x{2:X4} {3}\n", (OpCode)order.opCode, offset, order.nums, msg);
            return reOrder;
        }
        /// <summary>
        /// The additional block needs a count of at least 16. A read refreshes the array from the
        /// model and copies up to the shorter of the two lengths, leaving the rest of the reply
        /// zero. A write copies the same way and re-parses with ArryToData.
        /// </summary>
        static Order AskOrder_Addit_(ref ProductDspt product, Order order, ref string message) {
            string msg0 = "";
            string msg1 = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            if (order.nums < 16) {
                msg1 = string.Format(" Error:num=0x{0:X4}", order.nums);
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    if (order.nums >= 16) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[reOrder.nums];
                        product.additional.UpDataToArry();
                        System.Buffer.BlockCopy(product.additional.array, 0, reOrder.data, 0, product.additional.array.Length < reOrder.nums ? product.additional.array.Length : reOrder.nums);
                        // Byte 0 of a read reply is overwritten with StatusMute, so the first byte
                        // always carries the current mute state.
                        reOrder.data[0] = product.StatusMute;
                    }
                    break;
                case OpCode.Writ:
                    if (order.nums >= 16) {
                        reOrder.nums = order.nums;
                        System.Buffer.BlockCopy(order.data, 0, product.additional.array, 0, product.additional.array.Length < order.nums ? product.additional.array.Length : order.nums);
                        product.additional.ArryToData();
                        // The parsed block is logged through its ToString after a write.
                        msg0 = product.additional.ToString();
                    }
                    break;
                default:
                    msg1 += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.RemoteAdditi {1} {2}\n", (OpCode)order.opCode, msg0, msg1);
            return reOrder;
        }
        /// <summary>
        /// A reset is only logged. The reply echoes opCode and opAddr with no count or data.
        /// </summary>
        static Order AskOrder_Reset(ref ProductDspt product, Order order, ref string message) {
            Order reOrder = new Order();
            reOrder.opCode = order.opCode;
            reOrder.opAddr = order.opAddr;
            message += string.Format("{0}.Reset", (OpCode)order.opCode);
            return reOrder;
        }
        /// <summary>
        /// Loads a stored preset into the live parameters. Only a 2-byte Writ is accepted, and only
        /// byte 0 is used: the low byte of the ushort sent by NewPackCallPreset.
        /// </summary>
        static Order AskOrder_CallP(ref ProductDspt product, Order order, ref string message) {
            string msg1 = "";
            string msg2 = "";

            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            if (order.nums != 2) {
                msg2 = string.Format("Error:num=0x{0:X4} ", order.nums);
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Writ:
                    if (order.nums == 2) {
                        byte preset = order.data[0];
                        // Valid presets are the stored slots 0 to can_use_para_num - 1; the
                        // staging bank and anything above it are refused.
                        if (preset >= product.state.can_use_para_num) {
                            msg2 += string.Format("Error: preset={0} ", preset);
                        }
                        else {
                            // The whole stored bank first replaces paraArea.arry. Then the tail
                            // from DsppParaTable.para.addres to the end is copied into
                            // paraArea.cache, so cache byte k mirrors bank byte para.addres + k.
                            // AskOrder_ParaC relies on that mapping.
                            System.Buffer.BlockCopy(product.paraAreaArray[preset].arry, 0, product.paraArea.arry, 0, DsptParaArea.Size);
                            System.Buffer.BlockCopy(product.paraArea.arry, (int)DsppParaTable.para.addres, product.paraArea.cache, 0, DsptParaArea.Size - (int)DsppParaTable.para.addres);
                            // ArryToData returns an empty string on success, and only then are
                            // nums and state.preset set. A non-empty result is logged and the
                            // reply count is 0.
                            msg1 = product.paraArea.ArryToData();
                            if (string.IsNullOrEmpty(msg1)) {
                                reOrder.nums = order.nums;
                                product.state.preset = preset;
                            }
                            else {
                                reOrder.nums = 0;
                            }
                        }
                    }
                    break;
                default:
                    msg2 += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            // The log shows byte 0 of the data, or 0 when data is empty.
            message += string.Format("{0}.Preset={1} {2} {3}\n", (OpCode)order.opCode, (order.data.Length > 0 ? order.data[0] : 0), msg1, msg2);
            return reOrder;
        }
        /// <summary>
        /// Moves a bank between the staging slot can_use_para_num and a stored slot. Byte 0 is the
        /// stored slot and must be below can_use_para_num. Byte 1 chooses the action: 0 swaps the
        /// two banks, 1 copies the staging bank over the slot, and any other value is logged as an
        /// error. paraAreaArray needs at least can_use_para_num + 1 entries.
        /// </summary>
        static Order AskOrder_SaveP(ref ProductDspt product, Order order, ref string message) {
            string msg1 = "";
            string msg2 = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            if (order.nums != 2) {
                msg2 = string.Format("Error:num=0x{0:X4} ", order.nums);
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Writ:
                    byte canUse = product.state.can_use_para_num;
                    if (order.nums == 2) {
                        byte preset = order.data[0];
                        if (preset >= canUse) {
                            // A bad slot is appended straight to message, ahead of the handler's
                            // own log line.
                            message += ": preset Error";
                        }
                        else if (order.data[1] == 0) {//swap
                            msg1 = string.Format("SWAP {0}<=>{1}", product.state.can_use_para_num, preset);
                            int size = DsptParaArea.Size;
                            // The swap goes through a temporary copy because both banks are
                            // overwritten in turn. With can_use_para_num 4 and preset 1, bank 1
                            // ends with the old bank 4 and bank 4 with the old bank 1.
                            byte[] temp = new byte[size];
                            byte[] arrSrc = product.paraAreaArray[preset].arry;
                            byte[] arrDes = product.paraAreaArray[canUse].arry;
                            System.Buffer.BlockCopy(arrSrc, 0, temp, 0, size);
                            System.Buffer.BlockCopy(arrDes, 0, arrSrc, 0, size);
                            System.Buffer.BlockCopy(temp, 0, arrDes, 0, size);
                        }
                        else if (order.data[1] == 1) {//copy
                            msg1 = string.Format("COPY {0} =>{1}", product.state.can_use_para_num, preset);
                            byte[] arrSrc = product.paraAreaArray[product.state.can_use_para_num].arry;
                            byte[] arrDes = product.paraAreaArray[preset].arry;
                            // Copy goes one way only, staging bank to slot; the staging bank keeps
                            // its contents.
                            System.Array.Copy(arrSrc, arrDes, DsptParaArea.Size);
                        }
                        else {
                            // Slot and op are printed side by side, so slot 1 with op 2 logs as
                            // "(12)".
                            msg2 += string.Format("Error:({0}{1}) ", preset, order.data[1]);
                        }
                    }
                    break;
                default:
                    msg2 += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.PresetBlock {1} {2}\n", (OpCode)order.opCode, msg1, msg2);
            return reOrder;
        }
        /// <summary>
        /// The SDPSW value is one byte backed by product.StatusPower for read and write.
        /// </summary>
        static Order AskOrder_SDPSW(ref ProductDspt product, Order order, ref string message) {
            string msg1 = "";
            string msg2 = "";

            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            if (order.nums != 1) {
                msg2 = string.Format(" Error:num=0x{0:X4}", order.nums);
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    if (order.nums == 1) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[1];
                        reOrder.data[0] = product.StatusPower;
                    }
                    break;
                case OpCode.Writ:
                    if (order.nums == 1) {
                        reOrder.nums = order.nums;
                        product.StatusPower = order.data[0];
                        msg1 = string.Format("{0}", product.StatusPower);
                    }
                    break;
                default:
                    msg2 += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.SDPWS \n", (OpCode)order.opCode, msg1, msg2);
            return reOrder;
        }
        /// <summary>
        /// Makes an environment the live one. Byte 0 may name a stored slot below can_use_envr_num,
        /// whose bytes replace envrArea.arry. It may instead equal can_use_envr_num + 1, which
        /// re-applies the live bytes already in arry. The value can_use_envr_num itself is refused,
        /// e.g. with can_use_envr_num 4, values 0-3 and 5 pass.
        /// </summary>
        static Order AskOrder_CallE(ref ProductDspt product, Order order, ref string message) {
            string msg1 = "";
            string msg2 = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            if (order.nums != 2) {
                msg2 = string.Format("Error:num=0x{0:X4} ", order.nums);
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Writ:
                    if (order.nums == 2) {
                        int size = DsptEnvrArea.Size;
                        byte[] buf = new byte[size];
                        byte[] arr = product.envrArea.arry;
                        if (order.data[0] < product.state.can_use_envr_num) {
                            byte[] arrSrc = product.envrAreaArray[order.data[0]].arry;
                            // UpDataToArry first writes the current model into arry, so the backup
                            // in buf matches what the model held before the call.
                            product.envrArea.UpDataToArry();
                            System.Buffer.BlockCopy(arr, 0, buf, 0, size);
                            System.Buffer.BlockCopy(arrSrc, 0, arr, 0, size);

                        }
                        else if (order.data[0] == product.state.can_use_envr_num + 1) {
                            // The live bytes are kept aside in cur before UpDataToArry overwrites
                            // arry, then put back. arry ends with those bytes while buf holds the
                            // model's state.
                            byte[] cur = new byte[size];
                            System.Buffer.BlockCopy(arr, 0, cur, 0, size);
                            product.envrArea.UpDataToArry();
                            System.Buffer.BlockCopy(arr, 0, buf, 0, size);
                            System.Buffer.BlockCopy(cur, 0, arr, 0, size);
                        }
                        else {
                            msg2 += string.Format("Error: envr={0} ", order.data[0]);
                            break;
                        }
                        // An empty result from ArryToData means success: the live environment
                        // number becomes byte 0 and nums is set. Otherwise buf is copied back and
                        // parsed again, which restores the previous environment, and the reply
                        // count is 0.
                        msg1 = product.envrArea.ArryToData();
                        // Console output of the parsed name, separate from the message log.
                        Console.WriteLine(product.envrArea.name2);
                        if (string.IsNullOrEmpty(msg1)) {
                            product.state.envrno = order.data[0];
                            reOrder.nums = order.nums;
                        }
                        else {
                            System.Buffer.BlockCopy(buf, 0, arr, 0, size);
                            product.envrArea.ArryToData();
                            reOrder.nums = 0;
                        }
                    }
                    break;
                default:
                    msg2 += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.Envr={1} {2} {3}\n", (OpCode)order.opCode, (order.data.Length > 0 ? order.data[0] : 0), msg1, msg2);
            return reOrder;
        }
        /// <summary>
        /// Environment version of AskOrder_SaveP. Byte 0 is a stored slot below can_use_envr_num.
        /// Byte 1 is 0 to swap that slot with slot can_use_envr_num, or 1 to copy slot
        /// can_use_envr_num over it.
        /// </summary>
        static Order AskOrder_SaveE(ref ProductDspt product, Order order, ref string message) {
            string msg1 = "";
            string msg2 = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            if (order.nums != 2) {
                msg2 = string.Format("Error:num=0x{0:X4} ", order.nums);
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Writ:
                    int size = DsptEnvrArea.Size;
                    byte canUse = product.state.can_use_envr_num;
                    if (order.nums == 2) {
                        byte envrno = order.data[0];
                        if (envrno >= canUse) {
                            message += ": envrno Error";
                        }
                        else if (order.data[1] == 0) {//swap
                            msg1 = string.Format("SWAP {0}<=>{1}", product.state.can_use_envr_num, envrno);
                            byte[] buf = new byte[DsptEnvrArea.Size];
                            byte[] arrSrc = product.envrAreaArray[envrno].arry;
                            byte[] arrDes = product.envrAreaArray[canUse].arry;
                            // Three-step swap through buf, so neither bank is lost while the other
                            // is overwritten.
                            System.Buffer.BlockCopy(arrSrc, 0, buf, 0, size);
                            System.Buffer.BlockCopy(arrDes, 0, arrSrc, 0, size);
                            System.Buffer.BlockCopy(buf, 0, arrDes, 0, size);
                        }
                        else if (order.data[1] == 1) {//copy
                            msg1 = string.Format("COPY {0} =>{1}", product.state.can_use_envr_num, envrno);
                            byte[] arrSrc = product.envrAreaArray[canUse].arry;
                            byte[] arrDes = product.envrAreaArray[envrno].arry;
                            System.Buffer.BlockCopy(arrSrc, 0, arrDes, 0, size);
                        }
                        else {
                            msg2 += string.Format("Error:({0}{1}) ", envrno, order.data[1]);
                        }
                    }
                    break;
                default:
                    msg2 += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.EnvrBlock {1} {2}\n", (OpCode)order.opCode, msg1, msg2);
            return reOrder;
        }
        /// <summary>
        /// Serves the scheme area relative to AddrSchme. Reads are limited to 2048 bytes and writes
        /// to 1024, the chunk sizes NewPackSchmeArea uses, and every op must stay inside
        /// DsppSchmeArea.Size.
        /// </summary>
        static Order AskOrder_Schme(ref ProductDspt product, Order order, ref string message) {
            string msg = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            uint offset = order.opAddr - AddrSchme;
            if (order.nums + offset > DsppSchmeArea.Size) {
                msg = "Error:Over ";
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    // The size error replaces any earlier Over text, and the reply count stays
                    // unset.
                    if (order.nums > 2048) {
                        msg = "Error:num too large ";
                        break;
                    }
                    if (order.nums + offset <= DsppSchmeArea.Size) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[reOrder.nums];
                        System.Buffer.BlockCopy(product.schmeArea.arry, (int)offset, reOrder.data, 0, (int)reOrder.nums);
                    }
                    break;
                case OpCode.Writ:
                    if (order.nums > 1024) {
                        msg = "Error:num too large ";
                        break;
                    }
                    if (order.nums + offset <= DsppSchmeArea.Size) {
                        reOrder.nums = order.nums;
                        System.Buffer.BlockCopy(order.data, 0, product.schmeArea.arry, (int)offset, (int)order.nums);
                    }
                    break;
                case OpCode.RCRC:
                    if (order.nums + offset <= DsppSchmeArea.Size) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[2];
                        // RCRC returns two bytes: the CRC16_1021 result with seed 0 over the
                        // range, widened to UInt32 and cut to the first two bytes of GetBytes. On
                        // a little-endian host those are the CRC's low and high bytes.
                        byte[] data1 = System.BitConverter.GetBytes((UInt32)CRC.CRC16_1021(0x0000, product.schmeArea.arry, (int)offset, order.nums));
                        System.Buffer.BlockCopy(data1, 0, reOrder.data, 0, 2);
                    }
                    break;
                default:
                    msg += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.SchmeArea.0x{1:X4}.0x{2:X4} {3}\n", (OpCode)order.opCode, offset, order.nums, msg);
            return reOrder;
        }
        /// <summary>
        /// Splits the address into bank and offset: no = (opAddr - AddrPara_) / DsptParaArea.Size,
        /// and the remainder is the offset. With bank size S, AddrPara_ + 2S + 0x40 is bank 2,
        /// offset 0x40.
        /// </summary>
        static Order AskOrder_Para_(ref ProductDspt product, Order order, ref string message) {
            string msg = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            uint addr = order.opAddr - AddrPara_;
            // no is cast to byte, so bank numbers above 255 wrap.
            byte no = (byte)(addr / DsptParaArea.Size);
            addr = addr % (uint)DsptParaArea.Size;
            if (addr + order.nums > DsptParaArea.Size) {
                msg = string.Format("Error: Over");
            }
            // Bank can_use_para_num + 1 is not held in paraAreaArray. It addresses the live cache
            // and is answered by AskOrder_ParaC, which redoes the offset arithmetic itself.
            if (no == product.state.can_use_para_num + 1) {
                return AskOrder_ParaC(ref product, order, ref message);
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    if (order.nums > 2048) {
                        msg = "Error:num too large ";
                        break;
                    }
                    if (addr + order.nums <= DsptParaArea.Size) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[reOrder.nums];
                        // Any bank below can_use_para_num + 1 is read from paraAreaArray[no], so
                        // that array must have an entry for it.
                        System.Buffer.BlockCopy(product.paraAreaArray[no].arry, (int)addr, reOrder.data, 0, (int)reOrder.nums);
                    }
                    break;
                case OpCode.Writ:
                    if (order.nums > 1024) {
                        msg = "Error:num too large ";
                        break;
                    }
                    if (addr + order.nums <= DsptParaArea.Size) {
                        // Only the staging bank can_use_para_num is writable here; stored presets
                        // change only through AskOrder_SaveP.
                        if (no != product.state.can_use_para_num) {
                            msg = string.Format("Error:no={0} ", no);
                            break;
                        }
                        reOrder.nums = order.nums;
                        System.Buffer.BlockCopy(order.data, 0, product.paraAreaArray[no].arry, (int)addr, (int)order.nums);
                    }
                    break;
                case OpCode.RCRC:
                    if (addr + order.nums <= DsptParaArea.Size) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[2];
                        // The checksum is taken over the stored bank bytes, the same bytes a read
                        // would return.
                        byte[] data1 = System.BitConverter.GetBytes((UInt32)CRC.CRC16_1021(0x0000, product.paraAreaArray[no].arry, (int)addr, order.nums));
                        System.Buffer.BlockCopy(data1, 0, reOrder.data, 0, 2);
                    }
                    break;
                default:
                    msg += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.ParaArea[{1}].0x{2:X4}.0x{3:X4} {4}\n", (OpCode)order.opCode, no, addr, order.nums, msg);
            return reOrder;
        }
        /// <summary>
        /// Environment banks use the same split as AskOrder_Para_, with DsptEnvrArea.Size per bank.
        /// Bank can_use_envr_num + 1 maps to the live envrArea.arry and every other bank to
        /// envrAreaArray[no]. Writes are refused below can_use_envr_num, so the stored slots are
        /// read-only here.
        /// </summary>
        static Order AskOrder_Envr_(ref ProductDspt product, Order order, ref string message) {
            string msg = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            uint addr = order.opAddr - AddrEnvr_;
            int no = (int)(addr / DsptEnvrArea.Size);
            addr = addr % (uint)DsptEnvrArea.Size;
            if (addr + order.nums > DsptEnvrArea.Size) {
                msg = string.Format("Error: Over");
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    if (order.nums > 2048) {
                        msg = "Error:num too large ";
                        break;
                    }
                    if (addr + order.nums <= DsptEnvrArea.Size) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[reOrder.nums];
                        // The live array stands in for bank can_use_envr_num + 1 on reads.
                        if (no == product.state.can_use_envr_num + 1) {
                            System.Buffer.BlockCopy(product.envrArea.arry, (int)addr, reOrder.data, 0, (int)reOrder.nums);
                        }
                        else {
                            System.Buffer.BlockCopy(product.envrAreaArray[no].arry, (int)addr, reOrder.data, 0, (int)reOrder.nums);
                        }
                    }
                    break;
                case OpCode.Writ:
                    if (order.nums > 1024) {
                        msg = "Error:num too large ";
                        break;
                    }
                    if (addr + order.nums <= DsptEnvrArea.Size) {
                        if (no < product.state.can_use_envr_num) {
                            msg = string.Format("Error:no={0} ", no);
                            break;
                        }
                        reOrder.nums = order.nums;
                        // Writes to the live bank go into envrArea.arry without re-parsing; the
                        // model objects keep their values until something calls ArryToData.
                        if (no == product.state.can_use_envr_num + 1) {
                            System.Buffer.BlockCopy(order.data, 0, product.envrArea.arry, (int)addr, (int)order.nums);
                        }
                        else {
                            System.Buffer.BlockCopy(order.data, 0, product.envrAreaArray[no].arry, (int)addr, (int)order.nums);
                        }
                    }
                    break;
                case OpCode.RCRC:
                    if (addr + order.nums <= DsptEnvrArea.Size) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[2];
                        // The CRC source follows the same rule as reads: the live array for
                        // can_use_envr_num + 1, the stored bank otherwise.
                        byte[] data1 = System.BitConverter.GetBytes((UInt32)(no == product.state.can_use_envr_num + 1 ?
                            CRC.CRC16_1021(0x0000, product.envrArea.arry, (int)addr, order.nums) :
                            CRC.CRC16_1021(0x0000, product.envrAreaArray[no].arry, (int)addr, order.nums)));
                        System.Buffer.BlockCopy(data1, 0, reOrder.data, 0, 2);
                    }
                    break;
                default:
                    msg += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.EnvrArea[{1}].0x{2:X4}.0x{3:X4} {4}\n", (OpCode)order.opCode, no, addr, order.nums, msg);
            return reOrder;
        }
        /// <summary>
        /// Serves the live parameter cache, reached through bank can_use_para_num + 1. addrInFunc
        /// is the offset in paraArea.cache. addrInBank = addrInFunc + DsppParaTable.para.addres is
        /// the same byte in bank coordinates, which the unit Addr values use.
        /// </summary>
        static Order AskOrder_ParaC(ref ProductDspt product, Order order, ref string message) {
            string msg1 = "";
            string msg2 = "";

            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            uint addrInFunc = order.opAddr - AddrPara_;
            addrInFunc %= (uint)DsptParaArea.Size;
            uint addrInBank;
            addrInBank = (uint)(addrInFunc + DsppParaTable.para.addres);
            if (addrInBank + order.nums > DsptParaArea.Size) {
                msg2 = "Error:Over ";
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    if (order.nums > 2048) {
                        msg2 = "Error:num too large ";
                        break;
                    }
                    if (addrInBank + order.nums <= DsptParaArea.Size) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[reOrder.nums];
                        // Reads and RCRC work on the cache bytes directly, at the cache offset.
                        System.Buffer.BlockCopy(product.paraArea.cache, (int)addrInFunc, reOrder.data, 0, (int)reOrder.nums);
                    }
                    break;
                case OpCode.Writ:
                    if (order.nums > 1024) {
                        msg2 = "Error:num too large ";
                        break;
                    }
                    // A write walks the model in a fixed order and stops at the first unit whose
                    // byte range holds addrInBank. The order is input gains and filters, then each
                    // output's gain, filters, HLC pair, FIR, RMS and peak limiters, then the mixer
                    // and calibration. The request must start at that unit's Addr and have its
                    // exact length, or an error is logged and nums stays unset.
                    if (addrInFunc + order.nums <= DsptParaArea.Size) {
                        ModePara paraDsp = product.paraArea.modePara;
                        int addr1, addr2;
                        for (int i = 0; i < paraDsp.CountIntMid; i++) {
                            GainBass cur = paraDsp.IntPutPart[i].gain;
                            addr1 = (int)(cur.Addr);
                            addr2 = (int)(addr1 + cur.Length);
                            if (addrInBank >= addr1 && addrInBank < addr2) {
                                if (addrInBank != addr1 || order.nums != cur.Length) {
                                    msg2 = string.Format("Error: .0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", addrInBank, order.nums, addr1, cur.Length);
                                }
                                else {
                                    // If ArryToData rejects the data, its Error text is logged,
                                    // but the bytes are still stored in the cache and nums is set.
                                    if (cur.ArryToData(order.data)) {
                                        msg1 = cur.ToString();
                                    }
                                    else {
                                        msg2 = cur.Error;
                                    }
                                    reOrder.nums = order.nums;
                                    // The cache is written only after the unit accepted the
                                    // address and length, so it holds the bytes the model was
                                    // given.
                                    System.Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)addrInFunc, (int)order.nums);
                                }
                                message += string.Format("{0}.Cache.inpart[{1}].gain{2} {3}\n", (OpCode)order.opCode, i, msg1, msg2);
                                return reOrder;
                            }
                            for (int j = 0; j < paraDsp.IntPutPart[i].CountFt; j++) {
                                Filter cur1 = paraDsp.IntPutPart[i].FtArry[j];
                                addr1 = (int)(cur1.Addr);
                                // Filters are fixed 20-byte records, and a write must cover
                                // exactly one filter.
                                addr2 = (int)(addr1 + 20);
                                if (addrInBank >= addr1 && addrInBank < addr2) {
                                    if (addrInBank != addr1 || order.nums != 20) {
                                        msg2 = string.Format("Error: .0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", addrInBank, order.nums, addr1, 20);
                                    }
                                    else {
                                        if (cur1.ArryToData(order.data)) {
                                            msg1 = cur1.ToString();
                                        }
                                        else {
                                            msg2 = cur1.Error;
                                        }
                                        System.Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)addrInFunc, (int)order.nums);
                                        reOrder.nums = order.nums;
                                    }
                                    message += string.Format("{0}.Cache.inpart[{1}].PEQ[{2}] {3} {4}\n", (OpCode)order.opCode, i, j, msg1, msg2);
                                    return reOrder;
                                }
                            }
                        }
                        // Output parts are searched only after every input part has missed.
                        for (int i = 0; i < paraDsp.CountOutPut; i++) {
                            GainBass cur = paraDsp.OutPutPart[i].gain;
                            addr1 = (int)(cur.Addr);
                            addr2 = (int)(addr1 + cur.Length);
                            if (addrInBank >= addr1 && addrInBank < addr2) {
                                if (addrInBank != addr1 || order.nums != cur.Length) {
                                    msg2 = string.Format("Error: .0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", addrInBank, order.nums, addr1, 20);
                                }
                                else {
                                    if (cur.ArryToData(order.data)) {
                                        msg1 = cur.ToString();
                                    }
                                    else {
                                        msg2 = cur.Error;
                                    }
                                    System.Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)addrInFunc, (int)order.nums);
                                    reOrder.nums = order.nums;
                                }
                                message += string.Format("{0}.Cache.outpart[{1}].gain {2} {3}\n", (OpCode)order.opCode, i, msg1, msg2);
                                return reOrder;
                            }
                            for (int j = 0; j < paraDsp.OutPutPart[i].CountFt; j++) {
                                Filter cur1 = paraDsp.OutPutPart[i].FtArry[j];
                                addr1 = (int)(cur1.Addr);
                                addr2 = (int)(addr1 + 20);
                                if (addrInBank >= addr1 && addrInBank < addr2) {
                                    if (addrInBank != addr1 || order.nums != 20) {
                                        msg2 = string.Format("Error: .0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", addrInBank, order.nums, addr1, 20);
                                    }
                                    else {
                                        if (cur1.ArryToData(order.data)) {
                                            msg1 = cur1.ToString();
                                        }
                                        else {
                                            msg2 = cur1.Error;
                                        }
                                        System.Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)addrInFunc, (int)order.nums);
                                        reOrder.nums = order.nums;
                                    }
                                    message += string.Format("{0}.Cache.outpart[{1}].PEQ[{2}] {3} {4}\n", (OpCode)order.opCode, i, j, msg1, msg2);
                                    return reOrder;
                                }
                            }
                            // Each output part has two HLC filters, and their record length comes
                            // from the object.
                            for (int j = 0; j < 2; j++) {
                                FilterHLCBass cur2 = paraDsp.OutPutPart[i].FtArryHL[j];
                                addr1 = (int)(cur2.Addr);
                                addr2 = (int)(addr1 + cur2.Length);
                                if (addrInBank >= addr1 && addrInBank < addr2) {
                                    if (addrInBank != addr1 || order.nums != cur2.Length) {
                                        msg2 = string.Format("Error: .0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", addrInBank, order.nums, addr1, cur2.Length);
                                    }
                                    else {
                                        if (cur2.ArryToData(order.data)) {
                                            msg1 = cur2.ToString();
                                        }
                                        else {
                                            msg2 = cur2.Error;
                                        }
                                        System.Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)addrInFunc, (int)order.nums);
                                        reOrder.nums = order.nums;
                                    }
                                    message += string.Format("{0}.Cache.outpart[{1}].HLC[{2}] {3} {4}\n", (OpCode)order.opCode, i, j, msg1, msg2);
                                    return reOrder;
                                }
                            }
                            {
                                Fir cur3 = paraDsp.OutPutPart[i].fir;
                                // The FIR record is split in two: its first 2 bytes hold start and
                                // enable, and the rest holds 4-byte float taps.
                                addr1 = (int)(cur3.Addr + 0);
                                addr2 = (int)(addr1 + 2);
                                if (addrInBank >= addr1 && addrInBank < addr2) {
                                    if (addrInBank != addr1 || order.nums != 2) {
                                        msg2 = string.Format("Error: .0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", addrInBank, order.nums, addr1, 2);
                                    }
                                    else {
                                        cur3.start = order.data[0];
                                        cur3.enable = order.data[1];
                                        msg1 = string.Format(" start={0} enable={1}", cur3.start, cur3.enable);
                                        reOrder.nums = order.nums;
                                        System.Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)addrInFunc, (int)order.nums);
                                    }
                                    message += string.Format("{0}.Cache.outpart[{1}].Fir {2} {3}\n", (OpCode)order.opCode, i, msg1, msg2);
                                    return reOrder;
                                }

                                addr1 = (int)(cur3.Addr + 2);
                                addr2 = (int)(addr1 + cur3.Length - 2);
                                if (addrInBank >= addr1 && addrInBank < addr2) {
                                    uint offset = (uint)(addrInBank - addr1);
                                    // Tap writes must start on a 4-byte boundary, use a multiple
                                    // of 4 bytes and end inside the record. Example: with fir.Addr
                                    // = A, a 16-byte write at A + 10 gives offset 8, so HnDsp[2]
                                    // to HnDsp[5] are set from four floats.
                                    if ((offset & 0x03) != 0 || (order.nums & 0x03) != 0 || (addrInBank + order.nums) > addr2) {
                                        msg2 = string.Format("Error: .0x{0:X4}.0x{1:X4} ", addrInBank, order.nums);
                                    }
                                    else {
                                        offset >>= 2;
                                        for (uint j = 0; (j << 2) < order.nums; j++) {
                                            cur3.HnDsp[(int)(offset + j)] = System.BitConverter.ToSingle(order.data, (int)j << 2);
                                        }
                                        System.Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)addrInFunc, (int)order.nums);
                                        reOrder.nums = order.nums;
                                    }
                                    message += string.Format("{0}.Cache.outpart[{1}].Fir.Hn[{2}-{3}] {4} {5}\n", (OpCode)order.opCode, i, offset, offset + (order.nums >> 2), msg1, msg2);
                                    return reOrder;
                                }
                            }
                            {
                                // The RMS limiter record is 18 bytes.
                                LimiterRms cur1 = paraDsp.OutPutPart[i].rmsl;
                                addr1 = (int)(cur1.Addr);
                                addr2 = (int)(addr1 + 18);
                                if (addrInBank >= addr1 && addrInBank < addr2) {
                                    if (addrInBank != addr1 || order.nums != 18) {
                                        msg2 = string.Format("Error: .0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", addrInBank, order.nums, addr1, 18);
                                    }
                                    else {
                                        if (cur1.ArryToData(order.data)) {
                                            msg1 = cur1.ToString();
                                        }
                                        else {
                                            msg2 = cur1.Error;
                                        }
                                        System.Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)addrInFunc, (int)order.nums);
                                        reOrder.nums = order.nums;
                                    }
                                    message += string.Format("{0}.Cache.outpart[{1}].Rmsl {2} {3}\n", (OpCode)order.opCode, i, msg1, msg2);
                                    return reOrder;
                                }
                            }
                            {
                                // The peak limiter record is 14 bytes.
                                LimiterPeak cur1 = paraDsp.OutPutPart[i].peak;
                                addr1 = (int)(cur1.Addr);
                                addr2 = (int)(addr1 + 14);
                                if (addrInBank >= addr1 && addrInBank < addr2) {
                                    if (addrInBank != addr1 || order.nums != 14) {
                                        msg2 = string.Format("Error: .0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", addrInBank, order.nums, addr1, 14);
                                    }
                                    else {
                                        if (cur1.ArryToData(order.data)) {
                                            msg1 = cur1.ToString();
                                        }
                                        else {
                                            msg2 = cur1.Error;
                                        }
                                        System.Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)addrInFunc, (int)order.nums);
                                        reOrder.nums = order.nums;
                                    }
                                    message += string.Format("{0}.Cache.outpart[{1}].Peak {2} {3}\n", (OpCode)order.opCode, i, msg1, msg2);
                                    return reOrder;
                                }
                            }
                        }
                        {
                            // Mixer entries are 6 bytes each, starting one byte past mixerNM.Addr.
                            // A 6-byte write at mixerNM.Addr + 1 + 18 updates mixer[3].
                            addr1 = (int)(paraDsp.mixerNM.Addr + 1);
                            addr2 = (int)(addr1 + paraDsp.mixerNM.Length);
                            if (addrInBank >= addr1 && addrInBank < addr2) {
                                uint offset = (uint)(addrInBank - addr1);
                                if ((offset % 6) != 0 || order.nums != 6) {
                                    msg2 = string.Format("Error: .0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", addrInBank, order.nums, addr1, 6);
                                }
                                else {
                                    offset /= 6;
                                    MixerIn mix = paraDsp.mixerNM.mixer[(int)offset];
                                    mix.ArrayToData(order.data);
                                    if (mix.ArrayToData(order.data)) {
                                        msg1 = mix.ToString();
                                    }
                                    else {
                                        msg2 = mix.Error;
                                    }
                                    System.Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)addrInFunc, (int)order.nums);
                                    reOrder.nums = order.nums;
                                }
                                message += string.Format("{0}.Cache.Mixer[{1}] {2} {3}\n", (OpCode)order.opCode, offset, msg1, msg2);
                                return reOrder;
                            }
                        }
                        {
                            // Calibration values are 4-byte floats starting one byte past
                            // calibration.Addr. A misaligned or non-4-byte write returns without
                            // adding a log line. An aligned address that matches no channel's
                            // caliLevel or caliDelay falls through to the not-found line below.
                            addr1 = (int)(paraDsp.calibration.Addr + 1);
                            addr2 = (int)(addr1 + paraDsp.calibration.Length - 1);
                            if (addrInBank >= addr1 && addrInBank < addr2) {
                                if ((addrInBank - addr1) % 4 != 0 || order.nums != 4) {
                                    msg2 = string.Format("Error: .0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", addrInBank, order.nums, addr1, 4);
                                    return reOrder;
                                }
                                // Each channel is checked for its level value and then its delay
                                // value, and a null one is skipped; a match needs the exact Addr.
                                for (int ii = 0; ii < paraDsp.calibration.calichan.Length; ii++) {
                                    CaliValue curValue = paraDsp.calibration.calichan[ii].caliLevel;
                                    if (curValue != null) {
                                        if (addrInBank == curValue.Addr) {
                                            curValue.value = BitConverter.ToSingle(order.data, 0);
                                            msg1 = string.Format("Intput[{0}] {1}", ii, curValue.ToString());

                                            System.Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)addrInFunc, (int)order.nums);
                                            reOrder.nums = order.nums;
                                            message += string.Format("{0}.Calibration.ch[{1}].{2} {3} {4}\n", (OpCode)order.opCode, ii, curValue.func, msg1, msg2);
                                            return reOrder;
                                        }
                                    }
                                    curValue = paraDsp.calibration.calichan[ii].caliDelay;
                                    if (curValue != null) {
                                        if (addrInBank == curValue.Addr) {
                                            curValue.value = BitConverter.ToSingle(order.data, 0);
                                            msg1 = string.Format("Intput[{0}] {1}", ii, curValue.ToString());
                                            System.Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)addrInFunc, (int)order.nums);
                                            reOrder.nums = order.nums;
                                            message += string.Format("{0}.Calibration.ch[{1}].{2} {3} {4}\n", (OpCode)order.opCode, ii, curValue.func, msg1, msg2);
                                            return reOrder;
                                        }
                                    }
                                }
                            }
                        }
                        // Reached when no unit covers addrInBank; the request is logged as having
                        // no matching DSP unit and nums stays unset.
                        message += string.Format("{0}.Cache.0x{1:X4}.0x{2:X4} 未找到地址对应的DSP功能单元 \n", (OpCode)order.opCode, addrInFunc, order.nums);
                        break;
                    }
                    break;
                case OpCode.RCRC:
                    if (addrInBank + order.nums <= DsptParaArea.Size) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[2];
                        byte[] data1 = System.BitConverter.GetBytes((UInt32)CRC.CRC16_1021(0x0000, product.paraArea.cache, (int)addrInFunc, order.nums));
                        System.Buffer.BlockCopy(data1, 0, reOrder.data, 0, 2);
                    }
                    break;
                default:
                    msg2 += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }

            message += string.Format("{0}.Cache.0x{1:X4}.0x{2:X4} {3}\n", (OpCode)order.opCode, addrInFunc, order.nums, msg2);
            return reOrder;
        }
        /// <summary>
        /// Serves the MCU image relative to AddrMcu__, bounded by product.mcu.Size. Reads are
        /// capped at 2048 bytes and writes at 1024. RCRC returns the two-byte checksum that
        /// NewPackMcuAreaRCRC requests.
        /// </summary>
        static Order AskOrder_Mcu__(ref ProductDspt product, Order order, ref string message) {
            string msg = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            uint offset = order.opAddr - AddrMcu__;
            if (offset + order.nums > product.mcu.Size) {
                msg = "Error:Over ";
            }
            switch ((OpCode)order.opCode) {
                case OpCode.Read:
                    if (order.nums <= 2048 && offset + order.nums <= product.mcu.Size) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[reOrder.nums];
                        System.Buffer.BlockCopy(product.mcu.arry_mcu, (int)offset, reOrder.data, 0, (int)reOrder.nums);
                    }
                    break;
                case OpCode.Writ:
                    if (order.nums <= 1024 && offset + order.nums <= product.mcu.Size) {
                        reOrder.nums = order.nums;
                        System.Buffer.BlockCopy(order.data, 0, product.mcu.arry_mcu, (int)offset, (int)order.nums);
                    }
                    break;
                case OpCode.RCRC:
                    if (offset + order.nums <= product.mcu.Size) {
                        reOrder.nums = order.nums;
                        reOrder.data = new byte[2];
                        byte[] data1 = System.BitConverter.GetBytes((UInt32)CRC.CRC16_1021(0x0000, product.mcu.arry_mcu, (int)offset, order.nums));
                        System.Buffer.BlockCopy(data1, 0, reOrder.data, 0, 2);
                    }
                    break;
                default:
                    msg += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.Mcu.0x{1:X4}.0x{2:X4} {3}\n", (OpCode)order.opCode, offset, order.nums, msg);
            return reOrder;
        }
        /// <summary>
        /// Serves single function units in the AddrFuncs window, decoding channel, group, function
        /// and index from the offset as NewPackCacheWrite encodes them. Reads return the unit's own
        /// GetBytes output. Writes parse into the model object and leave paraArea.cache unchanged.
        /// </summary>
        static Order AskOrder_Funcs(ref ProductDspt product, Order order, ref string message) {
            string msg1 = "";
            string msg2 = "";
            string msg3 = "";
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            uint addr = order.opAddr - AddrFuncs;
            // Example: offset 0x231005 gives chan 2, group value 3, function value 1 and index 5.
            uint chan = (addr >> 20) & 15;
            DestGrop grop = (DestGrop)((addr >> 16) & 15);
            DestFunc func = (DestFunc)((addr >> 12) & 15);
            uint indx = addr & 0xFFF;
            // Only Read and Writ are answered; any other op returns the bare echo without a log
            // line.
            if (order.opCode != (byte)OpCode.Read && order.opCode != (byte)OpCode.Writ) {
                return reOrder;
            }
            switch (grop) {
                case DestGrop.Router:
                    switch (func) {
                        case DestFunc.Mixer: {
                            // Under the Router group, channel 0 addresses a 6-byte mixer entry and
                            // any other channel the 2-byte output mode code.
                            if (chan == 0) {
                                // When mixerNM is null maxindx is 0, so every index is refused
                                // before mixerNM is dereferenced.
                                int maxindx = product.paraArea.modePara.mixerNM == null ? 0 : product.paraArea.modePara.mixerNM.mixer.Length;
                                if (order.nums != 6) {
                                    msg2 += string.Format("Error: nums {0}.Cache.mixerNM.mixer[{1}] nums = {2}\n", (OpCode)order.opCode, indx, order.nums);
                                }
                                if (indx < 0 || indx >= maxindx) {
                                    msg2 = string.Format("Error: indx {0}.Cache.mixerNM.mixer.Length=[{1}] indx = {2}\n", (OpCode)order.opCode, maxindx, indx);
                                }
                                // msg2 collects both checks, and the reply is built only when
                                // neither failed.
                                if (string.IsNullOrEmpty(msg2)) {
                                    MixerIn mix = product.paraArea.modePara.mixerNM.mixer[indx];
                                    reOrder.nums = order.nums;
                                    if (order.opCode == (byte)OpCode.Read) {
                                        reOrder.data = mix.GetBytes();
                                    }
                                    if (order.opCode == (byte)OpCode.Writ) {
                                        mix.ArrayToData(order.data);
                                        msg1 = mix.ToString();
                                    }
                                    message += string.Format("{0}.Cache.mixerNM.mixer[{1}] {2}\n", (OpCode)order.opCode, indx, msg1);
                                }
                            }
                            else {
                                if (order.nums != 2) {
                                    msg2 += string.Format("Error: nums {0}.Cache.outMode.Code nums = {1}\n", (OpCode)order.opCode, order.nums);
                                }
                                if (string.IsNullOrEmpty(msg2)) {
                                    // The output mode record is 2 bytes: reads return its GetBytes
                                    // output, and writes parse into it and log the resulting Code.
                                    DspOutMode outmode = product.paraArea.modePara.outMode;
                                    reOrder.nums = order.nums;
                                    if (order.opCode == (byte)OpCode.Read) {
                                        reOrder.data = outmode.GetBytes();
                                    }
                                    if (order.opCode == (byte)OpCode.Writ) {
                                        outmode.ArryToData(order.data);
                                        msg1 = outmode.Code + "";
                                    }
                                    message += string.Format("{0}.Cache.outMode.Code {1}\n", (OpCode)order.opCode, msg1);
                                }
                            }
                            break;
                        }
                        case DestFunc.Gain: {
                            // Router Gain addresses a calibration value by index. Get returns null
                            // for an unknown index, which is logged and refused.
                            CaliValue calcValue = product.paraArea.modePara.calibration.Get((int)indx);
                            if (calcValue == null) {
                                message += string.Format("{0}.Cache.calibration[{1}] Error: indx \n", (OpCode)order.opCode, indx);
                                break;
                            }
                            // A write needs at least 4 bytes, and the value is read as a float
                            // from bytes 0 to 3.
                            if (order.opCode == (byte)OpCode.Writ && order.nums < 4) {
                                message += string.Format("{0}.Cache.calibration[{1}] Error: nums = {2}\n", (OpCode)order.opCode, indx, order.nums);
                                break;
                            }
                            reOrder.nums = order.nums;
                            if (order.opCode == (byte)OpCode.Read) {
                                // A read returns the float's 4 bytes whatever count was asked for.
                                reOrder.data = BitConverter.GetBytes(calcValue.value);
                            }
                            if (order.opCode == (byte)OpCode.Writ) {
                                calcValue.value = BitConverter.ToSingle(order.data, 0);
                                msg1 = calcValue.ToString();
                            }
                            message += string.Format("{0}.Cache.calibration[{1}] {2}\n", (OpCode)order.opCode, indx, msg1);
                            break;
                        }
                        default:
                            msg2 = string.Format("Error: Group = {0} Func = {1} Indx = {2}", grop, func, indx);
                            break;
                    }

                    break;
                case DestGrop.IntEnv: {
                    msg3 = string.Format("{0}.Cache.IntUsePart[{1}]", (OpCode)order.opCode, chan);
                    // Input-environment units are checked against CountIntEnv before the part is
                    // fetched.
                    if (chan >= product.paraArea.modePara.CountIntEnv) {
                        message += string.Format("{0} Error: chan \n", msg3);
                        break;
                    }
                    EnvPara envr = product.paraArea.modePara.IntEnvPart[chan];
                    switch (func) {
                        // Ident reads or writes envrArea.name2. A read returns the name's UTF-8
                        // bytes without padding. A write also copies the raw bytes into
                        // envrArea.arry at name2's offset.
                        case DestFunc.Ident: {
                            if (order.opCode == (byte)OpCode.Read) {
                                reOrder.data = Encoding.UTF8.GetBytes(product.envrArea.name2);
                            }
                            if (order.opCode == (byte)OpCode.Writ) {
                                product.envrArea.name2 = Encoding.UTF8.GetString(order.data).Replace("\0", "");
                                System.Buffer.BlockCopy(order.data, 0, product.envrArea.arry, (int)DsptEnvrTable.name2.addres, (int)order.nums);
                                msg1 = product.envrArea.name2;
                            }
                            message += string.Format("{0}.EnvrArea.Ident2 {1}\n", (OpCode)order.opCode, msg1);
                            break;
                        }
                        case DestFunc.Gain: {
                            GainBass cur = envr.gain;
                            if (order.nums != cur.Length) {
                                message += string.Format("{0}.gain Error: nums = {1}\n", msg3, order.nums);
                                break;
                            }
                            reOrder.nums = order.nums;
                            if (order.opCode == (byte)OpCode.Read) {
                                reOrder.data = cur.GetBytes();
                            }
                            if (order.opCode == (byte)OpCode.Writ) {
                                cur.ArryToData(order.data);
                                // IntEnv writes also copy the raw bytes into envrArea.arry at the
                                // unit's Addr, so the environment bank bytes match the parsed
                                // objects. The IntMid, OutMid and Limitr groups update only the
                                // objects.
                                System.Buffer.BlockCopy(order.data, 0, product.envrArea.arry, cur.Addr, (int)order.nums);
                                msg1 = cur.ToString();
                            }
                            message += string.Format("{0}.gain {1}\n", msg3, msg1);
                            break;
                        }
                        case DestFunc.IIR:
                            // The IIR index spans two lists: first the CountFt 20-byte filters,
                            // then the CountFD 10-byte FdArry entries. With CountFt 10 and CountFD
                            // 4, index 12 selects FdArry[2] and index 14 is refused.
                            if (indx < envr.CountFt) {
                                msg3 += string.Format(".FtArry[{0}]", indx);
                                Filter cur = envr.FtArry[indx];
                                if (order.nums != 20) {
                                    message += string.Format("{0} Error: nums = {1}\n", msg3, order.nums);
                                }
                                else {
                                    reOrder.nums = order.nums;
                                    if (order.opCode == (byte)OpCode.Read) {
                                        reOrder.data = cur.GetBytes();
                                    }
                                    if (order.opCode == (byte)OpCode.Writ) {
                                        cur.ArryToData(order.data);
                                        System.Buffer.BlockCopy(order.data, 0, product.envrArea.arry, cur.Addr, (int)order.nums);
                                        msg1 = cur.ToString();
                                    }
                                    message += string.Format("{0} {1}\n", msg3, msg1);
                                }
                            }
                            else if (indx < envr.CountFt + envr.CountFD) {
                                indx = (uint)(indx - envr.CountFt);
                                msg3 += string.Format(".FdArry[{0}]", indx);
                                FirDescribe cur = envr.FdArry[indx];
                                if (order.nums != 10) {
                                    message += string.Format("{0} Error: nums = {1}\n", msg3, order.nums);
                                }
                                else {
                                    reOrder.nums = order.nums;
                                    if (order.opCode == (byte)OpCode.Read) {
                                        reOrder.data = cur.GetBytes();
                                    }
                                    if (order.opCode == (byte)OpCode.Writ) {
                                        cur.ArryToData(order.data);
                                        System.Buffer.BlockCopy(order.data, 0, product.envrArea.arry, cur.Addr, (int)order.nums);
                                        msg1 = cur.ToString();
                                    }
                                    message += string.Format("{0} {1}\n", msg3, msg1);
                                }
                            }
                            else {
                                message += string.Format("{0} Error: indx \n", msg3);
                            }
                            break;
                        case DestFunc.HLC: {
                            msg3 += string.Format(".LowCut");
                            // Under IntEnv the HLC function maps to the single LowCut filter, and
                            // the index is not used.
                            FilterHLC2 cur = envr.LowCut;
                            if (order.nums != cur.Length) {
                                message += string.Format("{0} Error: nums = {1}\n", msg3, order.nums);
                            }
                            else {
                                reOrder.nums = order.nums;
                                if (order.opCode == (byte)OpCode.Read) {
                                    reOrder.data = cur.GetBytes();
                                }
                                if (order.opCode == (byte)OpCode.Writ) {
                                    cur.ArryToData(order.data);
                                    System.Buffer.BlockCopy(order.data, 0, product.envrArea.arry, cur.Addr, (int)order.nums);
                                    msg1 = cur.ToString();
                                }
                                message += string.Format("{0} {1}\n", msg3, msg1);
                            }
                            break;
                        }
                        case DestFunc.FirEn: {
                            msg3 += string.Format(".FirEn");
                            Fir cur = envr.fir;
                            if (order.nums != 2) {
                                message += string.Format("{0} Error: nums = {1}\n", msg3, order.nums);
                            }
                            else {
                                reOrder.nums = order.nums;
                                if (order.opCode == (byte)OpCode.Read) {
                                    // FirEn is two bytes, start then enable, in that order on the
                                    // wire.
                                    reOrder.data = new byte[2] { cur.start, cur.enable };
                                }
                                if (order.opCode == (byte)OpCode.Writ) {
                                    cur.start = order.data[0];
                                    cur.enable = order.data[1];
                                    System.Buffer.BlockCopy(order.data, 0, product.envrArea.arry, cur.Addr, (int)order.nums);
                                    msg1 = string.Format("start:{0} enable:{1}\n", cur.start, cur.enable);
                                }
                                message += string.Format("{0} {1}\n", msg3, msg1);
                            }
                            break;
                        }
                        case DestFunc.FirHn: {
                            msg3 += string.Format(".FirHn");
                            Fir cur = envr.fir;
                            // FirHn accepts any count here. indx selects the first float tap, and
                            // a write copies to Addr + 2 + indx * 4 in envrArea.arry, so indx 3
                            // writes from Addr + 14.
                            reOrder.nums = order.nums;
                            if (order.opCode == (byte)OpCode.Read) {
                                reOrder.data = new byte[order.nums];
                                System.Buffer.BlockCopy(cur.GetBytes(), (int)indx * 4, reOrder.data, 0, (int)order.nums);
                            }
                            if (order.opCode == (byte)OpCode.Writ) {
                                cur.ArryToData((int)indx, order.data);
                                System.Buffer.BlockCopy(order.data, 0, product.envrArea.arry, (int)cur.Addr + 2 + (int)indx * 4, (int)order.nums);
                                msg1 = string.Format("Hn[{0}].{1}", indx, order.nums / 4);
                            }
                            message += string.Format("{0} {1}\n", msg3, msg1);
                            break;
                        }
                    }
                    break;
                }
                case DestGrop.IntMid: {
                    msg3 = string.Format("{0}.Cache.IntMidPart[{1}]", (OpCode)order.opCode, chan);
                    // Input-mid units are checked against CountIntMid. Only Gain and IIR are
                    // served, and other functions return without a log line.
                    if (chan >= product.paraArea.modePara.CountIntMid) {
                        message += string.Format("{0} Error: chan \n", msg3);
                        break;
                    }
                    switch (func) {
                        case DestFunc.Gain: {
                            GainBass cur = product.paraArea.modePara.IntPutPart[chan].gain;
                            if (order.nums != cur.Length) {
                                message += string.Format("{0}.gain Error: nums = {1}\n", msg3, order.nums);
                                break;
                            }
                            reOrder.nums = order.nums;
                            if (order.opCode == (byte)OpCode.Read) {
                                reOrder.data = cur.GetBytes();
                            }
                            if (order.opCode == (byte)OpCode.Writ) {
                                cur.ArryToData(order.data);
                                msg1 = cur.ToString();
                            }
                            message += string.Format("{0}.gain {1}\n", msg3, msg1);
                            break;
                        }
                        case DestFunc.IIR:
                            msg3 += string.Format(".FtArry[{0}]", indx);
                            // The filter index is bounded by the part's CountFt before the array
                            // is touched.
                            if (indx >= product.paraArea.modePara.IntPutPart[chan].CountFt) {
                                message += string.Format("{0} Error: indx \n", msg3);
                                break;
                            }
                            Filter cur1 = product.paraArea.modePara.IntPutPart[chan].FtArry[indx];
                            if (order.nums != 20) {
                                message += string.Format("{0} Error: nums = {1}\n", msg3, order.nums);
                                break;
                            }
                            reOrder.nums = order.nums;
                            if (order.opCode == (byte)OpCode.Read) {
                                reOrder.data = cur1.GetBytes();
                            }
                            if (order.opCode == (byte)OpCode.Writ) {
                                cur1.ArryToData(order.data);
                                msg1 = cur1.ToString();
                            }
                            message += string.Format("{0} {1}\n", msg3, msg1);
                            break;
                    }
                    break;
                }
                case DestGrop.OutMid: {
                    msg3 = string.Format("{0}.Cache.OutPutPart[{1}]", (OpCode)order.opCode, chan);
                    // Output units are bounded by CountOutPut; five functions are served below.
                    if (chan >= product.paraArea.modePara.CountOutPut) {
                        message += string.Format("{0} Error: chan \n", msg3);
                        break;
                    }
                    switch (func) {
                        case DestFunc.Gain: {
                            GainBass cur = product.paraArea.modePara.OutPutPart[chan].gain;
                            if (order.nums != cur.Length) {
                                message += string.Format("{0}.gain Error: nums = {1}\n", msg3, order.nums);
                                break;
                            }
                            reOrder.nums = order.nums;
                            if (order.opCode == (byte)OpCode.Read) {
                                reOrder.data = cur.GetBytes();
                            }
                            if (order.opCode == (byte)OpCode.Writ) {
                                cur.ArryToData(order.data);
                                msg1 = cur.ToString();
                            }
                            message += string.Format("{0}.gain {1}\n", msg3, msg1);
                            break;
                        }
                        case DestFunc.IIR: {
                            msg3 += string.Format(".FtArry[{0}]", indx);
                            if (indx >= product.paraArea.modePara.OutPutPart[chan].CountFt) {
                                message += string.Format("{0} Error: indx \n", msg3);
                                break;
                            }
                            Filter cur = product.paraArea.modePara.OutPutPart[chan].FtArry[indx];
                            if (order.nums != 20) {
                                message += string.Format("{0} Error: nums = {1}\n", msg3, order.nums);
                                break;
                            }
                            reOrder.nums = order.nums;
                            if (order.opCode == (byte)OpCode.Read) {
                                reOrder.data = cur.GetBytes();
                            }
                            if (order.opCode == (byte)OpCode.Writ) {
                                cur.ArryToData(order.data);
                                msg1 = cur.ToString();
                            }
                            message += string.Format("{0} {1}\n", msg3, msg1);
                            break;
                        }
                        case DestFunc.HLC: {
                            msg3 += string.Format(".FtArryHL[{0}]", indx);
                            // Each output part has exactly two HLC filters, so only indices 0 and
                            // 1 are valid.
                            if (indx >= 2) {
                                message += string.Format("{0} Error: indx \n", msg3);
                                break;
                            }
                            FilterHLCBass cur = product.paraArea.modePara.OutPutPart[chan].FtArryHL[indx];
                            if (order.nums != cur.Length) {
                                message += string.Format("{0} Error: nums = {1}\n", msg3, order.nums);
                                break;
                            }
                            reOrder.nums = order.nums;
                            if (order.opCode == (byte)OpCode.Read) {
                                reOrder.data = cur.GetBytes();
                            }
                            if (order.opCode == (byte)OpCode.Writ) {
                                cur.ArryToData(order.data);
                                msg1 = cur.ToString();
                            }
                            message += string.Format("{0} {1}\n", msg3, msg1);
                            break;
                        }
                        case DestFunc.FirEn: {
                            msg3 += string.Format(".Fir.enable");
                            Fir cur = product.paraArea.modePara.OutPutPart[chan].fir;
                            if (order.nums != 2) {
                                message += string.Format("{0} Error: nums = {1}\n", msg3, order.nums);
                                break;
                            }
                            reOrder.nums = order.nums;
                            if (order.opCode == (byte)OpCode.Read) {
                                // EnableGetBytes supplies the two-byte start/enable record.
                                reOrder.data = cur.EnableGetBytes();
                            }
                            if (order.opCode == (byte)OpCode.Writ) {
                                cur.start = order.data[0];
                                cur.enable = order.data[1];
                                msg1 = cur.enable + "";
                            }
                            message += string.Format("{0} {1}\n", msg3, msg1);
                            break;
                        }
                        case DestFunc.FirHn: {
                            msg3 += string.Format(".Fir.HnDsp[{0}]", indx);
                            // The first tap index must be below fir.Count and the count a multiple
                            // of 4. HnGetBytes and ArryToData(indx, data) handle the tap range
                            // from there.
                            if (indx >= product.paraArea.modePara.OutPutPart[chan].fir.Count) {
                                message += string.Format("{0} Error: indx \n", msg3);
                                break;
                            }
                            Fir cur = product.paraArea.modePara.OutPutPart[chan].fir;
                            if ((order.nums & 0x03) != 0) {
                                message += string.Format("{0} Error: nums = {1}\n", msg3, order.nums);
                                break;
                            }
                            reOrder.nums = order.nums;
                            if (order.opCode == (byte)OpCode.Read) {
                                reOrder.data = cur.HnGetBytes((int)indx, (int)order.nums);
                            }
                            if (order.opCode == (byte)OpCode.Writ) {
                                cur.ArryToData((int)indx, order.data);
                            }
                            message += string.Format("{0} {1}\n", msg3, msg1);
                            break;
                        }
                    }
                    break;
                }
                case DestGrop.Limitr: {
                    // Limiter units sit on the output part, so the channel is bounded by
                    // CountOutPut. rmsl, peak and damp may be null and are then refused.
                    msg3 = string.Format("{0}.Cache.OutPutPart[{1}]", (OpCode)order.opCode, chan);
                    if (chan >= product.paraArea.modePara.CountOutPut) {
                        message += string.Format("{0} Error: chan \n", msg3);
                        break;
                    }
                    switch (func) {
                        case DestFunc.IIR: {
                            // In this group IIR addresses the FtArryRmsl filters, bounded by
                            // CountFtRms.
                            msg3 += string.Format(".FtArryRmsl[{0}]", indx);
                            if (indx >= product.paraArea.modePara.OutPutPart[chan].CountFtRms) {
                                message += string.Format("{0} Error: indx \n", msg3);
                                break;
                            }
                            Filter cur = product.paraArea.modePara.OutPutPart[chan].FtArryRmsl[indx];
                            if (order.nums != 20) {
                                message += string.Format("{0} Error: nums = {1}\n", msg3, order.nums);
                                break;
                            }
                            reOrder.nums = order.nums;
                            if (order.opCode == (byte)OpCode.Read) {
                                reOrder.data = cur.GetBytes();
                            }
                            if (order.opCode == (byte)OpCode.Writ) {
                                cur.ArryToData(order.data);
                                msg1 = cur.ToString();
                            }
                            message += string.Format("{0} {1}\n", msg3, msg1);
                            break;
                        }
                        case DestFunc.Rmsl: {
                            msg3 += string.Format(".Rmsl");
                            if (product.paraArea.modePara.OutPutPart[chan].rmsl == null) {
                                message += string.Format("{0} Error: is Null\n", msg3);
                                break;
                            }
                            // The RMS limiter takes exactly 18 bytes, matching the record size
                            // AskOrder_ParaC checks.
                            if (order.nums != 18) {
                                message += string.Format("{0} Error: nums = {1}\n", msg3, order.nums);
                                break;
                            }
                            LimiterRms cur = product.paraArea.modePara.OutPutPart[chan].rmsl;
                            reOrder.nums = order.nums;
                            if (order.opCode == (byte)OpCode.Read) {
                                reOrder.data = cur.GetBytes();
                            }
                            if (order.opCode == (byte)OpCode.Writ) {
                                cur.ArryToData(order.data);
                                msg1 = cur.ToString();
                            }
                            message += string.Format("{0} {1}\n", msg3, msg1);
                            break;
                        }
                        case DestFunc.Peak: {
                            msg3 += string.Format(".Peak");
                            if (product.paraArea.modePara.OutPutPart[chan].peak == null) {
                                message += string.Format("{0} Error: is Null\n", msg3);
                                break;
                            }
                            // The peak limiter takes exactly 14 bytes.
                            if (order.nums != 14) {
                                message += string.Format("{0} Error: nums = {1}\n", msg3, order.nums);
                                break;
                            }
                            LimiterPeak cur = product.paraArea.modePara.OutPutPart[chan].peak;
                            reOrder.nums = order.nums;
                            if (order.opCode == (byte)OpCode.Read) {
                                reOrder.data = cur.GetBytes();
                            }
                            if (order.opCode == (byte)OpCode.Writ) {
                                cur.ArryToData(order.data);
                                msg1 = cur.ToString();
                            }
                            message += string.Format("{0} {1}\n", msg3, msg1);
                            break;
                        }
                        case DestFunc.Damp: {
                            msg3 += string.Format(".Damp");
                            if (product.paraArea.modePara.OutPutPart[chan].damp == null) {
                                message += string.Format("{0} Error: is Null\n", msg3);
                                break;
                            }
                            // The damp record is exactly 6 bytes.
                            if (order.nums != 6) {
                                message += string.Format("{0} Error: nums = {1}\n", msg3, order.nums);
                                break;
                            }
                            Damp cur = product.paraArea.modePara.OutPutPart[chan].damp;
                            reOrder.nums = order.nums;
                            if (order.opCode == (byte)OpCode.Read) {
                                reOrder.data = cur.GetBytes();
                            }
                            if (order.opCode == (byte)OpCode.Writ) {
                                cur.ArryToData(order.data);
                                msg1 = cur.ToString();
                            }
                            message += string.Format("{0} {1}\n", msg3, msg1);
                            break;
                        }
                    }
                    break;
                }
            }
            return reOrder;
        }
        /// <summary>
        /// Fallback for addresses outside every known register and range: logs op, address and
        /// count as unhandled and returns the bare echo.
        /// </summary>
        static Order AskOrder_Other(ref ProductDspt product, Order order, ref string message) {
            Order reOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            message += string.Format("{0}.0x{1:X4}.0x{2:X4}未处理\n", (OpCode)order.opCode, order.opAddr, order.nums);
            return reOrder;
        }
        /// <summary>
        /// Routes an Order by address. Each test returns, so the first match wins. Single registers
        /// are compared exactly, and areas are half-open ranges [low, high).
        /// </summary>
        public static Order AskOrder(ref ProductDspt product, Order order, ref string message) {
            uint opAddr = order.opAddr;
            if (opAddr == PackDspBase.AddrIdent1) {
                return AskOrder_Ident1(ref product, order, ref message);
            }
            if (opAddr == PackDspBase.AddrIdent2) {
                return AskOrder_Ident2(ref product, order, ref message);
            }
            if (opAddr == PackDspBase.AddrSerial) {
                return AskOrder_Serial(ref product, order, ref message);
            }
            if (opAddr == PackDspBase.AddrBuild_) {
                return AskOrder_Build_(ref product, order, ref message);
            }
            // The calc range ends where the status range begins, and the status range ends at
            // AddrAlias.
            if (opAddr >= PackDspBase.AddrCalc__ && opAddr < PackDspBase.AddrStatus) {
                return AskOrder_Calc__(ref product, order, ref message);
            }
            if (opAddr >= PackDspBase.AddrStatus && opAddr < AddrAlias) {
                return AskOrder_Status(ref product, order, ref message);
            }
            // The alias range stops just below AddrMute__, which has its own exact test next.
            if (opAddr >= AddrAlias && opAddr < AddrMute__) {
                return AskOrder_Alias_(ref product, order, ref message);
            }
            if (opAddr == PackDspBase.AddrMute__) {
                return AskOrder_Mute__(ref product, order, ref message);
            }
            if (opAddr == AddrAddit) {
                return AskOrder_Addit_(ref product, order, ref message);
            }
            if (opAddr == AddrReset) {
                return AskOrder_Reset(ref product, order, ref message);
            }
            if (opAddr == AddrCallP) {
                return AskOrder_CallP(ref product, order, ref message);
            }
            if (opAddr == AddrSaveP) {
                return AskOrder_SaveP(ref product, order, ref message);
            }
            if (opAddr == AddrSDPSW) {
                return AskOrder_SDPSW(ref product, order, ref message);
            }
            if (opAddr == AddrCallE) {
                return AskOrder_CallE(ref product, order, ref message);
            }
            if (opAddr == AddrSaveE) {
                return AskOrder_SaveE(ref product, order, ref message);
            }
            // The remaining ranges follow one another from AddrSchme to AddrEnd__: scheme,
            // parameter banks, environment banks, MCU and function units.
            if (opAddr >= AddrSchme && opAddr < AddrPara_) {
                return AskOrder_Schme(ref product, order, ref message);
            }
            if (opAddr >= AddrPara_ && opAddr < AddrEnvr_) {
                return AskOrder_Para_(ref product, order, ref message);
            }
            if (opAddr >= AddrEnvr_ && opAddr < AddrMcu__) {
                return AskOrder_Envr_(ref product, order, ref message);
            }
            if (opAddr >= AddrMcu__ && opAddr < AddrFuncs) {
                return AskOrder_Mcu__(ref product, order, ref message);
            }
            if (opAddr >= AddrFuncs && opAddr < AddrEnd__) {
                return AskOrder_Funcs(ref product, order, ref message);
            }
            return AskOrder_Other(ref product, order, ref message);
        }
    }
}
