/*
 * Bursts a model into particles. Emit spawns one particle per stored voxel, each flying along the
 * given direction at a random speed within the bounds, with a random lifetime, the fixed voxel
 * size and a palette colour from VoxelColors.
 */
using System.Collections.Generic;

namespace UnityEngine {
    public class VoxelParticles : MonoBehaviour {
        [System.Serializable]
        public struct VoxelParticle {
            public Vector3 position;
            public int color;
        }

        public float minVelocity;
        public float maxVelocity;
        public float minLifetime;
        public float maxLifetime;
        public float voxelSize;
        public ParticleSystem particles;
        [SerializeField] private List<VoxelParticle> voxelParticles;

        public void Emit(Vector3 direction) {
            float meshY = transform.eulerAngles.y;

            for (int i = 0; i < voxelParticles.Count; i++) {
                var emitParams = new ParticleSystem.Particle();

                Vector3 position = voxelParticles[i].position;
                // In world simulation the local voxel position is transformed, and each particle
                // is turned about this object's up axis by its yaw to match the model.
                if (particles.simulationSpace == ParticleSystemSimulationSpace.World) {
                    position = transform.TransformPoint(voxelParticles[i].position);
                    emitParams.axisOfRotation = transform.up;
                    emitParams.rotation = meshY;
                }

                emitParams.randomSeed = (uint) Random.Range(0, int.MaxValue);
                emitParams.startLifetime = Random.Range(minLifetime, maxLifetime);
                emitParams.position = position;
                emitParams.velocity = direction * Random.Range(minVelocity, maxVelocity);
                emitParams.lifetime = emitParams.startLifetime;
                emitParams.size = voxelSize;
                // Stored colour indices are one-based: index 3 reads palette entry 2, and index 0
                // becomes -1, which the indexer maps to the last colour.
                emitParams.color = VoxelColors.instance[voxelParticles[i].color - 1];

                particles.Emit(emitParams);
            }

            particles.Play();
        }

        public void AddParticle(VoxelParticle particle) {
            voxelParticles.Add(particle);
        }
        
        public void Clear() {
            voxelParticles.Clear();
        }
    }
}
