//
//  EnemyGenerator.cs
//

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools Stag and Compsagnathus enemies and places batches of them around the player or a family
/// member on a repeating timer. Init must run first, since it creates enemyList and sets up the
/// pool.
/// </summary>
public class EnemyGenerator : MonoBehaviour
{
    public Transform enemyPool;
    public Enemy[] enemies;
    /// <summary>
    /// Base distance that GetAddValue adds random amounts to before scaling.
    /// </summary>
    public float placementDifference;
    public int maxStag;
    public int maxCompsagnathus;
    public LayerMask enemyPlacementLayer;

    /// <summary>
    /// Always maxStag + maxCompsagnathus. It is recomputed before every placement, so inspector
    /// changes take effect.
    /// </summary>
    private int maxEnemies;
    /// <summary>
    /// Raised only in AddEnemy and lowered in ReduceEnemies. Special and collider-defined spawns
    /// don't change it.
    /// </summary>
    private int totalEnemies;
    private List<Enemy> enemyList;

    // Private
    void Start()
    {
    }

    void OnDestroy()
    {
        // Cancels the placement timer along with any other invokes.
        StopGeneration();
    }
    
    private void GenerateAllEnemies()
    {
        GenerateEnemies(0, maxStag);
        GenerateEnemies(1, maxCompsagnathus);
    }

    /// <summary>
    /// Index 0 holds the Stag prefab and index 1 the Compsagnathus prefab. Each instance is reset,
    /// its components are disabled, it is hidden and parented under enemyPool, so placing it later
    /// only needs to reactivate it. A null prefab creates nothing.
    /// </summary>
    private void GenerateEnemies(int index, int maxCount)
    {
        if (enemies[index] != null)
        {
            for (int i = 0; i < maxCount; i++)
            {
                Enemy enemy = Object.Instantiate(enemies[index]);
                enemy.Reset();
                enemy.EnableComponents(false, false);
                enemy.gameObject.SetActive(false);
                enemyList.Add(enemy);
                enemy.transform.parent = enemyPool;
            }
        }
    }

    /// <summary>
    /// Draws a random type and takes the first free pooled enemy of that type. If none is free, it
    /// draws a different type and tries again. The limit check runs after each search, so only the
    /// first three passes can yield an enemy, and null comes back when nothing suitable is free.
    /// </summary>
    private Enemy GetEnemyToAdd()
    {
        Enemy enemy = null;
        Constants.EnemyType type = GetEnemyTypeToAdd(Constants.EnemyType.kEnemyNone);
        bool step = true;
        int limit = 0;
        do
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                if (enemyList[i].IsFree() && enemyList[i].Type == type)
                {
                    enemy = enemyList[i];
                    break;
                }
            }

            if (enemy != null)
            {
                step = false;
            }
            else
            {
                type = GetEnemyTypeToAdd(type);
                if (type == Constants.EnemyType.kEnemyNone)
                {
                    enemy = null;
                    step = false;
                }
            }

            limit++;
            if (limit > 3)
            {
                enemy = null;
                break;
            }
        }
        while (step);

        return enemy;
    }

    /// <summary>
    /// The value is uniform in 1..maxEnemies. Values 1–10 give Stag, 11–20 give Compsagnathus, and
    /// anything higher falls back to Stag. For example, with maxStag = 10 and maxCompsagnathus =
    /// 10, value 14 gives Compsagnathus. Draws repeat while the result equals oldType, and the
    /// fourth pass returns kEnemyNone. Since a draw never yields kEnemyNone, the first call in
    /// GetEnemyToAdd always ends after one draw.
    /// </summary>
    private Constants.EnemyType GetEnemyTypeToAdd(Constants.EnemyType oldType)
    {
        Constants.EnemyType type = Constants.EnemyType.kEnemyNone;

        int limit = 0;
        do
        {
            int value = Random.Range(0, maxEnemies) + 1;
            type = Constants.EnemyType.kEnemyStag;
            if (value <= 10)
            {
                type = Constants.EnemyType.kEnemyStag;
            }
            else if (value <= 20 && value >= 10)
            {
                type = Constants.EnemyType.kEnemyCompsagnathus;
            }

            limit++;
            if (limit > 3)
            {
                type = Constants.EnemyType.kEnemyNone;
                break;
            }
        }
        while (type == oldType);

        return type;
    }

    private void PlaceRegularEnemies()
    {
        PlaceEnemies(false);
    }

    /// <summary>
    /// Places nothing once totalEnemies reaches the cap. With the default -1 and more than 5 free
    /// slots, the batch is 3–5 enemies, because Random.Range(2, 5) gives 2..4. With 5 or fewer free
    /// slots it is 1. For example, with a cap of 20 and 17 placed, one enemy is added.
    /// </summary>
    private void PlaceEnemies(bool areInitialOnes, int maxEnemiesToPlace = -1) 
    {
        CalculateMaxEnemies();

        if (totalEnemies < maxEnemies)
        {
            int enemyCount = 0;
            int maxEnemiesAux = (maxEnemies - totalEnemies);
            if (maxEnemiesToPlace == -1 && maxEnemiesAux > 5)
            {
                enemyCount = Random.Range(2, 5) + 1;
            }
            else if (maxEnemiesAux <= 5)
            {
                enemyCount = 1;
            }
            else
            {
                enemyCount = maxEnemiesToPlace;
            }

            // Slots 0–2 sit behind, left and right of the player at the base distance. Slots 3 and
            // 4 repeat right and left, with an extra random x offset and a negative z offset of
            // 35–69 each.
            Vector3[] dirs = new Vector3[enemyCount];
            Vector2[] dirs2 = new Vector2[enemyCount];

            int i = 0;
            dirs[0] = Vector3.back; 
            dirs2[0] = Vector2.zero;

            if (enemyCount > 1)
            {
                dirs[1] = Vector3.left; 
                dirs2[1] = Vector2.zero;
            }

            if (enemyCount > 2)
            {
                dirs[2] = Vector3.right;
                dirs2[2] = Vector2.zero;
            }

            if (enemyCount > 3)
            { 
                dirs[3] = Vector3.right;
                Vector2 rVals = GetXAndZRandomAddValues(areInitialOnes);
                dirs2[3] = new Vector2(rVals.x, -rVals.y);
            }

            if (enemyCount > 4)
            { 
                dirs[4] = Vector3.left;
                Vector2 rVals = GetXAndZRandomAddValues(areInitialOnes);
                dirs2[4] = new Vector2(-rVals.x, -rVals.y);
            }

            i = 0;
            for (; i < enemyCount; i++)
            {
                // In battle games the enemy at the same index of enemyList is placed directly.
                // Otherwise AddEnemy draws a free one from the pool.
                if (Controller.GetGameType() == Constants.GameType.kGameTypeBattles)
                {
                    AddEnemy(dirs[i], areInitialOnes, dirs2[i], enemyList[i]);
                }
                else
                {
                    AddEnemy(dirs[i], areInitialOnes, dirs2[i], null);
                }
            }
        }
    }

    /// <summary>
    /// Works out to (placementDifference + 5..19, minus another 5..19 for initial placements) ×
    /// 2.5. For example, placementDifference 20 plus a draw of 10, with no subtraction, gives 30 ×
    /// 2.5 = 75.
    /// </summary>
    private float GetAddValue(bool areInitialOnes)
    {
        float val = placementDifference;
        val += Random.Range(5, 20);
        if (areInitialOnes)
        {
            val -= Random.Range(5, 20);
        }
        val *= 2.5f;
        return val;
    }

    /// <summary>
    /// Each component is a whole number from 35 to 69.
    /// </summary>
    private Vector2 GetXAndZRandomAddValues(bool areInitialOnes)
    {
        int xVal = Random.Range(35, 70);
        int zVal = Random.Range(35, 70);
        return new Vector2(xVal, zVal);
    }

    /// <summary>
    /// A null enemy is drawn from the pool, and nothing happens if the pool has none free. When
    /// mate attacks are allowed and the enemy can attack, the first attackable family member
    /// becomes the target. It is kept only if it is more than 75 units from the player, and keeping
    /// it clears CanAttackMate.
    /// </summary>
    private void AddEnemy(Vector3 dir, bool areInitialOnes, Vector2 addVector, Enemy enemy)
    {
        if (enemy == null)
        {
            enemy = GetEnemyToAdd();
        }

        if (enemy != null)
        {
            FamilyMember mate = null;
            if (GameController.SharedController().CanAttackMate && enemy.canAttack)
            {
                mate = GetMateToAttack();
                if (mate != null)
                {
                    float distance = Vector3.Distance(GameController.SharedController().player.transform.position, mate.transform.position);
                    if (distance > 75f)
                    {
                        GameController.SharedController().CanAttackMate = false;
                    }
                    else
                    {
                        mate = null;
                    }
                }
            }

            Vector3 v = Vector3.zero;
            if (mate == null)
            {
                // The offset direction is in the anchor's local space, so "back" means behind the
                // player or the mate.
                v = GameController.SharedController().player.transform.TransformPoint(dir * GetAddValue(areInitialOnes));
            }
            else
            {
                v = mate.transform.TransformPoint(dir * GetAddValue(areInitialOnes));
                GameController.SharedController().ShowMateAttackText();
            }
            // The random x/z offset is added in world space after the local-to-world transform,
            // and the height is fixed at 200.
            v.x += addVector.x;
            v.z += addVector.y;
            v.y = 200f;

            enemy.transform.position = v;
            enemy.gameObject.SetActive(true);
            enemy.Init(mate);
            // Counted toward the cap, and ReduceEnemies undoes this.
            totalEnemies++;

            if (mate != null)
            {
                enemy.Provoked(false);
                mate.RegisterDelegate();
            }
        }
    }

    /// <summary>
    /// Returns the first family member in array order whose CanBeAttacked is true, or null.
    /// </summary>
    private FamilyMember GetMateToAttack()
    {
        FamilyMember mate_ = null;
        for (int i = 0; i < GameController.SharedController().player.familyMembers.Length; i++)
        {
            FamilyMember mate = GameController.SharedController().player.familyMembers[i];
            if (mate.CanBeAttacked())
            {
                mate_ = mate;
                break;
            }
        }
        return mate_;
    }

    /// <summary>
    /// Places a pooled enemy 30 units along dir from the player without counting it in
    /// totalEnemies.
    /// </summary>
    private void AddColliderDefinedEnemy(Vector3 dir, Enemy enemy)
    {
        if (enemy == null)
        {
            enemy = GetEnemyToAdd();
        }

        if (enemy != null)
        {
            Vector3 v = GameController.SharedController().player.transform.TransformPoint(dir * 30f);
            v.y = 200f;

            enemy.transform.position = v;
            enemy.gameObject.SetActive(true);

            enemy.Init(null);
        }
    }

    /// <summary>
    /// A roll of 0–4 uses directions behind the player, 5–9 the left and 10–14 the right. Each set
    /// is fanned slightly by extraZ. The distance is GetAddValue(false) + 30, and the same random
    /// x/z offset is added to every position. pos4 is used only when behind is true.
    /// </summary>
    private void AddSpecialEnemy(Constants.ExtraType extra, int extraCount, Constants.EnemyType parentType)
    {
        int enemyIndex = 0;
        Enemy enemyItemToUse = null;
        bool behind = false;
        int val = Random.Range(0, 15);

        Vector3 dir1 = Vector3.zero;
        Vector3 dir2 = Vector3.zero;
        Vector3 dir3 = Vector3.zero;
        Vector3 dir4 = Vector3.zero;

        float extraZ = 0.04f;

        if (val < 5)
        {
            dir1 = new Vector3(-extraZ, 0f, -1f);
            dir2 = new Vector3(0f, 0f, -1f);
            dir3 = new Vector3(extraZ, 0f, -1f);
            dir4 = new Vector3(extraZ * 1.5f, 0f, -1f);
        }
        else if (val < 10)
        {
            dir1 = new Vector3(-1f, 0f, -extraZ);
            dir2 = new Vector3(-1f, 0f, 0f);
            dir3 = new Vector3(-1f, 0f, extraZ);
            dir4 = new Vector3(-1f, 0f, extraZ * 1.5f);
        }
        else if (val < 15)
        {
            dir1 = new Vector3(1f, 0f, -extraZ);
            dir2 = new Vector3(1f, 0f, 0f);
            dir3 = new Vector3(1f, 0f, extraZ);
            dir4 = new Vector3(1f, 0f, extraZ * 1.5f);
        }

        float distance = GetAddValue(false);
        distance += 30f;
        Vector2 addVector = GetXAndZRandomAddValues(false);

        Vector3 pos1 = GameController.SharedController().player.transform.TransformPoint(dir1 * distance);
        Vector3 pos2 = GameController.SharedController().player.transform.TransformPoint(dir2 * distance);
        Vector3 pos3 = GameController.SharedController().player.transform.TransformPoint(dir3 * distance);
        Vector3 pos4 = GameController.SharedController().player.transform.TransformPoint(dir4 * distance);

        pos1.x += addVector.x;
        pos1.z += addVector.y;
        pos2.x += addVector.x;
        pos2.z += addVector.y;
        pos3.x += addVector.x;
        pos3.z += addVector.y;
        pos4.x += addVector.x;
        pos4.z += addVector.y;

        AddSpecialEnemy(enemies[enemyIndex], pos1);
        AddSpecialEnemy(enemyItemToUse, pos2);
        AddSpecialEnemy(enemies[enemyIndex], pos3);
        if (behind)
        {
            AddSpecialEnemy(enemies[enemyIndex], pos4);
        }
    }
    
    /// <summary>
    /// Instantiates a new enemy instead of reusing the pool. It still joins enemyList and enemyPool
    /// but is not counted in totalEnemies.
    /// </summary>
    private void AddSpecialEnemy(Enemy prefab, Vector3 pos)
    {
        Enemy enemy = Object.Instantiate(prefab);

        enemy.Reset();

        enemy.transform.position = pos;
        enemy.gameObject.SetActive(true);

        enemyList.Add(enemy);
        enemy.transform.parent = enemyPool;

        enemy.Init(null);
    }

    private void CalculateMaxEnemies()
    {
        maxEnemies = maxStag + maxCompsagnathus;
    }
    
    // Public
    public void Init(Constants.ExtraType extra, int extraCount, Constants.EnemyType parentType)
    {
        // Moves the pool to the parent of this object's root, so pooled enemies are not children
        // of the generator's hierarchy.
        enemyPool.transform.parent = transform.root.parent;

        CalculateMaxEnemies();
        totalEnemies = 0;
        enemyList = new List<Enemy>();
        // Battle games get no pool, no initial batch and no timer from this method.
        if (Controller.GetGameType() != Constants.GameType.kGameTypeBattles)
        {
            GenerateAllEnemies();
            PlaceEnemies(true, -1);
            SetEnemyPlacementForLand();
        }
    }

    public void SetEnemyPlacementForWater()
    {
        // On water, batches are placed every 8 seconds, and SetEnemyPlacementForLand uses 15.
        SetEnemyPlacementInterval(8.0f);
    }

    public void SetEnemyPlacementForLand()
    {
        SetEnemyPlacementInterval(15.0f);
    }

    private void SetEnemyPlacementInterval(float time)
    {
        // Cancelling first makes a land/water switch replace the schedule rather than add a second
        // repeating call. The string must match the PlaceRegularEnemies method name.
        CancelInvoke("PlaceRegularEnemies");
        InvokeRepeating("PlaceRegularEnemies", time, time);
    }
    
    /// <summary>
    /// Pooled enemies (extra is kExtraNone) are reset for reuse. Others are removed from the list
    /// and destroyed, and only if the list holds them.
    /// </summary>
    public void ReduceEnemies(Enemy enemy)
    {
        totalEnemies--;
        if (enemy.extra == Constants.ExtraType.kExtraNone)
        {
            enemy.Reset();
        }
        else
        {
            if (enemyList.Contains(enemy))
            {
                enemyList.Remove(enemy);
                Destroy(enemy.gameObject);
            }
        }
    }
    
    public void StopGeneration()
    {
        CancelInvoke();
    }
}
