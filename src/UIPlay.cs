/*
 * Controls the play-screen HUD. It wires the pause, power-core skill and one-shot booster buttons,
 * shows quest panels, the revive countdown, the defeat banner and the boss warning, and mirrors
 * the endless kill count every frame. Pausing sets Time.timeScale to 0 and the state to PAUSE. The
 * countdown runs on unscaled time so it can tick while paused, and its last step calls
 * PlayController.Resume. The skill button reads _skillCooldown, which only SetSkillCooldownTime
 * writes. The first-time-open flag hides the pause button, the power-core button and the boss
 * banner.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIPlay : BaseController
{
    #region PUBLIC MEMBERS

    public Button ButtonPause;
    public UIHPBar UIHPBar;
    public BossIncoming BossIncoming;
    public Button ButtonActivePowercore;
    public Button ButtonBoosterShield;
    public Button ButtonBoosterClear;
    public Image Defeat;
    public Image ImageReload;
    public Sprite[] BuffSprites;
    public Image ImageAvtar;
    public Text TextCountDown;
    public QuestInGame[] QuestInGames;
    public Text TextEnermyKill;
    public Image ImageTop;
    public Image ImageBot;

    #endregion

    #region PRIVATE MEMBERS

    private float _skillCooldown;

    #endregion

    #region PRIVATE METHODS

    void Start()
    {
        ButtonPause.onClick.AddListener(delegate
        {
            // Pausing only happens from PLAYING, so taps while already paused or in another state
            // do nothing.
            if (PlayController.GameStatus == PlayController.Game_Status.PLAYING)
            {
                Time.timeScale = 0;
                PlayController.GameStatus = PlayController.Game_Status.PAUSE;
                GameController.DialogManager.DialogPause.Show();
            }
        });
        ButtonActivePowercore.onClick.AddListener(delegate
        {
            // _skillCooldown comes from SetSkillCooldownTime; any value above 0 blocks the skill.
            if (_skillCooldown <= 0)
            {
                PlayController.Player.PowerCore.ActiveSkill();
            }
        });
        // Booster flags 4 and 5 gate these buttons. Each button hides itself on use, so each
        // booster fires at most once per Start.
        ButtonBoosterShield.gameObject.SetActive(DataManager.Instance.ListBoosters[4]);
        ButtonBoosterClear.gameObject.SetActive(DataManager.Instance.ListBoosters[5]);
        ButtonBoosterShield.onClick.AddListener(delegate
        {
            ButtonBoosterShield.gameObject.SetActive(false);
            PlayController.Player.Shield.ActiveShield();
        });
        ButtonBoosterClear.onClick.AddListener(delegate
        {
            ButtonBoosterClear.gameObject.SetActive(false);
            PlayController.Player.ActiveClearEnemy();
            // The game is left running at 0.2 speed after the clear.
            Time.timeScale = 0.2f;
        });

        ButtonPause.gameObject.SetActive(!Preference.Instance.DataGame.IsFirstTimeOpen);

        TextEnermyKill.transform.parent.gameObject.SetActive(DataManager.Instance.MatchData.IsEndless);
    }

    public void Open()
    {
        var infos = DataManager.Instance.Get3QuestInfos();

        // infos must have at least QuestInGames.Length entries. Panel i opens after 0.2 + 0.3·i
        // seconds: 0.2, 0.5 and 0.8 s for three panels.
        for (var i = 0; i < QuestInGames.Length; i++)
        {
            if (infos[i].IsIngame && !DataManager.Instance.MatchData.IsEndless && !infos[i].IsDone)
            {
                QuestInGames[i].Open(infos[i], 0.2f + 0.3f * i);
            }
            else
            {
                // Unused panels are destroyed outright, so a later call would touch destroyed
                // objects.
                Destroy(QuestInGames[i].gameObject);
            }
        }
    }

    public void ShowCountDown()
    {
        TextCountDown.text = "3";
        TextCountDown.transform.parent.gameObject.SetActive(true);

        // Shows 3, 2 and 1 one second apart on unscaled time. After 3 s it plays the revive sound,
        // hides the counter and resumes play.
        DOTween.Sequence()
            .AppendInterval(1f).AppendCallback(delegate
            {
                TextCountDown.text = "2";
            })
            .AppendInterval(1f)
            .AppendCallback(delegate
            {
                TextCountDown.text = "1";
            }).AppendInterval(1f).AppendCallback(delegate
            {
                GameController.AudioController.PlayOneShot("Audios/Effect/revive");
                TextCountDown.transform.parent.gameObject.SetActive(false);
                PlayController.Resume(false);
            }).SetUpdate(true);
    }

    public void ShowDefeat()
    {
        Defeat.transform.localScale = Vector3.zero;
        Defeat.gameObject.SetActive(true);
        Defeat.transform.DOScale(Vector3.one, 0.3f).SetUpdate(true);
    }

    void Update()
    {
        TextEnermyKill.text = DataManager.Instance.MatchData.EnemyDestroy + string.Empty;
    }

    public void UpdateAvatar(int id)
    {
        ImageAvtar.sprite = PrefabController.SpriteAvatar[id];
    }

    public void ShowBossIncoming()
    {
        GameController.AudioController.PlayOneShot("Audios/Effect/bosswarning");
        if (!Preference.Instance.DataGame.IsFirstTimeOpen)
        {
            // The warning sound plays even on first open; only the banner is skipped.
            StartCoroutine(_ShowBossIncoming());
        }
    }

    IEnumerator _ShowBossIncoming()
    {
        BossIncoming.Show();
        // WaitForSeconds uses scaled time, so the 2.5 s hold stretches while the game is slowed or
        // paused.
        yield return new WaitForSeconds(2.5f);
        BossIncoming.Hide();
    }

    public void SetSkillCooldownTime(float time)
    {
        _skillCooldown = time;
        // Image.fillAmount clamps to 0–1, so the display treats time as a fraction, while any
        // positive value blocks the skill button.
        ImageReload.fillAmount = _skillCooldown;
    }

    public void SetBuffType(int id)
    {
        ButtonActivePowercore.GetComponent<Image>().sprite = BuffSprites[id];
        // Id 3 hides the button even though its sprite is still set. BuffSprites needs an entry
        // for every id passed in.
        ButtonActivePowercore.gameObject.SetActive(id != 3 && !Preference.Instance.DataGame.IsFirstTimeOpen);
    }

    public void SetBorderColor(Color color)
    {
        ImageTop.color = color;
        ImageBot.color = color;
    }

    #endregion
}
