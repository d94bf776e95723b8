//
//  EnemyClanBoss.cs
//

using UnityEngine;

/// <summary>
/// Same flow as EnemyBoss, but keyed by enemyClanNumber rather than boss type and category.
/// </summary>
public class EnemyClanBoss : MonoBehaviour
{
    public GameObject myCompleteGroup;
    public int enemyClanNumber;
    public Task task;

    // Public
    public void CheckIfKilled()
    {
        if (Controller.IsEnemyClanKilled(enemyClanNumber))
        {
            HideMiniMapItem();
            myCompleteGroup.SetActive(false);
        }
        else
        {
            ShowMiniMapItem();
        }
    }

    public void Killed()
    {
        CheckForTask();

        HideMiniMapItem();
        
        GameController.SharedController().ShowEnemyClanAlert();

        // Dependent items are unlocked before KillEnemyClan records the kill.
        GameController.SharedController().dependentUnlocker.UnlockEnemyClanItem(enemyClanNumber);

        // Only a true result from KillEnemyClan plays the all-clans sound and shows the
        // three-second tip.
        if (Controller.KillEnemyClan(enemyClanNumber))
        {
            GameController.SharedController().soundManager.PlayAllClanBossesDefeatSound();
            GameController.SharedController().ShowTipText("All Enemy Clans have been Defeated!", 3.0f);
        }
    }

    // Private
    private void CheckForTask()
    {
        if (task)
        {
            task.Activate();
        }
    }

    private void HideMiniMapItem()
    {
        if (GetComponent<bl_MiniMapItem>())
        {
            GetComponent<bl_MiniMapItem>().DestroyItem(true);
        }
    }

    private void ShowMiniMapItem()
    {
        if (GetComponent<bl_MiniMapItem>())
        {
            GetComponent<bl_MiniMapItem>().enabled = true;
        }
    }
}
