/*
 * Builds the request frames for one DSP product line, stores replies in the product model, answers
 * requests from that model, and writes log text for traffic it observes. Each NewPack* method
 * builds a byte frame and wraps it in a Pack, then queues it through PublicVar.devices.AddPack.
 * The frame is the leading 0x02, two ID bytes, Fixed, the UID bytes, one or more operations, a
 * Cacl.Eor checksum and a closing 0x03. An operation is the opcode, a 4-byte address, a 2-byte
 * count and an optional payload. Large areas are split into several frames, sized by opcode and by
 * OnceMax. ResOrder, AskOrder and MointorOrder each dispatch an Order on the same address map,
 * then read or change the ProductDspp passed by reference and append to a shared message string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using System.Windows.Forms;
using System.Runtime.InteropServices;

using WindowsFormsDSP.UserMessage;


namespace WindowsFormsDSP.Communication
{
    public class PackDspp : PackDspBase
    {
        /// <summary>
        /// Written right after the two ID bytes in every frame built here, and printed with {X2} in
        /// every pack name these builders produce, so it appears as "4B" in logs.
        /// </summary>
        public const byte Fixed = 0x4B;

        #region 全局控制区
        /***********************************
            别名区
        ***********************************/
        //地址
        public const uint AddrAlias = 0x05000600;

        /***********************************
            全局控制区
        ***********************************/
        //地址
        public const uint AddrAddit = 0x05000800;           //附加数据
        /// <summary>
        /// NewPackReset writes a single zero byte here; ResOrder returns at once for replies at
        /// this address, and AskOrder only logs the request.
        /// </summary>
        public const uint AddrReset = 0x05001000;           //复位
        /// <summary>
        /// NewPackCallPreset writes a 2-byte preset number here, and AskOrder_Call__ uses only the
        /// first byte of that payload as the slot index.
        /// </summary>
        public const uint AddrCall_ = 0x05001010;//调用预设
        /// <summary>
        /// Takes the 2-byte (slot, mode) write from NewPackSavePara; AskOrder_Save__ treats mode 0
        /// as a swap and mode 1 as a copy, and rejects any other mode.
        /// </summary>
        public const uint AddrSave_ = 0x05001020;//保存参数
        /// <summary>
        /// One-byte value that NewPackStatus reads and NewPackWriteSDPSW writes from remotePower;
        /// read replies are stored in StatusPower, a separate field.
        /// </summary>
        public const uint AddrSDPSW = 0x05001030;           //开机音处理
        /// <summary>
        /// NewPackIdentify writes two zero bytes here. ResOrder returns without action for this
        /// address, and AskOrder has no branch for it, so its requests fall through to
        /// AskOrder_Other_.
        /// </summary>
        public const uint AddrIdify = 0x05001060;           //闪灯
        #endregion

        #region 方案区
        /***********************************
         方案区
        ***********************************/
        //地址
        public const uint AddrSchme = 0x05008000;
        #endregion

        #region 预设区
        /***********************************
         预设区块
        ***********************************/
        public const uint AddrPara_ = 0x05010000;
        #endregion

        #region 114688 Bytes
        /// <summary>
        /// Start of the cache window. Both dispatchers treat everything from AddrPara_ up to this
        /// address as preset slots: 0xEB000 bytes, room for 47 slots at the 20 KiB stride. They
        /// treat the 0x5000 bytes from here to AddrMcu__ as the cache.
        /// </summary>
        public const uint AddrCache = 0x050FB000;
        //地址
        public const uint AddrMcu__ = 0x05100000;
        /// <summary>
        /// Width of the address range that ResOrder and AskOrder route to the MCU handlers;
        /// MointorOrder checks the narrower bound 0x1C000 instead.
        /// </summary>
        public const uint SizeMcu__ = 0x00100000;
        #endregion

        /* PC ->DSP
         * 1-包头+地址+数据+校验包
         * 2-读写
         */

        #region 分包发送最大数量
        //发送最大字节数
        public const ushort OnceMax100 = 0x0100;//256;
        /// <summary>
        /// Used as the per-frame write chunk only when the device's build string carries the target
        /// marker tested in OnceMax; reads always use 0x800 and never consult this.
        /// </summary>
        public const ushort OnceMax400 = 0x0400;//1024;
        /// <summary>
        /// Picks the write chunk size from the device's reported build string. A null or empty
        /// string gives 256 bytes, as does any text without the target marker; only text that
        /// contains it gets 1024. The read, write and CRC area builders call this only on their
        /// write path.
        /// </summary>
        private static ushort OnceMax(ProductDspp prod)
        {
            //以下为兼容以前的程序
            if (string.IsNullOrEmpty(prod.Build.build))
            {
                return OnceMax100;
            }
            //Build--target: ARM-F413
            if (prod.Build.build.Contains("target: ARM-F413"))
            {
                // String.Contains is an ordinal, case-sensitive substring test, so the marker must
                // appear in the build text exactly as written here.
                return OnceMax400;
            }
            return OnceMax100;
        }
        #endregion


        /// <summary>
        /// Builds one discovery frame for bus ID id on channel io, at 115200 baud. It reads Ident1
        /// (50 bytes), Ident2 (50), the serial (16) and the build string (128) in a single request.
        /// It takes no ProductDspp, only the channel name and ID. Example: io "COM3" and id 7 give
        /// the pack name "COM3 4B ID07.0.Scan".
        /// </summary>
        public static Pack NewPackScanID(string io, byte id)
        {
            List<byte> bsList = new List<byte>();
            string name = string.Format("{0} {1:X2} ID{2:D2}.0.Scan", io, (byte)PackDspp.Fixed, id);

            // Leading frame byte. Cacl.Eor later gets the whole list from index 0, so the checksum
            // covers this byte as well.
            bsList.Add(0x02);
            // The bus ID goes out as two ASCII decimal digits, tens first: id 7 gives '0','7' and
            // id 23 gives '2','3'. Id 0 is sent as 'F','F' instead of '0','0'.
            bsList.Add((byte)((id == 0) ? ('F') : (id / 10 + '0')));
            bsList.Add((byte)((id == 0) ? ('F') : (id % 10 + '0')));
            
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            // UID bytes follow in BitConverter's machine byte order; every frame built in this
            // class repeats this Fixed-plus-UID prefix before its operations.
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            //1-read "Ident1", 
            bsList.Add(0x52);
            uint opAddr;
            ushort opNum;

            // Each operation is the opcode byte, then opAddr as 4 bytes and opNum as 2 bytes from
            // BitConverter. A read carries no payload, so each read adds exactly 7 bytes to the
            // frame.
            opAddr = PackDspBase.AddrIdent1;
            opNum = 50;
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            //2-read "Ident2",
            bsList.Add(0x52);

            opAddr = PackDspBase.AddrIdent2;
            opNum = 50;
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            //3-read "SN",
            bsList.Add(0x52);

            opAddr = PackDspBase.AddrSerial;
            // Sixteen bytes is the same serial length that NewPackWriteSn declares and
            // AskOrder_Serial requires, so all serial paths agree on the field size.
            opNum = 16;
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            //4-read "Build",
            bsList.Add(0x52);

            opAddr = PackDspBase.AddrBuild_;
            // 128 bytes is the only count AskOrder_Build_ answers; ResOrder_Build_ decodes
            // whatever arrives as ASCII and strips the zero padding.
            opNum = 128;
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));


            /*Verify(1 Bytes)*/
            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            // The closing byte goes after the checksum, so the checksum does not cover it.
            bsList.Add(0x03);

            /* send to device
             */
            Pack pack = new Pack(BuadRateDefine.Rate115200, name, TimeMs.Get() + 5, 0, bsList);
            // The scan pack gets a sendCount of 1. So do the status, reset, save-preset, name-read
            // and MCU CRC packs; the other builders leave sendCount as Pack sets it.
            pack.sendCount = 1;
            // The code keeps the reference AddPack returns, not the local one, so the caller
            // receives whatever object the device list hands back.
            pack = PublicVar.devices.AddPack(io, pack);
            return pack;
        }
        /// <summary>
        /// Same four-read discovery frame as the ID overload, but sent to a network port rather
        /// than a bus ID. The ID bytes are fixed at 0x46 0x46, the same pair that the char 'F'
        /// gives for id 0 in the other builders. The pack name joins io and port with ':'.
        /// </summary>
        public static Pack NewPackScanID(string io, string port)
        {
            List<byte> bsList = new List<byte>();
            string name = string.Format("{0}:{1} {2:X2}.Scan", io,port, (byte)PackDspp.Fixed);

            bsList.Add(0x02);
            bsList.Add(0x46);
            bsList.Add(0x46);

            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/


            //1-read "Ident1", 
            bsList.Add(0x52);
            uint opAddr;
            ushort opNum;

            opAddr = PackDspBase.AddrIdent1;
            opNum = 50;
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            //2-read "Ident2",
            bsList.Add(0x52);

            opAddr = PackDspBase.AddrIdent2;
            opNum = 50;
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            //3-read "SN",
            bsList.Add(0x52);

            opAddr = PackDspBase.AddrSerial;
            opNum = 16;
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            //4-read "Build",
            bsList.Add(0x52);

            opAddr = PackDspBase.AddrBuild_;
            opNum = 128;
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));


            /*Verify(1 Bytes)*/
            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            /* send to device
             */
            Pack pack = new Pack(BuadRateDefine.Rate115200, name, TimeMs.Get() + 5, 0, bsList);
            pack.sendCount = 1;
            // The port string is stored unchanged in remoteIp; apart from the name and the fixed
            // ID bytes, this is the only difference from the ID-based scan pack.
            pack.remoteIp = port;
            pack = PublicVar.devices.AddPack(io, pack);

            return pack;
        }
        /// <summary>
        /// Pack names encode the channel, the remote ip, Fixed in hex, the two-digit bus ID and the
        /// action. Example: io "COM3", ip "-", id 5 and "Ident" give "COM3-&gt;- 4B
        /// ID05.0.Read.Ident". The area builders append ".0x&lt;offset&gt;.0x&lt;count&gt;" per
        /// chunk.
        /// </summary>
        public static string PackRName(ProductDspBase prod, string ss)
        {
            return string.Format("{0}->{1} {2:X2} ID{3:D2}.0.Read.{4}", prod.io, prod.ip, (byte)PackDspp.Fixed, prod.id, ss);
        }
        /// <summary>
        /// Write counterpart of PackRName; only the action word differs, so read and write packs
        /// for the same field can be told apart in logs.
        /// </summary>
        public static string PackWName(ProductDspBase prod, string ss)
        {
            return string.Format("{0}->{1} {2:X2} ID{3:D2}.0.Write.{4}", prod.io, prod.ip, (byte)PackDspp.Fixed, prod.id, ss);
        }
        /// <summary>
        /// Takes the action word from the OpCode enum name, so the read, write and CRC variants of
        /// one area builder share a single naming path.
        /// </summary>
        public static string PackOName(ProductDspBase prod, OpCode op, string ss)
        {
            return string.Format("{0}->{1} {2:X2} ID{3:D2}.0.{4}.{5}", prod.io, prod.ip, (byte)PackDspp.Fixed, prod.id, op, ss);
        }
        /// <summary>
        /// Reads Ident1, Ident2, the serial and the Alias1 field of a known product in one frame,
        /// and returns it as a one-element list so callers can treat it like the multi-frame area
        /// builders. Each reply comes back with its own address and is routed by ResOrder.
        /// </summary>
        public static List<Pack> NewPackReadIdent(ref ProductDspp prod)
        {
            // The bus ID is copied from prod.id and encoded the same way as in the scan frame,
            // with 0 going out as 'F','F'.
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            string name = PackRName(prod, "Ident");
            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
            
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/


            ushort opNum;
            uint opAddr;

            //1-read "Ident1",
            opNum = 50;
            opAddr = PackDspBase.AddrIdent1;
            bsList.Add(0x52);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            //2-read "Ident2",
            opNum = 50;
            opAddr = PackDspBase.AddrIdent2;
            bsList.Add(0x52);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            //3-read "SN",
            opNum = 16;
            opAddr = PackDspBase.AddrSerial;
            bsList.Add(0x52);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            //4-read "Alias1",
            TableRecord table = AlisAreaDsppTable.alias1;
            // Offset and length come from the shared alias table. The read therefore matches
            // exactly the (offset, count) pair ResOrder_Alias_ requires before it updates Alias1;
            // a reply of any other length is ignored there.
            opNum = (ushort)table.length;
            opAddr = (uint)(PackDspp.AddrAlias + table.addres);
            bsList.Add(0x52);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));


            /*Verify(1 Bytes)*/
            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            /* send to device
             */
            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, bsList);
            pack.sendCount = 1;
            // resWaitTime is set to 500 only in this builder; the preset-name read adds 500 to the
            // default instead of replacing it.
            pack.resWaitTime = 500;
            pack = PublicVar.devices.AddPack(prod.io, pack);

            List<Pack> PackPackList = new List<Pack>();
            PackPackList.Add(pack);
            return PackPackList;
        }
        /// <summary>
        /// Reads only the 128-byte build string. ResOrder_Build_ stores the reply in Build.build,
        /// which is the text OnceMax inspects, so the write chunk size depends on this reply having
        /// arrived.
        /// </summary>
        public static List<Pack> NewPackReadBuild(ref ProductDspp prod)
        {
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            string name = PackRName(prod, "Build");
            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
            
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            //5-read "Build"
            ushort opNum = 128;
            uint opAddr = PackDspBase.AddrBuild_;
            bsList.Add(0x52);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            /*Verify(1 Bytes)*/
            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            /* send to device
             */
            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, bsList);
            pack.sendCount = 1;
            pack = PublicVar.devices.AddPack(prod.io, pack);

            List<Pack> PackPackList = new List<Pack>();
            PackPackList.Add(pack);
            return PackPackList;
        }
        /// <summary>
        /// Reads or writes the Alias1 field. The op value is written into the frame as its byte,
        /// and only OpCode.Writ appends a payload, so a read frame ends after the 7-byte operation
        /// header.
        /// </summary>
        public static List<Pack> NewPackAlias1(ref ProductDspp prod, OpCode op)
        {
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            string name = PackOName(prod, op, "Alias1");
            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));

            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            TableRecord table = AlisAreaDsppTable.alias1;
            ushort opNum = (ushort)table.length;
            uint opAddr = (uint)(PackDspp.AddrAlias + table.addres);
            bsList.Add((byte)op);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            if (op == OpCode.Writ)
            {
                // The write payload is table.length bytes taken from alisArea.arry at the table
                // offset, so the local alias image uses the same offsets as the device area at
                // AddrAlias. BlockCopy throws before anything is queued if that span passes the
                // end of the array.
                byte[] bs = new byte[opNum];

                System.Buffer.BlockCopy(prod.alisArea.arry, (int)table.addres, bs, 0, opNum);
                bsList.AddRange(bs);
            }
            /*Verify(1 Bytes)*/
            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            /* send to device
             */
            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, bsList);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            List<Pack> PackPackList = new List<Pack>();
            PackPackList.Add(pack);
            return PackPackList;
        }
        /// <summary>
        /// Reads or writes the key-direction entry of the alias table. A write appends only the
        /// single byte prod.alisArea.keyDir after the header. Replies are matched in
        /// ResOrder_Alias_ on keydir's offset and length, and their first byte lands in keyDir.
        /// </summary>
        public static List<Pack> NewPackKey(ref ProductDspp prod, OpCode op)
        {
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            string name = PackOName(prod, op, "Key");
            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
            
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            TableRecord table = AlisAreaDsppTable.keydir;
            ushort opNum = (ushort)table.length;
            uint opAddr = (uint)(PackDspp.AddrAlias + table.addres);
            bsList.Add((byte)op);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            if (op == OpCode.Writ)
            {
                bsList.Add(prod.alisArea.keyDir);
            }
            /*Verify(1 Bytes)*/
            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            /* send to device
             */
            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, bsList);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            List<Pack> PackPackList = new List<Pack>();
            PackPackList.Add(pack);
            return PackPackList;
        }
        /// <summary>
        /// Writes Ident1 as a fixed 50-byte field. The string is UTF-8 encoded, cut to at most 50
        /// bytes and zero-padded, so "Amp" goes out as 3 text bytes and 47 zeros. ResOrder_Ident1
        /// and AskOrder_Ident1 remove those zeros when the field is read back.
        /// </summary>
        public static List<Pack> NewPackWriteIdent1(ref ProductDspp prod)
        {
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            string name = PackWName(prod, "Ident1");
            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
            
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            //1-write "Ident1",
            ushort opNum = 50;
            uint opAddr = PackDspBase.AddrIdent1;
            bsList.Add(0x57);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            ///////////////////////////////////////
            byte[] bs = new byte[opNum];
            byte[] nameArray = Encoding.UTF8.GetBytes(prod.Ident1);
            // The length is capped at opNum so Array.Copy never writes past the 50-byte buffer;
            // shorter text leaves the rest of bs at its zero default.
            int len = nameArray.Length < opNum ? nameArray.Length : opNum;
            System.Array.Copy(nameArray, bs, len);
            bsList.AddRange(bs);
            ///////////////////////////////////////

            /*Verify(1 Bytes)*/
            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            /* send to device
             */
            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, bsList);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            List<Pack> PackPackList = new List<Pack>();
            PackPackList.Add(pack);
            return PackPackList;
        }
        /// <summary>
        /// Same fixed 50-byte layout as NewPackWriteIdent1, for Ident2 at AddrIdent2; only the
        /// source string, the address and the pack name differ.
        /// </summary>
        public static List<Pack> NewPackWriteIdent2(ref ProductDspp prod)
        {
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            string name = PackWName(prod, "Ident2");
            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
            
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            //2-write "Ident2",
            ushort opNum = 50;
            uint opAddr = PackDspBase.AddrIdent2;
            bsList.Add(0x57);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            ///////////////////////////////////////
            byte[] bs = new byte[opNum];
            byte[] nameArray = Encoding.UTF8.GetBytes(prod.Ident2);
            int len = nameArray.Length < opNum ? nameArray.Length : opNum;
            System.Array.Copy(nameArray, bs, len);
            bsList.AddRange(bs);
            ///////////////////////////////////////


            /*Verify(1 Bytes)*/
            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            /* send to device
             */
            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, bsList);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            List<Pack> PackPackList = new List<Pack>();
            PackPackList.Add(pack);
            return PackPackList;
        }
        /// <summary>
        /// Writes the serial field. The header declares 16 bytes and snArray is appended whole, so
        /// snArray must hold exactly 16 bytes for the payload to match its own count.
        /// </summary>
        public static List<Pack> NewPackWriteSn(ref ProductDspp prod)
        {
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            string name = PackWName(prod, "Sn");
            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
            
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            //3-write "SN",
            ushort opNum = 16;
            uint opAddr = PackDspBase.AddrSerial;
            bsList.Add(0x57);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));
            bsList.AddRange(prod.snArray);

            /*Verify(1 Bytes)*/
            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            /* send to device
             */
            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, bsList);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            List<Pack> PackPackList = new List<Pack>();
            PackPackList.Add(pack);
            return PackPackList;
        }
        /// <summary>
        /// Reads or writes the 64-byte calc block at AddrCalc__. The third Pack argument is 0 here,
        /// not TimeMs.Get() + 5 as in most single-frame builders.
        /// </summary>
        public static List<Pack> NewPackCalc(ref ProductDspp prod, OpCode op)
        {
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            string name = PackOName(prod, op, "Calc");
            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
            
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            ushort opNum = 64;
            uint opAddr = PackDspBase.AddrCalc__;
            bsList.Add((byte)op);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            if (op == OpCode.Writ)
            {
                byte[] bs = new byte[opNum];

                // The local calcPara.arry begins with a 6-byte prefix that ResOrder_Calc__ fills:
                // startBlock in bytes 0..3 and a CRC in bytes 4..5. Starting at 6 sends only the
                // data bytes, so the array must hold at least 70 bytes.
                System.Buffer.BlockCopy(prod.calcPara.arry, 6, bs, 0, opNum);
                bsList.AddRange(bs);
            }
            /*Verify(1 Bytes)*/
            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            /* send to device
             */
            Pack pack = new Pack(ref prod, name, 0, 0, bsList);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            List<Pack> PackPackList = new List<Pack>();
            PackPackList.Add(pack);
            return PackPackList;
        }
        /// <summary>
        /// Polls three values in one frame: the status block, the one-byte mute value and the
        /// one-byte SDPSW value. ResOrder sends each reply by its address to ResOrder_Status
        /// (decoded into StateDspp), ResOrder_Mute__ or ResOrder_SDPSW_.
        /// </summary>
        public static List<Pack> NewPackStatus(ref ProductDspp prod)
        {
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            string name = PackRName(prod, "Status");
            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
            
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            //1-read Status
            uint opAddr = PackDspBase.AddrStatus;
            ushort opNum = 53;
            // Builds whose Build.ver falls in the half-open range [0x04030000, 0x05000000) get an
            // 85-byte status read instead of 53. ResOrder still routes the reply by its start
            // address, AddrStatus, and ResOrder_Status sizes the conversion from StateDspp, not
            // from this count.
            if (prod.Build.ver >= 0x04030000 && prod.Build.ver < 0x05000000)//  支持读取85字节只读状态标志
                opNum = 85;
            
            bsList.Add(0x52);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));

            //2-read Mute
            opNum = 1;
            opAddr = PackDspBase.AddrMute__;
            bsList.Add(0x52);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));
            //3-read bat PowerOn
            opNum = 1;
            opAddr = PackDspp.AddrSDPSW;
            bsList.Add(0x52);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));
            
            /*Verify(1 Bytes)*/
            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            /* send to device
             */
            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, bsList);
            pack.sendCount = 1;
            pack = PublicVar.devices.AddPack(prod.io, pack);

            List<Pack> PackPackList = new List<Pack>();
            PackPackList.Add(pack);
            return PackPackList;
        }
        /// <summary>
        /// Writes prod.remoteMute as a single byte to the mute address; the device's own value
        /// comes back through NewPackStatus into StatusMute, not into remoteMute.
        /// </summary>
        public static List<Pack> NewPackWriteMute(ref ProductDspp prod)
        {
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            string name = PackWName(prod, "Mute");

            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
            
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            ushort opNum;
            uint opAddr;
            //1-write Mute
            opNum = 1;
            opAddr = PackDspBase.AddrMute__;
            bsList.Add(0x57);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));
            bsList.Add(prod.remoteMute);

            /*Verify(1 Bytes)*/
            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            /* send to device
             */
            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, bsList);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            List<Pack> PackPackList = new List<Pack>();
            PackPackList.Add(pack);
            return PackPackList;
        }
        /// <summary>
        /// Reads or writes the additional-data block. Its length is the current size of
        /// prod.additional.array, so the read count and the write payload both follow that array.
        /// </summary>
        public static List<Pack> NewPackAdditi(ref ProductDspp prod, OpCode op)
        {
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            string name = PackOName(prod, op, "Additi");

            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
            
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            // ResOrder_Addit_ copies a reply back into the same array, never past its length, so
            // this count and the stored array stay the same size.
            ushort opNum = (ushort)(prod.additional.array.Length);
            uint opAddr = PackDspp.AddrAddit;
            bsList.Add((byte)op);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));


            if (op == OpCode.Writ)
            {
                bsList.AddRange(prod.additional.array);
            }

            /*Verify(1 Bytes)*/
            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            /* send to device
             */
            Pack pack = new Pack(ref prod, name, 0, 0, bsList);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            List<Pack> PackPackList = new List<Pack>();
            PackPackList.Add(pack);
            return PackPackList;
        }

        /// <summary>
        /// Writes a (volume, source) pair for each channel selected in the low four bits of ch, all
        /// in one frame. Bits above bit 3 are ignored. A ch of 0 still queues a frame that holds
        /// only the prefix, the checksum and the closing byte.
        /// </summary>
        public static List<Pack> NewPackSourceVolumeWrite(ref ProductDspp prod, uint ch, byte source, byte volume)
        {
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            string name = PackOName(prod, OpCode.Writ, "SourceVolume");

            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));

            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            for (ushort i = 0; i < 4; i++)
            {
                if ((ch & (1 << i))!=0)
                {
                    ushort opNum = 2;
                    // Channel i goes to AddrAlias + 0x210 + 2*i. For example, ch = 0b0101 gives
                    // two operations, at AddrAlias + 0x210 and AddrAlias + 0x214.
                    uint opAddr = PackDspp.AddrAlias + 0x210 + i + i;
                    bsList.Add(0x57);
                    bsList.AddRange(BitConverter.GetBytes(opAddr));
                    bsList.AddRange(BitConverter.GetBytes(opNum));
                    // In the payload, volume comes before source, the reverse of the parameter
                    // order.
                    bsList.Add(volume);
                    bsList.Add(source);
                }
            }

            /*Verify(1 Bytes)*/
            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            /* send to device
             */
            Pack pack = new Pack(ref prod, name, 0, 0, bsList);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            List<Pack> PackPackList = new List<Pack>();
            PackPackList.Add(pack);
            return PackPackList;
        }

        /// <summary>
        /// Queues a reset write of one zero byte at AddrReset with sendCount 1. It returns nothing,
        /// so unlike the other writers the caller gets no Pack list to follow.
        /// </summary>
        public static void NewPackReset(ref ProductDspp prod)
        {
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            string name = PackWName(prod, "Reset");
            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
            
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            ushort opNum = 1;
            uint opAddr = PackDspp.AddrReset;
            bsList.Add(0x57);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));
            bsList.Add(0x00);

            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            Pack pack = new Pack(ref prod, name, 0, 0, bsList);
            pack.sendCount = 1;
            pack = PublicVar.devices.AddPack(prod.io, pack);
        }
        /// <summary>
        /// 调用预设
        /// </summary>
        public static List<Pack> NewPackCallPreset(ref ProductDspp prod, ushort para)
        {
            // Calls a stored preset by writing the 2-byte para to AddrCall_. The Pack gets 6000 as
            // its fourth argument, the largest value any builder here passes in that position.
            // AskOrder_Call__ uses only the first payload byte, which in BitConverter's
            // little-endian order on usual hardware is the low byte of para.
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            // The preset number goes into the pack name, e.g. para 3 gives the suffix
            // "Write.PresetNum3".
            string name = PackWName(prod, "PresetNum" + para.ToString());
            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
            
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            ushort opNum = 2;
            uint opAddr = PackDspp.AddrCall_;
            bsList.Add(0x57);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));
            bsList.AddRange(BitConverter.GetBytes(para));

            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            Pack pack = new Pack(ref prod, name, 0, 6000, bsList);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            List<Pack> PackPackList = new List<Pack>();
            PackPackList.Add(pack);
            return PackPackList;
        }
        /// <summary>
        /// Asks the device to store presets. Op 0 names the pack ".Swap" and passes 2000 as its
        /// delay argument; any other op names it ".Copy" and passes 4000. Only the low bytes of
        /// para and op are sent. Example: para 3 and op 1 give payload 03 01 and the suffix
        /// "Para3.Copy".
        /// </summary>
        public static List<Pack> NewPackSavePara(ref ProductDspp prod, int para, int op)
        {
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            int HandleDelay = (op == 0) ? (2000) : (4000);
            string name = PackWName(prod, "Para" + para.ToString() + ((op == 0) ? (".Swap"):(".Copy")) );
            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
            
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            ushort opNum = 2;
            uint opAddr = PackDspp.AddrSave_;
            bsList.Add(0x57);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));
            // AskOrder_Save__ reads these two bytes as the target slot and the mode; a mode other
            // than 0 or 1 is logged as an error there and changes nothing.
            bsList.Add((byte)para);
            bsList.Add((byte)op);

            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, HandleDelay, bsList);
            pack.sendCount = 1;
            pack = PublicVar.devices.AddPack(prod.io, pack);

            List<Pack> PackPackList = new List<Pack>();
            PackPackList.Add(pack);
            return PackPackList;
        }

        /// <summary>
        /// Writes prod.remotePower as one byte to AddrSDPSW; the value read back through
        /// NewPackStatus is stored in StatusPower, a different field.
        /// </summary>
        public static List<Pack> NewPackWriteSDPSW(ref ProductDspp prod)
        {
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            string name = PackWName(prod, "SDPSW");

            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
            
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            ushort opNum;
            uint opAddr;
            //1-write SDPSW
            opNum = 1;
            opAddr = PackDspp.AddrSDPSW;
            bsList.Add(0x57);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));
            bsList.Add(prod.remotePower);

            /*Verify(1 Bytes)*/
            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            /* send to device
             */
            Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, bsList);
            pack = PublicVar.devices.AddPack(prod.io, pack);

            List<Pack> PackPackList = new List<Pack>();
            PackPackList.Add(pack);
            return PackPackList;
        }
        /// <summary>
        /// Queues a two-byte zero write to AddrIdify. The Pack returned by AddPack is discarded
        /// because the method returns nothing.
        /// </summary>
        public static void NewPackIdentify(ref ProductDspp prod)
        {
            byte RECEVS_BUS_ID = prod.id;
            List<byte> bsList = new List<byte>();
            string name = PackWName(prod, "Identify");
            bsList.Add(0x02);
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
            bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
            /*13.修订后的协议---2023년3월14일--修改*/
            /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
            bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
            bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

            ushort opNum = 2;
            uint opAddr = PackDspp.AddrIdify;
            bsList.Add(0x57);
            bsList.AddRange(BitConverter.GetBytes(opAddr));
            bsList.AddRange(BitConverter.GetBytes(opNum));
            bsList.AddRange(BitConverter.GetBytes((ushort)0));

            bsList.Add(Cacl.Eor(bsList, bsList.Count));
            bsList.Add(0x03);

            Pack pack = new Pack(ref prod, name, 0, 0, bsList);
            PublicVar.devices.AddPack(prod.io, pack);
        }
        /// <summary>
        /// Reads, writes or CRC-checks nums bytes of the scheme image from offset, with one
        /// operation per frame. Reads take 0x800 bytes per frame, writes take OnceMax(prod), and a
        /// CRC request covers the whole range in one frame. The list is empty if prod or its scheme
        /// image is null, or after a message box for any other opcode.
        /// </summary>
        public static List<Pack> NewPackSchmeArea(ref ProductDspp prod, uint offset, ushort nums, OpCode op)
        {
            List<byte> bsList = new List<byte>();
            List<Pack> PackPackList = new List<Pack>();
            if (prod == null || prod.schmeArea.arry == null)
            {
                return PackPackList;
            }

            /*校验命令需要延时*/
            int oDelay = (op == OpCode.RCRC) ? 500 : 0;
            byte RECEVS_BUS_ID = prod.id;
            uint opAddr;
            uint begAddr = 0;
            ushort opNum;
            ushort opOnce = 0;
            string name;
            string str = PackDspp.PackOName(prod, op, "SchmeArea");
            switch (op)
            {
                case OpCode.Read:
                    opOnce = 0x800;
                    break;
                case OpCode.Writ:
                    /*分包*/
                    opOnce = OnceMax(prod);
                    break;
                case OpCode.RCRC:
                    /*一包*/
                    opOnce = nums;
                    break;
                default:
                    MessageBox.Show(str + " opCode Error");
                    return PackPackList;
            }
            // The do-while runs at least once, so nums = 0 still queues one frame with a zero
            // count.
            do
            {
                bsList.Clear();
                bsList.Add(0x02);
                bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
                bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
                
                /*13.修订后的协议---2023년3월14일--修改*/
                /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
                bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
                bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/


                // nums and begAddr never pass 65535, so the remainder fits the ushort. Example: a
                // 600-byte write with a 256-byte chunk size gives 0x100, 0x100 and 0x58 at offsets
                // 0, 0x100 and 0x200.
                opNum = (ushort)(nums - begAddr);
                opNum = (opNum < opOnce) ? opNum : opOnce;
                name = string.Format("{0}.0x{1:X}.0x{2:X}", str, offset + begAddr, opNum);
                // The device address and the payload index both use offset + begAddr, so the local
                // scheme image and the device area share offsets.
                opAddr = (uint)(PackDspp.AddrSchme + offset + begAddr);

                bsList.Add((byte)op);
                bsList.AddRange(BitConverter.GetBytes(opAddr));
                bsList.AddRange(BitConverter.GetBytes(opNum));
                if (op == OpCode.Writ)
                {
                    byte[] bbs = new byte[opNum];
                    // Array.Copy throws if offset + begAddr + opNum passes the end of
                    // schmeArea.arry; any chunks already handed to AddPack stay queued.
                    System.Array.Copy(prod.schmeArea.arry, offset + begAddr, bbs, 0, opNum);
                    bsList.AddRange(bbs);
                }
                // Adding opNum here is what ends the loop: the chunk that brings begAddr up to
                // nums is the last one.
                begAddr += opNum;
                /*Verify(1 Bytes)*/
                bsList.Add(Cacl.Eor(bsList, bsList.Count));
                bsList.Add(0x03);

                Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, oDelay, bsList);
                pack = PublicVar.devices.AddPack(prod.io, pack);
                PackPackList.Add(pack);
            } while (begAddr < nums);
            return PackPackList;
        }

        /// <summary>
        /// 读/写预设的偏置地址
        /// </summary>
        public static List<Pack> NewPackParaArea(ref ProductDspp prod, int no, uint offset, ushort nums, OpCode op)
        {
            // Reads, writes or CRC-checks part of preset slot no on the device, in frames sized
            // the same way as the scheme builder. Write payloads come from prod.paraArea.arry, the
            // working image, not from paraAreaArray[no].
            List<byte> bsList = new List<byte>();
            List<Pack> PackPackList = new List<Pack>();
            if (prod == null)
            {
                return PackPackList;
            }

            // Only CRC frames get 500 as the delay argument; reads and writes pass 0.
            int oDelay = OpCode.RCRC == op ? 500 : 0;
            byte RECEVS_BUS_ID = prod.id;
            string name;
            string str = PackOName(prod, op, string.Format(@"ParaArea[{0}]", no));
            uint opAddr;
            uint begAddr = 0;
            ushort opNum;
            ushort opOnce = 0;
            switch (op)
            {
                case OpCode.Read:
                    /*分包*/
                    opOnce = 0x800;
                    // A failed slot check shows a message box and returns an empty list, so no
                    // frame is queued for a bad slot number.
                    if (no > prod.state.can_use_para_num)
                    {
                        MessageBox.Show(str + "no >num");
                        return PackPackList;
                    }
                    break;
                case OpCode.Writ:
                    /*分包*/
                    opOnce = OnceMax(prod);
                    // Writes accept only no equal to state.can_use_para_num, which matches
                    // AskOrder_Para__, where that slot is the only writable one; reads and CRC
                    // accept any slot up to it.
                    if (no != prod.state.can_use_para_num)
                    {
                        MessageBox.Show(str + "no!=num");
                        return PackPackList;
                    }
                    break;
                case OpCode.RCRC:
                    /*一包*/
                    opOnce = nums;
                    if (no > prod.state.can_use_para_num)
                    {
                        MessageBox.Show(str + "no >num");
                        return PackPackList;
                    }
                    break;
                default:
                    MessageBox.Show(str + " opCode Error");
                    return PackPackList;
            }
            do
            {
                bsList.Clear();
                bsList.Add(0x02);
                bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
                bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
                
                /*13.修订后的协议---2023년3월14일--修改*/
                /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
                bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
                bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/


                opNum = (ushort)(nums - begAddr);
                if (opNum > opOnce)
                {
                    opNum = opOnce;
                }
                name = string.Format("{0}.0x{1:X}.0x{2:X}", str, offset + begAddr, opNum);
                // Slots sit at a 20 KiB stride: no = 2 with offset 0x100 gives 0x05010000 + 0xA000
                // + 0x100 = 0x0501A100. ResOrder_Para__ and AskOrder_Para__ divide by
                // DsppParaArea.Size to recover no, so that size must equal this stride.
                opAddr = (uint)(PackDspp.AddrPara_ + 20 * 1024 * no) + offset + begAddr;

                bsList.Add((byte)op);
                bsList.AddRange(BitConverter.GetBytes(opAddr));
                bsList.AddRange(BitConverter.GetBytes(opNum));
                if (op == OpCode.Writ)
                {
                    byte[] bbs = new byte[opNum];
                    // The same offset + begAddr that sets the device address also indexes the
                    // working image, so the two stay aligned byte for byte.
                    System.Array.Copy(prod.paraArea.arry, offset + begAddr, bbs, 0, opNum);
                    bsList.AddRange(bbs);
                }

                begAddr += opNum;
                /*Verify(1 Bytes)*/
                bsList.Add(Cacl.Eor(bsList, bsList.Count));
                bsList.Add(0x03);

                /* send to device
                 */
                Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, oDelay, bsList);
                pack = PublicVar.devices.AddPack(prod.io, pack);
                PackPackList.Add(pack);

            } while (begAddr < nums);

            return PackPackList;
        }
        /// <summary>
        /// Copies a whole local preset image, paraAreaArray[no_src], into device slot no_des in
        /// 256-byte writes, whatever OnceMax says. no_src must not exceed state.can_use_para_num
        /// and no_des must equal it; if either check fails, a message box is shown and the list is
        /// empty.
        /// </summary>
        public static List<Pack> NewPackParaAreaWrite(ref ProductDspp prod,byte no_src,byte no_des)
        {
            List<byte> bsList = new List<byte>();
            List<Pack> PackPackList = new List<Pack>();
            if (prod == null)
            {
                return PackPackList;
            }

            byte RECEVS_BUS_ID = prod.id;
            uint opAddr;
            uint begAddr = 0;
            // The image size is narrowed to ushort, so DsppParaArea.Size must fit in 16 bits; the
            // number of frames is that size divided by 256, rounded up.
            uint endAddr = (ushort)DsppParaArea.Size;
            ushort opNum;
            ushort opOnce = 256;
            OpCode op = OpCode.Writ;
            string name;
            string str = PackOName(prod, op, string.Format(@"ParaArea[{0}]", no_des));
            if (no_src > prod.state.can_use_para_num)
            {
                MessageBox.Show("Write StorageArea Src  = " + no_src);
                return PackPackList;
            }
            if (no_des != prod.state.can_use_para_num)
            {
                MessageBox.Show("Write StorageArea Dest = " + no_des);
                return PackPackList;
            }
            do
            {
                bsList.Clear();
                bsList.Add(0x02);
                bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
                bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
                
                /*13.修订后的协议---2023년3월14일--修改*/
                /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
                bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
                bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/


                opNum = (ushort)(endAddr - begAddr);
                if (opNum > opOnce)
                {
                    opNum = opOnce;
                }
                name = string.Format("{0}.0x{1:X}.0x{2:X}", str, begAddr, opNum);
                // Every chunk goes to AddrPara_ + 20 * 1024 * no_des + begAddr, the same slot
                // layout NewPackParaArea uses.
                opAddr = (uint)(PackDspp.AddrPara_ + 20 * 1024 * no_des) + begAddr;

                bsList.Add((byte)op);
                bsList.AddRange(BitConverter.GetBytes(opAddr));
                bsList.AddRange(BitConverter.GetBytes(opNum));

                byte[] bbs = new byte[opNum];
                // paraAreaArray[no_src] must already hold a full image, or the copy throws after
                // the earlier chunks have been queued.
                System.Array.Copy(prod.paraAreaArray[no_src].arry, begAddr, bbs, 0, opNum);
                bsList.AddRange(bbs);

                begAddr += opNum;
                /*Verify(1 Bytes)*/
                bsList.Add(Cacl.Eor(bsList, bsList.Count));
                bsList.Add(0x03);

                Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, 0, bsList);
                pack = PublicVar.devices.AddPack(prod.io, pack);
                PackPackList.Add(pack);

            } while (begAddr < endAddr);

            return PackPackList;
        }

        /// <summary>
        /// 读取各组预设的名字与校验
        /// </summary>
        /// <param name="prod"></param>
        /// <param name="nonum">预设组数</param>
        public static List<Pack> NewPackParaAreaNameRead(ref ProductDspp prod, int nonum)
        {
            // Reads the name and the 2-byte CRC of presets 0 to nonum-1, packing many 7-byte read
            // operations into each frame. Each reply comes back with its own address, and
            // ResOrder_Para__ stores it in paraName[no] and paraPcrc[no]. If nonum is 0 or less,
            // preset 0 is still read once, because the exit check comes after the first operation
            // is added.
            List<byte> bsList = new List<byte>();
            List<Pack> PackPackList = new List<Pack>();

            // 指定读取的逻辑位置
            ushort opBaseAddr = (ushort)DsppParaTable.name3.addres;
            // name3.length + 2 covers the name field and the 2-byte CRC stored right after it,
            // which ResOrder_Para__ reads from that same position.
            ushort opNums = (ushort)(DsppParaTable.name3.length + 2);//预设名字与校验2字节

            OpCode op = OpCode.Read;
            if (prod == null)
            {
                return PackPackList;
            }
            int oDelay = 500;
            byte RECEVS_BUS_ID = prod.id;
            string name = string.Empty;
            string str = PackRName(prod, "ParaArea");

            int beg_i = 0;
            uint opAddr;
            for (int i = 0; ; i++)
            {
                // An empty list marks the start of a new frame; the Clear() after each flush
                // brings the loop back here for the next preset.
                if (bsList.Count == 0)
                {
                    //偏移表：保存起始
                    beg_i = i;

                    bsList.Add(0x02);
                    bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
                    bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
                    
                    /*13.修订后的协议---2023년3월14일--修改*/
                    /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
                    bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
                    bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

                }

                //实际地址（预设地址+预设组索引+本组blockAddr）
                opAddr = (uint)(PackDspp.AddrPara_ + 20 * 1024 * i + opBaseAddr);

                // Each entry reads from AddrPara_ + 20 * 1024 * i + the name offset, so preset i's
                // name sits at the same in-slot offset in every slot.
                bsList.Add((byte)op);                   //Op
                bsList.AddRange(BitConverter.GetBytes(opAddr));       //actual Addr
                bsList.AddRange(BitConverter.GetBytes(opNums));       //nums


                /*当读指令达到120字节或者已到最后一组预设，就发送*/
                if (bsList.Count >= 120 || (i + 1) >= nonum)
                {
                    bsList.Add(Cacl.Eor(bsList, bsList.Count));
                    //包尾
                    bsList.Add(0x03);

                    // The name shows the first and last preset of the frame, e.g. presets 0 to 15
                    // give the suffix "ParaArea[00-15].Name".
                    name = string.Format("{0}[{1:D2}-{2:D2}].Name", str, beg_i, i);
                    Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, oDelay, bsList);
                    // Each name frame waits 500 longer than its default resWaitTime, is sent with
                    // sendCount 1, and also carries the 500 delay argument.
                    pack.resWaitTime += 500;
                    pack.sendCount = 1;
                    pack = PublicVar.devices.AddPack(prod.io, pack);

                    PackPackList.Add(pack);

                    if ((i + 1) >= nonum)
                    {
                        // The loop header has no bound, so this break is its only exit.
                        break;
                    }
                    bsList.Clear();
                }
            }
            return PackPackList;

        }


        /// <summary>
        /// Reads, writes or CRC-checks nums bytes of the device cache window at AddrCache + offset.
        /// Chunking follows the other area builders: 0x800 for reads, OnceMax for writes, one frame
        /// for CRC. An unknown opcode returns an empty list without a message box.
        /// </summary>
        public static List<Pack> NewPackParaCache(ref ProductDspp prod, uint offset, ushort nums, OpCode op)
        {
            List<byte> bsList = new List<byte>();
            List<Pack> PackPackList = new List<Pack>();
            if (prod == null)
            {
                return PackPackList;
            }
            byte RECEVS_BUS_ID = prod.id;
            int oDelay = 0;
            // CRC frames here get 3000 as the delay argument, the largest CRC delay in this class;
            // reads and writes pass 0.
            oDelay = (OpCode.RCRC == op) ? (3000) : 0;
            uint opAddr;
            uint begAddr = 0;
            ushort opNum;
            ushort opOnce = 0;
            string name;
            string str = PackOName(prod, op, "Cache");
            switch (op)
            {
                case OpCode.Read:
                    /*分包*/
                    opOnce = 0x800;
                    break;
                case OpCode.Writ:
                    /*分包*/
                    opOnce = OnceMax(prod);
                    break;
                case OpCode.RCRC:
                    /*校验，一包*/
                    opOnce = nums;
                    break;
                default:
                    return PackPackList;
            }
            do
            {
                bsList.Clear();
                bsList.Add(0x02);
                bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
                bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
                
                /*13.修订后的协议---2023년3월14일--修改*/
                /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
                bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
                bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

                opNum = (ushort)(nums - begAddr);
                if (opNum > opOnce)
                {
                    opNum = opOnce;
                }
                name = string.Format("{0}.0x{1:X}.0x{2:X}", str, offset + begAddr, opNum);
                opAddr = (uint)(PackDspp.AddrCache + offset + begAddr);

                bsList.Add((byte)op);
                bsList.AddRange(BitConverter.GetBytes(opAddr));
                bsList.AddRange(BitConverter.GetBytes(opNum));
                if (op == OpCode.Writ)
                {
                    byte[] bbs = new byte[opNum];
                    // The write payload comes from paraArea.arry at offset + begAddr, the same
                    // offset as the cache address. It is not shifted by para.addres the way
                    // AskOrder_Cache_ maps cache offsets into the image.
                    System.Array.Copy(prod.paraArea.arry, offset + begAddr, bbs, 0, opNum);
                    bsList.AddRange(bbs);
                }
                begAddr += opNum;
                /*Verify(1 Bytes)*/
                bsList.Add(Cacl.Eor(bsList, bsList.Count));
                bsList.Add(0x03);

                /* send to device
                 */
                Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, oDelay, bsList);
                pack = PublicVar.devices.AddPack(prod.io, pack);
                PackPackList.Add(pack);
            } while (begAddr < nums);
            return PackPackList;
        }
        /// <summary>
        /// Writes an arbitrary byte array into the cache window at AddrCache + offset, in OnceMax
        /// chunks. Example: 700 bytes with a 256-byte chunk size give chunks of 256, 256 and 188.
        /// An empty array still queues one zero-count frame because of the do-while.
        /// </summary>
        public static List<Pack> NewPackParaCacheWrite(ref ProductDspp prod, uint offset, byte[] data, int delayTime)
        {
            List<byte> bsList = new List<byte>();
            List<Pack> PackPackList = new List<Pack>();
            if (prod == null)
            {
                return PackPackList;
            }
            // Every chunk gets the same third Pack argument, computed once before the loop, and 0
            // as its delay argument.
            int oDelay = TimeMs.Get() + delayTime;
            byte RECEVS_BUS_ID = prod.id;
            uint opAddr;
            uint begAddr = 0;
            ushort opNum;
            // data.Length is narrowed to ushort, so data must be shorter than 65536 bytes for
            // every byte to be sent.
            ushort endAddr = (ushort)data.Length;
            ushort opOnce = OnceMax(prod);
            string name;
            string str = PackWName(prod, "Cache");
            do
            {
                bsList.Clear();
                bsList.Add(0x02);
                bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
                bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
                
                /*13.修订后的协议---2023년3월14일--修改*/
                /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
                bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
                bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

                // The opcode byte is added before opNum is worked out, but it still comes before
                // the address and count in the frame, as in the other builders.
                bsList.Add((byte)OpCode.Writ);
                opNum = (ushort)((endAddr - begAddr < opOnce) ? endAddr - begAddr : opOnce);
                name = string.Format("{0}.0x{1:X}.0x{2:X}", str, offset + begAddr, opNum);
                opAddr = (uint)(PackDspp.AddrCache + offset + begAddr);

                byte[] bbs = new byte[opNum];
                System.Array.Copy(data, begAddr, bbs, 0, opNum);

                bsList.AddRange(BitConverter.GetBytes(opAddr));
                bsList.AddRange(BitConverter.GetBytes(opNum));
                bsList.AddRange(bbs);
                bsList.Add(Cacl.Eor(bsList, bsList.Count));
                bsList.Add(0x03);
                begAddr += opNum;

                /* send to device
                 */
                Pack pack = new Pack(ref prod, name, oDelay, 0, bsList);
                pack = PublicVar.devices.AddPack(prod.io, pack);
                PackPackList.Add(pack);
            } while (begAddr < endAddr);

            return PackPackList;
        }



        /// <summary>
        /// Reads or writes nums bytes of the MCU image at AddrMcu__ + offset; CRC requests go
        /// through NewPackMcuAreaRCRC instead. Any other opcode shows a message box and returns an
        /// empty list, as does a null prod or an MCU size of 0.
        /// </summary>
        public static List<Pack> NewPackMcuArea(ref ProductDspp prod, uint offset, uint nums, OpCode op)
        {
            List<byte> bsList = new List<byte>();
            List<Pack> PackPackList = new List<Pack>();
            if (prod == null || prod.mcu.Size == 0)
            {
                return PackPackList;
            }

            /*校验命令需要延时*/
            int oDelay = (OpCode.RCRC == op) ? 500 : 0;
            byte RECEVS_BUS_ID = prod.id;
            uint opAddr;
            uint begAddr = 0;
            uint opNum;
            uint opOnce = 0;
            string name;
            string str = PackOName(prod, op, "McuArea");
            switch (op)
            {
                case OpCode.Read:
                    opOnce = 0x800;
                    break;
                case OpCode.Writ:
                    /*分包*/
                    opOnce = OnceMax(prod);
                    break;
                default:
                    MessageBox.Show(str + " opCode Error");
                    return PackPackList;
            }
            do
            {
                bsList.Clear();
                bsList.Add(0x02);
                bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
                bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
                
                /*13.修订后的协议---2023년3월14일--修改*/
                /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
                bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
                bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/


                // Counts are kept in uint so nums may exceed 65535 across frames. Each chunk is at
                // most 0x800 bytes, so casting the frame count to ushort below keeps its value.
                opNum = nums - begAddr;
                opNum = (opNum < opOnce) ? opNum : opOnce;
                name = string.Format("{0}.0x{1:X}.0x{2:X}", str, offset + begAddr, opNum);
                opAddr = (uint)(PackDspp.AddrMcu__ + offset + begAddr);

                bsList.Add((byte)op);
                bsList.AddRange(BitConverter.GetBytes(opAddr));
                bsList.AddRange(BitConverter.GetBytes((ushort)opNum));
                if (op == OpCode.Writ)
                {
                    byte[] bbs = new byte[opNum];
                    // The write payload comes from arry_mcu at the same offset used for the device
                    // address, so the image must cover offset + nums.
                    System.Array.Copy(prod.mcu.arry_mcu, offset + begAddr, bbs, 0, opNum);
                    bsList.AddRange(bbs);
                }
                begAddr += opNum;
                /*Verify(1 Bytes)*/
                bsList.Add(Cacl.Eor(bsList, bsList.Count));
                bsList.Add(0x03);

                Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, oDelay, bsList);
                pack = PublicVar.devices.AddPack(prod.io, pack);
                PackPackList.Add(pack);
            } while (begAddr < nums);
            return PackPackList;
        }
        /// <summary>
        /// Requests CRCs over nums bytes of the MCU image in 0x1000-byte slices, up to 32 CRC
        /// operations per frame, so one frame covers at most 0x20000 bytes. Example: nums = 0x30000
        /// gives two frames, one with 32 operations over 0x0–0x20000 and one with 16 over the rest.
        /// Each frame gets sendCount 1 and 2000 as its delay argument.
        /// </summary>
        public static List<Pack> NewPackMcuAreaRCRC(ref ProductDspp prod, uint offset, uint nums)
        {
            List<byte> bsList = new List<byte>();
            List<Pack> PackPackList = new List<Pack>();
            if (prod == null || prod.mcu.Size == 0)
            {
                return PackPackList;
            }
            /*校验命令需要延时*/
            int oDelay = 2000;
            byte RECEVS_BUS_ID = prod.id;
            uint opAddr;
            uint begAddr = 0;
            uint begPktA = 0;
            uint begPktB;
            uint opNum;
            uint opOnce = 0x1000;
            OpCode op = OpCode.RCRC;
            string name;
            string str = PackOName(prod, op, "McuArea");
            do
            {
                bsList.Clear();
                bsList.Add(0x02);
                bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID / 10 + '0')));
                bsList.Add((byte)((RECEVS_BUS_ID == 0) ? ('F') : (RECEVS_BUS_ID % 10 + '0')));
                
                /*13.修订后的协议---2023년3월14일--修改*/
                /*随机烧写过2字节的布署设备唯一的ID号（也不排除程序相同却需要特殊字节方式的设备）*/
                bsList.Add(PackDspp.Fixed);     /*修订后的G协议约定 版本*/
                bsList.AddRange(BitConverter.GetBytes(UID)); /*ID an integral part of OP code*/

                // begPktB counts the operations in the current frame; the inner loop stops at 32
                // or at the end of the range, whichever comes first.
                begPktB = 0;
                do
                {
                    opNum = nums - begAddr;
                    opNum = (opNum < opOnce) ? opNum : opOnce;
                    opAddr = (uint)(PackDspp.AddrMcu__ + offset + begAddr);

                    bsList.Add((byte)op);
                    bsList.AddRange(BitConverter.GetBytes(opAddr));
                    bsList.AddRange(BitConverter.GetBytes((ushort)opNum));
                    begAddr += opNum;
                } while (++begPktB < 32 && begAddr < nums);
                // begPktA holds the first offset of this frame, so begAddr - begPktA is the span
                // the frame covers, which the name shows in hex.
                name = string.Format("{0}.0x{1:X}.0x{2:X}", str, offset + begPktA, begAddr - begPktA);
                /*Verify(1 Bytes)*/
                bsList.Add(Cacl.Eor(bsList, bsList.Count));
                bsList.Add(0x03);

                Pack pack = new Pack(ref prod, name, TimeMs.Get() + 5, oDelay, bsList);
                pack.sendCount = 1;
                pack = PublicVar.devices.AddPack(prod.io, pack);
                PackPackList.Add(pack);
                begPktA = begAddr;
            } while (begAddr < nums);
            return PackPackList;
        }



        /// <summary>
        /// Stores a read reply as Ident1: the bytes are decoded as UTF-8 and every NUL is removed,
        /// which undoes the zero padding NewPackWriteIdent1 adds. Replies with any opcode other
        /// than 0x52 are ignored, and the property is assigned only when the text differs.
        /// </summary>
        private static void ResOrder_Ident1(ref ProductDspp product, Order order, ref string message)
        {
            if (order.opCode != 0x52)
                return;
            string ss = Encoding.UTF8.GetString(order.data);
            ss = ss.Replace("\0", "");
            if (product.Ident1 != ss)
            {
                product.Ident1 = ss;
            }
        }
        /// <summary>
        /// Passes the raw reply bytes to SnSet unchanged; only replies with opcode 0x52 are used.
        /// </summary>
        private static void ResOrder_Serial(ref ProductDspp product, Order order, ref string message)
        {
            if (order.opCode != 0x52)
                return;
            product.SnSet(order.data);
        }
        /// <summary>
        /// Same handling as ResOrder_Ident1 for Ident2: UTF-8 decode, strip NULs, assign only on
        /// change.
        /// </summary>
        private static void ResOrder_Ident2(ref ProductDspp product, Order order, ref string message)
        {
            if (order.opCode != 0x52)
                return;
            string ss = Encoding.UTF8.GetString(order.data);
            ss = ss.Replace("\0", "");
            if (product.Ident2 != ss)
            {
                product.Ident2 = ss;
            }
        }
        /// <summary>
        /// Decodes the build string as ASCII, unlike the UTF-8 ident fields, and strips NULs;
        /// OnceMax later searches this text for its target marker.
        /// </summary>
        private static void ResOrder_Build_(ref ProductDspp product, Order order, ref string message)
        {
            if (order.opCode != 0x52)
                return;
            string ss = Encoding.ASCII.GetString(order.data);
            ss = ss.Replace("\0", "");
            if (product.Build.build != ss)
            {
                product.Build.build = ss;
            }
        }
        /// <summary>
        /// Accepts only a read reply whose range ends exactly at CalcParaDspp.Size - 6, the end of
        /// the data part; replies that stop short change nothing. It rebuilds the 6-byte local
        /// prefix, copies the data after it and refreshes the fields with ArryToData.
        /// </summary>
        private static void ResOrder_Calc__(ref ProductDspp product, Order order, ref string message)
        {
            uint addr = order.opAddr - PackDspBase.AddrCalc__;
            if (order.opCode != 0x52)
                return;
            if (addr + order.nums == CalcParaDspp.Size - 6)
            {
                // The prefix CRC is CRC16_1021 with seed 0 over the reply data alone; startBlock
                // fills bytes 0..3 and the CRC bytes 4..5.
                ushort crc = CRC.CRC16_1021(0, order.data, 0, order.nums);
                System.Buffer.BlockCopy(BitConverter.GetBytes(CalcParaBase.startBlock), 0, product.calcPara.arry, 0, 4);
                System.Buffer.BlockCopy(BitConverter.GetBytes(crc), 0, product.calcPara.arry, 4, 2);
                System.Buffer.BlockCopy(order.data, 0, product.calcPara.arry, 6, (int)order.nums);
                product.calcPara.ArryToData();
            }
        }
        /// <summary>
        /// Converts the reply into StateDspp using the struct's marshalled size as the length, so
        /// the 53- or 85-byte request count does not set how much is read. The whole state is
        /// replaced, including can_use_para_num and preset, which other methods here depend on.
        /// </summary>
        private static void ResOrder_Status(ref ProductDspp product, Order order, ref string message)
        {
            if (order.opCode != 0x52)
                return;
            int length = Marshal.SizeOf(product.state);
            product.state = (StateDspp)Converter.BytesToStruct(order.data, length, typeof(StateDspp));
        }
        /// <summary>
        /// Acts only on read replies whose offset and length both match a table entry exactly. A
        /// changed Alias1 is stored and announced with an M_PRODUCT_IDENT message that carries the
        /// product; an unchanged name raises no event. A keydir reply sets keyDir from its first
        /// byte.
        /// </summary>
        private static void ResOrder_Alias_(ref ProductDspp product, Order order, ref string message)
        {
            uint addr = order.opAddr - PackDspp.AddrAlias;
            if (order.opCode != 0x52)
                return;
            if (addr == AlisAreaDsppTable.alias1.addres && order.nums == AlisAreaDsppTable.alias1.length)
            {
                string ss = Encoding.UTF8.GetString(order.data).Replace("\0", "");
                if (product.alisArea.Alias1 != ss)
                {
                    product.alisArea.Alias1 = ss;
                    WindowsFormsDSP.UserMessage.OneValueMessage<ProductBase> arg = new WindowsFormsDSP.UserMessage.OneValueMessage<ProductBase>(product);
                    product.MessageEvent?.Invoke(new WindowsFormsDSP.UserMessage.P2P(WindowsFormsDSP.UserMessage.MsgSource.Product), WindowsFormsDSP.UserMessage.MSG_TYPE.M_PRODUCT_IDENT, arg);
                }
            }
            if (addr == AlisAreaDsppTable.keydir.addres && order.nums == AlisAreaDsppTable.keydir.length)
            {
                product.alisArea.keyDir = order.data[0];
            }
        }
        /// <summary>
        /// Needs a read reply of exactly one byte; that byte becomes StatusMute.
        /// </summary>
        private static void ResOrder_Mute__(ref ProductDspp product, Order order, ref string message)
        {
            if (order.opCode != 0x52)
                return;
            if (order.nums != 1)
                return;
            product.StatusMute = order.data[0];
        }
        /// <summary>
        /// Copies the smallest of the declared count, the received length and the local array size,
        /// so the copy stays inside both arrays; ArryToData then refreshes the decoded fields.
        /// </summary>
        private static void ResOrder_Addit_(ref ProductDspp product, Order order, ref string message)
        {
            if (order.opCode != 0x52)
                return;
            int count = Math.Min(Math.Min((int)order.nums, order.data.Length), product.additional.array.Length);
            System.Buffer.BlockCopy(order.data, 0, product.additional.array, 0, count);
            product.additional.ArryToData();
        }

        /// <summary>
        /// Needs a read reply of exactly one byte, which becomes StatusPower; remotePower is left
        /// unchanged.
        /// </summary>
        private static void ResOrder_SDPSW_(ref ProductDspp product, Order order, ref string message)
        {
            if (order.opCode != 0x52)
                return;
            if (order.nums != 1)
                return;
            product.StatusPower = order.data[0];
        }

        /// <summary>
        /// Copies read replies into schmeArea.arry at their offset from AddrSchme. If the image is
        /// missing or not DsppSchmeArea.Size long, a new zeroed array replaces it first and the
        /// previous content is lost. Replies that would run past the end are dropped whole.
        /// </summary>
        private static void ResOrder_Schme_(ref ProductDspp product, Order order, ref string message)
        {
            uint addr = order.opAddr - PackDspp.AddrSchme;
            if (order.opCode == 0x52)
            {
                if (product.schmeArea.arry == null || product.schmeArea.arry.Length != DsppSchmeArea.Size)
                {
                    product.schmeArea.arry = new byte[DsppSchmeArea.Size];
                }
                if (addr + order.data.Length <= product.schmeArea.arry.Length)
                {
                    System.Array.Copy(order.data, 0, product.schmeArea.arry, addr, order.data.Length);
                }
            }
        }
        /// <summary>
        /// Splits a reply address into slot number and in-slot offset by DsppParaArea.Size. A reply
        /// at the name3 offset fills paraName[no] and, when two more bytes arrived, paraPcrc[no].
        /// Any other read reply is image data.
        /// </summary>
        private static void ResOrder_Para__(ref ProductDspp product, Order order, ref string message)
        {
            uint addr = order.opAddr - PackDspp.AddrPara_;
            byte no = (byte)(addr / DsppParaArea.Size);
            addr %= (uint)DsppParaArea.Size;
            if (order.opCode == 0x52)
            {
                if (addr == DsppParaTable.name3.addres)
                {
                    //数据有效性
                    if (order.data.Length >= DsppParaTable.name3.length)
                    {
                        string ss = Encoding.UTF8.GetString(order.data, 0, DsppParaTable.name3.length);
                        // The regex removes NULs and the two other characters in the pattern
                        // wherever they occur; a name that ends up empty is stored as "Null".
                        ss = Regex.Replace(ss, "(\\0|\uF8F5|�)", "");// 清理结尾
                        product.paraName[no] = ss == "" ? "Null" : ss;
                    }
                    //名字之后追加2字节校验
                    if (order.data.Length >= DsppParaTable.name3.length + 2)
                    {
                        product.paraPcrc[no] = BitConverter.ToUInt16(order.data, DsppParaTable.name3.length);
                    }
                }
                else
                {

                    /************
                     * 读取完整预设写入ParaArea
                     * *************/
                    if (addr + order.data.Length > DsppParaArea.Size)
                    {
                        // A chunk that would pass the end of a slot is dropped whole; nothing is
                        // copied.
                        return;
                    }
                    if (product.isReadWrite)
                    {
                        if (no > product.state.can_use_para_num)
                        {
                            // With isReadWrite set, slot numbers above can_use_para_num are folded
                            // onto it, so a high slot number writes into the highest usable slot
                            // instead of indexing past the array.
                            no = (byte)product.state.can_use_para_num;
                        }

                        //初始化所有预设数组
                        product.ParaArraySet(no);
                        // ParaArraySet(no) prepares the slot arrays before the copy; without
                        // isReadWrite the data goes into the working image paraArea.arry, whatever
                        // no is.
                        System.Array.Copy(order.data, 0, product.paraAreaArray[no].arry, addr, order.data.Length);
                    }
                    else
                    {
                        System.Array.Copy(order.data, 0, product.paraArea.arry, addr, order.data.Length);
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors read replies into paraArea.cache, which covers the image from
        /// DsppParaTable.para.addres to the end, so its length is DsppParaArea.Size - para.addres.
        /// Both the declared count and the received length must fit before anything is copied.
        /// </summary>
        private static void ResOrder_Cache_(ref ProductDspp product, Order order, ref string message)
        {
            uint addr = order.opAddr - PackDspp.AddrCache;
            if (order.opCode == 0x52)
            {
                if (addr + order.nums <= DsppParaArea.Size - DsppParaTable.para.addres
                    && addr + order.data.Length <= DsppParaArea.Size - DsppParaTable.para.addres)
                {
                    if (product.paraArea.cache == null || product.paraArea.cache.Length != DsppParaArea.Size - DsppParaTable.para.addres)
                    {
                        // A cache of the wrong length is replaced by a new zeroed array, so
                        // content held in it before is discarded.
                        product.paraArea.cache = new byte[DsppParaArea.Size - DsppParaTable.para.addres];
                    }
                    System.Array.Copy(order.data, 0, product.paraArea.cache, addr, order.data.Length);
                }
            }
        }
        /// <summary>
        /// Copies a read reply into arry_mcu when it fits both the declared MCU size and the array.
        /// Unlike the scheme and cache handlers it never allocates, so arry_mcu must already exist.
        /// </summary>
        private static void ResOrder_Mcu___(ref ProductDspp product, Order order, ref string message)
        {
            uint addr = order.opAddr - PackDspp.AddrMcu__;
            if (order.opCode == 0x52)
            {
                if (addr + order.nums <= product.mcu.Size && addr + order.data.Length <= product.mcu.arry_mcu.Length)
                {
                    System.Array.Copy(order.data, 0, product.mcu.arry_mcu, addr, order.data.Length);
                }
            }
        }
        /// <summary>
        /// Routes one reply to the handler for its address. Replies at the reset, call, save and
        /// identify addresses are accepted without effect. Anything unmatched adds an "unhandled"
        /// line with the hex address to message.
        /// </summary>
        public static void ResOrder(ref ProductDspp product, Order order, ref string message)
        {
            uint addr = order.opAddr;
            // Exact addresses and ranges are tested in this fixed order, so an earlier range would
            // shadow any exact address inside it. For example, AddrAddit must lie beyond AddrAlias
            // + AlisAreaDspp.Size to reach its own branch.
            if (addr == PackDspp.AddrIdent1)
            {
                ResOrder_Ident1(ref product, order, ref message);
                return;
            }
            if (addr == PackDspp.AddrSerial)
            {
                ResOrder_Serial(ref product, order, ref message);
                return;
            }
            if (addr == PackDspp.AddrIdent2)
            {
                ResOrder_Ident2(ref product, order, ref message);
                return;
            }
            if (addr == PackDspp.AddrBuild_)
            {
                ResOrder_Build_(ref product, order, ref message);
                return;
            }
            // Calc and status replies are matched by range, 64 and 53 bytes from their bases, so a
            // reply at an inner address also reaches the handler; the 85-byte status read still
            // starts at AddrStatus.
            if (addr >= PackDspp.AddrCalc__ && addr < PackDspp.AddrCalc__ + 64)
            {
                ResOrder_Calc__(ref product, order, ref message);
                return;
            }
            if (addr >= PackDspp.AddrStatus && addr < PackDspp.AddrStatus + 53)
            {
                ResOrder_Status(ref product, order, ref message);
                return;
            }
            if (addr >= PackDspp.AddrAlias && addr < PackDspp.AddrAlias + AlisAreaDspp.Size)
            {
                ResOrder_Alias_(ref product, order, ref message);
                return;
            }
            if (addr == PackDspp.AddrMute__)
            {
                ResOrder_Mute__(ref product, order, ref message);
                return;
            }
            if (addr == PackDspp.AddrAddit)
            {
                ResOrder_Addit_(ref product, order, ref message);
                return;
            }
            if (addr == PackDspp.AddrReset)
            {
                return;
            }
            if (addr == PackDspp.AddrCall_)
            {
                return;
            }
            if (addr == PackDspp.AddrSave_)
            {
                return;
            }
            if (addr == PackDspp.AddrSDPSW)
            {
                ResOrder_SDPSW_(ref product, order, ref message);
                return;
            }
            if (addr == PackDspp.AddrIdify)
            {
                return;
            }
            if (addr >= PackDspp.AddrSchme && addr < PackDspp.AddrSchme + DsppSchmeArea.Size)
            {
                ResOrder_Schme_(ref product, order, ref message);
                return;
            }
            // Slots span AddrPara_ to AddrCache, and ResOrder_Para__ finds the slot by dividing
            // the offset, so every address in this range maps to some slot.
            if (addr >= PackDspp.AddrPara_ && addr < PackDspp.AddrCache)
            {
                ResOrder_Para__(ref product, order, ref message);
                return;
            }
            if (addr >= PackDspp.AddrCache && addr < PackDspp.AddrMcu__)
            {
                ResOrder_Cache_(ref product, order, ref message);
                return;
            }
            if (addr >= PackDspp.AddrMcu__ && addr < PackDspp.AddrMcu__ + SizeMcu__)
            {
                ResOrder_Mcu___(ref product, order, ref message);
                return;
            }
            message += "Addr: 0x" + addr.ToString("X") + "未处理\n";
        }
        /// <summary>
        /// Answers an Ident1 request from the product. Only a count of 50 is accepted. A read
        /// returns Ident1 UTF-8 encoded, cut and zero-padded to 50 bytes; a write stores the
        /// payload with NULs stripped. The reply echoes the request's opcode and address, and
        /// ret.nums is set only when the request is accepted.
        /// </summary>
        private static Order AskOrder_Ident1(ref ProductDspp product, Order order, ref string message)
        {
            string error = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            if (order.nums != 50)
            {
                // The count error is recorded before the opcode is checked, so an unknown opcode
                // with a wrong count shows both errors in one line.
                error = $"Error:num=0x{order.nums:X4}";
            }
            switch (order.opCode)
            {
                case 0x52:
                    if (order.nums == 50)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[ret.nums];
                        byte[] nameArray = System.Text.Encoding.UTF8.GetBytes(product.Ident1);
                        int len = nameArray.Length < ret.nums ? nameArray.Length : ret.nums;
                        Buffer.BlockCopy(nameArray, 0, ret.data, 0, len);
                    }
                    break;
                case 0x57:
                    if (order.nums == 50)
                    {
                        ret.nums = order.nums;
                        product.Ident1 = Encoding.UTF8.GetString(order.data).Replace("\0", "");
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.Ident1 {error}\n";
            return ret;
        }
        /// <summary>
        /// Same pattern for the 16-byte serial: a read returns the first 16 bytes of snArray, and a
        /// write hands the payload to SnSet.
        /// </summary>
        private static Order AskOrder_Serial(ref ProductDspp product, Order order, ref string message)
        {
            string error = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            if (order.nums != 16)
            {
                error = $" Error:num=0x{order.nums:X4}";
            }
            switch (order.opCode)
            {
                case 0x52:
                    if (order.nums == 16)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[ret.nums];
                        Buffer.BlockCopy(product.snArray, 0, ret.data, 0, (int)(ret.nums));
                    }
                    break;
                case 0x57:
                    if (order.nums == 16)
                    {
                        ret.nums = order.nums;
                        product.SnSet(order.data);
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.SN {error}\n";
            return ret;
        }
        /// <summary>
        /// Same handling as AskOrder_Ident1 for Ident2, with a 50-byte field and UTF-8 text with
        /// NULs stripped.
        /// </summary>
        private static Order AskOrder_Ident2(ref ProductDspp product, Order order, ref string message)
        {
            string error = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            if (order.nums != 50)
            {
                error = $" Error:num=0x{order.nums:X4}";
            }
            switch (order.opCode)
            {
                case 0x52:
                    if (order.nums == 50)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[ret.nums];
                        byte[] nameArray = System.Text.Encoding.UTF8.GetBytes(product.Ident2);
                        int len = nameArray.Length < ret.nums ? nameArray.Length : ret.nums;
                        Buffer.BlockCopy(nameArray, 0, ret.data, 0, len);
                    }
                    break;
                case 0x57:
                    if (order.nums == 50)
                    {
                        ret.nums = order.nums;
                        product.Ident2 = Encoding.UTF8.GetString(order.data).Replace("\0", "");
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.Ident2 {error}\n";
            return ret;
        }
        /// <summary>
        /// Answers only reads of exactly 128 bytes, returning the build string UTF-8 encoded and
        /// zero-padded; writes fall to the opcode error and are not stored.
        /// </summary>
        private static Order AskOrder_Build_(ref ProductDspp product, Order order, ref string message)
        {
            string error = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            if (order.nums != 128)
            {
                error = $" Error:num=0x{order.nums:X4}";
            }
            switch (order.opCode)
            {
                case 0x52:
                    if (order.nums == 128)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[ret.nums];
                        byte[] nameArray = System.Text.Encoding.UTF8.GetBytes(product.Build.build);
                        int len = nameArray.Length < ret.nums ? nameArray.Length : ret.nums;
                        Buffer.BlockCopy(nameArray, 0, ret.data, 0, len);
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.BuildString {error}\n";
            return ret;
        }
        /// <summary>
        /// Serves reads and writes of the calc data, which sits after the 6-byte local prefix, so
        /// request offset a maps to calcPara.arry index 6 + a. AskOrder routes only the exact
        /// AddrCalc__ here, so addr is 0 on that path and the bound becomes nums &lt;=
        /// CalcParaDspp.Size - 6.
        /// </summary>
        private static Order AskOrder_Calc__(ref ProductDspp product, Order order, ref string message)
        {
            string error = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            uint addr = order.opAddr - AddrCalc__;
            if (addr + order.nums > CalcParaDspp.Size - 6)
            {
                error = "Error:Over ";
            }
            switch (order.opCode)
            {
                case 0x52:
                    if (addr + order.nums <= CalcParaDspp.Size - 6)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[ret.nums];
                        System.Buffer.BlockCopy(product.calcPara.arry, 6 + (int)addr, ret.data, 0, (int)ret.nums);
                    }
                    break;
                case 0x57:
                    if (addr + order.nums <= CalcParaDspp.Size - 6)
                    {
                        ret.nums = order.nums;
                        System.Buffer.BlockCopy(order.data, 0, product.calcPara.arry, 6 + (int)addr, (int)order.nums);
                        // Writes refresh the fields with ArryToDataNoCheck, where the reply path
                        // in ResOrder_Calc__ uses ArryToData after rebuilding the prefix.
                        product.calcPara.ArryToDataNoCheck();
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.CalcPara.0x{addr:X4}.0x{order.nums:X4} {error}\n";
            return ret;
        }
        /// <summary>
        /// Answers reads of up to 53 bytes from the start offset by serialising state with
        /// StructToBytes. AskOrder routes only AddrStatus itself, so an 85-byte request is flagged
        /// and left unanswered.
        /// </summary>
        private static Order AskOrder_Status(ref ProductDspp product, Order order, ref string message)
        {
            string error = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            uint addr = order.opAddr - AddrStatus;
            if (addr + order.nums > 53)
            {
                error = $" Error:num=0x{order.nums:X4}";
            }
            switch (order.opCode)
            {
                case 0x52:
                    if (addr + order.nums <= 53)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[ret.nums];
                        System.Buffer.BlockCopy(Converter.StructToBytes(product.state), (int)addr, ret.data, 0, (int)ret.nums);
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.Status.0x{addr:X4}.0x{order.nums:X4} {error}\n";
            return ret;
        }
        /// <summary>
        /// Reads copy any in-bounds span of alisArea.arry. Writes are accepted for any in-bounds
        /// span, but only two exact shapes change the product: the Alias1 field, decoded here as
        /// ASCII, and the keydir field, whose first byte becomes keyDir. Any other accepted write
        /// leaves alisArea.arry unchanged.
        /// </summary>
        private static Order AskOrder_Alias_(ref ProductDspp product, Order order, ref string message)

        {
            string error = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            uint addr = order.opAddr - AddrAlias;
            if (addr + order.nums > AlisAreaDspp.Size)
            {
                error = "Error:Over ";
            }
            switch (order.opCode)
            {
                case 0x52:
                    if (addr + order.nums <= AlisAreaDspp.Size)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[ret.nums];
                        System.Buffer.BlockCopy(product.alisArea.arry, (int)addr, ret.data, 0, (int)ret.nums);
                    }
                    break;
                case 0x57:
                    if (addr + order.nums <= AlisAreaDspp.Size)
                    {
                        ret.nums = order.nums;
                        if (addr == AlisAreaDsppTable.alias1.addres && order.nums == AlisAreaDsppTable.alias1.length)
                        {
                            product.alisArea.Alias1 = Encoding.ASCII.GetString(order.data).Replace("\0", "");
                        }
                        if (addr == AlisAreaDsppTable.keydir.addres && order.nums == AlisAreaDsppTable.keydir.length)
                        {
                            product.alisArea.keyDir = order.data[0];
                        }
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.Device.0x{addr:X4}.0x{order.nums:X4} {error}\n";
            return ret;
        }
        /// <summary>
        /// Reads and writes StatusMute as a single byte; any other count is logged and not
        /// answered.
        /// </summary>
        private static Order AskOrder_Mute__(ref ProductDspp product, Order order, ref string message)

        {
            string error = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            if (order.nums != 1)
            {
                error = $" Error:num=0x{order.nums:X4}";
            }
            switch (order.opCode)
            {
                case 0x52:
                    if (order.nums == 1)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[ret.nums];
                        ret.data[0] = product.StatusMute;
                    }
                    break;
                case 0x57:
                    if (order.nums == 1)
                    {
                        ret.nums = order.nums;
                        product.StatusMute = order.data[0];
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.RemoteMute {error}\n";
            return ret;
        }

        /// <summary>
        /// Requires a count of at least 16. A read first packs the fields into the array with
        /// UpDataToArry and copies as much as fits. A write copies as much as fits into the array,
        /// refreshes the fields and logs their text form.
        /// </summary>
        private static Order AskOrder_Addit_(ref ProductDspp product, Order order, ref string message)
        {
            string product_additional = "";
            string error = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            if (order.nums < 16)
            {
                error = $" Error:num=0x{order.nums:X4}";
            }
            switch (order.opCode)
            {
                case 0x52:
                    if (order.nums >= 16)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[ret.nums];
                        product.additional.UpDataToArry();
                        System.Buffer.BlockCopy(product.additional.array, 0, ret.data, 0, ret.nums < product.additional.array.Length ? ret.nums : product.additional.array.Length);
                        // Byte 0 of a read reply is always replaced with StatusMute, whatever the
                        // additional array holds there.
                        ret.data[0] = product.StatusMute;
                    }
                    break;
                case 0x57:
                    if (order.nums >= 16)
                    {
                        ret.nums = order.nums;
                        System.Buffer.BlockCopy(order.data, 0, product.additional.array, 0, order.nums < product.additional.array.Length ? order.nums : product.additional.array.Length);
                        product.additional.ArryToData();
                        product_additional = product.additional.ToString();
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.RemoteAdditi {product_additional} {error}\n";
            return ret;
        }
        /// <summary>
        /// Only logs the request and leaves the product untouched; its line has no trailing
        /// newline, so the next entry continues on the same line.
        /// </summary>
        private static Order AskOrder_Reset_(ref ProductDspp product, Order order, ref string message)
        {
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            message += $"{(OpCode)order.opCode}.Reset";
            return ret;
        }
        /// <summary>
        /// Loads a stored preset into the working state. Only a 2-byte write is handled, and its
        /// first byte picks the slot. An empty string from ArryToData counts as success: ret.nums
        /// becomes 2 and state.preset the slot. Any text counts as failure, answered with nums 0
        /// and logged.
        /// </summary>
        private static Order AskOrder_Call__(ref ProductDspp product, Order order, ref string message)
        {
            string rec = "";
            string error = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            if (order.nums != 2)
            {
                error = $"Error:num=0x{order.nums:X4} ";
            }
            switch (order.opCode)
            {
                case 0x57:
                    {
                        if (order.nums != 2)
                        {
                            break;
                        }
                        byte block = order.data[0];
                        // Only slots below can_use_para_num can be called. That slot index is the
                        // only one AskOrder_Para__ lets writes reach, and the save swap and copy
                        // both use it as their partner.
                        if (block >= product.state.can_use_para_num)
                        {
                            error += $"Error: preset={block} ";
                            break;
                        }

                        // The slot image replaces paraArea.arry, then its para section from
                        // DsppParaTable.para.addres on is copied into paraArea.cache. Both arrays
                        // must therefore hold a full image and Size - para.addres bytes
                        // respectively.
                        Buffer.BlockCopy(product.paraAreaArray[block].arry, 0, product.paraArea.arry, 0, DsppParaArea.Size);
                        Buffer.BlockCopy(product.paraArea.arry, DsppParaTable.para.addres, product.paraArea.cache, 0, DsppParaArea.Size - DsppParaTable.para.addres);
                        rec = product.paraArea.ArryToData();
                        if (string.IsNullOrEmpty(rec))
                        {
                            ret.nums = order.nums;
                            product.state.preset = block;
                        }
                        else
                        {
                            ret.nums = 0;
                        }
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.Preset={(order.data.Length > 0 ? order.data[0] : 0)} {rec} {error}\n";
            return ret;
        }
        /// <summary>
        /// Handles the 2-byte (slot, mode) write from NewPackSavePara. Mode 0 swaps the whole
        /// images of slot can_use_para_num and the chosen slot; mode 1 copies slot can_use_para_num
        /// over the chosen slot. Example: can_use_para_num 8 with payload 03 00 swaps slots 8 and
        /// 3. ret.nums is never set here.
        /// </summary>
        private static Order AskOrder_Save__(ref ProductDspp product, Order order, ref string message)
        {
            string rec = "";
            string error = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            if (order.nums != 2)
            {
                error = $"Error:num=0x{order.nums:X4} ";
            }
            switch (order.opCode)
            {
                case 0x57:
                    {
                        if (order.nums != 2)
                        {
                            break;
                        }
                        byte block = order.data[0];
                        if (block >= product.state.can_use_para_num)
                        {
                            // A slot at or above can_use_para_num is reported straight into
                            // message, before the general line added after the switch.
                            message += ": preset Error";
                            break;
                        }
                        if (order.data[1] == 0)
                        {
                            rec = $"SWAP {product.state.can_use_para_num}<=>{block}";
                            byte[] tempArray = new byte[DsppParaArea.Size];

                            int no = product.state.can_use_para_num;
                            // The temporary array holds the chosen slot's image while that slot is
                            // overwritten, so the swap loses no bytes.
                            System.Array.Copy(product.paraAreaArray[block].arry, tempArray, DsppParaArea.Size);
                            System.Array.Copy(product.paraAreaArray[no].arry, product.paraAreaArray[block].arry, DsppParaArea.Size);
                            System.Array.Copy(tempArray, product.paraAreaArray[no].arry, DsppParaArea.Size);
                        }
                        else if (order.data[1] == 1)//目前活跃的预设拷贝到选中的预设
                        {
                            rec = $"COPY {product.state.can_use_para_num} =>{block}";
                            byte[] Source = product.paraAreaArray[product.state.can_use_para_num].arry;
                            byte[] Destination = product.paraAreaArray[block].arry;

                            System.Array.Copy(Source, Destination, DsppParaArea.Size);
                        }
                        else
                        {
                            error += $"Error:({block}{order.data[1]}) ";
                        }
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.PresetBlock {rec} {error}\n";
            return ret;
        }
        /// <summary>
        /// Reads and writes StatusPower as a single byte. The log line is fixed text that shows
        /// neither the value nor any error.
        /// </summary>
        private static Order AskOrder_SDPSW_(ref ProductDspp product, Order order, ref string message)
        {
            string error = "";
            string rs = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            if (order.nums != 1)
            {
                error = $" Error:num=0x{order.nums:X4}";
            }
            switch (order.opCode)
            {
                case 0x52:
                    if (order.nums == 1)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[1];
                        ret.data[0] = product.StatusPower;
                    }
                    break;
                case 0x57:
                    if (order.nums == 1)
                    {
                        ret.nums = order.nums;
                        product.StatusPower = order.data[0];
                        rs = string.Format("{0}", product.StatusPower);
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.SDPWS \n";
            return ret;
        }
        /// <summary>
        /// Serves the scheme image: reads of up to 2048 bytes, writes of up to 256, and opcode 0x43
        /// returns a 2-byte CRC16_1021 with seed 0 over the requested span. A read over 2048
        /// replaces the bounds error text instead of adding to it.
        /// </summary>
        private static Order AskOrder_Schme_(ref ProductDspp product, Order order, ref string message)
        {
            string error = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            uint addr = order.opAddr - AddrSchme;
            if (order.nums + addr > DsppSchmeArea.Size)
            {
                error = "Error:Over ";
            }
            switch (order.opCode)
            {
                case 0x52:
                    if (order.nums > 2048)
                    {
                        error = "Error:num too large ";
                    }
                    else if (order.nums + addr <= DsppSchmeArea.Size)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[ret.nums];
                        System.Buffer.BlockCopy(product.schmeArea.arry, (int)addr, ret.data, 0, (int)ret.nums);
                    }
                    break;
                case 0x57:
                    if (order.nums > 256)
                    {
                        error = "Error:num too large ";
                    }
                    else if (order.nums + addr <= DsppSchmeArea.Size)
                    {
                        ret.nums = order.nums;
                        System.Buffer.BlockCopy(order.data, 0, product.schmeArea.arry, (int)addr, (int)order.nums);
                    }
                    break;
                case 0x43:
                    if (order.nums + addr <= DsppSchmeArea.Size)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[2];
                        // The CRC is widened to uint before BitConverter and its first two bytes
                        // are kept; on a little-endian machine these are the 16-bit CRC itself.
                        System.Buffer.BlockCopy(
                            System.BitConverter.GetBytes(
                                (uint)CRC.CRC16_1021(0, product.schmeArea.arry, (int)addr, order.nums)
                            ),
                            0, ret.data, 0, 2);
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.SchmeArea.0x{addr:X4}.0x{order.nums:X4} {error}\n";
            return ret;
        }
        /// <summary>
        /// Splits the address into slot and in-slot offset in the same way as ResOrder_Para__.
        /// Reads (up to 2048 bytes) and CRC requests work on any slot, whose paraAreaArray entry
        /// must exist. Writes (up to 256 bytes) are answered only for slot can_use_para_num.
        /// </summary>
        private static Order AskOrder_Para__(ref ProductDspp product, Order order, ref string message)
        {
            string error = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            uint addr = order.opAddr - AddrPara_;
            byte no = (byte)(addr / DsppParaArea.Size);
            addr %= (uint)DsppParaArea.Size;
            if (order.nums + addr > DsppParaArea.Size)
            {
                error = $"Error: Over";
            }
            switch (order.opCode)
            {
                case 0x52:
                    if (order.nums > 2048)
                    {
                        error = "Error:num too large ";
                    }
                    else if (order.nums + addr <= DsppParaArea.Size)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[ret.nums];
                        System.Buffer.BlockCopy(product.paraAreaArray[no].arry, (int)(addr), ret.data, 0, (int)(ret.nums));
                    }
                    break;
                case 0x57:
                    if (order.nums > 256)
                    {
                        error = "Error:num too large ";
                    }
                    else if (order.nums + addr <= DsppParaArea.Size)
                    {
                        // Example: a write at AddrPara_ + 3 * DsppParaArea.Size with
                        // can_use_para_num 8 is refused with "Error:no=3"; stored slots change
                        // only through AskOrder_Save__.
                        if ((no != product.state.can_use_para_num))
                        {
                            error = $"Error:no={no} ";
                            break;
                        }
                        ret.nums = order.nums;
                        System.Buffer.BlockCopy(order.data, 0, product.paraAreaArray[no].arry, (int)(addr), (int)(ret.nums));
                    }
                    break;
                case 0x43:
                    if (order.nums + addr <= DsppParaArea.Size)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[2];
                        System.Buffer.BlockCopy(
                            System.BitConverter.GetBytes(
                                (uint)CRC.CRC16_1021(0, product.paraAreaArray[no].arry, (int)(addr), order.nums)
                            ),
                            0, ret.data, 0, 2);
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.ParaArea[{no}].0x{addr:X4}.0x{order.nums:X4} {error}\n";
            return ret;
        }
        /// <summary>
        /// Handles the cache window, where cache offset c corresponds to image offset c +
        /// DsppParaTable.para.addres, the offsets used by the unit Addr fields in modePara. Reads
        /// copy from paraArea.cache, and CRC requests hash it. Writes of up to 256 bytes are
        /// matched against the current mode's units: input parts, output-pre parts, output parts,
        /// the mixer, then calibration.
        /// </summary>
        private static Order AskOrder_Cache_(ref ProductDspp product, Order order, ref string message)
        {
            string str = "";
            string error = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            uint cache = order.opAddr - PackDspp.AddrCache;
            uint addr = (uint)(cache + DsppParaTable.para.addres);
            // Bounds use the image offset, so a request is refused once c + para.addres + nums
            // passes DsppParaArea.Size.
            if (order.nums + addr > DsppParaArea.Size)
            {
                error = "Error:Over ";
            }
            switch (order.opCode)
            {
                case 0x52:
                    if (order.nums > 2048)
                    {
                        error = "Error:num too large ";
                    }
                    else if (order.nums + addr <= DsppParaArea.Size)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[ret.nums];
                        System.Buffer.BlockCopy(product.paraArea.cache, (int)cache, ret.data, 0, (int)ret.nums);
                    }
                    break;
                case 0x57:
                    if (order.nums > 256)
                    {
                        error = "Error:num too large ";
                    }
                    else if (order.nums + cache <= DsppParaArea.Size)
                    {
                        // Unit positions and lengths come from the current mode's objects. Each
                        // matching branch logs and returns, so at most one unit is touched per
                        // request.
                        ModePara Mode = product.paraArea.modePara;
                        int beg, end;
                        GainBass gainb;
                        Filter func;
                        for (int i = 0; i < Mode.CountIntMid; i++)
                        {
                            gainb = Mode.IntPutPart[i].gain;
                            beg = gainb.Addr;
                            end = beg + gainb.Length;
                            if (addr >= beg && addr < end)
                            {
                                // A write inside a unit's span that does not start at its first
                                // byte or does not have its exact length is logged with the unit's
                                // span and left unanswered; nothing is stored.
                                if (addr == beg && order.nums == gainb.Length)
                                {
                                    if (gainb.ArryToData(order.data))
                                    {
                                        str = gainb.ToString();
                                    }
                                    else
                                    {
                                        error = gainb.Error;
                                    }
                                    //缓存更新
                                    ret.nums = order.nums;
                                    // The bytes reach the cache whether the unit's ArryToData
                                    // succeeded or not; only the log text differs.
                                    Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cache, (int)order.nums);
                                }
                                else
                                {
                                    error = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{beg:X4}.0x{gainb.Length:X4})";
                                }
                                message += $"{(OpCode)order.opCode}.Cache.inpart[{i}].gain{str} {error}\n";
                                return ret;
                            }
                            for (int m = 0; m < Mode.IntPutPart[i].CountFt; m++)
                            {
                                func = Mode.IntPutPart[i].FtArry[m];
                                beg = func.Addr;
                                // Each parametric filter takes 20 bytes from its Addr, the same
                                // size MointorOrder assumes.
                                end = beg + 20;
                                if (addr >= beg && addr < end)
                                {
                                    if (addr == beg && order.nums == 20)
                                    {
                                        if (func.ArryToData(order.data))
                                        {
                                            str = func.ToString();
                                        }
                                        else
                                        {
                                            error = func.Error;
                                        }
                                        //缓存更新
                                        Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cache, (int)order.nums);
                                        ret.nums = order.nums;
                                    }
                                    else
                                    {
                                        error = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{beg:X4}.0x{20:X4})";
                                    }
                                    message += $"{(OpCode)order.opCode}.Cache.inpart[{i}].PEQ[{m}] {str} {error}\n";
                                    return ret;
                                }
                            }
                        }
                        for (int i = 0; i < Mode.CountOutPre; i++)
                        {
                            gainb = Mode.OutPrePart[i].gain;
                            beg = gainb.Addr;
                            end = beg + gainb.Length;
                            if (addr >= beg && addr < end)
                            {
                                if (addr == beg && order.nums == gainb.Length)
                                {
                                    if (gainb.ArryToData(order.data))
                                    {
                                        str = gainb.ToString();
                                    }
                                    else
                                    {
                                        error = gainb.Error;
                                    }
                                    //缓存更新
                                    ret.nums = order.nums;
                                    Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cache, (int)order.nums);
                                }
                                else
                                {
                                    error = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{beg:X4}.0x{gainb.Length:X4})";
                                }
                                message += $"{(OpCode)order.opCode}.Cache.OutPre[{i}].gain{str} {error}\n";
                                return ret;
                            }
                            for (int m = 0; m < Mode.OutPrePart[i].CountFt; m++)
                            {
                                func = Mode.OutPrePart[i].FtArry[m];
                                beg = func.Addr;
                                end = beg + 20;
                                if (addr >= beg && addr < end)
                                {
                                    if (addr == beg && order.nums == 20)
                                    {
                                        if (func.ArryToData(order.data))
                                        {
                                            str = func.ToString();
                                        }
                                        else
                                        {
                                            error = func.Error;
                                        }
                                        //缓存更新
                                        Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cache, (int)order.nums);
                                        ret.nums = order.nums;
                                    }
                                    else
                                    {
                                        error = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{beg:X4}.0x{20:X4})";
                                    }
                                    message += $"{(OpCode)order.opCode}.Cache.OutPre[{i}].PEQ[{m}] {str} {error}\n";
                                    return ret;
                                }
                            }
                        }
                        for (int i = 0; i < Mode.CountOutPut; i++)
                        {
                            gainb = Mode.OutPutPart[i].gain;
                            beg = gainb.Addr;
                            end = beg + gainb.Length;
                            if (addr >= beg && addr < end)
                            {
                                if (addr == beg && order.nums == gainb.Length)
                                {
                                    if (gainb.ArryToData(order.data))
                                    {
                                        str = gainb.ToString();
                                    }
                                    else
                                    {
                                        error = gainb.Error;
                                    }
                                    //缓存更新
                                    Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cache, (int)order.nums);
                                    ret.nums = order.nums;
                                }
                                else
                                {
                                    error = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{beg:X4}.0x{20:X4})";
                                }
                                message += $"{(OpCode)order.opCode}.Cache.outpart[{i}].gain {str} {error}\n";
                                return ret;
                            }
                            for (int m = 0; m < Mode.OutPutPart[i].CountFt; m++)
                            {
                                func = Mode.OutPutPart[i].FtArry[m];
                                beg = func.Addr;
                                end = beg + 20;
                                if (addr >= beg && addr < end)
                                {
                                    if (addr == beg && order.nums == 20)
                                    {
                                        if (func.ArryToData(order.data))
                                        {
                                            str = func.ToString();
                                        }
                                        else
                                        {
                                            error = func.Error;
                                        }
                                        //缓存更新
                                        Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cache, (int)order.nums);
                                        ret.nums = order.nums;
                                    }
                                    else
                                    {
                                        error = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{beg:X4}.0x{20:X4})";
                                    }
                                    message += $"{(OpCode)order.opCode}.Cache.outpart[{i}].PEQ[{m}] {str} {error}\n";
                                    return ret;
                                }
                            }
                            // Each output also has two FtArryHL entries, each spanning its own
                            // Length from its Addr.
                            FilterHLCBass hlc;
                            for (int m = 0; m < 2; m++)
                            {
                                hlc = Mode.OutPutPart[i].FtArryHL[m];
                                beg = hlc.Addr;
                                end = beg + hlc.Length;
                                if (addr >= beg && addr < end)
                                {
                                    if (addr == beg && order.nums == hlc.Length)
                                    {
                                        if (hlc.ArryToData(order.data))
                                        {
                                            str = hlc.ToString();
                                        }
                                        else
                                        {
                                            error = hlc.Error;
                                        }
                                        //缓存更新
                                        Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cache, (int)order.nums);
                                        ret.nums = order.nums;
                                    }
                                    else
                                    {
                                        error = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{beg:X4}.0x{hlc.Length:X4})";
                                    }
                                    message += $"{(OpCode)order.opCode}.Cache.outpart[{i}].HLC[{m}] {str} {error}\n";
                                    return ret;
                                }
                            }
                            // The FIR unit starts with two bytes, start and enable, followed by
                            // 4-byte float coefficients for the rest of fir.Length.
                            var fir = Mode.OutPutPart[i].fir;
                            beg = fir.Addr;
                            end = beg + 2;
                            if (addr >= beg && addr < end)
                            {
                                if (addr == beg && order.nums == 2)
                                {
                                    fir.start = order.data[0];
                                    fir.enable = order.data[1];
                                    str = $" start={fir.start} enable={fir.enable}";
                                    //缓存更新
                                    ret.nums = order.nums;
                                    Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cache, (int)order.nums);
                                }
                                else
                                {
                                    error = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{beg:X4}.0x{2:X4})";
                                }
                                message += $"{(OpCode)order.opCode}.Cache.outpart[{i}].Fir {str} {error}\n";
                                return ret;
                            }
                            beg = fir.Addr + 2;
                            end = beg + fir.Length - 2;
                            if (addr >= beg && addr < end)
                            {
                                uint firaddr = (uint)(addr - beg);
                                // Coefficient writes must start on a 4-byte boundary, be a
                                // multiple of 4 bytes long and end inside the FIR span. Example:
                                // beg + 8 with 16 bytes gives firaddr 2 after the shift and sets
                                // HnDsp[2] to HnDsp[5]; the log shows Hn[2-6].
                                if ((firaddr & 0x03) != 0)
                                {
                                    error = $"Error: .0x{addr:X4}.0x{order.nums:X4} ";
                                }
                                else if ((order.nums & 0x03) != 0)
                                {
                                    error = $"Error: .0x{addr:X4}.0x{order.nums:X4} ";
                                }
                                else if (addr + order.nums > end)
                                {
                                    error = $"Error: .0x{addr:X4}.0x{order.nums:X4} ";
                                }
                                else
                                {
                                    firaddr >>= 2;
                                    for (uint i1 = 0; (i1 << 2) < order.nums; i1++)
                                    {
                                        // Each coefficient is read as a float from 4 consecutive
                                        // payload bytes in machine byte order.
                                        fir.HnDsp[firaddr + i1] = System.BitConverter.ToSingle(order.data, (int)i1 << 2);
                                    }
                                    //缓存更新
                                    Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cache, (int)order.nums);
                                    ret.nums = order.nums;
                                }
                                message += $"{(OpCode)order.opCode}.Cache.outpart[{i}].Fir.Hn[{firaddr}-{firaddr + (order.nums >> 2)}] {str} {error}\n";

                                return ret;
                            }
                            var rmsl = Mode.OutPutPart[i].rmsl;
                            beg = rmsl.Addr;
                            // The RMS limiter takes 18 bytes from its Addr, and writes must cover
                            // it exactly.
                            end = beg + 18;
                            if (addr >= beg && addr < end)
                            {
                                if (addr == beg && order.nums == 18)
                                {
                                    if (rmsl.ArryToData(order.data))
                                    {
                                        str = rmsl.ToString();
                                    }
                                    else
                                    {
                                        error = rmsl.Error;
                                    }
                                    //缓存更新
                                    Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cache, (int)order.nums);
                                    ret.nums = order.nums;
                                }
                                else
                                {
                                    error = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{beg:X4}.0x{18:X4})";
                                }
                                message += $"{(OpCode)order.opCode}.Cache.outpart[{i}].Rmsl {str} {error}\n";
                                return ret;
                            }
                            var peak = Mode.OutPutPart[i].peak;
                            beg = peak.Addr;
                            // The peak limiter takes 14 bytes from its Addr, and writes must cover
                            // it exactly.
                            end = beg + 14;
                            if (addr >= beg && addr < end)
                            {
                                if (addr == beg && order.nums == 14)
                                {
                                    if (peak.ArryToData(order.data))
                                    {
                                        str = peak.ToString();
                                    }
                                    else
                                    {
                                        error = peak.Error;
                                    }
                                    //缓存更新
                                    Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cache, (int)order.nums);
                                    ret.nums = order.nums;
                                }
                                else
                                {
                                    error = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{beg:X4}.0x{14:X4})";
                                }
                                message += $"{(OpCode)order.opCode}.Cache.outpart[{i}].Peak {str} {error}\n";
                                return ret;
                            }
                        }
                        // Mixer entries are 6 bytes each and start one byte after mixerNM.Addr, so
                        // entry k begins at beg + 6k. Example: addr = beg + 12 with 6 bytes
                        // updates mixer[2].
                        beg = Mode.mixerNM.Addr + 1;
                        end = beg + Mode.mixerNM.Length;
                        if (addr >= beg && addr < end)
                        {
                            uint sub = (uint)(addr - beg);
                            if (sub % 6 != 0)
                            {
                                error = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{beg:X4}.0x{6:X4})";
                            }
                            else if (order.nums != 6)
                            {
                                error = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{beg:X4}.0x{6:X4})";
                            }
                            else
                            {
                                sub /= 6;
                                var mix = Mode.mixerNM.mixer[sub];
                                mix.ArrayToData(order.data);
                                // ArrayToData runs twice on the same bytes; the result of the
                                // second call decides between the entry text and its Error.
                                if (mix.ArrayToData(order.data))
                                {
                                    str = mix.ToString();
                                }
                                else
                                {
                                    error = mix.Error;
                                }
                                //缓存更新
                                Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cache, (int)order.nums);
                                ret.nums = order.nums;
                            }
                            message += $"{(OpCode)order.opCode}.Cache.Mixer[{sub}] {str} {error}\n";
                            return ret;
                        }
                        beg = Mode.calibration.Addr + 1;
                        end = beg + Mode.calibration.Length - 1;
                        // Calibration values are 4-byte floats starting one byte after
                        // calibration.Addr. A misaligned or non-4-byte write returns at once with
                        // no log line and no reply count.
                        if (addr >= beg && addr < end)
                        {
                            if (((addr - beg) % 4) != 0 || order.nums != 4)
                            {
                                return ret;
                            }
                            // Each channel's level entry and then its delay entry are compared by
                            // exact Addr; a null entry is skipped, and the first match stores the
                            // float and returns.
                            for (int i = 0; i < Mode.calibration.calichan.Length; i++)
                            {
                                CaliValue cv;
                                cv = Mode.calibration.calichan[i].caliLevel;
                                if (cv != null)
                                {
                                    if (addr == cv.Addr)
                                    {
                                        cv.value = BitConverter.ToSingle(order.data, 0);
                                        str = $"Intput[{i}] {cv.ToString()}";
                                        //缓存更新
                                        Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cache, (int)order.nums);
                                        ret.nums = order.nums;
                                        message += $"{(OpCode)order.opCode}.Calibration.ch[{i}].{cv.func} {str} {error}\n";
                                        return ret;
                                    }
                                }
                                cv = Mode.calibration.calichan[i].caliDelay;
                                if (cv != null)
                                {
                                    if (addr == cv.Addr)
                                    {
                                        cv.value = BitConverter.ToSingle(order.data, 0);
                                        str = $"Intput[{i}] {cv.ToString()}";
                                        //缓存更新
                                        Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cache, (int)order.nums);
                                        ret.nums = order.nums;
                                        message += $"{(OpCode)order.opCode}.Calibration.ch[{i}].{cv.func} {str} {error}\n";
                                        return ret;
                                    }
                                }
                            }
                        }
                        // When no unit matched, this not-found line is added, and the general line
                        // after the switch is added as well.
                        message += $"{(OpCode)order.opCode}.Cache.0x{cache:X4}.0x{order.nums:X4} 未找到地址对应的DSP功能单元 \n";
                    }
                    break;
                case 0x43:
                    if (order.nums + addr <= DsppParaArea.Size)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[2];
                        System.Buffer.BlockCopy(
                            System.BitConverter.GetBytes(
                                (uint)CRC.CRC16_1021(0, product.paraArea.cache, (int)cache, order.nums)
                            ),
                            0, ret.data, 0, 2);
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.Cache.0x{cache:X4}.0x{order.nums:X4} {error}\n";
            return ret;
        }
        /// <summary>
        /// Serves the MCU image within product.mcu.Size: reads of up to 2048 bytes, writes with no
        /// chunk limit, and opcode 0x43 returns a CRC like the other areas.
        /// </summary>
        private static Order AskOrder_Mcu___(ref ProductDspp product, Order order, ref string message)
        {
            string error = "";
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            uint addr = order.opAddr - AddrMcu__;
            // The 0x1C000 test (114688, the figure on the cache/MCU region label) only sets the
            // error text; whether a request is answered depends on mcu.Size.
            if (order.nums + addr > 0x1C000)
            {
                error = "Error:Over ";
            }
            switch (order.opCode)
            {
                case 0x52:
                    if (order.nums <= 2048 && order.nums + addr <= product.mcu.Size)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[ret.nums];
                        System.Buffer.BlockCopy(product.mcu.arry_mcu, (int)addr, ret.data, 0, (int)ret.nums);
                    }
                    break;
                case 0x57:
                    if (order.nums + addr <= product.mcu.Size)
                    {
                        ret.nums = order.nums;
                        System.Buffer.BlockCopy(order.data, 0, product.mcu.arry_mcu, (int)addr, (int)order.nums);
                    }
                    break;
                case 0x43:
                    if (order.nums + addr <= product.mcu.Size)
                    {
                        ret.nums = order.nums;
                        ret.data = new byte[2];
                        System.Buffer.BlockCopy(
                            System.BitConverter.GetBytes(
                                (uint)CRC.CRC16_1021(0, product.mcu.arry_mcu, (int)addr, order.nums)
                            ),
                            0, ret.data, 0, 2);
                    }
                    break;
                default:
                    error += $"Error:opCode=0x{order.opCode:X2} ";
                    break;
            }
            message += $"{(OpCode)order.opCode}.Mcu.0x{addr:X4}.0x{order.nums:X4} {error}\n";
            return ret;
        }
        /// <summary>
        /// Fallback for addresses no other handler claims, including AddrIdify; the reply carries
        /// only the opcode and address, and the log line says the request was not handled.
        /// </summary>
        private static Order AskOrder_Other_(ref ProductDspp product, Order order, ref string message)
        {
            Order ret;

            ret = new Order();
            ret.opCode = order.opCode;
            ret.opAddr = order.opAddr;

            message += $"{(OpCode)order.opCode}.0x{order.opAddr:X4}.0x{order.nums:X4}未处理\n";
            return ret;
        }
        /// <summary>
        /// Picks the answering handler by address, in the same order as ResOrder, with two
        /// differences. Calc and status are matched only at their exact base addresses. AddrIdify
        /// has no branch and falls through to AskOrder_Other_. Every handler returns an Order
        /// echoing the request's opcode and address.
        /// </summary>
        public static Order AskOrder(ref ProductDspp product, Order order, ref string message)
        {
            uint addr = order.opAddr;
            if (addr == PackDspp.AddrIdent1)
            {
                return AskOrder_Ident1(ref product, order, ref message);
            }
            else if (addr == PackDspp.AddrSerial)
            {
                return AskOrder_Serial(ref product, order, ref message);
            }
            else if (addr == PackDspp.AddrIdent2)
            {
                return AskOrder_Ident2(ref product, order, ref message);
            }
            else if (addr == PackDspp.AddrBuild_)
            {
                return AskOrder_Build_(ref product, order, ref message);
            }
            else if (addr == PackDspp.AddrCalc__)
            {
                return AskOrder_Calc__(ref product, order, ref message);
            }
            else if (addr == PackDspp.AddrStatus)
            {
                return AskOrder_Status(ref product, order, ref message);
            }
            else if (addr >= PackDspp.AddrAlias && addr < PackDspp.AddrAlias + AlisAreaDspp.Size)
            {
                return AskOrder_Alias_(ref product, order, ref message);
            }
            else if (addr == PackDspp.AddrMute__)
            {
                return AskOrder_Mute__(ref product, order, ref message);
            }
            else if (addr == PackDspp.AddrAddit)
            {
                return AskOrder_Addit_(ref product, order, ref message);
            }
            else if (addr == PackDspp.AddrReset)
            {
                return AskOrder_Reset_(ref product, order, ref message);
            }
            else if (addr == PackDspp.AddrCall_)
            {
                return AskOrder_Call__(ref product, order, ref message);
            }
            else if (addr == PackDspp.AddrSave_)
            {
                return AskOrder_Save__(ref product, order, ref message);
            }
            else if (addr == PackDspp.AddrSDPSW)
            {
                return AskOrder_SDPSW_(ref product, order, ref message);
            }
            else if (addr >= PackDspp.AddrSchme && addr < PackDspp.AddrSchme + DsppSchmeArea.Size)
            {
                return AskOrder_Schme_(ref product, order, ref message);
            }
            else if (addr >= PackDspp.AddrPara_ && addr < PackDspp.AddrCache)
            {
                return AskOrder_Para__(ref product, order, ref message);
            }
            else if (addr >= PackDspp.AddrCache && addr < PackDspp.AddrMcu__)
            {
                return AskOrder_Cache_(ref product, order, ref message);
            }
            else if (addr >= PackDspp.AddrMcu__ && addr < PackDspp.AddrMcu__ + SizeMcu__)
            {
                return AskOrder_Mcu___(ref product, order, ref message);
            }
            return AskOrder_Other_(ref product, order, ref message);
        }

        /// <summary>
        /// Describes an observed request in message without answering it, using the same address
        /// map as ResOrder. For cache writes that pass the size checks, it also decodes the bytes
        /// into the matching unit of modePara. Monitoring therefore updates the local model while
        /// paraArea.cache stays as it was.
        /// </summary>
        public static void MointorOrder(ref ProductDspp product, Order order, ref string message)
        {
            uint addr = order.opAddr;

            if (addr == PackDspp.AddrIdent1)
            {
                message += $" {(OpCode)order.opCode}.Ident1";
                return;
            }
            if (addr == PackDspp.AddrSerial)
            {
                message += $" {(OpCode)order.opCode}.SN";
                return;
            }
            if (addr == PackDspp.AddrIdent2)
            {
                message += $" {(OpCode)order.opCode}.Ident2";
                return;
            }
            if (addr == PackDspp.AddrBuild_)
            {
                message += $" {(OpCode)order.opCode}.BuildString";
                return;
            }
            if (addr >= PackDspp.AddrCalc__ && addr < PackDspp.AddrCalc__ + 64)
            {
                addr -= PackDspp.AddrCalc__;
                message += $"{(OpCode)order.opCode}.CalcPara.0x{addr:X4}.0x{order.nums:X4}";
                return;
            }
            if (addr >= PackDspp.AddrStatus && addr < PackDspp.AddrStatus + 53)
            {
                addr -= PackDspp.AddrStatus;
                message += $"{(OpCode)order.opCode}.Status.0x{addr:X4}.0x{order.nums:X4}";
                return;
            }
            if (addr >= PackDspp.AddrAlias && addr < PackDspp.AddrAlias + AlisAreaDspp.Size)
            {
                addr -= PackDspp.AddrAlias;
                message += $"{(OpCode)order.opCode}.UserArea.0x{addr:X4}.0x{order.nums:X4}";
                return;
            }
            if (addr == PackDspp.AddrMute__)
            {
                message += $" {(OpCode)order.opCode}.RemoteMute";
                return;
            }
            if (addr == PackDspp.AddrAddit)
            {
                message += $" {(OpCode)order.opCode}.RemoteAdditi";
                return;
            }
            if (addr == PackDspp.AddrReset)
            {
                return;
            }
            if (addr == PackDspp.AddrCall_)
            {
                message += $"{(OpCode)order.opCode}.Call Preset ";
                if (order.opCode == 0x57)
                {
                    if (order.data != null)
                    {
                        // Only the first payload byte is shown as the slot, which is the same byte
                        // AskOrder_Call__ uses.
                        byte block = order.data[0];
                        message += $" {block}";
                    }
                    if (order.nums != 2)
                    {
                        message += $" num={order.nums}: Error";
                    }
                }
                return;
            }
            if (addr == PackDspp.AddrSave_)
            {
                message += $"{(OpCode)order.opCode}.PresetBlock";
                if (order.opCode == 0x57)
                {
                    if (order.data != null)
                    {
                        byte block = order.data[0];
                        message += $" {block}";
                    }
                    if (order.nums != 2)
                    {
                        message += $" num={order.nums}: Error";
                    }
                }
                return;
            }
            if (addr == PackDspp.AddrSDPSW)
            {
                message += $" {(OpCode)order.opCode}.SDPWS";
                return;
            }

            if (addr >= PackDspp.AddrSchme && addr < PackDspp.AddrSchme + DsppSchmeArea.Size)
            {
                addr -= PackDspp.AddrSchme;
                message += $"{(OpCode)order.opCode}.SchmeArea.0x{addr:X4}.0x{order.nums:X4}";
                return;
            }
            if (addr >= PackDspp.AddrPara_ && addr < PackDspp.AddrCache)
            {
                addr -= PackDspp.AddrPara_;
                // Only the in-slot offset is shown; the modulo drops the slot number.
                addr %= (uint)DsppParaArea.Size;
                message += $"{(OpCode)order.opCode}.ParaArea.0x{addr:X4}.0x{order.nums:X4}";
                return;
            }
            if (addr >= PackDspp.AddrCache && addr < PackDspp.AddrMcu__)
            {
                addr -= PackDspp.AddrCache;
                // addr1 converts the cache offset into the image offset that the unit Addr fields
                // use, as AskOrder_Cache_ does.
                uint addr1 = (uint)(addr + DsppParaTable.para.addres);
                message += $"{(OpCode)order.opCode}.Cache.0x{addr:X4}.0x{order.nums:X4}";

                // This guard compares the cache offset itself with DsppParaArea.Size and also
                // needs a non-empty payload, so a request without data gets only the address line.
                if (order.opCode == 0x57 && order.nums <= 256 && order.nums + addr <= DsppParaArea.Size && order.data != null && order.data.Length != 0)
                {
                    int beg, end;
                    ModePara mode = product.paraArea.modePara;
                    GainBass gainb;
                    Filter func;
                    for (int i = 0; i < mode.CountIntMid; i++)
                    {
                        gainb = mode.IntPutPart[i].gain;
                        beg = gainb.Addr;
                        end = beg + gainb.Length;
                        if (addr1 >= beg && addr1 < end)
                        {
                            message += $" inpart[{i}].gain";
                            if (addr1 != beg)
                            {
                                message += ": Addr Error";
                            }
                            else if (order.nums != gainb.Length)
                            {
                                message += ": num Error";
                            }
                            else
                            {
                                message += gainb.ArryToData(order.data) ? $" {gainb.ToString()}" : gainb.Error;
                            }
                            return;
                        }
                        for (int m = 0; m < mode.IntPutPart[i].CountFt; m++)
                        {
                            func = mode.IntPutPart[i].FtArry[m];
                            beg = func.Addr;
                            end = beg + 20;
                            if (addr1 >= beg && addr1 < end)
                            {
                                message += $" inpart[{i}].Filter[{m}]";
                                if (addr1 != beg)
                                {
                                    message += ": Addr Error";
                                }
                                else if (order.nums != 20)
                                {
                                    message += ": num Error";
                                }
                                else
                                {
                                    message += (func.ArryToData(order.data)) ? $"{func.ToString()}" : func.Error;
                                }
                                return;
                            }
                        }
                    }
                    // Output-pre parts and calibration values are not searched here. Writes aimed
                    // at them end in the not-found note, unlike in AskOrder_Cache_.
                    for (int i = 0; i < mode.CountOutPut; i++)
                    {
                        gainb = mode.OutPutPart[i].gain;
                        beg = gainb.Addr;
                        end = beg + gainb.Length;
                        if (addr1 >= beg && addr1 < end)
                        {
                            message += $" outpart[{i}].gain";
                            if (addr1 != beg)
                            {
                                message += ": Addr Error";
                            }
                            else if (order.nums != gainb.Length)
                            {
                                message += ": num Error";
                            }
                            else
                            {
                                message += (gainb.ArryToData(order.data)) ? $" {gainb.ToString()}" : gainb.Error;
                            }
                            return;
                        }
                        for (int m = 0; m < mode.OutPutPart[i].CountFt; m++)
                        {
                            func = mode.OutPutPart[i].FtArry[m];
                            beg = func.Addr;
                            end = beg + 20;
                            if (addr1 >= beg && addr1 < end)
                            {
                                message += $" outpart[{i}].Filter[{m}]";
                                if (addr1 != beg)
                                {
                                    message += ": Addr Error";
                                }
                                else if (order.nums != 20)
                                {
                                    message += ": num Error";
                                }
                                else
                                {
                                    message += (func.ArryToData(order.data)) ? $"{func.ToString()}" : func.Error;
                                }
                                return;
                            }
                        }
                        FilterHLCBass fl;
                        for (int m = 0; m < 2; m++)
                        {
                            fl = mode.OutPutPart[i].FtArryHL[m];
                            beg = fl.Addr;
                            end = beg + fl.Length;
                            if (addr1 >= beg && addr1 < end)
                            {
                                message += $" outpart[{i}].FilterHLC[{m}]";
                                if (addr1 != beg)
                                {
                                    message += ": Addr Error";
                                }
                                else if (order.nums != fl.Length)
                                {
                                    message += ": num Error";
                                }
                                else
                                {
                                    message += (fl.ArryToData(order.data)) ? $" {fl.ToString()}" : fl.Error;
                                }
                                return;
                            }
                        }
                        Fir fir;
                        fir = mode.OutPutPart[i].fir;
                        beg = fir.Addr;
                        end = beg + 2;
                        if (addr1 >= beg && addr1 < end)
                        {
                            message += $" outpart[{i}].Fir";
                            if (addr1 != beg)
                            {
                                message += ": Addr Error";
                            }
                            else if (order.nums != 2)
                            {
                                message += ": num Error";
                            }
                            else
                            {
                                // The FIR start and enable bytes are stored straight into the
                                // unit, with no decode step that could fail.
                                fir.start = order.data[0];
                                fir.enable = order.data[1];
                                message += " start=" + fir.start + " enable=" + fir.enable;
                            }
                            return;
                        }
                        beg = fir.Addr + 2;
                        end = beg + fir.Length - 2;
                        if (addr1 >= beg && addr1 < end)
                        {
                            message += $" outpart[{i}].Fir";
                            uint firaddr = (uint)(addr1 - beg);
                            if ((firaddr & 0x03) != 0)
                            {
                                message += ": Addr Error";
                            }
                            else if ((order.nums & 0x03) != 0)
                            {
                                message += ": num Error";
                            }
                            else if (addr1 + order.nums > end)
                            {
                                message += ": Addr & num Error";
                            }
                            else
                            {
                                // Same coefficient mapping as AskOrder_Cache_: a 4-aligned byte
                                // offset divided by 4 gives the first HnDsp index, and each 4
                                // payload bytes become one float.
                                firaddr >>= 2;
                                for (uint i1 = 0; (i1 << 2) < order.nums; i1++)
                                {
                                    fir.HnDsp[firaddr + i1] = System.BitConverter.ToSingle(order.data, (int)i1 << 2);
                                }
                                message += $" Hn[{firaddr} - {firaddr + (order.nums >> 2)}]";
                            }

                            return;
                        }
                        LimiterRms rmsl;
                        rmsl = mode.OutPutPart[i].rmsl;
                        beg = rmsl.Addr;
                        end = beg + 18;
                        if (addr1 >= beg && addr1 < end)
                        {
                            message += $" outpart[{i}].limiterRms";
                            if (addr1 != beg)
                            {
                                message += ": Addr Error";
                            }
                            else if (order.nums != 18)
                            {
                                message += ": num Error";
                            }
                            else
                            {
                                message += (rmsl.ArryToData(order.data)) ? $" {rmsl.ToString()}" : rmsl.Error;
                            }
                            return;
                        }
                        LimiterPeak peak;
                        peak = mode.OutPutPart[i].peak;
                        beg = peak.Addr;
                        end = beg + 14;
                        if (addr1 >= beg && addr1 < end)
                        {
                            message += $" outpart[{i}].limiterPeak";
                            if (addr1 != beg)
                            {
                                message += ": Addr Error";
                            }
                            else if (order.nums != 14)
                            {
                                message += ": num Error";
                            }
                            else
                            {
                                message += (peak.ArryToData(order.data)) ? $" {peak.ToString()}" : peak.Error;
                            }
                            return;
                        }
                    }
                    beg = mode.mixerNM.Addr + 1;
                    end = beg + mode.mixerNM.Length;
                    if (addr1 >= beg && addr1 < end)
                    {
                        message += $" MixerNxM";
                        uint sub = (uint)(addr1 - beg);
                        if ((sub % 6) != 0)
                        {
                            message += ": Addr Error";
                        }
                        else if (order.nums != 6)
                        {
                            message += ": num Error";
                        }
                        else
                        {
                            sub /= 6;
                            // The mixer entry's ArrayToData result is not checked here; the
                            // entry's ToString is logged either way.
                            mode.mixerNM.mixer[sub].ArrayToData(order.data);
                            message += ".mix[" + sub + "] " + mode.mixerNM.mixer[sub].ToString();
                        }
                        return;
                    }
                    message += ": 未找到地址对应的DSP功能单元";
                }
                return;
            }
            // The MCU range here ends at AddrMcu__ + 0x1C000, so MCU addresses beyond that fall to
            // the unhandled line below even though ResOrder and AskOrder accept them.
            if (addr >= PackDspp.AddrMcu__ && addr < PackDspp.AddrMcu__ + 0x1C000)
            {
                addr -= PackDspp.AddrMcu__;
                message += $"{(OpCode)order.opCode}.MCU.0x{addr:X4}.0x{order.nums:X4}";
                return;
            }
            message += $"{(OpCode)order.opCode}.0x{addr:X4}.0x{order.nums:X4}未处理";
        }
    }
}
