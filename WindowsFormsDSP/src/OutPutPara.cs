/*
 * Describes one output channel's chain on top of the base channel data: gain, PEQ filters, the two
 * FtArryHL filters, an optional fir, an RMS limiter with its own shaping filters, a peak limiter
 * and damping. GetBytes, ArryToData and Length share one order and one set of sizes, so a change
 * to one must be mirrored in the others. The Set methods copy from another OutPutPara in three
 * stages (gain, PEQ, then limiters and damping), reporting presence mismatches as tips and a wrong
 * source type as an error.
 */
namespace WindowsFormsDSP
{
	using System.Collections.Generic;

	public class OutPutPara : ChanPara
	{

		public FilterHLCBass[] FtArryHL;
		public Fir fir;
		public LimiterRms rmsl;
		public Filter[] FtArryRmsl;
		public LimiterPeak peak;
		public Damp damp;

		/// <summary>
		/// Backing field for CountFtRms; 0 until set, which matches a null FtArryRmsl.
		/// </summary>
		private int countFtRms;

		/// <summary>
		/// Must equal what GetBytes writes: each PEQ and RMS shaping filter counts 20 bytes, rmsl
		/// 18, peak 14 and damp 6. For example, 10 PEQ filters, 2 shaping filters and all three
		/// limiter/damp blocks give gain.Length + 240 + 38, plus both FtArryHL lengths and any fir.
		/// FtArryHL must not be null.
		/// </summary>
		public override int Length
		{
			get
			{
				return gain.Length + 20 * CountFt + 20 * CountFtRms +
						(FtArryHL[0].Length + FtArryHL[1].Length) +
						(fir == null ? 0 : fir.Length) +
						(rmsl == null ? 0 : 18) +
						(peak == null ? 0 : 14) +
						(damp == null ? 0 : 6);
			}
		}

		public OutPutPara()
		{
		}

		/// <summary>
		/// CountFtRms is assigned before its loop because its setter allocates FtArryRmsl, and
		/// CountFt is likewise assigned before FtArry is filled.
		/// </summary>
		public OutPutPara(OutPutPara sour)
		{
			gainType = sour.gainType;
			gain = sour.gain.Clone() as GainBass;
			CountFt = sour.CountFt;
			CountFtRms = sour.CountFtRms;
			fir = sour.fir == null ? null : sour.fir.Clone() as Fir;
			rmsl = sour.rmsl == null ? null : sour.rmsl.Clone() as LimiterRms;
			peak = sour.peak == null ? null : sour.peak.Clone() as LimiterPeak;
			damp = sour.damp == null ? null : sour.damp.Clone() as Damp;

			for (int i = 0; i < CountFt; i++)
			{
				FtArry[i] = sour.FtArry[i].Clone() as Filter;
			}
			for (int i = 0; i < CountFtRms; i++)
			{
				FtArryRmsl[i] = sour.FtArryRmsl[i].Clone() as Filter;
			}

			// The copy keeps the source's runtime array type, so the FilterHLC1[] and FilterHLC2[]
			// checks in SetPEQ take the same branch on the copy. Any other type leaves FtArryHL
			// null.
			if (sour.FtArryHL != null)
			{
				if (sour.FtArryHL is FilterHLC1[])
				{
					FtArryHL = new FilterHLC1[2];
					FtArryHL[0] = sour.FtArryHL[0].Clone() as FilterHLC1;
					FtArryHL[1] = sour.FtArryHL[1].Clone() as FilterHLC1;
				}
				else if (sour.FtArryHL is FilterHLC2[])
				{
					FtArryHL = new FilterHLC2[2];
					FtArryHL[0] = sour.FtArryHL[0].Clone() as FilterHLC2;
					FtArryHL[1] = sour.FtArryHL[1].Clone() as FilterHLC2;
				}
			}

		}

		public int CountFtRms
		{
			get
			{
				return countFtRms;
			}
			// Zero sets the array to null, and a changed nonzero count builds fresh default
			// filters. Assigning the current count keeps the existing filters.
			set
			{
				if (0 == value)
				{
					FtArryRmsl = null;
				}
				else if (countFtRms != value)
				{
					FtArryRmsl = new Filter[value];
					for (int i = 0; i < value; i++)
					{
						FtArryRmsl[i] = new Filter();
					}
				}
				countFtRms = value;
			}
		}

		/// <summary>
		/// The order is gain, PEQ, both FtArryHL entries, fir, rmsl, its shaping filters, peak,
		/// then damp.
		/// </summary>
		public override byte[] GetBytes()
		{
			List<byte> lst = new List<byte>();
			lst.AddRange(gain.GetBytes());
			for (int i = 0; i < CountFt; i++)
			{
				lst.AddRange(FtArry[i].GetBytes());
			}
			lst.AddRange(FtArryHL[0].GetBytes());
			lst.AddRange(FtArryHL[1].GetBytes());
			if (fir != null)
				lst.AddRange(fir.GetBytes());

			if (rmsl != null)
				lst.AddRange(rmsl.GetBytes());
			for (int i = 0; i < CountFtRms; i++)
			{
				lst.AddRange(FtArryRmsl[i].GetBytes());
			}
			if (peak != null)
				lst.AddRange(peak.GetBytes());
			if (damp != null)
				lst.AddRange(damp.GetBytes());

			return lst.ToArray();
		}

		/// <summary>
		/// Parses in GetBytes order from indexer and adds one line for each part that fails. The
		/// list is empty, not null, when every part parses. Offsets advance by the same fixed sizes
		/// Length uses.
		/// </summary>
		public override List<string> ArryToData(byte[] arry, int indexer)
		{
			List<string> lst = new List<string>();

			if (!gain.ArryToData(arry, indexer))
			{
				lst.Add("gain " + gain.Error);
			}
			indexer += gain.Length;
			for (int i = 0; i < CountFt; i++)
			{
				if (!FtArry[i].ArryToData(arry, indexer))
				{
					lst.Add(string.Format("FtArry[{0}] {1}", i, FtArry[i].Error));
				}
				indexer += 20;
			}
			for (int i = 0; i < 2; i++)
			{
				if (!FtArryHL[i].ArryToData(arry, indexer))
				{
					lst.Add(string.Format("FtArryHL[{0}] {1}", i, FtArryHL[i].Error));
				}
				indexer += FtArryHL[i].Length;
			}


			if (fir != null)
			{
				if (!fir.ArryToData(arry, indexer))
				{
					lst.Add("fir " + fir.Error);
				}
				indexer += fir.Length;
			}


			if (rmsl != null)
			{
				if (!rmsl.ArryToData(arry, indexer))
				{
					lst.Add("rmsl " + rmsl.Error);
				}
				indexer += 18;
			}

			if (CountFtRms != 0)
			{
				for (int i = 0; i < CountFtRms; i++)
				{
					if (!FtArryRmsl[i].ArryToData(arry, indexer))
					{
						lst.Add(string.Format("FtArryHL[{0}] {1}", i, FtArryRmsl[i].Error));
					}
					indexer += 20;
				}
			}


			if (peak != null)
			{
				if (!peak.ArryToData(arry, indexer))
				{
					lst.Add("peak " + peak.Error);
				}
				indexer += 14;
			}


			if (damp != null)
			{
				if (!damp.ArryToData(arry, indexer))
				{
					lst.Add("damp" + damp.Error);
				}
				indexer += 6;
			}


			return lst;
		}

		public override string ToString()
		{
			string strr = string.Format("Gain {0}", gain.ToString());
			for (int i = 0; i < CountFt; i++)
			{
				strr += string.Format("\nPEQ[{0:D2}] {1}", i, FtArry[i]);
			}
			strr += string.Format("\nHLP[0] {0}", FtArryHL[0]);
			strr += string.Format("\nHLP[1] {0}", FtArryHL[1]);

			if (fir != null)
			{
				strr += string.Format("\nFir {0}", fir);
			}
			if (rmsl != null)
			{
				strr += string.Format("\nRmsl {0}", rmsl);
			}
			for (int i = 0; i < CountFtRms; i++)
			{
				strr += string.Format("\nRmslPEQ[{0}] {1}", i, FtArryRmsl[i]);
			}

			if (peak != null)
			{
				strr += string.Format("\nPeak {0}", peak);
			}

			if (damp != null)
			{
				strr += string.Format("\nDamp {0}", damp);
			}
			return strr;
		}

		/// <summary>
		/// Copies only the gain block; any other source type leaves gain unchanged and sets errr.
		/// </summary>
		public override void SetGain(object source, out string tips, out string errr)
		{
			tips = null;
			errr = null;
			if (source is OutPutPara)
			{
				OutPutPara data = source as OutPutPara;
				gain.Set(data.gain);
			}
			else
			{
				errr = "类型不正确\n";
			}
		}

		public override void SetPEQ(object source, out string tips, out string errr)
		{
			tips = null;
			errr = null;
			if (source is OutPutPara)
			{
				OutPutPara data = source as OutPutPara;
				OutPutPara dest = this;
				if (dest.FtArryHL != null)
				{
					if (dest.FtArryHL is FilterHLC1[])
					{
						// FtArryHL[1] receives, as its second argument, the number of slots that
						// FtArryHL[0] occupies.
						dest.FtArryHL[0].Set(data.FtArryHL[0], 0);
						dest.FtArryHL[1].Set(data.FtArryHL[1], dest.FtArryHL[0].GetOccupyCount());
						List<Filter> findArrry = new List<Filter>();
						findArrry.AddRange(data.FtArry);
						// Enabled filters come first, then rising f0. The enable comparison is
						// doubled so that it outweighs the f0 comparison when enable values differ
						// by one. For example, A(enable 1, f0 1000), B(enable 0, f0 100) and
						// C(enable 1, f0 50) sort as C, A, B.
						findArrry.Sort((a, b) => b.enable.CompareTo(a.enable) * 2 + a.f0.CompareTo(b.f0));
						int Xc = findArrry.FindAll(a => 1 == a.enable).Count;
						int count = dest.CountFt;
						int hlccount = dest.FtArryHL[0].GetOccupyCount() + dest.FtArryHL[1].GetOccupyCount();
						// Slots below hlccount are passed null, and later slots take the sorted
						// filters in order. With hlccount 2 and CountFt 10, slots 2 to 9 receive
						// sorted filters 0 to 7, and the rest are dropped.
						for (int i = 0; i < count; i++)
						{
							dest.FtArry[i].Set((i >= hlccount && (i - hlccount) < findArrry.Count) ? findArrry[i - hlccount] : null);
						}
						// Adds a tip when the enabled source filters plus the occupied slots
						// exceed the destination's PEQ count.
						if (dest.CountFt < Xc + hlccount)
						{
							tips += "滤波器不够用\n";
						}
					}
					else if (dest.FtArryHL is FilterHLC2[])
					{
						List<Filter> findArrry = new List<Filter>();
						findArrry.AddRange(data.FtArry);
						findArrry.Sort((a, b) => b.enable.CompareTo(a.enable) * 2 + a.f0.CompareTo(b.f0));
						int Xc = findArrry.FindAll(a => 1 == a.enable).Count;
						int count = dest.CountFt;
						for (int i = 0; i < count; i++)
						{
							// With FilterHLC2, every PEQ slot takes a sorted source filter, and
							// the two FtArryHL entries are copied directly.
							dest.FtArry[i].Set((i < findArrry.Count) ? findArrry[i] : null);
						}
						if (dest.CountFt < Xc)
						{
							tips += "滤波器不够用\n";
						}
						dest.FtArryHL[0].Set(data.FtArryHL[0]);
						dest.FtArryHL[1].Set(data.FtArryHL[1]);
					}
				}
				// fir is set only when this output has one; a source without fir passes null.
				dest?.fir?.Set(data?.fir);
			}
			else
			{
				errr = "类型不正确\n";
			}
		}

		public override void SetGainAndPEQ(object source, out string tips, out string errr)
		{
			tips = null;
			errr = null;
			string s1, s2;
			SetGain(source, out s1, out s2);
			tips += s1;
			errr += s2;
			SetPEQ(source, out s1, out s2);
			tips += s1;
			errr += s2;
		}

		/// <summary>
		/// Handles rmsl, the shaping filters, peak and damp the same way. A presence mismatch adds
		/// a tip, and when this output has the part, it is copied from the source or reset to a new
		/// default instance.
		/// </summary>
		public override void SetLimitAndDamp(object source, out string tips, out string errr)
		{
			tips = null;
			errr = null;
			if (source is OutPutPara)
			{
				bool bSour, bDest;
				OutPutPara data = source as OutPutPara;
				OutPutPara dest = this;

				bSour = data.rmsl == null ? false : true;
				bDest = dest.rmsl == null ? false : true;
				if (bDest != bSour)
				{
					tips += string.Format("RMS限幅器 源={0} 目标={1}\n", bSour ? "有" : "无", bDest ? "有" : "无");
				}
				if (bDest)
				{
					dest.rmsl.Set(bSour ? data.rmsl : new LimiterRms());
				}

				bSour = data.FtArryRmsl == null ? false : true;
				bDest = dest.FtArryRmsl == null ? false : true;
				if (bDest != bSour)
				{
					tips += string.Format("频率成形 源={0} 目标={1}\n", bSour ? "有" : "无", bDest ? "有" : "无");
				}
				if (bDest)
				{
					if (bSour)
					{
						List<Filter> findArrry = new List<Filter>();
						findArrry.AddRange(data.FtArryRmsl);
						findArrry.Sort((a, b) => b.enable.CompareTo(a.enable) * 2 + a.f0.CompareTo(b.f0));
						// Only the first two shaping filters are copied, after the same
						// enabled-first, rising-f0 sort, so both arrays need at least two entries.
						dest.FtArryRmsl[0].Set(findArrry[0]);
						dest.FtArryRmsl[1].Set(findArrry[1]);
					}
					else
					{
						dest.FtArryRmsl[0].Set(new Filter());
						dest.FtArryRmsl[1].Set(new Filter());
					}
				}

				bSour = data.peak == null ? false : true;
				bDest = dest.peak == null ? false : true;
				if (bDest != bSour)
				{
					tips += string.Format("峰值限幅 源={0} 目标={1}\n", bSour ? "有" : "无", bDest ? "有" : "无");
				}
				if (bDest)
				{
					dest.peak.Set(bSour ? data.peak : new LimiterPeak());
				}

				bSour = data.damp == null ? false : true;
				bDest = dest.damp == null ? false : true;
				if (bDest != bSour)
				{
					tips += string.Format("阻尼     源={0} 目标={1}\n", bSour ? "有" : "无", bDest ? "有" : "无");
				}
				if (bDest)
				{
					dest.damp.Set(bSour ? data.damp : new Damp());
				}
			}
			else
			{
				errr = "类型不正确\n";
			}
		}

		/// <summary>
		/// Runs the three stages in order and concatenates their tips and errors; a wrong source
		/// type skips all three.
		/// </summary>
		public override void Set(object source, out string tips, out string errr)
		{
			tips = null;
			errr = null;

			if (source is OutPutPara)
			{
				string s1, s2;
				OutPutPara data = source as OutPutPara;
				SetGain(data, out s1, out s2);
				tips += s1;
				errr += s2;
				SetPEQ(data, out s1, out s2);
				tips += s1;
				errr += s2;
				SetLimitAndDamp(data, out s1, out s2);
				tips += s1;
				errr += s2;
			}
			else
			{
				errr = "数据源类型不正确\n";
			}
		}

		/// <summary>
		/// Produces the same bytes as the start of GetBytes up to and including fir, without the
		/// limiters and damping.
		/// </summary>
		public byte[] GetPEQBytes()
		{
			List<byte> lst = new List<byte>();
			lst.AddRange(gain.GetBytes());
			for (int i = 0; i < CountFt; i++)
			{
				lst.AddRange(FtArry[i].GetBytes());
			}
			lst.AddRange(FtArryHL[0].GetBytes());
			lst.AddRange(FtArryHL[1].GetBytes());
			if (fir != null)
				lst.AddRange(fir.GetBytes());
			return lst.ToArray();
		}

		public override object Clone()
		{
			return new OutPutPara(this);
		}
	}
}
