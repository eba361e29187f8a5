/*
 * Declares the touch action kinds and a handler delegate that receives a sender and
 * TouchActionEventArgs.
 */
namespace XUtility.Audio.Draw
{
    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled,
        Wheeled
    }
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
}
