/*
 * Moves GoEffect around the ListPoints path forever at a constant speed: it jumps to the first
 * point, and each leg's tween lasts that leg's length divided by Speed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RoundImageEffect : MonoBehaviour
{
    public GameObject GoEffect;  
    public float Speed;

    public Transform[] ListPoints;
    // Start is called before the first frame update
    void Start()
    {
        var sequence = DOTween.Sequence();
        GoEffect.transform.localPosition = ListPoints[0].transform.localPosition;
        for (int i = 1; i < ListPoints.Length; i++)
        {
            // Points (0,0) to (30,40) at Speed 100 give a 50-unit leg lasting 0.5 s; z is dropped
            // when the positions become Vector2.
            sequence.Append(GoEffect.transform.DOLocalMove(ListPoints[i].transform.localPosition,Distance(ListPoints[i-1].transform.localPosition,ListPoints[i].transform.localPosition)/Speed));
        }
        sequence.SetLoops(-1);
    }

    private float Distance(Vector2 pos1, Vector2 pos2)
    {
        return Mathf.Sqrt((pos1.x - pos2.x) * (pos1.x - pos2.x) + (pos1.y - pos2.y) * (pos1.y - pos2.y));
    }

    // Update is called once per frame
    void Update()
    {
    }
}
