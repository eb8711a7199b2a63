/*
 * One mission row. SetCoin stores and shows the coin reward, and SetDone swaps the coin display
 * for the done marker and the star.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionItem : MonoBehaviour
{
    public TaskType TaskType;
    public Image ImageStar;
    public Text TextCoin;
    public GameObject GoDone;
    public GameObject GoCoin;


    [HideInInspector]
    public int Coin;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetCoin(int coin)
    {
        Coin = coin;
        TextCoin.text = coin + "";
    }

    public void SetDone(bool isDone)
    {
        GoDone.gameObject.SetActive(isDone);
        GoCoin.gameObject.SetActive(!isDone);
        ImageStar.gameObject.SetActive(isDone);
    }
}
