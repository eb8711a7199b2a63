/*
 * Startup loading stage. Start shows the load dialog and runs a coroutine that imports saved data,
 * copies the profile's default ship, tiny ship and power core into the current selection, and sets
 * up daily data. After half a second it opens the play stage on a first launch, or the main stage
 * otherwise.
 */
using System.Collections;
using UnityEngine;

public class LoadController : StageController
{
    private void Start()
    {
        GameController.DialogManager.DialogLoad.Show();
        StartCoroutine(StartGame());
    }
    
    private IEnumerator StartGame()
    {
        
        DataManager.Instance.ImportData();
        DataManager.Instance.CurrentShip = Preference.Instance.DataGame.PlayerProfile.DefaultShip;
        DataManager.Instance.CurrentTinyShip = Preference.Instance.DataGame.PlayerProfile.DefaultTinyShip;
        DataManager.Instance.CurrentPowerCore = Preference.Instance.DataGame.PlayerProfile.DefaultPowerCore;
        DataManager.Instance.InitDaily();
        yield return new WaitForSeconds(0.5f);
        if(Preference.Instance.DataGame.IsFirstTimeOpen)
        {
            
            GameController.ScreenManager.OpenStage(ScreenManager.GAME_SCENE.PLAY);
        }else GameController.ScreenManager.OpenStage(ScreenManager.GAME_SCENE.MAIN);
    }
    
    private void Update()
    {
    }
}
