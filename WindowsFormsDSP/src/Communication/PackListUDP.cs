/*
 * Runs the PackList queue over UDP, matching replies to requests by the UID in each decoded Part.
 * A 5 ms timer tick sends, times out, retries and retires the current pack. While one Scan pack is
 * in flight, the tick can send the next queued Scan pack early. The earlier Scan pack is kept in
 * packSent so that FindPack can still match its late replies. PackNew decodes each datagram and
 * routes it to the monitor, to a new incoming-command pack, to the current pack, or to a pack
 * found by UID under the scan address.
 */
using System;
using System.Timers;
using System.Collections.Generic;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP.Communication
{
	public class PackListUDP : PackList
	{
		protected List<Pack> packSent = new List<Pack>();
		public Pack FindPack(UInt32 uid)
		{
			if (pack != null)
			{
				if (pack.sendPart.UID == uid)
				{
					return pack;
				}
			}
			return packSent.Find((Pack p) => { return p.sendPart.UID == uid; });
		}
		/// <summary>
		/// Swaps in the next queued Scan pack while a Scan pack is still in flight, but only once
		/// the queued pack's sentTick has been reached. It returns -1 when any check fails, and
		/// otherwise returns the SentPack result. The send uses up one of the new pack's sendCount
		/// tries.
		/// </summary>
		public int SentPackTryScan(int time)
		{
			if (sh.IsOpened() == false)
			{
				return -1;
			}
			if (pack == null)
			{
				return -1;
			}
			if (!(pack.name.Contains("Scan")))
			{
				return -1;
			}
			lock (listLocker)
			{
				if (list.Count == 0)
				{
					return -1;
				}
				if (!(list[0].name.Contains("Scan")))
				{
					return -1;
				}
				if (time - list[0].sentTick < 0)
				{
					return -1;
				}
				packSent.Add(pack);
				pack = list[0];
				list.RemoveAt(0);
			}
			pack.sendCount--;
			return SentPack(true);
		}
		public PackListUDP(HelperBase s, UserBaseMsgEvent msgEvent)
		{
			sh = s;
			MessageEvent = msgEvent;
			timer = new Timer();
			timer.Elapsed += new ElapsedEventHandler(Timer_Tick);
			timer.Interval = 5;
			timer.AutoReset = true;
			timer.Enabled = true;
		}
		private void Timer_Tick(object sender, ElapsedEventArgs e)
		{
			int time;
			String str = null;
			int tm=TimeMs.Get();
			lock (locker)
			{
				if (timer == null)
				{
					/// 计时器已停止
					return;
				}
				/// 通讯已关闭
				if (sh.IsOpened() == false)
				{
					sh.Stop();
					return;
				}

				/// 485收到适配器返回 超过50毫秒无后续字节 开始检测数据帧合法性
				if (rxBusy && tm - endRxTick > 50)
				{
					rxBusy = false;
				}

				if (pack == null)
				{
					if (rxBusy == true)
					{
						return;
					}
					time = SentPackFirst(tm);
					if (pack != null)
					{
						str += $"{tm} {pack.sendPart.UID} {(time > 0 ? "成功" : "失败")} {pack.name}\n";
					}
				}
				else if (pack.Status == PackStatus.Busy)
				{
					// Scan chaining is tried first, so the timeouts below then apply to the newly
					// sent pack.
					time = SentPackTryScan(tm);
					if (time != -1)
					{
						str += $"{tm} {pack.sendPart.UID} {(time > 0 ? "成功" : "失败")} {pack.name}\n";
					}
					if (pack.resStart == false && tm - pack.sentTick > pack.resWaitTime)
					{
						///超时无响应
						pack.Error = PackError.ErrorNoRes;
						pack.Status = PackStatus.None;
					}
					if (pack.resStart == true && tm - pack.resTick > pack.resPauseTime)
					{
						///超时无完整响应
						pack.Error = PackError.ErrorTimeOver;
						pack.Status = PackStatus.None;
					}

				}
				else if (pack.Status == PackStatus.EndResponse)
				{
					if (pack.message != null)
					{
						str += pack.message;
					}
					// packSent is emptied only when a Scan pack finishes, which drops the earlier
					// scans parked there.
					if (pack.name.Contains("Scan"))
					{
						packSent.Clear();
					}
					pack = null;
				}
				else if (pack.Error != 0)
				{
					str += tm.ToString() + "错误代码" + pack.Error.ToString();
					if (pack.sendCount > 0)
					{
						if (rxBusy == true)
						{
							/// 发送后只被设置一次 之后由超时设置 判断合法性 设为超时响应
							return;
						}
						time = SentPackAgain(tm);
						str += (time > 0 ? "重发成功" : "重发失败") + "\n";
					}
					else
					{
						pack.Status = PackStatus.EndResponse;
						pack = null;
						str += "超过次数，取消发送\n";
					}
				}
				if (str != null)
				{
					OneValueMessage<String> msg = new OneValueMessage<String>(str);
					MessageEvent?.Invoke(p, MSG_TYPE.M_PACK_STRING, msg);
				}
			}
		}
		protected override void PackNew(IOBuffer onceio)
		{
			Part part = Part.Decode(onceio.buffer.ToArray());
			OneValueMessage<String> msg = new OneValueMessage<String>($"{TimeMs.Get()} {part.UID} {onceio.io}\n");
			MessageEvent?.Invoke(p, MSG_TYPE.M_PACK_STRING, msg);
			if (sh.Monitor != null)
			{
				Pack p = new Pack();
				p.remoteIp = TargetAddress;
				p.sendPart = part;
				sh.Monitor?.BeginInvoke(p, null, null);
				return;
			}
			if (part.error != 0)
			{
				Console.WriteLine(part.message);
				// A decode error puts the current pack back to Busy, so the tick keeps its
				// timeouts running.
				if(pack!=null)
					pack.Status = PackStatus.Busy;
				return;
			}

			/// 新收到命令
			if (part.Resp == false)
			{
				///收到主机发的 新命令包
				new Pack()
				{
					address = sh.Address,
					remoteIp = TargetAddress
				}
				.SetAskData(part);
				return;
			}
			/// 收到未完成的扫描设备请求 检测是否首次收到 否则判定为同一个包
			if (pack != null && pack.sendPart.UID == part.UID)
			{
				if (pack.name.Contains("Scan"))
				{
					Pack p = pack.Clone();
					p.remoteIp = TargetAddress;
					p.SetResData(part);
				}
				else
				{
					pack.SetResData(part);
				}
				return;
			}
			/// 房间广播 同一个广播命令 应答目标可能是不同的客户端
			string[] addr = TargetAddress.Split(new Char[] { ':' });
			String newAddr = WindowsFormsDSP.PublicVar.ScanTarget + ":" + addr[1];
			Pack tmpPack = ((HelperUdp)sh).FindPack(newAddr, part.UID);
			if (tmpPack == null)
			{
				new Pack()
				{
					address = sh.Address,
					remoteIp = TargetAddress
				}
				.SetResData(part);
				return;
			}
			if (tmpPack.name.Contains("Scan"))
			{
				Pack p = tmpPack.Clone();
				p.remoteIp = TargetAddress;
				p.SetResData(part);
			}
			else
			{
				// A non-Scan match is pointed at the actual sender before its reply is set.
				tmpPack.remoteIp = TargetAddress;
				tmpPack.SetResData(part);
			}
		}
	}
}
