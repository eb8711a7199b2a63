/*
 * Holds references to a reward's icon and value label and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardItem : MonoBehaviour
{
    public Image ImageIcon;
    public Text Textvalue;

    void Start()
    {
    }

    void Update()
    {

    }
}
