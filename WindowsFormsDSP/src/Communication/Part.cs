using System;
using System.Collections.Generic;

namespace WindowsFormsDSP.Communication
{
    /// <summary>
    /// 指令: one operation of a frame. R reads nums bytes at opAddr, W writes them, C asks for the
    /// CRC16_1021 of the range; data holds what travels with it (W in a request; R and C in a
    /// reply).
    /// </summary>
    public class Order
    {
        public byte opCode;
        public uint opAddr;
        public ushort nums;
        public byte[] data;

        public Order Clone()
        {
            Order order = (Order)MemberwiseClone();
            order.data = (byte[])data?.Clone();
            return order;
        }
    }

    /// <summary>
    /// 接收缓存: the bytes of one frame and the "host:port" they came from (null on a serial line).
    /// </summary>
    public class IOBuffer
    {
        public List<byte> buffer = new List<byte>();
        public string io;
    }

    /// <summary>
    /// 数据帧: head | ID tens, ID ones as ASCII ('F','F' = ID 0) | Fixed | UID(4) |
    /// { op(1) addr(4) nums(2) data }* | Eor | ETX, little-endian. A request starts with
    /// TemaState.Star, a reply with TemaState.Repl. Controller (CCnD) frames carry no ID bytes.
    /// </summary>
    public class Part
    {
        public byte ID;
        public byte Fixed;
        public uint UID;
        public bool Resp;
        public List<Order> Orders = new List<Order>();
        public PackError error = PackError.None;
        public string message;
        /// <summary>
        /// 原始帧, sent as it stands.
        /// </summary>
        public byte[] Bytes;

        static bool IsIdChar(byte b)
        {
            return b == 'F' || (b >= '0' && b <= '9');
        }

        static Part Fail(Part part, PackError error, string text)
        {
            part.error = error;
            part.message += text + "\n";
            return part;
        }

        public static Part Decode(byte[] data)
        {
            Part part = new Part();
            part.Bytes = data;
            int len = data == null ? 0 : data.Length;
            if (len < 8)
            {
                return Fail(part, PackError.ErrorLength, $"数据帧长度错误:{len}");
            }
            if (data[0] == (byte)TemaState.Repl)
            {
                part.Resp = true;
            }
            else if (data[0] != (byte)TemaState.Star)
            {
                return Fail(part, PackError.ErrorLength, $"数据帧头错误:{data[0]:X2}");
            }
            if (data[len - 1] != (byte)OpCode.END)
            {
                return Fail(part, PackError.ErrorLength, $"数据帧尾错误:{data[len - 1]:X2}");
            }
            if (data[len - 2] != Cacl.Eor(new List<byte>(data), len - 2))
            {
                return Fail(part, PackError.ErrorEor, $"数据帧校验错误:{data[len - 2]:X2}");
            }
            int pos = 1;
            if (IsIdChar(data[1]) && IsIdChar(data[2]) && len >= 10)
            {
                part.ID = (byte)(data[1] == 'F' ? 0 : (data[1] - '0') * 10 + (data[2] - '0'));
                pos = 3;
            }
            part.Fixed = data[pos++];
            part.UID = BitConverter.ToUInt32(data, pos);
            pos += 4;
            while (pos < len - 2)
            {
                if (pos + 7 > len - 2)
                {
                    return Fail(part, PackError.ErrorDataLength, $"指令长度错误:UID {part.UID:X8}");
                }
                Order order = new Order();
                order.opCode = data[pos];
                order.opAddr = BitConverter.ToUInt32(data, pos + 1);
                order.nums = BitConverter.ToUInt16(data, pos + 5);
                pos += 7;
                int count;
                switch ((OpCode)order.opCode)
                {
                    case OpCode.Read: count = part.Resp ? order.nums : 0; break;
                    case OpCode.Writ: count = part.Resp ? 0 : order.nums; break;
                    case OpCode.RCRC: count = part.Resp ? 2 : 0; break;
                    default:
                        return Fail(part, PackError.ErrorCode, $"操作码错误:{order.opCode:X2} UID {part.UID:X8}");
                }
                if (pos + count > len - 2)
                {
                    return Fail(part, PackError.ErrorDataLength, $"数据长度错误:0x{order.opAddr:X8} UID {part.UID:X8}");
                }
                order.data = new byte[count];
                Buffer.BlockCopy(data, pos, order.data, 0, count);
                pos += count;
                part.Orders.Add(order);
            }
            return part;
        }

        public Part Clone()
        {
            Part part = (Part)MemberwiseClone();
            part.Orders = Orders.ConvertAll(o => o.Clone());
            part.Bytes = (byte[])Bytes?.Clone();
            return part;
        }
    }
}
