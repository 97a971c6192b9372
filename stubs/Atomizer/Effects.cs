// Stand-in for the Pop and Disintegrate effects of the Atomizer plug-in (outside code no registry
// serves): plain stand-ins that keep their settings and finish once the active time reaches their
// Duration. They move and fade no particles.
using UnityEngine;

public abstract class AtomizerTimedEffect : IAtomizerEffect
{
    public float Duration { get; set; }

    public bool IsFinished { get; set; }
    public bool IsPlaying { get; set; }

    public void SetParticles(ParticleSystem.Particle[] particles)
    {
    }

    public void Update(ParticleSystem.Particle[] particles, float activeTime)
    {
        if (activeTime >= Duration)
        {
            IsFinished = true;
            IsPlaying = false;
        }
    }
}

public class Pop : AtomizerTimedEffect
{
    public float Force { get; set; }
}

public class Disintegrate : AtomizerTimedEffect
{
    public Color FadeColour { get; set; }
}
