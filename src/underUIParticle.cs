/*
 * Returns a particle effect to the particlePool pool: an on-screen effect first waits the given
 * time and then until playback ends, while an off-screen one is despawned at once.
 */
using UnityEngine;
using System.Collections;
using gameConfig;
using PathologicalGames;

public class underUIParticle : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnDespawned()
    {
		
    }

    public void waitPlayEnd(float time)
    {
        StartCoroutine(wait(time));
    }

    private IEnumerator wait(float time)
    {
        if (gameInfo.getInstance().isInScreen(transform.position))
        {
            yield return new WaitForSeconds(time);

            // Polls once per frame after the fixed delay, so a looping system keeps this coroutine
            // waiting.
            while (GetComponent<ParticleSystem>().isPlaying)
            {
                yield return null;
            }

            PoolManager.Pools["particlePool"].Despawn(transform);
        }
        else
        {
            PoolManager.Pools["particlePool"].Despawn(transform);
        }
    }
}
