/*
 * Lets a particle effect finish before turning it off. Deactivate stops emission on the root
 * system and its children. Update deactivates the GameObject once no system is alive, whether or
 * not Deactivate was called, and destroys it too when destroy is set.
 */
using UnityEngine;

public class DisableParticleAfterAlive : MonoBehaviour
{
    protected ParticleSystem currentParticle;
    protected ParticleSystem[] childPartciles;

    protected bool deactivating;

    public bool destroy;

    void Start()
    {
        currentParticle = GetComponent<ParticleSystem>();

        if (currentParticle != null)
        {
            // GetComponentsInChildren includes the component on this object, so the root system is
            // also in the array.
            childPartciles = currentParticle.GetComponentsInChildren<ParticleSystem> ();
        }
        else {
            childPartciles = gameObject.GetComponentsInChildren<ParticleSystem>();
        }

        deactivating = false;
    }

    public void Deactivate()
    {
        // Does nothing when there is no root system and no child systems.
        if (currentParticle != null || (childPartciles != null && childPartciles.Length>0))
        {
            if (currentParticle != null)
            {
                ParticleSystem.EmissionModule emissionModule = currentParticle.emission;
                emissionModule.enabled = false;
            }
            for (int i = 0; i < childPartciles.Length; i++)
            {
                if (childPartciles[i] != null)
                {
                    ParticleSystem.EmissionModule childEmissionModule = childPartciles[i].emission;
                    childEmissionModule.enabled = false;
                }
            }

            deactivating = true;
        }
    }

    void Update()
    {
        if (currentParticle != null || (childPartciles != null && childPartciles.Length > 0))
        {
            // With a root system, both it and all children must be dead; without one, only the
            // children count.
            if ((currentParticle != null && !currentParticle.IsAlive() && !childParticlesAreAlive()) || 
                (currentParticle == null && !childParticlesAreAlive()))
            {
                Debug.Log("Destroying particle...");
                gameObject.SetActive(false);

                if (destroy)
                {
                    // When destroy is set, the object is removed instead of being left inactive
                    // for reuse.
                    Destroy(gameObject);
                }
            }
        }
    }

    /// <summary>
    /// True if any child system is alive; with no children it returns false. A null entry in
    /// the array throws here.
    /// </summary>
    bool childParticlesAreAlive()
    {
        bool result = false;
        for (int i = 0; i < childPartciles.Length; i++)
        {
            result |= childPartciles[i].IsAlive();
        }

        return result;
    }
}
