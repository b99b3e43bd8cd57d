/*
 * Alignment options: NONE 0, the four edges 1 to 4, CENTER 5, then the four corners 6 to 9.
 */
namespace Quick
{
    public enum AlignType
    {
        NONE,
        UP, DOWN, LEFT, RIGHT,
        CENTER,
        LEFT_UP, LEFT_DOWN, RIGHT_UP, RIGHT_DOWN
    }
}
