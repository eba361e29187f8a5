/*
 * Lists selectable band items; None comes first, so its value is 0.
 */
namespace XUtility.Audio.Draw
{
    public enum EBandSelectType
    {
        None,
        HLpf,
        Q,
        EQ,
    }
}
