/*
 * After TimeDelay seconds, tweens the z angle to a random value between From and To over Speed
 * seconds, then repeats immediately with a new angle.
 */
using DG.Tweening;
using UnityEngine;

public class RandomRotate : MonoBehaviour
{
    public float From;
    public float To;
    public float TimeDelay;
    public float Speed = 0.5f;

    void Start()
    {
        Rotate(TimeDelay);
    }


    void Rotate(float timeDelay)
    {
        transform.DORotate(new Vector3(0f, 0f, Random.Range(From, To)), Speed,
            RotateMode.Fast).SetDelay(timeDelay).OnComplete(() => Rotate(0f));
    }

    void Update()
    {

    }
}
