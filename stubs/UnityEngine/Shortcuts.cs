// Stand-in for the engine's old component shortcuts (rigidbody2D, collider2D, renderer, animation, camera).
namespace UnityEngine
{
	public partial class Component
	{
		public Rigidbody2D rigidbody2D => gameObject.GetComponent<Rigidbody2D>();
		public Collider2D collider2D => gameObject.GetComponent<Collider2D>();
		public Renderer renderer => gameObject.GetComponent<Renderer>();
		public Animation animation => gameObject.GetComponent<Animation>();
		public Camera camera => gameObject.GetComponent<Camera>();
	}

	public sealed partial class GameObject
	{
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
		public Collider2D collider2D => GetComponent<Collider2D>();
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public Camera camera => GetComponent<Camera>();
	}
}
