/*
 * Holds a comparable value that is clamped twice: Max and Min set the outer range, LBound and
 * UBound set a narrower window inside it, and Value is kept within that window. The constructors
 * set Max and Min, copy them into the window with ResetBound, and then assign the value through
 * the clamping setter. Only Value is written to JSON.
 */
using System;
using System.Linq;
using System.Security.Permissions;
using Newtonsoft.Json;

namespace StructLibrary
{
    //没有调用ResetBound()要错误
    public class CObject<T> where T : IComparable
    {
        T mVal;
        T mLowBound;
        T mUpBound;

        [JsonIgnore]
        public T Max { get; set; }
        [JsonIgnore]
        public T Min { get; set; }
        [JsonProperty("Value")]
        public T Value
        {
            set
            {
                // With a window of 2..8, setting 10 stores 8 and setting 1 stores 2.
                T v = value.CompareTo(mLowBound) < 0 ? mLowBound : value;
                v = v.CompareTo(mUpBound) > 0 ? mUpBound : v;
                mVal = v;
            }
            get
            {
                return mVal;
            }
        }

        [JsonIgnore]
        public bool Enabled
        {
            // Max counts as on and any other value as off; the setter writes mVal directly,
            // without the window clamp.
            set { mVal = value ? Max : Min; }
            get { return mVal.CompareTo(Max) == 0; }
        }

        public CObject(T max, T min, T val)
        {
            Max = max;
            Min = min;
            // The window has to exist before Value is set, because the Value setter clamps against
            // it.
            ResetBound();
            Value = val;
        }

        public CObject(T max, T min)
        {
            Max = max;
            Min = min;
            ResetBound();
            Value = min;
        }

        public void ResetBound()
        {
            // Later changes to Max or Min only reach the window when this runs again.
            UBound = Max;
            LBound = Min;
        }

        [JsonIgnore]
        public T LBound
        {
            set
            {
                // Keeps the window inside Min..Max.
                T v = value.CompareTo(this.Min) < 0 ? this.Min : value;
                v = v.CompareTo(this.Max) > 0 ? this.Max : v;

                mLowBound = v;
            }
            get { return mLowBound; }
        }

        [JsonIgnore]
        public T UBound
        {
            set
            {
                T v = value.CompareTo(this.Min) < 0 ? this.Min : value;
                v = v.CompareTo(this.Max) > 0 ? this.Max : v;

                mUpBound = v;
            }
            get { return mUpBound; }
        }

        public void CopyTo(CObject<T> to)
        {
            // This goes through the target's setter, so the value is clamped to the target's own
            // window.
            to.Value = Value;
        }

        public string ToHumanString()
        {
            return string.Format("{{Max:{0} Min:{1} UBound:{2} LBound:{3} Value:{4}}}",
                this.Max, this.Min, UBound, LBound, Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

}
