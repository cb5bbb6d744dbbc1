// Stand-in for the Pyro Particles plug-in (DigitalRuby.PyroParticles.MeteorSwarmScript: keeps the point), not the real one.
namespace DigitalRuby.PyroParticles
{
	public class MeteorSwarmScript : UnityEngine.MonoBehaviour
	{
		/// <summary>Where the swarm falls (set by InitMeteor).</summary>
		public UnityEngine.Vector3 m_point;

		public void InitMeteor(UnityEngine.Vector3 point) { m_point = point; }
	}
}
