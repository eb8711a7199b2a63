/*
 * A component with empty Start and Update, adding no behaviour.
 */
using UnityEngine;
using DG.Tweening;
public class Projectile : MonoBehaviour
{
    private void Start()
    {
    }
    private void Update()
    {
    }

}
