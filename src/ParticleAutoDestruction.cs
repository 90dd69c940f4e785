/*
 * Destroys its GameObject in the first Update where every ParticleSystem on it or its children
 * reports stopped. If it has no particle systems, this happens immediately.
 */
using UnityEngine;
 
public class ParticleAutoDestruction : MonoBehaviour
{
    private ParticleSystem[] particleSystems;
 
    private void Start()
    {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }
    
    void Update()
    {
        bool allStopped = true;
        foreach (var particleSystem in particleSystems)
        {
            // it also consider subemmiters 
            if (particleSystem.isStopped == false)
                allStopped = false;
        }
        if (allStopped)
            Destroy(gameObject);
    }
}
