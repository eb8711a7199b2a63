/*
 * Groups the part slots of one kind and keeps one of them focused. A click or a SetFocus call
 * highlights the slot whose PartId matches and sends that part's info, the default and the current
 * selection to the matching panel of the upgrade screen. Only the first slot's PartType is read to
 * choose between the ship, tiny ship and power core panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectPart : BaseController
{
    [HideInInspector]
    public PartItem[] PartItems;
    public int FocusId;

    void Awake()
    {
        if (PartItems == null || PartItems.Length == 0)
        {
            PartItems = GetComponentsInChildren<PartItem>(true);
        }

        for (int i = 0; i < PartItems.Length; i++)
        {
            // Copying i gives each listener its own index, because every iteration shares the loop
            // variable.
            int index = i;
            PartItems[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                // The click passes the slot's array index while SetFocus compares it with PartId,
                // so the two match only when the slots are ordered by id from zero.
                SetFocus(index);
            });
        }
    }
    public void SetFocus(int id)
    {
        // Filling the array here covers a SetFocus call that arrives before Awake has run.
        if (PartItems == null || PartItems.Length == 0)
        {
            PartItems = GetComponentsInChildren<PartItem>(true);
        }
        FocusId = id;
        foreach (var partItem in PartItems)
        {
            partItem.SetFocus(partItem.PartId == id);
        }

        switch (PartItems[0].PartType)
        {
            case PartType.MAIN:
                GameController.ScreenManager.MainController.UpgradePanel.ShipItems.SetInfo(Preference.Instance.DataGame.PlayerProfile.GetShipInfo(id), Preference.Instance.DataGame.PlayerProfile.DefaultShip, DataManager.Instance.CurrentShip);

                break;
            case PartType.SUB:
                GameController.ScreenManager.MainController.UpgradePanel.TinyShipItems.SetInfo(Preference.Instance.DataGame.PlayerProfile.GetTinyInfo(id), Preference.Instance.DataGame.PlayerProfile.DefaultTinyShip, DataManager.Instance.CurrentTinyShip);

                break;
            case PartType.COREPOWER:
                GameController.ScreenManager.MainController.UpgradePanel.PowerCoreItems.SetInfo(Preference.Instance.DataGame.PlayerProfile.GetPowerCoreInfo(id), Preference.Instance.DataGame.PlayerProfile.DefaultPowerCore, DataManager.Instance.CurrentPowerCore);

                break;
        }
    }
    void Update()
    {

    }
}
