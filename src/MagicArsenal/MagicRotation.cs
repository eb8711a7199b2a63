/*
 * Rotates the object every frame by rotateVector degrees per second around its own axes or the
 * world axes, chosen by rotateSpace.
 */
using UnityEngine;

namespace MagicArsenal
{
    public class MagicRotation : MonoBehaviour
    {
        [Header("Rotate axises by degrees per second")]
        public Vector3 rotateVector = Vector3.zero;

        public enum spaceEnum { Local, World };
        public spaceEnum rotateSpace;

        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
            if (rotateSpace == spaceEnum.Local)
            {
                // Transform.Rotate defaults to Space.Self, so Local turns the object around its
                // own axes.
                transform.Rotate(rotateVector * Time.deltaTime);
            }

            if (rotateSpace == spaceEnum.World)
            {
                transform.Rotate(rotateVector * Time.deltaTime, Space.World);
            }
        }
    }
}
