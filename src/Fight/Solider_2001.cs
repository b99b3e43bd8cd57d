/*
 * A soldier type that adds nothing to SoliderBase's behaviour.
 */
using UnityEngine;
using Game;

namespace Fight
{
    public class Solider_2001 : SoliderBase
    {
        public Solider_2001(SoliderModel model) : base(model)
        {
        }
    }
}
