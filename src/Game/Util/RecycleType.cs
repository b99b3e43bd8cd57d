/*
 * Recycle modes None, Auto, Time and Complete, valued 0 to 3.
 */
namespace Game.Util
{
    // 回收类型
    public enum RecycleType
    {
        None,Auto,Time,Complete
    }
}
