/*
 * Models parameter blocks (CDelay, CEq, CPink, CGain, CHlpf, CLimiter, CXover) that convert
 * between comma-separated text through FromString and ToString, and a fixed binary record through
 * the Bytes property, while their JsonProperty value fields carry them to JSON. Reading Bytes
 * builds a fresh byte list. Assigning a list to Bytes consumes that record's bytes from the front
 * of the list, so several blocks can be decoded one after another from one shared buffer. Binary
 * reads and writes go through CBase helpers that honour the static Reveb byte-order flag. Text
 * goes through the unitity helpers, which write decimal points as dots and adapt them to the
 * culture when parsing. unitity also supplies hex formatting, byte reversal and
 * distance/delay/length conversions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace StructLibrary
{
    public static class unitity
    {
        #region 拼接hex string
        /// <summary>
        /// Formats bytes as two-digit uppercase hex joined by single spaces, stopping at count or
        /// at the array end. {0x0A, 0xFF} gives "0A FF", and an empty array gives "".
        /// </summary>
        public static string ToHexString(this byte[] buffer, int count = int.MaxValue)
        {
            List<string> strs = new List<string>();
            for (int i = 0; i < buffer.Length && i < count; i++)
            {
                strs.Add(buffer[i].ToString("X2"));
            }
            return string.Join(" ", strs.ToArray());
        }
        
        /// <summary>
        /// Inverse of ToHexString: trims the ends, splits on single spaces and parses each token as
        /// one base-16 byte, so "0A FF" gives {0x0A, 0xFF}.
        /// </summary>
        public static byte[] StringToHex(this string str)
        {
            List<byte> arr = new List<byte>();
            string[] tps = str.Trim().Split(' ');
            foreach (var c in tps)
            {
                arr.Add(Convert.ToByte(c, 16));

            }
            return arr.ToArray();
        }

        /// <summary>
        /// Returns a new array holding buffer[index .. index+count) in reverse order; inserting
        /// each byte at the front does the reversing, and the source array is not touched. With
        /// {1,2,3,4}, index 1 and count 2 the result is {3,2}. The loop also stops at the array
        /// end, so the default count runs to the end.
        /// </summary>
        public static byte[] Reverse(this byte[] buffer, int index = 0, int count = int.MaxValue)
        {
            List<byte> ret = new List<byte>();
            for (int i = index; i < buffer.Length && count > 0; i++,count--)
            {
                ret.Insert(0, buffer[i]);
            }
            return ret.ToArray();
        }
        /// <summary>
        /// Same reversal as Reverse, but writes the reversed bytes back over the same range and
        /// returns the original array, so the caller's buffer changes: {1,2,3,4} with index 1 and
        /// count 2 becomes {1,3,2,4}.
        /// </summary>
        public static byte[] Reverse2(this byte[] buffer, int index = 0, int count = int.MaxValue)
        {
            List<byte> ret = new List<byte>();
            for (int i = index; i < buffer.Length && count > 0; i++, count--)
            {
                ret.Insert(0, buffer[i]);
            }
            for (int i = 0; i < ret.Count; i++)
            {
                buffer[index + i] = ret[i];
            }
            return buffer;
        }

        #endregion

        #region cm ms 换算
        /// <summary>
        /// Divides centimetres by CMpMS (about 34.638 cm per ms), so 100 cm gives about 2.887 ms.
        /// </summary>
        public static decimal CM2MS(this decimal cm)
        {
            return cm / CMpMS();
        }
        public static decimal IN2MS(this decimal inc)
        {
            // Inches to centimetres before the cm-per-ms division, so 1 inch enters CM2MS as 2.54.
            return CM2MS(inc * 2.54m);
        }
        /// <summary>
        /// Inverse of CM2MS: 1 ms gives about 34.638 cm.
        /// </summary>
        public static decimal MS2CM(this decimal ms)
        {
            return CMpMS() * ms;
        }
        public static decimal MS2IN(this decimal ms)
        {
            // Delay time to inches, using the same 2.54 factor as IN2MS so the two stay inverse.
            return CMpMS() * ms / 2.54m;
        }
        public static decimal IN2FT(this decimal inc)
        {
            return inc / 12M;
        }
        public static decimal FT2IN(this decimal ft)
        {
            return ft * 12M;
        }
        public static decimal CM2M(this decimal cm)
        {
            return cm / 100m;
        }
        public static decimal M2CM(this decimal m)
        {
            return m * 100m;
        }
        /// <summary>
        /// 20.06 × √(273.15 + 25) ≈ 20.06 × 17.267 ≈ 346.38; dividing by 1000 and multiplying by
        /// 100 gives about 34.638 cm per ms. It is recomputed in double on each call and cast to
        /// decimal, so every conversion above carries double precision rather than exact decimal.
        /// </summary>
        static decimal CMpMS()
        {
            return (decimal)(20.06 * Math.Sqrt(273.15 + 25) / 1000 * 100);
        }
        #endregion

        #region 枚举转换成string
        /// <summary>
        /// Looks up the field named e.ToString() on e's runtime type (an enum member) and returns
        /// the text of its DescriptionAttribute, or e.ToString() when the member has none.
        /// </summary>
        public static string GetEnumDesc(this object e)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])e.GetType().GetField(e.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : e.ToString();
        }
        #endregion
        #region string恒等于float
        /// <summary>
        /// Used when writing text: turns decimal commas into dots, so a float rendered as "1,5"
        /// under a comma culture is stored as "1.5" and cannot collide with the comma field
        /// separator the ToString methods below use.
        /// </summary>
        public static string Douhao2Dian(this string value)
        {
            return value.Replace(',', '.');
        }
        /// <summary>
        /// Used before parsing: probes the current culture by formatting 1.2f, and if that output
        /// holds a comma, dots become commas so "1.5" parses as 1.5 there; otherwise the text is
        /// returned unchanged. Strings without dots, such as "True", pass through either way.
        /// </summary>
        public static string Dian2Douhao(this string value)
        {
            if (string.Format("{0}", 1.2f).Contains(','))
                return value.Replace('.', ',');
            return value;
        }
        #endregion
    }


    /// <summary>
    /// Base for the parameter blocks: holds the addressing they share (direction, channel, index)
    /// and the byte-order-aware helpers subclasses use to build and read their Bytes records.
    /// </summary>
    public class CBase
    {
        /// <summary>
        /// Static, so it switches byte order for every instance at once: when true, each multi-byte
        /// value is reversed after BitConverter produces it and before BitConverter reads it.
        /// </summary>
        public static bool Reveb;
        /// <summary>false打开事件，true关闭事件</summary>
        public static bool EventOff;

        /// <summary>
        /// The addressing fields here are JsonIgnore, so JSON carries only the subclasses'
        /// parameter values.
        /// </summary>
        [JsonIgnore]
        //----------DATA------------
        /// <summary>输入输出</summary>
        public EInOut InOut;
        [JsonIgnore]
        /// <summary>通道</summary>
        public byte Ch;
        [JsonIgnore]
        /// <summary>index</summary>
        public byte Index;
        [JsonIgnore]
        public ushort 数据偏移 { get; set; }
        /// <summary>
        /// Defaults to input direction, channel 0, index 0.
        /// </summary>
        public CBase() : this(EInOut.In, 0, 0) { }
        public CBase(EInOut input, byte channel, byte index)
        {
            InOut = input;
            Ch = channel;
            Index = index;
        }

        /// <summary>
        /// Appends the bytes in array order, so the first array byte is the first to be dequeued.
        /// </summary>
        protected void AddBuffer2Queue(Queue<byte> queue, byte[] buffer)
        {
            for (int i = 0; i < buffer.Length; i++)
            {
                queue.Enqueue(buffer[i]);
            }
        }
        #region convert byte[] to data
        /// <summary>
        /// Takes the first count bytes off the front of the list and removes them, so consecutive
        /// Get calls on one list read consecutive fields. The list must hold at least count bytes,
        /// or List.CopyTo throws. When Reveb is set, the taken bytes are returned reversed.
        /// </summary>
        public static byte[] CopyAndRemove(List<byte> buffer, int count)
        {
            byte[] bufferValue = new byte[count];
            buffer.CopyTo(0, bufferValue, 0, count);
            buffer.RemoveRange(0, count);
            return Reveb ? bufferValue.Reverse(0, int.MaxValue) : bufferValue;
        }
        /// <summary>
        /// Each Get reads one value through CopyAndRemove and so consumes exactly its size from the
        /// list front: 4 bytes for float and int, 2 for UInt16, 1 for byte and sbyte.
        /// </summary>
        public float GetFloat(List<byte> buffer)
        {
            return BitConverter.ToSingle(CopyAndRemove(buffer, 4), 0);
        }
        public UInt16 GetShort(List<byte> buffer)
        {
            return BitConverter.ToUInt16(CopyAndRemove(buffer, 2), 0);
        }
        public int GetInt(List<byte> buffer)
        {
            return BitConverter.ToInt32(CopyAndRemove(buffer, 4),  0);
        }
        public byte GetByte(List<byte> buffer)
        {
            return CopyAndRemove(buffer, 1)[0];
        }
        /// <summary>
        /// Reinterprets the byte as signed, so 0xFF gives -1.
        /// </summary>
        public sbyte GetSByte(List<byte> buffer)
        {
            return (sbyte)CopyAndRemove(buffer, 1)[0];
        }
        /// <summary>
        /// Write counterpart of the Get methods: appends the value's BitConverter bytes, reversed
        /// when Reveb is set, so a PushValue followed by the matching Get under the same Reveb
        /// setting round-trips. The overload follows the argument's static type, so a UInt16 writes
        /// 2 bytes and a float writes 4.
        /// </summary>
        protected void PushValue(float value, List<byte> buffer)
        {
            var f = BitConverter.GetBytes(value);
            buffer.AddRange(Reveb ? f.Reverse(0, int.MaxValue) : f);
        }
        protected void PushValue(UInt32 value, List<byte> buffer)
        {
            var f = BitConverter.GetBytes(value);
            buffer.AddRange(Reveb ? f.Reverse(0, int.MaxValue) : f);
        }
        protected void PushValue(int value, List<byte> buffer)
        {
            var f = BitConverter.GetBytes(value);
            buffer.AddRange(Reveb ? f.Reverse(0, int.MaxValue) : f);
        }
        protected void PushValue(UInt16 value, List<byte> buffer)
        {
            var f = BitConverter.GetBytes(value);
            buffer.AddRange(Reveb ? f.Reverse(0, int.MaxValue) : f);
        }

        /// <summary>
        /// The binary record of the block. In the base it is a plain stored list; the subclasses
        /// shown compute a fresh list on get and parse the assigned list on set.
        /// </summary>
        [JsonIgnore]
        public virtual List<byte> Bytes
        {
            get;
            set;
        }
        #endregion

        [JsonIgnore]
        public UInt16 InFun { get; set; }
        [JsonIgnore]
        public UInt16 OutFun { get; set; }
        /// <summary>
        /// Subclasses override this with a one-line label:value summary; the base returns an empty
        /// string.
        /// </summary>
        public virtual string ToHumanString()
        {
            return "";
        }
    }

    /*
    Delay 
    当前为延时的单位值、延时使能开关、
    */
    public class CDelay : CBase, IData
    {
        [JsonProperty("Ms")]
        public CObject<float> Ms = new CObject<float>(1000f, 0);
        [JsonProperty("En")]
        public CObject<byte> En = new CObject<byte>(1, 0);
        public CDelay() { }
        public CDelay(EInOut input, byte channel) : base(input, channel, 0) { }
        #region IData 成员
        /// <summary>
        /// Expects "ms,enabled", for example "12.5,True". Values are applied only after both fields
        /// parse, so a line with another field count or any bad field leaves the object unchanged.
        /// </summary>
        public void FromString(string line)
        {
            var a = line.Split(',');

            int i = 0;

            if (a.Length == 2)
            {
                float floatMs;
                if (float.TryParse(a[i++].Dian2Douhao(), out floatMs))
                {
                    bool b_Enabled;
                    if (bool.TryParse(a[i++].Dian2Douhao(), out b_Enabled))
                    {
                        this.Ms.Value = floatMs;
                        this.En.Enabled = b_Enabled;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the fields in the order FromString reads them, with dots as decimal points so the
        /// comma separator stays unambiguous.
        /// </summary>
        public override string ToString()
        {
            List<string> temp = new List<string>();
            temp.Add(Ms.Value.ToString().Douhao2Dian());
            temp.Add(En.Enabled.ToString().Douhao2Dian());
            return String.Join(",", temp);
        }
        /// <summary>
        /// Delegates to each CObject's CopyTo, pairing fields by name with the target instance.
        /// </summary>
        public void CopyTo(CDelay me)
        {
            Ms.CopyTo(me.Ms);
            En.CopyTo(me.En);
        }
        #endregion
        /// <summary>
        /// 8-byte record: Ms as a 4-byte float, En as one byte, then 3 zero bytes of padding.
        /// </summary>
        [JsonIgnore]
        public override List<byte> Bytes
        {
            get
            {
                List<byte> ret = new List<byte>();
                PushValue(Ms.Value, ret);

                ret.Add(En.Value);
                ret.AddRange(new byte[3]);

                return ret;
            }
            // Consumes the same 8 bytes from the front of the list in the same order and discards
            // the 3 padding bytes; the caller's list is shortened, leaving any following record at
            // its front.
            set
            {
                Ms.Value = GetFloat(value);
                En.Value = GetByte(value);
                value.RemoveRange(0, 3);

            }
        }
        public override string ToHumanString()
        {
            return String.Format("Ms:{0} Enabled:{1}", Ms.Value, En.Enabled);
        }
    }
    /*
    EQ 
    间隙、增益、Q值、频点、类型、使能、输入还是输出、通道
    */
    public class CEq : CBase, IData
    {
        [JsonProperty("Q")]
        public CObject<float> Q = new CObject<float>(15, 0.27f, 4.32f);
        [JsonProperty("Gain")]
        public CObject<float> Gain = new CObject<float>(15.0f, -15.0f, 0);
        [JsonProperty("Fc")]
        public CObject<UInt16> Fc = new CObject<UInt16>(22 * 1000, 20);
        [JsonProperty("Type")]        
        public CObject<byte> Type = new CObject<byte>(15, 0);
        [JsonProperty("En")]        
        public CObject<byte> En = new CObject<byte>(1, 0, 1);


        public CEq() { }
        /// <summary>
        /// Fc is set after the field initializers run, so the given frequency overrides the field's
        /// construction value.
        /// </summary>
        public CEq(UInt16 f,EInOut input, byte channel, byte index) : base(input, channel, index) { Fc.Value = f; }
        #region IData 成员

        /// <summary>
        /// Text order is type, gain, Q, fc, enabled, e.g. "3,-2.5,0.7,1000,True". All five must
        /// parse before any field is set, so a partial or malformed line changes nothing.
        /// </summary>
        public void FromString(string line)
        {
            var a = line.Split(',');

            int i = 0;

            if (a.Length == 5)
            {
                byte b_type;
                if (byte.TryParse(a[i++].Dian2Douhao(), out b_type))
                {
                    float f_gain;
                    if (float.TryParse(a[i++].Dian2Douhao(), out f_gain))
                    {
                        float f_q;
                        if (float.TryParse(a[i++].Dian2Douhao(), out f_q))
                        {
                            UInt16 f_hz;
                            if (UInt16.TryParse(a[i++].Dian2Douhao(), out f_hz))
                            {
                                bool b_Enabled;
                                if (bool.TryParse(a[i++].Dian2Douhao(), out b_Enabled))
                                {
                                    this.Type.Value = b_type;
                                    this.Gain.Value = f_gain;
                                    this.Q.Value = f_q;
                                    this.Fc.Value = f_hz;
                                    this.En.Enabled = b_Enabled;
                                }
                            }
                            
                        }
                        
                    }
                    
                }
                
            }
        }

        public override string ToString()
        {
            List<string> temp = new List<string>();
            temp.Add(Type.Value.ToString().Douhao2Dian());
            temp.Add(Gain.Value.ToString().Douhao2Dian());
            temp.Add(Q.Value.ToString().Douhao2Dian());
            temp.Add(Fc.Value.ToString().Douhao2Dian());
            temp.Add(En.Enabled.ToString().Douhao2Dian());
            return String.Join(",", temp);
        }
        public void CopyTo(CEq me)
        {
            Type.CopyTo(me.Type);
            Gain.CopyTo(me.Gain);
            Q.CopyTo(me.Q);
            Fc.CopyTo(me.Fc);
            En.CopyTo(me.En);
        }
        #endregion
        /// <summary>
        /// 12-byte record in a different order from the text: Q float (4), Gain float (4), Fc as
        /// UInt16 (2), Type (1), En (1), with no padding.
        /// </summary>
        [JsonIgnore]
        public override List<byte> Bytes
        {
            get
            {
                List<byte> ret = new List<byte>();

                PushValue(Q.Value, ret);
                PushValue(Gain.Value, ret);
                PushValue(Fc.Value, ret);

                ret.Add(Type.Value);
                ret.Add(En.Value);

                return ret;
            }
            // Reads back in the getter's order and consumes exactly 12 bytes.
            set
            {
                Q.Value = GetFloat(value);
                Gain.Value = GetFloat(value);
                Fc.Value = GetShort(value);

                Type.Value = GetByte(value);
                En.Value = GetByte(value);

            }
        }
        public override string ToHumanString()
        {
            return String.Format("Enabled:{0} Type:{1} Gain:{2} Q:{3} Fc:{4}", En.Enabled, Type.Value, Gain.Value, Q.Value, Fc.Value);

        }
    }
    /*
    pink 增益、使能、输入还是输出、通道
    */
    public class CPink : CBase, IData
    {
        [JsonProperty("Gain")]
        public CObject<float> Gain;
        [JsonProperty("Mute")]        
        public CObject<byte> Mute = new CObject<byte>(1, 0);

        public CPink()
        {
            Gain = new CObject<float>(Single.MaxValue, Single.MinValue, 0);
        }
        public CPink(EInOut input, byte channel, float max, float min, float value) : base(input, channel, 0)
        {
            Gain = new CObject<float>(max, min, value);
        }
        #region IData 成员

        /// <summary>
        /// Reads "gain,mute", e.g. "-6,False"; both must parse before Gain or Mute changes.
        /// </summary>
        public void FromString(string line)
        {
            var a = line.Split(',');

            int i = 0;

            if (a.Length == 2)
            {
                float f_gain;
                if (float.TryParse(a[i++].Dian2Douhao(), out f_gain))
                {
                    bool b_Enabled;
                    if (bool.TryParse(a[i++].Dian2Douhao(), out b_Enabled))
                    {
                        this.Gain.Value = f_gain;
                        this.Mute.Enabled = b_Enabled;
                    }

                }
            }
        }
        /// <summary>
        /// Position of Gain within its range as a fraction: with Max 10, Min -10 and Value 0 the
        /// result is 0.5.
        /// </summary>
        public float Percent
        {
            get { return (Gain.Value - Gain.Min) / (Gain.Max - Gain.Min); }
        }
        public override string ToString()
        {
            List<string> temp = new List<string>();
            temp.Add(Gain.Value.ToString().Douhao2Dian());
            temp.Add(Mute.Enabled.ToString().Douhao2Dian());
            return String.Join(",", temp);
        }
        public void CopyTo(CPink me)
        {
            Gain.CopyTo(me.Gain);
            Mute.CopyTo(me.Mute);
        }
        #endregion
        /// <summary>
        /// 8-byte record: Gain float, Mute byte, 3 zero padding bytes. The setter consumes all 8
        /// and drops the padding.
        /// </summary>
        [JsonIgnore]
        public override List<byte> Bytes
        {
            get
            {
                List<byte> ret = new List<byte>();
                PushValue(Gain.Value, ret);
                ret.Add(Mute.Value);
                ret.AddRange(new byte[3]);
                return ret;
            }
            set
            {
                Gain.Value = GetFloat(value);
                Mute.Value = GetByte(value);
                value.RemoveRange(0, 3);
            }
        }
        public override string ToHumanString()
        {
            return String.Format("Vol:{0} Mute:{1}", Gain.Value, Mute.Enabled);
        }
    }
    public class CGain : CBase, IData
    {
        [JsonProperty("Gain")]
        public CObject<float> Gain;
        [JsonProperty("Mute")]
        public CObject<byte> Mute = new CObject<byte>(1, 0);
        [JsonProperty("Pol_")]        
        public CObject<byte> Pol_ = new CObject<byte>(1, 0);
                    
        /// <summary>
        /// Only constructor, so every CGain is built with explicit gain limits and a start value.
        /// </summary>
        public CGain(EInOut input, byte channel, float max, float min, float value) : base(input, channel, 0)
        {
            Gain = new CObject<float>(max, min, value);
        }
        #region IData 成员
        /// <summary>
        /// Reads "gain,mute,polarity", e.g. "0,False,True"; all three must parse before anything is
        /// set.
        /// </summary>
        public void FromString(string line)
        {
            var a = line.Split(',');

            int i = 0;

            if (a.Length == 3)
            {
                float f_gain;
                if (float.TryParse(a[i++].Dian2Douhao(), out f_gain))
                {
                    bool b_Mute;
                    if (bool.TryParse(a[i++].Dian2Douhao(), out b_Mute))
                    {
                        bool b_pol;
                        if (bool.TryParse(a[i++].Dian2Douhao(), out b_pol))
                        {
                            this.Gain.Value = f_gain;
                            this.Mute.Enabled = b_Mute;
                            this.Pol_.Enabled = b_pol;
                        }
                    }
                }
            }
        }

        public override string ToString()
        {
            List<string> temp = new List<string>();
            temp.Add(Gain.Value.ToString().Douhao2Dian());
            temp.Add(Mute.Enabled.ToString().Douhao2Dian());
            temp.Add(Pol_.Enabled.ToString().Douhao2Dian());
            return String.Join(",", temp);
        }
        public void CopyTo(CGain me)
        {
            Gain.CopyTo(me.Gain);
            Mute.CopyTo(me.Mute);
            Pol_.CopyTo(me.Pol_);
        }
        #endregion
        /// <summary>
        /// 8-byte record where Pol_ precedes Mute, the reverse of the text order: Gain float, Pol_,
        /// Mute, then 2 padding bytes. The setter consumes the same 8.
        /// </summary>
        public override List<byte> Bytes
        {
            get
            {
                List<byte> ret = new List<byte>();
                PushValue(Gain.Value, ret);
                ret.Add(Pol_.Value);
                ret.Add(Mute.Value);
                ret.AddRange(new byte[2]);
                return ret;
            }
            set
            {
                Gain.Value = GetFloat(value);
                Pol_.Value = GetByte(value);
                Mute.Value = GetByte(value);
                value.RemoveRange(0, 2);
            }
        }
        public override string ToHumanString()
        {
            return String.Format("Vol:{0} Mute:{1} Pol-:{2}", Gain.Value, Mute.Enabled, Pol_.Enabled);
        }
    }
    /*
    hlpf 频点、类型、使能、输入还是输出、通道
    */
    public class CHlpf : CBase, IData
    {
        /// <summary>
        /// Static limits used by each CHlpf's Fc initializer and by CXover for its default
        /// frequencies. As mutable statics, a change affects only objects created afterwards.
        /// </summary>
        public static UInt16 MAX_FC = 22 * 1000;
        public static UInt16 MIN_FC = 20;


        [JsonProperty("Fc")]
        public CObject<UInt16> Fc = new CObject<UInt16>(MAX_FC, MIN_FC);
        [JsonProperty("Type")]       
        public CObject<byte> Type = new CObject<byte>(15, 0, 2);
        [JsonProperty("En")]       
        public CObject<byte> En = new CObject<byte>(1, 0, 1);

        public CHlpf() { }
        public CHlpf(UInt16 f, EInOut input, byte channel, byte index) : base(input, channel, index) { Fc.Value = f; }
        #region IData 成员

        /// <summary>
        /// Reads "type,fc,enabled", e.g. "2,80,True"; all three must parse, or nothing changes.
        /// </summary>
        public void FromString(string line)
        {
            var a = line.Split(',');

            int i = 0;

            if (a.Length == 3)
            {
                byte b_type;
                if (byte.TryParse(a[i++].Dian2Douhao(), out b_type))
                {
                    UInt16 f_hz;
                    if (UInt16.TryParse(a[i++].Dian2Douhao(), out f_hz))
                    {
                        bool b_Enabled;
                        if (bool.TryParse(a[i++].Dian2Douhao(), out b_Enabled))
                        {
                            this.Type.Value = b_type;
                            this.Fc.Value = f_hz;
                            this.En.Enabled = b_Enabled;
                        }
                    }
                }
            }
        }

        public override string ToString()
        {
            List<string> temp = new List<string>();
            temp.Add(Type.Value.ToString().Douhao2Dian());
            temp.Add(Fc.Value.ToString().Douhao2Dian());
            temp.Add(En.Enabled.ToString().Douhao2Dian());
            return String.Join(",", temp);
        }
        public void CopyTo(CHlpf me)
        {
            Fc.CopyTo(me.Fc);
            Type.CopyTo(me.Type);
            En.CopyTo(me.En);
        }
        #endregion
        /// <summary>
        /// 4-byte record: Fc as UInt16 (2 bytes, reversed when Reveb is set), then Type and En,
        /// with no padding. The setter consumes the same 4.
        /// </summary>
        [JsonIgnore]
        public override List<byte> Bytes
        {
            get
            {
                List<byte> ret = new List<byte>();
                PushValue(Fc.Value, ret);
                ret.Add(Type.Value);
                ret.Add(En.Value);

                return ret;
            }
            set
            {
                Fc.Value = GetShort(value);
                Type.Value = GetByte(value);
                En.Value = GetByte(value);
            }
        }
        public override string ToHumanString()
        {
            return String.Format("Enabled:{0} Type:{1} Fc:{2}", En.Enabled, Type.Value, Fc.Value);
        }
    }
    public class CLimiter : CBase, IData
    {
        [JsonProperty("Threshole")]               
        public CObject<float> Threshole = new CObject<float>(100f, -80f, 0);
        [JsonProperty("Attack")]    
        public CObject<float> Attack = new CObject<float>(5000f, 1f, 100f);
        [JsonProperty("Release")]    
        public CObject<float> Release = new CObject<float>(5000f, 1f, 10f);
        [JsonProperty("Ratio")]    
        public CObject<float> Ratio = new CObject<float>(100f, 1);
        [JsonProperty("En")]    
        public CObject<byte> En = new CObject<byte>(1, 0);
        public CLimiter() { }
        public CLimiter(EInOut input, byte channel) : base(input, channel, 0) { }

        #region IData 成员
        /// <summary>
        /// Text order is threshold, attack, release, ratio, enabled; all five must parse before any
        /// field is set.
        /// </summary>
        public void FromString(string line)
        {
            var a = line.Split(',');

            int i = 0;

            if (a.Length == 5)
            {
                float f_Threshole;
                if (float.TryParse(a[i++].Dian2Douhao(), out f_Threshole))
                {
                    float f_Attack;
                    if (float.TryParse(a[i++].Dian2Douhao(), out f_Attack))
                    {
                        float f_Release;
                        if (float.TryParse(a[i++].Dian2Douhao(), out f_Release))
                        {
                            float f_Ratio;
                            if (float.TryParse(a[i++].Dian2Douhao(), out f_Ratio))
                            {
                                bool b_Enabled;
                                if (bool.TryParse(a[i++].Dian2Douhao(), out b_Enabled))
                                {
                                    this.Threshole.Value = f_Threshole;
                                    this.Attack.Value = f_Attack;
                                    this.Release.Value = f_Release;
                                    this.Ratio.Value = f_Ratio;
                                    this.En.Enabled = b_Enabled;
                                }
                            }
                        }
                    }
                }
            }
        }

        public override string ToString()
        {
            List<string> temp = new List<string>();
            temp.Add(Threshole.Value.ToString().Douhao2Dian());
            temp.Add(Attack.Value.ToString().Douhao2Dian());
            temp.Add(Release.Value.ToString().Douhao2Dian());
            temp.Add(Ratio.Value.ToString().Douhao2Dian());
            temp.Add(En.Enabled.ToString().Douhao2Dian());
            return String.Join(",", temp);
        }
        public void CopyTo(CLimiter me)
        {
            Threshole.CopyTo(me.Threshole);
            Attack.CopyTo(me.Attack);
            Release.CopyTo(me.Release);
            Ratio.CopyTo(me.Ratio);
            En.CopyTo(me.En);
        }
        #endregion
        /// <summary>
        /// 20-byte record whose order differs from the text: Threshole, Ratio, Attack and Release
        /// as 4-byte floats, En, then 3 padding bytes. The setter consumes the same 20.
        /// </summary>
        [JsonIgnore]
        public override List<byte> Bytes
        {
            get
            {
                List<byte> ret = new List<byte>();
                PushValue(Threshole.Value, ret);
                PushValue(Ratio.Value, ret);
                PushValue(Attack.Value, ret);
                PushValue(Release.Value, ret);
                ret.Add(En.Value);
                ret.AddRange(new byte[3]);
                return ret;
            }
            set
            {
                Threshole.Value = GetFloat(value);
                Ratio.Value = GetFloat(value);
                Attack.Value = GetFloat(value);
                Release.Value = GetFloat(value);
                En.Value = GetByte(value);
                value.RemoveRange(0, 3);
            }
        }
        public override string ToHumanString()
        {
            return String.Format("Threshole:{0} Ratio:{1} Attack:{2} Release:{3} Enabled:{4}", Threshole.Value, Ratio.Value, Attack.Value, Release.Value, En.Enabled);
        }
    }

    public class CXover : CBase, IData
    {
        /// <summary>
        /// Holds the same two instances as Lpf and Hpf, in that order, so changes made through the
        /// array reach those fields.
        /// </summary>
        public CHlpf[] ListCHlpf;

        public CHlpf Lpf;
        public CHlpf Hpf;
        /// <summary>
        /// Lpf starts at MAX_FC with index 0 and Hpf at MIN_FC with index 1, both sharing this
        /// object's direction and channel.
        /// </summary>
        public CXover(EInOut input, byte channel) : base(input, channel, 0)
        {
            Lpf = new CHlpf(CHlpf.MAX_FC, input, channel, 0);
            Hpf = new CHlpf(CHlpf.MIN_FC, input, channel, 1);
            ListCHlpf = new CHlpf[2] { Lpf, Hpf };
        }
        #region IData 成员
        /// <summary>
        /// Expects the two filters' own text joined by ';', e.g. "2,22000,True;2,20,True". Each
        /// half goes to CHlpf.FromString, so one half can apply while the other is rejected, and a
        /// line without exactly one ';' is ignored.
        /// </summary>
        public void FromString(string line)
        {
            var a = line.Split(';');
            int i = 0;
            if (a.Length == 2)
            {
                Lpf.FromString(a[i++]);
                Hpf.FromString(a[i++]);
            }
        }

        public override string ToString()
        {
            List<string> temp = new List<string>();
            temp.Add(Lpf.ToString());
            temp.Add(Hpf.ToString());
            return String.Join(";", temp);
        }
        public void CopyTo(CXover me)
        {
            Lpf.CopyTo(me.Lpf);
            Hpf.CopyTo(me.Hpf);
        }
        #endregion

        /// <summary>
        /// The getter appends Hpf's 4-byte record to Lpf's, giving 8 bytes; appending is possible
        /// because Lpf's getter returns a fresh list. The setter hands the same list to both
        /// filters in turn: Lpf consumes the first 4 bytes, leaving Hpf's 4 at the front.
        /// </summary>
        public override List<byte> Bytes
        {
            get
            {
                var ret = Lpf.Bytes;
                ret.AddRange(Hpf.Bytes);
                return ret;
            }
            set
            {
                Lpf.Bytes = value;
                Hpf.Bytes = value;
            }
        }
        /// <summary>
        /// Lists Hpf before Lpf, the reverse of the text and binary order, on two lines.
        /// </summary>
        public override string ToHumanString()
        {
            string ret = "Band-Hpf " + Hpf.ToHumanString();
            ret += "\n";
            ret += "Band-Lpf " + Lpf.ToHumanString();
            return ret;
        }
    }

    public enum EInOut : byte
    {
        In = 0,
        Out = 1,
        Spk = 2,
    }
    /// <summary>
    /// 数据方向
    /// </summary>
    public enum EDir : byte
    {
        Set = 0,
        Get = 1,
        Ack = 2,

    }
    /// <summary>
    /// Text-parsing contract. The implementers shown split comma-separated fields (or ';'-separated
    /// halves in CXover) and ignore lines of the wrong shape.
    /// </summary>
    public interface IData
    {
        void FromString(string line);
    }
}
