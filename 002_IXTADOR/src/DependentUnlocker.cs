/*
 * Shows or hides boss and enemy-clan content groups, together with their bl_MiniMapItem
 * components, according to what Controller reports as already killed. UpdateStartingStates sets
 * the starting state a quarter second after Start. After that, UnlockBossItem and
 * UnlockEnemyClanItem reveal main groups once a delay of scheduleTimeInMinutes has passed. Each
 * entry pairs a "my" group, shown while its boss or clan is still alive, with main groups that are
 * revealed after that kill.
 */
using System.Collections;
using UnityEngine;
public class DependentUnlocker : MonoBehaviour
{
    public DependentBossObject[] dependentBossItems;
    public DependentEnemyClanObject[] dependentEnemyClanItems;
    public float scheduleTimeInMinutes = 10;

    void Start()
    {   
        // The call is looked up by its string name, so renaming UpdateStartingStates without
        // updating this string means the starting states are never applied.
        Invoke("UpdateStartingStates",0.25f);   
    }

    void OnDestroy()
    {
        // Cancels any ScheduleUnlocking waits that are still pending, so their groups are never
        // enabled after this component is destroyed.
        StopAllCoroutines();
    }

    void EnableItems(GameObject mainGroup, bl_MiniMapItem mapItem, bool enable)
    {
        // The GameObject and its mini-map marker are switched together so the map never points at
        // hidden content.
        mainGroup.SetActive(enable);
        mapItem.enabled = enable;
    }

    IEnumerator ScheduleUnlocking(GameObject mainGroup, bl_MiniMapItem mapItem)
    {
        // The delay is given in minutes and converted to seconds, so 10 gives 600 seconds.
        // WaitForSeconds runs on scaled time, which means pausing through Time.timeScale stretches
        // the wait.
        yield return new WaitForSeconds(scheduleTimeInMinutes*60);
        EnableItems(mainGroup, mapItem,true);
    }

    void UpdateStartingStates()
    {
        for(int i = 0 ; i < dependentEnemyClanItems.Length; i++)
        {
            DependentEnemyClanObject dependentClan = dependentEnemyClanItems[i];
            bool enableClan = false;
           
            // When the clan is dead, its own group is hidden and each main group is shown unless
            // its paired super boss is also dead. When the clan is alive, its own group is shown
            // and all main groups are hidden.
            if(Controller.IsEnemyClanKilled(dependentClan.enemyClanNUmber))
            {
                enableClan = false;

                // mainGroup, mapItem and dependentSuperBossType are read with the same index j, so
                // the other two arrays must be at least as long as mainGroup.
                for(int j = 0 ; j < dependentClan.mainGroup.Length; j++)
                {
                    bool enableIt = true;
                    if(Controller.IsSuperBossKilled(dependentClan.dependentSuperBossType[j]))
                    {
                        enableIt = false;
                    }

                    EnableItems(dependentClan.mainGroup[j], dependentClan.mapItem[j], enableIt);
                }
            }
            else
            {
                enableClan = true;
                for(int j = 0 ; j < dependentClan.mainGroup.Length; j++)
                {
                    EnableItems(dependentClan.mainGroup[j], dependentClan.mapItem[j], false);
                }
            }
            
            EnableItems(dependentClan.myGroup, dependentClan.myMapItem, enableClan);
        }

        for(int i = 0 ; i < dependentBossItems.Length; i++)
        {
            DependentBossObject dependentBoss = dependentBossItems[i];
            
            bool enableMyGroup = false;
            bool enableMainGroup = false;

            // When the boss is dead, its own group hides and the main group shows, unless the
            // dependent clan is also dead. When the boss is alive, only its own group shows.
            if(Controller.IsBossKilled(dependentBoss.bossType))
            {
                enableMainGroup = true;
                if(Controller.IsEnemyClanKilled(dependentBoss.dependentEnemyClanNumber))
                {
                    enableMainGroup = false;
                }
                
                enableMyGroup = false;
            }
            else
            {
                enableMyGroup = true;
                enableMainGroup = false;
            }

            EnableItems(dependentBoss.myGroup, dependentBoss.myMapItem, enableMyGroup);
            EnableItems(dependentBoss.mainGroup, dependentBoss.mapItem, enableMainGroup);
        }
    }   

    /// <summary>
    /// Only the first entry with a matching bossType is scheduled. Kill states are not checked
    /// again when the delay ends.
    /// </summary>
    public void UnlockBossItem(Constants.EnemyBossType bossType)
    {
        for(int i = 0 ; i < dependentBossItems.Length; i ++)
        {
            DependentBossObject dependentBoss = dependentBossItems[i];
            if(dependentBoss.bossType == bossType)
            {
                StartCoroutine(ScheduleUnlocking(dependentBoss.mainGroup, dependentBoss.mapItem));
                break;
            }
        }
    }

    public void UnlockEnemyClanItem(int clanNumber)
    {
        for(int i = 0 ; i < dependentEnemyClanItems.Length; i ++)
        {
            DependentEnemyClanObject dependentClan = dependentEnemyClanItems[i];
            if(dependentClan.enemyClanNUmber == clanNumber)
            {
                // Starts one independent timer per main group, so all of the clan's groups appear
                // together after the same delay.
                for(int j = 0; j < dependentClan.mainGroup.Length; j++)
                {
                    StartCoroutine(ScheduleUnlocking(dependentClan.mainGroup[j], dependentClan.mapItem[j]));
                }

                break;
            }
        }
    }
}

[System.Serializable]
public class DependentBossObject
{
    public GameObject mainGroup;
    public bl_MiniMapItem mapItem;
    public int dependentEnemyClanNumber;
    public Constants.EnemyBossType bossType;

    public GameObject myGroup;
    public bl_MiniMapItem myMapItem;
}

[System.Serializable]
public class DependentEnemyClanObject
{
    /// <summary>
    /// Parallel to mapItem and dependentSuperBossType: index j in each array describes the same
    /// unlockable group.
    /// </summary>
    public GameObject[] mainGroup;
    public bl_MiniMapItem[] mapItem;
    public Constants.EnemyBossType[] dependentSuperBossType;

    public int enemyClanNUmber;
    public GameObject myGroup;
    public bl_MiniMapItem myMapItem;
}
