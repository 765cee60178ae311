/*
 * Builds the request frames this program sends to a DSP device and queues each one through
 * PublicVar.devices.AddPack. A frame is a 0x02 start byte, two id bytes, the Fixed byte and the
 * UID bytes. Then come one or more commands, each an opcode, a 4-byte address and a 2-byte count,
 * with a payload on writes. A Cacl.Eor check byte and a closing 0x03 end the frame.
 * Single-register builders send one frame; the area builders walk a byte range, reading 2048 and
 * writing 1024 bytes per frame. The responder, monitor and reply code route each Order by the same
 * address constants.
 */
using System.Collections.Generic;
namespace WindowsFormsDSP.Communication {
    public partial class PackDspt : PackDspBase {
        /// <summary>
        /// Sent as the fourth byte of every frame and printed in hex, as 4C, in every pack label
        /// built below.
        /// </summary>
        public const byte Fixed = 76;
        /// <summary>
        /// Register map of the device: each Addr constant is a byte address carried in a command's
        /// 4-byte address field. AskOrder, MointorOrder and ResOrder route an Order by comparing
        /// its address with these constants, so a gap such as AddrSchme to AddrPara_ is also the
        /// window size of that area.
        /// </summary>
        public const uint AddrAlias = 0x05000600u;
        public const uint AddrAddit = 0x05000800u;
        public const uint AddrReset = 0x05001000u;
        public const uint AddrCallP = 0x05001010u;
        public const uint AddrSaveP = 0x05001020u;
        /// <summary>
        /// Single byte that NewPackStatus polls and NewPackWriteSDPSW writes from prod.remotePower.
        /// </summary>
        public const uint AddrSDPSW = 0x05001030u;
        public const uint AddrCallE = 0x05001040u;
        public const uint AddrSaveE = 0x05001050u;
        /// <summary>
        /// Target of NewPackIdentify, which writes two zero bytes here.
        /// </summary>
        public const uint AddrIdify = 0x05001060u;
        /// <summary>
        /// Base of the scheme area. NewPackSchmeArea adds the caller's offset, and AskOrder treats
        /// AddrSchme up to AddrPara_ as this area, a window of 0x8000 bytes.
        /// </summary>
        public const uint AddrSchme = 0x05008000u;
        /// <summary>
        /// Base of the stored parameter banks: bank n starts at AddrPara_ + n * DsptParaArea.Size,
        /// and the window runs up to AddrEnvr_, 0x170000 bytes.
        /// </summary>
        public const uint AddrPara_ = 0x05010000u;
        /// <summary>
        /// Base of the environment banks, laid out the same way with DsptEnvrArea.Size bytes per
        /// bank, up to AddrMcu__, a window of 0x80000 bytes.
        /// </summary>
        public const uint AddrEnvr_ = 0x05180000u;
        public const uint AddrMcu__ = 0x05200000u;
        /// <summary>
        /// Base of the function-unit window. The offset above it holds the channel in bits 20-23,
        /// the group in bits 16-19, the function in bits 12-15 and a 12-bit index, as
        /// NewPackCacheWrite builds it. Bits 12-23 of 0x06000000 are zero, so decoding a raw
        /// address without subtracting this base gives the same fields.
        /// </summary>
        public const uint AddrFuncs = 0x06000000u;
        /// <summary>
        /// Exclusive upper bound of the function-unit window in the address routers.
        /// </summary>
        public const uint AddrEnd__ = 0x07000000u;
        public const uint SizeMcu__ = 0x00100000u;
        /// <summary>
        /// Per-frame payload limits. The area builders use the same 2048 read and 1024 write sizes
        /// as literals. AskOrder refuses larger Read and Writ counts for the scheme, parameter,
        /// environment and MCU areas.
        /// </summary>
        public const ushort OnceReadMax = 2048;
        public const ushort OnceWritMax = 1024;

        /// <summary>
        /// Builds one scan frame that reads four identity registers in a single request: Ident1 (50
        /// bytes), Ident2 (50), serial (16) and build string (128), so one reply fills all of them
        /// through ResOrder. The pack is built from BuadRateDefine.Rate115200 instead of a
        /// ProductDspt, and it is sent once.
        /// </summary>
        public static Pack NewPackScanID(string io, byte id) {
            List<byte> datas = new List<byte>();
            // Label such as "COM3 4C ID07.0.Scan" for io "COM3" and id 7; id is padded to two
            // digits.
            string message = string.Format("{0} {1:X2} ID{2:D2}.0.Scan", io, Fixed, id);

            datas.Add(0x02);
            // Id 0 is sent as two 0x46 bytes. Any other id becomes two ASCII decimal digits: id 7
            // gives '0','7' and id 42 gives '4','2'. Ids above 99 push the first byte past '9',
            // because id 123 gives 12 + '0'.
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            // BitConverter writes UID in the host's byte order, little-endian on the usual Windows
            // machines. The address and count fields below use the same encoding.
            datas.AddRange(System.BitConverter.GetBytes(UID));

            // Each command is 7 bytes: the opcode, the 4-byte register address and the 2-byte byte
            // count. A Read command carries no payload, so several reads can share one frame.
            datas.Add((byte)OpCode.Read);
            uint opAddr = AddrIdent1;
            ushort num = 50;
            datas.AddRange(System.BitConverter.GetBytes(opAddr));
            datas.AddRange(System.BitConverter.GetBytes(num));

            // Second read: the 50-byte Ident2 field, in the same frame as Ident1.
            datas.Add((byte)OpCode.Read);
            opAddr = AddrIdent2;
            num = 50;
            datas.AddRange(System.BitConverter.GetBytes(opAddr));
            datas.AddRange(System.BitConverter.GetBytes(num));

            // Third read: the 16-byte serial, which ResOrder_Serial hands to SnSet.
            datas.Add((byte)OpCode.Read);
            opAddr = AddrSerial;
            num = 16;
            datas.AddRange(System.BitConverter.GetBytes(opAddr));
            datas.AddRange(System.BitConverter.GetBytes(num));

            // Fourth read: the 128-byte build string, which ResOrder_Build_ decodes as ASCII.
            datas.Add((byte)OpCode.Read);
            opAddr = AddrBuild_;
            num = 128;
            datas.AddRange(System.BitConverter.GetBytes(opAddr));
            datas.AddRange(System.BitConverter.GetBytes(num));

            // Cacl.Eor is computed over every byte added so far, start byte included. It must
            // follow the last command and precede the closing 0x03, so any byte meant to be part
            // of the frame has to be added before this line.
            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            // TimeMs.Get() + 5 is the third Pack argument used by most builders. The fourth
            // argument is 0 for this frame.
            Pack pack = new Pack(BuadRateDefine.Rate115200, message, TimeMs.Get() + 5, 0, datas);
            pack.sendCount = 1;
            // The local reference is replaced by the pack AddPack returns, and that returned pack
            // is the one handed back. The same holds for every builder below.
            pack = PublicVar.devices.AddPack(io, pack);
            return pack;
        }
        /// <summary>
        /// Same four-register scan, addressed by port instead of id. Both id bytes are 0x46, the
        /// same bytes id 0 produces, and the port string is stored in remoteIp on the pack.
        /// </summary>
        public static Pack NewPackScanID(string io, string port) {
            List<byte> datas = new List<byte>();
            string message = string.Format("{0}:{1} {2:X2}.Scan", io, port, Fixed);

            datas.Add(0x02);
            datas.Add(0x46);
            datas.Add(0x46);
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            datas.Add((byte)OpCode.Read);
            uint opAddr = AddrIdent1;
            ushort num = 50;
            datas.AddRange(System.BitConverter.GetBytes(opAddr));
            datas.AddRange(System.BitConverter.GetBytes(num));

            datas.Add((byte)OpCode.Read);
            opAddr = AddrIdent2;
            num = 50;
            datas.AddRange(System.BitConverter.GetBytes(opAddr));
            datas.AddRange(System.BitConverter.GetBytes(num));

            datas.Add((byte)OpCode.Read);
            opAddr = AddrSerial;
            num = 16;
            datas.AddRange(System.BitConverter.GetBytes(opAddr));
            datas.AddRange(System.BitConverter.GetBytes(num));

            datas.Add((byte)OpCode.Read);
            opAddr = AddrBuild_;
            num = 128;
            datas.AddRange(System.BitConverter.GetBytes(opAddr));
            datas.AddRange(System.BitConverter.GetBytes(num));

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            // This overload also uses the 115200 rate constructor, since it has no product to
            // pass.
            Pack pack = new Pack(BuadRateDefine.Rate115200, message, TimeMs.Get() + 5, 0, datas);
            pack.sendCount = 1;
            pack.remoteIp = port;
            pack = PublicVar.devices.AddPack(io, pack);
            return pack;
        }

        /// <summary>
        /// These three helpers build pack labels for logs. For example, io "COM3", ip "1" and ss
        /// "Ident" give "COM3-&gt;1 4C Read.Ident". PackOName prints the OpCode enum name where the
        /// other two print Read or Writ.
        /// </summary>
        public static string PackRName(ProductDspBase prod, string ss) {
            return string.Format("{0}->{1} {2:X2} Read.{3}", prod.io, prod.ip, Fixed, ss);
        }
        public static string PackWName(ProductDspBase prod, string ss) {
            return string.Format("{0}->{1} {2:X2} Writ.{3}", prod.io, prod.ip, Fixed, ss);
        }
        public static string PackOName(ProductDspBase prod, OpCode op, string ss) {
            return string.Format("{0}->{1} {2:X2} {3}.{4}", prod.io, prod.ip, Fixed, op, ss);
        }
        /// <summary>
        /// Builds a display path for a function-unit write from the same channel, group, function
        /// and index that NewPackCacheWrite packs into the address. The first switch picks the
        /// container and the second the member. Group IntPre, func IIR, chan 2 and index 5 give
        /// "Cache.IntPrePart[2].FtArry[5]".
        /// </summary>
        public static string CacheName(int chan, DestGrop grop, DestFunc func, int indx) {
            string name1 = "";
            string name2 = "";
            switch (grop) {
                // The router group has no channel in its path; its mixer entries are named only by
                // index.
                case DestGrop.Router:
                    name1 = "Cache.mixerNM.";
                    break;
                case DestGrop.IntEnv:
                    name1 = string.Format("Cache.IntUsePart[{0}].", chan);
                    break;
                case DestGrop.IntPre:
                    name1 = string.Format("Cache.IntPrePart[{0}].", chan);
                    break;
                case DestGrop.IntMid:
                    name1 = string.Format("Cache.IntMidPart[{0}].", chan);
                    break;
                case DestGrop.IntPst:
                    name1 = string.Format("Cache.IntPstPart[{0}].", chan);
                    break;
                case DestGrop.OutPre:
                    name1 = string.Format("Cache.OutPrePart[{0}].", chan);
                    break;
                case DestGrop.OutMid:
                    name1 = string.Format("Cache.OutPutPart[{0}].", chan);
                    break;
                case DestGrop.OutPst:
                    name1 = string.Format("Cache.OutPstPart[{0}].", chan);
                    break;
                // Limitr uses the same OutPutPart prefix as OutMid, because the limiter members
                // (FtArryRms, rmsl, peak, damp) sit on the output part.
                case DestGrop.Limitr:
                    name1 = string.Format("Cache.OutPutPart[{0}].", chan);
                    break;
                // A group not listed leaves the prefix empty, and a combination not matched below
                // leaves the member empty. The result can therefore be a bare prefix or an empty
                // string.
                default:
                    break;
            }
            // Second switch picks the member name. For the filter and FIR tap members the index is
            // printed in brackets; for single members it is ignored.
            switch (grop) {
                case DestGrop.Router:
                    switch (func) {
                        case DestFunc.Mixer:
                            name2 = string.Format("mixer[{0}]", indx);
                            break;
                    }
                    break;
                case DestGrop.IntEnv:
                case DestGrop.IntPre:
                case DestGrop.IntMid:
                case DestGrop.IntPst:
                case DestGrop.OutPre:
                case DestGrop.OutMid:
                case DestGrop.OutPst:
                    switch (func) {
                        case DestFunc.Gain:
                            name2 = string.Format("gain", indx);
                            break;
                        case DestFunc.IIR:
                            name2 = string.Format("FtArry[{0}]", indx);
                            break;
                        case DestFunc.HLC:
                            name2 = string.Format("FtArryHL[{0}]", indx);
                            break;
                        case DestFunc.FirEn:
                            name2 = string.Format("fir.en", indx);
                            break;
                        case DestFunc.FirHn:
                            name2 = string.Format("fir.hn[{0}]", indx);
                            break;
                    }
                    break;
                // Inside the limiter group, IIR names the RMS filter list (FtArryRms) instead of
                // the output's FtArry.
                case DestGrop.Limitr:
                    switch (func) {
                        case DestFunc.IIR:
                            name2 = string.Format("FtArryRms[{0}]", indx);
                            break;
                        case DestFunc.Rmsl:
                            name2 = string.Format("rmsl", indx);
                            break;
                        case DestFunc.Peak:
                            name2 = string.Format("peak", indx);
                            break;
                        case DestFunc.Damp:
                            name2 = string.Format("damp", indx);
                            break;
                    }
                    break;
            }
            return name1 + name2;
        }
        #region OneCmd
        /// <summary>
        /// Reads Ident1, Ident2, the serial and the alias1 field of the alias area in one frame.
        /// The product is passed by ref to the Pack constructor, and resWaitTime is raised to 500
        /// for this frame.
        /// </summary>
        public static List<Pack> NewPackReadIdent(ref ProductDspt prod) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackRName(prod, "Ident");

            datas.Add(0x02);
            // Same id encoding as the scan: 0 becomes 0x46 0x46, other ids two ASCII digits.
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            ushort num1 = 50;
            uint opAddr1 = PackDspt.AddrIdent1;
            datas.Add((byte)OpCode.Read);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));

            ushort num2 = 50;
            uint opAddr2 = PackDspt.AddrIdent2;
            datas.Add((byte)OpCode.Read);
            datas.AddRange(System.BitConverter.GetBytes(opAddr2));
            datas.AddRange(System.BitConverter.GetBytes(num2));

            ushort num3 = 16;
            uint opAddr3 = PackDspt.AddrSerial;
            datas.Add((byte)OpCode.Read);
            datas.AddRange(System.BitConverter.GetBytes(opAddr3));
            datas.AddRange(System.BitConverter.GetBytes(num3));

            // An AlisAreaDsppTable record gives an offset inside the alias area and a byte length.
            // ResOrder_Alias recognises the reply only when both match alias1 exactly, so address
            // and count come straight from the record.
            TableRecord rec = AlisAreaDsppTable.alias1;
            ushort num4 = (ushort)rec.length;
            uint opAddr4 = (uint)(AddrAlias + rec.addres);
            datas.Add((byte)OpCode.Read);
            datas.AddRange(System.BitConverter.GetBytes(opAddr4));
            datas.AddRange(System.BitConverter.GetBytes(num4));

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, 0, datas);
            pack.sendCount = 1;
            pack.resWaitTime = 500;
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Reads only the 128-byte build string; ResOrder_Build_ decodes the reply as ASCII and
        /// strips NULs.
        /// </summary>
        public static List<Pack> NewPackReadBuild(ref ProductDspt prod) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackRName(prod, "Build");

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));
            ushort num1 = 128;
            uint opAddr1 = PackDspt.AddrBuild_;
            datas.Add((byte)OpCode.Read);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, 0, datas);
            pack.sendCount = 1;
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Reads or writes the alias1 field. For Writ the payload is the alias1 slice of
        /// prod.alisArea.arry, so that array must already hold the new text. For Read, or any other
        /// op, only the command header is sent.
        /// </summary>
        public static List<Pack> NewPackAlias1(ref ProductDspt prod, OpCode op) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackOName(prod, op, "Alias1");

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));
            TableRecord rec = AlisAreaDsppTable.alias1;
            ushort num1 = (ushort)rec.length;
            uint opAddr1 = (uint)(AddrAlias + rec.addres);

            // The op byte is sent as given, so the frame's opcode is whatever the caller passed.
            datas.Add((byte)op);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            if (op == OpCode.Writ) {
                byte[] bytes = new byte[num1];
                // Copies rec.length bytes starting at rec.addres; it throws if alisArea.arry is
                // shorter than that range.
                System.Buffer.BlockCopy(prod.alisArea.arry, rec.addres, bytes, 0, num1);
                datas.AddRange(bytes);
            }

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, 0, datas);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Same shape as NewPackAlias1 but for the keydir field. A write sends the single byte
        /// prod.alisArea.keyDir as its payload.
        /// </summary>
        public static List<Pack> NewPackKey(ref ProductDspt prod, OpCode op) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackOName(prod, op, "Key");

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));
            TableRecord rec = AlisAreaDsppTable.keydir;
            ushort num1 = (ushort)rec.length;
            uint opAddr1 = (uint)(AddrAlias + rec.addres);

            datas.Add((byte)op);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            if (op == OpCode.Writ) {
                datas.Add(prod.alisArea.keyDir);
            }

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, 0, datas);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Writes Ident1 as a fixed 50-byte field. The UTF-8 bytes of prod.Ident1 are copied into a
        /// zeroed buffer, so "ABC" is sent as 3 text bytes and 47 zeros. A longer string is cut at
        /// 50 bytes, which can split a multi-byte character. Readers strip the zero padding with
        /// Replace("\0", "").
        /// </summary>
        public static List<Pack> NewPackWriteIdent1(ref ProductDspt prod) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackWName(prod, "Ident1");

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            ushort num1 = 50;
            uint opAddr1 = PackDspt.AddrIdent1;
            datas.Add((byte)OpCode.Writ);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            byte[] bytes = new byte[num1];
            byte[] src = System.Text.Encoding.UTF8.GetBytes(prod.Ident1);
            int len = src.Length < num1 ? src.Length : num1;
            System.Array.Copy(src, 0, bytes, 0, len);
            datas.AddRange(bytes);

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, 0, datas);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Identical to NewPackWriteIdent1 but writes prod.Ident2 to AddrIdent2.
        /// </summary>
        public static List<Pack> NewPackWriteIdent2(ref ProductDspt prod) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackWName(prod, "Ident2");

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            ushort num1 = 50;
            uint opAddr1 = PackDspt.AddrIdent2;
            datas.Add((byte)OpCode.Writ);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            byte[] bytes = new byte[num1];
            byte[] src = System.Text.Encoding.UTF8.GetBytes(prod.Ident2);
            int len = src.Length < num1 ? src.Length : num1;
            System.Array.Copy(src, 0, bytes, 0, len);
            datas.AddRange(bytes);

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, 0, datas);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Writes the 16-byte serial from prod.snArray. The count field is fixed at 16, so snArray
        /// must hold exactly 16 bytes for the count and the payload to agree.
        /// </summary>
        public static List<Pack> NewPackWriteSn(ref ProductDspt prod) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackWName(prod, "Sn");

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            ushort num1 = 16;
            uint opAddr1 = PackDspt.AddrSerial;
            datas.Add((byte)OpCode.Writ);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            datas.AddRange(prod.snArray);

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, 0, datas);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Reads or writes the 64-byte calculation block at AddrCalc__. The payload skips the first
        /// 6 bytes of calcPara.arry. ResOrder_Calc__ rebuilds those 6 bytes locally, the startBlock
        /// marker and a CRC, so only the body travels.
        /// </summary>
        public static List<Pack> NewPackCalc(ref ProductDspt prod, OpCode op) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackOName(prod, op, "Calc");

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            ushort num1 = 64;
            uint opAddr1 = PackDspt.AddrCalc__;
            datas.Add((byte)op);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            if (op == OpCode.Writ) {
                byte[] bytes = new byte[num1];
                // Source offset 6 pairs with the 6 header bytes that AskOrder_Calc__ and
                // ResOrder_Calc__ also skip.
                System.Buffer.BlockCopy(prod.calcPara.arry, 6, bytes, 0, num1);
                datas.AddRange(bytes);
            }

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, 0, 0, datas);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Polls the status struct, the mute byte and the SDPSW byte in one frame, sent once.
        /// </summary>
        public static List<Pack> NewPackStatus(ref ProductDspt prod) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackRName(prod, "Status");

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            // The status count is Marshal.SizeOf of prod.state, so it follows the struct's layout.
            // ResOrder_Status accepts only a reply of exactly that length, and AskOrder_Status
            // refuses reads that run past it.
            ushort num1 = (ushort)System.Runtime.InteropServices.Marshal.SizeOf(prod.state);
            uint opAddr1 = AddrStatus;
            datas.Add((byte)OpCode.Read);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));

            // Mute and SDPSW are single bytes read alongside the status block.
            ushort num2 = 1;
            uint opAddr2 = AddrMute__;
            datas.Add((byte)OpCode.Read);
            datas.AddRange(System.BitConverter.GetBytes(opAddr2));
            datas.AddRange(System.BitConverter.GetBytes(num2));

            ushort num3 = 1;
            uint opAddr3 = AddrSDPSW;
            datas.Add((byte)OpCode.Read);
            datas.AddRange(System.BitConverter.GetBytes(opAddr3));
            datas.AddRange(System.BitConverter.GetBytes(num3));

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, 0, datas);
            pack.sendCount = 1;
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Writes the one-byte prod.remoteMute to AddrMute__.
        /// </summary>
        public static List<Pack> NewPackWriteMute(ref ProductDspt prod) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackWName(prod, "Mute");

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            ushort num1 = 1;
            uint opAddr1 = AddrMute__;
            datas.Add((byte)OpCode.Writ);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            datas.Add(prod.remoteMute);

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, 0, datas);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Reads or writes the whole additional block. Its length comes from prod.additional.array,
        /// and AskOrder_Addit_ answers only when that count is at least 16.
        /// </summary>
        public static List<Pack> NewPackAdditi(ref ProductDspt prod, OpCode op) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackOName(prod, op, "Additi");

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            // The same count is used for Read and Writ, so a read asks for exactly as many bytes
            // as the local array holds.
            ushort num1 = (ushort)prod.additional.array.Length;
            uint opAddr1 = AddrAddit;
            datas.Add((byte)op);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            if (op == OpCode.Writ) {
                datas.AddRange(prod.additional.array);
            }

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, 0, 0, datas);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Queues a one-byte write of 0 to AddrReset. The pack is sent once and is not returned.
        /// </summary>
        public static void NewPackReset(ref ProductDspt prod) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackWName(prod, "Reset");

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            ushort num1 = 1;
            uint opAddr1 = AddrReset;
            datas.Add((byte)OpCode.Writ);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            datas.Add(0x0);

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, 0, 0, datas);
            pack.sendCount = 1;
            pack = PublicVar.devices.AddPack(prod.io, pack);
        }
        /// <summary>
        /// Asks the device to load preset para. The value is sent as a little-endian ushort, and
        /// AskOrder_CallP uses only its low byte, so para 3 travels as 03 00 and selects slot 3.
        /// </summary>
        public static List<Pack> NewPackCallPreset(ref ProductDspt prod, ushort para) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackWName(prod, "PresetNum" + para.ToString());

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            ushort num1 = 2;
            uint opAddr1 = AddrCallP;
            datas.Add((byte)OpCode.Writ);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            datas.AddRange(System.BitConverter.GetBytes(para));

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            // 6000 is passed as the fourth Pack argument, as for the environment call and identify
            // writes.
            Pack pack = new Pack(ref prod, message, 0, 6000, datas);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Same as NewPackCallPreset but sends an environment number to AddrCallE. AskOrder_CallE
        /// accepts a stored slot below can_use_envr_num or the value can_use_envr_num + 1.
        /// </summary>
        public static List<Pack> NewPackCallEnvr(ref ProductDspt prod, ushort envr) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackWName(prod, "EnvrNum" + envr.ToString());

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            ushort num1 = 2;
            uint opAddr1 = AddrCallE;
            datas.Add((byte)OpCode.Writ);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            datas.AddRange(System.BitConverter.GetBytes(envr));

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, 0, 6000, datas);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Writes two zero bytes to AddrIdify; the pack is queued but not returned.
        /// </summary>
        public static void NewPackIdentify(ref ProductDspt prod) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackWName(prod, "Identify");

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            ushort num1 = 2;
            uint opAddr1 = AddrIdify;
            datas.Add((byte)OpCode.Writ);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            datas.AddRange(System.BitConverter.GetBytes((ushort)0x0000));

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, 0, 6000, datas);
            PublicVar.devices.AddPack(prod.io, pack);
        }
        /// <summary>
        /// Asks the device to store between the staging bank and preset slot para. The two payload
        /// bytes are the slot and op. Op 0 is labelled Swap and any other value Copy, and the
        /// fourth Pack argument is 2000 for op 0 and 4000 otherwise. AskOrder_SaveP acts only on op
        /// 0, which swaps, or 1, which copies.
        /// </summary>
        public static List<Pack> NewPackSavePara(ref ProductDspt prod, int para, int op) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            int ms = op == 0 ? 2000 : 4000;
            string message = PackWName(prod, "Para" + para.ToString() + (op == 0 ? ".Swap" : ".Copy"));

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            ushort num1 = 2;
            uint opAddr1 = AddrSaveP;
            datas.Add((byte)OpCode.Writ);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            // Both values are cast to a byte, so para and op must lie in 0..255; para 300 would be
            // sent as 44.
            datas.Add((byte)para);
            datas.Add((byte)op);

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, ms, datas);
            pack.sendCount = 1;
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Environment version of NewPackSavePara: writes the slot and op bytes to AddrSaveE.
        /// AskOrder_SaveE uses the same rule, 0 to swap and 1 to copy, against slot
        /// can_use_envr_num.
        /// </summary>
        public static List<Pack> NewPackSaveEnvr(ref ProductDspt prod, int envr, int op) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            int ms = op == 0 ? 2000 : 4000;
            string message = PackWName(prod, "Envr" + envr.ToString() + (op == 0 ? ".Swap" : ".Copy"));

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            ushort num1 = 2;
            uint opAddr1 = AddrSaveE;
            datas.Add((byte)OpCode.Writ);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            datas.Add((byte)envr);
            datas.Add((byte)op);

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, ms, datas);
            pack.sendCount = 1;
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        /// <summary>
        /// Writes the one-byte prod.remotePower to AddrSDPSW; NewPackStatus reads it back.
        /// </summary>
        public static List<Pack> NewPackWriteSDPSW(ref ProductDspt prod) {
            byte id = prod.id;
            List<byte> datas = new List<byte>();
            string message = PackWName(prod, "SDPSW");

            datas.Add(0x02);
            datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
            datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
            datas.Add(Fixed);
            datas.AddRange(System.BitConverter.GetBytes(UID));

            ushort num1 = 1;
            uint opAddr1 = AddrSDPSW;
            datas.Add((byte)OpCode.Writ);
            datas.AddRange(System.BitConverter.GetBytes(opAddr1));
            datas.AddRange(System.BitConverter.GetBytes(num1));
            datas.Add(prod.remotePower);

            datas.Add(Cacl.Eor(datas, datas.Count));
            datas.Add(0x03);

            Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, 0, datas);
            pack = PublicVar.devices.AddPack(prod.io, pack);
            return new List<Pack>() { pack };
        }
        #endregion
        #region MultCmd
        /// <summary>
        /// Splits the scheme range [offset, offset + nums) into frames of one command each. Read
        /// steps by 2048 bytes, Writ by 1024 with the payload taken from prod.schmeArea.arry, and
        /// RCRC asks for one checksum over the whole range. Any other op shows a modal message box
        /// and returns an empty list.
        /// </summary>
        public static List<Pack> NewPackSchmeArea(ref ProductDspt prod, uint offset, ushort nums, OpCode op) {
            List<byte> datas = new List<byte>();
            List<Pack> packs = new List<Pack>();
            // Returns an empty list for every op when prod or its schmeArea.arry is null.
            if (prod == null || prod.schmeArea.arry == null) {
                return packs;
            }

            // RCRC frames get 500 as the fourth Pack argument; reads and writes get 0.
            int dalayTime = (OpCode.RCRC == op) ? 500 : 0;
            byte id = prod.id;
            uint addr;
            uint addrcur = 0;
            ushort size;
            ushort size1 = 0;
            string message;

            string ss = PackOName(prod, op, "SchmeArea");
            switch (op) {
                case OpCode.Read:
                    size1 = 2048;
                    break;
                case OpCode.Writ:
                    size1 = 1024;
                    break;
                case OpCode.RCRC:
                    size1 = nums;
                    break;
                default:
                    System.Windows.Forms.MessageBox.Show(ss + " opCode Error");
                    return packs;
            }
            // The loop is do-while, so nums = 0 still sends one frame with a zero count.
            do {
                datas.Clear();
                datas.Add(0x02);
                datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
                datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
                datas.Add(Fixed);
                datas.AddRange(System.BitConverter.GetBytes(UID));

                // Worked example: Read with nums 5000 sends counts 2048, 2048 and 904 at offsets
                // 0, 0x800 and 0x1000. Writ with the same nums sends four 1024-byte frames and one
                // of 904.
                size = (ushort)(nums - addrcur);
                size = size < size1 ? size : size1;
                message = string.Format("{0}.0x{1:X}.0x{2:X}", ss, offset + addrcur, size);

                // The device address is absolute: AddrSchme + offset + the bytes already covered.
                addr = PackDspt.AddrSchme + offset + addrcur;
                datas.Add((byte)(op));
                datas.AddRange(System.BitConverter.GetBytes(addr));
                datas.AddRange(System.BitConverter.GetBytes(size));
                if (op == OpCode.Writ) {
                    byte[] bytes = new byte[size];
                    // offset + addrcur indexes schmeArea.arry directly, so the array must cover
                    // offset + nums bytes or Array.Copy throws.
                    System.Array.Copy(prod.schmeArea.arry, offset + addrcur, bytes, 0, size);
                    datas.AddRange(bytes);
                }
                addrcur += size;
                datas.Add(Cacl.Eor(datas, datas.Count));
                datas.Add(0x03);

                // Each chunk is queued as soon as it is built, and the returned list keeps queue
                // order, first chunk first.
                Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, dalayTime, datas);
                pack = PublicVar.devices.AddPack(prod.io, pack);
                packs.Add(pack);
            } while (addrcur < nums);
            return packs;
        }
        /// <summary>
        /// Same chunking as NewPackSchmeArea for parameter bank no, whose device address is
        /// AddrPara_ + no * DsptParaArea.Size + offset. Read and RCRC allow banks up to
        /// can_use_para_num + 1. Writ allows only bank can_use_para_num, the staging bank that
        /// AskOrder_SaveP later swaps or copies into a preset slot.
        /// </summary>
        public static List<Pack> NewPackParaArea(ref ProductDspt prod, int no, uint offset, ushort nums, OpCode op) {
            List<byte> datas = new List<byte>();
            List<Pack> packs = new List<Pack>();
            if (prod == null) {
                return packs;
            }

            int dalayTime = (OpCode.RCRC == op) ? 500 : 0;
            byte id = prod.id;
            string message;

            string ss = PackOName(prod, op, string.Format("ParaArea[{0}]", no));
            uint addr;
            uint addrcur = 0;
            ushort size;
            ushort size1 = 0;
            switch (op) {
                case OpCode.Read:
                    size1 = 2048;
                    // Bank can_use_para_num + 1 is the live cache, which AskOrder_Para_ hands to
                    // AskOrder_ParaC, so a reader may address it. With can_use_para_num = 4, banks
                    // 0 to 5 pass here.
                    if (no > prod.state.can_use_para_num + 1) {
                        System.Windows.Forms.MessageBox.Show(ss + "no >num");
                        return packs;
                    }
                    break;
                case OpCode.Writ:
                    size1 = 1024;
                    // Writes are refused for every stored preset and for the cache bank.
                    if (no != prod.state.can_use_para_num) {
                        System.Windows.Forms.MessageBox.Show(ss + "no!=num");
                        return packs;
                    }
                    break;
                case OpCode.RCRC:
                    size1 = nums;
                    if (no > prod.state.can_use_para_num + 1) {
                        System.Windows.Forms.MessageBox.Show(ss + "no >num");
                        return packs;
                    }
                    break;
                default:
                    System.Windows.Forms.MessageBox.Show(ss + " opCode Error");
                    return packs;
            }
            do {
                datas.Clear();
                datas.Add(0x02);
                datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
                datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
                datas.Add(Fixed);
                datas.AddRange(System.BitConverter.GetBytes(UID));
                size = (ushort)(nums - addrcur);
                if (size > size1) {
                    size = size1;
                }
                message = string.Format("{0}.0x{1:X}.0x{2:X}", ss, offset + addrcur, size);

                // Example: with bank size S, no 2, offset 0x100 and 0x800 bytes already sent, the
                // next chunk goes to AddrPara_ + 2S + 0x900.
                addr = AddrPara_ + (uint)(DsptParaArea.Size * no) + offset + addrcur;
                datas.Add((byte)(op));
                datas.AddRange(System.BitConverter.GetBytes(addr));
                datas.AddRange(System.BitConverter.GetBytes(size));
                if (op == OpCode.Writ) {
                    byte[] bytes = new byte[size];
                    // A write always sends the working copy prod.paraArea.arry, not a stored bank.
                    // NewPackParaAreaWrite is the variant that sends a stored bank.
                    System.Array.Copy(prod.paraArea.arry, offset + addrcur, bytes, 0, size);
                    datas.AddRange(bytes);
                }
                addrcur += size;
                datas.Add(Cacl.Eor(datas, datas.Count));
                datas.Add(0x03);

                Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, dalayTime, datas);
                pack = PublicVar.devices.AddPack(prod.io, pack);
                packs.Add(pack);
            } while (addrcur < nums);
            return packs;
        }
        /// <summary>
        /// Uploads a whole stored bank. Local bank no_src, which must be below can_use_para_num, is
        /// written in 1024-byte frames into device bank no_des, which must be the staging bank
        /// can_use_para_num. A failing check shows a message box and returns an empty list.
        /// </summary>
        public static List<Pack> NewPackParaAreaWrite(ref ProductDspt prod, byte no_src, byte no_des) {
            List<byte> datas = new List<byte>();
            List<Pack> packs = new List<Pack>();
            if (prod == null) {
                return packs;
            }

            byte id = prod.id;
            // The count is the full bank size, so a bank of 2500 bytes goes out as 1024, 1024 and
            // 452.
            ushort nums = (ushort)DsptParaArea.Size;
            OpCode op = OpCode.Writ;
            string message;

            string ss = PackOName(prod, op, string.Format("ParaArea[{0}]", no_des));
            uint addr;
            uint addrcur = 0;
            ushort size;
            ushort size1 = 1024;
            if (no_src >= prod.state.can_use_para_num) {
                System.Windows.Forms.MessageBox.Show("Write StorageArea Src  = " + no_src);
                return packs;
            }
            if (no_des != prod.state.can_use_para_num) {
                System.Windows.Forms.MessageBox.Show("Write StorageArea Dest = " + no_des);
                return packs;
            }
            do {
                datas.Clear();
                datas.Add(0x02);
                datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
                datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
                datas.Add(Fixed);
                datas.AddRange(System.BitConverter.GetBytes(UID));

                size = (ushort)(nums - addrcur);
                if (size > size1) {
                    size = size1;
                }
                message = string.Format("{0}.0x{1:X}.0x{2:X}", ss, addrcur, size);

                // There is no caller offset, so the copy always starts at byte 0 of the bank.
                addr = (uint)(AddrPara_ + DsptParaArea.Size * no_des + addrcur);
                datas.Add((byte)(op));
                datas.AddRange(System.BitConverter.GetBytes(addr));
                datas.AddRange(System.BitConverter.GetBytes(size));
                {
                    byte[] bytes = new byte[size];
                    // Source and destination use the same offset: local bank no_src at addrcur
                    // lands at the same offset in device bank no_des.
                    System.Array.Copy(prod.paraAreaArray[no_src].arry, addrcur, bytes, 0, size);
                    datas.AddRange(bytes);
                }
                addrcur += size;
                datas.Add(Cacl.Eor(datas, datas.Count));
                datas.Add(0x03);

                Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, 0, datas);
                pack = PublicVar.devices.AddPack(prod.io, pack);
                packs.Add(pack);
            } while (addrcur < nums);
            return packs;
        }
        /// <summary>
        /// Reads the names of pa_nums parameter banks and ev_nums environment banks, packing
        /// several 7-byte Read commands into each frame. Each frame is labelled with its bank
        /// range, as ParaArea[first-last].Name. Each loop adds a command before testing the count,
        /// so a count of 0 or less still reads bank 0.
        /// </summary>
        public static List<Pack> NewPackParaAreaNameRead(ref ProductDspt prod, int pa_nums, int ev_nums) {
            List<byte> datas = new List<byte>();
            List<Pack> packs = new List<Pack>();

            ushort addr2 = (ushort)DsppParaTable.name3.addres;
            // Parameter name reads ask for two bytes beyond name3; ResOrder_Para_ stores those two
            // bytes as paraPcrc[no].
            ushort length2 = (ushort)(DsppParaTable.name3.length + 2);
            OpCode op2 = OpCode.Read;
            if (prod == null) {
                return packs;
            }

            int dalayTime = 500;
            byte id = prod.id;
            string message = "";
            string ss = PackRName(prod, "ParaArea");
            uint addr;
            int no = 0;
            int noBgn = 0;
            do {
                // An empty list marks the start of a new frame: the header is written and noBgn
                // records the first bank in it.
                if (datas.Count == 0) {
                    noBgn = no;
                    datas.Add(0x02);
                    datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
                    datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
                    datas.Add(Fixed);
                    datas.AddRange(System.BitConverter.GetBytes(UID));
                }
                // Each command targets the name3 offset inside bank no.
                addr = (uint)(AddrPara_ + DsptParaArea.Size * no + addr2);

                datas.Add((byte)(op2));
                datas.AddRange(System.BitConverter.GetBytes(addr));
                datas.AddRange(System.BitConverter.GetBytes(length2));
                // Each command adds 7 bytes, so the frame closes after the command that brings the
                // count to 120 or more, or after the last bank.
                if (datas.Count >= 120 || (no + 1) >= pa_nums) {
                    datas.Add(Cacl.Eor(datas, datas.Count));
                    datas.Add(0x03);

                    message = string.Format("{0}[{1:D2}-{2:D2}].Name", ss, noBgn, no);
                    Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, dalayTime, datas);
                    // resWaitTime is raised by 500 above the value Pack set, and each frame is
                    // sent only once.
                    pack.resWaitTime += 500;
                    pack.sendCount = 1;
                    pack = PublicVar.devices.AddPack(prod.io, pack);
                    packs.Add(pack);
                    datas.Clear();
                    // Only the last bank ends the loop; after a size-based close the next command
                    // starts a fresh frame.
                    if ((no + 1) >= pa_nums) {
                        break;
                    }
                }
                no++;
            } while (true);

            // The environment pass reuses the same buffers. datas was cleared when the last
            // parameter frame closed, so this pass starts a new frame. It reads name2 without any
            // extra bytes.
            addr2 = (ushort)DsptEnvrTable.name2.addres;
            length2 = (ushort)DsptEnvrTable.name2.length;
            no = 0;
            noBgn = 0;
            ss = PackRName(prod, "EnvrArea");
            do {
                if (datas.Count == 0) {
                    noBgn = no;
                    datas.Add(0x02);
                    datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
                    datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
                    datas.Add(Fixed);
                    datas.AddRange(System.BitConverter.GetBytes(UID));
                }
                // Environment bank no's name2 sits at AddrEnvr_ + no * DsptEnvrArea.Size + name2's
                // offset.
                addr = (uint)(AddrEnvr_ + DsptEnvrArea.Size * no + addr2);

                datas.Add((byte)(op2));
                datas.AddRange(System.BitConverter.GetBytes(addr));
                datas.AddRange(System.BitConverter.GetBytes(length2));
                if (datas.Count >= 120 || (no + 1) >= ev_nums) {
                    datas.Add(Cacl.Eor(datas, datas.Count));
                    datas.Add(0x03);

                    message = string.Format("{0}[{1:D2}-{2:D2}].Name", ss, noBgn, no);
                    Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, dalayTime, datas);
                    pack.resWaitTime += 500;
                    pack.sendCount = 1;
                    pack = PublicVar.devices.AddPack(prod.io, pack);
                    packs.Add(pack);
                    datas.Clear();
                    if ((no + 1) >= ev_nums) {
                        break;
                    }
                }
                no++;
            } while (true);
            return packs;
        }
        /// <summary>
        /// Writes raw bytes to one function unit through the AddrFuncs window, splitting data into
        /// 1024-byte frames. The address packs chan &lt;&lt; 20, grop &lt;&lt; 16, func &lt;&lt; 12
        /// and a word index. Each later frame advances the index by addrcur &gt;&gt; 2, which is
        /// 256 per 1024 bytes.
        /// </summary>
        public static List<Pack> NewPackCacheWrite(ref ProductDspt prod, int chan, DestGrop grop, DestFunc func, int indx, byte[] data, int delayTime) {
            List<byte> datas = new List<byte>();
            List<Pack> packs = new List<Pack>();
            if (prod == null) {
                return packs;
            }

            // The caller's delayTime is added to the usual TimeMs.Get() + 5 value. It is computed
            // once, so every chunk gets the same value as its third Pack argument.
            int dalayTime = TimeMs.Get() + 5 + delayTime;
            byte id = prod.id;
            uint addr;
            uint addrcur = 0;
            ushort size;
            // data must not be null. An empty array still sends one frame with a zero count, since
            // the loop is do-while.
            ushort length = (ushort)data.Length;
            ushort size1 = 1024;
            do {
                datas.Clear();
                datas.Add(0x02);
                datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
                datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
                datas.Add(Fixed);
                datas.AddRange(System.BitConverter.GetBytes(UID));
                datas.Add((byte)OpCode.Writ);

                size = (ushort)((length - addrcur) < size1 ? (length - addrcur) : size1);
                string message;
                {
                    // The label uses the advanced index too, so the second chunk of a write at
                    // index 5 is named with index 5 + 256 = 261.
                    string ss = PackWName(prod, CacheName(chan, grop, func, (int)(indx + (addrcur >> 2))));
                    message = string.Format("{0}.0x{1:X}", ss, size);
                }

                // Worked example: chan 2, a group value of 3, a function value of 1 and indx 5
                // give 0x06000000 + 0x200000 + 0x30000 + 0x1000 + 5 = 0x06231005. indx plus
                // addrcur >> 2 must stay below 0x1000, or the sum carries into the function bits.
                addr = (uint)(AddrFuncs + (chan << 20) + ((uint)grop << 16) + ((uint)func << 12) + indx + (addrcur >> 2));
                byte[] bytes = new byte[size];
                System.Array.Copy(data, addrcur, bytes, 0, size);

                datas.AddRange(System.BitConverter.GetBytes(addr));
                datas.AddRange(System.BitConverter.GetBytes(size));
                datas.AddRange(bytes);
                datas.Add(Cacl.Eor(datas, datas.Count));
                datas.Add(0x03);
                // The offset advances only after the chunk is built, so the loop ends once the
                // whole of data has been framed.
                addrcur += size;

                Pack pack = new Pack(ref prod, message, dalayTime, 0, datas);
                pack = PublicVar.devices.AddPack(prod.io, pack);
                packs.Add(pack);
            } while (addrcur < length);
            return packs;
        }
        /// <summary>
        /// Environment version of NewPackParaArea, addressing bank no at AddrEnvr_ + no *
        /// DsptEnvrArea.Size + offset. Read and RCRC accept banks up to can_use_envr_num + 1. Writ
        /// accepts only can_use_envr_num and can_use_envr_num + 1, which matches AskOrder_Envr_: it
        /// refuses writes to stored slots below can_use_envr_num.
        /// </summary>
        public static List<Pack> NewPackEnvrArea(ref ProductDspt prod, int no, uint offset, ushort nums, OpCode op) {
            List<byte> datas = new List<byte>();
            List<Pack> packs = new List<Pack>();
            if (prod == null) {
                return packs;
            }

            int dalayTime = (OpCode.RCRC == op) ? 500 : 0;
            byte id = prod.id;
            string message;

            string ss = PackOName(prod, op, string.Format("EnvrArea[{0}]", no));
            uint addr;
            uint addrcur = 0;
            ushort size;
            ushort size1 = 0;
            // Read once, so all three checks below use the same bank count.
            int envrNum = prod.state.can_use_envr_num;
            switch (op) {
                case OpCode.Read:
                    size1 = 2048;
                    if (no > (envrNum + 1)) {
                        System.Windows.Forms.MessageBox.Show(ss + "no Error");
                        return packs;
                    }
                    break;
                case OpCode.RCRC:
                    size1 = nums;
                    if (no > (envrNum + 1)) {
                        System.Windows.Forms.MessageBox.Show(ss + "no Error");
                        return packs;
                    }
                    break;
                case OpCode.Writ:
                    size1 = 1024;
                    // Example: with can_use_envr_num 3, a write may target bank 3 or 4 and nothing
                    // else.
                    if (no < envrNum || no > (envrNum + 1)) {
                        System.Windows.Forms.MessageBox.Show(ss + "no Error");
                        return packs;
                    }
                    break;
                default:
                    System.Windows.Forms.MessageBox.Show(ss + " opCode Error");
                    return packs;
            }
            do {
                datas.Clear();
                datas.Add(0x02);
                datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
                datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
                datas.Add(Fixed);
                datas.AddRange(System.BitConverter.GetBytes(UID));

                size = (ushort)(nums - addrcur);
                if (size > size1) {
                    size = size1;
                }
                message = string.Format("{0}.0x{1:X}.0x{2:X}", ss, offset + addrcur, size);

                addr = (uint)(AddrEnvr_ + (DsptEnvrArea.Size) * no) + offset + addrcur;
                datas.Add((byte)(op));
                datas.AddRange(System.BitConverter.GetBytes(addr));
                datas.AddRange(System.BitConverter.GetBytes(size));
                if (op == OpCode.Writ) {
                    byte[] bytes = new byte[size];
                    // Writes send the working bytes prod.envrArea.arry whichever bank is targeted.
                    System.Array.Copy(prod.envrArea.arry, offset + addrcur, bytes, 0, size);
                    datas.AddRange(bytes);
                }
                addrcur += size;
                datas.Add(Cacl.Eor(datas, datas.Count));
                datas.Add(0x03);

                Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, dalayTime, datas);
                pack = PublicVar.devices.AddPack(prod.io, pack);
                packs.Add(pack);
            } while (addrcur < nums);
            return packs;
        }
        /// <summary>
        /// Reads or writes the MCU image area in frames of 2048 or 1024 bytes at AddrMcu__ +
        /// offset. Sizes are uint, so nums can exceed 65535. The checksum op is left to
        /// NewPackMcuAreaRCRC, and any op but Read or Writ shows a message box and sends nothing.
        /// </summary>
        public static List<Pack> NewPackMcuArea(ref ProductDspt prod, uint offset, uint nums, OpCode op) {
            List<byte> datas = new List<byte>();
            List<Pack> packs = new List<Pack>();
            // An MCU image of size 0 yields an empty list before any frame is built.
            if (prod == null || prod.mcu.Size == 0) {
                return packs;
            }

            int dalayTime = (OpCode.RCRC == op) ? 500 : 0;
            byte id = prod.id;
            uint addr;
            uint addrcur = 0;
            uint size;
            uint size1 = 0;
            string message;

            string ss = PackOName(prod, op, "McuArea");
            switch (op) {
                case OpCode.Read:
                    size1 = 2048;
                    break;
                case OpCode.Writ:
                    size1 = 1024;
                    break;
                default:
                    System.Windows.Forms.MessageBox.Show(ss + " opCode Error");
                    return packs;
            }
            do {
                datas.Clear();
                datas.Add(0x02);
                datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
                datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
                datas.Add(Fixed);
                datas.AddRange(System.BitConverter.GetBytes(UID));

                size = nums - addrcur;
                size = size < size1 ? size : size1;
                message = string.Format("{0}.0x{1:X}.0x{2:X}", ss, offset + addrcur, size);

                addr = AddrMcu__ + offset + addrcur;
                datas.Add((byte)(op));
                datas.AddRange(System.BitConverter.GetBytes(addr));
                // The count field stays 16 bits; the 2048 and 1024 chunk limits keep size within
                // it.
                datas.AddRange(System.BitConverter.GetBytes((ushort)size));
                if (op == OpCode.Writ) {
                    byte[] bytes = new byte[size];
                    System.Array.Copy(prod.mcu.arry_mcu, offset + addrcur, bytes, 0, size);
                    datas.AddRange(bytes);
                }
                addrcur += size;
                datas.Add(Cacl.Eor(datas, datas.Count));
                datas.Add(0x03);

                Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, dalayTime, datas);
                pack = PublicVar.devices.AddPack(prod.io, pack);
                packs.Add(pack);
            } while (addrcur < nums);
            return packs;
        }
        /// <summary>
        /// Requests checksums over the MCU range in 4096-byte pieces, packing up to 32 RCRC
        /// commands into each frame. One frame thus covers at most 32 × 4096 = 131072 bytes. A
        /// 114688-byte image, the size ResOrder_Mcu__ accepts, needs 28 commands and fits in one
        /// frame.
        /// </summary>
        public static List<Pack> NewPackMcuAreaRCRC(ref ProductDspt prod, uint offset, uint nums) {
            List<byte> datas = new List<byte>();
            List<Pack> packs = new List<Pack>();
            if (prod == null || prod.mcu.Size == 0) {
                return packs;
            }

            int dalayTime = 2000;
            int no = 0;
            byte id = prod.id;
            uint addr;
            uint addrcur = 0;
            uint addrbgn = 0;
            uint size;
            uint size1 = 4096;
            OpCode op = OpCode.RCRC;
            string message;

            string ss = PackOName(prod, op, "McuArea");
            do {
                // no counts the commands in the current frame. At 0 a new header is written and
                // addrbgn records where the frame's range starts, for its label.
                if (no == 0) {
                    addrbgn = addrcur;
                    datas.Add(0x02);
                    datas.Add((byte)(id == 0x00 ? 0x46 : (id / 10 + '0')));
                    datas.Add((byte)(id == 0x00 ? 0x46 : (id % 10 + '0')));
                    datas.Add(Fixed);
                    datas.AddRange(System.BitConverter.GetBytes(UID));
                }
                size = nums - addrcur;
                size = size < size1 ? size : size1;

                // Each command asks for a checksum of one piece at its absolute MCU address.
                addr = AddrMcu__ + offset + addrcur;
                datas.Add((byte)(op));
                datas.AddRange(System.BitConverter.GetBytes(addr));
                datas.AddRange(System.BitConverter.GetBytes((ushort)size));
                addrcur += size;

                no++;
                // The frame closes after 32 commands or at the end of the range. nums = 0 still
                // produces one frame holding one zero-length command.
                if (no >= 32 || addrcur >= nums) {
                    datas.Add(Cacl.Eor(datas, datas.Count));
                    datas.Add(0x03);

                    // The range is shown as five hex digits, so a full 114688-byte image at offset
                    // 0 ends in ".0x00000-0x1C000".
                    message = string.Format("{0}.0x{1:X5}-0x{2:X5}", ss, offset + addrbgn, offset + addrcur);
                    Pack pack = new Pack(ref prod, message, TimeMs.Get() + 5, dalayTime, datas);
                    pack = PublicVar.devices.AddPack(prod.io, pack);
                    packs.Add(pack);
                    no = 0;
                    datas.Clear();
                    if (addrcur >= nums) {
                        break;
                    }
                }
            } while (true);
            return packs;
        }
        #endregion
    }
}
