/*
 * Two encodings of one filter setting share the base fields start, enable, code, hlc, f0 and
 * slope. The 17-byte form adds four occupancy bytes, each either 0xFF for free or a slot number.
 * The 13-byte form has no occupancy bytes and reports none. ArryToData and GetBytes read and write
 * these layouts in matching order. Set copies between the two kinds, and its two-argument form
 * renumbers occupancy from a base number; when the source is the 13-byte kind, it works out from
 * slope how many slots are taken.
 */
namespace WindowsFormsDSP
{
    /// <summary>
    /// HLC
    /// </summary>
    public class FilterHLC1 : FilterHLCBass
    {
        /// <summary>
        /// 高低通占用量: 0x00:占用, 0xFF:未占用
        /// </summary>
        public byte occupy1;
        /// <summary>
        /// 高低通被占用提示
        /// </summary>
        public byte[] occupy_old = new byte[4];
        /// <summary>
        /// occupy2 to occupy4 follow occupy1's rule in code: 0xFF means free, and any other value
        /// is a number that GetOccupyCount counts.
        /// </summary>
        public byte occupy2;
        public byte occupy3;
        public byte occupy4;

        /// <summary>
        /// Serialized size: 13 bytes of shared fields plus the four occupancy bytes at offsets 13
        /// to 16.
        /// </summary>
        public override int Length
        {
            get
            {
                return 17;
            }
        }
        /// <summary>
        /// l_nhp becomes hlc. Every occupancy byte, occupy_old included, starts at 0xFF, so a new
        /// record takes no slots. f0 1000 and slope 24 are the same values Set restores for a null
        /// source.
        /// </summary>
        public FilterHLC1(byte l_nhp)
        {
            start = 0x01;
            enable = 0x00;
            code = 0;
            hlc = l_nhp;
            f0 = 1000;
            slope = 24;
            occupy1 = 0xff;
            occupy2 = 0xff;
            occupy3 = 0xff;
            occupy4 = 0xff;
            for (int i = 0; i < 4; i++)
            {
                occupy_old[i] = 0xff;
            }
        }
        /// <summary>
        /// 占用数量
        /// </summary>
        /// <returns></returns>
        public override int GetOccupyCount()
        {
            // Counts the slots that are not 0xFF. For example, occupy1 3, occupy2 4 and the rest
            // 0xFF give 2.
            int cnt = 0;
            if (occupy1 != 0xff)
            {
                cnt++;
            }
            if (occupy2 != 0xff)
            {
                cnt++;
            }
            if (occupy3 != 0xff)
            {
                cnt++;
            }
            if (occupy4 != 0xff)
            {
                cnt++;
            }
            return cnt;
        }
        /// <summary>
        /// Returns the non-0xFF numbers in slot order, so the example above gives {3, 4}. When
        /// every slot is free the result is an empty array.
        /// </summary>
        public override int[] GetOccupyNo()
        {
            System.Collections.Generic.List<int> no = new System.Collections.Generic.List<int>();
            if (occupy1 != 0xff)
            {
                no.Add(occupy1);
            }
            if (occupy2 != 0xff)
            {
                no.Add(occupy2);
            }
            if (occupy3 != 0xff)
            {
                no.Add(occupy3);
            }
            if (occupy4 != 0xff)
            {
                no.Add(occupy4);
            }
            return no.ToArray();
        }

        /// <summary>
        /// Reads 17 bytes at index: start, then enable (0 or 1), code as two bytes at offset 2, hlc
        /// (0 or 1) at 4, f0 at 5, slope at 9, and occupancy at 13 to 16. A buffer shorter than
        /// index plus 17 fails before Addr or any field changes. Past that check, a failed check
        /// still leaves the other fields written.
        /// </summary>
        public override bool ArryToData(byte[] data, int index)
        {
            bool flr = true;
            error = null;
            if (index + Length > data.Length)
            {
                error += string.Format("Array.Length({0}) < index({1})+ size({2})", data.Length, index, Length);
                return false;
            }
            addr = index;
            if (data[index] != start)
            {
                flr = false;
            }
            if (data[index + 1] <= 1)
            {
                enable = data[index + 1];
            }
            else
            {
                flr = false;
            }
            // code is decoded outside a try block; the bounds check guarantees that bytes index+2
            // and index+3 exist.
            code = System.BitConverter.ToUInt16(data, index + 2);
            // Like enable, hlc must be 0 or 1. Any other byte keeps the old hlc and fails the
            // record.
            if (data[index + 4] <= 1)
            {
                hlc = data[index + 4];
            }
            else
            {
                flr = false;
            }
            try
            {
                f0 = System.BitConverter.ToSingle(data, index + 5);
            }
            catch
            {
                flr = false;
            }
            try
            {
                slope = System.BitConverter.ToSingle(data, index + 9);
            }
            catch
            {
                flr = false;
            }
            // Occupancy bytes are copied without any check, so every value except 0xFF counts as a
            // taken slot.
            occupy1 = data[index + 13];
            occupy2 = data[index + 14];
            occupy3 = data[index + 15];
            occupy4 = data[index + 16];

            if (flr == false)
            {
                error += string.Format("Array[{0}] = ", index);
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[index + i]);
                }
            }
            return flr;
        }

        /// <summary>
        /// Exact-size form: the array must be 17 bytes long. It uses the same field layout from
        /// offset 0 and leaves Addr unchanged.
        /// </summary>
        public override bool ArryToData(byte[] data)
        {
            bool flr = true;
            error = null;
            if (Length != data.Length)
            {
                error += string.Format("Array.Length({0})!={1}", data.Length, Length);
                return false;
            }
            if (data[0] != start)
            {
                flr = false;
            }
            if (data[1] <= 1)
            {
                enable = data[1];
            }
            else
            {
                flr = false;
            }
            code = System.BitConverter.ToUInt16(data, 2);
            if (data[4] <= 1)
            {
                hlc = data[4];
            }
            else
            {
                flr = false;
            }
            try
            {
                f0 = System.BitConverter.ToSingle(data, 5);
            }
            catch
            {
                flr = false;
            }
            try
            {
                slope = System.BitConverter.ToSingle(data, 9);
            }
            catch
            {
                flr = false;
            }
            occupy1 = data[13];
            occupy2 = data[14];
            occupy3 = data[15];
            occupy4 = data[16];
            if (flr == false)
            {
                error += "Array = ";
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[i]);
                }
            }
            return flr;
        }

        /// <summary>
        /// Writes the 17-byte layout in the order ArryToData reads it, with code as two bytes in
        /// BitConverter order.
        /// </summary>
        public override byte[] GetBytes()
        {
            byte[] bt = new byte[Length];
            bt[0] = start;
            bt[1] = enable;
            System.Array.Copy(System.BitConverter.GetBytes(code), 0, bt, 2, 2);
            bt[4] = hlc;
            System.Array.Copy(System.BitConverter.GetBytes(f0), 0, bt, 5, 4);
            System.Array.Copy(System.BitConverter.GetBytes(slope), 0, bt, 9, 4);
            bt[13] = occupy1;
            bt[14] = occupy2;
            bt[15] = occupy3;
            bt[16] = occupy4;
            return bt;
        }
        /// <summary>
        /// code is shown through the HLCCode enum, and the occupancy bytes are shown in hex.
        /// </summary>
        public override string ToString()
        {
            return string.Format("start:{0} enable:{1} code:{2} h_nlp:{3} f0:{4} slope:{5}", start, enable, (HLCCode)code, hlc, f0, slope)
                + string.Format(" occupy:0x{0:X2} 0x{1:X2} 0x{2:X2} 0x{3:X2}", occupy1, occupy2, occupy3, occupy4);
        }

        /// <summary>
        /// Copies the shared fields from fs and renumbers occupancy from the base number no. From
        /// an HLC1 source, each slot that fs marks taken becomes no, no+1, no+2 or no+3 by its
        /// position, and free slots stay 0xFF. The byte casts keep only the low 8 bits, so no = 253
        /// makes occupy3 0xFF, which then reads as free. A null fs restores the defaults and frees
        /// every slot but keeps hlc. The method always returns null.
        /// </summary>
        public override string Set(FilterHLCBass fs, int no)
        {
            FilterHLC1 dst = this;
            if (fs == null)
            {
                dst.enable = 0x0;
                dst.code = 0;
                dst.f0 = 1000;
                dst.slope = 24;
                dst.occupy1 = 255;
                dst.occupy2 = 255;
                dst.occupy3 = 255;
                dst.occupy4 = 255;
            }
            else
            {
                dst.enable = fs.enable;
                dst.code = fs.code;
                dst.hlc = fs.hlc;
                dst.f0 = fs.f0;
                dst.slope = fs.slope;
                FilterHLC1 f1 = fs as FilterHLC1;
                if (f1 != null)
                {
                    dst.occupy1 = (byte)(f1.occupy1 == 255 ? 255 : no);
                    dst.occupy2 = (byte)(f1.occupy2 == 255 ? 255 : no + 1);
                    dst.occupy3 = (byte)(f1.occupy3 == 255 ? 255 : no + 2);
                    dst.occupy4 = (byte)(f1.occupy4 == 255 ? 255 : no + 3);
                }
                else if (fs is FilterHLC2)
                {
                    // The slot count comes from the copied slope: (slope + 6) / 12 with slope
                    // truncated to an int, or 0 when the copied enable is 0. Slope 24 gives 30 /
                    // 12 = 2, so occupy1 and occupy2 take no and no+1. Slope 48 gives 4, and slope
                    // 5 gives 0, which frees every slot.
                    int count = dst.enable == 0 ? 0 : ((int)dst.slope + 6) / 12;
                    dst.occupy1 = (byte)(count <= 0 ? 255 : no);
                    dst.occupy2 = (byte)(count <= 1 ? 255 : no + 1);
                    dst.occupy3 = (byte)(count <= 2 ? 255 : no + 2);
                    dst.occupy4 = (byte)(count <= 3 ? 255 : no + 3);
                }
            }
            return null;
        }

        /// <summary>
        /// Plain copy. From an HLC1 source, the occupancy bytes and the contents of occupy_old are
        /// taken as they are. From the 13-byte kind, the shared fields are copied and then the
        /// record is disabled and every slot freed. A null fs restores the defaults but leaves hlc
        /// and occupy_old untouched. The method always returns null.
        /// </summary>
        public override string Set(FilterHLCBass fs)
        {
            FilterHLC1 dst = this;
            if (fs == null)
            {
                dst.enable = 0x0;
                dst.code = 0;
                dst.f0 = 1000;
                dst.slope = 24;
                dst.occupy1 = 255;
                dst.occupy2 = 255;
                dst.occupy3 = 255;
                dst.occupy4 = 255;
            }
            else
            {
                dst.enable = fs.enable;
                dst.code = fs.code;
                dst.hlc = fs.hlc;
                dst.f0 = fs.f0;
                dst.slope = fs.slope;
                FilterHLC1 f1 = fs as FilterHLC1;
                if (f1 != null)
                {
                    dst.occupy1 = f1.occupy1;
                    dst.occupy2 = f1.occupy2;
                    dst.occupy3 = f1.occupy3;
                    dst.occupy4 = f1.occupy4;
                    // Copying element by element keeps dst's own occupy_old array instead of
                    // sharing the one in fs, so later edits to one do not reach the other.
                    dst.occupy_old[0] = f1.occupy_old[0];
                    dst.occupy_old[1] = f1.occupy_old[1];
                    dst.occupy_old[2] = f1.occupy_old[2];
                    dst.occupy_old[3] = f1.occupy_old[3];
                }
                else if (fs is FilterHLC2)
                {
                    dst.enable = 0x00;
                    dst.occupy1 = 255;
                    dst.occupy2 = 255;
                    dst.occupy3 = 255;
                    dst.occupy4 = 255;
                }
            }
            return null;
        }
        /// <summary>
        /// The constructor's hlc of 0 is replaced when Set copies hlc from this instance.
        /// </summary>
        public override object Clone()
        {
            FilterHLC1 clone = new FilterHLC1(0);
            clone.Set(this);
            return clone;
        }
        /// <summary>
        /// Equality covers enable, code, f0, slope and the four occupancy bytes. hlc, start, Addr
        /// and occupy_old are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            FilterHLC1 st = obj as FilterHLC1;
            if (st == null)
            {
                return false;
            }
            if (this.enable != st.enable)
            {
                return false;
            }
            if (this.code != st.code)
            {
                return false;
            }
            if (this.f0 != st.f0)
            {
                return false;
            }
            if (this.slope != st.slope)
            {
                return false;
            }
            if (this.occupy1 != st.occupy1)
            {
                return false;
            }
            if (this.occupy2 != st.occupy2)
            {
                return false;
            }
            if (this.occupy3 != st.occupy3)
            {
                return false;
            }
            if (this.occupy4 != st.occupy4)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Folds the fields that Equals compares using the multiplier 31 in unchecked arithmetic,
        /// so overflow wraps instead of throwing. f0 and slope map zero directly to 0, so 0 and -0,
        /// which compare equal, hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int h = enable.GetHashCode();
                h = h * 31 + code.GetHashCode();
                h = h * 31 + (f0 == 0 ? 0 : f0.GetHashCode());
                h = h * 31 + (slope == 0 ? 0 : slope.GetHashCode());
                h = h * 31 + occupy1;
                h = h * 31 + occupy2;
                h = h * 31 + occupy3;
                h = h * 31 + occupy4;
                return h;
            }
        }
    }
    /// <summary>
    /// HLC
    /// </summary>
    public class FilterHLC2 : FilterHLCBass
    {
        /// <summary>
        /// 13 bytes: the shared layout of FilterHLC1 without the occupancy bytes.
        /// </summary>
        public override int Length
        {
            get
            {
                return 13;
            }
        }
        public HLPab[] ABdsp_ =
        {
        new HLPab(),
        new HLPab(),
        new HLPab(),
        new HLPab(),
        };
        public HLPab[] ABshow =
        {
        new HLPab(),
        new HLPab(),
        new HLPab(),
        new HLPab()
        };

        /// <summary>
        /// Same defaults as FilterHLC1, apart from the occupancy fields that this kind lacks.
        /// </summary>
        public FilterHLC2(byte l_nhp)
        {
            start = 0x01;
            enable = 0x00;
            code = 0;
            hlc = l_nhp;
            f0 = 1000;
            slope = 24;
        }
        /// <summary>
        /// 占用数量
        /// </summary>
        /// <returns></returns>
        public override int GetOccupyCount()
        {
            // This kind never reports a taken slot.
            return 0;
        }
        /// <summary>
        /// Returns null rather than an empty array, so callers must check for null before
        /// iterating.
        /// </summary>
        public override int[] GetOccupyNo()
        {
            return null;
        }
        /// <summary>
        /// Same parse as FilterHLC1 up to and including slope, needing index plus 13 bytes. A
        /// failed check still leaves the decoded fields written.
        /// </summary>
        public override bool ArryToData(byte[] data, int index)
        {
            bool flr = true;
            error = null;
            if (index + Length > data.Length)
            {
                error += string.Format("Array.Length({0}) < index({1})+ size({2})", data.Length, index, Length);
                return false;
            }
            addr = index;
            if (data[index] != start)
            {
                flr = false;
            }
            if (data[index + 1] <= 1)
            {
                enable = data[index + 1];
            }
            else
            {
                flr = false;
            }
            code = System.BitConverter.ToUInt16(data, index + 2);
            if (data[index + 4] <= 1)
            {
                hlc = data[index + 4];
            }
            else
            {
                flr = false;
            }
            try
            {
                f0 = System.BitConverter.ToSingle(data, index + 5);
            }
            catch
            {
                flr = false;
            }
            try
            {
                slope = System.BitConverter.ToSingle(data, index + 9);
            }
            catch
            {
                flr = false;
            }

            if (flr == false)
            {
                error += string.Format("Array[{0}] = ", index);
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[index + i]);
                }
            }
            return flr;
        }

        /// <summary>
        /// Exact-size form that requires a 13-byte array; Addr is unchanged.
        /// </summary>
        public override bool ArryToData(byte[] data)
        {
            bool flr = true;
            error = null;
            if (Length != data.Length)
            {
                error += string.Format("Array.Length({0})!={1}", data.Length, Length);
                return false;
            }
            if (data[0] != start)
            {
                flr = false;
            }
            if (data[1] <= 1)
            {
                enable = data[1];
            }
            else
            {
                flr = false;
            }
            code = System.BitConverter.ToUInt16(data, 2);
            if (data[4] <= 1)
            {
                hlc = data[4];
            }
            else
            {
                flr = false;
            }
            try
            {
                f0 = System.BitConverter.ToSingle(data, 5);
            }
            catch
            {
                flr = false;
            }
            try
            {
                slope = System.BitConverter.ToSingle(data, 9);
            }
            catch
            {
                flr = false;
            }
            if (flr == false)
            {
                error += "Array = ";
                for (int i = 0; i < Length; i++)
                {
                    error += string.Format("{0:X2} ", data[i]);
                }
            }
            return flr;
        }

        /// <summary>
        /// Writes bytes 0 to 12 in the order ArryToData reads them.
        /// </summary>
        public override byte[] GetBytes()
        {
            byte[] bt = new byte[Length];
            bt[0] = start;
            bt[1] = enable;
            System.Array.Copy(System.BitConverter.GetBytes(code), 0, bt, 2, 2);
            bt[4] = hlc;
            System.Array.Copy(System.BitConverter.GetBytes(f0), 0, bt, 5, 4);
            System.Array.Copy(System.BitConverter.GetBytes(slope), 0, bt, 9, 4);
            return bt;
        }

        public override string ToString()
        {
            return string.Format("start:{0} enable:{1} code:{2} h_nlp:{3} f0:{4} slope:{5}", start, enable, (HLCCode)code, hlc, f0, slope);
        }

        /// <summary>
        /// Copies enable, code, hlc, f0 and slope from any FilterHLCBass source. A null fs disables
        /// the record and sets code 0, f0 1000 and slope 24, keeping hlc. The method always returns
        /// null.
        /// </summary>
        public override string Set(FilterHLCBass fs, int no)
        {
            FilterHLC2 dst = this;
            if (fs == null)
            {
                dst.enable = 0x0;
                dst.code = 0;
                dst.f0 = 1000;
                dst.slope = 24;
            }
            else
            {
                dst.enable = fs.enable;
                dst.code = fs.code;
                dst.hlc = fs.hlc;
                dst.f0 = fs.f0;
                dst.slope = fs.slope;
            }
            return null;
        }

        /// <summary>
        /// Performs the same copy as the overload above, so for this kind the two forms give
        /// identical results.
        /// </summary>
        public override string Set(FilterHLCBass fs)
        {
            FilterHLC2 dst = this;
            if (fs == null)
            {
                dst.enable = 0x0;
                dst.code = 0;
                dst.f0 = 1000;
                dst.slope = 24;
            }
            else
            {
                dst.enable = fs.enable;
                dst.code = fs.code;
                dst.hlc = fs.hlc;
                dst.f0 = fs.f0;
                dst.slope = fs.slope;
            }
            return null;
        }
        /// <summary>
        /// The hlc passed to the constructor is replaced by this instance's hlc through Set.
        /// </summary>
        public override object Clone()
        {
            FilterHLC2 clone = new FilterHLC2(0);
            clone.Set(this);
            return clone;
        }
        /// <summary>
        /// Compares enable, code, f0 and slope; hlc, start and Addr are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            FilterHLC2 st = obj as FilterHLC2;
            if (st == null)
            {
                return false;
            }
            if (this.enable != st.enable)
            {
                return false;
            }
            if (this.code != st.code)
            {
                return false;
            }
            if (this.f0 != st.f0)
            {
                return false;
            }
            if (this.slope != st.slope)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Same folding as FilterHLC1 without the occupancy bytes. Zero maps to 0, so 0 and -0 hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int h = enable.GetHashCode();
                h = h * 31 + code.GetHashCode();
                h = h * 31 + (f0 == 0 ? 0 : f0.GetHashCode());
                h = h * 31 + (slope == 0 ? 0 : slope.GetHashCode());
                return h;
            }
        }
    }
}
