/*
 * Loop kinds None, Loop and LastLoop, valued 0, 1 and 2.
 */
namespace Game.Util
{
    /// <summary>
    /// 循环的类型
    /// </summary>
    public enum LoopType
    {
        None, Loop, LastLoop
    }
}
