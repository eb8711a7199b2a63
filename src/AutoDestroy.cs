/*
 * Destroys its own GameObject DestructionTime seconds after each enable, using a coroutine that
 * waits and then calls Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float DestructionTime = 2f;

    private void OnEnable()
    {
        StartCoroutine(_Destroy());
    }

    private IEnumerator _Destroy()
    {
        yield return new WaitForSeconds(DestructionTime);
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
