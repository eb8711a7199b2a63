using System.Collections;
using UnityEngine;

/// <summary>
/// Opens the game's stages, which behave as scenes: opening one destroys the open one and makes a
/// fresh copy of the new one from its prefab, under this object. The loading stage opens at start.
/// </summary>
public class ScreenManager : BaseController
{
    public enum GAME_SCENE
    {
        LOADING,
        MAIN,
        PLAY
    }

    public delegate void CallBack();

    public GameObject LoadingPrefab;
    public GameObject MainPrefab;
    public GameObject PlayPrefab;

    private GameObject _stage;
    private StageController _stageController;
    private List<GameObject> _sceneRoots;

    /// <summary>
    /// The open main menu stage, or null.
    /// </summary>
    public MainController MainController
    {
        get { return _stageController as MainController; }
    }

    /// <summary>
    /// The open play stage, or null.
    /// </summary>
    public PlayController PlayController
    {
        get { return _stageController as PlayController; }
    }

    private void Start()
    {
        // What stands at the top level before any stage opens stays from stage to stage.
        _sceneRoots = FindObjectsOfType<Transform>(true).Where(t => t.parent == null).Select(t => t.gameObject).ToList();
        OpenStage(GAME_SCENE.LOADING);
    }

    /// <summary>
    /// The loading dialog covers the swap. The new stage's OnStageOpen runs a frame later, after
    /// its scripts' Start, and the callback after that.
    /// </summary>
    public void OpenStage(GAME_SCENE scene, CallBack callBack = null)
    {
        StartCoroutine(Open(scene, callBack));
    }

    private IEnumerator Open(GAME_SCENE scene, CallBack callBack)
    {
        DialogManager.DialogLoad.Show();
        if (_stage)
        {
            _stageController.OnStageClose();
            // As a scene unloads: the stage stops at once and takes along what it spawned at the
            // top level (enemies, shots, items).
            _stage.SetActive(false);
            Destroy(_stage);
            foreach (var loose in FindObjectsOfType<Transform>(true).Where(t => t.parent == null && !_sceneRoots.Contains(t.gameObject)))
            {
                loose.gameObject.SetActive(false);
                Destroy(loose.gameObject);
            }
        }
        GameObject prefab = scene == GAME_SCENE.LOADING ? LoadingPrefab : scene == GAME_SCENE.MAIN ? MainPrefab : PlayPrefab;
        _stage = Instantiate(prefab, transform);
        _stageController = _stage.GetComponentInChildren<StageController>(true);
        yield return null;
        _stageController.OnStageOpen();
        // The loading stage keeps the dialog up until it opens the next stage.
        if (scene != GAME_SCENE.LOADING)
        {
            DialogManager.DialogLoad.Hide();
        }
        if (callBack != null)
        {
            callBack();
        }
    }
}
