/*
 * Timed shield that follows the main fighter. ActiveShield moves it onto the fighter, shows it and
 * makes the fighter immortal for TimeShield seconds. Update keeps it on the fighter, shows the
 * time left as a percentage and, at zero, hides it and ends immortality.
 */
using UnityEngine;

public class Shield : MonoBehaviour
{
    public TextMesh TextValue;
    public Player Player;
    private float _blockTime;
    public float TimeShield = 3;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (_blockTime > 0 && gameObject.activeInHierarchy)
        {
            transform.position = Player.MainFighter.transform.position;
            _blockTime -= Time.deltaTime;
            TextValue.text = (int)((_blockTime / TimeShield) * 100) + "%";

            if (_blockTime <= 0)
            {
                _blockTime = 0;
                gameObject.SetActive(false);
                Player.MainFighter.IsImmortal = false;
            }
        }
    }

    public void ActiveShield()
    {
        transform.position = Player.MainFighter.transform.position;
        gameObject.SetActive(true);
        _blockTime = TimeShield;
        Player.MainFighter.IsImmortal = true;
    }
}
