// Stand-in for the Thunder and Lightning asset: it counts the strikes asked for; nothing is drawn.
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    public class ThunderAndLightningScript : MonoBehaviour
    {
        public int strikes;
        public void CallIntenseLightning() { strikes++; }
    }
}
