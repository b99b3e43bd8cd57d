/*
 * Plain data holder pairing an id with a type value.
 */
namespace Game.UI
{
    public class ChoseRoguelikeInfo
    {
        public int id;
        public int type;
    }
}
