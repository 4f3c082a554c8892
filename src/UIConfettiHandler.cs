/*
 * Plays celebration particle effects immediately, after a delay, or as a separate looping confetti
 * system.
 */
using GarnoNo;
using UnityEngine;

public class UIConfettiHandler : RGMonoBehaviour {
    [SerializeField]
    private ParticleSystem confettiParticles;
    [SerializeField]
    private ParticleSystem glowParticles;
    [SerializeField]
    private ParticleSystem glowParticles2;
    [SerializeField]
    private ParticleSystem ballParticles;
    [SerializeField]
    private ParticleSystem loopingConfetti;

    /// <summary>
    /// Plays four systems and skips any left unassigned; loopingConfetti is started only by
    /// StartLoopingParticles.
    /// </summary>
    public void PlayConfetti()
    {
        if (confettiParticles != null)
        {
            confettiParticles.Play();
        }

        if (glowParticles != null)
        {
            glowParticles.Play();
        }

        if (glowParticles2 != null)
        {
            glowParticles2.Play();
        }

        if (ballParticles != null)
        {
            ballParticles.Play();
        }
    }

    public void PlayConfetti(float delay)
    {
        // Schedules the call by method name after delay seconds.
        Invoke("PlayConfetti", delay);
    }

    public void StartLoopingParticles()
    {
        // Unlike PlayConfetti, this has no null check, so loopingConfetti must be assigned.
        loopingConfetti.Play();
    }
}
