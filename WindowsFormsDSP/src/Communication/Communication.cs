/*
 * Models one request/response exchange with a field device and drives a serial port that carries
 * such exchanges. A Pack decodes its outgoing bytes into a send Part. When a reply arrives, it is
 * decoded into a response Part, and ResponseResData checks it against the request. The reply then
 * either builds a new product from identity reads or is applied order by order to the known
 * product, and setting Status to EndResponse notifies that product. Incoming ask packets go
 * through ResponseAskdata instead. HelperSerial opens the port, creates its pack list only after a
 * successful open, and hands each non-empty received chunk to that list.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net.Sockets;
using WindowsFormsDSP.UserMessage;
namespace WindowsFormsDSP.Communication {
    /// <summary>用于现场通讯的数据包
    /// </summary>
    public class Pack {
        /// <summary>
        /// Backing field for Status; only the property setter runs the EndResponse notification, so
        /// code that must notify the product has to assign Status, not this field.
        /// </summary>
        private PackStatus status;

        /// <summary>
        ///通讯发起方的产品对象,可能为空，如果为空，上位机需要主动读取协议展开部分的数据
        /// <br>如果返回空接收到数据，系统会自动产生一个产品对象</br>
        /// </summary>
        public ProductBase product;

        /// <summary>
        ///数传的协议，上下位机可能有两种约串口约定
        /// </summary>
        public BuadRateDefine protocol;

        /// <summary>
        ///指令索引名，可以多次发送，一个返回包对应多个指令包,列表会按索引名累加
        /// </summary>
        public string name;

        /// <summary>
        ///返回的记录信息
        /// </summary>
        public string message;
        public string address;
        public string remoteIp;
        public int sentTick = 0;
        public Part sendPart = null;
        public int sendLength = 0;
        public int resTick = 0;
        public Part respPart = null;
        public bool resStart = false;
        /// <summary>
        /// Serializes reads and writes made through the Error property.
        /// </summary>
        private readonly object lockRes = new object();
        private PackError error = PackError.None;

        /// <summary>数据包状态，发送成功等
        /// </summary>
        public PackStatus Status { get => status; set {
                // The value is stored before notifying, so a handler that reads Status inside
                // MessageProcess already sees EndResponse. Other values are stored silently, and a
                // null product skips the notification.
                status = value;
                if (value == PackStatus.EndResponse) {
                    P2P send = new P2P(MsgSource.Null);
                    OneValueMessage<Pack> msg = new OneValueMessage<Pack>(this);
                    product?.MessageProcess(send, MSG_TYPE.M_PACK, msg);
                }
            } }
        public int sendCount = 5;
        public int resWaitTime = 300;
        /// <summary>
        /// Each constructor that takes pauseT adds it to this base: pauseT 200 gives 800 + 200 =
        /// 1000. The parameterless constructor keeps 800.
        /// </summary>
        public int resPauseTime = 800;

        /// <summary>
        /// 数据包错误
        /// </summary>
        public PackError Error { get { lock (lockRes) { return error; } } set { lock (lockRes) { error = value; } } }

        /// <summary>创建指令包
        /// </summary>
        public Pack() { }

        /// <summary> 生成指令包,可以写入指令，设备创建后调用
        /// </summary>
        /// <param name="prod">目标设备地址</param>
        /// <param name="na">包代号，用于管理</param>
        /// <param name="sentT">发送预定时间</param>
        /// <param name="pauseT">设备响应时间</param>
        /// <param name="da">数据包</param>
        public Pack(ref ProductDspd prod, string na, int sentT, int pauseT, List<byte> da) {
            product = prod;
            remoteIp = prod.ip;
            // Dspd devices get 19200 here; the Dspp, Dspt and CCnD constructors use 115200, and
            // the Dspx one uses 1500000.
            protocol = BuadRateDefine.Rate19200;
            resPauseTime += pauseT;
            name = na;
            sentTick = sentT;
            sendPart = Part.Decode(da.ToArray());
        }
        /// <summary> 生成指令包,可以写入指令，设备创建后调用
        /// </summary>
        /// <param name="prod">目标设备地址</param>
        /// <param name="na">包代号，用于管理</param>
        /// <param name="sentT">发送预定时间</param>
        /// <param name="pauseT">设备响应时间</param>
        /// <param name="da">数据包</param>
        public Pack(ref ProductDspp prod, string na, int sentT, int pauseT, List<byte> da) {
            product = prod;
            remoteIp = prod.ip;
            protocol = BuadRateDefine.Rate115200;
            resPauseTime  += pauseT;
            name = na;
            sentTick = sentT;
            sendPart = Part.Decode(da.ToArray());
        }
        /// <summary> 生成指令包,可以写入指令，设备创建后调用
        /// </summary>
        /// <param name="prod">目标设备地址</param>
        /// <param name="na">包代号，用于管理</param>
        /// <param name="sentT">发送预定时间</param>
        /// <param name="pauseT">设备响应时间</param>
        /// <param name="da">数据包</param>
        public Pack(ref ProductDspx prod, string na, int sentT, int pauseT, List<byte> da) {
            product = prod;
            remoteIp = prod.ip;
            protocol = BuadRateDefine.Rate1500000;
            resPauseTime  += pauseT;
            name = na;
            sentTick = sentT;
            sendPart = Part.Decode(da.ToArray());
        }
        /// <summary> 生成指令包,可以写入指令，设备创建后调用
        /// </summary>
        /// <param name="prod">目标设备地址</param>
        /// <param name="na">包代号，用于管理</param>
        /// <param name="sentT">发送预定时间</param>
        /// <param name="pauseT">设备响应时间</param>
        /// <param name="da">数据包</param>
        public Pack(ref ProductDspt prod, string na, int sentT, int pauseT, List<byte> da) {
            product = prod;
            remoteIp = prod.ip;
            protocol = BuadRateDefine.Rate115200;
            resPauseTime  += pauseT;
            name = na;
            sentTick = sentT;
            sendPart = Part.Decode(da.ToArray());
        }

        /// <summary>
        /// Same steps as the other device constructors, for a ProductCCnD at the 115200 rate.
        /// </summary>
        public Pack(ref ProductCCnD prod, string na, int sentT, int pauseT, List<byte> da) {
            product = prod;
            remoteIp = prod.ip;
            protocol = BuadRateDefine.Rate115200;
            resPauseTime += pauseT;
            name = na;
            sentTick = sentT;
            sendPart = Part.Decode(da.ToArray());
        }
        /// <summary> 生成指令包,可以写入指令，不确定设备时使用
        /// </summary>
        /// <param name="prot">通讯协议</param>
        /// <param name="na">包代号，用于管理</param>
        /// <param name="sentT">发送预定时间</param>
        /// <param name="pauseT">设备响应时间</param>
        /// <param name="da">数据包</param>
        public Pack(BuadRateDefine prot, string na, int sentT, int pauseT, List<byte> da) {
            // No product is attached and remoteIp stays unset, so a reply handled by
            // ResponseResData takes the discovery path that may create a product from identity
            // reads.
            product = null;
            protocol = prot;
            name = na;
            sentTick = sentT;
            resPauseTime += pauseT;
            sendPart = Part.Decode(da.ToArray());
        }
        /// <summary> 用于重新设置修改数据包
        /// </summary>
        /// <param name="da">数据内容</param>
        public void Setdata(byte[] da) { sendPart = Part.Decode(da);}
        /// <summary> 用于重新设置修改数据包
        /// </summary>
        /// <param name="part">包数据</param>
        public void Setdata(Part part) { sendPart = part; }
        /// <summary> 用于接收外部设备本地存储信息写入本地设备
        /// <br>发送包可能用于给外部设备写入信息，所有接收包来自于外部设备的应答</br>
        /// </summary>
        /// <param name="da">数据内容</param>
        /// <param name="remoteIpep"></param>
        public void SetResdata(byte[] da,string remoteIpep) {
            // A null address keeps the remoteIp already held, for example the one copied from the
            // product in a device constructor.
            if (remoteIpep!=null) {
                remoteIp = remoteIpep;
            }
            respPart = Part.Decode(da);
            ResponseResData();
        }
        /// <summary>
        /// Both setters install the Part and process it at once: the ask path fills sendPart, the
        /// reply path fills respPart.
        /// </summary>
        public void SetAskData(Part part) { sendPart = part;ResponseAskdata(); }
        public void SetResData(Part part) { respPart = part; ResponseResData(); }
        /// <summary>询问指令
        /// </summary>
        public void ResponseAskdata() {
            // Only ask packets whose Fixed byte is 77 are handled; 77 is also the value
            // ResponseResData maps to ProductCCnD.
            byte fixd = sendPart.Fixed;
            switch (fixd)
            {
                case 77: break;
                default:return;
            }
            // The product is looked up at the same host with the port one lower, so a sender at
            // host:5001 is matched against a product stored as host:5000.
            string[] st= remoteIp.Split(':');
            ushort.TryParse(st[1], out ushort val);
            product = PublicVar.products.FindIP( string.Format("{0}:{1}", st[0], val-1));
            if (product == null) {
                return;
            }
            // The pattern also binds prod, which AskOrder takes by ref; a product of any other
            // type ends handling here.
            if (product is not ProductCCnD prod) {
                return;
            }
            // Orders are handed to AskOrder in sequence, each able to append to message; an order
            // at address 0x5000810 also renames the pack.
            int count = sendPart.Orders.Count;
            string message = null;
            for (int a = 0; a < count; a++) {
                PackCCnD.AskOrder(ref prod, sendPart.Orders[a],ref message);
                if (sendPart.Orders[a].opAddr == 0x5000810) { name = "Write.AAddit"; }
            }
            // Same M_PACK notification the Status setter sends, issued directly because ask
            // handling never changes Status.
            P2P send = new P2P(MsgSource.Null);
            OneValueMessage<Pack> msg = new OneValueMessage<Pack>(this);
            product?.MessageProcess(send, MSG_TYPE.M_PACK, msg);
        }
        /// <summary>响应数据包内容
        /// </summary>
        public void ResponseResData() {
            // The decoder's error and text are copied first, so even a rejected reply leaves its
            // decode text in message.
            error = respPart.error;
            message = respPart.message;
            // A decode error, or a Part not marked as a response, ends handling with Status Busy
            // and respPart cleared; no EndResponse notification is sent.
            if (error != PackError.None) { Status = PackStatus.Busy; respPart = null; return; }
            if (!respPart.Resp) { Status = PackStatus.Busy;respPart = null; return; }
            if (sendPart is not null) {
                // A send ID of 0 turns the ID check off, so a request built with ID 0 accepts a
                // reply carrying any ID.
                if (sendPart.ID != 0 && sendPart.ID!=respPart.ID) {
                    error = PackError.ErrorFixed;
                    message+=$"数据包错误:ID A={sendPart.ID:D2} R={respPart.ID:D2} {name}\n ";
                    Status = PackStatus.Busy;
                    respPart = null; return;
                }
                if (sendPart.UID != respPart.UID) {
                    error = PackError.ErrorFixed;
                    message += $"数据包错误:UID A={sendPart.UID:X8} R={respPart.UID:X8} {name}\n ";
                    Status = PackStatus.Busy;
                    respPart = null; return;
                }
                // Orders are compared by position below, so the counts must agree first or
                // indexing could run past the reply's list.
                if (sendPart.Orders.Count != respPart.Orders.Count) {
                    error = PackError.ErrorOrder;
                    message += $"数据包错误:UID {sendPart.UID:X8} Order 长度不一致\n ";
                    Status = PackStatus.Busy;
                    respPart = null; return;
                }
                // Per-order mismatches do not return: error keeps the kind from the latest
                // mismatching field, and the reply is still applied and still reaches EndResponse.
                for (int a = 0; a < sendPart.Orders.Count; a++) {
                    if (sendPart.Orders[a].opAddr != respPart.Orders[a].opAddr) { error = PackError.ErrorAddr; }
                    if (sendPart.Orders[a].opCode != respPart.Orders[a].opCode) { error = PackError.ErrorCode; }
                    if (sendPart.Orders[a].nums != respPart.Orders[a].nums) { error = PackError.ErrorNum; }
                    if (error != PackError.None) { message += $"数据包错误:UID {sendPart.UID:X8} {sendPart.Orders[a].opAddr :X8} Order错误\n "; }
                }
            }
            // Discovery path: identity reads (opCode 82) are gathered and flg records which blocks
            // arrived with the expected length: 1 ident (50 bytes), 2 serial (16), 4 second ident
            // (50), 8 build (128).
            if (product == null) {
                string Ident1 = "";
                string Ident2 = "";
                string Build = "";
                uint PCBsn = 0;
                uint flg = 0;
                byte[] PCBLot=new byte[16];
                for (int a = 0; a < respPart.Orders.Count; a++) {
                    if (respPart.Orders[a].opCode == 82) {
                        uint addr = respPart.Orders[a].opAddr;
                        // Only the low 20 bits select the block, so 0x5000100 masks to 0x100 and
                        // hits the serial case; the other PackDspBase identity addresses map the
                        // same way.
                        switch (addr & 0xFFFFF) {
                            case 0: {
                                    // A wrong length skips the block without setting its bit, so
                                    // no product can be created from this reply.
                                    if (respPart.Orders[a].data.Length != 50) { continue; }
                                    // NUL padding of the fixed-size field is stripped; Ident2 and
                                    // Build get the same treatment.
                                    Ident1 = System.Text.Encoding.UTF8.GetString(respPart.Orders[a].data).Replace("\0", "");
                                    flg |= 1;
                                }break;
                            case 0x100: {
                                    if (respPart.Orders[a].data.Length != 16) { continue; }
                                    Buffer.BlockCopy(respPart.Orders[a].data, 0, PCBLot, 0, respPart.Orders[a].data.Length);
                                    // The serial number is the 4 bytes at offsets 5 to 8 of the
                                    // 16-byte block, read in machine byte order; the whole block
                                    // is also kept as PCBLot.
                                    PCBsn = BitConverter.ToUInt32(respPart.Orders[a].data, 5);
                                    flg |= 2;
                                }break;
                            case 0x200: {
                                    if (respPart.Orders[a].data.Length != 50) { continue; }
                                    Ident2 = System.Text.Encoding.UTF8.GetString(respPart.Orders[a].data).Replace("\0", "");
                                    flg |= 4;
                                }break;
                            case 0x300: {
                                    if (respPart.Orders[a].data.Length != 128) { continue; }
                                    Build = System.Text.Encoding.ASCII.GetString(respPart.Orders[a].data).Replace("\0", "");
                                    flg |= 8;
                                } break;
                        }
                    }
                }
                // A product is created only when flg is 15 (1|2|4|8, all four blocks present), and
                // its type follows the Fixed byte, 74 to 77.
                if (flg == 15 && respPart.Fixed == 74) { product = new ProductDspd { }; }
                if (flg == 15 && respPart.Fixed == 75) { product = new ProductDspp { }; }
                else if (flg == 15 && respPart.Fixed == 76) { product = new ProductDspt { }; }
                else if (flg == 15 && respPart.Fixed == 77) { product = new ProductCCnD { }; }
                if (product != null) {
                    long temp = 0;
                    // The MAC lookup uses the host text before the first ':'; with an empty
                    // remoteIp temp stays 0 and the product's mac is 0.
                    if (!string.IsNullOrEmpty(remoteIp)) {
                        HelperUdp.GetMACCFromIP(remoteIp.Substring(0, remoteIp.IndexOf(':')), ref temp);
                    }
                    product.EntityState = EntityState.Remote;
                    product.id = respPart.ID;
                    product.io = address;
                    product.ip = remoteIp;
                    product.Ident1 = Ident1;
                    product.Ident2 = Ident2;
                    product.Build.build = Build;
                    product.snArray = PCBLot;
                    product.sn = PCBsn;
                    product.mac = (ulong)temp;
                    Console.WriteLine($"Device: {product.ip} {product.Ident2} {PCBsn} {product.Mac}");
                    // PROD_NEW is broadcast only when the product list's Add reports true.
                    if (PublicVar.products.Add(product)) {
                        PublicVar.devices.MessageProcess(new P2P(MsgSource.Null), MSG_TYPE.PROD_NEW, new OneValueMessage<ProductBase>(product));
                    }
                }
            } else {
                // Known product: each reply order is applied through the Pack class matching the
                // product's type. The Dspp, Dspt and CCnD branches also refresh ip from remoteIp,
                // the Dspd branch does not.
                if (product is ProductDspd dspd) {
                    dspd.id = respPart.ID;
                    int count = respPart.Orders.Count;
                    for (int a = 0; a < count; a++) {
                        PackDspd.ResOrder(ref dspd, respPart.Orders[a],ref message);
                    }
                }
                else if (product is ProductDspp dspp) {
                    dspp.id = respPart.ID;
                    dspp.ip=remoteIp;
                    int count = respPart.Orders.Count;
                    for (int a = 0; a < count; a++) {
                        PackDspp.ResOrder(ref dspp, respPart.Orders[a], ref message);
                    }

                }
                else if (product is ProductDspt dspt) {
                    dspt.id = respPart.ID;
                    dspt.ip = remoteIp;
                    int count = respPart.Orders.Count;
                    for (int a = 0; a < count; a++) {
                        PackDspt.ResOrder(ref dspt, respPart.Orders[a],ref message);
                    }
                }
                else if (product is ProductCCnD CCnD) {
                    CCnD.id = respPart.ID;
                    CCnD.ip = remoteIp;
                    int count = respPart.Orders.Count;
                    for (int a = 0; a < count; a++) {
                        PackCCnD.ResOrder(ref CCnD, respPart.Orders[a], ref message);
                    }
                }
            }
            if (!string.IsNullOrEmpty(message)) {
                Console.WriteLine(message);
            }
            // Reached on both paths, including after order mismatches; the setter then notifies
            // the product, including one just created above.
            Status = PackStatus.EndResponse;
        }
        /// <summary>
        /// MemberwiseClone copies fields shallowly, so product, respPart and the lock object stay
        /// shared with the original; only sendPart is cloned, so changes inside the clone's send
        /// Part leave the original's untouched.
        /// </summary>
        public Pack Clone() {
            Pack res = MemberwiseClone() as Pack;
            res.sendPart = sendPart.Clone();
            return res;
        }
    }
    /// <summary>
    /// Holds frame bytes, a static UID counter shared by every instance and subclass, and identity
    /// block addresses.
    /// </summary>
    public class PackDspBase
    {
        /// <summary>
        /// 帧头, 帧尾 (OpCode.HEAD, OpCode.END), and how long after now a scan pack is due.
        /// </summary>
        public const byte STX = 0x02;
        public const byte ETX = 0x03;
        public const int SCAN_DELAY_TIME = 20;
        protected static uint uid;
        /// <summary>
        /// Each read returns the counter and then increments it; if the low 16 bits equal 12356
        /// that value is skipped first. With uid at 0x00013044 (low half 12356) the read returns
        /// 0x00013045 and leaves 0x00013046.
        /// </summary>
        public static uint UID { get { if ((uid & 0xffff) == 12356) { uid++; } return uid++; } }
        public PackDspBase() {
        }
        /// <summary>
        /// Static and assignable. Ident1, Serial, Ident2 and Build mask to 0, 0x100, 0x200 and
        /// 0x300, the four blocks ResponseResData decodes.
        /// </summary>
        public static uint AddrIdent1 = 0x5000000;
        public static uint AddrSerial = 0x5000100;
        public static uint AddrIdent2 = 0x5000200;
        public static uint AddrBuild_ = 0x5000300;
        public static uint AddrCalc__ = 0x5000400;
        public static uint AddrStatus = 0x5000500;
        public static uint AddrMute__ = 0x5000700;
    }
    /// <summary>串口通讯
    /// </summary>
    public class HelperSerial : HelperBase {
        /// <summary>
        /// Null whenever the port is not open; Send relies on its catch block when this is null.
        /// </summary>
        private SerialPort sp = null;
        /// <summary>
        /// Created only after a successful open and disposed in Stop; AddPack, RemovePack and
        /// FindAll use it directly, so they require a prior successful Start.
        /// </summary>
        private PackList packList = null;
        /// <summary>
        /// Stored rate; it reaches a live port only while open, otherwise it is used at the next
        /// Start.
        /// </summary>
        private int _baudRate;
        /// <summary> 初始化打开
        /// </summary>
        /// <param name="type">设备类型</param>
        /// <param name="desc">设备描述</param>
        /// <param name="addr">物理地址</param>
        public HelperSerial(HardwareEnum type, string desc, string addr) {
            // Only records settings; nothing is opened until Start.
            Type = type;
            Description = desc;
            Address = addr;
        }
        /// <summary>按照初始设置打开设备
        /// </summary>
        /// <returns>状态</returns>
        public override bool Start() {
            bool res = false;
            // lock_sp comes from HelperBase and is shared with Stop, so an open and a close cannot
            // interleave.
            lock (lock_sp) {
                try {
                    // An open port returns true at once, without rebuilding the port or the pack
                    // list.
                    if (IsOpened()) return true;
                    // An unset rate defaults to 19200, the rate Pack assigns to Dspd devices.
                    if (BaudRate == 0) {
                        BaudRate = 19200;
                    }
                    sp = new SerialPort(Address, BaudRate, Parity.None, 8, StopBits.One);                    
                    sp.ReadBufferSize = 4096;
                    sp.WriteBufferSize = 4096;
                    sp.Handshake = Handshake.None;
                    sp.DataReceived += DataReceived;
                    // A threshold of 1 raises DataReceived as soon as any byte is waiting, so one
                    // frame can be delivered across several DataReceived calls.
                    sp.ReceivedBytesThreshold = 1;
                    sp.Open();
                    // Runs only after Open succeeds; if Open throws, sp is reset to null and the
                    // method returns false with no pack list.
                    packList = new PackListRS485(this, MessageProcess);
                    res = true;
                } catch (Exception ex) {
                    Console.WriteLine("SerialHelper.Start " + ex.Message);
                    sp = null;
                }
            }
            return res;
        }
        /// <summary>退出设备
        /// </summary>
        public override void Stop() {
            lock (lock_sp) {
                packList?.Dispose();
                if (sp!=null) {
                    // The handler is detached before Close and Dispose, so no DataReceived
                    // callback runs against a disposed port.
                    sp.DataReceived -= DataReceived;
                    if (sp.IsOpen) sp.Close();
                    sp.Dispose(); sp = null;
                }
            }
        }
        /// <summary>发送数据指令
        /// </summary>
        /// <param name="data">发送的数据</param>
        /// <param name="dest">无意义</param>
        /// <returns>发送的数据字节数</returns>
        public override int Send(byte[] data, string dest) {
            // dest is ignored; any failure, including a port that was never opened, yields -1
            // instead of throwing.
            try {
                sp.Write(data, 0, data.Length);
                return data.Length;
            } catch {
                return -1;
            }
        }
        /// <summary>打开状态
        /// </summary>
        /// <returns>true 打开状态</returns>
        public override bool IsOpened() { return sp!=null && sp.IsOpen; }
        public override int BaudRate {
            get {
                return _baudRate;
            }
            set {
                _baudRate = value;
                if (sp != null && sp.IsOpen) {
                    sp.BaudRate = _baudRate;
                }
            } }
        /// <summary>接收数据包长度
        /// </summary>
        /// <returns>数据长度</returns>
        public int RecvBytes() {
            if (sp != null && sp.IsOpen) {
                return sp.BytesToRead;
            }
            return 0;
        }
        /// <summary>清空缓存
        /// </summary>
        public void Clear() {
            if (sp != null && sp.IsOpen) {
                sp.DiscardInBuffer();
            }
        }
        /// <summary>接收缓存中的数据
        /// </summary>
        /// <returns>缓存中的数据</returns>
        public byte[] Recv() {
            // Returns null, not an empty array, when the port is closed or nothing is waiting.
            if (sp != null && sp.IsOpen) {
                if (sp.BytesToRead > 0) {
                    byte[] data = new byte[sp.BytesToRead];
                    sp.Read(data, 0, data.Length);
                    return data;
                }
            }
            return null;
        }
        /// <summary>添加数据包
        /// </summary>
        public override Pack AddPack(PackAdd op, Pack p) {
            // Any other op value returns null without touching the list.
            if (op == PackAdd.RelpData) {
                return packList.AddPack(p);
            } else if (op == PackAdd.DelePack) {
                return packList.RelpPack(p);
            }
            return null;
        }

        public override void RemovePack(string name) {
            packList.Remove(name);
        }

        public override List<Pack> FindAll(object sender) {
            // Matches by Equals on product, so packs without a product are never returned.
            return packList.list.FindAll(a => { return a.product != null && a.product.Equals(sender); });
        }

        /// <summary>
        /// SerialPort raises this on a worker thread, not the UI thread.
        /// </summary>
        private void DataReceived(object sender, SerialDataReceivedEventArgs e) {
            int ct = 0;
            byte[] data = null;
            if (sp != null && sp.IsOpen) {
                try {
                    ct = sp.BytesToRead;
                    data = new byte[ct];
                    // Read can return fewer bytes than BytesToRead reported; only ct bytes are
                    // passed on.
                    ct = sp.Read(data, 0, ct);
                    Array.Resize(ref data, ct);
                }catch(Exception ex) {
                    Console.WriteLine($"{Address} {ex.Message}"); 
                }
            }
            if (ct > 0) {

                // The remote address is null because serial data carries no peer address.
                packList.DataReceived(data, null);
            }
        }
    }
}
