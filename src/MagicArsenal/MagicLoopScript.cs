/*
 * Spawns chosenEffect at this object's position and rotation, destroys it after loopTimeLimit
 * seconds, then starts the next cycle.
 */
using System.Collections;
using UnityEngine;

namespace MagicArsenal
{
    public class MagicLoopScript : MonoBehaviour
    {
        public GameObject chosenEffect;
        public float loopTimeLimit = 2.0f;

        // Use this for initialization
        private void Start()
        {
            PlayEffect();
        }

        public void PlayEffect()
        {
            StartCoroutine("EffectLoop");
        }

        private IEnumerator EffectLoop()
        {
            GameObject effectPlayer = Instantiate(chosenEffect, transform.position, transform.rotation);
            yield return new WaitForSeconds(loopTimeLimit);
            Destroy(effectPlayer);
            // Each cycle starts a new coroutine, so a second outside call to PlayEffect runs a
            // parallel loop.
            PlayEffect();
        }
    }
}
