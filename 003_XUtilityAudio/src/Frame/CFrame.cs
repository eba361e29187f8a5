/*
 * Base for command frames: timeout and retry settings read by the send queue, and virtual hooks
 * for serialization and queue merging that subclasses override.
 */
namespace XUtility.Audio.Frame
{
    public class CFrame
    {
        public string 说明 { get; set; } = "";
        public int 超时毫秒 { get; set; } = 3000;//默认3s
        public bool 处理超时 { get; set; } = true;
        public int 重试次数 { get; set; } = 1;

        public virtual bool NeedRemove()
        {
            return false;
        }

        public virtual bool CanRemove(CFrame frame)
        {
            return false;
        }

        public virtual byte[] ToBytes()
        {
            return new byte[0];
        }

        public CFrame()
        {
            // Property initializers run before this body, so this gives 30000 / 3000 = 10 and
            // replaces the initial 1.
            重试次数 = 30000 / 超时毫秒;
        }

    };
}
