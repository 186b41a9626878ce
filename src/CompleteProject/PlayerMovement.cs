using UnityEngine;

namespace CompleteProject
{
    public class PlayerMovement : MonoBehaviour
    {
        // The player's speed, which GameElementsModifier sets from valence.
        public float speed = 6f;
    }
}
