using System.Collections.Generic;

namespace WindowsFormsDSP.Communication
{
    /// <summary>
    /// 产品库: every device found or made in this run, shared by the packet code and the screens.
    /// </summary>
    public class ProductManage
    {
        private readonly List<ProductBase> list = new List<ProductBase>();

        /// <summary>
        /// Adds a device and returns true, or returns false when the same device (same kind,
        /// identity and serial; with no serial, the same address) is already there.
        /// </summary>
        public bool Add(ProductBase prod)
        {
            lock (list)
            {
                if (list.Exists(p => p == prod
                    || (p.GetType() == prod.GetType() && p.Ident2 == prod.Ident2 && p.sn == prod.sn
                        && (prod.sn != 0 || p.ip == prod.ip))))
                {
                    return false;
                }
                list.Add(prod);
                return true;
            }
        }

        public void Remove(ProductBase prod)
        {
            lock (list)
            {
                list.Remove(prod);
            }
        }

        public ProductBase FindIP(string ip)
        {
            lock (list)
            {
                return list.Find(p => p.ip == ip);
            }
        }

        public ProductBase Find(int sid)
        {
            lock (list)
            {
                return list.Find(p => p.SID == sid);
            }
        }

        /// <summary>
        /// The online devices (found by a scan, not offline and not gone) whose Ident2 holds key,
        /// e.g. "|DSPPRO|LA4X".
        /// </summary>
        public List<ProductBase> GetSerial(string key)
        {
            lock (list)
            {
                return list.FindAll(p => p.EntityState == EntityState.Remote && !p.Leave && p.Ident2 != null && p.Ident2.Contains(key));
            }
        }
    }
}
