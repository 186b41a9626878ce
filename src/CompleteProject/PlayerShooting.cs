using UnityEngine;

namespace CompleteProject
{
    public class PlayerShooting : MonoBehaviour
    {
        // The gun's shot sound, on the gun's own GameObject.
        AudioSource gunAudio;

        void Awake()
        {
            gunAudio = GetComponent<AudioSource>();
        }

        public void Shoot()
        {
            gunAudio.Play();
        }
    }
}
