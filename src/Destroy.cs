/*
 * Schedules removal of its GameObject after time seconds on enable, by despawning it to the
 * EffectPool pool or destroying it.
 */
using UnityEngine;
using PathologicalGames;

[DisallowMultipleComponent]
public class Destroy : MonoBehaviour
{                       //自我銷毀
    public float time = 0;          //決定用+傳入時間決定
    public bool IsUsePools = false;//決定是否使用 PoolingManger管理
    /// <summary>
    /// Runs on every enable, so a reactivated object schedules its removal again.
    /// </summary>
    void OnEnable()
    {
        if (IsUsePools)
        {
            PoolManager.Pools["EffectPool"].Despawn(gameObject.transform, time);
        }
        else
        {
            Destroy( gameObject, time);
        }
    }
}
