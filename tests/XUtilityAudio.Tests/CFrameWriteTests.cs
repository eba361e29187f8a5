/*
 * Drives a CFrameWrite queue whose send delegate puts every outgoing frame into a blocking
 * collection, so each test can take sent frames in order and with a time limit. A frame that
 * awaits a reply stalls the queue, and ReveData ends that wait. The tests use this to pile up
 * frames behind a held one and then check which frames leave, and in what order. The shared writer
 * is restarted in the constructor and reset in Dispose. The polling test builds its own writer.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using XUtility.Audio.Frame;
using Xunit;

namespace XUtilityAudio.Tests
{
    public class CFrameWriteTests : IDisposable
    {
        readonly BlockingCollection<CFrame> sent = new BlockingCollection<CFrame>();
        readonly CFrameWrite writer;

        public CFrameWriteTests()
        {
            writer = new CFrameWrite();
            // Returning true reports every send as done, and the collection lets Next block until
            // the writer has actually sent something.
            writer.SendData = f => { sent.Add(f); return true; };
            // Restart(false) starts the writer without the idle polling that the heartbeat test
            // turns on with Restart(true).
            writer.Restart(false);
        }

        public void Dispose()
        {
            // Reset empties the queue so that no pending send outlives the test.
            writer.Reset();
        }

        /// <summary>
        /// Frames default to not awaiting a reply, so they go out one after another without needing
        /// a ReveData.
        /// </summary>
        static CFrameVele Frame(ushort offset, string ip = "192.168.1.10", EDataType type = EDataType.Mode, byte content = 0) => new CFrameVele()
        {
            IP地址 = ip,
            数据类型 = type,
            数据偏移 = offset,
            数据内容 = new byte[] { content },
            处理超时 = false,
        };

        CFrame Next()
        {
            // A frame not seen within 2 seconds fails the test instead of hanging it.
            Assert.True(sent.TryTake(out CFrame frame, 2000), "nothing was sent");
            return frame;
        }

        /// <summary>
        /// Sends a frame whose reply is awaited, so the queue holds what is added until ReveData.
        /// </summary>
        void Hold()
        {
            var blocker = Frame(999);
            blocker.处理超时 = true;
            blocker.超时毫秒 = 5000;
            writer.Add(blocker);
            Assert.Same(blocker, Next());
        }

        [Fact]
        public void QueuedFramesGoOutOldestFirstAndANewerFrameForTheSameTargetReplacesTheOld()
        {
            Hold();
            var first = Frame(1);
            var second = Frame(2, content: 1);
            var newer = Frame(2, content: 2);
            var third = Frame(3);
            Assert.True(writer.Add(first));
            writer.Add(second);
            writer.Add(third);
            // newer has the same target and offset 2 as second, so second leaves the queue and the
            // count is three, not four. newer then goes out after third rather than in second's
            // place.
            writer.Add(newer);
            Assert.Equal(3, writer.Count);
            writer.ReveData();
            Assert.Same(first, Next());
            Assert.Same(third, Next());
            Assert.Same(newer, Next());
            // Three hundred milliseconds of silence after the third frame shows that the replaced
            // frame is not sent as well.
            Assert.False(sent.TryTake(out _, 300));
        }

        [Fact]
        public void ALevelRequestIsDroppedWhileOthersWaitUnlessForced()
        {
            Hold();
            writer.Add(Frame(1));
            var level = Frame(0, type: EDataType.Level);
            // With one frame already waiting, the unforced level request is dropped and the count
            // stays at 1. Passing true queues it behind the waiting frame.
            writer.Add(level);
            Assert.Equal(1, writer.Count);
            writer.Add(level, true);
            Assert.Equal(2, writer.Count);
            // Releasing the held frame sends the waiting frame first and the forced level request
            // after it.
            writer.ReveData();
            Assert.Equal(1, ((CFrameVele)Next()).数据偏移);
            Assert.Same(level, Next());
        }

        [Fact]
        public void AMissingReplyTimesOutAndReveDataEndsTheWait()
        {
            var timeouts = new SemaphoreSlim(0);
            writer.TimeOutHandler += (s, e) => timeouts.Release();
            var waits = Frame(1);
            waits.处理超时 = true;
            waits.超时毫秒 = 50;
            writer.Add(waits);
            Next();
            // The 50 ms wait ends without a reply, and that raises TimeOutHandler.
            Assert.True(timeouts.Wait(2000));

            var answered = Frame(2);
            answered.处理超时 = true;
            answered.超时毫秒 = 1000;
            writer.Add(answered);
            Next();
            // The reply ends the 1000 ms wait early, so frame 3 is sent at once. Then 1200 ms with
            // no timeout event shows that the ended wait never fires later.
            writer.ReveData();
            writer.Add(Frame(3));
            Assert.Equal(3, ((CFrameVele)Next()).数据偏移);
            Assert.False(timeouts.Wait(1200));
        }

        [Fact]
        public void IdleLevelPollingRaisesTheHeartbeatWhenDueAndSendsTheLevelFrameBetween()
        {
            var level = Frame(0, type: EDataType.Level);
            var polling = new CFrameWrite(level);
            var levelSent = new CountdownEvent(3);
            int hearts = 0;
            polling.HeartData += (s, e) => { Assert.Same(level, s); Interlocked.Increment(ref hearts); };
            // Only the polling frame may be sent. The countdown is signalled only while unset,
            // because signalling a set CountdownEvent throws on later polling sends.
            polling.SendData = f => { Assert.Same(level, f); if (!levelSent.IsSet) levelSent.Signal(); return true; };
            try
            {
                polling.Restart(true);
                Assert.True(levelSent.Wait(2000));
                // By the third level send, the heartbeat has been raised exactly once, with the
                // level frame as its sender.
                Assert.Equal(1, hearts);
            }
            finally
            {
                polling.Reset();
            }
        }

        [Fact]
        public void ResetAndClearEmptyTheQueue()
        {
            Hold();
            writer.Add(Frame(1, "10.0.0.1"));
            writer.Add(Frame(2, "10.0.0.2"));
            writer.Add(Frame(3, "10.0.0.1"));
            writer.Clear("10.0.0.1");
            Assert.Equal(1, writer.Count);
            writer.Reset();
            Assert.Equal(0, writer.Count);
            // After Reset the writer refuses new frames, and ReveData has no held frame left to
            // release.
            Assert.False(writer.Add(Frame(4)));
            writer.ReveData();
            Assert.False(sent.TryTake(out _, 300));
        }
    }
}
