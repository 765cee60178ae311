using System;
using System.Collections.Generic;

namespace WindowsFormsDSP
{
	/// <summary>
	/// Base group that owns the devices in link and pushes its edited parameters to each of them.
	/// The Updata methods do nothing here until a subclass overrides them.
	/// </summary>
	public class GroupPre_and_Out : ProductInterface
	{
		public static int Count;								//总实体个数
		public GroupType Type;              //分组类型
		public string Ident;								//分组标识
		public UserMessage.MsgSource MsgSource;  //分组身份
		public float DelayMax = 0;
		public OutPrePara prePara;          //输入调节参数区 容器
		public OutPutPara outPara;          //输出调节参数区
		public FormGroup form;								//管理的窗体
		public List<LinkDevice> link = new List<LinkDevice>();
		public UserMessage.UserBaseMsgEvent MessageEvent;	//消息驱动用户事件
		public object CountLock = new object();          //工作计数死锁对象
		public int CountBusy = 0;												//工作计数

		public enum GroupType
		{
			None = 0, OnlyOut = 1, PreAndOut = 2
		}

		public GroupPre_and_Out()
		{
			// Count is static and goes up for every instance created. It never goes down in the
			// code shown.
			Count++;
			Type = GroupType.None;
		}

		//消息解析 - 返回消息处理态
		//value:0->无需启动; 1->消息转发不必等待响应;
		//2->消息需要从窗体继续转发; 3->消息发送后必须等待设备响应; 255->消息处理异常;
		public virtual int MessageProcess(UserMessage.P2P p, UserMessage.MSG_TYPE cmd, UserMessage.BaseMessage msg)
		{
			switch (cmd)
			{
				case UserMessage.MSG_TYPE.PEQ_REST:
					break;
				default:
					break;
			}
			return 0;
		}

		//查询群组
		public float GetDelayMax(DestGrop dest, int mod_id, int chan)
		{
			return DelayMax;
		}

		//////两实体关联管理
		public virtual void UpdataGain(DestGrop dest, int mod_id, int chan,
																		GainOp op)
		{
		}

		public virtual void UpdataFilter(DestGrop dest, int mod_id, int chan, int FtIndex)
		{
		}

		public virtual void UpdataFir(DestGrop dest, int mod_id, int chan, int op)
		{
		}

		public virtual void UpdataRmsl(int mod_id, int chan)
		{
		}

		public virtual void UpdataPeak(int mod_id, int chan)
		{
		}

		public virtual void UpdataDamp(int mod_id, int chan)
		{
		}

		public virtual void UpdataMixAB(int mod_id)
		{
		}

		public virtual void UpdataMixNM(int mod_id, int no)
		{
		}

		public virtual void UpdataCali(int mod_id, int no)
		{
		}

		public virtual void UpdataSleep()
		{
		}

		public virtual void UpdataStandby()
		{
		}

		public virtual void UpdataEnvIdent()
		{
		}

		public virtual void RemoteToVirtual()
		{
		}

		public virtual void Identify()
		{
		}

		public ParaAreaBass ParaArea()
		{
			return null;
		}

		//系统预制
		public virtual void StorePreset()
		{
			string caption = Resource.SavePreset;
			string hint = Resource.PresetGroupWriteSure + "\n";
			foreach (LinkDevice ld in link)
				if (ld.prod.EntityState == EntityState.Remote)
				{
					// The alias is only shown when it is set and differs from AmpMode.
					string sAlias = string.Equals(ld.prod.Alias, ld.prod.AmpMode) || string.IsNullOrEmpty(ld.prod.Alias) ? "" : "(" + ld.prod.Alias + ")";
					hint += string.Format("\n {0} {1}", ld.prod.NameDspAmpSn, sAlias);
				}

			if (MessageBoxEx.Show(hint, caption, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
				return;

			// CountBusy goes up once for every STORE sent. Each device response calls DspBusyEnd,
			// and the busy indicator hides when the count reaches zero.
			CountBusy = 0;
			foreach (LinkDevice ld in link)
				if (ld.prod.EntityState == EntityState.Remote)
				{
					int preset = 0;
					ProductDspd d = ld.prod as ProductDspd;
					if (d != null)
						preset = d.state.preset;

					ProductDspp h = ld.prod as ProductDspp;
					if (h != null)
						preset = h.state.preset;

					ProductDspt t = ld.prod as ProductDspt;
					if (t != null)
						preset = t.state.preset;

					ld.prod.MessageProcess(new UserMessage.P2P(UserMessage.MsgSource.GroupPEQ), UserMessage.MSG_TYPE.STORE,
																						new UserMessage.TwoValueMessage<int, UserMessage.VoidFuncVoidEvent>(preset, DspBusyEnd));
					CountBusy++;
				}

			// No busy window is shown when no device is Remote, because no callback would ever
			// hide it.
			if (CountBusy != 0)
				form.BusyShow();
		}

		protected void DspBusyEnd()
		{
			// The decrement is locked because device callbacks can arrive on other threads.
			lock (CountLock)
			{
				CountBusy--;
				if (CountBusy == 0)
					form.BusyHide();
			}
		}

		//导入MCU程序
		public bool ImportMcu()
		{
			return false;
		}
	}
}
