/*
 * Checks the two wire formats, CFrameVele and CFrameValbefen. It covers how a frame is written to
 * bytes and how TryToFrame rebuilds frames from incoming chunks. TryToFrame keeps unread input in
 * a static ReveBuffer between calls, so each test clears that buffer before and after.
 * CFrameVele's static header and byte-order settings are set for these tests and put back in
 * Dispose. Calls with an empty array drain frames or bytes still held in the buffer.
 */
using System;
using System.IO;
using System.Linq;
using XUtility;
using XUtility.Audio.Frame;
using Xunit;

namespace XUtilityAudio.Tests
{
    public class CFrameVeleTests : IDisposable
    {
        public CFrameVeleTests()
        {
            CFrameVele.ReveBuffer.Clear();
            // Sets the header kind that frames are written and parsed with. Dispose returns it to
            // None.
            CFrameVele.默认帧头 = EHead.RXAudioLine485;
        }

        public void Dispose()
        {
            CFrameVele.ReveBuffer.Clear();
            CFrameVele.默认帧头 = EHead.None;
            CFrameVele.大端 = false;
        }

        static CFrameVele Sample() => new CFrameVele()
        {
            IP地址 = "192.168.1.10",
            发送方向 = EDir.Set,
            数据类型 = EDataType.Mode,
            数据偏移 = 0x0102,
            数据内容 = new byte[] { 1, 2, 3 },
        };

        static void AssertSame(CFrameVele expected, CFrameVele actual)
        {
            // Compares the decoded fields one by one. 完整帧 is checked separately where a test needs
            // the raw bytes.
            Assert.Equal(expected.IP地址, actual.IP地址);
            Assert.Equal(expected.发送方向, actual.发送方向);
            Assert.Equal(expected.数据类型, actual.数据类型);
            Assert.Equal(expected.数据偏移, actual.数据偏移);
            Assert.Equal(expected.数据内容, actual.数据内容);
        }

        [Fact]
        public void ToBytesLaysOutHeaderChecksumLengthAndBody()
        {
            // Checksum 0x0189 sums the length field and the body; the length counts 8 bytes more than the content.
            Assert.Equal(new byte[] { 0x5A, 0x5A, 0x89, 0x01, 0x0B, 0x00, 10, 1, 168, 192, 0x00, 0x02, 0x02, 0x01, 1, 2, 3 }, Sample().ToBytes());
            // ToBytes leaves the frame's IP text as it was.
            Assert.Equal("192.168.1.10", Sample().IP地址);
        }

        [Fact]
        public void BigEndianFramesReverseEveryFieldAndReadBack()
        {
            CFrameVele.大端 = true;
            var frame = Sample();
            byte[] bytes = frame.ToBytes();
            // With 大端 set, each multi-byte field is written high byte first: checksum 01 89,
            // length 00 0B, the IP in written order and offset 01 02. Single bytes are unchanged.
            Assert.Equal(new byte[] { 0x5A, 0x5A, 0x01, 0x89, 0x00, 0x0B, 192, 168, 1, 10, 0x00, 0x02, 0x01, 0x02, 1, 2, 3 }, bytes);
            Assert.Equal("192.168.1.10", frame.IP地址);
            Assert.True(CFrameVele.TryToFrame(bytes, out CFrameVele back));
            AssertSame(frame, back);
            // The parsed frame keeps the exact bytes it was read from.
            Assert.Equal(bytes, back.完整帧);
        }

        [Fact]
        public void TryToFrameReadsAFrameSplitOverTwoCallsAfterGarbage()
        {
            byte[] bytes = Sample().ToBytes();
            // The three leading bytes are not a header and get skipped. The first nine frame bytes
            // are kept until the rest arrive.
            Assert.False(CFrameVele.TryToFrame(new byte[] { 0x11, 0x22, 0x33 }.Concat(bytes.Take(9)).ToArray(), out CFrameVele frame));
            Assert.Null(frame);
            Assert.True(CFrameVele.TryToFrame(bytes.Skip(9).ToArray(), out frame));
            AssertSame(Sample(), frame);
            Assert.Equal(bytes, frame.完整帧);
            // Once the frame is read, nothing is left in the buffer.
            Assert.Empty(CFrameVele.ReveBuffer);
        }

        [Fact]
        public void ABadChecksumDropsTheFrameAndLogsIt()
        {
            var frame = Sample();
            // 0x77 is 119 in decimal, the number the log is searched for.
            frame.数据类型 = (EDataType)0x77;
            byte[] bytes = frame.ToBytes();
            // Flipping the low checksum byte makes the sum disagree with the stored checksum.
            bytes[2] ^= 0xFF;
            Assert.False(CFrameVele.TryToFrame(bytes, out CFrameVele back));
            Assert.Null(back);
            // The bad frame's bytes are dropped rather than kept for a later call.
            Assert.Empty(CFrameVele.ReveBuffer);
            Assert.Contains("类型:119", File.ReadAllText(CFile.LogFile));
        }

        [Fact]
        public void ALengthOutOfRangeSkipsOneByte()
        {
            byte[] falseHeader = { 0x5A, 0x5A, 0, 0, 0x03, 0x00 };
            byte[] bytes = falseHeader.Concat(Sample().ToBytes()).ToArray();
            Assert.False(CFrameVele.TryToFrame(bytes, out _));
            // The false header's length field reads 3. This call drops a single byte and returns
            // false, leaving everything else buffered.
            Assert.Equal(bytes.Length - 1, CFrameVele.ReveBuffer.Count);
            // An empty call resumes on the buffered bytes, gets past the rest of the false header
            // and reads the real frame.
            Assert.True(CFrameVele.TryToFrame(new byte[0], out CFrameVele frame));
            AssertSame(Sample(), frame);
        }

        [Fact]
        public void CloneAndTheTargetRules()
        {
            var frame = Sample();
            // Clone takes the given IP and copies the content into a new array.
            CFrameVele clone = frame.Clone("10.0.0.7");
            Assert.Equal("10.0.0.7", clone.IP地址);
            Assert.NotSame(frame.数据内容, clone.数据内容);
            clone.IP地址 = frame.IP地址;
            AssertSame(frame, clone);
            // SameFun and CanRemove both hold for an equal frame, and both fail once the offset
            // differs.
            Assert.True(frame.SameFun(clone));
            Assert.True(frame.CanRemove(clone));
            clone.数据偏移 = 7;
            Assert.False(frame.SameFun(clone));
            Assert.False(frame.CanRemove(clone));

            // NeedRemove is expected to be true for a Mode frame and false for a Mac frame.
            Assert.True(frame.NeedRemove());
            frame.数据类型 = EDataType.Mac;
            Assert.False(frame.NeedRemove());
            // IsSetIpAddress also depends on the offset: with type Mac it is false at 0x0102 and
            // true at 2.
            Assert.False(frame.IsSetIpAddress());
            frame.数据偏移 = 2;
            Assert.True(frame.IsSetIpAddress());
        }
    }

    public class CFrameValbefenTests : IDisposable
    {
        public CFrameValbefenTests()
        {
            CFrameValbefen.ReveBuffer.Clear();
        }

        public void Dispose()
        {
            CFrameValbefen.ReveBuffer.Clear();
        }

        [Fact]
        public void FramesWithAndWithoutAControlCodeReadBack()
        {
            var frame = new CFrameValbefen() { 数据类型 = EValbefenControl.InputEqB, 控制字码 = 3, 数据内容 = new byte[] { 7, 8 } };
            byte[] bytes = frame.ToBytes();
            // After the two header bytes come the type byte, a 3 that counts the control code and
            // the two content bytes, the control code 3, the content, and a closing 0x16.
            Assert.Equal(new byte[] { 0xA5, 0x5A, 0xB9, 3, 3, 7, 8, 0x16 }, bytes);
            // A stray leading byte is skipped, and the first five frame bytes wait in the buffer
            // until the rest arrive.
            Assert.False(CFrameValbefen.TryToFrame(new byte[] { 0x01 }.Concat(bytes.Take(5)).ToArray(), out CFrameValbefen back));
            Assert.True(CFrameValbefen.TryToFrame(bytes.Skip(5).ToArray(), out back));
            Assert.Equal(EValbefenControl.InputEqB, back.数据类型);
            Assert.Equal(3, back.控制字码);
            Assert.Equal(new byte[] { 7, 8 }, back.数据内容);

            var plain = new CFrameValbefen() { 数据类型 = EValbefenControl.Fs };
            // Without a control code the count byte is 0 and no control byte is written.
            Assert.Equal(new byte[] { 0xA5, 0x5A, 0xC1, 0, 0x16 }, plain.ToBytes());
            Assert.True(CFrameValbefen.TryToFrame(plain.ToBytes(), out back));
            Assert.Equal(EValbefenControl.Fs, back.数据类型);
            // A frame read back without a control code reports 255.
            Assert.Equal(255, back.控制字码);
            Assert.Empty(back.数据内容);
        }

        [Fact]
        public void TwoLongFramesReadInOneGoComeOutInTurn()
        {
            var first = new CFrameValbefen() { 数据类型 = EValbefenControl.InputEqB, 控制字码 = 1, 数据内容 = new byte[150] };
            var second = new CFrameValbefen() { 数据类型 = EValbefenControl.Fs, 控制字码 = 2, 数据内容 = new byte[150] };
            // Both frames arrive in one chunk. The first call returns only the first frame and
            // keeps the second buffered.
            Assert.True(CFrameValbefen.TryToFrame(first.ToBytes().Concat(second.ToBytes()).ToArray(), out CFrameValbefen back));
            Assert.Equal(1, back.控制字码);
            // An empty call then yields the second frame.
            Assert.True(CFrameValbefen.TryToFrame(new byte[0], out back));
            Assert.Equal(2, back.控制字码);
        }
    }
}
