/*
 * Stores the lock flags for one device in the single word lockValue, with a fixed bit layout:
 * Route is bit 0, Signal is bit 1 and Key is bit 7. Per-channel groups start at 0x100 (input EQ),
 * 0x1000 (output EQ), 0x10000 (RMS limiter), 0x100000 (peak limiter) and 0x1000000 (damp). Each
 * setter sets or clears one bit and leaves the others unchanged. Every getter except Key reports
 * false while shortUnLock is true, so that flag unlocks everything but the key without clearing
 * the stored bits.
 */
using System.Windows.Forms;

namespace WindowsFormsDSP
{
    /// <summary>
    /// DSPP的锁定数据
    /// </summary>
    public class DsppLocked : Locked
    {
        public DsppLocked()
        {

        }
        public DsppLocked(Locked source)
        {
            this.pwcrc = source.pwcrc;
            this.lockValue = source.lockValue;
            this.shortUnLock = source.shortUnLock;
        }

        public override bool Key
        {
            get
            {
                return (lockValue & 0x80) != 0;
            }
            set
            {
                lockValue = value ? lockValue | 0x80 : lockValue & ~0x80u;
            }
        }
        public override bool Route
        {
            get
            {
                return (!shortUnLock && ((lockValue & 1) != 0));
            }
            set
            {
                lockValue = value ? lockValue | 1 : lockValue & ~1u;
            }
        }
        public override bool Signal
        {
            get
            { 
                return (!shortUnLock && ((lockValue & 2) != 0));
            }
            set
            {
                lockValue = value ? lockValue | 2 : lockValue & ~2u;
            }
        }
        /// <summary>
        /// Channel no selects bit 0x100&lt;&lt;no. Example: no 2 gives 0x400. no must stay in 0..3,
        /// because 4 would reach the output EQ group at 0x1000. The same four-bit limit holds for
        /// every group except damp, which has room for up to eight channels.
        /// </summary>
        public override void SetInEQ(int no, bool value)
        {
            uint bit = 0x100u << no;
            lockValue = value ? lockValue | bit : lockValue & ~bit;
        }
        public override bool GetIntEQ(int no)
        {
            uint bit = 0x100u << no;
            return (!shortUnLock && ((lockValue & bit) != 0));
        }
        public override void SetOutEQ(int no, bool value)
        {
            uint bit = 0x1000u << no;
            lockValue = value ? lockValue | bit : lockValue & ~bit;
        }
        public override bool GetOutEQ(int no)
        {
            uint bit = 0x1000u << no;
            return (!shortUnLock && ((lockValue & bit) != 0));
        }
        public override void SetRms(int no, bool value)
        {
            uint bit = 0x10000u << no;
            lockValue = value ? lockValue | bit : lockValue & ~bit;
        }
        public override bool GetRmsl(int no)
        {
            uint bit = 0x10000u << no;
            return (!shortUnLock && ((lockValue & bit) != 0));
        }
        public override void SetPeak(int no, bool value)
        {
            uint bit = 0x100000u << no;
            lockValue = value ? lockValue | bit : lockValue & ~bit;
        }
        public override bool GetPeak(int no)
        {
            uint bit = 0x100000u << no;
            return (!shortUnLock && ((lockValue & bit) != 0));
        }
        public override void SetDamp(int no, bool value)
        {
            uint bit = 0x1000000u << no;
            lockValue = value ? lockValue | bit : lockValue & ~bit;
        }
        public override bool GetDamp(int no)
        {
            uint bit = 0x1000000u << no;
            return (!shortUnLock && ((lockValue & bit) != 0));
        }
        /// <summary>
        /// Returns a DsppLocked built from this object.
        /// </summary>
        public override Locked Clone()
        {
            return new DsppLocked(this);
        }
    }
}
