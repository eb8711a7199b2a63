using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WingEffect : MonoBehaviour
{
    public Image WingL1;
    public Image WingL2;
    public Image WingR1;
    public Image WingR2;
    // Start is called before the first frame update
    void Start()
    {
        // Each wing swings back and forth forever, outer wings by 15 degrees and inner by 5,
        // mirrored on each side. This runs for the object's lifetime.
        WingL1.transform.DORotate(new Vector3(0, 0, 5), 1).SetLoops(-1,LoopType.Yoyo);
        WingR1.transform.DORotate(new Vector3(0, 0, -5), 1).SetLoops(-1, LoopType.Yoyo);
        WingL2.transform.DORotate(new Vector3(0, 0, 15), 1).SetLoops(-1, LoopType.Yoyo);
        WingR2.transform.DORotate(new Vector3(0, 0, -15), 1).SetLoops(-1, LoopType.Yoyo);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
