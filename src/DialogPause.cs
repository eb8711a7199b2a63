/*
 * Pause popup: Resume closes it and resumes play, and Home closes it, loads the main scene and
 * goes home once the scene is open. Two control buttons save the chosen control mode (0 or 1) and
 * move the focus highlight to match. Each Show re-reads the saved mode and fills the level, mode
 * and reward labels from the current stage and game mode.
 */
using UnityEngine;
using UnityEngine.UI;
public class DialogPause : Popup
{
    public Text TextLevel;
    public Text TextMode;
    public UnityEngine.UI.Button ButtonResume;
    public UnityEngine.UI.Button ButtonHome;
    public Text[] TextGolds;

    public Button ButtonModeControl1;
    public Button ButtonModeControl2;

    public Image ImageFocusControl1;
    public Image ImageFocusControl2;

    private void Start()
    {
        ButtonHome.onClick.AddListener(()=> {
            Hide();          
            // GoHome runs in the scene-open callback, after the main scene is ready.
            GameController.ScreenManager.OpenStage(ScreenManager.GAME_SCENE.MAIN, () => {
                GameController.ScreenManager.MainController.GoHome(false);
            });
        });
        ButtonResume.onClick.AddListener(() => {
            Hide();
            BaseController.PlayController.Resume(false);
        });
        ButtonModeControl1.onClick.AddListener(() => {
            SetModeControl(0);
        });
        ButtonModeControl2.onClick.AddListener(() =>
        {
            SetModeControl(1);
        });
    }

    /// <summary>
    /// Saves the mode at once. Mode 0 highlights the first control, and any other value highlights
    /// the second.
    /// </summary>
    private void SetModeControl(int mode)
    {
        Preference.Instance.DataGame.ModeControl = mode;
        if(mode == 0)
        {
            ImageFocusControl1.gameObject.SetActive(true);
            ImageFocusControl2.gameObject.SetActive(false);
        }
        else
        {
            ImageFocusControl1.gameObject.SetActive(false);
            ImageFocusControl2.gameObject.SetActive(true);
        }
    }

    public override void Show()
    {
        base.Show();
        SetModeControl(Preference.Instance.DataGame.ModeControl);
        for (int i = 0; i < TextGolds.Length; i++)
        {
            // Every gold label shows the same mission reward for the current stage and game mode.
            TextGolds[i].text = DataManager.Instance.GetMissionReward(Preference.Instance.DataGame.CurrentStage, DataManager.Instance.CurrentModeGame) + "";
        }
        // The stored stage is zero-based, so stage 0 displays as "LEVEL 1".
        TextLevel.text = "LEVEL " + (Preference.Instance.DataGame.CurrentStage + 1);
        // Mode 0 is NORMAL and mode 1 is HARD. Any other value falls through to HELL.
        if (DataManager.Instance.CurrentModeGame == 0)
        {
            TextMode.text = "NORMAL";
            TextMode.color = new Color(249.0f / 255.0f, 1, 222.0f / 255.0f, 1);
        }
        else if (DataManager.Instance.CurrentModeGame == 1)
        {
            TextMode.text = "HARD";
            TextMode.color = Color.yellow;
        }
        else
        {
            TextMode.text = "HELL";
            TextMode.color = Color.red;
        }
    }

    void Update()
    {
        
    }
}
