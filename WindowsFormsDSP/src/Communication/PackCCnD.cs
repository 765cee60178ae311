/*
 * Builds request frames for one device type, marked by the Fixed byte, and decodes the replies to
 * them. Every builder uses the same frame layout: 0x02, Fixed, the UID bytes, then one or more
 * commands. Each command is an opcode, a 4-byte address and a 2-byte count, with data after it for
 * writes. A Cacl.Eor byte over all preceding bytes and ETX close the frame, and the frame is
 * queued through PublicVar.devices.AddPack on the product's io. ResOrder routes replies by address
 * and writes decoded values back into the ProductCCnD, AskOrder answers requests from the
 * product's own fields and buffers, and MointorOrder only adds a text description of an order to
 * message.
 */
using System;
using System.Collections.Generic;

namespace WindowsFormsDSP.Communication
{
    public class PackCCnD : PackDspBase
    {
        /// <summary>
        /// Second frame byte after 0x02 in every builder here, and the hex code shown in every pack
        /// name through the {2:X2} format, so it prints as two hex digits.
        /// </summary>
        public const byte Fixed = 0x4D;
        /// <summary>
        /// Base of the alias area: record offsets from AlisAreaCCnDTable are added to it when
        /// building frames, and ResOrder_Alias_ and AskOrder_Alias_ subtract it again to get an
        /// index into alisArea.arry.
        /// </summary>
        public const UInt32 AddrAlias = 0x05000600;
        /// <summary>
        /// Address of the source and volume block; replies and requests here carry the volume in
        /// data[0] and the source in data[1].
        /// </summary>
        public const UInt32 AddrAddit = 0x05000810;
        public const UInt32 AddrReset = 0x05001000;
        public const UInt32 AddrIdify = 0x05001040;
        /// <summary>
        /// Base of the MCU window: the McuArea builders add the caller's offset to it, and the MCU
        /// handlers subtract it to index mcu.arry_mcu, bounding the result by 0x1C000.
        /// </summary>
        public const UInt32 AddrMcu__ = 0x05100000;
        public const UInt32 SizeMcu__ = 0x00100000;

        /// <summary>
        /// Reads Ident1 (50 bytes), Ident2 (50), Serial (16) and Build (128) in one frame,
        /// addressed by io and port rather than by a ProductBase, so the name is built from io:port
        /// and the pack records port as remoteIp.
        /// </summary>
        public static Pack NewPackScanID( String io, String port )
        {
            List<byte> value = new List<byte>();
            // The name comes out as "<io>:<port> 4D.Scan", because Fixed is formatted as two hex
            // digits.
            String name = String.Format("{0}:{1} {2:X2}.Scan", io, port, Fixed);
            value.Add((byte)0x02);
            value.Add(Fixed);
            value.AddRange(BitConverter.GetBytes(UID));
            // Each later opcode byte is appended at the end of the previous block. The byte stream
            // is still opcode, address, count for every command, which is the same order the other
            // builders write.
            value.Add((byte)OpCode.Read);//op code

            // addr and nums are reused for all four commands; only their values change between
            // blocks.
            uint addr = AddrIdent1;
            ushort nums = 50;
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));
            value.Add((byte)OpCode.Read);//op code

            addr = AddrIdent2;
            nums = 50;
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));
            value.Add((byte)OpCode.Read);//op code

            addr = AddrSerial;
            nums = 16;
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));
            value.Add((byte)OpCode.Read);//op code

            addr = AddrBuild_;
            nums = 128;
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));

            // The check byte is computed over everything appended so far, so it must follow the
            // last command and come before ETX; any byte added after it would not be covered.
            value.Add(Cacl.Eor(value, value.Count));
            value.Add(ETX);

            // This Pack overload takes a baud rate constant in place of a product reference. Its
            // third argument is TimeMs.Get() plus 5, as in most builders here.
            Pack pack = new Pack(BuadRateDefine.Rate115200, name, TimeMs.Get() + 5, 0, value);
            pack.sendCount = 1;
            pack.remoteIp = port;

            // The pack returned by AddPack replaces the local and is what the caller receives.
            pack = PublicVar.devices.AddPack(io, pack);

            return pack;
        }

        /// <summary>
        /// Names read "&lt;io&gt;-&gt;&lt;ip&gt; 4D Read.&lt;ss&gt;". PackWName differs only by the
        /// word Write, and PackOName prints the OpCode member name, e.g. "Writ.Key".
        /// </summary>
        public static String PackRName(ProductBase prod, String ss)
        {
            return String.Format("{0}->{1} {2:X2} Read.{3}", prod.io, prod.ip, Fixed, ss);
        }

        public static String PackWName(ProductBase prod, String ss)
        {
            return String.Format("{0}->{1} {2:X2} Write.{3}", prod.io, prod.ip, Fixed, ss);
        }

        public static String PackOName(ProductBase prod, OpCode op, String ss)
        {
            return String.Format("{0}->{1} {2:X2} {3}.{4}", prod.io, prod.ip, Fixed, op, ss);
        }

        /// <summary>
        /// Queues one frame with four read commands: Ident1 (50 bytes), Ident2 (50), Serial (16)
        /// and the alias1 record. ResOrder routes the replies at these addresses to the Ident1,
        /// Ident2, Serial and alias handlers.
        /// </summary>
        public static List<Pack> NewPackReadIdent(ref ProductCCnD prod)
        {
            List<byte> value = new List<byte>();
            String name = PackRName(prod, "Ident");
            value.Add((byte)0x02);
            value.Add(Fixed);
            value.AddRange(BitConverter.GetBytes(UID));

            // Counts 50, 50 and 16 are the same field sizes that AskOrder_Ident1, AskOrder_Ident2
            // and AskOrder_Serial require before answering.
            ushort nums = 50;
            uint addr = AddrIdent1;
            value.Add((byte)OpCode.Read);//op code
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));

            nums = 50;
            addr = AddrIdent2;
            value.Add((byte)OpCode.Read);//op code
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));

            nums = 16;
            addr = AddrSerial;
            value.Add((byte)OpCode.Read);//op code
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));

            // The alias1 address is AddrAlias plus the record offset, and the record length is the
            // count. For example, a record at offset 0x10 with length 32 gives address 0x05000610
            // and count 32.
            TableRecord rd = AlisAreaCCnDTable.alias1;
            nums = (ushort)rd.length;
            addr = (uint)(AddrAlias + rd.addres);
            value.Add((byte)OpCode.Read);//op code
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));

            value.Add(Cacl.Eor(value, value.Count));
            value.Add(ETX);

            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, value);
            pack.sendCount = 1;
            // resWaitTime of 500 is set only in this builder; the others leave it at the Pack
            // default.
            pack.resWaitTime = 500;

            pack = PublicVar.devices.AddPack(prod.io, pack);

            return new List<Pack>() { pack };
        }

        /// <summary>
        /// Reads only the 128-byte build string; ResOrder_Build_ decodes the reply as ASCII with
        /// NULs removed.
        /// </summary>
        public static List<Pack> NewPackReadBuild(ref ProductCCnD prod)
        {
            List<byte> value = new List<byte>();
            String name = PackRName(prod, "Build");
            value.Add((byte)0x02);
            value.Add(Fixed);
            value.AddRange(BitConverter.GetBytes(UID));

            ushort nums = 128;
            uint addr = AddrBuild_;
            value.Add((byte)OpCode.Read);//op code
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));

            value.Add(Cacl.Eor(value, value.Count));
            value.Add(ETX);

            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, value);
            pack.sendCount = 1;

            pack = PublicVar.devices.AddPack(prod.io, pack);

            return new List<Pack>() { pack };
        }

        /// <summary>
        /// Reads or writes the alias1 record; op is written as the opcode byte, and only
        /// OpCode.Writ adds a payload.
        /// </summary>
        public static List<Pack> NewPackAlias1(ref ProductCCnD prod, OpCode op)
        {
            List<byte> value = new List<byte>();
            String name = PackOName(prod, op, "Alias1");
            value.Add((byte)0x02);
            value.Add(Fixed);
            value.AddRange(BitConverter.GetBytes(UID));

            TableRecord rd = AlisAreaCCnDTable.alias1;
            ushort nums = (ushort)rd.length;
            uint addr = (uint)(AddrAlias + rd.addres);
            value.Add((byte)op);//op code
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));
            // The write payload is copied from alisArea.arry at the record offset, so the new
            // alias must already be in arry. This builder does not call UpDataToArry the way the
            // all-links path of NewPackLink does.
            if (op == OpCode.Writ)
            {
                byte[] data = new byte[nums];
                Buffer.BlockCopy(prod.alisArea.arry, rd.addres, data, 0, nums);
                value.AddRange(data);
            }

            value.Add(Cacl.Eor(value, value.Count));
            value.Add(ETX);

            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, value);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            return new List<Pack>() { pack };
        }

        /// <summary>
        /// Same layout as NewPackAlias1, but for the keydir record. On write the payload is the
        /// single alisArea.keyDir byte, not bytes taken from arry.
        /// </summary>
        public static List<Pack> NewPackKey(ref ProductCCnD prod, OpCode op)
        {
            List<byte> value = new List<byte>();
            String name = PackOName(prod, op, "Key");
            value.Add((byte)0x02);
            value.Add(Fixed);
            value.AddRange(BitConverter.GetBytes(UID));

            TableRecord rd = AlisAreaCCnDTable.keydir;
            ushort nums = (ushort)rd.length;
            uint addr = (uint)(AddrAlias + rd.addres);
            value.Add((byte)op);//op code
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));
            if (op == OpCode.Writ)
            {
                value.Add(prod.alisArea.keyDir);
            }

            value.Add(Cacl.Eor(value, value.Count));
            value.Add(ETX);

            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, value);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }

        /// <summary>
        /// Writes Ident1 as a fixed 50-byte field. The UTF-8 bytes go into a zeroed buffer, so a
        /// 6-byte name becomes 6 bytes plus 44 zero bytes, and ResOrder_Ident1 strips those zeros
        /// when the field is read back.
        /// </summary>
        public static List<Pack> NewPackWriteIdent1(ref ProductCCnD prod)
        {
            List<byte> value = new List<byte>();
            String name = PackWName(prod, "Ident1");
            value.Add((byte)0x02);
            value.Add(Fixed);
            value.AddRange(BitConverter.GetBytes(UID));

            ushort nums = 50;
            uint addr = AddrIdent1;
            value.Add((byte)OpCode.Writ);//op code
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));

            byte[] buf = new byte[nums];
            byte[] arr = System.Text.Encoding.UTF8.GetBytes(prod.Ident1);
            // Longer text is cut at 50 bytes, so the payload length always equals the declared
            // count.
            int len = arr.Length < nums ? arr.Length : nums;
            Array.Copy(arr, 0, buf, 0, len);
            value.AddRange(buf);

            value.Add(Cacl.Eor(value, value.Count));
            value.Add(ETX);

            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, value);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            return new List<Pack>() { pack };
        }

        /// <summary>
        /// Same as NewPackWriteIdent1, but with the Ident2 address and the Ident2 text.
        /// </summary>
        public static List<Pack> NewPackWriteIdent2(ref ProductCCnD prod)
        {
            List<byte> value = new List<byte>();
            String name = PackWName(prod, "Ident2");
            value.Add((byte)0x02);
            value.Add(Fixed);
            value.AddRange(BitConverter.GetBytes(UID));

            ushort nums = 50;
            uint addr = AddrIdent2;
            value.Add((byte)OpCode.Writ);//op code
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));

            byte[] buf = new byte[nums];
            byte[] arr = System.Text.Encoding.UTF8.GetBytes(prod.Ident2);
            int len = arr.Length < nums ? arr.Length : nums;
            Array.Copy(arr, 0, buf, 0, len);
            value.AddRange(buf);

            value.Add(Cacl.Eor(value, value.Count));
            value.Add(ETX);

            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, value);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            return new List<Pack>() { pack };
        }

        /// <summary>
        /// Sends snArray as is with a declared count of 16, so the frame is consistent only when
        /// snArray holds exactly 16 bytes.
        /// </summary>
        public static List<Pack> NewPackWriteSn(ref ProductCCnD prod)
        {
            List<byte> value = new List<byte>();
            String name = PackWName(prod, "Sn");
            value.Add((byte)0x02);
            value.Add(Fixed);
            value.AddRange(BitConverter.GetBytes(UID));

            ushort nums = 16;
            uint addr = AddrSerial;
            value.Add((byte)OpCode.Writ);//op code
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));

            value.AddRange(prod.snArray);

            value.Add(Cacl.Eor(value, value.Count));
            value.Add(ETX);

            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, value);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            return new List<Pack>() { pack };
        }

        /// <summary>
        /// Reads or writes the AddrAddit block. Its length comes from prod.Option.array, and on
        /// write the whole array is sent.
        /// </summary>
        public static List<Pack> NewPackSourceVolume(ref ProductCCnD prod, OpCode op)
        {
            List<byte> value = new List<byte>();
            String name = PackOName(prod, OpCode.Writ, "SourceVolume");
            value.Add((byte)0x02);
            value.Add(Fixed);
            value.AddRange(BitConverter.GetBytes(UID));

            // The count is the array length cast to ushort, so the array has to stay within 65535
            // bytes for the count to be exact.
            ushort nums = (ushort)prod.Option.array.Length;
            uint addr = AddrAddit;
            value.Add((byte)op);//op code
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));
            if (op == OpCode.Writ)
            {
                value.AddRange(prod.Option.array);
            }

            value.Add(Cacl.Eor(value, value.Count));
            value.Add(ETX);

            // Unlike most builders, the third Pack argument is 0 rather than TimeMs.Get() + 5.
            Pack pack = new Pack(ref prod, name, 0, 0, value);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            return new List<Pack>() { pack };
        }

        /// <summary>
        /// Variant that pairs two products: the declared count comes from prod's Option array,
        /// while the payload, the pack's product and the io queue all come from ps.
        /// </summary>
        public static List<Pack> NewPackSourceVolume(ref ProductCCnD prod, OpCode op, ProductCCnD ps)
        {
            List<byte> value = new List<byte>();
            String name = PackOName(prod, OpCode.Writ, "SourceVolume");
            value.Add((byte)0x02);
            value.Add(Fixed);
            value.AddRange(BitConverter.GetBytes(UID));

            ushort nums = (ushort)prod.Option.array.Length;
            uint addr = AddrAddit;
            value.Add((byte)op);//op code
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));

            if (op == OpCode.Writ)
            {
                value.AddRange(ps.Option.array);
            }

            value.Add(Cacl.Eor(value, value.Count));
            value.Add(ETX);

            Pack pack = new Pack(ref ps, name, 0, 0, value);
            pack = PublicVar.devices.AddPack(ps.io, pack);

            return new List<Pack>() { pack };
        }

        /// <summary>
        /// Reads or writes one link record (no from 0 to linkLen - 1) or all records at once (no ==
        /// -1). Any other no returns null, not an empty list, so callers must check for null.
        /// </summary>
        public static List<Pack> NewPackLink(ref ProductCCnD prod, int no, OpCode op)
        {
            List<byte> value = new List<byte>();
            String name = PackOName(prod, op, $"Linkss {no}");
            value.Add((byte)0x02);
            value.Add(Fixed);
            value.AddRange(BitConverter.GetBytes(UID));

            TableRecord rd = AlisAreaCCnDTable.linkss;
            ushort nums = 0;
            uint addr_grp = 0;
            uint addr = 0;
            // The range check comes before any use of no, so link[no] below stays within linkLen
            // for every value that gets past it.
            if ((no < -1) || (no >= prod.alisArea.linkLen))
            {
                return null;
            }
            // For all links, the count is record length times linkLen, starting at the first
            // record. For example, length 8 and linkLen 4 give count 32 at AddrAlias + rd.addres.
            if (no == -1)
            {
                nums = (ushort)(rd.length * prod.alisArea.linkLen);
                addr_grp = 0;
                addr = (uint)(AddrAlias + rd.addres);
            }
            // For a single link, the offset is no times the record length. For example, length 8
            // and no = 3 give addr_grp 24, so the address is AddrAlias + rd.addres + 24 and the
            // count is 8.
            if ((no >= 0) && (no < prod.alisArea.linkLen))
            {
                nums = (ushort)rd.length;
                addr_grp = (uint)(nums * no);
                addr = (uint)(AddrAlias + rd.addres) + addr_grp;
            }
            // The opcode, address and count are written only after the range decision, so both
            // paths share one command header.
            value.Add((byte)op);//op code
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));
            if (op == OpCode.Writ)
            {
                byte[] data;
                if (no == -1)
                {
                    data = new byte[nums];
                    // UpDataToArry runs first so that the bulk copy from arry reflects the current
                    // link objects; the single-link path serialises link[no] directly instead.
                    prod.alisArea.UpDataToArry();
                    Buffer.BlockCopy(prod.alisArea.arry, rd.addres + (int)addr_grp, data, 0, nums);
                }
                else
                {
                    // The single-link payload is whatever GetBytes returns, while the declared
                    // count is the record length.
                    data = prod.alisArea.link[no].GetBytes();
                }
                value.AddRange(data);
            }

            value.Add(Cacl.Eor(value, value.Count));
            value.Add(ETX);

            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, value);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            return new List<Pack>() { pack };
        }

        /// <summary>
        /// Queues a write of one zero byte to AddrReset and returns nothing; ResOrder takes no
        /// action on replies at this address.
        /// </summary>
        public static void NewPackReset(ref ProductCCnD prod)
        {
            List<byte> value = new List<byte>();
            String name = PackWName(prod, "Reset");
            value.Add((byte)0x02);
            value.Add(Fixed);
            value.AddRange(BitConverter.GetBytes(UID));

            ushort nums = 1;
            uint addr = AddrReset;
            value.Add((byte)OpCode.Writ);//op code
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));
            value.Add(0x00);

            value.Add(Cacl.Eor(value, value.Count));
            value.Add(ETX);

            Pack pack = new Pack(ref prod, name, 0, 0, value);
            pack.sendCount = 1;

            pack = PublicVar.devices.AddPack(prod.io, pack);
        }

        /// <summary>
        /// Queues a 2-byte write of zeros to AddrIdify with 6000 as the fourth Pack argument, and
        /// does not keep the pack AddAddPack returns.
        /// </summary>
        public static void NewPackIdentify(ref ProductCCnD prod)
        {
            List<byte> value = new List<byte>();
            String name = PackWName(prod, "Identify");
            value.Add((byte)0x02);
            value.Add(Fixed);
            value.AddRange(BitConverter.GetBytes(UID));

            ushort nums = 2;
            uint addr = AddrIdify;
            value.Add((byte)OpCode.Writ);//op code
            value.AddRange(BitConverter.GetBytes(addr));
            value.AddRange(BitConverter.GetBytes(nums));
            // BitConverter.GetBytes of a ushort yields exactly two bytes, which matches the
            // declared count of 2.
            value.AddRange(BitConverter.GetBytes((ushort)0x0000));

            value.Add(Cacl.Eor(value, value.Count));
            value.Add(ETX);

            Pack pack = new Pack(ref prod, name, 0, 6000, value);
            PublicVar.devices.AddPack(prod.io, pack);
        }

        /// <summary>
        /// Splits a read or write of nums bytes from offset in the MCU window into one pack per
        /// chunk, 2048 bytes for reads and 1024 for writes, returned in address order. It returns
        /// an empty list when prod is null, when the MCU size is 0, or, after a message box, when
        /// op is neither Read nor Writ.
        /// </summary>
        public static List<Pack> NewPackMcuArea(ref ProductCCnD prod, UInt32 offset, UInt32 nums, OpCode op)
        {
            List<byte> value = new List<byte>();
            List<Pack> listPack = new List<Pack>();
            if ((prod == null) || (prod.mcu.Size == 0))
            {
                return listPack;
            }
            int sleep = OpCode.RCRC == op ? 500 : 0;
            UInt32 addr;
            UInt32 have = 0;
            UInt32 send;
            UInt32 maxne = 0;
            string name;
            string str = PackOName(prod, op, "McuArea");
            switch (op)
            {
                case OpCode.Read:
                    maxne = 2048;
                    break;
                case OpCode.Writ:
                    maxne = 1024;
                    break;
                default:
                    System.Windows.Forms.MessageBox.Show(str + " opCode Error");
                    return listPack;
            }
            // For example, a write of nums 0x900 at offset 0 gives chunks 0x400, 0x400 and 0x100
            // at AddrMcu__ + 0, + 0x400 and + 0x800. Because the loop tests at its end, nums 0
            // still produces one pack with count 0.
            do
            {
                // The buffer is cleared and reused, and each chunk becomes a full frame with its
                // own header, check byte and ETX.
                value.Clear();
                value.Add((byte)0x02);
                // The literal 0x4D has the same value as Fixed.
                value.Add((byte)0x4D);
                value.AddRange(BitConverter.GetBytes(UID));
                send = nums - have;
                send = send < maxne ? send : maxne;
                // Each chunk's name carries its own offset and length, e.g.
                // "...McuArea.0x400.0x400" for the second chunk above.
                name = String.Format("{0}.0x{1:X}.0x{2:X}", str, offset + have, send);
                addr = AddrMcu__ + offset + have;
                value.Add((byte)op);//op code
                value.AddRange(BitConverter.GetBytes(addr));
                // send never exceeds maxne, so the cast to ushort loses nothing.
                value.AddRange(BitConverter.GetBytes((ushort)send));
                if (op == OpCode.Writ)
                {
                    byte[] buf = new byte[send];
                    // Write data comes from mcu.arry_mcu at the same offset as the target address,
                    // so arry_mcu must already hold the bytes to send.
                    Array.Copy(prod.mcu.arry_mcu, offset + have, buf, 0, send);
                    value.AddRange(buf);
                }
                have += send;
                value.Add(Cacl.Eor(value, value.Count));
                value.Add(ETX);

                Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, sleep, value);
                pack = PublicVar.devices.AddPack(prod.io, pack);

                listPack.Add(pack);
            } while (have < nums);
            return listPack;
        }

        /// <summary>
        /// Builds one frame with several RCRC commands, one per 0x1000-byte span, rather than one
        /// pack per chunk. For example, nums 0x2800 gives spans 0x1000, 0x1000 and 0x800 in a
        /// single pack, with 2000 as the fourth Pack argument.
        /// </summary>
        public static List<Pack> NewPackMcuAreaRCRC(ref ProductCCnD prod, UInt32 offset, UInt32 nums)
        {
            List<byte> value = new List<byte>();
            List<Pack> listPack = new List<Pack>();
            if ((prod == null) || (prod.mcu.Size == 0))
            {
                return listPack;
            }
            int sleep = 2000;
            UInt32 addr;
            UInt32 have = 0;
            UInt32 send;
            UInt32 maxne = 0x1000;
            OpCode op = OpCode.RCRC;
            string name;
            string str = PackOName(prod, op, "McuArea");
            // The name covers the whole requested range rather than one span.
            name = String.Format("{0}.0x{1:X}.0x{2:X}", str, offset, nums);

            // The header is written once before the loop and only the commands repeat, so the
            // check byte and ETX are added after the loop.
            value.Clear();
            value.Add((byte)0x02);
            value.Add((byte)0x4D);
            value.AddRange(BitConverter.GetBytes(UID));

            do
            {
                send = nums - have;
                send = send < maxne ? send : maxne;
                addr = AddrMcu__ + offset + have;
                // Each span adds its own opcode, address and count, and no data follows.
                value.Add((byte)op);
                value.AddRange(BitConverter.GetBytes(addr));
                value.AddRange(BitConverter.GetBytes((ushort)send));
                have += send;
            }
            while (have < nums);

            value.Add(Cacl.Eor(value, value.Count));
            value.Add(ETX);

            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, sleep, value);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            listPack.Add(pack);

            return listPack;
        }

        /// <summary>
        /// Only read replies change state. The data is decoded as UTF-8 and every NUL character is
        /// removed, which drops the zero padding of the 50-byte field.
        /// </summary>
        private static void ResOrder_Ident1(ref ProductCCnD product, Order order, ref string message)
        {
            if (order.opCode != (byte)OpCode.Read)
            {
                return;
            }
            // Replace removes NULs anywhere in the text, not only trailing ones.
            String strName = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
            if (product.Ident1 != strName)
            {
                product.Ident1 = strName;
            }
        }

        /// <summary>
        /// Only read replies are used; the serial bytes go to SnSet as received, without the NUL
        /// stripping used for the text fields.
        /// </summary>
        private static void ResOrder_Serial(ref ProductCCnD product, Order order, ref string message)
        {
            if (order.opCode != (byte)OpCode.Read)
            {
                return;
            }
            product.SnSet(order.data);
        }

        private static void ResOrder_Ident2(ref ProductCCnD product, Order order, ref string message)
        {
            if (order.opCode != (byte)OpCode.Read)
            {
                return;
            }
            String strName = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
            if (product.Ident2 != strName)
            {
                product.Ident2 = strName;
            }
        }

        /// <summary>
        /// The build text is decoded as ASCII, while AskOrder_Build_ encodes it as UTF-8 when
        /// answering.
        /// </summary>
        private static void ResOrder_Build_(ref ProductCCnD product, Order order, ref string message)
        {
            if (order.opCode != (byte)OpCode.Read)
            {
                return;
            }
            String strName = System.Text.Encoding.ASCII.GetString(order.data).Replace("\0", "");
            if (product.Build.build != strName)
            {
                product.Build.build = strName;
            }
        }

        private static void ResOrder_Calc__(ref ProductCCnD product, Order order, ref string message)
        {
            if (order.opCode != (byte)OpCode.Read)
            {
                return;
            }
        }

        /// <summary>
        /// A read reply adds a line with its byte count in hex to message; nothing is stored in the
        /// product.
        /// </summary>
        private static void ResOrder_Status(ref ProductCCnD product, Order order, ref string message)
        {
            if (order.opCode != (byte)OpCode.Read)
            {
                return;
            }
            if (0 != order.data.Length)
            {
                message += "状态监控字节数：" + order.data.Length.ToString("X") + "\n";
            }
        }

        /// <summary>
        /// offset is the reply address relative to AddrAlias and is also the index into
        /// alisArea.arry. The three checks below are independent if statements, not an else chain.
        /// </summary>
        private static void ResOrder_Alias_(ref ProductCCnD product, Order order, ref string message)
        {
            UInt32 offset = order.opAddr;
            offset -= PackCCnD.AddrAlias;
            if (order.opCode != (byte)OpCode.Read)
            {
                return;
            }
            // Alias1 is accepted only when the reply covers exactly the alias1 record. This is the
            // path the alias1 command of NewPackReadIdent takes, and partial spans skip this
            // block.
            if ((offset == AlisAreaCCnDTable.alias1.addres)
                 && 
                (order.nums == AlisAreaCCnDTable.alias1.length)
                )
            {
                // The raw bytes are mirrored into arry before the decoded name is compared, so
                // arry is updated even when the name is unchanged.
                Buffer.BlockCopy(order.data, 0, product.alisArea.arry, (int)offset, (int)order.nums);
                String strName = System.Text.Encoding.ASCII.GetString(order.data).Replace("\0", "");
                // The M_PRODUCT_IDENT event fires only when the decoded name differs from the
                // stored one, so identical repeated replies do not notify listeners again.
                if (product.alisArea.Alias1 != strName)
                {
                    product.alisArea.Alias1 = strName;
                    //====EVENT 
                    UserMessage.OneValueMessage<ProductBase> args = new UserMessage.OneValueMessage<ProductBase>(product);
                    product.MessageEvent?.Invoke(new UserMessage.P2P(UserMessage.MsgSource.Product), UserMessage.MSG_TYPE.M_PRODUCT_IDENT, args);
                    //====EVENT
                }
            }
            if (
                (offset == AlisAreaCCnDTable.keydir.addres)
                 &&
                (order.nums == AlisAreaCCnDTable.keydir.length)
                )
            {
                // keyDir is written both into arry and into the keyDir field, which keeps the two
                // in step.
                product.alisArea.arry[AlisAreaCCnDTable.keydir.addres] = order.data[0];
                product.alisArea.keyDir = order.data[0];
            }
            // Any span that starts at or after the first link record and ends within linkLen
            // records is accepted, whether it is one record or all of them. Its bytes are copied
            // raw into arry.
            if (
                (offset >= AlisAreaCCnDTable.linkss.addres)
                 &&
                (order.nums + offset <= AlisAreaCCnDTable.linkss.addres + AlisAreaCCnDTable.linkss.length * product.alisArea.linkLen)
                )
            {
                Buffer.BlockCopy(order.data, 0, product.alisArea.arry, (int)offset, (int)order.nums);

            }
        }

        private static void ResOrder_Mute__(ref ProductCCnD product, Order order, ref string message)
        {
            if (order.opCode != (byte)OpCode.Read)
            {
                return;
            }
        }

        /// <summary>
        /// Only read replies with at least two data bytes are used: the first byte is the volume
        /// and the second the source, the same order AskOrder_Addit_ uses.
        /// </summary>
        private static void ResOrder_Addit_(ref ProductCCnD product, Order order, ref string message)
        {
            if (order.opCode != (byte)OpCode.Read)
            {
                return;
            }
            if ((order.data == null) || (order.data.Length < 2))
            {
                return;
            }
            product.Option.Volume = order.data[0];
            product.Option.Source = order.data[1];
        }

        /// <summary>
        /// Copies a read reply into mcu.arry_mcu only when the MCU size is 0x1C000 and the data
        /// ends at or below that bound.
        /// </summary>
        private static void ResOrder_MCU___(ref ProductCCnD product, Order order, ref string message)
        {
            // The subtraction gives the offset into arry_mcu; ResOrder only calls this method for
            // addresses in [AddrMcu__, AddrMcu__ + 0x1C000), so the result stays below 0x1C000.
            UInt32 addr = order.opAddr - PackCCnD.AddrMcu__;
            if (
                (order.opCode == (byte)OpCode.Read)
                &&
                ((addr + order.nums) <= 0x1C000)
                &&
                (order.data != null)
                &&
                ((UInt64)addr + (UInt64)order.data.Length <= 0x1C000)
                &&
                (product.mcu.Size == 0x1C000)
                )
            {
                // The copy length is the actual data length, not order.nums; both were checked
                // against the bound above.
                Array.Copy(order.data, 0, product.mcu.arry_mcu, addr, order.data.Length);
            }
        }

        /// <summary>
        /// Routes a reply by address: exact matches for single fields, ranges for the calc, status,
        /// alias and MCU areas. Branches are tested in order and the first match wins; an address
        /// no branch covers adds a line with the address in hex to message.
        /// </summary>
        public static void ResOrder(ref ProductCCnD product, Order order, ref string message)
        {
            UInt32 addr = order.opAddr;
            if (addr == PackCCnD.AddrIdent1)
            {
                ResOrder_Ident1(ref product, order, ref message);
            }
            else if (addr == PackCCnD.AddrSerial)
            {
                ResOrder_Serial(ref product, order, ref message);
            }
			else if (addr == PackCCnD.AddrIdent2)
            {
                ResOrder_Ident2(ref product, order, ref message);
            }
            else if (addr == PackCCnD.AddrBuild_)
            {
                ResOrder_Build_(ref product, order, ref message);
            }
            else if((addr >= PackCCnD.AddrCalc__) && addr < (PackCCnD.AddrCalc__ + 64))
            {
                ResOrder_Calc__(ref product, order, ref message);
            }
            else if ((addr >= PackCCnD.AddrStatus) && (addr < (PackCCnD.AddrStatus + 53)))
            {
                ResOrder_Status(ref product, order, ref message);
            }
            else if ((addr >= PackCCnD.AddrAlias) && (addr < (PackCCnD.AddrAlias + AlisAreaCCnD.Size)))
            {
                ResOrder_Alias_(ref product, order, ref message);
            }
            else if (addr == PackCCnD.AddrMute__)
            {
                ResOrder_Mute__(ref product, order, ref message);
            }
            else if (addr == PackCCnD.AddrAddit)
            {
                ResOrder_Addit_(ref product, order, ref message);
            }
            else if (addr == PackCCnD.AddrReset)
            {
            }
            else if (addr == PackCCnD.AddrIdify)
            {
            }
            else if ((addr >= PackCCnD.AddrMcu__) && (addr < (PackCCnD.AddrMcu__ + 0x1C000)))
            {
                ResOrder_MCU___(ref product, order, ref message);
            }
            else
            {
                message += "Addr: 0x" + addr.ToString("X") + "未处理\n";
            }
        }

        /// <summary>
        /// A 50-byte read gets Ident1 as UTF-8, cut or zero-padded to 50 bytes. A 50-byte write
        /// replaces Ident1 with the NUL-stripped text. Any other count leaves nums and data unset
        /// and adds an error note to message.
        /// </summary>
        private static Order AskOrder_Ident1(ref ProductCCnD product, Order order, ref string message)
        {
            string strRes = "";
            // The reply echoes the request's opcode and address; nums and data are filled only on
            // the accepted paths.
            Order retOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            if (order.nums != (50))
            {
                strRes = String.Format("Error:num=0x{0:X4}", order.nums);
            }
            switch (order.opCode)
            {
                case (byte)OpCode.Read:
                    // The count is checked again inside each case, so a wrong count gets an error
                    // note and an empty reply rather than a partial one.
                    if (order.nums == (50))
                    {
                        retOrder.nums = order.nums;
                        retOrder.data = new byte[retOrder.nums];
                        int len;
                        byte[] arr = System.Text.Encoding.UTF8.GetBytes(product.Ident1);
                        len = arr.Length < retOrder.nums ? arr.Length : retOrder.nums;
                        Buffer.BlockCopy(arr, 0, retOrder.data, 0, len);
                    }
                    break;
                case (byte)OpCode.Writ:
                    if (order.nums == (50))
                    {
                        retOrder.nums = order.nums;
                        product.Ident1 = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
                    }
                    break;
                default:
                    strRes += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += String.Format("{0}.Ident1 {1}\n", (OpCode)(order.opCode), strRes);
            return retOrder;
        }

        /// <summary>
        /// A read of exactly 16 bytes copies the first 16 bytes of snArray into the reply; other
        /// counts get an error note.
        /// </summary>
        private static Order AskOrder_Serial(ref ProductCCnD product, Order order, ref string message)
        {
            string strRes = "";
            Order retOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            if (order.nums != (16))
            {
                strRes = String.Format(" Error:num=0x{0:X4}", order.nums);
            }
            switch (order.opCode)
            {
                case (byte)OpCode.Read:
                    if (order.nums == (16))
                    {
                        retOrder.nums = order.nums;
                        retOrder.data = new byte[retOrder.nums];
                        Buffer.BlockCopy(product.snArray, 0, retOrder.data, 0, retOrder.nums);
                    }
                    break;
                case (byte)OpCode.Writ:
                    if (order.nums == (16))
                    {
                        retOrder.nums = order.nums;
                    }
                    break;
                default:
                    strRes += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += String.Format("{0}.SN {1}\n", (OpCode)(order.opCode), strRes);
            return retOrder;
        }

        /// <summary>
        /// Same rules as AskOrder_Ident1, applied to Ident2.
        /// </summary>
        private static Order AskOrder_Ident2(ref ProductCCnD product, Order order, ref string message)
        {
            string strRes = "";
            Order retOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            if (order.nums != (50))
            {
                strRes = String.Format(" Error:num=0x{0:X4}", order.nums);
            }
            switch (order.opCode)
            {
                case (byte)OpCode.Read:
                    if (order.nums == (50))
                    {
                        retOrder.nums = order.nums;
                        retOrder.data = new byte[retOrder.nums];
                        int len;
                        byte[] arr = System.Text.Encoding.UTF8.GetBytes(product.Ident2);
                        len = arr.Length < retOrder.nums ? arr.Length : retOrder.nums;
                        Buffer.BlockCopy(arr, 0, retOrder.data, 0, len);
                    }
                    break;
                case (byte)OpCode.Writ:
                    if (order.nums == (50))
                    {
                        retOrder.nums = order.nums;
                        product.Ident2 = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
                    }
                    break;
                default:
                    strRes += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += String.Format("{0}.Ident2 {1}\n", (OpCode)(order.opCode), strRes);
            return retOrder;
        }

        /// <summary>
        /// Only reads of exactly 128 bytes are answered; the build string is sent as UTF-8, cut or
        /// zero-padded to 128 bytes.
        /// </summary>
        private static Order AskOrder_Build_(ref ProductCCnD product, Order order, ref string message)
        {
            string strRes = "";
            Order retOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            if (order.nums != (128))
            {
                strRes = String.Format(" Error:num=0x{0:X4}", order.nums);
            }
            if (order.opCode == (byte)OpCode.Read)
            {
                if (order.nums == (128))
                {
                    retOrder.nums = order.nums;
                    retOrder.data = new byte[retOrder.nums];
                    int len;
                    byte[] arr = System.Text.Encoding.UTF8.GetBytes(product.Build.build);
                    len = arr.Length < retOrder.nums ? arr.Length : retOrder.nums;
                    Buffer.BlockCopy(arr, 0, retOrder.data, 0, len);
                }
            }
            else
            {
                strRes += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
            }
            message += String.Format("{0}.BuildString {1}\n", (OpCode)(order.opCode), strRes);
            return retOrder;
        }

        /// <summary>
        /// Accepts any span that ends within CalcParaDspp.Size minus 6, e.g. offset 0x10 with nums
        /// 0x20 needs Size - 6 of at least 0x30. Reads return a zero-filled buffer of the requested
        /// length, and writes echo the count.
        /// </summary>
        private static Order AskOrder_Calc__(ref ProductCCnD product, Order order, ref string message)
        {
            string strRes = "";
            Order retOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            UInt32 offset = order.opAddr - PackCCnD.AddrCalc__;
            if ((offset + order.nums) > (CalcParaDspp.Size - 6))
            {
                strRes = "Error:Over ";
            }
            switch (order.opCode)
            {
                case (byte)OpCode.Read:
                    if ((offset + order.nums) <= (CalcParaDspp.Size - 6))
                    {
                        retOrder.nums = order.nums;
                        retOrder.data = new byte[retOrder.nums];
                    }
                    break;
                case (byte)OpCode.Writ:
                    if ((offset + order.nums) <= (CalcParaDspp.Size - 6))
                    {
                        retOrder.nums = order.nums;
                    }
                    break;
                default:
                    strRes += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += String.Format("{0}.CalcPara.0x{1:X4}.0x{2:X4} {3}\n", (OpCode)(order.opCode), offset, order.nums, strRes);
            return retOrder;
        }

        /// <summary>
        /// A read must end within 53 bytes of AddrStatus: offset 50 with nums 3 is accepted, but
        /// nums 4 is not. The data returned is all zeros.
        /// </summary>
        private static Order AskOrder_Status(ref ProductCCnD product, Order order, ref string message)
        {
            string strRes = "";
            Order retOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            UInt32 offset = order.opAddr - PackCCnD.AddrStatus;
            if ((offset + order.nums) > (53))
            {
                strRes = String.Format(" Error:num=0x{0:X4}", order.nums);
            }
            if (order.opCode == (byte)OpCode.Read)
            {
                if ((offset + order.nums) <= (53))
                {
                    retOrder.nums = order.nums;
                    retOrder.data = new byte[retOrder.nums];
                }
            }
            else
            {
                strRes += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
            }
            message += String.Format("{0}.Status.0x{1:X4}.0x{2:X4} {3}\n", (OpCode)(order.opCode), offset, order.nums, strRes);
            return retOrder;
        }

        /// <summary>
        /// A read copies the requested span straight from alisArea.arry. A write echoes the count
        /// and changes Alias1 or keyDir only when the span exactly matches that record.
        /// </summary>
        private static Order AskOrder_Alias_(ref ProductCCnD product, Order order, ref string message)
        {
            string strRes = "";
            Order retOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            UInt32 offset = order.opAddr - PackCCnD.AddrAlias;
            // The bound is AlisAreaDspp.Size, the same size AskOrder uses when routing to this
            // method.
            if ((offset + order.nums) > AlisAreaDspp.Size)
            {
                strRes = "Error:Over ";
            }
            switch (order.opCode)
            {
                case (byte)OpCode.Read:
                    if ((offset + order.nums) <= AlisAreaDspp.Size)
                    {

                        retOrder.nums = order.nums;
                        retOrder.data = new byte[retOrder.nums];
                        Buffer.BlockCopy(product.alisArea.arry, (int)offset, retOrder.data, 0, (int)retOrder.nums);
                    }
                break;
                case (byte)OpCode.Writ:
                    if ((offset + order.nums) <= AlisAreaDspp.Size)
                    {
                        retOrder.nums = order.nums;
                        if ((offset == AlisAreaCCnDTable.alias1.addres)
                                && 
                                (order.nums == AlisAreaCCnDTable.alias1.length)
                            )
                        {
                            product.alisArea.Alias1 = System.Text.Encoding.ASCII.GetString(order.data).Replace("\0", "");
                        }
                        if (
                            (offset == AlisAreaCCnDTable.keydir.addres)
                             &&
                            (order.nums == AlisAreaCCnDTable.keydir.length)
                            )
                        {
                            product.alisArea.keyDir = order.data[0];
                        }
                    }
                break;
                default:
                    strRes += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += String.Format("{0}.Device.0x{1:X4}.0x{2:X4} {3}\n", (OpCode)(order.opCode), offset, order.nums, strRes);
            return retOrder;
        }

        /// <summary>
        /// An error note is added whenever nums is not 16, but reads and writes still go ahead for
        /// any count of 16 or more.
        /// </summary>
        private static Order AskOrder_Addit_(ref ProductCCnD product, Order order, ref string message)
        {
            string strSource = "";
            string strRes = "";
            Order retOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            if (order.nums != 16)
            {
                strRes = String.Format(" Error:num=0x{0:X4}", order.nums);
            }
            switch (order.opCode)
            {
                case (byte)OpCode.Read:
                    if (order.nums >= (16))
                    {
                        retOrder.nums = order.nums;
                        retOrder.data = new byte[retOrder.nums];
                        // Only the first two bytes carry values, volume then source; the rest of
                        // the buffer stays zero.
                        retOrder.data[0] = product.Option.Volume;
                        retOrder.data[1] = product.Option.Source;
                    }
                break;
                case (byte)OpCode.Writ:
                    if ((order.nums >= (16)) && (order.data != null) && (order.data.Length >= 2))
                    {
                        retOrder.nums = order.nums;
                        product.Option.Volume = order.data[0];
                        product.Option.Source = order.data[1];
                        strSource = String.Format("Source={0} Volume={1}", product.Option.Source, product.Option.Volume);
                    }
                break;
                default:
                    strRes += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += String.Format("{0}.RemoteAdditi {1} {2}\n", (OpCode)(order.opCode), strSource, strRes);
            return retOrder;
        }

        /// <summary>
        /// Answers reads of up to 0x800 bytes and writes of up to 0x400, the same 2048 and 1024
        /// chunk sizes NewPackMcuArea uses, within 0x1C000 of AddrMcu__. RCRC returns a 2-byte
        /// CRC.CRC16_1021 value, started from 0, over nums bytes of arry_mcu from offset.
        /// </summary>
        private static Order AskOrder_Mcu___(ref ProductCCnD product, Order order, ref string message)
        {
            string strRes = "";
            Order retOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            UInt32 offset = order.opAddr - PackCCnD.AddrMcu__;
            if ((order.nums + offset) > 0x1C000)
            {
                strRes = "Error:Over ";
            }
            switch (order.opCode)
            {
                case (byte)OpCode.Read:
                    // Both limits must hold; a larger read gets no data even when it fits inside
                    // the window.
                    if ((order.nums <= 0x800) && ((order.nums + offset) <= 0x1C000))
                    {
                        retOrder.nums = order.nums;
                        retOrder.data = new byte[retOrder.nums];
                        Buffer.BlockCopy(product.mcu.arry_mcu, (int)offset, retOrder.data, 0, (int)retOrder.nums);
                    }
                break;
                case (byte)OpCode.Writ:
                    if ((order.nums <= 0x400) && ((order.nums + offset) <= 0x1C000))
                    {
                        retOrder.nums = order.nums;
                        // A write stores the request data into arry_mcu at the same offset, so a
                        // later read of that span returns it.
                        Buffer.BlockCopy(order.data, 0, product.mcu.arry_mcu, (int)offset, (int)order.nums);
                    }
                break;
                case (byte)OpCode.RCRC:
                    if ((order.nums + offset) <= 0x1C000)
                    {
                        retOrder.nums = order.nums;
                        retOrder.data = new byte[2];
                        // The CRC is widened to uint, and only the first two bytes of its
                        // BitConverter form are returned; on a little-endian machine these are its
                        // low 16 bits.
                        Buffer.BlockCopy(BitConverter.GetBytes((uint)CRC.CRC16_1021(0, product.mcu.arry_mcu, (int)offset, order.nums)), 0, retOrder.data, 0, 2);
                    }
                break;
                default:
                    strRes += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += String.Format("{0}.Mcu.0x{1:X4}.0x{2:X4} {3}\n", (OpCode)(order.opCode), offset, order.nums, strRes);
            return retOrder;
        }

        /// <summary>
        /// Dispatches a request by address, much like ResOrder, and returns the handler's reply
        /// order. Reset requests and unrouted addresses get a reply that only echoes the opcode and
        /// address, with a note in message.
        /// </summary>
        public static Order AskOrder(ref ProductCCnD product, Order order, ref string message)
        {
            // This default reply is returned only for reset requests and unrouted addresses.
            Order retOrder = new Order() { opCode = order.opCode, opAddr = order.opAddr };
            UInt32 addr = order.opAddr;
            if (addr == PackCCnD.AddrIdent1)
            {
                return AskOrder_Ident1(ref product, order, ref message);
            }
            else if (addr == PackCCnD.AddrSerial)
            {
                return AskOrder_Serial(ref product, order, ref message);
            }
			else if (addr == PackCCnD.AddrIdent2)
            {
                return AskOrder_Ident2(ref product, order, ref message);
            }
            else if (addr == PackCCnD.AddrBuild_)
            {
                return AskOrder_Build_(ref product, order, ref message);
            }
            else if ((addr >= PackCCnD.AddrCalc__) && addr < (PackCCnD.AddrCalc__ + 64))
            {
                return AskOrder_Calc__(ref product, order, ref message);
            }
            else if ((addr >= PackCCnD.AddrStatus) && (addr < (PackCCnD.AddrStatus + 53)))
            {
                return AskOrder_Status(ref product, order, ref message);
            }
            else if ((addr >= PackCCnD.AddrAlias) && (addr < (PackCCnD.AddrAlias + AlisAreaDspp.Size)))
            {
                return AskOrder_Alias_(ref product, order, ref message);
            }
            else if (addr == PackCCnD.AddrAddit)
            {
                return AskOrder_Addit_(ref product, order, ref message);
            }
            else if (addr == PackCCnD.AddrReset)
            {
                message += String.Format("{0}.Reset", (OpCode)(order.opCode));
                return retOrder;
            }
            else if ((addr >= PackCCnD.AddrMcu__) && (addr < (PackCCnD.AddrMcu__ + 0x1C000)))
            {
                // MCU requests are routed only when the address lies within 0x1C000 bytes of
                // AddrMcu__, the same window ResOrder uses.
                return AskOrder_Mcu___(ref product, order, ref message);
            }
            else
            {
                message += String.Format("{0}.0x{1:X4}.0x{2:X4}未处理\n", (OpCode)(order.opCode), addr, order.nums);
            }
            return retOrder;
        }

        /// <summary>
        /// Only describes an order in message, e.g. " Read.Ident1" or "Writ.MCU.0x0400.0x0400", and
        /// adds an error note for opcodes that address does not accept. The product is neither read
        /// nor changed.
        /// </summary>
        public static void MointorOrder(ref ProductCCnD product, Order order, ref string message)
        {
            UInt32 addr = order.opAddr;
            if (addr == PackCCnD.AddrIdent1)
            {
                message += " " + (OpCode)(order.opCode) + ".Ident1";
                switch (order.opCode)
                {
                    case (byte)OpCode.Read:
                    break;
                    case (byte)OpCode.Writ:
                    break;
                    default:
                        message += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                        break;
                }
            }
            else if (addr == PackCCnD.AddrSerial)
            {
                message += " " + (OpCode)(order.opCode) + ".SN";
                switch (order.opCode)
                {
                    case (byte)OpCode.Read:
                    break;
                    case (byte)OpCode.Writ:
                    break;
                    default:
                        message += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                        break;
                }
            }
			else if (addr == PackCCnD.AddrIdent2)
            {
                message += " " + (OpCode)(order.opCode) + ".Ident2";
                switch (order.opCode)
                {
                    case (byte)OpCode.Read:
                    break;
                    case (byte)OpCode.Writ:
                    break;
                    default:
                        message += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                        break;
                }

            }
            else if (addr == PackCCnD.AddrBuild_)
            {
                message += " " + (OpCode)(order.opCode) + ".BuildString";
                if (order.opCode != (byte)OpCode.Read)
                {
                    message += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                }
            }
            else if ((addr >= PackCCnD.AddrCalc__) && addr < (PackCCnD.AddrCalc__ + 64))
            {
                // The range branches print the offset from the area's base rather than the full
                // address.
                addr -= PackCCnD.AddrCalc__;
                message += String.Format("{0}.CalcPara.0x{1:X4}.0x{2:X4}", (OpCode)(order.opCode), addr, order.nums);
                switch (order.opCode)
                {
                    case (byte)OpCode.Read:
                    break;
                    case (byte)OpCode.Writ:
                    break;
                    default:
                        message += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                        break;
                }
            }
            else if ((addr >= PackCCnD.AddrStatus) && (addr < (PackCCnD.AddrStatus + 53)))
            {
                addr -= PackCCnD.AddrStatus;
                message += String.Format("{0}.Status.0x{1:X4}.0x{2:X4}", (OpCode)(order.opCode), addr, order.nums);
                if (order.opCode != (byte)OpCode.Read)
                {
                    message += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                }
            }
            else if ((addr >= PackCCnD.AddrAlias) && (addr < (PackCCnD.AddrAlias + AlisAreaDspp.Size)))
            {
                // The alias area is labelled UserArea here, while AskOrder_Alias_ labels the same
                // range Device.
                addr -= PackCCnD.AddrAlias;
                message += String.Format("{0}.UserArea.0x{1:X4}.0x{2:X4}", (OpCode)(order.opCode), addr, order.nums);
                switch (order.opCode)
                {
                    case (byte)OpCode.Read:
                    break;
                    case (byte)OpCode.Writ:
                    break;
                    default:
                        message += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                        break;
                }
            }
            else if (addr == PackCCnD.AddrMute__)
            {
                message += " " + (OpCode)(order.opCode) + ".RemoteMute";
                switch (order.opCode)
                {
                    case (byte)OpCode.Read:
                    break;
                    case (byte)OpCode.Writ:
                    break;
                    default:
                        message += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                        break;
                }
            }
            else if (addr == PackCCnD.AddrAddit)
            {
                message += " " + (OpCode)(order.opCode) + ".RemoteAdditi";
                switch (order.opCode)
                {
                    case (byte)OpCode.Read:
                    break;
                    case (byte)OpCode.Writ:
                    break;
                    default:
                        message += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                        break;
                }
            }
            else if (addr == PackCCnD.AddrReset)
            {
            }
            else if ((addr >= PackCCnD.AddrMcu__) && (addr < (PackCCnD.AddrMcu__ + 0x1C000)))
            {
                // RCRC is accepted only in the MCU branch, the same as in AskOrder_Mcu___.
                addr -= PackCCnD.AddrMcu__;
                message += String.Format("{0}.MCU.0x{1:X4}.0x{2:X4}", (OpCode)(order.opCode), addr, order.nums);
                switch (order.opCode)
                {
                    case (byte)OpCode.Read:
                        break;
                    case (byte)OpCode.Writ:
                        break;
                    case (byte)OpCode.RCRC:
                        break;
                    default:
                        message += String.Format("Error:opCode=0x{0:X2} ", order.opCode);
                        break;
                }
            }
            else
            {
                // Unrouted addresses are printed in full, together with their count.
                message += String.Format("{0}.0x{1:X4}.0x{2:X4}未处理", (OpCode)(order.opCode), addr, order.nums);
            }
        }
    }
}
