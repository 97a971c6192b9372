/*
 * Contract for effects driven by a particle array and elapsed active time.
 */
using UnityEngine;

public interface IAtomizerEffect
{
  bool IsFinished { get; set; }

  bool IsPlaying { get; set; }

  void SetParticles(ParticleSystem.Particle[] particles);

  void Update(ParticleSystem.Particle[] particles, float activeTime);
}
