using UnityEngine;
using System.Collections;

public class HPBar : MonoBehaviour 
{
    private float _maxWidth;

    public SpriteRenderer SpriteRenderer;

    void Awake () 
    {
       // Records the full sprite width. The bar then starts hidden.
       _maxWidth = SpriteRenderer.size.x; 

       gameObject.SetActive(false);
    }

    void Update () 
    {

    }

    public void SetPercent(float percent)
    {
        // percent is on a 0–100 scale, so 50 gives half of the recorded width.
        SpriteRenderer.size = new Vector2(percent * _maxWidth / 100, SpriteRenderer.size.y);

        gameObject.SetActive(true);

        // The hide coroutine can only start if the bar is active in the hierarchy. Each call
        // starts it again, so the bar hides two seconds after the last hit.
        if (gameObject.activeInHierarchy)
        {
            StopAllCoroutines();
            StartCoroutine(Hide());
        }
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(2);
        
        gameObject.SetActive(false);   
    }
}
