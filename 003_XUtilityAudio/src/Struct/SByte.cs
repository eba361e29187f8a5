using System.Collections.Generic;

namespace XUtility.Audio.Struct
{
    /// <summary>
    /// Base of the parameter structs: stuObj lists the members in the order they are pushed.
    /// </summary>
    public class SByte
    {
        public int Index { get; set; }

        protected List<SBase> stuObj = new List<SBase>();

        protected void Push(params SBase[] items)
        {
            stuObj.AddRange(items);
        }
    }
}
