/*
 * Holds inspector-assigned references to a localized description and twelve TextMeshPro labels:
 * damage, range, fire rate and cost, three numbered labels each, with no behaviour of its own.
 */
using UnityEngine;

using I2.Loc;
using TMPro;

namespace Dig
{
    public class HelpCardTowerDetails : MonoBehaviour
    {

        public Localize Description;

        public TextMeshPro Damage1;
        public TextMeshPro Damage2;
        public TextMeshPro Damage3;

        public TextMeshPro Range1;
        public TextMeshPro Range2;
        public TextMeshPro Range3;

        public TextMeshPro FireRate1;
        public TextMeshPro FireRate2;
        public TextMeshPro FireRate3;

        public TextMeshPro Cost1;
        public TextMeshPro Cost2;
        public TextMeshPro Cost3;
    }
}
