using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpEffect : MonoBehaviour
{
    public Image Image;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Fades to half alpha in 0.1 s, holds for 0.3 s, fades out in 0.1 s, then destroys itself at
    /// 0.5 s.
    /// </summary>
    public void StartEffect(Vector3 position)
    {
        DOTween.Sequence().Append(Image.DOFade(0.5f, 0.1f))
            .AppendInterval(0.3f)
            .Append(Image.DOFade(0f, 0.1f))
            .OnComplete(() => { Destroy(gameObject); });
        // This must come before the move so that the 50-unit rise over 0.5 s starts from the new
        // local position.
        gameObject.transform.position = new Vector2(position.x, position.y + 0.5f);
        gameObject.transform.DOLocalMoveY(gameObject.transform.localPosition.y + 50f, 0.5f);
    }
}
