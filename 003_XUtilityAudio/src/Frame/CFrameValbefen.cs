/*
 * Parses and builds short frames on a byte stream. Each frame has a two-byte header, a type byte,
 * a length byte, an optional control byte, the data and a fixed tail byte. TryToFrame appends
 * incoming bytes to a static buffer shared by every call. It realigns on the header and cuts out
 * at most one complete frame per call, leaving any partial or further frame buffered. ToBytes
 * writes the same layout back out, and a 控制字码 of 255 means no control byte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace XUtility.Audio.Frame
{
    public class CFrameValbefen : CFrame
    {
        public EValbefenControl 数据类型;
        /// <summary>
        /// 255 marks "no control byte"; any smaller value is written after the length byte by
        /// msg处理数据.
        /// </summary>
        public byte 控制字码 = 255;
        public byte[] 数据内容 = new byte[0];
        /// <summary>
        /// Count of bytes between the length byte and the tail (control byte plus data); set when
        /// parsing and again each time the frame is serialized.
        /// </summary>
        byte 后面长度;
        public static List<byte> ReveBuffer = new List<byte>();
        public static bool 大端 = false;
        public static readonly int HeadLength = 4;
        public static readonly int ContLength = 1;
        public static readonly int TailLength = 1;

        public static bool TryToFrame(byte[] bytes, out CFrameValbefen frame)
        {
            frame = null;
            ReveBuffer.AddRange(bytes);
            // A buffer over 255 bytes that does not start with a header holds no frame at its
            // start, so bytes are dropped up to the next header.
            if (ReveBuffer.Count > 255 && BitConverter.ToUInt16(CUtily.GetBytes(ReveBuffer, 2, false, 大端), 0) != (ushort)默认帧头)
            {
                for (int a = 1; a + 1 < ReveBuffer.Count; a++)
                {
                    if (BitConverter.ToUInt16(CUtily.GetBytes(ReveBuffer, 2, false, 大端, a), 0) == (ushort)默认帧头)
                    {
                        CFile.WriteLog(string.Format("清理缓存，总长度={0}，清理长度={1}", ReveBuffer.Count, a), false);
                        ReveBuffer.RemoveRange(0, a);
                        break;
                    }
                }
            }
            //找帧头--------------------------
            while (ReveBuffer.Count >= HeadLength + TailLength)
            {
                // Drops one byte at a time until the buffer starts with the header or is too short
                // to hold a header and tail.
                if (BitConverter.ToUInt16(CUtily.GetBytes(ReveBuffer, 2, false, 大端), 0) != (ushort)默认帧头)
                    ReveBuffer.RemoveAt(0);
                else
                    break;
            }
            //帧头后面的长度不够，不要继续处理
            if (ReveBuffer.Count < HeadLength + TailLength)
                return false;
            //--------------------------------
            CFrameValbefen result = new CFrameValbefen();
            result.数据类型 = (EValbefenControl)ReveBuffer[2];
            result.后面长度 = ReveBuffer[3];

            // A whole frame is 4 + length + 1 bytes; e.g. length 3 needs 8 bytes, and until they
            // arrive the bytes stay buffered for the next call.
            if (ReveBuffer.Count < HeadLength + result.后面长度 + TailLength)
                return false;
            if (result.后面长度 > 0)
            {
                // With a non-zero length the first byte after the header is taken as the control
                // byte, so data holds length - 1 bytes; with length 0 the control stays 255 and
                // data stays empty.
                result.控制字码 = ReveBuffer[HeadLength];
                result.数据内容 = new byte[result.后面长度 - ContLength];
                ReveBuffer.CopyTo(HeadLength + ContLength, result.数据内容, 0, result.数据内容.Length);
            }
            // Removes the consumed frame, tail byte included, so the next call starts after it.
            ReveBuffer.RemoveRange(0, HeadLength + result.后面长度 + TailLength);
            frame = result;
            return true;
        }

        private List<byte> msg处理数据
        {
            get
            {
                List<byte> 返回 = new List<byte>();
                CUtily.PutBytes(返回, BitConverter.GetBytes((ushort)默认帧头), 大端);
                返回.Add((byte)数据类型);
                // Example: control 5 and data {01 02} give header (2 bytes), type, 03, 05, 01, 02,
                // 16, eight bytes in all; with control 255 the length would be 02 and no control
                // byte is written.
                if (控制字码 < 255)
                {
                    返回.Add(后面长度 = (byte)(数据内容.Length + ContLength));
                    返回.Add(控制字码);
                }
                else
                {
                    返回.Add(后面长度 = (byte)(数据内容.Length));
                }
                返回.AddRange(数据内容);
                返回.Add(帧尾);
                return 返回;
            }
        }

        public readonly static byte 帧尾 = 0x16;

        public override string ToString()
        {
            return string.Format("{{帧头:{0} 类型:{1} 长度:{2} 控制:{3}", 默认帧头, CEnum.GetDesc(数据类型), 后面长度, 控制字码)
                + string.Format("说明:{0} 内容:{1} Reveb:{2}}}", 说明, CUtily.ToHexString(数据内容), 大端);
        }

        public CFrameValbefen Clone(string ip)
        {
            // The data array is cloned so the copy does not share it with this frame.
            return new CFrameValbefen() { 数据类型 = 数据类型, 数据内容 = (byte[])数据内容.Clone(), 说明 = 说明, 超时毫秒 = 超时毫秒, 处理超时 = 处理超时, 重试次数 = 重试次数, 控制字码 = 控制字码 };
        }

        public static EHead 默认帧头 = EHead.Valbefen;

        public override byte[] ToBytes()
        {
            return msg处理数据.ToArray<byte>();
        }

        /// <summary>
        /// Two frames count as interchangeable in the send queue when their types match; data and
        /// control byte are not compared.
        /// </summary>
        public override bool CanRemove(CFrame frame)
        {
            CFrameValbefen a = frame as CFrameValbefen;
            return this.数据类型 == a.数据类型;
        }
    };
}
