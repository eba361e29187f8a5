/*
 * Parses and builds frames with a 14-byte header carrying a checksum, a length, a four-byte
 * address, a direction, a data type and an offset, followed by the data. TryToFrame buffers
 * incoming bytes in a static list shared by every call. It finds the header, checks length and
 * checksum, and returns at most one frame per call. ToBytes assembles the same layout and fills in
 * length and checksum. IP地址 converts between the dotted string and the stored address bytes, and
 * SameFun and CanRemove let the send queue recognise frames for the same target and function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace XUtility.Audio.Frame
{
    public class CFrameVele : CFrame
    {
        private byte[] mIP地址 = new byte[4];
        private ushort 后面校验;
        private ushort 后面长度;
        /// <summary>
        /// The address is kept byte-reversed. The getter reverses it back before joining with dots,
        /// whatever the byte order on the wire.
        /// </summary>
        public string IP地址
        {
            get
            {
                List<byte> 转换结果 = new List<byte>();
                CUtily.PutBytes(转换结果, mIP地址.Reverse<byte>().ToArray<byte>(), false);
                return string.Join<byte>(".", 转换结果);
            }
            set
            {
                string[] buffer = value.Split('.');
                // Only the first four parts are used; a part that fails to parse leaves that byte
                // as it was.
                for (int i = 0; i < buffer.Length && i < mIP地址.Length; i++)
                {
                    if (byte.TryParse(buffer[i], out byte result))
                    {
                        mIP地址[i] = result;
                    }
                }
                mIP地址 = mIP地址.Reverse<byte>().ToArray<byte>();
            }
        }
        public EDir 发送方向 = EDir.Get;
        public EDataType 数据类型 = EDataType.Information;
        public ushort 数据偏移;
        public byte[] 数据内容 = new byte[0];
        /// <summary>
        /// Raw bytes of a parsed frame, from header to last data byte, kept for ToString logging.
        /// </summary>
        public byte[] 完整帧 = new byte[0];

        public static List<byte> ReveBuffer = new List<byte>();
        public static bool 大端 = false;
        /// <summary>
        /// Header layout: bytes 0-1 header, 2-3 checksum, 4-5 length, 6-9 address, 10 direction, 11
        /// type, 12-13 offset. The length counts from the address onward, so it is 8 plus the data
        /// length.
        /// </summary>
        public static readonly int HeadLength = 14;

        public static EHead 默认帧头 = EHead.None;

        public CFrameVele()
        {

        }

        /// <summary>
        /// Sums every byte of length, address, direction, type, offset and data, truncated to 16
        /// bits. The header and the checksum field are excluded, matching how msg处理数据 computes it.
        /// </summary>
        public ushort 校验和()
        {
            List<byte> buffer = new List<byte>();
            CUtily.PutBytes(buffer, BitConverter.GetBytes(后面长度), 大端);
            CUtily.PutBytes(buffer, mIP地址, 大端);
            buffer.Add((byte)发送方向);
            buffer.Add((byte)数据类型);
            CUtily.PutBytes(buffer, BitConverter.GetBytes(数据偏移), 大端);
            buffer.AddRange(数据内容);
            return (ushort)buffer.Sum<byte>(x => x);
        }

        public static bool TryToFrame(byte[] bytes, out CFrameVele frame)
        {
            frame = null;
            ReveBuffer.AddRange(bytes);
            // Past 65535 bytes the buffer is cut at the next header found from offset 14 onward.
            if (ReveBuffer.Count > 65535)
            {
                for (int a = HeadLength; a + 1 < ReveBuffer.Count; a++)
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
            while (ReveBuffer.Count >= HeadLength)
            {
                if (BitConverter.ToUInt16(CUtily.GetBytes(ReveBuffer, 2, false, 大端), 0) != (ushort)默认帧头)
                    ReveBuffer.RemoveAt(0);
                else
                    break;
            }
            //帧头后面的长度不够，不要继续处理
            if (ReveBuffer.Count < HeadLength)
                return false;
            //--------------------------------
            CFrameVele result = new CFrameVele()
            {
                后面校验 = BitConverter.ToUInt16(CUtily.GetBytes(ReveBuffer, 2, false, 大端, 2), 0),
                后面长度 = BitConverter.ToUInt16(CUtily.GetBytes(ReveBuffer, 2, false, 大端, 4), 0),
                mIP地址 = CUtily.GetBytes(ReveBuffer, 4, false, 大端, 6),
                发送方向 = (EDir)ReveBuffer[10],
                数据类型 = (EDataType)ReveBuffer[11],
                数据偏移 = BitConverter.ToUInt16(CUtily.GetBytes(ReveBuffer, 2, false, 大端, 12), 0)
            };

            // Data length is the stored length minus the 8 bytes of address, direction, type and
            // offset; e.g. length 10 means two data bytes.
            int len = result.后面长度 - 8;
            // A length outside 0..2048 means the header match was accidental, so one byte is
            // dropped and the next call searches again.
            if (len > 2048 || len < 0)
            {
                ReveBuffer.RemoveRange(0, 1);
                return false;
            }
            if (ReveBuffer.Count < HeadLength + len)
                return false;
            result.数据内容 = new byte[len];
            ReveBuffer.CopyTo(HeadLength, result.数据内容, 0, len);
            result.完整帧 = ReveBuffer.Take(HeadLength + len).ToArray();
            // The frame bytes are removed before the checksum test, so a frame that fails the
            // check is logged and discarded rather than tried again.
            ReveBuffer.RemoveRange(0, HeadLength + len);
            ushort chsm = result.校验和();
            if (chsm != result.后面校验)
            {
                CFile.WriteLog(string.Format("收到数据帧，但帧校验（{0}）和计算检验（{1}）不一致：{2}", result.后面校验, chsm, result), false);
                return false;
            }

            frame = result;
            return true;
        }

        /// <summary>
        /// True only for a Mac-type set command at offset 2.
        /// </summary>
        public bool IsSetIpAddress()
        {
            return 数据类型 == EDataType.Mac && 数据偏移 == 2 && 发送方向 == EDir.Set;
        }

        private List<byte> msg处理数据
        {
            get
            {
                List<byte> 返回 = new List<byte>();
                CUtily.PutBytes(返回, mIP地址, 大端);
                返回.Add((byte)发送方向);
                返回.Add((byte)数据类型);
                CUtily.PutBytes(返回, BitConverter.GetBytes(数据偏移), 大端);
                返回.AddRange(数据内容);
                // Length is inserted in front of the body first, then the checksum is the byte sum
                // of length plus body, matching 校验和; the header goes in front last. Both values
                // are stored on the frame as a side effect.
                CUtily.InsertBytes(返回, BitConverter.GetBytes(后面长度 = (ushort)返回.Count), 大端);
                CUtily.InsertBytes(返回, BitConverter.GetBytes(后面校验 = (ushort) 返回.Sum<byte>(x => x)), 大端);
                CUtily.InsertBytes(返回, BitConverter.GetBytes((ushort)默认帧头), 大端);
                return 返回;
            }
        }

        public override string ToString()
        {
            return string.Format("{{帧头:{0} 校验:{1} 长度:{2} IP:{3} 方向:{4} ", 默认帧头, 后面校验, 后面长度, IP地址, CEnum.GetDesc(发送方向))
                + string.Format("说明:{0} 类型:{1} 偏移:{2} 内容:{3} Reveb:{4} 完整帧={5}}}", 说明, CEnum.GetDesc(数据类型), 数据偏移, CUtily.ToHexString(数据内容), 大端, CUtily.ToHexString(完整帧));
        }

        public CFrameVele Clone(string ip)
        {
            // The copy takes the given address instead of this frame's; length and checksum are
            // left for ToBytes to compute, and 完整帧 stays empty.
            return new CFrameVele()
            {
                IP地址 = ip,
                发送方向 = 发送方向,
                数据偏移 = 数据偏移,
                数据类型 = 数据类型,
                数据内容 = (byte[])数据内容.Clone(), 说明 = 说明, 超时毫秒 = 超时毫秒, 处理超时 = 处理超时, 重试次数 = 重试次数
            };
        }

        public override byte[] ToBytes()
        {
            return msg处理数据.ToArray<byte>();
        }

        public override bool NeedRemove()
        {
            // Every type except Mac lets the send queue swap this frame for a queued one with the
            // same address, direction, type and offset.
            return !(数据类型 == EDataType.Mac);
        }

        public override bool CanRemove(CFrame frame)
        {
            CFrameVele a = frame as CFrameVele;
            // Data is not compared, so a newer value for the same setting matches an older one.
            return this.IP地址 == a.IP地址 && this.发送方向 == a.发送方向 && this.数据类型 == a.数据类型 && this.数据偏移 == a.数据偏移;
        }

        public bool SameFun(CFrameVele frame)
        {
            // Same test as CanRemove; Add in the send queue uses it to drop older queued frames
            // for the same setting.
            return IP地址 == frame.IP地址 && 数据偏移 == frame.数据偏移 && 发送方向 == frame.发送方向 && 数据类型 == frame.数据类型;
        }
    };
}
