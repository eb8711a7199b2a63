/*
 * Drone popup. Start hooks each DroneItem's button to SetFocus and shows drone 0's details;
 * SetFocus highlights the chosen item and shows its details.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogDrone : Popup
{
    public Button ButtonClose;
    public DroneItem[] DroneItems;
    public DroneDetail DroneDetail;
    public int FocusId;

    // Start is called before the first frame update
    void Start()
    {
        ButtonClose.onClick.AddListener(Hide);
        for (int i = 0; i < DroneItems.Length; i++)
        {
            var droneIndex = i;
            // Passes the array index as the drone id, while SetFocus highlights by each item's
            // DroneId. The two must agree for the tapped item to be highlighted.
            DroneItems[i].GetComponent<Button>().onClick.AddListener(() => { SetFocus(droneIndex); });
        }
        DroneDetail.SetInfo(Preference.Instance.DataGame.PlayerProfile.ListDroneInfos[0]);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetFocus(int idDrone)
    {
        FocusId = idDrone;
        for (int i = 0; i < DroneItems.Length; i++)
        {
            DroneItems[i].SetFocus(DroneItems[i].DroneId == idDrone);
        }
        // idDrone is used directly as the ListDroneInfos index.
        DroneDetail.SetInfo(Preference.Instance.DataGame.PlayerProfile.ListDroneInfos[idDrone]);
    }
}
