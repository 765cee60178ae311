/*
 * Implements both sides of the host-to-DSP frame protocol. The NewPack* builders turn requests
 * into frames, split large areas into chunks and queue each Pack on PublicVar.devices. A frame
 * holds a start byte, two ID characters, Fixed and UID, then records of opcode, 32-bit address,
 * 16-bit count and optional payload, then an Eor byte and 0x03. ResOrder routes reply records by
 * address into the ProductDspx model. AskOrder answers request records from that model, and
 * MointorOrder only describes records in text, except cache writes, which it decodes into
 * parameter units.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WindowsFormsDSP.UserMessage;
/* 类实现了上位机和DSP传输的规约

 * 方案加载

 * */
namespace WindowsFormsDSP.Communication
{
    /// <summary>
    /// 设备通讯报文基础类 DSP专用
    /// </summary>
    public class PackDspx : PackDspBase
	{
		#region 包头

		/// <summary>
		/// Written after the two ID characters in every frame and printed as two hex digits in
		/// every pack name.
		/// </summary>
		public const byte Fixed = 0x4B;
		#endregion

		#region 包地址列表
		/// <summary>
		/// Device address map. Single-register addresses are matched exactly by the dispatchers.
		/// Alias, Schme, Para_, Cache and Mcu__ are bases to which an offset is added, and the
		/// dispatchers route Para_ up to Cache and Cache up to Mcu__ as contiguous ranges.
		/// </summary>
		public const uint AddrAlias = 0x0500_0600;
		public const uint AddrAddit = 0x0500_0800;
		public const uint AddrReset = 0x0500_1000;
		public const uint AddrCall_ = 0x0500_1010;
		public const uint AddrSave_ = 0x0500_1020;
		public const uint AddrSDPSW = 0x0500_1030;
		public const uint AddrIdify = 0x0500_1060;
		public const uint AddrSchme = 0x0500_8000;
		/// <summary>
		/// Base of the stored parameter areas. The builders add 0x5000 per area number, so area 2
		/// at offset 0x10 is 0x0501_A010.
		/// </summary>
		public const uint AddrPara_ = 0x0501_0000;
		/// <summary>
		/// Base of the cache window. A cache offset is counted from DsppParaTable.para.addres
		/// inside a parameter area, so cache offset 0 matches that position in a full area.
		/// </summary>
		public const uint AddrCache = 0x050F_B000;
		/// <summary>
		/// ResOrder and AskOrder accept MCU addresses from here up to AddrMcu__ + SizeMcu__, while
		/// MointorOrder uses a 0x1_C000 span.
		/// </summary>
		public const uint AddrMcu__ = 0x0510_0000;
		public const uint SizeMcu__ = 0x00100000;
		#endregion

		#region 其他参数
		/// <summary>
		/// Write chunk limits chosen by OnceMax for the Schme, Para, Cache and MCU builders; reads
		/// use 2048-byte chunks instead.
		/// </summary>
		public const ushort OnceMax100 = 256;// 单次传输字节数
		public const ushort OnceMax400 = 1024;// 单次传输字节数
		/// <summary>
		/// Picks the write chunk size from the build string that ResOrder_Build_ stores. A null or
		/// empty build, or one without the target text tested below, gives 256 bytes; only a build
		/// containing that text gives 1024. Reading the build before writing therefore affects how
		/// many frames a write needs.
		/// </summary>
		private static ushort OnceMax(ProductDspx prod)
		{
			if (string.IsNullOrEmpty(prod.Build.build))
			{
				return OnceMax100;
			}
			else if (prod.Build.build.Contains("target: ARM-F413"))
			{
				return OnceMax400;
			}
			else
			{
				return OnceMax100;
			}
		}
		#endregion


		#region 包成员函数




		#region 包产生函数
		/// <summary>
		/// 新的包 对ID的查询包
		/// </summary>
		/// <param name="io">通讯方式</param>
		/// <param name="id">目标ID</param>
		/// <returns></returns>
		public static Pack NewPackScanID(string io, byte id)
		{
			// Builds one frame carrying four read records: Ident1 (50 bytes), Ident2 (50), Serial
			// (16) and Build_ (128), so one exchange gathers identity and build text. Id 0 is sent
			// as 'F','F'; other ids as two ASCII decimal digits, e.g. id 7 gives '0','7' and id 23
			// gives '2','3'.
			List<byte> list = new List<byte>();
			// Log and tracking label; for io "COM3" and id 5 it reads "COM3 4B ID05.0.Scan".
			string name = $"{io} {Fixed:X2} ID{id:D2}.0.Scan";
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			// UID bytes follow in host byte order, as BitConverter gives them; every builder in
			// this file opens its frame with this same header.
			list.AddRange(BitConverter.GetBytes(UID));
			list.Add((byte)0x52);
			uint addr = AddrIdent1;
			ushort nums = 50;
			// Address and count take 4 and 2 bytes in host byte order, so each record is 7 bytes
			// before any payload.
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			list.Add((byte)0x52);
			addr = AddrIdent2;
            nums = 50;
            list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			list.Add((byte)0x52);
			addr = AddrSerial;
            nums = 16;
            list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			list.Add((byte)0x52);
			addr = AddrBuild_;
            nums = 128;
            list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			// The check byte covers every byte so far, including the leading 0x2. It must come
			// after the last record and before the 0x03 terminator, since any record added later
			// would not be covered.
			list.Add(Cacl.Eor(list, list.Count));
			list.Add((byte)0x03);
			// Built with a fixed 115200 rate rather than from a ProductDspx, with sendCount 1 and
			// TimeMs.Get() + 5 as the time argument.
			Pack p = new Pack(BuadRateDefine.Rate115200, name, TimeMs.Get() + 5, 0, list)
			{
				sendCount = 1
			};
			// The caller receives whatever AddPack returns for this io, not necessarily the local
			// object.
			p = PublicVar.devices.AddPack(io, p);
			return p;
		}
		/// <summary>
		/// 新的包 对ID的查询包
		/// </summary>
		/// <param name="io">通讯方式</param>
		/// <param name="port">目标端口</param>
		/// <returns></returns>
		public static Pack NewPackScanID(string io, string port)
		{
			// Same four-record scan as the id overload, but always addressed as 'F','F' and tagged
			// with remoteIp = port, so the target is chosen by port rather than numeric id.
			List<byte> list = new List<byte>();
			string name = $"{io}:{port} {Fixed:X2}.Scan";
			list.Add((byte)0x2);
			list.Add((byte)'F');
			list.Add((byte)'F');
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			list.Add((byte)0x52);
			uint addr = AddrIdent1;
			ushort nums = 50;
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			list.Add((byte)0x52);
			addr = AddrIdent2;
			nums = 50;
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			list.Add((byte)0x52);
			addr = AddrSerial;
			nums = 16;
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			list.Add((byte)0x52);
			addr = AddrBuild_;
            nums = 128;
            list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			list.Add(Cacl.Eor(list, list.Count));
			list.Add((byte)0x03);
			Pack p = new Pack(BuadRateDefine.Rate115200, name, TimeMs.Get() + 5, 0, list)
			{
				sendCount = 1,
				remoteIp = port
			};
			p = PublicVar.devices.AddPack(io, p);
			return p;
		}
		/// <summary>
		/// Pack labels have the form "io-&gt;ip 4B IDnn.0.&lt;kind&gt;.&lt;suffix&gt;" with a
		/// two-digit id. The chunked builders add offset and length to these, so each chunk gets
		/// its own name.
		/// </summary>
		public static string PackRName(ProductDspBase prod, string ss)
		{
			return $"{prod.io}->{prod.ip} {Fixed:X2} ID{prod.id:D2}.0.Read.{ss}";
		}
		public static string PackWName(ProductDspBase prod, string ss)
		{
			return $"{prod.io}->{prod.ip} {Fixed:X2} ID{prod.id:D2}.0.Write.{ss}";
		}
		/// <summary>
		/// op is printed by its enum name, so a read and a write of the same area get different
		/// labels.
		/// </summary>
		public static string PackOName(ProductDspBase prod, OpCode op, string ss)
		{
			return $"{prod.io}->{prod.ip} {Fixed:X2} ID{prod.id:D2}.0.{op}.{ss}";
		}
		/// <summary>
		/// One frame with four read records: Ident1, Ident2, Serial and the alias1 slot, whose
		/// offset and length come from AlisAreaDsppTable. ResOrder routes each reply record by
		/// address, so the alias reply reaches ResOrder_Alias_ and may raise M_PRODUCT_IDENT. This
		/// pack alone among the builders sets resWaitTime to 500.
		/// </summary>
		public static List<Pack> NewPackReadIdent(ref ProductDspx prod)
		{

			byte id = prod.id;
			List<byte> list = new List<byte>();
			string name = PackRName(prod, "Ident");
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			ushort nums;
			uint addr;
			nums = 50;
			addr = AddrIdent1;
			list.Add((byte)0x52);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			nums = 50;
			addr = AddrIdent2;
			list.Add((byte)0x52);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			nums = 16;
			addr = AddrSerial;
			list.Add((byte)0x52);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			TableRecord item = AlisAreaDsppTable.alias1;
			nums = (ushort)item.length;
			// The alias address is the table offset added to AddrAlias. ResOrder_Alias_ subtracts
			// AddrAlias and compares with the same table entry, so both sides depend on that one
			// table.
			addr = (uint)(AddrAlias + item.addres);
			list.Add((byte)0x52);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(nums));
            list.Add(Cacl.Eor(list, list.Count));
			list.Add((byte)0x03);
			Pack p = new Pack(ref prod, name, TimeMs.Get() + 5, 0, list)
			{
				sendCount = 1,
				resWaitTime = 500
			};
			p = PublicVar.devices.AddPack(prod.io, p);
			return new List<Pack> { p };
		}
		/// <summary>
		/// Single 128-byte read of the build string. Its reply sets product.Build.build, which
		/// OnceMax later inspects.
		/// </summary>
		public static List<Pack> NewPackReadBuild(ref ProductDspx prod)
		{
			byte id = prod.id;
			List<byte> list = new List<byte>();
			string name = PackRName(prod, "Build");
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			ushort nums = 128;
			uint addr = AddrBuild_;
			list.Add((byte)0x52);
            list.AddRange(BitConverter.GetBytes(addr));
            list.AddRange(BitConverter.GetBytes(nums));
            list.Add(Cacl.Eor(list, list.Count) );
			list.Add(0x03);
			Pack p = new Pack(ref prod, name, TimeMs.Get() + 5, 0, list)
			{
				sendCount = 1
			};
			p = PublicVar.devices.AddPack(prod.io, p);
			return new List<Pack> { p };
		}


		/// <summary>
		/// Reads or writes the alias1 slot. A write copies item.length bytes from alisArea.arry at
		/// the slot offset, so alisArea must already hold the new name as bytes. Any other op sends
		/// only the header record.
		/// </summary>
		public static List<Pack> NewPackAlias1(ref ProductDspx prod, OpCode op)
		{
			byte id = prod.id;
			List<byte> list = new List<byte>();
			string name = PackOName(prod, op, "Alias1");
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			TableRecord item = AlisAreaDsppTable.alias1;
			ushort nums = (ushort)item.length;
			uint addr = (uint)(AddrAlias + item.addres);
			// The OpCode value is cast straight to the record's opcode byte, so the enum values
			// must match the wire opcodes.
			list.Add((byte)op);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			if (op == OpCode.Writ)
			{
				byte[] data = new byte[nums];
				Buffer.BlockCopy(prod.alisArea.arry, item.addres, data, 0, nums);
				list.AddRange(data);
			}
			list.Add(Cacl.Eor(list, list.Count));
			list.Add(0x03);
			Pack p = new Pack(ref prod, name, TimeMs.Get() + 5, 0, list);
			p = PublicVar.devices.AddPack(prod.io, p);
			return new List<Pack>() { p };
		}

		/// <summary>
		/// Same pattern for the keydir slot. A write appends exactly one byte, keyDir, after a
		/// header that declares item.length bytes.
		/// </summary>
		public static List<Pack> NewPackKey(ref ProductDspx prod, OpCode op)
		{
			byte id = prod.id;
			List<byte> list = new List<byte>();
			string name = PackOName(prod, op, "Key");
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			TableRecord item = AlisAreaDsppTable.keydir;
			ushort nums = (ushort)item.length;
			uint addr = (uint)(AddrAlias + item.addres);
			list.Add((byte)op);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			if (op == OpCode.Writ)
			{
				list.Add(prod.alisArea.keyDir);
			}
			list.Add(Cacl.Eor(list, list.Count));
			list.Add(0x03);
			Pack p = new Pack(ref prod, name, TimeMs.Get() + 5, 0, list);
			p = PublicVar.devices.AddPack(prod.io, p);
			return new List<Pack>() { p };
		}
		/// <summary>
		/// Writes Ident1 as a fixed 50-byte field: the UTF-8 bytes are copied into a zeroed buffer.
		/// A 12-byte name goes out as 12 bytes followed by 38 zeros, and ResOrder_Ident1 strips
		/// those zeros when it is read back.
		/// </summary>
		public static List<Pack> NewPackWriteIdent1(ref ProductDspx prod)
		{
			byte id = prod.id;
			List<byte> list = new List<byte>();
			string name = PackWName(prod, "Ident1");

			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			ushort nums;
			uint addr;
			nums = 50;
			addr = AddrIdent1;
			list.Add((byte)0x57);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			byte[] ident = new byte[(int)nums];
			byte[] bytes = Encoding.UTF8.GetBytes(prod.Ident1);
			// Truncation counts bytes, so a multi-byte UTF-8 character crossing byte 50 is cut.
			int len = bytes.Length < nums ? bytes.Length : nums;
			Array.Copy(bytes, 0, ident, 0, len);
			list.AddRange(ident);
			list.Add(Cacl.Eor(list, list.Count));
			list.Add(0x03);
			Pack p = new Pack(ref prod, name, TimeMs.Get() + 5, 0, list);
			p = PublicVar.devices.AddPack(prod.io, p);
			return new List<Pack>() { p };
		}
		/// <summary>
		/// Same 50-byte zero-padded UTF-8 encoding as Ident1, for the Ident2 field.
		/// </summary>
		public static List<Pack> NewPackWriteIdent2(ref ProductDspx prod)
		{
			Byte id = prod.id;
			List<Byte> list = new List<Byte>();
			string name = PackWName(prod, "Ident2");
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			ushort nums;
			uint addr;
			nums = 50;
			addr = AddrIdent2;
			list.Add((byte)0x57);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			byte[] ident = new byte[(int)nums];
			byte[] bytes = Encoding.UTF8.GetBytes(prod.Ident2);
			int len = bytes.Length < nums ? bytes.Length : nums;
			Array.Copy(bytes, 0, ident, 0, len);
			list.AddRange(ident);
			list.Add(Cacl.Eor(list, list.Count));
			list.Add(0x03);
			Pack p = new Pack(ref prod, name, TimeMs.Get() + 5, 0, list);
			p = PublicVar.devices.AddPack(prod.io, p);
			return new List<Pack>() { p };
		}
		/// <summary>
		/// Writes snArray unchanged under a header that declares 16 bytes, so snArray must be
		/// exactly 16 bytes for payload and count to agree.
		/// </summary>
		public static List<Pack> NewPackWriteSn(ref ProductDspx prod)
		{
			byte id = prod.id;
			List<byte> list = new List<byte>();
			 string name = PackWName(prod, "Sn");
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			ushort nums = 16;
			uint addr = AddrSerial;
			list.Add((byte)0x57);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			list.AddRange(prod.snArray);
			list.Add(Cacl.Eor(list, list.Count));
			list.Add(0x03);
			Pack p = new Pack(ref prod, name, TimeMs.Get() + 5, 0, list);
			p = PublicVar.devices.AddPack(prod.io, p);
			return new List<Pack>() { p };
		}
		/// <summary>
		/// Reads or writes the 64-byte block at AddrCalc__. The local calcPara.arry starts with a
		/// 4-byte marker and a 2-byte CRC (rebuilt in ResOrder_Calc__), so a write sends the bytes
		/// from offset 6 onward and never the marker or CRC.
		/// </summary>
		public static List<Pack> NewPackCalc(ref ProductDspx prod, OpCode op)
		{
			byte id = prod.id;
			List<byte> list = new List<byte>();
			string name = PackOName(prod, op, "Calc");
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			ushort nums = 64;
			uint addr = AddrCalc__;
			list.Add((byte)op);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			if (op == OpCode.Writ)
			{
				byte[] data = new byte[nums];
				Buffer.BlockCopy(prod.calcPara.arry, 6, data, 0, nums);
				list.AddRange(data);
			}
			list.Add(Cacl.Eor(list, list.Count));
			list.Add(0x03);
			// Passes 0 as the time argument where most single-record builders pass TimeMs.Get() +
			// 5.
			Pack p = new Pack(ref prod, name, 0, 0, list);
			p = PublicVar.devices.AddPack(prod.io, p);
			return new List<Pack>() { p };
		}

		/// <summary>
		/// Reads the status block, the mute byte and the SDPSW byte in one frame. Status is 53
		/// bytes, or 85 when Build.ver is at least 0x04030000 and below 0x05000000. Either way
		/// ResOrder routes the reply to ResOrder_Status, because its address equals AddrStatus.
		/// </summary>
		public static List<Pack> NewPackStatus(ref ProductDspx prod)
		{

			byte id = prod.id;
			List<byte> list = new List<byte>();
			string name = PackRName(prod, "Status");
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			uint addr;
			ushort nums;
			addr = AddrStatus;
			nums = 53;
			if (prod.Build.ver >= 0x04030000 && prod.Build.ver < 0x05000000)
			{
				nums = 85;
			}
			list.Add((byte)0x52);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			nums = 1;
			addr =AddrMute__;
			list.Add((byte)0x52);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			nums = 1;
			addr = AddrSDPSW;
			list.Add((byte)0x52);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			list.Add(Cacl.Eor(list, list.Count));
			list.Add((byte)0x03);
			Pack p = new Pack(ref prod, name, TimeMs.Get() + 5, 0, list)
			{
				sendCount = 1
			};
			p = PublicVar.devices.AddPack(prod.io, p);
			return new List<Pack> { p };
		}

		/// <summary>
		/// One-byte write of remoteMute; its read-back in ResOrder_Mute__ lands in StatusMute, a
		/// different member.
		/// </summary>
		public static List<Pack> NewPackWriteMute(ref ProductDspx prod)
		{
			byte id = prod.id;
			List<byte> list = new List<byte>();
			string name = PackWName(prod, "Mute");
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			ushort nums = 1;
			uint addr = AddrMute__;
			list.Add((byte)0x57);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			list.Add(prod.remoteMute);
			list.Add(Cacl.Eor(list, list.Count));
			list.Add(0x03);
			Pack p = new Pack(ref prod, name, TimeMs.Get() + 5, 0, list);
			p = PublicVar.devices.AddPack(prod.io, p);
			return new List<Pack>() { p };
		}
		/// <summary>
		/// The count is the length of additional.array, so a read asks for exactly what
		/// ResOrder_Addit_ can store and a write sends the whole array from offset 0.
		/// </summary>
		public static List<Pack> NewPackAdditi(ref ProductDspx prod, OpCode op)
		{
			byte id = prod.id;
			List<byte> list = new List<byte>();
			string name = PackOName(prod, op, "Additi");
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			ushort nums = (ushort)prod.additional.array.Length;
			uint addr = AddrAddit;
			list.Add((byte)op);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			if (op == OpCode.Writ)
			{
				list.AddRange(prod.additional.array);
			}
			list.Add(Cacl.Eor(list, list.Count));
			list.Add(0x03);
			Pack p = new Pack(ref prod, name, 0, 0, list);
			p = PublicVar.devices.AddPack(prod.io, p);
			return new List<Pack>() { p };
		}
		/// <summary>
		/// 写输入源和音量
		/// </summary>
		/// <param name="prod"></param>
		/// <param name="ch"></param>
		/// <param name="source"></param>
		/// <param name="volume"></param>
		/// <returns></returns>
		public static List<Pack> NewPackSourceVolumeWrite(ref ProductDspx prod, uint ch, byte source, byte volume)
		{
			// Adds one 2-byte write record, volume then source, for each set bit among the low
			// four bits of ch, at AddrAddit + 0x10 + 2*i. For example, ch = 0b0101 writes channels
			// 0 and 2 at offsets 0x10 and 0x14. With none of those bits set, the frame carries no
			// record, only header, check byte and terminator.
			byte id = prod.id;
			List<byte> list = new List<byte>();
			string name = PackOName(prod, OpCode.Writ, "SourceVolume");
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			for (ushort i = 0; i < 4; i++)
			{
				if ((ch & (1 << i)) != 0)
				{
					ushort nums = 2;
					// The index is doubled because each channel takes two bytes.
					uint addr = AddrAddit + 0x10 + i + i;
					list.Add((byte)OpCode.Writ);
					list.AddRange(BitConverter.GetBytes(addr));
					list.AddRange(BitConverter.GetBytes(nums));
					list.Add(volume);
					list.Add(source);
				}
			}
			list.Add(Cacl.Eor(list, list.Count));
			list.Add(0x03);
			Pack p = new Pack(ref prod, name, 0, 0, list);
			p = PublicVar.devices.AddPack(prod.io, p);
			return new List<Pack>() { p };
		}
		/// <summary>
		/// Writes one zero byte to AddrReset. The pack is queued but not returned, so callers
		/// cannot follow it.
		/// </summary>
		public static void NewPackReset(ref ProductDspx prod)
		{
			byte id = prod.id;
			List<byte> list = new List<byte>();
			string name = PackWName(prod, "Reset");
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			ushort nums = 1;
			uint addr = AddrReset;
			list.Add((byte)OpCode.Writ);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			list.Add((byte)0x0);
			list.Add(Cacl.Eor(list, list.Count));
			list.Add(0x03);
			Pack p = new Pack(ref prod, name, 0, 0, list)
			{
				sendCount = 1
			};
			p = PublicVar.devices.AddPack(prod.io, p);
		}


		/// <summary>
		/// Writes the preset number as two host-order bytes to AddrCall_, with 6000 as the fourth
		/// Pack argument. AskOrder_Call__ reads only the first byte of such a record, which on a
		/// little-endian host is the low byte.
		/// </summary>
		public static List<Pack> NewPackCallPreset(ref ProductDspx prod, ushort para)
		{
			byte id = prod.id;
			List<byte> list = new List<byte>();
			string name = PackWName(prod, "PresetNum" + para.ToString());
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			ushort nums = 2;
			uint addr = AddrCall_;
			list.Add((byte)OpCode.Writ);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			list.AddRange(BitConverter.GetBytes(para));
			list.Add(Cacl.Eor(list, list.Count));
			list.Add(0x03);
			Pack p = new Pack(ref prod, name, 0, 6000, list);
			p = PublicVar.devices.AddPack(prod.io, p);
			return new List<Pack>() { p };
		}

		/// <summary>
		/// Sends two bytes, the area number then the operation, both truncated to a byte. op 0 is
		/// labelled Swap and passes 2000 as the fourth Pack argument; any other op is labelled Copy
		/// and passes 4000. AskOrder_Save__ swaps on 0, copies on 1 and rejects other values.
		/// </summary>
		public static List<Pack> NewPackSavePara(ref ProductDspx prod, int para, int op)
		{
			byte id = prod.id;
			List<byte> list = new List<byte>();
			int delayTime = op == 0 ? 2000 : 4000;
			string name = PackWName(prod, "Para" + para.ToString() + (op == 0 ? ".Swap":".Copy"));
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			ushort nums = 2;
			uint addr = AddrSave_;
			list.Add((byte)OpCode.Writ);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			list.Add((byte)(para));
			list.Add((byte)(op));
			list.Add(Cacl.Eor(list, list.Count));
			list.Add(0x03);
			Pack p = new Pack(ref prod, name, TimeMs.Get() + 5, delayTime, list)
			{
				sendCount=1
			};
			p = PublicVar.devices.AddPack(prod.io, p);
			return new List<Pack>() { p };
		}


		/// <summary>
		/// One-byte write of remotePower to AddrSDPSW; the read-back goes into StatusPower.
		/// </summary>
		public static List<Pack> NewPackWriteSDPSW(ref ProductDspx prod)
		{
			byte id = prod.id;
			List<byte> list = new List<byte>();
			string name = PackWName(prod, "SDPSW");
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			ushort nums = 1;
			uint addr = AddrSDPSW;
			list.Add((byte)0x57);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			list.Add(prod.remotePower);
			list.Add(Cacl.Eor(list, list.Count));
			list.Add(0x03);
			Pack p = new Pack(ref prod, name, TimeMs.Get() + 5, 0, list);
			p = PublicVar.devices.AddPack(prod.io, p);
			return new List<Pack>() { p };
		}

		/// <summary>
		/// Writes a 2-byte zero to AddrIdify and queues it without returning it; ResOrder takes no
		/// action on replies at this address.
		/// </summary>
		public static void NewPackIdentify(ref ProductDspx prod)
		{
			byte id = prod.id;
			List<byte> list = new List<byte>();
			string name = PackWName(prod, "Identify");
			list.Add((byte)0x2);
			list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
			list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
			list.Add(Fixed);
			list.AddRange(BitConverter.GetBytes(UID));
			ushort nums = 2;
			uint addr =AddrIdify;
			list.Add((byte)OpCode.Writ);
			list.AddRange(BitConverter.GetBytes(addr));
			list.AddRange(BitConverter.GetBytes(nums));
			list.AddRange(BitConverter.GetBytes((ushort)0));
			list.Add(Cacl.Eor(list, list.Count));
			list.Add(0x03);
			Pack p = new Pack(ref prod, name, 0, 0, list);
			PublicVar.devices.AddPack(prod.io, p);
		}
		/// <summary>
		/// Splits a scheme-area access of nums bytes from offset into frames of at most 2048 bytes
		/// for reads and OnceMax bytes for writes. RCRC uses nums as the chunk, so it yields one
		/// frame, with 500 as the fourth Pack argument. It returns an empty list when prod or its
		/// scheme image is null, or after a message box when op is any other value.
		/// </summary>
		public static List<Pack> NewPackSchmeArea(ref ProductDspx prod, uint offset, ushort nums, OpCode op)
		{
			List<byte> list = new List<byte>();
			List<Pack> listPack = new List<Pack>();
			if (prod == null || prod.schmeArea.arry == null)
				return listPack;
			int delayTime = OpCode.RCRC == op ? 500 : 0;
			byte id = prod.id;
			uint addr;
			uint nsed = 0;
			ushort onec;
			ushort once = 0;
			string head;
			string name = PackOName(prod, op, "SchmeArea");
			switch (op)
			{
				case OpCode.Read:
					once = 2048;
					break;
				case OpCode.Writ:
					once = OnceMax(prod);
					break;
				case OpCode.RCRC:
					once = nums;
					break;
				default:
					MessageBox.Show(name + " opCode Error");
					return listPack;
			}
			// The do-while emits at least one frame even when nums is 0. A 600-byte write with
			// 256-byte chunks yields lengths 256, 256 and 88 at offsets +0, +0x100 and +0x200.
			do
			{
				list.Clear();
				list.Add((byte)0x2);
				list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
				list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
				list.Add(Fixed);
				list.AddRange(BitConverter.GetBytes(UID));
				// nsed never passes nums, because each step adds at most what is left, so this
				// subtraction stays in range.
				onec = (ushort)(nums - nsed);
				onec = onec < once ? onec : once;
				// Each chunk's label carries its own hex offset and length, so logs and the device
				// list can tell the chunks apart.
				head = $"{name}.0x{offset + nsed:X}.0x{onec:X}";
				addr = AddrSchme + offset + nsed;
				list.Add((byte)op);
				list.AddRange(BitConverter.GetBytes(addr));
				list.AddRange(BitConverter.GetBytes(onec));
				if (op == OpCode.Writ)
				{
					byte[] data = new byte[onec];
					// The write payload comes from the local scheme image at the same offset, so
					// that image must cover offset + nums bytes.
					Array.Copy(prod.schmeArea.arry, offset + nsed, data, 0, onec);
					list.AddRange(data);
				}
				nsed += onec;
				list.Add(Cacl.Eor(list, list.Count));
				list.Add(0x03);
				Pack p = new Pack(ref prod, head, TimeMs.Get() + 5, delayTime, list);
				p = PublicVar.devices.AddPack(prod.io, p);
				listPack.Add(p);
			} while (nsed < nums);
			return listPack;
		}
		/// <summary>
		/// Same chunking as NewPackSchmeArea for parameter area no, at AddrPara_ + 0x5000 * no.
		/// Reads and CRC requests need no to be at most state.can_use_para_num; writes need it to
		/// equal that value, the working area. AskOrder_Para__ also accepts writes only to that
		/// area.
		/// </summary>
		public static List<Pack> NewPackParaArea(ref ProductDspx prod, int no, uint offset, ushort nums, OpCode op)
		{
			List<byte> list = new List<byte>();
			List<Pack> listPack = new List<Pack>();
			if (prod == null)
				return listPack;
			int delayTime = OpCode.RCRC == op ? 500 : 0;
			byte id = prod.id;
			uint addr;
			uint nsed = 0;
			ushort onec;
			ushort once = 0;
			string head;
			string name = PackOName(prod, op, $"ParaArea[{no}]");

			switch (op)
			{
				case OpCode.Read:
					once = 2048;
					if (no > prod.state.can_use_para_num)
					{
						MessageBox.Show(name + "no >num");
						return listPack;
					}
					break;
				case OpCode.Writ:
					once = OnceMax(prod);
					if (no != prod.state.can_use_para_num)
					{
						MessageBox.Show(name + "no!=num");
						return listPack;
					}
					break;
				case OpCode.RCRC:
					once = nums;
					if (no > prod.state.can_use_para_num)
					{
						MessageBox.Show(name + "no >num");
						return listPack;
					}
					break;
				default:
					MessageBox.Show(name + " opCode Error");
					return listPack;
			}
			do
			{
				list.Clear();
				list.Add((byte)0x2);
				list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
				list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
				list.Add(Fixed);
				list.AddRange(BitConverter.GetBytes(UID));
				onec = (ushort)(nums - nsed);
				if (onec > once)
					onec = once;
				head = $"{name}.0x{offset + nsed:X}.0x{onec:X}";
				// Area stride, then offset, then progress; for no = 1, offset 0x20 and a second
				// 256-byte chunk this is 0x0501_0000 + 0x5000 + 0x20 + 0x100 = 0x0501_5120.
				addr = (AddrPara_ + (uint)(0x5000 * no)) + offset + nsed;
				list.Add((byte)op);
				list.AddRange(BitConverter.GetBytes(addr));
				list.AddRange(BitConverter.GetBytes(onec));
				if (op == OpCode.Writ)
				{
					byte[] data = new byte[onec];
					// Write payload comes from paraArea.arry, the single working image, whatever
					// no is.
					Array.Copy(prod.paraArea.arry, offset + nsed, data, 0, onec);
					list.AddRange(data);
				}
				nsed += onec;
				list.Add(Cacl.Eor(list, list.Count));
				list.Add(0x03);
				Pack p = new Pack(ref prod, head, TimeMs.Get() + 5, delayTime, list);
				p = PublicVar.devices.AddPack(prod.io, p);
				listPack.Add(p);
			} while (nsed < nums);
			return listPack;
		}
		/// <summary>
		/// Copies a whole stored area, paraAreaArray[no_src], to the device's area no_des, always
		/// in 256-byte chunks whatever the build. no_src may be any area up to can_use_para_num,
		/// and no_des must equal it. Otherwise a message box is shown and an empty list is
		/// returned.
		/// </summary>
		public static List<Pack> NewPackParaAreaWrite(ref ProductDspx prod, byte no_src, byte no_des)
		{
			List<byte> list = new List<byte>();
			List<Pack> listPack = new List<Pack>();
			if (prod == null)
				return listPack;
			byte id = prod.id;
			// The count is the full area size cast to 16 bits; the frame count is that size
			// divided by 256, rounded up.
			ushort nums = (ushort)DsppParaArea.Size;
			OpCode op = OpCode.Writ;
			uint addr;
			uint nsed = 0;
			ushort onec;
			ushort once = OnceMax100;
			string head;
			string name = PackOName(prod, op, $"ParaArea[{no_des}]");

			if (no_src > prod.state.can_use_para_num)
			{
				MessageBox.Show("Write StorageArea Src  = " + no_src);
				return listPack;
			}
			if (no_des != prod.state.can_use_para_num)
			{
				MessageBox.Show("Write StorageArea Dest = " + no_des);
				return listPack;
			}
			do
			{
				list.Clear();
				list.Add((byte)0x2);
				list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
				list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
				list.Add(Fixed);
				list.AddRange(BitConverter.GetBytes(UID));
				onec = (ushort)(nums - nsed);
				if (onec > once)
					onec = once;
				head = $"{name}.0x{nsed:X}.0x{onec:X}";
				// The whole area is sent from offset 0, using the same 0x5000 stride as the other
				// parameter builders.
				addr = ((AddrPara_ + (uint)(0x00005000 * no_des))) + nsed;
				list.Add((byte)op);
				list.AddRange(BitConverter.GetBytes(addr));
				list.AddRange(BitConverter.GetBytes(onec));
				byte[] data = new byte[onec];
				Array.Copy(prod.paraAreaArray[no_src].arry, nsed, data, 0, onec);
				list.AddRange(data);
				nsed += onec;
				list.Add(Cacl.Eor(list, list.Count));
				list.Add(0x03);
				Pack p = new Pack(ref prod, head, TimeMs.Get() + 5, 0, list);
				p = PublicVar.devices.AddPack(prod.io, p);
				listPack.Add(p);
			} while (nsed < nums);
			return listPack;
		}
		/// <summary>
		/// Reads each area's name field plus the two bytes after it, which ResOrder_Para__ stores
		/// in paraPcrc, for areas 0 to nonum-1. Several 7-byte read records share one frame, and
		/// each frame gets sendCount 1 and 500 more resWaitTime. A nonum of 0 or less still yields
		/// one frame for area 0, since the exit test runs after the first record.
		/// </summary>
		public static List<Pack> NewPackParaAreaNameRead(ref ProductDspx prod, int nonum)
		{
			List<byte> list = new List<byte>();
			List<Pack> listPack = new List<Pack>();
			ushort addoff = (ushort)DsppParaTable.name3.addres;
			ushort naoff = (ushort)(DsppParaTable.name3.length + 2);
			OpCode op = OpCode.Read;
			if (prod == null)
				return listPack;
			int delayTime = 500;
			byte id = prod.id;
			uint addr;
			string head = "";
			string name = PackRName(prod, "ParaArea");

			int i = 0;
			int noread = 0;
			for (; ; i++)
			{
				// An empty list marks the start of a new frame, so the header is written again and
				// noread keeps the frame's first area for its label.
				if (list.Count == 0)
				{
					noread = i;
					list.Add((byte)0x2);
					list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
					list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
					list.Add(Fixed);
					list.AddRange(BitConverter.GetBytes(UID));
				}
				// 20480 is 0x5000, the area stride used elsewhere, added to the name's offset
				// inside an area.
				addr = (uint)(AddrPara_ + (20480 * i)) + addoff;
				list.Add((byte)op);
				list.AddRange(BitConverter.GetBytes(addr));
				list.AddRange(BitConverter.GetBytes(naoff));
				// The 120-byte limit is checked after a record is added, so a frame can exceed 120
				// by less than one record. The last area always closes the current frame.
				if (list.Count >= 120 || (i + 1 >= nonum))
				{
					list.Add(Cacl.Eor(list, list.Count));
					list.Add(0x03);
					// The label shows the area span of the frame, e.g. areas 0 to 11 as [00-11].
					head = $"{name}[{noread:D2}-{i:D2}].Name";
					Pack p = new Pack(ref prod, head, TimeMs.Get() + 5, delayTime, list);
					p.resWaitTime += 500;
					p.sendCount = 1;
					p = PublicVar.devices.AddPack(prod.io, p);
					listPack.Add(p);
					if (i + 1 >= nonum)
						return listPack;
					else
						list.Clear();
				}
			}
		}
		/// <summary>
		/// Reads, writes or CRC-checks the cache window with the same chunking as NewPackSchmeArea,
		/// passing 3000 as the fourth argument for RCRC. A write takes its payload from
		/// paraArea.arry at offset + nsed, the same offset used in the cache address. An
		/// unsupported op returns an empty list with no message box.
		/// </summary>
		public static List<Pack> NewPackParaCache(ref ProductDspx prod, uint offset, ushort nums, OpCode op)
		{
			List<byte> list = new List<byte>();
			List<Pack> listPack = new List<Pack>();
			if (prod == null)
				return listPack;
			byte id = prod.id;
			int delayTime = OpCode.RCRC == op ? 3000 : 0;
			uint addr;
			uint nsed = 0;
			ushort onec;
			ushort once = 0;
			string head;
			string name = PackOName(prod, op, "Cache");
			switch (op)
			{
				case OpCode.Read:
					once = 2048;
					break;
				case OpCode.Writ:
					once = OnceMax(prod);
					break;
				case OpCode.RCRC:
					once = nums;
					break;
				default:
					return listPack;
			}
			do
			{
				list.Clear();
				list.Add((byte)0x2);
				list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
				list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
				list.Add(Fixed);
				list.AddRange(BitConverter.GetBytes(UID));
				onec = (ushort)(nums - nsed);
				if (onec > once)
					onec = once;
				head = $"{name}.0x{offset + nsed:X}.0x{onec:X}";
				addr = AddrCache + offset + nsed;
				list.Add((byte)op);
				list.AddRange(BitConverter.GetBytes(addr));
				list.AddRange(BitConverter.GetBytes(onec));
				if (op == OpCode.Writ)
				{
					byte[] data = new byte[onec];
					Array.Copy(prod.paraArea.arry, offset + nsed, data, 0, onec);
					list.AddRange(data);
				}
				nsed += onec;
				list.Add(Cacl.Eor(list, list.Count));
				list.Add(0x03);
				Pack p = new Pack(ref prod, head, TimeMs.Get() + 5, delayTime, list);
				p = PublicVar.devices.AddPack(prod.io, p);
				listPack.Add(p);
			} while (nsed < nums);
			return listPack;
		}
		/// <summary>
		/// Writes a caller-supplied array to the cache from offset, in OnceMax chunks. The
		/// delayTime argument becomes TimeMs.Get() plus that delay and is passed where other
		/// builders pass TimeMs.Get() + 5, so every chunk gets the same time value. An empty array
		/// still produces one zero-length write frame.
		/// </summary>
		public static List<Pack> NewPackParaCacheWrite(ref ProductDspx prod, uint offset, byte[] data, int delayTime = 0)
		{
			List<byte> list = new List<byte>();
			List<Pack> listPack = new List<Pack>();
			if (prod == null)
				return listPack;
			delayTime = TimeMs.Get() + delayTime;
			byte id = prod.id;
			uint addr;
			uint nsed = 0;
			ushort onec;
			ushort nums = (ushort)data.Length;
			ushort once = OnceMax(prod);
			string head;
			string name = PackWName(prod, "Cache");
			do
			{
				list.Clear();
				list.Add((byte)0x2);
				list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
				list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
				list.Add(Fixed);
				list.AddRange(BitConverter.GetBytes(UID));
				list.Add((byte)OpCode.Writ);
				// Chunk length is the smaller of what remains and once; 300 bytes with 256-byte
				// chunks give 256 then 44.
				onec = (ushort)((nums - nsed < once) ? nums - nsed : once);
				head = $"{name}.0x{offset + nsed:X}.0x{onec:X}";
				addr = AddrCache + offset + nsed;
				byte[] ddd = new byte[onec];
				Array.Copy(data, nsed, ddd, 0, onec);
				list.AddRange(BitConverter.GetBytes(addr));
				list.AddRange(BitConverter.GetBytes(onec));
				list.AddRange(ddd);
				list.Add(Cacl.Eor(list, list.Count));
				list.Add(0x03);
				nsed += onec;
				Pack p = new Pack(ref prod, head, delayTime, 0, list);
				p = PublicVar.devices.AddPack(prod.io, p);
				listPack.Add(p);
			} while (nsed < nums);
			return listPack;
		}

		/// <summary>
		/// MCU-area read or write with 32-bit offset and count, chunked at 2048 for reads and
		/// OnceMax for writes, so each chunk fits the 16-bit count field. It returns an empty list
		/// when prod is null or mcu.Size is 0. CRC requests use NewPackMcuAreaRCRC instead, and
		/// this method shows an error box for them.
		/// </summary>
		public static List<Pack> NewPackMcuArea(ref ProductDspx prod, uint offset, uint nums, OpCode op)
		{
			List<byte> list = new List<byte>();
			List<Pack> listPack = new List<Pack>();
			if (prod == null || prod.mcu.Size == 0)
				return listPack;
			int delayTime = OpCode.RCRC == op ? 500 : 0;
			byte id = prod.id;
			uint addr;
			uint nsed = 0;
			uint onec;
			uint once = 0;
			string head;
			string name = PackOName(prod, op, "McuArea");
			switch (op)
			{
				case OpCode.Read:
					once = 2048;
					break;
				case OpCode.Writ:
					once = OnceMax(prod);
					break;
				default:
					MessageBox.Show(name + " opCode Error");
					return listPack;
			}

			do
			{
				list.Clear();
				list.Add((byte)0x2);
				list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
				list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
				list.Add(Fixed);
				list.AddRange(BitConverter.GetBytes(UID));
				onec =  nums - nsed;
				onec = onec < once ? onec : once;
				head = $"{name}.0x{offset + nsed:X}.0x{onec:X}";
				addr = AddrMcu__ + offset + nsed;
				list.Add((byte)op);
				list.AddRange(BitConverter.GetBytes(addr));
				list.AddRange(BitConverter.GetBytes((ushort)onec));
				if (op == OpCode.Writ)
				{
					byte[] data = new byte[onec];
					Array.Copy(prod.mcu.arry_mcu, offset + nsed, data, 0, onec);
					list.AddRange(data);
				}
				nsed += onec;
				list.Add(Cacl.Eor(list, list.Count));
				list.Add(0x03);
				Pack p = new Pack(ref prod, head, TimeMs.Get() + 5, delayTime, list);
				p = PublicVar.devices.AddPack(prod.io, p);
				listPack.Add(p);
			} while (nsed < nums);
			return listPack;
		}
		/// <summary>
		/// Builds CRC requests over an MCU range in 4096-byte records, up to 32 records per frame,
		/// with 2000 as the fourth argument and sendCount 1. For nums = 0x30000, the first frame
		/// holds 32 records covering 0x20000 and the second holds 16 records covering 0x10000.
		/// </summary>
		public static List<Pack> NewPackMcuAreaRCRC(ref ProductDspx prod, uint offset, uint nums)
		{
			List<byte> list = new List<byte>();
			List<Pack> listPack = new List<Pack>();
			if (prod == null || prod.mcu.Size == 0)
				return listPack;
			int delayTime = 2000;
			byte id = prod.id;
			uint addr;
			uint nsed = 0;
			uint onecAll = 0;
			uint onecSed;
			uint onec;
			uint once = 4096;
			OpCode op = OpCode.RCRC;
			string head;
			string name = PackOName(prod, op, "McuArea");
			do
			{
				list.Clear();
				list.Add((byte)0x2);
				list.Add((byte)((id == 0) ? 'F' : (id / 10 + '0')));
				list.Add((byte)((id == 0) ? 'F' : (id % 10 + '0')));
				list.Add(Fixed);
				list.AddRange(BitConverter.GetBytes(UID));
				onecSed = 0;
				// The inner loop adds records until the frame has 32 or the range is covered; the
				// outer loop then starts a new frame from nsed.
				do
				{
					onec = nums - nsed;
					onec = onec < once ? onec : once;
					addr = AddrMcu__ + offset + nsed;
					list.Add((byte)op);
					list.AddRange(BitConverter.GetBytes(addr));
					list.AddRange(BitConverter.GetBytes((ushort)onec));
					nsed += onec;
					onecSed++;
				} while (onecSed < 32 && nsed < nums);
				// The label gives the frame's first offset and how many bytes its records cover
				// together.
				head = $"{name}.0x{offset + onecAll:X}.0x{nsed - onecAll:X}";
				list.Add(Cacl.Eor(list, list.Count));
				list.Add(0x03);
				Pack p = new Pack(ref prod, head, TimeMs.Get() + 5, delayTime, list)
				{
					sendCount = 1
				};
				p = PublicVar.devices.AddPack(prod.io, p);
				listPack.Add(p);
				// onecAll holds where the next frame starts and is used only for that frame's
				// label.
				onecAll = nsed;
			} while (nsed < nums);
			return listPack;
		}
		#endregion

		#region 包处理函数
		/// <summary>
		/// 响应 Ident1
		/// </summary>
		/// <param name="product">目标设备</param>
		/// <param name="order">XP指令</param>
		/// <param name="message">结果信息</param>
		/// <returns></returns>
		static private void ResOrder_Ident1(ref ProductDspx product, Order order, ref string message)
		{
			// Only read replies change the model; acknowledgements of writes are ignored. Zero
			// padding is removed, and Ident1 is assigned only when the text differs.
			if (order.opCode != (byte)OpCode.Read)
				return;
			var ss = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
            if (product.Ident1 != ss)
            {
                product.Ident1 = ss;
            }
        }
		static private void ResOrder_Serial(ref ProductDspx product, Order order, ref string message)
		{
			if (order.opCode != (byte)OpCode.Read)
				return;
			// Read replies are handed to SnSet as received, with no length check here.
			product.SnSet(order.data);
		}
		static private void ResOrder_Ident2(ref ProductDspx product, Order order, ref string message)
		{
			if (order.opCode != (byte)OpCode.Read)
				return;
			var ss = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");

            if (product.Ident2 != ss)
            {
                product.Ident2 = ss;
            }
        }
		static private void ResOrder_Build_(ref ProductDspx product, Order order, ref string message)
		{
			if (order.opCode != (byte)OpCode.Read)
				return;
			// The build string is decoded as ASCII after its zero padding is removed. OnceMax
			// later searches this stored text.
			string bb= System.Text.Encoding.ASCII.GetString(order.data).Replace("\0", "");
            if (product.Build.build!=bb)
            {
                product.Build.build = bb;
            }
        }
		static private void ResOrder_Calc__(ref ProductDspx product, Order order, ref string message)
		{
			// Rebuilds the local block only when the reply reaches the end of the block, that is
			// when its offset plus length equals CalcParaDspp.Size - 6. It writes the start marker
			// at bytes 0..3, a CRC16 of the received data at bytes 4..5 and the data from byte 6,
			// then decodes with ArryToData.
			uint had = order.opAddr - AddrCalc__;
			if (order.opCode != (byte)OpCode.Read)
				return;
			if ((had + order.nums) == (CalcParaDspp.Size - 6))
			{
				ushort ccc = CRC.CRC16_1021(0, order.data, 0, order.nums);
				Buffer.BlockCopy(BitConverter.GetBytes(CalcParaBase.startBlock), 0, product.calcPara.arry, 0, 4);
				Buffer.BlockCopy(BitConverter.GetBytes(ccc), 0, product.calcPara.arry, 4, 2);
				Buffer.BlockCopy(order.data, 0, product.calcPara.arry, 6, order.nums);
				product.calcPara.ArryToData();
			}
		}
		static private void ResOrder_Status(ref ProductDspx product, Order order, ref string message)
		{
			if (order.opCode != (byte)OpCode.Read)
				return;
			// The payload is converted into a new StateDspx using the struct's marshalled size,
			// replacing the whole state, including can_use_para_num, which the area builders and
			// the preset handlers depend on.
			int len = Marshal.SizeOf(product.state);
            product.state = (StateDspx)WindowsFormsDSP.Converter.BytesToStruct(order.data, len, typeof(StateDspx));
        }
		static private void ResOrder_Alias_(ref ProductDspx product, Order order, ref string message)
		{
			// Reply records are matched to table slots by exact offset and length; a record
			// covering part of a slot, or more than one slot, changes nothing.
			uint had = order.opAddr - AddrAlias;
			if (order.opCode != (byte)OpCode.Read)
				return;
			if ((had == AlisAreaDsppTable.alias1.addres) && (order.nums == AlisAreaDsppTable.alias1.length))
			{
				string ss = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
				// The alias is compared first, and M_PRODUCT_IDENT is raised only when the alias
				// actually changes.
				if (product.alisArea.Alias1 != ss)
				{
					product.alisArea.Alias1 = ss;
					OneValueMessage<ProductBase> info = new OneValueMessage<ProductBase>(product);
					product.MessageEvent?.Invoke(new P2P(MsgSource.Product), MSG_TYPE.M_PRODUCT_IDENT, info);

				}
			}
			if ((had == AlisAreaDsppTable.keydir.addres) && (order.nums == AlisAreaDsppTable.keydir.length))
			{
				product.alisArea.keyDir = order.data[0];
			}
		}
		static private void ResOrder_Mute__(ref ProductDspx product, Order order, ref string message)
		{
			if (order.opCode != (byte)OpCode.Read)
				return;
			// Only a one-byte read reply is accepted; it sets StatusMute, the same member
			// AskOrder_Mute__ answers from.
			if ((order.nums != 1) )
				return;
			product.StatusMute = order.data[0];
		}
		/// <summary>
		/// 响应XP指令追加数据长度
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order"></param>
		/// <param name="message"></param>
		static private void ResOrder_Addit_(ref ProductDspx product, Order order, ref string message)
		{
			if (order.opCode != (byte)OpCode.Read)
				return;
			// Copies the smallest of the declared count, the received length and the local array
			// length, then decodes. A short reply updates only the leading bytes and leaves the
			// rest unchanged.
			int onlen = order.nums < order.data.Length ? order.nums : order.data.Length;
			if (onlen > product.additional.array.Length)
				onlen = product.additional.array.Length;
			Buffer.BlockCopy(order.data, 0, product.additional.array, 0, onlen);
			product.additional.ArryToData();
		}
		static private void ResOrder_SDPSW_(ref ProductDspx product, Order order, ref string message)
		{
			if (order.opCode != (byte)OpCode.Read)
				return;
			if (order.nums != 1)
				return;
			product.StatusPower = order.data[0];
		}
		/// <summary>
		/// 响应XP读取方案
		/// </summary>
		/// <param name="product">目标设备</param>
		/// <param name="order">XP指令</param>
		/// <param name="message">结果信息</param>
		/// <returns></returns>
		static private void ResOrder_Schme_(ref ProductDspx product, Order order, ref string message)
		{
			// The image is allocated at DsppSchmeArea.Size when it is null or the wrong size,
			// which discards earlier contents. The long cast keeps the bounds check from wrapping,
			// and a chunk that would run past the end is dropped.
			uint reg = order.opAddr - PackDspx.AddrSchme;
			if (order.opCode == (byte)OpCode.Read)
			{
				if ((product.schmeArea.arry == null) || (product.schmeArea.arry.Length != DsppSchmeArea.Size))
				{
					product.schmeArea.arry = new byte[DsppSchmeArea.Size];
				}
				if ((long)reg + order.data.Length <= product.schmeArea.arry.Length)
				{
					Array.Copy(order.data, 0, product.schmeArea.arry, reg, order.data.Length);
				}
			}
		}
		static private void ResOrder_Para__(ref ProductDspx product, Order order, ref string message)
		{
			// The offset from AddrPara_ is split into area number and position. The builders space
			// areas 0x5000 apart, so this gives the same area only while DsppParaArea.Size equals
			// that stride. With a size of 0x5000, offset 0xA010 gives area 2, position 0x10.
			uint addr = order.opAddr - AddrPara_;
			byte no = (byte)(addr / DsppParaArea.Size);
			addr %= (uint)DsppParaArea.Size;
			if (order.opCode == (byte)OpCode.Read)
			{
				// A reply starting at the name field is treated as a name read, like those from
				// NewPackParaAreaNameRead. The name is taken only if the reply is long enough, and
				// the 2-byte value after it only if two more bytes are present.
				if (addr == DsppParaTable.name3.addres)
				{
					if (order.data.Length >= DsppParaTable.name3.length)
					{
						string aa = System.Text.Encoding.UTF8.GetString(order.data, 0, DsppParaTable.name3.length);
						// Removes NULs, U+F8F5 and the Unicode replacement character; an empty
						// result is stored as "Null" so each area shows a label.
						aa = Regex.Replace(aa, "(\\0|\uF8F5|�)","");
						product.paraName[no] = aa == "" ? "Null" : aa;
					}
					if (order.data.Length >= DsppParaTable.name3.length + 2)
					{
						product.paraPcrc[no] = BitConverter.ToUInt16(order.data, DsppParaTable.name3.length);
					}
				}
				else
				{
					// With isReadWrite set, data goes to that area's own image, with no clamped to
					// can_use_para_num and the image prepared by ParaArraySet. Otherwise every
					// area's data goes to the single working image paraArea.arry.
					if (product.isReadWrite)
					{
						if (no > product.state.can_use_para_num)
							no = product.state.can_use_para_num;
						product.ParaArraySet(no);
						if ((long)addr + order.data.Length <= product.paraAreaArray[no].arry.Length)
						{
							Array.Copy(order.data, 0, product.paraAreaArray[no].arry, addr, order.data.Length);
						}
					}
					else
					{
						if ((long)addr + order.data.Length <= product.paraArea.arry.Length)
						{
							Array.Copy(order.data, 0, product.paraArea.arry, addr, order.data.Length);
						}
					}
				}
			}
		}
		static private void ResOrder_Cache_(ref ProductDspx product, Order order, ref string message)
		{
			// Cache offsets range over the parameter part of an area only, Size - para.addres
			// bytes. A read reply is stored only if both its declared and actual lengths fit. The
			// array is (re)created at that length when it is null or the wrong size.
			uint cha = order.opAddr - AddrCache;
			if (order.opCode == (byte)OpCode.Read)
			{
				if (((cha + order.nums) <= (DsppParaArea.Size - DsppParaTable.para.addres)) && (((long)cha + order.data.Length) <= (DsppParaArea.Size - DsppParaTable.para.addres)))
				{
					if ((product.paraArea.cache == null) || (product.paraArea.cache.Length != (DsppParaArea.Size - DsppParaTable.para.addres)))
					{
						product.paraArea.cache = new byte[DsppParaArea.Size - DsppParaTable.para.addres];
					}
					Array.Copy(order.data, 0, product.paraArea.cache, cha, order.data.Length);
				}
			}
		}
		static private void ResOrder_Mcu___(ref ProductDspx product, Order order, ref string message)
		{
			// A read reply is copied only if it fits both mcu.Size and the arry_mcu array.
			uint cha = order.opAddr - AddrMcu__;
			if (order.opCode == (byte)OpCode.Read)
			{
				if (((cha + order.nums) <= product.mcu.Size) && (((long)cha + order.data.Length) <= product.mcu.arry_mcu.Length))
				{
					Array.Copy(order.data, 0, product.mcu.arry_mcu, cha, order.data.Length);
				}
			}
		}
		/// <summary>
		/// 响应XP数据
		/// </summary>
		/// <param name="product">目标设备</param>
		/// <param name="order">XP指令</param>
		/// <param name="message">结果信息</param>
		/// <returns></returns>
		static public void ResOrder(ref ProductDspx product, Order order, ref string message)
		{
			// Routes a reply record by its start address in a fixed order, so the first matching
			// test wins. Calc and Status are matched as ranges (64 and 53 bytes) so replies
			// starting inside them still reach their handlers. Reset, Call, Save and Identify
			// replies are accepted but ignored.
			uint addr = order.opAddr;
			if (addr == AddrIdent1)
			{
				ResOrder_Ident1(ref product, order, ref message);
			}
			else if (addr == AddrSerial)
			{
				ResOrder_Serial(ref product, order, ref message);
			}
			else if (addr == AddrIdent2)
			{
				ResOrder_Ident2(ref product, order, ref message);
			}
			else if (addr == AddrBuild_)
			{
				ResOrder_Build_(ref product, order, ref message);
			}
			else if ((addr >= AddrCalc__) && (addr < (AddrCalc__ + 64)))
			{
				ResOrder_Calc__(ref product, order, ref message);
			}
			else if ((addr >= AddrStatus) && (addr < (AddrStatus + 53)))
			{
				ResOrder_Status(ref product, order, ref message);
			}
			else if ((addr >= AddrAlias) && ((addr - AddrAlias) < AlisAreaDspp.Size))
			{
				ResOrder_Alias_(ref product, order, ref message);
			}
			else if ((addr == AddrMute__))
			{
				ResOrder_Mute__(ref product, order, ref message);
			}
			else if (addr == AddrAddit)
			{
				ResOrder_Addit_(ref product, order, ref message);
			}
			else if (addr == AddrReset)
			{
			}
            else if (addr == AddrCall_)
			{
			}
			else if (addr == AddrSave_)
			{
			}
			else if (addr == AddrSDPSW)
			{
				ResOrder_SDPSW_(ref product, order, ref message);
			}
			else if (addr == AddrIdify)
			{
			}
			else if ((addr >= AddrSchme) && ((addr - AddrSchme) < DsppSchmeArea.Size))
			{
				ResOrder_Schme_(ref product, order, ref message);
			}
			else if ((addr >= AddrPara_) && (addr < AddrCache))
			{
				ResOrder_Para__(ref product, order, ref message);
			}
			else if ((addr >= AddrCache) && (addr < AddrMcu__))
			{
				ResOrder_Cache_(ref product, order, ref message);
			}
			else if ((addr >= AddrMcu__) && (addr < (AddrMcu__ + SizeMcu__)))
			{
				ResOrder_Mcu___(ref product, order, ref message);
			}
			else
			{
				// An address outside every known region is only reported in the message, with no
				// change to the product.
				message += "Addr: 0x" + addr.ToString("X") + "未处理\n";
			}
			return;
		}
		#endregion
		#region 请求处理函数
		/// <summary>
		/// 请求 Ident
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order">Read data数据段为空</param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Ident1(ref ProductDspx product, Order order, ref string message)
		{
			// The AskOrder_* handlers answer a request as the device would. base_or echoes opcode
			// and address, and nums and data are assigned only when the request is accepted; each
			// handler appends one line to message and puts any error text at its end.
			string err = "";
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			if (order.nums != 50)
			{
				err = $"Error:num=0x{order.nums:X4}";
			}
			switch (order.opCode)
			{
				// The 0x52 branch answers from the model: Ident1 as UTF-8, truncated or
				// zero-padded to 50 bytes.
				case 0x52:
					if (order.nums == 50)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[base_or.nums];
						byte[] data = System.Text.Encoding.UTF8.GetBytes(product.Ident1);
						var lenn = data.Length < base_or.nums ? data.Length : base_or.nums;
						Buffer.BlockCopy(data, 0, base_or.data, 0, lenn);
					}
					break;
				// The 0x57 branch stores the received text with zeros removed. Any count other
				// than 50 leaves both the model and the reply count untouched.
				case 0x57:
					if (order.nums == 50)
					{
						base_or.nums = order.nums;
                        product.Ident1 = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
					}
					break;
				default:
					err += $"Error:opCode=0x{order.opCode:X2} ";
					break;
			}

			message += $"{(OpCode)order.opCode}.Ident1 {err}\n";
			return base_or;
		}
		/// <summary>
		/// 请求 SN
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order">Read data数据段为空</param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Serial(ref ProductDspx product, Order order, ref string message)
		{
			string err = "";
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			if (order.nums != 16)
			{
				err = $" Error:num=0x{order.nums:X4}";
			}
			switch (order.opCode)
			{
				case 0x52:
					if (order.nums == 16)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[base_or.nums];
						// Copies 16 bytes of snArray, so snArray must hold at least 16 bytes.
						System.Buffer.BlockCopy(product.snArray, 0, base_or.data, 0, base_or.nums);
					}
					break;
				case 0x57:
					if (order.nums == 16)
					{
						base_or.nums = order.nums;
						product.SnSet(order.data);
					}
					break;
				default:
					err += $"Error:opCode=0x{order.opCode:X2} ";
					break;
			}

			message += $"{(OpCode)order.opCode}.SN {err}\n";
			return base_or;
		}
		/// <summary>
		/// 请求 Ident
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order">Read data数据段为空</param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Ident2(ref ProductDspx product, Order order, ref string message)
		{
			string err = "";
			int lenn;
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			if (order.nums != 50)
			{
				err = $" Error:num=0x{order.nums:X4}";
			}
			switch (order.opCode)
			{
				case 0x52:
					if (order.nums == 50)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[base_or.nums];
						byte[] data = System.Text.Encoding.UTF8.GetBytes(product.Ident2);
						lenn = data.Length < base_or.nums ? data.Length : base_or.nums;
						Buffer.BlockCopy(data, 0, base_or.data, 0, lenn);
					}
					break;
				case 0x57:
					if (order.nums == 50)
					{
						base_or.nums = order.nums;
						product.Ident2 = System.Text.Encoding.UTF8.GetString(order.data).Replace("\0", "");
					}
					break;
				default:
					err += $"Error:opCode=0x{order.opCode:X2} ";
					break;
			}

			message += $"{(OpCode)order.opCode}.Ident2 {err}\n";
			return base_or;
		}
		/// <summary>
		/// 请求 版本及编译信息
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order">Read数据长度为128</param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Build_(ref ProductDspx product, Order order, ref string message)
		{
			string err = "";
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			if (order.nums != 128)
			{
				err = $" Error:num=0x{order.nums:X4}";
			}
			switch (order.opCode)
			{
				case 0x52:
					if (order.nums == 128)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[base_or.nums];
						// Answers from Build.build as UTF-8, zero-padded or truncated to 128
						// bytes; only the 0x52 opcode is accepted.
						byte[] bytebuild = System.Text.Encoding.UTF8.GetBytes(product.Build.build);
						int len = bytebuild.Length < base_or.nums ? bytebuild.Length : base_or.nums;
						Buffer.BlockCopy(bytebuild, 0, base_or.data, 0, len);

					}
					break;
				default:
					err += $"Error:opCode=0x{order.opCode:X2} ";
					break;
			}

			message += $"{(OpCode)order.opCode}.BuildString {err}\n";
			return base_or;
		}
		/// <summary>
		/// 请求 计算参数
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order"></param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Calc__(ref ProductDspx product, Order order, ref string message)
		{
			string err = "";
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			// reg is the offset inside the block without the 6-byte marker and CRC header, so
			// model bytes are read and written at 6 + reg. A request is accepted only if reg +
			// nums stays within Size - 6.
			uint reg = order.opAddr - AddrCalc__;
			if ((reg + order.nums) > (CalcParaDspp.Size - 6))
			{
				err = "Error:Over ";
			}
			switch (order.opCode)
			{
				case 0x52:
					if ((reg + order.nums) <= (CalcParaDspp.Size - 6))
					{
						base_or.nums = order.nums;
						base_or.data = new byte[base_or.nums];
						Buffer.BlockCopy(product.calcPara.arry, 6 + (int)reg, base_or.data, 0, (int)base_or.nums);
					}
					break;
				case 0x57:
					if ((reg + order.nums) <= (CalcParaDspp.Size - 6))
					{
						base_or.nums = order.nums;
						Buffer.BlockCopy(order.data, 0, product.calcPara.arry, 6 + (int)reg, (int)order.nums);
						// After a write, the block is decoded with ArryToDataNoCheck, and the
						// stored marker and CRC are not recomputed.
						product.calcPara.ArryToDataNoCheck();
					}
					break;
				default:
					err += $"Error:opCode=0x{order.opCode:X2} ";
					break;
			}

			message += $"{(OpCode)order.opCode}.CalcPara.0x{reg:X4}.0x{order.nums:X4} {err}\n";
			return base_or;
		}
		/// <summary>
		/// 请求 资源使用情况
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order">Read 数据长度不大于53</param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Status(ref ProductDspx product, Order order, ref string message)
		{
			string err = "";
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			// The status struct is turned back into bytes on each read and the requested slice is
			// returned. A request is accepted only if offset plus count stays within 53 bytes;
			// reads are the only supported opcode.
			uint reg = order.opAddr - AddrStatus;
			if ((reg + order.nums) > 53)
			{
				err = $" Error:num=0x{order.nums:X4}";
			}
			int len = Marshal.SizeOf(product.state);
			switch (order.opCode)
			{
				case 0x52:
					if ((reg + order.nums) <= 53)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[base_or.nums];
						var lendd = WindowsFormsDSP.Converter.StructToBytes(product.state);
						Buffer.BlockCopy(lendd, (int)reg, base_or.data, 0, (int)base_or.nums);
					}
					break;
				default:
					err += $"Error:opCode=0x{order.opCode:X2} ";
					break;
			}

			message += $"{(OpCode)order.opCode}.Status.0x{reg:X4}.0x{order.nums:X4} {err}\n";
			return base_or;
		}
		/// <summary>
		/// 请求 用户Device
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order"></param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Alias_(ref ProductDspx product, Order order, ref string message)
		{
			string err = "";
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			// Reads return any slice of alisArea.arry within AlisAreaDspp.Size. Writes are
			// acknowledged for any in-range slice, but only an exact alias1 or keydir slot changes
			// the model. Alias1 is decoded as ASCII here.
			uint reg = order.opAddr - AddrAlias;
			if ((reg + order.nums) > AlisAreaDspp.Size)
			{
				err = "Error:Over ";
			}
			switch (order.opCode)
			{
				case 0x52:
					if ((reg + order.nums) <= AlisAreaDspp.Size)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[base_or.nums];
						Buffer.BlockCopy(product.alisArea.arry, (int)reg, base_or.data, 0, (int)base_or.nums);
					}
					break;
				case 0x57:
					if ((reg + order.nums) <= AlisAreaDspp.Size)
					{
						base_or.nums = order.nums;
						if (((reg == AlisAreaDsppTable.alias1.addres) && (order.nums == AlisAreaDsppTable.alias1.length)))
						{
							product.alisArea.Alias1 = System.Text.Encoding.ASCII.GetString(order.data).Replace("\0", "");
						}
						if (((reg == AlisAreaDsppTable.keydir.addres) && (order.nums == AlisAreaDsppTable.keydir.length)))
						{
							product.alisArea.keyDir = order.data[0];
						}
					}
					break;
				default:
					err += $"Error:opCode=0x{order.opCode:X2} ";
					break;
			}

			message += $"{(OpCode)order.opCode}.Device.0x{reg:X4}.0x{order.nums:X4} {err}\n";
			return base_or;
		}
		/// <summary>
		/// 请求 静音状态
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order">Read Write数据长度为1</param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Mute__(ref ProductDspx product, Order order, ref string message)
		{
			string err = "";
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			// Exactly one byte is accepted; reads return and writes set StatusMute.
			if (order.nums != 1)
			{
				err = $" Error:num=0x{order.nums:X4}";
			}
			switch (order.opCode)
			{
				case 0x52:
					if (order.nums == 1)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[base_or.nums];
						base_or.data[0] = product.StatusMute;
					}
					break;
				case 0x57:
					if (order.nums == 1)
					{
						base_or.nums = order.nums;
						product.StatusMute = order.data[0];
					}
					break;
				default:
					err += $"Error:opCode=0x{order.opCode:X2} ";
					break;
			}

			message += $"{(OpCode)order.opCode}.RemoteMute {err}\n";
			return base_or;
		}
		/// <summary>
		/// 请求 Addit区域
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order">Read Write数据长度大于等于16</param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Addit_(ref ProductDspx product, Order order, ref string message)
		{
			string str = "";
			string err = "";
			int onlen;
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			// Requests shorter than 16 bytes are rejected. A read refreshes the byte array from
			// the decoded values with UpDataToArry, copies as much as fits, then overwrites byte 0
			// with StatusMute.
			if (order.nums < 16)
			{
				err = $" Error:num=0x{order.nums:X4}";
			}
			switch (order.opCode)
			{
				case 0x52:
					if (order.nums >= 16)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[base_or.nums];
						product.additional.UpDataToArry();
						onlen = base_or.nums < product.additional.array.Length ? base_or.nums : product.additional.array.Length;
						Buffer.BlockCopy(product.additional.array, 0, base_or.data, 0, onlen);
						base_or.data[0] = product.StatusMute;
					}
					break;
				case 0x57:
					if (order.nums >= 16)
					{
						base_or.nums = order.nums;
						// A write copies at most the local array length, decodes it with
						// ArryToData and logs the result with ToString.
						onlen = order.nums < product.additional.array.Length ? order.nums : product.additional.array.Length;
						Buffer.BlockCopy(order.data, 0, product.additional.array, 0, onlen);
						product.additional.ArryToData();
						str = product.additional.ToString();
					}
					break;
				default:
					err += $"Error:opCode=0x{order.opCode:X2} ";
					break;
			}

			message += $"{(OpCode)order.opCode}.RemoteAdditi {str} {err}\n";
			return base_or;
		}
		/// <summary>
		/// 请求 复位
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order"></param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Reset_(ref ProductDspx product, Order order, ref string message)
		{

			// Reset is acknowledged with only opcode and address echoed; nothing in the model
			// changes.
			Order base_or = new Order
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			message += $"{(OpCode)order.opCode}.Reset";
			return base_or;
		}
		/// <summary>
		/// 请求 预调
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order">长度为2</param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Call__(ref ProductDspx product, Order order, ref string message)
		{
			string prestr = "";
			string err = "";
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			if (order.nums != 2)
			{
				err = $"Error:num=0x{order.nums:X4} ";
			}
			// Only a 2-byte 0x57 write is accepted. The preset number is the first byte and must
			// be below can_use_para_num, the index of the working area.
			if (order.opCode == 0x57)
			{
				if (order.nums == 2)
				{
					byte pp = order.data[0];
					if (pp >= product.state.can_use_para_num)
					{
						err += $"Error: preset={pp} ";
					}
					else
					{
						// Loading a preset copies the whole stored area into the working image,
						// then copies the part from para.addres onward into the cache, so cache
						// reads see the new preset.
						Buffer.BlockCopy(product.paraAreaArray[pp].arry, 0, product.paraArea.arry, 0, DsppParaArea.Size);
						Buffer.BlockCopy(product.paraArea.arry, DsppParaTable.para.addres, product.paraArea.cache, 0, DsppParaArea.Size - DsppParaTable.para.addres);
						// ArryToData returns error text; an empty result confirms the load by
						// setting the reply count and state.preset, otherwise the count is 0.
						prestr = product.paraArea.ArryToData();
						if (string.IsNullOrEmpty(prestr))
						{
							base_or.nums = order.nums;
							product.state.preset = pp;
						}
						else
						{
							base_or.nums = 0;
						}
					}
				}
			}
			else
			{
				err += $"Error:opCode=0x{order.opCode:X2} ";
			}

			// The first data byte is logged when present; a request without data shows 0.
			message += $"{(OpCode)order.opCode}.Preset={(order.data.Length > 0 ? order.data[0] : 0)} {prestr} {err}\n";
			return base_or;
		}
		/// <summary>
		/// 请求 保存
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order">长度为2</param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Save__(ref ProductDspx product, Order order, ref string message)
		{
			string prestr = "";
			string err = "";
			Order base_or = new Order();
			base_or.opCode = order.opCode;
			base_or.opAddr = order.opAddr;
			if (order.nums != 2)
			{
				err = $"Error:num=0x{order.nums:X4} ";
			}

			// Only a 2-byte 0x57 write is accepted. The first byte picks a preset below
			// can_use_para_num, which is the working area's index in paraAreaArray.
			if (order.opCode == 0x57)
			{
				if (order.nums == 2)
				{
					byte pp = order.data[0];
					if (pp >= product.state.can_use_para_num)
					{
						message += ": preset Error";
					}
					else
					{
						// Operation 0 swaps the preset with the working area through a temporary
						// buffer, so neither copy is lost.
						if (order.data[1] == 0)
						{
							prestr = $"SWAP {product.state.can_use_para_num}<=>{pp}";// SWAP预调区和工作区
							Byte[] swap = new byte[DsppParaArea.Size];
							int workareano = product.state.can_use_para_num;
							Array.Copy(product.paraAreaArray[pp].arry, swap, DsppParaArea.Size);
							Array.Copy(product.paraAreaArray[workareano].arry, product.paraAreaArray[pp].arry, DsppParaArea.Size);
							Array.Copy(swap, product.paraAreaArray[workareano].arry, DsppParaArea.Size);
						}
						else if (order.data[1] == 1)
						{
							// Operation 1 overwrites the preset with the working area; any other
							// value is reported as an error.
							prestr = $"COPY {product.state.can_use_para_num} =>{pp}";// COPY工作区到预调区
							var data0 = product.paraAreaArray[product.state.can_use_para_num].arry;
							var data1 = product.paraAreaArray[pp].arry;
							Array.Copy(data0, data1, DsppParaArea.Size);
						}
						else
						{
							err += $"Error:({pp}{order.data[1]}) ";
						}
					}
				}
			}
			else
			{
				err += $"Error:opCode=0x{order.opCode:X2} ";
			}

			message += $"{(OpCode)order.opCode}.PresetBlock {prestr} {err}\n";
			return base_or;
		}
		/// <summary>
		/// 请求 电源控制
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order">长度为1</param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_SDPSW_(ref ProductDspx product, Order order, ref string message)
		{
			var err = "";
			var str = "";
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			if (order.nums != 1)
			{
				err = $" Error:num=0x{order.nums:X4}";
			}
			// Exactly one byte is accepted; reads return and writes set StatusPower.
			switch (order.opCode)
			{
				case (byte)OpCode.Read:
					if (order.nums == 1)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[1];
						base_or.data[0] = product.StatusPower;
					}
					break;
				case (byte)OpCode.Writ:
					if (order.nums == 1)
					{
						base_or.nums = order.nums;
						product.StatusPower = order.data[0];
						str = $"{product.StatusPower}";
					}
					break;
				default:
					err += $"Error:opCode=0x{order.opCode:X2} ";
					break;
			}

			message += $"{(OpCode)order.opCode}.SDPWS \n";
			return base_or;
		}
		/// <summary>
		///  请求 ScheArea 区域读写
		/// </summary>
		/// <param name="product">目标设备</param>
		/// <param name="order">Read 的数据长度小于等于2048, Write 的数据长度小于等于256</param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Schme_(ref ProductDspx product, Order order, ref string message)
		{
			string err = "";
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			// Reads are limited to 2048 bytes and writes to 256, and every request must stay
			// within DsppSchmeArea.Size. Too long a count reports its own error instead of the
			// range error.
			uint reg = order.opAddr - AddrSchme;
			if ((order.nums + reg) > DsppSchmeArea.Size)
			{
				err = "Error:Over ";
			}
			switch (order.opCode)
			{
				case 0x52:
					if (order.nums > 2048)
					{
						err = "Error:num too large ";
					}
					else if ((order.nums + reg) <= DsppSchmeArea.Size)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[base_or.nums];
						Buffer.BlockCopy(product.schmeArea.arry, (int)reg, base_or.data, 0, (int)base_or.nums);
					}
					break;
				case 0x57:
					if (order.nums > 256)
					{
						err = "Error:num too large ";
					}
					else if ((order.nums + reg) <= DsppSchmeArea.Size)
					{
						base_or.nums = order.nums;

						Buffer.BlockCopy(order.data, 0, product.schmeArea.arry, (int)reg, (int)order.nums);
					}

					break;
				// The 0x43 branch computes CRC16_1021 over the requested range of the scheme image
				// and returns two bytes. Taking the first two bytes of the uint gives the low byte
				// then the high byte on a little-endian host.
				case 0x43:
					if ((order.nums + reg) <= DsppSchmeArea.Size)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[2];
						var ccc = CRC.CRC16_1021(0, product.schmeArea.arry, (int)reg, order.nums);
						// Only the first two of the four bytes from GetBytes are copied.
						Buffer.BlockCopy(BitConverter.GetBytes((uint)ccc), 0, base_or.data, 0, 2);

					}
					break;
				default:
					err += $"Error:opCode=0x{order.opCode:X2} ";
					break;
			}

			message += $"{(OpCode)order.opCode}.SchmeArea.0x{reg:X4}.0x{order.nums:X4} {err}\n";
			return base_or;
		}
		/// <summary>
		/// 请求 ParaArea 区域读写
		/// </summary>
		/// <param name="product">目标设备</param>
		/// <param name="order">Read 的数据长度小于等于2048, Write 的数据长度小于等于256</param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Para__(ref ProductDspx product, Order order, ref string message)
		{
			string err = "";
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			// The offset is split into area number and position in the same way as
			// ResOrder_Para__. Reads and CRC use that area's stored image. Writes must target the
			// working area, can_use_para_num, and are stored in its image.
			uint reg = order.opAddr - PackDspx.AddrPara_;
			byte no = (byte)(reg / DsppParaArea.Size);
			reg %= (uint)DsppParaArea.Size;
			if ((order.nums + reg) > DsppParaArea.Size)
			{
				err = $"Error: Over";
			}
			switch (order.opCode)
			{
				case 0x52:
					if (order.nums > 2048)
					{
						err = "Error:num too large ";
					}
					else if ((order.nums + reg) <= DsppParaArea.Size)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[base_or.nums];
						Buffer.BlockCopy(product.paraAreaArray[no].arry, (int)reg, base_or.data, 0, (int)base_or.nums);
					}
					break;
				case 0x57:
					if (order.nums > 256)
					{
						err = "Error:num too large ";
					}
					else if ((order.nums + reg) <= DsppParaArea.Size)
					{
						if (no != product.state.can_use_para_num)
						{
							err = $"Error:no={no} ";
						}
						else
						{
							base_or.nums = order.nums;
							Buffer.BlockCopy(order.data, 0, product.paraAreaArray[no].arry, (int)reg, (int)order.nums);
						}
					}

					break;
				// The CRC covers the requested range of that area's image and is returned as two
				// bytes, as in the scheme handler.
				case 0x43:
					if ((order.nums + reg) <= DsppParaArea.Size)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[2];
						var ccc = CRC.CRC16_1021(0, product.paraAreaArray[no].arry, (int)reg, order.nums);
						Buffer.BlockCopy(BitConverter.GetBytes((uint)ccc), 0, base_or.data, 0, 2);

					}
					break;
				default:
					err += $"Error:opCode=0x{order.opCode:X2} ";
					break;
			}

			message += $"{(OpCode)order.opCode}.ParaArea[{no}].0x{reg:X4}.0x{order.nums:X4} {err}\n";
			return base_or;
		}
		/// <summary>
		/// 请求 Cache 区域读写
		/// </summary>
		/// <param name="product">目标设备</param>
		/// <param name="order">Read 的数据长度小于等于2048, Write 的数据长度小于等于256</param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Cache_(ref ProductDspx product, Order order, ref string message)
		{
			string str = "";
			string err = "";
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			// cha is the offset inside the cache, and addr is the same point inside a full
			// parameter area. Unit addresses such as gg.Addr are compared with addr, while cache
			// copies use cha.
			uint cha = order.opAddr - AddrCache;
			uint addr = (uint)(cha + DsppParaTable.para.addres);
			if ((order.nums + addr) > DsppParaArea.Size)
			{
				err = "Error:Over ";
			}
			switch (order.opCode)
			{
				// A read returns a slice of paraArea.cache. The check addr + nums <= Size is the
				// same as staying inside the cache, whose length is Size - para.addres.
				case 0x52:
					if (order.nums > 2048)
					{
						err = "Error:num too large ";
					}
					else if ((order.nums + addr) <= DsppParaArea.Size)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[base_or.nums];
						Buffer.BlockCopy(product.paraArea.cache, (int)cha, base_or.data, 0, (int)base_or.nums);
					}
					break;
				// Writes are matched to a single DSP unit in a fixed order: input parts, then each
				// output part, then the mixer, then calibration. The first unit whose span
				// contains addr handles the write and returns, so one request updates at most one
				// unit.
				case 0x57:
					if (order.nums > 256)
					{
						err = "Error:num too large ";
					}
					else if ((order.nums + cha) <= DsppParaArea.Size)
					{
						ModePara mp = product.paraArea.modePara;
						int st, en;
						#region 输入处理
						// Each input part is checked first for its gain, then for each 20-byte
						// filter. A write must start exactly at the unit's address and have its
						// exact length, otherwise nothing is stored and the error gives the
						// expected start and length.
						for (int i = 0; i < mp.CountIntMid; i++)
						{
							GainBass gg = mp.IntPutPart[i].gain;
							st = gg.Addr;
							en = st + gg.Length;
							if ((addr >= st) && (addr < en))
							{
								if ((addr != st) || (order.nums != gg.Length))
								{
									err = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{st:X4}.0x{gg.Length:X4})";
								}
								else
								{
									// If the unit rejects the decoded data, its Error goes into
									// the message, but the bytes are still copied into the cache
									// and the count acknowledged.
									if (gg.ArryToData(order.data))
										str = gg.ToString();
									else
										err = gg.Error;
									base_or.nums = order.nums;
									Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cha, (int)order.nums);
								}
								message += $"{(OpCode)order.opCode}.Cache.inpart[{i}].gain{str} {err}\n";
								return base_or;
							}
							for (int j = 0; j < mp.IntPutPart[i].CountFt; j++)
							{
								Filter ft = mp.IntPutPart[i].FtArry[j];
								st = ft.Addr;
								// Filter units are a fixed 20 bytes wide, both here and in the
								// output parts.
								en = st + 20;
								if ((addr >= st) && (addr < en))
								{
									if ((addr != st) || (order.nums != 20))
									{
										err = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{st:X4}.0x{20:X4})";
									}
									else
									{
										if (ft.ArryToData(order.data))
											str = ft.ToString();
										else
											err = ft.Error;
										Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cha, (int)order.nums);
										base_or.nums = order.nums;
									}
									message += $"{(OpCode)order.opCode}.Cache.inpart[{i}].PEQ[{j}] {str} {err}\n";
									return base_or;
								}
							}
						}
						#endregion
						#region 输出处理
						// Output parts are checked in this order: gain, filters, two HLC sections,
						// FIR header, FIR coefficients, RMS limiter (18 bytes), peak limiter (14
						// bytes).
						for (int i = 0; i < mp.CountOutPut; i++)
						{
							// 处理Gain
							GainBass gg = mp.OutPutPart[i].gain;
							st = gg.Addr;
							en = st + gg.Length;
							if ((addr >= st) && (addr < en))
							{
								if ((addr != st) || (order.nums != gg.Length))
								{
									err = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{st:X4}.0x{gg.Length:X4})";
								}
								else
								{
									if (gg.ArryToData(order.data))
										str = gg.ToString();
									else
										err = gg.Error;
									Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cha, (int)order.nums);
									base_or.nums = order.nums;
								}
								message += $"{(OpCode)order.opCode}.Cache.outpart[{i}].gain {str} {err}\n";
								return base_or;
							}
							// 处理Filter
							for (int j = 0; j < mp.OutPutPart[i].CountFt; j++)
							{
								Filter ft = mp.OutPutPart[i].FtArry[j];
								st = ft.Addr;
								en = st + 20;
								if ((addr >= st) && (addr < en))
								{
									if ((addr != st) || (order.nums != 20))
									{
										err = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{st:X4}.0x{20:X4})";
									}
									else
									{
										if (ft.ArryToData(order.data))
											str = ft.ToString();
										else
											err = ft.Error;
										Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cha, (int)order.nums);
										base_or.nums = order.nums;
									}
									message += $"{(OpCode)order.opCode}.Cache.outpart[{i}].PEQ[{j}] {str} {err}\n";
									return base_or;
								}
							}
							// 处理HLC
							for (int j = 0; j < 2; j++)
							{
								// Each output part has two HLC sections, both checked with their
								// own Length.
								FilterHLCBass hlc = mp.OutPutPart[i].FtArryHL[j];
								st = hlc.Addr;
								en = st + hlc.Length;
								if ((addr >= st) && (addr < en))
								{
									if ((addr != st) || (order.nums != hlc.Length))
									{
										err = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{st:X4}.0x{hlc.Length:X4})";
									}
									else
									{
										if (hlc.ArryToData(order.data))
											str = hlc.ToString();
										else
											err = hlc.Error;
										Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cha, (int)order.nums);
										base_or.nums = order.nums;
									}
									message += $"{(OpCode)order.opCode}.Cache.outpart[{i}].HLC[{j}] {str} {err}\n";
									return base_or;
								}
							}
							// 处理fir
							Fir fir = mp.OutPutPart[i].fir;
							// The first two FIR bytes are start and enable. A 2-byte write at
							// exactly this address sets those fields and is copied to the cache.
							st = fir.Addr;
							en = st + 2;
							if ((addr >= st) && (addr < en))
							{
								if ((addr != st) || (order.nums != 2))
								{
									err = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{st:X4}.0x{2:X4})";
								}
								else
								{
									fir.start = order.data[0];
									fir.enable = order.data[1];
									str = $" start={fir.start} enable={fir.enable}";
									base_or.nums = order.nums;
									Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cha, (int)order.nums);
								}
								message += $"{(OpCode)order.opCode}.Cache.outpart[{i}].Fir {str} {err}\n";
								return base_or;
							}
							// Coefficients follow as 4-byte floats. A write must be 4-byte
							// aligned, a multiple of 4 long and end inside the block. For example,
							// addr = st + 8 with 12 bytes sets HnDsp[2], [3] and [4].
							st = fir.Addr + 2;
							en = st + fir.Length - 2;
							if ((addr >= st) && (addr < en))
							{
								uint hh = addr - (uint)st;
								if (((hh & 3) != 0) || ((order.nums & 3) != 0) || ((addr + order.nums) > en))
								{
									err = $"Error: .0x{addr:X4}.0x{order.nums:X4} ";
								}
								else
								{
									hh /= 4;
									for (uint k = 0; ((k << 2) < order.nums); k++)
									{
										fir.HnDsp[hh + k] = BitConverter.ToSingle(order.data, (int)k << 2);
									}
									Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cha, (int)order.nums);
									base_or.nums = order.nums;
								}
								message += $"{(OpCode)order.opCode}.Cache.outpart[{i}].Fir.Hn[{hh}-{hh + (order.nums >> 2)}] {str} {err}\n";
								return base_or;
							}
							// 处理rmsl
							LimiterRms rmsl = mp.OutPutPart[i].rmsl;
							// The RMS limiter takes a single 18-byte write at its start address.
							st = rmsl.Addr;
							en = st + 18;
							if ((addr >= st) && (addr < en))
							{
								if ((addr != st) || (order.nums != 18))
								{
									err = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{st:X4}.0x{18:X4})";
								}
								else
								{
									if (rmsl.ArryToData(order.data))
										str = rmsl.ToString();
									else
										err = rmsl.Error;
									Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cha, (int)order.nums);
									base_or.nums = order.nums;
								}
								message += $"{(OpCode)order.opCode}.Cache.outpart[{i}].Rmsl {str} {err}\n";
								return base_or;
							}
							// 处理peak
							LimiterPeak peak = mp.OutPutPart[i].peak;
							// The peak limiter takes a single 14-byte write at its start address.
							st = peak.Addr;
							en = st + 14;
							if ((addr >= st) && (addr < en))
							{
								if ((addr != st) || (order.nums != 14))
								{
									err = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{st:X4}.0x{14:X4})";
								}
								else
								{
									if (peak.ArryToData(order.data))
										str = peak.ToString();
									else
										err = peak.Error;
									Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cha, (int)order.nums);
									base_or.nums = order.nums;
								}
								message += $"{(OpCode)order.opCode}.Cache.outpart[{i}].Peak {str} {err}\n";
								return base_or;
							}
						}

						#endregion
						#region 矩阵处理
						{
							// Mixer entries start one byte after mixerNM.Addr and are 6 bytes
							// each. A write must cover one whole entry, e.g. addr - st = 12
							// selects mixer[2].
							st = mp.mixerNM.Addr + 1;
							en = st + mp.mixerNM.Length;
							if ((addr >= st) && (addr < en))
							{
								uint add = (uint)(addr - st);
								if (((add % 6) != 0) || (order.nums != 6))
								{
									err = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{st:X4}.0x{6:X4})";
								}
								else
								{
									add /= 6;
									MixerIn mix = mp.mixerNM.mixer[(int)add];
									mix.ArrayToData(order.data);
									if (mix.ArrayToData(order.data))
										str = mix.ToString();
									else
										err = mix.Error;
									Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cha, (int)order.nums);
									base_or.nums = order.nums;
								}
								message += $"{(OpCode)order.opCode}.Cache.Mixer[{add}] {str} {err}\n";
								return base_or;
							}
						}
						#endregion
						#region 校准
						{
							// Calibration values start one byte after calibration.Addr and are
							// 4-byte floats. An unaligned or non-4-byte write returns at once
							// without a message line.
							st = mp.calibration.Addr + 1;
							en = st + mp.calibration.Length - 1;
							if ((addr >= st) && (addr < en))
							{
								if (((uint)(addr - st) % 4 != 0) || (order.nums != 4))
								{
									err = $"Error: .0x{addr:X4}.0x{order.nums:X4} (.0x{st:X4}.0x{4:X4})";
									return base_or;
								}
								// Each channel's level, then its delay, is matched by exact
								// address. A match stores the float, copies it into the cache and
								// returns.
								for (int i = 0; i < mp.calibration.calichan.Length; i++)
								{
									CaliValue cv;
									cv = mp.calibration.calichan[i].caliLevel;
									if (cv != null)
									{
										if (addr == cv.Addr)
										{
											cv.value = BitConverter.ToSingle(order.data, 0);
											str = $"Intput[{i}] {cv.ToString()}";
											Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cha, (int)order.nums);

											base_or.nums = order.nums;
											message += $"{(OpCode)order.opCode}.Calibration.ch[{i}].{cv.func} {str} {err}\n";
											return base_or;
										}
									}
									cv = mp.calibration.calichan[i].caliDelay;
									if (cv != null)
									{
										if (addr == cv.Addr)
										{
											cv.value = BitConverter.ToSingle(order.data, 0);
											str = $"Intput[{i}] {cv.ToString()}";
											Buffer.BlockCopy(order.data, 0, product.paraArea.cache, (int)cha, (int)order.nums);

											base_or.nums = order.nums;
											message += $"{(OpCode)order.opCode}.Calibration.ch[{i}].{cv.func} {str} {err}\n";
											return base_or;
										}
									}
								}
							}
						}
						#endregion
						// A write inside the cache that matches no unit is logged but not stored,
						// and the reply count stays unset.
						message += $"{(OpCode)order.opCode}.Cache.0x{cha:X4}.0x{order.nums:X4} 未找到地址对应的DSP功能单元 \n";
					}
					break;
				// CRC over the requested cache range, returned as two bytes like the other CRC
				// handlers.
				case 0x43:
					if ((order.nums + addr) <= DsppParaArea.Size)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[2];
						var ccc = CRC.CRC16_1021(0, product.paraArea.cache, (int)cha, order.nums);
						Buffer.BlockCopy(BitConverter.GetBytes((uint)ccc), 0, base_or.data, 0, 2);

					}
					break;
				default:
					err += $"Error:opCode=0x{order.opCode:X2} ";
					break;
			}

			message += $"{(OpCode)order.opCode}.Cache.0x{cha:X4}.0x{order.nums:X4} {err}\n";
			return base_or;
		}
		/// <summary>
		/// 请求 Mcu 区域读写
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order">Read 的数据长度小于等于2048</param>
		/// <param name="message"></param>
		/// <returns></returns>
		static private Order AskOrder_Mcu___(ref ProductDspx product, Order order, ref string message)
		{
			string err = "";
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			// The fixed 0x1_C000 limit only sets the error text; whether the request is accepted
			// depends on product.mcu.Size.
			uint reg = order.opAddr - AddrMcu__;
			if ((order.nums + reg) > 0x1_C000)
			{
				err = "Error:Over ";
			}
			switch (order.opCode)
			{
				// Reads are capped at 2048 bytes; writes and CRC have no cap beyond mcu.Size.
				case 0x52:
					if (order.nums <= 2048)
					{
						if ((order.nums + reg) <= product.mcu.Size)
						{
							base_or.nums = order.nums;
							base_or.data = new byte[base_or.nums];
							Buffer.BlockCopy(product.mcu.arry_mcu, (int)reg, base_or.data, 0, (int)base_or.nums);
						}
					}
					break;
				case 0x57:
					if ((order.nums + reg) <= product.mcu.Size)
					{
						base_or.nums = order.nums;
						Buffer.BlockCopy(order.data, 0, product.mcu.arry_mcu, (int)reg, (int)order.nums);
					}
					break;
				case 0x43:
					if ((order.nums + reg) <= product.mcu.Size)
					{
						base_or.nums = order.nums;
						base_or.data = new byte[2];
						var ccc = CRC.CRC16_1021(0, product.mcu.arry_mcu, (int)reg, order.nums);
						Buffer.BlockCopy(BitConverter.GetBytes((uint)ccc), 0, base_or.data, 0, 2);
					}
					break;
				default:
					err += $"Error:opCode=0x{order.opCode:X2} ";
					break;
			}

			message += $"{(OpCode)order.opCode}.Mcu.0x{reg:X4}.0x{order.nums:X4} {err}\n";
			return base_or;
		}
		/// <summary>
		/// A需求转换
		/// </summary>
		/// <param name="product">目标设备</param>
		/// <param name="order">XP指令</param>
		/// <param name="message">结果信息</param>
		/// <returns>请求的报文</returns>
		static private Order AskOrder_Other_(ref ProductDspx product, Order order, ref string message)
		{
			// Fallback for addresses no handler covers: echoes opcode and address with no data and
			// logs the request as unhandled.
			Order base_or = new Order()
			{
				opCode = order.opCode,
				opAddr = order.opAddr
			};
			message += $"{(OpCode)order.opCode}.0x{order.opAddr:X4}.0x{order.nums:X4}未处理\n";
			return base_or;
		}
		/// <summary>
		/// 响应B的格式转换
		/// </summary>
		/// <param name="product">目标设备</param>
		/// <param name="order">XP指令</param>
		/// <param name="message">结果信息</param>
		/// <returns>请求的报文</returns>
		static public Order AskOrder(ref ProductDspx product, Order order, ref string message)
		{
			// Routes a request record to its handler by start address. Unlike ResOrder, Calc and
			// Status match only their exact start address, so a request starting inside those
			// blocks falls through to AskOrder_Other_, as do Identify and any unmapped address.
			uint addr = order.opAddr;
			if (addr == AddrIdent1)
			{
				return AskOrder_Ident1(ref product, order, ref message);
			}
			else if (addr == AddrSerial)
			{
				return AskOrder_Serial(ref product, order, ref message);
			}
			else if (addr == AddrIdent2)
			{
				return AskOrder_Ident2(ref product, order, ref message);
			}
			else if (addr == AddrBuild_)
			{
				return AskOrder_Build_(ref product, order, ref message);
			}
			else if (addr == AddrCalc__)
			{
				// Exact match only; AskOrder_Calc__ can handle inner offsets, but the dispatcher
				// reaches it only at offset 0.
				return AskOrder_Calc__(ref product, order, ref message);
			}
			else if (addr == AddrStatus)
			{
				return AskOrder_Status(ref product, order, ref message);
			}
			else if ((addr >= AddrAlias) && ((addr - AddrAlias) < AlisAreaDspp.Size))
			{
				return AskOrder_Alias_(ref product, order, ref message);
			}
			else if (addr == AddrMute__)
			{
				return AskOrder_Mute__(ref product, order, ref message);
			}
			else if (addr == AddrAddit)
			{
				return AskOrder_Addit_(ref product, order, ref message);
			}
			else if (addr == AddrReset)
			{
				return AskOrder_Reset_(ref product, order, ref message);
			}
			else if (addr == AddrCall_)
			{
				return AskOrder_Call__(ref product, order, ref message);
			}
            else if (addr == AddrSave_)
            {
                return AskOrder_Save__(ref product, order, ref message);
            }
            else if (addr == AddrSDPSW)
			{
				return AskOrder_SDPSW_(ref product, order, ref message);
			}
			else if ((addr >= AddrSchme) && ((addr - AddrSchme) < DsppSchmeArea.Size))
			{
				return AskOrder_Schme_(ref product, order, ref message);
			}
			else if ((addr >= AddrPara_) && (addr < AddrCache))
			{
				return AskOrder_Para__(ref product, order, ref message);
			}
			else if ((addr >= AddrCache) && (addr < AddrMcu__))
			{
				return AskOrder_Cache_(ref product, order, ref message);
			}
			else if ((addr >= AddrMcu__) && (addr < (AddrMcu__ + SizeMcu__)))
			{
				return AskOrder_Mcu___(ref product, order, ref message);
			}
			else
			{
				return AskOrder_Other_(ref product, order, ref message);
			}
		}
		/// <summary>
		/// 监控用户指令
		/// </summary>
		/// <param name="product"></param>
		/// <param name="order"></param>
		/// <param name="message"></param>
		static public void MointorOrder(ref ProductDspx product, Order order, ref string message)
		{
			// Builds a readable description of one record without answering it. Most branches only
			// name the register and check the opcode, but cache writes are decoded into the
			// mode-parameter units, so monitoring changes those unit objects.
			string err = "";
			int statuslen;
			uint reg = order.opAddr;
			if (reg == AddrIdent1)
			{
				message += $" {(OpCode)order.opCode}.Ident1";
				switch (order.opCode)
				{
					case 0x52:
						break;
					case 0x57:
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}
			}
			else if (reg == AddrSerial)
			{
				message += $" {(OpCode)order.opCode}.SN";
				switch (order.opCode)
				{
					case 0x52:
						break;
					case 0x57:
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}
			}
			else if (reg == AddrIdent2)
			{
				message += $" {(OpCode)order.opCode}.Ident2";
				switch (order.opCode)
				{
					case 0x52:
						break;
					case 0x57:
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}
			}
			else if (reg == AddrBuild_)
			{
				message += $" {(OpCode)order.opCode}.BuildString";
				switch (order.opCode)
				{
					case 0x52:
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}
			}
			else if ((reg >= AddrCalc__) && (reg < (AddrCalc__ + 64)))
			{
				// The address is turned into an offset inside its block before formatting, here
				// and in the area branches below.
				reg -= AddrCalc__;
				message += $"{(OpCode)order.opCode}.CalcPara.0x{reg:X4}.0x{order.nums:X4}";
				switch (order.opCode)
				{
					case 0x52:
						break;
					case 0x57:
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}

			}
			else if ((reg >= AddrStatus) && (reg < (AddrStatus + 53)))
			{
				reg -= AddrStatus;
				message += $"{(OpCode)order.opCode}.Status.0x{reg:X4}.0x{order.nums:X4}";
				statuslen = Marshal.SizeOf(product.state);
				switch (order.opCode)
				{
					case 0x52:
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}

			}
			else if ((reg >= AddrAlias) && ((reg - AddrAlias) < AlisAreaDspp.Size))
			{
				reg -= AddrAlias;
				message += $"{(OpCode)order.opCode}.UserArea.0x{reg:X4}.0x{order.nums:X4}";
				switch (order.opCode)
				{
					case 0x52:
						break;
					case 0x57:
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}
			}
			else if (reg == AddrMute__)
			{
				message += $" {(OpCode)order.opCode}.RemoteMute";
				switch (order.opCode)
				{
					case 0x52:
						break;
					case 0x57:
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}
			}
			else if (reg == AddrAddit)
			{
				message += $" {(OpCode)order.opCode}.RemoteAdditi";
				switch (order.opCode)
				{
					case 0x52:
						break;
					case 0x57:
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}
			}
			else if (reg == AddrReset)
			{
			}
			else if (reg == AddrCall_)
			{
				message += $"{(OpCode)order.opCode}.Call Preset ";
				switch (order.opCode)
				{
					case 0x57:
						// For Call and Save, the first data byte is shown when data is not null,
						// and a count other than 2 is flagged in the text.
						if (order.data != null)
						{
							byte pp = order.data[0];
							message += $" {pp}";
						}
						if (order.nums != 2)
						{
							message += $" num={order.nums}: Error";
						}
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}
			}
			else if (reg == AddrSave_)
			{
				message += $"{(OpCode)order.opCode}.PresetBlock";
				switch (order.opCode)
				{
					case 0x57:
						if (order.data != null)
						{
							byte pp = order.data[0];
							message += $" {pp}";
						}
						if (order.nums != 2)
						{
							message += $" num={order.nums}: Error";
						}
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}
			}
			else if (reg == AddrSDPSW)
			{
				message += $" {(OpCode)order.opCode}.SDPWS";
				switch (order.opCode)
				{
					case 0x52:
						break;
					case 0x57:
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}
			}

			else if ((reg >= AddrSchme) && ((reg - AddrSchme) < DsppSchmeArea.Size))
			{
				reg -= AddrSchme;
				message += $"{(OpCode)order.opCode}.SchmeArea.0x{reg:X4}.0x{order.nums:X4}";
				switch (order.opCode)
				{
					case 0x52:
						break;
					case 0x57:
						break;
					case 0x43:
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}

			}
			else if ((reg >= AddrPara_) && (reg < AddrCache))
			{
				// The area number is worked out but not shown; only the position within the area
				// appears in the text.
				reg -= AddrPara_;
				byte no = (byte)(reg / DsppParaArea.Size);
				reg %= (uint)DsppParaArea.Size;
				message += $"{(OpCode)order.opCode}.ParaArea.0x{reg:X4}.0x{order.nums:X4}";
				switch (order.opCode)
				{
					case 0x52:
						break;
					case 0x57:
						break;
					case 0x43:
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}
			}
			else if ((reg >= AddrCache) && (reg < AddrMcu__))
			{
				reg -= AddrCache;
				// As in AskOrder_Cache_, unit addresses are compared with the offset inside a full
				// parameter area, not with the cache offset.
				uint addr = (uint)(reg + DsppParaTable.para.addres);
				message += $"{(OpCode)order.opCode}.Cache.0x{reg:X4}.0x{order.nums:X4}";
				switch (order.opCode)
				{
					case 0x52:
						break;
					case 0x57:
						// Only writes of at most 256 bytes with data present are decoded. Each
						// branch below appends the unit name and either an error or the decoded
						// values, then returns.
						if ((order.nums <= 256) && ((order.nums + reg) <= DsppParaArea.Size) && (order.data != null) && (order.data.Length != 0))
						{
							// Follows the same unit order as AskOrder_Cache_ but has no
							// calibration step and never writes paraArea.cache. It still calls
							// ArryToData, sets FIR fields and coefficients, and updates mixer
							// entries on the shared model.
							ModePara mp = product.paraArea.modePara;
							int st, en;
							#region 输入输出处理
							for (int i = 0; i < mp.CountIntMid; i++)
							{
								var gg = mp.IntPutPart[i].gain;
								{
									st = gg.Addr;
									en = st + gg.Length;
									if ((addr >= st) && (addr < en))
									{
										message += $" inpart[{i}].gain";
										if (addr != st)
										{
											message += ": Addr Error";
											return;
										}
										if (order.nums != gg.Length)
										{
											message += ": num Error";
											return;
										}
										message += gg.ArryToData(order.data) ? " " + gg.ToString() : gg.Error;
										return;
									}
								}
								for (int j = 0; j < mp.IntPutPart[i].CountFt; j++)
								{
									Filter ft = mp.IntPutPart[i].FtArry[j];
									{
										st = ft.Addr;
										en = st + 20;
										if ((addr >= st) && (addr < en))
										{
											message += $" inpart[{i}].Filter[{j}]";
											if (addr != st)
											{
												message += ": Addr Error";
												return;
											}
											if (order.nums != 20)
											{
												message += ": num Error";
												return;
											}
											message += ft.ArryToData(order.data) ? ft.ToString() : ft.Error;
											return;
										}
									}
								}
							}
							#endregion
							#region 输出处理
							for (int i = 0; i < mp.CountOutPut; i++)
							{
								// 处理Gain
								var gg = mp.OutPutPart[i].gain;
								{
									st = gg.Addr;
									en = st + gg.Length;
									if ((addr >= st) && (addr < en))
									{
										message += $" outpart[{i}].gain";
										if (addr != st)
										{
											message += ": Addr Error";
											return;
										}
										if (order.nums != gg.Length)
										{
											message += ": num Error";
											return;
										}
										message += gg.ArryToData(order.data) ? " " + gg.ToString() : gg.Error;
										return;
									}
								}
								// 处理Filter
								for (int j = 0; j < mp.OutPutPart[i].CountFt; j++)
								{
									Filter ft = mp.OutPutPart[i].FtArry[j];
									{
										st = ft.Addr;
										en = st + 20;
										if ((addr >= st) && (addr < en))
										{
											message += $" outpart[{i}].Filter[{j}]";
											if (addr != st)
											{
												message += ": Addr Error";
												return;
											}
											if (order.nums != 20)
											{
												message += ": num Error";
												return;
											}
											message += ft.ArryToData(order.data) ? ft.ToString() : ft.Error;
											return;
										}
									}
								}
								// 处理HLC
								for (int j = 0; j < 2; j++)
								{
									FilterHLCBass hlc = mp.OutPutPart[i].FtArryHL[j];
									{
										st = hlc.Addr;
										en = st + hlc.Length;
										if ((addr >= st) && (addr < en))
										{
											message += $" outpart[{i}].FilterHLC[{j}]";
											if (addr != st)
											{
												message += ": Addr Error";
												return;
											}
											if (order.nums != hlc.Length)
											{
												message += ": num Error";
												return;
											}
											message += hlc.ArryToData(order.data) ? " " + hlc.ToString() : hlc.Error;
											return;
										}
									}
								}
								// 处理fir
								Fir fir = mp.OutPutPart[i].fir;
								{
									st = fir.Addr;
									en = st + 2;
									if ((addr >= st) && (addr < en))
									{
										message += $" outpart[{i}].Fir";
										if (addr != st)
										{
											message += ": Addr Error";
											return;
										}
										if (order.nums != 2)
										{
											message += ": num Error";
											return;
										}
										fir.start = order.data[0];
										fir.enable = order.data[1];
										message += " start=" + fir.start + " enable=" + fir.enable;
										return;
									}
								}
								{
									// Coefficient writes are checked for alignment, length and end
									// separately, so the text names which rule failed.
									st = fir.Addr + 2;
									en = st + fir.Length - 2;
									if ((addr >= st) && (addr < en))
									{
										message += $" outpart[{i}].Fir";
										uint hh = addr - (uint)st;
										if ((hh & 3) != 0)
										{
											message += ": Addr Error";
											return;
										}
										if ((order.nums & 3) != 0)
										{
											message += ": num Error";
											return;
										}
										if ((addr + order.nums) > en)
										{
											message += ": Addr & num Error";
											return;
										}
										hh /= 4;
										for (uint k = 0; ((k << 2) < order.nums); k++)
										{
											fir.HnDsp[hh + k] = BitConverter.ToSingle(order.data, (int)k << 2);
										}
										message += $" Hn[{hh} - {hh + (order.nums >> 2)}]";
										return;
									}
								}
								// 处理rmsl
								LimiterRms rmsl = mp.OutPutPart[i].rmsl;
								{
									st = rmsl.Addr;
									en = st + 18;
									if ((addr >= st) && (addr < en))
									{
										message += $" outpart[{i}].limiterRms";
										if (addr != st)
										{
											message += ": Addr Error";
											return;
										}
										if (order.nums != 18)
										{
											message += ": num Error";
											return;
										}
										message += rmsl.ArryToData(order.data) ? " " + rmsl.ToString() : rmsl.Error;
										return;
									}
								}
								// 处理peak
								LimiterPeak peak = mp.OutPutPart[i].peak;
								{
									st = peak.Addr;
									en = st + 14;
									if ((addr >= st) && (addr < en))
									{
										message += $" outpart[{i}].limiterPeak";
										if (addr != st)
										{
											message += ": Addr Error";
											return;
										}
										if (order.nums != 14)
										{
											message += ": num Error";
											return;
										}
										message += peak.ArryToData(order.data) ? " " + peak.ToString() : peak.Error;
										return;
									}
								}
							}
							#endregion
							#region 矩阵处理
							{
								// Mixer entries are 6 bytes starting one byte after mixerNM.Addr;
								// the decoded entry is printed with its ToString.
								st = mp.mixerNM.Addr + 1;
								en = st + mp.mixerNM.Length;
								if ((addr >= st) && (addr < en))
								{
									message += $" MixerNxM";
									uint add = (uint)(addr - st);
									if ((add % 6) != 0)
									{
										message += ": Addr Error";
										return;
									}
									if (order.nums != 6)
									{
										message += ": num Error";
										return ;
									}
									add /= 6;
									// The entry is decoded once and printed from the same object.
									mp.mixerNM.mixer[(int)add].ArrayToData(order.data);
									message += $".mix[{add}] {mp.mixerNM.mixer[(int)add]}";
									return ;
								}
							}
							#endregion
							message += $": 未找到地址对应的DSP功能单元";
							return ;
						}
						break;
					case 0x43:
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}
			}
			else if ((reg >= AddrMcu__) && (reg < (AddrMcu__ + 0x1_C000)))
			{
				// Uses a 0x1_C000 span, so MCU addresses at or beyond that offset are reported as
				// unhandled here even though ResOrder and AskOrder accept them.
				reg -= AddrMcu__;
				message += $"{(OpCode)order.opCode}.MCU.0x{reg:X4}.0x{order.nums:X4}";
				switch (order.opCode)
				{
					case 0x52:
						break;
					case 0x57:
						break;
					case 0x43:
						break;
					default:
						err += $"Error:opCode=0x{order.opCode:X2} ";
						break;
				}
			}
			else
			{
				// Any other address is only reported as unhandled.
				message += $"{(OpCode)order.opCode}.0x{reg:X4}.0x{order.nums:X4}未处理";
			}

			return;
		}
		#endregion

	}
}
#endregion
