//
//  EnemyBoss.cs
//

using UnityEngine;

/// <summary>
/// Keeps a boss group in step with the kill state stored in Controller. On a kill it records the
/// kill, shows an alert and unlocks dependent items. Normal and super bosses differ only in which
/// Controller query, kill call and alert are used.
/// </summary>
public class EnemyBoss : MonoBehaviour
{
    public GameObject myCompleteGroup;
    public Constants.BossCategory bossCategory;
    public Constants.EnemyBossType bossType;
    public Task task;

    /// <summary>
    /// This is cleared after the first attack sound and nothing in this class sets it again, so
    /// each instance plays the sound at most once.
    /// </summary>
    private bool canPlayBossAttackSound = true;
    
    // Private
    private void HideMeAndUnlockDependentItems()
    {
        HideMiniMapItem();
        myCompleteGroup.SetActive(false);
    }

    // Public
    public void PlayBossSound()
    {
        // Super bosses never play the attack sound through this method.
        if (canPlayBossAttackSound && bossCategory == Constants.BossCategory.kBossNormal)
        {
            canPlayBossAttackSound = false;
            GameController.SharedController().soundManager.PlayBossAttackSound();    
        }
    }

    /// <summary>
    /// Meant to sync the scene with stored state: a killed boss has its whole group deactivated,
    /// while a living one has its minimap item component re-enabled.
    /// </summary>
    public void CheckIfKilled()
    {
        bool isKilled = false;
        if (bossCategory == Constants.BossCategory.kBossNormal)
        {
            if (Controller.IsBossKilled(bossType))
            {
                HideMeAndUnlockDependentItems();
                isKilled = true;
            }
        }
        else
        {
            if (Controller.IsSuperBossKilled(bossType))
            {
                HideMeAndUnlockDependentItems();
                isKilled = true;
            }
        }

        if (!isKilled)
        {
            ShowMiniMapItem();
        }
    }

    public void Killed()
    {
        // The task is activated before the kill is recorded and before dependent items are
        // unlocked.
        CheckForTask();

        HideMiniMapItem();

        if (bossCategory == Constants.BossCategory.kBossNormal)
        {
            GameController.SharedController().ShowBossAlert();
            Controller.KillBoss(bossType);
        }
        else
        {
            GameController.SharedController().ShowSuperBossAlert();
            Controller.KillSuperBoss(bossType);
        }

        GameController.SharedController().dependentUnlocker.UnlockBossItem(bossType);
    }

    // Private
    private void CheckForTask()
    {
        if (task)
        {
            task.Activate();
        }
    }

    /// <summary>
    /// Does nothing when no bl_MiniMapItem is attached, and ShowMiniMapItem guards the same way.
    /// </summary>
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
