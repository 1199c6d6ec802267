/*
 * Plain data holder for one UI particle: position, size, velocity, vertices, lifetime, rotation,
 * spin and colour values, with no behaviour of its own.
 */
using UnityEngine;
 
namespace UnityEngine.UI
{
    public class CanvasParticle
    {
        public Vector2 ParticlePosition;
        public float ParticleSize;
        public float ParticleRandomSize;
        public Vector2 ParticleVelocity;

        public Vector2[] ParticleVertices;

        public float ParticleStartLife;
        public float ParticleTotalLife;

    

        //Rot

        public float ParicleRotation;
        public float ParticleSpinVel;

        //Color

        public Color ParticleColor;
        public Color ParticleOriginalColor;
        public float ParticleAlpha;

        public float BeginAnimTime;

    }
}
