/*
 * Holds one complete device mode as ordered parts: a start byte, input channel parameters, output
 * pre-stage and output parameters, and optional mixers, input calibration and output mode.
 * GetBytes and ArryToData walk these parts in the same fixed order. ArryToData fills a structure
 * that is already allocated, so the counts and optional parts set beforehand define the expected
 * byte layout. Set copies values from another mode part by part, and the copy constructor and
 * Clone build copies through each part's Clone.
 */
namespace WindowsFormsDSP
{
	using System;
	using System.Collections.Generic;
	using System.Text;

	public class ModePara
	{
		/// <summary>
		/// Leading byte of the serialized mode; ArryToData forces it back to 1 when the device
		/// sends anything else.
		/// </summary>
		public byte start;

		public EnvPara[] IntEnvPart;

		public ChanPara[] IntPutPart;

		public OutPrePara[] OutPrePart;

		public OutPutPara[] OutPutPart;

		public MixerAB mixerAB;
		public MixerNM mixerNM;
		public Calibration calibration;
		public DspOutMode outMode;

		/// <summary>
		/// Size in bytes of the last serialized or parsed layout; stays -1 until GetBytes or
		/// ArryToData has run.
		/// </summary>
		private int length = -1;
		public int Length
		{
			get { return length; }
		}

		public int CountIntEnv
		{
			get { return (IntEnvPart == null) ? 0 : IntEnvPart.Length; }
		}
		public int CountIntMid
		{
			get { return (IntPutPart == null) ? 0 : IntPutPart.Length; }
		}
		public int CountOutPre
		{
			get { return (OutPrePart == null) ? 0 : OutPrePart.Length; }
		}

		public int CountOutPut
		{
			get { return (OutPutPart == null) ? 0 : OutPutPart.Length; }
			// Any nonzero assignment replaces the array with fresh default OutPutPara objects,
			// even when the count is unchanged, so existing output settings are discarded; zero
			// sets the array to null.
			set
			{
				if (0 == value)
				{
					OutPutPart = null;
				}
				else
				{
					OutPutPart = new OutPutPara[value];
					for (int i = 0; i < value; i++)
					{
						OutPutPart[i] = new OutPutPara();
					}
				}
			}
		}


		public ModePara()
		{
			start = 1;
		}

		public ModePara(ModePara mode)
		{
			start = 1;
			if (0 == mode.CountIntMid)
			{
				IntPutPart = null;
			}
			else
			{
				// CountIntMid is still 0 on the object being built, so whenever the source has
				// inputs this branch allocates.
				if (CountIntMid != mode.CountIntMid)
				{
					IntPutPart = new ChanPara[mode.CountIntMid];
				}
				for (int i = 0; i < mode.CountIntMid; i++)
				{
					IntPutPart[i] = (ChanPara)mode.IntPutPart[i].Clone();
				}
			}
			// The setter creates default outputs, which the loop then replaces with clones of the
			// source outputs.
			CountOutPut = mode.CountOutPut;
			for (int i = 0; i < CountOutPut; i++)
			{
				OutPutPart[i] = (OutPutPara)mode.OutPutPart[i].Clone();
			}
			if (mode.mixerAB != null)
				mixerAB = (MixerAB)mode.mixerAB.Clone();
			if (mode.mixerNM != null)
				mixerNM = (MixerNM)mode.mixerNM.Clone();
			if (mode.calibration != null)
				calibration = (Calibration)mode.calibration.Clone();
		}
		/// <summary>
		/// Writes a fixed preset into the first eight PEQ filters of every output: codes, plus some
		/// frequencies, gains, Q values and enable flags. Each output's FtArry must hold at least
		/// eight filters, or the indexing throws.
		/// </summary>
		public void Userdefine()
		{
			for (int i = 0; i < CountOutPut; i++)
			{
				OutPutPart[i].FtArry[0].code = 0;
				OutPutPart[i].FtArry[1].code = 14;
				OutPutPart[i].FtArry[2].code = 13;
				OutPutPart[i].FtArry[3].code = 12;
				OutPutPart[i].FtArry[4].code = 11;
				OutPutPart[i].FtArry[5].code = 15;
				OutPutPart[i].FtArry[6].code = 16;
				OutPutPart[i].FtArry[7].code = 17;
				OutPutPart[i].FtArry[0].f0 = 200;
				OutPutPart[i].FtArry[0].gain = 6;
				OutPutPart[i].FtArry[1].enable = 1;
				OutPutPart[i].FtArry[1].f0 = 20;
				OutPutPart[i].FtArry[1].q = 0.7f;
				OutPutPart[i].FtArry[2].enable = 1;
				OutPutPart[i].FtArry[2].f0 = 15000;
				OutPutPart[i].FtArry[2].q = 0.7f;
				OutPutPart[i].FtArry[3].gain = 6;
				OutPutPart[i].FtArry[4].gain = 6;
			}
		}

		/// <summary>
		/// 设置模式
		/// </summary>
		public void Set(ModePara ms, out string tips, out string errr)
		{
			// tips collects layout differences and errr collects errors reported by each part's
			// Set. Both start null, but concatenating null pieces in C# yields an empty string, so
			// callers should test them with IsNullOrEmpty.
			bool bSour, bDest;
			ModePara dest = this;
			tips = null;
			errr = null;
			if (dest.CountIntMid != ms.CountIntMid)
			{
				tips += string.Format("输入通道     源={0} 目标={1}\n",
					ms.CountIntMid, dest.CountIntMid);
			}
			string strT, strE;

			// Only the common channel count is copied. With 4 destination inputs and 2 source
			// inputs, a count tip is added, inputs 0 and 1 are set, and inputs 2 and 3 keep their
			// values.
			int count = dest.CountIntMid < ms.CountIntMid ? dest.CountIntMid : ms.CountIntMid;
			for (int i = 0; i < count; i++)
			{
				dest.IntPutPart[i].Set(ms.IntPutPart[i], out strT, out strE);
				if (!string.IsNullOrEmpty(strT))
				{
					tips += string.Format("输入通道{0}:\n {1}", i + 1, strT);
				}
				if (!string.IsNullOrEmpty(strE))
				{
					errr += string.Format("输入通道{0}:\n {1}", i + 1, strE);
				}
			}
			if (dest.CountOutPut != ms.CountOutPut)
			{
				tips += string.Format("输出通道     源={0} 目标={1}\n",
					ms.CountOutPut, dest.CountOutPut);
			}
			count = dest.CountOutPut < ms.CountOutPut ? dest.CountOutPut : ms.CountOutPut;
			for (int i = 0; i < count; i++)
			{
				dest.OutPutPart[i].Set(ms.OutPutPart[i], out strT, out strE);
				if (!string.IsNullOrEmpty(strT))
				{
					tips += string.Format("输出通道{0}\n {1}", i + 1, strT);
				}
				if (!string.IsNullOrEmpty(strE))
				{
					errr += string.Format("输出通道{0}\n {1}", i + 1, strE);
				}
			}
			bSour = ms.mixerAB == null ? false : true;
			bDest = dest.mixerAB == null ? false : true;
			if (bDest != bSour)
			{
				tips += string.Format("单通道混音器 源={0} 目标={1}\n", bSour ? "有" : "无", bDest ? "有" : "无");
			}
			// A destination mixerAB is always written: from the source when it has one, otherwise
			// reset to a default MixerAB.
			if (bDest)
			{
				dest.mixerAB.Set(bSour ? ms.mixerAB : new MixerAB());
			}
			bSour = ms.mixerNM == null ? false : true;
			bDest = dest.mixerNM == null ? false : true;
			if (bSour != bDest)
			{
				tips += string.Format("信号路由     源={0} 目标={1}\n", bSour ? "有" : "无", bDest ? "有" : "无");
			}
			// Unlike mixerAB, signal routing and calibration are copied only when both sides have
			// them; otherwise the destination is left as it is.
			if (bSour & bDest)
			{
				dest.mixerNM.Set(ms.mixerNM, out strT, out strE);
				tips += strT;
				errr += strE;
			}
			bSour = ms.calibration == null ? false : true;
			bDest = dest.calibration == null ? false : true;
			if (bSour != bDest)
			{
				tips += string.Format("输入补偿     源={0} 目标={1}\n", bSour ? "有" : "无", bDest ? "有" : "无");
			}
			if (bSour & bDest)
			{
				dest.calibration.Set(ms.calibration, out strT, out strE);
				tips += strT;
				errr += strE;
			}
		}

		/// <summary>
		/// 将设备模式以数组形式返回，用于发送
		/// </summary>
		/// <returns>byte[] </returns>
		public byte[] GetBytes()
		{
			// The order must match ArryToData: start, inputs, output pre-stages, outputs, then the
			// optional parts. mixerAB contributes only its enable byte, and outMode contributes a
			// two-byte code.
			List<byte> bytelst = new List<byte>();
			bytelst.Add(start);
			for (int i = 0; i < CountIntMid; i++)
			{
				bytelst.AddRange(IntPutPart[i].GetBytes());
			}
			for (int i = 0; i < CountOutPre; i++)
			{
				bytelst.AddRange(OutPrePart[i].GetBytes());
			}
			for (int i = 0; i < CountOutPut; i++)
			{
				bytelst.AddRange(OutPutPart[i].GetBytes());
			}

			if (mixerAB != null)
				bytelst.Add(mixerAB.enable);
			if (mixerNM != null)
				bytelst.AddRange(mixerNM.GetBytes());
			if (calibration != null)
				bytelst.AddRange(calibration.GetBytes());
			if (outMode != null)
				bytelst.AddRange(outMode.GetBytes());
			length = bytelst.Count;
			return bytelst.ToArray();
		}
		/// <summary>
		/// 从设备返回的数据解析
		/// </summary>
		public string ArryToData(byte[] arry, int offset)
		{
			// Each part reads from offn and the offset then advances by that part's Length.
			// Problems are gathered as text lines and returned joined with newlines; the result is
			// null when the list is empty.
			List<string> lst, lstRst = new List<string>();
			int offn = offset;
			start = arry[offn];
			if (start != 1)
			{
				start = 1;
				lstRst.Add(string.Format("modePara.start = {0}", start));
			}
			offn += 1;
			int len = 0;
			string Rstr = null;
			for (int i = 0; i < CountIntMid; i++)
			{
				lst = IntPutPart[i].ArryToData(arry, offn);
				if (lst != null && 0 < lst.Count)
				{
					lstRst.Add(string.Format("IntMidPart[{0}]", i));
					lstRst.AddRange(lst);
				}
				offn += IntPutPart[i].Length;
			}

			for (int i = 0; i < CountOutPre; i++)
			{
				lst = OutPrePart[i].ArryToData(arry, offn);
				if (lst != null && 0 < lst.Count)
				{
					lstRst.Add(string.Format("PreOutPart[{0}]", i));
					lstRst.AddRange(lst);
				}
				offn += OutPrePart[i].Length;
			}

			for (int i = 0; i < CountOutPut; i++)
			{
				lst = OutPutPart[i].ArryToData(arry, offn);
				if (lst != null && 0 < lst.Count)
				{
					lstRst.Add(string.Format("OutPart[{0}]", i));
					lstRst.AddRange(lst);
				}
				offn += OutPutPart[i].Length;
			}

			if (mixerAB != null)
			{
				if (!mixerAB.ArryToData(arry, offn))
				{
					lstRst.Add(string.Format("mixerAB {0}", mixerAB.Error));
				}
				// One byte, matching the single enable byte GetBytes writes for this mixer.
				offn += 1;
			}
			if (mixerNM != null)
			{
				len = mixerNM.Length;
				if (!mixerNM.ArryToData(arry, offn))
				{
					lstRst.Add(string.Format("mixerNxM {0}", mixerNM.Error));
				}
				offn += mixerNM.Length;
			}

			if (calibration != null)
			{
				len = calibration.Length;
				if (!calibration.ArryToData(arry, offn))
				{
					lstRst.Add(string.Format("calibration {0}", calibration.Error));
				}
				offn += len;
			}

			if (outMode != null)
			{
				// A two-byte UInt16 code; a code outside the enum falls back to the first mode
				// without being reported.
				len = DspOutMode.Length;
				outMode.ArryToData(arry, offn);
				offn += len;
			}
			// Length becomes the bytes consumed: with offset 5 and a final offn of 105, Length is
			// 100.
			length = offn - offset;

			Rstr = null;
			foreach (string item in lstRst)
			{
				// Null or empty entries are skipped, and every other entry gets a trailing
				// newline.
				Rstr += (string.IsNullOrEmpty(item) ? null : item + "\n");
			}
			return Rstr;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(string.Format("ModePara start:{0}\n", start));
			for (int i = 0; i < CountIntMid; i++)
			{
				sb.Append(string.Format("IntMidPart[{0}] {1}\n", i, IntPutPart[i]));
			}
			for (int i = 0; i < CountOutPre; i++)
			{
				sb.Append(string.Format("OutPrePart[{0}] {1}\n", i, OutPrePart[i]));
			}
			for (int i = 0; i < CountOutPut; i++)
			{
				sb.Append(string.Format("OutPutPart[{0}] {1}\n", i, OutPutPart[i]));
			}

			if (mixerAB != null)
			{
				sb.Append(string.Format("{0}\n", mixerAB));
			}
			if (mixerNM != null)
			{
				sb.Append(string.Format("{0}\n", mixerNM));
			}
			if (calibration != null)
			{
				sb.Append(string.Format("{0}\n", calibration));
			}
			if (outMode != null)
			{
				sb.Append(string.Format("{0}\n", outMode));
			}
			return sb.ToString();
		}
		public ModePara Clone()
		{
			return new ModePara(this);
		}
	}
}
