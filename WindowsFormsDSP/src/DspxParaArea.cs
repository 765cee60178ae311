/*
 * Maps a fixed 32768-byte parameter image to and from named fields plus the locked, Link and
 * modePara sub-objects, using DsppParaTable for each field's offset and length. UpDataToArry
 * serializes the fields into a fresh image and stamps a CRC over everything after the first six
 * bytes. CheckArry and ArryToData check the size, the start marker at byte 0 and the CRC at byte 4
 * before ArryToData parses anything. InitFromAddrList shapes modePara to match the channels and
 * units that funcList reports, and Set copies only selected parts from another area.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace WindowsFormsDSP;

public class DspxParaArea : ParaAreaBass
{
	/// <summary>
	/// Marker expected as a little-endian uint at byte 0 of a valid image.
	/// </summary>
	public static readonly uint StartBlock = 2887713280u;

	/// <summary>
	/// Image length in bytes; the CRC covers Size - 6 = 32762 of them.
	/// </summary>
	public static readonly int Size = 32768;

	/// <summary>
	/// CRC-16 (polynomial 0x1021, seed 0) over bytes 6 to the end, recomputed on every serialize
	/// and parse.
	/// </summary>
	public ushort dacrc;

	/// <summary>
	/// On parse this is read from byte 6.
	/// </summary>
	public ushort shcrc;

	public DspxParaArea()
	{
		locked = new DsppLocked();
		Link = new LinkTurn(4, 4);
		modePara = new ModePara();
		arry = new byte[Size];
	}

	/// <summary>
	/// With write true the sub-objects stay null; Set creates any that are missing before it copies
	/// into them.
	/// </summary>
	public DspxParaArea(bool write)
	{
		if (!write)
		{
			locked = new DsppLocked();
			Link = new LinkTurn(4, 4);
			modePara = new ModePara();
		}
		arry = new byte[Size];
	}

	/// <summary>
	/// Copies the four names and clones of the sub-objects; no byte image is allocated here.
	/// </summary>
	public DspxParaArea(DspxParaArea source)
	{
		name0 = (string)source.name0.Clone();
		name1 = (string)source.name1.Clone();
		name2 = (string)source.name2.Clone();
		name3 = (string)source.name3.Clone();
		locked = source.locked.Clone();
		Link = source.Link.Clone();
		modePara = source.modePara.Clone();
	}

	public void SetIdent()
	{
		name0 = "AP v1.0.0.0";
		name1 = "|BELRATIA IDL|DSP-X|";
		name2 = "ADSP-21489|96KHz|4IN-4OUT";
		name3 = "DSP-X 4IN-4OUTM";
	}

	/// <summary>
	/// Builds into a new zero-filled array, so unwritten bytes and the tails of short names stay
	/// zero.
	/// </summary>
	public void UpDataToArry()
	{
		byte[] array = new byte[Size];
		byte[] bytes = BitConverter.GetBytes(StartBlock);
		int length = DsppParaTable.start.length;
		Buffer.BlockCopy(bytes, 0, array, DsppParaTable.start.addres, length);
		Array.Copy(BitConverter.GetBytes(shcrc), 0, array, DsppParaTable.shcrc.addres, DsppParaTable.shcrc.length);
		bytes = Encoding.UTF8.GetBytes(name0);
		length = DsppParaTable.name0.length;
		// Names longer than their field are cut to the field length; a cut inside a multi-byte
		// UTF-8 character decodes later as a replacement character, which ArryToData strips.
		if (length > bytes.Length)
		{
			length = bytes.Length;
		}
		Buffer.BlockCopy(bytes, 0, array, DsppParaTable.name0.addres, length);
		bytes = Encoding.UTF8.GetBytes(name1);
		length = DsppParaTable.name1.length;
		if (length > bytes.Length)
		{
			length = bytes.Length;
		}
		Buffer.BlockCopy(bytes, 0, array, DsppParaTable.name1.addres, length);
		bytes = Encoding.UTF8.GetBytes(name2);
		length = DsppParaTable.name2.length;
		if (length > bytes.Length)
		{
			length = bytes.Length;
		}
		Buffer.BlockCopy(bytes, 0, array, DsppParaTable.name2.addres, length);
		bytes = Encoding.UTF8.GetBytes(name3);
		length = DsppParaTable.name3.length;
		if (length > bytes.Length)
		{
			length = bytes.Length;
		}
		Buffer.BlockCopy(bytes, 0, array, DsppParaTable.name3.addres, length);
		bytes = locked.GetBytes();
		length = DsppParaTable.look.length;
		Buffer.BlockCopy(bytes, 0, array, DsppParaTable.look.addres, length);
		length = DsppParaTable.link.length;
		bytes = Link.GetBytes();
		Buffer.BlockCopy(bytes, 0, array, DsppParaTable.link.addres, length);
		_ = DsppParaTable.para.addres;
		bytes = modePara.GetBytes();
		Buffer.BlockCopy(bytes, 0, array, DsppParaTable.para.addres, bytes.Length);
		// Computed after every field is in place so the checksum covers the final contents.
		dacrc = CRC.CRC16_1021(0, array, 6, Size - 6);
		Array.Copy(BitConverter.GetBytes(dacrc), 0, array, DsppParaTable.dacrc.addres, DsppParaTable.dacrc.length);
		arry = array;
	}

	/// <summary>
	/// Returns an error text for the first failed check, or null when size, marker and CRC all
	/// match.
	/// </summary>
	public static string CheckArry(byte[] arry)
	{
		if (arry == null || arry.Length != Size)
		{
			return "参数存储区大小错误\n";
		}
		if (StartBlock != BitConverter.ToUInt32(arry, 0))
		{
			return "参数存储区起始标识错误\n";
		}
		if (CRC.CRC16_1021(0, arry, 6, Size - 6) != BitConverter.ToUInt16(arry, 4))
		{
			return "参数存储区CRC校验错误\n";
		}
		return null;
	}

	public string ArryToData()
	{
		if (arry == null || arry.Length != Size)
		{
			return "参数数组错误\n";
		}
		// The CRC is computed before the marker check but only compared after it.
		ushort num = CRC.CRC16_1021(0, arry, 6, Size - 6);
		if (StartBlock != BitConverter.ToUInt32(arry, 0))
		{
			return "参数存储区起始标识错误\n";
		}
		if (num != BitConverter.ToUInt16(arry, 4))
		{
			return "参数存储区CRC校验错误\n";
		}
		startBlock = StartBlock;
		dacrc = num;
		shcrc = BitConverter.ToUInt16(arry, 6);
		int length = DsppParaTable.name0.length;
		byte[] array = new byte[length];
		Buffer.BlockCopy(arry, DsppParaTable.name0.addres, array, 0, length);
		// Strips the zero padding and the other two characters in the pattern left by decoding a
		// fixed-width field.
		name0 = Regex.Replace(Encoding.UTF8.GetString(array), "\0|\uf8f5|�", "");
		length = DsppParaTable.name1.length;
		array = new byte[length];
		Buffer.BlockCopy(arry, DsppParaTable.name1.addres, array, 0, length);
		name1 = Regex.Replace(Encoding.UTF8.GetString(array), "\0|\uf8f5|�", "");
		length = DsppParaTable.name2.length;
		array = new byte[length];
		Buffer.BlockCopy(arry, DsppParaTable.name2.addres, array, 0, length);
		name2 = Regex.Replace(Encoding.UTF8.GetString(array), "\0|\uf8f5|�", "");
		length = DsppParaTable.name3.length;
		array = new byte[length];
		Buffer.BlockCopy(arry, DsppParaTable.name3.addres, array, 0, length);
		name3 = Regex.Replace(Encoding.UTF8.GetString(array), "\0|\uf8f5|�", "");
		string text = locked.Set(arry, DsppParaTable.look.addres);
		// A non-empty message from the lock block ends parsing, so Link and modePara keep their
		// previous values.
		if (!string.IsNullOrEmpty(text))
		{
			return text;
		}
		length = DsppParaTable.link.length;
		array = new byte[length];
		Buffer.BlockCopy(arry, DsppParaTable.link.addres, array, 0, length);
		Link.ArryToData(array);
		int addres = DsppParaTable.para.addres;
		// The mode parameters run from the table's para address to the image end, so the whole
		// array is passed with that offset.
		return modePara.ArryToData(arry, addres);
	}

	public void InitFromAddrList()
	{
		int cnt = funcList.FindChan(FuncName.OutPreGain);
		if (cnt == 0)
		{
			modePara.OutPrePart = null;
		}
		else
		{
			// The output-pre array is reallocated only when the stored count differs from the
			// channel count; each slot is then overwritten with fresh defaults.
			if (modePara.CountIntEnv != cnt)
			{
				modePara.OutPrePart = new OutPrePara[cnt];
			}
			for (int i = 0; i < cnt; i++)
			{
				OutPrePara outPrePara = new OutPrePara();
				outPrePara.GainType = GainType.GainBypass;
				outPrePara.gain.start = 1;
				// Unit lookups use 1-based channel numbers, hence i + 1.
				int unit = funcList.FindUnit(FuncName.OutPrePEQ, i + 1);
				outPrePara.CountFt = unit;
				outPrePara.FdArry = FirDescribe.Default_x5();
				outPrePara.Contour = new FilterLFContour();
				outPrePara.Factor = new FilterZoomFactor();
				unit = funcList.FindUnit(FuncName.OutPreFIR, i + 1);
				outPrePara.fir = new Fir(unit);
				outPrePara.fir.enable = 0;
				modePara.OutPrePart[i] = outPrePara;
			}
		}
		int cnt2 = funcList.FindChan(FuncName.OutputGain);
		modePara.CountOutPut = cnt2;
		for (int j = 0; j < cnt2; j++)
		{
			modePara.OutPutPart[j].GainType = GainType.GainBypass;
			modePara.OutPutPart[j].gain.start = 2;
			int unit2 = funcList.FindUnit(FuncName.OutputPEQ, j + 1);
			modePara.OutPutPart[j].CountFt = unit2;
			// A channel with no OutputPEQCut address (-1) gets the FilterHLC1 pair; otherwise the
			// FilterHLC2 pair.
			if (-1 == funcList.FindAddr(FuncName.OutputPEQCut, j + 1))
			{
				modePara.OutPutPart[j].FtArryHL = new FilterHLC1[2]
				{
					new FilterHLC1(0),
					new FilterHLC1(1)
				};
			}
			else
			{
				modePara.OutPutPart[j].FtArryHL = new FilterHLC2[2]
				{
					new FilterHLC2(0),
					new FilterHLC2(1)
				};
			}
			int num = funcList.FindAddr(FuncName.OutputFIR, j + 1);
			if (-1 != num)
			{
				unit2 = funcList.FindUnit(FuncName.OutputFIR, j + 1);
				modePara.OutPutPart[j].fir = new Fir(unit2);
			}
			// The RMS limiter is created when either compressor variant has an address for this
			// channel.
			if (funcList.FindAddr(FuncName.FRmsCompress08, j + 1) != -1 || -1 != funcList.FindAddr(FuncName.RmsCompress0C, j + 1))
			{
				modePara.OutPutPart[j].rmsl = new LimiterRms();
			}
			unit2 = funcList.FindUnit(FuncName.FRmsLimiterAPEQ, j + 1);
			modePara.OutPutPart[j].CountFtRms = unit2;
			if (funcList.FindAddr(FuncName.PeakCompress, j + 1) != -1)
			{
				modePara.OutPutPart[j].peak = new LimiterPeak();
			}
			if (funcList.FindAddr(FuncName.Damp, j + 1) != -1)
			{
				modePara.OutPutPart[j].damp = new Damp();
			}
		}
		modePara.mixerAB = null;
		if (-1 == funcList.FindAddr(FuncName.MixerNxM, 0))
		{
			modePara.mixerNM = null;
		}
		else
		{
			// Inputs and outputs both use the output count, so with 4 outputs the mixer holds 4 ×
			// 4 = 16 entries and is rebuilt only when null or of another size.
			int chan = cnt2;
			if (modePara.mixerNM == null || modePara.mixerNM.mixer.Length != chan * cnt2)
			{
				modePara.mixerNM = new MixerNM(chan, cnt2);
			}
		}
		int cnt3 = funcList.FindChan(FuncName.CalibrationLevel);
		int cnt4 = funcList.FindChan(FuncName.CalibrationDelay);
		// Calibration is dropped when neither level nor delay has any channel; otherwise it is
		// built for channel numbers 1 to 8 and each part is added only where an address exists.
		if (cnt3 + cnt4 == 0)
		{
			modePara.calibration = null;
			return;
		}
		modePara.calibration = new Calibration(4, 4);
		for (int k = 0; k < 8; k++)
		{
			int num2 = funcList.FindAddr(FuncName.CalibrationLevel, k + 1);
			int num3 = funcList.FindAddr(FuncName.CalibrationDelay, k + 1);
			if (-1 != num2)
			{
				modePara.calibration.calichan[k].caliLevel = new CaliLevel(18f);
			}
			if (-1 != num3)
			{
				modePara.calibration.calichan[k].caliDelay = new CaliDelay(0f);
			}
		}
	}

	/// <summary>
	/// Overwrites all Size bytes of the existing image; it does not recompute the CRC.
	/// </summary>
	public void ClearArray(byte value)
	{
		for (int i = 0; i < Size; i++)
		{
			arry[i] = value;
		}
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(string.Format("startBlock={0:X8} daCrc={1:X4} shCrc={2:X4}\n", StartBlock, dacrc, shcrc));
		stringBuilder.Append("Name0:" + name0 + "\n");
		stringBuilder.Append("Name1:" + name1 + "\n");
		stringBuilder.Append("Name2:" + name2 + "\n");
		stringBuilder.Append("Name3:" + name3 + "\n");
		stringBuilder.Append(locked.ToString() + "\n");
		stringBuilder.Append(Link.ToString() + "\n");
		stringBuilder.Append(modePara.ToString() + "\n");
		// Reports the end offset of the serialized data: the para start plus the mode parameters'
		// length.
		int value = DsppParaTable.para.addres + modePara.Length;
		stringBuilder.Append($"存储区已写入0x{value:X4}.\n");
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Takes only name2, name3, the lock data and the mode parameters from area; name0, name1 and
	/// Link keep this object's values.
	/// </summary>
	public override void Set(ParaAreaBass area, out string tips, out string errr)
	{
		DspxParaArea dspxParaArea = area as DspxParaArea;
		DspxParaArea dspxParaArea2 = this;
		tips = null;
		errr = null;
		string tips2 = null;
		string errr2 = null;
		dspxParaArea2.name2 = dspxParaArea.name2.Clone() as string;
		dspxParaArea2.name3 = dspxParaArea.name3.Clone() as string;
		if (dspxParaArea2.locked == null) dspxParaArea2.locked = new DsppLocked();
		if (dspxParaArea2.Link == null) dspxParaArea2.Link = new LinkTurn(4, 4);
		if (dspxParaArea2.modePara == null) dspxParaArea2.modePara = new ModePara();
		dspxParaArea2.locked.Set(dspxParaArea.locked);
		dspxParaArea2.modePara.Set(dspxParaArea.modePara, out tips2, out errr2);
		// Concatenation turns null parts into empty text, so the outputs are never null after
		// this.
		tips = tips + tips2;
		errr = errr + errr2;
	}

	public DspxParaArea Clone()
	{
		return new DspxParaArea(this);
	}
}
