using UnityEngine;

namespace CompleteProject
{
    public class EnemyAttack : MonoBehaviour
    {
        // Damage added to every enemy's attack; GameElementsModifier sets it from arousal.
        public static int extraDamageArousal = 0;
    }
}
