// Stand-in for the Atomizer plug-in (particle disintegration effects, outside code no registry serves):
// a plain stand-in. CreateEffect makes an effect group; Atomize runs the group's effects in game time
// on a small runner object (no particles are drawn) and calls the finish callback once every effect
// has finished, i.e. after the longest Duration. The IAtomizerEffect interface is the game's own
// (src/IAtomizerEffect.cs).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Atomizer
{
    public static AtomizerEffect CreateEffect()
    {
        return new AtomizerEffect();
    }

    public static void Atomize(GameObject target, AtomizerEffect effect, Action onFinished)
    {
        AtomizerRunner runner = new GameObject("Atomizer Effect").AddComponent<AtomizerRunner>();
        runner.Begin(effect, onFinished);
    }
}

// An effect group: the combined effects share one set of particles.
public class AtomizerEffect
{
    public float ParticleSize { get; set; }
    public float MaxParticleCount { get; set; }

    internal readonly List<IAtomizerEffect> effects = new List<IAtomizerEffect>();

    public AtomizerEffect Combine(IAtomizerEffect effect)
    {
        effects.Add(effect);
        return this;
    }
}

// Drives one Atomize call: each frame it updates the unfinished effects with the time since the start
// (scaled game time), and when all are finished it removes itself and calls the callback.
internal class AtomizerRunner : MonoBehaviour
{
    private AtomizerEffect effect;
    private Action onFinished;
    private ParticleSystem.Particle[] particles;
    private float activeTime;
    private bool done;

    public void Begin(AtomizerEffect effect, Action onFinished)
    {
        this.effect = effect;
        this.onFinished = onFinished;
        particles = new ParticleSystem.Particle[(int)Mathf.Max(0f, effect.MaxParticleCount)];
        foreach (IAtomizerEffect part in effect.effects)
        {
            part.IsFinished = false;
            part.IsPlaying = true;
            part.SetParticles(particles);
        }
    }

    private void Update()
    {
        if (done || effect == null)
        {
            return;
        }
        activeTime += Time.deltaTime;
        bool allFinished = true;
        foreach (IAtomizerEffect part in effect.effects)
        {
            if (!part.IsFinished)
            {
                part.Update(particles, activeTime);
            }
            allFinished &= part.IsFinished;
        }
        if (allFinished)
        {
            done = true;
            Destroy(gameObject);
            if (onFinished != null)
            {
                onFinished();
            }
        }
    }
}
