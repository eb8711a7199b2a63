using UnityEngine;

namespace MagicArsenal
{
    /// <summary>
    /// Dims the Light linearly from its starting intensity to zero over life seconds.
    /// </summary>
    public class MagicLightFade : MonoBehaviour
    {
        [Header("Seconds to dim the light")]
        public float life = 0.2f;
        public bool killAfterLife = true;

        private Light fadingLight;
        private float initIntensity;

        // Use this for initialization
        private void Start()
        {
            // Without a Light, fadingLight stays unset; Update checks for the component before touching it.
            if (gameObject.GetComponent<Light>())
            {
                fadingLight = gameObject.GetComponent<Light>();
                initIntensity = fadingLight.intensity;
            }
            else
            {
                print("No light object found on " + gameObject.name);
            }
        }

        // Update is called once per frame
        private void Update()
        {
            if (gameObject.GetComponent<Light>())
            {
                // Each frame removes the share of the start intensity that deltaTime is of life:
                // life 0.2, intensity 1, 0.05 s removes 0.25.
                fadingLight.intensity -= initIntensity * (Time.deltaTime / life);

                if (killAfterLife)
                {
                    if (fadingLight.intensity <= 0)
                    {
                        Destroy(gameObject);
                    }
                }
            }
        }
    }
}
