/*
 * Shows the upgrade screen with three tabs: main ship, tiny ship and power core. Each tab is
 * backed by an UpgradeItem whose part list mirrors an unlock list in the player profile. Whenever
 * the tab changes or the panel opens, the matching Init method pushes each part's unlock state,
 * the equipped choice and the default choice into the part items, and can move the focus to the
 * equipped part. All three items share one SkillDetail, which is assigned on Open.
 */
using UnityEngine;

public class UpgradePanel : GameState
{
    public UpgradeItem ShipItems;
    public UpgradeItem TinyShipItems;
    public UpgradeItem PowerCoreItems;

    public Tab UpgradeTab;

    public SkillDetail SkillDetail;
    public override void Start()
    {
        base.Start();

        // Tab switches always move the focus to the equipped part.
        UpgradeTab.SetFocusCallBack(()=>
        {
            switch (UpgradeTab.Value)
            {
                case 0:
                    InitMainShipInfo(true);
                    break;
                case 1:
                    InitSubShipInfo(true);
                    break;
                case 2:
                    InitPowerCoreInfo(true);
                    break;
            }
        });
    }

    public override void Open()
    {
        base.Open();
        
        MainController.SwipeMenu.gameObject.SetActive(true);

        // Assigned on every Open, so each item writes to the panel's single detail view.
        ShipItems.SkillDetail = SkillDetail;
        TinyShipItems.SkillDetail = SkillDetail;
        PowerCoreItems.SkillDetail = SkillDetail;
 
        RefeshInfo();

    }

    /// <summary>
    /// Passing false skips the SetFocus call on the equipped part. A tab value outside 0 to 2
    /// refreshes nothing.
    /// </summary>
    public void RefeshInfo(bool changeFocus = true)
    {
        switch (UpgradeTab.Value)
        {
            case 0:
                InitMainShipInfo(changeFocus);
                break;
            case 1:
                InitSubShipInfo(changeFocus);
                break;
            case 2:
                InitPowerCoreInfo(changeFocus);
                break;
        }
    }

    public void Open(int tab)
    {
        // The tab is set first so the refresh in Open reads the requested tab.
        UpgradeTab.SetFocus(tab);
        Open();
    }

    public void InitMainShipInfo(bool changeFocus)
    {
        // Collected once, including inactive children, and reused on later refreshes.
        if (ShipItems.SelectPart.PartItems == null || ShipItems.SelectPart.PartItems.Length == 0)
        {
            ShipItems.SelectPart.PartItems = ShipItems.SelectPart.GetComponentsInChildren<PartItem>(true);   
        }
       
        
        for (int i = 0; i < ShipItems.SelectPart.PartItems.Length; i++)
        {
            // Part item i reads ShipParts[i], so the profile list must be at least as long as the
            // item list.
            ShipItems.SelectPart.PartItems[i].SetInfo(Preference.Instance.DataGame.PlayerProfile.ShipParts[i].IsUnlock,  DataManager.Instance.CurrentShip, Preference.Instance.DataGame.PlayerProfile.DefaultShip, changeFocus);
        }

        if (changeFocus)
        {
            ShipItems.SelectPart.SetFocus(DataManager.Instance.CurrentShip);
        }
    }
    
    public void InitSubShipInfo(bool changeFocus)
    {
        if (TinyShipItems.SelectPart.PartItems == null || TinyShipItems.SelectPart.PartItems.Length == 0)
        {
            TinyShipItems.SelectPart.PartItems = TinyShipItems.SelectPart.GetComponentsInChildren<PartItem>(true);   
        }
       
        
        for (int i = 0; i < TinyShipItems.SelectPart.PartItems.Length; i++)
        {
            // Same index pairing, with TinyParts.
            TinyShipItems.SelectPart.PartItems[i].SetInfo(Preference.Instance.DataGame.PlayerProfile.TinyParts[i].IsUnlock,  DataManager.Instance.CurrentTinyShip, Preference.Instance.DataGame.PlayerProfile.DefaultTinyShip, changeFocus);
        }
        if (changeFocus)
        {
            TinyShipItems.SelectPart.SetFocus(DataManager.Instance.CurrentTinyShip);
        }
    }
    
    public void InitPowerCoreInfo(bool changeFocus)
    {
        if (PowerCoreItems.SelectPart.PartItems == null || PowerCoreItems.SelectPart.PartItems.Length == 0)
        {
            PowerCoreItems.SelectPart.PartItems = PowerCoreItems.SelectPart.GetComponentsInChildren<PartItem>(true);   
        }
       
        
        for (int i = 0; i < PowerCoreItems.SelectPart.PartItems.Length; i++)
        {
            // Same index pairing, with PowerCoreParts.
            PowerCoreItems.SelectPart.PartItems[i].SetInfo(Preference.Instance.DataGame.PlayerProfile.PowerCoreParts[i].IsUnlock,  DataManager.Instance.CurrentPowerCore, Preference.Instance.DataGame.PlayerProfile.DefaultPowerCore, changeFocus);
        }

        if (changeFocus)
        {
            PowerCoreItems.SelectPart.SetFocus(DataManager.Instance.CurrentPowerCore);
        }
    }
}
