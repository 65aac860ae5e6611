/*
 * Plays the particle systems under this object backwards. Each frame it clears them and
 * re-simulates each one from scratch to startTime plus an offset that only shrinks. With startTime
 * 2 and speed 1, half a second later it shows the state at 1.5 seconds.
 */
using UnityEngine;

public class RewindParticlesSystem : MonoBehaviour
{
    public float startTime = 2.0f;
    public float simulationSpeedScale = 1.0f;
    private ParticleSystem[] particleSystems;
    private float[] simulationTimes;

    private void Initialize()
    {
        // Collected once, without inactive children; index 0 is this object's own system when it
        // has one.
        particleSystems = GetComponentsInChildren<ParticleSystem>(false);
        simulationTimes = new float[particleSystems.Length];

    }

    private void OnEnable()
    {
        if (particleSystems == null)
        {
            Initialize();
        }
        for (int i = 0; i < simulationTimes.Length; ++i)
        {
            simulationTimes[i] = 0.0f;
        }
        particleSystems[0].Simulate(startTime, true, false, true);
    }




    private void Update()
    {
        particleSystems[0].Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);

        for (int i = particleSystems.Length - 1; i >= 0; --i)
        {
            bool useAutoRandomSeed = particleSystems[i].useAutoRandomSeed;
            // A fixed seed makes every rebuild produce the same particles; the earlier setting is
            // restored afterwards.
            particleSystems[i].useAutoRandomSeed = false;
            particleSystems[i].Play(false);

            float deltaTime = particleSystems[i].main.useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            simulationTimes[i] -= deltaTime * particleSystems[i].main.simulationSpeed * simulationSpeedScale;
            float spTime = startTime + simulationTimes[i];
            particleSystems[i].Simulate(spTime, false, false);
            particleSystems[i].useAutoRandomSeed = useAutoRandomSeed;
            // Once the offset passes the start of the effect, the system is cleared and stays
            // empty.
            if (spTime < 0.0f)
            {
                particleSystems[i].Play(false);
                particleSystems[i].Stop(false, ParticleSystemStopBehavior.StopEmittingAndClear);
            }
        }
    }
}
