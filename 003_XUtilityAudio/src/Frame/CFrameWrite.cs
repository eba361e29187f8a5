/*
 * Runs a background send loop over a queue of frames. Add puts frames at the front of WriteBuffer
 * and the loop sends from the back, so frames leave in arrival order, one at a time and at least
 * 100 ms apart. After sending a frame with 处理超时 set, the loop waits until ReveData is called or
 * the frame's timeout passes, which raises TimeOutHandler. When the queue is empty and level
 * polling is on, LevelFrame is sent every 100 ms and, every 3 s, handed to HeartData instead.
 * Nothing goes out until Restart sets Raise.
 */
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace XUtility.Audio.Frame
{
    public class CFrameWrite
    {
        private bool IsRun { get; set; }
        private DateTime heartDT = DateTime.Now;
        private DateTime levelDT = DateTime.Now;
        private DateTime dataDT = DateTime.Now;
        private bool levelEn, heartEn;

        public CFrame LevelFrame;
        private List<CFrameVele> WriteBuffer = new List<CFrameVele>();
        public event EventHandler HeartData, TimeOutHandler;
        /// <summary>
        /// Called by the loop to put a frame on the wire; its return value is not used.
        /// </summary>
        public Func<CFrame, bool> SendData;
        private DateTime Timeout = DateTime.Now;
        /// <summary>
        /// Set after sending a frame that waits for a reply; while set, the loop sends nothing.
        /// </summary>
        private bool WaitRev = false;

        public CFrameWrite(CFrame level = null)
        {
            LevelFrame = level;
            // Starts the loop, which idles until Restart sets Raise.
            NextLevel();
            Run();
        }

        public bool Add(CFrameVele frame, bool force = false)
        {
            if (Raise)
            {
                lock (WriteBuffer)
                {
                    // Any queued frame for the same address, direction, type and offset is
                    // dropped, so only the newest value for each setting is sent.
                    WriteBuffer.RemoveAll(x => { return x.SameFun(frame); });
                    // A level frame is dropped while other frames are queued unless forced; true
                    // is still returned.
                    if (!force && WriteBuffer.Count > 0 && frame.数据类型 == EDataType.Level)
                        return true;
                    WriteBuffer.Insert(0, frame);
                    if(force)
                    {
                        CFile.WriteLog("队列=" + string.Join(",", WriteBuffer.Select(x => $"[{x.IP地址}]{x.数据类型}")), false);
                    }
                }
                return true;
            }
            // False only while sending is switched off.
            return false;
        }

        private void NextHeart(int sec = 3)
        {
            heartDT = DateTime.Now.AddSeconds(sec);
        }
        private void NextLevel()
        {
            levelDT = DateTime.Now.AddSeconds(0.1);
        }
        private void NextData()
        {
            dataDT = DateTime.Now.AddSeconds(0.1);
        }

        private void Run()
        {
            // A second call does nothing, so only one loop task runs.
            if (IsRun)
                return;
            IsRun = true;
            Task.Run(() =>
            {
                TimeSpan timer = TimeSpan.FromMilliseconds(1);
                while (IsRun)
                {
                    Thread.Sleep(timer);
                    if (!Raise)
                        continue;
                    // While a reply is awaited only the timeout is checked; ReveData clears the
                    // flag from the receive side.
                    if (WaitRev)
                    {
                        if (Timeout < DateTime.Now)
                        {
                            WaitRev = false;
                            TimeOutHandler?.Invoke(null, null);
                        }
                        continue;
                    }
                    try
                    {
                        if (Count == 0)
                        {
                            //电平帧
                            if (levelEn && LevelFrame != null)
                            {
                                // The heartbeat takes priority: when due, LevelFrame goes to
                                // HeartData instead of SendData, and the next level send moves 100
                                // ms later.
                                if (DateTime.Now > heartDT)
                                {
                                    SetTimeoutFlag(LevelFrame);
                                    HeartData?.Invoke(LevelFrame, null);
                                    NextHeart();
                                    NextLevel();
                                }
                                else if (DateTime.Now > levelDT)
                                {
                                    SetTimeoutFlag(LevelFrame);
                                    SendData?.Invoke(LevelFrame);
                                    NextLevel();
                                }
                            }
                        }
                        else if (DateTime.Now > dataDT && DateTime.Now > levelDT)
                        {
                            CFrameVele vele = null;
                            string[] showData = new string[0];
                            lock (WriteBuffer)
                            {
                                // Insertions go to index 0, so the last item is the oldest.
                                vele = WriteBuffer.LastOrDefault();
                                if (vele != null)
                                {
                                    WriteBuffer.Remove(vele);
                                    // Every remaining frame that CanRemove matches is removed; the
                                    // scan runs from oldest to newest, so the frame finally sent
                                    // is the newest match.
                                    if (vele.NeedRemove())
                                    {
                                        WriteBuffer.RemoveAll(x=>x==null);
                                        //向前看是否有同类命令可替代
                                        for (int a = WriteBuffer.Count - 1; a >= 0; a--)
                                        {
                                            if (vele.CanRemove(WriteBuffer[a]))
                                            {
                                                vele = WriteBuffer[a];
                                                WriteBuffer.RemoveAt(a);
                                            }
                                        }
                                    }
                                    showData = WriteBuffer.Select(x => $"[{x.IP地址}]{x.数据类型}").ToArray<string>();
                                }
                            }
                            if (vele != null)
                            {
                                SetTimeoutFlag(vele);
                                CFile.WriteLog("发送队列=" + string.Join(",", showData), false);
                                SendData?.Invoke(vele);
                            }
                            // All three timers restart after a send, so the heartbeat is also held
                            // off for 3 s.
                            NextLevel();
                            NextData();
                            NextHeart();
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors are logged and the loop keeps running.
                        CFile.WriteLog("WriteFrame.Error:" + e.Message, e, false);
                    }
                }
            });
        }

        /// <summary>
        /// Frames with 处理超时 off are sent without waiting; with 超时毫秒 3000, further sends are blocked
        /// for up to 3 s.
        /// </summary>
        private void SetTimeoutFlag(CFrame frame)
        {
            if (frame.处理超时)
            {
                WaitRev = true;
                Timeout = DateTime.Now.AddMilliseconds(frame.超时毫秒);
            }
        }

        public void ReveData()
        {
            WaitRev = false;
        }

        public int Count
        {
            get
            {
                lock (WriteBuffer)
                    return WriteBuffer.Count;
            }
        }

        public bool Raise
        {
            // Callers can switch sending on and off but cannot read the state.
            private get; set;
        }

        /// <summary>
        /// Empties the queue and enables sending; level turns on LevelFrame polling.
        /// </summary>
        public void Restart(bool level,bool heart)
        {
            lock (WriteBuffer)
                WriteBuffer.Clear();
            Raise = true;
            levelEn = level;
            heartEn = heart;
        }

        public void Restart(bool en)
        {
            Restart(en, en);
        }

        public void Reset()
        {
            lock (WriteBuffer)
                WriteBuffer.Clear();
            Raise = levelEn = heartEn = false;
        }

        public void Clear(string ip)
        {
            lock (WriteBuffer)
                WriteBuffer.RemoveAll(x => x.IP地址 == ip);
        }
    }
}
