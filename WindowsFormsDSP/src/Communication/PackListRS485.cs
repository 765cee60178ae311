/*
 * Drives one request-and-response exchange at a time over an RS-485 link, using the PackList
 * queue. A 20 ms timer tick sends the next queued pack when none is in flight. The same tick turns
 * missing or stalled replies into errors, retries while sendCount remains, and publishes a log
 * text through MessageEvent. Received frames arrive in PackNew, which attaches them to the
 * in-flight pack. When no pack is in flight, PackNew passes the frame to the helper's monitor or
 * logs it as hex. Both paths change the shared pack field under packLocker.
 */
using System;
using System.Timers;
using WindowsFormsDSP.UserMessage;

namespace WindowsFormsDSP.Communication
{
	public class PackListRS485 : PackList
	{
		public PackListRS485(HelperBase s, UserBaseMsgEvent msgEvent)
		{
			sh = s;
			MessageEvent = msgEvent;
			timer = new Timer();
			timer.Elapsed += new ElapsedEventHandler(Timer_Tick);
			timer.Interval = 20;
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
						str += $"{tm}{(time>0? "成功" : "失败")} {pack.name}\n";
					}
				}
				else if (pack.Status == PackStatus.Busy)
				{
					// Both timeouts move the pack to None and give it an error code. A later
					// tick's error branch then turns that into a resend or a give-up.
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
					lock (packLocker) { pack = null; }
				}
				else if (pack.Error != 0)
				{
					str += tm.ToString() + "错误代码" + pack.Error.ToString();
					if (pack.sendCount > 0)
					{
						// Returning here also drops the log text gathered on this tick, and the
						// resend waits for a later tick.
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
						lock (packLocker) { pack = null; }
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
			lock (packLocker)
			{
				if (pack == null)
				{
                    if (sh.Monitor != null)
                    {
						Pack p = new Pack();
						p.remoteIp = TargetAddress;
						p.sendPart = Part.Decode(onceio.buffer.ToArray());
						PackMonitor m = sh.Monitor;
						m?.BeginInvoke(p, null, null);
						return;
                    }
                    else
                    {
						String buf = $"{TimeMs.Get()}Null Pack:";
						for (int i = 0; i < onceio.buffer.Count; i++)
						{
							buf += $"{ onceio.buffer[i]:X2} ";
						}
						OneValueMessage<String> msg = new OneValueMessage<String>(buf);
						MessageEvent?.Invoke(p, MSG_TYPE.M_DEBUG_STRING, msg);
						return;
					}
				}
				if (onceio.io == null)
				{
					pack.SetResdata(onceio.buffer.ToArray(), onceio.io);
				}
				/// 不是Scan 收到一包 设置完成一包
				else if (!pack.name.Contains("Scan"))
				{
					pack.SetResdata(onceio.buffer.ToArray(), onceio.io);
				}
				/// 是Scan 第一次收到目标 发起Clone 供后续收到数据处置
				else
				{
					Console.WriteLine($"{onceio.io}-> ScanResData");
					// The reply is set on a clone, so the in-flight Scan pack itself stays current
					// for later replies.
					pack.Clone().SetResdata(onceio.buffer.ToArray(), onceio.io);
				}
			}
		}
	}
}
