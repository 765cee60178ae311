/*
 * Stores presets on a group of linked DSP devices at once and holds the group's shared settings.
 * StorePreset lists the remote members in a Yes/No prompt and, if confirmed, sends each of them a
 * STORE command with DspBusyEnd as its completion callback. CountBusy, guarded by CountLock,
 * counts the stores still running. The group form's busy view is shown after the commands are sent
 * and hidden by the last completion. MessageProcess, GetDelayMax, ParaArea and ImportMcu return
 * fixed values or the stored field.
 */
using System;
using System.Collections.Generic;
using WindowsFormsDSP.UserMessage;
using SOLLATIA;
using System.Windows.Forms;
namespace WindowsFormsDSP
{
    /// <summary>
    /// A group of linked DSP devices; most update hooks do nothing here and exist for subclasses.
    /// </summary>
    public class GroupBass : ProductInterface
    {
        public static int Count;
        public enum GroupType
        { None, OnlyOut, PreAndOut, }
        public GroupType Type;
        public string Ident;
        public MsgSource MsgSource;
        public float DelayMax;
        public ChanPara chanPara;
        public FormGroup form;
        public UserBaseMsgEvent MessageEvent;
        /// <summary>
        /// Number of STORE commands not yet completed; it is read and written only while CountLock
        /// is held.
        /// </summary>
        public int CountBusy;
        /// <summary>
        /// Members of the group; StorePreset walks this list twice, once for the prompt and once to
        /// send commands.
        /// </summary>
        public List<LinkDevice> link = new List<LinkDevice>();
        public object CountLock = new object();
        public GroupBass()
        {
            // Count is static and shared by all groups; it only goes up.
            Count++;
            this.Type = GroupType.None;
        }


        /// <summary>
        /// Every command, PEQ_REST included, falls through to a result of 0.
        /// </summary>
        public virtual int MessageProcess(P2P p, MSG_TYPE cmd, BaseMessage msg)
        {
            switch (cmd)
            {
                case MSG_TYPE.PEQ_REST:
                    {
                    }
                    return 0;
            }
            return 0;
        }

        /// <summary>
        /// The destination, module and channel are ignored; every caller gets the single group-wide
        /// DelayMax.
        /// </summary>
        public float GetDelayMax(DestGrop dest, int mod_id, int chan)
        {
            return DelayMax;
        }

        public virtual void UpdataGain(DestGrop dest, int mod_id, int chan, GainOp op)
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
        #region PeqArea
        /// <summary>
        /// No parameter area exists at group level, so callers receive null.
        /// </summary>
        public ParaAreaBass ParaArea()
        {
            return null;
        }
        #endregion
        #region 数据交互
        /// <summary>
        /// Prompts for confirmation and then starts one store per remote member; the busy form
        /// stays up until every started store has called back.
        /// </summary>
        public virtual void StorePreset()
        {
            string cap = Resource.SavePreset;
            string txt = Resource.PresetGroupWriteSure + "\n";
            foreach (LinkDevice a in link)
            {
                // Only devices in the remote state are listed in the confirmation prompt and
                // stored.
                if (a.prod.EntityState == EntityState.Remote)
                {
                    // An alias is shown in brackets only when it is set and differs from the amp
                    // model.
                    string mode = string.Equals(a.prod.Alias, a.prod.AmpMode) || string.IsNullOrEmpty(a.prod.Alias)
                           ? "" : "(" + a.prod.Alias + ")";
                    txt += string.Format("\n {0} {1}", a.prod.NameDspAmpSn, mode);
                }
            }
            // The prompt text is the confirmation line followed by one line per remote device, for
            // example " name 1234 (alias)".
            if (MessageBoxEx.Show(txt, cap, MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }
            // Holding the lock across the whole loop makes completions from other threads wait
            // until every store has been counted, so the count cannot reach zero early.
            lock (CountLock)
            {
                // The counter is reset at the start of each run, so a run begins at zero
                // outstanding stores.
                CountBusy = 0;
                foreach (LinkDevice a in link)
                {
                    if (a.prod.EntityState == EntityState.Remote)
                    {
                        // Each device stores into its own current preset; other product types use
                        // preset 0.
                        int preset = 0;
                        {
                            ProductDspd pd = a.prod as ProductDspd;
                            if (pd != null)
                            {
                                preset = pd.state.preset;
                            }
                        }
                        {
                            ProductDspp pd = a.prod as ProductDspp;
                            if (pd != null)
                            {
                                preset = pd.state.preset;
                            }
                        }
                        {
                            ProductDspt pd = a.prod as ProductDspt;
                            if (pd != null)
                            {
                                preset = pd.state.preset;
                            }
                        }
                        // DspBusyEnd is handed over as the completion callback; the count rises by
                        // one for each command sent, so two remote devices leave CountBusy at 2.
                        a.prod.MessageProcess(new P2P(MsgSource.GroupPEQ), MSG_TYPE.STORE,
                            new TwoValueMessage<int, VoidFuncVoidEvent>(preset, DspBusyEnd));
                        CountBusy++;
                    }
                }
                // The busy form appears only when at least one store was started.
                if (CountBusy != 0)
                {
                    form.BusyShow();
                }
            }
        }
        protected void DspBusyEnd()
        {
            // Completions can arrive from several threads, so the counter is changed under a lock;
            // the last one hides the busy form.
            lock (CountLock)
            {
                CountBusy--;
                if (CountBusy == 0)
                {
                    form.BusyHide();
                }
            }
        }

        /// <summary>
        /// Firmware import is not supported for a group and always reports failure.
        /// </summary>
        public bool ImportMcu()
        {
            return false;
        }
        #endregion
    }

    /// <summary>
    /// One member of a group: the product it refers to and a channel flag value kept beside it.
    /// </summary>
    public class LinkDevice
    {
        public static readonly int chanNums = 4;
        public ProductDspBase prod;
        public uint chanFlag;

    }
}
