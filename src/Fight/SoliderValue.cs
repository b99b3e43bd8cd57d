/*
 * The config rows a soldier in a fight reads: SoliderM (numbers; a copy, since the hero rewrites
 * attackType from its weapon) and SoliderV (talk and sound names). Made by DataUtil.GetSoliderValue.
 */
namespace Fight
{
    public class SoliderValue
    {
        public SoliderM soliderm;
        public SoliderV soliderv;
    }
}
