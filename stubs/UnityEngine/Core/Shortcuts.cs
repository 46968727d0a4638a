// Stand-in for Unity 4's component shortcut properties (engine not available here): each one is
// GetComponent of that engine type (the types themselves belong to the services part).
namespace UnityEngine
{
	public sealed partial class GameObject
	{
		public Animation animation => GetComponent<Animation>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public Collider collider => GetComponent<Collider>();
		public AudioSource audio => GetComponent<AudioSource>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
	}

	public partial class Component
	{
		public Animation animation => GetComponent<Animation>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
	}
}
