/*
 * Star that hides a target, flies to it and then restores it. After the delay it jumps to a random
 * nearby spot, fades in, then grows to the target's size while moving to it and spinning. At the
 * end it restores the target's active state and destroys itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StarEffect : MonoBehaviour
{
	public Image ImageStar;

	// Use this for initialization
	private void Start()
	{
		this.ImageStar.color = new Color(1,1,1,0);
	}

	// Update is called once per frame
	private void Update()
	{
	}

	public void StartEffect(RectTransform target, float delay)
	{
		this.transform.localPosition = Vector2.zero;
		this.transform.localScale = Vector3.one;
		// Saves the target's state so it is restored as it was, not forced on.
		var wasActive = target.gameObject.activeInHierarchy;
		target.gameObject.SetActive(false);
		this.ImageStar.color = new Color(1, 1, 1, 0);
		DOTween.Sequence().AppendInterval(delay).AppendCallback(() =>
		{
			// Moves and resizes started from callbacks run outside the sequence's timing. Integer
			// Random.Range excludes the maximum, so x falls in -150 to 149.
			this.transform.DOLocalMove(new Vector2(Random.Range(-150, 150), Random.Range(-100, 100)), 0.2f);
		}).Append(this.ImageStar.DOFade(1f,0.2f)).AppendCallback(() =>
		{
			ImageStar.rectTransform.DOSizeDelta(target.sizeDelta, 1f);
			this.transform.DOMove(target.position, 0.7f).SetEase(Ease.InQuad).OnComplete(() => { GameController.AudioController.PlayOneShot("Audios/Effect/star"); });
		}).Append(this.transform.DORotate(new Vector3(0f, 0f, -360f), 1.2f, RotateMode.FastBeyond360)).OnComplete(() =>
		{
			target.gameObject.SetActive(wasActive);
			Destroy(this.gameObject);
		});
	}
}
