/*
 * Returns a pooled object to EZ_PoolManager deadTime seconds after the pool spawns it.
 */
using UnityEngine;
using EZ_Pooling;


public class csDieSoul : MonoBehaviour
{
    public float deadTime = 1f;

    private void OnSpawned()
    {
        Invoke("OnDieTime", deadTime);
    }

    void OnDieTime()
    {
        EZ_PoolManager.Despawn(transform);
    }

    private void OnDespawned()
    {
    }

}
