/*
 * Stands in for Coffee.UIEffects.UIShiny, the UI effect component that plays a moving shine over a
 * graphic. The game only turns it on and off (enabled); nothing is drawn here.
 */
using UnityEngine;

namespace Coffee.UIEffects
{
    public class UIShiny : MonoBehaviour
    {
    }
}
