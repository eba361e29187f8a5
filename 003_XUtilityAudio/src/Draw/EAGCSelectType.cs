/*
 * Lists selectable AGC items; None comes last, so its value is 4.
 */
namespace XUtility.Audio.Draw
{
    public enum EAGCSelectType
    {
        Ratio1,
        Threshole1,
        Threshole2,
        Ratio2,
        None,
    }
}
