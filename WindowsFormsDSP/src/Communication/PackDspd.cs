/*
 * Builds request frames for one DSP device model and interprets traffic at its register addresses.
 * The NewPack* builders assemble each frame as STX, two ASCII id characters, Fixed, UID, one or
 * more sub-commands (opcode, 32-bit address, 16-bit count, write data), a Cacl.Eor check byte and
 * ETX. They split large ranges into chunks and queue every frame through PublicVar.devices.
 * ResOrder applies a device's replies to a ProductDspd, AskOrder answers a request against a
 * ProductDspd as the device would, and MointorOrder appends a description of observed traffic to
 * message. All three dispatchers clear address bits 20 to 23 before matching.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP.Communication {
    /// <summary>
    /// Every member is static and the class holds no state of its own, so each builder and handler
    /// works only on the ProductDspd passed in and on the shared PublicVar.devices queue.
    /// </summary>
    public class PackDspd : PackDspBase {
        /// <summary>
        /// Fixed is written as the fourth byte of every frame, right after STX and the two id
        /// characters, and is also printed as two hex digits (4A) in every packet name built here.
        /// </summary>
        public const Byte Fixed = 0x4A;
        /// <summary>
        /// Storage blocks sit at AddrPara_ + no * 0x3000. Five blocks (0 to 4) fill the span
        /// exactly, since 0x05001000 + 5 * 0x3000 = 0x05010000 = AddrCache, which is why the
        /// dispatchers route the range from AddrPara_ up to AddrCache to the Para handlers.
        /// </summary>
        public const UInt32 AddrPara_ = 0x05001000;
        /// <summary>
        /// Cache addresses are AddrCache plus an offset into paraArea.cache; the dispatchers route
        /// offsets below 0x600 (1536 bytes) to the cache handlers, the same bound
        /// MointorOrder_Cache_ applies to RCRC requests.
        /// </summary>
        public const UInt32 AddrCache = 0x05010000;
        /// <summary>
        /// MCU memory has two alternative bases: NewPackMcuArea and NewPackMcuAreaRCRC use
        /// AddrAvr__ when prod.mcu.Size is at most 128 * 1024 and Addr32F__ otherwise; the
        /// dispatchers accept both ranges but store nothing from them.
        /// </summary>
        public const UInt32 AddrAvr__ = 0x05020000;
        public const UInt32 Addr32F__ = 0x05060000;
        /// <summary>
        /// The command registers from AddrSave_ to AddrSDPSW are spaced 0x10 apart, and each takes
        /// a short write: 2 bytes for save, call and identify, 1 byte for reset and the power
        /// switch.
        /// </summary>
        public const UInt32 AddrSave_ = 0x05040000;
        public const UInt32 AddrReset = 0x05040010;
        public const UInt32 AddrCall_ = 0x05040020;
        public const UInt32 AddrIdify = 0x05040030;
        public const UInt32 AddrADAU_ = 0x05040040;
        public const UInt32 AddrSDPSW = 0x05040050;//PAMs Dsp Power Switch
        public const UInt32 AddrInter = 0x05051000;//未定义的作废处理
        /// <summary>
        /// SafeLoad writes carry records of 6 bytes each, a 16-bit parameter index followed by a
        /// 4-byte value, which is why every SafeLoad builder below sets num to 6 times its record
        /// count.
        /// </summary>
        public const UInt32 AddrSafeL = 0x05051800;//写缓存时不做其它的处理
        public const UInt32 AddrDelay = 0x05051900;
        /// <summary>
        /// The alias area is addressed as AddrAlias plus an AlisAreaDspdTable offset; the
        /// dispatchers accept any address below AddrAlias + AlisAreaDspd.Size.
        /// </summary>
        public const UInt32 AddrAlias = 0x05052000;

        /// <summary>
        /// Chunk limits for write transfers. OnceMax returns one of these, so an AVR build splits
        /// writes into 100-byte frames and any other build into 1024-byte frames.
        /// </summary>
        public const UInt16 OnceMaxAvr = 100;
        public const UInt16 OnceMax32F = 1024;
        /// <summary>
        /// The build string is filled by ResOrder_Build_ from a read of AddrBuild_; until that
        /// reply arrives it is empty and the smaller AVR chunk is used. The Contains test is
        /// case-sensitive: a string holding "target: avr" gives 100, any other non-empty text gives
        /// 1024.
        /// </summary>
        private static UInt16 OnceMax(ProductDspd prod) {
            if (String.IsNullOrEmpty(prod.Build.build)) { return OnceMaxAvr; }
            if (prod.Build.build.Contains("target: avr")) { return OnceMaxAvr; }
            return OnceMax32F;
        }
        /// <summary>
        /// Queues one scan frame for address id that reads four blocks in a single request: 50
        /// bytes at AddrIdent1, 50 at AddrIdent2, 16 at AddrSerial and 128 at AddrBuild_. With no
        /// product known yet, the frame is built at the 19200 rate and sent once; ResOrder later
        /// routes each reply sub-command by its address.
        /// </summary>
        public static Pack NewPackScanID(String io, byte id) {
            List<byte> list = new List<byte>();
            String pckname = string.Format("{0} {1:X2} ID{2:D2}.0.Scan", io, Fixed, id);
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            // The id is sent as two ASCII decimal digits: id 7 gives '0','7' and id 23 gives
            // '2','3', while id 0 is sent as 'F','F'. The same two lines recur in every builder
            // below.
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            // The UID bytes follow Fixed; their count depends on UID's type, and BitConverter
            // writes them, like every address and count below, in the host's byte order.
            list.AddRange(BitConverter.GetBytes(UID));
            //名称
            list.Add((byte)OpCode.Read); UInt32 addr = AddrIdent1; UInt16 nums = 50;
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(nums));

            list.Add((byte)OpCode.Read); addr = AddrIdent2; nums = 50;
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(nums));

            list.Add((byte)OpCode.Read); addr = AddrSerial; nums = 16;
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(nums));

            list.Add((byte)OpCode.Read); addr = AddrBuild_; nums = 128;
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(nums));

            
            // The check byte is computed by Cacl.Eor over every byte appended so far, STX
            // included, so it must be added after the last sub-command and just before ETX;
            // anything appended later would fall outside it.
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            // Without a product, Pack takes a fixed baud rate. The frame is scheduled
            // SCAN_DELAY_TIME after the current TimeMs value, and the 0 sits where later builders
            // pass their time_out value.
            Pack pack = new Pack(Communication.BuadRateDefine.Rate19200, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
            // AddPack's return value replaces the local pack, and that returned object is what the
            // caller receives.
            pack.sendCount = 1; pack = PublicVar.devices.AddPack(io, pack);
            return pack;
        }
        /// <summary>
        /// Scan variant for a port-addressed link: id is fixed at 0, so the header always carries
        /// 'F','F', the name shows io and port without an id, and the port string is stored in
        /// remoteIp.
        /// </summary>
        public static Pack NewPackScanID(String io, String port) {
            byte id = 0;
            List<byte> list = new List<byte>();
            String pckname = string.Format("{0}:{1} {2:X2}.Scan", io, port, Fixed);
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            //名称
            list.Add((byte)OpCode.Read); UInt32 addr = AddrIdent1; UInt16 nums = 50;
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(nums));

            list.Add((byte)OpCode.Read); addr = AddrIdent2; nums = 50;
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(nums));

            list.Add((byte)OpCode.Read); addr = AddrSerial; nums = 16;
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(nums));

            list.Add((byte)OpCode.Read); addr = AddrBuild_; nums = 128;
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(nums));


            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(Communication.BuadRateDefine.Rate19200, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
            pack.sendCount = 1;
            // remoteIp is set before AddPack so the pack handed to the queue already carries the
            // port.
            pack.remoteIp = port;
            pack = PublicVar.devices.AddPack(io, pack);
            return pack;
        }


        /// <summary>
        /// Packet names used in queues and logs. Example: io "A", ip "B", id 5 and ss "Status" give
        /// "A-&gt;B 4A ID05.0.Read.Status"; ids of 100 and above print with three digits.
        /// </summary>
        public static string PackRName(ProductDspBase prod, string ss) {
            return String.Format("{0}->{1} {2:X2} ID{3:D2}.0.Read.{4}", prod.io, prod.ip, Fixed, prod.id, ss);
        }
        public static string PackWName(ProductDspBase prod, string ss) {
            return String.Format("{0}->{1} {2:X2} ID{3:D2}.0.Write.{4}", prod.io, prod.ip, Fixed, prod.id, ss);
        }
        /// <summary>
        /// Same layout with the OpCode enum name in place of Read or Write, so one builder can
        /// serve several opcodes and still get a distinct name.
        /// </summary>
        public static string PackOName(ProductDspBase prod, OpCode op, string ss) {
            return String.Format("{0}->{1} {2:X2} ID{3:D2}.0.{4}.{5}", prod.io, prod.ip, Fixed, prod.id, op, ss);
        }



        //name
        public static List<Pack> NewPackReadIdent(ref ProductDspd prod) {
            // Queues one frame of four reads: both identification strings, the serial number and
            // the alias1 field of the alias area. Unlike NewPackScanID it asks for alias1 rather
            // than the build string. The replies are applied by ResOrder_Ident1, ResOrder_Ident2,
            // ResOrder_Serial and ResOrder_Alias_.
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 num = 50; UInt32 addr = 0;
            string pckname = PackRName(prod, "Ident");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));

            list.Add((byte)OpCode.Read); addr = AddrIdent1; num = 50;
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));

            list.Add((byte)OpCode.Read); addr = AddrIdent2; num = 50;
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));

            list.Add((byte)OpCode.Read); addr = AddrSerial; num = 16;
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));

            list.Add((byte)OpCode.Read); 
            // The alias address is AddrAlias plus the table offset and the count is the table
            // length; ResOrder_Alias_ stores the name only when the reply has exactly this offset
            // and length.
            addr = (UInt32)(AddrAlias + AlisAreaDspdTable.alias1.addres);
            num = (UInt16)AlisAreaDspdTable.alias1.length;
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            // From here on Pack is built from the product rather than a baud rate, and the pack is
            // again sent once.
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
            pack.sendCount = 1; pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }

        /// <summary>
        /// Reads the 128-byte build string at AddrBuild_. ResOrder_Build_ stores it in
        /// prod.Build.build, which OnceMax inspects, so this read must be answered before chunked
        /// writes can use the larger non-AVR chunk.
        /// </summary>
        public static List<Pack> NewPackReadBuild(ref ProductDspd prod) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 num = 128; UInt32 addr = AddrBuild_;

            string pckname = PackRName(prod, "Build");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));

            list.Add((byte)OpCode.Read);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
            pack.sendCount = 1; pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack> { pack };
        }
        /// <summary>
        /// Reads or writes the alias1 field. With OpCode.Writ the field's current bytes are taken
        /// from prod.alisArea.arry at the table offset; with any other opcode only the header is
        /// sent. This builder leaves sendCount as Pack sets it, unlike the read-only builders above
        /// that set it to 1.
        /// </summary>
        public static List<Pack> NewPackAlias1(ref ProductDspd prod, OpCode op) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 num;
            UInt32 addr;
            string pckname = PackOName(prod, op, "Alias1");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));

            list.Add((byte)op);
            addr = (UInt32)(AddrAlias + AlisAreaDspdTable.alias1.addres);
            num = (UInt16)AlisAreaDspdTable.alias1.length;
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));
            if (op == OpCode.Writ) {
                Byte[] array = new byte[num];
                // Exactly alias1.length bytes are copied from the field's offset, so the count
                // field and the payload agree; alisArea.arry must reach offset + length or
                // Array.Copy throws.
                Array.Copy(prod.alisArea.arry, AlisAreaDspdTable.alias1.addres, array, 0, num);
                list.AddRange(array);
            }
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list); pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack> { pack };
        }
        /// <summary>
        /// Reads or writes the key-direction field of the alias area at the keydir table offset; a
        /// write appends the single byte prod.alisArea.keyDir, and ResOrder_Alias_ stores a read
        /// reply only when offset and length match the table.
        /// </summary>
        public static List<Pack> NewPackKey(ref ProductDspd prod, OpCode op) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 num;
            UInt32 addr;
            string pckname = PackOName(prod, op, "Key");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));

            list.Add((byte)op);
            addr = (UInt32)(AddrAlias + AlisAreaDspdTable.keydir.addres);
            num = (UInt16)AlisAreaDspdTable.keydir.length;
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));
            if (op == OpCode.Writ) {
                list.Add(prod.alisArea.keyDir);
            }
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list); pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack> { pack };
        }
        /// <summary>
        /// Writes Ident1 as a fixed 50-byte field. The UTF-8 bytes are copied into a zeroed buffer,
        /// so a 10-byte name is sent followed by 40 zero bytes and a 60-byte name is cut to its
        /// first 50 bytes. The reply handlers strip the zero characters again.
        /// </summary>
        public static List<Pack> NewPackWriteIdent1(ref ProductDspd prod) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 num = 50; UInt32 addr = AddrIdent1;

            string pckname = PackWName(prod, "Ident1");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));

            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));
            Byte[] array = new byte[num];
            byte[] bytes = Encoding.UTF8.GetBytes(prod.Ident1);
            int len = bytes.Length < num ? bytes.Length : num;
            Array.Copy(bytes, 0, array, 0, len);
            list.AddRange(array);
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list); pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Same fixed 50-byte UTF-8 field as NewPackWriteIdent1, for Ident2 at AddrIdent2.
        /// </summary>
        public static List<Pack> NewPackWriteIdent2(ref ProductDspd prod) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 num = 50; UInt32 addr = AddrIdent2;

            string pckname = PackWName(prod, "Ident2");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));

            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));
            Byte[] array = new byte[num];
            byte[] bytes = Encoding.UTF8.GetBytes(prod.Ident2);
            int len = bytes.Length < num ? bytes.Length : num;
            Array.Copy(bytes, 0, array, 0, len);
            list.AddRange(array);
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list); pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Writes the serial number. The count is fixed at 16 while the payload is prod.snArray as
        /// it stands, so the frame's count and payload agree only when snArray holds 16 bytes.
        /// </summary>
        public static List<Pack> NewPackWriteSn(ref ProductDspd prod) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 num = 16; UInt32 addr = AddrSerial;

            string pckname = PackWName(prod, "Sn");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));

            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));
            list.AddRange(prod.snArray);
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list); pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Reads or writes the 56-byte calculation block at AddrCalc__. A write sends calcPara.arry
        /// from offset 6, skipping the 6-byte header that ResOrder_Calc__ rebuilds from startBlock
        /// and a CRC; ResOrder_Calc__ accepts the read reply only when CalcParaDspd.Size - 6 equals
        /// the 56 requested here.
        /// </summary>
        public static List<Pack> NewPackCalc(ref ProductDspd prod, OpCode op) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 nums = 56;
            UInt32 addr = AddrCalc__;

            string pckname = PackOName(prod, op, "Calc");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            list.Add((byte)op);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(nums));
            if (op == OpCode.Writ) {
                Byte[] array = new byte[nums];
                // The copy reads bytes 6 to 61 of calcPara.arry, so that array must hold at least
                // 62 bytes.
                Buffer.BlockCopy(prod.calcPara.arry, 6, array, 0, nums);
                list.AddRange(array);
            }
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list); pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Polls status in one frame of three reads: 28 bytes at AddrStatus, one mute byte and one
        /// power-switch byte. ResOrder sends each reply sub-command to ResOrder_Status,
        /// ResOrder_Mute__ and ResOrder_SDPSW_; the status reply is decoded only if its length
        /// equals the marshalled size of StateDspd.
        /// </summary>
        public static List<Pack> NewPackStatus(ref ProductDspd prod) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 nums; UInt32 addr;
            string pckname = PackRName(prod, "Status");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            nums = 28; addr = AddrStatus;
            list.Add((byte)OpCode.Read);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(nums));

            nums = 1; addr = AddrMute__;
            list.Add((byte)OpCode.Read);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(nums));

            nums = 1; addr = AddrSDPSW;
            list.Add((byte)OpCode.Read);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(nums));
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
            pack.sendCount = 1; pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Writes prod.remoteMute as one byte at AddrMute__; the value read back by a status poll
        /// is stored in StatusMute by ResOrder_Mute__, a different field.
        /// </summary>
        public static List<Pack> NewPackWriteMute(ref ProductDspd prod) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 nums; UInt32 addr;
            string pckname = PackWName(prod, "Mute");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            nums = 1; addr = AddrMute__;
            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(nums));
            list.Add(prod.remoteMute);
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list); pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Transfers part of storage block no in chunks, one queued pack per chunk, all returned in
        /// order. Reads may target blocks 0 to 4, writes only block 4, and RCRC any of 0 to 4;
        /// other cases show a message box with the packet name and return an empty list.
        /// </summary>
        public static List<Pack> NewPackStorageArea(ref ProductDspd prod, int no, UInt32 offset, UInt16 nums, OpCode op) {
            List<byte> list = new List<byte>();
            List<Pack> packList = new List<Pack>();
            // RCRC asks for a checksum over the range (AskOrder_Para__ answers it with a CRC16),
            // so it gets a 2000 value where the other opcodes get 100.
            int time_out = op == OpCode.RCRC ? 2000 : 100;
            byte id = prod.id;
            UInt32 addr; UInt16 num, sum = 0, once = 0;
            string pckname;
            string strAddr = PackOName(prod, op, string.Format("StorageArea[{0}]", no));
            switch (op) {
                case OpCode.Read:
                    if (no > 4) { MessageBox.Show(strAddr); return packList; }
                    // Reads use 1280-byte chunks, writes use OnceMax, and RCRC covers the whole
                    // range in one frame because once equals nums.
                    once = 1024 + 256;
                    break;
                case OpCode.Writ:
                    if (no != 4) { MessageBox.Show(strAddr); return packList; }
                    once = OnceMax(prod);
                    break;
                case OpCode.RCRC:
                    if (no > 4) { MessageBox.Show(strAddr); return packList; }
                    once = nums;
                    break;
                default:
                    MessageBox.Show(strAddr); return packList;
            }
            // The loop runs at least once, so a nums of 0 still queues one frame with a count of
            // 0.
            do {

                list.Clear();
                list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
                list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
                list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
                list.Add((byte)Fixed);
                list.AddRange(BitConverter.GetBytes(UID));
                // Each chunk takes the remainder capped at once. Example: a write of 300 bytes on
                // an AVR build (once 100) yields chunks at offset, offset + 100 and offset + 200
                // of 100 bytes each; a read of 3000 bytes yields 1280, 1280 and 440.
                num = (UInt16)(nums - sum);
                if (num > once) { num = once; }
                pckname = String.Format("{0}.0x{1:X4}.0x{2:X4}", strAddr, offset + sum, num);
                // Device address = AddrPara_ + no * 0x3000 + offset + sum. Example: no 4, offset
                // 0x20, sum 100 gives 0x05001000 + 0xC000 + 0x20 + 0x64 = 0x0500D084.
                addr = ((UInt32)(AddrPara_ + (no * 0x3000)) + offset + sum);
                list.Add((byte)op);
                list.AddRange(BitConverter.GetBytes(addr));
                list.AddRange(BitConverter.GetBytes(num));
                if (op == OpCode.Writ) {
                    Byte[] array = new byte[num];
                    // Write data comes from prod.paraArea.arry at the same offset, not from
                    // paraArry, so the working area must hold the bytes being stored.
                    Array.Copy(prod.paraArea.arry, offset + sum, array, 0, num);
                    list.AddRange(array);
                }
                // sum is advanced only after the data copy so the copy uses this chunk's start;
                // sum never exceeds nums, so the UInt16 cannot overflow.
                sum += num;
                list.Add(Cacl.Eor(list, list.Count));
                list.Add((byte)ETX);
                Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, time_out, list);
                pack = PublicVar.devices.AddPack(prod.io, pack);
                packList.Add(pack);
            } while (sum < nums);
            return packList;
        }
        /// <summary>
        /// Reads the names of blocks 0 to 3 in one frame of four reads, each covering name3 plus
        /// the 2 bytes after it. When isReadWrite is false, ResOrder_Para__ stores the name in
        /// paraName[no] and those 2 bytes as paraPcrc[no].
        /// </summary>
        public static List<Pack> NewPackStorageAreaNameRead(ref ProductDspd prod) {
            List<byte> list = new List<byte>();
            List<Pack> packList = new List<Pack>();
            UInt16 offset = (UInt16)(DspdStorageTable.name3.addres);
            UInt16 nums = (UInt16)(DspdStorageTable.name3.length + 2);
            OpCode op = OpCode.Read;
            int time_out = 100;

            byte id = prod.id;
            UInt32 addr;

            string strAddr = PackRName(prod, "StorageAreaName");
            list.Clear();
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            // Block 4 is not included; each sub-command's address differs only by the 0x3000 block
            // stride.
            for (int no = 0; no < 4; no++) {
                addr = ((UInt32)(AddrPara_ + (no * 0x3000) + offset));
                list.Add((byte)op);
                list.AddRange(BitConverter.GetBytes(addr));
                list.AddRange(BitConverter.GetBytes(nums));
            }
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            // The whole frame is one pack named after the operation, with a 100 value.
            Pack pack = new Pack(ref prod, strAddr, TimeMs.Get() + SCAN_DELAY_TIME, time_out, list);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            packList.Add(pack);
            return packList;
        }
        /// <summary>
        /// Reads, writes or checksums a range of the cache at AddrCache + offset, chunking like
        /// NewPackStorageArea: reads in 1024-byte chunks, writes in OnceMax chunks and RCRC in one
        /// frame. Write data comes from prod.paraArea.cache at the same offset, so the cache must
        /// already hold the bytes.
        /// </summary>
        public static List<Pack> NewPackCache(ref ProductDspd prod, UInt32 offset, UInt16 nums, OpCode op) {
            List<byte> list = new List<byte>();
            List<Pack> packList = new List<Pack>();
            int time_out = op == OpCode.RCRC ? 2000 : 100;
            byte id = prod.id;
            UInt32 addr; UInt16 num, sum = 0, once = 0;
            string pckname;
            string strAddr = PackOName(prod, op, "Cache");
            switch (op) {
                case OpCode.Read:
                    once = 1024;
                    break;
                case OpCode.Writ:
                    once = OnceMax(prod);
                    break;
                case OpCode.RCRC:
                    once = nums;
                    break;
                default:
                    MessageBox.Show(strAddr); return packList;
            }
            do {
                list.Clear();
                list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
                list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
                list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
                list.Add((byte)Fixed);
                list.AddRange(BitConverter.GetBytes(UID));
                num = (UInt16)(nums - sum);
                if (num > once) { num = once; }
                pckname = String.Format("{0}.0x{1:X}.0x{2:X}", strAddr, offset + sum, num);
                addr = (UInt32)(AddrCache + offset + sum);
                list.Add((byte)op);
                list.AddRange(BitConverter.GetBytes(addr));
                list.AddRange(BitConverter.GetBytes(num));
                if (op == OpCode.Writ) {
                    Byte[] array = new byte[num];
                    Array.Copy(prod.paraArea.cache, offset + sum, array, 0, num);
                    list.AddRange(array);
                }
                sum += num;
                list.Add(Cacl.Eor(list, list.Count));
                list.Add((byte)ETX);
                Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, time_out, list);
                pack = PublicVar.devices.AddPack(prod.io, pack);
                packList.Add(pack);
            } while (sum < nums);
            return packList;
        }
        /// <summary>
        /// Writes the caller's data into the device cache starting at offset, in OnceMax chunks.
        /// Every chunk gets the same send time, now plus delayTime, and each goes through RelpPack
        /// instead of AddPack. data must be at most 65535 bytes because its length is cast to
        /// UInt16.
        /// </summary>
        public static List<Pack> NewPackCacheWrite(ref ProductDspd prod, UInt32 offset, byte[] data, int delayTime) {
            List<byte> list = new List<byte>();
            List<Pack> packList = new List<Pack>();
            OpCode op = OpCode.Writ;
            UInt16 nums = (UInt16)(data.Length);
            int SndTime = TimeMs.Get() + delayTime;

            // op is fixed to Writ here, so RspTime is 100 and once always comes from OnceMax.
            int RspTime = op == OpCode.RCRC ? 2000 : 100;
            byte id = prod.id;
            UInt32 addr; UInt16 num, sum = 0, once = 0;
            string pckname;
            string strAddr = PackWName(prod, "Cache");
            switch (op) {
                case OpCode.Read:
                    once = 1024;
                    break;
                case OpCode.Writ:
                    once = OnceMax(prod);
                    break;
                case OpCode.RCRC:
                    once = nums;
                    break;
                default:
                    MessageBox.Show(strAddr); return packList;
            }
            do {
                list.Clear();
                list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
                list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
                list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
                list.Add((byte)Fixed);
                list.AddRange(BitConverter.GetBytes(UID));
                num = (UInt16)(nums - sum);
                if (num > once) { num = once; }
                pckname = String.Format("{0}.0x{1:X}.0x{2:X}", strAddr, offset + sum, num);
                addr = (UInt32)(AddrCache + offset + sum);
                list.Add((byte)op);
                list.AddRange(BitConverter.GetBytes(addr));
                list.AddRange(BitConverter.GetBytes(num));
                if (op == OpCode.Writ) {
                    Byte[] array = new byte[num];
                    // Chunk bytes come from data at sum, so data index 0 lands at device cache
                    // offset offset.
                    Array.Copy(data, sum, array, 0, num);
                    list.AddRange(array);
                }
                sum += num;
                list.Add(Cacl.Eor(list, list.Count));
                list.Add((byte)ETX);
                Pack pack = new Pack(ref prod, pckname, SndTime, RspTime, list); 
                pack = PublicVar.devices.RelpPack(prod.io, pack);
                packList.Add(pack);
            } while (sum < nums);
            return packList;
        }
        /// <summary>
        /// Copies a whole locally held storage block, paraArry[no_src], to device block no_des,
        /// which must be 4. A null prod returns an empty list, and a source above 4 or a
        /// destination other than 4 shows a message box and returns an empty list.
        /// </summary>
        public static List<Pack> NewPackStorageAreaWrite(ref ProductDspd prod, int no_src, int no_des) {
            List<byte> list = new List<byte>();
            List<Pack> packList = new List<Pack>();
            if (prod == null) { return packList; }
            byte id = prod.id;
            UInt32 addr; UInt16 num;
            // The full DspdParaArea.Size bytes are sent in OnceMax chunks, one pack each. Example:
            // with once 1024 and a 3000-byte area, the chunks would be 1024, 1024 and 952 bytes.
            UInt32 len = (UInt32)DspdParaArea.Size;
            UInt32 index = 0;
            OpCode op = OpCode.Writ;
            UInt16 once = OnceMax(prod);
            if (no_src > 4) { MessageBox.Show("Write StorageArea Src = " + no_src.ToString()); return packList; }
            if (no_des != 4) { MessageBox.Show("Write StorageArea Dest = " + no_des.ToString()); return packList; }
            string pckname;
            string strAddr = PackOName(prod, op, string.Format("StorageArea[{0}]", no_des));
            do {
                list.Clear();
                list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
                list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
                list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
                list.Add((byte)Fixed);
                list.AddRange(BitConverter.GetBytes(UID));
                num = (UInt16)(len - index);
                if (num > once) { num = once; }
                pckname = String.Format("{0}.0x{1:X}.0x{2:X}", strAddr, index, num);
                addr = ((UInt32)(AddrPara_ + (no_des * 0x3000)) + index);
                list.Add((byte)op);
                list.AddRange(BitConverter.GetBytes(addr));
                list.AddRange(BitConverter.GetBytes(num));
                Byte[] array = new byte[num];
                // The source array paraArry[no_src].arry must hold at least DspdParaArea.Size
                // bytes for the last chunk to copy.
                Array.Copy(prod.paraArry[no_src].arry, index, array, 0, num);
                list.AddRange(array);
                index += num;

                list.Add(Cacl.Eor(list, list.Count));
                list.Add((byte)ETX);
                Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
                pack = PublicVar.devices.AddPack(prod.io, pack);
                packList.Add(pack);
            } while (index < len);
            return packList;
        }
        /// <summary>
        /// Sends a 2-byte command to AddrSave_: the preset number, then the op byte. The name says
        /// Swap for op 0 with a 3000 value, Copy otherwise with 8000. AskOrder_Save__ shows the
        /// matching behaviour: op 0 swaps the preset's block with
        /// paraArry[ProductDspd.ParaMaxSize], op 1 copies that block into it, and presets of 4 or
        /// more are refused.
        /// </summary>
        public static List<Pack> NewPackSavePreset(ref ProductDspd prod, int preset, int op) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 num = 2; UInt32 addr = AddrSave_;
            int time_out = op == 0 ? 3000 : 8000;
            string pckname = PackWName(prod, "Preset" + preset.ToString() + (op == 0 ? ".Swap" : ".Copy"));
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));
            // Both values are cast to one byte each, so preset and op must lie in 0 to 255 to be
            // sent unchanged.
            list.Add((byte)preset);
            list.Add((byte)op);
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, time_out, list);
            pack.sendCount = 1; pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Writes one zero byte to AddrReset and sends it once. Nothing is returned, and ResOrder
        /// and AskOrder only acknowledge this address.
        /// </summary>
        public static void NewPackReset(ref ProductDspd prod) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 num = 1; UInt32 addr = AddrReset;
            string pckname = PackWName(prod, "Reset");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));
            list.Add((byte)0);
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
            pack.sendCount = 1; pack = PublicVar.devices.AddPack(prod.io, pack);
        }
        /// <summary>
        /// Calls a stored preset by writing it as a 2-byte value to AddrCall_, with a 5000 value.
        /// AskOrder_Call__ reads only data[0], loads that block into the working area and refuses
        /// values of 4 or more.
        /// </summary>
        public static List<Pack> NewPackCallPreset(ref ProductDspd prod, UInt16 preset) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 num = 2; UInt32 addr = AddrCall_;
            string pckname = PackWName(prod, "PresetNum" + preset.ToString());
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));
            list.AddRange(BitConverter.GetBytes(preset));
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 5000, list);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Writes a 2-byte zero to AddrIdify with a 5000 value; the pack returned by AddPack is
        /// discarded and the method returns nothing.
        /// </summary>
        public static void NewPackIdentify(ref ProductDspd prod) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 num = 2; UInt32 addr = AddrIdify;
            string pckname = PackWName(prod, "Identify");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));
            list.AddRange(BitConverter.GetBytes((UInt16)0));
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 5000, list);
            PublicVar.devices.AddPack(prod.io, pack);
        }
        /// <summary>
        /// Writes prod.remotePower as one byte to AddrSDPSW; a later status poll reads the switch
        /// back into StatusPower through ResOrder_SDPSW_.
        /// </summary>
        public static List<Pack> NewPackWriteSDPSW(ref ProductDspd prod) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 num = 1; UInt32 addr = AddrSDPSW;

            string pckname = PackWName(prod, "SDPSW");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));

            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));
            list.Add(prod.remotePower);

            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list); pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }

        /// <summary>
        /// Reads or writes a range of MCU memory, one pack per chunk: reads in 2048-byte chunks,
        /// writes in OnceMax chunks taken from prod.mcu.arry_mcu. A null prod or an MCU size of 0
        /// returns an empty list; any opcode other than Read or Writ shows a message box and
        /// returns an empty list.
        /// </summary>
        public static List<Pack> NewPackMcuArea(ref ProductDspd prod, UInt32 offset, UInt32 nums, OpCode op) {
            List<byte> list = new List<byte>();
            List<Pack> packList = new List<Pack>();
            if (prod == null || prod.mcu.Size == 0) { return packList; }
            int time_out = op == OpCode.RCRC ? 500 : 0;
            byte id = prod.id;
            UInt32 addr; UInt32 num, sum = 0, once = 0;
            string pckname;
            string strAddr = PackOName(prod, op, "McuArea");
            switch (op) {
                case OpCode.Read:
                    once = 1024 * 2;
                    break;
                case OpCode.Writ:
                    once = OnceMax(prod);
                    break;
                default:
                    MessageBox.Show(strAddr + " opCode Error"); return packList;
            }
            do {
                list.Clear();
                list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
                list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
                list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
                list.Add((byte)Fixed);
                list.AddRange(BitConverter.GetBytes(UID));
                // num is the remainder capped at once; because once is at most 2048, the later
                // UInt16 cast keeps its value. Example: a read of 5000 bytes gives chunks of 2048,
                // 2048 and 904.
                num = nums - sum; num = num < once ? num : once;
                pckname = String.Format("{0}.0x{1:X}.0x{2:X}", strAddr, offset + sum, num);
                // The base depends on the MCU size: 64 * 1024 bytes picks AddrAvr__, 256 * 1024
                // picks Addr32F__, and offset + sum is added to either.
                addr = (prod.mcu.Size <= 128 * 1024) ? (UInt32)(AddrAvr__ + offset + sum) : (UInt32)(Addr32F__ + offset + sum);
                list.Add((byte)op);
                list.AddRange(BitConverter.GetBytes(addr));
                list.AddRange(BitConverter.GetBytes((UInt16)(num)));
                if (op == OpCode.Writ) {
                    Byte[] array = new byte[num];
                    Array.Copy(prod.mcu.arry_mcu, offset + sum, array, 0, num);
                    list.AddRange(array);
                }
                sum += num;
                list.Add(Cacl.Eor(list, list.Count));
                list.Add((byte)ETX);
                Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, time_out, list); pack = PublicVar.devices.AddPack(prod.io, pack);
                packList.Add(pack);
            } while (sum < nums);
            return packList;
        }
        /// <summary>
        /// Asks for checksums over an MCU range, packing up to 32 RCRC sub-commands of up to 4096
        /// bytes each into one frame, so each frame covers at most 131072 bytes. Every frame gets a
        /// 2000 value and is sent once; a null prod or MCU size 0 returns an empty list.
        /// </summary>
        public static List<Pack> NewPackMcuAreaRCRC(ref ProductDspd prod, UInt32 offset, UInt32 nums) {
            List<byte> list = new List<byte>();
            List<Pack> packList = new List<Pack>();
            if (prod == null || prod.mcu.Size == 0) { return packList; }
            int time_out = 2000;
            byte id = prod.id;
            UInt32 addr; UInt32 num, sum = 0, sum32, once = 64 * 64;
            UInt32 _sum=0;
            OpCode op = OpCode.RCRC;
            string pckname;
            string strAddr = PackOName(prod, op, "McuArea");
            do {
                list.Clear();
                list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
                list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
                list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
                list.Add((byte)Fixed);
                list.AddRange(BitConverter.GetBytes(UID));
                sum32 = 0;
                // Example: nums 200000 from offset 0 gives a first frame of 32 sub-commands
                // covering 131072 bytes, then a second of 16 full sub-commands plus one of 3392
                // bytes, 68928 bytes in all. The inner loop stops at 32 sub-commands or at the end
                // of the range.
                do {
                    num = nums - sum; num = num < once ? num : once;
                    addr = (prod.mcu.Size <= 128 * 1024) ? (UInt32)(AddrAvr__ + offset + sum) : (UInt32)(Addr32F__ + offset + sum);
                    list.Add((byte)op);
                    list.AddRange(BitConverter.GetBytes(addr));
                    list.AddRange(BitConverter.GetBytes((UInt16)(num)));
                    sum += num;
                } while (++sum32 < 32 && sum < nums);
                
                // _sum still holds the start of this frame's range, so the name shows the frame's
                // first address and the number of bytes it covers, five hex digits each.
                pckname = String.Format("{0}.0x{1:X5}.0x{2:X5}", strAddr,offset+ _sum, sum - _sum);
                list.Add(Cacl.Eor(list, list.Count));
                list.Add((byte)ETX);
                Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, time_out, list);
                pack.sendCount = 1; pack = PublicVar.devices.AddPack(prod.io, pack);
                packList.Add(pack);
                // Remember where the next frame's range begins.
                _sum = sum;
            } while (sum < nums);
            return packList;
        }
        /// <summary>
        /// Writes the parameter at MixerA's index and the one after it, then the two at MixerB's
        /// index, as four SafeLoad records (24 bytes). If either lookup falls outside 0 to 1023 the
        /// method returns before queuing anything.
        /// </summary>
        public static void NewPackMixerAB(ref ProductDspd prod, int sentTime) {
            List<byte> list = new List<byte>();
            int f;
            byte id = prod.id;
            UInt16 num = 6 * 4; UInt32 addr = AddrSafeL;
            string pckname = PackWName(prod, "MixerAB");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));

            f = prod.paraArea.funcList.FindAddr(FuncName.MixerA, 0);
            // The index must lie in 0 to 1023 before it is sent as a 16-bit value; a failed lookup
            // drops the whole update without a message.
            if (f < 0 || f >= 1024) { return; }
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            // GetParameter(f, 1) supplies the value part of each 6-byte record; AskOrder_SafeL_
            // reads that part as 4 bytes, so the declared count matches only when each call yields
            // 4 bytes.
            list.AddRange(prod.paraArea.GetParameter(f, 1));
            f++;
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1));

            f = prod.paraArea.funcList.FindAddr(FuncName.MixerB, 0);
            if (f < 0 || f >= 1024) { return; }
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1));
            f++;
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1));

            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return;
        }
        /// <summary>
        /// Writes one SafeLoad record for entry no of mixer function un: the parameter index is
        /// FindAddr(un, 0) + no. Example: base 300 and no 3 send index 303.
        /// </summary>
        public static void NewPackMixerNxM(ref ProductDspd prod, FuncName un, int no, int sentTime) {
            List<byte> list = new List<byte>();
            int f;
            byte id = prod.id;
            UInt16 num = 6 * 1; UInt32 addr = AddrSafeL;
            string pckname = PackWName(prod, "MixerNxM[" + no.ToString() + "]");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));

            f = prod.paraArea.funcList.FindAddr(un, 0);
            if (f < 0 || f >= 1024) { return; }
            f += no;
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1));
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return;
        }
        /// <summary>
        /// Writes one SafeLoad record for function un on channel ch, passing ch to FindAddr
        /// unchanged; AskOrder_SafeL_ looks gains up with j + 1 for part j, so parts are numbered
        /// from 1 there.
        /// </summary>
        public static void NewPackGain(ref ProductDspd prod, FuncName un, int ch, int sentTime) {
            List<byte> list = new List<byte>();
            int f;
            byte id = prod.id;
            UInt16 num = 6 * 1; UInt32 addr = AddrSafeL;
            string pckname = PackWName(prod, "CH" + ch.ToString() + "." + un.ToString());
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));

            f = prod.paraArea.funcList.FindAddr(un, ch);
            if (f < 0 || f >= 1024) { return; }
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1));
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return;
        }
        /// <summary>
        /// Same single-record SafeLoad layout as NewPackGain, used for delay functions.
        /// </summary>
        public static void NewPackInSideDelay(ref ProductDspd prod, FuncName un, int ch, int sentTime) {
            List<byte> list = new List<byte>();
            int f;
            byte id = prod.id;
            UInt16 num = 6 * 1; UInt32 addr = AddrSafeL;
            string pckname = PackWName(prod, "CH" + ch.ToString() + "." + un.ToString());
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));

            f = prod.paraArea.funcList.FindAddr(un, ch);
            if (f < 0 || f >= 1024) { return; }
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1));
            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list); pack = PublicVar.devices.AddPack(prod.io, pack);
            return;
        }

        /// <summary>
        /// Writes the five consecutive parameters of filter no of function un on channel ch as five
        /// SafeLoad records (30 bytes); each filter occupies 5 indices. Example: base 200 and no 2
        /// send indices 210 to 214, the 5-record PEQ form AskOrder_SafeL_ recognises.
        /// </summary>
        public static void NewPackFilter(ref ProductDspd prod, FuncName un, int ch, int no, int sentTime) {
            List<byte> list = new List<byte>();
            int f;
            byte id = prod.id;
            UInt16 num = 6 * 5; UInt32 addr = AddrSafeL;
            string pckname = PackWName(prod, string.Format("CH{0}.{1}[{2}]", ch, un, no));
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));

            f = prod.paraArea.funcList.FindAddr(un, ch); if (f < 0 || f >= 1024) { return; }
            f += no * 5;
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1)); f++;
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1)); f++;
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1)); f++;
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1)); f++;
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1));

            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return;
        }
        /// <summary>
        /// Writes five SafeLoad records for one channel's limiter: the PowerR and Power parameters,
        /// then the parameters 34, 35 and 36 past the FRmsCompress08 index. Any failed lookup
        /// returns before queuing, even after earlier records were added to the list.
        /// </summary>
        public static void NewPackLimitFRms(ref ProductDspd prod, int ch, int sentTime) {
            List<byte> list = new List<byte>();
            int f;
            byte id = prod.id;
            UInt16 num = 6 * 5; UInt32 addr = AddrSafeL;
            string pckname = PackWName(prod, string.Format("CH{0}.FRmsLimiter", ch));
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));

            f = prod.paraArea.funcList.FindAddr(FuncName.FRmsLimiterPowerR, ch); if (f < 0 || f >= 1024) { return; }
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1));

            f = prod.paraArea.funcList.FindAddr(FuncName.FRmsLimiterPower, ch); if (f < 0 || f >= 1024) { return; }
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1));

            f = prod.paraArea.funcList.FindAddr(FuncName.FRmsCompress08, ch); if (f < 0 || f >= 1024) { return; }
            // The offsets 34 to 36 are relative to the FRmsCompress08 index; NewPackLimitRms uses
            // the same three offsets from RmsCompress0C.
            list.AddRange(BitConverter.GetBytes((UInt16)(f + 34)));
            list.AddRange(prod.paraArea.GetParameter(f + 34, 1));
            list.AddRange(BitConverter.GetBytes((UInt16)(f + 35)));
            list.AddRange(prod.paraArea.GetParameter(f + 35, 1));
            list.AddRange(BitConverter.GetBytes((UInt16)(f + 36)));
            list.AddRange(prod.paraArea.GetParameter(f + 36, 1));

            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return;
        }
        /// <summary>
        /// Same five-record layout as NewPackLimitFRms with the Rms function names; AskOrder_SafeL_
        /// treats a 5-record write starting at either PowerR index as a limiter update.
        /// </summary>
        public static void NewPackLimitRms(ref ProductDspd prod, int ch, int sentTime) {
            List<byte> list = new List<byte>();
            int f;
            byte id = prod.id;
            UInt16 num = 6 * 5; UInt32 addr = AddrSafeL;
            string pckname = PackWName(prod, string.Format("CH{0}.RmsLimiter", ch));
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));

            f = prod.paraArea.funcList.FindAddr(FuncName.RmsLimiterPowerR, ch); if (f < 0 || f >= 1024) { return; }
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1));

            f = prod.paraArea.funcList.FindAddr(FuncName.RmsLimiterPower, ch); if (f < 0 || f >= 1024) { return; }
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1));

            f = prod.paraArea.funcList.FindAddr(FuncName.RmsCompress0C, ch); if (f < 0 || f >= 1024) { return; }
            list.AddRange(BitConverter.GetBytes((UInt16)(f + 34)));
            list.AddRange(prod.paraArea.GetParameter(f + 34, 1));
            list.AddRange(BitConverter.GetBytes((UInt16)(f + 35)));
            list.AddRange(prod.paraArea.GetParameter(f + 35, 1));
            list.AddRange(BitConverter.GetBytes((UInt16)(f + 36)));
            list.AddRange(prod.paraArea.GetParameter(f + 36, 1));

            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return;
        }
        /// <summary>
        /// Four SafeLoad records: PowerR, Power, then the parameters 33 and 34 past the
        /// PeakCompress index; AskOrder_SafeL_ recognises a 4-record write starting at
        /// PeakLimiterPowerR.
        /// </summary>
        public static void NewPackLimitPeak(ref ProductDspd prod, int ch, int sentTime) {
            List<byte> list = new List<byte>();
            int f;
            byte id = prod.id;
            UInt16 num = 6 * 4; UInt32 addr = AddrSafeL;
            string pckname = PackWName(prod, string.Format("CH{0}.PeakLimiter", ch));
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));

            f = prod.paraArea.funcList.FindAddr(FuncName.PeakLimiterPowerR, ch); if (f < 0 || f >= 1024) { return; }
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1));

            f = prod.paraArea.funcList.FindAddr(FuncName.PeakLimiterPower, ch); if (f < 0 || f >= 1024) { return; }
            list.AddRange(BitConverter.GetBytes((UInt16)(f)));
            list.AddRange(prod.paraArea.GetParameter(f, 1));

            f = prod.paraArea.funcList.FindAddr(FuncName.PeakCompress, ch); if (f < 0 || f >= 1024) { return; }
            list.AddRange(BitConverter.GetBytes((UInt16)(f + 33)));
            list.AddRange(prod.paraArea.GetParameter(f + 33, 1));
            list.AddRange(BitConverter.GetBytes((UInt16)(f + 34)));
            list.AddRange(prod.paraArea.GetParameter(f + 34, 1));

            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return;
        }
        /// <summary>
        /// Writes a single SafeLoad record for the parameter index regaddr, with its current value
        /// from paraArea.GetParameter.
        /// </summary>
        public static void NewPackPermer(ref ProductDspd prod, ushort regaddr, int sentTime) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 num = 6 * 1; UInt32 addr = AddrSafeL;
            string pckname = PackWName(prod, string.Format("DSP Para Addr.0x{0:X}", regaddr));
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));

            list.AddRange(BitConverter.GetBytes(regaddr));
            list.AddRange(prod.paraArea.GetParameter((int)regaddr, 1));

            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
            pack = PublicVar.devices.AddPack(prod.io, pack);
        }
        /// <summary>
        /// Writes the two external delay values to AddrDelay as one 4-byte payload; AskOrder_Delay_
        /// reads them back as two UInt16 values, so the count of 4 assumes delay[0] and delay[1]
        /// produce 2 bytes each.
        /// </summary>
        public static void NewPackOutSideDelay(ref ProductDspd prod, int sentTime) {
            List<byte> list = new List<byte>();
            byte id = prod.id;
            UInt16 num = 2 * 2; UInt32 addr = AddrDelay;
            string pckname = PackWName(prod, "InDelay(Ext)");
            list.Add((byte)STX);/*             ID    Cmd   UID      Addres */
            list.Add((byte)(id == 0 ? 'F' : (id / 10 + '0')));
            list.Add((byte)(id == 0 ? 'F' : (id % 10 + '0')));
            list.Add((byte)Fixed);
            list.AddRange(BitConverter.GetBytes(UID));
            list.Add((byte)OpCode.Writ);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(num));

            list.AddRange(BitConverter.GetBytes(prod.paraArea.delay[0]));
            list.AddRange(BitConverter.GetBytes(prod.paraArea.delay[1]));

            list.Add(Cacl.Eor(list, list.Count));
            list.Add((byte)ETX);
            Pack pack = new Pack(ref prod, pckname, TimeMs.Get() + SCAN_DELAY_TIME, 0, list);
            pack = PublicVar.devices.AddPack(prod.io, pack);
        }
        public static void NewPackF202(ref ProductDspd prod, UInt32 regaddr, UInt16 nums, OpCode op) {
        }

        #region 解析响
        /// <summary>
        /// Stores a read reply of Ident1: the bytes are decoded as UTF-8 and the zero padding
        /// removed; any other opcode, such as a write acknowledgement, is ignored.
        /// </summary>
        static void ResOrder_Ident1(ref ProductDspd product, Order order, ref string message) {
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            String str = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
            if (product.Ident1 != str) {
                product.Ident1 = str;
            }
        }
        /// <summary>
        /// Serial read replies are handed whole to product.SnSet.
        /// </summary>
        static void ResOrder_Serial(ref ProductDspd product, Order order, ref string message) {
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            product.SnSet(order.data);
        }
        static void ResOrder_Ident2(ref ProductDspd product, Order order, ref string message) {
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            String str = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
            if (product.Ident2 != str) {
                product.Ident2 = str;
            }
        }
        /// <summary>
        /// Stores the build string decoded as ASCII with zero characters removed; OnceMax reads
        /// this value to choose the write chunk size.
        /// </summary>
        static void ResOrder_Build_(ref ProductDspd product, Order order, ref string message) {
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            String str = System.Text.Encoding.ASCII.GetString(order.data).Replace("\0", "");
            if (product.Build.build != str) {
                product.Build.build = str;
            }
        }
        /// <summary>
        /// Accepts only a read of the whole block at exactly AddrCalc__ with CalcParaDspd.Size - 6
        /// bytes. It rebuilds the local image as 4 bytes of CalcParaBase.startBlock, the CRC16_1021
        /// of the received data, then the data at offset 6, and only then calls ArryToData, so the
        /// decode sees the complete image.
        /// </summary>
        static void ResOrder_Calc__(ref ProductDspd product, Order order, ref string message) {
            UInt32 addr = (UInt32)(order.opAddr & 0xFF0FFFFF);
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            if (addr == AddrCalc__ && order.nums == CalcParaDspd.Size - 6) {
                UInt16 crc = CRC.CRC16_1021(0, order.data, 0, order.nums);
                Buffer.BlockCopy(BitConverter.GetBytes(CalcParaBase.startBlock), 0, product.calcPara.arry, 0, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(crc), 0, product.calcPara.arry, 4, 2);
                Buffer.BlockCopy(order.data, 0, product.calcPara.arry, 6, (int)order.nums);
                product.calcPara.ArryToData();
            }
        }
        static void ResOrder_Call__(ref ProductDspd product, Order order, ref string message) {
            UInt32 addr = (UInt32)(order.opAddr & 0xFF0FFFFF);
            if (addr != AddrCall_) {/*地址错误*/
                return;
            }
        }
        static void ResOrder_Idify_(ref ProductDspd product, Order order, ref string message) {
            UInt32 addr = (UInt32)(order.opAddr & 0xFF0FFFFF);
            if (addr != AddrIdify) {/*地址错误*/
                return;
            }
        }
        /// <summary>
        /// Decodes a status read reply into product.state only when its length equals the
        /// marshalled size of the current state struct; otherwise the received length is appended
        /// to message.
        /// </summary>
        static void ResOrder_Status(ref ProductDspd product, Order order, ref string message) {
            int size;
            if (order.opCode != (byte)OpCode.Read) {/*操作码错误*/
                return;
            }
            size = Marshal.SizeOf(product.state);
            if (size == order.data.Length) {
                product.state = (StateDspd)Converter.BytesToStruct(order.data, size, typeof(StateDspd));
            }
            else {
                // The appended text labels the status-monitor byte count, printed in hex.
                message += "状态监控字节数：" + order.data.Length.ToString("X") + "\n";
            }
        }
        /// <summary>
        /// Stores a one-byte mute read reply in StatusMute; replies of another length or opcode are
        /// ignored.
        /// </summary>
        static void ResOrder_Mute__(ref ProductDspd product, Order order, ref string message) {
            if (order.opCode != (byte)OpCode.Read) {/*操作码错误*/
                return;
            }
            if (order.nums != 1) {/*长度错误*/
                return;
            }
            product.StatusMute = order.data[0];
        }

        /// <summary>
        /// Handles read replies in the storage area; writes and RCRC replies are ignored.
        /// </summary>
        static void ResOrder_Para__(ref ProductDspd product, Order order, ref string message) {
            UInt32 addr = (UInt32)(order.opAddr & 0xFF0FFFFF);
            addr -= AddrPara_;
            // The masked address is split into block number and offset. Example: 0x05007100 minus
            // AddrPara_ is 0x6100, which is block 2 at offset 0x100.
            byte no = (byte)(addr / 0x3000);
            addr %= 0x3000;
            if (order.opCode == (byte)OpCode.Read) {
                // With isReadWrite set, the data goes into paraArry[no] after ParaArraySet(no),
                // provided it fits; otherwise only the block-name field is kept per block, and any
                // other range goes into the working area paraArea.arry whichever block it came
                // from.
                if (product.isReadWrite) {
                    // no may equal ParaMaxSize; only larger block numbers are dropped.
                    if (no > ProductDspd.ParaMaxSize) { return; }
                    product.ParaArraySet(no);
                    // The long cast keeps addr + length from overflowing before the bounds test.
                    if ((long)addr + order.data.Length > product.paraArry[no].arry.Length) { return; }
                    Array.Copy(order.data, 0, product.paraArry[no].arry, addr, order.data.Length);
                    return;
                }
                // The name field's reply from NewPackStorageAreaNameRead carries 2 more bytes,
                // stored as paraPcrc[no] when present; a reply shorter than the name field sets
                // neither.
                if (addr == DspdStorageTable.name3.addres) {//区域1的区域名
                    if (order.data.Length >= DspdStorageTable.name3.length) {
                        string nama = Encoding.UTF8.GetString(order.data, 0, DspdStorageTable.name3.length);
                        // Zero characters, U+F8F5 and U+FFFD (the replacement character a failed
                        // UTF-8 decode yields) are removed.
                        nama = System.Text.RegularExpressions.Regex.Replace(nama, "(\\0|\uF8F5|\uFFFD)", "");//去掉空字符串
                        product.paraName[no] = nama;
                    }
                    if (order.data.Length >= DspdStorageTable.name3.length + 2) {//区域1的区域名的CRC
                        product.paraPcrc[no] = BitConverter.ToUInt16(order.data, DspdStorageTable.name3.length);
                    }
                }
                else {
                    if ((long)addr + order.data.Length > product.paraArea.arry.Length) { return; }
                    Array.Copy(order.data, 0, product.paraArea.arry, addr, order.data.Length);
                }
            }
        }
        /// <summary>
        /// Copies a cache read reply into paraArea.cache at its offset, after checking that data
        /// holds nums bytes and that the range fits the cache; writes and RCRC replies are ignored.
        /// </summary>
        static void ResOrder_Cache_(ref ProductDspd product, Order order, ref string message) {
            UInt32 addr = (UInt32)(order.opAddr & 0xFF0FFFFF);
            addr -= AddrCache;
            if (order.opCode == (byte)OpCode.Read) {
                if (order.data == null || order.nums > order.data.Length) { return; }
                if ((long)addr + order.nums > product.paraArea.cache.Length) { return; }
                System.Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)addr, (int)order.nums);
            }
        }
        /// <summary>
        /// Stores a one-byte power-switch read reply in StatusPower; other lengths and opcodes are
        /// ignored.
        /// </summary>
        static void ResOrder_SDPSW_(ref ProductDspd product, Order order, ref string message) {
            if (order.opCode != (byte)OpCode.Read) {/*操作码错误*/
                return;
            }
            if (order.nums != 1) {/*长度错误*/
                return;
            }
            product.StatusPower = order.data[0];
        }
        /// <summary>
        /// Stores alias read replies: alias1 only when offset and length match the table exactly,
        /// decoded as UTF-8, and keydir as its first byte.
        /// </summary>
        static void ResOrder_Alias_(ref ProductDspd product, Order order, ref string message) {
            UInt32 addr = (UInt32)(order.opAddr & 0xFF0FFFFF);
            addr -= AddrAlias;
            if (order.opCode != (byte)OpCode.Read) {
                return;
            }
            if (addr == AlisAreaDspdTable.alias1.addres && order.nums == AlisAreaDspdTable.alias1.length) {
                String name = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
                if (product.alisArea.Alias1 != name) {
                    product.alisArea.Alias1 = name;
                    OneValueMessage<ProductBase> OVM = new OneValueMessage<ProductBase>(product);
                    // The event is raised only when the name changes, so repeated polls of an
                    // unchanged alias do not notify again.
                    product.MessageEvent?.Invoke(new P2P(MsgSource.Product), MSG_TYPE.M_PRODUCT_IDENT, OVM);
                }
            }
            if (addr == AlisAreaDspdTable.keydir.addres && order.nums == AlisAreaDspdTable.keydir.length) {
                product.alisArea.keyDir = order.data[0];
            }
        }
        #endregion

        #region 发送响

        /// <summary>
        /// Routes a device reply to the handler for its address. Exact register matches come first,
        /// then the Para, Cache and Alias ranges; command registers and the MCU ranges are accepted
        /// with no action, and anything else adds an unhandled line to message.
        /// </summary>
        public static void ResOrder(ref ProductDspd product, Order order, ref string message) {
            UInt32 addr = order.opAddr;
            // Bits 20 to 23 are cleared before matching, so 0x05A10000 is treated as 0x05010000,
            // which is AddrCache.
            UInt32 addrBase = (UInt32)(order.opAddr & 0xFF0FFFFF);
            if (addrBase == AddrIdent1) { ResOrder_Ident1(ref product, order, ref message); return; }
            if (addrBase == AddrSerial) { ResOrder_Serial(ref product, order, ref message); return; }
            if (addrBase == AddrIdent2) { ResOrder_Ident2(ref product, order, ref message); return; }
            if (addrBase == AddrBuild_) { ResOrder_Build_(ref product, order, ref message); return; }
            if (addrBase == AddrCalc__) { ResOrder_Calc__(ref product, order, ref message); return; }
            if (addrBase == AddrStatus) { ResOrder_Status(ref product, order, ref message); return; }
            if (addrBase == AddrMute__) { ResOrder_Mute__(ref product, order, ref message); return; }
            // Para covers blocks 0 to 4 and Cache the 0x600-byte span, as derived from the
            // constants above.
            if (addrBase >= AddrPara_ && addrBase < AddrCache) { ResOrder_Para__(ref product, order, ref message); return; }//
            if (addrBase >= AddrCache && addrBase < AddrCache + 0x600) { ResOrder_Cache_(ref product, order, ref message); return; }//
            if (addrBase == AddrSave_) { return; }
            if (addrBase == AddrReset) { return; }
            if (addrBase == AddrCall_) { return; }
            if (addrBase == AddrIdify) { return; }
            if (addrBase == AddrADAU_) { return; }
            if (addrBase == AddrSDPSW) { ResOrder_SDPSW_(ref product, order, ref message); return; }
            if (addrBase == AddrDelay) { return; }
            if (addrBase >= AddrAlias && addrBase < AddrAlias + AlisAreaDspd.Size) { ResOrder_Alias_(ref product, order, ref message); return; }
            // Replies from either MCU range are accepted without storing anything.
            if (addrBase >= AddrAvr__ && addrBase < 84082688) { return; }
            if (addrBase >= Addr32F__ && addrBase < 84541440) { return; }

            // Addresses no branch claims add a line to message ending in the Chinese for "not
            // handled".
            message += "Addr: 0x" + addrBase.ToString("X") + "未处理\n";
        }
        #endregion

        #region asnwer管理
        /// <summary>
        /// Answers an Ident1 request as the device would. A 50-byte read returns the UTF-8 name
        /// zero-padded or cut to 50 bytes, and a 50-byte write replaces product.Ident1. With any
        /// other count the error is logged and response.nums stays as new Order() left it, so no
        /// data goes back.
        /// </summary>
        static Order AskOrder_Ident1(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            if (order.nums != 50) { strOp = "Error:" + string.Format("num=0x{0:X4}", order.nums); }

            switch (order.opCode) {
                case (Byte)OpCode.Read:
                    if (order.nums == 50) {
                        response.nums = order.nums;
                        response.data = new byte[response.nums];
                        int len;
                        byte[] bytes = Encoding.UTF8.GetBytes(product.Ident1);
                        len = bytes.Length < response.nums ? bytes.Length : response.nums;
                        Buffer.BlockCopy(bytes, 0, response.data, 0, len);
                    }
                    break;
                case (Byte)OpCode.Writ:
                    if (order.nums == 50) {
                        response.nums = order.nums;
                        product.Ident1 = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
                    }
                    break;
                default:
                    strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.Ident1 {1}\n", (OpCode)order.opCode, strOp);
            return response;
        }
        /// <summary>
        /// Serial requests must be 16 bytes: a read returns the first 16 bytes of snArray, a write
        /// passes the data to SnSet.
        /// </summary>
        static Order AskOrder_Serial(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            if (order.nums != 16) { strOp = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums); }

            switch (order.opCode) {
                case (Byte)OpCode.Read:
                    if (order.nums == 16) {
                        response.nums = order.nums;
                        response.data = new byte[response.nums];
                        Buffer.BlockCopy(product.snArray, 0, response.data, 0, (int)response.nums);
                    }
                    break;
                case (Byte)OpCode.Writ:
                    if (order.nums == 16) {
                        response.nums = order.nums;
                        product.SnSet(order.data);
                    }
                    break;
                default:
                    strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.SN {1}\n", (OpCode)order.opCode, strOp);
            return response;
        }
        /// <summary>
        /// Same rules as AskOrder_Ident1, for Ident2.
        /// </summary>
        static Order AskOrder_Ident2(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            if (order.nums != 50) { strOp = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums); }

            switch (order.opCode) {
                case (Byte)OpCode.Read:
                    if (order.nums == 50) {
                        response.nums = order.nums;
                        response.data = new byte[response.nums];
                        int len;
                        byte[] bytes = Encoding.UTF8.GetBytes(product.Ident2);
                        len = bytes.Length < response.nums ? bytes.Length : response.nums;
                        Buffer.BlockCopy(bytes, 0, response.data, 0, len);
                    }
                    break;
                case (Byte)OpCode.Writ:
                    if (order.nums == 50) {
                        response.nums = order.nums;
                        product.Ident2 = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
                    }
                    break;
                default:
                    strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.Ident2 {1}\n", (OpCode)order.opCode, strOp);
            return response;
        }
        /// <summary>
        /// Only reads of exactly 128 bytes are answered, with the build string zero-padded or cut
        /// to 128 bytes; any other opcode is logged as an error.
        /// </summary>
        static Order AskOrder_Build_(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            if (order.nums != 128) { strOp = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums); }

            if (order.opCode == (Byte)OpCode.Read) {
                if (order.nums == 128) {
                    response.nums = order.nums;
                    response.data = new byte[response.nums];
                    int len;
                    byte[] bytes = Encoding.UTF8.GetBytes(product.Build.build);
                    len = bytes.Length < response.nums ? bytes.Length : response.nums;
                    Buffer.BlockCopy(bytes, 0, response.data, 0, len);
                }
            }
            else {
                strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
            }
            message += string.Format("{0}.BuildString {1}\n", (OpCode)order.opCode, strOp);
            return response;
        }
        /// <summary>
        /// A read returns calcPara.arry from offset 6, past its 6-byte header, and a write stores
        /// into the same place.
        /// </summary>
        static Order AskOrder_Calc__(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            var mda = order.opAddr & 0xFF0FFFFF;
            var addr = (UInt32)(mda - AddrCalc__);
            // AskOrder routes only the exact AddrCalc__ here, so addr is always 0 and the test
            // reduces to nums being at most CalcParaDspd.Size - 6.
            if ((UInt32)(addr + order.nums) > CalcParaDspd.Size - 6) {
                strOp = "Error:Over ";
            }
            switch (order.opCode) {
                case (byte)OpCode.Read:
                    if ((UInt32)(addr + order.nums) <= CalcParaDspd.Size - 6) {
                        response.nums = order.nums;
                        response.data = new byte[response.nums];
                        Buffer.BlockCopy(product.calcPara.arry, 6 + (int)addr, response.data, 0, (int)response.nums);
                    }
                    break;
                case (byte)OpCode.Writ:
                    if ((UInt32)(addr + order.nums) <= CalcParaDspd.Size - 6) {
                        response.nums = order.nums;
                        Buffer.BlockCopy(order.data, 0, product.calcPara.arry, 6 + (int)addr, (int)order.nums);
                        // After a write, ArryToDataNoCheck refreshes the decoded fields from the
                        // updated array.
                        product.calcPara.ArryToDataNoCheck();
                    }
                    break;
                default:
                    strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.CalcPara.0x{1:X4}.0x{2:X4} {3}\n", (OpCode)order.opCode, addr, order.nums, strOp);
            return response;
        }
        /// <summary>
        /// Status reads may start anywhere in the 28-byte block: the state struct is marshalled to
        /// bytes and the requested slice copied. Example: addr 4 with nums 8 returns bytes 4 to 11.
        /// </summary>
        static Order AskOrder_Status(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            var mda = order.opAddr & 0xFF0FFFFF;
            var addr = (UInt32)(mda - AddrStatus);
            UInt32 len = 28;
            if ((UInt32)(addr + order.nums) > len) {
                strOp = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums);
            }
            if (order.opCode == (Byte)OpCode.Read) {
                if ((UInt32)(addr + order.nums) <= len) {
                    response.nums = order.nums;
                    response.data = new byte[response.nums];
                    Buffer.BlockCopy(Converter.StructToBytes(product.state), (int)addr, response.data, 0, (int)response.nums);
                }
            }
            else {
                strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
            }
            message += string.Format("{0}.Status.0x{1:X4}.0x{2:X4} {3}\n", (OpCode)order.opCode, addr, order.nums, strOp);
            return response;
        }
        /// <summary>
        /// Mute requests must be one byte: reads return StatusMute, writes set it.
        /// </summary>
        static Order AskOrder_Mute__(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            if (order.nums != 1) { strOp = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums); }
            switch (order.opCode) {
                case (Byte)OpCode.Read:
                    if (order.nums == 1) {
                        response.nums = order.nums;
                        response.data = new byte[response.nums];
                        response.data[0] = product.StatusMute;
                    }
                    break;
                case (Byte)OpCode.Writ:
                    if (order.nums == 1) {
                        response.nums = order.nums;
                        product.StatusMute = order.data[0];
                    }
                    break;
                default:
                    strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.RemoteMute {1}\n", (OpCode)order.opCode, strOp);
            return response;
        }
        /// <summary>
        /// Answers storage requests with the same block and offset split as ResOrder_Para__. Reads
        /// may take up to 2048 bytes from any block, writes up to 256 bytes only into block 4
        /// (paraArry[4], not the working area), and RCRC returns a 2-byte CRC16_1021 of the range.
        /// </summary>
        static Order AskOrder_Para__(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            var mda = order.opAddr & 0xFF0FFFFF;
            var offset = (UInt32)(mda - AddrPara_);
            byte no = (byte)(offset / (UInt16)0x3000);
            offset %= 0x3000;
            if ((UInt32)(order.nums + offset) > DspdParaArea.Size) {
                strOp = "Error:Over ";
            }
            switch (order.opCode) {
                case (byte)OpCode.Read:
                    // Reads over 2048 or writes over 256 bytes are refused even when they fit the
                    // block.
                    if (order.nums > 2048) { strOp = "Error:num too large "; }
                    else if ((UInt32)(order.nums + offset) <= DspdParaArea.Size) {
                        response.nums = order.nums;
                        response.data = new byte[response.nums];
                        Buffer.BlockCopy(product.paraArry[no].arry, (int)offset, response.data, 0, (int)response.nums);
                    }
                    break;
                case (byte)OpCode.Writ:
                    if (order.nums > 256) { strOp = "Error:num too large "; }
                    else if ((UInt32)(order.nums + offset) <= DspdParaArea.Size) {
                        if (no != 4) { strOp = string.Format("Error:no={0} ", no); }
                        else {
                            response.nums = order.nums;
                            Buffer.BlockCopy(order.data, 0, product.paraArry[no].arry, (int)offset, (int)order.nums);
                        }
                    }
                    break;
                case (byte)OpCode.RCRC:
                    if ((UInt32)(order.nums + offset) <= DsppParaArea.Size) {
                        response.nums = order.nums;
                        response.data = new byte[2];
                        // The CRC is widened to UInt32 and only its first two bytes are copied,
                        // which on a little-endian host are the 16-bit CRC, low byte first.
                        Buffer.BlockCopy(BitConverter.GetBytes((UInt32)CRC.CRC16_1021(0, product.paraArry[no].arry, (int)offset, order.nums)), 0, response.data, 0, 2);
                    }
                    break;
                default:
                    strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.StorageArea[{1}].0x{2:X4}.0x{3:X4} {4}\n", (OpCode)order.opCode, no, offset, order.nums, strOp);
            return response;
        }
        /// <summary>
        /// Answers cache requests. Reads copy from paraArea.cache, RCRC returns a CRC16_1021 of the
        /// range, and writes store the bytes and then decode the module the write landed in,
        /// logging its new values; ranges past DspdStorageTable.para.length are refused.
        /// </summary>
        static Order AskOrder_Cache_(ref ProductDspd product, Order order, ref string message) {
            string strOp = "", strPort = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            var mda = (UInt32)(order.opAddr & 0xFF0FFFFF);
            var addr = (UInt32)(mda - AddrCache);
            // Module Addr values are positions in the whole parameter area, while the cache starts
            // at para.addres within it, so cachAddr converts the cache offset to that scale; the
            // reverse, startAddr - para.addres, locates a module's bytes in the cache.
            UInt32 cachAddr = (UInt32)(addr + DspdStorageTable.para.addres);
            if ((UInt32)(order.nums + addr) > DspdStorageTable.para.length) {
                strPort = "Error:Over ";
            }
            switch (order.opCode) {
                case (Byte)OpCode.Read:
                    if ((UInt32)(order.nums + addr) <= DspdStorageTable.para.length) {
                        response.nums = order.nums;
                        response.data = new byte[response.nums];
                        Buffer.BlockCopy(product.paraArea.cache, (int)addr, response.data, 0, (int)response.nums);
                    }
                    break;
                case (Byte)OpCode.Writ:
                    // Cache writes are capped at 256 bytes per request.
                    if (order.nums > 256) { strPort += "Error:num too large "; }
                    else if ((UInt32)(order.nums + addr) <= DspdStorageTable.para.length) {
                        response.nums = order.nums;
                        // The bytes are stored before the module search so that a partial write
                        // can be decoded from the whole module image now in the cache.
                        Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)addr, (int)order.nums);
                        ModePara modePara = product.paraArea.modePara;
                        UInt32 startAddr, endAddr;
                        #region 处理输入端
                        // Input parts are searched first, then output parts, then MixerAB and the
                        // NxM mixer; the first module whose range contains cachAddr handles the
                        // write and returns.
                        for (int j = 0; j < modePara.CountIntMid; j++) {
                            GainBass gain = modePara.IntPutPart[j].gain;
                            startAddr = (UInt32)gain.Addr; endAddr = startAddr + (UInt32)gain.Length;
                            if (cachAddr >= startAddr && cachAddr < endAddr) {
                                // Gain block layout as used here: a whole 11-byte write is decoded
                                // by ArryToData, while single-field writes update gain at +1
                                // (float, dB), delay at +5 (float, logged times 1000 as mS), mute
                                // at +9 and phase at +10; any other start or length is logged as
                                // an error.
                                if (cachAddr == startAddr && order.nums == 11) {
                                    byte[] sendArry = new byte[gain.Length];
                                    Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                    if (gain.ArryToData(sendArry)) { strOp += gain.ToString(); }
                                    else { strPort += gain.Error; }
                                }
                                else if (cachAddr == startAddr + 1 && order.nums == 4) {
                                    gain.gain = BitConverter.ToSingle(order.data, 0);
                                    strOp += string.Format(".gain={0:F2}dB", gain.gain);
                                }
                                else if (cachAddr == startAddr + 5 && order.nums == 4) {
                                    gain.delay = BitConverter.ToSingle(order.data, 0);
                                    strOp += string.Format(".delay={0:F2}mS", gain.delay * 1000);
                                }
                                else if (cachAddr == startAddr + 9 && order.nums == 1) {
                                    gain.mute = order.data[0];
                                    strOp += string.Format(".mute={0}", gain.mute);
                                }
                                else if (cachAddr == startAddr + 10 && order.nums == 1) {
                                    gain.phase = order.data[0];
                                    strOp += string.Format(".phase={0}", gain.phase);
                                }
                                else {
                                    strPort = "Error: " + string.Format(".0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", cachAddr, order.nums, startAddr, gain.Length);
                                }
                                response.nums = order.nums;
                                message += string.Format("{0}.Cache.inpart[{1}].gain{2} {3}\n", (OpCode)order.opCode, j, strOp, strPort);
                                return response;
                            }
                            for (int i = 0; i < modePara.IntPutPart[j].CountFt; i++) {
                                Filter filt = modePara.IntPutPart[j].FtArry[i];
                                startAddr = (UInt32)filt.Addr; endAddr = startAddr + 20;
                                if (cachAddr >= startAddr && cachAddr < endAddr) {
                                    // Filter writes must end at the filter's last byte and be 20
                                    // or 19 bytes long, so they start at its first or second byte.
                                    // Example: a filter at 0x120 accepts (0x120, 20) and (0x121,
                                    // 19) but refuses (0x120, 19), which ends at 0x133.
                                    if ((cachAddr + order.nums) != endAddr || (order.nums != 20 && order.nums != 19)) {
                                        strPort = "Error: " + string.Format(".0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", cachAddr, order.nums, startAddr, (UInt16)20);
                                    }
                                    else {
                                        Byte[] sendArry = new byte[20];
                                        Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                        if (filt.ArryToData(sendArry)) { strOp = filt.ToString(); }
                                        else { strPort = filt.Error; }
                                        response.nums = order.nums;
                                    }
                                    message += string.Format("{0}.Cache.inpart[{1}].PEQ[{2}] {3} {4}\n", (OpCode)order.opCode, j, i, strOp, strPort);
                                    return response;
                                }
                            }
                        }
                        #endregion
                        #region 处理输出端
                        for (int j = 0; j < modePara.CountOutPut; j++) {
                            GainBass gain = modePara.OutPutPart[j].gain;
                            startAddr = (UInt32)gain.Addr; endAddr = startAddr + (UInt32)gain.Length;
                            if (cachAddr >= startAddr && cachAddr < endAddr) {
                                // Output gain blocks use the same field layout as input gains.
                                if (cachAddr == startAddr && order.nums == 11) {
                                    byte[] sendArry = new byte[gain.Length];
                                    Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                    if (gain.ArryToData(sendArry)) { strOp = gain.ToString(); }
                                    else { strPort = gain.Error; }
                                }
                                else if (cachAddr == startAddr + 1 && order.nums == 4) {
                                    gain.gain = BitConverter.ToSingle(order.data, 0);
                                    strOp += string.Format(".gain={0:F2}dB", gain.gain);
                                }
                                else if (cachAddr == startAddr + 5 && order.nums == 4) {
                                    gain.delay = BitConverter.ToSingle(order.data, 0);
                                    strOp += string.Format(".delay={0:F2}mS", gain.delay * 1000);
                                }
                                else if (cachAddr == startAddr + 9 && order.nums == 1) {
                                    gain.mute = order.data[0];
                                    strOp += string.Format(".mute={0}", gain.mute);
                                }
                                else if (cachAddr == startAddr + 10 && order.nums == 1) {
                                    gain.phase = order.data[0];
                                    strOp += string.Format(".phase={0}", gain.phase);
                                }
                                else {
                                    strPort = "Error: " + string.Format(".0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", cachAddr, order.nums, startAddr, (UInt16)20);
                                }
                                response.nums = order.nums;
                                message += string.Format("{0}.Cache.outpart[{1}].gain{2} {3}\n", (OpCode)order.opCode, j, strOp, strPort);
                                return response;
                            }
                            // Output PEQ filters follow the same 20-byte, end-aligned rule as
                            // input filters.
                            for (int i = 0; i < modePara.OutPutPart[j].CountFt; i++) {
                                Filter filt = modePara.OutPutPart[j].FtArry[i];
                                startAddr = (UInt32)filt.Addr; endAddr = startAddr + 20;
                                if (cachAddr >= startAddr && cachAddr < endAddr) {
                                    if ((cachAddr + order.nums) != endAddr || (order.nums != 20 && order.nums != 19)) {
                                        strPort = "Error: " + string.Format(".0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", cachAddr, order.nums, startAddr, (UInt16)20);
                                    }
                                    else {
                                        Byte[] sendArry = new byte[20];
                                        Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                        if (filt.ArryToData(sendArry)) { strOp = filt.ToString(); }
                                        else { strPort = filt.Error; }
                                        response.nums = order.nums;
                                    }
                                    message += string.Format("{0}.Cache.outpart[{1}].PEQ[{2}] {3} {4}\n", (OpCode)order.opCode, j, i, strOp, strPort);
                                    return response;
                                }
                            }
                            // Each output part has two high/low-cut filters whose size is
                            // hlc.Length; the same end-aligned rule allows Length or Length - 1
                            // bytes.
                            for (int i = 0; i < 2; i++) {
                                FilterHLCBass hlc = modePara.OutPutPart[j].FtArryHL[i];
                                startAddr = (UInt32)hlc.Addr; endAddr = startAddr + (UInt32)hlc.Length;
                                if (cachAddr >= startAddr && cachAddr < endAddr) {
                                    if ((cachAddr + order.nums) != endAddr || (order.nums != hlc.Length && order.nums != hlc.Length - 1)) {
                                        strPort = "Error: " + string.Format(".0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", cachAddr, order.nums, startAddr, hlc.Length);
                                    }
                                    else {
                                        Byte[] sendArry = new byte[hlc.Length];
                                        Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                        if (hlc.ArryToData(sendArry)) { strOp = hlc.ToString(); }
                                        else { strPort = hlc.Error; }
                                        response.nums = order.nums;
                                    }
                                    message += string.Format("{0}.Cache.outpart[{1}].HLC[{2}] {3} {4}\n", (OpCode)order.opCode, j, i, strOp, strPort);
                                    return response;
                                }
                            }
                            // Limiter, limiter-filter, peak and damp modules exist only on some
                            // outputs, hence the null checks; they span 18, 20, 14 and 6 bytes and
                            // are matched by the same end-aligned rule.
                            if (modePara.OutPutPart[j].rmsl != null) {
                                LimiterRms rmsl = modePara.OutPutPart[j].rmsl;
                                startAddr = (UInt32)rmsl.Addr; endAddr = startAddr + 18;
                                if (cachAddr >= startAddr && cachAddr < endAddr) {
                                    if ((cachAddr + order.nums) != endAddr || (order.nums != 18 && order.nums != 17)) {
                                        strPort = "Error: " + string.Format(".0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", cachAddr, order.nums, startAddr, (UInt16)18);
                                    }
                                    else {
                                        Byte[] sendArry = new byte[18];
                                        Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                        if (rmsl.ArryToData(sendArry)) { strOp = rmsl.ToString(); }
                                        else { strPort = rmsl.Error; }
                                        response.nums = order.nums;
                                    }
                                    message += string.Format("{0}.Cache.outpart[{1}].RMSL {2} {3}\n", (OpCode)order.opCode, j, strOp, strPort);
                                    return response;
                                }
                            }
                            if (modePara.OutPutPart[j].FtArryRmsl != null) {
                                for (int i = 0; i < 2; i++) {
                                    Filter filt = modePara.OutPutPart[j].FtArryRmsl[i];
                                    startAddr = (UInt32)filt.Addr; endAddr = startAddr + 20;
                                    if (cachAddr >= startAddr && cachAddr < endAddr) {
                                        if ((cachAddr + order.nums) != endAddr || (order.nums != 20 && order.nums != 19)) {
                                            strPort = "Error: " + string.Format(".0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", cachAddr, order.nums, startAddr, (UInt16)20);
                                        }
                                        else {
                                            Byte[] sendArry = new byte[20];
                                            Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                            if (filt.ArryToData(sendArry)) { strOp = filt.ToString(); }
                                            else { strPort = filt.Error; }
                                            response.nums = order.nums;
                                        }
                                        message += string.Format("{0}.Cache.outpart[{1}].FilterRms[{2}] {3} {4}\n", (OpCode)order.opCode, j, i, strOp, strPort);
                                        return response;
                                    }
                                }
                            }
                            if (modePara.OutPutPart[j].peak != null) {
                                LimiterPeak peak = modePara.OutPutPart[j].peak;
                                startAddr = (UInt32)peak.Addr; endAddr = startAddr + 14;
                                if (cachAddr >= startAddr && cachAddr < endAddr) {
                                    if ((cachAddr + order.nums) != endAddr || (order.nums != 14 && order.nums != 13)) {
                                        strPort = "Error: " + string.Format(".0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", cachAddr, order.nums, startAddr, (UInt16)14);
                                    }
                                    else {
                                        Byte[] sendArry = new byte[14];
                                        Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                        if (peak.ArryToData(sendArry)) { strOp = peak.ToString(); }
                                        else { strPort = peak.Error; }
                                        response.nums = order.nums;
                                    }
                                    message += string.Format("{0}.Cache.outpart[{1}].Peak {2} {3}\n", (OpCode)order.opCode, j, strOp, strPort);
                                    return response;
                                }
                            }
                            if (modePara.OutPutPart[j].damp != null) {
                                Damp damp = modePara.OutPutPart[j].damp;
                                startAddr = (UInt32)damp.Addr; endAddr = startAddr + 6;
                                if (cachAddr >= startAddr && cachAddr < endAddr) {
                                    if ((cachAddr + order.nums) != endAddr || (order.nums != 6 && order.nums != 5)) {
                                        strPort = "Error: " + string.Format(".0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", cachAddr, order.nums, startAddr, (UInt16)6);
                                    }
                                    Byte[] sendArry = new byte[6];
                                    Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                    if (damp.ArryToData(sendArry)) { strOp = damp.ToString(); }
                                    else { strPort = damp.Error; }
                                    response.nums = order.nums;
                                    message += string.Format("{0}.Cache.outpart[{1}].Damp {2} {3}\n", (OpCode)order.opCode, j, strOp, strPort);
                                    return response;
                                }
                            }
                        }
                        #endregion
                        #region 反相开关
                        // MixerAB is a single byte, decoded straight from order.data.
                        if (modePara.mixerAB != null) {
                            MixerAB mixerAB = modePara.mixerAB;
                            startAddr = (UInt32)mixerAB.Addr; endAddr = startAddr + 1;
                            if (cachAddr >= startAddr && cachAddr < endAddr) {
                                if ((cachAddr + order.nums) != endAddr || (order.nums != 1)) {
                                    strPort = "Error: " + string.Format(".0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", cachAddr, order.nums, startAddr, (UInt16)1);
                                }
                                if (mixerAB.ArryToData(order.data)) { strOp = mixerAB.ToString(); }
                                else { strPort = mixerAB.Error; }
                                response.nums = order.nums;
                                message += string.Format("{0}.Cache.MixerAB {1} {2}\n", (OpCode)order.opCode, strOp, strPort);
                                return response;
                            }
                        }
                        #endregion
                        #region NxM反相开关
                        if (modePara.mixerNM != null) {
                            // NxM entries start one byte after mixerNM.Addr and are 6 bytes each;
                            // a write must hit an entry start with exactly 6 bytes. Example: Addr
                            // 0x300 gives startAddr 0x301, and a write at 0x30D is 12 bytes in, so
                            // entry 2.
                            startAddr = (UInt32)modePara.mixerNM.Addr + 1;
                            endAddr = startAddr + (UInt32)modePara.mixerNM.Length;
                            if (cachAddr >= startAddr && cachAddr < endAddr) {
                                message += " MixerNxM";
                                uint num = cachAddr - startAddr;
                                if ((cachAddr + order.nums) > endAddr || (num % 6) != 0 || order.nums != 6) {
                                    strPort = "Error: " + string.Format(".0x{0:X4}.0x{1:X4} (.0x{2:X4}.0x{3:X4})", cachAddr, order.nums, startAddr, (UInt16)6);
                                }
                                else {
                                    num /= 6;
                                    MixerIn mixer = modePara.mixerNM.mixer[num];
                                    if (mixer.ArrayToData(order.data)) {
                                        strOp = mixer.ToString();
                                    }
                                    else {
                                        strPort = mixer.Error;
                                    }
                                    response.nums = order.nums;
                                }
                                message += string.Format("{0}.Cache.Mixer[{1}] {2} {3}\n", (OpCode)order.opCode, num, strOp, strPort);
                                return response;
                            }
                        }
                        #endregion
                    }
                    break;
                // RCRC returns the CRC16_1021 of the cache range, again taking two bytes of the
                // widened value.
                case (byte)OpCode.RCRC:
                    if ((UInt32)(order.nums + addr) <= DspdStorageTable.para.length) {
                        response.nums = order.nums;
                        response.data = new byte[2];
                        Buffer.BlockCopy(BitConverter.GetBytes((UInt32)CRC.CRC16_1021(0, product.paraArea.cache, (int)addr, order.nums)), 0, response.data, 0, 2);
                    }
                    break;
                default:
                    strPort += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.Cache.0x{1:X4}.0x{2:X4} {3}\n", (OpCode)order.opCode, addr, order.nums, strPort);
            return response;
        }

        /// <summary>
        /// MCU requests are only logged; the response carries no data and no count.
        /// </summary>
        static Order AskOrder_Avr___(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            var mda = order.opAddr & 0xFF0FFFFF;
            var addr = (UInt32)(mda - AddrAvr__);
            message += string.Format("{0}.Mcu.0x{1:X4}.0x{2:X4} {3}\n", (OpCode)order.opCode, addr, order.nums, strOp);
            return response;
        }
        static Order AskOrder_32F___(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            var mda = order.opAddr & 0xFF0FFFFF;
            var addr = (UInt32)(mda - Addr32F__);
            message += string.Format("{0}.Mcu.0x{1:X4}.0x{2:X4} {3}\n", (OpCode)order.opCode, addr, order.nums, strOp);
            return response;
        }
        /// <summary>
        /// Answers a save command: data[0] is the preset (0 to 3) and data[1] selects swap (0) or
        /// copy (1) against paraArry[ProductDspd.ParaMaxSize]; other values are logged as errors.
        /// </summary>
        static Order AskOrder_Save__(ref ProductDspd product, Order order, ref string message) {
            string strOp = "", strPort = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            if (order.nums != 2) { strPort = "Error:" + string.Format("num=0x{0:X4} ", order.nums); }
            if (order.opCode == (byte)OpCode.Writ) {
                if (order.nums == 2) {
                    int no = order.data[0];
                    if (no >= 4) { strPort += "Error: " + string.Format("preset={0} ", order.data[0]); }
                    else {
                        if (order.data[1] == 0) {
                            response.nums = order.nums;
                            strOp = string.Format("SWAP {0}<=>{1}", 4, no);
                            // The swap goes through a temporary copy so neither block is lost;
                            // both directions move the full DspdParaArea.Size bytes.
                            byte[] temp = new byte[DspdParaArea.Size];
                            Array.Copy(product.paraArry[no].arry, temp, DspdParaArea.Size);
                            Array.Copy(product.paraArry[ProductDspd.ParaMaxSize].arry, product.paraArry[no].arry, DspdParaArea.Size);
                            Array.Copy(temp, product.paraArry[ProductDspd.ParaMaxSize].arry, DspdParaArea.Size);
                        }
                        else if (order.data[1] == 1) {
                            response.nums = order.nums;
                            strOp = string.Format("COPY {0} =>{1}", 4, no);
                            byte[] src = product.paraArry[ProductDspd.ParaMaxSize].arry;
                            byte[] des = product.paraArry[no].arry;
                            Array.Copy(src, des, DspdParaArea.Size);
                        }
                        else {
                            strPort += "Error:" + string.Format("({0}{1}) ", no, order.data[1]);
                        }
                    }
                }
            }
            else {
                strPort += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
            }
            message += string.Format("{0}.PresetBlock {1} {2}\n", (OpCode)order.opCode, strOp, strPort);
            return response;
        }
        static Order AskOrder_Reset_(ref ProductDspd product, Order order, ref string message) {
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            message += string.Format("{0}.Reset\n", (OpCode)order.opCode);
            return response;
        }
        /// <summary>
        /// Answers a call command: preset data[0], which must be below 4, is loaded into the
        /// working area and its para section into the cache.
        /// </summary>
        static Order AskOrder_Call__(ref ProductDspd product, Order order, ref string message) {
            string strOp = "", strPort = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            if (order.nums != 2) { strPort = "Error:" + string.Format("num=0x{0:X4} ", order.nums); }
            if (order.opCode == (byte)OpCode.Writ) {
                if (order.nums == 2) {
                    if (order.data[0] >= 4) { strPort += "Error: " + string.Format("preset={0} ", order.data[0]); }
                    else {
                        var no = order.data[0];
                        // Order matters: the working area is filled from the stored block first,
                        // the cache is refreshed from that area's para section, and only then
                        // ArryToData decodes it. A null result means success, which sets
                        // state.preset and echoes the count; a returned string is logged and the
                        // count set to 0.
                        Buffer.BlockCopy(product.paraArry[no].arry, 0, product.paraArea.arry, 0, DspdParaArea.Size);
                        Buffer.BlockCopy(product.paraArea.arry, DspdStorageTable.para.addres, product.paraArea.cache, 0, DspdStorageTable.para.length);
                        var ss = product.paraArea.ArryToData();
                        if (ss == null) { response.nums = order.nums; product.state.preset = no; strOp = string.Format("[{0}]", order.data[0]); }
                        else { response.nums = 0; strPort += ss; }
                    }
                }
            }
            else {
                strPort += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
            }
            message += string.Format("{0}.Call Preset {1} {2}\n", (OpCode)order.opCode, strOp, strPort);
            return response;
        }
        /// <summary>
        /// Any write is acknowledged with its count and data[0] logged in hex; a count other than 1
        /// is still noted as an error.
        /// </summary>
        static Order AskOrder_Idify_(ref ProductDspd product, Order order, ref string message) {
            string strOp = "", strPort = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            if (order.nums != 1) { strPort = "Error:" + string.Format("num=0x{0:X4} ", order.nums); }
            if (order.opCode == (byte)OpCode.Writ) {
                response.nums = order.nums;
                strOp += string.Format("{0:X2}", order.data[0]);
            }
            else {
                strPort += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
            }
            message += string.Format("{0}.Idify {1} {2}\n", (OpCode)order.opCode, strOp, strPort);
            return response;
        }
        /// <summary>
        /// Power-switch requests must be one byte: reads return StatusPower, writes set it.
        /// </summary>
        static Order AskOrder_SDPSW_(ref ProductDspd product, Order order, ref string message) {
            string strOp = "", strPort = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            if (order.nums != 1) { strPort = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums); }

            switch (order.opCode) {
                case (Byte)OpCode.Read:
                    if (order.nums == 1) {
                        response.nums = order.nums;
                        response.data = new byte[1];
                        response.data[0] = product.StatusPower;
                    }
                    break;
                case (Byte)OpCode.Writ:
                    if (order.nums == 1) {
                        response.nums = order.nums;
                        product.StatusPower = order.data[0];
                        strOp = string.Format("{0}", product.StatusPower);
                    }
                    break;
                default:
                    strPort += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.SDPWS \n", (OpCode)order.opCode, strOp, strPort);
            return response;
        }
        /// <summary>
        /// Logs requests to AddrInter and returns a response with no data or count.
        /// </summary>
        static Order AskOrder_Inter_(ref ProductDspd product, Order order, ref string message) {
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            message += string.Format("{0}.AddrInterface \n", (OpCode)order.opCode);
            return response;
        }
        /// <summary>
        /// Decodes a SafeLoad write for the log. The data is split into 6-byte records, and the
        /// first record's index is compared with the known function indices of every input part and
        /// then every output part; the first match formats its values and answers with the full
        /// count.
        /// </summary>
        static Order AskOrder_SafeL_(ref ProductDspd product, Order order, ref string message) {
            string strPort = "", strOp = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            if (order.opCode != (byte)OpCode.Writ) {/*操作码错误*/
                strPort += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
            }
            else {//查询功能
                if ((order.nums % 6) != 0) {
                    strPort = " " + "Error:" + string.Format("(num % 6) != 0, num=0x{0:X4}", order.nums);
                }
                else if (order.data != null && order.data.Length > 0) {
                    ushort[] angAddr = new ushort[order.nums / 6];
                    UInt32[] angData = new UInt32[order.nums / 6];
                    int floatNum;
                    ushort func31, func21;
                    for (int j = 0; j < order.nums / 6; j++) {
                        // Each record is a 16-bit index at j * 6 and a 32-bit value at j * 6 + 2.
                        angAddr[j] = BitConverter.ToUInt16(order.data, (j * 6) + 0);
                        angData[j] = BitConverter.ToUInt32(order.data, (j * 6) + 2);
                        // Values are 28-bit signed numbers: when bit 27 is set the top four bits
                        // are filled in, so 0x0F800000 becomes 0xFF800000, which is -8388608 as an
                        // int.
                        if ((angData[j] & 1 << 27) != 0) {
                            angData[j] |= 0xF0000000u;
                        }
                    }
                    func31 = angAddr[0];
                    ModePara modePara = product.paraArea.modePara;
                    for (int j = 0; j < modePara.CountIntMid; j++) {
                        var un = FuncName.IntputGain;
                        func31 = (ushort)product.paraArea.funcList.FindAddr(un, j + 1);
                        if (angAddr[0] == func31) {
                            int data = (int)angData[0];
                            // Gain in dB is 20 * log10(|value| / 2^23), and a negative value is
                            // shown as phase 180. Example: 0x400000 (2^22) gives 20 * log10(0.5) =
                            // -6.02060 dB at phase 0.
                            double gdb = 20d * Math.Log10(Math.Abs(data) / Math.Pow(2, 23));
                            strOp = string.Format(".gain={0:F5}dB .phase={1}°", gdb, data >= 0 ? "0" : "180");
                            message += string.Format("{0}.SafeLoad.inpart[{1}]{2} {3}\n", (OpCode)order.opCode, j, strOp, strPort);
                            response.nums = order.nums;
                            return response;
                        }
                        un = FuncName.IntputDelay;
                        func31 = (ushort)product.paraArea.funcList.FindAddr(un, j + 1);
                        if (angAddr[0] == func31) {
                            // Delay is logged as (value - 1) / 48 in mS; a value of 97 gives 2.00.
                            double gmS = (angData[0] - 1) / 48d;
                            message += string.Format("{0}.SafeLoad.inpart[{1}].delay={2:F2}mS {3}\n", (OpCode)order.opCode, j, gmS, strPort);
                            response.nums = order.nums;
                            return response;
                        }
                        un = FuncName.IntputPEQ;
                        func31 = (ushort)product.paraArea.funcList.FindAddr(un, j + 1);
                        // The PEQ case uses the distance from the PEQ base: it must be a multiple
                        // of 5 below 5 * CountFt, with exactly 5 records. Example: base 100 and
                        // index 110 give distance 10, filter 2; index 90 wraps in the ushort
                        // subtraction to 65526, filter 13105, refused unless CountFt is larger.
                        func31 = (ushort)(angAddr[0] - func31);
                        floatNum = func31 / 5;
                        if ((func31 % 5) == 0 && floatNum < modePara.IntPutPart[j].CountFt && angAddr.Length == 5) {
                            for (int i = 0; i < 5; i++) {
                                double data = (int)angData[i] / Math.Pow(2, 23);
                                strOp += string.Format("{0:F10} ", data);
                            }
                            message += string.Format("{0}.SafeLoad.inpart[{1}].PEQ[{2}] {3} {4}\n", (OpCode)order.opCode, j, floatNum, strOp, strPort);
                            response.nums = order.nums;
                            return response;
                        }
                    }
                    for (int j = 0; j < modePara.CountOutPut; j++) {
                        var un = FuncName.OutputGain;
                        func31 = (ushort)product.paraArea.funcList.FindAddr(un, j + 1);
                        if (angAddr[0] == func31) {
                            int data = (int)angData[0];
                            double gdb = 20d * Math.Log10(Math.Abs(data) / Math.Pow(2, 23));
                            strOp = string.Format(".gain={0:F5}dB .phase={1}°", gdb, data >= 0 ? "0" : "180");
                            message += string.Format("{0}.SafeLoad.outpart[{1}]{2} {3}\n", (OpCode)order.opCode, j, strOp, strPort);
                            response.nums = order.nums;
                            return response;
                        }
                        un = FuncName.OutputDelay;
                        func31 = (ushort)product.paraArea.funcList.FindAddr(un, j + 1);
                        if (angAddr[0] == func31) {
                            double gmS = (angData[0] - 1) / 48d;
                            message += string.Format("{0}.SafeLoad.outpart[{1}].delay={2:F2}mS {3}\n", (OpCode)order.opCode, j, gmS, strPort);
                            response.nums = order.nums;
                            return response;
                        }
                        un = FuncName.OutputPEQ;
                        func31 = (ushort)product.paraArea.funcList.FindAddr(un, j + 1);
                        func31 = (ushort)(angAddr[0] - func31);
                        floatNum = func31 / 5;
                        if ((func31 % 5) == 0 && floatNum < modePara.OutPutPart[j].CountFt && angAddr.Length == 5) {
                            for (int i = 0; i < 5; i++) {
                                double gmS = (int)angData[i] / Math.Pow(2, 23);
                                strOp += string.Format("{0:F10} ", gmS);
                            }
                            message += string.Format("{0}.SafeLoad.outpart[{1}].PEQ[{2}] {3} {4}\n", (OpCode)order.opCode, j, floatNum, strOp, strPort);
                            response.nums = order.nums;
                            return response;
                        }
                        func31 = (ushort)product.paraArea.funcList.FindAddr(FuncName.FRmsLimiterPowerR, j + 1);
                        func21 = (ushort)product.paraArea.funcList.FindAddr(FuncName.RmsLimiterPowerR, j + 1);
                        // Either limiter's PowerR index starts a limiter update when exactly 5
                        // records are present: record 1 is scaled by 2^23 and doubled for output
                        // part 2, then multiplied by two constants and squared for the two power
                        // figures, while records 2 to 4 are printed raw.
                        if (angAddr[0] == func31 || angAddr[0] == func21) {
                            if (angAddr.Length == 5) {
                                double db = angData[1] / (Math.Pow(2, 23));
                                if (j == 2)
                                {
                                    db *= 2.0d;
                                }

                                // Example: record 1 = 2^22 on part 0 gives 0.5, so (0.5 *
                                // 7.189429)^2 + 0.5 = 13.42 truncates to 13 and (0.5 * 10.35911)^2
                                // + 0.5 = 27.33 truncates to 27.
                                int dspdw = (int)(Math.Pow(db * 7.189429, 2) + 0.5);
                                int dsplw = (int)(Math.Pow(db * 10.35911, 2) + 0.5);
                                strOp += string.Format("Power(D/L)={0}/{1} attack={2} hold={3} release={4}", dspdw, dsplw, angData[2], angData[3], angData[4]);
                                message += string.Format("{0}.SafeLoad.outpart[{1}].Rmsl {2} {3}\n", (OpCode)order.opCode, j, strOp, strPort);
                                response.nums = order.nums;
                                return response;
                            }
                        }
                        bool flag = false;
                        string name = "";
                        func31 = (ushort)product.paraArea.funcList.FindAddr(FuncName.FRmsLimiterAPEQ, j + 1);
                        func21 = (ushort)product.paraArea.funcList.FindAddr(FuncName.FRmsLimiterBPEQ, j + 1);
                        // Each limiter filter bank holds two 5-index filters, so the first record
                        // may sit at the A or B base or 5 past it; five values are then printed
                        // scaled by 2^23.
                        if (angAddr[0] == func31) { name = "A[0]"; flag = true; }
                        if (angAddr[0] == func31 + 5) { name = "A[1]"; flag = true; }
                        if (angAddr[0] == func21) { name = "B[0]"; flag = true; }
                        if (angAddr[0] == func21 + 5) { name = "B[1]"; flag = true; }
                        if (flag) {
                            for (int m = 0; m < 5; m++) {
                                double data = (int)angData[m] / Math.Pow(2, 23);
                                strOp += string.Format("{0:F10} ", data);
                            }
                            message += string.Format("{0}.SafeLoad.outpart[{1}].RmslPEQ{2} {3} {4}\n", (OpCode)order.opCode, j, name, strOp, strPort);
                            response.nums = order.nums;
                            return response;
                        }
                        func31 = (ushort)product.paraArea.funcList.FindAddr(FuncName.PeakLimiterPowerR, j + 1);
                        // A peak-limiter update has exactly 4 records starting at
                        // PeakLimiterPowerR. Example: record 1 = 2^22 on part 0 gives 0.5, then
                        // 0.5 * 29.0438475 + 0.5 truncates to 15 and 0.5 * 41 + 0.5 = 21.
                        if (angAddr[0] == func31 && angAddr.Length == 4) {
                            double m = angData[1] / (Math.Pow(2, 23));
                            if (j == 2)
                            {
                                m *= 2.0d;
                            }
                            int dspdV = (int)(m * 29.0438475 + 0.5);
                            int dsplV = (int)(m * 41 + 0.5);
                            strOp += string.Format("Volt(D/L)={0}/{1} hold={2} release={3}", dspdV, dsplV, angData[2], angData[3]);
                            message += string.Format("{0}.SafeLoad.outpart[{1}].Peak {2} {3}\n", (OpCode)order.opCode, j, strOp, strPort);
                            response.nums = order.nums;
                            return response;
                        }
                        func31 = (ushort)product.paraArea.funcList.FindAddr(FuncName.Damp, j + 1);
                        if (angAddr[0] == func31 && angAddr.Length == 1) {
                            // Damp is one record: the value over 2^23 is divided by -1.2,
                            // multiplied by 10 and truncated, then shown with one decimal.
                            // Example: -8388608 gives -1 / -1.2 * 10 = 8.33, truncated to 8, shown
                            // as 0.8R.
                            int dump = (int)((int)angData[0] / (Math.Pow(2, 23)) / -1.2 * 10);
                            double x = (dump / 10.0);
                            message += string.Format("{0}.SafeLoad.outpart[{1}].Damp {2:F1}R {3}\n", (OpCode)order.opCode, j, x, strPort);
                            response.nums = order.nums;
                            return response;
                        }
                    }

                    // A SafeLoad write whose first index matches nothing is still answered with
                    // the full count and logged as Unknown.
                    response.nums = order.nums;
                }
            }
            message += string.Format("{0}.SafeLoad Unknown {1}\n", (OpCode)order.opCode, strPort);
            return response;
        }
        /// <summary>
        /// The external delay write must be 4 bytes: two UInt16 values, each shown divided by 48 as
        /// mS; other opcodes are logged as errors.
        /// </summary>
        static Order AskOrder_Delay_(ref ProductDspd product, Order order, ref string message) {
            string strOp = "", strPort = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            if (order.nums != 4) { strPort = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums); }

            if (order.opCode == (byte)OpCode.Writ) {
                if (order.nums == 4) {
                    double num = BitConverter.ToUInt16(order.data, 0) / 48.0d;
                    strOp += " " + num.ToString("F2") + "mS";
                    num = BitConverter.ToUInt16(order.data, 2) / 48.0d;
                    strOp += " " + num.ToString("F2") + "mS";
                    response.nums = order.nums;
                }
            }
            else {
                strPort += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
            }
            message += string.Format("{0}.InDelay(Outside) {1} {2}\n", (OpCode)order.opCode, strOp, strPort);
            return response;
        }
        /// <summary>
        /// Alias requests address alisArea.arry relative to AddrAlias. Reads copy the range; writes
        /// acknowledge any range that fits but store only alias1 (decoded as ASCII) or keyDir, and
        /// only when offset and length match their table entries exactly.
        /// </summary>
        static Order AskOrder_Alias_(ref ProductDspd product, Order order, ref string message) {
            string strOp = "", strPort = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            var mda = order.opAddr & 0xFF0FFFFF;
            UInt32 addr = (UInt32)(mda - AddrAlias);
            if ((uint)(addr + order.nums) > AlisAreaDspd.Size) {
                strPort = "Error:Over ";
            }
            switch (order.opCode) {
                case (byte)OpCode.Read:
                    if ((UInt32)(addr + order.nums) <= AlisAreaDspd.Size) {
                        response.nums = order.nums;
                        response.data = new byte[response.nums];
                        Buffer.BlockCopy(product.alisArea.arry, (int)addr, response.data, 0, (int)response.nums);
                    }
                    break;
                case (byte)OpCode.Writ:
                    if ((uint)(addr + order.nums) <= AlisAreaDspd.Size) {
                        response.nums = order.nums;
                        if (addr == AlisAreaDspdTable.alias1.addres && order.nums == AlisAreaDspdTable.alias1.length) {
                            product.alisArea.Alias1 = System.Text.Encoding.ASCII.GetString(order.data).Replace("\0", "");
                        }
                        if (addr == AlisAreaDspdTable.keydir.addres && order.nums == AlisAreaDspdTable.keydir.length) {
                            product.alisArea.keyDir = order.data[0];
                        }
                    }
                    break;
                default:
                    strPort += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.Device.0x{1:X4}.0x{2:X4} {3} {4}\n", (OpCode)order.opCode, addr, order.nums, strOp, strPort);
            return response;
        }

        /// <summary>
        /// Fallback: logs the masked address and count as not handled and returns a response that
        /// only echoes opcode and address.
        /// </summary>
        static Order AskOrder_Other_(ref ProductDspd product, Order order, ref string message) {
            string strOp = "", strPort = "";
            Order response = new Order();
            response.opCode = order.opCode; response.opAddr = order.opAddr;
            var mda = order.opAddr & 0xFF0FFFFF;
            strOp = string.Format("{0}.0x{1:X5}.0x{2:X4} 未处理\n", (OpCode)order.opCode, mda, order.nums);
            message += string.Format("{0} {1}\n", strOp, strPort);
            return response;
        }

        /// <summary>
        /// Routes a request to its answering handler. Unlike ResOrder, any address inside the
        /// 28-byte status block, not only its start, goes to AskOrder_Status, SafeLoad, interface
        /// and delay addresses get their own handlers, and unmatched addresses go to
        /// AskOrder_Other_.
        /// </summary>
        public static Order AskOrder(ref ProductDspd product, Order order, ref string message) {
            UInt32 addr = order.opAddr;
            UInt32 addrBase = (UInt32)(order.opAddr & 0xFF0FFFFF);
            if (addrBase == AddrIdent1) { return AskOrder_Ident1(ref product, order, ref message); }
            if (addrBase == AddrSerial) { return AskOrder_Serial(ref product, order, ref message); }
            if (addrBase == AddrIdent2) { return AskOrder_Ident2(ref product, order, ref message); }
            if (addrBase == AddrBuild_) { return AskOrder_Build_(ref product, order, ref message); }
            if (addrBase == AddrCalc__) { return AskOrder_Calc__(ref product, order, ref message); }
            if (addrBase >= AddrStatus && addrBase < AddrStatus + 28) { return AskOrder_Status(ref product, order, ref message); }
            if (addrBase == AddrMute__) { return AskOrder_Mute__(ref product, order, ref message); }
            if (addrBase >= AddrPara_ && addrBase < AddrCache) { return AskOrder_Para__(ref product, order, ref message); }//
            if (addrBase >= AddrCache && addrBase < AddrCache + 0x600) { return AskOrder_Cache_(ref product, order, ref message); }//
            if (addrBase >= AddrAvr__ && addrBase < 84082688) { return AskOrder_Avr___(ref product, order, ref message); }
            if (addrBase >= Addr32F__ && addrBase < 84541440) { return AskOrder_32F___(ref product, order, ref message); }
            if (addrBase == AddrSave_) { return AskOrder_Save__(ref product, order, ref message); }
            if (addrBase == AddrReset) { return AskOrder_Reset_(ref product, order, ref message); }
            if (addrBase == AddrCall_) { return AskOrder_Call__(ref product, order, ref message); }
            if (addrBase == AddrIdify) { return AskOrder_Idify_(ref product, order, ref message); }
            if (addrBase == AddrSDPSW) { return AskOrder_SDPSW_(ref product, order, ref message); }
            if (addrBase == AddrInter) { return AskOrder_Inter_(ref product, order, ref message); }
            if (addrBase == AddrSafeL) { return AskOrder_SafeL_(ref product, order, ref message); }
            if (addrBase == AddrDelay) { return AskOrder_Delay_(ref product, order, ref message); }
            if (addrBase >= AddrAlias && addrBase < AddrAlias + AlisAreaDspd.Size) { return AskOrder_Alias_(ref product, order, ref message); }
            return AskOrder_Other_(ref product, order, ref message);
        }
        #endregion
        #region 监视

        /// <summary>
        /// Describes Ident1 traffic by checking its count (50) and opcode. The Mointor handlers
        /// append text without the newline the AskOrder handlers add, and apart from the cache
        /// handler they leave product unchanged.
        /// </summary>
        static void MointorOrder_Ident1(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            if (order.nums != 50) { strOp = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums); }

            switch (order.opCode) {
                case (Byte)OpCode.Read:
                    break;
                case (Byte)OpCode.Writ:
                    break;
                default:
                    strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.Ident1 {1}", (OpCode)order.opCode, strOp);
        }
        static void MointorOrder_Serial(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            if (order.nums != 16) { strOp = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums); }

            switch (order.opCode) {
                case (Byte)OpCode.Read:
                    break;
                case (Byte)OpCode.Writ:
                    break;
                default:
                    strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.SN {1}", (OpCode)order.opCode, strOp);
        }
        static void MointorOrder_Ident2(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            if (order.nums != 50) { strOp = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums); }

            switch (order.opCode) {
                case (Byte)OpCode.Read:
                    break;
                case (Byte)OpCode.Writ:
                    break;
                default:
                    strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.Ident2 {1}", (OpCode)order.opCode, strOp);
        }
        /// <summary>
        /// Build traffic must be a 128-byte read; any other count or opcode is flagged in the text.
        /// </summary>
        static void MointorOrder_Build_(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            if (order.nums != 128) { strOp = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums); }
            if (order.opCode != (Byte)OpCode.Read) {
                strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
            }
            message += string.Format("{0}.BuildString {1}", (OpCode)order.opCode, strOp);
        }
        /// <summary>
        /// Checks that the calc range fits within CalcParaDspd.Size - 6 and that the opcode is Read
        /// or Writ.
        /// </summary>
        static void MointorOrder_Calc__(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            var mda = order.opAddr & 0xFF0FFFFF;
            var addr = (UInt32)(mda - AddrCalc__);
            if ((UInt32)(addr + order.nums) > CalcParaDspd.Size - 6) {
                strOp = " " + string.Format(".0x{0:X4}.0x{1:X4} Error:Over", addr, order.nums);
            }
            switch (order.opCode) {
                case (byte)OpCode.Read:
                    break;
                case (byte)OpCode.Writ:
                    break;
                default:
                    strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.CalcPara {1}", (OpCode)order.opCode, strOp);
        }
        /// <summary>
        /// The status bound here is the marshalled size of product.state rather than the fixed 28
        /// used by AskOrder_Status.
        /// </summary>
        static void MointorOrder_Status(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            var mda = order.opAddr & 0xFF0FFFFF;
            var addr = (UInt32)(mda - AddrStatus);
            var len = Marshal.SizeOf(product.state);
            if (order.opCode == (Byte)OpCode.Read) {
                if ((UInt32)(addr + order.nums) > len) {
                    strOp = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums);
                }
            }
            else {
                strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
            }
            message += string.Format("{0}.Status {1}", (OpCode)order.opCode, strOp);
        }
        static void MointorOrder_Mute__(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            if (order.nums != 1) { strOp = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums); }
            switch (order.opCode) {
                case (Byte)OpCode.Read:

                    break;
                case (Byte)OpCode.Writ:

                    break;
                default:
                    strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.RemoteMute {1}", (OpCode)order.opCode, strOp);
        }
        /// <summary>
        /// Applies the same limits as AskOrder_Para__ (reads up to 2048 bytes, writes up to 256
        /// bytes and only to block 4) but only reports violations; a write with both a size and a
        /// block error shows both texts joined.
        /// </summary>
        static void MointorOrder_Para__(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            var mda = order.opAddr & 0xFF0FFFFF;
            var addr = (UInt32)(mda - AddrPara_);
            byte no = (byte)(addr / (UInt16)0x3000);
            addr %= 0x3000;
            if ((UInt32)(order.nums + addr) > DspdParaArea.Size) {
                strOp = "Error:Over";
            }
            switch (order.opCode) {
                case (byte)OpCode.Read:
                    if (order.nums > 2048) { strOp = "Error:num"; }
                    break;
                case (byte)OpCode.Writ:
                    if (order.nums > 256) { strOp = "Error:num"; }
                    if (no != 4) { strOp += "Error:" + string.Format("no={0}", no); }
                    break;
                case (byte)OpCode.RCRC:
                    break;
                default:
                    strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format("{0}.StorageArea[{1}].0x{2:X4}.0x{3:X4} {4}", (OpCode)order.opCode, no, addr, order.nums, strOp);
        }
        /// <summary>
        /// Unlike the other monitor handlers this one changes product state: a valid write is
        /// copied into paraArea.cache and the affected module is decoded, as in AskOrder_Cache_, so
        /// the local cache and decoded modules follow each observed write.
        /// </summary>
        static void MointorOrder_Cache_(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            var mda = (UInt32)(order.opAddr & 0xFF0FFFFF);
            var addr = (UInt32)(mda - AddrCache);
            UInt32 cachAddr = (UInt32)(addr + DspdStorageTable.para.addres);
            switch (order.opCode) {
                case (byte)OpCode.Read:
                    if ((UInt32)(order.nums + addr) > DspdStorageTable.para.length) {
                        message += string.Format(" : Error");
                    }
                    break;
                case (byte)OpCode.Writ:
                    if (order.nums > 256 || (UInt32)(order.nums + addr) > DspdStorageTable.para.length) {
                        message += string.Format(" : Error");
                    }
                    else if (order.data != null) {
                        // The copy happens before the module search, so partial writes decode
                        // against the full updated image.
                        Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)addr, (int)order.nums);
                        ModePara modePara = product.paraArea.modePara;
                        UInt32 startAddr, endAddr;
                        #region 处理输入端
                        for (int j = 0; j < modePara.CountIntMid; j++) {
                            GainBass gain = modePara.IntPutPart[j].gain;
                            startAddr = (UInt32)gain.Addr; endAddr = startAddr + (UInt32)gain.Length;
                            if (cachAddr >= startAddr && cachAddr < endAddr) {
                                message += " inpart[" + j.ToString() + "].gain";
                                if (cachAddr == startAddr && order.nums == 11) {
                                    byte[] sendArry = new byte[gain.Length];
                                    Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                    message += (gain.ArryToData(sendArry) ? " " + gain.ToString() : gain.Error);
                                }
                                else if (cachAddr == startAddr + 1 && order.nums == 4) {
                                    message += ".gain=" + BitConverter.ToSingle(order.data, 0).ToString() + "dB";
                                }
                                else if (cachAddr == startAddr + 5 && order.nums == 4) {
                                    message += ".delay=" + (BitConverter.ToSingle(order.data, 0) * 1000).ToString() + "mS";
                                }
                                else if (cachAddr == startAddr + 9 && order.nums == 1) {
                                    message += ".mute=" + order.data[0].ToString();
                                }
                                else if (cachAddr == startAddr + 10 && order.nums == 1) {
                                    message += ".phase=" + order.data[0].ToString();
                                }
                                else {
                                    message += string.Format("addr=0x{0:X} nums={1} Error", addr, order.nums);
                                }
                                return;
                            }
                            for (int i = 0; i < modePara.IntPutPart[j].CountFt; i++) {
                                Filter filt = modePara.IntPutPart[j].FtArry[i];
                                startAddr = (UInt32)filt.Addr; endAddr = startAddr + 20;
                                if (cachAddr >= startAddr && cachAddr < endAddr) {
                                    message += " inpart[" + j.ToString() + "].Filter[" + i.ToString() + "]";
                                    if ((cachAddr + order.nums) != endAddr || (order.nums != 20 && order.nums != 19)) {
                                        message += string.Format("addr={0} num={1} : Error", addr, order.nums);
                                        return;
                                    }
                                    Byte[] sendArry = new byte[20];
                                    Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                    message += (filt.ArryToData(sendArry) ? filt.ToString() : filt.Error);
                                    return;
                                }
                            }
                        }
                        #endregion
                        #region 处理输出端
                        for (int j = 0; j < modePara.CountOutPut; j++) {
                            GainBass gain = modePara.OutPutPart[j].gain;
                            startAddr = (UInt32)gain.Addr; endAddr = startAddr + (UInt32)gain.Length;
                            if (cachAddr >= startAddr && cachAddr < endAddr) {
                                message += " outpart[" + j.ToString() + "].gain";
                                if (cachAddr == startAddr && order.nums == 11) {
                                    byte[] sendArry = new byte[gain.Length];
                                    Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                    message += (gain.ArryToData(sendArry) ? " " + gain.ToString() : gain.Error);
                                }
                                else if (cachAddr == startAddr + 1 && order.nums == 4) {
                                    message += ".gain=" + BitConverter.ToSingle(order.data, 0).ToString() + "dB";
                                }
                                else if (cachAddr == startAddr + 5 && order.nums == 4) {
                                    message += ".delay=" + (BitConverter.ToSingle(order.data, 0) * 1000).ToString() + "mS";
                                }
                                else if (cachAddr == startAddr + 9 && order.nums == 1) {
                                    message += ".mute=" + order.data[0].ToString();
                                }
                                else if (cachAddr == startAddr + 10 && order.nums == 1) {
                                    message += ".phase=" + order.data[0].ToString();
                                }
                                else {
                                    message += string.Format("addr=0x{0:X} nums={1} Error", addr, order.nums);
                                }
                                return;
                            }
                            for (int i = 0; i < modePara.OutPutPart[j].CountFt; i++) {
                                Filter filt = modePara.OutPutPart[j].FtArry[i];
                                startAddr = (UInt32)filt.Addr; endAddr = startAddr + 20;
                                if (cachAddr >= startAddr && cachAddr < endAddr) {
                                    message += " outpart[" + j.ToString() + "].Filter[" + i.ToString() + "]";
                                    if ((cachAddr + order.nums) != endAddr || (order.nums != 20 && order.nums != 19)) {
                                        message += " : Error";
                                        return;
                                    }
                                    Byte[] sendArry = new byte[20];
                                    Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                    message += (filt.ArryToData(sendArry) ? filt.ToString() : filt.Error);

                                    return;
                                }
                            }
                            for (int i = 0; i < 2; i++) {
                                FilterHLCBass hlc = modePara.OutPutPart[j].FtArryHL[i];
                                startAddr = (UInt32)hlc.Addr; endAddr = startAddr + (UInt32)hlc.Length;
                                if (cachAddr >= startAddr && cachAddr < endAddr) {
                                    message += string.Format(" outpart[{0}].FilterHLC[{1}]", j, i);
                                    if ((cachAddr + order.nums) != endAddr || (order.nums != hlc.Length && order.nums != hlc.Length - 1)) {
                                        message += " : Error";
                                        return;
                                    }
                                    Byte[] sendArry = new byte[hlc.Length];
                                    Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                    message += (hlc.ArryToData(sendArry) ? " " + hlc.ToString() : hlc.Error);
                                    return;
                                }
                            }
                            if (modePara.OutPutPart[j].rmsl != null) {
                                LimiterRms rmsl = modePara.OutPutPart[j].rmsl;
                                startAddr = (UInt32)rmsl.Addr; endAddr = startAddr + 18;
                                if (cachAddr >= startAddr && cachAddr < endAddr) {
                                    message += " outpart[" + j.ToString() + "].limiterRms";
                                    if ((cachAddr + order.nums) != endAddr || (order.nums != 18 && order.nums != 17)) {
                                        message += " : Error";
                                        return;
                                    }
                                    Byte[] sendArry = new byte[18];
                                    Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                    message += (rmsl.ArryToData(sendArry) ? " " + rmsl.ToString() : rmsl.Error);
                                    return;
                                }
                            }
                            if (modePara.OutPutPart[j].FtArryRmsl != null) {
                                for (int i = 0; i < 2; i++) {
                                    Filter filt = modePara.OutPutPart[j].FtArryRmsl[i];
                                    startAddr = (UInt32)filt.Addr; endAddr = startAddr + 20;
                                    if (cachAddr >= startAddr && cachAddr < endAddr) {
                                        message += " outpart[" + j.ToString() + "].FilterRms[" + i.ToString() + "]";
                                        if ((cachAddr + order.nums) != endAddr || (order.nums != 20 && order.nums != 19)) {
                                            message += " : Error";
                                            return;
                                        }
                                        Byte[] sendArry = new byte[20];
                                        Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                        message += (filt.ArryToData(sendArry) ? filt.ToString() : filt.Error);
                                        return;
                                    }
                                }
                            }
                            if (modePara.OutPutPart[j].peak != null) {
                                LimiterPeak peak = modePara.OutPutPart[j].peak;
                                startAddr = (UInt32)peak.Addr; endAddr = startAddr + 14;
                                if (cachAddr >= startAddr && cachAddr < endAddr) {
                                    message += " outpart[" + j.ToString() + "].limiterPeak";
                                    if ((cachAddr + order.nums) != endAddr || (order.nums != 14 && order.nums != 13)) {
                                        message += string.Format("addr={0} num={1} : Error", addr, order.nums);
                                        return;
                                    }
                                    Byte[] sendArry = new byte[14];
                                    Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                    message += (peak.ArryToData(sendArry) ? " " + peak.ToString() : peak.Error);
                                    return;
                                }
                            }
                            if (modePara.OutPutPart[j].damp != null) {
                                Damp damp = modePara.OutPutPart[j].damp;
                                startAddr = (UInt32)damp.Addr; endAddr = startAddr + 6;
                                if (cachAddr >= startAddr && cachAddr < endAddr) {
                                    message += " outpart[" + j.ToString() + "].damp";
                                    if ((cachAddr + order.nums) != endAddr || (order.nums != 6 && order.nums != 5)) {
                                        message += string.Format("addr={0} num={1} : Error", addr, order.nums);
                                        return;
                                    }
                                    Byte[] sendArry = new byte[6];
                                    Array.Copy(product.paraArea.cache, startAddr - DspdStorageTable.para.addres, sendArry, 0, sendArry.Length);
                                    message += (damp.ArryToData(sendArry) ? " " + damp.ToString() : damp.Error);
                                    return;
                                }
                            }
                        }
                        #endregion
                        #region 反相开关
                        if (modePara.mixerAB != null) {
                            MixerAB mixerAB = modePara.mixerAB;
                            startAddr = (UInt32)mixerAB.Addr; endAddr = startAddr + 1;
                            if (cachAddr >= startAddr && cachAddr < endAddr) {
                                message += " MixerAB";
                                if ((cachAddr + order.nums) != endAddr || (order.nums != 1)) {
                                    message += string.Format("addr={0} num={1} : Error", addr, order.nums);
                                    return;
                                }
                                mixerAB.ArryToData(order.data);
                                message += " " + mixerAB.ToString();

                                return;
                            }
                        }
                        #endregion
                        #region NxM反相开关
                        if (modePara.mixerNM != null) {
                            startAddr = (UInt32)modePara.mixerNM.Addr + 1;
                            endAddr = startAddr + (UInt32)modePara.mixerNM.Length;
                            if (cachAddr >= startAddr && cachAddr < endAddr) {
                                message += " MixerNxM";
                                uint num = cachAddr - startAddr;
                                if ((cachAddr + order.nums) > endAddr || (num % 6) != 0 || order.nums != 6) {
                                    message += " : Error";
                                    return;
                                }
                                num /= 6;
                                modePara.mixerNM.mixer[num].ArrayToData(order.data);
                                message += ".mix[" + num.ToString() + "] " + modePara.mixerNM.mixer[num].ToString();
                                return;
                            }

                        }
                        #endregion
                    }
                    break;
                case (byte)OpCode.RCRC:
                    // 1536 is the 0x600 cache span also used by the dispatchers.
                    if (order.nums + addr > 1536) {
                        strOp = string.Format(" Error:num=0x{0:X4}", order.nums);
                    }
                    break;
                default:
                    strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
            message += string.Format(" {0}.Cache.0x{1:X4}.0x{2:X4} {3}", (OpCode)order.opCode, addr, order.nums, strOp);
        }
        /// <summary>
        /// Appends the preset number and flags presets of 4 or more or a count other than 2,
        /// stopping at the first error found.
        /// </summary>
        static void MointorOrder_Save__(ref ProductDspd product, Order order, ref string message) {
            message += " " + (OpCode)order.opCode + ".PresetBlock";
            if (order.opCode == (byte)OpCode.Writ) {
                if (order.data != null) {
                    int preset = order.data[0];
                    message += (" " + preset);
                    if (preset >= 4) { message += " :Error"; return; }
                }
                if (order.nums != 2) { message += " num=" + order.nums.ToString() + ": Error"; return; }
            }
            else {
                message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
            }
        }
        /// <summary>
        /// Same checks as for the save command, applied to calls: a preset below 4 and a count of
        /// 2.
        /// </summary>
        static void MointorOrder_Call__(ref ProductDspd product, Order order, ref string message) {
            message += " " + (OpCode)order.opCode + ".Call Preset";
            if (order.opCode == (byte)OpCode.Writ) {
                if (order.data != null) {
                    var p = order.data[0];
                    message += (" " + p + (p >= 4 ? ": Error" : ""));
                }
                if (order.nums != 2) { message += " num=" + order.nums.ToString() + ": Error"; return; }
            }
            else {
                message += string.Format("Error:opCode=0x{0:X2} ", order.opCode);
            }
        }
        /// <summary>
        /// Flags power-switch traffic whose count is not 1 or whose opcode is neither Read nor
        /// Writ.
        /// </summary>
        static void MointorOrder_SDPSW_(ref ProductDspd product, Order order, ref string message) {
            message += " " + (OpCode)order.opCode + ".SDPWS";

            switch (order.opCode) {
                case (Byte)OpCode.Read:
                    if (order.nums != 1) {
                        message += " " + "Error:" + string.Format("num=0x{0:X4}", order.nums);
                        return;
                    }
                    break;
                case (Byte)OpCode.Writ:
                    if (order.nums != 1) {
                        message += " " + "Error:" + string.Format("num=0x{0:X4}", order.nums);
                        return;
                    }
                    break;
                default:
                    message += " " + "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
        }
        /// <summary>
        /// Follows the decoding in AskOrder_SafeL_ (6-byte records, 28-bit sign extension, then the
        /// gain, delay, PEQ, limiter, peak and damp forms) but appends the values straight to
        /// message; a count not divisible by 6 ends the text after ".SafeLoad".
        /// </summary>
        static void MointorOrder_SafeL_(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            message += " " + (OpCode)order.opCode + ".SafeLoad";
            if (order.opCode == (Byte)OpCode.Writ) {
                if ((order.nums % 6) != 0) {
                    strOp = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums);
                    return;
                }
                if (order.data != null && order.data.Length > 0) {
                    ushort[] angAddr = new ushort[order.nums / 6];
                    UInt32[] angData = new UInt32[order.nums / 6];
                    for (int j = 0; j < order.nums / 6; j++) {
                        angAddr[j] = BitConverter.ToUInt16(order.data, (j * 6) + 0);
                        angData[j] = BitConverter.ToUInt32(order.data, (j * 6) + 2);
                        if ((angData[j] & 1 << 27) != 0) {
                            angData[j] |= 0xF0000000u;
                        }
                    }
                    int floatNum;
                    ushort func31 = angAddr[0];
                    ushort func21;
                    ModePara modePara = product.paraArea.modePara;
                    for (int j = 0; j < modePara.CountIntMid; j++) {
                        var un = FuncName.IntputGain;
                        func31 = (ushort)product.paraArea.funcList.FindAddr(un, j + 1);
                        if (angAddr[0] == func31) {
                            int data = (int)angData[0];
                            double gdb = 20d * Math.Log10(Math.Abs(data) / Math.Pow(2, 23));
                            message += " inpart[" + j.ToString() + "].gain=" + gdb.ToString("F5");
                            if (data < 0) {
                                message += " phase=180°";
                            }
                            return;
                        }
                        un = FuncName.IntputDelay;
                        func31 = (ushort)product.paraArea.funcList.FindAddr(un, j + 1);
                        if (angAddr[0] == func31) {
                            double gmS = (angData[0] - 1) / 48.0d;
                            message += " inpart[" + j.ToString() + "].delay=" + gmS.ToString("F2") + "mS";
                            return;
                        }
                        un = FuncName.IntputPEQ;
                        func31 = (ushort)product.paraArea.funcList.FindAddr(un, j + 1);
                        func31 = (ushort)(angAddr[0] - func31);
                        floatNum = func31 / 5;
                        if ((func31 % 5) == 0 && floatNum < modePara.IntPutPart[j].CountFt && angAddr.Length == 5) {
                            message += " inpart[" + j.ToString() + "].Filter[" + floatNum.ToString() + "]:";
                            for (int i = 0; i < 5; i++) {
                                double gmS = (int)angData[i] / Math.Pow(2, 23);
                                message += gmS.ToString("F10") + " ";
                            }
                            return;
                        }
                    }
                    for (int j = 0; j < modePara.CountOutPut; j++) {
                        var un = FuncName.OutputGain;
                        func31 = (ushort)product.paraArea.funcList.FindAddr(un, j + 1);
                        if (angAddr[0] == func31) {
                            int data = (int)angData[0];
                            double gdb = 20d * Math.Log10(Math.Abs(data) / Math.Pow(2, 23));
                            message += " outinpart[" + j.ToString() + "].gain=" + gdb.ToString("F5");
                            if (data < 0) {
                                message += " phase=180°";
                            }
                            return;
                        }
                        un = FuncName.OutputDelay;
                        func31 = (ushort)product.paraArea.funcList.FindAddr(un, j + 1);
                        if (angAddr[0] == func31) {
                            double gmS = (angData[0] - 1) / 48.0d;
                            message += " outpart[" + j.ToString() + "].delay=" + gmS.ToString("F2") + "mS";
                            return;
                        }
                        un = FuncName.OutputPEQ;
                        func31 = (ushort)product.paraArea.funcList.FindAddr(un, j + 1);
                        func31 = (ushort)(angAddr[0] - func31);
                        floatNum = func31 / 5;
                        if ((func31 % 5) == 0 && floatNum < modePara.OutPutPart[j].CountFt && angAddr.Length == 5) {
                            message += " outpart[" + j.ToString() + "].Filter[" + floatNum.ToString() + "]:";
                            for (int i = 0; i < 5; i++) {
                                double gmS = (int)angData[i] / Math.Pow(2, 23);
                                message += gmS.ToString("F10") + " ";
                            }
                            return;
                        }
                        func31 = (ushort)product.paraArea.funcList.FindAddr(FuncName.FRmsLimiterPowerR, j + 1);
                        func21 = (ushort)product.paraArea.funcList.FindAddr(FuncName.RmsLimiterPowerR, j + 1);
                        if (angAddr[0] == func31 || angAddr[0] == func21) {
                            if (angAddr.Length == 5) {
                                message += " outpart[" + j.ToString() + "].LimiterRMS";
                                double d = angData[1] / (Math.Pow(2, 23));
                                if (j == 2)
                                {
                                    d *= 2.0d;
                                }
                                int dspdw = (int)(Math.Pow(d * 7.189429, 2) + 0.5);
                                int dsplw = (int)(Math.Pow(d * 10.35911, 2) + 0.5);
                                message += " DSPD Power=" + dspdw.ToString();
                                message += " DSPL Power=" + dsplw.ToString();
                                message += " attack=" + angData[2].ToString();
                                message += " hold=" + angData[3].ToString();
                                message += " release=" + angData[4].ToString();
                                return;
                            }
                        }

                        func31 = (ushort)product.paraArea.funcList.FindAddr(FuncName.PeakLimiterPowerR, j + 1);
                        if (angAddr[0] == func31 && angAddr.Length == 4) {
                            message += " outpart[" + j.ToString() + "].LimiterPeak";
                            double d = angData[1] / (Math.Pow(2, 23));
                            if (j == 2)
                            {
                                d *= 2.0d;
                            }
                            int dspdV = (int)(d * 29.0438475 + 0.5);
                            int dsplV = (int)(d * 41 + 0.5);
                            message += " DSPD Volt=" + dspdV.ToString();
                            message += " DSPL Volt=" + dsplV.ToString();
                            message += " hold=" + angData[2].ToString();
                            message += " release=" + angData[3].ToString();
                            return;
                        }
                        func31 = (ushort)product.paraArea.funcList.FindAddr(FuncName.Damp, j + 1);
                        if (angAddr[0] == func31 && angAddr.Length == 1) {
                            message += " outpart[" + j.ToString() + "].Damp";
                            int dump = (int)((int)angData[0] / (Math.Pow(2, 23)) / -1.2 * 10);
                            message += "=" + (dump / 10.0) + "R";
                            return;
                        }
                    }

                    return;
                }
            }
        }
        /// <summary>
        /// For a 4-byte write, appends the two delay values, each a UInt16 divided by 48; other
        /// counts end the text early.
        /// </summary>
        static void MointorOrder_Delay_(ref ProductDspd product, Order order, ref string message) {
            message += " " + (OpCode)order.opCode + ".OutsideDelay ";
            string strOp = "";
            if (order.opCode == (Byte)OpCode.Writ) {
                if (order.nums != 4) {
                    strOp = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums);
                    return;
                }
                if (order.data != null && order.data.Length > 0) {
                    double num = BitConverter.ToUInt16(order.data, 0) / 48.0d;
                    message += " " + num.ToString("F2") + "mS";
                    num = BitConverter.ToUInt16(order.data, 2) / 48.0d;
                    message += " " + num.ToString("F2") + "mS";
                    return;
                }
            }
            else {
                strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
            }
        }
        /// <summary>
        /// Checks that alias reads and writes stay inside AlisAreaDspd.Size.
        /// </summary>
        static void MointorOrder_Alias_(ref ProductDspd product, Order order, ref string message) {
            string strOp = "";
            var mda = order.opAddr & 0xFF0FFFFF;
            var addr = (UInt32)(mda - AddrAlias);
            message += " " + (OpCode)order.opCode + ".Device ";
            switch (order.opCode) {
                case (byte)OpCode.Read:
                    if ((int)(addr + order.nums) > AlisAreaDspd.Size) {
                        strOp = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums);
                        return;
                    }
                    break;
                case (byte)OpCode.Writ:
                    if ((uint)(addr + order.nums) > AlisAreaDspd.Size) {
                        strOp = " " + "Error:" + string.Format("num=0x{0:X4}", order.nums);
                        return;
                    }
                    break;
                default:
                    strOp += "Error:" + string.Format("opCode=0x{0:X2} ", order.opCode);
                    break;
            }
        }
        static void MointorOrder_(ref ProductDspd product, Order order, ref string message) {
        }

        /// <summary>
        /// Routes observed traffic to the describing handlers using the same masked address as
        /// ResOrder. Reset, interface and MCU addresses add nothing, and any address without a
        /// branch, AddrIdify included, adds a not-handled note.
        /// </summary>
        public static void MointorOrder(ref ProductDspd product, Order order, ref string message) {
            UInt32 addr = order.opAddr;
            UInt32 addrBase = (UInt32)(order.opAddr & 0xFF0FFFFF);
            if (addrBase == AddrIdent1) { MointorOrder_Ident1(ref product, order, ref message); return; }
            if (addrBase == AddrSerial) { MointorOrder_Serial(ref product, order, ref message); return; }
            if (addrBase == AddrIdent2) { MointorOrder_Ident2(ref product, order, ref message); return; }
            if (addrBase == AddrBuild_) { MointorOrder_Build_(ref product, order, ref message); return; }
            if (addrBase == AddrCalc__) { MointorOrder_Calc__(ref product, order, ref message); return; }
            if (addrBase == AddrStatus) { MointorOrder_Status(ref product, order, ref message); return; }
            if (addrBase == AddrMute__) { MointorOrder_Mute__(ref product, order, ref message); return; }
            if (addrBase >= AddrPara_ && addrBase < AddrCache) { MointorOrder_Para__(ref product, order, ref message); return; }//
            if (addrBase >= AddrCache && addrBase < AddrCache + 0x600) { MointorOrder_Cache_(ref product, order, ref message); return; }//
            if (addrBase >= AddrAvr__ && addrBase < 84082688) { return; }
            if (addrBase >= Addr32F__ && addrBase < 84541440) { return; }
            if (addrBase == AddrSave_) { MointorOrder_Save__(ref product, order, ref message); return; }
            if (addrBase == AddrReset) { return; }
            if (addrBase == AddrCall_) { MointorOrder_Call__(ref product, order, ref message); return; }
            if (addrBase == AddrSDPSW) { MointorOrder_SDPSW_(ref product, order, ref message); return; }
            if (addrBase == AddrInter) { return; }
            if (addrBase == AddrSafeL) { MointorOrder_SafeL_(ref product, order, ref message); return; }
            if (addrBase == AddrDelay) { MointorOrder_Delay_(ref product, order, ref message); return; }
            if (addrBase >= AddrAlias && addrBase < AddrAlias + AlisAreaDspd.Size) { MointorOrder_Alias_(ref product, order, ref message); return; }
            message += " " + (OpCode)order.opCode + " Addr: 0x" + addrBase.ToString("X5") + "未处理";
        }
        #endregion
    }
}
